/*
 * Shows a motherboard picture with lighting-effect previews drawn over it, and switches those
 * previews to match a chosen style. The constructor finds the device's image name in DataCenter's
 * image table. A worker task then downloads that picture into a local cache if it is missing, and
 * hands back to the UI dispatcher to load it, or a bundled fallback image when no cached file
 * exists. SetStyleEffect takes an index into ItemStylesName and does nothing unless the cached
 * picture exists, so with the fallback image the previews stay hidden. Names that begin with
 * "Animations" start storyboards kept in Array_Storyboard; the other names apply a XAML Style to
 * three area paths, setting each path's Tag to "Stop" and then "Start" around the change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using Windows.System.UserProfile;

namespace UC_Mystic_Light.Animation_MB
{
  public partial class UC_Panel_7D04_1_Z590 : UserControl
  {
    /// <summary>
    /// Set when a storyboard-driven or music effect has been started. While it is set, the next
    /// Lighting or Style change first stops every storyboard and resets the three area paths to red
    /// with the "Animation_NoAnimation" style, then clears the flag.
    /// </summary>
    private bool Animations = false;

    /// <summary>
    /// Style found for the current non-"Animations" entry, or the no-animation style in the weather
    /// case. It is null when the resource lookup fails; the paths are then recoloured but their
    /// Style and "Start" tag are not reapplied.
    /// </summary>
    private Style StyleResource;

    /// <summary>
    /// Used only when the bundled fallback picture is shown: both overlay groups are hidden while
    /// the root, hidden by the constructor, becomes visible so the picture appears.
    /// </summary>
    private void HiddenAnimation()
    {
      this.All_Animation1.Visibility = Visibility.Hidden;
      this.All_Animation2.Visibility = Visibility.Hidden;
      this.LayoutRoot.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// Called after a cached picture loads, so the overlays and the root become visible together.
    /// </summary>
    private void ShowAnimation()
    {
      this.All_Animation1.Visibility = Visibility.Visible;
      this.All_Animation2.Visibility = Visibility.Visible;
      this.LayoutRoot.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// One slot per area, where slot n matches In_Area n and the resource suffix "_n". Slot 0 also
    /// holds the single whole-board storyboard of the generic "Animations" case. Slots stay null
    /// until a lookup finds a resource, and every stop loop checks for null.
    /// </summary>
    private Storyboard[] Array_Storyboard = new Storyboard[3];

    private List<Rectangle> listRest = new List<Rectangle>();
    private List<RadioButton> listRadio = new List<RadioButton>();

    /// <summary>
    /// Milliseconds that each Thread.Sleep in SetStyleEffect blocks the calling thread.
    /// </summary>
    private int SleepTime = 10;

    /// <summary>
    /// Indexed directly by In_StyleIndex, so valid indices are 0 to 29. Each entry is both a
    /// resource key and the selector of a branch. Several indices share a name and behave the same:
    /// 11, 12 and 14 are MusicPOP, 13 and 15 are Music, and 1 and 29 are both Animations_Rainbow.
    /// </summary>
    private String[] ItemStylesName = new string[] { "Animation_Off",
                                             "Animations_Rainbow",
                                             "Animations_Meteor",
                                             "Animations_Stack",
                                             "Animation_Breathing",
                                             "Animation_Flashing",
                                             "Animation_Doubleflashing",
                                             "Animation_NoAnimation",
                                             "Animations_Lighting",
                                             "Animation_CPUTemp",
                                             "Animation_Random",
                                             "Animation_MusicPOP",
                                             "Animation_MusicPOP",
                                             "Animation_Music",
                                             "Animation_MusicPOP",
                                             "Animation_Music",
                                             "Animations_ColorRing",
                                             "Animations_Planetary",
                                             "Animations_DoubleMeteor",
                                             "Animations_Energy",
                                             "Animations_JCORSAIR_Blink",
                                             "Animations_JCORSAIR_Clock",
                                             "Animations_JCORSAIR_ColorPulse",
                                             "Animations_JCORSAIR_ColorShift",
                                             "Animations_JCORSAIR_ColorWave",
                                             "Animations_JCORSAIR_Marquee",
                                             "Animations_JCORSAIR_Visor",
                                             "Animations_RainbowFlashing",
                                             "Animations_RainbowDoubleflashing",
                                             "Animations_Rainbow",
                                             };
    /// <summary>
    /// Filled in on the worker task, and they stay empty when no image entry matches the device.
    /// SavePath plus SaveName is the cache file that SetStyleEffect checks before doing anything.
    /// </summary>
    private string DownloadUrl = string.Empty;
    private string SavePath = string.Empty;
    private string SaveName = string.Empty;

    public UC_Panel_7D04_1_Z590(string Device)
    {
      this.InitializeComponent();
      // Kept hidden until one of the image branches below picks a picture and calls ShowAnimation
      // or HiddenAnimation.
      this.LayoutRoot.Visibility = Visibility.Hidden;

      string imageName = string.Empty;
      // Each entry needs at least three comma-separated fields: the device, a filter matched
      // against PlatformInfo.MKT, and the image file name. The first entry wins whose device
      // matches and whose filter is empty or contained in MKT. For example, an entry "X,,a.png"
      // matches Device "X" on any platform.
      for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
      {
        string[] word_array = DataCenter.List_Device_Image_Define[i].Split(',');
        if (word_array[0].Equals(Device))
        {
          if (word_array[1] == "" || DataCenter.PlatformInfo.MKT.Contains(word_array[1]))
          {
            imageName = word_array[2];
            break;
          }
        }
      }

      if (imageName != string.Empty)
      {
        // Runs on a worker task so the download and its retry sleeps don't block the UI. Every
        // touch of UI elements goes back through Application.Current.Dispatcher.
        Task.Factory.StartNew(() =>
        {
          // Invoke is synchronous, so the task knows whether the loading overlay was already
          // visible. If it was, this control neither starts nor stops it, and whoever opened it
          // stays in charge of closing it.
          var loadingisRun = Application.Current.Dispatcher.Invoke(() =>
            MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
          if (!loadingisRun)
          {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
              MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
              MainData.main_window.story.Begin();
            }));
          }

          // The server is picked by region: the first host when either locale id equals 2052 or
          // the home region is "CN", the second host in every other case.
          if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052
          || GlobalizationPreferences.HomeGeographicRegion == "CN")
          { DownloadUrl = " https://liveupdate-cn.example/autobios/product_pic/MB/" + imageName; }
          else
          { DownloadUrl = " https://liveupdate.example/autobios/product_pic/MB/" + imageName; }


          SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"MSI Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
          SaveName = imageName;

          // The download runs only when the file is absent, so later instances for the same device
          // reuse the cached copy.
          if (!File.Exists(SavePath + SaveName))
          {
            // Up to three download attempts, with a 100 ms pause after each failure. For example,
            // a failure followed by a success logs one failure and then stops at the second
            // attempt.
            for (int j = 0; j < 3; j++)
            {
              if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
              {
                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                // After a reported success, the file is polled up to three times, 100 ms apart,
                // before the task moves on. It moves on whether or not the file has appeared, and
                // the UI step below checks again.
                for (int i = 0; i < 3; i++)
                {
                  if (File.Exists(SavePath + SaveName))
                    break;
                  Thread.Sleep(100);
                  MainData.LogMessage.WriteErrLog("wait image create: " + (i + 1).ToString());
                }
                break;
              }                            
              MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
              Thread.Sleep(100);
            }
          }

          // Back on the UI thread; SavePath and SaveName were assigned above, before this is
          // queued.
          Application.Current.Dispatcher.BeginInvoke(new Action(() =>
          {
            if (File.Exists(SavePath + SaveName))
            {
              try
              {
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                // OnLoad decodes the whole file during EndInit and releases it, which lets the
                // catch below delete a bad file.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName), UriKind.Absolute);
                image.EndInit();
                bg.Source = image;

                ShowAnimation();
              }
              catch (Exception ex)
              {
                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                // A file that fails to decode is removed, so the check below falls through to the
                // fallback in this same pass, and the next construction downloads it again.
                try { File.Delete(SavePath + SaveName); } catch { }
              }
            }
            // Checked again rather than using else, so that a corrupt download that was just
            // deleted still gets the bundled picture.
            if (!File.Exists(SavePath + SaveName))
            {
              try
              {
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png", UriKind.Absolute);
                image.EndInit();
                bg.Source = image;

                HiddenAnimation();
              }
              catch { }
            }


            // Closes the loading overlay only when this task was the one that opened it.
            if(!loadingisRun){
              MainData.main_window.story.Stop();
              MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
            }
          }));
        });
      }
      else
      {
        // No image entry matched, so the fallback loads synchronously on the constructor's thread
        // and no loading overlay is shown.
        try
        {
          BitmapImage image = new BitmapImage();
          image.BeginInit();
          image.CacheOption = BitmapCacheOption.OnLoad;
          image.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png", UriKind.Absolute);
          image.EndInit();
          bg.Source = image;

          HiddenAnimation();
        }
        catch { }
      }
    }

    /// <summary>
    /// In_Area picks a single area: 0, 1 or 2 select the three area paths in declaration order (L1,
    /// L2, JRGB). It is used when In_AllArea is false, and -1 changes no area. In_ColorValue must
    /// hold at least three bytes, read as red, green and blue. The method returns early when there
    /// is no cached picture, when the area is above 2, or when the index is past the end of
    /// ItemStylesName.
    /// </summary>
    public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
    {
      if (!File.Exists(SavePath + SaveName))
        return;

      if (In_Area > 2 && In_StyleIndex != 30)
        return;
      if (In_StyleIndex >= ItemStylesName.Length)
        return;

      // These bytes are the alpha channel of the fills. A black colour makes OffLineEffect 0, so
      // {0,0,0} becomes the fully transparent ARGB(0,0,0,0), while {255,128,0} becomes the opaque
      // ARGB(255,255,128,0). HardwareEffect gives half alpha and is used only on the first area
      // path.
      byte OffLineEffect = 0xff;
      byte HardwareEffect = 0x7f;
      if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0) // all black use off line effect.
      {
        OffLineEffect = 0x00;
      }

      #region RESTORE STATUS

      // Every call first hides the three whole-board overlays and shows the area paths. Only the
      // generic "Animations" case below shows the overlays again.
      this.Animation1.Visibility = Visibility.Hidden;
      this.Animation2.Visibility = Visibility.Hidden;
      this.Animation3.Visibility = Visibility.Hidden;

      this.path_for_Andy_L1.Visibility = Visibility.Visible;
      this.path_for_Andy_L2.Visibility = Visibility.Visible;
      this.path_for_Andy_JRGB.Visibility = Visibility.Visible;

      #endregion
      // True only when the name begins with "Animations". "Animation_Off" fails this test because
      // the character after "Animation" is '_', so that entry goes to the Style branch.
      if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
      {
        System.Threading.Thread.Sleep(SleepTime);
        // Names in this list keep the colours defined in their resources. Of the remaining names,
        // only the four cases below have shapes to recolour; RainbowFlashing and
        // RainbowDoubleflashing match no case and pass through unchanged.
        if (!(ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") ||
            ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") ||
            ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") ||
            ItemStylesName[In_StyleIndex].Equals("Animations_Planetary") ||
            ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor") ||
          ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink") ||
          ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock") ||
          ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse") ||
          ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") ||
          ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave") ||
          ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave") ||
          ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor")))
        {
          // The shapes are recoloured with the caller's colour and OffLineEffect alpha before the
          // generic code further down begins the storyboard named after the style.
          switch (ItemStylesName[In_StyleIndex])
          {
            case "Animations_Meteor":
              {
                this.Meteor_L1_1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(OffLineEffect, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                this.Meteor_L1_2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(OffLineEffect, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                this.Meteor_L2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(OffLineEffect, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                this.Meteor_JRGB.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(OffLineEffect, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
              }
              break;
            case "Animations_Stack":
              {
                this.Stack_L1_1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(OffLineEffect, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                this.Stack_L1_2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(OffLineEffect, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                this.Stack_L2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(OffLineEffect, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                this.Stack_JRGB.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(OffLineEffect, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
              }
              break;
            case "Animations_Energy":
              {
                this.Energy_L1_for_Andy.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(OffLineEffect, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                this.Energy_L2_for_Andy.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(OffLineEffect, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                this.Energy_JRGB_for_Andy.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(OffLineEffect, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
              }
              break;
            case "Animations_JCORSAIR_Marquee":
              {
                this.Marquee_L1_1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(OffLineEffect, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                this.Marquee_L1_2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(OffLineEffect, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                this.Marquee_L2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(OffLineEffect, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                this.Marquee_JRGB.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(OffLineEffect, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
              }
              break;
          }
        }

        // Lighting is the one storyboard style that runs per area, with one storyboard per area
        // named "<style>_<n>".
        if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
        {
          // Clears an effect left running by an earlier call: all storyboards stop, and the paths
          // go back to red with no animation. L1 uses HardwareEffect alpha; the other two are
          // opaque.
          if (Animations)
          {
            for (int loop = 0; loop < Array_Storyboard.Length; loop++)
            {
              if (Array_Storyboard[loop] != null)
                Array_Storyboard[loop].Stop();
            }

            path_for_Andy_L1.Tag = "Stop";
            path_for_Andy_L2.Tag = "Stop";
            path_for_Andy_JRGB.Tag = "Stop";
            path_for_Andy_L1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(HardwareEffect, 0xff, 0x00, 0x00));
            path_for_Andy_L2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x00, 0x00));
            path_for_Andy_JRGB.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x00, 0x00));
            path_for_Andy_L1.Style = this.TryFindResource("Animation_NoAnimation") as Style;
            path_for_Andy_L2.Style = this.TryFindResource("Animation_NoAnimation") as Style;
            path_for_Andy_JRGB.Style = this.TryFindResource("Animation_NoAnimation") as Style;

            path_for_Andy_L1.Tag = "Start";
            path_for_Andy_L2.Tag = "Start";
            path_for_Andy_JRGB.Tag = "Start";
            Animations = false;
          }

          // For example, loop 1 looks up "Animations_Lighting_1". A slot whose resource is missing
          // becomes null and is skipped.
          if (In_AllArea)
          {
            for (int loop = 0; loop < Array_Storyboard.Length; loop++)
            {
              Array_Storyboard[loop] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + loop.ToString()) as Storyboard;
              if (Array_Storyboard[loop] != null)
                Array_Storyboard[loop].Begin();
            }
          }
          else if (In_Area > -1)
          {
            // Only the chosen area's tag is set to "Stop" and only its slot is replaced and begun.
            // Storyboards in the other slots keep running.
            switch (In_Area)
            {
              case 0:
                path_for_Andy_L1.Tag = "Stop";
                break;
              case 1:
                path_for_Andy_L2.Tag = "Stop";
                break;
              case 2:
                path_for_Andy_JRGB.Tag = "Stop";
                break;
            }

            Array_Storyboard[In_Area] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
            if (Array_Storyboard[In_Area] != null)
              Array_Storyboard[In_Area].Begin();
          }
          return;
        }


        if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
        {
          for (int loop = 0; loop < Array_Storyboard.Length; loop++)
          {
            Array_Storyboard[loop] = this.TryFindResource("Animations_Rainbow" + "_" + loop.ToString()) as Storyboard;
            if (Array_Storyboard[loop] != null)
              Array_Storyboard[loop].Begin();
          }
          return;
        }
        if (ItemStylesName[In_StyleIndex].Equals("Animations_Weather"))
        {
          Animations = true;
          for (int loop = 0; loop < Array_Storyboard.Length; loop++)
          {
            if (Array_Storyboard[loop] != null)
              Array_Storyboard[loop].Stop();
          }
          System.Threading.Thread.Sleep(SleepTime);
          StyleResource = this.TryFindResource("Animation_NoAnimation") as Style;

          path_for_Andy_L1.Tag = "Stop";
          path_for_Andy_L2.Tag = "Stop";
          path_for_Andy_JRGB.Tag = "Stop";
          System.Threading.Thread.Sleep(SleepTime);
          path_for_Andy_L1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(HardwareEffect, 0xff, 0x94, 0x12));
          path_for_Andy_L2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(OffLineEffect, 0xff, 0x94, 0x12));
          path_for_Andy_JRGB.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(OffLineEffect, 0xff, 0x94, 0x12));
          if (StyleResource != null)
          {
            path_for_Andy_L1.Style = StyleResource;
            path_for_Andy_L2.Style = StyleResource;
            path_for_Andy_JRGB.Style = StyleResource;

            path_for_Andy_L1.Tag = "Start";
            path_for_Andy_L2.Tag = "Start";
            path_for_Andy_JRGB.Tag = "Start";
          }
          return;
        }

        // Generic storyboard case: the flag is set so the next change resets the paths, and all
        // slots are stopped. The storyboard keyed by the style name itself goes into slot 0; index
        // 2, for example, begins "Animations_Meteor". Slots 1 and 2 keep their stopped
        // storyboards.
        Animations = true;
        for (int loop = 0; loop < Array_Storyboard.Length; loop++)
        {
          if (Array_Storyboard[loop] != null)
            Array_Storyboard[loop].Stop();
        }
        System.Threading.Thread.Sleep(SleepTime);
        this.Animation1.Visibility = Visibility.Visible;
        this.Animation2.Visibility = Visibility.Visible;
        this.Animation3.Visibility = Visibility.Visible;
        Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
        if (Array_Storyboard[0] != null)
          Array_Storyboard[0].Begin();

        return;
      }
      else
      {
        // Style case: the entry name is used as a Style key, and the lookup may return null.
        StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

        // Same reset as the Lighting branch, so a storyboard effect left running does not keep
        // playing under the new Style.
        if (Animations)
        {
          for (int loop = 0; loop < Array_Storyboard.Length; loop++)
          {
            if (Array_Storyboard[loop] != null)
              Array_Storyboard[loop].Stop();
          }

          path_for_Andy_L1.Tag = "Stop";
          path_for_Andy_L2.Tag = "Stop";
          path_for_Andy_JRGB.Tag = "Stop";
          path_for_Andy_L1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0x7f, 0xff, 0x00, 0x00));
          path_for_Andy_L2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x00, 0x00));
          path_for_Andy_JRGB.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x00, 0x00));
          path_for_Andy_L1.Style = this.TryFindResource("Animation_NoAnimation") as Style;
          path_for_Andy_L2.Style = this.TryFindResource("Animation_NoAnimation") as Style;
          path_for_Andy_JRGB.Style = this.TryFindResource("Animation_NoAnimation") as Style;

          path_for_Andy_L1.Tag = "Start";
          path_for_Andy_L2.Tag = "Start";
          path_for_Andy_JRGB.Tag = "Start";

          Animations = false;
        }

        // Music styles always apply to every area, and they set the flag so that the next change
        // resets the paths.
        if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
        {
          Animations = true;
          In_AllArea = true;
        }

        // For example, index 4 ("Animation_Breathing") with colour {0,255,0} gives L1
        // ARGB(0x7f,0,255,0) and the other two paths ARGB(0xff,0,255,0); the Breathing style is
        // then applied to all three.
        if (In_AllArea)
        {
          for (int loop = 0; loop < Array_Storyboard.Length; loop++)
          {
            if (Array_Storyboard[loop] != null)
              Array_Storyboard[loop].Stop();
          }

          path_for_Andy_L1.Tag = "Stop";
          path_for_Andy_L2.Tag = "Stop";
          path_for_Andy_JRGB.Tag = "Stop";

          System.Threading.Thread.Sleep(SleepTime);
          path_for_Andy_L1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(HardwareEffect, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          path_for_Andy_L2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(OffLineEffect, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          path_for_Andy_JRGB.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(OffLineEffect, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          if (StyleResource != null)
          {
            path_for_Andy_L1.Style = StyleResource;
            path_for_Andy_L2.Style = StyleResource;
            path_for_Andy_JRGB.Style = StyleResource;

            path_for_Andy_L1.Tag = "Start";
            path_for_Andy_L2.Tag = "Start";
            path_for_Andy_JRGB.Tag = "Start";
          }
        }
        else
        {
          // Only the selected area's storyboard is stopped and its path restyled. Unlike the
          // all-area case, area 0 here takes OffLineEffect alpha instead of HardwareEffect. With
          // In_Area -1, nothing happens.
          if (In_Area > -1)
          {
            if (Array_Storyboard[In_Area] != null)
              Array_Storyboard[In_Area].Stop();
            switch (In_Area)
            {
              case 0:
                {
                  path_for_Andy_L1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(OffLineEffect, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                  if (StyleResource != null)
                  {
                    path_for_Andy_L1.Tag = "Stop";
                    System.Threading.Thread.Sleep(SleepTime);
                    path_for_Andy_L1.Style = StyleResource;
                    path_for_Andy_L1.Tag = "Start";
                  }
                }
                break;
              case 1:
                {
                  path_for_Andy_L2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(OffLineEffect, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                  if (StyleResource != null)
                  {
                    path_for_Andy_L2.Tag = "Stop";
                    System.Threading.Thread.Sleep(SleepTime);
                    path_for_Andy_L2.Style = StyleResource;
                    path_for_Andy_L2.Tag = "Start";
                  }
                }
                break;
              case 2:
                {
                  path_for_Andy_JRGB.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(OffLineEffect, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                  if (StyleResource != null)
                  {
                    path_for_Andy_JRGB.Tag = "Stop";
                    System.Threading.Thread.Sleep(SleepTime);
                    path_for_Andy_JRGB.Style = StyleResource;
                    path_for_Andy_JRGB.Tag = "Start";
                  }
                }
                break;
            }
          }
        }
      }
    }
  }
}
