/*
 * Implements the host's plugin contract for the Creator Mode widget. The host first passes in the
 * component ID, callbacks and platform info. Then it calls MapToContent to place the shared
 * BasicClass.Creator_Mode_New view into a grid. If the view is missing, the plugin asks the "Base
 * Module" to build it and polls for it. Incoming byte commands can switch the display language,
 * platform info switches the colour theme, and Release unloads this component's resource
 * dictionaries. The data-contract classes at the end define monitoring and disk records whose
 * serialized names come from their Name arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CS_CommonAPI;
using C_Localization = UC_Base_Module.C_Localization;


using UC_Base_Module;


namespace UC_Creator_Mode
{
    public class PluginClass : IPlugin_UI
    {
        internal Thread Thread_Init;
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        public string ComponentName() //原件名稱
        {
            return DataCenter.ComponentName;
        }

        public string[] FeatureName() //顯示在小工具畫面上的標題
        {
            return DataCenter.FeatureName;
        }

        /// <summary>
        /// Rebuilds the one-element title array on every call from the current UI language, so the
        /// title follows a language switch; Transfer_Command calls it after storing a new LCID.
        /// </summary>
        public string[] DisplayName() //顯示在小工具畫面上的標題
        {
            string resourceName = "T_Creator Mode_Utility_Title";
            DataCenter.DisplayName = new String[]
                {C_Localization.GetResoureValue(C_Localization.GetCurrentUILanguageResourceName(), resourceName)};

            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Returns -1 when the registry value "Version" under "Component\Creator Mode\" is null,
        /// empty or whitespace; otherwise sets DataCenter.isGaming and returns 2.
        /// </summary>
        public int MainEntry() //載入主功能的進入點
        {

            if (string.IsNullOrWhiteSpace(C_Registry.GetKeyValue("Component\\Creator Mode\\", "Version")))
                return -1;

            DataCenter.isGaming = true;

            return 2;
        }

        /// <summary>
        /// When the view already exists it is refreshed and detached from any old Panel before
        /// being added, since a WPF element can have only one logical parent and adding it to a
        /// second panel throws.
        /// </summary>
        public void MapToContent(string DisplayName,
            Grid
                Grid_Content) //顯示小工具內容的Grid要填入的內容(我的程式是運行時才新建顯示的Grid，顯示結束後會刪除原本掛載的內容)
        {
            if (BasicClass.Creator_Mode_New != null)
            {
                BasicClass.Creator_Mode_New.MainEntry(true);
                Panel aOldParent = BasicClass.Creator_Mode_New.Parent as Panel;
                if (aOldParent != null)
                    aOldParent.Children.Remove(BasicClass.Creator_Mode_New);

                Grid_Content.Children.Add(BasicClass.Creator_Mode_New);
            }
            else
            {
                // Needs DataCenter.Transfer_ToUI to have been set through Transfer_ToUI first, or
                // invoking the null delegate throws NullReferenceException.
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                DataCenter.Transfer_ToUI("Base Module", DataCenter.CMD_Base_Init);
                // Re-sends the init command after each miss. For example, if the view appears
                // during the third wait, the loop breaks with three init commands sent in all: one
                // before the loop and two inside it.
                for (int i = 0; i < 10; i++)
                {
                    // Waits a full second per try, the dispatcher running meanwhile, so the whole
                    // wait can take about ten seconds.
                    DispatcherWait.Wait(1000);
                    if (BasicClass.Creator_Mode_New != null)
                    {
                        break;
                    }
                    DataCenter.Transfer_ToUI("Base Module", DataCenter.CMD_Base_Init);

                }

                // After ten misses it returns with nothing added to the grid.
                if (BasicClass.Creator_Mode_New == null)
                    return;
                // The loading thread is created only once per PluginClass instance, so later calls
                // never start it again.
                if (Thread_Init == null)
                {
                    Thread_Init = new Thread(InitLoading);
                    Thread_Init.Start();
                }

                // Adds the view only when it has no parent yet, which avoids attaching it twice.
                if (BasicClass.Creator_Mode_New != null && BasicClass.Creator_Mode_New.Parent == null)
                {
                    Grid_Content.Children.Add(BasicClass.Creator_Mode_New);
                }
            }

        }

        /// <summary>
        /// Runs on its own thread. SpinUntil with a condition that is always false just waits out
        /// the full 1000 ms before refreshing the view.
        /// </summary>
        public void InitLoading()
        {
            SpinWait.SpinUntil(() => false, 1000);
            BasicClass.Creator_Mode_New.MainEntry(true);
        }
        /// <summary>
        /// Collects the matching dictionaries first and removes them afterwards, because removing
        /// from MergedDictionaries while enumerating it throws InvalidOperationException.
        /// Dictionaries match when their Source contains this component's pack URI prefix.
        /// </summary>
        public void Release()
        {

            List<ResourceDictionary> uc_dictionaryList = new List<ResourceDictionary>();
            foreach (ResourceDictionary dictionary in Application.Current.Resources.MergedDictionaries)
            {
                //Check if the dictionary is null and if we have uribasedonComponent path.
                if (dictionary.Source != null && dictionary.Source.ToString().Contains("pack://application:,,,/UC_NB_Creator Mode;Component/"))
                {
                    uc_dictionaryList.Add(dictionary);
                }
            }
            for (int i = 0; i < uc_dictionaryList.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(uc_dictionaryList[i]);
            }
        }

        /// <summary>
        /// The info is always stored. UI_Platform 21 selects dark and 22 selects light; any other
        /// value leaves IsDark and the colours as they were. Recolouring happens only once the view
        /// exists and IsLoaded is true.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 21:
                    DataCenter.IsDark = true;

                    if (BasicClass.Creator_Mode_New != null)
                        if (BasicClass.Creator_Mode_New.IsLoaded)
                            C_Localization.ChangeUI_Color(DataCenter.IsDark, BasicClass.Creator_Mode_New);

                    break;

                case 22:
                    DataCenter.IsDark = false;

                    if (BasicClass.Creator_Mode_New != null)
                        if (BasicClass.Creator_Mode_New.IsLoaded)
                            C_Localization.ChangeUI_Color(DataCenter.IsDark, BasicClass.Creator_Mode_New);

                    break;
            }
        }

        /// <summary>
        /// Returns a fixed marker by runtime type: 1111 for byte[], 2222 for int, 3333 for string,
        /// and null for null input or any other type.
        /// </summary>
        public object Transfer_Command<T>(T SourceData)
        {
            if (SourceData != null)
            {
                if (SourceData is byte[] VarByte)
                {
                    return 1111;
                }

                if (SourceData is int VarInt)
                {
                    return 2222;
                }

                if (SourceData is string VarString)
                {
                    return 3333;
                }
            }

            return null;
        }

        public void Execute_Command(EventHandler FeedBackHandler)
        {
            DataCenter.EventHandler_Command = FeedBackHandler;
        }

        /// <summary>
        /// When the first 8 bytes match the language command, the bytes after them carry the new
        /// LCID. For example, a 12-byte input yields a 4-byte tail read as a UInt32 at offset 0 in
        /// machine byte order. A tail shorter than 4 bytes makes ToUInt32 throw, and an input
        /// shorter than 8 makes the array size negative; the catch swallows both. Every path
        /// returns an empty array.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null)
            {
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    try
                    {
                        byte[] temp_LangArray
                            = new byte[SourceData.Length - 8];

                        Array.Copy(SourceData, 8, temp_LangArray,
                            0, temp_LangArray.Length);
                        // The LCID is stored first; then the title is rebuilt and the view is
                        // relocalized.
                        DataCenter.PlatformInfo.DisplayLCID =
                            BitConverter.ToUInt32(temp_LangArray, 0);
                        DisplayName();
                        C_Localization.ChangeToSelectedLanguage(
                            C_Localization.GetCurrentUILanguageResourceName(), BasicClass.Creator_Mode_New);
                    }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8);
                }
            }

            return Array.Empty<byte>();
        }

        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// Returns an empty string when the resource lookup throws.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            string str_LangResult = "";
            try
            {
                str_LangResult = C_Localization.GetResoureValue(C_Localization.GetCurrentUILanguageResourceName(), ResourceName);
            }
            catch
            {
                // ignored
            }

            return str_LangResult;
        }
    }

    /// <summary>
    /// Wraps the record list so it serializes under the element name "Define_MonitoringData".
    /// </summary>
    [DataContract(Name = "Define_MonitoringDataList")]
    public class Define_MonitoringDataList
    {
        [DataMember(Name = "Define_MonitoringData")]
        public List<Define_MonitoringData> List_Define_MonitoringData { get; set; }
    }
    [DataContract(Name = "SupportDetailData")]
    public class SupportDetailData
    {
        [DataMember(Name = "IsSupportGPU")]
        public int IsSupportGPU { get; set; }
        [DataMember(Name = "IsSupportCPU")]
        public int IsSupportCPU { get; set; }
        [DataMember(Name = "FanCount")]
        public int FanCount { get; set; }
    }

    [DataContract(Name = "Define_MonitoringData")]

    public class Define_MonitoringData
    {
        [DataMember(Name = "CpuUsage")]
        public int CpuUsage { get; set; }
        [DataMember(Name = "GpuUsage")]
        public int GpuUsage { get; set; }
        [DataMember(Name = "DiskLoading")]
        public int DiskLoading { get; set; }
        [DataMember(Name = "MemoryUsage")]
        public int MemoryUsage { get; set; }
        [DataMember(Name = "BatteryLifePercent")]
        public int BatteryLifePercent { get; set; }
        [DataMember(Name = "CpuTemperature_int")]
        public int CpuTemperature_int { get; set; }
        [DataMember(Name = "GpuTemperature_int")]
        public int GpuTemperature_int { get; set; }
        [DataMember(Name = "EthernetTraffic")]
        public int EthernetTraffic { get; set; }
        [DataMember(Name = "WifiTraffic")]
        public int WifiTraffic { get; set; }
        [DataMember(Name = "PowerPlanName")]
        public string PowerPlanName { get; set; }
        [DataMember(Name = "PowerConsumption")]
        public string PowerConsumption { get; set; }
        [DataMember(Name = "CpuFanSpeed")]
        public string CpuFanSpeed { get; set; }
        [DataMember(Name = "GpuFanSpeed")]
        public string GpuFanSpeed { get; set; }
        [DataMember(Name = "GpuFanSpeed3")]
        public string GpuFanSpeed3 { get; set; }
        [DataMember(Name = "GpuFanSpeed4")]
        public string GpuFanSpeed4 { get; set; }
        [DataMember(Name = "CpuTemperature")]
        public string CpuTemperature { get; set; }
        [DataMember(Name = "GpuTemperature")]
        public string GpuTemperature { get; set; }
        [DataMember(Name = "CpuClock")]
        public string CpuClock { get; set; }
        [DataMember(Name = "CpuVClock")]
        public string CpuVClock { get; set; }

        [DataMember(Name = "CPU_Name")]
        public string CPU_Name { get; set; }


        [DataMember(Name = "GPU_Name")]
        public string GPU_Name { get; set; }
        [DataMember(Name = "TotalMemoryInMB")]
        public int TotalMemoryInMB { get; set; }
        [DataMember(Name = "GpuClock")]
        public string GpuClock { get; set; }
        [DataMember(Name = "GpuVRAM")]
        public string GpuVRAM { get; set; }

        [DataMember(Name = "UserDiskInfoList")]
        public List<Disk_Info> UserDiskInfoList { get; set; }

        public Define_MonitoringData()
        {
            Clear();
        }
        /// <summary>
        /// The constructor calls this, so a new instance starts with zeros, empty strings and an
        /// empty disk list. TotalMemoryInMB, GPU_Name, GpuClock, GpuVRAM, GpuFanSpeed3 and
        /// GpuFanSpeed4 are not reset and keep their current values (0 or null on a new instance).
        /// DataContractSerializer does not run constructors, so members missing from deserialized
        /// data stay null.
        /// </summary>
        public void Clear()
        {
            CpuUsage = 0;
            GpuUsage = 0;
            DiskLoading = 0;
            MemoryUsage = 0;
            BatteryLifePercent = 0;
            CpuTemperature_int = 0;
            GpuTemperature_int = 0;
            EthernetTraffic = 0;
            WifiTraffic = 0;
            PowerPlanName = "";
            PowerConsumption = "";
            CpuFanSpeed = "";
            GpuFanSpeed = "";
            CpuTemperature = "";
            GpuTemperature = "";
            CpuClock = "";
            CpuVClock = "";
            CPU_Name = "";
            UserDiskInfoList = new List<Disk_Info>();
        }
    }
    /// <summary>
    /// Serialized under the contract name "Define_Disk_Info". The field initializer makes IsSSD
    /// true for instances built with new. DataContractSerializer skips field initializers, so a
    /// deserialized record with no IsSSD member reads false.
    /// </summary>
    [DataContract(Name = "Define_Disk_Info")]
    public class Disk_Info
    {
        private bool warn;

        [DataMember(Name = "Warn")]
        public bool Warn
        {
            get => warn;
            set => warn = value;
        }

        private string disk_Name;

        [DataMember(Name = "Disk_Name")]
        public string Disk_Name
        {
            get => disk_Name;
            set => disk_Name = value;
        }


        private double available;

        [DataMember(Name = "Available")]
        public double Available
        {
            get => available;
            set => available = value;
        }

        private double diskSize;

        [DataMember(Name = "DiskSize")]
        public double DiskSize
        {
            get => diskSize;
            set => diskSize = value;
        }

        private bool isSSD = true;

        [DataMember(Name = "IsSSD")]
        public bool IsSSD
        {
            get => isSSD;
            set => isSSD = value;
        }
    }
}
