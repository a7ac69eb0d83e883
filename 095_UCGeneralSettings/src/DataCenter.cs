/*
 * Shared static state for the General Settings plugin: its identity and display strings, the
 * platform info and host callbacks that PluginClass stores, the current theme flag, and fixed
 * 8-byte command arrays. PluginClass compares the first 8 bytes of incoming commands against the
 * UI style arrays, and sends the base module and main UI arrays through Transfer_ToUI.
 */
using CS_CommonAPI;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace UC_General_Settings;

internal static class DataCenter
{
    internal static int ComponentID;
    internal static string ComponentName = "General Settings";
    internal static string[] FeatureName = { "General Settings" };
    /// <summary>
    /// PluginClass.DisplayName replaces this array with the localized title on each call.
    /// </summary>
    internal static string[] DisplayName = { "General Settings" };


    internal static Struct_PlatformInfo PlatformInfo;
    /// <summary>
    /// Stays null until the host calls PluginClass.Execute_Command.
    /// </summary>
    internal static EventHandler EventHandler_Command = null;
    /// <summary>
    /// Stays null until the host calls PluginClass.Transfer_ToUI; MapToContent and InitLoading
    /// invoke it without a null check, so it must be set before either runs.
    /// </summary>
    internal static CommandHandler Transfer_ToUI = null;

    internal static bool Running = true;


    internal static bool IsDark = true;
    internal static byte[] CMD_Change_UIStyle_Dark = new byte[] { 9, 9, 9, 9, 0xFF, 0xFF, 0xFF, 0x05 };
    internal static byte[] CMD_Change_UIStyle_Light = new byte[] { 9, 9, 9, 9, 0xFF, 0xFF, 0xFF, 0x06 };
    internal static byte[] CMD_Get_Mystic_Highlight_Voice = new byte[] { 0x03, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x02 };
    /// <summary>
    /// PluginClass.MainEntry sets this to true once it finds the registry version value.
    /// </summary>
    internal static bool isGaming = false;

    internal static byte[] CMD_SetUserMode = new byte[] { 0X01, 0X04 };

    internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 9, 9, 9, 9, 0xFF, 0xFF, 0xFF, 0x07 };

    internal static byte[] CMD_SendUWP_Version = new byte[] { 5, 3, 1, 8, 7, 0, 0, 6 };

    internal static byte[] CMD_Base_Init = new byte[] { 2, 0, 0, 2, 0, 9, 2, 8 };
    internal static byte[] CMD_Base_Load = new byte[] { 2, 0, 0, 2, 0, 9, 2, 9 };

    internal static byte[] CMD_UPDATE_UI_SHOW = new byte[] { 5, 3, 1, 8, 7, 1, 0, 1 };
    internal static byte[] CMD_UPDATE_UI_HIDE = new byte[] { 5, 3, 1, 8, 7, 1, 0, 2 };
    internal static byte[] CMD_General_Load = new byte[] { 2, 0, 0, 2, 1, 0, 1, 7 };
}
