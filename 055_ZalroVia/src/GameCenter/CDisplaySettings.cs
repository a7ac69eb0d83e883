/*
 * Changes screen brightness through WMI and screen colour through the GDI gamma ramp, which holds
 * 768 entries: 256 for red, then 256 for green, then 256 for blue. GetGamma_V2 and SetGamma(int,
 * int, int) walk the desktop display devices, read each one's ramp and record a copy in
 * GammaDictionary under its device name. SetR, SetG, SetB, SetGammaIni and ResetRGB_V2 reach only
 * the displays in that dictionary, so one of the recording methods must run first. GetGamma,
 * SetGamma(float) and ResetRGB use the whole-screen DC instead, and ResetRGB restores the snapshot
 * kept in ResetRBG_RampSaved. The text form of a ramp writes each entry as 16 binary digits, and
 * SetGamma_Default parses that form back.
 */
namespace GameCenter
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Runtime.InteropServices;
	using System.Management;

	/// <summary>
	/// 設定螢幕亮色的API
	/// </summary>
	internal class CDisplaySettings
	{
		/// <summary>
		/// Each gamma read or write stores its return value here, so it reflects only the last call
		/// and, in loops, the last display handled.
		/// </summary>
		public static bool result;

		/// <summary>
		/// 取得視訊內容的HDC
		/// </summary>
		/// <param name="hWnd"></param>
		/// <returns></returns>
		[DllImport("User32.dll", EntryPoint = "GetDC")]
		public static extern IntPtr GetDC(IntPtr hWnd);

		/// <summary>
		/// 函數來釋放設備上下文
		/// </summary>
		/// <param name="hWnd"></param>
		/// <param name="hdc"></param>
		/// <returns></returns>
		[DllImport("User32.dll", EntryPoint = "ReleaseDC")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hdc);

		/// <summary>
		/// 取得設備的色靈資訊
		/// </summary>
		/// <param name="hdc"></param>
		/// <param name="lpRamp"></param>
		/// <returns></returns>
		[DllImport("gdi32.dll", EntryPoint = "GetDeviceGammaRamp")]
		private static extern bool GetDeviceGamma(IntPtr hdc, [Out] ushort[] lpRamp);

		/// <summary>
		/// 設置設備的色靈資訊
		/// </summary>
		/// <param name="hdc"></param>
		/// <param name="lpRamp"></param>
		/// <returns></returns>
		[DllImport("gdi32.dll", EntryPoint = "SetDeviceGammaRamp")]
		private static extern bool SetDeviceGamma(IntPtr hdc, ushort[] lpRamp);

		/// <summary>
		/// 調用EnumDisplayDevices函數來循環枚舉所有顯示設備，直到找到第一個设备
		/// </summary>
		/// <param name="lpDevice"></param>
		/// <param name="iDevNum"></param>
		/// <param name="lpDisplayDevice"></param>
		/// <param name="dwFlags"></param>
		/// <returns></returns>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern bool EnumDisplayDevices(
            string lpDevice,
            uint iDevNum,
            ref DISPLAY_DEVICE lpDisplayDevice,
            uint dwFlags);

		/// <summary>
		/// 函數使用給定的驅動程序名稱創建一個圖形設備上下文
		/// </summary>
		/// <param name="lpszDriver"></param>
		/// <param name="lpszDevice"></param>
		/// <param name="lpszOutput"></param>
		/// <param name="lpInitData"></param>
		/// <returns></returns>
		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr CreateDC(string lpszDriver, string lpszDevice, string lpszOutput, IntPtr lpInitData);

		/// <summary>
		/// 用于刪除由CreateDC函數創建的设备上下文
		/// </summary>
		/// <param name="hdc"></param>
		/// <returns></returns>
		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		private static extern bool DeleteDC(IntPtr hdc);

		/// <summary>
		/// 先获取当前显示器的亮度值
		/// </summary>
		/// <returns></returns>
		public static int GetBrightnessValue()
		{
			// Both stay 0 if the query throws or finds no instance; with several monitors, the
			// last instance enumerated wins.
			int curBrightness = 0, legalLength = 0;
			try
			{
				ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\WMI", "SELECT * FROM WmiMonitorBrightness");
				foreach (ManagementObject data in searcher.Get())
				{
					curBrightness = Int32.Parse(data["CurrentBrightness"].ToString());
					// Levels is the number of brightness levels the monitor reports and selects
					// the threshold below.
					legalLength = Int32.Parse(data["Levels"].ToString());
				}
			}
			catch (ManagementException)
			{
			}
			// Low readings are reported as 0 and the threshold depends on the level count: with 10
			// levels, a brightness of 10 returns 0 and 11 returns 11.
			if (legalLength == 9 && curBrightness <= 20)
				curBrightness = 0;
			else if (legalLength == 10 && curBrightness <= 10)
				curBrightness = 0;
			else if (legalLength == 11 && curBrightness <= 9)
				curBrightness = 0;
			return curBrightness;
		}

		/// <summary>
		/// 通过调用WmiSetBrightness方法来设置亮度值
		/// </summary>
		/// <param name="value"></param>
		public static void SetBrightnessValue(int value)
		{
			// Only ManagementException is caught; any other exception reaches the caller.
			try
			{
				ManagementClass mclass = new ManagementClass("WmiMonitorBrightnessMethods");
				mclass.Scope = new ManagementScope(@"\\.\root\wmi");
				ManagementObjectCollection instances = mclass.GetInstances();
				foreach (ManagementObject instance in instances)
				{
					// Every monitor instance gets the same brightness value, and Timeout is passed
					// as 0.
					ManagementBaseObject args = instance.GetMethodParameters("WmiSetBrightness");
					args["Brightness"] = value; // 要设置的亮度值 
					args["Timeout"] = 0; // 超时时间
					instance.InvokeMethod("WmiSetBrightness", args, null);
				}
			}
			catch (ManagementException)
			{
			}
		}

		/// <summary>
		/// 設定螢幕RGB
		/// </summary>
		/// <param name="GammanString"></param>
		public static void SetGamma_Default(string GammanString)
		{
			// The catch-all also covers a string that is too short or has a non-binary digit; a
			// throw while parsing happens before any display is touched.
			try
			{
				ushort[] RampV2 = new ushort[768];

				for (int i = 0; i < RampV2.Length; i++)
				{
					// The string needs at least 768 × 16 = 12288 characters, and entry i is
					// characters i*16 to i*16+15, so "0000000100000000" gives 256.
					string valueNum = GammanString.Substring(i * 16, 16);
					RampV2[i] = System.Convert.ToUInt16(valueNum, 2);
				}

				DISPLAY_DEVICE deviceInfo = new DISPLAY_DEVICE();
				// EnumDisplayDevices requires cb to hold the structure size before the first call.
				deviceInfo.cb = Marshal.SizeOf(deviceInfo);

				// The loop ends when EnumDisplayDevices returns false for a device number past the
				// last adapter.
				for (uint devNum = 0; EnumDisplayDevices(null, devNum, ref deviceInfo, 0); devNum++)
				{
					// Only devices with the lowest StateFlags bit set are handled.
					if ((deviceInfo.StateFlags & 0x00000001) != 0)
					{
						// A DC is created for each device by name and deleted right after the ramp
						// is written.
						IntPtr hdc = CreateDC(null, deviceInfo.DeviceName, null, IntPtr.Zero);

						if (hdc != IntPtr.Zero)
						{
							result = SetDeviceGamma(hdc, RampV2);

							DeleteDC(hdc);
						}
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// Scratch buffer filled by GetDeviceGamma; GetGamma_V2, SetGamma(int, int, int), GetGamma
		/// and SetR/SetG/SetB all overwrite it.
		/// </summary>
		private static ushort[] _RampSaved = new ushort[768];
		/// <summary>
		/// Restored by ResetRGB and used by SetR/SetG/SetB as their starting ramp when reading the
		/// current one fails.
		/// </summary>
		private static ushort[] ResetRBG_RampSaved = new ushort[768];
		
		/// <summary>
		/// 維護 顯示器名稱、串資料
		/// </summary>
		private static Dictionary<string, ushort[]> GammaDictionary = new Dictionary<string, ushort[]>();

		/// <summary>
		/// Mirrors the Win32 structure; CharSet.Auto matches the EnumDisplayDevices import so the
		/// string field widths agree, and the SizeConst values count characters.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		internal struct DISPLAY_DEVICE
		{
			public int cb;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string DeviceName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string DeviceString;
			public uint StateFlags;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string DeviceID;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string DeviceKey;
		}


		/// <summary>
		/// v2 取得螢幕的GammanString
		/// </summary>
		/// <returns></returns>
		public static string GetGamma_V2()
		{
			// Clearing first means a display that has disappeared since the last call is no longer
			// targeted by the channel setters.
			GammaDictionary.Clear();
			DISPLAY_DEVICE deviceInfo = new DISPLAY_DEVICE();
			deviceInfo.cb = Marshal.SizeOf(deviceInfo);
			string gammaString = "";
			for (uint devNum = 0; EnumDisplayDevices(null, devNum, ref deviceInfo, 0); devNum++)
			{
				if ((deviceInfo.StateFlags & 0x00000001) != 0)
				{
					IntPtr hdc = CreateDC(null, deviceInfo.DeviceName, null, IntPtr.Zero);
					
					if (hdc != IntPtr.Zero)
					{
						result = GetDeviceGamma(hdc, _RampSaved);

						// Cloning keeps later reads into _RampSaved from altering the reset
						// snapshot.
						ResetRBG_RampSaved = (ushort[])_RampSaved.Clone();

						GammaDictionary.Add(deviceInfo.DeviceName, (ushort[])_RampSaved.Clone());

						DeleteDC(hdc);
						StringBuilder g = new StringBuilder();
						// Each entry becomes 16 zero-padded binary digits, so 257 becomes
						// "0000000100000001" and the whole ramp becomes 12288 characters.
						foreach (ushort r in _RampSaved) g.Append(Convert.ToString(r, 2).PadLeft(16, '0'));
						// The string is overwritten for each display, so it describes the last
						// display opened, or stays empty if none was.
						gammaString = g.ToString();
					}
				}
			}
			return gammaString;
		}


		/// <summary>
		/// v2 調用SetDeviceGammaRamp函数来重置亮度
		/// </summary>
		public static void ResetRGB_V2()
		{
			DISPLAY_DEVICE deviceInfo = new DISPLAY_DEVICE();
			deviceInfo.cb = Marshal.SizeOf(deviceInfo);
			for (uint devNum = 0; EnumDisplayDevices(null, devNum, ref deviceInfo, 0); devNum++)
			{
				if ((deviceInfo.StateFlags & 0x00000001) != 0)
				{
					IntPtr hdc = CreateDC(null, deviceInfo.DeviceName, null, IntPtr.Zero);
					if (hdc != IntPtr.Zero)
					{
						ushort[] savedRamp;
						// Displays that GetGamma_V2 or SetGamma(int, int, int) did not record are
						// skipped.
						if (GammaDictionary.TryGetValue(deviceInfo.DeviceName, out savedRamp))
						{
							result = SetDeviceGamma(hdc, savedRamp);
							DeleteDC(hdc);
						}
					}
				}
			}
		}


		/// <summary>
		/// 調色盤的RGB
		/// </summary>
		/// <param name="R"></param>
		/// <param name="G"></param>
		/// <param name="B"></param>
		public static void SetGammaIni(int R, int G, int B)
		{
			// Entry i becomes i*(C+128), capped at 65535, and entry 0 stays 0: C=129 gives 257*255
			// = 65535 at the top, while C=0 gives 128*255 = 32640.
			RAMP maRange = new RAMP();
			maRange.Red = new ushort[256];
			maRange.Green = new ushort[256];
			maRange.Blue = new ushort[256];
			for (int i = 1; i < 256; i++)
			{
				int texNM7 = i * (R + 128);
				if (texNM7 > 65535) texNM7 = 65535;
				maRange.Red[i] = (ushort)texNM7;

				int texNM8 = i * (G + 128);
				if (texNM8 > 65535) texNM8 = 65535;
				maRange.Green[i] = (ushort)texNM8;

				int texNM9 = i * (B + 128);
				if (texNM9 > 65535) texNM9 = 65535;
				maRange.Blue[i] = (ushort)texNM9;
			}

			// Writes only to recorded displays, so nothing changes until a display has been
			// recorded.
			foreach (var display in GammaDictionary)
			{
				IntPtr dcDevice = CreateDC(null, display.Key, null, System.IntPtr.Zero);
				// The RAMP overload marshals the three 256-entry arrays one after another, which
				// is the same layout as the flat 768-entry arrays.
				SetDeviceGammaRamp(dcDevice, ref maRange);
				DeleteDC(dcDevice);
			}
		}

		/// <summary>
		/// 遊戲App設定螢幕色偏
		/// </summary>
		/// <param name="R">RGB range，127最亮、0~127 變亮，128~256變暗</param>
		/// <param name="G"></param>
		/// <param name="B"></param>
		public static void SetGamma(int R, int G, int B)
		{
			// Uses the same clipped linear formula as SetGammaIni; for (164, 153, 85), red caps
			// from entry 225 (225*292 = 65700), green from 234, and blue never caps (255*213 =
			// 54315).
			RAMP maRange = new RAMP();
			maRange.Red = new ushort[256];
			maRange.Green = new ushort[256];
			maRange.Blue = new ushort[256];
			for (int i = 1; i < 256; i++)
			{
				int texNM7 = i * (R + 128);
				if (texNM7 > 65535) texNM7 = 65535;
				maRange.Red[i] = (ushort)texNM7;

				int texNM8 = i * (G + 128);
				if (texNM8 > 65535) texNM8 = 65535;
				maRange.Green[i] = (ushort)texNM8;

				int texNM9 = i * (B + 128);
				if (texNM9 > 65535) texNM9 = 65535;
				maRange.Blue[i] = (ushort)texNM9;
			}


			DISPLAY_DEVICE deviceInfo = new DISPLAY_DEVICE();
			deviceInfo.cb = Marshal.SizeOf(deviceInfo);

			for (uint devNum = 0; EnumDisplayDevices(null, devNum, ref deviceInfo, 0); devNum++)
			{
				if ((deviceInfo.StateFlags & 0x00000001) != 0)
				{
					IntPtr hdc = CreateDC(null, deviceInfo.DeviceName, null, IntPtr.Zero);

					if (hdc != IntPtr.Zero)
					{
						// The ramp is read before the new one is written, so the first sighting of
						// a display records its earlier colours for ResetRGB_V2.
						result = GetDeviceGamma(hdc, _RampSaved);
						if (!GammaDictionary.ContainsKey(deviceInfo.DeviceName))
						{
							ResetRBG_RampSaved = (ushort[])_RampSaved.Clone();
							// The indexer is used rather than Add. A display already recorded
							// keeps its first saved ramp.
							GammaDictionary[deviceInfo.DeviceName] = (ushort[])_RampSaved.Clone();
						}

						DeleteDC(hdc);
						StringBuilder g = new StringBuilder();
						foreach (ushort r in _RampSaved) g.Append(Convert.ToString(r, 2).PadLeft(16, '0'));
						var gammaString = g.ToString();
					}
				}
			}

			// Writes to every recorded display, including ones recorded by earlier calls.
			foreach (var display in GammaDictionary)
			{
				IntPtr dcDevice = CreateDC(null, display.Key, null, System.IntPtr.Zero);
				SetDeviceGammaRamp(dcDevice, ref maRange);
				DeleteDC(dcDevice);
			}
		}
		/// <summary>
		/// 获取当前设备的亮度
		/// </summary>
		/// <returns></returns>
		public static float[] GetGamma()
		{
			// GetDC with a zero handle gives the whole-screen DC; GammaDictionary is not used.
			IntPtr hdc = GetDC(IntPtr.Zero);
			result = GetDeviceGamma(hdc, _RampSaved);
			ResetRBG_RampSaved = (ushort[])_RampSaved.Clone();
			ReleaseDC(IntPtr.Zero, hdc);
			// If reading the ramp fails, a gamma of 1.0 per channel is returned.
			float[] Maximum = new[] { 1.0F, 1.0F, 1.0F };
			if (result == true)
			{
				for (int i = 0; i < 3; i++)
				{
					float valueSum = 0.0F;
					int validValueCount = 0;
					// Channel i occupies entries 256*i to 256*i+255.
					int stIndex = 256 * i;
					for (int j = stIndex, maxValue = j + 256; j < maxValue; j++)
					{
						// 檢查除法運算是否可行
						if (j != 0 && _RampSaved[j] != 0)
						{
							// The exponent is estimated per entry as log(value/65536) /
							// log(k/256): k=128 with value 32768 gives log 0.5 / log 0.5 = 1.
							double e = (j % 256) / 256.0;
							float y = (float)(Math.Log((double)_RampSaved[j] / 65536.0) / Math.Log(e));
							valueSum += y;
							validValueCount += 1;
						}
					}
					// The channel result is the mean of the estimates that were counted.
					Maximum[i] = valueSum / validValueCount;
				}

				return Maximum;
			}
			else
				return Maximum;
		}

		/// <summary>
		/// 直接設定GAMMA值，暗色調1.1，亮色調0.9
		/// </summary>
		/// <param name="Gamma">暗色調1.1，亮色調0.9</param>
		public static void SetGamma(float Gamma)
		{
			ushort[] RampV2 = new ushort[768];

			for (int i = 0; i < 256; i++)
			{
				// Entry i is ((i+1)/256)^Gamma × 65535 + 0.5, clamped, and the cast truncates so
				// the +0.5 rounds. Gamma 1 gives 32768 at i=127, while 1.1 lowers that to about
				// 30570.
				RampV2[i] = RampV2[i + 256] = RampV2[i + 512] = (ushort)Math.Min(65535.0, Math.Max(0.0, Math.Pow((float)(i + 1) / 256, (float)Gamma) * 65535.0 + 0.5));
			}
			// Only the whole-screen DC is written, and the reset snapshot is left unchanged.
			IntPtr hdc = GetDC(IntPtr.Zero);
			result = SetDeviceGamma(hdc, RampV2);
			ReleaseDC(IntPtr.Zero, hdc);
		}

		/// <summary>
		/// 調整螢幕RGB，R色調
		/// </summary>
		/// <param name="R_Gamma"></param>
		public static void SetR(float R_Gamma)
		{
			ushort[] RampV2 = new ushort[768];
			// The fresh array starts from the ramp currently on the screen, so the loop changes only
			// the red channel and the saved reset ramp is left as it was.
			IntPtr readDC = GetDC(IntPtr.Zero);
			// If reading the current ramp fails, the reset snapshot is used instead.
			if (!GetDeviceGamma(readDC, RampV2)) Array.Copy(ResetRBG_RampSaved, RampV2, 768);
			ReleaseDC(IntPtr.Zero, readDC);

			for (int i = 0; i < 256; i++)
			{
				// Only red entries 0–255 are replaced, using the power curve from SetGamma(float).
				RampV2[i] = (ushort)Math.Min(65535.0, Math.Max(0.0, Math.Pow((float)(i + 1) / 256, (float)R_Gamma) * 65535.0 + 0.5));
			}

			// The ramp read from the whole-screen DC, with its new red channel, is written to
			// every recorded display.
			foreach (var display in GammaDictionary)
			{
				IntPtr hdc = CreateDC(null, display.Key, null, System.IntPtr.Zero);

				// This read only overwrites the scratch buffer; the reset snapshot and the
				// dictionary are untouched.
				result = GetDeviceGamma(hdc, _RampSaved);

				result = SetDeviceGamma(hdc, RampV2);

				DeleteDC(hdc);
			}
		}

		/// <summary>
		/// 調整螢幕RGB,G色調
		/// </summary>
		/// <param name="R_Gamma"></param>
		public static void SetG(float R_Gamma)
		{
			ushort[] RampV2 = new ushort[768];
			IntPtr readDC = GetDC(IntPtr.Zero);
			// As in SetR, the current screen ramp is the starting point and the snapshot is the
			// fallback.
			if (!GetDeviceGamma(readDC, RampV2)) Array.Copy(ResetRBG_RampSaved, RampV2, 768);
			ReleaseDC(IntPtr.Zero, readDC);

			for (int i = 0; i < 256; i++)
			{
				// Green occupies entries 256–511.
				RampV2[i + 256] = (ushort)Math.Min(65535.0, Math.Max(0.0, Math.Pow((float)(i + 1) / 256, (float)R_Gamma) * 65535.0 + 0.5));
			}

			foreach (var display in GammaDictionary)
			{
				IntPtr hdc = CreateDC(null, display.Key, null, System.IntPtr.Zero);

				result = GetDeviceGamma(hdc, _RampSaved);

				result = SetDeviceGamma(hdc, RampV2);

				DeleteDC(hdc);
			}
		}

		/// <summary>
		/// 調整螢幕RGB,B色調
		/// </summary>
		/// <param name="R_Gamma"></param>
		public static void SetB(float R_Gamma)
		{
			ushort[] RampV2 = new ushort[768];
			IntPtr readDC = GetDC(IntPtr.Zero);
			// As in SetR, the current screen ramp is the starting point and the snapshot is the
			// fallback.
			if (!GetDeviceGamma(readDC, RampV2)) Array.Copy(ResetRBG_RampSaved, RampV2, 768);
			ReleaseDC(IntPtr.Zero, readDC);

			for (int i = 0; i < 256; i++)
			{
				// Blue occupies entries 512–767.
				RampV2[i + 512] = (ushort)Math.Min(65535.0, Math.Max(0.0, Math.Pow((float)(i + 1) / 256, (float)R_Gamma) * 65535.0 + 0.5));
			}

			foreach (var display in GammaDictionary)
			{
				IntPtr hdc = CreateDC(null, display.Key, null, System.IntPtr.Zero);

				result = GetDeviceGamma(hdc, _RampSaved);

				result = SetDeviceGamma(hdc, RampV2);

				DeleteDC(hdc);
			}
		}

		/// <summary>
		///  設定螢幕RGB，使用中可調
		/// </summary>
		/// <param name="R">螢幕紅色0~2000</param>
		/// <param name="G">螢幕綠色0~2000</param>
		/// <param name="B">螢幕藍色0~2000</param>
		public static void setTALLEVIK(int R, int G, int B)
		{
			// The integers become exponents directly: 0 makes every entry 65535, and 2 gives 0.25
			// × 65535 + 0.5 ≈ 16384 at entry 127. Each setter starts from the ramp the previous
			// one left, so the three changes combine.
			SetR(Convert.ToSingle(Convert.ToDecimal(R)));
			SetG(Convert.ToSingle(Convert.ToDecimal(G)));
			SetB(Convert.ToSingle(Convert.ToDecimal(B)));
		}


		/// <summary>
		/// 職災配置RGB
		/// 0：原廠設定
		/// 1：黑白獨秀
		/// 2：紅色風雲
		/// 3：前金保經
		/// 4：工業用電
		///  5：大同世界
		/// </summary>
		/// <param name="index"></param>
		public static void SetRGB(int index)
		{
			// An index outside 0–5 changes nothing; apart from case 1, the cases reach only
			// displays that are already recorded.
			switch (index)
			{
				case 0:
					SetR(Convert.ToSingle(Convert.ToDecimal(0.97)));
					SetG(Convert.ToSingle(Convert.ToDecimal(0.97)));
					SetB(Convert.ToSingle(Convert.ToDecimal(0.97)));
					break;
				case 1:
					// This is the only case that uses the clipped linear ramp, so it also records
					// any display not yet in GammaDictionary.
					SetGamma(164, 153, 85);
					break;
				case 2:
					SetR(Convert.ToSingle(Convert.ToDecimal(0.99)));
					SetG(Convert.ToSingle(Convert.ToDecimal(0.05)));
					SetB(Convert.ToSingle(Convert.ToDecimal(0.05)));
					break;
				case 3:
					SetR(Convert.ToSingle(Convert.ToDecimal(0.86)));
					SetG(Convert.ToSingle(Convert.ToDecimal(0.86)));
					SetB(Convert.ToSingle(Convert.ToDecimal(0.86)));
					break;
				case 4:
					SetR(Convert.ToSingle(Convert.ToDecimal(1.22)));
					SetG(Convert.ToSingle(Convert.ToDecimal(1.22)));
					SetB(Convert.ToSingle(Convert.ToDecimal(1.55)));
					break;
				case 5:
					SetR(Convert.ToSingle(Convert.ToDecimal(0.30)));
					SetG(Convert.ToSingle(Convert.ToDecimal(0.30)));
					SetB(Convert.ToSingle(Convert.ToDecimal(0.30)));
					break;
			}
		}

		/// <summary>
		/// 恢復系統預設的色偏
		/// </summary>
		public static void ResetRGB()
		{
			// Writes the snapshot last captured by GetGamma, GetGamma_V2 or SetGamma(int, int,
			// int) to the whole-screen DC.
			IntPtr hdc = GetDC(IntPtr.Zero);
			result = SetDeviceGamma(hdc, ResetRBG_RampSaved);
			ReleaseDC(IntPtr.Zero, hdc);
		}

		/// <summary>
		/// Each field is marshalled inline as 256 entries, and the callers allocate each array with
		/// exactly that length.
		/// </summary>
		public struct RAMP
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
			public ushort[] Red;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
			public ushort[] Green;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
			public ushort[] Blue;
		}
		// 設置顯示器伽瑪值的函數
		[DllImport("gdi32.dll")]
		public static extern bool SetDeviceGammaRamp(IntPtr hDC, ref RAMP lpRamp);
	}
}
