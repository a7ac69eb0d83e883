/*
 * Declares cdecl entry points in the native AInf.dll, plus a struct that AMDGetGPUInfos fills in
 * place through its ref parameter.
 */
using System.Runtime.InteropServices;
namespace UC_Dynamic
{
  public class AMDInfo
  {
    [DllImport("AInf.dll", CallingConvention=CallingConvention.Cdecl)]
    public static extern int AMDGetGPUClock();

    [DllImport("AInf.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern int AMDGetGPUInfos([MarshalAs(UnmanagedType.Struct)] ref StrtAMDGPUInfos amdGPUInfos);

    [DllImport("AInf.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern void AMDRelease();

    /// <summary>
    /// Field order and types set the memory layout the native side writes, so reordering fields
    /// breaks interop.
    /// </summary>
    public struct StrtAMDGPUInfos
    {
      public int AMDActiveGPUClock;
      public int AMDActiveGPUUsage;
      public int AMDActiveMemoryClock;
      public int AMDActiveGPUTemperature;
      public int AMDActiveGPUVoltage;

      /// <summary>
      /// ByValTStr embeds a fixed 256-character buffer inline in the struct.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
      public string AMDIGPUVBiosName;

      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
      public string AMDIGPUVBiosVersion;
    }
  }
}
