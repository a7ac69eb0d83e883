/*
 * Marks the user as logged in, sends the login command and, except for an already-logged-in
 * source, saves login data and sends email data.
 */
using System.Net.Security;
using System.Runtime.Serialization.Json;
using Windows;
using System.Windows;

namespace UC_Dynamic
{
    public class Class_User
    {
        public static void UpdateLoginStatus(string source)
        {
            ixleRex.C_Log.Print("UpdateLoginStatus");

            Class_Login.Get_Language();

            Class_Login.Login_Status = true;

            Class_Login.Send_CMD_Login();

            // Only the exact string "AlreadyLogin" skips saving and email sending; any other
            // source, including null, is passed to Save_Login_Data.
            if (source != "AlreadyLogin")
            {
                Class_Login.Save_Login_Data(source);
                Class_Login.Send_EmailData();
            }
        }

        public class FacebookInfo
        {
            public string app_id { get; set; }
            public string user_id { get; set; }
        }
    }
}
