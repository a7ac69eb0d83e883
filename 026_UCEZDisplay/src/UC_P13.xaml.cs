/*
 * Holds the control's fixed names: the companion process and its pipe, the service pipe, the
 * command words sent over both with their retry settings, and the DisplayCheck index of each
 * monitor item.
 */
using System.Windows.Controls;

namespace UC_EZ_Display;

/// <summary>
///     Interaction logic for UC_P13.xaml
/// </summary>
public partial class UC_P13: UserControl
{
    /// <summary>
    /// Process.GetProcessesByName with PROCESS_NAME decides between starting the process via the
    /// service and sending a word over PIPE_NAME.
    /// </summary>
    private const string PROCESS_NAME          = "PELRAVEL Coreliquid_P WinUI3";
    private const string PIPE_NAME             = "PELRAVEL Coreliquid_P WinUI3 Pipe";
    private const string PIPE_NAME_SERVICE     = "PELRAVEL ViewXpander Service Pipe";
    private const string PIPE_MONITOR          = "Monitor";
    private const string PIPE_LIVEVIDEO        = "LiveVideo";
    private const string PIPE_CLOCK            = "Clock";
    private const string PIPE_EXTENDED         = "Extended";
    private const string PIPE_STEALTHMODE      = "StealthModeChange";
    private const string PIPE_REMINDER         = "SedentaryReminder";
    private const string PIPE_TEMPERATUREUNITS = "TemperatureUnits";
    private const string PIPE_REFRESH          = "Refresh";
    private const string PIPE_RUNP13           = "RunP13";
    private const string PIPE_CURSORLOCK       = "CursorLock";
    private const int    ReadWriteAttempts     = 3;
    private const int    ReadWriteTimeOut      = 1000;

    /// <summary>
    /// Member names must equal check box names without "CB_", and the values give the group ranges
    /// CheckItmeNumber counts.
    /// </summary>
    internal enum DisaplyENUM
    {
        CPU_Temp           = 0,
        CPU_Freq           = 1,
        CPU_Usage          = 2,
        GPU_Temp           = 3,
        GPU_Freq           = 4,
        GPU_Usage          = 5,
        Memory_Temp        = 6,
        Memory_Freq        = 7,
        Memory_Usage       = 8,
        NPU_Freq           = 9,
        FrameRate          = 10,
        Fan_CPU            = 11,
        Fan_PUMP           = 12,
        Fan_PUMP2          = 13,
        Fan_EZConn         = 14,
        Fan_SystemFan1     = 15,
        Fan_SystemFan2     = 16,
        Fan_SystemFan3     = 17,
        Fan_SystemFan4     = 18,
        Fan_SystemFan5     = 19,
        Fan_SystemFan6     = 20,
        Fan_SystemFan7     = 21
    }
}
