/*
 * Runs a panel with six selectable zones and four coloured path segments. Hover and check events
 * on six radio buttons store a zone index in shared MainData fields and then call delegates that
 * the caller supplies; the public Set*Style methods later read those same fields to set the
 * opacity of the matching highlight rectangle. SetStyleEffect maps an effect index to a resource
 * name and does one of two things: for names beginning with "Animations" it starts named
 * Storyboard resources, and for other names it applies a named Style and a solid colour to
 * Path1–Path4, for all four areas or for one. The Animations flag and the four-slot
 * Array_Storyboard carry state from one call to the next, so a call first stops or resets what an
 * earlier call started.
 */
namespace UC_Dynamic.Animation_MB
{
  using System;
  using System.Collections.Generic;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using System.Windows.Media;
  using System.Windows.Media.Animation;
  using System.Windows.Shapes;
  using System.Runtime.CompilerServices;

  /// <summary>
  /// Complete Animation Panel
  /// </summary>
  public partial class UC_Panel_7C05_1_X299M : UserControl
  {
    /// <summary>
    /// Set when a whole-panel storyboard or a music style has been started; while true, the next
    /// SetStyleEffect call stops every stored storyboard and resets Path1–Path4 to opaque red with
    /// the "Animation_NoAnimation" style before it applies the new effect.
    /// </summary>
    private bool Animations;
    /// <summary>
    /// Indexed by the effect index passed to SetStyleEffect, so valid indices are 0–29. Repeated
    /// entries, such as "Animation_MusicPOP" at 11, 12 and 14 or "Animations_ColorRing" at 1 and
    /// 29, resolve to the same resource. Whether an entry starts with "Animations" decides whether
    /// it is handled as a Storyboard or as a Style.
    /// </summary>
    private string[] ItemStylesName = new string[]{
        "Animation_Off",
        "Animations_ColorRing",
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
        "Animations_Planetary",
        "Animations_DoubleMeteor",
        "Animations_Energy",
        "Animations_JCORSAIR_Blink",
        "Animations_JCORSAIR_Clock",
        "Animations_JCORSAIR_ColorPulse",
        "Animations_JCORSAIR_ColorShift",
        "Animations_JCORSAIR_ColorWave",
        "Animations_JCORSAIR_Marquee",
        "Animations_JCORSAIR_RainbowWave",
        "Animations_JCORSAIR_Visor",
        "Animations_RainbowFlashing",
        "Animations_RainbowDoubleflashing",
        "Animations_ColorRing"
    };
    /// <summary>
    /// Milliseconds that SetStyleEffect blocks the calling thread between steps.
    /// </summary>
    private int SleepTime = 10;
    private Style StyleResource;
    /// <summary>
    /// One slot per area 0–3; slot 0 also holds the single whole-panel storyboard for the
    /// non-Lighting "Animations" effects.
    /// </summary>
    private Storyboard[] Array_Storyboard = new Storyboard[4];
    /// <summary>
    /// These delegates are invoked without a null check, so each must be assigned before the user
    /// can hover over or check a radio button.
    /// </summary>
    private Func<object> mouse_enter_Callback;
    private Func<object> mouse_leave_Callback;
    private Func<object> checked_Callback;
    /// <summary>
    /// Highlight rectangles, with list position equal to the zone index used by the Set*Style
    /// methods.
    /// </summary>
    private List<Rectangle> listRest = new List<Rectangle>();
    /// <summary>
    /// Radio buttons in the same order as listRest; the constructor writes each one's position into
    /// its Tag.
    /// </summary>
    private List<RadioButton> listRadio = new List<RadioButton>();

    /// <summary>
    /// Class
    /// </summary>
    public UC_Panel_7C05_1_X299M()
    {
      InitializeComponent();

      // The order of both lists must match, because one index from MainData selects a radio button
      // and its rectangle together.
      listRest.Add(this.Rect1);
      listRest.Add(this.Rect2);
      listRest.Add(this.Rect3);
      listRest.Add(this.Rect4);
      listRest.Add(this.Rect5);
      listRest.Add(this.Rect6);

      listRadio.Add(this.PCH);
      listRadio.Add(this.MysticLight);
      listRadio.Add(this.JRGB1);
      listRadio.Add(this.JRGB2);
      listRadio.Add(this.JRAINBOW1);
      listRadio.Add(this.JRAINBOW2);

      // Tag holds the list index as a string ("0"–"5"), which the mouse handlers convert back to
      // an int.
      for (int iIndex = 0; iIndex < listRadio.Count; iIndex++)
      {
        listRadio[iIndex].Tag = iIndex.ToString();
        listRadio[iIndex].MouseEnter += UC_Panel_7C05_1_X299M_MouseEnter;
        listRadio[iIndex].MouseLeave += UC_Panel_7C05_1_X299M_MouseLeave;
        listRadio[iIndex].Checked += UC_Panel_7C05_1_X299M_Checked;
      }
    }

    private void UC_Panel_7C05_1_X299M_Checked(object sender, RoutedEventArgs e)
    {
      // Uses the control name instead of Tag, but the numbers assigned here match the list order,
      // so PCH gives 0 and JRAINBOW2 gives 5.
      switch ((sender as RadioButton).Name)
      {
        case "PCH":
          MainData.iCheckedCallBackIndex = 0;
          CheckedCallback();
          break;

        case "MysticLight":
          MainData.iCheckedCallBackIndex = 1;
          CheckedCallback();
          break;

        case "JRGB1":
          MainData.iCheckedCallBackIndex = 2;
          CheckedCallback();
          break;

        case "JRGB2":
          MainData.iCheckedCallBackIndex = 3;
          CheckedCallback();
          break;

        case "JRAINBOW1":
          MainData.iCheckedCallBackIndex = 4;
          CheckedCallback();
          break;

        case "JRAINBOW2":
          MainData.iCheckedCallBackIndex = 5;
          CheckedCallback();
          break;

        default:
          break;
      }
    }

    private void UC_Panel_7C05_1_X299M_MouseLeave(object sender, MouseEventArgs e)
    {
      // The index is stored before the callback runs, so code called from the callback, such as
      // SetMouseLeaveStyle, sees this button's index.
      MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
      MouseLeaveCallback();
    }

    private void UC_Panel_7C05_1_X299M_MouseEnter(object sender, MouseEventArgs e)
    {
      MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
      MouseEnterCallback();
    }

    /// <summary>
    /// 設定游標進入UI效果
    /// </summary>
    public void SetMouseEnterStyle()
    {
      // Reads the index that the enter handler stored most recently.
      listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
    }

    /// <summary>
    /// 設定游標離開UI效果
    /// </summary>
    public void SetMouseLeaveStyle()
    {
      // A checked zone falls back to a faint 0.1 opacity instead of being fully cleared when the
      // cursor leaves.
      if (listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value)
      {
        listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
      }
      else
      {
        listRest[MainData.iLeaveCallBackIndex].Opacity = 0;
      }
    }

    /// <summary>
    /// 設定裝置Checked時的UI效果
    /// </summary>
    public void SetCheckedStyle()
    {
      // Checking a RadioButton in code can raise its Checked event, which runs the handler above
      // and calls CheckedCallback again.
      listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;

      // Every rectangle, including the one for the checked zone, is reset to 0 opacity after the
      // check.
      foreach (var item in listRest)
      {
        item.Opacity = 0;
      }
    }

    /// <summary>
    /// 游標進入CallBack
    /// </summary>
    public Func<object> MouseEnterCallback
    {
      get { return mouse_enter_Callback; }
      set { mouse_enter_Callback = value; }
    }

    /// <summary>
    /// 游標離開CallBack
    /// </summary>
    public Func<object> MouseLeaveCallback
    {
      get { return mouse_leave_Callback; }
      set { mouse_leave_Callback = value; }
    }

    /// <summary>
    /// Checked CallBack
    /// </summary>
    public Func<object> CheckedCallback
    {
      get { return checked_Callback; }
      set { checked_Callback = value; }
    }

    /// <summary>
    /// 清除所有 Rect 點亮
    /// </summary>
    public void ClearAllRect()
    {
      // Resets both the highlights and the selection, so afterwards no radio button in the list is
      // checked.
      foreach (Rectangle item in listRest)
      {
        item.Opacity = 0;
      }

      foreach (RadioButton item in listRadio)
      {
        item.IsChecked = false;
      }
    }

    /// <summary>
    /// 改變效果 Callback方法
    /// </summary>
    /// <param name="In_AllArea">是否為全區</param>
    /// <param name="In_Area">鎖定的區域</param>
    /// <param name="In_StyleIndex">效果Index</param>
    /// <param name="In_ColorValue">顏色值</param>
    public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
    {
      // Only areas up to 3 have a path and a storyboard slot. In_StyleIndex must be within 0–29,
      // and In_ColorValue must hold at least three bytes, red then green then blue.
      if (In_Area > 3) return;

      byte bAlpha = 255;

      // Pure black is treated as "off": for example {0,0,0} gives Color.FromArgb(0,0,0,0), which
      // is fully transparent, while {0,0,255} gives opaque blue.
      if (In_ColorValue[0] == 0
        && In_ColorValue[1] == 0
        && In_ColorValue[2] == 0)
      {
        bAlpha = 0;
      }

      // Hidden by default on each call; only the whole-panel storyboard branch makes it visible
      // again.
      Animation.Visibility = Visibility.Hidden;

      // IndexOf returns 0 only for a prefix match, so "Animation_Breathing" (no "s") goes to the
      // Style branch below.
      if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
      {
        System.Threading.Thread.Sleep(SleepTime);

        // Effects that draw their own colours are excluded; from the rest, only Meteor, Stack,
        // Energy and Marquee have paths that take the requested colour.
        if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow")
          && !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting")
          && !ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing")
          && !ItemStylesName[In_StyleIndex].Equals("Animations_Planetary")
          && !ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor")
          && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink")
          && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock")
          && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse")
          && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift")
          && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave")
          && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave")
          && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor"))
        {
          switch (ItemStylesName[In_StyleIndex])
          {
            case "Animations_Meteor":
              Path6.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
              Path8.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
              break;
            case "Animations_Stack":
              Path9.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
              Path10.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
              break;
            case "Animations_Energy":
              Energy.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
              break;
            case "Animations_JCORSAIR_Marquee":
              Path27.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
              Path28.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
              Path29.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
              Path30.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
              break;
          }
        }

        // Lighting uses one storyboard per area, named with a suffix; for example, index 8 with
        // In_AllArea true looks up "Animations_Lighting_0" through "Animations_Lighting_3".
        if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting")
          || ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
        {
          //選擇炫彩或隨機 移除轉動
          if (Animations)
          {
            // Clears the earlier whole-panel animation so it does not keep running alongside the
            // per-area storyboards.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
              if (Array_Storyboard[i] != null)
              {
                Array_Storyboard[i].Stop();
              }
            }

            // The Tag goes to "Stop" before the style change and back to "Start" afterwards, so
            // the value really changes to "Start" each time instead of being set to what it may
            // already hold.
            Path1.Tag = "Stop";
            Path2.Tag = "Stop";
            Path3.Tag = "Stop";
            Path4.Tag = "Stop";
            Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
            Path2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
            Path3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
            Path4.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
            Path1.Style = TryFindResource("Animation_NoAnimation") as Style;
            Path2.Style = TryFindResource("Animation_NoAnimation") as Style;
            Path3.Style = TryFindResource("Animation_NoAnimation") as Style;
            Path4.Style = TryFindResource("Animation_NoAnimation") as Style;
            Path1.Tag = "Start";
            Path2.Tag = "Start";
            Path3.Tag = "Start";
            Path4.Tag = "Start";
            Animations = false;
          }

          if (In_AllArea)
          {
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
              // A missing resource leaves the slot null and that area is simply not started.
              Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard;

              if (Array_Storyboard[i] != null)
              {
                Array_Storyboard[i].Begin();
              }
            }
          }
          else if (In_Area > -1)
          {
            // Areas map to paths out of order: 0 → Path1, 1 → Path2, 2 → Path4, 3 → Path3. A
            // negative In_Area with In_AllArea false does nothing in this branch.
            switch (In_Area)
            {
              case 0:
                Path1.Tag = "Stop";
                break;

              case 1:
                Path2.Tag = "Stop";
                break;

              case 2:
                Path4.Tag = "Stop";
                break;

              case 3:
                Path3.Tag = "Stop";
                break;
            }

            Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;

            if (Array_Storyboard[In_Area] != null)
            {
              Array_Storyboard[In_Area].Begin();
            }
          }
        }
        else
        {
          if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
          {
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
              Array_Storyboard[i] = TryFindResource("Animations_Rainbow_" + i.ToString()) as Storyboard;

              if (Array_Storyboard[i] != null)
              {
                Array_Storyboard[i].Begin();
              }
            }
          }
          else
          {
            // All other "Animations" effects run as one storyboard named exactly like the entry,
            // kept in slot 0; the flag makes the next call stop it and reset the paths.
            Animations = true;
            Animation.Visibility = Visibility.Visible;
            if (Array_Storyboard[0] != null)
            {
              // The previous storyboard in slot 0 is stopped before the slot is overwritten,
              // because afterwards no reference to it would remain.
              Array_Storyboard[0].Stop();
            }
            Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;

            if (Array_Storyboard[0] != null)
            {
              Array_Storyboard[0].Begin();
            }
          }
        }
      }
      else
      {
        // A null result is allowed; the colour is still applied, but the style and the "Start" Tag
        // are skipped.
        StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

        if (Animations)
        {
          for (int i = 0; i < Array_Storyboard.Length; i++)
          {
            if (Array_Storyboard[i] != null)
            {
              Array_Storyboard[i].Stop();
            }
          }

          Path1.Tag = "Stop";
          Path2.Tag = "Stop";
          Path3.Tag = "Stop";
          Path4.Tag = "Stop";
          Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
          Path2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
          Path3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
          Path4.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
          Path1.Style = TryFindResource("Animation_NoAnimation") as Style;
          Path2.Style = TryFindResource("Animation_NoAnimation") as Style;
          Path3.Style = TryFindResource("Animation_NoAnimation") as Style;
          Path4.Style = TryFindResource("Animation_NoAnimation") as Style;
          Path1.Tag = "Start";
          Path2.Tag = "Start";
          Path3.Tag = "Start";
          Path4.Tag = "Start";
          Animations = false;
        }

        // Music styles always cover the whole panel, whatever area was asked for, and they set the
        // flag so the next call resets the paths.
        if (ItemStylesName[In_StyleIndex].Equals("Animation_Music")
          || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
        {
          Animations = true;
          In_AllArea = true;
        }

        // For example, SetStyleEffect(false, 2, 4, {0,0,255}) skips this block, stops only
        // storyboard slot 2, and paints Path4 opaque blue with the "Animation_Breathing" style.
        if (In_AllArea)
        {
          for (int i = 0; i < Array_Storyboard.Length; i++)
          {
            if (Array_Storyboard[i] != null)
            {
              Array_Storyboard[i].Stop();
            }
          }

          Path1.Tag = "Stop";
          Path2.Tag = "Stop";
          Path3.Tag = "Stop";
          Path4.Tag = "Stop";
          // The Tags are set to "Stop" and the thread pauses before the fills and styles change.
          System.Threading.Thread.Sleep(SleepTime);
          Path1.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          Path2.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          Path3.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
          Path4.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

          // The four paths get "Start" only if the style resource exists.
          if (StyleResource != null)
          {
            Path1.Style = StyleResource;
            Path2.Style = StyleResource;
            Path3.Style = StyleResource;
            Path4.Style = StyleResource;
            Path1.Tag = "Start";
            Path2.Tag = "Start";
            Path3.Tag = "Start";
            Path4.Tag = "Start";
          }
        }
        else if (In_Area > -1)
        {
          // Only this area's storyboard is stopped; storyboards running in other areas keep going.
          if (Array_Storyboard[In_Area] != null)
          {
            Array_Storyboard[In_Area].Stop();
          }

          // Uses the same out-of-order area-to-path mapping as the Lighting branch, with area 2 on
          // Path4 and area 3 on Path3.
          switch (In_Area)
          {
            case 0:
              Path1.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

              if (StyleResource != null)
              {
                Path1.Tag = "Stop";
                System.Threading.Thread.Sleep(SleepTime);
                Path1.Style = StyleResource;
                Path1.Tag = "Start";
              }
              break;

            case 1:
              Path2.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

              if (StyleResource != null)
              {
                Path2.Tag = "Stop";
                System.Threading.Thread.Sleep(SleepTime);
                Path2.Style = StyleResource;
                Path2.Tag = "Start";
              }
              break;

            case 2:
              Path4.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

              if (StyleResource != null)
              {
                Path4.Tag = "Stop";
                System.Threading.Thread.Sleep(SleepTime);
                Path4.Style = StyleResource;
                Path4.Tag = "Start";
              }
              break;

            case 3:
              Path3.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
              if (StyleResource != null)
              {
                Path3.Tag = "Stop";
                System.Threading.Thread.Sleep(SleepTime);
                Path3.Style = StyleResource;
                Path3.Tag = "Start";
              }
              break;
          }
        }
      }

    }

  }
}
