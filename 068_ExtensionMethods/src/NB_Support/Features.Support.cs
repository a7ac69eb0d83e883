using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Text.RegularExpressions;
using ExtensionMethods;

namespace NB_Support
{
    public static partial class Features
    {
        static string _processorId = null;

        /// <summary>
        /// The GetCpuType numbers that callers compare (int)GetCpuType() with: above
        /// UndefineIntelCpu the firmware is asked about its features, except on Intel_Arrow.
        /// Callers that write the numbers themselves use 12 and 21.
        /// </summary>
        public enum CPUType
        {
            UndefineIntelCpu = 12,
            Intel_Arrow = 21
        }

        /// <summary>
        /// Processor generation: 10 for Gen 10 and so on, EngineerSampleCpuGen for a sample part,
        /// 10 or 11 for AMD, -1 when unknown. Empty arguments are read from the system.
        /// </summary>
        public static int GetIntelProcessorGeneration(string ProcessorName = "", string ModelName = "", string MarketingName = "", string CpuIdentifier = "")
        {
            if (string.IsNullOrEmpty(MarketingName))
            {
                try { MarketingName = GetMarketingName(); }
                catch (Exception) { MarketingName = ""; }
            }

            // A positive Force_Pass_CPU overrides detection: 1 gives Gen 10, 2 gives Gen 11.
            if (int.TryParse(Convert.ToString(GetRegValue(REG_ForcePassCPU, REG_Value_Force_Pass_CPU, "")), out int forcedCpu) && forcedCpu > 0)
                return forcedCpu + 9;

            int generation = -1;
            try
            {
                // BIOSReleaseDate is "MM/dd/yyyy". A missing or bad date keeps 2012, which turns
                // the after-2018 rules off.
                DateTime biosDate = new DateTime(2012, 8, 1);
                try
                {
                    string[] date = ((string)GetRegValue(REG_BIOS, REG_Value_BIOSReleaseDate, "")).SplitRemoveEmptyEntries('/');
                    if (date.Length == 3 && int.TryParse(date[0], out int m) && int.TryParse(date[1], out int d) && int.TryParse(date[2], out int y))
                        biosDate = new DateTime(y, m, d);
                }
                catch (Exception) { }

                string cpuName = string.IsNullOrEmpty(ProcessorName) ? (string)GetRegValue(REG_CPU, REG_Value_ProcessorNameString, "") : ProcessorName;
                if (cpuName.IgnoreCaseContains("Intel"))
                {
                    // A name with "0000" is a sample part. Its CPUID model decides only when that
                    // gives a generation above 10.
                    if (cpuName.IgnoreCaseContains("0000"))
                    {
                        int idGeneration = GetCpuGenerationByIdentifier(CpuIdentifier);
                        return idGeneration > 10 ? idGeneration : EngineerSampleCpuGen;
                    }

                    bool isXeon = cpuName.IgnoreCaseContains("Xeon");
                    foreach (string token in cpuName.SplitRemoveEmptyEntries(' ', '-', '.'))
                    {
                        if (Regex.IsMatch(token, @"^\d{5}") || Regex.IsMatch(token, @"^\d{4}[a-zA-Z]\d{1}"))
                        {
                            // "10750H" gives 10 and "1165G7" gives 11.
                            generation = Convert.ToInt32(token.Substring(0, 2));
                            if (isXeon && biosDate.Year > 2018)
                            {
                                generation = GetCpuGenByMarketingName(MarketingName);
                                int idGeneration = GetCpuGenerationByIdentifier(CpuIdentifier);
                                if (generation < 10 && idGeneration >= 10 && idGeneration != EngineerSampleCpuGen)
                                    generation = idGeneration;
                            }
                            break;
                        }
                        if (Regex.IsMatch(token, @"^\d{4}"))
                        {
                            // "9750H" gives 9 and "1255U" gives 12. Xeon "2276M" gives 2 + 2 + 5 = 9.
                            generation = Convert.ToInt32(token.Substring(0, 1));
                            if (generation == 1)
                                generation = Convert.ToInt32(token.Substring(0, 2));
                            if (isXeon)
                                generation += Convert.ToInt32(token.Substring(1, 1)) + 5;
                            break;
                        }
                    }

                    // Names without a model number fall back to the CPUID model.
                    if (generation <= 1)
                        generation = GetCpuGenerationByIdentifier(CpuIdentifier);

                    // After 2018 a generation below 8 (ES and QS parts) is read from the marketing
                    // name instead.
                    if (generation > 0 && generation < 8 && biosDate.Year > 2018 && !isXeon)
                        generation = GetCpuGenByMarketingName(MarketingName);
                }
                else if (biosDate.Year > 2018 && cpuName.IgnoreCaseContains("AMD"))
                {
                    // AMD counts as Gen 10, or Gen 11 when its model number starts with 3 or more,
                    // except a 14DK board sold as Modern.
                    generation = 10;
                    int series = 0;
                    foreach (string token in cpuName.SplitRemoveEmptyEntries(' ', '-', '.'))
                    {
                        if (Regex.IsMatch(token, @"^\d{4}"))
                        {
                            int.TryParse(token.Substring(0, 1), out series);
                            break;
                        }
                    }
                    string boardName = string.IsNullOrEmpty(ModelName) ? GetModelName() : ModelName;
                    if (!string.IsNullOrEmpty(boardName) && series >= 3 &&
                        !(boardName.IgnoreCaseContains("14DK") && MarketingName.IndexOf("Modern") == 0))
                        generation = 11;
                }
            }
            catch (Exception) { }

            return generation;
        }

        /// <summary>
        /// Code name of the processor. Intel parts are looked up by CPUID model, then by
        /// ProcessorId, then by name and generation; AMD parts by the number in their name.
        /// Comet, Ice and Tiger Lake and AMD 4000/5000 parts come under the older names the callers test.
        /// </summary>
        public static CPU_CodeName GetCpuType(string ProcessorName = "", string CpuIdentifier = "")
        {
            string cpuName = string.IsNullOrEmpty(ProcessorName) ? (string)GetRegValue(REG_CPU, REG_Value_ProcessorNameString, "") : ProcessorName;
            CPU_CodeName codeName = GetCpuCodeName(cpuName, CpuIdentifier);
            switch (codeName)
            {
                case CPU_CodeName.CometLake_H:
                case CPU_CodeName.CometLake_U:
                case CPU_CodeName.CometLake_Other:
                    return CPU_CodeName.Comet_Lake;
                case CPU_CodeName.IceLake:
                    return CPU_CodeName.Ice_Lake;
                case CPU_CodeName.TigerLake_H:
                case CPU_CodeName.TigerLake_U:
                case CPU_CodeName.TigerLake_Other:
                    return CPU_CodeName.TigerLake;
                case CPU_CodeName.AMD_H:
                case CPU_CodeName.AMD_U:
                    // "4800H" is Renoir H, "5600U" Cezanne U; later series keep AMD_H/AMD_U.
                    string model = cpuName.SplitRemoveEmptyEntries(' ', '-').FirstOrDefault(token => Regex.IsMatch(token, @"^\d{4}")) ?? "";
                    bool isH = codeName == CPU_CodeName.AMD_H;
                    if (model.StartsWith("4"))
                        return isH ? CPU_CodeName.RenoirH : CPU_CodeName.Renoir;
                    if (model.StartsWith("5"))
                        return isH ? CPU_CodeName.Cezanne : CPU_CodeName.CezanneU;
                    break;
            }
            return codeName;
        }

        private static CPU_CodeName GetCpuCodeName(string cpuName, string CpuIdentifier)
        {

            if (cpuName.IgnoreCaseContains("AMD"))
            {
                // "Ryzen AI 9 HX 370" is AMD_AI. Otherwise the first model number decides:
                // "7840HS" gives AMD_7000, "5800H" AMD_H, "5600U" AMD_U, "Ryzen 7 260" AMD_200.
                if (cpuName.IgnoreCaseContains("Ryzen AI"))
                    return CPU_CodeName.AMD_AI;
                foreach (string token in cpuName.SplitRemoveEmptyEntries(' ', '-'))
                {
                    if (Regex.IsMatch(token, @"^\d{4}"))
                    {
                        if (token[0] == '7') return CPU_CodeName.AMD_7000;
                        if (token[0] == '8') return CPU_CodeName.AMD_8000;
                        if (token[0] == '9') return CPU_CodeName.AMD_9000;
                        if (token.IgnoreCaseIndexOf("H") == 4) return CPU_CodeName.AMD_H;
                        if (token.IgnoreCaseIndexOf("U") == 4) return CPU_CodeName.AMD_U;
                        return CPU_CodeName.AMD;
                    }
                    if (Regex.IsMatch(token, @"^[12]\d{2}$"))
                        return token[0] == '2' ? CPU_CodeName.AMD_200 : CPU_CodeName.AMD_100;
                }
                return CPU_CodeName.AMD;
            }

            if (!cpuName.IgnoreCaseContains("Intel"))
                return CPU_CodeName.OtherProcessor;

            CPU_CodeName codeName = GetCpuTypeByIdentifier(CpuIdentifier);
            if (codeName != CPU_CodeName.OtherProcessor)
                return codeName;

            if (_processorId == null)
            {
                _processorId = "";
                try
                {
                    using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT ProcessorId FROM Win32_Processor"))
                    {
                        foreach (ManagementObject obj in searcher.Get())
                        {
                            _processorId = Convert.ToString(obj["ProcessorId"]);
                        }
                    }
                }
                catch (Exception e)
                {
                    Log(e.Message);
                }
            }
            codeName = GetIntelCpuCodeNameByProcessorId(_processorId);
            if (codeName != CPU_CodeName.OtherProcessor)
                return codeName;

            // A Core Ultra or Core 3/5/7/9 part that neither table knows yet is a new processor.
            if (KeywordOfIntelCpu_Ultra3579.Any(cpuName.IgnoreCaseContains) || KeywordOfIntelCpu_Core3579.Any(cpuName.IgnoreCaseContains))
                return CPU_CodeName.NewProcessor;

            int generation = GetIntelProcessorGeneration(cpuName, "", "", CpuIdentifier);
            if (generation == EngineerSampleCpuGen)
                return CPU_CodeName.EngineerSample;
            // Celeron, Pentium, Xeon and the like.
            if (!KeywordOfIntelCpu_i3579.Any(cpuName.IgnoreCaseContains))
                return CPU_CodeName.OtherProcessor;

            switch (generation)
            {
                case 10: return CPU_CodeName.CometLake_Other;
                case 11: return CPU_CodeName.TigerLake_Other;
                case 12: return CPU_CodeName.AlderLake_Other;
                case 13:
                case 14: return CPU_CodeName.RaptorLake;
            }
            if (generation < 0 || generation > 14)
                return CPU_CodeName.NewProcessor; // Unknown generation
            return generation < 7 ? CPU_CodeName.OldProcessor : CPU_CodeName.OtherProcessor;
        }

        /// <summary>
        /// Whether the NB gets the AI Engine: a gaming NB (by system family) that gets PELRAVEL
        /// Center. Empty arguments are read from the system.
        /// </summary>
        public static bool IsSupportAiEngine(string ProcessorName = "", string ModelName = "", string MarketingName = "", string SystemFamily = "")
        {
            SystemFamily = string.IsNullOrEmpty(SystemFamily) ? GetSystemFamily() : SystemFamily;
            return IsGamingNB(SystemFamily) && IsSupportPelravelCenter(ProcessorName, ModelName, MarketingName, SystemFamily);
        }

        private static bool IsNonGamingNB(string SystemFamily)
        {
            return NON_GAMING_FAMILYNAME_LIST.Any(SystemFamily.IgnoreCaseContains);
        }

        /// <summary>
        /// Whether the NB gets the older centers (Dragon, Creator, Business Center): a notebook
        /// from the listed makers with a Gen 10 to 12 CPU, or an older one listed by name. The
        /// refusal cause is left in Reason_NotSupportDcCcBcBp.
        /// </summary>
        public static bool IsSupport(int cpuGeneration, string MktName, byte EnclosureType, string Manufacturer, string CpuIdentifier, string BIOSVersion)
        {
            string cpuName = (string)GetRegValue(REG_CPU, REG_Value_ProcessorNameString, "");

            if (cpuGeneration == -1)
                cpuGeneration = GetIntelProcessorGeneration(cpuName, "", MktName, CpuIdentifier);
            if (string.IsNullOrEmpty(MktName))
                MktName = GetMarketingName();

            try
            {
                if (EnclosureType == 0)
                    EnclosureType = (byte)GetEnclosureType();
            }
            catch (Exception)
            {
                Reason_NotSupportDcCcBcBp = "Failed to get EnclosureType";
                return false;
            }
            if (EnclosureType != 0x0A && EnclosureType != 0x1F) // NoteBook, Portable
            {
                Reason_NotSupportDcCcBcBp = $"EnclosureType == {EnclosureType}, should be 0x0A or 0x1F";
                return false;
            }

            if (string.IsNullOrEmpty(Manufacturer))
                Manufacturer = GetManufacturer();
            if (!MANUFACTURER_LIST.Any(Manufacturer.IgnoreCaseContains))
            {
                Reason_NotSupportDcCcBcBp = $"Manufacturer = {Manufacturer} is not in the list {{{string.Join(" ; ", MANUFACTURER_LIST)}}}";
                return false;
            }

            if (cpuName.IgnoreCaseContains("Xeon", "E-2276M") || cpuName.IgnoreCaseContains("Xeon", "E-2286M"))
                return true;

            if (cpuGeneration >= 13)
            {
                Reason_NotSupportDcCcBcBp = "The CPU is too new to be supported.";
                return false;
            }
            if (cpuGeneration >= 10)
            {
                // Gen 10 to 12 machines in the special-case list get PELRAVEL Center instead.
                if (string.IsNullOrEmpty(BIOSVersion))
                    BIOSVersion = (string)GetRegValue(REG_BIOS, REG_Value_BIOSVersion, "");
                if (IsMatchedPelravelCenterSpecialCase("PELRAVEL Center", MktName, BIOSVersion))
                {
                    Reason_NotSupportDcCcBcBp = $"{MktName} gets PELRAVEL Center.";
                    return false;
                }
                return true;
            }

            // Before Gen 10: the W, V and P series by generation, less the listed models.
            if (MktName.StartsWith("W") || MktName.StartsWith("V"))
            {
                if (cpuGeneration >= 9 && !new[] { "Vortex W25 9SM", "Vortex W25 9SL", "Vortex W25 9SK", "WT75 9SM", "WT75 9SL", "WT75 9SK" }.Any(MktName.Contains))
                    return true;
            }
            else if (MktName.StartsWith("P"))
            {
                if (cpuGeneration >= 8 && !new[] { "PS42 8RB", "PS42 8M", "PS42 Modern 8RC" }.Any(MktName.Contains))
                    return true;
            }

            // Data\NB.dat lists more marketing names, one a line; a line with "//" is a comment.
            try
            {
                string workDir = Convert.ToString(GetRegValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\One Dragon Center\Component\SDK", "WorkDir", ""));
                if (string.IsNullOrEmpty(workDir))
                    workDir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                string nbDat = Path.Combine(workDir, "Data", "NB.dat");
                if (File.Exists(nbDat) && File.ReadAllLines(nbDat).Any(line => line.IndexOf("//") < 0 && MktName.IgnoreCaseEquals(line)))
                    return true;
            }
            catch (Exception) { }

            // Gen 9 gaming models by series and variant code.
            string[] leopardCodes = { "9SCSK", "9SCSR", "9SCXK", "9SCXR", "9SDK", "9SEK", "9SFK", "9SFSK", "9SFSR", "9SFR", "9SER", "9SDR" };
            string[] codes = null;
            if (MktName.IgnoreCaseContains("GL65", "Leopard"))
                codes = leopardCodes;
            else if (MktName.IgnoreCaseContains("GP65", "Leopard"))
                codes = new[] { "9SCSK", "9SCSR", "9SCXK", "9SCXR", "9SD", "9SE", "9SF" };
            else if (MktName.IgnoreCaseContains("GL75", "Leopard") || MktName.IgnoreCaseContains("GP75", "Leopard"))
                codes = leopardCodes;
            else if (MktName.IgnoreCaseContains("GF63", "Thin") || MktName.IgnoreCaseContains("GF75", "Thin"))
                codes = new[] { "9SCS", "9SCX" };
            else if (MktName.IgnoreCaseContains("GF65", "Thin"))
                codes = new[] { "9SEX" };
            if (codes != null && codes.Any(MktName.IgnoreCaseContains))
                return true;

            Reason_NotSupportDcCcBcBp = $"CPU gen={cpuGeneration} and no matched criteria.";
            return false;
        }

        /// <summary>
        /// Whether the NB gets PELRAVEL Center: a notebook from the listed makers that meets the
        /// Center S criteria, is a gaming NB with a Tiger Lake or newer CPU, is a special case, or
        /// is forced by registry. Empty arguments are read from the system.
        /// </summary>
        public static bool IsSupportPelravelCenter(string ProcessorName, string ModelName, string MarketingName, string SystemFamily, string CpuIdentifier, string BIOSVersion)
        {
            ProcessorName = string.IsNullOrEmpty(ProcessorName) ? (string)GetRegValue(REG_CPU, REG_Value_ProcessorNameString, "") : ProcessorName;
            ModelName = string.IsNullOrEmpty(ModelName) ? GetModelName() : ModelName;
            MarketingName = string.IsNullOrEmpty(MarketingName) ? GetMarketingName() : MarketingName;
            SystemFamily = string.IsNullOrEmpty(SystemFamily) ? GetSystemFamily() : SystemFamily;

            int enclosureType = GetEnclosureType();
            if (enclosureType != 0x0A && enclosureType != 0x1F) // NoteBook, Portable
            {
                Reason = $"EnclosureType == {enclosureType}, should be 0x0A or 0x1F";
                return false;
            }
            string manufacturer = GetManufacturer();
            if (!MANUFACTURER_LIST.Any(manufacturer.IgnoreCaseContains))
            {
                Reason = $"Manufacturer = {manufacturer} is not in the list {{{string.Join(" ; ", MANUFACTURER_LIST)}}}";
                return false;
            }

            if (CriteriaForPelravelCenterS(ProcessorName, ModelName, MarketingName, SystemFamily, CpuIdentifier))
                return true;

            bool isGamingNB = IsGamingNB(SystemFamily);
            CPU_CodeName cpuType = GetCpuType(ProcessorName, CpuIdentifier);
            bool isOlderCpu = cpuType == CPU_CodeName.CometLake_H || cpuType == CPU_CodeName.CometLake_U || cpuType == CPU_CodeName.CometLake_Other ||
                cpuType == CPU_CodeName.IceLake || cpuType == CPU_CodeName.OldProcessor || cpuType == CPU_CodeName.OtherProcessor || cpuType == CPU_CodeName.AMD;
            if (isGamingNB && !isOlderCpu)
            {
                Reason = "Support PELRAVEL Center since it's " + SystemFamily + " and " + cpuType;
                return true;
            }

            if (IsMatchedPelravelCenterSpecialCase("PELRAVEL Center", MarketingName, BIOSVersion))
            {
                Reason = "Support PELRAVEL Center since it's special case " + MarketingName;
                return true;
            }

            // Registry overrides under the NB key: ForcePassPelravelCenterCheck >= 1 passes any
            // notebook, Force_Pass_CPU >= 2 (Gen 11 and later) passes a gaming NB.
            if (GetRegValue(REG_NB_Root, REG_Value_ForcePassPelravelCenterCheck, -1) is int forcePass && forcePass >= 1)
            {
                Reason = "Support PELRAVEL Center since " + REG_Value_ForcePassPelravelCenterCheck + " is set";
                return true;
            }
            if (isGamingNB && GetRegValue(REG_NB_Root, REG_Value_Force_Pass_CPU, -1) is int forcedCpu && forcedCpu > 1)
            {
                Reason = "Support PELRAVEL Center since " + REG_Value_Force_Pass_CPU + " is set";
                return true;
            }

            Reason = "Not support PELRAVEL Center: " + SystemFamily + ", " + ModelName + " and CPU=" + ProcessorName;
            return false;
        }
    }
}
