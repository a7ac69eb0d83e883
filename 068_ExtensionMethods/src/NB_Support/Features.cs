/*
 * Identifies the notebook it runs on and decides which support features and UI platform apply.
 * Machine identity strings (product name, baseboard product and manufacturer, system family,
 * chassis type) come from WMI queries with registry fallbacks. Each is cached in a static field
 * once non-empty (above 0 for the chassis type), so later calls skip the query. CPU identity is
 * derived three ways: from the "Model N" text of the processor Identifier, from the hex tail of a
 * ProcessorId looked up in ProcessorIdTable, and from the digits in the marketing name.
 * GetUiPlatform and CriteriaForPelravelCenterS combine these results with name and board-code
 * tests, and the latter records its decision in the static Reason; the special-case list is built
 * lazily and can be extended from JSON content.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Text;
using System.Globalization;
using System.Web.Script.Serialization;
using ExtensionMethods;

namespace NB_Support
{
    public static partial class Features
    {
        /// <summary>
        /// Full key path; only its CPU_Identifier value is read in this class.
        /// GetCpuGenerationByIdentifier and GetCpuTypeByIdentifier read it on every call and treat
        /// it as one more identifier substring that counts as generation 13 or RaptorLake.
        /// </summary>
        const string REG_NB_Root = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\NB";
        const string REG_ForcePassCPU = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\One Dragon Center\NB"; // , Name=Force_Pass_CPU

        /// <summary>
        /// Registry.GetValue takes a full path starting with a hive name, which is why each key
        /// constant spells out HKEY_LOCAL_MACHINE rather than a subkey.
        /// </summary>
        const string REG_BIOS = @"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS";
        /// <summary>
        /// Subkey 0 is the first logical processor. Its Identifier value has the form "... Family F
        /// Model M Stepping S", and the identifier-based lookups search for the "Model M" part.
        /// </summary>
        const string REG_CPU = @"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\CentralProcessor\0";
        const string REG_HardwareConfig = @"HKEY_LOCAL_MACHINE\SYSTEM\HardwareConfig\Current";

        const string REG_Value_ForcePassPelravelCenterCheck = @"ForcePassPelravelCenterCheck";
        const string REG_Value_Force_Pass_CPU = @"Force_Pass_CPU";
        const string REG_Value_ProcessorNameString = @"ProcessorNameString";
        const string REG_Value_ProcessorIdentifier = @"Identifier";


        const string REG_Value_BIOSReleaseDate = @"BIOSReleaseDate"; // 2020/07/22
        const string REG_Value_BIOSVersion = @"BIOSVersion"; // EMD-17MAR06P
        const string REG_Value_BaseBoardManufacturer = @"BaseBoardManufacturer";// SyvaNo International Co., Ltd.
        const string REG_Value_EnclosureType = @"EnclosureType"; // "1, 8, 9"
        const string REG_Value_SystemFamily = @"SystemFamily"; // Thin 15
        const string REG_Value_SystemProductName = @"SystemProductName"; // PELRAVEL Modern 15 B12MW
        const string REG_Value_BaseBoardProduct = @"BaseBoardProduct"; // MS-1432 1C

        private const string Filename_of_Settings = "NB_MCSCL.dat";

        /// <summary>
        /// Null means the built-in entries have not been loaded, and
        /// IsMatchedPelravelCenterSpecialCase loads them on first use. The string overload of
        /// ReloadSpecialCasesList appends to this list, so the list must be non-null before that
        /// overload runs or its Any call throws ArgumentNullException.
        /// </summary>
        private static List<SupportCase> SpecialCasesList = null; // null for not yet loaded

        /// <summary>
        /// Sentinel generation far above any real one, so a test such as cpuGeneration &gt;= 11 in
        /// GetUiPlatform holds for it.
        /// </summary>
        const int EngineerSampleCpuGen = 9999;

        /// <summary>
        /// Per-process caches for the WMI and registry getters below. The getters test
        /// IsNullOrEmpty, so an empty result is not cached and the query runs again on the next
        /// call.
        /// </summary>
        static string _marketingName = null;
        static string _modelName = null;
        static string _systemFamily = null;
        static string _manufacturer = null;
        /// <summary>
        /// -1 means not yet read. GetEnclosureType returns the cache only when it is above 0, so a
        /// 0 from the registry fallback is queried again on every call.
        /// </summary>
        static int _enclosureType = -1;

        /// <summary>
        /// Code names returned by the CPU lookups. Members without explicit values number from 0:
        /// AlderLake_S = 0, AMD = 12, RaptorLake = 13, EngineerSample = 21, AlderLake_Other = 22,
        /// AMD_100 = 28.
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
            NewProcessor,
            OldProcessor,
            AMD,

            RaptorLake,
            MeteorLake,
            ArrowLake,
            LunarLake,
            PantherLake,
            WildcatLake,
            NovaLake,
            RazerLake,
            EngineerSample,

            AlderLake_Other,
            TigerLake_Other,
            CometLake_Other,
            AMD_7000,
            AMD_8000,
            AMD_9000,
            AMD_AI,
            AMD_200,
            AMD_100,

            // The names the notebook pages (058, 074) and the base module (008) test GetCpuType's result
            // against. The older ones sort below every code above, so that newer codes sort after CezanneU
            // (058 PluginClass.newUIMainEntry); GetCpuType returns them for Comet, Ice and Tiger Lake and
            // for AMD 4000/5000 parts. Where a name means a code above, it is that code.
            SkylakeS = -14,
            /// <summary>
            /// Counting up from SkylakeS = -14 puts CezanneU at -1, so all fourteen legacy names
            /// stay negative and never collide with the block numbered from 0.
            /// </summary>
            SkylakeH,
            KabylakeS,
            KabylakeH,
            KabylakeU,
            WHL_U,
            CFL_U,
            Comet_Lake,
            Ice_Lake,
            TigerLake,
            RocketLake,
            Renoir,
            Cezanne,
            CezanneU,
            /// <summary>
            /// Restarting at AMD_100 + 1 = 29 keeps these names clear of the 0 to 28 block; they
            /// run up to Redwoodlake = 45.
            /// </summary>
            AMDM28 = AMD_100 + 1,
            AMDA77,
            RenoirH,
            Yellow_Carp,
            Mendocino,
            VanGogh_FL16,
            EMERALDRIDGEAPU,
            MERO23x8,
            MERO24x8,
            STX40,
            ADL_S_K_KS,
            RaptorLakeR,
            RPL_P,
            RPL_H_HX,
            RPL_MTL_HX,
            BartLake,
            Redwoodlake,
            /// <summary>
            /// These aliases reuse an existing value, so comparisons treat them as the same code.
            /// Enum.ToString on such a value may print either name, and that text is what
            /// CriteriaForPelravelCenterS writes into Reason.
            /// </summary>
            AlderLakeP = AlderLake_P,
            AlderLake = AlderLake_P,
            Alder_Lake = AlderLake_P,
            ADL_HX = AlderLake_S,
            MeteorLakeP = MeteorLake,
            RPL_HX = RaptorLake,
            /// <summary>
            /// TigerLake here is the legacy member with value -5, not TigerLake_H or TigerLake_U,
            /// so Intel_11th equals -5.
            /// </summary>
            Intel_11th = TigerLake
        }

        static void Log(string message)
        {
        }

        /// <summary>
        /// 使用原生註冊表讀取數值，避開 PowerShell 的權限與啟動開銷
        /// </summary>
        private static object GetRegValue(string keyName, string valueName, object defaultValue)
        {
            // Registry.GetValue returns null when the key itself is missing and defaultValue when
            // only the value is missing; the ?? folds the first case into the default, and the
            // catch covers access errors. Callers cast the returned object, so a value of another
            // registry type fails at their cast, not here.
            try
            {
                object value = Registry.GetValue(keyName, valueName, defaultValue);
                return value ?? defaultValue;
            }
            catch (Exception)
            {
                // 有些註冊表權限受限可能會報錯，靜默回傳預設值即可
            }
            return defaultValue;
        }

        /// <summary>
        /// Maps the Identifier's "Model N" text to a core generation, or -1 when nothing matches.
        /// The else-if chain stops at the first hit, so the registry-supplied RaptorLake identifier
        /// is tried only after models 165, 125/126, 140/141 and 151/154 fail. Example: "... Family
        /// 6 Model 186 Stepping 2" passes the first four tests and yields 13. Models 189, 197 and
        /// 198 all give 15, and "Model 204", which GetCpuTypeByIdentifier maps to PantherLake,
        /// gives -1 here.
        /// </summary>
        public static int GetCpuGenerationByIdentifier(string Identifier)
        {
            int gen = -1;
            // An empty argument means the running machine; the value is read directly with
            // Registry.GetValue rather than through GetRegValue.
            if (String.IsNullOrEmpty(Identifier))
                Identifier = Registry.GetValue(REG_CPU, REG_Value_ProcessorIdentifier, "").ToString();
            
            // Read on every call, not cached; an empty value turns off the extra RaptorLake test.
            string sRaptorLakeCpuIdentifier = (string)GetRegValue(REG_NB_Root, "CPU_Identifier", "");

            if (!string.IsNullOrEmpty(Identifier))
            {
                if (Identifier.IgnoreCaseContains("Model 165"))
                    gen = 10;
                else if (Identifier.IgnoreCaseContains("Model 126") || Identifier.IgnoreCaseContains("Model 125"))
                    gen = 10;
                else if (Identifier.IgnoreCaseContains("Model 140") || Identifier.IgnoreCaseContains("Model 141"))
                    gen = 11;
                else if (Identifier.IgnoreCaseContains("Model 154") || Identifier.IgnoreCaseContains("Model 151"))
                    gen = 12;
                else if (Identifier.IgnoreCaseContains("Model 183") || Identifier.IgnoreCaseContains("Model 186") || (!string.IsNullOrEmpty(sRaptorLakeCpuIdentifier) && Identifier.IgnoreCaseContains(sRaptorLakeCpuIdentifier)))
                    gen = 13;
                else if (Identifier.IgnoreCaseContains("Model 170"))
                    gen = 14;
                else if (Identifier.IgnoreCaseContains("Model 189"))
                    gen = 15;
                else if (Identifier.IgnoreCaseContains("Model 197") || Identifier.IgnoreCaseContains("Model 198"))
                    gen = 15; // ArrowLake
            }
            return gen;
        }

        /// <summary>
        /// Derives a generation from the marketing name's tokens. Names starting with P, M or C
        /// (case-sensitive StartsWith) use the third token minus its first character: "Pax 14
        /// A13VG" gives "13VG", hence 13, and with isIntel false 13 + 7 = 20. Other names need
        /// exactly two or three tokens, the last of which starts with digits. "Sol 13 AI+ H1QJXG"
        /// has four tokens and starts with S, so it returns -1. Any exception also yields -1.
        /// </summary>
        public static int GetCpuGenByMarketingName(string MktName, bool isIntel = true)
        {
            int gen = -1;

            try
            {
                // An empty name means this machine. A failing WMI lookup leaves an empty string,
                // which splits into no tokens and ends at -1.
                if (string.IsNullOrEmpty(MktName))
                {
                    try { MktName = GetMarketingName(); }
                    catch (Exception) { MktName = ""; }
                }

                string[] require = MktName.SplitRemoveEmptyEntries(new char[] { ' ', '-', '.' });

                // Fewer than two tokens skip every test and fall through to return gen, which is
                // still -1.
                if (require != null && require.Length >= 2)
                {
                    // ex. Summit 13 AI+ H1QJXG
                    //   ---> Summit,13,AI+,H1QJXG
                    // ex. Pulse 15 B13V
                    //   ---> Pulse,15,B13V
                    // ex. Prestige 14 A13VG
                    //   ---> Prestige,14,A13VG
                    // ex. Cyborg 15 A12UD

                    if // ex. P5,C7; M4,M5; B7,  A13,B12; P155, W123, W11
                        (
                            require[0].StartsWith("P") ||
                            require[0].StartsWith("M") ||
                            require[0].StartsWith("C")
                        )
                    {
                        // Get Generation
                        if (require.Length >= 3)
                        {
                            // The token's first character is dropped before parsing, so "A12UD"
                            // becomes "12UD" and gives 12. A token without leading digits gives
                            // -1, which the non-isIntel path turns into 6.
                            if (isIntel)
                                return RegexMatched_Int(require[2].Remove(0, 1));
                            else
                                return RegexMatched_Int(require[2].Remove(0, 1)) + 7;
                        }
                    }
                    // Reached by P, M or C names only when they have fewer than three tokens, and
                    // by all other names. The ^\d+ test requires the token to start with a digit,
                    // so a second token "13V" returns 13.
                    if // ex. B13V,B12M; A12U,A13V;
                    (
                            require.Length == 2 &&
                            Regex.IsMatch(require[1], @"^\d+") == true
                        )
                    {
                        return RegexMatched_Int(require[1]);
                    }
                    else if (require.Length == 3 &&
                            Regex.IsMatch(require[2], @"^\d+") == true)
                    {
                        // Names without the P, M or C prefix use the third token whole, so it must
                        // start with a digit itself; "Tor 15 B13VE" fails here and returns -1.
                        return RegexMatched_Int(require[2]);
                    }

                    return -1;
                }
            }
            catch
            {
            }

            return gen;
        }

        /// <summary>
        /// Returns the integer formed by the input's leading digits, or -1. "13V" gives 13 and
        /// "V13" gives -1. A digit run too long for int fails TryParse and also gives -1.
        /// </summary>
        internal static int RegexMatched_Int(string input)
        {
            string patternMatchStart = @"^\d+";
            Match match = Regex.Match(input, patternMatchStart, RegexOptions.IgnoreCase);
            if (match.Success)
            {
                // Parse out the number and return
                if (int.TryParse(match.Value, out int generation))
                    return generation;
            }
            return -1;
        }

        /// <summary>
        /// Judge if NB Support the feature.
        /// </summary>
        /// <param name="cpuGeneration">to get cpu generation. Default is -1 for not yet cached</param>
        /// <param name="MktName">MarketingName of NB</param>
        /// <param name="EnclosureType">EnclosureType on Family Name</param>
        /// <param name="Manufacturer">Manufacturer On Family Name</param>
        /// <param name="CpuIdentifier">CPU Model String</param>
        public static bool IsSupport(int cpuGeneration = -1, string MktName = "", byte EnclosureType = 0, string Manufacturer = "", string CpuIdentifier = "")
        {
            // Forwards to the six-parameter IsSupport overload, passing an empty string as the
            // sixth argument.
            return IsSupport(cpuGeneration, MktName, EnclosureType, Manufacturer, CpuIdentifier, "");
        }

        /// <summary>
        /// Gets the UI platform of the NB.
        /// </summary>
        /// <param name="cpuGeneration">CPU generation, -1 to query it</param>
        /// <param name="marketingName">QueryMarketName</param>
        /// <returns>-1 for Erorrs, 1 for DragonCenter, 2 for CreatorCenter, 3 for BusinessCenter</returns>
        public static int GetUiPlatform(int cpuGeneration = -1, string marketingName = "")
        {
            // Order matters: the gaming test runs first, so a gaming name returns DragonCenter
            // whatever the generation. Next, generation 11 or above with a name starting Su, Pr,
            // Mo, Cre or W gives BusinessCenter, and generation 10 needs one of two exact names.
            // Everything else, including generation -1, falls to CreatorCenter. Example: a name
            // starting "Cre" at generation 12 gives 3, unless the machine's system family counts
            // as gaming. Any exception gives Errors (-1).
            try
            {
                // Only a negative generation is looked up, using GetIntelProcessorGeneration with
                // empty arguments; an explicit 0 is kept and ends in CreatorCenter unless the name
                // is gaming.
                if (cpuGeneration < 0)
                    cpuGeneration = Features.GetIntelProcessorGeneration("", "", "", "");

                if (string.IsNullOrEmpty(marketingName))
                    marketingName = Features.GetMarketingName();

                // if marketingName is gaming product series.
                if (Features.IsGamingNB_MarketingName(marketingName) == true)
                    return (int)UIPlatform.DragonCenter;

                if (cpuGeneration >= 11) // >= Gen 11
                {
                    // Starts with Summit/Prestige/Modern/CreatorPro or W
                    if (marketingName.IgnoreCaseIndexOf("Su") == 0 ||
                        marketingName.IgnoreCaseIndexOf("Pr") == 0 ||
                        marketingName.IgnoreCaseIndexOf("Mo") == 0 ||
                        marketingName.IgnoreCaseIndexOf("Cre") == 0 ||
                        marketingName.IgnoreCaseIndexOf("W") == 0
                    ) // Gen11|Gen12|Gen13|Gen14
                        return (int)UIPlatform.BusinessCenter;
                }
                else if (cpuGeneration >= 10) // >= Gen 10
                {
                    // Modern 14 B4M / B4MW
                    if (marketingName.IgnoreCaseEquals("Modern 14 B4M") ||
                        marketingName.IgnoreCaseEquals("Modern 14 B4MW")
                    )
                        return (int)UIPlatform.BusinessCenter;
                }

                return (int)UIPlatform.CreatorCenter;
            }
            catch (Exception)
            {
                return (int)UIPlatform.Errors;
            }
        }

        /// <summary>
        /// True when the name starts with A, B, D, G or St, or contains "Vortex G" or "VR ONE".
        /// Otherwise it falls back to the running machine's system family through IsGamingNB, so
        /// the same name can give different answers on different machines. A null or empty name
        /// returns false without that fallback.
        /// </summary>
        public static bool IsGamingNB_MarketingName(string marketingName)
        {
            if (!string.IsNullOrEmpty(marketingName))
            {
                if (marketingName.IgnoreCaseIndexOf("A") == 0 ||
                    marketingName.IgnoreCaseIndexOf("B") == 0 ||
                    marketingName.IgnoreCaseIndexOf("D") == 0 ||
                    marketingName.IgnoreCaseIndexOf("G") == 0 ||
                    marketingName.IgnoreCaseIndexOf("St") == 0 ||
                    marketingName.IgnoreCaseContains("Vortex G") ||
                    marketingName.IgnoreCaseContains("VR ONE"))
                    return true;
                else if (IsGamingNB(Features.GetSystemFamily()) == true)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Reads Win32_ComputerSystemProduct.Name, and if several instances come back the last one
        /// wins. Only ManagementException is caught, so other query failures reach the caller. When
        /// WMI yields nothing the registry SystemProductName is used, and the result is cached only
        /// if non-empty.
        /// </summary>
        public static string GetMarketingName()
        {
            if (!String.IsNullOrEmpty(_marketingName))
                return _marketingName;

            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_ComputerSystemProduct"))
                {
                    foreach (ManagementObject obj in searcher.Get())
                    {
                        _marketingName = Convert.ToString(obj["Name"]); // 終於查到你了
                    }
                }
            }
            catch (ManagementException e)
            {
                Log(e.Message);
            }

            if (String.IsNullOrEmpty(_marketingName))
            {
                _marketingName = (string)GetRegValue(REG_BIOS, REG_Value_SystemProductName, "");
            }
            
            return _marketingName;
        }

        /// <summary>
        /// Follows the same pattern as GetMarketingName, using Win32_BaseBoard.Product and the
        /// registry BaseBoardProduct value. CriteriaForPelravelCenterS searches this string for
        /// board codes.
        /// </summary>
        public static string GetModelName()
        {
            if (!String.IsNullOrEmpty(_modelName))
                return _modelName;

            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_BaseBoard"))
                {
                    foreach (ManagementObject obj in searcher.Get())
                    {
                        _modelName = Convert.ToString(obj["Product"]);
                    }
                }
            }
            catch (ManagementException e)
            {
                Log(e.Message);
            }

            if (String.IsNullOrEmpty(_modelName))
            {
                _modelName = (string)GetRegValue(REG_BIOS, REG_Value_BaseBoardProduct, "");
            }
            
            return _modelName; //終於查到你了
        }

        /// <summary>
        /// Follows the same pattern again. The WMI property name is taken from
        /// REG_Value_SystemFamily, so that constant serves both as the registry value name and as
        /// the Win32_ComputerSystem property.
        /// </summary>
        public static string GetSystemFamily()
        {
            if (!String.IsNullOrEmpty(_systemFamily))
                return _systemFamily;

            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_ComputerSystem"))
                {
                    foreach (ManagementObject obj in searcher.Get())
                    {
                        _systemFamily = Convert.ToString(obj[REG_Value_SystemFamily]);
                    }
                }
            }
            catch (ManagementException e)
            {
                Log(e.Message);
            }

            if (String.IsNullOrEmpty(_systemFamily))
            {
                _systemFamily = (string)GetRegValue(REG_BIOS, REG_Value_SystemFamily, "");
            }
            
            return _systemFamily; //終於查到你了
        }

        /// <summary>
        /// Not cached: each call queries WMI and joins every adapter name with Environment.NewLine,
        /// so two adapters give the first name, a newline, then the second. No adapters, or a
        /// ManagementException, give an empty string.
        /// </summary>
        public static string GetVideoControllerName()
        {
            string sResult = "";
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT Name FROM Win32_VideoController"))
                {
                    foreach (ManagementObject obj in searcher.Get())
                    {
                        if (!string.IsNullOrEmpty(sResult))
                            sResult += System.Environment.NewLine;
                        sResult += Convert.ToString(obj["Name"]);
                    }
                }
            }
            catch (ManagementException) { }

            return sResult;
        }

        /// <summary>
        /// Runs its own Win32_BaseBoard query rather than sharing GetModelName's. It falls back to
        /// the HardwareConfig key, not the BIOS key.
        /// </summary>
        public static string GetManufacturer()
        {
            if (!String.IsNullOrEmpty(_manufacturer))
                return _manufacturer;

            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_BaseBoard"))
                {
                    foreach (ManagementObject obj in searcher.Get())
                    {
                        _manufacturer = Convert.ToString(obj["Manufacturer"]);
                    }
                }
            }
            catch (ManagementException e)
            {
                Log(e.Message);
            }

            if (String.IsNullOrEmpty(_manufacturer))
            {
                _manufacturer = (string)GetRegValue(REG_HardwareConfig, REG_Value_BaseBoardManufacturer, "");
            }
            
            return _manufacturer;
        }

        /// <summary>
        /// Returns the first ChassisTypes code of the last enclosure reported; an array {10} gives
        /// 10. A diagnostic text listing every code with its description is built and handed to
        /// Log. Any exception is caught, and if no positive code was found the registry
        /// EnclosureType is read with a default of 0.
        /// </summary>
        public static int GetEnclosureType()
        {
            if (_enclosureType > 0)
                return _enclosureType;

            StringBuilder sb = new StringBuilder();

            try
            {
                // No scope is given, so the query runs in the default root\cimv2 namespace, the
                // same one the other getters name explicitly.
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_SystemEnclosure");
                foreach (ManagementObject enclosure in searcher.Get())
                {
                    // 取得機殼類型陣列 (ChassisTypes)
                    ushort[] chassisTypes = (ushort[])enclosure["ChassisTypes"];

                    // A null ChassisTypes casts to a null array and takes the else branch, leaving
                    // the cache unchanged.
                    if (chassisTypes != null && chassisTypes.Length > 0)
                    {
                        _enclosureType = chassisTypes[0];

                        sb.AppendLine("偵測到的機殼類型代碼: " + string.Join(", ", chassisTypes));

                        // 轉換為中文說明
                        foreach (ushort type in chassisTypes)
                        {
                            string desc = GetChassisTypeDescription(type);
                            sb.AppendLine($"- 類型 {type}: {desc}");
                        }
                    }
                    else
                    {
                        sb.AppendLine("無法讀取機殼類型 (ChassisTypes 為空)");
                    }
                }
            }
            catch (Exception ex)
            {
                sb.AppendLine("讀取錯誤: " + ex.Message);
            }

            Log(sb.ToString());

            // 0 or less means WMI gave nothing usable. A registry result of 0 is returned but
            // fails the > 0 cache test, so the next call queries again.
            if (_enclosureType <= 0)
            {
                _enclosureType = (int)GetRegValue(REG_HardwareConfig, REG_Value_EnclosureType, 0);
            }

            return _enclosureType;
        }

        /// <summary>
        /// 輔助方法：將機殼代碼轉換為中文或英文說明
        /// </summary>
        private static string GetChassisTypeDescription(int typeCode)
        {
            // Codes follow the chassis-type list of Win32_SystemEnclosure. Codes 25 to 29 and
            // anything above 32 are not listed and get the default text.
            switch (typeCode)
            {
                case 1: return "Other (其他)";
                case 2: return "Unknown (未知)";
                case 3: return "Desktop (桌上型)";
                case 4: return "Low Profile Desktop (薄型桌機)";
                case 5: return "Pizza Box (披薩盒式)";
                case 6: return "Mini Tower (迷你直立式)";
                case 7: return "Tower (直立式)";
                case 8: return "Portable (可攜式)";
                case 9: return "Laptop (筆記型)";
                case 10: return "Notebook (筆記型)";
                case 11: return "Hand Held (手持式)";
                case 12: return "Docking Station (擴充基座)";
                case 13: return "All in One (一體成型)";
                case 14: return "Sub Notebook (次筆記型)";
                case 15: return "Space-saving (省空間型)";
                case 16: return "Lunch Box (便當盒式)";
                case 17: return "Main System Chassis (主系統機殼)";
                case 18: return "Expansion Chassis (擴充機殼)";
                case 19: return "SubChassis (子機殼)";
                case 20: return "Bus Expansion Chassis (匯流排擴充)";
                case 21: return "Peripheral Chassis (周邊機殼)";
                case 22: return "Storage Chassis (儲存裝置機殼)";
                case 23: return "Rack Mount Chassis (機架式)";
                case 24: return "Sealed-Case PC (密封式電腦)";
                // 以下為較新的標準 (適用於 Tablet 裝置)
                case 30: return "Tablet (平板)";
                case 31: return "Convertible (可變形筆電/平板)";
                case 32: return "Detachable (可拆卸式)";
                default: return "Unknown Code (未知代碼)";
            }
        }

        /// <summary>
        /// 紀錄 CPU ProcessorId (16進位) 的範圍與世代，用於快速比對。
        /// </summary>
        private struct CpuIdRange
        {
            /// <summary>
            /// Both bounds are inclusive, since GetIntelCpuCodeNameByProcessorId tests with &gt;=
            /// and &lt;=.
            /// </summary>
            public int StartHex;
            public int EndHex;
            public CPU_CodeName Code;

            public CpuIdRange(int start, int end, CPU_CodeName code)
            {
                StartHex = start;
                EndHex = end;
                Code = code;
            }
        }

        // 依據 Intel_CPU_  (1).xlsx 內容轉換為十六進制 as of 2026/04/06
        private static readonly List<CpuIdRange> ProcessorIdTable = new List<CpuIdRange>
        {
            new CpuIdRange(0x606A0, 0x606AF, CPU_CodeName.IceLake),
            new CpuIdRange(0x606C0, 0x606CF, CPU_CodeName.IceLake),
            new CpuIdRange(0x706D0, 0x706DF, CPU_CodeName.IceLake),
            new CpuIdRange(0x706E0, 0x706EF, CPU_CodeName.IceLake),

            // Core 13 gen: server
            new CpuIdRange(0xB0670, 0xB067F, CPU_CodeName.RaptorLake),
            // Core 13 gen
            new CpuIdRange(0xB06A0, 0xB06AF, CPU_CodeName.RaptorLake),
            new CpuIdRange(0xB06F0, 0xB06FF, CPU_CodeName.RaptorLake),

            // Core 3 (Wildcat Lake / Gen 3)
            new CpuIdRange(0xD0650, 0xD065F, CPU_CodeName.WildcatLake),

            // Core 14 gen
            new CpuIdRange(0xA06A0, 0xA06AF, CPU_CodeName.MeteorLake),
            new CpuIdRange(0xA06C0, 0xA06CF, CPU_CodeName.MeteorLake),

            // Core Ultra 2 gen
            new CpuIdRange(0xB0650, 0xB065F, CPU_CodeName.ArrowLake),
            new CpuIdRange(0xC0650, 0xC065F, CPU_CodeName.ArrowLake),
            new CpuIdRange(0xC0660, 0xC066F, CPU_CodeName.ArrowLake),

            // Core Ultra 3 (Lunar Lake / Gen 3)
            new CpuIdRange(0xB06D0, 0xB06DF, CPU_CodeName.LunarLake),

            // Core Ultra 3 (Panther Lake / Gen 3)
            new CpuIdRange(0xC06C0, 0xC06CF, CPU_CodeName.PantherLake)
        };

        /// <summary>
        /// Takes the last five hex digits of a ProcessorId string. For example, a string ending
        /// "000B06A2" gives 0xB06A2, which lies in 0xB06A0 to 0xB06AF and yields RaptorLake.
        /// Strings that are blank, shorter than five characters, or end in non-hex characters give
        /// OtherProcessor.
        /// </summary>
        public static CPU_CodeName GetIntelCpuCodeNameByProcessorId(string processorId)
        {
            // 參考 intel_cpu_gen.ps1，取 ProcessorId 後 5 碼
            if (!string.IsNullOrWhiteSpace(processorId) && processorId.Length >= 5)
            {
                string last5 = processorId.Substring(processorId.Length - 5);
                if (int.TryParse(last5, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int code))
                    return GetIntelCpuCodeNameByProcessorId(code);
            }
            return CPU_CodeName.OtherProcessor;
        }

        /// <summary>
        /// Scans ProcessorIdTable in order and the first containing range wins; the ranges are 16
        /// wide, aligned and disjoint, so their order does not change the result. Each range spans
        /// the lowest hex digit, which is the stepping in the CPUID signature layout, so every
        /// stepping of one model matches. For 0xA06A0 to 0xA06AF, extended model A and model A form
        /// model 0xAA = 170, the same "Model 170" that GetCpuTypeByIdentifier maps to MeteorLake.
        /// </summary>
        public static CPU_CodeName GetIntelCpuCodeNameByProcessorId(int processorId)
        {
            foreach (var range in ProcessorIdTable)
            {
                if (processorId >= range.StartHex && processorId <= range.EndHex)
                    return range.Code;
            }
            return CPU_CodeName.OtherProcessor;
        }

        // KeyWord on https://www.techpowerup.com/cpu-specs/core-i7-1255u.c2546
        static string[] KeywordOfIntelCpu_Ultra3579 = new string[] { "Ultra 3", "Ultra 5", "Ultra 7", "Ultra 9" };
        static string[] KeywordOfIntelCpu_i3579 = new string[] { "i3", "i5", "i7", "i9" };
        static string[] KeywordOfIntelCpu_Core3579 = new string[] { "Core 3", "Core 5", "Core 7", "Core 9" };

        /// <summary>
        /// Maps the Identifier's "Model N" text to a code name, checking the newest models first
        /// and stopping at the first hit. Unlike GetCpuGenerationByIdentifier, it also recognises
        /// Model 204 and splits 151/154 and 140/141 into separate codes; "... Model 141 ..." gives
        /// TigerLake_H. An empty argument reads this machine's Identifier through GetRegValue, and
        /// no match or no identifier gives OtherProcessor.
        /// </summary>
        public static CPU_CodeName GetCpuTypeByIdentifier(string CpuIdentifier = "")
        {
            string ProcessorIdentifierString = string.IsNullOrEmpty(CpuIdentifier) ? (string)GetRegValue(REG_CPU, Features.REG_Value_ProcessorIdentifier, "") : CpuIdentifier;
            // The registry-supplied identifier is tested only after models 204, 197/198, 189 and
            // 170, so a string that matches one of those keeps the newer code.
            string sRaptorLakeCpuIdentifier = (string)GetRegValue(REG_NB_Root, "CPU_Identifier", "");

            if (!string.IsNullOrEmpty(ProcessorIdentifierString))
            {
                if (ProcessorIdentifierString.IgnoreCaseContains("Model 204"))
                    return CPU_CodeName.PantherLake;
                else if (ProcessorIdentifierString.IgnoreCaseContains("Model 197") || ProcessorIdentifierString.IgnoreCaseContains("Model 198"))
                    return CPU_CodeName.ArrowLake;
                else if (ProcessorIdentifierString.IgnoreCaseContains("Model 189"))
                    return CPU_CodeName.LunarLake;
                else if (ProcessorIdentifierString.IgnoreCaseContains("Model 170"))
                    return CPU_CodeName.MeteorLake;
                else if (ProcessorIdentifierString.IgnoreCaseContains("Model 183") || ProcessorIdentifierString.IgnoreCaseContains("Model 186") || (!string.IsNullOrEmpty(sRaptorLakeCpuIdentifier) && ProcessorIdentifierString.IgnoreCaseContains(sRaptorLakeCpuIdentifier)))
                    return CPU_CodeName.RaptorLake;
                else if (ProcessorIdentifierString.IgnoreCaseContains("Model 151"))
                    return CPU_CodeName.AlderLake_S;
                else if (ProcessorIdentifierString.IgnoreCaseContains("Model 154"))
                    return CPU_CodeName.AlderLake_P;
                else if (ProcessorIdentifierString.IgnoreCaseContains("Model 141"))
                    return CPU_CodeName.TigerLake_H;
                else if (ProcessorIdentifierString.IgnoreCaseContains("Model 140"))
                    return CPU_CodeName.TigerLake_U;
                else if (ProcessorIdentifierString.IgnoreCaseContains("Model 165"))
                    return CPU_CodeName.CometLake_H;
                else if (ProcessorIdentifierString.IgnoreCaseContains("Model 126") || ProcessorIdentifierString.IgnoreCaseContains("Model 125"))
                    return CPU_CodeName.IceLake;
                else
                    return CPU_CodeName.OtherProcessor;
            }
            else
                return CPU_CodeName.OtherProcessor;
        }

        /// <summary>
        /// Each pattern is a case-sensitive prefix test on the system family, and any match returns
        /// true. An empty family matches none and returns false.
        /// </summary>
        private static bool IsGamingNB(string SystemFamily)
        {
            if (Regex.IsMatch(SystemFamily, @"^[ABGD]") == true ||
                Regex.IsMatch(SystemFamily, @"^St") == true ||
                Regex.IsMatch(SystemFamily, @"^Titan") == true ||
                Regex.IsMatch(SystemFamily, @"^Stealth") == true ||
                Regex.IsMatch(SystemFamily, @"^Raider") == true ||
                Regex.IsMatch(SystemFamily, @"^Vector") == true ||
                Regex.IsMatch(SystemFamily, @"^Crosshair") == true ||
                Regex.IsMatch(SystemFamily, @"^Pulse") == true ||
                Regex.IsMatch(SystemFamily, @"^Katana") == true ||
                Regex.IsMatch(SystemFamily, @"^Sword") == true ||
                Regex.IsMatch(SystemFamily, @"^Cyborg") == true ||
                Regex.IsMatch(SystemFamily, @"^Thin") == true || // 請勿使用「Asura-Thin」進行Support判斷
                Regex.IsMatch(SystemFamily, @"^Delta") == true || // BootUp Wallpaper Tool 會使用「Delta Pro」作為 wallCheck 的判斷依據
                Regex.IsMatch(SystemFamily, @"^Alpha") == true ||
                Regex.IsMatch(SystemFamily, @"^Bravo") == true)
                return true;
            else
                return false;
        }

        private static readonly string[] MANUFACTURER_LIST = new string[] { "SyvaNo International", "PELRAVEL", "SYVANO" };

        private static readonly string[] NON_GAMING_FAMILYNAME_LIST = new string[] { "Creator", "CreatorPro", "Summit", "Prestige", "Venture", "Modern", "Commercial" };

        /// <summary>
        /// 判斷此機種是否合符MSI Center安裝條件，True for NB feature support
        /// </summary>
        public static bool IsSupportPelravelCenter(string ProcessorName = "", string ModelName = "", string MarketingName = "", string SystemFamily = "")
        {
            // Each blank argument is filled from this machine: the processor name from the
            // registry, the rest from the cached WMI getters.
            ProcessorName = string.IsNullOrEmpty(ProcessorName) ? (string)GetRegValue(REG_CPU, REG_Value_ProcessorNameString, "") : ProcessorName;
            ModelName = string.IsNullOrEmpty(ModelName) ? GetModelName() : ModelName;
            MarketingName = string.IsNullOrEmpty(MarketingName) ? GetMarketingName() : MarketingName;
            SystemFamily = string.IsNullOrEmpty(SystemFamily) ? GetSystemFamily() : SystemFamily;

            string biosVersion = "";
            // The try turns a non-string registry value, which would fail the cast, into an empty
            // version string.
            try
            {
                biosVersion = (string)GetRegValue(REG_BIOS, REG_Value_BIOSVersion, "");
            }
            catch (Exception) { biosVersion = ""; }

            // Forwards to the six-parameter overload with an empty CPU identifier as the fifth
            // argument.
            return IsSupportPelravelCenter(ProcessorName, ModelName, MarketingName, SystemFamily, "", biosVersion);
        }

        /// <summary>
        /// CriteriaForPelravelCenterS sets this only when it returns true and never clears it, so
        /// after a false result it still holds an earlier call's text.
        /// </summary>
        public static string Reason = "";


        public static string Reason_NotSupportDcCcBcBp = "";

        public static bool IsNORDEVEX(string MarketingName = "")
        {
            // An empty argument is replaced by this machine's marketing name before the keyword
            // tests.
            MarketingName = string.IsNullOrEmpty(MarketingName) ? GetMarketingName() : MarketingName;
            if (MarketingName.IgnoreCaseContains("Stealth", "16", "Mercedes", "NORDEVEX", "A13VG") ||
                MarketingName.IgnoreCaseContains("Stealth", "16", "Mercedes", "NORDEVEX", "A13VF") ||
                MarketingName.IgnoreCaseContains("Stealth", "16", "Mercedes", "NORDEVEX", "A13VE") ||
                MarketingName.IgnoreCaseContains("Stealth", "16", "Mercedes", "NORDEVEX", "A1VGG") ||
                MarketingName.IgnoreCaseContains("Stealth", "16", "Mercedes", "NORDEVEX", "A1VFG") ||
                MarketingName.IgnoreCaseContains("Stealth", "16", "Mercedes", "NORDEVEX", "A1VEG") ||
                MarketingName.IgnoreCaseContains("Stealth", "16", "Mercedes", "NORDEVEX", "A1UDXG") ||
                MarketingName.IgnoreCaseContains("Stealth", "16", "Mercedes", "NORDEVEX", "A1UCXG") ||
                MarketingName.IgnoreCaseContains("Stealth", "18", "Mercedes", "NORDEVEX", "A1VIG") ||
                MarketingName.IgnoreCaseContains("Stealth", "18", "Mercedes", "NORDEVEX", "A1VHG") ||
                MarketingName.IgnoreCaseContains("Stealth", "18", "Mercedes", "NORDEVEX", "A1VGG") ||
                MarketingName.IgnoreCaseContains("Stealth", "18", "Mercedes", "NORDEVEX", "A1VFG") ||
                MarketingName.IgnoreCaseContains("Stealth", "18", "Mercedes", "NORDEVEX", "A1VEG") ||
                MarketingName.IgnoreCaseContains("Stealth", "Mercedes", "NORDEVEX")
                )
                return true;
            else
                return false;
        }

        /// <summary>
        /// Replaces the whole list with the built-in entries, discarding any merged from settings
        /// content. Names are compared whole and case-insensitively, so each suffix variant needs
        /// its own entry. The two entries with BMV "3" also require the BIOS version test in
        /// IsMatchedPelravelCenterSpecialCase.
        /// </summary>
        public static void ReloadSpecialCasesList()
        {
            SpecialCasesList = new List<SupportCase> {
                new SupportCase { Name = "Modern 14 C12MO" },
                new SupportCase { Name = "Modern 15 B12MO" },
                new SupportCase { Name = "Modern 15 H B12M" },
                new SupportCase { Name = "Modern 14 C12M" , BMV = "3"},
                new SupportCase { Name = "Modern 15 B12M" , BMV = "3"},
                new SupportCase { Name = "Creator M14 A12VF" },
                new SupportCase { Name = "Creator M14 A12VE" },
                new SupportCase { Name = "Creator M14 A12UDX" },
                new SupportCase { Name = "Creator M14 A12UCX" },

                new SupportCase { Name = "Modern 14 C12MOG" },
                new SupportCase { Name = "Modern 15 B12MOG" },

                new SupportCase { Name = "Commercial 14 H A12MG" },
                new SupportCase { Name = "Commercial 14 H A12MG vPro" },

                new SupportCase { Name = "Modern 15 H C12M" },
                new SupportCase { Name = "Modern 15 H B12MG" },
                new SupportCase { Name = "Modern 15 H C12MG" },

                new SupportCase { Name = "Modern 14 H D12MG" },
            };
        }
        
        /// <summary>
        /// Merges SupportCase entries from JSON of the form {"MCSCL":[{"Name":"...","BMV":"3"}]}.
        /// Malformed content or an empty array leaves the list unchanged. A name already present,
        /// whether built in or earlier in the same content, is skipped, so the first entry's BMV
        /// wins.
        /// </summary>
        private static void ReloadSpecialCasesList(string nb_support_content)
        {
            if (!string.IsNullOrEmpty(nb_support_content))
            {
                List<SupportCase> MCSCL = null;
                try
                {
                    // The ?. yields null when the JSON deserializes to null, which the following
                    // test treats the same as a parse failure.
                    MCSCL = new JavaScriptSerializer().Deserialize<NB_Settings>(nb_support_content)?.MCSCL;
                }
                catch (Exception) { MCSCL = null; }

                if (MCSCL != null && MCSCL.Count > 0)
                {
                    foreach (SupportCase item in MCSCL)
                    {
                        if (!SpecialCasesList.Any(sc => sc.Name.IgnoreCaseEquals(item.Name)))
                        {
                            SpecialCasesList.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An entry without BMV matches on the name alone. Otherwise the BIOS version is split on
        /// dots: for "ABC.30D" the second part "30D" starts with "3", so an entry with BMV "3"
        /// matches, while "ABC.20D" or a version with no dot does not. Any exception ends in false.
        /// </summary>
        private static bool IsMatchedPelravelCenterSpecialCase(string currentCenter, string currentMarketingName, string currentBiosVersion)
        {
            bool rtv = false;

            try
            {
                // The list is built from the built-in entries only when not yet built, so entries
                // merged from the settings content are kept when Find runs below.
                if (SpecialCasesList == null)
                    ReloadSpecialCasesList();

                if (SpecialCasesList != null && SpecialCasesList.Count > 0)
                {
                    SupportCase currentCase = SpecialCasesList.Find(x => x.Name.IgnoreCaseEquals(currentMarketingName));
                    if (currentCase != null)
                    {
                        if (String.IsNullOrEmpty(currentCase.BMV))
                            return true;// For 100% matched the name
                        else if (currentBiosVersion.Contains('.'))
                        {
                            string[] sArray = currentBiosVersion.SplitRemoveEmptyEntries(new char[] { '.' });
                            // StartsWith makes BMV a prefix test, so "3" also accepts "31A". With
                            // fewer than two parts the check fails and false is returned.
                            if (sArray.Length > 1 && sArray[1].StartsWith(currentCase.BMV))
                                return true; // For equals to BiosMainversion
                        }
                    }
                }
            }
            catch (Exception) { }

            return rtv;
        }

        private static bool CriteriaForPelravelCenterS(string ProcessorName, string ModelName, string MarketingName, string SystemFamily, string CpuIdentifier)
        {
            // Evaluated once up front and reused by Check_S_1a and Check_S_1d.
            bool IsNonGming = IsNonGamingNB(SystemFamily);

            // Check_S0
            if (ModelName.IgnoreCaseContains("13S1") ||
                ModelName.IgnoreCaseContains("14S1") ||

                ModelName.IgnoreCaseContains("15S1") ||

                ModelName.IgnoreCaseContains("13SK") ||
                ModelName.IgnoreCaseContains("14SK") ||
                ModelName.IgnoreCaseContains("15SK") ||
                ModelName.IgnoreCaseContains("14T3") ||
                ModelName.IgnoreCaseContains("14T2") ||
                ModelName.IgnoreCaseContains("2623") ||
                ModelName.IgnoreCaseContains("2622") ||
                ModelName.IgnoreCaseContains("2621") ||
                ModelName.IgnoreCaseContains("14U2") ||
                ModelName.IgnoreCaseContains("26U2") ||
                ModelName.IgnoreCaseContains("14U3") ||
                ModelName.IgnoreCaseContains("26U3")
              )
            {
                Log("======== Support PELRAVEL Center S since it's " + ModelName + " ========");
                Reason = "Check_S: Support PELRAVEL Center S since it's " + ModelName;
                return true;
            }

            // Tender cases pass before any CPU check, so they are accepted whatever the processor.
            if (IsTenderCase(ModelName, MarketingName))
            {
                Log("======== Support PELRAVEL Center S since it's tender case : " + ModelName + " + " + MarketingName + " ========");
                Reason = "Check_S: Support PELRAVEL Center S since it's tender case : " + ModelName + " + " + MarketingName + " ";
                return true;
            }

            // Check_S1
            CPU_CodeName currentCpuCodename = GetCpuType(ProcessorName, CpuIdentifier);
            // Outer gate: only these codes reach the sub-checks, and any other code, including
            // OtherProcessor and the legacy names, ends in false. AMD_7000, AMD_8000 and AMD_9000
            // pass this gate but match no sub-check, so they also reach the final return false.
            if (currentCpuCodename == CPU_CodeName.NewProcessor || 
                currentCpuCodename == CPU_CodeName.RaptorLake || 
                currentCpuCodename == CPU_CodeName.MeteorLake || 
                currentCpuCodename == CPU_CodeName.ArrowLake || 
                currentCpuCodename == CPU_CodeName.LunarLake || 
                currentCpuCodename == CPU_CodeName.PantherLake || 
                currentCpuCodename == CPU_CodeName.WildcatLake ||
                currentCpuCodename == CPU_CodeName.NovaLake ||
                currentCpuCodename == CPU_CodeName.RazerLake ||
                currentCpuCodename == CPU_CodeName.AMD_7000 ||
                currentCpuCodename == CPU_CodeName.AMD_8000 ||
                currentCpuCodename == CPU_CodeName.AMD_9000 ||
                currentCpuCodename == CPU_CodeName.EngineerSample ||
                currentCpuCodename == CPU_CodeName.AMD_AI ||
                currentCpuCodename == CPU_CodeName.AMD_200 ||
                currentCpuCodename == CPU_CodeName.AMD_100
                )
            {
                // Check_S_1a
                if (currentCpuCodename == CPU_CodeName.LunarLake || 
                    currentCpuCodename == CPU_CodeName.ArrowLake || 
                    currentCpuCodename == CPU_CodeName.PantherLake ||
                    currentCpuCodename == CPU_CodeName.WildcatLake ||
                    currentCpuCodename == CPU_CodeName.NovaLake ||
                    currentCpuCodename == CPU_CodeName.RazerLake ||
                    currentCpuCodename == CPU_CodeName.EngineerSample ||
                    currentCpuCodename == CPU_CodeName.NewProcessor)
                {
                    // For these newest codes, board 13Q3 or 14N3, a Venture family, or a
                    // non-gaming family is enough. A ModelName containing "13Q3.5" has already
                    // returned above as a tender case.
                    if
                    (
                        (ModelName.IgnoreCaseContains("13Q3") ||
                        ModelName.IgnoreCaseContains("14N3") ||
                        SystemFamily.IgnoreCaseContains("Venture")) ||
                        IsNonGming
                    )
                    {
                        Log("======== Support PELRAVEL Center S since it's " + ModelName + ", " + SystemFamily + " and CPU=" + ProcessorName + " ========");
                        // The Reason text names the board when a board code matched; otherwise it
                        // names the code name and family.
                        if (ModelName.IgnoreCaseContains("13Q3") ||
                            ModelName.IgnoreCaseContains("14N3"))
                            Reason = "Check_S: Support PELRAVEL Center S since it's " + ModelName;

                        else
                            Reason = "Check_S: Support PELRAVEL Center S since it's " + currentCpuCodename + " and " + SystemFamily;

                        return true;
                    }
                }
                // Check_S_1b
                else if (currentCpuCodename == CPU_CodeName.RaptorLake)
                {
                    // The && pairs are bracketed explicitly, so each alternative needs both its
                    // board code and its name or family test. Board 14V2 accepts any of five name
                    // or family tests.
                    if
                    (
                        (ModelName.IgnoreCaseContains("14L1") && SystemFamily.IgnoreCaseContains("Commercial")) ||
                        (ModelName.IgnoreCaseContains("14L1") && MarketingName.IgnoreCaseContains("Modern 14 H D2RMG")) ||
                        (ModelName.IgnoreCaseContains("15H4") && MarketingName.IgnoreCaseContains("Modern 15 H C2RMG")) ||
                        (ModelName.IgnoreCaseContains("15H4") && MarketingName.IgnoreCaseContains("Modern 15 H C2RMTG")) ||
                        (ModelName.IgnoreCaseContains("14V2") && 
                        (MarketingName.IgnoreCaseContains("Commercial 14 C13M") ||
                        SystemFamily.IgnoreCaseContains("Modern") ||
                        MarketingName.IgnoreCaseContains("Commercial 14 C1M") ||
                        MarketingName.IgnoreCaseContains("Modern 14 H1M") ||
                        MarketingName.IgnoreCaseContains("Venture 14 AI A1MG."))) 
                    )
                    {
                        Log("======== Support PELRAVEL Center S since it's " + ModelName + ", " + SystemFamily + " and CPU=" + ProcessorName + " ========");
                        Reason = "Check_S: Support PELRAVEL Center S since it's " + ModelName + ", " + currentCpuCodename + " and " + SystemFamily;
                        return true;
                    }
                }
                // Check_S_1c
                else if (currentCpuCodename == CPU_CodeName.MeteorLake)
                {
                    // Both branches accept any Venture family; the first differs only in naming
                    // the 15Q1 board in Reason.
                    if (ModelName.IgnoreCaseContains("15Q1") && SystemFamily.IgnoreCaseContains("Venture"))
                    {
                        Log("======== Support PELRAVEL Center S since it's " + ModelName + ", " + SystemFamily + " and CPU=" + ProcessorName + " ========");
                        Reason = "Check_S: Support PELRAVEL Center S since it's " + ModelName + ", " + currentCpuCodename + " and " + SystemFamily;
                        return true;
                    }
                    else if (SystemFamily.IgnoreCaseContains("Venture"))
                    {
                        Log("======== Support PELRAVEL Center S since it's " + SystemFamily + " and CPU=" + ProcessorName + " ========");
                        Reason = "Check_S: Support PELRAVEL Center S since it's " + SystemFamily + " and " + currentCpuCodename;
                        return true;
                    }
                }
                // Check_S_1d
                else if ((currentCpuCodename == CPU_CodeName.AMD_AI || currentCpuCodename == CPU_CodeName.AMD_200 || currentCpuCodename == CPU_CodeName.AMD_100) && IsNonGming)
                {
                    // The outer test already requires a non-gaming family. Board 159K with a
                    // Summit or Prestige family passes for all three codes. Otherwise AMD_200 and
                    // AMD_100 pass on the family alone, and AMD_AI fails.
                    if (ModelName.IgnoreCaseContains("159K") && (SystemFamily.IgnoreCaseContains("Summit") || SystemFamily.IgnoreCaseContains("Prestige")))
                    {
                        Log("======== Support PELRAVEL Center S since it's " + ModelName + ", " + SystemFamily + " and CPU=" + ProcessorName + " ========");
                        Reason = "Check_S: Support PELRAVEL Center S since it's " + ModelName + ", " + SystemFamily + " and " + currentCpuCodename;
                        return true;
                    }


                    else if (currentCpuCodename == CPU_CodeName.AMD_200 || currentCpuCodename == CPU_CodeName.AMD_100)
                    {
                        Log("======== Support PELRAVEL Center S since it's " + SystemFamily + " and CPU=" + ProcessorName + " ========");
                        Reason = "Check_S: Support PELRAVEL Center S since it's " + SystemFamily + " and " + currentCpuCodename;
                        return true;
                    }
                }
            }

        return false;
        }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so the tests are: 13Q3.5, 14Q2.5 and 15PL.5 on their own;
    /// 14Q2 only with the exact name "Venture 14 AI A1MG." ignoring case; 15PL only with "Crosshair
    /// A16", compared case-sensitively by Equals. Example: board 14Q2 with any other name is not a
    /// tender case, but a board containing 14Q2.5 always is.
    /// </summary>
    public static bool IsTenderCase(string ModelName, string MarketingName)
    {
        if (ModelName.IgnoreCaseContains("13Q3.5") ||
            ModelName.IgnoreCaseContains("14Q2.5") ||
            ModelName.IgnoreCaseContains("14Q2") && (MarketingName.IgnoreCaseEquals("Venture 14 AI A1MG.")) ||
            ModelName.IgnoreCaseContains("15PL.5") || ModelName.IgnoreCaseContains("15PL") && MarketingName.Equals("Crosshair A16"))
        {
            return true;
        }
        return false;
    }
        #region nb_support.json

        #region Class for Nb_Support.json
        /// <summary>
        /// Shape that JavaScriptSerializer fills from the settings JSON. The property name MCSCL
        /// must match the JSON key that holds the array.
        /// </summary>
        class NB_Settings
        {
            public List<SupportCase> MCSCL { get; set; }
        }

        /// <summary>
        /// One special-case entry. Name is matched whole against the marketing name, ignoring case;
        /// a non-empty BMV adds the BIOS version prefix test in IsMatchedPelravelCenterSpecialCase.
        /// </summary>
        class SupportCase
        {
            private string _marketingName = null;
            private string _biosMainVersion = null;
            public string Name
            {
                get { return _marketingName; }
                set { _marketingName = value; }
            }

            public string BMV
            {
                get { return _biosMainVersion; }
                set { _biosMainVersion = value; }
            }
        }

        /// <summary>
        /// CreatorCenter and BusinessCenter take 2 and 3 by following DragonCenter = 1, so
        /// inserting a member between them would change the numbers GetUiPlatform returns.
        /// </summary>
        enum UIPlatform
        {
            Errors = -1,
            DragonCenter = 1,
            CreatorCenter,
            BusinessCenter
        }
        #endregion Class for Nb_Support.json

        #endregion nb_support.json
    }
}
