/*
 * Shows and edits a boost setting stored in DataCenter.SM_CC_Engine.GAME_BOOST_Item[0], where the
 * Section value picks the layout: a two-position on/off dial (1), an eight-position dial with a
 * software/hardware mode check box (8), or CPU and XMP check boxes (2–7 and multiples of 16 up to
 * 176). UserControl_Loaded builds that layout once. On every load it copies the stored status and
 * position into FirstMode and FirstSelectSection and sets the controls, raising the DataCenter
 * suppression flags so the click handlers ignore these programmatic changes. User clicks then
 * update SW_Mode and SelectSection. OC_Back restores the loaded values and slides the panels back,
 * Button_Apply_Click queues a reboot when something changed, and Apply_GameBoost_Setting turns
 * SelectSection into a "SetGameBoost;N" text command sent through C_Client.
 */
using CS_CommonAPI;
using CS_CommonAPI.Manager;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_CC_GameBoost.xaml 的互動邏輯
    /// </summary>
    public partial class UC_CC_GameBoost : UserControl
    {
        #region Default ------------------------------
        #region Variable
        /// <summary>
        /// Status read from GAME_BOOST_Item[0] on each load, where 0 means software mode. It stays
        /// -1 until the first load, so OC_Back called before then treats it like any non-zero
        /// status.
        /// </summary>
        internal int FirstMode = -1;
        /// <summary>
        /// Section count copied from GAME_BOOST_Item[0]. It stays 0 until the first load, and
        /// UserControl_Loaded takes 0 as its cue to build the controls, so the layout is normally
        /// built once per instance.
        /// </summary>
        int TotalSection;
        /// <summary>
        /// Dial radio buttons: two for Section 1, eight for Section 8, and an empty list for the
        /// other sections. Index i stands for section i, and each Tag holds that button's dial
        /// angle in degrees.
        /// </summary>
        List<RadioButton> List_SelectButton;
        /// <summary>
        /// Name, colon and value lists run in parallel with one entry per information row. Every
        /// row adds one block to each list, so they keep the same length, and
        /// UserControl_LayoutUpdated indexes all three with the same i.
        /// </summary>
        List<TextBlock> List_ItemName;
        List<TextBlock> List_ItemSemicolon;
        List<TextBlock> List_ItemValue;
        /// <summary>
        /// A single RotateTransform is reused for the dial image GameBoost_Angle. Changing its
        /// Angle turns the dial, and several methods reassign it as the RenderTransform.
        /// </summary>
        RotateTransform Rotate = new RotateTransform();
        //===========================================
        internal bool SW_Mode;
        /// <summary>
        /// Position as loaded: SW_Position in software mode and HW_Position otherwise. OC_Back
        /// restores SelectSection from it, and Button_Apply_Click compares the current choice
        /// against it.
        /// </summary>
        internal int FirstSelectSection;
        /// <summary>
        /// Position the user has chosen, and its meaning depends on TotalSection. It is a dial
        /// index for 1 and 8, a 0–5 code for 2–7, and (xmp &lt;&lt; 1) + cpu for the multiples of
        /// 16.
        /// </summary>
        internal int SelectSection;
        #endregion
        #region Array
        /// <summary>
        /// Margins of the eight dial buttons, with index 0 at the top and the rest going clockwise
        /// in screen coordinates. This matches the Tag of i * 45 degrees, so button i sits where
        /// the dial points once rotated.
        /// </summary>
        Thickness[] Array_SW_Thickness = { 
            new Thickness(650, 373, 0, 0),
            new Thickness(863, 463, 0, 0),
            new Thickness(955, 667, 0, 0),
            new Thickness(863, 870, 0, 0),
            new Thickness(650, 955, 0, 0),
            new Thickness(457, 870, 0, 0),
            new Thickness(370, 667, 0, 0),
            new Thickness(457, 463, 0, 0)
        };
        /// <summary>
        /// Margins of the two on/off buttons: index 0 near the bottom, matching its Tag of 180, and
        /// index 1 near the top, matching its Tag of 0.
        /// </summary>
        Thickness[] Array_OnOff_Thickness = {
            new Thickness(655, 965, 0, 0),
            new Thickness(655, 383, 0, 0)
        };
        /// <summary>
        /// Margins for the GameBoost_Path_HW marker, indexed by HW_Position. They form a smaller
        /// ring in the same clockwise order as Array_SW_Thickness.
        /// </summary>
        Thickness[] Array_HW_Thickness = { 
            new Thickness(692, 600, 0, 0),
            new Thickness(761, 625, 0, 0),
            new Thickness(790, 695, 0, 0),
            new Thickness(761, 765, 0, 0),
            new Thickness(692, 795, 0, 0),
            new Thickness(623, 765, 0, 0),
            new Thickness(594, 695, 0, 0),
            new Thickness(623, 625, 0, 0)
        };
        #endregion
        #region Readonly
        #endregion
        #region const
        #endregion
        #endregion
        #region Variable Part ------------------------
        /// <summary>
        /// Scratch references reused while controls are created in loops. Each new control goes
        /// straight into its list and onto the page, so these fields only ever hold the last
        /// control made.
        /// </summary>
        RadioButton RadioButtonBuffer;
        TextBlock LabelBuffer;
        TextBlock TextBlockBuffer;
        #endregion
        #region Construct Part -----------------------
        /// <summary>
        /// Only loads the XAML; every dynamic control is created later in UserControl_Loaded.
        /// </summary>
        public UC_CC_GameBoost()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closing discards edits: OC_Back restores the loaded values before the settings grid is
        /// hidden and the current feature is set back to Main.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            //回復原值
            OC_Back();

            //隱藏設定頁
            DataCenter.User_Scenario.Grid_UC_Profile_Setting.Visibility = Visibility.Hidden;
            DataCenter._CC_CurFeatures = EnumFeatures.Main;

            BeginAnimateContentReplacement_BackToOriginal(
                        DataCenter.User_Scenario.Canvas_PopMain,
                        DataCenter.User_Scenario.Canvas_ChildContent);
        }

        /// <summary>
        /// Gives each of the two content controls a new TranslateTransform and slides both from one
        /// Canvas_PopContent width to the left back to x = 0. For example, with an ActualWidth of
        /// 1920 both start at -1920 and end at 0.
        /// </summary>
        private void BeginAnimateContentReplacement_BackToOriginal(ContentControl _uc_profile_setting, ContentControl _pop_content)
        {
            var tt = new TranslateTransform();
            var tt2 = new TranslateTransform();
            _uc_profile_setting.RenderTransform = tt2;
            _pop_content.RenderTransform = tt;
            tt2.BeginAnimation(TranslateTransform.XProperty,
                CreateAnimation(-DataCenter.User_Scenario.Canvas_PopContent.ActualWidth, 0, null));
            tt.BeginAnimation(TranslateTransform.XProperty,
                CreateAnimation(-DataCenter.User_Scenario.Canvas_PopContent.ActualWidth, 0, null));
        }

        /// <summary>
        /// Builds a 0.5 s DoubleAnimation from 'from' to 'to' with a BackEase of amplitude 0.1 in
        /// EaseOut mode, so the value runs slightly past 'to' before settling. The optional
        /// Completed handler is attached before Freeze, since a frozen timeline can no longer be
        /// changed.
        /// </summary>
        private AnimationTimeline CreateAnimation(double from, double to, EventHandler whenDone = null)
        {
            var ease = new BackEase { Amplitude = 0.1, EasingMode = EasingMode.EaseOut };
            var timing = new Duration(TimeSpan.FromSeconds(0.5));
            var anim = new DoubleAnimation(from, to, timing) { EasingFunction = ease };

            if (whenDone != null)
                anim.Completed += whenDone;

            anim.Freeze();
            return anim;
        }
        #endregion
        #region Function Part ------------------------
        /// <summary>
        /// Reverts the same way as the close button, except that the settings grid stays visible.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            OC_Back();
        }

        /// <summary>
        /// Puts the page back to the values read at load and returns to the main panel. It
        /// re-checks the button at the stored SW_Position and turns the dial to that button's Tag.
        /// It then resets the mode check box and button enabling from FirstMode, resets
        /// SelectSection and SW_Mode, resyncs the profile data and starts the slide-back animation.
        /// </summary>
        public void OC_Back()
        {
            //SW angle
            if (TotalSection == 1 || TotalSection == 8)
            {
                GameBoost_Angle.RenderTransformOrigin = new Point(0.5, 0.5);
                // The Count check also covers a list that was created but never filled, which
                // happens for the non-dial sections.
                if (List_SelectButton != null && List_SelectButton.Count > 0)
                {
                    // Raising the flag around IsChecked makes the radio handler return early, so
                    // restoring the check does not rerun SelectRadioButton_Click and overwrite
                    // SelectSection.
                    DataCenter.bGameBoost_Select_rdButton_IsCheck = true;
                    List_SelectButton[DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position].IsChecked = true;
                    DataCenter.bGameBoost_Select_rdButton_IsCheck = false;

                    // Tag is stored as an int (180 or 0 for Section 1, i * 45 for Section 8), so
                    // position 3 on the eight-way dial turns it to 135 degrees.
                    Rotate.Angle = Convert.ToInt32(
                        List_SelectButton[DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position].Tag);
                    GameBoost_Angle.RenderTransform = Rotate;
                }
            }
            //Mode
            if (TotalSection == 8)
            {
                // Suppresses GameBoost_CheckBox_Mode_Click while the box is reset to match
                // FirstMode, checked only when the status is 0.
                DataCenter.bGameBoost_CheckBox_IsCheck = true;
                GameBoost_CheckBox_Mode.IsChecked = FirstMode == 0 ? true : false;
                DataCenter.bGameBoost_CheckBox_IsCheck = false;
            }
            // Status 0 re-enables the dial buttons and the dial itself; any other status,
            // including the initial -1, disables them.
            if (FirstMode == 0)
            {
                if (List_SelectButton != null)
                {
                    for (int i = 0; i < List_SelectButton.Count; i++)
                    {
                        List_SelectButton[i].IsEnabled = true;
                        GameBoost_Angle.IsEnabled = true;
                    }
                }
            }
            else
            {
                if (List_SelectButton != null)
                {
                    for (int i = 0; i < List_SelectButton.Count; i++)
                    {
                        List_SelectButton[i].IsEnabled = false;
                        GameBoost_Angle.IsEnabled = false;
                    }
                }
            }
            //Record Value
            SelectSection = FirstSelectSection;
            // SW_Mode is taken from FirstMode again, so a later apply sees no change after a
            // revert.
            SW_Mode = FirstMode == 0 ? true : false;
            DataCenter._Profile_Setting.SyncProfileData();
            DataCenter._CC_CurFeatures = EnumFeatures.Main;
            BeginAnimateContentReplacement_BackToOriginal(
                        DataCenter.User_Scenario.Canvas_PopMain,
                        DataCenter.User_Scenario.Canvas_ChildContent);
        }
        #endregion
        #region Event Part ---------------------------
        /// <summary>
        /// Runs on every load. It marks Game_Boost as the current feature and syncs profile data,
        /// and builds the dynamic layout only while TotalSection is still 0. Each time, it reads
        /// the status and position from the engine and sets the controls with the suppression flags
        /// raised.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter._CC_CurFeatures = EnumFeatures.Game_Boost;
            DataCenter._Profile_Setting.SyncProfileData();

            #region init UI
            // TotalSection is assigned only inside this block, so later loads skip the build and
            // reuse the controls. If the engine reports a Section of 0, the block runs again on
            // each load.
            if (TotalSection == 0)
            {
                List_SelectButton = new List<RadioButton>();

                // The mode check box stays usable only when BoardButton is 1.
                if (DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].BoardButton != 1) GameBoost_CheckBox_Mode.IsEnabled = false;

                // ID picks the title resource, and any other ID leaves Label_Title as the XAML set
                // it.
                switch (Convert.ToInt32(DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].ID))
                {
                    case 1:/*GameBoost*/
                        Label_Title.Text = this.TryFindResource("T_US_Game_Boost") as string;

                        // The description title and text are shown only for the GameBoost ID with
                        // eight sections.
                        if (DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].Section == 8)
                        {
                            GameBoost_Desc_Title.Visibility = Visibility.Visible;
                            GameBoost_Desc.Visibility = Visibility.Visible;
                        }
                        break;
                    case 2:/*MemOCGenie*/
                        Label_Title.Text = this.TryFindResource("T_US_GameBoost_OC_GENIE_4") as string;
                        break;
                    case 3:/*Creator*/
                        Label_Title.Text = this.TryFindResource("T_GameBoost_CREATOR_GENIE") as string;
                        break;
                    default:
                        /*Nop*/
                        break;
                }

                //1 or 8 select horizontal
                TotalSection = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].Section;
                // The dial page is shown only for Section 1 or 8, and the check-box page gets the
                // opposite visibility a few steps below.
                Page_GameBoost.Visibility = TotalSection == 1 || TotalSection == 8 ? Visibility.Visible : Visibility.Collapsed;
                // For memory type ID 0x12 the first three boxes are spread across the row and
                // XMP3–XMP5 are made visible. For any other type, XMP3–XMP5 keep their XAML
                // visibility.
                if ((byte)0x12 == DataCenter.SM_CC_Engine.CurMemoryInfo[0].byDDRTypeID)
                {
                    chk_CPU.Margin = new Thickness(110, 479, 0, 0);
                    chk_XMP1.Margin = new Thickness(546, 479, 0, 0);
                    chk_XMP2.Margin = new Thickness(982, 479, 0, 0);
                    chk_XMP3.Visibility = Visibility.Visible;
                    chk_XMP4.Visibility = Visibility.Visible;
                    chk_XMP5.Visibility = Visibility.Visible;
                }

                 //Display Check-Boxs CPU and/or XMP
                Page_GameBoost_3_Buttons.Visibility =
                    TotalSection == 1 || TotalSection == 8 ? Visibility.Collapsed : Visibility.Visible;

                // Visibility.Visible has the value 0, so this tests that the check-box page is
                // shown. On a non-Intel CPU only the CPU box remains, moved to x = 1200, and every
                // XMP box is hidden.
                if (0 == (byte)Page_GameBoost_3_Buttons.Visibility && !DataCenter.PlatformInfo.CPUInfo.IsIntel)
                {
                    chk_CPU.Margin = new Thickness(1200, 479, 0, 0);
                    chk_XMP1.Visibility = Visibility.Hidden;
                    chk_XMP2.Visibility = Visibility.Hidden;
                    chk_XMP3.Visibility = Visibility.Hidden;
                    chk_XMP4.Visibility = Visibility.Hidden;
                    chk_XMP5.Visibility = Visibility.Hidden;
                }

                //Load Section for specific functions
                switch (TotalSection)
                {
                    // Section 1 gets two on/off buttons. Button i reads ON when Pos of info entry
                    // i is 0 and OFF otherwise, and its Tag is 180 for i = 0 and 0 for i = 1.
                    case 1:
                        GameBoost_CheckBox_Mode.Tag = @"Single";

                        List_SelectButton = new List<RadioButton>();
                        for (int i = 0; i < 2; i++)
                        {
                            RadioButtonBuffer = new RadioButton();
                            RadioButtonBuffer.Style = this.TryFindResource(@"Style_RadioButton_FanControl") as Style;
                            RadioButtonBuffer.Content = (DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].GAME_BOOST_Info[i].Pos == 0 ?
                                this.TryFindResource(@"T_BM_ON") as string : this.TryFindResource(@"T_BM_OFF") as string);
                            RadioButtonBuffer.Margin = Array_OnOff_Thickness[i];
                            RadioButtonBuffer.Tag = (180 - (i * 180));
                            // These buttons listen to Checked, while the Section 8 buttons use
                            // Click; both reach the same handler and are filtered by the same
                            // flag.
                            RadioButtonBuffer.Checked += new RoutedEventHandler(SelectRadioButton_Click);

                            List_SelectButton.Add(RadioButtonBuffer);
                            Page_GameBoost.Children.Add(List_SelectButton[i]);
                            //rotate angle & start check
                            if (i == DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position)
                            {
                                DataCenter.bGameBoost_Select_rdButton_IsCheck = true;
                                RadioButtonBuffer.IsChecked = true;
                                DataCenter.bGameBoost_Select_rdButton_IsCheck = false;

                                GameBoost_Angle.RenderTransformOrigin = new Point(0.5, 0.5);
                                Rotate.Angle = Convert.ToDouble(RadioButtonBuffer.Tag, DataCenter.TheCulture);
                                SelectRadioButton_Click(List_SelectButton[i], null);
                            }
                            else
                            {
                                DataCenter.bGameBoost_Select_rdButton_IsCheck = true;
                                RadioButtonBuffer.IsChecked = false;
                                DataCenter.bGameBoost_Select_rdButton_IsCheck = false;
                            }
                        }
                        break;
                    // Sections 2–7 each enable a fixed subset of the CPU, XMP1 and XMP2 boxes.
                    // Section 5 has no case and keeps the XAML state.
                    case 2:
                        chk_CPU.IsEnabled = false;
                        chk_XMP1.IsEnabled = true;
                        chk_XMP2.IsEnabled = false;
                        break;
                    case 3:
                        chk_CPU.IsEnabled = false;
                        chk_XMP1.IsEnabled = true;
                        chk_XMP2.IsEnabled = true;
                        break;
                    case 4:
                        chk_CPU.IsEnabled = true;
                        chk_XMP1.IsEnabled = false;
                        chk_XMP2.IsEnabled = false;
                        break;
                    case 6:
                        chk_CPU.IsEnabled = true;
                        chk_XMP1.IsEnabled = true;
                        chk_XMP2.IsEnabled = false;
                        break;
                    case 7:
                        chk_CPU.IsEnabled = true;
                        chk_XMP1.IsEnabled = true;
                        chk_XMP2.IsEnabled = true;
                        break;
                    case 8:
                        GameBoost_CheckBox_Mode.Tag = @"Multi";

                        // Background image for the eight-position dial. Section 1 gets its
                        // two-position image later, in the status switch that runs on every load.
                        GameBoost_BG.Source = this.TryFindResource(@"PNG_pop_gameboost_img_eight") as BitmapImage;
                        List_SelectButton = new List<RadioButton>();
                        //Create Radio Button
                        for (int i = 0; i < TotalSection; i++)
                        {
                            // Each of the eight buttons is labeled with the Pos of its info entry,
                            // placed by Array_SW_Thickness and tagged i * 45, so button 5 sits at
                            // 225 degrees.
                            RadioButtonBuffer = new RadioButton();
                            RadioButtonBuffer.Style = this.TryFindResource(@"Style_RadioButton_FanControl") as Style;
                            RadioButtonBuffer.Content = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].GAME_BOOST_Info[i].Pos.ToString(DataCenter.TheCulture);
                            RadioButtonBuffer.Margin = Array_SW_Thickness[i];
                            RadioButtonBuffer.Tag = (i * 45);
                            RadioButtonBuffer.Click += new RoutedEventHandler(SelectRadioButton_Click);

                            //Add Radio button to list
                            List_SelectButton.Add(RadioButtonBuffer);
                            Page_GameBoost.Children.Add(List_SelectButton[i]);
                        }
                        //Hardware position
                        GameBoost_Path_HW.Margin = Array_HW_Thickness[DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].HW_Position];
                        GameBoost_Path_HW.Visibility = Visibility.Visible;
                        break;
                    // For the multiples of 16, bit 4 (value 16) of the section enables the CPU
                    // box. For example, 48 has that bit set and enables it, while 32 does not and
                    // leaves it disabled.
                    case 16:
                    case 32:
                    case 48:
                    case 64:
                    case 80:
                    case 96:
                    case 112:
                    case 128:
                    case 144:
                    case 160:
                    case 176:
                        if ((TotalSection & 16).Equals(0))
                        {
                            chk_CPU.IsEnabled = false;
                        }
                        else
                        {
                            chk_CPU.IsEnabled = true;
                        }

                        // Bits of OtherStatus[3] enable the XMP boxes, least significant bit
                        // first. For example, a value of 0x05 enables XMP1 and XMP3 and disables
                        // the other three.
                        BitArray bit = new BitArray(new byte[] { (byte)DataCenter.SM_CC_Engine.OtherStatus[3] });
                        chk_XMP1.IsEnabled = bit.Get(0);
                        chk_XMP2.IsEnabled = bit.Get(1);
                        chk_XMP3.IsEnabled = bit.Get(2);
                        chk_XMP4.IsEnabled = bit.Get(3);
                        chk_XMP5.IsEnabled = bit.Get(4);
                        break;
                    default:
                        /*Nop*/
                        break;
                }
                #region Add TextBlock for information
                // Info rows are built as name, colon and value text blocks; their margins are left
                // to UserControl_LayoutUpdated.
                List_ItemName = new List<TextBlock>();
                List_ItemSemicolon = new List<TextBlock>();
                List_ItemValue = new List<TextBlock>();

                // With BoardButton 1 the page gets an HW row and an SW row; otherwise it gets only
                // the SW row.
                if (DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].BoardButton == 1)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        LabelBuffer = new TextBlock();
                        LabelBuffer.Width = 250;
                        LabelBuffer.Height = 90;
                        LabelBuffer.Text = i == 0 ? this.TryFindResource("T_HW") as string : this.TryFindResource("T_SW") as string;
                        LabelBuffer.Style = this.TryFindResource(@"Style_UserScenarioPOP_Gameboost_Title_AlignmentRight") as Style;
                        LabelBuffer.TextAlignment = TextAlignment.Right;
                        List_ItemName.Add(LabelBuffer);
                        Page_GameBoost.Children.Add(List_ItemName[i]);

                        LabelBuffer = new TextBlock();
                        LabelBuffer.Width = 10;
                        LabelBuffer.Text = ":";
                        LabelBuffer.Style = this.TryFindResource(@"Style_UserScenarioPOP_Gameboost_Title_AlignmentRight") as Style;
                        LabelBuffer.TextAlignment = TextAlignment.Right;
                        List_ItemSemicolon.Add(LabelBuffer);
                        Page_GameBoost.Children.Add(List_ItemSemicolon[i]);

                        TextBlockBuffer = new TextBlock();
                        TextBlockBuffer.Width = 1200;
                        TextBlockBuffer.Height = 90;
                        TextBlockBuffer.Text =
                            i == 0 ? this.TryFindResource(@"T_GameBoost_HW") as string : this.TryFindResource(@"T_GameBoost_SW") as string;
                        TextBlockBuffer.Style = this.TryFindResource(@"Style_UserScenarioPOP_Gameboost_Content") as Style;
                        List_ItemValue.Add(TextBlockBuffer);
                        Page_GameBoost.Children.Add(List_ItemValue[i]);
                    }
                }
                else
                {
                    LabelBuffer = new TextBlock();
                    LabelBuffer.Width = 250;
                    LabelBuffer.Height = 90;
                    LabelBuffer.Text = this.TryFindResource("T_SW") as string;
                    LabelBuffer.Style = this.TryFindResource(@"Style_UserScenarioPOP_Gameboost_Title_AlignmentRight") as Style;
                    LabelBuffer.TextAlignment = TextAlignment.Right;
                    List_ItemName.Add(LabelBuffer);
                    Page_GameBoost.Children.Add(List_ItemName[0]);

                    LabelBuffer = new TextBlock();
                    LabelBuffer.Width = 10;
                    LabelBuffer.Text = ":";
                    LabelBuffer.Style = this.TryFindResource(@"Style_UserScenarioPOP_Gameboost_Title_AlignmentRight") as Style;
                    LabelBuffer.TextAlignment = TextAlignment.Right;
                    LabelBuffer.VerticalAlignment = VerticalAlignment.Top;
                    List_ItemSemicolon.Add(LabelBuffer);
                    Page_GameBoost.Children.Add(List_ItemSemicolon[0]);

                    TextBlockBuffer = new TextBlock();
                    TextBlockBuffer.Width = 1200;
                    TextBlockBuffer.Height = 90;
                    TextBlockBuffer.Text = this.TryFindResource(@"T_GameBoost_SW") as string;
                    TextBlockBuffer.Style = this.TryFindResource(@"Style_UserScenarioPOP_Gameboost_Content") as Style;
                    List_ItemValue.Add(TextBlockBuffer);
                    Page_GameBoost.Children.Add(List_ItemValue[0]);
                }

                // Dial layouts add one row per section: 'T_Set_On' for Section 1, or 'T_Set' plus
                // the Pos of entry i for Section 8.
                if (TotalSection == 1 || TotalSection == 8)
                {
                    for (int i = 0; i < TotalSection; i++)
                    {
                        LabelBuffer = new TextBlock();
                        LabelBuffer.Width = 250;
                        LabelBuffer.Height = 90;
                        if (TotalSection == 1) LabelBuffer.Text = this.TryFindResource("T_Set_On") as string;
                        else LabelBuffer.Text = (this.TryFindResource(@"T_Set") as string) + " " + DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].GAME_BOOST_Info[i].Pos.ToString(DataCenter.TheCulture);
                        LabelBuffer.Style = this.TryFindResource(@"Style_UserScenarioPOP_Gameboost_Title_AlignmentRight") as Style;
                        LabelBuffer.TextAlignment = TextAlignment.Right;
                        List_ItemName.Add(LabelBuffer);
                        // These rows follow the HW/SW rows, so the new block is read back at Count
                        // - 1 rather than at i.
                        Page_GameBoost.Children.Add(List_ItemName[List_ItemName.Count - 1]);

                        LabelBuffer = new TextBlock();
                        LabelBuffer.Width = 10;
                        LabelBuffer.Text = ":";
                        LabelBuffer.Style = this.TryFindResource(@"Style_UserScenarioPOP_Gameboost_Title_AlignmentRight") as Style;
                        LabelBuffer.TextAlignment = TextAlignment.Right;
                        List_ItemSemicolon.Add(LabelBuffer);
                        Page_GameBoost.Children.Add(List_ItemSemicolon[List_ItemSemicolon.Count - 1]);

                        TextBlockBuffer = new TextBlock();
                        TextBlockBuffer.Width = 1200;
                        TextBlockBuffer.Height = 90;
                        TextBlockBuffer.TextWrapping = TextWrapping.WrapWithOverflow;
                        // The value text is the Info bytes of entry i decoded with
                        // Encoding.Default. It reads InfoLenth bytes, with that length taken from
                        // the matching entry of SM_CC_Engine_Set.
                        TextBlockBuffer.Text = System.Text.Encoding.Default.GetString(DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].GAME_BOOST_Info[i].Info, 0, DataCenter.SM_CC_Engine_Set.GAME_BOOST_Item[0].GAME_BOOST_Info[i].InfoLenth);
                        TextBlockBuffer.Style = this.TryFindResource(@"Style_UserScenarioPOP_Gameboost_Content") as Style;
                        List_ItemValue.Add(TextBlockBuffer);
                        Page_GameBoost.Children.Add(List_ItemValue[List_ItemValue.Count - 1]);
                    }
                }
                //Add disable information on single mode
                if (TotalSection == 1)
                {
                    // Section 1 also gets an 'off' row after its single 'on' row.
                    LabelBuffer = new TextBlock();
                    LabelBuffer.Width = 250;
                    LabelBuffer.Height = 90;
                    LabelBuffer.Text = this.TryFindResource("T_BM_Set_Off") as string;
                    LabelBuffer.Style = this.TryFindResource(@"Style_UserScenarioPOP_Gameboost_Title_AlignmentRight") as Style;
                    LabelBuffer.TextAlignment = TextAlignment.Right;
                    List_ItemName.Add(LabelBuffer);
                    Page_GameBoost.Children.Add(List_ItemName[List_ItemName.Count - 1]);

                    LabelBuffer = new TextBlock();
                    LabelBuffer.Width = 10;
                    LabelBuffer.Text = ":";
                    LabelBuffer.Style = this.TryFindResource(@"Style_UserScenarioPOP_Gameboost_Title_AlignmentRight") as Style;
                    LabelBuffer.TextAlignment = TextAlignment.Right;
                    List_ItemSemicolon.Add(LabelBuffer);
                    Page_GameBoost.Children.Add(List_ItemSemicolon[List_ItemSemicolon.Count - 1]);

                    TextBlockBuffer = new TextBlock();
                    TextBlockBuffer.Width = 1200;
                    TextBlockBuffer.Height = 90;
                    TextBlockBuffer.TextWrapping = TextWrapping.WrapWithOverflow;
                    // The '***' placeholder in the T_BM_Disable text is replaced with the page
                    // title, which is why the title is chosen before the rows are built.
                    string text = (this.TryFindResource("T_BM_Disable") as string).Replace("***", Label_Title.Text);
                    TextBlockBuffer.Text = text;
                    TextBlockBuffer.Style = this.TryFindResource(@"Style_UserScenarioPOP_Gameboost_Content") as Style;
                    List_ItemValue.Add(TextBlockBuffer);
                    Page_GameBoost.Children.Add(List_ItemValue[List_ItemValue.Count - 1]);
                }

                #endregion


                // Rows are placed from their measured heights, so placement waits for a layout
                // pass; the handler removes itself after one run.
                this.LayoutUpdated += UserControl_LayoutUpdated;
            }
            #endregion

            // Read on every load, including reloads that skip the build. Status 0 means software
            // mode and picks SW_Position; any other status picks HW_Position.
            FirstMode = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].Status;
            SW_Mode = FirstMode == 0 ? true : false;
            if (SW_Mode) FirstSelectSection = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position;
            else FirstSelectSection = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].HW_Position;
            SelectSection = FirstSelectSection;

            #region Checkbox flag
            // Every suppression flag is raised before the controls are set and cleared at the end,
            // so no click handler changes SelectSection or SW_Mode while stored values are
            // applied.
            DataCenter.bGameBoost_chk_CPU_IsCheck = true;
            DataCenter.bGameBoost_chk_XMP1_IsCheck = true;
            DataCenter.bGameBoost_chk_XMP2_IsCheck = true;
            DataCenter.bGameBoost_chk_XMP3_IsCheck = true;
            DataCenter.bGameBoost_chk_XMP4_IsCheck = true;
            DataCenter.bGameBoost_chk_XMP5_IsCheck = true;
            DataCenter.bGameBoost_CheckBox_IsCheck = true;
            DataCenter.bGameBoost_Select_rdButton_IsCheck = true;
            switch (TotalSection)
            {
                case 2://XMP
                case 3:
                case 4://CPU
                case 6:
                case 7:
                    // Sections 2–7 keep a 0–5 code in SW_Position, which maps back to boxes with
                    // the same table Parse_SelectSection uses. For example, 4 checks CPU and XMP1;
                    // a code above 5 leaves the boxes as they were.
                    int res = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position;

                    switch (res)
                    {
                        case 0:
                            chk_CPU.IsChecked = false;
                            chk_XMP1.IsChecked = false;
                            chk_XMP2.IsChecked = false;
                            break;
                        case 1:
                            chk_CPU.IsChecked = true;
                            chk_XMP1.IsChecked = false;
                            chk_XMP2.IsChecked = false;
                            break;
                        case 2:
                            chk_CPU.IsChecked = false;
                            chk_XMP1.IsChecked = true;
                            chk_XMP2.IsChecked = false;
                            break;
                        case 3:
                            chk_CPU.IsChecked = false;
                            chk_XMP1.IsChecked = false;
                            chk_XMP2.IsChecked = true;
                            break;
                        case 4:
                            chk_CPU.IsChecked = true;
                            chk_XMP1.IsChecked = true;
                            chk_XMP2.IsChecked = false;
                            break;
                        case 5:
                            chk_CPU.IsChecked = true;
                            chk_XMP1.IsChecked = false;
                            chk_XMP2.IsChecked = true;
                            break;
                    }
                    break;
                case 1:
                    // Two-position background; the mode check box is checked when SW_Position is
                    // 1.
                    GameBoost_BG.Source = this.TryFindResource(@"PNG_pop_gameboost_img_two") as BitmapImage;

                    if (DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position == 1)
                    {
                        GameBoost_CheckBox_Mode.IsChecked = true;
                    }
                    else
                    {
                        GameBoost_CheckBox_Mode.IsChecked = false;
                    }
                    break;
                case 8:
                    GameBoost_CheckBox_Mode.Tag = @"Multi";

                    GameBoost_BG.Source = this.TryFindResource(@"PNG_pop_gameboost_img_eight") as BitmapImage;
                    // For Section 8 the mode check box mirrors SW_Mode.
                    if (SW_Mode)
                    {
                        GameBoost_CheckBox_Mode.IsChecked = true;
                    }
                    else
                    {
                        GameBoost_CheckBox_Mode.IsChecked = false;
                    }

                    for (int i = 0; i < 8; i++)
                    {
                        if (i == DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position)
                        {
                            DataCenter.bGameBoost_Select_rdButton_IsCheck = true;
                            List_SelectButton[i].IsChecked = true;
                            DataCenter.bGameBoost_Select_rdButton_IsCheck = false;

                            // Calling the handler with the flag clear turns the dial to this
                            // button and also sets SelectSection to the SW_Position index.
                            SelectRadioButton_Click(List_SelectButton[i], null);
                        }
                        else
                        {
                            DataCenter.bGameBoost_Select_rdButton_IsCheck = true;
                            List_SelectButton[i].IsChecked = false;
                            DataCenter.bGameBoost_Select_rdButton_IsCheck = false;
                        }
                        if (!SW_Mode)
                        {
                            // In hardware mode all eight buttons and the dial are disabled, so the
                            // software position can't change until the mode box is checked.
                            List_SelectButton[i].IsEnabled = false;
                            GameBoost_Angle.IsEnabled = false;
                        }
                    }
                    break;
                case 16:
                case 32:
                case 48:
                case 64:
                case 80:
                case 96:
                case 112:
                case 128:
                case 144:
                case 160:
                case 176:
                    // For the multiples of 16, bit 0 of SW_Position is the CPU box and bits 1–3
                    // hold the XMP number. For example, 7 checks CPU and XMP3, and an XMP value of
                    // 0, 6 or 7 clears every XMP box.
                    int res1 = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position & (0x01);
                    if (res1.Equals(1))
                    {
                        chk_CPU.IsChecked = true;
                    }
                    else
                    {
                        chk_CPU.IsChecked = false;
                    }

                    int res2 = (DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position >> 1) & (0x07);
                    switch (res2)
                    {
                        case 1:
                            chk_XMP1.IsChecked = true;
                            chk_XMP2.IsChecked = false;
                            chk_XMP3.IsChecked = false;
                            chk_XMP4.IsChecked = false;
                            chk_XMP5.IsChecked = false;
                            break;
                        case 2:
                            chk_XMP1.IsChecked = false;
                            chk_XMP2.IsChecked = true;
                            chk_XMP3.IsChecked = false;
                            chk_XMP4.IsChecked = false;
                            chk_XMP5.IsChecked = false;
                            break;
                        case 3:
                            chk_XMP1.IsChecked = false;
                            chk_XMP2.IsChecked = false;
                            chk_XMP3.IsChecked = true;
                            chk_XMP4.IsChecked = false;
                            chk_XMP5.IsChecked = false;
                            break;
                        case 4:
                            chk_XMP1.IsChecked = false;
                            chk_XMP2.IsChecked = false;
                            chk_XMP3.IsChecked = false;
                            chk_XMP4.IsChecked = true;
                            chk_XMP5.IsChecked = false;
                            break;
                        case 5:
                            chk_XMP1.IsChecked = false;
                            chk_XMP2.IsChecked = false;
                            chk_XMP3.IsChecked = false;
                            chk_XMP4.IsChecked = false;
                            chk_XMP5.IsChecked = true;
                            break;
                        default:
                            chk_XMP1.IsChecked = false;
                            chk_XMP2.IsChecked = false;
                            chk_XMP3.IsChecked = false;
                            chk_XMP4.IsChecked = false;
                            chk_XMP5.IsChecked = false;
                            break;
                    }
                    break;
                default:
                    /*Nop*/
                    break;
            }
            // Each flag is cleared again once the controls are set; a flag left raised would make
            // its handler ignore every user click.
            DataCenter.bGameBoost_chk_CPU_IsCheck = false;
            DataCenter.bGameBoost_chk_XMP1_IsCheck = false;
            DataCenter.bGameBoost_chk_XMP2_IsCheck = false;
            DataCenter.bGameBoost_chk_XMP3_IsCheck = false;
            DataCenter.bGameBoost_chk_XMP4_IsCheck = false;
            DataCenter.bGameBoost_chk_XMP5_IsCheck = false;
            DataCenter.bGameBoost_CheckBox_IsCheck = false;
            DataCenter.bGameBoost_Select_rdButton_IsCheck = false;
            #endregion
        }

        /// <summary>
        /// Stacks the info rows from y = 300 down the right side, with names at x 1288, colons at
        /// 1538 and values at 1577. Each row moves down by the measured height of its value block,
        /// so blocks 90 high give rows at 300, 390 and 480. The handler unsubscribes itself, so
        /// placement happens once.
        /// </summary>
        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {
            double Y = 300;
            for (int i = 0; i < List_ItemName.Count; i++)
            {
                List_ItemName[i].Margin = new Thickness(1288, Y, 0, 0);
                List_ItemSemicolon[i].Margin = new Thickness(1538, Y, 0, 0);
                List_ItemValue[i].Margin = new Thickness(1577, Y, 0, 0);
                Y += List_ItemValue[i].ActualHeight;
            }
            this.LayoutUpdated -= UserControl_LayoutUpdated;
        }

        /// <summary>
        /// Does nothing while its flag is raised. For Section 1 the box flips SelectSection between
        /// 0 and 1. For Section 8 it sets SW_Mode and enables or disables the dial and its buttons,
        /// leaving SelectSection unchanged. Other sections ignore it.
        /// </summary>
        private void GameBoost_CheckBox_Mode_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bGameBoost_CheckBox_IsCheck)
            {
                if (TotalSection == 1)
                {
                    if (SelectSection == 0) SelectSection = 1;
                    else SelectSection = 0;
                }
                else if (TotalSection == 8)
                {
                    SW_Mode = (bool)GameBoost_CheckBox_Mode.IsChecked;
                    if (SW_Mode)
                    {
                        if (List_SelectButton != null)
                        {
                            for (int i = 0; i < List_SelectButton.Count; i++)
                            {
                                List_SelectButton[i].IsEnabled = true;
                                GameBoost_Angle.IsEnabled = true;
                            }
                        }
                    }
                    else
                    {
                        if (List_SelectButton != null)
                        {
                            for (int i = 0; i < List_SelectButton.Count; i++)
                            {
                                List_SelectButton[i].IsEnabled = false;
                                GameBoost_Angle.IsEnabled = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns the dial to the sender's Tag and records the section, but only while the flag is
        /// clear, so programmatic checks don't move the dial. For Section 1 an angle of 180 gives
        /// section 0 and anything else gives 1. For Section 8 the angle is divided by 45, so 270
        /// gives 6.
        /// </summary>
        private void SelectRadioButton_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bGameBoost_Select_rdButton_IsCheck)
            {
                GameBoost_Angle.RenderTransformOrigin = new Point(0.5, 0.5);
                Rotate.Angle = Convert.ToDouble((sender as RadioButton).Tag, DataCenter.TheCulture);
                GameBoost_Angle.RenderTransform = Rotate;
                //Record section
                if (TotalSection == 1)
                {
                    if (Rotate.Angle == 180) SelectSection = 0;
                    else SelectSection = 1;
                }
                else
                {
                    // Tags are whole multiples of 45, so the division is exact before
                    // Convert.ToInt32 rounds it.
                    SelectSection = Convert.ToInt32(Rotate.Angle / 45);
                }
            }
        }

        /// <summary>
        /// Clicking the dial steps to the next section. Section 1 flips between section 0 at 180
        /// degrees and section 1 at 0 degrees. Otherwise the index advances and wraps, so 7 goes to
        /// 0 at 0 degrees. The buttons are then re-checked with the flag raised, so their handlers
        /// don't run again.
        /// </summary>
        private void GameBoost_Angle_Click(object sender, RoutedEventArgs e)
        {
            if (TotalSection == 1)
            {
                if (SelectSection == 0)
                {
                    GameBoost_Angle.RenderTransformOrigin = new Point(0.5, 0.5);
                    Rotate.Angle = 0;
                    GameBoost_Angle.RenderTransform = Rotate;
                    SelectSection = 1;
                }
                else
                {
                    GameBoost_Angle.RenderTransformOrigin = new Point(0.5, 0.5);
                    Rotate.Angle = 180;
                    GameBoost_Angle.RenderTransform = Rotate;
                    SelectSection = 0;
                }

                DataCenter.bGameBoost_Select_rdButton_IsCheck = true;
                for (int i = 0; i < 2; i++)
                {
                    if (i == SelectSection)
                    {
                        List_SelectButton[i].IsChecked = true;
                    }
                    else
                    {
                        List_SelectButton[i].IsChecked = false;
                    }
                }
                DataCenter.bGameBoost_Select_rdButton_IsCheck = false;
            }
            else
            {
                // Wraps at TotalSection, so on the eight-way dial the index stays in 0–7 and the
                // angle in 0–315.
                SelectSection++;
                if (SelectSection >= TotalSection)
                {
                    SelectSection = 0;
                }
                GameBoost_Angle.RenderTransformOrigin = new Point(0.5, 0.5);
                Rotate.Angle = SelectSection * 45;
                GameBoost_Angle.RenderTransform = Rotate;

                DataCenter.bGameBoost_Select_rdButton_IsCheck = true;
                for (int i = 0; i < TotalSection; i++)
                {
                    if (i == SelectSection)
                    {
                        List_SelectButton[i].IsChecked = true;
                    }
                    else
                    {
                        List_SelectButton[i].IsChecked = false;
                    }
                }
                DataCenter.bGameBoost_Select_rdButton_IsCheck = false;
            }
        }

        /// <summary>
        /// Marks Game_Boost for reboot only when the mode or the position differs from what was
        /// loaded, and the Contains check keeps a single entry across repeated applies. The reboot
        /// message is shown either way.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            // OC_ChangeMode is cleared on every apply, whether or not anything changed.
            DataCenter.OC_ChangeMode = false;
            if (SW_Mode != (FirstMode == 0 ? true : false) || FirstSelectSection != SelectSection)
            {
                if (!DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.Game_Boost))
                {
                    DataCenter.List_CC_Reboot_Features.Add(EnumFeatures.Game_Boost);
                }
            }
            DataCenter.User_Scenario.ShowRebootMsg();
        }

        /// <summary>
        /// Turns the chosen setting into the text command 'SetGameBoost;N' and sends it through
        /// C_Client. Each branch resizes the shared DataCenter.CMD_CC_Engine_TransferCMD to 8 bytes
        /// plus the UTF-8 text and copies the text in from offset 8. Array.Resize keeps existing
        /// bytes, so the first 8 stay as they were. Sections with no case send nothing.
        /// </summary>
        internal void Apply_GameBoost_Setting()
        {
            //Check Mode Change
            switch (TotalSection)
            {
                // Section 1 sends 1 when SelectSection is 1 and 0 otherwise. For example,
                // 'SetGameBoost;1' is 14 UTF-8 bytes, which makes a 22-byte buffer.
                case 1:
                    if (SelectSection == 1)
                    {
                        byte[] EnableCommandByte = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;1"));
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + EnableCommandByte.Length);
                        Array.Copy(EnableCommandByte, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, EnableCommandByte.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                    }
                    else
                    {
                        byte[] DisableCommandByte = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;0"));
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + DisableCommandByte.Length);
                        Array.Copy(DisableCommandByte, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, DisableCommandByte.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                    }
                    break;
                case 8:
                    // With the mode box checked the command carries SelectSection read from the
                    // instance held in DataCenter._GameBoost. Unchecked, it is the hardware branch
                    // and sends 99.
                    if ((bool)GameBoost_CheckBox_Mode.IsChecked)
                        //SW
                        {
                        byte[] SectionCommandByte = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture,
                            "SetGameBoost;" + DataCenter._GameBoost.SelectSection.ToString(DataCenter.TheCulture)));
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + SectionCommandByte.Length);
                        Array.Copy(SectionCommandByte, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, SectionCommandByte.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                    }
                    else
                        //HW
                        {
                        byte[] HWCommandByte = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture,
                      "SetGameBoost;99"));
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + HWCommandByte.Length);
                        Array.Copy(HWCommandByte, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, HWCommandByte.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                    }
                    break;
                case 2:
                case 3:
                case 4:
                case 6:
                case 7:
                    // Sections 2–7 send the code rebuilt from the boxes by Parse_SelectSection, so
                    // CPU plus XMP1 sends 'SetGameBoost;4'.
                    byte[] CheckSectionBuffer = Encoding.UTF8.GetBytes(string.Format(
                        DataCenter.TheCulture, "SetGameBoost;") + Parse_SelectSection().ToString(DataCenter.TheCulture));
                    Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + CheckSectionBuffer.Length);
                    Array.Copy(CheckSectionBuffer, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, CheckSectionBuffer.Length);
                    C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                    break;
                case 16:
                case 32:
                case 48:
                case 64:
                case 80:
                case 96:
                case 112:
                case 128:
                case 144:
                case 160:
                case 176:
                    // The multiples of 16 send the packed (xmp << 1) + cpu value, so CPU plus XMP3
                    // sends 'SetGameBoost;7'.
                    byte[] CheckSectionBuffer2 = Encoding.UTF8.GetBytes(string.Format(
                            DataCenter.TheCulture, "SetGameBoost;") + Parse_SelectSection().ToString(DataCenter.TheCulture));
                    Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + CheckSectionBuffer2.Length);
                    Array.Copy(CheckSectionBuffer2, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, CheckSectionBuffer2.Length);
                    C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                    break;
                default:

                    break;
            }
        }

        /// <summary>
        /// Recomputes SelectSection from the boxes unless the flag is raised; only the stored field
        /// is used afterwards.
        /// </summary>
        private void Chk_CPU_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bGameBoost_chk_CPU_IsCheck)
            {
                Parse_SelectSection();
            }
        }

        /// <summary>
        /// Checking an XMP box clears the other four, so at most one XMP level stays selected;
        /// unchecking leaves the others alone. SelectSection is then recomputed.
        /// </summary>
        private void Chk_XMP1_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bGameBoost_chk_XMP1_IsCheck)
            {
                if ((sender as CheckBox).IsChecked == true)
                {
                    chk_XMP2.IsChecked = false;
                    chk_XMP3.IsChecked = false;
                    chk_XMP4.IsChecked = false;
                    chk_XMP5.IsChecked = false;
                }

                Parse_SelectSection();
            }
        }

        /// <summary>
        /// Same one-of-five rule as Chk_XMP1_Click, applied to XMP2.
        /// </summary>
        private void Chk_XMP2_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bGameBoost_chk_XMP2_IsCheck)
            {
                if ((sender as CheckBox).IsChecked == true)
                {
                    chk_XMP1.IsChecked = false;
                    chk_XMP3.IsChecked = false;
                    chk_XMP4.IsChecked = false;
                    chk_XMP5.IsChecked = false;
                }

                Parse_SelectSection();
            }
        }

        /// <summary>
        /// Same one-of-five rule, applied to XMP3.
        /// </summary>
        private void Chk_XMP3_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bGameBoost_chk_XMP3_IsCheck)
            {
                if ((sender as CheckBox).IsChecked == true)
                {
                    chk_XMP1.IsChecked = false;
                    chk_XMP2.IsChecked = false;
                    chk_XMP4.IsChecked = false;
                    chk_XMP5.IsChecked = false;
                }

                Parse_SelectSection();
            }
        }

        /// <summary>
        /// Same one-of-five rule, applied to XMP4.
        /// </summary>
        private void Chk_XMP4_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bGameBoost_chk_XMP4_IsCheck)
            {
                if ((sender as CheckBox).IsChecked == true)
                {
                    chk_XMP1.IsChecked = false;
                    chk_XMP2.IsChecked = false;
                    chk_XMP3.IsChecked = false;
                    chk_XMP5.IsChecked = false;
                }

                Parse_SelectSection();
            }
        }

        /// <summary>
        /// Same one-of-five rule, applied to XMP5.
        /// </summary>
        private void Chk_XMP5_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bGameBoost_chk_XMP5_IsCheck)
            {
                if ((sender as CheckBox).IsChecked == true)
                {
                    chk_XMP1.IsChecked = false;
                    chk_XMP2.IsChecked = false;
                    chk_XMP3.IsChecked = false;
                    chk_XMP4.IsChecked = false;
                }

                Parse_SelectSection();
            }
        }

        /// <summary>
        /// Rebuilds SelectSection from the check boxes and returns it. For the multiples of 16 the
        /// value is (xmp &lt;&lt; 1) + cpu, where xmp is the first checked XMP box (1–5) or 0. For
        /// example, CPU plus XMP3 gives (3 &lt;&lt; 1) + 1 = 7, the same packing UserControl_Loaded
        /// reads back.
        /// </summary>
        private int Parse_SelectSection()
        {
            switch (TotalSection)
            {
                case 16:
                case 32:
                case 48:
                case 64:
                case 80:
                case 96:
                case 112:
                case 128:
                case 144:
                case 160:
                case 176:
                    int cpu = 0;
                    int xmp = 0;

                    if (chk_CPU.IsChecked.Equals(true)) cpu = 1;

                    if (chk_XMP1.IsChecked.Equals(true)) xmp = 1;
                    else if (chk_XMP2.IsChecked.Equals(true)) xmp = 2;
                    else if (chk_XMP3.IsChecked.Equals(true)) xmp = 3;
                    else if (chk_XMP4.IsChecked.Equals(true)) xmp = 4;
                    else if (chk_XMP5.IsChecked.Equals(true)) xmp = 5;

                    SelectSection = (xmp << 1) + cpu;
                    break;
                default:
                    // Other sections map the CPU, XMP1 and XMP2 boxes to 0–5 as in
                    // UserControl_Loaded. A combination with no match, such as XMP1 and XMP2 both
                    // checked, leaves SelectSection unchanged.
                    if (chk_CPU.IsChecked == false && chk_XMP1.IsChecked == false && chk_XMP2.IsChecked == false)
                    {
                        SelectSection = 0;
                    }
                    else if (chk_CPU.IsChecked == true && chk_XMP1.IsChecked == false && chk_XMP2.IsChecked == false)
                    {
                        SelectSection = 1;
                    }
                    else if (chk_CPU.IsChecked == false && chk_XMP1.IsChecked == true && chk_XMP2.IsChecked == false)
                    {
                        SelectSection = 2;
                    }
                    else if (chk_CPU.IsChecked == false && chk_XMP1.IsChecked == false && chk_XMP2.IsChecked == true)
                    {
                        SelectSection = 3;
                    }
                    else if (chk_CPU.IsChecked == true && chk_XMP1.IsChecked == true && chk_XMP2.IsChecked == false)
                    {
                        SelectSection = 4;
                    }
                    else if (chk_CPU.IsChecked == true && chk_XMP1.IsChecked == false && chk_XMP2.IsChecked == true)
                    {
                        SelectSection = 5;
                    }
                    break;
            }
            return SelectSection;
        }
        #endregion
        #region Public Part --------------------------
        #endregion
        #region Private Part -------------------------
        #endregion
    }
}
