// Stand-in for the host SDK's EX_SyncServer: the central server's end of the channel that pushes
// events to the host's UI windows (see EX_SyncClient.SendToUI). The host's UI side that would
// connect to it is not in the suite, so it keeps only its folder.
namespace CS_CommonAPI
{
    public static class EX_SyncServer
    {
        private static string Path_Sync = "";

        /// <summary>Starts the server, with Path (the program-data folder) as its working folder.</summary>
        public static void Start(string Path)
        {
            Path_Sync = Path ?? "";
            C_Log.Print("EX_SyncServer: started at " + Path_Sync + ".");
        }

        /// <summary>Drops the connected UI windows (on session lock); none connect here.</summary>
        public static void InterruptConnect()
        {
            C_Log.Print("EX_SyncServer: interrupt connections.");
        }

        /// <summary>Resets the synchronisation state, so the UI windows sync again from the start.</summary>
        public static void ResetStatus()
        {
            C_Log.Print("EX_SyncServer: reset status.");
        }
    }
}
