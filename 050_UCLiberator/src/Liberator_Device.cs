/*
 * Finds supported USB devices through WMI, decides whether a device's firmware needs updating, and
 * sends registry write requests to another component. DetectSupportUsbDevice enumerates USB
 * controller associations via GetUSBDevices and reduces each device path to its VID/PID pair. It
 * keeps the pairs IsSupportDevice accepts and records them in DataCenter.List_CurrentDevice.
 * CheckFWUpdate reads the firmware version through DataCenter.class_Liberator and compares it with
 * the version listed for the device type in DataCenter.List_FileContent. SetRegValue packs a
 * registry write into DataCenter.CMD_Liberator_ProfileChange_Finish and sends it with
 * C_Client.SendData.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace UC_Liberator
{
    public static class Liberator_Device
    {
        #region Device
        /// <summary>
        /// Cleared at the start of each DetectSupportUsbDevice call, then holds each supported
        /// VID/PID string found, with no repeats.
        /// </summary>
        private static List<string> DeviceList = new List<string>();
        /// <summary>
        /// Read during type initialization, no later than the first use of this class, so it uses
        /// whatever DataCenter.PlatformInfo.Path_ProgramData holds at that moment.
        /// </summary>
        public static List<string> SupportList_ProgramData = C_File.GetFileContent_List(DataCenter.PlatformInfo.Path_ProgramData + @"\MSI Center\Data\Gaming Gear_DeviceID.dat");

        /// <summary>
        /// To detect support USB Device from System
        /// </summary>
        public static bool DetectSupportUsbDevice()
        {
            try
            {
                bool IsConnect = false;
                DeviceList.Clear();
                List<Liberator_USBDeviceInfo> List_USBDeviceInfo = GetUSBDevices();
                foreach (var item in List_USBDeviceInfo)
                {
                    string DeviceID = item.DeviceID;
                    // Only device paths that contain a "\VID" segment are parsed; all others are
                    // skipped.
                    int pidindex = DeviceID.IndexOf(@"\VID");
                    if (pidindex > -1)
                    {
                        // Trace for "USB\VID_0DB0&PID_4C42\ABC": dropping everything through the
                        // backslash leaves "VID_0DB0&PID_4C42\ABC". The search from index 9 skips
                        // the '&' at index 8 between VID and PID and finds no other '&'. The
                        // backslash at index 17 then cuts the rest, leaving "VID_0DB0&PID_4C42".
                        DeviceID = DeviceID.Remove(0, pidindex + 1);
                        // Removes any double quotes left at either end of the remaining text.
                        DeviceID = DeviceID.Trim(new char[] { '"' });
                        pidindex = DeviceID.IndexOf("&", 9);
                        if (pidindex > -1) DeviceID = DeviceID.Remove(pidindex);
                        pidindex = DeviceID.IndexOf(@"\", 9);
                        if (pidindex > -1) DeviceID = DeviceID.Remove(pidindex);

                        // Only the first sighting of a pair in this call is added to both lists;
                        // DataCenter.List_CurrentDevice receives it with an "HID\" prefix.
                        if (IsSupportDevice(DeviceID) && !DeviceList.Contains(DeviceID))
                        {
                            DeviceList.Add(DeviceID);
                            DataCenter.List_CurrentDevice.Add(@"HID\" + DeviceID);
                        }
                    }
                }

                List<Struct_WMIData> List_WMIComputerSystemModel = EX_WMI.QueryCIMV2("SELECT Model FROM Win32_ComputerSystem");

                if (DeviceList != null)
                {
                    // IsConnect becomes true only when DeviceList holds one of these six pairs
                    // exactly; with an empty list it stays false.
                    if (DeviceList.Contains("VID_0DB0&PID_4C42") || DeviceList.Contains("VID_0DB0&PID_EA38") || DeviceList.Contains("VID_0DB0&PID_40C1") || DeviceList.Contains("VID_0416&PID_3F00") || DeviceList.Contains("VID_0416&PID_3F01") || DeviceList.Contains("VID_0416&PID_3F02"))
                        IsConnect = true;
                }
                else if (DeviceList == null || DeviceList.Count() == 0)
                {
                    IsConnect = false;
                }

                return IsConnect;
            }
            catch (Exception ex)
            {
                // Any failure during enumeration or parsing is logged and reported as no device
                // connected.
                EX_Log.Print("DetectSupportUsbDevice" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Get usb device from system
        /// </summary>
        private static List<Liberator_USBDeviceInfo> GetUSBDevices()
        {
            List<Liberator_USBDeviceInfo> devices = new List<Liberator_USBDeviceInfo>();
            ManagementObjectCollection collection;
            // The searcher is disposed right after Get, while the returned collection is
            // enumerated and then disposed explicitly.
            using (var searcher = new ManagementObjectSearcher(@"Select * From Win32_USBControllerDevice"))
                collection = searcher.Get();

            foreach (var device in collection)
            {
                // Keeps the raw Dependent reference of each Win32_USBControllerDevice association,
                // which names the device attached to a USB controller.
                devices.Add(new Liberator_USBDeviceInfo(
                (string)device.GetPropertyValue("Dependent")));
            }
            collection.Dispose();
            return devices;
        }

        /// <summary>
        /// To Check Device is Support.
        /// </summary>
        public static bool IsSupportDevice(string DeviceID)
        {

            // This is a substring match, so an ID with extra text around one of these six VID/PID
            // pairs is also accepted.
            if (DeviceID.Contains("VID_0DB0&PID_4C42") || DeviceID.Contains("VID_0DB0&PID_EA38") || DeviceID.Contains("VID_0DB0&PID_40C1") || DeviceID.Contains("VID_0416&PID_3F00") || DeviceID.Contains("VID_0416&PID_3F01") || DeviceID.Contains("VID_0416&PID_3F02"))
                return true;
            else
                return false;
        }

        /// <summary>
        /// To check is device need fw update or not
        /// </summary>
        public static bool CheckFWUpdate(MainUI.EnumLiberatorNumber DeviceNumber, MainUI.EnumLiberatorType DeviceType)
        {
            try
            {
                if (DataCenter.class_Liberator == null)
                {
                    // Created lazily and stored in DataCenter, so later calls reuse the same
                    // instance.
                    DataCenter.class_Liberator = new Class_Liberator();
                }
                string currentversion = DataCenter.class_Liberator.DeviceFWVersion(DeviceNumber);

                int index = 0;
                // Retries at once with no delay. On the sixth retry index reaches 6 and the loop
                // breaks, so at most seven reads happen and "0.0.0" can still be passed on.
                while (currentversion == "0.0.0")
                {
                    index++;
                    currentversion = DataCenter.class_Liberator.DeviceFWVersion(DeviceNumber);
                    if (index > 5)
                    {
                        break;
                    }
                }
                bool IsNewversion = DevectNewVersion(currentversion, DeviceType);
                return IsNewversion;
            }
            catch (Exception ex)
            {
                // This catch also receives exceptions from the file scan in DevectNewVersion,
                // which runs outside that method's own try; all of them yield false.
                EX_Log.Print("CheckFWUpdate" + ex.ToString());
                return false;
            }

        }

        /// <summary>
        /// To check device is need fw update or not GP10/11/12
        /// </summary>
        private static bool DevectNewVersion(MainUI.EnumLiberatorType enumLiberatorType, string CurrentVersion)
        {
            // Uses the same scan and comparison as the overload below, but logs in a framed block
            // and has no special case for version 0.1.0.
            string Newversion = "";
            int Current_big = 0;
            int Current_Middle = 0;
            int Current_Small = 0;

            int New_big;
            int New_Middle;
            int New_Small;

            bool IsnewVersion = false;

            foreach (var item in DataCenter.List_FileContent)
            {
                string[] splitstring = item.Split(',');
                if (splitstring[0] == "GP10" && enumLiberatorType == MainUI.EnumLiberatorType.GP10)
                    Newversion = splitstring[1];
                else if (splitstring[0] == "GP11" && enumLiberatorType == MainUI.EnumLiberatorType.GP11)
                    Newversion = splitstring[1];

                if (splitstring[0] == "GP12" && enumLiberatorType == MainUI.EnumLiberatorType.GP12)
                    Newversion = splitstring[1];
            }

            try
            {
                string[] Currentlist = CurrentVersion.Split('.');
                string[] NewVersionlist = Newversion.Split('.');
                Current_big = Convert.ToInt32(Currentlist[0]);
                Current_Middle = Convert.ToInt32(Currentlist[1]);
                Current_Small = Convert.ToInt32(Currentlist[2]);
                New_big = Convert.ToInt32(NewVersionlist[0]);
                New_Middle = Convert.ToInt32(NewVersionlist[1]);
                New_Small = Convert.ToInt32(NewVersionlist[2]);

                if (Newversion != "" && (Current_big < New_big || (Current_big == New_big && Current_Middle < New_Middle) || (Current_big == New_big && Current_Middle == New_Middle && Current_Small < New_Small)))
                    IsnewVersion = true;

                EX_Log.Print("\n========================================================\n\n\tDevice : "+enumLiberatorType.ToString() + "\n\tCurrent Version : " + CurrentVersion + "\n\tOnline  Version : " + Newversion +"\n\tNeed Update : "+ IsnewVersion.ToString() + "\n\n========================================================");

                return IsnewVersion;
            }
            catch (Exception ex)
            {
                EX_Log.Print("DevectNewVersion", ex);
                return false;
            }
        }

        /// <summary>
        /// To check device is need fw update or not
        /// </summary>
        private static bool DevectNewVersion(string CurrentVersion, MainUI.EnumLiberatorType DeviceType)
        {
            string Newversion = "";
            int Current_big = 0;
            int Current_Middle = 0;
            int Current_Small = 0;

            int New_big;
            int New_Middle;
            int New_Small;

            bool IsnewVersion = false;

            // Each line is split at commas, and the last line whose first field equals the device
            // type's name sets Newversion. A line without a comma throws here and reaches the
            // caller's catch.
            foreach (var item in DataCenter.List_FileContent)
            {
                string[] splitstring = item.Split(',');
                // Any other DeviceType leaves Newversion empty.
                switch (DeviceType)
                {
                    case MainUI.EnumLiberatorType.GP10:
                        if (splitstring[0] == "GP10")
                            Newversion = splitstring[1];
                        break;
                    case MainUI.EnumLiberatorType.GP11:
                        if (splitstring[0] == "GP11")
                            Newversion = splitstring[1];
                        break;
                    case MainUI.EnumLiberatorType.GP12:
                        if (splitstring[0] == "GP12")
                            Newversion = splitstring[1];
                        break;
                }
            }

            try
            {
                // Both strings need at least three numeric parts. Fewer parts, or an empty
                // Newversion when no line matched, throw, and the catch returns false.
                string[] Currentlist = CurrentVersion.Split('.');
                string[] NewVersionlist = Newversion.Split('.');
                Current_big = Convert.ToInt32(Currentlist[0]);
                Current_Middle = Convert.ToInt32(Currentlist[1]);
                Current_Small = Convert.ToInt32(Currentlist[2]);
                New_big = Convert.ToInt32(NewVersionlist[0]);
                New_Middle = Convert.ToInt32(NewVersionlist[1]);
                New_Small = Convert.ToInt32(NewVersionlist[2]);

                // Compares the first part, then the middle, then the last, numerically. Current
                // 1.2.9 against online 1.3.0 gives true because the first parts match and 2 < 3;
                // 1.3.0 against 1.2.9 gives false.
                if (Newversion != "" && (Current_big < New_big || (Current_big == New_big && Current_Middle < New_Middle) || (Current_big == New_big && Current_Middle == New_Middle && Current_Small < New_Small)))
                    IsnewVersion = true;
                // A current version of exactly 0.1.0 never reports an update, whatever the online
                // version is.
                if (Current_big == 0 && Current_Middle == 1 && Current_Small == 0 )
                {
                    IsnewVersion = false;
                }
                EX_Log.Print(DeviceType.ToString() + " -  Current FW Version : " + CurrentVersion + " / Online Version : " + Newversion + " , NeedUpdete : " + IsnewVersion.ToString());

                return IsnewVersion;
            }
            catch (Exception ex)
            {
                EX_Log.Print("DevectNewVersion", ex);
                return false;
            }
        }
        #endregion

        #region For Liberator

        public static void SetRegValue(string KeyPath, string KeyName, object KeyValue, Microsoft.Win32.RegistryValueKind Kind)
        {
            // Builds "path;name;kind;value", with kind as the RegistryValueKind number (String is
            // 1) and a null value leaving the last field empty. For example, path K, name N,
            // String and value v give "K;N;1;v".
            string CommandValue = KeyPath + ";" + KeyName + ";" + ((int)Kind).ToString() + ";" + (KeyValue == null ? null : KeyValue.ToString());
            byte[] list_RegVlaue = new byte[0];

            Version Liberatorversion = new Version(C_Registry.GetKeyValue(@"\Component\Liberator", "Version"));
            if (Liberatorversion <= Version.Parse("2.0.0.24"))
                list_RegVlaue = Encoding.Unicode.GetBytes(CommandValue);
            else
                list_RegVlaue = Encoding.UTF8.GetBytes(CommandValue);

            // Array.Resize puts a copy in the shared field that keeps the first two bytes, with
            // length 3 plus the payload. "K;N;1;v" in UTF-8 is 7 bytes, which gives 10. Byte 2 is
            // set to zero and the payload starts at byte 3.
            Array.Resize(ref DataCenter.CMD_Liberator_ProfileChange_Finish, 3 + list_RegVlaue.Length);
            DataCenter.CMD_Liberator_ProfileChange_Finish[2] = 0x00;
            Array.Copy(list_RegVlaue, 0, DataCenter.CMD_Liberator_ProfileChange_Finish, 3, list_RegVlaue.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Liberator_ProfileChange_Finish);
        }
        #endregion
    }
}
