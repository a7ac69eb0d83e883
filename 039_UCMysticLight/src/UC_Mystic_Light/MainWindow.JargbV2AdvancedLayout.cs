/*
 * Builds the WPF shapes that stand for single LEDs of the chosen lighting entries, and opens or
 * closes the settings popup for one entry. Two builders draw only the entry picked by
 * iCurrentSettingLedIndex: one lays it out in rows of up to 30, the other as a ring whose offsets
 * come from calCircle. A third builder draws every entry, each with a name box and a settings
 * button. Each builder reads MainData.Led_Settings_MB800 or MainData.Led_Settings, chosen by the
 * first chipset of the current part. Each stores every shape it makes in
 * MainData.Custom_Led_Setting, with the checked flag and fill cleared, at a slot that counts LEDs
 * across all entries in order. Because all three count slots the same way, the shapes built last
 * replace earlier ones in the same slots.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Media;
using System.Security.Principal;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Mystic_Light
{
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        #region JARGB V2 OneDevice
        /// <summary>
        /// Clears the one-device panel and lays out the selected entry's LEDs in rows of 30, placed
        /// 46 apart across and 74 apart down. It then adds the column labels 1, 15 and 30 one row
        /// below the last row of LEDs.
        /// </summary>
        internal void JARGB_V2_OneDevice_GeneraterAdvanUI(int jargb_v2_index)
        {
            // Clearing removes the shapes of any earlier build, but their Custom_Led_Setting slots
            // still point at them until the loop below overwrites those slots.
            this.JargbV2_Advaned_OneDevice_DynamicGenerate.Children.Clear();
            // num1 and num2 are the next LED's left and top margins; num3 is its slot in
            // Custom_Led_Setting, which starts after all LEDs of earlier entries.
            int num1 = 150;
            int num2 = 259;
            int num3 = 0;
            // Chipest[0] decides which settings table is read; CurrentPartIndex is used as is
            // here, with no fallback for -1.
            if (MainData.List_PartItem[this.CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
            {
                for (int g = 0; g < MainData.Led_Settings_MB800[jargb_v2_index].Count; ++g)
                {
                    // Entries other than the selected one draw nothing but still advance num3, so
                    // slot numbers match those used by JARGB_V2_GeneraterAdvanUI. If no entry
                    // matches iCurrentSettingLedIndex, no LED is drawn and only the labels are
                    // added.
                    if (g != this.iCurrentSettingLedIndex)
                    {
                        num3 += (int)MainData.Led_Settings_MB800[jargb_v2_index][g].LED_Num;
                    }
                    else
                    {
                        // num4 counts full rows of 30 and num5 the LEDs left over; together they
                        // decide how far the block is pulled up around the starting top of 259.
                        int num4 = (int)MainData.Led_Settings_MB800[jargb_v2_index][g].LED_Num / 30;
                        int num5 = (int)MainData.Led_Settings_MB800[jargb_v2_index][g].LED_Num % 30;
                        // Every count except exactly 30 is raised by 37 per full row, half a row
                        // step. For 60 LEDs num2 becomes 259 - 74 = 185, and for 45 it becomes
                        // 222. Below 30 num4 is 0, so nothing moves, and exactly 30 keeps its
                        // single row at 259.
                        if (num4 != 1 || num5 != 0)
                        {
                            num2 -= 37 * num4;
                        }
                        // One shape per LED; num3 rises with each, so this entry's slots are
                        // consecutive.
                        for (int index = 0; index < (int)MainData.Led_Settings_MB800[jargb_v2_index][g].LED_Num; ++index)
                        {
                            System.Windows.Shapes.Path path1 = new System.Windows.Shapes.Path();
                            // TryFindResource gives null when the key is missing, leaving the
                            // default style. The stroke values set after it are local values,
                            // which win over any setters in the style.
                            path1.Style = TryFindResource("ML_JARGB_V2_OneDevice_LightDefault") as System.Windows.Style;
                            path1.StrokeThickness = 3.0;
                            path1.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, 207, 209, 213));
                            path1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            path1.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                            path1.Margin = new Thickness(num1, num2, 0.0, 0.0);
                            this.JargbV2_Advaned_OneDevice_DynamicGenerate.Children.Add((UIElement)path1);
                            // Records the new shape and clears its checked flag and fill, so no
                            // selection or colour from an earlier build stays in this slot.
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].tag = num3.ToString();
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].path = path1;
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].check = false;
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].fill_r = (byte)(0);
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].fill_g = (byte)(0);
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].fill_b = (byte)(0);
                            // The row ends after every 30th LED and after the entry's last LED,
                            // but index 0 never ends it, so a single LED leaves num1 at 196.
                            // Example for 31 LEDs: indices 0 to 28 step right, 29 wraps to a new
                            // row, and 30 is the last, so it wraps again.
                            if (index.Equals(0) || (!((index + 1) % 30).Equals(0) && !(index + 1).Equals((int)MainData.Led_Settings_MB800[jargb_v2_index][g].LED_Num)))
                            {
                                num1 += 46;
                            }
                            else
                            {
                                num1 = 150;
                                num2 += 74;
                            }
                            ++num3;
                        }
                    }
                }
            }
            else
            {
                // Same layout as the MB800 branch, reading MainData.Led_Settings instead.
                for (int index1 = 0; index1 < MainData.Led_Settings[jargb_v2_index].Count; ++index1)
                {
                    if (index1 != this.iCurrentSettingLedIndex)
                    {
                        num3 += (int)MainData.Led_Settings[jargb_v2_index][index1].LED_Num;
                    }
                    else
                    {
                        // Same row count and remainder as above, from this table's LED_Num.
                        int num4 = (int)MainData.Led_Settings[jargb_v2_index][index1].LED_Num / 30;
                        int num5 = (int)MainData.Led_Settings[jargb_v2_index][index1].LED_Num % 30;
                        if (num4 != 1 || num5 != 0)
                        {
                            num2 -= 37 * num4;
                        }
                        for (int index2 = 0; index2 < (int)MainData.Led_Settings[jargb_v2_index][index1].LED_Num; ++index2)
                        {
                            System.Windows.Shapes.Path path2 = new System.Windows.Shapes.Path();
                            path2.Style = TryFindResource("ML_JARGB_V2_OneDevice_LightDefault") as System.Windows.Style;
                            path2.StrokeThickness = 3.0;
                            path2.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, 207, 209, 213));
                            path2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            path2.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                            path2.Margin = new Thickness(num1, num2, 0.0, 0.0);
                            this.JargbV2_Advaned_OneDevice_DynamicGenerate.Children.Add((UIElement)path2);
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].tag = num3.ToString();
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].path = path2;
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].check = false;
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].fill_r = (byte)(0);
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].fill_g = (byte)(0);
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].fill_b = (byte)(0);
                            // Same wrap rule as the MB800 branch: after each 30th LED and after
                            // the last, never at index 0.
                            if (index2.Equals(0) || (!((index2 + 1) % 30).Equals(0) && !(index2 + 1).Equals((int)MainData.Led_Settings[jargb_v2_index][index1].LED_Num)))
                            {
                                num1 += 46;
                            }
                            else
                            {
                                num1 = 150;
                                num2 += 74;
                            }
                            ++num3;
                        }
                    }
                }
            }
            // num1 back at 150 means the last LED wrapped, so num2 is taken back one row to the
            // last drawn row. Example for 30 LEDs: num2 ends at 333, drops to 259, and the labels
            // land at 333, one row below the LEDs.
            if (num1 == 150)
            {
                num2 -= 74;
            }
            // The labels sit 6 to the right of columns 1, 15 and 30: 150 + 6 = 156, 150 + 14 × 46
            // + 6 = 800, and 150 + 29 × 46 + 6 = 1490. They are added whatever the LED count, even
            // when fewer than 15 or 30 LEDs exist.
            this.JargbV2_Advaned_OneDevice_DynamicGenerate.Children.Add((UIElement)new System.Windows.Controls.TextBlock()
            {
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                VerticalAlignment = System.Windows.VerticalAlignment.Top,
                FontFamily = new System.Windows.Media.FontFamily("Segoe UI"),
                FontSize = 20.0,
                Foreground = (System.Windows.Media.Brush)new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)177, (byte)186, (byte)199)),
                Text = "1",
                Margin = new Thickness(156.0, (double)(num2 + 74), 0.0, 0.0)
            });
            this.JargbV2_Advaned_OneDevice_DynamicGenerate.Children.Add((UIElement)new System.Windows.Controls.TextBlock()
            {
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                VerticalAlignment = System.Windows.VerticalAlignment.Top,
                FontFamily = new System.Windows.Media.FontFamily("Segoe UI"),
                FontSize = 20.0,
                Foreground = (System.Windows.Media.Brush)new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)177, (byte)186, (byte)199)),
                Text = "15",
                Margin = new Thickness(800.0, (double)(num2 + 74), 0.0, 0.0)
            });
            this.JargbV2_Advaned_OneDevice_DynamicGenerate.Children.Add((UIElement)new System.Windows.Controls.TextBlock()
            {
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                VerticalAlignment = System.Windows.VerticalAlignment.Top,
                FontFamily = new System.Windows.Media.FontFamily("Segoe UI"),
                FontSize = 20.0,
                Foreground = (System.Windows.Media.Brush)new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)177, (byte)186, (byte)199)),
                Text = "30",
                Margin = new Thickness(1490.0, (double)(num2 + 74), 0.0, 0.0)
            });
        }
        /// <summary>
        /// Returns LedNumber points evenly spaced on a circle of radius 178 around (0,0), starting
        /// at (178,0) and stepping 360/LedNumber degrees. Screen Y points down, so the order runs
        /// clockwise. Each coordinate is rounded by Convert.ToInt32, which rounds halves to even.
        /// Example for 4: (178,0), (0,178), (-178,0), (0,-178). For 0 the step is infinite, but the
        /// loop never runs, so the list is empty.
        /// </summary>
        private void calCircle(int LedNumber, out List<System.Windows.Point> result)
        {
            double num = 360.0 / (double)LedNumber;
            result = new List<System.Windows.Point>();
            for (int index = 0; index < LedNumber; ++index)
            {
                System.Windows.Point point = new System.Windows.Point(178.0, 0.0);
                // Degrees become radians. Because the start point's y is 0, the rotation reduces
                // to (178 cos a, 178 sin a), and the tiny cosine left at 90 degrees rounds to 0.
                double a = num * (double)index * Math.PI / 180.0;
                int x = (int)point.X;
                int y = (int)point.Y;
                point.X = (double)Convert.ToInt32((double)x * Math.Cos(a) - (double)y * Math.Sin(a));
                point.Y = (double)Convert.ToInt32((double)x * Math.Sin(a) + (double)y * Math.Cos(a));
                result.Add(point);
            }
        }
        /// <summary>
        /// Clears the one-device panel and draws the selected entry's LEDs as a ring of radius 178
        /// centred on left 800, top 259. It adds one shape per point from calCircle, with no row
        /// wrapping and no labels.
        /// </summary>
        internal void JARGB_V2_OneDevice_GeneraterAdvanUICircle(int jargb_v2_index)
        {
            this.JargbV2_Advaned_OneDevice_DynamicGenerate.Children.Clear();
            int num1 = 800;
            int num2 = 259;
            // num3 counts slots across earlier entries exactly as in the row layout, so a given
            // LED keeps its Custom_Led_Setting slot in both shapes.
            int num3 = 0;
            if (MainData.List_PartItem[this.CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
            {
                for (int g = 0; g < MainData.Led_Settings_MB800[jargb_v2_index].Count; ++g)
                {
                    if (g != this.iCurrentSettingLedIndex)
                    {
                        num3 += (int)MainData.Led_Settings_MB800[jargb_v2_index][g].LED_Num;
                    }
                    else
                    {
                        List<System.Windows.Point> result;
                        // The point list has one entry per LED, so result[index] is in range for
                        // every pass of this loop.
                        this.calCircle((int)MainData.Led_Settings_MB800[jargb_v2_index][g].LED_Num, out result);
                        for (int index = 0; index < (int)MainData.Led_Settings_MB800[jargb_v2_index][g].LED_Num; ++index)
                        {
                            System.Windows.Shapes.Path path1 = new System.Windows.Shapes.Path();
                            path1.Style = TryFindResource("ML_JARGB_V2_OneDevice_LightDefault") as System.Windows.Style;
                            path1.StrokeThickness = 3.0;
                            path1.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, 207, 209, 213));
                            path1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            path1.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                            // The circle offset is added to the fixed centre. With left and top
                            // alignment the margin places each shape's top-left corner, so the
                            // ring is traced by corners rather than by shape centres.
                            path1.Margin = new Thickness((double)num1 + result[index].X, (double)num2 + result[index].Y, 0.0, 0.0);
                            this.JargbV2_Advaned_OneDevice_DynamicGenerate.Children.Add((UIElement)path1);
                            // Same slot reset as the row layout, so switching between the two
                            // shapes moves the slot to the newest shape.
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].tag = num3.ToString();
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].path = path1;
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].check = false;
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].fill_r = (byte)(0);
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].fill_g = (byte)(0);
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].fill_b = (byte)(0);
                            ++num3;
                        }
                    }
                }
            }
            else
            {
                // Mirrors the MB800 branch over MainData.Led_Settings.
                for (int index1 = 0; index1 < MainData.Led_Settings[jargb_v2_index].Count; ++index1)
                {
                    if (index1 != this.iCurrentSettingLedIndex)
                    {
                        num3 += (int)MainData.Led_Settings[jargb_v2_index][index1].LED_Num;
                    }
                    else
                    {
                        List<System.Windows.Point> result;
                        this.calCircle((int)MainData.Led_Settings[jargb_v2_index][index1].LED_Num, out result);
                        for (int index2 = 0; index2 < (int)MainData.Led_Settings[jargb_v2_index][index1].LED_Num; ++index2)
                        {
                            System.Windows.Shapes.Path path2 = new System.Windows.Shapes.Path();
                            path2.Style = TryFindResource("ML_JARGB_V2_OneDevice_LightDefault") as System.Windows.Style;
                            path2.StrokeThickness = 3.0;
                            path2.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, 207, 209, 213));
                            path2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            path2.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                            path2.Margin = new Thickness((double)num1 + result[index2].X, (double)num2 + result[index2].Y, 0.0, 0.0);
                            this.JargbV2_Advaned_OneDevice_DynamicGenerate.Children.Add((UIElement)path2);
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].tag = num3.ToString();
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].path = path2;
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].check = false;
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].fill_r = (byte)(0);
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].fill_g = (byte)(0);
                            MainData.Custom_Led_Setting[jargb_v2_index, num3].fill_b = (byte)(0);
                            ++num3;
                        }
                    }
                }
            }
        }
        public Func<object> JARGB_V2_OneDevice_ColorChangeCallBack()
        {
            int num = this.Grid_JARGB_V2_OneDevice_ColorPalette.Visibility.Equals((object)System.Windows.Visibility.Visible) ? 1 : 0;
            return (Func<object>)null;
        }
        #endregion

        /// <summary>
        /// Shows the full advanced view and rebuilds it. For every entry of the chosen table it
        /// adds a name box, a settings button and one LED shape per LED, in rows of up to 30
        /// starting at left 594. It then adds the column labels 1, 15 and 30 at a fixed height.
        /// </summary>
        private void JARGB_V2_GeneraterAdvanUI(int jargb_v2_index)
        {
            // These controls are made visible on every call, before the panel is rebuilt.
            this.JargbV2_Advaned_DynamicGenerate.Visibility = System.Windows.Visibility.Visible;
            this.Canvas_Advanced_SelectScope.Visibility = System.Windows.Visibility.Visible;
            this.JARGB_V2_Advance_Scan.Visibility = System.Windows.Visibility.Visible;
            this.RadioButton_Advanced_Select.Visibility = System.Windows.Visibility.Visible;
            this.RadioButton_Advanced_Magic.Visibility = System.Windows.Visibility.Visible;
            this.tbLED.Visibility = System.Windows.Visibility.Visible;
            this.Button_Apply.Visibility = System.Windows.Visibility.Visible;
            this.JargbV2_Basic_RadioButton.Visibility = System.Windows.Visibility.Visible;
            this.JargbV2_Advanced_RadioButton.Visibility = System.Windows.Visibility.Visible;
            // Every entry is redrawn below, so every slot up to the total LED count is rewritten
            // after this clear.
            this.JargbV2_Advaned_DynamicGenerate.Children.Clear();
            try
            {
                // The fourth '|' field of the current button's Tag is read as a device count:
                // above 1 the device picker shows, otherwise it is hidden. A missing tag, too few
                // fields or a non-number throws and is swallowed, leaving the picker as it was.
                if (Convert.ToInt32(this.CurrentTbtn.Tag.ToString().Split('|')[3]) > 1)
                    this.ComboBox_Device.Visibility = System.Windows.Visibility.Visible;
                else
                    this.ComboBox_Device.Visibility = System.Windows.Visibility.Hidden;
            }
            catch
            {
            }
            // Runs before the loop reads MainWindow.JARGB_V2_Data for entry names. A fresh button
            // list replaces the old one, so its order matches the entries built below.
            this.GetJargb_V2_UI_Data();
            this.lButton_JARGB_V2_Advance_Setting = new List<System.Windows.Controls.Button>();
            // num1 and num2 are the next LED's left and top; num3 is its Custom_Led_Setting slot,
            // counted across all entries.
            double num1 = 594.0;
            double num2 = 824.0;
            int num3 = 0;
            // A CurrentPartIndex of -1 falls back to part 0 here; the one-device builders have no
            // such fallback.
            if (MainData.List_PartItem[this.CurrentPartIndex != -1 ? this.CurrentPartIndex : 0].Chipest[0] == EnumChipest.NUC126_MB800)
            {
                // JARGB_V2_Data is read with the same entry index, so it needs at least as many
                // items as this settings list.
                for (int index1 = 0; index1 < MainData.Led_Settings_MB800[jargb_v2_index].Count; ++index1)
                {
                    Border border = new Border();
                    border.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    border.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    border.Width = 310.0;
                    border.Height = 60.0;
                    // The 310-wide name box ends 110 left of the first LED, and its text is
                    // right-aligned so each name sits against its LED row. Both the box and the
                    // button take the position left by the previous entry.
                    border.Margin = new Thickness(num1 - 420.0, num2 - 15.0, 0.0, 0.0);
                    border.Child = (UIElement)new System.Windows.Controls.TextBlock()
                    {
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                        VerticalAlignment = System.Windows.VerticalAlignment.Center,
                        TextWrapping = System.Windows.TextWrapping.Wrap,
                        FontFamily = new System.Windows.Media.FontFamily("Segoe UI"),
                        FontSize = 24.0,
                        Foreground = (System.Windows.Media.Brush)new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)85, (byte)94, (byte)107)),
                        Text = MainWindow.JARGB_V2_Data[index1].ShowName
                    };
                    this.JargbV2_Advaned_DynamicGenerate.Children.Add((UIElement)border);
                    System.Windows.Controls.Button button = new System.Windows.Controls.Button();
                    button.Style = TryFindResource("Style_Button_JARGB_V2_Setting") as Style;
                    // The settings button sits 85 left of the first LED and 5 below the name box
                    // top. Buttons are added in entry order, so list position k is entry k.
                    button.Margin = new Thickness(num1 - 85.0, num2 - 10.0, 0.0, 0.0);
                    this.lButton_JARGB_V2_Advance_Setting.Add(button);
                    this.JargbV2_Advaned_DynamicGenerate.Children.Add((UIElement)button);
                    // Every entry is drawn here, not just the selected one, and num3 keeps
                    // counting, so entry k's LEDs take the slots after all LEDs of entries 0 to
                    // k-1.
                    for (int index2 = 0; index2 < (int)MainData.Led_Settings_MB800[jargb_v2_index][index1].LED_Num; ++index2)
                    {
                        System.Windows.Shapes.Path path = new System.Windows.Shapes.Path();
                        // Uses ML_JARGB_V2_LightDefault and steps of 56 across and 68 down, unlike
                        // the one-device view's 46 and 74.
                        path.Style = TryFindResource("ML_JARGB_V2_LightDefault") as Style;
                        path.StrokeThickness = 3.0;
                        path.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, 207, 209, 213));
                        path.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        path.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        path.Margin = new Thickness(num1, num2, 0.0, 0.0);
                        this.JargbV2_Advaned_DynamicGenerate.Children.Add((UIElement)path);
                        // Records the shape and clears check and fill, replacing any shape a
                        // one-device builder put in this slot.
                        MainData.Custom_Led_Setting[jargb_v2_index, num3].tag = num3.ToString();
                        MainData.Custom_Led_Setting[jargb_v2_index, num3].path = path;
                        MainData.Custom_Led_Setting[jargb_v2_index, num3].check = false;
                        MainData.Custom_Led_Setting[jargb_v2_index, num3].fill_r = (byte)(0);
                        MainData.Custom_Led_Setting[jargb_v2_index, num3].fill_g = (byte)(0);
                        MainData.Custom_Led_Setting[jargb_v2_index, num3].fill_b = (byte)(0);
                        // Wraps after every 30th LED and after the entry's last one, so an entry
                        // of two or more LEDs ends its row and the next entry starts at left 594,
                        // one row lower. A one-LED entry leaves num1 at 650 with num2 unchanged,
                        // and an empty entry moves nothing, so in both cases the next entry shares
                        // that row.
                        if (index2.Equals(0) || (!((index2 + 1) % 30).Equals(0) && !(index2 + 1).Equals((int)MainData.Led_Settings_MB800[jargb_v2_index][index1].LED_Num)))
                            num1 += 56.0;
                        else
                        {
                            num1 = 594.0;
                            num2 += 68.0;
                        }
                        ++num3;
                    }
                }
                // The labels use a fixed top of 1346 rather than the last row. Their lefts are 6
                // right of columns 1, 15 and 30: 594 + 6 = 600, 594 + 14 × 56 + 6 = 1384, and 594
                // + 29 × 56 + 6 = 2224.
                this.JargbV2_Advaned_DynamicGenerate.Children.Add((UIElement)new System.Windows.Controls.TextBlock()
                {
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                    VerticalAlignment = System.Windows.VerticalAlignment.Top,
                    FontFamily = new System.Windows.Media.FontFamily("Segoe UI"),
                    FontSize = 20.0,
                    Foreground = (System.Windows.Media.Brush)new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)177, (byte)186, (byte)199)),
                    Text = "1",
                    Margin = new Thickness(600.0, 1346.0, 0.0, 0.0)
                });
                this.JargbV2_Advaned_DynamicGenerate.Children.Add((UIElement)new System.Windows.Controls.TextBlock()
                {
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                    VerticalAlignment = System.Windows.VerticalAlignment.Top,
                    FontFamily = new System.Windows.Media.FontFamily("Segoe UI"),
                    FontSize = 20.0,
                    Foreground = (System.Windows.Media.Brush)new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)177, (byte)186, (byte)199)),
                    Text = "15",
                    Margin = new Thickness(1384.0, 1346.0, 0.0, 0.0)
                });
                this.JargbV2_Advaned_DynamicGenerate.Children.Add((UIElement)new System.Windows.Controls.TextBlock()
                {
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                    VerticalAlignment = System.Windows.VerticalAlignment.Top,
                    FontFamily = new System.Windows.Media.FontFamily("Segoe UI"),
                    FontSize = 20.0,
                    Foreground = (System.Windows.Media.Brush)new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)177, (byte)186, (byte)199)),
                    Text = "30",
                    Margin = new Thickness(2224.0, 1346.0, 0.0, 0.0)
                });
            }
            else
            {
                // Same layout as the MB800 branch, reading MainData.Led_Settings.
                for (int index1 = 0; index1 < MainData.Led_Settings[jargb_v2_index].Count; ++index1)
                {
                    Border border = new Border();
                    border.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    border.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    border.Width = 310.0;
                    border.Height = 60.0;
                    border.Margin = new Thickness(num1 - 420.0, num2 - 15.0, 0.0, 0.0);
                    border.Child = (UIElement)new System.Windows.Controls.TextBlock()
                    {
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                        VerticalAlignment = System.Windows.VerticalAlignment.Center,
                        TextWrapping = System.Windows.TextWrapping.Wrap,
                        FontFamily = new System.Windows.Media.FontFamily("Segoe UI"),
                        FontSize = 24.0,
                        Foreground = (System.Windows.Media.Brush)new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)85, (byte)94, (byte)107)),
                        Text = MainWindow.JARGB_V2_Data[index1].ShowName
                    };
                    this.JargbV2_Advaned_DynamicGenerate.Children.Add((UIElement)border);
                    System.Windows.Controls.Button button = new System.Windows.Controls.Button();
                    button.Style = TryFindResource("Style_Button_JARGB_V2_Setting") as Style;
                    button.Margin = new Thickness(num1 - 85.0, num2 - 10.0, 0.0, 0.0);
                    this.lButton_JARGB_V2_Advance_Setting.Add(button);
                    this.JargbV2_Advaned_DynamicGenerate.Children.Add((UIElement)button);
                    // One shape per LED of this entry; num3 carries on from the previous entry
                    // here as well.
                    for (int index2 = 0; index2 < (int)MainData.Led_Settings[jargb_v2_index][index1].LED_Num; ++index2)
                    {
                        System.Windows.Shapes.Path path = new System.Windows.Shapes.Path();
                        path.Style = TryFindResource("ML_JARGB_V2_LightDefault") as Style;
                        path.StrokeThickness = 3.0;
                        path.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, 207, 209, 213));
                        path.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        path.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        path.Margin = new Thickness(num1, num2, 0.0, 0.0);
                        this.JargbV2_Advaned_DynamicGenerate.Children.Add((UIElement)path);
                        MainData.Custom_Led_Setting[jargb_v2_index, num3].tag = num3.ToString();
                        MainData.Custom_Led_Setting[jargb_v2_index, num3].path = path;
                        MainData.Custom_Led_Setting[jargb_v2_index, num3].check = false;
                        MainData.Custom_Led_Setting[jargb_v2_index, num3].fill_r = (byte)(0);
                        MainData.Custom_Led_Setting[jargb_v2_index, num3].fill_g = (byte)(0);
                        MainData.Custom_Led_Setting[jargb_v2_index, num3].fill_b = (byte)(0);
                        // Same wrap rule as the MB800 branch, with the row restarting at 594.
                        if (index2.Equals(0) || (!((index2 + 1) % 30).Equals(0) && !(index2 + 1).Equals((int)MainData.Led_Settings[jargb_v2_index][index1].LED_Num)))
                            num1 += 56.0;
                        else
                        {
                            num1 = 594.0;
                            num2 += 68.0;
                        }
                        ++num3;
                    }
                }
                // Same fixed labels and positions as the MB800 branch.
                this.JargbV2_Advaned_DynamicGenerate.Children.Add((UIElement)new System.Windows.Controls.TextBlock()
                {
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                    VerticalAlignment = System.Windows.VerticalAlignment.Top,
                    FontFamily = new System.Windows.Media.FontFamily("Segoe UI"),
                    FontSize = 20.0,
                    Foreground = (System.Windows.Media.Brush)new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)177, (byte)186, (byte)199)),
                    Text = "1",
                    Margin = new Thickness(600.0, 1346.0, 0.0, 0.0)
                });
                this.JargbV2_Advaned_DynamicGenerate.Children.Add((UIElement)new System.Windows.Controls.TextBlock()
                {
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                    VerticalAlignment = System.Windows.VerticalAlignment.Top,
                    FontFamily = new System.Windows.Media.FontFamily("Segoe UI"),
                    FontSize = 20.0,
                    Foreground = (System.Windows.Media.Brush)new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)177, (byte)186, (byte)199)),
                    Text = "15",
                    Margin = new Thickness(1384.0, 1346.0, 0.0, 0.0)
                });
                this.JargbV2_Advaned_DynamicGenerate.Children.Add((UIElement)new System.Windows.Controls.TextBlock()
                {
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                    VerticalAlignment = System.Windows.VerticalAlignment.Top,
                    FontFamily = new System.Windows.Media.FontFamily("Segoe UI"),
                    FontSize = 20.0,
                    Foreground = (System.Windows.Media.Brush)new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)177, (byte)186, (byte)199)),
                    Text = "30",
                    Margin = new Thickness(2224.0, 1346.0, 0.0, 0.0)
                });
            }
        }

        /// <summary>
        /// Toggles the settings popup. Opening refreshes the entry data and fills the popup from
        /// the entry at iCurrentSettingLedIndex; sender is not read, so that index must be set
        /// beforehand. Any click while the popup is not Collapsed, including when it is Hidden,
        /// closes it.
        /// </summary>
        public void JARGB_V2_Advance_Setting(object sender, RoutedEventArgs e)
        {
            if (this.PopSetting.Visibility == System.Windows.Visibility.Collapsed)
            {
                this.GetJargb_V2_UI_Data();
                // Only indices 0 to 7 are accepted; anything else is logged and the popup stays
                // collapsed.
                if (this.iCurrentSettingLedIndex < 0 || this.iCurrentSettingLedIndex > 7)
                {
                    MainData.LogMessage.WriteErrLog("Open PopMessage, iCurrentSettingLedIndex: " + this.iCurrentSettingLedIndex.ToString() + "(ERROR).");
                }
                else
                {
                    // The shown name goes into the edit box and is also kept in
                    // PopSettingLastName, so the name as it was on opening stays available after
                    // the box is edited.
                    this.tbEditDeviceName.Text = MainWindow.JARGB_V2_Data[this.iCurrentSettingLedIndex].ShowName;
                    this.PopSettingLastName = MainWindow.JARGB_V2_Data[this.iCurrentSettingLedIndex].ShowName;
                    // ShapeType 1 checks the circle option; any other value checks the line
                    // option. The other box is not unchecked here.
                    if (MainWindow.JARGB_V2_Data[this.iCurrentSettingLedIndex].ShapeType == 1)
                        this.chbSelectCircle.IsChecked = new bool?(true);
                    else
                        this.chbSelectLine.IsChecked = new bool?(true);
                    // The popup copies this control's own Visibility rather than a fixed Visible,
                    // so it shows only when the host does.
                    this.PopSetting.Visibility = this.Visibility;
                }
            }
            else
                this.PopSetting.Visibility = System.Windows.Visibility.Collapsed;
        }
    }
}
