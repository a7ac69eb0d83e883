/*
 * Implements a WPF settings panel for a G key: the user picks lighting mode or shortcut mode,
 * ticks lighting-effect checkboxes, and assigns up to five program paths to shortcut slots. On
 * load, GetDataFromRegistryKey reads stored values through C_Registry and fills the controls. If
 * nothing has been stored yet, it first applies defaults and saves them. Saving never writes the
 * registry directly. SetDatatoRegistryKey hands each value to SetRegValue, which packs it into the
 * shared DataCenter.CMD_G_Key_Controller buffer and sends it through C_Client. After a save, a
 * one-shot timer re-enables the Apply button one second later.
 */
#define Debug

using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace UC_Gaming_Gear
{
    public partial class UC_G_Key
    {
        #region 列舉

        /// <summary>
        /// Stored as the DWord "G_Key_Apply". When loading, None and any unknown number take the
        /// same layout as Shortcut.
        /// </summary>
        private enum G_Key_Apply : byte
        {
            None = 0,
            MysticLight = 1,
            Shortcut = 2
        }
        /// <summary>
        /// Stored as the DWord "ShortCut_Apply". On load, a slot's radio button is checked only
        /// when its Uid string equals this number, for example "3" for MacroKey3.
        /// </summary>
        private enum ShortCut_Apply : byte
        {
            None = 0,
            MacroKey1 = 1,
            MacroKey2 = 2,
            MacroKey3 = 3,
            MacroKey4 = 4,
            MacroKey5 = 5
        }
        /// <summary>
        /// Written into byte index 2 of the outgoing packet. SetRegValue is the only command sent
        /// in this control.
        /// </summary>
        private enum Command : int
        {
            SetRegValue = 0x00,
            GetRegValue = 0x01
        }
        #endregion

        #region 變數

        public const string Project_Name = "G Key Controller";
        private const string DeviceName = "MAG Trident S 5M";
        /// <summary>
        /// Every read and write in this control goes to this subkey, apart from the lighting
        /// Version check and the encoding Version check in SetRegValue.
        /// </summary>
        public string G_Key_Path = @"\Component\Gaming Gear\G Key Controller\" + DeviceName;
        #endregion        
        #region 資料結構

        /// <summary>
        /// Sent unchanged to target 9999 by the reboot confirmation button.
        /// </summary>
        byte[] CMD_Reboot = { 0x05, 0x03, 0x01, 0x08, 0xFF, 0x00, 0x00, 0x01 };

        /// <summary>
        /// Kept as a field so the delegate lives as long as the timer that calls it.
        /// </summary>
        System.Threading.TimerCallback callback;
        System.Threading.Timer Timer_1s;
        /// <summary>
        /// Rect_Caret, Point_Caret and GetTextBoxFocus are shared between ChangeCaretPos and the
        /// focus handlers. Together they place the custom caret border over the active text box.
        /// </summary>
        System.Windows.Rect Rect_Caret;
        System.Windows.Point Point_Caret;
        bool GetTextBoxFocus;

        #endregion

        public UC_G_Key()
        {
            InitializeComponent();
            callback = new System.Threading.TimerCallback(TimerTask);
            // Both times are Infinite, so the timer is created stopped and runs only when
            // StartTimer_1S arms it.
            Timer_1s = new System.Threading.Timer(callback, null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
        }



        /// <summary>
        /// Runs on a thread-pool thread, so it marshals to the UI thread through the Dispatcher
        /// before touching the button; setting IsEnabled directly from here would throw.
        /// </summary>
        private void TimerTask(Object obj)//1S
        {
            this.Dispatcher.BeginInvoke(new Action(delegate
            {
                button_EnableData.IsEnabled = true;
            }));
        }

        private void StartTimer_1S()
        {
            // A due time of 1000 ms with an Infinite period fires once. Calling this again before
            // it fires restarts the countdown.
            Timer_1s.Change(1000, System.Threading.Timeout.Infinite);
        }


        /// <summary>
        /// Removes every child of the main window's canvas, hides the main popup grid, and marks
        /// the device type as Error.
        /// </summary>
        private void bt_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Settings load first, so the controls are filled even when the popup below covers
            // them.
            GetDataFromRegistryKey();

            // Any stored value other than 1 shows this control's own popup grid, including the
            // case where no connection was recorded.
            if (C_Registry.GetKeyIntValue(G_Key_Path, "Is_WMI_Event_Connected") != 1)
            {
                grid_pop_window.Visibility = Visibility.Visible;
            }
            else
            {
                grid_pop_window.Visibility = Visibility.Collapsed;
            }

        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // Drags whichever application window currently reports IsActive, not a window located
            // from this control's visual tree.
            Window CurrentWindow = System.Windows.Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            CurrentWindow.DragMove();//允许拖动
        }




        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Shared handler. It repositions the caret for whichever text box raised the event.
            ChangeCaretPos(sender as TextBox);
        }

        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // While layout is not ready this can return Rect.Empty, whose X and Y are positive
            // infinity. The check below then skips the update.
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);//存取游標地方        

            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                // The border is shown only while a text box holds focus. The focus handlers keep
                // GetTextBoxFocus current.
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                // The text box origin is translated into Canvas_PopContent coordinates, so the
                // margin below is expressed in that canvas's space.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._B905D.Canvas_PopContent);//轉換游標座標

                // Trims 4 px from the top and bottom of the caret rectangle. Example: a 24 px
                // caret at (10, 2) in a text box whose origin is at (100, 50) gives a 16 px border
                // with a left margin of 110 and a top margin of 56.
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
            // Hidden rather than Collapsed, so the border keeps its layout slot while invisible.
            Border_Caret.Visibility = Visibility.Hidden;
        }






        /// <summary>
        /// An empty EnableData is treated as a first run. Defaults are applied: shortcut mode, slot
        /// 1, and all ten checkboxes on. They are then saved, and Apply is reset to 0. The reset
        /// must come after SetDatatoRegistryKey, because that method ends by writing Apply as 1.
        /// Otherwise the stored checkbox states are restored. Then the mode, the five slots and the
        /// availability of lighting mode are applied in that order.
        /// </summary>
        private void GetDataFromRegistryKey()
        {

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            string EnableData = C_Registry.GetKeyValue(G_Key_Path, "EnableData");
            if (EnableData == "")
            {
                rb_Shortcut.IsChecked = true;
                rb_SelectFile1.IsChecked = true;
                // Takes the root of the system folder, for example "C:\", and appends a fixed
                // program path. Slot 1 defaults to that program when the file exists.
                string appPath = System.IO.Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"Program Files\Game Stadium\GameStadium.exe";
                if (File.Exists(appPath))
                {
                    TextBlock_FilePath1.Tag = appPath;
                }
                else
                {
                    // An empty string rather than null keeps Tag.ToString() in
                    // SetDatatoRegistryKey from failing for slot 1.
                    TextBlock_FilePath1.Tag = "";
                }

                checkBox_MysticLight_Sync_Off.IsChecked = true;
                checkBox_MysticLight_Sync_Wave.IsChecked = true;
                checkBox_MysticLight_Sync_ColorCycle.IsChecked = true;
                checkBox_MysticLight_Sync_Breath.IsChecked = true;
                checkBox_MysticLight_Sync_Steady.IsChecked = true;
                checkBox_MysticLight_Off.IsChecked = true;
                checkBox_MysticLight_Default.IsChecked = true;
                checkBox_MysticLight_Steady.IsChecked = true;
                checkBox_MysticLight_Breathing.IsChecked = true;
                checkBox_MysticLight_Rainbow.IsChecked = true;
                SetDatatoRegistryKey();
                SetRegValue(G_Key_Path, "Apply", 0, RegistryValueKind.DWord);
            }
            else
            {
                //Get IsChecked Setting
                try
                {
                    // Keys are the JSON-like strings built by GetIndexString from each checkbox's
                    // Tag, and values are the checked states. A checkbox whose key is missing
                    // keeps its XAML state. The catch leaves all checkboxes unchanged if the text
                    // cannot be deserialized.
                    Dictionary<string, bool> CheckBoxDic = serializer.Deserialize<Dictionary<string, bool>>(EnableData);
                    foreach (CheckBox c in StackPanel_EnableData_MysticLight_Sync.Children.OfType<CheckBox>())
                    {
                        if (CheckBoxDic.ContainsKey(GetIndexString((string)c.Tag)))
                        {
                            c.IsChecked = CheckBoxDic[GetIndexString((string)c.Tag)];
                        }
                    }
                    foreach (CheckBox c in StackPanel_EnableData_MysticLight.Children.OfType<CheckBox>())
                    {
                        if (CheckBoxDic.ContainsKey(GetIndexString((string)c.Tag)))
                        {
                            c.IsChecked = CheckBoxDic[GetIndexString((string)c.Tag)];
                        }
                    }

                }
                catch
                {

                }



            }


            // Enables one group and greys out the other to match the stored mode. 0, a missing
            // value or any unknown number falls to the shortcut layout.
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

            // Each slot's Tag is replaced by its stored MacroKeyPath value, including slot 1's
            // default set above.
            MacroKey_Path_Init(rb_SelectFile1, TextBlock_FilePath1, image_Icon_SelectFile1);
            MacroKey_Path_Init(rb_SelectFile2, TextBlock_FilePath2, image_Icon_SelectFile2);
            MacroKey_Path_Init(rb_SelectFile3, TextBlock_FilePath3, image_Icon_SelectFile3);
            MacroKey_Path_Init(rb_SelectFile4, TextBlock_FilePath4, image_Icon_SelectFile4);
            MacroKey_Path_Init(rb_SelectFile5, TextBlock_FilePath5, image_Icon_SelectFile5);

            // Runs after the mode switch, so it wins. An empty Version under this key unchecks and
            // disables lighting mode even when the stored mode was lighting.
            var LEDVersion = C_Registry.GetKeyValue("Component\\Mystic Light", "Version");
            if (LEDVersion == "")
            {
                rb_MysticLight.IsChecked = false;
                rb_MysticLight.IsEnabled = false;
                StackPanel_EnableData_MysticLight_Sync.IsEnabled = false;
                StackPanel_EnableData_MysticLight.IsEnabled = false;
                cv_Mystic_Light.Style = TryFindResource("Gaming_G_Key_Canvas_Disable_Style") as Style;
                rb_MysticLight.ToolTip = (TryFindResource("T_String_G_Key_InstallToolTip") as string);
            }
            else
            {
                rb_MysticLight.IsEnabled = true;
                rb_MysticLight.ToolTip = null;
            }
        }


        /// <summary>
        /// Writes the mode and notifies the SDK. It then collects the checkbox states and writes
        /// the five paths, the selected slot, the JSON of states and two comma lists. Apply is set
        /// to 1 after all other values are sent.
        /// </summary>
        private void SetDatatoRegistryKey()
        {

            string data_sync = "";
            string data = "";

            // If neither mode button is checked, G_Key_Apply is not written at all.
            if (rb_MysticLight.IsChecked == true)
            {
                SetRegValue(G_Key_Path, "G_Key_Apply", (byte)G_Key_Apply.MysticLight, RegistryValueKind.DWord);
            }
            else
            if (rb_Shortcut.IsChecked == true)
            {
                SetRegValue(G_Key_Path, "G_Key_Apply", (byte)G_Key_Apply.Shortcut, RegistryValueKind.DWord);
            }

            // Builds, for example, "G Key_MainMenu_Shortcut", or just "G Key_MainMenu" when
            // neither mode is checked.
            DataCenter._MainWindow.SendActionToSDK("G Key_MainMenu" + (rb_MysticLight.IsChecked == true ? "_MysticLight" : "") + (rb_Shortcut.IsChecked == true ? "_Shortcut" : ""));

            // Add requires every checkbox in both panels to yield a distinct key. A repeated key
            // throws ArgumentException and stops the save before any path or Apply value is sent.
            Dictionary<string, bool> CheckBoxDic = new Dictionary<string, bool>();

            foreach (CheckBox c in StackPanel_EnableData_MysticLight_Sync.Children.OfType<CheckBox>())
            {
                CheckBoxDic.Add(GetIndexString((string)c.Tag), c.IsChecked == true);
                if (c.IsChecked == true)
                {
                    // Appends the second comma field of the Tag. Example: checked Tags "1,3,0,0"
                    // and "1,5,0,0" give "3,5,", which is trimmed to "3,5" when written. A Tag
                    // with no comma throws here.
                    data_sync = data_sync + ((string)c.Tag).Split(',')[1] + ",";
                }
                
            }
            foreach (CheckBox c in StackPanel_EnableData_MysticLight.Children.OfType<CheckBox>())
            {
                CheckBoxDic.Add(GetIndexString((string)c.Tag), c.IsChecked == true);
                if (c.IsChecked == true)
                {
                    data = data + ((string)c.Tag).Split(',')[1] + ",";
                }
            }



            // Each Tag must be non-null for ToString. MacroKey_Path_Init and the delete and browse
            // handlers set them to strings.
            SetRegValue(G_Key_Path, "MacroKeyPath1", TextBlock_FilePath1.Tag.ToString(), RegistryValueKind.String);
            SetRegValue(G_Key_Path, "MacroKeyPath2", TextBlock_FilePath2.Tag.ToString(), RegistryValueKind.String);
            SetRegValue(G_Key_Path, "MacroKeyPath3", TextBlock_FilePath3.Tag.ToString(), RegistryValueKind.String);
            SetRegValue(G_Key_Path, "MacroKeyPath4", TextBlock_FilePath4.Tag.ToString(), RegistryValueKind.String);
            SetRegValue(G_Key_Path, "MacroKeyPath5", TextBlock_FilePath5.Tag.ToString(), RegistryValueKind.String);
            // The first checked slot is written. If none is checked, ShortCut_Apply keeps its
            // previous value.
            if (rb_SelectFile1.IsChecked == true)
            {
                SetRegValue(G_Key_Path, "ShortCut_Apply", (byte)ShortCut_Apply.MacroKey1, RegistryValueKind.DWord);
            }
            else
            if (rb_SelectFile2.IsChecked == true)
            {
                SetRegValue(G_Key_Path, "ShortCut_Apply", (byte)ShortCut_Apply.MacroKey2, RegistryValueKind.DWord);
            }
            else
             if (rb_SelectFile3.IsChecked == true)
            {
                SetRegValue(G_Key_Path, "ShortCut_Apply", (byte)ShortCut_Apply.MacroKey3, RegistryValueKind.DWord);
            }
            else
             if (rb_SelectFile4.IsChecked == true)
            {
                SetRegValue(G_Key_Path, "ShortCut_Apply", (byte)ShortCut_Apply.MacroKey4, RegistryValueKind.DWord);
            }
            else
             if (rb_SelectFile5.IsChecked == true)
            {
                SetRegValue(G_Key_Path, "ShortCut_Apply", (byte)ShortCut_Apply.MacroKey5, RegistryValueKind.DWord);
            }

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // Produces an object whose keys are themselves JSON text, such as
            // {"{\"Level1\":1,...}":true}. GetDataFromRegistryKey reads this form back.
            String temp = serializer.Serialize(CheckBoxDic);
            SetRegValue(G_Key_Path, "EnableData", temp, RegistryValueKind.String);
            SetRegValue(G_Key_Path, "MysticLight_Sync_IsChecked", data_sync.TrimEnd(','), RegistryValueKind.String);
            SetRegValue(G_Key_Path, "MysticLight_IsChecked", data.TrimEnd(','), RegistryValueKind.String);

            // Written last, after every other value has been sent.
            SetRegValue(G_Key_Path, "Apply", 1, RegistryValueKind.DWord);
        }


        /// <summary>
        /// The dialog opens on the Desktop, and cancelling it changes nothing. Text shows only the
        /// file name, while Tag keeps the full path that SetDatatoRegistryKey later saves. The
        /// choice is not stored until Apply.
        /// </summary>
        private void GetMacroKeyPath(RadioButton radioButton, TextBlock textBlock, Image image)
        {
            var OpenFileDialog = new Microsoft.Win32.OpenFileDialog();
            OpenFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            if (OpenFileDialog.ShowDialog() == true)
            {
                textBlock.Text = OpenFileDialog.SafeFileName;
                textBlock.Tag = OpenFileDialog.FileName;
                Get_File_Icon(textBlock, image);
                radioButton.ToolTip = null;
                textBlock.ToolTip = null;
                if (radioButton.IsChecked == true)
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
        /// The text block's Uid picks the value name, for example Uid "2" reads "MacroKeyPath2".
        /// The radio button's Uid is compared with the stored ShortCut_Apply number.
        /// </summary>
        private void MacroKey_Path_Init(RadioButton radioButton, TextBlock textBlock, Image image)
        {
            textBlock.Tag = C_Registry.GetKeyValue(G_Key_Path, "MacroKeyPath" + textBlock.Uid);


            // LastIndexOf returns -1 when there is no backslash, so +1 gives 0 and the whole
            // string is shown. Example: "C:\Tools\a.exe" shows "a.exe", and an empty path shows
            // "".
            textBlock.Text = textBlock.Tag.ToString().Substring(textBlock.Tag.ToString().LastIndexOf("\\") + 1);


            if (radioButton.Uid == C_Registry.GetKeyIntValue(G_Key_Path, "ShortCut_Apply").ToString())
            {
                radioButton.IsChecked = true;

                // A non-empty path to a missing file gets the not-found style and a tooltip. An
                // empty path goes to the else branch, where the icon lookup fails and
                // Get_File_Icon clears the image.
                if (!File.Exists(textBlock.Tag.ToString()) && textBlock.Tag.ToString() != "")
                {
                    image.Source = null;
                    radioButton.ToolTip = (TryFindResource("T_G_Key_PopMessage_Notice_Shortcut_Location") as string);
                    textBlock.ToolTip = (TryFindResource("T_G_Key_PopMessage_Notice_Shortcut_Location") as string);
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
                // Same two cases as above, but an existing or empty path gets the normal style
                // instead of the selected one.
                if (!File.Exists(textBlock.Tag.ToString()) && textBlock.Tag.ToString() != "")
                {
                    image.Source = null;
                    radioButton.ToolTip = (TryFindResource("T_G_Key_PopMessage_Notice_Shortcut_Location") as string);
                    textBlock.ToolTip = (TryFindResource("T_G_Key_PopMessage_Notice_Shortcut_Location") as string);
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
        /// Extracts the icon associated with the file named in Tag and converts it to a WPF bitmap.
        /// Any exception clears the image, whether from an empty or missing path or from a Tag that
        /// is not a string.
        /// </summary>
        private void Get_File_Icon(TextBlock textBlock, Image image)
        {
            try
            {
                var TempIcon = System.Drawing.Icon.ExtractAssociatedIcon((string)textBlock.Tag);
                image.Source = Imaging.CreateBitmapSourceFromHIcon(TempIcon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                TempIcon.Dispose();
            }
            catch
            {
                image.Source = null;
            }
        }

        /// <summary>
        /// Restyles every slot row in StackPanel_Shortcut. A missing file keeps the not-found style
        /// whatever is selected. Otherwise the row whose radio button shares the checked button's
        /// Uid gets the selected style, and the others get the normal style.
        /// </summary>
        private void rb_SelecteFile_Switch(RadioButton radioButton)
        {

            foreach (var grid in StackPanel_Shortcut.Children.OfType<Grid>())
            {
                foreach (var rb in grid.Children.OfType<RadioButton>())
                {
                    foreach (var tb in grid.Children.OfType<TextBlock>())
                    {
                        if (!File.Exists(tb.Tag.ToString()) && tb.Tag.ToString() != "")
                        {
                            tb.Style = TryFindResource("Gaming_Style_G_Key_Shortcut_FilePath_NotFound") as Style;
                        }
                        else
                        {
                            if (rb.Uid == radioButton.Uid)
                            {
                                tb.Style = TryFindResource("Gaming_Style_G_Key_Shortcut_FilePath_Selected") as Style;
                            }
                            else
                            {
                                tb.Style = TryFindResource("Gaming_Style_G_Key_Shortcut_FilePath_Nor") as Style;
                            }
                        }

                    }
                }
            }
        }

        private string GetIndexString(int level1, int level2, int level3, int level4)
        {
            // Example: (1, 2, 3, 4) gives {"Level1":1,"Level2":2,"Level3":3,"Level4":4}. The
            // template contains no other capital A to D, so only the placeholders change.
            return @"{""Level1"":A,""Level2"":B,""Level3"":C,""Level4"":D}".Replace("A", level1.ToString()).Replace("B", level2.ToString()).Replace("C", level3.ToString()).Replace("D", level4.ToString());
        }

        /// <summary>
        /// Builds the same key from a comma-separated Tag. Replacements run in order, so a part
        /// containing a capital B, C or D would also be altered by a later replacement.
        /// </summary>
        private string GetIndexString(string str)
        {
            // A null Tag maps to "". If two checkboxes have null Tags they share this key.
            if (str == null)
            {
                return "";
            }
            string TempStr = @"{""Level1"":A,""Level2"":B,""Level3"":C,""Level4"":D}";
            try
            {
                string[] IndexString = str.Split(',');
                TempStr = TempStr.Replace("A", IndexString[0].ToString());
                TempStr = TempStr.Replace("B", IndexString[1].ToString());
                TempStr = TempStr.Replace("C", IndexString[2].ToString());
                // With fewer than four parts, the exception is swallowed and the partly filled
                // template is returned. Example: "1,2" gives
                // {"Level1":1,"Level2":2,"Level3":C,"Level4":D}.
                TempStr = TempStr.Replace("D", IndexString[3].ToString());
            }
            catch
            {
            }
            return TempStr;
        }

        /// <summary>
        /// Mirrors the lighting case of the load switch. No Unchecked handler is needed, because
        /// checking the other mode runs its own Checked handler.
        /// </summary>
        private void rb_MysticLight_Checked(object sender, RoutedEventArgs e)
        {
            if (rb_MysticLight.IsChecked == true)
            {
                StackPanel_EnableData_MysticLight_Sync.IsEnabled = true;
                StackPanel_EnableData_MysticLight.IsEnabled = true;
                cv_Mystic_Light.Style = TryFindResource("Gaming_G_Key_Canvas_Enable_Style") as Style;
                StackPanel_Shortcut.IsEnabled = false;
                cv_Shortcut.Style = TryFindResource("Gaming_G_Key_Canvas_Disable_Style") as Style;
            }
        }

        /// <summary>
        /// Mirrors the shortcut case of the load switch: the lighting groups are disabled and the
        /// shortcut slots enabled.
        /// </summary>
        private void rb_Shortcut_Checked(object sender, RoutedEventArgs e)
        {
            if (rb_Shortcut.IsChecked == true)
            {
                StackPanel_EnableData_MysticLight_Sync.IsEnabled = false;
                StackPanel_EnableData_MysticLight.IsEnabled = false;
                cv_Mystic_Light.Style = TryFindResource("Gaming_G_Key_Canvas_Disable_Style") as Style;
                StackPanel_Shortcut.IsEnabled = true;
                cv_Shortcut.Style = TryFindResource("Gaming_G_Key_Canvas_Enable_Style") as Style;
            }
        }

        /// <summary>
        /// Each slot handler passes its own radio button so rb_SelecteFile_Switch can match it by
        /// Uid.
        /// </summary>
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

        /// <summary>
        /// Each browse button hands its slot's radio button, text block and icon to
        /// GetMacroKeyPath.
        /// </summary>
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
        /// Clearing slot 1 restores the default program path when that file exists, matching the
        /// first-run default. Otherwise the slot is emptied.
        /// </summary>
        private void Button_DeletePath1_Click(object sender, RoutedEventArgs e)
        {
            string appPath = System.IO.Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"Program Files\Game Stadium\GameStadium.exe";
            if (File.Exists(appPath))
            {
                TextBlock_FilePath1.Tag = appPath;
                TextBlock_FilePath1.Text = appPath.Substring(appPath.LastIndexOf("\\") + 1);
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

        /// <summary>
        /// Slots 2 to 5 are emptied. The change is stored only on the next Apply.
        /// </summary>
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

        /// <summary>
        /// The button stays disabled for one second after a save, which blocks repeat clicks. The
        /// timer callback re-enables it.
        /// </summary>
        private void button_EnableData_Click(object sender, RoutedEventArgs e)
        {
            button_EnableData.IsEnabled = false;

            SetDatatoRegistryKey();
            StartTimer_1S();
        }

        private void bt_G_Key_Message_Yes_Click(object sender, RoutedEventArgs e)
        {
            // The wait cursor is never reset, because the process exits right after the send.
            Mouse.OverrideCursor = Cursors.Wait;
            // Wait blocks the UI thread until SendData returns, so the reboot command goes out
            // before Exit ends the process.
            Task.Factory.StartNew(() =>
            {
                C_Client.SendData(9999, CMD_Reboot);
            }).Wait();
            Environment.Exit(0);
        }

        /// <summary>
        /// Packs one value as "KeyPath;KeyName;Kind;Value". Example: writing Apply as a DWord gives
        /// "&lt;G_Key_Path&gt;;Apply;4;1", since DWord is 4 and String is 1. A null value leaves
        /// the string ending in ";".
        /// </summary>
        private void SetRegValue(string KeyPath, string KeyName, object KeyValue, Microsoft.Win32.RegistryValueKind Kind)
        {
            string str;

            str = KeyPath + ";" + KeyName + ";" + (int)Kind + ";" + (KeyValue == null ? null : KeyValue.ToString());
            Byte[] TempBytes = new byte[0];
            // The encoding depends on the stored component version: UTF-16 at or below the
            // threshold, UTF-8 above it. An empty or malformed version string makes the Version
            // constructor throw, so nothing is sent.
            if (new Version(C_Registry.GetKeyValue(@"\Component\Gaming Gear", "Version")) <= Version.Parse("2.0.0.24"))
            {
                TempBytes = System.Text.Encoding.Unicode.GetBytes(str);
            }
            else
            {
                TempBytes = System.Text.Encoding.UTF8.GetBytes(str);
            }
            
            // Resizes the shared static buffer, keeping its existing leading bytes. Byte 2 holds
            // the command and the payload starts at 3. Example: a 10-byte payload gives 13 bytes.
            // Each call overwrites the previous contents.
            Array.Resize(ref DataCenter.CMD_G_Key_Controller, 3 + TempBytes.Length);

            DataCenter.CMD_G_Key_Controller[2] = (byte)Command.SetRegValue;
            Array.Copy(TempBytes, 0, DataCenter.CMD_G_Key_Controller, 3, TempBytes.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_G_Key_Controller);
        }
    }
}
