/*
 * Builds and runs a WPF panel where the user views and edits DRAM timing items for each memory
 * channel. Current values come from DataCenter.SM_CC_Engine and pending values from
 * SM_CC_Engine_Set. On first load it creates one radio button per channel and saves each channel's
 * starting set values as a baseline. GenerateUI then builds one card per active timing item and
 * spreads the cards over four columns. Choosing a channel refreshes every card, and Apply compares
 * the combo choices with the baseline, writes changed values into the set engine and builds a
 * "SetTimings" command buffer.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_User_Scenario
{
    /// <summary>
    /// UC_CC_DRAM_Timings.xaml 的互動邏輯
    /// </summary>
    public partial class UC_CC_DRAM_Timings : UserControl
    {
        private int CurPageIndex;
        /// <summary>
        /// Set to 2 by GenerateUI; timing items are read as two pages of 30 slots each.
        /// </summary>
        private int TotalPages;
        private int TotalDataSize;
        /// <summary>
        /// One button per channel, in channel order; each button's Tag holds its position, which
        /// becomes Channel_Index when it is checked.
        /// </summary>
        private List<RadioButton> List_RadioButton_Channel = new List<RadioButton>();
        /// <summary>
        /// Entry i of List_ItemName, List_ItemCurValue and List_ItemSetValue always belongs to the
        /// same timing item, because GenerateUI appends to all three together.
        /// </summary>
        private List<TextBlock> List_ItemName = new List<TextBlock>();
        private List<TextBlock> List_ItemCurValue = new List<TextBlock>();
        /// <summary>
        /// A combo is added even for read-only items whose card shows no combo, so the three lists
        /// stay the same length and keep their indices aligned.
        /// </summary>
        private List<ComboBox> List_ItemSetValue = new List<ComboBox>();
        /// <summary>
        /// Reused for each new item while GenerateUI builds the cards; the lists keep the lasting
        /// references.
        /// </summary>
        private TextBlock LabelBuffer;
        private ComboBox ComboBoxBuffer;
        /// <summary>
        /// Replaced on first load by the "T_Auto" resource. It is used both as the combo entry text
        /// and as the value Apply compares against to detect an Auto choice.
        /// </summary>
        private string StrAuto = "Auto";
        /// <summary>
        /// Rebuilt by each Apply call as "SetTimings;&lt;channel&gt;;" followed by "slot;value;"
        /// pairs.
        /// </summary>
        private string Commands = "";
        /// <summary>
        /// Scratch holder for the engine slot index read from a current-value TextBlock's Tag.
        /// </summary>
        private int GetArrayIndex = -1;
        private int CurRows = 2;

        /// <summary>
        /// Baseline of set values per channel, captured on first load with 80 slots per channel;
        /// Apply sends only items whose chosen value differs from this baseline.
        /// </summary>
        private int[][] Array_ItemSetIndex;

        /// <summary>
        /// Position of the selected channel in the engine's ChannelItem arrays; the Checked handler
        /// sets it from the button's Tag.
        /// </summary>
        int Channel_Index;
        /// <summary>
        /// Walk position over the engine's timing slots, running from 0 to 59 across the two pages.
        /// </summary>
        int CurItemIndex = 0;
        /// <summary>
        /// Number of displayed items, equal to the length of each item list, and the bound of every
        /// loop over them.
        /// </summary>
        int TimingItemCounts;

        public UC_CC_DRAM_Timings()
        {
            InitializeComponent();
        }

        private int CurSPDIndex;
        /// <summary>
        /// Loaded can fire again each time the control re-enters the visual tree. The build work is
        /// guarded so that it runs once, but the channel reselection at the end runs on every load.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // With no channels there is nothing to show, and the rest of the method indexes
            // ChannelItem[0] and the radio list.
            if(DataCenter.SM_CC_Engine.ChannelItemCounts == 0)
            {
                return;
            }

            DataCenter._Profile_Setting.SyncProfileData();

            // Empty item lists mean this is the first load, so the radio buttons, baseline and
            // cards have not been built yet.
            if (List_ItemName.Count == 0)
            {
                // The "as" cast yields null if the resource is missing or is not a string.
                StrAuto = this.TryFindResource("T_Auto") as String;
                
                Array_ItemSetIndex = new int[DataCenter.SM_CC_Engine.ChannelItemCounts][];
                for (int chidx = 0; chidx < DataCenter.SM_CC_Engine.ChannelItemCounts; chidx++)
                {
                    // 80 slots is enough for the 60 indices (2 pages × 30) that GenerateUI walks.
                    Array_ItemSetIndex[chidx] = new int[80];
                }

                RadioButton buffer = null;
                for (int i = 0; i < DataCenter.SM_CC_Engine.ChannelItemCounts; i++)
                {
                    buffer = new RadioButton();
                    buffer.SetResourceReference(RadioButton.StyleProperty, "Style_RadioButton_60x60");
                    // Shows the enum name of the channel's ID, while Tag keeps the array position
                    // i used for indexing.
                    buffer.Content = Enum.GetName(typeof(Channel_ID), DataCenter.SM_CC_Engine.ChannelItem[i].iChannel_ID);
                    buffer.Tag = i;
                    buffer.Checked += RadioButton_Channel_Checked;
                    List_RadioButton_Channel.Add(buffer);
                    dockpanel_title.Children.Add(List_RadioButton_Channel[List_RadioButton_Channel.Count - 1]);

                    // Reset for each channel so every channel walks the same slots from 0.
                    CurItemIndex = 0;
                    for (int j = 0; j < 2; j++)
                    {
                        for (int k = 0; k < 30; k++)
                        {
                            // CurItemIndex equals j*30+k, so a slot's page must match its loop
                            // page; for example, page 2 with k = 4 is slot 34. Slots with TypeID 0
                            // are skipped, but their baseline stays at its default of 0.
                            if (DataCenter.SM_CC_Engine.CurTimingItem[CurItemIndex].Page == (j + 1) && DataCenter.SM_CC_Engine.CurTimingItem[CurItemIndex].TypeID > 0)
                            {
                                // The range is half-open. With StartRange 5 and EndRange 64, a
                                // stored value of 12 becomes the baseline, while 70 or 3 becomes
                                // 0.
                                if (DataCenter.SM_CC_Engine_Set.ChannelItem[i].SetTimingValue[CurItemIndex] >= DataCenter.SM_CC_Engine.CurTimingItem[CurItemIndex].StartRange && DataCenter.SM_CC_Engine_Set.ChannelItem[i].SetTimingValue[CurItemIndex] < DataCenter.SM_CC_Engine.CurTimingItem[CurItemIndex].EndRange)
                                {
                                    Array_ItemSetIndex[i][CurItemIndex] = DataCenter.SM_CC_Engine_Set.ChannelItem[i].SetTimingValue[CurItemIndex];
                                }
                                else
                                {
                                    Array_ItemSetIndex[i][CurItemIndex] = 0;
                                }
                            }
                            CurItemIndex++;
                        }
                    }
                }
                // GenerateUI reads ChannelItem[Channel_Index], and Channel_Index still holds its
                // default of 0 on first load.
                GenerateUI();
                // This value is short-lived: checking a radio button below replaces it with that
                // button's Tag.
                Channel_Index = DataCenter.SM_CC_Engine.ChannelItem[0].iChannel_ID;
            }

            // Every button is unchecked first, so setting IsChecked to true raises Checked even if
            // the same button was already selected. That event refreshes the cards and
            // Channel_Index.
            for (int i = 0; i < DataCenter.SM_CC_Engine.ChannelItemCounts; i++)
            {
                List_RadioButton_Channel[i].IsChecked = false;
            }
            // With more than two channels the last channel is preselected, otherwise the first.
            // The last channel matters in Apply, which then copies its values to all the other
            // channels.
            if (DataCenter.SM_CC_Engine.ChannelItemCounts > 2)
            {
                List_RadioButton_Channel[DataCenter.SM_CC_Engine.ChannelItemCounts - 1].IsChecked = true;
            }
            else
            {
                List_RadioButton_Channel[0].IsChecked = true;
            }

        }

        /// <summary>
        /// Creates the name, current-value and combo controls for every active slot and places each
        /// item's card in one of four columns. It relies on the baseline already being set up by
        /// UserControl_Loaded and runs only while the item lists are empty.
        /// </summary>
        private void GenerateUI()
        {
            CurItemIndex = 0;
            TotalPages = 2;//Page 1 and Page 2 2 Pages
            // Counts only the placed cards, so column choice depends on a card's position among
            // shown items, not on its slot number.
            int ItemCounts = 0;

            for (int i = 0; i < TotalPages; i++)
            {   
                for (int j = 0; j < 30; j++)
                {
                    // Inactive slots are skipped, but CurItemIndex still advances, so each Tag
                    // equals the item's real engine slot.
                    if (DataCenter.SM_CC_Engine.CurTimingItem[CurItemIndex].Page == (i + 1) && DataCenter.SM_CC_Engine.CurTimingItem[CurItemIndex].TypeID > 0)
                    {
                        LabelBuffer = new TextBlock();
                        LabelBuffer.SetResourceReference(TextBlock.StyleProperty, "Style_BM_UserScenarioPOP_Title");
                        // The item name is decoded from the first TypeStrLen bytes of TypeStr
                        // using the system's default code page.
                        LabelBuffer.Text = Encoding.Default.GetString(DataCenter.SM_CC_Engine.CurTimingItem[CurItemIndex].TypeStr, 0, DataCenter.SM_CC_Engine.CurTimingItem[CurItemIndex].TypeStrLen);
                        List_ItemName.Add(LabelBuffer);

                        TextBlock TextBlockBuffer = new TextBlock();
                        TextBlockBuffer.SetResourceReference(TextBlock.StyleProperty, "Style_UserScenarioPOP_Number");
                        TextBlockBuffer.Tag = CurItemIndex;
                        if (DataCenter.SM_CC_Engine.CurTimingItem[CurItemIndex].HasAuto > 0)
                        {
                            // For items that have Auto, a current value of 0 is shown as the Auto
                            // text instead of a number.
                            if (DataCenter.SM_CC_Engine.ChannelItem[Channel_Index].CurTimingValue[CurItemIndex] == 0)//Auto
                            {
                                TextBlockBuffer.Text = StrAuto;
                            }
                            else
                            {
                                TextBlockBuffer.Text = DataCenter.SM_CC_Engine.ChannelItem[Channel_Index].CurTimingValue[CurItemIndex].ToString(DataCenter.TheCulture);
                                // Only for slot 1, and only when OtherStatus[4] is nonzero, is
                                // that byte decoded as one character and appended to the number as
                                // a suffix.
                                if (CurItemIndex == 1 && DataCenter.SM_CC_Engine.OtherStatus[4] > 0)
                                {
                                    byte[] buffer_c = new byte[1];
                                    buffer_c[0] = Convert.ToByte(DataCenter.SM_CC_Engine.OtherStatus[4]);
                                    TextBlockBuffer.Text += Encoding.UTF8.GetString(buffer_c, 0, 1);
                                }
                            }
                        }
                        else
                        {
                            TextBlockBuffer.Text = DataCenter.SM_CC_Engine.ChannelItem[Channel_Index].CurTimingValue[CurItemIndex].ToString(DataCenter.TheCulture);
                            if (CurItemIndex == 1 && DataCenter.SM_CC_Engine.OtherStatus[4] > 0)
                            {
                                byte[] buffer_c = new byte[1];
                                buffer_c[0] = Convert.ToByte(DataCenter.SM_CC_Engine.OtherStatus[4]);
                                TextBlockBuffer.Text += Encoding.UTF8.GetString(buffer_c, 0, 1);
                            }
                        }

                        List_ItemCurValue.Add(TextBlockBuffer);

                        ComboBoxBuffer = new ComboBox();
                        ComboBoxBuffer.SetResourceReference(ComboBox.StyleProperty, "BMPS_Style_ComboBox_RED_Timing");
                        ComboBoxBuffer.Tag = CurItemIndex;
                        // Auto, when the item has it, takes combo index 0. Apply treats index 0 as
                        // value 0.
                        if (DataCenter.SM_CC_Engine.CurTimingItem[CurItemIndex].HasAuto > 0)//has auto
                        {
                            ComboBoxBuffer.Items.Add(StrAuto);
                        }
                        // EndRange is exclusive. StartRange 5 and EndRange 8 give entries 5, 6 and
                        // 7, at combo indices 1 to 3 when Auto is present or 0 to 2 otherwise.
                        for (int k = DataCenter.SM_CC_Engine.CurTimingItem[CurItemIndex].StartRange; k < DataCenter.SM_CC_Engine.CurTimingItem[CurItemIndex].EndRange; k++)
                        {
                            // For slot 1 with a suffix the entries are strings such as the number
                            // plus the suffix character; Apply strips the suffix before parsing.
                            if (CurItemIndex == 1 && DataCenter.SM_CC_Engine.OtherStatus[4] > 0)
                            {
                                String strbufff = k.ToString(DataCenter.TheCulture);
                                byte[] buffer_c = new byte[1];
                                buffer_c[0] = Convert.ToByte(DataCenter.SM_CC_Engine.OtherStatus[4]);
                                strbufff += Encoding.UTF8.GetString(buffer_c, 0, 1);
                                ComboBoxBuffer.Items.Add(strbufff);
                            }
                            else
                            {
                                // Entries are added as boxed ints, so assigning an int
                                // SelectedValue can match one of them.
                                ComboBoxBuffer.Items.Add(k);
                            }
                        }

                        // If no entry equals the stored value, SelectedIndex stays -1, and the
                        // next line falls back to the first entry.
                        ComboBoxBuffer.SelectedValue = DataCenter.SM_CC_Engine_Set.ChannelItem[Channel_Index].SetTimingValue[CurItemIndex];
                        if (ComboBoxBuffer.SelectedIndex == -1) ComboBoxBuffer.SelectedIndex = 0;
                        List_ItemSetValue.Add(ComboBoxBuffer);

                        // Equal start and end ranges leave the combo with no number entries, so
                        // the card is built without it. Any single such item hides the Default and
                        // Apply buttons for the whole panel.
                        if (DataCenter.SM_CC_Engine.CurTimingItem[CurItemIndex].StartRange.Equals(DataCenter.SM_CC_Engine.CurTimingItem[CurItemIndex].EndRange))
                        {

                            // Cards go round-robin across the four columns: the sixth shown item
                            // has ItemCounts 5, and 5 % 4 = 1 places it in column 2.
                            if (ItemCounts % 4 == 0)
                                Page_Content_Column_1.Children.Add(CreateCardItem(CurItemIndex, List_ItemName[List_ItemName.Count - 1], List_ItemCurValue[List_ItemCurValue.Count - 1]));
                            else if (ItemCounts % 4 == 1)
                                Page_Content_Column_2.Children.Add(CreateCardItem(CurItemIndex, List_ItemName[List_ItemName.Count - 1], List_ItemCurValue[List_ItemCurValue.Count - 1]));
                            else if (ItemCounts % 4 == 2)
                                Page_Content_Column_3.Children.Add(CreateCardItem(CurItemIndex, List_ItemName[List_ItemName.Count - 1], List_ItemCurValue[List_ItemCurValue.Count - 1]));
                            else if (ItemCounts % 4 == 3)
                                Page_Content_Column_4.Children.Add(CreateCardItem(CurItemIndex, List_ItemName[List_ItemName.Count - 1], List_ItemCurValue[List_ItemCurValue.Count - 1]));

                            Button_Default.Visibility = Visibility.Hidden;
                            Button_Apply.Visibility = Visibility.Hidden;

                        }                        
                        else
                        {
                            if (ItemCounts % 4 == 0)
                                Page_Content_Column_1.Children.Add(CreateCardItem(CurItemIndex, List_ItemName[List_ItemName.Count - 1], List_ItemCurValue[List_ItemCurValue.Count - 1], List_ItemSetValue[List_ItemSetValue.Count - 1]));
                            else if (ItemCounts % 4 == 1)
                                Page_Content_Column_2.Children.Add(CreateCardItem(CurItemIndex, List_ItemName[List_ItemName.Count - 1], List_ItemCurValue[List_ItemCurValue.Count - 1], List_ItemSetValue[List_ItemSetValue.Count - 1]));
                            else if (ItemCounts % 4 == 2)
                                Page_Content_Column_3.Children.Add(CreateCardItem(CurItemIndex, List_ItemName[List_ItemName.Count - 1], List_ItemCurValue[List_ItemCurValue.Count - 1], List_ItemSetValue[List_ItemSetValue.Count - 1]));
                            else if (ItemCounts % 4 == 3)
                                Page_Content_Column_4.Children.Add(CreateCardItem(CurItemIndex, List_ItemName[List_ItemName.Count - 1], List_ItemCurValue[List_ItemCurValue.Count - 1], List_ItemSetValue[List_ItemSetValue.Count - 1]));                            
                        }

                        ItemCounts++;
                        TimingItemCounts++;
                    }
                    CurItemIndex++;
                }

            }
        }
 
        /// <summary>
        /// Runs whenever a channel button becomes checked. It switches every card to that channel's
        /// current value and pending choice, using each TextBlock's Tag to find the item's engine
        /// slot.
        /// </summary>
        private void RadioButton_Channel_Checked(object sender, RoutedEventArgs e)
        {
            // The Tag is the button's position, used as the index into both engines' ChannelItem
            // arrays.
            Channel_Index = Convert.ToInt32((sender as RadioButton).Tag);
            for (int i = 0; i < TimingItemCounts; i++)
            {
                GetArrayIndex = Convert.ToInt32(List_ItemCurValue[i].Tag);
                List_ItemCurValue[i].Text = DataCenter.SM_CC_Engine.ChannelItem[Channel_Index].CurTimingValue[GetArrayIndex].ToString(DataCenter.TheCulture);
                // The same one-character suffix rule as in GenerateUI applies to slot 1.
                if (GetArrayIndex == 1 && DataCenter.SM_CC_Engine.OtherStatus[4] > 0)
                {
                    byte[] buffer_c = new byte[1];
                    buffer_c[0] = Convert.ToByte(DataCenter.SM_CC_Engine.OtherStatus[4]);
                    List_ItemCurValue[i].Text += Encoding.UTF8.GetString(buffer_c, 0, 1);
                }
                List_ItemSetValue[i].SelectedValue = DataCenter.SM_CC_Engine_Set.ChannelItem[Channel_Index].SetTimingValue[GetArrayIndex];
                // A stored value that matches no combo entry falls back to the first entry, as in
                // GenerateUI.
                if (List_ItemSetValue[i].SelectedIndex == -1) List_ItemSetValue[i].SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Leaves the panel altogether: it hides the profile grid, returns the feature state to
        /// Main, slides the pop-up content back and asks the main UI to hide the pop-up mask.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.User_Scenario.Grid_UC_Profile_Setting.Visibility = Visibility.Collapsed;
            DataCenter._CC_CurFeatures = EnumFeatures.Main;
            BeginAnimateContentReplacement_BackToOriginal(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }
        /// <summary>
        /// Gives both controls new transforms and slides each in from the left. With a
        /// Canvas_PopContent width of 1200, X runs from -1200 to 0 over half a second.
        /// </summary>
        private void BeginAnimateContentReplacement_BackToOriginal(ContentControl _uc_profile_setting, ContentControl _pop_content)
        {
            TranslateTransform TransitionTransformA = new TranslateTransform();//Movement
            TranslateTransform T_ProfileSetting = new TranslateTransform();//Movement
            _uc_profile_setting.RenderTransform = T_ProfileSetting;
            _pop_content.RenderTransform = TransitionTransformA;//from  -width~0 tp 0~width
            T_ProfileSetting.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(-DataCenter.User_Scenario.Canvas_PopContent.ActualWidth, 0));
            TransitionTransformA.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(-DataCenter.User_Scenario.Canvas_PopContent.ActualWidth, 0));
        }

        /// <summary>
        /// Builds a 0.5-second DoubleAnimation with a mild BackEase EaseOut, so the value slightly
        /// overshoots its target before settling.
        /// </summary>
        private AnimationTimeline CreateAnimation(double from, double to, EventHandler whenDone = null)
        {
            IEasingFunction easing = new BackEase() { Amplitude = .1, EasingMode = EasingMode.EaseOut };
            Duration duration = new Duration(TimeSpan.FromSeconds(.5));
            DoubleAnimation Buffer = new DoubleAnimation(from, to, duration) { EasingFunction = easing };
            // The completion handler must be attached before Freeze, because a frozen timeline can
            // no longer be changed.
            if (whenDone != null)
            {
                Buffer.Completed += whenDone;
            }
            // Freezing makes the timeline read-only so it can be shared by more than one
            // BeginAnimation call.
            Buffer.Freeze();
            return Buffer;
        }

        /// <summary>
        /// Returns to the main view and discards the pending DRAM reboot marker. Unlike Close, it
        /// leaves Grid_UC_Profile_Setting and the pop-up mask as they are.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            // Resyncs profile data before the channel is reselected, so the Checked refresh below
            // reads the resynced values.
            DataCenter._Profile_Setting.SyncProfileData();
            for (int i = 0; i < DataCenter.SM_CC_Engine.ChannelItemCounts; i++)
            {
                List_RadioButton_Channel[i].IsChecked = false;
            }
            if (DataCenter.SM_CC_Engine.ChannelItemCounts > 2)
            {
                List_RadioButton_Channel[DataCenter.SM_CC_Engine.ChannelItemCounts - 1].IsChecked = true;
            }
            else
            {
                List_RadioButton_Channel[0].IsChecked = true;
            }
            // Apply adds DRAM_Timings only when it is absent, so removing the first match clears
            // it.
            if (DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.DRAM_Timings))
            {
                int index = DataCenter.List_CC_Reboot_Features.IndexOf(EnumFeatures.DRAM_Timings);
                DataCenter.List_CC_Reboot_Features.RemoveAt(index);
            }

            DataCenter._CC_CurFeatures = EnumFeatures.Main;
            BeginAnimateContentReplacement_BackToOriginal(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
        }

        /// <summary>
        /// Sets every shown item of the selected channel to stored value 0 and combo index 0, which
        /// is Auto where the item has Auto and otherwise the first range value. The values are
        /// written to the set engine at once, without Apply.
        /// </summary>
        private void Button_Default_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < TimingItemCounts; i++)
            {
                GetArrayIndex = Convert.ToInt32(List_ItemCurValue[i].Tag);
                DataCenter.SM_CC_Engine_Set.ChannelItem[Channel_Index].SetTimingValue[GetArrayIndex] = 0;
                List_ItemSetValue[i].SelectedIndex = 0;
            }
        }

        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            Apply_CC_DRAM_Timings();
        }
        /// <summary>
        /// Sends only items whose chosen value differs from the baseline. bSet decides between
        /// sending the buffer to C_Client and showing the reboot message; a plain Apply click
        /// passes false.
        /// </summary>
        internal void Apply_CC_DRAM_Timings(bool bSet = false)
        {
            // For channel 0 this gives "SetTimings;0;", which is 13 characters.
            Commands = "SetTimings;" + Channel_Index.ToString(DataCenter.TheCulture) + ";";
            byte[] commonbytes;
            // The space is a placeholder that is replaced only when OtherStatus[4] supplies a
            // suffix character; removing it from plain digit text changes nothing.
            String w0 = " ";
            if (DataCenter.SM_CC_Engine.OtherStatus[4] > 0)
            {
                byte[] buffer_c = new byte[1];
                buffer_c[0] = Convert.ToByte(DataCenter.SM_CC_Engine.OtherStatus[4]);
                w0 = Encoding.UTF8.GetString(buffer_c, 0, 1);
            }

            // When the selected channel is the last of two or more, its choices are also pushed to
            // every other channel; otherwise only the selected channel changes.
            if (DataCenter.SM_CC_Engine.ChannelItemCounts > 1 && Channel_Index == DataCenter.SM_CC_Engine.ChannelItemCounts - 1)
            {
                for (int i = 0; i < TimingItemCounts; i++)
                {
                    GetArrayIndex = Convert.ToInt32(List_ItemCurValue[i].Tag);

                    int HexBuffer;
                    // Index 0 counts as 0, whether it is Auto or the first range value. Otherwise
                    // the text is parsed after the suffix is removed, so "12" with the suffix
                    // becomes 12.
                    if (List_ItemSetValue[i].SelectedIndex != 0)
                    {
                        HexBuffer = Convert.ToInt16(List_ItemSetValue[i].SelectedValue.ToString().Replace(w0, ""));
                    }
                    else
                    {
                        HexBuffer = 0;
                    }
                    // Compares against the selected channel's baseline; equal values add nothing
                    // to Commands.
                    if (HexBuffer != Array_ItemSetIndex[Channel_Index][GetArrayIndex])
                    {
                        if (List_ItemSetValue[i].SelectedValue.Equals(StrAuto))
                            DataCenter.SM_CC_Engine_Set.ChannelItem[Channel_Index].SetTimingValue[GetArrayIndex] = 0;
                        else
                            DataCenter.SM_CC_Engine_Set.ChannelItem[Channel_Index].SetTimingValue[GetArrayIndex] = Convert.ToInt16(List_ItemSetValue[i].SelectedValue.ToString().Replace(w0, ""));

                        // Appends one "slot;value;" pair, for example "3;18;" for slot 3 set to
                        // 18.
                        Commands += string.Format(DataCenter.TheCulture, "{0};{1};", GetArrayIndex, DataCenter.SM_CC_Engine_Set.ChannelItem[Channel_Index].SetTimingValue[GetArrayIndex]);
                    }
                }
                // The comparison uses the selected channel's baseline, not channel i's baseline.
                // Non-Auto values are copied from the selected channel's newly set value. No pairs
                // are added to Commands for these channels.
                for (int i = 0; i < DataCenter.SM_CC_Engine.ChannelItemCounts - 1; i++)
                {
                    for (int j = 0; j < TimingItemCounts; j++)
                    {
                        GetArrayIndex = Convert.ToInt32(List_ItemCurValue[j].Tag);

                        int HexBuffer;
                        if (List_ItemSetValue[j].SelectedIndex != 0)
                        {
                            HexBuffer = Convert.ToInt16(List_ItemSetValue[j].SelectedValue.ToString().Replace(w0, ""));
                        }
                        else
                        {
                            HexBuffer = 0;
                        }
                        if (HexBuffer != Array_ItemSetIndex[Channel_Index][GetArrayIndex])
                        {
                            if (List_ItemSetValue[j].SelectedValue.Equals(StrAuto))
                                DataCenter.SM_CC_Engine_Set.ChannelItem[i].SetTimingValue[GetArrayIndex] = 0;
                            else
                                DataCenter.SM_CC_Engine_Set.ChannelItem[i].SetTimingValue[GetArrayIndex] = DataCenter.SM_CC_Engine_Set.ChannelItem[Channel_Index].SetTimingValue[GetArrayIndex];
                        }
                    }
                }

            }
            else
            {
                // Covers a single channel or any selected channel other than the last: only that
                // channel's set values and pairs are produced.
                for (int i = 0; i < TimingItemCounts; i++)
                {
                    GetArrayIndex = Convert.ToInt32(List_ItemCurValue[i].Tag);

                    int HexBuffer;
                    if (List_ItemSetValue[i].SelectedIndex != 0)
                    {
                        HexBuffer = Convert.ToInt16(List_ItemSetValue[i].SelectedValue.ToString().Replace(w0, ""));
                    }
                    else
                    {
                        HexBuffer = 0;
                    }
                    if (HexBuffer != Array_ItemSetIndex[Channel_Index][GetArrayIndex])
                    {
                        if (List_ItemSetValue[i].SelectedValue.Equals(StrAuto))
                            DataCenter.SM_CC_Engine_Set.ChannelItem[Channel_Index].SetTimingValue[GetArrayIndex] = 0;
                        else
                            DataCenter.SM_CC_Engine_Set.ChannelItem[Channel_Index].SetTimingValue[GetArrayIndex] = Convert.ToInt16(List_ItemSetValue[i].SelectedValue.ToString().Replace(w0, ""));

                        Commands += string.Format(DataCenter.TheCulture, "{0};{1};", GetArrayIndex, DataCenter.SM_CC_Engine_Set.ChannelItem[Channel_Index].SetTimingValue[GetArrayIndex]);
                    }
                }
            }

            // "SetTimings;" is 11 characters, plus a one-digit channel and ";" makes 13, so a
            // longer string means at least one pair was appended.
            if (Commands.Length > 13)
            {
                if (!DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.DRAM_Timings))
                {
                    DataCenter.List_CC_Reboot_Features.Add(EnumFeatures.DRAM_Timings);
                }
                // Drops the trailing ";" and appends the apply keyword; "SetTimings;0;3;18;"
                // becomes "SetTimings;0;3;18,ApplyTimings".
                Commands = Commands.Substring(0, Commands.Length - 1) + ",ApplyTimings";
                commonbytes = Encoding.UTF8.GetBytes(Commands);
                // Array.Resize keeps the existing leading bytes. The first 8 bytes are left in
                // place, and the UTF-8 command text is written after them.
                Array.Resize<byte>(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + commonbytes.Length);
                Array.Copy(commonbytes, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, commonbytes.Length);
                // The buffer is sent through C_Client on channel 9999 only when the caller asks
                // for it; otherwise it stays prepared in DataCenter.
                if (bSet)
                {
                    C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                }

            }
            // The reboot message is shown for non-send calls whenever DRAM_Timings is in the list,
            // even if this call changed nothing but an earlier Apply did.
            if (DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.DRAM_Timings))
            {
                if (!bSet)
                {
                    DataCenter.User_Scenario.ShowRebootMsg();
                }
            }
        }

        /// <summary>
        /// Builds a 626×180 read-only card: a translucent rounded shadow with the item name on the
        /// left and the current value on the right. The passed TextBlocks are reparented into the
        /// card, so each one can sit in only one card.
        /// </summary>
        private Grid CreateCardItem(object _tag, TextBlock title, TextBlock value)
        {
            Grid grdMain = new Grid() { Width = 626, Height = 180};

            RowDefinition grdCard_r1 = new RowDefinition();
            // The star rows split 180 into 120 for the card body and 60 of empty space below it,
            // which separates stacked cards.
            grdCard_r1.Height = new GridLength(120, GridUnitType.Star);
            grdMain.RowDefinitions.Add(grdCard_r1);
            RowDefinition grdCard_r2 = new RowDefinition();
            grdCard_r2.Height = new GridLength(60, GridUnitType.Star);
            grdMain.RowDefinitions.Add(grdCard_r2);

            Border b_1 = new Border() { Width = 626 , Height = 120};
            b_1.Background = this.TryFindResource("br_BaseModule_border_shadow_brush") as Brush;
            // The shadow is stronger (0.5 opacity) on the DS1522PLUS platform and faint (0.1)
            // everywhere else.
            if (DataCenter.PlatformInfo.UI_Platform == (uint)Velverix_Platform.DS1522PLUS )
            {
                b_1.Opacity = 0.5;
            }
            else
            {
                b_1.Opacity = 0.1;
            }
            b_1.CornerRadius = new CornerRadius(3, 3, 3, 3);
            // b_1 and b_2 share row 0, and b_2 is added later, so the info grid draws on top of
            // the shadow.
            Grid.SetRow(b_1, 0);

            Border b_2 = new Border();
            Grid.SetRow(b_2, 0);

            Grid grdInfo = new Grid();
            RowDefinition grdInfo_row1 = new RowDefinition();
            // The 37, 35 and 48 star rows add up to the 120-pixel body, with the text in the
            // middle row.
            grdInfo_row1.Height = new GridLength(37, GridUnitType.Star);
            grdInfo.RowDefinitions.Add(grdInfo_row1);
            RowDefinition grdInfo_row2 = new RowDefinition();
            grdInfo_row2.Height = new GridLength(35, GridUnitType.Star);
            grdInfo.RowDefinitions.Add(grdInfo_row2);
            RowDefinition grdInfo_row3 = new RowDefinition();
            grdInfo_row3.Height = new GridLength(48, GridUnitType.Star);
            grdInfo.RowDefinitions.Add(grdInfo_row3);
            ColumnDefinition grdInfo_col1 = new ColumnDefinition();
            // The column widths 30 + 400 + 14 + 150 + 32 add up to 626, the card width, so the 400
            // and 150 borders fit their columns exactly.
            grdInfo_col1.Width = new GridLength(30, GridUnitType.Star);
            grdInfo.ColumnDefinitions.Add(grdInfo_col1);
            ColumnDefinition grdInfo_col2 = new ColumnDefinition();
            grdInfo_col2.Width = new GridLength(400, GridUnitType.Star);
            grdInfo.ColumnDefinitions.Add(grdInfo_col2);
            ColumnDefinition grdInfo_col3 = new ColumnDefinition();
            grdInfo_col3.Width = new GridLength(14, GridUnitType.Star);
            grdInfo.ColumnDefinitions.Add(grdInfo_col3);
            ColumnDefinition grdInfo_col4 = new ColumnDefinition();
            grdInfo_col4.Width = new GridLength(150, GridUnitType.Star);
            grdInfo.ColumnDefinitions.Add(grdInfo_col4);
            ColumnDefinition grdInfo_col5 = new ColumnDefinition();
            grdInfo_col5.Width = new GridLength(32, GridUnitType.Star);
            grdInfo.ColumnDefinitions.Add(grdInfo_col5);

            Border b_3_1 = new Border() { Width = 400 , Height = 35
            };
            Grid.SetRow(b_3_1, 1);
            Grid.SetColumn(b_3_1, 1);
            title.HorizontalAlignment = HorizontalAlignment.Left;
            title.VerticalAlignment = VerticalAlignment.Center;
            b_3_1.Child = title;
            grdInfo.Children.Add(b_3_1);
           
            Border b_3_3 = new Border() { Width = 150, Height = 35 };
            Grid.SetRow(b_3_3, 1);
            Grid.SetColumn(b_3_3, 3);
            // The value is right-aligned so numbers of different widths end at the same edge.
            value.HorizontalAlignment = HorizontalAlignment.Right;
            value.VerticalAlignment = VerticalAlignment.Center;
            b_3_3.Child = value;
            grdInfo.Children.Add(b_3_3);

            b_2.Child = grdInfo;
            grdMain.Children.Add(b_1);
            grdMain.Children.Add(b_2);
            

            return grdMain;
        }

        /// <summary>
        /// Builds a 626×260 editable card. It has the same name and value layout as the read-only
        /// card, plus a combo box under them for choosing the pending value.
        /// </summary>
        private Grid CreateCardItem(object _tag, TextBlock title, TextBlock value, ComboBox _combobox)
        {
            Grid grdMain = new Grid();

            RowDefinition grdCard_r1 = new RowDefinition() ;
            grdCard_r1.Height = new GridLength(200, GridUnitType.Star);
            grdMain.RowDefinitions.Add(grdCard_r1);
            RowDefinition grdCard_r2 = new RowDefinition();
            grdCard_r2.Height = new GridLength(60, GridUnitType.Star);
            grdMain.RowDefinitions.Add(grdCard_r2);

            grdMain.Width = 626;
            // 260 is the 200-pixel body plus the 60-pixel empty row, matching the star rows above.
            grdMain.Height = 260;

            Border b_1 = new Border() {Width = 626, Height = 200};
            b_1.Background = this.TryFindResource("br_BaseModule_border_shadow_brush") as Brush;
            if (DataCenter.PlatformInfo.UI_Platform == (uint)Velverix_Platform.DS1522PLUS)
            {
                b_1.Opacity = 0.5;
            }
            else
            {
                b_1.Opacity = 0.1;
            }
            b_1.CornerRadius = new CornerRadius(3, 3, 3, 3);
            Grid.SetRow(b_1, 0);

            Border b_2 = new Border();
            Grid.SetRow(b_2, 0);

            Grid grdInfo = new Grid();

            RowDefinition grdInfo_row1 = new RowDefinition();
            // The five star rows add up to 200 (37 + 35 + 33 + 60 + 35), matching b_1's height;
            // the 60 row holds the combo.
            grdInfo_row1.Height = new GridLength(37, GridUnitType.Star);
            grdInfo.RowDefinitions.Add(grdInfo_row1);
            RowDefinition grdInfo_row2 = new RowDefinition();
            grdInfo_row2.Height = new GridLength(35, GridUnitType.Star);
            grdInfo.RowDefinitions.Add(grdInfo_row2);
            RowDefinition grdInfo_row3 = new RowDefinition();
            grdInfo_row3.Height = new GridLength(33, GridUnitType.Star);
            grdInfo.RowDefinitions.Add(grdInfo_row3);
            RowDefinition grdInfo_row4 = new RowDefinition();
            grdInfo_row4.Height = new GridLength(60, GridUnitType.Star);
            grdInfo.RowDefinitions.Add(grdInfo_row4);
            RowDefinition grdInfo_row5 = new RowDefinition();
            grdInfo_row5.Height = new GridLength(35, GridUnitType.Star);
            grdInfo.RowDefinitions.Add(grdInfo_row5);            

            ColumnDefinition grdInfo_col1 = new ColumnDefinition();
            grdInfo_col1.Width = new GridLength(30, GridUnitType.Star);
            grdInfo.ColumnDefinitions.Add(grdInfo_col1);
            ColumnDefinition grdInfo_col2 = new ColumnDefinition();
            grdInfo_col2.Width = new GridLength(400, GridUnitType.Star);
            grdInfo.ColumnDefinitions.Add(grdInfo_col2);
            ColumnDefinition grdInfo_col3 = new ColumnDefinition();
            grdInfo_col3.Width = new GridLength(14, GridUnitType.Star);
            grdInfo.ColumnDefinitions.Add(grdInfo_col3);
            ColumnDefinition grdInfo_col4 = new ColumnDefinition();
            grdInfo_col4.Width = new GridLength(150, GridUnitType.Star);
            grdInfo.ColumnDefinitions.Add(grdInfo_col4);
            ColumnDefinition grdInfo_col5 = new ColumnDefinition();
            grdInfo_col5.Width = new GridLength(32, GridUnitType.Star);
            grdInfo.ColumnDefinitions.Add(grdInfo_col5);

            Border b_3_1 = new Border() { Width = 400, Height = 35 };
            Grid.SetRow(b_3_1, 1);
            Grid.SetColumn(b_3_1, 1);
            title.HorizontalAlignment = HorizontalAlignment.Left;
            title.VerticalAlignment = VerticalAlignment.Center;
            b_3_1.Child = title;
            grdInfo.Children.Add(b_3_1);

            Border b_3_3 = new Border() { Width = 150, Height = 35 };
            Grid.SetRow(b_3_3, 1);
            Grid.SetColumn(b_3_3, 3);
            value.HorizontalAlignment = HorizontalAlignment.Right;
            value.VerticalAlignment = VerticalAlignment.Center;
            b_3_3.Child = value;
            grdInfo.Children.Add(b_3_3);

            // The combo spans columns 1 to 3, and 400 + 14 + 150 = 564 matches its width.
            Grid.SetRow(_combobox, 3);
            Grid.SetColumn(_combobox, 1);
            Grid.SetColumnSpan(_combobox, 3);
            // Sets the same slot index that GenerateUI already stored in the combo's Tag.
            _combobox.Tag = _tag;
            _combobox.Width = 564;
            _combobox.Height = 60;
            _combobox.HorizontalAlignment = HorizontalAlignment.Left;
            grdInfo.Children.Add(_combobox);

            b_2.Child = grdInfo;
            grdMain.Children.Add(b_1);
            grdMain.Children.Add(b_2);

            return grdMain;
        }

        /// <summary>
        /// When the inner scroll viewer is at its top or bottom edge, the wheel step is passed on
        /// to the nearest parent ScrollViewer. The event is not marked handled, so the inner viewer
        /// still receives it.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollviewer = sender as ScrollViewer;
            if (scrollviewer != null)
            {
                //捲動到上下邊界時，啟動父集的捲動效果
                if (scrollviewer.VerticalOffset == 0 || scrollviewer.VerticalOffset == scrollviewer.ScrollableHeight)
                {
                    // The edge test does not check wheel direction, so at either edge both
                    // directions move the parent. Content that fits has ScrollableHeight 0, which
                    // makes every wheel step reach the parent.
                    ScrollViewer ParentScroll = DataCenter.FindParent<ScrollViewer>(scrollviewer);
                    if (ParentScroll != null)
                    {
                        // A positive Delta means the wheel rolled up. A Delta of 120 at parent
                        // offset 300 moves the parent to 180.
                        ParentScroll.ScrollToVerticalOffset((ParentScroll.VerticalOffset - e.Delta));
                    }
                }
            }
        }
    }
}
