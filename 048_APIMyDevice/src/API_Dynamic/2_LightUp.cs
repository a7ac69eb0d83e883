/*
 * Collects the serial numbers of the machine's notebook, mainboard, system board and graphics
 * parts through Define_Dll and stores them in DataCenter for shared use. It then checks each
 * serial with a remote registration service, unless a local config file already lists it.
 * C_Userbuy.Init must run before LightUp, because LightUp reads the serial fields that Init fills;
 * Init also creates the config file and widens its file-system permissions. CWebClient sends one
 * asynchronous request per serial: first a check POST, then a registration GET when the server
 * answers anything but "y". A "y" answer instead appends the serial to the comma-separated SN
 * value in the config file through the shared DataCenter.sb builder.
 */
using CS_CommonAPI;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using Microsoft.Win32;
namespace API_My_Device
{
    /// <summary>
    /// Each serial field stays "" when its platform branch is not taken, and LightUp treats "" as
    /// "nothing to check".
    /// </summary>
    public class C_Userbuy
    {

        /// <summary>
        /// Shared by all instances and created lazily by LightUp; once Dispose clears it, the next
        /// LightUp opens the config file again.
        /// </summary>
        internal static C_IniFile iniFile = null;
        internal static C_WebObject webObject = null;

        string sNB_SerialNumber = "";
        string sMB_SerialNumber = "";
        string sSPB_SerialNumber = "";
        string sVGA_SerialNumber = "";
        string sProductName = "";

        public void Init()
        {

            // Platform type decides which serial field is filled: NB fills sNB_SerialNumber, AIO
            // and SPB_MB fill sSPB_SerialNumber, and any other type fills sMB_SerialNumber. A
            // throwing read is swallowed, so the field keeps "" or whatever the callee had already
            // assigned.
            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.NB)
            {
                try
                {
                    Define_Dll.Get_SPB_Info_Step1(out sProductName, out sNB_SerialNumber);
                }
                catch
                {

                }
            }
            else if ((DataCenter.PlatformInfo.PlatformType == Enum_Platform.AIO) || (DataCenter.PlatformInfo.PlatformType == Enum_Platform.SPB_MB))
            {
                try
                {
                    Define_Dll.Get_SPB_Info_Step1(out sProductName, out sSPB_SerialNumber);
                }
                catch { }
            }
            else
            {
                try
                {
                    Define_Dll.Get_MB_Info_Step1(out sProductName, out sMB_SerialNumber);
                }
                catch (Exception)
                {
                }

            }
            // Only the mainboard serial is published, so on NB, AIO and SPB_MB platforms
            // DataCenter.sMB_SerialNumber is set to "".
            DataCenter.sProductName = sProductName;
            DataCenter.sMB_SerialNumber = sMB_SerialNumber;

            // The graphics serial is read only on non-notebook platforms; on NB, sVGA_SerialNumber
            // stays "" and LightUp skips the graphics check.
            if (DataCenter.PlatformInfo.PlatformType != Enum_Platform.NB)
            {
                var VGA_SN = Define_Dll.Get_VGA_SerialNumber();

                try
                {
                    // The IsVGA registry flag is 1 when a graphics serial was found, and 0 for
                    // null, empty or "UNKNOWN". A registry failure is ignored and does not stop
                    // the serial from being stored below.
                    if (!string.IsNullOrEmpty(VGA_SN) && VGA_SN != "UNKNOWN")
                    {
                        CS_CommonAPI.C_Registry.SetKeyValue("\\Component\\My Device", "IsVGA", 1, RegistryValueKind.DWord);
                    }
                    else
                    {
                        CS_CommonAPI.C_Registry.SetKeyValue("\\Component\\My Device", "IsVGA", 0, RegistryValueKind.DWord);
                    }
                }
                catch
                {

                }

                // May hold several serials separated by commas; LightUp splits it on ',' and
                // checks each one.
                sVGA_SerialNumber = VGA_SN;
                DataCenter.VGA_SN = VGA_SN;
            }

            //Check Check file
            if (!Directory.Exists(DataCenter.ProgramPath + "\\PELRAVEL\\Register\\"))
            {
                // The folder is created first so the StreamWriter below has somewhere to write the
                // file.
                Directory.CreateDirectory(DataCenter.ProgramPath + "\\PELRAVEL\\Register\\");
            }

            if (!File.Exists(DataCenter.ProgramPath + "\\PELRAVEL\\Register\\LightUp.cfg"))
            {
                // The file is seeded only when missing, so an existing file with recorded serials
                // is never overwritten.
                using (StreamWriter sw = new StreamWriter(DataCenter.ProgramPath + "\\PELRAVEL\\Register\\LightUp.cfg", true))// path為txt檔路徑
                {
                    sw.WriteLine("[LightUp]");
                    sw.WriteLine("SN=");
                }
            }


            // Permission changes are best effort: any exception is swallowed and Init carries on.
            try
            {
                SetDirEveryoneAccess(DataCenter.ProgramPath + "\\PELRAVEL\\Register\\");
                SetAccessRights(DataCenter.ProgramPath + "\\PELRAVEL\\Register\\LightUp.cfg");

            }
            catch
            {

            }
            try
            {

                // Applies the same permission widening to a fixed ProgramData folder and database
                // file. File.GetAccessControl throws if the file is missing, and this catch
                // absorbs that.
                SetDirEveryoneAccess(@"C:\ProgramData\PELRAVEL\PELRAVEL Center\MyDevice\");
                SetAccessRights(@"C:\ProgramData\PELRAVEL\PELRAVEL Center\MyDevice\DC2_My_Device_ProgramData.db");

            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Clears only the two static references. The serial fields stay set, so LightUp can still
        /// run afterwards and will create iniFile again.
        /// </summary>
        public void Dispose()
        {

            iniFile = null;
            webObject = null;
        }

        public void LightUp()
        {
            try
            {
                // Permissions are re-applied on each call, before the config file is read.
                SetDirEveryoneAccess(DataCenter.ProgramPath + "\\PELRAVEL\\Register\\");
                SetAccessRights(DataCenter.ProgramPath + "\\PELRAVEL\\Register\\LightUp.cfg");
            }
            catch
            {
            }

            if (iniFile == null)
            {
                iniFile = new C_IniFile(DataCenter.ProgramPath + "\\PELRAVEL\\Register\\LightUp.cfg");
            }

            // sIniSN holds the serials already confirmed, joined by commas. Membership is tested
            // with Contains, a substring match, so "123" counts as present when "A1234" is listed.
            string sIniSN = iniFile.IniReadValue("API_Check", "SN");

            //NB
            var NB_Str = sNB_SerialNumber;
            // Each non-empty serial other than "UNKNOWN" that is not yet in the file gets its own
            // CWebClient and an async check. The type string ("nb", "mb", "aio", "vga") becomes
            // part of the request URL path. These calls return at once, so LightUp finishes before
            // any server response arrives.
            if (NB_Str != null)
            {
                if (!String.IsNullOrEmpty(NB_Str) && !NB_Str.Equals("UNKNOWN"))
                {
                    if (!sIniSN.Contains(NB_Str))
                    {
                        ixleRex.C_Log.Print("API Check txt haven't NB");
                        CWebClient Web_Post = new CWebClient();
                        Web_Post.CheckServerHasRecord(NB_Str, "", "nb");
                    }
                    else
                    {
                        ixleRex.C_Log.Print("API Check txt have NB");
                    }
                }
            }

            //MB
            var MB_Str = sMB_SerialNumber;
            if (!String.IsNullOrEmpty(MB_Str) && !MB_Str.Equals("UNKNOWN"))
            {
                if (!sIniSN.Contains(MB_Str))
                {
                    ixleRex.C_Log.Print("API Check txt haven't MB");
                    CWebClient Web_Post = new CWebClient();
                    Web_Post.CheckServerHasRecord(MB_Str, "", "mb");
                }
                else
                {
                    ixleRex.C_Log.Print("API Check txt have MB");
                }
            }

            //SPB
            var SPB_Str = sSPB_SerialNumber;
            if (SPB_Str != null)
            {
                if (!String.IsNullOrEmpty(SPB_Str) && !SPB_Str.Equals("UNKNOWN"))
                {
                    if (!sIniSN.Contains(SPB_Str))
                    {
                        ixleRex.C_Log.Print("API Check txt haven't SPB");
                        CWebClient Web_Post = new CWebClient();
                        // System board serials are checked under the "aio" type, which
                        // CheckServerHasRecord later treats like "nb" when choosing a date.
                        Web_Post.CheckServerHasRecord(SPB_Str, "", "aio");
                    }
                    else
                    {
                        ixleRex.C_Log.Print("API Check txt have SPB");
                    }
                }
            }

            var VGA_Str = sVGA_SerialNumber;
            if (!String.IsNullOrEmpty(VGA_Str) && !VGA_Str.Equals("UNKNOWN"))
            {
                // Example: "G1,G2" gives two checks, and each item is tested separately against
                // the stored list.
                string[] VGA_SN_List = VGA_Str.Split(',');
                foreach (var item in VGA_SN_List)
                {
                    if (!sIniSN.Contains(item))
                    {
                        ixleRex.C_Log.Print("API Check txt haven't VGA");
                        CWebClient Web_Post = new CWebClient();
                        Web_Post.CheckServerHasRecord(item, "", "vga");
                    }
                    else
                    {
                        ixleRex.C_Log.Print("API Check txt have VGA");
                    }
                }
            }
        }
        /// <summary>
        /// Adds an Allow rule that gives the Everyone SID Modify rights, inherited by subfolders
        /// and files. With NoPropagateInherit, that inheritance reaches only immediate children.
        /// Returns true even when the folder does not exist and nothing changed; returns false only
        /// when an exception is caught, and callers ignore the result.
        /// </summary>
        private static bool SetDirEveryoneAccess(string dirName)
        {
            try
            {
                if (Directory.Exists(dirName))
                {
                    DirectoryInfo dInfo = new DirectoryInfo(dirName);
                    DirectorySecurity dSecurity = dInfo.GetAccessControl();
                    dSecurity.AddAccessRule(new FileSystemAccessRule(new
                    SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.Modify,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                    PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
                    dInfo.SetAccessControl(dSecurity);
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// Reads both explicit and inherited rules, resolved to account names. At the first rule
        /// that is not exactly FullControl, it adds a Modify Allow rule for the built-in Users
        /// group and stops. If every rule is FullControl, or there are none, the file is left
        /// unchanged. Exceptions propagate to the caller.
        /// </summary>
        public static void SetAccessRights(string fileName)
        {
            FileSecurity fs = File.GetAccessControl(fileName);

            //获取对象的访问规则集合
            AuthorizationRuleCollection arc = fs.GetAccessRules(true, true, typeof(System.Security.Principal.NTAccount));
            foreach (FileSystemAccessRule rule in arc)
            {
                //判断权限级别
                if (rule.FileSystemRights != System.Security.AccessControl.FileSystemRights.FullControl)
                {
                    // Reads the ACL again instead of editing fs, then writes it back with the
                    // added rule.
                    var line = File.GetAccessControl(fileName);
                    FileSystemAccessRule rule2 = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.Modify, AccessControlType.Allow);
                    line.AddAccessRule(rule2);
                    File.SetAccessControl(fileName, line);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// One instance serves one serial. SerialNumber and type are kept between calls so the
    /// completion handlers can resend the same request, and three counters limit those resends.
    /// </summary>
    public class CWebClient
    {
        /// <summary>
        /// Base key for GetKeyValue, so lookups read HKEY_LOCAL_MACHINE.
        /// </summary>
        static RegistryKey Registry_Base = Registry.LocalMachine;
        internal static C_IniFile iniFile = null;
        WebClient client_Post = null;
        public string type;
        public string SerialNumber = "";
        /// <summary>
        /// An empty BootTime selects the check step: a form POST whose field b holds the base64url
        /// serial, answered in Client_UploadValuesCompleted. Any other BootTime selects the
        /// registration step: a GET carrying the type, serial and a date, answered in
        /// Client_Post_DownloadStringCompleted. Each call creates a new WebClient and overwrites
        /// client_Post. Exceptions thrown while starting the request are swallowed.
        /// </summary>
        public void CheckServerHasRecord(string barCode, string BootTime, string sType)
        {


            client_Post = new WebClient();

            // Uses the system proxy with the current user's default credentials, so requests can
            // pass through an authenticating proxy.
            IWebProxy proxy = WebRequest.GetSystemWebProxy();
            proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
            client_Post.Proxy = proxy;
            client_Post.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
            client_Post.Encoding = System.Text.Encoding.UTF8;
            client_Post.UploadValuesCompleted += Client_UploadValuesCompleted;
            client_Post.DownloadStringCompleted += Client_Post_DownloadStringCompleted;

            SerialNumber = barCode;
            type = sType;
            try
            {
                if (BootTime == "")
                {
                    ixleRex.C_Log.Print("API Check Start");
                    NameValueCollection nameValueCollection = new NameValueCollection();
                    nameValueCollection.Add("b", EncodeBase64Url(barCode));

                    string temp_Url = string.Format("https://register.example/ap_register/{0}_check/", sType);
                    client_Post.UploadValuesAsync(new Uri(temp_Url), nameValueCollection);
                }
                else
                {
                    ixleRex.C_Log.Print("Userbuy Send Start");
                    // For nb and aio, the date comes from a registry value under HKLM when that
                    // value is present and non-empty. Every other type, or a missing value, uses
                    // today's date. The incoming BootTime is only a non-empty marker and is always
                    // replaced here.
                    if (sType == "nb" || sType == "aio")
                    {
                        BootTime = "";
                        try
                        {
                            BootTime = GetKeyValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\One Dragon Center\\NB", "BootTime");
                        }
                        catch
                        {

                        }
                        if (BootTime == "")
                            try
                            {
                                ixleRex.C_Log.Print("Now Time:" + DateTime.Now.ToShortDateString());
                                // The invariant culture keeps '/' as the separator; in a custom
                                // format, '/' is otherwise replaced by the current locale's date
                                // separator.
                                BootTime = System.DateTime.Now.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);
                            }
                            catch (Exception DateEx)
                            {
                                ixleRex.C_Log.Print("DateEx:" + DateEx.ToString());
                            }
                    }
                    else
                    {
                        ixleRex.C_Log.Print("Time Now:" + DateTime.Now.ToString());
                        BootTime = System.DateTime.Now.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);
                    }

                    // The registry date is sent as stored, only cut at any NUL character by
                    // GetKeyValue.
                    string temp_SendUrl = string.Format("https://register.example/ap_register/{0}/{1}?b={2}&s=Liveupdate", sType, barCode, BootTime);

                    client_Post.DownloadStringAsync(new Uri(temp_SendUrl));
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Base64url without padding: "ab?" encodes to "YWI/" and becomes "YWI_", and "a" encodes
        /// to "YQ==" and becomes "YQ".
        /// </summary>
        public static string EncodeBase64Url(string input)
        {
            var signInBytes = Encoding.UTF8.GetBytes(input);
            string output = Convert.ToBase64String(signInBytes);

            // URL encode 
            output = output.Split('=')[0]; // Remove any trailing '='s
            output = output.Replace('+', '-'); // 62nd char of encoding
            output = output.Replace('/', '_'); // 63rd char of encoding
            return output;
        }

        private void Client_UploadValuesCompleted(object sender, UploadValuesCompletedEventArgs e)
        {

            // Disposed before e is read; every retry creates its own WebClient, so the disposed
            // one is not reused.
            client_Post.Dispose();
            try
            {
                if (e.Error != null)
                {
                    ixleRex.C_Log.Print("API Check Error");
                    // On error, the check is resent up to three times, counted in Upload_count,
                    // which this instance never resets. After the third failure, the serial stays
                    // unrecorded until the next LightUp.
                    if (Upload_count < 3)
                    {
                        Upload_count++;
                        ixleRex.C_Log.Print("Upload String Try" + Upload_count.ToString());
                        CheckServerHasRecord(SerialNumber, "", type);
                    }
                    else
                    {
                        ixleRex.C_Log.Print("API Check Error out3");
                        return;
                    }
                }
                else
                {
                    if (e.Result != null)
                    {
                        //已有此記錄
                        if (Encoding.UTF8.GetString(e.Result).ToLower() == "y")
                        {
                            if (iniFile == null)
                            {
                                iniFile = new C_IniFile(DataCenter.ProgramPath + "\\PELRAVEL\\Register\\LightUp.cfg");
                            }

                            string sIniSN = iniFile.IniReadValue("API_Check", "SN");

                            // DataCenter.sb is shared by every CWebClient and seeded from the file
                            // only once, so each later "y" appends to the same list. Example: a
                            // file holding "A", followed by confirmations of B and C, is written
                            // as "A,B,C". An empty file value yields "B" with no leading comma,
                            // because the length check finds nothing to separate.
                            if (DataCenter.sb == null)
                            {
                                DataCenter.sb = new StringBuilder();
                                DataCenter.sb.Append(sIniSN);
                            }

                            if (DataCenter.sb.Length != 0)
                            {
                                DataCenter.sb.Append(",");
                            }
                            DataCenter.sb.Append(SerialNumber);

                            if (!sIniSN.Equals(DataCenter.sb.ToString()))
                            {
                                iniFile.IniWriteValue("API_Check", "SN", DataCenter.sb.ToString());
                            }
                            ixleRex.C_Log.Print("API Check y Type:" + type);
                        }
                        else
                        {
                            ixleRex.C_Log.Print("API Check n Type:" + type);
                            CheckServerHasRecord(SerialNumber, "1", type);
                        }
                    }
                }
            }
            catch (Exception uy)
            {
                ixleRex.C_Log.Print("Upload Exception:" + uy.ToString());
            }
        }
        /// <summary>
        /// Handles the registration GET. After a successful response, it starts a new check POST
        /// for the same serial, at most three times per instance via Check_count; a "y" from that
        /// check records the serial.
        /// </summary>
        void Client_Post_DownloadStringCompleted(object sender, System.Net.DownloadStringCompletedEventArgs e)
        {
            client_Post.Dispose();

            try
            {
                if ((e.Cancelled == false) && (e.Error == null))
                {
                    ixleRex.C_Log.Print("Download String Success");

                    if (Check_count < 3)
                    {
                        Check_count++;
                        ixleRex.C_Log.Print("Download String Try" + Check_count.ToString());
                        CheckServerHasRecord(SerialNumber, "", type);
                    }
                }
                else
                {
                    ixleRex.C_Log.Print("Download String Fail");

                    // On failure or cancellation, it waits one second on the completion thread and
                    // resends the registration GET, up to three times. Connect_count is reset to 0
                    // after giving up, so a later failure gets three tries again.
                    if (Connect_count < 3)
                    {
                        ixleRex.C_Log.Print("Download String Fail Retry:" + Connect_count.ToString());

                        System.Threading.Thread.Sleep(1000);

                        Connect_count++;
                        CheckServerHasRecord(SerialNumber, "1", type);
                    }
                    else
                    {
                        ixleRex.C_Log.Print("Download String Fail End");
                        Connect_count = 0;
                        return;
                    }
                }
            }
            catch (Exception RRR)
            {
                ixleRex.C_Log.Print("Download Exception:" + RRR.ToString());
            }
        }

        int Connect_count = 0;
        int Check_count = 0;
        int Upload_count = 0;

        /// <summary>
        /// Returns "" when the key is missing, the value is missing, or the value is not REG_SZ. A
        /// string value is cut at its first NUL character, so "abc" followed by NUL and "xyz"
        /// returns "abc".
        /// </summary>
        public static string GetKeyValue(string KeyPath, string KeyName)
        {
            using (RegistryKey rk = Registry_Base.OpenSubKey(KeyPath))
            {
                if (rk != null)
                {
                    object objValue = rk.GetValue(KeyName);
                    if ((objValue != null) && rk.GetValueKind(KeyName).Equals(RegistryValueKind.String))
                    {
                        if (objValue.ToString().IndexOf('\0') > -1)
                            return objValue.ToString().Remove(objValue.ToString().IndexOf('\0'));
                        else
                            return objValue.ToString();
                    }
                }
            }
            return "";
        }





    }
}
