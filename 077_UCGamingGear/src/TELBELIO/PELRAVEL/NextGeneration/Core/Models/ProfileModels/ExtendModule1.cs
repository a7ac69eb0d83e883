/*
 * Converts a 9-byte block holding four brightness values, one byte each, plus five reserved bytes
 * that are kept only so they can be written back.
 */
using System.Collections.Generic;
using System.Linq;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels
{
    public class ExtendModule1 : ReversibleBaseModel
    {
        public const int PACKET_LENGTH = 9;
        public ExtendModule1(IEnumerable<byte> rawData) : base(rawData) { }

        public int BrightnessCRO { get; set; }
        public int BrightnessCIR { get; set; }
        public int BrightnessSQU { get; set; }
        public int BrightnessTRI { get; set; }
        public IEnumerable<byte> ReserveBytes { get; set; }//5

        public override void Parse()
        {
            BrightnessCRO = TakeAInt();
            BrightnessCIR = TakeAInt();
            BrightnessSQU = TakeAInt();
            BrightnessTRI = TakeAInt();
            // The reserved bytes are stored as read, so Serialize returns them in the same place.
            ReserveBytes = TakeBytes(5);
        }

        public override IEnumerable<byte> Serialize()
        {
            // Brightness values must fit in a byte to round-trip. ReserveBytes must be set, since
            // Concat appends it after the four brightness bytes.
            return new byte[] {
                (byte)BrightnessCRO,
                (byte)BrightnessCIR,
                (byte)BrightnessSQU,
                (byte)BrightnessTRI
            }.Concat(ReserveBytes);
        }
    }
}
