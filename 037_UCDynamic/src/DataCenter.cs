/*
 * Holds the module's shared static state: references to user-control instances, product and
 * registration lists, fixed byte command arrays, and the types used to describe devices and
 * registrations. Send_ActionData is the one method that sends anything: it appends a UTF-8 string
 * to the fixed header of the shared CMD_ActionData array and passes the result to
 * C_Client.SendData. The other method, st_Registration.clean, resets most of a registration
 * record's fields. Every field is static, so all callers share and change the same values.
 */
using CS_CommonAPI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Windows.Devices.Geolocation;
using System.Windows.Threading;

namespace UC_Dynamic
{
    public static class DataCenter
    {
        /// <summary>
        /// Sends a named action by building a variable-length packet from the first eight bytes of
        /// CMD_ActionData followed by the name's UTF-8 bytes. The shared array is resized in place
        /// on every call, so its length always matches the most recent name.
        /// </summary>
        public static void Send_ActionData(string ActionDataName)
        {
            // Any exception is swallowed, including the ArgumentNullException from a null name. In
            // that case nothing is sent and the array keeps its previous contents.
            try
            {
                // The length counts encoded bytes, not characters, so a non-ASCII character adds
                // more than one byte to the packet.
                var bytes = Encoding.UTF8.GetBytes(ActionDataName);
                // Array.Resize keeps the first eight header bytes and drops or extends the tail.
                // For example, "Play" gives a 12-byte packet, and a later "Go" shrinks it to 10
                // bytes, so no earlier text is left over.
                Array.Resize(ref CMD_ActionData, 8 + bytes.Length);
                // The name is written starting at index 8, just after the header.
                Array.Copy(bytes, 0, CMD_ActionData, 8, bytes.Length);
                // The packet is passed with the fixed value 9999 as the first argument.
                C_Client.SendData(9999, CMD_ActionData);
            }
            catch { }
        }
        /// <summary>
        /// These identity values start with defaults. FeatureName and DisplayName each hold one
        /// element.
        /// </summary>
        internal static Int32 ComponentID = 0;
        internal static string ComponentName = "My Device";
        internal static string[] FeatureName = new string[1] { "My Device" };
        internal static string[] DisplayName = new string[] { "" };
        internal static Struct_PlatformInfo PlatformInfo;
        /// <summary>
        /// Starts null, and nothing in this class assigns it.
        /// </summary>
        internal static CommandHandler Transfer_ToUI = null;
        internal static StringBuilder sb = null;

        /// <summary>
        /// st_Registration is a struct, so indexing these lists returns copies. To change an item,
        /// read it, modify the copy and store it back at the same index. Calling clean() on an
        /// indexed item does not alter the stored element.
        /// </summary>
        public static List<st_Registration> _st_Registration = new List<st_Registration>();
        public static List<st_Registration> _st_Login = new List<st_Registration>();

        /// <summary>
        /// Unlike the lists above, this one starts null and must be created before items are added.
        /// </summary>
        internal static List<st_Registration> _notRegister = null;

        /// <summary>
        /// Each of these control references starts null. Code that reaches a view through them has
        /// to cope with one that has not been set.
        /// </summary>
        internal static UC_MyDevice _MyDevice = null;
        internal static UC_RegisterLogin _RegisterLogin = null;
        internal static UC_Product_Registration _Product_Registration = null;
        internal static UC_Registration_Helper _Registration_Helper = null;
        internal static UC_Registration_Helper_Category _Registration_Helper_Category = null;
        internal static UC_Product_Registration_Help _Product_Registration_Help = null;
        internal static UC_Registration_Complete _Registration_Complete = null;
        internal static UC_Product_Registration_Thanks _Product_Registration_Thanks = null;
        internal static UC_Registration_Thanks _Registration_Thanks = null;
        internal static UC_Welcome _Welcome = null;
        internal static W_RegisterPopContent _W_RegisterPopContent = null;
        internal static UC_RouterLogin _RouterLogin = null;
        internal static BriteRix.PelravelMemberCenterApi.pelravel_eShop eShop = null;

        /// <summary>
        /// A fixed string held here alongside the other shared values.
        /// </summary>
        internal static string PELRAVELCenterVersion = "2.0.43.0";
        internal static string VGA_SN = "";

        /// <summary>
        /// Product name and serial-number slots start as empty strings rather than null.
        /// </summary>
        internal static string sProductName = "";
        internal static string sMB_SerialNumber = "";
        internal static string sVGA_SerialNumber = "";
        internal static string sNB_SerialNumber = "";
        internal static string sSPB_SerialNumber = "";

        internal static Storyboard MyDevice_LoadingTransform = null;

        /// <summary>
        /// These two commands share their first seven bytes and differ only in the last one.
        /// </summary>
        internal static byte[] CMD_LU_RegisterData = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x07, 0x01 };
        internal static byte[] CMD_LU_RegisterData_SendEmail = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x07, 0x02 };

        /// <summary>
        /// These fields mix two sizes of byte command: fixed eight-byte arrays and two-byte codes.
        /// None of them are readonly, so any code in the assembly can replace or modify them.
        /// </summary>
        internal static bool Login_SendData = false;
        internal static byte[] CMD_InitCountry = { 0x00, 0x04 };
        internal static byte[] CMD_GetCountry = { 0x00, 0x05 };
        internal static byte[] CMD_Change_UIStyle_Dark = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05 };
        internal static byte[] CMD_Change_UIStyle_Light = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06 };
        internal static byte[] CheckBox_ExpandSwitch_Checked = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x03 };
        internal static byte[] CheckBox_ExpandSwitch_Unchecked = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x04 };
        internal static byte[] CMD_ShowDevice = { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x05 };
        internal static byte[] CMD_Show_GamingOSD = { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x08 };

        internal static byte[] CMD_Change_UIStyle_Language = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };
        internal static byte[] CMD_Login = { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x04 };
        internal static byte[] CMD_Login_Click = { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x02 };
        internal static byte[] CMD_LastPage_My_Device = { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x0D };
        internal static byte[] CMD_Direct_My_Device = { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x0E };
        internal static byte[] CMD_Register_My_Device = { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x0F };
        internal static byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        internal static byte[] CMD_RouterList = { 0x00, 0x06 };
        internal static byte[] CMD_GetVGAData = { 0x00, 0x01 };
        internal static byte[] CMD_RouterName = { 0x00, 0x07 };
        internal static byte[] CMD_UserLogin = { 0x00, 0x08 };
        internal static byte[] CMD_UserLogout = { 0x00, 0x09 };

        /// <summary>
        /// This is a template that Send_ActionData mutates. Only its first eight bytes stay fixed,
        /// and its length after the first send depends on the last action name.
        /// </summary>
        internal static byte[] CMD_ActionData = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };
        internal static byte[] CMD_Subscribe_On = { 0x02, 0x01, 0x01, 0x00, 0xFF, 0xFF, 0xFF, 0x01 };
        internal static byte[] CMD_Subscribe_Off = { 0x02, 0x01, 0x01, 0x00, 0xFF, 0xFF, 0xFF, 0x02 };
        internal static byte[] CMD_Setting_Page = { 0x02, 0x01, 0x01, 0x00, 0xFF, 0xFF, 0xFF, 0x03 };
        internal static byte[] CMD_JoinNow = { 0x02, 0x01, 0x01, 0x00, 0xFF, 0xFF, 0xFF, 0x04 };
        internal static byte[] CMD_MyDevice_Show_FrontPage = { 0x02, 0x01, 0x01, 0x00, 0xFF, 0xFF, 0xFF, 0x05 };

        internal static byte[] CMD_Subscribe_Write = { 0x00, 0x0A };
        internal static byte[] CMD_Subscribe_Delete = { 0x00, 0x0B };
        internal static byte[] CMD_Country_Write = { 0x00, 0x0C };
        internal static byte[] CMD_Country_Delete = { 0x00, 0x0D };
        internal static byte[] CMD_LCID_Write = { 0x00, 0x11 };
        internal static byte[] CMD_IPtime_Write = { 0x00, 0x12 };
        internal static byte[] CMD_IP_Write = { 0x00, 0x13 };
        internal static byte[] CMD_IPCountry_Write = { 0x00, 0x14 };
        internal static byte[] CMD_GetVGASN = { 0x00, 0x15 };
        internal static byte[] CMD_WriteEShop = { 0x00, 0x16 };
        internal static byte[] CMD_DegreeChange = { 0x00, 0x1A };
        internal static byte[] CMD_WriteBirthday = { 0x00, 0x1B };
        internal static byte[] CMD_DeleteBirthday = { 0x00, 0x1C };
        internal static byte[] CMD_CallSSDP = { 0x00, 0x20 };
        internal static byte[] CMD_WriteCN_On = { 0x00, 0x21 };
        internal static byte[] CMD_WriteCN_Off = { 0x00, 0x22 };
        internal static byte[] CMD_WriteUserbuy = { 0x00, 0x23 };
        internal static byte[] CMD_Error = { 0x00, 0x24 };
        internal static byte[] CMD_ErrorTime = { 0x00, 0x25 };
        internal static byte[] CMD_CheckError = { 0x00, 0x26 };
        internal static byte[] CMD_ErrorClear = { 0x00, 0x27 };
        /// <summary>
        /// Show and hide for the pop-window mask differ only in their final byte.
        /// </summary>
        internal static byte[] CMD_Show_PopWindow_Mask = { 7, 1, 1, 1, 0x01, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_Hide_PopWindow_Mask = { 7, 1, 1, 1, 0x01, 0x00, 0x00, 0x02 };

        /// <summary>
        /// The registration list is created empty when the class is first initialised.
        /// </summary>
        internal static List<st_Registration> str_Product = new List<st_Registration>();
        internal static bool bMyDevice = false;
        internal static string sCountryIP = "";
        internal static bool bWaitVGA = false;

        internal static string DropboxLandingUrl = "";
        /// <summary>
        /// Every flag is false on a new instance until it is set.
        /// </summary>
        public class Dropbox_Support
        {
            public bool Support { get; set; }
            public bool NB { get; set; }
            public bool MB { get; set; }
            public bool Monitor { get; set; }
            public bool Gear { get; set; }
            public bool SSD { get; set; }
            public bool SPB { get; set; }
            public bool VGA { get; set; }
        }
        /// <summary>
        /// Created eagerly, so it is never null unless it is reassigned.
        /// </summary>
        public static Dropbox_Support DropboxSupport = new Dropbox_Support();

        /// <summary>
        /// A flat record of string properties, all null until assigned.
        /// </summary>
        public class ProductDetail
        {
            public string email { get; set; }
            public string SN { get; set; }
            public string purchase_date { get; set; }
            public string where_to_buy { get; set; }
            public string store_name { get; set; }
            public string country { get; set; }
            public string language { get; set; }
            public string mac { get; set; }
            public string sid { get; set; }
        }

        /// <summary>
        /// Starts as an empty list shared by all callers.
        /// </summary>
        public static List<ProductDetail> Product_Detail = new List<ProductDetail>();

        /// <summary>
        /// Constructed with an empty string when the class is first initialised, and shared
        /// afterwards.
        /// </summary>
        internal static BriteRix.PelravelMemberCenterApi _api = new BriteRix.PelravelMemberCenterApi("");

        public static string CountryLink = "";

        /// <summary>
        /// MB is the first member and so the default value. A default st_Registration therefore has
        /// type MB.
        /// </summary>
        public enum REGISTER_PRODUCT_TYPE
        {
            MB,
            VGA,
            NB,
            MONITOR,
            WORKSTATION,
            DESKTOP,
            VORTEX,
            AIO,
            GEAR,
            ROUTER,
            OTHER
        };

        /// <summary>
        /// Pairs a product name with its product type.
        /// </summary>
        public struct st_Device
        {
            public string Product_Name;
            public REGISTER_PRODUCT_TYPE Product_Type;
        };

        /// <summary>
        /// A registration record. In a default instance every string field is null, every bool is
        /// false, ID and ErrorCode are 0, and type is MB.
        /// </summary>
        public struct st_Registration
        {
            public Boolean bIsRegistered;
            public String is_register;
            public REGISTER_PRODUCT_TYPE type;
            public String csProductName;
            public String csProductPicPath;
            public String csSerialNumber;
            public String csExternalCode;
            public String csPurchaseDate;
            public String csWhere_to_buy;
            public String csStore;
            public String csCountry;
            public String csReserve;
            public String free_warranty_with_survey;
            public String have_survey;
            public String buy_prove;
            public String FirstName;
            public String LastName;
            public String Address;
            public String Telephone;
            public bool is_exists;
            public string register_date;
            public bool verification;
            public int ID;
            public string csVisible;
            public string WebType;
            public string chk;
            public bool bRouter;
            public string csSurvey;
            public string csRedeem;
            public string Azure_where_to_buy;
            public GalreLio.SSDP_Device router;
            public BriteRix.PelravelMemberCenterApi.pelravel_member_matchevent_data[] match;
            public bool IsSupportDropbox;
            public int ErrorCode;
            public bool WebCheck;

            /// <summary>
            /// Resets the listed strings to "" and the listed flags to false. It leaves type, ID,
            /// ErrorCode, the name, address and telephone fields, buy_prove, WebType, chk,
            /// csRedeem, Azure_where_to_buy, bRouter, IsSupportDropbox, router and match unchanged.
            /// Reusing a record after clean() therefore keeps those values.
            /// </summary>
            public void clean()
            {
                bIsRegistered = false;
                is_register = "";
                csProductName = "";
                csProductPicPath = "";
                csSerialNumber = "";
                csExternalCode = "";
                csPurchaseDate = "";
                csWhere_to_buy = "";
                csStore = "";
                csCountry = "";
                csVisible = "";
                csReserve = "";
                free_warranty_with_survey = "";
                have_survey = "";
                csSurvey = "";
                register_date = "";
                verification = false;
                is_exists = false;
                WebCheck = false;
            }
        };
        /// <summary>
        /// These flags start false and are changed only by assignment from outside this class.
        /// </summary>
        internal static bool bAdobe_Ready = false;
        internal static bool bAdobe = false;
        internal static bool IsSupportVGA = false;

        /// <summary>
        /// Both arrays start null rather than empty, so readers must check for null before using
        /// them.
        /// </summary>
        internal static string[] str_Device = null;
        internal static string[] str_GamingOSD = null;

        internal static string Register_ForAI = "";

        /// <summary>
        /// Four string fields, all null by default.
        /// </summary>
        public struct st_Device_DES
        {
            public string csEmail;
            public string DES_SN;
            public string old_SN;
            public string changeType;
        };

        /// <summary>
        /// Starts at 0, and 0 is also the value seen before anything assigns it.
        /// </summary>
        public static int GameBarVersion = 0;

        /// <summary>
        /// False by default until code assigns it.
        /// </summary>
        internal static bool isArm64 = false;
    }
}
