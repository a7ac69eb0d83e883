namespace UC_Power_Supply_Unit
{
    /// <summary>
    /// Values of DataCenter.deviceModel as DetectAllUsbDevice sets them: 0 and 1 by product id,
    /// 99 when no supply is found.
    /// </summary>
    internal enum DeviceModel
    {
        MEG_Ai1000P_PCIE5 = 0,
        MEG_Ai1300P_PCIE5 = 1,
        None = 99,
    }

    /// <summary>
    /// Fan modes as the SDK plug-in takes them: 1 performance (auto), 3 customized.
    /// </summary>
    internal enum FanMode
    {
        Performance = 1,
        Customized = 3,
    }
}
