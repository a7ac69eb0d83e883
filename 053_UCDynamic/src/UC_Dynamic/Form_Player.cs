/*
 * A borderless WinForms form, hidden from the taskbar, that hosts a Windows Media Player control
 * and plays a fixed video file once loaded, with no player controls or context menu. The designer
 * stretches the control over the whole 3264 by 1836 client area. The mouse, key and play-state
 * handlers do nothing.
 */
using System;
using System.Windows.Forms;
using System.IO;
/*
	動態背景
*/

namespace UC_Dynamic
{
    public partial class Form_Player : System.Windows.Forms.Form
    {
        const string VideoFilename = "GamingSCR.mp4";
        public Form_Player()
        {
            InitializeComponent();
        }


        private void axWindowsMediaPlayer1_ClickEvent(object sender, AxWMPLib._WMPOCXEvents_ClickEvent e)
        {

        }

        private void axWindowsMediaPlayer1_PlayStateChange(object sender, AxWMPLib._WMPOCXEvents_PlayStateChangeEvent e)
        {
        }

        private void axWindowsMediaPlayer1_KeyPressEvent(object sender, AxWMPLib._WMPOCXEvents_KeyPressEvent e)
        {

        }

        private void Form_Player_Load(object sender, EventArgs e)
        {
            // With autoStart off, assigning URL only loads the file; the play() call below starts
            // playback after the other settings are in place.
            axWindowsMediaPlayer1.settings.autoStart = false;
            axWindowsMediaPlayer1.uiMode = "none";
            axWindowsMediaPlayer1.enableContextMenu = false;
            // The file is looked up under the Program Files (x86) known folder, inside a fixed
            // three-level subfolder.
            axWindowsMediaPlayer1.URL = Path.Combine(KnownFolderPaths.KnownFolders.GetPath(KnownFolderPaths.KnownFolder.ProgramFilesX86), "PELRAVEL", "PELRAVEL Center", "OLED Care", VideoFilename);
            axWindowsMediaPlayer1.Ctlcontrols.play();
        }

        private void axWindowsMediaPlayer1_MouseDownEvent(object sender, AxWMPLib._WMPOCXEvents_MouseDownEvent e)
        {

        }

    }
}
