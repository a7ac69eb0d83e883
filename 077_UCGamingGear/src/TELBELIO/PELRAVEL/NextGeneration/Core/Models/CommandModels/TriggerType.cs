namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models.CommandModels
{
    public enum TriggerType
    {
        Digital,
        Analog,

        // The trigger lock bits of the device state report (ReadDeviceStateAck): a clear bit reads
        // as the digital trigger, a set bit as the analog one.
        Disconnected = Digital,
        Connected = Analog
    }

    /// <summary>
    /// Calibration commands sent to the device; GET_CAL_STATUS queries progress and does not change
    /// it.
    /// </summary>
    public enum CalibrationMode
    {
        ENTER_CAL_MODE,
        CAL_COMPLETE,
        CAL_CANCEL,
        GET_CAL_STATUS
    }
    public enum DeviceColor
    {
        Unknown,
        Black,
        White
    }
}
