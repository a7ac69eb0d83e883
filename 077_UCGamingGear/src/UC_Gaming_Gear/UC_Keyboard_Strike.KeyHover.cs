/*
 * Handles pointer hover and left-button release over the on-screen key shapes of a keyboard view.
 * On enter, the handler scans the key list for the active layout language and gives the key under
 * the pointer a translucent fill and a solid outline, whose color depends on the UI platform
 * number. On leave, every key except the one at selectedKeyIndex is made fully transparent again.
 * Both hover handlers act only for the GK50_RGB and GK50_RGB_Dual keyboard types, and they read
 * all state through DataCenter._MainWindow.Device_Keyboard_Strike rather than through this
 * instance. Releasing the left button hands the work to PreviewMouseLeftButtonUp_function on a new
 * thread, which replaces the earlier worker held in Thread_MouseLeftButtonUp.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_Strike.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_Strike : UserControl
    {
        /// <summary>
        /// Paints hover colors on whichever key currently reports IsMouseOver and does not clear
        /// any other key, so it relies on MouseLeave to remove colors when the pointer moves away.
        /// For example, with the EU layout, platform 10 and the pointer over key 5, the loop
        /// reaches i = 5, finds IsMouseOver true and sets Fill to ARGB(33,149,59,59) and Stroke to
        /// RGB(149,59,59); all other keys are left as they were.
        /// </summary>
        private void MouseEnter(object sender, MouseEventArgs e)
        {
            // Set separately in each case branch; it is true only for GK50_RGB and GK50_RGB_Dual,
            // so other keyboard types get no hover effect at all.
            bool rgb;
            // US and KR share one key list, while EU and JP each use their own; a language value
            // outside these four matches no case and nothing is painted.
            switch (DataCenter._MainWindow.Device_Keyboard_Strike.Language)
            {
                case Class_Keyboard_PELRAVELProtocol.EnumLanguage.US:
                case Class_Keyboard_PELRAVELProtocol.EnumLanguage.KR:
                    rgb = (DataCenter._MainWindow.KeyboardType == UC_Gaming_Gear.MainWindow.EnumKeyboardType.GK50_RGB || DataCenter._MainWindow.KeyboardType == UC_Gaming_Gear.MainWindow.EnumKeyboardType.GK50_RGB_Dual);
                    if (rgb)
                    {
                        // The bound 103 is fixed, so GK50_RadioButtonList_US must hold at least
                        // 103 entries or the indexing throws; the bounds 104 for EU and 107 for JP
                        // below follow the same rule.
                        for (int i = 0; i < 103; i++)
                        {
                            // Every key in the list is tested instead of using sender, so the key
                            // painted is the one whose IsMouseOver is true, whichever element
                            // raised the event.
                            if (DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].IsMouseOver)
                            {
                                // Platforms 3 and 4 get the 126,87,197 pair; 10, 11 and 12 each
                                // get their own pair; any other value falls to the 235,44,67
                                // default in the final else.
                                if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
                                {
                                    // Each fill uses the same RGB as its stroke but with a low
                                    // alpha (30 or 33 out of 255), so the key face is only lightly
                                    // tinted while its outline is drawn at full opacity.
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                }
                                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 149, 59, 59));
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                                }
                                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 238, 153, 26));
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                                }
                                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 232, 81, 151));
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                                }
                                else
                                {
                                    // The fill's hex components 0xeb, 0x2c, 0x43 are 235, 44, 67,
                                    // the same values as the stroke below, only written in another
                                    // base.
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 0xeb, 0x2c, 0x43));
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                                }
                            }
                        }
                    }
                    break;
                case Class_Keyboard_PELRAVELProtocol.EnumLanguage.EU:
                    rgb = (DataCenter._MainWindow.KeyboardType == UC_Gaming_Gear.MainWindow.EnumKeyboardType.GK50_RGB || DataCenter._MainWindow.KeyboardType == UC_Gaming_Gear.MainWindow.EnumKeyboardType.GK50_RGB_Dual);
                    if (rgb)
                    {
                        // EU repeats the US/KR logic and colors unchanged, only over the 104 keys
                        // of GK50_RadioButtonList_EU.
                        for (int i = 0; i < 104; i++)
                        {
                            if (DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].IsMouseOver)
                            {
                                if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                }
                                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(33, 149, 59, 59));
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                                }
                                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(33, 238, 153, 26));
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                                }
                                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(33, 232, 81, 151));
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                                }
                                else
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(33, 0xeb, 0x2c, 0x43));
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                                }
                            }
                        }
                    }
                    break;
                case Class_Keyboard_PELRAVELProtocol.EnumLanguage.JP:
                    rgb = (DataCenter._MainWindow.KeyboardType == UC_Gaming_Gear.MainWindow.EnumKeyboardType.GK50_RGB || DataCenter._MainWindow.KeyboardType == UC_Gaming_Gear.MainWindow.EnumKeyboardType.GK50_RGB_Dual);
                    if (rgb)
                    {
                        for (int i = 0; i < 107; i++)
                        {
                            if (DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].IsMouseOver)
                            {
                                // The JP branch maps platforms differently from US/KR and EU.
                                // Platforms 1, 2 and 5 through 8 get the 235,44,67 pair, and the
                                // final else, which here covers 3, 4 and any unlisted value, gets
                                // the 126,87,197 pair. A platform value such as 9 therefore shows
                                // 235,44,67 under US or EU but 126,87,197 under JP.
                                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 7 || DataCenter.PlatformInfo.UI_Platform == 8)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 0xeb, 0x2c, 0x43));
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                                }
                                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 149, 59, 59));
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                                }
                                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 238, 153, 26));
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                                }
                                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 232, 81, 151));
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                                }
                                else
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears hover colors on every key of the active layout except index selectedKeyIndex. It is limited to
        /// the same RGB keyboard types and layout bounds as MouseEnter, so any key MouseEnter can
        /// paint, this can reset.
        /// </summary>
        private void MouseLeave(object sender, MouseEventArgs e)
        {
            // As in MouseEnter, the RGB check is made per case, and any other keyboard type or
            // language leaves every key as it is.
            bool rgb;
            switch (DataCenter._MainWindow.Device_Keyboard_Strike.Language)
            {
                case Class_Keyboard_PELRAVELProtocol.EnumLanguage.US:
                case Class_Keyboard_PELRAVELProtocol.EnumLanguage.KR:
                    rgb = (DataCenter._MainWindow.KeyboardType == UC_Gaming_Gear.MainWindow.EnumKeyboardType.GK50_RGB || DataCenter._MainWindow.KeyboardType == UC_Gaming_Gear.MainWindow.EnumKeyboardType.GK50_RGB_Dual);
                    if (rgb)
                    {
                        for (int i = 0; i < 103; i++)
                        {
                            // The key whose index equals selectedKeyIndex keeps its hover colors when the
                            // pointer leaves, so the selected key stays highlighted. Every other
                            // key in the layout is reset.
                            if (selectedKeyIndex != i)
                            {
                                // ARGB(0,0,0,0) makes both the fill and the outline fully
                                // transparent. If selectedKeyIndex lies outside 0..102, for
                                // example -1, no index matches and every key in the list is
                                // cleared.
                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                        }
                    }
                    break;
                case Class_Keyboard_PELRAVELProtocol.EnumLanguage.EU:
                    rgb = (DataCenter._MainWindow.KeyboardType == UC_Gaming_Gear.MainWindow.EnumKeyboardType.GK50_RGB || DataCenter._MainWindow.KeyboardType == UC_Gaming_Gear.MainWindow.EnumKeyboardType.GK50_RGB_Dual);
                    if (rgb)
                    {
                        // EU and JP repeat this reset over 104 and 107 keys; the one
                        // selectedKeyIndex value is compared against whichever list is active, so
                        // it always picks an index in the current layout's list.
                        for (int i = 0; i < 104; i++)
                        {
                            if (selectedKeyIndex != i)
                            {
                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                        }
                    }
                    break;
                case Class_Keyboard_PELRAVELProtocol.EnumLanguage.JP:
                    rgb = (DataCenter._MainWindow.KeyboardType == UC_Gaming_Gear.MainWindow.EnumKeyboardType.GK50_RGB || DataCenter._MainWindow.KeyboardType == UC_Gaming_Gear.MainWindow.EnumKeyboardType.GK50_RGB_Dual);
                    if (rgb)
                    {
                        for (int i = 0; i < 107; i++)
                        {
                            if (selectedKeyIndex != i)
                            {
                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Moves the release handling off the UI thread so this handler returns at once. Each
        /// lambda captures this call's sender and e and passes them to
        /// PreviewMouseLeftButtonUp_function.
        /// </summary>
        private void PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Thread_MouseLeftButtonUp holds the most recently started worker; on the first
            // release it is null, so a thread is simply created and started.
            if (Thread_MouseLeftButtonUp == null)
            {
                Thread_MouseLeftButtonUp = new System.Threading.Thread(() =>
                {
                    PreviewMouseLeftButtonUp_function(sender, e);
                });
                Thread_MouseLeftButtonUp.Start();
            }
            else
            {
                // If a worker from an earlier release is still running, Abort is called on it
                // before the field is overwritten, so a new click takes over from an unfinished
                // one; a thread that has already finished is just replaced.
                if (Thread_MouseLeftButtonUp.IsAlive)
                {
                    Thread_MouseLeftButtonUp.Abort();
                }
                // Built the same way as in the first branch; the field now refers to this new
                // thread, which the next release will check.
                Thread_MouseLeftButtonUp = new System.Threading.Thread(() =>
                {
                    PreviewMouseLeftButtonUp_function(sender, e);
                });
                Thread_MouseLeftButtonUp.Start();
            }
        }
    }
}
