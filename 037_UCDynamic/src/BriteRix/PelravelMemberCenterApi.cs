/*
 * Wraps a member-account web service. It fetches and caches a service-level JWT and a per-user
 * token, then sends them as Bearer credentials for sign-up, login, profile, product lookup and
 * registration, redemption and subscription calls. changeUrl loads the endpoint addresses and
 * service credentials and must run before any request. All token state lives in one
 * pelravel_member_token, which the constructor can restore from JSON. Each public method builds a
 * body, sends it through one of four blocking HTTP helpers, parses the reply and treats
 * return_code "00" as success; otherwise it reparses the reply as an error type and logs it.
 * Successful calls push results into shared DataCenter and Class_Login state, and several also
 * write command buffers sent with C_Client.SendData.
 */
using CS_CommonAPI;
using ixleRex;
using C_Log = ixleRex.C_Log;
using System;
using System.Text;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using UC_Dynamic;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using static UC_Dynamic.DataCenter;
using static UC_Dynamic.Class_Login;
using DataCenter = UC_Dynamic.DataCenter;
using StringEncryptDecrypt = ALRODEX_Manager.StringEncryptDecrypt;
using System.IO;
using System.Management;
using System.Web.Script.Serialization;

namespace BriteRix
{
    /// <summary>
    /// Each instance keeps its own token cache. The login and sign-up paths call
    /// getUserToken_Profile on DataCenter._api rather than on this, so they see the token just
    /// stored only when DataCenter._api is this same object.
    /// </summary>
    public class PelravelMemberCenterApi {

        #region Private params
        /// <summary>
        /// Empty until changeUrl fills it. Every endpoint method appends a path that starts with a
        /// slash, such as "/login", directly to this value.
        /// </summary>
        private string request_url = "";
        /// <summary>
        /// Full address of the service-token endpoint. changeUrl sets it together with the
        /// credential pair, and only getJWTToken reads it.
        /// </summary>
        private string jwt_url = "";
        /// <summary>
        /// This field and jwt_password are sent as the "username" and "key" form fields by
        /// getJWTToken; both come from the native Return_WebInfo_Member call in changeUrl.
        /// </summary>
        private string jwt_username = "";
        private string jwt_password = "";
        /// <summary>
        /// Single store for both tokens and their start times. It starts with null tokens and
        /// DateTime.MinValue times, so the first refresh path always contacts the service. Methods
        /// replace its properties in place, and ClearUserToken nulls only the user token.
        /// </summary>
        private pelravel_member_token token = new pelravel_member_token();
        /// <summary>
        /// Written only by getUserToken_Login on a reply whose code is not "00", and not reset on
        /// success. It therefore holds the most recent login failure code until a later failure
        /// overwrites it.
        /// </summary>
        public string sLoginErrorCode = "";
        #endregion

        #region Class methods
        /// <summary>
        /// The class construct - only use when there is a jwt_token or user_token is exist
        /// </summary>
        /// <param name="_token">json string for user token value</param>
        public PelravelMemberCenterApi(string _token = "")
        {
            // An empty argument keeps the fresh token object. A non-empty string is parsed as JSON
            // of pelravel_member_token, and a parse failure is ignored, so the instance then
            // starts with empty tokens.
            if (!string.IsNullOrEmpty(_token))
            {
                // recover the token
                try { token = JavaScriptDeserialize<pelravel_member_token>(_token); }
                catch (Exception) { }
            }
        }
        #endregion

        #region getJWTToken
        /// <summary>
        /// Returns true when a service token exists and is under two hours old; otherwise it
        /// requests a new one. Example: a token stamped 10:00 is reused at 11:59 because its age, 1
        /// h 59 min, is under the limit. At 12:00 the age equals two hours, the &lt; test fails,
        /// and a new token is requested. Callers ignore the result and test token.jwt_token
        /// themselves.
        /// </summary>
        private bool getJWTToken() {
            if (token.jwt_token != null && (DateTime.Now - token.dt_jwt_token_start) < TimeSpan.FromHours(2)) { // 2 hours valid
                return true;
            }

            string ret_response = null;
            // API_Request sends these as multipart form fields, not as JSON. The "source" field is
            // always "oauth".
            var ret_body = new Dictionary<string, string>
            {
                { "username", jwt_username },
                { "key", jwt_password },
                { "source", "oauth" },
            };
            // No bearer token is passed, so this request carries no Authorization header.
            ret_response = API_Request("POST", null, jwt_url, ret_body, 30000); // use std api for timeout==30s since one response wait at least 9 sec
            // An empty string means the helper caught a transport error or a timeout, so there is
            // nothing to parse.
            if (!string.IsNullOrEmpty(ret_response))
            {
                try
                {
                    jwt_token ret_obj = JavaScriptDeserialize<jwt_token>(ret_response);
                    // Success here is a case-insensitive "success" status. The member endpoints
                    // instead judge success by return_code "00".
                    if (ret_obj != null && ret_obj.status != null && ret_obj.status.Equals("success", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The start time is stamped locally rather than read from the reply, so
                        // the two-hour window counts from when this client received the token.
                        token.dt_jwt_token_start = DateTime.Now;
                        token.jwt_token = ret_obj.token;
                        return true;
                    }
                    else C_Log.Print("get token failed.");
                }
                catch (Exception ex)
                {
                    C_Log.Print("get token error : " + ex.Message);
                }
            }
            else C_Log.Print("get token no response.");

            // On any failure the earlier token and its timestamp are left untouched.
            return false;
        }
        #endregion

        #region changeUrl
        /// <summary>
        /// Loads the endpoint addresses and credentials from the native library that matches the
        /// process architecture. When Country is true, it then rewrites the host part of both URLs
        /// to the regional alternative. Calling it with true and then with false reloads the
        /// originals first, so the rewrite never stacks and the second call restores the default
        /// hosts.
        /// </summary>
        public void changeUrl(bool Country)
        {
            // DataCenter.isArm64 selects between two native wrappers that expose the same three
            // calls with the same out-parameter order.
            if (DataCenter.isArm64)
            {
                UC_Dynamic.Define_Dll_ARM64.Return_WebToken_Member(out jwt_url);
                UC_Dynamic.Define_Dll_ARM64.Return_WebInfo_Member(out jwt_username, out jwt_password);
                request_url = UC_Dynamic.Define_Dll_ARM64.Return_URL_Member();

            }
            else
            {
                UC_Dynamic.Define_Dll.Return_WebToken_Member(out jwt_url);
                UC_Dynamic.Define_Dll.Return_WebInfo_Member(out jwt_username, out jwt_password);
                request_url = UC_Dynamic.Define_Dll.Return_URL_Member();
            }
            if (Country)
            {
                // String.Replace changes every occurrence and does nothing when the segment is
                // absent, so a URL that lacks that host segment is left as it is.
                request_url = request_url.Replace(".global.example/", ".china.example/");
                jwt_url = jwt_url.Replace(".global.example/", ".china.example/");
            }
        }
        #endregion

        #region Clear user token
        /// <summary>
        /// Only the user token is nulled; its timestamp and the service token stay. The next login,
        /// sign-up or email check finds the token null and goes to the service instead of returning
        /// the cached true.
        /// </summary>
        public void ClearUserToken() {
            token.user_token = null;
        }
        #endregion

        #region getUserToken_SignUp
        /// <summary>
        /// Registers a new account from the fields in Class_Login._st_Account and, on success,
        /// adopts the returned user token as a login does. A user token younger than 365 days
        /// short-circuits the whole call with true, so a fresh sign-up needs ClearUserToken first.
        /// bUS_Canada adds the area, city, zipcode and address fields to the body.
        /// </summary>
        public bool getUserToken_SignUp(bool bUS_Canada, string source, string source_id, bool reward)
        {
            if (token.user_token != null && (DateTime.Now - token.dt_user_token_start) < TimeSpan.FromDays(365))
            { // 365 days valid
                return true;
            }

            // The return value is ignored; the null check below decides whether a service token is
            // available.
            getJWTToken();

            if (token != null && token.jwt_token != null)
            {
                // The bEdm flag is sent as the string "1" or "0" under "edm".
                int edm = 0;
                if (Class_Login._st_Account.bEdm)
                {
                    edm = 1;
                }
                else
                {
                    edm = 0;
                }
                
                
                
                string ret_response = null;

                string csLang;
                // The language code from Class_Login.Get_Language is sent unchanged in both body
                // variants.
                csLang = Class_Login.Get_Language();
                Dictionary<string, object> body_dict;
                if (bUS_Canada)
                {
                    // Both passwords go through ToMD5 and are lower-cased, so only lower-case hex
                    // digests are sent; a digest that starts "A1F" goes out as "a1f".
                    body_dict = new Dictionary<string, object>
                    {
                        { "email", Class_Login._st_Account.csEmail },
                        { "password", ToMD5(Class_Login._st_Account.csPassword).ToLower() },
                        { "confirm_password", ToMD5(Class_Login._st_Account.csConfirmPassword).ToLower() },
                        { "first_name", Class_Login._st_Account.csFirstName },
                        { "last_name", Class_Login._st_Account.csLastName },
                        { "country", Class_Login._st_Account.csCountry },
                        { "area", Class_Login._st_Account.csState },
                        { "city", Class_Login._st_Account.csCity },
                        { "zipcode", Class_Login._st_Account.csZipcode },
                        { "address", Class_Login._st_Account.csAddress },
                        { "language", csLang },
                        { "edm", edm.ToString() }
                    };
                }
                else
                {
                    body_dict = new Dictionary<string, object>
                    {
                        { "email", Class_Login._st_Account.csEmail },
                        { "password", ToMD5(Class_Login._st_Account.csPassword).ToLower() },
                        { "confirm_password", ToMD5(Class_Login._st_Account.csConfirmPassword).ToLower() },
                        { "first_name", Class_Login._st_Account.csFirstName },
                        { "last_name", Class_Login._st_Account.csLastName },
                        { "country", Class_Login._st_Account.csCountry },
                        { "language", csLang },
                        { "edm", edm.ToString() }
                    };
                }
                // Country names are compared exactly and case-sensitively, so "taiwan" would not
                // add the tel field. A null csCountry throws here, outside the try block, and the
                // exception reaches the caller.
                if(Class_Login._st_Account.csCountry.Equals("Russia") || (Class_Login._st_Account.csCountry.Equals("Taiwan")))
                {
                    body_dict.Add("tel", Class_Login._st_Account.csTelephone);
                }    
                // Any source other than exactly "default" adds both source and source_id, even
                // when source_id is empty.
                if (!source.Equals("default"))
                {
                    body_dict.Add("source", source);
                    body_dict.Add("source_id", source_id);
                }

                // reward is always present in the body, as "1" or "0".
                if (reward)
                {
                    body_dict.Add("reward", "1");
                }
                else
                {
                    body_dict.Add("reward", "0");
                }

                // API_Request_Object serializes the dictionary to one JSON object and sends the
                // service token as the Bearer credential.
                ret_response = API_Request_Object("POST", token.jwt_token, request_url + "/signUp", body_dict, 30000); // use std api for timeout==30s since one response wait at least 9 sec
                if (!string.IsNullOrEmpty(ret_response))
                {
                    try
                    {
                        pelravel_member_user_token ret_obj = JavaScriptDeserialize<pelravel_member_user_token>(ret_response);
                        // Only return_code "00" with a non-null data block counts as success. A
                        // "00" reply without data falls through to return false, and nothing is
                        // logged.
                        if (ret_obj != null && ret_obj.return_code != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (ret_obj.data != null)
                            {
                                // The timestamp is set before the token, so the 365-day checks in
                                // the other methods measure from this moment.
                                token.dt_user_token_start = DateTime.Now;
                                token.user_token = ret_obj.data.token;

                                //Write user token
                                byte[] bToken = Encoding.UTF8.GetBytes(token.user_token);
                                // Array.Resize keeps the first two bytes of CMD_UserLogin, and the
                                // UTF-8 token fills the array from index 2. For a 40-byte token
                                // the array becomes 42 bytes long. A longer previous payload is
                                // cut to that length, so no stale bytes remain.
                                Array.Resize(ref DataCenter.CMD_UserLogin, 2 + bToken.Length);
                                Array.Copy(bToken, 0, DataCenter.CMD_UserLogin, 2, bToken.Length);
                                // The rebuilt buffer is sent at once to ComponentID. The next
                                // write of this command again starts from its current first two
                                // bytes.
                                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UserLogin);
                                // A successful sign-up always marks the account as not a member
                                // and clears bMyDevice, whatever the reply says.
                                DataCenter.bMyDevice = false;
                                Class_Login._st_Account.isMember = false;
                                //Write user subscribe
                                byte[] bSubscribe;
                                // subscribe from the reply is written as the single byte "1" or
                                // "0", using the same two-byte-prefix layout as the token.
                                if(ret_obj.data.subscribe)
                                    bSubscribe = Encoding.UTF8.GetBytes("1");
                                else
                                    bSubscribe = Encoding.UTF8.GetBytes("0");
                                Array.Resize(ref DataCenter.CMD_Subscribe_Write, 2 + bSubscribe.Length);
                                Array.Copy(bSubscribe, 0, DataCenter.CMD_Subscribe_Write, 2, bSubscribe.Length);
                                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Subscribe_Write);

                                // The profile is fetched after both writes, through
                                // DataCenter._api; its result does not affect this method's return
                                // value.
                                DataCenter._api.getUserToken_Profile();

                                return true;
                            }
                        }
                        else
                        {
                            // Failure replies are reparsed as pelravel_member_error_type2 so that
                            // each return_message entry gets its own log line. If return_message
                            // is null, reading its Length throws, and the catch below logs the raw
                            // reply instead.
                            pelravel_member_error_type2 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type2>(ret_response);
                            if (ret_obj_error != null)
                            {
                                C_Log.Print("get user token failed. [SignUp] " + ret_obj_error.return_code);
                                if (ret_obj_error.return_message.Length > 0)
                                {
                                    for (int i = 0; i < ret_obj_error.return_message.Length; i++)
                                    {
                                        C_Log.Print("get user token failed. [SignUp] (" + ret_obj_error.return_message[i] + ")");
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any parse error, including a body that is not JSON such as an HTML error
                        // page, ends here, and the method returns false.
                        C_Log.Print("get user token error [SignUp] : " + ret_response);
                    }
                }
                else C_Log.Print("get user token no response. [SignUp]");
            }

            return false; 

        }
        #endregion

        #region getUserToken_Login
        /// <summary>
        /// Logs in either by email and MD5-hashed password (csSource "default") or by an external
        /// source id; for "facebook" it also adds facebookList. On success it stores the user
        /// token, pushes the token and subscription flag through C_Client, copies the reply's
        /// country into _st_Account and sets membership. On failure it records the error code in
        /// sLoginErrorCode. A user token under 365 days old returns true at once, and the arguments
        /// are then ignored.
        /// </summary>
        public bool getUserToken_Login(string user_email, string user_password, string csSource, string csSourceID, List<Class_User.FacebookInfo> facebookList)
        {
            if (token.user_token != null && (DateTime.Now - token.dt_user_token_start) < TimeSpan.FromDays(365))
            { // 365 days valid
                return true;
            }

            getJWTToken();

            if (token != null && token.jwt_token != null)
            {
                string ret_response = null;

                // This empty dictionary is always replaced by one of the two initialisers below.
                Dictionary<string, object> body_dict = new Dictionary<string, object>();

                // The == comparison is ordinal and case-sensitive, so "Default" takes the
                // external-source branch and sends no password.
                if (csSource == "default")
                {
                    // Normal
                    body_dict = new Dictionary<string, object>
                    {
                        { "email", user_email },
                        { "password", ToMD5(user_password).ToLower() }
                    };
                }
                else
                {
                    // SN / Facebook
                    body_dict = new Dictionary<string, object>
                    {
                        { "email", user_email },
                        { "source", csSource },
                        { "source_id",csSourceID },
                    };
                    // Only the exact value "facebook" attaches the list; other external sources
                    // send just email, source and source_id.
                    if (csSource == "facebook")
                    {
                        body_dict.Add("facebook", facebookList);
                    }
                }

                // The request carries the service token, not a user token, because the user token
                // is what this call obtains.
                ret_response = API_Request_Object("POST", token.jwt_token, request_url + "/login", body_dict, 30000); // use std api for timeout==30s since one response wait at least 9 sec

                if (!string.IsNullOrEmpty(ret_response))
                {
                    try
                    {
                        pelravel_member_user_token ret_obj = JavaScriptDeserialize<pelravel_member_user_token>(ret_response);
                        if (ret_obj != null && ret_obj.return_code != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (ret_obj.data != null)
                            {
                                token.dt_user_token_start = DateTime.Now;
                                token.user_token = ret_obj.data.token;
                                //Write user token
                                byte[] bToken = Encoding.UTF8.GetBytes(token.user_token);
                                Array.Resize(ref DataCenter.CMD_UserLogin, 2 + bToken.Length);
                                Array.Copy(bToken, 0, DataCenter.CMD_UserLogin, 2, bToken.Length);
                                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UserLogin);

                                //Write user subscribe
                                byte[] bSubscribe;
                                if (ret_obj.data.subscribe)
                                    bSubscribe = Encoding.UTF8.GetBytes("1");
                                else
                                    bSubscribe = Encoding.UTF8.GetBytes("0");
                                Array.Resize(ref DataCenter.CMD_Subscribe_Write, 2 + bSubscribe.Length);
                                Array.Copy(bSubscribe, 0, DataCenter.CMD_Subscribe_Write, 2, bSubscribe.Length);
                                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Subscribe_Write);

                                //Update Country
                                Class_Login._st_Account.csCountry = ret_obj.data.country;
                                // Membership is read from is_member only for password logins: 0
                                // marks a non-member and clears bMyDevice, and any other number
                                // marks a member. External-source logins are always treated as
                                // members and leave bMyDevice unchanged.
                                if (csSource == "default")
                                {
                                    if(ret_obj.data.is_member == 0)
                                    {
                                        Class_Login._st_Account.isMember = false;
                                        DataCenter.bMyDevice = false;
                                    }
                                    else
                                    {
                                        Class_Login._st_Account.isMember = true;
                                    }       
                                }
                                else
                                {
                                    Class_Login._st_Account.isMember = true;
                                }
                                C_Log.Print("IsMember:" + Class_Login._st_Account.isMember.ToString() + " | bMyDevice" + DataCenter.bMyDevice.ToString());
                                // The profile is fetched after every successful login here.
                                // getUserToken_MD5Login fetches it only when the birthday registry
                                // value is missing.
                                DataCenter._api.getUserToken_Profile();

                                return true;
                            }
                        }
                        else
                        {
                            // Failure bodies are reparsed as pelravel_member_error_type1, and
                            // their return_code is kept in sLoginErrorCode for the caller.
                            pelravel_member_error_type1 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type1>(ret_response);
                            if (ret_obj_error != null)
                            {
                                C_Log.Print("get user token failed. [Login] " + ret_obj_error.return_code);
                                C_Log.Print("get user token failed. [Login] " + (ret_obj_error.return_message == null ? "" : ret_obj_error.return_message.ToString()));
                                sLoginErrorCode = ret_obj_error.return_code;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions end here, for example when the body is not JSON, and
                        // sLoginErrorCode is then left as it was.
                        C_Log.Print("get user token error [Login] : " + ret_response);
                    }
                }
                else C_Log.Print("get user token no response. [Login]");
            }

            return false;
        }
        #endregion
        /// <summary>
        /// Sends the same /login request as getUserToken_MD5Login but skips the 365-day cache
        /// check. It therefore always contacts the service and, on success, always replaces the
        /// stored user token. The password is only lower-cased, not passed through ToMD5.
        /// Membership follows is_member for every source. It sends the token and subscription
        /// commands but never fetches the profile.
        /// </summary>
        public bool getUserToken_VerifyLogin(string user_email, string user_password, string csSource, string csSourceID, List<Class_User.FacebookInfo> facebookList)
        {
           
            // Refreshes the service token when it is older than two hours, because the login
            // request needs it as the Bearer credential.
            getJWTToken();

            if (token != null && token.jwt_token != null)
            {
                string ret_response = null;

                Dictionary<string, object> body_dict = new Dictionary<string, object>();

                // As in getUserToken_Login, only the exact string "default" selects the password
                // branch.
                if (csSource == "default")
                {
                    // Normal
                    body_dict = new Dictionary<string, object>
                    {
                        { "email", user_email },
                        { "password", user_password.ToLower() }
                    };
                }
                else
                {
                    // SN / Facebook
                    body_dict = new Dictionary<string, object>
                    {
                        { "email", user_email },
                        { "source", csSource },
                        { "source_id",csSourceID },
                    };
                    if (csSource == "facebook")
                    {
                        body_dict.Add("facebook", facebookList);
                    }
                }

                ret_response = API_Request_Object("POST", token.jwt_token, request_url + "/login", body_dict, 30000); // use std api for timeout==30s since one response wait at least 9 sec

                if (!string.IsNullOrEmpty(ret_response))
                {
                    try
                    {
                        pelravel_member_user_token ret_obj = JavaScriptDeserialize<pelravel_member_user_token>(ret_response);
                        if (ret_obj != null && ret_obj.return_code != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (ret_obj.data != null)
                            {
                                //Update Country
                                Class_Login._st_Account.csCountry = ret_obj.data.country;
                                // Country and membership are applied before the token is stored;
                                // is_member 0 also clears bMyDevice.
                                if (ret_obj.data.is_member == 0)
                                {
                                    Class_Login._st_Account.isMember = false;
                                    DataCenter.bMyDevice = false;
                                }
                                else
                                {
                                    Class_Login._st_Account.isMember = true;
                                }
                                C_Log.Print("Verify Member:" + Class_Login._st_Account.isMember.ToString());

                                // Storing a new token resets the 365-day window used by the cached
                                // paths of the other login methods.
                                token.dt_user_token_start = DateTime.Now;
                                token.user_token = ret_obj.data.token;

                                //Write user token
                                byte[] bToken = Encoding.UTF8.GetBytes(token.user_token);
                                Array.Resize(ref DataCenter.CMD_UserLogin, 2 + bToken.Length);
                                Array.Copy(bToken, 0, DataCenter.CMD_UserLogin, 2, bToken.Length);
                                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UserLogin);

                                //Write user subscribe
                                byte[] bSubscribe;
                                if (ret_obj.data.subscribe)
                                    bSubscribe = Encoding.UTF8.GetBytes("1");
                                else
                                    bSubscribe = Encoding.UTF8.GetBytes("0");
                                Array.Resize(ref DataCenter.CMD_Subscribe_Write, 2 + bSubscribe.Length);
                                Array.Copy(bSubscribe, 0, DataCenter.CMD_Subscribe_Write, 2, bSubscribe.Length);
                                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Subscribe_Write);

                                return true;
                            }
                        }
                        else
                        {
                            pelravel_member_error_type1 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type1>(ret_response);
                            if (ret_obj_error != null)
                            {
                                C_Log.Print("get user token failed. [MD5Login] " + ret_obj_error.return_code);
                                C_Log.Print("get user token failed. [MD5Login] " + (ret_obj_error.return_message == null ? "" : ret_obj_error.return_message.ToString()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("get user token error [MD5Login] : " + ret_response);
                    }
                }
                else C_Log.Print("get user token no response. [MD5Login]");
            }

            return false;
        }
        #region getUserToken_MD5Login
        /// <summary>
        /// Logs in with user_password lower-cased but not passed through ToMD5, unlike
        /// getUserToken_Login. A cached user token under 365 days old returns true before any
        /// request. On success it applies country and membership from is_member for any source,
        /// stores the token and sends the token and subscription commands. It fetches the profile
        /// only when the registry has no Birthday value.
        /// </summary>
        public bool getUserToken_MD5Login(string user_email, string user_password, string csSource, string csSourceID, List<Class_User.FacebookInfo> facebookList)
        {
            if (token.user_token != null && (DateTime.Now - token.dt_user_token_start) < TimeSpan.FromDays(365))
            { // 365 days valid
                return true;
            }

            getJWTToken();

            if (token != null && token.jwt_token != null)
            {
                string ret_response = null;

                Dictionary<string, object> body_dict = new Dictionary<string, object>();

                // Only the exact string "default" sends a password; other sources rely on source
                // and source_id.
                if (csSource == "default")
                {
                    // Normal
                    body_dict = new Dictionary<string, object>
                    {
                        { "email", user_email },
                        { "password", user_password.ToLower() }
                    };
                }
                else
                {
                    // SN / Facebook
                    body_dict = new Dictionary<string, object>
                    {
                        { "email", user_email },
                        { "source", csSource },
                        { "source_id",csSourceID },
                    };
                    if (csSource == "facebook")
                    {
                        body_dict.Add("facebook", facebookList);
                    }
                }
                
                ret_response = API_Request_Object("POST", token.jwt_token, request_url + "/login", body_dict, 30000); // use std api for timeout==30s since one response wait at least 9 sec

                if (!string.IsNullOrEmpty(ret_response))
                {
                    try
                    {
                        pelravel_member_user_token ret_obj = JavaScriptDeserialize<pelravel_member_user_token>(ret_response);
                        if (ret_obj != null && ret_obj.return_code != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (ret_obj.data != null)
                            {
                                //Update Country
                                Class_Login._st_Account.csCountry = ret_obj.data.country;
                                if(ret_obj.data.is_member == 0)
                                {
                                    Class_Login._st_Account.isMember = false;
                                    DataCenter.bMyDevice = false;
                                }    
                                else
                                {
                                    Class_Login._st_Account.isMember = true;
                                }    
                                   
                                // The token and its start time are stored after the account
                                // fields, then pushed to ComponentID in the same two-byte-prefix
                                // layout as the other login paths.
                                token.dt_user_token_start = DateTime.Now;
                                token.user_token = ret_obj.data.token;

                                //Write user token
                                byte[] bToken = Encoding.UTF8.GetBytes(token.user_token);
                                Array.Resize(ref DataCenter.CMD_UserLogin, 2 + bToken.Length);
                                Array.Copy(bToken, 0, DataCenter.CMD_UserLogin, 2, bToken.Length);
                                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UserLogin);

                                //Write user subscribe
                                byte[] bSubscribe;
                                if (ret_obj.data.subscribe)
                                    bSubscribe = Encoding.UTF8.GetBytes("1");
                                else
                                    bSubscribe = Encoding.UTF8.GetBytes("0");
                                Array.Resize(ref DataCenter.CMD_Subscribe_Write, 2 + bSubscribe.Length);
                                Array.Copy(bSubscribe, 0, DataCenter.CMD_Subscribe_Write, 2, bSubscribe.Length);
                                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Subscribe_Write);
                                // C_Registry.IsKeyNameExist decides whether the profile is needed,
                                // so once a birthday value exists there, later logins skip the
                                // extra request. The method returns true either way.
                                if (!C_Registry.IsKeyNameExist("Component\\My Device", "Birthday"))
                                {
                                    C_Log.Print("No Reg Birthday ");
                                    DataCenter._api.getUserToken_Profile();
                                }                                
                                return true;
                            }
                        }
                        else
                        {
                            pelravel_member_error_type1 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type1>(ret_response);
                            if (ret_obj_error != null)
                            {
                                C_Log.Print("get user token failed. [MD5Login] " + ret_obj_error.return_code);
                                C_Log.Print("get user token failed. [MD5Login] " + (ret_obj_error.return_message == null ? "" : ret_obj_error.return_message.ToString()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("get user token error [MD5Login] : " + ret_response);
                    }
                }
                else C_Log.Print("get user token no response. [MD5Login]");
            }

            return false;
        }
        #endregion

        #region getUserToken_CheckEmail
        /// <summary>
        /// Asks the service whether an email is registered and returns data.exist. The 365-day
        /// user-token check comes first, so while a user is logged in this returns true without
        /// asking about user_email. Every failure returns false, the same value as "not
        /// registered". That includes a "00" reply without a data block, which throws and is
        /// caught.
        /// </summary>
        public bool getUserToken_CheckEmail(string user_email)
        {
            if (token.user_token != null && (DateTime.Now - token.dt_user_token_start) < TimeSpan.FromDays(365))
            { // 365 days valid
                return true;
            }

            getJWTToken();

            if (token != null && token.jwt_token != null)
            {
                string ret_response = null;
                // Sent as a multipart form field through API_Request, not as JSON.
                Dictionary<string, string> body_dict = new Dictionary<string, string>
                {
                    { "email", user_email }
                };
                ret_response = API_Request("POST", token.jwt_token, request_url + "/checkEmail", body_dict, 30000); // use std api for timeout==30s since one response wait at least 9 sec

                if (!string.IsNullOrEmpty(ret_response))
                {
                    try
                    {
                        pelravel_member_user_token ret_obj = JavaScriptDeserialize<pelravel_member_user_token>(ret_response);
                        if (ret_obj != null && ret_obj.return_code != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                        {
                            return ret_obj.data.exist;  
                        }
                        else
                        {
                            pelravel_member_error_type1 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type1>(ret_response);
                            if (ret_obj_error != null)
                            {
                                C_Log.Print("get user token failed. [CheckEmail] " + ret_obj_error.return_code);
                                C_Log.Print("get user token failed. [CheckEmail] " + (ret_obj_error.return_message == null ? "" : ret_obj_error.return_message.ToString()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("get user token error [CheckEmail] : " + ret_response);
                    }
                }
                else C_Log.Print("get user token no response. [CheckEmail]");
            }

            return false;
        }
        #endregion

        #region getUserToken_Profile
        /// <summary>
        /// Fetches the logged-in user's profile with the user token as the Bearer credential and
        /// forwards only the birthday, through CMD_WriteBirthday, to ComponentID. Only the token's
        /// presence is checked, not its age. With a null user token it returns false without
        /// sending a request.
        /// </summary>
        public bool getUserToken_Profile()
        {

            if (token != null && token.user_token != null)
            {
                C_Log.Print("get user [Profile] ");
                string ret_response = null;
                // An empty dictionary makes API_Request send no body at all, because it attaches
                // content only when the dictionary has entries.
                Dictionary<string, string> body_dict = new Dictionary<string, string>();
                ret_response = API_Request("POST", token.user_token, request_url + "/profile", body_dict, 30000); // use std api for timeout==30s since one response wait at least 9 sec

                if (!string.IsNullOrEmpty(ret_response))
                {
                    try
                    {
                        pelravel_member_profile_token ret_obj = JavaScriptDeserialize<pelravel_member_profile_token>(ret_response);
                        if (ret_obj != null && ret_obj.return_code != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                        {
                            //Write user birthday
                            byte[] bBirthday = Encoding.UTF8.GetBytes(ret_obj.data.birthday);
                            // Same two-byte-prefix layout as the login commands: a 10-byte
                            // birthday string gives a 12-byte buffer. A null birthday makes
                            // GetBytes throw, and the catch turns that into a false result.
                            Array.Resize(ref DataCenter.CMD_WriteBirthday, 2 + bBirthday.Length);
                            Array.Copy(bBirthday, 0, DataCenter.CMD_WriteBirthday, 2, bBirthday.Length);
                            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_WriteBirthday);
                            C_Log.Print("[Birthday] :" + ret_obj.data.birthday);

                            return true;
                        }
                        else
                        {
                            pelravel_member_error_type1 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type1>(ret_response);
                            if (ret_obj_error != null)
                            {
                                C_Log.Print("get user token failed. [Profilr] " + ret_obj_error.return_code);
                                C_Log.Print("get user token failed. [Profilr] " + (ret_obj_error.return_message == null ? "" : ret_obj_error.return_message.ToString()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("get user token error [Profilr] : " + ret_response);
                    }
                }
                else C_Log.Print("get user token no response. [Profilr]");
            }

            return false;
        }
        #endregion

        #region getUserToken_ProductRegistration
        /// <summary>
        /// Submits a registration as multipart form data. Each value in dict must be a string or a
        /// Stream, and streams are sent as file parts named after their key. Without a user token
        /// under 365 days old it returns null and sends nothing. It returns the reply's data block
        /// on "00" and null otherwise. That includes a value of another type, which makes
        /// API_Request_File fail before sending.
        /// </summary>
        public pelravel_member_data getUserToken_ProductRegistration(Dictionary<string, object> dict)
        {
            if (token.user_token != null && (DateTime.Now - token.dt_user_token_start) < TimeSpan.FromDays(365))
            { // 365 days valid

                string ret_response = null;
                ret_response = API_Request_File("POST", token.user_token, request_url + "/productRegistration", dict, 30000); // use std api for timeout==30s since one response wait at least 9 sec

                if (!string.IsNullOrEmpty(ret_response))
                {
                    try
                    {
                        pelravel_member_user_token ret_obj = JavaScriptDeserialize<pelravel_member_user_token>(ret_response);
                        if (ret_obj != null && ret_obj.return_code != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (ret_obj.data != null)
                                return ret_obj.data;
                        }
                        else
                        {
                            pelravel_member_error_type1 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type1>(ret_response);
                            if (ret_obj_error != null)
                            {
                                C_Log.Print("get user token failed. [Product Registration] " + ret_obj_error.return_code);
                                C_Log.Print("get user token failed. [Product Registration] " + (ret_obj_error.return_message == null ? "" : ret_obj_error.return_message.ToString()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("get user token error [Product Registration] : " + ret_response);
                    }
                }
                else C_Log.Print("get user token no response. [Product Registration]");
            }

            return null;
        }
        #endregion

        #region getUserToken_productDetail
        /// <summary>
        /// Looks up every serial in DataCenter.str_Product and merges the answers into
        /// DataCenter._st_Registration, skipping serials already listed there. The product argument
        /// does not supply the serials; it only seeds each new entry by position. Returns the
        /// parsed reply on "00". Returns null when the user token is missing or older than 365
        /// days, when the call fails or when the reply reports an error.
        /// </summary>
        public pelravel_product_token getUserToken_productDetail(List<DataCenter.st_Registration> product)
        {
            if (token.user_token != null && (DateTime.Now - token.dt_user_token_start) < TimeSpan.FromDays(365))
            { // 365 days valid

                List<string> serialNumberList = new List<string>();
                // Each serial is also passed through Class_Login.DESEncrypt with the shared key
                // values, and only that result is logged.
                foreach (DataCenter.st_Registration st_Item in DataCenter.str_Product)
                {
                    serialNumberList.Add(st_Item.csSerialNumber);
                    string csHash = Class_Login.DESEncrypt(st_Item.csSerialNumber, Class_Login.DKey, Class_Login.Div);
                    C_Log.Print("Detail:" + csHash);
                }
                string[] csSNList = serialNumberList.ToArray();
             
                string csResponse = null;
                // API_Request_Array serializes this into a JSON object with one array property,
                // for example {"product_sn":["A1","B2"]}.
                var csBodys = new Dictionary<string, string[]>
                {
                    { "product_sn", csSNList }
                };
                csResponse = API_Request_Array("POST", token.user_token, request_url + "/productDetail", csBodys, 30000); // use std api for timeout==30s since one response wait at least 9 sec

                if (!string.IsNullOrEmpty(csResponse))
                {
                    try
                    {

                        pelravel_product_token ret_obj = JavaScriptDeserialize<pelravel_product_token>(csResponse);
                        if (ret_obj != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // i counts every reply entry, including skipped ones, so it stays
                            // aligned with positions in the product list.
                            int i = 0;
                            foreach (pelravel_product_data data in ret_obj.data)
                            {                                  
                                // Duplicates are found by comparing input_product_sn with
                                // csSerialNumber exactly and case-sensitively.
                                List<DataCenter.st_Registration> isExist = DataCenter._st_Registration.FindAll(x => x.csSerialNumber == data.input_product_sn);
                                if (isExist.Count == 0 || isExist == null)
                                {
                                    DataCenter.st_Registration st_Put = new DataCenter.st_Registration();
                                    // Positions are paired without checking serials: reply entry 2
                                    // starts from product[2], whatever that entry's serial. With
                                    // three replies and two products, the third entry starts from
                                    // a default value.
                                    if (product.Count > 0 && product.Count > i)
                                    {
                                        st_Put = product[i];
                                    }
                                    if (data.is_exists == "Y")
                                    {
                                        // A product registered to another account is dropped and
                                        // not added to the list.
                                        if (data.is_register == "others")
                                        {
                                            i++;
                                            continue;
                                        }   
                                        // Any is_register value other than "none", including null,
                                        // counts as registered.
                                        if (data.is_register == "none")
                                            st_Put.bIsRegistered = false;                                               
                                        else
                                            st_Put.bIsRegistered = true;
                                        st_Put.is_exists = true;
                                        st_Put.csSerialNumber = data.input_product_sn;
                                        st_Put.WebType = data.product;
                                        st_Put.type = Class_Login.Compare_Type(data.product);
                                        st_Put.csProductName = data.product_name;
                                        // csExternalCode receives product_sn from the reply, which
                                        // can differ from the serial stored in csSerialNumber.
                                        st_Put.csExternalCode = data.product_sn;
                                        st_Put.csPurchaseDate = data.purchase_date;
                                        st_Put.register_date = data.register_date;

                                        DataCenter._st_Registration.Add(st_Put);
                                    }
                                    else
                                    {
                                        st_Put.is_exists = false;
                                        // A serial the service does not know is added only when
                                        // the seeded entry's type is AIO, DESKTOP, NB or the
                                        // enum's default value.
                                        if (st_Put.type == DataCenter.REGISTER_PRODUCT_TYPE.AIO || st_Put.type == DataCenter.REGISTER_PRODUCT_TYPE.DESKTOP || st_Put.type == DataCenter.REGISTER_PRODUCT_TYPE.NB || st_Put.type == default(DataCenter.REGISTER_PRODUCT_TYPE))
                                        {
                                            DataCenter._st_Registration.Add(st_Put);
                                        }
                                    }                                       
                                }
                                i++;
                            }

                            return ret_obj;
                        }
                        else
                        {
                            pelravel_member_error_type1 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type1>(csResponse);
                            if (ret_obj_error != null)
                            {
                                // This method and the next two log through Console.WriteLine
                                // rather than C_Log, so their failures do not appear in the C_Log
                                // output.
                                Console.WriteLine("get user token failed. [productDetail] " + ret_obj_error.return_code);
                                Console.WriteLine("get user token failed. [productDetail] " + (ret_obj_error.return_message == null ? "" : ret_obj_error.return_message.ToString()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                      Console.WriteLine("get user token error [productDetail] : " + ex.Message);
                    }
                }
                else Console.WriteLine("get user token no response. [productDetail]");
            }

            return null;
        }

        /// <summary>
        /// Looks up the given serials and adds every reply entry whose input serial is not yet in
        /// DataCenter._st_Registration. Unlike getUserToken_productDetail, it applies no type
        /// filter and does not skip products registered elsewhere. Entries start from a default
        /// value, and is_exists is true only for "Y". Returns the reply, or null under the same
        /// conditions as getUserToken_productDetail.
        /// </summary>
        public pelravel_product_token getUserToken_productDetail_Other(string[] product_sn)
        {
            if (token.user_token != null && (DateTime.Now - token.dt_user_token_start) < TimeSpan.FromDays(365))
            { // 365 days valid

                string ret_response = null;
                var ret_body = new Dictionary<string, string[]>
                {
                    { "product_sn", product_sn }
                };
                ret_response = API_Request_Array("POST", token.user_token, request_url + "/productDetail", ret_body, 30000); // use std api for timeout==30s since one response wait at least 9 sec

                if (!string.IsNullOrEmpty(ret_response))
                {
                    try
                    {
                        pelravel_product_token ret_obj = JavaScriptDeserialize<pelravel_product_token>(ret_response);
                        if (ret_obj != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                        {
                            int i = 0;
                            foreach (pelravel_product_data data in ret_obj.data)
                            {
                                List<DataCenter.st_Registration> isExist = DataCenter._st_Registration.FindAll(x => x.csSerialNumber == data.input_product_sn);
                                if (isExist.Count == 0 || isExist == null)
                                {
                                    DataCenter.st_Registration st_Put = new DataCenter.st_Registration();

                                    if (data.is_exists == "Y")
                                        st_Put.is_exists = true;
                                    else
                                        st_Put.is_exists = false;

                                    st_Put.csSerialNumber = data.input_product_sn;
                                    // Any is_register other than "none" marks the entry
                                    // registered, so "others" also counts as registered here.
                                    if (data.is_register == "none")
                                        st_Put.bIsRegistered = false;
                                    else
                                        st_Put.bIsRegistered = true;
                                    // WebType stays at its default for unknown serials, while type
                                    // is still derived from data.product on the next line.
                                    if (data.is_exists == "Y")
                                        st_Put.WebType = data.product;
                                    st_Put.type = Class_Login.Compare_Type(data.product);
                                    st_Put.csProductName = data.product_name;
                                    st_Put.csExternalCode = data.product_sn;
                                    st_Put.csPurchaseDate = data.purchase_date;
                                    st_Put.register_date = data.register_date;
                                    DataCenter._st_Registration.Add(st_Put);

                                }
                                i++;
                            }

                            return ret_obj;
                        }
                        else
                        {
                            pelravel_member_error_type1 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type1>(ret_response);
                            if (ret_obj_error != null)
                            {
                                Console.WriteLine("get user token failed. [productDetail] " + ret_obj_error.return_code);
                                Console.WriteLine("get user token failed. [productDetail] " + (ret_obj_error.return_message == null ? "" : ret_obj_error.return_message.ToString()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("get user token error [productDetail] : " + ex.Message);
                    }
                }
                else Console.WriteLine("get user token no response. [productDetail]");
            }

            return null;
        }

        /// <summary>
        /// Sends the same /productDetail request but changes no shared state. It returns the parsed
        /// reply on "00" and null otherwise, leaving any merging to the caller.
        /// </summary>
        public pelravel_product_token getUserToken_productDetail_ForCheck(string[] product_sn)
        {
            if (token.user_token != null && (DateTime.Now - token.dt_user_token_start) < TimeSpan.FromDays(365))
            { // 365 days valid

                string ret_response = null;
                var ret_body = new Dictionary<string, string[]>
                {
                    { "product_sn", product_sn }
                };
                ret_response = API_Request_Array("POST", token.user_token, request_url + "/productDetail", ret_body, 30000); // use std api for timeout==30s since one response wait at least 9 sec

                if (!string.IsNullOrEmpty(ret_response))
                {
                    try
                    {
                        pelravel_product_token ret_obj = JavaScriptDeserialize<pelravel_product_token>(ret_response);
                        if (ret_obj != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                        {
                            
                            return ret_obj;
                        }
                        else
                        {
                            pelravel_member_error_type1 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type1>(ret_response);
                            if (ret_obj_error != null)
                            {
                                Console.WriteLine("get user token failed. [productDetail] " + ret_obj_error.return_code);
                                Console.WriteLine("get user token failed. [productDetail] " + (ret_obj_error.return_message == null ? "" : ret_obj_error.return_message.ToString()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("get user token error [productDetail] : " + ex.Message);
                    }
                }
                else Console.WriteLine("get user token no response. [productDetail]");
            }

            return null;
        }
        #endregion

        #region getUserToken_CheckCHK
        /// <summary>
        /// Posts one serial to /checkCode as a form field and returns the whole parsed reply on
        /// "00". Returns null when the user token is missing or older than 365 days, when the
        /// request fails or when the reply carries an error code.
        /// </summary>
        public pelravel_member_user_token getUserToken_CheckCHK(string product_sn)
        {
            if (token.user_token != null && (DateTime.Now - token.dt_user_token_start) < TimeSpan.FromDays(365))
            { // 365 days valid

                string ret_response = null;
                var ret_body = new Dictionary<string, string>
                {
                    { "product_sn", product_sn }
                };
                ret_response = API_Request("POST", token.user_token, request_url + "/checkCode", ret_body, 30000); // use std api for timeout==30s since one response wait at least 9 sec

                if (!string.IsNullOrEmpty(ret_response))
                {
                    try
                    {
                        pelravel_member_user_token ret_obj = JavaScriptDeserialize<pelravel_member_user_token>(ret_response);
                        if (ret_obj != null && ret_obj.return_code != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                        {
                            return ret_obj;
                        }
                        else
                        {
                            pelravel_member_error_type1 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type1>(ret_response);
                            if (ret_obj_error != null)
                            {
                                C_Log.Print("get user token failed. [Check CHK] " + ret_obj_error.return_code);
                                C_Log.Print("get user token failed. [Check CHK] " + (ret_obj_error.return_message == null ? "" : ret_obj_error.return_message.ToString()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("get user token error [Check CHK] : " + ret_response);
                    }
                }
                else C_Log.Print("get user token no response. [Check CHK]");
            }

            return null;
        }
        #endregion
        #region getUserToken_ProductPic
        /// <summary>
        /// Requests the picture reference for a product type and name and returns data.product_pic
        /// on "00". Both the request and the raw reply are logged. Returns null when the user token
        /// is missing or older than 365 days, or when the call fails, so callers must check for
        /// null.
        /// </summary>
        public string getUserToken_ProductPic(string product_type, string product_name)
        {
            if (token.user_token != null && (DateTime.Now - token.dt_user_token_start) < TimeSpan.FromDays(365))
            { // 365 days valid

                string ret_response = null;
                var ret_body = new Dictionary<string, string>
                {
                    { "product", product_type },
                    { "product_name", product_name }
                };
                C_Log.Print("type:" + product_type + "/Name:" + product_name);
                ret_response = API_Request("POST", token.user_token, request_url + "/productPic", ret_body, 30000); // use std api for timeout==30s since one response wait at least 9 sec
                C_Log.Print("Return:" + ret_response);
                if (!string.IsNullOrEmpty(ret_response))
                {
                    try
                    {
                        pelravel_member_user_token ret_obj = JavaScriptDeserialize<pelravel_member_user_token>(ret_response);
                        if (ret_obj != null && ret_obj.return_code != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // A "00" reply without a data block throws on this read, and the
                            // method returns null.
                            string csRet = ret_obj.data.product_pic;
                            return csRet;
                        }
                        else
                        {
                            pelravel_member_error_type1 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type1>(ret_response);
                            if (ret_obj_error != null)
                            {
                                C_Log.Print("get user token failed. [Check CHK] " + ret_obj_error.return_code);
                                C_Log.Print("get user token failed. [Check CHK] " + (ret_obj_error.return_message == null ? "" : ret_obj_error.return_message.ToString()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("get user token error [Check CHK] : " + ret_response);
                    }
                }
                else C_Log.Print("get user token no response. [Check CHK]");
            }

            return null;
        }
        #endregion

        #region getUserToken_Country
        /// <summary>
        /// Downloads the country list and replaces Class_Login.vec_Country with the trimmed names,
        /// so " Canada " becomes "Canada". It does not refresh the service token first and uses
        /// whatever token.jwt_token holds. With a null token the request goes out without an
        /// Authorization header. The list is cleared only after a "00" reply, so a failed request
        /// leaves the previous names in place.
        /// </summary>
        public bool getUserToken_Country()
        {

            // Only the token object is tested for null; jwt_token itself may still be null at this
            // point.
            if (token != null)
            {
                
                string ret_response = null;
                Dictionary<string, string> body_dict = new Dictionary<string, string>();
                ret_response = API_Request("GET", token.jwt_token, request_url + "/countries", body_dict, 30000); // use std api for timeout==30s since one response wait at least 9 sec

                if (!string.IsNullOrEmpty(ret_response))
                {
                    try
                    {
                        pelravel_member_country ret_obj = JavaScriptDeserialize<pelravel_member_country>(ret_response);
                        if (ret_obj != null && ret_obj.return_code != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                        {
                            Class_Login.vec_Country.Clear();
                            // A null name in any entry throws on Trim, and the catch returns false
                            // after the list has already been cleared and partly refilled.
                            for (int i = 0; i < ret_obj.data.countries.Count(); i++)
                            {           
                                Class_Login.vec_Country.Add(ret_obj.data.countries[i].name.Trim());
                            }

                            return true;
                        }
                        else
                        {
                            pelravel_member_error_type1 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type1>(ret_response);
                            if (ret_obj_error != null)
                            {
                                C_Log.Print("get user token failed. [Get Country] " + ret_obj_error.return_code);
                                C_Log.Print("get user token failed. [Get Country] " + (ret_obj_error.return_message == null ? "" : ret_obj_error.return_message.ToString()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("get user token error [Get Country] : " + ret_response);
                    }
                }
                else C_Log.Print("get user token no response. [Get Country]");
            }

            return false;
        }
        #endregion

        #region getUserToken_Country_String
        /// <summary>
        /// Sends the same /countries request as getUserToken_Country, but refreshes the service
        /// token first and returns the raw JSON text instead of filling vec_Country. The reply is
        /// parsed only to check return_code. Every kind of failure returns an empty string, never
        /// null.
        /// </summary>
        public string getUserToken_Country_String()
        {

            getJWTToken();

            if (token != null)
            {
                string ret_response = null;
                Dictionary<string, string> body_dict = new Dictionary<string, string>();
                ret_response = API_Request("GET", token.jwt_token, request_url + "/countries", body_dict, 30000); // use std api for timeout==30s since one response wait at least 9 sec

                if (!string.IsNullOrEmpty(ret_response))
                {
                    try
                    {
                        pelravel_member_country ret_obj = JavaScriptDeserialize<pelravel_member_country>(ret_response);
                        if (ret_obj != null && ret_obj.return_code != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                        {
                            
                            // The raw reply text, not the parsed object, is returned, so the
                            // caller parses it again.
                            return ret_response;
                        }
                        else
                        {
                            pelravel_member_error_type1 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type1>(ret_response);
                            if (ret_obj_error != null)
                            {
                                C_Log.Print("get user token failed. [Get Country string] " + ret_obj_error.return_code);
                                C_Log.Print("get user token failed. [Get Country string] " + (ret_obj_error.return_message == null ? "" : ret_obj_error.return_message.ToString()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("get user token error [Get Country string] : " + ret_response);
                    }
                }
                else C_Log.Print("get user token no response. [Get Country string]");
            }

            return "";
        }
        #endregion

        #region getUserToken_State
        /// <summary>
        /// Fetches the state or province list for csState. A "00" reply replaces vec_State_Canada
        /// when csState is exactly "Canada" and vec_State_UnitedStates for any other value, so a
        /// request for a third country overwrites the United States list. A service-token refresh
        /// runs first, and a null jwt_token skips the request.
        /// </summary>
        public bool getUserToken_State(string csState)
        {

            getJWTToken();

            if (token != null && token.jwt_token != null)
            {
                string ret_response = null;
                Dictionary<string, string> body_dict = new Dictionary<string, string>();
                // csState is appended to the query string without escaping, so a value with spaces
                // or an ampersand is sent as typed.
                ret_response = API_Request("GET", token.jwt_token, request_url + "/naState?country=" + csState, body_dict, 30000); // use std api for timeout==30s since one response wait at least 9 sec

                if (!string.IsNullOrEmpty(ret_response))
                {
                    try
                    {
                        pelravel_member_state ret_obj = JavaScriptDeserialize<pelravel_member_state>(ret_response);
                        if (ret_obj != null && ret_obj.return_code != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if(csState == "Canada")
                            {
                                Class_Login.vec_State_Canada.Clear();
                                for (int i = 0; i < ret_obj.data.Count(); i++)
                                {
                                    // Both name and code are trimmed. A null in either throws into
                                    // the catch after the list has already been cleared.
                                    Class_Login.st_State st_State;
                                    st_State.csName = ret_obj.data[i].name.Trim();
                                    st_State.csCode = ret_obj.data[i].code.Trim();
                                    Class_Login.vec_State_Canada.Add(st_State);
                                }
                            }
                            else
                            {
                                Class_Login.vec_State_UnitedStates.Clear();
                                for (int i = 0; i < ret_obj.data.Count(); i++)
                                {
                                    Class_Login.st_State st_State;
                                    st_State.csName = ret_obj.data[i].name.Trim();
                                    st_State.csCode = ret_obj.data[i].code.Trim();
                                    Class_Login.vec_State_UnitedStates.Add(st_State);
                                }
                            }
                            return true;
                        }
                        else
                        {
                            pelravel_member_error_type1 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type1>(ret_response);
                            if (ret_obj_error != null)
                            {
                                C_Log.Print("get user token failed. [Get State " + csState +"] " + ret_obj_error.return_code);
                                C_Log.Print("get user token failed. [Get State " + csState + "] " + (ret_obj_error.return_message == null ? "" : ret_obj_error.return_message.ToString()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("get user token error [Get State " + csState + "] : " + ret_response);
                    }
                }
                else C_Log.Print("get user token no response. [Get State " + csState + "]");
            }

            return false;
        }
        #endregion

        #region getUserToken_stories
        /// <summary>
        /// Fetches store names for csCountry and appends them to Class_Login.vec_Store. The list is
        /// not cleared here, so callers that need a fresh list must clear vec_Store first. Like
        /// getUserToken_Country, it uses whatever service token is already held without refreshing
        /// it.
        /// </summary>
        public bool getUserToken_stories(string csCountry)
        {

            if (token != null)
            {
                string ret_response = null;
                Dictionary<string, string> body_dict = new Dictionary<string, string>();
                ret_response = API_Request("GET", token.jwt_token, request_url + "/stories?country=" + csCountry, body_dict, 30000); // use std api for timeout==30s since one response wait at least 9 sec
                // Logs the raw reply before parsing; the reply is an empty string after a
                // transport failure.
                C_Log.Print(ret_response);
                if (!string.IsNullOrEmpty(ret_response))
                {
                    try
                    {
                        pelravel_member_store ret_obj = JavaScriptDeserialize<pelravel_member_store>(ret_response);
                        if (ret_obj != null && ret_obj.return_code != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                        {                           
                            for(int i=0; i<ret_obj.data.Count(); i++)
                            {
                                Class_Login.vec_Store.Add(ret_obj.data[i].name);
                            }
                            
                            return true;
                        }
                        else
                        {
                            pelravel_member_error_type1 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type1>(ret_response);
                            if (ret_obj_error != null)
                            {
                                C_Log.Print("get user token failed. [Get store] " + ret_obj_error.return_code);
                                C_Log.Print("get user token failed. [Get store] " + (ret_obj_error.return_message == null ? "" : ret_obj_error.return_message.ToString()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("get user token error [Get store] : " + ret_response);
                    }
                }
                else C_Log.Print("get user token no response. [Get store]");
            }

            return false;
        }
        #endregion

        #region get_eShopStatus
        /// <summary>
        /// Reads the shop status, stamps it with the local time and forwards the whole object as
        /// JSON in CMD_WriteEShop before returning it. The time text comes from
        /// DateTime.Now.ToString(), so its format follows the current culture. Returns null on any
        /// failure, and in that case the command is not sent.
        /// </summary>
        public pelravel_eShop get_eShopStatus()
        {

            getJWTToken();

            if (token != null)
            {
                string ret_response = null;
                Dictionary<string, string> body_dict = new Dictionary<string, string>();
                ret_response = API_Request("GET", token.jwt_token, request_url + "/eShopStatus", body_dict, 30000); // use std api for timeout==30s since one response wait at least 9 sec

                if (!string.IsNullOrEmpty(ret_response))
                {
                    try
                    {
                        pelravel_eShop ret_obj = JavaScriptDeserialize<pelravel_eShop>(ret_response);
                        if (ret_obj != null && ret_obj.return_code != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Any data.time from the server is overwritten before serialization,
                            // so the forwarded copy records when this client received the status.
                            // A "00" reply without a data block throws here, and the method
                            // returns null.
                            ret_obj.data.time = DateTime.Now.ToString();
                            string JsonText = EX_JSON.JSONSerializer<pelravel_eShop>(ret_obj);
                            byte[] bToken = System.Text.Encoding.UTF8.GetBytes(JsonText);
                            // Same two-byte-prefix layout as the other commands: a 120-byte JSON
                            // string gives a 122-byte buffer.
                            Array.Resize(ref DataCenter.CMD_WriteEShop, 2 + bToken.Length);
                            Array.Copy(bToken, 0, DataCenter.CMD_WriteEShop, 2, bToken.Length);
                            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_WriteEShop);

                            C_Log.Print("[Eshop] country:" + ret_obj.data.country + " benifit:" + ret_obj.data.benefit + " Eshop:" + ret_obj.data.eshop);
                            return ret_obj;
                        }
                        else
                        {
                            pelravel_member_error_type1 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type1>(ret_response);
                            if (ret_obj_error != null)
                            {
                                C_Log.Print("get user token failed. [Eshop] " + ret_obj_error.return_code);
                                C_Log.Print("get user token failed. [Eshop] " + (ret_obj_error.return_message == null ? "" : ret_obj_error.return_message.ToString()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("get user token error [Get Country] : " + ret_response);
                    }
                }
                else C_Log.Print("get user token no response. [Get Country]");
            }

            return null;
        }
        #endregion

        #region Edit_Subscribe
        /// <summary>
        /// Changes the subscription setting at /subscribe-edm. On a "00" reply it mirrors the new
        /// value to ComponentID through CMD_Subscribe_Write. It returns nothing, and failures are
        /// only logged.
        /// </summary>
        public void Edit_Subscribe(string sSubscribe)
        {
            string ret_response = null;
            string csToken = "";
            // The Bearer token comes from the "token" value under the Component\My Device registry
            // key, decrypted with Class_Login.Encyp, not from the token field. A token cleared
            // with ClearUserToken is therefore still used here.
            csToken = StringEncryptDecrypt.Decrypt(C_Registry.GetKeyValue("Component\\My Device", "token"), Class_Login.Encyp);

            Dictionary<string, string> body_dict = new Dictionary<string, string>
            {
                { "subscribe", sSubscribe }
            };
            ret_response = API_Request("POST", csToken, request_url + "/subscribe-edm", body_dict, 30000); // use std api for timeout==30s since one response wait at least 9 sec

            if (!string.IsNullOrEmpty(ret_response))
            {
                try
                {
                    pelravel_member_edit_subs ret_obj = JavaScriptDeserialize<pelravel_member_edit_subs>(ret_response);
                    if (ret_obj != null && ret_obj.return_code != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                    {
                        //Write user subscribe
                        byte[] bSubscribe;
                        // Only the exact string "true" maps to "1". "True", "1" or "yes" all write
                        // "0", even though the service received the original value.
                        if(sSubscribe == "true")
                            bSubscribe = Encoding.UTF8.GetBytes("1");
                        else
                            bSubscribe = Encoding.UTF8.GetBytes("0");
                        Array.Resize(ref DataCenter.CMD_Subscribe_Write, 2 + bSubscribe.Length);
                        Array.Copy(bSubscribe, 0, DataCenter.CMD_Subscribe_Write, 2, bSubscribe.Length);
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Subscribe_Write);
                        return;
                    }
                    else
                    {
                        pelravel_member_error_type1 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type1>(ret_response);
                        if (ret_obj_error != null)
                        {
                            C_Log.Print("get user token failed. [Product Registration] " + ret_obj_error.return_code);
                            C_Log.Print("get user token failed. [Product Registration] " + (ret_obj_error.return_message == null ? "" : ret_obj_error.return_message.ToString()));
                        }
                    }
                }
                catch (Exception ex)
                {
                    C_Log.Print("get user token error [Product Registration] : " + ret_response);
                }
            }
            else C_Log.Print("get user token no response. [Product Registration]");
        }
        #endregion

        #region getUserToken_quickLogin
        /// <summary>
        /// Asks the service for a sign-in redirect for url, tagged with cta, using the user token;
        /// only its presence is checked, not its age. Returns data.redirect_url on "00" and an
        /// empty string on every failure, so callers test for "" rather than null.
        /// </summary>
        public string getUserTokenQuickLogin(string url, string cta)
        {
            if (token != null && token.user_token != null)
            { 
                string ret_response = null;
                var ret_body = new Dictionary<string, string>
                {
                    { "redirect_url", url },
                    { "cta", cta }
                };

                ret_response = API_Request("POST", token.user_token, request_url + "/ask-quick-login", ret_body, 30000); // use std api for timeout==30s since one response wait at least 9 sec
                if (!string.IsNullOrEmpty(ret_response))
                {
                    try
                    {
                        pelravel_quickLogin ret_obj = JavaScriptDeserialize<pelravel_quickLogin>(ret_response);
                        if (ret_obj != null && ret_obj.return_code != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                        {
                            string csRet = ret_obj.data.redirect_url;
                            return csRet;
                        }
                        else
                        {
                            pelravel_member_error_type1 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type1>(ret_response);
                            if (ret_obj_error != null)
                            {
                                C_Log.Print("get user token failed. [Quick Login] " + ret_obj_error.return_code);
                                C_Log.Print("get user token failed. [Quick Login] " + (ret_obj_error.return_message == null ? "" : ret_obj_error.return_message.ToString()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("get user token error [Quick Login] : " + ret_response);
                    }
                }
                else C_Log.Print("get user token no response. [Quick Login]");
            }

            return "";
        }
        #endregion

        #region getRedeem_ProductRegistration
        /// <summary>
        /// Posts a serial and an optional uuid to /redeem-product-registration and returns the data
        /// array on "00". uuid defaults to an empty string, which is still sent as a field. A user
        /// token of any age is accepted. Returns null when there is no token, when the call fails
        /// or when a "00" reply has no data.
        /// </summary>
        public pelravel_member_redeem_data[] getRedeem_ProductRegistration(string product_sn, string uuid = "")
        {
            if (token != null && token.user_token != null )
            {

                string ret_response = null;
                var ret_body = new Dictionary<string, string>
                {
                    { "product_sn", product_sn },
                    { "uuid", uuid }

                };
                ret_response = API_Request("POST", token.user_token, request_url + "/redeem-product-registration", ret_body, 30000); // use std api for timeout==30s since one response wait at least 9 sec

                if (!string.IsNullOrEmpty(ret_response))
                {
                    try
                    {
                        pelravel_member_redeem ret_obj = JavaScriptDeserialize<pelravel_member_redeem>(ret_response);
                        if (ret_obj != null && ret_obj.return_code != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (ret_obj.data != null)
                                return ret_obj.data;
                        }
                        else
                        {
                            pelravel_member_error_type1 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type1>(ret_response);
                            if (ret_obj_error != null)
                            {
                                Console.WriteLine("get redeem failed. [Product Registration] " + ret_obj_error.return_code);
                                Console.WriteLine("get redeem failed. [Product Registration] " + (ret_obj_error.return_message == null ? "" : ret_obj_error.return_message.ToString()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("get redeem error [Product Registration] : " + ex.Message);
                    }
                }
                else Console.WriteLine("get redeem no response. [Product Registration]");
            }

            return null;
        }
        #endregion

        #region getRedeem_matchevent
        /// <summary>
        /// Asks /match-event which events a serial matches, with role "redeem" and the display
        /// locale from DataCenter.PlatformInfo.DisplayLCID. sError receives the raw reply text
        /// before parsing, so it holds the full JSON after both a success and an error reply. It is
        /// an empty string when the request fails or no user token exists. Returns the event array
        /// on "00" with data, and null otherwise.
        /// </summary>
        public pelravel_member_matchevent_data[] getRedeem_matchevent(string product_sn, out string sError, string uuid = "" )
        {
            sError = "";
            if (token != null && token.user_token != null)
            {

                string ret_response = null;
                var ret_body = new Dictionary<string, string>
                {
                    { "role", "redeem" },
                    { "product_sn", product_sn },
                    { "uuid", uuid },
                    { "LCID", DataCenter.PlatformInfo.DisplayLCID.ToString() }
                };
                ret_response = API_Request("POST", token.user_token, request_url + "/match-event", ret_body, 30000); // use std api for timeout==30s since one response wait at least 9 sec
                sError = ret_response;
                if (!string.IsNullOrEmpty(ret_response))
                {
                    try
                    {
                        pelravel_member_matchevent ret_obj = JavaScriptDeserialize<pelravel_member_matchevent>(ret_response);
                        if (ret_obj != null && ret_obj.return_code != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (ret_obj.data != null)
                            {
                                C_Log.Print("match-event Return Code:" + ret_obj.return_code);
                                return ret_obj.data;
                            }
                        }
                        else
                        {
                            pelravel_member_error_type1 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type1>(ret_response);
                            if (ret_obj_error != null)
                            {
                                C_Log.Print("get redeem failed. [Match Event] " + ret_obj_error.return_code);
                                C_Log.Print("get redeem failed. [Match Event] " + (ret_obj_error.return_message == null ? "" : ret_obj_error.return_message.ToString()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("get redeem error [Match Event] : " + ret_response);
                    }
                }
                else C_Log.Print("get redeem no response. [Match Event]");
            }

            return null;
        }
        #endregion

        #region getRedeem_matchevent_chk
        /// <summary>
        /// Identical to getRedeem_matchevent except that role is "redeem_chk"; sError and the
        /// return value follow the same rules.
        /// </summary>
        public pelravel_member_matchevent_data[] getRedeem_matchevent_chk(string product_sn, out string sError, string uuid = "")
        {
            sError = "";
            if (token != null && token.user_token != null)
            {

                string ret_response = null;
                var ret_body = new Dictionary<string, string>
                {
                    { "role", "redeem_chk" },
                    { "product_sn", product_sn },
                    { "uuid", uuid },
                     { "LCID", DataCenter.PlatformInfo.DisplayLCID.ToString() }
                };
                ret_response = API_Request("POST", token.user_token, request_url + "/match-event", ret_body, 30000); // use std api for timeout==30s since one response wait at least 9 sec
                sError = ret_response;
                if (!string.IsNullOrEmpty(ret_response))
                {
                    try
                    {
                        pelravel_member_matchevent ret_obj = JavaScriptDeserialize<pelravel_member_matchevent>(ret_response);
                        if (ret_obj != null && ret_obj.return_code != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (ret_obj.data != null)
                            {
                                C_Log.Print("match-event Return Code:" + ret_obj.return_code);
                                return ret_obj.data;
                            }
                        }
                        else
                        {
                            pelravel_member_error_type1 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type1>(ret_response);
                            if (ret_obj_error != null)
                            {
                                C_Log.Print("get redeem failed. [Match Event] " + ret_obj_error.return_code);
                                C_Log.Print("get redeem failed. [Match Event] " + (ret_obj_error.return_message == null ? "" : ret_obj_error.return_message.ToString()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("get redeem error [Match Event] : " + ret_response);
                    }
                }
                else C_Log.Print("get redeem no response. [Match Event]");
            }

            return null;
        }
        #endregion

        #region getRedeem_redeemevent
        /// <summary>
        /// Redeems event_id for a serial at /redeem-event with role "redeem" and returns the
        /// resulting codes and URLs. Unlike the match-event calls, it sends no LCID. sError carries
        /// the raw reply text whenever a request was sent, including after an error reply.
        /// </summary>
        public pelravel_member_redeemevent_data[] getRedeem_redeemevent(string event_id, string product_sn, out string sError, string uuid = "")
        {
            sError = "";
            if (token != null && token.user_token != null)
            {

                string ret_response = null;
                var ret_body = new Dictionary<string, string>
                {
                    { "role", "redeem" },
                    { "product_sn", product_sn },
                    { "event_id", event_id },
                    { "uuid", uuid }
                };
                ret_response = API_Request("POST", token.user_token, request_url + "/redeem-event", ret_body, 30000); // use std api for timeout==30s since one response wait at least 9 sec
                sError = ret_response;
                if (!string.IsNullOrEmpty(ret_response))
                {
                    try
                    {
                        pelravel_member_redeemevent ret_obj = JavaScriptDeserialize<pelravel_member_redeemevent>(ret_response);
                        if (ret_obj != null && ret_obj.return_code != null && ret_obj.return_code.Equals("00", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (ret_obj.data != null)
                            {
                                // The inner try guards only the log call, so a logging failure
                                // cannot turn a successful redemption into a null result.
                                try
                                {
                                    C_Log.Print("redeem-event Return Code:" + ret_obj.return_code);
                                }
                                catch
                                {
                                }
                                return ret_obj.data;
                            }
                        }
                        else
                        {
                            pelravel_member_error_type1 ret_obj_error = JavaScriptDeserialize<pelravel_member_error_type1>(ret_response);
                            if (ret_obj_error != null)
                            {
                                C_Log.Print("get redeem failed. [Redeem Event] " + ret_obj_error.return_code);
                                C_Log.Print("get redeem failed. [Redeem Event] " + (ret_obj_error.return_message == null ? "" : ret_obj_error.return_message.ToString()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("get redeem error [Redeem Event] : " + ret_response);
                    }
                }
                else C_Log.Print("get redeem no response. [Redeem Event]");
            }

            return null;
        }
        #endregion

        #region Json serialize & deserialize
        /// <summary>
        /// A JavaScriptSerializer converter that writes only public properties that hold a non-null
        /// value and lack ScriptIgnoreAttribute, so null properties are left out of the JSON
        /// instead of written as null. It claims every type in its own assembly and cannot read
        /// JSON back.
        /// </summary>
        class NullPropertiesConverter : JavaScriptConverter
        {
            public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
            {
                // JavaScriptDeserialize uses a serializer without this converter, so the helpers
                // here never reach this method.
                throw new NotSupportedException();
            }

            public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
            {
                var result = new Dictionary<string, object>();
                // Example: an object whose name is "X" and whose code is null becomes a dictionary
                // that holds only name. Fields are not inspected, only properties.
                foreach (PropertyInfo prop in obj.GetType().GetProperties())
                {
                    var isIgnored = prop.IsDefined(typeof(ScriptIgnoreAttribute), true);
                    // The value is read before the ignore test is applied, so the getter of an
                    // ignored property still runs.
                    var value = prop.GetValue(obj, BindingFlags.Public, null, null, null);
                    if (value != null && !isIgnored)                        
                        result.Add(prop.Name, value);
                }
                return result;
            }

            public override IEnumerable<Type> SupportedTypes
            {
                // The list is rebuilt on each read and covers every type declared in the assembly
                // that contains this converter, including the response classes below.
                get { return GetType().Assembly.GetTypes(); }
            }
        }

        /// <summary>
        /// Parses JSON into T with a new JavaScriptSerializer on each call. Missing reply fields
        /// keep their defaults, so callers can parse a reply as a success type and then test
        /// return_code. Text that is not valid JSON throws, and every caller catches that.
        /// </summary>
        private static T JavaScriptDeserialize<T>(string jsonString)
        {
            System.Web.Script.Serialization.JavaScriptSerializer obj = new System.Web.Script.Serialization.JavaScriptSerializer();
            return obj.Deserialize<T>(jsonString);
        }

        /// <summary>
        /// Serializes t with NullPropertiesConverter registered, so properties whose value is null
        /// are omitted from the output.
        /// </summary>
        private static string JavaScriptSerialize<T>(T t)
        {
            var serializer = new JavaScriptSerializer();
            serializer.RegisterConverters(new JavaScriptConverter[]{new NullPropertiesConverter()});
            return serializer.Serialize(t);
        }
        #endregion

        #region ToMD5
        /// <summary>
        /// Returns the MD5 digest of input as 32 upper-case hexadecimal characters, two per byte;
        /// callers lower-case it before sending. Encoding.ASCII replaces every non-ASCII character
        /// with "?" before hashing. A null input makes GetBytes throw. The sign-up and login
        /// callers hash outside their try blocks, so that exception reaches their own callers.
        /// </summary>
        private static string ToMD5(string input)
        {
            // Use input string to calculate MD5 hash
            using (MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
                byte[] hashBytes = md5.ComputeHash(inputBytes);
                // Convert the byte array to hexadecimal string
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    // X2 pads every byte to two digits: byte 10 becomes "0A" and byte 255 becomes
                    // "FF".
                    sb.Append(hashBytes[i].ToString("X2"));
                }
                return sb.ToString();
            }
        }
        #endregion

        #region API_Request
        /// <summary>
        /// Sends one blocking request and returns the response body as text, or an empty string
        /// when anything throws, including a timeout, a name-lookup failure or an unusable URL. A
        /// body, when present, goes as multipart form data with one text part per dictionary entry.
        /// The HTTP status code is not checked, so error bodies are returned like any other reply
        /// and callers decide by return_code. Each call creates and disposes its own HttpClient.
        /// </summary>
        private string API_Request(string method, string token = null, string url = null, Dictionary<string, string> bodies = null, int Milliseconds = 30000)
        {
            string csRet = "";
            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    // The timeout covers the whole exchange, including the body, because SendAsync
                    // buffers the content by default. When it expires, the cancelled task's
                    // exception is caught and the result is empty.
                    httpClient.Timeout = TimeSpan.FromMilliseconds(Milliseconds);
                    using (HttpRequestMessage req = new HttpRequestMessage(new HttpMethod(method), url))
                    {
                        req.Headers.TryAddWithoutValidation("Accept", "application/json");
                        req.Headers.TryAddWithoutValidation("Content-Type", "application/json");
                        // The greedy first group backtracks to the last space before a trailing
                        // dotted number, so "Linux 5.15.0" gives name "Linux" and version
                        // "5.15.0". A description that does not end in digits fails the match and
                        // leaves both parts empty, so the User-Agent ends in ";/".
                        Match matches = Regex.Match(RuntimeInformation.OSDescription.Trim(), @"^(.*)\s(\d+(\.\d+)*)$"); // example: "OSDescription": "Microsoft Windows 10.0.19042",
                        string os_name = "";
                        string os_ver = "";
                        if (matches.Success)
                        { 
                            os_name = matches.Groups[1].Value;
                            os_ver = matches.Groups[2].Value;
                        }
                        // The version value from DataCenter follows a fixed prefix, then a
                        // semicolon and the OS name and version joined by "/".
                        string userAgent = "PELRAVEL_Center/" + DataCenter.PELRAVELCenterVersion + ";" + os_name + "/" + os_ver;
                        req.Headers.TryAddWithoutValidation("User-Agent", userAgent);
                        if (token != null)
                        {
                            // TryAddWithoutValidation skips header-format checks, so the token
                            // text is sent exactly as stored.
                            req.Headers.TryAddWithoutValidation("Authorization", "Bearer " + token);
                        }

                        
                        // Null and empty dictionaries both leave the request without content,
                        // which is what the GET calls with empty dictionaries rely on.
                        if (bodies != null)
                        {
                            if (bodies.Count > 0)
                            {
                                MultipartFormDataContent formData = new MultipartFormDataContent(); //https://stackoverflow.com/questions/12126658/how-to-post-a-multipartform-content-using-httpclient/12126808#12126808
                                foreach (var body in bodies)
                                {
                                    // Each value becomes a text part named by its key. A null
                                    // value makes StringContent throw, and the call ends with an
                                    // empty result.
                                    formData.Add(new StringContent(body.Value), body.Key);
                                }
                                req.Content = formData;
                            }
                        }
                        // .Result blocks the calling thread until the response and its body are
                        // read. Failures arrive wrapped in an AggregateException, which the catch
                        // below handles.
                        var task = httpClient.SendAsync(req);
                        csRet = task.Result.Content.ReadAsStringAsync().Result;
                    }
                }

            }
            catch (Exception ex)
            {
                // return error
                Console.WriteLine(ex.Message);
            }
            return csRet;
        }
        /// <summary>
        /// Same request pipeline as API_Request, but the body can be any object.
        /// EX_JSON.JSONSerializer turns it into JSON, which is sent as a UTF-8 application/json
        /// string. The login and sign-up dictionaries therefore go out as one JSON document rather
        /// than as form fields.
        /// </summary>
        private string API_Request_Object(string method, string token = null, string url = null, object body = null, int Milliseconds = 30000)
        {
            string csRet = "";
            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    httpClient.Timeout = TimeSpan.FromMilliseconds(Milliseconds);
                    using (HttpRequestMessage req = new HttpRequestMessage(new HttpMethod(method), url))
                    {
                        req.Headers.TryAddWithoutValidation("Accept", "application/json");
                        req.Headers.TryAddWithoutValidation("Content-Type", "application/json");
                        Match matches = Regex.Match(RuntimeInformation.OSDescription.Trim(), @"^(.*)\s(\d+(\.\d+)*)$"); // example: "OSDescription": "Microsoft Windows 10.0.19042",
                        string os_name = "";
                        string os_ver = "";
                        if (matches.Success)
                        {
                            os_name = matches.Groups[1].Value;
                            os_ver = matches.Groups[2].Value;
                        }
                        string userAgent = "PELRAVEL_Center/" + DataCenter.PELRAVELCenterVersion + ";" + os_name + "/" + os_ver;
                        req.Headers.TryAddWithoutValidation("User-Agent", userAgent);
                        if (token != null)
                        {
                            req.Headers.TryAddWithoutValidation("Authorization", "Bearer " + token);
                        }
                       

                        if (body != null)
                        {
                            string csBody = EX_JSON.JSONSerializer<object>(body);
                            // StringContent sets its own Content-Type, with a UTF-8 charset, for
                            // this body.
                            req.Content = new StringContent(csBody, Encoding.UTF8, "application/json");
                        }

                        var task = httpClient.SendAsync(req);
                        csRet = task.Result.Content.ReadAsStringAsync().Result;
                    }
                }

            }
            catch (Exception ex)
            {
                // return error
                Console.WriteLine(ex.Message);
            }
            return csRet;
        }

        /// <summary>
        /// Multipart variant that sends string values as text parts and Stream values as binary
        /// parts, using the key as both part name and file name. Any other value type throws
        /// ArgumentException inside the try, so the call returns an empty string without sending
        /// anything. No JSON Content-Type is added; the multipart content supplies its own type and
        /// boundary.
        /// </summary>
        private string API_Request_File(string method, string token = null, string url = null, Dictionary<string, object> bodies = null, int Milliseconds = 30000)
        {
            string csRet = "";
            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    httpClient.Timeout = TimeSpan.FromMilliseconds(Milliseconds);
                    using (HttpRequestMessage req = new HttpRequestMessage(new HttpMethod(method), url))
                    {
                        req.Headers.TryAddWithoutValidation("Accept", "application/json");
                        Match matches = Regex.Match(RuntimeInformation.OSDescription.Trim(), @"^(.*)\s(\d+(\.\d+)*)$"); // example: "OSDescription": "Microsoft Windows 10.0.19042",
                        string os_name = "";
                        string os_ver = "";
                        if (matches.Success)
                        {
                            os_name = matches.Groups[1].Value;
                            os_ver = matches.Groups[2].Value;
                        }
                        string userAgent = "PELRAVEL_Center/" + DataCenter.PELRAVELCenterVersion + ";" + os_name + "/" + os_ver;
                        req.Headers.TryAddWithoutValidation("User-Agent", userAgent);
                        if (token != null)
                        {
                            req.Headers.TryAddWithoutValidation("Authorization", "Bearer " + token);
                        }

                        if (bodies != null)
                        {
                            if (bodies.Count > 0)
                            {
                                MultipartFormDataContent formData = new MultipartFormDataContent(); //https://stackoverflow.com/questions/12126658/how-to-post-a-multipartform-content-using-httpclient/12126808#12126808
                                foreach (var body in bodies)
                                {
                                    if (body.Value is string kvp_value)
                                    {
                                        formData.Add(new StringContent(kvp_value), body.Key);
                                    }
                                    else if (body.Value is Stream kvp_stream)
                                    {
                                        // Each stream part is labelled application/octet-stream,
                                        // and the stream is read from its current position when
                                        // the request is sent.
                                        var streamContent = new StreamContent(kvp_stream);
                                        streamContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
                                        formData.Add(streamContent, body.Key, body.Key);
                                    }
                                    else
                                    {
                                        throw new ArgumentException("Unsupported body content type.");
                                    }                                    
                                }
                                req.Content = formData;
                            }
                        }
                        var task = httpClient.SendAsync(req);
                        csRet = task.Result.Content.ReadAsStringAsync().Result;
                    }
                }

            }
            catch (Exception ex)
            {
                // return error
                Console.WriteLine(ex.Message);
            }
            return csRet;
        }

        /// <summary>
        /// Sends a dictionary of string arrays as a JSON body, as the product-detail lookups need.
        /// After reading the reply, it logs the reply text only in the form produced by
        /// Class_Login.DESEncrypt with the shared key values.
        /// </summary>
        private string API_Request_Array(string method, string token = null, string url = null, Dictionary<string, string[]> bodies = null, int Milliseconds = 30000)
        {
            string csRet = "";
            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    httpClient.Timeout = TimeSpan.FromMilliseconds(Milliseconds);
                    using (HttpRequestMessage req = new HttpRequestMessage(new HttpMethod(method), url))
                    {
                        req.Headers.TryAddWithoutValidation("Accept", "application/json");
                        req.Headers.TryAddWithoutValidation("Content-Type", "application/json");
                        Match matches = Regex.Match(RuntimeInformation.OSDescription.Trim(), @"^(.*)\s(\d+(\.\d+)*)$"); // example: "OSDescription": "Microsoft Windows 10.0.19042",
                        string os_name = "";
                        string os_ver = "";
                        if (matches.Success)
                        {
                            os_name = matches.Groups[1].Value;
                            os_ver = matches.Groups[2].Value;
                        }
                        string userAgent = "PELRAVEL_Center/" + DataCenter.PELRAVELCenterVersion + ";" + os_name + "/" + os_ver;
                        req.Headers.TryAddWithoutValidation("User-Agent", userAgent);
                        if (token != null)
                        {
                            req.Headers.TryAddWithoutValidation("Authorization", "Bearer " + token);
                        }

                        if (bodies != null)
                        {                            
                            string csBody = EX_JSON.JSONSerializer<Dictionary<string, string[]>>(bodies);
                            req.Content = new StringContent(csBody, Encoding.UTF8, "application/json");
                        }

                        var task = httpClient.SendAsync(req);
                        csRet = task.Result.Content.ReadAsStringAsync().Result;
                        // csRet is already assigned at this point, so an exception from this
                        // encryption or the log call still returns the reply that was read.
                        var cs_Json = Class_Login.DESEncrypt(csRet.ToString(), Class_Login.DKey, Class_Login.Div);
                        C_Log.Print("22222 productDetail-> " + cs_Json);
                    }
                }

            }
            catch (Exception ex)
            {
                // return error
                Console.WriteLine(ex.Message);
            }
            return csRet;
        }
        #endregion      
        #region Class definitions
        /// <summary>
        /// Token state that the constructor accepts as JSON. Both timestamps use local
        /// DateTime.Now. The expiry rules live in the callers: two hours for jwt_token and 365 days
        /// for user_token.
        /// </summary>
        public class pelravel_member_token
        {
            public string jwt_token { get; set; }
            public DateTime dt_jwt_token_start { get; set; }
            public string user_token { get; set; }
            public DateTime dt_user_token_start { get; set; }
        }

        /// <summary>
        /// Reply of the service-token endpoint. getJWTToken requires status "success", in any
        /// letter case, before it takes token.
        /// </summary>
        public class jwt_token
        {
            public string status { get; set; }
            public string message { get; set; }
            public string token { get; set; }
        }

        /// <summary>
        /// Reply of /subscribe-edm, of which only return_code is read. return_message is a single
        /// string here, unlike the array in most other reply types.
        /// </summary>
        public class pelravel_member_edit_subs
        {
            public string return_code { get; set; }
            public string return_message { get; set; }
            public string country { get; set; }
            public string subscribe { get; set; }
        }

        /// <summary>
        /// Shared reply shape for sign-up, login, email check, product registration, checkCode and
        /// product picture; each of these reads a different part of data.
        /// </summary>
        public class pelravel_member_user_token
        {
            public string return_status { get; set; }
            public string return_code { get; set; }
            /// <summary>
            /// An array of messages; only the sign-up path, through the error type, logs each entry
            /// separately.
            /// </summary>
            public string[] return_message { get; set; }
            public pelravel_member_data data { get; set; }
        }

        /// <summary>
        /// Holds the fields of all those replies. Login and sign-up use token, country, is_member
        /// and subscribe, the email check uses exist, the picture call uses product_pic, and
        /// product registration returns the whole object to its caller.
        /// </summary>
        public class pelravel_member_data
        {
            public string token { get; set; }

            public string country { get; set; }
            public bool exist { get; set; }
            public bool deleted { get; set; }

            public string product { get; set; }
            public string product_name { get; set; }
            public string product_sn { get; set; }
            public string buy_date { get; set; }
            public string purchase_date { get; set; }
            public string register_date { get; set; }
            public bool is_chk { get; set; }

            public string name { get; set; }
            public string code { get; set; }

            public string data { get; set; }
            /// <summary>
            /// Read only by the login handlers, where 0 means not a member and any other value
            /// means a member.
            /// </summary>
            public int is_member { get; set; }
            public bool subscribe { get; set; }
            public string product_pic { get; set; }
        }

        /// <summary>
        /// Reply of /profile; only data.birthday is used.
        /// </summary>
        public class pelravel_member_profile_token
        {
            public string return_code { get; set; }
            public string[] return_message { get; set; }
            public pelravel_member_profile data { get; set; }
        }

        public class pelravel_member_profile
        {
            public string member_id { get; set; }
            public string email { get; set; }
            public string first_name { get; set; }
            public string last_name { get; set; }
            public string country { get; set; }
            public string birthday { get; set; }
            public string created_at { get; set; }
        }

        public class pelravel_member_country
        {
            public string return_code { get; set; }
            public string[] return_message { get; set; }
            public pelravel_member_country_data data { get; set; }
        }

        /// <summary>
        /// Only countries is read, by getUserToken_Country.
        /// </summary>
        public class pelravel_member_country_data
        {
            public Dictionary<string, string> recover { get; set; }
            public List<pelravel_member_country_item> countries { get; set; }
        }

        public class pelravel_member_country_item
        {
            public string name { get; set; }
            public string code { get; set; }
        }

        public class pelravel_member_store
        {
            public string return_code { get; set; }
            public string[] return_message { get; set; }
            public pelravel_member_store_data[] data { get; set; }
        }

        /// <summary>
        /// Reply of /productDetail. The merge loops walk data in order, and each entry's position
        /// pairs it with the product list in getUserToken_productDetail.
        /// </summary>
        public class pelravel_product_token
        {
            public string return_status { get; set; }
            public string return_code { get; set; }
            public string[] return_message { get; set; }
            public List<pelravel_product_data> data { get; set; }
        }

        /// <summary>
        /// The flags arrive as strings: is_exists is compared with "Y", and is_register with "none"
        /// and "others". input_product_sn is the value compared with existing serials, while
        /// product_sn is stored as the external code.
        /// </summary>
        public class pelravel_product_data
        {
            public string product { get; set; }
            public string product_name { get; set; }
            public string product_sn { get; set; }
            public string purchase_date { get; set; }
            public string register_date { get; set; }
            public string is_register { get; set; }
            public string input_product_sn { get; set; }
            public string is_exists { get; set; }
        }

        public class pelravel_member_store_data
        {
            public string name { get; set; }
        }

        public class pelravel_member_state
        {
            public string return_code { get; set; }
            public string[] return_message { get; set; }
            public pelravel_member_state_data[] data { get; set; }
        }

        public class pelravel_member_state_data
        {
            public string name { get; set; }
            public string code { get; set; }
        }

        public class pelravel_member_redeem
        {
            public string return_code { get; set; }
            public string return_message { get; set; }
            public pelravel_member_redeem_data[] data { get; set; }
        }

        public class pelravel_member_redeem_data
        {
            public string code { get; set; }
            public string url { get; set; }
            public string source { get; set; }
        }

        public class pelravel_quickLogin
        {
            public string return_status { get; set; }
            public string return_code { get; set; }
            public string[] return_message { get; set; }
            public pelravel_quickLogin_data data { get; set; }
        }
        public class pelravel_quickLogin_data
        {
            public string redirect_url { get; set; }
        }

        /// <summary>
        /// Most methods parse replies whose code is not "00" as this type, to log return_code and
        /// return_message; getUserToken_Login also keeps the code.
        /// </summary>
        public class pelravel_member_error_type1
        {
            public string return_status { get; set; }
            public string return_code { get; set; }
            public string[] return_message { get; set; }
            public string[] data { get; set; }
        }

        /// <summary>
        /// Used only by sign-up: the same code and message array, without the status and data
        /// fields.
        /// </summary>
        public class pelravel_member_error_type2
        {
            public string return_code { get; set; }
            public string[] return_message { get; set; }
        }

        /// <summary>
        /// Reply of /match-event for both the "redeem" and the "redeem_chk" role.
        /// </summary>
        public class pelravel_member_matchevent
        {
            public string return_code { get; set; }
            public string return_message { get; set; }
            public pelravel_member_matchevent_data[] data { get; set; }
        }
        /// <summary>
        /// icon_url holds one address and icons_url an array; this code passes both back to the
        /// caller without reading them.
        /// </summary>
        public class pelravel_member_matchevent_data
        {
            public string event_id { get; set; }
            public string event_name { get; set; }
            public string icon_url { get; set; }
            public string display_name { get; set; }

            public string[] icons_url { get; set; }
        }

        /// <summary>
        /// Reply of /redeem-event; only return_code and data are read.
        /// </summary>
        public class pelravel_member_redeemevent
        {
            public string return_code { get; set; }
            public string return_message { get; set; }
            public pelravel_member_redeemevent_data[] data { get; set; }
        }
        public class pelravel_member_redeemevent_data
        {
            public string event_id { get; set; }
            public string code { get; set; }
            public string url { get; set; }
        }

        /// <summary>
        /// Reply of /eShopStatus. It has no message field, and the whole object, with time set
        /// locally, is re-serialized into CMD_WriteEShop.
        /// </summary>
        public class pelravel_eShop
        {
            public string return_code { get; set; }
            public pelravel_eShop_Data data { get; set; }
        }

        public class pelravel_eShop_Data
        {
            public bool eshop { get; set; }
            public bool benefit { get; set; }
            public string country { get; set; }
            /// <summary>
            /// get_eShopStatus fills this with the local DateTime.Now text before the object is
            /// forwarded.
            /// </summary>
            public string time { get; set; }
        }
        #endregion
    }
}
