/*
 * Connects the cooling-wizard page to a host through the two plugin interfaces, keeping all of its
 * state in static `DataCenter` members shared with the rest of the UI. `MainEntry` reads
 * `PlatformInfo` and `ComponentID`, so the host is expected to call `ComponentID` and
 * `Transfer_StructData` before it. `MainEntry` builds the UI objects, resources and settings and
 * sets `iMainEntry` to 1 only when the whole sequence completes. `iMainEntry` gates
 * `Transfer_ModuleData` and `IntegratedContent`. The host then talks to the page with 8-byte
 * command headers through `Transfer_Command`, while cooling modules report panels, support status,
 * loading and unsaved-change state through `IntegratedContent` and `Transfer_ModuleData`. Replies
 * to the host go through the callback stored by `Transfer_ToUI`.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Security.AccessControl;
using System.Security.Principal;

namespace UC_Cooling_Wizard
{
    /// <summary>
    /// Holds no fields of its own; every method reads or writes static `DataCenter` members, so
    /// calls from the host and from modules all act on the same state.
    /// </summary>
    public class PluginClass : IPlugin_UI, IPlugin_UI_CoolingWizard
    {
        /// <summary>
        /// The stored ID is later offset by `MainEntry` to form `SourceID`.
        /// </summary>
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
        /// Returns 1 after full initialization, or 0 when the component's registry "Version" value
        /// is blank; in that case resources and localized display names exist, but theme, settings
        /// and `LoadSettings` are skipped.
        /// </summary>
        public int MainEntry()
        {
            // Cleared first so that an early return of 0 leaves `Transfer_ModuleData` and
            // `IntegratedContent` disabled.
            DataCenter.iMainEntry = 0;

            EX_Log.Init(DataCenter.PlatformInfo.Path_ProgramData, @"PELRAVEL Center\Cooling Wizard", "Cooling Wizard");

            // Example: a component ID of 5 gives `SourceID` 800005.
            DataCenter.SourceID = 800000 + DataCenter.ComponentID;

            DataCenter.CenterDisplay_LCID = DataCenter.PlatformInfo.DisplayLCID;

            // Starts empty so that if `GetFolderPath` throws, the later `Directory.Exists("")`
            // check is false and the permission step is skipped.
            string sDirectory = "";
            try
            {
                sDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\Cooling Wizard";
                if (!System.IO.Directory.Exists(sDirectory))
                {
                    System.IO.Directory.CreateDirectory(sDirectory);
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("Check Cooling Wizard directory : " + ex.Message);
            }

            // Changing a directory's ACL needs elevation, so the rule is only added when the
            // process runs as an administrator; failures are only logged.
            WindowsPrincipal pricipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            bool hasAdministrativeRight = pricipal.IsInRole(WindowsBuiltInRole.Administrator);
            if (hasAdministrativeRight)
            {
                try
                {
                    if (System.IO.Directory.Exists(sDirectory))
                    {
                        DirectoryInfo infoDir = new DirectoryInfo(sDirectory);
                        DirectorySecurity dirsecurity = infoDir.GetAccessControl();
                        // Grants the Everyone group Modify rights inherited by subfolders and
                        // files; `NoPropagateInherit` limits that inheritance to the directory's
                        // immediate children.
                        dirsecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.Modify, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow)); // Everyone
                        infoDir.SetAccessControl(dirsecurity);
                    }
                }
                catch (Exception ex)
                {
                    EX_Log.Print("Check Cooling Wizard permissions : " + ex.Message);
                }
            }

            // Order matters: `_Main` must exist before `ToMultiStr` is called, and
            // `Resources_MultiLang` must load before the display names are translated.
            DataCenter._Main = new EX_Main();
            DataCenter._MainUI = new MainUI();
            DataCenter.ArrCacheIndex = new List<int>();
            DataCenter._MainEntry = new MainEntry();
            DataCenter._MainEntry.Resources_Base();
            DataCenter._MainEntry.Resources_MultiLang();
            // `DisplayName` and `FeatureName` are indexed together, so the loop relies on
            // `FeatureName` being at least as long as `DisplayName`.
            for (int i = 0; i < DataCenter.DisplayName.Length; i++)
            {
                DataCenter.DisplayName[i] = DataCenter._Main.ToMultiStr("T_CoolingWizard_" + DataCenter.FeatureName[i]);
            }

            if (string.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\Cooling Wizard", "Version"))) return 0;

            DataCenter._MainEntry.Resources_Theme();

            // When the file is missing or blank, `_Settings` keeps whatever value it already had,
            // which may be null.
            string sSettings = C_File.GetFileContent(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Cooling Wizard\Settings.dat");
            if (!string.IsNullOrWhiteSpace(sSettings)) DataCenter._Settings = EX_JSON.JSONDeSerializer<Class_CoolingWizard_Settings>(sSettings);

            // A per-user registry index overrides the profile saved in the file; a value of -1 or
            // lower keeps the file's `iCurProfile`.
            int curIndex = C_Registry.GetKeyIntValue($"Component\\Cooling Wizard\\{DataCenter.PlatformInfo.CurUserSID}", "CurIndex");
            if (DataCenter._Settings != null && curIndex > -1) DataCenter._Settings.iCurProfile = curIndex;

            DataCenter._MainUI.LoadSettings();

            // Set only on this full path; the same value is returned to the host.
            DataCenter.iMainEntry = 1;
            return DataCenter.iMainEntry;
        }

        /// <summary>
        /// A WPF element can have only one parent panel, so the shared `MainUI` is detached from
        /// its previous panel before it is added to the new grid.
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            Panel aOldParent = DataCenter._MainUI?.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._MainUI);

            Grid_Content.Children.Add(DataCenter._MainUI);
        }

        /// <summary>
        /// The cleanup is queued with `BeginInvoke`, so it runs on the UI thread after this method
        /// has already returned to the host.
        /// </summary>
        public void Release()
        {
            DataCenter._MainUI.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                DataCenter.iMainEntry = 0;
                DataCenter.IsSupport = false;
                // Clearing these flags marks the page as unsupported and undefined until the next
                // `MainEntry` and support reports rebuild it.
                DataCenter._MainUI.Is_UI_Defined = false;

                DataCenter._MainUI.SetLoadingTransform(Visibility.Visible);

                // Each dictionary is removed only if it was loaded, so `Release` works after a
                // partial or failed initialization.
                if (DataCenter.ResDict_MultiLang != null) DataCenter._MainUI.Resources.MergedDictionaries.Remove(DataCenter.ResDict_MultiLang);
                if (DataCenter.ResDict_Font != null) DataCenter._MainUI.Resources.MergedDictionaries.Remove(DataCenter.ResDict_Font);
                if (DataCenter.ResDict_Template != null) DataCenter._MainUI.Resources.MergedDictionaries.Remove(DataCenter.ResDict_Template);
                if (DataCenter.ResDict_Common != null) DataCenter._MainUI.Resources.MergedDictionaries.Remove(DataCenter.ResDict_Common);

                if (DataCenter._MainUI.Canvas_Content != null) DataCenter._MainUI.Canvas_Content.Children.Clear();
            }));
        }

        /// <summary>
        /// The theme is reapplied only once `MainEntry` has created `_MainEntry`; `Invoke` blocks
        /// until the UI thread has finished.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;

            if (DataCenter._MainEntry != null)
            {
                DataCenter._MainUI.Dispatcher.Invoke(new System.Action(() =>
                {
                    DataCenter._MainEntry.Resources_Theme();
                }));
            }
        }

        /// <summary>
        /// Matches the first 8 bytes of the input against known command headers; any payload
        /// follows the header. The host always gets an empty array back.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null)
            {
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // Everything after the header is copied, and its first four bytes are read as
                    // a `UInt32` in machine byte order. A payload shorter than four bytes makes
                    // `ToUInt32` throw.
                    byte[] bTarget = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, bTarget, 0, bTarget.Length);
                    DataCenter.CenterDisplay_LCID = BitConverter.ToUInt32(bTarget, 0);
                    // The language is switched in the same order as in `MainEntry`: strings first,
                    // then display names, then the UI reloads its settings on the UI thread.
                    DataCenter._MainEntry.Resources_MultiLang();
                    for (int i = 0; i < DataCenter.DisplayName.Length; i++)
                    {
                        DataCenter.DisplayName[i] = DataCenter._Main.ToMultiStr("T_CoolingWizard_" + DataCenter.FeatureName[i]);
                    }
                    if (DataCenter._MainUI != null)
                    {
                        DataCenter._MainUI.Dispatcher.Invoke(new System.Action(() =>
                        {
                            DataCenter._MainUI.LoadSettings();
                        }));
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Show_Cooling_Wizard, 0, 8) == 0)
                {
                    // The status byte is 1 when supported and 2 when not. It is written at index 8
                    // of the shared header array, which is resized to 9 bytes, so every later send
                    // of this command carries the latest status.
                    byte[] status = new byte[] { (DataCenter.IsSupport ? (byte)1 : (byte)2) };
                    Array.Resize(ref DataCenter.CMD_Show_Cooling_Wizard, 8 + status.Length);
                    Array.Copy(status, 0, DataCenter.CMD_Show_Cooling_Wizard, 8, status.Length);
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_Cooling_Wizard);
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_ReleaseAllModule) == 0)
                {
                    if (DataCenter._MainUI != null)
                    {
                        DataCenter._MainUI.Dispatcher.Invoke(new System.Action(() =>
                        {
                            // Removing from the end keeps the remaining indices valid while the
                            // collection shrinks.
                            for (int i = DataCenter._MainUI.Resources.MergedDictionaries.Count - 1; i >= 0; i--)
                            {
                                DataCenter._MainUI.Resources.MergedDictionaries.RemoveAt(i);
                            }
                        }));
                    }
                    // Only these three references are cleared; `ResDict_MultiLang` keeps its
                    // reference.
                    DataCenter.ResDict_Font = null;
                    DataCenter.ResDict_Template = null;
                    DataCenter.ResDict_Common = null;
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_MysticLight_LockUI, 0, 8) == 0)
                {
                    // The unsaved-changes alert appears only when some component has reported the
                    // value 1. The command name is passed so the alert knows which host action
                    // triggered it.
                    DataCenter._MainUI.Dispatcher.Invoke(new System.Action(() =>
                    {
                        if (DataCenter.Dict_AlertNotSave.ContainsValue(1))
                            DataCenter._MainUI.ShowAlertNotSave("CMD_MysticLight_LockUI");
                    }));
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_MysticLight_UnLockUI_Close, 0, 8) == 0)
                {
                    DataCenter._MainUI.Dispatcher.Invoke(new System.Action(() =>
                    {
                        if (DataCenter.Dict_AlertNotSave.ContainsValue(1))
                            DataCenter._MainUI.ShowAlertNotSave("CMD_MysticLight_UnLockUI_Close");
                    }));
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_MysticLight_UnLockUI_Exit, 0, 8) == 0)
                {
                    DataCenter._MainUI.Dispatcher.Invoke(new System.Action(() =>
                    {
                        if (DataCenter.Dict_AlertNotSave.ContainsValue(1))
                            DataCenter._MainUI.ShowAlertNotSave("CMD_MysticLight_UnLockUI_Exit");
                    }));
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_CoolingWizard_ChangeProfile, 0, 8) == 0)
                {
                    // The requested profile is the single byte after the header, so it ranges from
                    // 0 to 255. Nothing happens when it equals the current profile. Otherwise the
                    // UI asks the user to confirm before switching.
                    if (SourceData.Length > 8)
                    {
                        int externalSelIndex = SourceData[8];
                        if (externalSelIndex != DataCenter._Settings.iCurProfile)
                        {
                            DataCenter._MainUI.Dispatcher.Invoke(new System.Action(() =>
                            {
                                DataCenter._MainUI.VerifyChangeProfile("ExternalChangeProfileAlert", externalSelIndex);
                            }));
                        }
                    }
                }
            }
            return new byte[0];
        }

        /// <summary>
        /// Every path that reports to the host calls this stored delegate, so it has to be set
        /// before those commands or module reports arrive.
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        public string Transfer_MultiLang(string ResourceName)
        {
            return DataCenter._Main.ToMultiStr(ResourceName);
        }

        /// <summary>
        /// Stores the callback that this class later uses to send "ActiveModule" to each module,
        /// and returns the same delegate.
        /// </summary>
        object IPlugin_UI_CoolingWizard.Transfer_ToModule(CoolingWizardHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToModule = FeedBackHandler;
            return DataCenter.Transfer_ToModule;
        }

        /// <summary>
        /// Answers "Not support" until `MainEntry` has fully completed. Otherwise it returns "OK"
        /// for every handler name except "ExportProfile", which returns JSON. Unknown names are
        /// ignored.
        /// </summary>
        object IPlugin_UI_CoolingWizard.Transfer_ModuleData(string HandlerName, object HandlerData)
        {
            if (DataCenter.iMainEntry == 0) return "Not support";

            switch (HandlerName)
            {
                case "SupportStatus":
                    // Data that is not panel info changes no entry, but the status arrays and the
                    // overall flag below are still recomputed.
                    if (HandlerData is CoolingWizard_PanelInfo)
                    {
                        CoolingWizard_PanelInfo panelInfo = (CoolingWizard_PanelInfo)HandlerData;
                        EX_Log.Print(string.Format("[{0}] change support status : {1}", panelInfo.Component, panelInfo.IsSupport));
                        DataCenter.Dict_SupportStatus[panelInfo.Component] = panelInfo.IsSupport;
                    }

                    // Copies the status into the define's `IsSupport` list, matched by module
                    // name; a module that has never reported gets false because `TryGetValue`
                    // outputs the default. The `IsSupport` list must be at least as long as
                    // `Module`.
                    for (int i = 0; i < DataCenter.PlatformInfo.CoolingWizard_Define.Module.Count; i++)
                    {
                        bool status = false;
                        DataCenter.Dict_SupportStatus.TryGetValue(DataCenter.PlatformInfo.CoolingWizard_Define.Module[i], out status);
                        DataCenter.PlatformInfo.CoolingWizard_Define.IsSupport[i] = status;
                    }

                    // The page counts as supported when any single component reports support, and
                    // unsupported only when none does.
                    DataCenter.IsSupport = false;
                    foreach (KeyValuePair<string, bool> kv in DataCenter.Dict_SupportStatus)
                    {
                        if (kv.Value)
                        {
                            DataCenter.IsSupport = true;
                            break;
                        }
                    }

                    EX_Log.Print(string.Format("Cooling Wizard is support : {0}", DataCenter.IsSupport));

                    // Panels are rebuilt only in the normal view, so an expanded panel is not
                    // disturbed.
                    if (!DataCenter.IsShowFull)
                    {
                        DataCenter._MainUI.Canvas_Content.Dispatcher.Invoke(new System.Action(() =>
                        {
                            DataCenter._MainUI.GeneratorContent();
                        }));
                    }

                    if (DataCenter.Transfer_ToModule != null)
                    {
                        for (int i = 0; i < DataCenter.PlatformInfo.CoolingWizard_Define.Module.Count; i++)
                        {
                            // Every defined module receives the updated define, including its new
                            // support flags.
                            DataCenter.Transfer_ToModule(DataCenter.PlatformInfo.CoolingWizard_Define.Module[i], "ActiveModule", DataCenter.PlatformInfo.CoolingWizard_Define);
                        }
                    }

                    byte[] status2 = new byte[] { (DataCenter.IsSupport ? (byte)1 : (byte)2) };
                    Array.Resize(ref DataCenter.CMD_Show_Cooling_Wizard, 8 + status2.Length);
                    Array.Copy(status2, 0, DataCenter.CMD_Show_Cooling_Wizard, 8, status2.Length);
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_Cooling_Wizard);
                    break;
                // Expands one component's panel to fill the page. The mask is shown, the editing
                // and line areas are hidden, and the scroll area and canvas are resized to the
                // full page size. The chosen panel's margin is saved and zeroed, and every other
                // tagged panel is hidden.
                case "ShowFull":
                    DataCenter.IsShowFull = true;

                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                    DataCenter._MainUI.Canvas_EditProfile.Visibility = Visibility.Collapsed;
                    DataCenter._MainUI.Border_MaskFeatures.Visibility = Visibility.Visible;
                    DataCenter._MainUI.Border_Line.Visibility = Visibility.Hidden;
                    DataCenter._MainUI.ScrollViewer_Content.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
                    DataCenter._MainUI.ScrollViewer_Content.Margin = new Thickness(0, 0, 0, 0);
                    DataCenter._MainUI.ScrollViewer_Content.Width = 2800;
                    DataCenter._MainUI.ScrollViewer_Content.Height = 1648;
                    DataCenter._MainUI.Canvas_Content.Width = 2800;
                    DataCenter._MainUI.Canvas_Content.Height = 1648;

                    DataCenter.FullContent_Component = Convert.ToString(HandlerData);

                    for (int i = 0; i < DataCenter._MainUI.Canvas_Content.Children.Count; i++)
                    {
                        // Only children tagged with panel info take part; other children keep
                        // their state.
                        object tagData = (DataCenter._MainUI.Canvas_Content.Children[i] as UserControl).Tag;
                        if (tagData is CoolingWizard_PanelInfo)
                        {
                            CoolingWizard_PanelInfo eachPanelInfo = (CoolingWizard_PanelInfo)tagData;
                            if (eachPanelInfo.Component.Equals(Convert.ToString(HandlerData)))
                            {
                                DataCenter.OriginalMargin = (DataCenter._MainUI.Canvas_Content.Children[i] as UserControl).Margin;
                                (DataCenter._MainUI.Canvas_Content.Children[i] as UserControl).Margin = new Thickness(0, 0, 0, 0);
                            }
                            else
                            {
                                DataCenter._MainUI.Canvas_Content.Children[i].Visibility = Visibility.Hidden;
                            }
                        }
                    }
                    break;
                case "CloseFull":
                    // The normal layout is restored by resizing and then rebuilding all panels
                    // with `GeneratorContent`. The canvas height comes from `RealContentH`, the
                    // measured height of the content.
                    if (!Convert.ToString(HandlerData).Equals(DataCenter.FullContent_Component)) break; // Only response from expanded object

                    DataCenter._MainUI.Canvas_EditProfile.Visibility = Visibility.Visible;
                    DataCenter._MainUI.Border_MaskFeatures.Visibility = Visibility.Collapsed;
                    DataCenter._MainUI.Border_Line.Visibility = Visibility.Visible;
                    DataCenter._MainUI.ScrollViewer_Content.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                    DataCenter._MainUI.ScrollViewer_Content.Margin = new Thickness(88, 480, 0, 0);
                    DataCenter._MainUI.ScrollViewer_Content.Width = 2712;
                    DataCenter._MainUI.ScrollViewer_Content.Height = 1055;
                    DataCenter._MainUI.Canvas_Content.Width = 2625;
                    DataCenter._MainUI.Canvas_Content.Height = DataCenter.RealContentH;
                    DataCenter.IsShowFull = false;
                    DataCenter.FullContent_Component = "";
                    DataCenter._MainUI.GeneratorContent();

                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    break;
                case "ContentRefresh":
                    EX_Log.Print("ContentRefresh : " + Convert.ToString(HandlerData));

                    // While a panel is expanded, refresh requests are logged but the content is
                    // not rebuilt.
                    if (DataCenter.IsShowFull) break;

                    DataCenter._MainUI.GeneratorContent();
                    break;
                case "Mask_Loading_Show":
                    // Each source keeps its own loading flag, and the mask stays up while any flag
                    // is true. Example: A and B show, A dismisses and the mask stays, then B
                    // dismisses and the mask hides.
                    DataCenter._MainUI.Grid_Mask_Loading.Dispatcher.Invoke(new System.Action(() =>
                    {
                        DataCenter.Dict_LoadingStatus[Convert.ToString(HandlerData)] = true;

                        EX_Log.Print("Mask_Loading_Show : " + Convert.ToString(HandlerData));
                        DataCenter._MainUI.SetLoadingTransform(Visibility.Visible);
                    }));
                    break;
                case "Mask_Loading_Dismiss":
                    DataCenter.Dict_LoadingStatus[Convert.ToString(HandlerData)] = false;

                    if (DataCenter.Dict_LoadingStatus.Values.Any(v => v))
                        break;

                    DataCenter._MainUI.Grid_Mask_Loading.Dispatcher.Invoke(new System.Action(() =>
                    {
                        EX_Log.Print("Mask_Loading_Dismiss : " + Convert.ToString(HandlerData));
                        DataCenter._MainUI.SetLoadingTransform(Visibility.Collapsed);
                    }));
                    break;
                case "ExportProfile":
                    // Example: current profile 2 gives `{"CurIndex":2}`. This requires `_Settings`
                    // to be loaded.
                    return "{\"CurIndex\":" + DataCenter._Settings.iCurProfile + "}";
                case "AlertNotSaveStatus":
                    // Takes data of the form "name;value", for example "Fan;1". The host UI is
                    // locked while any component has a value of 1 and unlocked once all values are
                    // something else. Data without exactly one ';' changes nothing, and a value
                    // that is not a number makes `ToInt32` throw.
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                    if (HandlerData is string)
                    {
                        string[] statusData = Convert.ToString(HandlerData).Split(';');
                        if (statusData.Length == 2)
                        {
                            DataCenter.Dict_AlertNotSave[statusData[0]] = Convert.ToInt32(statusData[1]);
                            if (DataCenter.Dict_AlertNotSave.ContainsValue(1))
                            {
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_LockUI);
                            }
                            else
                            {
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_UnLockUI_ML);
                            }
                        }
                    }

                    // In the expanded view the mask is left up because that view owns it.
                    if (!DataCenter.IsShowFull)
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    break;
            }

            return "OK";
        }

        public UserControl RetCoolingPage()
        {
            return null;
        }

        /// <summary>
        /// Adds a module's panel to the canvas and records its support status. Requests are ignored
        /// before `MainEntry` completes.
        /// </summary>
        public void IntegratedContent(string ComponentName, int iIndex, UserControl CanvasContent)
        {
            if (DataCenter.iMainEntry == 0) return;

            if (CanvasContent != null)
            {
                // The index is recorded and the panel is added even when its tag carries no panel
                // info.
                DataCenter.ArrCacheIndex.Add(iIndex);

                DataCenter._MainUI.Canvas_Content.Children.Add(CanvasContent);

                object tagData = CanvasContent.Tag;
                if (tagData is CoolingWizard_PanelInfo)
                {
                    CoolingWizard_PanelInfo panelInfo = (CoolingWizard_PanelInfo)tagData;
                    EX_Log.Print(string.Format("Cooling Wizard - [{0}] support : {1}", ComponentName, DataCenter.IsSupport));
                    DataCenter.Dict_SupportStatus[ComponentName] = panelInfo.IsSupport;

                    // Only a change from unsupported to supported is sent to the host here.
                    // Lowering the flag is left to the "SupportStatus" handler, which recomputes
                    // it from every entry.
                    if (!DataCenter.IsSupport && panelInfo.IsSupport)
                    {
                        DataCenter.IsSupport = true;
                        EX_Log.Print(string.Format("Cooling Wizard is support : {0}", DataCenter.IsSupport));

                        byte[] status = new byte[] { (DataCenter.IsSupport ? (byte)1 : (byte)2) };
                        Array.Resize(ref DataCenter.CMD_Show_Cooling_Wizard, 8 + status.Length);
                        Array.Copy(status, 0, DataCenter.CMD_Show_Cooling_Wizard, 8, status.Length);
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_Cooling_Wizard);
                    }
                }
            }
        }
    }
}
