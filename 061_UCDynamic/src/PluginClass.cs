using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// Entry points the host calls on the Duet Display plug-in: one feature, the display page.
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        private const string PackRoot = "pack://application:,,,/UC_Duet Display;component/";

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

        /// <summary>
        /// Merges the page's texts (MultiLang/&lt;LCID&gt;.xaml, English when the language has no
        /// file) and its styles and images into the application's resources.
        /// </summary>
        public int MainEntry()
        {
            ResourceDictionary rsd_MultiLang = new ResourceDictionary();
            try
            {
                rsd_MultiLang.Source = new Uri(PackRoot + "MultiLang/" + DataCenter.PlatformInfo.DisplayLCID + ".xaml", UriKind.Absolute);
            }
            catch (Exception)
            {
                rsd_MultiLang.Source = new Uri(PackRoot + "MultiLang/1033.xaml", UriKind.Absolute);
            }
            Application.Current.Resources.MergedDictionaries.Add(rsd_MultiLang);
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(PackRoot + "Resources/Duet.xaml", UriKind.Absolute) });
            return 1;
        }

        public void MapToContent(string FeatureName, Grid Grid_Content)
        {
            if (DataCenter.MainEntry == null)
            {
                DataCenter.MainEntry = new UC_MainEntry();
            }
            Panel aOldParent = DataCenter.MainEntry.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter.MainEntry);

            Grid_Content.Children.Add(DataCenter.MainEntry);
        }

        public void Release()
        {
            var res = new List<ResourceDictionary>();
            foreach (ResourceDictionary rd in Application.Current.Resources.MergedDictionaries)
            {
                if (rd.Source != null && rd.Source.ToString().Contains(PackRoot))
                {
                    res.Add(rd);
                }
            }
            for (int i = 0; i < res.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(res[i]);
            }
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        /// <summary>
        /// Hands the host's USB arrival and removal events to the page, which watches for the
        /// tablets listed by the companion app.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null && SourceData.Length >= 8 && DataCenter.MainEntry != null)
            {
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_USB_CreationEvent, 0, 8) == 0)
                {
                    DataCenter.MainEntry.USBEventWatcher("CreationEvent", Encoding.UTF8.GetString(SourceData, 8, SourceData.Length - 8));
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_USB_DeletionEvent, 0, 8) == 0)
                {
                    DataCenter.MainEntry.USBEventWatcher("DeletionEvent", Encoding.UTF8.GetString(SourceData, 8, SourceData.Length - 8));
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
