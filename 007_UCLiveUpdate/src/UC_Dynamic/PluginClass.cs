/*
 * Implements the host's IPlugin_UI contract for the live-update component. The host hands in an
 * ID, platform info and callbacks, which are stored in DataCenter. MapToContent builds one
 * UC_NB_Update control on first use and moves it into whichever grid the host supplies.
 * Transfer_Command reacts to byte commands that switch the control's theme or language, and both
 * Release and MainEntry unload this component's merged resource dictionaries.
 */
using CS_CommonAPI;
using NB_Support;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    public class PluginClass : IPlugin_UI
    {
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        public String ComponentName()
        {
            return DataCenter.ComponentName;
        }

        public String[] FeatureName()
        {
            return DataCenter.FeatureName;
        }

        public String[] DisplayName()
        {

            // Rebuilds DataCenter.DisplayName from the current LCID on every call; any LCID other
            // than the three listed falls back to English.
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1028: // zh-TW
                    DataCenter.DisplayName = new[] { "線上更新" };
                    break;
                case 1042: // ko-KR
                    DataCenter.DisplayName = new[] { "라이브 업데이트" };
                    break;
                case 2052: // zh-CN
                    DataCenter.DisplayName = new[] { "在线更新" };
                    break;
                default:
                    DataCenter.DisplayName = new[] { "Live Update" };
                    break;
            }

            return DataCenter.DisplayName;
        }

        public int MainEntry()
        {
            Helpers.Log("MainEntry() start");

            RemoveResources();

            Helpers.Log("MainEntry() finished");
            // Returns the fixed value 3001 whatever RemoveResources found.
            return 3001;
        }

        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            if (DataCenter._update == null)
            {
                // Only UI_Platform values 1 and 2 create the control, passing false and true
                // respectively to its constructor.
                if (DataCenter.PlatformInfo.UI_Platform == 1)
                {
                    DataCenter._update = new UC_NB_Update(false);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2)
                {
                    DataCenter._update = new UC_NB_Update(true);
                }
            }

            // A WPF element can have only one logical parent, so the control is detached from any
            // previous panel before it is added to the new grid. This lets the same instance move
            // between hosts and keep its state.
            Panel aOldParent = DataCenter._update?.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._update);

            Grid_Content.Children.Add(DataCenter._update);
        }

        public void Release()
        {
            RemoveResources();
        }

        static void RemoveResources()
        {
            Helpers.Log("RemoveResources() start");

            List<ResourceDictionary> ListResource = new List<ResourceDictionary>();

            // Matches are collected first and removed afterwards, because removing from
            // MergedDictionaries while enumerating it would throw.
            foreach (ResourceDictionary DictionaryResource in Application.Current.Resources.MergedDictionaries)
            {
                // Only dictionaries whose Source contains this component's pack URI prefix are
                // selected; dictionaries without a Source are skipped.
                if (DictionaryResource.Source != null && DictionaryResource.Source.ToString().Contains(@"pack://application:,,,/UC_NB_Live Update;Component/"))
                    ListResource.Add(DictionaryResource);
            }

            for (int i = 0; i < ListResource.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(ListResource[i]);
            }

            Helpers.Log("RemoveResources() end");
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        public Byte[] Transfer_Command(Byte[] SourceData)
        {
            Helpers.Log("Transfer_Command() start");

            Byte[] arrTargetData = new Byte[0];

            if (SourceData != null)
            {

                if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                    Helpers.Log("Process command CMD_SendUWP_Version start");

                    Helpers.Log("Process command CMD_SendUWP_Version Finished");
                }


                // Commands are matched through C_API.CompareBytes, with 0 taken as equal. The flag
                // passed to ChangeToSelectedLayout is false for dark and true for light.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Dark) == 0)
                {
                    Helpers.Log("Process command CMD_Change_UIStyle_Dark start");

                    if (DataCenter._update != null)
                    {
                        Layout.ChangeToSelectedLayout(DataCenter._update, false);
                    }

                    Helpers.Log("Process command CMD_Change_UIStyle_Dark finished");
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Light) == 0)
                {
                    Helpers.Log("Process command CMD_Change_UIStyle_Light start");
                    if (DataCenter._update != null)
                    {
                        Layout.ChangeToSelectedLayout(DataCenter._update, true);
                    }

                    Helpers.Log("Process command CMD_Change_UIStyle_Light finished");
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    Helpers.Log("Process command CMD_Change_UIStyle_Language start");

                    // A language command is the 8-byte header followed by the LCID, and at least
                    // four bytes must follow the header or BitConverter throws. The value is read
                    // in machine byte order: on a little-endian system, trailing bytes 04 04 00 00
                    // give 1028.
                    Byte[] byteTemp = new Byte[SourceData.Length - 8];

                    Array.Copy(SourceData, 8, byteTemp, 0, byteTemp.Length);

                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(byteTemp, 0);

                    // Called for its side effect of refreshing DataCenter.DisplayName to the new
                    // language.
                    DisplayName();

                    // Localization failures are swallowed so the command still completes.
                    try
                    {
                        Localization.ChangeToSelectedLanguage(DataCenter._update, DataCenter.PlatformInfo.DisplayLCID);
                    }
                    catch
                    {

                    }

                    Helpers.Log("Process command CMD_Change_UIStyle_Language finished");
                }
            }

            Helpers.Log("Transfer_Command() finished");

            // The host receives null for every command.
            return null;
        }

        public void Transfer_ToUI(CS_CommonAPI.CommandHandler FeedBackHandler)
        {
            // Stored so other classes can reach the host callback through DataCenter.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        public void Execute_Command(System.EventHandler FeedBackHandler)
        {
            DataCenter.EventHandler_Command = FeedBackHandler;
        }

        public String Transfer_MultiLang(String ResourceName)
        {
            String Message = "";
            try
            {
                if (ResourceName.Equals("T_Live Update_Utility_Title"))
                {
                    // TryFindResource gives null for a missing key, so the method returns null in
                    // that case. It returns an empty string only when the lookup throws, such as
                    // before the control has been created.
                    Message = (String)DataCenter._update.TryFindResource("T_Live Update_Utility_Title");
                }
                else
                {
                    Message = (String)DataCenter._update.TryFindResource(ResourceName);
                }
            }
            catch (Exception)
            {

            }

            return Message;
        }
    }
}
