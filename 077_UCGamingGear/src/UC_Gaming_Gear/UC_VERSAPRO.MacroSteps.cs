/*
 * Drives the macro editor inside the VERSAPRO control: opening the editor loads the macro chosen
 * in ComboBox_MacroSwitch from the device, and the line buttons reorder or delete its steps. The
 * steps live in the shared HookHandle.Mouse_myStringLists as flat groups of four strings (index
 * number, instruction, delay time, mouse HID code). After every edit,
 * HookHandle.Mouse_MacroAllStepList, which the ListView shows, is cleared and rebuilt from that
 * flat list. The two Apply buttons hand the device write to the worker methods ApplyMacro and
 * ApplyButton on background threads, aborting a run still in progress.
 */
using Newtonsoft.Json;
using RawInput_dll;
using System;
using System.Data.SqlTypes;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Xml.XPath;
using UserControl = System.Windows.Controls.UserControl;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSAPRO.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VERSAPRO : UserControl
    {
        /// <summary>
        /// Every UI change goes through Dispatcher.Invoke, so this method can run off the UI
        /// thread. The order matters: the editor is reset and bound first, then the macro is read
        /// from the device with GetMacro, and only after that does ShowMacro display it. The
        /// loading popup is hidden last.
        /// </summary>
        private void Macro_Editor_Click_Event()
        {
            // Only platform value 2 gets the white editor background; any other value keeps the
            // existing brush.
            if (DataCenter.PlatformInfo.UI_Platform == 2)
            {
                this.Dispatcher.Invoke(new Action(delegate
                {
                    Canvas_MacroSetting.Background = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFFFFF");
                }));
            }
            
            this.Dispatcher.Invoke(new Action(delegate
                {
                // Both shared lists are emptied before loading, so steps from the macro edited
                // before do not carry over into this one.
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();
                Macro_Apply.Visibility = Visibility.Visible;
                Button_Apply.Visibility = Visibility.Hidden;
                CheckBox_RenameMacro.Visibility = Visibility.Hidden;
                Button_Default.Visibility = Visibility.Hidden;
                Button_Clear.Visibility = Visibility.Visible;

                Canvas_MacroSetting.Visibility = Visibility.Visible;
                MacroSettingBorder.Visibility = Visibility.Visible;
                // The rename panel's current z-index is kept in the shared field Zindex_temp
                // before the panel is pushed to -1, behind the editor canvas.
                Zindex_temp = Panel.GetZIndex(StackPanel_Rename);
                Panel.SetZIndex(StackPanel_Rename, -1);
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
                RadioButton_RecordDelayTime.IsChecked = true;
                // The edit handlers below clear and refill this same list object instead of
                // assigning a new ItemsSource.
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            }));

            // Declared outside the delegate so the closure can set it; Invoke is synchronous, so
            // the value is ready at the next statement.
            byte index = 0;

            this.Dispatcher.Invoke(new Action(delegate
            {
                // The combo box is zero-based and macro numbers start at 1, so the first entry
                // loads macro 1. With nothing selected, SelectedIndex is -1 and the result is 0.
                index = (byte)(ComboBox_MacroSwitch.SelectedIndex + 1);
            }));

            CurrentMacroIndex = index;

            DataCenter._MainWindow.Device_Mouse_VERSAPROW.GetMacro(index);

            ShowMacro(index);

            this.Dispatcher.Invoke(new Action(delegate
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
            }));
        }

        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
          
        }

        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {           
            // Passing true for handledEventsToo lets MyMouseWheelH receive wheel events on sss
            // even after a child control has marked them handled.
            sss.AddHandler(ScrollViewer.MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }

        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Blocks the UI thread for 200 ms on every selection change, including the ones the
            // line buttons cause when they set SelectedIndex.
            Thread.Sleep(200);
        }

        /// <summary>
        /// Swaps the selected step with the one above it. Only slots +1 to +3 of each group are
        /// exchanged; slot 0, the index number, stays in place, so numbering keeps following
        /// position. Example: with row 2 selected, strings 5 to 7 swap with strings 9 to 11.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            int currentIndex = ListView_MacroSetting.SelectedIndex;
            // Row 0 cannot move up, and -1 (no selection) also falls through to the else branch.
            if (currentIndex >= 1)
            {
                //1-2
                HookHandle.MacroOneStep temp = new HookHandle.MacroOneStep(0);
                // The upper group's fields are saved in temp before they are overwritten. The
                // delay and HID code pass through int and byte parsing, so their strings come back
                // in normalized form.
                temp._delaytime = int.Parse(HookHandle.Mouse_myStringLists[((currentIndex - 1) * 4) + 2]);
                temp.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[((currentIndex - 1) * 4) + 3]);
                temp.instruction = HookHandle.Mouse_myStringLists[((currentIndex - 1) * 4) + 1];
                //1
                HookHandle.Mouse_myStringLists[((currentIndex - 1) * 4) + 2] = HookHandle.Mouse_myStringLists[(currentIndex * 4) + 2];
                HookHandle.Mouse_myStringLists[((currentIndex - 1) * 4) + 3] = HookHandle.Mouse_myStringLists[(currentIndex * 4) + 3];
                HookHandle.Mouse_myStringLists[((currentIndex - 1) * 4) + 1] = HookHandle.Mouse_myStringLists[(currentIndex * 4) + 1];
                //2
                HookHandle.Mouse_myStringLists[(currentIndex * 4) + 2] = temp._delaytime.ToString();
                HookHandle.Mouse_myStringLists[(currentIndex * 4) + 3] = temp.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[(currentIndex * 4) + 1] = temp.instruction;
                // Each button handler clears the displayed list and rebuilds it from the flat
                // strings.
                HookHandle.Mouse_MacroAllStepList.Clear();

                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep one = new HookHandle.MacroOneStep(0);
                    // Each item is added first and then filled in. ScrollIntoView is called for
                    // every item, so the view ends at the last one.
                    HookHandle.Mouse_MacroAllStepList.Add(one);
                    one._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    one.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    one.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    one.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);

                    ListView_MacroSetting.ScrollIntoView(one);
                }

                // The selection follows the moved step. UpdateLayout makes sure its container
                // exists before ContainerFromIndex is called; the null-conditional call skips
                // focus when no container exists.
                ListView_MacroSetting.SelectedIndex = currentIndex - 1;
                ListView_MacroSetting.UpdateLayout();
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else
            {
                // On the top row, nothing moves and the row only gets focus again.
                if (ListView_MacroSetting.SelectedIndex == 0)
                {
                    ((ListViewItem)ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0)).Focus();
                }

            }
        }

        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            int currentIndex = ListView_MacroSetting.SelectedIndex;
            // The last row cannot move down. Example: 5 steps make 20 strings, Count/4 - 1 is 4,
            // so only rows 0 to 3 pass this check.
            if ((currentIndex >= 0) && (currentIndex < ((HookHandle.Mouse_myStringLists.Count / 4) - 1)))
            {
                //1-2
                HookHandle.MacroOneStep temp = new HookHandle.MacroOneStep(0);
                temp._delaytime = int.Parse(HookHandle.Mouse_myStringLists[((currentIndex + 1) * 4) + 2]);
                temp.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[((currentIndex + 1) * 4) + 3]);
                temp.instruction = HookHandle.Mouse_myStringLists[((currentIndex + 1) * 4) + 1];
                //1
                HookHandle.Mouse_myStringLists[((currentIndex + 1) * 4) + 2] = HookHandle.Mouse_myStringLists[(currentIndex * 4) + 2];
                HookHandle.Mouse_myStringLists[((currentIndex + 1) * 4) + 3] = HookHandle.Mouse_myStringLists[(currentIndex * 4) + 3];
                HookHandle.Mouse_myStringLists[((currentIndex + 1) * 4) + 1] = HookHandle.Mouse_myStringLists[(currentIndex * 4) + 1];
                //2
                HookHandle.Mouse_myStringLists[(currentIndex * 4) + 2] = temp._delaytime.ToString();
                HookHandle.Mouse_myStringLists[(currentIndex * 4) + 3] = temp.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[(currentIndex * 4) + 1] = temp.instruction;
                HookHandle.Mouse_MacroAllStepList.Clear();

                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep one = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(one);
                    one._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    one.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    one.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    one.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);

                    ListView_MacroSetting.ScrollIntoView(one);
                }

                ListView_MacroSetting.SelectedIndex = currentIndex + 1;
                ListView_MacroSetting.UpdateLayout();
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else
            {
                // On the last row, nothing moves and the row only gets focus again.
                if ((ListView_MacroSetting.SelectedIndex >= 0) && (ListView_MacroSetting.SelectedIndex == (HookHandle.Mouse_MacroAllStepList.Count - 1)))
                {
                    ((ListViewItem)ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1)).Focus();
                }
            }
        }

        /// <summary>
        /// Deletes the selected step by moving every later group's fields up one group and then
        /// removing the last four strings.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            int currentIndex = ListView_MacroSetting.SelectedIndex;
            if (currentIndex >= 0)
            {
                HookHandle.Mouse_MacroAllStepList.Clear();
                // The original count is captured here because the RemoveAt calls below need the
                // positions from before any removal.
                int ii = HookHandle.Mouse_myStringLists.Count;
                int readIndex = 0;
                int stepsCopied = 0;
                // The loop covers all slots except the last; readIndex is the read position and skips
                // four extra entries once it reaches the deleted step.
                for (int i = 0; i < (HookHandle.Mouse_myStringLists.Count - 4); i += 4)
                {
                    if (i == (currentIndex * 4))
                    {
                        readIndex = readIndex + 4;
                    }

                    HookHandle.Mouse_myStringLists[i + 1] = HookHandle.Mouse_myStringLists[readIndex + 1];
                    HookHandle.Mouse_myStringLists[i + 2] = HookHandle.Mouse_myStringLists[readIndex + 2];
                    HookHandle.Mouse_myStringLists[i + 3] = HookHandle.Mouse_myStringLists[readIndex + 3];
                    readIndex = readIndex + 4;
                    stepsCopied++;
                }

                // Removing from the highest position down keeps the lower positions valid. With a
                // single step, the loop does not run and these calls empty the list.
                HookHandle.Mouse_myStringLists.RemoveAt(ii - 1);
                HookHandle.Mouse_myStringLists.RemoveAt(ii - 2);
                HookHandle.Mouse_myStringLists.RemoveAt(ii - 3);
                HookHandle.Mouse_myStringLists.RemoveAt(ii - 4);

                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep one = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(one);
                    one._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    one.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    one.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    one.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(one);
                }

                // The same row number is reselected, which now holds the step that followed the
                // deleted one.
                ListView_MacroSetting.SelectedIndex = currentIndex;
                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    ListView_MacroSetting.UpdateLayout();
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
                }
                else
                {
                    // When SelectedIndex reads -1 here, the last remaining row is selected
                    // instead. If the list is now empty, Count - 1 is -1 and no row gets focus.
                    if (ListView_MacroSetting.SelectedIndex == -1)
                    {
                        ListView_MacroSetting.SelectedIndex = HookHandle.Mouse_MacroAllStepList.Count - 1;
                        if (ListView_MacroSetting.SelectedIndex >= 0)
                        {
                            ListView_MacroSetting.UpdateLayout();
                            (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem)?.Focus();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The popup content and this button are disabled and the loading image is shown before the
        /// editor is left through Button_Back_Click, which is called directly with null sender and
        /// args. Nothing in this handler enables them again.
        /// </summary>
        private void Button_MacroApply_Click(object sender, RoutedEventArgs e)
        {
            Canvas_PopContent.IsEnabled = false;
            Macro_Apply.IsEnabled = false;
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            Button_Back_Click(null, null);


           
            // ApplyMacro runs on a new thread. A previous Thread_Macro that is still alive is
            // aborted first, so at most one thread started here is running at a time.
            if (Thread_Macro == null)
            {
                Thread_Macro = new Thread(ApplyMacro);
                Thread_Macro.Start();
            }
            else
            {
                if (Thread_Macro.IsAlive == true)
                {
                    Thread_Macro.Abort();
                }

                Thread_Macro = null;
                Thread_Macro = new Thread(ApplyMacro);
                Thread_Macro.Start();
            }
        }

        /// <summary>
        /// Follows the same thread pattern as the macro apply handler, using ApplyButton and
        /// Thread_Button. This handler does not disable Macro_Apply or leave the editor.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

            Canvas_PopContent.IsEnabled = false;
            if (Thread_Button == null)
            {
                Thread_Button = new Thread(ApplyButton);
                Thread_Button.Start();
            }
            else
            {
                if (Thread_Button.IsAlive == true)
                {
                    Thread_Button.Abort();
                }

                Thread_Button = new Thread(ApplyButton);
                Thread_Button.Start();
            }
        }
    }
}
