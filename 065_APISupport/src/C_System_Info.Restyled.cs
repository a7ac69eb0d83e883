/*
 * Builds a plain-text system report and writes it to a file. OutToFile appends sections to one
 * StringBuilder in a fixed order: module versions from DataCenter, platform and OS details, memory
 * and graphics (read first from a registry key, with memory falling back to WMI), disks, network,
 * the active power plan, installed programs and hotfixes. It then writes the text in one go.
 * Parse_ProgramsList fills List_Programs from the two Uninstall registry trees just before the
 * programs section is printed. Failures in the memory and graphics sections are swallowed so the
 * rest of the report is still produced, while the other WMI queries run outside any try.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using Microsoft.Win32;
using CS_CommonAPI;
using CS_CommonAPI.ExtensionMethod;

namespace API_Support
{
    internal class C_System_Info
    {
        /// <summary>
        /// Each entry is "name,version,date" as joined in Parse_ProgramsList, and OutToFile splits
        /// it back on commas.
        /// </summary>
        private List<String> List_Programs = new List<String>();

        /// <summary>
        /// Keeps only programs that have a display name, version and install date and whose
        /// SystemComponent value is not 1. It reads the native Uninstall key first and then the
        /// WOW6432Node copy, where 32-bit programs register. The list is cleared first, so calling
        /// OutToFile again does not pile up entries.
        /// </summary>
        private void Parse_ProgramsList()
        {
            String keyUninstall = "";
            String keyPath = "";
            String strData = "";
            List_Programs.Clear();

            keyUninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            foreach (String keyName in C_Registry.GetExternKeyNames(keyUninstall))
            {
                keyPath = keyUninstall + @"\" + keyName;
                if ((!String.IsNullOrWhiteSpace(C_Registry.GetExternKeyValue(keyPath, @"DisplayName"))) &&
                     (!String.IsNullOrWhiteSpace(C_Registry.GetExternKeyValue(keyPath, @"DisplayVersion"))) &&
                     (!String.IsNullOrWhiteSpace(C_Registry.GetExternKeyValue(keyPath, @"InstallDate"))) &&
                     (C_Registry.GetExternKeyIntValue(keyPath, @"SystemComponent") != 1))
                {

                    strData = C_Registry.GetExternKeyValue(keyPath, @"DisplayName");
                    strData += @"," + C_Registry.GetExternKeyValue(keyPath, @"DisplayVersion");
                    strData += @"," + C_Registry.GetExternKeyValue(keyPath, @"InstallDate");
                    List_Programs.Add(strData);
                }
            }

            keyUninstall = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
            foreach (String keyName in C_Registry.GetExternKeyNames(keyUninstall))
            {
                keyPath = keyUninstall + @"\" + keyName;
                if ((!String.IsNullOrWhiteSpace(C_Registry.GetExternKeyValue(keyPath, @"DisplayName"))) &&
                     (!String.IsNullOrWhiteSpace(C_Registry.GetExternKeyValue(keyPath, @"DisplayVersion"))) &&
                     (!String.IsNullOrWhiteSpace(C_Registry.GetExternKeyValue(keyPath, @"InstallDate"))) &&
                     (C_Registry.GetExternKeyIntValue(keyPath, @"SystemComponent") != 1))
                {

                    strData = C_Registry.GetExternKeyValue(keyPath, @"DisplayName");
                    strData += "," + C_Registry.GetExternKeyValue(keyPath, @"DisplayVersion");
                    strData += "," + C_Registry.GetExternKeyValue(keyPath, @"InstallDate");
                    List_Programs.Add(strData);
                }
            }
        }

        /// <summary>
        /// Each labelled line uses "{0,-30}", which left-aligns the label in 30 characters so every
        /// value starts in the same column.
        /// </summary>
        internal void OutToFile(String FilePath)
        {
            List<Struct_WMIData> wmiInfo = null;
            StringBuilder sysInfo = new StringBuilder();

            sysInfo.AppendLine("------------------");
            sysInfo.AppendLine("Module Information");
            sysInfo.AppendLine("------------------");

            for (int n = 0; n < DataCenter.List_Package_SysInfo.Count; n++)
            {
                sysInfo.AppendLine(string.Format("{0,-30}{1}", DataCenter.List_Package_SysInfo[n].DisplayStr, DataCenter.List_Package_SysInfo[n].LocalVer));
            }

            sysInfo.AppendLine("");
            sysInfo.AppendLine("------------------");
            sysInfo.AppendLine("System Information");
            sysInfo.AppendLine("------------------");
            sysInfo.AppendLine(string.Format("{0,-30}{1}", @"Serial Number:", DataCenter.PlatformInfo.SN));
            sysInfo.AppendLine(string.Format("{0,-30}{1}", @"Product Name:", DataCenter.PlatformInfo.MKT));

            // Win32_OperatingSystem has a single instance, so row 0 is the running OS. An empty
            // result would throw here, since this part is outside any try.
            wmiInfo = EX_WMI.QueryCIMV2(@"select Caption, OSArchitecture from Win32_OperatingSystem");
            // The line ends with the build number and UBR joined by a dot. For example, build 1000
            // with UBR 5 prints "(OS build 1000.5)".
            sysInfo.AppendLine(string.Format("{0,-30}{1} {2} Ver.{3} (OS build {4}.{5})", @"OS:",
                wmiInfo[0].DictData["Caption"],
                wmiInfo[0].DictData["OSArchitecture"],
                C_Registry.GetExternKeyValue(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ReleaseId"),
                DataCenter.PlatformInfo.OS_BuildNumber,
                C_Registry.GetExternKeyIntValue(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "UBR")));

            sysInfo.AppendLine(string.Format("{0,-30}{1}", @"BIOS Version:", DataCenter.PlatformInfo.BIOS_Ver));
            sysInfo.AppendLine(string.Format("{0,-30}{1}", @"BIOS Release Date:", DataCenter.PlatformInfo.BIOS_BuildDate));
            sysInfo.AppendLine(string.Format("{0,-30}{1}", @"CPU:", DataCenter.PlatformInfo.CPUInfo.Name));

            //Memory
            try
            {
                int dramCounts = 0;

                // The 64-bit registry view is tried first, and the 32-bit view only when the key
                // is missing there. regKey keeps whichever key was found, and every per-module
                // value below is read from it.
                RegistryKey regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                regKey = regKey.OpenSubKey(@"SOFTWARE\PELRAVEL\PELRAVEL Center\MB");
                if (regKey != null)
                {
                    // Convert.ToInt32 of a missing value (null) gives 0, which sends the code to
                    // the WMI fallback further down.
                    dramCounts = Convert.ToInt32(regKey.GetValue("DRAM_Counts"));
                }
                else
                {
                    regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                    regKey = regKey.OpenSubKey(@"SOFTWARE\PELRAVEL\PELRAVEL Center\MB");
                    if (regKey != null)
                    {
                        dramCounts = Convert.ToInt32(regKey.GetValue("DRAM_Counts"));
                    }
                }

                if (dramCounts > 0)
                {
                    StringBuilder dramStr = new StringBuilder();
                    long tmpSize = 0;
                    long sumSize = 0;
                    for (int dramIdx = 0; dramIdx < dramCounts; dramIdx++)
                    {
                        // Each module line starts with 30 spaces and " - ", so it sits under the
                        // value column of the "Memory:" line.
                        string tmpDramStr = string.Format("{0,-30} - ", "");

                        // Each field is read in its own try, so a bad value drops only that field
                        // from the line and not the whole module.
                        try
                        {
                            // Convert.ToString of a missing value gives an empty string, so the
                            // empty check skips it.
                            string tmpStr = Convert.ToString(regKey.GetValue(String.Format(@"DRAM_Size_{0}", dramIdx))).Trim();
                            if (!String.IsNullOrEmpty(tmpStr))
                            {
                                // Everything from the first NUL character on is cut off. For
                                // example, "8\0xx" becomes "8".
                                if (tmpStr.IndexOf('\0') != -1)
                                {
                                    tmpStr = tmpStr.Remove(tmpStr.IndexOf('\0')).Trim();
                                }

                                tmpDramStr += String.Format("{0} GB", tmpStr);

                                // Only sizes that parse as whole numbers count toward the total. A
                                // value of "8.5" is shown on the module line but adds nothing to
                                // sumSize.
                                if (Int64.TryParse(tmpStr, out tmpSize))
                                {
                                    sumSize += tmpSize;
                                }
                            }
                        }
                        catch (Exception) { }

                        try
                        {
                            string tmpStr = Convert.ToString(regKey.GetValue(String.Format(@"DRAM_Type_{0}", dramIdx))).Trim();
                            if (!String.IsNullOrEmpty(tmpStr))
                            {
                                if (tmpStr.IndexOf('\0') != -1)
                                {
                                    tmpStr = tmpStr.Remove(tmpStr.IndexOf('\0')).Trim();
                                }

                                tmpDramStr += String.Format(" {0}", tmpStr);

                                // Speed is only read once a type was found, giving for example "
                                // DDR4-3200". Without a type the speed is not shown.
                                try
                                {
                                    string tmpStr2 = Convert.ToString(regKey.GetValue(String.Format(@"DRAM_Speed_{0}", dramIdx))).Trim();
                                    if (!String.IsNullOrEmpty(tmpStr2))
                                    {
                                        if (tmpStr2.IndexOf('\0') != -1)
                                        {
                                            tmpStr2 = tmpStr2.Remove(tmpStr2.IndexOf('\0')).Trim();
                                        }

                                        tmpDramStr += String.Format("-{0}", tmpStr2);
                                    }
                                }
                                catch (Exception) { }
                            }
                        }
                        catch (Exception) { }

                        try
                        {
                            string tmpStr = Convert.ToString(regKey.GetValue(String.Format(@"DRAM_Manufacturer_{0}", dramIdx))).Trim();
                            if (!String.IsNullOrEmpty(tmpStr))
                            {
                                if (tmpStr.IndexOf('\0') != -1)
                                {
                                    tmpStr = tmpStr.Remove(tmpStr.IndexOf('\0')).Trim();
                                }

                                tmpDramStr += String.Format(", {0}", tmpStr);
                            }
                        }
                        catch (Exception) { }

                        try
                        {
                            string tmpStr = Convert.ToString(regKey.GetValue(String.Format(@"DRAM_Model_{0}", dramIdx))).Trim();
                            if (!String.IsNullOrEmpty(tmpStr))
                            {
                                if (tmpStr.IndexOf('\0') != -1)
                                {
                                    tmpStr = tmpStr.Remove(tmpStr.IndexOf('\0')).Trim();
                                }

                                tmpDramStr += String.Format(" {0}", tmpStr);
                            }
                        }
                        catch (Exception) { }

                        dramStr.AppendLine(tmpDramStr);
                    }

                    // The "@ {2}" slot gets an empty string. For example, modules of 8 and 16
                    // produce "Memory:" padded to 30 characters followed by "24 GB @ ".
                    sysInfo.AppendLine(string.Format("{0,-30}{1} GB @ {2}", @"Memory:", sumSize, ""));
                    sysInfo.Append(dramStr.ToString());
                }
                else
                {
                    // Used when the registry gives no module count, or a count of 0 or less.
                    wmiInfo = EX_WMI.QueryCIMV2(@"select Capacity, Manufacturer, Speed, PartNumber, SMBIOSMemoryType from win32_PhysicalMemory");
                    if (wmiInfo.Count > 0)
                    {
                        StringBuilder dramStr = new StringBuilder();
                        Int64 tmpSize = 0;
                        Int64 sumSize = 0;
                        for (int dramIdx = 0; dramIdx < wmiInfo.Count; dramIdx++)
                        {
                            // Capacity is in bytes, and integer division by 1024^3 rounds down. A
                            // 512 MB module (536870912 bytes) therefore shows as 0 GB and adds 0
                            // to the total.
                            tmpSize = Convert.ToInt64(wmiInfo[dramIdx].DictData["Capacity"]) / (1024 * 1024 * 1024);
                            sumSize += tmpSize;
                            string dram_type = string.Empty;
                            // Each listed SMBIOSMemoryType code maps to a type name. Any other
                            // code leaves dram_type empty, so the line reads "GB -speed".
                            switch (Convert.ToString(wmiInfo[dramIdx].DictData["SMBIOSMemoryType"]))
                            {
                                case "24":
                                case "29":
                                    dram_type = "DDR3";
                                    break;
                                case "26":
                                case "30":
                                    dram_type = "DDR4";
                                    break;
                                case "34":
                                case "35":
                                    dram_type = "DDR5";
                                    break;
                                default:
                                    break;
                            }
                            // Speed, Manufacturer and PartNumber are read with ToString. A null in
                            // any of them throws, and the outer catch then drops the whole memory
                            // section, including modules already formatted.
                            dramStr.AppendLine(string.Format("{0,-30} - {1} GB {2}-{3}, {4} {5}",
                                "",
                                tmpSize,
                                dram_type,
                                wmiInfo[dramIdx].DictData["Speed"].ToString().Trim(),
                                wmiInfo[dramIdx].DictData["Manufacturer"].ToString().Trim(),
                                wmiInfo[dramIdx].DictData["PartNumber"].ToString().Trim()));
                        }

                        sysInfo.AppendLine(string.Format("{0,-30}{1} GB @ {2}", @"Memory:", sumSize, ""));
                        sysInfo.Append(dramStr.ToString());
                    }
                }
            }
            catch (Exception) { }

            //VGA
            try
            {
                int vgaCounts = 0;

                // Uses the same 64-bit-then-32-bit lookup as memory. A missing key or a Counts
                // value of 0 prints no graphics lines.
                RegistryKey regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                regKey = regKey.OpenSubKey(@"SOFTWARE\PELRAVEL\PELRAVEL Center\HWInfo\VGA");
                if (regKey != null)
                {
                    vgaCounts = Convert.ToInt32(regKey.GetValue(@"Counts"));
                }
                else
                {
                    regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                    regKey = regKey.OpenSubKey(@"SOFTWARE\PELRAVEL\PELRAVEL Center\HWInfo\VGA");
                    if (regKey != null)
                    {
                        vgaCounts = Convert.ToInt32(regKey.GetValue(@"Counts"));
                    }
                }

                if (vgaCounts > 0)
                {
                    for (int vgaIdx = 0; vgaIdx < vgaCounts; vgaIdx++)
                    {
                        string tmpStr = Convert.ToString(regKey.GetValue(String.Format(@"AdapterName_{0}", vgaIdx))).Trim();
                        Int64 tmpVram = Convert.ToInt64(regKey.GetValue(String.Format(@"VRAM_{0}", vgaIdx).Trim()));
                        string tmpHwId = Convert.ToString(regKey.GetValue(String.Format(@"HardwareID_{0}", vgaIdx))).Trim();

                        // The adapter name is cut at its first NUL character. When nothing is
                        // left, the Chipset value for the same index is used instead.
                        if (tmpStr.IndexOf('\0') != -1)
                        {
                            tmpStr = tmpStr.Remove(tmpStr.IndexOf('\0'));
                        }
                        if (String.IsNullOrEmpty(tmpStr))
                        {
                            tmpStr = Convert.ToString(regKey.GetValue(String.Format(@"Chipset_{0}", vgaIdx))).Trim();
                            if (tmpStr.IndexOf('\0') != -1)
                            {
                                tmpStr = tmpStr.Remove(tmpStr.IndexOf('\0'));
                            }
                        }

                        if (!String.IsNullOrEmpty(tmpStr))
                        {
                            // Values of 1073741824 or more are divided by 1048576, and values from
                            // 1048576 up are divided by 1024; smaller values print unchanged. So
                            // 4294967296 becomes 4096, 4194304 becomes 4096, and 4096 stays 4096.
                            if (tmpVram > 0)
                            {
                                // The value is read as Int64, so 2147483648 bytes or more
                                // still converts.
                                if (tmpVram >= 1073741824)
                                {
                                    tmpVram /= 1048576;
                                }
                                else if (tmpVram >= 1048576)
                                {
                                    tmpVram /= 1024;
                                }

                                sysInfo.AppendLine(string.Format("{0,-30}{1}, {2} MB", @"Graphics:", tmpStr, tmpVram));
                            }
                            else
                            {
                                sysInfo.AppendLine(string.Format("{0,-30}{1}", @"Graphics:", tmpStr));
                            }
                        }

                        // The hardware ID is compared exactly, including letter case, with every
                        // PlatformInfo.VGAInfo entry. Each match that has a VBIOS version adds a
                        // line directly under this adapter's Graphics line.
                        if (!String.IsNullOrEmpty(tmpHwId))
                        {
                            for (int lstIdx = 0; lstIdx < DataCenter.PlatformInfo.VGAInfo.Count; lstIdx++)
                            {
                                if ((!String.IsNullOrEmpty(DataCenter.PlatformInfo.VGAInfo[lstIdx].HardwareID)) &&
                                    (DataCenter.PlatformInfo.VGAInfo[lstIdx].HardwareID.Equals(tmpHwId)))
                                {
                                    if (!String.IsNullOrEmpty(DataCenter.PlatformInfo.VGAInfo[lstIdx].VBIOSVer))
                                    {
                                        sysInfo.AppendLine(string.Format("{0,-30}{1}", @"VBIOS Version:", DataCenter.PlatformInfo.VGAInfo[lstIdx].VBIOSVer));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception) { }

            //StorageDrive
            wmiInfo = EX_WMI.QueryExternal(@"Microsoft\Windows\Storage", @"select MediaType, Model, Size from MSFT_PhysicalDisk");
            for (int n = 0; n < wmiInfo.Count; n++)
            {
                // MediaType 4 is labelled SSD. Every other value, including an unknown one, is
                // labelled HDD.
                if (Convert.ToInt32(wmiInfo[n].DictData["MediaType"]) == 4)
                {
                    // Size is divided by 1024^3 and shown with at most two decimals. For example,
                    // 500107862016 bytes prints as "465.76 GB".
                    sysInfo.AppendLine(string.Format("{0,-30}SSD, {1}, {2:0.##} GB",
                    @"Drive:",
                    wmiInfo[n].DictData["Model"],
                    Convert.ToDouble(wmiInfo[n].DictData["Size"]) / (1024 * 1024 * 1024))
                    );
                }
                else
                {
                    sysInfo.AppendLine(string.Format("{0,-30}HDD, {1}, {2:0.##} GB",
                    @"Drive:",
                    wmiInfo[n].DictData["Model"],
                    Convert.ToDouble(wmiInfo[n].DictData["Size"]) / (1024 * 1024 * 1024))
                    );
                }
            }

            //Network
            for (int n = 0; n < DataCenter.PlatformInfo.LANInfo.Count; n++)
            {
                // One line is printed per LAN entry in PlatformInfo, showing its Chipset value. An
                // empty LAN list prints no network line.
                sysInfo.AppendLine(string.Format("{0,-30}{1}", "Network:", DataCenter.PlatformInfo.LANInfo[n].Chipset));
            }

            // Only the first active plan is printed. Removing the "Microsoft:PowerPlan\{" prefix
            // and the closing brace leaves the bare GUID.
            wmiInfo = EX_WMI.QueryCIMV2(@"power", @"select ElementName, InstanceID, IsActive from Win32_PowerPlan");
            for (int n = 0; n < wmiInfo.Count; n++)
            {
                if (Convert.ToBoolean(wmiInfo[n].DictData["IsActive"]))
                {
                    sysInfo.AppendLine(string.Format("{0,-30}GUID: {1} ({2})", @"Power Plan:",
                        wmiInfo[n].DictData["InstanceID"].ToString().Replace("Microsoft:PowerPlan\\{", "").Replace("}", ""),
                        wmiInfo[n].DictData["ElementName"].ToString()));
                    break;
                }
            }

            sysInfo.AppendLine("");
            sysInfo.AppendLine("---------------------");
            sysInfo.AppendLine("Programs and Features");
            sysInfo.AppendLine("---------------------");

            String[] progItems = null;
            // The list is rebuilt here, just before use, so the section reflects the registry at
            // the time of the report.
            Parse_ProgramsList();
            for (int n = 0; n < List_Programs.Count; n++)
            {
                // Field 0 is the name, left-aligned in 83 characters. Field 1 is the version and
                // field 2 the install date.
                progItems = List_Programs[n].Split(',');
                sysInfo.AppendLine(string.Format("{0,-83}, {1:-22}, {2}", progItems[0], progItems[1], progItems[2]));
            }

            sysInfo.AppendLine("");
            sysInfo.AppendLine("------------------");
            sysInfo.AppendLine("Windows Hotfix");
            sysInfo.AppendLine("------------------");

            wmiInfo = EX_WMI.QueryCIMV2(@"select HotFixID, Description, InstallDate from Win32_QuickFixEngineering");

            for (int n = 0; n < wmiInfo.Count; n++)
            {
                // Hotfix rows use the same 83-character name column as the programs section, so
                // both sections line up.
                sysInfo.AppendLine(string.Format("{0,-83}, {1:-22}, {2}", wmiInfo[n].DictData["HotFixID"], wmiInfo[n].DictData["Description"], wmiInfo[n].DictData["InstallDate"]));
            }

            try
            {
                // StreamWriter creates or overwrites the file. Any failure to open or write it is
                // swallowed, so the caller gets no sign that the report is missing.
                using (StreamWriter writer = new StreamWriter(FilePath))
                {
                    writer.Write(sysInfo.ToString());
                    writer.Flush();
                }
            }
            catch
            {

            }

        }
    }
}
