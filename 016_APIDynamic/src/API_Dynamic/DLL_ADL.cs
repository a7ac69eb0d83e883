/*
 * Declares the managed side of the native ADL.dll exports: three sequential structs for data the
 * library returns, and one class of static P/Invoke entry points. Every entry point binds to the
 * single relative path in ADL_DLL_FileName. Nearly every call takes an int adapter index, while
 * ADL_GetGPUCounts returns an int count through its out parameter. Most imports return only a bool
 * success flag, and read calls hand their data back in ADL_Information, ADL_Sensors or plain out
 * ints. No state is kept on the managed side, and the runtime loads the native library when any of
 * these methods is first called.
 */
using System.Runtime.InteropServices;

namespace API_Dynamic
{
  /// <summary>
  /// ADL_GetInformation fills this struct. C# structs default to sequential layout, so the field
  /// order here must match the native struct exactly. Reordering, removing or inserting a field
  /// shifts every later field and corrupts what is read. The string fields arrive as BSTRs, which
  /// the interop marshaler converts into managed strings.
  /// </summary>
  public struct ADL_Information
  {
    internal int iBus_Number;
    internal int iAdapterIndex;

    [MarshalAs(UnmanagedType.BStr)] internal string DisplayName;
    [MarshalAs(UnmanagedType.BStr)] internal string Card_DeviceId;
    [MarshalAs(UnmanagedType.BStr)] internal string Card_SubSystemId;
    [MarshalAs(UnmanagedType.BStr)] internal string Card_PNP;
    [MarshalAs(UnmanagedType.BStr)] internal string Card_FullName;
    [MarshalAs(UnmanagedType.BStr)] internal string Card_BIOS_Date;
    [MarshalAs(UnmanagedType.BStr)] internal string Card_BIOS_PartNumber;
    [MarshalAs(UnmanagedType.BStr)] internal string Card_BIOS_Version;

    internal int GPU_Clock_Max;
    internal int GPU_Clock_Min;
    internal int GPU_Clock_Default;
    internal int Memory_Clock_Max;
    internal int Memory_Clock_Min;
    internal int Memory_Clock_Default;
    internal int Memory_TotalSize;
    [MarshalAs(UnmanagedType.BStr)] internal string Memory_Type;
  }

  /// <summary>
  /// Follows the same sequential-layout and BSTR rules as ADL_Information. Unlike the other two
  /// structs, its fields are public, so code outside this assembly can read them.
  /// </summary>
  public struct ADL_DriverInfo
  {
    [MarshalAs(UnmanagedType.BStr)] public string CatalystVersion;
    [MarshalAs(UnmanagedType.BStr)] public string DriverVer;
  }

  /// <summary>
  /// ADL_GetSensors fills this struct. Its layout is six ints, then a 4-byte float, then one more
  /// int. Changing GPU_Voltage_Current to double would widen that slot and shift
  /// Memory_Clock_Current out of place.
  /// </summary>
  public struct ADL_Sensors
  {
    internal int iAdapterIndex;
    internal int GPU_Usage;
    internal int GPU_Clock_Current;
    internal int GPU_Temperature_Current;
    internal int GPU_FanPercent_Current;
    internal int GPU_PowerLimit_Current;
    internal float GPU_Voltage_Current;
    internal int Memory_Clock_Current;
  }

  /// <summary>
  /// Holds only extern declarations, and none of them sets CallingConvention, so each uses the
  /// platform default. A bool return is marshaled as a 4-byte Win32 BOOL, so any nonzero native
  /// value reads as true.
  /// </summary>
  public class DLL_ADL
  {
    /// <summary>
    /// Every import below shares this constant, so moving the library only means changing it here.
    /// A missing file shows up as DllNotFoundException on the first call, not at startup.
    /// </summary>
    public const string ADL_DLL_FileName = @"Lib\ADL.dll";

    #region ADL.dll v3.8

    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_Initialize();

    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_Unload();

    /// <summary>
    /// The count comes back through the out parameter; the bool result only reports whether the
    /// call succeeded.
    /// </summary>
    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_GetGPUCounts(out int GpuCounts);


    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_GetInformation(int iAdapterIndex, out ADL_Information Info);

    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_GetSensors(int iAdapterIndex, out ADL_Sensors Sensors);

    /// <summary>
    /// This import has no out parameter, so only the success flag comes back. The ADL_Sensors
    /// struct does carry a GPU_Temperature_Current field.
    /// </summary>
    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_GetTemperature(int iAdapterIndex);

    //fan
    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_GetFanSpeed(int iAdapterIndex, out int FanSpeed);

    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_SetFanSpeedPercent(int iAdapterIndex, int FanSpeedPercent);

    //Clock
    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_SetGPUClock(int iAdapterIndex, int GPUClock, int MemoryClock, int KeepGPUClock,
      int KeepMemoryClock);

    /// <summary>
    /// Its parameter list is identical to ADL_SetGPUClock, so the compiler cannot catch a call to
    /// the wrong member of the pair.
    /// </summary>
    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_SetGPUClock_Destroy(int iAdapterIndex, int GPUClock, int MemoryClock, int KeepGPUClock,
      int KeepMemoryClock);

    //AutoDefalt
    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_SetDefaultFanSpeed(int iAdapterIndex);

    //LED
    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_CheckLEDFunction(int iAdapterIndex, out byte Date);

    /// <summary>
    /// C# writes the default false into every call site that omits One. One is then marshaled as a
    /// 4-byte BOOL, the same as the return value.
    /// </summary>
    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_SetIlluminationParm(int iAdapterIndex, int cmd, int led1, int led2, int ontime, int offtime,
      int chgtime, int darktime, int duty, bool One = false);

    /// <summary>
    /// Shares its first six arguments with ADL_SetIlluminationParm, and the seventh is named time
    /// instead of chgtime. Where that method takes duty, this one takes bright followed by r, g and
    /// b. All of them cross as plain ints, with no range check on the managed side.
    /// </summary>
    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_SetIlluminationParm_RGB(int iAdapterIndex, int cmd, int led1, int led2, int ontime,
      int offtime, int time, int darktime, int bright, int r, int g, int b, bool One = false);

    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_SetIlluminationParm_Music(int iAdapterIndex, int led, int bright, int r, int g, int b);
    
    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_CheckLEDOneShotOver(int iAdapterIndex, bool wait);

    //NDA
    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern int NDA_GetCurrentT();

    #region RTX 3080

    /// <summary>
    /// Sets the GPU clock on its own with a single Keep flag; ADL_SetClock_Memory does the same for
    /// memory, unlike the combined ADL_SetGPUClock.
    /// </summary>
    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_SetClock_GPU(int iAdapterIndex, int GPUClock, int KeepGPUClock);

    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_SetClock_Memory(int iAdapterIndex, int MemoryClock, int KeepMemoryClock);

    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_SetPowerLimit(int iAdapterIndex, int PowerLimit);

    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_GetZeroRPM(int iAdapterIndex, out int value);

    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_SetZeroRPM(int iAdapterIndex, int value);

    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_Set_AllClock(int iAdapterIndex, int KeepGPUClock, int KeepMemoryClock);

    /// <summary>
    /// Passes five pairs as ten ints in the order T_1, Fan_1 through T_5, Fan_5. Swapping the two
    /// values of a pair at a call site still compiles, because every argument is an int.
    /// </summary>
    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_SetFanPoint(int iAdapterIndex, int T_1, int Fan_1, int T_2, int Fan_2, int T_3,
      int Fan_3, int T_4, int Fan_4, int T_5, int Fan_5);

    /// <summary>
    /// These Get and Set pairs exchange iEnabled as an int rather than a bool, so whatever value is
    /// passed reaches the native side unchanged.
    /// </summary>
    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_GetTuningControl(int iAdapterIndex, out int iEnabled);

    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_SetTuningControl(int iAdapterIndex, int iEnabled);

    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_GetBoostSettings(int iAdapterIndex, out int iEnabled);

    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_SetBoostSettings(int iAdapterIndex, int iEnabled);

    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_SetAutoDefault(int iAdapterIndex);

    [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
    public static extern bool ADL_SetAutoDefaultEx(int iAdapterIndex, int iEnabled);

    #endregion

    #endregion
  }
}
