/*
 * Lets the user pick, preview and save custom sound files for five alarm slots (PowerOn, CPUAlarm,
 * DDRAlarm, VGAAlarm, BOOTAlarm). Each slot has a default/user radio pair, a path box, browse and
 * delete buttons and a play checkbox. initialData must run first: it fills the controls from
 * registry values and sets bInitial, which every handler checks before doing anything. Browse uses
 * FFmpeg to turn the picked file into a five-second preview MP3 in the PCM Temp folder, and
 * preview playback prefers that Temp file over the saved one. Save writes registry values, moves
 * each Temp MP3 into the PCM folder and converts it to raw PCM, while Cancel deletes the Temp
 * files; both then collapse the editor grid held by DataCenter.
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

namespace UC_Gaming_Gear
{
	public partial class UC_Panel_AlarmEditor : UserControl
	{
		/// <summary>
		/// Shared by all five play checkboxes, so opening a new file replaces whatever the previous
		/// checkbox was playing. Its MediaEnded event is wired in the constructor.
		/// </summary>
		private MediaPlayer player = new MediaPlayer();

		/// <summary>
		/// Spinner animation for LCD_Loading, built once in the constructor and started and stopped
		/// by Button_Save_Click.
		/// </summary>
		private Storyboard story = new Storyboard();

		/// <summary>
		/// The play checkbox that started the current preview. Ckb_PlaySound_Checked sets it before
		/// any Play call, so player_MediaEnded can uncheck it when the sound finishes.
		/// </summary>
		private CheckBox ckbPlaySound;

		/// <summary>
		/// Stays false until initialData has loaded the registry values. Every handler returns
		/// early while it is false, so the IsChecked and Text changes made during loading do not
		/// recolour paths, start playback or touch files.
		/// </summary>
		private bool bInitial = false;

		/// <summary>
		/// True only while player.Stop() runs in Ckb_PlaySound_Unchecked, so a MediaEnded raised
		/// then does not try to uncheck the checkbox again.
		/// </summary>
		private bool bCKB_Checked = false;

		public UC_Panel_AlarmEditor()
		{
			InitializeComponent();
			// Lets a preview that plays to its end reset its checkbox and re-enable the other
			// controls.
			player.MediaEnded += player_MediaEnded;
			// Rotates from 0 to 3600 degrees over 20 seconds, which is ten turns at 180 degrees
			// per second. It repeats until story.Stop().
			DoubleAnimation doubleAnimation = new DoubleAnimation(0.0, 3600.0, new Duration(TimeSpan.FromSeconds(20.0)));
			RotateTransform rotateTransform = new RotateTransform();
			// A fresh RotateTransform is assigned so that the RenderTransform.Angle path below
			// resolves on LCD_Loading.
			LCD_Loading.RenderTransform = rotateTransform;
			Storyboard.SetTarget(doubleAnimation, LCD_Loading);
			Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath("RenderTransform.Angle"));
			doubleAnimation.RepeatBehavior = RepeatBehavior.Forever;
			story.Children.Add(doubleAnimation);
		}

		/// <summary>
		/// Each slot loads the same way. A mode value of "User" checks the user radio button, and
		/// any other non-empty value checks the default one; only then is the file value read. A
		/// present file path fills the box, hides the upload hint, shows the delete button and
		/// enables preview, and an empty one does the reverse. When the mode value is missing or
		/// empty, the file value is not read and the slot is reset to default with no path. For
		/// example, mode "Default" with file "a.wav" still shows a.wav but selects the default
		/// radio button.
		/// </summary>
		public void initialData()
		{
			string keyValue = C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_PowerOn");
			if (!string.IsNullOrEmpty(keyValue))
			{
				if (keyValue == "User")
				{
					rdbPowerOn.IsChecked = true;
				}
				else
				{
					rdbPowerOnDefault.IsChecked = true;
				}
				keyValue = C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_PowerOnFile");
				if (!string.IsNullOrEmpty(keyValue))
				{
					tbxFilePathPower.Text = keyValue;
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
				rdbPowerOnDefault.IsChecked = true;
				tbxFilePathPower.Text = "";
				tbxUploadPower.Visibility = Visibility.Visible;
				Button_PowerOnDelete.Visibility = Visibility.Hidden;
				ckbPowerOn_PlaySound.IsEnabled = false;
			}
			keyValue = C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_CPUAlarm");
			if (!string.IsNullOrEmpty(keyValue))
			{
				if (keyValue == "User")
				{
					rdbCPUAlarm.IsChecked = true;
				}
				else
				{
					rdbCPUAlarmDefault.IsChecked = true;
				}
				keyValue = C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_CPUAlarmFile");
				if (!string.IsNullOrEmpty(keyValue))
				{
					tbxFilePathCPU.Text = keyValue;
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
			keyValue = C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_DDRAlarm");
			if (!string.IsNullOrEmpty(keyValue))
			{
				if (keyValue == "User")
				{
					rdbDDRAlarm.IsChecked = true;
				}
				else
				{
					rdbDDRAlarmDefault.IsChecked = true;
				}
				keyValue = C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_DDRAlarmFile");
				if (!string.IsNullOrEmpty(keyValue))
				{
					tbxFilePathDDR.Text = keyValue;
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
			keyValue = C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_VGAAlarm");
			if (!string.IsNullOrEmpty(keyValue))
			{
				if (keyValue == "User")
				{
					rdbVGAAlarm.IsChecked = true;
				}
				else
				{
					rdbVGAAlarmDefault.IsChecked = true;
				}
				keyValue = C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_VGAAlarmFile");
				if (!string.IsNullOrEmpty(keyValue))
				{
					tbxFilePathVGA.Text = keyValue;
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
			keyValue = C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_BOOTAlarm");
			if (!string.IsNullOrEmpty(keyValue))
			{
				if (keyValue == "User")
				{
					rdbBOOTAlarm.IsChecked = true;
				}
				else
				{
					rdbBOOTAlarmDefault.IsChecked = true;
				}
				keyValue = C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "AlarmSetting_BOOTAlarmFile");
				if (!string.IsNullOrEmpty(keyValue))
				{
					tbxFilePathBOOT.Text = keyValue;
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
			// Set last, so the radio handlers ignore the Checked events raised by the IsChecked
			// assignments above; as a result the path colours are not changed during loading.
			bInitial = true;
		}

		/// <summary>
		/// Dims the matching path box with a fixed grey (85, 94, 107) when a slot's default radio
		/// button is checked. The slot is picked by the sender's Name, so a control renamed in XAML
		/// no longer matches any branch.
		/// </summary>
		private void RdbSoundEffectDefault_Checked(object sender, RoutedEventArgs e)
		{
			if (bInitial)
			{
				string name = (sender as RadioButton).Name;
				if (name == "rdbPowerOnDefault")
				{
					tbxFilePathPower.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
				}
				else if (name == "rdbCPUAlarmDefault")
				{
					tbxFilePathCPU.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
				}
				else if (name == "rdbDDRAlarmDefault")
				{
					tbxFilePathDDR.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
				}
				else if (name == "rdbVGAAlarmDefault")
				{
					tbxFilePathVGA.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
				}
				else if (name == "rdbBOOTAlarmDefault")
				{
					tbxFilePathBOOT.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
				}
			}
		}

		/// <summary>
		/// Counterpart of RdbSoundEffectDefault_Checked: when a slot's user radio button is
		/// checked, it puts the theme foreground back on that slot's path box. If the resource is
		/// missing or is not a SolidColorBrush, the as cast assigns null.
		/// </summary>
		private void RdbSoundEffect_Checked(object sender, RoutedEventArgs e)
		{
			if (bInitial)
			{
				string name = (sender as RadioButton).Name;
				if (name == "rdbPowerOn")
				{
					tbxFilePathPower.Foreground = TryFindResource("MEG_HMI_Main_BasicButton_Foreground_default") as SolidColorBrush;
				}
				else if (name == "rdbCPUAlarm")
				{
					tbxFilePathCPU.Foreground = TryFindResource("MEG_HMI_Main_BasicButton_Foreground_default") as SolidColorBrush;
				}
				else if (name == "rdbDDRAlarm")
				{
					tbxFilePathDDR.Foreground = TryFindResource("MEG_HMI_Main_BasicButton_Foreground_default") as SolidColorBrush;
				}
				else if (name == "rdbVGAAlarm")
				{
					tbxFilePathVGA.Foreground = TryFindResource("MEG_HMI_Main_BasicButton_Foreground_default") as SolidColorBrush;
				}
				else if (name == "rdbBOOTAlarm")
				{
					tbxFilePathBOOT.Foreground = TryFindResource("MEG_HMI_Main_BasicButton_Foreground_default") as SolidColorBrush;
				}
			}
		}

		/// <summary>
		/// Clears only the on-screen choice for the slot named by the sender: the path is emptied,
		/// the upload hint is shown and preview is disabled. No file is deleted here;
		/// Button_Save_Click then stores the slot as "Default" because its path box is empty.
		/// </summary>
		private void Button_SoundEffectDelete_Click(object sender, RoutedEventArgs e)
		{
			if (!bInitial)
			{
				return;
			}
			// Dispatch uses the button's XAML Name, and a sender whose name matches none of the
			// five changes nothing.
			string name = (sender as Button).Name;
			if (!(name == "Button_PowerOnDelete"))
			{
				if (!(name == "Button_CPUAlarmDelete"))
				{
					if (!(name == "Button_DDRAlarmDelete"))
					{
						if (!(name == "Button_VGAAlarmDelete"))
						{
							if (name == "Button_BOOTAlarmDelete")
							{
								tbxFilePathBOOT.Text = "";
								tbxUploadBOOT.Visibility = Visibility.Visible;
								ckbBOOTAlarm_PlaySound.IsEnabled = false;
							}
						}
						else
						{
							tbxFilePathVGA.Text = "";
							tbxUploadVGA.Visibility = Visibility.Visible;
							ckbVGAAlarm_PlaySound.IsEnabled = false;
						}
					}
					else
					{
						tbxFilePathDDR.Text = "";
						tbxUploadDDR.Visibility = Visibility.Visible;
						ckbDDRAlarm_PlaySound.IsEnabled = false;
					}
				}
				else
				{
					tbxFilePathCPU.Text = "";
					tbxUploadCPU.Visibility = Visibility.Visible;
					ckbCPUAlarm_PlaySound.IsEnabled = false;
				}
			}
			else
			{
				tbxFilePathPower.Text = "";
				tbxUploadPower.Visibility = Visibility.Visible;
				ckbPowerOn_PlaySound.IsEnabled = false;
			}
		}

		/// <summary>
		/// Handles a browse for one slot. The sender's name selects the Temp preview file, the
		/// picked file is staged in a fixed folder, FFmpeg writes a five-second mono MP3 preview to
		/// Temp, and the slot's controls are updated. All exceptions are swallowed, and one raised
		/// before the switch leaves the slot's controls as they were.
		/// </summary>
		private void Button_SoundEffectBrowse_Click(object sender, RoutedEventArgs e)
		{
			if (!bInitial)
			{
				return;
			}
			Button button = sender as Button;
			// Strips the seven-character "Button_" prefix. With "Browse" removed below,
			// "Button_CPUAlarmBrowse" becomes "CPUAlarm", and the target is
			// BasePath\LCD\PCM\Temp\CPUAlarm.mp3, the name that Ckb_PlaySound_Checked and
			// Button_Save_Click look for.
			string text = button.Name.Substring(7);
			text = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\Temp\\" + text.Replace("Browse", "") + ".mp3";
			try
			{
				Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
				openFileDialog.DefaultExt = ".mp3";
				openFileDialog.Filter = "Sound Files (*.MP3;*.WAV)|*.MP3;*.WAV";
				if (openFileDialog.ShowDialog().GetValueOrDefault())
				{
					// Staging path, made of the picked file's name inside a fixed folder; FFmpeg
					// reads from here rather than from where the user picked the file.
					string text2 = "C:\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\" + openFileDialog.SafeFileName;
					// If the user picked a file already in the staging folder, the comparison
					// returns zero and the file is used in place. Otherwise any old copy is
					// removed and the picked file is copied over it.
					if (string.Compare(openFileDialog.FileName, text2, StringComparison.OrdinalIgnoreCase) != 0)
					{
						File.Delete(text2);
						File.Copy(openFileDialog.FileName, text2, overwrite: true);
					}
					Process process = new Process();
					ProcessStartInfo processStartInfo = new ProcessStartInfo();
					processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
					processStartInfo.FileName = "\"" + DataCenter._MEG_HMI.FFmpegPath + "\"";
					// The FFmpeg options work as follows: -t 5 keeps only the first five seconds,
					// -y overwrites an existing Temp preview, -vn drops any video or cover-art
					// stream, and the output is mono 44.1 kHz 128 kbit/s MP3. WaitForExit blocks
					// the UI thread until the conversion ends, and the slot below is updated
					// whatever the exit code.
					processStartInfo.Arguments = "-t 5 -hide_banner -y -i \"" + text2 + "\" -vn -ar 44100 -ac 1 -ab 128k -f mp3 \"" + text + "\"";
					process.StartInfo = processStartInfo;
					process.Start();
					process.WaitForExit();
					// The path box shows the path the user picked, not the staging copy or the
					// preview, and Button_Save_Click writes that path to the registry.
					switch (button.Name)
					{
					case "Button_PowerOnBrowse":
						tbxFilePathPower.Text = openFileDialog.FileName;
						tbxUploadPower.Visibility = Visibility.Hidden;
						ckbPowerOn_PlaySound.IsEnabled = true;
						break;
					case "Button_CPUAlarmBrowse":
						tbxFilePathCPU.Text = openFileDialog.FileName;
						tbxUploadCPU.Visibility = Visibility.Hidden;
						ckbCPUAlarm_PlaySound.IsEnabled = true;
						break;
					case "Button_DDRAlarmBrowse":
						tbxFilePathDDR.Text = openFileDialog.FileName;
						tbxUploadDDR.Visibility = Visibility.Hidden;
						ckbDDRAlarm_PlaySound.IsEnabled = true;
						break;
					case "Button_VGAAlarmBrowse":
						tbxFilePathVGA.Text = openFileDialog.FileName;
						tbxUploadVGA.Visibility = Visibility.Hidden;
						ckbVGAAlarm_PlaySound.IsEnabled = true;
						break;
					case "Button_BOOTAlarmBrowse":
						tbxFilePathBOOT.Text = openFileDialog.FileName;
						tbxUploadBOOT.Visibility = Visibility.Hidden;
						ckbBOOTAlarm_PlaySound.IsEnabled = true;
						break;
					}
					// The picked file itself stays when it is the staging copy.
					if (string.Compare(openFileDialog.FileName, text2, StringComparison.OrdinalIgnoreCase) != 0 && File.Exists(text2))
					{
						File.Delete(text2);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Runs when a preview plays to its end. Unchecking the stored checkbox raises
		/// Ckb_PlaySound_Unchecked, which re-enables the other controls.
		/// </summary>
		private void player_MediaEnded(object sender, EventArgs e)
		{
			if (bInitial && !bCKB_Checked)
			{
				ckbPlaySound.IsChecked = false;
			}
		}

		/// <summary>
		/// Allows one preview at a time: it disables every browse button and play checkbox, then
		/// re-enables only the sender, so the user can uncheck it to stop.
		/// </summary>
		private void Ckb_PlaySound_Checked(object sender, RoutedEventArgs e)
		{
			if (!bInitial)
			{
				return;
			}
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
			ckbPlaySound = sender as CheckBox;
			ckbPlaySound.IsEnabled = true;
			string text = "";
			// Each slot prefers the unsaved Temp preview from a browse over the saved MP3 in the
			// PCM folder. If neither exists, text stays empty and nothing plays, and the controls
			// stay locked until the checkbox is unchecked.
			switch (ckbPlaySound.Name)
			{
			case "ckbPowerOn_PlaySound":
				if (File.Exists(DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\Temp\\PowerOn.mp3"))
				{
					text = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\Temp\\PowerOn.mp3";
				}
				else if (File.Exists(DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\PowerOn.mp3"))
				{
					text = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\PowerOn.mp3";
				}
				break;
			case "ckbCPUAlarm_PlaySound":
				if (File.Exists(DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\Temp\\CPUAlarm.mp3"))
				{
					text = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\Temp\\CPUAlarm.mp3";
				}
				else if (File.Exists(DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\CPUAlarm.mp3"))
				{
					text = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\CPUAlarm.mp3";
				}
				break;
			case "ckbDDRAlarm_PlaySound":
				if (File.Exists(DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\Temp\\DDRAlarm.mp3"))
				{
					text = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\Temp\\DDRAlarm.mp3";
				}
				else if (File.Exists(DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\DDRAlarm.mp3"))
				{
					text = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\DDRAlarm.mp3";
				}
				break;
			case "ckbVGAAlarm_PlaySound":
				if (File.Exists(DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\Temp\\VGAAlarm.mp3"))
				{
					text = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\Temp\\VGAAlarm.mp3";
				}
				else if (File.Exists(DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\VGAAlarm.mp3"))
				{
					text = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\VGAAlarm.mp3";
				}
				break;
			case "ckbBOOTAlarm_PlaySound":
				if (File.Exists(DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\Temp\\BOOTAlarm.mp3"))
				{
					text = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\Temp\\BOOTAlarm.mp3";
				}
				else if (File.Exists(DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\BOOTAlarm.mp3"))
				{
					text = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\BOOTAlarm.mp3";
				}
				break;
			}
			if (text != "")
			{
				// player.Open replaces any earlier media, so the single shared player plays only
				// the latest slot.
				player.Open(new Uri(text));
				player.Play();
			}
		}

		/// <summary>
		/// Re-enables every browse button and play checkbox that Ckb_PlaySound_Checked disabled,
		/// whether the user or player_MediaEnded did the unchecking.
		/// </summary>
		private void Ckb_PlaySound_Unchecked(object sender, RoutedEventArgs e)
		{
			if (!bInitial)
			{
				return;
			}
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
			// The flag brackets Stop, so player_MediaEnded leaves the checkbox alone if it is
			// raised during the stop.
			bCKB_Checked = true;
			player.Stop();
			bCKB_Checked = false;
		}

		/// <summary>
		/// Runs the same steps for each slot in turn. It writes the mode value ("User" only when
		/// the user radio button is checked and the path box is non-empty, otherwise "Default"). It
		/// then writes the path box text as the file value, even in default mode. If a Temp preview
		/// exists, it copies the preview over the saved MP3, deletes the Temp copy and converts the
		/// saved MP3 to raw PCM. Each slot's file work has its own try block, so a failure in one
		/// slot does not stop the others.
		/// </summary>
		private void Button_Save_Click(object sender, RoutedEventArgs e)
		{
			if (!bInitial)
			{
				return;
			}
			// The loading overlay and spinner are shown first; only the dispatcher callback queued
			// at the end hides them.
			Canvas_Loading.Visibility = Visibility.Visible;
			story.Begin();
			string text = "";
			string text2 = "";
			string destFileName = "";
			string arg = "";
			// Example: if the user radio button is checked but the delete button has cleared the
			// path, the slot is stored as "Default", and an earlier PowerOn.mp3 and PowerOn.pcm
			// are left on disk.
			if (rdbPowerOn.IsChecked.GetValueOrDefault() && tbxFilePathPower.Text != "")
			{
				UC_MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_PowerOn", "User");
				text += "1;";
			}
			else
			{
				UC_MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_PowerOn", "Default");
				text += "0;";
			}
			UC_MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_PowerOnFile", tbxFilePathPower.Text);
			try
			{
				// Temp holds the browse preview, and the PCM folder holds the saved MP3 and the
				// converted .pcm side by side. The same three names are rebuilt for each slot.
				text2 = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\Temp\\PowerOn.mp3";
				destFileName = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\PowerOn.mp3";
				arg = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\PowerOn.pcm";
				// Without a Temp preview, that is with no browse since the last save or cancel,
				// the saved files are kept as they are.
				if (File.Exists(text2))
				{
					// The copy comes before the delete, so if the copy throws, the Temp preview is
					// kept and the catch skips the conversion.
					File.Copy(text2, destFileName, overwrite: true);
					File.Delete(text2);
					Process process = new Process();
					ProcessStartInfo processStartInfo = new ProcessStartInfo();
					processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
					processStartInfo.FileName = "\"" + DataCenter._MEG_HMI.FFmpegPath + "\"";
					// Converts to headerless signed 16-bit little-endian samples at 8000 Hz, mono;
					// -sn also drops subtitle streams and -y overwrites the previous .pcm. A
					// five-second preview gives at most about 5 × 8000 × 2 = 80,000 bytes.
					processStartInfo.Arguments = "-hide_banner -y -i \"" + destFileName + "\" -vn -sn -c:a pcm_s16le -ar 8000 -ac 1 -f s16le \"" + arg + "\"";
					process.StartInfo = processStartInfo;
					process.Start();
					process.WaitForExit();
				}
			}
			catch
			{
			}
			if (rdbCPUAlarm.IsChecked.GetValueOrDefault() && tbxFilePathCPU.Text != "")
			{
				UC_MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_CPUAlarm", "User");
				text += "1;";
			}
			else
			{
				UC_MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_CPUAlarm", "Default");
				text += "0;";
			}
			UC_MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_CPUAlarmFile", tbxFilePathCPU.Text);
			try
			{
				text2 = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\Temp\\CPUAlarm.mp3";
				destFileName = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\CPUAlarm.mp3";
				arg = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\CPUAlarm.pcm";
				if (File.Exists(text2))
				{
					File.Copy(text2, destFileName, overwrite: true);
					File.Delete(text2);
					Process process2 = new Process();
					ProcessStartInfo processStartInfo2 = new ProcessStartInfo();
					processStartInfo2.WindowStyle = ProcessWindowStyle.Hidden;
					processStartInfo2.FileName = "\"" + DataCenter._MEG_HMI.FFmpegPath + "\"";
					processStartInfo2.Arguments = "-hide_banner -y -i \"" + destFileName + "\" -vn -sn -c:a pcm_s16le -ar 8000 -ac 1 -f s16le \"" + arg + "\"";
					process2.StartInfo = processStartInfo2;
					process2.Start();
					process2.WaitForExit();
				}
			}
			catch
			{
			}
			if (rdbDDRAlarm.IsChecked.GetValueOrDefault() && tbxFilePathDDR.Text != "")
			{
				UC_MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_DDRAlarm", "User");
				text += "1;";
			}
			else
			{
				UC_MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_DDRAlarm", "Default");
				text += "0;";
			}
			UC_MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_DDRAlarmFile", tbxFilePathDDR.Text);
			try
			{
				text2 = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\Temp\\DDRAlarm.mp3";
				destFileName = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\DDRAlarm.mp3";
				arg = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\DDRAlarm.pcm";
				if (File.Exists(text2))
				{
					File.Copy(text2, destFileName, overwrite: true);
					File.Delete(text2);
					Process process3 = new Process();
					ProcessStartInfo processStartInfo3 = new ProcessStartInfo();
					processStartInfo3.WindowStyle = ProcessWindowStyle.Hidden;
					processStartInfo3.FileName = "\"" + DataCenter._MEG_HMI.FFmpegPath + "\"";
					processStartInfo3.Arguments = "-hide_banner -y -i \"" + destFileName + "\" -vn -sn -c:a pcm_s16le -ar 8000 -ac 1 -f s16le \"" + arg + "\"";
					process3.StartInfo = processStartInfo3;
					process3.Start();
					process3.WaitForExit();
				}
			}
			catch
			{
			}
			if (rdbVGAAlarm.IsChecked.GetValueOrDefault() && tbxFilePathVGA.Text != "")
			{
				UC_MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_VGAAlarm", "User");
				text += "1;";
			}
			else
			{
				UC_MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_VGAAlarm", "Default");
				text += "0;";
			}
			UC_MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_VGAAlarmFile", tbxFilePathVGA.Text);
			try
			{
				text2 = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\Temp\\VGAAlarm.mp3";
				destFileName = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\VGAAlarm.mp3";
				arg = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\VGAAlarm.pcm";
				if (File.Exists(text2))
				{
					File.Copy(text2, destFileName, overwrite: true);
					File.Delete(text2);
					Process process4 = new Process();
					ProcessStartInfo processStartInfo4 = new ProcessStartInfo();
					processStartInfo4.WindowStyle = ProcessWindowStyle.Hidden;
					processStartInfo4.FileName = "\"" + DataCenter._MEG_HMI.FFmpegPath + "\"";
					processStartInfo4.Arguments = "-hide_banner -y -i \"" + destFileName + "\" -vn -sn -c:a pcm_s16le -ar 8000 -ac 1 -f s16le \"" + arg + "\"";
					process4.StartInfo = processStartInfo4;
					process4.Start();
					process4.WaitForExit();
				}
			}
			catch
			{
			}
			if (rdbBOOTAlarm.IsChecked.GetValueOrDefault() && tbxFilePathBOOT.Text != "")
			{
				UC_MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_BOOTAlarm", "User");
				text += "1";
			}
			else
			{
				UC_MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_BOOTAlarm", "Default");
				text += "0";
			}
			UC_MEG_HMI.SetRegString(DataCenter._MEG_HMI.MEG_HMI_Path, "AlarmSetting_BOOTAlarmFile", tbxFilePathBOOT.Text);
			try
			{
				text2 = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\Temp\\BOOTAlarm.mp3";
				destFileName = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\BOOTAlarm.mp3";
				arg = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\BOOTAlarm.pcm";
				if (File.Exists(text2))
				{
					File.Copy(text2, destFileName, overwrite: true);
					File.Delete(text2);
					Process process5 = new Process();
					ProcessStartInfo processStartInfo5 = new ProcessStartInfo();
					processStartInfo5.WindowStyle = ProcessWindowStyle.Hidden;
					processStartInfo5.FileName = "\"" + DataCenter._MEG_HMI.FFmpegPath + "\"";
					processStartInfo5.Arguments = "-hide_banner -y -i \"" + destFileName + "\" -vn -sn -c:a pcm_s16le -ar 8000 -ac 1 -f s16le \"" + arg + "\"";
					process5.StartInfo = processStartInfo5;
					process5.Start();
					process5.WaitForExit();
				}
			}
			catch
			{
			}
			// A worker task queues the hide through the dispatcher, so it runs on the UI thread
			// after this handler returns. It stops the spinner, hides the overlay and collapses
			// the editor grid.
			Task.Factory.StartNew(delegate
			{
				Application.Current.Dispatcher.BeginInvoke((Action)delegate
				{
					story.Stop();
					Canvas_Loading.Visibility = Visibility.Collapsed;
					DataCenter._MEG_HMI.gridEditPCM.Visibility = Visibility.Collapsed;
				});
			});
		}

		/// <summary>
		/// Discards unsaved previews by deleting the five Temp MP3 files, each in its own try block
		/// so that one failure does not stop the rest. Registry values, saved MP3 and PCM files and
		/// the on-screen fields are left unchanged.
		/// </summary>
		private void Button_Cancel_Click(object sender, RoutedEventArgs e)
		{
			if (!bInitial)
			{
				return;
			}
			string text = "";
			try
			{
				text = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\Temp\\PowerOn.mp3";
				if (File.Exists(text))
				{
					File.Delete(text);
				}
			}
			catch
			{
			}
			try
			{
				text = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\Temp\\CPUAlarm.mp3";
				if (File.Exists(text))
				{
					File.Delete(text);
				}
			}
			catch
			{
			}
			try
			{
				text = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\Temp\\DDRAlarm.mp3";
				if (File.Exists(text))
				{
					File.Delete(text);
				}
			}
			catch
			{
			}
			try
			{
				text = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\Temp\\VGAAlarm.mp3";
				if (File.Exists(text))
				{
					File.Delete(text);
				}
			}
			catch
			{
			}
			try
			{
				text = DataCenter._MEG_HMI.BasePath + "\\LCD\\PCM\\Temp\\BOOTAlarm.mp3";
				if (File.Exists(text))
				{
					File.Delete(text);
				}
			}
			catch
			{
			}
			// Closes the editor once the Temp files are gone, so the next preview in
			// Ckb_PlaySound_Checked falls back to the saved MP3.
			DataCenter._MEG_HMI.gridEditPCM.Visibility = Visibility.Collapsed;
		}
	}
}
