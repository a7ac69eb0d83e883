/*
 * Fills a combo box with the engine's memory presets, then passes the user's choice to the shared
 * DataCenter state. On load, each preset's name is decoded from UTF-8 bytes and the current engine
 * value is matched to pick the starting item. A disabled note item is added after the presets and
 * is selected when no preset matches. Later selections update the tooltip, the stored index and,
 * for real presets only, the value to be set.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System;
using System.Windows;
using System.Text;

namespace UC_User_Scenario
{
    /// <summary>
    /// UC_CC_ID_MemoryTryIt.xaml 的互動邏輯
    /// </summary>
    public partial class UC_CC_ID_MemoryTryIt : UserControl
    {
        private int BindingData_Index = 0;

        /// <summary>
        /// The index picks this control's entry in DataCenter.List_CC_BindingData, which becomes
        /// the DataContext and later receives the chosen index.
        /// </summary>
        public UC_CC_ID_MemoryTryIt(int _Target_BindingData_Index)
        {
            InitializeComponent();
            BindingData_Index = _Target_BindingData_Index;
            this.DataContext = DataCenter.List_CC_BindingData[BindingData_Index];
            RangeTip.ToolTip = "Memory Try It! can improve memory compatibility or performance by choosing optimized memory preset.";
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // With zero presets the combo box stays empty and disabled.
            if (DataCenter.SM_CC_Engine.MemoryTryItItemCounts > 0)
            {
                int CurrentSelectIndex = -1;

                for (int i = 0; i < DataCenter.SM_CC_Engine.MemoryTryItItemCounts; i++)
                {
                    ComboBoxItem _item = new ComboBoxItem();
                    // Only the first DisplayNameLenth bytes are decoded, so bytes after that
                    // length in the buffer are ignored.
                    _item.Content = Encoding.UTF8.GetString(DataCenter.SM_CC_Engine.MemoryTryItItem[i].DisplayName, 0, (int)DataCenter.SM_CC_Engine.MemoryTryItItem[i].DisplayNameLenth);
                    ComboBox_MemoryTryIt.Items.Add(_item);

                    // If two presets share the engine value, the later one wins because the loop
                    // keeps overwriting the index.
                    if (DataCenter.SM_CC_Engine.MemoryTryItValue == DataCenter.SM_CC_Engine.MemoryTryItItem[i].Value)
                    {
                        CurrentSelectIndex = i;
                    }
                }

                ComboBoxItem FakeItem = new ComboBoxItem();
                FakeItem.Content = "Memory spec exceeded.";
                FakeItem.IsEnabled = false;
                FakeItem.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(85, 94, 107));
                ComboBox_MemoryTryIt.Items.Add(FakeItem);

                // Example: three presets and no match put the note at index 3, so 3 is selected; a
                // match on preset 1 selects 1.
                if (CurrentSelectIndex < 0)
                {
                    ComboBox_MemoryTryIt.SelectedIndex = (ComboBox_MemoryTryIt.Items.Count - 1);
                }
                else
                {
                    ComboBox_MemoryTryIt.SelectedIndex = CurrentSelectIndex;
                }

                // Setting SelectedIndex can raise SelectionChanged, which stores the selected
                // index; this line runs afterwards, so a missing match leaves -1 here rather than
                // the note's index.
                DataCenter.CC_MemoryTryIt_Value_Index = CurrentSelectIndex;
                DataCenter.List_CC_BindingData[BindingData_Index].TargetData = DataCenter.CC_MemoryTryIt_Value_Index;
            }
            else
            {
                ComboBox_MemoryTryIt.IsEnabled = false;
                RangeTip.ToolTip = "The DRAM is not support Memory Try It!";
            }
        }

        private void ComboBox_MemoryTryIt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((System.Windows.Controls.ComboBox)sender).SelectedIndex > -1)
            {
                string controlContent = ((ComboBoxItem)((System.Windows.Controls.ComboBox)sender).Items[((System.Windows.Controls.ComboBox)sender).SelectedIndex]).Content.ToString();

                // The full text goes into a tooltip only when its measured width is wider than the
                // combo box, where it may be clipped.
                if (MeasureString((System.Windows.Controls.ComboBox)sender, controlContent).Width > System.Convert.ToDouble(ComboBox_MemoryTryIt.Width))
                {
                    ComboBox_MemoryTryIt.ToolTip = controlContent;
                }
                else
                {
                    ComboBox_MemoryTryIt.ToolTip = null;
                }


                DataCenter.CC_MemoryTryIt_Value_Index = ((System.Windows.Controls.ComboBox)sender).SelectedIndex;

                // The trailing note has no matching preset entry. Indexes from the preset count on
                // leave the engine value unchanged.
                if (((System.Windows.Controls.ComboBox)sender).SelectedIndex < DataCenter.SM_CC_Engine.MemoryTryItItemCounts)
                {
                    DataCenter.SM_CC_Engine_Set.MemoryTryItValue = DataCenter.SM_CC_Engine.MemoryTryItItem[((System.Windows.Controls.ComboBox)sender).SelectedIndex].Value;
                }
            }
        }

        private Size MeasureString(ComboBox _TextBlock, string xx)
        {
            // The text is measured with the combo box's own font family, style, weight, stretch
            // and size at one pixel per DIP; the brush does not affect the size.
            var formattedText = new FormattedText(
                xx,
                System.Globalization.CultureInfo.CurrentCulture,
                System.Windows.FlowDirection.LeftToRight,
                new System.Windows.Media.Typeface(_TextBlock.FontFamily, _TextBlock.FontStyle, _TextBlock.FontWeight, _TextBlock.FontStretch),
                _TextBlock.FontSize,
                System.Windows.Media.Brushes.Black,
                new NumberSubstitution(),
                1d);

            return new Size(formattedText.Width, formattedText.Height);
        }

    }
}
