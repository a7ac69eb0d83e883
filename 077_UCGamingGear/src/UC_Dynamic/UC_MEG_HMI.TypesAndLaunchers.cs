/*
 * Declares the nested types used by the MEG HMI control and two click handlers that hand control
 * to Windows URIs. The types are a byte-sized animation on/off code, register and LCD page codes,
 * plain holders for macro keys and detected games, and a data contract whose member names fix the
 * serialized keys. The shortcut handler first closes and hides this control's popups and resets
 * the main window's state. It then writes the registry value and launches a custom URI scheme
 * through Windows.System.Launcher. The other handler opens the Windows location privacy settings
 * page.
 */
using CommonAPI;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO.Compression;
using System.Management;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using UC_Dynamic;

namespace UC_Dynamic
{
	/// <summary>
	/// UC_MEG_HMI.xaml 的互動邏輯
	/// </summary>
	public partial class UC_MEG_HMI : UserControl
	{
        /// <summary>
        /// On is fixed at 0x01, so Off takes 0x02 implicitly; the byte base type keeps each value
        /// one byte wide.
        /// </summary>
        public enum Enum_S3Animation : byte
        {
            On = 0x01,
            Off,
        }

        /// <summary>
        /// Only these two byte codes are declared, 0x00 to set a value and 0x01 to read one.
        /// </summary>
        enum RegCommand : byte
        {
            SetRegValue = 0x00,
            GetRegValue = 0x01
        }

        
        /// <summary>
        /// The values count up from zero in declaration order: HW_Monitor 0, GifImg 1, Clock 2,
        /// Weather 3, so inserting a member shifts every later value.
        /// </summary>
        enum LCDPage
        {
            HW_Monitor = 0x00,
            GifImg,
            Clock,
            Weather,
        }

        /// <summary>
        /// The constructor starts the three strings as empty rather than null; the image, text and
        /// button references stay null until assigned.
        /// </summary>
        public class MacroKey
        {
            public string DisplayIcon { get; set; }
            public string DisplayName { get; set; }
            public string Execution { get; set; }

            public System.Windows.Controls.Image MacroKey_Image { get; set; }
            public System.Windows.Controls.TextBlock MacroKey_TextBlock { get; set; }
            public System.Windows.Controls.Button MacroKey_SelectButton { get; set; }

            public MacroKey()
            {
                DisplayIcon = "";
                DisplayName = "";
                Execution = "";
            }
        }

        /// <summary>
        /// 通用遊戲物件
        /// </summary>
        public class GameData_Common
        {
            public int Bit { get; set; }
            public string KeyPath { get; set; }
            public string DisplayIcon { get; set; } //顯示圖片
            public string DisplayName { get; set; } //顯示名稱
            public string Execution { get; set; } //執行檔
            public string InstallLocation { get; set; }
            public string Publisher { get; set; }

            /// <summary>
            /// 差異化資料對比組成
            /// </summary>
            public string CompareData { get; set; }
            public string DisplayIcon_KnobController { get; set; } //顯示圖片

        }

        //EPIC註冊表物件
        [DataContract(Name = "GameData_EPIC")]
        public class GameData_EPIC
        {
            /// <summary>
            /// Each DataMember Name fixes the key used when serializing, so a property can be
            /// renamed without changing the key, but editing a Name string changes what is read and
            /// written.
            /// </summary>
            [DataMember(Name = "AppName")]
            public string AppName { get; set; }

            [DataMember(Name = "DisplayName")]
            public string DisplayName { get; set; }

            [DataMember(Name = "InstallLocation")]
            public string InstallLocation { get; set; }

            [DataMember(Name = "LaunchExecutable")]
            public string LaunchExecutable { get; set; }

            [DataMember(Name = "MandatoryAppFolderName")]
            public string MandatoryAppFolderName { get; set; }

            [DataMember(Name = "MainGameCatalogNamespace")]
            public string MainGameCatalogNamespace { get; set; }

            [DataMember(Name = "MainGameCatalogItemId")]
            public string MainGameCatalogItemId { get; set; }

            [DataMember(Name = "MainGameAppName")]
            public string MainGameAppName { get; set; }
        }

        /// <summary>
        /// Teardown runs before the launch: close through Button_Close_Click, hide the shortcut
        /// popup, clear the main canvas, hide the pop window and set DeviceType to Error.
        /// </summary>
        private async void Button_Shortcut_Setting_Click(object sender, RoutedEventArgs e)
        {

            this.Button_Close_Click(Button_Close, null);
            Canvas_POPWindow_Shortcut_Setting.Visibility = Visibility.Hidden;
            // The gear description grid is shown again only when its Tag reads "1".
            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;

            // The TouchPELRAVELCenter value is reset to 0 before the control center is launched, so
            // the registry reflects the hand-off even if the launch fails.
            SetRegInt(MEG_HMI_Path, "TouchPELRAVELCenter", 0);
            // The launch is awaited, so the handler finishes only after Windows has answered the
            // launch request.
            bool launched = await Windows.System.Launcher.LaunchUriAsync(new Uri("pelravel-mc:gaming-mode"));
            bool launched1 = launched;
        }

        /// <summary>
        /// Uses the ms-settings URI scheme to open the location privacy page of Windows Settings.
        /// </summary>
        private async Task SpecialLightingEffects_Setting_Click()
        {
            bool launched = await Windows.System.Launcher.LaunchUriAsync(new Uri("ms-settings:privacy-location"));
        }
    }
}
