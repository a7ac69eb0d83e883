/*
 * Holds the component's shared static state and small WPF lookup helpers. MainEntry fills the
 * resource dictionaries in DataCenter and sets the language and theme inputs. EX_Main then reads
 * those dictionaries to resolve localized strings, styles and images by key, so the dictionaries
 * must exist before any lookup. Class_CoolingWizard_Settings is the serializable shape of the
 * saved current profile, profile names and an integer array of changes.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Runtime.Serialization;

namespace UC_Cooling_Wizard {
    /// <summary>
    /// Every field is static and mutable, so all classes in the component read and write the same
    /// values without passing an instance around.
    /// </summary>
    internal static class DataCenter {
        internal static int ComponentID = 0;
        internal static string ComponentName = "Cooling Wizard";
        internal static string[] FeatureName = new string[]{ "Cooling Wizard" };
        internal static string[] DisplayName = new string[]{ "Cooling Wizard" };

        /// <summary>
        /// Supplies UI_Platform, which Resources_Theme switches on to choose the theme dictionary.
        /// </summary>
        internal static Struct_PlatformInfo PlatformInfo;
        
        internal static CommandHandler Transfer_ToUI = null;
        internal static CoolingWizardHandler Transfer_ToModule = null;

        /// <summary>
        /// The four dictionaries stay null until MainEntry.Resources_Base creates them. An EX_Main
        /// lookup on a null dictionary throws, so that call must come first.
        /// </summary>
        internal static ResourceDictionary ResDict_MultiLang = null;
        internal static ResourceDictionary ResDict_Font = null; 
        internal static ResourceDictionary ResDict_Template = null;
        internal static ResourceDictionary ResDict_Common = null;

        /// <summary>
        /// Resources_MultiLang builds the language file name from this value. 1033 is also the file
        /// it falls back to when the chosen one fails to load.
        /// </summary>
        internal static uint CenterDisplay_LCID = 1033; //DisplayLanguage_DecValue.(显示语言)

        internal static MainEntry _MainEntry = null;
        internal static EX_Main _Main = null;
        internal static MainUI _MainUI = null;
        internal static Class_CoolingWizard_Settings _Settings;
        //Command_Send(命令-发送)
        internal static byte[] CMD_Show_Cooling_Wizard = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x24 };
        internal static byte[] CMD_CoolingWizard_ChangeProfile = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x0A, 0x01 };
        internal static byte[] CMD_CoolingWizard_ChangeNames = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x0A, 0x02 };

        internal static byte[] CMD_ReleaseAllModule = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x07 };

        internal static byte[] CMD_MysticLight_LockUI = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x01, 0x06 };
        internal static byte[] CMD_MysticLight_UnLockUI = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x01, 0x07 };
        internal static byte[] CMD_MysticLight_UnLockUI_ML = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x01, 0x07, 0x01 };
        internal static byte[] CMD_MysticLight_UnLockUI_Close = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x01, 0x07, 0x02 };
        internal static byte[] CMD_MysticLight_UnLockUI_Exit = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x01, 0x07, 0x03 };

        internal static byte[] CMD_LockUI_in_CW = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x01, 0x07, 0x05 };

        internal static byte[] CMD_Utility_Release = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x01 };

        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };

        internal static byte[] CMD_Show_PopWindow_Mask = new byte[] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_Hide_PopWindow_Mask = new byte[] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x02 };

        internal static byte[] CMD_UPDATE_UI_SHOW = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01 };
        internal static byte[] CMD_UPDATE_UI_HIDE = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };

        internal static bool IsSupport = false;
        internal static bool IsShowFull = false;

        internal static int iMainEntry = 0;

        internal static int SourceID = 800000;

        internal static System.Windows.Media.Animation.Storyboard Storyboard_LoadingTransform = null;
        
        internal static string CurMsgType = "";
        internal static int iCurProfileTempIndex = 0;
        internal static double RealContentH = 0;
        
        internal static List<int> ArrCacheIndex = null;
        internal static string FullContent_Component = "";

        /// <summary>
        /// Indexing a key that was never added throws KeyNotFoundException, so readers need
        /// ContainsKey or TryGetValue.
        /// </summary>
        internal static Dictionary<string, bool> Dict_SupportStatus = new Dictionary<string, bool>();
        internal static Dictionary<string, bool> Dict_LoadingStatus = new Dictionary<string, bool>();

        internal static Thickness OriginalMargin = new Thickness(0, 0, 0, 0);
        internal static Dictionary<string, int> Dict_AlertNotSave = new Dictionary<string, int>();
    }

    public class EX_Main {
        /// <summary>
        /// A missing key yields a null lookup, which Convert.ToString turns into an empty string
        /// instead of throwing.
        /// </summary>
        internal string ToMultiStr(string MultiName) {
            return Convert.ToString(DataCenter.ResDict_MultiLang[MultiName]);
        }

        /// <summary>
        /// Searches Font, then Common, then Template, and stops at the first non-null entry. If
        /// that entry is not a Style, the result is null even when a later dictionary holds a Style
        /// under the same key.
        /// </summary>
        internal Style ToStyle(string ResourceName) {
            object resObj = DataCenter.ResDict_Font[ResourceName];
            if (resObj == null) resObj = DataCenter.ResDict_Common[ResourceName];
            if (resObj == null) resObj = DataCenter.ResDict_Template[ResourceName];

            if (resObj != null && resObj is Style) {
                return resObj as Style;
            }
            else {
                return null;
            }
        }

        /// <summary>
        /// Uses the same first-hit rule as ToStyle but over Common and Template only, so images in
        /// the font dictionary are never found.
        /// </summary>
        internal ImageSource ToImageSource(string ResourceName) {
            object resObj = DataCenter.ResDict_Common[ResourceName];
            if (resObj == null) resObj = DataCenter.ResDict_Template[ResourceName];

            if (resObj != null && resObj is ImageSource) {
                return resObj as ImageSource;
            }
            else {
                return null;
            }
        }

        /// <summary>
        /// Climbs one parent per call and returns the nearest ancestor of type T, never the
        /// starting element; it returns null at the root. Example: for a Button in a StackPanel in
        /// a Grid, FindParent&lt;Grid&gt; skips the StackPanel on the first step and returns the
        /// Grid on the second.
        /// </summary>
        internal T FindParent<T>(DependencyObject child) where T : DependencyObject {
            //get parent item
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            // we've reached the end of the tree
            if (parentObject == null) {
                return null;
            }
            else {
                //check if the parent matches the type we're looking for
                if (parentObject is T) {
                    return (T)parentObject;
                }
                else {
                    // use recursion to proceed with next level
                    return FindParent<T>(parentObject);
                }
            }
        }    
    }
    

    /// <summary>
    /// Member names are fixed in the attributes, so renaming the C# properties leaves the stored
    /// keys unchanged and earlier saved data still reads.
    /// </summary>
    [DataContract]
    public class Class_CoolingWizard_Settings {
        [DataMember(Name = "CurProfile")]
        public int iCurProfile { get; set; }

        [DataMember(Name = "ProfileNames")]
        public string[] ArrProfileName { get; set; }

        [DataMember(Name = "ProfileChanges")]
        public int[] ArrProfileChange { get; set; }
    }
}
