/*
 * Runs an interactive touchpad check inside a WPF popup: a right press, then a left press, then
 * six strokes (left edge, top edge, right edge, bottom edge and two diagonals) that must stay
 * inside set zones of the pad. A native library is started on a background task, and a dispatcher
 * timer polls it every 50 ms for finger contact, stroke start and current position, while a global
 * mouse hook catches button presses; count_nextStep and drawStep hold the progress that both paths
 * share. Each pass, give-up or cancel is appended to file_context, written to a text log by
 * CreateLog, and reported to the diagnosis main page on close. Showing the popup starts the hook
 * and the native side. Hiding it, or pressing a close button, stops them and resets all test state
 * through HideAnimation and HideResult.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using CS_CommonAPI;

namespace UC_HW_Diagnosis
{
    public partial class UC_HW_Touchpad : UserControl
    {
        /// <summary>
        /// Native touchpad entry points, all Cdecl. Touchpad_program runs AT_main on a worker task,
        /// and AT_exitProgram is called when the popup is hidden or torn down.
        /// </summary>
        [DllImport("PELRAVEL_Touchpad.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int AT_main();
        [DllImport("PELRAVEL_Touchpad.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int AT_exitProgram();
        /// <summary>
        /// The five readers return BSTR text that this class parses. For fingerContact, "1" is
        /// treated as contact and "0" as lift, and any other text matches neither branch. The start
        /// readers use "-1" for no known start, and the position replies go straight to int.Parse,
        /// so they must be integer text.
        /// </summary>
        [DllImport("PELRAVEL_Touchpad.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void fingerContact([MarshalAs(UnmanagedType.BStr)]out string str);
        [DllImport("PELRAVEL_Touchpad.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void startPointX([MarshalAs(UnmanagedType.BStr)]out string str);
        [DllImport("PELRAVEL_Touchpad.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void startPointY([MarshalAs(UnmanagedType.BStr)]out string str);
        [DllImport("PELRAVEL_Touchpad.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void positionX([MarshalAs(UnmanagedType.BStr)]out string str);
        [DllImport("PELRAVEL_Touchpad.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void positionY([MarshalAs(UnmanagedType.BStr)]out string str);
         
        /// <summary>
        /// Last fingerContact reply, written by both the hook's press handler and the timer tick;
        /// it starts as "0".
        /// </summary>
        public string contactBreak = "0";
        /// <summary>
        /// Raw start-of-stroke replies. When either one is "-1", pStart is left as it was for that
        /// tick.
        /// </summary>
        public string str_startX = "-1";
        public string str_startY = "-1";
        public string str_pointX = "";
        public string str_pointY = "";
        /// <summary>
        /// Global mouse hook, created anew each time the popup becomes visible and stopped in
        /// HideAnimation through MouseHook_Quit.
        /// </summary>
        private MouseHook mh;
        /// <summary>
        /// Stroke currently being checked: L_1 to L_6 are numbered 1 to 6, and result (7) means all
        /// six passed. The name is also reused in feedback: with drawStep at L_3, bt_notWork_Click
        /// stores "TP_L_3", and the close handlers choose the fail entry by the digit it contains.
        /// </summary>
        public enum Enum_DrawStep
        {
            L_1 = 1,
            L_2,
            L_3,
            L_4,
            L_5,
            L_6,
            result
        } 
        public Enum_DrawStep drawStep = Enum_DrawStep.L_1;
        /// <summary>
        /// Rectangle for the straight strokes L_1 to L_4 in the pad's 0 to 65535 coordinate space,
        /// filled by operation. The start fields give the corners on the side where the stroke
        /// begins and the end fields the corners on the far side; the checks compare samples
        /// against endA and endB.
        /// </summary>
        struct pathRange
        {
            public Point startA;
            public Point startB;
            public Point endA;
            public Point endB;
        }
        /// <summary>
        /// Holds the strip for the current straight stroke; operation overwrites it on every tick
        /// in the drawing phase.
        /// </summary>
        pathRange range;
        /// <summary>
        /// Corners of two triangles that mark the forbidden pad corners for the diagonal strokes
        /// L_5 and L_6, set by operation. During those strokes, a sample inside either triangle
        /// counts as over range. The value (-1,-1) means not set yet.
        /// </summary>
        public Point pright0 = new Point(-1, -1);
        public Point pright1 = new Point(-1, -1);
        public Point pright2 = new Point(-1, -1);
        public Point pleft0 = new Point(-1, -1);
        public Point pleft1 = new Point(-1, -1);
        public Point pleft2 = new Point(-1, -1);
        /// <summary>
        /// Finger position parsed in the latest contact tick; it is also printed in the "last
        /// position" log lines.
        /// </summary>
        public Point p = new Point(-1, -1);
        /// <summary>
        /// Latest contact sample, kept after the finger lifts so the diagonal lift checks can test
        /// where the stroke ended. It is reset to a corner after each judged lift.
        /// </summary>
        public Point temPoint = new Point(-1, -1);
        public Point prePoint = new Point(-1, -1);
        /// <summary>
        /// (-1,-1) means no stroke start is pending. The lift branch judges a stroke only while
        /// this is set, then clears it. Each lift is therefore judged once, even though the timer
        /// keeps reading "0" until the next touch.
        /// </summary>
        public Point pStart = new Point(-1, -1);
        /// <summary>
        /// Copy of p taken at the moment a lift is judged; the far-side pass tests compare against
        /// it.
        /// </summary>
        public Point pLast = new Point(0, 0);
        /// <summary>
        /// A stroke passes only if, during contact, it first set checkflag_start (it began in the
        /// right zone) and later set checkflag_middle (it crossed the middle band) before lifting.
        /// An error clears both; a pass or a lift without both flags clears them too.
        /// </summary>
        private bool checkflag_start = false;
        private bool checkflag_middle = false;
        /// <summary>
        /// Step counter. 0 waits for the right press, 1 waits for the left press, and 2 is the
        /// drawing phase that the timer checks. 3 is the give-up result from bt_notWork_Click,
        /// which never raises the counter past 4.
        /// </summary>
        private int count_nextStep = 0;
        /// <summary>
        /// Set only when the hook saw that press during contact. A press skipped with bt_notWork
        /// leaves its flag false, and the final result then fails even if every stroke passes.
        /// </summary>
        private bool right_click = false;
        private bool left_click = false;
        /// <summary>
        /// Blocks stroke tracking until a lift is seen. It starts true, is set true again on any
        /// zone error, and is cleared only by a tick that reads contact "0". While it is true, each
        /// tick ends by clearing both check flags, so the user has to lift and draw again.
        /// </summary>
        private bool errorOperation = true;
        public int resultFlag = 1;
        public int tempFlag = 1;
        /// <summary>
        /// Empty placeholders until AnimatingControl_Loaded replaces them with the storyboards of
        /// the same keys from the resources.
        /// </summary>
        private Storyboard step_left = new Storyboard();
        private Storyboard step_top = new Storyboard();
        private Storyboard step_right = new Storyboard();
        private Storyboard step_bottom = new Storyboard();
        private Storyboard step_leftTop = new Storyboard();
        private Storyboard step_rightTop = new Storyboard();
        /// <summary>
        /// Log text pieces. file_context is appended to by the hook handler, the timer, the buttons
        /// and the AT_main task; CreateLog builds file_header and writes both parts. CleanLogVar
        /// empties all of them when the popup opens and after results are reported.
        /// </summary>
        string file_header = "";
        string file_context = "";
        string file_name = "";
        string file_result = "";
        string clickComplete = "";
        string drawComplete = "";
        string log_name = "";
        /// <summary>
        /// Running number put in front of repeated failure messages for a stroke; it is reset to 0
        /// on each stroke pass and in HideResult.
        /// </summary>
        private int countLog = 0;
        /// <summary>
        /// Display language ID used to choose Langs/{id}.xaml; the constructor changes it to 1033
        /// when that dictionary cannot be set.
        /// </summary>
        public uint iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
        public ResourceDictionary resLanguageDictionary = new ResourceDictionary();
        public ResourceDictionary resCustomStyleDictionary = new ResourceDictionary();
        public ResourceDictionary resImageDictionary = new ResourceDictionary();
        /// <summary>
        /// Ticks every 50 ms once Touchpad_program starts it; HideAnimation stops it.
        /// </summary>
        private DispatcherTimer dispatcherTimer = new DispatcherTimer();
        /// <summary>
        /// Failure codes per step: "TP_C_R", "TP_C_L", or "TP_" plus the stroke name. bt_notWork
        /// sets a code when it skips that step, and the code is emptied when that step passes. The
        /// codes are joined into the feedback log line and checked again on close to choose the
        /// extra fail entries.
        /// </summary>
        string sFeedback_Fail_RightClick = "";
        string sFeedback_Fail_LeftClick = "";
        string sFeedback_Fail_Line = "";
        /// <summary>
        /// Loads the theme images and the language strings into the control's merged resources. The
        /// later FindResource calls for strings, styles and storyboards in this class look them up
        /// there.
        /// </summary>
        public UC_HW_Touchpad()
        {
            
            InitializeComponent();
            try
            {
              
                // Chooses the image dictionary from DataCenter.PlatformInfo.UI_Platform, and
                // several values share one dictionary. An unlisted value, or an exception while
                // reading the platform or setting Source, falls back to the same default image
                // dictionary the final else uses.
                if ((DataCenter.PlatformInfo.UI_Platform == 1) || (DataCenter.PlatformInfo.UI_Platform == 6) || (DataCenter.PlatformInfo.UI_Platform == 8) || (DataCenter.PlatformInfo.UI_Platform == 21) || (DataCenter.PlatformInfo.UI_Platform == 14) || (DataCenter.PlatformInfo.UI_Platform == 16)) //mod win10 dark theme UI resources
                {
                    //A. Gaming
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/GamingImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else if ((DataCenter.PlatformInfo.UI_Platform == 2) || (DataCenter.PlatformInfo.UI_Platform == 5) || (DataCenter.PlatformInfo.UI_Platform == 22) || (DataCenter.PlatformInfo.UI_Platform == 13) || (DataCenter.PlatformInfo.UI_Platform == 9) || (DataCenter.PlatformInfo.UI_Platform == 15)) //mod win10 dark theme UI resources
                {
                    //B. Prestige
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    //C. Katana
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/GamingImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    //D. Summit
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7) //add high contrast UI resources
                {
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/HighContrastImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/MonsterHunter.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/Stalker2.xaml", UriKind.RelativeOrAbsolute);
                }
                else
                {
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
                }
            }
            catch (Exception)
            {
                resImageDictionary.Source = new Uri("pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
            }
            // Merged only when some source was assigned.
            if (resImageDictionary.Source != null) { this.Resources.MergedDictionaries.Add(resImageDictionary); }

            // Setting Source on a ResourceDictionary loads it at once, so a language ID with no
            // matching Langs file throws here. The code then tries 1033.xaml and makes the stored
            // ID match. If that also fails, Source stays null and nothing is merged for strings.
            try
            {
                resCustomStyleDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Langs/{0}.xaml", iSystemDefaultLangID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                try
                {
                    resCustomStyleDictionary.Source = new Uri(@"pack://application:,,,/UC_HW Diagnosis;Component/Resources/Touchpad/Langs/1033.xaml", UriKind.RelativeOrAbsolute);
                    iSystemDefaultLangID = 1033;
                }
                catch (Exception) { }
            }
            if (resCustomStyleDictionary.Source != null) { this.Resources.MergedDictionaries.Add(resCustomStyleDictionary); }
            // Storyboards are taken from the resources once the control has loaded; until then the
            // step fields hold the empty placeholders.
            this.Loaded += new RoutedEventHandler(AnimatingControl_Loaded);
            sFeedback_Fail_RightClick = "";
            sFeedback_Fail_LeftClick = "";
            sFeedback_Fail_Line = "";
            Log.RecordLogWriter("Init finish.", false);
        }

        // Mouse Hook 
        private void mh_MouseDownEvent(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Handles global button presses for the two click steps. Contact is read first, so a
            // press counts only when the native library reports "1" at that moment. Each step also
            // needs the matching counter value and must not have passed already, so repeated
            // presses or the wrong button change nothing.
            fingerContact(out contactBreak);
            switch (e.Button)
            {
                case System.Windows.Forms.MouseButtons.Left:
                    // A left press at step 1 records the pass for step 2 and moves to the drawing
                    // phase (count 2). It starts the first stroke's hand animation and shows the
                    // first path image, and from then on dispatcherTimer_Tick checks strokes.
                    if (count_nextStep == 1 && contactBreak == "1" && (!left_click))
                    {
                        Console.WriteLine("MouseButton.Left");
                        left_click = true;
                        sFeedback_Fail_LeftClick = "";
                        file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Step2 testing result is pass."+"\n";  //add log //mod Standardize Time Format //add English log output
                        count_nextStep++;
                        img_Hand.SetValue(Canvas.LeftProperty, (double)1102);
                        img_Hand.SetValue(Canvas.TopProperty, (double)585);
                        step_left.Begin();
                        img_Hand.Visibility = Visibility.Visible;
                        //執行滑鼠左鍵動畫
                        //clear color
                        tb_Progress_step1.Style = (Style)FindResource("tb_Normal_Step_Tittle");
                        tb_Progress_step2.Style = (Style)FindResource("tb_Normal_Step_Tittle");
                        tb_Progress_step3.Style = (Style)FindResource("tb_Current_Step_Tittle");
                        tb_Progress_drawLine_phase.Visibility = Visibility.Visible;
                        tb_Progress_drawLine_phase.Focusable = true;
                        //set color
                        //next step
                        //leftClick
                        cv_leftClick.Visibility = Visibility.Hidden;
                        cv_drawLine1.Visibility = Visibility.Visible;
                        //Description
                        //2. drag the mouse across the following screen.
                        tb_description.Text = this.FindResource("Str_lb_tips3").ToString();
                        //next step
                    }
                    break;
                case System.Windows.Forms.MouseButtons.Right:
                    // A right press at step 0 records the pass for step 1 and swaps the panels to
                    // the left-press prompt.
                    if (count_nextStep == 0 && contactBreak == "1" && (!right_click))
                    {
                        Console.WriteLine("MouseButton.Right");
                        right_click = true;
                        sFeedback_Fail_RightClick = "";
                        file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Step1 testing result is pass." + "\n";  //add log //mod Standardize Time Format //add English log output
                        count_nextStep++;
                        //set color
                        tb_Progress_step1.Style = (Style)FindResource("tb_Normal_Step_Tittle");
                        tb_Progress_step2.Style = (Style)FindResource("tb_Current_Step_Tittle");
                        tb_Progress_step3.Style = (Style)FindResource("tb_Normal_Step_Tittle");
                        //next step
                        //leftClick
                        cv_leftClick.Visibility = Visibility.Visible;
                        cv_rightClick.Visibility = Visibility.Hidden;
                        //Description
                        //1. click the left mouse button once.
                        tb_description.Text = this.FindResource("Str_lb_tips2").ToString();
                    }
                    break;
            }
            
        }
        /// <summary>
        /// Attached in UserControl_IsVisibleChanged along with the others, but empty; only presses
        /// move the test forward.
        /// </summary>
        private void mh_MouseClickEvent(object sender, System.Windows.Forms.MouseEventArgs e)  
        {
            
        }
        private void mh_MouseUpEvent(object sender, System.Windows.Forms.MouseEventArgs e)
        {
           
        }
        private void mh_MouseMoveEvent(object sender, System.Windows.Forms.MouseEventArgs e)
        {

        }
        /// <summary>
        /// Relies on mh having been created and started by UserControl_IsVisibleChanged.
        /// </summary>
        public void MouseHook_Quit()
        {
            mh.Stop();
        }
        
        /// <summary>
        /// Loads the target zone for a stroke, in the pad's 0 to 65535 coordinates, into range or
        /// the triangle corners, and also overwrites prePoint with a corner. The straight strokes
        /// use strips one fifth of the pad wide: 13107 is 65535 / 5 and 52428 is 65535 − 13107. So
        /// L_1 is the left strip (X 0 to 13107) and L_3 the right strip (X 52428 to 65535). L_2 and
        /// L_4 are the matching top and bottom strips by Y.
        /// </summary>
        private void operation(Enum_DrawStep Line)
        {
            switch (Line)
            {
                case Enum_DrawStep.L_1:
                    prePoint.X = 0;
                    prePoint.Y = 0;
                    range.startA.X = 0;
                    range.startA.Y=0;
                    range.startB.X = 13107;
                    range.startB.Y=0;
                    range.endA.X = 0;
                    range.endA.Y=65535;
                    range.endB.X = 13107;
                    range.endB.Y=65535;
                    break;
                case Enum_DrawStep.L_2:
                    prePoint.X = 0;
                    prePoint.Y = 0;
                    range.startA.X = 0;
                    range.startA.Y = 0;
                    range.startB.X = 0;
                    range.startB.Y = 13107;
                    range.endA.X = 65535;
                    range.endA.Y = 0;
                    range.endB.X = 65535 ;
                    range.endB.Y = 13107;
                    break;
                case Enum_DrawStep.L_3:
                    prePoint.X = 65535;
                    prePoint.Y = 0;
                    range.startA.X = 52428;
                    range.startA.Y = 0;
                    range.startB.X = 65535;
                    range.startB.Y = 0;
                    range.endA.X = 52428;
                    range.endA.Y = 65535;
                    range.endB.X = 65535;
                    range.endB.Y = 65535;
                    break;
                case Enum_DrawStep.L_4:
                    prePoint.X = 0;
                    prePoint.Y = 65535;
                    range.startA.X = 0;
                    range.startA.Y = 52428;
                    range.startB.X = 0;
                    range.startB.Y = 65535;
                    range.endA.X = 65535;
                    range.endA.Y = 52428;
                    range.endB.X = 65535;
                    range.endB.Y = 65535;
                    break;
                // For the top-left to bottom-right diagonal, pright covers the top-right corner
                // (16383,0)-(65535,0)-(65535,49151) and pleft covers the bottom-left corner
                // (0,16383)-(0,65535)-(49151,65535). Here 16383 and 49151 are a quarter and three
                // quarters of 65535, rounded down, and the allowed band is the space between the
                // two triangles.
                case Enum_DrawStep.L_5:
                    prePoint.X = 0;
                    prePoint.Y = 0;
                    pright0.X = 16383;
                    pright0.Y = 0;
                    pright1.X = 65535;
                    pright1.Y = 0;
                    pright2.X = 65535;
                    pright2.Y = 49151;
                    pleft0.X = 0;
                    pleft0.Y = 16383;
                    pleft1.X = 0;
                    pleft1.Y = 65535;
                    pleft2.X = 49151;
                    pleft2.Y = 65535;
                    break;
                // The mirror image for the top-right to bottom-left diagonal: pright now covers
                // the bottom-right corner and pleft the top-left corner, leaving a band from the
                // top-right to the bottom-left.
                case Enum_DrawStep.L_6:
                    prePoint.X = 65535;
                    prePoint.Y = 0;
                    pright0.X = 16383;
                    pright0.Y = 65535;
                    pright1.X = 65535;
                    pright1.Y = 65535;
                    pright2.X = 65535;
                    pright2.Y = 16383;
                    pleft0.X = 0;
                    pleft0.Y = 0;
                    pleft1.X = 0;
                    pleft1.Y = 49151;
                    pleft2.X = 49151;
                    pleft2.Y = 0;
                    break;
                default: break;
            }
        }
        /*********************************************/
        //確認滑鼠中心是否在路徑處？
        public bool PointInTriangle(Point p, Point p0, Point p1, Point p2)
        {
            // Barycentric sign test. s and t are the point's weights against edges p0-p2 and
            // p0-p1, scaled by A, twice the triangle's signed area. Opposite signs mean the point
            // is outside. Otherwise it is inside when both lie on A's side and s + t does not pass
            // A, so points on an edge count as inside. For example, the L_5 pright triangle with p
            // = (60000,10000) gives s = 1,652,299,167 and t = 491,520,000. A = 49151 × 49152 =
            // 2,415,869,952, and s + t = 2,143,819,167 ≤ A, so the point is inside.
            double s = (p0.Y * p2.X - p0.X * p2.Y + (p2.Y - p0.Y) * p.X + (p0.X - p2.X) * p.Y);
            double t = (p0.X * p1.Y - p0.Y * p1.X + (p0.Y - p1.Y) * p.X + (p1.X - p0.X) * p.Y);

            if ((s < 0) != (t < 0))
                return false;

            double A = (-p1.Y * p2.X + p0.Y * (p2.X - p1.X) + p0.X * (p1.Y - p2.Y) + p1.X * p2.Y);
            if (A < 0.0)
                return (s <= 0d) && (s + t >= A);
            else
                return (s >= 0d) && (s + t <= A);
        }
        /// <summary>
        /// Decides the overall result and writes the log file. Clicks pass only if both presses
        /// passed. The file result is Pass only when drawComplete is also "Pass", and Cancelled
        /// when drawComplete is "Cancelled", because clickComplete is only ever Pass or Fail here;
        /// anything else is Failed. For example, closing mid-drawing after both presses gives Pass
        /// plus Cancelled, so the file is named
        /// HWDiag_Touchpad_Cancelled_&lt;yyyyMMdd&gt;_&lt;HHmmss&gt;.txt.
        /// </summary>
        public void CreateLog()
        {
            // The History folder under CommonApplicationData must already exist: File.Create makes
            // the file but not the directories, and it overwrites a file that has the same name.
            string file_path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\History\\";
            if (right_click && left_click)
            {
                clickComplete = "Pass";
            }
            else
            {
                clickComplete = "Fail";
            }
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
            file_name = "HWDiag_Touchpad_" + file_result + "_" + DateTime.Now.ToString("yyyyMMdd", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "_" + DateTime.Now.ToString("HHmmss") + ".txt"; //mod Standardize Time Format //add English log output //mod English File
            // The header is appended rather than assigned, so it starts empty only because
            // CleanLogVar clears file_header before each test and after each report.
            file_header += "---------------------\n";
            file_header += "Testing Log\n";
            file_header += "---------------------\n";
            file_header += "Testing Item: Touchpad\n"; //add English log output
            file_header += "Testing Date: " + System.DateTime.Now.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "\n"; //add log //mod Standardize Time Format //add English log output
            file_header += "Testing Result: " + file_result + "\n\n\n"; //add English log output
            // Writes the header, then the accumulated step lines, both encoded as UTF-8.
            using (FileStream fs = System.IO.File.Create(file_path + file_name))
            {
                Byte[] title = new UTF8Encoding(true).GetBytes(file_header);
                Byte[] body = new UTF8Encoding(true).GetBytes(file_context);
                fs.Write(title, 0, title.Length);
                fs.Write(body, 0, body.Length);
            }
        }
        /// <summary>
        /// Empties the log text and result strings. The close handlers call it only after reading
        /// file_result, which it also clears.
        /// </summary>
        public void CleanLogVar()
        {
            //CreateLog
            file_header = "";
            file_context = "";
            file_name = "";
            file_result = "";
            clickComplete = "";
            drawComplete = "";
        }
        /// <summary>
        /// Clears the history file name that the close handlers looked up for the main page.
        /// </summary>
        public void CleanDCLogVar()
        {
            log_name = "";
        }
        /*********************************************/
        public void Touchpad_program()
        {   
            // Starts the timer and the native reader only when the library file sits in the
            // application base directory. Otherwise only a log line is added, and neither the
            // timer nor AT_main starts.
            if (File.Exists(string.Format(@"{0}\PELRAVEL_Touchpad.dll", AppDomain.CurrentDomain.BaseDirectory)))
            {
                // Removing the handler before adding it keeps exactly one Tick handler when the
                // popup is opened again; removing a handler that is not attached does nothing.
                dispatcherTimer.Tick -= new EventHandler(dispatcherTimer_Tick);
                dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 50);
                dispatcherTimer.Start();
                // AT_main runs on a thread-pool task so the UI thread stays free for the timer
                // ticks and the hook. An exception from the call, such as the library or entry
                // point failing to load, only ends up in the log text.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Receiving data from touchpad... \n";  //add log //mod Standardize Time Format //add English log output
                        AT_main();
                    }
                    catch (Exception ex)
                    {
                        file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Fail to read touchpad data. \n Error Message: " + ex.Message + "\n\n\n"; //add log //mod Standardize Time Format
                    }
                });
            }
            else
            {
                file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "Cna't receive data from touchpad... \n"; //add log //mod Standardize Time Format
            }
           
        }
        public void Touchpad_Exit()
        {
            // Teardown that acts only while the popup is visible. HideAnimation also stops the
            // timer and the hook; it is skipped when count_nextStep is above 2, because
            // bt_notWork_Click already ran it for the give-up result. HideResult then resets the
            // test to its first step, the native program is told to exit with any exception
            // ignored, and the failure codes are emptied.
            if (DataCenter._HD_Diag.pop_Touchpad_Page.Visibility == Visibility.Visible)
            {
                if (count_nextStep <= 2)
                {
                    HideAnimation();
                }
                HideResult();
                try
                {
                    AT_exitProgram();
                }
                catch (Exception)
                {
                }
                CleanDCLogVar();
                sFeedback_Fail_RightClick = "";
                sFeedback_Fail_LeftClick = "";
                sFeedback_Fail_Line = "";
            }
        }
        public void bt_notWork_Click(object sender, EventArgs e)
        {
            // Marks the current step as not working. The counter is raised first and stops at 4,
            // so the case reached names the step being skipped: from 0 the right press (case 1),
            // from 1 the left press (case 2), and from 2 the drawing (case 3). A skipped press
            // leaves its click flag false and stores a code, but the test carries on; skipping the
            // drawing ends the test as Failed.
            if (count_nextStep < 4)
            {
                count_nextStep++;
            }
            switch (count_nextStep)
            {
                case 1:
                    right_click = false;
                    sFeedback_Fail_RightClick = "TP_C_R";
                    //clear color
                    tb_Progress_step1.Style = (Style)FindResource("tb_Normal_Step_Tittle");
                    tb_Progress_step2.Style = (Style)FindResource("tb_Current_Step_Tittle");
                    tb_Progress_step3.Style = (Style)FindResource("tb_Normal_Step_Tittle");
                    //next step
                    //leftClick
                    cv_leftClick.Visibility = Visibility.Visible;
                    cv_rightClick.Visibility = Visibility.Hidden;
                    //Description
                    //1. click the left mouse button once.
                    tb_description.Text = this.FindResource("Str_lb_tips2").ToString();
                    file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Step1 can't work." + "\n";  //add log //mod Standardize Time Format //add English log output
                    break;
                // Makes the same panel changes as a real left press, so the timer starts checking
                // strokes now that the counter is 2.
                case 2:
                    left_click = false;
                    sFeedback_Fail_LeftClick = "TP_C_L";
                    img_Hand.SetValue(Canvas.LeftProperty, (double)1102);
                    img_Hand.SetValue(Canvas.TopProperty, (double)585);
                    step_left.Begin();
                    img_Hand.Visibility = Visibility.Visible;
                    //執行滑鼠左鍵動畫
                    //clear color
                    tb_Progress_step1.Style = (Style)FindResource("tb_Normal_Step_Tittle");
                    tb_Progress_step2.Style = (Style)FindResource("tb_Normal_Step_Tittle");
                    tb_Progress_step3.Style = (Style)FindResource("tb_Current_Step_Tittle");
                    tb_Progress_drawLine_phase.Visibility = Visibility.Visible;
                    tb_Progress_drawLine_phase.Focusable = true;
                    //set color
                    //next step
                    //leftClick
                    cv_leftClick.Visibility = Visibility.Hidden;
                    cv_drawLine1.Visibility = Visibility.Visible;
                    //Description
                    //2. drag the mouse across the following screen.
                    tb_description.Text = this.FindResource("Str_lb_tips3").ToString();
                    file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Step2 can't work." + "\n";  //add log //mod Standardize Time Format //add English log output
                    break;
                // Gives up on the stroke in progress. HideAnimation also stops the timer and the
                // hook, and the stored code names that stroke, for example "TP_L_4" while the
                // fourth stroke was current.
                case 3:
                    HideAnimation();
                    sFeedback_Fail_Line = "TP_" + drawStep.ToString();
                    //clear color
                    tb_Progress_step1.Style = (Style)FindResource("tb_Normal_Step_Tittle");
                    tb_Progress_step2.Style = (Style)FindResource("tb_Normal_Step_Tittle");
                    tb_Progress_step3.Style = (Style)FindResource("tb_Current_Step_Tittle");
                    //set color
                    cv_resultFail.Visibility = Visibility.Visible;
                    //Description
                    //Failed
                    tb_resultTittle.Visibility = Visibility.Visible;
                    tb_resultTittle.Text = this.FindResource("Str_lb_testFail").ToString();
                    tb_resultTittle.Focusable = true;
                    tb_resultDescription.Visibility = Visibility.Visible;
                    tb_resultDescription.Text = this.FindResource("Str_lb_tips_Fail").ToString();
                    tb_resultDescription.Focusable = true;
                    bt_notWork.Visibility = Visibility.Hidden;
                    bt_BackToMain.Visibility = Visibility.Visible;
                    file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Step3 can't work." + "\n";  //add log //mod Standardize Time Format //add English log output
                    file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Finish testing." + "\n";  //add log //mod Standardize Time Format //add English log output
                    //CreateLog
                    drawComplete = "Failed";
                    CreateLog();
                    //1.Auto create log file 
                    //2.Display to DiagnosisMain page
                    string feedback = sFeedback_Fail_RightClick + "," + sFeedback_Fail_LeftClick + "," + sFeedback_Fail_Line;
                    try
                    {
                        Log.RecordLogWriter("Feedback result : " + feedback);
                    } catch { }
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Polls the native library every 50 ms, but acts only in the drawing phase (count_nextStep
        /// 2). Contact "0" judges a finished stroke once, and contact "1" samples the position and
        /// updates the zone flags for the current stroke. A stroke passes when it started in the
        /// right zone, crossed the middle band without leaving the allowed area, and lifted near
        /// the far side. Each pass moves drawStep on and swaps the hand animation and path image;
        /// after L_6, the final result panel appears.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            if (count_nextStep == 2)
            {
                
                fingerContact(out contactBreak);
                if (contactBreak == "0")
                {
                    
                    // A lift clears any pending error, so tracking resumes with the next touch.
                    errorOperation = false;
                    // Only a stroke with a known start is judged. Clearing pStart makes the
                    // following lift ticks skip this block until a new start is read.
                    if (pStart.X != -1 && pStart.Y != -1)
                    {
                        pLast.X = p.X;
                        pLast.Y = p.Y;
                        pStart.X = -1;
                        pStart.Y = -1;
                        operation(drawStep);//取得與判斷要完成的Line資訊
                        switch (drawStep) //依據不同線段判斷觸控板是否正確繪製
                        {
                            case Enum_DrawStep.L_1:
                                // Both flags mean the stroke began at the top of the left strip
                                // and crossed its middle. It passes when the lift Y is at least
                                // 0.75 × 65535 ≈ 49151, near the bottom edge. Any other lift
                                // position is logged, and the user can draw again.
                                if (checkflag_start == true && checkflag_middle == true)
                                {
                                    if ((pLast.Y >= range.endB.Y * 0.75) && (prePoint.X <= range.endB.X))
                                    {
                                        Log.RecordLogWriter("[1st line]: Drawing test is success.");
                                        countLog = 0;
                                        checkflag_start = false;
                                        checkflag_middle = false;
                                        //Animation and Description
                                        drawStep = Enum_DrawStep.L_2;
                                        step_left.Stop();
                                        img_Hand.SetValue(Canvas.TopProperty, (double)600);
                                        step_top.Begin();
                                        tb_Progress_drawLine_phase.Text = this.FindResource("Str_lb_operation2").ToString();
                                        cv_drawLine1.Visibility = Visibility.Hidden;
                                        cv_drawLine2.Visibility = Visibility.Visible;
                                    }
                                    else if (prePoint.X > range.endB.X)
                                    {
                                        Log.RecordLogWriter("[1st line]: " + countLog++ + ". Draw of line is over range.", true);
                                    }
                                    else
                                    {
                                        Log.RecordLogWriter("[1st line]: " + countLog++ + ". The last position is not in the correct area.\nThe last position:(" + p.X + "," + p.Y + ")", true);
                                    }
                                }
                                else
                                {
                                    // A lift without both flags was not a full stroke; both flags
                                    // are dropped so the next stroke starts from scratch.
                                    checkflag_start = false;
                                    checkflag_middle = false;
                                }
                                temPoint.X = 0;
                                temPoint.Y = 0;
                                break;
                            case Enum_DrawStep.L_2:
                                if (checkflag_start == true && checkflag_middle == true)
                                {
                                    // Top strip, drawn left to right: passes when the lift X is at
                                    // least 0.75 × 65535, near the right edge.
                                    if ((pLast.X >= range.endB.X * 0.75) && (prePoint.Y <= range.endB.Y))
                                    {
                                        Log.RecordLogWriter("[2nd line]: Drawing test is success.");
                                        countLog = 0;
                                        checkflag_start = false;
                                        checkflag_middle = false;
                                        //Animation and Description
                                        drawStep = Enum_DrawStep.L_3;
                                        step_top.Stop();
                                        img_Hand.SetValue(Canvas.LeftProperty, (double)1702);
                                        img_Hand.SetValue(Canvas.TopProperty, (double)585);
                                        step_right.Begin();
                                        tb_Progress_drawLine_phase.Text = this.FindResource("Str_lb_operation3").ToString();
                                        cv_drawLine2.Visibility = Visibility.Hidden;
                                        cv_drawLine3.Visibility = Visibility.Visible;
                                    }
                                    else if (prePoint.Y > range.endB.Y)
                                    {
                                        Log.RecordLogWriter("[2nd line]: " + countLog++ + ". Draw of line is over range.", true);
                                    }
                                    else
                                    {
                                        Log.RecordLogWriter("[2nd line]: " + countLog++ + ". The last position is not in the correct area.\nThe last position:(" + p.X + "," + p.Y + ")", true);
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
                                if (checkflag_start == true && checkflag_middle == true)
                                {
                                    // Right strip, drawn top to bottom: passes when the lift Y is
                                    // at least 0.75 × 65535.
                                    if ((pLast.Y >= range.endB.Y * 0.75) && (prePoint.X >= range.endA.X))
                                    {
                                        Log.RecordLogWriter("[3rd line]: Drawing test is success.");
                                        countLog = 0;
                                        checkflag_start = false;
                                        checkflag_middle = false;
                                        //Animation and Description
                                        drawStep = Enum_DrawStep.L_4;
                                        step_right.Stop();
                                        img_Hand.SetValue(Canvas.LeftProperty, (double)1102);
                                        img_Hand.SetValue(Canvas.TopProperty, (double)885);
                                        step_bottom.Begin();
                                        tb_Progress_drawLine_phase.Text = this.FindResource("Str_lb_operation4").ToString();
                                        cv_drawLine3.Visibility = Visibility.Hidden;
                                        cv_drawLine4.Visibility = Visibility.Visible;
                                    }
                                    else if (prePoint.X < range.endA.X)
                                    {
                                        Log.RecordLogWriter("[3rd line]: " + countLog++ + ". Draw of line is over range.", true);
                                    }
                                    else
                                    {
                                        Log.RecordLogWriter("[3rd line]: " + countLog++ + ". The last position is not in the correct area.\nThe last position:(" + p.X + "," + p.Y + ")", true);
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
                                if (checkflag_start == true && checkflag_middle == true)
                                {
                                    // Bottom strip, drawn left to right: passes when the lift X is
                                    // at least 0.75 × 65535.
                                    if ((pLast.X >= range.endB.X * 0.75) && (prePoint.Y >= range.endA.Y))
                                    {
                                        Log.RecordLogWriter("[4th line]: Drawing test is success.");
                                        countLog = 0;
                                        checkflag_start = false;
                                        checkflag_middle = false;
                                        //Animation and Description
                                        drawStep = Enum_DrawStep.L_5;
                                        step_bottom.Stop();
                                        img_Hand.SetValue(Canvas.LeftProperty, (double)1102);
                                        img_Hand.SetValue(Canvas.TopProperty, (double)585);
                                        step_leftTop.Begin();
                                        tb_Progress_drawLine_phase.Text = this.FindResource("Str_lb_operation5").ToString();
                                        cv_drawLine4.Visibility = Visibility.Hidden;
                                        cv_drawLine5.Visibility = Visibility.Visible;
                                    }
                                    else if (prePoint.Y < range.endA.Y)
                                    {
                                        Log.RecordLogWriter("[4th line]: " + countLog++ + ". Draw of line is over range.", true);
                                    }
                                    else
                                    {
                                        Log.RecordLogWriter("[4st line]: " + countLog++ + ". The last position is not in the correct area.\nThe last position:(" + p.X + "," + p.Y + ")", true);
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
                                if (checkflag_start == true && checkflag_middle == true)
                                {
                                    // Top-left to bottom-right diagonal: passes when the lift X is
                                    // at least 49151 and the last contact sample in temPoint lies
                                    // outside both corner triangles. If the last sample is inside
                                    // one, errorOperation is set, so this tick ends by dropping
                                    // both flags.
                                    if ((pLast.X >= pleft2.X) && (!(PointInTriangle(temPoint, pright0, pright1, pright2))) && (!(PointInTriangle(temPoint, pleft0, pleft1, pleft2))))
                                    {
                                        Log.RecordLogWriter("[5th line]: Drawing test is success.");
                                        countLog = 0;
                                        checkflag_start = false;
                                        checkflag_middle = false;
                                        //Animation and Description
                                        drawStep = Enum_DrawStep.L_6;
                                        step_leftTop.Stop();
                                        img_Hand.SetValue(Canvas.LeftProperty, (double)1702);
                                        img_Hand.SetValue(Canvas.TopProperty, (double)585);
                                        step_rightTop.Begin();
                                        tb_Progress_drawLine_phase.Text = this.FindResource("Str_lb_operation6").ToString();
                                        cv_drawLine5.Visibility = Visibility.Hidden;
                                        cv_drawLine6.Visibility = Visibility.Visible;
                                    }
                                    else if (PointInTriangle(temPoint, pright0, pright1, pright2) || PointInTriangle(temPoint, pleft0, pleft1, pleft2))
                                    {
                                        Log.RecordLogWriter("[5th line]: " + countLog++ + ". Draw of line is over range.", true);
                                        errorOperation = true;
                                    }
                                    else
                                    {
                                        Log.RecordLogWriter("[5th line]: " + countLog++ + ". The last position is not in the correct area.\nThe last position:(" + p.X + "," + p.Y + ")", true);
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
                                if (checkflag_start == true && checkflag_middle == true)
                                {
                                    // Top-right to bottom-left diagonal: passes when the lift X is
                                    // at most 16383 and the last sample lies outside both
                                    // triangles. This is the last stroke. drawStep becomes result,
                                    // so later ticks match no case, and the outcome now rests on
                                    // the two click flags.
                                    if (pLast.X <= pright0.X && (!(PointInTriangle(temPoint, pright0, pright1, pright2))) && (!(PointInTriangle(temPoint, pleft0, pleft1, pleft2))))
                                    {
                                        Log.RecordLogWriter("[6th line]: Drawing test is success.");
                                        countLog = 0;
                                        sFeedback_Fail_Line = "";
                                        drawStep = Enum_DrawStep.result;
                                        //Animation and Description
                                        //2. Result of drawing
                                        drawComplete = "Pass";
                                        file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Step3 testing result is pass." + "\n";  //add log //mod Standardize Time Format //add English log output
                                        file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Finish testing." + "\n";  //add log //mod Standardize Time Format //add English log output
                                        //Disable Animation
                                        step_rightTop.Stop();
                                        img_Hand.Visibility = Visibility.Hidden;
                                        cv_drawLine6.Visibility = Visibility.Hidden;
                                        tb_Progress_drawLine_phase.Visibility = Visibility.Hidden;
                                        tb_Progress_drawLine_phase.Focusable = false;
                                        tb_description.Visibility = Visibility.Hidden;
                                        // Six passed strokes are not enough on their own: a press
                                        // skipped with bt_notWork left its flag false. In that
                                        // case the fail panel is shown and the feedback line
                                        // carries that step's code.
                                        if (right_click && left_click)
                                        {
                                            sFeedback_Fail_RightClick = "";
                                            sFeedback_Fail_LeftClick = "";
                                            //clear color
                                            //set color
                                            cv_resultSucessful.Visibility = Visibility.Visible;
                                            //Description
                                            tb_resultTittle.Visibility = Visibility.Visible;
                                            tb_resultTittle.Text = this.FindResource("Str_lb_testSucessful").ToString();
                                            tb_resultTittle.Focusable = true;
                                            tb_resultDescription.Visibility = Visibility.Visible;
                                            tb_resultDescription.Text = this.FindResource("Str_lb_tips_Sucessful").ToString();
                                            tb_resultDescription.Focusable = true;
                                            bt_BackToMain.Visibility = Visibility.Visible;
                                            bt_notWork.Visibility = Visibility.Hidden;
                                            //Create file
                                            CreateLog();
                                        }
                                        else
                                        {
                                            string feedback = sFeedback_Fail_RightClick + "," + sFeedback_Fail_LeftClick;
                                            try
                                            {
                                                Log.RecordLogWriter("Feedback result : " + feedback);
                                            } catch { }
                                            //set color
                                            cv_resultFail.Visibility = Visibility.Visible;
                                            //Description
                                            tb_resultTittle.Visibility = Visibility.Visible;
                                            tb_resultTittle.Text = this.FindResource("Str_lb_testFail").ToString();
                                            tb_resultTittle.Focusable = true;
                                            tb_resultDescription.Visibility = Visibility.Visible;
                                            tb_resultDescription.Text = this.FindResource("Str_lb_tips_Fail").ToString();
                                            tb_resultDescription.Focusable = true;
                                            bt_notWork.Visibility = Visibility.Hidden;
                                            bt_BackToMain.Visibility = Visibility.Visible;
                                            //Create file
                                            CreateLog();
                                        }


                                    }
                                    else if (PointInTriangle(temPoint, pright0, pright1, pright2) || PointInTriangle(temPoint, pleft0, pleft1, pleft2))
                                    {
                                        Log.RecordLogWriter("[6th line]: " + countLog++ + ". Draw of line is over range.", true);
                                    }
                                    else
                                    {
                                        Log.RecordLogWriter("[6th line]: " + countLog++ + ". The last position is not in the correct area.\nThe last position:(" + p.X + "," + p.Y + ")", true);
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
                        }
                        // After each judged lift, prePoint and temPoint are left on the same
                        // corner that this stroke's case chose.
                        prePoint.X = temPoint.X;
                        prePoint.Y = temPoint.Y;
                    }

                }
                else if (contactBreak == "1")
                {
                    // Start coordinates are taken only when both replies differ from "-1". The
                    // previous sample moves to prePoint before temPoint receives the new position.
                    startPointX(out str_startX);
                    startPointY(out str_startY);
                    if (str_startX != "-1" && str_startY != "-1")
                    {
                        pStart.X = int.Parse(str_startX);
                        pStart.Y = int.Parse(str_startY);
                    }
                    positionX(out str_pointX);
                    positionY(out str_pointY);
                    p.X = int.Parse(str_pointX);
                    p.Y = int.Parse(str_pointY);
                    prePoint.X = temPoint.X;
                    prePoint.Y = temPoint.Y;
                    temPoint.X = p.X;
                    temPoint.Y = p.Y;
                    operation(drawStep);
                    switch (drawStep)
                    {
                        case Enum_DrawStep.L_1:
                            // Runs only while no error is pending. The first in-strip sample
                            // decides the start, which needs a known start Y within the top fifth
                            // (0.2 × 65535 = 13107). A sample with X above 13107 is over range at
                            // any point. A sample with Y strictly between 13107 and 52428 sets the
                            // middle flag. For example, a start at (5000, 8000) followed by
                            // samples at X 6000 with Y rising past 30000 sets both flags.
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
                                else if (!checkflag_middle && p.X <= range.endB.X && (p.Y > range.endB.Y * 0.2) && (p.Y < range.endB.Y * 0.8))
                                {
                                    checkflag_middle = true;
                                }
                            }
                            break;
                        case Enum_DrawStep.L_2:
                            // Top strip, with the axes of L_1 swapped. The start X must lie within
                            // 13107, every sample's Y must stay at or below 13107, and the middle
                            // flag needs X between 13107 and 52428.
                            if (!errorOperation)
                            {
                                if (!checkflag_start && p.Y <= range.endB.Y)
                                {
                                    if (pStart.X <= range.endB.X * 0.2 && p.Y <= range.endB.Y)
                                    {
                                        checkflag_start = true;
                                    }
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
                                else if (!checkflag_middle && p.Y <= range.endB.Y && (p.X > range.endB.X * 0.2) && (p.X < range.endB.X * 0.8))
                                {
                                    checkflag_middle = true;
                                }
                            }
                            break;
                        case Enum_DrawStep.L_3:
                            // Right strip: samples must keep X at or above 52428, the known start
                            // Y must be in the top fifth, and the middle band is Y between 13107
                            // and 52428.
                            if (!errorOperation)
                            {
                                if (!checkflag_start && p.X >= range.endA.X)
                                {
                                    if (pStart.Y != -1 && pStart.Y <= range.endB.Y * 0.2)
                                    {
                                        checkflag_start = true;
                                    }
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
                                else if (!checkflag_middle && p.X >= range.endA.X && (p.Y > range.endB.Y * 0.2) && (p.Y < range.endB.Y * 0.8))
                                {
                                    checkflag_middle = true;
                                }
                            }
                            break;
                        case Enum_DrawStep.L_4:
                            // Bottom strip: samples must keep Y at or above 52428, the start X
                            // must be in the left fifth, and the middle band is X between 13107
                            // and 52428.
                            if (!errorOperation)
                            {
                                if (!checkflag_start && p.Y >= range.endA.Y)
                                {
                                    if (pStart.X <= range.endB.X * 0.2 && p.Y >= range.endA.Y)
                                    {
                                        checkflag_start = true;
                                    }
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
                                else if (!checkflag_middle && p.Y >= range.endA.Y && (p.X > range.endB.X * 0.2) && (p.X < range.endB.X * 0.8))
                                {
                                    checkflag_middle = true;
                                }
                            }
                            break;
                        case Enum_DrawStep.L_5:
                            // Diagonal: the first sample outside both triangles sets the start,
                            // provided the stroke began at X ≤ 16383. While outside, a sample with
                            // X between 0.35 × 65535 ≈ 22937 and 0.75 × 65535 ≈ 49151 sets the
                            // middle flag. A sample inside either triangle is over range.
                            if (!errorOperation)
                            {
                                if (!checkflag_start && (!PointInTriangle(temPoint, pright0, pright1, pright2)) && (!PointInTriangle(temPoint, pleft0, pleft1, pleft2)))
                                {
                                    if (pStart.X <= pright0.X)
                                    {
                                        checkflag_start = true;
                                    }
                                    else
                                    {
                                        Log.RecordLogWriter("[5th line]: " + countLog++ + ". The start position is not in right area.", true);
                                        errorOperation = true;
                                    }

                                }
                                else if (!checkflag_middle && (!PointInTriangle(temPoint, pright0, pright1, pright2)) && (!PointInTriangle(temPoint, pleft0, pleft1, pleft2)))
                                {
                                    if (temPoint.X >= pright1.X * 0.35 && temPoint.X <= pright1.X * 0.75)
                                    {
                                        checkflag_middle = true;
                                    }
                                }
                                else if (PointInTriangle(temPoint, pright0, pright1, pright2) || PointInTriangle(temPoint, pleft0, pleft1, pleft2))
                                {
                                    Log.RecordLogWriter("[5th line]: " + countLog++ + ". Draw of line is over range.", true);
                                    errorOperation = true;
                                }
                            }
                            break;
                        case Enum_DrawStep.L_6:
                            // Mirror diagonal: the start needs X ≥ 49151 (pleft2.X), while the
                            // middle band and the triangle test match L_5.
                            if (!errorOperation)
                            {
                                if (!checkflag_start && (!PointInTriangle(temPoint, pright0, pright1, pright2)) && (!PointInTriangle(temPoint, pleft0, pleft1, pleft2)))
                                {
                                    if (pStart.X >= pleft2.X)
                                    {
                                        checkflag_start = true;
                                    }
                                    else
                                    {
                                        Log.RecordLogWriter("[6th line]: " + countLog++ + ". The start position is not in right area.", true);
                                        errorOperation = true;
                                    }
                                }
                                else if (!checkflag_middle && (!PointInTriangle(temPoint, pright0, pright1, pright2)) && (!PointInTriangle(temPoint, pleft0, pleft1, pleft2)))
                                {
                                    if (temPoint.X >= pright1.X * 0.35 && temPoint.X <= pright1.X * 0.75)
                                    {
                                        checkflag_middle = true;
                                    }
                                }
                                else if (PointInTriangle(temPoint, pright0, pright1, pright2) || PointInTriangle(temPoint, pleft0, pleft1, pleft2))
                                {
                                    Log.RecordLogWriter("[6th line]: " + countLog++ + ". Drawing line is over range.", true);
                                    errorOperation = true;
                                }
                            }
                            break;
                        default: break;
                    }
                }
                // Whenever errorOperation is true at the end of a tick, both flags are dropped, so
                // a stroke that strayed cannot pass at its lift.
                if (errorOperation)
                {
                    checkflag_start = false;
                    checkflag_middle = false;
                }
            }
        }
        /*********************************/
        private void HideAnimation()
        {
            // Stops all six storyboards, hides the hand and the path images, and resets the phase
            // text to the first stroke. It also stops the timer and the mouse hook, which ends all
            // input handling until the popup is shown again.
            step_left.Stop();
            step_top.Stop();
            step_right.Stop();
            step_bottom.Stop();
            step_leftTop.Stop();
            step_rightTop.Stop();
            //Hide Hand
            img_Hand.Visibility = Visibility.Hidden;
            //Hide dragLine
            //Hide pathImage
            cv_drawLine1.Visibility = Visibility.Hidden;
            cv_drawLine2.Visibility = Visibility.Hidden;
            cv_drawLine3.Visibility = Visibility.Hidden;
            cv_drawLine4.Visibility = Visibility.Hidden;
            cv_drawLine5.Visibility = Visibility.Hidden;
            cv_drawLine6.Visibility = Visibility.Hidden;
            tb_Progress_drawLine_phase.Visibility = Visibility.Hidden;
            tb_Progress_drawLine_phase.Text = this.FindResource("Str_lb_operation1").ToString();
            tb_Progress_drawLine_phase.Focusable = false;
            tb_description.Visibility = Visibility.Hidden;
            dispatcherTimer.Stop();
            MouseHook_Quit();
        }
        private void HideResult()
        {
            // Hides the result panels and returns the flags, counters and step panels to the first
            // step, waiting for a right press. The log text, file_result and failure codes are not
            // touched, so the close handlers can still read them afterwards.
            cv_resultSucessful.Visibility = Visibility.Hidden;
            cv_resultFail.Visibility = Visibility.Hidden;
            tb_resultTittle.Visibility = Visibility.Hidden;
            tb_resultTittle.Focusable = false;
            tb_resultDescription.Visibility = Visibility.Hidden;
            tb_resultDescription.Focusable = false;
            bt_BackToMain.Visibility = Visibility.Hidden;
            bt_notWork.Visibility = Visibility.Visible;
            // Re- Setting
            drawStep = Enum_DrawStep.L_1;
            checkflag_start = false;
            checkflag_middle = false;
            errorOperation = true;
            resultFlag = 1;
            tempFlag = 1;
            count_nextStep = 0;
            right_click = false;
            left_click = false;
            tb_Progress_step1.Style = (Style)FindResource("tb_Current_Step_Tittle");
            tb_Progress_step2.Style = (Style)FindResource("tb_Normal_Step_Tittle");
            tb_Progress_step3.Style = (Style)FindResource("tb_Normal_Step_Tittle");
            cv_leftClick.Visibility =  Visibility.Hidden;
            cv_rightClick.Visibility = Visibility.Visible;
            tb_description.Visibility = Visibility.Visible;
            tb_description.Text = this.FindResource("Str_lb_tips1").ToString();
            countLog = 0;
        }

        /// <summary>
        /// Reacts to the popup page's visibility rather than to e. On show, the log text is cleared
        /// and opened with a start line, a new hook is started with its handlers attached, and
        /// Touchpad_program begins polling and the native reader. On hide or collapse, the native
        /// program is told to exit; if that throws, the exit log line is skipped.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataCenter._HD_Diag.pop_Touchpad_Page.Visibility == Visibility.Visible)
            {
                CleanLogVar();
                file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Start testing" + "\n";  //add log //mod Standardize Time Format //add English log output
                // A fresh hook for each showing; HideAnimation stopped the previous one.
                mh = new MouseHook();
                mh.Start();
                mh.MouseClickEvent += new MouseHook.MouseClickHandler(mh_MouseClickEvent);
                mh.MouseDownEvent += new MouseHook.MouseDownHandler(mh_MouseDownEvent); 
                mh.MouseUpEvent += new MouseHook.MouseUpHandler(mh_MouseUpEvent); 
                mh.MouseMoveEvent += new MouseHook.MouseMoveHandler(mh_MouseMoveEvent);
                Touchpad_program();
                tb_description.Text = this.FindResource("Str_lb_tips1").ToString();
                Log.RecordLogWriter("Start test.");
            }
            else
            {
                if (DataCenter._HD_Diag.pop_Touchpad_Page.Visibility == Visibility.Hidden || DataCenter._HD_Diag.pop_Touchpad_Page.Visibility == Visibility.Collapsed)
                {
                    try
                    {
                        AT_exitProgram();
                        Log.RecordLogWriter("Exit program.");
                    }
                    catch(Exception)
                    {
                        return;
                    }
                }
            }
        }
        /* Animations*/
        private void AnimatingControl_Loaded(object sender, RoutedEventArgs e)
        {
            // FindResource throws when a key cannot be found, and the as cast yields null when the
            // resource is not a Storyboard.
            step_left =
          this.FindResource("step_left") as Storyboard;
            step_top =
            this.FindResource("step_top") as Storyboard;
            step_right =
            this.FindResource("step_right") as Storyboard;
            step_bottom =
            this.FindResource("step_bottom") as Storyboard;
            step_leftTop =
            this.FindResource("step_leftTop") as Storyboard;
            step_rightTop =
            this.FindResource("step_rightTop") as Storyboard;
        } 
        /*********************************************/
        // 結果與跳出Btn動作
        public void bt_BackToMain_Click(object sender, EventArgs e)
        {
            // Closes a finished test and reports it. The main page is told to check the newest
            // touchpad history file and shows the pass badge by default. Only a file_result of
            // "Failed" switches to the fail badge and records the fail entry, plus one entry per
            // stored code.
            HideAnimation();
            HideResult();
            DataCenter._HD_Diag.pop_Touchpad_Page.Visibility = Visibility.Hidden;
            // log_name receives the file name found for "Touchpad" and is handed to the main
            // page's Check_File.
            log_name = DataCenter.check_File.Get_File_Name("Touchpad");
            DataCenter._HD_Diag.Check_File("Touchpad", log_name);
            DataCenter._HD_Diag.Touchpad_Result_P.Visibility = Visibility.Visible;
            DataCenter._HD_Diag.Touchpad_Result_F.Visibility = Visibility.Collapsed;
            DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Click"); //Merge from 7.3.0.0
            //Merge from Modern UI
            if (file_result == "Failed")
            {
                DataCenter._HD_Diag.Fail_info.Visibility = Visibility.Visible;
                DataCenter._HD_Diag.Touchpad_Result_P.Visibility = Visibility.Collapsed;
                DataCenter._HD_Diag.Touchpad_Result_F.Visibility = Visibility.Visible;
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Fail");
                if (sFeedback_Fail_RightClick != "")
                {
                    DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Fail_R");
                }
                if (sFeedback_Fail_LeftClick != "")
                {
                    DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Fail_L");
                }
                if (sFeedback_Fail_Line != "")
                {
                    // Only the first digit that matches is used, checked from 1 upward: "TP_L_5"
                    // records Fail_5.
                    if (sFeedback_Fail_Line.Contains("1"))
                    {
                        DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Fail_1");
                    }
                    else if (sFeedback_Fail_Line.Contains("2"))
                    {
                        DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Fail_2");
                    }
                    else if (sFeedback_Fail_Line.Contains("3"))
                    {
                        DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Fail_3");
                    }
                    else if (sFeedback_Fail_Line.Contains("4"))
                    {
                        DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Fail_4");
                    }
                    else if (sFeedback_Fail_Line.Contains("5"))
                    {
                        DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Fail_5");
                    }
                    else if (sFeedback_Fail_Line.Contains("6"))
                    {
                        DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Fail_6");
                    }
                }
            }
            else
            {
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Pass");
            }
            // The log variables are cleared only at this point, because the check above still
            // needed file_result.
            CleanLogVar();
            CleanDCLogVar();
            DataCenter.GTD.Working_End(); //Merge from 7.3.0.0
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);            
        }
        /// <summary>
        /// Handles the popup's close button. If drawComplete is still empty, the drawing neither
        /// passed nor was given up, so the run is logged as Cancelled and nothing is reported to
        /// the main page. Otherwise the result is reported the same way as in bt_BackToMain_Click.
        /// </summary>
        private void bt_popClose_Click(object sender, RoutedEventArgs e)
        {
            HideAnimation();
            HideResult();
            DataCenter._HD_Diag.pop_Touchpad_Page.Visibility = Visibility.Hidden;
            // Example: closing during stroke 3 after both presses passed gives clickComplete Pass
            // and drawComplete Cancelled, so CreateLog names the file with Cancelled.
            if (drawComplete=="")
            {
                drawComplete = "Cancelled";
                file_context += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Cancelled the program." + "\n";  //add log //mod Standardize Time Format  //add English log output
                //Create file
                CreateLog();
            }
            else
            {
                log_name = DataCenter.check_File.Get_File_Name("Touchpad");
                DataCenter._HD_Diag.Check_File("Touchpad", log_name);
                DataCenter._HD_Diag.Touchpad_Result_P.Visibility = Visibility.Visible;
                DataCenter._HD_Diag.Touchpad_Result_F.Visibility = Visibility.Collapsed;
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Click");
                //Merge from Modern UI
                if (file_result == "Failed")
                {
                    DataCenter._HD_Diag.Fail_info.Visibility = Visibility.Visible;
                    DataCenter._HD_Diag.Touchpad_Result_P.Visibility = Visibility.Collapsed;
                    DataCenter._HD_Diag.Touchpad_Result_F.Visibility = Visibility.Visible;
                    DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Fail");
                    if (sFeedback_Fail_RightClick != "")
                    {
                        DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Fail_R");
                    }
                    if (sFeedback_Fail_LeftClick != "")
                    {
                        DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Fail_L");
                    }
                    if (sFeedback_Fail_Line != "")
                    {
                        if (sFeedback_Fail_Line.Contains("1"))
                        {
                            DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Fail_1");
                        }
                        else if (sFeedback_Fail_Line.Contains("2"))
                        {
                            DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Fail_2");
                        }
                        else if (sFeedback_Fail_Line.Contains("3"))
                        {
                            DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Fail_3");
                        }
                        else if (sFeedback_Fail_Line.Contains("4"))
                        {
                            DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Fail_4");
                        }
                        else if (sFeedback_Fail_Line.Contains("5"))
                        {
                            DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Fail_5");
                        }
                        else if (sFeedback_Fail_Line.Contains("6"))
                        {
                            DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Fail_6");
                        }
                    }
                }
                else
                {
                    DataCenter.DS.Data_ActionData("Hardware Diagnosis_Touchpad_Pass");
                }
            }
            // Clearing comes after both branches, so the report above can still read file_result
            // and the failure codes.
            CleanLogVar();
            CleanDCLogVar();
            DataCenter.GTD.Working_End(); //Merge from 7.3.0.0
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }
    }
}
