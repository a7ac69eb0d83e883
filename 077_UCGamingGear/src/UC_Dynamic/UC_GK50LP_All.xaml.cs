/*
 * A WPF user control that configures one of several keyboard models through the shared device
 * object `DataCenter._MainWindow.Device_Keyboard_GK50LP_All`. On load it initializes that object
 * and shows at most one layout panel, chosen by the device's language and the main window's
 * `KeyboardType`. It then reads the profile and firmware version and fills the profile and macro
 * combo boxes from name files under `GearPath`. Both closing and switching profile first check
 * `HookHandle.Keyboard_bSaved`; when it is false a prompt appears instead, and a profile switch is
 * reverted under the `bReturn` guard. The text-box handlers keep a separate `Border_Caret` element
 * placed over the focused box's caret.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CS_CommonAPI;

namespace UC_Dynamic
{
    public partial class UC_GK50LP_All : UserControl
    {
        /// <summary>
        /// Pairs a thread with a `Class_Keyboard_GK50LP_All.EnumComboBox` value; instances are kept
        /// in `ListData`.
        /// </summary>
        class ComboData
        {
            public Thread _HThread { get; set; }
            public Class_Keyboard_GK50LP_All.EnumComboBox ComboBox { get; set; }
        }

        List<ComboData> ListData = new List<ComboData>();

        public UC_GK50LP_All()
        {
            InitializeComponent();
        }

        /// <summary>
        /// With unsaved changes, the main window's pop message shows the `StringCheckApply` text
        /// and this control stays open. Otherwise the description grid is shown again only when its
        /// `Tag` reads "1". `Canvas_Main` is cleared, which removes this control, and `DeviceType`
        /// is set to `Error`.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            if (HookHandle.Keyboard_bSaved == false)
            {
                DataCenter._MainWindow._content.Text = this.TryFindResource("StringCheckApply") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
            }
            else
            {
                if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
                {
                    DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
                }
                DataCenter._MainWindow.Canvas_Main.Children.Clear();
                DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            }
        }

        //**********HThread**********//
        Thread Thread_Reset = null;

        /// <summary>
        /// `Init` runs before any device property is read here. `Language`, `Profile`, `Version`
        /// and `MacroNumber` are all read after it.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Init();

            // All fifteen layout panels are collapsed first, so the branches below only need to
            // make one visible.
            GK50LP_US.Visibility = Visibility.Collapsed;
            GK50LPTKL_US.Visibility = Visibility.Collapsed;
            GK71Sonic_US.Visibility = Visibility.Collapsed;
            GK50Elite_US.Visibility = Visibility.Collapsed;
            GK41_US.Visibility = Visibility.Collapsed;

            GK50LP_EU.Visibility = Visibility.Collapsed;
            GK50LPTKL_EU.Visibility = Visibility.Collapsed;
            GK71Sonic_EU.Visibility = Visibility.Collapsed;
            GK50Elite_EU.Visibility = Visibility.Collapsed;
            GK41_EU.Visibility = Visibility.Collapsed;

            GK50LP_JP.Visibility = Visibility.Collapsed;
            GK50LPTKL_JP.Visibility = Visibility.Collapsed;
            GK71Sonic_JP.Visibility = Visibility.Collapsed;
            GK50Elite_JP.Visibility = Visibility.Collapsed;
            GK41_JP.Visibility = Visibility.Collapsed;

            string _language = "";

            //********** Language and Keyboard Type **********//
            if ((DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language == Class_Keyboard_GK50LP_All.EnumLanguage.US) ||
                (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language == Class_Keyboard_GK50LP_All.EnumLanguage.KR))
            {
                switch (DataCenter._MainWindow.KeyboardType)
                {
                    case MainWindow.EnumKeyboardType.GK50_LP:
                        GK50LP_US.Visibility = Visibility.Visible;
                        // Resets the layout-language combo to its first entry. The GK71 Sonic US
                        // case has no such reset.
                        GK50LP_ComboBox_LanguageUS.SelectedIndex = 0;
                        break;
                    case MainWindow.EnumKeyboardType.GK50_LPTKL:
                        GK50LPTKL_US.Visibility = Visibility.Visible;
                        GK50LPTKL_ComboBox_LanguageUS.SelectedIndex = 0;
                        break;
                    case MainWindow.EnumKeyboardType.GK71_Sonic:
                        GK71Sonic_US.Visibility = Visibility.Visible;
                        break;
                    case MainWindow.EnumKeyboardType.GK50_Elite:
                        GK50Elite_US.Visibility = Visibility.Visible;
                        GK50Elite_ComboBox_LanguageUS.SelectedIndex = 0;
                        break;
                    case MainWindow.EnumKeyboardType.GK41:
                        // `GetGK41style` is retried while it returns 0: one call before the loop
                        // plus up to five in it, six in all. If every call returns 0, the style
                        // falls back to 1. If the third call returns 3, the loop stops there with
                        // style 3.
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK41)
                        {
                            int times = 0;
                            GK41_Type = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetGK41style();
                            while (GK41_Type == 0)
                            {
                                times++;
                                GK41_Type = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetGK41style();
                                if (times == 5) { GK41_Type = 1; break; }
                            }

                        }
                        // A `BitmapImage` only accepts `UriSource` between `BeginInit` and
                        // `EndInit`, so the file is chosen inside that bracket.
                        System.Windows.Media.Imaging.BitmapImage uriSource_gk41_us = new System.Windows.Media.Imaging.BitmapImage();
                        uriSource_gk41_us.BeginInit();
                        // Styles 1, 2 and 3 each pick their own 104-key image. Any other value,
                        // including values above 3, gets the last image.
                        if (GK41_Type == 1)
                            uriSource_gk41_us.UriSource = new Uri("Images/GK41/New/DUSK_104key_NIGHTFALL.png", UriKind.Relative);
                        else if (GK41_Type == 2)
                            uriSource_gk41_us.UriSource = new Uri("Images/GK41/New/DUSK_104key_TWILIGHT.png", UriKind.Relative);
                        else if (GK41_Type == 3)
                            uriSource_gk41_us.UriSource = new Uri("Images/GK41/New/DAWN_104key_DAYBREAK.png", UriKind.Relative);
                        else
                            uriSource_gk41_us.UriSource = new Uri("Images/GK41/New/DAWN_104key_SUNLIGHT.png", UriKind.Relative);
                        uriSource_gk41_us.EndInit();
                        // `Fill` stretches the image to the control's bounds without keeping its
                        // aspect ratio.
                        GK41_US_Base_png.Stretch = System.Windows.Media.Stretch.Fill;
                        GK41_US_Base_png.Source = uriSource_gk41_us;
                        GK41_US.Visibility = Visibility.Visible;
                        GK41_ComboBox_LanguageUS.SelectedIndex = 0;
                        break;
                }
            }
            else if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language == Class_Keyboard_GK50LP_All.EnumLanguage.EU)
            {
                switch (DataCenter._MainWindow.KeyboardType)
                {
                    case MainWindow.EnumKeyboardType.GK50_LP:
                        GK50LP_EU.Visibility = Visibility.Visible;
                        GK50LP_ComboBox_LanguageEU.SelectedIndex = 0;
                        break;
                    case MainWindow.EnumKeyboardType.GK50_LPTKL:
                        GK50LPTKL_EU.Visibility = Visibility.Visible;
                        GK50LPTKL_ComboBox_LanguageEU.SelectedIndex = 0;
                        break;
                    case MainWindow.EnumKeyboardType.GK71_Sonic:
                        GK71Sonic_EU.Visibility = Visibility.Visible;
                        GK71Sonic_ComboBox_LanguageEU.SelectedIndex = 0;
                        break;
                    case MainWindow.EnumKeyboardType.GK50_Elite:
                        GK50Elite_EU.Visibility = Visibility.Visible;
                        GK50Elite_ComboBox_LanguageEU.SelectedIndex = 0;
                        break;
                    case MainWindow.EnumKeyboardType.GK41:
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK41)
                        {
                            int times = 0;
                            GK41_Type = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetGK41style();
                            while (GK41_Type == 0)
                            {
                                times++;
                                GK41_Type = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetGK41style();
                                if (times == 5) { GK41_Type = 1; break; }
                            }
                        }
                        System.Windows.Media.Imaging.BitmapImage uriSource_gk41_eu = new System.Windows.Media.Imaging.BitmapImage();
                        uriSource_gk41_eu.BeginInit();
                        // The EU panel uses the 105-key images with the same style mapping as the
                        // US branch.
                        if (GK41_Type == 1)
                            uriSource_gk41_eu.UriSource = new Uri("Images/GK41/New/DUSK_105key_NIGHTFALL.png", UriKind.Relative);
                        else if (GK41_Type == 2)
                            uriSource_gk41_eu.UriSource = new Uri("Images/GK41/New/DUSK_105key_TWILIGHT.png", UriKind.Relative);
                        else if (GK41_Type == 3)
                            uriSource_gk41_eu.UriSource = new Uri("Images/GK41/New/DAWN_105key_DAYBREAK.png", UriKind.Relative);
                        else
                            uriSource_gk41_eu.UriSource = new Uri("Images/GK41/New/DAWN_105key_SUNLIGHT.png", UriKind.Relative);
                        uriSource_gk41_eu.EndInit();
                        GK41_EU_Base_png.Stretch = System.Windows.Media.Stretch.Fill;
                        GK41_EU_Base_png.Source = uriSource_gk41_eu;
                        GK41_EU.Visibility = Visibility.Visible;
                        GK41_ComboBox_LanguageEU.SelectedIndex = 0;
                        break;
                }
            }
            else if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language == Class_Keyboard_GK50LP_All.EnumLanguage.JP)
            {
                switch (DataCenter._MainWindow.KeyboardType)
                {
                    case MainWindow.EnumKeyboardType.GK50_LP:
                        GK50LP_JP.Visibility = Visibility.Visible;
                        break;
                    case MainWindow.EnumKeyboardType.GK50_LPTKL:
                        GK50LPTKL_JP.Visibility = Visibility.Visible;
                        break;
                    case MainWindow.EnumKeyboardType.GK71_Sonic:
                        GK71Sonic_JP.Visibility = Visibility.Visible;
                        break;
                    case MainWindow.EnumKeyboardType.GK50_Elite:
                        GK50Elite_JP.Visibility = Visibility.Visible;
                        break;
                    case MainWindow.EnumKeyboardType.GK41:
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK41)
                        {
                            int times = 0;
                            GK41_Type = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetGK41style();
                            while (GK41_Type == 0)
                            {
                                times++;
                                GK41_Type = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetGK41style();
                                if (times == 5) { GK41_Type = 1; break; }
                            }
                        }
                        System.Windows.Media.Imaging.BitmapImage uriSource_gk41_jp = new System.Windows.Media.Imaging.BitmapImage();
                        uriSource_gk41_jp.BeginInit();
                        // The JP panel uses the 108-key images. This branch sets no language-combo
                        // index.
                        if (GK41_Type == 1)
                            uriSource_gk41_jp.UriSource = new Uri("Images/GK41/New/DUSK_108key_NIGHTFALL.png", UriKind.Relative);
                        else if (GK41_Type == 2)
                            uriSource_gk41_jp.UriSource = new Uri("Images/GK41/New/DUSK_108key_TWILIGHT.png", UriKind.Relative);
                        else if (GK41_Type == 3)
                            uriSource_gk41_jp.UriSource = new Uri("Images/GK41/New/DAWN_108key_DAYBREAK.png", UriKind.Relative);
                        else
                            uriSource_gk41_jp.UriSource = new Uri("Images/GK41/New/DAWN_108key_SUNLIGHT.png", UriKind.Relative);
                        uriSource_gk41_jp.EndInit();
                        GK41_JP_Base_png.Stretch = System.Windows.Media.Stretch.Fill;
                        GK41_JP_Base_png.Source = uriSource_gk41_jp;
                        GK41_JP.Visibility = Visibility.Visible;
                        break;
                }
            }
            // These two calls come before `Profile` is used at the profile combo and before
            // `Version` is shown. The label is the `T_String_FWVersion` resource text followed
            // directly by the version. A missing resource gives null, and concatenation treats
            // that as empty.
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetProfile();
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.ReadFWVersion();
            Label_Version.Text = (this.TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Version;

            // Sets the display name for each known type. Any other type leaves the text as it is.
            switch (DataCenter._MainWindow.KeyboardType)
            {
                case MainWindow.EnumKeyboardType.GK50_LP:
                    DeviceType.Text = "VIGOR GK50 LP";
                    break;
                case MainWindow.EnumKeyboardType.GK50_LPTKL:
                    DeviceType.Text = "VIGOR GK50 LOW PROFILE TKL";
                    break;
                case MainWindow.EnumKeyboardType.GK71_Sonic:
                    DeviceType.Text = "VIGOR GK71 SONIC";
                    break;
                case MainWindow.EnumKeyboardType.GK50_Elite:
                    DeviceType.Text = "VIGOR GK50 ELITE";
                    break;
                case MainWindow.EnumKeyboardType.GK41:
                    DeviceType.Text = "VIGOR GK41";
                    break;
            }

            //**********ComboBox_Profile**********//
            string s = "";
            // Builds three profile entries from files named `GearPath + type + "\" + type +
            // "_ProfileN"` for N from 1 to 3. For GK41 and N = 2 the path is `GearPath +
            // "GK41\GK41_Profile2"`. Each file's first line is the name. A missing file or an
            // empty first line gives the `T_String_Profile_` resource plus N.
            ComboBox_Profile.Items.Clear();
            for (int i = 1; i < 4; i++)
            {
                s = "";
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Profile" + i.ToString()))
                {
                    using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Profile" + i.ToString()))
                    {
                        s = sr.ReadLine();
                        sr.Close();
                    }
                }

                if (s != "")
                    ComboBox_Profile.Items.Add(s);
                else
                    ComboBox_Profile.Items.Add((this.TryFindResource("T_String_Profile_") as string) + i.ToString());
            }
            // The device profile number is used as the combo index, so it must be 0, 1 or 2 to
            // match the three entries.
            ComboBox_Profile.SelectedIndex = (int)DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Profile;
            RadioButtonList();

            //**********ComboBox_Macro**********//
            _language = "";

            // Each profile index has its own macro-name file: `_Macro1` for index 0, `_Macro2` for
            // 1 and `_Macro3` for 2.
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro1"))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro1"))
                {
                    _language = sr.ReadLine() ?? "";
                    sr.Close();
                }
                // The file's first line is split on commas into names by slot. An empty file is
                // read as an empty line, and a line with fewer than 30 fields is padded with empty
                // names up to the 30 slots the loop below reads.
                List_MacroName_1 = PadMacroNames(_language.Split(','));
            }


            // If a macro file is missing, its array keeps its current contents, which start as
            // thirty empty names.
            _language = "";

            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro2"))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro2"))
                {
                    _language = sr.ReadLine() ?? "";
                    sr.Close();
                }
                List_MacroName_2 = PadMacroNames(_language.Split(','));
            }

            _language = "";

            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro3"))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro3"))
                {
                    _language = sr.ReadLine() ?? "";
                    sr.Close();
                }
                List_MacroName_3 = PadMacroNames(_language.Split(','));
            }

            ComboBox_Macro.Items.Clear();
            // Fills thirty macro entries from the array of the selected profile. An empty name
            // shows the `T_String_Macro_` resource with a 1-based number, so slot 4 appears as
            // that prefix plus "5".
            for (int i = 0; i < 30; i++)
            {
                if (ComboBox_Profile.SelectedIndex == 0)
                    _language = List_MacroName_1[i];
                else if (ComboBox_Profile.SelectedIndex == 1)
                    _language = List_MacroName_2[i];
                else if (ComboBox_Profile.SelectedIndex == 2)
                    _language = List_MacroName_3[i];

                if (_language != "")
                    ComboBox_Macro.Items.Add(_language);
                else
                    ComboBox_Macro.Items.Add((this.TryFindResource("T_String_Macro_") as string) + (i + 1).ToString());
            }


            // The device's current macro is selected, then all button data is requested as the
            // final step of loading.
            ComboBox_Macro.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroNumber;
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetButtonDataAll();
        }

        /// <summary>
        /// The GK41 style that picks the base image. The load code replaces it with the device's
        /// answer, or with 1 after the retries.
        /// </summary>
        private int GK41_Type = 2;

        /// <summary>
        /// Every selection or caret move in a text box repositions the caret overlay.
        /// </summary>
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// `GetRectFromCharacterIndex` gives the caret rectangle in the text box's own coordinates.
        /// When no rectangle is available it returns `Rect.Empty`, whose X and Y are infinite, and
        /// the check below then skips positioning.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if ((!double.IsInfinity(Rect_Caret.X)) && (!double.IsInfinity(Rect_Caret.Y)))
            {
                // click then show cursor
                if (GetTextBoxFocus && (Border_Caret.Visibility != System.Windows.Visibility.Visible))
                {
                    Border_Caret.Visibility = System.Windows.Visibility.Visible;
                }

                // The text box origin is mapped into the pop canvas space, and the caret offset is
                // added to it. For a box at (100, 50) with a caret rectangle at X 12, Y 2 and
                // height 24, the border becomes 16 high with margin left 112 and top 56. It is
                // trimmed by 4 pixels at top and bottom.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GK50LP_All.Canvas_PopContent);

                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        /// <summary>
        /// Set while a text box has focus. The caret border is made visible only while this is true
        /// and is hidden when focus leaves.
        /// </summary>
        bool GetTextBoxFocus = false;

        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = System.Windows.Visibility.Hidden;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Gives both controls fresh `TranslateTransform`s and slides them left together, from 0 to
        /// minus the pop window's current width. The transforms are assigned as `RenderTransform`
        /// before animating, so the animated objects are the ones being rendered. An unmeasured
        /// window has an `ActualWidth` of 0, so nothing would move.
        /// </summary>
        private void BeginAnimateContentReplacement(ContentControl _uc_profile_setting, ContentControl _pop_content)
        {
            TranslateTransform _transform1 = new TranslateTransform();
            TranslateTransform _transform2 = new TranslateTransform();

            _uc_profile_setting.RenderTransform = _transform2;
            _pop_content.RenderTransform = _transform1;

            _transform2.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(0, -DataCenter._MainWindow.grid_pop_window.ActualWidth));
            _transform1.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(0, -DataCenter._MainWindow.grid_pop_window.ActualWidth));
        }

        /// <summary>
        /// Builds a half-second `DoubleAnimation` with a `BackEase` of amplitude 0.1 in `EaseOut`
        /// mode, which overshoots the target slightly before settling. The optional `Completed`
        /// handler is attached before `Freeze`, because a frozen animation can no longer be
        /// changed.
        /// </summary>
        private AnimationTimeline CreateAnimation(double from, double to, EventHandler whenDone = null)
        {
            var easingFunction = new BackEase
            {
                Amplitude = 0.1,
                EasingMode = EasingMode.EaseOut
            };

            var seconds = new Duration(TimeSpan.FromSeconds(0.5));

            var animation = new DoubleAnimation(from, to, seconds)
            {
                EasingFunction = easingFunction
            };

            if (whenDone != null)
                animation.Completed += whenDone;

            animation.Freeze();
            return animation;
        }

        bool IsEdit = false;

        /// <summary>
        /// One name array per profile index 0, 1 and 2. The fill loops read indices 0 to 29, so
        /// each array needs at least thirty entries.
        /// </summary>
        private string[] List_MacroName_1 = { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        private string[] List_MacroName_2 = { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        private string[] List_MacroName_3 = { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

        /// <summary>
        /// For a line "A,B", `Split` yields two names, and 28 empty strings are added to make
        /// thirty. Arrays with thirty or more entries are returned unchanged, and the loops ignore
        /// anything past index 29.
        /// </summary>
        private static string[] PadMacroNames(string[] names)
        {
            return names.Length >= 30 ? names : names.Concat(Enumerable.Repeat("", 30 - names.Length)).ToArray();
        }

        /// <summary>
        /// True only while the selection handler is reverting the profile combo itself, so the
        /// nested `SelectionChanged` it triggers passes through without acting.
        /// </summary>
        private bool bReturn = false;

        /// <summary>
        /// Does nothing while the device is renaming, while a revert is in progress, or when no
        /// item is selected (index -1). With unsaved changes it prompts and restores the device's
        /// profile. Otherwise it stops macro recording, marks the profile combo as the active
        /// combo, rebuilds the macro list and applies the profile.
        /// </summary>
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((!DataCenter._MainWindow.Device_Keyboard_GK50LP_All.bRename) && (bReturn == false) && (ComboBox_Profile.SelectedIndex >= 0))
            {
                if (HookHandle.Keyboard_bSaved == false)
                {
                    DataCenter._MainWindow._content.Text = this.TryFindResource("StringCheckApply") as string;
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    bReturn = true;
                    // Setting `SelectedIndex` here raises `SelectionChanged` again. That is why
                    // `bReturn` is true around this line.
                    ComboBox_Profile.SelectedIndex = (int)DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Profile;
                    bReturn = false;
                }
                else
                {
                    CheckBox_MacroRecord.IsChecked = false;
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.ComboBox = Class_Keyboard_GK50LP_All.EnumComboBox.Profile;

                    ComboBox_Macro.Items.Clear();
                    string _language = "";

                    // Rebuilds the macro names for the newly selected profile, with the same
                    // fallback text as on load.
                    for (int i = 0; i < 30; i++)
                    {
                        if (ComboBox_Profile.SelectedIndex == 0)
                            _language = List_MacroName_1[i];
                        else if (ComboBox_Profile.SelectedIndex == 1)
                            _language = List_MacroName_2[i];
                        else if (ComboBox_Profile.SelectedIndex == 2)
                            _language = List_MacroName_3[i];

                        if (_language != "")
                            ComboBox_Macro.Items.Add(_language);
                        else
                            ComboBox_Macro.Items.Add((this.TryFindResource("T_String_Macro_") as string) + (i + 1).ToString());
                    }

                    ChangeProfile();
                }
            }
        }

        /// <summary>
        /// Skipped while `bReset` is true. Otherwise a per-type pre-sync code is sent through
        /// `SetMysticLightSync` before the new profile is stored and written. `Convert.ToByte`
        /// would throw on a negative index, which the caller's `SelectedIndex &gt;= 0` check
        /// prevents.
        /// </summary>
        private void ChangeProfile()
        {
            if (!bReset)
            {
                switch (DataCenter._MainWindow.KeyboardType)
                {
                    case MainWindow.EnumKeyboardType.GK50_LP:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0B5A");
                        break;
                    case MainWindow.EnumKeyboardType.GK50_LPTKL:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0B5C");
                        break;
                    case MainWindow.EnumKeyboardType.GK71_Sonic:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0B7A");
                        break;
                    case MainWindow.EnumKeyboardType.GK50_Elite:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0B5B");
                        break;
                    case MainWindow.EnumKeyboardType.GK41:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0B41");
                        break;

                }
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Profile = System.Convert.ToByte(ComboBox_Profile.SelectedIndex);
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.SetProfile(System.Convert.ToByte(ComboBox_Profile.SelectedIndex));

                RadioButtonList();

                // Clearing the macro selection to -1 first ensures that assigning `MacroNumber` is
                // a real change. Re-assigning the same index would raise no `SelectionChanged`.
                ComboBox_Macro.SelectedIndex = -1;
                ComboBox_Macro.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroNumber;
            }
        }

        private Boolean firstin = true;

        int importing = 0;

        /// <summary>
        /// Interval of 3000 ms. `System.Timers.Timer` raises `Elapsed` on a thread-pool thread, so
        /// any handler that touches controls must go through the dispatcher.
        /// </summary>
        private System.Timers.Timer timer = new System.Timers.Timer(3000);
        private int selectedKeyIndex = 255;
        /// <summary>
        /// Read by `ChangeProfile`. While true, profile changes are not sent to the device.
        /// </summary>
        private bool bReset = false;
    }
}
