/*
 * Code-behind for a colour picker control made of a palette image sampled pixel by pixel, a
 * brightness bar that scales the picked colour from black, three R/G/B text boxes and a rainbow
 * toggle. Palette and bar drags fill Array_BaseColorValue (the full-strength colour) and
 * Array_CurrentColorValue (the shown colour), refresh the preview ellipse, write the text boxes
 * under LockTextSync and invoke SetColorCallback on every step. Typed values go the other way:
 * ParseRGB and ParseHSV rebuild the base hue and the arrow position from them. On release, on
 * leaving during a drag, on a text edit and on a rainbow toggle, the colour in the text boxes is
 * stored in the current profile's style record. It is also sent to the device whose ID matches the
 * selected part, through the shared MainData.main_window state. SetColorCallback must be assigned
 * before any of these handlers run.
 */
using CommonAPI;
using static UC_Mystic_Light.Multimedia;
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;


namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_ColorPalette3.xaml 的互動邏輯
    /// </summary>
    public partial class UC_ColorPalette3 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Name of the Path element last pressed, written by ColorBlock_PreviewMouseLeftButtonDown;
        /// it starts empty.
        /// </summary>
        private string ClickItemName = "";
        /// <summary>
        /// Hue angle in degrees that ParseRGB derives and hands to ParseHSV. It runs opposite to
        /// the usual hue circle: red is 360, green 240 and blue 120.
        /// </summary>
        private int CircleR = 0;
        /// <summary>
        /// Half the palette image's Width, set once when the control loads.
        /// </summary>
        private double CircleRadius = 0;
        private double Area_Circle_Sum = 0;
        /// <summary>
        /// Squares of two radii computed on load: the inner radius is 67% of CircleRadius and its
        /// square is truncated to a whole number, while the outer one is CircleRadius itself. A
        /// Width of 300 gives radius 150, so the inner value is 10100 and the outer one 22500.
        /// </summary>
        private double Area_InSideCircle = 0;  // x^2+y^2 = r^2
        private double Area_OutSideCircle = 0;  // x^2+y^2 = r^2
        private double CircleAngle = 0;
        /// <summary>
        /// Raised while SyncTextColor writes the three boxes so that TextBox_Color_TextChanged
        /// returns at once. Without it, each programmatic write would re-parse a half-updated
        /// colour and then store and send it.
        /// </summary>
        private bool LockTextSync = false;
        /// <summary>
        /// True from a press on the palette until the button is released or the pointer leaves. It
        /// gates the drag updates in PreviewMouseMove and tells MouseLeave whether a drag is
        /// waiting to be committed.
        /// </summary>
        private bool ColorPalette_Focus = false;
        /// <summary>
        /// Plays the same role as ColorPalette_Focus, for the brightness bar.
        /// </summary>
        private bool BrightnessBar_Focus = false;
        /// <summary>
        /// Starts at -1 and is read back through ColorBlockFocus, whose setter ignores the value it
        /// is given.
        /// </summary>
        private int ColorBlock_FocusIndex = -1;
        /// <summary>
        /// Full-strength colour that the brightness bar fades to from black. ParseRectanglePoint
        /// scales it, and ParseBrightness draws it as the right-hand stop of the gradient.
        /// </summary>
        private byte[] Array_BaseColorValue = new byte[3];
        /// <summary>
        /// Colour actually chosen. It is shown in Ellipse_CurrentColor, written to the text boxes
        /// and returned by GetCurrentRGB. Some paths replace the array, and ParseRGB writes into it
        /// in place.
        /// </summary>
        private byte[] Array_CurrentColorValue = new byte[3];
        /// <summary>
        /// Fraction along the bar, nominally 0 to 1, used to place the arrow. ParseRectanglePoint
        /// stores X / Width here, and ParseRGB stores one minus the lightness.
        /// </summary>
        private double BrightnessOffest = 0.5;
        /// <summary>
        /// True between a Shift key-down and its key-up in a colour box. While it is set the key
        /// filter rejects every key, so shifted digit keys cannot enter symbols.
        /// </summary>
        private bool bShift = false;
        /// <summary>
        /// One gradient brush reused for the bar. ParseBrightness clears and re-adds its two stops
        /// on each call instead of creating a new brush.
        /// </summary>
        private System.Windows.Media.LinearGradientBrush LinearGradientBrush_Brush = new System.Windows.Media.LinearGradientBrush();

        private System.Func<object> set_color_Callback;

        /// <summary>
        /// Public flag mirroring the rainbow toggle. Both rainbow handlers set it before they
        /// invoke SetColorCallback, so the callback already sees the new state.
        /// </summary>
        public bool bRainbowChecked = false;
        public UC_ColorPalette3()
        {
            // Builds the XAML-defined elements; the named elements used throughout, such as
            // Image_ColorPalette, Rectangle_Brightness and the text boxes, are null before this
            // call.
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again each time the control re-enters the visual tree; unsubscribing
            // here makes the measurements below run only once.
            Loaded -= UserControl_Loaded;

            // Uses the element's set Width, not its rendered size. A Width left unset is NaN, and
            // every value derived from it below would then be NaN as well.
            CircleRadius = Image_ColorPalette.Width / 2;
            Area_InSideCircle = (int)(CircleRadius * 0.67 * (CircleRadius * 0.67));
            Area_OutSideCircle = CircleRadius * CircleRadius;

            // Draws the bar gradient and places the arrow for the starting colour, dimmed if the
            // palette begins disabled.
            ParseBrightness(Image_ColorPalette.IsEnabled);
        }

        #region Public Methods

        /// <summary>
        /// Write-only and declared on this type, so assignments made through a UC_ColorPalette3
        /// reference land here rather than on UIElement.IsEnabled. The control itself stays
        /// enabled. ControlUI is called with AllSwitch true, so the palette, bar, text boxes and
        /// rainbow toggle all follow the value.
        /// </summary>
        public bool IsEnabled
        {
            set { ControlUI(true, value); }
        }

        #endregion

        #region Events

        private void ColorBlock_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The cast uses as, so a sender that is not a Path makes the Name access throw
            // NullReferenceException.
            ClickItemName = (sender as System.Windows.Shapes.Path).Name;
            return;
        }

        private void ColorBlock_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Starts a palette drag. The press both samples a colour and marks the drag as active, so
        /// PreviewMouseMove keeps sampling while the button is held.
        /// </summary>
        private void Image_ColorPalette_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorPalette_Focus = true;
            // The position is taken relative to the palette element, and ParseCirclePoint uses it
            // directly as bitmap pixel coordinates, so one layout unit stands for one pixel of the
            // decoded image.
            ParseCirclePoint(e.GetPosition(Image_ColorPalette).X, e.GetPosition(Image_ColorPalette).Y);
            // Notifies the owner through SetColorCallback as soon as the button goes down, before
            // any release.
            SyncColorBlock();
        }

        /// <summary>
        /// Moves without an earlier press on the palette are ignored. During a drag each move
        /// re-samples the colour and notifies the owner again, but nothing reaches the profile or
        /// the device until the button is released or the pointer leaves.
        /// </summary>
        private void Image_ColorPalette_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (ColorPalette_Focus)
            {
                ParseCirclePoint(e.GetPosition(Image_ColorPalette).X, e.GetPosition(Image_ColorPalette).Y);
                SyncColorBlock();
            }
        }

        /// <summary>
        /// Ends a palette drag and commits the colour, first into the current profile's matching
        /// style record and then to the device whose ID matches the selected part.
        /// </summary>
        private void Image_ColorPalette_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            ColorPalette_Focus = false;

            // A negative part index means no part is selected, so there is nowhere to store or
            // send the colour.
            if (MainData.main_window.CurrentPartIndex < 0)
                return;

            // While the main window's AllSync box is checked, both the per-part store and the
            // device write below are skipped.
            if (MainData.main_window.AllSync.IsChecked == true)
                return;

            byte R, G, B, _subStyleIndex;
            // The committed colour is read back from the text boxes that SyncTextColor filled
            // during the drag. These conversions run before the try block, so text that is not a
            // number from 0 to 255 throws here, outside the empty catch below.
            R = Convert.ToByte(this.Text_ColorR.Text);
            G = Convert.ToByte(this.Text_ColorG.Text);
            B = Convert.ToByte(this.Text_ColorB.Text);
            // The style index is narrowed to a byte. It is both the key for the StyleData search
            // and the input to each device's SwitchItemToStyle.
            _subStyleIndex = (byte)MainData.main_window.CurrentStyleIndex;

            // The empty catch swallows any exception raised by the lookups or device calls, such
            // as an index past the end of ProfileData or List_PartItem, and keeps whatever had
            // already been written.
            try
            {

                // Both indexes start at -1, the value List.FindIndex returns when nothing matches.
                // A missing record skips the store but not the device write that follows it.
                int StyleDataIndex = -1;
                int DeviceDataIndex = -1;
                // Profile index 0 ends the handler before both the store and the device write.
                // Other values are 1-based, so a CurrentProfileIndex of 3 reads ProfileData[2].
                if (MainData.main_window.CurrentProfileIndex == 0)
                    return;
                // A profile with no device list is treated the same as one with no matching
                // device.
                if (MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData == null)
                    DeviceDataIndex = -1;
                else
                    DeviceDataIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.FindIndex(delegate (DeviceSetting x)
                    { return x.DeviceName.Equals(MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice); });

                // The device record is matched on DeviceName equal to the part's MainDevice
                // string; the style record is then matched on StyleIndex equal to the byte style
                // index.
                if (!DeviceDataIndex.Equals(-1))
                {
                    StyleDataIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData.FindIndex(delegate (StyleSetting x)
                    { return x.StyleIndex.Equals(_subStyleIndex); });
                    if (!StyleDataIndex.Equals(-1))
                    {
                        // Only the four listed device IDs have their first colour slot, Color[0],
                        // overwritten; any other ID leaves the stored record unchanged.
                        switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                        {
                            case "VID_0DB0&PID_0D51":
                            case "VID_0DB0&PID_0D5B":
                            case "VID_0DB0&PID_87CF":
                            case "VID_0DB0&PID_BB4B":
                                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Color[0].ColorR = R;
                                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Color[0].ColorG = G;
                                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Color[0].ColorB = B;
                                break;
                        }
                    }
                }

                // Device write, reached whether or not a stored record was found. For each ID the
                // UI is locked through PerKey_UI_Lock and the style index is translated by that
                // device's SwitchItemToStyle. Colour and style are sent only when the translated
                // value is not that device's SAMPLING value.
                switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                {
                    case "VID_0DB0&PID_0D51":
                        MainData.main_window.PerKey_UI_Lock();
                        // _subStyleIndex is reused to hold the translated device style; the stored
                        // record above was looked up with the untranslated value.
                        _subStyleIndex = Device_GM51.SwitchItemToStyle(_subStyleIndex);
                        if (_subStyleIndex != (int)GM51_STYLE.SAMPLING)
                        {
                            // The colour is set before SetIntoStyle, so the style is entered after
                            // the new colour has been given to the device.
                            Device_GM51.SetColor(R, G, B);
                            Device_GM51.SetIntoStyle(_subStyleIndex);
                        }
                        break;
                    case "VID_0DB0&PID_0D5B":
                        MainData.main_window.PerKey_UI_Lock();
                        _subStyleIndex = Device_GM51W.SwitchItemToStyle(_subStyleIndex);
                        if (_subStyleIndex != (int)MLG2_STYLE.SAMPLING)
                        {
                            Device_GM51W.SetColor(R, G, B);
                            Device_GM51W.SetIntoStyle(_subStyleIndex);
                        }
                        break;
                    case "VID_0DB0&PID_87CF":
                        MainData.main_window.PerKey_UI_Lock();
                        _subStyleIndex = Device_VERSA300Elite.SwitchItemToStyle(_subStyleIndex);
                        if (_subStyleIndex != (int)VERSA300Elite_STYLE.SAMPLING)
                        {
                            Device_VERSA300Elite.SetColor(R, G, B);
                            Device_VERSA300Elite.SetIntoStyle(_subStyleIndex);
                        }
                        break;
                    case "VID_0DB0&PID_BB4B":
                        MainData.main_window.PerKey_UI_Lock();
                        _subStyleIndex = Device_VERSA_WIRELESS_MLG_EDITION.SwitchItemToStyle(_subStyleIndex);
                        if (_subStyleIndex != (int)VERSA_WIRELESS_MLG_EDITION_STYLE.SAMPLING)
                        {
                            Device_VERSA_WIRELESS_MLG_EDITION.SetColor(R, G, B);
                            Device_VERSA_WIRELESS_MLG_EDITION.SetIntoStyle(_subStyleIndex);
                        }
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Treats leaving the palette during a drag as a release, since the button-up would
        /// otherwise reach another element and the colour would never be committed from here.
        /// Leaving without a drag does nothing.
        /// </summary>
        private void Image_ColorPalette_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!ColorPalette_Focus)
                return;

            // Cleared before the checks below, so the drag ends even when nothing is committed.
            ColorPalette_Focus = false;

            // Without a selected part the drag simply ends, with no store or device write.
            if (MainData.main_window.CurrentPartIndex < 0)
                return;

            if (MainData.main_window.AllSync.IsChecked == true)
                return;

            byte R, G, B, _subStyleIndex;
            // Same commit as the palette's mouse-up handler: the colour comes from the text boxes,
            // not from the arrays.
            R = Convert.ToByte(this.Text_ColorR.Text);
            G = Convert.ToByte(this.Text_ColorG.Text);
            B = Convert.ToByte(this.Text_ColorB.Text);
            _subStyleIndex = (byte)MainData.main_window.CurrentStyleIndex;

            try
            {

                int StyleDataIndex = -1;
                int DeviceDataIndex = -1;
                // Same 1-based profile rule: 0 stops the handler, and n addresses ProfileData[n -
                // 1].
                if (MainData.main_window.CurrentProfileIndex == 0)
                    return;
                if (MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData == null)
                    DeviceDataIndex = -1;
                else
                    DeviceDataIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.FindIndex(delegate (DeviceSetting x)
                    { return x.DeviceName.Equals(MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice); });

                // The store happens only when both the device record and its style record were
                // found.
                if (!DeviceDataIndex.Equals(-1))
                {
                    StyleDataIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData.FindIndex(delegate (StyleSetting x)
                    { return x.StyleIndex.Equals(_subStyleIndex); });
                    if (!StyleDataIndex.Equals(-1))
                    {
                        switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                        {
                            case "VID_0DB0&PID_0D51":
                            case "VID_0DB0&PID_0D5B":
                            case "VID_0DB0&PID_87CF":
                            case "VID_0DB0&PID_BB4B":
                                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Color[0].ColorR = R;
                                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Color[0].ColorG = G;
                                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Color[0].ColorB = B;
                                break;
                        }
                    }
                }

                // Same per-device dispatch as on mouse-up, including the SAMPLING check that skips
                // SetColor and SetIntoStyle.
                switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                {
                    case "VID_0DB0&PID_0D51":
                        MainData.main_window.PerKey_UI_Lock();
                        _subStyleIndex = Device_GM51.SwitchItemToStyle(_subStyleIndex);
                        if (_subStyleIndex != (int)GM51_STYLE.SAMPLING)
                        {
                            Device_GM51.SetColor(R, G, B);
                            Device_GM51.SetIntoStyle(_subStyleIndex);
                        }
                        break;
                    case "VID_0DB0&PID_0D5B":
                        MainData.main_window.PerKey_UI_Lock();
                        _subStyleIndex = Device_GM51W.SwitchItemToStyle(_subStyleIndex);
                        if (_subStyleIndex != (int)MLG2_STYLE.SAMPLING)
                        {
                            Device_GM51W.SetColor(R, G, B);
                            Device_GM51W.SetIntoStyle(_subStyleIndex);
                        }
                        break;
                    case "VID_0DB0&PID_87CF":
                        MainData.main_window.PerKey_UI_Lock();
                        _subStyleIndex = Device_VERSA300Elite.SwitchItemToStyle(_subStyleIndex);
                        if (_subStyleIndex != (int)VERSA300Elite_STYLE.SAMPLING)
                        {
                            Device_VERSA300Elite.SetColor(R, G, B);
                            Device_VERSA300Elite.SetIntoStyle(_subStyleIndex);
                        }
                        break;
                    case "VID_0DB0&PID_BB4B":
                        MainData.main_window.PerKey_UI_Lock();
                        _subStyleIndex = Device_VERSA_WIRELESS_MLG_EDITION.SwitchItemToStyle(_subStyleIndex);
                        if (_subStyleIndex != (int)VERSA_WIRELESS_MLG_EDITION_STYLE.SAMPLING)
                        {
                            Device_VERSA_WIRELESS_MLG_EDITION.SetColor(R, G, B);
                            Device_VERSA_WIRELESS_MLG_EDITION.SetIntoStyle(_subStyleIndex);
                        }
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Starts a brightness drag. The pressed X scales the base colour, and the owner is
        /// notified at once.
        /// </summary>
        private void Rectangle_Brightness_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            BrightnessBar_Focus = true;
            // Only X is used; the bar acts as a horizontal scale measured from its left edge.
            ParseRectanglePoint(e.GetPosition(Rectangle_Brightness).X);
            SyncColorBlock();
        }

        /// <summary>
        /// As with the palette, moves count only while the button that started on the bar is held.
        /// </summary>
        private void Rectangle_Brightness_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (BrightnessBar_Focus)
            {
                ParseRectanglePoint(e.GetPosition(Rectangle_Brightness).X);
                SyncColorBlock();
            }
        }

        /// <summary>
        /// Commits the bar result the same way a palette release does. Here the AllSync test sits
        /// inside the try, after the profile-0 test, and it has the same effect of skipping both
        /// the store and the device write.
        /// </summary>
        private void Rectangle_Brightness_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            BrightnessBar_Focus = false;

            if (MainData.main_window.CurrentPartIndex < 0)
                return;

            byte R, G, B, _subStyleIndex;
            // ParseRectanglePoint wrote the scaled colour into the boxes, so these reads pick up
            // the dimmed value.
            R = Convert.ToByte(this.Text_ColorR.Text);
            G = Convert.ToByte(this.Text_ColorG.Text);
            B = Convert.ToByte(this.Text_ColorB.Text);
            _subStyleIndex = (byte)MainData.main_window.CurrentStyleIndex;

            try
            {

                int StyleDataIndex = -1;
                int DeviceDataIndex = -1;
                // Profile 0 stops here; any other value n is read as ProfileData[n - 1].
                if (MainData.main_window.CurrentProfileIndex == 0)
                    return;
                if (MainData.main_window.AllSync.IsChecked == true)
                    return;
                if (MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData == null)
                    DeviceDataIndex = -1;
                else
                    DeviceDataIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.FindIndex(delegate (DeviceSetting x)
                    { return x.DeviceName.Equals(MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice); });

                if (!DeviceDataIndex.Equals(-1))
                {
                    StyleDataIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData.FindIndex(delegate (StyleSetting x)
                    { return x.StyleIndex.Equals(_subStyleIndex); });
                    if (!StyleDataIndex.Equals(-1))
                    {
                        switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                        {
                            case "VID_0DB0&PID_0D51":
                            case "VID_0DB0&PID_0D5B":
                            case "VID_0DB0&PID_87CF":
                            case "VID_0DB0&PID_BB4B":
                                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Color[0].ColorR = R;
                                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Color[0].ColorG = G;
                                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Color[0].ColorB = B;
                                break;
                        }
                    }
                }

                // The device write runs even when no stored record was found, subject to the
                // SAMPLING check for each ID.
                switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                {
                    case "VID_0DB0&PID_0D51":
                        MainData.main_window.PerKey_UI_Lock();
                        _subStyleIndex = Device_GM51.SwitchItemToStyle(_subStyleIndex);
                        if (_subStyleIndex != (int)GM51_STYLE.SAMPLING)
                        {
                            Device_GM51.SetColor(R, G, B);
                            Device_GM51.SetIntoStyle(_subStyleIndex);
                        }
                        break;
                    case "VID_0DB0&PID_0D5B":
                        MainData.main_window.PerKey_UI_Lock();
                        _subStyleIndex = Device_GM51W.SwitchItemToStyle(_subStyleIndex);
                        if (_subStyleIndex != (int)MLG2_STYLE.SAMPLING)
                        {
                            Device_GM51W.SetColor(R, G, B);
                            Device_GM51W.SetIntoStyle(_subStyleIndex);
                        }
                        break;
                    case "VID_0DB0&PID_87CF":
                        MainData.main_window.PerKey_UI_Lock();
                        _subStyleIndex = Device_VERSA300Elite.SwitchItemToStyle(_subStyleIndex);
                        if (_subStyleIndex != (int)VERSA300Elite_STYLE.SAMPLING)
                        {
                            Device_VERSA300Elite.SetColor(R, G, B);
                            Device_VERSA300Elite.SetIntoStyle(_subStyleIndex);
                        }
                        break;
                    case "VID_0DB0&PID_BB4B":
                        MainData.main_window.PerKey_UI_Lock();
                        _subStyleIndex = Device_VERSA_WIRELESS_MLG_EDITION.SwitchItemToStyle(_subStyleIndex);
                        if (_subStyleIndex != (int)VERSA_WIRELESS_MLG_EDITION_STYLE.SAMPLING)
                        {
                            Device_VERSA_WIRELESS_MLG_EDITION.SetColor(R, G, B);
                            Device_VERSA_WIRELESS_MLG_EDITION.SetIntoStyle(_subStyleIndex);
                        }
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Commits the bar colour when the pointer leaves during a drag, because the button-up
        /// would no longer reach the bar.
        /// </summary>
        private void Rectangle_Brightness_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!BrightnessBar_Focus)
                return;

            // Cleared first, so a later re-entry without a new press does not resume the drag.
            BrightnessBar_Focus = false;

            if (MainData.main_window.CurrentPartIndex < 0)
                return;

            byte R, G, B, _subStyleIndex;
            // Colour read from the boxes that the drag last filled; text that does not convert
            // throws here, before the try.
            R = Convert.ToByte(this.Text_ColorR.Text);
            G = Convert.ToByte(this.Text_ColorG.Text);
            B = Convert.ToByte(this.Text_ColorB.Text);
            _subStyleIndex = (byte)MainData.main_window.CurrentStyleIndex;

            try
            {

                int StyleDataIndex = -1;
                int DeviceDataIndex = -1;
                // Same guards as the bar's mouse-up handler, in the same order: profile 0, then
                // AllSync.
                if (MainData.main_window.CurrentProfileIndex == 0)
                    return;
                if (MainData.main_window.AllSync.IsChecked == true)
                    return;
                if (MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData == null)
                    DeviceDataIndex = -1;
                else
                    DeviceDataIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.FindIndex(delegate (DeviceSetting x)
                    { return x.DeviceName.Equals(MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice); });

                if (!DeviceDataIndex.Equals(-1))
                {
                    StyleDataIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData.FindIndex(delegate (StyleSetting x)
                    { return x.StyleIndex.Equals(_subStyleIndex); });
                    if (!StyleDataIndex.Equals(-1))
                    {
                        switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                        {
                            case "VID_0DB0&PID_0D51":
                            case "VID_0DB0&PID_0D5B":
                            case "VID_0DB0&PID_87CF":
                            case "VID_0DB0&PID_BB4B":
                                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Color[0].ColorR = R;
                                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Color[0].ColorG = G;
                                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Color[0].ColorB = B;
                                break;
                        }
                    }
                }

                // Same dispatch by device ID as the other commit handlers.
                switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                {
                    case "VID_0DB0&PID_0D51":
                        MainData.main_window.PerKey_UI_Lock();
                        _subStyleIndex = Device_GM51.SwitchItemToStyle(_subStyleIndex);
                        if (_subStyleIndex != (int)GM51_STYLE.SAMPLING)
                        {
                            Device_GM51.SetColor(R, G, B);
                            Device_GM51.SetIntoStyle(_subStyleIndex);
                        }
                        break;
                    case "VID_0DB0&PID_0D5B":
                        MainData.main_window.PerKey_UI_Lock();
                        _subStyleIndex = Device_GM51W.SwitchItemToStyle(_subStyleIndex);
                        if (_subStyleIndex != (int)MLG2_STYLE.SAMPLING)
                        {
                            Device_GM51W.SetColor(R, G, B);
                            Device_GM51W.SetIntoStyle(_subStyleIndex);
                        }
                        break;
                    case "VID_0DB0&PID_87CF":
                        MainData.main_window.PerKey_UI_Lock();
                        _subStyleIndex = Device_VERSA300Elite.SwitchItemToStyle(_subStyleIndex);
                        if (_subStyleIndex != (int)VERSA300Elite_STYLE.SAMPLING)
                        {
                            Device_VERSA300Elite.SetColor(R, G, B);
                            Device_VERSA300Elite.SetIntoStyle(_subStyleIndex);
                        }
                        break;
                    case "VID_0DB0&PID_BB4B":
                        MainData.main_window.PerKey_UI_Lock();
                        _subStyleIndex = Device_VERSA_WIRELESS_MLG_EDITION.SwitchItemToStyle(_subStyleIndex);
                        if (_subStyleIndex != (int)VERSA_WIRELESS_MLG_EDITION_STYLE.SAMPLING)
                        {
                            Device_VERSA_WIRELESS_MLG_EDITION.SetColor(R, G, B);
                            Device_VERSA_WIRELESS_MLG_EDITION.SetIntoStyle(_subStyleIndex);
                        }
                        break;
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Maps a bar X position to a brightness by multiplying each channel of the base colour by
        /// X / Width and truncating the result. With Width 432 and X 216 the offset is 0.5, and
        /// base (255, 0, 0) becomes (127, 0, 0).
        /// </summary>
        private void ParseRectanglePoint(double X)
        {
            BrightnessOffest = X / Rectangle_Brightness.Width;

            byte[] value = new byte[3];
            // value refers to the base array itself, not a copy. Only reads follow, and
            // Array_CurrentColorValue gets a new array, so the base stays as it was.
            value = Array_BaseColorValue;

            Array_CurrentColorValue = new byte[3]{
                    (byte)(value[0] * (BrightnessOffest)),(byte)(value[1] * (BrightnessOffest)),(byte)(value[2] * (BrightnessOffest))
                };

            // Positions under 2, negative ones included, snap to black so that the far left end
            // can be reached.
            if (X < 2)
            {
                Array_CurrentColorValue[0] = 0;
                Array_CurrentColorValue[1] = 0;
                Array_CurrentColorValue[2] = 0;
            }
            // Positions past the fixed 430 snap to the full base colour; with a bar 432 wide this
            // covers its last two units.
            if (X > 430)
            {
                Array_CurrentColorValue[0] = Array_BaseColorValue[0];
                Array_CurrentColorValue[1] = Array_BaseColorValue[1];
                Array_CurrentColorValue[2] = Array_BaseColorValue[2];
            }

            // The preview's alpha is 255 while the palette is enabled and 60 when it is dimmed;
            // the same rule is used wherever the ellipse is refilled.
            Ellipse_CurrentColor.Fill = new System.Windows.Media.SolidColorBrush(
                System.Windows.Media.Color.FromArgb(
                    Image_ColorPalette.IsEnabled ? (byte)0xff : (byte)60,
                    Array_CurrentColorValue[0],
                    Array_CurrentColorValue[1],
                    Array_CurrentColorValue[2]
                    )
                );

            // The boxes are updated under LockTextSync, so no store or device write happens during
            // the drag. The arrow is not moved here; only ParseBrightness sets its margin.
            SyncTextColor();
        }


        #region Text
        /// <summary>
        /// Key filter for the three colour boxes. Only digits (top row, numpad, or digits passed
        /// through an IME), Backspace, Delete, Left, Right and Return get through. Every other key,
        /// Tab included, is marked handled and never reaches the box.
        /// </summary>
        private void TextBox_Color_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The Shift key itself sets the flag, and since it is not in the allowed list it is
            // swallowed too.
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bShift = true;
            }
            // While bShift is set every key is rejected, so combinations such as Shift+2 cannot
            // type symbols.
            if (bShift || (!(e.Key >= Key.D0 && e.Key <= Key.D9) && !(e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                && !(e.Key == Key.ImeProcessed && (e.ImeProcessedKey >= Key.D0 && e.ImeProcessedKey <= Key.D9)) && !(e.Key == Key.ImeProcessed && (e.ImeProcessedKey >= Key.NumPad0 && e.ImeProcessedKey <= Key.NumPad9))
                && e.Key != Key.Back && e.Key != Key.Delete && e.Key != Key.Left && e.Key != Key.Right && e.Key != Key.Return))
            {
                e.Handled = true;
                return;
            }

            // Return applies all three boxes at once, but only to the UI and the callback; storing
            // and sending are left to TextChanged.
            if (e.Key == Key.Return)
            {
                // A blank box becomes 0. Setting Text raises TextChanged, which carries out the
                // full update, so this path stops here.
                if (string.IsNullOrWhiteSpace((sender as System.Windows.Controls.TextBox).Text))
                {
                    (sender as System.Windows.Controls.TextBox).Text = "0";
                    e.Handled = true;
                    return;
                }
                // The three boxes are converted as they stand, so a blank or whitespace-only box
                // other than the sender throws FormatException here.
                ParseRGB(new byte[]{
                    Convert.ToByte(Text_ColorR.Text),
                    Convert.ToByte(Text_ColorG.Text),
                    Convert.ToByte(Text_ColorB.Text)
                });

                Ellipse_CurrentColor.Fill = new System.Windows.Media.SolidColorBrush(
                    System.Windows.Media.Color.FromArgb(
                        Image_ColorPalette.IsEnabled ? (byte)0xff : (byte)60,
                        Array_CurrentColorValue[0],
                        Array_CurrentColorValue[1],
                        Array_CurrentColorValue[2]
                        )
                     );
                // ParseRGB has already set the base hue and BrightnessOffest, so this redraws the
                // gradient and moves the arrow to match the typed colour.
                ParseBrightness(Image_ColorPalette.IsEnabled);
                // SyncColorBlock and the next line both invoke SetColorCallback, so the callback
                // runs twice for each Return. Handled is not set, so the Return key still reaches
                // the box.
                SyncColorBlock();
                SetColorCallback();
            }
        }

        /// <summary>
        /// bShift is cleared only on a Shift key-up seen by a colour box. If focus leaves while
        /// Shift is held, the flag stays set until the next Shift release in one of these boxes.
        /// </summary>
        private void TextBox_Color_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bShift = false;
            }
            return;
        }

        /// <summary>
        /// Runs on every text change not made under LockTextSync. It clamps the edited box,
        /// re-derives hue and brightness from all three boxes and refreshes the UI and the
        /// callback. It then stores and sends the colour unless one of the guards below stops it.
        /// </summary>
        private void TextBox_Color_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (LockTextSync)
                return;

            int SafeOut;

            // Text that int.TryParse rejects, such as an empty box after Backspace, is left as it
            // is and changes nothing.
            if ((int.TryParse((sender as System.Windows.Controls.TextBox).Text, out SafeOut)))
            {
                // Values above 255, or below 0, become 255; typing 300 replaces the box text with
                // 255.
                if (SafeOut > 255 || SafeOut < 0)
                {
                    SafeOut = 255;
                    (sender as System.Windows.Controls.TextBox).Text = "255";
                }

                // The other boxes may be blank, so they are set to 0 and the byte conversions
                // below get a number. Each such write raises TextChanged for that box.
                if (string.IsNullOrWhiteSpace(Text_ColorR.Text))
                    Text_ColorR.Text = "0";
                if (string.IsNullOrWhiteSpace(Text_ColorG.Text))
                    Text_ColorG.Text = "0";
                if (string.IsNullOrWhiteSpace(Text_ColorB.Text))
                    Text_ColorB.Text = "0";

                ParseRGB(new byte[]{
                    Convert.ToByte(Text_ColorR.Text),
                    Convert.ToByte(Text_ColorG.Text),
                    Convert.ToByte(Text_ColorB.Text)
                });

                Ellipse_CurrentColor.Fill = new System.Windows.Media.SolidColorBrush(
                    System.Windows.Media.Color.FromArgb(
                        Image_ColorPalette.IsEnabled ? (byte)0xff : (byte)60,
                        Array_CurrentColorValue[0],
                        Array_CurrentColorValue[1],
                        Array_CurrentColorValue[2]
                        )
                     );

                // The base now points at the current array itself, so the bar gradient ends at the
                // entered colour rather than at the pure hue ParseRGB derived. Until either field
                // is reassigned, writes into one array show up in the other.
                Array_BaseColorValue = Array_CurrentColorValue;
                ParseBrightness(Image_ColorPalette.IsEnabled);
                SyncColorBlock();
                // The callback runs twice here as well, once through SyncColorBlock and once
                // directly.
                SetColorCallback();

                // The UI is already refreshed at this point; the guards below decide only whether
                // the colour is stored and sent.
                if (MainData.main_window.CurrentPartIndex < 0)
                    return;

                // While the main window's IsTextChangeEvent flag is set, the change stays within
                // the UI and the callback.
                if (MainData.main_window.IsTextChangeEvent)
                {
                    return;
                }
                byte R, G, B, _subStyleIndex;
                R = Convert.ToByte(this.Text_ColorR.Text);
                G = Convert.ToByte(this.Text_ColorG.Text);
                B = Convert.ToByte(this.Text_ColorB.Text);
                // The store and the device receive the clamped box values, not the arrays.
                _subStyleIndex = (byte)MainData.main_window.CurrentStyleIndex;
                try
                {
                    int StyleDataIndex = -1;
                    int DeviceDataIndex = -1;
                    // Same 1-based profile rule and AllSync skip as the mouse handlers.
                    if (MainData.main_window.CurrentProfileIndex == 0)
                        return;
                    if (MainData.main_window.AllSync.IsChecked == true)
                        return;
                    if (MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData == null)
                        DeviceDataIndex = -1;
                    else
                        DeviceDataIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.FindIndex(delegate (DeviceSetting x)
                        { return x.DeviceName.Equals(MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice); });

                    if (!DeviceDataIndex.Equals(-1))
                    {
                        StyleDataIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData.FindIndex(delegate (StyleSetting x)
                        { return x.StyleIndex.Equals(_subStyleIndex); });
                        if (!StyleDataIndex.Equals(-1))
                        {
                            // Unlike the mouse handlers, the store here depends on the model's RGB
                            // flag on the main window. With that flag off the handler returns,
                            // skipping the device write as well. IDs 0D51 and 0D5B share
                            // bGM51_RGB.
                            switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                            {
                                case "VID_0DB0&PID_0D51":
                                case "VID_0DB0&PID_0D5B":
                                    if (MainData.main_window.bGM51_RGB)
                                    {
                                        MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Color[0].ColorR = R;
                                        MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Color[0].ColorG = G;
                                        MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Color[0].ColorB = B;
                                    }
                                    else
                                        return;
                                    break;
                                // This ID's store is gated by bVERSA300Elite_RGB in the same way.
                                case "VID_0DB0&PID_87CF":
                                    if (MainData.main_window.bVERSA300Elite_RGB)
                                    {
                                        MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Color[0].ColorR = R;
                                        MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Color[0].ColorG = G;
                                        MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Color[0].ColorB = B;
                                    }
                                    else
                                        return;
                                    break;
                                // This ID's store is gated by bVERSA_WIRELESS_MLG_EDITION_RGB in
                                // the same way.
                                case "VID_0DB0&PID_BB4B":
                                    if (MainData.main_window.bVERSA_WIRELESS_MLG_EDITION_RGB)
                                    {
                                        MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Color[0].ColorR = R;
                                        MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Color[0].ColorG = G;
                                        MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Color[0].ColorB = B;
                                    }
                                    else
                                        return;
                                    break;
                            }
                        }
                    }

                    // Reached after a store, or when no stored record was found; in the second
                    // case the RGB flags are not checked before sending.
                    switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                    {
                        case "VID_0DB0&PID_0D51":
                            MainData.main_window.PerKey_UI_Lock();
                            _subStyleIndex = Device_GM51.SwitchItemToStyle(_subStyleIndex);
                            if (_subStyleIndex != (int)GM51_STYLE.SAMPLING)
                            {
                                Device_GM51.SetColor(R, G, B);
                                Device_GM51.SetIntoStyle(_subStyleIndex);
                            }
                            break;
                        case "VID_0DB0&PID_0D5B":
                            MainData.main_window.PerKey_UI_Lock();
                            _subStyleIndex = Device_GM51W.SwitchItemToStyle(_subStyleIndex);
                            if (_subStyleIndex != (int)MLG2_STYLE.SAMPLING)
                            {
                                Device_GM51W.SetColor(R, G, B);
                                Device_GM51W.SetIntoStyle(_subStyleIndex);
                            }
                            break;
                        case "VID_0DB0&PID_87CF":
                            MainData.main_window.PerKey_UI_Lock();
                            _subStyleIndex = Device_VERSA300Elite.SwitchItemToStyle(_subStyleIndex);
                            if (_subStyleIndex != (int)VERSA300Elite_STYLE.SAMPLING)
                            {
                                Device_VERSA300Elite.SetColor(R, G, B);
                                Device_VERSA300Elite.SetIntoStyle(_subStyleIndex);
                            }
                            break;
                        case "VID_0DB0&PID_BB4B":
                            MainData.main_window.PerKey_UI_Lock();
                            _subStyleIndex = Device_VERSA_WIRELESS_MLG_EDITION.SwitchItemToStyle(_subStyleIndex);
                            if (_subStyleIndex != (int)VERSA_WIRELESS_MLG_EDITION_STYLE.SAMPLING)
                            {
                                Device_VERSA_WIRELESS_MLG_EDITION.SetColor(R, G, B);
                                Device_VERSA_WIRELESS_MLG_EDITION.SetIntoStyle(_subStyleIndex);
                            }
                            break;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Normalises the box as focus leaves: blank text becomes 0, and out-of-range or unparsable
        /// text becomes 255. For example 300 becomes 255, and a digit string too long for int fails
        /// to parse and also becomes 255. Each replacement raises TextChanged, which then applies
        /// the value.
        /// </summary>
        private void TextBox_Color_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace((sender as System.Windows.Controls.TextBox).Text))
            {
                (sender as System.Windows.Controls.TextBox).Text = "0";
                return;
            }

            int SafeOut;
            if ((int.TryParse((sender as System.Windows.Controls.TextBox).Text, out SafeOut)))
            {
                if (SafeOut > 255 || SafeOut < 0)
                {
                    SafeOut = 255;
                    (sender as System.Windows.Controls.TextBox).Text = "255";
                    return;
                }
            }
            else
            {
                (sender as System.Windows.Controls.TextBox).Text = "255";
            }
        }

        #endregion

        #endregion

        #region Public Methods

        /// <summary>
        /// EffectView這邊要置入的func
        /// </summary>
        public System.Func<object> SetColorCallback
        {
            // Callers invoke this delegate for its side effect and discard its result. It must be
            // set before any handler or method that calls it runs, because none of them checks for
            // null and invoking a null delegate throws NullReferenceException.
            get
            {
                return set_color_Callback;
            }

            set
            {
                set_color_Callback = value;
            }
        }

        /// <summary>
        /// Only index 4 is acted on, enabling or disabling the rainbow toggle; any other index is
        /// ignored.
        /// </summary>
        public void SetSelectionEnable(int index, bool enabled)
        {
            switch (index)
            {
                case 4:
                    this.RainbowColor.IsEnabled = enabled;
                    break;
            }
        }
        #endregion

        #region Local Methods

        /// <summary>
        /// Gives the picker an enabled or disabled look. AllSwitch decides whether the rainbow
        /// toggle follows: the public IsEnabled setter passes true, while the rainbow handlers pass
        /// false so the toggle stays usable for switching rainbow off again.
        /// </summary>
        private void ControlUI(bool AllSwitch, bool IsEnabled)
        {
            if (AllSwitch == true)
            {
                RainbowColor.IsEnabled = IsEnabled;
            }

            Image_ColorPalette.IsEnabled = IsEnabled;

            // The shown palette image swaps between two brush resources, but ParseCirclePoint
            // always samples the default image file, whichever one is displayed.
            if (IsEnabled == true)
                Image_ColorPalette.Fill = new System.Windows.Media.ImageBrush(TryFindResource("ImageBrush_Palette_Default") as BitmapImage);
            else
                Image_ColorPalette.Fill = new System.Windows.Media.ImageBrush(TryFindResource("ImageBrush_Palette_Disable") as BitmapImage);

            // The preview keeps the current colour and only its alpha changes: 255 when enabled,
            // 60 when disabled.
            Ellipse_CurrentColor.Fill = new System.Windows.Media.SolidColorBrush(
                System.Windows.Media.Color.FromArgb(
                    IsEnabled ? (byte)0xff : (byte)60,
                    Array_CurrentColorValue[0],
                    Array_CurrentColorValue[1],
                    Array_CurrentColorValue[2]
                    )
                 );

            Rectangle_Brightness.IsEnabled = IsEnabled;
            Rectangle_Click.IsEnabled = IsEnabled;
            // Runs after the element states are set, so the arrow is shown (opacity 1) or hidden
            // (opacity 0) to match, and both gradient stops get the same alpha.
            ParseBrightness(IsEnabled);

            // The three boxes are enabled or disabled together, so a disabled picker cannot take
            // typed values either.
            Text_ColorR.IsEnabled = Text_ColorG.IsEnabled = Text_ColorB.IsEnabled = IsEnabled;
        }

        /// <summary>
        /// Only forwards to SetColorCallback; every palette and bar step goes through here.
        /// </summary>
        private void SyncColorBlock()
        {
            SetColorCallback();
        }

        /// <summary>
        /// Writes the current colour into the boxes as decimal text. Each write raises TextChanged,
        /// and the lock makes those calls return at once, so a drag step never re-parses or stores
        /// a half-written colour such as a new R with the old G and B.
        /// </summary>
        private void SyncTextColor()
        {
            LockTextSync = true;

            Text_ColorR.Text = Array_CurrentColorValue[0].ToString();
            Text_ColorG.Text = Array_CurrentColorValue[1].ToString();
            Text_ColorB.Text = Array_CurrentColorValue[2].ToString();

            LockTextSync = false;
        }

        /// <summary>
        /// Picks the colour under a point by decoding the palette PNG from the application's
        /// resources into a System.Drawing bitmap and reading one pixel. The image is decoded again
        /// on every call, including each mouse move during a drag.
        /// </summary>
        private void ParseCirclePoint(double X, double Y)
        {
            Bitmap bitmap;
            bitmap = ImageSourceToBitmap(new BitmapImage(
            new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/ParameterZone/NewPalette_Default.png", UriKind.Absolute)) as ImageSource);

            // Points on or past the bitmap's width or height give white; negative points are not
            // tested here.
            if (X < bitmap.Size.Width && Y < bitmap.Size.Height)
            {
                // The sampled colour goes into two separate arrays, so later bar scaling changes
                // only the current one.
                System.Drawing.Color tColor = bitmap.GetPixel((int)X, (int)Y);
                Array_CurrentColorValue = new byte[3] { tColor.R, tColor.G, tColor.B };
                Array_BaseColorValue = new byte[3] { tColor.R, tColor.G, tColor.B };
            }
            else
            {
                Array_CurrentColorValue = new byte[3] { 255, 255, 255 };
                Array_BaseColorValue = new byte[3] { 255, 255, 255 };
            }
            // The GDI+ bitmap is released right after the single pixel read it was created for.
            bitmap.Dispose();

            Ellipse_CurrentColor.Fill = new System.Windows.Media.SolidColorBrush(
                System.Windows.Media.Color.FromArgb(
                    Image_ColorPalette.IsEnabled ? (byte)0xff : (byte)60,
                    Array_CurrentColorValue[0],
                    Array_CurrentColorValue[1],
                    Array_CurrentColorValue[2]
                    )
                 );

            // BrightnessOffest is not changed here, so the arrow keeps its previous place even
            // though the colour is now at full strength.
            ParseBrightness(Image_ColorPalette.IsEnabled);
            // The boxes show the picked colour; their TextChanged calls are suppressed, so nothing
            // is stored until the drag is committed.
            SyncTextColor();
        }

        /// <summary>
        /// Converts a WPF bitmap into a System.Drawing.Bitmap of the same pixel size by copying the
        /// raw pixels into its locked buffer. The caller owns the result and must dispose it. The
        /// source must be a BitmapSource, or the cast throws InvalidCastException.
        /// </summary>
        public static Bitmap ImageSourceToBitmap(ImageSource imageSource)
        {
            BitmapSource m = (BitmapSource)imageSource;
            // The target uses straight ARGB, as a WPF image decoded as Bgra32 is, so the bytes copied
            // one for one keep the colours of semi-transparent edge pixels for GetPixel.
            Bitmap bitmap = new Bitmap(m.PixelWidth, m.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            // Locks the whole bitmap for writing; data.Stride is the row length in bytes that GDI+
            // chose, which may include padding.
            System.Drawing.Imaging.BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap.Size), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            // Int32Rect.Empty copies the whole source. The buffer size passed is rows times
            // stride, and the destination stride is used so each source row starts at the
            // beginning of a GDI+ row. For 100×50 pixels at 4 bytes each, the stride is 400 and
            // the buffer is 20000 bytes.
            m.CopyPixels(Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
            // Unlocking commits the copied bytes before the bitmap is returned.
            bitmap.UnlockBits(data);
            return bitmap;
        }

        /// <summary>
        /// Turns an entered RGB triple into the picker's state. The current colour is the triple
        /// itself; the base becomes the pure hue of that colour, or white for greys;
        /// BrightnessOffest becomes one minus the lightness. DefaultColor and the typed values must
        /// hold at least three bytes.
        /// </summary>
        private void ParseRGB(byte[] In_RGB)
        {
            // Grey input, with all three channels equal, has no hue, so the base is white and the
            // offset comes from the grey level alone. For (64, 64, 64) the current colour stays
            // (64, 64, 64) and the offset is 1 - 64/255 ≈ 0.749.
            if (In_RGB[0] == In_RGB[1])
            {
                if (In_RGB[1] == In_RGB[2])
                {
                    Array_BaseColorValue[0] = 255;
                    Array_BaseColorValue[1] = 255;
                    Array_BaseColorValue[2] = 255;

                    Array_CurrentColorValue[0] = In_RGB[0];
                    Array_CurrentColorValue[1] = In_RGB[0];
                    Array_CurrentColorValue[2] = In_RGB[0];

                    Rectangle_Brightness.Fill = new System.Windows.Media.SolidColorBrush(
                        System.Windows.Media.Color.FromArgb(
                            In_RGB[0],
                            Array_BaseColorValue[0],
                            Array_BaseColorValue[1],
                            Array_BaseColorValue[2]
                            )
                         );

                    BrightnessOffest = (1.0 - ((double)In_RGB[0] / 255));

                    return;
                }
            }

            //CIRCLE COLOR HSV Parse

            double R, G, B, max, min, delta;

            // The channels are scaled to the range 0 to 1 for the hue calculation.
            R = (In_RGB[0] / 255.0);
            G = (In_RGB[1] / 255.0);
            B = (In_RGB[2] / 255.0);

            max = System.Math.Max(R, System.Math.Max(G, B));
            min = System.Math.Min(R, System.Math.Min(G, B));
            // delta cannot be zero here: it is zero only when all three channels are equal, and
            // that case returned above.
            delta = (max - min);

            // The angle runs the opposite way to the usual hue: it is 360 minus the hue. For (255,
            // 128, 0), max is R and G >= B, so the angle is 360 - 60 × 0.502 = 329.9, which
            // Convert.ToInt32 rounds to 330. Pure red gives 360, pure green 240 and pure blue 120.
            if (max == R)
            {
                if (G >= B)
                    CircleR = Convert.ToInt32(360 - (60 * ((G - B) / delta)));
                else
                    CircleR = Convert.ToInt32(System.Math.Abs((60 * ((G - B) / delta))));
            }
            else if (max == G)
                CircleR = Convert.ToInt32(360 - ((60 * ((B - R) / delta)) + 120));
            else if (max == B)
                CircleR = Convert.ToInt32(360 - ((60 * ((R - G) / delta)) + 240));

            // One minus the HSL lightness: (255, 128, 0) gives 1 - (1 + 0) / 2 = 0.5, which puts
            // the arrow in the middle of the bar.
            BrightnessOffest = (1 - ((max + min) / 2));

            // The base is rebuilt as a fully saturated, full-value colour at this angle, in a new
            // array returned by ParseHSV.
            Array_BaseColorValue = ParseHSV(CircleR, 1, 1);

            // The input is copied into the existing current array in place rather than replacing
            // the array.
            Array_CurrentColorValue[0] = In_RGB[0];
            Array_CurrentColorValue[1] = In_RGB[1];
            Array_CurrentColorValue[2] = In_RGB[2];
        }

        /// <summary>
        /// Converts the picker's reversed angle, together with saturation and value, back to RGB
        /// bytes using the six-sector HSV formula. Colours close to pure red, green or blue are
        /// then snapped onto them. ParseRGB calls it with S = 1 and V = 1, which skips both
        /// doubling steps.
        /// </summary>
        private byte[] ParseHSV(int In_CurrentR, double S, double V)
        {
            byte[] RGB = new byte[3];

            double hh, p, q, t, ff;
            int i = 0;

            // An S other than 1 is doubled before use, and V below is treated the same way; 0.5
            // becomes 1.0.
            if (S != 1)
            {
                S *= 2;
            }

            if (V != 1)
            {
                V *= 2;
            }

            // 360 is mapped to 0, so pure red falls at the start of sector 0. Other angles are
            // turned back with 359 - angle and divided into 60-degree sectors: angle 330 gives hh
            // = 29 / 60 ≈ 0.483.
            if (In_CurrentR == 360)
            {
                hh = 0;
            }
            else
            {
                hh = (359 - In_CurrentR) / 60F;
            }

            // i is the sector and ff the position within it. For angles from 0 to 360, hh runs
            // from 0 to about 5.98, so i is 0 to 5 and one of the cases below matches.
            i = (int)System.Math.Truncate(hh);
            ff = hh - i;
            // With S = V = 1, p is 0, q is 1 - ff and t is ff; in the 0.483 example q ≈ 0.517 and
            // t ≈ 0.483.
            p = V * (1 - S);
            q = V * (1 - (S * ff));
            t = V * (1 - (S * (1 - ff)));

            // In the example, sector 0 gives (255, 123, 0) after truncation, close to the (255,
            // 128, 0) that produced angle 330.
            switch (i)
            {
                case 0:
                    RGB = new byte[3] { (byte)(V * 255), (byte)(t * 255), (byte)(p * 255) };
                    break;
                case 1:
                    RGB = new byte[3] { (byte)(q * 255), (byte)(V * 255), (byte)(p * 255) };
                    break;
                case 2:
                    RGB = new byte[3] { (byte)(p * 255), (byte)(V * 255), (byte)(t * 255) };
                    break;
                case 3:
                    RGB = new byte[3] { (byte)(p * 255), (byte)(q * 255), (byte)(V * 255) };
                    break;
                case 4:
                    RGB = new byte[3] { (byte)(t * 255), (byte)(p * 255), (byte)(V * 255) };
                    break;
                case 5:
                    RGB = new byte[3] { (byte)(V * 255), (byte)(p * 255), (byte)(q * 255) };
                    break;
            }

            // Near-primary results are snapped to the exact primary. Pure green arrives as angle
            // 240, giving hh ≈ 1.983, sector 1 and (4, 255, 0), which the green test below turns
            // into (0, 255, 0). Pure blue likewise comes out as (0, 4, 255) and becomes (0, 0,
            // 255).
            if (RGB[0] > 210 && RGB[1] < 50 && RGB[2] < 50)
            {
                RGB[0] = 255;
                RGB[1] = 0;
                RGB[2] = 0;
            }
            if (RGB[0] < 30 && RGB[1] > 230 && RGB[2] < 30)
            {
                RGB[0] = 0;
                RGB[1] = 255;
                RGB[2] = 0;
            }
            if (RGB[0] < 30 && RGB[1] < 30 && RGB[2] > 230)
            {
                RGB[0] = 0;
                RGB[1] = 0;
                RGB[2] = 255;
            }

            return RGB;
        }

        /// <summary>
        /// Redraws the bar as a left-to-right gradient from black to the base colour and places the
        /// arrow at BrightnessOffest. When disabled, both stops drop to alpha 60 and the arrow is
        /// hidden with opacity 0, but it is still positioned.
        /// </summary>
        private void ParseBrightness(bool In_IsEnable = true)
        {
            // The stops are cleared first because the brush is shared; otherwise each call would
            // add two more stops to it.
            LinearGradientBrush_Brush.GradientStops.Clear();
            if (In_IsEnable)
            {
                LinearGradientBrush_Brush.GradientStops.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 0.0));
                LinearGradientBrush_Brush.GradientStops.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Array_BaseColorValue[0], Array_BaseColorValue[1], Array_BaseColorValue[2]), 1.0));
                // The arrow brush is looked up by resource key; if the key is missing,
                // TryFindResource returns null and the arrow has no fill.
                Arrow.Fill = TryFindResource("ML_Main_MultiColor_Label_Foreground") as System.Windows.Media.SolidColorBrush;
                Arrow.Opacity = 1;
            }
            else
            {
                LinearGradientBrush_Brush.GradientStops.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(60, 0, 0, 0), 0.0));
                LinearGradientBrush_Brush.GradientStops.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(60, Array_BaseColorValue[0], Array_BaseColorValue[1], Array_BaseColorValue[2]), 1.0));
                Arrow.Fill = TryFindResource("ML_Main_MultiColor_Label_Foreground") as System.Windows.Media.SolidColorBrush;
                Arrow.Opacity = 0;
            }
            Rectangle_Brightness.Fill = LinearGradientBrush_Brush;
            // The arrow sits at Left + Width * offset, centred by half its width. ParseRGB stores
            // offset inverted (1 = dark), while ParseRectanglePoint stores it non-inverted, so the
            // two paths place the arrow from opposite ends.
            Arrow.Margin = new Thickness(Rectangle_Brightness.Margin.Left + (Rectangle_Brightness.Width * BrightnessOffest - Arrow.ActualWidth / 2), Arrow.Margin.Top, 0, 0);
        }

        /// <summary>
        /// Loads a colour supplied from outside (DefaultColor, R, G, B order) into the picker
        /// without notifying the owner or storing anything. The boxes are written under
        /// LockTextSync, and SetColorCallback is not called. The look follows the palette's current
        /// enabled state.
        /// </summary>
        public void InitBlockColor(byte[][] BlockColor, byte[] DefaultColor)
        {
            ParseRGB(DefaultColor);
            Ellipse_CurrentColor.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Image_ColorPalette.IsEnabled ? (byte)0xff : (byte)60, Array_CurrentColorValue[0], Array_CurrentColorValue[1], Array_CurrentColorValue[2]));
            ParseBrightness(Image_ColorPalette.IsEnabled);
            SyncTextColor();
        }

        /// <summary>
        /// Performs the same load but always draws the picker dimmed: alpha 60 on the preview, and
        /// a disabled-style bar with the arrow hidden. It does not change any element's IsEnabled,
        /// so controls that were enabled stay usable.
        /// </summary>
        public void InitBlockColor_Dis(byte[][] BlockColor, byte[] DefaultColor)
        {
            ParseRGB(DefaultColor);
            Ellipse_CurrentColor.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(60, Array_CurrentColorValue[0], Array_CurrentColorValue[1], Array_CurrentColorValue[2]));
            ParseBrightness(false);
            SyncTextColor();
        }

        /// <summary>
        /// Turning rainbow on greys out the palette, bar and boxes but keeps the toggle itself
        /// enabled, sets bRainbowChecked and notifies the owner. It then records RGBMode = true in
        /// the stored style and sets the device's bColorRGB before resending the colour and style.
        /// </summary>
        private void RainbowColor_Checked(object sender, RoutedEventArgs e)
        {
            // AllSwitch is false so the toggle stays enabled and can be unchecked again.
            ControlUI(false, false);
            bRainbowChecked = true;
            SetColorCallback();
            if (MainData.main_window.CurrentPartIndex < 0)
                return;

            // The colour resent is whatever the boxes hold; the now-disabled boxes keep their last
            // values.
            byte R, G, B, _subStyleIndex;
            R = Convert.ToByte(this.Text_ColorR.Text);
            G = Convert.ToByte(this.Text_ColorG.Text);
            B = Convert.ToByte(this.Text_ColorB.Text);
            _subStyleIndex = (byte)MainData.main_window.CurrentStyleIndex;
            try
            {
                int sub_styleIndex = -1;
                int key_lightIndex = -1;
                if (MainData.main_window.CurrentProfileIndex == 0)
                    return;
                if (MainData.main_window.AllSync.IsChecked == true)
                    return;
                if (MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData == null)
                    key_lightIndex = -1;
                else
                    key_lightIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.FindIndex(delegate (DeviceSetting x)
                    { return x.DeviceName.Equals(MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice); });

                if (!key_lightIndex.Equals(-1))
                {
                    sub_styleIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[key_lightIndex].StyleData.FindIndex(delegate (StyleSetting x)
                    { return x.StyleIndex.Equals(_subStyleIndex); });
                    if (!sub_styleIndex.Equals(-1))
                    {
                        // The stored flag is written only when the model's RGB flag on the main
                        // window is on; with it off the handler returns here and the device is not
                        // touched. IDs 0D51 and 0D5B share bGM51_RGB.
                        switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                        {
                            case "VID_0DB0&PID_0D51":
                            case "VID_0DB0&PID_0D5B":
                                if (MainData.main_window.bGM51_RGB)
                                {
                                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[key_lightIndex].StyleData[sub_styleIndex].RGBMode = true;
                                }
                                else
                                    return;
                                break;
                            case "VID_0DB0&PID_87CF":
                                if (MainData.main_window.bVERSA300Elite_RGB)
                                {
                                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[key_lightIndex].StyleData[sub_styleIndex].RGBMode = true;
                                }
                                else
                                    return;
                                break;
                            case "VID_0DB0&PID_BB4B":
                                if (MainData.main_window.bVERSA_WIRELESS_MLG_EDITION_RGB)
                                {
                                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[key_lightIndex].StyleData[sub_styleIndex].RGBMode = true;
                                }
                                else
                                    return;
                                break;
                        }
                    }
                }
                // The device step is gated by the same RGB flag again. bColorRGB is set before
                // SetColor and SetIntoStyle, and there is no SAMPLING check here, so the style is
                // entered whatever value it translates to.
                switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                {
                    case "VID_0DB0&PID_0D51":
                        if (MainData.main_window.bGM51_RGB)
                        {
                            MainData.main_window.PerKey_UI_Lock();
                            _subStyleIndex = Device_GM51.SwitchItemToStyle(_subStyleIndex);
                            Device_GM51.bColorRGB = true;
                            Device_GM51.SetColor(R, G, B);
                            Device_GM51.SetIntoStyle(_subStyleIndex);
                        }
                        else
                            return;
                        break;
                    case "VID_0DB0&PID_0D5B":
                        if (MainData.main_window.bGM51_RGB)
                        {
                            MainData.main_window.PerKey_UI_Lock();
                            _subStyleIndex = Device_GM51W.SwitchItemToStyle(_subStyleIndex);
                            Device_GM51W.bColorRGB = true;
                            Device_GM51W.SetColor(R, G, B);
                            Device_GM51W.SetIntoStyle(_subStyleIndex);
                        }
                        else
                            return;
                        break;
                    case "VID_0DB0&PID_87CF":
                        if (MainData.main_window.bVERSA300Elite_RGB)
                        {
                            MainData.main_window.PerKey_UI_Lock();
                            _subStyleIndex = Device_VERSA300Elite.SwitchItemToStyle(_subStyleIndex);
                            Device_VERSA300Elite.bColorRGB = true;
                            Device_VERSA300Elite.SetColor(R, G, B);
                            Device_VERSA300Elite.SetIntoStyle(_subStyleIndex);
                        }
                        else
                            return;
                        break;
                    case "VID_0DB0&PID_BB4B":
                        if (MainData.main_window.bVERSA_WIRELESS_MLG_EDITION_RGB)
                        {
                            MainData.main_window.PerKey_UI_Lock();
                            _subStyleIndex = Device_VERSA_WIRELESS_MLG_EDITION.SwitchItemToStyle(_subStyleIndex);
                            Device_VERSA_WIRELESS_MLG_EDITION.bColorRGB = true;
                            Device_VERSA_WIRELESS_MLG_EDITION.SetColor(R, G, B);
                            Device_VERSA_WIRELESS_MLG_EDITION.SetIntoStyle(_subStyleIndex);
                        }
                        else
                            return;
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirrors RainbowColor_Checked: it re-enables the picker, clears bRainbowChecked before
        /// the callback, and writes RGBMode = false and bColorRGB = false under the same gating.
        /// </summary>
        private void RainbowColor_Unchecked(object sender, RoutedEventArgs e)
        {
            // ControlUI redraws the preview and the bar at full alpha from the current colour
            // arrays.
            ControlUI(false, true);
            bRainbowChecked = false;
            SetColorCallback();
            if (MainData.main_window.CurrentPartIndex < 0)
                return;

            byte R, G, B, _subStyleIndex;
            R = Convert.ToByte(this.Text_ColorR.Text);
            G = Convert.ToByte(this.Text_ColorG.Text);
            B = Convert.ToByte(this.Text_ColorB.Text);
            _subStyleIndex = (byte)MainData.main_window.CurrentStyleIndex;

            try
            {
                int sub_styleIndex = -1;
                int key_lightIndex = -1;
                if (MainData.main_window.CurrentProfileIndex == 0)
                    return;
                if (MainData.main_window.AllSync.IsChecked == true)
                    return;
                if (MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData == null)
                    key_lightIndex = -1;
                else
                    key_lightIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.FindIndex(delegate (DeviceSetting x)
                    { return x.DeviceName.Equals(MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice); });

                if (!key_lightIndex.Equals(-1))
                {
                    sub_styleIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[key_lightIndex].StyleData.FindIndex(delegate (StyleSetting x)
                    { return x.StyleIndex.Equals(_subStyleIndex); });
                    if (!sub_styleIndex.Equals(-1))
                    {
                        switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                        {
                            case "VID_0DB0&PID_0D51":
                            case "VID_0DB0&PID_0D5B":
                                // As in the checked handler, a cleared RGB flag returns here
                                // before any device call.
                                if (MainData.main_window.bGM51_RGB)
                                {
                                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[key_lightIndex].StyleData[sub_styleIndex].RGBMode = false;
                                }
                                else
                                    return;
                                break;
                            case "VID_0DB0&PID_87CF":
                                if (MainData.main_window.bVERSA300Elite_RGB)
                                {
                                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[key_lightIndex].StyleData[sub_styleIndex].RGBMode = false;
                                }
                                else
                                    return;
                                break;
                            case "VID_0DB0&PID_BB4B":
                                if (MainData.main_window.bVERSA_WIRELESS_MLG_EDITION_RGB)
                                {
                                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[key_lightIndex].StyleData[sub_styleIndex].RGBMode = false;
                                }
                                else
                                    return;
                                break;
                        }
                    }
                }
                // The device write is gated by the model's RGB flag; bColorRGB is cleared before
                // the colour and style are resent.
                switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                {
                    case "VID_0DB0&PID_0D51":
                        if (MainData.main_window.bGM51_RGB)
                        {
                            MainData.main_window.PerKey_UI_Lock();
                            _subStyleIndex = Device_GM51.SwitchItemToStyle(_subStyleIndex);
                            Device_GM51.bColorRGB = false;
                            Device_GM51.SetColor(R, G, B);
                            Device_GM51.SetIntoStyle(_subStyleIndex);
                        }
                        else
                            return;
                        break;
                    case "VID_0DB0&PID_0D5B":
                        if (MainData.main_window.bGM51_RGB)
                        {
                            MainData.main_window.PerKey_UI_Lock();
                            _subStyleIndex = Device_GM51W.SwitchItemToStyle(_subStyleIndex);
                            Device_GM51W.bColorRGB = false;
                            Device_GM51W.SetColor(R, G, B);
                            Device_GM51W.SetIntoStyle(_subStyleIndex);
                        }
                        else
                            return;
                        break;
                    case "VID_0DB0&PID_87CF":
                        if (MainData.main_window.bVERSA300Elite_RGB)
                        {
                            MainData.main_window.PerKey_UI_Lock();
                            _subStyleIndex = Device_VERSA300Elite.SwitchItemToStyle(_subStyleIndex);
                            Device_VERSA300Elite.bColorRGB = false;
                            Device_VERSA300Elite.SetColor(R, G, B);
                            Device_VERSA300Elite.SetIntoStyle(_subStyleIndex);
                        }
                        else
                            return;
                        break;
                    case "VID_0DB0&PID_BB4B":
                        if (MainData.main_window.bVERSA_WIRELESS_MLG_EDITION_RGB)
                        {
                            MainData.main_window.PerKey_UI_Lock();
                            _subStyleIndex = Device_VERSA_WIRELESS_MLG_EDITION.SwitchItemToStyle(_subStyleIndex);
                            Device_VERSA_WIRELESS_MLG_EDITION.bColorRGB = false;
                            Device_VERSA_WIRELESS_MLG_EDITION.SetColor(R, G, B);
                            Device_VERSA_WIRELESS_MLG_EDITION.SetIntoStyle(_subStyleIndex);
                        }
                        else
                            return;
                        break;
                }
            }
            catch
            {
            }
        }
        #endregion

        #region GetSet

        /// <summary>
        /// Returns ColorBlock_FocusIndex, which starts at -1; the setter discards any value
        /// assigned to it.
        /// </summary>
        public int ColorBlockFocus
        {
            get
            {
                return ColorBlock_FocusIndex;
            }
            set
            {
            }
        }

        /// <summary>
        /// Returns the live current-colour array, not a copy, so writes into it change the picker's
        /// state. A caller holding it may see later changes, because ParseRGB writes into the same
        /// array in place. After a text edit this array may also be the base array.
        /// </summary>
        public byte[] GetCurrentRGB
        {
            get
            {
                return Array_CurrentColorValue;
            }
        }
        #endregion

    }
}
