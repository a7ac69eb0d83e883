#region Declaration Region

using HidSharp;
using HidSharp.Reports;
using HidSharp.Reports.Input;
using Newtonsoft.Json;
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Net;
using System.Windows.Data;
using System.Resources;
using System.Windows.Input;
using static System.Net.WebRequestMethods;
using UC_Gaming_Gear.Properties;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using HidSharp.Utility;
using System.Windows;
using System.Xml.Serialization;
using System.Windows.Markup.Primitives;

using System.Linq.Expressions;
using System.Security.RightsManagement;
using System.Windows.Forms;
using HidSharp.Reports.Encodings;
using static System.Resources.ResXFileRef;
using System.Management.Instrumentation;
using System.Windows.Media.Animation;
using System.Data.SqlTypes;
using System.Text.RegularExpressions;

using CS_CommonAPI;
using Newtonsoft.Json.Linq;
using UC_Gaming_Gear;
using static CS_CommonAPI.CommonAPI;
using System.Windows.Media.TextFormatting;
using System.Windows.Media.Effects;
using System.Windows.Interop;
using Windows.UI.Popups;
using Window = System.Windows.Window;
using Control = System.Windows.Controls.Control;
using TextBox = System.Windows.Controls.TextBox;
using ComboBox = System.Windows.Controls.ComboBox;
using UserControl = System.Windows.Controls.UserControl;
using CheckBox = System.Windows.Controls.CheckBox;
using Point = System.Windows.Point;
using Binding = System.Windows.Data.Binding;
using Brushes = System.Windows.Media.Brushes;
using MessageBox = System.Windows.MessageBox;
using Color = System.Windows.Media.Color;
using TabControl = System.Windows.Controls.TabControl;
using TabItem = System.Windows.Controls.TabItem;
using Cursors = System.Windows.Input.Cursors;
using Panel = System.Windows.Controls.Panel;
using System.Windows.Automation;
using Brush = System.Windows.Media.Brush;
using System.Windows.Media.Converters;
using Microsoft.Win32;
using System.Numerics;
using Windows.ApplicationModel.Activation;


#endregion
namespace UC_Gaming_Gear
{
    #region UC_GamePad_GC300W
    public partial class UC_GamePad_GC300W : UserControl
    {
        // Vibration Super Button Event
        private void Button_Trigger_Basic_Click(object sender, RoutedEventArgs e)
        {
            // Preset button that gives all four channels one fixed strength. It sets the sliders,
            // stores their values in the active profile, sends them to the device and saves, in
            // that order. Any failure is logged with the function name.
            try
            {
                // 50 lies inside the 0–100 range that the text boxes enforce, so the later
                // Convert.ToByte calls receive 50.0 and produce byte 50.
                int val = 50;
                // Assigning Value raises each slider's ValueChanged handler, which rewrites the
                // paired text box. The profile is then read back from the sliders, not from val.
                Slider_LeftImpluseTrigger.Value = val;
                Slider_LeftRumbleMotor.Value = val;
                Slider_RightImpluseTrigger.Value = val;
                Slider_RightRumbleMotor.Value = val;

                // The active profile is the GamePad_Profile entry indexed by the device's Profile
                // cast to int; an index outside the array throws and lands in the catch.
                // Convert.ToByte rounds the double slider value to the nearest whole number and
                // throws for results outside 0–255.
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftImpulseTrigger.VibrationStrength = System.Convert.ToByte(Slider_LeftImpluseTrigger.Value);
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftRumbleMotor.VibrationStrength = System.Convert.ToByte(Slider_LeftRumbleMotor.Value);
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightImpulseTrigger.VibrationStrength = System.Convert.ToByte(Slider_RightImpluseTrigger.Value);
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightRumbleMotor.VibrationStrength = System.Convert.ToByte(Slider_RightRumbleMotor.Value);

                // The device receives the strengths just written into the profile entries, so it
                // is sent what the profile now holds.
                DataCenter._MainWindow.Device_GamePad_GC300W.SetVibrationValue(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftImpulseTrigger.VibrationStrength,
                                                                               DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightImpulseTrigger.VibrationStrength,
                                                                               DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightImpulseTrigger.VibrationStrength,
                                                                               DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightRumbleMotor.VibrationStrength);
                // Save runs only after the device call returns normally; an exception in
                // SetVibrationValue skips it.
                DataCenter._MainWindow.Device_GamePad_GC300W.Save();
            }
            catch (Exception ex)
            {
                // The log entry carries the inner exception, source and message. Sliders already
                // moved to 50 stay there even when the profile write, device call or save failed.
                DataCenter._MainWindow.ErrorLogMessagePrint("Function : Button_Trigger_Basic_Click\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        // Slider & TextBox
        private void Slider_LeftImpluseTrigger_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Keeps the text box beside the slider in step with it. It runs on every Value change,
            // including changes made in code by the preset button and the Enter handler.
            // Exceptions are swallowed, which leaves the old text in place.
            try
            {
                // A whole value prints without decimals, so 50.0 shows as "50".
                Slider_LeftImpluseTrigger_Valuebox.Text = Slider_LeftImpluseTrigger.Value.ToString();

            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Same echo for the left rumble motor slider into its BL text box.
        /// </summary>
        private void Slider_LeftRumbleMotor_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                Slider_LeftRumbleMotor_Valuebox.Text = Slider_LeftRumbleMotor.Value.ToString();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Same echo for the right impulse trigger slider into its TR text box.
        /// </summary>
        private void Slider_RightImpluseTrigger_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                Slider_RightImpluseTrigger_Valuebox.Text = Slider_RightImpluseTrigger.Value.ToString();

            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Same echo for the right rumble motor slider into its BR text box.
        /// </summary>
        private void Slider_RightRumbleMotor_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                Slider_RightRumbleMotor_Valuebox.Text = Slider_RightRumbleMotor.Value.ToString();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Setting Handled true stops the typed characters from reaching the TextBox whenever they
        /// contain a non-digit. Digits pass, but a minus sign, decimal point or letter cannot be
        /// typed.
        /// </summary>
        private void MyTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }
        /// <summary>
        /// Backspace and Delete are let through explicitly, and Enter commits the box. The commit
        /// path validates the text, clamps it to 0–100, moves the slider chosen by the box's Tag,
        /// writes all four slider values into the active profile, sends them to the device and
        /// saves. Any exception in this handler is swallowed with no log entry.
        /// </summary>
        private void MyTextBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                // Handled false leaves these editing keys to the TextBox so that digits can still
                // be removed.
                if (e.Key == Key.Back || e.Key == Key.Delete)
                {
                    e.Handled = false;
                }
                else if (e.Key == Key.Enter)
                {
                    // Only TextBox senders are processed; for any other sender Enter is not marked
                    // handled.
                    if (sender is TextBox skinTextBox)
                    {
                        int newValue;
                        // Empty or blank text is not committed; the outer else branch puts the
                        // slider's current value back into the box.
                        if (!string.IsNullOrEmpty(skinTextBox.Text) && !string.IsNullOrWhiteSpace(skinTextBox.Text))
                        {
                            // IsNumeric fails for text that an int cannot hold. For example,
                            // "99999999999" exceeds Int32.MaxValue, so it goes to the restore
                            // branch instead of being clamped to 100.
                            if (IsNumeric(skinTextBox.Text))
                            {
                                if (int.TryParse(skinTextBox.Text, out newValue))
                                {
                                    // Clamps to the slider range by rewriting the text, so "150"
                                    // becomes "100". A '-' cannot be typed through the input
                                    // filter, but a negative number would still be mapped to "0".
                                    // In-range text is kept as typed, so "007" stays "007" at this
                                    // point.
                                    if (newValue < 0)
                                    {
                                        skinTextBox.Text = "0";
                                    }
                                    else if (newValue > 100)
                                    {
                                        skinTextBox.Text = "100";
                                    }
                                }
                                else
                                {
                                    skinTextBox.Text = "0";
                                }
                                // Value값 대입
                                switch (skinTextBox.Tag as string)
                                {
                                    case "TL":
                                        Slider_LeftImpluseTrigger.Value = Convert.ToInt32(skinTextBox.Text);
                                        break;
                                    case "TR":
                                        Slider_RightImpluseTrigger.Value = Convert.ToInt32(skinTextBox.Text);
                                        break;
                                    case "BL":
                                        Slider_LeftRumbleMotor.Value = Convert.ToInt32(skinTextBox.Text);
                                        break;
                                    case "BR":
                                        Slider_RightRumbleMotor.Value = Convert.ToInt32(skinTextBox.Text);
                                        break;
                                }

                                // All four channels are copied from the sliders, not just the
                                // edited one, so after a commit the profile holds exactly the four
                                // slider values, e.g. slider 75.0 gives byte 75.
                                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftImpulseTrigger.VibrationStrength = System.Convert.ToByte(Slider_LeftImpluseTrigger.Value);
                                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftRumbleMotor.VibrationStrength = System.Convert.ToByte(Slider_LeftRumbleMotor.Value);
                                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightImpulseTrigger.VibrationStrength = System.Convert.ToByte(Slider_RightImpluseTrigger.Value);
                                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightRumbleMotor.VibrationStrength = System.Convert.ToByte(Slider_RightRumbleMotor.Value);

                                // The argument order here is left impulse, right impulse, left
                                // rumble, right rumble, matching the four profile entries just
                                // set.
                                DataCenter._MainWindow.Device_GamePad_GC300W.SetVibrationValue(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftImpulseTrigger.VibrationStrength,
                                                                                               DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightImpulseTrigger.VibrationStrength,
                                                                                               DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftRumbleMotor.VibrationStrength,
                                                                                               DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightRumbleMotor.VibrationStrength);
                                // Save follows the device call and is skipped if that call throws.
                                DataCenter._MainWindow.Device_GamePad_GC300W.Save();
                            }
                            else
                            {
                                // Text that does not parse as an int is discarded and replaced
                                // with the slider's value; nothing is sent or saved.
                                switch (skinTextBox.Tag as string)
                                {
                                    case "TL":
                                        skinTextBox.Text = Slider_LeftImpluseTrigger.Value.ToString();
                                        break;
                                    case "TR":
                                        skinTextBox.Text = Slider_RightImpluseTrigger.Value.ToString();
                                        break;
                                    case "BL":
                                        skinTextBox.Text = Slider_LeftRumbleMotor.Value.ToString();
                                        break;
                                    case "BR":
                                        skinTextBox.Text = Slider_RightRumbleMotor.Value.ToString();
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // Blank input is handled the same way, so the box shows the slider's
                            // value again.
                            switch (skinTextBox.Tag as string)
                            {
                                case "TL":
                                    skinTextBox.Text = Slider_LeftImpluseTrigger.Value.ToString();
                                    break;
                                case "TR":
                                    skinTextBox.Text = Slider_RightImpluseTrigger.Value.ToString();
                                    break;
                                case "BL":
                                    skinTextBox.Text = Slider_LeftRumbleMotor.Value.ToString();
                                    break;
                                case "BR":
                                    skinTextBox.Text = Slider_RightRumbleMotor.Value.ToString();
                                    break;
                            }
                        }

                        // Enter is marked consumed after either a commit or a restore, so the key
                        // press goes no further.
                        e.Handled = true;
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns true only when the text contains no character outside 0–9. The regex matches any
        /// run of non-digits, so "12" passes while "1a" and "-" fail. An empty string also passes
        /// because nothing matches. A new Regex is built on each call.
        /// </summary>
        private static bool IsTextAllowed(string text)
        {
            Regex regex = new Regex("[^0-9]+");
            return !regex.IsMatch(text);
        }
        /// <summary>
        /// Reports whether the whole text parses as a 32-bit int; the parsed number itself is
        /// discarded.
        /// </summary>
        private bool IsNumeric(string text)
        {
            int num;
            return int.TryParse(text, out num);
        }
        /// <summary>
        /// Shows the caret element that belongs to the focused box, chosen by Tag. It places the
        /// caret at the current caret index immediately, so the caret does not appear at an old
        /// position before the next selection change.
        /// </summary>
        private void Slider_Valuebox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox skinTextBox)
            {
                switch (skinTextBox.Tag as string)
                {
                    case "TL":
                        Caret_TL.Visibility = Visibility.Visible;
                        MoveCustomCaret_TL();
                        break;
                    case "TR":
                        Caret_TR.Visibility = Visibility.Visible;
                        MoveCustomCaret_TR();
                        break;
                    case "BL":
                        Caret_BL.Visibility = Visibility.Visible;
                        MoveCustomCaret_BL();
                        break;
                    case "BR":
                        Caret_BR.Visibility = Visibility.Visible;
                        MoveCustomCaret_BR();
                        break;
                }
            }
        }
        /// <summary>
        /// Repositions the visible caret element of the box whose Tag matches, following caret
        /// moves and text edits.
        /// </summary>
        private void Slider_Valuebox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox skinTextBox)
            {
                switch (skinTextBox.Tag as string)
                {
                    case "TL":
                        MoveCustomCaret_TL();
                        break;
                    case "TR":
                        MoveCustomCaret_TR();
                        break;
                    case "BL":
                        MoveCustomCaret_BL();
                        break;
                    case "BR":
                        MoveCustomCaret_BR();
                        break;
                }
            }
        }
        /// <summary>
        /// Hides the caret element of the box losing focus. Hidden keeps its layout space, and its
        /// position is left as is because GotFocus places it again.
        /// </summary>
        private void Slider_Valuebox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox skinTextBox)
            {
                switch (skinTextBox.Tag as string)
                {
                    case "TL":
                        Caret_TL.Visibility = Visibility.Hidden;
                        break;
                    case "TR":
                        Caret_TR.Visibility = Visibility.Hidden;
                        break;
                    case "BL":
                        Caret_BL.Visibility = Visibility.Hidden;
                        break;
                    case "BR":
                        Caret_BR.Visibility = Visibility.Hidden;
                        break;
                }
            }
        }
        /// <summary>
        /// Places Caret_TL at the top-left corner of the character rectangle at the TL box's
        /// CaretIndex, as returned by TextBox.GetRectFromCharacterIndex. Canvas.SetLeft and SetTop
        /// take effect relative to the caret's parent Canvas.
        /// </summary>
        private void MoveCustomCaret_TL()
        {
            Point p = Slider_LeftImpluseTrigger_Valuebox.GetRectFromCharacterIndex(Slider_LeftImpluseTrigger_Valuebox.CaretIndex).Location;

            // An axis with an infinite coordinate, such as the location of an empty Rect, is not
            // applied, so the caret keeps its previous coordinate on that axis instead of being
            // moved to infinity.
            if (!Double.IsInfinity(p.X))
            {
                Canvas.SetLeft(Caret_TL, p.X);
            }

            if (!Double.IsInfinity(p.Y))
            {
                Canvas.SetTop(Caret_TL, p.Y);
            }
        }
        /// <summary>
        /// Same placement for Caret_BL, using the left rumble motor box and the same infinity
        /// checks.
        /// </summary>
        private void MoveCustomCaret_BL()
        {
            Point p = Slider_LeftRumbleMotor_Valuebox.GetRectFromCharacterIndex(Slider_LeftRumbleMotor_Valuebox.CaretIndex).Location;

            if (!Double.IsInfinity(p.X))
            {
                Canvas.SetLeft(Caret_BL, p.X);
            }

            if (!Double.IsInfinity(p.Y))
            {
                Canvas.SetTop(Caret_BL, p.Y);
            }
        }
        /// <summary>
        /// Same placement for Caret_TR, using the right impulse trigger box.
        /// </summary>
        private void MoveCustomCaret_TR()
        {
            Point p = Slider_RightImpluseTrigger_Valuebox.GetRectFromCharacterIndex(Slider_RightImpluseTrigger_Valuebox.CaretIndex).Location;

            if (!Double.IsInfinity(p.X))
            {
                Canvas.SetLeft(Caret_TR, p.X);
            }

            if (!Double.IsInfinity(p.Y))
            {
                Canvas.SetTop(Caret_TR, p.Y);
            }
        }
        /// <summary>
        /// Same placement for Caret_BR, using the right rumble motor box.
        /// </summary>
        private void MoveCustomCaret_BR()
        {
            Point p = Slider_RightRumbleMotor_Valuebox.GetRectFromCharacterIndex(Slider_RightRumbleMotor_Valuebox.CaretIndex).Location;

            if (!Double.IsInfinity(p.X))
            {
                Canvas.SetLeft(Caret_BR, p.X);
            }

            if (!Double.IsInfinity(p.Y))
            {
                Canvas.SetTop(Caret_BR, p.Y);
            }
        }

        // Keymapping
        private void ComboBox_M1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Sets the mapping type for M1. The selected index is cast straight to
            // GamePad_MappingValue, so the combo's item order must match the enum order. A
            // SelectedIndex of -1, as when the selection is cleared, does nothing.
            try
            {
                if (ComboBox_M1.SelectedIndex != -1)
                {
                    // UI Setting
                    switch ((GamePad_MappingValue)ComboBox_M1.SelectedIndex)
                    {
                        // Button shows the title and the button-map selector; Stick shows the
                        // title and the stick-map selector. Mouse_Button and both vibration types
                        // hide all three. An index with no enum case leaves visibility unchanged.
                        case GamePad_MappingValue.Button:
                            ComboBox_M1_ButtonMap_Title.Visibility = Visibility.Visible;
                            ComboBox_M1_ButtonMap.Visibility = Visibility.Visible;
                            ComboBox_M1_StickMap.Visibility = Visibility.Hidden;
                            break;
                        case GamePad_MappingValue.Stick:
                            ComboBox_M1_ButtonMap_Title.Visibility = Visibility.Visible;
                            ComboBox_M1_ButtonMap.Visibility = Visibility.Hidden;
                            ComboBox_M1_StickMap.Visibility = Visibility.Visible;
                            break;
                        case GamePad_MappingValue.Mouse_Button:
                            ComboBox_M1_ButtonMap_Title.Visibility = Visibility.Hidden;
                            ComboBox_M1_ButtonMap.Visibility = Visibility.Hidden;
                            ComboBox_M1_StickMap.Visibility = Visibility.Hidden;
                            break;
                        case GamePad_MappingValue.Vibration_normal:
                            ComboBox_M1_ButtonMap_Title.Visibility = Visibility.Hidden;
                            ComboBox_M1_ButtonMap.Visibility = Visibility.Hidden;
                            ComboBox_M1_StickMap.Visibility = Visibility.Hidden;
                            break;
                        case GamePad_MappingValue.Vibration_Long:
                            ComboBox_M1_ButtonMap_Title.Visibility = Visibility.Hidden;
                            ComboBox_M1_ButtonMap.Visibility = Visibility.Hidden;
                            ComboBox_M1_StickMap.Visibility = Visibility.Hidden;
                            break;
                    }

                    DataCenter._MainWindow.ProgramLogMessagePrint("Mapping M1 Selectchange : " + ComboBox_M1_ButtonMap.SelectedIndex.ToString());

                    // While the device's GetReturn flag is true, only visibility is updated and
                    // nothing is sent or saved. The sub-selector handlers check the same flag.
                    if (!DataCenter._MainWindow.Device_GamePad_GC300W.GetReturn)
                    {
                        // GetMappingUIValue is called with all-false flags and zeros before the
                        // send. SetButtonsValue then passes the profile's M1–M4 entries together,
                        // so a change to one mapping resends all four.
                        GetMappingUIValue(false, false, false, false, 0, 0);
                        DataCenter._MainWindow.Device_GamePad_GC300W.SetButtonsValue(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1,
                                                                                                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2,
                                                                                                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3,
                                                                                                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4);
                        // Saved only after SetButtonsValue returns normally.
                        DataCenter._MainWindow.Device_GamePad_GC300W.Save();
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Function : ComboBox_M1_SelectionChanged\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Button target for M1. It acts only when an item is selected, the selector is visible and
        /// GetReturn is false. Because of the visibility test, a selection change on this selector
        /// while M1's type is Stick, which hides it, is not sent.
        /// </summary>
        private void ComboBox_M1_ButtonMap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Dispatcher.Invoke runs on the control's own dispatcher. Called from the UI
                // thread, where selection events arrive, the delegate runs synchronously before
                // Invoke returns, and an exception it throws reaches the catch below.
                Dispatcher.Invoke(() =>
                {
                    if (ComboBox_M1_ButtonMap.SelectedIndex != -1 && ComboBox_M1_ButtonMap.Visibility == Visibility.Visible && !DataCenter._MainWindow.Device_GamePad_GC300W.GetReturn)
                    {
                        GetMappingUIValue(false, false, false, false, 0, 0);
                        DataCenter._MainWindow.Device_GamePad_GC300W.SetButtonsValue(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1,
                                                                                                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2,
                                                                                                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3,
                                                                                                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4);
                        DataCenter._MainWindow.Device_GamePad_GC300W.Save();
                    }
                    else
                    {
                        // Any failed condition ends here, including a hidden selector or GetReturn
                        // being set, and each is logged with the same message.
                        DataCenter._MainWindow.ProgramLogMessagePrint("ComboBox_M1_ButtonMap_SelectionChanged", "ComboBox_M1_ButtonMap.SelectedIndex = -1");
                    }
                });
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Function : ComboBox_M1_ButtonMap_SelectionChanged\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Stick target for M1, with the same three checks applied to the stick-map selector.
        /// </summary>
        private void ComboBox_M1_StickMap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                Dispatcher.Invoke(() =>
                {
                    // When M1's type is Button, this selector is hidden, so its selection changes
                    // are not sent.
                    if (ComboBox_M1_StickMap.SelectedIndex != -1 && ComboBox_M1_StickMap.Visibility == Visibility.Visible && !DataCenter._MainWindow.Device_GamePad_GC300W.GetReturn)
                    {
                        GetMappingUIValue(false, false, false, false, 0, 0);
                        DataCenter._MainWindow.Device_GamePad_GC300W.SetButtonsValue(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1,
                                                                                                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2,
                                                                                                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3,
                                                                                                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4);
                        DataCenter._MainWindow.Device_GamePad_GC300W.Save();
                    }
                    else
                    {
                        DataCenter._MainWindow.ProgramLogMessagePrint("ComboBox_M1_StickMap_SelectionChanged", "ComboBox_M1_StickMap.SelectedIndex = -1");
                    }
                });
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Function : ComboBox_M1_StickMap_SelectionChanged\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Sets the mapping type for M2 with the same visibility rules as M1, run inside
        /// Dispatcher.Invoke and without the program-log line.
        /// </summary>
        private void ComboBox_M2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                Dispatcher.Invoke(() =>
                {
                    if (ComboBox_M2.SelectedIndex != -1)
                    {
                        // UI Settings
                        switch ((GamePad_MappingValue)ComboBox_M2.SelectedIndex)
                        {
                            case GamePad_MappingValue.Button:
                                ComboBox_M2_ButtonMap_Title.Visibility = Visibility.Visible;
                                ComboBox_M2_ButtonMap.Visibility = Visibility.Visible;
                                ComboBox_M2_StickMap.Visibility = Visibility.Hidden;
                                break;
                            case GamePad_MappingValue.Stick:
                                ComboBox_M2_ButtonMap_Title.Visibility = Visibility.Visible;
                                ComboBox_M2_ButtonMap.Visibility = Visibility.Hidden;
                                ComboBox_M2_StickMap.Visibility = Visibility.Visible;
                                break;
                            case GamePad_MappingValue.Mouse_Button:
                                ComboBox_M2_ButtonMap_Title.Visibility = Visibility.Hidden;
                                ComboBox_M2_ButtonMap.Visibility = Visibility.Hidden;
                                ComboBox_M2_StickMap.Visibility = Visibility.Hidden;
                                break;
                            case GamePad_MappingValue.Vibration_normal:
                                ComboBox_M2_ButtonMap_Title.Visibility = Visibility.Hidden;
                                ComboBox_M2_ButtonMap.Visibility = Visibility.Hidden;
                                ComboBox_M2_StickMap.Visibility = Visibility.Hidden;
                                break;
                            case GamePad_MappingValue.Vibration_Long:
                                ComboBox_M2_ButtonMap_Title.Visibility = Visibility.Hidden;
                                ComboBox_M2_ButtonMap.Visibility = Visibility.Hidden;
                                ComboBox_M2_StickMap.Visibility = Visibility.Hidden;
                                break;
                        }

                        // Same GetReturn gate as M1: the send and save are skipped while the flag
                        // is true.
                        if (!DataCenter._MainWindow.Device_GamePad_GC300W.GetReturn)
                        {
                            GetMappingUIValue(false, false, false, false, 0, 0);
                            DataCenter._MainWindow.Device_GamePad_GC300W.SetButtonsValue(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1,
                                                                                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2,
                                                                                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3,
                                                                                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4);
                            DataCenter._MainWindow.Device_GamePad_GC300W.Save();
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Function : ComboBox_M2_SelectionChanged\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Button target for M2, mirroring the M1 handler with M2 controls; it still sends all four
        /// mappings.
        /// </summary>
        private void ComboBox_M2_ButtonMap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                Dispatcher.Invoke(() =>
                {
                    if (ComboBox_M2_ButtonMap.SelectedIndex != -1 && ComboBox_M2_ButtonMap.Visibility == Visibility.Visible && !DataCenter._MainWindow.Device_GamePad_GC300W.GetReturn)
                    {
                        GetMappingUIValue(false, false, false, false, 0, 0);
                        DataCenter._MainWindow.Device_GamePad_GC300W.SetButtonsValue(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1,
                                                                                                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2,
                                                                                                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3,
                                                                                                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4);
                        DataCenter._MainWindow.Device_GamePad_GC300W.Save();
                    }
                    else
                    {
                        // Logged whenever any of the three checks fails, not only when nothing is
                        // selected.
                        DataCenter._MainWindow.ProgramLogMessagePrint("ComboBox_M3_ButtonMap_SelectionChanged", "ComboBox_M2_ButtonMap.SelectedIndex = -1");
                    }
                });
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Function : ComboBox_M2_ButtonMap_SelectionChanged\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Stick target for M2, mirroring the M1 stick handler with M2 controls.
        /// </summary>
        private void ComboBox_M2_StickMap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                Dispatcher.Invoke(() =>
                {
                    if (ComboBox_M2_StickMap.SelectedIndex != -1 && ComboBox_M2_StickMap.Visibility == Visibility.Visible && !DataCenter._MainWindow.Device_GamePad_GC300W.GetReturn)
                    {
                        GetMappingUIValue(false, false, false, false, 0, 0);
                        DataCenter._MainWindow.Device_GamePad_GC300W.SetButtonsValue(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1,
                                                                                                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2,
                                                                                                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3,
                                                                                                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4);
                        DataCenter._MainWindow.Device_GamePad_GC300W.Save();
                    }
                    else
                    {
                        DataCenter._MainWindow.ProgramLogMessagePrint("ComboBox_M2_StickMap_SelectionChanged", "ComboBox_M2_StickMap.SelectedIndex = -1");
                    }
                });
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Function : ComboBox_M2_StickMap_SelectionChanged\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

    }
    #endregion
}
