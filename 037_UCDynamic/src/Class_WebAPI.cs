using System;
using System.Collections.Specialized;
using System.Net;
using C_Log = ixleRex.C_Log;

namespace UC_Dynamic
{
    /// <summary>
    /// The member web service's request to send the account's verification mail again, at the
    /// service address the live-update library gives (Return_URL_Member).
    /// </summary>
    internal static class Class_WebAPI
    {
        /// <summary>
        /// password is the password hash of an e-mail account or the social account's id;
        /// language is the mail's language code. Failures are logged only.
        /// </summary>
        public static void Verify(string email, string password, string language)
        {
            try
            {
                string request_url = DataCenter.isArm64 ? Define_Dll_ARM64.Return_URL_Member() : Define_Dll.Return_URL_Member();
                using (WebClient client = new WebClient())
                {
                    NameValueCollection values = new NameValueCollection();
                    values.Add("email", email);
                    values.Add("password", password);
                    values.Add("language", language);
                    client.UploadValues(request_url + "/verify", values);
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("Verify EX:" + ex.Message);
            }
        }
    }
}
