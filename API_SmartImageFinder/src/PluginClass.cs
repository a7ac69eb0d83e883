using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CS_CommonAPI;

namespace API_Smart_Image_Finder
{
    /// <summary>
    /// The Smart Image Finder page's back end: takes the page's plug-in folder and image store,
    /// analyses the folders it adds into that store and reports the analysis where the page
    /// watches it.
    /// </summary>
    public class PluginClass : IPlugin_SDK
    {
        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
        }

        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo)
        {
        }

        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        public string ComponentName() => DataCenter.ComponentName;

        public string[] DisplayName() => DataCenter.DisplayName;

        public int MainEntry()
        {
            return 1;
        }

        public void Release()
        {
            C_Analyzer.Stop();
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        /// <summary>
        /// The page's one-byte commands, text after the byte: 1 done, 2 not. A folder or image
        /// path to the current-folder command starts its analysis; "Init" and "DONE" are states
        /// the page sets itself.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData == null || SourceData.Length == 0)
            {
                return null;
            }
            string text = Encoding.UTF8.GetString(SourceData, 1, SourceData.Length - 1);
            try
            {
                switch (SourceData[0])
                {
                    case DataCenter.SIF_SET_INSTALLPATH:
                        DataCenter.InstallPath = text;
                        return DataCenter.Result_OK;
                    case DataCenter.SIF_WPF_LOCALFOLDER_SET:
                        DataCenter.DBPath = text;
                        DataAccess.DataAccess.InitializeDatabase(text);
                        return DataCenter.Result_OK;
                    case DataCenter.SIF_REG_SET:
                        // The values the page's watchers open, before any analysis.
                        C_Analyzer.Set("CurrentFolder", "");
                        C_Analyzer.Set("CurrentFile", "NULL");
                        C_Analyzer.Set("CurrentFileTotal", 0);
                        C_Analyzer.Set("AnalyzeFileCount", 0);
                        return DataCenter.Result_OK;
                    case DataCenter.SIF_SET_CURRENT_FOLDER:
                        if (text == "Init" || text == "DONE")
                        {
                            C_Analyzer.Set("CurrentFolder", text);
                            return DataCenter.Result_OK;
                        }
                        if (string.IsNullOrEmpty(DataCenter.DBPath) || !(Directory.Exists(text) || File.Exists(text)))
                        {
                            return DataCenter.Result_Fail;
                        }
                        C_Analyzer.Start(text);
                        return DataCenter.Result_OK;
                    case DataCenter.SIF_TASK_CANCEL:
                        C_Analyzer.Stop();
                        return DataCenter.Result_OK;
                }
            }
            catch (Exception e)
            {
                C_Log.Print("Smart Image Finder: command " + SourceData[0] + ": " + e.Message);
                return DataCenter.Result_Fail;
            }
            return null;
        }

        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }

        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {
        }

        public void Power_Event_Arrived(PowerEventType EventType)
        {
        }

        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        {
        }
    }
}
