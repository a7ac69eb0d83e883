/*
 * Lets the user fill, clear and save three app-shortcut slots, each a button whose Tag holds
 * either "0" for an empty slot or the path of the chosen file. SetPara loads the slots from the
 * registry and picks each button's style from the file extension. Clicking an empty slot opens a
 * file picker; right-clicking a filled slot arms a delete overlay that tracks the chosen slot in
 * iDeleteIndex. Save writes all three Tags back to the registry, then runs
 * MainData.SetSAppShortcut on a worker task behind a spinning loading icon and a mask, and closes
 * the panel from the UI thread when it finishes.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CS_CommonAPI;
using Microsoft.Win32;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_Panel_AppShortcut.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_AppShortcut : UserControl
    {

        /// <summary>
        /// Holds the endless rotation of the loading icon, started and stopped by the save flow.
        /// </summary>
        Storyboard story = new Storyboard();

        /// <summary>
        /// Set only as the constructor's last step, so every handler returns early if it fires
        /// while InitializeComponent is still running.
        /// </summary>
        private bool bInitial;

        public UC_Panel_AppShortcut()
        {
            InitializeComponent();
            // 0 to 3600 degrees over 20 seconds is ten full turns, or 180 degrees per second,
            // repeated forever.
            DoubleAnimation doubleAni = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            RotateTransform rotateTransform1 = new RotateTransform();
            // The icon needs its own RotateTransform before the storyboard can animate the
            // "RenderTransform.Angle" path.
            LCD_Loading.RenderTransform = rotateTransform1;
            Storyboard.SetTarget(doubleAni, LCD_Loading);
            Storyboard.SetTargetProperty(doubleAni, new PropertyPath("RenderTransform.Angle"));
            doubleAni.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(doubleAni);


            bInitial = true;
        }

        /// <summary>
        /// 0 means no delete is pending; 1 to 3 name the slot picked by a right-click, used by
        /// Button_Delete_Click.
        /// </summary>
        private int iDeleteIndex = 0;

        public void SetPara()
        {
            // Loads the three slots in the same way, one registry value each; a missing, short or
            // unknown value leaves the slot in the empty "Add" state with Tag "0".
            if (!bInitial) return;

            string szCMD = C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AppShortcut_App1");
            if (!string.IsNullOrEmpty(szCMD) )
            {
                // Length must be at least 5 so Substring(Length - 5) stays in range; a saved empty
                // slot reads back as "0" and lands in the "Add" branch.
                if(szCMD.Length > 4)
                {
                    // Only the last five characters are checked, e.g. "C:\\a.exe" gives "a.exe",
                    // which contains ".exe".
                    if (szCMD.Substring(szCMD.Length - 5).ToLowerInvariant().IndexOf(".exe") > -1)
                    {
                        Button_AddApp1.Style = TryFindResource("Style_ButtonsAppShortcutExe") as Style;
                        Button_AddApp1.Tag = szCMD;
                    }
                    else if (szCMD.Substring(szCMD.Length - 5).ToLowerInvariant().IndexOf(".htm") > -1 || szCMD.Substring(szCMD.Length - 5).ToLowerInvariant().IndexOf(".html") > -1 || szCMD.Substring(szCMD.Length - 5).ToLowerInvariant().IndexOf(".url") > -1)
                    {
                        Button_AddApp1.Style = TryFindResource("Style_ButtonsAppShortcutWeb") as Style;
                        Button_AddApp1.Tag = szCMD;
                    }
                    else
                    {
                        Button_AddApp1.Style = TryFindResource("Style_ButtonsAppShortcutAdd") as Style;
                        Button_AddApp1.Tag = "0";
                    }
                }
                else
                {
                    Button_AddApp1.Style = TryFindResource("Style_ButtonsAppShortcutAdd") as Style;
                    Button_AddApp1.Tag = "0";
                }
            }
            else
            {
                Button_AddApp1.Style = TryFindResource("Style_ButtonsAppShortcutAdd") as Style;
                Button_AddApp1.Tag = "0";
            }

            szCMD = C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AppShortcut_App2");
            if (!string.IsNullOrEmpty(szCMD))
            {
                if (szCMD.Length > 4)
                {
                    if (szCMD.Substring(szCMD.Length - 5).ToLowerInvariant().IndexOf(".exe") > -1)
                    {
                        Button_AddApp2.Style = TryFindResource("Style_ButtonsAppShortcutExe") as Style;
                        Button_AddApp2.Tag = szCMD;
                    }
                    else if (szCMD.Substring(szCMD.Length - 5).ToLowerInvariant().IndexOf(".htm") > -1 || szCMD.Substring(szCMD.Length - 5).ToLowerInvariant().IndexOf(".html") > -1 || szCMD.Substring(szCMD.Length - 5).ToLowerInvariant().IndexOf(".url") > -1)
                    {
                        Button_AddApp2.Style = TryFindResource("Style_ButtonsAppShortcutWeb") as Style;
                        Button_AddApp2.Tag = szCMD;
                    }
                    else
                    {
                        Button_AddApp2.Style = TryFindResource("Style_ButtonsAppShortcutAdd") as Style;
                        Button_AddApp2.Tag = "0";
                    }
                }
                else
                {
                    Button_AddApp2.Style = TryFindResource("Style_ButtonsAppShortcutAdd") as Style;
                    Button_AddApp2.Tag = "0";
                }
            }
            else
            {
                Button_AddApp2.Style = TryFindResource("Style_ButtonsAppShortcutAdd") as Style;
                Button_AddApp2.Tag = "0";
            }

            szCMD = C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AppShortcut_App3");
            if (!string.IsNullOrEmpty(szCMD))
            {
                if (szCMD.Length > 4)
                {
                    if (szCMD.Substring(szCMD.Length - 5).ToLowerInvariant().IndexOf(".exe") > -1)
                    {
                        Button_AddApp3.Style = TryFindResource("Style_ButtonsAppShortcutExe") as Style;
                        Button_AddApp3.Tag = szCMD;
                    }
                    else if (szCMD.Substring(szCMD.Length - 5).ToLowerInvariant().IndexOf(".htm") > -1 || szCMD.Substring(szCMD.Length - 5).ToLowerInvariant().IndexOf(".html") > -1 || szCMD.Substring(szCMD.Length - 5).ToLowerInvariant().IndexOf(".url") > -1)
                    {
                        Button_AddApp3.Style = TryFindResource("Style_ButtonsAppShortcutWeb") as Style;
                        Button_AddApp3.Tag = szCMD;
                    }
                    else
                    {
                        Button_AddApp3.Style = TryFindResource("Style_ButtonsAppShortcutAdd") as Style;
                        Button_AddApp3.Tag = "0";
                    }
                }
                else
                {
                    Button_AddApp3.Style = TryFindResource("Style_ButtonsAppShortcutAdd") as Style;
                    Button_AddApp3.Tag = "0";
                }
            }
            else
            {
                Button_AddApp3.Style = TryFindResource("Style_ButtonsAppShortcutAdd") as Style;
                Button_AddApp3.Tag = "0";
            }

        }



        private void Button_AddApp_Click(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            // The handler is shared by all three slot buttons; sender tells which one was clicked.
            Button btn = sender as Button;

            // Filled slots ignore left clicks; the only way to replace one is to delete it first
            // with a right-click.
            if (btn.Tag.ToString() != "0") return;

            try
            {
                OpenFileDialog userControlOpenFileDialog = new OpenFileDialog();
                userControlOpenFileDialog.DefaultExt = ".exe";
                userControlOpenFileDialog.Filter = "Shortcut Files (*.EXE;*.HTML)|*.EXE;*.HTML;*.HTM";

                // The Tag is set to the full path, while the style choice looks only at the bare
                // file name; any name without ".exe" gets the web style.
                if (userControlOpenFileDialog.ShowDialog() == true)
                {
                    btn.Tag = userControlOpenFileDialog.FileName;

                    if(userControlOpenFileDialog.SafeFileName.ToLowerInvariant().IndexOf(".exe") > -1)
                    {
                        btn.Style = TryFindResource("Style_ButtonsAppShortcutExe") as Style;
                    }
                    else
                    {
                        btn.Style = TryFindResource("Style_ButtonsAppShortcutWeb") as Style;
                    }
                }
            }
            catch { }


        }

        /// <summary>
        /// A click elsewhere on the grid cancels an armed delete and hides the overlay.
        /// </summary>
        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!bInitial) return;

            iDeleteIndex = 0;
            grid_Delete.Visibility = Visibility.Collapsed;
        }


        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            // With iDeleteIndex 0 nothing is cleared, but the overlay is still hidden and the
            // index reset.
            switch(iDeleteIndex)
            {
                case 1:
                    {
                        // Clearing only changes the button's state; the registry is not touched
                        // until Save.
                        Button_AddApp1.Style = TryFindResource("Style_ButtonsAppShortcutAdd") as Style;
                        Button_AddApp1.Tag = "0";
                    }
                    break;
                case 2:
                    {
                        Button_AddApp2.Style = TryFindResource("Style_ButtonsAppShortcutAdd") as Style;
                        Button_AddApp2.Tag = "0";
                    }
                    break;
                case 3:
                    {
                        Button_AddApp3.Style = TryFindResource("Style_ButtonsAppShortcutAdd") as Style;
                        Button_AddApp3.Tag = "0";
                    }
                    break;
            }

            iDeleteIndex = 0;
            grid_Delete.Visibility = Visibility.Collapsed;
        }

        private void Button_AddApp_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!bInitial) return;

            Button btn = sender as Button;

            // Empty slots have nothing to delete, so right-clicks on them are ignored.
            if (btn.Tag.ToString() == "0") return;

            // Matches the button's XAML name to record which slot the overlay will clear and to
            // move the delete button to a per-slot position.
            switch(btn.Name)
            {
                case "Button_AddApp1":
                    iDeleteIndex = 1;
                    Button_Delete.Margin = new Thickness(1538, 890, 0, 0);
                    break;
                case "Button_AddApp2":
                    iDeleteIndex = 2;
                    Button_Delete.Margin = new Thickness(1670, 890, 0, 0);
                    break;
                case "Button_AddApp3":
                    iDeleteIndex = 3;
                    Button_Delete.Margin = new Thickness(1512, 890, 0, 0);
                    break;
            }

            grid_Delete.Visibility = Visibility.Visible;
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            // Closes without writing the registry, so the edited Tags are kept only in the buttons
            // until SetPara reloads them from stored values.
            MainData.Panel_OLED3.CloseAppShortcut();
        }

        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            // Covers the main window with a mask and starts the spinner before any work begins, so
            // the user cannot act during the save.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();


            // Runs on the UI thread before the worker task is started; empty slots are stored as
            // "0", which SetPara reads back as empty.
            MainData.SetRegKey("LCD", "AppShortcut_App1", Button_AddApp1.Tag.ToString(), RegistryValueKind.String);
            MainData.SetRegKey("LCD", "AppShortcut_App2", Button_AddApp2.Tag.ToString(), RegistryValueKind.String);
            MainData.SetRegKey("LCD", "AppShortcut_App3", Button_AddApp3.Tag.ToString(), RegistryValueKind.String);

            // SetSAppShortcut runs off the UI thread so the spinner keeps turning while it works.
            Task.Factory.StartNew(() =>
            {
                MainData.SetSAppShortcut();

                // Control and animation work must happen on the UI thread, so stopping the
                // spinner, removing the mask and closing the panel are queued to the dispatcher
                // after SetSAppShortcut returns.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    story.Stop();
                    Canvas_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    MainData.Panel_OLED3.CloseAppShortcut();
                }));
            });
        }
    }
}
