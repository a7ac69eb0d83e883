/*
 * Previews lighting effects on a nine-zone panel and edits per-zone custom colours. SetStyleEffect
 * first stops the storyboard left by the previous call and hides every layer. It then either
 * paints the shapes of the All layer and applies a style, or shows the Animation layer, paints the
 * shapes for the current direction and starts a storyboard whose resource key is built from the
 * style, a rainbow marker and Multimedia.GM30_Direction. The Customize mode instead loads saved
 * zone colours from the registry and overwrites the zone chosen through the radio buttons.
 * GetPickColor and SetPickColor turn the nine zone colours into, and back from, 27 RGB values in
 * the zone order that the constructor fixes.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GM30.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GM30 : UserControl
    {
        /// <summary>
        /// Nine zone ellipses in a fixed order: Top, Mid7, Mid6, Mid5, Mid4, Dragon, Mid3, Mid2,
        /// Mid1. Index i owns values i*3 to i*3+2 in the registry string, in GetPickColor's output
        /// and in SetPickColor's input.
        /// </summary>
        private List<Ellipse> list_ell = new List<Ellipse>();
        /// <summary>
        /// Runs parallel to list_ell, so the same index is the same zone. Every loop that paints an
        /// ellipse paints the matching path with the same brush.
        /// </summary>
        private List<Path> list_C = new List<Path>();
        /// <summary>
        /// Holds only the storyboard started by the latest SetStyleEffect call, in slot 0. The next
        /// call can then stop it before starting another.
        /// </summary>
        private System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[1];
        /// <summary>
        /// Pause in milliseconds between resetting the Tags to "Stop" and changing styles. It
        /// blocks the calling thread, which must be the UI thread because the method touches
        /// elements.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// Last Style found for a static or breathing effect. It is reassigned on each such call
        /// before it is read, so nothing carries over between calls.
        /// </summary>
        Style StyleResource;
        /// <summary>
        /// Zone that the next Customize call paints with the incoming colour: 0 is Top, 1 to 7 are
        /// Mid1 to Mid7, and 8 is Dragon. This numbering is not the list_ell order; for example, 1
        /// (Mid1) is list index 8.
        /// </summary>
        public int pick_color_int;

        public UC_Panel_GM30()
        {
            // The named shapes exist only after InitializeComponent has loaded the XAML, so the
            // lists are filled after it.
            InitializeComponent();
            list_ell.Clear();
            list_C.Clear();
            // The Add order sets the zone order used for serialising colours. It must stay in step
            // with list_C below and with the LED offsets in SetPickColor.
            list_ell.Add(Ellipse_Top);
            list_ell.Add(Ellipse_Mid7);
            list_ell.Add(Ellipse_Mid6);
            list_ell.Add(Ellipse_Mid5);
            list_ell.Add(Ellipse_Mid4);
            list_ell.Add(Ellipse_Dragon);
            list_ell.Add(Ellipse_Mid3);
            list_ell.Add(Ellipse_Mid2);
            list_ell.Add(Ellipse_Mid1);
            list_C.Add(C_Top);
            list_C.Add(C_Mid_7);
            list_C.Add(C_Mid_6);
            list_C.Add(C_Mid_5);
            list_C.Add(C_Mid_4);
            list_C.Add(C_Dragon);
            list_C.Add(C_Mid_3);
            list_C.Add(C_Mid_2);
            list_C.Add(C_Mid_1);
        }

        /// <summary>
        /// Only the first three bytes of In_ColorValue are read, as R, G, B, so the array needs at
        /// least three entries. In rainbow mode the colour is ignored, except in the Off and
        /// NoAnimation cases.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Stops the previous effect's storyboard so its animated values stop applying before
            // the new effect starts. Otherwise an animation from the earlier style could keep
            // running under the new one.
            for (int i = 0; i < Array_Storyboard.Length; i++)
                if (Array_Storyboard[i] != null)
                    Array_Storyboard[i].Stop();
            // Pure black becomes fully transparent, so the shape disappears instead of being drawn
            // black. For example, {0,0,0} gives alpha 0, while {0,0,1} keeps 255.
            byte Clear_Alpha = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                Clear_Alpha = 0;
            // Hides every layer first and shows All as the default; each case below then shows
            // only the layer it needs.
            Animation.Visibility = Visibility.Hidden;
            Customized.Visibility = Visibility.Hidden;
            PickColor.Visibility = Visibility.Hidden;
            All.Visibility = Visibility.Visible;
            // Tag goes to "Stop" now and back to "Start" after the new style is set. This gives
            // Tag a real change on each call, so anything keyed to "Start" reacts again even when
            // the previous call also ended on "Start".
            Top_I.Tag = "Stop";    // 先主動停用Trigger
            Mid_V.Tag = "Stop";
            Dragon.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);
            // Styles are looked up as "Animation_" plus the style name. Storyboards use
            // "Animations_" plus the style name plus a suffix: for example, Radar with direction 1
            // gives "Animations_Radar1", and in rainbow mode "Animations_RadarR1". TryFindResource
            // returns null for a missing key, and each case then skips that step.
            string str_animation = "Animation";
            switch ((EnumStyle)style)
            {
                // Off and NoAnimation do the same work: the three All-layer shapes get the input
                // colour, then the style whose key is named after the enum value.
                case EnumStyle.Off:
                    StyleResource = this.TryFindResource(str_animation + "_" + style.ToString()) as Style;
                    Top_I.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Mid_V.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Dragon.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    // If no style resource exists, the fills stay visible but the Tags are left at
                    // "Stop".
                    if (StyleResource != null)
                    {
                        Top_I.Style = StyleResource;
                        Mid_V.Style = StyleResource;
                        Dragon.Style = StyleResource;
                        Top_I.Tag = "Start";    // 改用Start來啟用
                        Mid_V.Tag = "Start";
                        Dragon.Tag = "Start";
                    }
                    break;
                case EnumStyle.NoAnimation:
                    StyleResource = this.TryFindResource(str_animation + "_" + style.ToString()) as Style;
                    Top_I.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Mid_V.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Dragon.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        Top_I.Style = StyleResource;
                        Mid_V.Style = StyleResource;
                        Dragon.Style = StyleResource;
                        Top_I.Tag = "Start";
                        Mid_V.Tag = "Start";
                        Dragon.Tag = "Start";
                    }
                    break;
                // Rainbow breathing ignores the colour and runs "Animations_BreathR" on the
                // Animation layer. Otherwise breathing is handled like the static cases, with
                // style "Animation_Breath".
                case EnumStyle.Breath:
                    if (bRainbowMode)
                    {
                        Animation.Visibility = Visibility.Visible;
                        All.Visibility = Visibility.Hidden;
                        Array_Storyboard[0] = this.TryFindResource(str_animation + "s_" + style.ToString() + "R") as System.Windows.Media.Animation.Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    else
                    {
                        StyleResource = this.TryFindResource(str_animation + "_" + style.ToString()) as Style;
                        Top_I.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Mid_V.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Dragon.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            Top_I.Style = StyleResource;
                            Mid_V.Style = StyleResource;
                            Dragon.Style = StyleResource;
                            Top_I.Tag = "Start";
                            Mid_V.Tag = "Start";
                            Dragon.Tag = "Start";
                        }
                    }
                    break;
                // Customize shows the Customized and PickColor layers instead of All.
                case EnumStyle.Customize:
                    Customized.Visibility = Visibility.Visible;
                    PickColor.Visibility = Visibility.Visible;
                    All.Visibility = Visibility.Hidden;
                    // Alpha is forced to 255 here, so a black custom colour is still drawn, unlike
                    // in the other modes.
                    Clear_Alpha = 255;
                    #region 其他燈效預設全部COPY顏色
                    // The saved value is a comma-separated list of decimal bytes, in the same
                    // format GetPickColor returns, for example "255,0,0,0,255,0,...". If it is
                    // null or empty, the zones keep their current fills.
                    string customColor = MainData.GetRegKey("LED", "CustomColors");
                    if (!string.IsNullOrEmpty(customColor))
                    {
                        string[] split = customColor.Split(',');
                        byte[] bytes=new byte[split.Length];
                        // Each entry that cannot be converted to a byte, such as a non-number or a
                        // value over 255, becomes 0 instead of stopping the load.
                        for (int i = 0; i < split.Length; i++)
                        {
                            try
                            {
                                bytes[i] = Convert.ToByte(split[i]);
                            }
                            catch 
                            {
                                bytes[i] = 0;
                            }
                        }
                        // Reads three values per zone, up to bytes[26], so the string must hold at
                        // least 27 entries or the index goes out of range. For example, i = 5
                        // (Dragon) reads bytes 15, 16 and 17.
                        for (int i = 0; i < list_ell.Count; i++)
                        {
                            list_ell[i].Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, bytes[i * 3], bytes[i * 3 + 1], bytes[i * 3 +2]));
                            list_C[i].Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, bytes[i * 3], bytes[i * 3 + 1], bytes[i * 3 + 2]));
                        }
                    }
                    #endregion
                    // After the saved colours are laid down, only the selected zone is overwritten
                    // with the incoming colour. A pick_color_int outside 0 to 8 leaves all saved
                    // colours as they are.
                    switch (this.pick_color_int)
                    {
                        case 0:
                            Ellipse_Top.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            C_Top.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case 1:
                            Ellipse_Mid1.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            C_Mid_1.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case 2:
                            Ellipse_Mid2.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            C_Mid_2.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case 3:
                            Ellipse_Mid3.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            C_Mid_3.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case 4:
                            Ellipse_Mid4.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            C_Mid_4.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case 5:
                            Ellipse_Mid5.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            C_Mid_5.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case 6:
                            Ellipse_Mid6.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            C_Mid_6.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case 7:
                            Ellipse_Mid7.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            C_Mid_7.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case 8:
                            Ellipse_Dragon.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            C_Dragon.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }
                    break;
                // Radar has its own shape set and storyboard for directions 0, 1 and 2. For any
                // other direction value, nothing is painted or started, yet the Animation layer
                // stays visible.
                case EnumStyle.Radar:
                    Animation.Visibility = Visibility.Visible;
                    All.Visibility = Visibility.Hidden;
                    if (bRainbowMode == false)
                    {
                        // Each direction fills nine shapes (one Top, seven Mid, one Dragon) and
                        // then starts the storyboard with the direction digit appended.
                        switch (Multimedia.GM30_Direction) //dir
                        {
                            case 0:
                                Top_I4.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V1.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V2.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V3.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V4.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V5.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V6.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V7.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Dragon4.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Array_Storyboard[0] = this.TryFindResource(str_animation + "s_" + style.ToString() + "0") as System.Windows.Media.Animation.Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                break;
                            case 1:
                                Top_I3.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V8.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V9.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V10.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V11.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V12.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V13.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V14.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Dragon3.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Array_Storyboard[0] = this.TryFindResource(str_animation + "s_" + style.ToString() + "1") as System.Windows.Media.Animation.Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                break;
                            case 2:
                                Top_I5.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V15.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V16.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V17.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V18.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V19.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V20.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V21.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Dragon5.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Array_Storyboard[0] = this.TryFindResource(str_animation + "s_" + style.ToString() + "2") as System.Windows.Media.Animation.Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                break;
                        }
                    }
                    else
                    {
                        Array_Storyboard[0] = this.TryFindResource(str_animation + "s_" + style.ToString() + "R" + Multimedia.GM30_Direction) as System.Windows.Media.Animation.Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    break;
                // Horizon follows the Radar pattern, with its own shape sets for directions 0, 1
                // and 2.
                case EnumStyle.Horizon:
                    Animation.Visibility = Visibility.Visible;
                    All.Visibility = Visibility.Hidden;
                    if (bRainbowMode == false)
                    {
                        // A direction value other than 0, 1 or 2 matches no case, so in solid
                        // colour mode the layer is shown with no storyboard started.
                        switch (Multimedia.GM30_Direction)
                        {
                            case 0:
                                Top_I9.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V43.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V44.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V45.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V46.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V47.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V48.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V49.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Dragon9.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Array_Storyboard[0] = this.TryFindResource(str_animation + "s_" + style.ToString() + "0") as System.Windows.Media.Animation.Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                break;
                            case 1:
                                Top_I10.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V50.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V51.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V52.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V53.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V54.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V55.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V56.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Dragon10.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Array_Storyboard[0] = this.TryFindResource(str_animation + "s_" + style.ToString() + "1") as System.Windows.Media.Animation.Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                break;

                            case 2:
                                Top_I11.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V57.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V58.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V59.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V60.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V61.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V62.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V63.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Dragon11.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Array_Storyboard[0] = this.TryFindResource(str_animation + "s_" + style.ToString() + "2") as System.Windows.Media.Animation.Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                break;
                        }
                    }
                    else
                    {
                        Array_Storyboard[0] = this.TryFindResource(str_animation + "s_" + style.ToString() + "R" + Multimedia.GM30_Direction) as System.Windows.Media.Animation.Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    break;
                // Ripple handles only directions 0 and 1 in solid colour mode; any other direction
                // starts nothing.
                case EnumStyle.Ripple:
                    Animation.Visibility = Visibility.Visible;
                    All.Visibility = Visibility.Hidden;
                    if (bRainbowMode == false)
                    {
                        switch (Multimedia.GM30_Direction)
                        {
                            case 0:
                                Top_I15.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V85.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V86.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V87.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V88.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V89.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V90.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V91.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Dragon15.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Array_Storyboard[0] = this.TryFindResource(str_animation + "s_" + style.ToString() + "0") as System.Windows.Media.Animation.Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                break;
                            case 1:
                                Top_I17.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V99.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V100.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V101.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V102.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V103.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V104.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Mid_V105.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Dragon17.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Array_Storyboard[0] = this.TryFindResource(str_animation + "s_" + style.ToString() + "1") as System.Windows.Media.Animation.Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                break;
                        }
                    }
                    else
                    {
                        Array_Storyboard[0] = this.TryFindResource(str_animation + "s_" + style.ToString() + "R" + Multimedia.GM30_Direction) as System.Windows.Media.Animation.Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }

                    break;
                // Reactive uses a single shape and a storyboard key without a direction:
                // "Animations_Reactive", or "Animations_ReactiveR" in rainbow mode.
                case EnumStyle.Reactive:
                    Animation.Visibility = Visibility.Visible;
                    All.Visibility = Visibility.Hidden;
                    if (bRainbowMode == false)
                    {
                        // Only Reactive_0 takes the colour; the storyboard drives the rest.
                        Reactive_0.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = this.TryFindResource(str_animation + "s_" + style.ToString()) as System.Windows.Media.Animation.Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    else
                    {
                        Array_Storyboard[0] = this.TryFindResource(str_animation + "s_" + style.ToString() + "R") as System.Windows.Media.Animation.Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    break;
                // Any other style paints nothing and appends the direction straight after the
                // style name, with no rainbow marker, so bRainbowMode has no effect here. For
                // example, direction 2 gives "Animations_" + name + "2".
                default:
                    Animation.Visibility = Visibility.Visible;
                    All.Visibility = Visibility.Hidden;
                    Array_Storyboard[0] = this.TryFindResource(str_animation + "s_" + style.ToString() + Multimedia.GM30_Direction) as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                    break;
            }
        }

        /// <summary>
        /// Records which zone the next Customize call paints; it does not repaint anything by
        /// itself.
        /// </summary>
        private void Button_Pick_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton btn = sender as RadioButton;
            // The radio button's Tag must hold a number, or Convert.ToInt32 throws. Values 0 to 8
            // match the zones listed for pick_color_int.
            this.pick_color_int = Convert.ToInt32(btn.Tag);
        }

        /// <summary>
        /// Produces 27 decimal values, R,G,B for each zone in list_ell order. This is the same
        /// format that SetStyleEffect reads from the registry.
        /// </summary>
        public string GetPickColor()
        {
            string str = "";
            for (int i = 0; i < list_ell.Count; i++)
            {
                // A SolidColorBrush built with FromArgb prints as "#AARRGGBB", so Substring(3)
                // drops the '#' and the alpha. For example, "#FF1E90FF" becomes "1E90FF", which is
                // written as 30,144,255.
                string rgbHex = list_ell[i].Fill.ToString().Substring(3);
                // Each hex pair is parsed in base 16, and a comma follows every value, including
                // the last one.
                str = str + Convert.ToUInt32(rgbHex.Substring(0, 2), 16) + "," + Convert.ToUInt32(rgbHex.Substring(2, 2), 16) + "," + Convert.ToUInt32(rgbHex.Substring(4, 2), 16) + ",";
            }
            // Removes the trailing comma. The list always holds nine ellipses here, so the string
            // is never empty when this runs.
            str = str.Substring(0, str.Length - 1);
            return str;
        }

        /// <summary>
        /// LED must hold at least 27 bytes, in R,G,B triplets in list_ell zone order: Top at 0 to
        /// 2, Mid7 at 3 to 5, down to Mid1 at 24 to 26. GetPickColor's output, parsed back to
        /// bytes, fits this layout.
        /// </summary>
        public void SetPickColor(byte[] LED)
        {
            // Alpha is fixed at 255 so that black zones stay visible, as in the Customize case.
            byte Clear_Alpha = 255;
            Ellipse_Top.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, LED[0], LED[1], LED[2]));
            C_Top.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, LED[0], LED[1], LED[2]));
            Ellipse_Mid7.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, LED[3], LED[4], LED[5]));
            C_Mid_7.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, LED[3], LED[4], LED[5]));
            Ellipse_Mid6.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, LED[6], LED[7], LED[8]));
            C_Mid_6.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, LED[6], LED[7], LED[8]));
            Ellipse_Mid5.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, LED[9], LED[10], LED[11]));
            C_Mid_5.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, LED[9], LED[10], LED[11]));
            Ellipse_Mid4.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, LED[12], LED[13], LED[14]));
            C_Mid_4.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, LED[12], LED[13], LED[14]));
            // The Dragon zone sits in the middle of the order (offsets 15 to 17), between Mid4 and
            // Mid3, matching its place in list_ell.
            Ellipse_Dragon.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, LED[15], LED[16], LED[17]));
            C_Dragon.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, LED[15], LED[16], LED[17]));
            Ellipse_Mid3.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, LED[18], LED[19], LED[20]));
            C_Mid_3.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, LED[18], LED[19], LED[20]));
            Ellipse_Mid2.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, LED[21], LED[22], LED[23]));
            C_Mid_2.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, LED[21], LED[22], LED[23]));
            Ellipse_Mid1.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, LED[24], LED[25], LED[26]));
            C_Mid_1.Fill = new SolidColorBrush(Color.FromArgb(Clear_Alpha, LED[24], LED[25], LED[26]));
        }
    }
}
