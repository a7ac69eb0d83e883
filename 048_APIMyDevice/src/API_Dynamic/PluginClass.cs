/*
 * Entry point the host calls through IPlugin_SDK. MainEntry sets up logging, starts C_Userbuy and
 * restores the encrypted device_list file into the registry, and Transfer_Command hands each
 * request to C_Feedback.DataResponse. Release encrypts the device_list value back to the same
 * file, so the value carries over between runs only if Release runs before shutdown and MainEntry
 * runs at the next start. The other setters store what they receive in DataCenter, and the event
 * callbacks only log or do nothing.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using Microsoft.Win32;


namespace API_Dynamic
{
    public class PluginClass : IPlugin_SDK
    {
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        public String ComponentName()
        {
            return DataCenter.ComponentName;
        }

        public String[] DisplayName()
        {
            return DataCenter.DisplayName;
        }

        public int MainEntry()
        {
            int ReturnValue = 1;
            try
            {
                // A logging setup failure is ignored so the plugin still starts.
                ixleRex.C_Log.Init(@"C:\ProgramData\PELRAVEL\PELRAVEL Center\MyDevice", "", "API_MyDevice");
            }
            catch
            {

            }

            ixleRex.C_Log.Print("===================API My Device===================");
            try
            {
                C_Userbuy Userbuy = new C_Userbuy();
                Userbuy.Init();
                // Init runs on the caller's thread before LightUp starts on its own thread, so
                // MainEntry does not wait for LightUp. If Init throws, the outer catch also skips
                // the device_list restore.
                System.Threading.Thread Thread_LightUp = new System.Threading.Thread(Userbuy.LightUp);
                Thread_LightUp.Start();

                try
                {
                    string final_device_list = C_WriteTemp.DecryptFile(@"C:\ProgramData\PELRAVEL\PELRAVEL Center\MyDevice\device_list.txt");
                    // A missing file yields "" from DecryptFile, which leaves the registry value
                    // as it is.
                    if (!string.IsNullOrEmpty(final_device_list))
                    {
                        JalroTo.C_Registry.RegistryWriteValue(Microsoft.Win32.RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\My Device\", "device_list", final_device_list, RegistryView.Registry32);
                    }

                }
                catch
                {

                }
            }
            catch
            {

            }

            // 1 is returned whatever happened above, since every failure is caught.
            return ReturnValue;
        }

        public void Release()
        {
            try
            {
                // Saving happens only when device_list is non-empty, and any error is swallowed so
                // Release does not throw to the host.
                string final_device_list = JalroTo.C_Registry.GetKeyValue(@"My Device\", "device_list");
                if (!string.IsNullOrEmpty(final_device_list))
                {
                    C_WriteTemp.EncryptFile(final_device_list, @"C:\ProgramData\PELRAVEL\PELRAVEL Center\MyDevice\device_list.txt");
                }
            }
            catch
            {

            }
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        public Byte[] Transfer_Command(Byte[] SourceData)
        {
            return C_Feedback.DataResponse(SourceData);
        }

        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }

        public void USB_Event_Arrived(USBEventType EventType, String DeviceID)
        {
            Console.WriteLine("USB_Event_Arrived : " + EventType.ToString() + ", " + DeviceID);
        }
        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
            switch (WTSSESSION)
            {
                case WTSSESSION_CHANGE.WTS_SESSION_LOGON:
                    break;
                case WTSSESSION_CHANGE.WTS_SESSION_UNLOCK:
                    break;
                default:
                    break;
            }
        }


        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo)
        {

        }
        public void Power_Event_Arrived(PowerEventType EventType)
        {
            Console.WriteLine("Power_Event_Arrived : " + EventType.ToString());
        }

        public void ProcessChange(String Type, string Process_Name, int Process_ID)
        {

        }
    }
}
