/*
 * Builds Windows toast notifications from XML resources chosen by UI language, and decides from
 * registry-stored counters and dates whether each recurring toast is due. One of the initialiToast
 * overloads must run first, because it creates the shared static ToastNotifier that every Show
 * method uses; a Show call made before that fails, and the method's own catch absorbs the error.
 * Several Show methods return early while a full-screen gaming experience is active. Each one sets
 * SuppressPopup from GetNotificationMode, so the toast goes straight to the notification center
 * unless notifications are unrestricted, and some attach an Activated handler that launches an
 * app, a custom protocol URI or a downloader. The backup, GPG, browser-install and fan dust toasts
 * keep show counts or last-shown dates in the registry, and IsOlderThanMonths compares those dates
 * with the current time to space later showings apart.
 */
using System;
using Windows.Data.Xml.Dom;
using Windows.UI.Notifications;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices.WindowsRuntime;
using NamedPipeClientLib;
using OmApSvcBroker.Properties;
using System.Reflection;
using System.ComponentModel;
using GoogleChromeRecommendRecord;
using API_Live_Update;
using System.Linq;

namespace OmApSvcBroker.CS
{
    /// <summary>
    /// All members are static, so the class keeps no per-instance state; the only shared mutable
    /// state is ToastNotifier, and everything else persists in the registry.
    /// </summary>
    class Toast
    {
        /// <summary>
        /// Set by initialiToast and read by every Show method; it stays null until one of the two
        /// initialiToast overloads runs.
        /// </summary>
        public static ToastNotifier ToastNotifier;
        /// <summary>
        /// Full path including the hive, in the form Registry.GetValue expects; FanDustCheck_Flow
        /// reads its LCID value and stops unless it equals 2052.
        /// </summary>
        private const string REG_FanDustCheck_RV1 = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\NB";

        /// <summary>
        /// Read for its BootTime value, which seeds the first popup date of both the fan dust
        /// reminder and the browser install toast when neither has a date stored yet.
        /// </summary>
        private const string REG_FanDustCheck_RV2 = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL Remind Manager";

        /// <summary>
        /// Unlike the other paths, this one has no hive prefix, so FanDustCheck_Flow prepends
        /// HKEY_LOCAL_MACHINE before calling Registry.GetValue. The same relative form is what
        /// RegistryHasContent would pass to Registry.LocalMachine.OpenSubKey.
        /// </summary>
        private const string REG_FanDustCheck_RV3 = @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\System Diagnosis";

        /// <summary>
        /// Key where the fan dust flow keeps its own state: the last popup date, the click flag and
        /// two shown flags, named by the constants below.
        /// </summary>
        private const string REG_FanDustCheck_Base = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\FanDustCheck";

        /// <summary>
        /// Value under the System Diagnosis key whose text (Recommended, RecommendedHighly or
        /// anything else) picks a 3- or 6-month interval.
        /// </summary>
        private const string str_FanDustCheckStatus = "FanDustCheckStatus";

        /// <summary>
        /// Date the fan dust toast was last shown, written as yyyy/MM/dd and later parsed by
        /// IsOlderThanMonths.
        /// </summary>
        private const string str_ToastFanDustPopupDate = "ToastFanDustPopupDate";

        /// <summary>
        /// Set to 0 whenever a fan dust toast is shown and to 1 when the user clicks either fan
        /// dust toast.
        /// </summary>
        private const string str_ToastFanDustClick = "ToastFanDustClick";

        /// <summary>
        /// Defaulted to 1 on first run, set to 1 when the not-installed toast is shown, and set to
        /// 0 when the fan diagnostics toast is clicked.
        /// </summary>
        private const string str_SuggestFanDustCheckShown = "SuggestFanDustCheckShown";

        /// <summary>
        /// Defaulted to 0, set to 1 when the fan dust toast is shown with System Diagnosis
        /// installed, and set to 0 when the not-installed toast is shown.
        /// </summary>
        private const string str_RemindSystemDiagnosisInstallationShown = "RemindSystemDiagnosisInstallationShown";

        /// <summary>
        /// Creates the notifier for the caller's id plus the "!App" suffix; this must run before
        /// any Show method, which otherwise fails on the null ToastNotifier and swallows the error.
        /// </summary>
        public static void initialiToast(string APP_ID)
        {
            ToastNotifier = ToastNotificationManager.CreateToastNotifier(APP_ID + "!App");
        }

        /// <summary>
        /// Same as the other overload, but with a fixed app user model id in place of a caller's
        /// id.
        /// </summary>
        public static void initialiToast()
        {
            ToastNotifier = ToastNotificationManager.CreateToastNotifier("<APP_USER_MODEL_ID>!App");
        }

        /// <summary>
        /// Shows the backup reminder at most three times. The BackupToast counter under
        /// MainWindow.str__NB_registry must be 2 or less, APP_ID must be non-empty, and the
        /// recovery image folder must exist under the Windows directory.
        /// </summary>
        public static void ShowBackupToast(string APP_ID)
        {

            // Returning here while a full-screen gaming experience is active leaves the counter
            // untouched, so the reminder is tried again on a later call.
            if (GamingExperience.IsApiSetImplemented() && GamingExperience.IsGamingFullScreenExperienceActive())
            {
                Cfunction.Log("IsGamingFullScreenExperienceActive = true");
                return;
            }

            // The existence of this folder gates the toast; without it nothing is shown or
            // counted.
            string str_path = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\RECOVERYCD_ISO";
            // A missing BackupToast value reads as "0". If the key itself is absent, GetValue
            // returns null and the ToString call throws here, outside the try below.
            int show_backup_toast_value = Convert.ToInt32(Registry.GetValue(MainWindow.str__NB_registry, "BackupToast", "0").ToString());

            // With the counter at 0, 1 and 2 the toast shows and the count becomes 1, 2 and 3; at
            // 3 this test fails and no further backup toast appears.
            if (show_backup_toast_value <= 2 && !string.IsNullOrEmpty(APP_ID) && Directory.Exists(str_path))
            {
                Cfunction.Log("Popup Backup Toast.");

                XmlDocument doc = new XmlDocument();
                // The LCID of the current UI culture picks a localized XML resource; any LCID not
                // listed, including English locales other than the default, falls back to
                // Backup_en_us.
                switch (System.Globalization.CultureInfo.CurrentUICulture.LCID.ToString())
                {
                    case "1028":
                        doc.LoadXml(Resources.Backup_zh_tw);
                        break;
                    case "2052":
                        doc.LoadXml(Resources.Backup_zh_cn);
                        break;
                    case "1041":
                        doc.LoadXml(Resources.Backup_ja);
                        break;
                    case "1031":
                        doc.LoadXml(Resources.Backup_de);
                        break;
                    case "1036":
                        doc.LoadXml(Resources.Backup_fr);
                        break;
                    case "1055":
                        doc.LoadXml(Resources.Backup_tr);
                        break;
                    case "1040":
                        doc.LoadXml(Resources.Backup_it);
                        break;
                    case "1045":
                        doc.LoadXml(Resources.Backup_pl);
                        break;
                    case "3082":
                        doc.LoadXml(Resources.Backup_es);
                        break;
                    case "1042":
                        doc.LoadXml(Resources.Backup_ko);
                        break;
                    case "1046":
                        doc.LoadXml(Resources.Backup_pt);
                        break;
                    case "1049":
                        doc.LoadXml(Resources.Backup_ru);
                        break;
                    default:
                        doc.LoadXml(Resources.Backup_en_us);
                        break;
                }


                try
                {
                    // A malformed resource makes LoadXml above throw outside this try. Failures
                    // from here on, such as a null ToastNotifier, are swallowed, and the counter
                    // is then not incremented because that write comes after Show.
                    ToastNotification toast = new ToastNotification(doc);
                    // The toast expires five seconds after creation and is then removed from the
                    // notification center.
                    toast.ExpirationTime = DateTimeOffset.UtcNow.AddSeconds(5);

                    // Register events
                    toast.Activated += ToastActivated;

                    // The toast defaults to suppressed and shows its banner only when
                    // GetNotificationMode reports Unrestricted; in other modes it goes silently to
                    // the notification center.
                    toast.SuppressPopup = true;
                    if (GetNotificationMode() == ToastNotificationMode.Unrestricted)
                    {
                        toast.SuppressPopup = false;
                    }
                    // Display it
                    ToastNotifier.Show(toast);

                    // Increment count
                    Cfunction.SetRegister(MainWindow.str__NB_registry, "BackupToast", (show_backup_toast_value + 1).ToString());
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Shows the GPG promotion up to three times, counted by GPGToast under
        /// MainWindow.str__NB_registry. It is skipped when the image serial log contains either
        /// listed marker or a full-screen gaming experience is active. Unlike ShowBackupToast, the
        /// whole body sits in an outer try, so a missing registry key or malformed resource is also
        /// swallowed.
        /// </summary>
        public static void ShowGPGToast(string APP_ID)
        {
            // The file is optional; when it is absent, the marker check is skipped and the toast
            // can still show.
            String path_HddSN = Environment.SystemDirectory + @"\oobe\OEM\Log\HddImageSN.txt";

            try
            {
                if (File.Exists(path_HddSN))
                {
                    var content_HddSN = File.ReadAllText(path_HddSN);
                    // A match on either substring anywhere in the file suppresses the toast
                    // without touching the counter.
                    if (content_HddSN.Contains("KM5-Z") || content_HddSN.Contains("KM4-P"))
                    {
                        return;
                    }
                }

                if (GamingExperience.IsApiSetImplemented() && GamingExperience.IsGamingFullScreenExperienceActive())
                {
                    Cfunction.Log("IsGamingFullScreenExperienceActive = true");
                    return;
                }

                // Same 0 to 2 rule as the backup toast, but on its own GPGToast counter, so the
                // two reminders are counted independently.
                int show_backup_toast_value = Convert.ToInt32(Registry.GetValue(MainWindow.str__NB_registry, "GPGToast", "0").ToString());

                if (show_backup_toast_value <= 2 && !string.IsNullOrEmpty(APP_ID))
                {
                    Cfunction.Log("Popup Backup Toast.");

                    XmlDocument doc = new XmlDocument();
                    // Same LCID-to-resource mapping as ShowBackupToast, with GPG_en_us as the
                    // fallback.
                    switch (System.Globalization.CultureInfo.CurrentUICulture.LCID.ToString())
                    {
                        case "1028":
                            doc.LoadXml(Resources.GPG_zh_tw);
                            break;
                        case "2052":
                            doc.LoadXml(Resources.GPG_zh_cn);
                            break;
                        case "1041":
                            doc.LoadXml(Resources.GPG_ja);
                            break;
                        case "1031":
                            doc.LoadXml(Resources.GPG_de);
                            break;
                        case "1036":
                            doc.LoadXml(Resources.GPG_fr);
                            break;
                        case "1055":
                            doc.LoadXml(Resources.GPG_tr);
                            break;
                        case "1040":
                            doc.LoadXml(Resources.GPG_it);
                            break;
                        case "1045":
                            doc.LoadXml(Resources.GPG_pl);
                            break;
                        case "3082":
                            doc.LoadXml(Resources.GPG_es);
                            break;
                        case "1042":
                            doc.LoadXml(Resources.GPG_ko);
                            break;
                        case "1046":
                            doc.LoadXml(Resources.GPG_pt);
                            break;
                        case "1049":
                            doc.LoadXml(Resources.GPG_ru);
                            break;
                        default:
                            doc.LoadXml(Resources.GPG_en_us);
                            break;
                    }


                    try
                    {
                        ToastNotification toast = new ToastNotification(doc);
                        toast.ExpirationTime = DateTimeOffset.UtcNow.AddSeconds(5);

                        // Register events
                        toast.Activated += ToastActivated_GPG;

                        // The caller's APP_ID becomes the toast tag, which the notification
                        // platform uses to identify this toast when replacing or removing it.
                        toast.Tag = APP_ID;

                        toast.SuppressPopup = true;

                        if (GetNotificationMode() == ToastNotificationMode.Unrestricted)
                        {
                            toast.SuppressPopup = false;
                        }
                        // Display it
                        ToastNotifier.Show(toast);

                        // Increment count
                        Cfunction.SetRegister(MainWindow.str__NB_registry, "GPGToast", (show_backup_toast_value + 1).ToString());
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Click handler for the GPG toast: it launches the installed Bootstrapper.exe when
        /// IsInstalled_GPG finds it, and otherwise passes a web address to Process.Start.
        /// </summary>
        private static void ToastActivated_GPG(ToastNotification sender, object e)
        {
            string InstalledPath;

            if (IsInstalled_GPG(out InstalledPath))
            {
                Process.Start(InstalledPath);
                return;
            }
            else
            {
                Process.Start("https://play.google.com/googleplaygames?brand=MSIW&pc_campaign=pelravel_msiw&pcampaignid=oem_pelravel_msiw");
            }

        }

        /// <summary>
        /// Click handler for the fan diagnostics toast: it opens the system-diagnosis target of the
        /// custom protocol, then records the click by setting ToastFanDustClick to 1 and
        /// SuggestFanDustCheckShown to 0. If Process.Start throws, both registry writes are skipped
        /// and only the error is logged.
        /// </summary>
        private static void ToastActivated_FanDiagnostics(ToastNotification sender, object e)
        {
            try
            {
                Process.Start("pelravel-mc:system-diagnosis");
                Cfunction.SetRegister(REG_FanDustCheck_Base, str_ToastFanDustClick, "1");
                Cfunction.SetRegister(REG_FanDustCheck_Base, str_SuggestFanDustCheckShown, "0");
            }
            catch (Exception ex)
            {
                Cfunction.Log("[ERROR] ToastActivated_FanDiagnostics" + ex.Message);
            }
        }

        /// <summary>
        /// Click handler for the not-installed toast: it opens the utility target of the custom
        /// protocol and sets ToastFanDustClick to 1, leaving SuggestFanDustCheckShown as it is. A
        /// launch failure skips the write and is logged.
        /// </summary>
        private static void ToastActivated_FeatureSet(ToastNotification sender, object e)
        {
            try
            {
                Process.Start("pelravel-mc:utility");
                Cfunction.SetRegister(REG_FanDustCheck_Base, str_ToastFanDustClick, "1");
            }
            catch (Exception ex)
            {
                Cfunction.Log("[ERROR] ToastActivated_FanDiagnostics" + ex.Message);
            }
        }

        /// <summary>
        /// Reads InstallLocation from the uninstall entry. When the key or value is missing,
        /// installPath is null or empty, Directory.Exists returns false, and the method reports not
        /// installed with an empty path. It returns true only if both the folder and
        /// Bootstrapper.exe inside it exist.
        /// </summary>
        private static bool IsInstalled_GPG(out string installedExePath)
        {
            string installPath = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\GooglePlayGames", "InstallLocation", string.Empty)?.ToString();

            if (Directory.Exists(installPath) && File.Exists(Path.Combine(installPath, "Bootstrapper.exe")))
            {
                installedExePath = Path.Combine(installPath, "Bootstrapper.exe");
                return true;
            }

            installedExePath = "";
            return false;
        }





        /// <summary>
        /// Click on The Toast Popup
        /// </summary>
        private static void ToastActivated(ToastNotification sender, Object e)
        {
            // Opens the BurnRecovery target of the custom protocol; this is the Activated handler
            // that ShowBackupToast attaches.
            Process.Start("pelravel-mc:BurnRecovery");
        }


        /// <summary>
        /// Popup Toast is dismissed (Click Close button)
        /// </summary>
        private static void ToastDismissed(ToastNotification sender, ToastDismissedEventArgs e)
        {
        }

        /// <summary>
        /// Shows the BSMI toast only when the LCID stored under MainWindow.str__NB_registry is
        /// 1028; it checks that registry value, not the current UI culture. No expiration time and
        /// no click handler are set.
        /// </summary>
        public static void ShowBSMIToast(string APP_ID)
        {
            if (GamingExperience.IsApiSetImplemented() && GamingExperience.IsGamingFullScreenExperienceActive())
            {
                Cfunction.Log("IsGamingFullScreenExperienceActive = true");
                return;
            }

            // A missing LCID value reads as "0" and fails the test. A missing key makes GetValue
            // return null, and the ToString call then throws with no catch at this level.
            if (Registry.GetValue(MainWindow.str__NB_registry, "LCID", "0").ToString() == "1028" && !string.IsNullOrEmpty(APP_ID))
            {
                string str_xml = Resources.BSMI_XML;
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(str_xml);

                try
                {
                    ToastNotification toast = new ToastNotification(doc);
                    if (GetNotificationMode() == ToastNotificationMode.Unrestricted)
                    {
                        toast.SuppressPopup = false;
                    }
                    else
                    {
                        toast.SuppressPopup = true;
                    }

                    ToastNotifier.Show(toast);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Shows the single, unlocalized berserk mode toast only when the LoopRestart value exists
        /// under the service key and the stored LCID is 2052. Any LoopRestart content counts, since
        /// only null is rejected.
        /// </summary>
        public static void ShowBerserkmodeToast(string APP_ID)
        {
            if (GamingExperience.IsApiSetImplemented() && GamingExperience.IsGamingFullScreenExperienceActive())
            {
                Cfunction.Log("IsGamingFullScreenExperienceActive = true");
                return;
            }

            // GetValue returns the null default both when the LoopRestart value is absent and when
            // the service key is missing.
            if (Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL NBFoundation Service", "LoopRestart", null) != null && Registry.GetValue(MainWindow.str__NB_registry, "LCID", "0").ToString() == "2052" && !string.IsNullOrEmpty(APP_ID))
            {
                string str_xml = Resources.BerserkModeOn;

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(str_xml);

                try
                {
                    ToastNotification toast = new ToastNotification(doc);
                    toast.ExpirationTime = DateTimeOffset.UtcNow.AddSeconds(5);
                    if (GetNotificationMode() == ToastNotificationMode.Unrestricted)
                    {
                        toast.SuppressPopup = false;
                    }
                    else
                    {
                        toast.SuppressPopup = true;
                    }

                    ToastNotifier.Show(toast);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Shows the performance mode toast after the gaming check, choosing the zh_tw, zh_ch or
        /// en_us resource by current UI culture. Everything, including resource loading, is inside
        /// one try, so any failure simply shows nothing.
        /// </summary>
        public static void ShowPerformancemodeToast(string APP_ID)
        {
            try
            {
                if (GamingExperience.IsApiSetImplemented() && GamingExperience.IsGamingFullScreenExperienceActive())
                {
                    Cfunction.Log("IsGamingFullScreenExperienceActive = true");
                    return;
                }


                XmlDocument doc = new XmlDocument();
                switch (System.Globalization.CultureInfo.CurrentUICulture.LCID.ToString())
                {
                    case "1028":
                        doc.LoadXml(Resources.PerformenceModeOn_zh_tw);
                        break;
                    case "2052":
                        doc.LoadXml(Resources.PerformenceModeOn_zh_ch);
                        break;
                    default:
                        doc.LoadXml(Resources.PerformenceModeOn_en_us);
                        break;
                }

                ToastNotification toast = new ToastNotification(doc);
                toast.ExpirationTime = DateTimeOffset.UtcNow.AddSeconds(5);
                if (GetNotificationMode() == ToastNotificationMode.Unrestricted)
                {
                    toast.SuppressPopup = false;
                }
                else
                {
                    toast.SuppressPopup = true;
                }

                ToastNotifier.Show(toast);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same flow as ShowPerformancemodeToast, using the BoostModeOn resources. No count or date
        /// is stored, so the toast shows on every call that passes the gaming check.
        /// </summary>
        public static void ShowBoostModeToast(string APP_ID)
        {
            try
            {
                if (GamingExperience.IsApiSetImplemented() && GamingExperience.IsGamingFullScreenExperienceActive())
                {
                    Cfunction.Log("IsGamingFullScreenExperienceActive = true");
                    return;
                }


                XmlDocument doc = new XmlDocument();
                switch (System.Globalization.CultureInfo.CurrentUICulture.LCID.ToString())
                {
                    case "1028":
                        doc.LoadXml(Resources.BoostModeOn_zh_tw);
                        break;
                    case "2052":
                        doc.LoadXml(Resources.BoostModeOn_zh_ch);
                        break;
                    default:
                        doc.LoadXml(Resources.BoostModeOn_en_us);
                        break;
                }

                ToastNotification toast = new ToastNotification(doc);
                toast.ExpirationTime = DateTimeOffset.UtcNow.AddSeconds(5);
                if (GetNotificationMode() == ToastNotificationMode.Unrestricted)
                {
                    toast.SuppressPopup = false;
                }
                else
                {
                    toast.SuppressPopup = true;
                }

                ToastNotifier.Show(toast);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows the PD status toast in one of three languages on every call; unlike the mode
        /// toasts, it does not check for a full-screen gaming experience.
        /// </summary>
        public static void ShowPDToast(string APP_ID)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                switch (System.Globalization.CultureInfo.CurrentUICulture.LCID.ToString())
                {
                    case "1028":
                        doc.LoadXml(Resources.PDStatus_zh_tw);
                        break;
                    case "2052":
                        doc.LoadXml(Resources.PDStatus_zh_ch);
                        break;
                    default:
                        doc.LoadXml(Resources.PDStatus_en_us);
                        break;
                }

                ToastNotification toast = new ToastNotification(doc);
                toast.ExpirationTime = DateTimeOffset.UtcNow.AddSeconds(5);
                if (GetNotificationMode() == ToastNotificationMode.Unrestricted)
                {
                    toast.SuppressPopup = false;
                }
                else
                {
                    toast.SuppressPopup = true;
                }

                ToastNotifier.Show(toast);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows the browser install suggestion when the resolved region is not excluded,
        /// ChromeGcapi reports the browser missing, and the stored count and date say a showing is
        /// due. The first showing waits six months from the seeded date, later ones one month from
        /// the previous showing, up to seven showings in all. Each showing is also reported through
        /// LogToastPopUp.
        /// </summary>
        public static void ShowGoogleChromeToast()
        {
            try
            {
                // Region codes for which the suggestion is never shown; Contains compares exactly
                // and case-sensitively against what ResolveRegion returns.
                string[] arrExclusion = { "RU", "CN", "IR", "SD", "CU", "SY", "UA", "KP" };

                string strRes = GoogleChromeRecommendRecord.GoogleRecomendRecordger.ResolveRegion();

                Cfunction.Log("[GoogleChrome] Region = " + strRes);

                if (arrExclusion.Contains(strRes))
                {
                    Cfunction.Log("[GoogleChrome] Region excluded");
                    return;
                }

                if (ChromeGcapi.CheckIfChromeInstalled())
                {
                    Cfunction.Log("[GoogleChrome] Chrome Installed");
                    return;
                }
                else
                {
                    Cfunction.Log("[GoogleChrome] Chrome not Installed");
                }

                // Registry location and value names for this toast's own date and counter, kept
                // separate from the fan dust values.
                bool bPopToast = false;
                string strRegPath = "HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center S\\Component\\Base Module\\Toast";
                string strKeyPopDate = "ToastGoogleInstallPopupDate";
                string strKeyCount = "ToastGoogleInstallPopupCount";
                int cnt = 0;



                //打完toast日期
                string strPopToastDate = Registry.GetValue(strRegPath, strKeyPopDate, "")?.ToString();
                // A missing value yields the empty default and a missing key yields null; both
                // count as no date.
                bool isPopDateExist = strPopToastDate != null && strPopToastDate != "";

                // BootTime from the shared reminder key serves as the starting date when this
                // toast has never been dated.
                string strBootTime = Registry.GetValue(REG_FanDustCheck_RV2, "BootTime", null)?.ToString();
                bool isBootTimeExist = strBootTime != null && strBootTime != "";

                // First run: the date is seeded from BootTime and the count is reset to 0, so the
                // six-month wait below runs from that boot time. Without BootTime nothing is
                // written and the date stays empty.
                if (!isPopDateExist)
                {
                    if (isBootTimeExist)
                    {
                        Cfunction.SetRegister(strRegPath, strKeyPopDate, strBootTime);
                        strPopToastDate = strBootTime;
                        Cfunction.Log($"[GoogleChrome]Set Register REG_FanDustCheck_RV2 : {strBootTime}");

                        Cfunction.SetRegister(strRegPath, strKeyCount, "0");
                        Cfunction.Log($"[GoogleChrome]Set Register str_ToastGoogleInstallPopupCount : 0");
                    }
                    else
                    {
                        Cfunction.Log("[GoogleChrome]Boot Time Not Exists");
                        bPopToast = true;
                    }
                }

                // Convert.ToInt32 accepts the stored string, the int default when the value is
                // missing, and null when the key is missing, which converts to 0.
                cnt = Convert.ToInt32(Registry.GetValue(strRegPath, strKeyCount, 0));

                // Counts 0 through 6 can still show, and each showing adds one, so at most seven
                // toasts appear. bPopToast is reassigned in both remaining branches, so the result
                // depends only on the count and the stored date. For example, with count 0 the
                // date must be more than six months old; with count 3, more than one month. An
                // empty or unparsable date gives false.
                if (cnt > 6)
                {
                    return;
                }
                else if (cnt == 0)
                {
                    bPopToast = IsOlderThanMonths(strPopToastDate, 6);
                }
                else
                {
                    bPopToast = IsOlderThanMonths(strPopToastDate, 1);
                }


                if (!bPopToast)
                {
                    Cfunction.Log("[GoogleChrome] isPopToast : F");
                    return;
                }

                // The count and date are written before the XML is loaded and shown, so a failure
                // in the remaining steps still uses up this showing.
                cnt = cnt + 1;

                Cfunction.SetRegister(strRegPath, strKeyCount, cnt.ToString());
                // In this format "/" stands for the culture's date separator, and
                // DateTime.TryParse reads the value back under the current culture.
                Cfunction.SetRegister(strRegPath, strKeyPopDate, DateTime.Now.ToString("yyyy/MM/dd"));

                XmlDocument doc = new XmlDocument();

                // Only LCID 1028 gets its own resource; every other language uses
                // GoogleChrome_en_us.
                if (System.Globalization.CultureInfo.CurrentUICulture.LCID.ToString() == "1028")
                    doc.LoadXml(Resources.GoogleChrome_zh_tw);
                else
                    doc.LoadXml(Resources.GoogleChrome_en_us);

                ToastNotification toast = new ToastNotification(doc);

                if (GetNotificationMode() == ToastNotificationMode.Unrestricted)
                {
                    toast.SuppressPopup = false;
                    Cfunction.Log("[GoogleChrome] SuppressPopup : F");
                }
                else
                {
                    toast.SuppressPopup = true;
                }

                // The click handler starts the downloader; the dismiss handler takes no action.
                toast.Activated += ToastActivated_GoolgleChrome;
                toast.Dismissed += ToastDismissed_GoolgleChrome;
                ToastNotifier.Show(toast);
                // Records the showing with the resolved region, after Show has returned.
                new GoogleChromeRecommendRecord.GoogleRecomendRecordger().LogToastPopUp(strRes);
                Cfunction.Log("[GoogleChrome] isPopToast : T");

            }
            catch (Exception ex)
            {
                Cfunction.Log($"[Error]  :{ex.Message}");
            }
        }

        /// <summary>
        /// Starts GoogleChromeDownloader.exe from the directory of the executing assembly by
        /// passing its start info to NativeNamedPipeClient.RunExecutableByService, not by calling
        /// Process.Start directly.
        /// </summary>
        private static void ToastActivated_GoolgleChrome(ToastNotification sender, object e)
        {
            var currentaPath = Assembly.GetExecutingAssembly().Location;
            var exeName = Path.GetFileName(currentaPath);
            var targetExePath = Path.Combine(Path.GetDirectoryName(currentaPath), @"GoogleChromeDownloader.exe");

            Cfunction.Log("GoogleChromeDownloader start path =" + targetExePath);

            int pid = -1;
            bool status = false;
            NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo(targetExePath), out pid, out status);
        }

        /// <summary>
        /// Attached by ShowGoogleChromeToast; closing the toast changes no stored state.
        /// </summary>
        private static void ToastDismissed_GoolgleChrome(ToastNotification sender, ToastDismissedEventArgs e)
        {
        }

        /// <summary>
        /// Shows the fan diagnostics toast on every call, without the LCID, date or registry checks
        /// of FanDustCheck_Flow and without writing any state. It differs from ShowFanDustToast by
        /// its five-second expiry.
        /// </summary>
        public static void ShowTestToast(string APP_ID)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(Resources.FanDiagnostics_zh_ch);

                ToastNotification toast = new ToastNotification(doc);
                toast.ExpirationTime = DateTimeOffset.UtcNow.AddSeconds(5);
                if (GetNotificationMode() == ToastNotificationMode.Unrestricted)
                {
                    toast.SuppressPopup = false;
                }
                else
                {
                    toast.SuppressPopup = true;
                }

                toast.Activated += ToastActivated_FanDiagnostics;
                ToastNotifier.Show(toast);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the notification mode of the default toast manager. If the mode cannot be read,
        /// the error is logged and Unrestricted is returned, so callers then let the banner pop up.
        /// </summary>
        public static ToastNotificationMode GetNotificationMode()
        {
            try
            {
                return ToastNotificationManager.GetDefault().NotificationMode;
            }
            catch (Exception ex)
            {
                Cfunction.Log("Error: " + ex.Message);
                return ToastNotificationMode.Unrestricted;
            }
        }

        /// <summary>
        /// Runs the fan dust reminder only on systems whose stored LCID is 2052. It reads the
        /// stored popup date, click flag and two shown flags, fills in missing ones, then treats
        /// System Diagnosis as installed if its Version value exists. FanDustCheckStatus sets the
        /// interval: 3 months for Recommended or RecommendedHighly, 6 for anything else. When the
        /// stored date is older than that, the date is reset to today and either ShowFanDustToast
        /// or ShowNotInstalledToast is shown.
        /// </summary>
        public static void FanDustCheck_Flow()
        {
            try
            {
                Cfunction.Log("FanDustCheck_Flow Start");
                // A missing value or key becomes an empty string through ?? and stops the flow
                // like any other LCID.
                string strLCID = Registry.GetValue(REG_FanDustCheck_RV1, "LCID", null)?.ToString() ?? string.Empty;
                if (strLCID != "2052")
                {
                    Cfunction.Log("LCID != 2052");
                    return; // Exit if LCID does not match
                }

                // strBootTime holds the stored popup date; only when that is empty is it replaced
                // by BootTime below.
                string strBootTime = Registry.GetValue(REG_FanDustCheck_Base, str_ToastFanDustPopupDate, "")?.ToString();
                bool isBootTimeExist = strBootTime != null && strBootTime != "";

                string strToastFanDustClick = Registry.GetValue(REG_FanDustCheck_Base, str_ToastFanDustClick, "")?.ToString();
                bool isToastFanDustClickExist = strToastFanDustClick != null && strToastFanDustClick != "";

                string strStr_SuggestFanDustCheckShown = Registry.GetValue(REG_FanDustCheck_Base, str_SuggestFanDustCheckShown, "")?.ToString();
                bool isStr_SuggestFanDustCheckShownExist = strStr_SuggestFanDustCheckShown != null && strStr_SuggestFanDustCheckShown != "";

                string strRemindSystemDiagnosisInstallationShown = Registry.GetValue(REG_FanDustCheck_Base, str_RemindSystemDiagnosisInstallationShown, "")?.ToString();
                bool isstrRemindSystemDiagnosisInstallationShownExist = strRemindSystemDiagnosisInstallationShown != null && strRemindSystemDiagnosisInstallationShown != "";

                // First run: the boot time becomes the starting date, so the first reminder comes
                // 3 or 6 months after it. If BootTime is also missing, b_test is null and
                // IsOlderThanMonths later returns false, so no toast shows.
                if (!isBootTimeExist)
                {
                    string b_test = Registry.GetValue(REG_FanDustCheck_RV2, "BootTime", null)?.ToString();
                    Cfunction.SetRegister(REG_FanDustCheck_Base, str_ToastFanDustPopupDate, b_test);
                    strBootTime = b_test;
                    Cfunction.Log("Set Register REG_FanDustCheck_RV2 : " + b_test);
                }

                Cfunction.Log("[FanDustCheck] rv4Value = " + strBootTime);
                //not exist value overwrite new
                if (!isToastFanDustClickExist)
                {
                    // These defaults only fill values that are absent or empty; existing flags are
                    // never overwritten here.
                    Cfunction.SetRegister(REG_FanDustCheck_Base, str_ToastFanDustClick, "0");
                }
                if (!isStr_SuggestFanDustCheckShownExist)
                {
                    Cfunction.SetRegister(REG_FanDustCheck_Base, str_SuggestFanDustCheckShown, "1");
                }
                if (!isstrRemindSystemDiagnosisInstallationShownExist)
                {
                    Cfunction.SetRegister(REG_FanDustCheck_Base, str_RemindSystemDiagnosisInstallationShown, "0");
                }

                // Any Version value under the System Diagnosis key counts as installed, whatever
                // its content.
                bool systemDiagnosisInstalled = Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + REG_FanDustCheck_RV3, "Version", null) != null;
                Cfunction.Log($"[FanDustCheck] systemDiagnosisInstalled = {systemDiagnosisInstalled}");

                string fanDustCheckStatus = Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + REG_FanDustCheck_RV3, str_FanDustCheckStatus, null)?.ToString();
                Cfunction.Log("[FanDustCheck] FanDustCheckStatus = " + fanDustCheckStatus);
                if (systemDiagnosisInstalled)
                {
                    bool isPopToast = false;
                    // A missing status is null and falls to default, using the six-month interval.
                    // Example: status Recommended with a stored date four months back gives true,
                    // while Healthy with the same date gives false.
                    switch (fanDustCheckStatus)
                    {
                        case "Recommended":
                        case "RecommendedHighly":
                            isPopToast = IsOlderThanMonths(strBootTime, 3);
                            break;
                        case "Healthy":
                        default:
                            isPopToast = IsOlderThanMonths(strBootTime, 6);
                            break;
                    }

                    Cfunction.Log($"[FanDustCheck] isPopToast {isPopToast}");
                    // Writing today's date restarts the interval, so the next toast waits another
                    // full 3 or 6 months, and ToastFanDustClick goes back to 0 until the new toast
                    // is clicked.
                    if (isPopToast)
                    {
                        Cfunction.SetRegister(REG_FanDustCheck_Base, str_RemindSystemDiagnosisInstallationShown, "1");
                        Cfunction.SetRegister(REG_FanDustCheck_Base, str_ToastFanDustPopupDate, DateTime.Now.ToString("yyyy/MM/dd"));
                        Cfunction.SetRegister(REG_FanDustCheck_Base, str_ToastFanDustClick, "0");

                        ShowFanDustToast();
                    }
                }
                else
                {
                    // Same interval rule as the installed branch; only the flags written and the
                    // toast shown differ, and this toast's click opens the utility page instead of
                    // the diagnosis page.
                    Cfunction.Log("System Diagnosis didnt instell");
                    bool isPopToast = false;

                    switch (fanDustCheckStatus)
                    {
                        case "Recommended":
                        case "RecommendedHighly":
                            isPopToast = IsOlderThanMonths(strBootTime, 3);
                            break;
                        case "Healthy":
                        default:
                            isPopToast = IsOlderThanMonths(strBootTime, 6);
                            break;
                    }

                    Cfunction.Log($"[FanDustCheck] isPopToast {isPopToast}");
                    if (isPopToast)
                    {
                        Cfunction.SetRegister(REG_FanDustCheck_Base, str_RemindSystemDiagnosisInstallationShown, "0");
                        Cfunction.SetRegister(REG_FanDustCheck_Base, str_SuggestFanDustCheckShown, "1");
                        Cfunction.SetRegister(REG_FanDustCheck_Base, str_ToastFanDustPopupDate, DateTime.Now.ToString("yyyy/MM/dd"));
                        Cfunction.SetRegister(REG_FanDustCheck_Base, str_ToastFanDustClick, "0");

                        ShowNotInstalledToast();
                    }
                }
            }
            catch (Exception ex)
            {
                Cfunction.Log("[Error] FanDustCheck_Flow: " + ex.Message);
            }
        }
        /// <summary>
        /// Opens a subkey of HKEY_LOCAL_MACHINE by relative path and returns true if it holds at
        /// least one value or subkey; a missing key gives false. The using block disposes the
        /// opened key.
        /// </summary>
        public static bool RegistryHasContent(string path)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path))
            {
                if (key == null) return false;
                return key.GetValueNames().Length > 0 || key.GetSubKeyNames().Length > 0;
            }
        }

        /// <summary>
        /// Shows the fan diagnostics toast with no expiration time and with the click handler that
        /// opens system diagnosis; any failure is swallowed after the start line is logged.
        /// </summary>
        public static void ShowFanDustToast()
        {
            try
            {
                Cfunction.Log("[FanDustCheck] ShowFanDustToast Start");
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(Resources.FanDiagnostics_zh_ch);

                ToastNotification toast = new ToastNotification(doc);

                // Set suppress popup based on notification mode
                toast.SuppressPopup = GetNotificationMode() == ToastNotificationMode.Unrestricted ? false : true;

                // Register the Activated event handler
                toast.Activated += ToastActivated_FanDiagnostics;

                // Show the toast  
                ToastNotifier.Show(toast);
                Cfunction.Log("[FanDustCheck] ShowFanDustToast End");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows the NotInstalledNote toast, whose click runs ToastActivated_FeatureSet; like
        /// ShowFanDustToast, it sets no expiry and swallows failures.
        /// </summary>
        public static void ShowNotInstalledToast()
        {
            try
            {
                Cfunction.Log("[FanDustCheck] ShowNotInstalledToast Start");
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(Resources.NotInstalledNote);

                ToastNotification toast = new ToastNotification(doc);

                // Configure suppression based on notification mode  
                toast.SuppressPopup = GetNotificationMode() == ToastNotificationMode.Unrestricted ? false : true;

                // Register the Activated event handler
                toast.Activated += ToastActivated_FeatureSet;

                // Show the toast  
                ToastNotifier.Show(toast);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true only when dateStr parses under the current culture and the current time is
        /// strictly later than that date plus the given months; null, empty or unparsable input
        /// gives false. Example: with months 3, a date parsed as midnight on the 10th of a month
        /// becomes due just after midnight on the 10th three months later.
        /// </summary>
        private static bool IsOlderThanMonths(string dateStr, int months)
        {
            DateTime eventDate;
            return DateTime.TryParse(dateStr, out eventDate) && DateTime.Now > eventDate.AddMonths(months);
        }

    }


}
