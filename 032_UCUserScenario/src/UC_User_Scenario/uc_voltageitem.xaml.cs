/*
 * Edits one voltage entry of DataCenter.AList_CC_BD_Voltage[0], chosen by the position passed to
 * the constructor, through step buttons and a text box. A step's voltage is StartVol + CurIndex *
 * VolOffset, taken from the matching VoltageItem in DataCenter.SM_CC_Engine_Set. The buttons move
 * CurIndex, and the text box writes SetVoltage when it loses focus. Both paths copy the change
 * into linked entries and, for some rails, compare it with limits read from the registry, showing
 * a warning in DataCenter.User_Scenario and undoing or clamping the value. UserControl_Loaded must
 * run first: it sets the localized Auto text, binds DataContext, loads the limits and enables or
 * disables the controls from DataCenter.SM_CC_Engine.OtherStatus flags. Key, mouse and paste
 * handlers keep the box to plain numeric typing, and focus and selection events go on to
 * DataCenter._Profile_Setting.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
namespace UC_User_Scenario
{
    public partial class UC_VoltageItem : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Position of this row's entry inside DataCenter.AList_CC_BD_Voltage[0], fixed by the
        /// constructor. Every handler reaches its data through it, and in the non-bAM5 sync the
        /// entry at the next position is treated as this one's partner.
        /// </summary>
        private int TargetArrayIndex;
        /// <summary>
        /// Engine-side index, read again from the entry's own TargetArrayIndex at the start of each
        /// click or focus-loss handler. It selects the VoltageItem in SM_CC_Engine_Set and
        /// SM_CC_Engine and decides which sync and limit rules apply to this row.
        /// </summary>
        private int CC_Engine_TargetArrayIndex;

        /// <summary>
        /// Replaced in UserControl_Loaded by the localized T_Auto resource. SetVoltage is compared
        /// with it so the typed-value limit checks skip automatic values, and a left click clears
        /// it from the box.
        /// </summary>
        private string sAuto = "Auto";
        /// <summary>
        /// Scratch voltage shared by the handlers; every use assigns it before reading it, so no
        /// value carries over from one call to the next.
        /// </summary>
        private float fCurrentValue;
        /// <summary>
        /// Upper limits in volts for the E-core, P-core, ring, SA and NGU rails. They are filled
        /// only for the target indices listed in UserControl_Loaded and stay 0 otherwise. Every
        /// check requires a limit above 0, so a zero value switches that check off.
        /// </summary>
        private float fPCoreVolOver, fECoreVolOver, fRingVolOver, fSAVolOver, fNGUVolOver;
        /// <summary>
        /// Only stores the row position. Data access and binding wait for UserControl_Loaded, so
        /// the index must be valid in AList_CC_BD_Voltage[0] by the time the control loads.
        /// </summary>
        public UC_VoltageItem(int _TargetArrayIndex)
        {
            InitializeComponent();
            TargetArrayIndex = _TargetArrayIndex;
        }

        /// <summary>
        /// Moves the entry up one step, or picks a starting step from the live voltage when the
        /// engine is in auto, then syncs linked entries, and last checks the rail limit. The synced
        /// engine indices (8, 63–66) and the limited ones (4, 15, 86, 89, 90, 92) never overlap, so
        /// a rollback never has to undo a partner.
        /// </summary>
        private void Button_Increase_Click(object sender, RoutedEventArgs e)
        {
            CC_Engine_TargetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex;


            // Auto with engine CurIndex 0 means there is no manual step to increment yet, so the
            // step table is searched for the live voltage in SM_CC_Engine instead.
            if (DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].Auto > 0 && DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].CurIndex == 0)
            {
                // Scans steps 0..RangeMaxIndex inclusive. Example: StartVol 1.0, VolOffset 0.01,
                // CurVol 1.234; the first step above CurVol is i=24 (1.24), so CurIndex becomes
                // 25. If no step exceeds CurVol, CurIndex is left unchanged.
                for (int i = 0; i <= DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].RangeMaxIndex; i++)
                {
                    //切到手動模式，以RTCore當時電壓為推算基準
                    fCurrentValue = (float)(DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol + (i * DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].VolOffset));
                    if (fCurrentValue > DataCenter.SM_CC_Engine.VoltageItem[CC_Engine_TargetArrayIndex].CurVol) {                        
                        // The +1 puts the row one step past the first step above the reading, so
                        // pressing Increase out of auto always lands higher than the live voltage.
                        DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex = (int)(i + 1);
                        break;
                    }
                }
            }

            else if (DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex >= 63 && DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex <= 70)
            {
                // Engine indices 63–70 take a second step when the first one lands above 1.44.
                // Example: StartVol 1.2, VolOffset 0.005; going from CurIndex 48 to 49 gives
                // 1.445, which is over 1.44, so the index moves on to 50.
                DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex++;
                fCurrentValue = (float)(DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol + (DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex * DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].VolOffset));
                //1.44是底層限制不能超過，如果再+1會超過1.44的話就+2
                if (fCurrentValue > 1.44f) {
                    DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex++;
                }
            }
            else {
                // All other entries take a single step. For bAM5 engine index 8, the resulting
                // voltage is also carried into the engine-77 entry, expressed as a step count on
                // that entry's own scale.
                DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex++;
                // SoC AI Offset 跟著 SoC Voltage Offset偏移 
                // AM5 100070 => 100081, AM4 100045 => 100100
                if (DataCenter.bAM5 && CC_Engine_TargetArrayIndex == 8) {
                    fCurrentValue = (float)(DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol + (DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex * DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].VolOffset));
                    // Linear search for the first entry with engine index 77; if the list holds
                    // none, nothing else changes.
                    for (int i = 0; i < DataCenter.AList_CC_BD_Voltage[0].Count; i++) {
                        if (DataCenter.AList_CC_BD_Voltage[0][i].TargetArrayIndex == 77) { //OC_SETTING_OCVOLTAGEOFFSET_ADDR
                            // Converts the voltage into the partner's step count. Convert.ToInt32
                            // rounds to the nearest integer, with ties going to even. Example:
                            // 1.15 V with partner StartVol 0.9 and VolOffset 0.005 gives (0.25 /
                            // 0.005) = 50.
                            DataCenter.AList_CC_BD_Voltage[0][i].CurIndex = Convert.ToInt32((fCurrentValue - (float)DataCenter.AList_CC_BD_Voltage[0][i].StartVol) / DataCenter.AList_CC_BD_Voltage[0][i].VolOffset);
                            // The partner is disabled exactly when this entry's CurIndex equals 30
                            // and enabled at any other step.
                            DataCenter.AList_CC_BD_Voltage[0][i].V_IsEnabled = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex != 30; // 1.103V
                            break;
                        }
                    }
                }
            }

            // This sync runs after the step so partners receive the final index, including a
            // double step. For bAM5, engine 8 copies its CurIndex unchanged into the engine-81
            // entry. Otherwise, engine indices 63–66 copy into the next list position.
            if (DataCenter.bAM5) {
                // AM5 Sync SoC offset
                if (CC_Engine_TargetArrayIndex == 8) {
                    //同步ID 100070 and 100081
                    for (int i = 0; i < DataCenter.AList_CC_BD_Voltage[0].Count; i++) {
                        // Only the first entry with engine index 81 is updated.
                        if (DataCenter.AList_CC_BD_Voltage[0][i].TargetArrayIndex == 81) {
                            DataCenter.AList_CC_BD_Voltage[0][i].CurIndex = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex;
                            break;
                        }
                    }
                }
            } else {
                //同步CCD1=CCD2, TargetArrayIndex == 63~66
                if (DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex >= 63 && DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex <= 66) {
                    // The bound check stops an index error when this row is last in the list. The
                    // partner is found by position only, so the list order must keep each pair
                    // adjacent.
                    if ((TargetArrayIndex + 1) < DataCenter.AList_CC_BD_Voltage[0].Count) {
                        DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex + 1].CurIndex = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex;
                    }
                }
            }

            // Engine 4, only while OtherStatus[18] is 1, and engine 90 share the E-core limit. The
            // branches below map 89 to P-core, 15 (while OtherStatus[19] is 1) to ring, 92 to SA
            // and 86 to NGU. They differ only in the limit and the label.
            if (((CC_Engine_TargetArrayIndex == 4) && (DataCenter.SM_CC_Engine.OtherStatus[18] == 1)) ||
                (CC_Engine_TargetArrayIndex == 90))
            {
                // A limit of 0, left when UserControl_Loaded did not load limits for this index,
                // skips the check.
                if(fECoreVolOver > 0)
                {
                    // The tested voltage is the step one below the new index. Example: StartVol
                    // 1.0, VolOffset 0.005, new CurIndex 62; step 61 gives 1.305, which is
                    // compared with fECoreVolOver.
                    fCurrentValue = (float)(DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol + ((DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex-1) * DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].VolOffset));
                    if (fCurrentValue > fECoreVolOver)
                    {
                        // Sets up the shared popup as a plain notice: only OK is shown, the
                        // game-boost border is hidden and the warning border is visible.
                        DataCenter.User_Scenario.button_Cancel.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.button_OK.Visibility = Visibility.Visible;
                        DataCenter.User_Scenario.button_Yes.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.border_DisableGameBoost.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Visible;
                        DataCenter.User_Scenario.image_png.SetResourceReference(System.Windows.Controls.Image.SourceProperty, "PNG_pop_warn");
                        // Reads the T_US_OverLimit text and swaps its AAA, BBB and XXX tokens for
                        // the start voltage, the limit (both four decimals in
                        // DataCenter.TheCulture) and the rail label. A missing resource gives
                        // null, which Convert.ToString turns into an empty string, so the popup
                        // shows no text.
                        string str = Convert.ToString(TryFindResource("T_US_OverLimit"));
                        str = str.Replace("AAA", DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol.ToString("F4", DataCenter.TheCulture));
                        str = str.Replace("BBB", fECoreVolOver.ToString("F4", DataCenter.TheCulture));
                        str = str.Replace("XXX", "CPU E-Core Voltage Limit");    //2026/01/23 ECN
                        DataCenter.User_Scenario.text_Warning.Text = str;
                        DataCenter.User_Scenario.Grid_PopMessage.Visibility = Visibility.Visible;
                        // Undoes this click's increment so the bound value stays at its previous
                        // step; return ends the handler.
                        DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex--;
                        return;
                    }
                }
            }
            else if (CC_Engine_TargetArrayIndex == 89)
            {
                // Same check against the P-core limit; this branch has no OtherStatus gate.
                if (fPCoreVolOver > 0)
                {
                    fCurrentValue = (float)(DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol + ((DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex-1) * DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].VolOffset));
                    if (fCurrentValue > fPCoreVolOver)
                    {
                        DataCenter.User_Scenario.button_Cancel.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.button_OK.Visibility = Visibility.Visible;
                        DataCenter.User_Scenario.button_Yes.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.border_DisableGameBoost.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Visible;
                        DataCenter.User_Scenario.image_png.SetResourceReference(System.Windows.Controls.Image.SourceProperty, "PNG_pop_warn");
                        string str = Convert.ToString(TryFindResource("T_US_OverLimit"));
                        str = str.Replace("AAA", DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol.ToString("F4", DataCenter.TheCulture));
                        str = str.Replace("BBB", fPCoreVolOver.ToString("F4", DataCenter.TheCulture));
                        str = str.Replace("XXX", "CPU P-Core Voltage Limit");    //2026/01/23 ECN
                        DataCenter.User_Scenario.text_Warning.Text = str;
                        DataCenter.User_Scenario.Grid_PopMessage.Visibility = Visibility.Visible;
                        DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex--;
                        return;
                    }
                }
            }
            else if (CC_Engine_TargetArrayIndex == 15 && DataCenter.SM_CC_Engine.OtherStatus[19] == 1)  //BD_BIOS_VOLTAGE_CONTROL_RING_EN
            {
                // The ring check is reached only while OtherStatus[19] is 1; otherwise engine 15
                // has no limit here.
                if (fRingVolOver > 0)
                {
                    fCurrentValue = (float)(DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol + ((DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex-1) * DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].VolOffset));
                    if (fCurrentValue > fRingVolOver)
                    {
                        DataCenter.User_Scenario.button_Cancel.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.button_OK.Visibility = Visibility.Visible;
                        DataCenter.User_Scenario.button_Yes.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.border_DisableGameBoost.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Visible;
                        DataCenter.User_Scenario.image_png.SetResourceReference(System.Windows.Controls.Image.SourceProperty, "PNG_pop_warn");
                        string str = Convert.ToString(TryFindResource("T_US_OverLimit"));
                        str = str.Replace("AAA", DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol.ToString("F4", DataCenter.TheCulture));
                        str = str.Replace("BBB", fRingVolOver.ToString("F4", DataCenter.TheCulture));
                        str = str.Replace("XXX", "CPU Ring Voltage Limit");    //2026/01/23 ECN
                        DataCenter.User_Scenario.text_Warning.Text = str;
                        DataCenter.User_Scenario.Grid_PopMessage.Visibility = Visibility.Visible;
                        DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex--;
                        return;
                    }
                }
            }
            else if (CC_Engine_TargetArrayIndex == 92)
            {
                // Same check against the SA limit.
                if (fSAVolOver > 0)
                {
                    fCurrentValue = (float)(DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol + ((DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex-1) * DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].VolOffset));
                    if (fCurrentValue > fSAVolOver)
                    {
                        DataCenter.User_Scenario.button_Cancel.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.button_OK.Visibility = Visibility.Visible;
                        DataCenter.User_Scenario.button_Yes.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.border_DisableGameBoost.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Visible;
                        DataCenter.User_Scenario.image_png.SetResourceReference(System.Windows.Controls.Image.SourceProperty, "PNG_pop_warn");
                        string str = Convert.ToString(TryFindResource("T_US_OverLimit"));
                        str = str.Replace("AAA", DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol.ToString("F4", DataCenter.TheCulture));
                        str = str.Replace("BBB", fSAVolOver.ToString("F4", DataCenter.TheCulture));
                        str = str.Replace("XXX", "SOC SA Voltage Limit");    //2026/01/23 ECN
                        DataCenter.User_Scenario.text_Warning.Text = str;
                        DataCenter.User_Scenario.Grid_PopMessage.Visibility = Visibility.Visible;
                        DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex--;
                        return;
                    }
                }
            }
            else if (CC_Engine_TargetArrayIndex == 86)
            {
                // Same check against the NGU limit.
                if (fNGUVolOver > 0)
                {
                    fCurrentValue = (float)(DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol + ((DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex-1) * DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].VolOffset));                    
                    if (fCurrentValue > fNGUVolOver)
                    {
                        DataCenter.User_Scenario.button_Cancel.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.button_OK.Visibility = Visibility.Visible;
                        DataCenter.User_Scenario.button_Yes.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.border_DisableGameBoost.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Visible;
                        DataCenter.User_Scenario.image_png.SetResourceReference(System.Windows.Controls.Image.SourceProperty, "PNG_pop_warn");
                        string str = Convert.ToString(TryFindResource("T_US_OverLimit"));
                        str = str.Replace("AAA", DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol.ToString("F4", DataCenter.TheCulture));
                        str = str.Replace("BBB", fNGUVolOver.ToString("F4", DataCenter.TheCulture));
                        str = str.Replace("XXX", "SOC NGU Voltage Limit");    //2026/01/23 ECN
                        DataCenter.User_Scenario.text_Warning.Text = str;
                        DataCenter.User_Scenario.Grid_PopMessage.Visibility = Visibility.Visible;
                        DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex--;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of the increase handler that steps down, with the same auto seeding and sync
        /// rules but no rail-limit check.
        /// </summary>
        private void Button_Decrease_Click(object sender, RoutedEventArgs e)
        {
            CC_Engine_TargetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex;
            

            // Same auto seeding as Increase, but it keeps i itself. With the earlier numbers
            // (CurVol 1.234) the index becomes 24, the first step whose voltage is above the
            // reading.
            if (DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].Auto > 0 && DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].CurIndex == 0)
            {
                for (int i = 0; i <= DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].RangeMaxIndex; i++)
                {
                    //切到手動模式，以RTCore當時電壓為推算基準
                    fCurrentValue = (float)(DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol + (i * DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].VolOffset));
                    if (fCurrentValue > DataCenter.SM_CC_Engine.VoltageItem[CC_Engine_TargetArrayIndex].CurVol)
                    {
                        DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex = (int)(i);
                        break;
                    }
                }
            }
            else if (DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex >= 63 && DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex <= 70)
            {
                // Lowering across the 1.44 line takes two steps. Example: StartVol 1.2, VolOffset
                // 0.005; going from 50 (1.45) to 49 gives 1.445, which is still over 1.44, so the
                // index drops to 48 (1.44).
                DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex--;
                fCurrentValue = (float)(DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol + (DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex * DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].VolOffset));
                //1.44是底層限制不能超過，如果再+1會超過1.44的話就+2
                if (fCurrentValue > 1.44f){
                    DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex--;
                }
            }
            else {
                // A single step down; for bAM5 engine 8, the same carry into the engine-77 entry
                // as in Increase follows.
                DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex--;
                // SoC AI Offset 跟著 SoC Voltage Offset偏移 
                // AM5 100070 => 100081, AM4 100045 => 100100
                if (DataCenter.bAM5 && CC_Engine_TargetArrayIndex == 8) {
                    fCurrentValue = (float)(DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol + (DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex * DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].VolOffset));
                    for (int i = 0; i < DataCenter.AList_CC_BD_Voltage[0].Count; i++) {
                        if (DataCenter.AList_CC_BD_Voltage[0][i].TargetArrayIndex == 77) { //OC_SETTING_OCVOLTAGEOFFSET_ADDR
                            // Same rounding conversion into the partner's step count as in
                            // Increase.
                            DataCenter.AList_CC_BD_Voltage[0][i].CurIndex = Convert.ToInt32((fCurrentValue - (float)DataCenter.AList_CC_BD_Voltage[0][i].StartVol) / DataCenter.AList_CC_BD_Voltage[0][i].VolOffset);
                            DataCenter.AList_CC_BD_Voltage[0][i].V_IsEnabled = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex != 30; // 1.103V
                            break;
                        }
                    }
                }
            }

            // Same partner sync as in Increase, run after the index has settled.
            if (DataCenter.bAM5) {
                // AM5 Sync SoC offset
                if (CC_Engine_TargetArrayIndex == 8) {
                    //同步ID 100070 and 100081
                    for (int i = 0; i < DataCenter.AList_CC_BD_Voltage[0].Count; i++) {
                        if (DataCenter.AList_CC_BD_Voltage[0][i].TargetArrayIndex == 81) {
                            DataCenter.AList_CC_BD_Voltage[0][i].CurIndex = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex;
                            break;
                        }
                    }
                }
            } else {
                //同步CCD1=CCD2, TargetArrayIndex == 63~66
                if (DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex >= 63 && DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex <= 66) {
                    // The bound check guards the last row; the partner is found by position.
                    if ((TargetArrayIndex + 1) < DataCenter.AList_CC_BD_Voltage[0].Count) {
                        DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex + 1].CurIndex = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex;
                    }
                }
            }

        }

        /// <summary>
        /// Stores this row's Canvas_Voltage and Border_Caret in DataCenter before delegating. The
        /// shared handler in DataCenter._Profile_Setting reaches this row's elements through those
        /// fields, so the assignment must come first.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            DataCenter.uIElement = Canvas_Voltage;
            DataCenter.border = Border_Caret;
            DataCenter._Profile_Setting.TextBox_GotFocus(sender, e);
        }

        /// <summary>
        /// Commits the typed text: stores it, syncs partners, snaps values above 1.44 on CCD
        /// entries, clamps over-limit values, and only then forwards to _Profile_Setting so it sees
        /// the final SetVoltage.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            CC_Engine_TargetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex;

            // The raw text is stored before any check; later steps may overwrite it.
            DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage = (sender as TextBox).Text;
            if (DataCenter.bAM5) {
                // AM5 Sync SoC offset
                if (CC_Engine_TargetArrayIndex == 8) {
                    //同步ID 100070 and 81 or 77
                    for (int i = 0; i < DataCenter.AList_CC_BD_Voltage[0].Count; i++) {
                        // For bAM5 engine 8, the text is copied to every entry with engine index
                        // 81 or 77. The loop has no break, so every match in the list receives the
                        // text.
                        if (DataCenter.AList_CC_BD_Voltage[0][i].TargetArrayIndex == 81 || DataCenter.AList_CC_BD_Voltage[0][i].TargetArrayIndex == 77) {
                            DataCenter.AList_CC_BD_Voltage[0][i].SetVoltage = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage;
                            if(DataCenter.AList_CC_BD_Voltage[0][i].TargetArrayIndex == 77) {
                                // This is a plain string comparison, so only the exact text
                                // "1.1000" disables the engine-77 entry; "1.1" keeps it enabled.
                                DataCenter.AList_CC_BD_Voltage[0][i].V_IsEnabled = (DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage != "1.1000"); //0x16
                            }
                        }
                    }
                }
            } else {
                //輸入時1.44V以下需為5倍數
                uint tempPid;
                // For engine 63–70, the voltage in millivolts comes from the entry's CurIndex, not
                // from the typed string.
                if (DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex >= 63 && DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex <= 70) {
                    uint mod;
                    tempPid = (uint)Math.Round((DataCenter.SM_CC_Engine_Set.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex].StartVol + (DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex * DataCenter.SM_CC_Engine_Set.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex].VolOffset)) * 1000d);
                    mod = tempPid % 10;
                    // Above 1440 mV, a value that is not a multiple of 10 drops by 5. Examples:
                    // 1445 becomes "1.44", 1450 is kept, and 1435 is kept because it is not above
                    // 1440.
                    if (tempPid > 1440 && mod > 0) {
                        DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage = string.Format(DataCenter.TheCulture, "{0}", (float)(tempPid - 5) / 1000);
                    }
                }

                //同步CCD1=CCD2, TargetArrayIndex == 63~66
                if (CC_Engine_TargetArrayIndex >= 63 && CC_Engine_TargetArrayIndex <= 66) {
                    if ((TargetArrayIndex + 1) < DataCenter.AList_CC_BD_Voltage[0].Count) {
                        DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex + 1].SetVoltage = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage;
                    }
                }
            }

            // Same rail selection as in Increase, but it tests the typed value itself and clamps
            // it rather than rolling back an index.
            if (((CC_Engine_TargetArrayIndex == 4) && (DataCenter.SM_CC_Engine.OtherStatus[18] == 1)) ||
                (CC_Engine_TargetArrayIndex == 90))
            {
                // The text compared here is the current SetVoltage after the syncs above; auto
                // text skips the check.
                if (fECoreVolOver > 0 && !DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage.Equals(sAuto))
                {
                    // Parses with TheCulture and allows thousands separators. Text that does not
                    // parse skips the clamp, so that text stays as typed.
                    if (double.TryParse(DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage, NumberStyles.Float | NumberStyles.AllowThousands, DataCenter.TheCulture, out double dVol) && dVol > fECoreVolOver)
                    {
                        DataCenter.User_Scenario.button_Cancel.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.button_OK.Visibility = Visibility.Visible;
                        DataCenter.User_Scenario.button_Yes.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.border_DisableGameBoost.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Visible;
                        DataCenter.User_Scenario.image_png.SetResourceReference(System.Windows.Controls.Image.SourceProperty, "PNG_pop_warn");
                        string str = Convert.ToString(TryFindResource("T_US_OverLimit"));
                        str = str.Replace("AAA", DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol.ToString("F4", DataCenter.TheCulture));
                        str = str.Replace("BBB", fECoreVolOver.ToString("F4", DataCenter.TheCulture));
                        str = str.Replace("XXX", "CPU E-Core Voltage Limit");    //2026/01/23 ECN 
                        DataCenter.User_Scenario.text_Warning.Text = str;
                        DataCenter.User_Scenario.Grid_PopMessage.Visibility = Visibility.Visible;
                        // Clamps to the limit rounded down to a multiple of 5 mV. Example: a limit
                        // of 1.3478 rounds to 1348 mV, which is cut to 1345 and written as
                        // "1.345".
                        uint tempPid = (uint)Math.Round(fECoreVolOver * 1000);
                        if ((tempPid % 5) > 0) {
                            tempPid = (tempPid / 5) * 5;
                        }
                        // Formats with TheCulture's default float form, so the decimal separator
                        // follows that culture and trailing zeros are dropped.
                        DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage = string.Format(DataCenter.TheCulture, "{0}", (float)tempPid / 1000);
                    }
                }
            }
            else if (CC_Engine_TargetArrayIndex == 89)
            {
                // Same clamp against the P-core limit.
                if (fPCoreVolOver > 0 && !DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage.Equals(sAuto))
                {
                    if (double.TryParse(DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage, NumberStyles.Float | NumberStyles.AllowThousands, DataCenter.TheCulture, out double dVol) && dVol > fPCoreVolOver)
                    {
                        DataCenter.User_Scenario.button_Cancel.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.button_OK.Visibility = Visibility.Visible;
                        DataCenter.User_Scenario.button_Yes.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.border_DisableGameBoost.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Visible;
                        DataCenter.User_Scenario.image_png.SetResourceReference(System.Windows.Controls.Image.SourceProperty, "PNG_pop_warn");
                        string str = Convert.ToString(TryFindResource("T_US_OverLimit"));
                        str = str.Replace("AAA", DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol.ToString("F4", DataCenter.TheCulture));
                        str = str.Replace("BBB", fPCoreVolOver.ToString("F4", DataCenter.TheCulture));
                        str = str.Replace("XXX", "CPU P-Core Voltage Limit");    //2026/01/23 ECN
                        DataCenter.User_Scenario.text_Warning.Text = str;
                        DataCenter.User_Scenario.Grid_PopMessage.Visibility = Visibility.Visible;
                        uint tempPid = (uint)Math.Round(fPCoreVolOver * 1000);
                        if ((tempPid % 5) > 0)
                        {
                            tempPid = (tempPid / 5) * 5;
                        }
                        DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage = string.Format(DataCenter.TheCulture, "{0}", (float)tempPid / 1000);
                    }
                }
            }
            else if ((CC_Engine_TargetArrayIndex == 15) && (DataCenter.SM_CC_Engine.OtherStatus[19] == 1))    //BD_BIOS_VOLTAGE_CONTROL_RING_EN
            {
                // Same clamp against the ring limit, reached only while OtherStatus[19] is 1.
                if (fRingVolOver > 0 && !DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage.Equals(sAuto))
                {
                    if (double.TryParse(DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage, NumberStyles.Float | NumberStyles.AllowThousands, DataCenter.TheCulture, out double dVol) && dVol > fRingVolOver)
                    {
                        DataCenter.User_Scenario.button_Cancel.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.button_OK.Visibility = Visibility.Visible;
                        DataCenter.User_Scenario.button_Yes.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.border_DisableGameBoost.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Visible;
                        DataCenter.User_Scenario.image_png.SetResourceReference(System.Windows.Controls.Image.SourceProperty, "PNG_pop_warn");
                        string str = Convert.ToString(TryFindResource("T_US_OverLimit"));
                        str = str.Replace("AAA", DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol.ToString("F4", DataCenter.TheCulture));
                        str = str.Replace("BBB", fRingVolOver.ToString("F4", DataCenter.TheCulture));
                        str = str.Replace("XXX", "CPU Ring Voltage Limit");    //2026/01/23 ECN
                        DataCenter.User_Scenario.text_Warning.Text = str;
                        DataCenter.User_Scenario.Grid_PopMessage.Visibility = Visibility.Visible;
                        uint tempPid = (uint)Math.Round(fRingVolOver * 1000);
                        if ((tempPid % 5) > 0)
                        {
                            tempPid = (tempPid / 5) * 5;
                        }
                        DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage = string.Format(DataCenter.TheCulture, "{0}", (float)tempPid / 1000);
                    }
                }
            }
            else if ((CC_Engine_TargetArrayIndex == 92))
            {
                // Same clamp against the SA limit.
                if (fSAVolOver > 0 && !DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage.Equals(sAuto))
                {
                    if (double.TryParse(DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage, NumberStyles.Float | NumberStyles.AllowThousands, DataCenter.TheCulture, out double dVol) && dVol > fSAVolOver)
                    {
                        DataCenter.User_Scenario.button_Cancel.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.button_OK.Visibility = Visibility.Visible;
                        DataCenter.User_Scenario.button_Yes.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.border_DisableGameBoost.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Visible;
                        DataCenter.User_Scenario.image_png.SetResourceReference(System.Windows.Controls.Image.SourceProperty, "PNG_pop_warn");
                        string str = Convert.ToString(TryFindResource("T_US_OverLimit"));
                        str = str.Replace("AAA", DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol.ToString("F4", DataCenter.TheCulture));
                        str = str.Replace("BBB", fSAVolOver.ToString("F4", DataCenter.TheCulture));
                        str = str.Replace("XXX", "SOC SA Voltage Limit");    //2026/01/23 ECN
                        DataCenter.User_Scenario.text_Warning.Text = str;
                        DataCenter.User_Scenario.Grid_PopMessage.Visibility = Visibility.Visible;
                        uint tempPid = (uint)Math.Round(fSAVolOver * 1000);
                        if ((tempPid % 5) > 0)
                        {
                            tempPid = (tempPid / 5) * 5;
                        }
                        DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage = string.Format(DataCenter.TheCulture, "{0}", (float)tempPid / 1000);
                    }
                }
            }
            else if ((CC_Engine_TargetArrayIndex == 86))    //OC_SETTING_FPGA_VOLTAGE_OFFSET_ADDR
            {
                // Same clamp against the NGU limit.
                if (fNGUVolOver > 0 && !DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage.Equals(sAuto))
                {
                    if (double.TryParse(DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage, NumberStyles.Float | NumberStyles.AllowThousands, DataCenter.TheCulture, out double dVol) && dVol > fNGUVolOver)
                    {
                        DataCenter.User_Scenario.button_Cancel.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.button_OK.Visibility = Visibility.Visible;
                        DataCenter.User_Scenario.button_Yes.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.border_DisableGameBoost.Visibility = Visibility.Hidden;
                        DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Visible;
                        DataCenter.User_Scenario.image_png.SetResourceReference(System.Windows.Controls.Image.SourceProperty, "PNG_pop_warn");
                        string str = Convert.ToString(TryFindResource("T_US_OverLimit"));
                        str = str.Replace("AAA", DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol.ToString("F4", DataCenter.TheCulture));
                        str = str.Replace("BBB", fNGUVolOver.ToString("F4", DataCenter.TheCulture));
                        str = str.Replace("XXX", "SOC NGU Voltage Limit");    //2026/01/23 ECN            
                        DataCenter.User_Scenario.text_Warning.Text = str;
                        DataCenter.User_Scenario.Grid_PopMessage.Visibility = Visibility.Visible;
                        uint tempPid = (uint)Math.Round(fNGUVolOver * 1000);
                        if ((tempPid % 5) > 0)
                        {
                            tempPid = (tempPid / 5) * 5;
                        }
                        DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage = string.Format(DataCenter.TheCulture, "{0}", (float)tempPid / 1000);
                    }
                }
            }
            // Forwarded last so the shared handler sees the value after all syncs, snaps and
            // clamps.
            DataCenter._Profile_Setting.TextBox_LostFocus(sender, e);
        }

        /// <summary>
        /// Filters keys before the TextBox sees them.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Any held modifier blocks the key entirely, so Shift, Ctrl and Alt combinations,
            // including copy and select-all, never reach the box.
            if (!Keyboard.Modifiers.Equals(ModifierKeys.None))
            {
                e.Handled = true;
                return;
            }

            // A second decimal point is refused. The handler does not return here, but nothing
            // later clears Handled, so the refusal stands.
            if (e.Key.Equals(Key.Decimal) || e.Key.Equals(Key.OemPeriod))
            {
                if ((sender as TextBox).Text.Contains("."))
                {
                    e.Handled = true;
                }
            }

            // Apart from digits, only the listed editing keys pass. Tab, Enter, and the Up and
            // Down arrows are swallowed as well.
            if (!(((e.Key >= Key.D0) && (e.Key <= Key.D9)) || ((e.Key >= Key.NumPad0) && (e.Key <= Key.NumPad9))))
            {
                if (
                    !e.Key.Equals(Key.Decimal) &&
                    !e.Key.Equals(Key.OemPeriod) &&
                    !e.Key.Equals(Key.Back) &&
                    !e.Key.Equals(Key.Left) &&
                    !e.Key.Equals(Key.Right) &&
                    !e.Key.Equals(Key.Home) &&
                    !e.Key.Equals(Key.End) &&
                    !e.Key.Equals(Key.Delete))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Marks the right-click as handled so it takes no default action on the box.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Blocks paste, so text cannot bypass the key filter above.
        /// </summary>
        private void TextBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Forwarded unchanged to the shared profile handler.
        /// </summary>
        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            DataCenter._Profile_Setting.TextBox_SelectionChanged(sender, e);
        }

        /// <summary>
        /// Clears the localized auto text on click, so typing starts from an empty box; any other
        /// text is left as it is.
        /// </summary>
        private void TextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Equals(sAuto))
            {
                (sender as TextBox).Text = "";
            }
        }

        /// <summary>
        /// Prepares the row once it is in the visual tree. The event can fire again if the control
        /// is reloaded, so each step here sets its state outright.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Localized auto text. If the resource is missing, sAuto becomes an empty string.
            sAuto = Convert.ToString(TryFindResource("T_Auto"));
            // Seeds the row's CurIndex from the engine set before binding, so the first display
            // shows the engine's step.
            DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex = DataCenter.SM_CC_Engine_Set.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex].CurIndex;


            // Set after seeding, so bindings read the seeded index.
            DataContext = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex];

            int targetIndex = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex;

            // This block runs only when PlatformInfo.CPUInfo.IsIntel is false.
            if (!DataCenter.PlatformInfo.CPUInfo.IsIntel)
            {
                // Engine indices 4 and 18 lock all four controls and show a text-only warning when
                // OtherStatus[14] is 1. For bAM5 engine 18, they also lock when OtherStatus[14] is
                // 0.
                if ((targetIndex == 4) || (targetIndex == 18))
                {
                    if (DataCenter.SM_CC_Engine.OtherStatus[14] == 1)      //BD_BIOS_AMD_X3D_CORE_DETECT
                    {
                        Button_Ratio_Decrease.IsEnabled = false;
                        TextBox_Ratio.IsEnabled = false;
                        Button_Ratio_Increase.IsEnabled = false;
                        RangeTip.IsEnabled = false;

                        // Only Run1 carries text; the link inlines and Run2 are cleared, so no
                        // clickable part remains.
                        text_Hyperlink.Visibility = Visibility.Visible;
                        Run1.Text = Convert.ToString(TryFindResource("T_US_X3DWarning_2"));
                        xHyperlink.Inlines.Clear();
                        Run2.Text = string.Empty;
                    }
                    else if (DataCenter.SM_CC_Engine.OtherStatus[14] == 0 && (DataCenter.bAM5 && targetIndex == 18)) {
                        //Spec 8/1 P75, P76 only AM5, if IS_X3D_CORE_DETECT = 0, P76 not enabled
                        Button_Ratio_Decrease.IsEnabled = false;
                        TextBox_Ratio.IsEnabled = false;
                        Button_Ratio_Increase.IsEnabled = false;
                        RangeTip.IsEnabled = false;

                        // Same text-only layout as above, with the T_US_X3DWarning_3 message.
                        text_Hyperlink.Visibility = Visibility.Visible;
                        Run1.Text = Convert.ToString(TryFindResource("T_US_X3DWarning_3"));
                        xHyperlink.Inlines.Clear();
                        Run2.Text = string.Empty;
                    }
                }
                else if ((DataCenter.SM_CC_Engine.OtherStatus[24] == 1) && DataCenter.bAM5 && (targetIndex == 77))
                {
                    //if IS_SOC_ENABLE_IMON === 1 (AM5 Only)
                    for (int i = 0; i < DataCenter.AList_CC_BD_Voltage[0].Count; i++) {
                        // The engine-77 entry's enabled state follows the engine-8 entry's current
                        // step, using the first match.
                        if (DataCenter.AList_CC_BD_Voltage[0][i].TargetArrayIndex == 8) {
                            //0x16 default 30, 1.103V
                            DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].V_IsEnabled = (DataCenter.AList_CC_BD_Voltage[0][i].CurIndex != 30); //0x16
                            break;
                        }
                    }
                }
            }


            // Only these indices load limits and get the enable and hyperlink logic. Indices 4 and
            // 15 need the same OtherStatus flags the limit checks use. Indices 76 and 40 load
            // limits too, but no check in this control tests those two.
            if (targetIndex == 76 ||
               (targetIndex == 40 && DataCenter.SM_CC_Engine.OtherStatus[8] == 1) ||
               targetIndex == 89 ||
               targetIndex == 90 ||
               targetIndex == 92 ||
                targetIndex == 86 ||
                (targetIndex == 4 && DataCenter.SM_CC_Engine.OtherStatus[18] == 1) ||
                (targetIndex == 15 && DataCenter.SM_CC_Engine.OtherStatus[19] == 1))
            {
                // Registry integers are scaled down by 100000. Example: 135000 becomes 1.35 V.
                fPCoreVolOver = CS_CommonAPI.C_Registry.GetKeyIntValue("CC_Engine", "P-Core Vol Mini Limit") / 100000.0f;
                fECoreVolOver = CS_CommonAPI.C_Registry.GetKeyIntValue("CC_Engine", "E-Core Vol Mini Limit") / 100000.0f;
                fRingVolOver = CS_CommonAPI.C_Registry.GetKeyIntValue("CC_Engine", "Ring Vol Mini Limit") / 100000.0f;
                fSAVolOver = CS_CommonAPI.C_Registry.GetKeyIntValue("CC_Engine", "SA Vol Mini Limit") / 100000.0f;
                fNGUVolOver = CS_CommonAPI.C_Registry.GetKeyIntValue("CC_Engine", "NGU Vol Mini Limit") / 100000.0f;

                //Block ECore OR EOffestMode == BD_ECORE_OFFSET_MODE_VALUE_EACH_CORE:2 隔離SMT核心啟用時           
                if (DataCenter.SM_CC_Engine.OtherStatus[6] != 1 && DataCenter.SM_CC_Engine.OtherStatus[25] == 1)
                {
                    // With OtherStatus[6] not 1 and OtherStatus[25] equal to 1, the controls lock
                    // and the method returns before the hyperlink section, leaving text_Hyperlink
                    // as it was.
                    Button_Ratio_Decrease.IsEnabled = false;
                    TextBox_Ratio.IsEnabled = false;
                    Button_Ratio_Increase.IsEnabled = false;
                    RangeTip.IsEnabled = false;
                    return;
                }
                //Block ECore OR EOffestMode == BD_ECORE_OFFSET_MODE_VALUE_EACH_CORE_CO:7 隔離SMT核心啟用時   
                else if (DataCenter.SM_CC_Engine.OtherStatus[6] == 1)
                {
                    // With OtherStatus[6] equal to 1, the controls lock, but execution continues
                    // so the hyperlink text is still set up.
                    Button_Ratio_Decrease.IsEnabled = false;
                    TextBox_Ratio.IsEnabled = false;
                    Button_Ratio_Increase.IsEnabled = false;
                    RangeTip.IsEnabled = false;
                }
                else
                {
                    // Enabled explicitly, so a reload after the flags change unlocks the row.
                    Button_Ratio_Decrease.IsEnabled = true;
                    TextBox_Ratio.IsEnabled = true;
                    Button_Ratio_Increase.IsEnabled = true;
                    RangeTip.IsEnabled = true;
                }

                if (DataCenter.SM_CC_Engine.OtherStatus[11] == 2 /*CO_MODE_VF_POINT_GLOBAL*/)//隔離SMT核心啟用時 CO和全核心模式無法調出廠保存
                {
                    // In mode 2 of OtherStatus[11], the message appears only when OtherStatus[6]
                    // is 1.
                    if (DataCenter.SM_CC_Engine.OtherStatus[6] == 1)
                    {
                        text_Hyperlink.Visibility = Visibility.Visible;
                        Run1.Text = Convert.ToString(TryFindResource("T_BM_CoreIsolationRrn1")) + " ";
                        // The link inlines are cleared before the new Run is added, so a repeated
                        // Loaded does not append a duplicate link text.
                        Run _run = new Run();
                        _run.Text = Convert.ToString(TryFindResource("T_BM_CoreIsolation"));
                        xHyperlink.Inlines.Clear();
                        xHyperlink.Inlines.Add(_run);
                        Run2.Text = " " + Convert.ToString(TryFindResource("T_BM_CoreIsolationRrn2"));
                    }
                    else
                    {
                        text_Hyperlink.Visibility = Visibility.Hidden;
                    }
                }
                else if (DataCenter.SM_CC_Engine.OtherStatus[6] == 1 || DataCenter.SM_CC_Engine.OtherStatus[7] == 1)//隔離SMT核心啟用時 CO Mode = BD_CO_MODE_PER_CORE or CO Mode = BD_CO_MODE_BCLK
                {
                    // Reached when OtherStatus[6] or OtherStatus[7] is 1 and OtherStatus[11] is
                    // not 2.
                    text_Hyperlink.Visibility = Visibility.Visible;
                    if (DataCenter.SM_CC_Engine.OtherStatus[6] == 1)
                    {
                        Run1.Text = Convert.ToString(TryFindResource("T_BM_CoreIsolationRrn1")) + " ";
                        Run _run = new Run();
                        _run.Text = Convert.ToString(TryFindResource("T_BM_CoreIsolation"));
                        xHyperlink.Inlines.Clear();
                        xHyperlink.Inlines.Add(_run);
                        // With OtherStatus[7] also set and OtherStatus[11] not 0, the trailing
                        // text switches from Rrn2 to Rrn3.
                        if (DataCenter.SM_CC_Engine.OtherStatus[7] == 1 && DataCenter.SM_CC_Engine.OtherStatus[11] != 0)
                        {
                            Run2.Text = " " + Convert.ToString(TryFindResource("T_BM_CoreIsolationRrn3"));
                        }
                        else
                        {
                            Run2.Text = " " + Convert.ToString(TryFindResource("T_BM_CoreIsolationRrn2"));
                        }
                    }
                    else
                    {
                        // Here only OtherStatus[7] is 1. A message shows, with no link, only when
                        // OtherStatus[11] is 1; otherwise the line is hidden.
                        if (DataCenter.SM_CC_Engine.OtherStatus[11] == 1/*CO_MODE_CLK_PER_CORE*/ && DataCenter.SM_CC_Engine.OtherStatus[7] == 1)
                        {
                            Run1.Text = Convert.ToString(TryFindResource("T_BM_CoreIsolationRrn5"));
                            xHyperlink.Inlines.Clear();
                            Run2.Text = string.Empty;
                        }
                        else
                        {
                            text_Hyperlink.Visibility = Visibility.Hidden;
                        }
                    }
                }
                else
                {
                    // No relevant flags are set, so the hyperlink line stays hidden.
                    text_Hyperlink.Visibility = Visibility.Hidden;
                }

            }
        }
        /// <summary>
        /// Opens the link's Uri with the Windows Runtime launcher. If the call throws, it logs the
        /// message and falls back to Process.Start with the original string. Handled is set in both
        /// cases so the WPF Hyperlink does no navigation of its own.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            try
            {
                // The returned operation is not awaited, so the catch sees only exceptions raised
                // while the call starts.
                Windows.System.Launcher.LaunchUriAsync(e.Uri);
            }
            catch (Exception ex)
            {
                // Logs through DataCenter.Print before the fallback launch.
                DataCenter.Print(ex.Message);
                System.Diagnostics.Process.Start(e.Uri.OriginalString);
            }
            e.Handled = true;
        }
    }
}
