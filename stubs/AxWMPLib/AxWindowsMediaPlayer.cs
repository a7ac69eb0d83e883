// Stand-in for the Windows Media Player ActiveX control (AxWMPLib.AxWindowsMediaPlayer): a WinForms control
// that keeps the settings it is given and reports the play state its transport calls lead to. It renders
// nothing; the real control plays the media through the Windows Media Player engine.
using System.ComponentModel;
using System.Windows.Forms;

namespace AxWMPLib
{
    public class AxWindowsMediaPlayer : Control, ISupportInitialize, WMPLib.IWMPSettings, WMPLib.IWMPControls
    {
        public event _WMPOCXEvents_ClickEventHandler ClickEvent;
        public event _WMPOCXEvents_MediaErrorEventHandler MediaError;
        public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;

        public string URL { get; set; }
        public string uiMode { get; set; }
        public bool enableContextMenu { get; set; }
        public bool fullScreen { get; set; }

        public WMPLib.IWMPSettings settings => this;
        public WMPLib.IWMPControls Ctlcontrols => this;

        bool WMPLib.IWMPSettings.autoStart { get; set; }

        /// <summary>
        /// Playing (3).
        /// </summary>
        void WMPLib.IWMPControls.play()
        {
            PlayStateChange?.Invoke(this, new _WMPOCXEvents_PlayStateChangeEvent(3));
        }

        /// <summary>
        /// Stopped (1).
        /// </summary>
        void WMPLib.IWMPControls.stop()
        {
            PlayStateChange?.Invoke(this, new _WMPOCXEvents_PlayStateChangeEvent(1));
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
