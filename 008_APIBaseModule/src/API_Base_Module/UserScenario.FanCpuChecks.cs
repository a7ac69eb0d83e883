/*
 * Reads fan-curve defaults from firmware and seeds overclocking ranges, storing both as values
 * under the registry path Component\Base Module\Scenario\. Check_Fan reads the fan data through
 * the WmiAcpiLib2 method interface when its major version is 2 or higher, and through root\WMI
 * class queries otherwise. It runs detection again only when the EC firmware version string
 * changes or a recheck is forced, and it retries once after a two-second wait using the
 * class-level isReCheckFan flag. Check_CPU_OC acts only on "GT" platforms with listed CPU names.
 * It either raises IsSupOC when a preset is already stored or writes CPU ratio, GPU core and VRAM
 * ranges plus per-core values. Both methods read DataCenter state directly, so DataCenter must be
 * set up before either is called.
 */
using System;
using System.Threading;
using Microsoft.Win32;
using System.Management;
using CS_CommonAPI;


namespace API_Base_Module
{
    internal static partial class UserScenario
    {
        /* Fan curve detect */
        internal static void Check_Fan(bool isReCheck = false)
        {
            // Holds the current EC firmware identifier. It is compared with the stored "ECversion"
            // value to decide whether the fan data must be read again.
            string _ecVersion = "";

            // Newer firmware interfaces (major version 2 and up) report the EC version as a
            // property. Older ones fall back to a raw read through MemRwService, whose hex-string
            // result serves as the version string.
            if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
            {
                _ecVersion = DataCenter._wmiAcpiLib2.EcFwVersionAndDate;
            }
            else
            {
                _ecVersion = MemoryIO.MemRwService.Read_To_Hex_String("A0", 16);
            }

            // IsSupOCtest is set to 3 on every call, before the version check, so it is written
            // even when fan detection is skipped.
            C_Registry.SetKeyValue(
                @"Component\Base Module\Scenario\",
                "IsSupOCtest",
                3,
                RegistryValueKind.DWord);

            // Detection runs on a forced recheck or when the stored ECversion differs from the
            // current one. The first call on a new system also runs it, as long as the stored
            // value does not equal _ecVersion. Otherwise the method ends here and the earlier fan
            // strings stay in the registry.
            if (isReCheck || C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "ECversion") != _ecVersion)
            {
                // FAN_default gathers the temperature points of both curves, CPU first and then
                // GPU. FAN_Default_data gathers the matching fan-speed points in the same order.
                // Each value is followed by ';' except the very last one, so a full read gives
                // twelve entries, such as "a;b;c;d;e;f;g;h;i;j;k;l".
                string FAN_default = "";
                string FAN_Default_data = "";
                // Row counter for the older WMI query path. It is reset to zero before each query,
                // because the switch selects values by their position in the result set.
                int i = 0;

                /* CPU FAN detect */
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    IXTERIO.WmiAcpiLib2.InvokeResults result;
                    // Argument 0x01 selects the CPU curve. The GPU section below sends the same
                    // call with 0x02.
                    result = DataCenter._wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.Get_WMIMethod_CPU_Info, 0x01, new byte[] { 0x00, 0x00, 0x00 });
                    // Data is used only when the invoke succeeded and Flag is positive. Otherwise
                    // nothing is appended, and the emptiness check further down decides whether to
                    // retry.
                    if (result.InvokeMethodResult && (result.Flag > 0))
                    {
                        // Takes Data[0] and Data[3] through Data[7], skipping indexes 1 and 2. The
                        // six values become the CPU half of FAN_default.
                        FAN_default = FAN_default + result.Data[0] + ";";
                        FAN_default = FAN_default + result.Data[3] + ";";
                        FAN_default = FAN_default + result.Data[4] + ";";
                        FAN_default = FAN_default + result.Data[5] + ";";
                        FAN_default = FAN_default + result.Data[6] + ";";
                        FAN_default = FAN_default + result.Data[7] + ";";
                    }

                    // This second method returns the fan-speed points. Here Data[1] through
                    // Data[6] are taken, which is a different index window from the temperature
                    // read above.
                    result = DataCenter._wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.Get_WMIMethod_GPU_Info, 0x01, new byte[] { 0x00, 0x00, 0x00 });
                    if (result.InvokeMethodResult && result.Flag > 0)
                    {
                        FAN_Default_data = FAN_Default_data + result.Data[1] + ";";
                        FAN_Default_data = FAN_Default_data + result.Data[2] + ";";
                        FAN_Default_data = FAN_Default_data + result.Data[3] + ";";
                        FAN_Default_data = FAN_Default_data + result.Data[4] + ";";
                        FAN_Default_data = FAN_Default_data + result.Data[5] + ";";
                        FAN_Default_data = FAN_Default_data + result.Data[6] + ";";
                    }
                }
                else
                {
                    // Older firmware exposes the curve as rows of the PELRAVEL_CPU class, one
                    // value per row in the "CPU" property. Rows are picked by their position in
                    // the enumeration order.
                    ManagementObjectSearcher cpu_searcher = new ManagementObjectSearcher(@"root\WMI", "SELECT * FROM PELRAVEL_CPU");
                    i = 0x00;
                    foreach (ManagementObject result in cpu_searcher.Get())
                    {
                        // Rows 4 to 9 go to the temperature string and rows 0x0B to 0x10 go to the
                        // fan string. Rows 0 to 3, row 0x0A and anything past 0x10 are ignored.
                        // For example, a 17-row result contributes six values to each string.
                        switch (i)
                        {
                            case 0x04:
                                FAN_default = FAN_default + result["CPU"] + ";";
                                break;
                            case 0x05:
                                FAN_default = FAN_default + result["CPU"] + ";";
                                break;
                            case 0x06:
                                FAN_default = FAN_default + result["CPU"] + ";";
                                break;
                            case 0x07:
                                FAN_default = FAN_default + result["CPU"] + ";";
                                break;
                            case 0x08:
                                FAN_default = FAN_default + result["CPU"] + ";";
                                break;
                            case 0x09:
                                FAN_default = FAN_default + result["CPU"] + ";";
                                break;
                            // Row 0x0B assigns instead of appending, so it starts FAN_Default_data
                            // over. In the VGA loop below, the same row appends.
                            case 0x0B:
                                FAN_Default_data = result["CPU"] + ";";
                                break;
                            case 0x0C:
                                FAN_Default_data = FAN_Default_data + result["CPU"] + ";";
                                break;
                            case 0x0D:
                                FAN_Default_data = FAN_Default_data + result["CPU"] + ";";
                                break;
                            case 0x0E:
                                FAN_Default_data = FAN_Default_data + result["CPU"] + ";";
                                break;
                            case 0x0F:
                                FAN_Default_data = FAN_Default_data + result["CPU"] + ";";
                                break;
                            case 0x10:
                                FAN_Default_data = FAN_Default_data + result["CPU"] + ";";
                                break;
                        }
                        // Advances for every row, including skipped ones, so the case labels
                        // always refer to absolute row positions.
                        i++;
                    }
                }

                /* GPU FAN detect */
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    IXTERIO.WmiAcpiLib2.InvokeResults result;
                    // Same CPU_Info call with argument 0x02, which gives the GPU curve's
                    // temperature points. They are appended after the CPU ones in FAN_default.
                    result = DataCenter._wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.Get_WMIMethod_CPU_Info, 0x02, new byte[] { 0x00, 0x00, 0x00 });
                    if (result.InvokeMethodResult && (result.Flag > 0))
                    {
                        FAN_default = FAN_default + result.Data[0] + ";";
                        FAN_default = FAN_default + result.Data[3] + ";";
                        FAN_default = FAN_default + result.Data[4] + ";";
                        FAN_default = FAN_default + result.Data[5] + ";";
                        FAN_default = FAN_default + result.Data[6] + ";";
                        // The last value has no trailing ';', which closes FAN_default. If this
                        // branch fails, the string keeps the trailing separator from the CPU half.
                        FAN_default = FAN_default + result.Data[7];
                    }

                    // GPU fan-speed points from GPU_Info with argument 0x02, using the same
                    // Data[1] to Data[6] window as the CPU read.
                    result = DataCenter._wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.Get_WMIMethod_GPU_Info, 0x02, new byte[] { 0x00, 0x00, 0x00 });
                    if (result.InvokeMethodResult && (result.Flag > 0))
                    {
                        FAN_Default_data = FAN_Default_data + result.Data[1] + ";";
                        FAN_Default_data = FAN_Default_data + result.Data[2] + ";";
                        FAN_Default_data = FAN_Default_data + result.Data[3] + ";";
                        FAN_Default_data = FAN_Default_data + result.Data[4] + ";";
                        FAN_Default_data = FAN_Default_data + result.Data[5] + ";";
                        // No separator after the final value, matching the end of FAN_default.
                        FAN_Default_data = FAN_Default_data + result.Data[6];
                    }
                }
                else
                {
                    // The older path for the GPU curve queries PELRAVEL_VGA and reads the "VGA"
                    // property, using the same row positions as the CPU query.
                    ManagementObjectSearcher vga_searcher = new ManagementObjectSearcher(@"root\WMI", "SELECT * FROM PELRAVEL_VGA");
                    i = 0x00;
                    // The counter i was reset just above, so positions here count from the first
                    // VGA row.
                    foreach (ManagementObject result in vga_searcher.Get())
                    {
                        switch (i)
                        {
                            case 0x04:
                                FAN_default = FAN_default + result["VGA"] + ";";
                                break;
                            case 0x05:
                                FAN_default = FAN_default + result["VGA"] + ";";
                                break;
                            case 0x06:
                                FAN_default = FAN_default + result["VGA"] + ";";
                                break;
                            case 0x07:
                                FAN_default = FAN_default + result["VGA"] + ";";
                                break;
                            case 0x08:
                                FAN_default = FAN_default + result["VGA"] + ";";
                                break;
                            case 0x09:
                                // Row 9 is the last temperature value and is added without ';',
                                // which ends FAN_default.
                                FAN_default = FAN_default + result["VGA"];
                                break;
                            // Unlike the CPU loop, row 0x0B here appends, so the GPU speeds follow
                            // the CPU speeds already collected.
                            case 0x0B:
                                FAN_Default_data = FAN_Default_data + result["VGA"] + ";";
                                break;
                            case 0x0C:
                                FAN_Default_data = FAN_Default_data + result["VGA"] + ";";
                                break;
                            case 0x0D:
                                FAN_Default_data = FAN_Default_data + result["VGA"] + ";";
                                break;
                            case 0x0E:
                                FAN_Default_data = FAN_Default_data + result["VGA"] + ";";
                                break;
                            case 0x0F:
                                FAN_Default_data = FAN_Default_data + result["VGA"] + ";";
                                break;
                            case 0x10:
                                // Row 0x10 ends FAN_Default_data without a trailing separator.
                                FAN_Default_data = FAN_Default_data + result["VGA"];
                                break;
                        }
                        i++;
                    }
                }

                // Detection counts as failed if either string is empty or whitespace. A partial
                // read, with only one of the two curves present, still counts as success and is
                // stored.
                if (String.IsNullOrWhiteSpace(FAN_default) || String.IsNullOrWhiteSpace(FAN_Default_data))
                {
                    // isReCheckFan is class-level state shared across calls. Once it is set, a
                    // failed read is never retried again while it stays true. In that case nothing
                    // except ECversion below is written.
                    if (isReCheckFan == false)
                    {
                        // The flag is set before the recursive call, so the nested Check_Fan(true)
                        // cannot retry a second time. This bounds the recursion to one level.
                        isReCheckFan = true;
                        // Records the failure as error = "FAN" before the retry. The nested call
                        // does not clear this value, even if it succeeds.
                        C_Registry.SetKeyValue(
                                        @"Component\Base Module\Scenario\",
                                        "error",
                                        "FAN",
                                        RegistryValueKind.String);
                        // The predicate always returns false, so SpinUntil simply runs until its
                        // 2000 ms timeout. This acts as a two-second blocking delay before the
                        // retry.
                        SpinWait.SpinUntil(() => { return false; }, 2000);
                        // isReCheck = true skips the version comparison, so the nested call reads
                        // the data again even though the version string is the same.
                        Check_Fan(true);
                    }
                }
                else
                {
                    // The message shows only a timestamp and the EC version, not the collected
                    // values.
                    System.Diagnostics.Debug.WriteLine(
                        "{0} Check_Fan: Default_Temp, ECversion = {1}",
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        _ecVersion);

                    // Default_Temp gets the combined temperature points. The fan-speed string is
                    // written unchanged to Default_Fan, User_Fan and High_Fan, so any stored user
                    // or high curve is replaced by the defaults.
                    C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "Default_Temp",
                            FAN_default,
                            RegistryValueKind.String);
                    C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "Default_Fan",
                            FAN_Default_data,
                            RegistryValueKind.String);
                    C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "User_Fan",
                            FAN_Default_data,
                            RegistryValueKind.String);
                    C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "High_Fan",
                            FAN_Default_data,
                            RegistryValueKind.String);
                    // Menu_Fan is seeded only when Support_TDP is set. Otherwise its earlier
                    // value, if any, stays in place.
                    if (Support_TDP)
                    {
                        C_Registry.SetKeyValue(
                                @"Component\Base Module\Scenario\",
                                "Menu_Fan",
                                FAN_Default_data,
                                RegistryValueKind.String);
                    }
                }

                // ECversion is stored whether or not detection succeeded. A later call without
                // isReCheck on the same firmware therefore skips detection. After a retry, the
                // nested call and then this outer call both write the same value.
                C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "ECversion",
                        _ecVersion,
                        RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Seeds XTU and overclocking registry values for a fixed set of CPU names. It leaves
        /// existing presets alone unless reset_OC is set or the stored CPU_Preset reads as -1.
        /// </summary>
        internal static void Check_CPU_OC()
        {
            // Only platforms whose MKT string contains "GT" (a case-sensitive match) are handled.
            // All others return with nothing written.
            if (!DataCenter.PlatformInfo.MKT.Contains("GT")) return;

            string cpu_name = "";
            // Any failure while reading the CPU name is swallowed and leaves an empty string. An
            // empty name matches none of the checks below, so the method writes nothing.
            try { cpu_name = DataCenter.PlatformInfo.CPUInfo.Name.ToLower(); } catch { }

            // The && binds tighter than the ||, so the first clause means any name containing both
            // "i9" and "hk". The rest are exact model substrings. An i9 "hk" name that none of the
            // later branches match only gets isSupportXTU and the four GPU zero values at the end.
            if (cpu_name.Contains("i9") && cpu_name.Contains("hk") ||
                    cpu_name.Contains("i7-10700kf") ||
                    cpu_name.Contains("i9-10900kf") ||
                    cpu_name.Contains("i9-9900k") ||
                    cpu_name.Contains("i9-10900k") ||
                    cpu_name.Contains("i7-10700k") ||
                    cpu_name.Contains("i7-9700k"))
            {
                // Set for every name that passes the gate, including when the existing-preset
                // branch below returns early.
                isSupportXTU = true;

                // Sums NumberOfCores over every Win32_Processor instance. For example, one package
                // reporting 8 cores gives 8, and later produces the per-core keys _0 to _7.
                int cpu_core_total = 0;
                foreach (ManagementObject core in new ManagementObjectSearcher("Select * from Win32_Processor").Get())
                {
                    cpu_core_total += int.Parse(core["NumberOfCores"].ToString());
                }

                // When reset_OC is false and CPU_Preset holds anything other than -1, existing
                // presets are kept and IsSupOC is raised by 2 instead. Each call in this state
                // adds another 2. For example, a stored 1 becomes 3, and then 5 on the next call.
                if (!reset_OC && C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "CPU_Preset") != -1)
                {
                    int overclock_value = C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "IsSupOC");
                    overclock_value += 2;
                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "IsSupOC",
                        overclock_value,
                        RegistryValueKind.DWord);

                    return;
                }

                // Checked first, so "i9-10900kf" and "i7-10700kf" are caught here, and they would
                // match through their "k" forms anyway. "i9-9900k" is not in this list and is
                // handled by the last branch.
                if (cpu_name.Contains("i9-10900k")
                    || cpu_name.Contains("i9-10980hk")
                    || cpu_name.Contains("i7-10700k")
                    || cpu_name.Contains("i7-9700k")
                    || cpu_name.Contains("i7-10700kf")
                    || cpu_name.Contains("i9-10900kf")
                    )
                {
                    // This group gets CPU preset 48 with a range of 48 to 50, GPU core 0 to 150,
                    // and VRAM 0 to 250. All GPU presets start at 0.
                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "CPU_Preset",
                        "48",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "CPU_Maximum",
                        "50",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "CPU_Minimum",
                        "48",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "GPU_Core_Preset",
                        "0",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "GPU_Core_Maximum",
                        "150",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "GPU_Core_Minimum",
                        "0",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "GPU_VRAM_Preset",
                        "0",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "GPU_VRAM_Minimum",
                        "0",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "GPU_VRAM_Maximum",
                        "250",
                        RegistryValueKind.DWord);

                    // Each detected core gets matching High_CPU_Core_n and User_CPU_Core_n values
                    // equal to the CPU preset. A core total of 0 writes no per-core keys.
                    for (int i = 0; i < cpu_core_total; i++)
                    {
                        C_Registry.SetKeyValue(
                                @"Component\Base Module\Scenario\",
                                "High_CPU_Core_" + i,
                                48,
                                RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(
                                @"Component\Base Module\Scenario\",
                                "User_CPU_Core_" + i,
                                48,
                                RegistryValueKind.DWord);
                    }
                }
                else if (cpu_name.Contains("i9-8950hk"))
                {
                    // The i9-8950hk uses a lower CPU range of 43 to 47, with preset 43.
                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "CPU_Preset",
                        "43",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "CPU_Maximum",
                        "47",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "CPU_Minimum",
                        "43",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "GPU_Core_Preset",
                        "0",
                        RegistryValueKind.DWord);

                    // Wider GPU limits for this model: core maximum 200 and VRAM maximum 300.
                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "GPU_Core_Maximum",
                        "200",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "GPU_Core_Minimum",
                        "0",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "GPU_VRAM_Preset",
                        "0",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "GPU_VRAM_Minimum",
                        "0",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "GPU_VRAM_Maximum",
                        "300",
                        RegistryValueKind.DWord);

                    // Per-core High and User values follow this model's preset of 43.
                    for (int i = 0; i < cpu_core_total; i++)
                    {
                        C_Registry.SetKeyValue(
                                @"Component\Base Module\Scenario\",
                                "High_CPU_Core_" + i,
                                43,
                                RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(
                                @"Component\Base Module\Scenario\",
                                "User_CPU_Core_" + i,
                                43,
                                RegistryValueKind.DWord);
                    }
                }
                else if (cpu_name.Contains("i9-9980hk"))
                {
                    // For the i9-9980hk, the values depend on a substring of the BIOS version
                    // string. "17A6" is checked first, then "17H1" or "17H2", and any other BIOS
                    // falls through to the last case.
                    string bios_ver = DataCenter.PlatformInfo.BIOS_Ver;
                    if (bios_ver.Contains("17A6"))
                    {
                        // With "17A6", the CPU range is 42 to 45 (preset 42), GPU core maximum is
                        // 150, and VRAM maximum is 250.
                        C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "CPU_Preset",
                        "42",
                        RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "CPU_Maximum",
                            "45",
                            RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "CPU_Minimum",
                            "42",
                            RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "GPU_Core_Preset",
                            "0",
                            RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "GPU_Core_Maximum",
                            "150",
                            RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "GPU_Core_Minimum",
                            "0",
                            RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "GPU_VRAM_Preset",
                            "0",
                            RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "GPU_VRAM_Minimum",
                            "0",
                            RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "GPU_VRAM_Maximum",
                            "250",
                            RegistryValueKind.DWord);

                        for (int i =0; i< cpu_core_total; i++)
                        {
                            C_Registry.SetKeyValue(
                                    @"Component\Base Module\Scenario\",
                                    "High_CPU_Core_" + i,
                                    42,
                                    RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(
                                    @"Component\Base Module\Scenario\",
                                    "User_CPU_Core_" + i,
                                    42,
                                    RegistryValueKind.DWord);
                        }

                    }
                    else if (bios_ver.Contains("17H1") || bios_ver.Contains("17H2"))
                    {
                        // With "17H1" or "17H2", this model gets the same values as the first
                        // group: CPU 48 to 50, GPU core up to 150, VRAM up to 250.
                        C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "CPU_Preset",
                        "48",
                        RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "CPU_Maximum",
                            "50",
                            RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "CPU_Minimum",
                            "48",
                            RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "GPU_Core_Preset",
                            "0",
                            RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "GPU_Core_Maximum",
                            "150",
                            RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "GPU_Core_Minimum",
                            "0",
                            RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "GPU_VRAM_Preset",
                            "0",
                            RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "GPU_VRAM_Minimum",
                            "0",
                            RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "GPU_VRAM_Maximum",
                            "250",
                            RegistryValueKind.DWord);

                        for (int i = 0; i < cpu_core_total; i++)
                        {
                            C_Registry.SetKeyValue(
                                    @"Component\Base Module\Scenario\",
                                    "High_CPU_Core_" + i,
                                    48,
                                    RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(
                                    @"Component\Base Module\Scenario\",
                                    "User_CPU_Core_" + i,
                                    48,
                                    RegistryValueKind.DWord);
                        }
                    }
                    else
                    {
                        // Any other BIOS uses CPU 42 to 45 together with the wider GPU limits of
                        // 200 and 300, which match the i9-8950hk group.
                        C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "CPU_Preset",
                        "42",
                        RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "CPU_Maximum",
                            "45",
                            RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "CPU_Minimum",
                            "42",
                            RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "GPU_Core_Preset",
                            "0",
                            RegistryValueKind.DWord);

                        // GPU core maximum 200 here, while the "17A6" case of the same CPU uses
                        // 150.
                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "GPU_Core_Maximum",
                            "200",
                            RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "GPU_Core_Minimum",
                            "0",
                            RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "GPU_VRAM_Preset",
                            "0",
                            RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "GPU_VRAM_Minimum",
                            "0",
                            RegistryValueKind.DWord);

                        C_Registry.SetKeyValue(
                            @"Component\Base Module\Scenario\",
                            "GPU_VRAM_Maximum",
                            "300",
                            RegistryValueKind.DWord);

                        for (int i = 0; i < cpu_core_total; i++)
                        { 
                            C_Registry.SetKeyValue(
                                    @"Component\Base Module\Scenario\",
                                    "High_CPU_Core_" + i,
                                    42,
                                    RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(
                                    @"Component\Base Module\Scenario\",
                                    "User_CPU_Core_" + i,
                                    42,
                                    RegistryValueKind.DWord);
                        }
                    }

                }
                else if (cpu_name.Contains("i9-9900k"))
                {
                    // The i9-9900k, including names such as "i9-9900kf" that contain it, gets the
                    // same values as the first group.
                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "CPU_Preset",
                        "48",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "CPU_Maximum",
                        "50",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "CPU_Minimum",
                        "48",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "GPU_Core_Preset",
                        "0",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "GPU_Core_Maximum",
                        "150",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "GPU_Core_Minimum",
                        "0",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "GPU_VRAM_Preset",
                        "0",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "GPU_VRAM_Minimum",
                        "0",
                        RegistryValueKind.DWord);

                    C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "GPU_VRAM_Maximum",
                        "250",
                        RegistryValueKind.DWord);

                    // Per-core High and User values are 48, equal to CPU_Preset above.
                    for (int i = 0; i < cpu_core_total; i++)
                    {
                        C_Registry.SetKeyValue(
                                @"Component\Base Module\Scenario\",
                                "High_CPU_Core_" + i,
                                48,
                                RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(
                                @"Component\Base Module\Scenario\",
                                "User_CPU_Core_" + i,
                                48,
                                RegistryValueKind.DWord);
                    }
                }

                // Runs for every name that reaches this point, including unmatched i9 "hk" names.
                // It resets the High and User GPU core and VRAM offsets to 0 after the presets are
                // written.
                C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "High_GPU_Core",
                        0,
                        RegistryValueKind.DWord);

                C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "High_GPU_VRAM",
                        0,
                        RegistryValueKind.DWord);

                C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "User_GPU_Core",
                        0,
                        RegistryValueKind.DWord);

                C_Registry.SetKeyValue(
                        @"Component\Base Module\Scenario\",
                        "User_GPU_VRAM",
                        0,
                        RegistryValueKind.DWord);
            }
        }
    }
}
