/*
 * Resets the stored GPU core overclock preset by scanning every video controller that WMI reports
 * and matching its name against a fixed list of NVIDIA GeForce models. Each matched model has a
 * rank, kept in one local counter. A model writes GPU_Core_Preset under the Scenario key only when
 * its rank is higher than the best seen so far, so on a machine with several adapters the
 * highest-ranked match sets the final value whatever the enumeration order. Most models reset the
 * preset to 0, while a GTX 1650 with certain CPU types and an RTX 3070 or 3080 in certain system
 * families get a non-zero value. If any adapter matched, IsSupOC is then set to 1.
 */
using System;
using CS_CommonAPI;
using NB_Support;
using Microsoft.Win32;

namespace API_Base_Module
{
    static partial class UserScenario
    {
        /// <summary>
        /// Takes no parameters and returns nothing; its only effect is the registry writes made
        /// through C_Registry.
        /// </summary>
        internal static void ResetDefault_NV_OC()
        {

            // WMI query over all display adapters; only the Name property of each result is read.
            System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher("select * from Win32_VideoController");
            // Rank of the best model matched so far, with 0 meaning none. Example: if WMI reports
            // an RTX 3060 and then a GTX 1650, the 3060 raises the rank to 11, the 1650 check sgpu
            // < 6 then fails, and the 3060's write stands. In the reverse order, the 3060
            // overwrites the 1650's value because 11 is greater than 6.
            int sgpu = 0;

            foreach (System.Management.ManagementObject queryObj in searcher.Get())
            {
                // Each adapter gets its own try, so an exception from one adapter skips only that
                // adapter and the scan continues.
                try
                {
                    // A missing or null Name makes ToString throw, and the catch below then drops
                    // this adapter.
                    String querystring = queryObj["Name"].ToString();

                    // Matching is a case-insensitive substring search anywhere in the name. The
                    // else-if chain stops at the first pattern that matches, so branch order
                    // matters for names that contain more than one pattern.
                    if (querystring.IndexOf("nvidia geforce gtx 1050", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (sgpu < 1)
                        {
                            sgpu = 1;
                            // A write happens on every rank increase, so a 1050 Ti writes the
                            // preset twice, first at rank 1 and then at rank 2.
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                        }
                        // The Ti check sits inside the 1050 branch because any name containing
                        // "1050 ti" also contains "1050" and would never reach a separate branch.
                        if (querystring.IndexOf("nvidia geforce gtx 1050 ti", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            if (sgpu < 2)
                            {
                                sgpu = 2;
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            }
                        }
                    }
                    else if (querystring.IndexOf("nvidia geforce gtx 1060", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (sgpu < 3)
                        {

                            sgpu = 3;
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);

                        }
                    }
                    else if (querystring.IndexOf("nvidia geforce gtx 1070", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (sgpu < 4)
                        {
                            sgpu = 4;
                            if (querystring.IndexOf("with max", StringComparison.InvariantCultureIgnoreCase) >= 0)
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            }
                            else
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            }
                        }
                    }
                    else if (querystring.IndexOf("nvidia geforce gtx 1080", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (sgpu < 5)
                        {
                            sgpu = 5;
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                        }
                    }
                    else if (querystring.IndexOf("nvidia geforce gtx 1650", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (sgpu < 6)
                        {
                            sgpu = 6;
                          // GetCpuType is called with empty arguments, up to twice. Only an
                          // Alder_Lake or Intel_11th result gives this model the preset 100.
                          if(Features.GetCpuType("","") == Features.CPU_CodeName.Alder_Lake || Features.GetCpuType("", "") == Features.CPU_CodeName.Intel_11th)
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                            }
                            else
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            }
                        }
                    }
                    else if (querystring.IndexOf("nvidia geforce gtx 1660 ti", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // Only names containing "1660 ti" match here; a plain 1660 falls through
                        // every branch and leaves the rank unchanged.
                        if (sgpu < 7)
                        {
                            sgpu = 7;
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                        }
                    }
                    else if (querystring.IndexOf("nvidia geforce rtx 2060", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (sgpu < 8)
                        {
                            sgpu = 8;
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                        }
                    }
                    else if (querystring.IndexOf("nvidia geforce rtx 2070", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (sgpu < 9)
                        {
                            sgpu = 9;
                            if (querystring.IndexOf("with max", StringComparison.InvariantCultureIgnoreCase) >= 0)
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            }
                            else
                            {                                
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            }
                        }
                    }
                    else if (querystring.IndexOf("nvidia geforce rtx 2080", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (sgpu < 10)
                        {               
                            sgpu = 10;
                            if (querystring.IndexOf("with max", StringComparison.InvariantCultureIgnoreCase) >= 0)
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            }
                            else
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            }
                        }
                    }
                    else if (querystring.IndexOf("nvidia geforce rtx 3060", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (sgpu < 11)
                        {
                            sgpu = 11;
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                        }
                    }
                    else if (querystring.IndexOf("nvidia geforce rtx 3070", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (sgpu < 12)
                        {
                            sgpu = 12;
                            // Only names without "with max" go on to read the BIOS SystemFamily
                            // value from the machine's registry.
                            if (querystring.IndexOf("with max", StringComparison.InvariantCultureIgnoreCase) >= 0)
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            }
                            else
                            {
                                string sysFam = C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemFamily");

                                // Contains is case-sensitive and matches substrings, so a family
                                // string holding GT, GE, Titan or Raider anywhere gets preset 70.
                                // If the lookup or Contains throws, the catch swallows it after
                                // sgpu is already 12. This adapter then still counts as matched
                                // for IsSupOC, but no preset is written for it.
                                if (sysFam.Contains("GT") || sysFam.Contains("GE") || sysFam.Contains("Titan") || sysFam.Contains("Raider"))
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "70", RegistryValueKind.DWord);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                }
                            }
                        }
                    }
                    else if (querystring.IndexOf("nvidia geforce rtx 3080", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (sgpu < 13)
                        {
                            sgpu = 13;
                            if (querystring.IndexOf("with max", StringComparison.InvariantCultureIgnoreCase) >= 0)
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            }
                            else
                            {
                                string sysFam = C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemFamily");

                                // Uses the same family test and the same preset of 70 as the RTX
                                // 3070 branch, including the same behaviour when the lookup
                                // throws.
                                if (sysFam.Contains("GT") || sysFam.Contains("GE") || sysFam.Contains("Titan") || sysFam.Contains("Raider"))
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "70", RegistryValueKind.DWord);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                }
                            }
                        }
                    }
                    else if (querystring.IndexOf("nvidia geforce rtx 3050", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // The RTX 3050 has the highest rank, 14, even though it is tested last. On
                        // a machine with several adapters it therefore overrides every other
                        // matched model.
                        if (sgpu < 14)
                        {
                            sgpu = 14;
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                        }
                    }
                }
                catch
                {  
                    // Any exception is ignored here, and the loop moves on to the next controller.
                    ;
                }
            }

            // IsSupOC is written only when some adapter matched. With no match the method writes
            // nothing, so any IsSupOC or GPU_Core_Preset value already stored stays as it was.
            if (sgpu != 0)
            {
                // Unlike the preset writes, which pass strings, this value is passed as an
                // integer.
                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "IsSupOC", 1, RegistryValueKind.DWord);
            }
        }
    }
}
