using System.Collections.Generic;

namespace UC_Mystic_Light
{
    public class Class_Monitor
    {
        #region
        public int Monitor_DeviceNum = 0x00;    //第0 与 第1 灯光设备

        public LedSettingData ledSetting = new LedSettingData();
        #endregion

        /// <summary>
        /// Its numbering differs from the Liberator and M99Pro style enums, so style values cannot
        /// be passed from one device to another.
        /// </summary>
        /// <summary>
        /// Monitor models by the index the service stores for each monitor ("MAG_ModelIndex" + n), for the
        /// models whose light stick the page handles apart; the service's numbers for them are not in the repo.
        /// </summary>
        public enum eStickList
        {
            MAG_341CQP = 50,
            MAG_341CQP_QD = 51,
            MAG_343CQP_QD = 52,
        }

        public enum enum_Style
        {
            Off = 0,
            Steady = 1,
            Breath = 2,
            Wave = 3,
            Marquee = 4,
            Meteor = 5,
            Lightning = 6,
            Flashing = 7,
            ColorCycle = 8,
            ColorPulse = 9,
            ColorWave = 10
        }
        public class LedSettingData
        {
            public int style = (int)enum_Style.Wave;    //默认是 波浪 风格
            public List<ColorSetting> ColorRGB { get; set; }

            /// <summary>
            /// The brightness default is 5 and the speed default is 2, yet the comments call both
            /// 50%, so each setting uses its own scale.
            /// </summary>
            public int brightness = 5;  //默认亮度是50%
            public int speed = 2;   //默认速度是50%
        }
   
        public class ColorSetting
        {
            public byte R { get; set; }
            public byte G { get; set; }
            public byte B { get; set; }
        }
    }
}
