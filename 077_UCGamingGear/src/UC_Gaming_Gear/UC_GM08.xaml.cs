/*
 * Lets the user view and change the per-level DPI settings of a GM08 or DM07 mouse and push them
 * to the device. Settings are kept in a one-line text file under the main window's GearPath, in a
 * folder named by the current Windows user's SID and the mouse type. Each handler reloads that
 * file, edits the in-memory level and value arrays, and writes them back before sending. Device
 * updates run on new threads, and each wraps a DataCenter command between two SetMysticLightSync
 * calls: the first with a model string, the second with an empty one. The bLoad flag keeps the
 * combo box handler from saving or sending while the control fills itself in.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using static UC_Gaming_Gear.MainWindow;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// Interaction logic for UC_GM08.xaml
    /// </summary>
    public partial class UC_GM08 : UserControl
    {
        public Thread Thread_GM08;
        /// <summary>
        /// Picks the model in LoadDPIData, the combo box handler and Illumination_DPI_Data_Level
        /// when MainWindow.MouseType does not name it, for instance after Button_Close_Click has
        /// reset it to Error.
        /// </summary>
        public EnumMouseType CurrentMouseType;
        /// <summary>
        /// Has the same split form as a saved file line: index 0 is the selected level, and index 1
        /// is the comma-joined list of the five level values.
        /// </summary>
        public string[] List_DPI_Data = new string[] { "2", "0,1,3,7,15" };
        public string[] List_DPI_String = new string[] { "0", "1", "3", "7", "15" };
        /// <summary>
        /// Holds one raw value per DPI level. The slider shows value b as 2b + 2, so the defaults
        /// read as 2, 4, 8, 16 and 32. Entries are overwritten in place, and the array keeps its
        /// length of five.
        /// </summary>
        public byte[] List_DPI_Byte = new byte[] { 0, 1, 3, 7, 15 };
        /// <summary>
        /// Indexes into List_DPI_Byte and matches the combo box's SelectedIndex; the default 2
        /// picks raw value 3.
        /// </summary>
        public int CurrtentDPILevel = 2;

        public string FolderPath = string.Empty;
        /// <summary>
        /// Set by LoadDPIData to FolderPath plus DPI_Data.txt. Every read and write goes through
        /// this path, so LoadDPIData must run before any save.
        /// </summary>
        public string txtPath = string.Empty;

        /// <summary>
        /// True while the control fills in its own combo box, so the selection handler neither
        /// saves nor sends. It starts true, and UserControl_Loaded sets it back to false when done.
        /// </summary>
        private bool bLoad = true;

        public UC_GM08()
        {
            InitializeComponent();

            // A range of 2 to 42 in steps of 2 gives 21 positions, which are raw values 0 to 20
            // under the 2b + 2 mapping.
            Slider_DPI_All._slider.Minimum = 2;
            Slider_DPI_All._slider.Maximum = 42;
            Slider_DPI_All._slider.SmallChange = 2;
            Slider_DPI_All._slider.TickFrequency = 2;
        }

        /// <summary>
        /// Reloads the saved values and sends the saved level to the device on a new thread.
        /// Afterwards bLoad is false, so later combo selections are saved and sent.
        /// </summary>
        public void Init()
        {
            bLoad = false;
            LoadDPIData();
            SetDPI_DPILevel();
            bLoad = false;
        }

        public void LoadDPIData()
        {
            // Uses the security identifier string of the current Windows user, so each account
            // keeps its own settings folder.
            string LatestFolderPath = System.Security.Principal.WindowsIdentity.GetCurrent().User.Value;
            // The folder name carries MouseType as text. While MouseType is Error, the file is
            // read from and written to a folder ending in _Error rather than the model's own
            // folder.
            FolderPath = System.IO.Path.Combine(DataCenter._MainWindow.GearPath, LatestFolderPath + "_" + DataCenter._MainWindow.MouseType.ToString());
            // Has no effect when the folder already exists.
            Directory.CreateDirectory(FolderPath);

            txtPath = FolderPath + @"\DPI_Data.txt";
            // Init
            if (DataCenter._MainWindow.MouseType == EnumMouseType.GM08 && System.IO.File.Exists(txtPath))
            {
                string txtText = "";
                using (StreamReader reader = new StreamReader(txtPath))
                {
                    // Reads only the first line; the writers keep the whole record on that line.
                    txtText = reader.ReadLine();
                    reader.Close();
                }
                // Example: "2;0,1,3,7,15" gives level 2 and raw values 0, 1, 3, 7 and 15.
                // List_DPI_String takes the length of the saved list. Convert.ToInt16 and
                // Convert.ToByte throw for text that is not a number within their range.
                List_DPI_Data = txtText.Split(';');
                CurrtentDPILevel = Convert.ToInt16(List_DPI_Data[0]);
                List_DPI_String = List_DPI_Data[1].Split(',');
                for (int i = 0; i < List_DPI_String.Length; i++)
                {
                    List_DPI_Byte[i] = Convert.ToByte(List_DPI_String[i]);
                }

            }
            else if (DataCenter._MainWindow.MouseType == EnumMouseType.DM07 && System.IO.File.Exists(txtPath))
            {
                string txtText = "";
                using (StreamReader reader = new StreamReader(txtPath))
                {
                    txtText = reader.ReadLine();
                    reader.Close();
                }
                List_DPI_Data = txtText.Split(';');
                CurrtentDPILevel = Convert.ToInt16(List_DPI_Data[0]);
                List_DPI_String = List_DPI_Data[1].Split(',');
                for (int i = 0; i < List_DPI_String.Length; i++)
                {
                    List_DPI_Byte[i] = Convert.ToByte(List_DPI_String[i]);
                }
            }
            else if (DataCenter._MainWindow.MouseType == EnumMouseType.Error)
            {
                switch (CurrentMouseType)
                {
                    case EnumMouseType.GM08:
                        if (System.IO.File.Exists(txtPath))
                        {
                            string txtText = "";
                            using (StreamReader reader = new StreamReader(txtPath))
                            {
                                txtText = reader.ReadLine();
                                reader.Close();
                            }
                            List_DPI_Data = txtText.Split(';');
                            CurrtentDPILevel = Convert.ToInt16(List_DPI_Data[0]);
                            List_DPI_String = List_DPI_Data[1].Split(',');
                            for (int i = 0; i < List_DPI_String.Length; i++)
                            {
                                List_DPI_Byte[i] = Convert.ToByte(List_DPI_String[i]);
                            }
                        }
                        break;
                    case EnumMouseType.DM07:
                        if (System.IO.File.Exists(txtPath))
                        {
                            string txtText = "";
                            using (StreamReader reader = new StreamReader(txtPath))
                            {
                                txtText = reader.ReadLine();
                                reader.Close();
                            }
                            List_DPI_Data = txtText.Split(';');
                            CurrtentDPILevel = Convert.ToInt16(List_DPI_Data[0]);
                            List_DPI_String = List_DPI_Data[1].Split(',');
                            for (int i = 0; i < List_DPI_String.Length; i++)
                            {
                                List_DPI_Byte[i] = Convert.ToByte(List_DPI_String[i]);
                            }
                        }
                        break;
                }
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Falls back to the enum name; GM08 and DM07 get a fuller label below.
            this.TextBlock_DeviceName.Text = DataCenter._MainWindow.MouseType.ToString();

            switch (DataCenter._MainWindow.MouseType)
            {
                case EnumMouseType.GM08:
                    this.TextBlock_DeviceName.Text = "CLUTCH GM08";
                    break;
                case EnumMouseType.DM07:
                    this.TextBlock_DeviceName.Text = "CLUTCH DM07";
                    break;
            }

            // Raised so that ComboBox_DPISwitch_SelectionChanged ignores the selection changes
            // made just below.
            bLoad = true;

            LoadDPIData();
            // Resetting to -1 first makes the next assignment a real change even when the index
            // already equals the saved level.
            ComboBox_DPISwitch.SelectedIndex = -1;
            this.ComboBox_DPISwitch.SelectedIndex = this.CurrtentDPILevel;

            // Shows the selected level's raw value as 2b + 2. With the defaults, level 2 holds 3
            // and the slider gets 8.
            Slider_DPI_All.SetFeedBackValue(0, this.List_DPI_Byte[this.CurrtentDPILevel] * 2 + 2);

            bLoad = false;
        }

        public void Button_Close_Click(Object sender, RoutedEventArgs e)
        {
            // Removes this control from the main canvas and hides the popup grid.
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;

            // After both types are reset to Error, later LoadDPIData and save calls on this
            // instance choose the model from CurrentMouseType and use the _Error folder.
            DataCenter._MainWindow.DeviceType = EnumDeviceType.Error;
            DataCenter._MainWindow.MouseType = EnumMouseType.Error;
        }

        private void ComboBox_DPISwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The index check skips the -1 reset made during loading, and bLoad skips the
            // load-time selection. The slider check covers calls made before that field is set.
            if (this.Slider_DPI_All != null && this.ComboBox_DPISwitch.SelectedIndex >= 0 && !bLoad)
            {
                // Reloads from the file so the values written back are the saved ones rather than
                // whatever the arrays last held.
                LoadDPIData();
                this.CurrtentDPILevel = (int)this.ComboBox_DPISwitch.SelectedIndex;
                Slider_DPI_All.SetFeedBackValue(0, this.List_DPI_Byte[this.CurrtentDPILevel] * 2 + 2);

                // Rebuilds the record in the read format. For example, level 4 with the default
                // values gives "4;0,1,3,7,15".
                string txtString = this.CurrtentDPILevel.ToString() + ";";
                for (int i = 0; i < List_DPI_Byte.Length; i++)
                {
                    List_DPI_String[i] = this.List_DPI_Byte[i].ToString();
                    if (i == 0)
                        txtString += List_DPI_String[i];
                    else
                        txtString += "," + List_DPI_String[i];
                }

                if(DataCenter._MainWindow.MouseType == EnumMouseType.GM08 || DataCenter._MainWindow.MouseType == EnumMouseType.DM07)
                {
                    // OpenOrCreate opens an existing file at its start without truncating it.
                    // Disposing the writer flushes and closes the stream.
                    using (FileStream txtFileStream = new FileStream(txtPath, System.IO.FileMode.OpenOrCreate))
                    {
                        using (StreamWriter txtStreamWriter = new StreamWriter(txtFileStream))
                        {
                            txtStreamWriter.WriteLine(txtString);
                        }
                    }
                }
                else if(DataCenter._MainWindow.MouseType == EnumMouseType.Error)
                {
                    // With MouseType reset to Error, only a GM08 or DM07 CurrentMouseType gets a
                    // save. The record and the path are the same in both cases.
                    switch (CurrentMouseType)
                    {
                        case EnumMouseType.GM08:
                            using (FileStream txtFileStream = new FileStream(txtPath, System.IO.FileMode.OpenOrCreate))
                            {
                                using (StreamWriter txtStreamWriter = new StreamWriter(txtFileStream))
                                {
                                    txtStreamWriter.WriteLine(txtString);
                                }
                            }
                            break;
                        case EnumMouseType.DM07:
                            using (FileStream txtFileStream = new FileStream(txtPath, System.IO.FileMode.OpenOrCreate))
                            {
                                using (StreamWriter txtStreamWriter = new StreamWriter(txtFileStream))
                                {
                                    txtStreamWriter.WriteLine(txtString);
                                }
                            }
                            break;
                    }
                }
                // Sends only the level to the device; the per-level values are not resent here.
                SetDPI_DPILevel();
            }
        }

        /// <summary>
        /// Saves the slider value into the selected level, writes the file, then sends both the
        /// values and the level to the device.
        /// </summary>
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            // DPI Data
            LoadDPIData();
            // Inverts the slider mapping: a slider value of 16 gives (16 - 2) / 2 = 7.
            var dpivalue = (this.Slider_DPI_All._slider.Value - 2) / 2;

            // Stores the value at the level selected in the combo box. The selection handler has
            // also copied that index into CurrtentDPILevel, which heads the record.
            this.List_DPI_Byte[this.ComboBox_DPISwitch.SelectedIndex] = Convert.ToByte(dpivalue);

            string txtString = this.CurrtentDPILevel.ToString() + ";";
            for(int i = 0; i < List_DPI_Byte.Length; i++)
            {
                List_DPI_String[i] = this.List_DPI_Byte[i].ToString();
                if (i == 0)
                    txtString += List_DPI_String[i];
                else
                    txtString += "," + List_DPI_String[i];
            }
            // Unlike the selection handler, this save does not depend on the mouse type.
            using (FileStream txtFileStream = new FileStream(txtPath, System.IO.FileMode.OpenOrCreate))
            {
                using (StreamWriter txtStreamWriter = new StreamWriter(txtFileStream))
                {
                    txtStreamWriter.WriteLine(txtString);
                }
            }

            // Blocks further input until Illumination_DPIAll re-enables the canvas on the UI
            // thread.
            Canvas_PopContent.IsEnabled = false;
            SetDPI_All();
        }

        /// <summary>
        /// Runs the send on a new foreground thread, so the UI thread is not held by the sleeps.
        /// The thread is not kept or joined.
        /// </summary>
        public void SetDPI_All()
        {
            Thread thread_Illumination;
            thread_Illumination = new Thread(Illumination_DPIAll);
            thread_Illumination.Start();
        }

        private void Illumination_DPIAll()
        {
            // Branches on MainWindow.MouseType, not on CurrentMouseType.
            switch (DataCenter._MainWindow.MouseType)
            {
                case EnumMouseType.GM08:
                    // Each send is wrapped between a SetMysticLightSync call with the model's
                    // string and one with an empty string.
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D08");
                    // DPI 資料
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GM08SetDPIData);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

                    // Pauses between the data send and the UI update and level send.
                    Thread.Sleep(500);
                    // Invoke runs the action on the UI thread and waits for it, because WPF
                    // controls can only be touched there. So the canvas is re-enabled and the
                    // slider text is reported to the SDK before the level command goes out.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        Canvas_PopContent.IsEnabled = true;
                        DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM08_" + this.Slider_DPI_All.TextBox_DPI.Text);
                    }));
                    // DPI Level
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D08");
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GM08SetDPILevel);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                    break;
                case EnumMouseType.DM07:
                    // Runs the same sequence as GM08, using the DM07 string and commands.
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "CD07");
                    // DPI 資料
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DM07SetDPIData);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

                    Thread.Sleep(500);
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        Canvas_PopContent.IsEnabled = true;
                        DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_DM07_" + this.Slider_DPI_All.TextBox_DPI.Text);
                    }));
                    // DPI Level
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "CD07");
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DM07SetDPILevel);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                    break;
            }
        }

        /// <summary>
        /// Sends only the per-level values, on a new thread that is not kept.
        /// </summary>
        public void SetDPI_DPIData()
        {
            Thread thread_Illumination;
            thread_Illumination = new Thread(Illumination_DPIData);
            thread_Illumination.Start();
        }

        /// <summary>
        /// Uses the same wrapping as Illumination_DPIAll, without the pause or the UI update.
        /// </summary>
        public void Illumination_DPIData()
        {
            switch (DataCenter._MainWindow.MouseType)
            {
                case EnumMouseType.GM08:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D08");
                    // DPI 資料
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GM08SetDPIData);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                    break;
                case EnumMouseType.DM07:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "CD07");
                    // DPI 資料
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DM07SetDPIData);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                    break;
            }
        }

        /// <summary>
        /// Sends only the current level, on a new thread; Init and the selection handler call it.
        /// </summary>
        public void SetDPI_DPILevel()
        {
            Thread thread_Illumination;
            thread_Illumination = new Thread(Illumination_DPILevel);
            thread_Illumination.Start();
        }

        public void Illumination_DPILevel()
        {
            switch (DataCenter._MainWindow.MouseType)
            {
                case EnumMouseType.GM08:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D08"); ;
                    // DPI Level
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GM08SetDPILevel);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                    break;
                case EnumMouseType.DM07:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "CD07");
                    // DPI Level
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DM07SetDPILevel);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                    break;
            }
        }

        /// <summary>
        /// Starts Illumination_DPI_Data_Level on a new thread and returns at once, before the
        /// three-second wait has passed.
        /// </summary>
        public void SetDPI_DPI_All()
        {
            Thread thread_Illumination;
            thread_Illumination = new Thread(Illumination_DPI_Data_Level);
            thread_Illumination.Start();
        }

        private void Illumination_DPI_Data_Level()
        {
            // Waits 3 s before sending anything. GM08 additionally pauses 50 ms around each send,
            // and both models wait 1 s between the data and level sends. The model is the one the
            // caller set in CurrentMouseType, not the page currently shown.
            Thread.Sleep(3000);
            switch (CurrentMouseType)
            {
                case EnumMouseType.GM08:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D08");
                    Thread.Sleep(50);
                    // DPI資料
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GM08SetDPIData);
                    Thread.Sleep(50);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

                    Thread.Sleep(1000);

                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D08");
                    Thread.Sleep(50);
                    // DPI Level
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GM08SetDPILevel);
                    Thread.Sleep(50);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                    break;
                case EnumMouseType.DM07:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "CD07");
                    // DPI資料
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DM07SetDPIData);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

                    Thread.Sleep(1000);

                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "CD07");
                    // DPI Level
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DM07SetDPILevel);
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                    break;
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        private void Button_DPISetting_Click(object sender, RoutedEventArgs e)
        {
            // Tag works as an open/closed flag. "1" shows the settings grid and stores "2"; any
            // other value hides it and stores "1". A null Tag throws here.
            if (this.Button_DPISetting.Tag.Equals("1"))
            {
                this.grid_DPISetting.Visibility = Visibility.Visible;
                this.Button_DPISetting.Tag = "2";
            }
            else
            {
                this.grid_DPISetting.Visibility = Visibility.Hidden;
                this.Button_DPISetting.Tag = "1";
            }
        }

        /// <summary>
        /// A separate type from UC_GK7080.ComboData despite the same shape; it holds one string
        /// Value, which is null until set.
        /// </summary>
        public class ComboData
        {
            public ComboData()
            {
            }
            public string Value { get; set; }
        }
    }
}
