/*
 * Draws the Wi-Fi survey chart and the dashboard traffic chart, returns the window to its login
 * state, and sends a device module a discovery request in the background. The survey drawing
 * clears its two grids. For each network it adds an arc sized by channel width and signal quality,
 * plus a hover-highlighted label near the arc's peak. The traffic drawing keeps two newest-first
 * histories in lTotal_up and lTotal_dw and shares dCurrent_Level with its helpers in a fixed
 * order: it resets the level, CheckBandwidthUnit raises it to fit both lists, and only then
 * CreateGraphicPathData and the axis labels read it. Logout stops both polling timers, clears the
 * login fields and drops galreLio before rebuilding the login UI.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Security.Policy;

namespace NorraNor
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Rebuilds the survey chart from scratch on each call, for the band picked in the band
        /// combo box. Each entry's channel gives the arc's position, its width text gives how many
        /// channels it covers, and its strength gives the arc height and the label's percentage.
        /// Entries are drawn in list order: arcs go into the geometry grid and labels into the
        /// label grid.
        /// </summary>
        public void DrawWirelessSignalQualityGraphicData(GalreLio.get_survey_object r_obj)
        {
            // Both grids are cleared before the empty check, so an empty survey leaves a blank
            // chart rather than the previous one.
            _child_NetworkTools_Wireless.gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Geometry.Children.Clear();
            _child_NetworkTools_Wireless.gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Label.Children.Clear();

            // survey_result must not be null: its Count is read here, outside the try, so a null
            // list throws to the caller.
            if (r_obj.survey_result.Count <= 0)
            {
                return;
            }

            // Any exception inside ends the whole drawing through the catch below. Arcs and labels
            // already added for earlier entries stay on screen, and later entries are skipped.
            try
            {
                //2.4G 0
                //5G 1
                //6G 2

                BaseSafePosition safePosition = new BaseSafePosition();
                // One BaseSafePosition instance serves every label of this call. The en-US culture
                // formats the path numbers with a period as the decimal mark, which the path
                // syntax parsed by Geometry.Parse needs; with a decimal comma, 461.5 would read as
                // two numbers.
                IFormatProvider culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                for (int i = 0; i < r_obj.survey_result.Count; i++)
                {
                    // Band 0 places arcs by zero-based slot at 100 units per slot, while bands 1
                    // and 2 scale the raw channel number by 8.3 and 6.25. Any other selection
                    // draws nothing for the entry.
                    if (_child_NetworkTools_Wireless.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band.SelectedIndex == 0)
                    {
                        // freq starts at 2412 for channel 0 and grows by 5 per channel, so it
                        // reaches 2484 only from channel 15 upward. x_center is the zero-based
                        // slot, so channel 6 lands in slot 5.
                        UInt32 freq = 2412 + Convert.ToUInt32(r_obj.survey_result[i].channel) * 5;
                        UInt32 x_center = Convert.ToUInt32(r_obj.survey_result[i].channel) - 1;
                        // Every channel value whose freq reaches 2484 is pinned to slot 14, which
                        // the branch further down moves two extra slots right.
                        if (freq >= 2484)//14
                        {
                            x_center = 14;
                        }
                        else if (freq < 2412)//1
                        {
                            x_center = 0;
                        }

                        UInt32 width = 20;
                        // IndexOf > 0 only counts a match after the first character, so width text
                        // starting with the digits, such as "40...", falls through and keeps the
                        // default 20. "80211" is tested first because it also contains "80". Then
                        // "20" is tried before "40", "80" and "160", so the first substring found
                        // wins. A null width text throws and ends the drawing through the catch.
                        if (r_obj.survey_result[i].width.IndexOf("80211") > 0) //Other 80211無法得知確切頻寬
                        {
                            width = 20;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("20") > 0)
                        {
                            width = 20;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("40") > 0)
                        {
                            width = 40;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("80") > 0)
                        {
                            width = 80;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("160") > 0)
                        {
                            width = 160;
                        }

                        // widthCH is the number of 5 MHz steps on each side of the center: 20
                        // gives 2, 40 gives 4, 80 gives 8 and 160 gives 16.
                        UInt32 widthCH = width / 2 / 5;
                        // This value becomes width_start, the arc's left x: slot times 100, minus
                        // the half-span times 100, plus a 200-unit margin. Example: channel 6 at
                        // width 20 gives 5*100 - 2*100 + 200 = 500. x_center is cast to long
                        // first, so a wide span at a low slot goes below zero instead of wrapping.
                        long height = (long)x_center * 100 - widthCH * 100 + 200;
                        if (x_center == 14)
                        {
                            // Slot 14 is shifted two more slots right: at width 20 it gives 16*100
                            // - 200 + 200 = 1600 instead of 1400.
                            height = (x_center + 2) * 100 - widthCH * 100 + 200;
                        }
                        long width_start = height;
                        // The arc covers the half-span on both sides. For the example, 500 +
                        // 2*2*100 = 900, so its middle at 700 equals slot 5 times 100 plus the
                        // margin.
                        long width_end = height + widthCH * 2 * 100;

                        // Strength is offset by 130 and capped at 100 to give a percentage: -60
                        // gives 70, and -20 gives 110, which is capped to 100. A strength below
                        // -130 makes the sum negative, so Convert.ToUInt32 throws an
                        // OverflowException and the catch stops the drawing.
                        UInt32 signalQuality = Convert.ToUInt32(Convert.ToInt32(r_obj.survey_result[i].strength) + 130);
                        if (signalQuality > 100)
                            signalQuality = 100;

                        // This one color, obtained from the network name, feeds the arc stroke
                        // (opaque), the arc fill (alpha 0x20) and the label background (alpha
                        // 0xBB).
                        Color colorBASE = BaseSafeColor.GetBaseColor(r_obj.survey_result[i].essid);

                        System.Windows.Shapes.Path path = new System.Windows.Shapes.Path();
                        path.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, colorBASE.R, colorBASE.G, colorBASE.B));
                        path.StrokeThickness = 2;
                        path.Fill = new SolidColorBrush(Color.FromArgb(0x20, colorBASE.R, colorBASE.G, colorBASE.B));
                        // Builds "M start,650 A rx,ry 90 0 1 end,650", an elliptical arc between
                        // two points on the baseline y=650. The 90-degree rotation makes rx
                        // (signalQuality*6.5) the vertical radius, and ry equals half the span, so
                        // the path is a half-ellipse that peaks signalQuality*6.5 above the
                        // baseline; 100% reaches y=0. Sweep flag 1 takes the clockwise way from
                        // left to right, which passes over the top. Example: 70% from 500 to 900
                        // peaks at y=195 above x=700.
                        path.Data = Geometry.Parse(@"M " + width_start.ToString(culture) + ",650 A " + (signalQuality * 6.5).ToString(culture) + "," + (((double)width_end - (double)width_start) / 2).ToString(culture) + " 90 0 1 " + width_end.ToString(culture) + ",650");

                        _child_NetworkTools_Wireless.gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Geometry.Children.Add(path);

                        TextBlock tempTextBlock = new TextBlock();
                        tempTextBlock.Background = new SolidColorBrush(Color.FromArgb(0xBB, colorBASE.R, colorBASE.G, colorBASE.B));
                        tempTextBlock.Opacity = 0.5;
                        // Chooses black text on light colors and white text on dark ones by the
                        // sum of the channels. For example, (200,200,100) sums to 500, which is
                        // above 384, so the text is black.
                        tempTextBlock.Foreground = (((int)colorBASE.R + (int)colorBASE.G + (int)colorBASE.B) > 384) ?
                            new SolidColorBrush(Color.FromArgb(0xff, 0x00, 0x00, 0x00)) : new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0xff, 0xff));
                        tempTextBlock.FontWeight = FontWeights.Regular;
                        tempTextBlock.FontSize = 28;
                        // The hover handlers lift the hovered label above the others at full
                        // opacity and restore it when the pointer leaves.
                        tempTextBlock.MouseEnter += new MouseEventHandler(tempTextBlock_MouseEnter);
                        tempTextBlock.MouseLeave += new MouseEventHandler(tempTextBlock_MouseLeave);
                        // NaN width and height let the label size itself to its text.
                        tempTextBlock.Width = double.NaN;
                        tempTextBlock.Height = double.NaN;
                        tempTextBlock.Text = r_obj.survey_result[i].essid + " : " + signalQuality.ToString() + "% (" + "CH " + r_obj.survey_result[i].channel + ")";
                        // The label anchor is the arc's peak: x is the middle of the span, and y =
                        // 650 - half*(signalQuality*6.5/half), which reduces to 650 -
                        // signalQuality*6.5. GetBasePosition receives that point and the
                        // percentage, and its result becomes the label's top-left margin.
                        System.Windows.Point pointNew = safePosition.GetBasePosition(new System.Windows.Point(width_start + ((double)width_end - (double)width_start) / 2, 650 - ((double)width_end - (double)width_start) / 2 * (signalQuality * 6.5 / (((double)width_end - (double)width_start) / 2))), signalQuality);
                        tempTextBlock.Margin = new Thickness(pointNew.X, pointNew.Y, 0, 0);
                        // Resting labels use z-index 1, the same value MouseLeave restores;
                        // MouseEnter lifts a label to 99.
                        Panel.SetZIndex(tempTextBlock, 1);
                        _child_NetworkTools_Wireless.gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Label.Children.Add(tempTextBlock);
                    }
                    else if (_child_NetworkTools_Wireless.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band.SelectedIndex == 1)
                    {
                        // Here the raw channel number is the center, with no slot conversion. The
                        // width divided by 5 gives the span in channel numbers; for example, 80
                        // spans 16 numbers, 8 on each side.
                        UInt32 x_center = Convert.ToUInt32(r_obj.survey_result[i].channel);
                        UInt32 width = 20;
                        if (r_obj.survey_result[i].width.IndexOf("80211") > 0) //Other 80211無法得知確切頻寬
                        {
                            width = 20;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("20") > 0)
                        {
                            width = 20;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("40") > 0)
                        {
                            width = 40;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("80") > 0)
                        {
                            width = 80;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("160") > 0)
                        {
                            width = 160;
                        }

                        UInt32 signalQuality = Convert.ToUInt32(Convert.ToInt32(r_obj.survey_result[i].strength) + 130);
                        if (signalQuality > 100)
                            signalQuality = 100;

                        // Skips any entry whose span would start below channel number 0. Channel
                        // 36 at width 80 gives 36 - 8 = 28 and is drawn, while channel 2 at width
                        // 40 gives -2 and is skipped. The subtraction runs in double because width
                        // / 5.0 is a double, so it cannot wrap the way UInt32 math would. The
                        // parsing above gives a width of at least 20, so the second test holds.
                        if ((Convert.ToInt32(x_center - width / 5.0 / 2) >= 0) && (width >= 10))
                        {
                            // Each channel number is 8.3 units wide, after the 200-unit margin.
                            // Channel 36 at width 80 starts at round(28*8.3 = 232.4) + 200 = 432
                            // and ends at round(432 + 16*8.3 = 564.8) = 565.
                            UInt32 width_start = Convert.ToUInt32((x_center - width / 5.0 / 2) * 8.3) + 200;
                            UInt32 width_end = Convert.ToUInt32(width_start + width / 5.0 * 8.3);

                            // The arc and label steps from here on match band 0; only the
                            // horizontal span differs.
                            Color colorBASE = BaseSafeColor.GetBaseColor(r_obj.survey_result[i].essid);

                            System.Windows.Shapes.Path path = new System.Windows.Shapes.Path();
                            path.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, colorBASE.R, colorBASE.G, colorBASE.B));
                            path.StrokeThickness = 2;
                            path.Fill = new SolidColorBrush(Color.FromArgb(0x20, colorBASE.R, colorBASE.G, colorBASE.B));
                            path.Data = Geometry.Parse(@"M " + width_start.ToString(culture) + ",650 A " + (signalQuality * 6.5).ToString(culture) + "," + (((double)width_end - (double)width_start) / 2).ToString(culture) + " 90 0 1 " + width_end.ToString(culture) + ",650");

                            _child_NetworkTools_Wireless.gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Geometry.Children.Add(path);

                            TextBlock tempTextBlock = new TextBlock();
                            tempTextBlock.Background = new SolidColorBrush(Color.FromArgb(0xBB, colorBASE.R, colorBASE.G, colorBASE.B));
                            tempTextBlock.Opacity = 0.5;
                            tempTextBlock.Foreground = (((int)colorBASE.R + (int)colorBASE.G + (int)colorBASE.B) > 384) ?
                                new SolidColorBrush(Color.FromArgb(0xff, 0x00, 0x00, 0x00)) : new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0xff, 0xff));
                            tempTextBlock.FontWeight = FontWeights.Regular;
                            tempTextBlock.FontSize = 28;
                            tempTextBlock.MouseEnter += new MouseEventHandler(tempTextBlock_MouseEnter);
                            tempTextBlock.MouseLeave += new MouseEventHandler(tempTextBlock_MouseLeave);
                            tempTextBlock.Width = double.NaN;
                            tempTextBlock.Height = double.NaN;
                            tempTextBlock.Text = r_obj.survey_result[i].essid + " : " + signalQuality.ToString() + "% (" + "CH " + r_obj.survey_result[i].channel + ")";
                            System.Windows.Point pointNew = safePosition.GetBasePosition(new System.Windows.Point(width_start + ((double)width_end - (double)width_start) / 2, 650 - ((double)width_end - (double)width_start) / 2 * (signalQuality * 6.5 / (((double)width_end - (double)width_start) / 2))), signalQuality);
                            tempTextBlock.Margin = new Thickness(pointNew.X, pointNew.Y, 0, 0);
                            Panel.SetZIndex(tempTextBlock, 1);
                            _child_NetworkTools_Wireless.gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Label.Children.Add(tempTextBlock);
                        }
                    }
                    else if (_child_NetworkTools_Wireless.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band.SelectedIndex == 2)
                    {
                        // 6 GHz uses the same centering and bounds test as 5 GHz, with 6.25 units
                        // per channel number instead of 8.3.
                        UInt32 x_center = Convert.ToUInt32(r_obj.survey_result[i].channel);
                        UInt32 width = 20;
                        if (r_obj.survey_result[i].width.IndexOf("80211") > 0) //Other 80211無法得知確切頻寬
                        {
                            width = 20;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("20") > 0)
                        {
                            width = 20;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("40") > 0)
                        {
                            width = 40;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("80") > 0)
                        {
                            width = 80;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("160") > 0)
                        {
                            width = 160;
                        }

                        UInt32 signalQuality = Convert.ToUInt32(Convert.ToInt32(r_obj.survey_result[i].strength) + 130);
                        if (signalQuality > 100)
                            signalQuality = 100;

                        if ((Convert.ToInt32(x_center - width / 5.0 / 2) >= 0) && width >= 10)
                        {
                            // Example: channel 37 at width 160 spans 32 numbers. It starts at
                            // round((37 - 16)*6.25 = 131.25) + 200 = 331 and ends at 331 + 32*6.25
                            // = 531.
                            UInt32 width_start = Convert.ToUInt32((x_center - width / 5.0 / 2) * 6.25) + 200;
                            UInt32 width_end = Convert.ToUInt32(width_start + width / 5.0 * 6.25);

                            Color colorBASE = BaseSafeColor.GetBaseColor(r_obj.survey_result[i].essid);

                            System.Windows.Shapes.Path path = new System.Windows.Shapes.Path();
                            path.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, colorBASE.R, colorBASE.G, colorBASE.B));
                            path.StrokeThickness = 2;
                            path.Fill = new SolidColorBrush(Color.FromArgb(0x20, colorBASE.R, colorBASE.G, colorBASE.B));
                            path.Data = Geometry.Parse(@"M " + width_start.ToString(culture) + ",650 A " + (signalQuality * 6.5).ToString(culture) + "," + (((double)width_end - (double)width_start) / 2).ToString(culture) + " 90 0 1 " + width_end.ToString(culture) + ",650");

                            _child_NetworkTools_Wireless.gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Geometry.Children.Add(path);

                            TextBlock tempTextBlock = new TextBlock();
                            tempTextBlock.Background = new SolidColorBrush(Color.FromArgb(0xBB, colorBASE.R, colorBASE.G, colorBASE.B));
                            tempTextBlock.Opacity = 0.5;
                            tempTextBlock.Foreground = (((int)colorBASE.R + (int)colorBASE.G + (int)colorBASE.B) > 384) ?
                                new SolidColorBrush(Color.FromArgb(0xff, 0x00, 0x00, 0x00)) : new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0xff, 0xff));
                            tempTextBlock.FontWeight = FontWeights.Regular;
                            tempTextBlock.FontSize = 28;
                            tempTextBlock.MouseEnter += new MouseEventHandler(tempTextBlock_MouseEnter);
                            tempTextBlock.MouseLeave += new MouseEventHandler(tempTextBlock_MouseLeave);
                            tempTextBlock.Width = double.NaN;
                            tempTextBlock.Height = double.NaN;
                            tempTextBlock.Text = r_obj.survey_result[i].essid + " : " + signalQuality.ToString() + "% (" + "CH " + r_obj.survey_result[i].channel + ")";
                            System.Windows.Point pointNew = safePosition.GetBasePosition(new System.Windows.Point(width_start + ((double)width_end - (double)width_start) / 2, 650 - ((double)width_end - (double)width_start) / 2 * (signalQuality * 6.5 / (((double)width_end - (double)width_start) / 2))), signalQuality);
                            tempTextBlock.Margin = new Thickness(pointNew.X, pointNew.Y, 0, 0);
                            Panel.SetZIndex(tempTextBlock, 1);
                            _child_NetworkTools_Wireless.gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Label.Children.Add(tempTextBlock);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The exception is swallowed without logging, and the chart keeps whatever was
                // added before the failing entry.
                return;
            }
        }

        /// <summary>
        /// Raises dCurrent_Level, the traffic chart's full scale in millions of raw units, to the
        /// smallest ladder step that is not below the current level and that the sample stays
        /// under. Within the loop the level never drops. After the loop it therefore fits the
        /// largest sample in the list, and a second call with another list keeps the larger fit.
        /// </summary>
        private void CheckBandwidthUnit(List<long> lTempValue)
        {
            for (int i = 0; i < lTempValue.Count(); i++)
            {
                // A branch is taken only if the current level is not above its step and the sample
                // is below step*1,000,000. Starting from 0.01, samples 0, 15000 and 350000 move
                // the level to 0.01, 0.02 and then 0.4. A later sample of 5000 leaves it at 0.4,
                // because every step below 0.4 fails the first test. Negative samples behave like
                // small ones.
                if (dCurrent_Level <= 0.01 && lTempValue[i] < 10000)
                {
                    dCurrent_Level = 0.01;
                }
                else if (dCurrent_Level <= 0.02 && lTempValue[i] < 20000)
                {
                    dCurrent_Level = 0.02;
                }
                else if (dCurrent_Level <= 0.04 && lTempValue[i] < 40000)
                {
                    dCurrent_Level = 0.04;
                }
                else if (dCurrent_Level <= 0.08 && lTempValue[i] < 80000)
                {
                    dCurrent_Level = 0.08;
                }
                else if (dCurrent_Level <= 0.1 && lTempValue[i] < 100000)
                {
                    dCurrent_Level = 0.1;
                }
                else if (dCurrent_Level <= 0.2 && lTempValue[i] < 200000)
                {
                    dCurrent_Level = 0.2;
                }
                else if (dCurrent_Level <= 0.4 && lTempValue[i] < 400000)
                {
                    dCurrent_Level = 0.4;
                }
                else if (dCurrent_Level <= 0.8 && lTempValue[i] < 800000)
                {
                    dCurrent_Level = 0.8;
                }
                else if (dCurrent_Level <= 1 && lTempValue[i] < 1000000)
                {
                    dCurrent_Level = 1;
                }
                else if (dCurrent_Level <= 1.2 && lTempValue[i] < 1200000)
                {
                    dCurrent_Level = 1.2;
                }
                else if (dCurrent_Level <= 1.6 && lTempValue[i] < 1600000)
                {
                    dCurrent_Level = 1.6;
                }
                else if (dCurrent_Level <= 2 && lTempValue[i] < 2000000)
                {
                    dCurrent_Level = 2;
                }
                else if (dCurrent_Level <= 10 && lTempValue[i] < 10000000)
                {
                    dCurrent_Level = 10;
                }
                else if (dCurrent_Level <= 25 && lTempValue[i] < 25000000)
                {
                    dCurrent_Level = 25;
                }
                else if (dCurrent_Level <= 50 && lTempValue[i] < 50000000)
                {
                    dCurrent_Level = 50;
                }
                else if (dCurrent_Level <= 100 && lTempValue[i] < 100000000)
                {
                    dCurrent_Level = 100;
                }
                else if (dCurrent_Level <= 250 && lTempValue[i] < 250000000)
                {
                    dCurrent_Level = 250;
                }
                else if (dCurrent_Level <= 500 && lTempValue[i] < 500000000)
                {
                    dCurrent_Level = 500;
                }
                else if (dCurrent_Level <= 1000 && lTempValue[i] < 1000000000)
                {
                    dCurrent_Level = 1000;
                }
                else if (dCurrent_Level <= 2500 && lTempValue[i] < 2500000000)
                {
                    dCurrent_Level = 2500;
                }
                else if (dCurrent_Level <= 5000 && lTempValue[i] < 5000000000)
                {
                    dCurrent_Level = 5000;
                }
                else if (dCurrent_Level <= 10000 && lTempValue[i] < 10000000000)
                {
                    dCurrent_Level = 10000;
                }
                else if (dCurrent_Level <= 20000 && lTempValue[i] < 20000000000)
                {
                    dCurrent_Level = 20000;
                }
                else if (dCurrent_Level <= 40000 && lTempValue[i] < 40000000000)
                {
                    dCurrent_Level = 40000;
                }
                else
                {
                    // Reached for samples of 40,000,000,000 or more, or when the level is already
                    // above 40000; the scale then tops out at 100000.
                    dCurrent_Level = 100000;
                }
            }
        }

        /// <summary>
        /// Turns a newest-first sample list into path markup on a 660 by 300 area. Sample i sits at
        /// x = 660 - 22*i, so the newest is at the right edge. Its y is 300 -
        /// value*300/(dCurrent_Level*1,000,000), so a sample equal to the full scale reaches y=0;
        /// for example, level 0.4 and value 200000 give y = 150. CheckBandwidthUnit must run first
        /// so that the level covers every sample and no point goes above the top.
        /// </summary>
        private String CreateGraphicPathData(List<long> lTempValue)
        {
            IFormatProvider culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            // The line starts on the baseline at the newest sample's x, so the first segment rises
            // straight up to that sample.
            String sTempPath = "M 660 300";
            for (int i = 0; i < lTempValue.Count(); i++)
            {
                // The newest sample is plotted as it is, even if negative. An older sample with a
                // negative value is drawn on the baseline by the else branch instead.
                if (i == 0)
                {
                    sTempPath += " L " + (660 - (i * 22)).ToString(culture) + " " + ((300 - (300 / (dCurrent_Level * 1000000)) * lTempValue[i])).ToString(culture);
                }
                else if (lTempValue[i] >= 0)
                {
                    sTempPath += " L " + (660 - (i * 22)).ToString(culture) + " " + ((300 - (300 / (dCurrent_Level * 1000000)) * lTempValue[i])).ToString(culture);
                }
                else { sTempPath += " L " + (660 - (i * 22)).ToString(culture) + " 300"; }
            }
            // Ends back on the baseline one step past the oldest sample; with 31 samples that is x
            // = 660 - 31*22 = -22. The figure is not closed.
            sTempPath += " L " + (660 - lTempValue.Count() * 22).ToString(culture) + " 300";
            return sTempPath;
        }
        /// <summary>
        /// Adds one reading per call to each history, then redraws the chart and the axis from the
        /// whole history. The call order matters: the level is reset, both lists are fitted by
        /// CheckBandwidthUnit, and only then do the paths and labels read the final level. As a
        /// result, the scale can grow and shrink as samples age out.
        /// </summary>
        public void DrawTrafficGraphicData(GalreLio.status_result_obj r_status_obj)
        {
            // Resetting to the lowest step lets the scale fall back once large samples leave the
            // 31-entry window.
            dCurrent_Level = 0.01;
            if (r_status_obj != null && r_status_obj.traffic != null)
            {
                // The newest reading goes to index 0, multiplied by 8 and truncated to long. Index
                // 0 is what CreateGraphicPathData draws at the right edge and what the value text
                // shows.
                lTotal_up.Insert(0, (long)(r_status_obj.traffic.upload * 8));
                lTotal_dw.Insert(0, (long)(r_status_obj.traffic.download * 8));
            }
            else
            {
                // A missing status or traffic section still pushes a zero into each list, so the
                // chart moves on by one step every call.
                lTotal_up.Insert(0, 0);
                lTotal_dw.Insert(0, 0);
            }

            // Each call adds one entry and removes at most one, so once full each list stays at 31
            // samples, matching the x positions 660 down to 0.
            if (lTotal_up.Count > 31)
            {
                lTotal_up.RemoveAt(lTotal_up.Count() - 1);
            }
            if (lTotal_dw.Count > 31)
            {
                lTotal_dw.RemoveAt(lTotal_dw.Count() - 1);
            }

            CheckBandwidthUnit(lTotal_up);
            CheckBandwidthUnit(lTotal_dw);

            String sTempPathUp = CreateGraphicPathData(lTotal_up);
            String sTempPathDw = CreateGraphicPathData(lTotal_dw);

            // Levels up to 1 are shown in KB/s: the level times 1000 is the top tick, and the
            // newest values are divided by 1024. For example, level 0.4 gives ticks 400.0, 300.0,
            // 200.0, 100.0 and 0.0. Larger levels show the level itself in MB/s and divide the
            // values by 1048576.
            if (dCurrent_Level <= 1)
            {
                double dTemp = dCurrent_Level * 1000;
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Level_0.Text = dTemp.ToString("N1");
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Level_1.Text = (dTemp / 4 * 3).ToString("N1");
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Level_2.Text = (dTemp / 4 * 2).ToString("N1");
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Level_3.Text = (dTemp / 4 * 1).ToString("N1");
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Level_4.Text = (0).ToString("N1");
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Unit.Text = "KB/s";
                if (lTotal_up.Count > 0 && lTotal_up.Count > 0)
                {
                    // FindResource throws if any of the three string keys is missing, which would
                    // end this call before the paths are replaced.
                    _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_value.Text = (String)FindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Traffic_value") + " " + (String)FindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Upload") + " " + (lTotal_up[0] / 1024.0).ToString("N2") + " / " + (String)FindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Download") + " " + (lTotal_dw[0] / 1024.0).ToString("N2");
                }
            }
            else
            {
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Level_0.Text = dCurrent_Level.ToString("N1");
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Level_1.Text = (dCurrent_Level / 4 * 3).ToString("N1");
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Level_2.Text = (dCurrent_Level / 4 * 2).ToString("N1");
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Level_3.Text = (dCurrent_Level / 4 * 1).ToString("N1");
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Level_4.Text = (0).ToString("N1");
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Unit.Text = "MB/s";
                if (lTotal_up.Count > 0 && lTotal_up.Count > 0)
                {
                    _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_value.Text = (String)FindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Traffic_value") + " " + (String)FindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Upload") + " " + (lTotal_up[0] / 1048576.0).ToString("N2") + " / " + (String)FindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Download") + " " + (lTotal_dw[0] / 1048576.0).ToString("N2");
                }
            }

            System.Windows.Shapes.Path PathUp = new System.Windows.Shapes.Path();
            System.Windows.Shapes.Path PathDw = new System.Windows.Shapes.Path();
            // UI_Platform 12 selects one pair of stroke colors, and every other value uses the
            // second pair.
            if (DataCenter.PlatformInfo.UI_Platform == 12)
            {
                PathUp.Stroke = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                PathDw.Stroke = new SolidColorBrush(Color.FromRgb(0x84, 0xCA, 0xF9));
            }
            else
            {
                PathUp.Stroke = new SolidColorBrush(Color.FromRgb(0xA1, 0x2A, 0xAA));
                PathDw.Stroke = new SolidColorBrush(Color.FromRgb(0x34, 0x41, 0xE2));
            }
            PathUp.StrokeThickness = 5;
            PathDw.StrokeThickness = 5;
            // Both paths share z-index 99 in the traffic container. With equal z-index, the
            // download path, added second, draws over the upload path.
            Panel.SetZIndex(PathUp, 99);
            Panel.SetZIndex(PathDw, 99);
            PathUp.Data = Geometry.Parse(sTempPathUp);
            PathDw.Data = Geometry.Parse(sTempPathDw);
            // Clearing first leaves the container with only the two newest paths rather than one
            // pair per call.
            _child_Dashboard.PELRAVELRouter_MainPage_Dashboard_Traffic_Childen.Children.Clear();
            _child_Dashboard.PELRAVELRouter_MainPage_Dashboard_Traffic_Childen.Children.Add(PathUp);
            _child_Dashboard.PELRAVELRouter_MainPage_Dashboard_Traffic_Childen.Children.Add(PathDw);
        }

        /// <summary>
        /// Puts a survey label back to z-index 1 and half opacity. The sender is cast straight to
        /// TextBlock, which holds for the labels this file subscribes.
        /// </summary>
        private void tempTextBlock_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Panel.SetZIndex((System.Windows.Controls.TextBlock)sender, 1);
            ((System.Windows.Controls.TextBlock)sender).Opacity = 0.5;
        }

        /// <summary>
        /// Brings the hovered survey label above the others at z-index 99 with full opacity.
        /// </summary>
        private void tempTextBlock_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Panel.SetZIndex((System.Windows.Controls.TextBlock)sender, 99);
            ((System.Windows.Controls.TextBlock)sender).Opacity = 1;
        }

        /// <summary>
        /// Returns the window to the login page. It shows the login and main grids; collapses the
        /// menu, the content area and the content and popup panels; resets the dashboard's device
        /// view and the sub-menus; stops polling; and clears the login fields. It then drops
        /// galreLio and rebuilds the login UI. byRegistryWatch is only passed on to InitLoginUI.
        /// </summary>
        private void Logout(bool byRegistryWatch = false)
        {
            bInitialize = true;
            ch_PELRAVELRouter_MainPage_Menu_Dashboard.IsChecked = true;

            gr_PELRAVELRouter_InternetWizard.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_MainPage.Visibility = Visibility.Visible;
            gr_PELRAVELRouter_LoginPage.Visibility = Visibility.Visible;
            gr_PELRAVELRouter_MainPage_Menu.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_MainPage_Content_area.Visibility = Visibility.Collapsed;
            sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.Visibility = Visibility.Visible;
            // Child views that can be null are checked before use, while the panels accessed
            // directly must exist.
            if (_child_StatusScanInfo_Edit != null) { _child_StatusScanInfo_Edit.Visibility = Visibility.Collapsed; }
            if (_child_GameBoost != null) { _child_GameBoost.gr_PELRAVELRouter_MainPage_Content_GameBoost.Visibility = Visibility.Collapsed; }
            if (_child_GameLight != null) { _child_GameLight.gr_PELRAVELRouter_MainPage_Content_GameLight.Visibility = Visibility.Collapsed; }
            gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_MainPage_Content_GuestNetwork.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_MainPage_Content_Advenced_WAN.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_MainPage_Content_Advenced_QoS.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_MainPage_Content_Advenced_Administration.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade.Visibility = Visibility.Collapsed;
            if (_child_Feedback != null) { _child_Feedback.gr_PELRAVELRouter_MainPage_Content_Advenced_Feedback.Visibility = Visibility.Collapsed; }
            if (_child_WanPortForwarding_Add != null) { _child_WanPortForwarding_Add.gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Add.Visibility = Visibility.Collapsed; }
            if (_child_WanPortForwarding_Edit != null) { _child_WanPortForwarding_Edit.gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Edit.Visibility = Visibility.Collapsed; }
            if (_child_WiFi_AddSchedule != null) { _child_WiFi_AddSchedule.gr_PELRAVELRouter_WiFiSetting_AddSchedule.Visibility = Visibility.Collapsed; }
            if (_child_TimeScheduleChart != null) { _child_TimeScheduleChart.Visibility = Visibility.Collapsed; }
            if (_child_PrivacyPopoup != null) { _child_PrivacyPopoup.gr_PELRAVELRouter_MainPage_Content_Privacy_Consent.Visibility = Visibility.Collapsed; }
            gr_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_MainPage_Content_MessageBox_Confirm.Visibility = Visibility.Collapsed;
            if (_child_TraditonalQos_Setting != null) { _child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_TraditionalQos_Setting_Popup.Visibility = Visibility.Collapsed; }
            // The dashboard's connection view is reset by passing it a status object whose wired,
            // wireless and usb parts are all null.
            if (_child_Dashboard != null)
            {
                GalreLio.status_with_scan_result_obj obj = new GalreLio.status_with_scan_result_obj();
                obj.wired = null;
                obj.wireless = null;
                obj.usb = null;
                Device_Connection_Status_Initialize(obj);
            }

            // The sub-menu state is reset here, and MenuSelectedUI is cleared at the end of the
            // method.
            ShowSubMenuItem(null);
            UncheckAllSubMenuItem();

            // Both polling timers are stopped before galreLio is set to null below.
            t_RouterStatus.Stop();
            t_DeviceConnectionStatus.Stop();

            // The login form is emptied: the hidden toggle is unchecked and both the username and
            // the password are cleared.
            bt_PELRAVELRouter_Login_Hidden.IsChecked = false;
            tbx_PELRAVELRouter_Login_Username.Text = "";
            tbx_PELRAVELRouter_Login_Password.Text = "";
            Init_loadingPercent();
            // galreLio is set to null before InitLoginUI runs, so it is already null when the
            // login UI is rebuilt.
            galreLio = null;
            InitLoginUI(byRegistryWatch);
            MenuSelectedUI = "";
        }

        /// <summary>
        /// Sends the discovery command on a new task so the caller doesn't wait. The caller never
        /// learns whether the command was sent.
        /// </summary>
        private void callSSDP()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Only the first module whose Component equals "My Device" and whose ID is
                    // positive is used. If none matches, index is -1 and nothing is sent. A module
                    // with a null Component reached before a match makes Equals throw, which the
                    // catch logs.
                    int index = DataCenter.PlatformInfo.ModuleInfo.FindIndex(x => x.Component.Equals("My Device") && x.ID > 0);
                    if (index > -1)
                    {
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.PlatformInfo.ModuleInfo[index].ID, DataCenter.CMD_CallSSDP);
                    }
                }
                catch (Exception ex)
                {
                    // Failures are only logged by stack trace; they are not rethrown, and the
                    // message text is not written.
                    CS_CommonAPI.Log.LibLogWriter(ex.StackTrace, false);
                }
            });
        }

    }
}
