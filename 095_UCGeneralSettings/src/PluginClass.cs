/*
 * Implements the host's IPlugin_UI contract for the General Settings component. The host first
 * supplies the ID, the callbacks (Execute_Command, Transfer_ToUI) and the platform info, which are
 * kept in DataCenter. MainEntry reports availability from a registry value. MapToContent reuses
 * the shared BasicClass.General_Setting view if it exists. Otherwise it asks the main UI and base
 * module to create it, polls for it, and starts a thread that sends the base load command once the
 * view reports it is shown. Theme and language commands arrive through Transfer_StructData and
 * Transfer_Command, and Release removes this assembly's merged resource dictionaries.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using UC_Base_Module;

namespace UC_General_Settings;

public class PluginClass : IPlugin_UI
{
    /// <summary>
    /// Created at most once per PluginClass instance. It stays non-null after the thread ends, so
    /// the load command is sent only once per instance.
    /// </summary>
    internal Thread Thread_Init;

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
    /// Looks up the localized title each time it is called and overwrites DataCenter.DisplayName.
    /// The language-change command calls it again so the stored title follows the new language.
    /// </summary>
    public string[] DisplayName()
    {
        string ResourceName = "T_General Settings_Utility_Title";
        DataCenter.DisplayName = new string[]
        {
            UC_Base_Module.C_Localization.GetResoureValue(UC_Base_Module.C_Localization.GetCurrentUILanguageResourceName(), ResourceName)
        };
        return DataCenter.DisplayName;
    }

    /// <summary>
    /// Returns -1 when the Version value under Component\General Settings\ is missing, empty or
    /// whitespace. Otherwise it sets DataCenter.isGaming and returns 2.
    /// </summary>
    public int MainEntry()
    {
        if (String.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\General Settings\", "Version")))
        {
            return -1;
        }
        DataCenter.isGaming = true;
        return 2;
    }

    public void MapToContent(string DisplayName, Grid Grid_Content)
    {
        if (BasicClass.General_Setting != null)
        {
            // A WPF element can have only one logical parent, and adding it to a second panel
            // throws. The view is therefore removed from its previous Panel before it is added to
            // the new grid.
            Panel aOldParent = BasicClass.General_Setting.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(BasicClass.General_Setting);

            Grid_Content.Children.Add(BasicClass.General_Setting);
        }
        else
        {
            // The view is not built here. After these two requests the method only checks whether
            // BasicClass.General_Setting has become non-null.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
            DataCenter.Transfer_ToUI("Base Module", DataCenter.CMD_Base_Init);
            for (int i = 0; i < 10; i++)
            {
                // Waits one second per try, the dispatcher running meanwhile; the view is checked
                // up to 10 times.
                DispatcherWait.Wait(1000);
                if (BasicClass.General_Setting != null)
                    break;
            }
            // If the view is still null after about 10 seconds, nothing is added and no loading
            // thread starts. A later call sends both requests again.
            if (BasicClass.General_Setting != null)
            {
                // Unlike the branch above, a view that already has a parent is not moved here.
                if (BasicClass.General_Setting.Parent == null)
                    Grid_Content.Children.Add(BasicClass.General_Setting);
                if (Thread_Init == null)
                {
                    Thread_Init = new Thread(InitLoading);
                    Thread_Init.Start();
                }
            }
        }
    }

    public void InitLoading()
    {
        // Runs on the worker thread. SpinUntil with a condition that is always false just blocks
        // for the 1000 ms timeout, so isShowUI is checked about once per second. There is no
        // limit, so the loop continues until the view sets it.
        while (!BasicClass.General_Setting.isShowUI) 
        {
            SpinWait.SpinUntil(() => { return false; }, 1000);
        }
        DataCenter.Transfer_ToUI("Base Module", DataCenter.CMD_Base_Load);
    }

    public void Release()
    {
        // Matches are collected first and removed afterwards, because removing from
        // MergedDictionaries while enumerating it would invalidate the enumerator.
        var RemoveList = new List<ResourceDictionary>();
        foreach (var temp in System.Windows.Application.Current.Resources.MergedDictionaries)
        {
            if (temp.Source != null && temp.Source.ToString().Contains("pack://application:,,,/UC_NB_General Settings;Component/"))
            {
                RemoveList.Add(temp);
            }
        }
        for (var i = 0; i < RemoveList.Count; i++)
        {
            System.Windows.Application.Current.Resources.MergedDictionaries.Remove(RemoveList[i]);
        }
    }

    public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
    {
        DataCenter.PlatformInfo = PlatformInfo;
        // Only DarkMode and LightMode change anything beyond storing the info. In both cases, if
        // the view is loaded, the code waits while Loading is true and then reruns
        // UserControl_Loaded to reapply the style. The counter breaks once it exceeds 10, so at
        // most 11 one-second waits occur before the reload goes ahead anyway.
        switch ((UIPlatformID)DataCenter.PlatformInfo.UI_Platform)
        {
            case UIPlatformID.DarkMode:
                DataCenter.IsDark = true;
                if (BasicClass.General_Setting != null && BasicClass.General_Setting.IsLoaded)
                {
                    int i = 0;
                    while (BasicClass.General_Setting.Loading)
                    {
                        SpinWait.SpinUntil(() => { return false; }, 1000);
                        i++;
                        if (i > 10)
                            break;
                    }
                    BasicClass.General_Setting.UserControl_Loaded(null, null);
                }
                break;
            case UIPlatformID.LightMode:
                DataCenter.IsDark = false;
                if (BasicClass.General_Setting != null && BasicClass.General_Setting.IsLoaded)
                {
                    int i = 0;
                    while (BasicClass.General_Setting.Loading)
                    {
                        SpinWait.SpinUntil(() => { return false; }, 1000);
                        i++;
                        if (i > 10)
                            break;
                    }
                    BasicClass.General_Setting.UserControl_Loaded(null, null);
                }
                break;
        }
    }

    /// <summary>
    /// Returns a fixed code chosen by the runtime type of the argument: byte[] gives 1111, int
    /// gives 2222, string gives 3333. Null or any other type gives null.
    /// </summary>
    public object Transfer_Command<T>(T SourceData)
    {
        if (SourceData != null)
        {
            if (SourceData is byte[])
                return 1111;
            if (SourceData is int)
                return 2222;
            if (SourceData is string)
                return 3333;
        }
        return null;
    }

    public void Execute_Command(EventHandler FeedBackHandler)
    {
        DataCenter.EventHandler_Command = FeedBackHandler;
    }

    /// <summary>
    /// Each branch treats the input as a match when CompareBytes over the first 8 bytes returns 0.
    /// Whatever matches, the method returns an empty array.
    /// </summary>
    public byte[] Transfer_Command(byte[] SourceData)
    {
        if (SourceData != null)
        {
            if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Dark, 0, 8) == 0)
            {
                if (BasicClass.General_Setting != null)
                    BasicClass.General_Setting.IsDark = true;
            }
            else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Light, 0, 8) == 0)
            {
                if (BasicClass.General_Setting != null)
                    BasicClass.General_Setting.IsDark = false;
            }
            else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
            {
                // The language command carries the LCID after its 8-byte header. For a 12-byte
                // input, tempArray holds bytes 8 to 11, which are read as a UInt32 in the
                // machine's byte order. An input shorter than 12 bytes throws before the LCID is
                // stored.
                byte[] tempArray = new byte[SourceData.Length - 8];
                Array.Copy(SourceData, 8, tempArray, 0, tempArray.Length);
                DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(tempArray, 0);
                // The title is refreshed first because it is stored in DataCenter and read by the
                // host, independently of the view.
                DisplayName();
                try
                {
                    // Any exception from the view's language switch is discarded, so the command
                    // still returns normally with an empty array.
                    UC_Base_Module.C_Localization.ChangeToSelectedLanguage(UC_Base_Module.C_Localization.GetCurrentUILanguageResourceName(), BasicClass.General_Setting);
                }
                catch { }
            }
            else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
            {
            }
        }
        return new byte[0];
    }

    /// <summary>
    /// Stores the callback that MapToContent and InitLoading use to send commands to other modules.
    /// </summary>
    public void Transfer_ToUI(CommandHandler FeedBackHandler)
    {
        DataCenter.Transfer_ToUI = FeedBackHandler;
    }

    /// <summary>
    /// Returns an empty string when the resource lookup throws.
    /// </summary>
    public string Transfer_MultiLang(string ResourceName)
    {
        string Result = "";
        try
        {
            Result = UC_Base_Module.C_Localization.GetResoureValue(UC_Base_Module.C_Localization.GetCurrentUILanguageResourceName(), ResourceName);
        }
        catch { }
        return Result;
    }
}
