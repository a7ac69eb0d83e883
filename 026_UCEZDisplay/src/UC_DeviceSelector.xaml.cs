/*
 * Builds one clickable device tile and sends its selection to the main window. The constructor
 * keeps the serial number in Tag, picks a display label from the device name and sets the image.
 * On click, labels containing P13 or P11 first pass a firmware-date check on the DataCenter model
 * entry: a missing or older firmware date opens the live-update popup instead of selecting. Only
 * those labels and the XPANDER label pass the serial number on; every other label passes null.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Linq.Expressions;
using CS_CommonAPI;

namespace UC_EZ_Display
{
    /// <summary>
    /// UC_DeviceSelector.xaml 的互動邏輯
    /// </summary>
    public partial class UC_DeviceSelector : UserControl
    {
        /// <summary>
        /// Holds the raw device name, since the button shows a mapped label rather than this name.
        /// </summary>
        private string curDiviceName = "";
        public UC_DeviceSelector()
        {
            InitializeComponent();
        }
        public UC_DeviceSelector(string str_SN, string str_DeviceName, BitmapImage Img)
        {
            InitializeComponent();
            // The serial number kept here is what the click handler passes to
            // Device_Selector_Click.
            this.Tag = str_SN;
            // The first check that matches wins: a name containing both "E15" and "P22" gets the
            // E15 label. Only the first check needs an exact match; the others match substrings,
            // and any other name is shown as-is.
            if(str_DeviceName.Equals("PELRAVEL 7GZZ Series"))
                _btn.Content = "MAG VIEW XPANDER 12";
            else if(str_DeviceName.Contains("Lightning"))
                _btn.Content = "FlashDash";
            else if(str_DeviceName.Contains("E15"))
                _btn.Content = "MEG CORELIQUID E15";
            else if (str_DeviceName.Contains("P22"))
                _btn.Content = "MPG CORELIQUID P22";
            else if (str_DeviceName.Contains("AP15"))
                _btn.Content = "MPG COREFROZR AP15";
            else
                _btn.Content = str_DeviceName;

            _img.Source = Img;

            this.curDiviceName = str_DeviceName;


        }

        private void _btn_Click(object sender, RoutedEventArgs e)
        {
            string tmpContent = _btn.Content.ToString();
            if (tmpContent.Contains("P13") || tmpContent.Contains("P11"))
            {
                string tmpVersion = "";
                // Reads the firmware string from the model entry at DataCenter.p13_index.
                string fwVersion = DataCenter.list_Model[DataCenter.p13_index].Version.Firmware;
                if (!String.IsNullOrEmpty(fwVersion))
                {
                    // With no underscore, IndexOf gives -1, so reading starts at 0.
                    // "ABC_20250101x" gives start 4 and then "20250101".
                    int tmpStart = fwVersion.IndexOf("_") + 1;
                    if (fwVersion.Length - tmpStart >= 8)
                        tmpVersion = fwVersion.Substring(tmpStart, 8);
                }

                DateTime Configtime;
                // If parsing fails, Configtime stays DateTime.MinValue, which is below the cutoff,
                // so the popup shows.
                DateTime.TryParseExact(tmpVersion, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out Configtime);
                DateTime Supporttime = DateTime.ParseExact("20251204", "yyyyMMdd", null);
                if (String.IsNullOrEmpty(fwVersion) || Configtime < Supporttime)
                {
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    DataCenter._mainWindow.Grid_Pop_JumpToLiveUpdate.Visibility = Visibility.Visible;
                }
                else
                {
                    DataCenter._mainWindow.Device_Selector_Click(this.Tag.ToString(), _btn.Content.ToString());
                }
            }
            else if (tmpContent.Contains("MAG VIEW XPANDER 12"))
            {
                DataCenter._mainWindow.Device_Selector_Click(this.Tag.ToString(), _btn.Content.ToString());
            }
            else
                DataCenter._mainWindow.Device_Selector_Click(null, _btn.Content.ToString());
        }
    }



}
