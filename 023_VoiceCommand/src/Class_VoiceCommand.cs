/*
 * Builds a voice-command front end on System.Speech. The constructor records the app token and an
 * optional handler, picks a profile category, and sets up WMI registry-change watchers under HKLM
 * so that thresholds, enable flags, the default microphone, profile reloads and game data are
 * picked up while running. recognizer_init is the only method here that sets sCurrentLocale, and
 * recognizer_control_mode, recognizer_start and recognizer_stop return early while it is empty.
 * Each recognized phrase goes through recognizer_SpeechRecognized, which filters it by enable
 * flags, mode, keyword marker and confidence before raising VoiceEventHandler. recognizer_release
 * stops the notifications and disposes the engine and watchers, then ends the external controller
 * process and its thread.
 */
using CS_CommonAPI;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.Speech.Recognition;
using System.Speech.Recognition.SrgsGrammar;
using System.Threading;
using System.Threading.Tasks;

namespace VoiceCommand
{
    /// <summary>
    /// Derives from Class_Voice_Listen, and reads and writes its members directly: the recognizer,
    /// listening flags, confidence thresholds, watcher fields and the registry path parts sKeyPath,
    /// sQueryPath and sQueryName.
    /// </summary>
    public class Class_VoiceCommand : Class_Voice_Listen
    {
        /// <summary>
        /// Setup runs in a fixed order: token and handler, demo detection, category, registry view,
        /// Voice Control watchers with their initial values, the Voice Command watcher, game data,
        /// USB controller detection, and last the power watcher. A watcher is created only when its
        /// registry key exists, so any watcher field may stay null, and recognizer_release checks
        /// each one for null.
        /// </summary>
        public Class_VoiceCommand(string _sAppToken, EventHandler _VoiceEventHandler)
        {
            CLog.Print(_sAppToken, ">> ======================================================================");
            CLog.Print(_sAppToken, ">> Init voice control library.");

            // The token also tags every log line and names the per-app subkey under Settings that
            // the Enabled watcher follows.
            sAppToken = _sAppToken;
            sCurrentAppToken = _sAppToken;
            if (_VoiceEventHandler != null)
            {
                // Using += keeps any handlers already attached. A null argument attaches nothing,
                // and recognizer_SpeechRecognized then drops every result because it checks
                // VoiceEventHandler for null.
                VoiceEventHandler += _VoiceEventHandler;
            }

            // Check the process name of voice demo
            if (Process.GetProcessesByName("VoiceDemo").Length > 0)
            {
                // This check runs once, so a VoiceDemo process started later is not detected.
                // While the flag is set, results are raised with the spoken Text rather than the
                // semantic value.
                IsVoiceDemo = true;
                CLog.Print(sAppToken, ">> VoiceDemo is running.");
            }

            // Check voice profile category
            if (enum_Category == Enum_Category.Unknown)
            {
                // The category is decided only while it is still Unknown. Any token containing this
                // fragment is treated as Games, and every other token as Apps.
                if (sAppToken.IndexOf("95324862-6f3f-47ab-a988") >= 0)
                {
                    enum_Category = Enum_Category.Games;
                    CLog.Print(_sAppToken, ">> Voice profile type is Games.");
                }
                else
                {
                    enum_Category = Enum_Category.Apps;
                    CLog.Print(_sAppToken, ">> Voice profile type is Apps.");
                }
            }

            Microsoft.Win32.RegistryKey WOW6432Node_key = null;
            if (Environment.Is64BitOperatingSystem == true)
            {
                // On a 64-bit OS the explicit 64-bit view is opened and the path goes through
                // WOW6432Node. sKeyPath keeps single backslashes for registry API calls, while
                // sQueryPath doubles them because WQL string literals need escaped backslashes.
                WOW6432Node_key = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);
                sKeyPath = @"SOFTWARE\WOW6432Node\PELRAVEL\";
                sQueryPath = @"SOFTWARE\\WOW6432Node\\PELRAVEL\\";
            }
            else
            {
                WOW6432Node_key = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32);
                sKeyPath = @"SOFTWARE\PELRAVEL\";
                sQueryPath = @"SOFTWARE\\PELRAVEL\\";
            }

            // Notification about default device and voice profile changed
            if (WOW6432Node_key.OpenSubKey(sKeyPath + sQueryName + @"\Component\Voice Control", false) != null)
            {
                // Register default device changed.
                if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "API_Sound.dll"))
                {
                    // This is skipped when API_Sound.dll is not next to the application, and the
                    // path passed is the WQL-escaped form.
                    CSound.RegisterNotificationClient(sQueryPath + sQueryName + @"\Component\Voice Control");
                }

                // Listen for voice deivce changed
                DefaultAudio_EventWatcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='" + sQueryPath + sQueryName + @"\\Component\\Voice Control' AND ValueName='DefaultAudioDeviceId'"));
                // The query matches a single value name under Voice Control. Each change calls
                // DefaultDeviceChanged_EventArrived on a WMI delivery thread, not on the thread
                // that built this object.
                DefaultAudio_EventWatcher.EventArrived += new EventArrivedEventHandler(DefaultDeviceChanged_EventArrived);
                // Delivery continues until recognizer_release stops and disposes the watcher.
                DefaultAudio_EventWatcher.Start();

                // Listen for voice profile changed
                VoiceReload_EventWatcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='" + sQueryPath + sQueryName + @"\\Component\\Voice Control' AND ValueName='VoiceProfileChanged'"));
                // The handler rebuilds the grammar only when the value written equals this
                // instance's token.
                VoiceReload_EventWatcher.EventArrived += new EventArrivedEventHandler(VoiceProfileChanged_EventArrived);
                VoiceReload_EventWatcher.Start();

                // Listen for voice confidence changed
                VoiceConfidence_EventWatcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='" + sQueryPath + sQueryName + @"\\Component\\Voice Control' AND ValueName='VoiceConfidence'"));
                // The handler re-reads both thresholds from the same semicolon-separated value
                // parsed just below.
                VoiceConfidence_EventWatcher.EventArrived += new EventArrivedEventHandler(VoiceConfidenceChanged_EventArrived);
                VoiceConfidence_EventWatcher.Start();

                // Get initial confidence setting
                using (Microsoft.Win32.RegistryKey VoiceKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sKeyPath + sQueryName + @"\Component\Voice Control", true))
                {
                    // This key is opened with Registry.LocalMachine in the process's default view,
                    // unlike the explicit-view key used for the existence checks.
                    if (VoiceKey != null)
                    {
                        object objVoiceConfidence = VoiceKey.GetValue("VoiceConfidence");
                        if (objVoiceConfidence != null)
                        {
                            // The keyword threshold comes first and the command threshold second.
                            // For "0.9;0.5;", Split gives "0.9", "0.5" and an empty third piece,
                            // so Conf_Keyword is 0.9, Conf_Command is 0.5, and the trailing piece
                            // is ignored. Single.Parse uses the current culture's number format.
                            string[] sConfidence = objVoiceConfidence.ToString().Split(';');
                            //0.9;0.5;
                            Conf_Keyword = Single.Parse(sConfidence[0]);
                            Conf_Command = Single.Parse(sConfidence[1]);
                        }
                        else
                        {
                            // With no stored value, a keyword needs at least 0.9 confidence and
                            // any command passes, because the checks are Conf <= Confidence and
                            // recognition confidence never drops below zero.
                            Conf_Keyword = 0.9f;
                            Conf_Command = 0.0f;
                        }
                        CLog.Print(sAppToken, string.Format(">> Set confidence of keyword({0}) and command({1}).", Conf_Keyword, Conf_Command));
                    }
                }


                // Fix issue if voice enabled settings did not exist.
                if (WOW6432Node_key.OpenSubKey(sKeyPath + sQueryName + @"\Component\Voice Control\Settings", true) == null)
                {
                    // This makes sure the Settings branch exists before
                    // UpdateVoiceCommandGuidEnabled runs and before a watcher is registered for a
                    // value below it.
                    WOW6432Node_key.CreateSubKey(sKeyPath + sQueryName + @"\Component\Voice Control\Settings", true);
                }

                //# GetValue VoiceSettings_EventWatcher
                UpdateVoiceCommandGuidEnabled();
                // The watched key ends in the app token, so each instance reacts only to its own
                // Enabled value. Loading the current state first means the flag is correct before
                // any change event arrives.
                VoiceSettings_EventWatcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='" + sQueryPath + sQueryName + @"\\Component\\Voice Control\\Settings\\" + sAppToken + @"' AND ValueName='Enabled'"));
                VoiceSettings_EventWatcher.EventArrived += new EventArrivedEventHandler(VoiceCommandGuidEnabled_EventArrived);
                VoiceSettings_EventWatcher.Start();
            }

            // Notification about command trigger status changed
            if (WOW6432Node_key.OpenSubKey(sKeyPath + sQueryName + @"\Component\Voice Command", false) != null)
            {
                // Init trigger status, otherwise voice command not working to start
                UpdateVoiceCommandEnabled();
                VoiceCommand_EventWatcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='" + sQueryPath + sQueryName + @"\\Component\\Voice Command' AND ValueName='IsVoiceCommandEnabled'"));
                VoiceCommand_EventWatcher.EventArrived += new EventArrivedEventHandler(VoiceCommand_EventArrived);
                // Changes to IsVoiceCommandEnabled are passed to the same update method that was
                // called just above, gated by bSuspend like the other handlers.
                VoiceCommand_EventWatcher.Start();
            }

            // Get game data registry key
            if (enum_Category == Enum_Category.Games)
            {
                // Only the Games category reads the SDK key. Its PlatformType value decides which
                // component key holds the game data.
                using (Microsoft.Win32.RegistryKey sdkKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sKeyPath + sQueryName + @"\Component\SDK", false))
                {
                    // Adapt for NB and Desktop
                    if (sdkKey != null)
                    {
                        object objKey = sdkKey.GetValue("PlatformType");
                        if (objKey != null)
                        {
                            // The registry object is cast straight to the enum, which works only
                            // when the value is stored as a DWORD. Any other type throws
                            // InvalidCastException out of the constructor.
                            Enum_PlatformType platType = (Enum_PlatformType)objKey;
                            // NB selects "Base Module", and every other platform value selects
                            // "Gaming Mode".
                            sGameDataRegkey = platType == Enum_PlatformType.NB ? "Base Module" : "Gaming Mode";
                            CLog.Print(sAppToken, ">> Game Data Registry Key=" + sGameDataRegkey);
                            using (Microsoft.Win32.RegistryKey GameKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sKeyPath + sQueryName + @"\Component\" + sGameDataRegkey, false))
                            {
                                if (GameKey != null)
                                {
                                    object objID = GameKey.GetValue("ID");
                                    if (objID != null)
                                    {
                                        // Convert.ToInt32 accepts either a numeric value or a
                                        // numeric string.
                                        iGameDataID = Convert.ToInt32(objID);
                                    }
                                }
                            }
                            using (Microsoft.Win32.RegistryKey dataKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sKeyPath + sQueryName + @"\Component\" + sGameDataRegkey + "\\GameData", false))
                            {
                                // Update gaming mode registry
                                if (dataKey != null)
                                {
                                    // Current settings are loaded before the watcher starts, so
                                    // the state is right even if Settings never changes.
                                    UpdateGameDataSettings();

                                    GameModeSettings_EventWatcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='" + sQueryPath + sQueryName + @"\\Component\\" + sGameDataRegkey + @"\\GameData' AND ValueName='Settings'"));
                                    GameModeSettings_EventWatcher.EventArrived += new EventArrivedEventHandler(GameModeSettings_EventArrived);
                                    GameModeSettings_EventWatcher.Start();
                                }
                            }
                        }
                    }
                }
            }

            // Check Voice Controller Is Exist? (USB Device)
            ManagementObjectSearcher mgtObjSearch = new ManagementObjectSearcher("SELECT * FROM Win32_USBHub");
            // Every USB hub reported by WMI is scanned. The first hub that matches the laptop IDs
            // or the monitor ID ends the loop, whether or not the controller tool could be
            // started.
            foreach (ManagementObject obj in mgtObjSearch.Get())
            {
                // PNPDeviceID is trimmed and upper-cased so the VID/PID match ignores case. Either
                // of the two pairs leads to the tools under app/LT.
                if ((obj.GetPropertyValue("PNPDeviceID").ToString().Trim().ToUpper().IndexOf("VID_0416&PID_5020") >= 0) || (obj.GetPropertyValue("PNPDeviceID").ToString().Trim().ToUpper().IndexOf("VID_2341&PID_804F") >= 0))
                {
                    CLog.Print(sAppToken, ">> Voice controller detected (Laptop)");
                    if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "app/LT/ndp10x_winapp.exe"))
                    {
                        // If a controller thread from an earlier start is still running, no second
                        // one is created.
                        if ((Thread_USB_Device != null) && (Thread_USB_Device.ThreadState != System.Threading.ThreadState.Stopped))
                        {
                            break;
                        }

                        VoiceIC_WorkDir = AppDomain.CurrentDomain.BaseDirectory + "app/LT";
                        // The working directory and this command line are both set before the
                        // thread that runs voice_controller_init starts.
                        VoiceIC_Argument = @"ndp10x_winapp.exe -a -g -1 -S 2 -d -8190 -P 56 -F 32768 -f 3072000 -p fw.synpkg,Alexa_Hey_lucky_3_classes_24ms_fv01_10.synpkg ""watch -1""";

                        // new Thread creates a foreground thread. recognizer_release later aborts
                        // and joins it.
                        Thread_USB_Device = new Thread(new ThreadStart(voice_controller_init));
                        Thread_USB_Device.Start();

                        break;
                    }

                    CLog.Print(sAppToken, ">> Voice controller file does not exist.");
                    break;
                }

                // The monitor branch follows the same flow as the laptop branch, using the app/MNT
                // tools and its own argument set.
                if (obj.GetPropertyValue("PNPDeviceID").ToString().Trim().ToUpper().IndexOf("VID_1462&PID_3EA4") >= 0)
                {
                    CLog.Print(sAppToken, ">> Voice controller detected (Monitor)");
                    if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "app/MNT/ndp10x_winapp.exe"))
                    {
                        if ((Thread_USB_Device != null) && (Thread_USB_Device.ThreadState != System.Threading.ThreadState.Stopped))
                        {
                            break;
                        }

                        VoiceIC_WorkDir = AppDomain.CurrentDomain.BaseDirectory + "app/MNT";
                        VoiceIC_Argument = @"ndp10x_winapp.exe -a -g -1 -S 3 -d 4915 -P 63 -F 32768 -f 3072000 -p ndp10x-b0-kw_v37.synpkg,alexa-heylucky_178.synpkg ""watch -1""";

                        Thread_USB_Device = new Thread(new ThreadStart(voice_controller_init));
                        Thread_USB_Device.Start();

                        break;
                    }

                    CLog.Print(sAppToken, ">> Voice controller file does not exist.");
                    break;
                }
            }


            // Start power life cycle event alert
            C_Watcher.StartWatcher(PowerEventWatcher_EventArrived);
        }


        /// <summary>
        /// Rebuilds the engine for one locale. The per-app file
        /// profiles\&lt;token&gt;\&lt;locale&gt; holds Base64 text, which is decoded into a temp
        /// file named after the locale and loaded as an SRGS grammar. If the locale is not
        /// installed, the method returns before sCurrentLocale changes, so the previous locale and
        /// engine stay in use.
        /// </summary>
        public void recognizer_init(string sLocale = "en-US")
        {
            CLog.Print(sAppToken, ">> Recognizer init (" + sLocale + ")");

            recognizer_installedRecognizers();
            // The comparison ignores case, so a request for "EN-us" matches an installed "en-US".
            if (!List_Culture.Exists(x => x.Equals(sLocale, StringComparison.OrdinalIgnoreCase)))
            {
                CLog.Print(sAppToken, ">> " + sLocale + " language packs does not installed.");
                return;
            }

            // This is set before the profile check, so a missing profile file still changes
            // sCurrentLocale even though no engine is rebuilt.
            sCurrentLocale = sLocale;
            string sProfile = AppDomain.CurrentDomain.BaseDirectory + @"profiles\" + sAppToken + @"\" + sCurrentLocale;
            if (File.Exists(sProfile))
            {
                string sTemp = Path.GetTempPath() + sCurrentLocale;
                // Reading and decoding happen outside the try block. Text that is not valid Base64
                // throws FormatException out of recognizer_init.
                byte[] bytes = Convert.FromBase64String(File.ReadAllText(sProfile));
                File.WriteAllBytes(sTemp, bytes);

                if (File.Exists(sTemp))
                {
                    try
                    {
                        // The grammar is built before the old engine is torn down. If the document
                        // or grammar fails, the catch disposes whatever engine exists, so a bad
                        // profile leaves no recognizer at all.
                        SrgsDocument sdZH_TW = new SrgsDocument(sTemp);
                        Grammar grammarZH_TW = new Grammar(sdZH_TW);
                        // The grammar is named after the locale it was loaded for.
                        grammarZH_TW.Name = sCurrentLocale;

                        if (recognizer != null)
                        {
                            // Cancel ends recognition at once, while RecognizeAsyncStop would wait
                            // for the current phrase. The handler is detached before Dispose so
                            // the old engine raises nothing into this object.
                            recognizer.RecognizeAsyncCancel();
                            recognizer.UnloadAllGrammars();
                            recognizer.SpeechRecognized -= recognizer_SpeechRecognized;
                            recognizer.Dispose();
                            recognizer = null;
                        }

                        // After the teardown above, this condition always holds.
                        if (recognizer == null)
                        {
                            // Creating the engine throws for a culture with no matching
                            // recognizer, and that exception lands in the catch below.
                            recognizer = new SpeechRecognitionEngine(new CultureInfo(sCurrentLocale));
                            recognizer.SpeechRecognized += recognizer_SpeechRecognized;
                            // Input is bound to the default audio device when the engine is
                            // created, which is why a default-device change rebuilds it through
                            // this method.
                            recognizer.SetInputToDefaultAudioDevice();

                            recognizer.LoadGrammar(grammarZH_TW);
                            if (IsAlwaysListen == true)
                            {
                                // Multiple mode keeps recognizing phrase after phrase until it is
                                // stopped. When IsAlwaysListen is false, the new engine stays idle
                                // and IsListening is left as it was.
                                recognizer.RecognizeAsync(RecognizeMode.Multiple);

                                IsListening = true;
                            }

                            CLog.Print(sAppToken, ">> Recognizer init successful.");
                        }

                        // Deletion is inside the try and after loading, so it happens only on the
                        // success path.
                        File.Delete(sTemp);
                    }
                    catch (Exception e)
                    {
                        if (recognizer != null)
                        {
                            recognizer.UnloadAllGrammars();
                            recognizer.SpeechRecognized -= recognizer_SpeechRecognized;
                            recognizer.Dispose();
                            recognizer = null;
                        }

                        CLog.Print(sAppToken, ">> [EX1] " + e.Message);
                    }
                }
            }
            else
            {
                CLog.Print(sAppToken, ">> " + sCurrentLocale + " language profile does not exist.");
            }
        }

        /// <summary>
        /// "on" and "keyword" both start listening, ignoring case, and any other string stops. For
        /// "Keyword", listening starts, but recognizer_SpeechRecognized compares sCurrentMode
        /// case-sensitively with "keyword", so results take the non-keyword path. A null sMode is
        /// stored and then throws NullReferenceException on Equals.
        /// </summary>
        public void recognizer_control_mode(string sMode = "off") // on / keyword / off
        {
            CLog.Print(sAppToken, ">> Recognizer mode (" + sMode + ")");
            if (string.IsNullOrEmpty(sCurrentLocale))
            {
                CLog.Print(sAppToken, "   - Recognizer profile not initialized yet.");
                return;
            }

            // The mode is stored before start or stop, so the stop path also records what was
            // requested.
            sCurrentMode = sMode;
            if (sMode.Equals("on", StringComparison.OrdinalIgnoreCase) || sMode.Equals("keyword", StringComparison.OrdinalIgnoreCase))
            {
                IsAlwaysListen = true;
                recognizer_start();
            }
            else
            {
                IsAlwaysListen = false;
                recognizer_stop();
            }
        }

        public void recognizer_start()
        {
            CLog.Print(sAppToken, ">> Recognizer start.");
            if (string.IsNullOrEmpty(sCurrentLocale))
            {
                CLog.Print(sAppToken, "   - Recognizer profile not initialized yet.");
                return;
            }

            try
            {
                if (recognizer != null)
                {
                    // The IsListening guard avoids a second RecognizeAsync call, which the engine
                    // rejects with InvalidOperationException while a session is running.
                    if (!IsListening)
                    {
                        recognizer.RecognizeAsync(RecognizeMode.Multiple);
                        IsListening = true;
                    }
                }
            }
            catch (Exception e)
            {
                CLog.Print(sAppToken, ">> [EX2] " + e.Message);
            }
        }

        public void recognizer_stop()
        {
            // The flag is cleared before the locale check, so it reads false even when nothing was
            // ever initialized.
            IsListening = false;
            CLog.Print(sAppToken, ">> Recognizer stop.");
            if (string.IsNullOrEmpty(sCurrentLocale))
            {
                CLog.Print(sAppToken, "   - Recognizer profile not initialized yet.");
                return;
            }

            try
            {
                if (recognizer != null)
                {
                    // RecognizeAsyncStop lets the phrase in progress finish before recognition
                    // ends.
                    recognizer.RecognizeAsyncStop();
                }
            }
            catch (Exception e)
            {
                CLog.Print(sAppToken, ">> [EX3] " + e.Message);
            }
        }

        /// <summary>
        /// Shutdown order is audio notifications, power watcher, engine, WMI watchers, external
        /// process, then controller thread. Everything sits in one try block, so an exception skips
        /// all later steps.
        /// </summary>
        public void recognizer_release()
        {
            IsListening = false;
            CLog.Print(sAppToken, ">> Recognizer release.");
            try
            {
                // Unregister notify from control playback status changed
                if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "API_Sound.dll"))
                {
                    CSound.UnregisterNotificationClient();
                }
                // The name passed is that of the callback given to StartWatcher in the
                // constructor.
                C_Watcher.StopWatcher(nameof(PowerEventWatcher_EventArrived));

                if (recognizer != null)
                {
                    CLog.Print(sAppToken, "   - Terminates the voice recognizer.");
                    recognizer.RecognizeAsyncCancel();
                    recognizer.UnloadAllGrammars();
                    recognizer.SpeechRecognized -= recognizer_SpeechRecognized;
                    recognizer.Dispose();
                    recognizer = null;
                }

                // Stop command/keyword trigger watcher
                if (VoiceCommand_EventWatcher != null)
                {
                    CLog.Print(sAppToken, "   - Terminates the voice command event notifications.");
                    VoiceCommand_EventWatcher.Stop();
                    // The watcher fields are disposed but not set to null.
                    VoiceCommand_EventWatcher.Dispose();
                }
                if (VoiceSettings_EventWatcher != null)
                {
                    CLog.Print(sAppToken, "   - Terminates the voice settings event notifications.");
                    VoiceSettings_EventWatcher.Stop();
                    VoiceSettings_EventWatcher.Dispose();
                }
                // Stop voice profile changed watcher
                if (VoiceReload_EventWatcher != null)
                {
                    CLog.Print(sAppToken, "   - Terminates the voice profile changed event notifications.");
                    VoiceReload_EventWatcher.Stop();
                    VoiceReload_EventWatcher.Dispose();
                }
                if (DefaultAudio_EventWatcher != null)
                {
                    CLog.Print(sAppToken, "   - Terminates the default microphone event notifications.");
                    DefaultAudio_EventWatcher.Stop();
                    DefaultAudio_EventWatcher.Dispose();
                }
                if (GameModeSettings_EventWatcher != null)
                {
                    CLog.Print(sAppToken, "   - Terminates the game mode event notifications.");
                    GameModeSettings_EventWatcher.Stop();
                    GameModeSettings_EventWatcher.Dispose();
                }

                // Release voice controller
                if (IsVocieControllerWorking == true)
                {
                    // After the five-second wait, every process named ndp10x_winapp is killed, not
                    // only one started by this instance.
                    CLog.Print(sAppToken, "   - Terminates the voice app after 5 seconds.");
                    Thread.Sleep(5000);
                    Process[] ps = Process.GetProcessesByName("ndp10x_winapp");
                    for (int i = 0; i < ps.Count(); i++)
                    {
                        ps[i].Kill();
                    }
                }

                if (Thread_USB_Device != null && Thread_USB_Device.IsAlive)
                {
                    CLog.Print(sAppToken, "   - Terminates the voice thread.");
                    // Abort raises ThreadAbortException inside voice_controller_init, and Join
                    // blocks until that thread has ended.
                    Thread_USB_Device.Abort();
                    Thread_USB_Device.Join();
                    Thread_USB_Device = null;
                }
            }
            catch (Exception e)
            {
                CLog.Print(sAppToken, ">> [EX4] " + e.Message);
            }
        }

        public string recognizer_current_version()
        {
            return sAppVersion;
        }

        public string recognizer_current_locale()
        {
            return sCurrentLocale;
        }

        public string recognizer_current_mode()
        {
            return sCurrentMode;
        }

        /// <summary>
        /// This reports the flag set by recognizer_start and recognizer_init and cleared by
        /// recognizer_stop and recognizer_release, not the engine's own state.
        /// </summary>
        public bool recognizer_IsListening()
        {
            return IsListening;
        }

        /// <summary>
        /// Runs on the engine's event thread for each recognized phrase. A result counts as a
        /// keyword when its semantic value contains "kw_" in any case. Nothing is raised unless
        /// both enable flags are true, a handler is attached and the semantic value is non-empty.
        /// </summary>
        private void recognizer_SpeechRecognized(object sender, SpeechRecognizedEventArgs e)
        {
            if (e.Result == null)
                return;

            if ((bVoiceCommandEnabled == false) || (bVoiceToggleEnabled == false))
                return;
            
            try
            {
                // A result with a null semantic value throws NullReferenceException on ToString,
                // which is caught below and logged as EX6.
                if (VoiceEventHandler != null && !string.IsNullOrEmpty(e.Result.Semantics.Value.ToString()))
                {
                    CLog.Print(sAppToken, ">> Recognizer trigger(" + e.Result.Confidence.ToString("0.000") + "): " + e.Result.Text);

                    // This stops the engine after the current result when it was started without
                    // always-listen and the flag has already been cleared.
                    if ((IsAlwaysListen == false) && (IsListening == false))
                    {
                        try
                        {
                            if (recognizer != null)
                            {
                                recognizer.RecognizeAsyncStop();
                            }
                        }
                        catch (Exception ex)
                        {
                            CLog.Print(sAppToken, ">> [EX5] " + ex.Message);
                        }
                    }

                    // Keyword mode works in two steps. For example, with thresholds 0.9 and 0.5, a
                    // "kw_" result at 0.93 arms IsTriggerCommand, the next non-keyword result at
                    // 0.62 fires once and disarms it, and a repeat of that command is ignored
                    // until another keyword arrives.
                    if (sCurrentMode == "keyword")
                    {
                        // The command check runs before the keyword check, so a keyword result
                        // cannot fire the command it arms in the same event.
                        if (IsTriggerCommand && !e.Result.Semantics.Value.ToString().Trim().ToLower().Contains("kw_"))
                        {
                            if (Conf_Command <= e.Result.Confidence)
                            {
                                IsTriggerCommand = false;

                                if (IsVoiceDemo == true)
                                {
                                    // for voice demo
                                    VoiceEventHandler(e.Result.Text, new EventArgs());
                                }
                                else
                                {
                                    VoiceEventHandler(e.Result.Semantics.Value, new EventArgs());
                                }
                            }
                        }

                        if (e.Result.Semantics.Value.ToString().Trim().ToLower().Contains("kw_"))
                        {
                            if (Conf_Keyword <= e.Result.Confidence)
                            {
                                // Arming happens only while the external controller is not
                                // working. Games arm silently, while Apps and the demo also
                                // receive the keyword's semantic value.
                                if (IsVocieControllerWorking == false)
                                {
                                    // for keyword triggered
                                    IsTriggerCommand = true;

                                    // for voice demo && App
                                    if (IsVoiceDemo == true || enum_Category == Enum_Category.Apps)
                                    {
                                        VoiceEventHandler(e.Result.Semantics.Value, new EventArgs());
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Outside keyword mode, the demo gets the Text of every result with no
                        // confidence or keyword filter. Otherwise only non-keyword results that
                        // meet Conf_Command are raised.
                        if (IsVoiceDemo == true)
                        {
                            // for voice demo
                            VoiceEventHandler(e.Result.Text, new EventArgs());
                        }
                        else
                        {
                            if (Conf_Command <= e.Result.Confidence)
                            {
                                if (!e.Result.Semantics.Value.ToString().Trim().ToLower().Contains("kw_"))
                                {
                                    VoiceEventHandler(e.Result.Semantics.Value, new EventArgs());
                                }
                            }
                        }
                    }
                }

            }
            catch(Exception ex)
            {
                CLog.Print(sAppToken, ">> [EX6] " + ex.Message);
            }
        }

        /// <summary>
        /// Registry-change handlers act only while bSuspend is false. A default-device change
        /// rebuilds the engine only when the new device id contains the fragment compared below.
        /// </summary>
        private void DefaultDeviceChanged_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // if bSuspend did not work, then using GetValue 
            if (bSuspend == false)
            {
                Microsoft.Win32.RegistryKey WOW6432Node_key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sKeyPath + sQueryName + @"\Component\Voice Control");
                string sDeviceID = ((string)WOW6432Node_key.GetValue("DefaultAudioDeviceId", "")).Trim();

                // As long as workable device need to reload trigger
                if (sDeviceID.ToLower().IndexOf("{0.0.1.00000000}") >= 0)
                {
                    // Work moves to a task so the WMI thread returns at once. refresh_locker makes
                    // overlapping changes rebuild one after another, each after a three-second
                    // pause.
                    Task.Factory.StartNew(() =>
                    {
                        lock (refresh_locker)
                        {
                            CLog.Print(sAppToken, ">> Default microphone changed.");
                            Thread.Sleep(3000);
                            recognizer_installedRecognizers();
                            recognizer_init(sCurrentLocale);
                        }
                        return;
                    });
                }
            }
        }

        /// <summary>
        /// Reloads game data settings when the GameData Settings value changes.
        /// </summary>
        private void GameModeSettings_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // if bSuspend did not work, then using GetValue 
            if (bSuspend == false)
            {
                UpdateGameDataSettings();
            }
        }

        /// <summary>
        /// Re-reads the voice command trigger state when IsVoiceCommandEnabled changes.
        /// </summary>
        private void VoiceCommand_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // if bSuspend did not work, then using GetValue 
            if (bSuspend == false)
            {
                UpdateVoiceCommandEnabled();
            }
        }

        /// <summary>
        /// Re-reads this app's Enabled value under Settings when it changes.
        /// </summary>
        private void VoiceCommandGuidEnabled_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // if bSuspend did not work, then using GetValue 
            if (bSuspend == false)
            {
                UpdateVoiceCommandGuidEnabled();
            }
        }

        /// <summary>
        /// Every instance receives the change, but only the one whose token matches, ignoring case,
        /// rebuilds its grammar.
        /// </summary>
        private void VoiceProfileChanged_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // if bSuspend did not work, then using GetValue 
            if (bSuspend == false)
            {
                Microsoft.Win32.RegistryKey WOW6432Node_key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sKeyPath + sQueryName + @"\Component\Voice Control", true);

                string sGuid = ((string)WOW6432Node_key.GetValue("VoiceProfileChanged", ""));
                if (sGuid.Equals(sAppToken, StringComparison.OrdinalIgnoreCase))
                {
                    CLog.Print(sAppToken, ">> Voice profile changed.");
                    recognizer_installedRecognizers();
                    recognizer_init(sCurrentLocale);
                    // Clearing the value means a later write of the same token registers as a
                    // change. The change event raised by this write carries an empty value, which
                    // matches no token.
                    WOW6432Node_key.SetValue("VoiceProfileChanged", "");
                }
            }
        }

        /// <summary>
        /// An empty value leaves the thresholds as they are. A value without a semicolon throws
        /// IndexOutOfRangeException on the WMI thread, since there is no try block here.
        /// </summary>
        private void VoiceConfidenceChanged_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // if bSuspend did not work, then using GetValue 
            if (bSuspend == false)
            {
                string sGuid = ((string)Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sKeyPath + sQueryName + @"\Component\Voice Control", true).GetValue("VoiceConfidence", ""));

                if (!string.IsNullOrEmpty(sGuid))
                {
                    string[] sConfidence = sGuid.Split(';');
                    Conf_Keyword = Single.Parse(sConfidence[0]);
                    Conf_Command = Single.Parse(sConfidence[1]);
                    CLog.Print(sAppToken, string.Format(">> Set confidence of keyword({0}) and command({1}).", Conf_Keyword, Conf_Command));
                }
            }
        }
    }
}
