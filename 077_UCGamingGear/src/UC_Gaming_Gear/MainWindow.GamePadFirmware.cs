/*
 * Runs gamepad firmware updates from a worker thread: it asks the service through
 * CS_CommonAPI.C_Client to start an update, waits for the updater files in FWUpdateFolder, and
 * waits for the updater processes to exit. It then reports the result and deletes FWUpdateFolder.
 * The polling helpers share WaitUntil, while controls and DataCenter._GC300W are touched only
 * inside Dispatcher.Invoke. Every routine blocks its calling thread with sleeps and polls. The
 * GC300W routine is guarded by _gc300wFwUpdateLock and _gc300wFwUpdateRunning so that only one run
 * proceeds at a time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace UC_Gaming_Gear
{
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Runs the Force update: it hands the host window handle to Class_FWBroadcast, sends the
        /// update command, waits for the updater processes, and picks the result text from
        /// ForceFWBoradcast.UpdateStatus.
        /// </summary>
        private void Illumination_GamepadForce()
        {
            Class_FWBroadcast ForceFWBoradcast = new Class_FWBroadcast();
            // The handle is read on the dispatcher thread because Window.GetWindow works on
            // UI-owned objects. It stays zero when the control has no parent window.
            nint Hwd = IntPtr.Zero;
            Dispatcher.Invoke(delegate
            {
                Hwd = GetWindowHandle();
            });
            ForceFWBoradcast.RunBackgroundProcess(Hwd);

            // Update command is sent only after all three updater files exist in FWUpdateFolder.
            // The wait gives up after 60 seconds. The command is then not sent and the update
            // flags are cleared, so later device detection is no longer skipped.
            if (!WaitForUpdateFiles("PelravelHid.dll", 60000))
            {
                ProgramLogMessagePrint("Illumination_GamepadForce: update files timeout.");
                Dispatcher.Invoke(delegate { bUpdateDevice = ""; bUpdate = false; });
            }
            else
            {
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UpdateFW);
            }
            // The one-second pause gives GGDFWUpdate time to appear before the loop below checks
            // for it.
            Thread.Sleep(1000);
            int wait = 0;
            // This loop waits at most 30 polls of 100 ms, about 3 seconds: wait reaches 30 after
            // the 30th sleep. After that the code moves on even if GGDFWUpdate is still running.
            while (Process.GetProcessesByName("GGDFWUpdate").Length != 0)
            {
                wait = wait + 1;
                Thread.Sleep(100);
                if (wait >= 30) { break; }
            }
            ProgramLogMessagePrint($"Check GGDFWUpdate Launch");
            // This loop has no limit. It polls every 100 ms, and logs on every pass, until no
            // ForceProW_Updater process is left.
            while (Process.GetProcessesByName("ForceProW_Updater").Length != 0)
            {
                ProgramLogMessagePrint("Waiting for ForceProW_Updater processes to finish...");
                Thread.Sleep(100);
            }
            ProgramLogMessagePrint("All ForceProW_Updater processes finished, checking UpdateStatus");
            // Only UpdateStatus 2 shows the completion text and the replug button. Any other value
            // takes the else branch.
            if (ForceFWBoradcast.UpdateStatus == 2)
            {
                Dispatcher.Invoke(delegate
                {
                    bUpdateDevice = "";
                    bUpdate = false;
                    _content_FWUpdate.Text = TryFindResource("T_FWUpdateComplete") as string;
                    _content_FWUpdate.Visibility = Visibility.Visible;
                    // The rescan runs in the same delegate, after bUpdateDevice and bUpdate were
                    // cleared just above.
                    DetectAllUsbDevice();
                    Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                    Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                    Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                    Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
                    GamePad_Update_Hint.Visibility = Visibility.Collapsed;
                    Grid.SetRow(GamePad_Update_Hint, 1);
                });
                // The completion message stays up for 5 seconds before the update folder is
                // removed.
                Thread.Sleep(5000);
                try
                {
                    if (Directory.Exists(FWUpdateFolder))
                    {
                        Directory.Delete(FWUpdateFolder, true);
                    }
                }

                catch (Exception ex)
                {
                    ErrorLogMessagePrint("刪除Update資料夾", ex);
                }
            }
            else
            {
                // This branch hides the popup grid but does not clear bUpdate or bUpdateDevice.
                // Those are reset only if the file wait above timed out.
                Dispatcher.Invoke(delegate
                {
                    _content_FWUpdate.Visibility = Visibility.Visible;
                    grid_PopMessageFWUpdate.Visibility = Visibility.Collapsed;
                    GamePad_Update_Hint.Visibility = Visibility.Collapsed;
                    Grid.SetRow(GamePad_Update_Hint, 1);
                });
                try
                {
                    if (Directory.Exists(FWUpdateFolder))
                    {
                        Directory.Delete(FWUpdateFolder, true);
                    }
                }

                catch (Exception ex)
                {
                    ErrorLogMessagePrint("刪除Update資料夾", ex);
                }
            }
        }

        /// <summary>
        /// The condition is checked before each sleep, so a condition that is already true returns
        /// true with no delay. Time is counted in pollMs steps only, so slow checks stretch the
        /// real wait. For example, 60000 ms at 100 ms means up to 600 sleeps and 601 checks. With
        /// timeoutMs 0 or less, a false condition returns false at once.
        /// </summary>
        private bool WaitUntil(Func<bool> condition, int timeoutMs, int pollMs)
        {
            int elapsed = 0;
            while (!condition())
            {
                if (elapsed >= timeoutMs)
                {
                    return false;
                }
                Thread.Sleep(pollMs);
                elapsed += pollMs;
            }
            return true;
        }

        /// <summary>
        /// Polls every 100 ms for the three updater files in FWUpdateFolder: GGDFWUpdate.exe,
        /// Version.txt and the package's HID library hidDll.
        /// </summary>
        private bool WaitForUpdateFiles(string hidDll, int timeoutMs)
        {
            // The paths are built by string concatenation, so FWUpdateFolder must already end with
            // a directory separator.
            return WaitUntil(
                () => File.Exists(FWUpdateFolder + "GGDFWUpdate.exe")
                      && File.Exists(FWUpdateFolder + "Version.txt")
                      && File.Exists(FWUpdateFolder + hidDll),
                timeoutMs,
                100);
        }

        /// <summary>
        /// Waits up to 60 seconds for the MsiHid.dll update package. On a timeout it logs
        /// "routine: update files timeout.", clears the update flags, shows the check-device text
        /// with the replug button and returns false.
        /// </summary>
        private bool MsiUpdateFilesReady(string routine)
        {
            if (WaitForUpdateFiles("MsiHid.dll", 60000))
            {
                return true;
            }
            ProgramLogMessagePrint(routine + ": update files timeout.");
            // ShowFWUpdateReplug(false) clears the flags, sets the check-device text and shows the
            // replug button.
            ShowFWUpdateReplug(false);
            return false;
        }

        /// <summary>
        /// Returns true as soon as no process with that name is running. For example, 180000 ms
        /// means up to 1800 polls of 100 ms.
        /// </summary>
        private bool WaitForProcessExit(string processName, int timeoutMs)
        {
            return WaitUntil(() => Process.GetProcessesByName(processName).Length == 0, timeoutMs, 100);
        }

        /// <summary>
        /// Creates UC_GC300W and its EntryViewModel on the UI thread if they are missing, and binds
        /// the entry as DataContext. The result is true only when Proxy and DeviceInfo are non-null
        /// after that step.
        /// </summary>
        private bool EnsureGC300WEntryReady()
        {
            bool ready = false;
            Dispatcher.Invoke(
                delegate
                {
                    if (DataCenter._GC300W == null)
                    {
                        ProgramLogMessagePrint("Creating new UC_GC300W");
                        DataCenter._GC300W = new UC_GC300W();
                    }
                    else
                    {
                        ProgramLogMessagePrint("UC_GC300W already exists");
                    }

                    // 確保 entry 被正確初始化
                    if (DataCenter._GC300W.entry == null)
                    {
                        DataCenter._GC300W.entry = new PELRAVELGamePadModels.EntryViewModel();
                        DataCenter._GC300W.DataContext = DataCenter._GC300W.entry;
                    }

                    if (DataCenter._GC300W.entry != null &&
                        DataCenter._GC300W.entry.Proxy != null &&
                        DataCenter._GC300W.entry.Proxy.DeviceInfo != null)
                    {
                        ready = true;
                    }
                });
            return ready;
        }

        /// <summary>
        /// Each attempt reads DeviceInfo.Version on the UI thread. A non-empty value ends the loop.
        /// For example, 30 attempts with 200 ms gaps give about 6 seconds of waiting. With
        /// retryCount 0 it returns false and version stays empty.
        /// </summary>
        private bool TryGetGC300WVersion(int retryCount, int delayMs, out string version)
        {
            version = string.Empty;
            for (int retry = 0; retry < retryCount; retry++)
            {
                string currentVersion = string.Empty;
                Dispatcher.Invoke(
                    delegate
                    {
                        if (DataCenter._GC300W != null &&
                            DataCenter._GC300W.entry != null &&
                            DataCenter._GC300W.entry.Proxy != null &&
                            DataCenter._GC300W.entry.Proxy.DeviceInfo != null &&
                            !string.IsNullOrEmpty(DataCenter._GC300W.entry.Proxy.DeviceInfo.Version))
                        {
                            currentVersion = DataCenter._GC300W.entry.Proxy.DeviceInfo.Version;
                        }
                    });

                if (!string.IsNullOrEmpty(currentVersion))
                {
                    version = currentVersion;
                    return true;
                }

                // The sleep also follows the last failed attempt, so a failure costs one extra
                // delay.
                Thread.Sleep(delayMs);
            }

            return false;
        }

        /// <summary>
        /// Both outcomes clear the update flags and leave only the replug button visible. The
        /// success value changes only the message text.
        /// </summary>
        private void ShowFWUpdateReplug(bool success)
        {
            Dispatcher.Invoke(delegate
            {
                bUpdateDevice = "";
                bUpdate = false;
                if (success)
                {
                    _content_FWUpdate.Text = TryFindResource("T_FWUpdateComplete_Replug") as string;
                }
                else
                {
                    _content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                }
                // 強制顯示 Replug 按鈕並隱藏 Close 按鈕
                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
            });
        }

        private void Illumination_GC300W()
        {
            bool updateSuccess = false;
            // The flag is checked and set under the lock, so a second concurrent call returns at
            // once. The lock is released before the long waits.
            lock (_gc300wFwUpdateLock)
            {
                if (_gc300wFwUpdateRunning)
                {
                    ProgramLogMessagePrint("Illumination_GC300W is already running, skip duplicated call.");
                    // This return comes before the try, so the finally below cannot clear the flag
                    // that belongs to the run already in progress.
                    return;
                }
                _gc300wFwUpdateRunning = true;
            }
            try
            {
                Thread.Sleep(5000);
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UpdateFW);

                if (!WaitForUpdateFiles("PelravelHid.dll", 60000))
                {
                    ProgramLogMessagePrint("Illumination_GC300W: update files timeout after CMD_UpdateFW.");
                    // Returning inside the try still runs the finally. That shows the check-device
                    // text, deletes the folder and clears the running flag.
                    return;
                }

                Thread.Sleep(1000);

                if (!WaitForProcessExit("GGDFWUpdate", 180000))
                {
                    ProgramLogMessagePrint("Illumination_GC300W: GGDFWUpdate process wait timeout (1st run).");
                    return;
                }

                if (!EnsureGC300WEntryReady())
                {
                    ProgramLogMessagePrint("Illumination_GC300W: GC300W entry/proxy is not ready.");
                    return;
                }

                // The version is read only after the first updater run has exited and the entry is
                // ready.
                if (!TryGetGC300WVersion(30, 200, out string currentVersion))
                {
                    ProgramLogMessagePrint("Illumination_GC300W: failed to read GC300W version.");
                    return;
                }
                OldVersion = currentVersion;

                // Any GamePadType other than GC300W_wireless uses the name "GC300W_Wired".
                if (GamePadType == EnumGamePadType.GC300W_wireless)
                {
                    DevectNewVersion(EnumGamePadType.GC300W_wireless.ToString(), 2);
                }
                else
                {
                    DevectNewVersion("GC300W_Wired", 2);
                }

                if (NeedUpdate)
                {
                    // The second command does not wait for update files again. It relies on the
                    // files from the first run, which remain in FWUpdateFolder until the finally
                    // deletes it.
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UpdateFW);
                    Thread.Sleep(1000);
                    if (!WaitForProcessExit("GGDFWUpdate", 180000))
                    {
                        ProgramLogMessagePrint("Illumination_GC300W: GGDFWUpdate process wait timeout (2nd run).");
                        return;
                    }
                }

                // updateSuccess becomes true only here, after every wait has succeeded. Early
                // returns and exceptions leave it false.
                updateSuccess = true;
            }
            catch (Exception ex)
            {
                ErrorLogMessagePrint("Illumination_GC300W Exception", ex);
            }
            finally
            {
                // The running flag is cleared last, so a new call cannot start until the message
                // delay and folder deletion are done.
                ShowFWUpdateReplug(updateSuccess);
                Thread.Sleep(5000);

                try
                {
                    if (Directory.Exists(FWUpdateFolder))
                    {
                        Directory.Delete(FWUpdateFolder, true);
                    }
                }

                catch (Exception ex)
                {
                    ErrorLogMessagePrint("刪除Update資料夾", ex);
                }

                lock (_gc300wFwUpdateLock)
                {
                    _gc300wFwUpdateRunning = false;
                }
            }
        }

        /// <summary>
        /// Returns zero when DataCenter._MainWindow has no parent window.
        /// WindowInteropHelper.Handle is also zero if that window has no native handle yet.
        /// </summary>
        public nint GetWindowHandle()
        {
            Window parentWindow = Window.GetWindow(DataCenter._MainWindow);

            if (parentWindow != null)
            {
                var helper = new WindowInteropHelper(parentWindow);
                return helper.Handle;
            }


            return IntPtr.Zero;
        }
    }
}
