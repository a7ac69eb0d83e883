/*
 * Draws the dashboard's rolling upload/download graph and the wireless site-survey chart, and
 * resets the window to its logged-out state. DrawTrafficGraphicData pushes the newest sample onto
 * the front of lTotal_up and lTotal_dw. CheckBandwidthUnit then raises the shared scale
 * dCurrent_Level until it covers both lists, and CreateGraphicPathData turns each list into path
 * markup under that scale. The order (reset the scale, scale both lists, then build both paths)
 * keeps both lines on one axis. DrawWirelessSignalQualityGraphicData turns each survey entry into
 * an arc whose span follows channel and width and whose height follows signal quality, with a
 * hover-raised label.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Timers;
using System.Windows.Forms;
using System.Linq;
using GalreLio;
using System.Security.Cryptography;
using System.Windows.Shapes;
using System.Globalization;
using PELRAVELRouter_Generic;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for NorraNor_MainWindow.xaml
    /// </summary>
    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// check the band width of traffic graph
        /// </summary>
        /// <param name="lTempValue"></param>
        private void CheckBandwidthUnit(List<long> lTempValue)
        {
            // Walks every sample and moves dCurrent_Level to the first step whose level is at
            // least the current one and whose bound (level × 1,000,000) exceeds the sample,
            // falling through to 100000 when no bound fits. Every test also requires
            // dCurrent_Level <= step, so the level never drops within a call. After the loop it
            // therefore covers the largest sample seen, and a second call for another list keeps
            // that value as its floor.
            for (int i = 0; i < lTempValue.Count(); i++)
            {
                // Example: starting at 0.01 with samples 5000 then 150000, the first sample keeps
                // 0.01 because 5000 < 10000. The second fails the 0.01 through 0.1 steps and stops
                // at 0.2 because 150000 < 200000.
                if (dCurrent_Level <= 0.01 && lTempValue[i] < 10000)
                { dCurrent_Level = 0.01; }
                else if (dCurrent_Level <= 0.02 && lTempValue[i] < 20000)
                { dCurrent_Level = 0.02; }
                else if (dCurrent_Level <= 0.04 && lTempValue[i] < 40000)
                { dCurrent_Level = 0.04; }
                else if (dCurrent_Level <= 0.08 && lTempValue[i] < 80000)
                { dCurrent_Level = 0.08; }
                else if (dCurrent_Level <= 0.1 && lTempValue[i] < 100000)
                { dCurrent_Level = 0.1; }
                else if (dCurrent_Level <= 0.2 && lTempValue[i] < 200000)
                { dCurrent_Level = 0.2; }
                else if (dCurrent_Level <= 0.4 && lTempValue[i] < 400000)
                { dCurrent_Level = 0.4; }
                else if (dCurrent_Level <= 0.8 && lTempValue[i] < 800000)
                { dCurrent_Level = 0.8; }
                else if (dCurrent_Level <= 1 && lTempValue[i] < 1000000)
                { dCurrent_Level = 1; }
                else if (dCurrent_Level <= 1.2 && lTempValue[i] < 1200000)
                { dCurrent_Level = 1.2; }
                else if (dCurrent_Level <= 1.6 && lTempValue[i] < 1600000)
                { dCurrent_Level = 1.6; }
                else if (dCurrent_Level <= 2 && lTempValue[i] < 2000000)
                { dCurrent_Level = 2; }
                else if (dCurrent_Level <= 10 && lTempValue[i] < 10000000)
                { dCurrent_Level = 10; }
                else if (dCurrent_Level <= 25 && lTempValue[i] < 25000000)
                { dCurrent_Level = 25; }
                else if (dCurrent_Level <= 50 && lTempValue[i] < 50000000)
                { dCurrent_Level = 50; }
                else if (dCurrent_Level <= 100 && lTempValue[i] < 100000000)
                { dCurrent_Level = 100; }
                else if (dCurrent_Level <= 250 && lTempValue[i] < 250000000)
                { dCurrent_Level = 250; }
                else if (dCurrent_Level <= 500 && lTempValue[i] < 500000000)
                { dCurrent_Level = 500; }
                else if (dCurrent_Level <= 1000 && lTempValue[i] < 1000000000)
                { dCurrent_Level = 1000; }
                else if (dCurrent_Level <= 2500 && lTempValue[i] < 2500000000)
                { dCurrent_Level = 2500; }
                else if (dCurrent_Level <= 5000 && lTempValue[i] < 5000000000)
                { dCurrent_Level = 5000; }
                else if (dCurrent_Level <= 10000 && lTempValue[i] < 10000000000)
                { dCurrent_Level = 10000; }
                else if (dCurrent_Level <= 20000 && lTempValue[i] < 20000000000)
                { dCurrent_Level = 20000; }
                else if (dCurrent_Level <= 40000 && lTempValue[i] < 40000000000)
                { dCurrent_Level = 40000; }
                else
                { dCurrent_Level = 100000; }
            }
        }

        /// <summary>
        /// create the path data of traffic graph
        /// </summary>
        /// <param name="lTempValue"></param>
        private string CreateGraphicPathData(List<long> lTempValue)
        {
            // The en-US culture pins '.' as the decimal separator. Geometry.Parse treats commas as
            // separators between numbers, so a culture that writes 150,5 would split one
            // coordinate into two.
            IFormatProvider _IFormatProvider = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            // The path starts on the baseline (y = 300) at the right edge (x = 660). The drawing
            // area is 300 units tall, and each sample sits 22 units left of the previous one,
            // newest first.
            string strPath = string.Format("M {0} {1}", 660 - (0 * 22), 300);
            for (int i = 0; i < lTempValue.Count(); i++)
            {
                if (i == 0)
                {
                    // Height is scaled so that dCurrent_Level × 1,000,000 reaches the top (y = 0).
                    // With level 0.2 and a sample of 100000, y = 300 − 300 / 200000 × 100000 =
                    // 150. The newest sample is always plotted with this formula, even when
                    // negative.
                    Double dY = 300 - (300 / (dCurrent_Level * 1000000) * lTempValue[i]);
                    strPath += " L " + (660 - (i * 22)).ToString(_IFormatProvider) + " " + dY.ToString(_IFormatProvider);
                }
                else if (lTempValue[i] >= 0)
                {
                    Double dY = 300 - (300 / (dCurrent_Level * 1000000) * lTempValue[i]);
                    strPath += " L " + (660 - (i * 22)).ToString(_IFormatProvider) + " " + dY.ToString(_IFormatProvider);
                }
                else
                {
                    // Older negative samples are drawn on the baseline (y = 300) instead of below
                    // it.
                    strPath += " L " + (660 - (i * 22)).ToString(_IFormatProvider) + " " + 300;
                }
            }
            // Drops back to the baseline one step past the last sample. With the full 31 samples,
            // the last point sits at x = 0 and this closing point at x = −22.
            strPath += " L " + (660 - (lTempValue.Count() * 22)).ToString(_IFormatProvider) + " " + 300;
            return strPath;
        }

        /// <summary>
        /// draw traffic graphics
        /// </summary>
        /// <param name="r_status_obj">router status holding the current traffic</param>
        public void DrawTrafficGraphicData(GalreLio.status_result_obj r_status_obj)
        {
            // The scale is reset on every redraw so it can shrink again once large samples leave
            // the 31-entry window, because CheckBandwidthUnit only ever raises it.
            dCurrent_Level = 0.01;

            //Traffic
            if (r_status_obj != null && r_status_obj.traffic != null)
            {
                // The newest sample goes to index 0, which CreateGraphicPathData draws at the
                // right edge. The traffic value is multiplied by 8 before being truncated to long.
                lTotal_up.Insert(0, (long)(r_status_obj.traffic.upload * 8));
                lTotal_dw.Insert(0, (long)(r_status_obj.traffic.download * 8));//*8
            }
            else
            {
                // Without status data a zero sample is still pushed, so the graph keeps scrolling
                // one step per call.
                lTotal_up.Insert(0, 0);
                lTotal_dw.Insert(0, 0);//*8
            }
            // Each call adds exactly one entry per list, so removing the last (oldest) entry once
            // holds each list at 31 samples, spanning x = 660 down to 0.
            if (lTotal_up.Count > 31)
            {
                lTotal_up.RemoveAt(lTotal_up.Count - 1);
            }
            if (lTotal_dw.Count > 31)
            {
                lTotal_dw.RemoveAt(lTotal_dw.Count - 1);
            }
            // Both lists pass through the same shared level, so after the second call it covers
            // the larger of upload and download, and both lines share one axis.
            CheckBandwidthUnit(lTotal_up);
            CheckBandwidthUnit(lTotal_dw);

            // Paths are built only after both scale passes, because CreateGraphicPathData divides
            // by the final dCurrent_Level.
            string strPath_Up = CreateGraphicPathData(lTotal_up);
            string strPath_Down = CreateGraphicPathData(lTotal_dw);

            // Levels up to 1 are labelled KB/s with the level multiplied by 1000; larger levels
            // show the raw level as MB/s. Five tick labels run from the full-scale value down to 0
            // in quarters.
            if (dCurrent_Level <= 1)
            {
                // Example: level 0.2 gives labels 200.0, 150.0, 100.0, 50.0 and 0.0.
                Double dtemp_level = dCurrent_Level * 1000;
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Level_0.Text = dtemp_level.ToString("N1");
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Level_1.Text = (dtemp_level / 4 * 3).ToString("N1");
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Level_2.Text = (dtemp_level / 4 * 2).ToString("N1");
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Level_3.Text = (dtemp_level / 4 * 1).ToString("N1");
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Level_4.Text = 0.ToString("N1");
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Unit.Text = "KB/s";

                // The current reading uses the newest entries divided once by 1024, so a stored
                // value of 204800 shows as 200.00.
                if (lTotal_up.Count > 0 && lTotal_up.Count > 0)
                    _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_value.Text = (string)FindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Traffic_value") + " " + (string)FindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Upload") + " " + (lTotal_up[0] / Math.Pow(1024, 1)).ToString("N2") + " / " + (string)FindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Download") + " " + (lTotal_dw[0] / Math.Pow(1024, 1)).ToString("N2");
            }
            else
            {
                // Example: level 10 gives labels 10.0, 7.5, 5.0, 2.5 and 0.0.
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Level_0.Text = (dCurrent_Level).ToString("N1");
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Level_1.Text = (dCurrent_Level / 4 * 3).ToString("N1");
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Level_2.Text = (dCurrent_Level / 4 * 2).ToString("N1");
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Level_3.Text = (dCurrent_Level / 4 * 1).ToString("N1");
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Level_4.Text = 0.ToString("N1");
                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_Unit.Text = "MB/s";

                // Here the newest entries are divided by 1024 twice, so a stored value of 2097152
                // shows as 2.00.
                if (lTotal_up.Count > 0 && lTotal_up.Count > 0)
                    _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Traffic_value.Text = (string)FindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Traffic_value") + " " + (string)FindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Upload") + " " + (lTotal_up[0] / 1024d / 1024d).ToString("N2") + " / " + (string)FindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Download") + " " + (lTotal_dw[0] / 1024d / 1024d).ToString("N2");
            }

            // New Path objects are created on every call, and the previous ones are dropped by the
            // Clear below, so no geometry carries over between redraws.
            System.Windows.Shapes.Path tempPath_up = new System.Windows.Shapes.Path();
            System.Windows.Shapes.Path tempPath_dw = new System.Windows.Shapes.Path();

            tempPath_up.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(161, 42, 170));
            tempPath_dw.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(52, 65, 226));

            tempPath_up.StrokeThickness = 5;
            tempPath_dw.StrokeThickness = 5;

            // Z-index 99 keeps both lines above lower-indexed children of the same panel.
            System.Windows.Controls.Panel.SetZIndex(tempPath_up, 99);
            System.Windows.Controls.Panel.SetZIndex(tempPath_dw, 99);
            
            // The markup has no closing Z and no Fill is set, so only the stroked line is visible.
            tempPath_up.Data = Geometry.Parse(strPath_Up);
            tempPath_dw.Data = Geometry.Parse(strPath_Down);
            
            // Clearing first leaves exactly these two lines in the panel after each redraw.
            _child_Dashboard.PELRAVELRouter_MainPage_Dashboard_Traffic_Childen.Children.Clear();

            _child_Dashboard.PELRAVELRouter_MainPage_Dashboard_Traffic_Childen.Children.Add(tempPath_up);
            _child_Dashboard.PELRAVELRouter_MainPage_Dashboard_Traffic_Childen.Children.Add(tempPath_dw);
        }

        /// <summary>
        /// draw Wireless Signal Quality Graphic
        /// </summary>
        /// <param name="r_obj">wireless site survey result</param>
        public void DrawWirelessSignalQualityGraphicData(GalreLio.get_survey_object r_obj)
        {
            //clear canvas
            _child_NetworkTools_Wireless.gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Geometry.Children.Clear();
            // Both grids are cleared before the empty check, so an empty survey result leaves a
            // blank chart rather than the previous one.
            _child_NetworkTools_Wireless.gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Label.Children.Clear();

            if (r_obj.survey_result.Count <= 0)
                return;

            // Any exception thrown while drawing an entry is caught and ignored below. Entries
            // already added stay on screen, and the remaining ones are skipped.
            try
            {
                // One positioner is created per redraw and shared by every label placed in this
                // call.
                BaseSafePosition _PosSafe = new BaseSafePosition();

                //plot time and signal quallity
                IFormatProvider _IFormatProvider = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                // The band combo box index chooses the x mapping. Index 0 places channels by their
                // 2.4 GHz centre frequency on 100-unit slots, indexes 1 and 2 scale channel
                // numbers by 8.3 and 6.25, and any other index draws nothing.
                for (int i = 0; i < r_obj.survey_result.Count; i++)
                {
                    if (_child_NetworkTools_Wireless.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band.SelectedIndex == 0)
                    {
                        //convert channel to center frequency
                        UInt32 _uCenterFrequency = 2407 + (Convert.ToUInt32(r_obj.survey_result[i].channel) * 5);
                        // The slot index is channel − 1, so channel 1 (2412 MHz) lands in slot 0
                        // and channel 6 (2437 MHz) in slot 5.
                        UInt32 _uCenterFrequency_Index = Convert.ToUInt32(r_obj.survey_result[i].channel) - 1;
                        // Frequencies of 2484 MHz and above are pinned to slot 14, and anything
                        // below 2412 MHz (such as channel 0) to slot 0.
                        if (_uCenterFrequency >= 2484)
                            _uCenterFrequency_Index = 14;
                        else if (_uCenterFrequency < 2412)
                            _uCenterFrequency_Index = 0;

                        //get wifi width
                        UInt32 _uChannel_Width = 20;
                        // IndexOf(...) > 0 counts only a match after the first character, so a
                        // width string that starts with the number does not match. "80211" is
                        // tested before "80" because it contains "80". If nothing matches, the
                        // default of 20 remains.
                        if (r_obj.survey_result[i].width.IndexOf("80211") > 0)
                        {
                            _uChannel_Width = 20;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("20") > 0)
                        {
                            _uChannel_Width = 20;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("40") > 0)
                        {
                            _uChannel_Width = 40;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("80") > 0)
                        {
                            _uChannel_Width = 80;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("160") > 0)
                        {
                            _uChannel_Width = 160;
                        }


                        // Half the channel width counted in 5 MHz steps, using integer division:
                        // 20 gives 2, 40 gives 4, 80 gives 8 and 160 gives 16.
                        UInt32 _Temp_uChannel_Width_half_MHz = _uChannel_Width / 2 / 5;
                        // Each 5 MHz step is 100 units, and x = 200 is slot 0. Channel 6 at 20 MHz
                        // gives 5 × 100 − 2 × 100 + 200 = 500. Channel 1 at 40 MHz gives −200, a
                        // start left of the origin, which the Int64 arithmetic allows.
                        Int64 _XStart = (Int64)(_uCenterFrequency_Index * 100) - (_Temp_uChannel_Width_half_MHz * 100) + 200;
                        // Slot 14 is drawn two extra slots to the right: 1600 − half-width × 100 +
                        // 200.
                        if(_uCenterFrequency_Index==14)
                            _XStart = ((_uCenterFrequency_Index+2) * 100) - (_Temp_uChannel_Width_half_MHz * 100) + 200;

                        // The span is twice the half-width, so the channel 6, 20 MHz example ends
                        // at 500 + 400 = 900.
                        Int64 _XEnd = _XStart + _Temp_uChannel_Width_half_MHz * 2 * 100;

                        //get previous signal strength
                        UInt32 _SignalQuality = Convert.ToUInt32(Convert.ToInt32(r_obj.survey_result[i].strength) + 130);

                        // Quality is strength + 130, capped at 100: −60 becomes 70, and anything
                        // at −30 or above becomes 100. A strength below −130 gives a negative
                        // number that Convert.ToUInt32 rejects with an OverflowException. The
                        // catch below absorbs it, ending the loop at that entry.
                        if (_SignalQuality > 100)
                            _SignalQuality = 100;

                        System.Windows.Shapes.Path tempPath = new System.Windows.Shapes.Path();
                        // Stroke, fill and label background all use the colour BaseSafeColor
                        // returns for the entry's essid, with alpha 255 for the outline, 32 for
                        // the fill and 187 for the label.
                        Color ColorBackgroup = BaseSafeColor.GetBaseColor(r_obj.survey_result[i].essid);

                        tempPath.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, ColorBackgroup.R, ColorBackgroup.G, ColorBackgroup.B));
                        tempPath.StrokeThickness = 2;

                        tempPath.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(32, ColorBackgroup.R, ColorBackgroup.G, ColorBackgroup.B));
                        // Draws an arc from (start, 650) to (end, 650) with radii quality × 6.5
                        // and half the span, rotated 90 degrees. The vertical radius is therefore
                        // quality × 6.5 and the horizontal one equals half the span, giving a
                        // half-ellipse above the baseline. Quality 100 rises 650 units to y = 0;
                        // quality 70 peaks at y = 195.
                        tempPath.Data = Geometry.Parse("M " + _XStart.ToString(_IFormatProvider) + ",650 A " + (_SignalQuality * (Double)6.5f).ToString(_IFormatProvider) + "," + ((_XEnd - _XStart) / 2d).ToString(_IFormatProvider) + " 90 0 1 " + _XEnd.ToString(_IFormatProvider) + ",650");
                        _child_NetworkTools_Wireless.gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Geometry.Children.Add(tempPath);

                        TextBlock tempTextBlock = new TextBlock();

                        tempTextBlock.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(187, ColorBackgroup.R, ColorBackgroup.G, ColorBackgroup.B));
                        tempTextBlock.Opacity = 0.5d;

                        // Text is black when R+G+B exceeds 384 and white otherwise. For example,
                        // (200, 200, 100) sums to 500 and gets black text.
                        if ((ColorBackgroup.R + ColorBackgroup.G + ColorBackgroup.B) > (128 * 3))
                        {
                            tempTextBlock.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0x00, 0x00, 0x00));
                        }
                        else
                        {
                            tempTextBlock.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0xFF, 0xFF, 0xFF));
                        }

                        tempTextBlock.FontWeight = FontWeights.Regular;
                        tempTextBlock.FontSize = (Double)28f;

                        // The hover handlers bring a label to the front at full opacity and
                        // restore it on leave, so a label covered by an overlapping one can still
                        // be read.
                        tempTextBlock.MouseEnter += new System.Windows.Input.MouseEventHandler(tempTextBlock_MouseEnter); ;
                        tempTextBlock.MouseLeave += new System.Windows.Input.MouseEventHandler(tempTextBlock_MouseLeave); ;

                        // NaN width and height let the TextBlock size itself to its text.
                        tempTextBlock.Width = Double.NaN;
                        tempTextBlock.Height = Double.NaN;

                        tempTextBlock.Text = r_obj.survey_result[i].essid + " : " + _SignalQuality.ToString() + "% (CH " + r_obj.survey_result[i].channel + ")";
                        // The anchor is the arc's peak: x at the span midpoint, and y = 650 − half
                        // × (quality × 6.5 / half), which reduces to 650 − quality × 6.5 (y = 195
                        // for quality 70). BaseSafePosition receives that point and the quality
                        // and returns the position used.
                        Point tempXY = _PosSafe.GetBasePosition(new System.Windows.Point(_XStart + ((_XEnd - _XStart) / 2d), 650 - ((_XEnd - _XStart) / 2d * ((_SignalQuality * (Double)6.5f) / ((_XEnd - _XStart) / 2d)))), _SignalQuality);

                        // The returned point becomes the label's left and top margin.
                        tempTextBlock.Margin = new System.Windows.Thickness(tempXY.X, tempXY.Y, 0, 0);

                        // Z-index 1 is the resting level, which the MouseLeave handler also
                        // restores.
                        System.Windows.Controls.Panel.SetZIndex(tempTextBlock, 1);

                        _child_NetworkTools_Wireless.gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Label.Children.Add(tempTextBlock);
                    }
                    else if (_child_NetworkTools_Wireless.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band.SelectedIndex == 1)
                    {
                        //get middle point
                        UInt32 _uChannel_Shift = Convert.ToUInt32(r_obj.survey_result[i].channel);

                        //get wifi width
                        UInt32 _uChannel_Width = 20;
                        // Width parsing and the quality cap match the band 0 branch; only the x
                        // mapping and the skip rule differ.
                        if (r_obj.survey_result[i].width.IndexOf("80211") > 0)
                        {
                            _uChannel_Width = 20;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("20") > 0)
                        {
                            _uChannel_Width = 20;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("40") > 0)
                        {
                            _uChannel_Width = 40;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("80") > 0)
                        {
                            _uChannel_Width = 80;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("160") > 0)
                        {
                            _uChannel_Width = 160;
                        }

                        //get previous signal strength
                        UInt32 _SignalQuality = Convert.ToUInt32(Convert.ToInt32(r_obj.survey_result[i].strength) + 130);

                        if (_SignalQuality > 100)
                            _SignalQuality = 100;

                        // An entry is drawn only when its left edge in channel numbers (channel −
                        // width / 10) is not negative, so channel 1 at 20 MHz gives −1 and is
                        // skipped. The width test always passes here because the parsed width is
                        // at least 20.
                        if (Convert.ToInt32(_uChannel_Shift - ((_uChannel_Width / 5d) / 2)) >= 0 && _uChannel_Width >= 10)
                        {
                                // Channel numbers map to 8.3 units each, offset by 200, and
                                // Convert.ToUInt32 rounds to the nearest integer. Channel 36 at 80
                                // MHz starts at (36 − 8) × 8.3 = 232.4, rounded to 232, plus 200 =
                                // 432. It ends at 432 + 16 × 8.3 = 564.8, rounded to 565.
                                UInt32 _XStart = Convert.ToUInt32(((_uChannel_Shift - ((_uChannel_Width / 5d) / 2)) * 8.3)) + 200;
                                UInt32 _XEnd = Convert.ToUInt32(_XStart + (_uChannel_Width / (Double)5f) * 8.3);

                                System.Windows.Shapes.Path tempPath = new System.Windows.Shapes.Path();
                                Color ColorBackgroup = BaseSafeColor.GetBaseColor(r_obj.survey_result[i].essid);

                                tempPath.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, ColorBackgroup.R, ColorBackgroup.G, ColorBackgroup.B));
                                tempPath.StrokeThickness = 2;

                                tempPath.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(32, ColorBackgroup.R, ColorBackgroup.G, ColorBackgroup.B));
                                // The arc and label follow the band 0 construction, so the peak is
                                // still at y = 650 − quality × 6.5.
                                tempPath.Data = Geometry.Parse("M " + _XStart.ToString(_IFormatProvider) + ",650 A " + (_SignalQuality * (Double)6.5f).ToString(_IFormatProvider) + "," + ((_XEnd - _XStart) / 2d).ToString(_IFormatProvider) + " 90 0 1 " + _XEnd.ToString(_IFormatProvider) + ",650");
                                _child_NetworkTools_Wireless.gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Geometry.Children.Add(tempPath);

                                TextBlock tempTextBlock = new TextBlock();

                                tempTextBlock.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(187, ColorBackgroup.R, ColorBackgroup.G, ColorBackgroup.B));
                                tempTextBlock.Opacity = 0.5d;
                                if ((ColorBackgroup.R + ColorBackgroup.G + ColorBackgroup.B) > (128 * 3))
                                {
                                    tempTextBlock.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0x00, 0x00, 0x00));
                                }
                                else
                                {
                                    tempTextBlock.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0xFF, 0xFF, 0xFF));
                                }

                                tempTextBlock.FontWeight = FontWeights.Regular;
                                tempTextBlock.FontSize = (Double)28f;

                                tempTextBlock.MouseEnter += new System.Windows.Input.MouseEventHandler(tempTextBlock_MouseEnter); ;
                                tempTextBlock.MouseLeave += new System.Windows.Input.MouseEventHandler(tempTextBlock_MouseLeave); ;

                                tempTextBlock.Width = Double.NaN;
                                tempTextBlock.Height = Double.NaN;

                                tempTextBlock.Text = r_obj.survey_result[i].essid + " : " + _SignalQuality.ToString() + "% (CH " + r_obj.survey_result[i].channel + ")";
                                Point tempXY = _PosSafe.GetBasePosition(new System.Windows.Point(_XStart + ((_XEnd - _XStart) / 2d), 650 - ((_XEnd - _XStart) / 2d * ((_SignalQuality * (Double)6.5f) / ((_XEnd - _XStart) / 2d)))), _SignalQuality);

                                tempTextBlock.Margin = new System.Windows.Thickness(tempXY.X, tempXY.Y, 0, 0);

                                System.Windows.Controls.Panel.SetZIndex(tempTextBlock, 1);

                                _child_NetworkTools_Wireless.gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Label.Children.Add(tempTextBlock);
                        }
                    }
                    else if (_child_NetworkTools_Wireless.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band.SelectedIndex == 2)
                    {
                        //get middle point
                        UInt32 _uChannel_Shift = Convert.ToUInt32(r_obj.survey_result[i].channel);

                        //get wifi width
                        UInt32 _uChannel_Width = 20;
                        if (r_obj.survey_result[i].width.IndexOf("80211") > 0)
                        {
                            _uChannel_Width = 20;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("20") > 0)
                        {
                            _uChannel_Width = 20;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("40") > 0)
                        {
                            _uChannel_Width = 40;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("80") > 0)
                        {
                            _uChannel_Width = 80;
                        }
                        else if (r_obj.survey_result[i].width.IndexOf("160") > 0)
                        {
                            _uChannel_Width = 160;
                        }
                        //get previous signal strength
                        UInt32 _SignalQuality = Convert.ToUInt32(Convert.ToInt32(r_obj.survey_result[i].strength) + 130);

                        if (_SignalQuality > 100)
                            _SignalQuality = 100;

                        // Same skip rule as band 1; only the scale changes, to 6.25 units per
                        // channel number.
                        if (Convert.ToInt32(_uChannel_Shift - ((_uChannel_Width / 5d) / 2)) >= 0 && _uChannel_Width >= 10)
                        {
                            // Channel 37 at 160 MHz starts at (37 − 16) × 6.25 = 131.25, rounded
                            // to 131, plus 200 = 331. It ends at 331 + 32 × 6.25 = 531.
                            UInt32 _XStart = Convert.ToUInt32(((_uChannel_Shift - ((_uChannel_Width / 5d) / 2)) * 6.25f)) + 200;
                            UInt32 _XEnd = Convert.ToUInt32(_XStart + (_uChannel_Width / (Double)5f) * 6.25f);

                            System.Windows.Shapes.Path tempPath = new System.Windows.Shapes.Path();
                            Color ColorBackgroup = BaseSafeColor.GetBaseColor(r_obj.survey_result[i].essid);

                            tempPath.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, ColorBackgroup.R, ColorBackgroup.G, ColorBackgroup.B));
                            tempPath.StrokeThickness = 2;

                            tempPath.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(32, ColorBackgroup.R, ColorBackgroup.G, ColorBackgroup.B));
                            tempPath.Data = Geometry.Parse("M " + _XStart.ToString(_IFormatProvider) + ",650 A " + (_SignalQuality * (Double)6.5f).ToString(_IFormatProvider) + "," + ((_XEnd - _XStart) / 2d).ToString(_IFormatProvider) + " 90 0 1 " + _XEnd.ToString(_IFormatProvider) + ",650");
                            _child_NetworkTools_Wireless.gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Geometry.Children.Add(tempPath);

                            TextBlock tempTextBlock = new TextBlock();

                            tempTextBlock.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(187, ColorBackgroup.R, ColorBackgroup.G, ColorBackgroup.B));
                            tempTextBlock.Opacity = 0.5d;
                            if ((ColorBackgroup.R + ColorBackgroup.G + ColorBackgroup.B) > (128 * 3))
                            {
                                tempTextBlock.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0x00, 0x00, 0x00));
                            }
                            else
                            {
                                tempTextBlock.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0xFF, 0xFF, 0xFF));
                            }

                            tempTextBlock.FontWeight = FontWeights.Regular;
                            tempTextBlock.FontSize = (Double)28f;

                            tempTextBlock.MouseEnter += new System.Windows.Input.MouseEventHandler(tempTextBlock_MouseEnter); ;
                            tempTextBlock.MouseLeave += new System.Windows.Input.MouseEventHandler(tempTextBlock_MouseLeave); ;

                            tempTextBlock.Width = Double.NaN;
                            tempTextBlock.Height = Double.NaN;

                            tempTextBlock.Text = r_obj.survey_result[i].essid + " : " + _SignalQuality.ToString() + "% (CH " + r_obj.survey_result[i].channel + ")";
                            Point tempXY = _PosSafe.GetBasePosition(new System.Windows.Point(_XStart + ((_XEnd - _XStart) / 2d), 650 - ((_XEnd - _XStart) / 2d * ((_SignalQuality * (Double)6.5f) / ((_XEnd - _XStart) / 2d)))), _SignalQuality);

                            tempTextBlock.Margin = new System.Windows.Thickness(tempXY.X, tempXY.Y, 0, 0);

                            System.Windows.Controls.Panel.SetZIndex(tempTextBlock, 1);

                            _child_NetworkTools_Wireless.gr_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Label.Children.Add(tempTextBlock);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Restores the resting z-index 1 and 50% opacity set when the label was created. The
        /// sender is the TextBlock the handler was attached to.
        /// </summary>
        private void tempTextBlock_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Controls.Panel.SetZIndex(sender as TextBlock, 1);
            (sender as TextBlock).Opacity = 0.5d;
        }

        /// <summary>
        /// Raises the hovered label to z-index 99 and full opacity so it shows over neighbouring
        /// labels.
        /// </summary>
        private void tempTextBlock_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Controls.Panel.SetZIndex(sender as TextBlock, 99);
            (sender as TextBlock).Opacity = 1d;
        }

        /// <summary>
        /// Returns the window to its logged-out state. The main page and login page are shown,
        /// while the menu, the content area and every sub-page and popup are collapsed.
        /// </summary>
        private void Logout()
        {
            bInitialize = true;

            // The dashboard entry is re-selected and its scroll viewer made visible, while the
            // other content pages are collapsed below.
            ch_PELRAVELRouter_MainPage_Menu_Dashboard.IsChecked = true; // false, true, null
            gr_PELRAVELRouter_InternetWizard.Visibility = Visibility.Collapsed; // Visible, Hidden, Collapsed
            gr_PELRAVELRouter_MainPage.Visibility = Visibility.Visible;
            gr_PELRAVELRouter_LoginPage.Visibility = Visibility.Visible;
            
            gr_PELRAVELRouter_MainPage_Menu.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_MainPage_Content_area.Visibility = Visibility.Collapsed;
            sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.Visibility = Visibility.Visible;

            // Child pages held in _child_ fields are null-checked before use because they may not
            // exist yet; pages held directly on the window are collapsed without a check.
            if (_child_GameBoost != null)
                _child_GameBoost.gr_PELRAVELRouter_MainPage_Content_GameBoost.Visibility = Visibility.Collapsed;

            if (_child_GameLight != null)
                _child_GameLight.gr_PELRAVELRouter_MainPage_Content_GameLight.Visibility = Visibility.Collapsed;            

            gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_MainPage_Content_GuestNetwork.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_MainPage_Content_Advenced_WAN.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_MainPage_Content_Advenced_QoS.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_MainPage_Content_Advenced_Administration.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade.Visibility = Visibility.Collapsed;

            if (_child_Feedback != null)
                _child_Feedback.gr_PELRAVELRouter_MainPage_Content_Advenced_Feedback.Visibility = Visibility.Collapsed;

            if (_child_WanPortForwarding_Add != null)
                _child_WanPortForwarding_Add.gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Add.Visibility = Visibility.Collapsed;

            if (_child_WanPortForwarding_Edit != null)
                _child_WanPortForwarding_Edit.gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Edit.Visibility = Visibility.Collapsed;

            if (_child_WiFi_AddSchedule != null)
                _child_WiFi_AddSchedule.gr_PELRAVELRouter_WiFiSetting_AddSchedule.Visibility = Visibility.Collapsed;

            if(_child_TimeScheduleChart != null)
                _child_TimeScheduleChart.Visibility = Visibility.Collapsed;
            
            if (_child_PrivacyPopoup != null)
                _child_PrivacyPopoup.gr_PELRAVELRouter_MainPage_Content_Privacy_Consent.Visibility = Visibility.Collapsed;

            gr_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_MainPage_Content_MessageBox_Confirm.Visibility = Visibility.Collapsed;

            if (_child_TraditonalQos_Setting != null)
                _child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_TraditionalQos_Setting_Popup.Visibility = Visibility.Collapsed;

            // ShowSubMenuItem(null) and UncheckAllSubMenuItem clear any expanded or selected
            // sub-menu state.
            ShowSubMenuItem(null);
            UncheckAllSubMenuItem();

            // Both status timers are stopped before galreLio is set to null below, so they stop
            // raising ticks for the session being closed.
            t_RouterStatus.Stop();
            t_DeviceConnectionStatus.Stop();

            // The login fields are emptied so the next login starts without the previous username
            // or password.
            bt_PELRAVELRouter_Login_Hidden.IsChecked = false; // false, true, null;
            tbx_PELRAVELRouter_Login_Username.Text = "";
            pbx_PELRAVELRouter_Login_Password.Password = "";

            // Loading progress is reset, the session object dropped and the login UI
            // re-initialised. MenuSelectedUI is cleared last so no page counts as selected.
            Init_loadingPercent();

            galreLio = null;
            InitLoginUI();
            MenuSelectedUI = "";
        }
    }
}
