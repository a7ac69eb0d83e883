/*
 * Drives a panel of seven Path shapes that preview a lighting effect chosen by style index.
 * SetStyleEffect first stops any storyboards left from the previous call, then takes one of two
 * routes. Names starting with "Animations" play as Storyboard resources: per area for Lighting,
 * and as one shared storyboard otherwise. The other names are looked up as Style resources and
 * applied to the paths along with a solid fill. The Animations flag carries over between calls and
 * makes the next call reset every path to opaque red with Tag "Stop" before applying the new
 * effect.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_MB
{
  public partial class UC_Panel_B917_1 : UserControl
  {
    /// <summary>
    /// Style found for the last name not starting with "Animations". It is null when
    /// TryFindResource found nothing or the resource was not a Style, and then only the fills
    /// change.
    /// </summary>
    private Style StyleResource { get; set; }

    /// <summary>
    /// One slot per path, Path1 to Path7. Lighting keeps area N's storyboard in slot N, and the
    /// other storyboard effects use only slot 0. Entries stay from earlier calls so the next call
    /// can stop them.
    /// </summary>
    private Storyboard[] Array_Storyboard { get; set; } = new Storyboard[7];

    /// <summary>
    /// Maps In_StyleIndex (0 to 17) to a resource key, and an index outside that range throws.
    /// Several indices share a key: 12, 13 and 15 all give "Animation_MusicPOP", 14 and 16 give
    /// "Animation_Music", and 8 and 17 give "Animations_Rainbow".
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
    /// Set when a storyboard effect other than Lighting starts, or for CPUTemp and Music. A later
    /// Lighting or Style call sees it, stops all paths, paints them red and clears it.
    /// </summary>
    private bool Animations { get; set; }

    /// <summary>
    /// Pause in milliseconds between stopping and restarting. Thread.Sleep blocks the calling
    /// thread, which must be the thread that owns these WPF elements.
    /// </summary>
    private int SleepTime { get; set; } = 10;

    public UC_Panel_B917_1()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// In_ColorValue needs at least three bytes, read as red, green and blue. In_Area is used only
    /// when In_AllArea is false, and for CPUTemp and Music In_AllArea is forced to true.
    /// </summary>
    public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
    {
      // Stopping every stored storyboard first means a previous effect on any area does not keep
      // running under the new one.
      foreach (Storyboard storyboard in this.Array_Storyboard)
      {
        bool flag = storyboard != null;
        if (flag)
        {
          storyboard.Stop();
        }
      }
      // Pure black becomes fully transparent. For example, {0,0,0} gives Color.FromArgb(0,0,0,0),
      // while {255,128,0} gives an opaque Color.FromArgb(255,255,128,0).
      byte a = byte.MaxValue;
      bool flag2 = In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0;
      if (flag2)
      {
        a = 0;
      }
      // IndexOf == 0 is a prefix test. "Animation_" names fail it because their tenth character is
      // an underscore, not "s", so only Marquee, Meteor, Stack, Rainbow and Lighting take this
      // route.
      bool flag3 = this.ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0;
      if (flag3)
      {
        Thread.Sleep(this.SleepTime);
        // Among the names in the table, this leaves Marquee, Meteor and Stack, which get the
        // chosen colour as a base fill. Rainbow and Lighting keep whatever fill they already have.
        bool flag4 = !this.ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") && !this.ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") && !this.ItemStylesName[In_StyleIndex].Equals("Animations_CPUTemp");
        if (flag4)
        {
          this.Path1.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          this.Path2.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          this.Path3.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          this.Path4.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          this.Path5.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          this.Path6.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          this.Path7.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
        }
        // Lighting is the only storyboard effect driven per area. Its keys are built as the name
        // plus "_" plus the area index.
        bool flag5 = this.ItemStylesName[In_StyleIndex].Equals("Animations_Lighting");
        if (flag5)
        {
          // Clears a previous storyboard or CPUTemp/Music effect: tags go to "Stop" and fills go
          // to opaque red before the per-area storyboards start.
          bool animations = this.Animations;
          if (animations)
          {
            this.Path1.Tag = "Stop";
            this.Path2.Tag = "Stop";
            this.Path3.Tag = "Stop";
            this.Path4.Tag = "Stop";
            this.Path5.Tag = "Stop";
            this.Path6.Tag = "Stop";
            this.Path7.Tag = "Stop";
            this.Path1.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
            this.Path2.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
            this.Path3.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
            this.Path4.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
            this.Path5.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
            this.Path6.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
            this.Path7.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
            this.Animations = false;
          }
          bool flag6 = In_AllArea;
          if (flag6)
          {
            // Example: index 9 with In_AllArea true looks up "Animations_Lighting_0" through
            // "Animations_Lighting_6" and begins each one that exists. A missing key leaves that
            // slot null, and the next call skips it.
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
            // A negative In_Area skips this branch. Above 6 it changes no tag, and the array
            // index below then throws.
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
              case 5:
                this.Path6.Tag = "Stop";
                break;
              case 6:
                this.Path7.Tag = "Stop";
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
          // Marquee, Meteor, Stack and Rainbow use one storyboard keyed by the plain name, kept in
          // slot 0 so the next call stops it. Setting the flag makes the next Lighting or Style
          // call reset the paths.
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
        // Looked up before the reset below. A null result still lets the fill colour change.
        this.StyleResource = (base.TryFindResource(this.ItemStylesName[In_StyleIndex]) as Style);
        // Same reset as on the Lighting route. In the all-area case the red fill is overwritten a
        // few lines later; in the per-area case it stays on the paths that are not chosen.
        bool animations2 = this.Animations;
        if (animations2)
        {
          this.Path1.Tag = "Stop";
          this.Path2.Tag = "Stop";
          this.Path3.Tag = "Stop";
          this.Path4.Tag = "Stop";
          this.Path5.Tag = "Stop";
          this.Path6.Tag = "Stop";
          this.Path7.Tag = "Stop";
          this.Path1.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
          this.Path2.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
          this.Path3.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
          this.Path4.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
          this.Path5.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
          this.Path6.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
          this.Path7.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
          this.Animations = false;
        }
        // CPUTemp (index 10) and Music (indices 14 and 16) always cover every path and set the
        // flag, so the next call resets the panel.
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
          this.Path6.Tag = "Stop";
          this.Path7.Tag = "Stop";
          // Tags go to "Stop" before the pause and the fill, and to "Start" only after the style
          // is set. Each call therefore moves Tag from "Stop" to "Start", even if it already read
          // "Start".
          Thread.Sleep(this.SleepTime);
          this.Path1.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          this.Path2.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          this.Path3.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          this.Path4.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          this.Path5.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          this.Path6.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          this.Path7.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          // With no Style found, the paths keep their new fill and stay tagged "Stop".
          bool flag12 = this.StyleResource != null;
          if (flag12)
          {
            this.Path1.Style = this.StyleResource;
            this.Path2.Style = this.StyleResource;
            this.Path3.Style = this.StyleResource;
            this.Path4.Style = this.StyleResource;
            this.Path5.Style = this.StyleResource;
            this.Path6.Style = this.StyleResource;
            this.Path7.Style = this.StyleResource;
            this.Path1.Tag = "Start";
            this.Path2.Tag = "Start";
            this.Path3.Tag = "Start";
            this.Path4.Tag = "Start";
            this.Path5.Tag = "Start";
            this.Path6.Tag = "Start";
            this.Path7.Tag = "Start";
          }
        }
        else
        {
          // A negative area does nothing here, and an area above 6 matches no case, so no path
          // changes. Only the chosen path gets the new colour; the others keep their current fill
          // and style.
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
                  // Runs the same Stop, pause, style, Start sequence as the all-area branch,
                  // applied to one path.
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
              case 5:
                this.Path6.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                bool flag19 = this.StyleResource != null;
                if (flag19)
                {
                  this.Path6.Tag = "Stop";
                  Thread.Sleep(this.SleepTime);
                  this.Path6.Style = this.StyleResource;
                  this.Path6.Tag = "Start";
                }
                break;
              case 6:
                this.Path7.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                bool flag20 = this.StyleResource != null;
                if (flag20)
                {
                  this.Path7.Tag = "Stop";
                  Thread.Sleep(this.SleepTime);
                  this.Path7.Style = this.StyleResource;
                  this.Path7.Tag = "Start";
                }
                break;
              }
          }
        }
      }
    }
  }
}
