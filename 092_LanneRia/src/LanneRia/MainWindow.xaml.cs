/*
 * Drives a touch-panel device from a WPF window. At startup it unpacks media archives once a
 * registry status value reaches 1, initialises the device and a hardware-monitor feed, and starts
 * a WMI watcher whose handler reacts to request flags stored under C_Registry.B922_Path. That
 * handler acts on at most one flag per event and usually resets it to 0 afterwards. Connect and
 * resume events reload shortcut icons, the hardware-monitor layout and the current LCD page, often
 * by writing Apply = 1 so that the watcher path redraws the page. MonitorLock serialises media
 * uploads and image-mode switches, and most device work is marshalled to the UI thread through the
 * dispatcher.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.Eventing.Reader;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using C_API;
using Microsoft.Win32;
using Monitor = DalbeNix.Monitor;
using HWMonitor = KnobController.HWMonitor;

namespace LanneRia
{
	public partial class MainWindow : Window
	{
		public MainWindow()
		{
			C_Log.Print("LanneRia Working");
			InitializeComponent();
			// Extraction is gated on Status under the Image component key: while it is not yet 1,
			// a background task polls it every 50 ms and then queues the work, so the constructor
			// itself never waits.
			if (C_Registry.GetKeyIntValue("\\Component\\Gaming Gear\\Image", "Status") != 1)
			{
				Task.Factory.StartNew(delegate()
				{
					while (C_Registry.GetKeyIntValue("\\Component\\Gaming Gear\\Image", "Status") != 1)
					{
						Thread.Sleep(50);
					}
					// BeginInvoke queues the extraction on the UI thread without blocking the
					// polling task; the empty object array is the argument list for the
					// parameterless delegate.
					Application.Current.Dispatcher.BeginInvoke(new Action(delegate()
					{
						try
						{
							// In this branch an existing target folder is removed first, so
							// ExtractToDirectory does not fail on files from an earlier extract. Any
							// other failure skips all archives after it through the shared catch.
							if (Directory.Exists(this.ImagePath))
							{
								bool flag = File.Exists(this.ImagePath + "\\Hardware Monitor.zip");
								if (flag)
								{
									RemoveExtractedFolder("Hardware Monitor");
									ZipFile.ExtractToDirectory(this.ImagePath + "\\Hardware Monitor.zip", this.ImagePath);
									C_Log.Print("Hardware Monitor Ziped");
									File.Delete(this.ImagePath + "\\Hardware Monitor.zip");
								}
								bool flag2 = File.Exists(this.ImagePath + "\\Live Weather.zip");
								if (flag2)
								{
									RemoveExtractedFolder("Live Weather");
									ZipFile.ExtractToDirectory(this.ImagePath + "\\Live Weather.zip", this.ImagePath);
									C_Log.Print("Live Weather Ziped");
									File.Delete(this.ImagePath + "\\Live Weather.zip");
								}
								bool flag3 = File.Exists(this.ImagePath + "\\System Clock.zip");
								if (flag3)
								{
									RemoveExtractedFolder("System Clock");
									ZipFile.ExtractToDirectory(this.ImagePath + "\\System Clock.zip", this.ImagePath);
									C_Log.Print("System Clock Ziped");
									File.Delete(this.ImagePath + "\\System Clock.zip");
								}
								bool flag4 = File.Exists(this.ImagePath + "\\Video_GIF_Image.zip");
								if (flag4)
								{
									RemoveExtractedFolder("Video_GIF_Image");
									ZipFile.ExtractToDirectory(this.ImagePath + "\\Video_GIF_Image.zip", this.ImagePath);
									C_Log.Print("Video_GIF_Image Ziped");
									File.Delete(this.ImagePath + "\\Video_GIF_Image.zip");
								}
							}
						}
						catch
						{
							C_Log.Print("Zip fail");
						}
					}), new object[0]);
				});
			}
			else
			{
				// This branch re-reads Status and extracts at once without testing that ImagePath
				// exists; if the folder is missing, each File.Exists test is simply false and
				// nothing is extracted.
				bool flag = C_Registry.GetKeyIntValue("\\Component\\Gaming Gear\\Image", "Status") == 1;
				if (flag)
				{
					// The task only queues work onto the dispatcher, so the extraction itself
					// still runs on the UI thread, after the constructor has returned.
					Task.Factory.StartNew(delegate()
					{
						Application.Current.Dispatcher.BeginInvoke(new Action(delegate()
						{
							try
							{
								bool flag5 = File.Exists(this.ImagePath + "\\Hardware Monitor.zip");
								if (flag5)
								{
									RemoveExtractedFolder("Hardware Monitor");
									ZipFile.ExtractToDirectory(this.ImagePath + "\\Hardware Monitor.zip", this.ImagePath);
									C_Log.Print("Hardware Monitor Ziped");
									File.Delete(this.ImagePath + "\\Hardware Monitor.zip");
								}
								bool flag7 = File.Exists(this.ImagePath + "\\Live Weather.zip");
								if (flag7)
								{
									RemoveExtractedFolder("Live Weather");
									ZipFile.ExtractToDirectory(this.ImagePath + "\\Live Weather.zip", this.ImagePath);
									C_Log.Print("Live Weather Ziped");
									File.Delete(this.ImagePath + "\\Live Weather.zip");
								}
								bool flag9 = File.Exists(this.ImagePath + "\\System Clock.zip");
								if (flag9)
								{
									RemoveExtractedFolder("System Clock");
									ZipFile.ExtractToDirectory(this.ImagePath + "\\System Clock.zip", this.ImagePath);
									C_Log.Print("System Clock Ziped");
									File.Delete(this.ImagePath + "\\System Clock.zip");
								}
								bool flag11 = File.Exists(this.ImagePath + "\\Video_GIF_Image.zip");
								if (flag11)
								{
									RemoveExtractedFolder("Video_GIF_Image");
									ZipFile.ExtractToDirectory(this.ImagePath + "\\Video_GIF_Image.zip", this.ImagePath);
									C_Log.Print("Video_GIF_Image Ziped");
									File.Delete(this.ImagePath + "\\Video_GIF_Image.zip");
								}
							}
							catch
							{
								C_Log.Print("Zip fail");
							}
						}), new object[0]);
					});
				}
			}
			// Initial runs before the watcher starts, so the device is initialised and the
			// registry defaults exist by the time the first event arrives.
			this.Initial();
			// Each event reported by the watcher runs BRATETEC_Trident_X2_HMI_EventArrived, which
			// re-reads the request flags from the registry.
			C_Watcher.StartWatcher(new C_Watcher.Delegate_EventWatcher(this.BRATETEC_Trident_X2_HMI_EventArrived));
			this.Sinit = true;
			SystemEvents.PowerModeChanged += this.OnPowerChange;
			// The System event log is scanned once at startup, on a pool thread rather than the UI
			// thread.
			Task.Factory.StartNew(delegate()
			{
				this.readEventLogs();
			});
		}

		/// <summary>
		/// Deletes the folder an archive of that name extracts to, so that ExtractToDirectory does not
		/// fail on files left from an earlier extract.
		/// </summary>
		private void RemoveExtractedFolder(string name)
		{
			// A missing folder is not an error: nothing is deleted and the extract proceeds. The
			// recursive delete removes everything from the previous extract.
			if (Directory.Exists(this.ImagePath + "\\" + name))
			{
				Directory.Delete(this.ImagePath + "\\" + name, true);
			}
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			this.device_B922.CloseDevice();
		}

		private void Initial()
		{
			// The update callback is assigned before HWMonitor.Init, so the first readings already
			// flow into HWMonitor_UpdateTask.
			this.device_B922.Init();
			HWMonitor._updateTask = new HWMonitor.UpdateTask(this.HWMonitor_UpdateTask);
			HWMonitor.Init();
			// Defaults (brightness 10, design index 2) are written only when the value is missing,
			// so values already stored are kept.
			bool flag = !C_Registry.IsKeyNameExist(C_Registry.B922_Path, "Brightness");
			if (flag)
			{
				C_Registry.SetKeyValue(C_Registry.B922_Path, "Brightness", 10, RegistryValueKind.DWord);
			}
			bool flag2 = !C_Registry.IsKeyNameExist(C_Registry.B922_Path, "CurrentHWDesignIndex");
			if (flag2)
			{
				C_Registry.SetKeyValue(C_Registry.B922_Path, "CurrentHWDesignIndex", 2, RegistryValueKind.DWord);
			}
			// FWUpdate and TouchPELRAVELCenter are reset to 0 on every start, so a request left
			// from an earlier session is not acted on.
			C_Registry.SetKeyValue(C_Registry.B922_Path, "FWUpdate", 0, RegistryValueKind.DWord);
			C_Registry.SetKeyValue(C_Registry.B922_Path, "TouchPELRAVELCenter", 0, RegistryValueKind.DWord);
			// The handlers are attached only after Init, so connect and touch events raised by the
			// device go to this window.
			this.device_B922.Event_OnB922ConnectChanged += this.Handler_On4483ConnectChanged;
			this.device_B922.Event_OnTouchEvent += this.Handler_OnTouchEvent;
			this.TextBox_Result.AppendText("Start to scan 922C\n");
		}

		private void HWMonitor_UpdateTask()
		{
			// Slot layout sent to the panel: 0 CPU frequency, 1 CPU usage, 2 CPU temperature, 3
			// CPU fan, 4 pump fan, 5 to 8 GPU clock, usage, temperature and fan, 9 memory
			// frequency, 10 FPS.
			this.device_B922.HWMonitorInfos[1] = (int)HWMonitor.CPU_Usage;
			this.device_B922.HWMonitorInfos[2] = HWMonitor.CPU_Temp;
			this.device_B922.HWMonitorInfos[3] = (int)HWMonitor.CPU_Fan;
			// The frequency is divided by 100 and truncated, so a reading of 3650 is stored as 36.
			this.device_B922.HWMonitorInfos[0] = (int)(HWMonitor.CPU_Freq / 100.0);
			this.device_B922.HWMonitorInfos[4] = (int)HWMonitor.PUMP_Fan;
			this.device_B922.HWMonitorInfos[5] = HWMonitor.GPU_Clock;
			this.device_B922.HWMonitorInfos[6] = HWMonitor.GPU_Usage;
			this.device_B922.HWMonitorInfos[7] = HWMonitor.GPU_Temp;
			this.device_B922.HWMonitorInfos[8] = HWMonitor.GPU_Fan;
			this.device_B922.HWMonitorInfos[9] = (int)HWMonitor.Memory_Freq;
			this.device_B922.HWMonitorInfos[10] = Convert.ToInt32(HWMonitor.FPS);
			// All eleven slots are filled first, then sent as one update.
			this.device_B922.SendHostHWMonitorInfo();
		}

		private void Handler_On4483ConnectChanged(object sender, EventArgs e)
		{
			// The sender carries the connection state as a boxed bool: true means connected, false
			// means disconnected.
			bool flag = (bool)sender;
			if (flag)
			{
				// Invoke is synchronous, so the whole reconnect sequence below runs on the UI
				// thread before this handler returns.
				base.Dispatcher.Invoke(new Action(delegate()
				{
					this.TextBox_Result.AppendText(this.device_B922.ConnectedPid_Panel.ToString("X4") + " connect!\n");
					int num;
					this.device_B922.GetLCID(out num);
					C_Registry.SetKeyValue(C_Registry.B922_Path, "LCID", num, RegistryValueKind.DWord);
					int num2;
					this.device_B922.GetFlashVersion(out num2);
					// The flash version is stored zero-padded to eight digits, so 1234 becomes
					// "00001234".
					C_Registry.SetKeyValue(C_Registry.B922_Path, "flashVer", num2.ToString("D8"), RegistryValueKind.String);
					uint num3;
					uint num4;
					uint num5;
					uint num6;
					this.device_B922.GetDeviceInfo(out num3, out num4, out num5, out num6);
					// Only the first value from GetDeviceInfo is kept, stored as uppercase hex, so
					// 255 becomes "FF".
					C_Registry.SetKeyValue(C_Registry.B922_Path, "fwVer", num3.ToString("X"), RegistryValueKind.String);
					string text = "";
					this.device_B922.OnLoading();
					try
					{
						// Shortcut slots 1 to 5 come from ShortcutPath1 to ShortcutPath5; a
						// missing or empty value skips that slot.
						for (int i = 0; i < 5; i++)
						{
							bool flag2 = C_Registry.IsKeyNameExist(C_Registry.B922_Path, "ShortcutPath" + (i + 1).ToString());
							if (flag2)
							{
								text = C_Registry.GetKeyValue(C_Registry.B922_Path, "ShortcutPath" + (i + 1).ToString());
								bool flag3 = text != "";
								if (flag3)
								{
									this.SetIcons(i + 1, text);
									this.device_B922.SetUserApp_B922(i + 1, text);
								}
							}
						}
						// CheckFestival must run first, because the next test reads the
						// CurrentFestival value it sets.
						this.CheckFestival();
						// If Apply or CurrentLCDPage has never been written, the panel falls back
						// to built-in image 6.
						bool flag4 = !C_Registry.IsKeyNameExist(C_Registry.B922_Path, "Apply") || !C_Registry.IsKeyNameExist(C_Registry.B922_Path, "CurrentLCDPage");
						if (flag4)
						{
							this.device_B922.SwitchMode_Image(6);
						}
						else
						{
							// On a festival day with the GIF page selected, the festival video is
							// uploaded in place of the stored GIF choice.
							bool flag5 = this.CurrentFestival != "None" && C_Registry.GetKeyValue(C_Registry.B922_Path, "CurrentLCDPage") == "GifImg";
							if (flag5)
							{
								string filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Video_GIF_Image\\Festival", this.CurrentFestival + ".mp4");
								this.Set_SOLED_UploadGIF(filename, "Video", 0);
							}
							else
							{
								// Setting Apply to 1 leaves the redraw of the stored page to the
								// watcher handler.
								C_Registry.SetKeyValue(C_Registry.B922_Path, "Apply", 1, RegistryValueKind.DWord);
							}
						}
						// LCD_Switch is stored as the text "True" or "False"; only the exact
						// string "False" turns the screen off.
						bool flag6 = C_Registry.GetKeyValue(C_Registry.B922_Path, "LCD_Switch") == "False";
						if (flag6)
						{
							this.device_B922.OnGotoS3(false);
						}
						// Because of the empty catch below, an exception in any earlier step skips
						// the hardware-monitor reset and the rest of the sequence without any log.
						this.ReSet_HWMonitor();
					}
					catch
					{
					}
				}));
			}
			else
			{
				base.Dispatcher.Invoke(new Action(delegate()
				{
					this.TextBox_Result.AppendText(this.device_B922.ConnectedPid_Panel.ToString("X4") + " disconnect!\n");
				}));
			}
		}

		private void Handler_OnTouchEvent(object sender, EventArgs e)
		{
			// For touch events the sender is the text to show; a null sender is ignored.
			bool flag = (string)sender != null;
			if (flag)
			{
				base.Dispatcher.Invoke(new Action(delegate()
				{
					this.TextBox_Result.AppendText((string)sender + "\n");
				}));
			}
		}

		private void BRATETEC_Trident_X2_HMI_EventArrived(object sender, EventArrivedEventArgs e)
		{
			// All five flags are read up front, but only one is acted on per event, in priority
			// order: Apply, Brightness_Apply, ShortcutSave, FWUpdate, NetRescan.
			bool flag = C_Registry.GetKeyIntValue(C_Registry.B922_Path, "Apply") == 1;
			bool flag2 = C_Registry.GetKeyIntValue(C_Registry.B922_Path, "ShortcutSave") == 1;
			bool flag3 = C_Registry.GetKeyIntValue(C_Registry.B922_Path, "Brightness_Apply") == 1;
			bool flag4 = C_Registry.GetKeyIntValue(C_Registry.B922_Path, "FWUpdate") == 1;
			bool flag5 = C_Registry.GetKeyIntValue(C_Registry.B922_Path, "NetRescan") == 1;
			string text = "";
			bool flag6 = flag;
			if (flag6)
			{
				// CompareExchange moves the interlock from 0 to 1. If another event is already
				// applying a page, this event returns without work, and because of the else chain,
				// no lower-priority flag is handled either.
				bool flag7 = Interlocked.CompareExchange(ref this.Interlock_BRATETEC_Trident_X2_HMI, 1, 0) == 0;
				if (flag7)
				{
					lock (this.Lock_BRATETEC_Trident_X2_HMI)
					{
						// Invoke blocks this watcher thread until the UI-thread work, including
						// its one-second pauses, finishes, so the interlock stays set for the
						// whole apply.
						base.Dispatcher.Invoke(new Action(delegate()
						{
							string keyValue = C_Registry.GetKeyValue(C_Registry.B922_Path, "CurrentLCDPage");
							string text2 = keyValue;
							if (text2 != null)
							{
								if (text2 == "HW_Monitor")
								{
									try
									{
										bool flag21 = false;
										byte[] array = new byte[32];
										int page = 0;
										byte b = 0;
										// The stored design index maps to a style byte: 1→3, 2→1,
										// 3→2, 4→4; any other value leaves 0.
										int keyIntValue = C_Registry.GetKeyIntValue(C_Registry.B922_Path, "CurrentHWDesignIndex");
										bool flag22 = keyIntValue > -1;
										if (flag22)
										{
											switch (keyIntValue)
											{
											case 1:
												b = 3;
												break;
											case 2:
												b = 1;
												break;
											case 3:
												b = 2;
												break;
											default:
												if (keyIntValue == 4)
												{
													b = 4;
												}
												break;
											}
										}
										byte mode_Type = 2;
										// Each "1" in HM_list enables that slot with the style
										// byte. For example, design index 3 gives style 2, so
										// "1|0|1" becomes 2, 0, 2 followed by zeros.
										string[] array2 = C_Registry.GetKeyValue(C_Registry.B922_Path, "HM_list").Split(new char[]
										{
											'|'
										});
										for (int j = 0; j < array2.Length; j++)
										{
											array[j] = ((array2[j] == "1") ? b : (byte)0);
										}
										flag21 = this.device_B922.SwitchMode_HWMonitor(mode_Type, array, page);
										base.Dispatcher.Invoke(new Action(delegate()
										{
											this.TextBox_Result.AppendText(flag21.ToString() + "\n");
										}));
										Thread.Sleep(1000);
									}
									catch (Exception ex10)
									{
										Exception ex11 = ex10;
										base.Dispatcher.Invoke(new Action(delegate()
										{
											this.TextBox_Result.AppendText(ex11.ToString() + "\n");
										}));
									}
								}
								else if (text2 == "GifImg")
								{
									try
									{
										// CurrentGifIndex is 1-based. Values 1 to 6 become
										// built-in images 0 to 5; 7 and up select files from the
										// ImageV folder at num − 6, so 7 picks the first file.
										int num = C_Registry.GetKeyIntValue(C_Registry.B922_Path, "CurrentGifIndex") - 1;
										string text4 = "Image";
										bool flag23 = num >= 0 && num <= 5;
										if (flag23)
										{
											this.Set_OLED_ShowSDefImg(num);
										}
										else
										{
											string text5 = "";
											string[] files = Directory.GetFiles("C:\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\LCD\\ImageV\\");
											// An index past the end of the file list leaves text5
											// empty, so no upload happens.
											bool flag24 = num - 6 > -1 && num - 6 < files.Length;
											if (flag24)
											{
												text5 = files[num - 6];
											}
											bool flag25 = text5 != "";
											if (flag25)
											{
												text4 = "Image";
												// The extension test is case-sensitive on the last
												// four characters; anything other than ".avi" or
												// ".gif" is uploaded as an image.
												bool flag26 = text5.Substring(text5.Length - 4) == ".avi";
												if (flag26)
												{
													text4 = "Video";
												}
												else
												{
													bool flag27 = text5.Substring(text5.Length - 4) == ".gif";
													if (flag27)
													{
														text4 = "Video";
														// This assumes the name ends in 14 characters plus
														// ".gif". For example, …\ImageV\abcdefghijklmn.gif
														// is replaced by …\ImageV\Video\abcdefghijklmn.avi
														// when that file exists.
														string path = text5.Substring(0, text5.Length - 18);
														string text6 = text5.Substring(text5.Length - 18, 14);
														bool flag28 = File.Exists(path + "Video\\" + text6 + ".avi");
														if (flag28)
														{
															text5 = path + "Video\\" + text6 + ".avi";
														}
													}
												}
												this.Set_SOLED_UploadGIF(text5, text4, 0);
											}
										}
									}
									catch (Exception ex4)
									{
										Exception ex5 = ex4;
										base.Dispatcher.Invoke(new Action(delegate()
										{
											this.TextBox_Result.AppendText(ex5.ToString() + "\n");
										}));
									}
								}
								else if (text2 == "Clock")
								{
									try
									{
										// ClockType is 1-based in the registry and is passed
										// 0-based; the colour type is always 1.
										int num2 = C_Registry.GetKeyIntValue(C_Registry.B922_Path, "ClockType") - 1;
										int colorType = 1;
										bool flag29 = false;
										flag29 = this.device_B922.SwitchMode_Clock(num2, colorType);
										base.Dispatcher.Invoke(new Action(delegate()
										{
											this.TextBox_Result.AppendText(flag29.ToString() + "\n");
										}));
									}
									catch (Exception ex6)
									{
										Exception ex7 = ex6;
										base.Dispatcher.Invoke(new Action(delegate()
										{
											this.TextBox_Result.AppendText(ex7.ToString() + "\n");
										}));
									}
									Thread.Sleep(1000);
								}
								else if (text2 == "Weather")
								{
									try
									{
										bool flag30 = C_Registry.GetKeyValue(C_Registry.B922_Path, "WeatherSwitch") == "True";
										if (flag30)
										{
											bool flag31 = true;
											// Joining the current thread with a timeout just
											// pauses 300 ms. The RGB helper is then restarted
											// under MonitorLock before the weather mode is
											// switched on.
											Thread.CurrentThread.Join(300);
											lock (this.MonitorLock)
											{
												this.smartRGB.Close();
												Thread.Sleep(100);
												this.smartRGB.Start();
												flag31 = this.device_B922.SwitchMode_Weather();
												base.Dispatcher.Invoke(new Action(delegate()
												{
													this.TextBox_Result.AppendText(flag31.ToString() + "\n");
												}));
											}
										}
										else
										{
											// With weather turned off, a fixed "disabled" image is
											// uploaded if it exists; otherwise the page is left
											// unchanged.
											string path2 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Live Weather", "weather_s_disable.png");
											bool flag32 = File.Exists(path2);
											if (flag32)
											{
												this.Set_SOLED_UploadGIF(path2, "Image", 0);
											}
										}
									}
									catch (Exception ex8)
									{
										Exception ex9 = ex8;
										base.Dispatcher.Invoke(new Action(delegate()
										{
											this.TextBox_Result.AppendText(ex9.ToString() + "\n");
										}));
									}
									Thread.Sleep(1000);
								}
							}
							// Apply is cleared whatever the page was, including an unknown or
							// missing page and after caught exceptions, so one request is handled
							// once.
							C_Registry.SetKeyValue(C_Registry.B922_Path, "Apply", 0, RegistryValueKind.DWord);
							// With the LCD switched off, the page is still applied first and the
							// panel is then sent to its off state.
							bool flag33 = C_Registry.GetKeyValue(C_Registry.B922_Path, "LCD_Switch") == "False";
							if (flag33)
							{
								this.device_B922.OnGotoS3(false);
							}
						}));
					}
					Interlocked.Exchange(ref this.Interlock_BRATETEC_Trident_X2_HMI, 0);
				}
			}
			else
			{
				bool flag34 = flag3;
				if (flag34)
				{
					try
					{
						base.Dispatcher.Invoke(new Action(delegate()
						{
							bool flag38 = C_Registry.GetKeyValue(C_Registry.B922_Path, "LCD_Switch") == "False";
							if (flag38)
							{
								this.device_B922.OnGotoS3(false);
							}
							else
							{
								this.device_B922.SwitchMode_MainMenu();
							}
							// Brightness is stored in steps and scaled by 10, so the default 10
							// sends 100; with LCD_Switch "False", 0 is sent.
							int brightness = (C_Registry.GetKeyValue(C_Registry.B922_Path, "LCD_Switch") != "False") ? (10 * C_Registry.GetKeyIntValue(C_Registry.B922_Path, "Brightness")) : 0;
							bool flag39 = false;
							flag39 = this.device_B922.SetBackLight(brightness);
							// The non-short-circuit &= still runs SaveSetting when SetBackLight
							// failed, and the result is true only if both succeed.
							flag39 &= this.device_B922.SaveSetting();
							this.TextBox_Result.AppendText(flag39.ToString() + "\n");
						}));
					}
					catch (Exception ex)
					{
						Exception ex2 = ex;
						base.Dispatcher.Invoke(new Action(delegate()
						{
							this.TextBox_Result.AppendText(ex2.ToString() + "\n");
						}));
					}
					// The flag is cleared even if the dispatcher work threw, so a failed
					// brightness change is not retried.
					C_Registry.SetKeyValue(C_Registry.B922_Path, "Brightness_Apply", 0, RegistryValueKind.DWord);
				}
				else
				{
					bool flag7 = flag2;
					if (flag7)
					{
						// Unlike the reconnect path, this runs on the watcher thread and writes
						// all five slots, including empty or missing paths.
						this.device_B922.OnLoading();
						for (int j = 0; j < 5; j++)
						{
							text = C_Registry.GetKeyValue(C_Registry.B922_Path, "ShortcutPath" + (j + 1).ToString());
							this.SetIcons(j + 1, text);
							this.device_B922.SetUserApp_B922(j + 1, text);
						}
						C_Registry.SetKeyValue(C_Registry.B922_Path, "ShortcutSave", 0, RegistryValueKind.DWord);
						bool flag8 = C_Registry.GetKeyValue(C_Registry.B922_Path, "LCD_Switch") == "False";
						if (flag8)
						{
							this.device_B922.OnGotoS3(false);
						}
						else
						{
							bool flag9 = !C_Registry.IsKeyNameExist(C_Registry.B922_Path, "CurrentLCDPage");
							if (flag9)
							{
								this.device_B922.SwitchMode_Image(6);
							}
							else
							{
								// After the shortcuts are saved, the stored page is redrawn
								// through a later Apply event rather than here.
								C_Registry.SetKeyValue(C_Registry.B922_Path, "Apply", 1, RegistryValueKind.DWord);
							}
						}
					}
					else
					{
						bool flag10 = flag4;
						if (flag10)
						{
							int page;
							// A firmware update request only refreshes the LCID and version values
							// in the registry and then clears the flag.
							this.device_B922.GetLCID(out page);
							C_Registry.SetKeyValue(C_Registry.B922_Path, "LCID", page, RegistryValueKind.DWord);
							int num;
							this.device_B922.GetFlashVersion(out num);
							C_Registry.SetKeyValue(C_Registry.B922_Path, "flashVer", num.ToString("D8"), RegistryValueKind.String);
							uint num2;
							uint num3;
							uint num4;
							uint num5;
							this.device_B922.GetDeviceInfo(out num2, out num3, out num4, out num5);
							C_Registry.SetKeyValue(C_Registry.B922_Path, "fwVer", num2.ToString("X"), RegistryValueKind.String);
							C_Registry.SetKeyValue(C_Registry.B922_Path, "FWUpdate", 0, RegistryValueKind.DWord);
						}
						else
						{
							bool flag11 = flag5;
							if (flag11)
							{
								// NetRescan repeats the archive extraction once Status is 1. The
								// flag is cleared only when ImagePath exists and no archive
								// throws; otherwise it stays 1.
								Task.Factory.StartNew(delegate()
								{
									while (C_Registry.GetKeyIntValue("\\Component\\Gaming Gear\\Image", "Status") != 1)
									{
										Thread.Sleep(50);
									}
									Application.Current.Dispatcher.BeginInvoke(new Action(delegate()
									{
										try
										{
											bool flag14 = Directory.Exists(this.ImagePath);
											if (flag14)
											{
												bool flag15 = File.Exists(this.ImagePath + "\\Hardware Monitor.zip");
												if (flag15)
												{
													RemoveExtractedFolder("Hardware Monitor");
													ZipFile.ExtractToDirectory(this.ImagePath + "\\Hardware Monitor.zip", this.ImagePath);
													C_Log.Print("Hardware Monitor Ziped");
													File.Delete(this.ImagePath + "\\Hardware Monitor.zip");
												}
												bool flag16 = File.Exists(this.ImagePath + "\\Live Weather.zip");
												if (flag16)
												{
													RemoveExtractedFolder("Live Weather");
													ZipFile.ExtractToDirectory(this.ImagePath + "\\Live Weather.zip", this.ImagePath);
													C_Log.Print("Live Weather Ziped");
													File.Delete(this.ImagePath + "\\Live Weather.zip");
												}
												bool flag17 = File.Exists(this.ImagePath + "\\System Clock.zip");
												if (flag17)
												{
													RemoveExtractedFolder("System Clock");
													ZipFile.ExtractToDirectory(this.ImagePath + "\\System Clock.zip", this.ImagePath);
													C_Log.Print("System Clock Ziped");
													File.Delete(this.ImagePath + "\\System Clock.zip");
												}
												bool flag18 = File.Exists(this.ImagePath + "\\Video_GIF_Image.zip");
												if (flag18)
												{
													RemoveExtractedFolder("Video_GIF_Image");
													ZipFile.ExtractToDirectory(this.ImagePath + "\\Video_GIF_Image.zip", this.ImagePath);
													C_Log.Print("Video_GIF_Image Ziped");
													File.Delete(this.ImagePath + "\\Video_GIF_Image.zip");
												}
												C_Registry.SetKeyValue(C_Registry.B922_Path, "NetRescan", 0, RegistryValueKind.DWord);
											}
										}
										catch
										{
											C_Log.Print("Zip fail");
										}
									}), new object[0]);
								});
							}
						}
					}
				}
			}
		}

		private void PowerEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
		{
		}

		private void SetIcons(int AppNumber, string appName)
		{
			// .URL and .HTML targets always get the globe button images. .EXE targets get the exe
			// images only when no icon could be extracted.
			string extension = Path.GetExtension(appName);
			string text = "";
			bool flag = extension.ToUpper().ToUpper().Contains(".EXE");
			bool flag2 = extension.ToUpper().ToUpper().Contains(".URL") || extension.ToUpper().ToUpper().Contains(".HTML");
			// The App<N> folder is recreated empty on each call, because File.Copy without
			// overwrite would throw if normal.jpg or touched.jpg were already there.
			string text2 = this.device_B922.LocalImagePath + "\\UserApp\\App\\App" + AppNumber.ToString();
			bool flag3 = Directory.Exists(text2);
			if (flag3)
			{
				Directory.Delete(text2, true);
			}
			Thread.Sleep(5);
			bool flag4 = !Directory.Exists(text2);
			if (flag4)
			{
				Directory.CreateDirectory(text2);
			}
			Thread.Sleep(5);
			Icon icon;
			// This first 144×144 icon is kept unless one of the branches below replaces it.
			GetAppIcon.GetIcon(appName, 144, 144, out icon);
			try
			{
				bool flag5 = appName.Contains("Program Files");
				if (flag5)
				{
					C_Log.Print("-SetIcons Program Files");
				}
				else
				{
					bool flag6 = appName.Contains("steam:") || appName.Contains("uplay:");
					if (flag6)
					{
						string text3 = "";
						// For URL-scheme shortcuts the text after the last '/' is taken and its
						// last four characters dropped, so "…/1234.url" gives "1234", the name of
						// a subfolder under UserApp\Games.
						text3 = appName.ToString().Substring(appName.ToString().LastIndexOf("/") + 1);
						text3 = text3.Remove(text3.Length - 4, 4);
						DirectoryInfo directoryInfo = new DirectoryInfo(this.device_B922.LocalImagePath + "\\UserApp\\Games\\" + text3);
						// The icon comes from the first file in that subfolder; an empty or
						// missing folder throws, and the caught exception keeps the earlier icon.
						FileInfo[] files = directoryInfo.GetFiles();
						icon = System.Drawing.Icon.ExtractAssociatedIcon(string.Concat(new string[]
						{
							this.device_B922.LocalImagePath,
							"\\UserApp\\Games\\",
							text3,
							"\\",
							files[0].Name
						}));
					}
					else
					{
						bool flag7 = appName.Contains("epicgame");
						if (flag7)
						{
							// This kind of shortcut takes its icon from a separate
							// ShortcutPathGame<N> value rather than from the shortcut path.
							text = C_Registry.GetKeyValue(C_Registry.B922_Path, "ShortcutPathGame" + AppNumber.ToString());
							GetAppIcon.GetIcon(text, 144, 144, out icon);
						}
					}
				}
				bool flag8 = appName.Contains("steamapps");
				if (flag8)
				{
					// Replace is case-sensitive and only uppercases lowercase matches, so the
					// stored path no longer passes the case-sensitive Contains test above on later
					// calls.
					text = appName.Replace("steam", "STEAM");
					C_Registry.SetKeyValue(C_Registry.B922_Path, "ShortcutPath" + AppNumber.ToString(), text, RegistryValueKind.String);
				}
			}
			catch
			{
				C_Log.Print("-SetIcons Fail");
			}
			bool flag9 = flag2;
			if (flag9)
			{
				File.Copy(this.device_B922.ImagePath + "\\UserApp\\0\\shortcut_btn_earth_nol.jpg", text2 + "\\normal.jpg");
				File.Copy(this.device_B922.ImagePath + "\\UserApp\\0\\shortcut_btn_earth_select.jpg", text2 + "\\touched.jpg");
			}
			else
			{
				bool flag10 = icon != null;
				if (flag10)
				{
					this.device_B922.SaveIconToJpg(icon.ToBitmap(), text2);
				}
				else
				{
					bool flag11 = flag;
					if (flag11)
					{
						File.Copy(this.device_B922.ImagePath + "\\UserApp\\0\\shortcut_btn_exe_nol.jpg", text2 + "\\normal.jpg");
						File.Copy(this.device_B922.ImagePath + "\\UserApp\\0\\shortcut_btn_exe_select.jpg", text2 + "\\touched.jpg");
					}
					else
					{
						File.Copy(this.device_B922.ImagePath + "\\UserApp\\0\\shortcut_btn_link_nol.jpg", text2 + "\\normal.jpg");
						File.Copy(this.device_B922.ImagePath + "\\UserApp\\0\\shortcut_btn_link_select.jpg", text2 + "\\touched.jpg");
					}
				}
			}
		}

		private void readEventLogs()
		{
			// Windows writes event 1074 in the System log when a restart or shutdown is requested.
			string query2 = "*[System/EventID=1074]";
			EventLogReader eventLogReader = new EventLogReader(new EventLogQuery("System", PathType.LogName, query2));
			EventRecord eventRecord;
			while ((eventRecord = eventLogReader.ReadEvent()) != null)
			{
				bool hasValue = eventRecord.TimeCreated.HasValue;
				if (hasValue)
				{
					// Only records created within the last minute count, so earlier shutdowns
					// still in the log are ignored.
					bool flag = eventRecord.TimeCreated.Value.AddMinutes(1.0) > DateTime.Now;
					if (flag)
					{
						string text = eventRecord.ToXml();
						// The record's XML is searched case-insensitively; "restart" is tested
						// before "power off".
						bool flag2 = text.ToLower().Contains("restart");
						if (flag2)
						{
							this.device_B922.SwitchMode_Image(6);
							this.device_B922.OnRestart();
						}
						else
						{
							bool flag3 = text.ToLower().Contains("power off");
							if (flag3)
							{
								this.device_B922.SwitchMode_Image(6);
								this.device_B922.OnGotoS5();
							}
						}
					}
				}
			}
		}

		private void OnPowerChange(object s, PowerModeChangedEventArgs e)
		{
			switch (e.Mode)
			{
			case PowerModes.Resume:
				// Short pause after resume before the device is addressed again.
				Thread.Sleep(200);
				this.device_B922.OnLoading();
				this.device_B922.SetModeStatus(8, 1);
				this.device_B922.SetModeStatus(9, 1);
				// Each feature flag is 1 when that component's Version value is non-empty, and 0
				// otherwise.
				bool flag = C_Registry.GetKeyValue("\\Component\\User Scenario", "Version") != "";
				if (flag)
				{
					this.device_B922.Feature_UserScenario = 1;
				}
				else
				{
					this.device_B922.Feature_UserScenario = 0;
				}
				bool flag2 = C_Registry.GetKeyValue("\\Component\\Mystic Light", "Version") != "";
				if (flag2)
				{
					this.device_B922.Feature_MysticLight = 1;
				}
				else
				{
					this.device_B922.Feature_MysticLight = 0;
				}
				bool flag3 = C_Registry.GetKeyValue("\\Component\\Gaming Mode", "Version") != "";
				if (flag3)
				{
					this.device_B922.Feature_GmaingMode = 1;
				}
				else
				{
					this.device_B922.Feature_GmaingMode = 0;
				}
				this.device_B922.SetModeStatus(13, this.device_B922.Feature_UserScenario);
				this.device_B922.SetModeStatus(17, this.device_B922.Feature_MysticLight);
				this.device_B922.SetModeStatus(18, this.device_B922.Feature_GmaingMode);
				this.device_B922.SetModeStatus(19, this.device_B922.Feature_OsdControl);
				string text = "";
				try
				{
					for (int i = 0; i < 5; i++)
					{
						bool flag4 = C_Registry.IsKeyNameExist(C_Registry.B922_Path, "ShortcutPath" + (i + 1).ToString());
						if (flag4)
						{
							text = C_Registry.GetKeyValue(C_Registry.B922_Path, "ShortcutPath" + (i + 1).ToString());
							bool flag5 = text != "";
							if (flag5)
							{
								this.SetIcons(i + 1, text);
								this.device_B922.SetUserApp_B922(i + 1, text);
							}
						}
					}
				}
				catch
				{
				}
				this.ReSet_HWMonitor();
				this.CheckFestival();
				// Unlike the reconnect path, a missing Apply and a missing CurrentLCDPage are
				// tested separately, but both fall back to image 6.
				bool flag6 = !C_Registry.IsKeyNameExist(C_Registry.B922_Path, "Apply");
				if (flag6)
				{
					this.device_B922.SwitchMode_Image(6);
				}
				else
				{
					bool flag7 = this.CurrentFestival != "None" && C_Registry.GetKeyValue(C_Registry.B922_Path, "CurrentLCDPage") == "GifImg";
					if (flag7)
					{
						string filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Video_GIF_Image\\Festival", this.CurrentFestival + ".mp4");
						this.Set_SOLED_UploadGIF(filename, "Video", 0);
					}
					else
					{
						bool flag8 = !C_Registry.IsKeyNameExist(C_Registry.B922_Path, "CurrentLCDPage");
						if (flag8)
						{
							this.device_B922.SwitchMode_Image(6);
						}
						else
						{
							C_Registry.SetKeyValue(C_Registry.B922_Path, "Apply", 1, RegistryValueKind.DWord);
						}
					}
				}
				break;
			case PowerModes.Suspend:
				Thread.Sleep(200);
				// S3Display is compared as text: "False" sends OnGotoS3(false), and any other
				// value, including a missing one, sends true.
				bool flag9 = C_Registry.GetKeyValue(C_Registry.B922_Path, "S3Display") == "False";
				if (flag9)
				{
					this.device_B922.OnGotoS3(false);
				}
				else
				{
					this.device_B922.OnGotoS3(true);
				}
				break;
			// StatusChange only reports power supply changes, so the panel state is left as it
			// is.
			case PowerModes.StatusChange:
				break;
			}
		}

		private bool Set_SOLED_UploadGIF(string filename, string Type, int Direction)
		{
			bool flag = true;
			lock (this.MonitorLock)
			{
				try
				{
					// Joining the current thread with a timeout only pauses it 500 ms, while
					// MonitorLock is already held.
					Thread.CurrentThread.Join(500);
					string text = Type;
					string text2 = text;
					if (!(text2 == "Image"))
					{
						if (text2 == "Video")
						{
							flag = this.device_B922.OnLoading();
							Thread.CurrentThread.Join(200);
							flag &= this.device_B922.DeleteFileNode("M1-S7-O-R0.png");
							Thread.Sleep(1000);
							// The returned flag comes from UploadVideo combined with
							// SwitchMode_Image(7); the OnLoading and DeleteFileNode results are
							// replaced by this assignment.
							flag = this.device_B922.UploadVideo(filename, 0, 7);
							flag &= this.device_B922.SwitchMode_Image(7);
							Thread.CurrentThread.Join(200);
						}
					}
					else
					{
						flag = this.device_B922.OnLoading();
						Thread.CurrentThread.Join(200);
						flag = this.device_B922.UploadImage(filename, Direction, 7);
						// For images only the mode switch result is returned. A Type other than
						// "Image" or "Video" does nothing and returns true, and exceptions are
						// swallowed, returning the last value assigned.
						flag = this.device_B922.SwitchMode_Image(7);
						Thread.CurrentThread.Join(200);
					}
				}
				catch
				{
				}
			}
			return flag;
		}

		private string CheckFestival()
		{
			string text = "None";
			// Fixed festivals are looked up by a month-day key, so 25 December gives "1225".
			string key = DateTime.Today.Date.ToString("MMdd");
			bool flag = this.FestivalDate.ContainsKey(key);
			if (flag)
			{
				text = this.FestivalDate[key];
			}
			else
			{
				bool flag2 = RegionInfo.CurrentRegion.TwoLetterISORegionName == "CA";
				if (flag2)
				{
					// (Day − 1) / 7 + 1 is the weekday's ordinal in the month: day 8 gives 2, so
					// an October Monday on days 8 to 14 is the second Monday. Below, day 22 gives
					// 4, the fourth Thursday in November.
					bool flag3 = DateTime.Today.Date.Month == 10 && ((DateTime.Today.Day - 1) / 7 + 1 == 2 && DateTime.Today.Date.DayOfWeek == DayOfWeek.Monday);
					if (flag3)
					{
						text = "thanksgiving";
					}
				}
				else
				{
					bool flag4 = DateTime.Today.Date.Month == 11 && ((DateTime.Today.Day - 1) / 7 + 1 == 4 && DateTime.Today.Date.DayOfWeek == DayOfWeek.Thursday);
					if (flag4)
					{
						text = "thanksgiving";
					}
				}
			}
			// The result is also stored in CurrentFestival, which the connect and resume paths
			// read.
			this.CurrentFestival = text;
			return text;
		}

		private bool Set_OLED_ShowSDefImg(int index)
		{
			bool result = true;
			Thread.CurrentThread.Join(300);
			lock (this.MonitorLock)
			{
				try
				{
					int num = index;
					// Slider positions map to panel image modes: 0→2, 1→3, 2→0, 3→6; 4 and 5 pass
					// through unchanged.
					switch (num)
					{
					case 0:
						index = 2;
						break;
					case 1:
						index = 3;
						break;
					case 2:
						index = 0;
						break;
					case 3:
						index = 6;
						break;
					}
					result = this.device_B922.SwitchMode_Image(index);
					base.Dispatcher.Invoke(new Action(delegate()
					{
						this.TextBox_Result.AppendText(result.ToString() + "\n");
					}));
				}
				catch (Exception ex)
				{
					Exception ex2 = ex;
					base.Dispatcher.Invoke(new Action(delegate()
					{
						this.TextBox_Result.AppendText(ex2.ToString() + "\n");
					}));
				}
			}
			return result;
		}

		private void ReSet_HWMonitor()
		{
			// All 32 slots start at 0, so slots past the end of HM_list stay disabled.
			byte[] array = new byte[32];
			byte b = 0;
			int keyIntValue = C_Registry.GetKeyIntValue(C_Registry.B922_Path, "CurrentHWDesignIndex");
			C_Log.Print("-GET reg_Style");
			bool flag = keyIntValue > -1;
			if (flag)
			{
				switch (keyIntValue)
				{
				case 1:
					b = 3;
					break;
				case 2:
					b = 1;
					break;
				case 3:
					b = 2;
					break;
				default:
					if (keyIntValue == 4)
					{
						b = 4;
					}
					break;
				}
			}
			C_Log.Print("-reg_HW_CheckBox= " + b.ToString());
			// With no stored HM_list, all eleven slots are enabled and that default is also
			// written back to the registry.
			string text = "1|1|1|1|1|1|1|1|1|1|1";
			bool flag2 = !C_Registry.IsKeyNameExist(C_Registry.B922_Path, "HM_list");
			if (flag2)
			{
				C_Registry.SetKeyValue(C_Registry.B922_Path, "HM_list", "1|1|1|1|1|1|1|1|1|1|1", RegistryValueKind.String);
			}
			else
			{
				text = C_Registry.GetKeyValue(C_Registry.B922_Path, "HM_list");
			}
			C_Log.Print("-reg_HW_CheckBox= " + text.ToString());
			string[] array2 = text.Split(new char[]
			{
				'|'
			});
			for (int i = 0; i < array2.Length; i++)
			{
				array[i] = ((array2[i] == "1") ? b : (byte)0);
			}
			C_Log.Print("-ReSet_HWMonitor start");
			this.device_B922.SetDisplaySetting_HWMonitor(array);
			C_Log.Print("-ReSet_HWMonitor finish");
		}

		private Thread Thread_Monitor;

		public bool Sinit;

		internal Class_TouchPanel_B922 device_B922 = new Class_TouchPanel_B922();

		internal Monitor monitor = new Monitor();

		/// <summary>
		/// 0 when idle and 1 while an Apply request is being handled; it is changed only through
		/// Interlocked calls.
		/// </summary>
		private int Interlock_BRATETEC_Trident_X2_HMI;

		private object Lock_BRATETEC_Trident_X2_HMI = new object();

		/// <summary>
		/// Base folder for the media archives and their extracted folders, including the Festival
		/// videos.
		/// </summary>
		public string ImagePath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0";

		public string CurrentFestival = "None";

		/// <summary>
		/// Keys use the same "MMdd" format that CheckFestival builds from today's date.
		/// </summary>
		private Dictionary<string, string> FestivalDate = new Dictionary<string, string>
		{
			{
				"0401",
				"aprilfool"
			},
			{
				"1225",
				"christmas"
			},
			{
				"1031",
				"halloween"
			},
			{
				"0101",
				"newyear"
			},
			{
				"0214",
				"valentine"
			}
		};

		/// <summary>
		/// Rotation angles, each value in degrees as its name states.
		/// </summary>
		private enum Media_Direction
		{
			Degree_0 = 0,
			Degree_90 = 90,
			Degree_180 = 180,
			Degree_270 = 270
		}

		private int fanDirection;

		/// <summary>
		/// Held around every panel upload and image-mode switch in this class, so they never
		/// overlap.
		/// </summary>
		private object MonitorLock = new object();

		internal static bool bIsMonitorRun = true;

		/// <summary>
		/// Closed and restarted when the weather page is applied.
		/// </summary>
		private CSmartRGB smartRGB = new CSmartRGB();
	}
}
