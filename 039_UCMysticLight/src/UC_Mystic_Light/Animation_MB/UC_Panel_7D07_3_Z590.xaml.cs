/*
 * Shows a motherboard picture with light-zone overlays and drives their colors and animations. The
 * constructor finds an image name for the given device. A background task then downloads that
 * picture into a local cache folder if it is not already there. Back on the UI dispatcher, it
 * shows either the picture with its overlay parts or a packaged fallback picture with them hidden.
 * SetStyleEffect maps a style index to a named resource, either a Storyboard (names starting with
 * "Animations") or a Style (the rest), and applies it with an RGB color to all four L paths or to
 * one area. The Animations flag and the Storyboard array carry state between calls, so the next
 * style can stop and reset what the last one started.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls.Primitives;
using System.Drawing;
using System.Management;
using System.IO.Ports;
using System.Windows.Ink;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7D07_3_Z590.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7D07_3_Z590 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Set when a generic Storyboard style or a music style starts. A later Lighting or Style
        /// call that finds it true stops every stored Storyboard, resets the four L paths to red
        /// with the Animation_NoAnimation style, and clears it. The Lighting branch itself leaves
        /// it false.
        /// </summary>
        bool Animations = false;
        /// <summary>
        /// Holds the Style looked up for the current call's style name. It is null when the key is
        /// not found; the paths then keep their new fill but get no style.
        /// </summary>
        Style StyleResource = null;
        /// <summary>
        /// One Storyboard slot per area, 0–3. Lighting fills slot n from the key
        /// "Animations_Lighting_n", while the generic Storyboard styles use only slot 0. A slot
        /// stays null when a lookup finds nothing, and every use checks for null.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[4];

        List<System.Windows.Shapes.Rectangle> listRest = new List<System.Windows.Shapes.Rectangle>();
        List<RadioButton> listRadio = new List<RadioButton>();

        /// <summary>
        /// Used with the packaged fallback picture. It hides the L1, L2 and JRGB paths, bg_Top and
        /// the three Animation layers. It also reveals LayoutRoot, which the constructor hid until
        /// a picture was chosen.
        /// </summary>
        private void HiddenAnimation()
	    {
            path_for_Andy_L1.Visibility = Visibility.Hidden;
            Animation1.Visibility = Visibility.Hidden;
            path_for_Andy_L2.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;

            bg_Top.Visibility = Visibility.Hidden;
            path_for_Andy_JRGB.Visibility = Visibility.Hidden;
            Animation3.Visibility = Visibility.Hidden;

            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Counterpart of HiddenAnimation, used once the downloaded picture has loaded: the same
        /// elements become visible, and LayoutRoot is revealed as well.
        /// </summary>
        private void ShowAnimation()
        {
            path_for_Andy_L1.Visibility = Visibility.Visible;
            Animation1.Visibility = Visibility.Visible;
            path_for_Andy_L2.Visibility = Visibility.Visible;
            Animation2.Visibility = Visibility.Visible;

            bg_Top.Visibility = Visibility.Visible;
            path_for_Andy_JRGB.Visibility = Visibility.Visible;
            Animation3.Visibility = Visibility.Visible;

            LayoutRoot.Visibility = Visibility.Visible;
        }

        #region Parameter
        //setStyle
        int SleepTime = 10;
        /// <summary>
        /// Index-to-resource-key table for SetStyleEffect's In_StyleIndex, so callers must pass 0
        /// to 30. Keys beginning with "Animations" are looked up as Storyboards and the rest as
        /// Styles. Several indexes share a key: 2 and 30 both give Animations_Rainbow, 12, 13 and
        /// 15 give Animation_MusicPOP, and 14 and 16 give Animation_Music.
        /// </summary>
        string[] ItemStylesName = new string[] { 
            "Animation_Off",                        // 0
            "Animations_MAVERIK",               // 1
            "Animations_Rainbow",               // 2
            "Animations_Meteor",                // 3
            "Animations_Stack",                     // 4
            "Animation_Breathing",              // 5
            "Animation_Flashing",                  // 6
            "Animation_Doubleflashing",       // 7
            "Animation_NoAnimation",          // 8
            "Animations_Lighting",                 // 9
            "Animation_CPUTemp",               //10 
            "Animation_Random",                   // 11
            "Animation_MusicPOP",                 // 12
            "Animation_MusicPOP",                 // 13
            "Animation_Music",                      // 14              
            "Animation_MusicPOP",                 // 15
            "Animation_Music",                      // 16
            "Animations_ColorRing",                // 17
            "Animations_Planetary",                 // 18
            "Animations_DoubleMeteor",           //19
            "Animations_Energy",                      // 20
            "Animations_JCORSAIR_Blink",        // 21
            "Animations_JCORSAIR_Clock",        // 22
            "Animations_JCORSAIR_ColorPulse",// 23
            "Animations_JCORSAIR_ColorShift",     // 24
            "Animations_JCORSAIR_ColorWave",    // 25
            "Animations_JCORSAIR_Marquee",        // 26
            "Animations_JCORSAIR_Visor",            // 27
            "Animations_RainbowFlashing",         // 28
            "Animations_RainbowDoubleflashing", // 29
            "Animations_Rainbow",                 // 30
        };
        #endregion


        #region Ctor


        /// <summary>
        /// Filled in by the constructor's background task and later read by SetStyleEffect, whose
        /// first check tests whether SavePath + SaveName exists on disk.
        /// </summary>
        string DownloadUrl = string.Empty; //原始圖片連結
        string SavePath = string.Empty;      //保持路徑
        string SaveName = string.Empty;      //儲存文件名稱

        /// <summary>
        /// Device is matched against the first field of each DataCenter.List_Device_Image_Define
        /// entry. LayoutRoot starts hidden and becomes visible only when HiddenAnimation or
        /// ShowAnimation runs after a picture is set.
        /// </summary>
        public UC_Panel_7D07_3_Z590(string Device)
        {
            InitializeComponent();
            LayoutRoot.Visibility = Visibility.Hidden;

            string imageName = string.Empty;
            // Entries are comma-separated as device, filter, image name. The first entry whose
            // device matches, and whose filter is empty or a substring of PlatformInfo.MKT, wins.
            // For example, "X,,a.png" matches device "X" on any platform, while "X,B,b.png"
            // matches only when MKT contains "B".
            for (int t = 0; t < DataCenter.List_Device_Image_Define.Count; t++)
            {
                string[] splitString = DataCenter.List_Device_Image_Define[t].Split(',');
                if (splitString[0].Equals(Device))
                {
                    if (splitString[1] == "" || DataCenter.PlatformInfo.MKT.Contains(splitString[1]))
                    {
                        imageName = splitString[2];
                        break;
                    }
                }
            }

            // With an image name, downloading and waiting happen on a pool task so the constructor
            // returns at once. UI elements are only touched through the application Dispatcher.
            if (imageName != string.Empty)
            {
                var task = Task.Factory.StartNew(() =>
                {
                    // Invoke blocks until the UI thread answers, so loadingisRun records whether
                    // the loading overlay was already showing. Only when it was not does this task
                    // show the overlay and start its story, and only then does it hide the overlay
                    // again at the end.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                        Application.Current.Dispatcher.BeginInvoke(new System.Action(() => {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));

                    // LCID 2052 on either the OS or the display language, or a home region of
                    // "CN", selects the first download host; every other system uses the second.
                    // Both URLs end in the same image name.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        //劃分大陸與非大陸
                        DownloadUrl = " https://liveupdate.cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.example/autobios/product_pic/MB/" + imageName;
                    }

                    // The picture is cached under ProgramData, so a file saved by an earlier run
                    // is reused and no download happens.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + "Contoso Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";                   
                    // SaveName is the image name from the matching entry, so devices whose entries
                    // name the same image share one cached file.
                    SaveName = imageName;

                    //如果文件不存在 執行下載
                    if (!File.Exists(SavePath + SaveName))
                    {
                        //檔案下載
                        for (int r = 0; r < 3; r++)
                        {
                            //下載成功
                            if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                // The loop makes up to three download attempts, sleeping 100 ms
                                // after each failure. After a reported success, it polls up to
                                // three times at 100 ms for the file to appear, then stops
                                // retrying whether or not it appeared. The decisive existence
                                // check happens later on the UI thread.
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                for (int j = 0; j < 3; j++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                        break;
                                    else
                                    {
                                        System.Threading.Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1).ToString());
                                    }
                                }
                                break;
                            }

                            //下載失敗
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                            System.Threading.Thread.Sleep(100);
                        }
                    }

                    //檢查是否下載成功並設置圖片
                    Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        // Runs on the UI thread after all attempts. OnLoad caching reads the whole
                        // picture during EndInit, so the file is not kept open afterwards.
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage middleImage = new BitmapImage();
                                middleImage.BeginInit();
                                middleImage.CacheOption = BitmapCacheOption.OnLoad;
                                middleImage.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                middleImage.EndInit();
                                bg.Source = middleImage;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                // A file that exists but fails to load is deleted. The separate
                                // check below then falls through to the packaged picture in this
                                // same pass, and a later construction downloads the file again.
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // A separate if rather than an else, so it covers both a download that
                        // never produced the file and a file just deleted above. With the packaged
                        // picture, SetStyleEffect's file check fails and its calls change nothing.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                //若是失敗嘗試使用預設圖片
                                BitmapImage middleImage = new BitmapImage();
                                middleImage.BeginInit();
                                middleImage.CacheOption = BitmapCacheOption.OnLoad;
                                // The fallback comes from the application's own resources through
                                // a pack URI, so it needs neither the network nor the cache
                                // folder. Any failure is swallowed and bg keeps its previous
                                // source.
                                middleImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/" + "pelravel-MB.png");
                                middleImage.EndInit();
                                bg.Source = middleImage;
                                HiddenAnimation();
                            }
                            catch
                            {
                            }
                        }

                        // Hides the loading overlay only if this task showed it, leaving an
                        // overlay started by other work untouched.
                        if (!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }
                    }));
                }
                );
            }
            else
            {
                // No matching entry: the packaged picture is set synchronously and the overlays
                // are hidden. SavePath and SaveName are never assigned on this path, so
                // SetStyleEffect finds no downloaded picture for this control.
                try
                {
                    BitmapImage middleImage = new BitmapImage();
                    middleImage.BeginInit();
                    middleImage.CacheOption = BitmapCacheOption.OnLoad;
                    middleImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/" + "pelravel-MB.png");
                    middleImage.EndInit();
                    bg.Source = middleImage;
                    HiddenAnimation();
                }
                catch
                {
                }
            }
        }

        #endregion



        /// <summary>
        /// Applies style In_StyleIndex with the RGB color in In_ColorValue[0..2], either to all
        /// four L paths (In_AllArea) or to the path for In_Area 0–3. It reads and writes WPF
        /// elements directly, so it must run on the UI thread. It returns without change while the
        /// downloaded picture is absent, and for an area above 3 unless the index is 30.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            //如果图片不存在 并用不显示来保证其它可以正常工作 
            if (!File.Exists(SavePath + SaveName))
                return;

            //檢查碼
            if ((In_Area > 3) && (In_StyleIndex != 30))
                return;

            //更新呼吸灯颜色
            byte alphaBright = 0xff;
            // alphaDim (127) is used only for the L1 path, so L1 is drawn at about half opacity
            // while L2–L4 use alphaBright.
            byte alphaDim = 127;
            // Pure black turns alphaBright to 0, making L2–L4 and the pattern shapes fully
            // transparent; L1 keeps alphaDim. For example, (0,0,0) gives alpha 0 on L2–L4 and 127
            // on L1, while (255,0,0) gives 255 and 127.
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
                alphaBright = 0;

            // Every call starts from the same visibility: the three Animation layers hidden and
            // all four L paths visible. Only the generic Storyboard branch shows the layers again.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            Animation3.Visibility = Visibility.Hidden;
            path_for_Andy_L1.Visibility = Visibility.Visible;
            path_for_Andy_L2.Visibility = Visibility.Visible;
            path_for_Andy_L3.Visibility = Visibility.Visible;
            path_for_Andy_L4.Visibility = Visibility.Visible;

            //获取动画类型
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // IndexOf(...) == 0 is a prefix test, and the Style names fail it because they
                // read "Animation_" without the s. SleepTime is 10 ms.
                System.Threading.Thread.Sleep(SleepTime);
                // Styles in this list get no color fill from this method. Of the remaining
                // Storyboard styles, only Meteor, Stack, Energy and Marquee have shapes that take
                // the color; the rest fall through the empty default case.
                if ((ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow")) || (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                || (ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing")) || (ItemStylesName[In_StyleIndex].Equals("Animations_Planetary")) || (ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor"))
                || (ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink")) || (ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock")) || (ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse"))
                || (ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift")) || (ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave"))
                || (ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave")) || (ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor")))
                { }

                else
                {
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        // Each pattern has its own shapes: four each for Meteor, Stack and
                        // Marquee, and three for Energy (L1, L2 and JRGB). All take the caller's
                        // color with alphaBright.
                        case "Animations_Meteor":
                            Meteor_L1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor_L2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor_L3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor_L4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Stack":
                            Stack_L1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack_L2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack_L3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack_L4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            Energy_L1_for_Andy.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Energy_L2_for_Andy.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Energy_JRGB_for_Andy.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            Marquee_L1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Marquee_L2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Marquee_L3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Marquee_L4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        default:
                            break;
                    }
                }

                // Lighting runs one Storyboard per area instead of a Style. If an earlier call
                // left Animations set, every path is first reset to the red default look before
                // the new Storyboards begin.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    if (Animations)
                    {
                        for (int r = 0; r < Array_Storyboard.Length; r++)
                            if (Array_Storyboard[r] != null)
                                Array_Storyboard[r].Stop();
                        // Tags go to Stop before a style swap and back to Start after it; the same
                        // Stop-then-Start order wraps every style change in this method.
                        path_for_Andy_L1.Tag = "Stop";
                        path_for_Andy_L2.Tag = "Stop";
                        path_for_Andy_L3.Tag = "Stop";
                        path_for_Andy_L4.Tag = "Stop";
                        // The reset look is red, with L1 at half alpha and L2–L4 opaque, whatever
                        // color the caller passed. The same reset block is repeated in the Style
                        // branch below.
                        path_for_Andy_L1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaDim, 255, 0, 0));
                        path_for_Andy_L2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xff, 255, 0, 0));
                        path_for_Andy_L3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xff, 255, 0, 0));
                        path_for_Andy_L4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xff, 255, 0, 0));
                        path_for_Andy_L1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        path_for_Andy_L2.Style = TryFindResource("Animation_NoAnimation") as Style;
                        path_for_Andy_L3.Style = TryFindResource("Animation_NoAnimation") as Style;
                        path_for_Andy_L4.Style = TryFindResource("Animation_NoAnimation") as Style;
                        path_for_Andy_L1.Tag = "Start";
                        path_for_Andy_L2.Tag = "Start";
                        path_for_Andy_L3.Tag = "Start";
                        path_for_Andy_L4.Tag = "Start";
                        Animations = false;
                    }
                    // All areas: the keys Animations_Lighting_0 to _3 fill every slot, and each
                    // one found is begun.
                    if (In_AllArea)
                    {
                        for (int r = 0; r < Array_Storyboard.Length; r++)
                        {
                            Array_Storyboard[r] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" +
                                r.ToString()) as Storyboard;
                            if (Array_Storyboard[r] != null)
                                Array_Storyboard[r].Begin();
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // One area: only that path's Tag is set to Stop, and only slot In_Area is
                        // replaced and begun, so the other areas' Storyboards keep running. For
                        // example, In_Area 2 tags L3 and begins Animations_Lighting_2.
                        switch (In_Area)
                        {
                            case 0:
                                path_for_Andy_L1.Tag = "Stop";
                                break;
                            case 1:
                                path_for_Andy_L2.Tag = "Stop";
                                break;
                            case 2:
                                path_for_Andy_L3.Tag = "Stop";
                                break;
                            case 3:
                                path_for_Andy_L4.Tag = "Stop";
                                break;
                        }

                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                            Array_Storyboard[In_Area].Begin();
                    }
                }

                else
                {
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                    {
                        for (int r = 0; r < Array_Storyboard.Length; r++)
                        {
                            Array_Storyboard[r] = TryFindResource("Animations_Rainbow" + "_" +
                                r.ToString()) as Storyboard;
                            if (Array_Storyboard[r] != null)
                                Array_Storyboard[r].Begin();
                        }
                    }
                    else if (ItemStylesName[In_StyleIndex].Equals("Animations_Weather"))
                    {
                        Animations = true;

                        for (int i = 0; i < Array_Storyboard.Length; i++)
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Stop();
                        System.Threading.Thread.Sleep(SleepTime);

                        StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                        path_for_Andy_L1.Tag = "Stop";
                        path_for_Andy_L2.Tag = "Stop";
                        path_for_Andy_L3.Tag = "Stop";
                        path_for_Andy_L4.Tag = "Stop";
                        System.Threading.Thread.Sleep(SleepTime);

                        path_for_Andy_L1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaDim, 255, 148, 18));
                        path_for_Andy_L2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, 255, 148, 18));
                        path_for_Andy_L3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, 255, 148, 18));
                        path_for_Andy_L4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, 255, 148, 18));

                        if (StyleResource != null)
                        {
                            path_for_Andy_L1.Style = StyleResource;
                            path_for_Andy_L2.Style = StyleResource;
                            path_for_Andy_L3.Style = StyleResource;
                            path_for_Andy_L4.Style = StyleResource;
                            path_for_Andy_L1.Tag = "Start";
                            path_for_Andy_L2.Tag = "Start";
                            path_for_Andy_L3.Tag = "Start";
                            path_for_Andy_L4.Tag = "Start";
                        }
                    }
                    else
                    {
                        // Generic Storyboard style: every stored Storyboard is stopped, and the
                        // three Animation layers are shown again. The Storyboard keyed by the
                        // style name itself goes into slot 0. For example, index 3 fills the
                        // Meteor shapes above, then begins Animations_Meteor. Slots 1–3 keep their
                        // stopped Storyboards.
                        Animations = true;
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Stop();
                        System.Threading.Thread.Sleep(SleepTime);

                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        Animation3.Visibility = Visibility.Visible;

                        // A key found but holding something other than a Storyboard yields null
                        // through the as cast, and nothing begins.
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }

                }
            }

            else
            {
                // Style branch (names starting "Animation_"): the Style is looked up once and
                // reused for every path touched below. A missing key leaves StyleResource null.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                //Stop remain animation and clean it
                if (Animations)
                {
                    // Leaving a Storyboard style: all Storyboards stop and the paths get the red
                    // reset with Animation_NoAnimation before the new Style is applied.
                    for (int r = 0; r < Array_Storyboard.Length; r++)
                        if (Array_Storyboard[r] != null)
                            Array_Storyboard[r].Stop();
                    path_for_Andy_L1.Tag = "Stop";
                    path_for_Andy_L2.Tag = "Stop";
                    path_for_Andy_L3.Tag = "Stop";
                    path_for_Andy_L4.Tag = "Stop";
                    path_for_Andy_L1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaDim, 255, 0, 0));
                    path_for_Andy_L2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xff, 255, 0, 0));
                    path_for_Andy_L3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xff, 255, 0, 0));
                    path_for_Andy_L4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xff, 255, 0, 0));
                    path_for_Andy_L1.Style = TryFindResource("Animation_NoAnimation") as Style;
                    path_for_Andy_L2.Style = TryFindResource("Animation_NoAnimation") as Style;
                    path_for_Andy_L3.Style = TryFindResource("Animation_NoAnimation") as Style;
                    path_for_Andy_L4.Style = TryFindResource("Animation_NoAnimation") as Style;
                    path_for_Andy_L1.Tag = "Start";
                    path_for_Andy_L2.Tag = "Start";
                    path_for_Andy_L3.Tag = "Start";
                    path_for_Andy_L4.Tag = "Start";
                    Animations = false;
                }

                // Music styles always apply to all areas, whatever the caller's In_AllArea. They
                // also set Animations, so the next call resets the paths first.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }

                // All areas: every Storyboard is stopped, then L1 is recolored at alphaDim and
                // L2–L4 at alphaBright, and the Style is applied. If the Style was not found, the
                // paths keep the new color but their Tags stay Stop.
                if (In_AllArea)
                {
                    for (int r = 0; r < Array_Storyboard.Length; r++)
                    {
                        if (Array_Storyboard[r] != null)
                            Array_Storyboard[r].Stop();
                    }

                    path_for_Andy_L1.Tag = "Stop";
                    path_for_Andy_L2.Tag = "Stop";
                    path_for_Andy_L3.Tag = "Stop";
                    path_for_Andy_L4.Tag = "Stop";

                    System.Threading.Thread.Sleep(SleepTime);
                    path_for_Andy_L1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaDim, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path_for_Andy_L2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path_for_Andy_L3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path_for_Andy_L4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    // Tags return to Start only when a Style was actually applied.
                    if (StyleResource != null)
                    {
                        path_for_Andy_L1.Style = StyleResource;
                        path_for_Andy_L2.Style = StyleResource;
                        path_for_Andy_L3.Style = StyleResource;
                        path_for_Andy_L4.Style = StyleResource;
                        path_for_Andy_L1.Tag = "Start";
                        path_for_Andy_L2.Tag = "Start";
                        path_for_Andy_L3.Tag = "Start";
                        path_for_Andy_L4.Tag = "Start";
                    }
                }
                else
                {
                    // Single area: a negative In_Area changes nothing further. Otherwise only that
                    // area's Storyboard is stopped, and only its path is recolored and restyled.
                    // For example, index 5 (Animation_Breathing) with area 2 and color (0,255,0)
                    // gives L3 opaque green with the Breathing style.
                    if (In_Area >= 0)
                    {
                        // Only this area's slot is stopped; Storyboards in the other slots keep
                        // running.
                        if (Array_Storyboard[In_Area] != null)
                            Array_Storyboard[In_Area].Stop();
                        switch (In_Area)
                        {
                            // Area 0 is L1, which uses alphaDim as everywhere else; areas 1–3 map
                            // to L2–L4 with alphaBright.
                            case 0:
                                path_for_Andy_L1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaDim, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    path_for_Andy_L1.Tag = "Stop";
                                    System.Threading.Thread.Sleep(SleepTime);
                                    path_for_Andy_L1.Style = StyleResource;
                                    path_for_Andy_L1.Tag = "Start";
                                }
                                break;
                            case 1:
                                path_for_Andy_L2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    path_for_Andy_L2.Tag = "Stop";
                                    System.Threading.Thread.Sleep(SleepTime);
                                    path_for_Andy_L2.Style = StyleResource;
                                    path_for_Andy_L2.Tag = "Start";
                                }
                                break;

                            case 2:
                                path_for_Andy_L3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    path_for_Andy_L3.Tag = "Stop";
                                    System.Threading.Thread.Sleep(SleepTime);
                                    path_for_Andy_L3.Style = StyleResource;
                                    path_for_Andy_L3.Tag = "Start";
                                }
                                break;
                            case 3:
                                path_for_Andy_L4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alphaBright, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    path_for_Andy_L4.Tag = "Stop";
                                    System.Threading.Thread.Sleep(SleepTime);
                                    path_for_Andy_L4.Style = StyleResource;
                                    path_for_Andy_L4.Tag = "Start";
                                }
                                break;
                        }
                    }
                }
            }
        }
        
    }
}
