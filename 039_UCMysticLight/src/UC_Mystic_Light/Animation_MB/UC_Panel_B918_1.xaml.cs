/*
 * Applies the same effect logic as UC_Panel_B917_1 to a panel of five Path shapes, Path1 to Path5.
 * SetStyleEffect stops the storyboards left from the previous call. It then either plays
 * Storyboard resources for names starting with "Animations", or applies a Style resource and a
 * solid fill for the other names. The Animations flag persists between calls and makes the next
 * Lighting or Style call first reset every path to opaque red with Tag "Stop".
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_MB
{
  public partial class UC_Panel_B918_1 : UserControl
  {
    private Style StyleResource { get; set; }

    /// <summary>
    /// Five slots, one per path. Lighting stores area N's storyboard in slot N, and the other
    /// storyboard effects use slot 0.
    /// </summary>
    private Storyboard[] Array_Storyboard { get; set; } = new Storyboard[5];

    /// <summary>
    /// Indices 0 to 17 map to resource keys, and indices beyond 17 throw. Because of duplicates,
    /// indices 12, 13 and 15 all select "Animation_MusicPOP".
    /// </summary>
    private string[] ItemStylesName { get; set; } = new string[]
    {
      "Animation_Off",
      "Animation_NoAnimation",
      "Animation_Breathing",
      "Animation_Flashing",
      "Animation_Doubleflashing",
      "Animations_Marquee",
      "Animations_Meteor",
      "Animations_Stack",
      "Animations_Rainbow",
      "Animations_Lighting",
      "Animation_CPUTemp",
      "Animation_Random",
      "Animation_MusicPOP",
      "Animation_MusicPOP",
      "Animation_Music",
      "Animation_MusicPOP",
      "Animation_Music",
      "Animations_Rainbow"
    };

    /// <summary>
    /// True after a storyboard effect other than Lighting, or after CPUTemp or Music, has been
    /// applied. The reset in the next Lighting or Style call clears it.
    /// </summary>
    private bool Animations { get; set; }

    /// <summary>
    /// Milliseconds the calling thread blocks between stopping and restarting an effect.
    /// </summary>
    private int SleepTime { get; set; } = 10;

    public UC_Panel_B918_1()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// In_ColorValue must hold at least three bytes (red, green, blue). In_Area 0 to 4 selects one
    /// path when In_AllArea is false.
    /// </summary>
    public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
    {
      // Any storyboard left from an earlier call is stopped, whatever area it drove.
      foreach (Storyboard storyboard in this.Array_Storyboard)
      {
        bool flag = storyboard != null;
        if (flag)
        {
          storyboard.Stop();
        }
      }
      // All-zero RGB means off: alpha 0 makes the paths transparent, while any non-zero channel
      // keeps alpha at 255.
      byte a = byte.MaxValue;
      bool flag2 = In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0;
      if (flag2)
      {
        a = 0;
      }
      // Prefix test. "Animation_" names do not match, so only indices 5 to 9 and 17 come here.
      bool flag3 = this.ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0;
      if (flag3)
      {
        Thread.Sleep(this.SleepTime);
        // Marquee, Meteor and Stack take the chosen colour as their base fill; Rainbow and
        // Lighting do not.
        bool flag4 = !this.ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") && !this.ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") && !this.ItemStylesName[In_StyleIndex].Equals("Animations_CPUTemp");
        if (flag4)
        {
          this.Path1.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          this.Path2.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          this.Path3.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          this.Path4.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          this.Path5.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
        }
        bool flag5 = this.ItemStylesName[In_StyleIndex].Equals("Animations_Lighting");
        if (flag5)
        {
          bool animations = this.Animations;
          if (animations)
          {
            this.Path1.Tag = "Stop";
            this.Path2.Tag = "Stop";
            this.Path3.Tag = "Stop";
            this.Path4.Tag = "Stop";
            this.Path5.Tag = "Stop";
            this.Path1.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
            this.Path2.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
            this.Path3.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
            this.Path4.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
            this.Path5.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
            this.Animations = false;
          }
          bool flag6 = In_AllArea;
          if (flag6)
          {
            // Example: In_AllArea true with index 9 looks up "Animations_Lighting_0" to
            // "Animations_Lighting_4". Keys that are not found leave null slots, which the next
            // call skips.
            for (int j = 0; j < this.Array_Storyboard.Length; j++)
            {
              this.Array_Storyboard[j] = (base.TryFindResource(this.ItemStylesName[In_StyleIndex] + "_" + j.ToString()) as Storyboard);
              bool flag7 = this.Array_Storyboard[j] != null;
              if (flag7)
              {
                this.Array_Storyboard[j].Begin();
              }
            }
          }
          else if (In_Area > -1)
          {
            // In_Area above 4 throws when the storyboard array is indexed below; a negative one
            // skips this branch.
            switch (In_Area)
            {
              case 0:
                this.Path1.Tag = "Stop";
                break;
              case 1:
                this.Path2.Tag = "Stop";
                break;
              case 2:
                this.Path3.Tag = "Stop";
                break;
              case 3:
                this.Path4.Tag = "Stop";
                break;
              case 4:
                this.Path5.Tag = "Stop";
                break;
            }
            this.Array_Storyboard[In_Area] = (base.TryFindResource(this.ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard);
            bool flag8 = this.Array_Storyboard[In_Area] != null;
            if (flag8)
            {
              this.Array_Storyboard[In_Area].Begin();
            }
          }
        }
        else
        {
          // One storyboard keyed by the plain name drives the whole panel. The flag makes the next
          // Lighting or Style call reset the paths.
          this.Animations = true;
          this.Array_Storyboard[0] = (base.TryFindResource(this.ItemStylesName[In_StyleIndex]) as Storyboard);
          bool flag9 = this.Array_Storyboard[0] != null;
          if (flag9)
          {
            this.Array_Storyboard[0].Begin();
          }
        }
      }
      else
      {
        // Null when no Style resource matches. The fill colour still changes below.
        this.StyleResource = (base.TryFindResource(this.ItemStylesName[In_StyleIndex]) as Style);
        bool animations2 = this.Animations;
        // Reset after a storyboard or CPUTemp/Music effect: tags go to "Stop" and fills to opaque
        // red.
        if (animations2)
        {
          this.Path1.Tag = "Stop";
          this.Path2.Tag = "Stop";
          this.Path3.Tag = "Stop";
          this.Path4.Tag = "Stop";
          this.Path5.Tag = "Stop";
          this.Path1.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
          this.Path2.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
          this.Path3.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
          this.Path4.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
          this.Path5.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
          this.Animations = false;
        }
        // CPUTemp and Music always update all five paths, and they set the flag so the next call
        // resets them.
        bool flag10 = this.ItemStylesName[In_StyleIndex].Equals("Animation_CPUTemp") || this.ItemStylesName[In_StyleIndex].Equals("Animation_Music");
        if (flag10)
        {
          this.Animations = true;
          In_AllArea = true;
        }
        bool flag11 = In_AllArea;
        if (flag11)
        {
          this.Path1.Tag = "Stop";
          this.Path2.Tag = "Stop";
          this.Path3.Tag = "Stop";
          this.Path4.Tag = "Stop";
          this.Path5.Tag = "Stop";
          // Tags stay "Stop" during the pause and become "Start" only after the style is assigned.
          // Without a Style they remain "Stop".
          Thread.Sleep(this.SleepTime);
          this.Path1.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          this.Path2.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          this.Path3.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          this.Path4.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          this.Path5.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          bool flag12 = this.StyleResource != null;
          if (flag12)
          {
            this.Path1.Style = this.StyleResource;
            this.Path2.Style = this.StyleResource;
            this.Path3.Style = this.StyleResource;
            this.Path4.Style = this.StyleResource;
            this.Path5.Style = this.StyleResource;
            this.Path1.Tag = "Start";
            this.Path2.Tag = "Start";
            this.Path3.Tag = "Start";
            this.Path4.Tag = "Start";
            this.Path5.Tag = "Start";
          }
        }
        else
        {
          // A negative In_Area, or one above 4, changes nothing here. Only the selected path gets
          // the colour and style; the others keep theirs, including any red left by the reset
          // above.
          bool flag13 = In_Area > -1;
          if (flag13)
          {
            switch (In_Area)
            {
              case 0:
                this.Path1.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                bool flag14 = this.StyleResource != null;
                if (flag14)
                {
                  this.Path1.Tag = "Stop";
                  Thread.Sleep(this.SleepTime);
                  this.Path1.Style = this.StyleResource;
                  this.Path1.Tag = "Start";
                }
                break;
              case 1:
                this.Path2.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                bool flag15 = this.StyleResource != null;
                if (flag15)
                {
                  this.Path2.Tag = "Stop";
                  Thread.Sleep(this.SleepTime);
                  this.Path2.Style = this.StyleResource;
                  this.Path2.Tag = "Start";
                }
                break;
              case 2:
                this.Path3.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                bool flag16 = this.StyleResource != null;
                if (flag16)
                {
                  this.Path3.Tag = "Stop";
                  Thread.Sleep(this.SleepTime);
                  this.Path3.Style = this.StyleResource;
                  this.Path3.Tag = "Start";
                }
                break;
              case 3:
                this.Path4.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                bool flag17 = this.StyleResource != null;
                if (flag17)
                {
                  this.Path4.Tag = "Stop";
                  Thread.Sleep(this.SleepTime);
                  this.Path4.Style = this.StyleResource;
                  this.Path4.Tag = "Start";
                }
                break;
              case 4:
                this.Path5.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                bool flag18 = this.StyleResource != null;
                if (flag18)
                {
                  this.Path5.Tag = "Stop";
                  Thread.Sleep(this.SleepTime);
                  this.Path5.Style = this.StyleResource;
                  this.Path5.Tag = "Start";
                }
                break;
              }
          }
        }
      }
    }
  }
}
