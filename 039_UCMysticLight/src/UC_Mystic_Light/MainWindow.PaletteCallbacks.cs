/*
 * Pushes colours picked in two colour palettes into this control's swatches, gradient strips and
 * stored RGB arrays, and forwards a ClearAllRect call to a device panel. Each palette callback
 * reads the palette's current RGB triple. For every swatch group whose container is visible, it
 * repaints the selected shape and writes the same bytes to the matching array, so the visuals and
 * the stored values stay in step. Both callbacks share CurrentFavoriteColorsIndex and
 * Array_ColorBlock, and they skip colour write-back while IsTextChangeEvent is set. ClearAllRect
 * resolves the first device in tempList to a panel key, and GetDynamicLightStatus combines two
 * registry flags into one answer.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Media;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Windows.ApplicationModel;
using Windows.Devices.Lights;
using Windows.Devices.Lights.Effects;
using Windows.Graphics.Display;
using Windows.Storage;
using Windows.System.Display;
using Windows.UI;
using Windows.UI.Popups;
using Timer = System.Timers.Timer;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        #region [JargbV2ColorChangeCallBack]

        /// <summary>
        /// Runs after the JargbV2 palette's colour changes and always returns null. Everything
        /// except the favourite-swatch block at the end is skipped when AllSync is checked. The
        /// groups below are tested one after another, not as alternatives, so when several
        /// containers are visible each of them is updated from the same GetCurrentRGB bytes.
        /// </summary>
        public Func<object> JargbV2ColorChangeCallBack()
        {
            // Reading .Value requires AllSync.IsChecked to hold a value; an indeterminate (null)
            // state would throw InvalidOperationException here.
            if (!this.AllSync.IsChecked.Value)
            {
                // This group changes only while canMultiColors is shown; a hidden canvas keeps its
                // previous colours.
                if (this.canMultiColors.Visibility == Visibility.Visible)
                {
                    // With rainbow on, the multi-colour swatches are disabled and dimmed to
                    // opacity 0.3, and none of their colours change. Turning rainbow off restores
                    // full opacity before any repaint.
                    if (JargbV2_ColorPalette.bRainbowChecked)
                    {
                        this.canMultiColors.IsEnabled = false;
                        this.canMultiColors.Opacity = 0.3;
                    }
                    else
                    {
                        this.canMultiColors.IsEnabled = true;
                        this.canMultiColors.Opacity = 1.0;
                        // IsTextChangeEvent blocks the write-back. While it is set, only the
                        // enabled state and opacity above change, and neither listMultiColors nor
                        // Array_MultiColorValue is touched.
                        if (!this.IsTextChangeEvent)
                        {
                            // With bColorsAll set, every swatch gets the same colour. For example,
                            // a pick of (255, 0, 0) makes each Fill solid red and each
                            // Array_MultiColorValue row [255, 0, 0]. The loop bound comes from
                            // listMultiColors, so Array_MultiColorValue needs at least as many
                            // rows.
                            if (this.bColorsAll)
                            {
                                for (int i = 0; i < this.listMultiColors.Count; i++)
                                {
                                    // A new SolidColorBrush is built for each swatch, so no two
                                    // swatches share one brush instance.
                                    this.listMultiColors[i].Fill = (Brush)new SolidColorBrush(Color.FromRgb(JargbV2_ColorPalette.GetCurrentRGB[0], JargbV2_ColorPalette.GetCurrentRGB[1], JargbV2_ColorPalette.GetCurrentRGB[2]));
                                    this.Array_MultiColorValue[i][0] = JargbV2_ColorPalette.GetCurrentRGB[0];
                                    this.Array_MultiColorValue[i][1] = JargbV2_ColorPalette.GetCurrentRGB[1];
                                    this.Array_MultiColorValue[i][2] = JargbV2_ColorPalette.GetCurrentRGB[2];
                                }
                            }
                            else
                            {
                                // Only the swatch at CurrentMultiColorsIndex changes. That index
                                // must be within both listMultiColors and Array_MultiColorValue,
                                // or the indexer throws.
                                this.listMultiColors[this.CurrentMultiColorsIndex].Fill = (Brush)new SolidColorBrush(Color.FromRgb(JargbV2_ColorPalette.GetCurrentRGB[0], JargbV2_ColorPalette.GetCurrentRGB[1], JargbV2_ColorPalette.GetCurrentRGB[2]));
                                this.Array_MultiColorValue[this.CurrentMultiColorsIndex][0] = JargbV2_ColorPalette.GetCurrentRGB[0];
                                this.Array_MultiColorValue[this.CurrentMultiColorsIndex][1] = JargbV2_ColorPalette.GetCurrentRGB[1];
                                this.Array_MultiColorValue[this.CurrentMultiColorsIndex][2] = JargbV2_ColorPalette.GetCurrentRGB[2];
                            }
                        }
                    }
                }

                // Same write as the block above, but gated on the JargbV2 canvas and without the
                // rainbow test, so the selected swatch is repainted even in rainbow mode. If both
                // canvases are visible, listMultiColors receives the same values twice.
                if (this.JargbV2_canMultiColors.Visibility == Visibility.Visible && !this.IsTextChangeEvent)
                {
                    if (this.bColorsAll)
                    {
                        for (int i = 0; i < this.listMultiColors.Count; i++)
                        {
                            this.listMultiColors[i].Fill = (Brush)new SolidColorBrush(Color.FromRgb(JargbV2_ColorPalette.GetCurrentRGB[0], JargbV2_ColorPalette.GetCurrentRGB[1], JargbV2_ColorPalette.GetCurrentRGB[2]));
                            this.Array_MultiColorValue[i][0] = JargbV2_ColorPalette.GetCurrentRGB[0];
                            this.Array_MultiColorValue[i][1] = JargbV2_ColorPalette.GetCurrentRGB[1];
                            this.Array_MultiColorValue[i][2] = JargbV2_ColorPalette.GetCurrentRGB[2];
                        }
                    }
                    else
                    {
                        this.listMultiColors[this.CurrentMultiColorsIndex].Fill = (Brush)new SolidColorBrush(Color.FromRgb(JargbV2_ColorPalette.GetCurrentRGB[0], JargbV2_ColorPalette.GetCurrentRGB[1], JargbV2_ColorPalette.GetCurrentRGB[2]));
                        this.Array_MultiColorValue[this.CurrentMultiColorsIndex][0] = JargbV2_ColorPalette.GetCurrentRGB[0];
                        this.Array_MultiColorValue[this.CurrentMultiColorsIndex][1] = JargbV2_ColorPalette.GetCurrentRGB[1];
                        this.Array_MultiColorValue[this.CurrentMultiColorsIndex][2] = JargbV2_ColorPalette.GetCurrentRGB[2];
                        // The JargbV2 canvas has its own shapes for indexes 0 and 1, so those are
                        // repainted too. Any other index updates only listMultiColors and the
                        // array.
                        if (CurrentMultiColorsIndex == 0)
                        {
                            JargbV2_MultiColor0.Fill = (Brush)new SolidColorBrush(Color.FromRgb(JargbV2_ColorPalette.GetCurrentRGB[0], JargbV2_ColorPalette.GetCurrentRGB[1], JargbV2_ColorPalette.GetCurrentRGB[2]));
                        }
                        else if (CurrentMultiColorsIndex == 1)
                        {
                            JargbV2_MultiColor1.Fill = (Brush)new SolidColorBrush(Color.FromRgb(JargbV2_ColorPalette.GetCurrentRGB[0], JargbV2_ColorPalette.GetCurrentRGB[1], JargbV2_ColorPalette.GetCurrentRGB[2]));
                        }
                    }
                }

                // The CPU-temperature strip is a row of gradient segments joined at stored colour
                // stops. Changing stop n repaints the segment that ends at n and the segment that
                // starts at n, so neighbouring segments meet at the same colour.
                if (this.JargbV2_canCPUTemp_MultiColors.Visibility == Visibility.Visible)
                {
                    // If rainbow is on while this group is visible, it is switched off: the
                    // palette focus is cleared to -1, the favourite selection is cancelled and the
                    // RainbowColor box is unchecked.
                    if (JargbV2_ColorPalette.bRainbowChecked)
                    {
                        JargbV2_ColorPalette.ColorBlockFocus = -1;
                        this.CancelAllFavoriteSelection();
                        JargbV2_ColorPalette.RainbowColor.IsChecked = false;
                    }
                    // The strip stays enabled whatever the rainbow state, unlike canMultiColors
                    // above.
                    this.JargbV2_canCPUTemp_MultiColors.IsEnabled = true;
                    if (!this.IsTextChangeEvent)
                    {
                        LinearGradientBrush linearGradientBrush = new LinearGradientBrush();
                        // Stops 0 to 2 are handled. Segment k spans stop k-1 to stop k; segment 0
                        // fades in from Transparent and segment 3 fades out to Transparent. Any
                        // other index changes no segment, but the array row below is still
                        // written.
                        switch (this.CurrentCPUTempMultiColorsIndex)
                        {
                            // Example: with stop 0 set to blue and stored stop 1 green, segment 0
                            // becomes Transparent→blue and segment 1 becomes blue→green. Each
                            // segment is also mirrored onto its JargbV2_CPUTempMultiColor shape.
                            case 0:
                                linearGradientBrush = new LinearGradientBrush();
                                // StartPoint (0,0) to EndPoint (1,0) in relative coordinates gives
                                // a left-to-right horizontal gradient across each segment.
                                linearGradientBrush.StartPoint = new Point(0.0, 0.0);
                                linearGradientBrush.EndPoint = new Point(1.0, 0.0);
                                linearGradientBrush.GradientStops.Add(new GradientStop(Colors.Transparent, 0.0));
                                linearGradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(JargbV2_ColorPalette.GetCurrentRGB[0], JargbV2_ColorPalette.GetCurrentRGB[1], JargbV2_ColorPalette.GetCurrentRGB[2]), 1.0));
                                this.listCPUTempMultiColors[this.CurrentCPUTempMultiColorsIndex].Fill = (Brush)linearGradientBrush;
                                this.JargbV2_CPUTempMultiColor0.Fill = (Brush)linearGradientBrush;

                                // A fresh brush is made for the second segment because the first
                                // is already assigned as a Fill, and adding stops to it would
                                // recolour that segment as well.
                                linearGradientBrush = new LinearGradientBrush();
                                linearGradientBrush.StartPoint = new Point(0.0, 0.0);
                                linearGradientBrush.EndPoint = new Point(1.0, 0.0);
                                linearGradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(JargbV2_ColorPalette.GetCurrentRGB[0], JargbV2_ColorPalette.GetCurrentRGB[1], JargbV2_ColorPalette.GetCurrentRGB[2]), 0.0));
                                linearGradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(this.Array_CPUTempMultiColorValue[1][0], this.Array_CPUTempMultiColorValue[1][1], this.Array_CPUTempMultiColorValue[1][2]), 1.0));
                                this.listCPUTempMultiColors[this.CurrentCPUTempMultiColorsIndex + 1].Fill = (Brush)linearGradientBrush;
                                this.JargbV2_CPUTempMultiColor1.Fill = (Brush)linearGradientBrush;
                                break;

                            // For the middle stop, both neighbours come from
                            // Array_CPUTempMultiColorValue rows 0 and 2, which hold the colours
                            // set earlier for those stops.
                            case 1:
                                linearGradientBrush = new LinearGradientBrush();
                                linearGradientBrush.StartPoint = new Point(0.0, 0.0);
                                linearGradientBrush.EndPoint = new Point(1.0, 0.0);
                                linearGradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(this.Array_CPUTempMultiColorValue[0][0], this.Array_CPUTempMultiColorValue[0][1], this.Array_CPUTempMultiColorValue[0][2]), 0.0));
                                linearGradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(JargbV2_ColorPalette.GetCurrentRGB[0], JargbV2_ColorPalette.GetCurrentRGB[1], JargbV2_ColorPalette.GetCurrentRGB[2]), 1.0));
                                this.listCPUTempMultiColors[this.CurrentCPUTempMultiColorsIndex].Fill = (Brush)linearGradientBrush;
                                this.JargbV2_CPUTempMultiColor1.Fill = (Brush)linearGradientBrush;

                                // The second segment runs from the new colour to stored stop 2, so
                                // stop 1 is shared by segments 1 and 2.
                                linearGradientBrush = new LinearGradientBrush();
                                linearGradientBrush.StartPoint = new Point(0.0, 0.0);
                                linearGradientBrush.EndPoint = new Point(1.0, 0.0);
                                linearGradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(JargbV2_ColorPalette.GetCurrentRGB[0], JargbV2_ColorPalette.GetCurrentRGB[1], JargbV2_ColorPalette.GetCurrentRGB[2]), 0.0));
                                linearGradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(this.Array_CPUTempMultiColorValue[2][0], this.Array_CPUTempMultiColorValue[2][1], this.Array_CPUTempMultiColorValue[2][2]), 1.0));
                                this.listCPUTempMultiColors[this.CurrentCPUTempMultiColorsIndex + 1].Fill = (Brush)linearGradientBrush;
                                this.JargbV2_CPUTempMultiColor2.Fill = (Brush)linearGradientBrush;
                                break;

                            // Stop 2 writes listCPUTempMultiColors[3], so that list needs at least
                            // four segments.
                            case 2:
                                linearGradientBrush = new LinearGradientBrush();
                                linearGradientBrush.StartPoint = new Point(0.0, 0.0);
                                linearGradientBrush.EndPoint = new Point(1.0, 0.0);
                                linearGradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(this.Array_CPUTempMultiColorValue[1][0], this.Array_CPUTempMultiColorValue[1][1], this.Array_CPUTempMultiColorValue[1][2]), 0.0));
                                linearGradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(JargbV2_ColorPalette.GetCurrentRGB[0], JargbV2_ColorPalette.GetCurrentRGB[1], JargbV2_ColorPalette.GetCurrentRGB[2]), 1.0));
                                this.listCPUTempMultiColors[this.CurrentCPUTempMultiColorsIndex].Fill = (Brush)linearGradientBrush;
                                this.JargbV2_CPUTempMultiColor2.Fill = (Brush)linearGradientBrush;

                                linearGradientBrush = new LinearGradientBrush();
                                linearGradientBrush.StartPoint = new Point(0.0, 0.0);
                                linearGradientBrush.EndPoint = new Point(1.0, 0.0);
                                linearGradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(JargbV2_ColorPalette.GetCurrentRGB[0], JargbV2_ColorPalette.GetCurrentRGB[1], JargbV2_ColorPalette.GetCurrentRGB[2]), 0.0));
                                // The last segment fades to Transparent at its right edge,
                                // mirroring segment 0, which fades in from Transparent.
                                linearGradientBrush.GradientStops.Add(new GradientStop(Colors.Transparent, 1.0));

                                this.listCPUTempMultiColors[this.CurrentCPUTempMultiColorsIndex + 1].Fill = (Brush)linearGradientBrush;
                                this.JargbV2_CPUTempMultiColor3.Fill = (Brush)linearGradientBrush;
                                break;
                        }
                        // The row is updated after the switch. The brushes above take the new
                        // colour straight from GetCurrentRGB, while the stored row is what later
                        // edits of the neighbouring stops read.
                        this.Array_CPUTempMultiColorValue[this.CurrentCPUTempMultiColorsIndex][0] = JargbV2_ColorPalette.GetCurrentRGB[0];
                        this.Array_CPUTempMultiColorValue[this.CurrentCPUTempMultiColorsIndex][1] = JargbV2_ColorPalette.GetCurrentRGB[1];
                        this.Array_CPUTempMultiColorValue[this.CurrentCPUTempMultiColorsIndex][2] = JargbV2_ColorPalette.GetCurrentRGB[2];
                    }
                }
                // The MB800 CPU-temperature view keeps its own stop colours in
                // Array_CPUTempMultiColorValue_Catch and draws two gradient bars between three
                // stops. The null check covers the case where that grid does not exist.
                if (this.Grid_MB800_CPUTemp != null && this.Grid_MB800_CPUTemp.Visibility == Visibility.Visible && !this.IsTextChangeEvent)
                {
                    LinearGradientBrush linearGradientBrush = new LinearGradientBrush();
                    if (this.CurrentCPUTempMultiColorsIndex == 0)
                    {
                        // Only indexes 0 to 2 have a button shape to repaint, drawn fully opaque
                        // with alpha 255.
                        NewButton_MB800_rdb0.Fill = (Brush)new SolidColorBrush(Color.FromArgb(255, JargbV2_ColorPalette.GetCurrentRGB[0], JargbV2_ColorPalette.GetCurrentRGB[1], JargbV2_ColorPalette.GetCurrentRGB[2]));
                    }
                    else if (this.CurrentCPUTempMultiColorsIndex == 1)
                    {
                        NewButton_MB800_rdb1.Fill = (Brush)new SolidColorBrush(Color.FromArgb(255, JargbV2_ColorPalette.GetCurrentRGB[0], JargbV2_ColorPalette.GetCurrentRGB[1], JargbV2_ColorPalette.GetCurrentRGB[2]));
                    }
                    else if (this.CurrentCPUTempMultiColorsIndex == 2)
                    {
                        NewButton_MB800_rdb2.Fill = (Brush)new SolidColorBrush(Color.FromArgb(255, JargbV2_ColorPalette.GetCurrentRGB[0], JargbV2_ColorPalette.GetCurrentRGB[1], JargbV2_ColorPalette.GetCurrentRGB[2]));
                    }
                    // The new colour is stored before the bars are rebuilt, because both bars read
                    // only the Catch rows; moving these writes lower would draw the previous
                    // colour. Example: setting stop 1 to red yields bar 1 as stop0→red and bar 2
                    // as red→stop2.
                    this.Array_CPUTempMultiColorValue_Catch[this.CurrentCPUTempMultiColorsIndex][0] = JargbV2_ColorPalette.GetCurrentRGB[0];
                    this.Array_CPUTempMultiColorValue_Catch[this.CurrentCPUTempMultiColorsIndex][1] = JargbV2_ColorPalette.GetCurrentRGB[1];
                    this.Array_CPUTempMultiColorValue_Catch[this.CurrentCPUTempMultiColorsIndex][2] = JargbV2_ColorPalette.GetCurrentRGB[2];

                    // Bar 1 runs from stop 0 to stop 1 and bar 2 from stop 1 to stop 2, so stop 1
                    // is their shared join.
                    linearGradientBrush = new LinearGradientBrush();
                    linearGradientBrush.StartPoint = new Point(0.0, 0.0);
                    linearGradientBrush.EndPoint = new Point(1.0, 0.0);
                    linearGradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(this.Array_CPUTempMultiColorValue_Catch[0][0], this.Array_CPUTempMultiColorValue_Catch[0][1], this.Array_CPUTempMultiColorValue_Catch[0][2]), 0.0));
                    linearGradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(this.Array_CPUTempMultiColorValue_Catch[1][0], this.Array_CPUTempMultiColorValue_Catch[1][1], this.Array_CPUTempMultiColorValue_Catch[1][2]), 1.0));
                    CPUTemp_MB800_MultiColor1.Fill = (Brush)linearGradientBrush;
                    
                    linearGradientBrush = new LinearGradientBrush();
                    linearGradientBrush.StartPoint = new Point(0.0, 0.0);
                    linearGradientBrush.EndPoint = new Point(1.0, 0.0);
                    linearGradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(this.Array_CPUTempMultiColorValue_Catch[1][0], this.Array_CPUTempMultiColorValue_Catch[1][1], this.Array_CPUTempMultiColorValue_Catch[1][2]), 0.0));
                    linearGradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(this.Array_CPUTempMultiColorValue_Catch[2][0], this.Array_CPUTempMultiColorValue_Catch[2][1], this.Array_CPUTempMultiColorValue_Catch[2][2]), 1.0));
                    CPUTemp_MB800_MultiColor2.Fill = (Brush)linearGradientBrush;
                }

                // In the MB800 colour-setting panel, the colour goes to the first checked of
                // chbColor1 to chbColor4, in that order, and into the shared style setting.
                if (this.JargbV2_Palette_Grid.Visibility.Equals(Visibility.Visible) && this.Grid_MB800_ColorSetting.Visibility.Equals(Visibility.Visible) && !this.IsTextChangeEvent)
                {
                    // GetValueOrDefault treats an unchecked or indeterminate box as false.
                    if (this.chbColor1.IsChecked.GetValueOrDefault())
                    {
                        this.chbColor1.Background = (Brush)new SolidColorBrush(Color.FromRgb(JargbV2_ColorPalette.GetCurrentRGB[0], JargbV2_ColorPalette.GetCurrentRGB[1], JargbV2_ColorPalette.GetCurrentRGB[2]));
                    }
                    else if (this.chbColor2.IsChecked.GetValueOrDefault())
                    {
                        this.chbColor2.Background = (Brush)new SolidColorBrush(Color.FromRgb(JargbV2_ColorPalette.GetCurrentRGB[0], JargbV2_ColorPalette.GetCurrentRGB[1], JargbV2_ColorPalette.GetCurrentRGB[2]));
                    }
                    else if (this.chbColor3.IsChecked.GetValueOrDefault())
                    {
                        this.chbColor3.Background = (Brush)new SolidColorBrush(Color.FromRgb(JargbV2_ColorPalette.GetCurrentRGB[0], JargbV2_ColorPalette.GetCurrentRGB[1], JargbV2_ColorPalette.GetCurrentRGB[2]));
                    }
                    else if (this.chbColor4.IsChecked.GetValueOrDefault())
                    {
                        this.chbColor4.Background = (Brush)new SolidColorBrush(Color.FromRgb(JargbV2_ColorPalette.GetCurrentRGB[0], JargbV2_ColorPalette.GetCurrentRGB[1], JargbV2_ColorPalette.GetCurrentRGB[2]));
                    }

                    // The triple is read once into locals before the style-setting loop.
                    byte r = JargbV2_ColorPalette.GetCurrentRGB[0];
                    byte g = JargbV2_ColorPalette.GetCurrentRGB[1];
                    byte b = JargbV2_ColorPalette.GetCurrentRGB[2];
                    try
                    {
                        // Because of the break below, only the first checked CheckBox in WrapPanel
                        // order is used; if none is checked, nothing is stored.
                        foreach (CheckBox checkBox in from x in this.WrapPanel_MB800_ColorSetting.Children.OfType<CheckBox>()
                                                      where x.IsChecked.GetValueOrDefault()
                                                      select x)
                        {
                            // The Uid is a 1-based slot number: Uid "1" writes Color[0] and Uid
                            // "4" writes Color[3]. A non-numeric Uid or a slot outside Color
                            // throws, and the empty catch discards that error so the callback
                            // still returns.
                            int num = Convert.ToInt32(checkBox.Uid) - 1;
                            DataCenter.CurrentStyleSetting.Color[num].ColorR = r;
                            DataCenter.CurrentStyleSetting.Color[num].ColorG = g;
                            DataCenter.CurrentStyleSetting.Color[num].ColorB = b;
                            break;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            // This block runs even when AllSync is checked. It copies the current RGB of
            // ColorPalette (not JargbV2_ColorPalette) into the selected favourite swatch and into
            // Array_ColorBlock. An index of -1 means no favourite is selected.
            if (!this.IsTextChangeEvent && this.CurrentFavoriteColorsIndex > -1)
            {
                this.listFavoriteColors[this.CurrentFavoriteColorsIndex].Fill = (Brush)new SolidColorBrush(Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
                this.Array_ColorBlock[this.CurrentFavoriteColorsIndex][0] = ColorPalette.GetCurrentRGB[0];
                this.Array_ColorBlock[this.CurrentFavoriteColorsIndex][1] = ColorPalette.GetCurrentRGB[1];
                this.Array_ColorBlock[this.CurrentFavoriteColorsIndex][2] = ColorPalette.GetCurrentRGB[2];
            }
            // Null is the only result, so callers of this Func-typed method receive no value from
            // it.
            return null;
        }

        #endregion [JargbV2ColorChangeCallBack]

        #region [CustomizeColorChangeCallBack]
        /// <summary>
        /// Runs after the Customize palette changes and always returns null. It paints
        /// listFavoriteColors_Customize but uses the same CurrentFavoriteColorsIndex and
        /// Array_ColorBlock as the JargbV2 callback, so both callbacks write into the same
        /// favourite slot.
        /// </summary>
        public Func<object> CustomizeColorChangeCallBack()
        {
            // Rainbow mode disables the favourites canvas, resets every favourite outline and
            // clears the selection to -1. A later non-rainbow change then writes no favourite
            // until the index is set again.
            if (Customize_ColorPalette.bRainbowChecked)
            {
                this.Customize_canFavoriteColors.IsEnabled = false;
                for (int i = 0; i < this.listFavoriteColors_Customize.Count; i++)
                {
                    // TryFindResource returns null when the key is missing, and the as-cast also
                    // gives null if the resource is not a SolidColorBrush; in either case the
                    // stroke becomes null.
                    this.listFavoriteColors_Customize[i].Stroke = this.TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                    this.listFavoriteColors_Customize[i].StrokeThickness = 2.0;
                }
                this.CurrentFavoriteColorsIndex = -1;
            }
            else
            {
                this.Customize_canFavoriteColors.IsEnabled = true;

                // Same guard as in the JargbV2 callback: nothing is written while
                // IsTextChangeEvent is set or while no favourite is selected. The index must be
                // within both listFavoriteColors_Customize and Array_ColorBlock.
                if (!this.IsTextChangeEvent && this.CurrentFavoriteColorsIndex > -1)
                {
                    // The fill and the stored bytes are set together, both from
                    // Customize_ColorPalette, so the swatch and Array_ColorBlock agree.
                    this.listFavoriteColors_Customize[this.CurrentFavoriteColorsIndex].Fill = (Brush)new SolidColorBrush(Color.FromRgb(Customize_ColorPalette.GetCurrentRGB[0], Customize_ColorPalette.GetCurrentRGB[1], Customize_ColorPalette.GetCurrentRGB[2]));
                    this.Array_ColorBlock[this.CurrentFavoriteColorsIndex][0] = Customize_ColorPalette.GetCurrentRGB[0];
                    this.Array_ColorBlock[this.CurrentFavoriteColorsIndex][1] = Customize_ColorPalette.GetCurrentRGB[1];
                    this.Array_ColorBlock[this.CurrentFavoriteColorsIndex][2] = Customize_ColorPalette.GetCurrentRGB[2];
                }
            }
            

            return null;

        }
        #endregion [CustomizeColorChangeCallBack]
        #region [ClearAllRect]

        /// <summary>
        /// Forwards a ClearAllRect call to the panel for the first device in tempList, if that
        /// panel exists. An empty tempList, an unmatched key or a null panel makes this do nothing.
        /// </summary>
        public void ClearAllRect()
        {
            if (this.tempList.Count > 0)
            {
                try
                {
                    // Only the first entry of tempList is examined.
                    string text = this.tempList[0].MainDevice;
                    // Each List_FileUI_Define entry is comma-separated. Its second field is
                    // matched against MainDevice and its first field becomes the switch key: for
                    // an entry "K,D" and MainDevice "D", the key is "K". The first match wins, and
                    // with no match the key stays the raw MainDevice.
                    foreach (string item in DataCenter.List_FileUI_Define)
                    {
                        // An entry without a comma has no array[1] and throws
                        // IndexOutOfRangeException, which the catch below passes on to the caller.
                        string[] array = item.Split(',');
                        if (array[1] == text)
                        {
                            text = array[0];
                            break;
                        }
                    }
                    // Each case pairs one or more keys with one panel field; grouped labels share
                    // a panel.
                    switch (text)
                    {
                        case "MS-7C06_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            // The panel is cleared only if its field is non-null; otherwise the
                            // switch ends with nothing cleared. The same pattern repeats in each
                            // case below.
                            if (this.Panel_7C06_1_X299 != null)
                            {
                                this.Panel_7C06_1_X299.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7C05_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7C05_1_X299M != null)
                            {
                                this.Panel_7C05_1_X299M.ClearAllRect();
                                return;
                            }
                            break;
                        case "Z370 GAMING PRO CARBON":
                        case "Z370 GAMING PRO CARBON AC":
                            if (this.Panel_7B45_2 != null)
                            {
                                this.Panel_7B45_2.ClearAllRect();
                                return;
                            }
                            break;
                        case "Trident X 10":
                        case "Trident X Plus":
                        case "Trident X":
                        case "Trident A Plus":
                            if (this.Panel_B926_1 != null)
                            {
                                this.Panel_B926_1.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7B16_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7B16_1_B360 != null)
                            {
                                this.Panel_7B16_1_B360.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7B10_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7B10_1_Z390 != null)
                            {
                                this.Panel_7B10_1_Z390.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7B12_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7B12_1_Z390 != null)
                            {
                                this.Panel_7B12_1_Z390.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7B17_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7B17_1_Z390 != null)
                            {
                                this.Panel_7B17_1_Z390.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7B17_2":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7B17_2_Z390 != null)
                            {
                                this.Panel_7B17_2_Z390.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7B18_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7B18_1_Z390 != null)
                            {
                                this.Panel_7B18_1_Z390.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7B50_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7B50_1_Z390M != null)
                            {
                                this.Panel_7B50_1_Z390M.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7C70_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7C70_1_Z490 != null)
                            {
                                this.Panel_7C70_1_Z490.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7C71_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7C71_1_Z490 != null)
                            {
                                this.Panel_7C71_1_Z490.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7C73_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7C73_1_Z490 != null)
                            {
                                this.Panel_7C73_1_Z490.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7C75_2":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7C75_2_Z490 != null)
                            {
                                this.Panel_7C75_2_Z490.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7C76_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7C76_1_Z490M != null)
                            {
                                this.Panel_7C76_1_Z490M.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7C79_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7C79_1_Z490 != null)
                            {
                                this.Panel_7C79_1_Z490.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7C80_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7C80_1_Z490 != null)
                            {
                                this.Panel_7C80_1_Z490.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7C81_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7C81_1_B460 != null)
                            {
                                this.Panel_7C81_1_B460.ClearAllRect();
                                return;
                            }
                            break;
                        // These keys, and MS-7D06_1 below, make no panel call, so ClearAllRect
                        // does nothing for them.
                        case "10DE1B0636601462":
                        case "10DE1B0636611462":
                        case "10DE1B0636621462":
                        case "10DE1B0636641462":
                        case "10DE1B06120F10DE":
                        case "10DE1B06360B1462":
                        case "10DE1B06360C1462":
                        case "10DE1B06360D1462":
                            break;
                        case "MS-7D06_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            break;
                        case "MS-7B77_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7B77_1_X470 != null)
                            {
                                this.Panel_7B77_1_X470.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7B78_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7B78_1_X470 != null)
                            {
                                this.Panel_7B78_1_X470.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7B85_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7B85_1_B450 != null)
                            {
                                this.Panel_7B85_1_B450.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7B92_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7B92_1_X399 != null)
                            {
                                this.Panel_7B92_1_X399.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7C34_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7C34_1_X570 != null)
                            {
                                this.Panel_7C34_1_X570.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7C35_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7C35_1_X570 != null)
                            {
                                this.Panel_7C35_1_X570.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7C36_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7C36_1_X570 != null)
                            {
                                this.Panel_7C36_1_X570.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7C37_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7C37_1_X570 != null)
                            {
                                this.Panel_7C37_1_X570.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7C37_2":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7C37_2_X570 != null)
                            {
                                this.Panel_7C37_2_X570.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7B93_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7B93_1_X570 != null)
                            {
                                this.Panel_7B93_1_X570.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7C84_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7C84_1_X570 != null)
                            {
                                this.Panel_7C84_1_X570.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7C59_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7C59_1_X590 != null)
                            {
                                this.Panel_7C59_1_X590.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7C90_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7C90_1_B550 != null)
                            {
                                this.Panel_7C90_1_B550.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7C91_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7C91_1_B550 != null)
                            {
                                this.Panel_7C91_1_B550.ClearAllRect();
                                return;
                            }
                            break;
                        case "MS-7C91_2":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (this.Panel_7C91_2_B550 != null)
                            {
                                this.Panel_7C91_2_B550.ClearAllRect();
                                return;
                            }
                            break;
                        // Keys matched by no case reach default. Only MS-7C56_1 and MS-7C56_4 act
                        // here, and both clear the same panel.
                        default:
                            if (text == "MS-7C56_1" || text == "MS-7C56_4")
                            {
                                _ = DataCenter.PlatformInfo.MKT;
                                if (this.Panel_7C56_1_B550 != null)
                                {
                                    this.Panel_7C56_1_B550.ClearAllRect();
                                }
                            }
                            break;
                    }
                }
                catch (Exception)
                {
                    // A bare throw rethrows with the original stack trace, so lookup errors reach
                    // the caller unchanged.
                    throw;
                }
            }
        }
        #endregion [ClearAllRect]
        #region[GetDynamicLightStatus]
        /// <summary>
        /// Returns true only when both DynamicLight_Status and DynamicLight_Support under
        /// Path_Reg_ML_LED equal 1. For example, Status 1 with Support 0 gives false.
        /// </summary>
        public bool GetDynamicLightStatus()
        {
            try
            {

                // Both values are read before the comparison, so an error reading either one lands
                // in the catch.
                int DynamicLight_Status = Class_Registry.GetKeyIntValue(DataCenter.Path_Reg_ML_LED, "DynamicLight_Status");
                int DynamicLight_Support = Class_Registry.GetKeyIntValue(DataCenter.Path_Reg_ML_LED, "DynamicLight_Support");

                return ((DynamicLight_Status == 1) && (DynamicLight_Support == 1));
            }
            catch (Exception e)
            {
                // Any exception from the registry reads is logged, or skipped by ?. when
                // LogMessage is null, and is reported as false rather than thrown.
                MainData.LogMessage?.WriteErrLog("GetDynamicLightStatus Exception: " + e.ToString());
                return false;
            }
        }
        #endregion
    }
}
