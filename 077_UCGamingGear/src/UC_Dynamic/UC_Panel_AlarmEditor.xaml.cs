/*
 * A WPF panel for editing five alarm sounds: PowerOn, CPU, DDR, VGA and BOOT. initialData fills
 * each row from the registry and arms the event handlers, which do nothing until it has run.
 * Browsing for a file trims and re-encodes it into a per-row mp3 in a Temp folder. A preview
 * checkbox plays that Temp file if it exists, otherwise the saved one, and locks the other rows
 * while it plays. Save writes each row's mode and path to the registry, moves each Temp mp3 into
 * the PCM folder and converts it to raw PCM. Cancel deletes the Temp files instead.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Controls;
using System.IO;
using System.Threading.Tasks;
using System.ComponentModel;

using System.Runtime.CompilerServices;
using Microsoft.Win32;
using System.Diagnostics;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Panel_AlarmEditor.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_AlarmEditor : UserControl
    {
        /// <summary>
        /// One shared player serves every preview, so opening a new file replaces whatever was
        /// loaded before. Its MediaEnded event is what unchecks the active preview checkbox.
        /// </summary>
        System.Windows.Media.MediaPlayer player = new System.Windows.Media.MediaPlayer();
        /// <summary>
        /// Spins the loading indicator while Save runs. It holds only the rotation animation built
        /// in the constructor.
        /// </summary>
        Storyboard story = new Storyboard();
        /// <summary>
        /// The preview checkbox that started the current playback, recorded by
        /// Ckb_PlaySound_Checked. player_MediaEnded unchecks it when the sound finishes; it stays
        /// null until a preview has been started.
        /// </summary>
        CheckBox ckbPlaySound;
        /// <summary>
        /// Stays false until initialData finishes. Every handler returns at once while it is false,
        /// so the IsChecked and Text changes made during loading do not trigger recoloring, file
        /// work or playback.
        /// </summary>
        bool bInitial = false;
        /// <summary>
        /// Set only for the duration of player.Stop() in Ckb_PlaySound_Unchecked, so
        /// player_MediaEnded ignores any end event raised while stopping.
        /// </summary>
        bool bCKB_Checked = false;
        public UC_Panel_AlarmEditor()
        {
            InitializeComponent();
            // Subscribed once here, so a single handler serves every row's preview.
            player.MediaEnded += new EventHandler(player_MediaEnded);
            //story loading
            var myDoubleAnimation3 = new DoubleAnimation(0, 360 * 10, new Duration(TimeSpan.FromSeconds(20)));
            // A new RotateTransform is attached to LCD_Loading so that the property path
            // RenderTransform.Angle resolves to it. The animation runs from 0 to 3600 degrees in
            // 20 seconds: 180 degrees per second, one full turn every 2 seconds.
            RotateTransform animatedTransform = new RotateTransform();
            LCD_Loading.RenderTransform = animatedTransform;
            Storyboard.SetTarget(myDoubleAnimation3, LCD_Loading);
            Storyboard.SetTargetProperty(myDoubleAnimation3,
               new PropertyPath("RenderTransform.Angle"));
            // Repeats until Save stops the storyboard, so the spinner keeps turning however long
            // the conversions take.
            myDoubleAnimation3.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(myDoubleAnimation3);
        }

        /// <summary>
        /// Must be called before the panel is used, because it sets bInitial at its end. Each row
        /// reads two registry values: a mode and a file path. The file path is read only when the
        /// mode value is present and non-empty; otherwise the row is forced to Default with no
        /// file. The path shown is the originally picked file, not the encoded copy.
        /// </summary>
        public void initialData()
        {
            //PowerOn
            string value = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Mystic Light\LCD", "AlarmSetting_PowerOn");
            // A null or empty mode means the row was never saved. That case falls to the else
            // branch, which shows the Default choice and an empty path.
            if (!String.IsNullOrEmpty(value))
            {
                // Only the exact, case-sensitive text "User" selects the user radio button; any
                // other stored text, such as "Default", selects the default one.
                if (value == "User") rdbPowerOn.IsChecked = true;
                else rdbPowerOnDefault.IsChecked = true;
                // The stored path is read independently of the mode. A row can therefore be in
                // Default mode while still showing a file, its delete button and an enabled
                // preview.
                value = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Mystic Light\LCD", "AlarmSetting_PowerOnFile");
                if (!String.IsNullOrEmpty(value))
                {
                    // With a file present, the upload hint is hidden and delete and preview become
                    // available. The empty-path branch below does the reverse.
                    tbxFilePathPower.Text = value;
                    tbxUploadPower.Visibility = Visibility.Hidden;
                    Button_PowerOnDelete.Visibility = Visibility.Visible;
                    this.ckbPowerOn_PlaySound.IsEnabled = true;
                }
                else
                {
                    tbxFilePathPower.Text = "";
                    tbxUploadPower.Visibility = Visibility.Visible;
                    Button_PowerOnDelete.Visibility = Visibility.Hidden;
                    this.ckbPowerOn_PlaySound.IsEnabled = false;
                }
            }
            else
            {
                // Same end state as a present mode with an empty path, except that the Default
                // radio button is forced here.
                rdbPowerOnDefault.IsChecked = true;
                tbxFilePathPower.Text = "";
                tbxUploadPower.Visibility = Visibility.Visible;
                Button_PowerOnDelete.Visibility = Visibility.Hidden;
                this.ckbPowerOn_PlaySound.IsEnabled = false;
            }

            //CPU Alarm
            value = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Mystic Light\LCD", "AlarmSetting_CPUAlarm");
            // The CPU, DDR, VGA and BOOT blocks repeat the PowerOn pattern with their own key pair
            // and controls. A change to one row's loading rules has to be made in all five blocks.
            if (!String.IsNullOrEmpty(value))
            {
                if (value == "User") rdbCPUAlarm.IsChecked = true;
                else rdbCPUAlarmDefault.IsChecked = true;
                value = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Mystic Light\LCD", "AlarmSetting_CPUAlarmFile");
                if (!String.IsNullOrEmpty(value))
                {
                    tbxFilePathCPU.Text = value;
                    tbxUploadCPU.Visibility = Visibility.Hidden;
                    Button_CPUAlarmDelete.Visibility = Visibility.Visible;
                    this.ckbCPUAlarm_PlaySound.IsEnabled = true;
                }
                else
                {
                    tbxFilePathCPU.Text = "";
                    tbxUploadCPU.Visibility = Visibility.Visible;
                    Button_CPUAlarmDelete.Visibility = Visibility.Hidden;
                    this.ckbCPUAlarm_PlaySound.IsEnabled = false;
                }
            }
            else
            {
                rdbCPUAlarmDefault.IsChecked = true;
                tbxFilePathCPU.Text = "";
                tbxUploadCPU.Visibility = Visibility.Visible;
                Button_CPUAlarmDelete.Visibility = Visibility.Hidden;
                this.ckbCPUAlarm_PlaySound.IsEnabled = false;
            }

            //DDR Alarm
            value = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Mystic Light\LCD", "AlarmSetting_DDRAlarm");
            if (!String.IsNullOrEmpty(value))
            {
                if (value == "User") rdbDDRAlarm.IsChecked = true;
                else rdbDDRAlarmDefault.IsChecked = true;
                value = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Mystic Light\LCD", "AlarmSetting_DDRAlarmFile");
                if (!String.IsNullOrEmpty(value))
                {
                    tbxFilePathDDR.Text = value;
                    tbxUploadDDR.Visibility = Visibility.Hidden;
                    Button_DDRAlarmDelete.Visibility = Visibility.Visible;
                    this.ckbDDRAlarm_PlaySound.IsEnabled = true;
                }
                else
                {
                    tbxFilePathDDR.Text = "";
                    tbxUploadDDR.Visibility = Visibility.Visible;
                    Button_DDRAlarmDelete.Visibility = Visibility.Hidden;
                    this.ckbDDRAlarm_PlaySound.IsEnabled = false;
                }
            }
            else
            {
                rdbDDRAlarmDefault.IsChecked = true;
                tbxFilePathDDR.Text = "";
                tbxUploadDDR.Visibility = Visibility.Visible;
                Button_DDRAlarmDelete.Visibility = Visibility.Hidden;
                this.ckbDDRAlarm_PlaySound.IsEnabled = false;
            }

            //VGA Alarm
            value = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Mystic Light\LCD", "AlarmSetting_VGAAlarm");
            if (!String.IsNullOrEmpty(value))
            {
                if (value == "User") rdbVGAAlarm.IsChecked = true;
                else rdbVGAAlarmDefault.IsChecked = true;
                value = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Mystic Light\LCD", "AlarmSetting_VGAAlarmFile");
                if (!String.IsNullOrEmpty(value))
                {
                    tbxFilePathVGA.Text = value;
                    tbxUploadVGA.Visibility = Visibility.Hidden;
                    Button_VGAAlarmDelete.Visibility = Visibility.Visible;
                    this.ckbVGAAlarm_PlaySound.IsEnabled = true;
                }
                else
                {
                    tbxFilePathVGA.Text = "";
                    tbxUploadVGA.Visibility = Visibility.Visible;
                    Button_VGAAlarmDelete.Visibility = Visibility.Hidden;
                    this.ckbVGAAlarm_PlaySound.IsEnabled = false;
                }
            }
            else
            {
                rdbVGAAlarmDefault.IsChecked = true;
                tbxFilePathVGA.Text = "";
                tbxUploadVGA.Visibility = Visibility.Visible;
                Button_VGAAlarmDelete.Visibility = Visibility.Hidden;
                this.ckbVGAAlarm_PlaySound.IsEnabled = false;
            }

            //BOOT Alarm
            value = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Mystic Light\LCD", "AlarmSetting_BOOTAlarm");
            if (!String.IsNullOrEmpty(value))
            {
                if (value == "User") rdbBOOTAlarm.IsChecked = true;
                else rdbBOOTAlarmDefault.IsChecked = true;
                value = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Mystic Light\LCD", "AlarmSetting_BOOTAlarmFile");
                if (!String.IsNullOrEmpty(value))
                {
                    tbxFilePathBOOT.Text = value;
                    tbxUploadBOOT.Visibility = Visibility.Hidden;
                    Button_BOOTAlarmDelete.Visibility = Visibility.Visible;
                    this.ckbBOOTAlarm_PlaySound.IsEnabled = true;
                }
                else
                {
                    tbxFilePathBOOT.Text = "";
                    tbxUploadBOOT.Visibility = Visibility.Visible;
                    Button_BOOTAlarmDelete.Visibility = Visibility.Hidden;
                    this.ckbBOOTAlarm_PlaySound.IsEnabled = false;
                }
            }
            else
            {
                rdbBOOTAlarmDefault.IsChecked = true;
                tbxFilePathBOOT.Text = "";
                tbxUploadBOOT.Visibility = Visibility.Visible;
                Button_BOOTAlarmDelete.Visibility = Visibility.Hidden;
                this.ckbBOOTAlarm_PlaySound.IsEnabled = false;
            }
            // Set only after every row is filled, so the radio and checkbox events fired by the
            // assignments above are all ignored.
            bInitial = true;
        }

        /// <summary>
        /// Shared Checked handler for the five Default radio buttons. It greys out the matching
        /// row's path text to show that the picked file will not be used.
        /// </summary>
        private void RdbSoundEffectDefault_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;
            RadioButton rdbSoundEffect = sender as RadioButton;
            // Dispatches on the control's XAML name, so a renamed radio button falls through the
            // switch and nothing changes.
            switch (rdbSoundEffect.Name)
            {
                case "rdbPowerOnDefault":
                    // A fixed grey, RGB 85, 94, 107, in contrast to the themed brush set by
                    // RdbSoundEffect_Checked.
                    tbxFilePathPower.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107)); //Gray
                    break;
                case "rdbCPUAlarmDefault":
                    tbxFilePathCPU.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107)); //Gray
                    break;
                case "rdbDDRAlarmDefault":
                    tbxFilePathDDR.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107)); //Gray
                    break;
                case "rdbVGAAlarmDefault":
                    tbxFilePathVGA.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107)); //Gray
                    break;
                case "rdbBOOTAlarmDefault":
                    tbxFilePathBOOT.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107)); //Gray
                    break;
            }
        }
        /// <summary>
        /// Shared Checked handler for the five User radio buttons. It restores the row's path text
        /// to the themed button foreground.
        /// </summary>
        private void RdbSoundEffect_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;
            RadioButton rdbSoundEffect = sender as RadioButton;
            switch (rdbSoundEffect.Name)
            {
                case "rdbPowerOn":
                    // TryFindResource returns null when the key is not found. The as-cast also
                    // yields null for a resource that is not a SolidColorBrush; in either case
                    // Foreground is set to null.
                    tbxFilePathPower.Foreground = this.TryFindResource("MEG_HMI_Main_BasicButton_Foreground_default") as SolidColorBrush;
                    break;
                case "rdbCPUAlarm":
                    tbxFilePathCPU.Foreground = this.TryFindResource("MEG_HMI_Main_BasicButton_Foreground_default") as SolidColorBrush;
                    break;
                case "rdbDDRAlarm":
                    tbxFilePathDDR.Foreground = this.TryFindResource("MEG_HMI_Main_BasicButton_Foreground_default") as SolidColorBrush;
                    break;
                case "rdbVGAAlarm":
                    tbxFilePathVGA.Foreground = this.TryFindResource("MEG_HMI_Main_BasicButton_Foreground_default") as SolidColorBrush;
                    break;
                case "rdbBOOTAlarm":
                    tbxFilePathBOOT.Foreground = this.TryFindResource("MEG_HMI_Main_BasicButton_Foreground_default") as SolidColorBrush;
                    break;
            }
        }

        /// <summary>
        /// Shared handler for the five delete buttons. It clears only the on-screen state: the path
        /// text, the upload hint and the preview checkbox. Registry values and files are left for
        /// Save or Cancel to handle.
        /// </summary>
        private void Button_SoundEffectDelete_Click(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;
            Button btnSoundEffect = sender as Button;
            switch (btnSoundEffect.Name)
            {
                case "Button_PowerOnDelete":
                    // Clearing the path makes Save store an empty file path, and it forces the row
                    // to Default even if the User radio button is checked.
                    tbxFilePathPower.Text = "";
                    tbxUploadPower.Visibility = Visibility.Visible;
                    this.ckbPowerOn_PlaySound.IsEnabled = false;
                    break;
                case "Button_CPUAlarmDelete":
                    tbxFilePathCPU.Text = "";
                    tbxUploadCPU.Visibility = Visibility.Visible;
                    this.ckbCPUAlarm_PlaySound.IsEnabled = false;
                    break;
                case "Button_DDRAlarmDelete":
                    tbxFilePathDDR.Text = "";
                    tbxUploadDDR.Visibility = Visibility.Visible;
                    this.ckbDDRAlarm_PlaySound.IsEnabled = false;
                    break;
                case "Button_VGAAlarmDelete":
                    tbxFilePathVGA.Text = "";
                    tbxUploadVGA.Visibility = Visibility.Visible;
                    this.ckbVGAAlarm_PlaySound.IsEnabled = false;
                    break;
                case "Button_BOOTAlarmDelete":
                    tbxFilePathBOOT.Text = "";
                    tbxUploadBOOT.Visibility = Visibility.Visible;
                    this.ckbBOOTAlarm_PlaySound.IsEnabled = false;
                    break;
            }
        }

        /// <summary>
        /// Shared handler for the five browse buttons. The picked file is copied to an intermediate
        /// folder, trimmed and re-encoded into BasePath\LCD\PCM\Temp\&lt;row&gt;.mp3, and then the
        /// row is updated. Ckb_PlaySound_Checked and Save later look up that Temp name, so it must
        /// match their hard-coded names.
        /// </summary>
        private void Button_SoundEffectBrowse_Click(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;
            Button btnSoundEffect = sender as Button;
            // Derives the row name from the button name. For "Button_CPUAlarmBrowse", Substring(7)
            // gives "CPUAlarmBrowse", and removing "Browse" gives "CPUAlarm". The next line turns
            // that into BasePath\LCD\PCM\Temp\CPUAlarm.mp3.
            string targetFilePath = btnSoundEffect.Name.Substring(7); //Remove "Button_"
            targetFilePath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\Temp\" + targetFilePath.Replace("Browse", "") + ".mp3";
            try
            {
                // Configure open file dialog box
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.DefaultExt = ".mp3"; // Default file extension
                // Only mp3 and wav files are offered. Either one becomes an mp3 after encoding.
                dlg.Filter = "Sound Files (*.MP3;*.WAV)|*.MP3;*.WAV"; // Filter files by extension

                // Show open file dialog box
                Nullable<bool> result = dlg.ShowDialog();
                // Process open file dialog box results
                if (result == true)
                {
                    // SafeFileName holds just the file name without its folder. Two picks with the
                    // same name in different folders therefore map to the same intermediate path.
                    string safeDestFilePath = "C:\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\" + dlg.SafeFileName;
                    // Skip the copy when the chosen file already sits at the destination. Deleting
                    // it first would remove the user's only copy. The compare ignores letter
                    // case, so the same path in another case counts as the same.
                    if(string.Compare(dlg.FileName, safeDestFilePath, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        // Clears the old file at the destination before the overwriting copy. If a
                        // copy fails afterwards, the catch below ends the method without updating
                        // the row.
                        File.Delete(safeDestFilePath);
                        File.Copy(dlg.FileName, safeDestFilePath, true);
                    }
                    // The encoder runs from the path in DataCenter._MEG_HMI.FFmpegPath with its
                    // window hidden. Both of its file arguments are wrapped in quotes so paths
                    // containing spaces survive.
                    Process process = new Process(); //FFMpeg process
                    ProcessStartInfo processInfo = new ProcessStartInfo();
                    processInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    processInfo.FileName = @"""" + DataCenter._MEG_HMI.FFmpegPath + @"""";
                    // Besides the length limit, the output is mono at 44100 Hz and 128 kbps mp3.
                    // -y overwrites an earlier Temp file for the row, so only the latest pick is
                    // kept.
                    processInfo.Arguments = "-t 5 -hide_banner -y -i \"" + safeDestFilePath + "\" -vn -ar 44100 -ac 1 -ab 128k -f mp3 \"" + targetFilePath + "\""; //-t 5 ：音檔最多 5 秒
                    process.StartInfo = processInfo;
                    process.Start();
                    // Blocks the UI thread until the encoder exits, so the Temp mp3 is complete
                    // before the row shows a file and its preview is enabled.
                    process.WaitForExit();

                    switch (btnSoundEffect.Name)
                    {
                        case "Button_PowerOnBrowse":
                            // The row shows the user's original path, which Save stores in the
                            // registry. The encoded copy is located by its Temp name instead.
                            tbxFilePathPower.Text = dlg.FileName;
                            tbxUploadPower.Visibility = Visibility.Hidden;
                            this.ckbPowerOn_PlaySound.IsEnabled = true;
                            break;
                        case "Button_CPUAlarmBrowse":
                            tbxFilePathCPU.Text = dlg.FileName;
                            tbxUploadCPU.Visibility = Visibility.Hidden;
                            this.ckbCPUAlarm_PlaySound.IsEnabled = true;
                            break;
                        case "Button_DDRAlarmBrowse":
                            tbxFilePathDDR.Text = dlg.FileName;
                            tbxUploadDDR.Visibility = Visibility.Hidden;
                            this.ckbDDRAlarm_PlaySound.IsEnabled = true;
                            break;
                        case "Button_VGAAlarmBrowse":
                            tbxFilePathVGA.Text = dlg.FileName;
                            tbxUploadVGA.Visibility = Visibility.Hidden;
                            this.ckbVGAAlarm_PlaySound.IsEnabled = true;
                            break;
                        case "Button_BOOTAlarmBrowse":
                            tbxFilePathBOOT.Text = dlg.FileName;
                            tbxUploadBOOT.Visibility = Visibility.Hidden;
                            this.ckbBOOTAlarm_PlaySound.IsEnabled = true;
                            break;
                    }
                    // The intermediate copy is only needed as encoder input, so it is removed once
                    // the row is updated, unless the picked file itself is that copy.
                    if(string.Compare(dlg.FileName, safeDestFilePath, StringComparison.OrdinalIgnoreCase) != 0 && File.Exists(safeDestFilePath)) File.Delete(safeDestFilePath);
                }
            }
            catch { }

        }

        /// <summary>
        /// Runs when a preview finishes. It unchecks the checkbox that started it, which raises
        /// Ckb_PlaySound_Unchecked and unlocks the panel.
        /// </summary>
        void player_MediaEnded(object sender, EventArgs e)
        {
            if (!bInitial) return;
            // During the Stop call in Ckb_PlaySound_Unchecked this flag is true, so an end event
            // raised then does not touch the checkbox.
            if (bCKB_Checked) return;
            ckbPlaySound.IsChecked = false;
        }

        /// <summary>
        /// Shared Checked handler for the five preview checkboxes. It disables every browse button
        /// and preview checkbox, then re-enables only the sender so the user can stop it. This
        /// allows one preview at a time, and no file can be picked while it plays.
        /// </summary>
        private void Ckb_PlaySound_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;
            //lock UI
            this.Button_PowerOnBrowse.IsEnabled = false;
            this.Button_CPUAlarmBrowse.IsEnabled = false;
            this.Button_DDRAlarmBrowse.IsEnabled = false;
            this.Button_VGAAlarmBrowse.IsEnabled = false;
            this.Button_BOOTAlarmBrowse.IsEnabled = false;

            this.ckbPowerOn_PlaySound.IsEnabled = false;
            this.ckbCPUAlarm_PlaySound.IsEnabled = false;
            this.ckbDDRAlarm_PlaySound.IsEnabled = false;
            this.ckbVGAAlarm_PlaySound.IsEnabled = false;
            this.ckbBOOTAlarm_PlaySound.IsEnabled = false;

            // Remembered so that player_MediaEnded knows which checkbox to uncheck. It must be set
            // before Play, because the end event relies on it.
            this.ckbPlaySound = sender as CheckBox;
            this.ckbPlaySound.IsEnabled = true;
            string outputPath = "";
            switch (this.ckbPlaySound.Name)
            {
                case "ckbPowerOn_PlaySound":
                    // The Temp file, an unsaved pick, is preferred over the saved file in the PCM
                    // folder. The user therefore hears what Save would install. If neither exists,
                    // outputPath stays empty.
                    if (File.Exists(DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\Temp\PowerOn.mp3"))
                    {
                        outputPath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\Temp\PowerOn.mp3";
                    }
                    else if (File.Exists(DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\PowerOn.mp3"))
                    {
                        outputPath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\PowerOn.mp3";
                    }
                    break;
                case "ckbCPUAlarm_PlaySound":
                    if (File.Exists(DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\Temp\CPUAlarm.mp3"))
                    {
                        outputPath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\Temp\CPUAlarm.mp3";
                    }
                    else if (File.Exists(DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\CPUAlarm.mp3"))
                    {
                        outputPath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\CPUAlarm.mp3";
                    }
                    break;
                case "ckbDDRAlarm_PlaySound":
                    if (File.Exists(DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\Temp\DDRAlarm.mp3"))
                    {
                        outputPath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\Temp\DDRAlarm.mp3";
                    }
                    else if (File.Exists(DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\DDRAlarm.mp3"))
                    {
                        outputPath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\DDRAlarm.mp3";
                    }
                    break;
                case "ckbVGAAlarm_PlaySound":
                    if (File.Exists(DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\Temp\VGAAlarm.mp3"))
                    {
                        outputPath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\Temp\VGAAlarm.mp3";
                    }
                    else if (File.Exists(DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\VGAAlarm.mp3"))
                    {
                        outputPath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\VGAAlarm.mp3";
                    }
                    break;
                case "ckbBOOTAlarm_PlaySound":
                    if (File.Exists(DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\Temp\BOOTAlarm.mp3"))
                    {
                        outputPath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\Temp\BOOTAlarm.mp3";
                    }
                    else if (File.Exists(DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\BOOTAlarm.mp3"))
                    {
                        outputPath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\BOOTAlarm.mp3";
                    }
                    break;
            }
            // With no file found, nothing plays and no end event follows. The checkbox stays
            // checked and the panel stays locked until the user unchecks it.
            if (outputPath != "")
            {
                // Open replaces any media loaded earlier, and Play starts from the beginning of
                // the new file.
                this.player.Open(new Uri(outputPath));
                this.player.Play();
            }
        }

        /// <summary>
        /// Shared Unchecked handler. It undoes the lock applied by Ckb_PlaySound_Checked and stops
        /// playback. Every preview checkbox is re-enabled here, whether or not its row currently
        /// has a file.
        /// </summary>
        private void Ckb_PlaySound_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;
            this.Button_PowerOnBrowse.IsEnabled = true;
            this.Button_CPUAlarmBrowse.IsEnabled = true;
            this.Button_DDRAlarmBrowse.IsEnabled = true;
            this.Button_VGAAlarmBrowse.IsEnabled = true;
            this.Button_BOOTAlarmBrowse.IsEnabled = true;

            this.ckbPowerOn_PlaySound.IsEnabled = true;
            this.ckbCPUAlarm_PlaySound.IsEnabled = true;
            this.ckbDDRAlarm_PlaySound.IsEnabled = true;
            this.ckbVGAAlarm_PlaySound.IsEnabled = true;
            this.ckbBOOTAlarm_PlaySound.IsEnabled = true;
            // The flag brackets Stop so that player_MediaEnded returns early if it runs in the
            // meantime. It is cleared right after, so the next natural end of a preview unchecks
            // its box again.
            bCKB_Checked = true;
            player.Stop();
            bCKB_Checked = false;
        }

        /// <summary>
        /// Commits all five rows in order, PowerOn to BOOT, then hides the editor. Each row writes
        /// its mode and path, then moves its Temp mp3 into the PCM folder and converts it to raw
        /// PCM. A failure in one row's file work is swallowed and the next row still runs.
        /// </summary>
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;
            // Shows the spinner before the blocking work below. It is hidden again only by the
            // dispatcher call queued at the end of this method.
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();
            //儲存
            String userOption = "";
            //PowerOn
            if (rdbPowerOn.IsChecked == true && tbxFilePathPower.Text != "")
            {
                DataCenter._MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_PowerOn", "User");
                userOption += "1;";
            }
            else
            {
                DataCenter._MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_PowerOn", "Default");
                userOption += "0;";
            }
            // The path is written even when it is empty or the mode is Default, so a cleared row
            // also clears its stored path.
            DataCenter._MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_PowerOnFile", tbxFilePathPower.Text);
            try
            {
                // The Temp mp3 exists only if a file was picked since the last save or cancel.
                // Without one, the existing PowerOn.mp3 and PowerOn.pcm are kept unchanged.
                string sourcePath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\Temp\PowerOn.mp3";
                string destMP3Path = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\PowerOn.mp3";
                string destPCMPath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\PowerOn.pcm";
                if (File.Exists(sourcePath))
                {
                    // Copying before deleting means a failed copy leaves the Temp file in place.
                    // After a successful move, previews fall back to the saved mp3.
                    File.Copy(sourcePath, destMP3Path, true);
                    File.Delete(sourcePath);
                    //將 MP3 轉 PCM
                    Process process = new Process();
                    ProcessStartInfo processInfo = new ProcessStartInfo();
                    processInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    processInfo.FileName = @"""" + DataCenter._MEG_HMI.FFmpegPath + @"""";
                    //MP3 to PCM
                    processInfo.Arguments = "-hide_banner -y -i \"" + destMP3Path + "\" -vn -sn -c:a pcm_s16le -ar 8000 -ac 1 -f s16le \"" + destPCMPath + "\"";
                    process.StartInfo = processInfo;
                    process.Start();
                    // Waits for the conversion so that each .pcm is complete before the next row
                    // starts.
                    process.WaitForExit();
                }
            }
            catch
            {
            }
            //CPUAlarm
            if (rdbCPUAlarm.IsChecked == true && tbxFilePathCPU.Text != "")
            {
                DataCenter._MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_CPUAlarm", "User");
                userOption += "1;";
            }
            else
            {
                DataCenter._MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_CPUAlarm", "Default");
                userOption += "0;";
            }
            DataCenter._MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_CPUAlarmFile", tbxFilePathCPU.Text);
            try
            {
                string sourcePath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\Temp\CPUAlarm.mp3";
                string destMP3Path = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\CPUAlarm.mp3";
                string destPCMPath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\CPUAlarm.pcm";
                if (File.Exists(sourcePath))
                {
                    File.Copy(sourcePath, destMP3Path, true);
                    File.Delete(sourcePath);
                    //將 MP3 轉 PCM
                    Process process = new Process();
                    ProcessStartInfo processInfo = new ProcessStartInfo();
                    processInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    processInfo.FileName = @"""" + DataCenter._MEG_HMI.FFmpegPath + @"""";
                    //MP3 to PCM
                    processInfo.Arguments = "-hide_banner -y -i \"" + destMP3Path + "\" -vn -sn -c:a pcm_s16le -ar 8000 -ac 1 -f s16le \"" + destPCMPath + "\"";
                    process.StartInfo = processInfo;
                    process.Start();
                    process.WaitForExit();
                }
            }
            catch { }
            //DDRAlarm
            if (rdbDDRAlarm.IsChecked == true && tbxFilePathDDR.Text != "")
            {
                DataCenter._MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_DDRAlarm", "User");
                userOption += "1;";
            }
            else
            {
                DataCenter._MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_DDRAlarm", "Default");
                userOption += "0;";
            }
            DataCenter._MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_DDRAlarmFile", tbxFilePathDDR.Text);
            try
            {
                string sourcePath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\Temp\DDRAlarm.mp3";
                string destMP3Path = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\DDRAlarm.mp3";
                string destPCMPath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\DDRAlarm.pcm";
                if (File.Exists(sourcePath))
                {
                    File.Copy(sourcePath, destMP3Path, true);
                    File.Delete(sourcePath);
                    //將 MP3 轉 PCM
                    Process process = new Process();
                    ProcessStartInfo processInfo = new ProcessStartInfo();
                    processInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    processInfo.FileName = @"""" + DataCenter._MEG_HMI.FFmpegPath + @"""";
                    //MP3 to PCM
                    processInfo.Arguments = "-hide_banner -y -i \"" + destMP3Path + "\" -vn -sn -c:a pcm_s16le -ar 8000 -ac 1 -f s16le \"" + destPCMPath + "\"";
                    process.StartInfo = processInfo;
                    process.Start();
                    process.WaitForExit();
                }
            }
            catch { }
            //VGAAlarm
            if (rdbVGAAlarm.IsChecked == true && tbxFilePathVGA.Text != "")
            {
                DataCenter._MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_VGAAlarm", "User");
                userOption += "1;";
            }
            else
            {
                DataCenter._MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_VGAAlarm", "Default");
                userOption += "0;";
            }
            DataCenter._MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_VGAAlarmFile", tbxFilePathVGA.Text);
            try
            {
                string sourcePath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\Temp\VGAAlarm.mp3";
                string destMP3Path = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\VGAAlarm.mp3";
                string destPCMPath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\VGAAlarm.pcm";
                if (File.Exists(sourcePath))
                {
                    File.Copy(sourcePath, destMP3Path, true);
                    File.Delete(sourcePath);
                    //將 MP3 轉 PCM
                    Process process = new Process();
                    ProcessStartInfo processInfo = new ProcessStartInfo();
                    processInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    processInfo.FileName = @"""" + DataCenter._MEG_HMI.FFmpegPath + @"""";
                    //MP3 to PCM
                    processInfo.Arguments = "-hide_banner -y -i \"" + destMP3Path + "\" -vn -sn -c:a pcm_s16le -ar 8000 -ac 1 -f s16le \"" + destPCMPath + "\"";
                    process.StartInfo = processInfo;
                    process.Start();
                    process.WaitForExit();
                }
            }
            catch { }
            //BOOT
            if (rdbBOOTAlarm.IsChecked == true && tbxFilePathBOOT.Text != "")
            {
                DataCenter._MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_BOOTAlarm", "User");
                userOption += "1";
            }
            else
            {
                DataCenter._MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_BOOTAlarm", "Default");
                userOption += "0";
            }
            DataCenter._MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_BOOTAlarmFile", tbxFilePathBOOT.Text);
            try
            {
                string sourcePath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\Temp\BOOTAlarm.mp3";
                string destMP3Path = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\BOOTAlarm.mp3";
                string destPCMPath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\BOOTAlarm.pcm";
                if (File.Exists(sourcePath))
                {
                    File.Copy(sourcePath, destMP3Path, true);
                    File.Delete(sourcePath);
                    //將 MP3 轉 PCM
                    Process process = new Process();
                    ProcessStartInfo processInfo = new ProcessStartInfo();
                    processInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    processInfo.FileName = @"""" + DataCenter._MEG_HMI.FFmpegPath + @"""";
                    //MP3 to PCM
                    processInfo.Arguments = "-hide_banner -y -i \"" + destMP3Path + "\" -vn -sn -c:a pcm_s16le -ar 8000 -ac 1 -f s16le \"" + destPCMPath + "\"";
                    process.StartInfo = processInfo;
                    process.Start();
                    process.WaitForExit();
                }
            }
            catch { }
            // The save work above has already finished on the UI thread. This background task only
            // posts the cleanup back to the dispatcher, so the spinner and editor are hidden once
            // the current handler has returned.
            Task.Factory.StartNew(() =>
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    story.Stop();
                    Canvas_Loading.Visibility = Visibility.Collapsed;
                    // Collapses the grid on DataCenter._MEG_HMI that hosts this editor, closing it
                    // after the save.
                    DataCenter._MEG_HMI.gridEditPCM.Visibility = Visibility.Collapsed;
                }));
            });
        }

        /// <summary>
        /// Discards the picks made since the last save by deleting every row's Temp mp3, then
        /// closes the editor. Registry values and the saved mp3 and pcm files are not touched.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;
            // 清除 Temp 檔案
            String tempPath = "";
            // Each deletion has its own try, so a file that cannot be removed does not stop the
            // remaining rows from being cleaned.
            try
            {
                tempPath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\Temp\PowerOn.mp3";
                if (File.Exists(tempPath)) File.Delete(tempPath);
            }
            catch { }
            try
            {
                tempPath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\Temp\CPUAlarm.mp3";
                if (File.Exists(tempPath)) File.Delete(tempPath);
            }
            catch { }
            try
            {
                tempPath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\Temp\DDRAlarm.mp3";
                if (File.Exists(tempPath)) File.Delete(tempPath);
            }
            catch { }
            try
            {
                tempPath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\Temp\VGAAlarm.mp3";
                if (File.Exists(tempPath)) File.Delete(tempPath);
            }
            catch { }
            try
            {
                tempPath = DataCenter._MEG_HMI.BasePath + @"\LCD\PCM\Temp\BOOTAlarm.mp3";
                if (File.Exists(tempPath)) File.Delete(tempPath);
            }
            catch { }
            // Runs after all five cleanup attempts, whether or not they succeeded.
            DataCenter._MEG_HMI.gridEditPCM.Visibility = Visibility.Collapsed;
        }
    }
}
