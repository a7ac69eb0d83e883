using System;

namespace UC_Support
{
    /// <summary>
    /// Provides OS version detection and rule matching for component OSVersionBlock checks.
    /// Supports formats: Build or Build.UBR with optional operators (>=, <=, >, <).
    /// </summary>
    internal static class OSVersionHelper
    {
        /// <summary>
        /// Both fields stay null until the first read and then act as the cache. A failed registry
        /// read sets them to 0, so a Build of 0 means "unknown" to IsBlocked.
        /// </summary>
        private static int? _cachedBuild;
        private static int? _cachedUBR;

        /// <summary>
        /// This runs lazily from the Build and UBR getters. Nothing locks it, so two threads that
        /// read first may both hit the registry.
        /// </summary>
        private static void EnsureCached()
        {
            // Only Build is checked because both fields are always assigned together.
            if (_cachedBuild.HasValue) return;

            try
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
                {
                    // When the key is missing the fields stay null and the registry is tried again
                    // on the next access. Build and UBR read 0 in the meantime.
                    if (key != null)
                    {
                        // CurrentBuild is stored as a string value, so the "as string" cast gives
                        // null for any other type. A failed parse leaves build as 0.
                        int.TryParse(key.GetValue("CurrentBuild") as string, out int build);
                        // UBR is stored as a DWORD, so it is turned into text before parsing. A
                        // missing value gives null and leaves ubr as 0.
                        int.TryParse(key.GetValue("UBR")?.ToString(), out int ubr);
                        _cachedBuild = build;
                        _cachedUBR = ubr;
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("OSVersionHelper: Failed to read registry - " + ex.Message);
                // Zero is cached on failure, so the registry is not read again for the life of the
                // process.
                _cachedBuild = 0;
                _cachedUBR = 0;
            }
        }

        /// <summary>
        /// Current OS build number (e.g. 19044 for Win10, 22000 for Win11).
        /// </summary>
        public static int Build
        {
            get
            {
                EnsureCached();
                return _cachedBuild.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Current OS Update Build Revision (e.g. 649).
        /// </summary>
        public static int UBR
        {
            get
            {
                EnsureCached();
                return _cachedUBR.GetValueOrDefault();
            }
        }

        /// <summary>
        /// True if running Windows 10 (build > 0 and < 22000).
        /// </summary>
        public static bool IsWindows10 => Build > 0 && Build < 22000;

        /// <summary>
        /// True if running Windows 11 (build >= 22000).
        /// </summary>
        public static bool IsWindows11 => Build >= 22000;

        /// <summary>
        /// OS architecture string (e.g. "x86", "AMD64", "ARM64").
        /// </summary>
        private static string OSArchitecture
        {
            get
            {
                // This is the environment variable of the current process. A 32-bit process on a
                // 64-bit OS may report "x86" here.
                return Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE") ?? string.Empty;
            }
        }

        /// <summary>
        /// Tries to parse a version value string into a comparable long.
        /// Supports formats: "Build" or "Build.UBR" (e.g. "19044" or "19044.649").
        /// Formula: Build * 100000 + UBR.
        /// </summary>
        private static bool TryParseVersionValue(string s, out long value)
        {
            // The out value stays 0 whenever false is returned.
            value = 0;
            if (string.IsNullOrEmpty(s)) return false;

            if (s.Contains("."))
            {
                // "19044.649.1" splits into three parts and is rejected. "19044." splits into two
                // parts, but the empty second part fails to parse.
                string[] parts = s.Split('.');
                if (parts.Length == 2 &&
                    int.TryParse(parts[0], out int buildPart) &&
                    int.TryParse(parts[1], out int ubrPart))
                {
                    // The UBR gets five decimal digits. "19044.649" gives 19044 * 100000 + 649 =
                    // 1904400649. A UBR of 100000 or more would spill into the build digits.
                    value = buildPart * 100000L + ubrPart;
                    return true;
                }
                return false;
            }

            if (int.TryParse(s, out int simpleBuild))
            {
                // A bare build counts as UBR 0. So ">=19044" matches every 19044 revision, and
                // "<=19044" matches only 19044.0 at that build.
                value = simpleBuild * 100000L;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Computes the comparable version value from current OS.
        /// Formula: Build * 100000 + UBR.
        /// </summary>
        private static long CurrentVersionValue => Build * 100000L + UBR;

        /// <summary>
        /// Checks if the current OS architecture matches a specific rule.
        /// Rules: "x86" blocks when PROCESSOR_ARCHITECTURE == "x86"
        ///        "x64" blocks when PROCESSOR_ARCHITECTURE == "AMD64"
        ///        "ARM64" blocks when PROCESSOR_ARCHITECTURE == "ARM64"
        /// </summary>
        private static bool IsArchBlocked(string archRule)
        {
            // An unknown rule string falls through to false rather than throwing.
            string arch = OSArchitecture;

            if (archRule.Equals("x86", StringComparison.OrdinalIgnoreCase))
                return arch.Equals("x86", StringComparison.OrdinalIgnoreCase);
            if (archRule.Equals("x64", StringComparison.OrdinalIgnoreCase))
                return arch.Equals("AMD64", StringComparison.OrdinalIgnoreCase);
            if (archRule.Equals("ARM64", StringComparison.OrdinalIgnoreCase))
                return arch.Equals("ARM64", StringComparison.OrdinalIgnoreCase);

            return false;
        }

        /// <summary>
        /// Checks if the current OS is blocked by a given OSVersionBlock rule.
        /// 
        /// Supported formats:
        ///   "Win10"          - Windows 10 only
        ///   "Win11"          - Windows 11 only
        ///   "A"              - exact: block if OS == A (A=10 or A=10.0)
        ///   ">= A"           - block if OS >= A
        ///   "<= A"           - block if OS <= A
        ///   "> A"            - block if OS > A
        ///   "&lt; A"         - block if OS &lt; A
        ///   "Win11x86"       - block if Win 11 AND OS architecture is x86
        ///   "Win11x64"       - block if Win 11 AND OS architecture is x64
        ///   "Win11ARM64"     - block if Win 11 AND OS architecture is ARM64
        ///   "Win10x86"       - block if Win 10 AND OS architecture is x86
        ///   "Win10x64"       - block if Win 10 AND OS architecture is x64
        ///   "Win10ARM64"     - block if Win 10 AND OS architecture is ARM64
        ///   "x86"            - block if OS architecture is x86 (PROCESSOR_ARCHITECTURE == x86)
        ///   "x64"            - block if OS architecture is x64 (PROCESSOR_ARCHITECTURE == AMD64)
        ///   "ARM64"          - block if OS architecture is ARM64 (PROCESSOR_ARCHITECTURE == ARM64)
        ///   A = Build or Build.UBR (e.g. "19044", "19044.649", ">=22000", "&lt; 19044.649")
        /// </summary>
        public static bool IsBlocked(string rule)
        {
            // A null, empty or whitespace rule never blocks.
            if (string.IsNullOrWhiteSpace(rule)) return false;

            // Named rules are matched without case and after trimming. Operator rules keep their
            // inner spacing, so "> 19044" leaves " 19044", which int.TryParse accepts.
            string trimmed = rule.Trim();

            // --- Combined OS + Architecture rules (Win10x86, Win10x64, Win10ARM64, Win11x86, ...) ---
            if (trimmed.Equals("Win10x86", StringComparison.OrdinalIgnoreCase))
                return IsWindows10 && IsArchBlocked("x86");
            if (trimmed.Equals("Win10x64", StringComparison.OrdinalIgnoreCase))
                return IsWindows10 && IsArchBlocked("x64");
            if (trimmed.Equals("Win10ARM64", StringComparison.OrdinalIgnoreCase))
                return IsWindows10 && IsArchBlocked("ARM64");
            if (trimmed.Equals("Win11x86", StringComparison.OrdinalIgnoreCase))
                return IsWindows11 && IsArchBlocked("x86");
            if (trimmed.Equals("Win11x64", StringComparison.OrdinalIgnoreCase))
                return IsWindows11 && IsArchBlocked("x64");
            if (trimmed.Equals("Win11ARM64", StringComparison.OrdinalIgnoreCase))
                return IsWindows11 && IsArchBlocked("ARM64");

            // --- Named OS rules (no architecture) ---
            if (trimmed.Equals("Win10", StringComparison.OrdinalIgnoreCase))
                return IsWindows10;
            if (trimmed.Equals("Win11", StringComparison.OrdinalIgnoreCase))
                return IsWindows11;

            // --- Architecture-only rules ---
            if (trimmed.Equals("x86", StringComparison.OrdinalIgnoreCase) ||
                trimmed.Equals("x64", StringComparison.OrdinalIgnoreCase) ||
                trimmed.Equals("ARM64", StringComparison.OrdinalIgnoreCase))
            {
                // trimmed is one of the three known strings here, so IsArchBlocked will recognise
                // it.
                bool blocked = IsArchBlocked(trimmed);
                DataCenter.Print("OSVersionHelper.IsBlocked: Arch rule '" + trimmed + "', OS arch='" + OSArchitecture + "', blocked=" + blocked);
                return blocked;
            }

            // --- Operator-parsed rules with optional UBR (>= A, <= A, > A, < A) ---
            // Pattern is checked FIRST so operators always override plain handling.
            string op;
            string operand;

            // The two-character operators must be tested before ">" and "<". Otherwise ">=19044"
            // would parse as ">" with operand "=19044" and fail.
            if (trimmed.StartsWith(">="))
            {
                op = ">=";
                operand = trimmed.Substring(2);
            }
            else if (trimmed.StartsWith("<="))
            {
                op = "<=";
                operand = trimmed.Substring(2);
            }
            else if (trimmed.StartsWith(">"))
            {
                op = ">";
                operand = trimmed.Substring(1);
            }
            else if (trimmed.StartsWith("<"))
            {
                op = "<";
                operand = trimmed.Substring(1);
            }
            else
            {
                // With no operator the whole text is the operand, and the exact-match path below
                // handles it.
                op = null;
                operand = trimmed;
            }

            if (op != null)
            {
                // An unknown build would compare as 0 and wrongly satisfy every "<" rule, so
                // operator rules are skipped instead.
                if (Build == 0)
                {
                    DataCenter.Print("OSVersionHelper.IsBlocked: Build=0 (registry read failed), skipping operator rule '" + trimmed + "'");
                    return false;
                }

                // Parse operand: supports "Build" or "Build.UBR"
                if (!TryParseVersionValue(operand, out long ruleValue))
                {
                    DataCenter.Print("OSVersionHelper.IsBlocked: Cannot parse operand '" + operand + "' in rule '" + trimmed + "'");
                    return false;
                }

                // This is computed the same way as the rule value, so "Build" and "Build.UBR"
                // thresholds compare on one scale.
                long currentValue = CurrentVersionValue;

                DataCenter.Print("OSVersionHelper.IsBlocked: Rule '" + trimmed + "', current=" + currentValue + ", threshold=" + ruleValue);

                switch (op)
                {
                    case ">=": return currentValue >= ruleValue;
                    case "<=": return currentValue <= ruleValue;
                    case ">": return currentValue > ruleValue;
                    case "<": return currentValue < ruleValue;
                    // This branch cannot be reached, because op is always one of the four values
                    // set above.
                    default:
                        DataCenter.Print("OSVersionHelper.IsBlocked: Unknown operator '" + op + "' in rule '" + trimmed + "'");
                        return false;
                }
            }

            // --- Exact match (no operator) ---
            // Supports: "Build" (only Build matches) or "Build.UBR" (full match).
            if (TryParseVersionValue(operand, out long exactValue))
            {
                // Parsing is checked first, so unparsable text is logged as an unrecognised format
                // rather than as a registry failure.
                if (Build == 0)
                {
                    DataCenter.Print("OSVersionHelper.IsBlocked: Build=0 (registry read failed), skipping exact rule '" + trimmed + "'");
                    return false;
                }

                // The build-only form ignores UBR, which cannot be done through exactValue because
                // that value assumes UBR 0.
                if (!operand.Contains("."))
                {
                    // Build-only match: "19044" matches any UBR
                    int.TryParse(operand, out int buildValue);
                    bool blocked = Build == buildValue;
                    DataCenter.Print("OSVersionHelper.IsBlocked: Exact Build rule '" + trimmed + "', current Build=" + Build + ", blocked=" + blocked);
                    return blocked;
                }
                else
                {
                    // Build.UBR exact match
                    bool blocked = CurrentVersionValue == exactValue;
                    DataCenter.Print("OSVersionHelper.IsBlocked: Exact Build.UBR rule '" + trimmed + "', current=" + CurrentVersionValue + ", exact=" + exactValue + ", blocked=" + blocked);
                    return blocked;
                }
            }

            // Words like "Win12", or text with a dot that does not parse, end here and never
            // block.
            DataCenter.Print("OSVersionHelper.IsBlocked: Unrecognized rule format '" + rule + "'");
            return false;
        }
    }
}
