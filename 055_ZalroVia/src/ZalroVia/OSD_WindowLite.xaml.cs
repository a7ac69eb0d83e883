using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using NamedPipeClientLib;

namespace ZalroVia
{
    /// <summary>
    /// The Lite build's notice (commands 223 to 226, story indexes 2 to 5): the Lite OSD frames
    /// (Image/LiteOSD, or Image/LiteOSD_Dark with the stored dark theme), played as AI_WindowLite
    /// plays them, for about three seconds as OSD_Window shows its notices, with the power level
    /// where the caller asks for it. The notices' own art is not in the repo; each index plays the
    /// same frames.
    /// </summary>
    public partial class OSD_WindowLite : Window
    {
        private readonly List<BitmapImage> Frames = new List<BitmapImage>();
        private readonly BackgroundWorker Player = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
        private Storyboard Story;

        public OSD_WindowLite()
        {
            InitializeComponent();
            UC_Dynamic.C_Localization.ChangeToSelectedLanguage(UC_Dynamic.C_Localization.GetCurrentUILanguageResourceNameLite(), this);
            Player.DoWork += (o, e) =>
            {
                for (int i = 0; i < Frames.Count; i++)
                {
                    if (Player.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                    SpinWait.SpinUntil(() => false, 33);
                    Player.ReportProgress(i);
                }
            };
            Player.ProgressChanged += (o, e) => uxOSD_imag.Source = Frames[e.ProgressPercentage];
            Story = FindResource("StoryboardON") as Storyboard;
            Story.Completed += (o, e) =>
            {
                Player.CancelAsync();
                Close();
            };
            Width = Height = 360 * SystemParameters.PrimaryScreenHeight / 1080;
            Left = SystemParameters.WorkArea.Right - Width - 40;
            Top = SystemParameters.WorkArea.Bottom - Height - 40;
        }

        /// <summary>
        /// Plays the notice of that index (2 to 5); any other index shows nothing and closes with
        /// the storyboard. As OSD_Window does, the stored theme replaces isDark.
        /// </summary>
        public void StartStory(int indexMode, bool isDark)
        {
            bool result = false;
            isDark = NativeNamedPipeClient.ReadRegistry(
                NativeNamedPipeClient.RegistryRoot.LOCALMACHINE,
                @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\NB",
                "IsDark",
                out result) == "True";
            if (indexMode >= 2 && indexMode <= 5)
            {
                for (int i = 100; i < 279; i++)
                {
                    Frames.Add(new BitmapImage(new Uri((isDark ? "Image/LiteOSD_Dark/" : "Image/LiteOSD/") + i + ".png", UriKind.RelativeOrAbsolute)));
                }
                Player.RunWorkerAsync();
            }
            Story.Begin();
        }

        /// <summary>Shows the stored power level, 0 to 4 as 10 to 50, as OSD_Window does; any other value shows none.</summary>
        public void changeText_PowerValue()
        {
            bool result = false;
            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            string Power = NativeNamedPipeClient.ReadRegistry(
                NativeNamedPipeClient.RegistryRoot.LOCALMACHINE,
                @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario",
                "IntelligentPower",
                out result);
            int Level;
            if (int.TryParse(Power, out Level) && Level >= 0 && Level <= 4)
            {
                uxPowerTB.Text = ((Level + 1) * 10).ToString();
                uxPowerTB.Visibility = Visibility.Visible;
            }
        }
    }
}
