/*
 * Reports whether Windows says the machine is online, by calling wininet's
 * InternetGetConnectedState and checking the connection flags it returns.
 */
namespace Class_API
{
    public static class Class_Internet
    {
        [System.Runtime.InteropServices.DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState")]
        static extern bool InternetGetConnectedState(ref int dwFlag, int dwReserved);
        public static bool GetInternetStatus()
        {
            int dwConnectionFlags_Modem = 0x01; //Modem
            int dwConnectionFlags_Lan = 0x02;   //LAN

            int dwConnectionTypeInt = 0x00;
            bool Result = false;
            // Result is true only when the call succeeds and the flags include the modem or LAN
            // bit; a value with neither bit set, such as 0x04, returns false.
            if (!InternetGetConnectedState(ref dwConnectionTypeInt, 0))
            {

                Result = false;
            }
            else if ((dwConnectionTypeInt & dwConnectionFlags_Modem) != 0)
            {
                Result = true;
            }
            else if ((dwConnectionTypeInt & dwConnectionFlags_Lan) != 0)
            {
                Result = true;
            }

            return Result;
        }
    }
}
