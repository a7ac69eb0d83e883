/*
 * Maps one lighting animation to and from its fixed-size byte block: four header bytes followed by
 * eight keyframes, with speed stored inverted on the device.
 */
using System.Collections.Generic;
using System.Linq;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels
{
    public class AnimationInfo : ReversibleBaseModel
    {
        private const int OTHER_BYTES_LENGTH = 4;
        public const int ALLOWED_KEYFRAME_COUNT = 8;
        public static int GetPacketLength()
        {
            // With 27-byte keyframes, this is 8 × 27 + 4 = 220 bytes.
            return ALLOWED_KEYFRAME_COUNT * KeyframeProfile.GetPacketLength() + OTHER_BYTES_LENGTH;
        }
        public int ActiveKeyframeCount { get; set; }
        public int EffectNum { get; set; }
        public int Speed { get; set; }
        public int Brightness { get; set; }
        public IEnumerable<KeyframeProfile> Keyframes { get; set; }

        public AnimationInfo(IEnumerable<byte> rawData) : base(rawData) { }

        public override void Parse()
        {
            // Fields are taken in the same order Serialize writes them, so both methods must
            // change together.
            ActiveKeyframeCount = TakeAInt();
            EffectNum = TakeAInt();
            Speed = speedInvert(TakeAInt(), true);
            Brightness = TakeAInt();
            var keyframes = new List<KeyframeProfile>();
            // All eight keyframe slots are read whatever ActiveKeyframeCount says, which keeps the
            // block length fixed.
            for (var i = 0; i < ALLOWED_KEYFRAME_COUNT; i++)
                keyframes.Add(new KeyframeProfile(TakeBytes(KeyframeProfile.GetPacketLength())));
            Keyframes = keyframes;
        }

        public override IEnumerable<byte> Serialize()
        {
            var bytes = new List<byte>
            {
                (byte)ActiveKeyframeCount,
                (byte)EffectNum,
                (byte)speedInvert(Speed, false),
                (byte)Brightness,
            };
            // Keyframes must hold eight entries for the output length to match GetPacketLength.
            bytes.AddRange(Keyframes.SelectMany(x => x.Serialize()));
            return bytes;
        }

        /// <summary>
        /// Both directions work out 20 minus the value and clamp to 0–20. A device value of 5
        /// parses to 15, and an app value of 15 serializes back to 5; device values above 20 parse
        /// as 0.
        /// </summary>
        private int speedInvert(int speed, bool isParse = false)
        {
            var newSpeed = 0;
            int maxSpeed = 20;
            if (isParse)//翻译设备读取到的速度
            {
                if (speed > maxSpeed) speed = maxSpeed;
                newSpeed = maxSpeed - speed;//减了20个单位速度，我们在这里把这20个单位速度加回来，与固件保持一致。
            }
            else//翻译App传给设备的速度
            {
                if (speed < 0) speed = 0;
                newSpeed = System.Math.Abs(speed - maxSpeed);
            }
            
            if (newSpeed < 0) newSpeed = 0;
            if (newSpeed > maxSpeed) newSpeed = maxSpeed;
            return newSpeed;
        }
    }
}
