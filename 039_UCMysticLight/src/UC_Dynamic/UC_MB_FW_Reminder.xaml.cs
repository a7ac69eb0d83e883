/*
 * Code-behind for a reminder panel on the main window: when loaded, it fills its text block from
 * the StringSentenceMsgMBMCUError resource, and its OK button hides the main window's
 * grid_reminder to dismiss it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Management;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ComponentModel.Design;
using System.Windows.Interop;
using System.Drawing.Drawing2D;
using System.Web.Script.Serialization;
using System.Net.NetworkInformation;
using System.Diagnostics.Eventing.Reader;
using System.Numerics;
using System.Drawing.Printing;
using Microsoft.Win32;

using UC_Mystic_Light;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_MB_FW_Reminder.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MB_FW_Reminder : UserControl
    {
        public UC_MB_FW_Reminder()
        {
            InitializeComponent();
        }
        void Btn_OK_Click(object sender, RoutedEventArgs e)
        {
            // Only visibility changes, so the panel stays in place and can be shown again.
            MainData.main_window.grid_reminder.Visibility = Visibility.Hidden;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // TryFindResource returns null for a missing key, and "as String" also gives null for
            // a non-string resource, which leaves the text empty.
            tb_Install_Reminder.Text = TryFindResource("StringSentenceMsgMBMCUError") as String;
        }
    }
}
