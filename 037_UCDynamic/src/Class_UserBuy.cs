using CS_CommonAPI;
using ixleRex;
using C_Log = ixleRex.C_Log;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace UC_Dynamic
{
    /// <summary>
    /// The first-use report ("light up") of this machine's products: reads the serial numbers from
    /// the live-update library into DataCenter, and reports to the registration service each one
    /// that LightUp.cfg does not list yet. After the SDK plug-in's older C_Userbuy (048,
    /// src/API_Dynamic/2_LightUp.cs), on this part's Define_Dll.
    /// </summary>
    internal class Class_UserBuy
    {
        const string Section = "[API_Check]";
        const string Key = "SN=";

        string CfgPath
        {
            get { return DataCenter.PlatformInfo.Path_ProgramData + "\\PELRAVEL\\Register\\LightUp.cfg"; }
        }

        /// <summary>
        /// Product name and serial number of the board (notebook, desktop or motherboard, as
        /// Class_Product reads them back) and the graphics cards' "device ID,serial number" pairs.
        /// Without the live-update library the values stay empty.
        /// </summary>
        public void GetSN()
        {
            string sProductName = "";
            string sSerialNumber = "";
            try
            {
                if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.NoteBook)
                {
                    Get_SPB_Info_Step1(out sProductName, out sSerialNumber);
                    DataCenter.sNB_SerialNumber = sSerialNumber;
                }
                else if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.SPB || DataCenter.PlatformInfo.PlatformType == Enum_Platform.Desktop)
                {
                    Get_SPB_Info_Step1(out sProductName, out sSerialNumber);
                    DataCenter.sSPB_SerialNumber = sSerialNumber;
                }
                else
                {
                    Get_MB_Info_Step1(out sProductName, out sSerialNumber);
                    DataCenter.sMB_SerialNumber = sSerialNumber;
                }
                DataCenter.sProductName = sProductName ?? "";

                if (DataCenter.PlatformInfo.PlatformType != Enum_Platform.NoteBook)
                {
                    DataCenter.VGA_SN = DataCenter.isArm64 ? Define_Dll_ARM64.Get_VGA_DeviceID_SerialNumber() : Define_Dll.Get_VGA_DeviceID_SerialNumber();
                    DataCenter.sVGA_SerialNumber = DataCenter.VGA_SN;
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("UserBuy GetSN EX:" + ex.Message);
            }
        }

        /// <summary>Makes sure LightUp.cfg exists.</summary>
        public void Init()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(CfgPath));
                if (!File.Exists(CfgPath))
                {
                    File.WriteAllText(CfgPath, Section + Environment.NewLine + Key + Environment.NewLine);
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("UserBuy Init EX:" + ex.Message);
            }
        }

        /// <summary>
        /// Reports each serial number not listed yet: the service answers "y" to "{type}_check/"
        /// when it holds the number, which is then listed; otherwise the number is registered with
        /// today's date and checked once more.
        /// </summary>
        public void LightUp()
        {
            try
            {
                string sUrl = DataCenter.isArm64 ? Define_Dll_ARM64.Return_URL_LightUp() : Define_Dll.Return_URL_LightUp();
                Report(sUrl, DataCenter.sNB_SerialNumber, "nb");
                Report(sUrl, DataCenter.sMB_SerialNumber, "mb");
                Report(sUrl, DataCenter.sSPB_SerialNumber, "aio");
                string[] VGA_SN_List = (DataCenter.VGA_SN ?? "").Split(',');
                for (int i = 1; i < VGA_SN_List.Length; i += 2)
                {
                    Report(sUrl, VGA_SN_List[i], "vga");
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("UserBuy LightUp EX:" + ex.Message);
            }
        }

        void Report(string sUrl, string sSN, string sType)
        {
            if (string.IsNullOrEmpty(sSN) || sSN.Equals("UNKNOWN") || ReadReported().Contains(sSN))
                return;
            try
            {
                if (!Check(sUrl, sSN, sType))
                {
                    using (WebClient client = new WebClient())
                    {
                        client.DownloadString(string.Format("{0}{1}/{2}?b={3}&s=Liveupdate", sUrl, sType, sSN, DateTime.Now.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture)));
                    }
                    if (!Check(sUrl, sSN, sType))
                        return;
                }
                string[] reported = ReadReported();
                WriteReported(string.Join(",", reported.Concat(new[] { sSN }).Where(s => s.Length > 0)));
                C_Log.Print("API Check y Type:" + sType);
            }
            catch (Exception ex)
            {
                C_Log.Print("UserBuy " + sType + " EX:" + ex.Message);
            }
        }

        static bool Check(string sUrl, string sSN, string sType)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                NameValueCollection values = new NameValueCollection();
                values.Add("b", Convert.ToBase64String(Encoding.UTF8.GetBytes(sSN)).Split('=')[0].Replace('+', '-').Replace('/', '_'));
                byte[] answer = client.UploadValues(string.Format("{0}{1}_check/", sUrl, sType), values);
                return Encoding.UTF8.GetString(answer).ToLower() == "y";
            }
        }

        /// <summary>The numbers listed under [API_Check] SN= in LightUp.cfg, comma-separated.</summary>
        internal string[] ReadReported()
        {
            string[] lines = File.Exists(CfgPath) ? File.ReadAllLines(CfgPath) : new string[0];
            int iSection = Array.IndexOf(lines, Section);
            for (int i = iSection + 1; iSection >= 0 && i < lines.Length && !lines[i].StartsWith("["); i++)
            {
                if (lines[i].StartsWith(Key))
                    return lines[i].Substring(Key.Length).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
            return new string[0];
        }

        void WriteReported(string sList)
        {
            var lines = (File.Exists(CfgPath) ? File.ReadAllLines(CfgPath) : new string[0]).ToList();
            int iSection = lines.IndexOf(Section);
            if (iSection < 0)
            {
                lines.Add(Section);
                iSection = lines.Count - 1;
            }
            int iKey = iSection + 1;
            while (iKey < lines.Count && !lines[iKey].StartsWith("[") && !lines[iKey].StartsWith(Key))
                iKey++;
            if (iKey < lines.Count && lines[iKey].StartsWith(Key))
                lines[iKey] = Key + sList;
            else
                lines.Insert(iSection + 1, Key + sList);
            File.WriteAllLines(CfgPath, lines);
        }

        static void Get_SPB_Info_Step1(out string csProductName, out string csSerialNumber)
        {
            if (DataCenter.isArm64)
                Define_Dll_ARM64.Get_SPB_Info_Step1(out csProductName, out csSerialNumber);
            else
                Define_Dll.Get_SPB_Info_Step1(out csProductName, out csSerialNumber);
        }

        static void Get_MB_Info_Step1(out string csProductName, out string csSerialNumber)
        {
            if (DataCenter.isArm64)
                Define_Dll_ARM64.Get_MB_Info_Step1(out csProductName, out csSerialNumber);
            else
                Define_Dll.Get_MB_Info_Step1(out csProductName, out csSerialNumber);
        }
    }
}
