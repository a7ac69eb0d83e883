/*
 * Lets the user view and change the DPI settings of a mouse whose type is read from the main
 * window, and keeps them in a DPI_Data.txt file per type under the gear path. The file holds one
 * line, "level;v0,v1,v2,v3,v4". LoadDPIData parses it into CurrtentDPILevel, List_DPI_String and
 * List_DPI_Byte. The combo box picks the active level, and the slider edits the value of the
 * selected entry. Each change reloads the file, updates the arrays, writes the line back, then
 * starts a background thread that sends the matching command through C_Client between a pair of
 * sync calls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Timers;
using System.Threading;
using System.IO;
using CS_CommonAPI;
using CS_CommonAPI.Component_API;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GM08.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM08 : UserControl
    {
        public System.Threading.Thread Thread_GM08 = null;

        /// <summary>
        /// Default settings in the file's split form: the active level, then the comma-separated
        /// value for each level. LoadDPIData replaces them when the file exists.
        /// </summary>
        public String[] List_DPI_Data = { "2", "0,1,3,7,15" };

        public String[] List_DPI_String = { "0", "1", "3", "7", "15" };
        /// <summary>
        /// Value for each level as a byte. A value b shows on the slider as b*2+2, so the defaults
        /// 0,1,3,7,15 show as 2,4,8,16,32.
        /// </summary>
        public Byte[] List_DPI_Byte = { 0, 1, 3, 7 ,15};

        /// <summary>
        /// Index into List_DPI_Byte and into the combo box items; it stays at 2 until the file says
        /// otherwise.
        /// </summary>
        public int CurrtentDPILevel = 2;
        /// <summary>
        /// True while the Loaded handler sets the combo box, so SelectionChanged neither writes the
        /// file nor sends a command. It starts true, so changes made before Loaded are ignored too.
        /// </summary>
        private bool bLoad = true;

        public UC_GM08()
        {
            InitializeComponent();

            /* 初始化DPI Slider 最小最大以及步距值 */
            Slider_DPI_All._slider.Minimum = 2;
            Slider_DPI_All._slider.Maximum = 42;

            Slider_DPI_All._slider.SmallChange = 2;
            Slider_DPI_All._slider.TickFrequency = 2;
        }

        /// <summary>
        /// Fills the DPI fields from the first line of the file for the current type; if the file
        /// is missing, the fields keep their current values. For "3;0,2,4,6,8" the level becomes 3
        /// and List_DPI_Byte becomes 0,2,4,6,8. Values are written into the existing byte array by
        /// index, so its length stays five.
        /// </summary>
        public void LoadDPIData()
        {

            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\DPI_Data.txt"))
            {
                String line = "";
                using (StreamReader reader = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\DPI_Data.txt"))
                {
                    line = reader.ReadLine();
                    reader.Close();
                }

                // Part 0 is the level and part 1 holds the comma-separated values; anything after
                // a second semicolon is ignored.
                List_DPI_Data = line.Split(';');

                CurrtentDPILevel = Convert.ToInt16(List_DPI_Data[0]);
                List_DPI_String = List_DPI_Data[1].Split(',');
                for (int i = 0; i < List_DPI_String.Length; i++)
                    List_DPI_Byte[i] = Convert.ToByte(List_DPI_String[i]);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Falls back to the enum name for any type the switch below does not rename.
            TextBlock_DeviceName.Text = DataCenter._MainWindow.MouseType.ToString();

            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM08:
                    TextBlock_DeviceName.Text = "CLUTCH GM08";
                    break;
                case MainWindow.EnumMouseType.DM07:
                    TextBlock_DeviceName.Text = "CLUTCH DM07";
                    break;
            }

            // Order matters here. The flag is raised before SelectedIndex is set, because setting
            // it raises SelectionChanged, and it is lowered only after the slider shows the stored
            // value.
            bLoad = true;
            LoadDPIData();
            ComboBox_DPISwitch.SelectedIndex = CurrtentDPILevel;
            // With level 2 and the default bytes, the slider shows 3*2+2 = 8.
            Slider_DPI_All.SetFeedBackValue(0, List_DPI_Byte[CurrtentDPILevel] * 2 + 2);
            bLoad = false;
        }

        /// <summary>
        /// 關閉視窗
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Shows the description grid again only when its Tag is "1". It then removes
            // everything from Canvas_Main, hides the popup and sets DeviceType to Error.
            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
            {
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
            }
            DataCenter._MainWindow.Canvas_Main.Children.Clear();            
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
        }

        private void ComboBox_DPISwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while InitializeComponent is still building the controls,
            // before the slider exists.
            if (Slider_DPI_All != null)
            {

                if (!bLoad)
                {
                    // Reloads from the file so entries saved since the last read are kept. It then
                    // takes the new level from the combo box and shows that level's value on the
                    // slider.
                    LoadDPIData();
                    CurrtentDPILevel = ComboBox_DPISwitch.SelectedIndex;
                    Slider_DPI_All.SetFeedBackValue(0, List_DPI_Byte[CurrtentDPILevel] * 2 + 2);
                    // Rebuilds the saved line as the level, a semicolon, then the five values
                    // joined by commas, e.g. "1;0,1,3,7,15". List_DPI_String is refreshed along
                    // the way.
                    String buffer = CurrtentDPILevel.ToString() + ";";

                    for (int j = 0; j < List_DPI_Byte.Length; j++)
                    {
                        List_DPI_String[j] = List_DPI_Byte[j].ToString();
                        if (j == 0)
                            buffer += List_DPI_String[j];
                        else
                            buffer = buffer + "," + List_DPI_String[j];
                    }

                    using (FileStream fileStream = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\DPI_Data.txt", FileMode.OpenOrCreate))
                    {
                        using (StreamWriter writer = new StreamWriter(fileStream))
                        {
                            writer.WriteLine(buffer);
                        }
                    }

                    // Only the level changes here, so only the level command is sent, on a
                    // background thread.
                    SetDPI_DPILevel();
                }
            }
        }

        /// <summary>
        /// Stores the slider's value into the entry for the selected combo item, saves the file,
        /// and sends both data and level to the device. A slider at 16 gives (16-2)/2 = 7, so the
        /// selected entry becomes 7.
        /// </summary>
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            LoadDPIData();
            double btnvalue = Slider_DPI_All._slider.Value;
            double DPIvalue = (btnvalue - 2) / 2;
            List_DPI_Byte[ComboBox_DPISwitch.SelectedIndex] = Convert.ToByte(DPIvalue);
            // The saved level is CurrtentDPILevel as it stands, and the line uses the same format
            // as the one written in SelectionChanged.
            String buffer = CurrtentDPILevel.ToString() + ";";

            for (int j = 0; j < List_DPI_Byte.Length; j++)
            {
                List_DPI_String[j] = List_DPI_Byte[j].ToString();
                if (j == 0)
                    buffer += List_DPI_String[j];
                else
                    buffer = buffer + "," + List_DPI_String[j];
            }

            using (FileStream fileStream = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\DPI_Data.txt", FileMode.OpenOrCreate))
            {
                using (StreamWriter writer = new StreamWriter(fileStream))
                {
                    writer.WriteLine(buffer);
                }
            }
            // Disables the popup content until the background thread re-enables it after the data
            // command.
            Canvas_PopContent.IsEnabled = false;
            SetDPI_All();
        }

        public void SetDPI_All()
        {
            // Runs the device calls off the UI thread so the waits inside them do not freeze the
            // window.
            Thread LightSetTreadColor = new Thread(new ThreadStart(Illumination_DPIAll));
            LightSetTreadColor.Start();
        }

        /// <summary>
        /// For each handled mouse type, sends the data command, waits 500 ms, re-enables the popup
        /// and reports the slider text through SendActionToSDK on the UI thread, then sends the
        /// level command. Each send sits between a sync call with a code for that type and one with
        /// an empty string. For any other type nothing is sent and the popup stays disabled.
        /// </summary>
        private void Illumination_DPIAll()
        {
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM08:

                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D08");
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GM08SetDPIData);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                    Thread.Sleep(500);

                    // Dispatcher.Invoke is needed because controls can only be touched on the UI
                    // thread. It blocks, so the level command is sent only after the UI update
                    // finishes.
                    this.Dispatcher.Invoke(() =>
                    {
                        Canvas_PopContent.IsEnabled = true;
                        DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM08_" + Slider_DPI_All.TextBox_DPI.Text);
                    });

                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D08");
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GM08SetDPILevel);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                    break;

                case MainWindow.EnumMouseType.DM07:

                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "CD07");
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DM07SetDPIData);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                    Thread.Sleep(500);

                    this.Dispatcher.Invoke(() =>
                    {
                        Canvas_PopContent.IsEnabled = true;
                        DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_DM07_" + Slider_DPI_All.TextBox_DPI.Text);
                    });

                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "CD07");
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DM07SetDPILevel);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

                    break;
            }
        }


        /// <summary>
        /// Starts a background thread that sends only the data command for the current mouse type,
        /// with the same sync calls around it.
        /// </summary>
        public void SetDPI_DPIData()
        {
            Thread LightSetTreadColor = new Thread(new ThreadStart(Illumination_DPIData));
            LightSetTreadColor.Start();
        }

        public void Illumination_DPIData()
        {
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM08:

                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D08");
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GM08SetDPIData);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

                    break;

                case MainWindow.EnumMouseType.DM07:

                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "CD07");
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DM07SetDPIData);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

                    break;
            }
        }

        /// <summary>
        /// Starts a background thread that sends only the level command for the current mouse type.
        /// </summary>
        public void SetDPI_DPILevel()
        {
            Thread LightSetTreadColor = new Thread(new ThreadStart(Illumination_DPILevel));
            LightSetTreadColor.Start();
        }

        public void Illumination_DPILevel()
        {
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM08:

                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D08");
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GM08SetDPILevel);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

                    break;

                case MainWindow.EnumMouseType.DM07:

                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "CD07");
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DM07SetDPILevel);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

                    break;
            }
        }

        /// <summary>
        /// Starts a background thread that sends the data command, waits one second, then sends the
        /// level command, without touching the UI.
        /// </summary>
        public void SetDPI_DPI_All()
        {
            Thread LightSetTreadColor = new Thread(new ThreadStart(Illumination_DPI_Data_Level));
            LightSetTreadColor.Start();
        }

        private void Illumination_DPI_Data_Level()
        {
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM08:

                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D08");
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GM08SetDPIData);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

                    Thread.Sleep(1000);

                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D08");
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GM08SetDPILevel);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

                    break;

                case MainWindow.EnumMouseType.DM07:

                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "CD07");
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DM07SetDPIData);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

                    Thread.Sleep(1000);

                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "CD07");
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DM07SetDPILevel);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

                    break;
            }
        }

        /// <summary>
        /// Unload視窗
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        private void Button_DPISetting_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the settings grid and uses the button's Tag to track the state. A Tag of "1"
            // shows the grid and sets "2"; any other Tag hides it and sets "1".
            if (Button_DPISetting.Tag.Equals("1"))
            {
                grid_DPISetting.Visibility = Visibility.Visible;
                Button_DPISetting.Tag = "2";
            }
            else
            {
                grid_DPISetting.Visibility = Visibility.Collapsed;
                Button_DPISetting.Tag = "1";
            }
        }

        /// <summary>
        /// Holds one settable string Value and has a parameterless constructor.
        /// </summary>
        public class ComboData
        {
            public String Value { get; set; }

            public ComboData() { }
        }
    }
}
