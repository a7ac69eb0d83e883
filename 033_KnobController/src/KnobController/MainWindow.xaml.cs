/*
 * Edits the knob controller's settings, which are stored as values under a registry key. On load
 * it reads the enable map, the macro key targets and the animation options into check boxes and
 * text boxes. Button_Apply_Click writes them all back and then pulses an Apply value. Capability
 * checks run after the stored state is loaded, so unavailable features end up unchecked and
 * disabled before any save. Five path boxes each carry a MacroKey in Tag, and an overlay fills
 * whichever box was chosen last, either from games stored in the registry or from a file dialog.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Microsoft.Win32;

namespace KnobController
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, IComponentConnector
    {
        /// <summary>
        /// Set once the user picks images that pass CheckImages. Button_Apply_Click reads it to
        /// decide between raising the upload flag and deleting the temp copies, and clears it in
        /// both cases.
        /// </summary>
        private bool NeedToUploadAnimationUser;
        /// <summary>
        /// Checked main-function boxes in the order they were checked, oldest first.
        /// Sort_List_CheckBox_MainFunction_Checked keeps it at no more than five entries; the 5
        /// here is only the starting capacity, not the limit.
        /// </summary>
        private List<CheckBox> List_CheckBox_MainFunction_Checked = new List<CheckBox>(5);
        /// <summary>
        /// Target of the game picker overlay. The SelectFile buttons point it at one of the five
        /// path boxes, and the overlay's OK and Other buttons write the chosen MacroKey into it.
        /// </summary>
        private TextBox tmpTextBox = new TextBox();
        public MainWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Window load handler; all settings are read once, here.
        /// </summary>
        private void Wondow_Loaded(object sender, RoutedEventArgs e)
        {
            GetDataFromRegedit_KC013();
        }
        /// <summary>
        /// Loads the saved state first and applies capability checks afterwards, because the checks
        /// must override whatever was stored (for example, GPU boxes are forced off when no
        /// graphics adapter is listed). Any exception stops the rest of the load and is logged,
        /// leaving later controls at their XAML defaults.
        /// </summary>
        private void GetDataFromRegedit_KC013()
        {
            try
            {
                JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                string NumericKeypad_EnableData = Common_API.GetRegKey_String(DataCenter.Path_Reg_KC013, "EnableData");
                // An empty EnableData means nothing has been saved yet. The default feature set is
                // turned on and persisted immediately, so later reads find data.
                if (NumericKeypad_EnableData == "")
                {
                    checkBox_MysticLight_Sync_Off.IsChecked = true;
                    checkBox_MysticLight_Sync_Rainbow.IsChecked = true;
                    checkBox_MysticLight_Sync_ColorShift.IsChecked = true;
                    checkBox_MysticLight_Sync_Lapped.IsChecked = true;
                    checkBox_MysticLight_Sync_Sequence.IsChecked = true;
                    checkBox_MysticLight_Off.IsChecked = true;
                    checkBox_MysticLight_Default.IsChecked = true;
                    checkBox_MysticLight_Steady.IsChecked = true;
                    checkBox_MysticLight_Breathing.IsChecked = true;
                    checkBox_MysticLight_Flashing.IsChecked = true;
                    checkBox_MysticLight.IsChecked = true;
                    checkBox_HWMonitor.IsChecked = true;
                    checkBox_Volume.IsChecked = true;
                    checkBox_Scenario.IsChecked = true;
                    checkBox_MusicSwitch.IsChecked = true;
                    checkBox_HWMonitor_CPUFrequency.IsChecked = true;
                    checkBox_HWMonitor_CPUTemperature.IsChecked = true;
                    checkBox_HWMonitor_MEMFrequency.IsChecked = true;
                    checkBox_HWMonitor_GPUClock.IsChecked = true;
                    checkBox_HWMonitor_GPUUsage.IsChecked = true;
                    checkBox_HWMonitor_Weather.IsChecked = true;
                    checkBox_HWMonitor_GPUTemperature.IsChecked = true;
                    checkBox_HWMonitor_CPUUsage.IsChecked = true;
                    checkBox_HWMonitor_CPUFan.IsChecked = true;
                    checkBox_HWMonitor_PUMPFan.IsChecked = true;
                    checkBox_HWMonitor_GPUFan.IsChecked = true;
                    CheckBox_Animation_Default.IsChecked = true;
                    CheckBox_Animation_User.IsChecked = false;
                    // Passes a null sender and args, which the handler never reads. The call
                    // writes EnableData, the macro paths, the animation values and the Apply
                    // pulse.
                    Button_Apply_Click(null, null);
                }
                else
                {
                    try
                    {
                        // The map is keyed by index strings such as
                        // {"Level1":3,"Level2":1,"Level3":0,"Level4":0}. A malformed value is
                        // swallowed by the empty catch, and the boxes keep their current state.
                        Dictionary<string, bool> Dict_Enable = jsonSerializer.Deserialize<Dictionary<string, bool>>(NumericKeypad_EnableData);

                        // Each box's Tag (for example "3,1,0,0") is turned into the same kind of
                        // index string used as a key when saving. A box is restored only if its
                        // Tag produces exactly a key that Button_Apply_Click wrote; boxes with no
                        // matching key are left untouched.
                        foreach (CheckBox CB in StackPanel_EnableData_Level1.Children.OfType<CheckBox>())
                            if (Dict_Enable.ContainsKey(GetIndexString((string)CB.Tag))) CB.IsChecked = Dict_Enable[GetIndexString((string)CB.Tag)];
                        foreach (CheckBox CB in StackPanel_EnableData_HWMonitor.Children.OfType<CheckBox>())
                            if (Dict_Enable.ContainsKey(GetIndexString((string)CB.Tag))) CB.IsChecked = Dict_Enable[GetIndexString((string)CB.Tag)];
                        foreach (CheckBox CB in StackPanel_EnableData_MysticLight_Sync.Children.OfType<CheckBox>())
                            if (Dict_Enable.ContainsKey(GetIndexString((string)CB.Tag))) CB.IsChecked = Dict_Enable[GetIndexString((string)CB.Tag)];
                        foreach (CheckBox CB in StackPanel_EnableData_MysticLight.Children.OfType<CheckBox>())
                            if (Dict_Enable.ContainsKey(GetIndexString((string)CB.Tag))) CB.IsChecked = Dict_Enable[GetIndexString((string)CB.Tag)];
                    }
                    catch { }
                }

                // Each call also writes an empty MacroKey back to the registry when its slot holds
                // none, so after the first load all five slots hold JSON.
                MacroKey macroKey1 = GetMacroKeyFromRegedit("MacroKeyPath1");
                MacroKey macroKey2 = GetMacroKeyFromRegedit("MacroKeyPath2");
                MacroKey macroKey3 = GetMacroKeyFromRegedit("MacroKeyPath3");
                MacroKey macroKey4 = GetMacroKeyFromRegedit("MacroKeyPath4");
                MacroKey macroKey5 = GetMacroKeyFromRegedit("MacroKeyPath5");
                // Text shows only the display name; the full MacroKey kept in Tag is what
                // Button_Apply_Click serializes.
                TextBox_FilePath1.Text = macroKey1.DisplayName;
                TextBox_FilePath2.Text = macroKey2.DisplayName;
                TextBox_FilePath3.Text = macroKey3.DisplayName;
                TextBox_FilePath4.Text = macroKey4.DisplayName;
                TextBox_FilePath5.Text = macroKey5.DisplayName;
                TextBox_FilePath1.Tag = macroKey1;
                TextBox_FilePath2.Tag = macroKey2;
                TextBox_FilePath3.Tag = macroKey3;
                TextBox_FilePath4.Tag = macroKey4;
                TextBox_FilePath5.Tag = macroKey5;

                // With no graphics adapter listed, the GPU sensor boxes are cleared as well as
                // disabled, so any later save stores false for them.
                if (DataCenter.PlatformInfo.VGAInfo.Count > 0)
                {
                    checkBox_HWMonitor_GPUClock.IsEnabled = true;
                    checkBox_HWMonitor_GPUUsage.IsEnabled = true;
                    checkBox_HWMonitor_GPUTemperature.IsEnabled = true;
                    checkBox_HWMonitor_GPUFan.IsEnabled = true;
                }
                else
                {
                    checkBox_HWMonitor_GPUClock.IsEnabled = false;
                    checkBox_HWMonitor_GPUUsage.IsEnabled = false;
                    checkBox_HWMonitor_GPUTemperature.IsEnabled = false;
                    checkBox_HWMonitor_GPUFan.IsEnabled = false;
                    checkBox_HWMonitor_GPUClock.IsChecked = false;
                    checkBox_HWMonitor_GPUUsage.IsChecked = false;
                    checkBox_HWMonitor_GPUTemperature.IsChecked = false;
                    checkBox_HWMonitor_GPUFan.IsChecked = false;
                }

                // Any value other than 1, including a missing one, counts as unsupported.
                if (Common_API.GetRegKey_Int(DataCenter.Path_Reg_Obnenex, "Support") != 1)
                {
                    checkBox_Obnenex.IsChecked = false;
                    checkBox_Obnenex.IsEnabled = false;
                }

                // OSD control stays available only when a monitor device value is stored.
                if (Common_API.GetRegKey_String(DataCenter.Path_Reg_KC013, "Monitor_Device") == "")
                {
                    checkBox_OSDControl.IsChecked = false;
                    checkBox_OSDControl.IsEnabled = false;
                }
                else
                {
                    checkBox_OSDControl.IsEnabled = true;
                }

                // CheckBox_S3Animation_Click writes 1 or 2, and only 1 means on; a value of 2 or a
                // missing value leaves the box unchecked.
                CheckBox_S3Animation.IsChecked = Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "S3Animation") == 1;

                // Animation_Onboard values are 0 for the default animation, 1 for the user's
                // animation and 2 for neither; any other value falls back to default.
                if (Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "Animation_Onboard") == 0) { CheckBox_Animation_Default.IsChecked = true; CheckBox_Animation_User.IsChecked = false; }
                else if (Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "Animation_Onboard") == 1) { CheckBox_Animation_Default.IsChecked = false; CheckBox_Animation_User.IsChecked = true; }
                else if (Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "Animation_Onboard") == 2) { CheckBox_Animation_Default.IsChecked = false; CheckBox_Animation_User.IsChecked = false; }
                else { CheckBox_Animation_Default.IsChecked = true; CheckBox_Animation_User.IsChecked = false; }
                // Stored inverted: a value of 0 means the box is checked.
                CheckBox_Animation_Disable.IsChecked = Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "Animation_Disable") == 0;

                // A feature component is detected by a non-empty Version value under its component
                // key.
                if (Common_API.GetRegKey_String(DataCenter.Path_Reg_MC + "\\Component\\Mystic Light", "Version") == "")
                {
                    checkBox_MysticLight.IsChecked = false;
                    checkBox_MysticLight.IsEnabled = false;
                    checkBox_MysticLight.ToolTip = "Please install feature item from Feature Sets first.";
                    StackPanel_EnableData_MysticLight_Sync.IsEnabled = false;
                    StackPanel_EnableData_MysticLight.IsEnabled = false;
                }

                // If the AI Engine component is missing but Gaming Mode is present,
                // checkBox_AIEngine is hidden and checkBox_GameMode is shown in its place. If both
                // are missing, checkBox_AIEngine stays visible but is unchecked and disabled.
                bool isAIEngineInstalled = Common_API.GetRegKey_String(DataCenter.Path_Reg_MC + "\\Component\\AI Engine", "Version") != "";
                bool isGamingModeInstalled = Common_API.GetRegKey_String(DataCenter.Path_Reg_MC + "\\Component\\Gaming Mode", "Version") != "";
                checkBox_AIEngine.Visibility = Visibility.Visible;
                if (!isAIEngineInstalled)
                {
                    if (isGamingModeInstalled)
                    {
                        checkBox_AIEngine.Visibility = Visibility.Collapsed;
                        checkBox_GameMode.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        checkBox_AIEngine.IsChecked = false;
                        checkBox_AIEngine.IsEnabled = false;
                        checkBox_AIEngine.ToolTip = "Please install feature item from Feature Sets first.";
                    }
                }


                if (Common_API.GetRegKey_String(DataCenter.Path_Reg_UserScenario, "Version") == "")
                {
                    checkBox_Scenario.IsChecked = false;
                    checkBox_Scenario.IsEnabled = false;
                    checkBox_Scenario.ToolTip = "Please install feature item from Feature Sets first.";
                }
                // Rebuilds the checked-order list from the loaded state. Boxes are visited in
                // panel order, so if more than five are checked, the earliest ones in the panel
                // are unchecked first.
                foreach (CheckBox CB in StackPanel_EnableData_Level1.Children.OfType<CheckBox>())
                    Sort_List_CheckBox_MainFunction_Checked(CB);
                // On first run, save again so the stored state matches the capability checks above.
                if (NumericKeypad_EnableData == "")
                    Button_Apply_Click(null, null);
                // Fills the game picker overlay from the stored game lists.
                GetGameDatasFromRegedit();
            }
            catch (Exception ex)
            {
                // Logs the source file name, the method name and the exception text; nothing is
                // shown to the user.
                Class_API.Class_Log.Print(Path.GetFileName(new StackTrace(true).GetFrame((0)).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }

        }
        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing this window ends the whole application.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Click fires only on user interaction, so an uncheck done by the list logic does not
        /// re-enter this handler.
        /// </summary>
        private void CheckBox_MainFunction_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Sort_List_CheckBox_MainFunction_Checked(sender as CheckBox);
            }
            catch (Exception ex)
            {
                Class_API.Class_Log.Print(Path.GetFileName(new StackTrace(true).GetFrame((0)).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }

        }
        /// <summary>
        /// Tracks the order in which main-function boxes are clicked and allows at most five to be
        /// checked. Example: A to E are checked in order, then F is checked; the list becomes A to
        /// F with a count of 6, so A is unchecked and removed, leaving B to F. Unchecking removes a
        /// box wherever it sits in the list, and a null IsChecked changes nothing.
        /// </summary>
        private void Sort_List_CheckBox_MainFunction_Checked(CheckBox checkBox)
        {
            try
            {
                if (checkBox.IsChecked == true && !List_CheckBox_MainFunction_Checked.Contains(checkBox))
                    List_CheckBox_MainFunction_Checked.Add(checkBox);
                else if (checkBox.IsChecked == false && List_CheckBox_MainFunction_Checked.Contains(checkBox))
                    List_CheckBox_MainFunction_Checked.Remove(checkBox);

                //整合內容
                if (List_CheckBox_MainFunction_Checked.Count > 5)
                {
                    // Setting IsChecked in code does not raise Click, so this does not call back
                    // into the handler.
                    List_CheckBox_MainFunction_Checked[0].IsChecked = false;
                    List_CheckBox_MainFunction_Checked.RemoveAt(0);
                }
            }
            catch (Exception ex)
            {
                Class_API.Class_Log.Print(Path.GetFileName(new StackTrace(true).GetFrame((0)).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }

        }

        /// <summary>
        /// Returns the MacroKey stored under the given value name, recognising stored JSON by the
        /// presence of the "DisplayIcon" property text. Anything else, including an empty value, is
        /// overwritten with the serialized empty MacroKey, and that empty object is returned. A
        /// value that contains the text but is not valid MacroKey JSON makes Deserialize throw to
        /// the caller.
        /// </summary>
        private MacroKey GetMacroKeyFromRegedit(string KC013_KeyName)
        {
            MacroKey macroKey = new MacroKey();
            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            string isNull = Common_API.GetRegKey_String(DataCenter.Path_Reg_KC013, KC013_KeyName);
            //若是為無資料的情況
            if (!isNull.Contains("\"DisplayIcon\""))
            {
                //計算出無資料的json
                //將無資料的json存入註冊碼中
                Common_API.SetRegKey(DataCenter.Path_Reg_KC013, KC013_KeyName, jsonSerializer.Serialize(macroKey), RegistryValueKind.String);
            }
            else //讀出完整的json
            {
                macroKey = jsonSerializer.Deserialize<MacroKey>(isNull);
            }
            return macroKey;
        }

        /// <summary>
        /// Lets the user pick any file as a macro target. Shortcuts are not resolved, so picking a
        /// .lnk stores the shortcut's own path. On OK, the box shows the bare file name and its Tag
        /// gets a new MacroKey with the full path and an empty icon; on cancel nothing changes.
        /// Returns whether a file was chosen.
        /// </summary>
        private bool GetMacroKeyPath_FromFileDialog(TextBox textBox)
        {
            Microsoft.Win32.OpenFileDialog oFile = new Microsoft.Win32.OpenFileDialog();

            oFile.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);
            oFile.DereferenceLinks = false;
            bool? result = oFile.ShowDialog();
            if (result == true)
            {
                MacroKey macroKey = new MacroKey();

                macroKey.DisplayName = oFile.SafeFileName;
                macroKey.Execution = oFile.FileName;
                macroKey.DisplayIcon = "";

                textBox.Text = oFile.SafeFileName;
                textBox.Tag = macroKey;
            }

            return result == true;
        }

        /// <summary>
        /// Builds the index string used as a dictionary key; for example, (3, 10, 0, 0) gives
        /// {"Level1":3,"Level2":10,"Level3":0,"Level4":0}. The letters A to D are placeholders
        /// replaced in turn.
        /// </summary>
        private string GetIndexString(int level1, int level2, int level3, int level4)
        {
            return "{\"Level1\":A,\"Level2\":B,\"Level3\":C,\"Level4\":D}".Replace("A", level1.ToString()).Replace("B", level2.ToString()).Replace("C", level3.ToString()).Replace("D", level4.ToString());
        }
        /// <summary>
        /// Builds the same index string from a comma-separated Tag such as "3,1,0,0", and returns
        /// an empty string for a null Tag. With fewer than four parts, the indexing exception is
        /// swallowed and the remaining placeholders stay; for example, "1,2" gives
        /// {"Level1":1,"Level2":2,"Level3":C,"Level4":D}. Parts are not trimmed.
        /// </summary>
        private string GetIndexString(string str)
        {
            if (str == null) return "";
            string INICON_Index = "{\"Level1\":A,\"Level2\":B,\"Level3\":C,\"Level4\":D}";
            try
            {
                string[] levels = str.Split(',');
                INICON_Index = INICON_Index.Replace("A", levels[0].ToString());
                INICON_Index = INICON_Index.Replace("B", levels[1].ToString());
                INICON_Index = INICON_Index.Replace("C", levels[2].ToString());
                INICON_Index = INICON_Index.Replace("D", levels[3].ToString());
            }
            catch { }
            return INICON_Index;
        }

        /// <summary>
        /// Saved immediately, unlike the other options, which wait for Apply: checked writes 1,
        /// unchecked writes 2.
        /// </summary>
        private void CheckBox_S3Animation_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "S3Animation", CheckBox_S3Animation.IsChecked == true ? 1 : 2, RegistryValueKind.DWord);
            }
            catch (Exception ex)
            {
                Class_API.Class_Log.Print(MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Default and User are kept mutually exclusive, but both may be unchecked, which Apply
        /// saves as Animation_Onboard 2.
        /// </summary>
        private void CheckBox_Animation_Default_Click(object sender, RoutedEventArgs e)
        {
            if (CheckBox_Animation_Default.IsChecked == true)
                CheckBox_Animation_User.IsChecked = false;
        }

        private void CheckBox_Animation_User_Click(object sender, RoutedEventArgs e)
        {
            if (CheckBox_Animation_User.IsChecked == true)
                CheckBox_Animation_Default.IsChecked = false;
        }
        /// <summary>
        /// Accepts several GIF or JPEG files. Only a set that passes CheckImages selects the user
        /// animation, marks it for upload and replaces the temp copies; a rejected set changes
        /// nothing and shows no message.
        /// </summary>
        private void button_Animation_User_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog oFile = new Microsoft.Win32.OpenFileDialog();

            oFile.Multiselect = true;
            oFile.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);
            oFile.Filter = "gif files (*.gif)|*.gif|jpeg files (*.jpg)|*.jpg";
            bool? result = oFile.ShowDialog();
            if (result == true)
            {
                if (CheckImages(oFile.FileNames))
                {
                    CheckBox_Animation_Default.IsChecked = false;
                    CheckBox_Animation_User.IsChecked = true;
                    NeedToUploadAnimationUser = true;
                    CopyImagesToTempFolder(oFile.FileNames);
                }
            }
        }
        /// <summary>
        /// Recreates an empty KnobController folder under the user temp path and copies the images
        /// into it, renamed with three-digit numbers in the order the dialog returned them. For
        /// example, a first .gif becomes 000.gif and a twelfth .jpg becomes 011.jpg. The old folder
        /// is deleted first, so no frames from an earlier selection remain, and copy errors
        /// propagate to the caller.
        /// </summary>
        private void CopyImagesToTempFolder(string[] ImagesFileNames)
        {
            //定義暫存路徑
            string KC013_TempPath = Path.GetTempPath() + "KnobController";
            //先刪掉再創建
            if (Directory.Exists(KC013_TempPath))
                Directory.Delete(KC013_TempPath, true);
            //創建暫存路徑
            if (!Directory.Exists(KC013_TempPath)) Directory.CreateDirectory(KC013_TempPath);

            int i = 0;
            foreach (string filename in ImagesFileNames)
            {
                File.Copy(filename, KC013_TempPath + "\\" + i.ToString("D3") + Path.GetExtension(filename));
                i++;
            }
        }
        /// <summary>
        /// Validates a selection as animation frames: GIFs of any size count, but JPEGs count only
        /// when both sides are within 10 px of 240, that is 231 to 249. For example, a 245×238 JPEG
        /// passes but a 250×240 one does not. A file that fails to load, an empty set, or a total
        /// size of zero or over the limit rejects the whole set.
        /// </summary>
        private bool CheckImages(string[] ImagesFileNames)
        {
            bool isAllImages = true;
            long imagesCapacity = 0;
            if (ImagesFileNames.Length == 0)
                return false;

            foreach (string filename in ImagesFileNames)
            {
                bool isImage = false;
                try
                {
                    // A file that cannot be decoded throws here and ends the check with false.
                    System.Drawing.Image image = System.Drawing.Image.FromFile(filename);
                    if (image.RawFormat.Equals(ImageFormat.Gif))
                    {
                        isImage = true;
                        imagesCapacity += new FileInfo(filename).Length;
                    }
                    if (image.RawFormat.Equals(ImageFormat.Jpeg) && Math.Abs(image.Width - 240) < 10 && Math.Abs(image.Height - 240) < 10)
                    {
                        isImage = true;
                        imagesCapacity += new FileInfo(filename).Length;
                    }
                        
                    // A loadable file that is neither a GIF nor a qualifying JPEG turns the result
                    // false without stopping the loop.
                    isAllImages &= isImage;
                }
                catch { return false; }
            }
            // The limit is 3 * 1024 * 1024 = 3,145,728 bytes, and the sum counts only files that
            // qualified.
            if (imagesCapacity == 0 || imagesCapacity > 3 * 1024 * 1024)
                return false;

            return isAllImages;
        }

        /// <summary>
        /// Collects every enable flag into one map, writes it as JSON under EnableData along with
        /// the five macro targets and the animation settings, and then pulses Apply. The (bool)
        /// casts need each box to hold true or false, since a null state throws
        /// InvalidOperationException. Dictionary.Add throws on a repeated key, so the level 1
        /// indexes, the Tag-derived indexes and the HWMonitor indexes must all differ.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            Dictionary<string, bool> dict_Enable = new Dictionary<string, bool>();
            //整合項目啟用狀態
            //level 1
            dict_Enable.Add(Class_KC013.MainMenu.MenuItem_MysticLight._menuIndex.StringIndex, (bool)checkBox_MysticLight.IsChecked);
            dict_Enable.Add(Class_KC013.MainMenu.MenuItem_MacroKey._menuIndex.StringIndex, (bool)checkBox_MacroKey.IsChecked);
            dict_Enable.Add(Class_KC013.MainMenu.MenuItem_HWMonitor._menuIndex.StringIndex, (bool)checkBox_HWMonitor.IsChecked);
            dict_Enable.Add(Class_KC013.MainMenu.MenuItem_Obnenex._menuIndex.StringIndex, (bool)checkBox_Obnenex.IsChecked);
            dict_Enable.Add(Class_KC013.MainMenu.MenuItem_Volume._menuIndex.StringIndex, (bool)checkBox_Volume.IsChecked);
            dict_Enable.Add(Class_KC013.MainMenu.MenuItem_AIEngine._menuIndex.StringIndex, (bool)checkBox_AIEngine.IsChecked);
            dict_Enable.Add(Class_KC013.MainMenu.MenuItem_GameMode._menuIndex.StringIndex, (bool)checkBox_GameMode.IsChecked);
            dict_Enable.Add(Class_KC013.MainMenu.MenuItem_Scenario._menuIndex.StringIndex, (bool)checkBox_Scenario.IsChecked);
            dict_Enable.Add(Class_KC013.MainMenu.MenuItem_MusicSwitch._menuIndex.StringIndex, (bool)checkBox_MusicSwitch.IsChecked);
            dict_Enable.Add(Class_KC013.MainMenu.MenuItem_FreeUpMemory._menuIndex.StringIndex, (bool)checkBox_FreeUpMemory.IsChecked);
            dict_Enable.Add(Class_KC013.MainMenu.MenuItem_CountDownTimer._menuIndex.StringIndex, (bool)checkBox_CountDownTimer.IsChecked);
            dict_Enable.Add(Class_KC013.MainMenu.MenuItem_OSDControl._menuIndex.StringIndex, (bool)checkBox_OSDControl.IsChecked);
            //Mystic Light Synchronization
            foreach (CheckBox CB in StackPanel_EnableData_MysticLight_Sync.Children.OfType<CheckBox>())
                dict_Enable.Add(GetIndexString((string)CB.Tag), (bool)CB.IsChecked);
            // These keys come from each box's Tag, the same source the load uses, so they
            // round-trip as long as the Tags stay unique.
            foreach (CheckBox CB in StackPanel_EnableData_MysticLight.Children.OfType<CheckBox>())
                dict_Enable.Add(GetIndexString((string)CB.Tag), (bool)CB.IsChecked);

            //將皆需使用Macro Key的路徑記錄在註冊碼
            Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "MacroKeyPath1", jsonSerializer.Serialize(TextBox_FilePath1.Tag), RegistryValueKind.String);
            // Each Tag holds the MacroKey set at load or by the picker, so a slot that was never
            // changed is rewritten as it was read.
            Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "MacroKeyPath2", jsonSerializer.Serialize(TextBox_FilePath2.Tag), RegistryValueKind.String);
            Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "MacroKeyPath3", jsonSerializer.Serialize(TextBox_FilePath3.Tag), RegistryValueKind.String);
            Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "MacroKeyPath4", jsonSerializer.Serialize(TextBox_FilePath4.Tag), RegistryValueKind.String);
            Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "MacroKeyPath5", jsonSerializer.Serialize(TextBox_FilePath5.Tag), RegistryValueKind.String);

            //HWMonitor level 2設定值
            dict_Enable.Add(GetIndexString(3, 1, 0, 0), (bool)checkBox_HWMonitor_CPUFrequency.IsChecked);
            // HWMonitor keys are fixed here as (3, n, 0, 0), while the load matches by each box's
            // Tag. A box's Tag must therefore be "3,n,0,0" with the same n for its value to
            // round-trip.
            dict_Enable.Add(GetIndexString(3, 2, 0, 0), (bool)checkBox_HWMonitor_CPUTemperature.IsChecked);
            dict_Enable.Add(GetIndexString(3, 3, 0, 0), (bool)checkBox_HWMonitor_MEMFrequency.IsChecked);
            dict_Enable.Add(GetIndexString(3, 4, 0, 0), (bool)checkBox_HWMonitor_GPUClock.IsChecked);
            dict_Enable.Add(GetIndexString(3, 5, 0, 0), (bool)checkBox_HWMonitor_GPUUsage.IsChecked);
            dict_Enable.Add(GetIndexString(3, 6, 0, 0), (bool)checkBox_HWMonitor_Weather.IsChecked);
            dict_Enable.Add(GetIndexString(3, 7, 0, 0), (bool)checkBox_HWMonitor_GPUTemperature.IsChecked);
            dict_Enable.Add(GetIndexString(3, 8, 0, 0), (bool)checkBox_HWMonitor_CPUUsage.IsChecked);
            dict_Enable.Add(GetIndexString(3, 9, 0, 0), (bool)checkBox_HWMonitor_CPUFan.IsChecked);
            dict_Enable.Add(GetIndexString(3, 10, 0, 0), (bool)checkBox_HWMonitor_PUMPFan.IsChecked);
            dict_Enable.Add(GetIndexString(3, 11, 0, 0), (bool)checkBox_HWMonitor_GPUFan.IsChecked);
            dict_Enable.Add(GetIndexString(3, 12, 0, 0), (bool)checkBox_HWMonitor_Clock.IsChecked);

            // Inverted to match the load: a checked box is stored as 0.
            if ((bool)CheckBox_Animation_Disable.IsChecked)
                Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Animation_Disable", 0, RegistryValueKind.DWord);
            else
                Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Animation_Disable", 1, RegistryValueKind.DWord);

            // Default takes precedence if both boxes are checked; if neither is checked, the value
            // 2 is stored.
            if ((bool)CheckBox_Animation_Default.IsChecked)
                Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Animation_Onboard", 0, RegistryValueKind.DWord);
            else if ((bool)CheckBox_Animation_User.IsChecked)
                Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Animation_Onboard", 1, RegistryValueKind.DWord);
            else
                Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Animation_Onboard", 2, RegistryValueKind.DWord);

            // The upload flag is raised only when new images were picked and the default animation
            // is not selected; otherwise the pending copies are deleted. Either way the pending
            // state is cleared, so one selection is flagged at most once.
            if (NeedToUploadAnimationUser && CheckBox_Animation_Default.IsChecked == false)
            {
                Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Animation_UploadAnimationUser", 1, RegistryValueKind.DWord);
                NeedToUploadAnimationUser = false;
            }
            else
            {
                NeedToUploadAnimationUser = false;
                //刪除暫存資料
                string KC013_TempPath = Path.GetTempPath() + "KnobController";
                if (Directory.Exists(KC013_TempPath))
                    Directory.Delete(KC013_TempPath, true);
            }

            //把啟用狀態儲存至註冊碼中
            string str = jsonSerializer.Serialize(dict_Enable); //若需分辨啟用狀態請呼叫此Dictionary
            // This is the map GetDataFromRegedit_KC013 reads back, with index strings as keys and
            // check states as values.
            Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "EnableData", str, RegistryValueKind.String);

            //觸發註冊碼寫入設定檔案，通知感應器進行軟體初始化
            Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Apply", 0, RegistryValueKind.DWord);
            // The predicate is always false, so this just blocks the UI thread for about 10 ms.
            // The value therefore passes through 0 before ending at 1, even when it was 1 already.
            SpinWait.SpinUntil(() => false, 10);
            Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Apply", 1, RegistryValueKind.DWord);
            
        }

        /// <summary>
        /// Takes the first four characters of the combo box text as the language ID; for example,
        /// "1033 English" stores 1033. Text shorter than four characters or not numeric throws and
        /// is logged, and nothing is written.
        /// </summary>
        private void Button_LCID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common_API.SetRegKey(DataCenter.Path_Reg_KnobController, "LCID_UI", Convert.ToInt32(ComboBox_LCID.Text.Substring(0, 4)), RegistryValueKind.DWord);
            }
            catch (Exception ex)
            {
                Class_API.Class_Log.Print(MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        #region Minimize Minimize Minimize
        #region SelectFiles
        /// <summary>
        /// Each SelectFile button records which path box the overlay will fill, then shows the
        /// overlay by copying the window's own Visibility, which is Visible while the window is
        /// shown.
        /// </summary>
        private void Button_SelectFile1_Click(object sender, RoutedEventArgs e)
        {
            tmpTextBox = TextBox_FilePath1;
            Canvas_AddGame_Main.Visibility = this.Visibility;
        }
        private void Button_SelectFile2_Click(object sender, RoutedEventArgs e)
        {
            tmpTextBox = TextBox_FilePath2;
            Canvas_AddGame_Main.Visibility = this.Visibility;
        }
        private void Button_SelectFile3_Click(object sender, RoutedEventArgs e)
        {
            tmpTextBox = TextBox_FilePath3;
            Canvas_AddGame_Main.Visibility = this.Visibility;
        }
        private void Button_SelectFile4_Click(object sender, RoutedEventArgs e)
        {
            tmpTextBox = TextBox_FilePath4;
            Canvas_AddGame_Main.Visibility = this.Visibility;
        }
        private void Button_SelectFile5_Click(object sender, RoutedEventArgs e)
        {
            tmpTextBox = TextBox_FilePath5;
            Canvas_AddGame_Main.Visibility = this.Visibility;
        }
        #endregion

        /// <summary>
        /// Wraps one game entry as a radio button whose Tag is a MacroKey built from the entry's
        /// name, executable and knob icon, and appends it to the overlay panel. All these radio
        /// buttons share one parent, so WPF allows only one to be checked at a time.
        /// </summary>
        private RadioButton NewGameDataRadioButton(GameData_Common game)
        {
            RadioButton radioButton = new RadioButton();
            MacroKey macroKey = new MacroKey();

            macroKey.DisplayName = game.DisplayName;
            macroKey.Execution = game.Execution;
            macroKey.DisplayIcon = game.DisplayIcon_KnobController;

            radioButton.Content = game.DisplayName;
            radioButton.Tag = macroKey;
            radioButton.Width = 200;
            radioButton.Height = 60;

            WrapPanel_AddGame_AllGames.Children.Add(radioButton);

            return radioButton;
        }
        /// <summary>
        /// Game lists last read from the registry; GetGameDatasFromRegedit skips any list that
        /// comes back null.
        /// </summary>
        List<GameData_Common> List_SteamData = new List<GameData_Common>();
        List<GameData_Common> List_UPlayData = new List<GameData_Common>();
        List<GameData_Common> List_EpicData = new List<GameData_Common>();
        /// <summary>
        /// Rebuilds the overlay from scratch: the panel is cleared, a blank 200×60 grid becomes its
        /// first cell, and then one radio button is added per game in the order of the three lists.
        /// It runs on load and after each rescan, and any earlier selection in the overlay is lost.
        /// </summary>
        private void GetGameDatasFromRegedit()
        {
            List_SteamData = Class_API.Class_Json.Deserialize<List<GameData_Common>>(Common_API.GetRegKey_String(DataCenter.Path_Reg_KC013, "SteamData"));
            List_UPlayData = Class_API.Class_Json.Deserialize<List<GameData_Common>>(Common_API.GetRegKey_String(DataCenter.Path_Reg_KC013, "UPlayData"));
            List_EpicData = Class_API.Class_Json.Deserialize<List<GameData_Common>>(Common_API.GetRegKey_String(DataCenter.Path_Reg_KC013, "EpicData"));

            WrapPanel_AddGame_AllGames.Children.Clear();
            Grid grid = new Grid();
            grid.Width = 200;
            grid.Height = 60;
            WrapPanel_AddGame_AllGames.Children.Add(grid);

            if (List_SteamData != null)
            {
                foreach (GameData_Common game in List_SteamData)
                {
                    NewGameDataRadioButton(game);
                }
            }
            if (List_UPlayData != null)
            {
                foreach (GameData_Common game in List_UPlayData)
                {
                    NewGameDataRadioButton(game);
                }
            }
            if (List_EpicData != null)
            {
                foreach (GameData_Common game in List_EpicData)
                {
                    NewGameDataRadioButton(game);
                }
            }
        }

        /// <summary>
        /// Browses for a file instead of a listed game. The overlay closes only when a file was
        /// chosen, so cancelling the dialog leaves it open.
        /// </summary>
        private void button_AddGame_Other_Click(object sender, RoutedEventArgs e)
        {
            if (GetMacroKeyPath_FromFileDialog(tmpTextBox))
                Canvas_AddGame_Main.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Copies the checked game's name and MacroKey into the target box, skipping children that
        /// are not radio buttons, such as the leading grid. With no game checked the box is
        /// unchanged but the overlay still closes, and the choice is saved only when Apply is
        /// clicked.
        /// </summary>
        private void button_AddGame_OK_Click(object sender, RoutedEventArgs e)
        {
            if (tmpTextBox == null)
                return;
            foreach (object obj_RadioButton in WrapPanel_AddGame_AllGames.Children)
            {
                if (obj_RadioButton.GetType() == typeof(RadioButton))
                {
                    if (((RadioButton)obj_RadioButton).IsChecked == true)
                    {
                        tmpTextBox.Text = ((RadioButton)obj_RadioButton).Content.ToString();
                        tmpTextBox.Tag = ((RadioButton)obj_RadioButton).Tag;
                    }
                }
            }
            Canvas_AddGame_Main.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Closes the overlay without touching the target box.
        /// </summary>
        private void button_AddGame_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Canvas_AddGame_Main.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Signals a rescan by writing 1 to RescanGameData, then polls every 300 ms until the value
        /// reads 2. It waits at most 11 times (i from 0 to 10), about 3.3 s, all on the UI thread.
        /// The lists are reloaded whether or not 2 was seen.
        /// </summary>
        private void button_AddGame_Rescan_Click(object sender, RoutedEventArgs e)
        {
            Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "RescanGameData", 1, RegistryValueKind.DWord);
            int i = 0;
            while (Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "RescanGameData") != 2 && i <= 10)
            {
                SpinWait.SpinUntil(() => false, 300);
                i++;
            }
            GetGameDatasFromRegedit();
        }
        #endregion
    }
}
