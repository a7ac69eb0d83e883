/*
 * Implements the host's plug-in interface for the gaming-mode page. The host hands in callbacks,
 * platform info and byte commands; this class keeps them in DataCenter and forwards the work to
 * the shared UC_New_Gaming_Mode instance held in BasicClass. MainEntry reports availability from a
 * registry value, and MapToContent places the control, asking the base module to create it when it
 * does not exist yet. Transfer_Command decodes incoming eight-byte headers into feature or
 * language changes, Transfer_StructData switches the theme, and Release removes this assembly's
 * resource dictionaries.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using UC_Base_Module;
using System.Windows.Controls;
using CS_CommonAPI;
using C_Localization = UC_Base_Module.C_Localization;
namespace UC_Gaming_Mode
{
    public class PluginClass : IPlugin_UI
    {
        #region Methods
        /// <summary>
        /// Worker that runs InitLoading. It is created at most once per PluginClass instance, so
        /// later MapToContent calls do not start another load.
        /// </summary>
        internal Thread Thread_Init;

        //Gets component ID
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }
        //Gets component component friendly name
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        //Gets features name
        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }
        //Gets features display name
        public string[] DisplayName()
        {
            string MultiLang = "T_Gaming Mode_Utility_Title";
            // Rebuilt from the current UI language on every call, so calling it again after a
            // language change refreshes DataCenter.DisplayName.
            DataCenter.DisplayName = new string[] { C_Localization.GetResoureValue(C_Localization.GetCurrentUILanguageResourceName(), MultiLang) };
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Returns -1 when the Version value under the component's registry key is missing, empty
        /// or whitespace. Otherwise it sets DataCenter.isGaming and returns 2.
        /// </summary>
        public int MainEntry()
        {
            if (string.IsNullOrWhiteSpace(C_Registry.GetKeyValue("Component\\Gaming Mode\\", "Version")))
            {
                return -1;
            }

            DataCenter.isGaming = true;
            return 2;
        }

        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // When the control already exists it is moved rather than recreated. A WPF element can
            // have only one parent, so it is removed from its current Panel before being added to
            // Grid_Content, which would otherwise throw.
            if (BasicClass.Gaming_Mode_New != null)
            {             
                Panel aOldParent = BasicClass.Gaming_Mode_New.Parent as Panel;
                if (aOldParent != null)
                    aOldParent.Children.Remove(BasicClass.Gaming_Mode_New);

                Grid_Content.Children.Add(BasicClass.Gaming_Mode_New); 
            }
            else
            {
                // Asks the host to show the UI and the base module to initialise. It then polls up
                // to ten times, one second apart, resending the init command until
                // BasicClass.Gaming_Mode_New appears. If the control never appears, nothing is
                // added.
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                DataCenter.Transfer_ToUI("Base Module", DataCenter.CMD_Base_Init);
                for (int i = 0; i < 10; i++)
                {
                    // A one-second wait on the calling thread, the dispatcher running meanwhile.
                    DispatcherWait.Wait(1000);
                    if (BasicClass.Gaming_Mode_New != null)
                        break;
                    DataCenter.Transfer_ToUI("Base Module", DataCenter.CMD_Base_Init);
                }
                if (Thread_Init == null)
                {
                    // Loading runs on its own thread so this call returns without waiting.
                    // MainEntry marshals itself back onto the control's dispatcher.
                    Thread_Init = new Thread(InitLoading);
                    Thread_Init.Start();
                }
                // The Parent check keeps the Add from throwing if the control already has a
                // parent.
                if (BasicClass.Gaming_Mode_New != null && BasicClass.Gaming_Mode_New.Parent == null)
                    Grid_Content.Children.Add(BasicClass.Gaming_Mode_New);
            }
        }

        public void InitLoading()
        {
            // Gives the page a second before loading; if BasicClass.Gaming_Mode_New is still null,
            // nothing is loaded.
            SpinWait.SpinUntil(() => false, 1000);
            BasicClass.Gaming_Mode_New?.MainEntry(true);
        }

        public void Release()
        {
            // Matching dictionaries are collected first and removed afterwards. Removing from
            // MergedDictionaries inside the foreach would change the collection being enumerated
            // and throw.
            List<ResourceDictionary> DeleteList = new List<ResourceDictionary>();
            foreach (ResourceDictionary RD in Application.Current.Resources.MergedDictionaries)
            {
                // Only dictionaries whose Source text contains this assembly's pack URI prefix are
                // removed. Dictionaries without a Source are kept.
                if (RD.Source != null && RD.Source.ToString().Contains("pack://application:,,,/UC_NB_Gaming Mode;Component/"))
                {
                    DeleteList.Add(RD);
                }
            }

            for (int i = 0; i < DeleteList.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(DeleteList[i]);
            }
        }

        //Gets the UI version and transfer to common module
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // Stored before the switch, so PlatformInfo is current even for UI_Platform values
            // that match neither case. Those values leave IsDark unchanged.
            DataCenter.PlatformInfo = PlatformInfo;

            //Get UI which Main UI Transfer to Plugin DLL
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case (int)UI_Version.PreDark:
                    {
                        DataCenter.IsDark = true;

                        // Colours are reapplied only when the control exists and is loaded;
                        // otherwise only DataCenter.IsDark changes.
                        if (BasicClass.Gaming_Mode_New != null)
                        {
                            if (BasicClass.Gaming_Mode_New.IsLoaded)
                            {
                                C_Localization.ChangeUI_Color(DataCenter.IsDark, BasicClass.Gaming_Mode_New);
                                BasicClass.ChagneUI_Color();
                            }
                        }
                    }
                    break;
                case (int)UI_Version.PostLight:
                    {
                        DataCenter.IsDark = false;

                        if (BasicClass.Gaming_Mode_New != null)
                        {
                            if (BasicClass.Gaming_Mode_New.IsLoaded)
                            {
                                C_Localization.ChangeUI_Color(DataCenter.IsDark, BasicClass.Gaming_Mode_New);
                                BasicClass.ChagneUI_Color();
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// This generic overload returns a fixed code by runtime type: 1111 for byte[], 2222 for
        /// int, 3333 for string. It returns null for null or any other type and never reads the
        /// value.
        /// </summary>
        public object Transfer_Command<T>(T SourceData)
        {
            if (SourceData != null)
            {
                if (SourceData is byte[])
                {
                    return 1111;
                }

                if (SourceData is int)
                {
                    return 2222;
                }

                if (SourceData is string)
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

        // Receive APP Ctrl data and parse to uc
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null)
            {
                #region Gaming Mode
                if (SourceData.CompareBytes(DataCenter.CMD_Get_Mystic_Highlight_Voice, 0, 8) == 0)
                {
                    byte[] strArray = new byte[((byte[])SourceData).Length - 8];
					System.Array.Copy(SourceData, 8, strArray, 0, strArray.Length);
                    // Payload bytes 0, 1 and 2 each enable one feature when they equal 0x01; any
                    // other value leaves that feature as it is. For example, payload 01 00 01
                    // enables Mystic Light and Voice Command. The payload must hold at least three
                    // bytes and BasicClass.Gaming_Mode_New must exist, because this branch has no
                    // try.
                    if (strArray[0] == 0x01)
                    {
                        BasicClass.Gaming_Mode_New.Support_MysticLight(true);
                    }
                    if (strArray[1] == 0x01)
                    {
                        BasicClass.Gaming_Mode_New.Support_GameHighlight(true);
                    }
                    if (strArray[2] == 0x01)
                    {
                        BasicClass.Gaming_Mode_New.Support_VoiceCommand(true);
                    }
                }
                else if (SourceData.CompareBytes(DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    try
                    {
                        byte[] strArray = new byte[((byte[])SourceData).Length - 8];
						System.Array.Copy(SourceData, 8, strArray, 0, strArray.Length);
                        // The payload's first four bytes are read as a UInt32 in machine byte
                        // order. For example, 09 04 00 00 gives 0x0409 = 1033 on a little-endian
                        // machine. After that, the display name, the control's resources and the
                        // BasicClass texts are refreshed, in that order.
                        DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(strArray, 0);
                        DisplayName();
                        C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), BasicClass.Gaming_Mode_New);
                        BasicClass.ChagneUILanguage();
                    }
                    catch
                    {

                    }
                }
                else if (SourceData.CompareBytes(DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                }
                if (SourceData.CompareBytes(DataCenter.CMD_Get_Mystic_Highlight_Voice, 0, 8) == 0)
                {
                    byte[] strArray = new byte[((byte[])SourceData).Length - 8];
                    System.Array.Copy(SourceData, 8, strArray, 0, strArray.Length);
                    if (strArray[0] == 0x01)
                    {
                        BasicClass.Gaming_Mode_New.Support_MysticLight(true);
                    }
                    if (strArray[1] == 0x01)
                    {
                        BasicClass.Gaming_Mode_New.Support_GameHighlight(true);
                    }
                    if (strArray[2] == 0x01)
                    {
                        BasicClass.Gaming_Mode_New.Support_VoiceCommand(true);
                    }
                }
                #endregion

            }
            return new byte[] { };
        }

        //Transfers U/I Command
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // Stored for MapToContent, which sends its show and init commands through it.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        //Gets component display name by multi-language
        public string Transfer_MultiLang(string ResourceName)
        {
            string Language = "";
            try
            {
                // If the lookup throws, the empty catch leaves Language as the empty string.
                Language = C_Localization.GetResoureValue(C_Localization.GetCurrentUILanguageResourceName(), ResourceName);

            }
            catch
            {

            }
            return Language;
        }
        #endregion Methods
    }
}
