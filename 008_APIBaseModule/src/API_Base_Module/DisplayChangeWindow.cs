/*
 * Watches for display changes through a hidden message-only window: WM_DISPLAYCHANGE raises
 * DisplayChanged for subscribers, while the separate system display-settings event writes a fixed
 * DWord into the registry.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Windows.Forms;

namespace API_Base_Module
{
    internal class DisplayChangeWindow : NativeWindow
    {
        /// <summary>
        /// With this parent value, CreateHandle builds a message-only window that receives messages
        /// but is never shown.
        /// </summary>
        static readonly IntPtr HWND_MESSAGE = new IntPtr(-3);
        
        private const int WM_DISPLAYCHANGE = 0x007E;
        public event Action DisplayChanged;


        public DisplayChangeWindow()
        {
            CreateParams cp = new CreateParams();
            cp.Caption = "HiddenHDRListener";
            cp.Parent = HWND_MESSAGE;
            CreateHandle(cp);
            SystemEvents.DisplaySettingsChanged+=SystemEvents_DisplaySettingsChanged;
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "AtestsupportedHDR", "3", RegistryValueKind.DWord);
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_DISPLAYCHANGE:
                    DisplayChanged?.Invoke();
                    break;
            }

            // Passing each message on to the base keeps default handling intact.
            base.WndProc(ref m);
        }
    }
}
