/*
 * Shows a board preview whose look follows the chosen lighting effect. The constructor sets up the
 * layout, then tries to swap in a replacement background image from a fixed folder. SetStyleEffect
 * does the work on each call. It first stops any running storyboard. It then picks a transparency
 * level from the color. Names that start with "Animations" tint a set of overlay shapes and start
 * a storyboard found by that name. Every other name tints four paths and applies a Style found by
 * that name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Management;
using System.Windows.Threading;
using Newtonsoft.Json;
using static UC_Mystic_Light.MainData;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_B924_B760.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_B924_B760 : UserControl
    {
        /// <summary>
        /// 是否有特效
        /// </summary>
        private Boolean Animations = false;
        /// <summary>
        /// 特效靜態元件資源
        /// </summary>
        private Style StyleResource = null;
        /// <summary>
        /// 特效動態元件資源
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[3];
        /// <summary>
        /// 不發光元件集合
        /// </summary>
        private List<Rectangle> listRest = new List<Rectangle>();
        /// <summary>
        /// RadioButton元件集合
        /// </summary>
        private List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Milliseconds passed to Thread.Sleep just before a storyboard starts or the path styles
        /// are swapped. It blocks whichever thread calls SetStyleEffect for that long on each call.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// 樣式名稱
        /// </summary>
        private String[] ItemStylesName = new String[] { "Animation_Off", "Animations_Default", "Animations_Rainbow",
                                                           "Animations_JCORSAIR_RainbowWave", "Animations_JCORSAIR_Clock", "Animations_Random",
                                                           "Animation_NoAnimation", "Animation_Breathing","Animations_Lightning", "Animations_JCORSAIR_Visor",
                                                           "Animation_Flashing", "Animations_RainbowFlashing", "Animations_Marquee",
                                                           "Animations_Meteor", "Animation_Music"
                                                          };

        /// <summary>
        /// 建構子
        /// </summary>
        public UC_Panel_B924_B760()
        {
            // Must run first, because it creates bg, the paths and the overlay shapes that the
            // rest of the class writes to.
            this.InitializeComponent();
            //判斷有無客製化圖片
            try
            {
                BitmapImage myBitmapImage = new BitmapImage();
                myBitmapImage.BeginInit();
                // OnLoad reads the whole file during EndInit. A missing or unreadable file
                // therefore fails inside this try, and the file is not kept open afterwards.
                myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                // Combine receives a folder string that is already joined by hand, so only the
                // file name is added by Combine itself.
                myBitmapImage.UriSource = new Uri(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_SPB", "B924_B760.png"));
                myBitmapImage.EndInit();

                // Reached only if the image loaded. On any failure the catch leaves the background
                // that InitializeComponent set.
                this.bg.Source = myBitmapImage;
            }
            catch
            {
                //系統預設
            }
        }

        /// <summary>
        /// 設定特效
        /// </summary>
        /// <param name="In_AllArea">是否全部區域</param>
        /// <param name="In_Area">若非全部區域，區域編號為何</param>
        /// <param name="In_StyleIndex">特效索引值</param>
        /// <param name="In_ColorValue">顏色值</param>
        public void SetStyleEffect(Boolean In_AllArea, int In_Area, int In_StyleIndex, Byte[] In_ColorValue)
        {
            //stop all animation
            for (int j = 0; j < this.Array_Storyboard.Length; j++)
                if (Array_Storyboard[j] != null)
                    this.Array_Storyboard[j].Stop();

            //特效不透明,全關閉
            Byte T0 = 153;
            // T0 is the alpha for the one shape drawn more faintly in each group, and T1 is the
            // alpha for the rest. For red (255,0,0), the faint shape gets alpha 153 and the others
            // get alpha 204.
            Byte T1 = 204;
            // Only the first three bytes are read, so In_ColorValue needs at least three entries.
            // Pure black turns into fully transparent fills rather than black ones, which hides
            // the lit areas.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                T0 = 0;
                T1 = 0;
            }

            // The overlay is hidden up front so that any name not starting with "Animations"
            // leaves it hidden. The storyboard branch shows it again.
            Animation.Visibility = Visibility.Hidden;
            // The match is on the prefix "Animations" with an s. For example, "Animation_Off" and
            // "Animation_Breathing" fall to the Style branch. In_StyleIndex must be from 0 to 14,
            // or the array lookup throws.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);
                #region 設定顏色區塊
                // Only four effects get colors here. Every other "Animations" effect keeps
                // whatever fills its shapes already have.
                switch (ItemStylesName[In_StyleIndex])
                {
                    case "Animations_Marquee":
                        V_Marquee.Fill = new SolidColorBrush(Color.FromArgb(T0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        V_Marquee1.Fill = new SolidColorBrush(Color.FromArgb(T1, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        V_Marquee2.Fill = new SolidColorBrush(Color.FromArgb(T1, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        V_Marquee3.Fill = new SolidColorBrush(Color.FromArgb(T1, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Meteor":
                        V_WaterDrop.Fill = new SolidColorBrush(Color.FromArgb(T0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        V_WaterDrop1.Fill = new SolidColorBrush(Color.FromArgb(T1, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        V_WaterDrop2.Fill = new SolidColorBrush(Color.FromArgb(T1, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        V_WaterDrop3.Fill = new SolidColorBrush(Color.FromArgb(T1, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    // Lightning ignores the chosen RGB and is always red. It still uses T0/T1, so
                    // black input hides it.
                    case "Animations_Lightning":
                        V_Lightning.Fill = new SolidColorBrush(Color.FromArgb(T0, 255, 0, 0));
                        V_Lightning1.Fill = new SolidColorBrush(Color.FromArgb(T1, 255, 0, 0));
                        V_Lightning2.Fill = new SolidColorBrush(Color.FromArgb(T1, 255, 0, 0));
                        V_Lightning3.Fill = new SolidColorBrush(Color.FromArgb(T1, 255, 0, 0));
                        break;
                    // Random tints all four overlay groups red, so whichever shapes its storyboard
                    // animates are already filled.
                    case "Animations_Random":
                        V_Marquee.Fill = new SolidColorBrush(Color.FromArgb(T0, 255, 0, 0));
                        V_Marquee1.Fill = new SolidColorBrush(Color.FromArgb(T1, 255, 0, 0));
                        V_Marquee2.Fill = new SolidColorBrush(Color.FromArgb(T1, 255, 0, 0));
                        V_Marquee3.Fill = new SolidColorBrush(Color.FromArgb(T1, 255, 0, 0));

                        V_WaterDrop.Fill = new SolidColorBrush(Color.FromArgb(T0, 255, 0, 0));
                        V_WaterDrop1.Fill = new SolidColorBrush(Color.FromArgb(T1, 255, 0, 0));
                        V_WaterDrop2.Fill = new SolidColorBrush(Color.FromArgb(T1, 255, 0, 0));
                        V_WaterDrop3.Fill = new SolidColorBrush(Color.FromArgb(T1, 255, 0, 0));

                        V_Lightning.Fill = new SolidColorBrush(Color.FromArgb(T0, 255, 0, 0));
                        V_Lightning1.Fill = new SolidColorBrush(Color.FromArgb(T1, 255, 0, 0));
                        V_Lightning2.Fill = new SolidColorBrush(Color.FromArgb(T1, 255, 0, 0));
                        V_Lightning3.Fill = new SolidColorBrush(Color.FromArgb(T1, 255, 0, 0));

                        V_Flashing_Breathing.Fill = new SolidColorBrush(Color.FromArgb(T0, 255, 0, 0));
                        V_Flashing_Breathing1.Fill = new SolidColorBrush(Color.FromArgb(T1, 255, 0, 0));
                        V_Flashing_Breathing2.Fill = new SolidColorBrush(Color.FromArgb(T1, 255, 0, 0));
                        V_Flashing_Breathing3.Fill = new SolidColorBrush(Color.FromArgb(T1, 255, 0, 0));
                        break;
                }
                #endregion
                // The overlay becomes visible even when the lookup below finds nothing, in which
                // case no storyboard runs.
                Animation.Visibility = Visibility.Visible;
                // Only slot 0 is filled in this class. The stop loop at the top still checks all
                // three slots. If the resource is missing or is not a Storyboard, the result is
                // null.
                this.Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                if (Array_Storyboard[0] != null)
                    this.Array_Storyboard[0].Begin();

            }
            else
            {
                // If the name is missing or is not a Style, the result is null and the paths keep
                // their current Style.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                #region 設定顏色區塊
                if (ItemStylesName[In_StyleIndex] == "Animation_NoAnimation" || ItemStylesName[In_StyleIndex] == "Animation_Breathing")
                {
                    // When In_AllArea is true, every path takes the one given color. A_Path3
                    // always uses T0, so it is drawn fainter than the other three.
                    if (In_AllArea)
                    {
                        A_Path1.Fill = new SolidColorBrush(Color.FromArgb(T1, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        A_Path2.Fill = new SolidColorBrush(Color.FromArgb(T1, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        A_Path3.Fill = new SolidColorBrush(Color.FromArgb(T0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        A_Path4.Fill = new SolidColorBrush(Color.FromArgb(T1, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    }
                    else
                    {//多區
                        // Per-area colors come from the main window, not from In_ColorValue, which
                        // here only decides transparency. Rows 0, 1, 1 and 2 go to paths 1 to 4,
                        // so A_Path2 and A_Path3 share the second color.
                        A_Path1.Fill = new SolidColorBrush(Color.FromArgb(T1, main_window.Array_B926MultiColorValue[0][0], main_window.Array_B926MultiColorValue[0][1], main_window.Array_B926MultiColorValue[0][2]));
                        A_Path2.Fill = new SolidColorBrush(Color.FromArgb(T1, main_window.Array_B926MultiColorValue[1][0], main_window.Array_B926MultiColorValue[1][1], main_window.Array_B926MultiColorValue[1][2]));
                        A_Path3.Fill = new SolidColorBrush(Color.FromArgb(T0, main_window.Array_B926MultiColorValue[1][0], main_window.Array_B926MultiColorValue[1][1], main_window.Array_B926MultiColorValue[1][2]));
                        A_Path4.Fill = new SolidColorBrush(Color.FromArgb(T1, main_window.Array_B926MultiColorValue[2][0], main_window.Array_B926MultiColorValue[2][1], main_window.Array_B926MultiColorValue[2][2]));
                    }
                }
                else
                {
                    // For every other non-storyboard style, In_AllArea does not matter and all
                    // paths use the given color.
                    A_Path1.Fill = new SolidColorBrush(Color.FromArgb(T1, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    A_Path2.Fill = new SolidColorBrush(Color.FromArgb(T1, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    A_Path3.Fill = new SolidColorBrush(Color.FromArgb(T0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    A_Path4.Fill = new SolidColorBrush(Color.FromArgb(T1, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }
                #endregion 
                // Fills are set before this check, so the colors change even when no matching
                // Style exists.
                if (StyleResource != null)
                {
                    // Setting "Stop" before the swap and "Start" after it means each path's Tag
                    // changes once the new Style is in place. This holds even if a path already
                    // had "Start" from an earlier call.
                    A_Path1.Tag = "Stop";
                    A_Path2.Tag = "Stop";
                    A_Path3.Tag = "Stop";
                    A_Path4.Tag = "Stop";
                    // The same pause as the storyboard branch, here taken between the "Stop" and
                    // the style swap.
                    Thread.Sleep(SleepTime);
                    // All four paths share the one Style instance found above.
                    A_Path1.Style = StyleResource;
                    A_Path2.Style = StyleResource;
                    A_Path3.Style = StyleResource;
                    A_Path4.Style = StyleResource;
                    A_Path1.Tag = "Start";
                    A_Path2.Tag = "Start";
                    A_Path3.Tag = "Start";
                    A_Path4.Tag = "Start";
                }
            }
        }
    }
}
