/*
 * Holds the process-wide state and helpers behind sign-in and product registration. The current
 * account lives in _st_Account, and fixed per-user paths mark login, the saved account and the
 * never-show choice. Saved credentials are written by Save_Login_Data as one DESEncrypt string and
 * read back by Read_Login_Data and Read_Login_Email, so DKey and Div must be set before either
 * runs. Hardware probes (Get_MB_Registration, Get_NB_Registration, Get_SPB_Registration,
 * Get_All_VGA, Get_Router) find local devices and pass most of them through DB_compare, which
 * reconciles them with stored rows and appends results to DataCenter.str_Product. The
 * Product_Registration_PoseData pair builds registration requests and rebuilds
 * DataCenter.Register_ForAI as a side effect, while other methods push byte commands through
 * C_Client.SendData or DataCenter.Transfer_ToUI.
 */
using CS_CommonAPI;
using ixleRex;
using C_Log = ixleRex.C_Log;
using C_NB_Features = PELRAVEL.CentralServer.C_NB_Features;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Cache;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using UC_Dynamic;
using Windows.System.UserProfile;
using static UC_Dynamic.Struct;
using static UC_Dynamic.DataCenter;

namespace UC_Dynamic
{
    /// <summary>
    /// Every field and method is static, so the class works as one shared store: whatever a window,
    /// a worker thread or a probe writes into _st_Account or the lists is seen by all later
    /// callers. None of these methods takes a lock.
    /// </summary>
    internal class Class_Login
    {
        /// <summary>
        /// Account details for the signed-in user, kept in the static _st_Account. Because it is a
        /// struct held in a static field, code updates it member by member in place rather than
        /// through a copy.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct st_Account
        {
            public string csEmail;
            /// <summary>
            /// Plain password, present only while the user has just typed it. When it is null,
            /// Product_Registration_PoseData and Save_Login_Data use csMD5Password instead.
            /// ClearAccount sets it to null but Clear sets it to "", which is not null, so after
            /// Clear those methods hash an empty password.
            /// </summary>
            public string csPassword;
            public string csConfirmPassword;
            /// <summary>
            /// Hex MD5 of the password as produced by Class_MD5.getMd5Hash. Read_Login_Data fills
            /// it from the second line of the saved account file for "default" logins.
            /// </summary>
            public string csMD5Password;
            public string csUserName;
            public string csFirstName;
            public string csLastName;
            public string csCountry;
            public string csTelephone;
            public string csState;
            public string csStateCode;
            public string csCity;
            public string csZipcode;
            public string csAddress;
            public string csLanguageCodes;
            public bool isMember;
            public bool csReward;
            public bool bEdm;
            /// <summary>
            /// The code compares this against "default" for email-and-password accounts and
            /// "facebook" for the case where facebookList is also saved. Any other value makes
            /// Product_Registration_PoseData send source and source_id instead of a password hash.
            /// </summary>
            public string csLoginPlatform; //default, fb, google
            public string csId;
            /// <summary>
            /// Filled from UserData.facebook and serialized to JSON as a fourth line of the saved
            /// account file when the source is "facebook".
            /// </summary>
            public List<Class_User.FacebookInfo> facebookList;
            /// <summary>
            /// Resets every string to "" and every flag to false, but leaves facebookList as it
            /// was. ClearAccount differs: it writes null to the strings and also leaves isMember
            /// and bEdm untouched.
            /// </summary>
            public void Clear()
            {
                csEmail = "";
                csPassword = "";
                csConfirmPassword = "";
                csMD5Password = "";
                csUserName = "";
                csFirstName = "";
                csLastName = "";
                csCountry = "";
                csTelephone = "";
                csState = "";
                csStateCode = "";
                csCity = "";
                csZipcode = "";
                csAddress = "";
                csLanguageCodes = "";
                isMember = false;
                csReward = false;
                bEdm = false;
                csLoginPlatform = "";
                csId = "";
            }

        }

        /// <summary>
        /// WebClient whose Timeout (milliseconds) is applied to both the connection and the
        /// read/write stage of each request it makes.
        /// </summary>
        private class WebClient : System.Net.WebClient
        {
            public int Timeout { get; set; }

            /// <summary>
            /// The cast to HttpWebRequest means this client only works with http or https URIs;
            /// other schemes would throw here.
            /// </summary>
            protected override WebRequest GetWebRequest(Uri uri)
            {
                var oWebRequest = base.GetWebRequest(uri);
                oWebRequest.Timeout = Timeout;
                ((HttpWebRequest)oWebRequest).ReadWriteTimeout = Timeout;
                return oWebRequest;
            }
        }

        /// <summary>
        /// A state or province entry with display name and code, stored in vec_State_UnitedStates
        /// and vec_State_Canada.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct st_State
        {
            public string csName;
            public string csCode;
        }

        /// <summary>
        /// Process-wide feature flags; SupportMB, SupportVGA and SupportLANManager start false and
        /// are set elsewhere.
        /// </summary>
        static internal bool Running = true;
        static internal bool SupportMB = false;
        static internal bool SupportVGA = false;
        static internal bool SupportLANManager = false;


        /// <summary>
        /// The date is fixed into the file name when the class is first initialized (format
        /// month-day-year), so a process that runs past midnight keeps writing to the earlier day's
        /// log.
        /// </summary>
        static internal string logPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MyDeviceLog//Log-" + DateTime.Today.ToString("MM-dd-yyyy") + ".txt");//multi path
        /// <summary>
        /// Built by plain string concatenation with PlatformInfo.Path_ProgramData, so that value
        /// has to end with a path separator for the result to land inside the intended folder.
        /// </summary>
        static internal string dbPath_ProgramData = Path.Combine(PlatformInfo.Path_ProgramData + @"PELRAVEL Center\MyDevice", @"DC2_My_Device_ProgramData.db");//multi path
        static internal string tree_ProgramData = PlatformInfo.Path_ProgramData + @"PELRAVEL Center\MyDevice\";
        static internal string dbPath_New = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"DC2_My_Device_new.db");//multi path
        static internal string dbPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"DC2_My_Device.db");//multi path
        /// <summary>
        /// Encrypted saved login (email, MD5 or id, source, and optionally the JSON list). Written
        /// by Save_Login_Data, read by Read_Login_Data and Read_Login_Email.
        /// </summary>
        static internal string accountPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"DC2_Account.dat");//multi path
        static internal string countryPath = PlatformInfo.Path_ProgramData + @"PELRAVEL Center\MyDevice" + @"\";//multi path
        /// <summary>
        /// Its mere existence is the logged-in marker tested by Check_Login_Status; its first line
        /// is the date read by Read_Last_Login_Date.
        /// </summary>
        static internal string loginPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DC2_Login.dat");//multi path
        /// <summary>
        /// Existence of this file is the "never show again" choice; Check_Never_Show_Status only
        /// tests for it.
        /// </summary>
        static internal string nevershowPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "nevershow.txt");//multi path
        static internal string accountPath_New = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DC2_Account_New.dat");//multi path
        static public List<string> vec_Store = new List<string>();
        static public List<string> vec_Country = new List<string>();
        static public List<st_State> vec_State_UnitedStates = new List<st_State>();
        static public List<st_State> vec_State_Canada = new List<st_State>();
        /// <summary>
        /// The single shared account record used by all request builders and save/read methods in
        /// this class.
        /// </summary>
        static public st_Account _st_Account = new st_Account();
        static internal string inter_URL = "";
        static internal string commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        static public string sWebUser = "";
        static public string sWebPassword = "";
        /// <summary>
        /// Win32 WM_SYSCOMMAND message id and the SC_KEYMENU command value carried in its wParam.
        /// </summary>
        internal const int SC_KEYMENU = 0xF100;
        internal const int WM_SYSCOMMAND = 0x0112;

        static public DataCenter.REGISTER_PRODUCT_TYPE _ProductType;
        public static bool Login_Status = false;

        static internal bool Popup_flag = false;

        static internal W_Warning _W_Warning = null;
        static internal UC_Container _Container = null;
        static internal UC_CreateAccount _CreateAccount = null;
        static internal UC_AddressDetail _AddressDetail = null;
        static internal W_Oauth2 _W_FaceBook = null;
        static internal W_Oauth _W_Google = null;
        static internal Class_Google _cs_Google = null;
        static internal UC_EdmAccount _EdmAccount = null;
        /// <summary>
        /// Stack of pop-up user controls, so the most recently shown one is the first to close.
        /// </summary>
        static internal Stack<UserControl> _PopWindow_Stack = null;
        static internal Class_UserBuy _User_Buy = null;
        private static readonly Object _syncObject = new object();
        public static string Source_Platform = "";


        static internal W_SC_PopContent _W_PopContent = null;
        public static string PID1 = null;
        public static string PID2 = null;

        public static bool RefreshData = false;
        public static bool Test = false;

        /// <summary>
        /// Same value as System.Threading.Timeout.Infinite, for use where a wait should never time
        /// out.
        /// </summary>
        public const int Infinite = -1;

        public static bool bDownload = false;
        /// <summary>
        /// Reset to 0 by Check_Internet_Conn on both success and failure.
        /// </summary>
        public static int iWait = 0;
        public static string browserName = null;

        public static Type oType = null;



        public static bool bLogin = false;
        public static bool bLoginflog = true;

        static internal string DriverPath = @"C:\Windows\System32\";

        /// <summary>
        /// Key and IV prefixes for DESEncrypt and DESDecrypt. They must be loaded before any
        /// saved-account file is read or written, or decryption returns "" and reads fail.
        /// </summary>
        public static string DKey = "";
        public static string Div = "";
        public static string CountryReturn = "";
        public static bool CheckProductAdd = false;
        public static bool bWeb = false;
        public static bool IsRegistryPage = true;
        public static bool isChk_JWT = true;
        public static bool isChk_USER = true;
        public static cls_token token = new cls_token();
        public static BriteRix.PelravelMemberCenterApi.pelravel_member_country list_country = new BriteRix.PelravelMemberCenterApi.pelravel_member_country();
        public static bool cmd_Login = false;
        public static bool cmd_JoinNow = false;
        public static bool cmd_ProductPage = false;
        public static bool IsContainPage = false;
        public static string PrePage_ForDCv2 = "";
        public static bool bIsCallSSDP = false;
        public static string SystemCountry = "";
        public static string Encyp = "MSIMFswDQYJKoZIhvcNAQEBBQADSgAwRwJAfeQ9mVCT548WSCVfwsMTcD+G4/s+ARR96otM8DGvxRfKpnxlIXTR0+8UNCRQDlOEXOmTTi11GkujTEewpI0/0QIDAQAB";

        /// <summary>
        /// wininet call that reports whether the machine has a connection; flags come back through
        /// lpdwFlags and dwReserved must be 0.
        /// </summary>
        [DllImport("wininet")]
        public extern static Boolean InternetGetConnectedState(ref UInt32 lpdwFlags, UInt32 dwReserved);

        /// <summary>
        /// sensapi call that reports whether any network is up; the private wrapper below supplies
        /// the flags argument.
        /// </summary>
        [DllImport("sensapi.dll")]
        private extern static bool IsNetworkAlive(ref int flags);

        /// <summary>
        /// All registry reads through GetKeyValue and GetUUIDValue start from HKEY_LOCAL_MACHINE.
        /// </summary>
        private static Microsoft.Win32.RegistryKey Registry_Base = Microsoft.Win32.Registry.LocalMachine;
        /// <summary>
        /// Size in bytes of the chunk buffer GetWebResponse allocates per call (about 1 MB).
        /// </summary>
        static int BufferSize = 1024000;
        /// <summary>
        /// Copies identity fields of a third-party login from UserData into _st_Account and blanks
        /// the plain password, so later requests take the source/source_id path. Get_Language then
        /// refreshes csLanguageCodes.
        /// </summary>
        static public void UserData_To_Account()
        {
            _st_Account.csEmail = UserData.Email;
            _st_Account.csId = UserData.Id;
            _st_Account.csLoginPlatform = UserData.LoginPlatform;
            _st_Account.csPassword = "";
            _st_Account.facebookList = UserData.facebook;
            Get_Language();
        }
        /// <summary>
        /// Reconciles one detected device (product name PN, serial SN, type) with rows from
        /// DB.Select_All_My_Device_New, removes stale rows through DB.Delete_Data or
        /// DB.Delete_Data_New_BySN, and appends one or more entries to DataCenter.str_Product. The
        /// branch taken depends on whether SN is empty, whether a stored row has that exact SN, an
        /// exact PN name, or a name containing PN with a non-empty serial. When the table is null
        /// or empty, the detected PN/SN pair is used as is.
        /// </summary>
        static public void DB_compare(string PN, string SN, DataCenter.REGISTER_PRODUCT_TYPE type)
        {
            DataCenter.st_Registration stItem;  //Data from sys
            stItem = new DataCenter.st_Registration();
            DataCenter.st_Registration stItemOld;  //Data from DB Uppercase cover lowcase
            stItemOld = new DataCenter.st_Registration();
            List<DataCenter.st_Registration> st_MyDevice = DB.Select_All_My_Device_New();
            stItem.type = type;
            stItemOld.type = type;
            if (st_MyDevice != null)
            {
                if (st_MyDevice.Count != 0)
                {
                    // Stored rows whose name contains PN and that already carry a serial; for PN
                    // "X1" a stored "X1 Pro" with serial "S9" matches, a stored "X1" with empty
                    // serial does not.
                    List<DataCenter.st_Registration> list_PN_Contain = st_MyDevice.FindAll(s => s.csProductName.Contains(PN) && !String.IsNullOrEmpty(s.csSerialNumber));
                    // No serial from the system: decide from name matches alone.
                    if (String.IsNullOrEmpty(SN))
                    {
                        List<DataCenter.st_Registration> list_PName = st_MyDevice.FindAll(s => s.csProductName == PN);
                        // No stored row has exactly this name.
                        if (list_PName.Count == 0)
                        {
                            // Nothing stored relates to this product, so a fresh entry with an
                            // empty serial and empty picture path is added.
                            if (list_PN_Contain.Count == 0)
                            {
                                //SN e. PN e. contain No
                                C_Log.Print("SN e. PN e. contain No");
                                DB.Delete_Data(PN);
                                stItem.csSerialNumber = SN;
                                stItem.csProductName = PN;
                                stItem.type = type;
                                String sPicPath = "";
                                C_Log.Print("Pic Path : " + sPicPath);
                                stItem.csProductPicPath = sPicPath;
                                str_Product.Add(stItem);
                                C_Log.Print("Insert Device to DataBase");
                            }
                            else
                            {
                                //SN e. PN e.  contain yes
                                C_Log.Print("SN e. PN e. contain yes");
                                DB.Delete_Data(PN);
                                // A stored row with a serial contains this name; its rows are
                                // cleared and the stored record itself becomes the entry, keeping
                                // its serial. Example: PN "X1", DB row "X1 Pro"/"S9" gives an
                                // entry "X1 Pro"/"S9".
                                stItemOld = list_PN_Contain[0];
                                DB.Delete_Data(stItemOld.csProductName);
                                str_Product.Add(stItemOld);
                            }
                        }
                        else
                        {
                            // PName Name (Uppercase) cover PName sType==""
                            if (list_PN_Contain.Count != 0)
                            {
                                //SN e. PN yes contain yes
                                C_Log.Print("SN e. PN yes contain yes");
                                // Exact name exists but a longer name with a serial also contains
                                // it; as above the first containing record wins, with its type
                                // replaced by the detected one.
                                DB.Delete_Data(PN);
                                stItemOld = list_PN_Contain[0];
                                stItemOld.type = type;
                                DB.Delete_Data(stItemOld.csProductName);
                                str_Product.Add(stItemOld);
                                C_Log.Print("SN e. PN yes contain yes");
                            }
                            else
                            {
                                // Only an exact-name row exists. If it has no serial, it is reused
                                // with the detected type and a blank picture path; otherwise it is
                                // reused unchanged after its rows are deleted.
                                if (string.IsNullOrEmpty(list_PName[0].csSerialNumber))
                                {
                                    /*SN(sys)X SN(DB)X PN yes contain no Read PN SN null*/
                                    C_Log.Print("SN(sys)X SN(DB)X PN yes contain no Read PN SN null");
                                    DB.Delete_Data(PN);
                                    stItem = list_PName[0];
                                    stItem.type = type;
                                    String sPicPath = "";
                                    C_Log.Print("Pic Path : " + sPicPath);
                                    stItem.csProductPicPath = sPicPath;
                                    str_Product.Add(stItem);
                                    C_Log.Print("Insert Device to DataBase");
                                }
                                else
                                {
                                    /*SN(sys)X SN(DB)X PN yes contain no Read PN SN yes*/
                                    C_Log.Print("SN(sys)X SN(DB)X PN yes contain no Read PN SN yes");
                                    stItem = list_PName[0];
                                    DB.Delete_Data(stItem.csProductName);
                                    str_Product.Add(stItem);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Serial from the system is known; three lookups are taken: exact serial,
                        // names containing PN with a serial, and exact name.
                        List<DataCenter.st_Registration> list_SN = st_MyDevice.FindAll(s => s.csSerialNumber == SN);
                        List<DataCenter.st_Registration> PN_Contain = st_MyDevice.FindAll(s => s.csProductName.Contains(PN) && !String.IsNullOrEmpty(s.csSerialNumber));
                        List<DataCenter.st_Registration> list_PName = st_MyDevice.FindAll(s => s.csProductName == PN);
                        if (list_SN.Count == 0)
                        {
                            // Neither the serial nor the exact name is stored, so the detected
                            // pair becomes the entry.
                            if (list_PName.Count == 0)
                            {
                                //SN(sys)O SN(DB)X PN(X) contain no 
                                C_Log.Print("SN(sys)O SN(DB)X PN(X) contain no");
                                stItem.csSerialNumber = SN;
                                stItem.csProductName = PN;
                                stItem.type = type;
                                DB.Delete_Data_New_BySN(SN);
                                str_Product.Add(stItem);
                            }
                            else
                            {
                                // Example: PN "Z", SN "S1", DB holds only "Z" with empty serial.
                                // list_SN and PN_Contain are empty, list_PName has one row, so
                                // rows for "Z" and serial "S1" are deleted and the entry "Z"/"S1"
                                // is added.
                                if (PN_Contain.Count == 0)
                                {
                                    /*SN(sys)O SN(DB)X PNO(SN "") contain no*/
                                    C_Log.Print("SN(sys)O SN(DB)X PNO(SN\"\") contain no");
                                    stItem.csSerialNumber = SN;
                                    stItem.csProductName = PN;
                                    DB.Delete_Data(PN);
                                    DB.Delete_Data_New_BySN(SN);
                                    str_Product.Add(stItem);
                                }
                                else
                                {
                                    /*SN(sys)O SN(DB)X PNO contain yes for +NB*/
                                    C_Log.Print("SN(sys)O SN(DB)X PNO contain yes");
                                    // One entry is added for every stored record whose name
                                    // contains PN with a serial; the loop reuses stItem, so each
                                    // added entry carries the detected type set before the
                                    // branches.
                                    for (Int32 i = 0; i < PN_Contain.Count; i++)
                                    {
                                        stItem.csSerialNumber = PN_Contain[i].csSerialNumber;
                                        stItem.csProductName = PN_Contain[i].csProductName;
                                        DB.Delete_Data_New_BySN(stItem.csSerialNumber);
                                        str_Product.Add(stItem);
                                    }
                                    if (true)
                                    {
                                        //SN e. PN e. contain No
                                        C_Log.Print("SN e. PN e. contain No");
                                        DB.Delete_Data_New_BySN(SN);
                                        DB.Delete_Data(PN);
                                        // After the contained records, an extra entry for PN with
                                        // an empty serial is always appended in this branch.
                                        stItem.csSerialNumber = "";
                                        stItem.csProductName = PN;
                                        stItem.type = type;
                                        String sPicPath = "";
                                        C_Log.Print("Pic Path : " + sPicPath);
                                        stItem.csProductPicPath = sPicPath;
                                        str_Product.Add(stItem);
                                        C_Log.Print("Insert Device to DataBase");
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The serial is already stored and no name with a serial contains PN:
                            // the stored row for that serial is reused with the detected type.
                            if (PN_Contain.Count == 0)
                            {
                                //SN(sys)O SN(DB)O contain no 
                                //second Registration use new PN Contain=no to read first registration sys rawdata
                                C_Log.Print("SN(sys)O SN(DB)O contain no ");
                                stItem = list_SN[0];
                                DB.Delete_Data_New_BySN(SN);
                                stItem.type = type;
                                str_Product.Add(stItem);
                            }
                            else
                            {
                                //SN yes PN yes: Find SN contain yes
                                C_Log.Print("SN yes PN yes: Find SN contain yes");
                                // Same pattern as the earlier contained-records loop, but also
                                // calls DB.Delete_AlreadyReg for PN on every pass before adding
                                // the entry.
                                for (Int32 i = 0; i < PN_Contain.Count; i++)
                                {
                                    stItem.csSerialNumber = PN_Contain[i].csSerialNumber;
                                    stItem.csProductName = PN_Contain[i].csProductName;
                                    DB.Delete_Data_New_BySN(stItem.csSerialNumber);
                                    DB.Delete_AlreadyReg(PN, "");
                                    str_Product.Add(stItem);
                                }
                                if (true)
                                {
                                    //SN e. PN e. contain No
                                    C_Log.Print("SN e. PN e. contain No");
                                    DB.Delete_Data_New_BySN(SN);
                                    DB.Delete_Data(PN);
                                    stItem.csSerialNumber = "";
                                    stItem.csProductName = PN;
                                    stItem.type = type;
                                    String sPicPath = "";
                                    C_Log.Print("Pic Path : " + sPicPath);
                                    stItem.csProductPicPath = sPicPath;
                                    str_Product.Add(stItem);
                                    C_Log.Print("Insert Device to DataBase");
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Table read succeeded but holds no rows; the detected pair is used directly.
                    C_Log.Print("No Old,No New");
                    if (String.IsNullOrEmpty(SN))
                    {
                        C_Log.Print("No Old&New,SN \"\" PN yes ");
                        stItem.csSerialNumber = SN;
                        stItem.csProductName = PN;
                        stItem.type = type;
                        DB.Delete_Data(PN);
                        String sPicPath = "";
                        C_Log.Print("Pic Path : " + sPicPath);
                        stItem.csProductPicPath = sPicPath;
                        str_Product.Add(stItem);
                        C_Log.Print("Insert Device to DataBase");
                    }
                    else
                    {
                        C_Log.Print("No Old&New,SN yes PN yes");
                        //Use new data
                        stItem.csSerialNumber = SN;
                        stItem.csProductName = PN;
                        DB.Delete_Data_New_BySN(SN);
                        str_Product.Add(stItem);
                    }
                }
            }
            else
            {
                // Same handling as the empty-table case, taken when DB.Select_All_My_Device_New
                // returned null.
                if (String.IsNullOrEmpty(SN))
                {
                    C_Log.Print("No Old&New,SN \"\" PN yes ");
                    stItem.csSerialNumber = SN;
                    stItem.csProductName = PN;
                    stItem.type = type;
                    DB.Delete_Data(PN);
                    String sPicPath = "";
                    C_Log.Print("Pic Path : " + sPicPath);
                    stItem.csProductPicPath = sPicPath;
                    str_Product.Add(stItem);
                    C_Log.Print("Insert Device to DataBase");
                }
                else
                {
                    C_Log.Print("No Old&New,SN yes PN yes");
                    //Use new data
                    stItem.csSerialNumber = SN;
                    stItem.csProductName = PN;
                    DB.Delete_Data_New_BySN(SN);
                    str_Product.Add(stItem);
                }
            }
            stItem.clean();
        }

        /// <summary>
        /// Reads a value under HKEY_LOCAL_MACHINE\KeyPath. Only REG_SZ values are returned
        /// (REG_EXPAND_SZ and others give ""), and anything from the first NUL character onward is
        /// dropped. A missing key or value also gives "".
        /// </summary>
        static public string GetKeyValue(string KeyPath, string KeyName)
        {
            using (Microsoft.Win32.RegistryKey key = Registry_Base.OpenSubKey(KeyPath))
            {
                if (key != null)
                {
                    Object key_v = key.GetValue(KeyName);
                    if (key_v != null)
                    {
                        if (key.GetValueKind(KeyName).Equals(Microsoft.Win32.RegistryValueKind.String))
                        {
                            if (key_v.ToString().IndexOf('\0') > -1)
                                return key_v.ToString().Remove(key_v.ToString().IndexOf('\0'));
                            else
                                return key_v.ToString();
                        }
                    }
                }
            }
            return "";
        }
        /// <summary>
        /// Creates the shared Class_UserBuy on first use, runs Init on the calling thread, then
        /// starts LightUp on a new thread, so this returns before LightUp finishes.
        /// </summary>
        static public void User_Buy()
        {
            if (_User_Buy == null)
                _User_Buy = new Class_UserBuy();

            _User_Buy.Init();
            Thread t = new Thread(_User_Buy.LightUp);
            t.Start();
        }
		/// <summary>
		/// Same lazy creation as User_Buy, but GetSN runs synchronously on the caller's thread.
		/// </summary>
		static public void User_Buy_GetSN()
        {
            if (_User_Buy == null)
                _User_Buy = new Class_UserBuy();

            _User_Buy.GetSN();
        }

        /// <summary>
        /// Treats a successful download of BaseUrl.dat from the update host as proof of
        /// connectivity; the response body is ignored. Any exception counts as offline.
        /// </summary>
        static public bool Check_Internet_Conn()
        {
            bool bI = false;

            //since 102.38 , check by BaseUrl.dat from cloud.
            string url = "https://update.example/autobios/OneDC";

            try
            {
                // The alternate host is chosen when the stored system country is "CN" or the UI
                // culture is zh-CN; otherwise the default host is used.
                if (SystemCountry == "CN" || CultureInfo.CurrentUICulture.Name == "zh-CN")
                {
                    C_Log.Print("Internet : CN");
                    url = "https://update-cn.example/autobios/OneDC";
                }

                string ResposeData;
                bI = C_Web.GetResponse(url + "/BaseUrl.dat", out ResposeData);

            }
            catch
            {
                bI = false;
            }

            if (bI)
            {
                iWait = 0;
                C_Log.Print("Download Success");
                return true;
            }
            else
            {
                C_Log.Print("Download Fail");
                iWait = 0;
                return false;
            }

        }
        /// <summary>
        /// Full logout: sends the logout, subscription-delete and country-delete commands, clears
        /// the login flags and marker files, resets _st_Account with Clear, and swaps the container
        /// to the register/login view. _Container must already be set or the last call throws.
        /// </summary>
        static public void logout()
        {
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UserLogout);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Subscribe_Delete);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Country_Delete);
            Login_Status = false;
            Delete_Login_Status_File();
            Popup_flag = false;
            _st_Account.Clear();
            _Container.ReplaceUC(DataCenter._RegisterLogin);
        }

        /// <summary>
        /// Wrapper that supplies the flags argument required by the sensapi call.
        /// </summary>
        static private bool IsNetworkAlive()
        {
            int test = 1;
            return IsNetworkAlive(ref test);
        }

        /// <summary>
        /// Builds the form-style body for a product registration request from _st_Account and the
        /// registration item ss, and as a side effect rebuilds DataCenter.Register_ForAI as a
        /// JSON-like string. The optional chk value replaces sid for VGA entries whose external
        /// code equals the serial, and is appended for other types.
        /// </summary>
        static public string Product_Registration_PoseData(DataCenter.st_Registration ss, string g_country, string chk = null)
        {
            string fx = "";

            // For "default" logins the password field is always an MD5 hash: of csPassword when it
            // is not null, otherwise the stored csMD5Password. Other logins send
            // UserData.LoginPlatform and UserData.Id, not the _st_Account fields.
            if (_st_Account.csLoginPlatform == "default")
            {
                if (_st_Account.csPassword != null)
                    fx = String.Format("action=product_registration&email={0}&password={1}", _st_Account.csEmail, Class_MD5.getMd5Hash(_st_Account.csPassword));
                else
                    fx = String.Format("action=product_registration&email={0}&password={1}", _st_Account.csEmail, _st_Account.csMD5Password);
            }
            else
                fx = String.Format("action=product_registration&email={0}&source={1}&source_id={2}", _st_Account.csEmail, UserData.LoginPlatform, UserData.Id);

            fx = String.Format("{0}&purchase_date={1}&where_to_buy={2}&store_name={3}&country={4}&language={5}", fx, ss.csPurchaseDate, ss.csWhere_to_buy, ss.csStore, g_country, _st_Account.csLanguageCodes);
            // For MB, NB, DESKTOP and AIO the in field is always DataCenter.sMB_SerialNumber in
            // this method, whatever the type; the _New variant picks the serial by type.
            if (ss.type == DataCenter.REGISTER_PRODUCT_TYPE.MB || ss.type == REGISTER_PRODUCT_TYPE.NB || ss.type == REGISTER_PRODUCT_TYPE.DESKTOP || ss.type == REGISTER_PRODUCT_TYPE.AIO)
            {
                fx = String.Format("{0}&product_sn={1}&mac={2}&in={3}", fx, ss.csExternalCode, Get_ALL_MAC_Address(), DataCenter.sMB_SerialNumber);
            }
            else if (ss.type == REGISTER_PRODUCT_TYPE.VGA)
            {
                // VGA: sid carries the serial unless chk was passed and the external code equals
                // the serial, in which case chk is sent instead.
                if (ss.csExternalCode == ss.csSerialNumber)
                {
                    if (chk != null)
                        fx = String.Format("{0}&product_sn={1}&chk={2}", fx, ss.csExternalCode, chk);
                    else
                        fx = String.Format("{0}&product_sn={1}&sid={2}", fx, ss.csExternalCode, ss.csSerialNumber);
                }
                else
                    fx = String.Format("{0}&product_sn={1}&sid={2}", fx, ss.csExternalCode, ss.csSerialNumber);
            }
            else
            {
                fx = String.Format("{0}&product_sn={1}", fx, ss.csExternalCode);
                if (chk != null)
                    fx = String.Format("{0}&chk={1}", fx, chk);
            }

            // Register_ForAI is rebuilt from scratch here, so it always reflects the most recent
            // request built by either PoseData method.
            DataCenter.Register_ForAI = "{" + String.Format("\"email\":\"{0}\",\"purchase_date\":\"{1}\",\"where_to_buy\":\"{2}\",\"store_name\":\"{3}\",\"country\":\"{4}\",\"language\":\"{5}\",\"WebType\":\"{6}\"", _st_Account.csEmail, ss.csPurchaseDate, ss.Azure_where_to_buy, ss.csStore, g_country, _st_Account.csLanguageCodes, ss.WebType);

            // AIO is not in this list, so for AIO the JSON takes the final branch (SN = serial,
            // sid = external code) and carries no mac or in. For VGA the two are swapped: SN =
            // external code, sid = serial.
            if (ss.type == DataCenter.REGISTER_PRODUCT_TYPE.MB || ss.type == REGISTER_PRODUCT_TYPE.NB || ss.type == REGISTER_PRODUCT_TYPE.DESKTOP)
            {
                DataCenter.Register_ForAI = String.Format("{0},\"SN\":\"{1}\",\"mac\":\"{2}\",\"sid\":\"{3}\",\"in\":\"{4}\"", DataCenter.Register_ForAI, ss.csSerialNumber, Get_ALL_MAC_Address(), ss.csExternalCode, DataCenter.sMB_SerialNumber);
            }
            else if (ss.type == REGISTER_PRODUCT_TYPE.VGA)
            {
                DataCenter.Register_ForAI = String.Format("{0},\"SN\":\"{1}\",\"sid\":\"{2}\"", DataCenter.Register_ForAI, ss.csExternalCode, ss.csSerialNumber);
            }
            else
            {
                DataCenter.Register_ForAI = String.Format("{0},\"SN\":\"{1}\",\"sid\":\"{2}\"", DataCenter.Register_ForAI, ss.csSerialNumber, ss.csExternalCode);
            }

            DataCenter.Register_ForAI = String.Format("{0},\"MKT\":\"{1}\",\"Model\":\"{2}\",\"ProductName\":\"{3}\"", DataCenter.Register_ForAI, DataCenter.PlatformInfo.MKT, DataCenter.PlatformInfo.Model, ss.csProductName);

            C_Log.Print("GetProductType :" + ss.type);

            // The sType string is opened here without its closing quote; the suffix below supplies
            // it together with the closing brace.
            if (PlatformInfo.PlatformType == Enum_Platform.MIA)
            {
                DataCenter.Register_ForAI = String.Format("{0},\"sType\":\"MIA", DataCenter.Register_ForAI);
            }
            else
            {
                DataCenter.Register_ForAI = String.Format("{0},\"sType\":\"{1}", DataCenter.Register_ForAI, ss.type);
            }

            // Example: type NB, external code "A", serial "B" ends with "sType":"NB_auto"}; if
            // both were "A" it would end "NB_non"}. On the MIA platform the prefix is always MIA.
            if (ss.csExternalCode == ss.csSerialNumber)
            {
                DataCenter.Register_ForAI += "_non\"}";
            }
            else
            {
                DataCenter.Register_ForAI += "_auto\"}";
            }

            return fx;
        }

        /// <summary>
        /// Same request as Product_Registration_PoseData but as a multipart-style dictionary that
        /// includes a proof-of-purchase file stream. Register_ForAI is rebuilt the same way, except
        /// that the in field follows the product type.
        /// </summary>
        static public Dictionary<string, object> Product_Registration_PoseData_New(DataCenter.st_Registration ss, string g_country, string chk = null)
        {
            Dictionary<string, Object> dict = new Dictionary<string, Object>();

            try
            {
                // The stream is opened and placed in the dictionary but not closed here, so
                // whoever sends the dictionary owns it. If ss.buy_prove cannot be opened, the
                // catch leaves dict empty: country, dates, store and product_sn are all missing,
                // and only the type-specific keys below are added.
                FileStream RfileStream = File.OpenRead(ss.buy_prove);
                dict = new Dictionary<string, object>
                {
                    { "country", g_country },
                    { "purchase_date", ss.csPurchaseDate},
                    { "where_to_buy", ss.csWhere_to_buy},
                    { "store_name", ss.csStore},
                    { "buy_prove", RfileStream},
                };
                // OTHER products send their own serial as product_sn; every other type sends the
                // external code.
                if (ss.type == REGISTER_PRODUCT_TYPE.OTHER)
                {
                    dict.Add("product_sn", ss.csSerialNumber);
                }
                else
                {
                    dict.Add("product_sn", ss.csExternalCode);
                }

            }
            catch { }
            // The in value follows the type: MB uses sMB_SerialNumber, NB uses sNB_SerialNumber,
            // and DESKTOP or AIO use sSPB_SerialNumber.
            if (ss.type == DataCenter.REGISTER_PRODUCT_TYPE.MB || ss.type == REGISTER_PRODUCT_TYPE.NB || ss.type == REGISTER_PRODUCT_TYPE.DESKTOP || ss.type == REGISTER_PRODUCT_TYPE.AIO)
            {
                dict.Add("mac", Get_ALL_MAC_Address());
                if (ss.type == REGISTER_PRODUCT_TYPE.MB)
                {
                    dict.Add("in", DataCenter.sMB_SerialNumber);
                }
                else if (ss.type == REGISTER_PRODUCT_TYPE.NB)
                {
                    dict.Add("in", DataCenter.sNB_SerialNumber);
                }
                else
                {
                    dict.Add("in", DataCenter.sSPB_SerialNumber);
                }
            }
            else if (ss.type == REGISTER_PRODUCT_TYPE.VGA)
            {
                if (ss.csExternalCode == ss.csSerialNumber)
                {
                    if (chk != null)
                        dict.Add("chk", chk);
                    else
                        dict.Add("sid", ss.csSerialNumber);
                }
                else
                    dict.Add("sid", ss.csSerialNumber);

            }
            else
            {
                if (chk != null)
                    dict.Add("chk", chk);
            }

            // Only a motherboard registered with the country "China" carries the contact fields
            // from the registration item.
            if (g_country == "China" && ss.type == REGISTER_PRODUCT_TYPE.MB)
            {
                dict.Add("first_name", ss.FirstName);
                dict.Add("last_name", ss.LastName);
                dict.Add("address", ss.Address);
                dict.Add("tel", ss.Telephone);
            }

            DataCenter.Register_ForAI = "{" + String.Format("\"email\":\"{0}\",\"purchase_date\":\"{1}\",\"where_to_buy\":\"{2}\",\"store_name\":\"{3}\",\"country\":\"{4}\",\"language\":\"{5}\",\"WebType\":\"{6}\"", _st_Account.csEmail, ss.csPurchaseDate, ss.Azure_where_to_buy, ss.csStore, g_country, _st_Account.csLanguageCodes, ss.WebType);

            if (ss.type == DataCenter.REGISTER_PRODUCT_TYPE.MB || ss.type == REGISTER_PRODUCT_TYPE.NB || ss.type == REGISTER_PRODUCT_TYPE.DESKTOP)
            {
                if (ss.type == REGISTER_PRODUCT_TYPE.MB)
                {
                    DataCenter.Register_ForAI = String.Format("{0},\"SN\":\"{1}\",\"mac\":\"{2}\",\"sid\":\"{3}\",\"in\":\"{4}\"", DataCenter.Register_ForAI, ss.csSerialNumber, Get_ALL_MAC_Address(), ss.csExternalCode, DataCenter.sMB_SerialNumber);
                }
                else if (ss.type == REGISTER_PRODUCT_TYPE.NB)
                {
                    DataCenter.Register_ForAI = String.Format("{0},\"SN\":\"{1}\",\"mac\":\"{2}\",\"sid\":\"{3}\",\"in\":\"{4}\"", DataCenter.Register_ForAI, ss.csSerialNumber, Get_ALL_MAC_Address(), ss.csExternalCode, DataCenter.sNB_SerialNumber);
                }
                else
                {
                    DataCenter.Register_ForAI = String.Format("{0},\"SN\":\"{1}\",\"mac\":\"{2}\",\"sid\":\"{3}\",\"in\":\"{4}\"", DataCenter.Register_ForAI, ss.csSerialNumber, Get_ALL_MAC_Address(), ss.csExternalCode, DataCenter.sSPB_SerialNumber);
                }
            }
            else if (ss.type == REGISTER_PRODUCT_TYPE.VGA)
            {
                DataCenter.Register_ForAI = String.Format("{0},\"SN\":\"{1}\",\"sid\":\"{2}\"", DataCenter.Register_ForAI, ss.csExternalCode, ss.csSerialNumber);
            }
            else
            {
                DataCenter.Register_ForAI = String.Format("{0},\"SN\":\"{1}\",\"sid\":\"{2}\"", DataCenter.Register_ForAI, ss.csSerialNumber, ss.csExternalCode);
            }

            DataCenter.Register_ForAI = String.Format("{0},\"MKT\":\"{1}\",\"Model\":\"{2}\",\"ProductName\":\"{3}\"", DataCenter.Register_ForAI, DataCenter.PlatformInfo.MKT, DataCenter.PlatformInfo.Model, ss.csProductName);

            C_Log.Print("GetProductType :" + ss.type);

            if (PlatformInfo.PlatformType == Enum_Platform.MIA)
            {
                DataCenter.Register_ForAI = String.Format("{0},\"sType\":\"MIA", DataCenter.Register_ForAI);
            }
            else
            {
                DataCenter.Register_ForAI = String.Format("{0},\"sType\":\"{1}", DataCenter.Register_ForAI, ss.type);
            }

            if (ss.csExternalCode == ss.csSerialNumber)
            {
                DataCenter.Register_ForAI += "_non\"}";
            }
            else
            {
                DataCenter.Register_ForAI += "_auto\"}";
            }

            return dict;
        }

        /// <summary>
        /// Joins the physical address of every network interface, of any type, uppercased and
        /// comma-separated, then trims the tail before logging and returning it. Used for the mac
        /// field in both request builders.
        /// </summary>
        static public string Get_ALL_MAC_Address()
        {
            string info = "";
            string str = "Network Interface:";
            int n = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().Length;
            C_Log.Print(str + n);
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                info += nic.GetPhysicalAddress().ToString().ToUpper().Trim() + ",";
            }

            info = info.Trim();
            info = info.Substring(0, (info.Length - 2));

            C_Log.Print("MAC:" + info);

            return info;
        }

        /// <summary>
        /// Unlike Get_ALL_MAC_Address, keeps only Ethernet interfaces and returns addresses as they
        /// come from PhysicalAddress.ToString (hex digits, no separators).
        /// </summary>
        static private List<string> Get_MAC_Address1()
        {
            List<string> mac_list = new List<string>();

            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {
                    mac_list.Add(nic.GetPhysicalAddress().ToString());
                }
            }

            return mac_list;
        }

        
        /// <summary>
        /// Rebuilds router entries: first removes every ROUTER item from _st_Registration and
        /// _st_Login so repeated calls do not duplicate, then adds each available device from
        /// GalreLio.device_list. The serial is logged only in DESEncrypt form.
        /// </summary>
        static public void Get_Router()
        {
            C_Log.Print("Get_Router");

            List<DataCenter.st_Registration> Router_list;
            Router_list = _st_Registration.FindAll(x => x.type == REGISTER_PRODUCT_TYPE.ROUTER);
            if (Router_list != null)
            {
                foreach (var item in Router_list)
                {
                    _st_Registration.Remove(item);
                }
            }
            Router_list = _st_Login.FindAll(x => x.type == REGISTER_PRODUCT_TYPE.ROUTER);
            if (Router_list != null)
            {
                foreach (var item in Router_list)
                {
                    _st_Login.Remove(item);
                }
            }

            if (GalreLio.device_list.Count > 0)
            {
                C_Log.Print("Router list:" + GalreLio.device_list.Count);
                try
                {
                    foreach (var device in GalreLio.device_list)
                    {
                        String MaskKey = DESEncrypt(device.Value.sn, DKey, Div);
                        C_Log.Print("Router available:" + device.Value.available + "|" + MaskKey);
                        if (device.Value.available == true)
                        {
                            DataCenter.st_Registration _router;
                            _router = new DataCenter.st_Registration();
                            _router.csSerialNumber = device.Value.sn;
                            _router.csProductName = device.Value.model;
                            _router.router = device.Value;
                            _router.bRouter = true;
                            _router.type = REGISTER_PRODUCT_TYPE.ROUTER;
                            // Logged in (marker file present): the router goes to str_Product only
                            // if str_Product already holds some item with a different serial, so
                            // an empty str_Product receives nothing. Logged out: the serial is
                            // blanked and the router goes to _st_Login.
                            if (Check_Login_Status())
                            {
                                List<DataCenter.st_Registration> temp_router = DataCenter.str_Product.FindAll(s_SN => s_SN.csSerialNumber != _router.csSerialNumber);
                                if (temp_router != null && temp_router.Count != 0)
                                {
                                    DataCenter.str_Product.Add(_router);
                                }
                            }
                            else
                            {
                                _router.csSerialNumber = "";
                                string _PriPath = "";
                                if (File.Exists(_PriPath))
                                {
                                    _router.csProductPicPath = _PriPath;
                                }
                                DataCenter._st_Login.Add(_router);
                            }
                        }
                    }
                }
                catch
                {

                }
            }
        }
        /// <summary>
        /// Runs only when the manufacturer string contains either of two vendor names
        /// (case-insensitive). If C_NB_Features reports support and PlatformInfo.MKT is non-empty,
        /// the system product name and NB serial go through DB_compare. Unsupported manufacturers
        /// get their MKT row marked visible "1" instead.
        /// </summary>
        static public void Get_NB_Registration()
        {
            int a = DataCenter.PlatformInfo.Manufacturer.IndexOf("PELRAVEL", StringComparison.OrdinalIgnoreCase);
            int b = DataCenter.PlatformInfo.Manufacturer.IndexOf("SyvaNo", StringComparison.OrdinalIgnoreCase);
            C_Log.Print("Detect NB " + DataCenter.PlatformInfo.Manufacturer + string.Format(" {0} {1}", a, b));
            if ((a >= 0 || b >= 0))
            {
                C_NB_Features nbObj = new C_NB_Features();

                if (nbObj.IsSupport())
                {

                    DataCenter.st_Registration SearchItem;  //Data from sys

                    SearchItem = new DataCenter.st_Registration();
                    SearchItem.type = DataCenter.REGISTER_PRODUCT_TYPE.NB;
                    SearchItem.csProductName = DataCenter.PlatformInfo.MKT;
                    SearchItem = DB.Get_DB_DataByPName(SearchItem);

                    C_Log.Print("NB ProductName(MKT):" + DataCenter.PlatformInfo.MKT);
                    C_Log.Print("NB ProductName(PN):" + DataCenter.sProductName);

                    // The serial is encrypted before logging so the log never holds it in plain
                    // form.
                    String MaskKey = DESEncrypt(DataCenter.sNB_SerialNumber, DKey, Div);
                    C_Log.Print("sys NB " + MaskKey);
                    if (!String.IsNullOrEmpty(DataCenter.PlatformInfo.MKT))
                    {
                        DB_compare(DataCenter.sProductName, DataCenter.sNB_SerialNumber, DataCenter.REGISTER_PRODUCT_TYPE.NB);
                    }
                    return;
                }
                else
                {
                    C_Log.Print("NB Type Not Support");
                    return;
                }
            }
            else
            {
                C_Log.Print("NB Not Support");
                DB.Update_DB_Visible("1", DataCenter.PlatformInfo.MKT);
            }
        }
        /// <summary>
        /// Desktop-class detection with the same manufacturer check as the NB probe. The
        /// registration type is decided by name and platform tests in order, where a later match
        /// overrides an earlier one.
        /// </summary>
        static public void Get_SPB_Registration()
        {
            int a = DataCenter.PlatformInfo.Manufacturer.IndexOf("PELRAVEL", StringComparison.OrdinalIgnoreCase);
            int b = DataCenter.PlatformInfo.Manufacturer.IndexOf("SyvaNo", StringComparison.OrdinalIgnoreCase);

            C_Log.Print("Detect MB " + DataCenter.PlatformInfo.Manufacturer + string.Format(" {0} {1}", a, b));
            if ((a >= 0 || b >= 0))
            {
                DataCenter.st_Registration SearchItem;  //Data from sys

                SearchItem = new DataCenter.st_Registration();
                SearchItem.type = DataCenter.REGISTER_PRODUCT_TYPE.DESKTOP;
                SearchItem.csProductName = DataCenter.sProductName;
                SearchItem = DB.Get_DB_DataByPName(SearchItem);

                C_Log.Print("SPB ProductName:" + DataCenter.sProductName);

                String MaskKey = DESEncrypt(DataCenter.sSPB_SerialNumber, DKey, Div);
                C_Log.Print("sys SPB " + MaskKey);

                // Start as DESKTOP; "ms-a" anywhere in the name (any case) switches to AIO, but a
                // later "ms-b", the word "Desktop" or the MIA platform switches back. Example:
                // "MS-A10 Desktop" becomes AIO, then DESKTOP.
                DataCenter.REGISTER_PRODUCT_TYPE REG_TYPE = DataCenter.REGISTER_PRODUCT_TYPE.DESKTOP;
                if (DataCenter.sProductName.ToLower().IndexOf("ms-a") > -1)
                {
                    REG_TYPE = REGISTER_PRODUCT_TYPE.AIO;
                    SearchItem.type = DataCenter.REGISTER_PRODUCT_TYPE.AIO;
                    C_Log.Print("ms-a AIO");
                }

                if (DataCenter.sProductName.ToLower().IndexOf("ms-b") > -1)
                {
                    SearchItem.type = DataCenter.REGISTER_PRODUCT_TYPE.DESKTOP;
                    REG_TYPE = DataCenter.REGISTER_PRODUCT_TYPE.DESKTOP;
                    C_Log.Print("ms-b Desktop");
                }
                //By SKU CMDB, has Desktop data %.
                if (DataCenter.sProductName.Contains("Desktop"))
                {
                    SearchItem.type = DataCenter.REGISTER_PRODUCT_TYPE.DESKTOP;
                    REG_TYPE = DataCenter.REGISTER_PRODUCT_TYPE.DESKTOP;
                    C_Log.Print("Name Desktop");
                }
                //By OS
                if (PlatformInfo.PlatformType == Enum_Platform.MIA)
                {
                    SearchItem.type = DataCenter.REGISTER_PRODUCT_TYPE.DESKTOP;
                    REG_TYPE = DataCenter.REGISTER_PRODUCT_TYPE.DESKTOP;
                    C_Log.Print("MIA Desktop");
                }

                // DB_compare is skipped when either the product name or the SPB serial is empty.
                if (!String.IsNullOrEmpty(DataCenter.sProductName) && !String.IsNullOrEmpty(DataCenter.sSPB_SerialNumber))
                {
                    DB_compare(DataCenter.sProductName, DataCenter.sSPB_SerialNumber, REG_TYPE);
                }

                return;
            }
            else
            {
                C_Log.Print("MB Not Support");
                DB.Update_DB_Visible("1", DataCenter.sProductName);
            }
        }
        /// <summary>
        /// Motherboard probe: same manufacturer check, then DB_compare with the system product name
        /// and MB serial only when both are non-empty.
        /// </summary>
        static public void Get_MB_Registration()
        {
            int a = DataCenter.PlatformInfo.Manufacturer.IndexOf("PELRAVEL", StringComparison.OrdinalIgnoreCase);
            int b = DataCenter.PlatformInfo.Manufacturer.IndexOf("SyvaNo", StringComparison.OrdinalIgnoreCase);

            C_Log.Print("Detect MB " + DataCenter.PlatformInfo.Manufacturer + string.Format(" {0} {1}", a, b));
            if ((a >= 0 || b >= 0))
            {
                DataCenter.st_Registration SearchItem;  //Data from sys

                SearchItem = new DataCenter.st_Registration();
                SearchItem.type = DataCenter.REGISTER_PRODUCT_TYPE.MB;
                SearchItem.csProductName = DataCenter.sProductName;
                SearchItem = DB.Get_DB_DataByPName(SearchItem);

                C_Log.Print("MB ProductName:" + DataCenter.sProductName);

                String MaskKey = DESEncrypt(DataCenter.sMB_SerialNumber, DKey, Div);
                C_Log.Print("sys MB " + MaskKey);
                if (!String.IsNullOrEmpty(DataCenter.sProductName) && !String.IsNullOrEmpty(DataCenter.sMB_SerialNumber))
                {
                    DB_compare(DataCenter.sProductName, DataCenter.sMB_SerialNumber, DataCenter.REGISTER_PRODUCT_TYPE.MB);
                }           
                return;
            }
            else
            {
                C_Log.Print("MB Not Support");
                DB.Update_DB_Visible("1", DataCenter.sProductName);
            }
        }
        /// <summary>
        /// DataCenter.VGA_SN is a comma-separated list read in pairs; only the second element of
        /// each pair is used as the serial. Requires DB.Create_DB_My_Device to succeed.
        /// </summary>
        static public void Get_All_VGA()
        {
            C_Log.Print("Detect All VGA");
            string VGA_SN = DataCenter.VGA_SN;

            if (VGA_SN != null)
            {
                string[] VGA_SN_List = VGA_SN.Split(',');
                if (DB.Create_DB_My_Device())
                {
                    if (!string.IsNullOrEmpty(VGA_SN))
                    {
                        // Step by two so each pass looks at one pair. Example: "a,S1,b,S2,c"
                        // yields serials S1 and S2; the unpaired trailing "c" is skipped by the
                        // bounds check.
                        for (int i = 0; i < VGA_SN_List.Length; i += 2)
                        {
                            if (i + 1 < VGA_SN_List.Length)
                            {
                                DataCenter.st_Registration SearchItem;  //Data from sys

                                SearchItem = new DataCenter.st_Registration();
                                SearchItem = DB.Get_DB_DataByPsn(SearchItem, VGA_SN_List[i + 1]);
                                SearchItem.type = DataCenter.REGISTER_PRODUCT_TYPE.VGA;
                                SearchItem.csSerialNumber = VGA_SN_List[i + 1];
                                // When a stored record exists for this serial, its product-name
                                // rows are deleted, and the detected serial fills in if the stored
                                // one was empty.
                                if (!string.IsNullOrEmpty(SearchItem.csProductName))
                                {
                                    DB.Delete_Data(SearchItem.csProductName);
                                    if (string.IsNullOrEmpty(SearchItem.csSerialNumber))
                                        SearchItem.csSerialNumber = VGA_SN_List[i + 1];
                                }

                                String MaskKey = DESEncrypt(VGA_SN_List[i + 1], DKey, Div);
                                C_Log.Print("VGA SN:" + MaskKey);
                                // Serials containing "unknown" (any case) are logged but never
                                // added to str_Product.
                                if (!VGA_SN_List[i + 1].ToLower().Contains("unknown"))
                                {
                                    DataCenter.str_Product.Add(SearchItem);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Asks the member-center API about one serial and, when an answer comes back, merges the
        /// stored DB record with the first returned product: registration state, external code,
        /// name, purchase date and type via Compare_Type. The result is added to _st_Registration
        /// and str_Product and inserted into the DB.
        /// </summary>
        static public void Get_Other_Registration_New(String sn, REGISTER_PRODUCT_TYPE g_other_type)
        {
            string[] sn_list = new string[1] { sn };
            BriteRix.PelravelMemberCenterApi.pelravel_product_token product = _api.getUserToken_productDetail_Other(sn_list);

            if (product != null)
            {
                DataCenter.st_Registration SearchItem = new DataCenter.st_Registration();
                if (!string.IsNullOrEmpty(SearchItem.csProductName))
                {
                    DB.Delete_Data(SearchItem.csProductName);
                    if (!string.IsNullOrEmpty(SearchItem.csSerialNumber))
                        DB.Delete_Data(SearchItem.csProductName);
                    else
                        SearchItem.csSerialNumber = sn;
                }
                SearchItem.type = g_other_type;
                SearchItem.csSerialNumber = sn;
                SearchItem = DB.Get_DB_DataByPsn(SearchItem, sn);
                // The server value "none" means not registered; any other value, including
                // unexpected ones, counts as registered.
                if (product.data[0].is_register == "none")
                    SearchItem.bIsRegistered = false;
                else
                    SearchItem.bIsRegistered = true;
                SearchItem.is_register = product.data[0].is_register;
                SearchItem.csExternalCode = product.data[0].product_sn;
                SearchItem.csProductName = product.data[0].product_name;
                SearchItem.csPurchaseDate = product.data[0].purchase_date;
                SearchItem.type = Compare_Type(product.data[0].product);

                DataCenter._st_Registration.Add(SearchItem);
                DataCenter.str_Product.Add(SearchItem);

                //8 insert to db
                DB.Insert_My_Device(SearchItem);

            }

        }

        /// <summary>
        /// Returns "self", "others", "none" or "". Only "self" records the product locally (lists
        /// and DB, marked WebCheck). A null API answer gives "", as does an existing product whose
        /// is_register is neither "self" nor "others".
        /// </summary>
        static public string CheckRegistrationStatus(String sn)
        {
            string[] sn_list = new string[1] { sn };
            BriteRix.PelravelMemberCenterApi.pelravel_product_token product = _api.getUserToken_productDetail_ForCheck(sn_list);

            if (product != null)
            {
                if (product.data[0].is_exists == "Y" && product.data[0].is_register == "self")
                {
                    DataCenter.st_Registration SearchItem = new DataCenter.st_Registration();
                    SearchItem.WebCheck = true;
                    SearchItem.csSerialNumber = sn;
                    SearchItem = DB.Get_DB_DataByPsn(SearchItem, sn);
                    if (product.data[0].is_register == "none")
                        SearchItem.bIsRegistered = false;
                    else
                        SearchItem.bIsRegistered = true;
                    SearchItem.is_register = product.data[0].is_register;
                    SearchItem.csExternalCode = product.data[0].product_sn;
                    SearchItem.csProductName = product.data[0].product_name;
                    SearchItem.csPurchaseDate = product.data[0].purchase_date;
                    SearchItem.type = Compare_Type(product.data[0].product);

                    string imgPath = "";
                    SearchItem.csProductPicPath = imgPath;
                    SearchItem.csReserve = "none";
                    // When CheckProductAdd is set the new entry is stored with csVisible "1".
                    if (CheckProductAdd)
                    {                        
                        SearchItem.csVisible = "1";
                    }
                    DataCenter._st_Registration.Add(SearchItem);
                    DataCenter.str_Product.Add(SearchItem);
                    DB.Insert_My_Device(SearchItem);
                    return "self";
                }
                else if(product.data[0].is_exists == "Y" && product.data[0].is_register == "others")
                {
                    return "others";
                }
                else if (product.data[0].is_exists != "Y")
                {
                    return "none";
                }
            }

            return "";
        }

        /// <summary>
        /// Stores the lowercased UI culture name as the account language, e.g. "en-US" becomes
        /// "en-us". Falls back to returning "en-us" on an exception, without updating the account.
        /// </summary>
        static public string Get_Language()
        {
            try
            {
                string g_locale_language = System.Globalization.CultureInfo.CurrentUICulture.ToString().ToLower();
                _st_Account.csLanguageCodes = g_locale_language;
                C_Log.Print("Language :" + g_locale_language);
                return g_locale_language;
            }
            catch
            {
                return "en-us";
            }
        }
        /// <summary>
        /// Requests the store list for the account's country; skipped when the registration list or
        /// the country is null.
        /// </summary>
        static public void Get_Product_StoreList()
        {
            if (DataCenter._st_Registration != null)
            {
                if (_st_Account.csCountry != null)
                {

                    _api.getUserToken_stories(_st_Account.csCountry);
                }
            }
        }
        /// <summary>
        /// Nulls the account strings so csPassword is null and later password handling uses
        /// csMD5Password; isMember, bEdm and facebookList are left as they were.
        /// </summary>
        static public void ClearAccount()
        {
            _st_Account.csEmail = null;
            _st_Account.csPassword = null;
            _st_Account.csConfirmPassword = null;
            _st_Account.csMD5Password = null;
            _st_Account.csUserName = null;
            _st_Account.csFirstName = null;
            _st_Account.csLastName = null;
            _st_Account.csCountry = null;
            _st_Account.csTelephone = null;
            _st_Account.csState = null;
            _st_Account.csStateCode = null;
            _st_Account.csCity = null;
            _st_Account.csZipcode = null;
            _st_Account.csAddress = null;
            _st_Account.csLanguageCodes = null;
            _st_Account.csReward = false;
            _st_Account.csLoginPlatform = null;
            _st_Account.csId = null;
        }
        /// <summary>
        /// Returns the first line of the login marker file, which Create_Login_Status_File writes
        /// as the short date. Returns "" when the file is missing or empty.
        /// </summary>
        static public string Read_Last_Login_Date()
        {
            if (File.Exists(loginPath))
            {
                foreach (string line in File.ReadLines(loginPath))
                {
                    string last_login_date = line;
                    return last_login_date;
                }
                return "";
            }
            else
                return "";
        }
        /// <summary>
        /// Places a custom caret border over a TextBox on a Canvas. X is clamped between 20 and
        /// Width minus right padding minus 1, then shifted by the margin and the box's Canvas.Left.
        /// Example: Width 200, right padding 10, X 250 puts the caret at 189 plus the offsets.
        /// </summary>
        static public void MoveCustomCaret(System.Windows.Controls.TextBox textbox, System.Windows.Controls.Border Caret)
        {
            double right_padding = textbox.Padding.Right;
            Point pos = textbox.GetRectFromCharacterIndex(textbox.CaretIndex).Location;

            Thickness margin = textbox.Margin;

            // GetRectFromCharacterIndex yields infinite coordinates when layout is not ready, so
            // that axis is left untouched.
            if (!Double.IsInfinity(pos.X))
            {
                if (pos.X < 20)
                    Canvas.SetLeft(Caret, 20 + margin.Left + Canvas.GetLeft(textbox));
                else if (pos.X > (textbox.Width - right_padding - 1))
                    Canvas.SetLeft(Caret, (textbox.Width - right_padding - 1) + margin.Left + Canvas.GetLeft(textbox));
                else
                    Canvas.SetLeft(Caret, pos.X + margin.Left + Canvas.GetLeft(textbox));
            }

            if (!Double.IsInfinity(pos.Y))
            {
                Canvas.SetTop(Caret, pos.Y + margin.Top + Canvas.GetTop(textbox));
            }
        }
        /// <summary>
        /// Maps a product type string from the server to REGISTER_PRODUCT_TYPE by exact,
        /// case-sensitive match. Several spellings share a type ("MB"/"Motherboard",
        /// "DESKTOP"/"Desktop"); anything unmatched, such as "Monitor", becomes OTHER.
        /// </summary>
        static public DataCenter.REGISTER_PRODUCT_TYPE Compare_Type(string csType)
        {
            DataCenter.REGISTER_PRODUCT_TYPE iType = REGISTER_PRODUCT_TYPE.OTHER;


            switch (csType)
            {
                case "MB":
                    iType = REGISTER_PRODUCT_TYPE.MB;
                    break;

                case "Motherboard":
                    iType = REGISTER_PRODUCT_TYPE.MB;
                    break;

                case "VGA":
                    iType = REGISTER_PRODUCT_TYPE.VGA;
                    break;

                case "Graphics Card":
                    iType = REGISTER_PRODUCT_TYPE.VGA;
                    break;

                case "Notebook":
                    iType = REGISTER_PRODUCT_TYPE.NB;
                    break;

                case "NB":
                    iType = REGISTER_PRODUCT_TYPE.NB;
                    break;

                case "MONITOR":
                    iType = REGISTER_PRODUCT_TYPE.MONITOR;
                    break;

                case "AIO":
                    iType = REGISTER_PRODUCT_TYPE.AIO;
                    break;

                case "DESKTOP":
                    iType = REGISTER_PRODUCT_TYPE.DESKTOP;
                    break;

                case "Gaming Gear":
                    iType = REGISTER_PRODUCT_TYPE.GEAR;
                    break;

                case "VORTEX":
                    iType = REGISTER_PRODUCT_TYPE.VORTEX;
                    break;

                case "WORKSTATION":
                    iType = REGISTER_PRODUCT_TYPE.WORKSTATION;
                    break;

                case "OTHER":
                    iType = REGISTER_PRODUCT_TYPE.OTHER;
                    break;

                case "Desktop":
                    iType = REGISTER_PRODUCT_TYPE.DESKTOP;
                    break;

                case "Router":
                    iType = REGISTER_PRODUCT_TYPE.ROUTER;
                    break;

                default:
                    break;
            }

            return iType;
        }
        /// <summary>
        /// Empties the shared registration list if it exists; a null list is left null.
        /// </summary>
        static public void Clear_Registration()
        {
            if (DataCenter._st_Registration != null)
            {
                if (DataCenter._st_Registration.Count != 0)
                    DataCenter._st_Registration.Clear();
            }
        }
        /// <summary>
        /// Overwrites accountPath with one encrypted string. "default": email, MD5 and source on
        /// three lines. Other sources: email, UserData.Id and source, plus the JSON facebook list
        /// as a fourth line when the source is "facebook". Read_Login_Data parses that same line
        /// order.
        /// </summary>
        static public void Save_Login_Data(string source)
        {
            C_Log.Print("Save Login Data(1)");

            string csTEXTA;
            csTEXTA = _st_Account.csEmail;

            try
            {
                StreamWriter sw = new StreamWriter(accountPath);

                if (source == "default")
                {
                    string csMD5;
                    if (_st_Account.csPassword != null)
                        csMD5 = Class_MD5.getMd5Hash(_st_Account.csPassword);
                    else
                        csMD5 = _st_Account.csMD5Password;
                    string sTEXTB = DESEncrypt(csTEXTA + "\n" + csMD5 + "\n" + source, DKey, Div);

                    sw.Write(sTEXTB);
                    C_Log.Print("Save Login Data(2)");
                }
                else
                {
                    string sTEXT = csTEXTA + "\n" + UserData.Id + "\n" + source;
                    string sTEXTB;
                    if (source == "facebook")
                    {
                        string fbList = CS_CommonAPI.EX_JSON.JSONSerializer(_st_Account.facebookList);
                        sTEXT += "\n" + fbList;
                    }
                    sTEXTB = DESEncrypt(sTEXT, DKey, Div);

                    sw.Write(sTEXTB);
                    C_Log.Print("Save Login Data(3)");
                }

                sw.Close();
                sw.Dispose();
            }
            catch (Exception csES)
            {
                // Write errors are only logged, so a failed save leaves the previous file or none
                // at all.
                C_Log.Print("Save Login Data EX(1) " + csES.ToString());
            }
        }

        /// <summary>
        /// Returns the account email, or "none" when it cannot be found. An email already in memory
        /// containing "@" short-circuits any file access; otherwise the first decrypted line is
        /// used and cached into _st_Account.csEmail with any "\r" removed.
        /// </summary>
        static public string Read_Login_Email(bool bLogined = false)
        {
            C_Log.Print("ReadLoginEmail(1)");
            if (File.Exists(accountPath))
            {
                C_Log.Print("ReadLoginEmail(2)");
                try
                {
                    if (_st_Account.csEmail != null && _st_Account.csEmail.Contains("@"))
                    {
                        C_Log.Print("ReadLoginEmail(3)");
                        return _st_Account.csEmail;
                    }
                    else
                    {
                        string sTEXT = System.IO.File.ReadAllText(accountPath);
                        string[] sRECB = DESDecrypt(sTEXT, DKey, Div).Split('\n');

                        // First line lacks "@". Outside an active login the file is saved again
                        // from memory using the stored source, then re-read as raw text and split;
                        // if that still lacks "@" the result is "none".
                        if (!sRECB[0].Contains("@"))
                        {
                            if (!bLogin)
                            {
                                if (sRECB.Length > 2)
                                    Save_Login_Data(sRECB[2]);
                                sTEXT = System.IO.File.ReadAllText(accountPath);
                                sRECB = sTEXT.Split('\n');
                                if (!sRECB[0].Contains("@"))
                                {
                                    C_Log.Print("ReadLoginEmail(4)");
                                    return "none";
                                }
                            }
                            else
                            {
                                C_Log.Print("ReadLoginEmail(5)");
                                return "none";
                            }
                        }

                        string account = sRECB[0];
                        account = account.Replace("\r", string.Empty);
                        _st_Account.csEmail = account;
                        C_Log.Print("ReadLoginEmail(6)");
                        return account;
                    }
                }
                catch
                {
                    C_Log.Print("ReadLoginEmail EX(1)");
                    return "none";
                }
            }
            else
            {
                C_Log.Print("ReadLoginEmail(7)");
                return "none";
            }
        }

        /// <summary>
        /// Restores the account from the encrypted file and returns true on success. It fails when
        /// the first line has no "@", the second is empty, or the file has fewer than three lines
        /// (the index throws and the catch returns false).
        /// </summary>
        static public bool Read_Login_Data(bool bLogined = false)
        {
            C_Log.Print("ReadLoginData(1)");
            if (File.Exists(accountPath))
            {
                C_Log.Print("ReadLoginData(2)");
                try
                {
                    string sTEXT = System.IO.File.ReadAllText(accountPath);
                    string[] sRECB = DESDecrypt(sTEXT, DKey, Div).Split('\n');


                    if (!sRECB[0].Contains("@"))
                    {
                        C_Log.Print("ReadLoginData(3)");
                        return false;
                    }
                    if(string.IsNullOrEmpty(sRECB[1]))
                    {
                        C_Log.Print("ReadLoginData(4)");
                        return false;
                    }

                    _st_Account.csEmail = sRECB[0];
                    // Default logins keep the stored hash in csMD5Password and leave csPassword
                    // untouched. Other sources are restored through UserData, and facebook logins
                    // also need the fourth JSON line.
                    if (sRECB[2] == "default")
                    {
                        _st_Account.csLoginPlatform = "default";
                        _st_Account.csMD5Password = sRECB[1];
                    }
                    else
                    {
                        UserData.Email = sRECB[0];
                        UserData.Id = sRECB[1];
                        UserData.LoginPlatform = sRECB[2];
                        UserData_To_Account();
                        if (UserData.LoginPlatform == "facebook")
                        {
                            UserData.facebook = EX_JSON.JSONDeSerializer<List<Class_User.FacebookInfo>>(sRECB[3]);
                            _st_Account.facebookList = UserData.facebook;
                        }

                    }

                    C_Log.Print("ReadLoginData(5)");
                    return true;
                }
                catch
                {
                    C_Log.Print("ReadLoginData EX(1)");
                    return false;
                }
            }
            else
            {
                C_Log.Print("ReadLoginData(6)");
                return false;
            }
        }

        /// <summary>
        /// Logged-in state is only the presence of the marker file; its contents are not read.
        /// </summary>
        static public bool Check_Login_Status()
        {
            if (System.IO.File.Exists(loginPath))
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Creates or overwrites the marker with today's short date and a second line
        /// "NotRegister:1" or "NotRegister:0". Write errors are swallowed, which can leave an empty
        /// marker that still counts as logged in.
        /// </summary>
        static public void Create_Login_Status_File(Boolean NotRegister)
        {
            using (FileStream fs = File.Create(loginPath))
            {
                try
                {
                    StreamWriter sw = new StreamWriter(fs);
                    sw.WriteLine(System.DateTime.Today.ToShortDateString());
                    C_Log.Print("NotRegister:" + NotRegister);
                    if (NotRegister)
                    {
                        sw.WriteLine("NotRegister:1");
                    }
                    else
                    {
                        sw.WriteLine("NotRegister:0");
                    }
                    sw.Close();
                    sw.Dispose();
                }
                catch
                {

                }
            }

        }
        /// <summary>
        /// Removes the login marker and the new-format account file. Each delete has its own try,
        /// so a failure on the first does not stop the second.
        /// </summary>
        static public void Delete_Login_Status_File()
        {
            try
            {
                File.Delete(loginPath);
            }
            catch (Exception e)
            {
                C_Log.Print("Delete Loginfile" + e.ToString());
            }

            try
            {
                File.Delete(accountPath_New);
            }
            catch
            {
            }

        }

        static public bool Check_Never_Show_Status()
        {
            if (System.IO.File.Exists(nevershowPath))
                return true;
            else
                return false;
        }
        /// <summary>
        /// Creates or overwrites the never-show marker with today's short date; unlike the login
        /// marker, exceptions here are not caught.
        /// </summary>
        static public void Create_Never_Show_File()
        {
            using (FileStream fs = File.Create(nevershowPath))
            {
                StreamWriter sw = new StreamWriter(fs);
                sw.Write(System.DateTime.Today.ToShortDateString());
                sw.Close();
                sw.Dispose();
            }

        }
        static public void Delete_Never_Show_File()
        {
            try
            {
                File.Delete(nevershowPath);
            }
            catch (Exception e)
            {
                C_Log.Print("Delete nevershow " + e.ToString());
            }


        }
        /// <summary>
        /// Sends an eight-byte command header to "MainUI" with PrePage_ForDCv2 appended as UTF-8
        /// from offset 8. Example: a page name "abc" gives an 11-byte message.
        /// </summary>
        static public void Send_CMD_GotoMainFunction()
        {

            byte[] temp = new byte[] { 2, 0, 0, 1, 255, 255, 255, 1 };
            byte[] postValue = System.Text.UTF8Encoding.UTF8.GetBytes(PrePage_ForDCv2);

            Array.Resize(ref temp, 8 + postValue.Length);
            Array.Copy(postValue, 0, temp, 8, postValue.Length);

            DataCenter.Transfer_ToUI("MainUI", temp);
        }

        /// <summary>
        /// Header-only command to "MainUI"; it differs from the main-function command only in its
        /// last byte.
        /// </summary>
        static public void Send_CMD_Login()
        {

            byte[] temp = new byte[] { 2, 0, 0, 1, 255, 255, 255, 4 };

            DataCenter.Transfer_ToUI("MainUI", temp);
        }

        /// <summary>
        /// Sends the same three commands as logout plus the birthday delete, then notifies "My
        /// Device". Unlike logout it does not touch local state or files.
        /// </summary>
        static public void Send_CMD_Logout()
        {
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UserLogout);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Subscribe_Delete);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Country_Delete);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DeleteBirthday);
            byte[] temp = new byte[] { 2, 0, 0, 1, 255, 255, 255, 3 };

            DataCenter.Transfer_ToUI("My Device", temp);
        }

        static public void Send_EmailData()
        {
            string csEMAIL = _st_Account.csEmail;

            if (string.IsNullOrWhiteSpace(csEMAIL) || csEMAIL == "")
                csEMAIL = "";



            try
            {
                List<string> mac_list = Get_MAC_Address1();
                if (mac_list != null)
                {
                    foreach (var item in mac_list)
                    {
                        csEMAIL += "," + item;
                    }
                }
            }
            catch (Exception e)
            {
                C_Log.Print("Send Email EX(1) " + e.ToString());
            }
            try
            {
                byte[] postValue = System.Text.UTF8Encoding.UTF8.GetBytes(csEMAIL);

                // The shared command array keeps its first eight bytes and is resized to fit each
                // new payload, so repeated calls never leave stale bytes from a longer earlier
                // payload.
                Array.Resize(ref DataCenter.CMD_LU_RegisterData_SendEmail, 8 + postValue.Length);
                Array.Copy(postValue, 0, DataCenter.CMD_LU_RegisterData_SendEmail, 8, postValue.Length);

                C_Client.SendData(9999, DataCenter.CMD_LU_RegisterData_SendEmail);
                DataCenter.Login_SendData = true;
            }
            catch (Exception e)
            {
                C_Log.Print("Send Email EX(2)" + e.ToString());
            }
        }

        /// <summary>
        /// Same lookup rules as GetKeyValue, fixed to the MachineGuid value under the Cryptography
        /// key: only a string value is returned, cut at any NUL, else "".
        /// </summary>
        static public string GetUUIDValue()
        {
            using (Microsoft.Win32.RegistryKey key = Registry_Base.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
            {
                if (key != null)
                {
                    Object key_v = key.GetValue("MachineGuid");
                    if (key_v != null)
                    {
                        if (key.GetValueKind("MachineGuid").Equals(Microsoft.Win32.RegistryValueKind.String))
                        {
                            if (key_v.ToString().IndexOf('\0') > -1)
                                return key_v.ToString().Remove(key_v.ToString().IndexOf('\0'));
                            else
                                return key_v.ToString();
                        }
                    }
                }
            }
            return "";
        }


        /// <summary>
        /// DES-encrypts data into Base64 with key and IV formed by appending a fixed four-character
        /// suffix to each argument. DES needs 8-byte keys, so DKey and Div must each be four ASCII
        /// characters; any failure returns the literal "exception".
        /// </summary>
        static public string DESEncrypt(string data, string key, string iv)
        {
            key += "ngt5";
            iv += "4e8s";

            byte[] byKey = ASCIIEncoding.ASCII.GetBytes(key);
            byte[] byIV = ASCIIEncoding.ASCII.GetBytes(iv);
            C_Log.Print("Start Code");
            try
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();

                //this is where the encrypted data will go
                MemoryStream ms = new MemoryStream();

                //set up the crypto stream to take its data from the
                //memory stream and its parameters from the DES object
                CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(byKey, byIV), CryptoStreamMode.Write);
                //set up a stream writer to write the data to the crypto stream
                StreamWriter sw = new StreamWriter(cs);
                sw.Write(data);
                sw.Flush();
                cs.FlushFinalBlock();
                sw.Flush();

                //return the encryption
                C_Log.Print("End Code");
                // GetBuffer may be larger than the written data, so only ms.Length bytes are
                // encoded.
                return Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);
            }
            catch (Exception e)
            {
                C_Log.Print("En :" + e);
                return "exception";
            }
        }
        /// <summary>
        /// Reverses DESEncrypt with the same suffixes. Any failure, such as invalid Base64, a wrong
        /// key or bad padding, returns "".
        /// </summary>
        static public string DESDecrypt(string data, string key, string iv)
        {
            key += "ngt5";
            iv += "4e8s";

            byte[] byKey = ASCIIEncoding.ASCII.GetBytes(key);
            byte[] byIV = ASCIIEncoding.ASCII.GetBytes(iv);

            try
            {
                byte[] inData = Convert.FromBase64String(data);
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                MemoryStream ms = new MemoryStream(inData);
                CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(byKey, byIV), CryptoStreamMode.Read);
                StreamReader sr = new StreamReader(cs);
                return sr.ReadToEnd();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Sets each DataCenter.DropboxSupport flag from the platform type, attached monitors, VGA
        /// support, gear list and disk models, and returns true if any device class qualifies. Gear
        /// on its own does not set the result until the combined Gear-or-SSD check below.
        /// </summary>
        static public bool IsSupportDropbox()
        {
            bool bBack = false;

            if (PlatformInfo.PlatformType == Enum_Platform.MBD)
            {
                DataCenter.DropboxSupport.MB = true;
                bBack = true;
            }
            else
            {
                DataCenter.DropboxSupport.MB = false;
            }
            if (FindMonitorDevice())
            {
                DataCenter.DropboxSupport.Monitor = true;
                bBack = true;
            }
            else
            {
                DataCenter.DropboxSupport.Monitor = false;
            }
            if (PlatformInfo.PlatformType == Enum_Platform.MIA || PlatformInfo.PlatformType == Enum_Platform.SPB)
            {
                DataCenter.DropboxSupport.SPB = true;
                bBack = true;
            }
            else
            {
                DataCenter.DropboxSupport.SPB = false;
            }
            if (DataCenter.IsSupportVGA)
            {
                DataCenter.DropboxSupport.VGA = true;
                bBack = true;
            }
            else
            {
                DataCenter.DropboxSupport.VGA = false;
            }

            if (DataCenter.str_Device != null && DataCenter.str_Device.Length != 0)
            {
                DataCenter.DropboxSupport.Gear = true;
            }
            else
            {
                DataCenter.DropboxSupport.Gear = false;
            }


            // FindDiskDrive can block for a long time, because each WMI failure sleeps one second.
            DataCenter.DropboxSupport.SSD = FindDiskDrive();

            if (DataCenter.DropboxSupport.Gear || DataCenter.DropboxSupport.SSD)
            {
                bBack = true;
            }

            if (PlatformInfo.PlatformType == Enum_Platform.NB)
            {
                DataCenter.DropboxSupport.NB = true;
                bBack = true;
            }
            else
            {
                DataCenter.DropboxSupport.NB = false;
            }
            C_Log.Print("Dropbox Support:" + bBack);
            return bBack;
        }

        /// <summary>
        /// Returns false as soon as any of four update-client keys exists (64-bit and 32-bit views,
        /// machine and user hives), and true only when none is present.
        /// </summary>
        static public bool CheckDownloadDropbox()
        {

            Microsoft.Win32.RegistryKey _Key1 = Microsoft.Win32.Registry.LocalMachine;
            Microsoft.Win32.RegistryKey _Key2 = Microsoft.Win32.Registry.CurrentUser;

            using (Microsoft.Win32.RegistryKey key = _Key1.OpenSubKey("SOFTWARE\\WOW6432Node\\DropboxUpdate\\Update\\Clients\\{CC46080E-4C33-4981-859A-BBA2F780F31E}"))
            {
                if (key != null)
                    return false;
            }


            using (Microsoft.Win32.RegistryKey key = _Key1.OpenSubKey("SOFTWARE\\DropboxUpdate\\Update\\Clients\\{CC46080E-4C33-4981-859A-BBA2F780F31E}"))
            {
                if (key != null)
                    return false;
            }

            using (Microsoft.Win32.RegistryKey key = _Key2.OpenSubKey("SOFTWARE\\WOW6432Node\\DropboxUpdate\\Update\\Clients\\{CC46080E-4C33-4981-859A-BBA2F780F31E}"))
            {
                if (key != null)
                    return false;
            }

            using (Microsoft.Win32.RegistryKey key = _Key2.OpenSubKey("SOFTWARE\\DropboxUpdate\\Update\\Clients\\{CC46080E-4C33-4981-859A-BBA2F780F31E}"))
            {
                if (key != null)
                    return false;
            }
            return true;

        }

        /// <summary>
        /// Refreshes only the monitor and gear flags. SSD is reused from the last IsSupportDropbox
        /// run, so that method must have run first for the SSD result to count.
        /// </summary>
        static public bool IsSupportDropbox_Change()
        {
            bool bBack = false;
            if (FindMonitorDevice())
            {
                DataCenter.DropboxSupport.Monitor = true;
                bBack = true;
            }
            else
            {
                DataCenter.DropboxSupport.Monitor = false;
            }
            if (DataCenter.str_Device != null && DataCenter.str_Device.Length != 0)
            {
                DataCenter.DropboxSupport.Gear = true;
            }
            else
            {
                DataCenter.DropboxSupport.Gear = false;
            }
            if (DataCenter.DropboxSupport.Gear || DataCenter.DropboxSupport.SSD)
            {
                bBack = true;
            }

            return bBack;
        }
        /// <summary>
        /// Five-character flag string in the order MB, Monitor, SPB, VGA, Gear-or-SSD. Example: MB
        /// and VGA only gives "10010". An NB platform overrides everything with "00000".
        /// </summary>
        static public string GetDropboxComb()
        {
            string comb = "";

            if (DataCenter.DropboxSupport.NB)
            {
                comb = "00000";
                C_Log.Print("Dropbox Support NB Comb:" + comb);
            }
            else
            {
                if (DataCenter.DropboxSupport.MB)
                    comb += "1";
                else
                    comb += "0";
                if (DataCenter.DropboxSupport.Monitor)
                    comb += "1";
                else
                    comb += "0";
                if (DataCenter.DropboxSupport.SPB)
                    comb += "1";
                else
                    comb += "0";
                if (DataCenter.DropboxSupport.VGA)
                    comb += "1";
                else
                    comb += "0";
                if (DataCenter.DropboxSupport.Gear || DataCenter.DropboxSupport.SSD)
                    comb += "1";
                else
                    comb += "0";

                C_Log.Print("Dropbox Support Comb:" + comb);
            }

            return comb;
        }

        /// <summary>
        /// Returns true when any disk drive model contains the vendor name (case-insensitive), and
        /// false otherwise or on failure.
        /// </summary>
        static public bool FindDiskDrive()
        {
            ManagementObjectSearcher searcher = null;
            // The loop repeats only while the searcher constructor throws: up to 31 tries with a
            // one-second pause. An error during enumeration is logged and paused, then the loop
            // ends because searcher is already set.
            for (int i = 0; searcher == null && i <= 30; i++)
            {
                try
                {

                    searcher = new ManagementObjectSearcher("SELECT Model FROM Win32_DiskDrive");

                    if (searcher != null)
                    {
                        try
                        {
                            foreach (var o in searcher.Get())
                            {
                                ManagementObject mo = (ManagementObject)o;
                                if (mo["Model"].ToString().IndexOf("PELRAVEL", StringComparison.InvariantCultureIgnoreCase) >= 0)
                                {
                                    return true;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            C_Log.Print("Disk Drive search failed.");
                            Thread.Sleep(1000);
                        }

                    }
                }
                catch (Exception)
                {
                    C_Log.Print("Disk Drive search failed.");
                    Thread.Sleep(1000);
                }
            }
            if (searcher == null)
                C_Log.Print("WMI service search failed.");
            return false;
        }

        /// <summary>
        /// Checks the root\wmi WmiMonitorID class for a monitor whose manufacturer contains either
        /// of two names. Here an outer failure resets searcher to null, so it is retried up to 31
        /// times.
        /// </summary>
        static public bool FindMonitorDevice()
        {
            ManagementObjectSearcher searcher = null;
            for (int i = 0; searcher == null && i <= 30; i++)
            {
                try
                {

                    searcher = new ManagementObjectSearcher(@"root\wmi", "SELECT InstanceName,ManufacturerName FROM WmiMonitorID");

                    if (searcher != null)
                    {
                        try
                        {
                            ManagementObjectCollection monCollection = searcher.Get();
                            for (int x = 0; x < monCollection.Count; ++x)
                            {
                                // ManufacturerName is an array of 16-bit codes; each is narrowed
                                // to a byte and decoded as UTF-8. A code above 255 throws, which
                                // the inner catch handles and then ends the loop.
                                ushort[] manufName = (ushort[])monCollection.OfType<System.Management.ManagementObject>().ElementAt(x).Properties["ManufacturerName"].Value;
                                string Manufacturer = System.Text.Encoding.UTF8.GetString(manufName.Select(t => Convert.ToByte(t)).ToArray());
                                if ((Manufacturer.IndexOf("PELRAVEL", StringComparison.InvariantCultureIgnoreCase) >= 0) || (Manufacturer.IndexOf("CND", StringComparison.InvariantCultureIgnoreCase) >= 0))
                                {
                                    return true;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            C_Log.Print("Monitor Device ID search failed.");
                            Thread.Sleep(1000);
                        }
                    }
                }
                catch (Exception)
                {
                    C_Log.Print("WMI MonitorID search failed.");
                    searcher = null;
                    Thread.Sleep(1000);
                }
            }
            if (searcher == null)
                C_Log.Print("WMI service search failed.");

            return false;
        }

        /// <summary>
        /// Sends the display LCID as UTF-8 text after the command's two-byte header, resizing the
        /// shared array to fit the payload.
        /// </summary>
        static public void WriteLCID()
        {
            byte[] postValue = System.Text.UTF8Encoding.UTF8.GetBytes(DataCenter.PlatformInfo.DisplayLCID.ToString());
            Array.Resize(ref DataCenter.CMD_LCID_Write, 2 + postValue.Length);
            Array.Copy(postValue, 0, DataCenter.CMD_LCID_Write, 2, postValue.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_LCID_Write);
        }
        /// <summary>
        /// Caches the public IP and its country once per day through the host. URL is the first
        /// Third entry in the encrypted support file. If the registry time is today, the server is
        /// asked only for the IP, and a full refresh happens only when that IP differs from the
        /// stored one; otherwise the country comes from the registry.
        /// </summary>
        static public void CompareIP()
        {            
            string URL = "";
            string filename = PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Data\MyDevice_Support.dat";

            if (System.IO.File.Exists(filename))
            {                
                foreach (ThirdSupportData ss in CS_CommonAPI.EX_JSON.JSONDeSerializer<ThirdSupport>(DESDecrypt(System.IO.File.ReadAllText(filename), DKey, Div)).Third)
                {
                    URL = ss.Url;
                    break;
                }
            }
            string data = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\My Device", "Time");
            try
            {
                // A registry time that cannot be parsed as a date throws here, and the outer catch
                // leaves everything unchanged.
                if (!string.IsNullOrEmpty(data) && Convert.ToDateTime(data).Date == DateTime.Today.Date)
                {
                    string cip = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\My Device", "IP");
                    string sip = "";
                    GetWebResponse(URL + "&Action=IP", out sip);
                    if (cip != sip)
                    {
                        sip = "";
                        GetWebResponse(URL + "&Action=IPCountry", out sip);
                        // The reply is "ip,country". With fewer than two fields, array[1] throws
                        // before anything is sent, and the outer catch ends the method.
                        string[] array = sip.Split(new string[] { @"," }, StringSplitOptions.RemoveEmptyEntries);
                        if (!string.IsNullOrEmpty(array[1]))
                        {
                            sCountryIP = array[1];
                        }

                        try
                        {
                            byte[] postValue = System.Text.UTF8Encoding.UTF8.GetBytes(array[0].ToString());
                            Array.Resize(ref DataCenter.CMD_IP_Write, 2 + postValue.Length);
                            Array.Copy(postValue, 0, DataCenter.CMD_IP_Write, 2, postValue.Length);
                            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_IP_Write);

                            byte[] postValue2 = System.Text.UTF8Encoding.UTF8.GetBytes(array[1]);
                            Array.Resize(ref DataCenter.CMD_IPCountry_Write, 2 + postValue2.Length);
                            Array.Copy(postValue2, 0, DataCenter.CMD_IPCountry_Write, 2, postValue2.Length);
                            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_IPCountry_Write);
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        DataCenter.sCountryIP = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\My Device", "IPCountry");
                    }
                }
                else
                {
                    // No entry for today: fetch IP and country, then send IP, country and the
                    // current time. A reply with only one field still sends the IP before array[1]
                    // throws, so the country and time are not written.
                    string sip = "";
                    GetWebResponse(URL + "&Action=IPCountry", out sip);
                    string[] array = sip.Split(new string[] { @"," }, StringSplitOptions.RemoveEmptyEntries);
                    try
                    {
                        byte[] postValue = System.Text.UTF8Encoding.UTF8.GetBytes(array[0].ToString());
                        Array.Resize(ref DataCenter.CMD_IP_Write, 2 + postValue.Length);
                        Array.Copy(postValue, 0, DataCenter.CMD_IP_Write, 2, postValue.Length);
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_IP_Write);

                        if (!string.IsNullOrEmpty(array[1]))
                        {
                            sCountryIP = array[1];
                        }

                        byte[] postValue2 = System.Text.UTF8Encoding.UTF8.GetBytes(array[1]);
                        Array.Resize(ref DataCenter.CMD_IPCountry_Write, 2 + postValue2.Length);
                        Array.Copy(postValue2, 0, DataCenter.CMD_IPCountry_Write, 2, postValue2.Length);
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_IPCountry_Write);

                        byte[] postValue3 = System.Text.UTF8Encoding.UTF8.GetBytes(System.DateTime.Now.ToString());
                        Array.Resize(ref DataCenter.CMD_IPtime_Write, 2 + postValue3.Length);
                        Array.Copy(postValue3, 0, DataCenter.CMD_IPtime_Write, 2, postValue3.Length);
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_IPtime_Write);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns the Windows home region as a two-letter code from the user's profile settings.
        /// </summary>
        static public string GetOSCountry()
        {
            return GlobalizationPreferences.HomeGeographicRegion;
        }


        /// <summary>
        /// Fetches a URL with GET and returns the body as ASCII text in Out_Data, with true on
        /// success. Any error prints its message to the console and returns false with Out_Data "".
        /// </summary>
        static public bool GetWebResponse(string LinkUrl, out string Out_Data)
        {
            Out_Data = "";
            try
            {
                // This setting is process-wide, so every later ServicePointManager-based request
                // in the process is limited to TLS 1.2.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                WebRequest HttpWRequest = WebRequest.Create(LinkUrl);//建立HttpWebRequest連結url
                // A null proxy sends the request directly, bypassing any system proxy, and the
                // no-cache policy forces a fresh response each time.
                HttpWRequest.Proxy = null;
                HttpWRequest.Method = "GET";
                HttpWRequest.Timeout = 30000;
                HttpWRequest.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
                using (HttpWebResponse HttpWResp = (HttpWebResponse)HttpWRequest.GetResponse())//取得response物件
                {
                    long FileSize = HttpWResp.ContentLength;
                    using (Stream HttpWStream = HttpWResp.GetResponseStream())//使用Stream方式取得網路資料
                    {
                        HttpWStream.ReadTimeout = 30000;
                        using (MemoryStream datastream = new MemoryStream())//暫存網路記憶體
                        {
                            double FileDownloadSize = 0;
                            int size = 0;
                            byte[] buffer = new byte[BufferSize];
                            do
                            {
                                // Clearing the whole buffer on every pass is not needed for
                                // correctness, since only the first size bytes are written.
                                Array.Clear(buffer, 0, BufferSize);
                                size = HttpWStream.Read(buffer, 0, buffer.Length);//讀入暫存網路記憶體
                                if (size > 0)
                                {
                                    FileDownloadSize += size;
                                    datastream.Write(buffer, 0, size);//將網路記憶體資料輸出、串流至回傳值
                                }
                            } while (size > 0);
                            // ASCII decoding turns every non-ASCII byte into '?', so this suits
                            // the plain-text replies used here but not UTF-8 content.
                            Out_Data = System.Text.Encoding.ASCII.GetString(datastream.ToArray());
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

    }
}
