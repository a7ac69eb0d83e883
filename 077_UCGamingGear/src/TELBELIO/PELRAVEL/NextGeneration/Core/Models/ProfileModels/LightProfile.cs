/*
 * Converts the full lighting block: an active animation index, four animation blocks, an audio
 * rhythm flag and a reserved byte.
 */
using System.Collections.Generic;
using System.Linq;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels
{
    public class LightProfile : ReversibleBaseModel
    {
        public const int ANIMATION_COUNT = 4;
        private const int OTHER_BYTES_LENGTH = 3;
        public static int GetPacketLength()
        {
            // 4 × 220 + 3 = 883 bytes.
            return ANIMATION_COUNT * AnimationInfo.GetPacketLength() + OTHER_BYTES_LENGTH;
        }
        public LightProfile(IEnumerable<byte> rawData) : base(rawData) { }

        public int ActiveAnimationIndex { get; set; }
        public bool AudioRhythmEn { get; set; }
        public byte ReserveByte { get; set; }
        public IEnumerable<AnimationInfo> Animations { get; set; }

        public override void Parse()
        {
            // Fields are read in Serialize order; the rhythm flag and reserved byte come after all
            // four animations, not before them.
            ActiveAnimationIndex = TakeAInt();
            var animations = new List<AnimationInfo>();
            for (var i = 0; i < ANIMATION_COUNT; i++)
                animations.Add(new AnimationInfo(TakeBytes(AnimationInfo.GetPacketLength())));
            Animations = animations;
            AudioRhythmEn = TakeABool();
            ReserveByte = TakeAByte();
        }

        public override IEnumerable<byte> Serialize()
        {
            var bytes = new List<byte>
            {
                (byte)ActiveAnimationIndex
            };
            // Animations must hold four entries for the output length to match GetPacketLength.
            bytes.AddRange(Animations.SelectMany(x => x.Serialize()));
            bytes.Add(System.Convert.ToByte(AudioRhythmEn));
            bytes.Add(ReserveByte);
            return bytes;
        }
    }
}
