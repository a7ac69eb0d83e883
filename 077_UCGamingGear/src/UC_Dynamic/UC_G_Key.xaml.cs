/*
 * Implements a WPF user control that edits the settings of one G key: its mode (rb_MysticLight or
 * rb_Shortcut), two panels of checkboxes, and five macro-key file paths. GetDataFromRegistryKey
 * runs on load; it reads saved values directly through C_Registry and writes defaults on first
 * use. Every write goes through SetRegValue, which packs a "path;name;kind;value" string into the
 * shared DataCenter.CMD_G_Key_Controller buffer and sends it with C_Client.SendData. Edits stay in
 * control state (Tag, IsChecked) until button_EnableData triggers SetDatatoRegistryKey, which
 * writes every value and then sets "Apply" to 1. A one-shot timer re-enables that button, and a
 * confirmation button sends CMD_Reboot and ends the process.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Management;
using System.Linq;
using CS_CommonAPI;
using CS_CommonAPI.ExtensionMethod;
using System.IO;
using Icon = System.Drawing.Icon;
using Microsoft.Win32;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_G_Key.xaml 的互動邏輯
    /// </summary>
    public partial class UC_G_Key : UserControl
    {
        public const string Project_Name = "G Key Controller";
        private const string DeviceName = "MAG Trident S 5M";

        /// <summary>
        /// Registry key passed to every C_Registry read and SetRegValue write of this control.
        /// </summary>
        public string G_Key_Path = @"\Component\Gaming Gear\G Key Controller\MAG Trident S 5M";        

        /// <summary>
        /// Its value goes into byte 2 of the command buffer: SetRegValue is 0 and GetRegValue is 1;
        /// this control only sends SetRegValue.
        /// </summary>
        private enum Command : int
        {
            SetRegValue,
            GetRegValue
        }

        /// <summary>
        /// Stored as the DWord "G_Key_Apply": MysticLight is 1 and Shortcut is 2; on load, any
        /// other value falls to the switch's default and selects the shortcut mode.
        /// </summary>
        private enum G_Key_Apply : byte
        {
            None = 0x00,
            MysticLight,
            Shortcut
        }

        /// <summary>
        /// Stored as the DWord "ShortCut_Apply": MacroKey1..MacroKey5 are 1..5. MacroKey_Path_Init
        /// compares this number's text with each radio button's Uid, so those Uids must be
        /// "1".."5".
        /// </summary>
        private enum ShortCut_Apply : byte
        {
            None = 0x00,
            MacroKey1,
            MacroKey2,
            MacroKey3,
            MacroKey4,
            MacroKey5
        }

        /// <summary>
        /// Fixed 8-byte payload that bt_G_Key_Message_Yes_Click sends to ID 9999.
        /// </summary>
        byte[] CMD_Reboot = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0xff, 0x00, 0x00, 0x01 };

        /// <summary>
        /// Timer_1s is created stopped in the constructor and is only armed by StartTimer_1S, one
        /// shot at a time.
        /// </summary>
        private System.Threading.TimerCallback callback;
        private System.Threading.Timer Timer_1s;

        /// <summary>
        /// Caret state used by ChangeCaretPos; GetTextBoxFocus decides whether Border_Caret may be
        /// shown.
        /// </summary>
        private System.Windows.Rect Rect_Caret;
        private System.Windows.Point Point_Caret;
        private bool GetTextBoxFocus = false;

        public UC_G_Key()
        {
            InitializeComponent();

            // A due time and period of -1 (Timeout.Infinite) create the timer without starting it,
            // so TimerTask never runs before the first StartTimer_1S.
            callback = new System.Threading.TimerCallback(TimerTask);
            Timer_1s = new System.Threading.Timer(callback, null, -1, -1);
        }

        /// <summary>
        /// Runs on a thread-pool thread, so it posts to the Dispatcher: WPF controls may only be
        /// changed on their UI thread.
        /// </summary>
        private void TimerTask(object obj)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                button_EnableData.IsEnabled = true;
            }), null);
        }

        private void StartTimer_1S()
        {
            // Fires once after 1000 ms with no period. Calling it again before the timer fires
            // restarts the one-second count.
            Timer_1s.Change(1000, -1);
        }

        /// <summary>
        /// Hides this popup. It shows Grid_Gear_Description again only when that grid's Tag text is
        /// "1", clears Canvas_Main and sets DeviceType to Error.
        /// </summary>
        private void bt_Close_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
            {
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
            }
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;            
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
        }

        /// <summary>
        /// Fills the controls first. It then shows the local grid_pop_window whenever
        /// "Is_WMI_Event_Connected" holds any value other than 1.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            GetDataFromRegistryKey();

            if (C_Registry.GetKeyIntValue(G_Key_Path, "Is_WMI_Event_Connected") != 1)
            {
                grid_pop_window.Visibility = Visibility.Visible;
            }
            else
            {
                grid_pop_window.Visibility = Visibility.Hidden;
            }
        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left mouse button held down, so this is wired to a mouse-button
            // event; it moves whichever window is currently active.
            Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).DragMove();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Places Border_Caret over the caret of the given TextBox, positioned relative to
        /// DataCenter._B905D.Canvas_PopContent.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);

            // Rect.Empty has infinite X and Y, so an infinite coordinate means the caret has no
            // usable position and the border is left where it was.
            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                // The border is only made visible while a text box has focus; TextBox_LostFocus
                // hides it again.
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }

                Point_Caret = TextBoxBuffer.TranslatePoint(new System.Windows.Point(), DataCenter._B905D.Canvas_PopContent);
                // Trims 4 units from each end of the caret. Example: a rect of height 24 at Y 2 in
                // a box at Y 100 gives a border height of 16 and a top margin of 106.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;

            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Loads the saved state into the controls. The order matters: checkbox states come first,
        /// then the mode switch, then the five macro rows, and last the check for the installed
        /// program, which can override the mode chosen before it.
        /// </summary>
        private void GetDataFromRegistryKey()
        {
            JavaScriptSerializer JS = new JavaScriptSerializer();

            string RegValue_Str = C_Registry.GetKeyValue(G_Key_Path, "EnableData");

            // An empty "EnableData" is treated as the first run: defaults are set in the controls
            // and saved before anything else is read.
            if (RegValue_Str == "") //第一次開啟UI直接填入預設值
            {
                rb_Shortcut.IsChecked = true;//Shortcut
                rb_SelectFile1.IsChecked = true;

                // Builds the path from the root of the system folder's drive. For example, a
                // system folder on C: gives "C:\" followed by the fixed relative path.
                string GameStadiumExePath = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"Program Files\Game Stadium\GameStadium.exe";

                if (File.Exists(GameStadiumExePath))
                {
                    TextBlock_FilePath1.Tag = GameStadiumExePath;
                }
                else
                {
                    TextBlock_FilePath1.Tag = "";
                }

                //Mystic Light - Sync -light optons(Sync with)
                checkBox_MysticLight_Sync_Off.IsChecked = true;
                checkBox_MysticLight_Sync_Rainbow.IsChecked = true;
                checkBox_MysticLight_Sync_ColorShift.IsChecked = true;
                checkBox_MysticLight_Sync_Lapped.IsChecked = true;
                checkBox_MysticLight_Sync_Sequence.IsChecked = true;

                //Mystic Light - light optons
                checkBox_MysticLight_Off.IsChecked = true;
                checkBox_MysticLight_Default.IsChecked = true;
                checkBox_MysticLight_Steady.IsChecked = true;
                checkBox_MysticLight_Breathing.IsChecked = true;
                checkBox_MysticLight_Rainbow.IsChecked = true;


                // SetDatatoRegistryKey ends by writing Apply = 1, so the next write must follow it
                // to leave Apply at 0.
                SetDatatoRegistryKey();

                //確保重新開啟UI時Registry的Apply值不是1
                SetRegValue(G_Key_Path, "Apply", 0x00, RegistryValueKind.DWord);
            }
            else
            {
                try
                {
                    // Keys are the index strings built by GetIndexString from each checkbox Tag. A
                    // checkbox whose key is missing keeps its XAML state, and any deserialization
                    // error is swallowed, leaving every checkbox unchanged.
                    Dictionary<string, bool> Dict_EnableData = JS.Deserialize<Dictionary<string, bool>>(RegValue_Str);

                    #region "Mystic Light - Sync With"
                    foreach (CheckBox checkBox in StackPanel_EnableData_MysticLight_Sync.Children.OfType<CheckBox>())
                    {
                        if (Dict_EnableData.ContainsKey(GetIndexString((string)checkBox.Tag)))
                            checkBox.IsChecked = Dict_EnableData[GetIndexString((string)checkBox.Tag)];
                    }
                    #endregion


                    #region "Mystic Light - Mystic light options"
                    foreach (CheckBox checkBox in StackPanel_EnableData_MysticLight.Children.OfType<CheckBox>())
                    {
                        if (Dict_EnableData.ContainsKey(GetIndexString((string)checkBox.Tag)))
                            checkBox.IsChecked = Dict_EnableData[GetIndexString((string)checkBox.Tag)];
                    }
                    #endregion
                }
                catch
                {

                }
            }

            #region "Button - Enable Mystic light / Shortcuts"
            // Mirrors rb_MysticLight_Checked and rb_Shortcut_Checked, because setting IsChecked
            // here may not change the panels' enabled state by itself.
            switch (C_Registry.GetKeyIntValue(G_Key_Path, "G_Key_Apply"))
            {
                case (int)G_Key_Apply.MysticLight:
                    rb_MysticLight.IsChecked = true;

                    StackPanel_EnableData_MysticLight_Sync.IsEnabled = true;
                    StackPanel_EnableData_MysticLight.IsEnabled = true;
                    cv_Mystic_Light.Style = TryFindResource("Gaming_G_Key_Canvas_Enable_Style") as Style;

                    StackPanel_Shortcut.IsEnabled = false;
                    cv_Shortcut.Style = TryFindResource("Gaming_G_Key_Canvas_Disable_Style") as Style;
                    break;
                case (int)G_Key_Apply.Shortcut:
                    rb_Shortcut.IsChecked = true;

                    StackPanel_EnableData_MysticLight_Sync.IsEnabled = false;
                    StackPanel_EnableData_MysticLight.IsEnabled = false;
                    cv_Mystic_Light.Style = TryFindResource("Gaming_G_Key_Canvas_Disable_Style") as Style;

                    StackPanel_Shortcut.IsEnabled = true;
                    cv_Shortcut.Style = TryFindResource("Gaming_G_Key_Canvas_Enable_Style") as Style;
                    break;
                default:
                    rb_Shortcut.IsChecked = true;

                    StackPanel_EnableData_MysticLight_Sync.IsEnabled = false;
                    StackPanel_EnableData_MysticLight.IsEnabled = false;
                    cv_Mystic_Light.Style = TryFindResource("Gaming_G_Key_Canvas_Disable_Style") as Style;

                    StackPanel_Shortcut.IsEnabled = true;
                    cv_Shortcut.Style = TryFindResource("Gaming_G_Key_Canvas_Enable_Style") as Style;
                    break;
            }
            #endregion

            #region "MacroKey Selecte File Path"
            // Each row is matched to its registry values through the Uids of its TextBlock and
            // RadioButton.
            MacroKey_Path_Init(rb_SelectFile1, TextBlock_FilePath1, image_Icon_SelectFile1);
            MacroKey_Path_Init(rb_SelectFile2, TextBlock_FilePath2, image_Icon_SelectFile2);
            MacroKey_Path_Init(rb_SelectFile3, TextBlock_FilePath3, image_Icon_SelectFile3);
            MacroKey_Path_Init(rb_SelectFile4, TextBlock_FilePath4, image_Icon_SelectFile4);
            MacroKey_Path_Init(rb_SelectFile5, TextBlock_FilePath5, image_Icon_SelectFile5);
            #endregion

            #region "未安裝 - Mystic Light 程式"
            // A non-empty "Version" under that key counts as the program being installed. When it
            // is missing, the rb_MysticLight radio and its panels are disabled and given a
            // tooltip, even if a mode of 1 was just restored.
            bool CheckInstallProgram = C_Registry.GetKeyValue(@"Component\Mystic Light", "Version") != "";

            if (!CheckInstallProgram)
            {
                rb_MysticLight.IsChecked = false;
                rb_MysticLight.IsEnabled = false;

                StackPanel_EnableData_MysticLight_Sync.IsEnabled = false;
                StackPanel_EnableData_MysticLight.IsEnabled = false;
                cv_Mystic_Light.Style = TryFindResource("Gaming_G_Key_Canvas_Disable_Style") as Style;

                rb_MysticLight.ToolTip = TryFindResource("T_String_G_Key_InstallToolTip") as string;
            }
            else
            {
                rb_MysticLight.IsEnabled = true;
                rb_MysticLight.ToolTip = null;
            }
            #endregion
        }

        /// <summary>
        /// Reads the controls and sends every setting through SetRegValue, with "Apply" = 1 last.
        /// It is called on first load and from button_EnableData_Click.
        /// </summary>
        private void SetDatatoRegistryKey()
        {
            string MysticLight_Sync_IsChecked_Str = "";
            string MysticLight_IsChecked_Str = "";

            JavaScriptSerializer JS = new JavaScriptSerializer();
            Dictionary<string, bool> Dict_EnableData = new Dictionary<string, bool>();

            // If neither mode radio is checked, "G_Key_Apply" keeps its previous value.
            if ((bool)rb_MysticLight.IsChecked)
            {
                SetRegValue(G_Key_Path, "G_Key_Apply", (byte)G_Key_Apply.MysticLight, RegistryValueKind.DWord);
            }
            else if ((bool)rb_Shortcut.IsChecked)
            {
                SetRegValue(G_Key_Path, "G_Key_Apply", (byte)G_Key_Apply.Shortcut, RegistryValueKind.DWord);
            }

            // The action name joins a suffix for each checked mode, e.g. "G Key_MainMenu_Shortcut"
            // when only rb_Shortcut is checked.
            DataCenter._MainWindow.SendActionToSDK("G Key_MainMenu" + ((bool)rb_MysticLight.IsChecked ? "_MysticLight" : "") + ((bool)rb_Shortcut.IsChecked ? "_Shortcut" : ""));

            foreach (CheckBox checkBox in StackPanel_EnableData_MysticLight_Sync.Children.OfType<CheckBox>())
            {
                // Dictionary.Add throws on a duplicate key, so the Tags in both panels together
                // must give distinct index strings. A null Tag maps to "", and only one such
                // checkbox can be added.
                Dict_EnableData.Add(GetIndexString((string)checkBox.Tag), (bool)checkBox.IsChecked);

                if ((bool)checkBox.IsChecked)
                {
                    // Each Tag must have at least two comma-separated fields. The second field is
                    // collected, e.g. checked Tags "1,3,0,0" and "1,5,0,0" end up as "3,5" after
                    // the TrimEnd below.
                    MysticLight_Sync_IsChecked_Str += ((string)checkBox.Tag).Split(',')[1] + ",";
                }
            }

            foreach (CheckBox checkBox in StackPanel_EnableData_MysticLight.Children.OfType<CheckBox>())
            {
                Dict_EnableData.Add(GetIndexString((string)checkBox.Tag), (bool)checkBox.IsChecked);

                if ((bool)checkBox.IsChecked)
                {
                    MysticLight_IsChecked_Str += ((string)checkBox.Tag).Split(',')[1] + ",";
                }
            }

            // Full paths are kept in Tag, which must not be null here; the visible Text only holds
            // the file name.
            SetRegValue(G_Key_Path, "MacroKeyPath1", TextBlock_FilePath1.Tag.ToString(), RegistryValueKind.String);
            SetRegValue(G_Key_Path, "MacroKeyPath2", TextBlock_FilePath2.Tag.ToString(), RegistryValueKind.String);
            SetRegValue(G_Key_Path, "MacroKeyPath3", TextBlock_FilePath3.Tag.ToString(), RegistryValueKind.String);
            SetRegValue(G_Key_Path, "MacroKeyPath4", TextBlock_FilePath4.Tag.ToString(), RegistryValueKind.String);
            SetRegValue(G_Key_Path, "MacroKeyPath5", TextBlock_FilePath5.Tag.ToString(), RegistryValueKind.String);

            // "ShortCut_Apply" is written for the first checked row only and keeps its previous
            // value when no row is checked.
            if ((bool)rb_SelectFile1.IsChecked)
                SetRegValue(G_Key_Path, "ShortCut_Apply", (byte)ShortCut_Apply.MacroKey1, RegistryValueKind.DWord);
            else if ((bool)rb_SelectFile2.IsChecked)
                SetRegValue(G_Key_Path, "ShortCut_Apply", (byte)ShortCut_Apply.MacroKey2, RegistryValueKind.DWord);
            else if ((bool)rb_SelectFile3.IsChecked)
                SetRegValue(G_Key_Path, "ShortCut_Apply", (byte)ShortCut_Apply.MacroKey3, RegistryValueKind.DWord);
            else if ((bool)rb_SelectFile4.IsChecked)
                SetRegValue(G_Key_Path, "ShortCut_Apply", (byte)ShortCut_Apply.MacroKey4, RegistryValueKind.DWord);
            else if ((bool)rb_SelectFile5.IsChecked)
                SetRegValue(G_Key_Path, "ShortCut_Apply", (byte)ShortCut_Apply.MacroKey5, RegistryValueKind.DWord);

            // Produces a JSON object whose keys are themselves JSON-like strings, e.g.
            // {"{\"Level1\":1,...}":true}; GetDataFromRegistryKey reads it back.
            string MysticLight_CheckboxStatus = JS.Serialize(Dict_EnableData);

            SetRegValue(G_Key_Path, "EnableData", MysticLight_CheckboxStatus, RegistryValueKind.String);

            SetRegValue(G_Key_Path, "MysticLight_Sync_IsChecked", MysticLight_Sync_IsChecked_Str.TrimEnd(','), RegistryValueKind.String);
            SetRegValue(G_Key_Path, "MysticLight_IsChecked", MysticLight_IsChecked_Str.TrimEnd(','), RegistryValueKind.String);

            //通知服務
            SetRegValue(G_Key_Path, "Apply", 0x01, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Lets the user pick a file for one macro row, starting in the desktop folder. A cancelled
        /// dialog changes nothing, and the pick only reaches the registry when button_EnableData is
        /// clicked.
        /// </summary>
        private void GetMacroKeyPath(RadioButton radioButton, TextBlock textBlock, Image image)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();

            openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

            bool? result = openFileDialog.ShowDialog();

            if (result == true)
            {
                // SafeFileName is the name without folders, for display; FileName is the full path
                // kept in Tag and later saved.
                textBlock.Text = openFileDialog.SafeFileName;
                textBlock.Tag = openFileDialog.FileName;

                Get_File_Icon(textBlock, image);

                radioButton.ToolTip = null;
                textBlock.ToolTip = null;

                // A newly picked file exists, so the row gets the selected or normal style and
                // never the not-found style.
                if ((bool)radioButton.IsChecked)
                {
                    textBlock.Style = TryFindResource("Gaming_Style_G_Key_Shortcut_FilePath_Selected") as Style;
                }
                else
                {
                    textBlock.Style = TryFindResource("Gaming_Style_G_Key_Shortcut_FilePath_Nor") as Style;
                }
            }
        }

        /// <summary>
        /// Restores one macro row. The value name is "MacroKeyPath" plus the TextBlock's Uid, and
        /// the row's radio is checked when its Uid equals the stored "ShortCut_Apply".
        /// </summary>
        private void MacroKey_Path_Init(RadioButton radioButton, TextBlock textBlock, Image image)
        {
            textBlock.Tag = C_Registry.GetKeyValue(G_Key_Path, "MacroKeyPath" + textBlock.Uid);//寫入路徑
            // LastIndexOf returns -1 when there is no backslash, so Substring(0) shows the whole
            // value; an empty path shows as empty.
            textBlock.Text = textBlock.Tag.ToString().Substring(textBlock.Tag.ToString().LastIndexOf("\\") + 1);//僅顯示檔名

            if (radioButton.Uid == C_Registry.GetKeyIntValue(G_Key_Path, "ShortCut_Apply").ToString())
            {
                radioButton.IsChecked = true;

                // Only a non-empty path that no longer exists gets the not-found style and
                // tooltip. An empty path takes the else branch like an existing file.
                if (!File.Exists(textBlock.Tag.ToString()) && textBlock.Tag.ToString() != "")
                {
                    image.Source = null;
                    radioButton.ToolTip = TryFindResource("T_G_Key_PopMessage_Notice_Shortcut_Location") as string;
                    textBlock.ToolTip = TryFindResource("T_G_Key_PopMessage_Notice_Shortcut_Location") as string;
                    textBlock.Style = TryFindResource("Gaming_Style_G_Key_Shortcut_FilePath_NotFound") as Style;
                }
                else
                {
                    Get_File_Icon(textBlock, image);
                    radioButton.ToolTip = null;
                    textBlock.ToolTip = null;
                    textBlock.Style = TryFindResource("Gaming_Style_G_Key_Shortcut_FilePath_Selected") as Style;
                }
            }
            else
            {
                if (!File.Exists(textBlock.Tag.ToString()) && textBlock.Tag.ToString() != "")
                {
                    image.Source = null;
                    radioButton.ToolTip = TryFindResource("T_G_Key_PopMessage_Notice_Shortcut_Location") as string;
                    textBlock.ToolTip = TryFindResource("T_G_Key_PopMessage_Notice_Shortcut_Location") as string;
                    textBlock.Style = TryFindResource("Gaming_Style_G_Key_Shortcut_FilePath_NotFound") as Style;
                }
                else
                {
                    Get_File_Icon(textBlock, image);
                    radioButton.ToolTip = null;
                    textBlock.ToolTip = null;
                    textBlock.Style = TryFindResource("Gaming_Style_G_Key_Shortcut_FilePath_Nor") as Style;
                }
            }
        }

        /// <summary>
        /// Shows the icon Windows associates with the path in Tag. Any failure, such as a missing
        /// or empty path, leaves the image empty instead of throwing.
        /// </summary>
        private void Get_File_Icon(TextBlock textBlock, Image image)
        {
            try
            {
                Icon temp = Icon.ExtractAssociatedIcon((string)textBlock.Tag);
                image.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(temp.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                // The System.Drawing icon is disposed once the BitmapSource has been built from
                // its handle.
                temp.Dispose();
            }
            catch
            {
                image.Source = null;
                //do nothing
            }
        }

        /// <summary>
        /// Restyles every row in StackPanel_Shortcut after a selection changes; each Grid is one
        /// row holding its radio button and path TextBlock.
        /// </summary>
        private void rb_SelecteFile_Switch(RadioButton radioButton)
        {
            foreach (Grid grid in StackPanel_Shortcut.Children.OfType<Grid>())
            {
                foreach (RadioButton rb in grid.Children.OfType<RadioButton>())
                {
                    foreach (TextBlock textBlock in grid.Children.OfType<TextBlock>())
                    {
                        // A non-empty path to a missing file keeps the not-found style whether or
                        // not its row is selected. Every TextBlock in these grids needs a non-null
                        // Tag for this check.
                        if (!File.Exists(textBlock.Tag.ToString()) && textBlock.Tag.ToString() != "")
                        {
                            textBlock.Style = TryFindResource("Gaming_Style_G_Key_Shortcut_FilePath_NotFound") as Style;
                            continue;
                        }

                        // Rows are matched by Uid, not by reference, so Uids must be unique across
                        // rows.
                        if (rb.Uid == radioButton.Uid)
                        {
                            textBlock.Style = TryFindResource("Gaming_Style_G_Key_Shortcut_FilePath_Selected") as Style;
                        }
                        else
                        {
                            textBlock.Style = TryFindResource("Gaming_Style_G_Key_Shortcut_FilePath_Nor") as Style;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the template with four numbers, e.g. (1, 2, 0, 0) gives
        /// {"Level1":1,"Level2":2,"Level3":0,"Level4":0}. The placeholders A to D are the
        /// template's only capital A, B, C and D.
        /// </summary>
        private string GetIndexString(int level1, int level2, int level3, int level4)
        {
            string result = "{\"Level1\":A,\"Level2\":B,\"Level3\":C,\"Level4\":D}";
            result = result.Replace("A", level1.ToString());
            result = result.Replace("B", level2.ToString());
            result = result.Replace("C", level3.ToString());
            result = result.Replace("D", level4.ToString());
            return result;
        }

        /// <summary>
        /// Builds the same key from a comma-separated Tag such as "1,2,0,0". Each Replace runs over
        /// the whole string, so a field holding a later placeholder letter (B, C or D) would be
        /// replaced again.
        /// </summary>
        private string GetIndexString(string str)
        {
            if (str == null)
                return "";

            string result = "{\"Level1\":A,\"Level2\":B,\"Level3\":C,\"Level4\":D}";

            // With fewer than four fields the index error is caught and the rest stays unfilled,
            // e.g. "1,2" gives {"Level1":1,"Level2":2,"Level3":C,"Level4":D}.
            try
            {
                string[] str_split = str.Split(',');

                result = result.Replace("A", str_split[0].ToString());
                result = result.Replace("B", str_split[1].ToString());
                result = result.Replace("C", str_split[2].ToString());
                result = result.Replace("D", str_split[3].ToString());
            }
            catch { }


            return result;
        }

        #region "Button CheckedClick"

        /// <summary>
        /// Enables the rb_MysticLight panels and disables the shortcut rows. The IsChecked guard
        /// makes this a no-op if the event arrives while the radio is unchecked.
        /// </summary>
        private void rb_MysticLight_Checked(object sender, RoutedEventArgs e)
        {
            if ((bool)rb_MysticLight.IsChecked)
            {
                StackPanel_EnableData_MysticLight_Sync.IsEnabled = true;
                StackPanel_EnableData_MysticLight.IsEnabled = true;
                cv_Mystic_Light.Style = TryFindResource("Gaming_G_Key_Canvas_Enable_Style") as Style;

                StackPanel_Shortcut.IsEnabled = false;
                cv_Shortcut.Style = TryFindResource("Gaming_G_Key_Canvas_Disable_Style") as Style;
            }
        }

        /// <summary>
        /// Opposite of rb_MysticLight_Checked: enables the shortcut rows and disables both checkbox
        /// panels.
        /// </summary>
        private void rb_Shortcut_Checked(object sender, RoutedEventArgs e)
        {
            if ((bool)rb_Shortcut.IsChecked)
            {
                StackPanel_EnableData_MysticLight_Sync.IsEnabled = false;
                StackPanel_EnableData_MysticLight.IsEnabled = false;
                cv_Mystic_Light.Style = TryFindResource("Gaming_G_Key_Canvas_Disable_Style") as Style;

                StackPanel_Shortcut.IsEnabled = true;
                cv_Shortcut.Style = TryFindResource("Gaming_G_Key_Canvas_Enable_Style") as Style;
            }
        }

        private void rb_SelectFile1_Checked(object sender, RoutedEventArgs e)
        {
            rb_SelecteFile_Switch(rb_SelectFile1);
        }

        private void rb_SelectFile2_Checked(object sender, RoutedEventArgs e)
        {
            rb_SelecteFile_Switch(rb_SelectFile2);
        }

        private void rb_SelectFile3_Checked(object sender, RoutedEventArgs e)
        {
            rb_SelecteFile_Switch(rb_SelectFile3);
        }

        private void rb_SelectFile4_Checked(object sender, RoutedEventArgs e)
        {
            rb_SelecteFile_Switch(rb_SelectFile4);
        }

        private void rb_SelectFile5_Checked(object sender, RoutedEventArgs e)
        {
            rb_SelecteFile_Switch(rb_SelectFile5);
        }

        private void Button_SelectFile1_Click(object sender, RoutedEventArgs e)
        {
            GetMacroKeyPath(rb_SelectFile1, TextBlock_FilePath1, image_Icon_SelectFile1);
        }

        private void Button_SelectFile2_Click(object sender, RoutedEventArgs e)
        {
            GetMacroKeyPath(rb_SelectFile2, TextBlock_FilePath2, image_Icon_SelectFile2);
        }

        private void Button_SelectFile3_Click(object sender, RoutedEventArgs e)
        {
            GetMacroKeyPath(rb_SelectFile3, TextBlock_FilePath3, image_Icon_SelectFile3);
        }

        private void Button_SelectFile4_Click(object sender, RoutedEventArgs e)
        {
            GetMacroKeyPath(rb_SelectFile4, TextBlock_FilePath4, image_Icon_SelectFile4);
        }

        private void Button_SelectFile5_Click(object sender, RoutedEventArgs e)
        {
            GetMacroKeyPath(rb_SelectFile5, TextBlock_FilePath5, image_Icon_SelectFile5);
        }

        /// <summary>
        /// Row 1 resets to the default executable when that file exists, as on first run; otherwise
        /// it is cleared like the other rows. Nothing is saved until the apply button.
        /// </summary>
        private void Button_DeletePath1_Click(object sender, RoutedEventArgs e)
        {
            string GameStadiumExePath = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"Program Files\Game Stadium\GameStadium.exe";

            if (File.Exists(GameStadiumExePath))
            {
                TextBlock_FilePath1.Tag = GameStadiumExePath;
                TextBlock_FilePath1.Text = GameStadiumExePath.Substring(GameStadiumExePath.LastIndexOf("\\") + 1);
                Get_File_Icon(TextBlock_FilePath1, image_Icon_SelectFile1);
            }
            else
            {
                TextBlock_FilePath1.Text = "";
                TextBlock_FilePath1.Tag = "";
                image_Icon_SelectFile1.Source = null;
            }
            rb_SelectFile1.ToolTip = null;
            TextBlock_FilePath1.ToolTip = null;
        }

        private void Button_DeletePath2_Click(object sender, RoutedEventArgs e)
        {
            TextBlock_FilePath2.Text = "";
            TextBlock_FilePath2.Tag = "";
            image_Icon_SelectFile2.Source = null;
            rb_SelectFile2.ToolTip = null;
            TextBlock_FilePath2.ToolTip = null;
        }

        private void Button_DeletePath3_Click(object sender, RoutedEventArgs e)
        {
            TextBlock_FilePath3.Text = "";
            TextBlock_FilePath3.Tag = "";
            image_Icon_SelectFile3.Source = null;
            rb_SelectFile3.ToolTip = null;
            TextBlock_FilePath3.ToolTip = null;
        }

        private void Button_DeletePath4_Click(object sender, RoutedEventArgs e)
        {
            TextBlock_FilePath4.Text = "";
            TextBlock_FilePath4.Tag = "";
            image_Icon_SelectFile4.Source = null;
            rb_SelectFile4.ToolTip = null;
            TextBlock_FilePath4.ToolTip = null;
        }

        private void Button_DeletePath5_Click(object sender, RoutedEventArgs e)
        {
            TextBlock_FilePath5.Text = "";
            TextBlock_FilePath5.Tag = "";
            image_Icon_SelectFile5.Source = null;
            rb_SelectFile5.ToolTip = null;
            TextBlock_FilePath5.ToolTip = null;
        }
        #endregion

        /// <summary>
        /// The button stays disabled for one second after each save, until TimerTask re-enables it,
        /// so repeated clicks cannot queue overlapping saves.
        /// </summary>
        private void button_EnableData_Click(object sender, RoutedEventArgs e)
        {
            button_EnableData.IsEnabled = false;

            SetDatatoRegistryKey();

            StartTimer_1S();
        }

        private void bt_G_Key_Message_Yes_Click(object sender, RoutedEventArgs e)
        {
            // The wait cursor is never reset, because the process exits right after.
            Mouse.OverrideCursor = Cursors.Wait;
            Task t = Task.Factory.StartNew(() =>
            {
                C_Client.SendData(9999, CMD_Reboot);
            });
            // Blocks the UI thread until the send finishes. If SendData throws, Wait rethrows it
            // as an AggregateException and Environment.Exit is not reached.
            t.Wait();
            Environment.Exit(0);
        }

        /// <summary>
        /// Sends one registry write as a command. The text is "KeyPath;KeyName;kind;value", with
        /// kind as a number: DWord is 4 and String is 1. For example, Apply = 1 becomes the
        /// G_Key_Path text followed by ";Apply;4;1".
        /// </summary>
        private  void SetRegValue(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            string KeyPathValue = KeyPath + ";" + KeyName + ";" + ((int)Kind).ToString() + ";" + KeyValue;

            byte[] B_KeyPathValue = new byte[0];

            // The Version constructor throws when the stored "Version" text is empty or malformed,
            // so no write is sent in that case.
            Version VersionNumber = new Version(C_Registry.GetKeyValue(@"\Component\Gaming Gear", "Version"));

            if (VersionNumber <= Version.Parse("2.0.0.24"))
                B_KeyPathValue = Encoding.Unicode.GetBytes(KeyPathValue);
            else
                B_KeyPathValue = Encoding.UTF8.GetBytes(KeyPathValue);

            // The shared buffer is resized to the 3 header bytes plus the payload, e.g. 13 bytes
            // for a 10-byte payload. Array.Resize keeps bytes 0 and 1, which this method never
            // sets.
            Array.Resize<byte>(ref DataCenter.CMD_G_Key_Controller, 3 + B_KeyPathValue.Length);

            DataCenter.CMD_G_Key_Controller[2] = (byte)Command.SetRegValue;
            Array.Copy(B_KeyPathValue, 0, DataCenter.CMD_G_Key_Controller, 3, B_KeyPathValue.Length);

            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_G_Key_Controller);
        }
    }
}
