/*
 * Converts one keyframe of nine RGB colors, 9 × 3 = 27 bytes, to and from its byte form.
 */
using System.Collections.Generic;
using System.Linq;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels
{
    public class KeyframeProfile : ReversibleBaseModel
    {
        public const int RGB_COUNT = 9;
        public static int GetPacketLength()
        {
            return RGB_COUNT * KeyframeRGB.PACKET_LENGTH;
        }
        public IEnumerable<KeyframeRGB> RGBs { get; set; }
        public KeyframeProfile(IEnumerable<byte> rawData) : base(rawData) { }
        /// <summary>
        /// Leaves RGBs null, so RGBs must be assigned before Serialize is called.
        /// </summary>
        public KeyframeProfile() : base(null, false) { }

        public override void Parse()
        {
            var rgbs = new List<KeyframeRGB>();
            // Reads all nine colors in order, three bytes each.
            for (var i = 0; i < RGB_COUNT; i++)
                rgbs.Add(new KeyframeRGB(TakeBytes(KeyframeRGB.PACKET_LENGTH)));
            RGBs = rgbs;
        }

        public override IEnumerable<byte> Serialize()
        {
            return RGBs.SelectMany(x => x.Serialize());
        }
    }
}
