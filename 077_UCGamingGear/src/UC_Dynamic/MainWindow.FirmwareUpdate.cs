/*
 * Drives firmware updates for attached gear from a WPF user control. A click handler picks a
 * per-device code string and name, fills the shared DataCenter.CMD_ExeZip and
 * DataCenter.CMD_UpdateFW buffers, and starts worker threads that send them through C_Client. Each
 * worker waits until GGDFWUpdate.exe, Version.txt and PelravelHid.dll appear in FWUpdateFolder,
 * sends the update command, and waits for the named updater process to start and exit. It then
 * deletes the folder and returns to the UI thread through Dispatcher.Invoke to show the result.
 * Combined mouse-and-dongle entries run two such passes in a row, and the B922 path first asks for
 * a display language and sends a version record at the end. The buffers are shared fields, so each
 * one must be filled before the thread that sends it is started.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using CS_CommonAPI.Manager;
using System.IO.Compression;
using System.Resources;
using CS_CommonAPI;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        #region FW_Update        
        /// <summary>
        /// Waits up to 10 s for the updater process Name to start, then until no process with that
        /// name is left.
        /// </summary>
        private void WaitForUpdater(string Name)
        {
            // Polls every 100 ms for at most 100 rounds, about 10 s, until a process named Name
            // exists; the name is given without the .exe extension, as GetProcessesByName expects.
            // If the process never appears, the second loop finds none and the method returns
            // right after this timeout.
            for (int WaitStart = 0; WaitStart < 100 && Process.GetProcessesByName(Name).Length == 0; WaitStart++)
                Thread.Sleep(100);
            // Blocks with no time limit for as long as any process of that name is running, so an
            // updater that never exits keeps the calling worker thread here.
            while (Process.GetProcessesByName(Name).Length != 0)
                Thread.Sleep(100);
        }

        /// <summary>
        /// Updates the GM31W mouse and then its dongle in two passes on Thread_Update, started from
        /// Button_Install_Click for the combined entry. Each pass rewrites CMD_ExeZip with the part
        /// name and CMD_UpdateFW with its code string before sending, and the folder is emptied
        /// between the passes.
        /// </summary>
        private void Illumination_GM31W_Both()
        {
            Byte[] bytes = new Byte[4];
            Byte[] bytes1 = new Byte[6];
            // bytes1 becomes the six ASCII characters of the code string, so CMD_UpdateFW below is
            // resized to 2 + 6 = 8 bytes; both initial arrays above are replaced before use.
            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0D3B");
            // The enum name GM31W_Mouse has 11 characters, so CMD_ExeZip is resized to 3 + 11 =
            // 14. Array.Resize keeps the existing leading elements, so bytes 0 and 1 keep whatever
            // the shared buffer already holds.
            bytes = new Byte[EnumMouseType.GM31W_Mouse.ToString().Length];
            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
            // The name is ASCII, so its UTF-8 length equals the character count used for sizing,
            // and the copy at offset 3 fills the buffer exactly to its end.
            bytes = System.Text.UTF8Encoding.UTF8.GetBytes("GM31W_Mouse");
            Array.Copy(bytes, 0, DataCenter.CMD_ExeZip, 3, bytes.Length);
            // Byte 2 is a language flag: 1 when the system default language ID is 2052, otherwise
            // 0.
            if (Define_Dll.GetSystemDefaultLangID() == 2052)//Chinese
                DataCenter.CMD_ExeZip[2] = 1;
            else
                DataCenter.CMD_ExeZip[2] = 0;
            // Illumination_ExeZip sends CMD_ExeZip as it stands when the thread runs, so the name
            // and flag must be written before Start.
            Thread_ExeZip = new Thread(new ThreadStart(Illumination_ExeZip));
            Thread_ExeZip.Start();
            // CMD_UpdateFW keeps its first two bytes and receives the code string from offset 2
            // onward.
            System.Array.Resize(ref DataCenter.CMD_UpdateFW, 2 + bytes1.Length);
            Array.Copy(bytes1, 0, DataCenter.CMD_UpdateFW, 2, bytes1.Length);
            // After a fixed 5 s pause, polls every 100 ms with no timeout until all three files
            // exist. The paths are built by plain concatenation, so FWUpdateFolder must end with a
            // directory separator for the check to match.
            Thread.Sleep(5000);
            while (!File.Exists($"{FWUpdateFolder}GGDFWUpdate.exe") || !File.Exists($"{FWUpdateFolder}Version.txt") || !File.Exists($"{FWUpdateFolder}PelravelHid.dll"))
                Thread.Sleep(100);
            // The update command goes out only once the files are present, and WaitForUpdater then
            // follows the GGDFWUpdate process for this pass.
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UpdateFW);
            // The updater runs as a separate process.
            WaitForUpdater("GGDFWUpdate");
            // Extra 5 s pause after the updater exits and before its folder is removed.
            Thread.Sleep(5000);
            try
            {
                // Removing the folder makes the dongle pass's file check wait for fresh files
                // instead of passing at once on the mouse pass's copies; a failed delete is
                // ignored and the flow continues.
                if (Directory.Exists(FWUpdateFolder))
                    Directory.Delete($"{FWUpdateFolder}", true);
            }
            catch (Exception)
            {
            }

            // Recreates the folder for the dongle pass; the following steps repeat the mouse pass
            // with code 0x0D3C and the 12-character name, so CMD_ExeZip becomes 3 + 12 = 15 bytes.
            if (!Directory.Exists(FWUpdateFolder))
                Directory.CreateDirectory(FWUpdateFolder);
                bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0D3C");
                bytes = new Byte[EnumMouseType.GM31W_Dongle.ToString().Length];
                Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                bytes = System.Text.UTF8Encoding.UTF8.GetBytes("GM31W_Dongle");
                Array.Copy(bytes, 0, DataCenter.CMD_ExeZip, 3, bytes.Length);
                if (Define_Dll.GetSystemDefaultLangID() == 2052)//Chinese
                    DataCenter.CMD_ExeZip[2] = 1;
                else
                    DataCenter.CMD_ExeZip[2] = 0;
                // The previous ExeZip thread is aborted, in case it is still sending, before
                // Thread_ExeZip is replaced by the dongle send.
                Thread_ExeZip.Abort();
                Thread_ExeZip = new Thread(new ThreadStart(Illumination_ExeZip));
                Thread_ExeZip.Start();
                System.Array.Resize(ref DataCenter.CMD_UpdateFW, 2 + bytes1.Length);
                Array.Copy(bytes1, 0, DataCenter.CMD_UpdateFW, 2, bytes1.Length);
                // Same 5 s pause and unbounded file poll as in the mouse pass, now for the
                // dongle's files.
                Thread.Sleep(5000);
                while (!File.Exists($"{FWUpdateFolder}GGDFWUpdate.exe") || !File.Exists($"{FWUpdateFolder}Version.txt") || !File.Exists($"{FWUpdateFolder}PelravelHid.dll"))
                    Thread.Sleep(100);
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UpdateFW);
                WaitForUpdater("GGDFWUpdate");
                Thread.Sleep(5000);
            // Second delete after the dongle pass, again ignoring any failure.
            try
            {
                if (Directory.Exists(FWUpdateFolder))
                    Directory.Delete($"{FWUpdateFolder}", true);
            }
            catch (Exception)
            {
            }
            // UI controls may be touched only on the dispatcher thread, so the finishing state is
            // applied through Invoke, which blocks this worker until it completes. Clearing
            // bUpdateDevice and bUpdate marks that no update is running, and only the Replug
            // button is left visible.
            this.Dispatcher.Invoke(new Action(() =>
            {
                bUpdateDevice = "";
                bUpdate = false;
                _content_FWUpdate.Text = TryFindResource("T_String_FWUpdateSuccessful") as string;
                DetectAllUsbDevice();

                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                Button_Close_FWUpdate.Visibility = Visibility.Collapsed;

                Grid_Gear_Description.Visibility = Visibility.Collapsed;
            }));
        }
        /// <summary>
        /// Same two-pass flow as Illumination_GM31W_Both for the GM51W mouse and dongle, with codes
        /// 0x0D5B and 0x0D5C and updater processes GM51WUpdate_Mouse and GM51WUpdate_Dongle, while
        /// the file check still waits for GGDFWUpdate.exe.
        /// </summary>
        private void Illumination_GM51W_Both()
        {
            Byte[] bytes = new Byte[4];
            Byte[] bytes1 = new Byte[6];
            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0D5B");
            // The size comes from the GM31W_Mouse enum name, which has the same 11 characters as
            // "GM51W_Mouse", so the copy at offset 3 fits the 14-byte buffer exactly.
            bytes = new Byte[EnumMouseType.GM31W_Mouse.ToString().Length];
            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
            bytes = System.Text.UTF8Encoding.UTF8.GetBytes("GM51W_Mouse");
            Array.Copy(bytes, 0, DataCenter.CMD_ExeZip, 3, bytes.Length);
            if (Define_Dll.GetSystemDefaultLangID() == 2052)//Chinese
                DataCenter.CMD_ExeZip[2] = 1;
            else
                DataCenter.CMD_ExeZip[2] = 0;
            Thread_ExeZip = new Thread(new ThreadStart(Illumination_ExeZip));
            Thread_ExeZip.Start();
            System.Array.Resize(ref DataCenter.CMD_UpdateFW, 2 + bytes1.Length);
            Array.Copy(bytes1, 0, DataCenter.CMD_UpdateFW, 2, bytes1.Length);
            Thread.Sleep(5000);
            while (!File.Exists($"{FWUpdateFolder}GGDFWUpdate.exe") || !File.Exists($"{FWUpdateFolder}Version.txt") || !File.Exists($"{FWUpdateFolder}PelravelHid.dll"))
                Thread.Sleep(100);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UpdateFW);
            // Waits on GM51WUpdate_Mouse rather than GGDFWUpdate, and the folder is deleted
            // straight after that process exits.
            WaitForUpdater("GM51WUpdate_Mouse");
            try
            {
                if (Directory.Exists(FWUpdateFolder))
                    Directory.Delete($"{FWUpdateFolder}", true);
            }
            catch (Exception)
            {
            }
            // A 9 s pause follows the delete here, where the GM31W flow pauses 5 s before
            // deleting.
            Thread.Sleep(9000);
            if (!Directory.Exists(FWUpdateFolder))
                Directory.CreateDirectory(FWUpdateFolder);
                bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0D5C");
                // GM31W_Dongle and "GM51W_Dongle" both have 12 characters, so CMD_ExeZip becomes
                // 15 bytes.
                bytes = new Byte[EnumMouseType.GM31W_Dongle.ToString().Length];
                Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                bytes = System.Text.UTF8Encoding.UTF8.GetBytes("GM51W_Dongle");
                Array.Copy(bytes, 0, DataCenter.CMD_ExeZip, 3, bytes.Length);
                if (Define_Dll.GetSystemDefaultLangID() == 2052)//Chinese
                    DataCenter.CMD_ExeZip[2] = 1;
                else
                    DataCenter.CMD_ExeZip[2] = 0;
                Thread_ExeZip.Abort();
                Thread_ExeZip = new Thread(new ThreadStart(Illumination_ExeZip));
                Thread_ExeZip.Start();
                System.Array.Resize(ref DataCenter.CMD_UpdateFW, 2 + bytes1.Length);
                Array.Copy(bytes1, 0, DataCenter.CMD_UpdateFW, 2, bytes1.Length);
                Thread.Sleep(5000);
                while (!File.Exists($"{FWUpdateFolder}GGDFWUpdate.exe") || !File.Exists($"{FWUpdateFolder}Version.txt") || !File.Exists($"{FWUpdateFolder}PelravelHid.dll"))
                    Thread.Sleep(100);
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UpdateFW);
                // Tracks the dongle updater process, then pauses 5 s before the final delete.
                WaitForUpdater("GM51WUpdate_Dongle");
                Thread.Sleep(5000);
            try
            {
                if (Directory.Exists(FWUpdateFolder))
                    Directory.Delete($"{FWUpdateFolder}", true);
            }
            catch (Exception)
            {
            }
            // Same finishing UI state as the GM31W flow, applied on the dispatcher thread.
            this.Dispatcher.Invoke(new Action(() =>
            {
                bUpdateDevice = "";
                bUpdate = false;
                _content_FWUpdate.Text = TryFindResource("T_String_FWUpdateSuccessful") as string;
                DetectAllUsbDevice();

                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                Button_Close_FWUpdate.Visibility = Visibility.Collapsed;

                Grid_Gear_Description.Visibility = Visibility.Collapsed;
            }));
        }
        /// <summary>
        /// Worker body for the B922 update, started by B922_Update after it has put 0x922C into
        /// CMD_UpdateFW and queued the ExeB922Zip record. It runs one pass and, unlike the two-pass
        /// flows, removes the folder only after the UI work is done.
        /// </summary>
        private void Illumination_B922()
        {
            Thread.Sleep(5000);
            while (!File.Exists($"{FWUpdateFolder}GGDFWUpdate.exe") || !File.Exists($"{FWUpdateFolder}Version.txt") || !File.Exists($"{FWUpdateFolder}PelravelHid.dll"))
                Thread.Sleep(100);
            // Sends the prepared CMD_UpdateFW once the three files exist, then waits for the
            // GGDFWUpdate process to start and exit.
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UpdateFW);
            WaitForUpdater("GGDFWUpdate");
            this.Dispatcher.Invoke(new Action(() =>
            {
                bUpdateDevice = "";
                bUpdate = false;
                #region B922指定語言檔
                _content_B922FWUpdate.Text = TryFindResource("T_FWUpdateComplete") as string;
                DetectAllUsbDevice();
                // UpdateByMainwindow is reset so a later B922_Update call that skips the language
                // dialog takes its Language argument instead of the combo box.
                UpdateByMainwindow = false;
                // NewVersion and FlashNewVersion are read after DevectNewVersion_B922 is called
                // for the chosen language, and are logged and sent as they stand.
                DevectNewVersion_B922("B922", B922_Language);
                WriteLog("Set B922 FW : " + B922_Language + "," + NewVersion + "," + FlashNewVersion);
                // The payload is CMD_SetVersionB922 followed by the UTF-8 text
                // "language,NewVersion,FlashNewVersion"; with language 1033 and versions A and B
                // the tail is the 8 bytes of "1033,A,B".
                Byte[] bytes = Encoding.UTF8.GetBytes(B922_Language + "," + NewVersion + "," + FlashNewVersion);
                Byte[] combinedInit = new Byte[DataCenter.CMD_SetVersionB922.Length + bytes.Length];
                // Indexes below the header length copy the header; the rest copy the text starting
                // from its index 0.
                for (int i = 0; i < combinedInit.Length; i++)
                {
                    combinedInit[i] = i < DataCenter.CMD_SetVersionB922.Length ? DataCenter.CMD_SetVersionB922[i] : bytes[i - DataCenter.CMD_SetVersionB922.Length];
                }
                #endregion
                // Sent on a pool task so the dispatcher thread is not held while the data goes
                // out.
                Task.Run(() =>
                {
                    C_Client.SendData(DataCenter.ComponentID, combinedInit);
                });
                Button_Close_B922FWUpdate.Visibility = Visibility.Visible;
                Grid_Gear_Description.Visibility = Visibility.Collapsed;
            }));
            // Runs after Invoke returns: a 5 s pause, then the folder is removed with any failure
            // ignored.
            Thread.Sleep(5000);
            try
            {
                if (Directory.Exists(FWUpdateFolder))
                    Directory.Delete($"{FWUpdateFolder}", true);
            }
            catch (Exception)
            {
            }
        }
        #endregion FW_Update
        #region FWUpdate//Button
        /// <summary>
        /// Starts an update for the device named in bUpdateDevice when GetNetworkStatus reports a
        /// connection. The switch only picks the code string and sizes CMD_ExeZip; the branches
        /// after it fill the buffers and start the threads. Any exception is written to the log and
        /// not shown to the user.
        /// </summary>
        private void Button_Install_Click(object sender, RoutedEventArgs e)//UI button click
        {
            try
            {
                if (GetNetworkStatus())
                {
                    // bUpdate is set before any work starts; the two-pass and B922 workers clear
                    // it in their finishing UI blocks.
                    bUpdate = true;
                    if (!Directory.Exists(FWUpdateFolder))
                        Directory.CreateDirectory(FWUpdateFolder);
                    // For a name the switch does not list, bytes1 stays six zero bytes and
                    // CMD_ExeZip keeps its current length, so the later copy of the name succeeds
                    // only if it fits; otherwise Array.Copy throws and the catch logs it.
                    Byte[] bytes = new Byte[4];
                    Byte[] bytes1 = new Byte[6];
                    WriteLog($" FW Update - {bUpdateDevice}");

                    // Each listed case sets the 6-character code and resizes CMD_ExeZip to 3 plus
                    // the name's length, for example "GK50_LP" gives 3 + 7 = 10 bytes.
                    switch (bUpdateDevice)
                    {
                        case "GH50":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0750");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        case "GM11":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0D11");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        case "GM30":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0D30");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        case "GM50":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0D50");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        case "GK41":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0B41");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        case "GK50_LP":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0B5A");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        case "GK50_LPTKL":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0B5C");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        case "GK71_Sonic":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0B7A");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        case "GK50_Elite":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0B5B");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        // The name is changed to "GM20_Elite" before sizing, so the buffer is 3 +
                        // 10 = 13 bytes and the renamed text is what gets copied and sent.
                        case "GM20Elite":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0D2E");
                            bUpdateDevice = "GM20_Elite";
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        case "GM41":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0D41");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        case "GM41W_Mouse":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0D4B");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        case "GM41W_Dongle":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0D4C");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        case "GM31":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0D31");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        case "GM31W_Mouse":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0D3B");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        case "GM31W_Dongle":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0D3C");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        // Combined entries set nothing here; the branch below starts a two-pass
                        // worker that builds both buffers itself.
                        case "GM31W_Mouse/GM31W_Dongle":
                            break;
                        case "GM51":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0D51");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        case "GM51W_Mouse":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0D5B");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        case "GM51W_Dongle":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0D5C");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        case "GM51W_Mouse/GM51W_Dongle":
                            break;
                        case "GM60":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0D60");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        case "GM70_TI":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0D7C");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        case "GM70_TIWL":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0D7B");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        case "GM70_ND":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0D7A");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        case "GM70_NDWL":
                            bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x0D70");
                            bytes = new Byte[bUpdateDevice.Length];
                            Array.Resize(ref DataCenter.CMD_ExeZip, 3 + bytes.Length);
                            break;
                        // B922 starts no update here: it preselects the language list from
                        // B922_Language and opens the language dialog, and the update begins from
                        // Button_Install_LangFWUpdate_Click.
                        case "B922":
                            UpdateByMainwindow = true;
                            try
                            {
                                // Maps the stored language ID string to a list index; this table
                                // must stay the exact reverse of the index tables in
                                // Button_Install_LangFWUpdate_Click and B922_Update. An unknown ID
                                // selects index 0, and exceptions here are ignored.
                                switch (B922_Language)
                                {
                                    case "1033":
                                        //英文
                                        Combobox_HMI_Language.SelectedIndex = 0;
                                        break;
                                    case "1028":
                                        //繁體
                                        Combobox_HMI_Language.SelectedIndex = 1;
                                        break;
                                    case "2052":
                                        //簡體
                                        Combobox_HMI_Language.SelectedIndex = 2;
                                        break;
                                    case "1041":
                                        Combobox_HMI_Language.SelectedIndex = 3;
                                        break;
                                    case "1031":
                                        Combobox_HMI_Language.SelectedIndex = 4;
                                        break;
                                    case "1036":
                                        Combobox_HMI_Language.SelectedIndex = 5;
                                        break;
                                    case "1055":
                                        Combobox_HMI_Language.SelectedIndex = 6;
                                        break;
                                    case "1040":
                                        Combobox_HMI_Language.SelectedIndex = 7;
                                        break;
                                    case "1045":
                                        Combobox_HMI_Language.SelectedIndex = 8;
                                        break;
                                    case "3082":
                                        Combobox_HMI_Language.SelectedIndex = 9;
                                        break;
                                    case "1042":
                                        Combobox_HMI_Language.SelectedIndex = 10;
                                        break;
                                    case "1049":
                                        Combobox_HMI_Language.SelectedIndex = 11;
                                        break;
                                    case "2070":
                                        Combobox_HMI_Language.SelectedIndex = 12;
                                        break;
                                    default:
                                        Combobox_HMI_Language.SelectedIndex = 0;
                                        break;
                                }
                            }
                            catch { }
                            grid_PopMessageFWUpdate.Visibility = Visibility.Collapsed;
                            grid_PopMessageLangFWUpdate.Visibility = Visibility.Visible;
                            break;
                        default:
                            break;
                    }
                    // Single-device path: writes the name and language flag into CMD_ExeZip and
                    // starts its send, then fills CMD_UpdateFW before starting Illumination on
                    // Thread_Update, since that thread uses the shared buffer.
                    if (bUpdateDevice != "B922" && bUpdateDevice != "GM31W_Mouse/GM31W_Dongle" && bUpdateDevice != "GM51W_Mouse/GM51W_Dongle")
                    {
                        bytes = System.Text.UTF8Encoding.UTF8.GetBytes(bUpdateDevice);
                        Array.Copy(bytes, 0, DataCenter.CMD_ExeZip, 3, bytes.Length);
                        if (Define_Dll.GetSystemDefaultLangID() == 2052)//Chinese
                            DataCenter.CMD_ExeZip[2] = 1;
                        else
                            DataCenter.CMD_ExeZip[2] = 0;
                        Thread_ExeZip = new Thread(new ThreadStart(Illumination_ExeZip));
                        Thread_ExeZip.Start();

                        _content_FWUpdate.Text = TryFindResource("T_FWUpdate") as string;
                        Button_Replug_FWUpdate.Visibility = Visibility.Collapsed;
                        Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                        Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                        // CMD_UpdateFW becomes 2 + 6 = 8 bytes with the chosen code string from
                        // offset 2.
                        System.Array.Resize(ref DataCenter.CMD_UpdateFW, 2 + bytes1.Length);
                        Array.Copy(bytes1, 0, DataCenter.CMD_UpdateFW, 2, bytes1.Length);
                        Thread_Update = new Thread(new ThreadStart(Illumination));
                        Thread_Update.Start();
                    }
                    else if (bUpdateDevice == "GM31W_Mouse/GM31W_Dongle")
                    {
                        // Hides all three buttons while the GM31W two-pass worker runs; that
                        // worker shows Replug again when it finishes.
                        _content_FWUpdate.Text = TryFindResource("T_FWUpdate") as string;
                        Button_Replug_FWUpdate.Visibility = Visibility.Collapsed;
                        Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                        Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                        Thread_Update = new Thread(new ThreadStart(Illumination_GM31W_Both));
                        Thread_Update.Start();
                    }
                    else if (bUpdateDevice == "GM51W_Mouse/GM51W_Dongle")
                    {
                        // Same as the GM31W branch, with the GM51W two-pass worker.
                        _content_FWUpdate.Text = TryFindResource("T_FWUpdate") as string;
                        Button_Replug_FWUpdate.Visibility = Visibility.Collapsed;
                        Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                        Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                        Thread_Update = new Thread(new ThreadStart(Illumination_GM51W_Both));
                        Thread_Update.Start();
                    }
                }
                else
                {
                    // Without a network connection no folder or thread is created; the message
                    // asks to check the connection and only Replug is offered.
                    _content_FWUpdate.Text = TryFindResource("T_CheckInternet") as string;
                    Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                    Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                    Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception x) {
                WriteLog($" FW Update Failed - {x.Message}");
            }
        }
        /// <summary>
        /// Toggles the description panel and records the new state in Tag, 1 for shown and 2 for
        /// hidden, so the language dialog can restore it on close.
        /// </summary>
        private void Button_Gear_Info_Click(object sender, RoutedEventArgs e)
        {
            if (Grid_Gear_Description.Visibility == Visibility.Collapsed)
            {
                Grid_Gear_Description.Tag = 1;
                Grid_Gear_Description.Visibility = Visibility.Visible;
            }
            else if (Grid_Gear_Description.Visibility == Visibility.Visible)
            {
                Grid_Gear_Description.Tag = 2;
                Grid_Gear_Description.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Closes the language dialog and restores the description panel from Tag; Tag.ToString()
        /// needs a non-null Tag, such as the one Button_Gear_Info_Click sets. Invoke runs
        /// immediately here because click handlers already run on the dispatcher thread.
        /// </summary>
        private void Button_Close_LangFWUpdate_Click(object sender, RoutedEventArgs e)//UI button click
        {
            grid_PopMessageLangFWUpdate.Visibility = Visibility.Collapsed;
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (Grid_Gear_Description.Tag.ToString().Equals("1"))
                {
                    Grid_Gear_Description.Visibility = Visibility.Visible;
                }
                else
                {
                    Grid_Gear_Description.Visibility = Visibility.Collapsed;
                }
            }));
        }
        /// <summary>
        /// Thread body that sends CMD_ExeZip as it is when the thread runs; callers must finish
        /// resizing and filling it first.
        /// </summary>
        private void Illumination_ExeZip()
        {
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_ExeZip);
        }
        /// <summary>
        /// Turns the selected list index back into a language ID only when the dialog was opened by
        /// Button_Install_Click; an index outside 0 to 12 keeps the previous B922_Language.
        /// B922_Update is then called either way, without a Language argument.
        /// </summary>
        private void Button_Install_LangFWUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (UpdateByMainwindow)
            {
                switch (Combobox_HMI_Language.SelectedIndex)
                {
                    case 0:
                        //英文
                        B922_Language = "1033";
                        break;
                    case 1:
                        //繁體
                        B922_Language = "1028";
                        break;
                    case 2:
                        //簡體
                        B922_Language = "2052";
                        break;
                    case 3:
                        B922_Language = "1041";
                        break;
                    case 4:
                        B922_Language = "1031";
                        break;
                    case 5:
                        B922_Language = "1036";
                        break;
                    case 6:
                        B922_Language = "1055";
                        break;
                    case 7:
                        B922_Language = "1040";
                        break;
                    case 8:
                        B922_Language = "1045";
                        break;
                    case 9:
                        B922_Language = "3082";
                        break;
                    case 10:
                        B922_Language = "1042";
                        break;
                    case 11:
                        B922_Language = "1049";
                        break;
                    case 12:
                        B922_Language = "2070";
                        break;
                    default:
                        break;
                }
            }
            B922_Update();
        }
        /// <summary>
        /// Public entry for the B922 update, reached from the language dialog or called directly
        /// with a Language ID when UpdateByMainwindow is false. It queues the ExeB922Zip record,
        /// shows the B922 progress panel and starts Illumination_B922 on Thread_Update; offline it
        /// only shows the connection message.
        /// </summary>
        public void B922_Update(string Language = null)
        {
            if (GetNetworkStatus())
            {
                bUpdate = true;
                if (grid_pop_window.Visibility == Visibility.Visible)
                    grid_pop_window.Visibility = Visibility.Collapsed;
                if (!Directory.Exists(FWUpdateFolder))
                    Directory.CreateDirectory(FWUpdateFolder);
                Byte[] bytes = new Byte[4];
                Byte[] bytes1 = new Byte[6];
                // The log line is written before bUpdateDevice is set, so it shows the name the
                // field held before this call.
                WriteLog($" FW Update - {bUpdateDevice}");
                bUpdateDevice = "B922";
                // The switch always takes the B922 case because the name was set just above.
                switch (bUpdateDevice)
                {
                    case "B922":
                        // Starting value; it stays 1033 when the combo index is outside the mapped
                        // range.
                        B922_Language = "1033";
                        bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x922C");
                        #region 指定語言檔
                        // With UpdateByMainwindow the combo box decides the language; otherwise
                        // the Language argument is used, null or empty meaning 1033, and
                        // DevectNewVersion_B922 is called for it here rather than only at the end
                        // of the update.
                        if (UpdateByMainwindow)
                            switch (Combobox_HMI_Language.SelectedIndex)
                            {
                                case 0:
                                    //英文
                                    B922_Language = "1033";
                                    break;
                                case 1:
                                    //繁體
                                    B922_Language = "1028";
                                    break;
                                case 2:
                                    //簡體
                                    B922_Language = "2052";
                                    break;
                                case 3:
                                    B922_Language = "1041";
                                    break;
                                case 4:
                                    B922_Language = "1031";
                                    break;
                                case 5:
                                    B922_Language = "1036";
                                    break;
                                case 6:
                                    B922_Language = "1055";
                                    break;
                                case 7:
                                    B922_Language = "1040";
                                    break;
                                case 8:
                                    B922_Language = "1045";
                                    break;
                                case 9:
                                    B922_Language = "3082";
                                    break;
                                case 10:
                                    B922_Language = "1042";
                                    break;
                                case 11:
                                    B922_Language = "1049";
                                    break;
                                case 12:
                                    B922_Language = "2070";
                                    break;
                                default:
                                    break;
                            }
                        else
                        {
                            if (string.IsNullOrEmpty(Language))
                                Language = "1033";
                            B922_Language = Language;
                            DevectNewVersion_B922("B922", B922_Language);
                        }
                        // The suffix _1 or _0 carries the same Chinese-system flag as byte 2 of
                        // CMD_ExeZip; for example, language 1028 on a system whose default ID is
                        // not 2052 appends the 6 bytes of "1028_0".
                        if (Define_Dll.GetSystemDefaultLangID() == 2052)//Chinese
                        {
                            // Byte 1 of the shared CMD_ExeB922Zip is set to 3 only on this branch
                            // and is not reset on the other, so the value stays for later calls.
                            DataCenter.CMD_ExeB922Zip[1] = 3;
                            Byte[] ExeF = System.Text.UTF8Encoding.UTF8.GetBytes($"{B922_Language}_1");
                            Byte[] combinedInit = new Byte[DataCenter.CMD_ExeB922Zip.Length + ExeF.Length];
                            for (int i = 0; i < combinedInit.Length; i++)
                            {
                                combinedInit[i] = i < DataCenter.CMD_ExeB922Zip.Length ? DataCenter.CMD_ExeB922Zip[i] : ExeF[i - DataCenter.CMD_ExeB922Zip.Length];
                            }
                            // The record is sent on a pool task that Illumination_B922 does not
                            // wait for; that worker instead pauses 5 s and polls for the update
                            // files.
                            Task.Run(() =>
                            {
                                C_Client.SendData(DataCenter.ComponentID, combinedInit);
                            });
                            WriteLog($"B922 FW Update - {B922_Language}_1");
                        }
                        else
                        {
                            Byte[] ExeF = System.Text.UTF8Encoding.UTF8.GetBytes($"{B922_Language}_0");
                            Byte[] combinedInit = new Byte[DataCenter.CMD_ExeB922Zip.Length + ExeF.Length];
                            for (int i = 0; i < combinedInit.Length; i++)
                            {
                                combinedInit[i] = i < DataCenter.CMD_ExeB922Zip.Length ? DataCenter.CMD_ExeB922Zip[i] : ExeF[i - DataCenter.CMD_ExeB922Zip.Length];
                            }
                            Task.Run(() =>
                            {
                                C_Client.SendData(DataCenter.ComponentID, combinedInit);
                            });
                            WriteLog($"B922 FW Update - {B922_Language}_0");
                        }
                        #endregion
                        _content_B922FWUpdate.Text = TryFindResource("T_FWUpdate") as string;
                        Button_Close_B922FWUpdate.Visibility = Visibility.Collapsed;
                        grid_PopMessageLangFWUpdate.Visibility = Visibility.Collapsed;
                        grid_PopMessageB922FWUpdate.Visibility = Visibility.Visible;
                        // CMD_UpdateFW must hold the 0x922C code before Illumination_B922 starts,
                        // since that worker sends the buffer without building it.
                        System.Array.Resize(ref DataCenter.CMD_UpdateFW, 2 + bytes1.Length);
                        Array.Copy(bytes1, 0, DataCenter.CMD_UpdateFW, 2, bytes1.Length);
                        Thread_Update = new Thread(new ThreadStart(Illumination_B922));
                        Thread_Update.Start();
                        break;
                    default:
                        break;
                }
                // Runs after the switch on every online call, so the generic update panel also
                // shows the in-progress text with all its buttons hidden.
                _content_FWUpdate.Text = TryFindResource("T_FWUpdate") as string;
                Button_Replug_FWUpdate.Visibility = Visibility.Collapsed;
                Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Offline path matches Button_Install_Click: no folder or thread is created and
                // only Replug is offered.
                _content_FWUpdate.Text = TryFindResource("T_CheckInternet") as string;
                Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
            }
        }
        #endregion end FWUpdate//Button
    }
}
