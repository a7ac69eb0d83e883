/*
 * Lets the user pick, preview and save custom sound clips for five alarm rows: Power On, CPU, DDR,
 * VGA and BOOT. initialData must run first, because it fills each row from registry values and
 * sets bInitial, and every handler returns at once until then. Browsing encodes the picked file
 * into a five-second mp3 under BasePath\LCD\PCM\Temp. Preview plays that staged clip, or the saved
 * one, through the shared player. Save writes the registry values, promotes staged clips into the
 * PCM folder as mp3 and raw PCM, then uploads a flag list on a background task, while Cancel
 * deletes the staged clips instead.
 */
using CS_CommonAPI;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_M_VISION_DASHBOARD
{
    public partial class UC_Panel_AlarmEditor : UserControl
    {
        /// <summary>
        /// The play box whose preview is sounding. Ckb_PlaySound_Checked sets it, and
        /// player_MediaEnded unchecks it when the clip finishes.
        /// </summary>
        CheckBox ckbPlaySound;
        /// <summary>
        /// Stays false until initialData finishes. Every event handler tests it first, so Checked
        /// events raised while the first load sets radio buttons do nothing.
        /// </summary>
        bool bInitial = false;
        /// <summary>
        /// Set only around player.Stop in Ckb_PlaySound_Unchecked, so that a MediaEnded raised by
        /// stopping does not touch the check box again.
        /// </summary>
        bool bCKB_Checked = false;
        /// <summary>
        /// One player is shared by all five rows. Ckb_PlaySound_Checked closes it before opening a
        /// new clip, so only one preview plays at a time.
        /// </summary>
        MediaPlayer player = new MediaPlayer();
        /// <summary>
        /// Spins the loading icon while Save works. Button_Save_Click begins it, and the dispatcher
        /// callback after the upload task stops it.
        /// </summary>
        Storyboard story = new Storyboard();

        /// <summary>
        /// Wires the player and builds the spinner animation. No data is loaded here; initialData
        /// does that.
        /// </summary>
        public UC_Panel_AlarmEditor()
        {
            InitializeComponent();

            // Hooked once for the life of the control. The handler clears the active play box when
            // a preview finishes.
            player.MediaEnded += player_MediaEnded;

            // Going from 0 to 3600 degrees over 20 seconds makes ten full turns, one every 2
            // seconds, repeated forever.
            DoubleAnimation rotate = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            RotateTransform rt = new RotateTransform();
            // A fresh RotateTransform is attached so the storyboard's RenderTransform.Angle path
            // has an object to animate.
            LCD_Loading.RenderTransform = rt;
            Storyboard.SetTarget(rotate, LCD_Loading);
            Storyboard.SetTargetProperty(rotate, new PropertyPath("RenderTransform.Angle"));
            rotate.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(rotate);
        }

        /// <summary>
        /// Loads the five rows and alone sets bInitial, so it must be called before the control is
        /// used. An empty mode value resets a row to default with no file. Otherwise the mode
        /// "User" selects the user radio and any other text selects default, and a stored file
        /// path, if present, is shown with its delete button and an enabled play box.
        /// </summary>
        public void initialData()
        {
            string strValue = "";
            //Power On
            strValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_PowerOn");
            // The file value is read only when a mode value exists; with no mode, any stored path
            // is ignored and the row is reset.
            if (!string.IsNullOrEmpty(strValue))
            {
                // This is an exact, case-sensitive match, so for example "user" or "Default" both
                // fall to the default radio.
                if (strValue == "User")
                {
                    rdbPowerOn.IsChecked = true;
                }
                else
                {
                    rdbPowerOnDefault.IsChecked = true;
                }

                // Reuses strValue, so from here on it holds the file path rather than the mode.
                strValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_PowerOnFile");
                if (!string.IsNullOrEmpty(strValue))
                {
                    tbxFilePathPower.Text = strValue;
                    // With a path shown, the upload hint is hidden and the delete button and
                    // preview become available.
                    tbxUploadPower.Visibility = Visibility.Hidden;
                    Button_PowerOnDelete.Visibility = Visibility.Visible;
                    ckbPowerOn_PlaySound.IsEnabled = true;
                }
                else
                {
                    tbxFilePathPower.Text = "";
                    tbxUploadPower.Visibility = Visibility.Visible;
                    Button_PowerOnDelete.Visibility = Visibility.Hidden;
                    ckbPowerOn_PlaySound.IsEnabled = false;
                }
            }
            else
            {//default
                // Same end state as an empty path above: default radio, no path, upload hint shown
                // and preview off.
                rdbPowerOnDefault.IsChecked = true;
                tbxFilePathPower.Text = "";
                tbxUploadPower.Visibility = Visibility.Visible;
                Button_PowerOnDelete.Visibility = Visibility.Hidden;
                ckbPowerOn_PlaySound.IsEnabled = false;
            }

            //CPU Alarm
            strValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_CPUAlarm");
            // The CPU, DDR, VGA and BOOT rows repeat the Power On pattern with their own value
            // names and controls.
            if (!string.IsNullOrEmpty(strValue))
            {
                if (strValue == "User")
                {
                    rdbCPUAlarm.IsChecked = true;
                }
                else
                {
                    rdbCPUAlarmDefault.IsChecked = true;
                }

                strValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_CPUAlarmFile");
                if (!string.IsNullOrEmpty(strValue))
                {
                    tbxFilePathCPU.Text = strValue;
                    tbxUploadCPU.Visibility = Visibility.Hidden;
                    Button_CPUAlarmDelete.Visibility = Visibility.Visible;
                    ckbCPUAlarm_PlaySound.IsEnabled = true;
                }
                else
                {
                    tbxFilePathCPU.Text = "";
                    tbxUploadCPU.Visibility = Visibility.Visible;
                    Button_CPUAlarmDelete.Visibility = Visibility.Hidden;
                    ckbCPUAlarm_PlaySound.IsEnabled = false;
                }
            }
            else
            {//default
                rdbCPUAlarmDefault.IsChecked = true;
                tbxFilePathCPU.Text = "";
                tbxUploadCPU.Visibility = Visibility.Visible;
                Button_CPUAlarmDelete.Visibility = Visibility.Hidden;
                ckbCPUAlarm_PlaySound.IsEnabled = false;
            }

            //DDR Alarm
            strValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_DDRAlarm");
            if (!string.IsNullOrEmpty(strValue))
            {
                if (strValue == "User")
                {
                    rdbDDRAlarm.IsChecked = true;
                }
                else
                {
                    rdbDDRAlarmDefault.IsChecked = true;
                }

                strValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_DDRAlarmFile");
                if (!string.IsNullOrEmpty(strValue))
                {
                    tbxFilePathDDR.Text = strValue;
                    tbxUploadDDR.Visibility = Visibility.Hidden;
                    Button_DDRAlarmDelete.Visibility = Visibility.Visible;
                    ckbDDRAlarm_PlaySound.IsEnabled = true;
                }
                else
                {
                    tbxFilePathDDR.Text = "";
                    tbxUploadDDR.Visibility = Visibility.Visible;
                    Button_DDRAlarmDelete.Visibility = Visibility.Hidden;
                    ckbDDRAlarm_PlaySound.IsEnabled = false;
                }
            }
            else
            {//default
                rdbDDRAlarmDefault.IsChecked = true;
                tbxFilePathDDR.Text = "";
                tbxUploadDDR.Visibility = Visibility.Visible;
                Button_DDRAlarmDelete.Visibility = Visibility.Hidden;
                ckbDDRAlarm_PlaySound.IsEnabled = false;
            }

            //VGA Alarm
            strValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_VGAAlarm");
            if (!string.IsNullOrEmpty(strValue))
            {
                if (strValue == "User")
                {
                    rdbVGAAlarm.IsChecked = true;
                }
                else
                {
                    rdbVGAAlarmDefault.IsChecked = true;
                }

                strValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_VGAAlarmFile");
                if (!string.IsNullOrEmpty(strValue))
                {
                    tbxFilePathVGA.Text = strValue;
                    tbxUploadVGA.Visibility = Visibility.Hidden;
                    Button_VGAAlarmDelete.Visibility = Visibility.Visible;
                    ckbVGAAlarm_PlaySound.IsEnabled = true;
                }
                else
                {
                    tbxFilePathVGA.Text = "";
                    tbxUploadVGA.Visibility = Visibility.Visible;
                    Button_VGAAlarmDelete.Visibility = Visibility.Hidden;
                    ckbVGAAlarm_PlaySound.IsEnabled = false;
                }
            }
            else
            {//default
                rdbVGAAlarmDefault.IsChecked = true;
                tbxFilePathVGA.Text = "";
                tbxUploadVGA.Visibility = Visibility.Visible;
                Button_VGAAlarmDelete.Visibility = Visibility.Hidden;
                ckbVGAAlarm_PlaySound.IsEnabled = false;
            }

            //BOOT Alarm
            strValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_BOOTAlarm");
            if (!string.IsNullOrEmpty(strValue))
            {
                if (strValue == "User")
                {
                    rdbBOOTAlarm.IsChecked = true;
                }
                else
                {
                    rdbBOOTAlarmDefault.IsChecked = true;
                }

                strValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_BOOTAlarmFile");
                if (!string.IsNullOrEmpty(strValue))
                {
                    tbxFilePathBOOT.Text = strValue;
                    tbxUploadBOOT.Visibility = Visibility.Hidden;
                    Button_BOOTAlarmDelete.Visibility = Visibility.Visible;
                    ckbBOOTAlarm_PlaySound.IsEnabled = true;
                }
                else
                {
                    tbxFilePathBOOT.Text = "";
                    tbxUploadBOOT.Visibility = Visibility.Visible;
                    Button_BOOTAlarmDelete.Visibility = Visibility.Hidden;
                    ckbBOOTAlarm_PlaySound.IsEnabled = false;
                }
            }
            else
            {//default
                rdbBOOTAlarmDefault.IsChecked = true;
                tbxFilePathBOOT.Text = "";
                tbxUploadBOOT.Visibility = Visibility.Visible;
                Button_BOOTAlarmDelete.Visibility = Visibility.Hidden;
                ckbBOOTAlarm_PlaySound.IsEnabled = false;
            }

            // Set last so handlers stay inert during the first load. On later calls it is already
            // true, so radio Checked handlers do run while rows are refilled.
            bInitial = true;
        }

        /// <summary>
        /// Greys the path text of the row whose default radio was checked, using RGB 85, 94, 107.
        /// The path itself is kept, and Save stores it even though the row is saved as "Default".
        /// </summary>
        private void RdbSoundEffectDefault_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            // The row is found by the sender's Name, so each case string must match a radio's name
            // exactly; an unmatched name changes nothing.
            string strName = (sender as RadioButton).Name;
            switch (strName)
            {
                case "rdbPowerOnDefault":
                    tbxFilePathPower.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                    break;
                case "rdbCPUAlarmDefault":
                    tbxFilePathCPU.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                    break;
                case "rdbDDRAlarmDefault":
                    tbxFilePathDDR.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                    break;
                case "rdbVGAAlarmDefault":
                    tbxFilePathVGA.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                    break;
                case "rdbBOOTAlarmDefault":
                    tbxFilePathBOOT.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                    break;
            }
        }

        /// <summary>
        /// Counterpart for the user radios. It gives the row's path text the
        /// MVISION2_Main_NewButton_Foreground brush looked up from resources.
        /// </summary>
        private void RdbSoundEffect_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            string strName = (sender as RadioButton).Name;
            switch (strName)
            {
                case "rdbPowerOn":
                    tbxFilePathPower.Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;
                    break;
                case "rdbCPUAlarm":
                    tbxFilePathCPU.Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;
                    break;
                case "rdbDDRAlarm":
                    tbxFilePathDDR.Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;
                    break;
                case "rdbVGAAlarm":
                    tbxFilePathVGA.Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;
                    break;
                case "rdbBOOTAlarm":
                    tbxFilePathBOOT.Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;
                    break;
            }
        }

        /// <summary>
        /// Clears a row's path, shows the upload hint and disables its play box. No file is
        /// removed: a staged Temp clip from an earlier browse stays and is still promoted by Save.
        /// The empty path makes Save store "Default" and an empty file value for the row.
        /// </summary>
        private void Button_SoundEffectDelete_Click(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            // The button's Name picks the row, as in the radio handlers.
            string strName = (sender as Button).Name;
            switch (strName)
            {
                case "Button_PowerOnDelete":
                    tbxFilePathPower.Text = "";
                    tbxUploadPower.Visibility = Visibility.Visible;
                    ckbPowerOn_PlaySound.IsEnabled = false;
                    break;
                case "Button_CPUAlarmDelete":
                    tbxFilePathCPU.Text = "";
                    tbxUploadCPU.Visibility = Visibility.Visible;
                    ckbCPUAlarm_PlaySound.IsEnabled = false;
                    break;
                case "Button_DDRAlarmDelete":
                    tbxFilePathDDR.Text = "";
                    tbxUploadDDR.Visibility = Visibility.Visible;
                    ckbDDRAlarm_PlaySound.IsEnabled = false;
                    break;
                case "Button_VGAAlarmDelete":
                    tbxFilePathVGA.Text = "";
                    tbxUploadVGA.Visibility = Visibility.Visible;
                    ckbVGAAlarm_PlaySound.IsEnabled = false;
                    break;
                case "Button_BOOTAlarmDelete":
                    tbxFilePathBOOT.Text = "";
                    tbxUploadBOOT.Visibility = Visibility.Visible;
                    ckbBOOTAlarm_PlaySound.IsEnabled = false;
                    break;
            }
        }

        /// <summary>
        /// Lets the user pick an MP3 or WAV for one row, stages a copy in a fixed folder on the
        /// system drive, and encodes it into the row's Temp clip. Any exception from the dialog,
        /// the file copy or the encoder is swallowed, and if it happens before the switch below,
        /// the row's controls stay unchanged.
        /// </summary>
        private void Button_SoundEffectBrowse_Click(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            Button button = sender as Button;
            // Strips the seven-character "Button_" prefix. For example, "Button_CPUAlarmBrowse"
            // becomes "CPUAlarmBrowse", and the next line turns it into
            // BasePath\LCD\PCM\Temp\CPUAlarm.mp3, the same name that preview and Save look for.
            string mp3OutFileName = button.Name.Substring(7);

            mp3OutFileName = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\" + mp3OutFileName.Replace("Browse", "") + ".mp3";
            try
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                // The filter lists only .mp3 and .wav files. The encoder below turns either kind
                // into mp3.
                dlg.DefaultExt = ".mp3";
                dlg.Filter = "Sound Files (*.MP3;*.WAV)|*.MP3;*.WAV";
                // A cancelled dialog leaves files and controls as they were.
                if (dlg.ShowDialog() == true)
                {
                    // The staging path is the system drive root, for example C:\ when the system
                    // directory is on C:, plus a fixed folder and the picked file's name without
                    // its directory.
                    string mp3InFileName = Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Mystic Light\\" + dlg.SafeFileName;
                    // When the picked file already is the staged path, copying it onto itself is
                    // skipped and the encoder reads it in place.
                    if (string.Compare(dlg.FileName, mp3InFileName, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        // Clears any earlier staged file of the same name before the overwriting
                        // copy.
                        File.Delete(mp3InFileName);
                        File.Copy(dlg.FileName, mp3InFileName, true);

                        // Drops this row's previous Temp clip, so if the encode below fails, no
                        // older clip remains under the row's name. A failed delete is ignored.
                        try
                        {
                            if (File.Exists(mp3OutFileName))
                                File.Delete(mp3OutFileName);
                        }
                        catch { }
                    }

                    Process process = new Process();
                    ProcessStartInfo processInfo = new ProcessStartInfo();
                    processInfo.WindowStyle = ProcessWindowStyle.Hidden;

                    //converted to mp3, limited 5s
                    processInfo.FileName = "\"" + MainData.Panel_OLED3.FFmpegPath + "\"";
                    // The -t 5 option keeps only the first five seconds and -vn drops any picture
                    // stream. The output is 44100 Hz mono mp3 at 128 kbit/s, and -y overwrites an
                    // existing Temp clip.
                    processInfo.Arguments = "-t 5 -hide_banner -y -i \"" + mp3InFileName + "\" -vn -ar 44100 -ac 1 -ab 128k -f mp3 \"" + mp3OutFileName + "\"";
                    process.StartInfo = processInfo;
                    process.Start();
                    // Blocks the UI thread until the encoder exits. Its exit code is not read, so
                    // the row below is updated whether or not a clip was written.
                    process.WaitForExit();

                    // The row shows the dialog's full path, not the staged copy, and Save stores
                    // that path in the registry.
                    switch (button.Name)
                    {
                        case "Button_PowerOnBrowse":
                            tbxFilePathPower.Text = dlg.FileName;
                            tbxUploadPower.Visibility = Visibility.Hidden;
                            ckbPowerOn_PlaySound.IsEnabled = true;
                            break;
                        case "Button_CPUAlarmBrowse":
                            tbxFilePathCPU.Text = dlg.FileName;
                            tbxUploadCPU.Visibility = Visibility.Hidden;
                            ckbCPUAlarm_PlaySound.IsEnabled = true;
                            break;
                        case "Button_DDRAlarmBrowse":
                            tbxFilePathDDR.Text = dlg.FileName;
                            tbxUploadDDR.Visibility = Visibility.Hidden;
                            ckbDDRAlarm_PlaySound.IsEnabled = true;
                            break;
                        case "Button_VGAAlarmBrowse":
                            tbxFilePathVGA.Text = dlg.FileName;
                            tbxUploadVGA.Visibility = Visibility.Hidden;
                            ckbVGAAlarm_PlaySound.IsEnabled = true;
                            break;
                        case "Button_BOOTAlarmBrowse":
                            tbxFilePathBOOT.Text = dlg.FileName;
                            tbxUploadBOOT.Visibility = Visibility.Hidden;
                            ckbBOOTAlarm_PlaySound.IsEnabled = true;
                            break;
                    }

                    // The staged copy is only needed as encoder input and is removed once the clip
                    // is written, unless the picked file itself is that copy.
                    if (string.Compare(dlg.FileName, mp3InFileName, StringComparison.OrdinalIgnoreCase) != 0 && File.Exists(mp3InFileName))
                        File.Delete(mp3InFileName);
                }
            }
            catch { }
        }

        /// <summary>
        /// Unchecks the active play box when its clip finishes. It returns early while bCKB_Checked
        /// is set, that is while Ckb_PlaySound_Unchecked is itself stopping the player.
        /// </summary>
        private void player_MediaEnded(object sender, EventArgs e)
        {
            if (!bInitial)
                return;
            if (bCKB_Checked)
                return;
            // Setting IsChecked to false raises the box's Unchecked event, which re-enables the
            // controls disabled during playback.
            ckbPlaySound.IsChecked = false;
        }

        /// <summary>
        /// Starts a preview for the box that was checked. Every browse button and play box is
        /// disabled first and only the sender is re-enabled, so the user can stop this preview but
        /// cannot start another or change a clip while it plays.
        /// </summary>
        private void Ckb_PlaySound_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            Button_PowerOnBrowse.IsEnabled = false;
            Button_CPUAlarmBrowse.IsEnabled = false;
            Button_DDRAlarmBrowse.IsEnabled = false;
            Button_VGAAlarmBrowse.IsEnabled = false;
            Button_BOOTAlarmBrowse.IsEnabled = false;

            ckbPowerOn_PlaySound.IsEnabled = false;
            ckbCPUAlarm_PlaySound.IsEnabled = false;
            ckbDDRAlarm_PlaySound.IsEnabled = false;
            ckbVGAAlarm_PlaySound.IsEnabled = false;
            ckbBOOTAlarm_PlaySound.IsEnabled = false;

            string strSoundEffectMp3Path = "";
            // Stored in the field so player_MediaEnded knows which box to uncheck later.
            ckbPlaySound = sender as CheckBox;
            ckbPlaySound.IsEnabled = true;

            // True means the row shows no path. Both that case and a path with no clip on disk end
            // by unchecking the box below.
            bool bFindFile = false;
            switch (ckbPlaySound.Name)
            {
                case "ckbPowerOn_PlaySound":
                    if (tbxFilePathPower.Text.Equals(string.Empty))
                        bFindFile = true;
                    else
                    {
                        // The staged Temp clip is tried before the saved one, so a browsed but
                        // unsaved clip is what gets previewed. After a Save the Temp file is gone
                        // and PCM\PowerOn.mp3 is played instead.
                        if (File.Exists(MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\PowerOn.mp3"))
                            strSoundEffectMp3Path = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\PowerOn.mp3";
                        else if (File.Exists(MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\PowerOn.mp3"))
                            strSoundEffectMp3Path = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\PowerOn.mp3";
                    }
                    break;
                case "ckbCPUAlarm_PlaySound":
                    if (tbxFilePathCPU.Text.Equals(string.Empty))
                        bFindFile = true;
                    else
                    {
                        if (File.Exists(MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\CPUAlarm.mp3"))
                            strSoundEffectMp3Path = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\CPUAlarm.mp3";
                        else if (File.Exists(MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\CPUAlarm.mp3"))
                            strSoundEffectMp3Path = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\CPUAlarm.mp3";
                    }
                    break;
                case "ckbDDRAlarm_PlaySound":
                    if (tbxFilePathDDR.Text.Equals(string.Empty))
                        bFindFile = true;
                    else
                    {
                        if (File.Exists(MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\DDRAlarm.mp3"))
                            strSoundEffectMp3Path = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\DDRAlarm.mp3";
                        else if (File.Exists(MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\DDRAlarm.mp3"))
                            strSoundEffectMp3Path = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\DDRAlarm.mp3";
                    }
                    break;
                case "ckbVGAAlarm_PlaySound":
                    if (tbxFilePathVGA.Text.Equals(string.Empty))
                        bFindFile = true;
                    else
                    {
                        if (File.Exists(MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\VGAAlarm.mp3"))
                            strSoundEffectMp3Path = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\VGAAlarm.mp3";
                        else if (File.Exists(MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\VGAAlarm.mp3"))
                            strSoundEffectMp3Path = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\VGAAlarm.mp3";
                    }
                    break;
                case "ckbBOOTAlarm_PlaySound":
                    if (tbxFilePathBOOT.Text.Equals(string.Empty))
                        bFindFile = true;
                    else
                    {
                        if (File.Exists(MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\BOOTAlarm.mp3"))
                            strSoundEffectMp3Path = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\BOOTAlarm.mp3";
                        else if (File.Exists(MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\BOOTAlarm.mp3"))
                            strSoundEffectMp3Path = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\BOOTAlarm.mp3";
                    }
                    break;
            }

            // Close releases whatever clip was open before the new one is opened and played.
            if (strSoundEffectMp3Path != "" && bFindFile.Equals(false))
            {
                player.Close();
                player.Open(new Uri(strSoundEffectMp3Path));
                player.Play();
            }
            else
            {
                // Unchecking here raises Unchecked, which restores the buttons and boxes disabled
                // above.
                ckbPlaySound.IsChecked = false;
            }
        }

        /// <summary>
        /// Re-enables all browse buttons and play boxes, then stops playback.
        /// </summary>
        private void Ckb_PlaySound_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            Button_PowerOnBrowse.IsEnabled = true;
            Button_CPUAlarmBrowse.IsEnabled = true;
            Button_DDRAlarmBrowse.IsEnabled = true;
            Button_VGAAlarmBrowse.IsEnabled = true;
            Button_BOOTAlarmBrowse.IsEnabled = true;

            ckbPowerOn_PlaySound.IsEnabled = true;
            ckbCPUAlarm_PlaySound.IsEnabled = true;
            ckbDDRAlarm_PlaySound.IsEnabled = true;
            ckbVGAAlarm_PlaySound.IsEnabled = true;
            ckbBOOTAlarm_PlaySound.IsEnabled = true;

            //Some times to call player_MediaEnded function in unchecked
            bCKB_Checked = true;
            // Stop can raise MediaEnded. With the flag set, that handler returns without touching
            // the box that is already being unchecked.
            player.Stop();
            bCKB_Checked = false;
        }

        /// <summary>
        /// Persists all five rows, promotes staged clips and uploads. Registry writes and
        /// conversions run on the UI thread in row order. Only the upload runs on a background
        /// task, and the mask and spinner shown here are removed through the dispatcher once that
        /// task ends.
        /// </summary>
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            // Mask and spinner go up before the synchronous work below.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();

            // Gets one flag per row in Power On, CPU, DDR, VGA, BOOT order, separated by
            // semicolons: 1 for a user clip, 0 for default.
            string uploadList = "";

            string strWorkingDir;
            string strWorkingDir2;
            string strWorkingDir3;

            //Power On
            if (rdbPowerOn.IsChecked == true && tbxFilePathPower.Text != "")
            {
                // A row counts as user only when its user radio is checked and a path is shown. A
                // checked user radio with an empty path is saved as "Default".
                MainData.SetRegKey("LCD", "AlarmSetting_PowerOn", "User", Microsoft.Win32.RegistryValueKind.String);
                uploadList += "1;";
            }
            else
            {
                MainData.SetRegKey("LCD", "AlarmSetting_PowerOn", "Default", Microsoft.Win32.RegistryValueKind.String);
                uploadList += "0;";
            }
            // The path is stored whatever the mode, so a row saved as default keeps its path for
            // the next initialData.
            MainData.SetRegKey("LCD", "AlarmSetting_PowerOnFile", tbxFilePathPower.Text, Microsoft.Win32.RegistryValueKind.String);

            try
            {
                // These are the staged clip from Browse, the saved mp3 that preview falls back to,
                // and the raw PCM file produced below.
                strWorkingDir = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\PowerOn.mp3";
                strWorkingDir2 = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\PowerOn.mp3";
                strWorkingDir3 = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\PowerOn.pcm";
                // Only a row browsed since the last Save or Cancel has a Temp clip. The other rows
                // keep their existing mp3 and pcm untouched.
                if (File.Exists(strWorkingDir))
                {
                    // Copy runs before delete, so if the copy throws, the staged clip is kept and
                    // the conversion is skipped by the catch.
                    File.Copy(strWorkingDir, strWorkingDir2, true);
                    File.Delete(strWorkingDir);

                    //converted to pcm
                    Process process = new Process();
                    ProcessStartInfo processInfo = new ProcessStartInfo();
                    processInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    processInfo.FileName = "\"" + MainData.Panel_OLED3.FFmpegPath + "\"";
                    // Produces raw signed 16-bit little-endian samples at 8000 Hz mono with no
                    // header, while -vn and -sn drop picture and subtitle streams. A five-second
                    // clip comes to 5 × 8000 × 2 = 80000 bytes.
                    processInfo.Arguments = "-hide_banner -y -i \"" + strWorkingDir2 + "\" -vn -sn -c:a pcm_s16le -ar 8000 -ac 1 -f s16le \"" + strWorkingDir3 + "\"";

                    process.StartInfo = processInfo;
                    process.Start();
                    process.WaitForExit();
                }
            }
            catch { }

            //CPU Alarm
            if (rdbCPUAlarm.IsChecked == true && tbxFilePathCPU.Text != "")
            {
                // The CPU, DDR and VGA rows repeat the Power On steps with their own value names
                // and file names.
                MainData.SetRegKey("LCD", "AlarmSetting_CPUAlarm", "User", Microsoft.Win32.RegistryValueKind.String);
                uploadList += "1;";
            }
            else
            {
                MainData.SetRegKey("LCD", "AlarmSetting_CPUAlarm", "Default", Microsoft.Win32.RegistryValueKind.String);
                uploadList += "0;";
            }
            MainData.SetRegKey("LCD", "AlarmSetting_CPUAlarmFile", tbxFilePathCPU.Text, Microsoft.Win32.RegistryValueKind.String);

            try
            {
                strWorkingDir = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\CPUAlarm.mp3";
                strWorkingDir2 = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\CPUAlarm.mp3";
                strWorkingDir3 = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\CPUAlarm.pcm";
                if (File.Exists(strWorkingDir))
                {
                    File.Copy(strWorkingDir, strWorkingDir2, true);
                    File.Delete(strWorkingDir);

                    //converted to pcm
                    Process process = new Process();
                    ProcessStartInfo processInfo = new ProcessStartInfo();
                    processInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    processInfo.FileName = "\"" + MainData.Panel_OLED3.FFmpegPath + "\"";
                    processInfo.Arguments = "-hide_banner -y -i \"" + strWorkingDir2 + "\" -vn -sn -c:a pcm_s16le -ar 8000 -ac 1 -f s16le \"" + strWorkingDir3 + "\"";
                    process.StartInfo = processInfo;
                    process.Start();
                    process.WaitForExit();
                }
            }
            catch { }

            //DDR Alarm
            if (rdbDDRAlarm.IsChecked == true && tbxFilePathDDR.Text != "")
            {
                MainData.SetRegKey("LCD", "AlarmSetting_DDRAlarm", "User", Microsoft.Win32.RegistryValueKind.String);
                uploadList += "1;";
            }
            else
            {
                MainData.SetRegKey("LCD", "AlarmSetting_DDRAlarm", "Default", Microsoft.Win32.RegistryValueKind.String);
                uploadList += "0;";
            }
            MainData.SetRegKey("LCD", "AlarmSetting_DDRAlarmFile", tbxFilePathDDR.Text, Microsoft.Win32.RegistryValueKind.String);

            try
            {
                strWorkingDir = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\DDRAlarm.mp3";
                strWorkingDir2 = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\DDRAlarm.mp3";
                strWorkingDir3 = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\DDRAlarm.pcm";
                if (File.Exists(strWorkingDir))
                {
                    File.Copy(strWorkingDir, strWorkingDir2, true);
                    File.Delete(strWorkingDir);

                    //converted to pcm
                    Process process = new Process();
                    ProcessStartInfo processInfo = new ProcessStartInfo();
                    processInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    processInfo.FileName = "\"" + MainData.Panel_OLED3.FFmpegPath + "\"";
                    processInfo.Arguments = "-hide_banner -y -i \"" + strWorkingDir2 + "\" -vn -sn -c:a pcm_s16le -ar 8000 -ac 1 -f s16le \"" + strWorkingDir3 + "\"";
                    process.StartInfo = processInfo;
                    process.Start();
                    process.WaitForExit();
                }
            }
            catch { }

            //VGA Alarm
            if (rdbVGAAlarm.IsChecked == true && tbxFilePathVGA.Text != "")
            {
                MainData.SetRegKey("LCD", "AlarmSetting_VGAAlarm", "User", Microsoft.Win32.RegistryValueKind.String);
                uploadList += "1;";
            }
            else
            {
                MainData.SetRegKey("LCD", "AlarmSetting_VGAAlarm", "Default", Microsoft.Win32.RegistryValueKind.String);
                uploadList += "0;";
            }
            MainData.SetRegKey("LCD", "AlarmSetting_VGAAlarmFile", tbxFilePathVGA.Text, Microsoft.Win32.RegistryValueKind.String);

            try
            {
                strWorkingDir = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\VGAAlarm.mp3";
                strWorkingDir2 = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\VGAAlarm.mp3";
                strWorkingDir3 = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\VGAAlarm.pcm";
                if (File.Exists(strWorkingDir))
                {
                    File.Copy(strWorkingDir, strWorkingDir2, true);
                    File.Delete(strWorkingDir);

                    //converted to pcm
                    Process process = new Process();
                    ProcessStartInfo processInfo = new ProcessStartInfo();
                    processInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    processInfo.FileName = "\"" + MainData.Panel_OLED3.FFmpegPath + "\"";
                    processInfo.Arguments = "-hide_banner -y -i \"" + strWorkingDir2 + "\" -vn -sn -c:a pcm_s16le -ar 8000 -ac 1 -f s16le \"" + strWorkingDir3 + "\"";
                    process.StartInfo = processInfo;
                    process.Start();
                    process.WaitForExit();
                }
            }
            catch { }

            //BOOT Alarm
            if (rdbBOOTAlarm.IsChecked == true && tbxFilePathBOOT.Text != "")
            {
                MainData.SetRegKey("LCD", "AlarmSetting_BOOTAlarm", "User", Microsoft.Win32.RegistryValueKind.String);
                // The last flag has no trailing semicolon, so the list is always nine characters.
                // For example, it is "1;0;0;1;0" when only Power On and VGA use user clips.
                uploadList += "1";
            }
            else
            {
                MainData.SetRegKey("LCD", "AlarmSetting_BOOTAlarm", "Default", Microsoft.Win32.RegistryValueKind.String);
                uploadList += "0";
            }
            MainData.SetRegKey("LCD", "AlarmSetting_BOOTAlarmFile", tbxFilePathBOOT.Text, Microsoft.Win32.RegistryValueKind.String);

            try
            {
                strWorkingDir = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\BOOTAlarm.mp3";
                strWorkingDir2 = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\BOOTAlarm.mp3";
                strWorkingDir3 = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\BOOTAlarm.pcm";
                if (File.Exists(strWorkingDir))
                {
                    File.Copy(strWorkingDir, strWorkingDir2, true);
                    File.Delete(strWorkingDir);

                    //converted to pcm
                    Process process = new Process();
                    ProcessStartInfo processInfo = new ProcessStartInfo();
                    processInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    processInfo.FileName = "\"" + MainData.Panel_OLED3.FFmpegPath + "\"";
                    processInfo.Arguments = "-hide_banner -y -i \"" + strWorkingDir2 + "\" -vn -sn -c:a pcm_s16le -ar 8000 -ac 1 -f s16le \"" + strWorkingDir3 + "\"";
                    process.StartInfo = processInfo;
                    process.Start();
                    process.WaitForExit();
                }
            }
            catch { }

            // The upload runs off the UI thread. The control updates afterwards go back through
            // the dispatcher, since the task's thread cannot touch WPF controls directly.
            Task.Factory.StartNew(() =>
            {
                if (uploadList.Length >= 9)
                    MainData.SUploadCPM(uploadList);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                   {
                       story.Stop();
                       Canvas_Loading.Visibility = Visibility.Collapsed;
                       // Collapsing the panel's editor grid closes this editor. The mask over the
                       // main UI is hidden last.
                       MainData.Panel_OLED3.gridEditPCM.Visibility = Visibility.Collapsed;
                       DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                   }));
            });
        }

        /// <summary>
        /// Discards unsaved browses by deleting every Temp clip, then hides the editor grid.
        /// Registry values and the saved mp3 and pcm files are left alone, and the text boxes keep
        /// what they show until initialData runs again.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            string mp3OutFileName = "";
            //Remove Temp files
            mp3OutFileName = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\PowerOn.mp3";
            // Each delete has its own try, so one locked file does not stop the remaining Temp
            // clips from being removed.
            try
            {
                if (File.Exists(mp3OutFileName))
                    File.Delete(mp3OutFileName);
            }
            catch { }

            mp3OutFileName = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\CPUAlarm.mp3";
            try
            {
                if (File.Exists(mp3OutFileName))
                    File.Delete(mp3OutFileName);
            }
            catch { }

            mp3OutFileName = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\DDRAlarm.mp3";
            try
            {
                if (File.Exists(mp3OutFileName))
                    File.Delete(mp3OutFileName);
            }
            catch { }

            mp3OutFileName = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\VGAAlarm.mp3";
            try
            {
                if (File.Exists(mp3OutFileName))
                    File.Delete(mp3OutFileName);
            }
            catch { }

            mp3OutFileName = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\BOOTAlarm.mp3";
            try
            {
                if (File.Exists(mp3OutFileName))
                    File.Delete(mp3OutFileName);
            }
            catch { }

            MainData.Panel_OLED3.gridEditPCM.Visibility = Visibility.Collapsed;
        }
    }
}
