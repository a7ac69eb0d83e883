/*
 * Matches the Ven_, Dev_, Subsys_ and Rev_ hex fields of a PCI hardware ID. Each field is a
 * separate alternative, so in "PCI\VEN_1234&DEV_ABCD&SUBSYS_00011234&REV_01" each field is its own
 * match with one named group filled. The numbers 1–4 in NAMED_GROUPS and ENamedGroups follow the
 * order in which the named groups appear in the pattern. The lookup methods return those fixed
 * names and numbers.
 */
using System.Text.RegularExpressions;


namespace API_Live_Update
{
    struct NamedGroup
    {
        public readonly string GroupName;
        public readonly int GroupNumber;
        public NamedGroup(int GroupNumber, string GroupName)
        {
            this.GroupNumber = GroupNumber;
            this.GroupName   = GroupName;
        }
    }

    class RegHardwareID_PCI : Regex
    {
        /// <summary>
        /// IgnoreCase lets "VEN_" match "Ven_", and ExplicitCapture keeps the unnamed parentheses
        /// from capturing, so the only captured groups are the named ones.
        /// </summary>
        const RegexOptions OPTIONS = RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant;

        public static readonly NamedGroup[] NAMED_GROUPS = new NamedGroup[]
        {
            new NamedGroup(   1, "Ven" ),
            new NamedGroup(   2, "Dev" ),
            new NamedGroup(   3, "Subsys" ),
            new NamedGroup(   4, "Rev" ),
        };

        public enum ENamedGroups : int
        {
            Ven     = 1,
            Dev     = 2,
            Subsys  = 3,
            Rev     = 4,
        };
            
        const string PATTERN = @"(Ven_(?<Ven>[0-9A-F]{1,4}))|(Dev_(?<Dev>[0-9A-F]{1,4}))|(Subsys_(?<Subsys>[0-9A-F]{1,8}))|(Rev_(?<Rev>[0-9A-F]{1,2}))";

        public RegHardwareID_PCI() : base(PATTERN, OPTIONS)
        {
        }       

        /// <summary>
        /// These methods have the same signatures as Regex members, so they hide them. They are
        /// used only when the call is made through a RegHardwareID_PCI reference.
        /// </summary>
        public string[] GetGroupNames()
        {
            return new string[]
            {
                ENamedGroups.Ven.ToString(),
                ENamedGroups.Dev.ToString(),
                ENamedGroups.Subsys.ToString(),
                ENamedGroups.Rev.ToString(),
            };
        }

        public int[] GetGroupNumbers()
        {
            return new int[]
            {
                (int) ENamedGroups.Ven,
                (int) ENamedGroups.Dev,
                (int) ENamedGroups.Subsys,
                (int) ENamedGroups.Rev,
            };
        }    

        public string GroupNameFromNumber(int GroupNumber)
        {
            switch(GroupNumber)
            {
                case 1:
                    return ENamedGroups.Ven.ToString();
                case 2:
                    return ENamedGroups.Dev.ToString();
                case 3:
                    return ENamedGroups.Subsys.ToString();
                case 4:
                    return ENamedGroups.Rev.ToString();
                default:
                    return "";
            }
        }

        /// <summary>
        /// Name matching here is case-sensitive, unlike the regex. An unknown name gives -1, and
        /// GroupNameFromNumber gives "" for an unknown number.
        /// </summary>
        public int GroupNumberFromName(string GroupName)
        {
            switch(GroupName)
            {
                case "Ven":
                    return (int)ENamedGroups.Ven;
                case "Dev":
                    return (int)ENamedGroups.Dev;
                case "Subsys":
                    return (int)ENamedGroups.Subsys;
                case "Rev":
                    return (int)ENamedGroups.Rev;
                default:
                    return -1;
            }
        }

        private static RegHardwareID_PCI __globalInstance;          // Non-thread-safe
        
        /// <summary>
        /// The instance is built on first access and reused by every later call.
        /// </summary>
        public static RegHardwareID_PCI GlobalInstance
        {
            get
            {
                if(null == __globalInstance)
                    __globalInstance = new RegHardwareID_PCI();

                return __globalInstance;
            }
        }
    }
}
