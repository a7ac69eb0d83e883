// Stand-in for the Windows Media Player control's event arguments and handlers (AxWMPLib._WMPOCXEvents_*).
namespace AxWMPLib
{
    public class _WMPOCXEvents_ClickEvent
    {
    }

    public class _WMPOCXEvents_KeyPressEvent
    {
    }

    public class _WMPOCXEvents_MouseDownEvent
    {
    }

    public class _WMPOCXEvents_MediaErrorEvent
    {
    }

    public class _WMPOCXEvents_PlayStateChangeEvent
    {
        /// <summary>
        /// The new play state: 1 stopped, 2 paused, 3 playing, 8 media ended ...
        /// </summary>
        public int newState;

        public _WMPOCXEvents_PlayStateChangeEvent(int newState)
        {
            this.newState = newState;
        }
    }

    public delegate void _WMPOCXEvents_ClickEventHandler(object sender, _WMPOCXEvents_ClickEvent e);
    public delegate void _WMPOCXEvents_MediaErrorEventHandler(object sender, _WMPOCXEvents_MediaErrorEvent e);
    public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(object sender, _WMPOCXEvents_PlayStateChangeEvent e);
}
