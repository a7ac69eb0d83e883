/*
 * Holds the native device calls, logging, resource lookups and key table that the Liberator UI
 * uses. Liberator_Class declares P/Invoke entry points in DeviceCommand.dll under the Device
 * subfolder; most of them take an IntPtr handle and a device number. EX_Log appends timestamped
 * lines to a separate file for each day once Init has set the base path. The profile setters
 * report their failures through it. EX_Main looks up localized strings, styles and images in the
 * shared DataCenter resource dictionaries. ScanCodeToHID loads a key table from an XML file and
 * answers lookups by scan code, HID code or virtual key.
 */
using System;
using System.Text;
using System.Windows;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace UC_Liberator
{
    public class Liberator_Class
    {
        /// <summary>
        /// Cdecl must match how the native exports were built. CharSet.Auto marshals the String
        /// argument as UTF-16 on Windows.
        /// </summary>
        [DllImport("Device\\" + "DeviceCommand.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, EntryPoint = "CheckDeviceConnect"),]
        public static extern int CheckDeviceConnect(String DeviceName);

        /// <summary>
        /// The caller allocates result. The marshaller passes it as a pointer and copies back the
        /// bytes the native side writes, so the array must be large enough for them.
        /// </summary>
        [DllImport("Device\\" + "DeviceCommand.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, EntryPoint = "GetDeviceFWVersion_Liberator"),]
        public static extern void GetDeviceFWVersion_Liberator(IntPtr DeviceHandle
            , int Devicenum, [Out] byte[] result);

        [DllImport("Device\\" + "DeviceCommand.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, EntryPoint = "InitDevice"),]
        public static extern IntPtr InitDevice(String DeviceName);

        [DllImport("Device\\" + "DeviceCommand.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, EntryPoint = "GetConnectNumber_Liberator"),]
        public static extern int GetConnectNumber_Liberator(IntPtr DeviceHandle);

        [DllImport("Device\\" + "DeviceCommand.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, EntryPoint = "GetDeviceUUID_Liberator"),]
        public static extern int GetDeviceUUID_Liberator(IntPtr DeviceHandle, int Devicenum);

        [DllImport("Device\\" + "DeviceCommand.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, EntryPoint = "ResetDevice_Liberator"),]
        public static extern int ResetDevice_Liberator(IntPtr DeviceHandle, int Devicenum);

        [DllImport("Device\\" + "DeviceCommand.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, EntryPoint = "SaveDevice_Liberator"),]
        public static extern int SaveDevice_Liberator(IntPtr DeviceHandle, int Devicenum);

        /// <summary>
        /// All 13 arguments are passed by value, in this order and with these types. Changing the
        /// order or widening a byte to int changes what the native function reads from the call
        /// stack.
        /// </summary>
        [DllImport("Device\\" + "DeviceCommand.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, EntryPoint = "SetMacroCommand_Liberator"),]
        public static extern int SetMacroCommand_Liberator(IntPtr DeviceHandle,
                  int deviceNum,
                  byte keyNumber,
                  int index,
                  int step,
                  byte page,
                  byte keyValue1,
                  byte keyValue2,
                  byte time1,
                  byte time2,
                  int repeatTime,
                  byte interval1,
                  byte interval2);

        /// <summary>
        /// Fills a caller-allocated result buffer in the same way as GetDeviceFWVersion_Liberator.
        /// </summary>
        [DllImport("Device\\" + "DeviceCommand.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, EntryPoint = "GetMacroCommand_Liberator"),]
        public static extern void GetMacroCommand_Liberator(IntPtr device
            , int deviceNum, byte keyNumber, int index, [Out] byte[] result);

        const string DllPath = "Device\\" + "DeviceCommand.dll";
    }
    public class EX_Log
    {
        private static string Log_FilePath = "";
        /// <summary>
        /// 5 × 1024 × 1024 = 5,242,880 bytes. A day's file larger than this is deleted before the
        /// next write, so logging starts again in an empty file.
        /// </summary>
        private static int Log_MaxSize = 1024 * 1024 * 5;// 5 MB 
        private static string Log_FilePath_Base = "";

        public static void Init(string Path_Root, string Path_Extend, string FileName) 
        {
            // For example, Init("Root", "\\Logs", "App") gives the base Root\Logs\App_, and each
            // write adds the date and ".txt", giving App_yyyy_MM_dd.txt.
            Log_FilePath_Base = $"{Path_Root + Path_Extend}\\{FileName}_";

            if (!System.IO.Directory.Exists($"{Path_Root}{Path_Extend}"))
            {
                System.IO.Directory.CreateDirectory($"{Path_Root}{Path_Extend}");
            }
        }

        /// <summary>
        /// 紀錄使用者操作紀錄
        /// </summary>
        /// <param name="In_LogContent"></param>
        public static void PrintUserAction(string In_LogContent)
        {
            // Does nothing until Init has set a base path, or when the content is null or empty.
            // Every write error is swallowed, so logging does not throw to the caller.
            if (!String.IsNullOrWhiteSpace(Log_FilePath_Base) && !String.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    // The file name is rebuilt on every call, so writes after midnight go to the
                    // new day's file.
                    Log_FilePath = $"{Log_FilePath_Base}{DateTime.Now.ToString("yyyy_MM_dd")}.txt";
                    System.IO.FileInfo fi = new System.IO.FileInfo(Log_FilePath);
                    if (fi.Exists && fi.Length > EX_Log.Log_MaxSize)
                        fi.Delete();
                    // Opens the file in append mode with UTF-8 and closes it after one line, so no
                    // file handle stays open between writes.
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(EX_Log.Log_FilePath, true, System.Text.Encoding.UTF8))
                    {
                        sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "      " + $"[ User Action ]{In_LogContent}");
                        sw.Flush();
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// 紀錄內容
        /// </summary>
        /// <param name="In_LogContent"></param>
        public static void Print(string In_LogContent)
        {
            if (!String.IsNullOrWhiteSpace(Log_FilePath_Base) && !String.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    // Uses the same daily file, size limit and append sequence as PrintUserAction;
                    // only the "[ Log ]" tag differs.
                    Log_FilePath = $"{Log_FilePath_Base}{DateTime.Now.ToString("yyyy_MM_dd")}.txt";
                    System.IO.FileInfo fi = new System.IO.FileInfo(Log_FilePath);
                    if (fi.Exists && fi.Length > EX_Log.Log_MaxSize)
                        fi.Delete();
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(EX_Log.Log_FilePath, true, System.Text.Encoding.UTF8))
                    {
                        sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "      " + $"[ Log ]{In_LogContent}");
                        sw.Flush();
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// 紀錄例外狀況紀錄
        /// </summary>
        /// <param name="In_Explanation"></param>
        /// <param name="In_Exception"></param>
        public static void Print(string In_Explanation, System.Exception In_Exception)
        {
            // Writes only when an exception is given. The explanation, a newline, " : " and
            // ex.ToString() (type, message and stack trace) form one entry that can span several
            // lines.
            if (In_Exception != null)
            {
                try
                {
                    Log_FilePath = $"{Log_FilePath_Base}{DateTime.Now.ToString("yyyy_MM_dd")}.txt";
                    System.IO.FileInfo fi = new System.IO.FileInfo(Log_FilePath);
                    if (fi.Exists && fi.Length > EX_Log.Log_MaxSize) 
                        fi.Delete();
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(EX_Log.Log_FilePath, true, System.Text.Encoding.UTF8))
                    {
                        sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "      " + $"[Exception]   {In_Explanation}\n" + " : " + $"{In_Exception.ToString()}");
                        sw.Flush();
                    }
                }
                catch { }
            }
        }
    }
    
    public class EX_Main
    {
        internal string ToMultiStr(string MultiName)
        {
            // Convert.ToString returns an empty string for a null resource value.
            return Convert.ToString(DataCenter.ResDict_MultiLang[MultiName]);
        }
        /// <summary>
        /// 取得Common、Font、Template的Resource
        /// </summary>
        /// <param name="ResourceName"></param>
        /// <returns></returns>
        internal Style ToStyle(string ResourceName)
        {
            // Searches Font, then Common, then Template, and stops at the first non-null entry. If
            // that entry is not a Style, the method returns null without trying the later
            // dictionaries. For example, a Brush stored under the key in Font hides a Style with
            // the same key in Common.
            object resource = DataCenter.ResDict_Font[ResourceName];
            if (resource == null)
                resource = DataCenter.ResDict_Common[ResourceName];
            if (resource == null)
                resource = DataCenter.ResDict_Template[ResourceName];
            //如果資料為空 return 無
            if (resource != null)
                if (resource is Style)
                    return resource as Style;
            return null;
        }
        /// <summary>
        /// 取得Common的資源
        /// </summary>
        /// <param name="ResourceName"></param>
        /// <returns></returns>
        internal System.Windows.Media.ImageSource ToImageSource(string ResourceName)
        {
            // Uses the same first-match rule, but searches only Common and then Template.
            object resource = DataCenter.ResDict_Common[ResourceName];
            if (resource == null)
                resource = DataCenter.ResDict_Template[ResourceName];
            //如果資料為空 return 無
            if (resource != null)
                if (resource is System.Windows.Media.ImageSource)
                    return resource as System.Windows.Media.ImageSource;
            return null;
        }
    }

    public class ScanCodeToHID
    {
        /// <summary>
        /// Holds 260 empty entries until the constructor's LoadXML replaces the array with the
        /// deserialized one. The array's length then comes from the file.
        /// </summary>
        public KeyboardCode[] ScanKeys = new KeyboardCode[260];

        public struct KeyboardCode
        {
            public string KeyName;
            public int VK;
            public int PS2;
            public int HID;

        }

        public ScanCodeToHID()
        {

            // The constructor reads the key file and LoadXML has no catch, so a missing or
            // malformed Device\KeyConfig.txt makes construction throw.
            LoadXML();


        }

        public int Transfrom(int scan)
        {
            // Indexes the table directly by scan code, so a scan code outside 0 to length−1 throws
            // IndexOutOfRangeException.
            return ScanKeys[scan].HID;
        }
        public string Transfrom_string(int scan)
        {
            return ScanKeys[scan].KeyName;
        }

        public string GetKeyNameFromHid(int hidcode)
        {

            // Searches the table in order and returns the KeyName of the first entry whose HID
            // matches, or "" if none does. When codes are duplicated, the earlier entry wins.
            foreach (var item in ScanKeys)
            {
                if (item.HID == hidcode)
                {
                    return item.KeyName;
                }
            }

            return "";
        }
       

        public string GetKeyNameFromVK(int VK)
        {

            // Uses the same first-match search as the HID lookup, keyed on VK instead.
            foreach (var item in ScanKeys)
            {
                if (item.VK == VK)
                {
                    return item.KeyName;
                }
            }

            return "";
        }

        public void writeXML()
        {
            string path = AppDomain.CurrentDomain.BaseDirectory + "KeyConfig.txt";
            var ser = new System.Xml.Serialization.XmlSerializer(ScanKeys.GetType());
            // FileMode.Create overwrites any existing KeyConfig.txt in the application base
            // directory.
            using (var disposableStream = System.IO.File.Open(path, System.IO.FileMode.Create))
            {
                ser.Serialize(disposableStream, ScanKeys);
            }

        }

        public int LoadXML()
        {

            // Reads relative to the assembly's own folder rather than the working directory. The
            // returned 0 carries no status, since failures surface as exceptions.
            string path = System.IO.Path.GetDirectoryName(typeof(ScanCodeToHID).Assembly.Location) + "\\Device\\KeyConfig.txt";
            var ser = new System.Xml.Serialization.XmlSerializer(ScanKeys.GetType());
            using (var disposableStream = System.IO.File.Open(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                ScanKeys = (KeyboardCode[])ser.Deserialize(disposableStream);
                
            }

            return 0;
        }


        public int LoadXML_UK()
        {

            string path = System.IO.Path.GetDirectoryName(typeof(ScanCodeToHID).Assembly.Location) + "\\Device\\KeyConfig_UK.txt";
            var ser = new System.Xml.Serialization.XmlSerializer(ScanKeys.GetType());
            using (var disposableStream = System.IO.File.Open(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                // Replaces ScanKeys with the KeyConfig_UK.txt table for all later lookups. That
                // file must also hold a serialized KeyboardCode array.
                ScanKeys = (KeyboardCode[])ser.Deserialize(disposableStream);

            }

            return 0;
        }
    }


    /// <summary>
    /// Has no members, so a DataContractSerializer writes it as an empty element.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class Class_Liberator_Settings
    {
                              
    }
}
