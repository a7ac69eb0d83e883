/*
 * Declares the value types shared across the lighting program: structs that hold the settings of
 * one LED zone, a custom shape or a part item, and enums that number controller chips, device
 * zones, lighting styles, keyboard keys, LED command bytes, GIF frame kinds and power events. The
 * file contains only declarations and no logic. Most enums fix each member's number explicitly,
 * while a few number their members by position, so adding, moving or renumbering members changes
 * what a stored or cast value means. Several enums repeat one value under more than one name.
 */
using System.Windows.Shapes;

namespace UC_Mystic_Light
{
  /// <summary>
  /// Mutable struct, so assigning or passing it copies the name, style, tag, fill bytes and check
  /// flag. The Path field is a reference, though, so every copy points at the same WPF shape:
  /// changing a copy's fill bytes stays local, while changes made through path are seen by all
  /// copies.
  /// </summary>
  public struct Custom_LED_Setting
  {
    public string Name;
    public string style;
    public string tag;
    public byte fill_r;
    public byte fill_g;
    public byte fill_b;
    public bool check;
    public Path path;
  }

  /// <summary>
  /// Values are grouped by their high hex digit: 0x1_ for BT, 0x2_ for the Renesas run, 0x3_ for
  /// the NV and ENE members, 0x40 to 0x51 for the SIO, ITE and F7550 members, 0x6_ for the NUC126
  /// run and 0xC_ for the NB members. NULL = 0 is also default(EnumChipest).
  /// </summary>
  public enum EnumChipest
  {
    NULL = 0,
    BT = 0x11,
    Renesas1 = 0x21,
    Renesas2 = 0x22,
    Renesas3 = 0x23,
    Renesas4 = 0x24,
    Renesas5 = 0x25,
    Renesas6 = 0x26,
    NV = 0x30,
    ENE1 = 0x31,
    ENE2 = 0x32,
    ENE3 = 0x33,
    ENE4 = 0x34,
    NV2 = 0x35,
    NV3 = 0x36,
    NV4 = 0x37,
    NV5 = 0x38,
    SIO = 0x40,
    SIO6795 = 0x41,
    SIO5565 = 0x42,
    ITE1 = 0x43,
    F7550 = 0x44,
    ITE2 = 0x45,
    SIO6685 = 0x46,
    SIO6685_10 = 0x47,
    ITE3 = 0x48,
    ITE4 = 0x49,
    ITE5 = 0x4A,
    ITE6 = 0x4B,
    SIO6687 = 0x4C,
    ITE7 = 0x4D,
    ITE8 = 0x4E,
    SIO5567D = 0x4F,
    ITE9 = 0x50,
    ITE10 = 0x51,
    NUC126 = 0x60,
    NUC126_1 = 0x61,
    NUC126_7B10 = 0x62,
    NUC126_B926 = 0x63,
    NUC126_Z490 = 0x64,
    NUC126_B915 = 0x65,
    NUC126_B931 = 0x66,
    NUC126_B929 = 0x67,
    NUC126_7D26 = 0x68,
    NUC126_MB800 = 0x69,
    NB_1562 = 0xC0,
    NB_1565 = 0xC1,
    // Named by the editor and given no number in this file: numbers after the ones above.
    NUC126_B650 = 0x6A,
    NUC126_B650_GEN1 = 0x6B,
  }

  /// <summary>
  /// Values are explicit rather than positional, and decimal and hex literals are mixed. For
  /// example, MB_7D26_JPIPE1 = 0x41 is 65, which is above MB_JAF = 54, so the two literal styles
  /// need to be read as one number line when a new value is picked.
  /// </summary>
  public enum EnumDeviceName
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
    MB_JAF = 54,
    MB_7D26_JPIPE1 = 0x41,
    MB_7D26_JPIPE2 = 0x42,
    MB_7D26_JPIPE3 = 0x43,
    MB_7D26_JPIPE4 = 0x44,
    MB_7D26_JPIPE5 = 0x45,
    MB_7D26_JPIPE6 = 0x46,
    MB_7D26_JPIPE7 = 0x47,
    /// <summary>
    /// The MB_800 members restart at 0x00, so they share values with earlier names. MB_800_JARGB1
    /// equals NULL, and each member from MB_800_JPIPE2 (0x05) to MB_800_SelectAll (0x11) equals an
    /// older MB_ member; for example, MB_800_Onboard1 = 0x0B is the same value as MB_JPIPE1 = 11.
    /// Equality tests cannot tell such pairs apart, and converting one of these values to a string
    /// may yield either name.
    /// </summary>
    MB_800_JARGB1 = 0x00,
    MB_800_JARGB2 = 0x01,
    MB_800_JARGB3 = 0x02,
    MB_800_JAF = 0x03,
    MB_800_JPIPE1 = 0x04,
    MB_800_JPIPE2 = 0x05,
    MB_800_JPIPE3 = 0x06,
    MB_800_JPIPE4 = 0x07,
    MB_800_JPIPE5 = 0x08,
    MB_800_JRGB1 = 0x09,
    MB_800_JRGB2 = 0x0A,
    MB_800_Onboard1 = 0x0B,
    MB_800_Onboard2 = 0x0C,
    MB_800_Onboard3 = 0x0D,
    MB_800_Onboard4 = 0x0E,
    MB_800_Onboard5 = 0x0F,
    MB_800_Onboard6 = 0x10,
    MB_800_SelectAll = 0x11,
    SLI = 0x60,
    Back = 0x70,
    Side = 0x71,
    Front = 0x72,
    Front2 = 0x73,
    ThirdParty1 = 0x90,
    ThirdParty2 = 0x91,
    ThirdParty3 = 0x92,
    ThirdParty5 = 0x93,
    ThirdParty6 = 0x94,
    ThirdParty7 = 0x95,
    ThirdParty8 = 0x96,
    ThirdParty9 = 0x97,
    ThirdPartyA = 0x98,
    ThirdPartyB = 0x99,
    ThirdPartyC = 0x9A,
    ThirdPartyD = 0x9B,
    ThirdPartyE = 0x9C,
    ThirdPartyF = 0x9D,
    NB_KB = 0xC0,
    // Named by the editor and given no number in this file: numbers after the ones above.
    I2C_ADDRESSABLE_LED = 0x27,
    /// <summary>
    /// MB_800_JRainbow = 0x28 is 40, and I2C_ADDRESSABLE_LED above it is 39. Both fall in the gap
    /// between MB_JCORSAIR_FAN_LL = 38 and MB_PCH_LEFT = 48, so neither collides with another
    /// member.
    /// </summary>
    MB_800_JRainbow = 0x28,
  }

  /// <summary>
  /// Values are sparse and do not match EnumStyle, where Breathing is 0x1B instead of 2 as here.
  /// JCORSAIR_Clock to JCORSAIR_ColorWave are 20 to 23, Rainbow is 26 and JCORSAIR_Visor is 0x1B =
  /// 27. Casting an int with no member, such as 4 or 24, gives an unnamed value rather than an
  /// error.
  /// </summary>
  public enum EnumJargbV2Style
  {
    OFF = 0,
    NoANoAnimation = 1,
    Breathing = 2,
    Flashing = 3,
    Lightning = 5,
    Meteor = 7,
    ColorRing = 15,
    Planetary = 0x10,
    DoubleMeteor = 0x11,
    Energy = 0x12,
    JCORSAIR_Clock = 20,
    JCORSAIR_ColorPulse = 0x15,
    JCORSAIR_ColorShift = 0x16,
    JCORSAIR_ColorWave = 0x17,
    Rainbow = 26,
    JCORSAIR_Visor = 0x1B,
    RainbowDoubleflashing = 30
  }

  public enum EnumStyle
  {
    NULL = 0,
    Default = 1,
    Off = 0x13,
    NoAnimation = 0x15,
    Breathing = 0x1B,
    Flashing = 0x1C,
    Marquee = 0x1D,
    Doubleflashing = 0x1E,
    Random = 0x1F,
    Viper = 0x20,
    RainbowFlashing = 0x21,
    RainbowDoubleflashing = 0x22,
    Breath = 0x23,
    Radar = 0x24,
    Horizon = 0x25,
    Reactive = 0x26,
    Beat = 0x27,
    /// <summary>
    /// Whirlpool = 40 is 0x28, which sits between Beat = 0x27 and Customize = 0x29; the decimal
    /// literals in this enum are part of the same hex sequence.
    /// </summary>
    Whirlpool = 40,
    Customize = 0x29,
    Overlap = 0x2A,
    ThermalTemp = 0x2B,
    Flame = 0x2C,
    Lava = 0x2D,
    Weather = 0x2E,
    MAVERIK = 0x2F,
    EVA = 0x30,
    ColorSwitch = 0x31,
    MonsterHunter = 50,
    GAMING = 0x40,
    Stack = 0x41,
    Wave = 0x42,
    Rainbow = 0x43,
    Meteor = 0x44,
    Lightning = 0x45,
    CPUTemp = 70,
    Music = 0x47,
    Shining = 0x48,
    Heartbeat = 0x49,
    Jumping = 0x4A,
    Magic = 0x4B,
    Dance = 0x4C,
    Extending = 0x4D,
    Laminating = 0x4E,
    Rhythm = 0x4F,
    Wriggling = 80,
    Lasting = 0x51,
    REACTOR = 0x52,
    YOYO = 0x53,
    FIREWHEEL = 0x54,
    HEARTOFSTEEL = 0x55,
    ADDRESSABLE = 0x56,
    JRAINBOW_Marquee = 0x57,
    JRAINBOW_Meteor = 0x58,
    JRAINBOW_Stack = 0x59,
    JRAINBOW_Rainbow = 90,
    Patrolling = 0x60,
    Streaming = 0x61,
    FadeIn = 0x62,
    Flowing = 0x63,
    Whirling = 100,
    Twisting = 0x65,
    Crossing = 0x66,
    ColourFusion = 0x67,
    SingleOverlay = 0x68,
    ColourOverlay = 0x69,
    LightningStrike = 0x6A,
    ColorCycle = 0x70,
    Spiral = 0x71,
    Ripple = 0x72,
    CrossMode = 0x73,
    RainDrop = 0x74,
    StarEffect = 0x75,
    GameSnake = 0x76,
    ColorShift = 0x77,
    FastMeteor = 120,
    SlowMeteor = 0x79,
    MarqueeForward = 0x7A,
    MarqueeBackward = 0x7B,
    MarqueeLtoR = 0x7C,
    MarqueeRtoL = 0x7D,
    MarqueeRepeat = 0x7E,
    Sidetrack = 0x7F,
    Dimming = 0x80,
    Snake = 0x81,
    Word = 130,
    Backandforth = 0x83,
    Meteorshower = 0x84,
    Pulsating = 0x85,
    Flash = 0x86,
    Spectrum = 0x87,
    Static = 0x88,
    Dominoeffect = 0x89,
    Twinkling = 0x8A,
    Close = 0x8B,
    Aurora = 140,
    Kaleidoscope = 0x8D,
    Bricks = 0x8E,
    Waterfall = 0x8F,
    Pendulum = 0x90,
    Gradient = 0x91,
    Audio = 0x92,
    ColorRing = 0x93,
    Planetary = 0x94,
    DoubleMeteor = 0x95,
    Energy = 150,
    Adagio = 0x97,
    Explosion = 0x98,
    Shrink = 0x99,
    Floating = 0x9A,
    Crossrange = 0x9B,
    FadingFootprints = 0x9C,
    BreathingCycle = 0x9D,
    FlashingCycle = 0x9E,
    Touch = 0x9F,
    MusicPOP = 160,
    MusicRAP = 0xA1,
    MusicJAZZ = 0xA2,
    MusicPlay = 0xA3,
    MusicMovie = 0xA4,
    MusicConcert = 0xA5,
    MusicMusic = 0xA6,
    MusicRecreation = 0xA7,
    Disco = 0xA8,
    StarLight = 0xA9,
    Laser = 170,
    Comet = 0xAB,
    Wheel = 0xAC,
    BouncyBall = 0xAD,
    JCORSAIR_Blink = 0xC0,
    JCORSAIR_Clock = 0xC1,
    JCORSAIR_ColorPulse = 0xC2,
    JCORSAIR_ColorShift = 0xC3,
    JCORSAIR_ColorWave = 0xC4,
    JCORSAIR_Marquee = 0xC5,
    JCORSAIR_Rainbow = 0xC6,
    JCORSAIR_RainbowWave = 0xC7,
    JCORSAIR_Visor = 200,
    Steady = 0xD0,
    BreathI = 0xD1,
    BreathII = 210,
    WaveI = 0xD3,
    WaveII = 0xD4,
    Wind = 0xD5,
    Voltage = 0xD6,
    Slide = 0xD7,
    Firework = 0xD8,
    Prism = 0xD9,
    Dynamic = 0xDA,
    Lightspeed = 0xDB,
    Standard = 220,
    Neon = 0xDD,
    KeyReaction = 0xDE,
    Trailing = 0xDF,
    CyclicTrailing = 0xE0,
    Marbles = 0xE1,
    FlyingStar = 0xE2,
    AIHMISync = 0xE3,
    Arrow = 0xE4,
    RisingSun = 0xE5,
    DT_MAG = 230,
    DT_MEG = 0xE7,
    DT_MPG = 0xE8,
    Strobe = 0xE9,
    Cycling = 0xEA,
    Spring = 0xEB,
    Water = 0xEC,
    /// <summary>
    /// MLG = 0x100 (256) is the only member above 0xFF, so it alone does not fit a byte field such
    /// as LED_Setting.Style. An unchecked cast to byte keeps only the low 8 bits, which gives 0.
    /// </summary>
    MLG = 0x100,
    /// <summary>
    /// Effect1 to Effect19 count down from 0xFF, so EffectN is 0x100 − N. For example, Effect3 =
    /// 0xFD, and Effect19 = 0xED sits directly above Water = 0xEC.
    /// </summary>
    Effect1 = 0xff,
    Effect2 = 0xfe,
    Effect3 = 0xfd,
    Effect4 = 0xfc,
    Effect5 = 0xfb,
    Effect6 = 0xfa,
    Effect7 = 0xf9,
    Effect8 = 0xf8,
    Effect9 = 0xf7,
    Effect10 = 0xf6,
    Effect11 = 0xf5,
    Effect12 = 0xf4,
    Effect13 = 0xf3,
    Effect14 = 0xf2,
    Effect15 = 0xf1,
    Effect16 = 0xf0,
    Effect17 = 0xef,
    Effect18 = 0xee,
    Effect19 = 0xed,
    // Named by the editor and given no number in this file: numbers after the ones above.
    Breathing2X = 0xAE,
    /// <summary>
    /// Breathing2X = 0xAE through FanSpinUp = 0xB6 fill the range after BouncyBall = 0xAD and below
    /// JCORSAIR_Blink = 0xC0, which leaves 0xB7 to 0xBF without a member.
    /// </summary>
    IMR_DIMMER_LED_1 = 0xAF,
    IMR_DIMMER_LED_2 = 0xB0,
    Hedge = 0xB1,
    Pulse = 0xB2,
    RainbowWave = 0xB3,
    Legend = 0xB4,
    Jump = 0xB5,
    FanSpinUp = 0xB6,
  }

  /// <summary>
  /// Member names follow EnumStyle but the values do not: most are -1, and the rest are unrelated
  /// to the EnumStyle codes (Breathing is 0xA3 here but 0x1B there). The two enums therefore line
  /// up only by name, not by a numeric cast. Because so many names share -1, converting -1 back to
  /// a name cannot recover which style it came from.
  /// </summary>
  public enum EnumStyleCycle
  {
    NULL = 0,
    Off = -1,
    NoAnimation = -1,
    Breathing = 0xa3,
    Flashing = 0x2b,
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
    /// <summary>
    /// ThermalTemp and CPUTemp both equal 0x21, so == treats them as the same member.
    /// </summary>
    ThermalTemp = 0x21,
    Flame = -1,
    Lava = -1,
    Weather = 0x7d0,
    MAVERIK = -1,
    EVA = -1,
    ColorSwitch = -1,
    MonsterHunter = -1,
    GAMING = -1,
    Stack = -1,
    Wave = -1,
    Rainbow = -1,
    Meteor = -1,
    Lightning = -1,
    CPUTemp = 0x21,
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
    /// <summary>
    /// The eight Music* members and Beat all equal 2, so a value of 2 names any of them.
    /// </summary>
    MusicPOP = 2,
    MusicRAP = 2,
    MusicJAZZ = 2,
    MusicPlay = 2,
    MusicMovie = 2,
    MusicConcert = 2,
    MusicMusic = 2,
    MusicRecreation = 2,
    Disco = -1,
    StarLight = -1,
    Laser = -1,
    Comet = -1,
    Wheel = -1,
    BouncyBall = -1,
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
    Strobe = -1,
    Cycling = -1,
    Spring = -1,
    Water = -1,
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
    /// <summary>
    /// Effect20 to Effect43 have no counterpart in EnumStyle. In the other direction, EnumStyle
    /// members such as Default, Wind, DT_MAG and MLG have no counterpart here, so a name lookup
    /// from EnumStyle can find no match.
    /// </summary>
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
    Effect43 = -1
  }

  /// <summary>
  /// Implicit values: Type1 is 0, which is also the default, and Type2 is 1.
  /// </summary>
  public enum Enum_Button_RGBModeType
  {
    Type1,
    Type2
  }

  /// <summary>
  /// Values are implicit, running from KB_ESC = 0 upward by one in declaration order; for example,
  /// KB_1 = 17 and KB_Q = 31. Declaration order is therefore the index, and inserting or moving a
  /// member renumbers every key after it.
  /// </summary>
  public enum Enum_KB_KeyIndex
  {
    KB_ESC = 0,
    KB_F1,
    KB_F2,
    KB_F3,
    KB_F4,
    KB_F5,
    KB_F6,
    KB_F7,
    KB_F8,
    KB_F9,
    KB_F10,
    KB_F11,
    KB_F12,
    KB_PrintScreen,
    KB_ScrollLock,
    KB_PauseBreak,
    KB_GraveAccentAndTilde,
    KB_1,
    KB_2,
    KB_3,
    KB_4,
    KB_5,
    KB_6,
    KB_7,
    KB_8,
    KB_9,
    KB_0,
    KB_MinusAndUnderscore,
    KB_EqualsAndPlus,
    KB_Backspace,
    KB_Tab,
    KB_Q,
    KB_W,
    KB_E,
    KB_R,
    KB_T,
    KB_Y,
    KB_U,
    KB_I,
    KB_O,
    KB_P,
    KB_BracketLeft,
    KB_BracketRight,
    KB_Backslash,
    KB_CapsLock,
    KB_A,
    KB_S,
    KB_D,
    KB_F,
    KB_G,
    KB_H,
    KB_J,
    KB_K,
    KB_L,
    KB_SemicolonAndColon,
    KB_ApostropheAndDoubleQuote,
    KB_Enter,
    KB_LeftShift,
    KB_Z,
    KB_X,
    KB_C,
    KB_V,
    KB_B,
    KB_N,
    KB_M,
    KB_CommaAndLessThan,
    KB_PeriodAndBiggerThan,
    KB_SlashAndQuestionMark,
    KB_RightShift,
    KB_LeftCtrl,
    KB_LeftGui,
    KB_LeftAlt,
    KB_Space,
    KB_RightAlt,
    KB_RightGui,
    KB_FN,
    KB_RightCtrl,
    KB_Insert,
    KB_Home,
    KB_PageUp,
    KB_Delete,
    KB_End,
    KB_PageDown,
    KB_UpArrow,
    KB_LeftArrow,
    KB_DownArrow,
    KB_RightArrow,
    KB_NumLock,
    KB_KeypadSlash,
    KB_KeypadAsterisk,
    KB_KeypadMinus,
    KB_KeypadPlus,
    KB_KeypadEnter,
    KB_KeypadComma,
    KB_Keypad1,
    KB_Keypad2,
    KB_Keypad3,
    KB_Keypad4,
    KB_Keypad5,
    KB_Keypad6,
    KB_Keypad7,
    KB_Keypad8,
    KB_Keypad9,
    KB_Keypad0,
    /// <summary>
    /// The three _EU keys are 104 to 106, so a table indexed by this enum needs 107 entries. Keys
    /// added at the end, as these are, leave every earlier index unchanged.
    /// </summary>
    KB_TildeAndShape_EU,
    KB_Backslash_EU,
    KB_ZAndParagraph_EU
  }

  /// <summary>
  /// Byte-backed, so each member casts to one command byte without loss. Percent_N equals N / 20;
  /// for example, Percent_60 = 60 / 20 = 3. IgnoreBrightness = 0xFF lies outside that 0–5 scale.
  /// </summary>
  public enum Enum_LED_Brightness_CMD : byte
  {
    Percent_00 = 0,
    Percent_20 = 0x01,
    Percent_40 = 0x02,
    Percent_60 = 0x03,
    Percent_80 = 0x04,
    Percent_100 = 0x05,
    IgnoreBrightness = 0xff
  }

  /// <summary>
  /// 0x01 to 0x0C are consecutive, then the values jump to 0x11–0x13, leaving 0x0D to 0x10 without
  /// a member. No member is 0, yet default(Enum_LED_Direction_CMD) is 0, an unnamed value.
  /// </summary>
  public enum Enum_LED_Direction_CMD : byte
  {
    LeftToRight = 0x01,
    RightToLeft = 0x02,
    BackAndFront = 0x03,
    TopToBottom = 0x04,
    BottomToTop = 0x05,
    Outward = 0x06,
    Inward = 0x07,
    LeftToRightAndGoBack = 0x08,
    Clockwise = 0x09,
    Counterclockwise = 0x0A,
    Clockwise_Follow = 0x0B,
    Counterclockwise_Follow = 0x0C,
    Vertical = 0x11,
    Separate = 0x12,
    Horizontal = 0x13
  }

  public enum Enum_LED_RGBMode_CMD : byte
  {
    Customize = 0x01,
    Rainbow = 0x02
  }

  /// <summary>
  /// Like the other _CMD enums that start at 0x01, a zero-initialised field of this type holds 0,
  /// which names no member.
  /// </summary>
  public enum Enum_LED_Speed_CMD : byte
  {
    Slowest = 0x01,
    Medium = 0x02,
    Fastest = 0x03
  }

  /// <summary>
  /// 0x01 to 0x12 are consecutive; StarLight = 0x010 is 16 and Laser = 0x012 is 18, since the
  /// leading zero changes nothing. Customize and Off stand apart at 0xFD and 0xFE. These codes
  /// differ from EnumStyle, where Off is 0x13.
  /// </summary>
  public enum Enum_LED_Style_CMD : byte
  {
    Steady = 0x01,
    Breath = 0x02,
    ColorCycle = 0x03,
    Rainbow = 0x04,
    Wave = 0x05,
    Radar = 0x06,
    Whirlpool = 0x07,
    Dance = 0x08,
    Overlap = 0x09,
    Horizon = 0x0A,
    Ripple = 0x0B,
    Reactive = 0x0C,
    RadarII = 0x0D,
    WhirlpoolII = 0x0E,
    Comet = 0x0F,
    StarLight = 0x010,
    Firework = 0x11,
    Laser = 0x012,
    Customize = 0xFD,
    Off = 0xfe
  }

  public enum Enum_LED_WaveLength_CMD : byte
  {
    Short = 0x01,
    Medium = 0x02,
    Long = 0x03
  }

  public enum Enum_LED_WaveMode_CMD : byte
  {
    Perkey = 0x01,
    Area = 0x02
  }

  /// <summary>
  /// Implicit values 0 to 3 follow the order of the GIF disposal-method field, so a field value of
  /// 0 to 3 casts straight to its member. A value of 4 to 7 from that 3-bit field becomes an
  /// unnamed value.
  /// </summary>
  public enum FrameDisposalMethod
  {
    None = 0,
    DoNotDispose,
    RestoreBackground,
    RestorePrevious
  }

  public enum GifBlockKind
  {
    Control = 0, // define delay and transparency
    GraphicRendering, // contains raster
    SpecialPurpose, // extensions, comments, etc
    Other // lead byte not defined in spec
  }

  /// <summary>
  /// Bit8 has its own value 1 although it is commented as a synonym, so an equality test against
  /// Default does not match it.
  /// </summary>
  public enum GifQuality
  {
    Default = 0, // 256 color optimized palette
    Bit8 = 1, // synonym above
    Bit4 = 2, // 16 colors (4 bits per pixel)
    Grayscale = 3 // 256 color grayscale, as opposed to color
  }

  /// <summary>
  /// Members line up by value with JARGB_V2_PageState: a cast maps NonScan to NonScan, Gen1 to Gen1
  /// and Gen2 (2) to Gen2Basic.
  /// </summary>
  public enum JARGB_V2_CurrentMode
  {
    NonScan,
    Gen1,
    Gen2
  }

  public enum JARGB_V2_PageState
  {
    NonScan,
    Gen1,
    Gen2Basic,
    Gen2Advance,
    Last
  }

  /// <summary>
  /// Every field is a value type, so each copy is independent, and default(LED_Setting) has
  /// Fixed_ID and every byte set to 0. Style is a byte, which holds every EnumStyle member up to
  /// 0xFF.
  /// </summary>
  public struct LED_Setting
  {
    public uint Fixed_ID;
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

  /// <summary>
  /// Holds four numbered R/G/B triplets alongside ColorCount. Direction and ColorSelection are ints
  /// rather than the byte-backed _CMD enums, and Brightness and Speed sit after the colours, in a
  /// different order from LED_Setting. A default instance has every number at 0 and SelectAll
  /// false.
  /// </summary>
  public struct LED_Setting_MB800
  {
    public uint Fixed_ID;
    public byte Style;
    public byte Color_R1;
    public byte Color_G1;
    public byte Color_B1;
    public byte Color_R2;
    public byte Color_G2;
    public byte Color_B2;
    public byte Color_R3;
    public byte Color_G3;
    public byte Color_B3;
    public byte Color_R4;
    public byte Color_G4;
    public byte Color_B4;
    public int ColorCount;
    public bool SelectAll;
    public int Direction;
    public int ColorSelection;
    public byte Brightness;
    public byte Speed;
    public byte LED_Num;
  }

  /// <summary>
  /// Unknow = 0 is also the default, so an uninitialised PowerEvent reads as Unknow. The other
  /// values are explicit and sparse, and casting an unlisted number yields an unnamed value.
  /// </summary>
  public enum PowerEvent
  {
    Unknow = 0x0,
    EnteringSuspend = 0x04,
    ResumeFromSuspend = 0x07,
    PowerStatusChange = 0x0000A,
    OEMEvent = 0x0000B,
    ResumeAutomatic = 0x00012,
  }

  /// <summary>
  /// Because LogOff = 0, default(ShutdownEvent) is LogOff rather than Unknow, so a field that
  /// should start as Unknow has to be set to it explicitly.
  /// </summary>
  public enum ShutdownEvent
  {
    Unknow = 0x9999, //we need to distingush from normal enums
    LogOff = 0x0,
    ShutdownOrReboot = 0x00000001
  }

  /// <summary>
  /// Every array field is a reference. default(Struct_PartItem) leaves them all null, and copying
  /// the struct copies only the references, so both copies read and write the same Chipest, Style,
  /// StyleID, RGBValue and other arrays, while the int and string fields stay separate.
  /// </summary>
  public struct Struct_PartItem
  {
    public int Index;
    public string ItemType;
    public int LEDEffect;
    public string MainDevice;
    public EnumChipest[] Chipest;
    public string ShowName;
    public EnumDeviceName[] DeviceName;
    public int StyleIsEnabled;
    public EnumStyle[] Style;
    public int[] StyleID;
    public string[] StyleText;
    public int StyleSelectIndex;
    public int[] ExtendParameter1;
    public int[] DefaultRGBValue;
    public int[] RGBValue;
    public int RGBMode;
    public int[] Speed;
    public int[] Brightness;
    public int Filter_Device;
    public int[] Filter_Style;
  }
}
