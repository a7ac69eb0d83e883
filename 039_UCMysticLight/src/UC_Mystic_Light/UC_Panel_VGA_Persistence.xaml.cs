/*
 * Drives a panel that picks a persistent lighting style for one graphics adapter, chosen by
 * iAdapter, and previews it on an animated device panel. initial() must be called first: it builds
 * the preview, restores the saved choices from the registry string "{adapter}PersistenceInfo",
 * hooks up the palette callback and starts a background thread. Each handler and that thread
 * re-read the GPU_fanRPM{adapter} registry value into bZero and then call SetAnimation, which
 * passes the style, lightning index, fan count and palette colour to the preview. Apply saves the
 * UI state and writes the command values to the registry. Back stops the thread and previews the
 * off style.
 */
using System.Linq;
using System.Windows.Automation;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_Panel_VGA_Persistence.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_VGA_Persistence : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Thread started by initial() to run TimerMonitor; Button_Back_Click aborts it.
        /// </summary>
        System.Threading.ThreadStart ThreadStart_Monitor;
        System.Threading.Thread Thread_Monitor;
        public Animation_VGA.UC_Panel_2080Ti_LIGNTNING_Persistence Panel_2080Ti_LIGNTNING_Persistence = null;
        /// <summary>
        /// Selected lightning effect, 0 to 5. It matches both the Button_*_Click handlers and the
        /// radio button position in spirit's first StackPanel.
        /// </summary>
        private int iLightningIndex = 0;
        /// <summary>
        /// Selected style, taken from the Tag of the checked style button: 0 Lightningspirit, 1
        /// Off, 2 Breathing, 3 Flashing, 4 NoAnimation, 5 Rainbow, as built in the constructor.
        /// </summary>
        int iStyleIndex = 1;
        public int iAdapter = 0;
        /// <summary>
        /// Four block colours, each an RGB triple. initial() sets defaults and replaces them from
        /// the saved string, and SaveUIInfo rebuilds them from the palette.
        /// </summary>
        byte[][] Array_ColorBlock = null;
        /// <summary>
        /// True when the adapter's GPU_fanRPM registry value reads as 0 or cannot be parsed. Both
        /// the UI thread and the monitor thread write it, and every SetStyleEffect call receives
        /// it.
        /// </summary>
        bool bZero = true;
        /// <summary>
        /// Re-entry guard for StyleName_Checked, which changes IsChecked on the same check boxes
        /// whose Checked event calls it.
        /// </summary>
        bool bEvent = false;
        public UC_Panel_VGA_Persistence()
        {
            InitializeComponent();

            // Six style buttons are added to StyleZone in index order, so a button's position in
            // StyleZone.Children equals its style index; initial() relies on this when it checks
            // Children[index]. Only the first button has no top margin. Each button's automation
            // name copies its label.
            UserControl_StyleBTN_P UC_StyleBTN = null;
            UC_StyleBTN = new UserControl_StyleBTN_P("Lightningspirit", 0)
            {
                Height = 80,
                Margin = new System.Windows.Thickness(0, 0, 0, 0)
            };
            UC_StyleBTN.StyleName.Checked += new System.Windows.RoutedEventHandler(StyleName_Checked);
            UC_StyleBTN.main_canvas.MouseDown += new System.Windows.Input.MouseButtonEventHandler(main_canvas_MouseDown);
            UC_StyleBTN.SetValue(AutomationProperties.NameProperty, UC_StyleBTN.StyleName.Content);
            StyleZone.Children.Add(UC_StyleBTN);

            UC_StyleBTN = new UserControl_StyleBTN_P("Off", 1)
            {
                Height = 80,
                Margin = new System.Windows.Thickness(0, 22, 0, 0)
            };
            UC_StyleBTN.StyleName.Checked += new System.Windows.RoutedEventHandler(StyleName_Checked);
            UC_StyleBTN.main_canvas.MouseDown += new System.Windows.Input.MouseButtonEventHandler(main_canvas_MouseDown);
            UC_StyleBTN.SetValue(AutomationProperties.NameProperty, UC_StyleBTN.StyleName.Content);
            StyleZone.Children.Add(UC_StyleBTN);

            UC_StyleBTN = new UserControl_StyleBTN_P("Breathing", 2)
            {
                Height = 80,
                Margin = new System.Windows.Thickness(0, 22, 0, 0)
            };
            UC_StyleBTN.StyleName.Checked += new System.Windows.RoutedEventHandler(StyleName_Checked);
            UC_StyleBTN.main_canvas.MouseDown += new System.Windows.Input.MouseButtonEventHandler(main_canvas_MouseDown);
            UC_StyleBTN.SetValue(AutomationProperties.NameProperty, UC_StyleBTN.StyleName.Content);
            StyleZone.Children.Add(UC_StyleBTN);

            UC_StyleBTN = new UserControl_StyleBTN_P("Flashing", 3)
            {
                Height = 80,
                Margin = new System.Windows.Thickness(0, 22, 0, 0)
            };
            UC_StyleBTN.StyleName.Checked += new System.Windows.RoutedEventHandler(StyleName_Checked);
            UC_StyleBTN.main_canvas.MouseDown += new System.Windows.Input.MouseButtonEventHandler(main_canvas_MouseDown);
            UC_StyleBTN.SetValue(AutomationProperties.NameProperty, UC_StyleBTN.StyleName.Content);
            StyleZone.Children.Add(UC_StyleBTN);

            UC_StyleBTN = new UserControl_StyleBTN_P("NoAnimation", 4)
            {
                Height = 80,
                Margin = new System.Windows.Thickness(0, 22, 0, 0)
            };
            UC_StyleBTN.StyleName.Checked += new System.Windows.RoutedEventHandler(StyleName_Checked);
            UC_StyleBTN.main_canvas.MouseDown += new System.Windows.Input.MouseButtonEventHandler(main_canvas_MouseDown);
            UC_StyleBTN.SetValue(AutomationProperties.NameProperty, UC_StyleBTN.StyleName.Content);
            StyleZone.Children.Add(UC_StyleBTN);

            UC_StyleBTN = new UserControl_StyleBTN_P("Rainbow", 5)
            {
                Height = 80,
                Margin = new System.Windows.Thickness(0, 22, 0, 0)
            };
            UC_StyleBTN.StyleName.Checked += new System.Windows.RoutedEventHandler(StyleName_Checked);
            UC_StyleBTN.main_canvas.MouseDown += new System.Windows.Input.MouseButtonEventHandler(main_canvas_MouseDown);
            UC_StyleBTN.SetValue(AutomationProperties.NameProperty, UC_StyleBTN.StyleName.Content);
            StyleZone.Children.Add(UC_StyleBTN);
        }

        /// <summary>
        /// Used by TimerMonitor to marshal ShowAnimation onto the UI thread.
        /// </summary>
        private delegate void Show_Animation();

        public void initial()
        {
            // Clearing first means a repeated call to initial() leaves only the new preview panel
            // in the canvas.
            Canvas_DevicePanel.Children.Clear();
            Panel_2080Ti_LIGNTNING_Persistence = new Animation_VGA.UC_Panel_2080Ti_LIGNTNING_Persistence();
            Canvas_DevicePanel.Children.Add(Panel_2080Ti_LIGNTNING_Persistence);

            // A missing or non-numeric RPM value leaves iRPM at 0, so bZero becomes true. The
            // handlers below repeat this same read.
            string sPersistenceInfo = MainData.GetRegKey("LED", "GPU_fanRPM" + iAdapter.ToString());
            int iRPM = 0;
            try
            {
                iRPM = System.Convert.ToInt32(sPersistenceInfo);
            }
            catch
            {

            }
            bZero = iRPM == 0 ? true : false;

            // The items are fan counts 0, 7 and 14. SetAnimation sends SelectedIndex * 7, which
            // equals the item shown; for example, index 2 gives 14. The box stays disabled until a
            // style that uses it is chosen.
            ComboBox_FanNumbers.Items.Clear();
            ComboBox_FanNumbers.Items.Add("0");
            ComboBox_FanNumbers.Items.Add("7");
            ComboBox_FanNumbers.Items.Add("14");
            ComboBox_FanNumbers.SelectedIndex = 0;
            ComboBox_FanNumbers.IsEnabled = false;

            // Default block colours, kept as they stand when no saved string exists.
            Array_ColorBlock = new byte[4][];
            Array_ColorBlock[0] = new byte[] { 244, 161, 121 };
            Array_ColorBlock[1] = new byte[] { 244, 196, 120 };
            Array_ColorBlock[2] = new byte[] { 253, 250, 107 };
            Array_ColorBlock[3] = new byte[] { 29, 191, 255 };
            ((StyleZone.Children[0] as UserControl_StyleBTN_P).StyleName).IsChecked = true;
            (StyleZone.Children[0] as UserControl_StyleBTN_P).SetState(true);
            // Default selection before any restore: Lightningspirit with lightning effect 5.
            iStyleIndex = 0;
            (((spirit.Children[0] as System.Windows.Controls.StackPanel).Children[5] as System.Windows.Controls.RadioButton)).IsChecked = true;
            iLightningIndex = 5;


            // Default current colour is red 255,0,0, kept when the saved fifth field cannot be
            // parsed.
            byte iR = 255;
            byte iG = 0;
            byte iB = 0;
            // The format written by SaveUIInfo is style|lightning|fanIndex|12 block colour bytes
            // with a trailing comma|current r,g,b, for example
            // "5|5|1|244,161,121,244,196,120,253,250,107,29,191,255,|0,255,0". An empty string
            // skips the restore and keeps the defaults.
            string sPersistence = MainData.GetRegKey("LED", (iAdapter.ToString() + "PersistenceInfo"));
            if (sPersistence != "")
            {
                string[] aryData = sPersistence.Split('|');
                //styleindex
                int index = 0;
                // A non-numeric style field falls back to style 0.
                try
                {
                    index = System.Convert.ToInt32(aryData[0]);
                }
                catch
                {

                }
                ((StyleZone.Children[index] as UserControl_StyleBTN_P).StyleName).IsChecked = true;
                (StyleZone.Children[index] as UserControl_StyleBTN_P).SetState(true);
                iStyleIndex = index;

                //lightningspiritindex
                try
                {
                    // The lightning field selects the radio button at the same position in
                    // spirit's first StackPanel.
                    index = System.Convert.ToInt32(aryData[1]);
                }
                catch
                {

                }
                (((spirit.Children[0] as System.Windows.Controls.StackPanel).Children[index] as System.Windows.Controls.RadioButton)).IsChecked = true;
                iLightningIndex = index;

                //fannumber
                index = 0;
                try
                {
                    index = System.Convert.ToInt32(aryData[2]);
                }
                catch
                {

                }
                // The fan field is an index into the three items, not the fan count itself.
                ComboBox_FanNumbers.SelectedIndex = index;
                //color
                string[] aryColors = aryData[3].Split(',');
                // Rows are replaced in order. A non-numeric or over-255 value stops at that row,
                // so earlier rows keep the saved colours and later rows keep the defaults. The
                // empty entry after the trailing comma is never read.
                try
                {
                    Array_ColorBlock[0] = new byte[] { System.Convert.ToByte(aryColors[0]), System.Convert.ToByte(aryColors[1]), System.Convert.ToByte(aryColors[2]) };
                    Array_ColorBlock[1] = new byte[] { System.Convert.ToByte(aryColors[3]), System.Convert.ToByte(aryColors[4]), System.Convert.ToByte(aryColors[5]) };
                    Array_ColorBlock[2] = new byte[] { System.Convert.ToByte(aryColors[6]), System.Convert.ToByte(aryColors[7]), System.Convert.ToByte(aryColors[8]) };
                    Array_ColorBlock[3] = new byte[] { System.Convert.ToByte(aryColors[9]), System.Convert.ToByte(aryColors[10]), System.Convert.ToByte(aryColors[11]) };
                }
                catch
                {

                }
                aryColors = aryData[4].Split(',');
                try
                {
                    iR = System.Convert.ToByte(aryColors[0]);
                    iG = System.Convert.ToByte(aryColors[1]);
                    iB = System.Convert.ToByte(aryColors[2]);
                }
                catch
                {

                }
            }
            // The fifth selection slot is disabled. Styles 0, 1 and 5 start with the palette
            // disabled, matching the ColorPaletteEnable(false) cases in StyleName_Checked.
            ColorPalette.InitBlockColor(Array_ColorBlock, new byte[] { iR, iG, iB });
            ColorPalette.SetSelectionEnable(4, false);
            if (iStyleIndex == 0 || iStyleIndex == 1 || iStyleIndex == 5)
            {
                ColorPalette.IsEnabled = false;
            }
            // A palette colour change refreshes the preview through ColorChangeCallBack.
            ColorPalette.SetColorCallback += new System.Func<object>(ColorChangeCallBack);

            //TimerMonitor
            ThreadStart_Monitor = new System.Threading.ThreadStart(TimerMonitor);
            Thread_Monitor = new System.Threading.Thread(ThreadStart_Monitor);
            // Marked as a background thread so the endless loop does not keep the process running.
            Thread_Monitor.IsBackground = true;
            Thread_Monitor.Start();

            // First preview, run once the panel, style, lightning index, fan box and palette are
            // all set.
            SetAnimation();
        }

        /// <summary>
        /// Called by the palette when its colour changes. It re-reads the RPM state and redraws,
        /// and its return value is always null.
        /// </summary>
        public System.Func<object> ColorChangeCallBack()
        {
            string sPersistenceInfo = MainData.GetRegKey("LED", "GPU_fanRPM" + iAdapter.ToString());
            int iRPM = 0;
            try
            {
                iRPM = System.Convert.ToInt32(sPersistenceInfo);
            }
            catch
            {

            }
            bZero = iRPM == 0 ? true : false;
            SetAnimation();
            return null;
        }

        /// <summary>
        /// Drags the first window of the application, so this control's top area can move it.
        /// </summary>
        private void ThumbTop_Move(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Windows.Application.Current.Windows.OfType<System.Windows.Window>().FirstOrDefault().DragMove();
        }

        /// <summary>
        /// Polls the RPM value every 2 seconds and redraws only when the zero state flips, for
        /// example from 0 to 1200. Dispatcher.Invoke runs the redraw on the UI thread and blocks
        /// this loop until it finishes. The loop has no exit of its own; it ends when the thread is
        /// aborted or the process exits.
        /// </summary>
        private void TimerMonitor()
        {
            while (true)
            {
                string sPersistenceInfo = MainData.GetRegKey("LED", "GPU_fanRPM" + iAdapter.ToString());
                int iRPM = 0;
                try
                {
                    iRPM = System.Convert.ToInt32(sPersistenceInfo);
                }
                catch
                {

                }
                bool bValue = iRPM == 0 ? true : false;
                if (bZero != bValue)
                {
                    bZero = bValue;
                    this.Dispatcher.Invoke(new Show_Animation(ShowAnimation), new object[] { });
                }
                System.Threading.Thread.Sleep(2000);
            }
        }

        private void ShowAnimation()
        {
            SetAnimation();
        }

        /// <summary>
        /// Does nothing until initial() has created the preview panel. The colour passed is
        /// ColorPalette.GetCurrentRGB, which SaveUIInfo shows follows ColorBlockFocus.
        /// </summary>
        private void SetAnimation()
        {
            if (Panel_2080Ti_LIGNTNING_Persistence != null)
            {
                Panel_2080Ti_LIGNTNING_Persistence.SetStyleEffect(bZero, iStyleIndex, iLightningIndex, ComboBox_FanNumbers.SelectedIndex * 7, ColorPalette.GetCurrentRGB);
            }
        }

        /// <summary>
        /// Previews style 1, the Off style, with lightning 0 and fan count 0, leaving iStyleIndex
        /// unchanged.
        /// </summary>
        private void SetAnimationOff()
        {
            if (Panel_2080Ti_LIGNTNING_Persistence != null)
            {
                Panel_2080Ti_LIGNTNING_Persistence.SetStyleEffect(bZero, 1, 0, 0, ColorPalette.GetCurrentRGB);
            }
        }

        /// <summary>
        /// Serialises the UI into the string that initial() parses, stored under
        /// "{adapter}PersistenceInfo". Because GetCurrentRGB follows ColorBlockFocus, focus is
        /// moved over blocks 0 to 3 to read each colour. The palette is then rebuilt from those
        /// colours, and its enabled state, focus and RGB text boxes are restored. Non-numeric or
        /// over-255 RGB text becomes 0.
        /// </summary>
        private void SaveUIInfo()
        {
            string sPersistenceInfo = "";
            sPersistenceInfo += iStyleIndex.ToString() + "|";
            sPersistenceInfo += iLightningIndex.ToString() + "|";
            sPersistenceInfo += ComboBox_FanNumbers.SelectedIndex.ToString() + "|";
            bool bEnable = ColorPalette.Ellipse_CurrentColor.IsEnabled;
            int iFocus = ColorPalette.ColorBlockFocus;
            byte[] aryDefaultRGB = new byte[3];
            try
            {
                aryDefaultRGB[0] = System.Convert.ToByte(ColorPalette.Text_ColorR.Text);
            }
            catch
            {
                aryDefaultRGB[0] = 0;
            }
            try
            {
                aryDefaultRGB[1] = System.Convert.ToByte(ColorPalette.Text_ColorG.Text);
            }
            catch
            {
                aryDefaultRGB[1] = 0;
            }
            try
            {
                aryDefaultRGB[2] = System.Convert.ToByte(ColorPalette.Text_ColorB.Text);
            }
            catch
            {
                aryDefaultRGB[2] = 0;
            }
            string sBlockColor = "";
            Array_ColorBlock = new byte[4][];
            for (int i = 0; i < 4; i++)
            {
                ColorPalette.ColorBlockFocus = i;
                Array_ColorBlock[i] = new byte[] { ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2] };
                // Each block appends "r,g,b,", so four blocks give twelve values with a trailing
                // comma.
                sBlockColor += ColorPalette.GetCurrentRGB[0].ToString() + "," + ColorPalette.GetCurrentRGB[1].ToString() + "," + ColorPalette.GetCurrentRGB[2].ToString() + ",";
            }
            ColorPalette.InitBlockColor(Array_ColorBlock, aryDefaultRGB);
            ColorPalette.IsEnabled = bEnable;
            ColorPalette.SetSelectionEnable(4, false);
            ColorPalette.ColorBlockFocus = iFocus;
            ColorPalette.Text_ColorR.Text = aryDefaultRGB[0].ToString();
            ColorPalette.Text_ColorG.Text = aryDefaultRGB[1].ToString();
            ColorPalette.Text_ColorB.Text = aryDefaultRGB[2].ToString();
            sPersistenceInfo += sBlockColor + "|";
            // Read after focus is restored, so this is the colour of the block that had focus
            // before saving.
            sPersistenceInfo += ColorPalette.GetCurrentRGB[0].ToString() + "," + ColorPalette.GetCurrentRGB[1].ToString() + "," + ColorPalette.GetCurrentRGB[2].ToString();
            MainData.SetRegKey("LED", (iAdapter.ToString() + "PersistenceInfo"), sPersistenceInfo, Microsoft.Win32.RegistryValueKind.String);
        }

        private void Button_Back_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Thread_Monitor != null)
            {
                Thread_Monitor.Abort();
            }
            SetAnimationOff();
            MainData.main_window.grid_oled.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Saves the UI first, then writes the command values in order. These are the adapter
        /// index, then the same "r,g,b,fanIndex,lightning" string under Data2 and Data (for example
        /// 255,0,0,1,5 for red, 7 fans and lightning 5), then the style index.
        /// VGA_Persistence_Function = "Set" is written last, after all the data.
        /// </summary>
        private void Button_Apply_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SaveUIInfo();
            MainData.SetRegKey("LED", "VGA_Persistence_Data3", iAdapter.ToString(), Microsoft.Win32.RegistryValueKind.String);

            string sPersistenceInfo = "";
            sPersistenceInfo = ColorPalette.GetCurrentRGB[0].ToString() + "," + ColorPalette.GetCurrentRGB[1].ToString() + "," + ColorPalette.GetCurrentRGB[2].ToString() + ","
                                + ComboBox_FanNumbers.SelectedIndex.ToString() + ","
                                + iLightningIndex.ToString();
            MainData.SetRegKey("LED", iAdapter.ToString() + "VGA_Persistence_Data2", sPersistenceInfo, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("LED", iAdapter.ToString() + "VGA_Persistence_Data", sPersistenceInfo, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("LED", iAdapter.ToString() + "VGA_Persistence_Cammand", iStyleIndex.ToString(), Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("LED", "VGA_Persistence_Function", "Set", Microsoft.Win32.RegistryValueKind.String);

            string sPersistenceInfoRPM = MainData.GetRegKey("LED", "GPU_fanRPM" + iAdapter.ToString());
            int iRPM = 0;
            try
            {
                iRPM = System.Convert.ToInt32(sPersistenceInfoRPM);
            }
            catch
            {

            }
            // Refreshes bZero so the preview matches the current RPM state after applying.
            bZero = iRPM == 0 ? true : false;

            SetAnimation();
        }

        /// <summary>
        /// Makes the style buttons act as one choice: it unchecks all of them, rechecks the sender
        /// and takes the sender's Tag as the style index. These IsChecked changes raise Checked
        /// again, and bEvent turns those nested calls into no-ops. The switch enables the palette
        /// for styles 2, 3 and 4 and the fan box for 3, 4 and 5. Only style 0 swaps the Para panel
        /// for the spirit panel.
        /// </summary>
        private void StyleName_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!bEvent)
            {
                bEvent = true;
                for (int i = 0; i < StyleZone.Children.Count; i++)
                {
                    if (StyleZone.Children[i] != null)
                    {
                        (StyleZone.Children[i] as UserControl_StyleBTN_P).StyleName.IsChecked = false;
                        (StyleZone.Children[i] as UserControl_StyleBTN_P).SetState(false);
                    }
                }

                System.Windows.Controls.CheckBox __chk = sender as System.Windows.Controls.CheckBox;
                __chk.IsChecked = true;
                iStyleIndex = System.Convert.ToInt32(__chk.Tag);
                Para.Visibility = System.Windows.Visibility.Visible;
                spirit.Visibility = System.Windows.Visibility.Hidden;
                // Focus is set to -1 here, and ColorPaletteEnable keeps that value.
                ColorPalette.ColorBlockFocus = -1;
                switch (iStyleIndex)
                {
                    case 0:
                        ColorPaletteEnable(false);
                        ComboBox_FanNumbers.IsEnabled = false;
                        Para.Visibility = System.Windows.Visibility.Hidden;
                        spirit.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case 1:
                        ColorPaletteEnable(false);
                        ComboBox_FanNumbers.IsEnabled = false;
                        break;
                    case 2:
                        ColorPaletteEnable(true);
                        ComboBox_FanNumbers.IsEnabled = false;
                        break;
                    case 3:
                        ColorPaletteEnable(true);
                        ComboBox_FanNumbers.IsEnabled = true;
                        break;
                    case 4:
                        ColorPaletteEnable(true);
                        ComboBox_FanNumbers.IsEnabled = true;
                        break;
                    case 5:
                        ColorPaletteEnable(false);
                        ComboBox_FanNumbers.IsEnabled = true;
                        break;
                }
                string sPersistenceInfo = MainData.GetRegKey("LED", "GPU_fanRPM" + iAdapter.ToString());
                int iRPM = 0;
                try
                {
                    iRPM = System.Convert.ToInt32(sPersistenceInfo);
                }
                catch
                {
                }
                bZero = iRPM == 0 ? true : false;
                SetAnimation();
                bEvent = false;
            }
        }

        /// <summary>
        /// A click on a style button's canvas redraws with the current selection and a fresh RPM
        /// state; it does not change iStyleIndex.
        /// </summary>
        private void main_canvas_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            string sPersistenceInfo = MainData.GetRegKey("LED", "GPU_fanRPM" + iAdapter.ToString());
            int iRPM = 0;
            try
            {
                iRPM = System.Convert.ToInt32(sPersistenceInfo);
            }
            catch
            {

            }
            bZero = iRPM == 0 ? true : false;
            SetAnimation();
        }

        /// <summary>
        /// ColorBlockFocus is saved first and written back last, so enabling or disabling the
        /// palette leaves the focused block as it was.
        /// </summary>
        public void ColorPaletteEnable(bool state)
        {
            int iFocus = ColorPalette.ColorBlockFocus;
            ColorPalette.IsEnabled = state;
            ColorPalette.SetSelectionEnable(4, false);
            ColorPalette.ColorBlockFocus = iFocus;
        }

        /// <summary>
        /// Redraws with the new fan count, SelectedIndex * 7.
        /// </summary>
        private void ComboBox_FanNumbers_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string sPersistenceInfo = MainData.GetRegKey("LED", "GPU_fanRPM" + iAdapter.ToString());
            int iRPM = 0;
            try
            {
                iRPM = System.Convert.ToInt32(sPersistenceInfo);
            }
            catch
            {

            }
            bZero = iRPM == 0 ? true : false;
            SetAnimation();
        }

        /// <summary>
        /// The six lightning buttons set indexes 0 to 5 and redraw. Nothing is written to the
        /// registry until Apply.
        /// </summary>
        private void Button_Glory_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            iLightningIndex = 0;
            SetAnimation();
        }

        private void Button_Cheetah_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            iLightningIndex = 1;
            SetAnimation();
        }

        private void Button_Venom_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            iLightningIndex = 2;
            SetAnimation();
        }

        private void Button_Ocean_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            iLightningIndex = 3;
            SetAnimation();
        }

        private void Button_illusion_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            iLightningIndex = 4;
            SetAnimation();
        }

        private void Button_Kaleidoscope_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            iLightningIndex = 5;
            SetAnimation();
        }
    }
}
