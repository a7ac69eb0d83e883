/*
 * Initializes logging, asks the "Kernel" side through DataCenter.Transfer_ToAPI for base data and
 * deserializes the UTF-8 JSON reply into DataCenter._BaseData, returning -1001 when no base data
 * results. Otherwise it creates the shared helper objects on DataCenter, filters store data,
 * records this assembly's file version and, if the install marker file exists, starts installation
 * on a background thread before returning 1.
 */
using System.Text;
using System.Threading;
using CS_CommonAPI;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Management;

namespace API_Support
{
    class C_MainEntry
    {        
        #region "MainEntryPoint"        
        internal int Process_Main()
        {
            C_Log.Init(DataCenter.PlatformInfo.Path_Log, "PELRAVEL Center", "PELRAVEL Center");

            var TargetFormat = new byte[8] { 5, 3, 1, 8, 0, 0, 1, 2 };
            var data = DataCenter.Transfer_ToAPI("Kernel", TargetFormat);
            // A reply of zero or one byte is not parsed, so _BaseData keeps its prior value and
            // the null check below decides the result.
            if (data.Length > 1)
            {
                DataCenter._BaseData = EX_JSON.JSONDeSerializer<Define_BaseData>(System.Text.Encoding.UTF8.GetString(data));
            }

			if( DataCenter._BaseData == null )
			{
				return -1001;
			}

            DataCenter._Common = new C_Common();
            DataCenter._Live_Update = new C_Live_Update();
            DataCenter._System_Info = new C_System_Info();
            DataCenter._Microsoft_APP = new C_Microsoft_APP();
            // Parse reads _BaseData.List_Store, so it must run after the null check above.
            DataCenter._Microsoft_APP.Parse();

            DataCenter.API_Version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;

            // The marker sits under the drive root of Path_Root: a root of "C:\Program Files\X"
            // gives "C:\PELRAVEL\PELRAVEL Center\Support\InstallData.dat".
            bool isExist = System.IO.File.Exists(System.IO.Path.GetPathRoot(DataCenter.PlatformInfo.Path_Root) + "PELRAVEL\\PELRAVEL Center\\Support\\" + "InstallData.dat");
            if( isExist == true )
            {
                // The thread is not joined, so 1 is returned while installation may still be
                // running.
                Thread InstallThread = new Thread( ()=> DataCenter._Live_Update.RunInstall() );
				InstallThread.Start();
			}            

            return 1;
        }
        #endregion
    }
}
