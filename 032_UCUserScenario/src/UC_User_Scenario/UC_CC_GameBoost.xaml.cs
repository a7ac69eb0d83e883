/*
 * Runs the Game Boost pop-up page. On load it reads the engine snapshot in
 * DataCenter.SM_CC_Engine.GAME_BOOST_Item[0], builds the layout once according to its Section
 * value (a two-position dial, an eight-position dial, or CPU/XMP/NPU checkboxes), and then
 * restores the stored selection. User clicks change the shared fields SelectSection, SW_Mode and
 * SelectedNPUSection; Button_Apply_Click compares them with the values captured at load to decide
 * whether Game_Boost joins DataCenter.List_CC_Reboot_Features, and Apply_GameBoost_Setting turns
 * them into a "SetGameBoost;..." text command sent through C_Client. Before changing controls from
 * code, the methods raise the DataCenter.bGameBoost_*_IsCheck flags so that the handlers, which
 * test them first, leave the selection fields alone, and they lower the flags afterwards. OC_Back
 * puts the controls back to the loaded values and slides the page content back in.
 */
using CS_CommonAPI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace UC_User_Scenario
{
    public partial class UC_CC_GameBoost : UserControl
    {
        /// <summary>
        /// InitializeComponent creates the XAML-declared elements (chk_CPU, GameBoost_Angle,
        /// Page_GameBoost and the rest) that the handlers below read and write, so it has to run
        /// before Loaded or any click.
        /// </summary>
        public UC_CC_GameBoost()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closing first runs the same restore as the Back button, so unapplied edits are
        /// discarded. It then also hides the profile-setting grid and sends CMD_Hide_PopWindow_Mask
        /// to "MainUI" through Transfer_ToUI; Back alone leaves both of these as they are.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            OC_Back();

            DataCenter.User_Scenario.Grid_UC_Profile_Setting.Visibility = Visibility.Hidden;
            // Repeats the feature reset and the slide that OC_Back has just started; because the
            // slide installs new transforms, the animation starts over from the left edge.
            DataCenter._CC_CurFeatures = EnumFeatures.Main;
            BeginAnimateContentReplacement_BackToOriginal(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }
        /// <summary>
        /// Slides both content controls in from the left. Each gets its own new TranslateTransform
        /// whose X runs from minus the current width of Canvas_PopContent to 0; with a width of
        /// 1200, both start 1200 units left of their resting place and reach 0 after the 0.5 s
        /// eased animation built by CreateAnimation.
        /// </summary>
        private void BeginAnimateContentReplacement_BackToOriginal(ContentControl _uc_profile_setting, ContentControl _pop_content)
        {
            // New transforms replace whatever RenderTransform the controls had, so this slide
            // starts from its own X value rather than from one left by an earlier run.
            TranslateTransform transformContent = new TranslateTransform();
            TranslateTransform transformContent2 = new TranslateTransform();

            _uc_profile_setting.RenderTransform = transformContent2;
            _pop_content.RenderTransform = transformContent;
            // ActualWidth is read at call time, so the start offset follows the current size of
            // Canvas_PopContent; if that width is 0, the animation runs from 0 to 0 and nothing
            // visibly moves.
            transformContent2.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(-DataCenter.User_Scenario.Canvas_PopContent.ActualWidth, 0));
            transformContent.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(-DataCenter.User_Scenario.Canvas_PopContent.ActualWidth, 0));
        }

        /// <summary>
        /// Builds a 0.5 s DoubleAnimation from 'from' to 'to' with a BackEase in EaseOut mode;
        /// amplitude 0.1 makes the value overshoot the target slightly before settling. The
        /// optional whenDone handler is attached before Freeze, because a frozen animation can no
        /// longer be changed. The two calls in this class pass no handler.
        /// </summary>
        private AnimationTimeline CreateAnimation(double from, double to, EventHandler whenDone = null)
        {
            IEasingFunction ease = new BackEase { Amplitude = 0.1, EasingMode = EasingMode.EaseOut };
            Duration duration = new Duration(TimeSpan.FromSeconds(0.5));
            DoubleAnimation animation = new DoubleAnimation(from, to, duration) { EasingFunction = ease };
            if (whenDone != null)
            {
                animation.Completed += whenDone;
            }

            animation.Freeze();
            return animation;
        }

        /// <summary>
        /// Back restores the loaded state through OC_Back but, unlike Button_Close_Click, leaves
        /// the profile-setting grid and the main-window mask as they are.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            OC_Back();
        }

        /// <summary>
        /// Discards the user's unapplied edits. The dial, mode box, CPU/XMP boxes and NPU boxes are
        /// reset from FirstMode, FirstSelectSection and the engine's SW_Position and NPU_Position;
        /// then the profile data is synced, the current feature is set back to Main and the page
        /// slides back. It relies on Loaded having run first, since TotalSection and
        /// List_SelectButton are filled there.
        /// </summary>
        public void OC_Back()
        {
            int i;

            // Dial layouts only (1 or 8 positions): the radio button at the engine's SW_Position
            // is checked again and the dial rotated to that button's Tag angle. With 8 positions
            // and SW_Position 3, the Tag is 3 * 45 = 135, so the dial points at 135 degrees.
            // SW_Position must be a valid index into List_SelectButton, or the indexer throws.
            if ((TotalSection == 1) || (TotalSection == 8))
            {
                GameBoost_Angle.RenderTransformOrigin = new Point(0.5, 0.5);
                if ((List_SelectButton != null) && (List_SelectButton.Count > 0))
                {
                    // The guard makes SelectRadioButton_Click return early if checking the button
                    // raises it, so SelectSection is not changed here; it is restored further down
                    // from FirstSelectSection.
                    DataCenter.bGameBoost_Select_rdButton_IsCheck = true;
                    List_SelectButton[DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position].IsChecked = true;
                    DataCenter.bGameBoost_Select_rdButton_IsCheck = false;
                    Rotate.Angle = Convert.ToInt32(List_SelectButton[DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position].Tag);
                    GameBoost_Angle.RenderTransform = Rotate;
                }
            }

            // Only the eight-position layout ties the mode box to the mode: the box is checked
            // when FirstMode is 0. The guard keeps GameBoost_CheckBox_Mode_Click from reacting to
            // this change made from code.
            if (TotalSection == 8)
            {
                DataCenter.bGameBoost_CheckBox_IsCheck = true;
                GameBoost_CheckBox_Mode.IsChecked = (FirstMode == 0);
                DataCenter.bGameBoost_CheckBox_IsCheck = false;
            }
            // Buttons and dial are usable only when the loaded mode is 0.
            // GameBoost_Angle.IsEnabled is set inside the loop, so with an empty List_SelectButton
            // (the checkbox layouts) the dial's enabled state is left untouched.
            if (FirstMode == 0)
            {
                if (List_SelectButton != null)
                {
                    for (i = 0; i < List_SelectButton.Count; i++)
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

                    for (i = 0; i < List_SelectButton.Count; i++)
                    {
                        List_SelectButton[i].IsEnabled = false;
                        GameBoost_Angle.IsEnabled = false;
                    }
                }
            }
            // The working selection and mode return to the values read in Loaded, so a later Apply
            // finds no difference in these two fields.
            SelectSection = FirstSelectSection;
            SW_Mode = FirstMode == 0;
            // The eleven guard flags are raised before any box is set from code, so handlers that
            // test them return early instead of recomputing SelectSection or SelectedNPUSection
            // from half-updated boxes. They are lowered again after the NPU boxes are set.
            DataCenter.bGameBoost_chk_CPU_IsCheck = true;
            DataCenter.bGameBoost_chk_XMP1_IsCheck = true;
            DataCenter.bGameBoost_chk_XMP2_IsCheck = true;
            DataCenter.bGameBoost_chk_XMP3_IsCheck = true;
            DataCenter.bGameBoost_chk_XMP4_IsCheck = true;
            DataCenter.bGameBoost_chk_XMP5_IsCheck = true;
            DataCenter.bGameBoost_CheckBox_IsCheck = true;
            DataCenter.bGameBoost_chk_NPU1_IsCheck = true;
            DataCenter.bGameBoost_chk_NPU2_IsCheck = true;
            DataCenter.bGameBoost_chk_NPU3_IsCheck = true;
            DataCenter.bGameBoost_Select_rdButton_IsCheck = true;
            // Restores the checkbox layouts from SW_Position; the two decodings below are the
            // inverses of the two branches of Parse_SelectSection. Dial layouts (1 and 8) and
            // unlisted sizes such as 5 fall through without touching these boxes.
            switch (TotalSection)
            {
                // Small layouts use a code from 0 to 5: 0 none, 1 chk_CPU, 2 chk_XMP1, 3 chk_XMP2,
                // 4 chk_CPU with chk_XMP1, 5 chk_CPU with chk_XMP2. A value outside 0 to 5 leaves
                // the three boxes as they were.
                case 2:
                case 3:
                case 4:
                case 6:
                case 7:
                    i = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position;
                    switch (i)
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
                // Larger layouts pack the selection into bits: bit 0 is chk_CPU and bits 1 to 3
                // hold which XMP box (1 to 5) is checked. SW_Position 7 (binary 111) gives chk_CPU
                // checked and (7 >> 1) & 7 = 3, so chk_XMP3; a field of 0, 6 or 7 clears all five
                // XMP boxes.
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
                    i = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position & 0x01;
                    if (i.Equals(0x01))
                    {
                        chk_CPU.IsChecked = true;
                    }
                    else
                    {
                        chk_CPU.IsChecked = false;
                    }

                    i = (DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position >> 1) & 0x07;
                    switch (i)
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
            }
            
            // At most one NPU box ends up checked: NPU_Position 1, 2 or 3 checks that box, and any
            // other value, 0 included, clears all three.
            chk_NPU1.IsChecked = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].NPU_Position == 1;
            chk_NPU2.IsChecked = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].NPU_Position == 2;
            chk_NPU3.IsChecked = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].NPU_Position == 3;

            DataCenter.bGameBoost_chk_CPU_IsCheck = false;
            DataCenter.bGameBoost_chk_XMP1_IsCheck = false;
            DataCenter.bGameBoost_chk_XMP2_IsCheck = false;
            DataCenter.bGameBoost_chk_XMP3_IsCheck = false;
            DataCenter.bGameBoost_chk_XMP4_IsCheck = false;
            DataCenter.bGameBoost_chk_XMP5_IsCheck = false;
            DataCenter.bGameBoost_chk_NPU1_IsCheck = false;
            DataCenter.bGameBoost_chk_NPU2_IsCheck = false;
            DataCenter.bGameBoost_chk_NPU3_IsCheck = false;
            DataCenter.bGameBoost_CheckBox_IsCheck = false;
            DataCenter.bGameBoost_Select_rdButton_IsCheck = false;

            DataCenter._Profile_Setting.SyncProfileData();
            DataCenter._CC_CurFeatures = EnumFeatures.Main;
            BeginAnimateContentReplacement_BackToOriginal(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
        }
        /// <summary>
        /// Status value read from the engine on each Loaded, and -1 until then. SW_Mode is derived
        /// as FirstMode == 0 in Loaded and OC_Back, and Button_Apply_Click compares the current
        /// SW_Mode against the same test.
        /// </summary>
        internal int FirstMode = -1;
        internal int SelectCurrentIntex = -1;
        /// <summary>
        /// Copied from the engine's Section on the first Loaded; it chooses the layout: 1 the
        /// two-position dial, 8 the eight-position dial, 2, 3, 4, 6 and 7 the three-box CPU/XMP
        /// page, and multiples of 16 from 16 to 176 the bit-encoded CPU/XMP1-5 page. While it is 0,
        /// Loaded runs its build block.
        /// </summary>
        private int TotalSection;
        /// <summary>
        /// Radio buttons around the dial, indexed by position; each Tag holds that position's dial
        /// angle in degrees. The list stays empty for the checkbox layouts.
        /// </summary>
        private List<RadioButton> List_SelectButton;
        /// <summary>
        /// List_ItemName, List_ItemSemicolon and List_ItemValue are parallel: index i is one info
        /// row (title, colon, text), and UserControl_LayoutUpdated positions the three together, so
        /// they must grow in step.
        /// </summary>
        private List<TextBlock> List_ItemName;
        private List<TextBlock> List_ItemSemicolon;
        private List<TextBlock> List_ItemValue;
        /// <summary>
        /// Starts as FirstMode == 0 and, for the eight-position layout, follows the mode checkbox;
        /// while it is false there, the dial and its buttons are disabled.
        /// </summary>
        internal bool SW_Mode;
        /// <summary>
        /// FirstSelectSection is the selection read at load, SelectSection the working one that
        /// clicks change. For the dials it is a position index; for the checkbox layouts it is the
        /// code built by Parse_SelectSection.
        /// </summary>
        internal int FirstSelectSection;
        internal int SelectSection;
        /// <summary>
        /// NPU stage read at load and the working one (0 none, 1 to 3 a stage); a difference
        /// between these two alone is enough for Button_Apply_Click to add the reboot entry.
        /// </summary>
        internal int FirstSelectNPUSection;
        internal int SelectedNPUSection;
        /// <summary>
        /// Scratch references reused while Loaded builds controls; each new control is added to its
        /// list and to Page_GameBoost before the reference is reused.
        /// </summary>
        private RadioButton RadioButtonBuffer;
        private TextBlock LabelBuffer;
        private TextBlock TextBlockBuffer;
        /// <summary>
        /// One RotateTransform shared by every dial update: changing Angle and reassigning it to
        /// GameBoost_Angle.RenderTransform turns the dial about its centre once
        /// RenderTransformOrigin is set to 0.5, 0.5.
        /// </summary>
        private RotateTransform Rotate = new RotateTransform();
        /// <summary>
        /// Margins for the eight selection buttons, index i for the button whose Tag is i * 45; the
        /// points run clockwise starting from the top of the dial.
        /// </summary>
        private Thickness[] Array_SW_Thickness = new Thickness[]
        {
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
        /// Margins for the two-position layout: index 0 sits low with Tag 180 and index 1 high with
        /// Tag 0, so the dial points down for position 0 and up for position 1.
        /// </summary>
        private Thickness[] Array_OnOff_Thickness = new Thickness[]
        {
            new Thickness(655, 965, 0, 0),
            new Thickness(655, 383, 0, 0)
        };
        /// <summary>
        /// Margins for the GameBoost_Path_HW marker, chosen by the engine's HW_Position in the
        /// eight-position layout; a smaller ring in the same clockwise order as Array_SW_Thickness,
        /// so HW_Position must lie between 0 and 7.
        /// </summary>
        private Thickness[] Array_HW_Thickness = new Thickness[]
        {
            new Thickness(692, 600, 0, 0),
            new Thickness(761, 625, 0, 0),
            new Thickness(790, 695, 0, 0),
            new Thickness(761, 765, 0, 0),
            new Thickness(692, 795, 0, 0),
            new Thickness(623, 765, 0, 0),
            new Thickness(594, 695, 0, 0),
            new Thickness(623, 625, 0, 0)
        };

        /// <summary>
        /// Maps a name to one of the five XMP checkboxes so Loaded can relabel them by number. Any
        /// other name, chk_XMP6 for instance, returns null, which the caller checks before use.
        /// </summary>
        private CheckBox FindControl(string name)
        {
            CheckBox checkControl = null;
            switch (name)
            {
                case "chk_XMP1":
                    checkControl = chk_XMP1;
                    break;
                case "chk_XMP2":
                    checkControl = chk_XMP2;
                    break;
                case "chk_XMP3":
                    checkControl = chk_XMP3;
                    break;
                case "chk_XMP4":
                    checkControl = chk_XMP4;
                    break;
                case "chk_XMP5":
                    checkControl = chk_XMP5;
                    break;
            }

            return checkControl;
        }

        /// <summary>
        /// 開始時處理
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs each time the control loads. The block under TotalSection == 0 creates the
            // dynamic controls once; the part after it re-reads mode, selection and NPU stage from
            // the engine and sets the controls to match, so reopening the page shows the engine's
            // current state.
            int i;
            BitArray numbers;
            bool countingMain, memoryBoost1;
            int index = 1, count, count2;
            // The current feature is switched to Game_Boost before SyncProfileData is called;
            // OC_Back switches it back to Main.
            DataCenter._CC_CurFeatures = EnumFeatures.Game_Boost;
            DataCenter._Profile_Setting.SyncProfileData();
            if (TotalSection == 0)
            {
                #region Initialize UI

                List_SelectButton = new List<RadioButton>();
                // A BoardButton other than 1 disables the mode box; the same value decides below
                // whether the info area gets both HW and SW rows or the SW row alone.
                if (DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].BoardButton != 0x01)
                {
                    GameBoost_CheckBox_Mode.IsEnabled = false;
                }

                TotalSection = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].Section;
                // Of the ID values handled, only ID 1 together with Section 8 shows the
                // description title and text; IDs 2 and 3 change nothing.
                switch (Convert.ToInt32(DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].ID))
                {
                    case 1:
                        if (DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].Section == 8)
                        {
                            GameBoost_Desc_Title.Visibility = Visibility.Visible;
                            GameBoost_Desc.Visibility = Visibility.Visible;
                        }
                        break;
                    case 2:
                        break;
                    case 3:
                        break;
                }
                Label_Title.Text = DataCenter.str_GAMEBOOST;
                // Page_GameBoost (dial) and Page_GameBoost_3_Buttons (checkboxes) are shown under
                // opposite conditions, so exactly one of them is visible once both blocks have
                // run.
                if ((TotalSection == 1) || (TotalSection == 8))
                {
                    Page_GameBoost.Visibility = Visibility.Visible;
                }
                else
                {
                    Page_GameBoost.Visibility = Visibility.Collapsed;
                }

                // NPU boxes start labelled as three stages. When OtherStatus[17] is positive and
                // OtherStatus[22] is 0, a single box labelled NPU remains; when OtherStatus[17] is
                // 0 and the first memory entry has byDDRTypeID 18, tb_AIBOOST and all three NPU
                // boxes are hidden.
                chk_NPU1.Content = "NPU" + Environment.NewLine + "(Stage 1)";
                chk_NPU2.Content = "NPU" + Environment.NewLine + "(Stage 2)";
                chk_NPU3.Content = "NPU" + Environment.NewLine + "(Stage 3)";
                if (DataCenter.SM_CC_Engine.OtherStatus[17] > 0)
                {
                    if (DataCenter.SM_CC_Engine.OtherStatus[22] == 0)
                    {
                        chk_NPU1.Content = "NPU";
                        chk_NPU2.Visibility = Visibility.Hidden;
                        chk_NPU3.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    if (18 == DataCenter.SM_CC_Engine.CurMemoryInfo[0].byDDRTypeID)
                    {
                        tb_AIBOOST.Visibility = Visibility.Hidden;
                        chk_NPU1.Visibility = Visibility.Hidden;
                        chk_NPU2.Visibility = Visibility.Hidden;
                        chk_NPU3.Visibility = Visibility.Hidden;
                    }
                }
                if ((TotalSection != 1) && (TotalSection != 8))
                {
                    Page_GameBoost_3_Buttons.Visibility = Visibility.Visible;
                }
                else
                {
                    Page_GameBoost_3_Buttons.Visibility = Visibility.Collapsed;
                }
                // On the checkbox page with IsIntel false, tb_XMP and sp_Memory are hidden, and
                // the NPU boxes shrink to one (OtherStatus[17] positive) or are hidden with
                // tb_AIBOOST. Nothing later in Loaded makes tb_XMP or sp_Memory visible again,
                // though the bit-encoded case may still move them.
                if ((Page_GameBoost_3_Buttons.Visibility == Visibility.Visible) && (!DataCenter.PlatformInfo.CPUInfo.IsIntel))
                {
                    if (DataCenter.SM_CC_Engine.OtherStatus[17] > 0)
                    {
                        chk_NPU1.Content = "NPU";
                        chk_NPU2.Visibility = Visibility.Hidden;
                        chk_NPU3.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        tb_AIBOOST.Visibility = Visibility.Hidden;
                        chk_NPU1.Visibility = Visibility.Hidden;
                        chk_NPU2.Visibility = Visibility.Hidden;
                        chk_NPU3.Visibility = Visibility.Hidden;
                    }
                    tb_XMP.Visibility = Visibility.Hidden;
                    sp_Memory.Visibility = Visibility.Hidden;
                }

                // Layout-specific build. Sizes without a case here, such as 5 or 7, keep the
                // checkbox page with all of its groups as they stand.
                switch (TotalSection)
                {
                    // Two-position layout: button 0 gets Tag 180 and button 1 Tag 0, and each
                    // shows ON when its entry's Pos is 0 and OFF otherwise. These buttons react
                    // through Checked rather than Click, so checking them from code is wrapped in
                    // the guard flag.
                    case 1:
                        GameBoost_CheckBox_Mode.Tag = "Single";
                        List_SelectButton = new List<RadioButton>();
                        for (i = 0; i < 2; i++)
                        {
                            RadioButtonBuffer = new RadioButton();
                            RadioButtonBuffer.SetResourceReference(StyleProperty, "Style_RadioButton_FanControl");
                            RadioButtonBuffer.Content = (DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].GAME_BOOST_Info[i].Pos == 0x00 ? TryFindResource("T_BM_ON") as string : TryFindResource("T_BM_OFF") as string);
                            RadioButtonBuffer.Margin = Array_OnOff_Thickness[i];
                            RadioButtonBuffer.Tag = 180 - (i * 180);
                            RadioButtonBuffer.Checked += new RoutedEventHandler(SelectRadioButton_Click);
                            List_SelectButton.Add(RadioButtonBuffer);
                            Page_GameBoost.Children.Add(List_SelectButton[i]);
                            // For the stored position the button is checked under the guard, then
                            // SelectRadioButton_Click is called directly with the guard lowered so
                            // the dial turns. SW_Position 1 gives Tag 0, angle 0 and SelectSection
                            // 1; the later assignment from FirstSelectSection sets SelectSection
                            // again.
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
                    // Case 2 hides tb_GAMEBOOST, sp_BOOST and chk_XMP2; case 3 hides tb_GAMEBOOST
                    // and sp_BOOST; case 4 hides tb_XMP and sp_Memory; case 6 hides chk_XMP2.
                    case 2:
                        tb_GAMEBOOST.Visibility = Visibility.Hidden;
                        sp_BOOST.Visibility = Visibility.Hidden;
                        chk_XMP2.Visibility = Visibility.Hidden;
                        break;
                    case 3:
                        tb_GAMEBOOST.Visibility = Visibility.Hidden;
                        sp_BOOST.Visibility = Visibility.Hidden;
                        break;
                    case 4:
                        tb_XMP.Visibility = Visibility.Hidden;
                        sp_Memory.Visibility = Visibility.Hidden;
                        break;
                    case 6:
                        chk_XMP2.Visibility = Visibility.Hidden;
                        break;
                    // Eight-position layout: button i shows its entry's Pos, sits at
                    // Array_SW_Thickness[i] and carries angle i * 45, so button 5 sits at 225
                    // degrees. These buttons use Click, and the HW marker is placed at the
                    // engine's HW_Position.
                    case 8:
                        GameBoost_CheckBox_Mode.Tag = "Multi";
                        GameBoost_BG.Source = TryFindResource("PNG_pop_gameboost_img_eight") as BitmapImage;
                        List_SelectButton = new List<RadioButton>();
                        for (i = 0; i < TotalSection; i++)
                        {
                            RadioButtonBuffer = new RadioButton();
                            RadioButtonBuffer.SetResourceReference(StyleProperty, "Style_RadioButton_FanControl");
                            RadioButtonBuffer.Content = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].GAME_BOOST_Info[i].Pos.ToString(DataCenter.TheCulture);
                            RadioButtonBuffer.Margin = Array_SW_Thickness[i];
                            RadioButtonBuffer.Tag = i * 45;
                            RadioButtonBuffer.Click += new RoutedEventHandler(SelectRadioButton_Click);
                            List_SelectButton.Add(RadioButtonBuffer);
                            Page_GameBoost.Children.Add(List_SelectButton[i]);
                        }
                        GameBoost_Path_HW.Margin = Array_HW_Thickness[DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].HW_Position];
                        GameBoost_Path_HW.Visibility = Visibility.Visible;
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
                        // The byte cast keeps only the low 8 bits of OtherStatus[3]; BitArray bit
                        // k is bit k of that byte, least significant first. countingMain is true
                        // when bit 4 of TotalSection is clear, which holds for 32, 64, 96, 128 and
                        // 160 but not for 16, 48, 80, 112, 144 or 176. memoryBoost1 is bit 0.
                        byte[] num = { (byte)DataCenter.SM_CC_Engine.OtherStatus[3] };
                        numbers = new BitArray(num);
                        countingMain = (TotalSection & 16).Equals(0x00);
                        memoryBoost1 = numbers.Get(0);
                        // count is the number of set bits among the low five of OtherStatus[3],
                        // and count2 is OtherStatus[26]. XMP box k (2 to 5) shows when bit k-1 is
                        // set or count + count2 exceeds k-1. With OtherStatus[3] = 3 and count2 =
                        // 2: count is 2, XMP2 to XMP4 show, XMP5 collapses, and the loop relabels
                        // chk_XMP3 as iEXPO1 and chk_XMP4 as iEXPO2. chk_XMP1's visibility is not
                        // changed here.
                        count = Convert.ToString((Convert.ToByte(num[0] & 0x1F)), 2).Count(c => c == '1');
                        count2 = DataCenter.SM_CC_Engine.OtherStatus[26];
                        if (memoryBoost1)
                        {
                            chk_XMP2.Visibility = (numbers.Get(1) || ((count + count2) > 1) ? Visibility.Visible : Visibility.Collapsed);
                            chk_XMP3.Visibility = numbers.Get(2) || ((count + count2) > 2) ? Visibility.Visible : Visibility.Collapsed;
                            chk_XMP4.Visibility = numbers.Get(3) || ((count + count2) > 3) ? Visibility.Visible : Visibility.Collapsed;
                            chk_XMP5.Visibility = numbers.Get(4) || ((count + count2) > 4) ? Visibility.Visible : Visibility.Collapsed;
                            if (count2 > 0)
                            {
                                for (i = count + 1; i <= (count + count2); i++)
                                {
                                    // Numbers above 5 yield null from FindControl and are skipped,
                                    // so count + count2 may exceed the number of boxes.
                                    CheckBox FindctlInstance = FindControl(string.Format("chk_XMP{0}", i));
                                    if (FindctlInstance != null)
                                    {
                                        FindctlInstance.Content = string.Format("iEXPO{0}", i - count);
                                    }
                                }
                            }
                        }
                        else
                        {
                            tb_XMP.Visibility = Visibility.Hidden;
                            sp_Memory.Visibility = Visibility.Hidden;
                        }

                        // For countingMain sizes, a positive OtherStatus[17] hides tb_GAMEBOOST
                        // and chk_CPU and places tb_AIBOOST at left 186 with chk_NPU1's margin
                        // zeroed. When it is 0, tb_GAMEBOOST and sp_BOOST are hidden and, if
                        // memoryBoost1 is set, tb_XMP and sp_Memory are moved to fixed positions.
                        if ((countingMain) && (DataCenter.SM_CC_Engine.OtherStatus[17] > 0))
                        {
                            tb_GAMEBOOST.Visibility = Visibility.Hidden;
                            chk_CPU.Visibility = Visibility.Hidden;
                            Canvas.SetLeft(tb_AIBOOST, 186);
                            chk_NPU1.Margin = new Thickness(0);
                        }
                        else if ((countingMain) && (DataCenter.SM_CC_Engine.OtherStatus[17] == 0))
                        {
                            tb_GAMEBOOST.Visibility = Visibility.Hidden;
                            sp_BOOST.Visibility = Visibility.Hidden;
                            if (memoryBoost1)
                            {
                                Canvas.SetTop(tb_XMP, 0x00FB);
                                sp_Memory.Margin = new Thickness(186, 341, 0, 0);
                            }
                        }

                        break;
                }

                // Info rows follow. Each row adds a title, a colon and a text block to the three
                // lists in the same order, so index i stays aligned across them for
                // UserControl_LayoutUpdated.
                List_ItemName = new List<TextBlock>();
                List_ItemSemicolon = new List<TextBlock>();
                List_ItemValue = new List<TextBlock>();

                // With BoardButton 1 there are two rows, HW first and SW second; otherwise only
                // the SW row is added, whose colon is also top-aligned.
                if (DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].BoardButton == 0x01)
                {
                    for (i = 0; i < 2; i++)
                    {
                        LabelBuffer = new TextBlock();
                        LabelBuffer.Width = 250;
                        LabelBuffer.Height = 90;
                        LabelBuffer.Text = (i == 0 ? TryFindResource("T_HW") as string : TryFindResource("T_SW") as string);
                        LabelBuffer.SetResourceReference(StyleProperty, "Style_UserScenarioPOP_Gameboost_Title_AlignmentRight");
                        LabelBuffer.TextAlignment = TextAlignment.Right;
                        List_ItemName.Add(LabelBuffer);
                        Page_GameBoost.Children.Add(List_ItemName[i]);
                        LabelBuffer = new TextBlock();
                        LabelBuffer.Width = 10;
                        LabelBuffer.Text = ":";
                        LabelBuffer.SetResourceReference(StyleProperty, "Style_UserScenarioPOP_Gameboost_Title_AlignmentRight");
                        LabelBuffer.TextAlignment = TextAlignment.Right;
                        List_ItemSemicolon.Add(LabelBuffer);
                        Page_GameBoost.Children.Add(List_ItemSemicolon[i]);
                        TextBlockBuffer = new TextBlock();
                        TextBlockBuffer.Width = 1200;
                        TextBlockBuffer.Height = 90;
                        TextBlockBuffer.Text = (i == 0 ? TryFindResource("T_GameBoost_HW") as string : TryFindResource("T_GameBoost_SW") as string);
                        TextBlockBuffer.SetResourceReference(StyleProperty, "Style_UserScenarioPOP_Gameboost_Content");
                        List_ItemValue.Add(TextBlockBuffer);
                        Page_GameBoost.Children.Add(List_ItemValue[i]);
                    }
                }
                else
                {
                    LabelBuffer = new TextBlock();
                    LabelBuffer.Width = 250;
                    LabelBuffer.Height = 90;
                    LabelBuffer.Text = TryFindResource("T_SW") as string;
                    LabelBuffer.SetResourceReference(StyleProperty, "Style_UserScenarioPOP_Gameboost_Title_AlignmentRight");
                    LabelBuffer.TextAlignment = TextAlignment.Right;
                    List_ItemName.Add(LabelBuffer);
                    Page_GameBoost.Children.Add(List_ItemName[0]);
                    LabelBuffer = new TextBlock();
                    LabelBuffer.Width = 10;
                    LabelBuffer.Text = ":";
                    LabelBuffer.SetResourceReference(StyleProperty, "Style_UserScenarioPOP_Gameboost_Title_AlignmentRight");
                    LabelBuffer.TextAlignment = TextAlignment.Right;
                    LabelBuffer.VerticalAlignment = VerticalAlignment.Top;
                    List_ItemSemicolon.Add(LabelBuffer);
                    Page_GameBoost.Children.Add(List_ItemSemicolon[0]);
                    TextBlockBuffer = new TextBlock();
                    TextBlockBuffer.Width = 1200;
                    TextBlockBuffer.Height = 90;
                    TextBlockBuffer.Text = TryFindResource("T_GameBoost_SW") as string;
                    TextBlockBuffer.SetResourceReference(StyleProperty, "Style_UserScenarioPOP_Gameboost_Content");
                    List_ItemValue.Add(TextBlockBuffer);
                    Page_GameBoost.Children.Add(List_ItemValue[0]);
                }

                // Dial layouts add one row per position: a T_Set_On row for section 1, and eight
                // rows titled T_Set plus that entry's Pos for section 8. The text is decoded with
                // Encoding.Default from the entry's Info bytes, taking the length from
                // SM_CC_Engine_Set's InfoLenth; that length must not exceed the Info array, or
                // GetString throws.
                if ((TotalSection == 1) || (TotalSection == 8))
                {
                    for (i = 0; i < TotalSection; i++)
                    {
                        LabelBuffer = new TextBlock();
                        LabelBuffer.Width = 250;
                        LabelBuffer.Height = 90;
                        if (TotalSection == 1)
                        {
                            LabelBuffer.Text = TryFindResource("T_Set_On") as string;
                        }
                        else
                        {
                            LabelBuffer.Text = (TryFindResource("T_Set") as string) + " " + DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].GAME_BOOST_Info[i].Pos.ToString(DataCenter.TheCulture);
                        }
                        LabelBuffer.SetResourceReference(StyleProperty, "Style_UserScenarioPOP_Gameboost_Title_AlignmentRight");
                        LabelBuffer.TextAlignment = TextAlignment.Right;
                        List_ItemName.Add(LabelBuffer);
                        Page_GameBoost.Children.Add(List_ItemName[List_ItemName.Count - 1]);
                        LabelBuffer = new TextBlock();
                        LabelBuffer.Width = 10;
                        LabelBuffer.Text = ":";
                        LabelBuffer.SetResourceReference(StyleProperty, "Style_UserScenarioPOP_Gameboost_Title_AlignmentRight");
                        LabelBuffer.TextAlignment = TextAlignment.Right;
                        List_ItemSemicolon.Add(LabelBuffer);
                        Page_GameBoost.Children.Add(List_ItemSemicolon[List_ItemSemicolon.Count - 1]);
                        TextBlockBuffer = new TextBlock();
                        TextBlockBuffer.Width = 1200;
                        TextBlockBuffer.Height = 90;
                        TextBlockBuffer.TextWrapping = TextWrapping.WrapWithOverflow;
                        TextBlockBuffer.Text = Encoding.Default.GetString(DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].GAME_BOOST_Info[i].Info,
                                                                                0,
                                                                                DataCenter.SM_CC_Engine_Set.GAME_BOOST_Item[0].GAME_BOOST_Info[i].InfoLenth);
                        TextBlockBuffer.SetResourceReference(StyleProperty, "Style_UserScenarioPOP_Gameboost_Content");
                        List_ItemValue.Add(TextBlockBuffer);
                        Page_GameBoost.Children.Add(List_ItemValue[List_ItemValue.Count - 1]);
                    }
                }

                // The two-position layout also gets an off row whose text is T_BM_Disable with
                // each "***" replaced by the page title. With BoardButton 1 this gives four rows:
                // HW, SW, on, off.
                if (TotalSection == 1)
                {
                    LabelBuffer = new TextBlock();
                    LabelBuffer.Width = 250;
                    LabelBuffer.Height = 90;
                    LabelBuffer.Text = TryFindResource("T_BM_Set_Off") as string;
                    LabelBuffer.SetResourceReference(StyleProperty, "Style_UserScenarioPOP_Gameboost_Title_AlignmentRight");
                    LabelBuffer.TextAlignment = TextAlignment.Right;
                    List_ItemName.Add(LabelBuffer);
                    Page_GameBoost.Children.Add(List_ItemName[List_ItemName.Count - 1]);
                    LabelBuffer = new TextBlock();
                    LabelBuffer.Width = 10;
                    LabelBuffer.Text = ":";
                    LabelBuffer.SetResourceReference(StyleProperty, "Style_UserScenarioPOP_Gameboost_Title_AlignmentRight");
                    LabelBuffer.TextAlignment = TextAlignment.Right;
                    List_ItemSemicolon.Add(LabelBuffer);
                    Page_GameBoost.Children.Add(List_ItemSemicolon[List_ItemSemicolon.Count - 1]);
                    TextBlockBuffer = new TextBlock();
                    TextBlockBuffer.Width = 1200;
                    TextBlockBuffer.Height = 90;
                    TextBlockBuffer.TextWrapping = TextWrapping.WrapWithOverflow;
                    string strd = (TryFindResource("T_BM_Disable") as string).Replace("***", Label_Title.Text);
                    TextBlockBuffer.Text = strd;
                    TextBlockBuffer.SetResourceReference(StyleProperty, "Style_UserScenarioPOP_Gameboost_Content");
                    List_ItemValue.Add(TextBlockBuffer);
                    Page_GameBoost.Children.Add(List_ItemValue[List_ItemValue.Count - 1]);
                }

                // Row positions are set on the first layout pass, once the text blocks have an
                // ActualHeight; the handler unsubscribes itself afterwards.
                LayoutUpdated += new EventHandler(UserControl_LayoutUpdated);

                #endregion
            }

            // Mode and selection are re-read on every load. With Status 0 the selection is taken
            // from SW_Position, otherwise from HW_Position, and SelectSection starts equal to it.
            FirstMode = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].Status;
            SW_Mode = FirstMode == 0x00;
            if (SW_Mode)
            {
                FirstSelectSection = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position;
            }
            else
            {
                FirstSelectSection = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].HW_Position;
            }
            SelectSection = FirstSelectSection;
            DataCenter.bGameBoost_chk_CPU_IsCheck = true;
            DataCenter.bGameBoost_chk_XMP1_IsCheck = true;
            DataCenter.bGameBoost_chk_XMP2_IsCheck = true;
            DataCenter.bGameBoost_chk_XMP3_IsCheck = true;
            DataCenter.bGameBoost_chk_XMP4_IsCheck = true;
            DataCenter.bGameBoost_chk_XMP5_IsCheck = true;
            DataCenter.bGameBoost_CheckBox_IsCheck = true;
            DataCenter.bGameBoost_chk_NPU1_IsCheck = true;
            DataCenter.bGameBoost_chk_NPU2_IsCheck = true;
            DataCenter.bGameBoost_chk_NPU3_IsCheck = true;
            DataCenter.bGameBoost_Select_rdButton_IsCheck = true;
            // Same CPU/XMP decoding as in OC_Back for the checkbox layouts; the dial layouts set
            // their background image and mode box here.
            switch (TotalSection)
            {
                case 2:
                case 3:
                case 4:
                case 6:
                case 7:
                    index = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position;
                    switch (index)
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
                // Two-position layout: the mode box is checked when SW_Position is 1. The dial
                // buttons are not revisited here; they are set while they are built.
                case 1:
                    GameBoost_BG.Source = TryFindResource("PNG_pop_gameboost_img_two") as BitmapImage;
                    if (DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position == 1)
                    {
                        GameBoost_CheckBox_Mode.IsChecked = true;
                    }
                    else
                    {
                        GameBoost_CheckBox_Mode.IsChecked = false;
                    }
                    break;
                // Eight-position layout: the mode box mirrors SW_Mode, the button at SW_Position
                // is checked, and the dial turns to it through a direct SelectRadioButton_Click
                // call, which also sets SelectSection to angle / 45. With SW_Mode false the
                // buttons and dial are disabled. SW_Position 5 gives angle 225 and SelectSection
                // 5.
                case 8:
                    GameBoost_CheckBox_Mode.Tag = "Multi";
                    GameBoost_BG.Source = TryFindResource("PNG_pop_gameboost_img_eight") as BitmapImage;
                    if (SW_Mode)
                    {
                        GameBoost_CheckBox_Mode.IsChecked = true;
                    }
                    else
                    {
                        GameBoost_CheckBox_Mode.IsChecked = false;
                    }
                    for (i = 0; i < 8; i++)
                    {
                        if (i == DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position)
                        {
                            DataCenter.bGameBoost_Select_rdButton_IsCheck = true;
                            List_SelectButton[i].IsChecked = true;
                            DataCenter.bGameBoost_Select_rdButton_IsCheck = false;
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
                    // Bit-encoded layouts decode SW_Position as in OC_Back: 5 (binary 101) checks
                    // chk_CPU and, since (5 >> 1) & 7 = 2, chk_XMP2.
                    i = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position & 0x01;
                    if (i.Equals(0x01))
                    {
                        chk_CPU.IsChecked = true;
                    }
                    else
                    {
                        chk_CPU.IsChecked = false;
                    }

                    i = (DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position >> 1) & 0x07;
                    switch (i)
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
            }
            // FirstSelectNPUSection is captured from the engine, and SelectedNPUSection starts
            // from it until an NPU box is clicked.
            FirstSelectNPUSection = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].NPU_Position;
            SelectedNPUSection = FirstSelectNPUSection;

            // The boxes mirror the engine's NPU_Position; any value outside 1 to 3 leaves all
            // three cleared.
            chk_NPU1.IsChecked = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].NPU_Position == 1;
            chk_NPU2.IsChecked = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].NPU_Position == 2;
            chk_NPU3.IsChecked = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].NPU_Position == 3;

            // Guards are lowered only after every control has been set, so later user clicks are
            // handled normally.
            DataCenter.bGameBoost_chk_CPU_IsCheck = false;
            DataCenter.bGameBoost_chk_XMP1_IsCheck = false;
            DataCenter.bGameBoost_chk_XMP2_IsCheck = false;
            DataCenter.bGameBoost_chk_XMP3_IsCheck = false;
            DataCenter.bGameBoost_chk_XMP4_IsCheck = false;
            DataCenter.bGameBoost_chk_XMP5_IsCheck = false;
            DataCenter.bGameBoost_chk_NPU1_IsCheck = false;
            DataCenter.bGameBoost_chk_NPU2_IsCheck = false;
            DataCenter.bGameBoost_chk_NPU3_IsCheck = false;
            DataCenter.bGameBoost_CheckBox_IsCheck = false;
            DataCenter.bGameBoost_Select_rdButton_IsCheck = false;
        }

        /// <summary>
        /// Stacks the info rows from top 300: title at x 1288, colon at 1538 and text at 1577, with
        /// each following row lower by the previous text block's ActualHeight. With heights of 90
        /// the rows sit at 300, 390 and 480. The handler removes itself after one pass, so later
        /// layouts do not move the rows.
        /// </summary>
        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {
            double TopOffSet = 300;

            for (int i = 0; i < List_ItemName.Count; i++)
            {
                List_ItemName[i].Margin = new Thickness(1288, TopOffSet, 0, 0);
                List_ItemSemicolon[i].Margin = new Thickness(1538, TopOffSet, 0, 0);
                List_ItemValue[i].Margin = new Thickness(1577, TopOffSet, 0, 0);
                TopOffSet += List_ItemValue[i].ActualHeight;
            }
            // A new delegate for the same method on the same instance compares equal to the
            // subscribed one, so this removal detaches the handler.
            LayoutUpdated -= new EventHandler(UserControl_LayoutUpdated);
        }

        /// <summary>
        /// Ignored while the guard is up. For the two-position layout a click toggles SelectSection
        /// between 0 and 1 without turning the dial or changing the buttons. For the eight-position
        /// layout it copies the box into SW_Mode and enables the buttons and dial when it is true,
        /// disabling them otherwise. Other layouts are unaffected.
        /// </summary>
        private void GameBoost_CheckBox_Mode_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bGameBoost_CheckBox_IsCheck)
            {
                if (TotalSection == 1)
                {
                    if (SelectSection == 0x00)
                    {
                        SelectSection = 1;
                    }
                    else
                    {
                        SelectSection = 0;
                    }
                }
                else if (TotalSection == 8)
                {
                    // IsChecked.Value throws if the box is in its null (indeterminate) state.
                    SW_Mode = GameBoost_CheckBox_Mode.IsChecked.Value;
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
        /// Unless the guard is up, turns the dial to the sender's Tag angle and derives
        /// SelectSection from it. Two-position: 180 gives 0, any other angle 1. Otherwise angle /
        /// 45, so Tag 270 gives 6. The sender must be a RadioButton with a numeric Tag, like the
        /// buttons built in Loaded.
        /// </summary>
        private void SelectRadioButton_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bGameBoost_Select_rdButton_IsCheck)
            {
                GameBoost_Angle.RenderTransformOrigin = new Point(0.5, 0.5);
                Rotate.Angle = Convert.ToDouble((sender as RadioButton).Tag, DataCenter.TheCulture);
                GameBoost_Angle.RenderTransform = Rotate;
                if (TotalSection == 1)
                {
                    if (Rotate.Angle == 180)
                    {
                        SelectSection = 0;
                    }
                    else
                    {
                        SelectSection = 1;
                    }
                }
                else
                {
                    SelectSection = Convert.ToInt32(Rotate.Angle / 45);
                }
            }
        }

        /// <summary>
        /// Clicking the dial itself steps the selection. Two-position: it toggles between angle 0
        /// (SelectSection 1) and 180 (SelectSection 0). Otherwise it moves to the next position and
        /// wraps at TotalSection, so with 8 positions 7 goes to 0, and the angle becomes
        /// SelectSection * 45.
        /// </summary>
        private void GameBoost_Angle_Click(object sender, RoutedEventArgs e)
        {
            if (TotalSection == 1)
            {
                if (SelectSection == 0x00)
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

                // The radio buttons are then set to match with the guard up, so
                // SelectRadioButton_Click, reached through the Checked event of the two-position
                // buttons, does not run again.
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
                SelectSection++;

                if (SelectSection >= TotalSection)
                {
                    SelectSection = 0;
                }

                GameBoost_Angle.RenderTransformOrigin = new Point(0.5, 0.5);
                Rotate.Angle = (SelectSection * 45);
                GameBoost_Angle.RenderTransform = Rotate;
                DataCenter.bGameBoost_Select_rdButton_IsCheck = true;
                // List_SelectButton is indexed from 0 to TotalSection - 1 here, which matches the
                // eight buttons built for section 8.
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
        /// Clears OC_ChangeMode, then adds Game_Boost to the reboot list once (the Contains check
        /// prevents duplicates) if the mode, the position or the NPU stage differs from what was
        /// loaded. The reboot message is shown in either case. This method itself builds no
        /// command; Apply_GameBoost_Setting does.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.OC_ChangeMode = false;
            if ((SW_Mode != (FirstMode == 0x00)) || (FirstSelectSection != SelectSection) || (FirstSelectNPUSection != SelectedNPUSection))
            {
                if (!DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.Game_Boost))
                {
                    DataCenter.List_CC_Reboot_Features.Add(EnumFeatures.Game_Boost);
                }
            }
            DataCenter.User_Scenario.ShowRebootMsg();
        }

        /// <summary>
        /// Sends the current selection as UTF-8 text "SetGameBoost;&lt;code&gt;", with ";&lt;NPU
        /// stage&gt;" appended in several cases when OtherStatus[17] is positive. The bytes go into
        /// DataCenter.CMD_CC_Engine_TransferCMD from offset 8 after it is resized to 8 + length, so
        /// its first eight bytes keep what they held, and the array is passed to C_Client.SendData
        /// with 9999. TotalSection values without a case send nothing.
        /// </summary>
        internal void Apply_GameBoost_Setting()
        {
            byte[] buffer;

            switch (TotalSection)
            {
                // Two-position: code 1 when SelectSection is 1, otherwise 0. With SelectSection 1
                // and NPU stage 2 the text is "SetGameBoost;1;2", 16 bytes, so the array becomes
                // 24 bytes long.
                case 1:
                    if (SelectSection == 0x01)
                    {
                        if (DataCenter.SM_CC_Engine.OtherStatus[17] > 0)
                        {
                            buffer = Encoding.UTF8.GetBytes(string.Format("SetGameBoost;1;{0}", SelectedNPUSection));
                        }
                        else
                        {
                            buffer = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;1"));
                        }
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + buffer.Length);
                        Array.Copy(buffer, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, buffer.Length);

                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                    }
                    else
                    {
                        if (DataCenter.SM_CC_Engine.OtherStatus[17] > 0)
                        {
                            buffer = Encoding.UTF8.GetBytes(string.Format("SetGameBoost;0;{0}", SelectedNPUSection));
                        }
                        else
                        {
                            buffer = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;0"));
                        }
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + buffer.Length);
                        Array.Copy(buffer, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, buffer.Length);

                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                    }
                    break;
                // Eight-position: with the mode box checked, the code is the SelectSection read
                // through DataCenter._GameBoost rather than this instance's field; with the box
                // cleared, the literal code 99 is sent. No NPU stage is appended here.
                case 8:
                    if (GameBoost_CheckBox_Mode.IsChecked.Value)
                    {
                        buffer = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;" + DataCenter._GameBoost.SelectSection.ToString(DataCenter.TheCulture)));
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + buffer.Length);
                        Array.Copy(buffer, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, buffer.Length);

                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                    }
                    else
                    {
                        buffer = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;99"));
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + buffer.Length);
                        Array.Copy(buffer, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, buffer.Length);

                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                    }
                    break;
                // Checkbox layouts recompute the code from the boxes through Parse_SelectSection,
                // which also stores it in SelectSection. A small layout with chk_CPU and chk_XMP1
                // checked gives 4, so the text is "SetGameBoost;4".
                case 2:
                case 3:
                case 4:
                case 6:
                case 7:
                    if (DataCenter.SM_CC_Engine.OtherStatus[17] > 0)
                    {
                        buffer = Encoding.UTF8.GetBytes(string.Format("SetGameBoost;{0};{1}", Parse_SelectSection(), SelectedNPUSection));
                    }
                    else
                    {
                        buffer = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;") + Parse_SelectSection().ToString(DataCenter.TheCulture));
                    }

                    Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + buffer.Length);
                    Array.Copy(buffer, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, buffer.Length);

                    C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                    break;
                // Same command shape as the small layouts; only Parse_SelectSection's encoding
                // differs, so chk_CPU with chk_XMP2 gives (2 << 1) + 1 = 5.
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
                    if (DataCenter.SM_CC_Engine.OtherStatus[17] > 0)
                    {
                        buffer = Encoding.UTF8.GetBytes(string.Format("SetGameBoost;{0};{1}", Parse_SelectSection(), SelectedNPUSection));
                    }
                    else
                    {
                        buffer = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;") + Parse_SelectSection().ToString(DataCenter.TheCulture));
                    }

                    Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + buffer.Length);
                    Array.Copy(buffer, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, buffer.Length);

                    C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                    break;
            }
        }

        /// <summary>
        /// 勾選選項處理
        /// </summary>
        private void Chk_CPU_Click(object sender, RoutedEventArgs e)
        {
            // Recomputes SelectSection from the boxes after a user click; skipped while the guard
            // is up.
            if (!DataCenter.bGameBoost_chk_CPU_IsCheck)
            {
                Parse_SelectSection();
            }
        }

        /// <summary>
        /// XMP boxes act as one-of-five: checking one clears the other four, clearing it leaves the
        /// rest alone, and the code is then recomputed. If two did end up checked, the bit-encoded
        /// branch of Parse_SelectSection would take the lowest-numbered one.
        /// </summary>
        private void Chk_XMP1_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bGameBoost_chk_XMP1_IsCheck)
            {
                if ((sender as CheckBox).IsChecked.GetValueOrDefault())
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
        /// Same one-of-five rule as Chk_XMP1_Click, with chk_XMP2 as the box that stays checked.
        /// </summary>
        private void Chk_XMP2_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bGameBoost_chk_XMP2_IsCheck)
            {
                if ((sender as CheckBox).IsChecked.GetValueOrDefault())
                {
                    chk_XMP1.IsChecked = false;
                    chk_XMP3.IsChecked = false;
                    chk_XMP4.IsChecked = false;
                    chk_XMP5.IsChecked = false;
                }
                Parse_SelectSection();
            }
        }

        private void Chk_XMP3_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bGameBoost_chk_XMP3_IsCheck)
            {
                if ((sender as CheckBox).IsChecked.GetValueOrDefault())
                {
                    chk_XMP1.IsChecked = false;
                    chk_XMP2.IsChecked = false;
                    chk_XMP4.IsChecked = false;
                    chk_XMP5.IsChecked = false;
                }
                Parse_SelectSection();
            }
        }

        private void Chk_XMP4_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bGameBoost_chk_XMP4_IsCheck)
            {
                if ((sender as CheckBox).IsChecked.GetValueOrDefault())
                {
                    chk_XMP1.IsChecked = false;
                    chk_XMP2.IsChecked = false;
                    chk_XMP3.IsChecked = false;
                    chk_XMP5.IsChecked = false;
                }
                Parse_SelectSection();
            }
        }

        private void Chk_XMP5_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bGameBoost_chk_XMP5_IsCheck)
            {
                if ((sender as CheckBox).IsChecked.GetValueOrDefault())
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
        /// Checking stage 1 sets SelectedNPUSection to 1; clearing it sets 0. The other two boxes
        /// are cleared only when OtherStatus[22] is positive; Loaded hides them when
        /// OtherStatus[17] is positive and OtherStatus[22] is 0.
        /// </summary>
        private void Chk_NPU1_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bGameBoost_chk_NPU1_IsCheck)
            {
                if ((sender as CheckBox).IsChecked.GetValueOrDefault())
                {
                    SelectedNPUSection = 1;
                    if (DataCenter.SM_CC_Engine.OtherStatus[22] > 0)
                    {
                        // Their guards are raised while they are cleared, so their handlers do not
                        // reset SelectedNPUSection to 0.
                        DataCenter.bGameBoost_chk_NPU2_IsCheck = true;
                        DataCenter.bGameBoost_chk_NPU3_IsCheck = true;
                        chk_NPU2.IsChecked = false;
                        chk_NPU3.IsChecked = false;
                        DataCenter.bGameBoost_chk_NPU2_IsCheck = false;
                        DataCenter.bGameBoost_chk_NPU3_IsCheck = false;
                    }
                }
                else
                {
                    SelectedNPUSection = 0;
                }
            }
        }

        /// <summary>
        /// The stage 2 and stage 3 handlers clear the other two boxes under their guards without
        /// checking OtherStatus[22]; unchecking the clicked box leaves no stage selected (0).
        /// </summary>
        private void Chk_NPU2_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bGameBoost_chk_NPU2_IsCheck)
            {
                if ((sender as CheckBox).IsChecked.GetValueOrDefault())
                {
                    SelectedNPUSection = 2;
                    DataCenter.bGameBoost_chk_NPU1_IsCheck = true;
                    DataCenter.bGameBoost_chk_NPU3_IsCheck = true;
                    chk_NPU1.IsChecked = false;
                    chk_NPU3.IsChecked = false;
                    DataCenter.bGameBoost_chk_NPU1_IsCheck = false;
                    DataCenter.bGameBoost_chk_NPU3_IsCheck = false;
                }
                else
                {
                    SelectedNPUSection = 0;
                }
            }
        }

        private void Chk_NPU3_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bGameBoost_chk_NPU3_IsCheck)
            {
                if ((sender as CheckBox).IsChecked.GetValueOrDefault())
                {
                    SelectedNPUSection = 3;
                    DataCenter.bGameBoost_chk_NPU1_IsCheck = true;
                    DataCenter.bGameBoost_chk_NPU2_IsCheck = true;
                    chk_NPU1.IsChecked = false;
                    chk_NPU2.IsChecked = false;
                    DataCenter.bGameBoost_chk_NPU1_IsCheck = false;
                    DataCenter.bGameBoost_chk_NPU2_IsCheck = false;
                }
                else
                {
                    SelectedNPUSection = 0;
                }
            }
        }

        /// <summary>
        /// Turns the CPU/XMP boxes into a selection code, stores it in SelectSection and returns
        /// it; the dial layouts take the default branch too.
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
                    // Bit-encoded: chk_CPU adds 1, and the first checked XMP box in order 1 to 5
                    // gives its number shifted left by one. chk_CPU with chk_XMP4 gives (4 << 1) +
                    // 1 = 9; no boxes checked gives 0.
                    int tmpBitflagBoost = 0x00;
                    int tmpBitflagMemory = 0x00;
                    if (chk_CPU.IsChecked.GetValueOrDefault())
                    {
                        tmpBitflagBoost += 0x01;
                    }

                    if (chk_XMP1.IsChecked.GetValueOrDefault())
                    {
                        tmpBitflagMemory = 1;
                    }
                    else if (chk_XMP2.IsChecked.GetValueOrDefault())
                    {
                        tmpBitflagMemory = 2;
                    }
                    else if (chk_XMP3.IsChecked.GetValueOrDefault())
                    {
                        tmpBitflagMemory = 3;
                    }
                    else if (chk_XMP4.IsChecked.GetValueOrDefault())
                    {
                        tmpBitflagMemory = 4;
                    }
                    else if (chk_XMP5.IsChecked.GetValueOrDefault())
                    {
                        tmpBitflagMemory = 5;
                    }

                    SelectSection = (tmpBitflagMemory << 1) + tmpBitflagBoost;
                    break;
                default:
                    // Small layouts: the six tests exclude one another and map the three boxes to
                    // 0 to 5 (0 none, 1 chk_CPU, 2 chk_XMP1, 3 chk_XMP2, 4 chk_CPU with chk_XMP1,
                    // 5 chk_CPU with chk_XMP2). If none matches, for example with chk_XMP1 and
                    // chk_XMP2 both checked or a null IsChecked, SelectSection keeps its previous
                    // value.
                    if ((chk_CPU.IsChecked == false) && (chk_XMP1.IsChecked == false) && (chk_XMP2.IsChecked == false))
                    {
                        SelectSection = 0;
                    }
                    if (chk_CPU.IsChecked.GetValueOrDefault() && (chk_XMP1.IsChecked == false) && (chk_XMP2.IsChecked == false))
                    {
                        SelectSection = 1;
                    }
                    if ((chk_CPU.IsChecked == false) && chk_XMP1.IsChecked.GetValueOrDefault() && (chk_XMP2.IsChecked == false))
                    {
                        SelectSection = 2;
                    }
                    if ((chk_CPU.IsChecked == false) && (chk_XMP1.IsChecked == false) && chk_XMP2.IsChecked.GetValueOrDefault())
                    {
                        SelectSection = 3;
                    }
                    if (chk_CPU.IsChecked.GetValueOrDefault() && chk_XMP1.IsChecked.GetValueOrDefault() && (chk_XMP2.IsChecked == false))
                    {
                        SelectSection = 4;
                    }
                    if (chk_CPU.IsChecked.GetValueOrDefault() && (chk_XMP1.IsChecked == false) && chk_XMP2.IsChecked.GetValueOrDefault())
                    {
                        SelectSection = 5;
                    }
                    break;
            }
            return SelectSection;
        }

    }
}
