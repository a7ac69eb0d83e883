/*
 * Sets up the keyboard settings panel for the GK70 and GK80 models and switches between their five
 * profiles. When the control loads, it queries the device for its connection, current profile and
 * firmware version. It then fills the profile list from the first line of each profile file and
 * shows the one macro tab that matches the device's layout. Next it runs the key-list and macro
 * reads, and loads each profile's macro names from the comma-separated Macro1 to Macro5 files into
 * ten twelve-slot arrays, one set per model. Changing the profile refuses to switch while
 * HookHandle.Keyboard_bSaved is false. Otherwise it refills the macro names from those arrays, and
 * ChangeProfile writes the new profile to the device, repeats the same four reads, restores the
 * macro selection and calls SetLED. The caret handlers keep Border_Caret over the focused text
 * box's caret.
 */
#pragma warning disable IDE0059 // 非必要的賦值符號 
#pragma warning disable IDE1006 // 命名樣式

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Brushes = System.Windows.Media.Brushes;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;
using TextBox = System.Windows.Controls.TextBox;

namespace UC_Gaming_Gear
{
    public partial class UC_GK7080 : UserControl
    {
        /// <summary>
        /// Set once when the control is constructed and not changed in the methods shown here.
        /// </summary>
        DateTime beginTime = DateTime.Now;

        List<ComboData> ListData = new List<ComboData>();

        /// <summary>
        /// One array per profile for the GK70: array n holds the twelve macro names of profile n,
        /// and slot i of an array is shown as macro i + 1. An empty entry means the slot falls back
        /// to the localized "Macro n" label.
        /// </summary>
        string[] List_MacroName_GK70_1 = { "", "", "", "", "", "", "", "", "", "", "", "" };
        string[] List_MacroName_GK70_2 = { "", "", "", "", "", "", "", "", "", "", "", "" };
        string[] List_MacroName_GK70_3 = { "", "", "", "", "", "", "", "", "", "", "", "" };
        string[] List_MacroName_GK70_4 = { "", "", "", "", "", "", "", "", "", "", "", "" };
        string[] List_MacroName_GK70_5 = { "", "", "", "", "", "", "", "", "", "", "", "" };

        /// <summary>
        /// The GK80 counterpart of the arrays above. Only the set that matches KeyboardType is read
        /// from file or displayed, so the other set keeps its empty defaults.
        /// </summary>
        string[] List_MacroName_GK80_1 = { "", "", "", "", "", "", "", "", "", "", "", "" };
        string[] List_MacroName_GK80_2 = { "", "", "", "", "", "", "", "", "", "", "", "" };
        string[] List_MacroName_GK80_3 = { "", "", "", "", "", "", "", "", "", "", "", "" };
        string[] List_MacroName_GK80_4 = { "", "", "", "", "", "", "", "", "", "", "", "" };
        string[] List_MacroName_GK80_5 = { "", "", "", "", "", "", "", "", "", "", "", "" };

        /// <summary>
        /// 255 means no key is selected. It is larger than every key-list length used in the
        /// highlight loops, whose largest bound is 106, so it never matches a key index.
        /// </summary>
        int selectedKeyIndex = 255;

        public UC_GK7080()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes the panel by clearing every child of the main window's content canvas, collapsing
        /// the pop-up grid and resetting the device type to Error.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {

            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
        }

        /// <summary>
        /// Runs each time the control is loaded. Because the name arrays are fields, a missing
        /// macro file leaves whatever an earlier load put into them.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Clears any key selection left from a previous load before the key lists are rebuilt.
            selectedKeyIndex = 255;

            DataCenter._MainWindow.Device_Keyboard_GK7080.IsDeviceConnect();

            Keyboard_RadioButton_Macro.IsChecked = true;

            DataCenter._MainWindow.Device_Keyboard_GK7080.GetProfile();

            DataCenter._MainWindow.Device_Keyboard_GK7080.ReadFWVersion();

            // TryFindResource returns null when the key is missing, and concatenation treats null
            // as empty, so the label then shows only the version.
            Label_Version.Text = (TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Keyboard_GK7080.Version;

            string ProfileData = string.Empty;
            ComboBox_Profile.Items.Clear();
            // Loop i from 1 to 5 matches list index i - 1 to the file suffix i. For KeyboardType
            // GK70 and i = 3, the path is GearPath + "GK70\GK70_Profile3".
            for (int i = 1; i < 6; i++)
            {
                ProfileData = string.Empty;
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType + "\\" + DataCenter._MainWindow.KeyboardType + "_" + "Profile" + i))
                {
                    using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType + "\\" + DataCenter._MainWindow.KeyboardType + "_" + "Profile" + i))
                    {
                        // Only the first line is used as the profile's display name.
                        ProfileData = sr.ReadLine();
                        sr.Close();
                    }
                }
                if (ProfileData != string.Empty)
                {
                    ComboBox_Profile.Items.Add(ProfileData);
                }
                else
                {
                    // Used when the file is missing: profile 2 then appears as the localized
                    // "Profile" text followed by " 2".
                    ComboBox_Profile.Items.Add((TryFindResource("T_String_Profile_") as string) + " " + i);
                }
            }
            // Profile is 1-based and the list is 0-based, so device profile 1 selects the first
            // entry.
            ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.Profile - 1;

            // All six macro tabs are hidden first, so exactly one stays visible after the switch
            // for a known layout and none for any other value.
            GK80_TabItem_MacroUS.Visibility = Visibility.Collapsed;
            GK80_TabItem_MacroEU.Visibility = Visibility.Collapsed;
            GK80_TabItem_MacroJP.Visibility = Visibility.Collapsed;

            GK70_TabItem_MacroUS.Visibility = Visibility.Collapsed;
            GK70_TabItem_MacroEU.Visibility = Visibility.Collapsed;
            GK70_TabItem_MacroJP.Visibility = Visibility.Collapsed;
            switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
            {
                case Class_Keyboard_GK7080.EnumLanguage.GK80_US:
                    GK80_TabItem_MacroUS.Visibility = Visibility.Visible;
                    GK80_ComboBox_LanguageUS.SelectedIndex = 0;
                    DeviceType.Text = "VIGOR GK80";
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:
                    GK80_TabItem_MacroEU.Visibility = Visibility.Visible;
                    GK80_ComboBox_LanguageEU.SelectedIndex = 0;
                    DeviceType.Text = "VIGOR GK80";
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK80_JP:
                    GK80_TabItem_MacroJP.Visibility = Visibility.Visible;
                    DeviceType.Text = "VIGOR GK80";
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_US:
                    GK70_TabItem_MacroUS.Visibility = Visibility.Visible;
                    DeviceType.Text = "VIGOR GK70";
                    GK70_ComboBox_LanguageUS.SelectedIndex = 0;
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_EU:
                    GK70_TabItem_MacroEU.Visibility = Visibility.Visible;
                    DeviceType.Text = "VIGOR GK70";
                    GK70_ComboBox_LanguageEU.SelectedIndex = 0;
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_JP:
                    GK70_TabItem_MacroJP.Visibility = Visibility.Visible;
                    DeviceType.Text = "VIGOR GK70";
                    break;
            }

            // The same four calls, in the same order, run again in ChangeProfile after a profile
            // switch.
            RadioButtonList();

            ReadAllMacroKey();

            ReadMacroKey();

            MacroEdit();

            // Reused for each file's raw line and then for each slot name in the fill loop below.
            string btype = "";

            // Each MacroN file holds profile N's macro names on one comma-separated line. When the
            // file is missing, the matching array is left unchanged.
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType + "\\" + DataCenter._MainWindow.KeyboardType + "_" + "Macro1"))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType + "\\" + DataCenter._MainWindow.KeyboardType + "_" + "Macro1"))
                {
                    btype = sr.ReadLine() ?? "";
                    sr.Close();
                }
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                {
                    // An empty file is read as an empty line, and a short list of names is
                    // padded with empty names up to the 12 slots used below.
                    List_MacroName_GK70_1 = DataCenter.PadNames(btype.Split(','), 12);
                }
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                {
                    List_MacroName_GK80_1 = DataCenter.PadNames(btype.Split(','), 12);
                }
            }
            // Cleared before each file so that a missing file leaves an empty string rather than
            // the previous file's line.
            btype = "";
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType + "\\" + DataCenter._MainWindow.KeyboardType + "_" + "Macro2"))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType + "\\" + DataCenter._MainWindow.KeyboardType + "_" + "Macro2"))
                {
                    btype = sr.ReadLine() ?? "";
                    sr.Close();
                }
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                {
                    List_MacroName_GK70_2 = DataCenter.PadNames(btype.Split(','), 12);
                }
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                {
                    List_MacroName_GK80_2 = DataCenter.PadNames(btype.Split(','), 12);
                }
            }
            btype = "";
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType + "\\" + DataCenter._MainWindow.KeyboardType + "_" + "Macro3"))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType + "\\" + DataCenter._MainWindow.KeyboardType + "_" + "Macro3"))
                {
                    btype = sr.ReadLine() ?? "";
                    sr.Close();
                }
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                {
                    List_MacroName_GK70_3 = DataCenter.PadNames(btype.Split(','), 12);
                }
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                {
                    List_MacroName_GK80_3 = DataCenter.PadNames(btype.Split(','), 12);
                }
            }
            btype = "";
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType + "\\" + DataCenter._MainWindow.KeyboardType + "_" + "Macro4"))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType + "\\" + DataCenter._MainWindow.KeyboardType + "_" + "Macro4"))
                {
                    btype = sr.ReadLine() ?? "";
                    sr.Close();
                }
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                {
                    List_MacroName_GK70_4 = DataCenter.PadNames(btype.Split(','), 12);
                }
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                {
                    List_MacroName_GK80_4 = DataCenter.PadNames(btype.Split(','), 12);
                }
            }
            btype = "";
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType + "\\" + DataCenter._MainWindow.KeyboardType + "_" + "Macro5"))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType + "\\" + DataCenter._MainWindow.KeyboardType + "_" + "Macro5"))
                {
                    btype = sr.ReadLine() ?? "";
                    sr.Close();
                }
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                {
                    List_MacroName_GK70_5 = DataCenter.PadNames(btype.Split(','), 12);
                }
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                {
                    List_MacroName_GK80_5 = DataCenter.PadNames(btype.Split(','), 12);
                }
            }
            ComboBox_Macro.Items.Clear();
            // Fills the twelve macro entries from the array of the selected profile. For example,
            // the saved line "Fire,,Reload" gives "Fire", then the fallback "Macro 2", then
            // "Reload", and fallbacks for slots 4 to 12.
            for (int i = 0; i < 12; i++)
            {
                if (ComboBox_Profile.SelectedIndex == 0)
                {
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                    {
                        btype = List_MacroName_GK70_1[i];
                    }
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                    {
                        btype = List_MacroName_GK80_1[i];
                    }
                }
                else if (ComboBox_Profile.SelectedIndex == 1)
                {
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                    {
                        btype = List_MacroName_GK70_2[i];
                    }
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                    {
                        btype = List_MacroName_GK80_2[i];
                    }

                }
                else if (ComboBox_Profile.SelectedIndex == 2)
                {
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                    {
                        btype = List_MacroName_GK70_3[i];
                    }
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                    {
                        btype = List_MacroName_GK80_3[i];
                    }

                }
                else if (ComboBox_Profile.SelectedIndex == 3)
                {
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                    {
                        btype = List_MacroName_GK70_4[i];
                    }
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                    {
                        btype = List_MacroName_GK80_4[i];
                    }

                }
                else if (ComboBox_Profile.SelectedIndex == 4)
                {
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                    {
                        btype = List_MacroName_GK70_5[i];
                    }
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                    {
                        btype = List_MacroName_GK80_5[i];
                    }

                }

                if (btype != "")
                {
                    ComboBox_Macro.Items.Add(btype);
                }
                else
                {
                    ComboBox_Macro.Items.Add((TryFindResource("T_String_Macro_") as string) + " " + (i + 1));
                }
            }
            // MacroNumber is 1-based like Profile, so device macro 1 selects entry 0.
            ComboBox_Macro.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber - 1;

        }

        /// <summary>
        /// Every caret movement in a text box that uses this handler moves the shared caret border.
        /// </summary>
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e) => ChangeCaretPos(sender as TextBox);
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // GetRectFromCharacterIndex returns an empty rect when the text box has no valid
            // layout yet. Its X and Y are infinite, so the check below skips the update instead of
            // moving the border to an infinite margin.
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if (double.IsInfinity(Rect_Caret.X) == false && double.IsInfinity(Rect_Caret.Y) == false)
            {
                // The border is shown only while a text box has focus, which the GotFocus handler
                // below records.
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                // Converts the text box's top-left corner into Canvas_PopContent coordinates, so
                // the caret rect, which is relative to the text box, can be offset into that
                // canvas.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0.0, 0.0), DataCenter._GK7080.Canvas_PopContent);
                // Shortens the border by 8 and moves it down by 4, so it is centered in the line.
                // A 24-pixel caret rect gives a 16-pixel border with 4 pixels free above and
                // below.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }
        internal void TextBox_GotFocus(object sender, RoutedEventArgs e) => GetTextBoxFocus = true;
        /// <summary>
        /// Hidden rather than collapsed, so the border keeps its place in layout until the next
        /// caret update.
        /// </summary>
        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Slides both controls left by the pop-up grid's current width over half a second, so they
        /// leave the visible area together. Each control gets a new TranslateTransform, which
        /// replaces any render transform it had.
        /// </summary>
        private void BeginAnimateContentReplacement(ContentControl _uc_profile_setting, ContentControl _pop_content)
        {
            TranslateTransform _uc_profile_setting_transform =
                new TranslateTransform();
            TranslateTransform _pop_content_transform =
                new TranslateTransform();

            _uc_profile_setting.RenderTransform = _uc_profile_setting_transform;
            _pop_content.RenderTransform = _pop_content_transform;

            // The width is read when the animation starts. A later resize of the pop-up grid does
            // not change the distance.
            _uc_profile_setting_transform.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(0, -DataCenter._MainWindow.grid_pop_window.ActualWidth, null));
            _pop_content_transform.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(0, -DataCenter._MainWindow.grid_pop_window.ActualWidth, null));

        }

        /// <summary>
        /// Builds a half-second double animation. Its BackEase with amplitude 0.1 in EaseOut mode
        /// overshoots the target slightly before settling.
        /// </summary>
        private AnimationTimeline CreateAnimation(double from, double to, EventHandler whenDone = null)
        {
            IEasingFunction ease = new BackEase { Amplitude = 0.1, EasingMode = EasingMode.EaseOut };
            Duration duration = new Duration(TimeSpan.FromSeconds(0.5));
            var anim = new DoubleAnimation(from, to, duration) { EasingFunction = ease };

            // The Completed handler has to be attached before Freeze, because a frozen animation
            // can no longer be changed.
            if (whenDone != null)
            {
                anim.Completed += whenDone;
            }

            // Freezing makes the timeline read-only, so the same object can be handed to
            // BeginAnimation without further changes.
            anim.Freeze();
            return anim;
        }
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // bReturn is set only while this method restores the old selection itself. This guard
            // makes that nested event return at once instead of starting a second switch.
            if (DataCenter._MainWindow.Device_Keyboard_GK7080.bRename || bReturn)
                return;

            // While changes are unsaved, the switch is refused. A message asks the user to apply
            // first, and the list goes back to the device's current profile, which has not
            // changed.
            if (!HookHandle.Keyboard_bSaved)
            {
                DataCenter._MainWindow._content.Text = TryFindResource("StringCheckApply") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                bReturn = true;
                // Setting SelectedIndex raises this event again. The bReturn flag around it stops
                // that nested call at the guard above.
                ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.Profile - 1;
                bReturn = false;
                return;
            }

            // Turns off macro recording before the profile changes.
            CheckBox_MacroRecord.IsChecked = false;

            DataCenter._MainWindow.Device_Keyboard_GK7080.ComboBox = Class_Keyboard_GK7080.EnumComboBox.Profile;

            // Cleared here because the loop below adds all twelve entries again.
            ComboBox_Macro.Items.Clear();

            string strName = "";

            // Fills the 12 macro slots of the newly chosen profile; a blank saved name falls back
            // to the localized "Macro n" label, so slot 0 shows "Macro 1". Arrays read from file
            // are padded to at least 12 entries.
            for (int i = 0; i < 12; i++)
            {
                if (ComboBox_Profile.SelectedIndex == 0)
                {
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                    {
                        strName = List_MacroName_GK70_1[i];
                    }
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                    {
                        strName = List_MacroName_GK80_1[i];
                    }
                }
                else if (ComboBox_Profile.SelectedIndex == 1)
                {
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                    {
                        strName = List_MacroName_GK70_2[i];
                    }
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                    {
                        strName = List_MacroName_GK80_2[i];
                    }

                }
                else if (ComboBox_Profile.SelectedIndex == 2)
                {
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                    {
                        strName = List_MacroName_GK70_3[i];
                    }
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                    {
                        strName = List_MacroName_GK80_3[i];
                    }

                }
                else if (ComboBox_Profile.SelectedIndex == 3)
                {
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                    {
                        strName = List_MacroName_GK70_4[i];
                    }
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                    {
                        strName = List_MacroName_GK80_4[i];
                    }

                }
                else if (ComboBox_Profile.SelectedIndex == 4)
                {
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                    {
                        strName = List_MacroName_GK70_5[i];
                    }
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                    {
                        strName = List_MacroName_GK80_5[i];
                    }
                }

                if (strName != "")
                {
                    ComboBox_Macro.Items.Add(strName);
                }
                else
                {
                    ComboBox_Macro.Items.Add((TryFindResource("T_String_Macro_") as string) + " " + (i + 1));
                }
            }


            // Drops the key selection before the profile changes, so no key of the old profile
            // stays highlighted.
            selectedKeyIndex = 255;

            ChangeProfile();

            // Each case walks the rectangle list of the active layout: 102, 103 or 106 keys for
            // the GK80 US, EU or JP layouts, and 85, 86 or 89 for the GK70. Keys are indexed from
            // zero.
            switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
            {
                case Class_Keyboard_GK7080.EnumLanguage.GK80_US:
                    {
                        for (int i = 0; i < 102; i++)
                        {
                            // Non-matching keys get a fully transparent fill and stroke. Only the
                            // key whose index equals selectedKeyIndex gets the translucent fill
                            // and the opaque border of the same colour. If selectedKeyIndex still
                            // holds the 255 set above, no index matches and every key is cleared.
                            if (selectedKeyIndex != i)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[selectedKeyIndex].Fill = new SolidColorBrush(Color.FromArgb(30, 62, 93, 139));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[selectedKeyIndex].Stroke = new SolidColorBrush(Color.FromRgb(62, 93, 139));
                            }
                        }

                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:
                    {
                        for (int i = 0; i < 103; i++)
                        {
                            if (selectedKeyIndex != i)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[selectedKeyIndex].Fill = new SolidColorBrush(Color.FromArgb(30, 62, 93, 139));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[selectedKeyIndex].Stroke = new SolidColorBrush(Color.FromRgb(62, 93, 139));
                            }
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK80_JP:
                    {
                        for (int i = 0; i < 106; i++)
                        {
                            if (selectedKeyIndex != i)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[selectedKeyIndex].Fill = new SolidColorBrush(Color.FromArgb(30, 62, 93, 139));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[selectedKeyIndex].Stroke = new SolidColorBrush(Color.FromRgb(62, 93, 139));
                            }
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_US:
                    {
                        for (int i = 0; i < 85; i++)
                        {
                            if (selectedKeyIndex != i)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[selectedKeyIndex].Fill = new SolidColorBrush(Color.FromArgb(30, 62, 93, 139));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[selectedKeyIndex].Stroke = new SolidColorBrush(Color.FromRgb(62, 93, 139));
                            }
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_EU:
                    {
                        for (int i = 0; i < 86; i++)
                        {
                            if (selectedKeyIndex != i)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[selectedKeyIndex].Fill = new SolidColorBrush(Color.FromArgb(30, 62, 93, 139));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[selectedKeyIndex].Stroke = new SolidColorBrush(Color.FromRgb(62, 93, 139));
                            }
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_JP:
                    {
                        for (int i = 0; i < 89; i++)
                        {
                            if (selectedKeyIndex != i)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[selectedKeyIndex].Fill = new SolidColorBrush(Color.FromArgb(30, 62, 93, 139));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[selectedKeyIndex].Stroke = new SolidColorBrush(Color.FromRgb(62, 93, 139));
                            }
                        }
                    }
                    break;
                default:
                    break;
            }


        }
        /// <summary>
        /// Writes the selected profile to the device, then rebuilds the key and macro state for it.
        /// The list selection must already show the new profile when this runs.
        /// </summary>
        private void ChangeProfile()
        {
            // The string passed to SetMysticLightSync depends on the model. No call is made for
            // any other keyboard type.
            switch (DataCenter._MainWindow.KeyboardType)
            {
                case MainWindow.EnumKeyboardType.GK70:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0B70");
                    break;
                case MainWindow.EnumKeyboardType.GK80:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0B80");
                    break;
            }
            // Converts the 0-based list index to the 1-based device profile, so index 2 becomes
            // profile 3. A negative index, which means no selection, falls back to profile 1.
            if (ComboBox_Profile.SelectedIndex >= 0 && ComboBox_Profile.SelectedIndex <= 5)
            {
                DataCenter._MainWindow.Device_Keyboard_GK7080.Profile = Convert.ToByte(ComboBox_Profile.SelectedIndex + 1);
            }
            else
            {
                DataCenter._MainWindow.Device_Keyboard_GK7080.Profile = 1;
            }
            // Sends the new profile to the device before the reads below, so they run after
            // Profile has been updated.
            DataCenter._MainWindow.Device_Keyboard_GK7080.SetProfile();

            RadioButtonList();
            ReadAllMacroKey();
            ReadMacroKey();
            MacroEdit();

            // Restores the macro selection from MacroNumber after the reload, using the same
            // 1-based to 0-based conversion as on load.
            ComboBox_Macro.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber - 1;
            DataCenter._MainWindow.Device_Keyboard_GK7080.SetLED();
        }
    }
}
