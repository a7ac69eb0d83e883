namespace UC_Coreliquid
{
    /// <summary>
    /// Model series the SDK plug-in reports (CMD_GetModelSeries, UC_Coreliquid_Main.ModelSeries):
    /// 4 S280 to 6 S360 (MEG) are the S series, 7 D240 and 8 D360 the D series. Core and Flex
    /// follow D360; the SDK plug-in in this repo reports neither.
    /// </summary>
    internal enum PELRAVELSeries
    {
        S = 4,
        D = 8,
        Core = 9,
        Flex = 10,
    }

    /// <summary>
    /// Model indexes the cooler reports (MainData.ModelIndex); K360 v2 is the model that plays
    /// animation 04 in the first built-in slot (the "ModelIndex == 50" checks).
    /// </summary>
    internal enum ModelIndex
    {
        GC_K360_v2 = 50,
    }

    /// <summary>
    /// The S-series hardware-monitor designs (MainWindow_S.CurrentHWDesignIndex, radio buttons
    /// rdbDefaultHardwareMonitorV/H 1 to 4): 1 rainbow, 2 gradient, 3 transparent, 4 the user's own.
    /// </summary>
    internal static class HW_Monitor_Template
    {
        internal const int Rainbow = 1;
        internal const int Gradient = 2;
        internal const int Transparent = 3;
        internal const int Customize = 4;
    }

    /// <summary>
    /// The S-series screen directions (UC_Panel_sDirectionSetting.CurrentDirection): 0 down,
    /// 1 right, 2 up, 3 left; 0 and 2 are portrait, 1 and 3 landscape.
    /// </summary>
    internal static class LCD_Position_Idx_S
    {
        internal const int Vertical_Bottom = 0;
        internal const int Path_Right = 1;
        internal const int Vertical_Top = 2;
        internal const int Path_Left = 3;
    }

    /// <summary>
    /// EX_ProfileData.Save modes used by the Cooling Wizard commands: a profile change stores the
    /// profile index (1), applying a profile stores everything (4).
    /// </summary>
    internal static class ProfileWay1
    {
        internal const int ProfileReload = 1;
        internal const int ProfileApply = 4;
    }
}
