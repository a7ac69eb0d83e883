/*
 * Shows a small animated overlay that lists the settings a chosen mode applies, then closes
 * itself. The constructor preloads 179 animation frames and starts a background worker that steps
 * through them. It then localizes the window and places it near the bottom-right of the primary
 * screen. runMode reads component and per-setting registry values, builds an ordered list of text
 * lines, and passes it to showStoryboardCount, which fills up to six text blocks and plays the
 * storyboard for that line count. When that storyboard completes or the image is clicked, the
 * worker is cancelled and the window closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using UC_Dynamic;
using System.Windows.Threading;
using System.ComponentModel;


using NamedPipeClientLib;
using System.Drawing;
using System.Windows.Forms;
using static NamedPipeClientLib.NativeNamedPipeClient;
using System.ServiceProcess;
using System.Management;
namespace ZalroVia
{
    /// <summary>
    /// AI_Window.xaml 的互動邏輯
    /// </summary>
    public partial class AI_Window : Window
    {
        /// <summary>
        /// Drives the frame animation. It runs as a background loop that restarts itself whenever
        /// it finishes, unless a cancel is pending.
        /// </summary>
        BackgroundWorker AI_bw = new BackgroundWorker();
        /// <summary>
        /// Animation frames in play order. Index 0 holds image 100 and index 178 holds image 278,
        /// so the index the worker reports points straight at a list position, and 178 is also the
        /// frame RunWorkerCompleted shows between passes.
        /// </summary>
        ObservableCollection<BitmapImage> AI_bmList;
        /// <summary>
        /// Holds whichever storyboard showStoryboardCount or testOSD picked last, whatever its name
        /// suggests. Its Completed event is what cancels the worker and closes the window.
        /// </summary>
        Storyboard uxMeetingSP;
        public AI_Window()
        {

            // Filled before InitializeComponent and before the worker starts, so every index the
            // worker can report already exists when ProgressChanged reads it.
            AI_bmList = new ObservableCollection<BitmapImage>();

            // Loads 100.png through 278.png, which is 179 frames. List index equals file number
            // minus 100; for example, 150.png lands at index 50.
            for (int i = 100; i < 279; i++)
            {
                // The frame path is built as a relative URI under Image/AIOSD from the loop
                // number, with no zero padding needed because every number here has three digits.
                BitmapImage bm = new BitmapImage(new Uri("Image/AIOSD/" + i + ".png", UriKind.RelativeOrAbsolute));
                // Frames are added strictly in ascending order, which is the order the worker's
                // counter walks through them.
                AI_bmList.Add(bm);
            }
            // Creates the XAML controls, including uxOSD_imag and the text blocks, before the
            // worker can report its first frame or runMode can write any text.
            InitializeComponent();
            // A new worker replaces the instance from the field initializer. The handlers below,
            // the cancellation in UxMeetingSP_Completed and the mouse handler all act on this
            // instance through the same field.
            AI_bw = new BackgroundWorker();
            // Progress reports carry the frame index. The worker is started from the UI thread, so
            // ProgressChanged and RunWorkerCompleted are raised back on it and may set the image
            // source directly.
            AI_bw.WorkerReportsProgress = true;
            // Required for the CancelAsync calls in both close paths, since BackgroundWorker
            // throws on CancelAsync when cancellation support is off.
            AI_bw.WorkerSupportsCancellation = true;
            // DoWork only times the frames on a background thread; it never touches UI elements
            // itself.
            AI_bw.DoWork += new DoWorkEventHandler(AI_bw_DoWork);
            AI_bw.ProgressChanged += new ProgressChangedEventHandler(AI_bw_ProgressChanged);
            // RunWorkerCompleted is what makes the animation loop: it restarts the worker after
            // each pass unless a cancel is pending.
            AI_bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(AI_bw_RunWorkerCompleted);
            // The animation starts before any text is set and keeps looping until one of the close
            // paths cancels it.
            AI_bw.RunWorkerAsync();

            // Localizes this window through the shared helper. runMode's later TryFindResource
            // lookups run against this window's resources.
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            // Size and position are set last, after the controls exist; see SizeChange.
            SizeChange();
        }
        /// <summary>
        /// Builds the text lines for mode 1 to 5 and starts the matching storyboard. It first
        /// derives availability flags from component registry keys. Each case then checks a
        /// per-setting toggle under the AI Engine key and, when the toggle is on and the component
        /// is available, appends one line. The order of appends is the display order. An index
        /// outside 1 to 5 adds no lines, leaves the title unchanged and plays the empty-list
        /// storyboard.
        /// </summary>
        public void runMode(int index)
        {
            // Overwritten by every ReadRegistry call, so only the most recent read counts. This is
            // why each toggle is tested immediately after its own read.
            bool hasKey = false;
            // Availability flags start true and are cleared by the checks below. A cleared flag
            // suppresses that setting's line even when the setting's toggle is on.
            bool AI_Scenario = true;
            bool AI_Light = true;
            bool AI_Visual = true;
            bool AI_Audio = true;
            bool AI_Noise = true;
            bool AI_SPKen = true;
            string ReadRegistryValue = "";
            // A component counts as present only when its Version value is non-blank and is not
            // the literal ERROR string that the result is compared against.
            ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\User Scenario", "Version", out hasKey);
            if (string.IsNullOrWhiteSpace(ReadRegistryValue) || ReadRegistryValue == "ERROR")
            {
                // Clearing this flag hides the performance line in cases 1, 2, 4 and 5; case 3
                // never checks it.
                AI_Scenario = false;
            }
            ReadRegistryValue = "";
            // This value decides between two lighting sources. A value of "1" keeps AI_SPKen true
            // and forces AI_Light false. Any other value, including blank or ERROR, clears
            // AI_SPKen. So at most one of the two flags ends up true.
            ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine", "SPkebyoard", out hasKey);
            if (string.IsNullOrWhiteSpace(ReadRegistryValue) || ReadRegistryValue == "ERROR")
            {
                AI_SPKen = false;
            }
            else
            {
                if (ReadRegistryValue == "1")
                {
                    // With this source active, the lighting sections fall through to the AI_SPKen
                    // branch, which adds a generic on or off line rather than an effect name.
                    AI_Light = false;
                }
                else
                {
                    AI_SPKen = false;
                }
            }

            // The LED component is consulted only when the first lighting source is off; otherwise
            // AI_Light stays false from above.
            if (!AI_SPKen)
            {

                ReadRegistryValue = "";
                // Without this component's Version value, no effect-named lighting line can appear
                // in any mode.
                ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Mystic Light", "Version", out hasKey);
                if (string.IsNullOrWhiteSpace(ReadRegistryValue) || ReadRegistryValue == "ERROR")
                {
                    AI_Light = false;
                }
                else
                {
                    // The LED data is scanned as plain text for device ID substrings. AI_Light
                    // becomes true only if one of these ten IDs appears. Each ID also belongs to
                    // one of the three branches inside the lighting sections, so, if the data is
                    // unchanged when re-read, a true flag here produces a lighting line there.
                    string GenLEDSimulationData = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Mystic Light\\LED", "SSimulationData", out hasKey);
                    if (GenLEDSimulationData.Contains("VID_1462&PID_1565") ||
                        GenLEDSimulationData.Contains("VID_1462&PID_1601") ||
                        GenLEDSimulationData.Contains("VID_0DB0&PID_1602") ||
                        GenLEDSimulationData.Contains("VID_1462&PID_1603") ||
                        GenLEDSimulationData.Contains("VID_0DB0&PID_1604") ||
                        GenLEDSimulationData.Contains("VID_0DB0&PID_1606") ||
                        GenLEDSimulationData.Contains("VID_0DB0&PID_1605") ||
                        GenLEDSimulationData.Contains("VID_0DB0&PID_1607") ||
                        GenLEDSimulationData.Contains("VID_0DB0&PID_1608") || GenLEDSimulationData.Contains("VID_0DB0&PID_1801"))
                    {
                        AI_Light = true;
                    }
                    else
                    {
                        AI_Light = false;
                    }

                }
            }



            ReadRegistryValue = "";
            // Presence of the display component gates the Visual lines in cases 1, 2, 4 and 5.
            ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\True Color", "Version", out hasKey);
            if (string.IsNullOrWhiteSpace(ReadRegistryValue) || ReadRegistryValue == "ERROR")
            {
                AI_Visual = false;
            }


            ReadRegistryValue = "";
            // This flag is read only in case 4, where it adds the noise-cancellation line without
            // any per-setting toggle.
            ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Sound Tune", "Version", out hasKey);
            if (string.IsNullOrWhiteSpace(ReadRegistryValue) || ReadRegistryValue == "ERROR")
            {
                AI_Noise = false;
            }

            // The next two lines read the audio flag; every one of these reads starts from a reset
            // value.
            ReadRegistryValue = "";
            // Audio lines depend on ObnenexSupport being exactly "1". This is stricter than the
            // Version checks: a blank, "ERROR" or any other value clears AI_Audio.
            ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting\\", "ObnenexSupport", out hasKey);
            // Comparing with "1".Equals rather than calling Equals on the result means a null
            // result simply counts as not equal instead of throwing.
            if (!"1".Equals(ReadRegistryValue))
            {
                AI_Audio = false;
            }

            // Collects the lines in display order. showStoryboardCount puts item 0 into
            // textBlock1, item 1 into textBlock2, and so on.
            List<string> ListItem = new System.Collections.Generic.List<string>();
            // The board product name comes from the BIOS description key. It is used only to
            // choose between the balanced and extreme performance lines in cases 1 and 2.
            string BaseBoardProduct = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("HARDWARE\\DESCRIPTION\\System\\BIOS", false).GetValue("BaseBoardProduct").ToString();

            // Each case repeats the same pattern per setting: read the toggle, treat it as on or
            // off, check the component flag, then add at most one line. No case adds more than
            // five lines, so every line fits in the six text blocks.
            switch (index)
            {
                case 1:
                    {
                        ReadRegistryValue = "";
                        // Toggle rule: a setting is on when its value is "1" or when hasKey
                        // reports the key missing. An absent toggle therefore defaults to on,
                        // while any other stored value, such as "0", turns it off.
                        ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine", "Performance", out hasKey);

                        if (ReadRegistryValue == "1" || !hasKey)//performance
                        {
                            if (AI_Scenario)
                            {
                                // For example, a product name containing 15M4 gets the balanced
                                // line; any name without 15M3 or 15M4 gets the extreme line.
                                if (BaseBoardProduct.Contains("15M3") || BaseBoardProduct.Contains("15M4"))
                                {
                                    string str_checkperfmode_bal = "";
                                    try
                                    {
                                        // The looked-up resource is cast to string. If the lookup
                                        // or the cast throws, the catch adds the built-in English
                                        // text instead.
                                        str_checkperfmode_bal = (string)this.TryFindResource("Str_Scenario_Balanced");
                                        ListItem.Add(str_checkperfmode_bal);
                                    }
                                    catch
                                    {
                                        ListItem.Add("Balanced Performanc");
                                    }
                                }
                                else
                                {
                                    string str_checkperfmode_ext = "";
                                    try
                                    {
                                        str_checkperfmode_ext = (string)this.TryFindResource("Str_Scenario_ExtremePerformance");
                                        ListItem.Add(str_checkperfmode_ext);
                                    }
                                    catch
                                    {
                                        ListItem.Add("Extreme Performance");
                                    }
                                }
                            }
                        }
                        ReadRegistryValue = "";
                        // hasKey is reused here, so its value from the performance read above no
                        // longer matters.
                        ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine", "Lighting", out hasKey);
                        if (ReadRegistryValue == "1" || !hasKey)//Lighting
                        {
                            // When AI_Light is true, the effect wording depends on which device ID
                            // group the LED data contains.
                            if (AI_Light)
                            {
                                // Re-read to choose the wording. The three ID groups are tested in
                                // order and the first match wins; for example, data containing
                                // both the 1565 and the 1601 IDs gets the first branch.
                                string GenLEDSimulationData = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Mystic Light\\LED", "SSimulationData", out hasKey);
                                if (GenLEDSimulationData.Contains("VID_1462&PID_1565"))
                                {
                                    string str_checklighting_dc = "";
                                    try
                                    {
                                        str_checklighting_dc = (string)this.TryFindResource("LightingDC");
                                        ListItem.Add(str_checklighting_dc);
                                    }
                                    catch
                                    {
                                        ListItem.Add("Lighting Dance");
                                    }
                                }
                                else if (GenLEDSimulationData.Contains("VID_1462&PID_1601")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1602")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1604")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1606")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1608"))
                                {
                                    string str_checklighting_cc = "";
                                    try
                                    {
                                        str_checklighting_cc = (string)this.TryFindResource("LightingCC");
                                        ListItem.Add(str_checklighting_cc);
                                    }
                                    catch
                                    {
                                        ListItem.Add("Lighting Color Cycle");
                                    }
                                }
                                else if (GenLEDSimulationData.Contains("VID_1462&PID_1603")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1605")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1607")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1801"))
                                {
                                    string str_checklighting_dc = "";
                                    try
                                    {
                                        str_checklighting_dc = (string)this.TryFindResource("LightingDC");
                                        ListItem.Add(str_checklighting_dc);
                                    }
                                    catch
                                    {
                                        ListItem.Add("Lighting Dance");
                                    }
                                }
                            }
                            else
                            {
                                // Reached when AI_Light is false. If AI_SPKen is true, a generic
                                // on line is added; otherwise no lighting line appears.
                                if (AI_SPKen)
                                {
                                    string str_checklighting = "";
                                    try
                                    {
                                        str_checklighting = (string)this.TryFindResource("LightingOn");
                                        ListItem.Add(str_checklighting);
                                    }
                                    catch
                                    {
                                        ListItem.Add("Lighting: On");
                                    }
                                }
                            }
                        }
                        ReadRegistryValue = "";
                        ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine", "Visual", out hasKey);
                        // Same toggle rule as above: "1" or a missing key means on.
                        if (ReadRegistryValue == "1" || !hasKey)//Visual
                        {
                            if (AI_Visual)
                            {
                                // The display mode text only decides the wording: a value
                                // containing Customize gives the customize line, and any other
                                // value gives the gamer line.
                                string GenDisplayData = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\True Color\\Data", "GamingMode_DisplayMode", out hasKey);
                                if (GenDisplayData.Contains("Customize"))
                                {
                                    string str_checkvisual = "";
                                    try
                                    {
                                        str_checkvisual = (string)this.TryFindResource("TrueColorgC");
                                        ListItem.Add(str_checkvisual);
                                    }
                                    catch
                                    {
                                        ListItem.Add("True Color: Customize");
                                    }
                                }
                                else
                                {
                                    string str_checkvisual = "";
                                    try
                                    {
                                        str_checkvisual = (string)this.TryFindResource("TrueColorgG");
                                        ListItem.Add(str_checkvisual);
                                    }
                                    catch
                                    {
                                        ListItem.Add("True Color: Gamer");
                                    }
                                }
                            }
                        }
                        ReadRegistryValue = "";
                        ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine", "Audio", out hasKey);
                        // The audio line depends on the strict ObnenexSupport check above as well
                        // as on this toggle.
                        if (ReadRegistryValue == "1" || !hasKey)//Audio
                        {
                            if (AI_Audio)
                            {
                                string str_checkaudio = "";
                                try
                                {
                                    str_checkaudio = (string)this.TryFindResource("AudioG");
                                    ListItem.Add(str_checkaudio);
                                }
                                catch
                                {
                                    ListItem.Add("Audio : Gaming Profile");
                                }
                            }
                        }
                        // The title is set in every path through this case, whether or not any
                        // lines were added.
                        try
                        {
                            textBlock.Text = (string)this.TryFindResource("IntelligentG");
                        }
                        catch
                        {
                            textBlock.Text = "Intelligent Gaming";
                        }
                    }
                    break;
                case 2:
                    {
                        ReadRegistryValue = "";
                        ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine", "Performance", out hasKey);

                        // Case 2 checks performance the same way as case 1, including the
                        // board-name rule.
                        if (ReadRegistryValue == "1" || !hasKey)//performance
                        {
                            if (AI_Scenario)
                            {
                                if (BaseBoardProduct.Contains("15M3") || BaseBoardProduct.Contains("15M4"))
                                {
                                    string str_checkperfmode_bal = "";
                                    try
                                    {
                                        str_checkperfmode_bal = (string)this.TryFindResource("Str_Scenario_Balanced");
                                        ListItem.Add(str_checkperfmode_bal);
                                    }
                                    catch
                                    {
                                        ListItem.Add("Balanced Performanc");
                                    }
                                }
                                else
                                {
                                    string str_checkperfmode_ext = "";
                                    try
                                    {
                                        str_checkperfmode_ext = (string)this.TryFindResource("Str_Scenario_ExtremePerformance");
                                        ListItem.Add(str_checkperfmode_ext);
                                    }
                                    catch
                                    {
                                        ListItem.Add("Extreme Performance");
                                    }
                                }
                            }
                        }
                        ReadRegistryValue = "";
                        ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine", "Lighting", out hasKey);
                        if (ReadRegistryValue == "1" || !hasKey)//Lighting
                        {
                            // Lighting in this mode uses the same flags as case 1.
                            if (AI_Light)
                            {
                                string GenLEDSimulationData = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Mystic Light\\LED", "SSimulationData", out hasKey);
                                // In this mode all three ID groups yield the same steady line.
                                if (GenLEDSimulationData.Contains("VID_1462&PID_1565"))
                                {
                                    string str_checklighting_dc = "";
                                    try
                                    {
                                        str_checklighting_dc = (string)this.TryFindResource("LightingS");
                                        ListItem.Add(str_checklighting_dc);
                                    }
                                    catch
                                    {
                                        ListItem.Add("Lighting Steady");
                                    }
                                }
                                else if (GenLEDSimulationData.Contains("VID_1462&PID_1601")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1602")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1604")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1606")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1608"))
                                {
                                    string str_checklighting_cc = "";
                                    try
                                    {
                                        str_checklighting_cc = (string)this.TryFindResource("LightingS");
                                        ListItem.Add(str_checklighting_cc);
                                    }
                                    catch
                                    {
                                        ListItem.Add("Lighting Steady");
                                    }
                                }
                                else if (GenLEDSimulationData.Contains("VID_1462&PID_1603")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1605")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1607")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1801"))
                                {
                                    string str_checklighting_dc = "";
                                    try
                                    {
                                        str_checklighting_dc = (string)this.TryFindResource("LightingS");
                                        ListItem.Add(str_checklighting_dc);
                                    }
                                    catch
                                    {
                                        ListItem.Add("Lighting Steady");
                                    }
                                }
                            }
                            else
                            {
                                // The second lighting source adds the same generic on line as in
                                // case 1.
                                if (AI_SPKen)
                                {
                                    string str_checklighting = "";
                                    try
                                    {
                                        str_checklighting = (string)this.TryFindResource("LightingOn");
                                        ListItem.Add(str_checklighting);
                                    }
                                    catch
                                    {
                                        ListItem.Add("Lighting: On");
                                    }
                                }
                            }
                        }
                        ReadRegistryValue = "";
                        ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine", "Visual", out hasKey);
                        if (ReadRegistryValue == "1" || !hasKey)//Visual
                        {
                            if (AI_Visual)
                            {
                                string GenDisplayData = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\True Color\\Data", "GamingMode_DisplayMode", out hasKey);
                                // The display mode text is checked for P3 first, then for RGB.
                                // Because sRGB also contains RGB, the nested test separates the
                                // two: sRGB gives the sRGB line, AdobeRGB gives the Adobe line,
                                // and a value with neither P3 nor RGB adds nothing. These lines
                                // are literal English, not resources.
                                if (GenDisplayData.Contains("P3"))
                                {
                                    ListItem.Add("True Color: Display P3");
                                }
                                else if (GenDisplayData.Contains("RGB"))
                                {
                                    if (GenDisplayData.Contains("sRGB"))
                                    {
                                        ListItem.Add("True Color: sRGB");
                                    }
                                    else
                                    {
                                        ListItem.Add("True Color: Adobe");
                                    }

                                }
                            }
                        }
                        ReadRegistryValue = "";
                        ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine", "Audio", out hasKey);
                        if (ReadRegistryValue == "1" || !hasKey)//Audio
                        {
                            // Same strict audio flag; only the resource key and its English
                            // fallback differ from case 1.
                            if (AI_Audio)
                            {
                                string str_checkaudio = "";
                                try
                                {
                                    str_checkaudio = (string)this.TryFindResource("AudioM");
                                    ListItem.Add(str_checkaudio);
                                }
                                catch
                                {
                                    ListItem.Add("Audio: Music Profile");
                                }
                            }
                        }
                        try
                        {
                            // Title for this mode, looked up as a resource with an English
                            // fallback.
                            textBlock.Text = (string)this.TryFindResource("IntelligentW");
                        }
                        catch
                        {
                            textBlock.Text = "Intelligent Work";
                        }
                    }
                    break;
                case 3:
                    {
                        // Office mode ignores every component flag. Each toggle that is on, or
                        // missing, adds a fixed line, and only the performance line is looked up
                        // as a resource.
                        ReadRegistryValue = "";
                        ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine", "Performance", out hasKey);

                        if (ReadRegistryValue == "1" || !hasKey)//performance
                        {
                            string str_checkIMSport_bal = "";
                            try
                            {
                                str_checkIMSport_bal = (string)this.TryFindResource("Str_Scenario_Balanced");
                                ListItem.Add(str_checkIMSport_bal);
                            }
                            catch
                            {
                                ListItem.Add("Balanced Performanc");
                            }
                        }
                        ReadRegistryValue = "";
                        ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine", "Lighting", out hasKey);
                        if (ReadRegistryValue == "1" || !hasKey)//Lighting
                        {
                            // A literal line added without checking AI_Light or AI_SPKen, so it
                            // appears even when no lighting component is present.
                            ListItem.Add("Lighting: Single Color");
                        }
                        ReadRegistryValue = "";
                        ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine", "Visual", out hasKey);
                        if (ReadRegistryValue == "1" || !hasKey)//Visual
                        {
                            // Added without checking AI_Visual.
                            ListItem.Add("True Color: Anti-blue");
                        }
                        ReadRegistryValue = "";
                        ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine", "Audio", out hasKey);
                        if (ReadRegistryValue == "1" || !hasKey)//Audio
                        {
                            // Added without checking AI_Audio.
                            ListItem.Add("Audio: Music Profile");
                        }
                        // A literal title with no resource lookup, unlike the other modes.
                        textBlock.Text = "Intelligent Office";
                    }
                    break;
                case 4:
                    {
                        ReadRegistryValue = "";
                        ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine", "Performance", out hasKey);

                        if (ReadRegistryValue == "1" || !hasKey)//performance
                        {
                            // Meeting mode shows the ECO line instead of a board-dependent
                            // performance line.
                            if (AI_Scenario)
                            {
                                string str_checkIMSport_eco = "";
                                try
                                {
                                    str_checkIMSport_eco = (string)this.TryFindResource("StringECO");
                                    ListItem.Add(str_checkIMSport_eco);
                                }
                                catch
                                {
                                    ListItem.Add("ECO-Silent");
                                }
                            }
                        }
                        // Added whenever the sound component is present, with no AI Engine toggle.
                        // It sits second, after performance and before lighting, which makes five
                        // the most lines any case can add.
                        if (AI_Noise)
                        {
                            ListItem.Add("AI Noise Cancellation Pro: On");
                        }
                        ReadRegistryValue = "";
                        ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine", "Lighting", out hasKey);
                        if (ReadRegistryValue == "1" || !hasKey)//Lighting
                        {
                            // Same flag logic as the other modes; here every ID group gives the
                            // steady line.
                            if (AI_Light)
                            {
                                string GenLEDSimulationData = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Mystic Light\\LED", "SSimulationData", out hasKey);
                                if (GenLEDSimulationData.Contains("VID_1462&PID_1565"))
                                {
                                    string str_checklighting_dc = "";
                                    try
                                    {
                                        str_checklighting_dc = (string)this.TryFindResource("LightingS");
                                        ListItem.Add(str_checklighting_dc);
                                    }
                                    catch
                                    {
                                        ListItem.Add("Lighting Steady");
                                    }
                                }
                                else if (GenLEDSimulationData.Contains("VID_1462&PID_1601")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1602")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1604")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1606")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1608"))
                                {
                                    string str_checklighting_cc = "";
                                    try
                                    {
                                        str_checklighting_cc = (string)this.TryFindResource("LightingS");
                                        ListItem.Add(str_checklighting_cc);
                                    }
                                    catch
                                    {
                                        ListItem.Add("Lighting Steady");
                                    }
                                }
                                else if (GenLEDSimulationData.Contains("VID_1462&PID_1603")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1605")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1607")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1801"))
                                {
                                    string str_checklighting_dc = "";
                                    try
                                    {
                                        str_checklighting_dc = (string)this.TryFindResource("LightingS");
                                        ListItem.Add(str_checklighting_dc);
                                    }
                                    catch
                                    {
                                        ListItem.Add("Lighting Steady");
                                    }
                                }
                            }
                            else
                            {
                                // The second lighting source reports on here, not steady.
                                if (AI_SPKen)
                                {
                                    string str_checklighting = "";
                                    try
                                    {
                                        str_checklighting = (string)this.TryFindResource("LightingOn");
                                        ListItem.Add(str_checklighting);
                                    }
                                    catch
                                    {
                                        ListItem.Add("Lighting: On");
                                    }
                                }
                            }
                        }

                        ReadRegistryValue = "";
                        ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine", "Visual", out hasKey);
                        if (ReadRegistryValue == "1" || !hasKey)//Visual
                        {
                            // In this mode the Visual line does not depend on the display mode
                            // text.
                            if (AI_Visual)
                            {
                                string str_checkvisual = "";
                                try
                                {
                                    str_checkvisual = (string)this.TryFindResource("TrueColorgO");
                                    ListItem.Add(str_checkvisual);
                                }
                                catch
                                {
                                    ListItem.Add("True Color: Office");
                                }
                            }
                        }
                        ReadRegistryValue = "";
                        ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine", "Audio", out hasKey);
                        if (ReadRegistryValue == "1" || !hasKey)//Audio
                        {

                            // The communication audio line still requires the strict
                            // ObnenexSupport check.
                            if (AI_Audio)
                            {
                                string str_checkaudio = "";
                                try
                                {
                                    str_checkaudio = (string)this.TryFindResource("AudioC");
                                    ListItem.Add(str_checkaudio);
                                }
                                catch
                                {
                                    ListItem.Add("Audio: Communication");
                                }
                            }
                        }
                        try
                        {
                            // Title for this mode, looked up as a resource with an English
                            // fallback.
                            textBlock.Text = (string)this.TryFindResource("IntelligentMeeting");
                        }
                        catch
                        {
                            textBlock.Text = "Intelligent Meeting";
                        }
                    }
                    break;
                case 5:
                    {
                        ReadRegistryValue = "";
                        ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine", "Performance", out hasKey);

                        if (ReadRegistryValue == "1" || !hasKey)//performance
                        {
                            if (AI_Scenario)
                            {
                                // The current AC line status is read when runMode runs; both
                                // branches add the ECO line.
                                if (SystemInformation.PowerStatus.PowerLineStatus == System.Windows.Forms.PowerLineStatus.Online)
                                {
                                    string str_checkIMSsilent_nb = "";
                                    try
                                    {
                                        str_checkIMSsilent_nb = (string)this.TryFindResource("StringECO");
                                        ListItem.Add(str_checkIMSsilent_nb);
                                    }
                                    catch
                                    {
                                        ListItem.Add("ECO-Silent");
                                    }
                                }
                                else
                                {
                                    string str_checkIMSsilent_batt = "";
                                    try
                                    {
                                        str_checkIMSsilent_batt = (string)this.TryFindResource("StringECO");
                                        ListItem.Add(str_checkIMSsilent_batt);
                                    }
                                    catch
                                    {
                                        ListItem.Add("ECO-Silent");
                                    }
                                }
                            }
                        }
                        ReadRegistryValue = "";
                        ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine", "Lighting", out hasKey);
                        if (ReadRegistryValue == "1" || !hasKey)//Lighting
                        {
                            // In this mode every lighting path, including the second source,
                            // reports off.
                            if (AI_Light)
                            {
                                string GenLEDSimulationData = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Mystic Light\\LED", "SSimulationData", out hasKey);
                                if (GenLEDSimulationData.Contains("VID_1462&PID_1565"))
                                {
                                    string str_checklighting_dc = "";
                                    try
                                    {
                                        str_checklighting_dc = (string)this.TryFindResource("LightingOff");
                                        ListItem.Add(str_checklighting_dc);
                                    }
                                    catch
                                    {
                                        ListItem.Add("Lighting: Off");
                                    }
                                }
                                else if (GenLEDSimulationData.Contains("VID_1462&PID_1601")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1602")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1604")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1606")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1608"))
                                {
                                    string str_checklighting_cc = "";
                                    try
                                    {
                                        str_checklighting_cc = (string)this.TryFindResource("LightingOff");
                                        ListItem.Add(str_checklighting_cc);
                                    }
                                    catch
                                    {
                                        ListItem.Add("Lighting: Off");
                                    }
                                }
                                else if (GenLEDSimulationData.Contains("VID_1462&PID_1603")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1605")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1607")
                                    || GenLEDSimulationData.Contains("VID_0DB0&PID_1801"))
                                {
                                    string str_checklighting_dc = "";
                                    try
                                    {
                                        str_checklighting_dc = (string)this.TryFindResource("LightingOff");
                                        ListItem.Add(str_checklighting_dc);
                                    }
                                    catch
                                    {
                                        ListItem.Add("Lighting: Off");
                                    }
                                }
                            }
                            else
                            {
                                // The second lighting source also reports off here, unlike the on
                                // line it gives in cases 1, 2 and 4.
                                if (AI_SPKen)
                                {
                                    string str_checklighting = "";
                                    try
                                    {
                                        str_checklighting = (string)this.TryFindResource("LightingOff");
                                        ListItem.Add(str_checklighting);
                                    }
                                    catch
                                    {
                                        ListItem.Add("Lighting: Off");
                                    }
                                }
                            }
                        }

                        ReadRegistryValue = "";
                        ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine", "Visual", out hasKey);
                        if (ReadRegistryValue == "1" || !hasKey)//Visual
                        {
                            // The movie Visual line depends only on AI_Visual, not on the display
                            // mode text.
                            if (AI_Visual)
                            {
                                string str_checkvisual = "";
                                try
                                {
                                    str_checkvisual = (string)this.TryFindResource("TrueColorgM");
                                    ListItem.Add(str_checkvisual);
                                }
                                catch
                                {
                                    ListItem.Add("True Color: Movie");
                                }
                            }
                        }
                        ReadRegistryValue = "";
                        ReadRegistryValue = ReadRegistry(RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine", "Audio", out hasKey);
                        if (ReadRegistryValue == "1" || !hasKey)//Audio
                        {
                            // The movie audio line uses the same strict audio flag as the other
                            // modes.
                            if (AI_Audio)
                            {
                                string str_checkaudio = "";
                                try
                                {
                                    str_checkaudio = (string)this.TryFindResource("AudioMove");
                                    ListItem.Add(str_checkaudio);
                                }
                                catch
                                {
                                    ListItem.Add("Audio: Movie Profile");
                                }
                            }
                        }
                        try
                        {
                            // Title for this mode, looked up as a resource with an English
                            // fallback.
                            textBlock.Text = (string)this.TryFindResource("IntelligentEntertainment");
                        }
                        catch
                        {
                            textBlock.Text = "Intelligent Entertainment";
                        }
                    }
                    break;
            }
            // Runs for every index; an index outside 1 to 5 reaches it with an empty list.
            showStoryboardCount(ListItem);
        }

        /// <summary>
        /// Fills the text blocks from the list and starts the storyboard for that many lines. The
        /// loop index runs from 0 to Count inclusive. Index 0 matches no case, and index i writes
        /// item i-1 into textBlock i. For example, three items fill textBlock1 to textBlock3 and
        /// leave textBlock4 to textBlock6 as they were.
        /// </summary>
        void showStoryboardCount(List<string> ListItem)
        {
            for (int i = 0; i <= ListItem.Count(); i++)
            {
                switch (i)
                {
                    case 1:
                        // The index is offset by one because case labels start at 1 while the list
                        // starts at 0.
                        textBlock1.Text = ListItem[i - 1];
                        break;
                    case 2:
                        textBlock2.Text = ListItem[i - 1];
                        break;
                    case 3:
                        textBlock3.Text = ListItem[i - 1];
                        break;
                    case 4:
                        textBlock4.Text = ListItem[i - 1];
                        break;
                    case 5:
                        textBlock5.Text = ListItem[i - 1];
                        break;
                    case 6:
                        textBlock6.Text = ListItem[i - 1];
                        break;
                }
            }
            // The storyboard is chosen only by line count, 0 through 6, from XAML resource keys.
            // For example, 3 lines play uxCreationSP and 4 lines play uxGamingSP, whichever mode
            // produced them.
            switch (ListItem.Count())
            {
                case 0:
                    // Even an empty list gets a storyboard, so the window still closes on its own
                    // after it completes.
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

            // The handler is attached before Begin so that completion closes the window. It is
            // added again on every call to this method.
            uxMeetingSP.Completed += UxMeetingSP_Completed;
            // Plays while the worker keeps looping the frames. Whichever finishes first, this
            // storyboard or a click, ends both.
            uxMeetingSP.Begin();
        }
        /// <summary>
        /// Plays the four-line storyboard without setting any text blocks. On completion it closes
        /// the window the same way as the normal path.
        /// </summary>
        public void testOSD()
        {
            uxMeetingSP = this.FindResource("uxGamingSP") as Storyboard;
            uxMeetingSP.Completed += UxMeetingSP_Completed;
            uxMeetingSP.Begin();
        }
        /// <summary>
        /// Ends both the frame loop and the window. CancelAsync comes first, so RunWorkerCompleted,
        /// if it fires afterwards, sees the pending cancel and does not restart the worker.
        /// </summary>
        private void UxMeetingSP_Completed(object sender, EventArgs e)
        {
            AI_bw.CancelAsync();
            Close();
        }
        /// <summary>
        /// Sizes the window as a square scaled to screen height and places it near the
        /// bottom-right. AI_DPI is the ratio of the physical width from the Forms screen bounds to
        /// WPF's device-independent width; for example, a 3840-wide screen reported as 1920 gives
        /// 2.
        /// </summary>
        private void SizeChange()
        {
            double AI_ScreenWidth;
            double AI_ScreenHeight;
            AI_ScreenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            AI_ScreenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            double AI_ScreenWidth1 = SystemParameters.PrimaryScreenWidth;
            double AI_ScreenHeight1 = SystemParameters.PrimaryScreenHeight;
            // Dividing by AI_DPI turns lengths measured in physical pixels into the
            // device-independent units that Width, Left and Top expect.
            double AI_DPI = AI_ScreenWidth / AI_ScreenWidth1;
            // Side length: 450 scaled by height over 1080, converted to device-independent units
            // and reduced to 80%. With a height of 2160 and AI_DPI of 2, that gives 450 × 2 / 2 ×
            // 0.8 = 360. The width uses the same formula, so the window is square.
            double chHint = (450) * (AI_ScreenHeight / 1080) / AI_DPI * 0.8;
            double chWint = (450) * (AI_ScreenHeight / 1080) / AI_DPI * 0.8;
            this.Width = chWint;
            this.Height = chHint;
            // The registry value is read as raw bytes. If it is missing or not binary, the index
            // below fails, and the catch uses a fixed 40-unit offset instead.
            var bytes_BTNPlayLoc = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\StuckRects3", "Settings", "0") as byte[];
            try
            {
                // Reading byte 20 is the step that can throw, on a null or too-short array. In
                // that case the catch sets both placement lines.
                var tb = bytes_BTNPlayLoc[20];
                // Left edge: screen width minus the window width minus a margin of 40 scaled by
                // physical width over 1920. With the example above: 1920 − 360 − 2 × 40 = 1480.
                this.Left = AI_ScreenWidth1 - chWint - (AI_ScreenWidth / 1920) * 40;

                // Top edge subtracts the window height, the byte at index 20 divided by AI_DPI,
                // and a margin of 40 scaled by height over 1080. With the example and a byte of
                // 96: 1080 − 360 − 48 − 80 = 592.
                this.Top = AI_ScreenHeight1 - chHint - (tb) / AI_DPI - (AI_ScreenHeight / 1080) * 40;
            }
            catch
            {
                this.Left = AI_ScreenWidth1 - chWint - (AI_ScreenWidth / 1920) * 40;
                // Same layout, with a fixed 40 in place of the byte term. With the example: 1080 −
                // 360 − 40 − 80 = 600. Left is identical to the try branch.
                this.Top = AI_ScreenHeight1 - chHint - 40 - (AI_ScreenHeight / 1080) * 40;
            }


        }
        /// <summary>
        /// Runs on the UI thread after each pass through the frames, whether it ended normally or
        /// by cancellation.
        /// </summary>
        private void AI_bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Shows the last frame, index 178, so the image rests on the final frame between
            // passes or after a stop.
            uxOSD_imag.Source = AI_bmList[178];
            // A pending cancel means a close path is running, so no new pass is started. Otherwise
            // the restart makes the animation loop.
            if (!AI_bw.CancellationPending)
            {
                AI_bw.RunWorkerAsync();
            }
        }

        private void AI_bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ProgressPercentage carries a frame index from 0 to 178 rather than a percentage.
            this.uxOSD_imag.Source = AI_bmList[e.ProgressPercentage];
        }

        /// <summary>
        /// Runs on a pool thread and only times the frames. It reports each index from 0 to 178
        /// after a wait of about 33 ms, roughly 30 frames a second, so a full pass lasts about 5.9
        /// seconds.
        /// </summary>
        private void AI_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // The upper bound of 178 matches the last index of AI_bmList. A larger bound would
            // make ProgressChanged index past the end of the list.
            for (int i = 0; i <= 178; i++)
            {
                // Cancellation is checked before each frame, so a stop takes effect within about
                // one frame interval.
                if (AI_bw.CancellationPending)
                {
                    // Marks the run as cancelled. RunWorkerCompleted still runs and checks
                    // CancellationPending to decide against restarting.
                    e.Cancel = true;
                    return;
                }
                else
                {
                    // The condition never becomes true, so this always waits the full 33 ms
                    // timeout; it serves as the frame delay.
                    SpinWait.SpinUntil(() => { return false; }, 33);
                    // The UI-thread handler receives this index and shows the frame at that
                    // position.
                    AI_bw.ReportProgress(i);
                }
            }
        }
        /// <summary>
        /// Lets a click dismiss the overlay early. The worker is cancelled first so its loop stops
        /// before the window closes. A pending cancel also keeps RunWorkerCompleted from starting
        /// a new cycle.
        /// </summary>
        private void UxOSD_imag_MouseDown(object sender, MouseButtonEventArgs e)
        {
            AI_bw.CancelAsync();
            this.Close();
        }
    }
}
