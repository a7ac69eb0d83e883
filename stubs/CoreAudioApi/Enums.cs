// Stand-in for the CoreAudioApi wrapper's enums: the Core Audio API's EDataFlow, ERole and device states
// (the values the callers name, numbered as in mmdeviceapi.h).
namespace CoreAudioApi
{
    public enum EDataFlow
    {
        eRender = 0,
        eCapture = 1
    }

    public enum ERole
    {
        eMultimedia = 1
    }

    public enum EDeviceState
    {
        DEVICE_STATE_NOTPRESENT = 0x00000004
    }
}
