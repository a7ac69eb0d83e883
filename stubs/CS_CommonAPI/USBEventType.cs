// Stand-in for the host SDK's USBEventType: the USB device event a plug-in gets in
// USB_Event_Arrived. Unknown 0, connected 1, disconnected 2 as the parts' own copies number
// them; Removal has no number in the callers and comes next.
namespace CS_CommonAPI
{
    public enum USBEventType
    {
        Error_Unknow = 0,
        USBConnected = 1,
        USBDisconnected = 2,
        Removal = 3
    }
}
