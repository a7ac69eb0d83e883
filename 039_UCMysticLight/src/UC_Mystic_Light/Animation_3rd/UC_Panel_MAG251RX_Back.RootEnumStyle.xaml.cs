/*
 * Sets up the preview of one back panel. SetStyleEffect first stops the storyboard started by the
 * previous call and resets the panel. Then, only for one exact device string, it either applies a
 * named Style to path_fo_Velnefen or starts a named Storyboard, colouring a shape with the
 * caller's RGB. Resource keys are built from EnumStyle member names, so XAML keys and the enum
 * must match. Array_Storyboard carries the one running storyboard from call to call, and
 * StyleResource keeps the last style lookup, which may be null.
 */
using System.Windows.Controls;


namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_MAG251RX_Back.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_MAG251RX_Back : UserControl
    {

        #region Declarations

        /// <summary>
        /// 透過參考方式指定指向應用程式中的 Style。
        /// </summary>
        private System.Windows.Style StyleResource;

        /// <summary>
        /// 儲存 Storyboard 用的 Array
        /// </summary>
        private System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[1];

        /// <summary>
        /// 模式更換 Animation 之間的延遲時間
        /// </summary>
        private int SleepTime = 10;

        #endregion Declarations

        public UC_Panel_MAG251RX_Back()
        {
            // InitializeComponent assigns the named elements SetStyleEffect relies on (Animation,
            // path_fo_Velnefen, Meteor, Stack, Marquee, Energy_Velnefen), so the method must not
            // run before construction completes.
            this.InitializeComponent();
        }

        /// <summary>
        /// 載入該項目可能需要創造特效的出發點。
        /// 
        /// 如果使用者與裝置進行互動，
        /// 請透過參考方式改變樣式。
        /// 
        /// 參考方式可讓重複使用該設計中創建特效刺激模式，
        /// 刺激模式可隨處重複使用。
        /// 
        /// SetStyleEffect(字串,刺激模式(自定義),Color.RGB 值(轉byte)); Style應用於啟動整個效應。
        /// </summary>
        public void SetStyleEffect(string MainDevice, UC_Mystic_Light.EnumStyle style, byte[] In_ColorValue)
        {
            // 停止所有 Storyboard 清空先前的設定
            for (int i = 0; i < this.Array_Storyboard.Length; ++i)
            {
                // The single slot is only set by the storyboard branches below; it is null on the
                // first call or after a failed lookup.
                if (this.Array_Storyboard[i] != null)
                    this.Array_Storyboard[i].Stop();
            }

            // b becomes the alpha of every brush created later: 255 unless R, G and B are all
            // zero. For example {0,0,0} yields a transparent brush, while {0,0,1} yields an opaque
            // one. In_ColorValue must hold at least three bytes, and it is read even when the
            // device string does not match.
            byte b = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                b = 0;

            // 動畫位置還原設定
            this.Animation.Visibility = System.Windows.Visibility.Hidden;
            // Every call resets Tag to "Stop". Only a branch whose Style is found sets "Start", so
            // a missing style leaves "Stop" while Fill may already be repainted.
            this.path_fo_Velnefen.Tag = "Stop";
            // Blocks the calling thread for SleepTime milliseconds (10) before the new effect is
            // chosen.
            System.Threading.Thread.Sleep(this.SleepTime);

            // Styles are keyed "Animation_" plus a name and storyboards "Animations_" plus a name,
            // e.g. Meteor looks up "Animations_Meteor".
            string StyleResourceLabel = "Animation";

            // The comparison is exact and case-sensitive. With any other string the method ends
            // here, leaving Animation hidden and no storyboard running.
            if (MainDevice == "VID_1462&PID_3FA4")
            {
                // Keys use style.ToString(), so renaming an enum member makes TryFindResource
                // return nothing and that mode shows no effect.
                switch (style)
                {
                    case UC_Mystic_Light.EnumStyle.Off:
                    case UC_Mystic_Light.EnumStyle.NoAnimation:
                    case UC_Mystic_Light.EnumStyle.Breathing:
                    case UC_Mystic_Light.EnumStyle.Flashing:
                    case UC_Mystic_Light.EnumStyle.Doubleflashing:
                        // Each of these five modes has its own Style key, e.g. Breathing looks up
                        // "Animation_Breathing". Animation stays hidden, since only the storyboard
                        // branches make it visible.
                        this.StyleResource = this.TryFindResource(StyleResourceLabel + "_" + style.ToString()) as System.Windows.Style;
                        // The fill is set before the null check, so the colour changes even if the
                        // style is missing.
                        this.path_fo_Velnefen.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (this.StyleResource != null)
                        {
                            this.path_fo_Velnefen.Style = this.StyleResource;
                            this.path_fo_Velnefen.Tag = "Start";
                        }
                        break;
                    case UC_Mystic_Light.EnumStyle.MusicPOP:
                    case UC_Mystic_Light.EnumStyle.MusicRAP:
                    case UC_Mystic_Light.EnumStyle.MusicPlay:
                        // All three music modes share the "Animation_MusicPOP" style, and no
                        // colour is applied, so path_fo_Velnefen keeps its earlier fill.
                        this.StyleResource = this.TryFindResource(StyleResourceLabel + "_MusicPOP") as System.Windows.Style;
                        if (this.StyleResource != null)
                        {
                            this.path_fo_Velnefen.Style = this.StyleResource;
                            this.path_fo_Velnefen.Tag = "Start";
                        }
                        break;
                    case UC_Mystic_Light.EnumStyle.MusicJAZZ:
                    case UC_Mystic_Light.EnumStyle.MusicMovie:
                        // JAZZ and Movie share "Animation_Music" and, unlike POP, RAP and Play,
                        // also repaint path_fo_Velnefen.
                        this.StyleResource = this.TryFindResource(StyleResourceLabel + "_Music") as System.Windows.Style;
                        this.path_fo_Velnefen.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (this.StyleResource != null)
                        {
                            this.path_fo_Velnefen.Style = this.StyleResource;
                            this.path_fo_Velnefen.Tag = "Start";
                        }
                        break;
                    case UC_Mystic_Light.EnumStyle.Default: // Rainbow Effect
                    case UC_Mystic_Light.EnumStyle.Rainbow:
                        // Default and Rainbow do not use In_ColorValue; both run
                        // "Animations_ColorRing".
                        this.Animation.Visibility = System.Windows.Visibility.Visible;
                        this.Array_Storyboard[0] = this.TryFindResource(StyleResourceLabel + "s_ColorRing") as System.Windows.Media.Animation.Storyboard;
                        // Slot 0 is overwritten with the new storyboard or null. The old one was
                        // stopped at the top, so a failed lookup leaves nothing running.
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                        break;
                    case UC_Mystic_Light.EnumStyle.Meteor:
                        // Meteor, Stack, Marquee and Energy each paint their own shape, then start
                        // the storyboard named after the mode.
                        this.Animation.Visibility = System.Windows.Visibility.Visible;
                        this.Meteor.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Array_Storyboard[0] = this.TryFindResource(StyleResourceLabel + "s_" + style.ToString()) as System.Windows.Media.Animation.Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                        break;
                    case UC_Mystic_Light.EnumStyle.Stack:
                        this.Animation.Visibility = System.Windows.Visibility.Visible;
                        this.Stack.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Array_Storyboard[0] = this.TryFindResource(StyleResourceLabel + "s_" + style.ToString()) as System.Windows.Media.Animation.Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                        break;
                    case UC_Mystic_Light.EnumStyle.JCORSAIR_Marquee:
                        this.Animation.Visibility = System.Windows.Visibility.Visible;
                        this.Marquee.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Array_Storyboard[0] = this.TryFindResource(StyleResourceLabel + "s_" + style.ToString()) as System.Windows.Media.Animation.Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                        break;
                    case UC_Mystic_Light.EnumStyle.Lightning:
                        // Lightning's key carries a "_0" suffix ("Animations_Lightning_0"); no
                        // colour is set and Animation stays hidden from the reset.
                        this.Array_Storyboard[0] = this.TryFindResource(StyleResourceLabel + "s_" + style.ToString() + "_0") as System.Windows.Media.Animation.Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                        break;
                    case UC_Mystic_Light.EnumStyle.Energy:
                        this.Animation.Visibility = System.Windows.Visibility.Visible;
                        this.Energy_Velnefen.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Array_Storyboard[0] = this.TryFindResource(StyleResourceLabel + "s_" + style.ToString()) as System.Windows.Media.Animation.Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                        break;
                    default:
                        // Unlisted modes show Animation and try "Animations_" plus their name;
                        // without that resource the panel is visible but idle.
                        this.Animation.Visibility = System.Windows.Visibility.Visible;
                        this.Array_Storyboard[0] = this.TryFindResource(StyleResourceLabel + "s_" + style.ToString()) as System.Windows.Media.Animation.Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                        break;
                }
            }
        }
    }
}
