/*
 * Converts a 5-byte block of extra controller settings: four on/off flags followed by a
 * standby-time byte.
 */
using System.Collections.Generic;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels
{
    public class ExtendModule : ReversibleBaseModel
    {
        public const int PACKET_LENGTH = 5;
        public ExtendModule(IEnumerable<byte> rawData) : base(rawData) { }

        public bool QuickLeftTriggerEn { get; set; }
        public bool QuickRightTriggerEn { get; set; }
        public bool DpadDiagonalLockEn { get; set; }
        public bool SwitchAbxyModule { get; set; }
        public byte StandbyTime { get; set; }

        public override void Parse()
        {
            // The read order here matches the write order in Serialize; changing one without the
            // other shifts every later field.
            QuickLeftTriggerEn = TakeABool();
            QuickRightTriggerEn = TakeABool();
            DpadDiagonalLockEn = TakeABool();
            SwitchAbxyModule = TakeABool();
            StandbyTime = TakeAByte();
        }

        public override IEnumerable<byte> Serialize()
        {
            // Convert.ToByte turns each flag into 1 or 0.
            return new byte[] { 
                System.Convert.ToByte(QuickLeftTriggerEn),
                System.Convert.ToByte(QuickRightTriggerEn),
                System.Convert.ToByte(DpadDiagonalLockEn),
                System.Convert.ToByte(SwitchAbxyModule),
                StandbyTime,
            };
        }
    }
}
