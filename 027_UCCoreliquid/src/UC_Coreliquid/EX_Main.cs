/*
 * Helpers that look up strings, styles and images in the DataCenter resource dictionaries, check
 * whether Simplified Chinese (LCID 2052) is the OS, display or chosen language, and compare
 * version strings with System.Version.
 */
using System;
using System.Windows;
using System.Windows.Media;
using CS_CommonAPI;

namespace UC_Coreliquid
{
    // 扩展方法
    public class EX_Main
    {
        internal static class CommonEnum
        {
            /// <summary>The display languages PluginClass.DisplayName names the page in.</summary>
            internal enum MSILCID
            {
                TC = 1028,
                GR = 1031,
                KR = 1042,
                SC = 2052,
            }
        }

        /// <summary>
        /// A missing key gives null from the dictionary, which Convert.ToString turns into an empty
        /// string rather than an exception.
        /// </summary>
        internal string ToMultiStr(string MultiName) => System.Convert.ToString(DataCenter.ResDict_MultiLang[MultiName]);

        /// <summary>
        /// Searches the font, common and template dictionaries in that order and takes the first
        /// non-null hit; if that hit is not a Style, null is returned rather than searching
        /// further.
        /// </summary>
        internal Style ToStyle(string ResourceName)
        {
            // check font
            object _RS = DataCenter.ResDict_Font[ResourceName];
            if (_RS == null) _RS = DataCenter.ResDict_Common[ResourceName];
            if (_RS == null) _RS = DataCenter.ResDict_Template[ResourceName];
            if ((_RS != null) && (_RS is Style)) return _RS as Style;
            else return null;
        }
        internal ImageSource ToImageSource(string ResourceName)
        {
            object _RS = DataCenter.ResDict_Common[ResourceName];
            if (_RS == null) _RS = DataCenter.ResDict_Template[ResourceName];
            if ((_RS != null) && (_RS is ImageSource)) return _RS as ImageSource;
            else return null;
        }

        internal bool IsChinaDisplay()
        {
            // Any one of the three LCIDs being 2052 is enough.
            return ((DataCenter.PlatformInfo.OS_LCID == 2052u) || 
                    (DataCenter.PlatformInfo.DisplayLCID == 2052u)) || 
                    (DataCenter.CenterDisplay_LCID == 2052u);
        }

        /// <summary>
        /// Compares T_2 against T_1 on purpose, so a List.Sort using this puts the highest UIVer
        /// first; a malformed UIVer makes the Version constructor throw.
        /// </summary>
        internal int SortVersion(PackageDependentV1 T_1, PackageDependentV1 T_2)
        {
            Version v1 = new Version(T_1.UIVer);
            Version v2 = new Version(T_2.UIVer);
            return v2.CompareTo(v1);
        }
        /// <summary>
        /// Ascending comparison: negative when Ver_1 is lower, for example "1.2" against "1.10" is
        /// negative because Version compares each part as a number.
        /// </summary>
        internal int CompareVersions(string Ver_1, string Ver_2)
        {
            Version v1 = new Version(Ver_1);
            Version v2 = new Version(Ver_2);
            return v1.CompareTo(v2);
        }

    }
}
