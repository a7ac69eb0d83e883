/*
 * Drives an LED controller over HID. It finds and opens one of four vendor/product ID pairs, then
 * sends 65-byte feature reports that each carry one setting. A background thread reads input
 * reports, copies the values they carry into static fields and raises the matching event. Callers
 * stage settings in the _temp statics, and SetLED sends only those that differ from the last
 * values read back. Read requests such as GetProfile_LED return nothing directly: the answer
 * arrives through ReadInput, so Init must have started that thread and a handler must be attached
 * to see it.
 */
using System;
using System.Threading;

namespace UC_Mystic_Light
{
	//--- Class_GM41W -------------------------------------------------------------------
	public class Class_GM41W
	{
		/// <summary>
		/// IsDeviceConnect and Init try these four pairs in this order. In Init the first two leave
		/// bstalker false and the last two set it true.
		/// </summary>
		public const UInt16 VID_GM41W    = 0xDB0;
		public const UInt16 PID_GM41W    = 0xD4B;
		public const UInt16 VID_GM41W_1  = 0xDB0;
		public const UInt16 PID_GM41W_1  = 0xD4C;
		public const UInt16 VID_GM41Stalker   = 0xDB0;
		public const UInt16 PID_GM41Stalker   = 0x4E2;
		public const UInt16 VID_GM41Stalker_1 = 0xDB0;
		public const UInt16 PID_GM41Stalker_1 = 0x4518;
		/// <summary>
		/// SetLED writes this into staged settings that the chosen style does not use. 0xff lies
		/// outside every enum range below.
		/// </summary>
		public const byte	NoSup		= 0xff;
		public bool bstalker;

		//--- Command------------------------
		public enum LedCommand : byte
		{
			/// <summary>
			/// The only command placed at payload byte 1. Every other command goes at byte 2 after
			/// a 0x0d byte at index 1, and ReadInput tells replies apart the same way.
			/// </summary>
			FwVer_R = 0xf5,	

			/// <summary>
			/// Each _R code here is its _W code with bit 0x80 set, e.g. Profile 0x05 becomes 0x85.
			/// </summary>
			Profile_W = 0x05,
			Profile_R = 0x85,

			SleepTime_W = 0x31,
			SleepTime_R = 0xb1,

			SleepEnable_W = 0x32,
			SleepEnable_R = 0xb2,

			Style_W = 0x33,
			Style_R = 0xb3,

			Brightness_W = 0x34,
			Brightness_R = 0xb4,

			ColorIndex_W = 0x35,
			ColorIndex_R = 0xb5,

			Speed_W = 0x36,
			Speed_R = 0xb6,

			CustomizeRGB_W = 0x37,
			CustomizeRGB_R = 0xb7,

			Reset_B0 = 0xc,
			Reset_B1_W = 0x8,
			Reset_B1_R = 0x88,
			Reset_B2 = 0xaa,
			Reset_B3 = 0x7,

			/// <summary>
			/// Same byte as CustomizeRGB_W. The two reports differ in byte 3: 2 or 0 for
			/// SetSWctrl/EndSWctrl, 0x12 for SetCustomizeRGB.
			/// </summary>
			SWctrl_W = 0x37,
		}

		//--- LED style------------------------
		public enum LED_Style : byte
		{
			OFF = (0),
			Steady = (1),	 //靜光
			Breath = (2),	 //呼吸燈
			Spectrum = (3),  //光譜
			Customize = (4),//自訂
		}

		//--- LED Brightness------------------------
		public enum LED_Brightness : byte
		{
			OFF    = (0), 
			Low    = (1), 
			Medium = (2),
			High   = (3),
		}

		//--- LED ColorIndex------------------------
		public enum LED_ColorIndex : byte
		{
			Red       = (0),
			Orange    = (1),
			Yellow    = (2),
			Green     = (3),
			Cyan      = (4),
			Blue      = (5),
			Purple    = (6),
			White     = (7),
			Customize = (8),
		}

		//--- LED Speed------------------------
		public enum LED_Speed : byte
		{
			Slow   = (0),  //慢
			Medium = (1),  //中
			Fast   = (2),  //快
		}

		//--- Static param---------
		static public string Version = "";
		/// <summary>
		/// Last values read back from the device. Only ReadInput assigns them, and SetLED compares
		/// the _temp fields against them.
		/// </summary>
		static public byte   Profile = 0;
		static public UInt32 SleepTime = 0;
		static public bool   SleepEnable = false;
		static public byte   Style = 0;
		static public byte   Brightness = 0;
		static public byte   ColorIndex = 0;
		static public byte   R = 0;
		static public byte   G = 0;
		static public byte   B = 0;
		static public byte   Speed = 0;
		/// <summary>
		/// Staged values that callers edit before SetLED. ReadInput writes each reply into both
		/// copies, so a reply for a setting replaces any unsent staged edit of it.
		/// </summary>
		static public byte   Profile_temp = 0;
		static public UInt32 SleepTime_temp = 0;
		static public bool   SleepEnable_temp = false;
		static public byte   Style_temp = 0;
		static public byte   Brightness_temp = 0;
		static public byte   ColorIndex_temp = 0;
		static public byte   R_temp = 0;
		static public byte   G_temp = 0;
		static public byte   B_temp = 0;
		static public byte   Speed_temp = 0;
		static public bool   bLEDChange = false;
		//----------------------
		public IntPtr device = IntPtr.Zero;
		/// <summary>
		/// Index 0 is never written, so it stays zero after each Array.Clear. The payload starts at
		/// index 1, and every sender clears and refills this one shared buffer.
		/// </summary>
		byte[]  SetFeatureData = new byte[65];
		/// <summary>
		/// Filled only by the reader thread.
		/// </summary>
		byte[]  GetFeatureData = new byte[65];
		public Thread Thread_ReadInput;

		//--- Event handler------------------------
		public event EventHandler	Handler_FwVer;
		public event EventHandler	Handler_Profile;
		public event EventHandler	Handler_SleepTime;
		public event EventHandler	Handler_SleepEnable;
		public event EventHandler	Handler_Style;
		public event EventHandler	Handler_Brightness;
		public event EventHandler	Handler_ColorIndex;
		public event EventHandler	Handler_ColorRGB;
		public event EventHandler	Handler_Speed;

		//---------- public function -----------------//
		//--- find device -------------
		public bool IsDeviceConnect()
		{
			// Returns true on the first pair the library reports as present (result 1).
			if (1 == PelravelHid.HID_Basic.IsDeviceConnect(VID_GM41W, PID_GM41W, 0, 0))
			{
				return true;
			}
			if (1 == PelravelHid.HID_Basic.IsDeviceConnect(VID_GM41W_1, PID_GM41W_1, 0, 0))
			{
				return true;
			}
			if (1 == PelravelHid.HID_Basic.IsDeviceConnect(VID_GM41Stalker, PID_GM41Stalker, 0, 0))
			{
				return true;
			}
			if (1 == PelravelHid.HID_Basic.IsDeviceConnect(VID_GM41Stalker_1, PID_GM41Stalker_1, 0, 0))
			{
				return true;
			}
			return false;
		}
		//--- open device -------------
		public bool Init()
		{
			// Each later open runs only if every earlier one returned IntPtr.Zero. If all four
			// fail, bstalker is left true and Init returns false.
			device = PelravelHid.HID_Basic.openMyDevice_Overlapped(VID_GM41W, PID_GM41W, 1, 0, 1);
			bstalker = false;
			if (IntPtr.Zero == device)
			{
				bstalker = false;
				device = PelravelHid.HID_Basic.openMyDevice_Overlapped(VID_GM41W_1, PID_GM41W_1, 1, 0, 1);
			}
			if (IntPtr.Zero == device)
			{
				bstalker = true;
				device = PelravelHid.HID_Basic.openMyDevice_Overlapped(VID_GM41Stalker, PID_GM41Stalker, 1, 0, 1);
			}
			if (IntPtr.Zero == device)
			{
				bstalker = true;
				device = PelravelHid.HID_Basic.openMyDevice_Overlapped(VID_GM41Stalker_1, PID_GM41Stalker_1, 1, 0, 1);
			}
			if (IntPtr.Zero != device)
			{
				// The thread is started once. After CloseDevice and a later Init, the same thread
				// keeps running and reads from whatever handle device then holds.
				if (null == Thread_ReadInput)
				{
					Thread_ReadInput = new Thread(ReadInput);
					Thread_ReadInput.Start();
				}
				return true;
			}
			return false;
		}
		//--- close device -------------
		public bool CloseDevice()
		{
			// device is cleared only when the close reports success. Otherwise the old handle
			// stays in place.
			if (1 == PelravelHid.HID_Basic.CloseDevice(device))
			{
				device = IntPtr.Zero;
				return true;
			}
			return false;
		}
		//--- get LED-Profile------------------------
		public void GetProfile_LED()
		{
			Array.Clear(SetFeatureData, 0, 65);
			// The profile value comes back later in ReadInput's Profile_R case.
			SetFeatureData[1] = 0x0d;
			SetFeatureData[2] = (byte)LedCommand.Profile_R;
			SetFeature();
		}
		//--- get Firmware version ------
		public void GetVersion()
		{
			Array.Clear(SetFeatureData, 0, 65);
			SetFeatureData[1] = (byte)LedCommand.FwVer_R;
			// Replaces device with a read handle for one of the first two ID pairs. The FwVer_R
			// reply is parsed by ReadInput into Version.
			device = PelravelHid.HID_Basic.openMyDevice_Read(VID_GM41W, PID_GM41W, 1, 0, 1);
			if (IntPtr.Zero == device)
			{
				device = PelravelHid.HID_Basic.openMyDevice_Read(VID_GM41W_1, PID_GM41W_1, 1, 0, 1);
			}
			PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
			Thread.Sleep(20);
			return;
		}
		//--- LED-Profile------------------------
		public void SetProfile()
		{
			Array.Clear(SetFeatureData, 0, 65);
			SetFeatureData[1] = 0x0d;
			SetFeatureData[2] = (byte)LedCommand.Profile_W;
			SetFeatureData[3] = Profile;
			SetFeature();
		}
		//--- LED------------------------
		public void SetLED()
		{
			//---------- 防呆，不讓錯誤的選項存到模組 ------------
			switch (Style_temp)
			{
				case (byte)LED_Style.OFF:
				{
					Brightness_temp = (byte)NoSup;
					ColorIndex_temp = (byte)NoSup;
					Speed_temp = (byte)NoSup;
				}
				break;

				case (byte)LED_Style.Steady:
				{
					Speed_temp = (byte)NoSup;
				}
				break;

				case (byte)LED_Style.Spectrum:
				{
					ColorIndex_temp = (byte)NoSup;
				}
				break;

				case (byte)LED_Style.Customize:
				{
					ColorIndex_temp = (byte)NoSup;
					Speed_temp = (byte)NoSup;
				}
				break;
			}
			//------------------------------------------------

			if (SleepTime_temp != SleepTime)
			{
				SetSleepTime();
			}
			if (SleepEnable_temp != SleepEnable)
			{
				SetSleepEnable();
			}
			if (Style_temp != Style)
			{
				SetStyle();
			}
			if (Brightness_temp != Brightness)
			{
				SetBrightness();
			}
			if (ColorIndex_temp != ColorIndex)
			{
				SetColorIndex();
			}
			if (Speed_temp != Speed)
			{
				SetSpeed();
			}
			// RGB is sent whenever the color index is Customize (8), even if it has not changed.
			// Spectrum and Customize styles set the index to 0xff above, so they never reach this
			// call.
			if (ColorIndex_temp == (byte)LED_ColorIndex.Customize)
			{
				SetCustomizeRGB();
			}
		}
		//--- LED SWctrl------------
		public void SetSWctrl()
		{
			Array.Clear(SetFeatureData, 0, 65);
			SetFeatureData[1] = 0x0d;
			SetFeatureData[2] = (byte)LedCommand.SWctrl_W;
			// Byte 3 = 2 carries the staged RGB, and EndSWctrl sends the same command with byte 3
			// = 0.
			SetFeatureData[3] = 2;
			SetFeatureData[4] = R_temp;
			SetFeatureData[5] = G_temp;
			SetFeatureData[6] = B_temp;
			SetFeature();
		}
		//--- LED SWctrl End ------
		public void EndSWctrl()
		{
			Array.Clear(SetFeatureData, 0, 65);
			SetFeatureData[1] = 0x0d;
			SetFeatureData[2] = (byte)LedCommand.SWctrl_W;
			SetFeatureData[3] = 0;
			SetFeature();
		}
		//--- LED-SleepTime------------------------
		public void SetSleepTime()
		{
			Array.Clear(SetFeatureData, 0, 65);
			SetFeatureData[1] = 0x0d;
			SetFeatureData[2] = (byte)LedCommand.SleepTime_W;
			// Little-endian over bytes 3–6. Example: 300 = 0x12C gives 0x2C, 0x01, 0x00, 0x00.
			// ReadInput reassembles it in the same order.
			SetFeatureData[3] = (byte)(SleepTime_temp & 0xff);
			SetFeatureData[4] = (byte)((SleepTime_temp >> 8) & 0xff);
			SetFeatureData[5] = (byte)((SleepTime_temp >> 16) & 0xff);
			SetFeatureData[6] = (byte)((SleepTime_temp >> 24) & 0xff);
			SetFeature();
		}
		//--- LED-SleepEnable------------------------
		public void SetSleepEnable()
		{
			Array.Clear(SetFeatureData, 0, 65);
			SetFeatureData[1] = 0x0d;
			SetFeatureData[2] = (byte)LedCommand.SleepEnable_W;
			// ReadInput maps only a reply byte of exactly 1 back to true.
			SetFeatureData[3] = (byte)(SleepEnable_temp == true ? 1 : 0);
			SetFeature();
		}
		//--- LED-Style------------------------
		public void SetStyle()
		{
			Array.Clear(SetFeatureData, 0, 65);
			SetFeatureData[1] = 0x0d;
			SetFeatureData[2] = (byte)LedCommand.Style_W;
			SetFeatureData[3] = Style_temp;
			SetFeature();
		}
		//--- LED-Brightness------------------------
		public void SetBrightness()
		{
			Array.Clear(SetFeatureData, 0, 65);
			SetFeatureData[1] = 0x0d;
			SetFeatureData[2] = (byte)LedCommand.Brightness_W;
			SetFeatureData[3] = Brightness_temp;
			SetFeature();
		}
		//--- LED-ColorIndex------------------------
		public void SetColorIndex()
		{
			Array.Clear(SetFeatureData, 0, 65);
			SetFeatureData[1] = 0x0d;
			SetFeatureData[2] = (byte)LedCommand.ColorIndex_W;
			SetFeatureData[3] = ColorIndex_temp;
			SetFeature();
		}
		//--- LED-Speed------------------------
		public void SetSpeed()
		{
			Array.Clear(SetFeatureData, 0, 65);
			SetFeatureData[1] = 0x0d;
			SetFeatureData[2] = (byte)LedCommand.Speed_W;
			SetFeatureData[3] = Speed_temp;
			SetFeature();
		}
		//--- LED-CustomizeRGB------------
		public void SetCustomizeRGB()
		{
			Array.Clear(SetFeatureData, 0, 65);
			SetFeatureData[1] = 0x0d;
			SetFeatureData[2] = (byte)LedCommand.CustomizeRGB_W;
			// The same 0x12 marker is required in byte 3 of a CustomizeRGB_R reply, or ReadInput
			// ignores it.
			SetFeatureData[3] = 0x12;
			SetFeatureData[4] = R_temp;
			SetFeatureData[5] = G_temp;
			SetFeatureData[6] = B_temp;
			SetFeature();
		}

		//-------------- private function ----------------//
		void SetFeature()
		{
			//--- ReadMode ------------
			// Each report goes through a handle of its own, closed once it is sent, so device
			// stays the handle the reader thread reads from.
			IntPtr temp = PelravelHid.HID_Basic.openMyDevice_Read(VID_GM41W, PID_GM41W, 1, 0, 1);
			if (IntPtr.Zero == temp)
			{
				temp = PelravelHid.HID_Basic.openMyDevice_Read(VID_GM41W_1, PID_GM41W_1, 1, 0, 1);
			}
			PelravelHid.HID_Basic.SetFeature(temp, SetFeatureData, 65);
			PelravelHid.HID_Basic.CloseDevice(temp);
			Thread.Sleep(1);
		}
		//--- Thread_ReadInput -----------------
		public void ReadInput()
		{
			EventArgs   EventArgs = System.EventArgs.Empty;
			while (true)
			{
				// Reads through the shared device field. GetVersion, CloseDevice and Init may
				// change that field while this loop runs.
				PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
				// Handlers run on this reader thread, not on the thread that sent the request.
				if ((byte)LedCommand.FwVer_R == GetFeatureData[1])
				{
					// Byte 2 is the low byte and byte 3 the high byte. Example: 0x05, 0x01 gives
					// 0x105, formatted "105", padded to "0105".
					Version = string.Format("{0:X}", (GetFeatureData[3] << 8) + GetFeatureData[2]).PadLeft(4, '0'); 
					Handler_FwVer?.Invoke(this, EventArgs);
				}
				else if (0x0d == GetFeatureData[1])
				{
					// Sub-commands not listed below are read and dropped without an event.
					switch (GetFeatureData[2])
					{
						case (byte)LedCommand.Profile_R:
						{
							Profile = Profile_temp = GetFeatureData[3];
							Handler_Profile?.Invoke(this, EventArgs);
						}
						break;

						case (byte)LedCommand.SleepTime_R:
						{
							// A byte of 0x80 or more shifted by 24 gives a negative int. The cast
							// to UInt32 in the default unchecked context keeps the same bits, so
							// 0xFF gives 0xFF000000.
							UInt32  temp = (UInt32)(GetFeatureData[3] + (GetFeatureData[4] << 8) + (GetFeatureData[5] << 16) + (GetFeatureData[6] << 24));
							SleepTime_temp = temp;
							SleepTime = temp;
							Handler_SleepTime?.Invoke(this, EventArgs);
						}
						break;

						case (byte)LedCommand.SleepEnable_R:
						{
							SleepEnable = SleepEnable_temp = GetFeatureData[3] == 1 ? true : false;
							Handler_SleepEnable?.Invoke(this, EventArgs);
						}
						break;

						case (byte)LedCommand.Style_R:
						{
							Style = Style_temp = GetFeatureData[3];
							Handler_Style?.Invoke(this, EventArgs);
						}
						break;

						case (byte)LedCommand.Brightness_R:
						{
							Brightness = Brightness_temp = GetFeatureData[3];
							Handler_Brightness?.Invoke(this, EventArgs);
						}
						break;

						case (byte)LedCommand.ColorIndex_R:
						{
							ColorIndex = ColorIndex_temp = GetFeatureData[3];
							Handler_ColorIndex?.Invoke(this, EventArgs);
						}
						break;

						case (byte)LedCommand.Speed_R:
						{
							Speed = Speed_temp = GetFeatureData[3];
							Handler_Speed?.Invoke(this, EventArgs);
						}
						break;

						case (byte)LedCommand.CustomizeRGB_R:
						{
							// Only replies marked 0x12 update R, G and B and raise
							// Handler_ColorRGB.
							if (0x12 == GetFeatureData[3])
							{
								R = R_temp = GetFeatureData[4];
								G = G_temp = GetFeatureData[5];
								B = B_temp = GetFeatureData[6];
								Handler_ColorRGB?.Invoke(this, EventArgs);
							}
						}
						break;
					}
				}
				// Pauses 10 ms after each read before the next one.
				Thread.Sleep(10);
			}
		}
	}
}
