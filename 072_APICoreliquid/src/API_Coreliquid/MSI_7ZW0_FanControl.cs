/*
 * Talks to a cooler over HID with fixed 64-byte reports, mirroring five fans' settings and
 * readings in FanData objects and four temperature fields. Every report starts with 208 and a
 * request code in byte 1. The Set_ methods build a report from the fields and only write it. The
 * Get_ methods write a request, wait 10 ms, read the reply into the same buffer, and copy it into
 * the fields only when byte 1 echoes the code. Init must supply the handle first, and both
 * settings layouts share one shape: fan k (0 to 4) has its mode at byte 2+8k and seven values at
 * 3+8k through 9+8k.
 */
using PelravelHid;
using System;
using System.Threading;
namespace API_Coreliquid
{
	public class PELRAVEL_7ZW0_FanControl
	{
		/// <summary>
		/// Handle handed to HID_Basic for every transfer; IntPtr.Zero means none has been set.
		/// </summary>
		private IntPtr device = IntPtr.Zero;
		/// <summary>
		/// Same 64 as the report length each method passes as 64UL.
		/// </summary>
		private const int OLEDDataLength = 64;

		/// <summary>
		/// Fan1 to Fan5 map in order to the five 8-byte blocks of the settings reports and to the
		/// 2-byte pairs of the status reply.
		/// </summary>
		public PELRAVEL_7ZW0_FanControl.FanData Fan1 = new PELRAVEL_7ZW0_FanControl.FanData();
		public PELRAVEL_7ZW0_FanControl.FanData Fan2 = new PELRAVEL_7ZW0_FanControl.FanData();
		public PELRAVEL_7ZW0_FanControl.FanData Fan3 = new PELRAVEL_7ZW0_FanControl.FanData();
		public PELRAVEL_7ZW0_FanControl.FanData Fan4 = new PELRAVEL_7ZW0_FanControl.FanData();
		public PELRAVEL_7ZW0_FanControl.FanData Fan5 = new PELRAVEL_7ZW0_FanControl.FanData();

		/// <summary>
		/// Filled only by a successful Get_CoolerStatus; they stay 0 until then.
		/// </summary>
		public int Temperature_Inlet = 0;
		public int Temperature_Outlet = 0;
		public int Temperature_Sensor_1 = 0;
		public int Temperature_Sensor_2 = 0;

		/// <summary>
		/// Stores the handle even when it is IntPtr.Zero and opens nothing; the result only says
		/// whether the handle is non-zero.
		/// </summary>
		public bool Init(IntPtr _device)
		{
			this.device = _device;
			return this.device != IntPtr.Zero;
		}

		public bool Set_FanConfigure()
		{
			// num starts at 1 and is ANDed with each HID call's int result, so it stays 1 only
			// while every result has bit 0 set; a single 0 makes the method return false.
			int num = 1;
			byte[] array = new byte[64];
			array[0] = 208;
			array[1] = 64;
			// Mode bytes sit 8 apart: Fan3 (k = 2) has its mode at 2 + 16 = 18 and its duties at
			// 19 to 25. Setting duties also sends the current Mode fields.
			array[2] = this.Fan1.Mode;
			array[10] = this.Fan2.Mode;
			array[18] = this.Fan3.Mode;
			array[26] = this.Fan4.Mode;
			array[34] = this.Fan5.Mode;
			array[3] = this.Fan1.Configure_Duty_0;
			array[4] = this.Fan1.Configure_Duty_1;
			array[5] = this.Fan1.Configure_Duty_2;
			array[6] = this.Fan1.Configure_Duty_3;
			array[7] = this.Fan1.Configure_Duty_4;
			array[8] = this.Fan1.Configure_Duty_5;
			array[9] = this.Fan1.Configure_Duty_6;
			array[11] = this.Fan2.Configure_Duty_0;
			array[12] = this.Fan2.Configure_Duty_1;
			array[13] = this.Fan2.Configure_Duty_2;
			array[14] = this.Fan2.Configure_Duty_3;
			array[15] = this.Fan2.Configure_Duty_4;
			array[16] = this.Fan2.Configure_Duty_5;
			array[17] = this.Fan2.Configure_Duty_6;
			array[19] = this.Fan3.Configure_Duty_0;
			array[20] = this.Fan3.Configure_Duty_1;
			array[21] = this.Fan3.Configure_Duty_2;
			array[22] = this.Fan3.Configure_Duty_3;
			array[23] = this.Fan3.Configure_Duty_4;
			array[24] = this.Fan3.Configure_Duty_5;
			array[25] = this.Fan3.Configure_Duty_6;
			array[27] = this.Fan4.Configure_Duty_0;
			array[28] = this.Fan4.Configure_Duty_1;
			array[29] = this.Fan4.Configure_Duty_2;
			array[30] = this.Fan4.Configure_Duty_3;
			array[31] = this.Fan4.Configure_Duty_4;
			array[32] = this.Fan4.Configure_Duty_5;
			array[33] = this.Fan4.Configure_Duty_6;
			array[35] = this.Fan5.Configure_Duty_0;
			array[36] = this.Fan5.Configure_Duty_1;
			array[37] = this.Fan5.Configure_Duty_2;
			array[38] = this.Fan5.Configure_Duty_3;
			array[39] = this.Fan5.Configure_Duty_4;
			array[40] = this.Fan5.Configure_Duty_5;
			array[41] = this.Fan5.Configure_Duty_6;
			// No reply is read, so success reflects only the write.
			num &= HID_Basic.WriteDeviceOutput_Overlapped(this.device, array, 64UL);
			array = null;
			return num == 1;
		}

		public bool Set_FanTemperatureConfigure()
		{
			// Same header and layout as Set_FanConfigure, except that byte 1 is 65 and the seven
			// values per fan come from the Configure_Temp fields; mode bytes are sent again here
			// too.
			int num = 1;
			byte[] array = new byte[64];
			array[0] = 208;
			array[1] = 65;
			array[2] = this.Fan1.Mode;
			array[10] = this.Fan2.Mode;
			array[18] = this.Fan3.Mode;
			array[26] = this.Fan4.Mode;
			array[34] = this.Fan5.Mode;
			array[3] = this.Fan1.Configure_Temp_0;
			array[4] = this.Fan1.Configure_Temp_1;
			array[5] = this.Fan1.Configure_Temp_2;
			array[6] = this.Fan1.Configure_Temp_3;
			array[7] = this.Fan1.Configure_Temp_4;
			array[8] = this.Fan1.Configure_Temp_5;
			array[9] = this.Fan1.Configure_Temp_6;
			array[11] = this.Fan2.Configure_Temp_0;
			array[12] = this.Fan2.Configure_Temp_1;
			array[13] = this.Fan2.Configure_Temp_2;
			array[14] = this.Fan2.Configure_Temp_3;
			array[15] = this.Fan2.Configure_Temp_4;
			array[16] = this.Fan2.Configure_Temp_5;
			array[17] = this.Fan2.Configure_Temp_6;
			array[19] = this.Fan3.Configure_Temp_0;
			array[20] = this.Fan3.Configure_Temp_1;
			array[21] = this.Fan3.Configure_Temp_2;
			array[22] = this.Fan3.Configure_Temp_3;
			array[23] = this.Fan3.Configure_Temp_4;
			array[24] = this.Fan3.Configure_Temp_5;
			array[25] = this.Fan3.Configure_Temp_6;
			array[27] = this.Fan4.Configure_Temp_0;
			array[28] = this.Fan4.Configure_Temp_1;
			array[29] = this.Fan4.Configure_Temp_2;
			array[30] = this.Fan4.Configure_Temp_3;
			array[31] = this.Fan4.Configure_Temp_4;
			array[32] = this.Fan4.Configure_Temp_5;
			array[33] = this.Fan4.Configure_Temp_6;
			array[35] = this.Fan5.Configure_Temp_0;
			array[36] = this.Fan5.Configure_Temp_1;
			array[37] = this.Fan5.Configure_Temp_2;
			array[38] = this.Fan5.Configure_Temp_3;
			array[39] = this.Fan5.Configure_Temp_4;
			array[40] = this.Fan5.Configure_Temp_5;
			array[41] = this.Fan5.Configure_Temp_6;
			num &= HID_Basic.WriteDeviceOutput_Overlapped(this.device, array, 64UL);
			array = null;
			return num == 1;
		}

		public bool Get_CoolerStatus()
		{
			// Only this method checks the handle before any I/O; the others pass it to HID_Basic
			// as stored.
			if (this.device != IntPtr.Zero)
			{
				int num = 1;
				byte[] array = new byte[64];
				array[0] = 208;
				array[1] = 49;
				num &= HID_Basic.WriteDeviceOutput_Overlapped(this.device, array, 64UL);
				Thread.Sleep(10);
				num &= HID_Basic.ReadDeviceInput_Overlapped(this.device, array, 64UL);
				bool result;
				// A failed read leaves the request, with 49 in byte 1, in the buffer, so num is
				// checked before the echo.
				if (num != 1 || array[1] != 49)
				{
					array = null;
					result = false;
				}
				else
				{
					// 16-bit little-endian values, low byte first: byte 2 = 0xDC and byte 3 = 0x05
					// give 220 + (5 << 8) = 1500.
					this.Fan1.Speed = (int)(array[2] + (array[3] << 8));
					this.Fan2.Speed = (int)(array[4] + (array[5] << 8));
					this.Fan3.Speed = (int)(array[6] + (array[7] << 8));
					this.Fan4.Speed = (int)(array[8] + (array[9] << 8));
					this.Fan5.Speed = (int)(array[10] + (array[11] << 8));
					// Inlet and outlet are single bytes at 12 and 14; bytes 13 and 15 are not
					// read.
					this.Temperature_Inlet = (int)array[12];
					this.Temperature_Outlet = (int)array[14];
					// The two sensor temperatures, unlike inlet and outlet, are 16-bit values.
					this.Temperature_Sensor_1 = (int)(array[16] + (array[17] << 8));
					this.Temperature_Sensor_2 = (int)(array[18] + (array[19] << 8));
					// Duties start at byte 22, so bytes 20 and 21 are skipped; Fan5's duty comes
					// from bytes 30 and 31.
					this.Fan1.Duty = (int)(array[22] + (array[23] << 8));
					this.Fan2.Duty = (int)(array[24] + (array[25] << 8));
					this.Fan3.Duty = (int)(array[26] + (array[27] << 8));
					this.Fan4.Duty = (int)(array[28] + (array[29] << 8));
					this.Fan5.Duty = (int)(array[30] + (array[31] << 8));
					array = null;
					result = true;
				}
				return result;
			}
			// A zero handle fails at once with no I/O and leaves every field unchanged.
			return false;
		}

		/// <summary>
		/// Reads the same byte positions that Set_FanConfigure writes, so calling it before
		/// Set_FanConfigure loads the device's current modes into the fields that Set sends.
		/// </summary>
		public bool Get_FanConfigure()
		{
			int num = 1;
			byte[] array = new byte[64];
			array[0] = 208;
			array[1] = 50;
			num &= HID_Basic.WriteDeviceOutput_Overlapped(this.device, array, 64UL);
			Thread.Sleep(10);
			num &= HID_Basic.ReadDeviceInput_Overlapped(this.device, array, 64UL);
			bool result;
			// On a failed read, or a reply that does not echo 50, every field keeps its earlier
			// value.
			if (num != 1 || array[1] != 50)
			{
				array = null;
				result = false;
			}
			else
			{
				this.Fan1.Mode = array[2];
				this.Fan2.Mode = array[10];
				this.Fan3.Mode = array[18];
				this.Fan4.Mode = array[26];
				this.Fan5.Mode = array[34];
				this.Fan1.Configure_Duty_0 = array[3];
				this.Fan1.Configure_Duty_1 = array[4];
				this.Fan1.Configure_Duty_2 = array[5];
				this.Fan1.Configure_Duty_3 = array[6];
				this.Fan1.Configure_Duty_4 = array[7];
				this.Fan1.Configure_Duty_5 = array[8];
				this.Fan1.Configure_Duty_6 = array[9];
				this.Fan2.Configure_Duty_0 = array[11];
				this.Fan2.Configure_Duty_1 = array[12];
				this.Fan2.Configure_Duty_2 = array[13];
				this.Fan2.Configure_Duty_3 = array[14];
				this.Fan2.Configure_Duty_4 = array[15];
				this.Fan2.Configure_Duty_5 = array[16];
				this.Fan2.Configure_Duty_6 = array[17];
				this.Fan3.Configure_Duty_0 = array[19];
				this.Fan3.Configure_Duty_1 = array[20];
				this.Fan3.Configure_Duty_2 = array[21];
				this.Fan3.Configure_Duty_3 = array[22];
				this.Fan3.Configure_Duty_4 = array[23];
				this.Fan3.Configure_Duty_5 = array[24];
				this.Fan3.Configure_Duty_6 = array[25];
				this.Fan4.Configure_Duty_0 = array[27];
				this.Fan4.Configure_Duty_1 = array[28];
				this.Fan4.Configure_Duty_2 = array[29];
				this.Fan4.Configure_Duty_3 = array[30];
				this.Fan4.Configure_Duty_4 = array[31];
				this.Fan4.Configure_Duty_5 = array[32];
				this.Fan4.Configure_Duty_6 = array[33];
				this.Fan5.Configure_Duty_0 = array[35];
				this.Fan5.Configure_Duty_1 = array[36];
				this.Fan5.Configure_Duty_2 = array[37];
				this.Fan5.Configure_Duty_3 = array[38];
				this.Fan5.Configure_Duty_4 = array[39];
				this.Fan5.Configure_Duty_5 = array[40];
				this.Fan5.Configure_Duty_6 = array[41];
				array = null;
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Same reply layout as Get_FanConfigure but fills the Configure_Temp fields, and it also
		/// overwrites each fan's Mode.
		/// </summary>
		public bool Get_FanTemperatureConfigure()
		{
			int num = 1;
			byte[] array = new byte[64];
			array[0] = 208;
			array[1] = 51;
			num &= HID_Basic.WriteDeviceOutput_Overlapped(this.device, array, 64UL);
			Thread.Sleep(10);
			num &= HID_Basic.ReadDeviceInput_Overlapped(this.device, array, 64UL);
			bool result;
			// Accepts a reply echoing either 51 or 50 in byte 1, and both are parsed with the
			// temperature layout.
			if (num != 1 || (array[1] != 51 && array[1] != 50))
			{
				array = null;
				result = false;
			}
			else
			{
				this.Fan1.Mode = array[2];
				this.Fan2.Mode = array[10];
				this.Fan3.Mode = array[18];
				this.Fan4.Mode = array[26];
				this.Fan5.Mode = array[34];
				this.Fan1.Configure_Temp_0 = array[3];
				this.Fan1.Configure_Temp_1 = array[4];
				this.Fan1.Configure_Temp_2 = array[5];
				this.Fan1.Configure_Temp_3 = array[6];
				this.Fan1.Configure_Temp_4 = array[7];
				this.Fan1.Configure_Temp_5 = array[8];
				this.Fan1.Configure_Temp_6 = array[9];
				this.Fan2.Configure_Temp_0 = array[11];
				this.Fan2.Configure_Temp_1 = array[12];
				this.Fan2.Configure_Temp_2 = array[13];
				this.Fan2.Configure_Temp_3 = array[14];
				this.Fan2.Configure_Temp_4 = array[15];
				this.Fan2.Configure_Temp_5 = array[16];
				this.Fan2.Configure_Temp_6 = array[17];
				this.Fan3.Configure_Temp_0 = array[19];
				this.Fan3.Configure_Temp_1 = array[20];
				this.Fan3.Configure_Temp_2 = array[21];
				this.Fan3.Configure_Temp_3 = array[22];
				this.Fan3.Configure_Temp_4 = array[23];
				this.Fan3.Configure_Temp_5 = array[24];
				this.Fan3.Configure_Temp_6 = array[25];
				this.Fan4.Configure_Temp_0 = array[27];
				this.Fan4.Configure_Temp_1 = array[28];
				this.Fan4.Configure_Temp_2 = array[29];
				this.Fan4.Configure_Temp_3 = array[30];
				this.Fan4.Configure_Temp_4 = array[31];
				this.Fan4.Configure_Temp_5 = array[32];
				this.Fan4.Configure_Temp_6 = array[33];
				this.Fan5.Configure_Temp_0 = array[35];
				this.Fan5.Configure_Temp_1 = array[36];
				this.Fan5.Configure_Temp_2 = array[37];
				this.Fan5.Configure_Temp_3 = array[38];
				this.Fan5.Configure_Temp_4 = array[39];
				this.Fan5.Configure_Temp_5 = array[40];
				this.Fan5.Configure_Temp_6 = array[41];
				array = null;
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Per-fan record: Speed and Duty are readings filled by Get_CoolerStatus, while Mode and
		/// the fourteen Configure bytes are settings that the Set_ methods send and the Get_
		/// configuration methods fill.
		/// </summary>
		public class FanData
		{
			public int Speed = 0;
			public int Duty = 0;
			/// <summary>
			/// Starts at 4, which both Set_ methods send for every fan until a Get_ configuration
			/// call or the caller replaces it.
			/// </summary>
			public byte Mode = 4;
			/// <summary>
			/// Configure_Duty_0 to _6 go in ascending byte order within a fan's block, in the 64
			/// report and its 50 reply.
			/// </summary>
			public byte Configure_Duty_0 = 0;
			public byte Configure_Duty_1 = 0;
			public byte Configure_Duty_2 = 0;
			public byte Configure_Duty_3 = 0;
			public byte Configure_Duty_4 = 0;
			public byte Configure_Duty_5 = 0;
			public byte Configure_Duty_6 = 0;
			/// <summary>
			/// Configure_Temp_0 to _6 use the same positions, in the 65 report and the 51 reply.
			/// </summary>
			public byte Configure_Temp_0 = 0;
			public byte Configure_Temp_1 = 0;
			public byte Configure_Temp_2 = 0;
			public byte Configure_Temp_3 = 0;
			public byte Configure_Temp_4 = 0;
			public byte Configure_Temp_5 = 0;
			public byte Configure_Temp_6 = 0;
		}
	}
}
