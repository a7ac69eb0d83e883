/*
 * Writes queued registry values from DataCenter.List_WriteRegData on a background thread. Sync
 * starts the thread only if none is running. On each pass, about once a second, the thread
 * decrements an entry's RegDelayCount, or writes the entry under Component\Engine\CC_Data and
 * removes it when the count is zero. The thread ends when the queue is empty or Release interrupts
 * it, then clears its own reference so a later Sync can start a new one.
 */
using System.Threading;
using CS_CommonAPI;

namespace API_Dynamic
{
    internal class C_SyncData
    {
        #region //-----Variable.
        private Thread Thread_SyncData = null;
        #endregion

        #region //-----Sync : Sync the data to registry.
        internal void Sync()
        {
            if (Thread_SyncData == null)
            {
                Thread_SyncData = new Thread(new ThreadStart(T_Sync));
                Thread_SyncData.Start();
            }
        }

        private void T_Sync()
        {
            while (true)
            {
                // With RegDelayCount 2, the first pass sets it to 1, the second to 0, and the
                // third writes it.
                for (int iLoop = 0; iLoop < DataCenter.List_WriteRegData.Count; iLoop++)
                {
                    if (DataCenter.List_WriteRegData[iLoop].RegDelayCount > 0)
                    {
                        DataCenter.List_WriteRegData[iLoop].RegDelayCount--;
                    }
                    else
                    {
                        C_Registry.SetKeyValue("Component\\Engine\\CC_Data", DataCenter.List_WriteRegData[iLoop].RegName, DataCenter.List_WriteRegData[iLoop].RegValue, DataCenter.List_WriteRegData[iLoop].RegKind);
                        DataCenter.List_WriteRegData.RemoveAt(iLoop);
                    }
                }

                try
                {
                    // The predicate is never true, so this waits the full 1000 ms between passes.
                    System.Threading.SpinWait.SpinUntil(() => (false), 1000);
                }
                catch (ThreadInterruptedException)
                {
                    break;
                }

                if (DataCenter.List_WriteRegData.Count == 0)
                {
                    break;
                }
            }

            Thread_SyncData = null;
        }
        #endregion

        #region //-----Release : Release the data Thread.
        internal void Release()
        {
            if (Thread_SyncData != null)
            {
                if (!Thread_SyncData.ThreadState.Equals(ThreadState.Stopped))
                {
                    try
                    {
                        Thread_SyncData.Interrupt();
                    }
                    catch { }
                }
            }
        }
        #endregion
    }
}
