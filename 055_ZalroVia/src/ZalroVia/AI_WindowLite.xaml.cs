/*
 * Shows a small on-screen display that names the AI mode just applied and lists its performance,
 * lighting and audio settings, then closes itself. The constructor picks a light or dark frame set
 * from the stored theme or the system theme, loads the frames, localizes and colors the window,
 * starts a BackgroundWorker that plays the frames in a loop, and places the window near the
 * bottom-right of the primary screen. A caller then invokes runMode (or testOSD), which fills the
 * text blocks and starts a storyboard chosen by how many setting lines there are. When that
 * storyboard completes, or the image is clicked, the worker is cancelled and the window closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;



namespace ZalroVia
{
    public partial class AI_WindowLite 
    {
        /// <summary>
        /// Worker that steps through the frames; the constructor replaces this instance before
        /// wiring handlers, and the completion and click handlers cancel it.
        /// </summary>
        private BackgroundWorker AI_bw = new BackgroundWorker();
        /// <summary>
        /// Animation frames loaded once in the constructor; the background loop reads its Count and
        /// the UI-thread handlers index into it.
        /// </summary>
        ObservableCollection<BitmapImage> AI_bmList;
        /// <summary>
        /// Storyboard currently playing, whichever one showStoryboardCount or testOSD picked; its
        /// Completed event closes the window.
        /// </summary>
        private Storyboard uxMeetingSP;

        /// <summary>
        /// Bound by export ordinal rather than by name; GetThemeFromSystem treats a true result as
        /// the system being in dark mode.
        /// </summary>
        [DllImport("UXTheme.dll", EntryPoint = "#138", SetLastError = true)]
        public static extern bool ShouldSystemUseDarkMode();

        /// <summary>
        /// Returns the look value used by the constructor: 1 when the system is not dark, otherwise
        /// 3 if the product name matches and 2 if it does not.
        /// </summary>
        public int GetThemeFromSystem()
        {
            if (ShouldSystemUseDarkMode())
            {
                // Only consulted in dark mode, so a matching machine in light mode still gets 1.
                if (IsSupportUkiyoe())
                {
                    return 3;
                }
                else
                {
                    return 2;//Vangogh
                }
            }
            return 1;
        }

        /// <summary>
        /// True when the BIOS product name contains any of the three substrings; the longer two
        /// also contain the first, so in practice the first decides. Each check re-reads the
        /// registry through GetMarketingName.
        /// </summary>
        private bool IsSupportUkiyoe()
        {
            if (GetMarketingName().Contains("Ukiyo")
            || GetMarketingName().Contains("Ukiyo-e")
            || GetMarketingName().Contains("Prestige 13 Ukiyo-e Edition A2VMG"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the BIOS product name and returns an empty string on any failure, which makes
        /// IsSupportUkiyoe return false.
        /// </summary>
        private string GetMarketingName()
        {
            string retValue = "";
            string regBIOS = @"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS";

            try
            {

                // Registry.GetValue returns null when the key itself is missing, so ToString
                // throws and the catch below supplies the empty string; a missing value under an
                // existing key yields the default "".
                retValue = Microsoft.Win32.Registry.GetValue(regBIOS, "SystemProductName", "").ToString();

            }
            catch (Exception ex)
            {
                retValue = "";
            }

            return retValue;
        }

        /// <summary>
        /// Order matters here: the frames must exist before the worker starts reporting indices,
        /// and InitializeComponent must run before the localization and color calls and before
        /// SizeChange touch the window.
        /// </summary>
        public AI_WindowLite()
        {
            AI_bmList = new ObservableCollection<BitmapImage>();

            var CurrentTheme = "";
            try
            {
                // Any read failure leaves CurrentTheme empty, which falls to the default case and
                // keeps the light look.
                CurrentTheme = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center S", "CurrentTheme", "").ToString();
            }
            catch
            {

            }

            // 1 selects the light frames, 2 and 3 the dark frames; the same value is also passed
            // on to ChangeUI_Color_S.
            int LooksValue = 1;

            switch (CurrentTheme)
            {
                case "Dark":
                case "VanGogh":
                    LooksValue = 2;
                    break;
                case "NORDEVEX":
                    LooksValue = 2;
                    break;
                // Defers to the OS setting, which can yield 1, 2 or 3.
                case "System":
                    LooksValue = GetThemeFromSystem();
                    break;
                default:
                    break;
            }

            // Both branches load frames 100 through 278 inclusive, 179 images; only the folder
            // differs, and values 2 and 3 share the dark folder.
            if (LooksValue == 1)
            {
                for (int i = 100; i < 279; i++)
                {
                    BitmapImage bmi = new BitmapImage(new Uri("Image/LiteOSD/" + i + ".png", UriKind.RelativeOrAbsolute));
                    AI_bmList.Add(bmi);
                }
            }
            else
            {
                for (int i = 100; i < 279; i++)
                {
                    BitmapImage bmi = new BitmapImage(new Uri("Image/LiteOSD_Dark/" + i + ".png", UriKind.RelativeOrAbsolute));
                    AI_bmList.Add(bmi);
                }
            }

            // The localization and color helpers take this window as an argument and run after
            // InitializeComponent.
            this.InitializeComponent();
            UC_Dynamic.C_Localization.ChangeToSelectedLanguage(UC_Dynamic.C_Localization.GetCurrentUILanguageResourceNameLite(), this);
            UC_Dynamic.C_Localization.ChangeUI_Color_S(LooksValue, this);



            //BackGround動畫開始
            AI_bw = new BackgroundWorker();
            AI_bw.WorkerReportsProgress = true;
            AI_bw.WorkerSupportsCancellation = true;
            AI_bw.DoWork += AI_bw_DoWork;
            AI_bw.ProgressChanged += AI_bw_ProgressChanged;
            AI_bw.RunWorkerCompleted += AI_bw_RunWorkerCompleted;
            // RunWorkerAsync is called on the UI thread, so ProgressChanged and RunWorkerCompleted
            // are raised back on it and may set uxOSD_imag.Source directly.
            AI_bw.RunWorkerAsync();

            // Sizing runs last, after the window's content has been created.
            SizeChange();
        }

        /// <summary>
        /// Reads one string value from the AI engine registry key; a missing key or any exception
        /// gives "", and a missing value gives the default "", so callers compare against "1" only.
        /// </summary>
        public static string getAiEngineReg(String Key)
        {
            string path = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center S\\Component\AI Engine";
            String str = "";
            try
            {
                str = Microsoft.Win32.Registry.GetValue(path, Key, "").ToString();
            }
            catch
            {

            }
            return str;
        }

        /// <summary>
        /// Index 1 to 5 selects the mode; each case sets the title text block and collects up to
        /// three setting lines, which showStoryboardCount then shows. An index outside 1 to 5
        /// leaves the title unchanged and an empty list, which picks the zero-item storyboard.
        /// </summary>
        public void runMode(int index)
        {
            bool mode_LIGHT_S_MM = false;
            // When MLSP is "1", lighting lines read Steady, or Color Cycle in gaming, instead of
            // On.
            if (getAiEngineReg("MLSP") == "1") { mode_LIGHT_S_MM = true; }
            List<String> ListItem = new List<string>();
            String str = "";

            switch (index)
            {
                case 1://Intelligent Creation
                    str = getAiEngineReg("Performance");
                    if (str == "1")
                    {
                        String PerformanceExtreme = "";
                        try
                        {
                            // The English literal in the catch is used only when the lookup
                            // throws; TryFindResource itself returns null for a missing key.
                            PerformanceExtreme = (String)TryFindResource("PerformanceP") as String;
                            ListItem.Add(PerformanceExtreme);
                        }
                        catch
                        {
                            ListItem.Add("Performance:  Extreme Performance");
                        }
                    }

                    str = getAiEngineReg("Lighting");
                    if (str == "1")
                    {
                        if (mode_LIGHT_S_MM)
                        {
                            String LightSteady = "";
                            try
                            {
                                LightSteady = (String)TryFindResource("LightingS") as String;
                                ListItem.Add(LightSteady);
                            }
                            catch
                            {
                                ListItem.Add("Lighting: Steady");
                            }
                        }
                        else
                        {
                            String LightON = "";
                            try
                            {
                                LightON = (String)TryFindResource("LightingOn") as String;
                                ListItem.Add(LightON);
                            }
                            catch
                            {
                                ListItem.Add("Lighting: On");
                            }
                        }
                    }
                    try { this.textBlock.Text = (String)TryFindResource("ObjectContent") as String; }
                    catch { this.textBlock.Text = "Content Creation"; }
                    break;
                // Same shape as case 1, but the performance line reads Balanced rather than
                // Extreme.
                case 2://Intelligent Work
                    str = getAiEngineReg("Performance");
                    if (str == "1")
                    {
                        String PerformanceBalanced = "";
                        try
                        {
                            PerformanceBalanced = (String)TryFindResource("PerformanceB") as String;
                            ListItem.Add(PerformanceBalanced);
                        }
                        catch
                        {
                            ListItem.Add("Performance: Balanced");
                        }
                    }

                    str = getAiEngineReg("Lighting");
                    if (str == "1")
                    {
                        if (mode_LIGHT_S_MM)
                        {
                            String LightSteady = "";
                            try
                            {
                                LightSteady = (String)TryFindResource("LightingS") as String;
                                ListItem.Add(LightSteady);
                            }
                            catch
                            {
                                ListItem.Add("Lighting: Steady");
                            }
                        }
                        else
                        {
                            String LightON = "";
                            try
                            {
                                LightON = (String)TryFindResource("LightingOn") as String;
                                ListItem.Add(LightON);
                            }
                            catch
                            {
                                ListItem.Add("Lighting: On");
                            }
                        }
                    }

                    try { this.textBlock.Text = (String)TryFindResource("IntelligentW") as String; }
                    catch { this.textBlock.Text = "Intelligent Work"; }
                    break;
                // Meeting is the only mode that can add a third line: the noise cancellation line.
                case 3://Intelligent Meeting
                    str = getAiEngineReg("Performance");
                    if (str == "1")
                    {
                        String PerformanceBalanced = "";
                        try
                        {
                            PerformanceBalanced = (String)TryFindResource("PerformanceB") as String;
                            ListItem.Add(PerformanceBalanced);
                        }
                        catch
                        {
                            ListItem.Add("Performance: Balanced");
                        }
                    }


                    str = getAiEngineReg("Lighting");
                    if (str == "1")
                    {
                        if (mode_LIGHT_S_MM)
                        {
                            String LightSteady = "";
                            try
                            {
                                LightSteady = (String)TryFindResource("LightingS") as String;
                                ListItem.Add(LightSteady);
                            }
                            catch
                            {
                                ListItem.Add("Lighting: Steady");
                            }
                        }
                        else
                        {
                            String LightON = "";
                            try
                            {
                                LightON = (String)TryFindResource("LightingOn") as String;
                                ListItem.Add(LightON);
                            }
                            catch
                            {
                                ListItem.Add("Lighting: On");
                            }
                        }
                    }

                    str = getAiEngineReg("AudioSP");
                    bool AudioSP_13Gen = true;
                    // AudioSP must be exactly "1"; empty, whitespace, "ERROR" and any other value
                    // all turn the audio line off before Audio is read.
                    if (string.IsNullOrWhiteSpace(str) || str == "ERROR")
                    {
                        AudioSP_13Gen = false;
                    }
                    else if (str != "1")
                    {
                        AudioSP_13Gen = false;
                    }

                    if (AudioSP_13Gen)
                        {
                            // Audio is read only when AudioSP allows it, so Audio = "1" alone adds
                            // nothing.
                            str = getAiEngineReg("Audio");
                            if (str == "1")
                            {
                            String NoiseCO = "";
                            try
                            {
                                NoiseCO = (String)TryFindResource("NoiseCO") as String;
                                ListItem.Add(NoiseCO);
                            }
                            catch
                            {
                                ListItem.Add("AI Noise Cancellation Pro: On");
                            }
                        }
                    }

                    try { this.textBlock.Text = (String)TryFindResource("IntelligentMeeting") as String; }
                    catch { this.textBlock.Text = "Intelligent Meeting"; }
                    break;
                case 4://Intelligent Entertainment
                    str = getAiEngineReg("Performance");
                    if (str == "1")
                    {
                        // The performance line depends on power: on AC it reads Balanced, on
                        // battery or unknown status it reads ECO-Silent.
                        if (System.Windows.Forms.SystemInformation.PowerStatus.PowerLineStatus == PowerLineStatus.Online)
                        {
                            String PerformanceBalanced = "";
                            try
                            {
                                PerformanceBalanced = (String)TryFindResource("PerformanceB") as String;
                                ListItem.Add(PerformanceBalanced);
                            }
                            catch
                            {
                                ListItem.Add("Performance: Balanced");
                            }
                        }
                        else
                        {
                            String PerformanceECOSilent = "";
                            try
                            {
                                PerformanceECOSilent = (String)TryFindResource("PerformanceE") as String;
                                ListItem.Add(PerformanceECOSilent);
                            }
                            catch
                            {
                                ListItem.Add("Performance: ECO-Silent");
                            }
                        }
                    }
                    // Entertainment never consults MLSP; lighting, when enabled, is always
                    // reported as Off.
                    str = getAiEngineReg("Lighting");
                    if (str == "1")
                    {
                        String LightOff = "";
                        try
                        {
                            LightOff = (String)TryFindResource("LightingOff") as String;
                            ListItem.Add(LightOff);
                        }
                        catch
                        {
                            ListItem.Add("Lighting: Off");
                        }
                    }
                    try { this.textBlock.Text = (String)TryFindResource("IntelligentEntertainment") as String; }
                    catch { this.textBlock.Text = "Intelligent Entertainment"; }
                    break;
                case 5://Intelligent Gaming
                    str = getAiEngineReg("Performance");
                    if (str == "1")
                    {
                        String PerformanceExtreme = "";
                        try
                        {
                            PerformanceExtreme = (String)TryFindResource("PerformanceP") as String;
                            ListItem.Add(PerformanceExtreme);
                        }
                        catch
                        {
                            ListItem.Add("Performance:  Extreme Performance");
                        }
                    }


                    str = getAiEngineReg("Lighting");
                    if (str == "1")
                    {
                        // In gaming the MLSP variant shows Color Cycle instead of Steady.
                        if (mode_LIGHT_S_MM)
                        {
                            String ColorCycle = "";
                            try
                            {
                                ColorCycle = (String)TryFindResource("LightingCC") as String;
                                ListItem.Add(ColorCycle);
                            }
                            catch
                            {
                                ListItem.Add("Lighting: Color Cycle");
                            }
                        }
                        else
                        {
                            String LightON = "";
                            try
                            {
                                LightON = (String)TryFindResource("LightingOn") as String;
                                ListItem.Add(LightON);
                            }
                            catch
                            {
                                ListItem.Add("Lighting: On");
                            }
                        }
                    }
                    try { this.textBlock.Text = (String)TryFindResource("IntelligentG") as String; }
                    catch { this.textBlock.Text = "Intelligent Gaming"; }
                    break;

            }
            // The list holds zero to three entries in this method, e.g. meeting with all keys "1"
            // gives three.
            showStoryboardCount(ListItem);
        }

        /// <summary>
        /// Copies the lines into the text blocks, then starts the storyboard sized for that many
        /// lines.
        /// </summary>
        private void showStoryboardCount(List<String> ListItem) {

            // Iteration i writes ListItem[i-1] into textBlock i, so i = 0 does nothing and the
            // loop's upper bound equal to Count reaches the last entry; with two items, textBlock1
            // and textBlock2 are filled and textBlock3 to textBlock6 keep their XAML text.
            for (int i = 0; i <= ListItem.Count(); i++) {
                switch (i) {
                    case 1:
                        textBlock1.Text = ListItem[0];
                        break;
                    case 2:
                        textBlock2.Text = ListItem[1];
                        break;
                    case 3:
                        textBlock3.Text = ListItem[2];
                        break;
                    case 4:
                        textBlock4.Text = ListItem[3];
                        break;
                    case 5:
                        textBlock5.Text = ListItem[4];
                        break;
                    case 6:
                        textBlock6.Text = ListItem[5];
                        break;
                }
            }

            // The storyboard key follows the line count, e.g. three lines play uxCreationSP and
            // four play uxGamingSP, whatever mode produced them.
            switch (ListItem.Count())
            {
                case 0:
                    uxMeetingSP = this.FindResource("uxItem0SP") as Storyboard;
                    break;
                case 1:
                    uxMeetingSP = this.FindResource("uxItem1SP") as Storyboard;
                    break;
                case 2:
                    uxMeetingSP = this.FindResource("uxItem2SP") as Storyboard;
                    break;
                case 3:
                    uxMeetingSP = this.FindResource("uxCreationSP") as Storyboard;
                    break;
                case 4:
                    uxMeetingSP = this.FindResource("uxGamingSP") as Storyboard;
                    break;
                case 5:
                    uxMeetingSP = this.FindResource("uxItem5SP") as Storyboard;
                    break;
                case 6:
                    uxMeetingSP = this.FindResource("uxMeetingSP") as Storyboard;
                    break;
            }
            // The handler is attached on each call, and its completion cancels the frame loop and
            // closes the window.
            uxMeetingSP.Completed += UxMeetingSP_Completed;
            uxMeetingSP.Begin();
        }

        /// <summary>
        /// Plays the four-line storyboard without filling any text blocks, so the XAML default text
        /// is shown.
        /// </summary>
        public void testOSD()
        {
            uxMeetingSP = this.FindResource("uxGamingSP") as Storyboard;
            uxMeetingSP.Completed += UxMeetingSP_Completed;
            uxMeetingSP.Begin();
        }

        /// <summary>
        /// Cancels first so the worker stops at its next frame check, and RunWorkerCompleted sees
        /// Cancelled and does not restart it.
        /// </summary>
        private void UxMeetingSP_Completed(object sender, EventArgs e)
        {
            AI_bw.CancelAsync();
            Close();
        }

        /// <summary>
        /// Sizes the window as a square scaled from a 450-unit base at 1080 lines, then places it
        /// near the bottom-right of the primary screen.
        /// </summary>
        private void SizeChange()
        {

            // These two readings come from WinForms, while the next two come from WPF; their ratio
            // becomes ScreenRate.
            double ScreenLength = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            double ScreenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            double intForm_Length = System.Windows.SystemParameters.PrimaryScreenWidth;
            double intForm_Height = System.Windows.SystemParameters.PrimaryScreenHeight;
            // Example: a Bounds width of 1920 with a WPF width of 1280 gives ScreenRate = 1.5.
            double ScreenRate = ScreenLength / intForm_Length;
            // Continuing the example with a height of 1080: Rate = (450 × 1080/1080) / 1.5 × 0.8 =
            // 240, so the window becomes 240 by 240.
            double Rate = ((450 * (ScreenHeight / 1080)) / ScreenRate) * 0.8f;

            double titlebarH = Rate;
            double titlebarW = titlebarH;

            this.Width = titlebarW;
            this.Height = Rate;

            //OSD位置改版 2023.12.26
            byte[] stuckRect3Settings = Microsoft.Win32.Registry.GetValue(
           @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\StuckRects3", "Settings", "0") as byte[];

            // If the registry value is missing, GetValue returns the string "0" or null, "as
            // byte[]" then gives null, and indexing throws into the catch; a byte array shorter
            // than 21 bytes throws too.
            try
            {
                // The byte at index 20 is subtracted from the top position after being divided by
                // ScreenRate.
                byte b = stuckRect3Settings[20];

                // The horizontal margin scales with width from 40 at 1920; in the example Left =
                // 1280 − 240 − 40 = 1000.
                this.Left = intForm_Length - titlebarW - (ScreenLength / 1920) * 40;
                this.Top = intForm_Height - Rate - b / ScreenRate - (ScreenHeight / 1080) * 40;
            }
            catch
            {
                // The fallback uses a fixed 40 in place of the registry byte and does not divide
                // it by ScreenRate.
                this.Left = intForm_Length - titlebarH - (ScreenLength / 1920) * 40;
                this.Top = intForm_Height - Rate - 40 - (ScreenHeight / 1080) * 40;
            }
        }




        // 當背景執行緒完成工作，顯示最後一張圖後重新開始
        void AI_bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled run returns here without restarting, which ends the loop when the window
            // closes.
            if (e.Cancelled) return;
            // Shows the last frame, then starts another pass, so the frames repeat until
            // cancellation.
            uxOSD_imag.Source = AI_bmList[AI_bmList.Count - 1];
            AI_bw.RunWorkerAsync();
        }
        /// <summary>
        /// The frame index travels in ProgressPercentage, so values above 100 are frame numbers,
        /// not percents.
        /// </summary>
        void AI_bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        { uxOSD_imag.Source = AI_bmList[e.ProgressPercentage]; }
        // 背景執行緒進行繪圖事件
        void AI_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // One pass of 179 frames at about 33 ms each takes roughly 5.9 seconds; cancellation
            // is checked before each frame, so a stop takes effect within one frame.
            for (int i = 0; i <= AI_bmList.Count - 1; i++)
            {
                // 判斷是否有取消該背景執行緒
                if (AI_bw.CancellationPending)
                { e.Cancel = true; return; }
                // 睡33ms的時間
                SpinWait.SpinUntil(() => false, 33);
                // 開始繪圖
                // Report progress to 'UI' thread
                AI_bw.ReportProgress(i);
            }
        }
        // 當滑鼠按下背景時
        private void UxOSD_imag_MouseDown(object sender, MouseButtonEventArgs e)
        { AI_bw.CancelAsync(); Close(); } // 取消背景thread並關閉OSD視窗
    }
}
