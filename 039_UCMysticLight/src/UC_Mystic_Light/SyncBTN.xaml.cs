/*
 * Builds a device tile from a toggle button and a sync check box, both created in code from a
 * style name and a "device|start|count" descriptor. The start index and count define a range of
 * MainData.List_PartItem entries. IsSyncException scans that range for devices excluded from sync,
 * and such tiles get a disabled check box. Checking or unchecking sync walks
 * MainData.main_window.StackButtonArray to keep Liberator tiles in step. It also clears VGA sync
 * while that device's dynamic light status is on, and decides whether Button_Apply is enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UserControl_SyncBTN.xaml 的互動邏輯
    /// </summary>
    public partial class UserControl_SyncBTN : UserControl
    {
        /// <summary>
        /// ShowName values that IsSyncException matches exactly; a part with one of these names
        /// blocks sync for the whole tile.
        /// </summary>
        private static readonly HashSet<string> SyncExceptionDevices = new HashSet<string>
        {
            "VERSA 300 WIRELESS 8K",
            "STRIKE 700 WIRELESS 8K HE"
        };

        /// <summary>
        /// Number of consecutive part indices, starting at iStartIndex, that belong to this tile.
        /// </summary>
        public int iCount;
        public int iKeepPartIndex;
        public bool bSelectAll;

        public System.Windows.Controls.Primitives.ToggleButton stack_button = new System.Windows.Controls.Primitives.ToggleButton();
        public CheckBox SyncCheck = new CheckBox();
        public string ButtonStyle = "";
        public int iStartIndex = -1;
        public string sMainDevice = "";

        public UserControl_SyncBTN(string _ButtonStyle, string _ButtonName)
        {
            InitializeComponent();

            ButtonStyle = _ButtonStyle;

            // The name needs at least three '|' fields, with integers in the second and third. For
            // example, "D|4|2" gives device "D", start 4 and count 2; otherwise the indexing or
            // conversion throws.
            string[] sSplit = _ButtonName.Split('|');
            sMainDevice = sSplit[0];
            iStartIndex = Convert.ToInt32(sSplit[1]);
            iCount = Convert.ToInt32(sSplit[2]);

            main_canvas.Children.Clear();


            /////////////////////////
            // Setting Button

            stack_button.Width = 120;
            stack_button.Height = 120;
            stack_button.Style = (System.Windows.Style)this.FindResource(_ButtonStyle);
            stack_button.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            stack_button.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            stack_button.Margin = new System.Windows.Thickness(0, 18, 0, 0);
            // Tag holds four '|' fields: style, device, start and count. ModifyTag depends on this
            // layout.
            stack_button.Tag = _ButtonStyle + "|" + _ButtonName;
            stack_button.IsChecked = false;
            stack_button.FocusVisualStyle = null;

            string device_string = "";
            // Substring(13) removes the 13-character "Style_Button_" prefix. For example,
            // "Style_Button_MB" gives "MB", which maps to "motherboard" for the accessible name
            // "Switch motherboard setting".
            switch (_ButtonStyle.Substring(13))
            {
                case "MB":
                    device_string = "motherboard";
                    break;
                case "NB":
                    device_string = "notebook";
                    break;
                default:
                    device_string = _ButtonStyle.Substring(13);
                    break;
            }
            stack_button.SetValue(AutomationProperties.NameProperty, ("Switch "+ device_string+ " setting"));



            main_canvas.Children.Add(stack_button);


            /////////////////////////
            // Sync 設定
            SyncCheck.Width = 52;
            SyncCheck.Height = 52;
            SyncCheck.Style = (System.Windows.Style)this.FindResource("Style_Button_Sync");
            SyncCheck.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            SyncCheck.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            SyncCheck.Margin = new System.Windows.Thickness(80, 0, 0, 0);
            SyncCheck.IsChecked = false;
            // IsChecked is set to false before the handlers are attached, so construction never
            // runs them.
            SyncCheck.Checked += new System.Windows.RoutedEventHandler(this.SyncCheck_Checked);
            SyncCheck.Unchecked += new System.Windows.RoutedEventHandler(this.SyncCheck_Unchecked);
            SyncCheck.FocusVisualStyle = null;
            // A tile that covers an excluded device starts with its check box disabled.
            SyncCheck.IsEnabled = !IsSyncException();
            SyncCheck.SetValue(AutomationProperties.NameProperty, (""+device_string+ " sync"));

            main_canvas.Children.Add(SyncCheck);
        }

        /// <summary>
        /// Moves the tile's range down by Shift_Index_Number and writes the new start into the
        /// third Tag field. For example, Tag "S|D|5|3" with a shift of 2 becomes "S|D|3|3", and
        /// iStartIndex becomes 3.
        /// </summary>
        public void ModifyTag(int Shift_Index_Number)
        {
            string[] sSplit = ((string)stack_button.Tag).Split('|');

            iStartIndex = iStartIndex - Shift_Index_Number;
            sSplit[2] = iStartIndex.ToString();

            stack_button.Tag = sSplit[0] + "|" + sSplit[1] + "|" + sSplit[2] + "|" + sSplit[3];
        }

        /// <summary>
        /// True when any part whose Index lies in [iStartIndex, iStartIndex + iCount) has an
        /// excluded ShowName; with start 4 and count 2, indices 4 and 5 are checked.
        /// </summary>
        public bool IsSyncException()
        {
            return MainData.List_PartItem.Any(item =>
                        item.Index >= iStartIndex && item.Index < iStartIndex + iCount && SyncExceptionDevices.Contains(item.ShowName));
        }

        #region 設定Bottom
        private void SyncCheck_Checked(object sender, RoutedEventArgs e)
        {
            // IsChecked can still be set from code while the box is disabled, so the exclusion is
            // tested again here and the check is undone.
            if (IsSyncException())
            {
                SyncCheck.IsChecked = false;
                SyncCheck.IsEnabled = false;
                return;
            }

            MainData.main_window.Button_Apply.IsEnabled = true;

            bool another_one_is_checked = false;
            for (int i = 0; i < MainData.main_window.StackButtonArray.Length; i++)
            {
                if (MainData.main_window.StackButtonArray[i] == null)
                {
                    continue;
                }

                if (MainData.main_window.StackButtonArray[i].ButtonStyle == "Style_Button_Liberator")
                {
                    // Once a checked Liberator tile is found in array order, it and every later
                    // Liberator tile end up checked; earlier unchecked ones are left alone.
                    // Checking another box raises that box's own Checked handler, which runs this
                    // loop again.
                    if (MainData.main_window.StackButtonArray[i].SyncCheck.IsChecked == true || another_one_is_checked == true)
                    {
                        MainData.main_window.StackButtonArray[i].SyncCheck.IsChecked = true;
                        another_one_is_checked = true;
                    }
                }
                else if (MainData.main_window.StackButtonArray[i].ButtonStyle == "Style_Button_VGA")
                {
                    // Uses the first part whose ItemType contains "V0"; if there is none, the VGA
                    // tile is left alone.
                    int index = MainData.List_PartItem.FindIndex(x => x.ItemType.Contains("V0"));
                    if (index > -1)
                    {
                        if (MainData.main_window.GetDynamicLightStatus(MainData.List_PartItem[index].MainDevice) == true)
                        {
                            MainData.main_window.StackButtonArray[i].SyncCheck.IsChecked = false;
                        }
                    }


                }

            }
        }

        private void SyncCheck_Unchecked(object sender, RoutedEventArgs e)
        {
            bool another_one_is_checked = false;
            bool effect_non_sync = true;

            // Runs only while AllSync is checked and the main window's bAllSync_uncheck flag is
            // false; otherwise unchecking changes nothing else.
            if (MainData.main_window.AllSync.IsChecked == true && MainData.main_window.bAllSync_uncheck == false)
            {
                for (int i = 0; i < MainData.main_window.StackButtonArray.Length; i++)
                {
                    if (MainData.main_window.StackButtonArray[i] == null)
                    {
                        continue;
                    }

                    if (MainData.main_window.StackButtonArray[i].ButtonStyle == "Style_Button_Liberator")
                    {
                        // Mirrors the Checked logic: from the first unchecked Liberator tile on,
                        // every later Liberator tile is unchecked.
                        if (MainData.main_window.StackButtonArray[i].SyncCheck.IsChecked == false || effect_non_sync == false)
                        {
                            MainData.main_window.StackButtonArray[i].SyncCheck.IsChecked = false;
                            effect_non_sync = false;
                        }
                    }

                    // Read after any unchecking above, so a Liberator tile that was just cleared
                    // no longer counts.
                    if (MainData.main_window.StackButtonArray[i].SyncCheck.IsChecked == true)
                    {
                        another_one_is_checked = true;
                    }
                }

                // Apply stays enabled only while at least one tile still has sync checked.
                if (another_one_is_checked == false)
                {
                    MainData.main_window.Button_Apply.IsEnabled = false;
                }
                else
                {
                    MainData.main_window.Button_Apply.IsEnabled = true;
                }
            }
        }
        #endregion
    }
}
