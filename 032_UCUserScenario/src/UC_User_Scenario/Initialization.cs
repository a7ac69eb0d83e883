/*
 * Loads the component's language and style resource dictionaries into the application, then uses
 * strings from them to fill and send two command buffers. Dictionaries merged by an earlier call
 * are removed first, so the method can run again, and both fields end up pointing at the new ones.
 * The language dictionary must be merged before the TryFindResource calls, because the localized
 * labels are read from it. Each command buffer keeps its first 6 bytes and takes the UTF-8 text
 * after them before going to C_Client.SendData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Text;
using System.Management;
using CS_CommonAPI;
using System.Net.NetworkInformation;

namespace UC_User_Scenario
{
    /// <summary>
    /// Holds the two dictionaries that CreateMultiLang merges into Application.Current.Resources,
    /// so other code can reach the current ones.
    /// </summary>
    static class Initialization
    {
        internal static ResourceDictionary MultiLang;
        internal static ResourceDictionary rStyleDictionary;
        /// <summary>
        /// Does all of its work through Application.Current, so it needs a running WPF application
        /// and must run where that application's resources may be changed.
        /// </summary>
        internal static void CreateMultiLang()
        {
            //Remove Prev MultiLang Resource
            List<ResourceDictionary> MergedDictionaries_Remove = new List<ResourceDictionary>();
            // Matches are gathered into a separate list because removing from MergedDictionaries
            // during this foreach would invalidate the enumerator.
            foreach (ResourceDictionary RD in Application.Current.Resources.MergedDictionaries)
            {
                // Both the language and the style dictionaries use this pack prefix, so both old
                // ones are removed; dictionaries with no Source are left alone.
                if (RD.Source != null && RD.Source.ToString().Contains("pack://application:,,,/UC_User Scenario;Component/"))
                {
                    MergedDictionaries_Remove.Add(RD);
                }
            }

            for (int i = 0; i < MergedDictionaries_Remove.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(MergedDictionaries_Remove[i]);
            }

            //Apply MultiLang
            MultiLang = new ResourceDictionary();
            // The numeric LCID becomes the file name, so a value of 1033 selects
            // MultiLang/1033.xaml.
            string LCID = DataCenter.PlatformInfo.DisplayLCID.ToString(DataCenter.TheCulture);
            // Setting Source loads the XAML at once, so a missing file for this LCID throws here
            // and the 1033 file is loaded instead.
            try
            {
                MultiLang.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/MultiLang/{0}.xaml", LCID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                //Load Default File to show
                MultiLang.Source = new Uri("pack://application:,,,/UC_User Scenario;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
            }
            // Merged only after the old copies are removed, so resource lookups find the new
            // strings.
            Application.Current.Resources.MergedDictionaries.Add(MultiLang);

            //Style
            rStyleDictionary = new ResourceDictionary();
            try
            {
                // UI_Platform is a uint compared with UiProject values, and any platform not
                // listed falls to the CreateCenter default, as it does when loading fails.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case (uint)UiProject.Yoshi:
                    case (uint)UiProject.ROG:
                    case (uint)UiProject.Yoshi_ROG:
                    case (uint)UiProject.Assassin:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/Gaming.xaml"), UriKind.RelativeOrAbsolute);
                        break;

                    case (uint)UiProject.Mario:
                    case (uint)UiProject.Create:
                    case (uint)UiProject.ZenBook:
                    case (uint)UiProject.Gust:
                    case (uint)UiProject.StrixGodLike:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                        break;

                    case (uint)UiProject.Zeus:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/EVA_Gaming.xaml"), UriKind.RelativeOrAbsolute);
                        break;

                    case (uint)UiProject.EVA_Create:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/EVA_CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                        break;

                    case (uint)UiProject.Contrast:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                        break;

                    case (uint)UiProject.Philba:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                        break;

                    case (uint)UiProject.SailingClipper:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/STALKER2.xaml"), UriKind.RelativeOrAbsolute);
                        break;

                    case (uint)UiProject.DisneyPixar:
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/Disney.xaml"), UriKind.RelativeOrAbsolute);
                        break;

                    default://Default Create Center
                        rStyleDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                }
            }
            catch (Exception)
            {
                //File missing Use default style
                rStyleDictionary.Source = new Uri("pack://application:,,,/UC_User Scenario;Component/Resources/Img/CreateCenter.xaml", UriKind.RelativeOrAbsolute);
            }
            // Merged after the language dictionary, so for a key that both define, WPF uses the
            // style dictionary's value.
            Application.Current.Resources.MergedDictionaries.Add(rStyleDictionary);

            //User Scenario Profile
            string strIconFile_Saving;
            // Only these three platforms label the Saving entry with T_US_MLG; every other
            // platform uses T_BM_ExtremePerformance.
            if (DataCenter.PlatformInfo.UI_Platform == (uint)UiProject.ZenBook || DataCenter.PlatformInfo.UI_Platform == (uint)UiProject.Gust || DataCenter.PlatformInfo.UI_Platform == (uint)UiProject.Yoshi_ROG)
            {
                // Convert.ToString turns a missing resource (null) into an empty string, so an
                // absent key leaves an empty label and does not throw.
                strIconFile_Saving = Convert.ToString(Application.Current.TryFindResource("T_US_MLG"));
            }
            else
            {
                strIconFile_Saving = Convert.ToString(Application.Current.TryFindResource("T_BM_ExtremePerformance"));
            }
            string strIconFile_Balanced = Convert.ToString(Application.Current.TryFindResource("T_BM_Balanced"));
            string strIconFile_Silent = Convert.ToString(Application.Current.TryFindResource("T_BM_Silent"));
            string strIconFile_FreeUpMemory = Convert.ToString(Application.Current.TryFindResource("T_BM_FreeUpMemory"));

            // Builds name:label pairs separated by ';', for example Saving "A", FreeUpMemory "B",
            // Silent "S" and Balanced "N" give "Gaming:A &
            // B;Work:A;Meeting:S;Entertainment:S;Default:N".
            string strScenario = "Gaming:" + strIconFile_Saving + " & " + strIconFile_FreeUpMemory + ";Work:" + strIconFile_Saving + ";Meeting:" + strIconFile_Silent + ";Entertainment:" + strIconFile_Silent + ";Default:" + strIconFile_Balanced;
            byte[] StrData = Encoding.UTF8.GetBytes(strScenario);
            // Array.Resize puts a new array into the DataCenter field and keeps its first 6 bytes,
            // so a 20-byte payload gives a 26-byte command.
            Array.Resize(ref DataCenter.CMD_Set_UserScenario_StrProfile, 6 + StrData.Length);

            // The payload starts right after the 6 preserved bytes.
            Array.Copy(StrData, 0, DataCenter.CMD_Set_UserScenario_StrProfile, 6, StrData.Length);
            // DataCenter.ComponentID is passed as both of the first two arguments.
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.ComponentID, DataCenter.CMD_Set_UserScenario_StrProfile);

            // The same resize-and-copy steps fill the second command with the localized
            // T_US_UserScenario text.
            StrData = Encoding.UTF8.GetBytes(Convert.ToString(Application.Current.TryFindResource("T_US_UserScenario")));
            Array.Resize(ref DataCenter.CMD_Set_UserScenario_DisplayString, 6 + StrData.Length);

            Array.Copy(StrData, 0, DataCenter.CMD_Set_UserScenario_DisplayString, 6, StrData.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.ComponentID, DataCenter.CMD_Set_UserScenario_DisplayString);

        }

    }
}
