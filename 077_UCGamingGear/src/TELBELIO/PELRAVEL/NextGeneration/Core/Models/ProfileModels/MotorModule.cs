/*
 * Converts a 2-byte rumble block holding the left then the right motor value, one byte each.
 */
using System.Collections.Generic;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels
{
    public class MotorModule : ReversibleBaseModel
    {
        public const int PACKET_LENGTH = 2;
        public MotorModule(IEnumerable<byte> rawData) : base(rawData) { }
        public int LeftMotorValue { get; set; }
        public int RightMotorValue { get; set; }

        public override void Parse()
        {
            LeftMotorValue = TakeAInt();
            RightMotorValue = TakeAInt();
        }

        public override IEnumerable<byte> Serialize()
        {
            // Values above 255 do not survive the cast back to byte.
            return new byte[] { (byte)LeftMotorValue, (byte)RightMotorValue };
        }
    }
}
