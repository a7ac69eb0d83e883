/*
 * A user control whose checkbox switches creator mode on or off. On click it writes the enabled
 * flag into the shared creator data, sends one of two fixed eight-byte commands to the main UI,
 * and shows or hides the mask and delete elements of the creator-mode view. When the SDK version
 * is new enough, it also sends the on/off state as text to the client under command 9999.
 */
using CS_CommonAPI;
using CS_CommonAPI.ExtendedTools;
using CS_CommonAPI.UIElementExtension;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace UC_Dynamic
{
	/// <summary>
	/// UC_ID_CreatorSwitch_New.xaml 的互動邏輯
	/// </summary>
	public partial class UC_ID_CreatorSwitch_New : UserControl
	{
		public UC_ID_CreatorSwitch_New()
		{
			InitializeComponent();
			
		}
		internal void LoadToolTip() {
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			string tooltip = this.TryFindResource("T_CM_CreatorMode_PopTooltip") as string;
			builder.Append(tooltip);
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
		}

		private void CheckBox_Checked(object sender, RoutedEventArgs e)
		{
		}
		private void Checkbox_CreatorMode_Click(object sender, RoutedEventArgs e)
		{
            {
 
                // Without creator data loaded, the click changes nothing: no flag, no command, no
                // visibility update.
                if (DataCenter.Creator_Mode_V2.CreatorData == null) return;
                Online_CreatorDataV2 creatorData = DataCenter.Creator_Mode_V2.CreatorData;
                creatorData.Enabled = checkbox_GamingMode.IsChecked.Value;
                DataCenter.Creator_Mode_V2.SetCreatorData();

                byte[] commandcm = new byte[8] { 9, 9, 9, 9, 0xff, 0xff, 0xff, 1 };
				byte[] deletecommandcm = new byte[8] { 9, 9, 9, 9, 0xff, 0xff, 0xff, 2 };

				// Unchecking also hides the delete panels, closes the delete view and shows the
				// mask again.
				if (checkbox_GamingMode.IsChecked == true)
				{
					DataCenter.Transfer_ToUI("MainUI", commandcm);
					DataCenter.Creator_Mode_V2.border_Mask.Visibility = Visibility.Collapsed;
				}
				else
				{
					DataCenter.Transfer_ToUI("MainUI", deletecommandcm);
					DataCenter.Creator_Mode_V2.Grid_DeleteGame.Visibility = Visibility.Collapsed;
					DataCenter.Creator_Mode_V2.border_Mask.Visibility = Visibility.Visible;
					DataCenter.Creator_Mode_V2.border_deletefromlist.Visibility = Visibility.Collapsed;
					DataCenter.Creator_Mode_V2.Close_Delete_ISV();
				}

                #region 傳送指令 9999，告知 Creator Mode 開啟或關閉。
                // For example, 2021.502 passes, 2021.501 fails, and any build of 2022 passes.
                if (DataCenter.sSDK_Version.Minor > 2021 || (DataCenter.sSDK_Version.Minor == 2021 && DataCenter.sSDK_Version.Build >= 502))
                {
                    // The text is the first feature name plus "_On" or "_Off".
                    byte[] data = System.Text.Encoding.UTF8.GetBytes($"{DataCenter.FeatureName[0]}_{(checkbox_GamingMode.IsChecked == true ? "On" : "Off")}");
                    // Array.Resize keeps the first 8 bytes of the shared buffer and sizes it to
                    // fit this click's text after them.
                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + data.Length);
                    Array.Copy(data, 0, DataCenter.CMD_ActionData, 8, data.Length);
                    byte[] ret = C_Client.SendData(9999, DataCenter.CMD_ActionData);
                    // Only a one-byte reply of 1 is logged; any other reply is ignored.
                    if (ret.Length == 1 && ret[0] == 1) { DataCenter.Print("Creator Mode SendData OK."); }
                }
                #endregion
			}
		}
		private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
		{
		}
		private void Ch_Click(object sender, RoutedEventArgs e)
		{
			if ((sender as CheckBox).Name == "")
			{

			}
		}
	}
}
