/*
 * Keeps a CurCounts counter and a _perfMonData string as instance state alongside the Process_Main
 * entry point.
 */
using System.Security.Cryptography;
using CS_CommonAPI;


namespace API_Burn_Recovery
{
    public class BurnRecovery
    {
        #region Local Varaiable
        internal int CurCounts = 0;
        internal string _perfMonData = "";
        #endregion

        #region Main process    
        internal void Process_Main()
        {
        }
        #endregion
    }
}
