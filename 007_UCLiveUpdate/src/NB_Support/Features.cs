/*
 * Works out, from registry values, processor strings, the BIOS date and version, chassis type,
 * board manufacturer and the system's marketing name, which processor generation a notebook has
 * and whether it qualifies for each supported control application. GetIntelProcessorGeneration
 * combines GetCpuGenerationByIdentifier and GetCpuGenByMarketingName into one generation number
 * that IsSupport and GetUiPlatform consume. IsSupportPelravelCenter works instead from GetCpuType
 * code names and the SystemFamily prefix. Most registry reads go through GetRegValue, which turns
 * missing keys and read errors into caller-supplied defaults. IsSupport leaves its refusal reason
 * in the shared static Reason_NotSupportDcCcBcBp, and IsThisMachineMatchedSpecialCase rebuilds the
 * shared SpecialCasesList on each call.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Security.Cryptography;

namespace NB_Support
{
    public static partial class Features
    {

        #region Registry keyname/valuename
        /// <summary>
        /// Shared by all callers. It is null until ReloadSpecialCasesList first runs, and each
        /// reload replaces it with a new list rather than clearing the old one.
        /// </summary>
        private static List<SupportCase> SpecialCasesList;
        /// <summary>
        /// Every path here includes the hive name, in the form Registry.GetValue expects. The
        /// WOW6432Node paths address the 32-bit view of the software hive.
        /// </summary>
        private const string REG_NB_Root = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\NB";
        private const string REG_ForcePassCPU = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\One Dragon Center\NB";
        private const string REG_BIOS = @"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS";
        private const string REG_CPU = @"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\CentralProcessor\0";
        private const string REG_HardwareConfig = @"HKEY_LOCAL_MACHINE\SYSTEM\HardwareConfig\Current";

        // 驅動開發用，代表工程樣品
        private const int EngineerSampleCpuGen = 9999;
        #endregion

        /// <summary>
        /// Wraps Registry.GetValue so that callers get defaultValue both when the key is missing
        /// (GetValue then returns null) and when the read throws; the exception message only goes
        /// to the console. The result is untyped and call sites cast it, so a value stored with a
        /// different registry type makes the caller's cast throw, which is why many call sites keep
        /// their own try/catch.
        /// </summary>
        private static object GetRegValue(string keyName, string valueName, object defaultValue)
        {
            try
            {
                var value = Registry.GetValue(keyName, valueName, defaultValue);
                if (value == null)
                    return defaultValue;
                return value;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return defaultValue;
        }
        /// <summary>
        /// Maps a processor identifier to a generation using substring tests on its "Model N"
        /// fragment, and returns -1 when the identifier is empty or matches nothing. An empty
        /// argument is replaced by this machine's identifier. Example: an identifier containing
        /// "Model 140 Stepping 1" gives 11.
        /// </summary>
        public static int GetCpuGenerationByIdentifier(string Identifier)
        {
            // -1 is the "unknown" marker that callers test for, e.g. the fallback in
            // GetIntelProcessorGeneration when no model token was found.
            var cpuGeneration = -1;

            if (string.IsNullOrEmpty(Identifier))
            {
                Identifier = Registry.GetValue(REG_CPU, "Identifier", "").ToString();
            }

            // Lets an extra identifier fragment be treated as generation 13 through configuration.
            // It is only tested inside that branch and only when non-empty, so a missing value
            // adds nothing. GetCpuTypeByIdentifier reads the same value and maps it to RaptorLake,
            // which keeps the two in step.
            var addedCpuIdentifier = (string)GetRegValue(REG_NB_Root, "CPU_Identifier", "");

            if (!string.IsNullOrEmpty(Identifier))
            {
                // Branches are tried in order and the first hit wins. These are substring tests,
                // so a longer identifier that contains one of these fragments also matches.
                if (Identifier.IgnoreCaseContains("Model 165"))
                {
                    // CNL-H Comet Lake (8 hard-wired / 14)
                    cpuGeneration = 10;
                }
                else if (Identifier.IgnoreCaseContains("Model 126") || Identifier.IgnoreCaseContains("Model 125"))
                {
                    // ICL-U/Y (10/14nm)
                    cpuGeneration = 10;
                }
                else if (Identifier.IgnoreCaseContains("Model 140") || Identifier.IgnoreCaseContains("Model 141"))
                {
                    // TGL-U/H (10nm SuperFin)
                    cpuGeneration = 11;
                }
                else if (Identifier.IgnoreCaseContains("Model 154") || Identifier.IgnoreCaseContains("Model 151"))
                {
                    cpuGeneration = 12;
                }
                else if (Identifier.IgnoreCaseContains("Model 183") || Identifier.IgnoreCaseContains("Model 186")
                    || (!string.IsNullOrEmpty(addedCpuIdentifier) && Identifier.IgnoreCaseContains(addedCpuIdentifier)))
                {
                    cpuGeneration = 13;
                }
                else if (Identifier.IgnoreCaseContains("Model 170"))
                {
                    cpuGeneration = 14;
                }
            }

            return cpuGeneration;
        }

        /// <summary>
        /// Returns a generation number for the given or current processor, or -1 when it cannot
        /// tell. Precedence runs as follows: a positive Force_Pass_CPU override, then the "0000"
        /// sample-name path, then the model-number token in the processor name with identifier and
        /// marketing-name fallbacks. A separate branch handles the second vendor tag. The value
        /// returned is intProductVendorNo, taken from the leading digits of the model token.
        /// </summary>
        public static int GetIntelProcessorGeneration(string ProcessorName = "", string ModelName = "", string MarketingName = "", string CpuIdentifier = "")
        {
            // Only the later fallbacks read the marketing name, but it is fetched once up front so
            // both fallbacks use the same value.
            if (string.IsNullOrEmpty(MarketingName))
                try
                { MarketingName = GetMarketingName(); }
                catch
                { MarketingName = ""; }

            try
            {
                // A positive string value N yields N + 9 and skips every other check, e.g. "3"
                // gives 12. Zero, a negative number or non-numeric text is ignored. A DWORD value
                // makes the string cast throw, and the catch below ignores it as well.
                var strForceCPU = (string)GetRegValue(REG_ForcePassCPU, "Force_Pass_CPU", "");
                if (!string.IsNullOrEmpty(strForceCPU))
                    if (int.TryParse(strForceCPU, out int idt) && idt > 0)
                        return idt + 9;
            }
            catch { };


            // Both start at -1, so every path that assigns nothing returns "unknown".
            var intCpuGeneration = -1;
            var intProductVendorNo = -1;
            try
            {
                // This default is below the year > 2018 threshold, so without a readable BIOS date
                // every rule that needs a later BIOS stays off.
                var bitDate = new DateTime(2012, 8, 1);
                try
                {
                    // The three slash-separated parts are read as month, day and year. Anything
                    // that does not split into three numeric parts keeps the default, and a
                    // combination DateTime rejects throws into the inner catch, which also keeps
                    // the default.
                    var biosDate = ((string)GetRegValue(REG_BIOS, "BIOSReleaseDate", "")).SplitRemoveEmptyEntries('/');
                    if (biosDate.Length == 3)
                    {
                        if (int.TryParse(biosDate[0], out int m))
                            if (int.TryParse(biosDate[1], out int d))
                                if (int.TryParse(biosDate[2], out int y))
                                    bitDate = new DateTime(y, m, d);
                    }
                }
                catch { };

                // A caller can pass ProcessorName to test a name other than this machine's; an
                // empty one falls back to the registry.
                var cpuName = string.IsNullOrEmpty(ProcessorName) ? (string)GetRegValue(REG_CPU, "ProcessorNameString", "") : ProcessorName;
                if (!string.IsNullOrEmpty(cpuName))
                {
                    if (cpuName.IgnoreCaseContains("Intel"))
                    {
                        // A name containing "0000" is treated as a sample part and the identifier
                        // decides. Any identifier result of 10 or below, including -1, becomes
                        // EngineerSampleCpuGen. Example: identifier generation 12 gives 12, and 10
                        // gives 9999.
                        if (cpuName.IgnoreCaseContains("0000"))
                        {
                            var cpuGenFromIden = GetCpuGenerationByIdentifier(CpuIdentifier);
                            return cpuGenFromIden > 10 ? cpuGenFromIden : EngineerSampleCpuGen;
                        }
                        else
                        {
                            // Splitting on space, hyphen and dot isolates the model token, e.g. a
                            // name containing "-10750H " yields the token "10750H".
                            var objCPU_ModelNames = cpuName.SplitRemoveEmptyEntries(new char[] { ' ', '-', '.' });
                            bool boXeonProcesser = cpuName.IgnoreCaseContains("Xeon");
                            // The first token that matches either pattern ends the loop, whether
                            // or not parsing it succeeds; a parse failure keeps whatever was
                            // already assigned.
                            foreach (var strModelName in objCPU_ModelNames)
                            {
                                // Five leading digits, or four digits followed by a letter and a
                                // digit, take the first two digits: "10750H" gives 10 and "1185G7"
                                // gives 11.
                                if (Regex.IsMatch(strModelName, @"^\d{5}") || Regex.IsMatch(strModelName, @"^\d{4}[a-zA-Z]\d{1}"))
                                {
                                    /* CPU that it name conformed the 5-digit naming convention.
                                    *  e.g.: 10852H
                                    */
                                    try
                                    {
                                        intProductVendorNo = Convert.ToInt32(strModelName.Substring(0, 2));
                                        intCpuGeneration = Convert.ToInt32(strModelName.Substring(2, 1));

                                        // Applies when boXeonProcesser is set and the BIOS is
                                        // later than the year > 2018 threshold. The model digits
                                        // are replaced by the marketing-name generation. That
                                        // result is replaced again by the identifier generation
                                        // when the marketing name gives less than 10 and the
                                        // identifier gives 10 or more.
                                        if (boXeonProcesser && bitDate.Year > 2018)
                                        {
                                            // Bug: Intel Xeon E-2286M may got 10
                                            intProductVendorNo = GetCpuGenByMarketingName(!string.IsNullOrEmpty(MarketingName) ? MarketingName : ""); // Engineering Sample (ES), Qualification Sample (QS) will return -1
                                            var cpuGenFromIden = GetCpuGenerationByIdentifier(CpuIdentifier);
                                            if (intProductVendorNo < 10 && cpuGenFromIden >= 10 && cpuGenFromIden != EngineerSampleCpuGen)
                                                intProductVendorNo = cpuGenFromIden;
                                        }

                                    }
                                    catch
                                    {
                                        break;
                                    }
                                    break;
                                }
                                else if (Regex.IsMatch(strModelName, @"^\d{4}"))
                                {
                                    /* CPU that it name conformed the 4-digit naming convention.
                                    *  e.g.: 9500, (14900HX),
                                    */
                                    try
                                    {
                                        // Four leading digits take the first digit, or the first
                                        // two when the first digit is 1. So "9750H" gives 9, while
                                        // "1165H" gives 11 because no digit follows its letter and
                                        // it reaches this branch.
                                        intProductVendorNo = Convert.ToInt32(strModelName.Substring(0, 1));
                                        if (intProductVendorNo == 1)
                                            intProductVendorNo = Convert.ToInt32(strModelName.Substring(0, 2));
                                        intCpuGeneration = Convert.ToInt32(strModelName.Substring(1, 1));

                                        // For boXeonProcesser names the value is shifted by the
                                        // second digit plus 5: the token "2286M" gives 2 + 2 + 5 =
                                        // 9.
                                        if (boXeonProcesser)
                                            intProductVendorNo += intCpuGeneration + 5;
                                    }
                                    catch
                                    {
                                        break;
                                    }
                                    break;
                                }
                            }
                            // Covers both no model token found (still -1) and a token starting
                            // with 0. The identifier then decides and may itself return -1.
                            if (intProductVendorNo <= 1)
                            {
                                intProductVendorNo = GetCpuGenerationByIdentifier(CpuIdentifier);
                            }

                            // 2019以後的系統，因為ES或QS CPU在Intel err code = 0，暫時使用IDX_REG_MARKETING里應顯示的CPU TYPE來Support CC/BC/BP
                            if (intProductVendorNo > 0 && bitDate.Year > 2018 && intProductVendorNo < 8
                                    && !cpuName.IgnoreCaseContains("Xeon")) //0000 is excluded already at the 1st if
                            {
                                intProductVendorNo = GetCpuGenByMarketingName(!string.IsNullOrEmpty(MarketingName) ? MarketingName : "");
                            }
                        }
                    }
                    else if (bitDate.Year > 2018 && cpuName.IgnoreCaseContains("AMD"))
                    {
                        // This branch is reached only when the BIOS is later than the threshold;
                        // an older BIOS leaves -1. Here 10 is the baseline, raised to 11 below
                        // only when the first four-digit token starts with 3 or higher, e.g.
                        // "5800H" gives series 5 and so 11.
                        intProductVendorNo = 10; // 讓SBC所依賴的InitialValue全部False => IsSupport也會是False

                        var modelSeries = 0;
                        foreach (var strModelName in cpuName.SplitRemoveEmptyEntries(new char[] { ' ', '-', '.' }))
                        {
                            if (Regex.IsMatch(strModelName, @"^\d{4}"))
                            {
                                // A token that matched the pattern starts with a digit, so this
                                // parse of its first character always succeeds.
                                int.TryParse(strModelName.Substring(0, 1), out modelSeries);
                                break;
                            }
                        }
                        // An empty model name skips the raise and leaves 10.
                        var ModelNameString = string.IsNullOrEmpty(ModelName) ? GetModelName() : ModelName;

                        if (!string.IsNullOrEmpty(ModelNameString))
                        {
                            // IndexOf("Modern") == 0 means the marketing name starts with
                            // "Modern". That, together with "14DK" in the model name, keeps the
                            // value at 10.
                            var processorIsQs14 = ModelNameString.IgnoreCaseContains("14DK") && MarketingName.IndexOf("Modern") == 0;
                            if (!processorIsQs14)
                                if (modelSeries >= 3)
                                    intProductVendorNo = 11;
                        }
                    }
                }
            }
            catch { }

            // The outer catch falls through to here, so a failure returns whatever was assigned
            // before it.
            return intProductVendorNo;
        }

        /// <summary>
        /// Reads a generation from the tokens of the marketing name. If there are three or more
        /// tokens and the first starts with P, M or C, the third token loses its first character
        /// and its leading digits are used: "Creator M14 A12VF" gives 12, or 19 when isIntel is
        /// false because 7 is added. Otherwise, exactly two or three tokens use the last token's
        /// leading digits, so "GF63 Thin 9SCX" gives 9. Other shapes give -1.
        /// </summary>
        public static int GetCpuGenByMarketingName(string MktName, bool isIntel = true)
        {
            var id = -1;
            try
            {
                if (string.IsNullOrEmpty(MktName))
                    try
                    { MktName = GetMarketingName(); }
                    catch (Exception)
                    { MktName = ""; }

                var arsName = MktName.SplitRemoveEmptyEntries(new char[] { ' ', '-', '.' });
                if (arsName != null && arsName.Length >= 2)
                {

                    // The prefix test is case-sensitive. A P/M/C name with only two tokens falls
                    // through to the two-token rule below.
                    if (arsName[0].StartsWith("P") || arsName[0].StartsWith("M") || arsName[0].StartsWith("C"))
                    {
                        if (arsName.Length >= 3)
                        {
                            if (isIntel)
                                return RegexMatched_Int(arsName[2].Remove(0, 1));
                            else
                                return RegexMatched_Int(arsName[2].Remove(0, 1))+7;
                        }
                    }
                    if (arsName.Length == 2)
                    {
                        if (Regex.IsMatch(arsName[1], @"^\d+"))
                            return RegexMatched_Int(arsName[1]);
                        else
                            return -1;
                    }
                    else if (arsName.Length == 3)
                    {
                        if (Regex.IsMatch(arsName[2], @"^\d+"))
                            return RegexMatched_Int(arsName[2]);
                        else
                            return -1;
                    }
                }
            }
            catch { };
            return id;
        }
        /// <summary>
        /// Returns the leading run of digits as an int, or -1 when the input does not start with a
        /// digit or the digits overflow int. Example: "12VF" gives 12 and "VF12" gives -1.
        /// </summary>
        internal static int RegexMatched_Int(string input)
        {
            string regexstring = @"^\d+";
            var match = Regex.Match(input, regexstring, RegexOptions.IgnoreCase);
            if (match.Success && int.TryParse(match.Value, out int intCpuGen_ProdVendorID))
                return intCpuGen_ProdVendorID;
            return -1;
        }

        /// <summary>
        /// Runs the full check with an empty BIOSVersion, so the BIOS-version rule reads the
        /// version from the registry.
        /// </summary>
        public static bool IsSupport(int cpuGeneration = -1, string MktName = "", byte EnclosureType = 0, string Manufacturer = "", string CpuIdentifier = "")
        {
            return IsSupport(cpuGeneration, MktName, EnclosureType, Manufacturer, CpuIdentifier, "");
        }


        /// <summary> 由於Intel 12代的處理器具有大小核運作的機制，PELRAVEL Creator Center的CPU+GPU Monitor 必須要調整UI 及抓取數據的方式
        /// PELRAVEL Center因為已經可以相容大小核的處理器，因此多了GEN12/GEN13的product，其他條件未更動
        /// </summary>
        public static bool IsSupport(int cpuGeneration, string MktName, byte EnclosureType, string Manufacturer, string CpuIdentifier, string BIOSVersion)
        {
            // Gates run in order and the first failure returns false: processor name, generation
            // (derived when -1), marketing name, chassis type, manufacturer, then the model rules.
            // The processor name always comes from the registry. A true result leaves any earlier
            // text in Reason_NotSupportDcCcBcBp, and the generation-12 name refusals below return
            // false without setting a reason. Names that no generation rule accepts go on to the
            // NB.dat list and the hard-coded model lists.
            var cpuName = "";
            try
            { cpuName = (string)GetRegValue(REG_CPU, "ProcessorNameString", ""); }
            catch
            {
                Reason_NotSupportDcCcBcBp = "Failed to get ProcessorNameString";
                return false;
            }

            // A caller-supplied generation skips detection. The name read above is passed in so
            // that detection uses the same string.
            if (cpuGeneration == -1)
                cpuGeneration = GetIntelProcessorGeneration(cpuName, "", MktName, CpuIdentifier);
            try
            {
                if (string.IsNullOrEmpty(MktName))
                    MktName = GetMarketingName();
            }
            catch
            {
                Reason_NotSupportDcCcBcBp = "Failed to get Marketing Name";
                return false;
            }

            try
            {
                if (EnclosureType == 0)
                {
                    // A REG_DWORD comes back boxed as int, so it must be unboxed as int before
                    // narrowing to byte, e.g. 10 becomes 0x0A. A missing value gives 0, which the
                    // switch then refuses. A string value makes the cast throw into the catch
                    // below.
                    EnclosureType = (byte)(int)GetRegValue(REG_HardwareConfig, "EnclosureType", 0);
                }

                switch (EnclosureType)
                {
                    case 0x0A: // NoteBook
                    case 0x1F: // Portable
                        break;

                    default:
                        Reason_NotSupportDcCcBcBp = $"EnclosureType == {EnclosureType}, should be 0x0A or 0x1F";
                        return false;
                }

            }
            catch
            {
                Reason_NotSupportDcCcBcBp = "Failed to get EnclosureType";
                return false;
            }

            try
            {
                if (string.IsNullOrEmpty(Manufacturer))
                    Manufacturer = (string)GetRegValue(REG_HardwareConfig, "BaseBoardManufacturer", "");

                // Any passes each list entry to Manufacturer.IgnoreCaseContains, so the
                // manufacturer string read must contain one of the entries. The baseboard value is
                // tried first, then the BIOS system manufacturer.
                if (!MANUFACTURER_LIST.Any(Manufacturer.IgnoreCaseContains))
                {
                    Manufacturer = (string)GetRegValue(REG_BIOS, "SystemManufacturer", "");
                    if (!MANUFACTURER_LIST.Any(Manufacturer.IgnoreCaseContains))
                    {
                        Reason_NotSupportDcCcBcBp = $"Manufacturer = {Manufacturer} is not in the list {{{string.Join(" ; ", MANUFACTURER_LIST)}}}";
                        return false;
                    }
                }
            }
            catch
            {
                Reason_NotSupportDcCcBcBp = "Failed to get Manufacturer";
                return false;
            }

            // These two names pass before any generation rule, whatever generation was detected.
            if (cpuName.IgnoreCaseContains("Xeon", "E-2276M")
                || cpuName.IgnoreCaseContains("Xeon", "E-2286M"))
                return true;

            // Generations 10 to 12 pass, apart from the listed names. Generation 13 and above
            // fails as too new, and that includes EngineerSampleCpuGen.
            if (cpuGeneration >= 10)
            {
                if (cpuGeneration < 13)
                {
                    // These exact marketing names on generations 10 to 12 are refused here and
                    // accepted in IsSupportPelravelCenter, so the two checks split one model set.
                    if (MktName.IgnoreCaseEquals("Modern 14 C12MO")
                        || MktName.IgnoreCaseEquals("Modern 15 B12MO")
                        || MktName.IgnoreCaseEquals("Modern 15 H B12M")
                        || MktName.IgnoreCaseEquals("Creator M14 A12VF")
                        || MktName.IgnoreCaseEquals("Creator M14 A12VE")
                        || MktName.IgnoreCaseEquals("Creator M14 A12UDX")
                        || MktName.IgnoreCaseEquals("Creator M14 A12UCX"))
                    {
                        //2024/3/7  GEN12 is not support, 一直到 3.x 
                        return false;
                    }
                    else if (MktName.IgnoreCaseEquals("Modern 14 C12M") ||
                        MktName.IgnoreCaseEquals("Modern 15 B12M"))
                    {
                        // An empty BIOSVersion is read from the registry, and a failed read counts
                        // as no version.
                        if (string.IsNullOrEmpty(BIOSVersion))
                        {
                            try { BIOSVersion = (string)GetRegValue(REG_BIOS, "BIOSVersion", ""); }
                            catch (Exception) { BIOSVersion = ""; }
                        }

                        // The part after the first dot decides. In "ABC.310" that part is "310",
                        // which starts with 3, so the machine is refused here and accepted by
                        // IsSupportPelravelCenter. A version with no dot, or a part starting with
                        // anything else, passes.
                        if (BIOSVersion.Contains('.'))
                        {
                            var firstBIOSVersion = BIOSVersion.SplitRemoveEmptyEntries('.');
                            if (firstBIOSVersion.Length > 1)
                                if (firstBIOSVersion[1].StartsWith("3"))
                                    return false;
                        }
                        return true;
                    }
                    return true;
                }
                else
                {
                    // 2023/03/28 max = 12
                    Reason_NotSupportDcCcBcBp = "The CPU is too new to be supported.";
                    return false;
                }
            }
            else
            {
                // modern & prestige series, sort and excluded in 2nd generation
                if (MktName.StartsWith("W") || MktName.StartsWith("V"))
                {
                    // Below generation 10, names starting with W or V need generation 9 and names
                    // starting with P need generation 8, minus the listed exclusions. A name that
                    // fails here is not refused yet; it continues to the NB.dat and model-list
                    // checks.
                    if (cpuGeneration >= 9
                        & !MktName.Contains("Vortex W25 9SM")
                        & !MktName.Contains("Vortex W25 9SL")
                        & !MktName.Contains("Vortex W25 9SK")
                        & !MktName.Contains("WT75 9SM")
                        & !MktName.Contains("WT75 9SL")
                        & !MktName.Contains("WT75 9SK")
                        )
                        return true;
                }
                else if (MktName.StartsWith("P"))
                {
                    if (cpuGeneration >= 8
                        & !MktName.Contains("PS42 8RB")
                        & !MktName.Contains("PS42 8M")
                        & !MktName.Contains("PS42 Modern 8RC"))
                        return true;
                }
            }

            // NB.dat is looked up in a Data folder under the WorkDir registry value, or under the
            // entry assembly's folder when that value is missing.
            var MsicBasePath = "";
            var strPath = "";
            try
            {
                var workDirValue = GetRegValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\One Dragon Center\Component\SDK", "WorkDir", null);
                if (workDirValue == null)
                {
                    MsicBasePath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                }
                else
                {
                    MsicBasePath = workDirValue.ToString();
                }
                strPath = Path.Combine(MsicBasePath, "Data", "NB.dat");

                if (File.Exists(strPath))
                {
                    // The file holds one marketing name per line, with any line ending. Blank
                    // lines and lines containing "//" anywhere are skipped. A line accepts the
                    // machine only when it equals the whole marketing name, ignoring case. Any
                    // path or read error is swallowed, and the model lists below still run.
                    foreach (var strName in File.ReadAllText(strPath).Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (string.IsNullOrEmpty(strName.Trim()) || strName.Trim().IndexOf(@"//") >= 0)
                            continue;
                        if (MktName.IgnoreCaseEquals(strName))
                            return true;
                    }
                }
            }
            catch { }

            // Only the first family whose test matches has its suffix list consulted. A name in a
            // listed family with no listed suffix goes straight to the final false.
            if (MktName.IgnoreCaseContains("GL65", "Leopard"))
            {
                if (MktName.IgnoreCaseContains("9SCSK")
                    || MktName.IgnoreCaseContains("9SCSR")
                    || MktName.IgnoreCaseContains("9SCXK")
                    || MktName.IgnoreCaseContains("9SCXR")
                    || MktName.IgnoreCaseContains("9SDK")
                    || MktName.IgnoreCaseContains("9SEK")
                    || MktName.IgnoreCaseContains("9SFK")
                    || MktName.IgnoreCaseContains("9SFSK")
                    || MktName.IgnoreCaseContains("9SFSR")
                    || MktName.IgnoreCaseContains("9SFR")
                    || MktName.IgnoreCaseContains("9SER")
                    || MktName.IgnoreCaseContains("9SDR")
                    )
                    return true;
            }
            else if (MktName.IgnoreCaseContains("GP65", "Leopard"))
            {
                // Unlike GL65, this list also carries the shorter suffixes "9SF", "9SFS", "9SE"
                // and "9SD".
                if (MktName.IgnoreCaseContains("9SCSK")
                    || MktName.IgnoreCaseContains("9SCSR")
                    || MktName.IgnoreCaseContains("9SCXK")
                    || MktName.IgnoreCaseContains("9SCXR")
                    || MktName.IgnoreCaseContains("9SDK")
                    || MktName.IgnoreCaseContains("9SEK")
                    || MktName.IgnoreCaseContains("9SFK")
                    || MktName.IgnoreCaseContains("9SFSK")
                    || MktName.IgnoreCaseContains("9SFS")
                    || MktName.IgnoreCaseContains("9SFSR")
                    || MktName.IgnoreCaseContains("9SF")
                    || MktName.IgnoreCaseContains("9SFR")
                    || MktName.IgnoreCaseContains("9SE")
                    || MktName.IgnoreCaseContains("9SER")
                    || MktName.IgnoreCaseContains("9SD")
                    || MktName.IgnoreCaseContains("9SDR")
                    )
                    return true;
            }
            else if (MktName.IgnoreCaseContains("GL75", "Leopard"))
            {
                if (MktName.IgnoreCaseContains("9SCSK")
                    || MktName.IgnoreCaseContains("9SCSR")
                    || MktName.IgnoreCaseContains("9SCXK")
                    || MktName.IgnoreCaseContains("9SCXR")
                    || MktName.IgnoreCaseContains("9SDK")
                    || MktName.IgnoreCaseContains("9SEK")
                    || MktName.IgnoreCaseContains("9SFK")
                    || MktName.IgnoreCaseContains("9SFSK")
                    || MktName.IgnoreCaseContains("9SFSR")
                    || MktName.IgnoreCaseContains("9SFR")
                    || MktName.IgnoreCaseContains("9SER")
                    || MktName.IgnoreCaseContains("9SDR")
                    )
                    return true;
            }
            else if (MktName.IgnoreCaseContains("GP75", "Leopard"))
            {
                if (MktName.IgnoreCaseContains("9SCSK")
                    || MktName.IgnoreCaseContains("9SCSR")
                    || MktName.IgnoreCaseContains("9SCXK")
                    || MktName.IgnoreCaseContains("9SCXR")
                    || MktName.IgnoreCaseContains("9SDK")
                    || MktName.IgnoreCaseContains("9SEK")
                    || MktName.IgnoreCaseContains("9SFK")
                    || MktName.IgnoreCaseContains("9SFSK")
                    || MktName.IgnoreCaseContains("9SFSR")
                    || MktName.IgnoreCaseContains("9SFR")
                    || MktName.IgnoreCaseContains("9SER")
                    || MktName.IgnoreCaseContains("9SDR")
                    )
                    return true;
            }
            else if (MktName.IgnoreCaseContains("GF63", "Thin"))
            {
                // The thin families list "9SCS" and "9SCX" forms rather than the K and R endings
                // of the larger families; GF75 adds the K forms as well.
                if (MktName.IgnoreCaseContains("9SCS")
                    || MktName.IgnoreCaseContains("9SCSR")
                    || MktName.IgnoreCaseContains("9SCX")
                    || MktName.IgnoreCaseContains("9SCXR")
                    )
                    return true;
            }
            else if (MktName.IgnoreCaseContains("GF75", "Thin"))
            {
                if (MktName.IgnoreCaseContains("9SCS")
                    || MktName.IgnoreCaseContains("9SCSR")
                    || MktName.IgnoreCaseContains("9SCSK")
                    || MktName.IgnoreCaseContains("9SCX")
                    || MktName.IgnoreCaseContains("9SCXR")
                    || MktName.IgnoreCaseContains("9SCXK")
                    )
                    return true;
            }
            else if (MktName.IgnoreCaseContains("GF65", "Thin"))
            {
                // Only the two 9SEX forms are accepted for this family.
                if (MktName.IgnoreCaseContains("9SEX")
                    || MktName.IgnoreCaseContains("9SEXR")
                    )
                    return true;
            }

            // Reached when no rule above returned. It is the only failure reason that includes the
            // detected generation.
            Reason_NotSupportDcCcBcBp = $"CPU gen={cpuGeneration} and no matched criteria.";
            return false;

        }

        /// <summary>
        /// Chooses which UI to show, returned as an int of the private UIPlatform enum. Gaming
        /// marketing names give 1. From generation 11, the business prefixes (Su, Pr, Mo, Cre, W)
        /// give 3, as do two exact generation-10 names. Everything else gives 2, and -1 is returned
        /// if detection throws. Example: "Modern 14 C12M" on generation 12 gives 3, and the same
        /// name on generation 9 gives 2.
        /// </summary>
        public static int GetUiPlatform(int cpuGeneration = -1, string marketingName = "")
        {
            try
            {
                // A negative argument means "detect". Detection can itself return -1, and that
                // ends in the CreatorCenter result.
                if (cpuGeneration < 0)
                    cpuGeneration = GetIntelProcessorGeneration();
                if (string.IsNullOrEmpty(marketingName))
                    marketingName = GetMarketingName();

                // Checked before any generation rule, so gaming names get DragonCenter whatever
                // the processor.
                if (IsGamingNB_MarketingName(marketingName))
                    return (int)UIPlatform.DragonCenter;
                else // 11 ~ 14
                {
                    if (cpuGeneration >= 11)
                    {
                        // IgnoreCaseIndexOf(...) == 0 is used here as a starts-with test.
                        if (marketingName.IgnoreCaseIndexOf("Su") == 0 || marketingName.IgnoreCaseIndexOf("Pr") == 0 || marketingName.IgnoreCaseIndexOf("Mo") == 0 || marketingName.IgnoreCaseIndexOf("Cre") == 0 || marketingName.IgnoreCaseIndexOf("W") == 0)
                            return (int)UIPlatform.BusinessCenter;
                    }
                    else if (cpuGeneration >= 10)
                    {
                        if (marketingName.IgnoreCaseEquals("Modern 14 B4M") ||
                            marketingName.IgnoreCaseEquals("Modern 14 B4MW"))
                            return (int)UIPlatform.BusinessCenter;
                    }

                    // 沒有W開頭，W應該目前都是GEN11以上
                    return (int)UIPlatform.CreatorCenter;
                }

            }
            catch (Exception)
            {
                return (int)UIPlatform.Errors;
            }
        }

        /// <summary>
        /// True when the name starts with A, B, D, G or St, or contains either listed phrase
        /// anywhere. Null or empty gives false.
        /// </summary>
        public static bool IsGamingNB_MarketingName(string marketingName)
        {
            if (!string.IsNullOrEmpty(marketingName))
            {
                if (marketingName.IgnoreCaseIndexOf("A") == 0 || marketingName.IgnoreCaseIndexOf("B") == 0 || marketingName.IgnoreCaseIndexOf("D") == 0 || marketingName.IgnoreCaseIndexOf("G") == 0 || marketingName.IgnoreCaseIndexOf("St") == 0 || marketingName.IgnoreCaseContains("Vortex G") || marketingName.IgnoreCaseContains("VR ONE"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The marketing name is the BIOS SystemProductName value; an unset value gives "".
        /// </summary>
        public static string GetMarketingName()
        {
            return (string)GetRegValue(REG_BIOS, "SystemProductName", "");
        }

        /// <summary>
        /// The model name is the BIOS BaseBoardProduct value; an unset value gives "".
        /// </summary>
        public static string GetModelName()
        {
            return (string)GetRegValue(REG_BIOS, "BaseBoardProduct", "");
        }

        /// <summary> 取得顯卡型號 (抓所有)
        /// Nvidia: GeForce GTX 1070 with Max-Q Design
        /// Intel: Intel(R) UHD Graphics
        /// </summary>
        public static string GetVideoControllerName()
        {
            // Collects the name of every controller the WMI query reports, joined with
            // Environment.NewLine in enumeration order; no controllers gives "".
            string strGraphicsCard = "";

            try
            {
                using (ManagementObjectSearcher mos = new ManagementObjectSearcher("root\\CIMV2", "SELECT Name FROM Win32_VideoController"))
                {
                    foreach (ManagementObject manager in mos.Get())
                    {
                        if (!string.IsNullOrEmpty(strGraphicsCard))
                            strGraphicsCard += Environment.NewLine;
                        strGraphicsCard += Convert.ToString(manager["Name"]);
                    }
                }
            }
            catch (ManagementException e)
            {
                // Only ManagementException is caught, so names gathered before the failure are
                // still returned. Other exceptions reach the caller.
                Console.WriteLine("An error occurred while querying for WMI data: " + e.Message);
            }

            return strGraphicsCard;
        }
        /// <summary>
        /// Code names returned by GetCpuTypeByIdentifier and by the GetCpuType call that
        /// IsSupportPelravelCenter compares against.
        /// </summary>
        public enum CPU_CodeName
        {
            AlderLake_S,
            AlderLake_P,
            TigerLake_H,
            TigerLake_U,
            CometLake_H,
            CometLake_U,
            IceLake,
            OtherProcessor,
            AMD_H,
            AMD_U,
            NewProcessor, // Unknown generation
            OldProcessor, // < 7
            AMD,
            RaptorLake,
            MeteorLake,
            ArrowLake,
            LunarLake,
            EngineerSample, // Processor name = "Model A"
        }

        /// <summary>
        /// GetUiPlatform returns these as plain ints, so the numbers themselves are what callers
        /// see.
        /// </summary>
        private enum UIPlatform
        {
            Errors = -1,
            DragonCenter = 1,
            CreatorCenter = 2,
            BusinessCenter = 3
        }
        /// <summary>
        /// Uses the same identifier fragments as GetCpuGenerationByIdentifier but maps them to code
        /// names, testing "Model 170" first. An empty or unmatched identifier gives OtherProcessor.
        /// Example: "Model 165" gives CometLake_H here and 10 there.
        /// </summary>
        public static CPU_CodeName GetCpuTypeByIdentifier(string CpuIdentifier = "")
        {
            var CpuIdentifier_New = string.IsNullOrEmpty(CpuIdentifier) ? (string)GetRegValue(REG_CPU, "Identifier", "") : CpuIdentifier;
            var addedCpuIdentifier = (string)GetRegValue(REG_NB_Root, "CPU_Identifier", "");

            if (!string.IsNullOrEmpty(CpuIdentifier_New))
            {
                if (CpuIdentifier_New.IgnoreCaseContains("Model 170"))
                    return CPU_CodeName.MeteorLake;
                else if (CpuIdentifier_New.IgnoreCaseContains("Model 183") || CpuIdentifier_New.IgnoreCaseContains("Model 186")
                    || (!string.IsNullOrEmpty(addedCpuIdentifier) && CpuIdentifier_New.IgnoreCaseContains(addedCpuIdentifier)))
                    return CPU_CodeName.RaptorLake;
                else if (CpuIdentifier_New.IgnoreCaseContains("Model 151"))
                    return Features.CPU_CodeName.AlderLake_S;
                else if (CpuIdentifier_New.IgnoreCaseContains("Model 154"))
                    return Features.CPU_CodeName.AlderLake_P;
                else if (CpuIdentifier_New.IgnoreCaseContains("Model 141"))
                    return Features.CPU_CodeName.TigerLake_H;
                else if (CpuIdentifier_New.IgnoreCaseContains("Model 140"))
                    return Features.CPU_CodeName.TigerLake_U;
                else if (CpuIdentifier_New.IgnoreCaseContains("Model 165"))
                    return CPU_CodeName.CometLake_H;
                else if (CpuIdentifier_New.IgnoreCaseContains("Model 126") || CpuIdentifier_New.IgnoreCaseContains("Model 125"))
                    return CPU_CodeName.IceLake;
                else
                    return CPU_CodeName.OtherProcessor;
            }
            else
                return CPU_CodeName.OtherProcessor;
        }


        #region PelravelCenter
        /// <summary>
        /// 依據 ISD-20298, 建立支持 MC 的分流機制(ISD-27227)
        /// </summary>
        public static bool IsSupportPelravelCenter(string ProcessorName = "", string ModelName = "", string MarketingName = "", string SystemFamily = "")
        {
            // Fills each empty argument, reads the BIOS version (a failed read gives ""), and
            // delegates with an empty CpuIdentifier.
            ProcessorName = string.IsNullOrEmpty(ProcessorName) ? (string)GetRegValue(REG_CPU, "ProcessorNameString", "") : ProcessorName;
            ModelName = string.IsNullOrEmpty(ModelName) ? GetModelName() : ModelName;
            MarketingName = string.IsNullOrEmpty(MarketingName) ? GetMarketingName() : MarketingName;
            SystemFamily = string.IsNullOrEmpty(SystemFamily) ? (string)GetRegValue(REG_BIOS, "SystemFamily", "") : SystemFamily;
            string currentBiosVersion = "";
            try
            {
                currentBiosVersion = (string)GetRegValue(REG_BIOS, "BIOSVersion", "");
            }
            catch (Exception)
            {
                currentBiosVersion = "";
            }
            return IsSupportPelravelCenter(ProcessorName, ModelName, MarketingName, SystemFamily, "", currentBiosVersion);


        }
        /// <summary>
        /// 依據 ISD-20298, 建立支持 MC 的分流機制(ISD-27227)
        /// </summary>
        public static bool IsSupportPelravelCenter(string ProcessorName, string ModelName, string MarketingName, string SystemFamily, string CpuIdentifier, string BIOSVersion)
        {
            // Here the SystemFamily prefix marks a gaming notebook, not the marketing name: A, B,
            // G, D or St, case-sensitive because the patterns pass no ignore-case option.
            SystemFamily = string.IsNullOrEmpty(SystemFamily) ? (string)GetRegValue(REG_BIOS, "SystemFamily", "") : SystemFamily;
            bool isGamingNB = Regex.IsMatch(SystemFamily, @"^[ABGD]")
                    || Regex.IsMatch(SystemFamily, @"^St");

            var cpuName = string.IsNullOrEmpty(ProcessorName) ? (string)GetRegValue(REG_CPU, "ProcessorNameString", "") : ProcessorName;
            ModelName = string.IsNullOrEmpty(ModelName) ? GetModelName() : ModelName;
            MarketingName = string.IsNullOrEmpty(MarketingName) ? GetMarketingName() : MarketingName;
            // Unlike in IsSupport, this cast is outside any try, so an EnclosureType stored as
            // something other than a DWORD throws to the caller. A missing value gives 0, which
            // the default branch refuses.
            var EnclosureType = (int)GetRegValue(REG_HardwareConfig, "EnclosureType", 0);

            switch (EnclosureType)
            {
                case 0x0A: // NoteBook
                case 0x1F: // Portable
                    var Manufacturer = (string)GetRegValue(REG_HardwareConfig, "BaseBoardManufacturer", "");
                    // The same manufacturer rule as IsSupport: the baseboard value first, then the
                    // BIOS system manufacturer, and each must contain a list entry.
                    if (!MANUFACTURER_LIST.Any(Manufacturer.IgnoreCaseContains))
                    {
                        Manufacturer = (string)GetRegValue(REG_BIOS, "SystemManufacturer", "");
                        if (!MANUFACTURER_LIST.Any(Manufacturer.IgnoreCaseContains))
                            return false;
                    }

                    // Only the listed code names can pass on processor type. Among them, gaming
                    // families, the newest types and NewProcessor pass outright. The remaining
                    // TigerLake, AlderLake and AMD_H/U types need one of the name or BIOS rules
                    // below.
                    var cpuType = GetCpuType(cpuName, CpuIdentifier);
                    if (cpuType == Features.CPU_CodeName.TigerLake_H || cpuType == Features.CPU_CodeName.TigerLake_U || cpuType == Features.CPU_CodeName.AMD_H || cpuType == Features.CPU_CodeName.AMD_U || cpuType == Features.CPU_CodeName.AlderLake_P || cpuType == Features.CPU_CodeName.AlderLake_S || cpuType == Features.CPU_CodeName.NewProcessor || cpuType == Features.CPU_CodeName.RaptorLake || cpuType == Features.CPU_CodeName.MeteorLake || cpuType == Features.CPU_CodeName.ArrowLake || cpuType == Features.CPU_CodeName.LunarLake)
                    {
                        if (isGamingNB)
                            return true;
                        else if (cpuType == Features.CPU_CodeName.RaptorLake || cpuType == Features.CPU_CodeName.MeteorLake || cpuType == Features.CPU_CodeName.ArrowLake || cpuType == Features.CPU_CodeName.LunarLake || cpuType == Features.CPU_CodeName.NewProcessor)
                        {
                            return true;
                        }
                        else if (MarketingName.IgnoreCaseEquals("Modern 14 C12MO") ||
                            MarketingName.IgnoreCaseEquals("Modern 15 B12MO") ||
                            MarketingName.IgnoreCaseEquals("Modern 15 H B12M") ||
                            MarketingName.IgnoreCaseEquals("Creator M14 A12VF") ||
                            MarketingName.IgnoreCaseEquals("Creator M14 A12VE") ||
                            MarketingName.IgnoreCaseEquals("Creator M14 A12UDX") ||
                            MarketingName.IgnoreCaseEquals("Creator M14 A12UCX"))
                        {
                            return true;
                        }
                        else if (MarketingName.IgnoreCaseEquals("Modern 14 C12M") ||
                            MarketingName.IgnoreCaseEquals("Modern 15 B12M"))
                        {
                            // The mirror of IsSupport: a BIOS version whose part after the first
                            // dot starts with 3, e.g. "ABC.310", passes here and is refused there.
                            if (BIOSVersion.Contains('.'))
                            {
                                var firstBIOSVersion = BIOSVersion.SplitRemoveEmptyEntries('.');
                                if (firstBIOSVersion.Length > 1)
                                    if (firstBIOSVersion[1].StartsWith("3"))
                                        return true;
                            }
                        }
                        else if (IsThisMachineMatchedSpecialCase("PELRAVEL Center", MarketingName, BIOSVersion))
                            return true;

                    }
                    try
                    {
                        // A ForcePassPelravelCenterCheck value of 1 or more passes any CPU type,
                        // but only after the chassis and manufacturer checks.
                        if ((int)GetRegValue(REG_NB_Root, "ForcePassPelravelCenterCheck", -1) >= 1)
                            return true;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }

                    // A positive integer N becomes generation N + 9. A value of 1 gives 10 and
                    // returns false. A value of 2 or more gives 11 or higher and passes only for
                    // gaming families; otherwise it falls through to the final false. Unlike
                    // GetIntelProcessorGeneration, this reads an integer from the root key.
                    var strRegCPUEngSmpForceModel = -1;
                    try
                    {
                        if ((int)GetRegValue(REG_NB_Root, "Force_Pass_CPU", -1) is int idt && idt > 0)
                        {
                            strRegCPUEngSmpForceModel = idt + 9;
                            Console.WriteLine($"might return false, according to cpuGen={strRegCPUEngSmpForceModel}");
                            if (strRegCPUEngSmpForceModel > 10)
                            {
                                if (isGamingNB)
                                    return true;
                            }
                            else
                                return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }

                    Console.WriteLine("return false at the end");
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True only for the three listed marketing-name variants. An empty argument reads this
        /// machine's marketing name.
        /// </summary>
        public static bool IsNORDEVEX(string MarketingName = "")
        {
            MarketingName = string.IsNullOrEmpty(MarketingName) ? GetMarketingName() : MarketingName;

            if (MarketingName.IgnoreCaseContains("Stealth", "16", "Mercedes", "NORDEVEX", "A13VG")
                || MarketingName.IgnoreCaseContains("Stealth", "16", "Mercedes", "NORDEVEX", "A13VF")
                || MarketingName.IgnoreCaseContains("Stealth", "16", "Mercedes", "NORDEVEX", "A13VE"))
                return true;
            return false;
        }

        /// <summary>
        /// reset special cases; the built-in list is used when the content is empty
        /// </summary>
        /// <param name="nb_support_content"></param>
        public static void ReloadSpecialCasesList(string nb_support_content)
        {
            // Always replaces the shared list, so earlier entries are dropped. With empty content
            // it holds the nine built-in cases, and only the Modern 14 C12M and Modern 15 B12M
            // entries require BIOS main version "3".
            SpecialCasesList = new List<SupportCase>();

            if (string.IsNullOrEmpty(nb_support_content))
            {
                SpecialCasesList.Add(new SupportCase() { MarketingName = "Modern 14 C12MO" });
                SpecialCasesList.Add(new SupportCase() { MarketingName = "Modern 15 B12MO" });
                SpecialCasesList.Add(new SupportCase() { MarketingName = "Modern 15 H B12M" });
                SpecialCasesList.Add(new SupportCase() { MarketingName = "Modern 14 C12M", BiosMainVersion = "3" });
                SpecialCasesList.Add(new SupportCase() { MarketingName = "Modern 15 B12M", BiosMainVersion = "3" });
                SpecialCasesList.Add(new SupportCase() { MarketingName = "Creator M14 A12VF" });
                SpecialCasesList.Add(new SupportCase() { MarketingName = "Creator M14 A12VE" });
                SpecialCasesList.Add(new SupportCase() { MarketingName = "Creator M14 A12UDX" });
                SpecialCasesList.Add(new SupportCase() { MarketingName = "Creator M14 A12UCX" });

            }
        }
        /// <summary>
        /// Rebuilds the built-in list on every call, which replaces any list loaded earlier. A case
        /// matches on exact marketing name and on center. With no BiosMainVersion the match alone
        /// is enough; otherwise the segment after the first dot must start with it, e.g. "ABC.310"
        /// against "3" passes. Returns false when nothing matches.
        /// </summary>
        public static bool IsThisMachineMatchedSpecialCase(string currentCenter, string currentMarketingName, string currentBiosVersion)
        {
            bool bIsSupport = false;
            ReloadSpecialCasesList("");
            if (SpecialCasesList != null && SpecialCasesList.Count > 0)
            {
                // Entries match on exact marketing name and on AllowCenter, which defaults to
                // "PELRAVEL Center" for every built-in entry.
                var currentSupportCase = SpecialCasesList.Find(x =>
                x.MarketingName.IgnoreCaseEquals(currentMarketingName) && x.AllowCenter.IgnoreCaseEquals(currentCenter));
                if (currentSupportCase != null)
                {
                    // Seven of the nine built-in cases leave this null, so for them the name match
                    // alone accepts the machine.
                    if (string.IsNullOrEmpty(currentSupportCase.BiosMainVersion))
                        return true;
                    else
                    {
                        if (currentBiosVersion.Contains('.'))
                        {
                            var firstBIOSVersion = currentBiosVersion.SplitRemoveEmptyEntries('.');
                            if (firstBIOSVersion.Length > 1)
                                if (firstBIOSVersion[1].StartsWith(currentSupportCase.BiosMainVersion))
                                    return true;
                        }
                    }
                }
            }
            return bIsSupport;
        }
        #endregion

        /// <summary>
        /// Substrings searched for in the manufacturer strings by both support checks, compared
        /// ignoring case.
        /// </summary>
        private static string[] MANUFACTURER_LIST = new string[] { "SyvaNo International", "PELRAVEL", "SYVANO" };

        /// <summary>
        /// One special-case entry. AllowCenter defaults to the center name that
        /// IsSupportPelravelCenter passes, so every built-in entry applies to that check.
        /// </summary>
        private class SupportCase
        {
            private string _marketingName = null;
            private string _allowCenter = "PELRAVEL Center";
            private string _biosMainVersion = null;
            public string MarketingName
            {
                get { return _marketingName; }
                set { _marketingName = value; }
            }
            public string AllowCenter
            {
                get { return _allowCenter; }
                set { _allowCenter = value; }
            }
            public string BiosMainVersion
            {
                get { return _biosMainVersion; }
                set { _biosMainVersion = value; }
            }
        }
        /// <summary>
        /// Written only on IsSupport's failure paths and never cleared, so it is meaningful only
        /// right after IsSupport returns false.
        /// </summary>
        public static string Reason_NotSupportDcCcBcBp = "";
    }
}
