/*
 * Paints device shapes on the sync panel picked by the current style, and runs polling loops that
 * turn "LED" registry values read through MainData.GetRegKey into those paints. The one-shot
 * monitors wait until their key is non-empty and then paint a fixed list of indexes. The animated
 * monitors keep reading an "index,r,g,b" string and forwarding it for as long as their list has
 * entries. SetDevicePathLED and SetDevicePathRainbow check the index on the calling thread and
 * queue the actual change to the Dispatcher, where MainStyle picks one of Panel_Sync0 to
 * Panel_Sync15 and the item's ItemType picks the shape. The monitors sleep in loops and block
 * whatever thread runs them; on the UI thread the queued callbacks could not run until the loop
 * returned.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Threading;
using System.IO;
using System.Runtime.Serialization.Json;

namespace UC_Dynamic
{
    public partial class MainWindow
    {
        #region
        /// <summary>
        /// Sets the solid fill of the shape that stands for item index on the panel of the active
        /// style. It returns at once: the work is queued to the UI thread, so the caller never
        /// waits for the paint and gets no sign of whether any shape matched.
        /// </summary>
        private void SetDevicePathLED(int index, byte r, byte g, byte b)
        {
            // Only 0 to Count-1 passes. With three items, index 3 or -1 returns before anything is
            // queued. The list is checked again by indexing inside the callback, which runs later
            // and may see a different list.
            if (index < 0 || index >= MainData.List_PartItem.Count)
                return;

            byte a = 255; //透明度
            // Pure black becomes fully transparent (ARGB 0,0,0,0), so an "off" colour clears the
            // shape rather than painting it black. Any other colour stays opaque: (1,0,0) gives
            // ARGB 255,1,0,0.
            if (r == 0 && g == 0 && b == 0)
                a = 0;

            // BeginInvoke returns immediately and the lambda keeps its own copies of index, a, r,
            // g and b. Callbacks queued at the same priority run in the order queued, so when
            // several calls hit one shape the last one queued decides its colour.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The empty catch drops any exception raised while painting, for example an index
                // that no longer fits List_PartItem by the time this runs. That paint is then
                // skipped and nothing reaches the dispatcher.
                try
                {
                    // The brush is built inside the callback, so it belongs to the UI thread. An
                    // unfrozen SolidColorBrush created on a worker thread could not be assigned to
                    // these shapes. Each call makes a fresh brush, and shapes filled in one call
                    // share it.
                    SolidColorBrush brush = new SolidColorBrush();
                    brush.Color = Color.FromArgb(a, r, g, b);

                    // MainStyle is read when the callback runs, not when SetDevicePathLED was
                    // called, so a style change in between sends the colour to the newly chosen
                    // panel. Values outside 0 to 15 match no case and paint nothing.
                    int style = MainStyle;
                    switch (style)
                    {
                        // Style 0 is the only style that handles M01, T10, T11, S01, T01, T03 and
                        // T09. M02 has no case here, so an M02 item has no visible effect while
                        // style 0 is active.
                        case 0:
                            // A panel that has not been created is null, and the paint is skipped
                            // without error. The same guard repeats for every style below.
                            if (Panel_Sync0 != null)
                            {
                                // Matching is exact and case-sensitive. An ItemType that no case
                                // lists falls through and the call changes nothing on screen.
                                switch (MainData.List_PartItem[index].ItemType)
                                {
                                    // Three item types share Path_mb, so whichever of them was
                                    // painted last sets its colour. M01 painted red and then T10
                                    // painted blue leaves Path_mb blue.
                                    case "M01":
                                    case "T10":
                                    case "T11":
                                        Panel_Sync0.Path_mb.Fill = brush;
                                        break;
                                    // V01 and V02 share one shape in the same way, and so do T0C
                                    // and T0E further down in every style that lists them.
                                    case "V01":
                                    case "V02":
                                        Panel_Sync0.Path_vga.Fill = brush;
                                        break;
                                    case "S01":
                                        Panel_Sync0.Path_bridge.Fill = brush;
                                        break;
                                    case "T01":
                                        Panel_Sync0.Path_dram.Fill = brush;
                                        break;
                                    case "T03":
                                        Panel_Sync0.Path_ssd.Fill = brush;
                                        break;
                                    case "T06":
                                        Panel_Sync0.Path_keyboard.Fill = brush;
                                        break;
                                    case "T07":
                                        Panel_Sync0.Path_mouse.Fill = brush;
                                        break;
                                    case "T08":
                                        Panel_Sync0.Path_headset.Fill = brush;
                                        break;
                                    case "T09":
                                        Panel_Sync0.Path_fan.Fill = brush;
                                        break;
                                    // T0A, T0B and T0D appear in every style from 0 to 14 but not
                                    // in 15.
                                    case "T0A":
                                        Panel_Sync0.Path_mousepad.Fill = brush;
                                        break;
                                    case "T0B":
                                        Panel_Sync0.Path_headset_stand.Fill = brush;
                                        break;
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync0.Path_monitor.Fill = brush;
                                        break;
                                    case "T0D":
                                        Panel_Sync0.Path_hub.Fill = brush;
                                        break;
                                }
                            }
                            break;
                        // Style 1 sends M02 straight to Path_spb with no element hidden first,
                        // unlike styles 2, 3, 8, 12 and 13. Together with style 6 it is one of the
                        // M02 styles that also accepts V01 and V02.
                        case 1:
                            if (Panel_Sync1 != null)
                            {
                                switch (MainData.List_PartItem[index].ItemType)
                                {
                                    case "M02":
                                        Panel_Sync1.Path_spb.Fill = brush;
                                        break;
                                    case "V01":
                                    case "V02":
                                        Panel_Sync1.Path_vga.Fill = brush;
                                        break;
                                    case "T06":
                                        Panel_Sync1.Path_keyboard.Fill = brush;
                                        break;
                                    case "T07":
                                        Panel_Sync1.Path_mouse.Fill = brush;
                                        break;
                                    case "T08":
                                        Panel_Sync1.Path_headset.Fill = brush;
                                        break;
                                    case "T0A":
                                        Panel_Sync1.Path_mousepad.Fill = brush;
                                        break;
                                    case "T0B":
                                        Panel_Sync1.Path_headset_stand.Fill = brush;
                                        break;
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync1.Path_monitor.Fill = brush;
                                        break;
                                    case "T0D":
                                        Panel_Sync1.Path_hub.Fill = brush;
                                        break;
                                }
                            }
                            break;
                        // Style 2 hides Path_spb_AegisTi3_Rainbow before filling Path_spb. Nothing
                        // in this file sets that Opacity back; any other change to this panel goes
                        // through its SetStyleEffect.
                        case 2:
                            if (Panel_Sync2 != null)
                            {
                                switch (MainData.List_PartItem[index].ItemType)
                                {
                                    // Both steps run in the same callback, so the hide and the new
                                    // fill are always applied together for an M02 item.
                                    case "M02":
                                        Panel_Sync2.Path_spb_AegisTi3_Rainbow.Opacity = 0;
                                        Panel_Sync2.Path_spb.Fill = brush;
                                        break;
                                    case "T06":
                                        Panel_Sync2.Path_keyboard.Fill = brush;
                                        break;
                                    case "T07":
                                        Panel_Sync2.Path_mouse.Fill = brush;
                                        break;
                                    case "T08":
                                        Panel_Sync2.Path_headset.Fill = brush;
                                        break;
                                    case "T0A":
                                        Panel_Sync2.Path_mousepad.Fill = brush;
                                        break;
                                    case "T0B":
                                        Panel_Sync2.Path_headset_stand.Fill = brush;
                                        break;
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync2.Path_monitor.Fill = brush;
                                        break;
                                    case "T0D":
                                        Panel_Sync2.Path_hub.Fill = brush;
                                        break;
                                }
                            }
                            break;
                        // Style 3 follows style 2, but the element hidden is
                        // Path_spb_Aegis3_Rainbow.
                        case 3:
                            if (Panel_Sync3 != null)
                            {
                                switch (MainData.List_PartItem[index].ItemType)
                                {
                                    case "M02":
                                        // Opacity 0 hides the element but keeps it in the tree, so
                                        // a later opacity change can show it again.
                                        Panel_Sync3.Path_spb_Aegis3_Rainbow.Opacity = 0;
                                        Panel_Sync3.Path_spb.Fill = brush;
                                        break;
                                    case "T06":
                                        Panel_Sync3.Path_keyboard.Fill = brush;
                                        break;
                                    case "T07":
                                        Panel_Sync3.Path_mouse.Fill = brush;
                                        break;
                                    case "T08":
                                        Panel_Sync3.Path_headset.Fill = brush;
                                        break;
                                    case "T0A":
                                        Panel_Sync3.Path_mousepad.Fill = brush;
                                        break;
                                    case "T0B":
                                        Panel_Sync3.Path_headset_stand.Fill = brush;
                                        break;
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync3.Path_monitor.Fill = brush;
                                        break;
                                    case "T0D":
                                        Panel_Sync3.Path_hub.Fill = brush;
                                        break;
                                }
                            }
                            break;
                        // Styles 4 and 5 fill Path_spb with nothing hidden and have no V01 or V02
                        // case, so a graphics item has no visible effect in these styles.
                        case 4:
                            if (Panel_Sync4 != null)
                            {
                                switch (MainData.List_PartItem[index].ItemType)
                                {
                                    case "M02":
                                        Panel_Sync4.Path_spb.Fill = brush;
                                        break;
                                    case "T06":
                                        Panel_Sync4.Path_keyboard.Fill = brush;
                                        break;
                                    case "T07":
                                        Panel_Sync4.Path_mouse.Fill = brush;
                                        break;
                                    case "T08":
                                        Panel_Sync4.Path_headset.Fill = brush;
                                        break;
                                    case "T0A":
                                        Panel_Sync4.Path_mousepad.Fill = brush;
                                        break;
                                    case "T0B":
                                        Panel_Sync4.Path_headset_stand.Fill = brush;
                                        break;
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync4.Path_monitor.Fill = brush;
                                        break;
                                    case "T0D":
                                        Panel_Sync4.Path_hub.Fill = brush;
                                        break;
                                }
                            }
                            break;
                        // Same type set and targets as style 4.
                        case 5:
                            if (Panel_Sync5 != null)
                            {
                                switch (MainData.List_PartItem[index].ItemType)
                                {
                                    case "M02":
                                        Panel_Sync5.Path_spb.Fill = brush;
                                        break;
                                    case "T06":
                                        Panel_Sync5.Path_keyboard.Fill = brush;
                                        break;
                                    case "T07":
                                        Panel_Sync5.Path_mouse.Fill = brush;
                                        break;
                                    case "T08":
                                        Panel_Sync5.Path_headset.Fill = brush;
                                        break;
                                    case "T0A":
                                        Panel_Sync5.Path_mousepad.Fill = brush;
                                        break;
                                    case "T0B":
                                        Panel_Sync5.Path_headset_stand.Fill = brush;
                                        break;
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync5.Path_monitor.Fill = brush;
                                        break;
                                    case "T0D":
                                        Panel_Sync5.Path_hub.Fill = brush;
                                        break;
                                }
                            }
                            break;
                        // Style 6 handles the same types as style 1 and maps them to the same
                        // shape names on its own panel.
                        case 6:
                            if (Panel_Sync6 != null)
                            {
                                switch (MainData.List_PartItem[index].ItemType)
                                {
                                    case "M02":
                                        Panel_Sync6.Path_spb.Fill = brush;
                                        break;
                                    case "V01":
                                    case "V02":
                                        Panel_Sync6.Path_vga.Fill = brush;
                                        break;
                                    case "T06":
                                        Panel_Sync6.Path_keyboard.Fill = brush;
                                        break;
                                    case "T07":
                                        Panel_Sync6.Path_mouse.Fill = brush;
                                        break;
                                    case "T08":
                                        Panel_Sync6.Path_headset.Fill = brush;
                                        break;
                                    case "T0A":
                                        Panel_Sync6.Path_mousepad.Fill = brush;
                                        break;
                                    case "T0B":
                                        Panel_Sync6.Path_headset_stand.Fill = brush;
                                        break;
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync6.Path_monitor.Fill = brush;
                                        break;
                                    case "T0D":
                                        Panel_Sync6.Path_hub.Fill = brush;
                                        break;
                                }
                            }
                            break;
                        // Style 7 hides Animation_R and then colours up to four shapes for a
                        // single M02 item.
                        case 7:
                            if (Panel_Sync7 != null)
                            {
                                switch (MainData.List_PartItem[index].ItemType)
                                {
                                    case "M02":
                                        Panel_Sync7.Animation_R.Opacity = 0;

                                        // The test reads List_PartItem[0], whatever index was
                                        // passed. When item 0's MainDevice contains the quoted
                                        // text anywhere (IndexOf > -1, position 0 included), Path
                                        // is made transparent and only Path1 to Path3 take the
                                        // colour. Otherwise all four do. A null MainDevice throws
                                        // here, and the catch then drops the whole paint.
                                        if (MainData.List_PartItem[0].MainDevice.IndexOf("Trident A 10") > -1)
                                            Panel_Sync7.Path.Fill = Brushes.Transparent;
                                        else
                                            Panel_Sync7.Path.Fill = brush;

                                        // Path1, Path2 and Path3 take the brush in both branches.
                                        Panel_Sync7.Path1.Fill = brush;
                                        Panel_Sync7.Path2.Fill = brush;
                                        Panel_Sync7.Path3.Fill = brush;
                                        break;
                                    case "T06":
                                        Panel_Sync7.Path_keyboard.Fill = brush;
                                        break;
                                    case "T07":
                                        Panel_Sync7.Path_mouse.Fill = brush;
                                        break;
                                    case "T08":
                                        Panel_Sync7.Path_headset.Fill = brush;
                                        break;
                                    case "T0A":
                                        Panel_Sync7.Path_mousepad.Fill = brush;
                                        break;
                                    case "T0B":
                                        Panel_Sync7.Path_headset_stand.Fill = brush;
                                        break;
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync7.Path_monitor.Fill = brush;
                                        break;
                                    case "T0D":
                                        Panel_Sync7.Path_hub.Fill = brush;
                                        break;
                                }
                            }
                            break;
                        // Style 8 hides Path_spb_Rainbow and then fills Path_spb, the same steps
                        // styles 12 and 13 use on their own panels.
                        case 8:
                            if (Panel_Sync8 != null)
                            {
                                switch (MainData.List_PartItem[index].ItemType)
                                {
                                    case "M02":
                                        Panel_Sync8.Path_spb_Rainbow.Opacity = 0;
                                        Panel_Sync8.Path_spb.Fill = brush;
                                        break;
                                    case "T06":
                                        Panel_Sync8.Path_keyboard.Fill = brush;
                                        break;
                                    case "T07":
                                        Panel_Sync8.Path_mouse.Fill = brush;
                                        break;
                                    case "T08":
                                        Panel_Sync8.Path_headset.Fill = brush;
                                        break;
                                    case "T0A":
                                        Panel_Sync8.Path_mousepad.Fill = brush;
                                        break;
                                    case "T0B":
                                        Panel_Sync8.Path_headset_stand.Fill = brush;
                                        break;
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync8.Path_monitor.Fill = brush;
                                        break;
                                    case "T0D":
                                        Panel_Sync8.Path_hub.Fill = brush;
                                        break;
                                }
                            }
                            break;
                        // Style 9 sends M02 to the element B929 and hides nothing.
                        case 9:
                            if (Panel_Sync9 != null)
                            {
                                switch (MainData.List_PartItem[index].ItemType)
                                {
                                    case "M02":
                                        Panel_Sync9.B929.Fill = brush;
                                        break;
                                    case "T06":
                                        Panel_Sync9.Path_keyboard.Fill = brush;
                                        break;
                                    case "T07":
                                        Panel_Sync9.Path_mouse.Fill = brush;
                                        break;
                                    case "T08":
                                        Panel_Sync9.Path_headset.Fill = brush;
                                        break;
                                    case "T0A":
                                        Panel_Sync9.Path_mousepad.Fill = brush;
                                        break;
                                    case "T0B":
                                        Panel_Sync9.Path_headset_stand.Fill = brush;
                                        break;
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync9.Path_monitor.Fill = brush;
                                        break;
                                    case "T0D":
                                        Panel_Sync9.Path_hub.Fill = brush;
                                        break;
                                }
                            }
                            break;
                        // Style 10 hides Rainbow and gives all six M02 shapes the same brush
                        // object, so they always show one colour. Painting (0,0,0) makes all six
                        // transparent at once.
                        case 10:
                            if (Panel_Sync10 != null)
                            {
                                switch (MainData.List_PartItem[index].ItemType)
                                {
                                    case "M02":
                                        Panel_Sync10.Rainbow.Opacity = 0;

                                        Panel_Sync10.Zone1.Fill = brush;
                                        Panel_Sync10.Zone2.Fill = brush;
                                        Panel_Sync10.Zone3.Fill = brush;
                                        Panel_Sync10.Zone4.Fill = brush;
                                        Panel_Sync10.Zone5.Fill = brush;

                                        // Zone3_Dragon is coloured along with the five numbered
                                        // zones, so it always matches them.
                                        Panel_Sync10.Zone3_Dragon.Fill = brush;
                                        break;
                                    case "T06":
                                        Panel_Sync10.Path_keyboard.Fill = brush;
                                        break;
                                    case "T07":
                                        Panel_Sync10.Path_mouse.Fill = brush;
                                        break;
                                    case "T08":
                                        Panel_Sync10.Path_headset.Fill = brush;
                                        break;
                                    case "T0A":
                                        Panel_Sync10.Path_mousepad.Fill = brush;
                                        break;
                                    case "T0B":
                                        Panel_Sync10.Path_headset_stand.Fill = brush;
                                        break;
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync10.Path_monitor.Fill = brush;
                                        break;
                                    case "T0D":
                                        Panel_Sync10.Path_hub.Fill = brush;
                                        break;
                                }
                            }
                            break;
                        // Style 11 expects M03 rather than M02 and handles only three types. T06,
                        // T0A, T0B, T0C, T0D and T0E have no effect here.
                        case 11:
                            if (Panel_Sync11 != null)
                            {
                                switch (MainData.List_PartItem[index].ItemType)
                                {
                                    case "M03":
                                        // Hides color_shift first so that bg, filled next, shows
                                        // the solid colour.
                                        Panel_Sync11.color_shift.Opacity = 0;
                                        Panel_Sync11.bg.Fill = brush;
                                        break;
                                    case "T07":
                                        Panel_Sync11.Path_mouse.Fill = brush;
                                        break;
                                    case "T08":
                                        Panel_Sync11.Path_headset.Fill = brush;
                                        break;
                                }
                            }
                            break;
                        // Same steps as style 8, on Panel_Sync12.
                        case 12:
                            if (Panel_Sync12 != null)
                            {
                                switch (MainData.List_PartItem[index].ItemType)
                                {
                                    case "M02":
                                        Panel_Sync12.Path_spb_Rainbow.Opacity = 0;
                                        Panel_Sync12.Path_spb.Fill = brush;
                                        break;
                                    case "T06":
                                        Panel_Sync12.Path_keyboard.Fill = brush;
                                        break;
                                    case "T07":
                                        Panel_Sync12.Path_mouse.Fill = brush;
                                        break;
                                    case "T08":
                                        Panel_Sync12.Path_headset.Fill = brush;
                                        break;
                                    case "T0A":
                                        Panel_Sync12.Path_mousepad.Fill = brush;
                                        break;
                                    case "T0B":
                                        Panel_Sync12.Path_headset_stand.Fill = brush;
                                        break;
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync12.Path_monitor.Fill = brush;
                                        break;
                                    case "T0D":
                                        Panel_Sync12.Path_hub.Fill = brush;
                                        break;
                                }
                            }
                            break;
                        // Same steps as style 8, on Panel_Sync13.
                        case 13:
                            if (Panel_Sync13 != null)
                            {
                                switch (MainData.List_PartItem[index].ItemType)
                                {
                                    case "M02":
                                        Panel_Sync13.Path_spb_Rainbow.Opacity = 0;
                                        Panel_Sync13.Path_spb.Fill = brush;
                                        break;
                                    case "T06":
                                        Panel_Sync13.Path_keyboard.Fill = brush;
                                        break;
                                    case "T07":
                                        Panel_Sync13.Path_mouse.Fill = brush;
                                        break;
                                    case "T08":
                                        Panel_Sync13.Path_headset.Fill = brush;
                                        break;
                                    case "T0A":
                                        Panel_Sync13.Path_mousepad.Fill = brush;
                                        break;
                                    case "T0B":
                                        Panel_Sync13.Path_headset_stand.Fill = brush;
                                        break;
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync13.Path_monitor.Fill = brush;
                                        break;
                                    case "T0D":
                                        Panel_Sync13.Path_hub.Fill = brush;
                                        break;
                                }
                            }
                            break;
                        // Style 14 hides Rainbow and fills three zones instead of the five used by
                        // style 10.
                        case 14:
                            if (Panel_Sync14 != null)
                            {
                                switch (MainData.List_PartItem[index].ItemType)
                                {
                                    case "M02":
                                        Panel_Sync14.Rainbow.Opacity = 0;

                                        Panel_Sync14.Zone1.Fill = brush;
                                        Panel_Sync14.Zone2.Fill = brush;
                                        Panel_Sync14.Zone3.Fill = brush;
                                        break;
                                    case "T06":
                                        Panel_Sync14.Path_keyboard.Fill = brush;
                                        break;
                                    case "T07":
                                        Panel_Sync14.Path_mouse.Fill = brush;
                                        break;
                                    case "T08":
                                        Panel_Sync14.Path_headset.Fill = brush;
                                        break;
                                    case "T0A":
                                        Panel_Sync14.Path_mousepad.Fill = brush;
                                        break;
                                    case "T0B":
                                        Panel_Sync14.Path_headset_stand.Fill = brush;
                                        break;
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync14.Path_monitor.Fill = brush;
                                        break;
                                    case "T0D":
                                        Panel_Sync14.Path_hub.Fill = brush;
                                        break;
                                }
                            }
                            break;
                        // Style 15 also expects M03. It hides Path_NB_rainbow, fills Path_NB, and
                        // has no case for T0A, T0B or T0D.
                        case 15:
                            if (Panel_Sync15 != null)
                            {
                                switch (MainData.List_PartItem[index].ItemType)
                                {
                                    case "M03":
                                        Panel_Sync15.Path_NB_rainbow.Opacity = 0;
                                        Panel_Sync15.Path_NB.Fill = brush;
                                        break;
                                    case "T06":
                                        Panel_Sync15.Path_keyboard.Fill = brush;
                                        break;
                                    case "T07":
                                        Panel_Sync15.Path_mouse.Fill = brush;
                                        break;
                                    case "T08":
                                        Panel_Sync15.Path_headset.Fill = brush;
                                        break;
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync15.Path_monitor.Fill = brush;
                                        break;
                                }
                            }
                            break;
                    }

                }
                catch { }
            }));
        }
        /// <summary>
        /// Starts or stops the panel's own effect for one item. It uses the same index check and
        /// the same queued, exception-swallowing callback as SetDevicePathLED. There is no ItemType
        /// switch here: the raw ItemType and bStart go to the active panel's SetStyleEffect, which
        /// decides which shapes it affects.
        /// </summary>
        private void SetDevicePathRainbow(int index, bool bStart)
        {
            // Out-of-range indexes return before anything is queued, exactly as in
            // SetDevicePathLED.
            if (index < 0 || index >= MainData.List_PartItem.Count)
                return;

            // This shares the dispatcher queue with SetDevicePathLED, so a rainbow start queued
            // after a solid paint runs after it, and the other way round.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Read when the callback runs, so the call goes to whichever panel is current
                    // then. Styles outside 0 to 15 do nothing.
                    int style = MainStyle;
                    switch (style)
                    {
                        // Every case has the same shape: skip a null panel, otherwise forward the
                        // item's ItemType and the flag.
                        case 0:
                            if (Panel_Sync0 != null)
                            {
                                Panel_Sync0.SetStyleEffect(MainData.List_PartItem[index].ItemType, bStart);
                            }
                            break;
                        case 1:
                            if (Panel_Sync1 != null)
                            {
                                Panel_Sync1.SetStyleEffect(MainData.List_PartItem[index].ItemType, bStart);
                            }
                            break;
                        case 2:
                            if (Panel_Sync2 != null)
                            {
                                Panel_Sync2.SetStyleEffect(MainData.List_PartItem[index].ItemType, bStart);
                            }
                            break;
                        case 3:
                            if (Panel_Sync3 != null)
                            {
                                Panel_Sync3.SetStyleEffect(MainData.List_PartItem[index].ItemType, bStart);
                            }
                            break;
                        case 4:
                            if (Panel_Sync4 != null)
                            {
                                Panel_Sync4.SetStyleEffect(MainData.List_PartItem[index].ItemType, bStart);
                            }
                            break;
                        case 5:
                            if (Panel_Sync5 != null)
                            {
                                Panel_Sync5.SetStyleEffect(MainData.List_PartItem[index].ItemType, bStart);
                            }
                            break;
                        case 6:
                            if (Panel_Sync6 != null)
                            {
                                Panel_Sync6.SetStyleEffect(MainData.List_PartItem[index].ItemType, bStart);
                            }
                            break;
                        case 7:
                            if (Panel_Sync7 != null)
                            {
                                Panel_Sync7.SetStyleEffect(MainData.List_PartItem[index].ItemType, bStart);
                            }
                            break;
                        case 8:
                            if (Panel_Sync8 != null)
                            {
                                Panel_Sync8.SetStyleEffect(MainData.List_PartItem[index].ItemType, bStart);
                            }
                            break;
                        case 9:
                            if (Panel_Sync9 != null)
                            {
                                Panel_Sync9.SetStyleEffect(MainData.List_PartItem[index].ItemType, bStart);
                            }
                            break;
                        case 10:
                            if (Panel_Sync10 != null)
                            {
                                Panel_Sync10.SetStyleEffect(MainData.List_PartItem[index].ItemType, bStart);
                            }
                            break;
                        case 11:
                            if (Panel_Sync11 != null)
                            {
                                Panel_Sync11.SetStyleEffect(MainData.List_PartItem[index].ItemType, bStart);
                            }
                            break;
                        case 12:
                            if (Panel_Sync12 != null)
                            {
                                Panel_Sync12.SetStyleEffect(MainData.List_PartItem[index].ItemType, bStart);
                            }
                            break;
                        case 13:
                            if (Panel_Sync13 != null)
                            {
                                Panel_Sync13.SetStyleEffect(MainData.List_PartItem[index].ItemType, bStart);
                            }
                            break;
                        case 14:
                            if (Panel_Sync14 != null)
                            {
                                Panel_Sync14.SetStyleEffect(MainData.List_PartItem[index].ItemType, bStart);
                            }
                            break;
                        // Panel 15 gets the same forward. Any ItemType it does not handle is left
                        // to its SetStyleEffect.
                        case 15:
                            if (Panel_Sync15 != null)
                            {
                                Panel_Sync15.SetStyleEffect(MainData.List_PartItem[index].ItemType, bStart);
                            }
                            break;
                    }

                }
                catch { }
            }));
        }
        #endregion

        #region
        /// <summary>
        /// Blocks until the StyleNoAnimation key holds any non-empty value, then paints every index
        /// in list_NoAnimation once with the stored colour. Only the key's presence matters: its
        /// content is never parsed.
        /// </summary>
        public void IlluminationMonitor_StyleNoAnimation()
        {
            // The wait loop has no timeout. If the key never becomes non-empty, this thread stays
            // in the loop. A 1 ms Thread.Sleep may pause longer, depending on the system timer
            // resolution.
            int sleep = 1;
            while (MainData.GetRegKey("LED", "StyleNoAnimation") == "") Thread.Sleep(sleep);
            foreach (int index in list_NoAnimation)
            {
                // NoAnimation_R, NoAnimation_G and NoAnimation_B are read again for each index. A
                // change made while this loop runs reaches only the indexes painted after it.
                SetDevicePathLED(index, NoAnimation_R, NoAnimation_G, NoAnimation_B);
            }
        }
        /// <summary>
        /// Waits for the StyleOff key, then clears every index in list_Off.
        /// </summary>
        public void IlluminationMonitor_StyleOff()
        {
            int sleep = 1;
            while (MainData.GetRegKey("LED", "StyleOff") == "") Thread.Sleep(sleep);

            foreach (int index in list_Off)
            {
                // Passing 0,0,0 hits the alpha rule in SetDevicePathLED, so each shape becomes
                // transparent rather than black.
                SetDevicePathLED(index, 0, 0, 0);
            }
        }
        /// <summary>
        /// Waits for the StyleRainbow key, stops the effect for item 0, then starts it for each
        /// index in list_Rainbow.
        /// </summary>
        public void IlluminationMonitor_StyleRainbow()
        {
            int sleep = 1;
            while (MainData.GetRegKey("LED", "StyleRainbow") == "") Thread.Sleep(sleep);

            // This stop is queued before every start, so if 0 is also in list_Rainbow, the stop
            // runs first and item 0 ends up started.
            SetDevicePathRainbow(0, false);

            foreach (int index in list_Rainbow)
            {
                // Each index gets its own queued callback. Indexes outside List_PartItem are
                // dropped by the range check.
                SetDevicePathRainbow(index, true);
            }
        }
        /// <summary>
        /// Keeps applying the colour written to the StyleBreathing key while list_Breathing has
        /// entries. The index painted comes from the key, not from the list: the list only decides
        /// whether the loop keeps running.
        /// </summary>
        public void IlluminationMonitor_StyleBreathing()
        {
            int sleep = 1;
            // Count is checked before each pass. An empty list at entry returns without reading
            // the key, and the loop ends only once some other code empties list_Breathing.
            while (list_Breathing.Count > 0)
            {
                // The key is read on every pass even if unchanged, so the same colour is queued
                // again roughly every pass.
                string regstr = MainData.GetRegKey("LED", "StyleBreathing");
                // An empty value means there is nothing to apply yet: wait and read again.
                if (regstr == "")
                {
                    Thread.Sleep(sleep);
                    continue;
                }
                // The expected value is "index,r,g,b". For example, "2,255,128,0" paints item 2
                // with ARGB 255,255,128,0, and "2,0,0,0" clears it. Fields after the fourth are
                // ignored.
                string[] s = regstr.Split(',');
                // Fewer than four fields throws IndexOutOfRangeException, non-numeric text throws
                // FormatException, and a colour above 255 throws OverflowException. None is caught
                // here, so the loop ends and the exception goes to the caller. An index such as 99
                // does not throw; SetDevicePathLED drops it.
                SetDevicePathLED(Convert.ToInt32(s[0]), Convert.ToByte(s[1]), Convert.ToByte(s[2]), Convert.ToByte(s[3]));
                // Pausing after each apply keeps the loop from spinning and limits how often
                // callbacks are queued.
                Thread.Sleep(sleep);
            }
        }
        /// <summary>
        /// Same loop as StyleBreathing, driven by the StyleFlashing key and list_Flashing.
        /// </summary>
        public void IlluminationMonitor_StyleFlashing()
        {
            int sleep = 1;
            while (list_Flashing.Count > 0)
            {
                string regstr = MainData.GetRegKey("LED", "StyleFlashing");
                if (regstr == "")
                {
                    Thread.Sleep(sleep);
                    continue;
                }
                // A flash is only as fast as the writer changes this value: each pass paints
                // whatever colour is stored now.
                string[] s = regstr.Split(',');
                SetDevicePathLED(Convert.ToInt32(s[0]), Convert.ToByte(s[1]), Convert.ToByte(s[2]), Convert.ToByte(s[3]));
                Thread.Sleep(sleep);
            }
        }
        /// <summary>
        /// Same loop, driven by the StyleMarquee key and list_Marquee. Each read paints one shape,
        /// so movement between shapes depends on the index in the key changing.
        /// </summary>
        public void IlluminationMonitor_StyleMarquee()
        {
            int sleep = 1;
            while (list_Marquee.Count > 0)
            {
                string regstr = MainData.GetRegKey("LED", "StyleMarquee");
                if (regstr == "")
                {
                    Thread.Sleep(sleep);
                    continue;
                }
                // A stored index of -1 parses without error and is dropped by the range check.
                string[] s = regstr.Split(',');
                SetDevicePathLED(Convert.ToInt32(s[0]), Convert.ToByte(s[1]), Convert.ToByte(s[2]), Convert.ToByte(s[3]));
                Thread.Sleep(sleep);
            }
        }
        /// <summary>
        /// Same loop, driven by the StyleColorShift key and list_ColorShift. For an M03 item under
        /// style 11, each paint also hides color_shift.
        /// </summary>
        public void IlluminationMonitor_StyleColorShift()
        {
            int sleep = 1;
            while (list_ColorShift.Count > 0)
            {
                string regstr = MainData.GetRegKey("LED", "StyleColorShift");
                if (regstr == "")
                {
                    Thread.Sleep(sleep);
                    continue;
                }
                string[] s = regstr.Split(',');
                SetDevicePathLED(Convert.ToInt32(s[0]), Convert.ToByte(s[1]), Convert.ToByte(s[2]), Convert.ToByte(s[3]));
                Thread.Sleep(sleep);
            }
        }
        /// <summary>
        /// Same loop, driven by the StyleLapped key and list_Lapped.
        /// </summary>
        public void IlluminationMonitor_StyleLapped()
        {
            int sleep = 1;
            while (list_Lapped.Count > 0)
            {
                string regstr = MainData.GetRegKey("LED", "StyleLapped");
                if (regstr == "")
                {
                    Thread.Sleep(sleep);
                    continue;
                }
                // A value of "0,0,0,0" makes item 0's shape transparent.
                string[] s = regstr.Split(',');
                SetDevicePathLED(Convert.ToInt32(s[0]), Convert.ToByte(s[1]), Convert.ToByte(s[2]), Convert.ToByte(s[3]));
                Thread.Sleep(sleep);
            }
        }
        /// <summary>
        /// Same loop, driven by the StyleSequence key and list_Sequence.
        /// </summary>
        public void IlluminationMonitor_StyleSequence()
        {
            int sleep = 1;
            while (list_Sequence.Count > 0)
            {
                string regstr = MainData.GetRegKey("LED", "StyleSequence");
                if (regstr == "")
                {
                    Thread.Sleep(sleep);
                    continue;
                }
                // Only one index is read per pass, so stepping through several items takes one
                // pass per item.
                string[] s = regstr.Split(',');
                SetDevicePathLED(Convert.ToInt32(s[0]), Convert.ToByte(s[1]), Convert.ToByte(s[2]), Convert.ToByte(s[3]));
                Thread.Sleep(sleep);
            }
        }
        /// <summary>
        /// Same loop, driven by the StyleMusic key and list_Music. A new value shows up one pass
        /// after it is written at the earliest, plus the time the dispatcher takes to run the
        /// queued paint.
        /// </summary>
        public void IlluminationMonitor_StyleMusic()
        {
            int sleep = 1;
            while (list_Music.Count > 0)
            {
                string regstr = MainData.GetRegKey("LED", "StyleMusic");
                if (regstr == "")
                {
                    Thread.Sleep(sleep);
                    continue;
                }
                string[] s = regstr.Split(',');
                SetDevicePathLED(Convert.ToInt32(s[0]), Convert.ToByte(s[1]), Convert.ToByte(s[2]), Convert.ToByte(s[3]));
                Thread.Sleep(sleep);
            }
        }
        /// <summary>
        /// Same loop, driven by the StyleMovie key and list_Movie.
        /// </summary>
        public void IlluminationMonitor_StyleMovie()
        {
            int sleep = 1;
            while (list_Movie.Count > 0)
            {
                string regstr = MainData.GetRegKey("LED", "StyleMovie");
                if (regstr == "")
                {
                    Thread.Sleep(sleep);
                    continue;
                }
                string[] s = regstr.Split(',');
                SetDevicePathLED(Convert.ToInt32(s[0]), Convert.ToByte(s[1]), Convert.ToByte(s[2]), Convert.ToByte(s[3]));
                Thread.Sleep(sleep);
            }
        }
        /// <summary>
        /// Same loop, driven by the StyleCPUTemp key and list_CPUTemp.
        /// </summary>
        public void IlluminationMonitor_StyleCPUTemp()
        {
            int sleep = 1;
            while (list_CPUTemp.Count > 0)
            {
                string regstr = MainData.GetRegKey("LED", "StyleCPUTemp");
                if (regstr == "")
                {
                    Thread.Sleep(sleep);
                    continue;
                }
                // Each colour field must already be a byte from 0 to 255: the string is parsed
                // directly, with no scaling or clamping.
                string[] s = regstr.Split(',');
                SetDevicePathLED(Convert.ToInt32(s[0]), Convert.ToByte(s[1]), Convert.ToByte(s[2]), Convert.ToByte(s[3]));
                Thread.Sleep(sleep);
            }
        }
        #endregion

    }



}
