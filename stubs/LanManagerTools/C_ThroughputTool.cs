// Stand-in for the LAN manager's throughput tool, the program behind the WebSocket the page reads its
// traffic from (ws://127.0.0.1:55699): neither the program nor how it is started is in the repo, so
// it cannot be relaunched. Relaunch refuses (logs once). Compiled into API_LAN Manager.
using CS_CommonAPI;

namespace API_LAN_Manager
{
    internal static class C_ThroughputTool
    {
        private static bool Logged;

        internal static bool Relaunch()
        {
            if (!Logged)
            {
                Logged = true;
                C_Log.Print("LAN Manager: the throughput tool is not installed; it cannot be relaunched.");
            }
            return false;
        }
    }
}
