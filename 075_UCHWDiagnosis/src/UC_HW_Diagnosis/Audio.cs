/*
 * Runs a microphone and speaker check. Type asks the diagnosis service, through
 * CS_CommonAPI.C_Client, which kind of microphone is present. Mic_Start opens the default capture
 * endpoint and starts an MCI recording, so TimerObtainVolume can then read a weighted peak level,
 * and Mic_Close ends the recording. Speaker_C runs Speaker_1_2, which plays one tone on the left
 * channel and then one on the right through the default render endpoint, putting the channel
 * levels back after each tone. The Mute field carries the endpoint's first mute state from
 * Speaker_Sound_1 to Speaker_Sound_2, so those two must run in that order, and Mic_Start and
 * Speaker_1_2 report failures through string status fields instead of throwing.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using CoreAudioApi;

namespace UC_HW_Diagnosis
{
	class Audio
	{
		#region 定義

		#region 使用.dll

		/// <summary>
		/// Imports the ANSI MCI command entry point from winmm; every caller here discards its
		/// return value.
		/// </summary>
		[DllImport("winmm.dll", EntryPoint = "mciSendStringA", ExactSpelling = true,
							CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mciSendString(	//播放音效使用
			string lpstrCommand,
			string lpstrReturnString,
			int uReturnLength,
			int hwndCallback);

		#endregion

		#region Microphone

		/// <summary>
		/// Mic_Start sets this to "D" when the capture setup throws anything other than
		/// UnauthorizedAccessException; nothing in this class sets it back to "E".
		/// </summary>
		internal String mic_device = "E";
		/// <summary>
		/// Default capture endpoint cached by Mic_Start; TimerObtainVolume reads its meter, so
		/// Mic_Start has to run first.
		/// </summary>
		internal MMDevice Dev;
		/// <summary>
		/// Master volume of the capture endpoint as a 0 to 1 scalar, read once in Mic_Start and
		/// used to weight each peak reading.
		/// </summary>
		internal float Scalar;
		/// <summary>
		/// Latest weighted peak from TimerObtainVolume, or 0 when the raw peak is 0.01 or less.
		/// </summary>
		internal float Volume;
		/// <summary>
		/// Mute state of the render endpoint as Speaker_Sound_1 found it; Speaker_Sound_2 writes it
		/// back at the end.
		/// </summary>
		bool Mute;
		internal MMDeviceEnumerator DevEnum;
		/// <summary>
		/// Mic_Start sets this to "X" when it gets UnauthorizedAccessException.
		/// </summary>
		internal String mic_privacy = "X";
		internal int mic_result = 0;
		#endregion

		#region Speaker

		/// <summary>
		/// Set to "E" at the start of each Speaker_1_2 run and to "D" if either tone throws.
		/// </summary>
		internal String speaker_device = "E";
		internal String speaker_choose = "4";
		byte[] ByteBuffer;

		#endregion

		#endregion

		#region 方法
		/// <summary>
		/// Maps the UTF-8 reply to a number: "Internal" gives 1 and "External" gives 2. Any other
		/// text, or a reply of one byte or less, gives 0.
		/// </summary>
		internal int Type()//檢查麥克風類別
		{
			String CheckType = "";
			//HDDiag 確認
			ByteBuffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Audio_Type);

			if (ByteBuffer.Length > 1)
				CheckType = Encoding.UTF8.GetString(ByteBuffer);
			if (CheckType == "Internal")
				return 1;
			else if (CheckType == "External")
				return 2;
			else
				return 0;
		}

		internal void Mic_Start()//開始錄音
		{
			mic_result = 0;
			try
			{
				DevEnum = new MMDeviceEnumerator();
				Dev = DevEnum.GetDefaultAudioEndpoint(EDataFlow.eCapture, ERole.eMultimedia);
				Scalar = Dev.AudioEndpointVolume.MasterVolumeLevelScalar;
				// Opens a new waveaudio device under the alias MIC_Test, which is the same alias
				// Mic_Close closes.
				mciSendString("open new Type waveaudio Alias MIC_Test", "", 0, 0);
				mciSendString("record MIC_Test", "", 0, 0);
			}
			catch (UnauthorizedAccessException)
			{
				// Returns early and leaves mic_device unchanged, so a privacy refusal is not
				// counted as a device failure.
				mic_privacy = "X";
				return;
			}
			catch
			{
				mic_device = "D";
			}
		}

		/// <summary>
		/// Readings of 0.01 or less count as silence. For example, a peak of 0.5 with Scalar 0.8
		/// gives Volume 0.4. Any exception, for example Dev still being null, leaves Volume as it
		/// was.
		/// </summary>
		internal void TimerObtainVolume()
		{
			try
			{
				if (Dev.AudioMeterInformation.MasterPeakValue > 0.01)
					Volume = Dev.AudioMeterInformation.MasterPeakValue * Scalar;
				else
					Volume = 0;
			}
			catch { }
		}

		/// <summary>
		/// Closes the MIC_Test recording and ignores any error.
		/// </summary>
		internal void Mic_Close()//關閉錄音
		{
			try
			{
				mciSendString("close MIC_Test", "", 0, 0);
			}
			catch { }
		}

		internal void Speaker_C()
		{
			Speaker_1_2();
		}

		/// <summary>
		/// Plays the first tone on the left channel only. It saves both channel levels and the mute
		/// state, unmutes, sets right to 0 and left to 0.7, plays, and then restores the two
		/// levels. Mute is left off here and is only restored by Speaker_Sound_2.
		/// </summary>
		internal void Speaker_Sound_1()
		{
			MMDeviceEnumerator DevEnum = new MMDeviceEnumerator();

			DevEnum.EnumerateAudioEndPoints(EDataFlow.eRender, EDeviceState.DEVICE_STATE_NOTPRESENT);
			MMDevice DevReendering = DevEnum.GetDefaultAudioEndpoint(EDataFlow.eRender, ERole.eMultimedia);

			float Right = DevReendering.AudioEndpointVolume.RightChannelVolumeLevelScalar;
			float Left = DevReendering.AudioEndpointVolume.LeftChannelVolumeLevelScalar;

			Mute = DevReendering.AudioEndpointVolume.Mute;
			if (Mute)
				DevReendering.AudioEndpointVolume.Mute = false;

			DevReendering.AudioEndpointVolume.RightChannelVolumeLevelScalar = 0F;
			DevReendering.AudioEndpointVolume.LeftChannelVolumeLevelScalar = 0.7F;

			// Plays One-mod.wav under Program Files (x86) and falls back to 1.wav when that file
			// is absent. Both branches open the file as temp_music, play it, block this thread for
			// 2000 ms, and close it.
			String tone1 = System.Environment.ExpandEnvironmentVariables(@"%ProgramFiles(x86)%\MSI\PELRAVEL Center\HW Diagnosis\Audio\One-mod.wav");
			if (!System.IO.File.Exists(tone1))
			{
				tone1 = System.Environment.ExpandEnvironmentVariables(@"%ProgramFiles(x86)%\MSI\PELRAVEL Center\HW Diagnosis\Audio\1.wav");
				mciSendString("open \"" + tone1 + "\" alias temp_music", null, 0, 0);
				mciSendString("play temp_music", " ", 0, 0);
				System.Threading.Thread.Sleep(2000);
				mciSendString("close temp_music", " ", 0, 0);
			}
			else
			{//Mod 為這版新的檔案，方便使用者以及後續轉換
				mciSendString("open \"" + tone1 + "\" alias temp_music", " ", 0, 0);
				mciSendString("play temp_music", " ", 0, 0);
				System.Threading.Thread.Sleep(2000);
				mciSendString("close temp_music", " ", 0, 0);
			}
			DevReendering.AudioEndpointVolume.RightChannelVolumeLevelScalar = Right;
			DevReendering.AudioEndpointVolume.LeftChannelVolumeLevelScalar = Left;
		}

		/// <summary>
		/// Mirror of Speaker_Sound_1 that plays on the right channel at 0.7 with left at 0. When
		/// called on its own, it writes back whatever Mute last held, which is false by default.
		/// </summary>
		internal void Speaker_Sound_2()
		{
			MMDeviceEnumerator DevEnum = new MMDeviceEnumerator();

			MMDevice DevReendering = DevEnum.GetDefaultAudioEndpoint(EDataFlow.eRender, ERole.eMultimedia);

			float Right = DevReendering.AudioEndpointVolume.RightChannelVolumeLevelScalar;
			float Left = DevReendering.AudioEndpointVolume.LeftChannelVolumeLevelScalar;

			DevReendering.AudioEndpointVolume.RightChannelVolumeLevelScalar = 0.7F;
			DevReendering.AudioEndpointVolume.LeftChannelVolumeLevelScalar = 0F;

			String tone2 = System.Environment.ExpandEnvironmentVariables(@"%ProgramFiles(x86)%\MSI\PELRAVEL Center\HW Diagnosis\Audio\Two-mod.wav");
			if (!System.IO.File.Exists(tone2))
			{
				tone2 = System.Environment.ExpandEnvironmentVariables(@"%ProgramFiles(x86)%\MSI\PELRAVEL Center\HW Diagnosis\Audio\2.wav");
				mciSendString("open \"" + tone2 + "\" alias temp_music", null, 0, 0);
				mciSendString("play temp_music", " ", 0, 0);
				System.Threading.Thread.Sleep(2000);
				mciSendString("close temp_music", " ", 0, 0);
			}
			else
			{//MOd 為這版新的檔案，方便使用者以及後續轉換
				mciSendString("open \"" + tone2 + "\" alias temp_music", " ", 0, 0);
				mciSendString("play temp_music", " ", 0, 0);
				System.Threading.Thread.Sleep(2000);
				mciSendString("close temp_music", " ", 0, 0);
			}
			DevReendering.AudioEndpointVolume.RightChannelVolumeLevelScalar = Right;
			DevReendering.AudioEndpointVolume.LeftChannelVolumeLevelScalar = Left;
			DevReendering.AudioEndpointVolume.Mute = Mute;
		}

		/// <summary>
		/// Order matters because Speaker_Sound_2 restores the mute state that Speaker_Sound_1
		/// saved.
		/// </summary>
		internal void Speaker_1_2()
		{
			try
			{
				speaker_device = "E";
				Speaker_Sound_1();
				Speaker_Sound_2();
			}
			catch
			{
				speaker_device = "D";
			}
		}

		#endregion
	}
}
