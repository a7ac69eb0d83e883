/*
 * Fills the registry under Component\Base Module\Scenario with GPU overclocking limits chosen from
 * the installed NVIDIA adapter, and marks the machine as supporting them through IsSupOC. A
 * one-time reset guarded by the IsSupOC_Reset value runs first. The method then returns early if a
 * core preset and a VRAM maximum are already stored, unless the reset_OC flag is set. Otherwise it
 * walks every Win32_VideoController row that WMI reports and matches each adapter name against a
 * ranked chain of model substrings. An adapter may rewrite the ten core and VRAM values only if
 * its rank is higher than any applied so far. After the loop, a core preset that existed before
 * the scan is written back over the three core keys, and IsSupOC is set to 1 only if some adapter
 * matched.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Management;
using NamedPipeClientLib;

using NB_Support;
using CS_CommonAPI;
using Microsoft.Win32;
namespace API_Base_Module
{
    internal static partial class UserScenario
    {
        /// <summary>
        /// Takes no input and returns nothing; its whole result is the set of registry values it
        /// writes. Besides the registry, it reads the reset_OC flag, BaseBoardProduct,
        /// SystemProductName, SpecialMKT_OC and DataCenter.PlatformInfo.MKT from shared state, so
        /// callers should fill these before calling it. A null string among them throws inside the
        /// per-adapter try, and the rest of that adapter's writes are skipped.
        /// </summary>
        internal static void Check_NV_OC()
        {
            // Throughout this method, GetKeyIntValue returning -1 is treated as "value absent".
            // When reset_OC is false and IsSupOC_Reset has never been written, the defaults are
            // reset once and the marker is set to 1 right after, so later calls skip this block.
            // The marker is written after the reset, not before, so if ResetDefault_NV_OC throws,
            // the exception leaves this method with the marker still unset and the reset is tried
            // again on the next call.
            if (!reset_OC && C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "IsSupOC_Reset") == -1)
            {
                ResetDefault_NV_OC();
                // Stored as the int 1, but only its absence (-1) is ever tested, so any other
                // stored value also counts as "reset already done".
                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "IsSupOC_Reset", 1, RegistryValueKind.DWord);
            }
            // Early exit: with reset_OC false, a stored GPU_Core_Preset together with a stored
            // GPU_VRAM_Maximum is taken as proof that limits were computed on an earlier run, so
            // the WMI scan is skipped. If either value is missing, or reset_OC is true, the full
            // detection below runs and overwrites the limits. Example: a machine that has a preset
            // of 0 but no VRAM maximum falls through to the scan.
            if (!reset_OC && C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset") != -1 && C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum") != -1)
            {
                // IsSupOC is re-asserted here because this path returns before the write at the
                // end of the method, which is the only other place that sets it.
                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "IsSupOC", 1, RegistryValueKind.DWord);
                return;
            }
            // A WMI query for all display adapters. Each returned object exposes a Name property
            // that drives every decision below. A machine with both an integrated GPU and a
            // GeForce yields several rows, and they are handled one at a time in the order WMI
            // returns them.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_VideoController");
            // max holds the rank of the best model branch applied so far. 0 means no adapter
            // matched; each model family below has a fixed rank starting at 1. A branch writes its
            // values only if its rank is greater than max. As a result, a later adapter whose
            // branch rank is not above max leaves the earlier branch's values in place. Example: a
            // GTX 1060 (rank 3) seen after an RTX 3060 (rank 12) changes nothing.
            int max = 0;
            string gpuName;
            // Snapshot of the core preset, taken before the loop can rewrite it; -1 means it was
            // absent. It is still set when the loop is reached only if reset_OC is true or
            // GPU_VRAM_Maximum was missing. The block after the loop writes this value back into
            // GPU_Core_Preset, User_GPU_Core and High_GPU_Core. Example: with a stored preset of
            // 40 and a branch that writes 100, all three keys end at 40.
            int gpu_core_preset = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset");
            // If WMI returns no rows, the loop body never runs, max stays 0, and only the preset
            // restore after the loop can write anything; IsSupOC is left as it was.
            foreach (ManagementObject wmi in searcher.Get())
            {
                // Any exception in this block is swallowed by the empty catch at the end of the
                // loop body. Examples are a null Name making ToString throw, or a null
                // SystemFamily, BaseBoardProduct or MKT string making Contains throw. Writes
                // already made for this adapter stay in the registry, max keeps any rank already
                // stored, and the loop moves on to the next adapter.
                try
                {
                    // Matching uses a case-insensitive substring search with the invariant
                    // culture. A name such as "NVIDIA GeForce GTX 1060 6GB" therefore hits the
                    // 1060 branch. The else-if chain stops at the first family whose text occurs
                    // in the name, so the order of the tests matters only where one test string is
                    // contained in another.
                    gpuName = wmi["Name"].ToString();
                    // The 1050 test also matches every 1050 Ti name, because "gtx 1050" is a
                    // substring of "gtx 1050 ti". For that reason the Ti case is handled by a
                    // second check nested inside this branch rather than by its own else-if.
                    if (gpuName.IndexOf("nvidia geforce gtx 1050", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Rank 1. Core range 0 to 150 with preset 0, VRAM range 0 to 250 with
                        // preset 0, and the High_ and User_ core and VRAM values cleared to 0.
                        // Every model branch in the chain writes these same ten keys, so a
                        // higher-ranked adapter found later replaces all of them rather than
                        // leaving a mix of two profiles.
                        if (max < 1)
                        {
                            // max is raised before any registry write. If one of the writes below
                            // throws, rank 1 still counts, and a later adapter of equal or lower
                            // rank will not retry these values.
                            max = 1;
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "150", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "250", RegistryValueKind.DWord);
                            // The High_ and User_ entries receive int literals, while the preset
                            // and limits above are passed as strings. Both forms go to
                            // C_Registry.SetKeyValue with RegistryValueKind.DWord, which does the
                            // actual storing.
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                        // Reached only for names that already matched "gtx 1050". For a 1050 Ti,
                        // the rank-1 block above has just run and set max to 1, so max < 2 holds
                        // and this block overwrites the same ten keys. Trace for a single 1050 Ti
                        // starting from max 0: max becomes 1, then 2, and GPU_Core_Maximum ends at
                        // 200. A plain 1050 fails the Ti test and keeps 150.
                        if (gpuName.IndexOf("nvidia geforce gtx 1050 ti", StringComparison.InvariantCultureIgnoreCase) >= 0 && max < 2)
                        {
                            max = 2;
                            // Only GPU_Core_Maximum differs from the rank-1 write (200 instead of
                            // 150); the other nine keys receive the same values again.
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "250", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce gtx 1060", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Rank 3. Same shape as the 1050 Ti profile, but with a VRAM maximum of
                        // 350. A 1060 seen after any adapter whose branch stored rank 3 or more
                        // changes nothing here.
                        if (max < 3)
                        {
                            max = 3;
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "350", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce gtx 1070", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Rank 4. The "with max" test below, also case-insensitive, chooses
                        // between two profiles that differ only in GPU_VRAM_Maximum: 300 if the
                        // name contains the phrase, 350 otherwise. The core range is 0 to 200 in
                        // both.
                        if (max < 4)
                        {
                            max = 4;
                            if (gpuName.IndexOf("with max", StringComparison.InvariantCultureIgnoreCase) >= 0)
                            {
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "300", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                            }
                            else
                            {
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "350", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                            }
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce gtx 1080", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Rank 5: core 0 to 200, VRAM 0 to 350. Rank 5 is also the value the RTX
                        // 3050 branch further down stores into max, which affects which later
                        // adapters can overwrite that branch's values.
                        if (max < 5)
                        {
                            max = 5;
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "350", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce gtx 1650", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Rank 6. The CPU type from Features.GetCpuType decides the core and VRAM
                        // limits. The four High_ and User_ values written after the if/else are
                        // shared by both arms.
                        if (max < 6)
                        {
                            max = 6;
                            // On WHL_U or CFL_U, the core preset is 100, with core maximum 150 and
                            // VRAM maximum 150. On any other CPU type, the preset is 0, the core
                            // maximum 160 and the VRAM maximum 500. GetCpuType is called a second
                            // time only if the first call does not return WHL_U.
                            if (Features.GetCpuType() == Features.CPU_CodeName.WHL_U || Features.GetCpuType() == Features.CPU_CodeName.CFL_U)
                            {
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "150", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "150", RegistryValueKind.DWord);
                            }
                            else
                            {
                                // Non-matching CPU types get the wider VRAM range of 0 to 500 and
                                // a core range of 0 to 160, both with preset 0.
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "160", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "500", RegistryValueKind.DWord);
                            }
                            // Common tail for both CPU arms. The High_ and User_ core values are
                            // cleared even when the preset above is 100. On a WHL_U or CFL_U
                            // machine, GPU_Core_Preset therefore reads 100 while User_GPU_Core and
                            // High_GPU_Core read 0, unless the restore after the loop writes an
                            // earlier preset over all three.
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce gtx 1660 ti", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Rank 7, reached only by names containing "gtx 1660 ti". A 1660 without
                        // Ti fails every test in the chain, so it leaves max and the registry
                        // unchanged. Core range 0 to 180, VRAM range 0 to 500.
                        if (max < 7)
                        {
                            max = 7;
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "180", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "500", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce rtx 2050", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Rank 8: core 0 to 150 and VRAM 0 to 250, the same limits as a plain GTX
                        // 1050. Its higher rank means these values replace those of any GTX model
                        // above, whatever order the adapters arrive in.
                        if (max < 8)
                        {
                            max = 8;
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "150", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "250", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce rtx 2060", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Rank 9: core 0 to 200 and VRAM 0 to 350, with the presets and
                        // High_/User_ values all 0.
                        if (max < 9)
                        {
                            max = 9;
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "350", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce rtx 2070", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Rank 10. As for the GTX 1070, a name containing "with max" gets a VRAM
                        // maximum of 300 and any other name gets 350. Both use a core range of 0
                        // to 200.
                        if (max < 10)
                        {
                            max = 10;
                            if (gpuName.IndexOf("with max", StringComparison.InvariantCultureIgnoreCase) >= 0)
                            {
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "300", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                            }
                            else
                            {
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "350", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                            }
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce rtx 2080", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Rank 11. Both arms here write core 0 to 200 and VRAM 0 to 300, so for
                        // this model the outcome is the same whether or not the name contains
                        // "with max".
                        if (max < 11)
                        {
                            max = 11;
                            if (gpuName.IndexOf("with max", StringComparison.InvariantCultureIgnoreCase) >= 0)
                            {
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "300", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                            }
                            else
                            {
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "300", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                            }
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce rtx 3060", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Rank 12. From this branch on, the writes come in a different order
                        // (preset, User_ and High_ core first), but the same ten keys are set once
                        // each, so the order has no effect on the final values. Core range 0 to
                        // 200, VRAM range 0 to 200.
                        if (max < 12)
                        {
                            max = 12;
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce rtx 3070", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Rank 13. A "with max" name gets all-zero presets. Any other name
                        // consults the BIOS SystemFamily value to decide the core preset, and
                        // shares the limits written after that choice.
                        if (max < 13)
                        {
                            max = 13;
                            // The test is case-insensitive, so "With Max" also counts. Such names
                            // skip the SystemFamily read entirely.
                            if (gpuName.IndexOf("with max", StringComparison.InvariantCultureIgnoreCase) >= 0)
                            {
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                            }
                            else
                            {
                                // SystemFamily is read from HARDWARE\DESCRIPTION\System\BIOS
                                // through GetExternKeyValue. String.Contains here is ordinal and
                                // case-sensitive, so "GT", "GE", "Titan" or "Raider" must appear
                                // with exactly that casing. Any longer word that contains those
                                // letters also counts. Example: a family of "Raider" selects
                                // preset 70, while "raider" does not. If the read yields null, the
                                // first Contains throws and the catch ends this adapter after max
                                // was already set to 13.
                                string SystemFamily = C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemFamily");
                                if (SystemFamily.Contains("GT") || SystemFamily.Contains("GE") || SystemFamily.Contains("Titan") || SystemFamily.Contains("Raider"))
                                {
                                    // Matching families get 70 for the core preset and for
                                    // User_GPU_Core and High_GPU_Core, so the user and high values
                                    // start at the preset instead of 0. The limits written after
                                    // this if/else are the same for both arms.
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "70", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", "70", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", "70", RegistryValueKind.DWord);
                                }
                                else
                                {
                                    // Families containing none of the four substrings get 0 for
                                    // all three core values, the same result as a "with max" name.
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                }
                                // Shared limits for the non-"with max" 3070: core 0 to 200, VRAM 0
                                // to 200, with the VRAM preset and its High_/User_ values cleared.
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                            }
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce rtx 3080", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Rank 14. Built exactly like the RTX 3070 branch: the same "with max"
                        // split, the same four SystemFamily substrings, and the same 70 core
                        // preset for a matching family.
                        if (max < 14)
                        {
                            max = 14;
                            if (gpuName.IndexOf("with max", StringComparison.InvariantCultureIgnoreCase) >= 0)
                            {
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                            }
                            else
                            {
                                // A fresh read of SystemFamily for this branch. Only one model
                                // branch runs per adapter, so at most one such read happens per
                                // adapter.
                                string SystemFamily = C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemFamily");
                                if (SystemFamily.Contains("GT") || SystemFamily.Contains("GE") || SystemFamily.Contains("Titan") || SystemFamily.Contains("Raider"))
                                {
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "70", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", "70", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", "70", RegistryValueKind.DWord);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                }
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                            }
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce rtx 3050", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // The test lets this model in while max is below 15, and the value then
                        // stored in max is 5. Trace: for an RTX 3050 seen first, max becomes 5. A
                        // later adapter of rank 6 or more, such as a GTX 1650 or any RTX model
                        // above, still passes its own test and replaces these values, while ranks
                        // 1 to 5 do not. Limits: core 0 to 150, VRAM 0 to 150.
                        if (max < 15)
                        {
                            max = 5;
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "150", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "150", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce rtx 4050", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Rank 16. On RPL_P or RPL_HX CPUs, a SystemFamily containing any of six
                        // substrings gives a core preset of 100. Otherwise, and on every other CPU
                        // type, the decision falls to whether SystemProductName is a key of
                        // SpecialMKT_OC.
                        if (max < 16)
                        {
                            max = 16;
                            if (Features.GetCpuType() == Features.CPU_CodeName.RPL_P || Features.GetCpuType() == Features.CPU_CodeName.RPL_HX)
                            {
                                // This family list adds "GP" and "Vector" to the four substrings
                                // used by the RTX 30 branches. Matching is still ordinal and
                                // case-sensitive.
                                string SystemFamily = C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemFamily");
                                if (SystemFamily.Contains("GT") || SystemFamily.Contains("GP") || SystemFamily.Contains("GE") || SystemFamily.Contains("Titan") || SystemFamily.Contains("Raider") || SystemFamily.Contains("Vector"))
                                {
                                    // Preset 100 is written to GPU_Core_Preset as a string and to
                                    // User_GPU_Core and High_GPU_Core as ints. All three end up
                                    // equal, so the user and high settings start at the preset.
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 100, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 100, RegistryValueKind.DWord);
                                }
                                else
                                {
                                    //HX support OC 100 method
                                    int SpecialMKT_value = 0;
                                    // TryGetValue looks up SystemProductName in SpecialMKT_OC. The
                                    // choice between preset 100 and 0 rests on whether that key is
                                    // present.
                                    if (SpecialMKT_OC.TryGetValue(SystemProductName, out SpecialMKT_value))
                                    {
                                        C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 100, RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 100, RegistryValueKind.DWord);
                                    }
                                    else
                                    {
                                        C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                    } 
                                }
                            }
                            else
                            {
                                //HX support OC 100 method
                                int SpecialMKT_value = 0;
                                // On CPU types other than RPL_P and RPL_HX, the SystemFamily test
                                // is skipped entirely, and only the SpecialMKT_OC lookup can raise
                                // the core preset to 100.
                                if (SpecialMKT_OC.TryGetValue(SystemProductName, out SpecialMKT_value))
                                {
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 100, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 100, RegistryValueKind.DWord);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                }
                            }
                            // Shared limits for all RTX 4050 paths: core 0 to 200 and VRAM 0 to
                            // 200. Only the three core preset values above differ between the
                            // paths.
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce rtx 4060", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Rank 17. Same decision tree as the RTX 4050: CPU type first, then
                        // SystemFamily on RPL_P/RPL_HX, then SpecialMKT_OC by product name,
                        // choosing a core preset of 100 or 0 before the shared 0-to-200 limits.
                        if (max < 17)
                        {
                            max = 17;
                            // Trace for an RTX 4060 on an RPL_HX machine whose SystemFamily is
                            // "Vector": the preset, User_ and High_ core values become 100, then
                            // the limits follow. The same machine with an RTX 3070 would get 0,
                            // because the RTX 30 family list has no "Vector".
                            if (Features.GetCpuType() == Features.CPU_CodeName.RPL_P || Features.GetCpuType() == Features.CPU_CodeName.RPL_HX)
                            {
                                string SystemFamily = C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemFamily");
                                if (SystemFamily.Contains("GT") || SystemFamily.Contains("GP") || SystemFamily.Contains("GE") || SystemFamily.Contains("Titan") || SystemFamily.Contains("Raider") || SystemFamily.Contains("Vector"))
                                {
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 100, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 100, RegistryValueKind.DWord);
                                }
                                else
                                {
                                    //HX support OC 100 method
                                    int SpecialMKT_value = 0;
                                    if (SpecialMKT_OC.TryGetValue(SystemProductName, out SpecialMKT_value))
                                    {
                                        C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 100, RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 100, RegistryValueKind.DWord);
                                    }
                                    else
                                    {
                                        C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                    }
                                }
                            }
                            else
                            {
                                //HX support OC 100 method
                                int SpecialMKT_value = 0;
                                if (SpecialMKT_OC.TryGetValue(SystemProductName, out SpecialMKT_value))
                                {
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 100, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 100, RegistryValueKind.DWord);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                } 
                            }
                            // Limits for the RTX 4060 match those of the 4050 and 4070: core 0 to
                            // 200, VRAM 0 to 200.
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce rtx 4070", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Rank 18. The tree and limits are identical to the RTX 4050 and 4060
                        // branches, including the SpecialMKT_OC fallback when the family does not
                        // match.
                        if (max < 18)
                        {
                            max = 18;
                            if (Features.GetCpuType() == Features.CPU_CodeName.RPL_P || Features.GetCpuType() == Features.CPU_CodeName.RPL_HX)
                            {
                                string SystemFamily = C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemFamily");
                                if (SystemFamily.Contains("GT") || SystemFamily.Contains("GP") || SystemFamily.Contains("GE") || SystemFamily.Contains("Titan") || SystemFamily.Contains("Raider") || SystemFamily.Contains("Vector"))
                                {
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 100, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 100, RegistryValueKind.DWord);
                                }
                                else
                                {
                                    //HX support OC 100 method
                                    int SpecialMKT_value = 0;
                                    if (SpecialMKT_OC.TryGetValue(SystemProductName, out SpecialMKT_value))
                                    {
                                        C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 100, RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 100, RegistryValueKind.DWord);
                                    }
                                    else
                                    {
                                        C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                    }
                                }
                            }
                            else
                            {
                                //HX support OC 100 method
                                int SpecialMKT_value = 0;
                                if (SpecialMKT_OC.TryGetValue(SystemProductName, out SpecialMKT_value))
                                {
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 100, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 100, RegistryValueKind.DWord);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                } 
                            }
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce rtx 4080", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Rank 19. Unlike the 4050 to 4070 branches, on RPL_P/RPL_HX a family that
                        // matches none of the six substrings goes straight to preset 0 without
                        // consulting SpecialMKT_OC. The product-name lookup is used here only on
                        // other CPU types.
                        if (max < 19)
                        {
                            max = 19;
                            if (Features.GetCpuType() == Features.CPU_CodeName.RPL_P || Features.GetCpuType() == Features.CPU_CodeName.RPL_HX)
                            {
                                string SystemFamily = C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemFamily");
                                if (SystemFamily.Contains("GT") || SystemFamily.Contains("GP") || SystemFamily.Contains("GE") || SystemFamily.Contains("Titan") || SystemFamily.Contains("Raider") || SystemFamily.Contains("Vector"))
                                {
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 100, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 100, RegistryValueKind.DWord);
                                }
                                else
                                {
                                    // Trace: an RPL_HX machine whose family matches no substring
                                    // and whose SystemProductName is a key of SpecialMKT_OC gets
                                    // preset 0 here. The same machine with an RTX 4070 would get
                                    // 100.
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                }
                            }
                            else
                            {
                                //HX support OC 100 method
                                int SpecialMKT_value = 0;
                                if (SpecialMKT_OC.TryGetValue(SystemProductName, out SpecialMKT_value))
                                {
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 100, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 100, RegistryValueKind.DWord);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                }
                            }
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce rtx 4090", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Rank 20, the highest rank that does not trigger the max > 20 check after
                        // the chain. Its tree matches the RTX 4080 branch, including preset 0 on
                        // RPL_P/RPL_HX when the family does not match.
                        if (max < 20)
                        {
                            max = 20;
                            if (Features.GetCpuType() == Features.CPU_CodeName.RPL_P || Features.GetCpuType() == Features.CPU_CodeName.RPL_HX)
                            {
                                string SystemFamily = C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemFamily");
                                if (SystemFamily.Contains("GT") || SystemFamily.Contains("GP") || SystemFamily.Contains("GE") || SystemFamily.Contains("Titan") || SystemFamily.Contains("Raider") || SystemFamily.Contains("Vector"))
                                {
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 100, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 100, RegistryValueKind.DWord);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                }
                            }
                            else
                            {
                                //HX support OC 100 method
                                int SpecialMKT_value = 0;
                                if (SpecialMKT_OC.TryGetValue(SystemProductName, out SpecialMKT_value))
                                {
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 100, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 100, RegistryValueKind.DWord);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                }
                            }
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce rtx 5090", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Rank 21, the first rank that triggers the model-list check after the
                        // chain. The three core preset values are fixed at 0 before the board
                        // test, so both board arms share them.
                        if (max < 21)
                        {
                            max = 21;
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            // A BaseBoardProduct containing "1833" or "183K" gives a core and VRAM
                            // maximum of 100; any other board gives 200 for both. Contains is
                            // ordinal, so a lower-case "183k" does not match.
                            if (BaseBoardProduct.Contains("1833") || BaseBoardProduct.Contains("183K"))
                            {
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "100", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "100", RegistryValueKind.DWord);
                            }
                            else
                            {
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                            }
                            // Shared tail: the VRAM High_ and User_ values are cleared in both
                            // board arms.
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce rtx 5080", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Rank 22. The board split and values are the same as in the RTX 5090
                        // branch: maxima of 100 for boards containing "1833" or "183K", and 200
                        // otherwise.
                        if (max < 22)
                        {
                            max = 22;
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            if (BaseBoardProduct.Contains("1833") || BaseBoardProduct.Contains("183K"))
                            {
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "100", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "100", RegistryValueKind.DWord);
                            }
                            else
                            {
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                            }
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce rtx 5070", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Case-insensitive search for the two letters "ti" anywhere in the name,
                        // so any word in the name containing them also leads here. Only this arm
                        // applies the board split; the other arm writes maxima of 200 whatever the
                        // board.
                        if (gpuName.IndexOf("ti", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            // Rank 23, with the same board split as the 5090 and 5080: "1833" or
                            // "183K" in BaseBoardProduct gives maxima of 100, and any other board
                            // gives 200.
                            if (max < 23)
                            {
                                max = 23;
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                if (BaseBoardProduct.Contains("1833") || BaseBoardProduct.Contains("183K"))
                                {
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "100", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "100", RegistryValueKind.DWord);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                                }
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                            }
                        }
                        else
                        {
                            // Also rank 23, so two 5070 adapters in one machine, Ti or not, do not
                            // replace each other; whichever WMI returns first keeps its values.
                            // Limits are core 0 to 200 and VRAM 0 to 200, regardless of board.
                            if (max < 23)
                            {
                                max = 23;
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                            }
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce rtx 5060", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Rank 24: all presets 0, core and VRAM ranges 0 to 200, with no board or
                        // CPU condition.
                        if (max < 24)
                        {
                            max = 24;
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (gpuName.IndexOf("nvidia geforce rtx 5050", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Rank 25, the highest in the chain, with the same values as the RTX 5060
                        // branch. No other model branch can replace these values afterwards,
                        // though the max > 20 block below may.
                        if (max < 25)
                        {
                            max = 25;
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }

                    // Sits after the chain but inside the same try, so it runs on every loop
                    // iteration once max exceeds 20. That includes later iterations for adapters
                    // that matched no branch at all. With unchanged MKT and BaseBoardProduct
                    // strings, each run makes the same decision and writes the same values again.
                    if (max > 20)
                    {
                        // Model names tested by substring against DataCenter.PlatformInfo.MKT and
                        // then BaseBoardProduct. Because the test is Contains, an entry also
                        // matches any longer string that includes it. Example: a machine whose MKT
                        // reads "Raider 16 HX B4WGX" already matches the shorter entry "Raider 16
                        // HX B4WG".
                        List<string> GPU_100_Model_List = new List<string>()
                            {
                               "Titan 18 HX A2WJ","Titan 18 HX A2WI","Titan 18 HX A2WH",
                               "Titan 18 HX Dragon Edition Draco Epic A2WJ","Titan 18 HX Dragon Edition Draco Epic A2WI","Titan 18 HX Dragon Edition Draco Epic A2WH",
                               "Raider 18 Max HX A2WJ","Raider 18 Max HX A2WI","Raider 18 Max HX A2WH",
                               "Raider 18 HX A2WJ","Raider 18 HX A2WI","Raider 18 HX A2WH",
                               "Raider 16 Max HX B2WJ","Raider 16 Max HX B2WI","Raider 16 Max HX B2WH",
                               "Raider 16 HX B2WJ","Raider 16 HX B2WI","Raider 16 HX B2WH",
                               "Raider 16 HX B2WG","Raider 16 HX B2WGX","Raider 16 HX B2WF","Raider 16 HX B2WE",
                               "Raider A16 HX B9WJ","Raider A16 HX B9WI","Raider A16 HX B9WH",
                               "Raider A16 HX B8WJ","Raider A16 HX B8WI","Raider A16 HX B8WH",
                               "Stealth 18 HX A2WJ","Stealth 18 HX A2WI","Stealth 18 HX A2WH",
                               "Stealth 16 AI+ B3WJ","Stealth 16 AI+ B3WI","Stealth 16 AI+ B3WH",
                               "Stealth 16 AI+ B3WG","Stealth 16 AI+ B3WGX","Stealth 16 AI+ B3WF","Stealth 16 AI+ B3WE",
                               "Crosshair 16 Max HX E2WGK","Crosshair 16 Max HX E2WGXK","Crosshair 16 Max HX E2WFK","Crosshair 16 Max HX E2WEK",
                               "Crosshair 16 HX E14WG","Crosshair 16 HX E14WGK","Crosshair 16 HX E14WGX","Crosshair 16 HX E14WGXK",
                               "Crosshair 16 HX E14WF","Crosshair 16 HX E14WFK",
                               "Crosshair 16 HX E14WE","Crosshair 16 HX E14WEK",
                               "Crosshair A16 HX E9WGK","Crosshair A16 HX E9WGXK",
                               "Crosshair A16 HX E9WFK",
                               "Crosshair A16 HX E9WEK",
                               "Crosshair A16 HX E8WGK","Crosshair A16 HX E8WGXK",
                               "Crosshair A16 HX E8WFK",
                               "Crosshair A16 HX E8WEK",
                               "Cyborg 15 Max C2WG",
                               "Cyborg 15 Max C2WGX",
                               "Cyborg 15 Max C2WF",
                               "Cyborg 15 Max C2WE",
                               "Cyborg 15 C2WG",
                               "Cyborg 15 C2WGX",
                               "Cyborg 15 C2WF",
                               "Cyborg 15 C2WE",
                               "Cyborg A15 Max C1WG",
                               "Cyborg A15 Max C1WGX",
                               "Cyborg A15 Max C1WF",
                               "Cyborg A15 Max C1WE",
                               "Cyborg A15 C1WG",
                               "Cyborg A15 C1WGX",
                               "Cyborg A15 C1WF",
                               "Cyborg A15 C1WE",
                               "Cyborg 15 Max C13WG",
                               "Cyborg 15 Max C13WF",
                               "Cyborg 15 Max C13WE",
                               "Cyborg 15 C13WF",
                               "Cyborg 15 C13WE",
                               "Cyborg 15 Max C2WGO",
                               "Cyborg 15 Max C2WFO",
                               "Cyborg 15 Max C2WEO",
                               "Cyborg 15 C2WFO",
                               "Cyborg 15 C2WEO",
                               "Cyborg 15 Max C13WGO",
                               "Cyborg 15 Max C13WFO",
                               "Cyborg 15 Max C13WEO",
                               "Cyborg 15 C13WFO",
                               "Cyborg 15 C13WEO",
                               "Crosshair 16 HX MLG Edition E14WGK",
                               "Crosshair 16 HX MLG Edition E14WFK",
                               "Crosshair 16 HX MLG Edition E14WEK",
                               "Cyborg 15 Toy Story Edition C13WE",
                               "Katana 15 HX C14WGK",
                               "Katana 15 HX C14WGXK",
                               "Katana 15 HX C14WFK",
                               "Katana 15 HX C14WEK",
                               "Katana 15 HX C14WGOK",
                               "Katana 15 HX C14WGXOK",
                               "Katana 15 HX C14WFOK",
                               "Katana 15 HX C14WEOK",
                               "Crosshair 18 Max HX B14WG",
                               "Crosshair 18 Max HX B14WGX",
                               "Crosshair 18 Max HX B14WF",
                               "Crosshair 18 Max HX B14WE",
                               "Crosshair 18 Max HX B2WG",
                               "Crosshair 18 Max HX B2WGX",
                               "Crosshair 18 Max HX B2WF",
                               "Crosshair 18 Max HX B2WE",
                               "Katana 18 HX A14WGK",
                               "Katana 18 HX A14WGXK",
                               "Katana 18 HX A14WFK",
                               "Katana 18 HX A14WEK",
                               "Katana 18 HX A2WGK",
                               "Katana 18 HX A2WGXK",
                               "Katana 18 HX A2WFK",
                               "Katana 18 HX A2WEK",
                               "Crosshair 18 Max HX B14WGO",
                               "Crosshair 18 Max HX B14WGXO",
                               "Crosshair 18 Max HX B14WFO",
                               "Crosshair 18 Max HX B14WEO",
                               "Crosshair 18 Max HX B2WGO",
                               "Crosshair 18 Max HX B2WGXO",
                               "Crosshair 18 Max HX B2WFO",
                               "Crosshair 18 Max HX B2WEO",
                               "Katana 18 HX A14WGOK",
                               "Katana 18 HX A14WGXOK",
                               "Katana 18 HX A14WFOK",
                               "Katana 18 HX A14WEOK",
                               "Katana 18 HX A2WGOK",
                               "Katana 18 HX A2WGXOK",
                               "Katana 18 HX A2WFOK",
                               "Katana 18 HX A2WEOK",
                               "Titan 18 HX B4WJ","Titan 18 HX B4WI","Titan 18 HX B4WH",
                               "Raider 18 Max HX B4WJ","Raider 18 Max HX B4WI","Raider 18 Max HX B4WH",
                               "Raider 16 Max HX B4WJ","Raider 16 Max HX B4WI","Raider 16 Max HX B4WH",
                               "Raider 16 HX B4WJ","Raider 16 HX B4WI","Raider 16 HX B4WH",
                               "Crosshair 16 Max HX E4WGK","Crosshair 16 Max HX E4WGXK",
                               "Crosshair 16 Max HX E4WFK",
                               "Crosshair 16 Max HX E4WEK",
                               "Crosshair A16 HX MLG Edition E8WGK","Crosshair A16 HX MLG Edition E8WGXK",
                               "Crosshair A16 HX MLG Edition E8WFK",
                               "Crosshair A16 HX MLG Edition E8WEK",
                               "Cyborg A15 Max C1PWG",
                               "Cyborg A15 Max C1PWF",
                               "Cyborg A15 Max C1PWE",
                               "Cyborg A15 C1PWE",
                               "Raider 16 HX B4WG",
                               "Raider 16 HX B4WGX",
                               "Raider 16 HX B4WF",
                               "Raider 16 HX B4WE",
                               "Raider 16 HX B14WJ",
                               "Raider 16 HX B14WI",
                               "Raider 16 HX B14WH",
                               "Stealth 16 AI+ B4WJ","Stealth 16 AI+ B4WI","Stealth 16 AI+ B4WH",
                               "Stealth 16 AI+ B4WG","Stealth 16 AI+ B4WGX","Stealth 16 AI+ B4WF","Stealth 16 AI+ B4WE",
                               "Crosshair 16 HX MLG Edition E14WGXK",
                               "Crosshair 16 Max HX E4WGK","Crosshair 16 Max HX E4WGXK",
                               "Crosshair 16 Max HX E4WFK",
                               "Crosshair 16 Max HX E4WEK",
                               "Crosshair 18 Max HX E4WG",
                               "Crosshair 18 Max HX E4WGX",
                               "Crosshair 18 Max HX E4WF",
                               "Crosshair 18 Max HX E4WE",
                               "Katana 15 HX C14WGXK",
                               "Katana 15 HX C14WGK",
                               "Katana 15 HX C14WFK",
                               "Katana 15 HX C14WEK",
                               "Katana 15 HX C14WGXOK",
                               "Katana 15 HX C14WGOK",
                               "Katana 15 HX C14WFOK",
                               "Katana 15 HX C14WEOK",
                               "Crosshair 16 Max HX E4WGK","Crosshair 16 Max HX E4WGXK",
                               "Crosshair 16 Max HX E4WFK",
                               "Crosshair 16 Max HX E4WEK",
                               "Crosshair 18 Max HX E4WG",
                               "Crosshair 18 Max HX E4WGX",
                               "Crosshair 18 Max HX E4WF",
                               "Crosshair 18 Max HX E4WE",
                               "Katana 15 HX C14WGXK",
                               "Katana 15 HX C14WGK",
                               "Katana 15 HX C14WFK",
                               "Katana 15 HX C14WEK",
                               "Katana 15 HX C14WGXOK",
                               "Katana 15 HX C14WGOK",
                               "Katana 15 HX C14WFOK",
                               "Katana 15 HX C14WEOK"
                            };
                        // Exists stops at the first entry found inside
                        // DataCenter.PlatformInfo.MKT. Contains is ordinal and case-sensitive, so
                        // the casing in the list must match the source string exactly. If nothing
                        // matches there, BaseBoardProduct is tried as a second source. A null in
                        // either string throws inside the lambda and ends this adapter's try.
                        bool is2024GPU100 = GPU_100_Model_List.Exists(k => DataCenter.PlatformInfo.MKT.Contains(k));
                        if (!is2024GPU100) { is2024GPU100 = GPU_100_Model_List.Exists(k => BaseBoardProduct.Contains(k)); }
                        // A match overrides the RTX 50 branch values: core preset, User_ and High_
                        // core all 100, core maximum 350 and VRAM maximum 2000, with the VRAM
                        // preset and its High_/User_ values 0. Example: an RTX 5090 on a board
                        // containing "1833" first gets maxima of 100 from its branch, then ends
                        // with 350 and 2000 if its MKT contains a listed name.
                        if (is2024GPU100)
                        {
                            // Here the User_ and High_ values are also passed as strings, so all
                            // three core keys hold 100 at the end of this block.
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", "100", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", "100", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum", "350", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum", "2000", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                }
                catch { }
            }
            // Restores the core preset read before the loop, if one existed, into all three core
            // keys. This overrides whatever the branches or the model list wrote, including the
            // list's 100. The maxima, minima and VRAM values computed by the loop stay. If
            // gpu_core_preset is -1, the detected preset is kept. This also runs when no adapter
            // matched, in which case it rewrites the value it read.
            if (gpu_core_preset != -1)
            {
                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", gpu_core_preset, RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "User_GPU_Core", gpu_core_preset, RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "High_GPU_Core", gpu_core_preset, RegistryValueKind.DWord);
            }
            // IsSupOC is set only if some branch set max above 0; the RTX 3050's stored rank of 5
            // and an adapter whose writes later threw both count. If no adapter name matched,
            // IsSupOC is neither written nor cleared, so a value left by an earlier run stays.
            if (max != 0)
            {
                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "IsSupOC", 1, RegistryValueKind.DWord);
            }
        }
    }
}
