/*
 * Holds per-instance state for the burn recovery component: a counter starting at zero and a
 * performance-data string starting empty, beside a Process_Main method whose body is empty.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System.Timers;
using System.Runtime.CompilerServices;

namespace API_Dynamic
{
    public class BurnRecovery
    {

        #region SendEvent_Module
        internal int CurCounts = 0;
        #endregion

        #region Process_Main
        /******************************
         * Process_Main
         ******************************
         */
        internal void Process_Main()
        {
        }
        #endregion

        #region StructData

        #endregion

        #region Variate

        internal string _perfMonData = "";


        #endregion
    }

}
