/*
 * Draws one LED entry inside the main window's advanced LED panel and opens that LED's detail
 * editor when it is clicked. A mouse-down clears the highlight on every item in the panel and
 * highlights this one. It then records LedIndex on the main window and hides the list-level
 * controls. Next it works out the device slot from the selected combo-box entry, loads that slot's
 * stored JSON for the current profile, builds a line or circle editor, applies the JSON and shows
 * the one-device grid. The settings button takes a shorter path through the main window's own
 * settings handler.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UserControl_JARGB_V2_Advanced_Item.xaml 的互動邏輯
    /// </summary>
    public partial class UserControl_JARGB_V2_Advanced_Item : UserControl
    {

        public string ShowName="";
        public bool IsChecked;
        /// <summary>
        /// 0 selects the line image and 1 the circle image. Any other value leaves _Img unchanged
        /// in the constructor, MouseDown and UnCheck.
        /// </summary>
        public int ShapType;
        /// <summary>
        /// Indexes this LED's entry in the per-slot settings tables and is copied into the main
        /// window's iCurrentSettingLedIndex.
        /// </summary>
        public int LedIndex;
        public UserControl_JARGB_V2_Advanced_Item(string name = "TsetString",int type=0,int index=0,bool check= false)
        {
            InitializeComponent();
            this.ShowName = name;
            this.ShapType = type;
            this.IsChecked = check;
            this.LedIndex = index;
            this._txb.Text = this.ShowName;
            // The settings click is wired here in code, so the handler runs once per constructed
            // item.
            this._Btn.Click += this.button_setting_Click;
            switch (ShapType)
            {
                case 0:
                    this._Img.Source = TryFindResource("ML_JargbV2_Line_led_default") as System.Windows.Media.Imaging.BitmapImage;
                    break;
                case 1:
                    this._Img.Source = TryFindResource("ML_JargbV2_Circle_led_default") as System.Windows.Media.Imaging.BitmapImage;
                    break;
            }
            

        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Only unchecked items react to hover; a checked item keeps its gradient border and
        /// highlight.
        /// </summary>
        private void UserControl_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!IsChecked)
            {
                this._Border.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(196, 200, 209));
                // Alpha 41 gives a faint white overlay on hover. The leave and UnCheck brushes use
                // alpha 0, which is fully transparent.
                this._Border.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(41, 0xFF, 0xFF, 0xFF));
            }
        }
        private void UserControl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!IsChecked)
            {
                this._Border.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(196, 200, 209));
                this._Border.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0xFF, 0xFF, 0xFF));
            }
        
        }

        public void SetCheckedState(bool state)
        {
        }

        /// <summary>
        /// The index is stored before the call. The call itself passes null sender and args, so the
        /// item reaches the handler only through iCurrentSettingLedIndex.
        /// </summary>
        private void button_setting_Click(object sender, RoutedEventArgs e)
        {
            MainData.main_window.iCurrentSettingLedIndex = LedIndex;

            MainData.main_window.JARGB_V2_Advance_Setting(null, null);
            




            Console.WriteLine("UC_Setting");


        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Console.WriteLine("UC_MouseDown");
            // Every item in the panel is reset first, so only this item stays highlighted after
            // the click.
            foreach (UserControl_JARGB_V2_Advanced_Item tempLed in MainData.main_window.JargbV2_Advaned_DynamicGenerate.Children.OfType<UserControl_JARGB_V2_Advanced_Item>())
            {
                tempLed.UnCheck();
            }
            MainData.main_window.iCurrentSettingLedIndex = LedIndex;
            if (!IsChecked)
            {
                this.IsChecked = true;
            }
            // The checked look is a gradient border with the hover overlay. It is painted even if
            // the item was already checked.
            this._Border.BorderBrush = TryFindResource("ML_Style_Gradual") as LinearGradientBrush;
            this._Border.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(41, 0xFF, 0xFF, 0xFF));
            switch (ShapType)
            {
                case 0:
                    this._Img.Source = TryFindResource("ML_JargbV2_Line_led_down") as System.Windows.Media.Imaging.BitmapImage;
                    break;
                case 1:
                    this._Img.Source = TryFindResource("ML_JargbV2_Circle_led_down") as System.Windows.Media.Imaging.BitmapImage;
                    break;
            }
            // These list-level controls are hidden here, and the one-device grid is made visible
            // at the end, which swaps the view from list to detail.
            MainData.main_window.JargbV2_Advaned_DynamicGenerate.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_Advanced_SelectScope.Visibility = Visibility.Collapsed;
            MainData.main_window.JARGB_V2_Advance_Scan.Visibility = Visibility.Collapsed;
            MainData.main_window.RadioButton_Advanced_Select.Visibility = Visibility.Collapsed;
            MainData.main_window.RadioButton_Advanced_Magic.Visibility = Visibility.Collapsed;
            MainData.main_window.tbLED.Visibility = Visibility.Collapsed;
            MainData.main_window.ComboBox_Device.Visibility = Visibility.Collapsed;
            MainData.main_window.Button_Apply.Visibility = Visibility.Collapsed;
            MainData.main_window.Border_tbDevice.Visibility = Visibility.Collapsed;
            MainData.main_window.JargbV2_Basic_RadioButton.Visibility = Visibility.Collapsed;
            MainData.main_window.JargbV2_Advanced_RadioButton.Visibility = Visibility.Collapsed;
            // The slot defaults to 1. For a name starting "JARGB_V2_" it is the single character
            // right after that 9-character prefix, e.g. "JARGB_V2_2" gives 2. A name containing
            // "EZ Conn" gives 4.
            int tempSelectIndex = 1;
            if (MainData.main_window.tempList[MainData.main_window.ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
            {
                tempSelectIndex = Convert.ToInt32(MainData.main_window.tempList[MainData.main_window.ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1));
            }
            else if (MainData.main_window.tempList[MainData.main_window.ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
            {
                tempSelectIndex = Convert.ToInt32(4);

            }
            // Zero-based form of the slot, e.g. slot 2 gives bIndex 1; it indexes the settings
            // tables and the main window's builders.
            int bIndex = tempSelectIndex - 1;

            // The key joins the slot and profile, e.g. slot 2 and profile 0 read
            // "MB_JARGB_V2_Advanced2_0".
            string tempJson = MainData.GetRegKey("LED", "MB_JARGB_V2_Advanced" + tempSelectIndex.ToString() + "_" + MainData.main_window.CurrentProfileIndex.ToString());
            {
                // Line-shaped items always get the line editor. Circle-shaped items get it only
                // when they have more than 30 LEDs, e.g. 24 LEDs gives the circle editor and 40
                // the line editor.
                if (ShapType == 0)
                {
                    MainData.main_window.JARGB_V2_OneDevice_GeneraterAdvanUI(bIndex);
                }
                else
                {
                    // The MB800 chipset keeps its LED counts in a separate table, so the count is
                    // read from whichever table matches the current part's first chipset.
                    if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                    {
                        if (MainData.Led_Settings_MB800[bIndex][this.LedIndex].LED_Num > 30)
                        {
                            MainData.main_window.JARGB_V2_OneDevice_GeneraterAdvanUI(bIndex);
                        }
                        else
                        {
                            MainData.main_window.JARGB_V2_OneDevice_GeneraterAdvanUICircle(bIndex);
                        }
                    }
                    else
                    {
                        if (MainData.Led_Settings[bIndex][this.LedIndex].LED_Num > 30)
                        {
                            MainData.main_window.JARGB_V2_OneDevice_GeneraterAdvanUI(bIndex);
                        }
                        else
                        {
                            MainData.main_window.JARGB_V2_OneDevice_GeneraterAdvanUICircle(bIndex);
                        }
                    }

                }
                // Runs after the editor has been built for the same bIndex. The JSON loaded above
                // is parsed first and then applied through the update call.
                MainData.main_window.ParserJargbV2AdvancedInfo(bIndex, tempJson);
                MainData.main_window.UpdateJARGB_V2_AdvanceInfo(bIndex);
                MainData.main_window.JARGB_V2_Advance_OneDevice_Title.Text = this.ShowName;
            }
            MainData.main_window.grid_JARGB_V2_Advance_OneDevice.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Restores the default image, grey border and transparent background. It touches only this
        /// item and not the main window.
        /// </summary>
        public void UnCheck()
        {
            this.IsChecked = false;
            switch (ShapType)
            {
                case 0:
                    this._Img.Source = TryFindResource("ML_JargbV2_Line_led_default") as System.Windows.Media.Imaging.BitmapImage;
                    break;
                case 1:
                    this._Img.Source = TryFindResource("ML_JargbV2_Circle_led_default") as System.Windows.Media.Imaging.BitmapImage;
                    break;
            }
            this._Border.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(196, 200, 209));
            this._Border.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0xFF, 0xFF, 0xFF));

        }
    }
}
