/*
 * Decides which skins this machine qualifies for by matching a JSON skin definition against the
 * market code, graphics cards, monitors and HID hardware IDs, and keeps a per-user registry record
 * of devices already seen. Init loads the stored device lists and the definition file.
 * ExternalOverride can optionally remap skin IDs for given hardware IDs. Parse walks every
 * definition item to fill DataCenter.PlatformInfo.Skin_SupportID and to note newly seen devices.
 * It then starts VerifySkinInfo on a background task, which checks skin files by SHA1, fetches and
 * unpacks packages when needed, shows a one-time prompt for a new skin and writes changed lists
 * back. All state is static, so Init must run before Parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CS_CommonAPI;
using System.IO;
using PELRAVEL.CentralServer;
using Newtonsoft.Json.Linq;
using Microsoft.Win32;
using System.IO.Compression;
using System.Windows;
using NB_Support;

namespace PELRAVEL.CentralServer
{
    static class EX_SkinEngine
    {
        /// <summary>
        /// Per-user registry lists, loaded in Init and never null after it: prompted skin IDs, then
        /// the markets, graphics hardware IDs, monitor IDs and USB hardware IDs already recorded.
        /// Parse appends to them, and WriteDeviceInfo writes back only the lists whose IsChanged_
        /// flag is set.
        /// </summary>
        static List<string> _ArrSkinID = null;
        static List<string> _ArrMKT = null;
        static List<string> _ArrGraphics = null;
        static List<string> _ArrMonitor = null;
        static List<string> _ArrUSB = null;
        static Class_SkinDefine _SkinDefine = null;

        /// <summary>
        /// Set by Parse or Transfer_USBData whenever a device is recorded for the first time. It is
        /// reset at the start of each Parse and decides whether the UpdateDate timestamp is
        /// written.
        /// </summary>
        static bool IsUpdated = false;

        /// <summary>
        /// 每個 ItemDefine 允許的 LangID（null 或空陣列為不限）
        /// </summary>
        static List<uint[]> _ArrItemAllowLangID = null;

        /// <summary>
        /// Dirty flags, one per registry list. They are only ever set to true, so after one change
        /// the list is rewritten on every later WriteDeviceInfo.
        /// </summary>
        static bool IsChanged_SkinID = false;
        static bool IsChanged_MKT = false;
        static bool IsChanged_Graphics = false;
        static bool IsChanged_Monitor = false;
        static bool IsChanged_USB = false;

        /// <summary>
        /// Skin and device that VerifySkinInfo announces. They are assigned only while
        /// DataCenter.PlatformInfo.Skin_NewID is still 0, so within one Parse each newly recorded
        /// device overwrites them and the last one found wins.
        /// </summary>
        static int Skin_NewID = 0;
        static string Skin_NewDevice = "";

        /// <summary>
        /// Hardware ID to skin ID overrides filled by ExternalOverride. Transfer_USBData uses them
        /// in place of the definition's skin ID.
        /// </summary>
        static Dictionary<string, int> Dict_Skin_GearFeedBack = new Dictionary<string, int>();

        /// <summary>
        /// Must run before Parse. Parse dereferences the lists, Skin_SupportID and _SkinDefine set
        /// up here.
        /// </summary>
        internal static void Init()
        {
            var Item00 = C_Registry.GetExternKeyMultiValue(@"SOFTWARE\WOW6432Node\PELRAVEL\DeviceInfo\" + DataCenter.PlatformInfo.CurUserSID, "SkinID");
            // A missing registry value yields an empty list, so later Contains and Add calls need
            // no null checks.
            _ArrSkinID = (Item00 == null) ? new List<string>() : Item00.ToList();

            var Item01 = C_Registry.GetExternKeyMultiValue(@"SOFTWARE\WOW6432Node\PELRAVEL\DeviceInfo\" + DataCenter.PlatformInfo.CurUserSID, "MKT");
            _ArrMKT = (Item01 == null) ? new List<string>() : Item01.ToList();

            var Item02 = C_Registry.GetExternKeyMultiValue(@"SOFTWARE\WOW6432Node\PELRAVEL\DeviceInfo\" + DataCenter.PlatformInfo.CurUserSID, "Graphics");
            _ArrGraphics = (Item02 == null) ? new List<string>() : Item02.ToList();

            var Item03 = C_Registry.GetExternKeyMultiValue(@"SOFTWARE\WOW6432Node\PELRAVEL\DeviceInfo\" + DataCenter.PlatformInfo.CurUserSID, "Monitor");
            _ArrMonitor = (Item03 == null) ? new List<string>() : Item03.ToList();

            var Item04 = C_Registry.GetExternKeyMultiValue(@"SOFTWARE\WOW6432Node\PELRAVEL\DeviceInfo\" + DataCenter.PlatformInfo.CurUserSID, "USB");
            _ArrUSB = (Item04 == null) ? new List<string>() : Item04.ToList();


            // Resets the shared skin results. Skin_NewID of 0 means no new skin has been announced
            // yet, which Parse tests before picking a candidate.
            DataCenter.PlatformInfo.Skin_SupportID = new List<int>();
            DataCenter.PlatformInfo.Skin_NewID = 0;
            DataCenter.PlatformInfo.Skin_NewDevice = "";

            string SkinDefine = C_File.GetFileContent(DataCenter.PlatformInfo.Path_Root + @"Data\SkinDefineV1.dat");
            if (!String.IsNullOrWhiteSpace(SkinDefine))
            {
                // If deserialization yields null, the log line at the end reports it and Parse
                // does nothing.
                _SkinDefine = EX_JSON.JSONDeSerializer<Class_SkinDefine>(SkinDefine);
                try
                {
                    _ArrItemAllowLangID = null;
                    // Reads the raw JSON a second time to pick up AllowLangID for each DefineItem
                    // in order. Parse pairs list entry i with ArrItem[i] by index. An item without
                    // AllowLangID adds null, so the positions still line up.
                    JObject root = JObject.Parse(SkinDefine);
                    if (root["DefineItem"] is JArray arrItem)
                    {
                        _ArrItemAllowLangID = new List<uint[]>();
                        foreach (var item in arrItem)
                        {
                            var allowLangToken = item["AllowLangID"];
                            _ArrItemAllowLangID.Add(allowLangToken?.ToObject<uint[]>());
                        }
                    }
                }
                catch
                {
                    // 解析失敗則不啟用 LangID 過濾，其餘規則照常運作
                }
            }

            if (_SkinDefine == null) C_Log.Print("Skin define data is incorrect.");
        }

        /// <summary>
        /// StrData is a '|'-separated list of "skinID,hardwareID" pairs. For example
        /// "12,VID_1234|7,VID_ABCD" maps VID_1234 to 12 and VID_ABCD to 7. Earlier overrides are
        /// always cleared first. A block without exactly one comma is skipped, and for a repeated
        /// hardware ID the first pair wins. A non-numeric skin ID throws inside the try, so pairs
        /// before it remain and later ones are dropped. A null StrData leaves the dictionary empty.
        /// </summary>
        internal static void ExternalOverride(string StrData)
        {
            lock(Dict_Skin_GearFeedBack){
				try
				{
					Dict_Skin_GearFeedBack.Clear();
					string[] arrGFblock = StrData.Split(new char[] { '|' });
					foreach (string strblock in arrGFblock)
					{  
						string[] strKeyValue = strblock.Split(new char[] { ',' }); 
						if (strKeyValue.Length == 2)
						{ 
							if (!Dict_Skin_GearFeedBack.ContainsKey(strKeyValue[1]))
							{
								Dict_Skin_GearFeedBack.Add(strKeyValue[1], Convert.ToInt32(strKeyValue[0]));
								C_Log.Print("Skin define data device: " + strKeyValue[1] + " override " + strKeyValue[0] + ".");
							}
						}
					}
				}
				catch(Exception ex)
				{
					C_Log.Print("Skin define data external override error: " + ex.Message);
				}
			}
        }

        /// <summary>
        /// Runs only once DataCenter.IsPassReboot is set. Each pass rebuilds Skin_SupportID from
        /// scratch. Definition items are checked in order, and every item can add skin IDs through
        /// several hardware categories. Devices not seen before are added to the registry lists and
        /// flagged for writing.
        /// </summary>
        internal static void Parse()
        {
            if (!DataCenter.IsPassReboot) return;
            DataCenter.PlatformInfo.Skin_SupportID.Clear();
            if (_SkinDefine != null)
            {
                C_Log.Print("Start parse skin support status.");

                if (_SkinDefine != null && _SkinDefine.ArrItem != null)
                {
                    IsUpdated = false;

                    // An OS_LCID of 0 is treated as 1033, so the language filter below still has a
                    // value to test.
                    uint skinOsLangId = DataCenter.PlatformInfo.OS_LCID == 0 ? 1033u : DataCenter.PlatformInfo.OS_LCID;

                    for (int i = 0; i < _SkinDefine.ArrItem.Count; i++)
                    {
                        // The language filter applies only when the allow list exists, covers this
                        // index and is non-empty. Example: an item allowing [1028, 2052] on a 1033
                        // system is skipped entirely. An item with null or [] is kept.
                        if (_ArrItemAllowLangID != null && i < _ArrItemAllowLangID.Count && _ArrItemAllowLangID[i] != null && _ArrItemAllowLangID[i].Length > 0)
                        {
                            if (!_ArrItemAllowLangID[i].Contains(skinOsLangId)) continue;
                        }

                        // Gear items whose controller is present wait for
                        // DataCenter.IsPassGearFeedBack before being evaluated. This gives
                        // ExternalOverride a chance to supply overrides first.
                        if (_SkinDefine.ArrItem[i].ByGearParse == 1 && DataCenter.PlatformInfo.IsSupportGear)
                        {
                            bool IsFoundMatch = false;
                            for (int j = 0; j < _SkinDefine.ArrItem[i].ArrID_Controller.Count; j++)
                            {
                                if (DataCenter.PlatformInfo.HIDInfo.Any(x => x.HardwareID.Contains(_SkinDefine.ArrItem[i].ArrID_Controller[j])))
                                {
                                    IsFoundMatch = true;
                                    break;
                                }
                            }
                            if (IsFoundMatch)
                            {
                                C_Log.Print("  Waiting for a response from gear feedback.");
                                // A Timeout of 0 becomes 10, meaning up to ten one-second polls.
                                // The countdown changes the shared definition item, so a timed-out
                                // item holds 0 and gets 10 again on the next Parse. An item that
                                // got a response keeps whatever count was left.
                                if (_SkinDefine.ArrItem[i].Timeout == 0) _SkinDefine.ArrItem[i].Timeout = 10;
                                while (_SkinDefine.ArrItem[i].Timeout > 0)
                                {
                                    if (!DataCenter.IsPassGearFeedBack)
                                    {
                                        _SkinDefine.ArrItem[i].Timeout--;
                                        System.Threading.Thread.Sleep(1000);
                                    }
                                    else
                                    {
                                        C_Log.Print("  Received a response from gear feedback.");
                                        break;
                                    }
                                }

                                if (!DataCenter.IsPassGearFeedBack)
                                {
                                    C_Log.Print("  Waiting for gear feedback timeout.");
                                    // On timeout this break leaves the loop over all items. This
                                    // item and every later one are not evaluated in this pass, but
                                    // VerifySkinInfo still runs.
                                    break;
                                }
                            }
                        }

                        // Market matching ignores case and stops at the first matching entry. The
                        // item's SkinID is always marked supported, and the market is recorded
                        // only if it is not already stored.
                        if (_SkinDefine.ArrItem[i].ArrMKT != null)
                        {
                            for (int n = 0; n < _SkinDefine.ArrItem[i].ArrMKT.Count; n++)
                            {
                                if (DataCenter.PlatformInfo.MKT.Equals(_SkinDefine.ArrItem[i].ArrMKT[n], StringComparison.OrdinalIgnoreCase))
                                {
                                    if (!DataCenter.PlatformInfo.Skin_SupportID.Contains(_SkinDefine.ArrItem[i].SkinID)) DataCenter.PlatformInfo.Skin_SupportID.Add(_SkinDefine.ArrItem[i].SkinID);
                                    if (!_ArrMKT.Contains(DataCenter.PlatformInfo.MKT, StringComparer.OrdinalIgnoreCase))
                                    {
                                        _ArrMKT.Add(_SkinDefine.ArrItem[i].ArrMKT[n]);
                                        C_Log.Print(String.Format("{0} support skin {1}.", _SkinDefine.ArrItem[i].ArrMKT[n], _SkinDefine.ArrItem[i].SkinID));
                                        IsChanged_MKT = true;
                                        IsUpdated = true;
                                        if (DataCenter.PlatformInfo.Skin_NewID == 0)
                                        {
                                            Skin_NewID = _SkinDefine.ArrItem[i].SkinID;
                                            Skin_NewDevice = _SkinDefine.ArrItem[i].ArrMKT[n];
                                        }
                                    }
                                    break;
                                }
                            }
                        }

                        // Graphics items do not use the item's SkinID. A card whose HWID matches
                        // gives its iRule, and the ArrRuleMap entry with that iID_Rule gives the
                        // skin. Example: iRule 3 with a map entry {iID_Rule 3, iID_Skin 8} adds
                        // skin 8.
                        if (_SkinDefine.ArrItem[i].ArrGraphics != null && _SkinDefine.ArrRuleMap != null && DataCenter.PlatformInfo.Graphics_CardSettings != null)
                        {
                            for (int j = 0; j < _SkinDefine.ArrItem[i].ArrGraphics.Count; j++)
                            {                                
                                var Item_Graphics = DataCenter.PlatformInfo.Graphics_CardSettings.FirstOrDefault(x => x.HWID.Equals(_SkinDefine.ArrItem[i].ArrGraphics[j], StringComparison.OrdinalIgnoreCase));
                                if (Item_Graphics != null)
                                {                                   
                                        var item_map = _SkinDefine.ArrRuleMap.FirstOrDefault(x => x.iID_Rule == Item_Graphics.iRule);                                        
                                        if (item_map != null)
                                        {
                                            int iSkinID = item_map.iID_Skin;
                                            if (!DataCenter.PlatformInfo.Skin_SupportID.Contains(iSkinID)) DataCenter.PlatformInfo.Skin_SupportID.Add(iSkinID);

                                            if (!_ArrGraphics.Contains(Item_Graphics.HWID, StringComparer.OrdinalIgnoreCase))
                                            {
                                                _ArrGraphics.Add(_SkinDefine.ArrItem[i].ArrGraphics[j]);
                                                C_Log.Print(String.Format("{0} support skin {1}.", _SkinDefine.ArrItem[i].ArrGraphics[j], iSkinID));
                                                IsChanged_Graphics = true;
                                                IsUpdated = true;
                                                if (DataCenter.PlatformInfo.Skin_NewID == 0)
                                                {
                                                    Skin_NewID = iSkinID;
                                                    Skin_NewDevice = _SkinDefine.ArrItem[i].ArrGraphics[j];
                                                }
                                            }
                                        }
                                        // Stops after the first matching card even when no rule
                                        // map entry exists for it.
                                        break;
                                        
                                }
                            }
                        }

                        // Case, cooling fan, controller, keyboard, mouse and headphone IDs are
                        // matched as substrings of any HID HardwareID. The first match in each
                        // category goes to Transfer_USBData.
                        if (_SkinDefine.ArrItem[i].ArrID_Case != null)
                        {
                            for (int j = 0; j < _SkinDefine.ArrItem[i].ArrID_Case.Count; j++)
                            {
                                if (DataCenter.PlatformInfo.HIDInfo.Any(x => x.HardwareID.Contains(_SkinDefine.ArrItem[i].ArrID_Case[j])))
                                {
                                    Transfer_USBData(_SkinDefine.ArrItem[i].ArrID_Case[j], _SkinDefine.ArrItem[i].SkinID);
                                    break;
                                }
                            }
                        }

                        if (_SkinDefine.ArrItem[i].ArrID_CoolingFan != null)
                        {
                            for (int j = 0; j < _SkinDefine.ArrItem[i].ArrID_CoolingFan.Count; j++)
                            {
                                if (DataCenter.PlatformInfo.HIDInfo.Any(x => x.HardwareID.Contains(_SkinDefine.ArrItem[i].ArrID_CoolingFan[j])))
                                {
                                    Transfer_USBData(_SkinDefine.ArrItem[i].ArrID_CoolingFan[j], _SkinDefine.ArrItem[i].SkinID);
                                    break;
                                }
                            }
                        }

                        if (_SkinDefine.ArrItem[i].ArrID_Controller != null)
                        {
                            for (int j = 0; j < _SkinDefine.ArrItem[i].ArrID_Controller.Count; j++)
                            {
                                if (DataCenter.PlatformInfo.HIDInfo.Any(x => x.HardwareID.Contains(_SkinDefine.ArrItem[i].ArrID_Controller[j])))
                                {
                                    Transfer_USBData(_SkinDefine.ArrItem[i].ArrID_Controller[j], _SkinDefine.ArrItem[i].SkinID);
                                    break;
                                }
                            }
                        }

                        if (_SkinDefine.ArrItem[i].ArrID_Monitor != null)
                        {
                            for (int j = 0; j < _SkinDefine.ArrItem[i].ArrID_Monitor.Count; j++)
                            {
                                // Monitors are matched by whole DeviceID, ignoring case, rather
                                // than by substring as HID devices are.
                                if (DataCenter.PlatformInfo.MonitorInfo.Any(x => x.DeviceID.Equals(_SkinDefine.ArrItem[i].ArrID_Monitor[j], StringComparison.OrdinalIgnoreCase)))
                                {
                                    if (!DataCenter.PlatformInfo.Skin_SupportID.Contains(_SkinDefine.ArrItem[i].SkinID)) DataCenter.PlatformInfo.Skin_SupportID.Add(_SkinDefine.ArrItem[i].SkinID);
                                    if (!_ArrMonitor.Contains(_SkinDefine.ArrItem[i].ArrID_Monitor[j], StringComparer.OrdinalIgnoreCase))
                                    {
                                        _ArrMonitor.Add(_SkinDefine.ArrItem[i].ArrID_Monitor[j]);
                                        IsChanged_Monitor = true;
                                        IsUpdated = true;
                                        if (DataCenter.PlatformInfo.Skin_NewID == 0)
                                        {
                                            Skin_NewID = _SkinDefine.ArrItem[i].SkinID;
                                            Skin_NewDevice = _SkinDefine.ArrItem[i].ArrID_Monitor[j];
                                        }
                                    }
                                    break;
                                }
                            }
                        }

                        if (_SkinDefine.ArrItem[i].ArrID_Keyboard != null)
                        {
                            for (int j = 0; j < _SkinDefine.ArrItem[i].ArrID_Keyboard.Count; j++)
                            {
                                if (DataCenter.PlatformInfo.HIDInfo.Any(x => x.HardwareID.Contains(_SkinDefine.ArrItem[i].ArrID_Keyboard[j])))
                                {
                                    Transfer_USBData(_SkinDefine.ArrItem[i].ArrID_Keyboard[j], _SkinDefine.ArrItem[i].SkinID);
                                    break;
                                }
                            }
                        }

                        if (_SkinDefine.ArrItem[i].ArrID_Mouse != null)
                        {
                            for (int j = 0; j < _SkinDefine.ArrItem[i].ArrID_Mouse.Count; j++)
                            {
                                if (DataCenter.PlatformInfo.HIDInfo.Any(x => x.HardwareID.Contains(_SkinDefine.ArrItem[i].ArrID_Mouse[j])))
                                {
                                    Transfer_USBData(_SkinDefine.ArrItem[i].ArrID_Mouse[j], _SkinDefine.ArrItem[i].SkinID);
                                    break;
                                }
                            }
                        }

                        if (_SkinDefine.ArrItem[i].ArrID_Headphone != null)
                        {
                            for (int j = 0; j < _SkinDefine.ArrItem[i].ArrID_Headphone.Count; j++)
                            {
                                if (DataCenter.PlatformInfo.HIDInfo.Any(x => x.HardwareID.Contains(_SkinDefine.ArrItem[i].ArrID_Headphone[j])))
                                {
                                    Transfer_USBData(_SkinDefine.ArrItem[i].ArrID_Headphone[j], _SkinDefine.ArrItem[i].SkinID);
                                    break;
                                }
                            }
                        }



                    }

                    if (IsUpdated)
                    {
                        // Written under the machine-level DeviceInfo key, not the per-user subkey,
                        // as a 12-digit year-to-minute timestamp.
                        C_Registry.SetExternKeyValue(@"SOFTWARE\WOW6432Node\PELRAVEL\DeviceInfo", "UpdateDate ", DateTime.Now.ToString("yyyyMMddHHmm"), RegistryValueKind.String);
                    }
                    // Runs on every parse that has define items, even when nothing new was
                    // recorded. It returns at once and does its work on a background task.
                    VerifySkinInfo();
                }

                C_Log.Print("End parse skin support status.");
            }
        }

        /// <summary>
        /// Records one matched HID device. Example: with an override of VID_1234 to 12 and a
        /// definition skin of 5, skin 12 is marked supported and logged. A hardware ID already in
        /// _ArrUSB, compared ignoring case, only adds to the support list and is not treated as
        /// new.
        /// </summary>
        static void Transfer_USBData(string USB_HWID, int SkinID)
        {            
            if (Dict_Skin_GearFeedBack.ContainsKey(USB_HWID)) Dict_Skin_GearFeedBack.TryGetValue(USB_HWID, out SkinID);
            if (!DataCenter.PlatformInfo.Skin_SupportID.Contains(SkinID)) 
                DataCenter.PlatformInfo.Skin_SupportID.Add(SkinID);
            
            if (!_ArrUSB.Contains(USB_HWID, StringComparer.OrdinalIgnoreCase))
            {
                _ArrUSB.Add(USB_HWID);
                C_Log.Print(String.Format("{0} support skin {1}.", USB_HWID, SkinID));                
                IsChanged_USB = true;
                IsUpdated = true;
                if (DataCenter.PlatformInfo.Skin_NewID == 0)
                {
                    Skin_NewID = SkinID;
                    Skin_NewDevice = USB_HWID;                    
                }
            }
        }

        /// <summary>
        /// Writes each changed list as a REG_MULTI_SZ under the current user's SID subkey. It is
        /// called at the end of VerifySkinInfo.
        /// </summary>
        internal static void WriteDeviceInfo()
        {

            if (IsChanged_SkinID)
                C_Registry.SetExternKeyValue(@"SOFTWARE\WOW6432Node\PELRAVEL\DeviceInfo\" + DataCenter.PlatformInfo.CurUserSID, "SkinID", _ArrSkinID.ToArray(), RegistryValueKind.MultiString);

            if (IsChanged_MKT)
                C_Registry.SetExternKeyValue(@"SOFTWARE\WOW6432Node\PELRAVEL\DeviceInfo\" + DataCenter.PlatformInfo.CurUserSID, "MKT", _ArrMKT.ToArray(), RegistryValueKind.MultiString);

            if (IsChanged_Graphics)
                C_Registry.SetExternKeyValue(@"SOFTWARE\WOW6432Node\PELRAVEL\DeviceInfo\" + DataCenter.PlatformInfo.CurUserSID, "Graphics", _ArrGraphics.ToArray(), RegistryValueKind.MultiString);

            if (IsChanged_Monitor)
                C_Registry.SetExternKeyValue(@"SOFTWARE\WOW6432Node\PELRAVEL\DeviceInfo\" + DataCenter.PlatformInfo.CurUserSID, "Monitor", _ArrMonitor.ToArray(), RegistryValueKind.MultiString);

            if (IsChanged_USB)
                C_Registry.SetExternKeyValue(@"SOFTWARE\WOW6432Node\PELRAVEL\DeviceInfo\" + DataCenter.PlatformInfo.CurUserSID, "USB", _ArrUSB.ToArray(), RegistryValueKind.MultiString);
        }


        /// <summary>
        /// Runs on a thread-pool task, so Parse returns before files are checked or the prompt is
        /// shown. For each supported skin ID it looks up that skin's image entry. Each package in
        /// the entry is checked, and re-fetched and unpacked when any listed file is missing or its
        /// hash differs.
        /// </summary>
        static void VerifySkinInfo()
        {

            Task.Run(() =>
            {
                if (_SkinDefine.ArrSkinImage != null)
                {
                    bool IsError = false;
                    string SkinPath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Skin\";
                    for (int i = 0; i < DataCenter.PlatformInfo.Skin_SupportID.Count; i++)
                    {
                        for (int j = 0; j < _SkinDefine.ArrSkinImage.Count; j++)
                        {
                            // The lookup is by skin ID alone. The break after handling a found
                            // image moves on to the next supported ID.
                            Class_SkinDefine.Class_DefineSkinImage SkinImage = _SkinDefine.ArrSkinImage.FirstOrDefault(x => x.SkinID == DataCenter.PlatformInfo.Skin_SupportID[i]);
                            if (SkinImage != null)
                            {
                                bool IsNewVersion = false;
                                string AbsolutePath = String.Format(@"{0}{1}\", SkinPath, SkinImage.SkinID);

                                for (int n = 0; n < SkinImage.ArrPackageData.Count; n++)
                                {
                                    for (int m = 0; m < SkinImage.ArrPackageData[n].ArrFileName.Count; m++)
                                    {
                                        string CombinePath = AbsolutePath + SkinImage.ArrPackageData[n].ArrFileName[m];
                                        // ArrFileName and ArrFileCRC are paired by index, and the
                                        // stored hash is compared ignoring case. One missing or
                                        // differing file marks the whole package for reinstall.
                                        if (!File.Exists(CombinePath) || !C_File.GetSHA1(CombinePath).Equals(SkinImage.ArrPackageData[n].ArrFileCRC[m], StringComparison.OrdinalIgnoreCase))
                                        {
                                            IsNewVersion = true;
                                            break;
                                        }
                                    }

                                    if (IsNewVersion)
                                    {
                                        // Packages are cached as Skin\Package\<PackageID>.zip. A
                                        // cached zip with a matching hash is reused without
                                        // downloading.
                                        string TempZipPath = SkinPath + @"Package\" + SkinImage.ArrPackageData[n].PackageID + ".zip";
                                        if (!File.Exists(TempZipPath) || !C_File.GetSHA1(TempZipPath).Equals(SkinImage.ArrPackageData[n].PackageCRC))
                                        {
                                            bool IsDLSuccess = C_Web.Download(DataCenter.PlatformInfo.WebSiteBaseUrl + @"/Skin/" + SkinImage.ArrPackageData[n].PackageID + ".zip", SkinPath + @"Package\", SkinImage.ArrPackageData[n].PackageID + ".zip");
                                            // The zip's hash is checked again after downloading. A
                                            // mismatch sets IsError, which stays set for the rest
                                            // of this pass. That skips extraction of later
                                            // packages and the new-skin prompt.
                                            if (!C_File.GetSHA1(TempZipPath).Equals(SkinImage.ArrPackageData[n].PackageCRC, StringComparison.OrdinalIgnoreCase)) IsError = true;
                                        }

                                        if (!IsError)
                                        {
                                            try
                                            {
                                                // Unpacks into an emptied Switch\ folder first,
                                                // since ZipFile.ExtractToDirectory throws when a
                                                // target file already exists. The top-level files
                                                // are then copied over the skin folder with
                                                // overwrite, and the staging folder is removed.
                                                string TempSwitchFolder = AbsolutePath + @"Switch\";
                                                if (Directory.Exists(TempSwitchFolder)) Directory.Delete(TempSwitchFolder, true);

                                                ZipFile.ExtractToDirectory(TempZipPath, AbsolutePath + @"Switch\");

                                                // Directory.GetFiles lists only the top level of
                                                // Switch\, so subfolders in the zip are not copied
                                                // into the skin folder.
                                                string[] files = Directory.GetFiles(TempSwitchFolder);
                                                foreach (string sFile in files)
                                                {
                                                    File.Copy(sFile, AbsolutePath + Path.GetFileName(sFile), true);
                                                }

                                                if (Directory.Exists(TempSwitchFolder)) Directory.Delete(TempSwitchFolder, true);
                                            }
                                            catch (Exception ex)
                                            {
                                                IsError = true;
                                                C_Log.Print("An error occurred while processing the new skin package : " + ex.Message);
                                            }
                                        }
                                    }
                                }
                                break;
                            }
                        }
                    }

                    // The prompt happens at most once per skin ID: _ArrSkinID stores announced IDs
                    // as strings, and an ID already present is only logged.
                    if (!IsError && Skin_NewID > 0)
                    {
                        string Key = Convert.ToString(Skin_NewID);
                        if (_ArrSkinID.Contains(Key))
                        {
                            C_Log.Print("Newly eligible Skin Already prompted.");
                        }
                        else
                        {
                            IsChanged_SkinID = true;
                            _ArrSkinID.Add(Key);
                            // Publishes the new skin to DataCenter and starts the toast process
                            // with /skinchange for the current user. Adding the ID also flags the
                            // SkinID list for writing.
                            DataCenter.PlatformInfo.Skin_NewID = Skin_NewID;
                            DataCenter.PlatformInfo.Skin_NewDevice = Skin_NewDevice;
                            if (DataCenter.PlatformInfo.Skin_NewID > 0)
                            EX_Task.ExecuteTask(DataCenter.Path_SDK_Root + @"PELRAVEL.ToastServer.exe", "/skinchange", "", DataCenter.PlatformInfo.CurUserFullName, false, 2);
                            C_Log.Print(String.Format("Show new skin prompt message : {0}.", DataCenter.PlatformInfo.Skin_NewID));
                        }
                    }
                    // Runs whether or not an error occurred, so newly recorded devices are saved
                    // even when a package failed.
                    WriteDeviceInfo();
                }
            });
        }
    }
}
