/*
 * Decides whether a package's filter rules match this machine. RefreshData must run before
 * ParseIsSupport. It snapshots the manufacturer, MKT, model and PCB revision from
 * DataCenter.PlatformInfo, stores the card and VGA check results, and reloads audio and monitor ID
 * lists from the registry. ParseIsSupport then applies a SupportContent in a fixed order: platform
 * and language rules, model allow and deny lists, then device allow and deny lists.
 * Parse_DisplayID separately normalizes the language ID and writes the Global Site registry value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CS_CommonAPI;

namespace PELRAVEL.TerminalServer
{
    internal class EX_Support : EX_VGAEngine
    {
        // Platform's Start

        #region EX_Support Variable

        // Detect MB, NB, AIO, Barebone.
        private string Compare_MKT = "";
        private string Compare_Model = "";
        /// <summary>
        /// This is Model plus "_" plus the first character of PCB_Ver. For example, Model "M1" and
        /// PCB_Ver "1.2" give "M1_1".
        /// </summary>
        private string Compare_ModelPCB = "";

        /// <summary>
        /// This is set when Manufacturer is not blank. It selects the full rule branch in
        /// ParseIsSupport; otherwise only language deny and platform codes 4 and 5 count.
        /// </summary>
        private bool IsPELRAVELBase = false;
        private bool PELRAVELCard = false;
        private bool VGASupport = false;
        /// <summary>
        /// A HardwareID such as
        /// "HDAUDIO\FUNC_01&amp;VEN_ABCD&amp;DEV_1234&amp;SUBSYS_11112222&amp;REV_1000" reduces to
        /// the VEN…SUBSYS part.
        /// </summary>
        private string AudioRegexStr = "VEN_[a-zA-Z0-9]{4}&DEV_[a-zA-Z0-9]{4}&SUBSYS_[a-zA-Z0-9]{8}";

        /// <summary>
        /// Parse_RegData clears and refills these lists. IsExistHW_Monitor searches the two monitor
        /// lists.
        /// </summary>
        private List<string> List_Audio_HWData = new List<string>();
        private List<string> List_Monitor_HWData = new List<string>();
        private List<string> List_ExMonitor_HWData = new List<string>();

        #endregion EX_Support Variable

        #region EX_Support Constructor

        internal EX_Support() { }

        #endregion EX_Support Constructor

        #region EX_Support Method

        /// <summary>
        /// Run_LCID is preferred. When the read returns -1, the plain LCID value is used instead.
        /// </summary>
        internal void Parse_DisplayID()
        {
            int LCID = C_Registry.GetKeyIntValue("Component\\SDK", "Run_LCID");

            if (LCID == -1)
                LCID = C_Registry.GetKeyIntValue("Component\\SDK", "LCID");

            // Any LCID outside these twelve becomes 1033; for example, 1043 is stored as 1033.
            switch (LCID)
            {
                case 1028:      // 中文(繁體，台灣)
                case 1031:  // 德文(德國)
                case 1033:     //英文(美國)
                case 1036:  // 法語(法國)
                case 1040:  // 意大利文(意大利)
                case 1041:  // 日文(日本)
                case 1042:  // 南韓文(南韓)
                case 1045:  // 波蘭語 (波蘭)
                case 1049:  // 俄語 (俄羅斯)
                case 1055:  // 土耳其文 (土耳其)
                case 2052:  // 中文(簡體, 中國)
                case 3082:  // 西班牙文(西班牙)
                     break;
                default:
                    LCID = 1033;
                    break;
            }

            DataCenter.PlatformInfo.OS_LCID = Convert.ToUInt32(LCID);
            DataCenter._Log.Print("LCID :" + DataCenter.PlatformInfo.OS_LCID.ToString());

            // Either the OS or the display LCID equal to 2052 gives 2. Unlike Detect_DisplayID in
            // DataResponse, the region code is not consulted here.
            if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052)
                C_Registry.SetKeyValue("Component\\SDK", "Global Site", 2, Microsoft.Win32.RegistryValueKind.DWord);
            else
                C_Registry.SetKeyValue("Component\\SDK", "Global Site", 1, Microsoft.Win32.RegistryValueKind.DWord);
        }

        private void Parse_RegData()
        {
            //Audio 
            List_Audio_HWData.Clear();
            // Counts sets how many indexed values, HardwareID_0 through HardwareID_(Counts-1), are
            // read. A zero or negative count skips the loop.
            int MaxDev = C_Registry.GetKeyIntValue("HWInfo\\Audio", "Counts");

            if (MaxDev > 0)
            {
                for (int i = 0; i < MaxDev; i++)
                {
                    string TmpStr = C_Registry.GetKeyValue("HWInfo\\Audio", "HardwareID_" + i);

                    Regex regexFindHDAudio = new Regex(AudioRegexStr, RegexOptions.Compiled | RegexOptions.IgnoreCase);

                    Match match2 = regexFindHDAudio.Match(TmpStr);
                    // Only the matched substring is kept. IDs that do not fit the pattern are
                    // dropped.
                    if (match2.Success)
                    {
                        List_Audio_HWData.Add(match2.Value);
                    }
                }
            }

            //Monitor
            List_Monitor_HWData.Clear();
            List_ExMonitor_HWData.Clear();
            MaxDev = C_Registry.GetKeyIntValue("HWInfo\\Monitor", "Counts");

            if (MaxDev > 0)
            {

                for (int i = 0; i < MaxDev; i++)
                {
                    // Each index reads both DeviceID_i and Model_i and skips blanks. The two lists
                    // can therefore differ in length and need not line up by index.
                    string TmpStr = C_Registry.GetKeyValue("HWInfo\\Monitor", "DeviceID_" + i);

                    if (string.IsNullOrWhiteSpace(TmpStr) == false)
                    {
                        List_Monitor_HWData.Add(TmpStr);
                    }

                    //外接螢幕的型號(例如 : AW3423DW)
                    TmpStr = C_Registry.GetKeyValue("HWInfo\\Monitor", "Model" + "_" + i);

                    if (string.IsNullOrWhiteSpace(TmpStr) == false)
                    {
                        List_ExMonitor_HWData.Add(TmpStr);
                    }
                }
            }
        }

        private bool IsExistHW_Monitor(string Compare_DeviceID)
        {
            // Returns true when Compare_DeviceID appears, ignoring case, inside any entry of
            // either monitor list.
            return !(List_Monitor_HWData.FindIndex(x => (x.IndexOf(Compare_DeviceID, StringComparison.OrdinalIgnoreCase) > -1)) == -1) || !(List_ExMonitor_HWData.FindIndex(x => (x.IndexOf(Compare_DeviceID, StringComparison.OrdinalIgnoreCase) > -1)) == -1);
        }

        internal void RefreshData()
        {
            // The values are copied at call time, so RefreshData must run again after PlatformInfo
            // is replaced.
            IsPELRAVELBase = (string.IsNullOrWhiteSpace(DataCenter.PlatformInfo.Manufacturer) == false);
            Compare_MKT = DataCenter.PlatformInfo.MKT;
            Compare_Model = DataCenter.PlatformInfo.Model;
            // PCB_Ver must be non-null and non-empty here, or Substring throws.
            Compare_ModelPCB = DataCenter.PlatformInfo.Model + "_" + DataCenter.PlatformInfo.PCB_Ver.Substring(0, 1);

            UpdateData();
            PELRAVELCard = HasPELRAVELCard();
            VGASupport = IsSupport();
            // The lists are cleared inside Parse_RegData, so repeated refreshes do not pile up
            // duplicates.
            Parse_RegData();
        }


        /// <summary>
        /// 根據 License JSON 上 的 Filter 條件來判斷
        /// 符合條件回覆 True, 否則回覆 False
        /// </summary>
        /// <param name="Content"></param>
        /// <returns></returns>
        internal bool ParseIsSupport(SupportContent Content)
        {
            // A null filter means no restriction, so the package counts as supported.
            if (Content == null) return true;
            bool Support = false;

            if (IsPELRAVELBase)
            {
                // When OnlyIntel is set, a non-Intel CPU rejects at once. An Intel CPU sets
                // Support, which skips the later allow checks, although the Deny lists still
                // apply.
                if (Content.OnlyIntel == 1)
                {
                    if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
                        Support = true;
                    else
                        return false;
                }

                if (Content.DenyNB == 1)
                {
                    if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.NB)
                        return false;
                }

                if (Content.DenyLangID != null)
                {
                    // A hit is detected by FirstOrDefault returning a nonzero match, since it
                    // yields 0 when nothing matches.
                    if (Content.DenyLangID.FirstOrDefault(x => x == DataCenter.PlatformInfo.OS_LCID) != 0)
                        return false;
                }

                if (Content.Platform != null)
                {
                    // Codes "1" to "5" map to MB, AIO, Barebone, the card check and the VGA check.
                    // A single matching code is enough.
                    if ((Content.Platform.Contains("1") && DataCenter.PlatformInfo.PlatformType == Enum_Platform.MB) ||
                        (Content.Platform.Contains("2") && DataCenter.PlatformInfo.PlatformType == Enum_Platform.AIO) ||
                        (Content.Platform.Contains("3") && DataCenter.PlatformInfo.PlatformType == Enum_Platform.Barebone) ||
                        (Content.Platform.Contains("4") && PELRAVELCard) ||
                        (Content.Platform.Contains("5") && VGASupport))
                        Support = true;
                }

                // The language allow list is consulted only when nothing earlier has set Support.
                if (Support == false && Content.AllowLangID != null)
                {
                    if (Content.AllowLangID.FirstOrDefault(x => x == DataCenter.PlatformInfo.OS_LCID) != 0)
                        Support = true;
                }

                // Step_1 : Allow 是 [目前機種] 的白名單，有命中就設定 Support = True
                if (Support == false && Content.Allow != null)
                {
                    for (int i = 0; i < Content.Allow.Length; i++)
                    {
                        // The match is by substring. For example, an Allow entry "M1" hits a
                        // Compare_Model of "M1-PRO", and the first hit stops the loop.
                        if (((Compare_MKT.IndexOf(Content.Allow[i], StringComparison.OrdinalIgnoreCase) > -1) ||
                            (Compare_Model.IndexOf(Content.Allow[i], StringComparison.OrdinalIgnoreCase) > -1)) ||
                             (Compare_ModelPCB.IndexOf(Content.Allow[i], StringComparison.OrdinalIgnoreCase) > -1))
                        {
                            Support = true;
                            break;
                        }
                    }
                }

                // Step_2 : 確定允許安裝後，若 Deny 是 [目前機種] 的 黑名單，有命中就設定 Support = False
                // Means Banned List (box) found ! Not Allow.
                // DCv2 以"PELRAVEL-MKT"比對 .
                // DCv3 會以"PELRAVEL-Model_PCB" 比對 .
                // MB Only 目前只有DCv2 開放可以用Deny = GB2 宣告僅允許GB2 .
                if (Support == true && Content.Deny != null)
                {
                    // The model Deny list can only turn an existing true into false. It does not
                    // cause an immediate return, so the device allow step below is then tried.
                    for (int i = 0; i < Content.Deny.Length; i++)
                    {
                        if (((Compare_MKT.IndexOf(Content.Deny[i], StringComparison.OrdinalIgnoreCase) > -1) 
                            || (Compare_Model.IndexOf(Content.Deny[i], StringComparison.OrdinalIgnoreCase) > -1)) 
                            || (Compare_ModelPCB.IndexOf(Content.Deny[i], StringComparison.OrdinalIgnoreCase) > -1))
                        {
                            Support = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                // A blank manufacturer makes the model-based lists and the OnlyIntel, DenyNB and
                // AllowLangID rules irrelevant.
                if (Content.DenyLangID != null)
                {
                    if (Content.DenyLangID.FirstOrDefault(x => x == DataCenter.PlatformInfo.OS_LCID) != 0)
                        return false;
                }

                if (Content.Platform != null)
                {
                    if ((Content.Platform.Contains("4") && PELRAVELCard) ||
                        (Content.Platform.Contains("5") && VGASupport))
                        Support = true;
                }
            }

            // DeviceID[z] holds the IDs for DeviceType[z]. If the two arrays differ in length,
            // this whole step is skipped. Type names outside the five cases are ignored.
            if (Support == false && Content.DeviceType != null && Content.DeviceID != null
                && Content.DeviceType.Length == Content.DeviceID.Length)
            {
                for (int z = 0; z < Content.DeviceType.Length; z++)
                {
                    switch (Content.DeviceType[z])
                    {
                        case "Audio":
                            for (int i = 0; i < Content.DeviceID[z].Length; i++)
                            {
                                if (DataCenter.PlatformInfo.AudioInfo.FindIndex(x => x.HardwareID.IndexOf(Content.DeviceID[z][i], StringComparison.OrdinalIgnoreCase) > -1) > -1)
                                {
                                    Support = true;
                                    break;
                                }
                            }
                            break;
                        case "HID":
                            for (int i = 0; i < Content.DeviceID[z].Length; i++)
                            {
                                if (DataCenter.PlatformInfo.HIDInfo.FindIndex(x => x.HardwareID.IndexOf(Content.DeviceID[z][i], StringComparison.OrdinalIgnoreCase) > -1) > -1)
                                {
                                    Support = true;
                                    break;
                                }
                            }
                            break;
                        case "VGA":
                            for (int i = 0; i < Content.DeviceID[z].Length; i++)
                            {
                                if (DataCenter.PlatformInfo.VGAInfo.FindIndex(x => x.HardwareID.IndexOf(Content.DeviceID[z][i], StringComparison.OrdinalIgnoreCase) > -1) > -1)
                                {
                                    Support = true;
                                    break;
                                }
                            }
                            break;
                        case "Monitor":
                            for (int i = 0; i < Content.DeviceID[z].Length; i++)
                            {
                                if (DataCenter.PlatformInfo.MonitorInfo.FindIndex(x => x.DeviceID.IndexOf(Content.DeviceID[z][i], StringComparison.OrdinalIgnoreCase) > -1) > -1)
                                {
                                    Support = true;
                                    break;
                                }
                            }
                            break;
                        case "Disk":
                            for (int i = 0; i < Content.DeviceID[z].Length; i++)
                            {
                                // Disk IDs are matched as substrings of the single DISKModels
                                // string, not per device.
                                if (DataCenter.PlatformInfo.DISKModels.IndexOf(Content.DeviceID[z][i], StringComparison.OrdinalIgnoreCase) > -1)
                                {
                                    Support = true;
                                    break;
                                }
                            }
                            break;
                    }

                    // The outer loop stops at the first device type that produced a hit.
                    if (Support == true)        // For不是好方法，一旦只要有命中就結束 For迴圈
                        break;
                }
            }

            // Device deny runs only when something allowed the package. Any single hit returns
            // false at once without checking the rest.
            if (Support == true && Content.DenyDeviceType != null && Content.DenyDeviceID != null
               && Content.DenyDeviceType.Length == Content.DenyDeviceID.Length)
            {
                for (int z = 0; z < Content.DenyDeviceType.Length; z++)
                {
                    switch (Content.DenyDeviceType[z])
                    {
                        case "Audio":
                            for (int i = 0; i < Content.DenyDeviceID[z].Length; i++)
                            {
                                if (DataCenter.PlatformInfo.AudioInfo.FindIndex(x => x.HardwareID.IndexOf(Content.DenyDeviceID[z][i], StringComparison.OrdinalIgnoreCase) > -1) > -1)
                                {
                                    return false;
                                }
                            }
                            break;
                        case "HID":
                            for (int i = 0; i < Content.DenyDeviceID[z].Length; i++)
                            {
                                if (DataCenter.PlatformInfo.HIDInfo.FindIndex(x => x.HardwareID.IndexOf(Content.DenyDeviceID[z][i], StringComparison.OrdinalIgnoreCase) > -1) > -1)
                                {
                                    return false;
                                }
                            }
                            break;
                        case "VGA":
                            for (int i = 0; i < Content.DenyDeviceID[z].Length; i++)
                            {
                                if (DataCenter.PlatformInfo.VGAInfo.FindIndex(x => x.HardwareID.IndexOf(Content.DenyDeviceID[z][i], StringComparison.OrdinalIgnoreCase) > -1) > -1)
                                {
                                    return false;
                                }
                            }
                            break;
                        case "Monitor":
                            for (int i = 0; i < Content.DenyDeviceID[z].Length; i++)
                            {
                                if (DataCenter.PlatformInfo.MonitorInfo.FindIndex(x => x.DeviceID.IndexOf(Content.DenyDeviceID[z][i], StringComparison.OrdinalIgnoreCase) > -1) > -1)
                                {
                                    return false;
                                }
                            }
                            break;
                        case "Disk":
                            for (int i = 0; i < Content.DenyDeviceID[z].Length; i++)
                            {
                                if (DataCenter.PlatformInfo.DISKModels.IndexOf(Content.DenyDeviceID[z][i], StringComparison.OrdinalIgnoreCase) > -1)
                                {
                                    return false;
                                }
                            }
                            break;
                    }
                }

                // Example : "Deny_DeviceType": [ "Audio", "Monitor"], "Deny_DeviceID": [ "ABC",  "XYZ"]
                // Deny AudioDev : DeviceID[0]
                // Deny Monitor : DeviceID[1]
            }

            // This is reached when no deny rule returned early. It is true only if a platform,
            // language, model or device allow rule matched.
            return Support;
        }

        #endregion EX_Support Method
        // Platform's End
    }
}
