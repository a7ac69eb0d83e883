/*
 * Listens for a wake word by running an external command-line tool and reading its output, then
 * starts continuous speech recognition when a wake phrase is matched. It also reacts to power
 * suspend and resume, and reads per-app voice toggles from the registry and from game data fetched
 * through C_Client. voice_controller_init blocks for the tool's whole lifetime and is run on
 * Thread_USB_Device. On resume, the power handler kills the tool, joins that thread and starts a
 * new one. Several fields are shared between these paths: bSuspend gates the registry readers, the
 * output handler sets IsTriggerCommand and IsVocieControllerWorking, and bVoiceToggleEnabled is
 * written by both UpdateGameDataSettings and UpdateVoiceCommandGuidEnabled, so whichever runs last
 * decides its value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Management;
using System.Speech.Recognition;
using CS_CommonAPI;
using Microsoft.Win32;
using System.Reflection;


namespace VoiceCommand
{
    /// <summary>
    /// Native imports from API_Sound.dll; the registry key argument is marshalled as a BSTR, which
    /// overrides CharSet.Ansi for that parameter.
    /// </summary>
    public static class CSound
    {
        [DllImport(@"API_Sound.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void RegisterNotificationClient([MarshalAs(UnmanagedType.BStr)] string sRegistryKey);
        [DllImport(@"API_Sound.dll")]
        public static extern void UnregisterNotificationClient();
    }
    public enum USBEventType
    {
        Unknow = 0,
        CreationEvent = 1,
        DeletionEvent = 2
    }
    /// <summary>
    /// Same names and numbers as the nested PowerEvent enum; GetPowerEventType returns the nested
    /// one, not this one.
    /// </summary>
    public enum PowerEventType
    {
        Unknow = 0,
        EnteringSuspend = 4,
        ResumeFromSuspend = 7,
        PowerStatusChange = 10,
        OEMEvent = 11,
        ResumeAutomatic = 18
    }

    public class Class_Voice_Listen
    {
#region Define Online_GameData
        /// <summary>
        /// The DataMember names set the serialized keys, so JSON key "SOption" fills SupportOption
        /// and "DefaultIcon" fills List_DefaultIcon.
        /// </summary>
        [DataContract(Name = "Online_GameData")]
        public class Online_GameDataV2
        {
            [DataContract(Name = "CommonDefine")]
            public class CommonDefine
            {
                [DataMember(Name = "Title")]
                public string Title { get; set; }
                [DataMember(Name = "Description")]
                public string Description { get; set; }

                /// <summary>
                /// MemberwiseClone copies the two string references; because strings are immutable,
                /// the copy behaves independently.
                /// </summary>
                public CommonDefine Clone()
                {
                    return (CommonDefine)this.MemberwiseClone();
                }
            }
            [DataContract(Name = "GameData")]
            public class GameData
            {
                [DataMember(Name = "GUID")]
                public string GUID { get; set; }
                [DataMember(Name = "Platform")]
                public int Platform { get; set; }
                [DataMember(Name = "RegName")]
                public string RegName { get; set; }
                [DataMember(Name = "FullPath")]
                public string FullPath { get; set; }
                [DataMember(Name = "File")]
                public string File { get; set; }
                [DataMember(Name = "Display")]
                public string Display { get; set; }
                [DataMember(Name = "Icon")]
                public string Icon { get; set; }
                [DataMember(Name = "Description")]
                public string Description { get; set; }
                [DataMember(Name = "Type")]
                public int Type { get; set; }
                [DataMember(Name = "SOption")]
                public int[] SupportOption { get; set; }
                [DataMember(Name = "Enabled")]
                public bool Enabled { get; set; }
                [DataMember(Name = "Installed")]
                public bool Installed { get; set; }
                /// <summary>
                /// Positions in this array line up with entries of List_Option;
                /// UpdateGameDataSettings reads Option[iVoiceCommandOptionIndex].
                /// </summary>
                [DataMember(Name = "Option")]
                public bool[] Option { get; set; }
            }

            [DataMember(Name = "Enabled")]
            public bool Enabled { get; set; }
            [DataMember(Name = "DefaultIcon")]
            public List<string> List_DefaultIcon { get; set; }
            [DataMember(Name = "Option")]
            public List<CommonDefine> List_Option { get; set; }
            [DataMember(Name = "Data")]
            public List<GameData> List_GameData { get; set; }
            /// <summary>
            /// Builds new lists and arrays for icons, game entries and their Option/SupportOption,
            /// so editing them does not touch the source. Every list, plus each entry's Option and
            /// SupportOption, must be non-null, because ToList, ToArray and foreach throw on null.
            /// </summary>
            public Online_GameDataV2 Clone()
            {
                Online_GameDataV2 DeepCopy_Online_GameData = new Online_GameDataV2();
                DeepCopy_Online_GameData.Enabled = this.Enabled;
                DeepCopy_Online_GameData.List_DefaultIcon = this.List_DefaultIcon.ToList();
                DeepCopy_Online_GameData.List_GameData = new List<GameData>();
                foreach (var DefaultGameDatas in this.List_GameData)
                {
                    GameData _DefaultGameDatas = new GameData();
                    _DefaultGameDatas.GUID = DefaultGameDatas.GUID;
                    _DefaultGameDatas.Enabled = DefaultGameDatas.Enabled;
                    _DefaultGameDatas.Display = DefaultGameDatas.Display;
                    _DefaultGameDatas.Description = DefaultGameDatas.Description;
                    _DefaultGameDatas.File = DefaultGameDatas.File;
                    _DefaultGameDatas.FullPath = DefaultGameDatas.FullPath;
                    _DefaultGameDatas.Icon = DefaultGameDatas.Icon;
                    _DefaultGameDatas.Installed = DefaultGameDatas.Installed;
                    _DefaultGameDatas.Option = DefaultGameDatas.Option.ToArray();
                    _DefaultGameDatas.Platform = DefaultGameDatas.Platform;
                    _DefaultGameDatas.RegName = DefaultGameDatas.RegName;
                    _DefaultGameDatas.Type = DefaultGameDatas.Type;
                    _DefaultGameDatas.SupportOption = DefaultGameDatas.SupportOption.ToArray();
                    DeepCopy_Online_GameData.List_GameData.Add(_DefaultGameDatas);
                }

                DeepCopy_Online_GameData.List_Option = new List<CommonDefine>();
                foreach (var _Option in this.List_Option)
                {
                    // Entries are added by reference, so the copy and the source share the same
                    // CommonDefine objects; CommonDefine.Clone is not called here.
                    DeepCopy_Online_GameData.List_Option.Add(_Option);
                }
                return DeepCopy_Online_GameData;
            }
        }
#endregion
#region Define Enum_PlatformType
        public enum Enum_PlatformType
        {
            UnKnow = 0,
            NB = 1,
            NotSupportNB = 2,
            SPB = 3,
            MB = 4,
            MIA = 5
        }
#endregion
#region Define Enum_Category
        public enum Enum_Category
        {
            Unknown = 0,
            Games = 1,
            Apps = 2
        }
#endregion
        public static readonly string sAppVersion = Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.Revision.ToString().PadLeft(2, '0');
        /// <summary>
        /// The static token serves the static recognizer_installedRecognizers (profile path and
        /// log). The instance sAppToken below is used for logs, the GUID match in game data and the
        /// per-app registry subkey.
        /// </summary>
        protected static string sCurrentAppToken = "";
        protected string sAppToken = "";
        /// <summary>
        /// Shared by all instances; filled by recognizer_installedRecognizers with cultures that
        /// are both installed and have a profile file.
        /// </summary>
        public static List<String> List_Culture = null;
        protected static string sCurrentLocale = "";
        protected static string sCurrentMode = "";
        protected static string sKeyPath = "";
        protected static string sQueryPath = "";
        /// <summary>
        /// Forms a segment of every registry path read below: sKeyPath + sQueryName +
        /// "\\Component\\...".
        /// </summary>
        protected static string sQueryName = "PELRAVEL Center";
        protected string VoiceIC_WorkDir = string.Empty;
        protected string VoiceIC_Argument = string.Empty;
        /// <summary>
        /// Decides which Category value is written as a registry default and whether a wake-word
        /// match also raises VoiceEventHandler.
        /// </summary>
        protected Enum_Category enum_Category = Enum_Category.Unknown;
        protected float Conf_Keyword;
        protected float Conf_Command;
        protected bool IsAlwaysListen = false;
        protected bool IsListening = false;
        protected bool IsTriggerCommand = false;
        protected bool IsVoiceDemo = false;
        /// <summary>
        /// Set true or false only from the tool's output lines, in VoiceControllerOutputHandler.
        /// </summary>
        protected bool IsVocieControllerWorking = false;
        protected SpeechRecognitionEngine recognizer;
        protected EventHandler VoiceEventHandler;
        /// <summary>
        /// Runs voice_controller_init; the resume handler restarts it only when this is non-null.
        /// </summary>
        protected Thread Thread_USB_Device;
        /// <summary>
        /// Request id passed to C_Client.SendData when fetching game data.
        /// </summary>
        protected int iGameDataID = 1001;
        /// <summary>
        /// Stays -1 until a "Voice Command" option is found; later refreshes that find none keep
        /// the previous index.
        /// </summary>
        protected int iVoiceCommandOptionIndex = -1;
        /// <summary>
        /// While true, UpdateVoiceCommandEnabled and UpdateVoiceCommandGuidEnabled do nothing and
        /// the toggles keep their last values.
        /// </summary>
        protected bool bSuspend = false;
        protected bool bVoiceCommandEnabled = true;
        /// <summary>
        /// Per-app toggle, written from game data and from the per-app registry key.
        /// </summary>
        protected bool bVoiceToggleEnabled = true;
        protected string sGameDataRegkey = string.Empty;
        protected object refresh_locker = new object();
        protected ManagementEventWatcher DefaultAudio_EventWatcher = null;
        protected ManagementEventWatcher GameModeSettings_EventWatcher = null;
        protected ManagementEventWatcher VoiceCommand_EventWatcher = null;
        protected ManagementEventWatcher VoiceSettings_EventWatcher = null;
        protected ManagementEventWatcher VoiceReload_EventWatcher = null;
        protected ManagementEventWatcher VoiceConfidence_EventWatcher = null;
        protected Online_GameDataV2 GameData;

        /// <summary>
        /// Numbering matches PowerEventType; GetPowerEventType parses WMI EventType values
        /// against these, so both suspend and resume codes must stay 4 and 7.
        /// </summary>
        public enum PowerEvent
        {
            Unknow = 0,
            EnteringSuspend = 4,
            ResumeFromSuspend = 7,
            PowerStatusChange = 10,
            OEMEvent = 11,
            ResumeAutomatic = 18
        }
        /// <summary>
        /// Clears and refills the same list object rather than replacing it, so any caller holding
        /// List_Culture sees the new contents. sCurrentAppToken must be set first, because it is
        /// part of the profile path.
        /// </summary>
        public static void recognizer_installedRecognizers()
        {
            CLog.Print(sCurrentAppToken, ">> detect installed recognizers.");
            if (List_Culture != null)
            {
                List_Culture.Clear();
            }
            else
            {
                List_Culture = new List<String>();
            }
            foreach (RecognizerInfo _RecognizerInfo in SpeechRecognitionEngine.InstalledRecognizers())
            {
                // File.Exists is false for directories, so a profile must be a file named after
                // the culture, e.g. culture en-US needs profiles\<token>\en-US under the base
                // directory.
                if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "profiles\\" + sCurrentAppToken + "\\" + _RecognizerInfo.Culture.Name))
                {
                    CLog.Print(sCurrentAppToken, "   - " + _RecognizerInfo.Culture.Name + " (support)");
                    List_Culture.Add(_RecognizerInfo.Culture.Name);
                }
                else
                {
                    CLog.Print(sCurrentAppToken, "   - " + _RecognizerInfo.Culture.Name + " (not support)");
                }
            }
        }
        /// <summary>
        /// Parses the WMI EventType text by name or number. "4" gives EnteringSuspend; "9" parses
        /// to an undefined value 9 that matches no case in the handler; an unparsable value leaves
        /// the default Unknow.
        /// </summary>
        public PowerEvent GetPowerEventType(EventArrivedEventArgs In_EventArrivedEventArgs)
        {
            PowerEvent Rtn_PowerEvent = PowerEvent.Unknow;
            // Disposing the event object after the single read releases the WMI object.
            using (ManagementBaseObject _Event = In_EventArrivedEventArgs.NewEvent)
            {
                Enum.TryParse<PowerEvent>(Convert.ToString(_Event["EventType"]), true, out Rtn_PowerEvent);
            }
            return Rtn_PowerEvent;
        }
        /// <summary>
        /// Acts only on entering suspend and resume from suspend; ResumeAutomatic, status changes
        /// and any other value are ignored.
        /// </summary>
        internal void PowerEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            switch (GetPowerEventType(e))
            {
                case PowerEvent.EnteringSuspend:
                    {
                        CLog.Print(sAppToken, ">> power state entering the suspend.");
                        // Stops the registry readers from updating toggles until the resume event
                        // clears this.
                        bSuspend = true;
                    }
                    break;
                case PowerEvent.ResumeFromSuspend:
                    {
                        CLog.Print(sAppToken, ">> power state resume from the suspend.");
                        bSuspend = false;
                        if (Thread_USB_Device != null)
                        {
                            CLog.Print(sAppToken, ">> voice controller restart.");
                            // The running wake-word tool is ended so the controller thread returns
                            // from WaitForExit.
                            foreach (Process _Proc in Process.GetProcessesByName("ndp10x_winapp"))
                            {
                                try
                                {
                                    _Proc.Kill();
                                }
                                catch (Exception ex)
                                {
                                    CLog.Print(sAppToken, ">> " + ex.Message);
                                }
                            }
                            // Blocks this handler until the old thread's WaitForExit returns, so
                            // only one controller thread runs when the new one starts.
                            Thread_USB_Device.Join();
                            Thread_USB_Device = new Thread(voice_controller_init);
                            Thread_USB_Device.Start();
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Blocks until the launched process exits, which is why it runs on its own thread. It
        /// kills any running copy of the wake-word tool first, so only one instance is listening.
        /// </summary>
        protected void voice_controller_init()
        {
            Process[] _process = Process.GetProcessesByName("ndp10x_winapp");
            int iCount = _process.Count();
            for (int i = 0; i < iCount; i++)
            {
                _process[i].Kill();
            }
            string sLine = "";
            // If cmd.txt exists and is not empty, its text overrides the configured argument.
            string sCmdTxt = AppDomain.CurrentDomain.BaseDirectory + "app/cmd.txt";
            if (File.Exists(sCmdTxt))
            {
                sLine = File.ReadAllText(sCmdTxt);
            }

            var process = new Process();
            process.StartInfo.WorkingDirectory = VoiceIC_WorkDir;
            process.StartInfo.FileName = "cmd.exe";
            // With no override, e.g. VoiceIC_Argument "tool.exe -a" becomes "/c tool.exe -a", so
            // cmd.exe exits when the tool does.
            if (string.IsNullOrEmpty(sLine))
            {
                process.StartInfo.Arguments = "/c " + VoiceIC_Argument;
            }
            else
            {
                CLog.Print(sAppToken, ">> run as cmd.txt");
                // The file's text replaces the whole argument string; no "/c " is added in front
                // of it.
                process.StartInfo.Arguments = sLine;
            }
            // Redirecting output requires UseShellExecute false; CreateNoWindow keeps the console
            // hidden.
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.CreateNoWindow = true;
            // Both streams go to the same handler, so a marker text counts whether it arrives on
            // stdout or stderr.
            process.OutputDataReceived += VoiceControllerOutputHandler;
            process.ErrorDataReceived += VoiceControllerOutputHandler;
            process.Start();
            // Asynchronous line reads can only begin after Start; each line is then delivered to
            // the handler on a separate thread.
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            // With asynchronous reads active, the parameterless WaitForExit also waits until both
            // redirected streams reach their end.
            process.WaitForExit();
            process.Close();
            CLog.Print(sAppToken, ">> voice controller termination.");
        }
        /// <summary>
        /// Matches lowercase substrings anywhere in the line. For example, "Keyword MATCH: Hey
        /// Lucky" contains "match", "hey" and "lucky", so it triggers. "match found" with no wake
        /// phrase does nothing. "failed" is only checked on lines without "match".
        /// </summary>
        private void VoiceControllerOutputHandler(object sendingProcess, DataReceivedEventArgs outLine)
        {
            // A null line marks the end of a redirected stream.
            if (outLine.Data != null)
            {
                if (outLine.Data.Trim().ToLower().IndexOf("match") >= 0) //Found keyword
                {
                    if (outLine.Data.Trim().ToLower().IndexOf("alexa") >= 0 ||
                        (outLine.Data.Trim().ToLower().IndexOf("hey") >= 0 && outLine.Data.Trim().ToLower().IndexOf("lucky") >= 0))
                    {
                        try
                        {
                            CLog.Print(sAppToken, ">> voice controller trigger (" + sCurrentLocale + ")");
                            IsTriggerCommand = true;
                            // Starts the engine only when a locale is set, a recognizer exists and
                            // it is not already listening. Starting an engine that is already
                            // recognizing throws, and the catch below would log that as EX7.
                            if (!string.IsNullOrEmpty(sCurrentLocale) && recognizer != null && !IsListening)
                            {
                                recognizer.RecognizeAsync(RecognizeMode.Multiple);   // 啟動持續辨識
                            }
                            // In demo mode or for the Apps category the handler is raised with
                            // "kw_"; for Games only IsTriggerCommand is set here.
                            if (IsVoiceDemo || enum_Category == Enum_Category.Apps)
                            {
                                VoiceEventHandler("kw_", new EventArgs());
                            }
                        }
                        catch (Exception ex) //recognizer error
                        {
                            CLog.Print(sAppToken, ">> [EX7] " + ex.Message);
                        }
                    }
                }
                else
                {
                    if (outLine.Data.Trim().ToLower().IndexOf("waiting for keyword") >= 0)
                    {
                        CLog.Print(sAppToken, ">> voice controller init successful.");
                        IsVocieControllerWorking = true;
                    }
                    else if (outLine.Data.Trim().ToLower().IndexOf("failed") >= 0)
                    {
                        CLog.Print(sAppToken, ">> voice controller init failed.");
                        IsVocieControllerWorking = false;
                    }
                }
            }
        }
        /// <summary>
        /// Fetches game data JSON, finds the position of the "Voice Command" option, then copies
        /// that option's value for the installed entry whose GUID matches sAppToken into
        /// bVoiceToggleEnabled.
        /// </summary>
        protected void UpdateGameDataSettings()
        {
            byte[] bData = C_Client.SendData(iGameDataID, new byte[] { 0x00, 0x01 });
            // A null or empty reply leaves GameData and the toggle unchanged.
            if (bData != null && bData.Length != 0)
            {
                string rtn_DataString = Encoding.UTF8.GetString(bData);
                try
                {
                    // If parsing throws, GameData keeps whatever it held before, and the steps
                    // below run on that older data.
                    GameData = EX_JSON.JSONDeSerializer<Online_GameDataV2>(rtn_DataString);
                }
                catch (Exception ex)
                {
                    CLog.Print(sAppToken, ">> [EX8] Parse Game Data (" + ex.Message + ")");
                }
                if (GameData != null)
                {
                    if (GameData.List_Option != null)
                    {
                        for (int _Index = 0; _Index < GameData.List_Option.Count; _Index++)
                        {
                            // The title comparison is exact and case-sensitive; the first match
                            // wins.
                            if (GameData.List_Option.ElementAt(_Index).Title == "Voice Command")
                            {
                                iVoiceCommandOptionIndex = _Index;
                                CLog.Print(sAppToken, string.Format(">> Voice Command option index = {0}", iVoiceCommandOptionIndex.ToString()));
                                break;
                            }
                        }
                    }
                    if (iVoiceCommandOptionIndex >= 0 && GameData.List_GameData != null && GameData.List_GameData.Count > 0)
                    {
                        for (int _Index = 0; _Index < GameData.List_GameData.Count; _Index++)
                        {
                            // The entry must be installed and its GUID must equal sAppToken,
                            // ignoring case; a null GUID is skipped before Equals is called.
                            if (GameData.List_GameData.ElementAt(_Index).Installed && GameData.List_GameData.ElementAt(_Index).GUID != null && GameData.List_GameData.ElementAt(_Index).GUID.Equals(sAppToken, StringComparison.OrdinalIgnoreCase))
                            {
                                // The entry's Option array must have more than
                                // iVoiceCommandOptionIndex elements, e.g. index 2 needs at least 3
                                // values.
                                if (GameData.List_GameData.ElementAt(_Index).Option[iVoiceCommandOptionIndex])
                                {
                                    bVoiceToggleEnabled = true;
                                    CLog.Print(sAppToken, ">> Gaming mode toggle enabled.");
                                }
                                else
                                {
                                    bVoiceToggleEnabled = false;
                                    CLog.Print(sAppToken, ">> Gaming mode toggle disabled.");
                                }
                                // Stops at the first matching entry, so later duplicates are
                                // ignored; if nothing matches, bVoiceToggleEnabled keeps its
                                // value.
                                return;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads the global toggle from an HKLM key opened for writing. If the key is missing,
        /// nothing changes.
        /// </summary>
        protected void UpdateVoiceCommandEnabled()
        {
            if (!bSuspend)
            {
                using (RegistryKey Reg_GetMicInfo = Registry.LocalMachine.OpenSubKey(sKeyPath + sQueryName + "\\Component\\" + "Voice Command", true))
                {
                    if (Reg_GetMicInfo != null)
                    {
                        object tmpObj = Reg_GetMicInfo.GetValue("IsVoiceCommandEnabled");
                        if (tmpObj != null)
                        {
                            // ToString makes a string "1" and a DWORD 1 both count as enabled; any
                            // other value disables.
                            if (tmpObj.ToString().Equals("1"))
                            {
                                bVoiceCommandEnabled = true;
                                CLog.Print(sAppToken, ">> Voice Command toggle enabled.");
                            }
                            else
                            {
                                bVoiceCommandEnabled = false;
                                CLog.Print(sAppToken, ">> Voice Command toggle disabled.");
                            }
                        }
                        else
                        {
                            // A missing value is created as the string "1", so the toggle defaults
                            // to enabled.
                            Reg_GetMicInfo.SetValue("IsVoiceCommandEnabled", "1");
                            bVoiceCommandEnabled = true;
                            CLog.Print(sAppToken, ">> Voice Command toggle enabled.");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads the per-app toggle from Settings\&lt;sAppToken&gt;. If the key exists but has no
        /// Enabled value, it writes defaults for the category. If the key is missing, it creates
        /// the key under Settings and writes the same defaults.
        /// </summary>
        protected void UpdateVoiceCommandGuidEnabled()
        {
            if (!bSuspend)
            {
                using (RegistryKey Reg_GetMicInfo = Registry.LocalMachine.OpenSubKey(sKeyPath + sQueryName + "\\Component\\" + "Voice Control\\Settings\\" + sAppToken, true))
                {
                    if (Reg_GetMicInfo != null)
                    {
                        object tmpObj = Reg_GetMicInfo.GetValue("Enabled");
                        if (tmpObj != null)
                        {
                            if (tmpObj.ToString().Equals("1"))
                            {
                                bVoiceToggleEnabled = true;
                                CLog.Print(sAppToken, ">> Voice Command profile toggle enabled.");
                            }
                            else
                            {
                                bVoiceToggleEnabled = false;
                                CLog.Print(sAppToken, ">> Voice Command profile toggle disabled.");
                            }
                        }
                        else
                        {
                            // With category Unknown nothing is written and bVoiceToggleEnabled
                            // keeps its value.
                            if (enum_Category == Enum_Category.Games)
                            {
                                Reg_GetMicInfo.SetValue("Category", "Games");
                                Reg_GetMicInfo.SetValue("Enabled", "1");
                                bVoiceToggleEnabled = true;
                                CLog.Print(sAppToken, ">> Voice Command profile toggle enabled.");
                            }
                            else if (enum_Category == Enum_Category.Apps)
                            {
                                Reg_GetMicInfo.SetValue("Category", "Apps");
                                Reg_GetMicInfo.SetValue("Enabled", "1");
                                bVoiceToggleEnabled = true;
                                CLog.Print(sAppToken, ">> Voice Command profile toggle enabled.");
                            }
                        }
                    }
                    else
                    {
                        // Works only if the parent Settings key exists; otherwise nothing is
                        // created and the toggle is unchanged.
                        using (RegistryKey Reg_GetMicInfo_1 = Registry.LocalMachine.OpenSubKey(sKeyPath + sQueryName + "\\Component\\" + "Voice Control\\Settings", true))
                        {
                            if (Reg_GetMicInfo_1 != null)
                            {
                                // CreateSubKey opens the subkey if it already exists, or creates
                                // it with write access.
                                RegistryKey _Key = Reg_GetMicInfo_1.CreateSubKey(sAppToken, true);
                                // The new key is reopened by its full path, and the defaults are
                                // written through this handle.
                                using (RegistryKey Reg_GetMicInfo_2 = Registry.LocalMachine.OpenSubKey(sKeyPath + sQueryName + "\\Component\\" + "Voice Control\\Settings\\" + sAppToken, true))
                                {
                                    if (Reg_GetMicInfo_2 != null)
                                    {
                                        if (enum_Category == Enum_Category.Games)
                                        {
                                            Reg_GetMicInfo_2.SetValue("Category", "Games");
                                            Reg_GetMicInfo_2.SetValue("Enabled", "1");
                                            bVoiceToggleEnabled = true;
                                            CLog.Print(sAppToken, ">> Voice Command profile toggle enabled.");
                                        }
                                        else if (enum_Category == Enum_Category.Apps)
                                        {
                                            Reg_GetMicInfo_2.SetValue("Category", "Apps");
                                            Reg_GetMicInfo_2.SetValue("Enabled", "1"); ;
                                            bVoiceToggleEnabled = true;
                                            CLog.Print(sAppToken, ">> Voice Command profile toggle enabled.");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
