using System;
using System.Linq;

namespace UC_Gaming_Gear {
    public partial class UC_VERSA5008K : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        private void UILoadDataFromProfile_DPI()
        {
            try
            {
                bFeedback = true;
                this.Textblock_DPI_1_ALL.Text = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPIData_Int[0].ToString();
                this.Textblock_DPI_2_ALL.Text = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPIData_Int[1].ToString();
                this.Textblock_DPI_3_ALL.Text = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPIData_Int[2].ToString();
                this.Textblock_DPI_4_ALL.Text = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPIData_Int[3].ToString();
                this.Textblock_DPI_5_ALL.Text = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPIData_Int[4].ToString();

                int dpivalue = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPIData_Int[DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPILevel_cur - 1] / 100;
                this.Slider_DPI_All_NEW.Value = (double)dpivalue;
                this.bFeedback = false;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : UILoadDataFromProfile_DPI" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        private void Button_Rename_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.IsEdit = true;

            this.Button_Rename.Style = (System.Windows.Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit_save");
            this.TextBox_Rename.Margin = new System.Windows.Thickness(-630.0, 0.0, 0.0, 0.0);
            this.Border_Disable.Visibility = System.Windows.Visibility.Visible;
            this.Border_Disable_RenameMacro.Visibility = System.Windows.Visibility.Visible;
            this.BottomLine.Visibility = System.Windows.Visibility.Visible;
            this.CheckBox_RenameMacro.IsEnabled = false;
            this.CheckBox_MacroRecord.IsEnabled = false;
            this.TextBox_Rename.Visibility = System.Windows.Visibility.Visible;
            this.TextBox_Rename.Focus();
        }

        private void Button_Rename_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            IsEdit = false;

            this.Button_Rename.Style = (System.Windows.Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit");
            this.Border_Disable.Visibility = System.Windows.Visibility.Collapsed;
            this.Border_Disable_RenameMacro.Visibility = System.Windows.Visibility.Collapsed;
            this.BottomLine.Visibility = System.Windows.Visibility.Collapsed;
            this.CheckBox_RenameMacro.IsEnabled = true;
            this.CheckBox_MacroRecord.IsEnabled = true;
            this.TextBox_Rename.Visibility = System.Windows.Visibility.Collapsed;

            if (string.IsNullOrEmpty(this.TextBox_Rename.Text) || string.IsNullOrWhiteSpace(this.TextBox_Rename.Text))
            {
                this.TextBox_Rename.Text = (this.TryFindResource("T_String_Profile_") as string) + " " + (this.ComboBox_Profile.SelectedIndex + 1).ToString();
            }

            int indexN = this.ComboBox_Profile.SelectedIndex;
            this.ComboBox_Profile.ItemsSource = null;
            if (this.TextBox_Rename.Text != (this.TryFindResource("T_String_Profile_") as string) + " " + (indexN + 1).ToString())
            {
                DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData.ProfileName[indexN] = this.TextBox_Rename.Text;
            }
            DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.ProfileName[indexN] = this.TextBox_Rename.Text;
            NameDataManagement.SaveNameData(DataCenter._MainWindow.MouseType.ToString(), DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData);
            this.ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.ProfileName;
            this.ComboBox_Profile.SelectedIndex = indexN;

            this.TextBox_Rename.Text = "";
            this.Border_Caret.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void TextBox_Rename_SelectionChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            ChangeCaretPos(sender as System.Windows.Controls.TextBox);
        }

        private void TextBox_Rename_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            this.GetTextBoxFocus = true;

            this.TextBox_Rename.Text = DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.ProfileName[this.ComboBox_Profile.SelectedIndex];
            this.TextBox_Rename.Select(0, this.TextBox_Rename.Text.Length);
        }

        private void TextBox_Rename_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Tab)
            {
                this.Button_Rename.IsChecked = false;
            }
        }

        private void TextBox_Rename_PreviewExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            if (e.Command == System.Windows.Input.ApplicationCommands.Paste || e.Command == System.Windows.Input.ApplicationCommands.Copy || e.Command == System.Windows.Input.ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        private void TextBox_Rename_PreviewMouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void TextBox_Rename_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            GetTextBoxFocus = false;

            if (this.TextBox_Rename.Visibility == System.Windows.Visibility.Visible) // 僅偵測是否正在編輯
            {
                if (this.IsEdit == false)
                {
                    this.Border_Caret.Visibility = System.Windows.Visibility.Collapsed;
                    this.TextBox_Rename.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        private void ChangeCaretPos(System.Windows.Controls.TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if (Double.IsInfinity(Rect_Caret.X) == false && Double.IsInfinity(Rect_Caret.Y) == false)
            {
                if (this.GetTextBoxFocus && this.Border_Caret.Visibility != System.Windows.Visibility.Visible)
                {
                    this.Border_Caret.Visibility = System.Windows.Visibility.Visible;
                }
                Point_Caret = TextBoxBuffer.TranslatePoint(new System.Windows.Point(0, 0), DataCenter._VERSA500_8K.Canvas_PopContent);
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new System.Windows.Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        private void CheckBox_RenameMacro_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            IsEdit = true;

            this.CheckBox_RenameMacro.Style = (System.Windows.Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit_save");
            this.VERSA5008K_Button_Macro_Editor.Visibility = System.Windows.Visibility.Collapsed;
            this.Border_Disable_Rename.Visibility = System.Windows.Visibility.Visible;
            this.BottomLine.Visibility = System.Windows.Visibility.Visible;
            this.Button_Rename.IsEnabled = false;
            this.CheckBox_MacroRecord.IsEnabled = false;
            this.TextBox_RenameMacro.Visibility = System.Windows.Visibility.Visible;
            this.TextBox_RenameMacro.Focus();
        }

        private void CheckBox_RenameMacro_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            IsEdit = false;

            this.CheckBox_RenameMacro.Style = (System.Windows.Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit");
            this.VERSA5008K_Button_Macro_Editor.Visibility = System.Windows.Visibility.Visible;
            this.Border_Disable_Rename.Visibility = System.Windows.Visibility.Collapsed;
            this.Border_Caret.Visibility = System.Windows.Visibility.Collapsed;
            this.BottomLine.Visibility = System.Windows.Visibility.Collapsed;
            this.Button_Rename.IsEnabled = true;
            this.CheckBox_MacroRecord.IsEnabled = true;
            this.Border_Caret.Visibility = System.Windows.Visibility.Collapsed;
            this.TextBox_RenameMacro.Visibility = System.Windows.Visibility.Collapsed;

            int indexAll = this.ComboBox_MacroSwitch.SelectedIndex;
            byte TempProfile = DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile;
            int divF, divB, divC;
            if (TempProfile == 0)
            {
                divF = 1;
                divB = 0;
                divC = 7;
            }
            else if (TempProfile == 1)
            {
                divF = 8;
                divB = 7;
                divC = 7;
            }
            else
            {
                divF = 15;
                divB = 14;
                divC = 7;
            }

            int indexN = divF + indexAll;
            int indexS = divB + indexAll;
            if (string.IsNullOrEmpty(this.TextBox_RenameMacro.Text) || string.IsNullOrWhiteSpace(this.TextBox_RenameMacro.Text))
            {
                this.TextBox_RenameMacro.Text = (this.TryFindResource("T_String_Macro_") as string) + " " + indexN.ToString();
            }

            this.ComboBox_MacroSwitch.Items.Clear();
            if (this.TextBox_RenameMacro.Text != (this.TryFindResource("T_String_Macro_") as string) + " " + indexN.ToString())
            {
                DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData.MacroName[indexS] = this.TextBox_RenameMacro.Text;
            }
            DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.MacroName[indexS] = this.TextBox_RenameMacro.Text;
            NameDataManagement.SaveNameData(DataCenter._MainWindow.MouseType.ToString(), DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData);

            for (int i = divB; i < (divB + divC); i++)
            {
                this.ComboBox_MacroSwitch.Items.Add(DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.MacroName[i]);
            }
            this.ComboBox_MacroSwitch.SelectedIndex = indexAll;

            this.TextBox_RenameMacro.Text = "";
            this.CheckBox_RenameMacro.IsChecked = false;
            this.UIButtonStringChange();
            this.Border_Caret.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void TextBox_RenameMacro_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            GetTextBoxFocus = false;

            this.CheckBox_RenameMacro.Style = (System.Windows.Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit");
            this.VERSA5008K_Button_Macro_Editor.Visibility = System.Windows.Visibility.Visible;
            this.Border_Disable_Rename.Visibility = System.Windows.Visibility.Collapsed;
            this.Border_Caret.Visibility = System.Windows.Visibility.Collapsed;
            this.BottomLine.Visibility = System.Windows.Visibility.Collapsed;
            this.Button_Rename.IsEnabled = true;
            this.CheckBox_MacroRecord.IsEnabled = true;
            this.Border_Caret.Visibility = System.Windows.Visibility.Collapsed;
            this.TextBox_RenameMacro.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void TextBox_RenameMacro_PreviewMouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void TextBox_RenameMacro_PreviewExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            if (e.Command == System.Windows.Input.ApplicationCommands.Paste || e.Command == System.Windows.Input.ApplicationCommands.Copy || e.Command == System.Windows.Input.ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        private void TextBox_RenameMacro_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Tab)
            {
                this.CheckBox_RenameMacro.IsChecked = false;
            }
        }

        private void TextBox_RenameMacro_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            GetTextBoxFocus = true;

            byte TempProfile = DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile;
            int divN;
            if (TempProfile == 0)
            {
                divN = 0;
            }
            else if (TempProfile == 1)
            {
                divN = 7;
            }
            else
            {
                divN = 14;
            }

            int indexS = divN + this.ComboBox_MacroSwitch.SelectedIndex;
            this.TextBox_RenameMacro.Text = DataCenter._MainWindow.Device_Mouse_VERSA5008K.DeviceNameData_Show.MacroName[indexS];
            this.TextBox_RenameMacro.Select(0, this.TextBox_RenameMacro.Text.Length);
        }

        private void TextBox_RenameMacro_SelectionChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            ChangeCaretPos(sender as System.Windows.Controls.TextBox);
        }

        private void RadioButton_ButtonSetting_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            byte TargetProfile = DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile;
            bool CheckL = false;
            this.Dispatcher.Invoke(delegate ()
            {
                if (this.ComboBox_Profile != null && this.ComboBox_Profile.SelectedIndex >= 0)
                {
                    TargetProfile = (byte)this.ComboBox_Profile.SelectedIndex;
                }
                CheckL = CheckButtonL(TargetProfile);
                return;
            });

            if (CheckL == true)
            {
                if (this.Canvas_MacroSetting.Visibility == System.Windows.Visibility.Visible)
                {
                    this.Button_Back_Click(null, null);
                    this.Canvas_MacroSetting.Visibility = System.Windows.Visibility.Collapsed;
                    this.CheckBox_MacroRecord.Visibility = System.Windows.Visibility.Collapsed;
                }
                byte[] array = new byte[8] { 208, 209, 210, 211, 212, 213, 215, 216 };
                for (int i = 0; i < 8; i++)
                {
                    if (radioButton == Dict_RadioToPath.ElementAt(i).Key)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA5008K.Temp_ButtonNumber = array[i];
                    }
                }

                radioButton_Checked = radioButton;
                path_Checked = path;
                Line_Check = Line;

                if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("30"), byte.Parse("126"), byte.Parse("87"), byte.Parse("197")));
                    path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("126"), byte.Parse("87"), byte.Parse("197")));
                    Line.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("126"), byte.Parse("87"), byte.Parse("197")));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("77"), byte.Parse("149"), byte.Parse("59"), byte.Parse("59")));
                    path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("149"), byte.Parse("59"), byte.Parse("59")));
                    Line.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("149"), byte.Parse("59"), byte.Parse("59")));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("77"), byte.Parse("238"), byte.Parse("153"), byte.Parse("26")));
                    path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("238"), byte.Parse("153"), byte.Parse("26")));
                    Line.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("238"), byte.Parse("153"), byte.Parse("26")));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                {
                    path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("77"), byte.Parse("232"), byte.Parse("81"), byte.Parse("151")));
                    path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("232"), byte.Parse("81"), byte.Parse("151")));
                    Line.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("232"), byte.Parse("81"), byte.Parse("151")));
                }
                else
                {
                    path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("77"), byte.Parse("235"), byte.Parse("44"), byte.Parse("67")));
                    path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("255"), byte.Parse("235"), byte.Parse("44"), byte.Parse("67")));
                    Line.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("235"), byte.Parse("44"), byte.Parse("67")));
                }

                DataCenter._MainWindow.Device_Mouse_VERSA5008K.ButtonNumber = DataCenter._MainWindow.Device_Mouse_VERSA5008K.Temp_ButtonNumber;
                this.UILoadDataFromProfile_Button(DataCenter._MainWindow.Device_Mouse_VERSA5008K.ButtonNumber);
            }
            else
            {
                if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("30"), byte.Parse("126"), byte.Parse("87"), byte.Parse("197")));
                    path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("126"), byte.Parse("87"), byte.Parse("197")));
                    Line.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("126"), byte.Parse("87"), byte.Parse("197")));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("77"), byte.Parse("149"), byte.Parse("59"), byte.Parse("59")));
                    path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("149"), byte.Parse("59"), byte.Parse("59")));
                    Line.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("149"), byte.Parse("59"), byte.Parse("59")));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("77"), byte.Parse("238"), byte.Parse("153"), byte.Parse("26")));
                    path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("238"), byte.Parse("153"), byte.Parse("26")));
                    Line.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("238"), byte.Parse("153"), byte.Parse("26")));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                {
                    path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("77"), byte.Parse("232"), byte.Parse("81"), byte.Parse("151")));
                    path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("232"), byte.Parse("81"), byte.Parse("151")));
                    Line.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("232"), byte.Parse("81"), byte.Parse("151")));
                }
                else
                {
                    path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("77"), byte.Parse("235"), byte.Parse("44"), byte.Parse("67")));
                    path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("255"), byte.Parse("235"), byte.Parse("44"), byte.Parse("67")));
                    Line.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("235"), byte.Parse("44"), byte.Parse("67")));
                }

                DataCenter._MainWindow.Device_Mouse_VERSA5008K.Temp_ButtonNumber = DataCenter._MainWindow.Device_Mouse_VERSA5008K.ButtonNumber;
            }
        }

        private void RadioButton_ButtonSetting_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            path_Checked.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("0"), byte.Parse("255"), byte.Parse("255"), byte.Parse("255")));
            path_Checked.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("0"), byte.Parse("255"), byte.Parse("255"), byte.Parse("255")));
            Line_Check.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("85"), byte.Parse("94"), byte.Parse("107")));
        }

        private void RadioButton_ButtonSetting_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            radioButton = sender as System.Windows.Controls.RadioButton;
            path = Dict_RadioToPath[radioButton];
            Line = Dict_RadioToLine[radioButton];

            if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
            {
                path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("30"), byte.Parse("126"), byte.Parse("87"), byte.Parse("197")));
                path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("126"), byte.Parse("87"), byte.Parse("197")));
                Line.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("126"), byte.Parse("87"), byte.Parse("197")));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 10)
            {
                path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("77"), byte.Parse("149"), byte.Parse("59"), byte.Parse("59")));
                path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("149"), byte.Parse("59"), byte.Parse("59")));
                Line.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("149"), byte.Parse("59"), byte.Parse("59")));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 11)
            {
                path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("77"), byte.Parse("238"), byte.Parse("153"), byte.Parse("26")));
                path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("238"), byte.Parse("153"), byte.Parse("26")));
                Line.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("238"), byte.Parse("153"), byte.Parse("26")));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 12)
            {
                path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("77"), byte.Parse("232"), byte.Parse("81"), byte.Parse("151")));
                path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("232"), byte.Parse("81"), byte.Parse("151")));
                Line.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("232"), byte.Parse("81"), byte.Parse("151")));
            }
            else
            {
                path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("77"), byte.Parse("235"), byte.Parse("44"), byte.Parse("67")));
                path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("255"), byte.Parse("235"), byte.Parse("44"), byte.Parse("67")));
                Line.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("235"), byte.Parse("44"), byte.Parse("67")));
            }
        }

        private void RadioButton_ButtonSetting_MouseEnter_Path(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.path = sender as System.Windows.Shapes.Path;
            foreach (System.Windows.Controls.RadioButton rd in Dict_RadioToPath.Keys)
            {
                if (Dict_RadioToPath[rd] == this.path)
                {
                    this.radioButton = rd;
                    this.Line = Dict_RadioToLine[rd];
                }
            }

            if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
            {
                path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("30"), byte.Parse("126"), byte.Parse("87"), byte.Parse("197")));
                path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("126"), byte.Parse("87"), byte.Parse("197")));
                Line.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("126"), byte.Parse("87"), byte.Parse("197")));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 10)
            {
                path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("77"), byte.Parse("149"), byte.Parse("59"), byte.Parse("59")));
                path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("149"), byte.Parse("59"), byte.Parse("59")));
                Line.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("149"), byte.Parse("59"), byte.Parse("59")));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 11)
            {
                path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("77"), byte.Parse("238"), byte.Parse("153"), byte.Parse("26")));
                path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("238"), byte.Parse("153"), byte.Parse("26")));
                Line.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("238"), byte.Parse("153"), byte.Parse("26")));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 12)
            {
                path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("77"), byte.Parse("232"), byte.Parse("81"), byte.Parse("151")));
                path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("232"), byte.Parse("81"), byte.Parse("151")));
                Line.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("232"), byte.Parse("81"), byte.Parse("151")));
            }
            else
            {
                path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("77"), byte.Parse("235"), byte.Parse("44"), byte.Parse("67")));
                path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("255"), byte.Parse("235"), byte.Parse("44"), byte.Parse("67")));
                Line.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("235"), byte.Parse("44"), byte.Parse("67")));
            }
        }

        private void RadioButton_ButtonSetting_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (radioButton.IsChecked == false)
            {
                path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("0"), byte.Parse("255"), byte.Parse("255"), byte.Parse("255")));
                path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.Parse("0"), byte.Parse("255"), byte.Parse("255"), byte.Parse("255")));
                Line.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.Parse("85"), byte.Parse("94"), byte.Parse("107")));
            }
            this.radioButton = RadioButton_ButtonSetting1;
            path = Dict_RadioToPath[radioButton];
            Line = Dict_RadioToLine[radioButton];
        }
    }
}
