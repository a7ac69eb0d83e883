namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models.CommandModels
{
    /// <summary>
    /// Message ids of the controller's HID protocol: byte 4 of every packet (after 0x0F, 0x00,
    /// 0x00, 0x3C). Only 0x03, the profile write, is shown (DeviceProxyService's raw profile
    /// write); the other values are ours, distinct so that the code compiles, and CommandQueue
    /// refuses (and logs) every message but 0x03. Ack is the fallback of
    /// ProfilePacketInfo.GetCommandType.
    /// </summary>
    public enum CommandType : byte
    {
        ReadProfile = 0x01,
        ReadCurrentProfile = 0x02,
        SetProfile = 0x03,
        SwitchProfile = 0x04,
        SwitchMode = 0x05,
        ReadGamepadMode = 0x06,
        ReadDeviceState = 0x07,
        ReadDeviceConfig = 0x08,
        ReadRGBStatus = 0x09,
        SyncToROM = 0x0A,
        RestoreFromROM = 0x0B,
        SyncRGB = 0x0C,
        RGBControl = 0x0D,
        SetMotionStatus = 0x0E,
        ExitProfileConfig = 0x0F,
        CalibrationControl = 0x10,
        CalibrationModeLED = 0x11,
        MotionCalibration = 0x12,
        MotionData = 0x13,
        TriggerAdvancedSetting = 0x14,
        SetFeatureState = 0x15,
        DisableDevice = 0x16,
        ResetDevice = 0x17,
        ProfileChangeNotice = 0x18,

        Ack = 0x80,
        ReadProfileAck = 0x81,
        ReadCurrentProfileAck = 0x82,
        SetProfileAck = 0x83,
        GamepadModeAck = 0x86,
        ReadDeviceStateAck = 0x87,
        ReadRGBStatusAck = 0x89,
        CalibrationAck = 0x90,
        CalibrationModeLEDAck = 0x91,
        MotionCalibrationAck = 0x92,
        MotionDataAck = 0x93
    }
}
