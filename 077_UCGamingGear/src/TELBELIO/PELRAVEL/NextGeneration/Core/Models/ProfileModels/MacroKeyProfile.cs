/*
 * Converts a macro block: four header bytes (active step count, loop count and two reserved bytes)
 * followed by 32 steps of 5 bytes, 4 + 160 = 164 bytes in total.
 */
using System.Collections.Generic;
using System.Linq;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels
{
    public class MacroKeyProfile : ReversibleBaseModel
    {
        private const int MACRO_PACKET_LENGTH = 4;
        public const int MAX_AllOWED_STEPS = 32;
        public static int GetPacketLength()
        {
            return MACRO_PACKET_LENGTH + MAX_AllOWED_STEPS * MacroStepInfo.PACKET_LENGTH;
        }
        public MacroKeyProfile(IEnumerable<byte> rawData) : base(rawData) { }

        public List<MacroStepInfo> Steps { get; set; } = new List<MacroStepInfo>();
        public int ActiveStepCount { get; set; }
        public int LoopCount { get; set; }
        public byte Reserve1 { get; set; }
        public byte Reserve2 { get; set; }

        public override void Parse()
        {
            ActiveStepCount = TakeAByte();
            LoopCount = TakeAByte();
            Reserve1 = TakeAByte();
            Reserve2 = TakeAByte();
            // Parse appends to Steps without clearing it, so it should run once per instance. All
            // 32 slots are read whatever ActiveStepCount says.
            for (int i = 0; i < MAX_AllOWED_STEPS; i++)
                Steps.Add(new MacroStepInfo(TakeBytes(5)));
        }

        public override IEnumerable<byte> Serialize()
        {
            var bytes = new List<byte>
            {
                (byte)ActiveStepCount,
                (byte)LoopCount,
                Reserve1,
                Reserve2
            };
            // Every entry in Steps is written, so the list must hold exactly 32 steps for the
            // block length to stay fixed.
            bytes.AddRange(Steps.SelectMany(x => x.Serialize()));
            return bytes;
        }
    }
}
