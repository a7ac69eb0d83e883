using CS_CommonAPI;
using System;
using System.Threading;

namespace API_Engine
{
    /// <summary>
    /// The engine's update threads, started by MainEntry: ThreadUpdate runs the graphics monitor
    /// (fan curve, zero-fan mode and fan boost of the graphics cards) once a second and sends the
    /// board engine the commands queued in CC_Engine.List_SendCommand; ThreadUpdate_GPU reads the
    /// NPU load once a second. Both end when Release clears IsRunning or interrupts them.
    /// </summary>
    class C_Common_Engine
    {
        internal C_Common_Engine()
        {
            // The graphics fan control of VGA_Engine.Monitor and the modes' zero-fan settings
            // apply only with the Graphics Fan Tool module installed.
            int index = DataCenter.PlatformInfo.ModuleInfo.FindIndex(x => x.Component.Equals("Graphics Fan Tool"));
            DataCenter.IsExistFANModule = index > -1 && DataCenter.PlatformInfo.ModuleInfo[index].ID > 0;
        }

        internal void ThreadUpdate()
        {
            try
            {
                while (DataCenter.IsRunning)
                {
                    if (DataCenter.SupportVGA) DataCenter.VGA_Engine.Monitor();
                    if (DataCenter.SupportMB) Send_CC_Commands();
                    Thread.Sleep(1000);
                }
            }
            catch (ThreadInterruptedException) { }
        }

        internal void ThreadUpdate_GPU()
        {
            try
            {
                while (DataCenter.IsRunning)
                {
                    DataCenter.GPUInfo.Refresh_NPU();
                    Thread.Sleep(1000);
                }
            }
            catch (ThreadInterruptedException) { }
        }

        /// <summary>
        /// Sends and clears the queued board commands (saved settings from the registry and
        /// reloaded fan curves), oldest first.
        /// </summary>
        internal void Send_CC_Commands()
        {
            string[] commands;
            lock (DataCenter.CC_Engine.List_SendCommand)
            {
                commands = DataCenter.CC_Engine.List_SendCommand.ToArray();
                DataCenter.CC_Engine.List_SendCommand.Clear();
            }
            foreach (string command in commands)
            {
                C_Log.Print("  CC_Engine command : " + command);
                Define_Dll.SendCommand(command);
            }
        }
    }
}
