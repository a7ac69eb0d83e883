/*
 * Converts a 5-byte audio settings block: an enable flag followed by volume, mixer, mute and
 * sensitivity bytes.
 */
using System.Collections.Generic;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels
{
    public class AudioModule : ReversibleBaseModel
    {
        public const int PACKET_LENGTH = 5;
        public AudioModule(IEnumerable<byte> rawData) : base(rawData) { }

        public bool AudioEn { get; set; }
        public byte Volume { get; set; }
        public byte Mixer { get; set; }
        public byte Mute { get; set; }
        public byte Sensitivity { get; set; }

        public override void Parse()
        {
            AudioEn = TakeABool();
            Volume = TakeAByte();
            Mixer = TakeAByte();
            Mute = TakeAByte();
            Sensitivity = TakeAByte();
        }

        public override IEnumerable<byte> Serialize()
        {
            // The flag becomes 1 or 0, and the four bytes are written back unchanged in Parse
            // order.
            return new byte[] { System.Convert.ToByte(AudioEn), Volume, Mixer, Mute, Sensitivity };
        }
    }
}
