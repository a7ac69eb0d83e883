using CS_CommonAPI;
using System;
using System.Windows;
using System.Windows.Controls;

namespace UC_System_Info
{
    /// <summary>
    /// Entry points the host calls on the System Info plug-in: one feature, the system information
    /// page (with its call-centre transfer and success views), whose back end is the "System Info"
    /// SDK plug-in.
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// Created on the first MapToContent and reused after that.
        /// </summary>
        private static _UC_System_Info System_Info = null;

        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }

        public string[] DisplayName()
        {
            return DataCenter.DisplayName;
        }

        public int MainEntry()
        {
            return 1;
        }

        public void MapToContent(string FeatureName, Grid Grid_Content)
        {
            // The page asks the back end for the info each time it is loaded.
            if (System_Info == null)
            {
                System_Info = new _UC_System_Info();
            }
            Panel aOldParent = System_Info.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(System_Info);

            Grid_Content.Children.Add(System_Info);
        }

        public void Release()
        {
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        /// <summary>
        /// Takes the host's dark/light style and display language; the pages apply both when they
        /// are next loaded or shown.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null && SourceData.Length >= 8)
            {
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Dark, 0, 8) == 0)
                {
                    DataCenter.IsDark = true;
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Light, 0, 8) == 0)
                {
                    DataCenter.IsDark = false;
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0 && SourceData.Length >= 12)
                {
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(SourceData, 8);
                }
            }
            return new byte[0];
        }

        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        public string Transfer_MultiLang(string ResourceName)
        {
            return Application.Current.TryFindResource(ResourceName) as string ?? "";
        }
    }
}
