/*
 * Lets the user pick up to three application or web-page shortcuts, shows them as buttons, and
 * saves them to the registry. Each slot button's Tag holds either the chosen file path or the
 * string "0", which marks an empty slot. SetPara loads the slots from the registry, and the click
 * handlers fill an empty slot from a file dialog. Right-clicking a filled slot opens a delete
 * overlay; iDeleteIndex records which slot the Delete button will clear. Save writes all three
 * Tags back, then runs a background refresh while a spinning loading animation plays.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using CS_CommonAPI;
using System.Windows.Threading;
using System.Security.Cryptography;
using System.Windows.Controls.Primitives;
using System.Threading.Tasks;
using App = System.Windows.Application;

namespace UC_M_VISION_DASHBOARD
{
    /// <summary>
    /// UC_Panel_AppShortcut.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_AppShortcut : UserControl
    {
        /// <summary>
        /// Slot chosen for deletion: 0 means none, and 1 to 3 match Button_AddApp1 to
        /// Button_AddApp3. Set on right-click, read by Button_Delete_Click, and reset to 0 whenever
        /// the overlay is hidden.
        /// </summary>
        private int iDeleteIndex = 0;
        /// <summary>
        /// Set only at the end of the constructor, so any handler raised while InitializeComponent
        /// is still running returns early instead of touching half-built controls.
        /// </summary>
        private bool bInitial = false;
        /// <summary>
        /// Loading spinner animation, started in Button_Save_Click and stopped on the UI thread
        /// once the background save finishes.
        /// </summary>
        Storyboard story = new Storyboard();

        public UC_Panel_AppShortcut()
        {
            InitializeComponent();

            // Loading 動畫設定
            DoubleAnimation da1 = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            // A fresh RotateTransform is assigned so the property path "RenderTransform.Angle" has
            // an Angle to animate. 0 to 3600 degrees over 20 seconds is ten turns, or 180 degrees
            // per second, repeated forever.
            RotateTransform transform = new RotateTransform();
            this.LCD_Loading.RenderTransform = transform;
            Storyboard.SetTarget(da1, this.LCD_Loading);
            Storyboard.SetTargetProperty(da1, new PropertyPath("RenderTransform.Angle"));
            da1.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(da1);

            bInitial = true;
        }

        /// <summary>
        /// Rebuilds all three slots from the registry values AppShortcut_App1 to AppShortcut_App3,
        /// applying the same rules to each slot in turn. Does nothing until construction has
        /// finished.
        /// </summary>
        public void SetPara()
        {
            if (!bInitial) return;

            string sTemp = C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AppShortcut_App1");

            if (!String.IsNullOrEmpty(sTemp))
            {
                // Values of four characters or fewer count as empty. Requiring at least five also
                // keeps the Substring(Length - 5) calls in the catch block in range.
                if (sTemp.Length > 4)
                {
                    try
                    {
                        // Assumes the path exists: style and Tag are set first, then the file's
                        // associated icon becomes the button content. If extraction throws, for
                        // example because the file is missing, the catch block overrides the
                        // style.
                        this.Button_AddApp1.Style = TryFindResource("Style_ButtonsAppShortcutNormal") as Style;
                        this.Button_AddApp1.Tag = sTemp;
                        System.Drawing.Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(Button_AddApp1.Tag as string);

                        Image image = new Image();
                        image.Source = Imaging.CreateBitmapSourceFromHIcon(
                                             icon.Handle,
                                             Int32Rect.Empty,
                                             BitmapSizeOptions.FromEmptyOptions());
                        Button_AddApp1.Content = image;
                    }
                    catch
                    {
                        // Fallback chooses a style from the last five characters, lower-cased. For
                        // example, "C:\Tools\a.EXE" ends in "a.exe", which contains ".exe", so the
                        // slot keeps its path with the Exe style.
                        if (sTemp.Substring(sTemp.Length - 5).ToLowerInvariant().IndexOf(".exe") > -1)
                        {
                            this.Button_AddApp1.Style = TryFindResource("Style_ButtonsAppShortcutExe") as Style;
                            this.Button_AddApp1.Tag = sTemp;
                        }
                        else if(sTemp.Substring(sTemp.Length - 5).ToLowerInvariant().IndexOf(".htm") > -1 ||
                                sTemp.Substring(sTemp.Length - 5).ToLowerInvariant().IndexOf(".html")> -1 ||
                                sTemp.Substring(sTemp.Length - 5).ToLowerInvariant().IndexOf(".url") > -1)
                        {
                            // Paths whose last five characters contain ".htm", ".html" or ".url"
                            // keep their path with the Web style. Any other extension resets the
                            // slot to empty.
                            this.Button_AddApp1.Style = TryFindResource("Style_ButtonsAppShortcutWeb") as Style;
                            this.Button_AddApp1.Tag = sTemp;
                        }
                        else
                        {
                            this.Button_AddApp1.Style = TryFindResource("MVISION2_Style_ButtonsAppShortcutAdd") as Style;
                            this.Button_AddApp1.Tag = "0";
                        }
                    }
                }
                else
                {
                    // A stored value too short to be a path is treated as an empty slot.
                    this.Button_AddApp1.Style = TryFindResource("MVISION2_Style_ButtonsAppShortcutAdd") as Style;
                    this.Button_AddApp1.Tag = "0";
                }
            }
            else
            {
                this.Button_AddApp1.Style = TryFindResource("MVISION2_Style_ButtonsAppShortcutAdd") as Style;
                this.Button_AddApp1.Tag = "0";
            }

            // Second slot, handled exactly like the first.
            sTemp = C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AppShortcut_App2");
            if (!String.IsNullOrEmpty(sTemp))
            {
                if (sTemp.Length > 4)
                {
                    try
                    {
                        this.Button_AddApp2.Style = TryFindResource("Style_ButtonsAppShortcutNormal") as Style;
                        this.Button_AddApp2.Tag = sTemp;
                        System.Drawing.Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(Button_AddApp2.Tag as string);

                        Image image = new Image();
                        image.Source = Imaging.CreateBitmapSourceFromHIcon(
                                             icon.Handle,
                                             Int32Rect.Empty,
                                             BitmapSizeOptions.FromEmptyOptions());
                        Button_AddApp2.Content = image;
                    }
                    catch
                    {
                        if (sTemp.Substring(sTemp.Length - 5).ToLowerInvariant().IndexOf(".exe") > -1)
                        {
                            this.Button_AddApp2.Style = TryFindResource("Style_ButtonsAppShortcutExe") as Style;
                            this.Button_AddApp2.Tag = sTemp;
                        }
                        else if (sTemp.Substring(sTemp.Length - 5).ToLowerInvariant().IndexOf(".htm") > -1 ||
                                sTemp.Substring(sTemp.Length - 5).ToLowerInvariant().IndexOf(".html") > -1 ||
                                sTemp.Substring(sTemp.Length - 5).ToLowerInvariant().IndexOf(".url") > -1)
                        {
                            this.Button_AddApp2.Style = TryFindResource("Style_ButtonsAppShortcutWeb") as Style;
                            this.Button_AddApp2.Tag = sTemp;
                        }
                        else
                        {
                            this.Button_AddApp2.Style = TryFindResource("MVISION2_Style_ButtonsAppShortcutAdd") as Style;
                            this.Button_AddApp2.Tag = "0";
                        }
                    }
                }
                else
                {
                    this.Button_AddApp2.Style = TryFindResource("MVISION2_Style_ButtonsAppShortcutAdd") as Style;
                    this.Button_AddApp2.Tag = "0";
                }
            }
            else
            {
                this.Button_AddApp2.Style = TryFindResource("MVISION2_Style_ButtonsAppShortcutAdd") as Style;
                this.Button_AddApp2.Tag = "0";
            }


            // Third slot, handled exactly like the first.
            sTemp = C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AppShortcut_App3");
            if (!String.IsNullOrEmpty(sTemp))
            {
                if (sTemp.Length > 4)
                {
                    try
                    {
                        this.Button_AddApp3.Style = TryFindResource("Style_ButtonsAppShortcutNormal") as Style;
                        this.Button_AddApp3.Tag = sTemp;
                        System.Drawing.Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(Button_AddApp3.Tag as string);

                        Image image = new Image();
                        image.Source = Imaging.CreateBitmapSourceFromHIcon(
                                             icon.Handle,
                                             Int32Rect.Empty,
                                             BitmapSizeOptions.FromEmptyOptions());
                        Button_AddApp3.Content = image;
                    }
                    catch
                    {
                        if (sTemp.Substring(sTemp.Length - 5).ToLowerInvariant().IndexOf(".exe") > -1)
                        {
                            this.Button_AddApp3.Style = TryFindResource("Style_ButtonsAppShortcutExe") as Style;
                            this.Button_AddApp3.Tag = sTemp;
                        }
                        else if (sTemp.Substring(sTemp.Length - 5).ToLowerInvariant().IndexOf(".htm") > -1 ||
                                sTemp.Substring(sTemp.Length - 5).ToLowerInvariant().IndexOf(".html") > -1  ||
                                sTemp.Substring(sTemp.Length - 5).ToLowerInvariant().IndexOf(".url") > -1)
                        {
                            this.Button_AddApp3.Style = TryFindResource("Style_ButtonsAppShortcutWeb") as Style;
                            this.Button_AddApp3.Tag = sTemp;
                        }
                        else
                        {
                            this.Button_AddApp3.Style = TryFindResource("MVISION2_Style_ButtonsAppShortcutAdd") as Style;
                            this.Button_AddApp3.Tag = "0";
                        }
                    }
                }
                else
                {
                    this.Button_AddApp3.Style = TryFindResource("MVISION2_Style_ButtonsAppShortcutAdd") as Style;
                    this.Button_AddApp3.Tag = "0";
                    return;
                }
            }
            else
            {
                this.Button_AddApp3.Style = TryFindResource("MVISION2_Style_ButtonsAppShortcutAdd") as Style;
                this.Button_AddApp3.Tag = "0";
            }
            
        }

        /// <summary>
        /// Fills an empty slot only; a slot whose Tag is not "0" ignores left clicks.
        /// </summary>
        private void Button_AddApp_Click(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            Button btTarget = sender as Button;

            if (btTarget.Tag.ToString() != "0") return;

            try
            {
                OpenFileDialog simpleOpenFileDlg = new OpenFileDialog();
                // The filter offers .exe, .html and .htm files.
                simpleOpenFileDlg.DefaultExt = ".exe";
                simpleOpenFileDlg.Filter =
                            "Shortcut Files (*.EXE;*.HTML)|*.EXE;*.HTML;*.HTM";

                bool? result = simpleOpenFileDlg.ShowDialog();
                if (result == true)
                {
                    // The Tag is set before the icon is extracted. If extraction throws, the catch
                    // leaves the slot holding the path with the Normal style but without a new
                    // image.
                    btTarget.Tag = simpleOpenFileDlg.FileName;
                    btTarget.Style = TryFindResource("Style_ButtonsAppShortcutNormal") as Style;

                    System.Drawing.Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(btTarget.Tag as string);

                    Image image = new Image();
                    image.Source = Imaging.CreateBitmapSourceFromHIcon(
                                         icon.Handle,
                                         Int32Rect.Empty,
                                         BitmapSizeOptions.FromEmptyOptions());
                    btTarget.Content = image;
                }
                
            }
            catch { }
        }

        /// <summary>
        /// Clicking the overlay grid dismisses the delete prompt without clearing any slot.
        /// </summary>
        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!bInitial) return;

            iDeleteIndex = 0;
            this.grid_Delete.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Clears the slot recorded by the last right-click back to the empty "0" state. With
        /// iDeleteIndex at 0 no slot changes; the overlay is still hidden.
        /// </summary>
        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            switch(iDeleteIndex)
            {
                case 1:
                    this.Button_AddApp1.Style = TryFindResource("MVISION2_Style_ButtonsAppShortcutAdd") as Style;
                    this.Button_AddApp1.Tag = "0";
                    break;
                case 2:
                    this.Button_AddApp2.Style = TryFindResource("MVISION2_Style_ButtonsAppShortcutAdd") as Style;
                    this.Button_AddApp2.Tag = "0";
                    break;
                case 3:
                    this.Button_AddApp3.Style = TryFindResource("MVISION2_Style_ButtonsAppShortcutAdd") as Style;
                    this.Button_AddApp3.Tag = "0";
                    break;
            }

            iDeleteIndex = 0;
            this.grid_Delete.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Right-clicking a filled slot selects it for deletion. Empty slots (Tag "0") are ignored.
        /// </summary>
        private void Button_AddApp_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!bInitial) return;

            Button btTarget = sender as Button;
            if (btTarget.Tag.ToString() == "0") return;

            // Moves the Delete button to a fixed margin for each slot, so it appears at that
            // slot's position within the overlay.
            switch (btTarget.Name)
            {
                case "Button_AddApp1":
                    iDeleteIndex = 1;
                    this.Button_Delete.Margin = new Thickness(1080, 890, 0, 0);
                    break;
                case "Button_AddApp2":
                    iDeleteIndex = 2;
                    this.Button_Delete.Margin = new Thickness(1335, 890, 0, 0);
                    break;
                case "Button_AddApp3":
                    iDeleteIndex = 3;
                    this.Button_Delete.Margin = new Thickness(1590, 890, 0, 0);
                    break;
            }
            
            this.grid_Delete.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Closes the panel without writing anything. Changes made to the slot Tags are not saved.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            // 關閉 AppShortcut
            MainData.Panel_OLED3.CloseAppShortcut();
        }


        /// <summary>
        /// Masks the main UI and starts the spinner before the registry writes, so the busy state
        /// is visible for the whole save.
        /// </summary>
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

            this.Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();

            // Each Tag is stored as a string, so empty slots are saved as "0", which SetPara later
            // reads back as empty because it is too short.
            MainData.SetRegKey("LCD", "AppShortcut_App1", this.Button_AddApp1.Tag.ToString(), RegistryValueKind.String);
            MainData.SetRegKey("LCD", "AppShortcut_App2", this.Button_AddApp2.Tag.ToString(), RegistryValueKind.String);
            MainData.SetRegKey("LCD", "AppShortcut_App3", this.Button_AddApp3.Tag.ToString(), RegistryValueKind.String);

            // SetSAppShortcut runs on a worker thread so the UI thread stays free to play the
            // loading animation.
            Task.Factory.StartNew(() =>
            {
                MainData.SetSAppShortcut();

                // Control updates must run on the dispatcher thread, so the cleanup is queued back
                // there: it stops the spinner, removes the mask and closes the panel.
                App.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        // 關閉 Loading 動畫
                        story.Stop();
                        this.Canvas_Loading.Visibility = Visibility.Hidden;

                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

                        // 關閉 AppShortcut
                        MainData.Panel_OLED3.CloseAppShortcut();
                    })
                );
            });
        }
    }
}
