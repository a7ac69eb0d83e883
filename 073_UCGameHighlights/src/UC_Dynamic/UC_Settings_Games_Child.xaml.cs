/*
 * Shows one game in the settings list with its icon, its name and an enable checkbox, and turns
 * checkbox changes into enable or disable events. Both events carry the stored game ID string as
 * sender and null event arguments, so subscribers identify the game by casting sender.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Settings_Games_Child.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_Settings_Games_Child : UserControl
    {
        public event EventHandler Ch_GS_Setting_Games_Enable_Handler;
        public event EventHandler Ch_GS_Setting_Games_Disable_Handler;

        string sGameID = "";

        public UC_Settings_Games_Child(UC_Game_Summary_MainWindow _MainWindow, string _sGameID, ImageBrush _imgGameIcon, string _sGameName, bool _bIsEnable = true)
        {
            this.InitializeComponent();

            this.sGameID = _sGameID;

            this.Cv_GS_Settings_Game_Icon.Background = _imgGameIcon;
            this.tb_GS_Setting_Game_Name.Text = _sGameName;
            this.br_GS_Settings_Games_Child.ToolTip = _sGameName;
            // Subscribers can attach only after the constructor returns, so setting the initial
            // state here raises neither public event.
            this.ch_GS_Setting_Game_Enable.IsChecked = _bIsEnable;
            this.ch_GS_Setting_Game_Enable.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, _sGameName);
        }

        private void Ch_GS_Setting_Games_Enable_Checked(object sender, RoutedEventArgs e)
        {
            this.Ch_GS_Setting_Games_Enable_Handler?.Invoke(this.sGameID, null);
        }

        private void Ch_GS_Setting_Games_Enable_Unchecked(object sender, RoutedEventArgs e)
        {
            this.Ch_GS_Setting_Games_Disable_Handler?.Invoke(this.sGameID, null);
        }
    }
}
