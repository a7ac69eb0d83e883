using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace API_LAN_Manager
{
    /// <summary>
    /// The programs that use the network: the owners of the TCP connections and UDP endpoints
    /// (IPv4 and IPv6) of the IP helper's tables, as "name.exe" with the program's path.
    /// </summary>
    internal static class C_NetProcesses
    {
        private const int AF_INET = 2;
        private const int AF_INET6 = 23;
        private const int TCP_TABLE_OWNER_PID_ALL = 5;
        private const int UDP_TABLE_OWNER_PID = 1;

        [DllImport("iphlpapi.dll")]
        private static extern uint GetExtendedTcpTable(IntPtr pTable, ref int pdwSize, bool bOrder, int ulAf, int TableClass, uint Reserved);

        [DllImport("iphlpapi.dll")]
        private static extern uint GetExtendedUdpTable(IntPtr pTable, ref int pdwSize, bool bOrder, int ulAf, int TableClass, uint Reserved);

        private delegate uint TableReader(IntPtr pTable, ref int pdwSize, bool bOrder, int ulAf, int TableClass, uint Reserved);

        /// <summary>The programs by name, with their paths ("" where Windows does not give it).</summary>
        internal static Dictionary<string, string> List()
        {
            var pids = new HashSet<int>();
            // Row sizes and the owner's offset in each: MIB_TCPROW/TCP6ROW/UDPROW/UDP6ROW_OWNER_PID.
            OwnerPids(GetExtendedTcpTable, AF_INET, TCP_TABLE_OWNER_PID_ALL, 24, 20, pids);
            OwnerPids(GetExtendedTcpTable, AF_INET6, TCP_TABLE_OWNER_PID_ALL, 56, 52, pids);
            OwnerPids(GetExtendedUdpTable, AF_INET, UDP_TABLE_OWNER_PID, 12, 8, pids);
            OwnerPids(GetExtendedUdpTable, AF_INET6, UDP_TABLE_OWNER_PID, 28, 24, pids);

            var programs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (int pid in pids)
            {
                // 0 and 4: the idle process and the system itself.
                if (pid == 0 || pid == 4)
                    continue;
                try
                {
                    using (Process process = Process.GetProcessById(pid))
                    {
                        string path = "";
                        try
                        {
                            path = process.MainModule.FileName;
                        }
                        catch (Exception)
                        {
                        }
                        programs[process.ProcessName + ".exe"] = path;
                    }
                }
                catch (ArgumentException)
                {
                    // Ended since the table was read.
                }
            }
            return programs;
        }

        private static void OwnerPids(TableReader Reader, int Family, int TableClass, int RowSize, int PidOffset, HashSet<int> Pids)
        {
            int size = 0;
            Reader(IntPtr.Zero, ref size, false, Family, TableClass, 0);
            IntPtr table = Marshal.AllocHGlobal(size);
            try
            {
                if (Reader(table, ref size, false, Family, TableClass, 0) != 0)
                    return;
                int count = Marshal.ReadInt32(table);
                for (int i = 0; i < count; i++)
                    Pids.Add(Marshal.ReadInt32(table, 4 + i * RowSize + PidOffset));
            }
            finally
            {
                Marshal.FreeHGlobal(table);
            }
        }
    }
}
