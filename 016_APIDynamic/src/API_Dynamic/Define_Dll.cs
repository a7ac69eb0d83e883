/*
 * Collects the native entry points this assembly calls outside the graphics library: a Windows
 * locale query, a window lookup, working-set trimming, and the exports of API_Kernel.dll and
 * LiveUpdate\API_LiveUpdate.dll. It also defines enums of device, lighting-effect, scan and
 * registry-type codes. The static class keeps no state, and the runtime resolves each extern
 * declaration when it is first called. The API_Kernel and API_LiveUpdate imports use stdcall and
 * marshal strings as UTF-16, while the system imports keep the defaults.
 */
using CS_CommonAPI;
using System;
using System.Runtime.InteropServices;

namespace API_Dynamic
{
  /// <summary>
  /// The class is internal, so only this assembly can reach these imports, even the ones marked
  /// public.
  /// </summary>
  internal static class Define_Dll
  {
    //設計為給語系判斷使用,直接呼叫Function確認
    //https://docs.microsoft.com/en-us/globalization/windows-locales-and-cultures#SystemDefaultLocale
    [DllImport("kernel32.dll")]
    public static extern ushort GetSystemDefaultLangID();

    #region Standard Dll

    /// <summary>
    /// No CharSet is given, so strings marshal as ANSI and the runtime binds to FindWindowA. The
    /// call returns IntPtr.Zero when no window matches, and either argument may be null to match
    /// any class or title.
    /// </summary>
    [DllImport("User32.dll")]
    internal static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

    #endregion Standard Dll

    #region INS DLL

    #region function

    //API_Kernel Function
    [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public static extern void InitAPI();

    [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public static extern void DestoryAPI();

    /// <summary>
    /// Because the parameter is ref, the struct is marshaled in and then copied back, so the caller
    /// must pass an initialized value.
    /// </summary>
    [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public static extern void GetPlatformInfo(ref Struct_PlatformInfo Out_PlatformInfo);

    /// <summary>
    /// RAWData is an unmanaged address that the garbage collector does not track. The memory it
    /// points to must stay allocated and in place for the whole call.
    /// </summary>
    [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public static extern void Init_SMBIOSData(byte MajorVer, byte MinorVer, IntPtr RAWData, UInt32 DataLen);

    #region IPC

    [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public static extern Int32 Init_CC_Engine_Data(Int32 iMemorySize);

    [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public static extern Int32 Map_CC_Engine_Data();

    /// <summary>
    /// Returns a bare address through the out parameter rather than a copy of the data. Reading it
    /// needs Marshal methods such as PtrToStructure, and the Int32 result is the only status
    /// returned.
    /// </summary>
    [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public static extern Int32 Refresh_CC_Engine_Data(out IntPtr Ptr_CC_Engine_Data);

    [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public static extern void Release_CC_Engine_Data();

    #endregion IPC

    /// <summary>
    /// CharSet.Unicode makes Command cross as a null-terminated UTF-16 string.
    /// </summary>
    [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public static extern Int32 SendCommand(String Command);

    #endregion function

    // Live Update
    // API_LiveUpdate Function
    [DllImport(@"LiveUpdate\API_LiveUpdate.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    internal static extern Int32 LU_Initialize();

    /// <summary>
    /// The LiveUpdate imports load from a subfolder path, separate from API_Kernel.dll. The
    /// marshaler builds the out struct from native memory after the call returns.
    /// </summary>
    [DllImport(@"LiveUpdate\API_LiveUpdate.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    internal static extern Int32 LU_Scan(out Struct_SupportList out_info);

    /// <summary>
    /// Because the parameter is ref, the item goes in and any changes the native side makes are
    /// copied back.
    /// </summary>
    [DllImport(@"LiveUpdate\API_LiveUpdate.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    internal static extern Int32 LU_Install(ref Struct_SupportItem info);

    [DllImport(@"LiveUpdate\API_LiveUpdate.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public static extern void LU_SyncVGAInfo(String PartNumber);

    [DllImport(@"LiveUpdate\API_LiveUpdate.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    internal static extern Int32 LU_ReleaseDLL();

    [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public static extern Int32 GetPowerPlan();

    [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public static extern Int32 SetPowerPlan(Int32 iMode);

    [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public static extern void GetPowerPlan_GUID();

    /// <summary>
    /// bDirectSet is an optional Boolean marshaled as a 4-byte BOOL, and it is false at any call
    /// site that omits it.
    /// </summary>
    [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public static extern Int32 SetPowerPlan_GUID_V2(string StrGUID, Boolean bDirectSet = false);

    /// <summary>
    /// Takes a process handle and, per the Win32 contract, returns nonzero on success and zero on
    /// failure.
    /// </summary>
    [DllImport("psapi.dll")]
    public static extern int EmptyWorkingSet(IntPtr hwProc);

    #endregion INS DLL
  }

  /// <summary>
  /// Values run from 0 to 4 with no gaps, so they can be used directly as array indices.
  /// </summary>
  public enum DEVICE_INDEX
  {
    DEV_MKeys_L = 0, //Gamer Keyboard
    DEV_MKeys_S = 1, //Gamer Keyboard TKL
    DEV_MKeys_L_White = 2, //Creation Keyboard
    DEV_MKeys_M_White = 3, //Creation Keyboard TKL
    DEV_MMouse_L = 4, //Gamer Mouse
  }

  /// <summary>
  /// Values jump from 12 to 224 and then to 254. A loop that increments through the effects, or an
  /// array sized by the member count, will not line up with them, and casting an int such as 100
  /// gives an unnamed value.
  /// </summary>
  public enum EFF_INDEX
  {
    EFF_FULL_ON = 0,
    EFF_BREATH = 1,
    EFF_BREATH_CYCLE = 2,
    EFF_SINGLE = 3,
    EFF_WAVE = 4,
    EFF_RIPPLE = 5,
    EFF_CROSS = 6,
    EFF_RAIN = 7,
    EFF_STAR = 8,
    EFF_SNAKE = 9,
    EFF_REC = 10,
    EFF_SPECTRUM = 11,
    EFF_RAPID_FIRE = 12,
    EFF_MULTI_1 = 224,
    EFF_MULTI_2 = 225,
    EFF_MULTI_3 = 226,
    EFF_MULTI_4 = 227,
    EFF_OFF = 254,
  }

  /// <summary>
  /// KB is 0 and the others follow implicitly, giving Mouse 1 and KB_and_Mouse 2.
  /// </summary>
  internal enum MSIDeviceId
  {
    KB = 0,
    Mouse,
    KB_and_Mouse,
  }

  /// <summary>
  /// Only SpiralRainbow is set explicitly, and each later member is its predecessor plus one. That
  /// makes RainbowPulse 11, SingleBlink 12 and SlowLongBreathe 20, and inserting a member shifts
  /// every value after it. No member is 0, so the default value matches no name.
  /// </summary>
  internal enum MSIStyleId
  {
    //Styles used by GAMING keyboard/mouse
    SpiralRainbow = 1,
    RainbowWave,
    Visor,
    Rain,
    ColorShift,
    ColorPulse,
    ColorWave,
    Ripple,
    Wave,
    SolidColor,
    RainbowPulse,
    //Styles used by CREATION keyboard
    SingleBlink,
    DoubleBlink,
    RapidBlink,
    AlternatingRapidBlink,
    Heartbeat,
    OffBeat,
    Breathe,
    SlowBreathe,
    SlowLongBreathe,
  }

  public enum GSKILL_EFF_INDEX
  {
    NoAnimation = 0,
    Breathing = 1,
    ColorCycle = 2,
    Ripple = 3,
    Wave = 4
  }

  /// <summary>
  /// Members start at 1, so default(Enum_ScanType), which is 0, matches no member.
  /// </summary>
  public enum Enum_ScanType
  {
    MB_BIOS = 0x01,
    VGA_BIOS = 0x02,
    MB_DRV = 0x03,
    MSI_UTL = 0x04,
    OTHER_UTL = 0x05,
    LED_FW = 0x06,
  }

  /// <summary>
  /// By implicit numbering, DWORD is 0 and String is 1.
  /// </summary>
  public enum Enum_RegType
  {
    DWORD = 0,
    String,
  }
}
