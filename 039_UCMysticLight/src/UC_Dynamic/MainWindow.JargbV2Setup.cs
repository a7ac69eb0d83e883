/*
 * Drives the setup panel for JARGB V2 LED ports. The scan button asks for a port's LED layout
 * through registry values read and written by MainData, parses the answer and then builds the
 * basic and advanced views. Scan results go into MainData.Led_Settings, one list of segment
 * records per port. The basic view reads per-segment styles from another registry value into three
 * MainData lists, and the advanced view draws one Path per LED and stores it in
 * MainData.Custom_Led_Setting. ParserJargbV2AdvancedInfo recolours those Paths, so it only changes
 * a drawn LED after the advanced view has been built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Collections;
using System.Windows.Threading;
using Microsoft.Win32;
using CommonFunction;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using System.Windows.Controls.Primitives;

using System.Management;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Reads the "EventType" property of a WMI power event, turns it into text and parses that
        /// text, ignoring case, into a PowerEvent member.
        /// </summary>
        public PowerEvent GetPowerEventType(EventArrivedEventArgs In_EventArrivedEventArgs)
        {

            // Enum.TryParse always writes its out argument, so when the text matches no member
            // this starting value is replaced by the enum's default value.
            PowerEvent Out_PowerEvent=PowerEvent.Unknow;

            // The using block disposes the event object once its property has been read.
            using (ManagementBaseObject E = (ManagementBaseObject)In_EventArrivedEventArgs.NewEvent)
            {
                // Enum.TryParse also accepts numeric text, so a value such as "4" becomes
                // PowerEvent 4 whether or not a member has that value.
                Enum.TryParse(Convert.ToString(E["EventType"]), true, out Out_PowerEvent);
            }

            return Out_PowerEvent;

        }

        #region JARGB V2 Func
        /// <summary>
        /// Turns a flat comma-separated scan reply into LED_Setting records and appends them to the
        /// port's list in MainData.Led_Settings. Each record is 13 fields in a fixed order: a hex
        /// id, style, first RGB colour, speed, brightness, second RGB colour, two option bytes and
        /// the LED count.
        /// </summary>
        private void ParserJargbV2InfoToLed_Settings(int jargb_v2_index, string jargb_info)
        {
            // An empty reply adds nothing, which leaves the port's list as the caller left it.
            if (!jargb_info.Equals(string.Empty))
            {
                try
                {
                    string[] split_jargb_info = jargb_info.Split(',');
                    // Integer division drops a trailing partial record: a reply of 27 fields gives
                    // 2 records, and its 27th field is ignored.
                    for (int i = 0; i < (int)(split_jargb_info.Length / 13); i++)
                    {
                        LED_Setting LedSettingToShow;
                        LedSettingToShow = new LED_Setting();
                        // The id is read as hexadecimal, so "1A" gives 26. Every other field is
                        // decimal.
                        LedSettingToShow.Fixed_ID = UInt32.Parse(split_jargb_info[(i * 13) + 0], System.Globalization.NumberStyles.HexNumber);
                        // Convert.ToByte throws for text outside 0 to 255 or text that is not a
                        // number, and the catch below ends the whole parse at that point.
                        LedSettingToShow.Style = Convert.ToByte(split_jargb_info[(i * 13) + 1]);
                        LedSettingToShow.Color_R1 = Convert.ToByte(split_jargb_info[(i * 13) + 2]);
                        LedSettingToShow.Color_G1 = Convert.ToByte(split_jargb_info[(i * 13) + 3]);
                        LedSettingToShow.Color_B1 = Convert.ToByte(split_jargb_info[(i * 13) + 4]);
                        LedSettingToShow.Speed = Convert.ToByte(split_jargb_info[(i * 13) + 5]);
                        
                        LedSettingToShow.Brightness = Convert.ToByte(split_jargb_info[(i * 13) + 6]);
                        
                        LedSettingToShow.Color_R2 = Convert.ToByte(split_jargb_info[(i * 13) + 7]);
                        LedSettingToShow.Color_G2 = Convert.ToByte(split_jargb_info[(i * 13) + 8]);
                        LedSettingToShow.Color_B2 = Convert.ToByte(split_jargb_info[(i * 13) + 9]);
                        
                        LedSettingToShow.Option_1 = Convert.ToByte(split_jargb_info[(i * 13) + 10]);
                        LedSettingToShow.Option_2 = Convert.ToByte(split_jargb_info[(i * 13) + 11]);
                        
                        // LED_Num sets how many LED shapes JARGB_V2_GeneraterAdvanUI draws for
                        // this segment.
                        LedSettingToShow.LED_Num = Convert.ToByte(split_jargb_info[(i * 13) + 12]);
                        // The record is appended, not stored by position, which is why the scan
                        // handler clears the list before calling this method.
                        MainData.Led_Settings[jargb_v2_index].Add(LedSettingToShow);
                    }
                }
                catch (Exception ex)
                {
                    // Records parsed before the failing field stay in the list, so a bad reply can
                    // leave a partly filled port.
                    Console.WriteLine(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Applies a token stream of styles and colours to single LEDs of one port. A style name is
        /// followed by three tokens, and every later token up to the next style name is an LED
        /// index that receives that style and colour. For example,
        /// "Breathing,255,0,0,3,4,Off,0,0,0,5" gives LEDs 3 and 4 red Breathing, and LED 5 Off.
        /// </summary>
        public void ParserJargbV2AdvancedInfo(int jargb_v2_index, string jargb_advanced_info)
        {
            string[] split_jargb_advanced_info = jargb_advanced_info.Split(',');

            // While LightStyle is empty, tokens are ignored, so any index that comes before the
            // first style name is skipped.
            string LightStyle = "";
            byte LightR = 0, LightG = 0, LightB = 0;
            for (int i = 0; i < split_jargb_advanced_info.Count(); i++)
            {
                if (split_jargb_advanced_info[i].Equals("Breathing"))
                {
                    LightStyle = "Breathing";
                    LightR = Convert.ToByte(split_jargb_advanced_info[i + 1]);
                    LightG = Convert.ToByte(split_jargb_advanced_info[i + 2]);
                    LightB = Convert.ToByte(split_jargb_advanced_info[i + 3]);
                    // Together with the loop's own i++, this moves past the three colour tokens to
                    // the first index token.
                    i += 3;
                }
                else if (split_jargb_advanced_info[i].Equals("Flashing"))
                {
                    LightStyle = "Flashing";
                    LightR = Convert.ToByte(split_jargb_advanced_info[i + 1]);
                    LightG = Convert.ToByte(split_jargb_advanced_info[i + 2]);
                    LightB = Convert.ToByte(split_jargb_advanced_info[i + 3]);
                    i += 3;
                }
                else if (split_jargb_advanced_info[i].Equals("Lapped"))
                {
                    LightStyle = "Lapped";
                    // For Lapped, Sequence and ColorShift the colour is always red, and the three
                    // tokens after the name are skipped without being read.
                    LightR = 255;
                    LightG = 0;
                    LightB = 0;
                    i += 3;
                }
                else if (split_jargb_advanced_info[i].Equals("Sequence"))
                {
                    LightStyle = "Sequence";
                    LightR = 255;
                    LightG = 0;
                    LightB = 0;
                    i += 3;
                }
                else if (split_jargb_advanced_info[i].Equals("Off"))
                {
                    // Off always stores black, whatever the three tokens after the name hold.
                    LightStyle = "Off";
                    LightR = 0;
                    LightG = 0;
                    LightB = 0;
                    i += 3;
                }
                else if (split_jargb_advanced_info[i].Equals("NoAnimation"))
                {
                    LightStyle = "NoAnimation";
                    LightR = Convert.ToByte(split_jargb_advanced_info[i + 1]);
                    LightG = Convert.ToByte(split_jargb_advanced_info[i + 2]);
                    LightB = Convert.ToByte(split_jargb_advanced_info[i + 3]);
                    i += 3;
                }
                else if (split_jargb_advanced_info[i].Equals("ColorShift"))
                {
                    LightStyle = "ColorShift";
                    LightR = 255;
                    LightG = 0;
                    LightB = 0;
                    i += 3;
                }
                else if (split_jargb_advanced_info[i].Equals("Marquee"))
                {
                    LightStyle = "Marquee";
                    LightR = Convert.ToByte(split_jargb_advanced_info[i + 1]);
                    LightG = Convert.ToByte(split_jargb_advanced_info[i + 2]);
                    LightB = Convert.ToByte(split_jargb_advanced_info[i + 3]);
                    i += 3;
                }
                else if (split_jargb_advanced_info[i].Equals("CPUTemp"))
                {
                    LightStyle = "CPUTemp";
                    LightR = Convert.ToByte(split_jargb_advanced_info[i + 1]);
                    LightG = Convert.ToByte(split_jargb_advanced_info[i + 2]);
                    LightB = Convert.ToByte(split_jargb_advanced_info[i + 3]);
                    i += 3;
                }
                else if (LightStyle.Equals("Breathing") || LightStyle.Equals("Flashing") || LightStyle.Equals("Lapped") || LightStyle.Equals("Sequence") || LightStyle.Equals("Off") || LightStyle.Equals("NoAnimation") || LightStyle.Equals("ColorShift") || LightStyle.Equals("Marquee") || LightStyle.Equals("CPUTemp"))
                {
                    // LightStyle can only hold one of the names listed in this condition, so in
                    // effect the branch runs for every token after the first style name. That
                    // token is the LED's index in the second dimension and is also stored as its
                    // tag.
                    MainData.Custom_Led_Setting[jargb_v2_index, Convert.ToInt32(split_jargb_advanced_info[i])].tag = split_jargb_advanced_info[i];
                    MainData.Custom_Led_Setting[jargb_v2_index, Convert.ToInt32(split_jargb_advanced_info[i])].style = LightStyle;
                    MainData.Custom_Led_Setting[jargb_v2_index, Convert.ToInt32(split_jargb_advanced_info[i])].fill_r = LightR;
                    MainData.Custom_Led_Setting[jargb_v2_index, Convert.ToInt32(split_jargb_advanced_info[i])].fill_g = LightG;
                    MainData.Custom_Led_Setting[jargb_v2_index, Convert.ToInt32(split_jargb_advanced_info[i])].fill_b = LightB;
                    // The Path is recoloured only if JARGB_V2_GeneraterAdvanUI has drawn one at
                    // that index. Otherwise only the stored values change.
                    if (MainData.Custom_Led_Setting[jargb_v2_index, Convert.ToInt32(split_jargb_advanced_info[i])].path != null)
                        MainData.Custom_Led_Setting[jargb_v2_index, Convert.ToInt32(split_jargb_advanced_info[i])].path.Fill = new SolidColorBrush(Color.FromArgb(255, LightR, LightG, LightB));
                }
            }
        }

        /// <summary>
        /// Maps a numeric style code to the style name used elsewhere in the panel.
        /// PELRAVELStyletoJargbStyle below holds the reverse table.
        /// </summary>
        private string JargbStyleToPELRAVELStyle(int jargbStyle)
        {
            string pelravel_style = string.Empty;
            switch (jargbStyle)
            {
                //Statics
                case 0x00:
                    pelravel_style = "Off";
                    break;
                case 0x01:
                    pelravel_style = "NoAnimation";
                    break;
                //Animatiosn
                case 0x02:
                    pelravel_style = "Breathing";
                    break;
                case 0x03:
                    pelravel_style = "Flashing";
                    break;
                case 0x05:
                    pelravel_style = "Lightning";
                    break;
                case 0x07:
                    pelravel_style = "Meteor";
                    break;
                case 0x0F:
                    pelravel_style = "ColorRing";
                    break;
                case 0x10:
                    pelravel_style = "Planetary";
                    break;
                case 0x11:
                    pelravel_style = "DoubleMeteor";
                    break;
                case 0x12:
                    pelravel_style = "Energy";
                    break;
                case 0x14:
                    pelravel_style = "JCORSAIR_Clock";
                    break;
                case 0x15:
                    pelravel_style = "JCORSAIR_ColorPulse";
                    break;
                case 0x16:
                    pelravel_style = "JCORSAIR_ColorShift";
                    break;
                case 0x17:
                    pelravel_style = "JCORSAIR_ColorWave";
                    break;
                case 0x1A:
                    pelravel_style = "Rainbow";
                    break;
                case 0x1B:
                    pelravel_style = "JCORSAIR_Visor";
                    break;
                case 0x1E:
                    pelravel_style = "RainbowDoubleflashing";
                    break;
                case 0x24:
                    pelravel_style = "Stack";
                    break;
                // Codes missing from the table, such as 0x04 or 0x06, become "Rainbow", so a round
                // trip through both methods turns them into 0x1A.
                default:
                    pelravel_style = "Rainbow";
                    break;
            }
            return pelravel_style;
        }

        /// <summary>
        /// Inverse of JargbStyleToPELRAVELStyle. Unknown names map to 0x1A (Rainbow), so the two
        /// tables must be edited together to keep round trips exact.
        /// </summary>
        private byte PELRAVELStyletoJargbStyle(string pelravelStyle)
        {
            byte jargb_style = 0;
            switch (pelravelStyle)
            {
                //Statics
                case "Off":
                    jargb_style = 0x00;
                    break;
                case "NoAnimation":
                    jargb_style = 0x01;
                    break;
                //Animatiosn
                case "Breathing":
                    jargb_style = 0x02;
                    break;
                case "Flashing":
                    jargb_style = 0x03;
                    break;
                case "Lightning":
                    jargb_style = 0x05;
                    break;
                case "Meteor":
                    jargb_style = 0x07;
                    break;
                case "ColorRing":
                    jargb_style = 0x0F;
                    break;
                case "Planetary":
                    jargb_style = 0x10;
                    break;
                case "DoubleMeteor":
                    jargb_style = 0x11;
                    break;
                case "Energy":
                    jargb_style = 0x12;
                    break;
                case "JCORSAIR_Clock":
                    jargb_style = 0x14;
                    break;
                case "JCORSAIR_ColorPulse":
                    jargb_style = 0x15;
                    break;
                case "JCORSAIR_ColorShift":
                    jargb_style = 0x16;
                    break;
                case "JCORSAIR_ColorWave":
                    jargb_style = 0x17;
                    break;
                case "Rainbow":
                    jargb_style = 0x1A;
                    break;
                case "JCORSAIR_Visor":
                    jargb_style = 0x1B;
                    break;
                case "RainbowDoubleflashing":
                    jargb_style = 0x1E;
                    break;
                case "Stack":
                    jargb_style = 0x24;
                    break;
                // A null name matches no case label and also lands here, giving 0x1A.
                default:
                    jargb_style = 0x1A;
                    break;
            }
            return jargb_style;
        }

        /// <summary>
        /// Scans the port selected in ComboBox_Device and then rebuilds both setting views from the
        /// result. The button stays disabled and the loading animation runs for the whole scan.
        /// </summary>
        private async void Button_JargbV2_Scan_Click(object sender, RoutedEventArgs e)
        {
            // 获取按钮对象，避免在异步方法里传递按钮对象
            var btn = sender as Button;

            // 禁用按钮，避免重复操作
            btn.IsEnabled = false;

            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();

            // The selected index is used for MainData.List_PartItem, so both lists must stay in
            // the same order.
            int selectedIndex = ComboBox_Device.SelectedIndex;
            int jargb_v2_index = 0;
            string device_name = string.Empty;
            // If the index is past the end of the list, device_name stays empty, no port branch
            // below matches, and the parse that follows receives an empty reply.
            if (MainData.List_PartItem.Count > selectedIndex)
            {
                device_name = MainData.List_PartItem[selectedIndex].ShowName;

            }
            string jargb_support = string.Empty;
            string jargb_info = string.Empty, jargb_page = string.Empty;
            // Ports 1 to 3 use registry value names ending in 1 to 3 and the index 0 to 2 in
            // MainData.Led_Settings. The three branches differ only in these numbers.
            if (device_name.Contains("JARGB_V2_1"))
            {
                // The Support and Info values are emptied before the scan command is written. A
                // reply left from an earlier scan would otherwise end the polling loop on its
                // first pass.
                MainData.SetRegKey("LED", "MB_JARGB_V2_Support1", "", RegistryValueKind.String);
                MainData.SetRegKey("LED", "MB_JARGB_V2_Info1", "", RegistryValueKind.String);

                await Task.Delay(10);

                // Writing "SCAN1" to MB_JARGB_V2 requests the scan. The reply is then awaited in
                // MB_JARGB_V2_Info1.
                MainData.SetRegKey("LED", "MB_JARGB_V2", "SCAN1", RegistryValueKind.String);

                // The saved page, "Advanced" or any other value, later picks which settings page
                // is shown.
                jargb_page = MainData.GetRegKey("LED", "MB_JARGB_V2_Page1");
                int tryCount = 0;
                // The loop polls at most 100 times with a 50 ms wait after each read, about 5
                // seconds in all. Because the wait comes after the read, even an immediate reply
                // costs 50 ms.
                while (tryCount < 100)
                {
                    jargb_info = MainData.GetRegKey("LED", "MB_JARGB_V2_Info1");
                    tryCount++;
                    await Task.Delay(50);
                    if (!jargb_info.Equals(string.Empty))
                    {
                        break;
                    }
                }

                // Support is read once, after polling, and is not waited on separately.
                jargb_support = MainData.GetRegKey("LED", "MB_JARGB_V2_Support1");
                jargb_v2_index = 0;
                // This clears the port's list because ParserJargbV2InfoToLed_Settings appends to
                // it.
                MainData.Led_Settings[0].Clear();
            }
            else if (device_name.Contains("JARGB_V2_2"))
            {
                MainData.SetRegKey("LED", "MB_JARGB_V2_Support2", "", RegistryValueKind.String);
                MainData.SetRegKey("LED", "MB_JARGB_V2_Info2", "", RegistryValueKind.String);

                await Task.Delay(10);

                MainData.SetRegKey("LED", "MB_JARGB_V2", "SCAN2", RegistryValueKind.String);

                jargb_page = MainData.GetRegKey("LED", "MB_JARGB_V2_Page2");
                int tryCount = 0;
                while (tryCount < 100)
                {
                    jargb_info = MainData.GetRegKey("LED", "MB_JARGB_V2_Info2");
                    tryCount++;
                    await Task.Delay(50);
                    if (!jargb_info.Equals(string.Empty))
                    {
                        break;
                    }
                }

                jargb_support = MainData.GetRegKey("LED", "MB_JARGB_V2_Support2");
                jargb_v2_index = 1;
                MainData.Led_Settings[1].Clear();
            }
            else if (device_name.Contains("JARGB_V2_3"))
            {
                MainData.SetRegKey("LED", "MB_JARGB_V2_Support3", "", RegistryValueKind.String);
                MainData.SetRegKey("LED", "MB_JARGB_V2_Info3", "", RegistryValueKind.String);
                await Task.Delay(10);

                MainData.SetRegKey("LED", "MB_JARGB_V2", "SCAN3", RegistryValueKind.String);

                jargb_page = MainData.GetRegKey("LED", "MB_JARGB_V2_Page3");
                int tryCount = 0;
                while (tryCount < 100)
                {
                    jargb_info = MainData.GetRegKey("LED", "MB_JARGB_V2_Info3");
                    tryCount++;
                    await Task.Delay(50);
                    if (!jargb_info.Equals(string.Empty))
                    {
                        break;
                    }
                }

                jargb_support = MainData.GetRegKey("LED", "MB_JARGB_V2_Support3");
                jargb_v2_index = 2;
                MainData.Led_Settings[2].Clear();
            }

            // If the poll timed out, jargb_info is empty and the parser adds nothing, so the
            // port's list stays empty after the clear above.
            ParserJargbV2InfoToLed_Settings(jargb_v2_index, jargb_info);

            JargbV2_Scan_Grid.Visibility = Visibility.Collapsed;

            // The basic view must be built after parsing, because it shows one row per parsed
            // segment. The advanced view rebuilds every LED shape from the same list.
            JARGB_V2_GeneraterBasicUI(jargb_v2_index, selectedIndex);
            JARGB_V2_GeneraterAdvanUI(jargb_v2_index);
            // If the support value contains "FALSE,3", message 1 is shown, but the views built
            // above stay in place.
            if (jargb_support.Contains("FALSE,3"))
            {
                Show_Message_Style_1(1);
            }

            // No reply means the first-generation basic layout is shown, with the style from the
            // part item and the basic page forced visible.
            if (jargb_info.Equals(string.Empty))
            {
                JargbV2_Setting_Grid.Visibility = Visibility.Collapsed;
                JargbV2_Basic_Gen1_Grid.Visibility = Visibility.Visible;
                Jargb_V2_Gen1_ComboBox_Style.SelectedIndex = MainData.List_PartItem[selectedIndex].StyleSelectIndex;

                JargbV2_Basic_Gen2_Grid.Visibility = Visibility.Hidden;

                JargbV2_SettingPage_Basic.Visibility = Visibility.Visible;
                JargbV2_SettingPage_Advanced.Visibility = Visibility.Hidden;
            }
            else
            {
                JargbV2_Setting_Grid.Visibility = Visibility.Visible;

                JargbV2_Basic_Gen1_Grid.Visibility = Visibility.Hidden;
                JargbV2_Basic_Gen2_Grid.Visibility = Visibility.Visible;
                // Only the exact text "Advanced" opens the advanced page. Any other value,
                // including an empty one, opens the basic page.
                if (jargb_page.Equals("Advanced"))
                {
                    JargbV2_Advanced_RadioButton.IsChecked = true;
                    JargbV2_SettingPage_Basic.Visibility = Visibility.Hidden;
                    JargbV2_SettingPage_Advanced.Visibility = Visibility.Visible;
                }
                else
                {
                    JargbV2_Basic_RadioButton.IsChecked = true;
                    JargbV2_SettingPage_Basic.Visibility = Visibility.Visible;
                    JargbV2_SettingPage_Advanced.Visibility = Visibility.Hidden;
                }
            }

            // After the views are set up, the palette is hidden, the button is re-enabled and the
            // loading animation is stopped.
            JargbV2_Palette_Grid.Visibility = Visibility.Collapsed;
            btn.IsEnabled = true;
            story.Stop();
            Canvas_Loading.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Fills the three MainData basic lists from a comma-separated value of 8 groups, each
        /// group being a style name, speed and brightness.
        /// </summary>
        private void JARGB_V2_Parser_Basic_SaveDataReg(string jargb_basic_info)
        {
            MainData.JargbV2_Gen2_Basic_Style.Clear();
            MainData.JargbV2_Gen2_Basic_Speed.Clear();
            MainData.JargbV2_Gen2_Basic_Brightness.Clear();

            string[] split_jargb_info = jargb_basic_info.Split(',');

            // Any field count other than 24, including the single empty field that an empty string
            // splits into, gives 8 default entries of Rainbow, speed 1 and brightness 5. After
            // this method, each list always holds 8 entries.
            if (split_jargb_info.Count() != 24)
            {
                for (int i = 0; i < 8; i++)
                {
                    MainData.JargbV2_Gen2_Basic_Style.Add("Rainbow");
                    MainData.JargbV2_Gen2_Basic_Speed.Add(1);
                    MainData.JargbV2_Gen2_Basic_Brightness.Add(5);
                }
                return;
            }

            for (int i = 0; i < 8; i++)
            {
                // Group i starts at field i*3. With "Rainbow,1,5,Breathing,2,3,…", segment 2 (i =
                // 1) gets Breathing, speed 2 and brightness 3.
                MainData.JargbV2_Gen2_Basic_Style.Add(split_jargb_info[i * 3 + 0]);
                // Convert.ToInt32 throws for text that is not a number, and this method does not
                // catch it.
                MainData.JargbV2_Gen2_Basic_Speed.Add(Convert.ToInt32(split_jargb_info[i * 3 + 1]));
                MainData.JargbV2_Gen2_Basic_Brightness.Add(Convert.ToInt32(split_jargb_info[i * 3 + 2]));
            }
        }

        /// <summary>
        /// Loads the port's saved basic styles and shows one style row for each parsed segment, up
        /// to 8, selecting the saved style in each row's combo box.
        /// </summary>
        private void JARGB_V2_GeneraterBasicUI(int jargb_v2_index, int selectedIndex)
        {
            MainData.JargbV2_Gen2_Basic_Style.Clear();
            MainData.JargbV2_Gen2_Basic_Speed.Clear();
            MainData.JargbV2_Gen2_Basic_Brightness.Clear();

            // The registry suffix is one-based, so port index 1 reads MB_JARGB_V2_Basic2.
            int jargb_v2_index1 = jargb_v2_index + 1;
            string jargb_basic_info = MainData.GetRegKey("LED", "MB_JARGB_V2_Basic" + jargb_v2_index1.ToString());

            // The lists cleared above are cleared again inside this call and then always refilled
            // to 8 entries, so the indexes 0 to 7 used below always exist.
            JARGB_V2_Parser_Basic_SaveDataReg(jargb_basic_info);

            // Row k is visible only when the port has at least k segments. With 3 segments, rows 1
            // to 3 are shown and rows 4 to 8 are hidden. A hidden row keeps its earlier combo box
            // selection.
            if (MainData.Led_Settings[jargb_v2_index].Count >= 1)
            {
                JargbV2_Basic_Grid1.Visibility = Visibility.Visible;
                // The combo box index is the position of the saved name in
                // listJargbV2BasicStyleString. If no name matches, SelectedIndex is left
                // unchanged.
                for(int i=0; i< listJargbV2BasicStyleString.Count; i++)
                {
                    if(listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[0]))
                    {
                        Jargb_V2_ComboBox_Style1.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
                JargbV2_Basic_Grid1.Visibility = Visibility.Hidden;

            if (MainData.Led_Settings[jargb_v2_index].Count >= 2)
            {
                JargbV2_Basic_Grid2.Visibility = Visibility.Visible;
                for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                {
                    if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[1]))
                    {
                        Jargb_V2_ComboBox_Style2.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
                JargbV2_Basic_Grid2.Visibility = Visibility.Hidden;

            if (MainData.Led_Settings[jargb_v2_index].Count >= 3)
            {
                JargbV2_Basic_Grid3.Visibility = Visibility.Visible;
                for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                {
                    if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[2]))
                    {
                        Jargb_V2_ComboBox_Style3.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
                JargbV2_Basic_Grid3.Visibility = Visibility.Hidden;

            if (MainData.Led_Settings[jargb_v2_index].Count >= 4)
            {
                JargbV2_Basic_Grid4.Visibility = Visibility.Visible;
                for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                {
                    if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[3]))
                    {
                        Jargb_V2_ComboBox_Style4.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
                JargbV2_Basic_Grid4.Visibility = Visibility.Hidden;

            if (MainData.Led_Settings[jargb_v2_index].Count >= 5)
            {
                JargbV2_Basic_Grid5.Visibility = Visibility.Visible;
                for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                {
                    if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[4]))
                    {
                        Jargb_V2_ComboBox_Style5.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
                JargbV2_Basic_Grid5.Visibility = Visibility.Hidden;

            if (MainData.Led_Settings[jargb_v2_index].Count >= 6)
            {
                JargbV2_Basic_Grid6.Visibility = Visibility.Visible;
                for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                {
                    if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[5]))
                    {
                        Jargb_V2_ComboBox_Style6.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
                JargbV2_Basic_Grid6.Visibility = Visibility.Hidden;

            if (MainData.Led_Settings[jargb_v2_index].Count >= 7)
            {
                JargbV2_Basic_Grid7.Visibility = Visibility.Visible;
                for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                {
                    if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[6]))
                    {
                        Jargb_V2_ComboBox_Style7.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
                JargbV2_Basic_Grid7.Visibility = Visibility.Hidden;

            if (MainData.Led_Settings[jargb_v2_index].Count >= 8)
            {
                JargbV2_Basic_Grid8.Visibility = Visibility.Visible;
                for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                {
                    if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[7]))
                    {
                        Jargb_V2_ComboBox_Style8.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
                JargbV2_Basic_Grid8.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Rebuilds the advanced view: it clears the earlier shapes, then draws a numbered label
        /// per segment and one Path per LED, and records each Path with a zeroed colour in
        /// MainData.Custom_Led_Setting.
        /// </summary>
        private void JARGB_V2_GeneraterAdvanUI(int jargb_v2_index)
        {
            // Shapes and labels from the earlier build are removed first. Otherwise a new build
            // would be drawn on top of the old one.
            ClearPathElement();
            ClearTextBlockElement();
            // A new 3 by 240 array replaces the stored settings of all three ports, not only this
            // one, and drops every colour that ParserJargbV2AdvancedInfo applied before.
            MainData.Custom_Led_Setting = new Custom_LED_Setting[3,240];
            // Drawing starts at x 594 and y 824. Each LED moves x on by 56, and each new row moves
            // y down by 68.
            int x_offset = 0x252;
            int y_offset = 0x338;

            // LedTotalID runs across all segments, so with segments of 10 and 5 LEDs the second
            // segment uses indexes 10 to 14.
            int LedTotalID = 0;
            for (int i = 0; i < MainData.Led_Settings[jargb_v2_index].Count; i++)
            {
                TextBlock textBlock = new TextBlock();
                textBlock.HorizontalAlignment = HorizontalAlignment.Left;
                textBlock.VerticalAlignment = VerticalAlignment.Top;
                textBlock.FontFamily = new FontFamily("Segoe UI");
                textBlock.FontSize = 20f;
                textBlock.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                textBlock.Text = (i+1).ToString();
                // The segment label sits 85 to the left of the current position and 6 lower. After
                // a row wrap, that places it left of the row's first LED.
                textBlock.Margin = new Thickness(x_offset - 85, y_offset + 6, 0, 0);
                JargbV2_Advaned_DynamicGenerate.Children.Add(textBlock);

                // Both counters advance together, so LedTotalID stays the running index of the LED
                // being drawn.
                for (int j=0; j < MainData.Led_Settings[jargb_v2_index][i].LED_Num;LedTotalID++, j++)
                {
                    Path path = new Path();
                    // TryFindResource returns null when the resource is missing, and the Path then
                    // has no style.
                    path.Style = TryFindResource("ML_JARGB_V2_LightDefault") as Style;
                    path.StrokeThickness = 3;
                    path.Stroke = new SolidColorBrush(Color.FromArgb(255, 207, 209, 213));
                    path.HorizontalAlignment = HorizontalAlignment.Left;
                    path.VerticalAlignment = VerticalAlignment.Top;
                    path.Margin = new Thickness(x_offset, y_offset, 0, 0);
                    JargbV2_Advaned_DynamicGenerate.Children.Add(path);

                    // The tag holds the same running index that ParserJargbV2AdvancedInfo uses to
                    // find this LED.
                    MainData.Custom_Led_Setting[jargb_v2_index, LedTotalID].tag = LedTotalID.ToString();
                    MainData.Custom_Led_Setting[jargb_v2_index, LedTotalID].path = path;
                    MainData.Custom_Led_Setting[jargb_v2_index, LedTotalID].check = false;
                    MainData.Custom_Led_Setting[jargb_v2_index, LedTotalID].fill_r = 0;
                    MainData.Custom_Led_Setting[jargb_v2_index, LedTotalID].fill_g = 0;
                    MainData.Custom_Led_Setting[jargb_v2_index, LedTotalID].fill_b = 0;

                    // A row ends after every 30th LED of a segment and after its last LED. A
                    // 45-LED segment gives rows of 30 and 15. A one-LED segment does not end its
                    // row, because j is 0 there, so the next segment starts on the same row.
                    if (!j.Equals(0) && ((j + 1) % 30 == 0 || j + 1 == MainData.Led_Settings[jargb_v2_index][i].LED_Num))
                    {
                        x_offset = 0x252;
                        y_offset += 0x44;
                    }
                    else
                    {
                        x_offset += 0x38;
                    }
                }
            }


            // Three fixed scale labels, "1", "15" and "30", are drawn at set positions after the
            // LEDs, whatever the segment count.
            TextBlock textBlock1 = new TextBlock();
            textBlock1.HorizontalAlignment = HorizontalAlignment.Left;
            textBlock1.VerticalAlignment = VerticalAlignment.Top;
            textBlock1.FontFamily = new FontFamily("Segoe UI");
            textBlock1.FontSize = 20f;
            textBlock1.Foreground = new SolidColorBrush(Color.FromRgb(177, 186, 199));
            textBlock1.Text = "1";
            textBlock1.Margin = new Thickness(600, 1346, 0, 0);
            JargbV2_Advaned_DynamicGenerate.Children.Add(textBlock1);

            TextBlock textBlock2 = new TextBlock();
            textBlock2.HorizontalAlignment = HorizontalAlignment.Left;
            textBlock2.VerticalAlignment = VerticalAlignment.Top;
            textBlock2.FontFamily = new FontFamily("Segoe UI");
            textBlock2.FontSize = 20f;
            textBlock2.Foreground = new SolidColorBrush(Color.FromRgb(177, 186, 199));
            textBlock2.Text = "15";
            textBlock2.Margin = new Thickness(1324+60, 1346, 0, 0);
            JargbV2_Advaned_DynamicGenerate.Children.Add(textBlock2);

            TextBlock textBlock3 = new TextBlock();
            textBlock3.HorizontalAlignment = HorizontalAlignment.Left;
            textBlock3.VerticalAlignment = VerticalAlignment.Top;
            textBlock3.FontFamily = new FontFamily("Segoe UI");
            textBlock3.FontSize = 20f;
            textBlock3.Foreground = new SolidColorBrush(Color.FromRgb(177, 186, 199));
            textBlock3.Text = "30";
            textBlock3.Margin = new Thickness(2164+60, 1346, 0, 0);
            JargbV2_Advaned_DynamicGenerate.Children.Add(textBlock3);
        }

        /// <summary>
        /// Removes TextBlocks from the advanced panel only by their text: "1" to "8" for segment
        /// labels and "15" and "30" for the scale. Any other TextBlock in the panel with one of
        /// these texts is removed too.
        /// </summary>
        private void ClearTextBlockElement()
        {
            List<TextBlock> engineParts = new List<TextBlock>();

            foreach (TextBlock element in JargbV2_Advaned_DynamicGenerate.Children.OfType<TextBlock>())
            {
                if (element.Text.Equals("1") || element.Text.Equals("2") || element.Text.Equals("3") || element.Text.Equals("4") ||
                    element.Text.Equals("5") || element.Text.Equals("6") || element.Text.Equals("7") || element.Text.Equals("8") || element.Text.Equals("15") || element.Text.Equals("30"))
                    engineParts.Add(element);
            }

            // Removal happens after the enumeration has finished, because changing Children while
            // it is being enumerated throws InvalidOperationException.
            for (int i = engineParts.Count - 1; i >= 0; i--)
            {
                JargbV2_Advaned_DynamicGenerate.Children.Remove(engineParts[i]);
                engineParts.RemoveAt(i);
            }
        }

        /// <summary>
        /// Removes every Path from the advanced panel, not only the LED shapes, using the same
        /// collect-then-remove order as ClearTextBlockElement.
        /// </summary>
        public void ClearPathElement()
        {
            List<Path> engineParts = new List<Path>();

            foreach (Path element in JargbV2_Advaned_DynamicGenerate.Children.OfType<Path>())
            {
                engineParts.Add(element);
            }

            for (int i = engineParts.Count - 1; i >= 0; i--)
            {
                JargbV2_Advaned_DynamicGenerate.Children.Remove(engineParts[i]);
                engineParts.RemoveAt(i);
            }
        }

        #endregion
    }
}
