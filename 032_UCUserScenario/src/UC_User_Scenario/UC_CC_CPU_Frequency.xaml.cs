/*
 * Shows one row per CPU core with its live multiplier and frequency, and lets the user pick a core
 * or a core group and edit a ratio and a base clock, which are sent through C_Client.SendData as
 * text commands. UserControl_Loaded builds the ratio step list, the core ordering, the radio
 * buttons and the group borders on the first load only, and on later loads just refreshes text.
 * RadioButton_UI_Checked writes the selection into DataCenter.CC_SelectCore[0], while the +/-
 * buttons and TextBox_LostFocus write DataCenter.CC_CurRatio and CC_CurBaseClock. The IsDefault,
 * IsRatioChange and IsClockChange flags carry what Apply must send, and ThreadUpdateUI keeps the
 * per-core records in step with DataCenter.SM_CC_Engine. Apply runs either directly or on the
 * dispatcher once a background thread's wait returns, and it ends by reloading
 * DataCenter.SM_CC_Engine_Set from the reply.
 */
using CS_CommonAPI;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_User_Scenario
{
    public partial class UC_CC_CPU_Frequency : UserControl
    {
        /// <summary>
        /// One record per core, in core order, each bound as DataContext to the radio button with
        /// the same index. It is filled only on the first load, so its count matching
        /// SM_CC_Engine.CoreNo is the check the refresh code uses before indexing it.
        /// </summary>
        private List<BindingStruct_CPU_Core> List_BindingData_CPU_Frequency = new List<BindingStruct_CPU_Core>();
        /// <summary>
        /// Page shown by RefreshPageData; each page moves Canvas_Content up by 837 units.
        /// </summary>
        private int CurPageIndex;
        /// <summary>
        /// Page count, set in UserControl_Loaded as the core count divided by 9, rounded up.
        /// </summary>
        private int TotalPages;
        private int TotalDataSize;
        /// <summary>
        /// Set by Button_Default_Click and cleared by ratio edits. While true,
        /// RadioButton_UI_Checked loads default ratios instead of current ones. Apply also
        /// overwrites it from the registry before choosing which command to send.
        /// </summary>
        private bool IsDefault;
        /// <summary>
        /// Marks a ratio edit or a core selection that Apply still has to send. Apply clears it
        /// once the command goes out.
        /// </summary>
        private bool IsRatioChange;
        /// <summary>
        /// Marks a base clock edit still to be sent; Apply sends the SetClock command only while it
        /// is true and CC_HasBaseClock holds.
        /// </summary>
        private bool IsClockChange;
        /// <summary>
        /// Thread indexes reordered so that all threads whose CurCPUInfo is 1 come first, then
        /// those with 0, then those with 2. It has 64 slots, matching the cap in the filling loop;
        /// it stays all zero when RealBigCoreNo is not positive.
        /// </summary>
        private int[] CPUCoreIndex = new int[64];
        /// <summary>
        /// Stays null until the first Loaded event. Being non-null is what tells UserControl_Loaded
        /// that the buttons and records already exist and only text needs refreshing.
        /// </summary>
        private List<RadioButton> List_UIElement;
        /// <summary>
        /// Allowed ratio values built from the engine's frequency options, in option order and then
        /// step order. While it is non-empty, the +/- buttons step through its entries and a typed
        /// ratio snaps to the nearest entry.
        /// </summary>
        private List<float> List_CPURatio;
        /// <summary>
        /// Background thread started by Button_Apply_Click for non-Intel platforms with SupportMB;
        /// it runs Process_Timer.
        /// </summary>
        private Thread Thread_Timer;
        /// <summary>
        /// Taken from RealBigCoreNo; cores 0 to P_CoreNo-1 are labelled and styled as the P group.
        /// </summary>
        private int P_CoreNo;
        private int E_CoreNo;
        /// <summary>
        /// Fixed at 4 in UserControl_Loaded. Any core beyond the P and E groups falls into the LP
        /// branch while this is positive.
        /// </summary>
        private int LP_CoreNo;
        /// <summary>
        /// Shared out target for float.TryParse in both TextBox_LostFocus branches; the ratio snap
        /// lambda also reads it.
        /// </summary>
        private float GetFloatValue;

        /// <summary>
        /// Only the XAML tree is created here; all data-driven setup happens in UserControl_Loaded.
        /// </summary>
        public UC_CC_CPU_Frequency()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every Loaded event. It rebuilds the ratio step list and the core ordering,
        /// builds the per-core buttons and borders once, and then sets text, check state,
        /// visibility and enabled state from DataCenter. CC_SelectCore[0] must hold 99, 199, 299 or
        /// a valid button index by the time the selection step near the end runs.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Recreated on every load, so the steps follow any change in the engine's frequency
            // options.
            List_CPURatio = new List<float>();
            // Steps are built only when option 0 has an offset below 1. Otherwise the list stays
            // empty, and the +/- buttons fall back to adding or subtracting CC_Ratio_Offset within
            // CC_Ratio_Min and CC_Ratio_Max.
            if (DataCenter.SM_CC_Engine.FrequencyItem[1].FrequencyOption[0].ValueOffset < 1f)
            {
                // Options 0 through 11 are read, so FrequencyOption needs at least 12 entries.
                // Options whose offset is not positive are skipped, which also keeps the do-while
                // below from looping without end.
                for (int k = 0; k < 12; k++)
                {
                    if (DataCenter.SM_CC_Engine.FrequencyItem[1].FrequencyOption[k].ValueOffset > 0f)
                    {
                        float num = 0f;
                        int num2 = 0;
                        // Adds start + offset*n until a value reaches EndValue, and that last
                        // value is included. With start 30, offset 0.25 and end 31 it adds 30,
                        // 30.25, 30.5, 30.75 and 31. With offset 0.4 it adds 30, 30.4, 30.8 and
                        // 31.2. A value shared by two options appears twice, and IndexOf then
                        // finds the first copy.
                        do
                        {
                            num = DataCenter.SM_CC_Engine.FrequencyItem[1].FrequencyOption[k].StartValue + DataCenter.SM_CC_Engine.FrequencyItem[1].FrequencyOption[k].ValueOffset * (float)num2;
                            List_CPURatio.Add(num);
                            num2++;
                        }
                        while (num < DataCenter.SM_CC_Engine.FrequencyItem[1].FrequencyOption[k].EndValue);
                    }
                }
            }
            // An exception while sorting cores is only logged, and CPUCoreIndex keeps whatever was
            // already copied.
            try
            {
                if (DataCenter.SM_CC_Engine.RealBigCoreNo > 0)
                {
                    List<int> list = new List<int>();
                    List<int> list2 = new List<int>();
                    List<int> list3 = new List<int>();
                    // Stops at ThreadNo or at 64, whichever comes first, so it never indexes past
                    // CPUCoreIndex. Threads whose CurCPUInfo is not 0, 1 or 2 are left out.
                    for (int i = 0; i < DataCenter.SM_CC_Engine.ThreadNo && i < 64; i++)
                    {
                        switch (DataCenter.SM_CC_Engine.CurCPUInfo[i])
                        {
                            case 1:
                                list.Add(i);
                                break;
                            case 0:
                                list2.Add(i);
                                break;
                            case 2:
                                list3.Add(i);
                                break;
                        }
                    }
                    // Concatenates the three groups. With CurCPUInfo = [0,1,1,2], the groups are
                    // [1,2], [0] and [3], so CPUCoreIndex starts 1,2,0,3 and the rest stays 0.
                    list.CopyTo(0, CPUCoreIndex, 0, list.Count);
                    list2.CopyTo(0, CPUCoreIndex, list.Count, list2.Count);
                    list3.CopyTo(0, CPUCoreIndex, list.Count + list2.Count, list3.Count);
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("Check CurCPUInfo : " + ex.Message);
            }
            // Profile data is synced before any CC_ value below is read into the text boxes.
            DataCenter._Profile_Setting.SyncProfileData();
            IsDefault = false;
            // First-load branch: it creates the buttons, the records, the tooltips and the group
            // borders. The else branch further down only reformats text.
            if (List_UIElement == null)
            {
                List_UIElement = new List<RadioButton>();
                // The select-all button and Default/Apply are hidden when neither ratio nor base
                // clock can be set. The block near the end of this method repeats the hide check
                // for later loads.
                if (!DataCenter.CC_HasRatio && !DataCenter.CC_HasBaseClock)
                {
                    RadioButton_SelectAll.Visibility = Visibility.Hidden;
                    Button_Default.Visibility = Visibility.Hidden;
                    Button_Apply.Visibility = Visibility.Hidden;
                }
                else
                {
                    RadioButton_SelectAll.Visibility = Visibility.Visible;
                    Button_Default.Visibility = Visibility.Visible;
                    Button_Apply.Visibility = Visibility.Visible;
                }

                if (DataCenter.CC_HasRatio)
                {
                    // The tooltip shows the allowed ratio range with two decimals and the default
                    // from FrequencyItem[1]. The hybrid block further down may replace it with a
                    // version that lists separate P and E defaults.
                    Button_Ratio_Notice.ToolTip = string.Format(DataCenter.TheCulture, "{0} {1} : {2:0.00} ~ {3:0.00}\r\n{4} : {5:0.0}", base.TryFindResource("T_Ratio") as string, base.TryFindResource("T_Range") as string, DataCenter.CC_Ratio_Min, DataCenter.CC_Ratio_Max, base.TryFindResource("T_BM_Default") as string, DataCenter.SM_CC_Engine.FrequencyItem[1].DefValue);
                    Button_Ratio_Decrease.IsEnabled = true;
                    TextBox_Ratio.IsEnabled = true;
                    Button_Ratio_Increase.IsEnabled = true;
                }
                else
                {
                    // With ratio unsupported, the box shows FrequencyItem[1].DefValue rounded, or
                    // CurCPURatioValue rounded when no positive default exists. For example, a
                    // default of 36.6 shows "37".
                    TextBox_Ratio.Text = DataCenter.SM_CC_Engine.FrequencyItem[1].DefValue > 0f ? Math.Round(DataCenter.SM_CC_Engine.FrequencyItem[1].DefValue).ToString(DataCenter.TheCulture) : Math.Round(DataCenter.SM_CC_Engine.CurCPURatioValue).ToString(DataCenter.TheCulture);
                    Label_Ratio_Str.IsEnabled = false;
                    Button_Ratio_Decrease.IsEnabled = false;
                    Button_Ratio_Increase.IsEnabled = false;
                    // Bit 0 of OtherStatus[14] chooses the T_US_X3DWarning_1 resource over the
                    // plain "not supported" text. The base clock tooltip below makes the same
                    // check first.
                    if ((DataCenter.SM_CC_Engine.OtherStatus[14] & 1) == 1)
                    {
                        Button_Ratio_Notice.ToolTip = base.TryFindResource("T_US_X3DWarning_1") as string;
                    }
                    else
                    {
                        Button_Ratio_Notice.ToolTip = base.TryFindResource("T_Not_Support_Ratio") as string;
                    }
                }
                if (DataCenter.CC_HasBaseClock)
                {
                    Button_BaseClock_Notice.ToolTip = string.Format(DataCenter.TheCulture, "{0} {1} : {2:0.0} ~ {3:0.0}\r\n{4} : {5:0.0}", base.TryFindResource("T_Clock") as string, base.TryFindResource("T_Range") as string, DataCenter.CC_BaseClock_Min, DataCenter.CC_BaseClock_Max, base.TryFindResource("T_BM_Default") as string, DataCenter.SM_CC_Engine.FrequencyItem[2].DefValue);
                    Button_BaseClock_Decrease.IsEnabled = true;
                    TextBox_BaseClock.IsEnabled = true;
                    Button_BaseClock_Increase.IsEnabled = true;
                }
                else
                {
                    // With no base clock control, the box shows the fixed text "100" and stays in
                    // its XAML enabled state, while its label and buttons are disabled.
                    TextBox_BaseClock.Text = "100";
                    Label_BaseClock_Str.IsEnabled = false;
                    Button_BaseClock_Decrease.IsEnabled = false;
                    Button_BaseClock_Increase.IsEnabled = false;
                    if ((DataCenter.SM_CC_Engine.OtherStatus[14] & 1) == 1)
                    {
                        Button_BaseClock_Notice.ToolTip = base.TryFindResource("T_US_X3DWarning_1") as string;
                    }
                    else if (DataCenter.SM_CC_Engine.OtherStatus[13] > 0)
                    {
                        Button_BaseClock_Notice.ToolTip = base.TryFindResource("T_US_AMDBCLKWarning") as string;
                    }
                    else
                    {
                        Button_BaseClock_Notice.ToolTip = base.TryFindResource("T_Not_Support_BaseClock") as string;
                    }
                }
                if (DataCenter.CC_HasRatio)
                {
                    Image_Multi.Visibility = Visibility.Visible;
                }
                else
                {
                    Image_Multi.Visibility = Visibility.Hidden;
                }
                BindingStruct_CPU_Core bindingStruct_CPU_Core = null;
                RadioButton radioButton = null;
                // Core counts are read once here; RadioButton_UI_Checked later uses P_CoreNo to
                // index the first core after the P group.
                P_CoreNo = DataCenter.SM_CC_Engine.RealBigCoreNo;
                E_CoreNo = DataCenter.SM_CC_Engine.RealAtomCoreNo;
                LP_CoreNo = 4;
                // When the CPU reports a P group, this replaces the ratio tooltip built above. It
                // adds the P default from FrequencyItem[1] and, if an E group also exists, an E
                // default.
                if (DataCenter.CC_HasRatio)
                {
                    if (P_CoreNo > 0 && E_CoreNo > 0)
                    {
                        // The E default is DefCPURatioLimit at index P_CoreNo, the first core
                        // after the P group, raised to CC_Ratio_Min when it is lower. For example,
                        // a limit of 3 with a minimum of 8 shows 8.0.
                        Button_Ratio_Notice.ToolTip = string.Format(DataCenter.TheCulture, "{0} {1} : {2:0.00} ~ {3:0.00}\r\n{4} {5} : {6:0.0}\r\n{7} {8} : {9:0.0}", base.TryFindResource("T_Ratio") as string, base.TryFindResource("T_Range") as string, DataCenter.CC_Ratio_Min, DataCenter.CC_Ratio_Max, base.TryFindResource("T_PCore") as string, base.TryFindResource("T_BM_Default") as string, DataCenter.SM_CC_Engine.FrequencyItem[1].DefValue, base.TryFindResource("T_ECore") as string, base.TryFindResource("T_BM_Default") as string, (DataCenter.SM_CC_Engine.DefCPURatioLimit[P_CoreNo] < DataCenter.CC_Ratio_Min) ? DataCenter.CC_Ratio_Min : DataCenter.SM_CC_Engine.DefCPURatioLimit[P_CoreNo]);
                        Button_Ratio_Decrease.IsEnabled = true;
                        TextBox_Ratio.IsEnabled = true;
                        Button_Ratio_Increase.IsEnabled = true;
                    }
                    else if (P_CoreNo > 0)
                    {
                        Button_Ratio_Notice.ToolTip = string.Format(DataCenter.TheCulture, "{0} {1} : {2:0.00} ~ {3:0.00}\r\n{4} {5} : {6:0.0}", base.TryFindResource("T_Ratio") as string, base.TryFindResource("T_Range") as string, DataCenter.CC_Ratio_Min, DataCenter.CC_Ratio_Max, base.TryFindResource("T_PCore") as string, base.TryFindResource("T_BM_Default") as string, DataCenter.SM_CC_Engine.FrequencyItem[1].DefValue);
                        Button_Ratio_Decrease.IsEnabled = true;
                        TextBox_Ratio.IsEnabled = true;
                        Button_Ratio_Increase.IsEnabled = true;
                    }
                }

                // Builds one record and one radio button per core, and adds each button to
                // Canvas_Content in core order, so List_UIElement[l] and the record at index l
                // always describe core l.
                for (int l = 0; l < DataCenter.SM_CC_Engine.CoreNo; l++)
                {
                    // Position of core l inside the E group: it is negative for P cores, 0 for the
                    // first E core, and P_CoreNo + E_CoreNo - l for the LP cores beyond it.
                    int num3 = l - P_CoreNo;
                    bindingStruct_CPU_Core = new BindingStruct_CPU_Core();
                    bindingStruct_CPU_Core.TargetArrayIndex = l;
                    bindingStruct_CPU_Core.CurCoreNum = $"{base.TryFindResource("T_Core") as string} {l.ToString(DataCenter.TheCulture)}";
                    float curValue = 0f;
                    // The multiplier shown is chosen per core on Intel (CurCPURatioLimit[l]) and
                    // shared on other platforms (FrequencyItem[1].CurValue). A non-positive value
                    // is replaced by 4 in both cases.
                    if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
                    {
                        if (DataCenter.SM_CC_Engine.CurCPURatioLimit[l] <= 0)
                        {
                            curValue = 4f;
                        }
                        else
                        {
                            curValue = DataCenter.SM_CC_Engine.CurCPURatioLimit[l];
                        }
                    }
                    else if (DataCenter.SM_CC_Engine.FrequencyItem[1].CurValue <= 0f)
                    {
                        curValue = 4f;
                    }
                    else
                    {
                        curValue = DataCenter.SM_CC_Engine.FrequencyItem[1].CurValue;
                    }
                    // Formats as "(clock x ratio)" with one decimal each; HWCPUClock 100 and ratio
                    // 45 give "(100.0x45.0)".
                    bindingStruct_CPU_Core.CurMulti = string.Format(DataCenter.TheCulture, "({0:0.0}x{1:0.0})", DataCenter.SM_CC_Engine.HWCPUClock, curValue);
                    // When the new record's width is not positive and the engine's ratio for core
                    // l is not positive, the shared engine array itself is set to 4. The width and
                    // frequency computed next then use 4 rather than 0.
                    if (bindingStruct_CPU_Core.CurPercentWidth <= 0.0 && DataCenter.SM_CC_Engine.CurCPURatio[l] <= 0f)
                    {
                        DataCenter.SM_CC_Engine.CurCPURatio[l] = 4f;
                    }
                    if (DataCenter.SM_CC_Engine.CurCPUInfo[0] == 1)
                    {
                        // When thread 0 has CurCPUInfo 1, row l reads the ratio of thread
                        // CPUCoreIndex[l], which follows the ordering built above; otherwise it
                        // reads index l directly. The width is ratio / CC_MaxTruboRatio * 1690, so
                        // ratio 45 with a maximum of 60 gives 1267.5.
                        bindingStruct_CPU_Core.CurPercentWidth = DataCenter.SM_CC_Engine.CurCPURatio[CPUCoreIndex[l]] / DataCenter.CC_MaxTruboRatio * 1690.0;
                    }
                    else
                    {
                        bindingStruct_CPU_Core.CurPercentWidth = DataCenter.SM_CC_Engine.CurCPURatio[l] / DataCenter.CC_MaxTruboRatio * 1690.0;
                    }
                    // The frequency label sits 630 units to the right of the bar's width; a width
                    // of 1267.5 puts it at 1897.5.
                    bindingStruct_CPU_Core.CurFrequencyOffset = 600.0 + bindingStruct_CPU_Core.CurPercentWidth + 30.0;
                    if (DataCenter.SM_CC_Engine.CurCPUInfo[0] == 1)
                    {
                        // The frequency text is HWCPUClock times the ratio with one decimal, so
                        // 100 × 45 gives "4500.0". It uses the same index mapping as the width
                        // above.
                        bindingStruct_CPU_Core.CurFrequency = string.Format(DataCenter.TheCulture, "{0:0.0}", DataCenter.SM_CC_Engine.HWCPUClock * DataCenter.SM_CC_Engine.CurCPURatio[CPUCoreIndex[l]]);
                    }
                    else
                    {
                        bindingStruct_CPU_Core.CurFrequency = string.Format(DataCenter.TheCulture, "{0:0.0}", DataCenter.SM_CC_Engine.HWCPUClock * DataCenter.SM_CC_Engine.CurCPURatio[l]);
                    }
                    List_BindingData_CPU_Frequency.Add(bindingStruct_CPU_Core);
                    radioButton = new RadioButton();
                    // The Tag carries the core index. RadioButton_UI_Checked copies it into
                    // CC_SelectCore[0], and the LockCPU block checks only the button whose Tag is
                    // 0.
                    radioButton.Tag = l;
                    // Buttons outside the P, E and LP branches keep this empty name, so
                    // RadioButton_UI_Checked matches none of its name tests for them and leaves
                    // the ratio text alone.
                    radioButton.Name = "";
                    radioButton.GroupName = "SelectCore";
                    // Index l is the record just added, because the list starts empty on the first
                    // load, which is the only time this loop runs.
                    radioButton.DataContext = List_BindingData_CPU_Frequency[l];
                    // With SyncCore 1, every core button is disabled and the Checked handler is
                    // never attached. Selection then comes only from the select-all button, which
                    // is forced to 99 further down.
                    if (DataCenter.SM_CC_Engine.SyncCore == 1)
                    {
                        radioButton.SetResourceReference(StyleProperty, "Style_RadioButton_SelectCore_Disabled");
                        radioButton.IsEnabled = false;
                    }
                    else
                    {
                        // In the hybrid layout, the P select-all button replaces the general one,
                        // and each core is named PCore n, ECore n or LPCore n.
                        // RadioButton_UI_Checked relies on these names to pick the ratio and the
                        // border highlight.
                        if (P_CoreNo > 0)
                        {
                            if (l < P_CoreNo)
                            {
                                RadioButton_SelectAll_P.Visibility = Visibility.Visible;
                                RadioButton_SelectAll.Visibility = Visibility.Hidden;
                                Canvas.SetLeft(RadioButton_SelectAll_P, 0.0);
                                bindingStruct_CPU_Core.CurCoreNum = string.Format(DataCenter.TheCulture, "{0} {1}", base.TryFindResource("T_PCore"), l);
                                radioButton.Name = string.Format(DataCenter.TheCulture, "PCore{0}", l);
                                if (DataCenter.CC_HasRatio)
                                {
                                    radioButton.SetResourceReference(StyleProperty, "Style_RadioButton_SelectPCore");
                                }
                                else
                                {
                                    // Without ratio control, P core buttons are both styled as
                                    // disabled and actually disabled.
                                    radioButton.SetResourceReference(StyleProperty, "Style_RadioButton_SelectPECore_Disabled");
                                    radioButton.IsEnabled = false;
                                }
                            }
                            else if (E_CoreNo > 0 && l < P_CoreNo + E_CoreNo)
                            {
                                RadioButton_SelectAll_E.Visibility = Visibility.Visible;
                                Canvas.SetLeft(RadioButton_SelectAll_E, 357.0);
                                bindingStruct_CPU_Core.CurCoreNum = string.Format(DataCenter.TheCulture, "{0} {1}", base.TryFindResource("T_ECore"), num3);
                                radioButton.Name = string.Format(DataCenter.TheCulture, "ECore{0}", num3);
                                if (DataCenter.CC_HasRatio)
                                {
                                    // Only every fourth E core (positions 0, 4, … 28) gets the
                                    // selectable style. The others get the disabled style, but
                                    // their IsEnabled is left as it is.
                                    switch (num3)
                                    {
                                        case 0:
                                        case 4:
                                        case 8:
                                        case 12:
                                        case 16:
                                        case 20:
                                        case 24:
                                        case 28:
                                            radioButton.SetResourceReference(StyleProperty, "Style_RadioButton_SelectECore");
                                            break;
                                        default:
                                            radioButton.SetResourceReference(StyleProperty, "Style_RadioButton_SelectPECore_Disabled");
                                            break;
                                    }
                                }
                                else
                                {
                                    radioButton.SetResourceReference(StyleProperty, "Style_RadioButton_SelectCore_Disabled");
                                    radioButton.IsEnabled = false;
                                }
                            }
                            else if (LP_CoreNo > 0)
                            {
                                // LP cores get an empty CurMulti. The Intel refresh code, both on
                                // a later load and in ThreadUpdateUI, skips records whose CurMulti
                                // is empty, so their multiplier text stays blank.
                                bindingStruct_CPU_Core.CurCoreNum = string.Format(DataCenter.TheCulture, "{0} {1}", "LP-Core", l - P_CoreNo - E_CoreNo);
                                radioButton.Name = string.Format(DataCenter.TheCulture, "LPCore{0}", l - P_CoreNo - E_CoreNo);
                                bindingStruct_CPU_Core.CurMulti = string.Empty;
                                radioButton.SetResourceReference(StyleProperty, "Style_RadioButton_SelectCore_Disabled");
                                radioButton.IsEnabled = false;
                            }
                        }
                        else if (DataCenter.CC_HasRatio)
                        {
                            radioButton.SetResourceReference(StyleProperty, "Style_RadioButton_SelectCore");
                        }
                        else
                        {
                            radioButton.SetResourceReference(StyleProperty, "Style_RadioButton_SelectCore_Disabled");
                            radioButton.IsEnabled = false;
                        }
                        // Attached for every button built outside the SyncCore 1 case, including
                        // the disabled ones.
                        radioButton.Checked += RadioButton_UI_Checked;
                    }
                    // Only some buttons get an explicit height; the rest keep the default NaN,
                    // which the sum below ignores. The last core always gets 70.
                    if (P_CoreNo > 0)
                    {
                        if (E_CoreNo > 0)
                        {
                            if (l == DataCenter.SM_CC_Engine.CoreNo - 1)
                            {
                                radioButton.Height = 70.0;
                            }
                            else
                            {
                                // In the hybrid layout, E rows at positions 0–2 of each group of
                                // four get 82. P rows, fourth-position E rows and LP rows keep no
                                // explicit height unless they are the last core.
                                switch (num3)
                                {
                                    case 0:
                                    case 1:
                                    case 2:
                                    case 4:
                                    case 5:
                                    case 6:
                                    case 8:
                                    case 9:
                                    case 10:
                                    case 12:
                                    case 13:
                                    case 14:
                                    case 16:
                                    case 17:
                                    case 18:
                                    case 20:
                                    case 21:
                                    case 22:
                                    case 24:
                                    case 25:
                                    case 26:
                                    case 28:
                                    case 29:
                                    case 30:
                                        radioButton.Height = 82.0;
                                        break;
                                }
                            }
                        }
                        else if (l == DataCenter.SM_CC_Engine.CoreNo - 1)
                        {
                            radioButton.Height = 70.0;
                        }
                    }
                    else if (l == DataCenter.SM_CC_Engine.CoreNo - 1)
                    {
                        radioButton.Height = 70.0;
                    }
                    // The button is added to List_UIElement before it goes into the canvas, so
                    // List_UIElement[l] is the button just built.
                    List_UIElement.Add(radioButton);
                    Canvas_Content.Children.Add(List_UIElement[l]);
                }
                TotalDataSize = DataCenter.SM_CC_Engine.CoreNo;
                // Nine rows per page, rounded up; 20 cores give 3 pages.
                TotalPages = Convert.ToInt32(Math.Ceiling((double)TotalDataSize / 9.0));
                // Each ECore_BorderN frames one group of four E cores, and up to 8 borders cover
                // 32 E cores. A full group keeps its XAML height.
                if (E_CoreNo > 0)
                {
                    ECore_Border1.Visibility = Visibility.Visible;
                    if (E_CoreNo < 4)
                    {
                        // A partial group of n cores is n*70 + 12*(n-1) high; 3 E cores give 234.
                        ECore_Border1.Height = E_CoreNo * 70 + 12 * (E_CoreNo - 1);
                    }
                    // The first border starts at P_CoreNo*150, so 8 P cores put it at 1200.
                    ECore_Border1.Margin = new Thickness(0.0, P_CoreNo * 150, 0.0, 0.0);
                }
                if (E_CoreNo > 4)
                {
                    ECore_Border2.Visibility = Visibility.Visible;
                    if (E_CoreNo < 8)
                    {
                        ECore_Border2.Height = (E_CoreNo - 4) * 70 + 12 * (E_CoreNo - 4 - 1);
                    }
                    // Each later border starts another 396 (66*6) lower. With 8 P cores this one
                    // starts at 1596; with 6 E cores it is 2*70 + 12 = 152 high.
                    ECore_Border2.Margin = new Thickness(0.0, (P_CoreNo * 150) + 66 * 6, 0.0, 0.0);
                }
                if (E_CoreNo > 8)
                {
                    ECore_Border3.Visibility = Visibility.Visible;
                    if (E_CoreNo < 12)
                    {
                        ECore_Border3.Height = (E_CoreNo - 8) * 70 + 12 * (E_CoreNo - 8 - 1);
                    }
                    ECore_Border3.Margin = new Thickness(0.0, (P_CoreNo * 150) + 66 * 12, 0.0, 0.0);
                }
                if (E_CoreNo > 12)
                {
                    ECore_Border4.Visibility = Visibility.Visible;
                    if (E_CoreNo < 16)
                    {
                        ECore_Border4.Height = (E_CoreNo - 12) * 70 + 12 * (E_CoreNo - 12 - 1);
                    }
                    ECore_Border4.Margin = new Thickness(0.0, (P_CoreNo * 150) + 66 * 18, 0.0, 0.0);
                }
                if (E_CoreNo > 16)
                {
                    ECore_Border5.Visibility = Visibility.Visible;
                    if (E_CoreNo < 20)
                    {
                        ECore_Border5.Height = (E_CoreNo - 16) * 70 + 12 * (E_CoreNo - 16 - 1);
                    }
                    ECore_Border5.Margin = new Thickness(0.0, (P_CoreNo * 150) + 66 * 24, 0.0, 0.0);
                }
                if (E_CoreNo > 20)
                {
                    ECore_Border6.Visibility = Visibility.Visible;
                    if (E_CoreNo < 24)
                    {
                        ECore_Border6.Height = (E_CoreNo - 20) * 70 + 12 * (E_CoreNo - 20 - 1);
                    }
                    ECore_Border6.Margin = new Thickness(0.0, (P_CoreNo * 150) + 66 * 30, 0.0, 0.0);
                }
                if (E_CoreNo > 24)
                {
                    ECore_Border7.Visibility = Visibility.Visible;
                    if (E_CoreNo < 28)
                    {
                        ECore_Border7.Height = (E_CoreNo - 24) * 70 + 12 * (E_CoreNo - 24 - 1);
                    }
                    ECore_Border7.Margin = new Thickness(0.0, (P_CoreNo * 150) + 66 * 36, 0.0, 0.0);
                }
                if (E_CoreNo > 28)
                {
                    ECore_Border8.Visibility = Visibility.Visible;
                    if (E_CoreNo < 32)
                    {
                        ECore_Border8.Height = (E_CoreNo - 28) * 70 + 12 * (E_CoreNo - 28 - 1);
                    }
                    ECore_Border8.Margin = new Thickness(0.0, (P_CoreNo * 150) + 66 * 42, 0.0, 0.0);
                }
                // The canvas height is the sum of the explicit button heights. With 8 P cores and
                // 4 E cores on 12 cores in all, E positions 0–2 give 82 each and the last core
                // gives 70, for 316 in total.
                int num4 = 0;
                for (int m = 0; m < List_UIElement.Count; m++)
                {
                    if (!double.IsNaN(List_UIElement[m].Height))
                    {
                        num4 += (int)List_UIElement[m].Height;
                    }
                }
                Canvas_Frequency.Height = num4;
            }
            else
            {
                // Later loads: the buttons already exist, so only the ratio and clock text are
                // reset here. The values from DataCenter replace them below when ratio or base
                // clock is supported.
                TextBox_Ratio.Text = DataCenter.SM_CC_Engine.FrequencyItem[1].DefValue > 0f ? Math.Round(DataCenter.SM_CC_Engine.FrequencyItem[1].DefValue).ToString(DataCenter.TheCulture) : Math.Round(DataCenter.SM_CC_Engine.CurCPURatioValue).ToString(DataCenter.TheCulture);
                TextBox_BaseClock.Text = "100";

                // The records are updated only when their count still matches the engine's core
                // count, which guards the index into CurCPURatioLimit and the record list.
                if (List_BindingData_CPU_Frequency.Count == DataCenter.SM_CC_Engine.CoreNo)
                {
                    for (int n = 0; n < DataCenter.SM_CC_Engine.CoreNo; n++)
                    {
                        if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
                        {
                            if (!string.IsNullOrEmpty(List_BindingData_CPU_Frequency[n].CurMulti))
                            {
                                List_BindingData_CPU_Frequency[n].CurMulti = string.Format(DataCenter.TheCulture, "({0:0.0}x{1:0.0})", DataCenter.SM_CC_Engine.HWCPUClock, DataCenter.SM_CC_Engine.CurCPURatioLimit[n]);
                            }
                        }
                        else
                        {
                            List_BindingData_CPU_Frequency[n].CurMulti = string.Format(DataCenter.TheCulture, "({0:0.0}x{1:0.0})", DataCenter.SM_CC_Engine.HWCPUClock, DataCenter.SM_CC_Engine.FrequencyItem[1].CurValue);
                        }
                    }
                }
            }
            // On Intel the ratio is shown as a rounded whole number, using Math.Round's
            // round-half-to-even rule, so 44.5 shows "44". Other platforms show two decimals, such
            // as "44.50".
            if (DataCenter.CC_HasRatio)
            {
                if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
                {
                    TextBox_Ratio.Text = Math.Round(DataCenter.CC_CurRatio).ToString(DataCenter.TheCulture);
                }
                else
                {
                    TextBox_Ratio.Text = DataCenter.CC_CurRatio.ToString("0.00", DataCenter.TheCulture);
                }
            }
            // When the CPU is locked, the multiplier image is hidden and only the button tagged 0
            // is checked. Checking it can fire RadioButton_UI_Checked, which changes
            // CC_SelectCore[0] to 0 before the selection step below reads it.
            if (DataCenter.LockCPU)
            {
                Image_Multi.Visibility = Visibility.Hidden;
                for (int num5 = 0; num5 < List_UIElement.Count; num5++)
                {
                    List_UIElement[num5].IsChecked = (int)List_UIElement[num5].Tag == 0;
                }
            }
            else if (DataCenter.CC_HasRatio)
            {
                Image_Multi.Visibility = Visibility.Visible;
            }
            if (DataCenter.CC_HasBaseClock)
            {
                TextBox_BaseClock.Text = DataCenter.CC_CurBaseClock.ToString("0.0", DataCenter.TheCulture);
            }
            // With SyncCore 1 the core buttons are disabled, so the selection is forced to the
            // select-all value.
            if (DataCenter.SM_CC_Engine.SyncCore == 1)
            {
                DataCenter.CC_SelectCore[0] = 99;
            }
            // 99 maps to RadioButton_SelectAll, 199 to the P select-all button and 299 to the E
            // select-all button. Any other value is used as an index into List_UIElement.
            if (DataCenter.CC_SelectCore[0] == 99)
            {
                RadioButton_SelectAll.IsChecked = true;
            }
            else if (DataCenter.CC_SelectCore[0] == 199)
            {
                RadioButton_SelectAll_P.IsChecked = true;
            }
            else if (DataCenter.CC_SelectCore[0] == 299)
            {
                RadioButton_SelectAll_E.IsChecked = true;
            }
            else if (List_UIElement.Count > 0)
            {
                // The saved selection must be a valid core index here, or List_UIElement throws.
                List_UIElement[DataCenter.CC_SelectCore[0]].IsChecked = true;
            }
            DataCenter._CC_CurFeatures = EnumFeatures.CPU_Frequency;
            // The ratio box, its label and its buttons are enabled exactly when the CPU is not
            // locked. The rest of this block chooses which select-all buttons and core buttons
            // stay usable.
            if (DataCenter.CC_HasRatio)
            {
                Label_Ratio_Str.IsEnabled = !DataCenter.LockCPU;
                TextBox_Ratio.IsEnabled = !DataCenter.LockCPU;
                Button_Ratio_Decrease.IsEnabled = !DataCenter.LockCPU;
                Button_Ratio_Increase.IsEnabled = !DataCenter.LockCPU;
                // Locked with no base clock: nothing can be applied, so Default, Apply and every
                // select-all button are hidden. On Intel, every radio button in Canvas_Content is
                // also disabled.
                if (DataCenter.LockCPU && !DataCenter.CC_HasBaseClock)
                {
                    RadioButton_SelectAll.Visibility = Visibility.Hidden;
                    RadioButton_SelectAll_P.Visibility = Visibility.Hidden;
                    RadioButton_SelectAll_E.Visibility = Visibility.Hidden;
                    Button_Default.Visibility = Visibility.Hidden;
                    Button_Apply.Visibility = Visibility.Hidden;
                    if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
                    {
                        // Walks Canvas_Content.Children, so it reaches each core button added
                        // during the first load.
                        foreach (UIElement child in Canvas_Content.Children)
                        {
                            if (child is RadioButton)
                            {
                                (child as RadioButton).IsEnabled = false;
                            }
                        }
                    }
                }
                else
                {
                    // Default and Apply stay visible, since a base clock or an unlocked ratio can
                    // still be applied.
                    Button_Default.Visibility = Visibility.Visible;
                    Button_Apply.Visibility = Visibility.Visible;
                    if (DataCenter.LockCPU)
                    {
                        RadioButton_SelectAll.Visibility = Visibility.Hidden;
                        RadioButton_SelectAll_P.Visibility = Visibility.Hidden;
                        RadioButton_SelectAll_E.Visibility = Visibility.Hidden;
                        if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
                        {
                            foreach (UIElement child2 in Canvas_Content.Children)
                            {
                                if (child2 is RadioButton)
                                {
                                    (child2 as RadioButton).IsEnabled = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Unlocked: the P and E select-all buttons replace the general one when
                        // those groups exist. On Intel, every core button is re-enabled, including
                        // ones the build step styled as disabled.
                        RadioButton_SelectAll.Visibility = Visibility.Visible;
                        if (P_CoreNo > 0)
                        {
                            RadioButton_SelectAll_P.Visibility = Visibility.Visible;
                            RadioButton_SelectAll.Visibility = Visibility.Hidden;
                        }
                        if (E_CoreNo > 0)
                        {
                            RadioButton_SelectAll_E.Visibility = Visibility.Visible;
                        }
                        if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
                        {
                            foreach (UIElement child3 in Canvas_Content.Children)
                            {
                                if (child3 is RadioButton)
                                {
                                    (child3 as RadioButton).IsEnabled = true;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                RadioButton_SelectAll.Visibility = Visibility.Hidden;
                RadioButton_SelectAll_P.Visibility = Visibility.Hidden;
                RadioButton_SelectAll_E.Visibility = Visibility.Hidden;
            }
            // The final check hides Default and Apply on every load when neither setting is
            // supported. It undoes the visibility set just above.
            if (!DataCenter.CC_HasRatio && !DataCenter.CC_HasBaseClock)
            {
                Button_Default.Visibility = Visibility.Hidden;
                Button_Apply.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Handles a core button being checked. It stores the selection, highlights the border of
        /// the E group whose first core was picked, and loads the matching ratio into the text box
        /// and CC_CurRatio. It always sets IsRatioChange, so Apply sends a ratio even when the
        /// value is the same.
        /// </summary>
        private void RadioButton_UI_Checked(object sender, RoutedEventArgs e)
        {
            // The Tag is the core index set when the button was built, and Apply sends this value
            // as the target core on Intel.
            DataCenter.CC_SelectCore[0] = Convert.ToInt32((sender as RadioButton).Tag);
            IsRatioChange = true;
            // Only the first core of each E group (ECore0, ECore4, … ECore28) lights its group's
            // border with the ARGB 255,72,90,135 brush. Every other border is reset to
            // transparent, and no border is lit when UI_Platform is 11.
            if ((sender as RadioButton).Name.Equals("ECore0") && DataCenter.PlatformInfo.UI_Platform != 11)
            {
                ECore_Border1.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 72, 90, 135));
            }
            else
            {
                ECore_Border1.Background = new SolidColorBrush(Colors.Transparent);
            }
            if ((sender as RadioButton).Name.Equals("ECore4") && DataCenter.PlatformInfo.UI_Platform != 11)
            {
                ECore_Border2.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 72, 90, 135));
            }
            else
            {
                ECore_Border2.Background = new SolidColorBrush(Colors.Transparent);
            }
            if ((sender as RadioButton).Name.Equals("ECore8") && DataCenter.PlatformInfo.UI_Platform != 11)
            {
                ECore_Border3.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 72, 90, 135));
            }
            else
            {
                ECore_Border3.Background = new SolidColorBrush(Colors.Transparent);
            }
            if ((sender as RadioButton).Name.Equals("ECore12") && DataCenter.PlatformInfo.UI_Platform != 11)
            {
                ECore_Border4.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 72, 90, 135));
            }
            else
            {
                ECore_Border4.Background = new SolidColorBrush(Colors.Transparent);
            }
            if ((sender as RadioButton).Name.Equals("ECore16") && DataCenter.PlatformInfo.UI_Platform != 11)
            {
                ECore_Border5.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 72, 90, 135));
            }
            else
            {
                ECore_Border5.Background = new SolidColorBrush(Colors.Transparent);
            }
            if ((sender as RadioButton).Name.Equals("ECore20") && DataCenter.PlatformInfo.UI_Platform != 11)
            {
                ECore_Border6.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 72, 90, 135));
            }
            else
            {
                ECore_Border6.Background = new SolidColorBrush(Colors.Transparent);
            }
            if ((sender as RadioButton).Name.Equals("ECore24") && DataCenter.PlatformInfo.UI_Platform != 11)
            {
                ECore_Border7.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 72, 90, 135));
            }
            else
            {
                ECore_Border7.Background = new SolidColorBrush(Colors.Transparent);
            }
            if ((sender as RadioButton).Name.Equals("ECore28") && DataCenter.PlatformInfo.UI_Platform != 11)
            {
                ECore_Border8.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 72, 90, 135));
            }
            else
            {
                ECore_Border8.Background = new SolidColorBrush(Colors.Transparent);
            }
            // Names containing "PCore" or "_P" load the P ratio: FrequencyItem[1].DefValue while
            // IsDefault is set, otherwise core 0's current limit.
            if ((sender as RadioButton).Name.Contains("PCore") || (sender as RadioButton).Name.Contains("_P"))
            {
                if (IsDefault)
                {
                    DataCenter.CC_CurRatio = DataCenter.SM_CC_Engine.FrequencyItem[1].DefValue;
                    TextBox_Ratio.Text = DataCenter.CC_CurRatio.ToString(DataCenter.TheCulture);
                }
                else
                {
                    TextBox_Ratio.Text = DataCenter.SM_CC_Engine.CurCPURatioLimit[0].ToString(DataCenter.TheCulture);
                    DataCenter.CC_CurRatio = DataCenter.SM_CC_Engine.CurCPURatioLimit[0];
                }
            }
            else if ((sender as RadioButton).Name.Contains("ECore") || (sender as RadioButton).Name.Contains("_E"))
            {
                // Names containing "ECore" or "_E" load the limit of core P_CoreNo, the first E
                // core, from the default or current table, raised to CC_Ratio_Min when lower.
                float num;
                if (IsDefault)
                {
                    num = ((DataCenter.SM_CC_Engine.DefCPURatioLimit[P_CoreNo] < DataCenter.CC_Ratio_Min) ? DataCenter.CC_Ratio_Min : DataCenter.SM_CC_Engine.DefCPURatioLimit[P_CoreNo]);
                }
                else
                {
                    num = ((DataCenter.SM_CC_Engine.CurCPURatioLimit[P_CoreNo] < DataCenter.CC_Ratio_Min) ? DataCenter.CC_Ratio_Min : DataCenter.SM_CC_Engine.CurCPURatioLimit[P_CoreNo]);
                }
                TextBox_Ratio.Text = num.ToString(DataCenter.TheCulture);
                DataCenter.CC_CurRatio = num;
            }
        }

        /// <summary>
        /// Handles both minus buttons, chosen by the sender's name. A base clock step is accepted
        /// only if it stays at or above CC_BaseClock_Min. A ratio step either subtracts
        /// CC_Ratio_Offset or moves to the previous entry in List_CPURatio. Unlike the plus button,
        /// it does not write SM_CC_Engine_Set.
        /// </summary>
        private void Button_Decrease_Click(object sender, RoutedEventArgs e)
        {
            string name = (sender as Button).Name;
            int num;
            if (!(name == "Button_Ratio_Decrease"))
            {
                if (name == "Button_BaseClock_Decrease")
                {
                    IsClockChange = true;
                    // The result is rounded through a "0.0" string, so float error does not pile
                    // up over repeated steps: 100.0 minus 0.1 is stored as 99.9.
                    string text = (DataCenter.CC_CurBaseClock - DataCenter.CC_BaseClock_Offset).ToString("0.0", DataCenter.TheCulture);
                    if ((float)Convert.ToDouble(text, DataCenter.TheCulture) >= DataCenter.CC_BaseClock_Min)
                    {
                        DataCenter.CC_CurBaseClock = (float)Convert.ToDouble(text, DataCenter.TheCulture);
                        TextBox_BaseClock.Text = DataCenter.CC_CurBaseClock.ToString("0.0", DataCenter.TheCulture);
                    }
                }
                return;
            }
            // The change flags are set before the bound check, so a press that changes nothing
            // still marks the ratio as changed.
            IsRatioChange = true;
            IsDefault = false;
            // With no step list, the ratio goes down by CC_Ratio_Offset, and only when the result
            // stays at or above CC_Ratio_Min.
            if (List_CPURatio.Count == 0)
            {
                if (DataCenter.CC_CurRatio - DataCenter.CC_Ratio_Offset >= DataCenter.CC_Ratio_Min)
                {
                    DataCenter.CC_CurRatio -= DataCenter.CC_Ratio_Offset;
                    if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
                    {
                        TextBox_Ratio.Text = DataCenter.CC_CurRatio.ToString(DataCenter.TheCulture);
                    }
                    else
                    {
                        TextBox_Ratio.Text = DataCenter.CC_CurRatio.ToString("0.00", DataCenter.TheCulture);
                    }
                }
            }
            else if ((num = List_CPURatio.IndexOf(DataCenter.CC_CurRatio)) > 0)
            {
                // IndexOf uses exact float equality, so the step happens only when CC_CurRatio is
                // already a list entry other than the first; otherwise nothing changes. A value
                // snapped in TextBox_LostFocus is always an entry.
                DataCenter.CC_CurRatio = List_CPURatio[num - 1];
                if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
                {
                    TextBox_Ratio.Text = DataCenter.CC_CurRatio.ToString(DataCenter.TheCulture);
                }
                else
                {
                    TextBox_Ratio.Text = DataCenter.CC_CurRatio.ToString("0.00", DataCenter.TheCulture);
                }
            }
        }

        /// <summary>
        /// Hides the profile grid, switches the current feature back to Main, slides the pop-up
        /// content back and sends the hide-mask command to "MainUI". Back runs the same slide but
        /// keeps the grid and the mask.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.User_Scenario.Grid_UC_Profile_Setting.Visibility = Visibility.Hidden;
            DataCenter._CC_CurFeatures = EnumFeatures.Main;
            BeginAnimateContentReplacement_BackToOriginal(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Gives each control a fresh TranslateTransform and animates both from minus the pop-up
        /// canvas's current width to 0, so they slide in from the left together.
        /// </summary>
        private void BeginAnimateContentReplacement_BackToOriginal(ContentControl _uc_profile_setting, ContentControl _pop_content)
        {
            TranslateTransform translateTransform = new TranslateTransform();
            TranslateTransform translateTransform2 = new TranslateTransform();
            _uc_profile_setting.RenderTransform = translateTransform2;
            _pop_content.RenderTransform = translateTransform;
            translateTransform2.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(0.0 - DataCenter.User_Scenario.Canvas_PopContent.ActualWidth, 0.0));
            translateTransform.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(0.0 - DataCenter.User_Scenario.Canvas_PopContent.ActualWidth, 0.0));
        }

        /// <summary>
        /// Builds a 0.5 s slide with a BackEase EaseOut of amplitude 0.1, which overshoots the
        /// target slightly and settles back.
        /// </summary>
        private AnimationTimeline CreateAnimation(double from, double to, EventHandler whenDone = null)
        {
            IEasingFunction easingFunction = new BackEase
            {
                Amplitude = 0.1,
                EasingMode = EasingMode.EaseOut
            };
            Duration duration = new Duration(TimeSpan.FromSeconds(0.5));
            DoubleAnimation doubleAnimation = new DoubleAnimation(from, to, duration);
            doubleAnimation.EasingFunction = easingFunction;
            if (whenDone != null)
            {
                // The handler is attached before Freeze, because a frozen animation is read-only.
                doubleAnimation.Completed += whenDone;
            }
            doubleAnimation.Freeze();
            return doubleAnimation;
        }

        /// <summary>
        /// Re-syncs profile data and reformats the ratio and clock boxes from DataCenter, using the
        /// same Intel and non-Intel ratio formats as UserControl_Loaded. It then slides back
        /// without hiding the profile grid.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._Profile_Setting.SyncProfileData();
            if (DataCenter.CC_HasRatio)
            {
                if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
                {
                    TextBox_Ratio.Text = Math.Round(DataCenter.CC_CurRatio).ToString(DataCenter.TheCulture);
                }
                else
                {
                    TextBox_Ratio.Text = DataCenter.CC_CurRatio.ToString("0.00", DataCenter.TheCulture);
                }
            }
            if (DataCenter.CC_HasBaseClock)
            {
                TextBox_BaseClock.Text = DataCenter.CC_CurBaseClock.ToString("0.0", DataCenter.TheCulture);
            }
            
            DataCenter._CC_CurFeatures = EnumFeatures.Main;
            BeginAnimateContentReplacement_BackToOriginal(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
        }

        /// <summary>
        /// Mirror of Button_Decrease_Click with the upper bounds CC_BaseClock_Max and CC_Ratio_Max.
        /// Each accepted step is also written straight into SM_CC_Engine_Set.FrequencyItem.
        /// </summary>
        private void Button_Increase_Click(object sender, RoutedEventArgs e)
        {
            string name = (sender as Button).Name;
            if (!(name == "Button_Ratio_Increase"))
            {
                if (name == "Button_BaseClock_Increase")
                {
                    IsClockChange = true;
                    // The sum is rounded to one decimal before it is compared with the maximum, so
                    // float error does not push a valid step just over it. The stored value itself
                    // is the unrounded sum.
                    if ((float)Convert.ToDouble((DataCenter.CC_CurBaseClock + DataCenter.CC_BaseClock_Offset).ToString("0.0", DataCenter.TheCulture), DataCenter.TheCulture) <= DataCenter.CC_BaseClock_Max)
                    {
                        DataCenter.CC_CurBaseClock += DataCenter.CC_BaseClock_Offset;
                        DataCenter.SM_CC_Engine_Set.FrequencyItem[2].CurValue = DataCenter.CC_CurBaseClock;
                        TextBox_BaseClock.Text = DataCenter.CC_CurBaseClock.ToString("0.0", DataCenter.TheCulture);
                    }
                }
                return;
            }
            IsRatioChange = true;
            IsDefault = false;
            if (List_CPURatio.Count == 0)
            {
                if (DataCenter.CC_CurRatio + DataCenter.CC_Ratio_Offset <= DataCenter.CC_Ratio_Max)
                {
                    DataCenter.CC_CurRatio += DataCenter.CC_Ratio_Offset;
                    DataCenter.SM_CC_Engine_Set.FrequencyItem[1].CurValue = DataCenter.CC_CurRatio;
                    if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
                    {
                        TextBox_Ratio.Text = DataCenter.CC_CurRatio.ToString(DataCenter.TheCulture);
                    }
                    else
                    {
                        TextBox_Ratio.Text = DataCenter.CC_CurRatio.ToString("0.00", DataCenter.TheCulture);
                    }
                }
                return;
            }
            // Nothing changes when the current ratio is not an entry (index -1) or is already the
            // last entry.
            int num = List_CPURatio.IndexOf(DataCenter.CC_CurRatio);
            if (num > -1 && num < List_CPURatio.Count - 1)
            {
                DataCenter.CC_CurRatio = List_CPURatio[num + 1];
                DataCenter.SM_CC_Engine_Set.FrequencyItem[1].CurValue = DataCenter.CC_CurRatio;
                if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
                {
                    TextBox_Ratio.Text = DataCenter.CC_CurRatio.ToString(DataCenter.TheCulture);
                }
                else
                {
                    TextBox_Ratio.Text = DataCenter.CC_CurRatio.ToString("0.00", DataCenter.TheCulture);
                }
            }
        }

        /// <summary>
        /// Limits typing to digits, one decimal point and editing or navigation keys. Any modifier,
        /// including Shift, blocks the key outright.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!Keyboard.Modifiers.Equals(ModifierKeys.None))
            {
                e.Handled = true;
                return;
            }
            // A second decimal point is marked handled here, and the allow-list check below
            // returns without clearing that flag.
            if (e.Key.Equals(Key.Decimal) || e.Key.Equals(Key.OemPeriod))
            {
                if ((sender as TextBox).Text.Contains("."))
                {
                    e.Handled = true;
                }
            }
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || e.Key.Equals(Key.Decimal) || e.Key.Equals(Key.OemPeriod) || e.Key.Equals(Key.Back) || e.Key.Equals(Key.Left) || e.Key.Equals(Key.Right) || e.Key.Equals(Key.Home) || e.Key.Equals(Key.End) || e.Key.Equals(Key.Delete))
            {
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Swallows the right-button release on the text box; paste is blocked separately in
        /// TextBox_PreviewExecuted.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Blocks the paste command, so text reaches the box only through keys that pass
        /// TextBox_PreviewKeyDown.
        /// </summary>
        private void TextBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Stores Canvas_Main3 and Border_Caret in DataCenter before passing the event on to the
        /// profile setting's handler.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            DataCenter.uIElement = Canvas_Main3;
            DataCenter.border = Border_Caret;
            DataCenter._Profile_Setting.TextBox_GotFocus(sender, e);
        }

        /// <summary>
        /// Parses and clamps the typed value, updates the change flags and rewrites the box in its
        /// display format. When parsing fails, the box falls back to the last accepted DataCenter
        /// value. The event is then passed on to the profile setting's handler.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            string name = (sender as TextBox).Name;
            if (!(name == "TextBox_Ratio"))
            {
                if (name == "TextBox_BaseClock")
                {
                    // Invariant parsing with only a decimal point is tried first, so "99.5" parses
                    // on any culture. The current culture is the fallback for text that fails that
                    // parse.
                    bool num = float.TryParse(TextBox_BaseClock.Text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out GetFloatValue);
                    if (!num)
                    {
                        num = float.TryParse(TextBox_BaseClock.Text, out GetFloatValue);
                    }
                    if (num)
                    {
                        // Values outside the range are clamped, not rejected: with a range of
                        // 90–200, typing 250 stores 200 and shows "200.0".
                        if (GetFloatValue < DataCenter.CC_BaseClock_Min)
                        {
                            DataCenter.CC_CurBaseClock = DataCenter.CC_BaseClock_Min;
                        }
                        else if (GetFloatValue > DataCenter.CC_BaseClock_Max)
                        {
                            DataCenter.CC_CurBaseClock = DataCenter.CC_BaseClock_Max;
                        }
                        else
                        {
                            DataCenter.CC_CurBaseClock = GetFloatValue;
                        }
                        IsClockChange = true;
                    }
                    TextBox_BaseClock.Text = DataCenter.CC_CurBaseClock.ToString("0.0", DataCenter.TheCulture);
                }
            }
            else
            {
                // Same two-step parse as the base clock branch, into the shared GetFloatValue.
                bool num2 = float.TryParse(TextBox_Ratio.Text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out GetFloatValue);
                if (!num2)
                {
                    num2 = float.TryParse(TextBox_Ratio.Text, out GetFloatValue);
                }
                if (num2)
                {
                    // SM_CC_Engine_Set receives CC_CurRatio as it was before this edit; Apply
                    // later copies the new CC_CurRatio into it.
                    DataCenter.SM_CC_Engine_Set.FrequencyItem[1].CurValue = DataCenter.CC_CurRatio;
                    if (DataCenter.SM_CC_Engine.FrequencyItem[1].FrequencyOption[0].ValueOffset < 1f && List_CPURatio.Count > 0)
                    {
                        // Snaps to the nearest list step, since sqrt((a-b)^2) is |a-b|. Example:
                        // 30.3 with steps of 0.25 gives 30.25. An empty list, possible when no
                        // option has a positive step, takes the min/max clamp below instead.
                        DataCenter.CC_CurRatio = (from c in List_CPURatio.OrderBy((float p) => GetVoltageDiscount(GetFloatValue, p))
                                                  select c).First();
                        if (List_CPURatio.IndexOf(DataCenter.CC_CurRatio) < 0)
                        {
                            if (GetFloatValue < DataCenter.CC_Ratio_Min)
                            {
                                DataCenter.CC_CurRatio = DataCenter.CC_Ratio_Min;
                            }
                            else if (GetFloatValue > DataCenter.CC_Ratio_Max)
                            {
                                DataCenter.CC_CurRatio = DataCenter.CC_Ratio_Max;
                            }
                            else
                            {
                                DataCenter.CC_CurRatio = GetFloatValue;
                            }
                        }
                    }
                    else if (GetFloatValue < DataCenter.CC_Ratio_Min)
                    {
                        DataCenter.CC_CurRatio = DataCenter.CC_Ratio_Min;
                    }
                    else if (GetFloatValue > DataCenter.CC_Ratio_Max)
                    {
                        DataCenter.CC_CurRatio = DataCenter.CC_Ratio_Max;
                    }
                    else
                    {
                        DataCenter.CC_CurRatio = GetFloatValue;
                    }
                    IsRatioChange = true;
                    IsDefault = false;
                }
                // Reformats the box on Intel as a rounded integer and elsewhere with two decimals,
                // even when parsing failed.
                if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
                {
                    TextBox_Ratio.Text = Math.Round(DataCenter.CC_CurRatio).ToString(DataCenter.TheCulture);
                }
                else
                {
                    TextBox_Ratio.Text = DataCenter.CC_CurRatio.ToString("0.00", DataCenter.TheCulture);
                }
            }
            DataCenter._Profile_Setting.TextBox_LostFocus(sender, e);
        }

        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            DataCenter._Profile_Setting.TextBox_SelectionChanged(sender, e);
        }

        /// <summary>
        /// Refreshes the title frequency and each core record from SM_CC_Engine. It sets
        /// Label_TitleValue directly, so it has to run on the control's dispatcher thread.
        /// </summary>
        public void ThreadUpdateUI()
        {
            Label_TitleValue.Text = string.Format(DataCenter.TheCulture, "  {0:0.0}  ", DataCenter.SM_CC_Engine.CurFreqency);
            // Only runs while the records still match the core count, which protects the per-core
            // indexes below.
            if (List_BindingData_CPU_Frequency.Count == DataCenter.SM_CC_Engine.CoreNo)
            {
                for (int i = 0; i < DataCenter.SM_CC_Engine.CoreNo; i++)
                {
                    if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
                    {
                        // On Intel, a multiplier is updated only when the core's limit is positive
                        // and its text is non-empty, which leaves LP rows blank.
                        if (DataCenter.SM_CC_Engine.CurCPURatioLimit[i] > 0 && !string.IsNullOrEmpty(List_BindingData_CPU_Frequency[i].CurMulti))
                        {
                            List_BindingData_CPU_Frequency[i].CurMulti = string.Format(DataCenter.TheCulture, "({0:0.0}x{1:0.0})", DataCenter.SM_CC_Engine.HWCPUClock, DataCenter.SM_CC_Engine.CurCPURatioLimit[i]);
                        }
                    }
                    else if (DataCenter.SM_CC_Engine.CurCPURatio[i] > 0f)
                    {
                        List_BindingData_CPU_Frequency[i].CurMulti = string.Format(DataCenter.TheCulture, "({0:0.0}x{1:0.0})", DataCenter.SM_CC_Engine.HWCPUClock, DataCenter.SM_CC_Engine.CurCPURatio[i]);
                    }
                    // Cores with a non-positive ratio keep their previous width and frequency
                    // text.
                    if (DataCenter.SM_CC_Engine.CurCPURatio[i] <= 0f)
                    {
                        continue;
                    }
                    // Uses CPUCoreIndex whenever CurCPUInfo[0] is positive, while the first build
                    // in UserControl_Loaded does so only when it equals 1. The formulas match that
                    // build: ratio / CC_MaxTruboRatio * 1690 for the width, 630 more for the label
                    // offset, and clock times ratio for the frequency.
                    if (DataCenter.SM_CC_Engine.CurCPUInfo[0] > 0)
                    {
                        List_BindingData_CPU_Frequency[i].CurPercentWidth = DataCenter.SM_CC_Engine.CurCPURatio[CPUCoreIndex[i]] / DataCenter.CC_MaxTruboRatio * 1690.0;
                    }
                    else
                    {
                        List_BindingData_CPU_Frequency[i].CurPercentWidth = DataCenter.SM_CC_Engine.CurCPURatio[i] / DataCenter.CC_MaxTruboRatio * 1690.0;
                    }
                    List_BindingData_CPU_Frequency[i].CurFrequencyOffset = 600.0 + List_BindingData_CPU_Frequency[i].CurPercentWidth + 30.0;
                    if (DataCenter.SM_CC_Engine.CurCPUInfo[0] > 0)
                    {
                        List_BindingData_CPU_Frequency[i].CurFrequency = string.Format(DataCenter.TheCulture, "{0:0.0}", DataCenter.SM_CC_Engine.HWCPUClock * DataCenter.SM_CC_Engine.CurCPURatio[CPUCoreIndex[i]]);
                    }
                    else
                    {
                        List_BindingData_CPU_Frequency[i].CurFrequency = string.Format(DataCenter.TheCulture, "{0:0.0}", DataCenter.SM_CC_Engine.HWCPUClock * DataCenter.SM_CC_Engine.CurCPURatio[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Moves Canvas_Content up by 837 units per page, so page 2 puts its top at -1674.
        /// </summary>
        private void RefreshPageData(int Select_Page_Index)
        {
            CurPageIndex = Select_Page_Index;
            Canvas.SetTop(Canvas_Content, 0.0 - (double)CurPageIndex * 837.0);
        }

        /// <summary>
        /// Loads the default ratio and base clock into DataCenter and the text boxes. It also
        /// checks core 0 on Intel, or the select-all button elsewhere, before it clears
        /// IsRatioChange.
        /// </summary>
        private void Button_Default_Click(object sender, RoutedEventArgs e)
        {
            IsDefault = true;
            if (DataCenter.CC_HasBaseClock)
            {
                IsClockChange = true;
            }
            // Checking a core fires RadioButton_UI_Checked, which sets IsRatioChange; clearing the
            // flag at the end therefore has to come after this step. With IsDefault already true,
            // a P core 0 loads FrequencyItem[1].DefValue there.
            if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
            {
                RadioButton_SelectAll.IsChecked = false;
                List_UIElement[0].IsChecked = true;
            }
            else
            {
                RadioButton_SelectAll.IsChecked = true;
            }
            if (DataCenter.CC_HasRatio)
            {
                DataCenter.CC_CurRatio = DataCenter.SM_CC_Engine.FrequencyItem[1].DefValue;
                if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
                {
                    TextBox_Ratio.Text = Math.Round(DataCenter.CC_CurRatio).ToString(DataCenter.TheCulture);
                }
                else
                {
                    TextBox_Ratio.Text = DataCenter.CC_CurRatio.ToString("0.00", DataCenter.TheCulture);
                }
            }
            if (DataCenter.CC_HasBaseClock)
            {
                DataCenter.CC_CurBaseClock = DataCenter.SM_CC_Engine.FrequencyItem[2].DefValue;
                TextBox_BaseClock.Text = DataCenter.CC_CurBaseClock.ToString("0.0", DataCenter.TheCulture);
            }
            // Leaving IsRatioChange false while IsDefault is true leads Apply, on the per-core
            // Intel path, to send the 104 command instead of a ratio value.
            IsRatioChange = false;
        }

        /// <summary>
        /// When OCStatus is set, only the reboot message is shown and nothing is applied. Otherwise
        /// the mode buttons are synced, and Apply runs at once or, for non-Intel platforms with
        /// SupportMB, after Process_Timer's wait on a background thread.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._CC_CurFeatures = EnumFeatures.CPU_Frequency;
            if (DataCenter.OCStatus)
            {
                DataCenter.User_Scenario.ShowRebootMsg_DisableGameBoost();
            }
            else
            {
                DataCenter.User_Scenario.SyncModeButton();
                if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB)
                {
                    Thread_Timer = new Thread(Process_Timer);
                    Thread_Timer.Start();
                }
                else
                {
                    Apply();
                }
            }
        }

        /// <summary>
        /// Blocks the background thread on _AutoWati.WaitOne, then queues Apply on the dispatcher,
        /// because Apply touches controls such as Grid_Wait.
        /// </summary>
        private void Process_Timer()
        {
            DataCenter.User_Scenario._AutoWati.WaitOne();
            base.Dispatcher.BeginInvoke((Action)delegate
            {
                Apply();
            });
        }

        /// <summary>
        /// Sends the pending base clock and ratio commands through C_Client.SendData, then reloads
        /// SM_CC_Engine_Set from the reply. Each command is UTF-8 text written after the first 8
        /// bytes of CMD_CC_Engine_TransferCMD. The replies to these commands are not read.
        /// </summary>
        internal void Apply()
        {
            // The current selection is saved into the slot of the active profile.
            DataCenter.CC_SelectCore[DataCenter.ProfileIndex] = DataCenter.CC_SelectCore[0];
            // IsClockChange is cleared before sending, so a second Apply without a new edit does
            // not resend the clock.
            if (DataCenter.CC_HasBaseClock && IsClockChange)
            {
                IsClockChange = false;
                DataCenter.SM_CC_Engine_Set.FrequencyItem[2].CurValue = DataCenter.CC_CurBaseClock;
                // With a base clock of 100 the text is "SetClock;100.0"; its 14 bytes make the
                // buffer 22 bytes long.
                byte[] bytes = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetClock;{0:0.0}", DataCenter.SM_CC_Engine_Set.FrequencyItem[2].CurValue));
                // Array.Resize keeps the first 8 bytes and sizes the array to exactly 8 plus the
                // payload, so no tail from a longer earlier command is left behind.
                Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + bytes.Length);
                Array.Copy(bytes, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, bytes.Length);
                byte[] array = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
            }
            // A locked CPU or missing ratio support skips every ratio command, but the state
            // reload at the end still runs.
            if (!DataCenter.LockCPU && DataCenter.CC_HasRatio)
            {
                DataCenter.SM_CC_Engine_Set.FrequencyItem[1].CurValue = DataCenter.CC_CurRatio;
                // Non-Intel platforms and the select-all value 99 send a single command for all
                // cores. Intel with a single core selected takes the per-core branch further down.
                if (!DataCenter.PlatformInfo.CPUInfo.IsIntel || DataCenter.CC_SelectCore[0] == 99)
                {
                    // On non-Intel platforms the wait grid is shown, WaitUIApply is set to
                    // CPU_Ratio and the ratio is always treated as changed.
                    if (!DataCenter.PlatformInfo.CPUInfo.IsIntel)
                    {
                        DataCenter.WaitUIApply = EnumWaitUIApply.CPU_Ratio;
                        DataCenter.User_Scenario.Grid_Wait.Visibility = Visibility.Visible;
                        IsRatioChange = true;
                    }
                    // IsDefault is replaced by a registry check: it is true exactly when the
                    // "Vol4" value under Component\Engine\CC_Data reads 0. This happens on Intel
                    // too, before the IsRatioChange test below.
                    IsDefault = C_Registry.GetKeyIntValue("Component\\Engine\\CC_Data", "Vol4") == 0;
                    if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && IsDefault)
                    {
                        IsDefault = false;
                        // Sends "SetRatio;104;0.000000" and clears IsDefault; on this path
                        // IsRatioChange stays set.
                        byte[] bytes = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetRatio;{0};{1:0.000000}", 104, 0));
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + bytes.Length);
                        Array.Copy(bytes, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, bytes.Length);
                        byte[] array = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                    }
                    else if (IsRatioChange)
                    {
                        IsRatioChange = false;
                        // Sends the ratio for target 99 with six decimals, so 45.5 goes out as
                        // "SetRatio;99;45.500000".
                        byte[] bytes = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetRatio;{0};{1:0.000000}", 99, DataCenter.SM_CC_Engine_Set.FrequencyItem[1].CurValue));
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + bytes.Length);
                        Array.Copy(bytes, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, bytes.Length);
                        byte[] array = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                    }
                }
                else if (IsDefault && !IsRatioChange)
                {
                    // Per-core Intel path after Default with no later edit: sends
                    // "SetRatio;104;0.0", which uses one decimal, unlike the six used elsewhere.
                    IsDefault = false;
                    byte[] bytes = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetRatio;{0};{1:0.0}", 104, 0));
                    Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + bytes.Length);
                    Array.Copy(bytes, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, bytes.Length);
                    byte[] array = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                }
                else if (IsRatioChange)
                {
                    IsRatioChange = false;
                    // Sends the selected core's index as the target, so core 3 at 45 gives
                    // "SetRatio;3;45.000000".
                    byte[] bytes = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetRatio;{0};{1:0.000000}", DataCenter.CC_SelectCore[0], DataCenter.SM_CC_Engine_Set.FrequencyItem[1].CurValue));
                    Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + bytes.Length);
                    Array.Copy(bytes, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, bytes.Length);
                    byte[] array = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                    // This reply only decides whether the polling loop runs; an empty reply skips
                    // it.
                    array = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                    if (array.Length != 0)
                    {
                        int num = 0;
                        // Polls up to 10 times, sleeping 200 ms each time. Because Apply runs on
                        // the dispatcher, the UI can be blocked for about 2 s. The loop stops
                        // early once the refreshed state reports a positive MBSupport.
                        while (num < 10)
                        {
                            try
                            {
                                array = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                                if (array != null && array.Length > 1)
                                {
                                    // Each good reply replaces DataCenter.SM_CC_Engine. A null
                                    // result from deserializing becomes an empty Struct_CC_Engine,
                                    // so the MBSupport check and the copy loop below still have an
                                    // object to read.
                                    DataCenter.SM_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(array));
                                    if (DataCenter.SM_CC_Engine == null)
                                    {
                                        DataCenter.SM_CC_Engine = new Struct_CC_Engine();
                                    }
                                    if (DataCenter.SM_CC_Engine.MBSupport > 0)
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    DataCenter.Print("ByteBuffer.Length fail ");
                                }
                            }
                            catch (Exception ex)
                            {
                                DataCenter.Print("PreLoading CC_Engine fail : " + ex.Message);
                            }
                            // The counter goes up before the sleep, so an interrupted sleep still
                            // counts as one of the 10 tries.
                            try
                            {
                                num++;
                                Thread.Sleep(200);
                            }
                            catch (ThreadInterruptedException)
                            {
                                Console.WriteLine("Thread '{0}' awoken.", Thread.CurrentThread.Name);
                            }
                            catch (ThreadAbortException)
                            {
                                Console.WriteLine("Thread '{0}' aborted.", Thread.CurrentThread.Name);
                            }
                            finally
                            {
                                Console.WriteLine("Thread '{0}' executing finally block.", Thread.CurrentThread.Name);
                            }
                        }
                    }
                    // Copies the refreshed per-core limits into the Set copy for every core in the
                    // newest SM_CC_Engine.
                    for (int i = 0; i < DataCenter.SM_CC_Engine.CoreNo; i++)
                    {
                        DataCenter.SM_CC_Engine_Set.CurCPURatioLimit[i] = DataCenter.SM_CC_Engine.CurCPURatioLimit[i];
                    }
                }
            }
            // This fixed 8-byte request is sent on every Apply, whichever commands were sent
            // above.
            byte[] array2 = C_Client.SendData(9999, new byte[8]
            {
                5,
                3,
                1,
                8,
                1,
                0,
                0,
                2
            });
            // SM_CC_Engine_Set is replaced only when the reply has more than one byte; otherwise
            // the current Set copy stays.
            if (array2.Length > 1)
            {
                DataCenter.SM_CC_Engine_Set = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(array2));
            }
        }

        /// <summary>
        /// Distance used as the sort key when TextBox_LostFocus snaps a typed ratio; a=30.3 and
        /// b=30.25 give about 0.05. Because it is virtual, a subclass can change the key.
        /// </summary>
        public virtual float GetVoltageDiscount(float a, float b)
        {
            return (float)Math.Sqrt(Math.Pow(a - b, 2.0));
        }

        /// <summary>
        /// Passes wheel scrolling to the ScrollViewer that DataCenter.FindParent returns for the
        /// inner one, once the inner viewer sits at its top or bottom.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = sender as ScrollViewer;
            // The edge is tested with exact equality against 0 and ScrollableHeight. The event is
            // never marked handled, so the inner viewer still receives it.
            if (scrollViewer != null && (scrollViewer.VerticalOffset == 0.0 || scrollViewer.VerticalOffset == scrollViewer.ScrollableHeight))
            {
                ScrollViewer scrollViewer2 = DataCenter.FindParent<ScrollViewer>(scrollViewer);
                // A positive Delta, such as 120 for one wheel notch up, moves the parent up by
                // 120. Nothing happens when no parent ScrollViewer is found.
                scrollViewer2?.ScrollToVerticalOffset(scrollViewer2.VerticalOffset - (double)e.Delta);
            }
        }
    }
}
