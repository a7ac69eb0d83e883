using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Shapes;
using static UC_Liberator.DataCenter;
using static UC_Liberator.FolderFileData;

namespace UC_Liberator
{
    /// <summary>
    /// MainUI.xaml 的互動邏輯
    /// </summary>
    public partial class MainUI : UserControl
    {
        #region Mouse & Button        
        /// <summary>
        /// Mid 按鈕游標進入事件。
        /// 根據平台類型，設置中按鈕的多邊形和路徑的填充顏色和筆畫顏色。
        /// </summary>
        /// <param name="sender">觸發事件的對象。</param>
        /// <param name="e">包含事件數據的 MouseEventArgs。</param>
        private void Mid_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            // Any failure while assigning brushes is logged through EX_Log under the handler's
            // name, so the hover color is skipped instead of the exception reaching the UI thread.
            try
            {
                // Each case uses one RGB base color three ways: polygon fill at alpha 0x4D (77 of
                // 255, about 30% opaque), polygon stroke fully opaque, and path fill opaque.
                switch (PlatformInfo.UI_Platform)
                {
                    case 7:
                        MidButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xAB, 0x1E, 0x00));
                        MidButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0xAB, 0x1E, 0x00));
                        // Opacity is forced to 1 here, but neither the leave handler nor the
                        // unchecked handler resets it, so the polygon stays at full opacity after
                        // the first hover.
                        MidButton_Polygon.Opacity = 1;
                        MidButton_Path.Fill = new SolidColorBrush(Color.FromRgb(0xAB, 0x1E, 0x00));
                        break;
                    case 10:
                        MidButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0x95, 0x3B, 0x3B));
                        MidButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0x95, 0x3B, 0x3B));
                        MidButton_Polygon.Opacity = 1;
                        MidButton_Path.Fill = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                        break;
                    case 11:
                        MidButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xEE, 0x99, 0x1A));
                        MidButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0xEE, 0x99, 0x1A));
                        MidButton_Polygon.Opacity = 1;
                        MidButton_Path.Fill = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                        break;
                    case 12:
                        MidButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xE8, 0x51, 0x97));
                        MidButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0xE8, 0x51, 0x97));
                        MidButton_Polygon.Opacity = 1;
                        MidButton_Path.Fill = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                        break;
                    // Any UI_Platform value other than 7, 10, 11 or 12 lands here, including
                    // values with no dedicated palette.
                    default:
                        MidButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xEB, 0x2C, 0x43));
                        MidButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0xEB, 0x2C, 0x43));
                        MidButton_Polygon.Opacity = 1;
                        MidButton_Path.Fill = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                        break;
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("Mid_Button_MouseEnter", ex);
            }

        }
        /// <summary>
        /// Mid 按鈕游標離開事件。
        /// 繪製未選則的視覺樣式
        /// </summary>
        /// <param name="sender">觸發事件的對象。</param>
        /// <param name="e">包含事件數據的 MouseEventArgs。</param>
        private void Mid_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                // IsChecked is a nullable bool, and comparing it with false skips both true and
                // null. A checked button therefore keeps its platform highlight after the cursor
                // leaves; only an unchecked one returns to neutral.
                if (Mid_Button.IsChecked == false)
                {
                    // These neutral values must match those in Mid_Button_Unchecked, or the idle
                    // look would differ depending on whether the button was unchecked or only
                    // hovered.
                    MidButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0x55, 0x5E, 0x6B));
                    MidButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0x55, 0x5E, 0x6B));
                    MidButton_Path.Fill = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("Mid_Button_MouseLeave", ex);
            }
        }
        /// <summary>
        /// Mid 按鈕點擊事件
        /// 輸出 log 並呼叫 MidButton_Edit_Click
        /// </summary>
        /// <param name="sender">觸發事件的對象。</param>
        /// <param name="e">包含事件數據的 RoutedEventArgs。</param>
        private void Mid_Button_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The user action is logged first, so the click is recorded before the editor is
                // loaded.
                EX_Log.PrintUserAction($"Middle Button Click !");
                // Checking the toggle opens the macro editor for the middle button. Sender and
                // args are passed through but MidButton_Edit_Click does not read them.
                MidButton_Edit_Click(sender, e);
            }
            catch (Exception ex)
            {
                EX_Log.Print("Mid_Button_Checked", ex);
            }
        }
        /// <summary>
        /// Mid 按鈕取消選取事件
        /// 繪製選取解除後的視覺樣式，並且隱藏 Edit 按鈕
        /// </summary>
        /// <param name="sender">觸發事件的對象。</param>
        /// <param name="e">包含事件數據的 RoutedEventArgs。</param>
        private void Mid_Button_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unchecking always restores the neutral colors, even while the cursor is still
                // over the button, because mouse leave only does so when the button is unchecked.
                MidButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0x55, 0x5E, 0x6B));
                MidButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0x55, 0x5E, 0x6B));
                MidButton_Path.Fill = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                // Only the MidButton_Edit control is hidden; Pop_Macro_Edit_Canvas, opened by the
                // checked handler, keeps its visibility.
                MidButton_Edit.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                EX_Log.Print("Mid_Button_Unchecked", ex);
            }
        }
        /// <summary>
        /// Right 按鈕游標進入事件。
        /// 根據平台類型，設置右按鈕的多邊形和路徑的填充顏色和筆畫顏色。
        /// </summary>
        /// <param name="sender">觸發事件的對象。</param>
        /// <param name="e">包含事件數據的 MouseEventArgs。</param>
        private void Right_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // Same palette table as Mid_Button_MouseEnter, applied to the right button's
                // shapes; the two switches must change together to keep the buttons consistent.
                switch (PlatformInfo.UI_Platform)
                {
                    case 7:
                        RightButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xAB, 0x1E, 0x00));
                        RightButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0xAB, 0x1E, 0x00));
                        RightButton_Polygon.Opacity = 1;
                        RightButton_Path.Fill = new SolidColorBrush(Color.FromRgb(0xAB, 0x1E, 0x00));
                        break;
                    case 10:
                        RightButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0x95, 0x3B, 0x3B));
                        RightButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0x95, 0x3B, 0x3B));
                        RightButton_Polygon.Opacity = 1;
                        RightButton_Path.Fill = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                        break;
                    case 11:
                        RightButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xEE, 0x99, 0x1A));
                        RightButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0xEE, 0x99, 0x1A));
                        RightButton_Polygon.Opacity = 1;
                        RightButton_Path.Fill = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                        break;
                    case 12:
                        RightButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xE8, 0x51, 0x97));
                        RightButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0xE8, 0x51, 0x97));
                        RightButton_Polygon.Opacity = 1;
                        RightButton_Path.Fill = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                        break;
                    default:
                        RightButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xEB, 0x2C, 0x43));
                        RightButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0xEB, 0x2C, 0x43));
                        RightButton_Polygon.Opacity = 1;
                        RightButton_Path.Fill = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                        break;
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("Right_Button_MouseEnter", ex);
            }
        }
        /// <summary>
        /// Right 按鈕游標離開事件。
        /// 繪製未選則的視覺樣式
        /// </summary>
        /// <param name="sender">觸發事件的對象。</param>
        /// <param name="e">包含事件數據的 MouseEventArgs。</param>
        private void Right_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                // Same nullable check as the middle button: only an explicitly unchecked right
                // button drops back to neutral when the cursor leaves.
                if (Right_Button.IsChecked == false)
                {
                    RightButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0x55, 0x5E, 0x6B));
                    RightButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0x55, 0x5E, 0x6B));
                    RightButton_Path.Fill = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("Right_Button_MouseLeave", ex);
            }
        }
        /// <summary>
        /// Right 按鈕點擊事件
        /// 輸出 log 並呼叫 RightButton_Edit_Click
        /// </summary>
        /// <param name="sender">觸發事件的對象。</param>
        /// <param name="e">包含事件數據的 RoutedEventArgs。</param>
        private void Right_Button_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                EX_Log.PrintUserAction($"Right Button Click !");
                // Checking the right toggle opens the macro editor for the right button; that
                // handler sets currentEditbutton to 3.
                RightButton_Edit_Click(sender, e);
            }
            catch (Exception ex)
            {
                EX_Log.Print("Right_Button_Checked", ex);
            }
        }
        /// <summary>
        /// Right 按鈕取消選取事件
        /// 繪製選取解除後的視覺樣式，並且隱藏 Edit 按鈕
        /// </summary>
        /// <param name="sender">觸發事件的對象。</param>
        /// <param name="e">包含事件數據的 RoutedEventArgs。</param>
        private void Right_Button_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same neutral colors as the leave handler, applied unconditionally when the
                // toggle turns off.
                RightButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0x55, 0x5E, 0x6B));
                RightButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0x55, 0x5E, 0x6B));
                RightButton_Path.Fill = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                RightButton_Edit.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                EX_Log.Print("Right_Button_Unchecked", ex);
            }
        }
        #endregion
        #region Pop_Macro_Edit

        /// <summary>
        /// Left 按鈕的 Edit 事件
        /// </summary>
        /// <param name="sender">觸發事件的對象。</param>
        /// <param name="e">包含事件數據的 RoutedEventArgs。</param>
        private void LeftButton_Edit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The label first gets the localized resource string, and `as string` gives null
                // rather than throwing if the resource is missing. When a profile is loaded, the
                // profile's button name later replaces it, so this text only remains when
                // CurrentProfile is null.
                Pop_Macro_Edit_ButtonName_Textblock.Text = TryFindResource("T_Liberator_LButton") as string;
                // currentEditbutton tells which button's macro is open: 1 here, 2 for middle, 3
                // for right. Any code reading it has to use the same numbering.
                currentEditbutton = 1;
                if (CurrentProfile != null)
                {
                    // The profile's macro is copied into a new ObservableCollection, so grid edits
                    // change the temporary list and not LeftButtonMacro. For a null or empty
                    // macro, the existing temporary list is cleared in place and its instance is
                    // kept.
                    if (CurrentProfile.LeftButtonMacro != null && CurrentProfile.LeftButtonMacro.Count > 0)
                        MacroItemTemp_List = new ObservableCollection<Liberator_MacroItem>(CurrentProfile.LeftButtonMacro);
                    else
                        MacroItemTemp_List.Clear();

                    // ItemsSource must be nulled before Items.Clear(), because WPF throws
                    // InvalidOperationException when Items is modified while ItemsSource is in
                    // use. Rebinding afterwards makes the grid show the newly assigned
                    // MacroItemTemp_List.
                    Macro_Data_easymode.ItemsSource = null;
                    Macro_Data_easymode.Items.Clear();
                    Macro_Data_easymode.ItemsSource = MacroItemTemp_List;
                    // Easy and expert grids bind the same collection instance, so a change made in
                    // one mode also appears in the other.
                    Macro_Data_expertmode.ItemsSource = null;
                    Macro_Data_expertmode.Items.Clear();
                    Macro_Data_expertmode.ItemsSource = MacroItemTemp_List;
                    // Row 0 is selected only when rows exist; an empty macro leaves both grids
                    // with no selection.
                    if (Macro_Data_easymode.Items.Count > 0)
                    {
                        Macro_Data_easymode.SelectedIndex = 0;
                    }
                    if (Macro_Data_expertmode.Items.Count > 0)
                    {
                        Macro_Data_expertmode.SelectedIndex = 0;
                    }
                    //設定 Icon 及 Icon 背景顏色
                    if (CurrentProfile.LeftButtonIcon != null && !string.IsNullOrEmpty(CurrentProfile.LeftButtonIcon.path) && !string.IsNullOrWhiteSpace(CurrentProfile.LeftButtonIcon.path))
                    {
                        // The branch needs a non-null icon whose path is not empty or whitespace.
                        // CurrentChooseIcon is only updated here; when the button has no icon, the
                        // preview is cleared but CurrentChooseIcon keeps its earlier value.
                        Pop_Macro_Edit_Icon.Source = GetIconBitMap(CurrentProfile.LeftButtonIcon.path);
                        CurrentChooseIcon = CurrentProfile.LeftButtonIcon;
                    }
                    else
                    {
                        Pop_Macro_Edit_Icon.Source = null;
                    }
                    // Macro name and button label both show LeftButtonName, replacing the resource
                    // label set at the top.
                    Pop_Macro_Edit_MacroName_Textblock.Text = CurrentProfile.LeftButtonName;
                    Pop_Macro_Edit_ButtonName_Textblock.Text = CurrentProfile.LeftButtonName;
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("LeftButton_Edit_Click", ex);
            }
            // These two lines are outside the try, so the icon background is reset and the popup
            // is shown even when CurrentProfile is null or loading failed. A missing resource
            // yields null and leaves the border without a background.
            Pop_Macro_Edit_IconBorder.Background = (SolidColorBrush)TryFindResource("Liberator_Color_PopMacroEdit_Icon_BG");
            Pop_Macro_Edit_Canvas.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Right 按鈕的 Edit 事件
        /// </summary>
        /// <param name="sender">觸發事件的對象。</param>
        /// <param name="e">包含事件數據的 RoutedEventArgs。</param>
        private void RightButton_Edit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Pop_Macro_Edit_ButtonName_Textblock.Text = TryFindResource("T_Liberator_RButton") as string;
                // 3 identifies the right button for currentEditbutton.
                currentEditbutton = 3;

                if (CurrentProfile != null)
                {
                    // Same copy-or-clear rule as the left button, sourced from RightButtonMacro.
                    if (CurrentProfile.RightButtonMacro != null && CurrentProfile.RightButtonMacro.Count > 0)
                        MacroItemTemp_List = new ObservableCollection<Liberator_MacroItem>(CurrentProfile.RightButtonMacro);
                    else
                        MacroItemTemp_List.Clear();

                    // Null first, then clear, then rebind, for the same WPF reason as in
                    // LeftButton_Edit_Click.
                    Macro_Data_easymode.ItemsSource = null;
                    Macro_Data_easymode.Items.Clear();
                    Macro_Data_easymode.ItemsSource = MacroItemTemp_List;
                    Macro_Data_expertmode.ItemsSource = null;
                    Macro_Data_expertmode.Items.Clear();
                    Macro_Data_expertmode.ItemsSource = MacroItemTemp_List;
                    if (Macro_Data_easymode.Items.Count > 0)
                    {
                        Macro_Data_easymode.SelectedIndex = 0;
                    }
                    if (Macro_Data_expertmode.Items.Count > 0)
                    {
                        Macro_Data_expertmode.SelectedIndex = 0;
                    }

                    //設定 Icon 及 Icon 背景顏色
                    if (CurrentProfile.RightButtonIcon != null && !string.IsNullOrEmpty(CurrentProfile.RightButtonIcon.path) && !string.IsNullOrWhiteSpace(CurrentProfile.RightButtonIcon.path))
                    {
                        Pop_Macro_Edit_Icon.Source = GetIconBitMap(CurrentProfile.RightButtonIcon.path);
                        // As with the left button, a button without an icon path leaves
                        // CurrentChooseIcon unchanged.
                        CurrentChooseIcon = CurrentProfile.RightButtonIcon;
                    }
                    else
                    {
                        Pop_Macro_Edit_Icon.Source = null;
                    }

                    Pop_Macro_Edit_MacroName_Textblock.Text = CurrentProfile.RightButtonName;
                    // RightButtonName overwrites the T_Liberator_RButton label whenever a profile
                    // is present.
                    Pop_Macro_Edit_ButtonName_Textblock.Text = CurrentProfile.RightButtonName;
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("RightButton_Edit_Click", ex);
            }
            // Runs whether or not the try succeeded, so checking the right toggle always ends with
            // the popup visible.
            Pop_Macro_Edit_IconBorder.Background = (SolidColorBrush)TryFindResource("Liberator_Color_PopMacroEdit_Icon_BG");
            Pop_Macro_Edit_Canvas.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Mid 按鈕的 Edit 事件
        /// </summary>
        /// <param name="sender">觸發事件的對象。</param>
        /// <param name="e">包含事件數據的 RoutedEventArgs。</param>
        private void MidButton_Edit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Pop_Macro_Edit_ButtonName_Textblock.Text = TryFindResource("T_Liberator_MButton") as string;
                // 2 identifies the middle button for currentEditbutton.
                currentEditbutton = 2;
                if (CurrentProfile != null)
                {
                    // Same copy-or-clear rule, sourced from MiddleButtonMacro; grid edits stay in
                    // the temporary list.
                    if (CurrentProfile.MiddleButtonMacro != null && CurrentProfile.MiddleButtonMacro.Count > 0)
                        MacroItemTemp_List = new ObservableCollection<Liberator_MacroItem>(CurrentProfile.MiddleButtonMacro);
                    else
                        MacroItemTemp_List.Clear();

                    Macro_Data_easymode.ItemsSource = null;
                    Macro_Data_easymode.Items.Clear();
                    Macro_Data_easymode.ItemsSource = MacroItemTemp_List;
                    Macro_Data_expertmode.ItemsSource = null;
                    Macro_Data_expertmode.Items.Clear();
                    Macro_Data_expertmode.ItemsSource = MacroItemTemp_List;
                    if (Macro_Data_easymode.Items.Count > 0)
                    {
                        Macro_Data_easymode.SelectedIndex = 0;
                    }
                    if (Macro_Data_expertmode.Items.Count > 0)
                    {
                        Macro_Data_expertmode.SelectedIndex = 0;
                    }

                    //設定 Icon 及 Icon 背景顏色
                    if (CurrentProfile.MiddleButtonIcon != null && !string.IsNullOrEmpty(CurrentProfile.MiddleButtonIcon.path) && !string.IsNullOrWhiteSpace(CurrentProfile.MiddleButtonIcon.path))
                    {
                        Pop_Macro_Edit_Icon.Source = GetIconBitMap(CurrentProfile.MiddleButtonIcon.path);
                        CurrentChooseIcon = CurrentProfile.MiddleButtonIcon;
                    }
                    else
                    {
                        Pop_Macro_Edit_Icon.Source = null;
                    }
                    Pop_Macro_Edit_MacroName_Textblock.Text = CurrentProfile.MiddleButtonName;
                    // MiddleButtonName overwrites the T_Liberator_MButton label whenever a profile
                    // is present.
                    Pop_Macro_Edit_ButtonName_Textblock.Text = CurrentProfile.MiddleButtonName;
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("MidButton_Edit_Click", ex);
            }
            // Outside the try, so the popup opens even if loading the middle button's data threw.
            Pop_Macro_Edit_IconBorder.Background = (SolidColorBrush)TryFindResource("Liberator_Color_PopMacroEdit_Icon_BG");
            Pop_Macro_Edit_Canvas.Visibility = Visibility.Visible;
        }
        #endregion

        /// <summary>
        /// Each assignment raises PropertyChanged with the property's own name so bindings refresh.
        /// There is no equality check, so setting the same value notifies again.
        /// </summary>
        public string NewFolderName
        {
            get { return _newFolderName; }
            set
            {
                _newFolderName = value;
                OnPropertyChanged(nameof(NewFolderName));
            }
        }

        /// <summary>
        /// Holds the full path of the executable linked to the folder being created, imported or
        /// edited; an empty string means no app is linked. Every assignment notifies.
        /// </summary>
        public string LinkAppString
        {
            get { return _linkAppString; }
            set
            {
                _linkAppString = value;
                OnPropertyChanged(nameof(LinkAppString));
            }
        }

        /// <summary>
        /// Raised by NewFolderName and LinkAppString, with this control as the sender.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            // The null-conditional invoke does nothing when no handler is attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 取消創建
        /// </summary>
        /// <param name="sender">觸發事件的對象。</param>
        /// <param name="e">包含事件數據的 RoutedEventArgs。</param>
        private void AddNewFolder_CancelButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Hides the create panel and resets the shared link state. The import and edit
                // panels show the same link and icon, so they are cleared too and a cancelled
                // choice does not reappear there.
                AddNewFolder_Canvas.Visibility = Visibility.Hidden;
                // Cleared through the properties rather than the backing fields, so bound controls
                // update.
                NewFolderName = "";
                LinkAppString = "";
                AddNewFolder_AppIcon.Source = null;
                ImportFolder_AppIcon.Source = null;
                EditFolder_AppIcon.Source = null;
                LinkPath_Textblock.Text = "";
                ImportFolder_LinkPath_Textblock.Text = "";
                EditFolder_LinkPath_Textblock.Text = "";
            }
            catch (Exception ex)
            {
                EX_Log.Print("AddNewFolder_CancelButton_Click", ex);
            }
        }

        /// <summary>
        /// 移除 App 按鈕的點擊事件
        /// </summary>
        /// <param name="sender">觸發事件的對象。</param>
        /// <param name="e">包含事件數據的 RoutedEventArgs。</param>
        private void RemoveApp_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unlinks the app without closing any panel. NewFolderName is kept, while the link
                // string, all three icons and all three path text blocks are emptied.
                LinkAppString = "";
                AddNewFolder_AppIcon.Source = null;
                ImportFolder_AppIcon.Source = null;
                EditFolder_AppIcon.Source = null;
                LinkPath_Textblock.Text = "";
                ImportFolder_LinkPath_Textblock.Text = "";
                EditFolder_LinkPath_Textblock.Text = "";
            }
            catch (Exception ex)
            {
                EX_Log.Print("RemoveApp_Button_Click", ex);
            }
        }
        /// <summary>
        /// 選擇 App 按鈕的點擊事件
        /// </summary>
        /// <param name="sender">觸發事件的對象。</param>
        /// <param name="e">包含事件數據的 RoutedEventArgs。</param>
        private void SelectApp_Button_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                // The dialog opens at the root of drive C, lists executables first with an
                // all-files fallback, and allows a single file.
                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
                openFileDialog.InitialDirectory = "c:\\";
                openFileDialog.Filter = "EXE files (*.exe)|*.exe|All files (*.*)|*.*";
                openFileDialog.Multiselect = false;
                // ShowDialog returns bool?, and comparing with true treats cancel and null alike,
                // so closing the dialog changes nothing.
                if (openFileDialog.ShowDialog() == true)
                {
                    string filePath = openFileDialog.FileName;
                    if (File.Exists(filePath))
                    {
                        // CheckAppExists returns true when the path is free, meaning no folder
                        // links it yet; only then is the path stored and displayed.
                        if (CheckAppExists(filePath))
                        {
                            // The path goes to the property and to all three panel text blocks, so
                            // the add, import and edit views show the same link.
                            LinkAppString = filePath;
                            LinkPath_Textblock.Text = LinkAppString;
                            ImportFolder_LinkPath_Textblock.Text = LinkAppString;
                            EditFolder_LinkPath_Textblock.Text = LinkAppString;

                            // If no icon can be extracted or converted, the link is still set but
                            // the three icon images keep their previous content.
                            System.Drawing.Icon icon = IconExtractor.GetIconFromFilePath(LinkAppString);
                            if (icon != null)
                            {
                                ImageSource imageSource = IconExtractor.ConvertIconToImageSource(icon);
                                if (imageSource != null)
                                {
                                    AddNewFolder_AppIcon.Source = imageSource;
                                    ImportFolder_AppIcon.Source = imageSource;
                                    EditFolder_AppIcon.Source = imageSource;
                                }
                            }
                        }
                        else
                        {
                            // The path is already linked by another folder. A warning from
                            // T_Liberator_AlreadyLinkFolder is shown on the shared warning canvas
                            // and the current link is left unchanged.
                            Warning_MessageBoc_Textblock.Text = (string)TryFindResource("T_Liberator_AlreadyLinkFolder");
                            WarningMessage_Canvas.Visibility = Visibility.Visible;
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                EX_Log.Print("SelectApp_Button_Click", ex);
            }
        }
        /// <summary>
        /// 確認選擇的 App 是否已經連接過，每個 Folder 連接的 App 須不同
        /// </summary>
        /// <param name="Path">App 的路徑。</param>
        /// <returns>true / false</returns>
        private bool CheckAppExists(string Path)
        {
            try
            {
                // Linear scan of Liberator_Folder_List_D1; an empty list makes every path free.
                // The check uses exact ordinal string equality, so paths that differ only in
                // letter case count as different.
                foreach (Liberator_Folder folder in Liberator_Folder_List_D1)
                {
                    // The first folder whose FolderLink equals the path ends the search with
                    // false.
                    if (folder.FolderLink == Path)
                        return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // On any exception the path is reported as not free, so SelectApp_Button_Click
                // shows the warning instead of linking.
                EX_Log.Print("CheckAppExists", ex);
                return false;
            }
        }

        /// <summary>
        /// 匯入按鈕的點擊事件
        /// </summary>
        /// <param name="sender">觸發事件的對象。</param>
        /// <param name="e">包含事件數據的 RoutedEventArgs。</param>
        private void ImportFolder_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Offers .liberator and .json files first, then all files, with a single
                // selection.
                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
                openFileDialog.InitialDirectory = "c:\\";
                openFileDialog.Filter = "Liberator files (*.liberator)|*.liberator|Json files (*.json)|*.json|All files (*.*)|*.*";
                openFileDialog.Multiselect = false;
                if (openFileDialog.ShowDialog() == true)
                {
                    string filePath = openFileDialog.FileName;

                    // The result is kept in ImportTargetFolder for ImportFolder_ApplyButton_Click
                    // to finalize. A null result only writes a log line; the user sees no message
                    // and the panels stay as they were.
                    ImportTargetFolder = FolderFileData.ReadJsonFromFile(filePath);
                    if (ImportTargetFolder != null)
                    {
                        ImportFolder_FolderName.Text = ImportTargetFolder.FolderName;
                        ImportFolder_content_FounderName.Text = ImportTargetFolder.founder;
                        // buildtime is converted to local time first. In a .NET custom format the
                        // slash is the culture's date separator, so the shown separator follows
                        // the current culture.
                        ImportFolder_content_Date.Text = ImportTargetFolder.buildtime.ToLocalTime().ToString("yyyy/MM/dd");
                        // Fills the preview with the folder's contents, then swaps the create
                        // panel for the import panel.
                        SetContenttoImportFolderPage(ImportTargetFolder);
                        AddNewFolder_Canvas.Visibility = Visibility.Hidden;
                        ImportFolder_Canvas.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        EX_Log.Print("ReadJsonFromFile Fail");
                    }
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("ImportFolder_Button_Click", ex);
            }
        }

        /// <summary>
        /// 取消匯入按鈕的點擊事件
        /// </summary>
        /// <param name="sender">觸發事件的對象。</param>
        /// <param name="e">包含事件數據的 RoutedEventArgs。</param>
        private void ImportFolder_CancelButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // ImportTargetFolder is not reset here; it stays assigned until the next import
                // replaces it.
                ImportFolder_Canvas.Visibility = Visibility.Hidden;
                AddNewFolder_AppIcon.Source = null;
                ImportFolder_AppIcon.Source = null;
                EditFolder_AppIcon.Source = null;
                LinkPath_Textblock.Text = "";
                ImportFolder_LinkPath_Textblock.Text = "";
                EditFolder_LinkPath_Textblock.Text = "";
            }
            catch (Exception ex)
            {
                EX_Log.Print("ImportFolder_CancelButton_Click", ex);
            }
        }
        /// <summary>
        /// 確定匯入按鈕的點擊事件
        /// 更改該 Folder 的 ID，若同名則為其改名
        /// </summary>
        /// <param name="sender">觸發事件的對象。</param>
        /// <param name="e">包含事件數據的 RoutedEventArgs。</param>
        private void ImportFolder_ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Fresh GUIDs for the folder and every profile keep the imported copy distinct
                // from existing folders, even when the same file is imported twice.
                ImportTargetFolder.FolderID = Guid.NewGuid();
                // A link chosen in the import panel overrides the one stored in the file; if the
                // text block is empty or whitespace, the file's own FolderLink is kept.
                if (string.IsNullOrEmpty(ImportFolder_LinkPath_Textblock.Text) == false && string.IsNullOrWhiteSpace(ImportFolder_LinkPath_Textblock.Text) == false)
                {
                    ImportTargetFolder.FolderLink = ImportFolder_LinkPath_Textblock.Text;
                }

                foreach (Liberator_Profile profile in ImportTargetFolder.ProfileList)
                {
                    profile.ProfileID = Guid.NewGuid();
                }
                // 檢查是否存在同名的資料夾，如果存在則加上遞增數字以避免名稱重複
                if (Liberator_Folder_List_D1.Where(w => w.FolderName == ImportTargetFolder.FolderName).Any())
                {
                    int suffix = 1;
                    while (Liberator_Folder_List_D1.Where(w => w.FolderName == ImportTargetFolder.FolderName + "(" + suffix.ToString() + ")").Any())
                    {
                        suffix++;
                    }
                    ImportTargetFolder.FolderName = ImportTargetFolder.FolderName + "(" + suffix.ToString() + ")";
                }

                // The folder is added to the list before SaveAllFolder, so the save includes it.
                Liberator_Folder_List_D1.Add(ImportTargetFolder);
                FolderFileData.SaveAllFolder();

                // A FolderListItem loaded from the imported folder is appended to
                // Profile_ListView's Items directly rather than through a binding.
                FolderListItem folderListItem = new FolderListItem();
                folderListItem.LoadDate(ImportTargetFolder);
                Profile_ListView.Items.Add(folderListItem);

                // After a successful import, the same reset as ImportFolder_CancelButton_Click
                // closes the panel and clears the shared link and icons.
                ImportFolder_Canvas.Visibility = Visibility.Hidden;
                AddNewFolder_AppIcon.Source = null;
                ImportFolder_AppIcon.Source = null;
                EditFolder_AppIcon.Source = null;
                LinkPath_Textblock.Text = "";
                ImportFolder_LinkPath_Textblock.Text = "";
                EditFolder_LinkPath_Textblock.Text = "";
            }
            catch (Exception ex)
            {
                // On any failure, for example ImportTargetFolder still null because no file was
                // imported, the exception is logged and the panel closed. Steps done before the
                // throw, such as new IDs, rename, list add or save, are not undone.
                EX_Log.Print("ImportFolder_ApplyButton_Click", ex);
                ImportFolder_Canvas.Visibility = Visibility.Hidden;
            }
        }
    }
}
