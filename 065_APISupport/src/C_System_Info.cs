/*
 * Builds a plain-text system report and writes it to a given file. OutToFile appends sections to
 * one StringBuilder in a fixed order: module versions from DataCenter.List_Package_SysInfo, then
 * platform, OS, memory, graphics, drive, network and power plan lines, then installed programs
 * gathered by Parse_ProgramsList from two Uninstall registry paths, then hotfixes from WMI. Memory
 * and graphics each have their own try block, so a failure there drops only that section; any
 * other exception ends assembly early, and the text built so far is still written. Write errors
 * are only logged.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace API_Support
{
    class C_System_Info
    {
        /// <summary>
        /// Each entry is "DisplayName,DisplayVersion,InstallDate" joined with commas; OutToFile
        /// splits it back on commas.
        /// </summary>
        List<string> List_Programs = new List<string>();

        /// <summary>
        /// Scans the Uninstall key and then its WOW6432Node counterpart, keeping a subkey only when
        /// DisplayName, DisplayVersion and InstallDate are all non-blank and SystemComponent is not
        /// 1.
        /// </summary>
        private void Parse_ProgramsList()
        {
            string rPath = "";
            string fullPath = "";
            string item = "";

            // Cleared first so repeated OutToFile calls do not append a second copy of the list.
            List_Programs.Clear();

            rPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

            foreach (var eachsubKeyName in C_Registry.GetExternKeyNames(rPath))
            {
                // Subkey names are joined to the Uninstall path to form the full key path each
                // value read needs.
                fullPath = rPath + @"\" + eachsubKeyName;
                if (!string.IsNullOrWhiteSpace(C_Registry.GetExternKeyValue(fullPath, "DisplayName")) &&
                    !string.IsNullOrWhiteSpace(C_Registry.GetExternKeyValue(fullPath, "DisplayVersion")) &&
                    !string.IsNullOrWhiteSpace(C_Registry.GetExternKeyValue(fullPath, "InstallDate")) &&
                    (C_Registry.GetExternKeyIntValue(fullPath, "SystemComponent") != 1))
                {
                    item = C_Registry.GetExternKeyValue(fullPath, "DisplayName");
                    item = item + "," + C_Registry.GetExternKeyValue(fullPath, "DisplayVersion");
                    item = item + "," + C_Registry.GetExternKeyValue(fullPath, "InstallDate");
                    List_Programs.Add(item);
                }
            }

            // Same filter over the WOW6432Node Uninstall key; its results are appended after the
            // first key's.
            rPath = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall";

            foreach (var eachsubKeyName in C_Registry.GetExternKeyNames(rPath))
            {
                fullPath = rPath + @"\" + eachsubKeyName;
                if (!string.IsNullOrWhiteSpace(C_Registry.GetExternKeyValue(fullPath, "DisplayName")) &&
                    !string.IsNullOrWhiteSpace(C_Registry.GetExternKeyValue(fullPath, "DisplayVersion")) &&
                    !string.IsNullOrWhiteSpace(C_Registry.GetExternKeyValue(fullPath, "InstallDate")) &&
                    (C_Registry.GetExternKeyIntValue(fullPath, "SystemComponent") != 1))
                {
                    item = C_Registry.GetExternKeyValue(fullPath, "DisplayName");
                    item = item + "," + C_Registry.GetExternKeyValue(fullPath, "DisplayVersion");
                    item = item + "," + C_Registry.GetExternKeyValue(fullPath, "InstallDate");
                    List_Programs.Add(item);
                }
            }
        }

        /// <summary>
        /// Builds the whole report in memory first and opens the file only afterwards, so the file
        /// is not touched until assembly finishes or fails.
        /// </summary>
        internal void OutToFile(string FilePath)
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                // Add module information if exists
                if (DataCenter.List_Package_SysInfo != null && DataCenter.List_Package_SysInfo.Count > 0)
                {
                    // The module section appears only when the list has entries; otherwise the
                    // report starts with System Information.
                    sb.AppendLine("------------------");
                    sb.AppendLine("Module Information");
                    sb.AppendLine("------------------");
                    for (int i = 0; i < DataCenter.List_Package_SysInfo.Count; i++)
                    {
                        var pkg = DataCenter.List_Package_SysInfo[i];
                        // {0,-30} pads the label on the right to 30 characters so every value
                        // starts in the same column; a null name or version prints as empty.
                        sb.AppendLine(string.Format("{0,-30}{1}", pkg.DisplayStr ?? "", pkg.LocalVer ?? ""));
                    }
                    sb.AppendLine("");
                }

                sb.AppendLine("------------------");
                sb.AppendLine("System Information");
                sb.AppendLine("------------------");

                // Serial Number
                sb.AppendLine(string.Format("{0,-30}{1}", "Serial Number:", DataCenter.PlatformInfo.SN ?? ""));

                // Product Name
                sb.AppendLine(string.Format("{0,-30}{1}", "Product Name:", DataCenter.PlatformInfo.MKT ?? ""));

                // OS - from Win32_OperatingSystem
                var osInfo = EX_WMI.QueryCIMV2("select Caption, OSArchitecture from Win32_OperatingSystem");
                // Only the first Win32_OperatingSystem row is used; a missing Caption or
                // OSArchitecture key prints as an empty field.
                if (osInfo != null && osInfo.Count > 0 && osInfo[0].DictData != null)
                {
                    string osCaption = osInfo[0].DictData.ContainsKey("Caption") ? Convert.ToString(osInfo[0].DictData["Caption"]) : "";
                    string osArch = osInfo[0].DictData.ContainsKey("OSArchitecture") ? Convert.ToString(osInfo[0].DictData["OSArchitecture"]) : "";
                    string releaseId = C_Registry.GetExternKeyValue(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ReleaseId") ?? "";
                    string buildNumber = DataCenter.PlatformInfo.OS_BuildNumber.ToString();
                    int ubr = C_Registry.GetExternKeyIntValue(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "UBR");
                    // Example: Caption "Windows X Pro", OSArchitecture "64-bit", ReleaseId "2009",
                    // build 19045 and UBR 100 give "Windows X Pro 64-bit Ver.2009 (OS build
                    // 19045.100)".
                    sb.AppendLine(string.Format("{0,-30}{1} {2} Ver.{3} (OS build {4}.{5})", "OS:", osCaption, osArch, releaseId, buildNumber, ubr));
                }
                else
                {
                    // Reached when WMI returns no rows or no data; the remaining sections are
                    // still built.
                    sb.AppendLine(string.Format("{0,-30}{1}", "OS:", "Unknown"));
                }

                // BIOS Version
                sb.AppendLine(string.Format("{0,-30}{1}", "BIOS Version:", DataCenter.PlatformInfo.BIOS_Ver ?? ""));

                // BIOS Release Date
                sb.AppendLine(string.Format("{0,-30}{1}", "BIOS Release Date:", DataCenter.PlatformInfo.BIOS_BuildDate ?? ""));

                // CPU
                sb.AppendLine(string.Format("{0,-30}{1}", "CPU:", DataCenter.PlatformInfo.CPUInfo.Name ?? ""));

                // Memory - from registry DRAM info
                try
                {
                    int dramCount = 0;
                    // The 64-bit registry view is tried first; the 32-bit view is opened only when
                    // the key is missing there, not when DRAM_Counts is missing.
                    RegistryKey regMB = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\PELRAVEL\PELRAVEL Center\MB");
                    if (regMB != null)
                    {
                        object dramCountObj = regMB.GetValue("DRAM_Counts");
                        if (dramCountObj != null)
                        {
                            // DRAM_Counts sets how many slot indexes are read; each slot's values
                            // are named DRAM_Size_N, DRAM_Type_N and so on, with N from 0.
                            dramCount = Convert.ToInt32(dramCountObj);
                        }
                    }
                    else
                    {
                        // Try WOW6432Node for 32-bit registry redirection
                        regMB = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\PELRAVEL\PELRAVEL Center\MB");
                        if (regMB != null)
                        {
                            object dramCountObj = regMB.GetValue("DRAM_Counts");
                            if (dramCountObj != null)
                            {
                                dramCount = Convert.ToInt32(dramCountObj);
                            }
                        }
                    }

                    // The registry data is used only when the key exists and reports at least one
                    // slot; otherwise memory falls back to WMI.
                    if (regMB != null && dramCount > 0)
                    {
                        StringBuilder memSB = new StringBuilder();
                        long totalGB = 0;

                        for (int i = 0; i < dramCount; i++)
                        {
                            // Each slot line starts with 30 blank columns and " - " so it sits
                            // indented under the Memory: header.
                            string line = string.Format("{0,-30} - ", "");

                            // Size
                            try
                            {
                                object sizeObj = regMB.GetValue(string.Format("DRAM_Size_{0}", i));
                                if (sizeObj != null)
                                {
                                    string sizeStr = sizeObj.ToString().Trim();
                                    // Text from the first NUL character on is dropped and the rest
                                    // trimmed; every DRAM value below gets the same cleanup.
                                    if (sizeStr.IndexOf('\0') != -1)
                                        sizeStr = sizeStr.Remove(sizeStr.IndexOf('\0')).Trim();
                                    if (!string.IsNullOrEmpty(sizeStr))
                                    {
                                        line += string.Format("{0} GB", sizeStr);
                                        long sizeVal = 0;
                                        // Only whole numbers count toward the total: sizes "8" and
                                        // "16" give 24, while "7.5" is printed but adds nothing.
                                        if (long.TryParse(sizeStr, out sizeVal))
                                        {
                                            totalGB += sizeVal;
                                        }
                                    }
                                }
                            }
                            catch { }

                            // Type (DDR5, DDR4, etc.)
                            try
                            {
                                // Each field has its own try, so a bad value loses only that field
                                // and the slot line is still written.
                                object typeObj = regMB.GetValue(string.Format("DRAM_Type_{0}", i));
                                if (typeObj != null)
                                {
                                    string memType = typeObj.ToString().Trim();
                                    if (memType.IndexOf('\0') != -1)
                                        memType = memType.Remove(memType.IndexOf('\0')).Trim();
                                    if (!string.IsNullOrEmpty(memType))
                                    {
                                        line += string.Format(" {0}", memType);
                                        // Speed
                                        object speedObj = regMB.GetValue(string.Format("DRAM_Speed_{0}", i));
                                        // Speed is read only when a type was found, giving text
                                        // such as " DDR5-4800"; a speed without a type is not
                                        // shown.
                                        if (speedObj != null)
                                        {
                                            string speedStr = speedObj.ToString().Trim();
                                            if (speedStr.IndexOf('\0') != -1)
                                                speedStr = speedStr.Remove(speedStr.IndexOf('\0')).Trim();
                                            if (!string.IsNullOrEmpty(speedStr))
                                            {
                                                line += string.Format("-{0}", speedStr);
                                            }
                                        }
                                    }
                                }
                            }
                            catch { }

                            // Manufacturer
                            try
                            {
                                object mfrObj = regMB.GetValue(string.Format("DRAM_Manufacturer_{0}", i));
                                if (mfrObj != null)
                                {
                                    string mfrStr = mfrObj.ToString().Trim();
                                    if (mfrStr.IndexOf('\0') != -1)
                                        mfrStr = mfrStr.Remove(mfrStr.IndexOf('\0')).Trim();
                                    if (!string.IsNullOrEmpty(mfrStr))
                                    {
                                        line += string.Format(", {0}", mfrStr);
                                    }
                                }
                            }
                            catch { }

                            // Model
                            try
                            {
                                object modelObj = regMB.GetValue(string.Format("DRAM_Model_{0}", i));
                                if (modelObj != null)
                                {
                                    string modelStr = modelObj.ToString().Trim();
                                    if (modelStr.IndexOf('\0') != -1)
                                        modelStr = modelStr.Remove(modelStr.IndexOf('\0')).Trim();
                                    if (!string.IsNullOrEmpty(modelStr))
                                    {
                                        line += string.Format(" {0}", modelStr);
                                    }
                                }
                            }
                            catch { }

                            // A slot with no readable values still adds a line holding just the
                            // indent and " - ".
                            memSB.AppendLine(line);
                        }

                        // The header is written after the loop because it needs the total; the
                        // third format field is always empty, so the line ends in "@ ". Two 16 GB
                        // slots give "Memory:" padded to 30 columns, then "32 GB @ ".
                        sb.AppendLine(string.Format("{0,-30}{1} GB @ {2}", "Memory:", totalGB, ""));
                        // Slot lines were collected in memSB so they can follow the header.
                        sb.Append(memSB.ToString());
                    }
                    else
                    {
                        // Fallback to WMI for memory
                        var memInfo = EX_WMI.QueryCIMV2("select Capacity, Manufacturer, Speed, PartNumber, SMBIOSMemoryType from win32_PhysicalMemory");
                        // WMI fallback: one row per physical memory module.
                        if (memInfo != null && memInfo.Count > 0)
                        {
                            StringBuilder memSB = new StringBuilder();
                            long totalGB = 0;
                            long capacity = 0;

                            for (int i = 0; i < memInfo.Count; i++)
                            {
                                var dict = memInfo[i].DictData;
                                if (dict != null)
                                {
                                    long memCap = 0;
                                    if (dict.ContainsKey("Capacity") && dict["Capacity"] != null)
                                    {
                                        long.TryParse(dict["Capacity"].ToString(), out memCap);
                                    }
                                    // Capacity in bytes is reduced to whole GiB by integer
                                    // division: 8589934592 gives 8, and a module under 1 GiB gives
                                    // 0.
                                    capacity = memCap / (1024L * 1024L * 1024L);
                                    totalGB += capacity;

                                    string memType = string.Empty;
                                    if (dict.ContainsKey("SMBIOSMemoryType") && dict["SMBIOSMemoryType"] != null)
                                    {
                                        // Only the six codes listed map to a name; any other code
                                        // leaves the type empty, so the line reads like "8 GB
                                        // -3200".
                                        switch (dict["SMBIOSMemoryType"].ToString())
                                        {
                                            case "24":
                                            case "29":
                                                memType = "DDR3";
                                                break;
                                            case "26":
                                            case "30":
                                                memType = "DDR4";
                                                break;
                                            case "34":
                                            case "35":
                                                memType = "DDR5";
                                                break;
                                        }
                                    }

                                    string speed = dict.ContainsKey("Speed") && dict["Speed"] != null ? dict["Speed"].ToString().Trim() : "";
                                    string mfr = dict.ContainsKey("Manufacturer") && dict["Manufacturer"] != null ? dict["Manufacturer"].ToString().Trim() : "";
                                    string partNum = dict.ContainsKey("PartNumber") && dict["PartNumber"] != null ? dict["PartNumber"].ToString().Trim() : "";

                                    // Example: 8 GB, code 26 and speed 3200 produce " - 8 GB
                                    // DDR4-3200, " followed by manufacturer and part number, after
                                    // 30 blank columns.
                                    memSB.AppendLine(string.Format("{0,-30} - {1} GB {2}-{3}, {4} {5}", 
                                        "", capacity, memType, speed, mfr, partNum));
                                }
                            }

                            // Same header layout as the registry path, summing the truncated
                            // per-module values.
                            sb.AppendLine(string.Format("{0,-30}{1} GB @ {2}", "Memory:", totalGB, ""));
                            sb.Append(memSB.ToString());
                        }
                    }
                }
                catch
                {
                    // skip memory info on error
                }

                // Graphics - from registry VGA info
                try
                {
                    int vgaCount = 0;
                    // The VGA key gets the same 64-bit then 32-bit lookup as the memory key.
                    RegistryKey regVGA = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\PELRAVEL\PELRAVEL Center\HWInfo\VGA");
                    if (regVGA == null)
                    {
                        regVGA = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\PELRAVEL\PELRAVEL Center\HWInfo\VGA");
                    }

                    if (regVGA != null)
                    {
                        object countObj = regVGA.GetValue("Counts");
                        if (countObj != null)
                        {
                            // Without a Counts value vgaCount stays 0 and no adapter lines are
                            // written.
                            vgaCount = Convert.ToInt32(countObj);
                        }

                        for (int i = 0; i < vgaCount; i++)
                        {
                            // Get the display info (AdapterName, VRAM, HardwareID)
                            object adapterObj = regVGA.GetValue(string.Format("AdapterName_{0}", i));
                            string adapterName = adapterObj != null ? adapterObj.ToString().Trim() : "";

                            object vramObj = regVGA.GetValue(string.Format("VRAM_{0}", i));
                            // Convert.ToInt64 keeps values past int range, such as large byte counts.
                            long vramMB = vramObj != null ? Convert.ToInt64(vramObj) : 0;

                            object hwidObj = regVGA.GetValue(string.Format("HardwareID_{0}", i));
                            string vgaHardwareID = hwidObj != null ? hwidObj.ToString().Trim() : "";

                            // Clean up strings
                            if (adapterName.IndexOf('\0') != -1)
                                adapterName = adapterName.Remove(adapterName.IndexOf('\0'));

                            // An empty AdapterName_N is replaced by Chipset_N; if that is also
                            // empty, no Graphics line is written for this index, though the VBIOS
                            // lookup still runs.
                            if (string.IsNullOrEmpty(adapterName))
                            {
                                object chipsetObj = regVGA.GetValue(string.Format("Chipset_{0}", i));
                                adapterName = chipsetObj != null ? chipsetObj.ToString().Trim() : "";
                                if (adapterName.IndexOf('\0') != -1)
                                    adapterName = adapterName.Remove(adapterName.IndexOf('\0'));
                            }

                            if (!string.IsNullOrEmpty(adapterName))
                            {
                                if (vramMB > 0)
                                {
                                    // VRAM_N is scaled by size: at least 1 GiB is treated as bytes
                                    // and divided by 1 MiB, at least 1 MiB as kilobytes and
                                    // divided by 1024, anything smaller as megabytes already.
                                    // 8589934592 and 8388608 both become 8192 MB.
                                    if (vramMB >= 1024 * 1024 * 1024)
                                        vramMB = vramMB / (1024 * 1024);
                                    else if (vramMB >= 1024 * 1024)
                                        vramMB = vramMB / 1024;
                                    sb.AppendLine(string.Format("{0,-30}{1}, {2} MB", "Graphics:", adapterName, vramMB));
                                }
                                else
                                {
                                    // A missing or zero VRAM value prints the adapter name alone.
                                    sb.AppendLine(string.Format("{0,-30}{1}", "Graphics:", adapterName));
                                }
                            }

                            // VBIOS Version - match HardwareID to DataCenter.PlatformInfo.VGAInfo
                            if (!string.IsNullOrEmpty(vgaHardwareID) && DataCenter.PlatformInfo.VGAInfo != null)
                            {
                                // HardwareID_N must equal a VGAInfo HardwareID exactly, case
                                // included; every such entry with a VBIOS version adds its own
                                // line under the adapter's Graphics line.
                                for (int j = 0; j < DataCenter.PlatformInfo.VGAInfo.Count; j++)
                                {
                                    if (!string.IsNullOrEmpty(DataCenter.PlatformInfo.VGAInfo[j].HardwareID) &&
                                        DataCenter.PlatformInfo.VGAInfo[j].HardwareID.Equals(vgaHardwareID) &&
                                        !string.IsNullOrEmpty(DataCenter.PlatformInfo.VGAInfo[j].VBIOSVer))
                                    {
                                        sb.AppendLine(string.Format("{0,-30}{1}", "VBIOS Version:", DataCenter.PlatformInfo.VGAInfo[j].VBIOSVer));
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // skip graphics info on error
                }

                // Drive info
                var storageInfo = EX_WMI.QueryExternal(@"Microsoft\Windows\Storage", "select MediaType, Model, Size from MSFT_PhysicalDisk");
                // Disk data comes from the Microsoft\Windows\Storage WMI namespace; a null result
                // skips drive lines without error.
                if (storageInfo != null)
                {
                    for (int i = 0; i < storageInfo.Count; i++)
                    {
                        var dict = storageInfo[i].DictData;
                        if (dict != null)
                        {
                            // A MediaType of 4 prints SSD; any other value, including a missing
                            // one read as 0, prints HDD. A missing Model prints "Unknown".
                            int mediaType = dict.ContainsKey("MediaType") && dict["MediaType"] != null ? Convert.ToInt32(dict["MediaType"]) : 0;
                            string model = dict.ContainsKey("Model") && dict["Model"] != null ? dict["Model"].ToString() : "Unknown";
                            double size = 0;
                            if (dict.ContainsKey("Size") && dict["Size"] != null)
                            {
                                // Size is in bytes and a failed parse leaves 0; dividing by 1 GiB
                                // and formatting with 0.## turns 512110190592 into 476.94 GB.
                                double.TryParse(dict["Size"].ToString(), out size);
                                size = size / (1024.0 * 1024.0 * 1024.0);
                            }

                            string mediaTypeStr = mediaType == 4 ? "SSD" : "HDD";
                            sb.AppendLine(string.Format("{0,-30}{1}, {2}, {3:0.##} GB", "Drive:", mediaTypeStr, model, size));
                        }
                    }
                }

                // Network - from DataCenter.PlatformInfo.LANInfo
                if (DataCenter.PlatformInfo.LANInfo != null)
                {
                    for (int i = 0; i < DataCenter.PlatformInfo.LANInfo.Count; i++)
                    {
                        var lan = DataCenter.PlatformInfo.LANInfo[i];
                        // Adapters without a Chipset string add no line; every other adapter adds
                        // one Network line.
                        if (!string.IsNullOrEmpty(lan.Chipset))
                        {
                            sb.AppendLine(string.Format("{0,-30}{1}", "Network:", lan.Chipset));
                        }
                    }
                }

                // Power Plan
                var powerInfo = EX_WMI.QueryCIMV2("power", "select ElementName, InstanceID, IsActive from Win32_PowerPlan");
                if (powerInfo != null)
                {
                    for (int i = 0; i < powerInfo.Count; i++)
                    {
                        var dict = powerInfo[i].DictData;
                        // Only the first plan with IsActive true is printed; the loop then breaks.
                        if (dict != null && dict.ContainsKey("IsActive") && dict["IsActive"] != null && Convert.ToBoolean(dict["IsActive"]))
                        {
                            string instanceID = dict.ContainsKey("InstanceID") && dict["InstanceID"] != null ? dict["InstanceID"].ToString() : "";
                            string elementName = dict.ContainsKey("ElementName") && dict["ElementName"] != null ? dict["ElementName"].ToString() : "";
                            // Removes the "Microsoft:PowerPlan\{" prefix and every closing brace,
                            // so "Microsoft:PowerPlan\{abc}" becomes "abc".
                            string planGUID = instanceID.Replace("Microsoft:PowerPlan\\{", "").Replace("}", "");
                            sb.AppendLine(string.Format("{0,-30}GUID: {1} ({2})", "Power Plan:", planGUID, elementName));
                            break;
                        }
                    }
                }

                sb.AppendLine("");
                sb.AppendLine("---------------------");
                sb.AppendLine("Programs and Features");
                sb.AppendLine("---------------------");

                // The program list is reread from the registry here on each call, after all
                // hardware sections are built.
                Parse_ProgramsList();

                if (List_Programs != null)
                {
                    // List_Programs format: "Name,Version,InstallDate"
                    for (int i = 0; i < List_Programs.Count; i++)
                    {
                        if (!string.IsNullOrEmpty(List_Programs[i]))
                        {
                            // Only the first three comma-separated parts are used; entries with
                            // fewer parts are skipped.
                            string[] strItems = List_Programs[i].Split(',');
                            if (strItems.Length >= 3)
                            {
                                // The name is padded to 83 columns and the version to 22; longer
                                // values push later columns right rather than being cut.
                                sb.AppendLine(string.Format("{0,-83}, {1,-22}, {2}", strItems[0].Trim(), strItems[1].Trim(), strItems[2].Trim()));
                            }
                        }
                    }
                }

                sb.AppendLine("");
                sb.AppendLine("------------------");
                sb.AppendLine("Windows Hotfix");
                sb.AppendLine("------------------");

                // Windows Hotfix from WMI Win32_QuickFixEngineering
                var hotfixInfo = EX_WMI.QueryCIMV2("select HotFixID, Description, InstallDate from Win32_QuickFixEngineering");
                // Hotfix rows use the same 83 and 22 column widths as the program list so both
                // tables line up; missing properties print as empty.
                if (hotfixInfo != null)
                {
                    for (int i = 0; i < hotfixInfo.Count; i++)
                    {
                        var dict = hotfixInfo[i].DictData;
                        if (dict != null)
                        {
                            string hotFixID = dict.ContainsKey("HotFixID") && dict["HotFixID"] != null ? dict["HotFixID"].ToString() : "";
                            string description = dict.ContainsKey("Description") && dict["Description"] != null ? dict["Description"].ToString() : "";
                            string installDate = dict.ContainsKey("InstallDate") && dict["InstallDate"] != null ? dict["InstallDate"].ToString() : "";
                            sb.AppendLine(string.Format("{0,-83}, {1,-22}, {2}", hotFixID, description, installDate));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // After logging, control continues to the write below, so a partial report is
                // still saved.
                C_Log.Print("OutToFile Exception: " + ex.Message);
            }

            try
            {
                // StreamWriter given only a path overwrites an existing file and writes UTF-8; an
                // error opening or writing is logged and the method returns normally.
                using (StreamWriter file = new StreamWriter(FilePath))
                {
                    file.Write(sb.ToString());
                    file.Flush();
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("File Write Exception: " + ex.Message);
            }
        }
    }
}
