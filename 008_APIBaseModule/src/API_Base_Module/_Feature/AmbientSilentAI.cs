using CS_CommonAPI;
using NamedPipeClientLib;
using System;
using System.Diagnostics;
using System.Management;

namespace API_Base_Module._Feature
{
    public class AmbientSilentAI
    {
        public bool isSupportAmbientSilentAI(string ProductName = null)
        {
            bool result = false;
            int ret = -1;
            bool HasExited = false;
            NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
            {
#if DEBUG
                FileName = System.AppContext.BaseDirectory + "PELRAVEL_AmbientSilent.exe",
#else
                FileName = DataCenter.PlatformInfo.Path_Root + "PELRAVEL_AmbientSilent.exe",
#endif
                Arguments = "-ver"
            }, out ret, out HasExited);
            if (ret != -1 && HasExited)
            {
                result = true;
            }
            return result;
        }
    }
}
