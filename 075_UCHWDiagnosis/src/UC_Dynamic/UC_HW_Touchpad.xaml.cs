/*
 * Runs a three-step touchpad check in a WPF user control: a right click, then a left click, then
 * six strokes drawn on the pad, and writes a plain-text log of the run. Clicks arrive through a
 * MouseHook and count only when the native library reports finger contact at that moment. Strokes
 * are judged by a 50 ms DispatcherTimer that polls contact, start point and current position from
 * the same library while AT_main runs on a worker task. The shared counter count_nextStep selects
 * the phase (0 right click, 1 left click, 2 drawing), and drawStep selects the stroke being
 * judged. A run starts when the host popup becomes visible and ends through the not-working, back
 * or close buttons, which hide the UI, reset state, write the log file and report the outcome to
 * DataCenter.
 */
using System;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace UC_Dynamic
{
    public partial class UC_HW_Touchpad : UserControl
    {
         /// <summary>
         /// Entry call into the native touchpad library. Touchpad_program runs it on a thread-pool
         /// task, and any exception it raises there is caught and appended to the log text, so it
         /// does not reach the UI.
         /// </summary>
         [DllImport("PELRAVEL_Touchpad.dll", CallingConvention = CallingConvention.Cdecl)]
         private static extern int AT_main();

         /// <summary>
         /// Called from the hidden-page branch of UserControl_IsVisibleChanged and from
         /// Touchpad_Exit. Both call sites wrap it in a catch that discards any exception.
         /// </summary>
         [DllImport("PELRAVEL_Touchpad.dll", CallingConvention = CallingConvention.Cdecl)]
         private static extern int AT_exitProgram();

         /// <summary>
         /// Each of these five imports returns a BSTR through an out parameter, which the
         /// marshaller turns into a managed string before freeing the native copy. Callers compare
         /// the text with "1", "0" and "-1" or parse it with int.Parse, so it has to be a plain
         /// decimal integer.
         /// </summary>
         [DllImport("PELRAVEL_Touchpad.dll", CallingConvention = CallingConvention.Cdecl)]
         private static extern void fingerContact([MarshalAs(UnmanagedType.BStr)] out string str);
         /// <summary>
         /// Start coordinates of the current stroke. The tick code treats "-1" on either axis as no
         /// start point recorded and then leaves pStart unchanged.
         /// </summary>
         [DllImport("PELRAVEL_Touchpad.dll", CallingConvention = CallingConvention.Cdecl)]
         private static extern void startPointX([MarshalAs(UnmanagedType.BStr)] out string str);
         [DllImport("PELRAVEL_Touchpad.dll", CallingConvention = CallingConvention.Cdecl)]
         private static extern void startPointY([MarshalAs(UnmanagedType.BStr)] out string str);
         /// <summary>
         /// Current finger coordinates, parsed into p on every tick that reports contact.
         /// </summary>
         [DllImport("PELRAVEL_Touchpad.dll", CallingConvention = CallingConvention.Cdecl)]
         private static extern void positionX([MarshalAs(UnmanagedType.BStr)] out string str);
         [DllImport("PELRAVEL_Touchpad.dll", CallingConvention = CallingConvention.Cdecl)]
         private static extern void positionY([MarshalAs(UnmanagedType.BStr)] out string str);
        /// <summary>
        /// A new hook object is created each time the page becomes visible. Its button-down events
        /// drive the two click steps, and MouseHook_Quit stops the latest one.
        /// </summary>
        private MouseHook mh;
        /// <summary>
        /// Stroke expected in the drawing phase. L_1 to L_6 are the six strokes in the order the
        /// timer advances through them. result marks that the sixth stroke passed; no case in the
        /// tick handler matches it, so later ticks judge nothing.
        /// </summary>
        public enum Enum_DrawStep
        { 
            L_1 = 1,
            L_2 = 2,
            L_3 = 3,
            L_4 = 4,
            L_5 = 5,
            L_6 = 6,
            result = 7
        }
        /// <summary>
        /// Corners of the band that a straight stroke (L_1 to L_4) must stay inside, filled in by
        /// operation. The tick checks compare samples against endA and endB.
        /// </summary>
        struct pathRange
        {
            public Point startA;
            public Point startB;
            public Point endA;
            public Point endB;
        }
        private pathRange range;
        /// <summary>
        /// Per-stroke progress flags. checkflag_start is set once the first in-band sample shows a
        /// valid start point. checkflag_middle is set once a sample passes through the middle 20–80
        /// % window of the stroke. Both must be true at lift for a stroke to pass, and both are
        /// cleared at the end of any tick that leaves errorOperation set.
        /// </summary>
        bool checkflag_start = false;
        bool checkflag_middle = false;

        /// <summary>
        /// Last contact state from fingerContact: "1" while a finger touches the pad, "0" once it
        /// is lifted. The click handler and the timer both read and overwrite it.
        /// </summary>
        public string contactBreak = "0";
        /// <summary>
        /// Raw text from startPointX and startPointY; "-1" means no start point.
        /// </summary>
        public string str_startX = "-1";
        public string str_startY = "-1";
        public string str_pointX = "";
        public string str_pointY = "";
        public Enum_DrawStep drawStep = Enum_DrawStep.L_1;
        /// <summary>
        /// Vertices of two corner triangles used by L_5 and L_6, set by operation. A diagonal
        /// stroke fails if any sample falls inside either triangle, so the allowed area is the
        /// corridor between them.
        /// </summary>
        public Point pright0 = new Point(-1, -1);
        public Point pright1 = new Point(-1, -1);
        public Point pright2 = new Point(-1, -1);
        public Point pleft0 = new Point(-1, -1);
        public Point pleft1 = new Point(-1, -1);
        public Point pleft2 = new Point(-1, -1);
        /// <summary>
        /// Latest finger position read while in contact. On lift it is copied to pLast for the
        /// end-of-stroke test.
        /// </summary>
        public Point p = new Point(-1, -1);
        /// <summary>
        /// Current sample for the triangle tests. After a stroke is judged at lift, the tick sets
        /// it to a fixed corner for the step just handled.
        /// </summary>
        public Point temPoint = new Point(-1, -1);
        /// <summary>
        /// operation overwrites this with a fixed corner for the current step before every check.
        /// The end tests therefore compare that fixed value, not the previous sample, against the
        /// band limits.
        /// </summary>
        public Point prePoint = new Point(-1, -1);
        /// <summary>
        /// Start of the stroke in progress; (-1,-1) means none. A lift is judged only when pStart
        /// holds a real value, and judging resets it to -1, so each stroke is evaluated once.
        /// </summary>
        public Point pStart = new Point(-1, -1);
        public Point pLast = new Point(0, 0);
        /// <summary>
        /// While true, all contact-time checks are skipped. Every no-contact tick sets it to false,
        /// and any rule violation sets it to true for the rest of that stroke. It starts true and
        /// HideResult sets it back to true, so a finger already on the pad when drawing begins is
        /// ignored until it is lifted.
        /// </summary>
        bool errorOperation = true;
        public int resultFlag = 1;
        public int tempFlag = 1;
        /// <summary>
        /// file_context collects timestamped lines from the start of the run, and file_header is
        /// built in CreateLog. CleanLogVar empties both along with the name and result fields.
        /// </summary>
        private string file_header = "";
        private string file_context = "";
        private string file_name = "";
        private string file_result = "";
        /// <summary>
        /// Outcomes that CreateLog combines into file_result. clickComplete comes from the two
        /// click flags. drawComplete is set to "Pass", "Failed" or "Cancelled" by the final stroke
        /// check, the not-working button or the close button.
        /// </summary>
        private string clickComplete = "";
        private string drawComplete = "";
        private string log_name = "";
        /// <summary>
        /// Phase counter. 0 waits for a right click, 1 for a left click, and 2 runs the drawing
        /// check. bt_notWork can raise it to 3 (failure shown) and caps it at 4. HideResult resets
        /// it to 0.
        /// </summary>
        private int count_nextStep = 0;
        /// <summary>
        /// Display language id from DataCenter, used to choose the string dictionary. It is
        /// replaced by 1033 when loading that dictionary fails.
        /// </summary>
        public uint iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
        /// <summary>
        /// Set once the matching click step passes. CreateLog and the final stroke check both need
        /// these two flags true for the clicks to count as passed.
        /// </summary>
        bool right_click = false;
        private bool left_click = false;

        /// <summary>
        /// Hint animations, one per stroke, fetched in AnimatingControl_Loaded. They are null until
        /// Loaded runs, and the click, tick and button handlers call Begin and Stop on them.
        /// </summary>
        Storyboard step_left;
        Storyboard step_top;
        Storyboard step_right;
        Storyboard step_bottom;
        Storyboard step_leftTop;
        Storyboard step_rightTop;

        public ResourceDictionary resLanguageDictionary = new ResourceDictionary();
        public ResourceDictionary resCustomStyleDictionary = new ResourceDictionary();
        public ResourceDictionary resImageDictionary = new ResourceDictionary();

        /// <summary>
        /// Polling timer for the drawing phase. DispatcherTimer ticks run on the UI thread, so the
        /// tick handler can update controls directly.
        /// </summary>
        private DispatcherTimer dispatcherTimer = new DispatcherTimer();
        /// <summary>
        /// Running number put in front of each failure log line for the current stroke. It is reset
        /// to 0 when a stroke passes and in HideResult.
        /// </summary>
        private int countLog = 0;
        /// <summary>
        /// Failure codes reported to DataCenter: "TP_C_R", "TP_C_L", and "TP_" plus the drawStep
        /// name, all set by bt_notWork. They are cleared when the matching step passes, in the
        /// constructor and in Touchpad_Exit.
        /// </summary>
        private string sFeedback_Fail_RightClick = "";
        private string sFeedback_Fail_LeftClick = "";
        private string sFeedback_Fail_Line = "";
        /// <summary>
        /// Handles button-down events from the hook for the two click steps. fingerContact is read
        /// first, so a click counts only while the native library reports contact. The phase check
        /// and the click flag let each step accept a single click.
        /// </summary>
        void mh_MouseDownEvent(object sender, System.Windows.Forms.MouseEventArgs e)
        { 
            fingerContact(out contactBreak);
            switch (e.Button)
            {
                case System.Windows.Forms.MouseButtons.Left:
                    // Left clicks matter only in phase 1. Passing moves the run to phase 2 and
                    // shows the first stroke hint at its start position.
                    if ((count_nextStep == 1) && (contactBreak == "1") && (left_click != true))
                    { 
                        Console.WriteLine("MouseButton.Left");
                        left_click = true;
                        sFeedback_Fail_LeftClick = "";
                        // Timestamps are formatted with a specific en-US culture, so log lines
                        // keep the same date format whatever display language is chosen.
                        file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Step2 testing result is pass.\n";
                        // Raising the counter to 2 is what lets dispatcherTimer_Tick begin judging
                        // strokes.
                        count_nextStep++;
                        img_Hand.SetValue(Canvas.LeftProperty, 1102.0);
                        img_Hand.SetValue(Canvas.TopProperty, 585.0);
                        step_left.Begin();
                        img_Hand.Visibility = Visibility.Visible;
                        // The finished steps get the normal style and the active step gets the
                        // current style; here step 3 becomes active.
                        tb_Progress_step1.Style = (Style)FindResource("tb_Normal_Step_Tittle");
                        tb_Progress_step2.Style = (Style)FindResource("tb_Normal_Step_Tittle");
                        tb_Progress_step3.Style = (Style)FindResource("tb_Current_Step_Tittle");
                        tb_Progress_drawLine_phase.Visibility = Visibility.Visible;
                        tb_Progress_drawLine_phase.Focusable = true;
                        cv_leftClick.Visibility = Visibility.Hidden;
                        cv_drawLine1.Visibility = Visibility.Visible;
                        tb_description.Text = (string)FindResource("Str_lb_tips3");
                    }
                    break;
                case System.Windows.Forms.MouseButtons.Right:
                    // Right clicks matter only in phase 0. A left click in phase 0 falls through
                    // the left case without effect, and right_click blocks a second right click.
                    if ((count_nextStep == 0) && (contactBreak == "1") && (right_click != true))
                    {
                        Console.WriteLine("MouseButton.Right");
                        right_click = true;
                        sFeedback_Fail_RightClick = "";
                        file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Step1 testing result is pass.\n";
                        count_nextStep++;
                        tb_Progress_step1.Style = (Style)FindResource("tb_Normal_Step_Tittle");
                        tb_Progress_step2.Style = (Style)FindResource("tb_Current_Step_Tittle");
                        tb_Progress_step3.Style = (Style)FindResource("tb_Normal_Step_Tittle");
                        cv_leftClick.Visibility = Visibility.Visible;
                        cv_rightClick.Visibility = Visibility.Hidden;
                        tb_description.Text = (string)FindResource("Str_lb_tips2");
                    }
                    break;
            }
        }
        void mh_MouseClickEvent(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }
        void mh_MouseUpEvent(object sender, System.Windows.Forms.MouseEventArgs e)
        { 
        }
        void mh_MouseMoveEvent(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }
        public void MouseHook_Quit()
        {
            mh.Stop();
        }

        /// <summary>
        /// Loads the geometry for one stroke. L_1 to L_4 each get a band along one edge, one fifth
        /// of the 0–65535 span wide (13107 = 65535 / 5, 52428 = 65535 − 13107), plus a fixed
        /// prePoint. L_5 and L_6 get two corner triangles whose legs end at 16383 and 49151. Any
        /// other value, including result, changes nothing. It is called before every check because
        /// the checks rely on prePoint being reset here.
        /// </summary>
        private void operation(Enum_DrawStep Line)
        {
            switch (Line)
            {
                // Band along the x = 0 edge (x from 0 to 13107, full y range). The stroke starts
                // at small y and ends at large y.
                case Enum_DrawStep.L_1:
                    prePoint = new Point(0, 0);
                    range.startA = new Point(0, 0);
                    range.startB = new Point(13107, 0);
                    range.endA = new Point(0, 65535);
                    range.endB = new Point(13107, 65535);
                    break;
                // Band along the y = 0 edge (y from 0 to 13107). The stroke starts at small x and
                // ends at large x.
                case Enum_DrawStep.L_2:
                    prePoint = new Point(0, 0);
                    range.startA = new Point(0, 0);
                    range.startB = new Point(0, 13107);
                    range.endA = new Point(65535, 0);
                    range.endB = new Point(65535, 13107);
                    break;
                // Band along the x = 65535 edge (x from 52428 to 65535). The stroke starts at
                // small y and ends at large y.
                case Enum_DrawStep.L_3:
                    prePoint = new Point(65535, 0);
                    range.startA = new Point(52428, 0);
                    range.startB = new Point(65535, 0);
                    range.endA = new Point(52428, 65535);
                    range.endB = new Point(65535, 65535);
                    break;
                // Band along the y = 65535 edge (y from 52428 to 65535). The stroke starts at
                // small x and ends at large x.
                case Enum_DrawStep.L_4:
                    prePoint = new Point(0, 65535);
                    range.startA = new Point(0, 52428);
                    range.startB = new Point(0, 65535);
                    range.endA = new Point(65535, 52428);
                    range.endB = new Point(65535, 65535);
                    break;
                // The pright triangle covers the (65535,0) corner and the pleft triangle covers
                // the (0,65535) corner. This leaves a diagonal corridor from (0,0) to
                // (65535,65535).
                case Enum_DrawStep.L_5:
                    prePoint = new Point(0, 0);
                    pright0 = new Point(16383, 0);
                    pright1 = new Point(65535, 0);
                    pright2 = new Point(65535, 49151);
                    pleft0 = new Point(0, 16383);
                    pleft1 = new Point(0, 65535);
                    pleft2 = new Point(49151, 65535);
                    break;
                // The pright triangle covers the (65535,65535) corner and the pleft triangle
                // covers the (0,0) corner. This leaves a corridor from (65535,0) to (0,65535).
                case Enum_DrawStep.L_6:
                    prePoint = new Point(65535, 0);
                    pright0 = new Point(16383, 65535);
                    pright1 = new Point(65535, 65535);
                    pright2 = new Point(65535, 16383);
                    pleft0 = new Point(0, 0);
                    pleft1 = new Point(0, 49151);
                    pleft2 = new Point(49151, 0);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Merges an image dictionary chosen by platform series and a string dictionary chosen by
        /// display language. It then hooks Loaded so that the storyboards are looked up once the
        /// control's resources are in place.
        /// </summary>
        public UC_HW_Touchpad()
        {
            InitializeComponent();
            try
            {
                // Each listed series maps to one of two image dictionaries. An unlisted platform
                // leaves Source null, so no image dictionary is merged. If anything in this block
                // throws, the catch falls back to the second image dictionary.
                if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.GAMING_SERIES)
                {
                    this.resImageDictionary.Source = new Uri("pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/GamingImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.PRESTIGE_SERIES)
                {
                    this.resImageDictionary.Source = new Uri("pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.CUBI_SERIES)
                {
                    this.resImageDictionary.Source = new Uri("pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/GamingImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.CREATION_SERIES)
                {
                    this.resImageDictionary.Source = new Uri("pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
                }
            }
            catch (Exception)
            {
                this.resImageDictionary.Source = new Uri("pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
            }

            // Only a dictionary whose Source was set is merged. Entries merged here are what
            // FindResource later finds for image, style and string keys.
            if (resImageDictionary.Source != null)
                this.Resources.MergedDictionaries.Add(resImageDictionary);
            try
            {
                // Setting Source loads the dictionary immediately, so a missing language file
                // throws here. The catch then retries with 1033 and updates iSystemDefaultLangID
                // to match. If that also fails, Source stays unset and no strings are merged.
                this.resCustomStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Langs/{0}.xaml", this.iSystemDefaultLangID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                try
                {
                    this.resCustomStyleDictionary.Source = new Uri("pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Langs/" + "1033" + ".xaml", UriKind.RelativeOrAbsolute);
                    this.iSystemDefaultLangID = 1033;
                }
                catch (Exception)
                {
                }
            }

            if (resCustomStyleDictionary.Source != null)
                this.Resources.MergedDictionaries.Add(resCustomStyleDictionary);

            // Storyboards are looked up on Loaded rather than here. Handlers that call Begin or
            // Stop on them depend on Loaded having run first.
            this.Loaded += AnimatingControl_Loaded;


            sFeedback_Fail_RightClick = "";
            sFeedback_Fail_LeftClick = "";
            sFeedback_Fail_Line = "";

            Log.RecordLogWriter("Init finish.", false);
        }
        /// <summary>
        /// Starts or stops a run based on the host popup's visibility rather than on the event
        /// arguments. On show, it clears the log text, opens a fresh MouseHook, starts the native
        /// library and the timer, and shows the first tip.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataCenter._HD_Diag.pop_Touchpad_Page.Visibility == Visibility.Visible)
            {
                CleanLogVar();
                file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Start testing\n";
                // mh is replaced with a new hook on every show, so a later MouseHook_Quit stops
                // only the latest one.
                mh = new MouseHook();
                mh.Start();
                mh.MouseClickEvent += new MouseHook.MouseClickHandler(mh_MouseClickEvent);
                mh.MouseDownEvent += new MouseHook.MouseDownHandler(mh_MouseDownEvent); mh.MouseUpEvent += new MouseHook.MouseUpHandler(mh_MouseUpEvent); mh.MouseMoveEvent += new MouseHook.MouseMoveHandler(mh_MouseMoveEvent);
                Touchpad_program();
                tb_description.Text = (string)FindResource("Str_lb_tips1");

                Log.RecordLogWriter("Start test.", false);
            }
            else if (
                (DataCenter._HD_Diag.pop_Touchpad_Page.Visibility == Visibility.Hidden) ||
                (DataCenter._HD_Diag.pop_Touchpad_Page.Visibility == Visibility.Collapsed)
                )
            {
                try
                {
                    // Only the native library is stopped here. The hook and the timer keep running
                    // until HideAnimation stops them.
                    AT_exitProgram();

                    Log.RecordLogWriter("Exit program.", false);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Starts the polling timer and the native library, but only when the DLL file is in the
        /// application base directory. Otherwise it only appends a line to the log text and starts
        /// neither.
        /// </summary>
        public void Touchpad_program()
        {
            if (File.Exists(System.AppDomain.CurrentDomain.BaseDirectory + "\\" + "PELRAVEL_Touchpad.dll") == true)
            {
                // Removing the handler before adding it keeps exactly one Tick subscription
                // however often the page is shown. Removing a handler that is not attached does
                // nothing.
                dispatcherTimer.Tick -= new EventHandler(dispatcherTimer_Tick);
                dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                // A 50 ms interval gives about 20 contact and position samples per second.
                dispatcherTimer.Interval = new
                TimeSpan(0, 0, 0, 0, 50);
                dispatcherTimer.Start();

                // AT_main runs on a thread-pool task, so however long it runs it does not hold up
                // the UI thread, where the timer reads its results. The catch writes the error
                // message into file_context, which ends up in the log.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Receiving data from touchpad... \n";
                        AT_main();
                    }
                    catch (Exception e)
                    {
                        file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Fail to read touchpad data. \n Error Message: " + e.Message + "\n\n\n";
                    }
                }
                );
            }
            else
            {
                file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "Cna't receive data from touchpad... \n";
            }
        }

        /// <summary>
        /// Public teardown that acts only while the page is visible. It stops animations and the
        /// hook if needed, resets the UI and phase state, asks the native library to exit and
        /// clears the failure codes. Unlike the back and close buttons, it writes no log and
        /// reports nothing.
        /// </summary>
        public void Touchpad_Exit()
        {
            if (DataCenter._HD_Diag.pop_Touchpad_Page.Visibility == Visibility.Visible)
            {
                // Below phase 3 the timer and hook may still be running. Phase 3 is reached only
                // through bt_notWork, which has already called HideAnimation.
                if (count_nextStep <= 2)
                {
                    HideAnimation();
                }
                // HideResult runs in every case to restore the phase-0 state and the right-click
                // tip.
                HideResult();
                try
                {
                    AT_exitProgram();
                }
                catch (Exception) { }
                CleanDCLogVar();

                sFeedback_Fail_RightClick = "";
                sFeedback_Fail_LeftClick = "";
                sFeedback_Fail_Line = "";
            }
        }
        /// <summary>
        /// Marks the current phase as not working and moves on. The counter is raised first (capped
        /// at 4), so the case that runs is the phase being left: 1 after the right-click step, 2
        /// after the left-click step, 3 after drawing. At 4 no case matches, so further presses do
        /// nothing.
        /// </summary>
        public void bt_notWork_Click(object sender, EventArgs e)
        {
            if (count_nextStep < 4)
                count_nextStep++;
            switch (count_nextStep)
            {
                case 1:
                    // Case 1: the right click failed. It records TP_C_R and shows the left-click
                    // step with the same UI as a passing right click.
                    right_click = false;
                    sFeedback_Fail_RightClick = "TP_C_R";
                    tb_Progress_step1.Style = (Style)FindResource("tb_Normal_Step_Tittle");
                    tb_Progress_step2.Style = (Style)FindResource("tb_Current_Step_Tittle");
                    tb_Progress_step3.Style = (Style)FindResource("tb_Normal_Step_Tittle");
                    cv_leftClick.Visibility = Visibility.Visible;
                    cv_rightClick.Visibility = Visibility.Hidden;
                    tb_description.Text = (string)FindResource("Str_lb_tips2");
                    file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Step1 can't work.\n";
                    break;
                // Case 2: the left click failed. It records TP_C_L and enters drawing with the
                // first hint, the same UI as a passing left click. A counter of 2 now lets the
                // timer judge strokes.
                case 2:
                    left_click = false;
                    sFeedback_Fail_LeftClick = "TP_C_L";
                    img_Hand.SetValue(Canvas.LeftProperty, 1102.0);
                    img_Hand.SetValue(Canvas.TopProperty, 585.0);
                    step_left.Begin();
                    img_Hand.Visibility = Visibility.Visible;
                    tb_Progress_step1.Style = (Style)FindResource("tb_Normal_Step_Tittle");
                    tb_Progress_step2.Style = (Style)FindResource("tb_Normal_Step_Tittle");
                    tb_Progress_step3.Style = (Style)FindResource("tb_Current_Step_Tittle");
                    tb_Progress_drawLine_phase.Visibility = Visibility.Visible;
                    tb_Progress_drawLine_phase.Focusable = true;
                    cv_leftClick.Visibility = Visibility.Hidden;
                    cv_drawLine1.Visibility = Visibility.Visible;
                    tb_description.Text = (string)FindResource("Str_lb_tips3");
                    file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Step2 can't work.\n";
                    break;
                // Case 3: drawing failed at the current stroke. HideAnimation stops the timer and
                // hook first, so no tick can change state after the failure is shown.
                case 3: 
                    HideAnimation();
                    sFeedback_Fail_Line = "TP_" + drawStep.ToString();
                    tb_Progress_step1.Style = (Style)FindResource("tb_Normal_Step_Tittle");
                    tb_Progress_step2.Style = (Style)FindResource("tb_Normal_Step_Tittle");
                    tb_Progress_step3.Style = (Style)FindResource("tb_Current_Step_Tittle");
                    cv_resultFail.Visibility = Visibility.Visible;
                    tb_resultTittle.Visibility = Visibility.Visible;
                    tb_resultTittle.Text = (string)FindResource("Str_lb_testFail");
                    tb_resultTittle.Focusable = true;
                    tb_resultDescription.Visibility = Visibility.Visible;
                    tb_resultDescription.Text = (string)FindResource("Str_lb_tips_Fail");
                    tb_resultDescription.Focusable = true;
                    bt_notWork.Visibility = Visibility.Hidden;
                    bt_BackToMain.Visibility = Visibility.Visible;
                    file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Step3 can't work.\n";
                    file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Finish testing.\n";
                    // drawComplete must be set before CreateLog, which builds the result and the
                    // file name from it. With "Failed" here, CreateLog's result is always Failed.
                    drawComplete = "Failed";
                    CreateLog();

                    string Sfeedback_Fail_all;
                    // Joins the three codes with commas, and an empty code means that step passed.
                    // For example, a failed left click and a failed second stroke give
                    // ",TP_C_L,TP_L_2".
                    Sfeedback_Fail_all = sFeedback_Fail_RightClick + "," + sFeedback_Fail_LeftClick + "," + sFeedback_Fail_Line;
                    try
                    {
                        Log.RecordLogWriter("Feedback result : " + Sfeedback_Fail_all, false);
                    }
                    catch { }
                    break;
            }
        }
        /// <summary>
        /// Judges strokes in phase 2 only. While contact is "1", each tick samples the start and
        /// current positions and checks the running stroke against the current step's area. On "0",
        /// it judges a just-finished stroke once and, on success, advances drawStep and the hint.
        /// Contact text other than "0" or "1" takes neither branch.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {

            if (count_nextStep == 2)
            {
                fingerContact(out contactBreak);
                // Lifting the finger clears errorOperation, so the next stroke starts with its
                // checks enabled.
                if (contactBreak == "0")
                {
                    errorOperation = false;
                    // pStart is set only during contact, so this block runs once per stroke, on
                    // the first tick after the lift.
                    if (pStart.X != -1 && pStart.Y != -1)
                    {
                        pLast.X = p.X;
                        pLast.Y = p.Y;
                        pStart.X = -1;
                        pStart.Y = -1;
                        // Reloads the geometry and resets prePoint to this step's fixed corner
                        // before the end tests read it.
                        operation(drawStep);
                        switch (drawStep)
                        {
                            case Enum_DrawStep.L_1:
                                // A stroke can pass only if both progress flags are set. Otherwise
                                // the flags are cleared and the lift is ignored without a log
                                // line.
                                if (checkflag_start && checkflag_middle)
                                {
                                    // Example: operation has set prePoint to (0,0), so 0 <= 13107
                                    // holds and the outcome depends on pLast.Y >= 65535 × 0.75 =
                                    // 49151.25. A lift at y 50000 passes; a lift at y 40000 logs a
                                    // wrong end position.
                                    if (pLast.Y >= range.endB.Y * 0.75 && prePoint.X <= range.endB.X)
                                    {
                                        Log.RecordLogWriter("[1st line]: Drawing test is success.", false);
                                        countLog = 0;
                                        checkflag_start = false;
                                        checkflag_middle = false;
                                        // Advances to L_2: stops this hint, moves the hand image,
                                        // and starts the next storyboard and instruction text.
                                        drawStep = Enum_DrawStep.L_2;
                                        step_left.Stop();
                                        img_Hand.SetValue(Canvas.TopProperty, 600.0);
                                        step_top.Begin();
                                        tb_Progress_drawLine_phase.Text = (string)FindResource("Str_lb_operation2");
                                        cv_drawLine1.Visibility = Visibility.Hidden;
                                        cv_drawLine2.Visibility = Visibility.Visible;
                                    }
                                    else if (prePoint.X > range.endB.X)
                                    {
                                        Log.RecordLogWriter("[1st line]: " + countLog++ + ". Draw of line is over range.", true);
                                    }
                                    else
                                    {
                                        Log.RecordLogWriter("[1st line]: " + countLog++ + ". The last position is not in the correct area.\n" + "The last position:" + "(" + p.X + "," + p.Y + ")", true);
                                    }
                                }
                                else
                                {
                                    checkflag_start = false;
                                    checkflag_middle = false;
                                }
                                // temPoint, and through the copy after the switch also prePoint,
                                // get this step's fixed corner whatever the outcome.
                                temPoint.X = 0;
                                temPoint.Y = 0;
                                break;
                            case Enum_DrawStep.L_2:
                                if (checkflag_start && checkflag_middle)
                                {
                                    // Same pattern along x. prePoint is (0,0) here, so success
                                    // needs pLast.X >= 49151.25.
                                    if (pLast.X >= range.endB.X * 0.75 && prePoint.Y <= range.endB.Y)
                                    {
                                        Log.RecordLogWriter("[2nd line]: Drawing test is success.", false);
                                        countLog = 0; checkflag_start = false;
                                        checkflag_middle = false;
                                        drawStep = Enum_DrawStep.L_3;
                                        step_top.Stop();
                                        img_Hand.SetValue(Canvas.LeftProperty, 1702.0);
                                        img_Hand.SetValue(Canvas.TopProperty, 585.0);
                                        step_right.Begin();
                                        tb_Progress_drawLine_phase.Text = (string)FindResource("Str_lb_operation3");
                                        cv_drawLine2.Visibility = Visibility.Hidden;
                                        cv_drawLine3.Visibility = Visibility.Visible;
                                    }
                                    else if (prePoint.Y > range.endB.Y)
                                    {
                                        Log.RecordLogWriter("[2nd line]: " + countLog++ + ". Draw of line is over range.", true);
                                    }
                                    else
                                    {
                                        Log.RecordLogWriter("[2nd line]: " + countLog++ + ". The last position is not in the correct area.\n" + "The last position:" + "(" + p.X + "," + p.Y + ")", true);
                                    }
                                }
                                else
                                {
                                    checkflag_start = false;
                                    checkflag_middle = false;
                                }
                                temPoint.X = 0;
                                temPoint.Y = 0;
                                break;
                            case Enum_DrawStep.L_3:
                                if (checkflag_start && checkflag_middle)
                                {
                                    // prePoint is (65535,0) from operation and 65535 >= 52428
                                    // holds, so success needs pLast.Y >= 49151.25.
                                    if (pLast.Y >= range.endB.Y * 0.75 && prePoint.X >= range.endA.X)
                                    {
                                        Log.RecordLogWriter("[3rd line]: Drawing test is success.", false);
                                        countLog = 0; checkflag_start = false;
                                        checkflag_middle = false;
                                        drawStep = Enum_DrawStep.L_4;
                                        step_right.Stop();
                                        img_Hand.SetValue(Canvas.LeftProperty, 1102.0);
                                        img_Hand.SetValue(Canvas.TopProperty, 885.0);
                                        step_bottom.Begin();
                                        tb_Progress_drawLine_phase.Text = (string)FindResource("Str_lb_operation4");
                                        cv_drawLine3.Visibility = Visibility.Hidden;
                                        cv_drawLine4.Visibility = Visibility.Visible;
                                    }
                                    else if (prePoint.X < range.endA.X)
                                    {
                                        Log.RecordLogWriter("[3rd line]: " + countLog++ + ". Draw of line is over range.", true);
                                    }
                                    else
                                    {
                                        Log.RecordLogWriter("[3rd line]: " + countLog++ + ". The last position is not in the correct area.\n" + "The last position:" + "(" + p.X + "," + p.Y + ")", true);
                                    }
                                }
                                else
                                {
                                    checkflag_start = false;
                                    checkflag_middle = false;
                                }
                                temPoint.X = 65535;
                                temPoint.Y = 0;
                                break;
                            case Enum_DrawStep.L_4:
                                if (checkflag_start && checkflag_middle)
                                {
                                    // prePoint is (0,65535) from operation and 65535 >= 52428
                                    // holds, so success needs pLast.X >= 49151.25.
                                    if (pLast.X >= range.endB.X * 0.75 && prePoint.Y >= range.endA.Y)
                                    {
                                        Log.RecordLogWriter("[4th line]: Drawing test is success.", false);
                                        countLog = 0; checkflag_start = false;
                                        checkflag_middle = false;
                                        drawStep = Enum_DrawStep.L_5;
                                        step_bottom.Stop();

                                        img_Hand.SetValue(Canvas.LeftProperty, 1102.0);
                                        img_Hand.SetValue(Canvas.TopProperty, 585.0);
                                        step_leftTop.Begin();
                                        tb_Progress_drawLine_phase.Text = (string)FindResource("Str_lb_operation5");
                                        cv_drawLine4.Visibility = Visibility.Hidden;
                                        cv_drawLine5.Visibility = Visibility.Visible;
                                    }
                                    else if (prePoint.Y < range.endA.Y)
                                    {
                                        Log.RecordLogWriter("[4th line]: " + countLog++ + ". Draw of line is over range.", true);
                                    }
                                    else
                                    {
                                        Log.RecordLogWriter("[4st line]: " + countLog++ + ". The last position is not in the correct area.\n" + "The last position:" + "(" + p.X + "," + p.Y + ")", true);
                                    }
                                }
                                else
                                {
                                    checkflag_start = false;
                                    checkflag_middle = false;
                                }
                                temPoint.X = 0;
                                temPoint.Y = 65535;
                                break;
                            case Enum_DrawStep.L_5:
                                if (checkflag_start && checkflag_middle)
                                {
                                    // temPoint still holds the last contact sample here, the same
                                    // as pLast. The stroke must therefore end at x >= 49151 and
                                    // outside both corner triangles.
                                    if (pLast.X >= pleft2.X && !PointInTriangle(temPoint, pright0, pright1, pright2) && !PointInTriangle(temPoint, pleft0, pleft1, pleft2))
                                    {
                                        Log.RecordLogWriter("[5th line]: Drawing test is success.", false);
                                        countLog = 0; checkflag_start = false;
                                        checkflag_middle = false;
                                        drawStep = Enum_DrawStep.L_6;
                                        step_leftTop.Stop();
                                        img_Hand.SetValue(Canvas.LeftProperty, 1702.0);
                                        img_Hand.SetValue(Canvas.TopProperty, 585.0);
                                        step_rightTop.Begin();
                                        tb_Progress_drawLine_phase.Text = (string)FindResource("Str_lb_operation6");
                                        cv_drawLine5.Visibility = Visibility.Hidden;
                                        cv_drawLine6.Visibility = Visibility.Visible;
                                    }
                                    else if (PointInTriangle(temPoint, pright0, pright1, pright2) || PointInTriangle(temPoint, pleft0, pleft1, pleft2))
                                    {
                                        Log.RecordLogWriter("[5th line]: " + countLog++ + ". Draw of line is over range.", true);
                                        // Setting errorOperation makes the block at the end of the
                                        // tick clear both flags; the next lift resets it.
                                        errorOperation = true;
                                    }
                                    else
                                    {
                                        Log.RecordLogWriter("[5th line]: " + countLog++ + ". The last position is not in the correct area.\n" + "The last position:" + "(" + p.X + "," + p.Y + ")", true);
                                    }
                                }
                                else
                                {
                                    checkflag_start = false;
                                    checkflag_middle = false;
                                }
                                temPoint.X = 0;
                                temPoint.Y = 0;
                                break;
                            case Enum_DrawStep.L_6:
                                if (checkflag_start && checkflag_middle)
                                {
                                    // Mirror of L_5: the last sample must reach x <= 16383 and lie
                                    // outside both triangles.
                                    if (pLast.X <= pright0.X && !PointInTriangle(temPoint, pright0, pright1, pright2) && !PointInTriangle(temPoint, pleft0, pleft1, pleft2))
                                    {
                                        Log.RecordLogWriter("[6th line]: Drawing test is success.", false);
                                        countLog = 0;
                                        sFeedback_Fail_Line = "";
                                        // drawStep becomes result, which no case in the tick
                                        // handler matches, so later ticks in phase 2 judge
                                        // nothing.
                                        drawStep = Enum_DrawStep.result;
                                        drawComplete = "Pass";
                                        file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Step3 testing result is pass.\n";
                                        file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Finish testing.\n";
                                        step_rightTop.Stop();
                                        img_Hand.Visibility = Visibility.Hidden;
                                        cv_drawLine6.Visibility = Visibility.Hidden;
                                        tb_Progress_drawLine_phase.Visibility = Visibility.Hidden;
                                        tb_Progress_drawLine_phase.Focusable = false;
                                        tb_description.Visibility = Visibility.Hidden;
                                        // The overall pass panel also needs both clicks to have
                                        // passed; otherwise the fail panel shows even though
                                        // drawing passed. Either way CreateLog writes the file,
                                        // with drawComplete already set to Pass.
                                        if (right_click && left_click)
                                        {
                                            sFeedback_Fail_RightClick = "";
                                            sFeedback_Fail_LeftClick = "";
                                            cv_resultSucessful.Visibility = Visibility.Visible;
                                            tb_resultTittle.Visibility = Visibility.Visible;
                                            tb_resultTittle.Text = (string)FindResource("Str_lb_testSucessful");
                                            tb_resultTittle.Focusable = true;
                                            tb_resultDescription.Visibility = Visibility.Visible;
                                            tb_resultDescription.Text = (string)FindResource("Str_lb_tips_Sucessful");
                                            tb_resultDescription.Focusable = true;
                                            bt_BackToMain.Visibility = Visibility.Visible;
                                            bt_notWork.Visibility = Visibility.Hidden;
                                            CreateLog();
                                        }
                                        else
                                        {
                                            

                                            string Sfeedback_Fail_right_left;
                                            // Example: a failed right click with a passed left
                                            // click gives "TP_C_R,".
                                            Sfeedback_Fail_right_left = sFeedback_Fail_RightClick + "," + sFeedback_Fail_LeftClick;
                                            try
                                            {
                                                Log.RecordLogWriter("Feedback result : " + Sfeedback_Fail_right_left, false);
                                            }
                                            catch { }


                                            cv_resultFail.Visibility = Visibility.Visible;
                                            tb_resultTittle.Visibility = Visibility.Visible;
                                            tb_resultTittle.Text = (string)FindResource("Str_lb_testFail");
                                            tb_resultTittle.Focusable = true;
                                            tb_resultDescription.Visibility = Visibility.Visible;
                                            tb_resultDescription.Text = (string)FindResource("Str_lb_tips_Fail");
                                            tb_resultDescription.Focusable = true;
                                            bt_notWork.Visibility = Visibility.Hidden;
                                            bt_BackToMain.Visibility = Visibility.Visible;
                                            CreateLog();

                                        }
                                    }
                                    else if (PointInTriangle(temPoint, pright0, pright1, pright2) || PointInTriangle(temPoint, pleft0, pleft1, pleft2))
                                    {
                                        Log.RecordLogWriter("[6th line]: " + countLog++ + ". Draw of line is over range.", true);
                                    }
                                    else
                                    {
                                        Log.RecordLogWriter("[6th line]: " + countLog++ + ". The last position is not in the correct area.\n" + "The last position:" + "(" + p.X + "," + p.Y + ")", true);
                                    }
                                }
                                else
                                {
                                    checkflag_start = false;
                                    checkflag_middle = false;
                                }
                                temPoint.X = 65535;
                                temPoint.Y = 0;
                                break;
                            default:
                                break;
                        }
                        prePoint.X = temPoint.X;
                        prePoint.Y = temPoint.Y;
                    }
                }
                else if (contactBreak == "1")
                {
                    // The start point is taken only when neither axis is "-1", so an unset start
                    // leaves pStart as it was.
                    startPointX(out str_startX);
                    startPointY(out str_startY);
                    if (str_startX != "-1" && str_startY != "-1")
                    {
                        pStart.X = int.Parse(str_startX);
                        pStart.Y = int.Parse(str_startY);
                    }
                    positionX(out str_pointX);
                    positionY(out str_pointY);
                    // int.Parse throws FormatException on text that is not an integer, which ends
                    // this tick before any check runs.
                    p.X = int.Parse(str_pointX);
                    p.Y = int.Parse(str_pointY);
                    // temPoint gets the new sample for the triangle tests. The copy into prePoint
                    // is overwritten by operation right after.
                    prePoint.X = temPoint.X;
                    prePoint.Y = temPoint.Y;
                    temPoint.X = p.X;
                    temPoint.Y = p.Y;
                    operation(drawStep);
                    switch (drawStep)
                    {
                        case Enum_DrawStep.L_1:
                            // While errorOperation is false, the first in-band sample checks the
                            // start: pStart.Y must be set and at most 65535 × 0.2 = 13107. A
                            // sample with x past 13107 fails the stroke as off the band. A later
                            // in-band sample with 13107 < y < 52428 sets the middle flag; for
                            // example, start (5000,8000) and a sample at (6000,30000) set both
                            // flags.
                            if (!errorOperation)
                            {
                                if (!checkflag_start && p.X <= range.endB.X)
                                {
                                    if (pStart.Y != -1 && pStart.Y <= range.endB.Y * 0.2 && p.X <= range.endB.X)
                                    {
                                        checkflag_start = true;
                                    }
                                    else
                                    {
                                        Log.RecordLogWriter("[1st line]: " + countLog++ + ". The start position is not in right area.", true);
                                        errorOperation = true;
                                    }
                                }
                                else if (p.X > range.endB.X)
                                {
                                    Log.RecordLogWriter("[1st line]: " + countLog++ + ". Draw of line is over range.", true);
                                    errorOperation = true;
                                }
                                else if (!checkflag_middle && p.X <= range.endB.X)
                                {
                                    if (p.Y > range.endB.Y * 0.2 && p.Y < range.endB.Y * 0.8)
                                        checkflag_middle = true;
                                }
                            }
                            break;
                        case Enum_DrawStep.L_2:
                            if (!errorOperation)
                            {
                                // Same checks on the y = 0 band: the start x must be at most
                                // 13107, a sample is off the band when y exceeds 13107, and the
                                // middle flag is set when 13107 < x < 52428.
                                if (!checkflag_start && p.Y <= range.endB.Y)
                                {
                                    if (pStart.X <= range.endB.X * 0.2 && p.Y <= range.endB.Y)
                                        checkflag_start = true;
                                    else
                                    {
                                        Log.RecordLogWriter("[2nd line]: " + countLog++ + ". The start position is not in right area.", true);
                                        errorOperation = true;
                                    }
                                }
                                else if (p.Y > range.endB.Y)
                                {
                                    Log.RecordLogWriter("[2nd line]: " + countLog++ + ". Draw of line is over range.", true);
                                    errorOperation = true;
                                }
                                else if (!checkflag_middle && p.Y <= range.endB.Y)
                                {
                                    if (p.X > range.endB.X * 0.2 && p.X < range.endB.X * 0.8)
                                    {
                                        checkflag_middle = true;
                                    }
                                }
                            }
                            break;
                        case Enum_DrawStep.L_3:
                            if (!errorOperation)
                            {
                                // Band along x = 65535: samples need x >= 52428, the start y must
                                // be at most 13107, and the middle flag is set when 13107 < y <
                                // 52428.
                                if (!checkflag_start && p.X >= range.endA.X)
                                {
                                    if (pStart.Y != -1 && pStart.Y <= range.endB.Y * 0.2)
                                        checkflag_start = true;
                                    else
                                    {
                                        Log.RecordLogWriter("[3rd line]: " + countLog++ + ". The start position is not in right area.", true);
                                        errorOperation = true;
                                    }
                                }
                                else if (p.X < range.endA.X)
                                {
                                    Log.RecordLogWriter("[3rd line]: " + countLog++ + ". Draw of line is over range.", true);
                                    errorOperation = true;
                                }
                                else if (!checkflag_middle && p.X >= range.endA.X)
                                {
                                    if (p.Y > range.endB.Y * 0.2 && p.Y < range.endB.Y * 0.8)
                                        checkflag_middle = true;
                                }
                            }
                            break;
                        case Enum_DrawStep.L_4:
                            if (!errorOperation)
                            {
                                // Band along y = 65535: samples need y >= 52428, the start x must
                                // be at most 13107, and the middle flag is set when 13107 < x <
                                // 52428.
                                if (!checkflag_start && p.Y >= range.endA.Y)
                                {
                                    if (pStart.X <= range.endB.X * 0.2 && p.Y >= range.endA.Y)
                                        checkflag_start = true;
                                    else
                                    {
                                        Log.RecordLogWriter("[4th line]: " + countLog++ + ". The start position is not in right area.", true);
                                        errorOperation = true;
                                    }
                                }
                                else if (p.Y < range.endA.Y)
                                {
                                    Log.RecordLogWriter("[4th line]: " + countLog++ + ". Draw of line is over range.", true);
                                    errorOperation = true;
                                }
                                else if (!checkflag_middle && p.Y >= range.endA.Y)
                                {
                                    if (p.X > range.endB.X * 0.2 && p.X < range.endB.X * 0.8)
                                        checkflag_middle = true;
                                }
                            }
                            break;
                        case Enum_DrawStep.L_5:
                            if (!errorOperation)
                            {
                                // The first sample outside both triangles checks that the start x
                                // is at most 16383. A later sample outside them with 22937.25 <= x
                                // <= 49151.25 (0.35 and 0.75 of 65535) sets the middle flag. Any
                                // sample inside a triangle fails the stroke, including the very
                                // first one.
                                if (!checkflag_start && !PointInTriangle(temPoint, pright0, pright1, pright2) && !PointInTriangle(temPoint, pleft0, pleft1, pleft2))
                                {
                                    if (pStart.X <= pright0.X)
                                        checkflag_start = true;
                                    else
                                    {
                                        Log.RecordLogWriter("[5th line]: " + countLog++ + ". The start position is not in right area.", true);
                                        errorOperation = true;
                                    }
                                }
                                else if (!checkflag_middle && !PointInTriangle(temPoint, pright0, pright1, pright2) && !PointInTriangle(temPoint, pleft0, pleft1, pleft2))
                                {
                                    if (temPoint.X >= pright1.X * 0.35 && temPoint.X <= pright1.X * 0.75)
                                        checkflag_middle = true;
                                }
                                else if (PointInTriangle(temPoint, pright0, pright1, pright2) || PointInTriangle(temPoint, pleft0, pleft1, pleft2))
                                {
                                    Log.RecordLogWriter("[5th line]: " + countLog++ + ". Draw of line is over range.", true);
                                    errorOperation = true;
                                }
                            }
                            break;
                        case Enum_DrawStep.L_6:
                            if (!errorOperation)
                            {
                                // Mirror of L_5: the start x must be at least 49151, with the same
                                // middle window and the same triangle rule.
                                if (!checkflag_start && !PointInTriangle(temPoint, pright0, pright1, pright2) && !PointInTriangle(temPoint, pleft0, pleft1, pleft2))
                                {
                                    if (pStart.X >= pleft2.X)
                                        checkflag_start = true;
                                    else
                                    {
                                        Log.RecordLogWriter("[6th line]: " + countLog++ + ". The start position is not in right area.", true);
                                        errorOperation = true;
                                    }
                                }
                                else if (!checkflag_middle && !PointInTriangle(temPoint, pright0, pright1, pright2) && !PointInTriangle(temPoint, pleft0, pleft1, pleft2))
                                {
                                    if (temPoint.X >= pright1.X * 0.35 && temPoint.X <= pright1.X * 0.75)
                                        checkflag_middle = true;
                                }
                                else if (PointInTriangle(temPoint, pright0, pright1, pright2) || PointInTriangle(temPoint, pleft0, pleft1, pleft2))
                                {
                                    Log.RecordLogWriter("[6th line]: " + countLog++ + ". Drawing line is over range.", true);
                                    errorOperation = true;
                                }
                            }
                            break;
                    }
                }
                // An error in this tick, or one still set from earlier in the stroke, clears both
                // progress flags so the stroke cannot pass at lift.
                if (errorOperation)
                {
                    checkflag_start = false;
                    checkflag_middle = false;
                }
            }
        }
        /// <summary>
        /// Sign test on edge functions. a and b are scaled barycentric weights of p against the
        /// edges p2–p0 and p0–p1, and c is twice the signed area. p is inside when a and b share
        /// c's sign and a + b does not go past c; points on an edge count as inside. Example with
        /// L_5's first triangle (16383,0),(65535,0),(65535,49151) and p = (0,0): a = −16383 × 49151
        /// &lt; 0 and b = 0, so the signs differ and it returns false.
        /// </summary>
        public bool PointInTriangle(Point p, Point p0, Point p1, Point p2)
        {
            double a, b, c, x;
            a = (p2.Y - p0.Y) * p.X + (p0.X - p2.X) * p.Y + p0.Y * p2.X - p0.X * p2.Y;
            b = (p0.Y - p1.Y) * p.X + (p1.X - p0.X) * p.Y + p0.X * p1.Y - p1.X * p0.Y;
            if ((a < 0D) != (b < 0D))
                return false;
            //post condition 2: points outside
            if ((c = (-p1.Y * p2.X + p0.Y * (p2.X - p1.X) + p0.X * (p1.Y - p2.Y) + p1.X * p2.Y)) < 0D)
                return (((a <= 0D) && (b <= 0D)) && (((x = a + b) >= c)));
            return (((a >= 0D) && (b >= 0D)) && (((x = a + b) <= c)));
        }

        /// <summary>
        /// Stops every stroke storyboard, hides the hint visuals and resets the stroke text. It
        /// then stops the timer and the mouse hook, which ends both stroke judging and click
        /// capture. It needs the storyboards from Loaded and an mh created by an earlier show of
        /// the page.
        /// </summary>
        private void HideAnimation()
        {
            step_left.Stop();
            step_top.Stop();
            step_right.Stop();
            step_bottom.Stop();
            step_leftTop.Stop();
            step_rightTop.Stop();
            img_Hand.Visibility = Visibility.Hidden;
            cv_drawLine1.Visibility = Visibility.Hidden;
            cv_drawLine2.Visibility = Visibility.Hidden;
            cv_drawLine3.Visibility = Visibility.Hidden;
            cv_drawLine4.Visibility = Visibility.Hidden;
            cv_drawLine5.Visibility = Visibility.Hidden;
            cv_drawLine6.Visibility = Visibility.Hidden;
            tb_Progress_drawLine_phase.Visibility = Visibility.Hidden;
            tb_Progress_drawLine_phase.Text = (string)FindResource("Str_lb_operation1");
            tb_Progress_drawLine_phase.Focusable = false;
            tb_description.Visibility = Visibility.Hidden;
            dispatcherTimer.Stop();
            MouseHook_Quit();
        }

        /// <summary>
        /// Hides the result panels and returns to the start state: phase 0, stroke L_1, no clicks,
        /// errorOperation true and the right-click tip showing. Failure codes and log text are left
        /// as they are, for the caller to use or clear.
        /// </summary>
        private void HideResult()
        {
            cv_resultSucessful.Visibility = Visibility.Hidden;
            cv_resultFail.Visibility = Visibility.Hidden;
            tb_resultTittle.Visibility = Visibility.Hidden;
            tb_resultTittle.Focusable = false;
            tb_resultDescription.Visibility = Visibility.Hidden;
            tb_resultDescription.Focusable = false;
            bt_BackToMain.Visibility = Visibility.Hidden;
            bt_notWork.Visibility = Visibility.Visible;
            drawStep = Enum_DrawStep.L_1;
            checkflag_start = false;
            errorOperation = true;
            resultFlag = 1;
            tempFlag = 1;
            count_nextStep = 0;
            right_click = false;
            left_click = false;
            tb_Progress_step1.Style = (Style)FindResource("tb_Current_Step_Tittle");
            tb_Progress_step2.Style = (Style)FindResource("tb_Normal_Step_Tittle");
            tb_Progress_step3.Style = (Style)FindResource("tb_Normal_Step_Tittle");
            cv_leftClick.Visibility = Visibility.Hidden;
            cv_rightClick.Visibility = Visibility.Visible;
            tb_description.Visibility = Visibility.Visible;
            tb_description.Text = (string)FindResource("Str_lb_tips1");
            countLog = 0;
        }

        /// <summary>
        /// The as casts give null for a resource that is not a Storyboard, and FindResource throws
        /// if a key is missing.
        /// </summary>
        private void AnimatingControl_Loaded(object sender, RoutedEventArgs e)
        {
            step_left = FindResource("step_left") as Storyboard;
            step_top = FindResource("step_top") as Storyboard;
            step_right = FindResource("step_right") as Storyboard;
            step_bottom = FindResource("step_bottom") as Storyboard;
            step_leftTop = FindResource("step_leftTop") as Storyboard;
            step_rightTop = FindResource("step_rightTop") as Storyboard;
        }

        /// <summary>
        /// Reports the outcome to DataCenter from file_result and the failure codes, so it has to
        /// run after CreateLog and before CleanLogVar. The pass indicator is shown first and
        /// switched only when file_result is "Failed"; any other value, including empty, is
        /// reported as a pass.
        /// </summary>
        private void ReportTestResult()
        {
            string sTouchpadFile = DataCenter.check_File.Get_File_Name("Touchpad");
            DataCenter._HD_Diag.Check_File("Touchpad", sTouchpadFile);
            DataCenter._HD_Diag.Touchpad_Result_P.Visibility = Visibility.Visible;
            DataCenter._HD_Diag.Touchpad_Result_F.Visibility = Visibility.Collapsed;
            DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Click");
            if (file_result != "Failed")
            {
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Pass");
                return;
            }

            DataCenter._HD_Diag.Fail_info.Visibility = Visibility.Visible;
            DataCenter._HD_Diag.Touchpad_Result_P.Visibility = Visibility.Collapsed;
            DataCenter._HD_Diag.Touchpad_Result_F.Visibility = Visibility.Visible;
            DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Fail");
            if (sFeedback_Fail_RightClick != "")
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Fail_R");
            if (sFeedback_Fail_LeftClick != "")
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Fail_L");
            if (sFeedback_Fail_Line != "")
            {
                // Reports only the first digit from 1 to 6 found in the line code. For example,
                // "TP_L_4" gives Fail_4, and "TP_result" matches no digit.
                foreach (char lineNo in "123456")
                {
                    if (sFeedback_Fail_Line.Contains(lineNo.ToString()))
                    {
                        DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Fail_" + lineNo);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Order matters here. UI and state are reset first, then the result is reported from
        /// file_result and the failure codes, which HideResult leaves untouched, and only then are
        /// the log fields cleared.
        /// </summary>
        public void bt_BackToMain_Click(object sender, EventArgs e)
        {
            HideAnimation();
            HideResult();
            DataCenter._HD_Diag.pop_Touchpad_Page.Visibility = Visibility.Hidden;
            ReportTestResult();
            CleanLogVar();
            CleanDCLogVar();
            DataCenter.GTD.Working_End();
        }

        private void bt_popClose_Click(object sender, RoutedEventArgs e)
        {
            HideAnimation();
            HideResult();
            DataCenter._HD_Diag.pop_Touchpad_Page.Visibility = Visibility.Hidden;
            // If no drawing outcome exists yet, the run is logged as Cancelled and nothing is
            // reported. Otherwise the log was already written when the outcome was set, and the
            // stored result is reported.
            if (drawComplete == "")
            {
                drawComplete = "Cancelled";
                file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Cancelled the program.\n";
                CreateLog();
            }
            else
            {
                ReportTestResult();
            }
            CleanLogVar();
            CleanDCLogVar();
            DataCenter.GTD.Working_End();
        }

        #region Create log warning error
        #region Create Log
        /// <summary>
        /// Builds and writes the log file from the click flags and drawComplete. The clicks pass
        /// only when both flags are true. The file result is Pass when clicks and drawing both
        /// passed, Cancelled when drawing was cancelled, and Failed otherwise.
        /// </summary>
        public void CreateLog()
        {
            // The path is under the common application data folder. File.Create does not create
            // folders, so this directory must already exist or the call throws.
            string strLogDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" + @"PELRAVEL" + @"\" + @"PELRAVEL Center" + @"\" + @"HW Diagnosis" + @"\" + @"History" + @"\";
            if (right_click && left_click)
            {
                clickComplete = "Pass";
            }
            else
            {
                clickComplete = "Fail";
            }

            // clickComplete is only ever "Pass" or "Fail" at this point, so Cancelled can come
            // only from drawComplete.
            if (clickComplete == "Pass" && drawComplete == "Pass")
            {
                file_result = "Pass";
            }
            else if (clickComplete == "Cancelled" || drawComplete == "Cancelled")
            {
                file_result = "Cancelled";
            }
            else
            {
                file_result = "Failed";
            }

            // Example: a failed run gives HWDiag_Touchpad_Failed_ followed by the date as
            // yyyyMMdd, an underscore, the time as HHmmss and ".txt".
            file_name = "HWDiag_Touchpad_" + file_result + "_" + DateTime.Now.ToString("yyyyMMdd", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"))
                                               + "_" + DateTime.Now.ToString("HHmmss") + ".txt";

            // The header is appended with +=, so it starts empty only after CleanLogVar has run.
            file_header += "---------------------" + "\n";
            file_header += "Testing Log" + "\n";
            file_header += "---------------------" + "\n";

            file_header += "Testing Item: " + "Touchpad" + "\n";
            file_header += "Testing Date: " + DateTime.Now.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "\n";
            file_header += "Testing Result: " + file_result + "\n\n\n";

            FileStream file1 = File.Create(strLogDirectory + file_name);
            // GetBytes returns no byte-order mark, so the file holds the UTF-8 header followed
            // directly by the body text.
            byte[] title = new UTF8Encoding(true).GetBytes(file_header);
            byte[] text1 = new UTF8Encoding(true).GetBytes(file_context);
            file1.Write(title, 0, title.Length);
            file1.Write(text1, 0, text1.Length);
            file1.Close();
        }
        #endregion
        #region CleanLog
        /// <summary>
        /// Empties all log text and outcomes. It is called when each run starts and after the back
        /// and close buttons.
        /// </summary>
        public void CleanLogVar()
        {
            file_header = "";
            file_context = "";
            file_name = "";
            file_result = "";
            clickComplete = "";
            drawComplete = "";
        }

        public void CleanDCLogVar()
        {
            log_name = "";
        }
        #endregion
        #endregion

    }
}
