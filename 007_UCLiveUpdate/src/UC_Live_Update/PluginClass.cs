/*
 * Implements the host's plug-in interface for the Live Update component. The host passes in the
 * component ID, platform info and callbacks, and each is stored in DataCenter. Transfer_StructData
 * and MapToContent both call ChangeToSelectedLayout, which picks a style from UI_Platform; it
 * creates the shared UC_NB_Update control on first use and restyles it on later calls.
 * MapToContent moves that one control into the host's grid, Transfer_Command handles a language
 * change by updating the LCID and relocalising, and MainEntry and Release remove this assembly's
 * merged resource dictionaries from the application.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CS_CommonAPI;

namespace UC_Live_Update
{
    public class PluginClass : IPlugin_UI
    {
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

        /// <summary>
        /// Replaces DataCenter.DisplayName on every call. Only LCIDs 1028, 2052 and 1042 get text
        /// other than "Live Update"; every other value, including unlisted ones, gets "Live
        /// Update". Transfer_Command calls this after it changes the LCID.
        /// </summary>
        public string[] DisplayName()
        {
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1033:
                    DataCenter.DisplayName = new string[] { "Live Update" };
                    break;
                case 1028:
                    DataCenter.DisplayName = new string[] { "線上更新" };
                    break;
                case 1036:
                    DataCenter.DisplayName = new string[] { "Live Update" };
                    break;
                case 2070:
                    DataCenter.DisplayName = new string[] { "Live Update" };
                    break;
                case 1040:
                    DataCenter.DisplayName = new string[] { "Live Update" };
                    break;
                case 1055:
                    DataCenter.DisplayName = new string[] { "Live Update" };
                    break;
                case 2052:
                    DataCenter.DisplayName = new string[] { "在线更新" };
                    break;
                case 1041:
                    DataCenter.DisplayName = new string[] { "Live Update" };
                    break;
                case 1042:
                    DataCenter.DisplayName = new string[] { "라이브 업데이트" };
                    break;
                case 1043:
                    DataCenter.DisplayName = new string[] { "Live Update" };
                    break;
                case 1045:
                    DataCenter.DisplayName = new string[] { "Live Update" };
                    break;
                case 1026:
                    DataCenter.DisplayName = new string[] { "Live Update" };
                    break;
                case 1031:
                    DataCenter.DisplayName = new string[] { "Live Update" };
                    break;
                case 1035:
                    DataCenter.DisplayName = new string[] { "Live Update" };
                    break;
                case 1049:
                    DataCenter.DisplayName = new string[] { "Live Update" };
                    break;
                case 1037:
                    DataCenter.DisplayName = new string[] { "Live Update" };
                    break;
                case 1034:
                    DataCenter.DisplayName = new string[] { "Live Update" };
                    break;
                case 3082:
                    DataCenter.DisplayName = new string[] { "Live Update" };
                    break;
                case 1044:
                    DataCenter.DisplayName = new string[] { "Live Update" };
                    break;
                default:
                    DataCenter.DisplayName = new string[] { "Live Update" };
                    break;
            }
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Only removes this component's resource dictionaries, then returns the constant 3001 to
        /// the host.
        /// </summary>
        public int MainEntry()
        {
            Helpers.Log("MainEntry() start");
            RemoveResources();
            Helpers.Log("MainEntry() finished");
            return 3001;
        }

        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            Helpers.Log("Process command MapToContent start");
            // Makes sure _update exists before it is added, then takes it off any previous grid.
            ChangeToSelectedLayout();
            // A WPF element can have only one parent, so adding it to a new grid while it is still
            // in the old one throws InvalidOperationException. Only a parent that is a Panel is
            // detached here.
            Panel aOldParent = DataCenter._update.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._update);

            Grid_Content.Children.Add(DataCenter._update);
            Helpers.Log("Process command MapToContent Finished");
        }

        public void Release()
        {
            RemoveResources();
        }

        /// <summary>
        /// Dictionaries are matched by the pack URI prefix of this component. Matches are collected
        /// first and removed afterwards, because removing from MergedDictionaries while the foreach
        /// enumerates it would break the enumeration.
        /// </summary>
        private static void RemoveResources()
        {
            Helpers.Log("RemoveResources() start");
            List<ResourceDictionary> toRemove = new List<ResourceDictionary>();
            foreach (ResourceDictionary dictionary in Application.Current.Resources.MergedDictionaries)
            {
                if (dictionary.Source != null &&
                    dictionary.Source.ToString().Contains("pack://application:,,,/UC_NB_Live Update;Component/"))
                {
                    toRemove.Add(dictionary);
                }
            }
            for (int i = 0; i < toRemove.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(toRemove[i]);
            }
            Helpers.Log("RemoveResources() end");
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // The info must be stored first, because ChangeToSelectedLayout reads UI_Platform from
            // this field.
            DataCenter.PlatformInfo = PlatformInfo;
            ChangeToSelectedLayout();
        }

        public byte[] Transfer_Command(byte[] SourceData)
        {
            Helpers.Log("Transfer_Command() start");
            // Null input skips all handling but still returns an empty array. The two header
            // checks are separate ifs, so both are tested on every call.
            if (SourceData != null)
            {
                // The version command is only logged; nothing else is done with it.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                    Helpers.Log("Process command CMD_SendUWP_Version start");
                    Helpers.Log("Process command CMD_SendUWP_Version Finished");
                }
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    Helpers.Log("Process command CMD_Change_UIStyle_Language start");
                    // The first four bytes after the eight-byte header are read as a UInt32 in
                    // machine byte order. For example, a payload of 04 08 00 00 on a little-endian
                    // machine gives 2052. The payload must hold at least four bytes for
                    // BitConverter to succeed.
                    byte[] lcidData = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, lcidData, 0, lcidData.Length);
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(lcidData, 0);
                    DisplayName();
                    // Localisation errors are swallowed so the command still returns normally.
                    // This includes the case where the control does not exist yet.
                    try
                    {
                        NB_Support.Localization.ChangeToSelectedLanguage(DataCenter._update, DataCenter.PlatformInfo.DisplayLCID);
                    }
                    catch
                    {
                    }
                    Helpers.Log("Process command CMD_Change_UIStyle_Language finished");
                }
            }
            Helpers.Log("Transfer_Command() finished");
            return new byte[0];
        }

        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        public void Execute_Command(EventHandler FeedBackHandler)
        {
            DataCenter.EventHandler_Command = FeedBackHandler;
        }

        /// <summary>
        /// When the key is not found, the result is null, not "", because TryFindResource returns
        /// null and the cast passes it through. "" comes back only when the lookup throws, for
        /// example before the control exists or when the resource is not a string.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            string text = "";
            try
            {
                if (ResourceName.Equals("T_Live Update_Utility_Title"))
                {
                    text = (string)DataCenter._update.TryFindResource("T_Live Update_Utility_Title");
                }
                else
                {
                    text = (string)DataCenter._update.TryFindResource(ResourceName);
                }
            }
            catch (Exception)
            {
            }
            return text;
        }

        private void ChangeToSelectedLayout()
        {
            string style;
            string logMessage;
            // Several platform codes share a style: 1, 6 and 21 give Dark, and 2, 5 and 22 give
            // Light. Any code not listed falls back to Light.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 1:
                case 6:
                case 21:
                    style = "Dark";
                    logMessage = "Use Dark style";
                    break;
                case 2:
                case 5:
                case 22:
                    style = "Light";
                    logMessage = "Use Light style";
                    break;
                case 8:
                    style = "NORDEVEX";
                    logMessage = "Use NORDEVEX style";
                    break;
                case 7:
                    style = "HighContrast";
                    logMessage = "Use HighContrast style";
                    break;
                case 10:
                    style = "MonsterHunter";
                    logMessage = "Use MonsterHunter style";
                    break;
                case 11:
                    style = "Stalker2";
                    logMessage = "Use Stalker2 style";
                    break;
                case 13:
                    style = "MLG_Light";
                    logMessage = "Use MLG_Light style";
                    break;
                case 14:
                    style = "MLG_Dark";
                    logMessage = "Use MLG_Dark style";
                    break;
                case 15:
                    style = "MLG_S_Light";
                    logMessage = "Use MLG_S_Light style";
                    break;
                case 16:
                    style = "MLG_S_Dark";
                    logMessage = "Use MLG_S_Dark style";
                    break;
                default:
                    style = "Light";
                    logMessage = "Default use Light style";
                    break;
            }

            Helpers.Log(logMessage);
            // The first call builds the control with the chosen style and returns early, because
            // the constructor already applies that style. Later calls restyle the existing
            // instance in place, so a control already placed in a grid stays where it is.
            if (DataCenter._update == null)
            {
                DataCenter._update = new UC_NB_Update(style);
                return;
            }
            NB_Support.Layout.ChangeToSelectedLayout(DataCenter._update, style);
        }
    }
}
