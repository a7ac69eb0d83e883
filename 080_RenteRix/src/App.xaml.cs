/*
 * At startup the application loads a language dictionary chosen by an LCID read from the registry.
 * It then arms a watcher on the user's Packages folder and starts a background thread that shows a
 * localized alert toast every 17 seconds. The watcher shuts the application down when an entry
 * whose path contains one fixed package name is created there. On its first pass the alert thread
 * subscribes a single toast activation handler, and clicking the toast or its button logs the
 * action and ends the process through Cleanup_And_Exit. bUserAlertCheck and bAlertNotifyActive are
 * shared between that handler, which runs on the dispatcher, and the alert thread.
 */
using Microsoft.Toolkit.Uwp.Notifications;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using Windows.UI.Notifications;
using Microsoft.Win32;

namespace RenteRix
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        // The application's GUID + SID
        string PELRAVELCenterTost_AppGuid = "Global\\MC_Toast_" + get_current_User_SID();

        private Mutex _Mutex = null;
        internal static string s_CMD = string.Empty;//Save command string

        /// <summary>
        /// Watches the Packages folder; Watch_UI_Uninstall replaces it and Cleanup_And_Exit
        /// disposes it.
        /// </summary>
        private FileSystemWatcher _FileSystemWatcher = null;
        internal static MainWindow mainWindow = null;

        private ResourceDictionary ResDict_MultiLang = null;
        ThreadStart ThreadStart_Alert = null;
        public Thread Thread_Alert;
        /// <summary>
        /// Set by the toast handler when the confirm button is pressed; the alert thread reads it
        /// after each 17-second wait and leaves its loop once it is true.
        /// </summary>
        private bool bUserAlertCheck;
        /// <summary>
        /// Guards the one-time subscription to ToastNotificationManagerCompat.OnActivated so that
        /// repeated toasts add no further handlers.
        /// </summary>
        private bool bAlertNotifyActive;

        private static string get_current_User_SID()
        {
            return WindowsIdentity.GetCurrent().User.Value;
        }

        private void App_Startup(object sender, StartupEventArgs e)
        {
            // Runs first so that the strings the alert toast looks up through TryFindResource are
            // merged before the alert thread starts.
            SetLanguageDictionary();
            ShowUninstallToast();
        }

        /// <summary>
        /// Opens the base key in the requested view, so RegistryView.Registry32 reads the 32-bit
        /// view even from a 64-bit process. Returns null when the subkey is missing, when the value
        /// is absent, or when any step throws.
        /// </summary>
        private object RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Default)
        {
            // return string when success, else return null
            try 
            {
                RegistryKey RegRoot = RegistryKey.OpenBaseKey(hKey, hKeyView);
                RegRoot = RegRoot.OpenSubKey(sRegPath);
                if (RegRoot != null)
                    return RegRoot.GetValue(sValueName);
            } 
            catch { }
            return null;
        }

        private void SetLanguageDictionary()
        {
            //Set language
            string sCurrentLCID = string.Empty;
            try
            {
                // A value that is not a string, such as a DWORD, makes the cast below throw; the
                // catch then leaves sCurrentLCID empty.
                object oRegValue = RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\My Device", "LCID", RegistryView.Registry32);
                if (oRegValue != null)
                    sCurrentLCID = (string)oRegValue;
            } 
            catch (Exception ex) { }

            ResDict_MultiLang = new ResourceDictionary();

            try
            {
                // An LCID of "1041" selects MultiLang/1041.xaml. If loading that dictionary
                // throws, for example for an empty LCID giving MultiLang/.xaml or for a language
                // with no file, the catch loads 1033.xaml instead.
                ResDict_MultiLang.Source = new
                                           Uri("pack://application:,,,/RenteRix;Component/MultiLang/" + sCurrentLCID + ".xaml", UriKind.RelativeOrAbsolute);

            }
            catch
            {
                ResDict_MultiLang.Source = new
                                           Uri("pack://application:,,,/RenteRix;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
            }

            Resources.MergedDictionaries.Remove(ResDict_MultiLang);

            if (ResDict_MultiLang != null)
                Resources.MergedDictionaries.Add(ResDict_MultiLang);
        }

        private void Watch_UI_Uninstall()
        {
            // Disposes any earlier watcher first, so calling this again never leaves two watchers
            // raising events.
            try
            {
                if (_FileSystemWatcher != null)
                {
                    _FileSystemWatcher.Dispose();
                    _FileSystemWatcher = null;
                }
            }
            catch (Exception) { }

            try
            {
                if (_FileSystemWatcher == null)
                {
                    _FileSystemWatcher = new FileSystemWatcher();
                    // The path has to be set before EnableRaisingEvents. It is the user's
                    // AppData\Local\Packages folder, where each installed package gets its own
                    // folder.
                    _FileSystemWatcher.Path = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "\\AppData" + "\\Local" + "\\Packages" + "\\";
                    _FileSystemWatcher.Created += new FileSystemEventHandler(Watcher_Created);
                    _FileSystemWatcher.EnableRaisingEvents = true;
                    // Limits events to entries directly under Packages, which is where a package
                    // folder is created.
                    _FileSystemWatcher.IncludeSubdirectories = false;
                }
            }
            catch (Exception) { }
        }

        void Watcher_Created(object sender, FileSystemEventArgs e)
        {
            // This is a substring match on the full path, so any created entry whose path contains
            // this name triggers shutdown.
            if (e.FullPath.Contains("9426SYVANOINTERNATION.PELRAVELCenter_kzh8wxbdkxb8p"))
            {
                // FileSystemWatcher raises its events on a thread-pool thread, so Shutdown is
                // posted to the WPF dispatcher instead of being called here.
                App.Current.Dispatcher.BeginInvoke(new Action(() => App.Current.Shutdown()));
            }
        }

        /// <summary>
        /// If the notifier cannot be queried, the error is written to the console and Unrestricted
        /// is returned, so callers treat an unknown mode as alerts allowed.
        /// </summary>
        public static ToastNotificationMode GetNotificationMode()
        {
            try
            {
                var notifier = ToastNotificationManager.GetDefault();
                return notifier.NotificationMode;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }
            return ToastNotificationMode.Unrestricted;
        }

        private void ShowUninstallToast()
        {
            try
            {
                Watch_UI_Uninstall();

                // Both branches start the same alert thread; the notification mode changes only
                // the logged message.
                if (GetNotificationMode() == ToastNotificationMode.Unrestricted)
                {
                    C_Log.Print("Toast notification Show - Do Not Disturb mode is off");
                    bUserAlertCheck = false;
                    bAlertNotifyActive = false;
                    ThreadStart_Alert = new ThreadStart(TimerThreadControAlert);
                    Thread_Alert = new Thread(ThreadStart_Alert);
                    // As a background thread it does not keep the process alive once the UI exits.
                    Thread_Alert.IsBackground = true;
                    Thread_Alert.Start();
                }
                else
                {
                    C_Log.Print("Toast notification skipped - Do Not Disturb mode is enabled");
                    bUserAlertCheck = false;
                    bAlertNotifyActive = false;
                    ThreadStart_Alert = new ThreadStart(TimerThreadControAlert);
                    Thread_Alert = new Thread(ThreadStart_Alert);
                    Thread_Alert.IsBackground = true;
                    Thread_Alert.Start();
                }
            }
            catch (System.Exception ex)
            {
                C_Log.Print("ShowUninstallToast Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Each pass builds and shows a toast, subscribes the activation handler once, then sleeps
        /// 17 seconds before checking bUserAlertCheck, which is the only way out of the loop.
        /// </summary>
        private void TimerThreadControAlert()
        {
            while (true) 
            {
                try
                {
                    C_Log.Print("Toast notification Show - PSU Alert.");
                    // TryFindResource returns null for a missing key, so the toast text can be
                    // null. The button carries action=alert_confirm, which the activation handler
                    // reads.
                    var toast_alert = new ToastContentBuilder()
                        .AddText(TryFindResource("Str_lb_GPU_Alert_Title") as String)
                        .AddText(TryFindResource("Str_lb_GPU_Alert_Note") as String)
                        .AddButton(new ToastButton().SetContent(TryFindResource("Str_lb_GPU_Not_Notification_Me") as String)
                            .AddArgument("action", "alert_confirm"))
                        .SetToastDuration(ToastDuration.Short);
                    toast_alert.Show(toast =>
                        {
                            // The toast is removed from the notification list after 7 seconds
                            // while the loop waits 17, so each alert is gone before the next one
                            // appears.
                            toast.ExpirationTime = DateTime.Now.AddSeconds(7);
                        });

                    // OnActivated is a static event, so subscribing on every pass would run the
                    // handler once per subscription for each click.
                    if (!bAlertNotifyActive) 
                    {
                        ToastNotificationManagerCompat_OnActivated();
                        bAlertNotifyActive = true;
                    }

                    Thread.Sleep(17000);

                    if (bUserAlertCheck == true)
                        break;
                }
                catch (Exception ErrMag)
                {
                    // The error is logged and the loop retries after the same 17-second wait, so
                    // an exception never ends the thread.
                    C_Log.Print("TimerThreadControAlert Exception : " + ErrMag.ToString());
                    Thread.Sleep(17000);
                }
            }
        }

        private void ToastNotificationManagerCompat_OnActivated()
        {
            // The handler receives the activation argument string. A button click yields
            // action=alert_confirm, and a toast without arguments parses to an empty set.
            ToastNotificationManagerCompat.OnActivated += async (toastArgs) =>
            {
                try
                {
                    ToastArguments toast_args = ToastArguments.Parse(toastArgs.Argument);
                
                    // With no arguments, as on a click on the toast body, which carries none here,
                    // the else branch logs, waits one second and exits.
                    if(toast_args.Count > 0)
                    {
                        foreach (var arg in toast_args)
                        {
                            if (arg.Key == "action")
                            {
                                // The work is moved onto the dispatcher. Whatever the action
                                // value, the finally block calls Cleanup_And_Exit, so handling any
                                // action argument ends the process.
                                await App.Current.Dispatcher.InvokeAsync(async () =>
                                {
                                    try
                                    {
                                        if (arg.Value == "alert_confirm")
                                        {
                                            C_Log.Print("Starting UserAlertCheck process");
                                            bUserAlertCheck = true;
                                            C_Log.Print("Starting UserAlertCheck process");
                                            await System.Threading.Tasks.Task.Delay(1000);
                                        }
                                        else
                                        {
                                            C_Log.Print("Press dialog");
                                            await System.Threading.Tasks.Task.Delay(1000);
                                            Cleanup_And_Exit();
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                        C_Log.Print("Error in toast callback switch: " + ex.Message);
                                    }
                                    finally
                                    {
                                        // Always cleanup and exit
                                        Cleanup_And_Exit();
                                    }
                                });
                            }
                        }
                    }
                    else
                    {
                        C_Log.Print("Press Dialog to exit");
                        await System.Threading.Tasks.Task.Delay(1000);
                        Cleanup_And_Exit();
                    }
                }
                catch (System.Exception ex)
                {
                    C_Log.Print("Error in toast callback: " + ex.Message);
                    Cleanup_And_Exit();
                }
            };
        }

        /// <summary>
        /// Disposes the watcher and any mutex, then ends the process with exit code 0 through
        /// Environment.Exit. Unlike Application.Shutdown, this works from any thread.
        /// </summary>
        private void Cleanup_And_Exit()
        {
            // Cleanup resources
            if (_FileSystemWatcher != null)
            {
                _FileSystemWatcher.Dispose();
                _FileSystemWatcher = null;
            }

            if (_Mutex != null)
            {
                _Mutex.Close();
                _Mutex.Dispose();
            }

            // Force exit
            Environment.Exit(0);
        }
    }

}
