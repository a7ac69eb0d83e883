using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using AWS_Query;
using Ionic.Zip;
using Microsoft.Win32;
using Newtonsoft.Json;
using SevenZip;
using KnownFolderPaths;
using NamedPipeClientLib;
using CS_CommonAPI;

namespace API_Live_Update
{
    /// <summary>
    /// One instance carries a scan and an install across several threads and event callbacks, so
    /// its fields are the hand-off between steps rather than per-call state; two installs or two
    /// query chains running at once on the same instance would share the counters, the selected
    /// item and _isQueryingUtility.
    /// </summary>
    public class C_Update
    {
        #region Fields and properties

        /// <summary>
        /// Created by Init and recreated only when null by CheckUpdate and DownloadAndInstall; the
        /// query threads clear and refill its DrvLst_NeedToBeUpdated list, and the install flow
        /// prepends finished items to DrvLst_InHistory.
        /// </summary>
        private DataSet m_dataset;
        /// <summary>
        /// Index of the item being downloaded in m_DrvLst_Updating. Action_OneItemDownloadComplete
        /// raises it past the last item and it stays at Count during unzip and install, which makes
        /// UpdateProgress count the whole download share as done in those phases.
        /// </summary>
        private int m_iProcessingItemIndex;
        /// <summary>
        /// Items to process in this run, loaded by DownloadAndInstall from
        /// LoadUpdateProgressFromFile. Firmware items are removed from it before downloads start,
        /// and the whole list goes to SaveUpdateProgressToFile after every status change.
        /// </summary>
        private List<Driver> m_DrvLst_Updating;
        /// <summary>
        /// Firmware items handled by the Define_Dll pass of the current run; rebuilt empty at the
        /// start of each DownloadAndInstall.
        /// </summary>
        private List<Driver> m_DrvLst_FwUpdating;
        /// <summary>
        /// Index of the item being unzipped or installed, and also the number of items finished:
        /// Action_AfterInstallCompleted increments it, and the flow ends once it reaches
        /// m_DrvLst_Updating.Count.
        /// </summary>
        private int m_iInstallCompleteCounter;
        /// <summary>
        /// Sum of SizeInt over the items to download, passed to SysInfo.GetTempFolderPath when the
        /// root temp folder is chosen; reset to zero each run.
        /// </summary>
        private int m_iTotalSize;
        private int m_iDownloadCompleteCounter;
        /// <summary>
        /// Category of the pending query. QueryViaAWS sets it before starting the query thread and
        /// QueryAwsInThread reads it when the reply arrives, so every query thread of the instance
        /// shares it.
        /// </summary>
        private bool _isQueryingUtility;
        /// <summary>
        /// The item the current asynchronous step belongs to. The download, extraction and
        /// process-exit handlers act on this field instead of on their sender, so it has to point
        /// at the next item before that item's step starts.
        /// </summary>
        private Driver m_drvSelectedItem;
        /// <summary>
        /// Root temp folder for this run. StartDownload places each item in a subfolder named after
        /// the item's Name, and the downloaded file inside it is named by the item's File.
        /// </summary>
        private string m_sFullPathOfTempFolder_Root = "";

        /// <summary>
        /// Handles kept so each flow can call Interrupt on its own thread when it ends; the query
        /// itself runs on other threads started by QueryViaAWS.
        /// </summary>
        internal Thread Thread_Init;
        internal Thread Thread_CheckUpdate;
        internal Thread Thread_Install;
        /// <summary>
        /// True when Init sees build 22000 or later and finds the marketing name in
        /// UpgradeableModelList; it makes a finished win11 query chain start a second, win10 chain.
        /// </summary>
        internal bool IsUpgradedWin11;
        /// <summary>
        /// The os value of the first query: "win10" unless Init sees build 22000 or later.
        /// </summary>
        internal string OS = "win10";

        private StringBuilder ProcOutputStringBuilder = new StringBuilder();
        private StringBuilder ProcErrorStringBuilder = new StringBuilder();

        /// <summary>
        /// Static, so every instance locks the same object around its DataCenter writes. The setter
        /// swaps the object, and code already inside a lock on the old object is then not excluded
        /// from code that locks the new one.
        /// </summary>
        private static object syncObject = new object();

        public static object SyncObject
        {
            get { return syncObject; }
            set { syncObject = value; }
        }

        public DataSet MyDataSet
        {
            get { return m_dataset; }
            set { m_dataset = value; }
        }

        /// <summary>
        /// Read-only view of m_drvSelectedItem, which changes as the install flow moves from item
        /// to item.
        /// </summary>
        public Driver SelectedDrv
        {
            get { return m_drvSelectedItem; }
        }

        /// <summary>
        /// Marketing names compared with DataCenter.PlatformInfo.MKT through List.IndexOf, so a
        /// match must be exact and case-sensitive; an entry listed twice changes nothing. A match
        /// on a machine with build 22000 or later sets IsUpgradedWin11.
        /// </summary>
        private List<string> UpgradeableModelList = new List<string>() { "GE66 Raider 10SFS", "GE66 Raider 10SE", "GE66 Raider 10SF", "GE66 Raider 10SFS", "GE66 Raider 10SGS", "GE66 Raider 10UG", "GE66 Raider 10UE", "GE66 Raider 10UH", "GE66 Raider 10UG", "GP66 Leopard 10UG", "GP66 Leopard 10UG", "GP66 Leopard 10UE", "GP66 Leopard 10UH", "GP66 Leopard 10UE", "Modern 15 A10RAS", "Modern 15 A10M", "Prestige 14 A10SC", "Prestige 14 A10RBS", "Prestige 14 A10RAS", "WF65 10TH", "WF65 10TH", "GF63 Thin 10SCSR", "GF63 Thin 10SCXR", "GF63 Thin 10SCSR", "GF63 Thin 10SCXR", "GF63 Thin 10SCXR", "GF63 Thin 10SCSR", "GF63 Thin 10SCS", "GF63 Thin 10SCSR", "GF63 Thin 10SCSR", "WF65 10TI", "GF63 Thin 10SCXR", "GF63 Thin 10SCSR", "GF63 Thin 10SCXR", "GF63 Thin 10SC", "GF63 Thin 10SC", "Prestige 15 A10SC", "GL65 Leopard 10SFK", "GL65 Leopard 10SFK", "GL65 Leopard 10SDR", "GL65 Leopard 10SFKV", "GL65 Leopard 10SER", "GL65 Leopard 10SEK", "GL65 Leopard 10SFSK", "GL65 Leopard 10SER", "GL65 Leopard 10SEK", "GL65 Leopard 10SDK", "GL65 Leopard 10SDR", "GL65 Leopard 10SFR", "GL65 Leopard 10SCXK", "GL65 Leopard 10SCSR", "GL65 Leopard 10SCXR", "GL65 Leopard 10SCXK", "GL65 Leopard 10SCSR", "GL65 Leopard 10SCXK", "GL65 Leopard 10SCSK", "GL65 Leopard 10SCXK", "GL65 Leopard 10SCSK", "GS66 Stealth 10SF", "GS66 Stealth 10SE", "GS66 Stealth 10SFS", "GS66 Stealth 10SD", "GS66 Stealth 10SGS", "GS66 Stealth 10SE", "GS66 Stealth 10SF", "GS66 Stealth 10SFS", "GS66 Stealth 10SGS", "Creator 15 A10SDT", "Creator 15 A10SFS", "Creator 15 A10SET", "Creator 15 A10SFT", "Creator 15 A10SD", "WS66 10TKT", "Creator 15 A10SFS", "Creator 15 A10SE", "Creator 15 A10SE", "WS66 10TMT", "WS66 10TKT", "GS66 Stealth 10UE", "GS66 Stealth 10UH", "GS66 Stealth 10UG", "GS66 Stealth 10UE", "GS66 Stealth 10UH", "GF65 Thin 10SDR", "GF65 Thin 10SER", "GF65 Thin 10SDR", "GF65 Thin 10SER", "GF65 Thin 10SCSXR", "Creator 15M A10SE", "Creator 15M A10SD", "GF65 Thin 10UE", "GF65 Thin 10UE", "GL75 Leopard 10SFK", "GL75 Leopard 10SDK", "GL75 Leopard 10SDR", "GL75 Leopard 10SER", "GP75 Leopard 10SEK", "GL75 Leopard 10SFR", "GL75 LEOPARD 10SFSK", "GP75 Leopard 10SFSK", "GL75 Leopard 10SFK", "GL75 Leopard 10SFR", "GL75 Leopard 10SCSR", "GL75 Leopard 10SCXR", "GL75 Leopard 10SCSK", "GL75 Leopard 10SCXK", "GE75 Raider 10SE", "GE75 Raider 10SF", "GE75 Raider 10SFS", "GE75 Raider 10SGS", "GE75 Raider 10SF", "GE75 Raider 10SFS", "GE75 Raider 10SGS", "GF75 Thin 10SDR", "GF75 Thin 10SCSXR", "GF75 Thin 10SER", "GF75 Thin 10SDR", "GF75 Thin 10SER", "GF75 Thin 10SCSXK", "GF75 Thin 10SEK", "WF75 10TK", "GF75 Thin 10SER", "GF75 Thin 10SDR", "Creator 17M A10SE", "Creator 17M A10SD", "GF75 Thin 10SCX", "GF75 Thin 10SCSR", "GF75 Thin 10SCXK", "GF75 Thin 10SCSR", "GF75 Thin 10SCXR", "GF75 Thin 10SCSR", "WF75 10TJ", "GF75 Thin 10SCXR", "WF75 10TI", "GF75 Thin 10SCSK", "GF75 Thin 10SCSK", "GF75 Thin 10UEK", "GF75 Thin 10UEK", "GF75 Thin 10UE", "GF75 Thin 10SC", "GF75 Thin 10SC", "GS75 Stealth 10SF", "GS75 Stealth 10SFS", "GS75 Stealth 10SGS", "GS75 Stealth 10SE", "GS75 Stealth 10SE", "GS75 Stealth 10SF", "GS75 Stealth 10SFS", "WS75 10TK", "GS75 Stealth 10SE", "GS75 Stealth 10SF", "GS75 Stealth 10SGS", "GS75 Stealth 10SFS", "WS75 10TK", "WS75 10TM", "Creator 17 A10SFS", "Creator 17 A10SF", "Creator 17 A10SGS", "Creator 17 A10SE", "GT76 Titan 10SF", "GT76 Titan DT 10SFS", "GT76 Titan DT 10SGS", "GE76 Raider 10UG", "GE76 Raider 10UG", "GE76 Raider 10UH", "GE76 Raider 10UE" };

        /// <summary>
        /// Maps a product title as it appears in MarketingName to the title the server is asked for
        /// instead. QueryAwsInThread looks a title up here only after a "false" reply, only when
        /// the title is not two words long, and only by exact, case-sensitive key. For a made-up
        /// key "Alpha 14Evo Z" with value "Alpha 14 Evo Z", a false reply for the first name starts
        /// a driver query for the second.
        /// </summary>
        private Dictionary<string, string> BiosHasWrongMktName = new Dictionary<string, string>()
        {
            { "Titan GT77HX 13VH", "Titan GT77 HX 13VH" },
            { "Titan GT77HX 13VI", "Titan GT77 HX 13VI" },
            { "Raider GE78HX 13VE", "Raider GE78 HX 13VE" },
            { "Raider GE78HX 13VF", "Raider GE78 HX 13VF" },
            { "Raider GE78HX 13VG", "Raider GE78 HX 13VG" },
            { "Raider GE78HX 13VH", "Raider GE78 HX 13VH" },
            { "Raider GE78HX 13VI", "Raider GE78 HX 13VI" },
            { "Raider GE68HX 13VE", "Raider GE68 HX 13VE" },
            { "Raider GE68HX 13VF", "Raider GE68 HX 13VF" },
            { "Raider GE68HX 13VG", "Raider GE68 HX 13VG" },
            { "Vector GP68HX 13VE", "Vector GP68 HX 13VE" },
            { "Vector GP68HX 13VF", "Vector GP68 HX 13VF" },
            { "Vector GP68HX 13VG", "Vector GP68 HX 13VG" },
            { "Vector GP78HX 13VE", "Vector GP78 HX 13VE" },
            { "Vector GP78HX 13VF", "Vector GP78 HX 13VF" },
            { "Vector GP78HX 13VG", "Vector GP78 HX 13VG" },
            { "Vector GP78HX 13VH", "Vector GP78 HX 13VH" },
            { "Vector GP78HX 13VI", "Vector GP78 HX 13VI" },
            { "Stealth 17Studio A13VE", "Stealth 17 Studio A13VE" },
            { "Stealth 17Studio A13VF", "Stealth 17 Studio A13VF" },
            { "Stealth 17Studio A13VG", "Stealth 17 Studio A13VG" },
            { "Stealth 17Studio A13VH", "Stealth 17 Studio A13VH" },
            { "Stealth 17Studio A13VI", "Stealth 17 Studio A13VI" },
            { "Stealth 16Studio A13VE", "Stealth 16 Studio A13VE" },
            { "Stealth 16Studio A13VF", "Stealth 16 Studio A13VF" },
            { "Stealth 16Studio A13VG", "Stealth 16 Studio A13VG" },
            { "Stealth 14Studio A13VF", "Stealth 14 Studio A13VF" },
            { "Stealth 14Studio A13VG", "Stealth 14 Studio A13VG" },
            { "Creator Z17HXStudio", "Creator Z17 HX Studio A13VET" },
            { "Creator Z17HXStudio A13VET", "Creator Z17 HX Studio A13VFT" },
            { "Creator Z17HXStudio A13VGT", "Creator Z17 HX Studio A13VGT" },
            { "Creator Z16HXStudio B13VETO", "Creator Z16 HX Studio B13VETO" },
            { "Creator Z16HXStudio B13VFTO", "Creator Z16 HX Studio B13VFTO" },
            { "Creator Z16HXStudio B13VGTO", "Creator Z16 HX Studio B13VGTO" },
            { "Summit E13FlipEvo A13MT", "Summit E13 Flip Evo A13MT" },
            { "Summit E14FlipEvo A13MT", "Summit E14 Flip Evo A13MT" },
            { "Summit E16Flip A13VET", "Summit E16 Flip A13VET" },
            { "Summit E16Flip A13VFT", "Summit E16 Flip A13VFT" },
            { "Summit E16FlipEvo A13MT", "Summit E16 Flip Evo A13MT" },
            { "Prestige 16Evo A13M", "Prestige 16 Evo A13M" },
            { "Prestige 16Studio A13VE", "Prestige 16 Studio A13VE" },
            { "Prestige 16Studio A13VF", "Prestige 16 Studio A13VF" },
            { "Prestige 14Evo B13M", "Prestige 14 Evo B13M" },
            { "Prestige 13Evo A13M", "Prestige 13 Evo A13M" }
        };

        #endregion

        #region Initialize and scan

        /// <summary>
        /// Runs the SysInfo lookup on the caller's thread, then starts Init on Thread_Init and
        /// returns without waiting. Process_Scan reads m_dataset, which Init creates, whenever it
        /// is given a culture, so a caller has to let Init finish first.
        /// </summary>
        internal void Process_Main()
        {
            SysInfo.GetIntelGenByMarketingName(DataCenter.PlatformInfo.MKT);
            Thread_Init = new Thread(Init);
            Thread_Init.Start();
        }

        public void Init()
        {
            m_dataset = new DataSet();
            Version assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;
            string version = assemblyVersion.Major + "." + assemblyVersion.Minor + "." + assemblyVersion.Build + "." + assemblyVersion.Revision.ToString("d4");
            version += " RELEASE build";
            Helpers.Log("LiveUpdate, version:" + version + " Launched ===================================================================");

            if (ServicePointManager.SecurityProtocol.HasFlag(SecurityProtocolType.Tls12))
            {
                Helpers.Log("Supports TLS 1.2.");
            }
            else
            {
                // OR-ing the flag in keeps whatever protocols were already enabled for connections
                // made through ServicePointManager.
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
                Helpers.Log("Add support to TLS 1.2.");
            }

            // Build 22000 and later query as win11. Only those machines can count as upgraded,
            // because the list check sits inside this branch.
            if (DataCenter.PlatformInfo.OS_BuildNumber >= 22000u)
            {
                OS = "win11";
                if (UpgradeableModelList.IndexOf(DataCenter.PlatformInfo.MKT) >= 0)
                {
                    IsUpgradedWin11 = true;
                    Helpers.Log("This machine is in Upgradeable Model List");
                }
            }
        }

        /// <summary>
        /// Looks the name up among every culture the runtime knows, ignoring case, so "EN-us"
        /// counts as existing. The list is fetched and scanned again on every call.
        /// </summary>
        private bool CultureExists(string cultureName)
        {
            return CultureInfo.GetCultures(CultureTypes.AllCultures).Any(culture => string.Equals(culture.Name, cultureName, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Returns true only when cultureCode itself resolves. Otherwise culture is set to the
        /// DefaultCultureCode culture, or to CurrentCulture when that code is null or also unknown,
        /// and the result is false even when the default resolved.
        /// </summary>
        private bool TryGetCultureInfo(string cultureCode, string DefaultCultureCode, out CultureInfo culture)
        {
            try
            {
                culture = CultureInfo.GetCultureInfo(cultureCode);
                return true;
            }
            catch (CultureNotFoundException)
            {
                if (DefaultCultureCode == null)
                {
                    culture = CultureInfo.CurrentCulture;
                }
                else
                {
                    try
                    {
                        culture = CultureInfo.GetCultureInfo(DefaultCultureCode);
                    }
                    catch (CultureNotFoundException)
                    {
                        culture = CultureInfo.CurrentCulture;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Turns the caller's culture name into the short language code kept in UiLanguage, then
        /// starts CheckUpdate on Thread_CheckUpdate. The language changes only when both the
        /// argument and the current UiLanguage are non-empty.
        /// </summary>
        internal void Process_Scan(string currentCultrue_UWP = null)
        {
            if (!string.IsNullOrEmpty(currentCultrue_UWP) && !string.IsNullOrEmpty(m_dataset.UiLanguage))
            {
                if (CultureExists(currentCultrue_UWP))
                {
                    // Known cultures reduce as follows: "en-US" gives "us" (the region part,
                    // lower-cased); "zh-TW", "zh-Hant", "zh-HK", "zh-MO" and "zh-CHT" give "tw";
                    // any other Chinese second part, such as "zh-CN", gives "cn"; a bare "fr"
                    // gives "fr". The second-part checks are case-sensitive. A name that
                    // CultureExists rejects is stored unchanged.
                    string[] cultureParts = currentCultrue_UWP.Split('-');
                    if (cultureParts.Length > 1)
                    {
                        if ("zh" != cultureParts[0])
                            currentCultrue_UWP = cultureParts[1].ToLower();
                        else if (cultureParts[1] == "TW" || cultureParts[1] == "Hant" || cultureParts[1] == "HK" || cultureParts[1] == "MO" || cultureParts[1] == "CHT")
                            currentCultrue_UWP = "tw";
                        else
                            currentCultrue_UWP = "cn";
                    }
                    else if (cultureParts.Length != 0)
                    {
                        currentCultrue_UWP = cultureParts[0].ToLower();
                    }
                    else
                    {
                        currentCultrue_UWP = "global";
                    }
                }

                // Writes only when the value differs ignoring case, and does so under SyncObject
                // because the query threads read UiLanguage when they build their request.
                if (!StringExtensions.IgnoreCaseEquals(currentCultrue_UWP, m_dataset.UiLanguage))
                {
                    lock (SyncObject)
                    {
                        m_dataset.UiLanguage = currentCultrue_UWP;
                    }
                }
            }

            // The busy flag and a 100-second window (Timeout_End is Timeout_Start plus 100 s) are
            // set, and the thread started, inside one lock. SetScanResult takes the same lock, so
            // it cannot clear IsScanThreadBusy before the flag has been set.
            Thread_CheckUpdate = new Thread(CheckUpdate);
            lock (SyncObject)
            {
                DataCenter.IsScanThreadBusy = true;
                DataCenter.Timeout_Start = new TimeSpan(DateTime.Now.Ticks);
                DataCenter.Timeout_End = DataCenter.Timeout_Start.Add(new TimeSpan(0, 0, 100));
                Thread_CheckUpdate.Start();
            }
        }

        /// <summary>
        /// Entry point of Thread_CheckUpdate. It returns at once if a query chain is running;
        /// otherwise it calls RefreshApAndDrvList, applies the debug title override and hands off
        /// to the first driver query. The thread ends right after starting the query thread, and
        /// results arrive through QueryAwsInThread and SetScanResult.
        /// </summary>
        private void CheckUpdate()
        {
            if (DataCenter.IsCheckingUpdate)
                return;

            Helpers.Log("Checking updates, Thread ID = " + Thread.CurrentThread.ManagedThreadId);
            if (m_dataset == null) m_dataset = new DataSet();
            m_dataset.RefreshApAndDrvList();

            // When product_name_for_debug.txt exists in the application settings folder, a
            // non-empty first line replaces MarketingName for this query and later ones. Any read
            // error, an empty file included, is swallowed and the real name stays.
            string debugProductNamePath = Path.Combine(CS_CommonAPI.Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__, "product_name_for_debug.txt");
            if (File.Exists(debugProductNamePath))
            {
                try
                {
                    string[] lines = File.ReadAllLines(debugProductNamePath);
                    if (lines[0].Length > 0)
                        m_dataset.MarketingName = lines[0];
                }
                catch (Exception)
                {
                }
            }

            // The chain starts with the driver category for the OS chosen in Init.
            QueryViaAWS(false, OS);
        }

        /// <summary>
        /// Starts one query thread per call and returns. MktName, when given, replaces
        /// MarketingName as the product title, which is how the renamed retries are made, and
        /// UiLanguage is sent as the country code. The reply handler reads the _isQueryingUtility
        /// value set here to decide what the reply holds.
        /// </summary>
        private void QueryViaAWS(bool isQueryingUtility, string queryOs, string MktName = null)
        {
            _isQueryingUtility = isQueryingUtility;
            if (_isQueryingUtility)
            {
                new Thread(() => QueryAwsInThread(MktName ?? m_dataset.MarketingName, m_dataset.UiLanguage, "utility", queryOs)).Start();
            }
            else
            {
                new Thread(() => QueryAwsInThread(MktName ?? m_dataset.MarketingName, m_dataset.UiLanguage, "driver", queryOs)).Start();
            }
        }

        /// <summary>
        /// Ends a scan. The result code, its reason, IsCheckingUpdate and IsScanThreadBusy are
        /// written together under SyncObject, so a reader never sees a cleared busy flag with a
        /// stale result. Callers pass "Succeed" or "Failed", or an empty code with a reason for the
        /// not-found outcomes.
        /// </summary>
        private void SetScanResult(string resultCode, string reason)
        {
            lock (SyncObject)
            {
                DataCenter.IsCheckingUpdate = false;
                DataCenter.ResultCode = resultCode;
                DataCenter.ResultCode_Reason = reason;
                DataCenter.IsScanThreadBusy = false;
            }
        }

        /// <summary>
        /// Posts one query and sorts the reply into one of four cases by its text: empty; a status
        /// object whose "status" appears within the first 10 characters; a reply with "false"
        /// within the first 10 characters; anything else, which is taken as the update list. Each
        /// case either ends the scan with SetScanResult or starts the next query with QueryViaAWS,
        /// so each step of the chain (driver, utility, then on upgraded machines a win10 driver and
        /// utility pass) runs on a new thread.
        /// </summary>
        private void QueryAwsInThread(string product_title, string country_code, string type, string os)
        {
            string response = "";
            // Serialized with the anonymous type's property names, for example
            // {"product_title":"Alpha 15","country_code":"us","type":"driver","os":"win11"}.
            var requestBody = new { product_title, country_code, type, os };
            ApiRequest apiRequest = new ApiRequest(null);
            apiRequest.AwsApiGatewayRequest.JsonData = JsonConvert.SerializeObject(requestBody);

            try
            {
                // Set before the request so that a second CheckUpdate returns early; SetScanResult
                // clears it.
                DataCenter.IsCheckingUpdate = true;
                Helpers.Log("vvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvv");
                Helpers.Log($"Checking for updates of \"{product_title}\"'s {type}, country={country_code}, query os={os}({DataCenter.PlatformInfo.OS_BuildNumber})");

                // The whole body is read as text. A null stream leaves response empty, and the
                // next check reports that as a failure.
                using (Stream responseStream = ((HttpWebResponse)apiRequest.GetPostResponse(product_title, country_code, type, os)).GetResponseStream())
                {
                    if (responseStream != null)
                    {
                        using (StreamReader reader = new StreamReader(responseStream))
                        {
                            response = reader.ReadToEnd();
                        }
                    }
                }

                if (string.IsNullOrEmpty(response))
                {
                    Helpers.Log("Server responses null");
                    SetScanResult("Failed", "");
                    Thread_CheckUpdate.Interrupt();
                }
                else if (response.Contains("status") && response.IndexOf("status") < 10)
                {
                    // A reply containing "result": { written in exactly that form skips this
                    // block.
                    if (response.IndexOf("\"result\": {") < 0)
                    {
                        try
                        {
                            // Only status, result and message are read, each as a string; any
                            // other field in the reply is ignored.
                            var template = new { status = "", result = "", message = "" };
                            var statusResponse = JsonConvert.DeserializeAnonymousType(response, template);
                            // On a success status the list is rebuilt from CheckGearDeviceUpdate
                            // alone and saved, so server items from an earlier pass are dropped;
                            // the reason then depends on result and message.
                            if (statusResponse.status.ToLower().Contains("success"))
                            {
                                if (m_dataset.DrvLst_NeedToBeUpdated.Count > 0)
                                    m_dataset.DrvLst_NeedToBeUpdated.Clear();
                                m_dataset.DrvLst_NeedToBeUpdated.AddRange(m_dataset.CheckGearDeviceUpdate(os));
                                if (m_dataset.DrvLst_NeedToBeUpdated.Count > 0)
                                    Helpers.Log("There are " + m_dataset.DrvLst_NeedToBeUpdated.Count + " module updates.");
                                m_dataset.SaveStoredUpdatesToFile(m_dataset.DrvLst_NeedToBeUpdated.ToList());

                                // A result text containing "false", in any case, ends the scan
                                // with an empty code and the reason "false (404)".
                                if (statusResponse.result != null)
                                {
                                    if (StringExtensions.IgnoreCaseContains(statusResponse.result, new string[] { "false" }))
                                    {
                                        SetScanResult("", "false (404)");
                                        Helpers.Log(DataCenter.ResultCode_Reason);
                                        Thread_CheckUpdate.Interrupt();
                                    }
                                }
                                else if (statusResponse.message != null)
                                {
                                    // With no result but a message, the reason carries the
                                    // message, or a fixed not-found text when the message is
                                    // empty.
                                    SetScanResult("", "false (404) " + (string.IsNullOrEmpty(statusResponse.message) ? "Can not find updates from server." : statusResponse.message));
                                    Helpers.Log(DataCenter.ResultCode_Reason);
                                    Thread_CheckUpdate.Interrupt();
                                }
                            }
                            else if (statusResponse.status.ToLower().Contains("error"))
                            {
                                // An error status takes the same rebuild-and-save path, then
                                // always ends the scan with the not-found reason.
                                if (m_dataset.DrvLst_NeedToBeUpdated.Count > 0)
                                    m_dataset.DrvLst_NeedToBeUpdated.Clear();
                                m_dataset.DrvLst_NeedToBeUpdated.AddRange(m_dataset.CheckGearDeviceUpdate(os));
                                if (m_dataset.DrvLst_NeedToBeUpdated.Count > 0)
                                    Helpers.Log("There are " + m_dataset.DrvLst_NeedToBeUpdated.Count + " module updates.");
                                m_dataset.SaveStoredUpdatesToFile(m_dataset.DrvLst_NeedToBeUpdated.ToList());

                                SetScanResult("", "false (404) " + (string.IsNullOrEmpty(statusResponse.message) ? "Can not find updates from server." : statusResponse.message));
                                Helpers.Log("Status error.");
                                Thread_CheckUpdate.Interrupt();
                            }
                        }
                        catch (Exception ex)
                        {
                            // A status reply that cannot be parsed ends the scan as Failed with
                            // the parser's message.
                            Console.WriteLine(ex.Message);
                            SetScanResult("Failed", ex.Message);
                            Thread_CheckUpdate.Interrupt();
                        }
                    }
                }
                else if (response.Contains("false") && response.IndexOf("false") < 10)
                {
                    // On a plain "false" reply the code tries, in order: a win10 pass for an
                    // upgraded win11 machine; a win11 pass when a build below 22000 asked about
                    // win10; a respaced two-word title; then a title from BiosHasWrongMktName. The
                    // first one that applies starts a new driver query.
                    Helpers.Log("Failed to check for update. The update server replies \"false\"");
                    if (m_dataset.IsDebugging)
                        m_dataset.DrvLst_NeedToBeUpdated.Clear();

                    // Outside debugging, the existing list is kept only on the win10 pass of an
                    // upgraded machine, so win11 results found earlier survive; otherwise it is
                    // cleared before the gear-device items are added.
                    if (m_dataset.DrvLst_NeedToBeUpdated.Count > 0)
                    {
                        if (!IsUpgradedWin11 || !StringExtensions.IgnoreCaseEquals(os, "win10"))
                            m_dataset.DrvLst_NeedToBeUpdated.Clear();
                    }
                    m_dataset.DrvLst_NeedToBeUpdated.AddRange(m_dataset.CheckGearDeviceUpdate(os));
                    if (m_dataset.DrvLst_NeedToBeUpdated.Count > 0)
                        Helpers.Log("There are " + m_dataset.DrvLst_NeedToBeUpdated.Count + " module updates.");
                    m_dataset.SaveStoredUpdatesToFile(m_dataset.DrvLst_NeedToBeUpdated.ToList());

                    // The os check keeps this from looping: once the win10 pass of an upgraded
                    // machine also gets "false", os is win10 and this branch no longer applies.
                    if (IsUpgradedWin11 && StringExtensions.IgnoreCaseEquals(os, "win11") && DataCenter.PlatformInfo.OS_BuildNumber >= 22000u)
                    {
                        Helpers.Log("This notebook is upgraded from win10 to win11, querying for win10's driver and utility.");
                        QueryViaAWS(false, "win10");
                    }
                    else if (DataCenter.PlatformInfo.OS_BuildNumber < 22000u && StringExtensions.IgnoreCaseEquals(os, "win10"))
                    {
                        // Applies only to machines below build 22000 whose query was win10, so
                        // they make one win11 attempt; a "false" reply to that attempt matches
                        // neither OS branch.
                        Helpers.Log("This notebook is downgraded from win11 to win10, querying for win11's driver and utility.");
                        QueryViaAWS(false, "win11");
                    }
                    else if (StringExtensions.WordCount(product_title) == 2)
                    {
                        // Two-word titles are respaced. The one fixed title named here gets a
                        // space before Studio; any other title gets a space after the digits in
                        // its first space-digit-digit-letter run. For a made-up title "Alpha
                        // 14Evo", the match " 14E" becomes " 14 E", giving "Alpha 14 Evo".
                        if (StringExtensions.IgnoreCaseEquals(product_title, "Stealth 16Studio"))
                        {
                            QueryViaAWS(false, os, "Stealth 16 Studio");
                        }
                        else if (Regex.IsMatch(product_title, "\\s\\d{2}[a-zA-Z]"))
                        {
                            // Index 3 of the match is just after the space and the two digits, so
                            // the inserted space lands between the digits and the letter.
                            QueryViaAWS(false, os, Regex.Replace(product_title, "\\s\\d{2}[a-zA-Z]", match => match.ToString().Insert(3, " ")));
                        }
                    }
                    else if (BiosHasWrongMktName.Keys.Any(product_title.Equals))
                    {
                        // The corrected title is queried for the same OS, starting again with
                        // drivers.
                        string correctedName = BiosHasWrongMktName[product_title];
                        QueryViaAWS(false, os, correctedName);
                    }
                    else
                    {
                        // With nothing left to try, the scan ends with an empty code and the
                        // reason "false (404)".
                        SetScanResult("", "false (404)");
                        Thread_CheckUpdate.Interrupt();
                    }
                }
                else
                {
                    // Any other reply is treated as update data: "empty result" ends the scan; a
                    // driver reply is merged and followed by a utility query; a utility reply is
                    // merged and filtered, then either ends the scan or starts the win10 pass.
                    string json = response;
                    if (m_dataset.IsDebugging)
                    {
                        string formattedJson = JsonConvert.SerializeObject(JsonConvert.DeserializeObject(json), Formatting.Indented);
                        try
                        {
                            // The debug copy goes to the user's Personal folder as
                            // title_type_timestamp.json, with the type taken from
                            // _isQueryingUtility and the timestamp in yyyyMMddhhmmss form. Write
                            // errors are only printed, but a reply that is not JSON makes the
                            // reformat above throw into the outer handler.
                            using (StreamWriter writer = File.CreateText(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + product_title + "_" + (_isQueryingUtility ? "utility" : "driver") + "_" + DateTime.Now.ToString("yyyyMMddhhmmss") + ".json"))
                            {
                                writer.WriteLine(formattedJson);
                                writer.Flush();
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                        }
                    }

                    if (!string.IsNullOrEmpty(json))
                    {
                        // The test looks for the text anywhere in the lower-cased body. The list
                        // is then rebuilt from gear-device items alone, and the scan ends as
                        // Succeed with the reason "(404)".
                        if (json.ToLower().Contains("empty result"))
                        {
                            Helpers.Log("There is no new updates.");
                            if (m_dataset.DrvLst_NeedToBeUpdated.Count > 0)
                                m_dataset.DrvLst_NeedToBeUpdated.Clear();
                            m_dataset.DrvLst_NeedToBeUpdated.AddRange(m_dataset.CheckGearDeviceUpdate(os));
                            if (m_dataset.DrvLst_NeedToBeUpdated.Count > 0)
                                Helpers.Log("There are " + m_dataset.DrvLst_NeedToBeUpdated.Count + " new updates.");
                            m_dataset.SaveStoredUpdatesToFile(m_dataset.DrvLst_NeedToBeUpdated.ToList());

                            SetScanResult("Succeed", "(404)");
                            Thread_CheckUpdate.Interrupt();
                        }
                        else if (!_isQueryingUtility)
                        {
                            // A driver reply is merged under the Driver category, then the same OS
                            // is queried for utilities; the scan stays open until that reply
                            // arrives.
                            m_dataset.CheckForDriverAndAppUpdates(json, Driver.DriverCategory.Driver, os);
                            Helpers.Log("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^");
                            QueryViaAWS(true, os);
                        }
                        else
                        {
                            // A utility reply is merged, the flag is reset for the next chain, and
                            // LoadStoredList then carries download paths over from the saved list.
                            m_dataset.CheckForDriverAndAppUpdates(json, Driver.DriverCategory.Utility, os);
                            _isQueryingUtility = false;
                            Helpers.Log("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^");
                            LoadStoredList();

                            if (m_dataset.DrvLst_NeedToBeUpdated.Count == 0)
                            {
                                Helpers.Log("There is no new updates.");
                            }
                            else
                            {
                                // Drops entries by name. The two center apps are dropped except
                                // items whose Guid is UWP or NOT_FOUND, and the other named tools
                                // are dropped outright. Each call removes at most the first match.
                                RemoveSpecificItem(Constants.__WINDOW_TITLE_OF_DRAGON_CENTER__, "Offline Package", "UWP;NOT_FOUND");
                                RemoveSpecificItem(Constants.__WINDOW_TITLE_OF_CREATOR_CENTER__, "Offline Package", "UWP;NOT_FOUND");
                                RemoveSpecificItem(CS_CommonAPI.Constants.__WINDOW_TITLE_OF_HELP_DESK__);
                                RemoveSpecificItem(Constants.__WINDOW_TITLE_OF_DRIVER_AND_APP_CENTER__);
                                RemoveSpecificItem(Constants.__WINDOW_TITLE_OF_BATTERY_CALIBRATION__);
                                RemoveSpecificItem(Constants.__WINDOW_TITLE_OF_BURN_RECOVERY__);
                                RemoveSpecificItem("PELRAVEL App Player");

                                // The storage-driver entries are dropped only when the first name
                                // match reports "Not installed", so an entry whose driver is
                                // already installed stays in the list.
                                Driver storageDriver = m_dataset.DrvLst_NeedToBeUpdated.FirstOrDefault(x => StringExtensions.IgnoreCaseContains(x.Name, StringExtensions.SplitRemoveEmptyEntries("Intel Rapid Storage Technology", new char[] { ' ' })));
                                if (storageDriver != null && storageDriver.InstalledVersion.Equals("Not installed"))
                                    RemoveSpecificItem("Intel Rapid Storage Technology");

                                storageDriver = m_dataset.DrvLst_NeedToBeUpdated.FirstOrDefault(x => StringExtensions.IgnoreCaseContains(x.Name, StringExtensions.SplitRemoveEmptyEntries("Intel Rapid Storage Technology F6", new char[] { ' ' })));
                                if (storageDriver != null && storageDriver.InstalledVersion.Equals("Not installed"))
                                    RemoveSpecificItem("Intel Rapid Storage Technology F6");

                                try
                                {
                                    // When the folder has no *.MRK file, or the first one's path
                                    // lacks "TC" (ignoring case), the two removal calls drop up to
                                    // two matching entries. An exception here only logs and leaves
                                    // those entries in place.
                                    bool isNotTrueColorModel = true;
                                    string markerFolder;
                                    // On 64-bit Windows the folder is reached through Sysnative,
                                    // the alias a 32-bit process uses to see the native System32
                                    // instead of the redirected one.
                                    if (Environment.Is64BitOperatingSystem)
                                        markerFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Sysnative", "drivers");
                                    else
                                        markerFolder = Environment.GetFolderPath(Environment.SpecialFolder.System);

                                    string[] markerFiles = Directory.GetFiles(markerFolder, "*.MRK");
                                    if (markerFiles != null && markerFiles.Length != 0 && StringExtensions.IgnoreCaseContains(markerFiles[0], "TC"))
                                        isNotTrueColorModel = false;

                                    if (isNotTrueColorModel)
                                    {
                                        RemoveSpecificItem("True Color", "", "", "since this is not TC model");
                                        RemoveSpecificItem("True Color", "", "", "since this is not TC model");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Helpers.Log(ex.Message);
                                }

                                RemoveSpecificItem("PELRAVEL Center Pro");

                                try
                                {
                                    // Takes the display-class devices from the PnP signed-driver
                                    // list. When there is exactly one and its name contains the
                                    // vendor string checked here, the graphics driver entry named
                                    // in the call is dropped; two or more adapters keep it.
                                    List<PnPSignedDriver> displayAdapters = m_dataset.DrvLst_InPnPSignedDriver.FindAll(x => StringExtensions.IgnoreCaseEquals(x.DeviceClass, "DISPLAY"));
                                    if (displayAdapters?.Count == 1)
                                    {
                                        if (displayAdapters.All(vga => StringExtensions.IgnoreCaseContains(vga.DeviceName, "NVIDIA")))
                                            RemoveSpecificItem("Intel Graphics Driver", "", "", "since there is only one nVidia VGA adapter");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Helpers.Log(ex.Message);
                                }

                                // From build 22621 on, the power entry named in the call is
                                // dropped.
                                if (DataCenter.PlatformInfo.OS_BuildNumber >= 22621u)
                                    RemoveSpecificItem("Intel Processor Power", "", "", "since Win11 22H2 has it built-in");

                                // The log counts only items whose OS equals the queried os, while
                                // the saved list holds every item.
                                Helpers.Log("There are " + m_dataset.DrvLst_NeedToBeUpdated.FindAll(d => StringExtensions.IgnoreCaseEquals(d.OS, os)).Count + " new updates for \"" + os + "\".");
                                m_dataset.SaveStoredUpdatesToFile(m_dataset.DrvLst_NeedToBeUpdated.ToList());

                                // An upgraded machine that finishes its win11 utility pass starts
                                // the win10 driver query. That chain later reaches this point with
                                // os set to win10 and ends the scan here.
                                if (IsUpgradedWin11 && StringExtensions.IgnoreCaseEquals(os, "win11"))
                                {
                                    Helpers.Log("This notebook is upgraded from win10 to win11, querying for win10's driver and utility.");
                                    QueryViaAWS(false, "win10");
                                }
                                else
                                {
                                    SetScanResult("Succeed", "");
                                    Thread_CheckUpdate.Interrupt();
                                }
                            }
                        }
                    }
                    else
                    {
                        SetScanResult("Failed", "");
                        Thread_CheckUpdate.Interrupt();
                    }
                }
            }
            catch (WebException ex)
            {
                // A transport or HTTP failure is logged, with the response headers when a response
                // exists; then the gear-device items are added and saved.
                if (ex.Response == null)
                {
                    string detail = string.Format("[Exception Message]:{0}\n[Exception Status]:{1}", ex.Message, ex.Status);
                    Helpers.Log("[ERROR]: Failed to check for update. \n" + detail);
                }
                else
                {
                    string detail = string.Format("[Exception Message]:{0}\n[Exception Status]:{1}\n[Exception Header]:{2}", ex.Message, ex.Status, ex.Response.Headers);
                    Helpers.Log("[ERROR]: Failed to check for update. \n" + detail);
                }

                if (m_dataset.IsDebugging)
                    m_dataset.DrvLst_NeedToBeUpdated.Clear();
                // Outside debugging the existing list is kept, and the gear-device items are
                // appended to it.
                m_dataset.DrvLst_NeedToBeUpdated.AddRange(m_dataset.CheckGearDeviceUpdate(os));
                if (m_dataset.DrvLst_NeedToBeUpdated.Count > 0)
                {
                    Helpers.Log("There are " + m_dataset.DrvLst_NeedToBeUpdated.Count + " module updates.");
                    m_dataset.SaveStoredUpdatesToFile(m_dataset.DrvLst_NeedToBeUpdated.ToList());
                }

                // For two-word titles the same respacing retry as in the "false" branch is
                // started, without the BiosHasWrongMktName lookup. The scan result below is set
                // regardless, and a started retry sets IsCheckingUpdate again on its own thread.
                if (StringExtensions.WordCount(product_title) == 2)
                {
                    if (StringExtensions.IgnoreCaseEquals(product_title, "Stealth 16Studio"))
                    {
                        QueryViaAWS(false, os, "Stealth 16 Studio");
                    }
                    else if (Regex.IsMatch(product_title, "\\s\\d{2}[a-zA-Z]"))
                    {
                        QueryViaAWS(false, os, Regex.Replace(product_title, "\\s\\d{2}[a-zA-Z]", match => match.ToString().Insert(3, " ")));
                    }
                }

                SetScanResult("", ex.Message);
                Thread_CheckUpdate.Interrupt();
            }
            catch (Exception ex)
            {
                // Any other failure falls back to the saved list, which LoadStoredList copies in
                // when the current list is empty; the scan then ends with an empty code and the
                // exception message.
                Helpers.Log("[ERROR]: Failed to check for update. " + ex.Message);
                if (m_dataset.IsDebugging)
                    m_dataset.DrvLst_NeedToBeUpdated.Clear();
                LoadStoredList();

                SetScanResult("", ex.Message);
                Thread_CheckUpdate.Interrupt();
            }
        }

        /// <summary>
        /// Drops the first entry of DrvLst_NeedToBeUpdated whose name equals specificName, or
        /// contains its words split on spaces and '&amp;' as IgnoreCaseContains judges them. An
        /// entry is spared when its name also contains excludeName's words or its Guid equals one
        /// of the ';'-separated excludeGUID values. The reason is appended to the log line.
        /// </summary>
        private void RemoveSpecificItem(string specificName, string excludeName = "", string excludeGUID = "", string reason = "")
        {
            Driver itemToRemove = null;
            List<Driver> matchedItems = m_dataset.DrvLst_NeedToBeUpdated.FindAll(drv =>
            {
                bool isMatched = false;
                if (StringExtensions.IgnoreCaseEquals(drv.Name, specificName) || StringExtensions.IgnoreCaseContains(drv.Name, StringExtensions.SplitRemoveEmptyEntries(specificName, new char[] { ' ', '&' })))
                {
                    if (string.IsNullOrEmpty(excludeName) || !StringExtensions.IgnoreCaseContains(drv.Name, StringExtensions.SplitRemoveEmptyEntries(excludeName, new char[] { ' ', '&' })))
                    {
                        // GUIDs are compared with case-sensitive Equals, so with excludeGUID
                        // "UWP;NOT_FOUND" an item whose Guid is exactly UWP or NOT_FOUND is kept.
                        if (string.IsNullOrEmpty(excludeGUID) || StringExtensions.SplitRemoveEmptyEntries(excludeGUID, new char[] { ';' }).All(exGuid => !drv.Guid.Equals(exGuid)))
                            isMatched = true;
                    }
                }
                return isMatched;
            });

            // Only the first match goes, so a name with several entries needs as many calls.
            if (matchedItems != null && matchedItems.Count > 0)
                itemToRemove = matchedItems.First();

            if (itemToRemove != null)
            {
                try
                {
                    m_dataset.DrvLst_NeedToBeUpdated.Remove(itemToRemove);
                    Helpers.Log("Ignore \"" + itemToRemove.Name + "\" update" + (string.IsNullOrEmpty(reason) ? "" : " " + reason) + ". OnlineVersion=" + itemToRemove.DisplayVersion + " ; GUID=" + itemToRemove.Guid);
                }
                catch (Exception ex)
                {
                    Helpers.ShowDebug(ex.Message, false);
                }
            }
        }

        /// <summary>
        /// Merges the list returned by LoadStoredUpdatesFromFile into the current one. With an
        /// empty current list, the saved items are taken as they are, after resetting any that were
        /// mid-download. Otherwise, saved items only lend their downloaded file paths to matching
        /// new items.
        /// </summary>
        private void LoadStoredList()
        {
            Helpers.Log("Load Stored List");
            List<Driver> storedList = m_dataset.LoadStoredUpdatesFromFile();
            // An empty saved list leaves the current list untouched.
            if (storedList.Count > 0)
            {
                try
                {
                    if (m_dataset.DrvLst_NeedToBeUpdated.Count <= 0)
                    {
                        foreach (Driver storedDrv in storedList)
                        {
                            // An item saved while downloading is reset to show its download button
                            // again, and ServerHasNewerVersion follows that button, so it becomes
                            // true.
                            if (storedDrv.IsDownloading)
                            {
                                storedDrv.IsDownloading = false;
                                storedDrv.IsShowingDownloadButton = true;
                                storedDrv.IsShowingProgressBar = false;
                                storedDrv.ServerHasNewerVersion = storedDrv.IsShowingDownloadButton;
                            }
                        }
                        m_dataset.DrvLst_NeedToBeUpdated = new List<Driver>(storedList);
                    }
                    else
                    {
                        // Saved items without a recorded file path are looked for in the user's
                        // Downloads folder, under the new item's Name and File.
                        string downloadsFolder = KnownFolders.GetPath(KnownFolder.Downloads);
                        foreach (Driver storedDrv in storedList)
                        {
                            if (storedDrv.IsDownloading)
                            {
                                storedDrv.IsDownloading = false;
                                storedDrv.IsShowingDownloadButton = true;
                                storedDrv.IsShowingProgressBar = false;
                                storedDrv.ServerHasNewerVersion = storedDrv.IsShowingDownloadButton;
                            }

                            foreach (Driver newDrv in m_dataset.DrvLst_NeedToBeUpdated)
                            {
                                // Items are paired when both Guid and Name match, ignoring case.
                                if (StringExtensions.IgnoreCaseEquals(newDrv.Guid, storedDrv.Guid) && StringExtensions.IgnoreCaseEquals(newDrv.Name, storedDrv.Name))
                                {
                                    string tempFolderPath, downloadedFilePath;
                                    if (storedDrv.PathToDownloadedFile == null)
                                    {
                                        tempFolderPath = FileProcess.CombinePath(downloadsFolder, newDrv.Name);
                                        downloadedFilePath = FileProcess.CombinePath(tempFolderPath, newDrv.File);
                                    }
                                    else
                                    {
                                        tempFolderPath = storedDrv.TempFolderPath;
                                        downloadedFilePath = storedDrv.PathToDownloadedFile;
                                    }

                                    if (File.Exists(downloadedFilePath))
                                    {
                                        // The file is accepted without a CRC when the item is Mods
                                        // with a Crc that is not 10 characters long, or when its
                                        // name contains burn or recovery; otherwise the CRC has to
                                        // match. When a file is rejected, the saved item's temp
                                        // folder is deleted.
                                        if ((StringExtensions.IgnoreCaseEquals(newDrv.Other, "Mods") && newDrv.Crc.Length != 10) || FileProcess.IsCrc32Match(downloadedFilePath, newDrv.Crc) || StringExtensions.IgnoreCaseContains(newDrv.Name, new string[] { "burn", "recovery" }))
                                        {
                                            newDrv.TempFolderPath = tempFolderPath;
                                            newDrv.PathToDownloadedFile = downloadedFilePath;
                                        }
                                        else
                                        {
                                            Helpers.Log("CRC is not matched. Delete folder and retry download again.");
                                            FileProcess.DeleteFolder(storedDrv.TempFolderPath);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Helpers.Log(ex.Message);
                }
            }
        }

        /// <summary>
        /// Starts DownloadAndInstall on Thread_Install. Both busy flags are set, and the thread
        /// started, under one lock, so the flow cannot clear them before they are set.
        /// </summary>
        internal void Process_Install()
        {
            Thread_Install = new Thread(DownloadAndInstall);
            lock (SyncObject)
            {
                DataCenter.IsInstallThreadBusy = true;
                DataCenter.IsPreInstallThreadBusy = true;
                Thread_Install.Start();
            }
        }

        #endregion

        #region Download_And_Install

        /// <summary>
        /// Shares of one item's progress given to the download, unzip and install phases; they sum
        /// to 1, so the total can reach 100.
        /// </summary>
        private const double Portion_download = 0.6;
        private const double Portion_unzip = 0.2;
        private const double Portion_install = 0.2;

        #region Load previous version list / progress

        /// <summary>
        /// Runs shutdown.exe with -r (restart), -f (close applications without warning) and -t 0
        /// (no delay); the method returns as soon as the process starts.
        /// </summary>
        private static void DoReboot()
        {
            Helpers.Log("Reboot...");
            ProcessStartInfo procInfo = new ProcessStartInfo();
            procInfo.FileName = "shutdown.exe";
            procInfo.Arguments = "-r -f -t 0";
            procInfo.CreateNoWindow = true;
            Process.Start(procInfo);
        }

        #endregion
        #region Thread Starting point

        /// <summary>
        /// Entry point of the install flow on Thread_Install. It loads the saved update list,
        /// installs the entries that Define_Dll reports as device firmware and removes them from
        /// the list, then starts the download chain for the rest. From there the flow runs in event
        /// handlers and threads, and Action_AfterInstallCompleted ends it.
        /// </summary>
        private void DownloadAndInstall()
        {
            if (m_dataset == null) m_dataset = new DataSet();

            m_DrvLst_Updating = m_dataset.LoadUpdateProgressFromFile();
            m_DrvLst_FwUpdating = new List<Driver>();

            if (m_DrvLst_Updating != null && m_DrvLst_Updating.Count > 0)
            {
                try
                {
                    // The library is initialised once per DataSet; a positive LU_Initialize result
                    // is remembered in DeviceFW_LU_Initialized.
                    if ((!m_dataset.DeviceFW_LU_Initialized && Define_Dll.LU_Initialize(0) > 0))
                        m_dataset.DeviceFW_LU_Initialized = true;

                    if (m_dataset.DeviceFW_LU_Initialized)
                    {
                        st_SupportList support_list;

                        Define_Dll.LU_Scan(0, out support_list);
                        // One reboot flag per reported firmware entry; only entries that also
                        // match an updating item by exact Name can set one.
                        bool[] rebootFlag = new bool[support_list.Counts];
                        for (int s_count = 0; s_count < support_list.Counts; s_count++)
                        {
                            var itemDrv = m_DrvLst_Updating.FirstOrDefault(x => x.Name.Equals(support_list.info[s_count].Name));
                            if (itemDrv != null)
                            {
                                // The first matching firmware entry sets InstallResultCode to
                                // Succeed and clears IsPreInstallThreadBusy, before any download
                                // has happened.
                                if (DataCenter.InstallResultCode == null || DataCenter.InstallResultCode != "Succeed")
                                {
                                    lock (SyncObject)
                                    {
                                        DataCenter.InstallResultCode = "Succeed";
                                        DataCenter.IsPreInstallThreadBusy = false;
                                    }
                                }

                                Helpers.Log($"Found FW \"{support_list.info[s_count].Name}\"; install status:{support_list.info[s_count].Installed}");
                                // A reboot is owed when the entry's Installed value is not 2 (the
                                // value for which this loop skips installing) and the item's
                                // reboot text is "true" in any case.
                                rebootFlag[s_count] = support_list.info[s_count].Installed != 2 && itemDrv.reboot.ToLower().Equals("true");
                                if (support_list.info[s_count].Installed != 2)
                                {
                                    lock (SyncObject)
                                    {
                                        DataCenter.TotalProgress = 16;
                                        Helpers.Log($"Set TotalProgress={DataCenter.TotalProgress} for installing FW");
                                    }
                                    // The installer goes to LiveUpdateAPI\Download under the temp
                                    // path, named Name_OnlineVersion.exe with spaces turned into
                                    // underscores: "Dock FW" at version "1.2" becomes
                                    // Dock_FW_1.2.exe. An existing file with that name is deleted
                                    // first.
                                    string dirpath = Path.GetTempPath() + "LiveUpdateAPI\\Download\\";
                                    string filename = support_list.info[s_count].Name + "_" + support_list.info[s_count].OnlineVersion + ".exe";
                                    filename = filename.Replace(" ", "_");
                                    support_list.info[s_count].InstallPath = dirpath + filename;
                                    Helpers.Log($"InstallPath=" + support_list.info[s_count].InstallPath);
                                    try
                                    {
                                        if (!Directory.Exists(dirpath))
                                            Directory.CreateDirectory(dirpath);
                                        if (File.Exists(dirpath + filename))
                                            File.Delete(dirpath + filename);

                                        // The request is a reachability probe with a 10-second
                                        // timeout. A failure there, or in the download, is logged,
                                        // and LU_Install is still called with the path.
                                        var fileURLReq = WebRequest.Create(new Uri(support_list.info[s_count].URL_FilePath + support_list.info[s_count].URL_FileName));
                                        fileURLReq.Timeout = 10000;
                                        using (var resp = fileURLReq.GetResponse())
                                        using (var client = new WebClient())
                                        {
                                            client.DownloadFile(new Uri(support_list.info[s_count].URL_FilePath + support_list.info[s_count].URL_FileName), dirpath + filename);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Helpers.Log("Errors on updating Device FW. " + ex.Message);
                                    }

                                    // A return of 2, the same value compared against Installed
                                    // above, counts as success and copies LocalVersion and
                                    // Installed onto the item.
                                    int ret = Define_Dll.LU_Install(ref support_list.info[s_count]);
                                    if (ret == 2)
                                    {
                                        itemDrv.InstalledVersion = support_list.info[s_count].LocalVersion;
                                        itemDrv.InstallStatus = support_list.info[s_count].Installed.ToString();
                                        Helpers.Log("Successfully installed \"" + support_list.info[s_count].Name + "\"");
                                    }
                                    else
                                    {
                                        Helpers.Log($"Failed to installed \"{support_list.info[s_count].Name}\"; ReturnCode={ret}({(eInstallStatus)ret})");
                                    }
                                    // Whatever the result, the item moves from the updating list
                                    // to the firmware list and to the top of history, so the
                                    // download phase never sees it.
                                    m_DrvLst_FwUpdating.Add(itemDrv);
                                    m_dataset.DrvLst_InHistory.Insert(0, itemDrv);
                                    m_DrvLst_Updating.Remove(itemDrv);

                                    lock (SyncObject)
                                    {
                                        DataCenter.TotalProgress = 99;
                                        Helpers.Log($"Set TotalProgress={DataCenter.TotalProgress} after stop installing FW");
                                    }
                                }
                            }
                        }

                        // The reboot starts right after the firmware loop, before the remaining
                        // items are downloaded.
                        if (rebootFlag.Any(x => x))
                        {
                            DoReboot();
                        }
                    }
                    else
                    {
                        Helpers.Log("No device FW found.");
                    }
                }
                catch (Exception e)
                {
                    Helpers.Log(e.Message);
                }
            }

            // Second phase, for the non-firmware items. The else branch is reached when the list
            // was empty from the start or held only firmware items.
            if (m_DrvLst_Updating != null && m_DrvLst_Updating.Count > 0)
            {
                m_iProcessingItemIndex = 0;
                m_iInstallCompleteCounter = 0;
                m_iDownloadCompleteCounter = 0;
                m_iTotalSize = 0;

                lock (SyncObject)
                {
                    // Published under the lock so the progress reader sees a consistent item count
                    // and starting indices.
                    DataCenter.TotalItemCount = m_DrvLst_Updating.Count;
                    DataCenter.CurrentIndex = m_iProcessingItemIndex;
                    DataCenter.CurrentDownloadIndex = m_iDownloadCompleteCounter;
                    DataCenter.CurrentUnzipAndInstallIndex = m_iInstallCompleteCounter;
                }

                foreach (Driver item in m_DrvLst_Updating)
                {
                    m_iTotalSize += item.SizeInt;
                }

                // An empty path, which the log reports as missing disk space, ends the flow as
                // Failed before any download.
                m_sFullPathOfTempFolder_Root = SysInfo.GetTempFolderPath(m_iTotalSize);
                if (string.IsNullOrEmpty(m_sFullPathOfTempFolder_Root))
                {
                    Helpers.Log("Hard drive or SSD does not have enough space.");
                    lock (SyncObject)
                    {
                        DataCenter.InstallResultCode = "Failed";
                        DataCenter.InstallResultCode_Reason = "Hard drive or SSD does not have enough space.";
                        DataCenter.IsInstalling = false;

                        DataCenter.IsPreInstallThreadBusy = false;
                        DataCenter.IsInstallThreadBusy = false;
                    }
                    Thread_Install.Interrupt();
                    return;
                }
                Helpers.Log($"Temp folder : {m_sFullPathOfTempFolder_Root}");

                if (m_downloadWebClient == null)
                    Init_DownloadWebClient();

                // The first item becomes the selected one before the download chain starts,
                // because every handler works on m_drvSelectedItem.
                m_drvSelectedItem = m_DrvLst_Updating[m_iProcessingItemIndex];

                lock (SyncObject)
                {
                    DataCenter.InstallResultCode = "Succeed";
                    DataCenter.IsPreInstallThreadBusy = false;
                }

                // Starts the first download; from here each finished download moves on to the next
                // item.
                ProcessByStatus(Driver.ProcessStatus.Downloading);
            }
            else
            {
                // With nothing to download, the flow ends as Failed with both busy flags cleared.
                lock (SyncObject)
                {
                    DataCenter.InstallResultCode = "Failed";
                    DataCenter.InstallResultCode_Reason = "No update item selected";
                    DataCenter.IsInstalling = false;

                    DataCenter.IsPreInstallThreadBusy = false;
                    DataCenter.IsInstallThreadBusy = false;
                }
                Thread_Install.Interrupt();
            }
        }
        #endregion
        #region Select one item and process

        /// <summary>
        /// Saves the updating list, then runs the requested step for m_drvSelectedItem.
        /// StartDownload enters DownloadCompleted with CRC_Checked true when an existing file has
        /// already passed its check; the download-completed event enters it with false.
        /// </summary>
        private void ProcessByStatus(Driver.ProcessStatus status, bool CRC_Checked = false)
        {
            m_dataset.SaveUpdateProgressToFile(m_DrvLst_Updating);
            switch (status)
            {
                case (Driver.ProcessStatus.Downloading):
                    {
                        m_drvSelectedItem.IsDownloading = true;
                        StartDownload(m_drvSelectedItem);
                    }
                    break;
                case (Driver.ProcessStatus.DownloadCompleted):
                    {
                        m_drvSelectedItem.IsDownloading = false;
                        Action_OneItemDownloadComplete(m_drvSelectedItem, CRC_Checked);
                    }
                    break;
                case (Driver.ProcessStatus.Unzipping):
                    {
                        Unzip(m_drvSelectedItem);
                    }
                    break;
                default:
                    break;
            }
        }

        #endregion
        #region Download

        /// <summary>
        /// One client serves all downloads of a run, so its two events drive the chain. It is
        /// disposed and set to null after a cancelled or failed download, and rebuilt by the next
        /// run or StartDownload.
        /// </summary>
        internal WebClientWithTimeout m_downloadWebClient;
        /// <summary>
        /// Wires the progress and completion events to this instance, and uses the system proxy
        /// with the current user's network credentials and a 30-second timeout.
        /// </summary>
        private void Init_DownloadWebClient()
        {
            m_downloadWebClient = new WebClientWithTimeout();
            m_downloadWebClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
            m_downloadWebClient.DownloadFileCompleted += new AsyncCompletedEventHandler(client_DownloadFileCompleted);

            IWebProxy proxy = WebRequest.GetSystemWebProxy();
            proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
            m_downloadWebClient.Proxy = proxy;
            m_downloadWebClient.Timeout = 30_000;
        }

        /// <summary>
        /// Every status change goes through here, so the saved list always carries each item's
        /// latest status.
        /// </summary>
        private void SetCurrentStatusAndSaveUpdateProgress(Driver CurrDrv, Driver.ProcessStatus currStatus)
        {
            CurrDrv.CurrentStatus = currStatus;
            m_dataset.SaveUpdateProgressToFile(m_DrvLst_Updating);
        }

        /// <summary>
        /// Starts one item's download, or skips straight to completion when a non-empty file
        /// already sits at the item's path and passes the CRC rule. A file that fails the rule has
        /// its folder deleted and is downloaded again; when Crc is empty, an existing file is also
        /// downloaded again.
        /// </summary>
        private void StartDownload(Driver CurrDrv)
        {
            SingleItemProgressPercentage = 0;
            Helpers.Log($"Start to download \"{CurrDrv.Name}\"");
            CurrDrv.TempFolderPath = FileProcess.CombinePath(m_sFullPathOfTempFolder_Root, CurrDrv.Name);
            CurrDrv.PathToDownloadedFile = FileProcess.CombinePath(CurrDrv.TempFolderPath, CurrDrv.File);
            //Check crc
            if (Directory.Exists(CurrDrv.TempFolderPath) && File.Exists(CurrDrv.PathToDownloadedFile) && new FileInfo(CurrDrv.PathToDownloadedFile).Length > 0)
            {
                Helpers.Log($"Already exists the zip file: {CurrDrv.File}");
                if (!string.IsNullOrEmpty(CurrDrv.Crc))
                {
                    // Mods items whose Crc is not 10 characters long are accepted without a check,
                    // the same rule LoadStoredList and Action_OneItemDownloadComplete apply.
                    if (string.Equals(CurrDrv.Other, "Mods", StringComparison.CurrentCultureIgnoreCase) && CurrDrv.Crc.Length != 10)
                    {
                        // Accepting a cached file calls straight into the completion step, which
                        // starts the next item, so a run of cached items is handled in one nested
                        // call chain.
                        ProcessByStatus(Driver.ProcessStatus.DownloadCompleted, true);
                        return;
                    }
                    else if (FileProcess.IsCrc32Match(CurrDrv.PathToDownloadedFile, CurrDrv.Crc))
                    {
                        ProcessByStatus(Driver.ProcessStatus.DownloadCompleted, true);
                        return;
                    }
                    Helpers.Log("CRC is not matched. Delete folder and retry download again.");

                    FileProcess.DeleteFolder(CurrDrv, m_sFullPathOfTempFolder_Root, CurrDrv.TempFolderPath);
                }
            }

            // An empty path from CreateTempFolder is taken as a lack of storage and ends the flow.
            CurrDrv.TempFolderPath = FileProcess.CreateTempFolder(CurrDrv, m_sFullPathOfTempFolder_Root);
            if (!string.IsNullOrEmpty(CurrDrv.TempFolderPath))
            {
                try
                {
                    SetCurrentStatusAndSaveUpdateProgress(CurrDrv, Driver.ProcessStatus.Downloading);
                    Helpers.Log($"Downloading {CurrDrv.Name}");

                    if (m_downloadWebClient == null)
                        Init_DownloadWebClient();
                    // The download runs in the background; DownloadProgressChanged and
                    // DownloadFileCompleted carry the flow on from here.
                    m_downloadWebClient.DownloadFileAsync(new Uri(CurrDrv.Link), FileProcess.CombinePath(CurrDrv.TempFolderPath, CurrDrv.File));
                    lock (SyncObject)
                    {
                        DataCenter.IsDownloading = true;
                        // Both ends of the timeout window are set to now;
                        // client_DownloadProgressChanged moves Timeout_Start forward whenever more
                        // bytes arrive.
                        DataCenter.Timeout_Start = new TimeSpan(DateTime.Now.Ticks);
                        DataCenter.Timeout_End = new TimeSpan(DateTime.Now.Ticks);
                    }
                }
                catch (Exception ex)
                {
                    Helpers.Log("[ERROR]: Failed to download. " + ex.Message);
                    SetCurrentStatusAndSaveUpdateProgress(CurrDrv, Driver.ProcessStatus.DownloadFailed);
                    lock (SyncObject)
                    {
                        DataCenter.IsDownloading = false;
                        DataCenter.InstallResultCode = "Failed";
                        DataCenter.InstallResultCode_Reason = "[ERROR]: Failed to download. " + ex.Message;
                        DataCenter.IsInstalling = false;

                        DataCenter.IsPreInstallThreadBusy = false;
                        DataCenter.IsInstallThreadBusy = false;
                    }
                    Thread_Install.Interrupt();
                }
            }
            else
            {
                Helpers.Log("Hard drive does not have enough space.");
                lock (SyncObject)
                {
                    DataCenter.IsDownloading = false;
                    DataCenter.InstallResultCode = "Failed";
                    DataCenter.InstallResultCode_Reason = "Does not have enough storage.";
                    DataCenter.IsInstalling = false;

                    DataCenter.IsPreInstallThreadBusy = false;
                    DataCenter.IsInstallThreadBusy = false;
                }
                Thread_Install.Interrupt();
            }
        }

        /// <summary>
        /// Progress of the current download, written by client_DownloadProgressChanged.
        /// SingleItemDownloadBytes is reset to 0 when a download ends, so the next item's first
        /// event counts as progress.
        /// </summary>
        public long SingleItemDownloadBytes
        {
            get { return _singleItemDownloadBytes; }
            set { _singleItemDownloadBytes = value; }
        }
        public long SingleItemTotalBytes
        {
            get { return _singleItemTotalBytes; }
            set { _singleItemTotalBytes = value; }
        }
        public int SingleItemProgressPercentage
        {
            get { return _singleItemProgressPercentage; }
            set { _singleItemProgressPercentage = value; }
        }
        private long _singleItemDownloadBytes;
        private long _singleItemTotalBytes;
        private int _singleItemProgressPercentage;

        /// <summary>
        /// Moves the timeout start forward only when more bytes have arrived than last time, so a
        /// stalled download keeps its old Timeout_Start. It then stores the new figures and
        /// recomputes the total.
        /// </summary>
        private void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            lock (SyncObject)
            {
                if (SingleItemDownloadBytes < e.BytesReceived)
                    DataCenter.Timeout_Start = new TimeSpan(DateTime.Now.Ticks);
            }
            SingleItemTotalBytes = e.TotalBytesToReceive;
            SingleItemDownloadBytes = e.BytesReceived;
            SingleItemProgressPercentage = e.ProgressPercentage;
            UpdateProgress(SingleItemProgressPercentage);
        }

        /// <summary>
        /// Computes DataCenter.TotalProgress from both counters. Downloads weigh 0.6, unzip and
        /// install 0.2 each; each finished item adds 100 to its phase, and the sum is divided by
        /// the item count. The current item's percentage is clamped to 0–100.
        /// </summary>
        private void UpdateProgress(int percentage, ProgressStatusEnum progressStatus = ProgressStatusEnum.Downloading, bool finishedInstallation = false)
        {
            lock (SyncObject)
            {
                // m_iProcessingItemIndex stays at the item count after downloads, so during unzip
                // and install the download share is already full.
                double totalProgress = m_iProcessingItemIndex * 100d;
                double iUnzipPercentage = m_iInstallCompleteCounter * 100d;
                double iInstallPercentage = m_iInstallCompleteCounter * 100d;

                string log = "";

                if (progressStatus == ProgressStatusEnum.Downloading)
                {
                    DataCenter.DownloadProgress = percentage;
                    totalProgress += percentage < 0 ? 0 : (percentage > 100 ? 100 : percentage);
                    log = " ; downloadProgress = ";
                }
                else if (progressStatus == ProgressStatusEnum.Unzipping)
                {
                    iUnzipPercentage += percentage < 0 ? 0 : (percentage > 100 ? 100 : percentage);
                    log = " ; unzipProgress = ";
                }
                else if (progressStatus == ProgressStatusEnum.Installing)
                {
                    // While an item installs, its unzip share counts as complete.
                    iUnzipPercentage = (m_iInstallCompleteCounter + 1) * 100d;
                    iInstallPercentage += percentage < 0 ? 0 : (percentage > 100 ? 100 : percentage);
                    log = " ; installProgress = ";
                }

                // Example with 4 items: downloading the second at 50% gives (150 × 0.6) / 4 = 22;
                // unzipping the first at 50% gives (400 × 0.6 + 50 × 0.2) / 4 = 62; installing it
                // at 40% gives (240 + 100 × 0.2 + 40 × 0.2) / 4 = 67. The cast truncates.
                DataCenter.TotalProgress = (int)((totalProgress * Portion_download + iUnzipPercentage * Portion_unzip + iInstallPercentage * Portion_install) / m_DrvLst_Updating.Count);

                Console.WriteLine("DataCenter.TotalProgress = " + DataCenter.TotalProgress + log + percentage);
            }
        }
        private enum ProgressStatusEnum
        {
            Downloading,
            Unzipping,
            Installing
        }

        /// <summary>
        /// Ends one download. A cancel or an error marks the item, disposes the client and ends the
        /// flow as Failed with both busy flags cleared; a clean finish moves on to the completion
        /// step.
        /// </summary>
        private void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            SingleItemDownloadBytes = 0;
            if (e.Cancelled)
            {
                // DataCenter.IsTimeOut decides whether the cancel is reported as a timeout or as
                // the user's doing.
                if (DataCenter.IsTimeOut)
                {
                    Helpers.Log("Timeout to cancel download.");
                    lock (SyncObject)
                    {
                        DataCenter.InstallResultCode_Reason = "Download Timeout";
                    }
                }
                else
                {
                    Helpers.Log("User cancels download.");
                    lock (SyncObject)
                    {
                        DataCenter.InstallResultCode_Reason = "User canceled download.";
                    }
                }
                // A cancelled item goes back to InWaitingList instead of being marked failed.
                SetCurrentStatusAndSaveUpdateProgress(m_drvSelectedItem, Driver.ProcessStatus.InWaitingList);
                m_downloadWebClient.Dispose();
                m_downloadWebClient = null;
                lock (SyncObject)
                {
                    DataCenter.IsDownloading = false;
                    DataCenter.InstallResultCode = "Failed";
                    DataCenter.IsInstalling = false;

                    DataCenter.IsPreInstallThreadBusy = false;
                    DataCenter.IsInstallThreadBusy = false;
                }
                Thread_Install.Interrupt();
            }
            else if (e.Error != null)
            {
                // The update server's host name is replaced with a generic phrase in both the log
                // line and the reason.
                Helpers.Log("Download failed. " + e.Error.Message.Replace("cms.vendor.example", "update server"));
                SetCurrentStatusAndSaveUpdateProgress(m_drvSelectedItem, Driver.ProcessStatus.DownloadFailed);
                m_downloadWebClient.Dispose();
                m_downloadWebClient = null;
                lock (SyncObject)
                {
                    DataCenter.IsDownloading = false;
                    DataCenter.InstallResultCode = "Failed";
                    DataCenter.InstallResultCode_Reason = "Download failed. " + e.Error.Message.Replace("cms.vendor.example", "update server");
                    DataCenter.IsInstalling = false;

                    DataCenter.IsPreInstallThreadBusy = false;
                    DataCenter.IsInstallThreadBusy = false;
                }
                Thread_Install.Interrupt();
            }
            else
            {
                Helpers.Log("Download complete.");
                // The CRC has not been checked yet on this path.
                ProcessByStatus(Driver.ProcessStatus.DownloadCompleted);
            }
        }
        #endregion
        #region Action

        /// <summary>
        /// Checks the CRC of a fresh download, then starts the next download or, after the last
        /// one, the unzip and install phase. An item whose CRC fails has its folder deleted and is
        /// marked DownloadFailed, and the flow still moves on.
        /// </summary>
        private void Action_OneItemDownloadComplete(Driver CurrDrv, bool CRC_Checked = false)
        {
            Helpers.Log("Process after an item download completed.");
            SetCurrentStatusAndSaveUpdateProgress(CurrDrv, Driver.ProcessStatus.DownloadCompleted);
            //Check crc
            if (!string.IsNullOrEmpty(CurrDrv.Crc) && !CRC_Checked)
            {
                if (!string.Equals(CurrDrv.Other, "Mods", StringComparison.CurrentCultureIgnoreCase) || CurrDrv.Crc.Length == 10)
                {
                    if (!FileProcess.IsCrc32Match(CurrDrv.PathToDownloadedFile, CurrDrv.Crc))
                    {
                        Helpers.Log("CRC is not matched. Delete folder and retry download again.");
                        FileProcess.DeleteFolder(CurrDrv, m_sFullPathOfTempFolder_Root, CurrDrv.TempFolderPath);
                        SetCurrentStatusAndSaveUpdateProgress(CurrDrv, Driver.ProcessStatus.DownloadFailed);
                    }
                }
            }

            DataCenter.IsDownloading = false;
            // Advancing past the last item leaves the index at the count, which UpdateProgress
            // relies on in the later phases.
            m_iProcessingItemIndex++;
            if (m_iProcessingItemIndex >= m_DrvLst_Updating.Count)
            {
                SingleItemProgressPercentage = 100;
                // Resetting the counter to 0 makes UnzipAndInstall take the first item and reset
                // every item's flags.
                m_iInstallCompleteCounter = 0;
                UnzipAndInstall();
            }
            else
            {
                Helpers.Log("Download next item.");
                m_drvSelectedItem = m_DrvLst_Updating[m_iProcessingItemIndex];
                StartDownload(m_drvSelectedItem);
            }
        }
        #endregion

        #endregion

        #region UnZip_And_Install

        /// <summary>
        /// Set by Install for the current item, and read by StartInstallThread and the install
        /// thread; cleared at the start of each Install.
        /// </summary>
        private bool m_bIsInfDriver;
        private const string __Inf_Install_Bat__ = "InfInstall.bat";
        private const int WS_SHOWNORMAL = 1;
        private const int Interval_For_Installing_Progress = 300;
        /// <summary>
        /// Install polling limit in milliseconds, reached after 180 one-second polls.
        /// </summary>
        private const int Timeout_For_Installing_Progress = 180_000;
        /// <summary>
        /// Highest install percentage shown while the installer runs; only InstallProcess_Exited
        /// sets 100.
        /// </summary>
        private const int UpperBound_For_Installing_Progress = 95;
        #region Import User32.dll
        /// <summary>
        /// Used to bring the newly opened Explorer window forward; WS_SHOWNORMAL is the show mode
        /// passed in.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

        [DllImport("USER32.DLL")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        #endregion

        /// <summary>
        /// Makes the item at m_iInstallCompleteCounter the selected one and unzips it;
        /// Action_AfterInstallCompleted calls back here for each next item.
        /// </summary>
        private void UnzipAndInstall()
        {
            m_drvSelectedItem = m_DrvLst_Updating[m_iInstallCompleteCounter];

            Helpers.Log("Start unzip and install process");

            if (m_DrvLst_Updating.Count > 0)
            {
                // Only for the first item are every item's download flags and check box turned
                // off.
                if (m_iInstallCompleteCounter == 0)
                {
                    foreach (Driver item in m_DrvLst_Updating)
                    {
                        item.IsDownloadCompleted = false;
                        item.IsDownloading = false;
                        item.IsVisibleCheckBox = false;
                    }
                }
                Unzip(m_drvSelectedItem);
            }
        }

        /// <summary>
        /// Extracts the selected item into its temp folder. A link ending in .exe skips extraction.
        /// A .7z file goes through SevenZipExtractor and anything else through Ionic.Zip, both on a
        /// new thread whose completion event calls Install. Errors go to UnzipError.
        /// </summary>
        private void Unzip(Driver CurrDrv)
        {
            Helpers.Log($"Unzipping '{CurrDrv.Name}'");
            try
            {
                SetCurrentStatusAndSaveUpdateProgress(CurrDrv, Driver.ProcessStatus.Unzipping);

                if (Directory.Exists(CurrDrv.TempFolderPath))
                {
                    // The name comes from the link's last path segment, so a link ending in
                    // /pkg/tool_v2.exe yields tool_v2.exe; the .exe test is a substring test on
                    // that whole segment.
                    string fileExtension = CurrDrv.Link.Remove(0, CurrDrv.Link.LastIndexOf('/') + 1);

                    if (File.Exists(CurrDrv.PathToDownloadedFile))
                    {
                        string unpackDirectory = CurrDrv.TempFolderPath;

                        if (fileExtension.ToLower().Contains(".exe"))
                        {
                            Helpers.Log($"'{m_drvSelectedItem.Name}' is an executable file.");
                            SetCurrentStatusAndSaveUpdateProgress(m_drvSelectedItem, Driver.ProcessStatus.Unzipped);
                            Install(m_drvSelectedItem);
                        }
                        else
                        {
                            new Thread(() =>
                            {
                                // The archive type is read from the downloaded file's extension,
                                // not from the link.
                                if (StringExtensions.IgnoreCaseEquals(Path.GetExtension(CurrDrv.PathToDownloadedFile), ".7z"))
                                {
                                    try
                                    {
                                        // 7zxa.dll is loaded from the application's base
                                        // directory.
                                        SevenZipBase.SetLibraryPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "7zxa.dll"));
                                        using (SevenZip.SevenZipExtractor SevenZipExtractor = new SevenZip.SevenZipExtractor(CurrDrv.PathToDownloadedFile))
                                        {
                                            SevenZipExtractor.Extracting += SevenZip1_Extracting;
                                            SevenZipExtractor.ExtractionFinished += SevenZip1_ExtractionFinished;
                                            // ExtractArchive blocks this thread;
                                            // ExtractionFinished then starts Install on it.
                                            SevenZipExtractor.ExtractArchive(unpackDirectory);
                                        }
                                    }
                                    catch (SevenZip.SevenZipException e)
                                    {
                                        UnzipError("SevenZipException : " + e.Message);
                                    }
                                    catch (Exception e)
                                    {
                                        UnzipError("Exception : " + e.Message);
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        using (Ionic.Zip.ZipFile zip1 = Ionic.Zip.ZipFile.Read(CurrDrv.PathToDownloadedFile))
                                        {
                                            zip1.ExtractProgress += new EventHandler<ExtractProgressEventArgs>(zip1_ExtractProgress);
                                            // Existing files are overwritten. ExtractProgress
                                            // reports the end of ExtractAll, and that event starts
                                            // Install.
                                            zip1.ExtractAll(unpackDirectory, ExtractExistingFileAction.OverwriteSilently);
                                        }
                                    }
                                    catch (ZipException e)
                                    {
                                        UnzipError("ZipException : " + e.Message);
                                    }
                                    catch (Exception e)
                                    {
                                        // Only this general case passes the HResult and stack
                                        // trace, which UnzipError uses to choose a partial
                                        // cleanup.
                                        UnzipError("Exception : " + e.Message, e.HResult, e.StackTrace);
                                    }
                                }
                            }).Start();
                        }
                    }
                }
                else
                {
                    // An empty or absent TempFolderPath fails the item.
                    UnzipError($"{(string.IsNullOrEmpty(CurrDrv.TempFolderPath) ? "TempFolderPath is null." : "TempFolderPath does not exist.")}");
                }
            }
            catch (Exception ex)
            {
                UnzipError(ex.Message);
            }
        }

        /// <summary>
        /// Runs on the extraction thread, so the whole install of this item then continues on that
        /// thread.
        /// </summary>
        private void SevenZip1_ExtractionFinished(object sender, EventArgs e)
        {
            Helpers.Log($"Successfully extract files from '{m_drvSelectedItem.Name}");
            SetCurrentStatusAndSaveUpdateProgress(m_drvSelectedItem, Driver.ProcessStatus.Unzipped);
            Install(m_drvSelectedItem);
        }

        private void SevenZip1_Extracting(object sender, SevenZip.ProgressEventArgs e)
        {
            Console.WriteLine($"PercentDone={e.PercentDone} ; PercentDelta={e.PercentDelta}");
            // PercentDone is rounded to an int.
            int iPercentage = Convert.ToInt32(e.PercentDone);
            UpdateProgress(iPercentage, ProgressStatusEnum.Unzipping);
        }

        /// <summary>
        /// Marks the selected item UnzipFailed, cleans its temp folder and closes the item through
        /// Action_AfterInstallCompleted, which keeps the UnzipFailed status. For the error patterns
        /// tested below, the folder stays and everything in it except the downloaded file is
        /// deleted, so the archive remains for a later run; otherwise the whole folder goes.
        /// </summary>
        private void UnzipError(string errorMsg = "", int exHResult = 0, string exStackTrace = "")
        {
            Helpers.Log($"[ERROR]: Unzip '{m_drvSelectedItem.Name}' failed. " + errorMsg);
            SetCurrentStatusAndSaveUpdateProgress(m_drvSelectedItem, Driver.ProcessStatus.UnzipFailed);
            // The patterns are: a message containing both "260" and "248", the HResult value given
            // here, or a stack trace naming GetFullPathName.
            if (errorMsg.Contains("260") && errorMsg.Contains("248") || exHResult == -2147024690 || exStackTrace.Contains("GetFullPathName"))
            {
                try
                {
                    DirectoryInfo dir = new DirectoryInfo(m_drvSelectedItem.TempFolderPath);

                    foreach (FileInfo file in dir.GetFiles())
                    {
                        // Files whose name contains the item's File name, ignoring case, are kept.
                        if (!file.Name.IgnoreCaseContains(m_drvSelectedItem.File))
                        {
                            file.Delete();
                        }
                    }

                    foreach (DirectoryInfo directory in dir.GetDirectories())
                    {
                        FileProcess.DeleteFolder(directory.FullName);
                    }
                }
                catch (Exception e)
                {
                    Helpers.Log(e.Message);
                }
            }
            else
            {
                FileProcess.DeleteFolder(m_drvSelectedItem.TempFolderPath);
            }
            Action_AfterInstallCompleted(false);
        }

        /// <summary>
        /// Ionic.Zip raises many event types. Only the after-ExtractAll event starts Install; the
        /// others that carry an entry total update the unzip share.
        /// </summary>
        private void zip1_ExtractProgress(object sender, ExtractProgressEventArgs e)
        {
            if (e.EventType == ZipProgressEventType.Extracting_AfterExtractAll)
            {
                Helpers.Log($"Unzip '{m_drvSelectedItem.Name}' succeeded.");
                SetCurrentStatusAndSaveUpdateProgress(m_drvSelectedItem, Driver.ProcessStatus.Unzipped);
                Install(m_drvSelectedItem);
            }
            else if (e.EntriesTotal > 0 && e.EntriesTotal >= e.EntriesExtracted)
            {
                // 30 of 120 entries gives 30 / 1.2 = 25%.
                int iPercentage = Convert.ToInt32(e.EntriesExtracted / (0.01 * e.EntriesTotal));
                UpdateProgress(iPercentage, ProgressStatusEnum.Unzipping);
            }
        }

        /// <summary>
        /// Works out what to run from Siparam and starts it. Siparam holds the file to run followed
        /// by its arguments; a trailing N/A, N\A or NA marker is cut off, and any path part moves
        /// into the working directory. INF items, items with no runnable file and items whose file
        /// cannot be found are not run: their folder is opened and the item ends as failed.
        /// </summary>
        private void Install(Driver CurrDrv)
        {
            Helpers.Log($"Installing '{CurrDrv.Name}', parameter= " + (string.IsNullOrEmpty(CurrDrv.Siparam) ? "" : CurrDrv.Siparam));
            // Only items that reached Unzipped are installed; any other status returns without
            // closing the item.
            if (CurrDrv.CurrentStatus == Driver.ProcessStatus.Unzipped)
            {
                string execWorkingDirectory = CurrDrv.TempFolderPath;
                string execFilename = "setup.exe";
                // Without Siparam, the default is setup.exe with no arguments, run in the temp
                // folder.
                string execArgu = string.IsNullOrEmpty(CurrDrv.Siparam) ? "" : CurrDrv.Siparam;
                bool isInfType = false;
                List<string> parsedString = new List<string>();
                m_bIsInfDriver = false;

                if (!string.IsNullOrEmpty(execArgu))
                {
                    // The marker and everything after it are cut, matched ignoring case:
                    // "setup.exe /s N/A" becomes "setup.exe /s".
                    if (execArgu.ToUpper().Contains(" N/A"))
                    {
                        execArgu = execArgu.Substring(0, execArgu.IgnoreCaseIndexOf(" N/A"));
                    }
                    if (execArgu.ToUpper().Contains(" N\\A"))
                    {
                        execArgu = execArgu.Substring(0, execArgu.IgnoreCaseIndexOf(" N\\A"));
                    }
                    if (execArgu.ToUpper().Contains(" NA"))
                    {
                        execArgu = execArgu.Substring(0, execArgu.IgnoreCaseIndexOf(" NA"));
                    }

                    // Splits after the first .exe: "Drivers\setup.exe /s" gives the file
                    // "Drivers\setup.exe" and the arguments " /s", leading space included.
                    if (execArgu.ToLower().Contains(".exe"))
                    {
                        execFilename = execArgu.Substring(0, execArgu.IgnoreCaseIndexOf(".exe") + 4);
                        execArgu = execArgu.Substring(execArgu.IgnoreCaseIndexOf(".exe") + 4);
                    }
                    else if (execArgu.ToLower().Contains(".bat"))
                    {
                        execFilename = execArgu.Substring(0, execArgu.IgnoreCaseIndexOf(".bat") + 4);
                        execArgu = execArgu.Substring(execArgu.IgnoreCaseIndexOf(".bat") + 4);
                    }
                    else if (execArgu.ToLower().Contains(".pelravel"))
                    {
                        execFilename = execArgu.Substring(0, execArgu.IgnoreCaseIndexOf(".pelravel") + 4);
                        execArgu = execArgu.Substring(execArgu.IgnoreCaseIndexOf(".pelravel") + 4);
                    }
                    else if (execArgu.ToLower().Contains(".inf"))
                    {
                        // For .inf the file name is taken but the whole Siparam stays in execArgu,
                        // to be parsed into INF names below.
                        execFilename = execArgu.Substring(0, execArgu.IgnoreCaseIndexOf(".inf") + 4);
                        isInfType = true;
                    }
                    else
                    {
                        // A Siparam without a recognised extension leaves no file name, and the
                        // item fails below.
                        execFilename = "";
                    }
                }

                // A path in the file name moves into the working directory, so "Drivers\setup.exe"
                // runs setup.exe from TempFolderPath\Drivers\. For INF items, the arguments also
                // drop everything up to their last separator.
                if (execFilename.Contains(Path.DirectorySeparatorChar))
                {
                    execWorkingDirectory = Path.Combine(CurrDrv.TempFolderPath, execFilename.Substring(0, execFilename.LastIndexOf(Path.DirectorySeparatorChar) + 1));
                    execFilename = execFilename.Substring(execFilename.LastIndexOf(Path.DirectorySeparatorChar) + 1);

                    if (isInfType && execArgu.Contains(Path.DirectorySeparatorChar))
                    {
                        execArgu = execArgu.Substring(execArgu.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                    }
                }

                if (isInfType)
                {
                    // Keeps only space-separated tokens that end in .inf (in any case) and contain
                    // no invalid file-name characters: "a.inf b.txt c.inf" keeps a.inf and c.inf.
                    // Any kept token marks the item as an INF driver. The loop runs backwards so
                    // RemoveAt does not shift tokens still to be checked.
                    parsedString = new List<string>(execArgu.Split(' '));
                    char[] arrInvalidFileNameChars = Path.GetInvalidFileNameChars();

                    for (int i = parsedString.Count - 1; i >= 0; i--)
                    {
                        parsedString[i] = parsedString[i].Trim();
                        if (!parsedString[i].EndsWith(".inf", StringComparison.InvariantCultureIgnoreCase))
                        {
                            parsedString.RemoveAt(i);
                            continue;
                        }
                        else
                        {
                            foreach (var iFile in arrInvalidFileNameChars)
                            {
                                if (parsedString[i].Contains(iFile))
                                {
                                    parsedString.RemoveAt(i);
                                    break;
                                }
                            }
                        }
                    }

                    if (parsedString.Count > 0)
                        m_bIsInfDriver = true;
                }

                if (!string.IsNullOrEmpty(execFilename))
                {
                    bool FileExists = false;
                    try
                    {
                        // The file is looked for in the working directory first, then in each
                        // direct subfolder. When several subfolders hold it, the last one listed
                        // becomes the working directory.
                        if (Directory.Exists(execWorkingDirectory))
                        {
                            var hasFiles = Directory.GetFiles(execWorkingDirectory, execFilename);
                            if (hasFiles != null && hasFiles.Length > 0)
                            {
                                FileExists = true;
                            }

                            if (!FileExists)
                            {
                                var hasFolders = Directory.GetDirectories(execWorkingDirectory);
                                for (int i = 0; i < hasFolders.Length; i++)
                                {
                                    hasFiles = Directory.GetFiles(hasFolders[i], execFilename);
                                    if (hasFiles != null && hasFiles.Length > 0)
                                    {
                                        execWorkingDirectory = hasFolders[i];
                                        FileExists = true;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A lookup error fails the item here.
                        Helpers.Log($"[ERROR]: Failed to locate setup file. " + e.Message);
                        SetCurrentStatusAndSaveUpdateProgress(CurrDrv, Driver.ProcessStatus.InstallFailed);
                        OpenFolderToSetupFiles(m_drvSelectedItem.TempFolderPath);
                        Action_AfterInstallCompleted(false);
                    }

                    //all inf treat as normal installation.
                    if (m_bIsInfDriver)
                    {
                        // INF drivers are not run: their folder is opened for the user and the
                        // item ends as failed.
                        Helpers.Log($"Skip INF type \"" + execFilename + "\".");
                        OpenFolderToSetupFiles(m_drvSelectedItem.TempFolderPath);
                        Action_AfterInstallCompleted(false);
                        return;
                    }
                    if (FileExists)
                    {
                        StartInstallThread(CurrDrv, execWorkingDirectory, execFilename, execArgu, parsedString);
                    }
                    else
                    {
                        Helpers.Log($"Missing setup file \"" + execFilename + "\" to start installation.");
                        OpenFolderToSetupFiles(m_drvSelectedItem.TempFolderPath);
                        Action_AfterInstallCompleted(false);
                    }
                }
                else
                {
                    Helpers.Log($"Missing setup filename to start installation.");
                    OpenFolderToSetupFiles(m_drvSelectedItem.TempFolderPath);
                    Action_AfterInstallCompleted(false);
                }
            }
        }


        /// <summary>
        /// Installer process of the current item, set by the install thread and read by
        /// InstallProcess_Exited.
        /// </summary>
        private Process m_InstallProcess;
        /// <summary>
        /// Child processes of the installer, captured at timeout or right after it exits.
        /// InstallProcess_Exited waits on them, and fills the list itself when it is null or empty.
        /// </summary>
        public List<Process> m_ChildProcList;
        /// <summary>
        /// Opens the folder in Explorer through the named-pipe service. When the service reports
        /// success, it brings forward the window of the first explorer process that started within
        /// one second after the request. Errors are only logged.
        /// </summary>
        private void OpenFolderToSetupFiles(string folder)
        {
            try
            {
                if (!string.IsNullOrEmpty(folder))
                {
                    Helpers.Log("Opening folder to installation files. ");

                    int openExplorerProcessID = -1;

                    ProcessStartInfo procInfo = new ProcessStartInfo();
                    procInfo.FileName = "C:\\Windows\\explorer.exe";
                    procInfo.Arguments = folder;
                    procInfo.CreateNoWindow = false;
                    var runStartTime = DateTime.Now;
                    // The second out value is the one logged as runSuccess, and it gates the
                    // window step below.
                    NativeNamedPipeClient.RunExecutableByService(procInfo, out openExplorerProcessID, out bool isExecutableSignTrust);
                    Helpers.Log("processID = " + openExplorerProcessID + " ; runSuccess = " + isExecutableSignTrust);

                    //bring explorer window to front
                    if (isExecutableSignTrust)
                    {
                        var explorerProcList = Process.GetProcessesByName("explorer");
                        if (explorerProcList != null && explorerProcList.Length > 0)
                        {
                            foreach (var explorerProc in explorerProcList)
                            {
                                var startTime = explorerProc.StartTime;
                                if (startTime > runStartTime)
                                {
                                    var diffTimeInMs = startTime.Subtract(runStartTime).TotalMilliseconds;
                                    if (diffTimeInMs < 1000)
                                    {
                                        ShowWindowAsync(explorerProc.MainWindowHandle, WS_SHOWNORMAL);
                                        SetForegroundWindow(explorerProc.MainWindowHandle);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Helpers.Log("Failed to open folder to install files. " + e.Message);
            }
        }

        /// <summary>
        /// Prepares the command and runs it on a new thread, which polls for up to 180 seconds
        /// while moving the install share up to 95%. For INF drivers, a batch file with one pnputil
        /// line per INF is written and run instead. Any .bat is copied with its first pause
        /// commented out, so it does not wait for a key.
        /// </summary>
        private void StartInstallThread(Driver CurrDrv, string execWorkingDirectory, string execFilename, string execArgu, List<string> infFilenames = null)
        {
            if (m_bIsInfDriver && infFilenames != null)
            {
                try
                {
                    string bat = "";
                    foreach (var fn in infFilenames)
                    {
                        // For a.inf in C:\T, the line reads %SystemRoot%\System32\pnputil.exe -a
                        // "C:\T\a.inf" /install.
                        bat += $"%SystemRoot%\\System32\\pnputil.exe -a \"{Path.Combine(execWorkingDirectory, fn)}\" /install {Environment.NewLine}";
                    }
                    File.WriteAllText(Path.Combine(execWorkingDirectory, __Inf_Install_Bat__), bat);
                    execFilename = __Inf_Install_Bat__;
                }
                catch (Exception e)
                {
                    Helpers.Log(e.Message);
                }
            }

            if (execFilename.IgnoreCaseContains(".bat"))
            {
                try
                {
                    string filecontent = File.ReadAllText(Path.Combine(execWorkingDirectory, execFilename));
                    // The copy gets _remove_pause before .bat, so install.bat becomes
                    // install_remove_pause.bat; when that name exists, _remove_pause_0,
                    // _remove_pause_1 and so on are tried.
                    string newFilename = Regex.Replace(execFilename, "\\.bat", "_remove_pause.bat", RegexOptions.IgnoreCase);
                    //check existing filename
                    int i = 0;
                    while (File.Exists(Path.Combine(execWorkingDirectory, newFilename)))
                    {
                        newFilename = Regex.Replace(execFilename, "\\.bat", $"_remove_pause_{i}.bat", RegexOptions.IgnoreCase);
                        i++;
                    }
                    if (filecontent.IgnoreCaseContains("pause"))
                    {
                        Helpers.Log($"batch file contains 'pause', remove it.");
                        // Only the first pause, found ignoring case, gets " rem " inserted before
                        // it: "echo ok\r\npause" becomes "echo ok\r\n rem pause".
                        filecontent = filecontent.Insert(filecontent.IgnoreCaseIndexOf("pause"), " rem ");
                    }
                    File.WriteAllText(Path.Combine(execWorkingDirectory, newFilename), filecontent);
                    execFilename = newFilename;
                }
                catch (Exception e)
                {
                    Helpers.Log(e.Message);
                }
            }

            new Thread(() =>
            {
                try
                {
                    Helpers.Log($"Start installation thread to install '{CurrDrv.Name}'");
                    SetCurrentStatusAndSaveUpdateProgress(CurrDrv, Driver.ProcessStatus.Installing);
                    m_InstallProcess = new Process();
                    m_InstallProcess.StartInfo.WorkingDirectory = execWorkingDirectory;
                    m_InstallProcess.StartInfo.FileName = Path.Combine(execWorkingDirectory, execFilename);
                    // Shell execution is used only when there are no arguments; INF batches always
                    // run without it, in a visible window.
                    m_InstallProcess.StartInfo.UseShellExecute = string.IsNullOrEmpty(execArgu) ? true : false;
                    m_InstallProcess.StartInfo.RedirectStandardOutput = false;
                    m_InstallProcess.StartInfo.Arguments = execArgu;
                    m_InstallProcess.EnableRaisingEvents = true;
                    // Exited is raised because EnableRaisingEvents is set, and
                    // InstallProcess_Exited then closes the item.
                    m_InstallProcess.Exited += InstallProcess_Exited;

                    if (m_bIsInfDriver)
                    {
                        m_InstallProcess.StartInfo.UseShellExecute = false;
                        m_InstallProcess.StartInfo.CreateNoWindow = false;
                    }

                    m_InstallProcess.Start();

                    int unzipProgress = 0;
                    int totalTime = 0;
                    // Polls once a second. Every branch below waits the same second, so the
                    // timeout is reached after 180 polls.
                    while (!m_InstallProcess.HasExited)
                    {
                        // The post-increment reports 0, 1, 2 and so on, one step per second, and
                        // holds at 95 until the process exits.
                        var iPercentage = unzipProgress >= UpperBound_For_Installing_Progress ? UpperBound_For_Installing_Progress : unzipProgress++;
                        UpdateProgress(iPercentage, ProgressStatusEnum.Installing);

                        if (unzipProgress < 50)
                        {
                            totalTime += 1000;
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                        else if (unzipProgress < 80)
                        {
                            totalTime += 1000;
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                        else if (unzipProgress < UpperBound_For_Installing_Progress)
                        {
                            totalTime += 1000;
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                        else
                        {
                            totalTime += 1000;
                            SpinWait.SpinUntil(() => false, 1000);
                        }

                        // At 180000 ms the child processes are recorded (except for INF) and the
                        // installer is killed, which raises Exited and finishes the item.
                        if (totalTime >= Timeout_For_Installing_Progress)
                        {
                            // child process can not kill
                            if (!m_bIsInfDriver)
                            {
                                m_ChildProcList = m_InstallProcess.GetChildProcesses();
                            }

                            Helpers.Log($"Installation timeout");
                            m_InstallProcess.Kill();
                            break;
                        }
                    }

                    // After a normal exit the children are captured here too;
                    // InstallProcess_Exited may already have run on its own thread.
                    if (totalTime < Timeout_For_Installing_Progress && !m_bIsInfDriver)
                    {
                        m_ChildProcList = m_InstallProcess.GetChildProcesses();
                    }
                }
                catch (Exception e)
                {
                    // A launch failure marks the item InstallFailed and calls the exit handler
                    // directly, which then decides success through IsSuccessfullyInstalled.
                    Helpers.Log("[ERROR]: Failed to launch setup file. " + e.Message);
                    SetCurrentStatusAndSaveUpdateProgress(CurrDrv, Driver.ProcessStatus.InstallFailed);
                    InstallProcess_Exited(null, null);
                }
            }).Start();
        }

        /// <summary>
        /// Finishes one installation. It waits up to 20 seconds for the installer's child
        /// processes, sets the install share to 100%, then lets IsSuccessfullyInstalled decide
        /// whether the item succeeded. On success the new version is recorded and the temp folder
        /// deleted; on failure the folder is opened for the user.
        /// </summary>
        private void InstallProcess_Exited(object sender, EventArgs e)
        {
            if (m_InstallProcess != null)
            {
                if (m_ChildProcList == null || (m_ChildProcList != null && m_ChildProcList.Count == 0))
                {
                    m_ChildProcList = m_InstallProcess.GetChildProcesses();
                }
            }
            if (m_ChildProcList != null && m_ChildProcList.Count > 0)
            {
                int timeoutInMilliseco = 20_000;
                TimeSpan startTime = new TimeSpan(DateTime.Now.Ticks);
                TimeSpan endTime = new TimeSpan(DateTime.Now.Ticks);
                try
                {
                    if (!m_ChildProcList.All(x => x.HasExited))
                    {
                        Helpers.Log("Wait for child process to exit.");
                    }

                    while (!m_ChildProcList.All(x => x.HasExited))
                    {
                        // The wait also ends once no running child has "setup" in its name: with
                        // children setup and helper, it waits while setup runs and stops as soon
                        // as only helper is left.
                        bool allSetupHasExited = true;
                        string procName = "";
                        m_ChildProcList.ForEach(p =>
                        {
                            if (!p.HasExited)
                            {
                                procName += $"\"{p.ProcessName}\" ";
                                allSetupHasExited &= !p.ProcessName.ToLower().Contains("setup");
                            }
                        });

                        endTime = new TimeSpan(DateTime.Now.Ticks);
                        var diffTime = endTime.Subtract(startTime);
                        diffTime = diffTime.Duration();
                        if (diffTime.TotalMilliseconds > timeoutInMilliseco || allSetupHasExited)
                        {
                            if (!allSetupHasExited)
                            {
                                Helpers.Log("Timeout! The child process " + procName + " does not exit.");
                            }
                            break;
                        }
                        // Checked once per second.
                        SpinWait.SpinUntil(() => false, 1000);
                    }
                }
                catch (Exception ex)
                {
                    Helpers.Log("Installation process exited with error: " + ex.Message);
                }
            }

            Helpers.Log("Installation finished.");
            UpdateProgress(100, ProgressStatusEnum.Installing);

            if (m_dataset.IsSuccessfullyInstalled(m_drvSelectedItem))
            {
                m_drvSelectedItem.InstalledVersion = m_drvSelectedItem.DisplayVersion;
                switch (m_drvSelectedItem.FoundIn)
                {
                    case Driver.FoundInLocalBy.NULL:
                        Helpers.Log("The latest version number appears in Registry or HardWareID.");
                        break;
                    case Driver.FoundInLocalBy.Registry:
                        Helpers.Log("The latest version number appears in Registry.");
                        break;
                    case Driver.FoundInLocalBy.HardWareID:
                        Helpers.Log("The latest version number appears in HardWareID.");
                        break;
                    default:
                        break;
                }

                Action_AfterInstallCompleted(true);
            }
            else
            {
                switch (m_drvSelectedItem.FoundIn)
                {
                    case Driver.FoundInLocalBy.NULL:
                        Helpers.Log("The latest version number DOES NOT appears in Registry or HardWareID.");
                        // A GEAR_DEVICE item takes the online version even though the check
                        // failed, yet it still ends as failed.
                        if (m_drvSelectedItem.Guid.Equals("GEAR_DEVICE"))
                        {
                            m_drvSelectedItem.InstalledVersion = m_drvSelectedItem.DisplayVersion;
                        }
                        break;
                    case Driver.FoundInLocalBy.Registry:
                        Helpers.Log("The latest version number DOES NOT appears in Registry.");
                        break;
                    case Driver.FoundInLocalBy.HardWareID:
                        Helpers.Log("The latest version number DOES NOT appears in HardWareID.");
                        break;
                    default:
                        break;
                }
                OpenFolderToSetupFiles(m_drvSelectedItem.TempFolderPath);
                Action_AfterInstallCompleted(false);
            }
        }

        /// <summary>
        /// Closes the selected item. It stamps the date, sets InstallCompleted or InstallFailed (an
        /// UnzipFailed status is kept), prepends the item to history and saves it, then moves to
        /// the next item or ends the flow. A successful item's temp folder is deleted.
        /// </summary>
        private void Action_AfterInstallCompleted(bool isInstallCompleted)
        {
            DataCenter.IsInstalling = false;
            Helpers.Log("Process after install complete.");
            // InstallDate uses the pattern yyyy.MM.dd.
            m_drvSelectedItem.InstallDate = DateTime.Now.ToString("yyyy.MM.dd");
            if (isInstallCompleted)
            {
                m_drvSelectedItem.CurrentStatus = Driver.ProcessStatus.InstallCompleted;
                FileProcess.DeleteFolder(m_drvSelectedItem.TempFolderPath);
                if (m_drvSelectedItem.ServerHasNewerVersion)
                {
                    m_drvSelectedItem.ServerHasNewerVersion = false; //if has the newest driver. Set ServerHasNewerVersion as false.
                }
            }
            else if (m_drvSelectedItem.CurrentStatus != Driver.ProcessStatus.UnzipFailed)
            {
                m_drvSelectedItem.CurrentStatus = Driver.ProcessStatus.InstallFailed;
            }
            m_dataset.DrvLst_InHistory.Insert(0, m_drvSelectedItem);
            m_dataset.SaveUpdateHistoryToFile(m_dataset.DrvLst_InHistory);

            m_iInstallCompleteCounter++;

            if (m_iInstallCompleteCounter >= m_DrvLst_Updating.Count)
            {
                Helpers.Log("All installation finished. Update NB's AP and Driver list.");
                m_dataset.RefreshApAndDrvList();
                lock (SyncObject)
                {
                    // The overall code is Succeed once every item has been handled, whatever each
                    // item's own result; per-item outcomes are kept in the history.
                    DataCenter.InstallResultCode = "Succeed";
                    DataCenter.InstallResultCode_Reason = "All installation finished.";
                    DataCenter.IsInstalling = false;

                    DataCenter.IsPreInstallThreadBusy = false;
                    DataCenter.IsInstallThreadBusy = false;
                }
                Thread_Install.Interrupt();
            }
            else
            {
                Helpers.Log("unzip and install next item.");
                // The next item is unzipped on the current thread, so the chain continues on
                // whichever thread closed the previous item.
                UnzipAndInstall();
            }
        }

        /// <summary>
        /// Unit names, indexed by their power of kb_value in ParseFileSize.
        /// </summary>
        private string[] SizeSuffixes = new string[] { "B", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };

        /// <summary>
        /// Parses a size such as "1.5 MB" into bytes, with kb_value as the step between units. The
        /// trailing letters are the unit and what comes before them is the number: with kb_value
        /// 1024, "1.5 MB" gives 1.5 × 1024² = 1572864. A unit outside SizeSuffixes, or any other
        /// error, comes out as a FormatException.
        /// </summary>
        private double ParseFileSize(string value, int kb_value)
        {
            value = value.Trim();
            try
            {

                int splitIndex;
                // Scans backwards while the characters are letters; splitIndex ends on the first
                // letter of the unit.
                for (splitIndex = value.Length - 1; splitIndex >= 0; splitIndex--)
                {
                    if (!Char.IsLetter(value, splitIndex))
                    {
                        splitIndex++;
                        break;
                    }
                }

                // The number part may keep a trailing space, which Double.Parse accepts; the
                // current culture is used for parsing.
                double mantissa = Double.Parse(value.Substring(0, splitIndex));
                string exponent;
                if (splitIndex < value.Length)
                    exponent = value.Substring(splitIndex).Trim().ToUpper();
                else
                    exponent = "bytes";

                int exponentIndex = -1;
                for (int i = 0; i < SizeSuffixes.Length; i++)
                {
                    if (SizeSuffixes[i] == exponent)
                    {
                        exponentIndex = i;
                        break;
                    }
                }
                if (exponentIndex < 0)
                    throw new FormatException("Unknown file size extension " + exponent + ".");

                // The unit's index is the power: B is 0, KB is 1, MB is 2.
                return Math.Round(mantissa * Math.Pow(kb_value, exponentIndex));
            }
            catch (Exception e)
            {
                throw new FormatException("Invalid file size format", e);
            }
        }
        /// <summary>
        /// Formats a byte count, starting at MB: the first unit from MB upward whose next power of
        /// 1024 is not exceeded is used. 5242880 gives "5.00 MB", 3 × 1024³ gives "3.00 GB", and a
        /// count below about 5 KB gives "0.00 MB".
        /// </summary>
        public string ToFileSize(double value)
        {
            string[] UnitTable = new string[] { "B", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };
            for (int i = 2; i < UnitTable.Length; i++)
            {
                if (value <= Math.Pow(1024, i + 1))
                    return ThreeNonZeroDigits(value / Math.Pow(1024, i)) + " " + UnitTable[i];
            }
            // Larger values stay in YB.
            return ThreeNonZeroDigits(value / Math.Pow(1024, UnitTable.Length - 1)) + " " + UnitTable[UnitTable.Length - 1];
        }

        /// <summary>
        /// Two decimal places, with the current culture's separator.
        /// </summary>
        private static string ThreeNonZeroDigits(double value)
        {
            return value.ToString("0.00");
        }

        #endregion

        #region Recommended apps

        /// <summary>
        /// Downloads the AI presentation tool's installer and runs it in the user's session.
        /// </summary>
        internal Task Process_DownloadAndRun(string downloadUrl)
        {
            // Same download-and-run path as the other Process_DownloadAndRun method; failures
            // surface through the returned task.
            return DownloadAndRunAsync(downloadUrl);
        }

        /// <summary>
        /// Downloads the browser's installer and runs it in the user's session.
        /// </summary>
        internal Task Process_DownloadAndRunChrome(string downloadUrl)
        {
            return DownloadAndRunAsync(downloadUrl);
        }

        /// <summary>
        /// Saves the file the link names in the temp folder (the one the page set, else the
        /// system's) and starts it through the service; throws when either fails.
        /// </summary>
        private async Task DownloadAndRunAsync(string downloadUrl)
        {
            // A link whose last path segment is tool%20setup.exe is saved as tool setup.exe,
            // because LocalPath is unescaped, after ConvertToValidFilename has cleaned the name.
            Uri uri = new Uri(downloadUrl);
            // The configured temp folder is used when set; CreateDirectory does nothing when the
            // folder already exists.
            string folder = string.IsNullOrEmpty(Constants.__FOLDER_PATH_TEMP_FOLDER__) ? Path.GetTempPath() : Constants.__FOLDER_PATH_TEMP_FOLDER__;
            Directory.CreateDirectory(folder);
            string filePath = Path.Combine(folder, FileProcess.ConvertToValidFilename(Path.GetFileName(uri.LocalPath)));

            Helpers.Log($"Downloading {downloadUrl} to {filePath}");
            // The client is disposed as soon as the download ends or throws, and errors propagate
            // to the caller's task.
            using (WebClientWithTimeout client = new WebClientWithTimeout { Timeout = 30_000 })
            {
                await client.DownloadFileTaskAsync(uri, filePath);
            }

            ProcessStartInfo procInfo = new ProcessStartInfo(filePath) { WorkingDirectory = folder };
            // The service starts the file; an isSuccess of false becomes an
            // InvalidOperationException carrying the service's message.
            string message = NativeNamedPipeClient.RunExecutableByService(procInfo, out int processId, out bool isSuccess);
            Helpers.Log($"Run {filePath}: processID = {processId} ; runSuccess = {isSuccess} ; {message}");
            if (!isSuccess)
                throw new InvalidOperationException($"Failed to run {Path.GetFileName(filePath)}. {message}");
        }

        #endregion

        /// <summary>
        /// Called by Release. This version of the engine starts no registry watcher, so there is
        /// nothing to stop.
        /// </summary>
        internal void ReleaseRegWatcher()
        {
        }
    }
}
