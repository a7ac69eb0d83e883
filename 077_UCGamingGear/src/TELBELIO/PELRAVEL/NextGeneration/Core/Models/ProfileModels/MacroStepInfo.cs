/*
 * Converts one 5-byte macro step: a key value, then hold time and delay, each split into a high
 * byte and a low byte.
 */
using System.Collections.Generic;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Basic;
using TELBELIO.PELRAVEL.NextGeneration.Core.Profiles;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels
{
    public class MacroStepInfo : ReversibleBaseModel
    {
        public const int PACKET_LENGTH = 5;
        public MacroStepInfo(IEnumerable<byte> bytes) : base(bytes) { }

        public int Key { get; set; }
        public byte HoldDurationH { get; set; }
        public byte HoldDurationL { get; set; }
        /// <summary>
        /// Combines and splits through BitCalc. The high byte is sent before the low byte, and two
        /// bytes cannot hold more than 16 bits of time.
        /// </summary>
        public int HoldDurationInMs
        {
            get => BitCalc.CombineBytesToInt(HoldDurationH, HoldDurationL);
            set
            {
                BitCalc.SplitIntToBytes(value, out var h, out var l);
                HoldDurationH = h;
                HoldDurationL = l;
            }
        }
        public byte DelayH { get; set; }
        public byte DelayL { get; set; }
        public int DelayInMs
        {
            get => BitCalc.CombineBytesToInt(DelayH, DelayL);
            set
            {
                BitCalc.SplitIntToBytes(value, out var h, out var l);
                DelayH = h;
                DelayL = l;
            }
        }

        /// <summary>
        /// Converts through KeyMapDefine between Key's index and a key name.
        /// </summary>
        public string KeyName
        {
            get => KeyMapDefine.GetKey(Key);
            set => Key = KeyMapDefine.GetKeyIndex(value);
        }

        public override IEnumerable<byte> Serialize()
        {
            return new byte[] { (byte)Key, HoldDurationH, HoldDurationL, DelayH, DelayL };
        }

        public override void Parse()
        {
            // Key is read as a single byte, so only key values up to 255 round-trip through
            // Serialize.
            Key = TakeAByte();
            HoldDurationH = TakeAByte();
            HoldDurationL = TakeAByte();
            DelayH = TakeAByte();
            DelayL = TakeAByte();
        }
    }
}
