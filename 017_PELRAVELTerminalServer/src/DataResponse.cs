/*
 * Dispatches each terminal request by its Type string to an action on shared DataCenter state and
 * answers with a reply string. Download and setup requests turn the JSON Content into a
 * PackageDetailV1, store it on DataCenter._NewUtility and start a worker thread. The matching
 * query requests serialize that same stored object back, so callers poll for progress instead of
 * waiting. Some request types end the whole process. Exceptions are turned into reply text instead
 * of being passed to the caller.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using CS_CommonAPI;

namespace PELRAVEL.TerminalServer
{
    internal static class DataResponse
    {
        /// <summary>
        /// The reply is "OK" for accepted commands, an error text, or serialized state. An unknown
        /// Type gets its own Content echoed back. Any exception thrown on this thread comes back as
        /// "TerminalServer Receive : " followed by the message.
        /// </summary>
        internal static string Receive(RequestData_Terminal _RequestData)
        {
            try
            {
                switch (_RequestData.Type)
                {
                    case "ToolRelease":
                        // Environment.Exit ends the process without returning, so this request
                        // normally gets no reply.
                        Environment.Exit(0);
                        break;
                    case "ClearCache":
                        DataCenter._NewUtility.ClearCache();
                        return "OK";
                    case "ReleaseServer":
                        DataCenter._NewUtility.ReleaseServer();
                        return "OK";
                    case "QueryReleaseStatus":
                        return Convert.ToString(DataCenter._NewUtility.SDKReleasStatus);
                    case "CancelDownload":
                        // Interrupt only takes effect when the download thread blocks in a wait,
                        // sleep or join. The reply is "OK" whether or not a download was running.
                        if (DataCenter._NewUtility.IsDownloading)
                            DataCenter._NewUtility.Thread_DownloadAPI.Interrupt();
                        return "OK";
                    case "DownloadModule":
                        if (_RequestData.Content == null)
                            return "Error";

                        /// Response the last task's response result.
                        /// Ex:
                        /// EC-21H1 is downloading
                        /// Psychoboost-22H1 tries to download the update
                        /// The response will be : EC-21H1 is downloading
                        /// And then the last one tool will try next time.
                        /// The status should be reset when open the utility.
                        if (DataCenter._NewUtility.IsDownloading)
                            return EX_JSON.JSONSerializer<PackageDetailV1>(DataCenter._NewUtility.DownloadContent);
                        
                        // The stored content is replaced only when no download is running. If
                        // deserializing yields null, DownloadContent stays null and a later
                        // QueryDownloadStatus serializes that null.
                        DataCenter._NewUtility.DownloadContent = EX_JSON.JSONDeSerializer<PackageDetailV1>(_RequestData.Content);
                        if (DataCenter._NewUtility.DownloadContent == null)
                            return "Download content error";
                        /// Download API will overwrite the PackageDetail.
                        /// You have to response the last time things before API download and write new one.
                        DataCenter._NewUtility.Thread_DownloadAPI = new Thread(DataCenter._NewUtility.T_DownloadAPI);
                        // T_DownloadAPI works from DownloadContent on its own thread, and the
                        // reply returns at once.
                        DataCenter._NewUtility.Thread_DownloadAPI.Start();
                        return "OK";
                    case "QueryDownloadStatus":
                        return EX_JSON.JSONSerializer<PackageDetailV1>(DataCenter._NewUtility.DownloadContent);
                    case "RunSetupModule":
                        if (_RequestData.Content == null)
                            return "Error";
                        // There is no running-check here, so each request replaces both
                        // RunSetupContent and the Thread_RunSetup reference.
                        DataCenter._NewUtility.RunSetupContent = EX_JSON.JSONDeSerializer<PackageDetailV1>(_RequestData.Content);
                        if (DataCenter._NewUtility.RunSetupContent == null)
                            return "Run setup content error";
                        DataCenter._NewUtility.Thread_RunSetup = new Thread(DataCenter._NewUtility.T_RunSetup);
                        DataCenter._NewUtility.Thread_RunSetup.Start();
                        return "OK";
                    case "QuerySetupModule":
                        return EX_JSON.JSONSerializer<PackageDetailV1>(DataCenter._NewUtility.RunSetupContent);
                    case "FinishProcessAPI":
                        DataCenter._Log.Print("Utility run setup (install /uninstall) is done.");
                        DataCenter._NewUtility.FinishProcessAPI();
                        return "OK";
                    case "Detect_DisplayID":
                        // The current UI culture LCID is written first. GlobalSite starts at 1, so
                        // 1 is still written if the region lookup throws.
                        C_Registry.SetKeyValue("Component\\SDK", "LCID", System.Globalization.CultureInfo.CurrentUICulture.LCID, Microsoft.Win32.RegistryValueKind.DWord);
                        int GlobalSite = 1;

                        try
                        {
                            System.Globalization.RegionInfo myRI1 = System.Globalization.RegionInfo.CurrentRegion;
                            C_Registry.SetKeyValue("Component\\SDK", "RegionName", myRI1.TwoLetterISORegionName, Microsoft.Win32.RegistryValueKind.String);

                            // A DisplayLCID of 2052, or a region code of "cn" in any letter case,
                            // gives 2; anything else gives 1.
                            if (DataCenter.PlatformInfo.DisplayLCID == 2052 || String.Equals(myRI1.TwoLetterISORegionName, "CN", StringComparison.OrdinalIgnoreCase))
                                GlobalSite = 2;      //進行中國大陸區域網站顯示
                            else
                                GlobalSite = 1;   // 不進行任何處理
                        }
                        catch (Exception ex)
                        {
                            DataCenter._Log.Print("Detect CurrentRegion Error:" + ex.Message + ".");
                        }

                        C_Registry.SetKeyValue("Component\\SDK", "Global Site", GlobalSite, Microsoft.Win32.RegistryValueKind.DWord);

                        // The reply takes the form "OK;" plus the LCID, for example "OK;1033".
                        return "OK;" + Convert.ToString(System.Globalization.CultureInfo.CurrentUICulture.LCID); 
                    case "GACollect":
                        // URLNavigate runs on the thread pool and is not awaited. Exceptions
                        // inside it never reach the catch below.
                        Task.Run(() =>
                        {
                            DataCenter._Func.URLNavigate(_RequestData.Content);
                        });
                        return "OK";
                    case "UpdatePlatformInfo":
                        // This replaces the whole PlatformInfo that EX_Support and the
                        // Detect_DisplayID case read.
                        DataCenter.PlatformInfo = EX_JSON.JSONDeSerializer<Struct_PlatformInfo>(_RequestData.Content);
                        return "OK";
                    case "ProcessWatcher_Start":
                        // Only the first start creates a watcher. Stop keeps the instance, so a
                        // later start sees non-null and does not call Start again.
                        if (DataCenter._ProcessWatcher == null)
                        {
                            DataCenter._ProcessWatcher = new EX_ProcessWatcher();
                            DataCenter._ProcessWatcher.Start();
                        }
                        return "OK";
                    case "ProcessWatcher_Stop":
                        if (DataCenter._ProcessWatcher != null)
                            DataCenter._ProcessWatcher.Stop();
                        return "OK";
                    case "ExclusiveUninstallML":
                        // The task kills every process with that name, releases, finishes and
                        // exits. Wait holds this thread until then, so no reply is sent in normal
                        // flow.
                        Task t1 = Task.Run(() =>
                        {
                            DataCenter._Log.Print("Install the ML offline package and start automatic module deletion.");
                            var ps = Process.GetProcessesByName("DCv2");
                            foreach (var p in ps)
                            {
                                p.Kill();
                            }
                            DataCenter._NewUtility.ReleaseServerForUninstallML();
                            DataCenter._NewUtility.FinishProcessAPI();
                                Environment.Exit(0);
                            });
                        t1.Wait();
                        break;
                    default:
                        return _RequestData.Content;
                }
            }
            catch (Exception ex)
            {
                return "TerminalServer Receive : " + ex.Message;
            }
            // This line is reached only through a case that breaks instead of returning.
            return "Error";
        }

        internal static byte[] CMD_Release = new byte[] { 0x05, 0x03, 0x01, 0x08, 0xFF, 0xFF, 0xFF, 0xFF };
    }
}
