/*
 * Handles mouse-driven LED selection on the advanced JARGB V2 settings canvas, where the LED row
 * is picked from the selected device's ShowName. A left-button press either opens the per-slot
 * setting when it lands on a slot button, or starts a rubber-band selection over that row's LED
 * path shapes; in "Magic" mode it also selects every LED sharing the clicked LED's style and fill
 * colour. Mouse move grows the rectangle for a plain Select drag. Button release, or leaving the
 * canvas mid-drag, removes the rectangle and, if any LED is checked, rebuilds the style combo box
 * and palette from the first checked LED. Selection lives in each Custom_Led_Setting entry's check
 * flag and stroke; bJargbV2_LB_Pressed and bJargbV2_Magic_LB_Pressed mark an active drag, and
 * Point_Key_Start/Point_Key_End hold its corners.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using CommonAPI;
using static UC_Mystic_Light.MainData;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        #region Advanced

        /// <summary>
        /// Acts only on the checked radio button in JargbV2_SettingPage_Advanced, whose name picks
        /// the mode; if none is checked, or the name matches neither case, the press does nothing.
        /// </summary>
        private void Canvas_Advanced_SelectScope_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            foreach (var targetRadioButton in JargbV2_SettingPage_Advanced.Children.OfType<RadioButton>())
            {
                if (targetRadioButton.IsChecked.Equals(true))
                {
                    string sButtonName = targetRadioButton.Name;
                    switch (sButtonName)
                    {
                        case "RadioButton_Advanced_Select":

                            // Set before the slot-button test so the later MouseMove and
                            // MouseLeftButtonUp handlers treat this press as an active Select
                            // drag.
                            bJargbV2_LB_Pressed = true;
                            // Chooses the Custom_Led_Setting row. The default is 1. For a name
                            // containing "JARGB_V2_", the single character at position 9 is parsed
                            // and reduced by one, so "JARGB_V2_3" gives row 2. Names containing
                            // "EZ Conn" use row 3. The same rule is repeated in every handler, so
                            // all of them read the same row.
                            int iIndex = 1;
                            if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
                            {
                                iIndex = Convert.ToInt32(this.tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1)) - 1;
                            }
                            else if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
                            {
                                iIndex = 3;
                            }

                            //Check single selection
                            if (System.Windows.Input.Keyboard.IsKeyDown(Key.LeftCtrl).Equals(false) && System.Windows.Input.Keyboard.IsKeyDown(Key.RightCtrl).Equals(false))
                            {
                                for (int j = 0; j < 240; j++)
                                {
                                    if(!string.IsNullOrEmpty(Custom_Led_Setting[iIndex, j].tag))
                                    {
                                        Custom_Led_Setting[iIndex, j].check = false;
                                    }
                                }
                            }

                            // Start and end are the same point, so the Rect has zero size and the
                            // intersection tests below act as a point hit test.
                            Point_Key_Start = e.GetPosition(JargbV2_Advaned_DynamicGenerate);
                            Point_Key_End = e.GetPosition(JargbV2_Advaned_DynamicGenerate);
                            Rect rectSelectionScope = new Rect(Point_Key_Start, Point_Key_End);

                            // Slot buttons take priority. A hit stores the button's index in
                            // iCurrentSettingLedIndex, opens JARGB_V2_Advance_Setting and returns
                            // before any border is drawn or any LED is touched.
                            for (int j = 0; j < lButton_JARGB_V2_Advance_Setting.Count; j++)
                            {
                                // The button's bounds come from its Margin offset plus Width and
                                // Height, i.e. positions measured from
                                // JargbV2_Advaned_DynamicGenerate's origin.
                                Rect RectOneSlide = new Rect(lButton_JARGB_V2_Advance_Setting[j].Margin.Left, lButton_JARGB_V2_Advance_Setting[j].Margin.Top, lButton_JARGB_V2_Advance_Setting[j].Width, lButton_JARGB_V2_Advance_Setting[j].Height);

                                if (RectOneSlide.IntersectsWith(rectSelectionScope))
                                {
                                    iCurrentSettingLedIndex = j;
                                    JARGB_V2_Advance_Setting(null, null);
                                    return;
                                }
                            }

                            DrawSelectBorder(Point_Key_Start, Point_Key_End);
                            //Check Hyperlinks
                            for (int j = 0; j < 240; j++)
                            {
                                // The row is scanned as a packed list: the first entry with an
                                // empty tag or no path ends the scan, and 240 is only the upper
                                // bound per row.
                                if (string.IsNullOrEmpty(Custom_Led_Setting[iIndex, j].tag) || Custom_Led_Setting[iIndex, j].path == null)
                                {
                                    break;
                                }

                                var targetPath = Custom_Led_Setting[iIndex, j].path;
                                Rect RectOneSlide = new Rect(targetPath.Margin.Left, targetPath.Margin.Top, targetPath.Width, targetPath.Height);

                                if (RectOneSlide.IntersectsWith(rectSelectionScope))
                                {

                                    // A black stroke of thickness 3 shows a checked LED and a
                                    // white stroke of thickness 0 shows an unchecked one; the
                                    // visual and the check flag are always changed together.
                                    if (Custom_Led_Setting[iIndex, j].check.Equals(false))
                                    {
                                        Custom_Led_Setting[iIndex, j].path.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                                        Custom_Led_Setting[iIndex, j].path.StrokeThickness = 3;
                                        Custom_Led_Setting[iIndex, j].check = true;
                                    }
                                    else
                                    {
                                        Custom_Led_Setting[iIndex, j].path.Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                        Custom_Led_Setting[iIndex, j].path.StrokeThickness = 0;
                                        Custom_Led_Setting[iIndex, j].check = false;
                                    }
                                }
                                else
                                {
                                    // LEDs outside the click point lose their mark only without
                                    // Ctrl, which keeps a Ctrl-click additive.
                                    if (System.Windows.Input.Keyboard.IsKeyDown(Key.LeftCtrl).Equals(false) && System.Windows.Input.Keyboard.IsKeyDown(Key.RightCtrl).Equals(false))
                                    {
                                        Custom_Led_Setting[iIndex, j].path.Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                        Custom_Led_Setting[iIndex, j].path.StrokeThickness = 0;
                                        Custom_Led_Setting[iIndex, j].check = false;
                                    }
                                }

                            }

                            break;
                        case "RadioButton_Advanced_Magic":
                            // Only this flag is set in Magic mode, so MouseMove ignores the drag
                            // and MouseLeave does not end it; only the button-up handler clears
                            // it.
                            bJargbV2_Magic_LB_Pressed = true;

                            int iJARGBIndex = 1;
                            if (this.tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
                            {
                                iJARGBIndex = Convert.ToInt32(this.tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1)) - 1;
                            }
                            else if(tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
                            {
                                iJARGBIndex = 3;
                            }


                            // These hold the style and RGB of the clicked LED. If several LEDs
                            // overlap the point, the last one in the row wins.
                            bool bFindType = false;
                            string sFindType = string.Empty;
                            byte fill_r = 0;
                            byte fill_g = 0;
                            byte fill_b = 0;

                            Point_Key_Start = e.GetPosition(JargbV2_Advaned_DynamicGenerate);
                            Point_Key_End = e.GetPosition(JargbV2_Advaned_DynamicGenerate);
                            Rect rectSelectionScope_fill = new Rect(Point_Key_Start, Point_Key_End);

                            for (int j = 0; j < lButton_JARGB_V2_Advance_Setting.Count; j++)
                            {
                                Rect RectOneSlide = new Rect(lButton_JARGB_V2_Advance_Setting[j].Margin.Left, lButton_JARGB_V2_Advance_Setting[j].Margin.Top, lButton_JARGB_V2_Advance_Setting[j].Width, lButton_JARGB_V2_Advance_Setting[j].Height);

                                if (RectOneSlide.IntersectsWith(rectSelectionScope_fill))
                                {
                                    iCurrentSettingLedIndex = j;
                                    JARGB_V2_Advance_Setting(null, null);
                                    return;
                                }
                            }

                            DrawSelectBorder(Point_Key_Start, Point_Key_End);
                            //Check Hyperlinks
                            for (int j = 0; j < 240; j++)
                            {
                                if (string.IsNullOrEmpty(Custom_Led_Setting[iJARGBIndex, j].tag) || Custom_Led_Setting[iJARGBIndex, j].path == null)
                                {
                                    break;
                                }

                                var targetPath = Custom_Led_Setting[iJARGBIndex, j].path;
                                Rect RectOneSlide_fill = new Rect(targetPath.Margin.Left, targetPath.Margin.Top, targetPath.Width, targetPath.Height);

                                if (RectOneSlide_fill.IntersectsWith(rectSelectionScope_fill))
                                {
                                    // Unlike Select mode, a hit always marks the LED and never
                                    // toggles it off.
                                    Custom_Led_Setting[iJARGBIndex, j].path.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                                    Custom_Led_Setting[iJARGBIndex, j].path.StrokeThickness = 3;
                                    Custom_Led_Setting[iJARGBIndex, j].check = true;
                                    bFindType = true;
                                    sFindType = Custom_Led_Setting[iJARGBIndex, j].style;
                                    fill_r = Custom_Led_Setting[iJARGBIndex, j].fill_r;
                                    fill_g = Custom_Led_Setting[iJARGBIndex, j].fill_g;
                                    fill_b = Custom_Led_Setting[iJARGBIndex, j].fill_b;
                                }
                                else
                                {
                                    if (System.Windows.Input.Keyboard.IsKeyDown(Key.LeftCtrl).Equals(false) && System.Windows.Input.Keyboard.IsKeyDown(Key.RightCtrl).Equals(false))
                                    {
                                        Custom_Led_Setting[iJARGBIndex, j].path.Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                        Custom_Led_Setting[iJARGBIndex, j].path.StrokeThickness = 0;
                                        Custom_Led_Setting[iJARGBIndex, j].check = false;
                                    }
                                }
                            }

                            //magic
                            if (bFindType.Equals(true))
                            {
                                for (int j = 0; j < 240; j++)
                                {
                                    if (string.IsNullOrEmpty(Custom_Led_Setting[iJARGBIndex, j].tag) || Custom_Led_Setting[iJARGBIndex, j].path == null)
                                    {
                                        break;
                                    }

                                    if (!string.IsNullOrEmpty(Custom_Led_Setting[iJARGBIndex, j].style) &&
                                        Custom_Led_Setting[iJARGBIndex, j].style.Equals(sFindType) &&
                                        Custom_Led_Setting[iJARGBIndex, j].fill_r.Equals(fill_r) &&
                                        Custom_Led_Setting[iJARGBIndex, j].fill_g.Equals(fill_g) &&
                                        Custom_Led_Setting[iJARGBIndex, j].fill_b.Equals(fill_b))
                                    {
                                        Custom_Led_Setting[iJARGBIndex, j].path.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                                        Custom_Led_Setting[iJARGBIndex, j].path.StrokeThickness = 3;
                                        Custom_Led_Setting[iJARGBIndex, j].check = true;
                                    }

                                }
                            }
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Runs only during a Select drag. Every move recomputes the whole selection from the
        /// current rectangle rather than adding to it.
        /// </summary>
        private void Canvas_Advanced_SelectScope_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (bJargbV2_LB_Pressed.Equals(true))
            {

                int iJARGBIndex = 1;
                if (this.tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
                {
                    iJARGBIndex = Convert.ToInt32(this.tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1)) - 1;
                }
                else if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
                {
                    iJARGBIndex = 3;
                }


                // The start corner stays fixed at the press point while the end corner follows the
                // pointer, so the rectangle can extend in any direction.
                Point_Key_End = e.GetPosition(JargbV2_Advaned_DynamicGenerate);
                DrawSelectBorder(Point_Key_Start, Point_Key_End);

                Rect rectSelectionScope = new Rect(Point_Key_Start, Point_Key_End);

                //Check Hyperlinks
                for (int j = 0; j < 240; j++)
                {
                    if (string.IsNullOrEmpty(Custom_Led_Setting[iJARGBIndex, j].tag) || Custom_Led_Setting[iJARGBIndex, j].path == null)
                    {
                        break;
                    }

                    var targetPath = Custom_Led_Setting[iJARGBIndex, j].path;
                    Rect RectOneSlide = new Rect(targetPath.Margin.Left, targetPath.Margin.Top, targetPath.Width, targetPath.Height);

                    // LEDs inside the rectangle are set checked without toggling. LEDs outside
                    // lose their mark only without Ctrl, so with Ctrl a sweep adds to the earlier
                    // selection, and without it only the LEDs now inside remain.
                    if (RectOneSlide.IntersectsWith(rectSelectionScope))
                    {
                        Custom_Led_Setting[iJARGBIndex, j].path.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                        Custom_Led_Setting[iJARGBIndex, j].path.StrokeThickness = 3;
                        Custom_Led_Setting[iJARGBIndex, j].check = true;
                    }
                    else
                    {
                        if (System.Windows.Input.Keyboard.IsKeyDown(Key.LeftCtrl).Equals(false) && System.Windows.Input.Keyboard.IsKeyDown(Key.RightCtrl).Equals(false))
                        {
                            Custom_Led_Setting[iJARGBIndex, j].path.Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                            Custom_Led_Setting[iJARGBIndex, j].path.StrokeThickness = 0;
                            Custom_Led_Setting[iJARGBIndex, j].check = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the palette for the current selection. The combo box items are rebuilt in the same
        /// order as listJargbV2AdvancedStyles, so combo index j stands for
        /// listJargbV2AdvancedStyles[j].
        /// </summary>
        private void Update_JargbV2_Palette_Advanced()
        {
            int iCombox_index = 0;
            bool bFindType = false;
            byte r = 0;
            byte g = 0;
            byte b = 0;

            int JARGBIndex = 1;
            if (this.tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
            {
                JARGBIndex = Convert.ToInt32(this.tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1)) - 1;
            }
            else if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
            {
                JARGBIndex = 3;
            }


            JargbV2_ComboBox_Style.Items.Clear();
            string sStringStyle = "";
            string sAdvanced = "";
            for (int i = 0; i < listJargbV2AdvancedStyles.Count; i++)
            {
                sAdvanced = listJargbV2AdvancedStyles[i];
                // Each item's text is the resource "StringStyle" plus the style name. On an
                // NUC126_MB800 chipset, the "ColorShift" entry shows the "StringStyleColorCycle"
                // text instead, keeping its position in the list.
                sStringStyle = (string)MainData.main_entry.TryFindResource("StringStyle" + sAdvanced);
                if (MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_MB800)
                {
                    if (sAdvanced.Equals("ColorShift"))
                    {
                        sStringStyle = (string)MainData.main_entry.TryFindResource("StringStyleColorCycle");
                        JargbV2_ComboBox_Style.Items.Add(sStringStyle);
                    }
                    else
                    {
                        JargbV2_ComboBox_Style.Items.Add(sStringStyle);
                    }
                }
                else
                {
                    JargbV2_ComboBox_Style.Items.Add(sStringStyle);
                }
            }

            // Finds the first checked LED that has both a tag and a style, and maps its style to a
            // list index. A stored "Breathing" matches the list entry "Breath". The outer break
            // stops after that first checked LED even when its style is not in the list, which
            // leaves index 0 and bFindType false.
            for (int i = 0; i < 240; i++)
            {
                if (!string.IsNullOrEmpty(Custom_Led_Setting[JARGBIndex, i].tag) && !string.IsNullOrEmpty(Custom_Led_Setting[JARGBIndex, i].style))
                {
                    if (Custom_Led_Setting[JARGBIndex, i].check.Equals(true))
                    {
                        for (int j = 0; j < listJargbV2AdvancedStyles.Count; j++)
                        {
                            if (Custom_Led_Setting[JARGBIndex, i].style.Equals(listJargbV2AdvancedStyles[j]) ||
                                (Custom_Led_Setting[JARGBIndex, i].style.Equals("Breathing") && listJargbV2AdvancedStyles[j].Equals("Breath")))
                            {
                                iCombox_index = j;
                                bFindType = true;
                                r = Custom_Led_Setting[JARGBIndex, i].fill_r;
                                g = Custom_Led_Setting[JARGBIndex, i].fill_g;
                                b = Custom_Led_Setting[JARGBIndex, i].fill_b;

                                break;
                            }

                        }
                        break;
                    }
                }
            }

            // Index 0 is used when nothing matched.
            JargbV2_ComboBox_Style.SelectedIndex = iCombox_index;

            // Every style-specific panel is collapsed. Of these, only the palette grid and, for a
            // nonzero index, the brightness slider are shown again below.
            JargbV2_canCPUTemp_MultiColors.Visibility = Visibility.Collapsed;
            Grid_MB800_CPUTemp.Visibility = Visibility.Collapsed;
            JargbV2_canMultiColors.Visibility = Visibility.Collapsed;
            Grid_MB800_ColorSetting.Visibility = Visibility.Collapsed;
            Grid_MB800_LightSpeed.Visibility = Visibility.Collapsed;
            Grid_MB800_Brightness.Visibility = Visibility.Collapsed;
            Grid_MB800_Direction.Visibility = Visibility.Collapsed;
            JargbV2_Slider_Speed.Visibility = Visibility.Collapsed;
            // The RGB text boxes are refreshed only when a matching LED was found; otherwise they
            // keep whatever values they already held.
            if (bFindType.Equals(true))
            {
                JargbV2_ColorPalette.Text_ColorR.Text = r.ToString();
                JargbV2_ColorPalette.Text_ColorG.Text = g.ToString();
                JargbV2_ColorPalette.Text_ColorB.Text = b.ToString();
            }

            JargbV2_ColorPalette.SetSelectionEnable(4, false);

            // Places the palette at a fixed spot and shows its grid.
            JargbV2_Palette.Margin = new Thickness(1337, 575, 0, 0);
            JargbV2_Palette_Grid.Visibility = Visibility.Visible;

            //處理亮度速度bar
            if (iCombox_index == 0)
            {
                JargbV2_Slider_Brightness.Visibility = Visibility.Collapsed;
            }
            else
            {
                JargbV2_Slider_Brightness.SetFeedBackValue(MainData.iArrayJargbV2_Brightness[JARGBIndex]);
                JargbV2_Slider_Brightness.Visibility = Visibility.Visible;
            }

            JargbV2_canCycleNumber.Visibility = Visibility.Collapsed;


            // Hidden, not Collapsed, so the Apply button keeps its layout space.
            Button_Apply.Visibility = Visibility.Hidden;
        }


        /// <summary>
        /// Ends a drag of either mode. The selection border is removed from
        /// Canvas_Advanced_SelectScope and the field is nulled, so the next drag starts with a new
        /// one.
        /// </summary>
        private void Canvas_Advanced_SelectScope_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (Border_SelectedArea != null)
            {
                Canvas_Advanced_SelectScope.Children.Remove(Border_SelectedArea);
                Border_SelectedArea = null;
            }

            // Both flags are cleared together. The palette is refreshed only when a drag was
            // active and at least one LED in the packed row is still checked; otherwise the
            // palette is left as it was.
            if (bJargbV2_LB_Pressed.Equals(true) || bJargbV2_Magic_LB_Pressed.Equals(true))
            {
                bJargbV2_LB_Pressed = false;
                bJargbV2_Magic_LB_Pressed = false;
                bool bMatch = false;

                int iJARGBIndex = 1;
                if (this.tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
                {
                    iJARGBIndex = Convert.ToInt32(this.tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1)) - 1;
                }
                else if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
                {
                    iJARGBIndex = 3;
                }

                for (int j = 0; j < 240; j++)
                {
                    if (string.IsNullOrEmpty(Custom_Led_Setting[iJARGBIndex, j].tag) || Custom_Led_Setting[iJARGBIndex, j].path == null)
                    {
                        break;
                    }

                    if (Custom_Led_Setting[iJARGBIndex, j].check.Equals(true))
                    {
                        bMatch = true;
                    }
                }

                if (bMatch)
                {
                    Update_JargbV2_Palette_Advanced();
                }
            }
        }

        /// <summary>
        /// Only a Select drag is ended here. A left-button event is synthesized from the move
        /// event's device and timestamp and sent through the button-up handler, so leaving the
        /// canvas ends the drag as if the button were released.
        /// </summary>
        private void Canvas_Advanced_SelectScope_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (bJargbV2_LB_Pressed)
            {
                Canvas_Advanced_SelectScope_MouseLeftButtonUp(sender, new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left));
            }
        }

        /// <summary>
        /// Variant of the rubber-band drawing for Canvas_Advanced_OneDevice_SelectScope. It shares
        /// the Border_SelectedArea field with the handlers above, whose button-up nulls it.
        /// </summary>
        private void DrawSelectBorder_OneDevice(Point start, Point end)
        {
            // On the first call of a drag, every Border already on the canvas is removed, so
            // leftover rectangles are cleared. A new one then comes from the
            // "Style_Border_SelectedArea" resource; the plain Border created just before is
            // replaced by that lookup.
            if (Border_SelectedArea == null)
            {
                //找出以有的控制項來清除
                foreach (var b in Canvas_Advanced_OneDevice_SelectScope.Children.OfType<Border>().ToList())
                {
                    Canvas_Advanced_OneDevice_SelectScope.Children.Remove(b);
                }

                Border_SelectedArea = new Border();
                Border_SelectedArea = this.TryFindResource("Style_Border_SelectedArea") as Border;
                Canvas_Advanced_OneDevice_SelectScope.Children.Add(Border_SelectedArea);
            }

            // Absolute sizes plus the smaller coordinate as the top-left corner let the drag run
            // in any direction. For example, start (100,50) and end (40,80) give width 60, height
            // 30, left 40 and top 50.
            Border_SelectedArea.Width = Math.Abs(end.X - start.X);
            Border_SelectedArea.Height = Math.Abs(end.Y - start.Y);
            // Thickness is a struct, so it is copied, edited and assigned back; only Left and Top
            // change, and Right and Bottom keep their old values.
            Thickness t = Border_SelectedArea.Margin;
            t.Left = (end.X - start.X) >= 0 ? start.X : end.X;
            t.Top = (end.Y - start.Y) >= 0 ? start.Y : end.Y;
            Border_SelectedArea.Margin = t;
        }

        #endregion

    }
}
