using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using CS_CommonAPI;
#if UC_MY_DEVICE
using static UC_Dynamic.DataCenter;
#else
using static PELRAVEL.CentralServer.DataCenter;
#endif
using System.Linq;
using System.Text.RegularExpressions;

namespace PELRAVEL.CentralServer
{
    /// <summary>
    /// Reads hardware details from the registry to find the processor generation and whether this
    /// laptop gets the newer feature set.
    /// </summary>
    class C_NB_Features
    {
        /// <summary>
        /// Caches the Parse result: 0 means not yet parsed, 1 means supported and 2 means not
        /// supported.
        /// </summary>
        private int _Parse = 0;

        const string REG_ForcePassCPU = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\One Dragon Center\NB";
        const string REG_BIOS = @"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS";
        const string REG_CPU = @"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\CentralProcessor\0";
        /// <summary>
        /// Detect Intel Processor Generation by checking Processor Name first.
        /// And check is by BIOS release date wihtin 2018.
        /// Finally check is by Mkt Name.
        /// </summary>
        /// <returns>Intel or AMD Processor Generation.</returns>
        internal static int GetIntelProcessorGeneration(string ProcessorName = "", string ModelName = "", string MarketingName = "")
        {
            // An explicit MarketingName skips the registry read. A missing BIOS key makes GetValue
            // return null, which lands in the catch.
            if (string.IsNullOrEmpty(MarketingName))
            {
                try
                {
                    MarketingName = Registry.GetValue(REG_BIOS, "SystemProductName", "").ToString();
                }
                catch (Exception)
                {
                    MarketingName = "";
                }
            }

            // Check ForcePassCPU from registry                
            try
            {
                // An override value takes priority over all detection. It is stored as an offset
                // from 9, so "1" forces generation 10 and "2" forces 11.
                string vForcePassCPU = Registry.GetValue(REG_ForcePassCPU, "Force_Pass_CPU", "").ToString();
                if (!string.IsNullOrEmpty(vForcePassCPU))
                {
                    int forcePassGen;
                    if (int.TryParse(vForcePassCPU, out forcePassGen))
                    {
                        // Zero, negative and non-numeric override values are ignored, and
                        // detection continues.
                        if (forcePassGen > 0)
                            return forcePassGen + 9;
                    }
                }

            }
            catch (Exception _e)
            {
                Console.WriteLine(_e.Message);
            }

            // -1 is the "unknown" result. It is returned whenever no rule below sets a generation.
            int vGen = -1;
            int vGenExt = -1;
            try
            {
                // check BIOS release date within 2018 or not.
                DateTime vReleaseDate = new DateTime(2012, 8, 1);
                // BIOSReleaseDate is expected as month/day/year, for example "03/15/2020". If it
                // is missing, malformed or out of range, the default date stays, and every "after
                // 2018" check below is false.
                try
                {
                    string biosRelDate = Registry.GetValue(REG_BIOS, "BIOSReleaseDate", "").ToString();
                    string[] items = biosRelDate.SplitRemoveEmptyEntries('/');
                    int month, day, year;
                    if (items.Length == 3 &&
                        int.TryParse(items[0], out month) &&
                        int.TryParse(items[1], out day) &&
                        int.TryParse(items[2], out year))
                    {
                        vReleaseDate = new DateTime(year, month, day);
                    }
                }
                catch { }

                string pName;
                // 只要MktName中含有Xeon字串，先以MktName來判斷
                pName = string.IsNullOrEmpty(ProcessorName) ? Registry.GetValue(REG_CPU, "ProcessorNameString", "").ToString() : ProcessorName;
                // The CPU name comes from the parameter when given, otherwise from the registry.
                if (!string.IsNullOrEmpty(pName))
                {
                    if (pName.IgnoreCaseContains(new[] { "Intel" }))
                    {
                        // Placeholder names that contain both "CPU" and "0000" carry no model
                        // number. The CPUID model in Identifier decides between 11 and 10.
                        if (pName.IgnoreCaseContains(new[] { "CPU", "0000" }))
                        {
                            // 針對首批water和nightblade的機種，ProcessorNameString不是真的CPU名稱
                            string pIdfr = Registry.GetValue(REG_CPU, "Identifier", "").ToString();
                            if (!string.IsNullOrEmpty(pIdfr) && pIdfr.IgnoreCaseContains(new[] { "Model 140" }))
                            {
                                return 11;
                            }
                            return 10;
                        }

                        var cpuNameInfos = pName.SplitRemoveEmptyEntries(' ', '-', '.');
                        foreach (string item in cpuNameInfos)
                        {
                            // Five leading digits, or four digits followed by a letter and a
                            // digit, mean a two-digit generation. "10750H" gives 10 and "1165G7"
                            // gives 11, with the third digit kept as vGenExt.
                            if (Regex.IsMatch(item, @"^\d{5}") || Regex.IsMatch(item, @"^\d{4}[a-zA-Z]\d{1}"))
                            {
                                try
                                {
                                    // The first matching token wins, and the loop breaks even if
                                    // parsing fails.
                                    vGen = Convert.ToInt32(item.Substring(0, 2));
                                    vGenExt = Convert.ToInt32(item.Substring(2, 1));
                                    if (pName.IgnoreCaseContains(new[] { "Xeon" }))
                                    {
                                        // After 2018, Xeon generations are taken from the
                                        // marketing name instead of the model number.
                                        if (vReleaseDate.Year > 2018)
                                        {
                                            vGen = GetCpuGenByMarketingName(string.IsNullOrEmpty(MarketingName) ? "" : MarketingName, true);
                                        }
                                    }
                                }
                                catch { }
                                break;
                            }
                            else if (Regex.IsMatch(item, @"^\d{4}"))
                            {
                                try
                                {
                                    // A plain four-digit token means a one-digit generation.
                                    // "8750H" gives 8 with extension 7.
                                    vGen = Convert.ToInt32(item.Substring(0, 1));
                                    vGenExt = Convert.ToInt32(item.Substring(1, 1));

                                    // Xeon numbering is shifted. "E-2276M" splits on '-' to
                                    // "2276M", which gives 2 + 2 + 5 = 9.
                                    if (pName.IgnoreCaseContains(new[] { "Xeon" }))
                                        vGen = vGen + vGenExt + 5;
                                }
                                catch { }
                                break;
                            }
                        }

                        if (vGen > 0)
                        {
                            // A BIOS after 2018 that reports a generation below 8 is treated as
                            // unreliable, and the marketing name decides instead. Xeon is exempt
                            // because it was handled above.
                            if (vReleaseDate.Year > 2018 &&
                                vGen < 8 &&
                                !pName.IgnoreCaseContains(new[] { "Xeon" }))
                            {
                                vGen = GetCpuGenByMarketingName(string.IsNullOrEmpty(MarketingName) ? "" : MarketingName, true);
                            }
                        }
                    }
                    else if (vReleaseDate.Year > 2018 &&
                        pName.IgnoreCaseContains(new[] { "AMD" }))
                    {
                        // AMD
                        vGen = 10;
                        // AMD is only recognised with a BIOS after 2018; otherwise the result
                        // stays -1. The default is 10 when no model token is found.
                        string BaseBoardProduct = string.IsNullOrEmpty(ModelName) ? Registry.GetValue(REG_BIOS, "BaseBoardProduct", "").ToString() : ModelName;
                        if (!string.IsNullOrEmpty(BaseBoardProduct) &&
                            (!BaseBoardProduct.IgnoreCaseContains(new[] { "14DK" }) || MarketingName.IndexOf("Modern") != 0))
                        {
                            var cpuNameInfos = pName.SplitRemoveEmptyEntries(' ', '-', '.');
                            foreach (string item in cpuNameInfos)
                            {
                                if (Regex.IsMatch(item, @"^\d{4}"))
                                {
                                    // The first digit of the AMD model number is shifted by 7.
                                    // "4800H" gives 4 + 7 = 11, and an unparsable digit falls back
                                    // to 10.
                                    vGen = int.TryParse(item.Substring(0, 1), out vGen) ? vGen + 7 : 10; // +7：第零代是在第三代之後，所以ProcessorNameString中的代數要+7才會正確
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch { }

            return vGen;
        }

        /// <summary>
        /// Get Intel Processor Generation from Marketing name.
        /// </summary>
        /// <returns>Intel or AMD Processor Generation.</returns>
        internal static int GetCpuGenByMarketingName(string MktName, bool isIntel = true)
        {
            // Returns -1 when the name is missing, has fewer than two tokens, or fits none of the
            // patterns below. Exceptions also yield -1.
            int vGen = -1;
            try
            {
                if (string.IsNullOrEmpty(MktName))
                {
                    try
                    {
                        MktName = Registry.GetValue(REG_BIOS, "SystemProductName", "").ToString();
                    }
                    catch (Exception)
                    {
                        MktName = "";
                    }
                }

                // Splitting on space, '-' and '.' means "GL65 Leopard 10SCSR" becomes three
                // tokens.
                var infos = MktName.SplitRemoveEmptyEntries(' ', '-', '.');
                if (infos != null && infos.Length >= 2)
                {
                    // For names starting with P, M or C, the first character of the third token is
                    // dropped before its leading digits are read. Non-Intel results get the same
                    // +7 shift as in GetIntelProcessorGeneration.
                    if ((infos[0].StartsWith("P") || infos[0].StartsWith("M") || infos[0].StartsWith("C")) && infos.Length >= 3)
                    {
                        // infos[2] is somw Gen code like 10SRS, 9SAS, 9SCS
                        //   not contain valid Gen code : PS65 8SC
                        if (isIntel)
                        {
                            // If no digits remain after the drop, RegexMatched_Int gives -1.
                            return RegexMatched_Int(infos[2].Remove(0, 1));
                        }
                        else
                        {
                            // +7：第零代是在第三代之後，所以ProcessorNameString中的代數要+7才會正確
                            return RegexMatched_Int(infos[2].Remove(0, 1)) + 7;
                        }
                    }
                    else if (infos.Length == 2 && Regex.IsMatch(infos[1], @"^\d+")) // MS: 15____
                    {
                        // With two tokens, the leading digits of the second token are the
                        // generation, for example "15...".
                        return RegexMatched_Int(infos[1]);
                    }
                    else if (infos.Length == 3 && Regex.IsMatch(infos[2], @"^\d+")) // GL: 9SCXK, 10SCSR
                    {
                        // With three tokens, the leading digits of the third token are used.
                        // "10SCSR" gives 10 and "9SCXK" gives 9.
                        return RegexMatched_Int(infos[2]);
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
            catch
            {

            }
            return vGen;
        }

        /// <summary>
        /// Get Int32 value from <seealso cref="string"/>.
        /// </summary>
        /// <param name="input">The <c cref="string">input</c> which is the source to get Int32 value.</param>
        /// <returns>
        /// Int32 value matched from <c cref="input"/> parameter. If cannot get valid value, it will return -1.
        /// </returns>
        internal static int RegexMatched_Int(string input)
        {
            // This regex is to match any Int32 value.
            string regex_DecimalChar = @"^\d+";
            // Only leading digits count: "10SCSR" gives 10, and "S10" gives -1.
            Match match = Regex.Match(input, regex_DecimalChar, RegexOptions.IgnoreCase);
            if (match.Success)
            {
                int vReturn;

                // A digit run too large for Int32 fails TryParse and yields -1.
                if (int.TryParse(match.Value, out vReturn))
                {
                    return vReturn;
                }
            }
            return -1;
        }

        internal void Release()
        {
            //  Not thing to do now
        }

        /// <summary>
        /// 判斷是否為3.0機種
        /// </summary>
        internal bool IsSupport()
        {
            // Parse runs once per instance; later calls reuse the cached answer.
            if (_Parse == 0)
            {
                _Parse = Parse() ? 1 : 2;
            }
            return _Parse == 1;
        }

        /// <summary>
        /// 解析規則：
        /// 新機種 Laptop_3.0SPEC.xml
        ///    具有Intel平台 & (已知特殊BIOS除外) &
        ///    EnclosureType == 10 / BaseBoardManufacturer == Micro-star || BaseBoardManufacturer == PELRAVEL || 
        /// </summary>
        private bool Parse()
        {
            // Check is Gaming Lapotp or not.
            byte nEnclosureType = 0;
            try
            {
                // 10 is the SMBIOS chassis type for a notebook. A missing key makes GetValue
                // return null, and ToString then throws, so the answer is false.
                byte.TryParse(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\HardwareConfig\Current", "EnclosureType", "").ToString(), out nEnclosureType);
            }
            catch
            {
                return false;
            }
            
            string strBaseBoardManufacturer = "";
            try
            {
                strBaseBoardManufacturer = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\HardwareConfig\Current", "BaseBoardManufacturer", "").ToString();
            }
            catch { }

            // The manufacturer match is a case-insensitive substring test, so either name anywhere
            // in the value qualifies.
            if ((nEnclosureType == 10) &&
                ((strBaseBoardManufacturer.IndexOf("micro-star", StringComparison.OrdinalIgnoreCase) >= 0) || (strBaseBoardManufacturer.IndexOf("pelravel", StringComparison.OrdinalIgnoreCase) >= 0)))
            {
                // Seems to be Pelravel Gaming Laptop.

                #region Filter some special laptop model / Whitelist
                string CPUName = "";
                try
                {
                    CPUName = Registry.GetValue(REG_CPU, "ProcessorNameString", "").ToString();
                }
                catch
                {
                    return false;
                }
                // These two Xeon parts are accepted before any generation check, so their result
                // does not depend on the processor generation or model lists.
                if (CPUName.IgnoreCaseContains(new[] { "Xeon", "E-2276M" }) ||
                    CPUName.IgnoreCaseContains(new[] { "Xeon", "E-2286M" })
                    )
                {
                    // for AW13 300/800
                    return true;
                }                
                #endregion

                int intelProcessorGen = GetIntelProcessorGeneration();

                string MktName = "";
                try
                {
                    #region Get MktName from Registry
                    MktName = Registry.GetValue(REG_BIOS, "SystemProductName", "").ToString();
                    // Side effect: PlatformInfo.MKT is set only on this path.
                    PlatformInfo.MKT = MktName;
                    #endregion
                }
                catch
                {
                    return false;
                }

                #region Special Laptop Model

                // Below generation 10, support needs an explicit listing: either NB.dat or the
                // per-model rules below.
                if (intelProcessorGen < 10)
                {
                    string pathNB = Path.Combine(PlatformInfo.Path_Data + "NB.dat");
                    if (File.Exists(pathNB))
                    {
                        // for some model + CPU5后的机型：
                        // 這些機器因為使用的是來自CPU5後的CPU，所以理論上說應該要有"ForcePassNBGen", 且實際上某些有ForcePassNBGen的也有在用此重要檔案，所以禁用的意義不大
                        // 1. Use NB.dat file is enable this feature.
                        // 2. Read model name from each line.
                        // 3. Compare current laptop model is in this line or not.
                        try
                        {
                            // Read failures are logged and skipped, so the per-model rules below
                            // still run.
                            string strFileContent = C_File.GetFileContent(pathNB);
                            // An  array containing 0, 1, 2, or  4 line. strArr is not include empty line.
                            string[] strArr = strFileContent.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);

                            foreach (var item in strArr)
                            {
                                if (!string.IsNullOrEmpty(item.Trim()))
                                {
                                    // Any line containing "//" is skipped as a comment. A match
                                    // needs the whole line to equal MktName ignoring case, so
                                    // trailing spaces on a line prevent a match.
                                    if (item.Trim().IndexOf("//") < 0)
                                    {
                                        if (MktName.IgnoreCaseEquals(item))
                                            return true;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                        }
                    }

                    // && binds tighter than ||, so a name containing "9SDR" passes regardless of
                    // the exclusions. Any other variant of the model passes unless it contains one
                    // of the listed codes.
                    if (MktName.IgnoreCaseContains(new[] { "GL65", "Leopard" }))
                    {
                        if (!MktName.IgnoreCaseContains(new[] { "9SCSK" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SCSR" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SCXK" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SCXR" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SDK" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SEK" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SFK" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SFSK" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SFSR" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SFR" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SER" }) ||
                            MktName.IgnoreCaseContains(new[] { "9SDR" }))
                            return true;
                    }
                    else if (MktName.IgnoreCaseContains(new[] { "GP65", "Leopard" }))
                    {
                        // This list also excludes the shorter codes "9SF", "9SE" and "9SD", which
                        // exclude every variant that begins with them except the "9SDR" override.
                        if (!MktName.IgnoreCaseContains(new[] { "9SCSK" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SCSR" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SCXK" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SCXR" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SDK" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SEK" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SFK" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SFSK" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SFS" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SFSR" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SF" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SFR" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SE" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SER" }) &&
                            !MktName.IgnoreCaseContains(new[] { "9SD" }) ||
                            MktName.IgnoreCaseContains(new[] { "9SDR" }))
                            return true;
                    }
                    else if (MktName.IgnoreCaseContains(new[] { "GL75", "Leopard" }))
                    {
                        if (!MktName.IgnoreCaseContains(new[] { "9SCSK" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SCSR" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SCXK" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SCXR" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SDK" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SEK" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SFK" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SFSK" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SFSR" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SFR" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SER" }) ||
                           MktName.IgnoreCaseContains(new[] { "9SDR" }))
                            return true;
                    }
                    else if (MktName.IgnoreCaseContains(new[] { "GP75", "Leopard" }))
                    {
                        if (!MktName.IgnoreCaseContains(new[] { "9SCSK" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SCSR" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SCXK" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SCXR" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SDK" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SEK" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SFK" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SFSK" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SFSR" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SFR" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SER" }) ||
                           MktName.IgnoreCaseContains(new[] { "9SDR" }))
                            return true;
                    }
                    else if (MktName.IgnoreCaseContains(new[] { "GF63", "Thin" }))
                    {
                        // "9SCX" already covers "9SCXR", so the trailing || is what admits 9SCXR
                        // variants.
                        if (!MktName.IgnoreCaseContains(new[] { "9SCS" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SCSR" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SCX" }) ||
                           MktName.IgnoreCaseContains(new[] { "9SCXR" }))
                            return true;
                    }
                    else if (MktName.IgnoreCaseContains(new[] { "GF75", "Thin" }))
                    {
                        // As above, "9SCXK" variants are admitted through the || even though
                        // "9SCX" excludes them.
                        if (!MktName.IgnoreCaseContains(new[] { "9SCS" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SCSR" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SCSK" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SCX" }) &&
                           !MktName.IgnoreCaseContains(new[] { "9SCXR" }) ||
                           MktName.IgnoreCaseContains(new[] { "9SCXK" }))
                            return true;
                    }
                    // 非以上機種
                    return false;
                }
                else if (MktName.StartsWith("P"))
                {
                    // Names starting with "P" are rejected for these specific models; Contains
                    // here is case-sensitive, unlike the checks above.
                    if ((intelProcessorGen < 8) || MktName.Contains("PS42 8RB") || MktName.Contains("PS42 8M") ||
                        MktName.Contains("PS42 Modern 8RC"))
                        return false;
                }
                else
                {
                    // The listed workstation models are rejected, and every other model passes to
                    // the final true.
                    if ((intelProcessorGen < 9) || MktName.Contains("Vortex W25 9SM") || MktName.Contains("Vortex W25 9SL") ||
                        MktName.Contains("Vortex W25 9SK") || MktName.Contains("WT75 9SM") || MktName.Contains("WT75 9SL") ||
                        MktName.Contains("WT75 9SK"))
                        return false;
                }
                #endregion
            }

            return true;
        }
    }
}
