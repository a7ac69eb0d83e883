/*
 * Validates, converts and stores the CPU-temperature thresholds typed into the control's text
 * boxes, and sets up the cycle-number and multi-device controls for the selected part. Two layouts
 * are handled side by side: a three-threshold one (Grid_CPUTemp visible, or a Text_MB800_CPUTemp
 * box) and a two-threshold one (Text_CPUTemp1 and Text_CPUTemp2). Before a box loses keyboard
 * focus, its value is raised to a lower bound and kept strictly ordered against its neighbours;
 * text that does not parse is reset to a per-box default. When focus is lost, the text becomes a
 * whole Celsius value stored in all-sync, DRAM or MB fields; for a NUC126_MB800 part, the MB
 * values are also written to the registry and sent to a device panel. CheckSupportCycleNumber and
 * CheckSupportB926MultiColors read the shared part list, style index and registry to set
 * visibility and text, and a key filter limits the cycle-number box to digits and editing keys.
 */
using CommonAPI;
using Microsoft.Win32;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UC_Mystic_Light.Animation_3rd;
using UC_Mystic_Light.Animation_MB;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Normalises a temperature box's text just before it loses keyboard focus. A parsed value
        /// is first raised to the box's lower bound. It is then set to one past, or one below, any
        /// neighbour it collides with, so the thresholds stay strictly increasing (p0 &lt; p1 &lt;
        /// p2, or 1 &lt; 2). Text that does not parse is replaced by the box's default. Fahrenheit
        /// bounds and defaults are used when MainData.TempUnit is 1, Celsius ones otherwise. Only
        /// the sender's Text changes; no field is stored here.
        /// </summary>
        private void TextBox_Color_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            int iValue;
            string _name = ((TextBox)sender).Name;
            // int.TryParse fails on empty, whitespace-only, fractional or out-of-range text, which
            // sends control to the reset branch further down instead of the clamping logic.
            if (int.TryParse(((TextBox)sender).Text, out iValue))
            {
                // Three-threshold layout: Grid_CPUTemp is showing, or the sender is a
                // Text_MB800_CPUTemp box. In either case the neighbours are read from the
                // Text_PerKey_CPUTemp0/1/2 boxes.
                if ((Grid_CPUTemp != null && Grid_CPUTemp.Visibility == Visibility.Visible) || (_name != null &&_name.Contains("Text_MB800_CPUTemp")))
                {
                    // TempUnit 1 is treated as Fahrenheit, matching the (F - 32) * 5 / 9
                    // conversion in Text_Message_LostFocus. The lower bounds here are 34, 35 and
                    // 36, against 1, 2 and 3 in the Celsius branch; they are one apart so each box
                    // has room above the one before it.
                    if (MainData.TempUnit == 1)
                    {
                        // The box is identified by a substring of its name, tested as p0, then p1,
                        // then p2; a name matching none of them is left as typed.
                        if ((((TextBox)sender).Name.IndexOf("p0") > -1))
                        {
                            if (string.IsNullOrWhiteSpace(((TextBox)sender).Text)) ((TextBox)sender).Text = "34";
                            // The lower bound is applied first, so the neighbour check below
                            // starts from at least 34.
                            if (iValue < 34)
                            {
                                iValue = 34;
                                ((TextBox)sender).Text = "34";
                            }
                            // Convert.ToInt32 throws on text that is not a whole number, and the
                            // catch then falls back to the default 34. Example: p1 holds 60 and 70
                            // is typed here; 70 >= 60, so the box becomes 59.
                            try
                            {
                                int _1 = Convert.ToInt32(this.Text_PerKey_CPUTemp1.Text);
                                if (iValue >= _1)
                                {
                                    iValue = _1 - 1;
                                    ((TextBox)sender).Text = (_1 - 1).ToString();
                                }
                            } catch { iValue = 34; ((TextBox)sender).Text = "34"; }
                        }
                        else if (((TextBox)sender).Name.IndexOf("p1") > -1)
                        {
                            if (string.IsNullOrWhiteSpace(((TextBox)sender).Text)) ((TextBox)sender).Text = "124";
                            // The middle threshold is checked against each neighbour in its own
                            // try block. When both checks move the value, the later one (below p2)
                            // wins. Example: with p0 = 50 and p2 = 100, typing 40 gives 51 and
                            // typing 150 gives 99.
                            if (iValue < 35)
                            {
                                iValue = 35;
                                ((TextBox)sender).Text = "35";
                            }
                            try
                            {
                                int _0 = Convert.ToInt32(this.Text_PerKey_CPUTemp0.Text);
                                if (iValue <= _0)
                                {
                                    iValue = _0 + 1;
                                    ((TextBox)sender).Text = (_0 + 1).ToString();
                                }
                            }
                            catch
                            {
                                // If p0 cannot be read, the value becomes the default 124, and the
                                // p2 check that follows may still lower it.
                                iValue = 124; ((TextBox)sender).Text = "124";
                            }
                            // A separate try block, so this check runs even when reading p0 above
                            // failed.
                            try
                            {
                                int _2 = Convert.ToInt32(this.Text_PerKey_CPUTemp2.Text);
                                if (iValue >= _2)
                                {
                                    iValue = _2 - 1;
                                    ((TextBox)sender).Text = (_2 - 1).ToString();
                                }
                            }
                            catch
                            {
                                iValue = 124; ((TextBox)sender).Text = "124";
                            }
                        }
                        else if (((TextBox)sender).Name.IndexOf("p2") > -1)
                        {
                            if (string.IsNullOrWhiteSpace(((TextBox)sender).Text)) ((TextBox)sender).Text = "212";
                            // p2 has no upper neighbour, so it only has to stay above p1. Example:
                            // with p1 = 124, typing 100 makes the box 125.
                            if (iValue < 36)
                            {
                                iValue = 36;
                                ((TextBox)sender).Text = "36";
                            }
                            try
                            {
                                int _11 = Convert.ToInt32(this.Text_PerKey_CPUTemp1.Text);
                                if (iValue <= _11)
                                {
                                    iValue = _11 + 1;
                                    ((TextBox)sender).Text = (_11 + 1).ToString();
                                }
                            }
                            catch
                            {
                                iValue = 212; ((TextBox)sender).Text = "212";
                            }
                        }
                    }
                    else if (((TextBox)sender).Name.IndexOf("p0") > -1)
                    {
                        // Celsius branch: the same ordering rules, with lower bounds 1, 2 and 3
                        // and defaults 1, 51 and 100 for p0, p1 and p2.
                        if (string.IsNullOrWhiteSpace(((TextBox)sender).Text)) ((TextBox)sender).Text = "1";
                        if (iValue < 1)
                        {
                            iValue = 1;
                            ((TextBox)sender).Text = "1";
                        }
                        // Example: with p1 = 51, typing 60 into p0 makes it 50.
                        try
                        {
                            int _0 = Convert.ToInt32(this.Text_PerKey_CPUTemp1.Text);
                            if (iValue >= _0)
                            {
                                iValue = _0 - 1;
                                ((TextBox)sender).Text = (_0 - 1).ToString();
                            }
                        }
                        catch
                        {
                            iValue = 1; ((TextBox)sender).Text = "1";
                        }
                    }
                    else if (((TextBox)sender).Name.IndexOf("p1") > -1)
                    {
                        if (string.IsNullOrWhiteSpace(((TextBox)sender).Text)) ((TextBox)sender).Text = "51";
                        // The bound 2 leaves room above p0's minimum of 1.
                        if (iValue < 2)
                        {
                            iValue = 2;
                            ((TextBox)sender).Text = "2";
                        }
                        // Unlike the Fahrenheit branch, both neighbours share one try block, so
                        // failing to read either one resets the box to 51 and skips the remaining
                        // check. The upper check runs before the lower one, so the value ends at
                        // p0 + 1 when the two conflict. Example: with p0 = 10 and p2 = 60, typing
                        // 70 gives 59 and typing 5 gives 11.
                        try
                        {
                            int _1 = Convert.ToInt32(this.Text_PerKey_CPUTemp2.Text);
                            if (iValue >= _1)
                            {
                                iValue = _1 - 1;
                                ((TextBox)sender).Text = (_1 - 1).ToString();
                            }
                            int _0 = Convert.ToInt32(this.Text_PerKey_CPUTemp0.Text);
                            if (iValue <= _0)
                            {
                                iValue = _0 + 1;
                                ((TextBox)sender).Text = (_0 + 1).ToString();
                            }
                        }
                        catch
                        {
                            iValue = 51; ((TextBox)sender).Text = "51";
                        }
                    }
                    else if (((TextBox)sender).Name.IndexOf("p2") > -1)
                    {
                        if (string.IsNullOrWhiteSpace(((TextBox)sender).Text)) ((TextBox)sender).Text = "100";
                        if (iValue < 3)
                        {
                            iValue = 3;
                            ((TextBox)sender).Text = "3";
                        }
                        // Example: with p1 = 51, typing 40 into p2 makes it 52.
                        try
                        {
                            int _1 = Convert.ToInt32(this.Text_PerKey_CPUTemp1.Text);
                            if (iValue <= _1)
                            {
                                iValue = _1 + 1;
                                ((TextBox)sender).Text = (_1 + 1).ToString();
                            }
                        }
                        catch
                        {
                            iValue = 100;((TextBox)sender).Text = "100";
                        }
                    }
                }
                else
                {
                    // Two-threshold layout. Boxes are told apart by a '1' or '2' in the name, with
                    // '1' tested first, and compared with Text_CPUTemp1 and Text_CPUTemp2. The
                    // lower bounds are 124/125 in Fahrenheit and 51/52 in Celsius. A value under
                    // the bound is raised to it, not rejected: typing 100 into Fahrenheit box 1
                    // gives 124.
                    if (MainData.TempUnit == 1)
                    {
                        if (((TextBox)sender).Name.IndexOf("1") > -1)
                        {
                            if (string.IsNullOrWhiteSpace(((TextBox)sender).Text)) ((TextBox)sender).Text = "124";
                            if (iValue < 124)
                            {
                                iValue = 124;
                                ((TextBox)sender).Text = "124";
                            }
                            // Example: with Text_CPUTemp2 = 150, typing 160 into box 1 makes it
                            // 149.
                            try
                            {
                                int _2 = Convert.ToInt32(this.Text_CPUTemp2.Text);
                                if (iValue >= _2)
                                {
                                    iValue = _2 - 1;
                                    ((TextBox)sender).Text = (_2 - 1).ToString();
                                }
                            }
                            catch 
                            { 
                                iValue = 124;
                                ((TextBox)sender).Text = "124";
                            }
                        }
                        else if (((TextBox)sender).Name.IndexOf("2") > -1)
                        {
                            if (string.IsNullOrWhiteSpace(((TextBox)sender).Text)) ((TextBox)sender).Text = "212";
                            if (iValue < 125)
                            {
                                iValue = 125;
                                ((TextBox)sender).Text = "125";
                            }
                            // Example in Fahrenheit: with box 1 = 130, typing 128 into box 2
                            // passes the 125 bound but is not above 130, so the box becomes 131.
                            try
                            {
                                int _1 = Convert.ToInt32(this.Text_CPUTemp1.Text);
                                if (iValue <= _1)
                                {
                                    iValue = _1 + 1;
                                    ((TextBox)sender).Text = (_1 + 1).ToString();
                                }
                            }
                            catch
                            {
                                iValue = 212; ((TextBox)sender).Text = "212";
                            }
                        }
                    }
                    else
                    {
                        // Celsius version of the same rules, with bounds 51 and 52 and defaults 51
                        // and 100.
                        if (((TextBox)sender).Name.IndexOf("1") > -1)
                        {
                            if (string.IsNullOrWhiteSpace(((TextBox)sender).Text)) ((TextBox)sender).Text = "51";
                            if (iValue < 51)
                            {
                                iValue = 51;
                                ((TextBox)sender).Text = "51";
                            }
                            try
                            {
                                int _2 = Convert.ToInt32(this.Text_CPUTemp2.Text);
                                if (iValue >= _2)
                                {
                                    iValue = _2 - 1;
                                    ((TextBox)sender).Text = (_2 - 1).ToString();
                                }
                            }
                            catch
                            {
                                iValue = 51; ((TextBox)sender).Text = "51";
                            }
                        }
                        else if (((TextBox)sender).Name.IndexOf("2") > -1)
                        {
                            if (string.IsNullOrWhiteSpace(((TextBox)sender).Text)) ((TextBox)sender).Text = "100";
                            if (iValue < 52)
                            {
                                iValue = 52;
                                ((TextBox)sender).Text = "52";
                            }

                            // Example: with box 1 = 70, typing 60 into box 2 makes it 71.
                            try
                            {
                                int _1 = Convert.ToInt32(this.Text_CPUTemp1.Text);
                                if (iValue <= _1)
                                {
                                    iValue = _1 + 1;
                                    ((TextBox)sender).Text = (_1 + 1).ToString();
                                }
                            }
                            catch
                            {
                                iValue = 100;((TextBox)sender).Text = "100";
                            }
                        }
                    }
                }
            }
            else
            {
                // Text that did not parse is replaced by the box's default with no neighbour
                // check, so ordering against the other boxes is not enforced on this path.
                if ((Grid_CPUTemp != null && Grid_CPUTemp.Visibility == Visibility.Visible) || (_name != null && _name.Contains("Text_MB800_CPUTemp")))
                {
                    if (MainData.TempUnit == 1)
                    {
                        if (((TextBox)sender).Name.IndexOf("p0") > -1)
                        {
                            ((TextBox)sender).Text = "34";
                        }
                        else if (((TextBox)sender).Name.IndexOf("p1") > -1)
                        {
                            ((TextBox)sender).Text = "124";
                        }
                        else if (((TextBox)sender).Name.IndexOf("p2") > -1)
                        {
                            ((TextBox)sender).Text = "212";
                        }
                    }
                    else
                    {
                        if (((TextBox)sender).Name.IndexOf("p0") > -1)
                        {
                            ((TextBox)sender).Text = "1";
                        }
                        else if (((TextBox)sender).Name.IndexOf("p1") > -1)
                        {
                            ((TextBox)sender).Text = "51";
                        }
                        else if (((TextBox)sender).Name.IndexOf("p2") > -1)
                        {
                            ((TextBox)sender).Text = "100";
                        }
                    }
                }
                else
                {
                    // Two-threshold defaults are 124/212 in Fahrenheit and 51/100 in Celsius.
                    // Through the LostFocus conversion, 124 °F and 212 °F become 51 and 100, the
                    // same as the Celsius defaults.
                    if (MainData.TempUnit == 1)
                    {
                        if (((TextBox)sender).Name.IndexOf("p1") > -1)
                        {
                            ((TextBox)sender).Text = "124";
                        }
                        else if (((TextBox)sender).Name.IndexOf("p2") > -1)
                        {
                            ((TextBox)sender).Text = "212";
                        }

                    }
                    else
                    {
                        if (((TextBox)sender).Name.IndexOf("1") > -1)
                        {
                            ((TextBox)sender).Text = "51";
                        }
                        else if (((TextBox)sender).Name.IndexOf("2") > -1)
                        {
                            ((TextBox)sender).Text = "100";
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Raises GetTextBoxFocus while a message box has focus; Text_Message_LostFocus lowers it
        /// again.
        /// </summary>
        private void Text_Message_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }
        private void Text_Message_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            // The name is used only in the layout test below.
            string _name = ((TextBox)sender).Name;
            
            // All four carets are hidden, whichever box lost focus.
            Caret.Visibility = Visibility.Hidden;
            JargbV2_Caret.Visibility = Visibility.Hidden;
            Caret_PerKey_CPUTemp.Visibility = Visibility.Hidden;
            Caret_MB800_CPUTemp.Visibility = Visibility.Hidden;
            if ((Grid_CPUTemp != null && Grid_CPUTemp.Visibility == Visibility.Visible) || (_name != null && _name.Contains("Text_MB800_CPUTemp")))
            {
                // The p0, p1 or p2 substring in the name picks which threshold is stored; each
                // branch has the same shape.
                if (((TextBox)sender).Name.IndexOf("p0") > -1)
                {
                    if (bAllSyncSwitchChecked == true)
                    {
                        if (MainData.TempUnit == 1)
                        {
                            // Fahrenheit to Celsius, truncated by the int cast. 124 gives (124 -
                            // 32) * 5 / 9 = 51.1, stored as 51; 34 gives 1.1, stored as 1; 212
                            // gives exactly 100.
                            iAll_CPUTemp0 = (int)((Convert.ToDouble(((TextBox)sender).Text) - 32) * 5 / 9);
                        }
                        else
                        {
                            // In Celsius the text is stored as typed; Convert.ToInt32 throws on
                            // fractional text instead of rounding it.
                            iAll_CPUTemp0 = Convert.ToInt32(((TextBox)sender).Text);
                        }
                    }
                    else
                    {
                        if (MainData.TempUnit == 1)
                        {
                            // A CurrentPartTag containing Style_Button_DRAM sends the value to the
                            // DRAM cache; any other tag sends it to the MB cache.
                            if (CurrentPartTag.IndexOf("Style_Button_DRAM") > -1)
                            {
                                iDRAM_CPUTemp0_Catch = (int)((Convert.ToDouble(((TextBox)sender).Text) - 32) * 5 / 9);
                            }
                            else
                            {
                                iMB_CPUTemp0_Catch = (int)((Convert.ToDouble(((TextBox)sender).Text) - 32) * 5 / 9);
                            }
                        }
                        else
                        {
                            if (CurrentPartTag.IndexOf("Style_Button_DRAM") > -1)
                            {
                                iDRAM_CPUTemp0_Catch = Convert.ToInt32(((TextBox)sender).Text);
                            }
                            else
                            {
                                iMB_CPUTemp0_Catch = Convert.ToInt32(((TextBox)sender).Text);
                            }
                        }
                    }
                }
                else if (((TextBox)sender).Name.IndexOf("p1") > -1)
                {
                    if (bAllSyncSwitchChecked == true)
                    {
                        if (MainData.TempUnit == 1)
                        {
                            iAll_CPUTemp1 = (int)((Convert.ToDouble(((TextBox)sender).Text) - 32) * 5 / 9);
                        }
                        else
                        {
                            iAll_CPUTemp1 = Convert.ToInt32(((TextBox)sender).Text);
                        }
                    }
                    else
                    {
                        if (MainData.TempUnit == 1)
                        {
                            if (CurrentPartTag.IndexOf("Style_Button_DRAM") > -1)
                            {
                                iDRAM_CPUTemp1_Catch = (int)((Convert.ToDouble(((TextBox)sender).Text) - 32) * 5 / 9);
                            }
                            else
                            {
                                iMB_CPUTemp1_Catch = (int)((Convert.ToDouble(((TextBox)sender).Text) - 32) * 5 / 9);
                            }
                        }
                        else
                        {
                            if (CurrentPartTag.IndexOf("Style_Button_DRAM") > -1)
                            {
                                iDRAM_CPUTemp1_Catch = Convert.ToInt32(((TextBox)sender).Text);
                            }
                            else
                            {
                                iMB_CPUTemp1_Catch = Convert.ToInt32(((TextBox)sender).Text);
                            }
                        }
                    }
                }
                else if (((TextBox)sender).Name.IndexOf("p2") > -1)
                {
                    // p2 follows the same pattern as p0 and p1.
                    if (bAllSyncSwitchChecked == true)
                    {
                        if (MainData.TempUnit == 1)
                        {
                            iAll_CPUTemp2 = (int)((Convert.ToDouble(((TextBox)sender).Text) - 32) * 5 / 9);
                        }
                        else
                        {
                            iAll_CPUTemp2 = Convert.ToInt32(((TextBox)sender).Text);
                        }
                    }
                    else
                    {
                        if (MainData.TempUnit == 1)
                        {
                            if (CurrentPartTag.IndexOf("Style_Button_DRAM") > -1)
                            {
                                iDRAM_CPUTemp2_Catch = (int)((Convert.ToDouble(((TextBox)sender).Text) - 32) * 5 / 9);
                            }
                            else
                            {
                                iMB_CPUTemp2_Catch = (int)((Convert.ToDouble(((TextBox)sender).Text) - 32) * 5 / 9);
                            }
                        }
                        else
                        {
                            if (CurrentPartTag.IndexOf("Style_Button_DRAM") > -1)
                            {
                                iDRAM_CPUTemp2_Catch = Convert.ToInt32(((TextBox)sender).Text);
                            }
                            else
                            {
                                iMB_CPUTemp2_Catch = Convert.ToInt32(((TextBox)sender).Text);
                            }
                        }
                    }
                }

                // Here only the MB caches reach the registry, and only when all-sync is off and
                // the current device's first chipset is NUC126_MB800. All three values are written
                // on each call, not just the edited one, so the registry matches the current
                // caches.
                if (bAllSyncSwitchChecked == false)
                {
                    if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                    {
                        // Values are saved under "LED" as string values, already in Celsius.
                        MainData.SetRegKey("LED", "MB_CPUTemp0", iMB_CPUTemp0_Catch.ToString(), RegistryValueKind.String);
                        MainData.SetRegKey("LED", "MB_CPUTemp1", iMB_CPUTemp1_Catch.ToString(), RegistryValueKind.String);
                        MainData.SetRegKey("LED", "MB_CPUTemp2", iMB_CPUTemp2_Catch.ToString(), RegistryValueKind.String);
                        // Pauses the UI thread for 10 ms after the writes, before
                        // DataCenter.ML_LockUI and the device update.
                        Thread.Sleep(10);
                        DataCenter.ML_LockUI();

                        // The part's ShowName picks the panel that sends the lights: two specific
                        // names go to Panel_B921 and Panel_B944, and every other MB800 part goes
                        // to Panel_MB_800.
                        if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MEG Vision X AI")
                        {
                            Panel_B921.Set_Device_Light();
                        }
                        else if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MPG Trident AS AI 2nd")
                        {
                            Panel_B944.Set_Device_Light();
                        }
                        else
                        {
                            Panel_MB_800.Set_Device_Light();
                        }
                    }
                }
            }
            else
            {
                // Two-threshold layout: a '1' in the name selects threshold 1, otherwise a '2'
                // selects threshold 2. Nothing is written to the registry on this path.
                if (((TextBox)sender).Name.IndexOf("1") > -1)
                {
                    // The text is converted once, from Fahrenheit when TempUnit is 1, so the
                    // all-sync, DRAM and MB thresholds in this layout are always in Celsius.
                    int value = MainData.TempUnit == 1 ? (int)((Convert.ToDouble(((TextBox)sender).Text) - 32) * 5 / 9) : Convert.ToInt32(((TextBox)sender).Text);
                    if (bAllSyncSwitchChecked == true)
                    {
                        // With all-sync on, the value is stored, then the method returns early.
                        // The DRAM and MB fields are left alone.
                        iAll_CPUTemp1 = value;
                        return;
                    }
                    if (CurrentPartTag.IndexOf("Style_Button_DRAM") > -1)
                    {
                        // These are the non-_Catch fields, separate from the ones the
                        // three-threshold layout fills.
                        iDRAM_CPUTemp1 = value;
                    }
                    else
                    {
                        iMB_CPUTemp1 = value;
                    }
                }
                else if (((TextBox)sender).Name.IndexOf("2") > -1)
                {
                    // Same conversion as for threshold 1; for example, 212 °F is stored as 100.
                    int value = MainData.TempUnit == 1 ? (int)((Convert.ToDouble(((TextBox)sender).Text) - 32) * 5 / 9) : Convert.ToInt32(((TextBox)sender).Text);
                    if (bAllSyncSwitchChecked == true)
                    {
                        iAll_CPUTemp2 = value;
                        return;
                    }
                    if (CurrentPartTag.IndexOf("Style_Button_DRAM") > -1)
                    {
                        iDRAM_CPUTemp2 = value;
                    }
                    else
                    {
                        iMB_CPUTemp2 = value;
                    }
                }
            }
        }
        /// <summary>
        /// Keeps the custom caret in step with the text box by moving it on each selection change,
        /// which includes plain caret moves.
        /// </summary>
        private void Text_Message_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(((TextBox)sender));
        }
        /// <summary>
        /// Shows and fills ComboBox_Device_B926 when the first part in MainData.List_PartItem uses
        /// the NUC126_B926 chipset; index 0 is checked, not CurrentPartIndex. The box is hidden
        /// when the platform's MKT string contains the tested marker, or when the current style is
        /// neither NoAnimation nor Breathing. For any other chipset the combo box is left
        /// untouched.
        /// </summary>
        public void CheckSupportB926MultiColors()
        {
            if (MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_B926)
            {
                // A platform whose MKT string contains this marker gets no device selector.
                if (DataCenter.PlatformInfo.MKT.IndexOf("P100X") > -1)
                {
                    ComboBox_Device_B926.Visibility = Visibility.Hidden;
                }
                else
                {
                    if (MainData.List_PartItem[0].Style[CurrentStyleIndex] == EnumStyle.NoAnimation
                        || MainData.List_PartItem[0].Style[CurrentStyleIndex] == EnumStyle.Breathing)
                    {
                        ComboBox_Device_B926.Visibility = Visibility.Visible;
                        // The list is cleared before refilling so repeated calls do not stack
                        // items; it becomes "SELECT ALL" followed by numbered devices.
                        ComboBox_Device_B926.Items.Clear();
                        ComboBox_Device_B926.Items.Add("SELECT ALL");
                        // Main devices whose name contains the tested string get three numbered
                        // entries, 1 to 3; all others get four, 1 to 4. Because item 0 is SELECT
                        // ALL, list index i + 1 holds the text of device i + 1.
                        if (MainData.List_PartItem[0].MainDevice.IndexOf("Trident A 10") > -1)
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                ComboBox_Device_B926.Items.Add((i + 1).ToString());
                            }
                        }
                        else
                        {
                            for (int i = 0; i < 4; i++)
                            {
                                ComboBox_Device_B926.Items.Add((i + 1).ToString());
                            }
                        }
                        // Each refill starts on SELECT ALL.
                        ComboBox_Device_B926.SelectedIndex = 0;
                    }
                    else
                    {
                        ComboBox_Device_B926.Visibility = Visibility.Hidden;
                    }
                }
            }
        }
        /// <summary>
        /// Decides whether the cycle-number box is shown for the current part and style, and fills
        /// its text from the registry or a per-device default. Only the NUC126_7B10, NUC126_Z490,
        /// NUC126_B650_GEN1 and NUC126_B650 chipsets can make it visible. For those, the JargbV2_
        /// controls are set when JargbV2_SettingPage_Basic and JargbV2_Basic_Gen1_Grid are both
        /// visible; otherwise the classic canCycleNumber and tbxCycleNumber are set. An empty
        /// string from GetRegKey falls back to the default.
        /// </summary>
        public void CheckSupportCycleNumber()
        {
            switch (MainData.List_PartItem[CurrentPartIndex].Chipest[0])
            {
                case EnumChipest.NUC126_7B10:
                case EnumChipest.NUC126_Z490:
                case EnumChipest.NUC126_B650_GEN1:
                case EnumChipest.NUC126_B650:
                    // The basic page and its Gen1 grid must both be visible for the JargbV2
                    // controls to be the ones updated.
                    if (JargbV2_SettingPage_Basic.Visibility.Equals(Visibility.Visible)
                        && JargbV2_Basic_Gen1_Grid.Visibility.Equals(Visibility.Visible))
                    {
                        switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                        {
                            // Styles listed here allow a cycle number on the JargbV2 page; this
                            // list includes Wave, unlike the classic list further down.
                            case EnumStyle.RainbowFlashing:
                            case EnumStyle.RainbowDoubleflashing:
                            case EnumStyle.Stack:
                            case EnumStyle.Wave:
                            case EnumStyle.Rainbow:
                            case EnumStyle.Meteor:
                            case EnumStyle.ColorRing:
                            case EnumStyle.Planetary:
                            case EnumStyle.DoubleMeteor:
                            case EnumStyle.JCORSAIR_Clock:
                            case EnumStyle.JCORSAIR_ColorWave:
                            case EnumStyle.JCORSAIR_RainbowWave:
                            case EnumStyle.JCORSAIR_Visor:
                                JargbV2_canCycleNumber.Visibility = Visibility.Visible;
                                break;
                            default:
                                JargbV2_canCycleNumber.Visibility = Visibility.Collapsed;
                                break;
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800
                            && MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.Flame)
                        {
                            JargbV2_canCycleNumber.Visibility = Visibility.Visible;
                        }

                        // Text is loaded for MB_JRAINBOW devices with default 100, and for other
                        // device names whose enum value is 3 or less with default 30; higher
                        // values hide the control. ShowName picks the registry value: JARGB_V2_1
                        // reads JRAINBOW1, JARGB_V2_2 reads JRAINBOW2, the third tested name reads
                        // JRAINBOW4, and anything else reads JRAINBOW3.
                        switch (MainData.List_PartItem[CurrentPartIndex].DeviceName[0])
                        {
                            case EnumDeviceName.MB_JRAINBOW:
                                // A hidden control still has its text reset to 100.
                                if (JargbV2_canCycleNumber.Visibility == Visibility.Visible)
                                {
                                    string sConfigValue = "";
                                    if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("JARGB_V2_1") > -1)
                                    {
                                        // Registry text is shown without validation; only an empty
                                        // string falls back to the default.
                                        sConfigValue = MainData.GetRegKey("LED", "JRAINBOW1_CycleNumber");
                                        if (sConfigValue != "")
                                        {
                                            JargbV2_tbxCycleNumber.Text = sConfigValue;
                                        }
                                        else
                                        {
                                            JargbV2_tbxCycleNumber.Text = "100";
                                        }
                                    }
                                    else if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("JARGB_V2_2") > -1)
                                    {
                                        sConfigValue = MainData.GetRegKey("LED", "JRAINBOW2_CycleNumber");
                                        if (sConfigValue != "")
                                        {
                                            JargbV2_tbxCycleNumber.Text = sConfigValue;
                                        }
                                        else
                                        {
                                            JargbV2_tbxCycleNumber.Text = "100";
                                        }
                                    }
                                    else if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("EZ Conn") > -1)
                                    {
                                        sConfigValue = MainData.GetRegKey("LED", "JRAINBOW4_CycleNumber");
                                        if (sConfigValue != "")
                                        {
                                            JargbV2_tbxCycleNumber.Text = sConfigValue;
                                        }
                                        else
                                        {
                                            JargbV2_tbxCycleNumber.Text = "100";
                                        }
                                    }
                                    else
                                    {
                                        sConfigValue = MainData.GetRegKey("LED", "JRAINBOW3_CycleNumber");
                                        if (sConfigValue != "")
                                        {
                                            JargbV2_tbxCycleNumber.Text = sConfigValue;
                                        }
                                        else
                                        {
                                            JargbV2_tbxCycleNumber.Text = "100";
                                        }
                                    }
                                }
                                else
                                {
                                    JargbV2_tbxCycleNumber.Text = "100";
                                }
                                break;
                            default:
                                // This branch does not check JargbV2_canCycleNumber's visibility,
                                // so text is loaded even when the style list hid the control.
                                if ((int)MainData.List_PartItem[CurrentPartIndex].DeviceName[0] <= 3)
                                {
                                    string sConfigValue = "";
                                    if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("JARGB_V2_1") > -1)
                                    {
                                        sConfigValue = MainData.GetRegKey("LED", "JRAINBOW1_CycleNumber");
                                        if (sConfigValue != "")
                                        {
                                            JargbV2_tbxCycleNumber.Text = sConfigValue;
                                        }
                                        else
                                        {
                                            JargbV2_tbxCycleNumber.Text = "30";
                                        }
                                    }
                                    else if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("JARGB_V2_2") > -1)
                                    {
                                        sConfigValue = MainData.GetRegKey("LED", "JRAINBOW2_CycleNumber");
                                        if (sConfigValue != "")
                                        {
                                            JargbV2_tbxCycleNumber.Text = sConfigValue;
                                        }
                                        else
                                        {
                                            JargbV2_tbxCycleNumber.Text = "30";
                                        }
                                    }
                                    else if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("EZ Conn") > -1)
                                    {
                                        sConfigValue = MainData.GetRegKey("LED", "JRAINBOW4_CycleNumber");
                                        if (sConfigValue != "")
                                        {
                                            JargbV2_tbxCycleNumber.Text = sConfigValue;
                                        }
                                        else
                                        {
                                            JargbV2_tbxCycleNumber.Text = "30";
                                        }
                                    }
                                    else
                                    {
                                        sConfigValue = MainData.GetRegKey("LED", "JRAINBOW3_CycleNumber");
                                        if (sConfigValue != "")
                                        {
                                            JargbV2_tbxCycleNumber.Text = sConfigValue;
                                        }
                                        else
                                        {
                                            JargbV2_tbxCycleNumber.Text = "30";
                                        }
                                    }
                                }
                                else
                                {
                                    JargbV2_canCycleNumber.Visibility = Visibility.Collapsed;
                                }
                                break;
                        }
                    }
                    else
                    {
                        // Classic page: the same style list without Wave, so Wave hides
                        // canCycleNumber here.
                        switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                        {
                            case EnumStyle.RainbowFlashing:
                            case EnumStyle.RainbowDoubleflashing:
                            case EnumStyle.Stack:
                            case EnumStyle.Rainbow:
                            case EnumStyle.Meteor:
                            case EnumStyle.ColorRing:
                            case EnumStyle.Planetary:
                            case EnumStyle.DoubleMeteor:
                            case EnumStyle.JCORSAIR_Clock:
                            case EnumStyle.JCORSAIR_ColorWave:
                            case EnumStyle.JCORSAIR_RainbowWave:
                            case EnumStyle.JCORSAIR_Visor:
                                canCycleNumber.Visibility = Visibility.Visible;
                                break;
                            default:
                                canCycleNumber.Visibility = Visibility.Collapsed;
                                break;
                        }

                        // Defaults differ per device case: 10 for the strip case, 100 for
                        // MB_JRAINBOW and 20 for MB_JAF, each with its own registry value. Any
                        // other device name hides the control even if the style allowed it, and a
                        // hidden control in the three listed cases is still reset to its default.
                        switch (MainData.List_PartItem[CurrentPartIndex].DeviceName[0])
                        {
                            case EnumDeviceName.MB_JCORSAIR_STRIP:
                                if (canCycleNumber.Visibility == Visibility.Visible)
                                {
                                    string sConfigValue = "";
                                    sConfigValue = MainData.GetRegKey("LED", "JCORSAIR_CycleNumber");
                                    if (sConfigValue != "")
                                    {
                                        tbxCycleNumber.Text = sConfigValue;
                                    }
                                    else
                                    {
                                        tbxCycleNumber.Text = "10";
                                    }
                                }
                                else
                                {
                                    tbxCycleNumber.Text = "10";
                                }
                                break;
                            case EnumDeviceName.MB_JRAINBOW:
                                if (canCycleNumber.Visibility == Visibility.Visible)
                                {
                                    string sConfigValue = "";
                                    // Here ShowName is matched on a bare '1' or '2', in that
                                    // order. A name containing both digits reads JRAINBOW1, and
                                    // one with neither reads JRAINBOW3.
                                    if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("1") > -1)
                                    {
                                        sConfigValue = MainData.GetRegKey("LED", "JRAINBOW1_CycleNumber");
                                        if (sConfigValue != "")
                                        {
                                            tbxCycleNumber.Text = sConfigValue;
                                        }
                                        else
                                        {
                                            tbxCycleNumber.Text = "100";
                                        }
                                    }
                                    else if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("2") > -1)
                                    {
                                        sConfigValue = MainData.GetRegKey("LED", "JRAINBOW2_CycleNumber");
                                        if (sConfigValue != "")
                                        {
                                            tbxCycleNumber.Text = sConfigValue;
                                        }
                                        else
                                        {
                                            tbxCycleNumber.Text = "100";
                                        }
                                    }
                                    else
                                    {
                                        sConfigValue = MainData.GetRegKey("LED", "JRAINBOW3_CycleNumber");
                                        if (sConfigValue != "")
                                        {
                                            tbxCycleNumber.Text = sConfigValue;
                                        }
                                        else
                                        {
                                            tbxCycleNumber.Text = "100";
                                        }
                                    }
                                }
                                else
                                {
                                    tbxCycleNumber.Text = "100";
                                }
                                break;
                            case EnumDeviceName.MB_JAF:
                                if (canCycleNumber.Visibility == Visibility.Visible)
                                {
                                    string sConfigValue = "";
                                    sConfigValue = MainData.GetRegKey("LED", "JAF_CycleNumber");
                                    if (sConfigValue != "")
                                    {
                                        tbxCycleNumber.Text = sConfigValue;
                                    }
                                    else
                                    {
                                        tbxCycleNumber.Text = "20";
                                    }
                                }
                                else
                                {
                                    tbxCycleNumber.Text = "20";
                                }
                                break;
                            default:
                                canCycleNumber.Visibility = Visibility.Collapsed;
                                break;
                        }
                    }
                    break;
                default:
                    // Unsupported chipsets hide only the classic control; JargbV2_canCycleNumber
                    // keeps whatever visibility it had.
                    canCycleNumber.Visibility = Visibility.Collapsed;
                    break;
            }
            // Select-all mode hides the classic control last, overriding every branch above; the
            // JargbV2 control is not affected.
            if (bSelectAllSwitchChecked == true) canCycleNumber.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Filters keys for the cycle-number box. Digits from the main row or keypad, IME-processed
        /// digits, Backspace, Delete, Left, Right and Enter pass. Every other key is marked
        /// handled, which swallows it. While bShift is set, every key is swallowed, so shifted
        /// digit keys cannot enter symbols.
        /// </summary>
        private void tbxCycleNumber_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (bShift == true) { e.Handled = true; return; }
            // D0 to D9 and NumPad0 to NumPad9 are contiguous in the Key enum, so each range check
            // covers one digit row. Keys such as Tab, Minus and Decimal are not listed, so signs
            // and decimal points cannot be typed.
            if ((e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9)
                                            && !(e.Key == Key.ImeProcessed && e.ImeProcessedKey >= Key.D0 && e.ImeProcessedKey <= Key.D9)
                                            && !(e.Key == Key.ImeProcessed && e.ImeProcessedKey >= Key.NumPad0 && e.ImeProcessedKey <= Key.NumPad9)
                                            && !(e.Key == Key.Back)
                                            && !(e.Key == Key.Delete)
                                            && !(e.Key == Key.Left)
                                            && !(e.Key == Key.Right)
                                            && !(e.Key == Key.Enter))
            {
                e.Handled = true;
            }
        }


    }
}
