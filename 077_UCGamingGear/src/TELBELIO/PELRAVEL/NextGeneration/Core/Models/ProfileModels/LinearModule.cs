/*
 * Converts a 5-byte linear response block: a linear value followed by two original-to-target data
 * pairs, one byte each.
 */
using System.Collections.Generic;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels
{
    public class LinearModule : ReversibleBaseModel
    {
        public const int PACKET_LENGTH = 5;
        public LinearModule(IEnumerable<byte> rawData) : base(rawData) { }

        public int LinearValue { get; set; }
        public int OriginalData1 { get; set; }
        public int TargetData1 { get; set; }
        public int OriginalData2 { get; set; }
        public int TargetData2 { get; set; }

        public override void Parse()
        {
            // The read order matches Serialize, and each pair is kept as original then target.
            // Values above 255 are not preserved when written back.
            LinearValue = TakeAInt();
            OriginalData1 = TakeAInt();
            TargetData1 = TakeAInt();
            OriginalData2 = TakeAInt();
            TargetData2 = TakeAInt();
        }

        public override IEnumerable<byte> Serialize()
        {
            return new byte[]
            {
                (byte)LinearValue,
                (byte)OriginalData1,
                (byte)TargetData1,
                (byte)OriginalData2,
                (byte)TargetData2
            };
        }
    }
}
