/*
 * Code-behind for a pop-up user control that edits keyboard profiles and macros for two keyboard
 * types, working through the device object at DataCenter._MainWindow.Device_Keyboard_GK7080. On
 * load it asks the device for its connection, active profile and firmware version. It then fills
 * the profile combo box from per-profile files under GearPath, shows the one key-layout tab that
 * matches the device's language, and reads the macro names of all five profiles into twelve-slot
 * arrays. Changing the profile refills the macro combo box from those arrays, sends the new
 * profile to the device and runs the same key and macro refresh sequence that loading runs. Focus
 * and selection handlers move a separate caret border over the focused text box, and the close
 * button empties the main window's canvas and resets its device type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GK7080.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GK7080 : UserControl
    {
        /// <summary>
        /// Set to the moment this control instance is constructed.
        /// </summary>
        private DateTime beginTime = DateTime.Now;

        private List<ComboData> ListData = new List<ComboData>();

        /// <summary>
        /// True only while ComboBox_Profile_SelectionChanged is reverting the selection itself.
        /// </summary>
        private bool bReturn = false;

        /// <summary>
        /// Macro names of profiles 1 to 5 for the GK70 type, one array per profile. Index i names
        /// macro i + 1, and an empty entry makes the macro combo box show a localized default name
        /// instead.
        /// </summary>
        private string[] List_MacroName_GK70_1 = { "", "", "", "", "", "", "", "", "", "", "", "" };
        private string[] List_MacroName_GK70_2 = { "", "", "", "", "", "", "", "", "", "", "", "" };
        private string[] List_MacroName_GK70_3 = { "", "", "", "", "", "", "", "", "", "", "", "" };
        private string[] List_MacroName_GK70_4 = { "", "", "", "", "", "", "", "", "", "", "", "" };
        private string[] List_MacroName_GK70_5 = { "", "", "", "", "", "", "", "", "", "", "", "" };

        /// <summary>
        /// Same layout for the GK80 type. Only the arrays that match
        /// DataCenter._MainWindow.KeyboardType are filled or read.
        /// </summary>
        private string[] List_MacroName_GK80_1 = { "", "", "", "", "", "", "", "", "", "", "", "" };
        private string[] List_MacroName_GK80_2 = { "", "", "", "", "", "", "", "", "", "", "", "" };
        private string[] List_MacroName_GK80_3 = { "", "", "", "", "", "", "", "", "", "", "", "" };
        private string[] List_MacroName_GK80_4 = { "", "", "", "", "", "", "", "", "", "", "", "" };
        private string[] List_MacroName_GK80_5 = { "", "", "", "", "", "", "", "", "", "", "", "" };

        /// <summary>
        /// Returns an array with at least twelve entries, so the twelve-step loops that index these
        /// arrays stay in range. A shorter array is resized, which keeps its entries. The new tail
        /// slots are set to empty strings because Array.Resize leaves them null, and null would
        /// fail the empty-string checks the callers make. Example: the line "A,B" splits into 2
        /// names and comes back as A, B and ten empty strings. A longer array is returned as is,
        /// and the callers never read past index 11.
        /// </summary>
        private static string[] PadMacroNames(string[] names)
        {
            int n = names.Length;
            if (n < 12)
            {
                Array.Resize(ref names, 12);
                for (int i = n; i < 12; i++) names[i] = "";
            }
            return names;
        }

        /// <summary>
        /// True from a text box's GotFocus until its LostFocus. ChangeCaretPos reveals Border_Caret
        /// only while this is set.
        /// </summary>
        private bool GetTextBoxFocus = false;
        /// <summary>
        /// Index of the highlighted key in the active layout's key list. 255 is larger than every
        /// layout's key count used here (106 at most), so it matches no key and means nothing is
        /// selected.
        /// </summary>
        private int selectedKeyIndex = 255;
        private System.Threading.Thread Thread_Reset = null;

        public UC_GK7080()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes the pop-up. The main window's description grid is shown again only when its Tag
        /// reads "1", and that Tag must be non-null because ToString is called on it directly. Then
        /// the canvas hosting this control is emptied, the pop-up grid is collapsed and DeviceType
        /// is set to Error.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
            {
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
            }

            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Clears the key selection so that no key starts out highlighted.
            selectedKeyIndex = 255;
            DataCenter._MainWindow.Device_Keyboard_GK7080.IsDeviceConnect();

            Keyboard_RadioButton_Macro.IsChecked = true;
            // Profile and Version, used below to fill the combo box and the label, come from these
            // two calls, so they must run first.
            DataCenter._MainWindow.Device_Keyboard_GK7080.GetProfile();
            DataCenter._MainWindow.Device_Keyboard_GK7080.ReadFWVersion();
            // If the resource is not found, the as cast yields null and the label shows only the
            // version.
            Label_Version.Text = (this.TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Keyboard_GK7080.Version;

            string ReadString = "";
            ComboBox_Profile.Items.Clear();
            // Profile files are named <type>\<type>_Profile<i> under GearPath, and only their
            // first line, the profile's name, is read. i runs from 1 to 5, so the combo box always
            // ends up with five items whose index is the profile number minus one.
            for (int i = 1; i < 6; i++)
            {
                ReadString = "";
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Profile" + i.ToString()))
                {
                    using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Profile" + i.ToString()))
                    {
                        ReadString = sr.ReadLine();
                        sr.Close();
                    }
                }

                // A missing file leaves ReadString empty, so the item becomes the localized
                // default text followed by the number, for example the resource text plus "3" for
                // profile 3.
                if (ReadString != "") ComboBox_Profile.Items.Add(ReadString);
                else ComboBox_Profile.Items.Add((this.TryFindResource("T_String_Profile_") as string) + i.ToString());

            }
            // Device profiles are 1-based and combo indices are 0-based, so a Profile of 3 selects
            // the third item. This assignment can raise ComboBox_Profile_SelectionChanged before
            // the macro name files below are read. The macro combo box is filled again at the end
            // of this method.
            ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.Profile - 1;

            // All six layout tabs are collapsed first so that only the one chosen by the language
            // switch ends up visible. A language the switch does not list leaves all of them
            // hidden.
            GK80_TabItem_MacroUS.Visibility = Visibility.Collapsed;
            GK80_TabItem_MacroEU.Visibility = Visibility.Collapsed;
            GK80_TabItem_MacroJP.Visibility = Visibility.Collapsed;
            GK70_TabItem_MacroUS.Visibility = Visibility.Collapsed;
            GK70_TabItem_MacroEU.Visibility = Visibility.Collapsed;
            GK70_TabItem_MacroJP.Visibility = Visibility.Collapsed;

            // Each language value carries both the keyboard type and the layout. The US and EU
            // cases also reset their language combo box to the first entry; the JP cases do not.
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

            // ChangeProfile repeats this same sequence of four calls after a profile switch, so
            // both places should keep the same order.
            RadioButtonList();
            ReadAllMacroKey();
            ReadMacroKey(); // 0509 fix auto change percent issue
            MacroEdit();

            // Each "<type>_Macro<n>" file holds the macro names of profile n on its first line,
            // separated by commas. When the file is missing, the twelve default empty names stay
            // in place; an empty file or a shorter list is padded with empty names to twelve.
            ReadString = "";
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro1"))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro1"))
                {
                    // ReadLine returns null for an empty file. The ?? turns that into "", which
                    // Split turns into a single empty name that is then padded to twelve.
                    ReadString = sr.ReadLine() ?? "";
                    sr.Close();
                }

                // The two type checks are separate ifs. When KeyboardType is neither type, the
                // line is read but stored nowhere and the default empty names stay.
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                    List_MacroName_GK70_1 = PadMacroNames(ReadString.Split(','));
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                    List_MacroName_GK80_1 = PadMacroNames(ReadString.Split(','));
            }

            ReadString = "";
            // Same read for profile 2, and the blocks below do the same for profiles 3 to 5.
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro2"))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro2"))
                {
                    ReadString = sr.ReadLine() ?? "";
                    sr.Close();
                }

                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                    List_MacroName_GK70_2 = PadMacroNames(ReadString.Split(','));
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                    List_MacroName_GK80_2 = PadMacroNames(ReadString.Split(','));
            }

            ReadString = "";
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro3"))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro3"))
                {
                    ReadString = sr.ReadLine() ?? "";
                    sr.Close();
                }

                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                    List_MacroName_GK70_3 = PadMacroNames(ReadString.Split(','));
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                    List_MacroName_GK80_3 = PadMacroNames(ReadString.Split(','));
            }

            ReadString = "";
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro4"))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro4"))
                {
                    ReadString = sr.ReadLine() ?? "";
                    sr.Close();
                }

                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                    List_MacroName_GK70_4 = PadMacroNames(ReadString.Split(','));
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                    List_MacroName_GK80_4 = PadMacroNames(ReadString.Split(','));
            }

            ReadString = "";
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro5"))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro5"))
                {
                    ReadString = sr.ReadLine() ?? "";
                    sr.Close();
                }

                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                    List_MacroName_GK70_5 = PadMacroNames(ReadString.Split(','));
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                    List_MacroName_GK80_5 = PadMacroNames(ReadString.Split(','));
            }


            // Builds the twelve macro entries for the selected profile from the arrays just
            // loaded, using the same lookup as ComboBox_Profile_SelectionChanged.
            ComboBox_Macro.Items.Clear();
            for (int i = 0; i < 12; i++)
            {
                if (ComboBox_Profile.SelectedIndex == 0)
                {
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                        ReadString = List_MacroName_GK70_1[i];
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                        ReadString = List_MacroName_GK80_1[i];
                }
                else if (ComboBox_Profile.SelectedIndex == 1)
                {
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                        ReadString = List_MacroName_GK70_2[i];
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                        ReadString = List_MacroName_GK80_2[i];
                }
                else if (ComboBox_Profile.SelectedIndex == 2)
                {
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                        ReadString = List_MacroName_GK70_3[i];
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                        ReadString = List_MacroName_GK80_3[i];
                }
                else if (ComboBox_Profile.SelectedIndex == 3)
                {
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                        ReadString = List_MacroName_GK70_4[i];
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                        ReadString = List_MacroName_GK80_4[i];
                }
                else if (ComboBox_Profile.SelectedIndex == 4)
                {
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                        ReadString = List_MacroName_GK70_5[i];
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                        ReadString = List_MacroName_GK80_5[i];
                }

                // Example: an empty name at i = 2 is shown as the T_String_Macro_ text followed by
                // "3".
                if (ReadString != "") ComboBox_Macro.Items.Add(ReadString);
                else ComboBox_Macro.Items.Add((this.TryFindResource("T_String_Macro_") as string) + (i + 1).ToString());

            }
            // MacroNumber is 1-based like Profile, so a value of 1 selects the first of the twelve
            // entries.
            ComboBox_Macro.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber - 1;
        }

        /// <summary>
        /// Redraws the caret whenever a text box's caret or selection moves. The sender must be a
        /// TextBox; otherwise the as cast passes null on.
        /// </summary>
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Places Border_Caret over the caret of the given text box, in the coordinates of
        /// DataCenter._GK7080.Canvas_PopContent. GetRectFromCharacterIndex gives a rect relative to
        /// the text box, so the box's own origin, translated into the canvas, is added to it.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {

            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);

            // When no layout is available for the character, GetRectFromCharacterIndex returns
            // Rect.Empty, whose coordinates are infinite. In that case the border keeps its old
            // size and position.
            if (!Double.IsInfinity(Rect_Caret.X) && (!Double.IsInfinity(Rect_Caret.Y)))
            {
                // The border is revealed only while a text box has focus, so a selection change
                // after LostFocus does not bring it back.
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                Point_Caret = TextBoxBuffer.TranslatePoint(new System.Windows.Point(0, 0), DataCenter._GK7080.Canvas_PopContent);
                // The bar is 8 shorter than the character rect and starts 4 below its top, which
                // trims 4 from the top and 4 from the bottom.
                Border_Caret.Height = Rect_Caret.Height - 8;

                // Example: a 24-high character rect at Y 10 inside a box whose origin is at Y 100
                // gives a bar 16 high with a top margin of 114.
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // GotFocus only sets the flag. The bar appears at the next selection change, when
            // ChangeCaretPos runs.
            GetTextBoxFocus = true;
        }

        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            // The bar is hidden as soon as focus leaves, without waiting for a selection event.
            Border_Caret.Visibility = Visibility.Hidden;
        }


        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Gives each control a new TranslateTransform and animates both X values from 0 to minus
        /// the pop-up grid's current width. Both controls slide left by one pop-up width over half
        /// a second. The width is read at the time of the call, so if ActualWidth is still 0 before
        /// layout, nothing moves.
        /// </summary>
        private void BeginAnimateContentReplacement(ContentControl _uc_profile_setting, ContentControl _pop_content)
        {
            var translateTransformInLeft = new TranslateTransform();
            var translateTransformOutLeft = new TranslateTransform();
            _uc_profile_setting.RenderTransform = translateTransformOutLeft;
            _pop_content.RenderTransform = translateTransformInLeft;


            translateTransformOutLeft.BeginAnimation(
                TranslateTransform.XProperty,
                CreateAnimation(
                0,
                -DataCenter._MainWindow.grid_pop_window.ActualWidth
            ));

            translateTransformInLeft.BeginAnimation(
                TranslateTransform.XProperty,
                CreateAnimation(
                0,
                -DataCenter._MainWindow.grid_pop_window.ActualWidth
            ));

        }

        /// <summary>
        /// Builds a half-second DoubleAnimation from from to to, eased by an ease-out BackEase with
        /// amplitude 0.1, so it slightly overshoots the target before it settles. The optional
        /// whenDone handler is attached before Freeze, because after Freeze the timeline is
        /// read-only.
        /// </summary>
        private AnimationTimeline CreateAnimation(double from, double to, EventHandler whenDone = null)
        {
            var ease = new BackEase
            {
                Amplitude = 0.1,
                EasingMode = EasingMode.EaseOut
            };
            var duration = new Duration(TimeSpan.FromSeconds(0.5));
            var animation = new DoubleAnimation(from, to, duration) { EasingFunction = ease };

            if (whenDone != null)
                animation.Completed += whenDone;

            animation.Freeze();
            return animation;
        }

        /// <summary>
        /// Runs on every change of the profile selection, including changes this class makes in
        /// code. If HookHandle.Keyboard_bSaved is false, a prompt asking the user to apply is shown
        /// and the selection snaps back to the device's current profile. Otherwise the macro combo
        /// box is refilled for the new profile, ChangeProfile sends the profile to the device, and
        /// every key in the active layout is redrawn unhighlighted.
        /// </summary>
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DataCenter._MainWindow.Device_Keyboard_GK7080.bRename || bReturn) return; // 防止在修改macro key名稱的時候來回設定幾次, 故多加判斷條件
            if (!HookHandle.Keyboard_bSaved)

            {
                DataCenter._MainWindow._content.Text = this.TryFindResource("StringCheckApply") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                // Setting SelectedIndex here raises this handler again. With bReturn set, that
                // nested call returns at the first check instead of showing the prompt a second
                // time.
                bReturn = true;
                ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.Profile - 1;
                bReturn = false;
            }
            else
            {
                // Macro recording is switched off before the profile changes.
                CheckBox_MacroRecord.IsChecked = false;
                // Marks the profile combo box as the source of this change on the device object.
                DataCenter._MainWindow.Device_Keyboard_GK7080.ComboBox = Class_Keyboard_GK7080.EnumComboBox.Profile;

                ComboBox_Macro.Items.Clear();
                string str = "";
                // Same profile-and-type lookup as in UserControl_Loaded. A name that is empty
                // falls back to the localized "macro n" text.
                for (int i = 0; i < 12; i++)
                {
                    if (ComboBox_Profile.SelectedIndex == 0)
                    {
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                            str = List_MacroName_GK70_1[i];
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                            str = List_MacroName_GK80_1[i];
                    }
                    else if (ComboBox_Profile.SelectedIndex == 1)
                    {
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                            str = List_MacroName_GK70_2[i];
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                            str = List_MacroName_GK80_2[i];
                    }
                    else if (ComboBox_Profile.SelectedIndex == 2)
                    {
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                            str = List_MacroName_GK70_3[i];
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                            str = List_MacroName_GK80_3[i];
                    }
                    else if (ComboBox_Profile.SelectedIndex == 3)
                    {
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                            str = List_MacroName_GK70_4[i];
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                            str = List_MacroName_GK80_4[i];
                    }
                    else if (ComboBox_Profile.SelectedIndex == 4)
                    {
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK70)
                            str = List_MacroName_GK70_5[i];
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK80)
                            str = List_MacroName_GK80_5[i];
                    }

                    if (str != "") ComboBox_Macro.Items.Add(str);
                    else ComboBox_Macro.Items.Add((this.TryFindResource("T_String_Macro_") as string) + (i + 1).ToString());
                }
                // With 255 no loop index below can match, so every key in the active layout
                // receives transparent brushes.
                selectedKeyIndex = 255;

                // The highlights are reset after ChangeProfile, so they overwrite whatever the
                // refresh calls inside it leave on the keys.
                ChangeProfile();
                // The loop bounds are the key counts of each layout: 102, 103 and 106 for the GK80
                // lists and 85, 86 and 89 for the GK70 lists, in US, EU and JP order. Each bound
                // must not exceed the length of its list.
                switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
                {
                    case Class_Keyboard_GK7080.EnumLanguage.GK80_US:
                        for (int i = 0; i < 102; i++)
                        {
                            // Only the key whose index equals selectedKeyIndex gets the translucent fill and
                            // solid blue outline. Every other key gets fully transparent brushes,
                            // which hides its highlight.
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
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:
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
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK80_JP:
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
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK70_US:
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
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK70_EU:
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
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK70_JP:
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
                        break;
                }
            }
        }

        /// <summary>
        /// Applies the selected profile to the device and reloads everything that depends on it.
        /// First the main window's sync call is sent with DataCenter.CMD_SetLED_PreSync and a
        /// type-specific argument. Then Profile is set from the selection and written with
        /// SetProfile, the same refresh sequence as loading runs, the macro selection is restored,
        /// and SetLED comes last.
        /// </summary>
        private void ChangeProfile()
        {
            switch (DataCenter._MainWindow.KeyboardType)
            {
                case MainWindow.EnumKeyboardType.GK70:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0B70");
                    break;
                case MainWindow.EnumKeyboardType.GK80:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0B80");
                    break;
            }

            // A negative index, as after the items are cleared, falls back to profile 1. Otherwise
            // the index is converted 1-based, so index 2 becomes profile 3.
            if (ComboBox_Profile.SelectedIndex >= 0 && ComboBox_Profile.SelectedIndex <= 5) DataCenter._MainWindow.Device_Keyboard_GK7080.Profile = Convert.ToByte(ComboBox_Profile.SelectedIndex + 1);
            else DataCenter._MainWindow.Device_Keyboard_GK7080.Profile = 1;

            DataCenter._MainWindow.Device_Keyboard_GK7080.SetProfile();


            RadioButtonList();
            ReadAllMacroKey();
            ReadMacroKey();
            MacroEdit();

            // The macro selection is taken from the device object's 1-based MacroNumber after the
            // refresh calls above have run.
            ComboBox_Macro.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber - 1;

            // The LED state is written to the device last, after the profile and macro state are
            // set.
            DataCenter._MainWindow.Device_Keyboard_GK7080.SetLED();



        }


    }
}
