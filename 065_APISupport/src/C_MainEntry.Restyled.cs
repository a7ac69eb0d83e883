/*
 * Starts the support layer. It opens the log, asks the Kernel API for base data, decodes the UTF-8
 * JSON reply into DataCenter._BaseData, then creates the shared helper objects, records this
 * assembly's file version, and starts a background install when an InstallData.dat marker exists.
 * Parse on the store helper has to run after _BaseData is set, because it reads
 * DataCenter._BaseData. Returns -1001 when no base data is available, otherwise 1.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Threading;

using CS_CommonAPI;
using CS_CommonAPI.ExtensionMethod;

namespace API_Support
{
    internal class C_MainEntry
    {
        internal Int32 Process_Main()
        {
            C_Log.Init(DataCenter.PlatformInfo.Path_Log, "PELRAVEL Center", "PELRAVEL Center");

            Byte[] query_cmd_BaseData = new Byte[8] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x01, 0x02 };
            Byte[] out_BaseData = DataCenter.Transfer_ToAPI("Kernel", query_cmd_BaseData);

            // A reply of one byte or less counts as no data. _BaseData then keeps whatever it held
            // before, and the null check below decides the result.
            if (out_BaseData.Length > 1)
            {
                String JSon_Define_BaseData = Encoding.UTF8.GetString(out_BaseData);
                DataCenter._BaseData = EX_JSON.JSONDeSerializer<Define_BaseData>(JSon_Define_BaseData);
            }
            if (DataCenter._BaseData == null) { return -1001; }

            DataCenter._Common = new C_Common();
            DataCenter._Live_Update = new C_Live_Update();
            DataCenter._System_Info = new C_System_Info();

            DataCenter._Microsoft_APP = new C_Microsoft_APP();
            DataCenter._Microsoft_APP.Parse();

            Assembly thisAssem = System.Reflection.Assembly.GetExecutingAssembly();
            FileVersionInfo fvInfo = FileVersionInfo.GetVersionInfo(thisAssem.Location);
            DataCenter.API_Version = fvInfo.FileVersion;


            // The install folder sits at the root of the drive holding Path_Root, e.g. "D:\" gives
            // "D:\PELRAVEL\PELRAVEL Center\Support\".
            String driveName = Path.GetPathRoot(DataCenter.PlatformInfo.Path_Root);
            String Path_InstallBase = driveName + @"PELRAVEL\PELRAVEL Center\Support\";
            if (File.Exists(Path_InstallBase + "InstallData.dat"))
            {
                // The install runs on its own thread, so Process_Main returns 1 without waiting
                // for it to finish.
                new Thread(() => { DataCenter._Live_Update.RunInstall(); }).Start();
            }

            return 1;
        }
    }
}
