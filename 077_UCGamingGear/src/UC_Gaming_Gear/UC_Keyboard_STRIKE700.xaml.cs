/*
 * Handles profile switching, profile files and key selection for the STRIKE 700 settings control.
 * Choosing a profile selects it on the keyboard object. The first time each of profiles 0–2 is
 * chosen, a worker thread pushes that profile's JSON to the hardware, then returns to the
 * dispatcher to redraw key state. Profiles are JSON files under the common application data
 * folder, one per profile index and machine name, seeded from Default_Profile.json when missing.
 * DownloadProfileFromDevice and CreateProfileJsonIfNotExists both produce the same 15-entry
 * DataGroups layout per key. The Init methods bind key lists to item controls, and the key click
 * handler tracks the selection through MappingLocation, SnapKeyLocation and the keystatus field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Newtonsoft.Json;

namespace UC_Gaming_Gear
{
	public partial class UC_Keyboard_STRIKE700 : UserControl
	{
		private void ComboBox_ProfileSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Selection changes made while a profile is being renamed are ignored, so editing the
			// combo box text never switches the device profile.
			if (!this._isRenamingProfile)
			{
				// SelectedIndex is -1 when the selection is cleared, for example while the item
				// list is rebuilt; nothing is sent to the device then.
				if (this.Profile_Combobox.SelectedIndex != -1)
				{
					this._currentProfileIndex = this.Profile_Combobox.SelectedIndex;
					this.Profile_Combobox.IsEditable = false;
					if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
					{
						DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
					}
					// The device is switched before any sync, so the later writes in
					// SyncJsonProfileToDevice go to the profile now active.
					DataCenter._MainWindow.Device_Keyboard_Strike700.SetProfile((byte)this.Profile_Combobox.SelectedIndex);
					DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile = (byte)this._currentProfileIndex;
					// The device I/O and file work run off the UI thread because
					// SyncJsonProfileToDevice sleeps between writes; UI changes go back through
					// the dispatcher.
					Task.Run(delegate()
					{
						try
						{
							// Each of profiles 0–2 has its own first-time flag, and
							// SyncJsonProfileToDevice clears it, so the JSON is pushed once per
							// profile for the life of the control. Any other index is never synced
							// here.
							switch (this._currentProfileIndex)
							{
							case 0:
								if (this._isFirstP_0)
								{
									this.SyncJsonProfileToDevice(this._currentProfileIndex);
								}
								break;
							case 1:
								if (this._isFirstP_1)
								{
									this.SyncJsonProfileToDevice(this._currentProfileIndex);
								}
								break;
							case 2:
								if (this._isFirstP_2)
								{
									this.SyncJsonProfileToDevice(this._currentProfileIndex);
								}
								break;
							}
							Application.Current.Dispatcher.BeginInvoke(new Action(delegate()
							{
								try
								{
									// Runs on the UI thread after any sync has finished, so the
									// key colours and the selected key's status reflect the
									// profile just written.
									this.InitAllKeysBackground();
									this.RestoreKeyStatusUI(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation);
								}
								finally
								{
									// Sits in finally so the loading image is hidden and the
									// switch is logged even if redrawing the keys throws.
									if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
									{
										DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Collapsed;
									}
									DataCenter._MainWindow.ProgramLogMessagePrint(string.Format("成功切換Profile{0}", this._currentProfileIndex + 1));
								}
							}), new object[0]);
						}
						catch (Exception ex)
						{
							// A failure inside the worker is only logged. Without the dispatched
							// call below, the loading image would stay visible.
							DataCenter._MainWindow.ErrorLogMessagePrint("【致命錯誤】Task 內部崩潰: " + ex.Message);
							DataCenter._MainWindow.ErrorLogMessagePrint("【錯誤追蹤】: " + ex.StackTrace);
							Application.Current.Dispatcher.BeginInvoke(new Action(delegate()
							{
								if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
								{
									DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Collapsed;
								}
							}), new object[0]);
						}
					});
				}
			}
		}

		private void Profile_Combobox_DropDownOpened(object sender, EventArgs e)
		{
			// Keeps the list closed during a rename so no other profile can be picked mid-edit,
			// matching the guard in ComboBox_ProfileSelectionChanged.
			if (this._isRenamingProfile)
			{
				this.Profile_Combobox.IsDropDownOpen = false;
			}
		}

		/// <summary>
		/// Reads every paged table of one device profile into a flat 4736-byte buffer, then writes
		/// it out as the per-machine JSON file. Each response is copied from its second byte, 64
		/// bytes per page. The regions and their start offsets are: key info at 0, mode at 2048,
		/// press at 2176, release at 2432, RT press at 2688, RT release at 2944, bottom deadzone at
		/// 3200, top deadzone at 3456, DKS depth at 3712, MT time at 3968, snap at 4096 and sliders
		/// at 4224, which ends exactly at 4736.
		/// </summary>
		private void DownloadProfileFromDevice(int currentProfileIndex)
		{
			byte[] buffer = new byte[4736];
			int offset = 0;
			// 4 layers × 8 pages × 64 bytes = 2048 bytes. Layer j therefore fills buffer[j*512 ..
			// j*512+511].
			for (byte layer = 0; layer < 4; layer += 1)
			{
				for (byte page = 0; page < 8; page += 1)
				{
					byte[] response;
					DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllKeyInfo((byte)currentProfileIndex, page, layer, out response);
					if (response != null && response.Length >= 65)
					{
						Array.Copy(response, 1, buffer, offset, 64);
					}
					// The offset advances even when a reply is missing or short, so later pages
					// keep their fixed positions and the skipped page stays zero.
					offset += 64;
				}
			}
			for (byte page = 0; page < 2; page += 1)
			{
				byte[] response;
				DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllMagnetic_Mode((byte)currentProfileIndex, page, out response);
				Array.Copy(response, 1, buffer, offset, 64);
				offset += 64;
			}
			for (byte page = 0; page < 4; page += 1)
			{
				byte[] response;
				DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllMagnetic_PressTrigger((byte)currentProfileIndex, page, out response);
				Array.Copy(response, 1, buffer, offset, 64);
				offset += 64;
			}
			for (byte page = 0; page < 4; page += 1)
			{
				byte[] response;
				DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllMagnetic_ReleaseTrigger((byte)currentProfileIndex, page, out response);
				Array.Copy(response, 1, buffer, offset, 64);
				offset += 64;
			}
			for (byte page = 0; page < 4; page += 1)
			{
				byte[] response;
				DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllMagnetic_RTPressTrigger((byte)currentProfileIndex, page, out response);
				Array.Copy(response, 1, buffer, offset, 64);
				offset += 64;
			}
			for (byte page = 0; page < 4; page += 1)
			{
				byte[] response;
				DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllMagnetic_RTReleaseTrigger((byte)currentProfileIndex, page, out response);
				Array.Copy(response, 1, buffer, offset, 64);
				offset += 64;
			}
			for (byte page = 0; page < 4; page += 1)
			{
				byte[] response;
				DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllMagnetic_ButtonDeadzone((byte)currentProfileIndex, page, out response);
				Array.Copy(response, 1, buffer, offset, 64);
				offset += 64;
			}
			for (byte page = 0; page < 4; page += 1)
			{
				byte[] response;
				DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllMagnetic_TopDeadzone((byte)currentProfileIndex, page, out response);
				Array.Copy(response, 1, buffer, offset, 64);
				offset += 64;
			}
			for (byte page = 0; page < 4; page += 1)
			{
				byte[] response;
				DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllMagnetic_DKSDeep((byte)currentProfileIndex, page, out response);
				Array.Copy(response, 1, buffer, offset, 64);
				offset += 64;
			}
			for (byte page = 0; page < 2; page += 1)
			{
				byte[] response;
				DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllMagnetic_MTPressTime((byte)currentProfileIndex, page, out response);
				Array.Copy(response, 1, buffer, offset, 64);
				offset += 64;
			}
			for (byte page = 0; page < 2; page += 1)
			{
				byte[] response;
				DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllMagnetic_SnapKey((byte)currentProfileIndex, page, out response);
				Array.Copy(response, 1, buffer, offset, 64);
				offset += 64;
			}
			for (byte page = 0; page < 8; page += 1)
			{
				byte[] response;
				DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllMagnetic_DKSSliderValue((byte)currentProfileIndex, page, out response);
				Array.Copy(response, 1, buffer, offset, 64);
				offset += 64;
			}
			try
			{
				// The name falls back to a single space when ProfileList is null or has no entry
				// for this index.
				string name = " ";
				if (this.ProfileList != null && currentProfileIndex < this.ProfileList.Count)
				{
					name = this.ProfileList[currentProfileIndex].Name;
				}
				KeyboardProfile keyboardProfile = new KeyboardProfile
				{
					ProfileID = currentProfileIndex,
					ProfileName = name,
					CreatedAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
					KeyCount = 68,
					Keys = new List<KeyUnit>()
				};
				for (int i = 0; i < 68; i++)
				{
					byte rawId = KeyMapping.RawIds[i];
					KeyUnit keyUnit = new KeyUnit
					{
						LocationID = i,
						KeyName = KeyMapping.KeyNames[i],
						HardwareID = string.Format("0x{0:X2}", rawId),
						DataGroups = new List<string>()
					};
					// DataGroups entries 0–3 hold the four key-info layers, read with width 4 from
					// each 512-byte layer block.
					for (int j = 0; j < 4; j++)
					{
						int srcOffset = j * 512;
						keyUnit.DataGroups.Add(this.GetHexFromBuffer(buffer, srcOffset, rawId, 4));
					}
					// The mode byte is read straight from the region at 2048, indexed by hardware
					// id. Any value above 121 counts as RT on. For example, 0x87 = 135 gives true,
					// while 0x07 gives false.
					byte modeByte = buffer[2048 + rawId];
					keyUnit.RTToggle = (modeByte > 121);
					// The width argument follows the region size: 256-byte regions (four pages)
					// use width 2, and 128-byte regions (two pages) use width 1. The list order
					// here, with the snap target at index 13, is the order SyncJsonProfileToDevice
					// and CreateProfileJsonIfNotExists rely on.
					keyUnit.DataGroups.Add(this.GetHexFromBuffer(buffer, 2048, rawId, 1));
					keyUnit.DataGroups.Add(this.GetHexFromBuffer(buffer, 2176, rawId, 2));
					keyUnit.DataGroups.Add(this.GetHexFromBuffer(buffer, 2432, rawId, 2));
					keyUnit.DataGroups.Add(this.GetHexFromBuffer(buffer, 2688, rawId, 2));
					keyUnit.DataGroups.Add(this.GetHexFromBuffer(buffer, 2944, rawId, 2));
					keyUnit.DataGroups.Add(this.GetHexFromBuffer(buffer, 3200, rawId, 2));
					keyUnit.DataGroups.Add(this.GetHexFromBuffer(buffer, 3456, rawId, 2));
					keyUnit.DataGroups.Add(this.GetHexFromBuffer(buffer, 3712, rawId, 2));
					keyUnit.DataGroups.Add(this.GetHexFromBuffer(buffer, 3968, rawId, 1));
					keyUnit.DataGroups.Add(this.GetHexFromBuffer(buffer, 4096, rawId, 1));
					byte[] sliderValues = new byte[4];
					// The slider region is four 128-byte blocks, one byte per hardware id in each.
					// For rawId 0x15 = 21, the indices read are 4245, 4373, 4501 and 4629.
					for (int k = 0; k < 4; k++)
					{
						int index = 4224 + k * 128 + (int)rawId;
						if (index < buffer.Length)
						{
							sliderValues[k] = buffer[index];
						}
					}
					keyUnit.DataGroups.Add(BitConverter.ToString(sliderValues).Replace("-", " "));
					// The status string is derived from the groups just built. It is what
					// SyncJsonProfileToDevice later filters on, for example "SnapKey".
					keyUnit.KeyStatus = this.IdentifyKeyStatus(keyUnit.DataGroups, rawId);
					keyboardProfile.Keys.Add(keyUnit);
				}
				string contents = JsonConvert.SerializeObject(keyboardProfile, Formatting.Indented);
				string profileJsonPath = this.GetProfileJsonPath(currentProfileIndex);
				File.WriteAllText(profileJsonPath, contents);
			}
			catch (Exception ex)
			{
				// Only the JSON building and file write are covered by this catch. A failure in
				// the device reads above propagates to the caller.
				DataCenter._MainWindow.ProgramLogMessagePrint("存檔錯誤: " + ex.Message);
			}
		}

		/// <summary>
		/// Pushes a stored JSON profile to the hardware. If this machine's file does not exist, it
		/// is first created from Default_Profile.json. The steps run in a fixed order: key
		/// mappings, a 250 ms pause, snap-key pairs one by one, another pause, then the magnetic
		/// settings.
		/// </summary>
		private void SyncJsonProfileToDevice(int targetIndex)
		{
			byte profileIndex = (byte)targetIndex;
			this.GetComputerUID();
			string profileJsonPath = this.GetProfileJsonPath(targetIndex);
			string path = Path.Combine(this.ProfileFolder, "Default_Profile.json");
			// This clears the first-time flag of the currently selected profile, which
			// ComboBox_ProfileSelectionChanged set to targetIndex just before calling. The flag is
			// cleared before the sync, so a failed sync is not retried on the next switch.
			switch (this._currentProfileIndex)
			{
			case 0:
				if (this._isFirstP_0)
				{
					this._isFirstP_0 = false;
				}
				break;
			case 1:
				if (this._isFirstP_1)
				{
					this._isFirstP_1 = false;
				}
				break;
			case 2:
				if (this._isFirstP_2)
				{
					this._isFirstP_2 = false;
				}
				break;
			}
			// A missing per-machine file is seeded from the default template, with its ID set to
			// the target index and a blank name. If the template cannot be read or written, the
			// method returns without touching the device.
			if (!File.Exists(profileJsonPath))
			{
				try
				{
					string contents = File.ReadAllText(path);
					KeyboardProfile keyboardProfile = JsonConvert.DeserializeObject<KeyboardProfile>(contents);
					if (keyboardProfile != null)
					{
						keyboardProfile.ProfileID = targetIndex;
						keyboardProfile.ProfileName = " ";
						string contents2 = JsonConvert.SerializeObject(keyboardProfile, Formatting.Indented);
						File.WriteAllText(profileJsonPath, contents2);
						DataCenter._MainWindow.ProgramLogMessagePrint(string.Format("發現缺失 Profile_{0}.json，已自動使用 Default_Profile 建立！", targetIndex));
					}
				}
				catch
				{
					return;
				}
			}
			try
			{
				string json = File.ReadAllText(profileJsonPath);
				// The same JSON is deserialized into two separate objects. The one passed to
				// RestoreSnapToDefault is a different instance from the one read afterwards for
				// snap keys and magnetic settings.
				KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(json);
				KeyboardProfile importedProfile = JsonConvert.DeserializeObject<KeyboardProfile>(json);
				KeyboardProfile defaultProfile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(path));
				if (!(importedProfile == null || defaultProfile == null || profile == null))
				{
					this.RestoreSnapToDefault(profile, defaultProfile);
					this.MappingToProfile(profileIndex, profile, importedProfile);
					Thread.Sleep(250);
					List<KeyUnit> snapKeys = (from k in importedProfile.Keys
					where k.KeyStatus == "SnapKey"
					select k).ToList<KeyUnit>();
					if (snapKeys.Count > 0)
					{
						for (int i = 0; i < snapKeys.Count; i++)
						{
							KeyUnit keyUnit = snapKeys[i];
							// HardwareID is stored as text such as "0x15". Convert.ToByte with
							// base 16 accepts the 0x prefix, so "0x15" gives 21.
							byte index = Convert.ToByte(keyUnit.HardwareID, 16);
							byte target = byte.MaxValue;
							// Profiles with 13 or fewer groups have no snap target, so 0xFF is
							// sent. This is the same value the generated templates store as "FF".
							if (keyUnit.DataGroups.Count > 13)
							{
								target = this.HexStringToByteArray(keyUnit.DataGroups[13])[0];
							}
							// Only the last pair is flagged with 1, so the device can tell when
							// the batch of snap-key writes is complete. The 30 ms pause spaces out
							// consecutive writes.
							byte isLast = (byte)((i == snapKeys.Count - 1) ? 1 : 0);
							DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapKey(index, target, isLast);
							Thread.Sleep(30);
						}
						Thread.Sleep(250);
					}
					this.ApplyImportedMagneticSettings(importedProfile);
					DataCenter._MainWindow.ProgramLogMessagePrint(string.Format("Profile {0} 同步硬體成功", targetIndex + 1));
				}
			}
			catch (Exception ex)
			{
				DataCenter._MainWindow.ErrorLogMessagePrint("同步硬體失敗: " + ex.Message);
			}
		}

		private void EnsureEssentialProfilesExist()
		{
			// All profile files live in one fixed folder under the machine-wide application data
			// path. The folder is created on first use.
			this.ProfileFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PELRAVEL", "PELRAVEL Center", "Gaming Gear", "STRIKE 700 WIRELESS HE");
			if (!Directory.Exists(this.ProfileFolder))
			{
				Directory.CreateDirectory(this.ProfileFolder);
			}
			// Each template is written only when its file is absent, so edited copies are kept
			// across runs.
			this.CreateProfileJsonIfNotExists("Default_Profile.json", "Default Profile", "Default");
			this.CreateProfileJsonIfNotExists("FPS.json", "FPS", "FPS");
			this.CreateProfileJsonIfNotExists("Rhythm Game.json", "Rhythm Game", "Rhythm");
		}

		/// <summary>
		/// Builds a 68-key template for mode "Default", "FPS" or "Rhythm" and saves it as fileName.
		/// Any other mode string gets the Default values. Each key gets 15 DataGroups in the same
		/// order DownloadProfileFromDevice writes. Failures are logged and leave no file.
		/// </summary>
		private void CreateProfileJsonIfNotExists(string fileName, string profileName, string mode)
		{
			string filePath = Path.Combine(this.ProfileFolder, fileName);
			if (!File.Exists(filePath))
			{
				try
				{
					KeyboardProfile keyboardProfile = new KeyboardProfile
					{
						ProfileID = 0,
						ProfileName = profileName,
						CreatedAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
						KeyCount = 68,
						Keys = new List<KeyUnit>()
					};
					for (int i = 0; i < 68; i++)
					{
						byte rawId = KeyMapping.RawIds[i];
						// In FPS and Rhythm modes every key starts with RT on. The lists below
						// only change the trigger values, and the snap pairs, for the keys they
						// name.
						bool rtToggle = mode == "FPS" || mode == "Rhythm";
						string pressTrigger = "D0 07";
						string releaseTrigger = "D0 07";
						string rtPressTrigger = "2C 01";
						string rtReleaseTrigger = "2C 01";
						string bottomDeadzone = "2C 01";
						string topDeadzone = "00 00";
						string dksDepth = "BC 02";
						string snapTarget = "FF";
						string keyStatus = "Default";
						if (mode == "FPS")
						{
							byte[] fastKeys = new byte[]
							{
								8,
								20,
								28,
								22,
								5,
								41
							};
							byte[] movementKeys = new byte[]
							{
								14,
								9,
								15,
								21,
								4
							};
							if (fastKeys.Contains(rawId))
							{
								rtToggle = true;
								pressTrigger = "64 00";
								releaseTrigger = "64 00";
								rtPressTrigger = "64 00";
								rtReleaseTrigger = "64 00";
							}
							else if (movementKeys.Contains(rawId))
							{
								rtToggle = true;
								pressTrigger = "C8 00";
								releaseTrigger = "C8 00";
								rtPressTrigger = "C8 00";
								rtReleaseTrigger = "C8 00";
							}
							// These four branches form two mutual pairs, with each key's snap
							// target being the other's hardware id: 0x09 ↔ 0x15 and 0x0E ↔ 0x0F.
							if (rawId == 9)
							{
								snapTarget = "15";
								keyStatus = "SnapKey";
							}
							else if (rawId == 21)
							{
								snapTarget = "09";
								keyStatus = "SnapKey";
							}
							else if (rawId == 14)
							{
								snapTarget = "0F";
								keyStatus = "SnapKey";
							}
							else if (rawId == 15)
							{
								snapTarget = "0E";
								keyStatus = "SnapKey";
							}
						}
						else if (mode == "Rhythm")
						{
							byte[] rhythmKeys = new byte[]
							{
								8,
								14,
								20,
								43,
								49,
								55,
								41,
								89,
								3
							};
							if (rhythmKeys.Contains(rawId))
							{
								rtToggle = true;
								pressTrigger = "64 00";
								releaseTrigger = "64 00";
								rtPressTrigger = "64 00";
								rtReleaseTrigger = "64 00";
							}
						}
						// The mode byte sets its high bit when RT is on and its low bits for snap
						// keys. This gives 0x00, 0x80, 0x07 or 0x87. Download reads RT back as
						// mode > 121, so 0x80 and 0x87 round-trip as true.
						string modeByte = "00";
						if (keyStatus == "SnapKey")
						{
							modeByte = (rtToggle ? "87" : "07");
						}
						else
						{
							modeByte = (rtToggle ? "80" : "00");
						}
						KeyUnit keyUnit = new KeyUnit
						{
							LocationID = i,
							KeyName = KeyMapping.KeyNames[i],
							HardwareID = string.Format("0x{0:X2}", rawId),
							RTToggle = rtToggle,
							KeyStatus = keyStatus,
							DataGroups = new List<string>()
						};
						// Hardware ids 71 and 65 get fixed first-layer sequences. Every other key
						// gets Defaultmap(rawId) in its third byte. For example, a result of 0x04
						// is written as "00 00 04 00".
						if (rawId == 71)
						{
							keyUnit.DataGroups.Add("0A 18 00 00");
						}
						else if (rawId == 65)
						{
							keyUnit.DataGroups.Add("0A 01 00 00");
						}
						else
						{
							keyUnit.DataGroups.Add(string.Format("00 00 {0:X2} 00", this.Defaultmap(rawId)));
						}
						keyUnit.DataGroups.Add("00 00 00 00");
						keyUnit.DataGroups.Add("00 00 00 00");
						keyUnit.DataGroups.Add("00 00 00 00");
						keyUnit.DataGroups.Add(modeByte);
						keyUnit.DataGroups.Add(pressTrigger);
						keyUnit.DataGroups.Add(releaseTrigger);
						keyUnit.DataGroups.Add(rtPressTrigger);
						keyUnit.DataGroups.Add(rtReleaseTrigger);
						keyUnit.DataGroups.Add(bottomDeadzone);
						keyUnit.DataGroups.Add(topDeadzone);
						keyUnit.DataGroups.Add(dksDepth);
						// Index 12 is written as "00" and the snap target goes at index 13, which
						// is where SyncJsonProfileToDevice reads it.
						keyUnit.DataGroups.Add("00");
						keyUnit.DataGroups.Add(snapTarget);
						keyUnit.DataGroups.Add("00 00 00 00");
						keyboardProfile.Keys.Add(keyUnit);
					}
					string contents = JsonConvert.SerializeObject(keyboardProfile, Formatting.Indented);
					File.WriteAllText(filePath, contents);
					DataCenter._MainWindow.ProgramLogMessagePrint("建 " + mode + ".json 成功");
				}
				catch (Exception ex)
				{
					DataCenter._MainWindow.ProgramLogMessagePrint("建 " + mode + ".json 失敗：" + ex.Message);
				}
			}
		}

		private string GetComputerUID()
		{
			try
			{
				// The machine name is made usable in a file name by replacing each character Path
				// rejects with '_'. If that throws, the fixed name "DefaultPC" is used instead.
				string machineName = Environment.MachineName;
				char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
				foreach (char oldChar in invalidFileNameChars)
				{
					machineName = machineName.Replace(oldChar, '_');
				}
				return machineName;
			}
			catch
			{
				return "DefaultPC";
			}
		}

		private string GetProfileJsonPath(int profileIndex)
		{
			string computerUID = this.GetComputerUID();
			// Profile files are per index and per machine. For example, index 2 on a machine named
			// "A/B" gives Profile_2_A_B.json, so machines sharing the folder keep separate files.
			return Path.Combine(this.ProfileFolder, string.Format("Profile_{0}_{1}.json", profileIndex, computerUID));
		}

		private void InitMappingButtons()
		{
			List<KeyItemData> list = new List<KeyItemData>();
			for (int i = 0; i < 68; i++)
			{
				list.Add(new KeyItemData
				{
					X = KeyMapping.KeyXPositions[i],
					Y = KeyMapping.KeyYPositions[i],
					Width = KeyMapping.KeyWidths[i],
					Height = KeyMapping.KeyHeights[i],
					KeyName = KeyMapping.KeyNames[i],
					RawId = KeyMapping.RawIds[i]
				});
			}
			// All three key panels share the same list and the same KeyItemData objects, built in
			// KeyMapping order for 68 keys.
			this.Group_Button_KeyMapping.ItemsSource = list;
			this.Group_Button_Magnetic.ItemsSource = list;
			this.Group_Button_Test.ItemsSource = list;
		}

		private void InitFunctionKeyButtons()
		{
			List<FunctionKeyItem> allItems = new List<FunctionKeyItem>();
			// Light mode uses the plain icon names and dark mode adds "_d". The cache key includes
			// the suffix, so each theme's image is loaded once and then reused.
			string suffix = this._isLightMode ? "" : "_d";
			for (int i = 0; i < FunctionKeyMapping.KeyNames.Length; i++)
			{
				string imageName = FunctionKeyMapping.IconNames[i] + suffix + ".png";
				if (!this._strike700Images.ContainsKey(imageName))
				{
					this._strike700Images[imageName] = this.LoadImageFromAPI("Keyboard\\Strike700\\" + imageName);
				}
				allItems.Add(new FunctionKeyItem
				{
					KeyName = FunctionKeyMapping.KeyNames[i],
					IconPath = this._strike700Images[imageName],
					RawTag = FunctionKeyMapping.RawTags[i]
				});
			}
			string[] mouseNames = new string[]
			{
				"T_String_ButtonR",
				"T_String_ButtonL",
				"T_String_ButtonM",
				"T_String_ScrollUp",
				"T_String_ScrollDown",
				"T_String_STRIKE700_FunctionMapping_NextPage",
				"T_String_STRIKE700_FunctionMapping_PreviousPage"
			};
			// Items whose name is in the mouse list go to the mouse panel, and all remaining items
			// go to the normal panel.
			List<FunctionKeyItem> mouseItems = (from k in allItems
			where mouseNames.Contains(k.KeyName)
			select k).ToList<FunctionKeyItem>();
			List<FunctionKeyItem> normalItems = allItems.Except(mouseItems).ToList<FunctionKeyItem>();
			this.FunctionKeys_Normal_ItemsControl.ItemsSource = normalItems;
			this.FunctionKeys_Mouse_ItemsControl.ItemsSource = mouseItems;
		}

		private void InitComboKeyButtons()
		{
			List<ComboKeyItem> comboKeys = new List<ComboKeyItem>();
			for (int i = 0; i < ComboKeyMapping.RawIds.Length; i++)
			{
				// Only indices present in both arrays are used, so a shorter name array drops the
				// extra ids.
				if (i < ComboKeyMapping.KeyNames.Length)
				{
					comboKeys.Add(new ComboKeyItem
					{
						KeyName = ComboKeyMapping.KeyNames[i],
						RawId = ComboKeyMapping.RawIds[i]
					});
				}
			}
			// The first 47 entries go to the basic panel and the rest to the extended panel. The
			// DKS, MT and TGL panels get the same split with their own copies of the items, so no
			// item object is shared between tabs.
			this.ComboKeys_Basic_ItemsControl.ItemsSource = comboKeys.Take(47).ToList<ComboKeyItem>();
			this.ComboKeys_Extended_ItemsControl.ItemsSource = comboKeys.Skip(47).ToList<ComboKeyItem>();
			List<ComboKeyItem> dksKeys = (from k in comboKeys
			select new ComboKeyItem
			{
				KeyName = k.KeyName,
				RawId = k.RawId
			}).ToList<ComboKeyItem>();
			this.DKSKeys_Basic_ItemsControl.ItemsSource = dksKeys.Take(47).ToList<ComboKeyItem>();
			this.DKSKeys_Extended_ItemsControl.ItemsSource = dksKeys.Skip(47).ToList<ComboKeyItem>();
			List<ComboKeyItem> mtKeys = (from k in comboKeys
			select new ComboKeyItem
			{
				KeyName = k.KeyName,
				RawId = k.RawId
			}).ToList<ComboKeyItem>();
			this.MTKeys_Basic_ItemsControl.ItemsSource = mtKeys.Take(47).ToList<ComboKeyItem>();
			this.MTKeys_Extended_ItemsControl.ItemsSource = mtKeys.Skip(47).ToList<ComboKeyItem>();
			List<ComboKeyItem> tglKeys = (from k in comboKeys
			select new ComboKeyItem
			{
				KeyName = k.KeyName,
				RawId = k.RawId
			}).ToList<ComboKeyItem>();
			this.TGLKeys_Basic_ItemsControl.ItemsSource = tglKeys.Take(47).ToList<ComboKeyItem>();
			this.TGLKeys_Extended_ItemsControl.ItemsSource = tglKeys.Skip(47).ToList<ComboKeyItem>();
		}

		private void InitSnapKeyButtons()
		{
			List<SnapKeyItem> list = new List<SnapKeyItem>();
			for (int i = 0; i < SnapKeyMapping.KeyNames.Length; i++)
			{
				list.Add(new SnapKeyItem
				{
					KeyName = SnapKeyMapping.KeyNames[i],
					RawTag = SnapKeyMapping.RawTags[i]
				});
			}
			// Snap keys split at 46 rather than the 47 used for the combo key panels.
			List<SnapKeyItem> basicItems = list.Take(46).ToList<SnapKeyItem>();
			List<SnapKeyItem> extendedItems = list.Skip(46).ToList<SnapKeyItem>();
			this.SnapKeys_Basic_ItemsControl.ItemsSource = basicItems;
			this.SnapKeys_Extended_ItemsControl.ItemsSource = extendedItems;
		}

		private void RadioButton_KeyboardButton_Click(object sender, RoutedEventArgs e)
		{
			RadioButton radioButton = sender as RadioButton;
			if (!(radioButton == null || radioButton.Tag == null))
			{
				byte mappingLocation = DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation;
				// The Tag is unboxed directly as a byte hardware location.
				byte location = (byte)radioButton.Tag;
				// The first key click reveals the mapping and selected-key panels and hides the
				// placeholder image, once only.
				if (this._isFirstMapping)
				{
					this.Button_MappingButtons.Visibility = Visibility.Visible;
					this.img_key.Visibility = Visibility.Collapsed;
					this._isFirstMapping = false;
					this.Group_SelectedKey.Visibility = Visibility.Visible;
					this.Btn_Key_Selected.Visibility = Visibility.Visible;
				}
				// This handles clicking the key that is currently set as the snap partner while
				// snap settings are open. The two keys swap roles: the previously selected key
				// becomes the partner, and the clicked key becomes the selection.
				if (this.Group_Snap_Settings.Visibility == Visibility.Visible && this.keystatus != "SnapKey" && location == DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation)
				{
					this.RestoreKeyStatusUI(location);
					DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation = mappingLocation;
					string tagA = string.Format("0x{0:X2}", mappingLocation);
					string tagB = string.Format("0x{0:X2}", location);
					// The item containers are toggle buttons, so the old selection's tag is
					// checked and its name shown on Btn_Key2, and the clicked key's tag is
					// unchecked. Items without a generated container are skipped.
					Action<ItemsControl> SwapCheckUI = delegate(ItemsControl ic)
					{
						if (ic != null)
						{
							foreach (object obj in ic.Items)
							{
								SnapKeyItem snapKeyItem = (SnapKeyItem)obj;
								ContentPresenter contentPresenter = ic.ItemContainerGenerator.ContainerFromItem(snapKeyItem) as ContentPresenter;
								if (contentPresenter != null)
								{
									ToggleButton toggleButton = VisualTreeHelper.GetChild(contentPresenter, 0) as ToggleButton;
									if (toggleButton != null)
									{
										if (snapKeyItem.RawTag.Equals(tagA, System.StringComparison.OrdinalIgnoreCase))
										{
											toggleButton.IsChecked = true;
											if (this.Btn_Key2 != null)
											{
												this.Btn_Key2.Content = snapKeyItem.KeyName;
											}
										}
										else if (snapKeyItem.RawTag.Equals(tagB, System.StringComparison.OrdinalIgnoreCase))
										{
											toggleButton.IsChecked = false;
										}
									}
								}
							}
						}
					};
					SwapCheckUI(this.SnapKeys_Basic_ItemsControl);
					SwapCheckUI(this.SnapKeys_Extended_ItemsControl);
					// If the new partner key already has a non-Default status, the virtual
					// keyboards are cleared and mapping is disabled for it.
					if (this.GetKeyStatusFromProfile(mappingLocation) != "Default")
					{
						this.ClearAllVirtualKeyboardsUI();
						this.Btn_Key2.Content = (string)base.FindResource("T_String_STRIKE700_Mapping_Assign");
						this.SetKeyMapping.IsEnabled = false;
					}
					else
					{
						this.SetKeyMapping.IsEnabled = true;
					}
					DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation = location;
					KeyItemData selectedKey = radioButton.DataContext as KeyItemData;
					if (selectedKey != null)
					{
						this.Btn_Key.Content = selectedKey.KeyName;
						this.Btn_Key1.Content = selectedKey.KeyName;
					}
					// The swap path returns early, before RestoreKeyStatusUI and the keystatus
					// refresh below.
					return;
				}
				DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation = location;
				KeyItemData keyItemData = radioButton.DataContext as KeyItemData;
				if (keyItemData != null)
				{
					this.Btn_Key.Content = keyItemData.KeyName;
					this.Btn_Key1.Content = keyItemData.KeyName;
				}
				this.RestoreKeyStatusUI(location);
				// At this point keystatus still holds the previously selected key's status, so
				// this branch runs when leaving a snap key as well as when the mapping panel is
				// shown or a snap change is pending.
				if (this.Button_MappingButtons.Visibility == Visibility.Visible || this.keystatus == "SnapKey" || this._isSnapChange)
				{
					this._isSnapChange = false;
					this.keystatus = this.GetKeyStatusFromProfile(location);
					this.ClearAllVirtualKeyboardsUI();
					this.LoadSnapDataToUI();
					// If neither the mapping buttons nor the snap panel is visible, the view
					// returns to key mapping, the snap-key tab is selected, and a hint popup is
					// shown. The method then returns with keystatus already updated.
					if (this.Button_MappingButtons.Visibility == Visibility.Collapsed && this.Group_Snap_Settings.Visibility == Visibility.Collapsed)
					{
						this.Button_Click__KeyMapping_Back(null, null);
						this.Button_Snapkey.IsChecked = true;
						DataCenter._MainWindow._content.Text = (this.TryFindResource("T_String_STRIKE700_Mapping_SnapKey_WrongMappingHint") as string);
						DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
						return;
					}
				}
				this.keystatus = this.GetKeyStatusFromProfile(location);
			}
		}
	}
}
