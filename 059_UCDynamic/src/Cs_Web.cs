/*
 * Reports whether a fixed update server answers a request for BaseUrl.dat, treating any exception
 * from the request as no connection.
 */
using ixleRex;
using CS_CommonAPI;
using System.Windows;

namespace UC_Dynamic
{
    class Cs_Web
    {
        public static bool Check_Internet_Conn()
        {
            // 網路是否連線

            bool getStatusCode = false;
            string url = "http://liveupdate.example/autobios/OneDC";
            string serviceUrl = "";

            try
            {
                // The returned service URL text is not used; only the success flag decides the
                // result.
                getStatusCode = CS_CommonAPI.C_Web.GetResponse(url + @"/BaseUrl.dat", out serviceUrl);
            }
            catch
            {
                getStatusCode = false;
            }


            if (getStatusCode)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
