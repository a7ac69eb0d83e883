/*
 * Edits five sound slots (PowerOn, CPUAlarm, DDRAlarm, VGAAlarm, BOOTAlarm) whose files live under
 * BasePath\LCD\PCM. initialData loads each slot's mode and picked path from the registry; browsing
 * converts a chosen MP3 or WAV into a five-second MP3 in the Temp folder; and the play boxes
 * preview that Temp file or the last saved one. Save writes each slot's mode and path back to the
 * registry, moves Temp files into the PCM folder and turns them into raw 8 kHz 16-bit PCM with
 * FFmpeg. It then passes a flag string to MainData.SUploadCPM on a background task, while Cancel
 * deletes the Temp files instead. Every handler ignores events until initialData has run, and the
 * shared handlers tell slots apart by the x:Name of the sending control, so they depend on the
 * XAML names.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Threading;
using Microsoft.Win32;

namespace UC_Mystic_Light
{
    public partial class UC_Panel_AlarmEditor : UserControl
    {
        /// <summary>
        /// Single player shared by all five preview boxes; Ckb_PlaySound_Checked reopens it for
        /// each preview and Button_Save_Click closes it before the Temp files are moved.
        /// </summary>
        private MediaPlayer player = new MediaPlayer();
        /// <summary>
        /// Spinner storyboard, built once in the constructor, started at the beginning of a save
        /// and stopped by the save's background task.
        /// </summary>
        private Storyboard story = new Storyboard();
        /// <summary>
        /// The play box whose preview is running, set in Ckb_PlaySound_Checked and unchecked by
        /// player_MediaEnded; it is null until a box is first checked.
        /// </summary>
        private CheckBox ckbPlaySound;

        /// <summary>
        /// Stays false until initialData finishes, so every handler returns at once while the
        /// loading code sets radio buttons, texts and enabled states, and the Checked handlers
        /// don't recolor paths during that load.
        /// </summary>
        private bool bInitial = false;
        /// <summary>
        /// Guard read by player_MediaEnded; it is true only while Ckb_PlaySound_Unchecked is
        /// stopping the player.
        /// </summary>
        private bool bCKB_Checked = false;

        public UC_Panel_AlarmEditor()
        {
            InitializeComponent();
            // Hooked once here; the handler unchecks the active play box when a preview reaches
            // its end, which restores the other controls through Ckb_PlaySound_Unchecked.
            player.MediaEnded += player_MediaEnded;

            // 3600 degrees over 20 seconds is ten full turns, one every two seconds, so the
            // loading icon spins at a steady rate while story runs during a save.
            DoubleAnimation animation0 = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            RotateTransform rotate = new RotateTransform();
            // A RotateTransform has to be assigned here because the storyboard's
            // RenderTransform.Angle path only resolves on a rotate transform.
            LCD_Loading.RenderTransform = rotate;
            Storyboard.SetTarget(animation0, LCD_Loading);
            Storyboard.SetTargetProperty(animation0, new PropertyPath("RenderTransform.Angle"));
            // Repeat the animation forever.
            animation0.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(animation0);
        }

        /// <summary>
        /// Loads all five slots with the same pattern and must be called before the panel reacts to
        /// anything, since it sets bInitial last. A non-empty mode value selects the custom or the
        /// default radio button; the file value is read only when a mode value exists. A non-empty
        /// path is shown, hides the upload hint, shows the delete button and enables the play box;
        /// an empty one clears the text and reverses those three.
        /// </summary>
        public void initialData()
        {
            string regValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_PowerOn");
            if (!string.IsNullOrEmpty(regValue))
            {
                // The comparison is exact and case-sensitive, so "user", "Default" or any other
                // non-empty text all select the default radio button.
                if (regValue == "User")
                    rdbPowerOn.IsChecked = true;
                else
                    rdbPowerOnDefault.IsChecked = true;

                regValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_PowerOnFile");
                if (!string.IsNullOrEmpty(regValue))
                {
                    // The stored path is the user's original file, shown for reference; previews
                    // and Save work on the converted files under LCD\PCM instead.
                    tbxFilePathPower.Text = regValue;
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
            {
                // No stored mode: the slot starts as Default with no file, even if a file value is
                // present in the registry.
                rdbPowerOnDefault.IsChecked = true;
                tbxFilePathPower.Text = "";
                tbxUploadPower.Visibility = Visibility.Visible;
                Button_PowerOnDelete.Visibility = Visibility.Hidden;
                ckbPowerOn_PlaySound.IsEnabled = false;
            }

            regValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_CPUAlarm");
            if (!string.IsNullOrEmpty(regValue))
            {
                if (regValue == "User")
                    rdbCPUAlarm.IsChecked = true;
                else
                    rdbCPUAlarmDefault.IsChecked = true;

                regValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_CPUAlarmFile");
                if (!string.IsNullOrEmpty(regValue))
                {
                    tbxFilePathCPU.Text = regValue;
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
            {
                rdbCPUAlarmDefault.IsChecked = true;
                tbxFilePathCPU.Text = "";
                tbxUploadCPU.Visibility = Visibility.Visible;
                Button_CPUAlarmDelete.Visibility = Visibility.Hidden;
                ckbCPUAlarm_PlaySound.IsEnabled = false;
            }

            regValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_DDRAlarm");
            if (!string.IsNullOrEmpty(regValue))
            {
                if (regValue == "User")
                    rdbDDRAlarm.IsChecked = true;
                else
                    rdbDDRAlarmDefault.IsChecked = true;

                regValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_DDRAlarmFile");
                if (!string.IsNullOrEmpty(regValue))
                {
                    tbxFilePathDDR.Text = regValue;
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
            {
                rdbDDRAlarmDefault.IsChecked = true;
                tbxFilePathDDR.Text = "";
                tbxUploadDDR.Visibility = Visibility.Visible;
                Button_DDRAlarmDelete.Visibility = Visibility.Hidden;
                ckbDDRAlarm_PlaySound.IsEnabled = false;
            }

            regValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_VGAAlarm");
            if (!string.IsNullOrEmpty(regValue))
            {
                if (regValue == "User")
                    rdbVGAAlarm.IsChecked = true;
                else
                    rdbVGAAlarmDefault.IsChecked = true;

                regValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_VGAAlarmFile");
                if (!string.IsNullOrEmpty(regValue))
                {
                    tbxFilePathVGA.Text = regValue;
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
            {
                rdbVGAAlarmDefault.IsChecked = true;
                tbxFilePathVGA.Text = "";
                tbxUploadVGA.Visibility = Visibility.Visible;
                Button_VGAAlarmDelete.Visibility = Visibility.Hidden;
                ckbVGAAlarm_PlaySound.IsEnabled = false;
            }

            regValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_BOOTAlarm");
            if (!string.IsNullOrEmpty(regValue))
            {
                if (regValue == "User")
                    rdbBOOTAlarm.IsChecked = true;
                else
                    rdbBOOTAlarmDefault.IsChecked = true;

                regValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_BOOTAlarmFile");
                if (!string.IsNullOrEmpty(regValue))
                {
                    tbxFilePathBOOT.Text = regValue;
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
            {
                rdbBOOTAlarmDefault.IsChecked = true;
                tbxFilePathBOOT.Text = "";
                tbxUploadBOOT.Visibility = Visibility.Visible;
                Button_BOOTAlarmDelete.Visibility = Visibility.Hidden;
                ckbBOOTAlarm_PlaySound.IsEnabled = false;
            }


            // Set after every control has its loaded state; a second call to initialData keeps it
            // true, so changes made by that reload do reach the Checked handlers.
            bInitial = true;
        }

        /// <summary>
        /// Shared Checked handler for the five default radio buttons; it grays the matching path
        /// text with RGB 85,94,107. The sender has to be a RadioButton or the cast yields null and
        /// the Name access throws, and a name not listed falls through and changes nothing.
        /// </summary>
        private void RdbSoundEffectDefault_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            switch ((sender as RadioButton).Name)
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
        /// Counterpart for the custom radio buttons that restores the path text to the theme brush;
        /// TryFindResource returns null for a missing key and the as cast yields null for a brush
        /// of another type, and either way Foreground becomes null.
        /// </summary>
        private void RdbSoundEffect_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            switch ((sender as RadioButton).Name)
            {
                case "rdbPowerOn":
                    tbxFilePathPower.Foreground = TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    break;
                case "rdbCPUAlarm":
                    tbxFilePathCPU.Foreground = TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    break;
                case "rdbDDRAlarm":
                    tbxFilePathDDR.Foreground = TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    break;
                case "rdbVGAAlarm":
                    tbxFilePathVGA.Foreground = TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    break;
                case "rdbBOOTAlarm":
                    tbxFilePathBOOT.Foreground = TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    break;
            }
        }

        /// <summary>
        /// Clears a slot's path, shows the upload hint again and disables its play box, so there is
        /// nothing to preview. Only controls change here; no file under LCD\PCM is touched, and
        /// Save then stores Default for the slot because its path is empty.
        /// </summary>
        private void Button_SoundEffectDelete_Click(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            switch ((sender as Button).Name)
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
        /// Lets the user pick an MP3 or WAV for one slot, copies it to a fixed folder on the system
        /// drive and converts it into the slot's Temp MP3, which previews play and Save later
        /// promotes. The UI thread is blocked while FFmpeg runs, and an exception from the dialog,
        /// a copy, a delete or starting FFmpeg is swallowed; when it happens before the switch, the
        /// slot's controls stay as they were.
        /// </summary>
        private void Button_SoundEffectBrowse_Click(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            string destFile = "";
            Button button = sender as Button;
            // Strips the seven-character "Button_" prefix: "Button_CPUAlarmBrowse" becomes
            // "CPUAlarmBrowse", then "CPUAlarm" once "Browse" is removed, giving
            // BasePath\LCD\PCM\Temp\CPUAlarm.mp3, the name the preview and Save code look for.
            destFile = button.Name.Substring(7);
            destFile = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\" + destFile.Replace("Browse", "") + ".mp3";
            try
            {
                var screenshotSFD = new OpenFileDialog
                {
                    DefaultExt = ".mp3",
                    Filter = "Sound Files (*.MP3;*.WAV)|*.MP3;*.WAV"
                };

                // The dialog returns false or null when cancelled, and nothing is changed then.
                if (screenshotSFD.ShowDialog() != true)
                    return;

                // GetPathRoot of the system directory gives the drive root such as C:\, so the
                // copy lands in a fixed folder on that drive under the picked file's bare name.
                string tempPath = System.IO.Path.GetPathRoot(Environment.SystemDirectory)
                    + @"MSI\MSI Center\Mystic Light\"
                    + screenshotSFD.SafeFileName;

                // Skipped when the user picked the copy location itself, since deleting it first
                // would remove the source and copying a file onto itself fails.
                if (string.Compare(screenshotSFD.FileName, tempPath, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    File.Delete(tempPath);

                    File.Copy(screenshotSFD.FileName, tempPath, true);
                    // Removes the slot's older Temp MP3; a failure here is ignored, and FFmpeg's
                    // -y option overwrites the file in any case.
                    try
                    {
                        if (File.Exists(destFile))
                            File.Delete(destFile);
                    }
                    catch
                    { }
                }

                Process pFFmpeg = new Process();
                // -t 5 placed before -i limits the input read to five seconds, -y overwrites
                // destFile, -vn drops any video or cover-art stream, and the audio is re-encoded
                // as 44.1 kHz mono 128 kbit/s MP3; both paths are quoted so spaces survive.
                ProcessStartInfo pInfo = new ProcessStartInfo
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    FileName = "\"" + MainData.Panel_OLED3.FFmpegPath + "\"",
                    Arguments = "-t 5 -hide_banner -y -i \"" + tempPath + "\" -vn -ar 44100 -ac 1 -ab 128k -f mp3 \"" + destFile + "\""
                };

                pFFmpeg.StartInfo = pInfo;
                pFFmpeg.Start();
                // Waiting here means destFile is finished before the slot is shown as filled and
                // before the temp copy is deleted below.
                pFFmpeg.WaitForExit();

                // The text box gets the user's original path rather than the converted file, and
                // that text is what Save stores in the registry.
                switch (button.Name)
                {
                    case "Button_PowerOnBrowse":
                        tbxFilePathPower.Text = screenshotSFD.FileName;
                        tbxUploadPower.Visibility = Visibility.Hidden;
                        ckbPowerOn_PlaySound.IsEnabled = true;
                        break;
                    case "Button_CPUAlarmBrowse":
                        tbxFilePathCPU.Text = screenshotSFD.FileName;
                        tbxUploadCPU.Visibility = Visibility.Hidden;
                        ckbCPUAlarm_PlaySound.IsEnabled = true;
                        break;
                    case "Button_DDRAlarmBrowse":
                        tbxFilePathDDR.Text = screenshotSFD.FileName;
                        tbxUploadDDR.Visibility = Visibility.Hidden;
                        ckbDDRAlarm_PlaySound.IsEnabled = true;
                        break;
                    case "Button_VGAAlarmBrowse":
                        tbxFilePathVGA.Text = screenshotSFD.FileName;
                        tbxUploadVGA.Visibility = Visibility.Hidden;
                        ckbVGAAlarm_PlaySound.IsEnabled = true;
                        break;
                    case "Button_BOOTAlarmBrowse":
                        tbxFilePathBOOT.Text = screenshotSFD.FileName;
                        tbxUploadBOOT.Visibility = Visibility.Hidden;
                        ckbBOOTAlarm_PlaySound.IsEnabled = true;
                        break;
                }

                // Removes the copied source once the conversion has read it, unless the picked
                // file itself is at the copy location.
                if (string.Compare(screenshotSFD.FileName, tempPath, StringComparison.OrdinalIgnoreCase) != 0 && File.Exists(tempPath))
                    File.Delete(tempPath);
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Runs when a preview finishes playing; unchecking ckbPlaySound raises
        /// Ckb_PlaySound_Unchecked, which re-enables the browse buttons and play boxes.
        /// </summary>
        private void player_MediaEnded(object sender, EventArgs e)
        {
            if (!bInitial)
                return;

            if (bCKB_Checked)
                return;

            ckbPlaySound.IsChecked = false;
        }

        /// <summary>
        /// Starts a preview for one slot and locks the panel while it plays: every browse button
        /// and play box is disabled, then the sender is re-enabled so it alone can be unchecked to
        /// stop playback. The slot's Temp MP3, a file browsed but not yet saved, is preferred over
        /// the saved MP3; after browsing a new CPU sound, Temp\CPUAlarm.mp3 plays even though an
        /// older CPUAlarm.mp3 exists.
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

            // Recorded so player_MediaEnded knows which box to uncheck.
            ckbPlaySound = sender as CheckBox;
            ckbPlaySound.IsEnabled = true;

            string filePath = "";
            string tempFilePath = "";
            switch (ckbPlaySound.Name)
            {
                case "ckbPowerOn_PlaySound":
                    tempFilePath = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\PowerOn.mp3";
                    if (File.Exists(tempFilePath))
                        filePath = tempFilePath;
                    else
                    {
                        // Saved copy written by Button_Save_Click when a Temp file was promoted.
                        tempFilePath = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\PowerOn.mp3";
                        if (File.Exists(tempFilePath))
                            filePath = tempFilePath;
                    }
                    break;
                case "ckbCPUAlarm_PlaySound":
                    tempFilePath = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\CPUAlarm.mp3";
                    if (File.Exists(tempFilePath))
                        filePath = tempFilePath;
                    else
                    {
                        tempFilePath = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\CPUAlarm.mp3";
                        if (File.Exists(tempFilePath))
                            filePath = tempFilePath;
                    }
                    break;
                case "ckbDDRAlarm_PlaySound":
                    tempFilePath = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\DDRAlarm.mp3";
                    if (File.Exists(tempFilePath))
                        filePath = tempFilePath;
                    else
                    {
                        tempFilePath = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\DDRAlarm.mp3";
                        if (File.Exists(tempFilePath))
                            filePath = tempFilePath;
                    }
                    break;
                case "ckbVGAAlarm_PlaySound":
                    tempFilePath = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\VGAAlarm.mp3";
                    if (File.Exists(tempFilePath))
                        filePath = tempFilePath;
                    else
                    {
                        tempFilePath = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\VGAAlarm.mp3";
                        if (File.Exists(tempFilePath))
                            filePath = tempFilePath;
                    }
                    break;
                case "ckbBOOTAlarm_PlaySound":
                    tempFilePath = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\BOOTAlarm.mp3";
                    if (File.Exists(tempFilePath))
                        filePath = tempFilePath;
                    else
                    {
                        tempFilePath = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\BOOTAlarm.mp3";
                        if (File.Exists(tempFilePath))
                            filePath = tempFilePath;
                    }
                    break;
            }

            // If neither file exists nothing plays and MediaEnded never fires, so the panel stays
            // locked until the user unchecks the box.
            if (filePath != "")
            {
                // Close releases the previous media before the new file is opened on the same
                // player.
                player.Close();
                player.Open(new Uri(filePath));
                player.Play();
            }
        }

        /// <summary>
        /// Ends a preview, whether the user unchecked the box or player_MediaEnded did, by
        /// re-enabling every browse button and play box and stopping playback.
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

            // The flag brackets Stop so that an end event raised during it returns early instead
            // of unchecking the box again.
            bCKB_Checked = true;
            player.Stop();
            bCKB_Checked = false;
        }

        /// <summary>
        /// Commits the slots in the order PowerOn, CPUAlarm, DDRAlarm, VGAAlarm, BOOTAlarm. Each
        /// slot's mode is stored as "User" only when its custom radio button is checked and a path
        /// is shown, otherwise "Default", and the path is stored either way; a Temp MP3 left by
        /// browsing is then copied over the saved MP3, deleted and converted to raw PCM. The upload
        /// and the closing of the editor run afterwards on a background task.
        /// </summary>
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            // The mask and spinner are shown before the conversions, which run synchronously on
            // the UI thread.
            // Releases any file the preview player still holds, so the Temp files can be moved.
            player.Close();
            // Covers the main window so nothing else can be clicked until the background task
            // sends the matching hide command.
            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();

            // Collects one flag per slot, "1" for User and "0" for Default, separated by
            // semicolons in slot order, so the finished string is nine characters such as
            // "1;0;0;1;0".
            string sUploadFile = "";

            string sourceFile = "", destFile = "", pcmFile = "";
            // A checked custom radio button with an empty path still counts as Default, so
            // initialData selects the default radio button next time.
            if (rdbPowerOn.IsChecked == true && tbxFilePathPower.Text != "")
            {
                MainData.SetRegKey("LCD", "AlarmSetting_PowerOn", "User", RegistryValueKind.String);
                sUploadFile += "1;";
            }
            else
            {
                MainData.SetRegKey("LCD", "AlarmSetting_PowerOn", "Default", RegistryValueKind.String);
                sUploadFile += "0;";
            }
            MainData.SetRegKey("LCD", "AlarmSetting_PowerOnFile", tbxFilePathPower.Text, RegistryValueKind.String);

            // A failure in this slot's file steps is swallowed, so the later slots and the upload
            // still run.
            try
            {
                sourceFile = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\PowerOn.mp3";
                destFile = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\PowerOn.mp3";
                pcmFile = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\PowerOn.pcm";

                // Only slots browsed since the last save or cancel have a Temp file; the other
                // slots keep their existing MP3 and PCM files.
                if (File.Exists(sourceFile))
                {
                    // The overwrite replaces the saved MP3, and once the Temp file is deleted,
                    // previews fall back to this saved copy.
                    File.Copy(sourceFile, destFile, true);
                    File.Delete(sourceFile);

                    Process pFFmpeg = new Process();
                    // Produces headerless PCM, signed 16-bit little-endian samples at 8000 Hz in
                    // one channel, with video and subtitle streams dropped and the old .pcm
                    // overwritten; a five-second clip comes to 8000 × 2 bytes × 5 = 80,000 bytes.
                    ProcessStartInfo pInfo = new ProcessStartInfo
                    {
                        WindowStyle = ProcessWindowStyle.Hidden,
                        FileName = "\"" + MainData.Panel_OLED3.FFmpegPath + "\"",
                        Arguments = "-hide_banner -y -i " + "\"" + destFile + "\"" + " -vn -sn -c:a pcm_s16le -ar 8000 -ac 1 -f s16le " + "\"" + pcmFile + "\""
                    };

                    pFFmpeg.StartInfo = pInfo;
                    pFFmpeg.Start();
                    pFFmpeg.WaitForExit();
                }
            }
            catch
            { }

            if (rdbCPUAlarm.IsChecked == true && tbxFilePathCPU.Text != "")
            {
                MainData.SetRegKey("LCD", "AlarmSetting_CPUAlarm", "User", RegistryValueKind.String);
                sUploadFile += "1;";
            }
            else
            {
                MainData.SetRegKey("LCD", "AlarmSetting_CPUAlarm", "Default", RegistryValueKind.String);
                sUploadFile += "0;";
            }
            MainData.SetRegKey("LCD", "AlarmSetting_CPUAlarmFile", tbxFilePathCPU.Text, RegistryValueKind.String);

            try
            {
                sourceFile = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\CPUAlarm.mp3";
                destFile = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\CPUAlarm.mp3";
                pcmFile = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\CPUAlarm.pcm";

                if (File.Exists(sourceFile))
                {
                    File.Copy(sourceFile, destFile, true);
                    File.Delete(sourceFile);

                    Process pFFmpeg = new Process();
                    ProcessStartInfo pInfo = new ProcessStartInfo
                    {
                        WindowStyle = ProcessWindowStyle.Hidden,
                        FileName = "\"" + MainData.Panel_OLED3.FFmpegPath + "\"",
                        Arguments = "-hide_banner -y -i " + "\"" + destFile + "\"" + " -vn -sn -c:a pcm_s16le -ar 8000 -ac 1 -f s16le " + "\"" + pcmFile + "\""
                    };

                    pFFmpeg.StartInfo = pInfo;
                    pFFmpeg.Start();
                    pFFmpeg.WaitForExit();
                }
            }
            catch
            { }

            if (rdbDDRAlarm.IsChecked == true && tbxFilePathDDR.Text != "")
            {
                MainData.SetRegKey("LCD", "AlarmSetting_DDRAlarm", "User", RegistryValueKind.String);
                sUploadFile += "1;";
            }
            else
            {
                MainData.SetRegKey("LCD", "AlarmSetting_DDRAlarm", "Default", RegistryValueKind.String);
                sUploadFile += "0;";
            }
            MainData.SetRegKey("LCD", "AlarmSetting_DDRAlarmFile", tbxFilePathDDR.Text, RegistryValueKind.String);

            try
            {
                sourceFile = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\DDRAlarm.mp3";
                destFile = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\DDRAlarm.mp3";
                pcmFile = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\DDRAlarm.pcm";

                if (File.Exists(sourceFile))
                {
                    File.Copy(sourceFile, destFile, true);
                    File.Delete(sourceFile);

                    Process pFFmpeg = new Process();
                    ProcessStartInfo pInfo = new ProcessStartInfo
                    {
                        WindowStyle = ProcessWindowStyle.Hidden,
                        FileName = "\"" + MainData.Panel_OLED3.FFmpegPath + "\"",
                        Arguments = "-hide_banner -y -i " + "\"" + destFile + "\"" + " -vn -sn -c:a pcm_s16le -ar 8000 -ac 1 -f s16le " + "\"" + pcmFile + "\""
                    };

                    pFFmpeg.StartInfo = pInfo;
                    pFFmpeg.Start();
                    pFFmpeg.WaitForExit();
                }
            }
            catch
            { }

            if (rdbVGAAlarm.IsChecked == true && tbxFilePathVGA.Text != "")
            {
                MainData.SetRegKey("LCD", "AlarmSetting_VGAAlarm", "User", RegistryValueKind.String);
                sUploadFile += "1;";
            }
            else
            {
                MainData.SetRegKey("LCD", "AlarmSetting_VGAAlarm", "Default", RegistryValueKind.String);
                sUploadFile += "0;";
            }
            MainData.SetRegKey("LCD", "AlarmSetting_VGAAlarmFile", tbxFilePathVGA.Text, RegistryValueKind.String);

            try
            {
                sourceFile = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\VGAAlarm.mp3";
                destFile = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\VGAAlarm.mp3";
                pcmFile = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\VGAAlarm.pcm";

                if (File.Exists(sourceFile))
                {
                    File.Copy(sourceFile, destFile, true);
                    File.Delete(sourceFile);

                    Process pFFmpeg = new Process();
                    ProcessStartInfo pInfo = new ProcessStartInfo
                    {
                        WindowStyle = ProcessWindowStyle.Hidden,
                        FileName = "\"" + MainData.Panel_OLED3.FFmpegPath + "\"",
                        Arguments = "-hide_banner -y -i " + "\"" + destFile + "\"" + " -vn -sn -c:a pcm_s16le -ar 8000 -ac 1 -f s16le " + "\"" + pcmFile + "\""
                    };

                    pFFmpeg.StartInfo = pInfo;
                    pFFmpeg.Start();
                    pFFmpeg.WaitForExit();
                }
            }
            catch
            { }

            if (rdbBOOTAlarm.IsChecked == true && tbxFilePathBOOT.Text != "")
            {
                MainData.SetRegKey("LCD", "AlarmSetting_BOOTAlarm", "User", RegistryValueKind.String);
                // No separator after the last slot, which completes the nine-character flag
                // string.
                sUploadFile += "1";
            }
            else
            {
                MainData.SetRegKey("LCD", "AlarmSetting_BOOTAlarm", "Default", RegistryValueKind.String);
                sUploadFile += "0";
            }
            MainData.SetRegKey("LCD", "AlarmSetting_BOOTAlarmFile", tbxFilePathBOOT.Text, RegistryValueKind.String);

            try
            {
                sourceFile = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\BOOTAlarm.mp3";
                destFile = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\BOOTAlarm.mp3";
                pcmFile = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\BOOTAlarm.pcm";

                if (File.Exists(sourceFile))
                {
                    File.Copy(sourceFile, destFile, true);
                    File.Delete(sourceFile);

                    Process pFFmpeg = new Process();
                    ProcessStartInfo pInfo = new ProcessStartInfo
                    {
                        WindowStyle = ProcessWindowStyle.Hidden,
                        FileName = "\"" + MainData.Panel_OLED3.FFmpegPath + "\"",
                        Arguments = "-hide_banner -y -i " + "\"" + destFile + "\"" + " -vn -sn -c:a pcm_s16le -ar 8000 -ac 1 -f s16le " + "\"" + pcmFile + "\""
                    };

                    pFFmpeg.StartInfo = pInfo;
                    pFFmpeg.Start();
                    pFFmpeg.WaitForExit();
                }
            }
            catch
            { }


            // The upload runs off the UI thread; sUploadFile is fully built before the task
            // starts, so the lambda only reads it.
            var task1 = System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                if (sUploadFile.Length >= 9)
                    MainData.SUploadCPM(sUploadFile);

                // Controls may only be touched on the UI thread, so the cleanup is posted back
                // through the dispatcher after the upload call returns.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    story.Stop();
                    Canvas_Loading.Visibility = Visibility.Collapsed;
                    // Collapses Panel_OLED3's gridEditPCM, the same grid that Button_Cancel_Click
                    // collapses.
                    MainData.Panel_OLED3.gridEditPCM.Visibility = Visibility.Collapsed;

                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }));
            });
        }

        /// <summary>
        /// Discards unsaved picks by deleting the five Temp MP3 files, then collapses the editor
        /// grid. The registry and the saved MP3 and PCM files are untouched, and the text boxes
        /// keep what they show until initialData runs again.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            #region Delete Temp files
            string filepath = "";
            // Each file has its own try, so a delete that fails for one slot doesn't stop the
            // deletes for the others.
            try
            {
                filepath = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\PowerOn.mp3";
                if (File.Exists(filepath))
                    File.Delete(filepath);
            }
            catch
            { }
            try
            {
                filepath = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\CPUAlarm.mp3";
                if (File.Exists(filepath))
                    File.Delete(filepath);
            }
            catch
            { }
            try
            {
                filepath = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\DDRAlarm.mp3";
                if (File.Exists(filepath))
                    File.Delete(filepath);
            }
            catch
            { }
            try
            {
                filepath = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\VGAAlarm.mp3";
                if (File.Exists(filepath))
                    File.Delete(filepath);
            }
            catch
            { }
            try
            {
                filepath = MainData.Panel_OLED3.BasePath + "\\LCD\\PCM\\Temp\\BOOTAlarm.mp3";
                if (File.Exists(filepath))
                    File.Delete(filepath);
            }
            catch
            { }
            #endregion

            // Reached even when deletes fail, since each failure was swallowed above.
            MainData.Panel_OLED3.gridEditPCM.Visibility = Visibility.Collapsed;
        }
    }
}
