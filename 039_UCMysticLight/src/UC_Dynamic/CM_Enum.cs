/*
 * Declares shared enums and plain data structs with no behaviour of their own: ID tables for
 * chipsets, device slots and lighting styles; a second table under the style names; JARGB V2 mode
 * and page states; power and shutdown event codes; GIF frame kinds; and structs for a part's
 * settings, a custom LED's fill and shape, and a fixed binary LED record. The rules live in the
 * numbers. Several enums use sparse explicit values, so casting an int to them succeeds even when
 * no member matches. EnumStyle and EnumStyleCycle share member names but not values, so code that
 * pairs them must go through the name.
 */
using System;
using System.Windows.Shapes;

namespace UC_Dynamic
{
    #region Janus

    #region EnumRGB

    /// <summary>
    /// Chipset IDs with gaps between groups, such as nothing from 18 to 32 or from 105 to 191.
    /// Every value fits in one byte. Casting an unlisted int such as 40 gives an unnamed value
    /// whose ToString is just "40", so check with Enum.IsDefined before relying on a name. Families
    /// are interleaved by value: NV2 (53) directly follows ENE4 (52), and ITE9 (80) comes after
    /// SIO5567D (79).
    /// </summary>
    public enum EnumChipest : int
    {
        NULL = 0,
        BT = 17,
        Renesas1 = 33,
        Renesas2 = 34,
        Renesas3 = 35,
        Renesas4 = 36,
        Renesas5 = 37,
        Renesas6 = 38,
        NV = 48,
        ENE1 = 49,
        ENE2 = 50,
        ENE3 = 51,
        ENE4 = 52,
        NV2 = 53,
        NV3 = 54,
        NV4 = 55,
        SIO = 64,
        SIO6795 = 65,
        SIO5565 = 66,
        ITE1 = 67,
        F7550 = 68,
        ITE2 = 69,
        SIO6685 = 70,
        SIO6685_10 = 71,
        ITE3 = 72,
        ITE4 = 73,
        ITE5 = 74,
        ITE6 = 75,
        SIO6687 = 76,
        ITE7 = 77,
        ITE8 = 78,
        SIO5567D = 79,
        ITE9 = 80,
        NUC126 = 96,
        NUC126_1 = 97,
        NUC126_7B10 = 98,
        NUC126_B926 = 99,
        NUC126_Z490 = 100,
        NUC126_B915 = 101,
        NUC126_B931 = 102,
        NUC126_B929 = 103,
        NUC126_7D26 = 104,
        NB_1562 = 192,
        NB_1565 = 193,
    }

    /// <summary>
    /// Device slot IDs. NULL = 0 is what an unset field or a new array element of this type reads
    /// as. The MB_7D26_JPIPE block (65–71) is separate from MB_JPIPE1–4 (11–14). ThirdParty values
    /// run 144–157 without a gap while the names skip ThirdParty4, so ThirdParty5 is 147; a value
    /// cannot be computed from the digit in a name.
    /// </summary>
    public enum EnumDeviceName : int
    {
        NULL = 0,
        MB_OnBoardLED1 = 5,
        MB_OnBoardLED2 = 6,
        MB_OnBoardLED3 = 7,
        MB_OnBoardLED4 = 8,
        MB_OnBoardLED5 = 9,
        MB_OnBoardLED6 = 10,
        MB_JPIPE1 = 11,
        MB_JPIPE2 = 12,
        MB_JPIPE3 = 13,
        MB_JPIPE4 = 14,
        MB_JRGB2 = 15,
        MB_Audio_Light = 16,
        MB_BOT_Light = 17,
        MB_Mystic_Light = 18,
        MB_GAMING_Light = 19,
        MB_LOGO = 20,
        MB_MOS = 21,
        MB_Audio = 22,
        MB_PCIE = 23,
        MB_Extend_LED = 24,
        MB_Gaming_LED = 25,
        MB_IO_Cover = 26,
        MB_Right_Track = 27,
        MB_Left_Track = 28,
        MB_Function_LED = 29,
        MB_Mystic_Light_LED = 30,
        MB_LAN_LED = 31,
        MB_FAN_LED = 32,
        MB_Mystic_Light_NoIcon = 33,
        MB_JRAINBOW = 34,
        MB_JCORSAIR_STRIP = 35,
        MB_JCORSAIR_FAN = 36,
        MB_JCORSAIR_FAN_SP120 = 37,
        MB_JCORSAIR_FAN_LL = 38,
        MB_PCH_LEFT = 48,
        MB_PCH_RIGHT = 49,
        MB_TOP_LEFT = 50,
        MB_TOP_RIGHT = 51,
        MB_BOTTOM_LEFT = 52,
        MB_BOTTOM_RIGHT = 53,
        MB_7D26_JPIPE1 = 65,
        MB_7D26_JPIPE2 = 66,
        MB_7D26_JPIPE3 = 67,
        MB_7D26_JPIPE4 = 68,
        MB_7D26_JPIPE5 = 69,
        MB_7D26_JPIPE6 = 70,
        MB_7D26_JPIPE7 = 71,
        SLI = 96,
        Back = 112,
        Side = 113,
        Front = 114,
        Front2 = 115,
        ThirdParty1 = 144,
        ThirdParty2 = 145,
        ThirdParty3 = 146,
        ThirdParty5 = 147,
        ThirdParty6 = 148,
        ThirdParty7 = 149,
        ThirdParty8 = 150,
        ThirdParty9 = 151,
        ThirdPartyA = 152,
        ThirdPartyB = 153,
        ThirdPartyC = 154,
        ThirdPartyD = 155,
        ThirdPartyE = 156,
        ThirdPartyF = 157,
        NB_KB = 192,
    }

    /// <summary>
    /// Lighting style IDs, all within 0–255, so a cast to byte keeps the value. The EffectN block
    /// counts down from 255, so EffectN = 256 − N: Effect10 is 246 and Effect36 is 220, one above
    /// Lightspeed at 219. Continuing the pattern to an Effect37 would give 219 and land on
    /// Lightspeed's value.
    /// </summary>
    public enum EnumStyle : int
    {
        NULL = 0,
        Default = 1,
        Off = 19,
        NoAnimation = 21,
        Breathing = 27,
        Flashing = 28,
        Marquee = 29,
        Doubleflashing = 30,
        Random = 31,
        Viper = 32,
        RainbowFlashing = 33,
        RainbowDoubleflashing = 34,
        Breath = 35,
        Radar = 36,
        Horizon = 37,
        Reactive = 38,
        Beat = 39,
        Whirlpool = 40,
        Customize = 41,
        Overlap = 42,
        ThermalTemp = 43,
        Flame = 44,
        Lava = 45,
        Weather = 46,
        MAVERIK = 47,
        EVA = 48,
        ColorSwitch = 49,
        GAMING = 64,
        Stack = 65,
        Wave = 66,
        Rainbow = 67,
        Meteor = 68,
        Lightning = 69,
        CPUTemp = 70,
        Music = 71,
        Shining = 72,
        Heartbeat = 73,
        Jumping = 74,
        Magic = 75,
        Dance = 76,
        Extending = 77,
        Laminating = 78,
        Rhythm = 79,
        Wriggling = 80,
        Lasting = 81,
        REACTOR = 82,
        YOYO = 83,
        FIREWHEEL = 84,
        HEARTOFSTEEL = 85,
        ADDRESSABLE = 86,
        JRAINBOW_Marquee = 87,
        JRAINBOW_Meteor = 88,
        JRAINBOW_Stack = 89,
        JRAINBOW_Rainbow = 90,
        Patrolling = 96,
        Streaming = 97,
        FadeIn = 98,
        Flowing = 99,
        Whirling = 100,
        Twisting = 101,
        Crossing = 102,
        ColourFusion = 103,
        SingleOverlay = 104,
        ColourOverlay = 105,
        LightningStrike = 106,
        ColorCycle = 112,
        Spiral = 113,
        Ripple = 114,
        CrossMode = 115,
        RainDrop = 116,
        StarEffect = 117,
        GameSnake = 118,
        ColorShift = 119,
        FastMeteor = 120,
        SlowMeteor = 121,
        MarqueeForward = 122,
        MarqueeBackward = 123,
        MarqueeLtoR = 124,
        MarqueeRtoL = 125,
        MarqueeRepeat = 126,
        Sidetrack = 127,
        Dimming = 128,
        Snake = 129,
        Word = 130,
        Backandforth = 131,
        Meteorshower = 132,
        Pulsating = 133,
        Flash = 134,
        Spectrum = 135,
        Static = 136,
        Dominoeffect = 137,
        Twinkling = 138,
        Close = 139,
        Aurora = 140,
        Kaleidoscope = 141,
        Bricks = 142,
        Waterfall = 143,
        Pendulum = 144,
        Gradient = 145,
        Audio = 146,
        ColorRing = 147,
        Planetary = 148,
        DoubleMeteor = 149,
        Energy = 150,
        Adagio = 151,
        Explosion = 152,
        Shrink = 153,
        Floating = 154,
        Crossrange = 155,
        FadingFootprints = 156,
        BreathingCycle = 157,
        FlashingCycle = 158,
        Touch = 159,
        MusicPOP = 160,
        MusicRAP = 161,
        MusicJAZZ = 162,
        MusicPlay = 163,
        MusicMovie = 164,
        MusicConcert = 165,
        MusicMusic = 166,
        MusicRecreation = 167,
        Disco = 168,
        StarLight = 169,
        Laser = 170,
        Comet = 171,
        JCORSAIR_Blink = 192,
        JCORSAIR_Clock = 193,
        JCORSAIR_ColorPulse = 194,
        JCORSAIR_ColorShift = 195,
        JCORSAIR_ColorWave = 196,
        JCORSAIR_Marquee = 197,
        JCORSAIR_Rainbow = 198,
        JCORSAIR_RainbowWave = 199,
        JCORSAIR_Visor = 200,
        Steady = 208,
        BreathI = 209,
        BreathII = 210,
        WaveI = 211,
        WaveII = 212,
        Wind = 213,
        Voltage = 214,
        Slide = 215,
        Firework = 216,
        Prism = 217,
        Dynamic = 218,
        Lightspeed = 219,
        Effect1 = 255,
        Effect2 = 254,
        Effect3 = 253,
        Effect4 = 252,
        Effect5 = 251,
        Effect6 = 250,
        Effect7 = 249,
        Effect8 = 248,
        Effect9 = 247,
        Effect10 = 246,
        Effect11 = 245,
        Effect12 = 244,
        Effect13 = 243,
        Effect14 = 242,
        Effect15 = 241,
        Effect16 = 240,
        Effect17 = 239,
        Effect18 = 238,
        Effect19 = 237,
        Effect20 = 236,
        Effect21 = 235,
        Effect22 = 234,
        Effect23 = 233,
        Effect24 = 232,
        Effect25 = 231,
        Effect26 = 230,
        Effect27 = 229,
        Effect28 = 228,
        Effect29 = 227,
        Effect30 = 226,
        Effect31 = 225,
        Effect32 = 224,
        Effect33 = 223,
        Effect34 = 222,
        Effect35 = 221,
        Effect36 = 220,
    }

	/// <summary>
	/// Uses the EnumStyle names with its own numbers, so the two cannot be converted by casting:
	/// (EnumStyleCycle)(int)EnumStyle.Breathing is the unnamed value 27, while Enum.Parse on
	/// "Breathing" gives 163. Many members share -1, including Off, NoAnimation and Marquee, so
	/// ToString on -1 returns one of those names with no guarantee which. Default, ColourFusion,
	/// Disco, Wind, Lightspeed and other EnumStyle names are absent here, and Effect37–Effect43
	/// exist only here, so a name lookup must handle a missing member.
	/// </summary>
	public enum EnumStyleCycle : int
    {
        NULL = 0,
        Off = -1,
        NoAnimation = -1,
        Breathing = 163,
        Flashing = 43,
        Marquee = -1,
        Doubleflashing = 70,
        Random = -1,
        Viper = -1,
        RainbowFlashing = -1,
        RainbowDoubleflashing = -1,
        Breath = -1,
        Radar = -1,
        Horizon = -1,
        Reactive = -1,
        Beat = 2,
        Whirlpool = -1,
        Customize = -1,
        Overlap = -1,
        ThermalTemp = 33,
        Flame = -1,
        Lava = -1,
        Weather = 2000,
        MAVERIK = -1,
        EVA = -1,
        ColorSwitch = -1,
        GAMING = -1,
        Stack = -1,
        Wave = -1,
        Rainbow = -1,
        Meteor = -1,
        Lightning = -1,
        CPUTemp = 33,
        Music = 4,
        Shining = -1,
        Heartbeat = -1,
        Jumping = -1,
        Magic = -1,
        Dance = -1,
        Extending = -1,
        Laminating = -1,
        Rhythm = -1,
        Wriggling = -1,
        Lasting = -1,
        REACTOR = -1,
        YOYO = -1,
        FIREWHEEL = -1,
        HEARTOFSTEEL = -1,
        ADDRESSABLE = -1,
        JRAINBOW_Marquee = -1,
        JRAINBOW_Meteor = -1,
        JRAINBOW_Stack = -1,
        JRAINBOW_Rainbow = -1,
        Patrolling = -1,
        Streaming = -1,
        FadeIn = -1,
        Flowing = -1,
        Whirling = -1,
        Twisting = -1,
        Crossing = -1,
        ColorCycle = -1,
        Spiral = -1,
        Ripple = -1,
        CrossMode = -1,
        RainDrop = -1,
        StarEffect = -1,
        GameSnake = -1,
        ColorShift = -1,
        FastMeteor = -1,
        SlowMeteor = -1,
        MarqueeForward = -1,
        MarqueeBackward = -1,
        MarqueeLtoR = -1,
        MarqueeRtoL = -1,
        MarqueeRepeat = -1,
        Sidetrack = -1,
        Dimming = -1,
        Snake = -1,
        Word = -1,
        Backandforth = -1,
        Meteorshower = -1,
        Pulsating = -1,
        Flash = -1,
        Spectrum = -1,
        Static = -1,
        Dominoeffect = -1,
        Twinkling = -1,
        Close = -1,
        Aurora = -1,
        Kaleidoscope = -1,
        Bricks = -1,
        Waterfall = -1,
        Pendulum = -1,
        Gradient = -1,
        Audio = -1,
        ColorRing = -1,
        Planetary = -1,
        DoubleMeteor = -1,
        Energy = -1,
        Adagio = -1,
        Explosion = -1,
        Shrink = -1,
        Floating = -1,
        Crossrange = -1,
        FadingFootprints = -1,
        BreathingCycle = -1,
        FlashingCycle = -1,
        Touch = -1,
        MusicPOP = 2,
        MusicRAP = 2,
        MusicJAZZ = 2,
        MusicPlay = 2,
        MusicMovie = 2,
        MusicConcert = 2,
        MusicMusic = 2,
        MusicRecreation = 2,
        JCORSAIR_Blink = -1,
        JCORSAIR_Clock = -1,
        JCORSAIR_ColorPulse = -1,
        JCORSAIR_ColorShift = -1,
        JCORSAIR_ColorWave = -1,
        JCORSAIR_Marquee = -1,
        JCORSAIR_Rainbow = -1,
        JCORSAIR_RainbowWave = -1,
        JCORSAIR_Visor = -1,
        Steady = -1,
        BreathI = -1,
        BreathII = -1,
        WaveI = -1,
        WaveII = -1,
        Effect1 = -1,
        Effect2 = -1,
        Effect3 = -1,
        Effect4 = -1,
        Effect5 = -1,
        Effect6 = -1,
        Effect7 = -1,
        Effect8 = -1,
        Effect9 = -1,
        Effect10 = -1,
        Effect11 = -1,
        Effect12 = -1,
        Effect13 = -1,
        Effect14 = -1,
        Effect15 = -1,
        Effect16 = -1,
        Effect17 = -1,
        Effect18 = -1,
        Effect19 = -1,
        Effect20 = -1,
        Effect21 = -1,
        Effect22 = -1,
        Effect23 = -1,
        Effect24 = -1,
        Effect25 = -1,
        Effect26 = -1,
        Effect27 = -1,
        Effect28 = -1,
        Effect29 = -1,
        Effect30 = -1,
        Effect31 = -1,
        Effect32 = -1,
        Effect33 = -1,
        Effect34 = -1,
        Effect35 = -1,
        Effect36 = -1,
        Effect37 = -1,
        Effect38 = -1,
        Effect39 = -1,
        Effect40 = -1,
        Effect41 = -1,
        Effect42 = -1,
        Effect43 = -1,
    }

    /// <summary>
    /// JARGB V2 style numbers with gaps: 4, 6, 8–14, 19, 24, 25, 28 and 29 have no member. Shared
    /// names carry different values from EnumStyle; Breathing, for example, is 2 here and 27 there.
    /// </summary>
    public enum EnumJargbV2Style : int
    {
        OFF = 0,
        NoANoAnimation = 1,

        Breathing = 2,
        Flashing = 3,
        Lightning = 5,

        Meteor = 7,

        ColorRing = 15,
        Planetary = 16,
        DoubleMeteor = 17,
        Energy = 18,

        JCORSAIR_Clock = 20,
        JCORSAIR_ColorPulse = 21,
        JCORSAIR_ColorShift = 22,
        JCORSAIR_ColorWave = 23,

        Rainbow = 26,
        JCORSAIR_Visor = 27,
        RainbowDoubleflashing = 30
    }
   
    #endregion EnumRGB

	/// <summary>
	/// Shares 0 and 1 with JARGB_V2_PageState, but its single Gen2 value (2) corresponds only to
	/// PageState.Gen2Basic when cast.
	/// </summary>
	public enum JARGB_V2_CurrentMode : int
    {
        NonScan = 0,
        Gen1 = 1,
        Gen2 = 2,
    }

    /// <summary>
    /// Splits the second generation into Gen2Basic (2) and Gen2Advance (3). Last (4) is one past
    /// Gen2Advance. Casting a CurrentMode of Gen2 to this type yields Gen2Basic, never Gen2Advance.
    /// </summary>
    public enum JARGB_V2_PageState : int
    {
        NonScan = 0,
        Gen1 = 1,
        Gen2Basic = 2,
        Gen2Advance = 3,
        Last = 4,
    }

    #endregion Janus

    #region system

    /// <summary>
    /// The values equal the Windows WM_POWERBROADCAST event codes of the same meaning (suspend 4,
    /// resume 7, power status 10, OEM 11, automatic resume 18). Any other code cast to this type
    /// stays unnamed. Unknow = 0 is also the default value.
    /// </summary>
    public enum PowerEvent : int
    {
        Unknow = 0,
        EnteringSuspend = 4,
        ResumeFromSuspend = 7,
        PowerStatusChange = 10,
        OEMEvent = 11,
        ResumeAutomatic = 18,
    }

    /// <summary>
    /// Unknow is 0x9999 rather than 0, so default(ShutdownEvent) and an uninitialised field read as
    /// LogOff. An unset value cannot be told apart from a real log-off by its number.
    /// </summary>
    public enum ShutdownEvent : int
    {
        Unknow = 0x9999,
        LogOff = 0,
        ShutdownOrReboot = 1,
    }

    #endregion system

    #region gif

    /// <summary>
    /// Values 0–3 match the four disposal methods of the GIF89a graphic control extension, so that
    /// 3-bit field can be cast directly. Field values 4–7, reserved in the format, have no member
    /// here.
    /// </summary>
    public enum FrameDisposalMethod : int
    {
        None = 0,
        DoNotDispose = 1,
        RestoreBackground = 2,
        RestorePrevious = 3,
    }

    public enum GifBlockKind : int
    {
        Control = 0,
        GraphicRendering = 1,
        SpecialPurpose = 2,
        Other = 3,
    }

    public enum GifQuality : int
    {
        Default = 0,
        Bit8 = 1,
        Bit4 = 2,
        Grayscale = 3,
    }

    #endregion gif

    #region struct

    /// <summary>
    /// Because this is a value type holding arrays, copying it copies only the array references.
    /// Writing RGBValue[0] through one copy is seen by every copy, while changing Index or
    /// StyleSelectIndex on a copy leaves the original unchanged. In default(Struct_PartItem) all
    /// arrays are null and must be allocated before indexing.
    /// </summary>
    public struct Struct_PartItem
    {
        public Int32 Index;
        public string ItemType;
        public Int32 LEDEffect;
        public string MainDevice;
        public EnumChipest[] Chipest;
        public string ShowName;
        public EnumDeviceName[] DeviceName;
        public Int32 StyleIsEnabled;
        /// <summary>
        /// Style, StyleID and StyleText are independent arrays. Nothing in the struct keeps their
        /// lengths equal, so StyleSelectIndex must be checked against whichever array it indexes.
        /// </summary>
        public EnumStyle[] Style;
        public int[] StyleID;
        public string[] StyleText;
        public Int32 StyleSelectIndex;
        public int[] ExtendParameter1;
        public int[] DefaultRGBValue;
        /// <summary>
        /// RGBValue and DefaultRGBValue are separate references. Assigning one to the other makes
        /// both name the same array, so a later edit to RGBValue would also change the defaults.
        /// </summary>
        public int[] RGBValue;
        public int RGBMode;

        public int[] Speed;
        public int[] Brightness;

        public Int32 Filter_Device;
        public int[] Filter_Style;
    }


    public struct Custom_LED_Setting
    {
        public string Name;
        public string style;
        public string tag;
        public byte fill_r;
        public byte fill_g;
        public byte fill_b;
        public bool check;
        /// <summary>
        /// Path is a WPF shape element and a reference type, so every copy of this struct points at
        /// the same element on screen. The fill_r, fill_g and fill_b bytes each range 0–255.
        /// </summary>
        public Path path;
    }


    /// <summary>
    /// 可更改亮度與速度的Binary Data
    /// </summary>
    public struct LED_Setting
    {
        /// <summary>
        /// Struct fields default to sequential layout in declared order: a 4-byte Fixed_ID at
        /// offset 0, then twelve single bytes at offsets 4–15, for 16 bytes in all with no padding.
        /// Reordering, inserting or widening a field shifts every later offset in any marshalled or
        /// byte-copied form.
        /// </summary>
        public UInt32 Fixed_ID;
        /// <summary>
        /// Style is a single byte. Every EnumStyle value fits, up to Effect1 = 255, but an int
        /// above 255 would wrap when cast.
        /// </summary>
        public byte Style;
        public byte Color_R1;
        public byte Color_G1;
        public byte Color_B1;
        public byte Speed;
        public byte Brightness;
        public byte Color_R2;
        public byte Color_G2;
        public byte Color_B2;
        public byte Option_1;
        public byte Option_2;
        public byte LED_Num;
    }
    #endregion struct
}
