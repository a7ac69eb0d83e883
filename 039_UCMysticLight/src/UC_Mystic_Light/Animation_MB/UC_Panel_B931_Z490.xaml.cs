/*
 * Two WPF user controls each turn a numeric style index into a lighting preview by looking the
 * index up in a name table and using the name as a resource key. A name that starts with
 * "Animations" is treated as a Storyboard. The old storyboard is stopped, the "Animation" element
 * is shown after a 10 ms pause, and the new storyboard is begun. Any other name is treated as a
 * Style. It is applied to the zone shapes, with Tag set to "Stop" before the swap and "Start"
 * after it. Each control keeps the running storyboard in a one-slot array so that the next call
 * can stop it. A pure black input color makes every fill transparent. UC_Panel_B931_Z490 also
 * reads the all-zones flag and the per-zone colors from MainData.main_window.
 */
#region Using Directives
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Application = System.Windows.Application;
using Panel = System.Windows.Controls.Panel;
using Color = System.Windows.Media.Color;
using Brushes = System.Windows.Media.Brushes;
using Brush = System.Windows.Media.Brush;
#endregion

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_B931_Z490 : System.Windows.Controls.UserControl
    {
        #region MEMBER VARIABLE (멤버 변수 관리)

        // 애니메이션 Story Board
        System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[1];

        // 애니메이션 Delay Time(msec)
        int SleepTime = 10;

        // Style Resource Item
        System.Windows.Style StyleResource;

        /// <summary>
        /// In_StyleIndex indexes this table, and the chosen string is used both to pick the path
        /// and as the resource key. An index outside 0..20 throws IndexOutOfRangeException at the
        /// first lookup. Indices 17 and 19 share "Animation_MusicPOP", and 18 and 20 share
        /// "Animation_Music", so each pair behaves the same.
        /// </summary>
        string[] ItemStylesName = {
            /*00 Animation_Off*/ "Animation_Off",
            /*01 Animation_Default*/ "Animations_Default",
            /*02 Animation_NoAnimation*/ "Animation_NoAnimation",
            /*03 Animation_Breathing*/ "Animation_Breathing",
            /*04 Animation_Flashing*/ "Animation_Flashing",
            /*05 Animation_Doubleflashing*/ "Animation_Doubleflashing",
            /*06 Animation_Visor*/ "Animations_JCORSAIR_Visor",
            /*07 Animation_Stack*/ "Animations_Stack",
            /*08 Animation_Marquee*/ "Animations_JCORSAIR_Marquee",
            /*09 Animation_CPUTemp*/ "Animation_CPUTemp",
            /*10 Animation_Meteor*/ "Animations_Meteor",
            /*11 Animation_Lighting*/ "Animations_Lighting",
            /*12 Animation_ColorCycle*/ "Animations_Rainbow",
            /*13 Animation_ColorRing*/ "Animations_ColorRing",
            /*14 Animation_ColorShift*/ "Animations_JCORSAIR_ColorShift",
            /*15 Animation_Random*/ "Animation_Random",
            /*16 Animation_POP*/ "Animations_POP",
            /*17 Animation_MusicPOP*/ "Animation_MusicPOP",
            /*18 Animation_Music*/ "Animation_Music",
            /*19 Animation_MusicStrobe*/ "Animation_MusicPOP",
            /*20 Animation_MusicStrobe*/ "Animation_Music"
        };

        #endregion

        #region CONSTRUCTOR (생성자)
        // 생성자
        public UC_Panel_B931_Z490()
        {
            // 컨트롤 생성
            InitializeComponent();
        }
        #endregion
        #region UC FUNCTION (사용자 함수)

        // 스타일 효과
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // 멀티 Zone(IN_Area = 0)이 아니면 Exit!
            if (In_Area > 0)
            {
                // Only an In_Area of 0 or below gets past this point. Because Array_Storyboard has
                // one slot, 0 is the only area index that is later used to reach it.
                return;
            }

            // 블랙 Color이면 Opacity = 0
            byte Opacity = 255;
            // In_ColorValue must hold at least three bytes; a null or shorter array throws here.
            // Only pure black counts: (0,0,0) gives alpha 0 and (0,0,1) gives alpha 255. This
            // alpha is shared by every fill below, including the multi-color fills, so a black
            // input also hides those zones.
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
            {
                Opacity = 0;
            }

            // 애니메이션 숨김
            Animation.Visibility = Visibility.Hidden;

            // 애니메이션 이펙트이면
            if (ItemStylesName[In_StyleIndex].IndexOf(@"Animations") == 0)
            {
                // 일정 시간 대기(Thred Sleep)
                System.Threading.Thread.Sleep(SleepTime);

                // 플래쉬 시작=ON
                Zone1_flash.Opacity = 1;
                // The flash layers are shown for every storyboard name before any storyboard is
                // picked. The Style path sets them back to 0.
                Zone2_flash.Opacity = 1;
                Zone3_flash.Opacity = 1;
                Zone3_Dragon_flash.Opacity = 1;
                Zone4_flash.Opacity = 1;
                Zone5_flash.Opacity = 1;

                // 애니메이션 색상인 경우
                if ((!(ItemStylesName[In_StyleIndex]).Equals("Animations_Rainbow")) &&
                    (!(ItemStylesName[In_StyleIndex]).Equals("Animations_Lighting")) &&
                    (!(ItemStylesName[In_StyleIndex]).Equals("Animations_Default")) &&
                    (!(ItemStylesName[In_StyleIndex]).Equals("Animations_ColorRing")) &&
                    (!(ItemStylesName[In_StyleIndex]).Equals("Animations_JCORSAIR_ColorShift")) &&
                    (!(ItemStylesName[In_StyleIndex]).Equals("Animations_JCORSAIR_Visor")) &&
                    (!(ItemStylesName[In_StyleIndex]).Equals("Animations_Pop")))
                {
                    // In_StyleIndex = Zone 별 애니메이션 이름 저장
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        // Only these three names recolor a zone group. Stack recolors Zone11 to
                        // Zone15 plus Zone3_Dragon2, Meteor recolors Zone6 to Zone10 plus
                        // Zone3_Dragon1, and Marquee recolors Zone21 to Zone25 plus Zone3_Dragon4.
                        // Every other storyboard name reaches the default case and leaves the
                        // fills as they were.
                        case "Animations_Stack": Zone11.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Zone12.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Zone13.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Zone14.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Zone15.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Zone3_Dragon2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); break;
                        case "Animations_Meteor": Zone6.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Zone7.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Zone8.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Zone9.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Zone10.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Zone3_Dragon1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); break;
                        case "Animations_JCORSAIR_Marquee": Zone21.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Zone22.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Zone23.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Zone24.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Zone25.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Zone3_Dragon4.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); break;
                        default: break;
                    }
                }
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // The key carries an area suffix, e.g. "Animations_Lighting" + "_" + 0 gives
                    // "Animations_Lighting_0". A missing resource yields null, and Begin is
                    // skipped. The Animation grid was hidden above and stays hidden on this path.
                    // The storyboard already in the slot is stopped before it is replaced.
                    if (In_Area < 0)
                    {
                        // After the entry guard, In_Area here is 0 or negative. A negative value
                        // leaves without stopping or starting any storyboard.
                        return;
                    }
                    if (Array_Storyboard[In_Area] != null)
                    {
                        Array_Storyboard[In_Area].Stop();
                    }
                    Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area) as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[In_Area] != null)
                    {
                        Array_Storyboard[In_Area].Begin();
                    }
                }
                else
                {
                    // 이전 애니메이션 정지
                    for (int Index = 0; Index < Array_Storyboard.Length; Index++)
                    {
                        // Every slot is stopped, including a Lighting storyboard started by an
                        // earlier call, so only the one begun below is running after this call.
                        if (Array_Storyboard[Index] != null)
                        {
                            Array_Storyboard[Index].Stop();
                        }
                    }

                    // 일정 시간 대기(Thred Sleep)
                    System.Threading.Thread.Sleep(SleepTime);
                    // The grid is shown only after the old storyboards have stopped and the pause
                    // has passed. The Lighting branch never shows it.
                    Animation.Visibility = Visibility.Visible;

                    // Find 새로운 애니메이션
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Media.Animation.Storyboard;
                    // If the key is not found, the slot becomes null, so the next call has nothing
                    // to stop. The grid stays visible with nothing begun.
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                }
            }
            else
            {
                // 플래쉬 끔
                Zone1_flash.Opacity = 0;
                // The Style path turns off all six flash layers and leaves the Animation grid
                // hidden, whatever storyboard ran before.
                Zone2_flash.Opacity = 0;
                Zone3_flash.Opacity = 0;
                Zone3_Dragon_flash.Opacity = 0;
                Zone4_flash.Opacity = 0;
                Zone5_flash.Opacity = 0;
                // Style Resource
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Style;

                // 이전 애니메이션 정지
                if (In_Area > -1)
                {
                    // Because positive areas returned at entry, this is reached only with In_Area
                    // 0, meaning slot 0. A negative In_Area skips the stop, the recolor and the
                    // restyle, so only the flash-off and the Style lookup take effect.
                    if (Array_Storyboard[In_Area] != null)
                    {
                        Array_Storyboard[In_Area].Stop();
                    }

                    //In_StyleIndex = Zone 별 애니메이션 이름 저장
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animation_NoAnimation":
                        case "Animation_Breathing":
                        case "Animation_Flashing":
                        case "Animation_Doubleflashing":
                            // These four styles follow the main window's all-zones flag. When it
                            // is true, all zones share In_ColorValue. When it is false, each zone
                            // takes its own row of Array_MultiColorValue. For example, index 3
                            // ("Animation_Breathing") with the flag off gives Zone4 the color from
                            // row 3.
                            if (MainData.main_window.bColorsAll)
                            {
                                Zone1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Zone2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Zone3.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Zone4.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Zone5.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Zone3_Dragon.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            }
                            else
                            {
                                // Row i is read as R, G, B for Zone(i+1), so Array_MultiColorValue
                                // needs at least five rows of three bytes. The alpha still comes
                                // from In_ColorValue, not from these rows.
                                Zone1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                                Zone2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                                Zone3.Fill = new SolidColorBrush(Color.FromArgb(Opacity, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                                Zone4.Fill = new SolidColorBrush(Color.FromArgb(Opacity, MainData.main_window.Array_MultiColorValue[3][0], MainData.main_window.Array_MultiColorValue[3][1], MainData.main_window.Array_MultiColorValue[3][2]));
                                Zone5.Fill = new SolidColorBrush(Color.FromArgb(Opacity, MainData.main_window.Array_MultiColorValue[4][0], MainData.main_window.Array_MultiColorValue[4][1], MainData.main_window.Array_MultiColorValue[4][2]));
                                // Zone3_Dragon reuses row 2, the same row as Zone3, so the two
                                // always match in multi-color mode.
                                Zone3_Dragon.Fill = new SolidColorBrush(Color.FromArgb(Opacity, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                            }
                            break;
                        default:
                            // The remaining Style names come here: Animation_Off,
                            // Animation_CPUTemp, Animation_Random, Animation_MusicPOP and
                            // Animation_Music. All six zones take the single input color.
                            Zone1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone3.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone4.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone5.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone3_Dragon.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }

                    // If the Style key is not found, the fills above are still updated, but each
                    // zone keeps its old Style and Tag.
                    if (StyleResource != null)
                    {
                        // The sequence is: Tag set to "Stop" on all six zones, a pause, the Style
                        // assigned, then Tag set to "Start". Keeping this order means the new
                        // Style is already in place when Tag reads "Start".
                        Zone1.Tag = "Stop";
                        Zone2.Tag = "Stop";
                        Zone3.Tag = "Stop";
                        Zone4.Tag = "Stop";
                        Zone5.Tag = "Stop";
                        Zone3_Dragon.Tag = "Stop";

                        // The sleep blocks the calling thread for SleepTime milliseconds. That
                        // thread must own these controls, since they are changed directly, so the
                        // UI does not respond during the pause.
                        System.Threading.Thread.Sleep(SleepTime);

                        Zone1.Style = StyleResource;
                        Zone2.Style = StyleResource;
                        Zone3.Style = StyleResource;
                        Zone4.Style = StyleResource;
                        Zone5.Style = StyleResource;
                        Zone3_Dragon.Style = StyleResource;

                        Zone1.Tag = "Start";
                        Zone2.Tag = "Start";
                        Zone3.Tag = "Start";
                        Zone4.Tag = "Start";
                        Zone5.Tag = "Start";
                        Zone3_Dragon.Tag = "Start";


                    }
                }
            }
        }

        #endregion
    }



    public partial class UC_Panel_B936_1 : System.Windows.Controls.UserControl
    {
        #region MEMBER VARIABLE (멤버 변수 관리)

        // 애니메이션 Story Board
        System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[1];

        // 애니메이션 Delay Time(msec)
        int SleepTime = 10;

        // Style Resource Item
        System.Windows.Style StyleResource;

        /// <summary>
        /// Indices 4 ("Animations_Rainbow") and 8 ("Animations_Random") take the storyboard path,
        /// and every other index takes the Style path. Valid indices are 0..8; any other value
        /// throws at the lookup.
        /// </summary>
        string[] ItemStylesName = {
            /*00 Animation_Off*/ "Animation_Off",
            /*01 Animation_Default*/ "Animation_Default",
            /*02 Animation_NoAnimation*/ "Animation_NoAnimation",
            /*03 Animation_Breathing*/ "Animation_Breathing",
            /*04 Animation_ColorCycle*/ "Animations_Rainbow",
            /*05 Animation_MusicStrobe*/ "Animation_Music",
            /*06 Animation_Flashing*/ "Animation_Flashing",
            /*07 Animation_Doubleflashing*/ "Animation_Doubleflashing",
            /*08 Animation_Random*/ "Animations_Random" 
        };

        #endregion

        #region CONSTRUCTOR (생성자)
        // 생성자
        public UC_Panel_B936_1()
        {
            // 컨트롤 생성
            InitializeComponent();
        }
        #endregion
        #region UC FUNCTION (사용자 함수)
        // 스타일 효과
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // This control stops every stored storyboard at the start of each call, whichever path
            // follows. It has no area guard, so every call affects the whole panel.
            for (int Index = 0; Index < Array_Storyboard.Length; Index++)
            {
                if (Array_Storyboard[Index] != null)
                {
                    Array_Storyboard[Index].Stop();
                }
            }

            // 블랙 Color이면 Opacity = 0
            byte Opacity = 255;
            // The same black rule applies here. It also covers the white Default fill, so a black
            // input draws Default as transparent white.
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
            {
                Opacity = 0;
            }

            // 애니메이션 숨김
            Animation.Visibility = Visibility.Hidden;

            // 애니메이션 이펙트이면
            if (ItemStylesName[In_StyleIndex].IndexOf(@"Animations") == 0)
            {
                // 일정 시간 대기(Thred Sleep)
                System.Threading.Thread.Sleep(SleepTime);
                // The grid is shown after the pause, and slot 0 is then replaced. A missing
                // resource leaves the slot null.
                Animation.Visibility = Visibility.Visible;
                // Find 새로운 애니메이션
                Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Media.Animation.Storyboard;
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // Style Resource
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Style;

                // 이전 애니메이션 정지와 같이 해주기
                BasicStyle.Tag = "Stop";

                // 일정 시간 대기(Thred Sleep)
                System.Threading.Thread.Sleep(SleepTime);

                // 기본색 효과
                if (ItemStylesName[In_StyleIndex] == "Animation_Default")
                {
                    // Default has no Style of its own. It is drawn as white under the
                    // "Animation_NoAnimation" Style. For example, index 1 with (10,20,30) gives
                    // ARGB(255,255,255,255), while (0,0,0) gives alpha 0.
                    BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(Opacity, 255, 255, 255));
                    StyleResource = TryFindResource("Animation_NoAnimation") as System.Windows.Style;
                }
                else
                {
                    // Every other Style name fills BasicStyle with the input color, using the
                    // alpha worked out above.
                    BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }

                // If no Style is found, BasicStyle keeps its old Style and its Tag stays "Stop",
                // even though the fill has already changed.
                if (StyleResource != null)
                {
                    BasicStyle.Style = StyleResource;
                    // Tag is set to "Start" only after the Style has been assigned, matching the
                    // Stop, pause, Style, Start order used by the other control.
                    BasicStyle.Tag = "Start";
                }
            }
        }

        #endregion
    }
 }
