/*
 * Declares private native entry points in GInf.dll and GPUInfoStruct, which GetGInfo fills through
 * a by-ref pointer. The class itself holds no state.
 */
using System;
using System.Runtime.InteropServices;

namespace API_Base_Module._Feature
{
    public class GPU_Control
	{
		[DllImport("GInf.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool InitialAndGetCurrentG();
		[DllImport("GInf.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool Unload();
		/// <summary>
		/// Unlike its neighbours, this import is Cdecl. The declared convention must match the
		/// native export, or the stack can be left unbalanced in a 32-bit process.
		/// </summary>
		[DllImport("GInf.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern bool GetGInfo([MarshalAs(UnmanagedType.Struct)] ref GPUInfoStruct gpuInfoStruct);
		[DllImport("GInf.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool GetDefaultVSyncSetting();
		[DllImport("GInf.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool GetDefaultProcess();
		[DllImport("GInf.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool SetVerticalSyncMode(bool setV_Sync);
		[DllImport("GInf.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool SetGlobalPowerManagementModeSetting(bool onoff);
		[DllImport("GInf.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool SetHighPerformanceProfile(bool setHighPer);
		/// <summary>
		/// delta is a signed 32-bit value, so negative offsets can be passed.
		/// </summary>
		[DllImport("GInf.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool SetGPUOC(Int32 delta);
		[DllImport("GInf.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool SetMemoryOC(Int32 delta);

		/// <summary>
		/// Pack = 1 with ten 4-byte fields gives a 40-byte block with no padding, so field order
		/// and types must stay in step with the native struct.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct GPUInfoStruct
		{
			public int pState;
			public UInt32 CoreClockMin;
			public UInt32 CoreClockMax;
			public UInt32 MemoryClockMin;
			public UInt32 MemoryClockMax;
			public UInt32 GPUOverClocks;
			public UInt32 MemoryOverClocks;
			public UInt32 GPUClock;
			public UInt32 MemoryClock;
			public UInt32 CurrentTemperature;
		}


	

		public GPU_Control()
		{

		}

		public void GPU_SetGlobalPowerManagementModeSetting(bool onOff)
		{
			return;
		}
	}
  
}
