/*
 * Connects the Gaming Gear device page to its host application. The host passes in a component ID,
 * platform data and a feedback handler, asks the plugin to start and place the shared device
 * control, and sends it byte commands. Nearly every member reads or writes the static DataCenter
 * state that the rest of the plugin shares, and most of them rely on the DataCenter._Device that
 * MainEntry creates. Transfer_StructData and the language command change theme and language by
 * swapping pack-URI resource dictionaries in the application's merged dictionaries.
 * Transfer_Command compares each command against known headers, tracks attached HID devices, and
 * forwards language changes to companion components over IPC through the SetRegValue helpers.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// This class will be used for UI Plugins
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// Gets the ComponentID that is assigned by the CommandCenter.
        /// <para>Map your plugin to correct component by using the ComponentID with the CS_Machine_API method  "SendCtlCommand"</para>
        /// <para>Component will appear on the LeftMenu, after the plugin load completed</para>
        /// </summary>
        /// <param name="ID">ComponentID</param>
        public void ComponentID(int ID)
        {
            // The ID is stored so that each SetRegValue helper can pass it as the first argument
            // to C_Client.SendData when it sends a command to a companion component.
            DataCenter.ComponentID = ID;
        }

        /// <summary>
        /// Gets the Plugin Name
        /// </summary>
        /// <returns></returns>
        public string ComponentName()
        {
            return DataCenter.ComponentName;

        }

        /// <summary>
        /// Gets the Pluing's feature names that will display on LeftMenu's Feature list
        /// </summary>
        /// <returns></returns>
        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }

        /// <summary>
        /// Picks the localized menu name from PlatformInfo.DisplayLCID, stores it in
        /// DataCenter.DisplayName and returns that same array. Any LCID outside the five cases,
        /// such as 1033, falls to the English default. Transfer_Command calls this again after a
        /// language change only for the stored side effect and ignores the return value.
        /// </summary>
        public string[] DisplayName()
        {
            //Check the language that need to show on first
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1042: //Korean [ko-KR] (1042) 
                    // Each case assigns a new one-element array rather than editing the old one,
                    // so a caller still holding the previous array keeps the previous name.
                    DataCenter.DisplayName = new string[] { "게이밍 기어" };
                    break;
                case 1045: //Polish [pl-PL] (1045)
                    DataCenter.DisplayName = new string[] { "Akcesoria gamingowe" };
                    break;
                case 1055: //Turkish [tr-TR] (1055)
                    DataCenter.DisplayName = new string[] { "Oyun Aksesuarları" };
                    break;
                case 2052: //Chinese [zh-CN] (2052)
                    DataCenter.DisplayName = new string[] { "游戏外设" };
                    break;
                case 1028: //Taiwan [zh-TW] (1028)
                    DataCenter.DisplayName = new string[] { "遊戲週邊" };
                    break;
                default: //Not Support Language
                    DataCenter.DisplayName = new string[] { "Gaming Gear" };
                    break;
            }
            // Returns the shared array itself, not a copy, so a caller that edits an element also
            // changes DataCenter.DisplayName.
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// This method is use for plugin start to init itself
        /// </summary>
        /// <returns>
        /// return 0, if sucess
        /// return !0, if fail
        /// </returns>
        public int MainEntry()
        {
            // Each call builds a fresh UC_Device and replaces the shared reference. MapToContent,
            // Release and Transfer_Command then act on whichever instance was created last.
            DataCenter._Device = new UC_Device();
            // The device's own init result is returned unchanged, with no check here.
            return DataCenter._Device.MainEntry();
        }

        /// <summary>
        /// Mapping your plugin to the specific component by using the Grid_Content
        /// </summary>
        /// <param name="DisplayName"></param>
        /// <param name="Grid_Content"></param>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // The same device instance is added, whatever display name is passed, taken off its
            // earlier parent first.
            Panel aOldParent = DataCenter._Device?.Parent as Panel;
            // A WPF element can belong to only one panel at a time, and adding it while it is
            // still another panel's child throws, so it is detached first. If there is no parent,
            // or the parent is not a Panel, the as-cast yields null and nothing is removed.
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._Device);

            // Calling this for a second grid moves the control there and leaves the earlier grid
            // without it.
            Grid_Content.Children.Add((UC_Device)DataCenter._Device);
        }

        /// <summary>
        /// This method is use for plugin release itself
        /// It's will auto-trigger, when the user close the CommandCenter
        /// </summary>
        public void Release()
        {
            // The outer try swallows every exception. A failure in UnHook therefore skips the
            // resource and thread cleanup below, and nothing is reported to the host.
            try
            {
                //Remove any hook that you may add
                DataCenter._Device.UnHook();

                //Remove internal resource
                List<ResourceDictionary> RemoveList = new List<ResourceDictionary>();

                // Find all Resources that you added
                foreach (ResourceDictionary dic in System.Windows.Application.Current.Resources.MergedDictionaries)
                {
                    // A dictionary with no Source has no URI to test, so it is skipped and stays
                    // merged.
                    if (dic.Source != null)
                    {
                        // The prefix covers both the Resources/Img theme dictionaries and the
                        // Langs language dictionaries that Transfer_StructData and
                        // Transfer_Command swap in, so both kinds are removed. Matches are
                        // collected first because removing items from MergedDictionaries while
                        // enumerating it would throw.
                        if (Convert.ToString(dic.Source).Contains("pack://application:,,,/UC_Gaming Gear;Component/"))
                            RemoveList.Add(dic);
                    }
                }

                // Remove all Resources that you found
                foreach (ResourceDictionary dic2 in RemoveList)
                {
                    // Removal runs over the separate list, after the enumeration above has
                    // finished.
                    System.Windows.Application.Current.Resources.MergedDictionaries.Remove(dic2);
                }

                // Remove External thread
                try
                {
                    // The battery thread is released first, inside its own try. If that call
                    // throws, the ReadInput thread below is not stopped, and the exception is
                    // swallowed silently.
                    DataCenter._MainWindow.releaseThread_Battery();

                    // Ensure ReadInput thread is stopped when leaving the device page
                    if (DataCenter._MainWindow.Device_GamePad_ForceProWireless != null && DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread != null)
                    {
                        // Abort is requested only for a thread that is still alive. A finished or
                        // never-started thread is simply dropped.
                        if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread.IsAlive)
                        {
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread.Abort();
                        }
                        // The reference is cleared whether or not the thread was alive, so later
                        // checks of ReadInput_Thread see null.
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread = null;
                    }
                }
                catch
                { }
            }
            catch
            { }
        }

        /// <summary>
        /// This method is use for translate the Variable that CommandCenter have.
        /// It's will auto-trigger, right after the CommandCenter completed self init.
        /// </summary>
        /// <param name="PlatformInfo">Platform data information</param>
        public void Transfer_StructData(CS_CommonAPI.Struct_PlatformInfo PlatformInfo)
        {
            //Create a copy of PlatformInfo
            DataCenter.PlatformInfo = PlatformInfo;

            // Mirrors the host's temperature unit into the Gaming Gear registry key.
            // Degree_Temperature 1 writes 1, and any other value, for example 0 or 2, writes 0.
            // Each branch reads the stored value first and writes only when it differs, so
            // repeated calls with the same unit leave the registry untouched. Registry errors are
            // swallowed.
            try
            {
                //If the CommandCenter's Degree is Fahrenheit
                if (DataCenter.PlatformInfo.Degree_Temperature == 1)
                {
                    //Write to Registry
                    if (Common_API.GetRegKey_Int(DataCenter.Path_Reg_GamingGear_MainData, "Temperature_Unit") != 1)
                        Common_API.SetRegKey(DataCenter.Path_Reg_GamingGear_MainData, "Temperature_Unit", 1, RegistryValueKind.DWord);
                }
                else
                {
                    if (Common_API.GetRegKey_Int(DataCenter.Path_Reg_GamingGear_MainData, "Temperature_Unit") != 0)
                        //Write to Registry
                        Common_API.SetRegKey(DataCenter.Path_Reg_GamingGear_MainData, "Temperature_Unit", 0, RegistryValueKind.DWord);
                }
            }
            catch (Exception)
            { }

            //Use external Resource to switch UI Style
            ResourceDictionary ResourceUI = new ResourceDictionary();

            // The UI_Platform value picks one XAML dictionary under Resources/Img/, which replaces
            // the first merged dictionary whose Source lies in that folder. Values 1, 6 and 21 map
            // to Gaming.xaml, and 2, 5 and 22 map to CreateCenter.xaml. Values 13 and 15 map to
            // CreateCenter_MLGS.xaml, and 14 and 16 map to Gaming_MLGS.xaml. Values 3, 4 and 7
            // through 12 each map to a single file of their own.
            try
            {
                //Gaming

                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 21)
                {
                    // When no merged dictionary lies under Resources/Img/, First throws
                    // InvalidOperationException. Control then jumps to the catch block below,
                    // which appends a new theme dictionary instead of replacing an existing one.
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/")).First());

                    if (index != -1)
                    {
                        ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/Gaming.xaml", UriKind.RelativeOrAbsolute);
                        // Assigning through the indexer replaces the entry at the same position,
                        // so one theme dictionary stays in the same lookup slot instead of a
                        // second being stacked. ResourceUI is shared by every branch, but only one
                        // branch runs per call.
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = ResourceUI;
                    }
                }
                //Creative Center

                else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 22)
                {
                    // Uses the same lookup as the Gaming branch; only the target file differs.
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/")).First());

                    if (index != -1)
                    {
                        ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/CreateCenter.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = ResourceUI;
                    }
                }

                //Support EVA
                #region Support EVA
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/")).First());

                    if (index != -1)
                    {
                        // Value 3 alone selects Gaming_EVA.xaml, and value 4 in the next branch
                        // selects CreateCenter_EVA.xaml.
                        ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/Gaming_EVA.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = ResourceUI;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/")).First());

                    if (index != -1)
                    {
                        ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/CreateCenter_EVA.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = ResourceUI;
                    }
                }
                #endregion
            
                #region Support High Contrast
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/")).First());

                    if (index != -1)
                    {
                        // Value 7 alone selects HighContrast.xaml. The catch path below repeats
                        // this whole value-to-file mapping, so a value added here also needs a
                        // matching case there.
                        ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/HighContrast.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = ResourceUI;
                    }
                }
                #endregion
                
                #region Support NORDEVEX
                else if (DataCenter.PlatformInfo.UI_Platform == 8)
                {
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/")).First());

                    if (index != -1)
                    {
                        ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/Gaming_NORDEVEX.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = ResourceUI;
                    }
                }
                #endregion
                
                #region Support MLG
                else if (DataCenter.PlatformInfo.UI_Platform == 9)
                {
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/")).First());

                    if (index != -1)
                    {
                        ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/CreateCenter_MLG.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = ResourceUI;
                    }
                }
                #endregion
                
                #region Support MH
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/")).First());

                    if (index != -1)
                    {
                        ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/CreateCenter_MH.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = ResourceUI;
                    }
                }
                #endregion

                #region Support STALKER
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/")).First());

                    if (index != -1)
                    {
                        ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/Gaming_STALKER2.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = ResourceUI;
                    }
                }
                #endregion
                
                #region Support ToyStory
                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                {
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/")).First());

                    if (index != -1)
                    {
                        ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/CreateCenter_ToyStory.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = ResourceUI;
                    }
                }
                #endregion

                #region Support MLGS
                else if (DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 15)
                {
                    // Each MLGS file is shared by two values: 13 and 15 here, and 14 and 16 in the
                    // next branch.
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/")).First());

                    if (index != -1)
                    {
                        ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/CreateCenter_MLGS.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = ResourceUI;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 16)
                {
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/")).First());

                    if (index != -1)
                    {
                        ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/Gaming_MLGS.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = ResourceUI;
                    }
                }
                #endregion
                
                //Refresh UI
                DataCenter._Device.ResetStyle();

                // ResetStyle runs even when UI_Platform matched no branch. After it, every open
                // window is invalidated and laid out again at once, so all of them redraw with the
                // current dictionaries.
                foreach (Window item in System.Windows.Application.Current.Windows)
                {
                    item.InvalidateVisual();
                    item.UpdateLayout();
                }
            }
            catch (Exception)
            {
                //Gaming

                if (DataCenter.PlatformInfo.UI_Platform == 1)
                {
                    // This fallback runs when the in-place swap failed. It rebuilds the same
                    // value-to-file mapping without any lookup, and the chosen dictionary is
                    // appended at the end of MergedDictionaries.
                    ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/Gaming.xaml", UriKind.RelativeOrAbsolute);
                }

                //Creative Center

                else if (DataCenter.PlatformInfo.UI_Platform == 2)
                {
                    ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/CreateCenter.xaml", UriKind.RelativeOrAbsolute);
                }

                //Support EVA

                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/Gaming_EVA.xaml", UriKind.RelativeOrAbsolute);
                }

                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/CreateCenter_EVA.xaml", UriKind.RelativeOrAbsolute);
                }

                //Support Modern

                else if (DataCenter.PlatformInfo.UI_Platform == 6)
                {
                    // Values 6 and 5 are tested here, after 4, rather than alongside 1 and 2 as in
                    // the try block, but they resolve to the same Gaming.xaml and
                    // CreateCenter.xaml files.
                    ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/Gaming.xaml", UriKind.RelativeOrAbsolute);
                }

                else if (DataCenter.PlatformInfo.UI_Platform == 5)
                {
                    ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/CreateCenter.xaml", UriKind.RelativeOrAbsolute);
                }

                //Support High Contrast

                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/HighContrast.xaml", UriKind.RelativeOrAbsolute);
                }

                //Support NORDEVEX

                else if (DataCenter.PlatformInfo.UI_Platform == 8)
                {
                    ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/Gaming_NORDEVEX.xaml", UriKind.RelativeOrAbsolute);
                }

                //Support MLG

                else if (DataCenter.PlatformInfo.UI_Platform == 9)
                {
                    ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/CreateCenter_MLG.xaml", UriKind.RelativeOrAbsolute);
                }

                //Support MH

                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/CreateCenter_MH.xaml", UriKind.RelativeOrAbsolute);
                }
                
                //Support STALKER

                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/Gaming_STALKER2.xaml", UriKind.RelativeOrAbsolute);
                }
                //Support ToyStory

                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                {
                    ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/CreateCenter_ToyStory.xaml", UriKind.RelativeOrAbsolute);
                }

                //Support MLGS

                else if (DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 15)
                {
                    ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/CreateCenter_MLGS.xaml", UriKind.RelativeOrAbsolute);
                }

                else if (DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 16)
                {
                    ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/Gaming_MLGS.xaml", UriKind.RelativeOrAbsolute);
                }


                // Values 21 and 22 are tested in a separate if after the chain. The chain above
                // never matches them, so the outcome is the same as an else-if: 21 gives
                // Gaming.xaml and 22 gives CreateCenter.xaml.
                if (DataCenter.PlatformInfo.UI_Platform == 21)
                {
                    ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/Gaming.xaml", UriKind.RelativeOrAbsolute);
                }

                else if (DataCenter.PlatformInfo.UI_Platform == 22)
                {
                    ResourceUI.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/CreateCenter.xaml", UriKind.RelativeOrAbsolute);
                }
                
                // Add appends, so this dictionary sits after all existing merged dictionaries. For
                // a value in none of the lists above, ResourceUI still has no Source and is
                // appended as an empty dictionary.
                System.Windows.Application.Current.Resources.MergedDictionaries.Add(ResourceUI);
            }
        }

        /// <summary>
        /// Use this method to Transmit Data with other component's plugin
        /// It's will auto-trigger, when other components send command to plugins
        /// </summary>
        /// <param name="SourceData"></param>
        /// <returns></returns>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // A null SourceData skips every branch and still returns the empty array. Each branch
            // below compares SourceData with a DataCenter command constant from offset 0 over
            // length 8. Branches that carry a payload read it from index 8 onward, and the first
            // matching branch wins.
            if (SourceData != null)
            {

                //Show Device_Logo
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_ShowDevice, 0, 8) == 0)
                {
                    // The show-device constant is passed unchanged to the handler stored by
                    // Transfer_ToUI, with "MainUI" as the target.
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_ShowDevice);
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_WndProc_S3S4, 0, 8) == 0)
                {
                    DataCenter._Device.WndProc_S3S4();
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Gear_GM70Detect, 0, 8) == 0)
                {
                    // The payload after the header is decoded as UTF-8 and compared exactly. Only
                    // the text "False" clears bGM70Connect; "True", "false" or an empty payload
                    // all set it. A full USB rescan follows in either case.
                    if (Encoding.UTF8.GetString(SourceData, 8, SourceData.Length - 8) == "False")
                    {
                        DataCenter._MainWindow.bGM70Connect = false;
                    }
                    else
                    {
                        DataCenter._MainWindow.bGM70Connect = true;
                    }
                    DataCenter._MainWindow.DetectAllUsbDevice();
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CheckBox_ExpandSwitch_Checked, 0, 8) == 0)
                {
                    // The checked and unchecked states move all three popup grids together to the
                    // same margin. The two states differ only in the left offset: -206 here
                    // against -606 in the unchecked branch, a shift of 400, while the top offset
                    // stays at -250.
                    DataCenter._MainWindow.grid_pop_window.Margin = new Thickness(-206, -250, 0, 0);
                    DataCenter._MainWindow.grid_PopMessage.Margin = new Thickness(-206, -250, 0, 0);
                    DataCenter._MainWindow.grid_PopMessageFWUpdate.Margin = new Thickness(-206, -250, 0, 0);
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CheckBox_ExpandSwitch_Unchecked, 0, 8) == 0)
                {
                    DataCenter._MainWindow.grid_pop_window.Margin = new Thickness(-606, -250, 0, 0);
                    DataCenter._MainWindow.grid_PopMessage.Margin = new Thickness(-606, -250, 0, 0);
                    DataCenter._MainWindow.grid_PopMessageFWUpdate.Margin = new Thickness(-606, -250, 0, 0);
                }
                //Change UI style or Language
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    //Create a copy of PlatformInfo
                    byte[] PlatformInfo_Copy = new byte[SourceData.Length - 8];
                    // The LCID is the first four bytes of the payload. BitConverter reads them in
                    // machine byte order, which is little-endian on usual Windows hardware, so
                    // payload bytes 12 04 00 00 give 0x0412 = 1042. A SourceData shorter than 8
                    // bytes makes the copy length negative and throws, and a payload under 4 bytes
                    // makes ToUInt32 throw. Neither case is caught in this method.
                    System.Array.Copy(SourceData, 8, PlatformInfo_Copy, 0, PlatformInfo_Copy.Length);
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(PlatformInfo_Copy, 0);

                    // Recomputes DataCenter.DisplayName for the new LCID; the returned array is
                    // not used here.
                    DisplayName();

                    // The new LCID is stored under the Gaming Gear main key before any companion
                    // component is told about it.
                    Common_API.SetRegKey(DataCenter.Path_Reg_GamingGear_MainData, "LCID_UI", DataCenter.PlatformInfo.DisplayLCID, RegistryValueKind.DWord);

                    //Change KC013 Language Type
                    if (DataCenter._MainWindow.KC013Type == MainWindow.EnumKC013Type.KC013)
                    {
                        // Each companion receives the same LCID over IPC, but only when MainWindow
                        // reports that companion's type as present. The knob controller, G Key and
                        // MEG_HMI writes all use the value name LCID_UI.
                        SetRegValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\KnobController", "LCID_UI", DataCenter.PlatformInfo.DisplayLCID, RegistryValueKind.DWord);
                    }
                    if(DataCenter._MainWindow.MEG381Type == MainWindow.EnumMEG381Type.MEG381)
                    {
                        // The MEG381 write uses the value name LCID, and its key path ends in a
                        // backslash, unlike the other companion paths.
                        SetRegValue_MEG381("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\MEG381CQR_Knob\\Setting\\", "LCID", DataCenter.PlatformInfo.DisplayLCID, RegistryValueKind.DWord);
                    }
                    //KG840B	Component\Gaming Gear\G Key Controller>LCID_UI
                    if (DataCenter._MainWindow.G_Key_Type == MainWindow.Enum_G_Key_Type.G_Key)
                    {
                        // The G Key and MEG_HMI helpers get relative key paths rather than the
                        // full SOFTWARE paths used above, and they send them exactly as given
                        // inside the IPC text.
                        SetRegValue_G_Key("Component\\Gaming Gear\\G Key Controller", "LCID_UI", DataCenter.PlatformInfo.DisplayLCID, RegistryValueKind.DWord);
                    }
                    if (DataCenter._MainWindow.B922_Type == MainWindow.EnumB922Type.B922)
                    {
                        SetRegValue_MEG_HMI_Key("Component\\Gaming Gear\\MEG_HMI", "LCID_UI", DataCenter.PlatformInfo.DisplayLCID, RegistryValueKind.DWord);
                    }

                    //Use external Language
                    DataCenter._Device.SetLanguageDictionary();

                    try
                    {
                        int index = -1;
                        // The language swap mirrors the theme swap: the first merged dictionary
                        // under Langs/ is replaced by Langs/<LCID>.xaml, for example
                        // Langs/1042.xaml. If no such dictionary is merged, First throws and the
                        // catch falls back to SetLanguageDictionary.
                        index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                            System.Windows.Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Gaming Gear;Component/Langs/")).First());

                        if (index != -1)
                        {
                            ResourceDictionary rd = new ResourceDictionary();
                            // If no file exists for this LCID, setting Source throws, and control
                            // lands in the same catch.
                            rd.Source = new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Langs/" + DataCenter.PlatformInfo.DisplayLCID + ".xaml", UriKind.RelativeOrAbsolute);
                            System.Windows.Application.Current.Resources.MergedDictionaries[index] = rd;

                            // The held device-page references in DataCenter are cleared only after
                            // the new language dictionary is in place. ResetLang then runs on the
                            // device control.
                            DataCenter._GM6070 = null;
                            DataCenter._GM50 = null;
                            DataCenter._GM30 = null;
                            DataCenter._GM20 = null;
                            DataCenter._GM11 = null;
                            DataCenter._GM08 = null;

                            DataCenter._GM20Elite = null;
                            DataCenter._GM41 = null;
                            DataCenter._GM41W = null;
                            DataCenter._GM31_GM31W = null;
                            DataCenter._GH40ENC = null;
                            DataCenter._GH61 = null;
                            DataCenter._GH50W = null;


                            DataCenter._Device.ResetLang();
                        }
                        else
                        {
                            DataCenter._Device.SetLanguageDictionary();
                        }
                    }
                    catch
                    {
                        // SetLanguageDictionary has already run once above this try, so on failure
                        // it simply runs a second time.
                        DataCenter._Device.SetLanguageDictionary();
                    }

                    // The null-conditional chain yields null when the main window, the card panel
                    // or its children are missing, and then the loop is skipped. Otherwise each
                    // UC_DeviceCard child updates its own text, and OfType filters out other child
                    // types.
                    IEnumerable<UC_DeviceCard> UCs_Device = DataCenter._MainWindow?.UC_DeviceCardPanel?.Children?.OfType<UC_DeviceCard>();
                    if (UCs_Device != null)
                    {
                        foreach (UC_DeviceCard UC in UCs_Device)
                        {
                            UC.UpdateLanguage();
                        }
                    }
                }
                //USB CreationEvent
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_USB_CreationEvent, 0, 8) == 0)
                {
                    // The payload after the header is decoded as UTF-8 and passed to USBEvent as
                    // the device string, with true for arrival.
                    string Device = Encoding.UTF8.GetString(SourceData, 8, SourceData.Length - 8);
                    DataCenter._MainWindow.USBEvent(Device, true);
                }
                //USB DeviceChange
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_USB_DeviceChange, 0, 8) == 0)
                {
                    // This arrival pass records and announces every HardwareID in the host's
                    // HIDInfo that is not yet in List_CurrentDevice. The first four characters are
                    // dropped before USBEvent, so HID\VID_0DB0&PID_0126&MI_01\... is reported as
                    // VID_0DB0&PID_0126&MI_01\.... An ID already in the list is only logged, so a
                    // repeated DeviceChange never announces the same ID twice.
                    foreach (CS_CommonAPI.Struct_DriverInfo driverInfo in DataCenter.PlatformInfo.HIDInfo)
                    {
                        DataCenter._MainWindow.WriteLog("HardwareID : " + driverInfo.HardwareID);
                        if (!DataCenter.List_CurrentDevice.Contains(driverInfo.HardwareID))
                        {
                            DataCenter.List_CurrentDevice.Add(driverInfo.HardwareID);
                            DataCenter._MainWindow.USBEvent(driverInfo.HardwareID.Remove(0, 4), true);

                            DataCenter._MainWindow.WriteLog("[ Add New Device : ]" + driverInfo.HardwareID.Remove(0, 4));

                            try
                            {
                                //GC300 USB CreationEvent
                                if ((driverInfo.HardwareID.Contains("0DB0") && driverInfo.HardwareID.Contains("0126")) || (driverInfo.HardwareID.Contains("0DB0") && driverInfo.HardwareID.Contains("C0F0")))//vivid fan
                                {
                                    // An arriving ID that contains 0DB0 together with 0126 or C0F0
                                    // resets the GC300 view. InvokeAsync queues that work on the
                                    // window's dispatcher, so it runs later on the UI thread while
                                    // this method moves on.
                                    DataCenter._MainWindow.Dispatcher.InvokeAsync(() =>
                                    {
                                        if (DataCenter._MainWindow.DeviceType == MainWindow.EnumDeviceType.GamePad)
                                        {
                                            if (DataCenter._MainWindow.GamePadType == MainWindow.EnumGamePadType.GC300W_wired || DataCenter._MainWindow.GamePadType == MainWindow.EnumGamePadType.GC300W_wireless)
                                            {
                                                // On arrival, as on the removal paths below, the
                                                // canvas clear, popup hide and the reset of
                                                // DeviceType to Error all wait on the calibration guard.
                                                if (!DataCenter.IsGC300CalibrationGuardActive)
                                                {
                                                    DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                                                    DataCenter._MainWindow.Canvas_Main.Children.Clear();
                                                    DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
                                                }
                                            }
                                        }
                                    });
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure while queuing the reset is logged, and the HIDInfo
                                // loop continues with the next entry.
                                DataCenter._MainWindow.ErrorLogMessagePrint("Check Gamepad DisConnect", ex);
                            }
                        }
                    }
                    //Refresh device list
                    for (int i = 0; i < DataCenter.List_CurrentDevice.Count(); i++)
                    {
                        // This removal pass cuts each stored ID down to its VID and PID part
                        // before matching it against HIDInfo. Trace for
                        // HID\VID_0DB0&PID_0126&MI_01\7&2aa05f0f&0&0000: "\VID" is at 3, and
                        // removing 4 characters leaves VID_0DB0&PID_0126&MI_01\.... The next "&"
                        // found from index 9, which skips the one at 8, is at 17, giving
                        // VID_0DB0&PID_0126.
                        string Buffer = DataCenter.List_CurrentDevice[i];

                        //Remove "HID\VID_0DB0&PID_0126&MI_01\7&2aa05f0f&0&0000"
                        //Remove "HID\VID_0DB0&PID_0126&MI_01&COL01\7&2fd8b4d9&0&0000"
                        int index = Buffer.IndexOf("\\VID");
                        // An ID without "\VID" is kept whole and matched as it stands.
                        if (index > -1)
                        {
                            Buffer = Buffer.Remove(0, index + 1);
                            // Trim strips quote characters from both ends for an ID that was
                            // stored quoted.
                            Buffer = Buffer.Trim('"');
                            index = Buffer.IndexOf("&", 9);
                            if (index > -1)
                                Buffer = Buffer.Remove(index);
                            // The backslash cut covers an ID with no further "&" after the PID,
                            // ending the text at the start of the instance path instead.
                            index = Buffer.IndexOf(@"\", 9);
                            if (index > -1)
                                Buffer = Buffer.Remove(index);
                        }
                        
                        // A stored ID counts as removed when no current HardwareID contains its
                        // trimmed form. Using Contains rather than equality lets one VID and PID
                        // match every interface or collection entry of the same device, so the
                        // device is dropped only when all of those entries are gone.
                        try
                        {
                            //Check this Device is removed or not
                            if (!string.IsNullOrEmpty(Buffer) && !DataCenter.PlatformInfo.HIDInfo.Any(a => a.HardwareID.Contains(Buffer)))
                            {
                                //GC300 USB DeletionEvent
                                if (!(Buffer.Contains("0DB0") && (Buffer.Contains("0126") || Buffer.Contains("C0F0"))) || !DataCenter.IsGC300CalibrationGuardActive)
                                {
                                    // USBEvent with false is skipped only for a GC300-class ID
                                    // (0DB0 with 0126 or C0F0) while the calibration guard is
                                    // active. Any other ID, or a GC300 ID with the guard off, is
                                    // reported. The list entry is removed in both cases.
                                    DataCenter._MainWindow.USBEvent(Buffer, false);
                                }

                                DataCenter._MainWindow.WriteLog("[ Remove Device  : ]" + Buffer);
                                // After RemoveAt, the next entry shifts into slot i, so i is
                                // stepped back to keep the for loop from skipping it. Count() is
                                // re-evaluated on each pass, so the loop respects the shorter
                                // list.
                                DataCenter.List_CurrentDevice.RemoveAt(i);
                                i = i - 1;

                                try
                                {
                                    //GC300 USB DeletionEvent
                                    if (Buffer.Contains("0DB0") && Buffer.Contains("0126"))//gc300 wired
                                    {
                                        // Unlike the arrival path, the 0126 and C0F0 cases are
                                        // tested separately here. Each queues the same guarded
                                        // reset of the canvas, the popup and DeviceType.
                                        DataCenter._MainWindow.Dispatcher.InvokeAsync(() =>
                                        {
                                            if (DataCenter._MainWindow.DeviceType == MainWindow.EnumDeviceType.GamePad)
                                            {
                                                if (DataCenter._MainWindow.GamePadType == MainWindow.EnumGamePadType.GC300W_wired || DataCenter._MainWindow.GamePadType == MainWindow.EnumGamePadType.GC300W_wireless)
                                                {
                                                    if (!DataCenter.IsGC300CalibrationGuardActive)
                                                    {
                                                        // Here the canvas is cleared and the popup hidden
                                                        // before DeviceType is set to Error, the reverse of
                                                        // the arrival path's order. All three steps run
                                                        // together inside one dispatcher call.
                                                        DataCenter._MainWindow.Canvas_Main.Children.Clear();
                                                        DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
                                                        DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                                                    }
                                                }
                                            }
                                        });
                                    }
                                    if (Buffer.Contains("0DB0") && Buffer.Contains("C0F0"))//vivid fan
                                    {
                                        DataCenter._MainWindow.Dispatcher.InvokeAsync(() =>
                                        {
                                            if (DataCenter._MainWindow.DeviceType == MainWindow.EnumDeviceType.GamePad)
                                            {
                                                if (DataCenter._MainWindow.GamePadType == MainWindow.EnumGamePadType.GC300W_wired || DataCenter._MainWindow.GamePadType == MainWindow.EnumGamePadType.GC300W_wireless)
                                                {
                                                    if (!DataCenter.IsGC300CalibrationGuardActive)
                                                    {
                                                        DataCenter._MainWindow.Canvas_Main.Children.Clear();
                                                        DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
                                                        DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                                                    }
                                                }
                                            }
                                        });
                                    }
                                }
                                catch (Exception ex)
                                {
                                    DataCenter._MainWindow.ErrorLogMessagePrint("Check Gamepad DisConnect", ex);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception while matching one stored ID is logged, and the loop
                            // moves on to the next entry.
                            DataCenter._MainWindow.ErrorLogMessagePrint("Check Gamepad DisConnect", ex);
                        }
                    }
                }
                //USB DeletionEvent
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_USB_DeletionEvent, 0, 8) == 0)
                {
                    // Unlike the DeviceChange removal pass, this path reports the removal to
                    // USBEvent straight away, with no calibration-guard test. Only the view reset
                    // below waits on the guard.
                    string Device = Encoding.UTF8.GetString(SourceData, 8, SourceData.Length - 8);
                    DataCenter._MainWindow.USBEvent(Device, false);
                    try
                    {
                        //GC300 USB DeletionEvent
                        if (Device.Contains("0DB0"))
                        {
                            // Here one branch handles both 0126 and C0F0, with the same guarded
                            // reset used on the other removal paths.
                            if (Device.Contains("0126") || Device.Contains("C0F0"))//gc300 wired and vivid fan
                            {
                                DataCenter._MainWindow.Dispatcher.InvokeAsync(() =>
                                {
                                    if (DataCenter._MainWindow.DeviceType == MainWindow.EnumDeviceType.GamePad)
                                    {
                                        if (DataCenter._MainWindow.GamePadType == MainWindow.EnumGamePadType.GC300W_wired || DataCenter._MainWindow.GamePadType == MainWindow.EnumGamePadType.GC300W_wireless)
                                        {
                                            if (!DataCenter.IsGC300CalibrationGuardActive)
                                            {
                                                DataCenter._MainWindow.Canvas_Main.Children.Clear();
                                                DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
                                                DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                                            }
                                        }
                                    }
                                });
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint("Check Gamepad DisConnect", ex);
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_ShowDevice_VisionX, 0, 8) == 0)
                {
                    // Both VisionX commands open the same AIHMI view and differ only in the flag:
                    // false for the plain show command, true for theme setup.
                    DataCenter._MainWindow.Protocol_Open_AIHMI(false);
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_ShowDevice_VisionX_ThemeSetup, 0, 8) == 0)
                {
                    DataCenter._MainWindow.Protocol_Open_AIHMI(true);
                }
            }
            // Every command that returns, matched or not, gets a new empty array back; no branch
            // sends data back to the caller.
            return new byte[] { };
        }

        /// <summary>
        /// Receive command handler
        /// </summary>
        /// <param name="FeedBackHandler"></param>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // The handler is stored in DataCenter, where the show-device branch of
            // Transfer_Command later calls it to push commands to "MainUI".
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        #region Send the KC013 MainEntry Registry via IPC
        /// <summary>
        /// Turns a registry write into the text KeyPath;KeyName;Kind;Value and sends it over IPC in
        /// CMD_KnobController. With Kind DWord (numeric 4) and LCID 1042, the text ends in
        /// ;LCID_UI;4;1042. A null value becomes an empty last field.
        /// </summary>
        private void SetRegValue(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            string tempData = KeyPath + ";" + KeyName + ";" + Convert.ToInt32(Kind) + ";" + (KeyValue == null ? "" : KeyValue.ToString());

            //Get the app's UI version
            byte[] Data = new byte[0];

            if (new Version(C_Registry.GetKeyValue(@"\Component\Gaming Gear", "Version") ) <= Version.Parse("2.0.0.24"))
            {
                //App's ASCII is Unicode
                Data = Encoding.Unicode.GetBytes(tempData);
            }
            else
            {
                Data = Encoding.UTF8.GetBytes(tempData);
            }

            // Array.Resize keeps the leading bytes already in the field, sets the length to three
            // plus the payload, and replaces the DataCenter field with the new array. Byte 2 is
            // set to 0 here, and the payload is copied from index 3. For example, a 10-byte UTF-8
            // payload gives a 13-byte command, and the same text in UTF-16 gives 23.
            Array.Resize(ref DataCenter.CMD_KnobController, 3 + Data.Length);
            DataCenter.CMD_KnobController[2] = 0;
            System.Array.Copy(Data, 0, DataCenter.CMD_KnobController, 3, Data.Length);
            // The resized field itself is sent, so the next call resizes again starting from the
            // length this payload left.
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_KnobController);
        }
        #endregion  

        #region Send the MEG381 NVME MainEntry Registry via IPC
        /// <summary>
        /// Uses the same framing and version-based encoding as SetRegValue, but writes into
        /// CMD_MEG381_KC and sets byte 2 to 1 instead of 0.
        /// </summary>
        private void SetRegValue_MEG381(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            string tempData = KeyPath + ";" + KeyName + ";" + Convert.ToInt32(Kind) + ";" + (KeyValue == null ? "" : KeyValue.ToString());

            //Get the app's UI version
            byte[] Data = new byte[0];

            if (new Version(C_Registry.GetKeyValue(@"\Component\Gaming Gear", "Version") ) <= Version.Parse("2.0.0.24"))
            {
                //App's ASCII is Unicode
                Data = Encoding.Unicode.GetBytes(tempData);
            }
            else
            {
                Data = Encoding.UTF8.GetBytes(tempData);
            }

            Array.Resize(ref DataCenter.CMD_MEG381_KC, 3 + Data.Length);
            DataCenter.CMD_MEG381_KC[2] = 1;
            System.Array.Copy(Data, 0, DataCenter.CMD_MEG381_KC, 3, Data.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_MEG381_KC);
        }
        #endregion  

        #region Send the KG840 MainEntry Registry via IPC

        /// <summary>
        /// Uses the same framing and version-based encoding as SetRegValue, written into
        /// CMD_G_Key_Controller with byte 2 set to 0.
        /// </summary>
        private void SetRegValue_G_Key(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            string tempData = KeyPath + ";" + KeyName + ";" + Convert.ToInt32(Kind) + ";" + (KeyValue == null ? "" : KeyValue.ToString());

            //Get the app's UI version
            byte[] Data = new byte[0];

            if (new Version(C_Registry.GetKeyValue(@"\Component\Gaming Gear", "Version")) <= Version.Parse("2.0.0.24"))
            {
                //App's ASCII is Unicode
                Data = Encoding.Unicode.GetBytes(tempData);
            }
            else
            {
                Data = Encoding.UTF8.GetBytes(tempData);
            }

            Array.Resize(ref DataCenter.CMD_G_Key_Controller, 3 + Data.Length);
            DataCenter.CMD_G_Key_Controller[2] = 0;
            System.Array.Copy(Data, 0, DataCenter.CMD_G_Key_Controller, 3, Data.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_G_Key_Controller);
        }
        #endregion
        #region Send the MEG_HMI MainEntry Registry via IPC

        /// <summary>
        /// Uses the same framing, but always encodes as UTF-8 with no version lookup; the command
        /// is written into CMD_LanneRia with byte 2 set to 0.
        /// </summary>
        private void SetRegValue_MEG_HMI_Key(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            string tempData = KeyPath + ";" + KeyName + ";" + Convert.ToInt32(Kind) + ";" + (KeyValue == null ? "" : KeyValue.ToString());

            byte[] Data = Encoding.UTF8.GetBytes(tempData);

            Array.Resize(ref DataCenter.CMD_LanneRia, 3 + Data.Length);
            DataCenter.CMD_LanneRia[2] = 0;
            System.Array.Copy(Data, 0, DataCenter.CMD_LanneRia, 3, Data.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_LanneRia);
        }
        #endregion  

        /// <summary>
        /// Get Multiple Language String Value
        /// </summary>
        /// <param name="ResourceName"></param>
        /// <returns></returns>
        public string Transfer_MultiLang(string ResourceName)
        {
            var outputText = "";
            try
            {
                // Uses the first merged dictionary under Langs/, which after a language change is
                // the one Transfer_Command swapped in. FirstOrDefault gives null when no such
                // dictionary is merged.
                ResourceDictionary ResourceList_Default = System.Windows.Application.Current.Resources.MergedDictionaries.Where(x => x.Source != null && Convert.ToString(x.Source).Contains("pack://application:,,,/UC_Gaming Gear;Component/Langs/")).FirstOrDefault();

                //Transfer Data to Language Resource
                if (ResourceName.Contains("Title"))
                {
                    // Only names that contain "Title" are looked up; any other name returns an
                    // empty string. A missing key makes the ResourceDictionary indexer return
                    // null, so ToString throws. That case, a null dictionary and a null
                    // ResourceName all land in the empty catch, which skips the ResetLang calls
                    // below and returns "".
                    outputText = ResourceList_Default[ResourceName].ToString();
                }

                // Each held device page that exists refreshes its language on every successful
                // call, including calls whose name was never looked up.
                if (DataCenter._GH61 != null)
                    DataCenter._GH61.ResetLang();

                if (DataCenter._GH50W != null)
                    DataCenter._GH50W.ResetLang();

                if (DataCenter._GH40ENC != null)
                    DataCenter._GH40ENC.ResetLang();

                if (DataCenter._Maestro300 != null)
                    DataCenter._Maestro300.ResetLang();
            }
            catch
            {
            }

            // An empty result can mean a name without "Title" or a failed lookup, and callers
            // cannot tell the two apart.
            return outputText;
        }
    }
}
