/*
 * Code-behind for a WPF panel that configures three chained lighting effect stages. Each stage has
 * a style combo box, speed and brightness sliders, two colour swatches with R, G and B boxes, and
 * a run-count box. A colour is sampled from a palette image, scaled on a brightness bar and
 * written into the selected swatch and its boxes, and typing in a box repaints its swatch. Initial
 * rebuilds the combos and restores a saved comma- and semicolon-separated string from the
 * registry, and GetMixEffectData writes back the same layout. The bResetUI flag separates
 * programmatic refreshes from user edits, and only user edits call PerKey_UI_Lock on the main
 * window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_Panel_MixEffect.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_MixEffect : UserControl
    {
        bool ColorPalette_Focus = false;            // 當前使用者是否正在操作色盤
        bool BrightnessBar_Focus = false;           // 當前使用者是否正在操作亮度盤
        /// <summary>
        /// Full-brightness colour last sampled from the palette, starting as pure red. The
        /// brightness bar scales down from it, and ParseBrightness uses it as the bright end of the
        /// bar's gradient.
        /// </summary>
        byte[] Array_BaseColorValue = { 255, 0, 0 };
        /// <summary>
        /// Colour that gets written into the selected swatch. It equals the base right after a
        /// palette pick and becomes a scaled copy of the base while the brightness bar is dragged.
        /// </summary>
        byte[] Array_CurrentColorValue = new byte[3];
        /// <summary>
        /// ParseRectanglePoint sets it to pointer X divided by the bar width, so inside the bar it
        /// lies between 0 and 1.
        /// </summary>
        Double BrightnessOffest = 0.5;              // 亮度偏移量，使用者由亮度條終點往起點移動時，會越來越黑
        /// <summary>
        /// Pack URI of the image that fills a swatch in rainbow mode, always paired with the swatch
        /// Tag "R".
        /// </summary>
        string RainbowImage_Default = @"pack://application:,,,/UC_Mystic Light;Component/Images/ParameterZone/rianbow_default.png";
        string RainbowImage_Over = @"pack://application:,,,/UC_Mystic Light;Component/Images/ParameterZone/rianbow_over.png";
        string RainbowImage_Down = @"pack://application:,,,/UC_Mystic Light;Component/Images/ParameterZone/rianbow_down.png";
        /// <summary>
        /// One brush instance shared by every ParseBrightness call, which clears and refills its
        /// stops instead of allocating a new brush.
        /// </summary>
        LinearGradientBrush LinearGradientBrush_Brush = new LinearGradientBrush();
        /// <summary>
        /// Six swatch shapes in the order stage 1 colour 1, stage 1 colour 2, stage 2 colour 1, and
        /// so on. Every swatch list below is filled in the same order, so one index reaches a
        /// swatch, its three text boxes and its three borders together. Each Path's Tag holds "R"
        /// for a rainbow fill or "S" for a solid one.
        /// </summary>
        List<Path> ListColorPath = new List<Path>();
        List<TextBox> ListColorPathR = new List<TextBox>();
        List<TextBox> ListColorPathG = new List<TextBox>();
        List<TextBox> ListColorPathB = new List<TextBox>();
        List<Border> ListColorBorderR = new List<Border>();
        List<Border> ListColorBorderG = new List<Border>();
        List<Border> ListColorBorderB = new List<Border>();
        /// <summary>
        /// Speed and brightness sliders of each stage at indexes 0 to 2, so CheckSupportSpeedBright
        /// reaches a stage's sliders through the stage number it receives.
        /// </summary>
        List<UC_Slider_Style> ListEffectSpeed = new List<UC_Slider_Style>();
        List<UC_Slider_Style> ListEffectBrightness = new List<UC_Slider_Style>();

        public List<string> lStyle;//儲存所有Style名稱以利多語系使用

        /// <summary>
        /// -1 means no swatch is selected. The palette, brightness and rainbow handlers act only on
        /// the swatch this index names, using the same 0 to 5 numbering as the swatch lists.
        /// </summary>
        int iCurrentSelectPath = -1;                // 當前使用者選取的效能色號

        /// <summary>
        /// Per-stage speed values that GetMixEffectData writes into the saved string. The starting
        /// value 3 matches the maximum and initial value the constructor gives the speed sliders.
        /// </summary>
        public int iEffect1Speed = 3;
        public int iEffect2Speed = 3;
        public int iEffect3Speed = 3;
        /// <summary>
        /// Per-stage brightness values, serialised the same way. They start at 5, the brightness
        /// sliders' maximum and initial value.
        /// </summary>
        public int iEffect1Brightness = 5;
        public int iEffect2Brightness = 5;
        public int iEffect3Brightness = 5;

        // Shift鍵是否被按下
        bool bShift = false;

        /// <summary>
        /// Becomes true only as the constructor's last step, so TextChanged and SelectionChanged
        /// events raised while the XAML controls are being set up return early.
        /// </summary>
        bool bInitial = false;

        public bool bResetUI = false; //是否開啟控制旗標，若為False表示是使用者操作，需下command指令，若是True表示是資料更新UI，須離開event不下command。

        /// <summary>
        /// Fills the parallel swatch lists and configures the six sliders before any handler is
        /// allowed to act. The order of the Add calls fixes the index scheme, stage times two plus
        /// colour, that every other method relies on.
        /// </summary>
        public UC_Panel_MixEffect()
        {
            this.InitializeComponent();

            // 色塊與RGB欄位清單
           
            ListColorPath.Add(this.patheffect1Color1);
            ListColorPath.Add(this.patheffect1Color2);
            ListColorPath.Add(this.patheffect2Color1);
            ListColorPath.Add(this.patheffect2Color2);
            ListColorPath.Add(this.patheffect3Color1);
            ListColorPath.Add(this.patheffect3Color2);

            // Text boxes follow the same order as the Paths, so ListColorPathR[3] is the red box
            // of stage 2, colour 2.
            ListColorPathR.Add(this.Text_effect1Color1R);
            ListColorPathR.Add(this.Text_effect1Color2R);
            ListColorPathR.Add(this.Text_effect2Color1R);
            ListColorPathR.Add(this.Text_effect2Color2R);
            ListColorPathR.Add(this.Text_effect3Color1R);
            ListColorPathR.Add(this.Text_effect3Color2R);

            ListColorPathG.Add(this.Text_effect1Color1G);
            ListColorPathG.Add(this.Text_effect1Color2G);
            ListColorPathG.Add(this.Text_effect2Color1G);
            ListColorPathG.Add(this.Text_effect2Color2G);
            ListColorPathG.Add(this.Text_effect3Color1G);
            ListColorPathG.Add(this.Text_effect3Color2G);

            ListColorPathB.Add(this.Text_effect1Color1B);
            ListColorPathB.Add(this.Text_effect1Color2B);
            ListColorPathB.Add(this.Text_effect2Color1B);
            ListColorPathB.Add(this.Text_effect2Color2B);
            ListColorPathB.Add(this.Text_effect3Color1B);
            ListColorPathB.Add(this.Text_effect3Color2B);

            // Border behind each colour box. Rainbow mode gives it the disabled brush, and solid
            // mode restores the palette border brush.
            ListColorBorderR.Add(this.Border_effect1Color1R);
            ListColorBorderR.Add(this.Border_effect1Color2R);
            ListColorBorderR.Add(this.Border_effect2Color1R);
            ListColorBorderR.Add(this.Border_effect2Color2R);
            ListColorBorderR.Add(this.Border_effect3Color1R);
            ListColorBorderR.Add(this.Border_effect3Color2R);

            ListColorBorderG.Add(this.Border_effect1Color1G);
            ListColorBorderG.Add(this.Border_effect1Color2G);
            ListColorBorderG.Add(this.Border_effect2Color1G);
            ListColorBorderG.Add(this.Border_effect2Color2G);
            ListColorBorderG.Add(this.Border_effect3Color1G);
            ListColorBorderG.Add(this.Border_effect3Color2G);

            ListColorBorderB.Add(this.Border_effect1Color1B);
            ListColorBorderB.Add(this.Border_effect1Color2B);
            ListColorBorderB.Add(this.Border_effect2Color1B);
            ListColorBorderB.Add(this.Border_effect2Color2B);
            ListColorBorderB.Add(this.Border_effect3Color1B);
            ListColorBorderB.Add(this.Border_effect3Color2B);

            //初始化亮度與速度滑桿，Effect1、2、3。
            Slider_Effect1Speed.Set_FeedBack_CurValue(5);
            // Speed sliders run from 1 to 3 and brightness sliders from 1 to 5, and each starts at
            // its maximum. Each slider also gets its own value from 5 to 10 through
            // Set_FeedBack_CurValue. LanguageRefresh looks up the same two label resources again.
            Slider_Effect1Speed.LabelTitle.Text = TryFindResource("StringLabelLIGHTSPEED") as string;
            Slider_Effect1Speed._slider.Minimum = 1;
            Slider_Effect1Speed._slider.Maximum = 3;
            Slider_Effect1Speed.SetFeedBackValue(3);
            Slider_Effect1Brightness.Set_FeedBack_CurValue(6);
            Slider_Effect1Brightness.LabelTitle.Text = TryFindResource("StringLabelBRIGHTNESS") as string;
            Slider_Effect1Brightness._slider.Minimum = 1;
            Slider_Effect1Brightness._slider.Maximum = 5;
            Slider_Effect1Brightness.SetFeedBackValue(5);

            Slider_Effect2Speed.Set_FeedBack_CurValue(7);
            Slider_Effect2Speed.LabelTitle.Text = TryFindResource("StringLabelLIGHTSPEED") as string;
            Slider_Effect2Speed._slider.Minimum = 1;
            Slider_Effect2Speed._slider.Maximum = 3;
            Slider_Effect2Speed.SetFeedBackValue(3);
            Slider_Effect2Brightness.Set_FeedBack_CurValue(8);
            Slider_Effect2Brightness.LabelTitle.Text = TryFindResource("StringLabelBRIGHTNESS") as string;
            Slider_Effect2Brightness._slider.Minimum = 1;
            Slider_Effect2Brightness._slider.Maximum = 5;
            Slider_Effect2Brightness.SetFeedBackValue(5);

            Slider_Effect3Speed.Set_FeedBack_CurValue(9);
            Slider_Effect3Speed.LabelTitle.Text = TryFindResource("StringLabelLIGHTSPEED") as string;
            Slider_Effect3Speed._slider.Minimum = 1;
            Slider_Effect3Speed._slider.Maximum = 3;
            Slider_Effect3Speed.SetFeedBackValue(3);
            Slider_Effect3Brightness.Set_FeedBack_CurValue(10);
            Slider_Effect3Brightness.LabelTitle.Text = TryFindResource("StringLabelBRIGHTNESS") as string;
            Slider_Effect3Brightness._slider.Minimum = 1;
            Slider_Effect3Brightness._slider.Maximum = 5;
            Slider_Effect3Brightness.SetFeedBackValue(5);

            // Adding Effect1, 2 and 3 in this order gives them list indexes 0, 1 and 2, the
            // EffectIndex values that the combo handlers pass on.
            ListEffectSpeed.Add(Slider_Effect1Speed);
            ListEffectSpeed.Add(Slider_Effect2Speed);
            ListEffectSpeed.Add(Slider_Effect3Speed);

            ListEffectBrightness.Add(Slider_Effect1Brightness);
            ListEffectBrightness.Add(Slider_Effect2Brightness);
            ListEffectBrightness.Add(Slider_Effect3Brightness);

            // Style名稱清單，供多語系使用
            lStyle = new List<string>
            {
                EnumStyle.Rainbow.ToString(),
                EnumStyle.Flame.ToString(),
                EnumStyle.Breathing.ToString(),
                EnumStyle.Flashing.ToString(),
                EnumStyle.NoAnimation.ToString(),
                EnumStyle.Lightning.ToString(),
                EnumStyle.ColorRing.ToString(),
                EnumStyle.Planetary.ToString(),
                EnumStyle.Energy.ToString(),
                EnumStyle.JCORSAIR_Clock.ToString(),
                EnumStyle.JCORSAIR_ColorPulse.ToString(),
                EnumStyle.JCORSAIR_ColorShift.ToString(),
                EnumStyle.JCORSAIR_ColorWave.ToString()
            };

            // Set last, so every control event raised during construction returns early. Setting
            // it earlier would let TextChanged run against lists that are only partly built.
            bInitial = true;
        }

        /*
         * 取得Style名稱
         * @param i - Style Index
         * @return string Style名稱
         * @exception  n/a
         */
        public string GetStyleNameByIndex(int i)
        {
            // Any index outside the list falls back to the first name. With thirteen names, both
            // -1 and 13 return "Rainbow".
            if ((i < 0) || (i >= lStyle.Count)) return lStyle[0];
            else return lStyle[i];
        }

        /*
         * 更新使用者語系
         * @param n/a
         * @return n/a
         * @exception  n/a
         */
        public void LanguageRefresh()
        {
            // Re-reads the localised label strings so the slider titles follow a resource change.
            // The style combo items are not touched here; they change only when Initial rebuilds
            // them.
            Slider_Effect1Speed.LabelTitle.Text = TryFindResource("StringLabelLIGHTSPEED") as string;
            Slider_Effect1Brightness.LabelTitle.Text = TryFindResource("StringLabelBRIGHTNESS") as string;

            Slider_Effect2Speed.LabelTitle.Text = TryFindResource("StringLabelLIGHTSPEED") as string;
            Slider_Effect2Brightness.LabelTitle.Text = TryFindResource("StringLabelBRIGHTNESS") as string;

            Slider_Effect3Speed.LabelTitle.Text = TryFindResource("StringLabelLIGHTSPEED") as string;
            Slider_Effect3Brightness.LabelTitle.Text = TryFindResource("StringLabelBRIGHTNESS") as string;
        }

        public void Initial()
        {
            // Nothing is loaded when there are no part items. Only a first item whose ItemType
            // contains "M01" fills the panel, and both early returns leave bResetUI unchanged.
            if (MainData.List_PartItem.Count.Equals(0))
                return;

            if (!MainData.List_PartItem[0].ItemType.Contains("M01"))
                return;

            // Held true through the rebuild, so the SelectionChanged events raised below do not
            // call PerKey_UI_Lock. It is cleared again near the end.
            bResetUI = true;

            // Clearing the items drops each SelectedIndex to -1. SelectionChanged skips that value
            // because it acts only on an index above -1.
            ComboBox_Style1.Items.Clear();
            ComboBox_Style2.Items.Clear();
            ComboBox_Style3.Items.Clear();
            {
                string str = "";
                {
                    string s = "";
                    // The combo items are built from the first part item's own style list, in its
                    // order. A saved combo index is therefore a position in that list, not an
                    // EnumStyle value. Off, and any style not named in the cases, adds no item.
                    for (int i = 0; i < MainData.List_PartItem[0].Style.Count; i++)
                    {
                        switch (MainData.List_PartItem[0].Style[i])
                        {
                            case EnumStyle.Off:
                                break;
                            case EnumStyle.NoAnimation:
                            case EnumStyle.Breathing:
                            case EnumStyle.Flashing:
                            case EnumStyle.Flame:
                            case EnumStyle.Rainbow:
                            case EnumStyle.Lightning:
                            case EnumStyle.ColorRing:
                            case EnumStyle.Planetary:
                            case EnumStyle.Energy:
                            case EnumStyle.JCORSAIR_Clock:
                            case EnumStyle.JCORSAIR_ColorPulse:
                            case EnumStyle.JCORSAIR_ColorShift:
                            case EnumStyle.JCORSAIR_ColorWave:
                                s = MainData.List_PartItem[0].Style[i].ToString();
                                // Each item text is the resource "StringStyle" plus the enum name,
                                // looked up through main_entry; for example, Breathing shows the
                                // text of StringStyleBreathing. The same string goes into all
                                // three combos, so their item lists stay identical.
                                str = (string)MainData.main_entry.TryFindResource("StringStyle" + s);
                                ComboBox_Style1.Items.Add(str);
                                ComboBox_Style2.Items.Add(str);
                                ComboBox_Style3.Items.Add(str);
                                break;
                            default:
                                break;
                        }
                    }
                    // Selecting index 0 raises SelectionChanged for each stage. That sets the
                    // stage's slider and swatch visibility for the first item and resets its
                    // colours to red before any saved data is applied.
                    ComboBox_Style1.SelectedIndex = 0;
                    ComboBox_Style2.SelectedIndex = 0;
                    ComboBox_Style3.SelectedIndex = 0;
                    //Group 1 , Group 2 , Group 3 = Style , LightSpeed , Brightness , Mode , R , G , B , R , G , B , RunTime(Cycle)
                    string data_setting = "";
                    // Expected layout is three groups split by ';', each with eleven
                    // comma-separated fields: style index, speed, brightness, colour mode, R, G, B
                    // of colour 1, R, G, B of colour 2, and run count. This matches what
                    // GetMixEffectData builds. An empty string keeps the defaults just set.
                    data_setting = MainData.GetRegKey("LED", "MB_MixEffect_Data");
                    try
                    {
                        if (data_setting != "")
                        {
                            // A missing group or field, or a number Convert cannot parse, throws
                            // here or further down and lands in the empty catch. Whatever was
                            // applied before the failing field stays, and the rest keeps its
                            // earlier state.
                            string[] Group = data_setting.Split(';');
                            string[] SubGroup1 = Group[0].Split(',');
                            string[] SubGroup2 = Group[1].Split(',');
                            string[] SubGroup3 = Group[2].Split(',');
                            // Style indexes are restored before the colours because each change
                            // raises SelectionChanged, which overwrites the stage's colour boxes
                            // with red. Restoring the colours first would lose them.
                            ComboBox_Style1.SelectedIndex = Convert.ToInt32(SubGroup1[0]);
                            ComboBox_Style2.SelectedIndex = Convert.ToInt32(SubGroup2[0]);
                            ComboBox_Style3.SelectedIndex = Convert.ToInt32(SubGroup3[0]);
                            // Fields 1 and 2 of each group go to the stage's speed and brightness
                            // sliders through SetFeedBackValue.
                            Slider_Effect1Speed.SetFeedBackValue(Convert.ToInt32(SubGroup1[1]));
                            Slider_Effect2Speed.SetFeedBackValue(Convert.ToInt32(SubGroup2[1]));
                            Slider_Effect3Speed.SetFeedBackValue(Convert.ToInt32(SubGroup3[1]));
                            Slider_Effect1Brightness.SetFeedBackValue(Convert.ToInt32(SubGroup1[2]));
                            Slider_Effect2Brightness.SetFeedBackValue(Convert.ToInt32(SubGroup2[2]));
                            Slider_Effect3Brightness.SetFeedBackValue(Convert.ToInt32(SubGroup3[2]));
                            // Setting each box raises TextChanged, which repaints the swatch from
                            // its three boxes as they currently stand. The mode branch below then
                            // decides the final fill.
                            ListColorPathR[0].Text = SubGroup1[4];
                            ListColorPathG[0].Text = SubGroup1[5];
                            ListColorPathB[0].Text = SubGroup1[6];
                            ListColorPathR[1].Text = SubGroup1[7];
                            ListColorPathG[1].Text = SubGroup1[8];
                            ListColorPathB[1].Text = SubGroup1[9];
                            // A mode field of "0" means rainbow, and it is applied only to colour
                            // 1 of the stage: that swatch gets the rainbow image, tag "R" and
                            // disabled boxes, and colour 2 is left as it was. Any other value
                            // makes both swatches solid from their restored RGB text.
                            if (SubGroup1[3] == "0")
                            {
                                ListColorPath[0].Fill = new ImageBrush
                                {
                                    ImageSource = new BitmapImage
                                    (new Uri(RainbowImage_Default))
                                };
                                ListColorPath[0].Tag = "R";
                                ListColorPathR[0].IsEnabled = false;
                                ListColorPathG[0].IsEnabled = false;
                                ListColorPathB[0].IsEnabled = false;
                                ListColorBorderR[0].Background = TryFindResource("Brush_PerKey_Cancel_disable") as SolidColorBrush;
                                ListColorBorderG[0].Background = TryFindResource("Brush_PerKey_Cancel_disable") as SolidColorBrush;
                                ListColorBorderB[0].Background = TryFindResource("Brush_PerKey_Cancel_disable") as SolidColorBrush;
                            }
                            else
                            {
                                // Convert.ToByte parses the restored text, so a value outside 0 to
                                // 255 throws and ends the restore in the catch.
                                ListColorPath[0].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(ListColorPathR[0].Text), Convert.ToByte(ListColorPathG[0].Text), Convert.ToByte(ListColorPathB[0].Text)));
                                ListColorPath[1].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(ListColorPathR[1].Text), Convert.ToByte(ListColorPathG[1].Text), Convert.ToByte(ListColorPathB[1].Text)));
                                ListColorPath[0].Tag = "S";
                                ListColorPath[1].Tag = "S";
                                ListColorPathR[0].IsEnabled = true;
                                ListColorPathG[0].IsEnabled = true;
                                ListColorPathB[0].IsEnabled = true;
                                ListColorPathR[1].IsEnabled = true;
                                ListColorPathG[1].IsEnabled = true;
                                ListColorPathB[1].IsEnabled = true;
                                ListColorBorderR[0].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
                                ListColorBorderG[0].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
                                ListColorBorderB[0].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
                                ListColorBorderR[1].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
                                ListColorBorderG[1].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
                                ListColorBorderB[1].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
                            }
                            // Stage 2 uses swatch indexes 2 and 3, with the same field positions
                            // and the same rule for the mode field.
                            ListColorPathR[2].Text = SubGroup2[4];
                            ListColorPathG[2].Text = SubGroup2[5];
                            ListColorPathB[2].Text = SubGroup2[6];
                            ListColorPathR[3].Text = SubGroup2[7];
                            ListColorPathG[3].Text = SubGroup2[8];
                            ListColorPathB[3].Text = SubGroup2[9];
                            if (SubGroup2[3] == "0")
                            {
                                ListColorPath[2].Fill = new ImageBrush
                                {
                                    ImageSource = new BitmapImage
                                    (new Uri(RainbowImage_Default))
                                };
                                ListColorPath[2].Tag = "R";
                                ListColorPathR[2].IsEnabled = false;
                                ListColorPathG[2].IsEnabled = false;
                                ListColorPathB[2].IsEnabled = false;
                                ListColorBorderR[2].Background = TryFindResource("Brush_PerKey_Cancel_disable") as SolidColorBrush;
                                ListColorBorderG[2].Background = TryFindResource("Brush_PerKey_Cancel_disable") as SolidColorBrush;
                                ListColorBorderB[2].Background = TryFindResource("Brush_PerKey_Cancel_disable") as SolidColorBrush;
                            }
                            else
                            {
                                ListColorPath[2].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(ListColorPathR[2].Text), Convert.ToByte(ListColorPathG[2].Text), Convert.ToByte(ListColorPathB[2].Text)));
                                ListColorPath[3].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(ListColorPathR[3].Text), Convert.ToByte(ListColorPathG[3].Text), Convert.ToByte(ListColorPathB[3].Text)));
                                ListColorPath[2].Tag = "S";
                                ListColorPath[3].Tag = "S";
                                ListColorPathR[2].IsEnabled = true;
                                ListColorPathG[2].IsEnabled = true;
                                ListColorPathB[2].IsEnabled = true;
                                ListColorPathR[3].IsEnabled = true;
                                ListColorPathG[3].IsEnabled = true;
                                ListColorPathB[3].IsEnabled = true;
                                ListColorBorderR[2].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
                                ListColorBorderG[2].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
                                ListColorBorderB[2].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
                                ListColorBorderR[3].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
                                ListColorBorderG[3].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
                                ListColorBorderB[3].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
                            }
                            // Stage 3 uses swatch indexes 4 and 5 in the same way.
                            ListColorPathR[4].Text = SubGroup3[4];
                            ListColorPathG[4].Text = SubGroup3[5];
                            ListColorPathB[4].Text = SubGroup3[6];
                            ListColorPathR[5].Text = SubGroup3[7];
                            ListColorPathG[5].Text = SubGroup3[8];
                            ListColorPathB[5].Text = SubGroup3[9];
                            if (SubGroup3[3] == "0")
                            {
                                ListColorPath[4].Fill = new ImageBrush
                                {
                                    ImageSource = new BitmapImage
                                    (new Uri(RainbowImage_Default))
                                };
                                ListColorPath[4].Tag = "R";
                                ListColorPathR[4].IsEnabled = false;
                                ListColorPathG[4].IsEnabled = false;
                                ListColorPathB[4].IsEnabled = false;
                                ListColorBorderR[4].Background = TryFindResource("Brush_PerKey_Cancel_disable") as SolidColorBrush;
                                ListColorBorderG[4].Background = TryFindResource("Brush_PerKey_Cancel_disable") as SolidColorBrush;
                                ListColorBorderB[4].Background = TryFindResource("Brush_PerKey_Cancel_disable") as SolidColorBrush;
                            }
                            else
                            {
                                ListColorPath[4].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(ListColorPathR[4].Text), Convert.ToByte(ListColorPathG[4].Text), Convert.ToByte(ListColorPathB[4].Text)));
                                ListColorPath[5].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(ListColorPathR[5].Text), Convert.ToByte(ListColorPathG[5].Text), Convert.ToByte(ListColorPathB[5].Text)));
                                ListColorPath[4].Tag = "S";
                                ListColorPath[5].Tag = "S";
                                ListColorPathR[4].IsEnabled = true;
                                ListColorPathG[4].IsEnabled = true;
                                ListColorPathB[4].IsEnabled = true;
                                ListColorPathR[5].IsEnabled = true;
                                ListColorPathG[5].IsEnabled = true;
                                ListColorPathB[5].IsEnabled = true;
                                ListColorBorderR[4].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
                                ListColorBorderG[4].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
                                ListColorBorderB[4].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
                                ListColorBorderR[5].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
                                ListColorBorderG[5].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
                                ListColorBorderB[5].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
                            }
                            // Field 10 is the run count. Setting the text runs
                            // tbxCycleNumber_TextChanged, which keeps it within 1 to 30.
                            tbxEffect1RunTimes.Text = SubGroup1[10];
                            tbxEffect2RunTimes.Text = SubGroup2[10];
                            tbxEffect3RunTimes.Text = SubGroup3[10];
                        }
                    }
                    catch 
                    { 

                    }
                    // Redraws the brightness bar from the current base colour, which this method
                    // does not change.
                    ParseBrightness();
                    // Reached even after a swallowed parse failure, because the catch lets
                    // execution continue to this line.
                    bResetUI = false;
                }
            }
        }

        //用途: 回傳MixEffectData給主程式知道
        //參數: 無
        //回傳: 無
        public string GetMixEffectData()
        {
            // 參數以字串方式輸出
            string MixEffectStr1 = "";
            string MixEffectStr2 = "";
            string MixEffectStr3 = "";
            // Each stage becomes eleven comma-joined fields in the order Initial reads them. The
            // mode is "0" when colour 1's swatch tag is "R" and "1" otherwise, and the colours are
            // the raw box text. Example: style 2, speed 3, brightness 5, solid red and blue, 10
            // runs gives "2,3,5,1,255,0,0,0,0,255,10".
            MixEffectStr1 = ComboBox_Style1.SelectedIndex.ToString() + "," +
                        iEffect1Speed.ToString() + "," +
                        iEffect1Brightness.ToString() + "," +
                        (patheffect1Color1.Tag.ToString() == "R" ? "0" : "1") + "," +
                        Text_effect1Color1R.Text + "," + Text_effect1Color1G.Text + "," + Text_effect1Color1B.Text + "," +
                        Text_effect1Color2R.Text + "," + Text_effect1Color2G.Text + "," + Text_effect1Color2B.Text + "," + tbxEffect1RunTimes.Text;
            // Stage 2 is built the same way from its own combo, fields and boxes.
            MixEffectStr2 = ComboBox_Style2.SelectedIndex.ToString() + "," +
                        iEffect2Speed.ToString() + "," +
                        iEffect2Brightness.ToString() + "," +
                        (patheffect2Color1.Tag.ToString() == "R" ? "0" : "1") + "," +
                        Text_effect2Color1R.Text + "," + Text_effect2Color1G.Text + "," + Text_effect2Color1B.Text + "," +
                        Text_effect2Color2R.Text + "," + Text_effect2Color2G.Text + "," + Text_effect2Color2B.Text + "," + tbxEffect2RunTimes.Text;
            MixEffectStr3 = ComboBox_Style3.SelectedIndex.ToString() + "," +
                        iEffect3Speed.ToString() + "," +
                        iEffect3Brightness.ToString() + "," +
                        (patheffect3Color1.Tag.ToString() == "R" ? "0" : "1") + "," +
                        Text_effect3Color1R.Text + "," + Text_effect3Color1G.Text + "," + Text_effect3Color1B.Text + "," +
                        Text_effect3Color2R.Text + "," + Text_effect3Color2G.Text + "," + Text_effect3Color2B.Text + "," + tbxEffect3RunTimes.Text;

            // Stages are joined with ';', so Split(';') in Initial yields Group[0] to Group[2] in
            // stage order.
            return MixEffectStr1 + ";" + MixEffectStr2 + ";" + MixEffectStr3;
        }

        private void CanvasMain_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the left button anywhere on the panel's canvas collapses the main window's
            // option grid.
            MainData.main_window.grid_option.Visibility = Visibility.Collapsed;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignored until construction has finished.
            if (bInitial == false)
                return;

            // Only user-made selections call PerKey_UI_Lock. Selections made by Initial while
            // bResetUI is true skip it.
            if (bResetUI.Equals(false))
            {
                MainData.main_window.PerKey_UI_Lock();//離開同步狀態
            }

            // An index of -1, as after the items are cleared, is skipped, so no swatch is reset
            // for an empty combo.
            if ((sender as ComboBox).SelectedIndex > -1)
            {
                // The sender's name picks the stage: Style1 handles swatches 0 and 1, Style2
                // handles 2 and 3, and Style3 handles 4 and 5.
                switch ((sender as ComboBox).Name)
                {
                    case "ComboBox_Style1":
                        // Slider and swatch visibility depend only on the combo index, not on the
                        // style text shown at that index.
                        CheckSupportSpeedBright(0, this.ComboBox_Style1.SelectedIndex);
                        CheckSupportMultiColors(0, this.ComboBox_Style1.SelectedIndex);
                        // A new style resets both colours of the stage to red. Tag "S" marks the
                        // swatches as solid again, and SetSlotSolidRed repaints them and enables
                        // their boxes, even where the text did not change.
                        ListColorPathR[0].Text = "255";
                        ListColorPathG[0].Text = "0";
                        ListColorPathB[0].Text = "0";
                        ListColorPathR[1].Text = "255";
                        ListColorPathG[1].Text = "0";
                        ListColorPathB[1].Text = "0";
                        // Removing the stroke clears any selection outline left on these swatches
                        // from an earlier click.
                        ListColorPath[0].Stroke = Brushes.Transparent;
                        ListColorPath[1].Stroke = Brushes.Transparent;
                        ListColorPath[0].Tag = "S";
                        ListColorPath[1].Tag = "S";
                        SetSlotSolidRed(0);
                        SetSlotSolidRed(1);
                        // If the selected swatch belongs to this stage, the selection is dropped.
                        // Later palette or brightness drags then cannot recolour the freshly reset
                        // swatch.
                        if (iCurrentSelectPath.Equals(0) || iCurrentSelectPath.Equals(1))
                        {
                            iCurrentSelectPath = -1;
                        }
                        break;
                    case "ComboBox_Style2":
                        // Same reset for stage 2.
                        CheckSupportSpeedBright(1, this.ComboBox_Style2.SelectedIndex);
                        CheckSupportMultiColors(1, this.ComboBox_Style2.SelectedIndex);
                        ListColorPathR[2].Text = "255";
                        ListColorPathG[2].Text = "0";
                        ListColorPathB[2].Text = "0";
                        ListColorPathR[3].Text = "255";
                        ListColorPathG[3].Text = "0";
                        ListColorPathB[3].Text = "0";
                        ListColorPath[2].Stroke = Brushes.Transparent;
                        ListColorPath[3].Stroke = Brushes.Transparent;
                        ListColorPath[2].Tag = "S";
                        ListColorPath[3].Tag = "S";
                        SetSlotSolidRed(2);
                        SetSlotSolidRed(3);
                        if (iCurrentSelectPath.Equals(2) || iCurrentSelectPath.Equals(3))
                        {
                            iCurrentSelectPath = -1;
                        }
                        break;
                    case "ComboBox_Style3":
                        // Same reset for stage 3.
                        CheckSupportSpeedBright(2, this.ComboBox_Style3.SelectedIndex);
                        CheckSupportMultiColors(2, this.ComboBox_Style3.SelectedIndex);
                        ListColorPathR[4].Text = "255";
                        ListColorPathG[4].Text = "0";
                        ListColorPathB[4].Text = "0";
                        ListColorPathR[5].Text = "255";
                        ListColorPathG[5].Text = "0";
                        ListColorPathB[5].Text = "0";
                        ListColorPath[4].Stroke = Brushes.Transparent;
                        ListColorPath[5].Stroke = Brushes.Transparent;
                        ListColorPath[4].Tag = "S";
                        ListColorPath[5].Tag = "S";
                        SetSlotSolidRed(4);
                        SetSlotSolidRed(5);
                        if (iCurrentSelectPath.Equals(4) || iCurrentSelectPath.Equals(5))
                        {
                            iCurrentSelectPath = -1;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Paints one swatch solid red and re-enables its three boxes with the normal border brush.
        /// It changes neither the Tag nor the text, which the caller sets itself.
        /// </summary>
        private void SetSlotSolidRed(int i)
        {
            ListColorPath[i].Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            ListColorPathR[i].IsEnabled = true;
            ListColorPathG[i].IsEnabled = true;
            ListColorPathB[i].IsEnabled = true;
            ListColorBorderR[i].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
            ListColorBorderG[i].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
            ListColorBorderB[i].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
        }
        
        //左鍵點擊色盤
        private void Image_ColorPalette_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The focus flag starts a drag; while it is set, mouse moves keep sampling the
            // palette.
            ColorPalette_Focus = true;
            ParseCirclePoint(e.GetPosition(Image_ColorPalette).X, e.GetPosition(Image_ColorPalette).Y);
        }

        private void Image_ColorPalette_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Moves without an earlier press on the palette do nothing.
            if (ColorPalette_Focus)
                ParseCirclePoint(e.GetPosition(Image_ColorPalette).X, e.GetPosition(Image_ColorPalette).Y);
        }
        private void Image_ColorPalette_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            ColorPalette_Focus = false;

            // PerKey_UI_Lock runs once when the drag ends, not on every sampled point.
            if (bResetUI.Equals(false))
            {
                MainData.main_window.PerKey_UI_Lock();
            }
        }

        private void Image_ColorPalette_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the palette ends the drag. Re-entering with the button still held does not
            // sample again until a new press.
            ColorPalette_Focus = false;
        }

        private void Rectangle_Brightness_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same drag pattern as the palette: a press starts sampling the bar and sets the focus
            // flag.
            BrightnessBar_Focus = true;
            ParseRectanglePoint(e.GetPosition(Rectangle_Brightness).X);
        }

        private void Rectangle_Brightness_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (BrightnessBar_Focus)
                ParseRectanglePoint(e.GetPosition(Rectangle_Brightness).X);
        }

        // 滑鼠鬆開時觸發
        private void Rectangle_Brightness_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Ends the bar drag and, for user actions, locks once.
            BrightnessBar_Focus = false;

            if (bResetUI.Equals(false))
            {
                MainData.main_window.PerKey_UI_Lock();
            }
        }

        private void Rectangle_Brightness_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the bar ends the drag in the same way as leaving the palette.
            BrightnessBar_Focus = false;
        }

        // 將磨砂圖填入當前選取色塊
        private void RainbowColor_Checked(object sender, RoutedEventArgs e)
        {
            // Runs whenever the rainbow box becomes checked, including the forced toggle in
            // PatheffectColor_MouseLeftButtonUp. With no swatch selected, nothing changes.
            if (iCurrentSelectPath > -1 && iCurrentSelectPath < ListColorPath.Count)
            {
                ListColorPath[iCurrentSelectPath].Fill = new ImageBrush
                {
                    ImageSource = new BitmapImage
                    (new Uri(RainbowImage_Default))
                };
                // GetMixEffectData saves this "R" tag as mode "0", and a later click on the swatch
                // reads it back to set the checkbox.
                ListColorPath[iCurrentSelectPath].Tag = "R";
                ListColorPathR[iCurrentSelectPath].IsEnabled = false;
                ListColorPathG[iCurrentSelectPath].IsEnabled = false;
                ListColorPathB[iCurrentSelectPath].IsEnabled = false;
                ListColorBorderR[iCurrentSelectPath].Background = TryFindResource("Brush_PerKey_Cancel_disable") as SolidColorBrush;
                ListColorBorderG[iCurrentSelectPath].Background = TryFindResource("Brush_PerKey_Cancel_disable") as SolidColorBrush;
                ListColorBorderB[iCurrentSelectPath].Background = TryFindResource("Brush_PerKey_Cancel_disable") as SolidColorBrush;

                // The forced toggle in the swatch click runs with bResetUI true, so only a direct
                // click on the rainbow box locks.
                if (bResetUI.Equals(false))
                {
                    MainData.main_window.PerKey_UI_Lock();
                }
            }
        }

        // 將純色填入當前選取色塊
        private void RainbowColor_Unchecked(object sender, RoutedEventArgs e)
        {
            // Also runs when ParseCirclePoint unchecks the box; the fill set here is then
            // overwritten by SyncSelectedEllipseColor.
            if (iCurrentSelectPath > -1 && iCurrentSelectPath < ListColorPath.Count)
            {
                // Rebuilds the solid colour from the swatch's own boxes, so the values present
                // before rainbow mode come back.
                ListColorPath[iCurrentSelectPath].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(ListColorPathR[iCurrentSelectPath].Text),
                    Convert.ToByte(ListColorPathG[iCurrentSelectPath].Text),
                    Convert.ToByte(ListColorPathB[iCurrentSelectPath].Text)));
                ListColorPath[iCurrentSelectPath].Tag = "S";
                ListColorPathR[iCurrentSelectPath].IsEnabled = true;
                ListColorPathG[iCurrentSelectPath].IsEnabled = true;
                ListColorPathB[iCurrentSelectPath].IsEnabled = true;
                ListColorBorderR[iCurrentSelectPath].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
                ListColorBorderG[iCurrentSelectPath].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
                ListColorBorderB[iCurrentSelectPath].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;

                if (bResetUI.Equals(false))
                {
                    MainData.main_window.PerKey_UI_Lock();
                }
            }
        }

        /// <summary>
        /// 使用者點擊色盤時選取色碼
        /// </summary>
        /// <param name="X">X = width</param>
        /// <param name="Y">Y = height</param>
        private void ParseCirclePoint(double X, double Y)
        {
            // The palette image is loaded and converted on every call, including each mouse move
            // during a drag, and the bitmap is disposed at the end.
            System.Drawing.Bitmap bitmap = null;
            bitmap = ImageSourceToBitmap(new BitmapImage(new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/ParameterZone/NewPalette_Default.png", UriKind.Absolute)));
            // Coordinates relative to the Ellipse are used directly as pixel coordinates of the
            // palette image. A point on or past its right or bottom edge yields white.
            if (X < bitmap.Size.Width && Y < bitmap.Size.Height)
            {
                // The sampled pixel becomes both base and current colour. A new pick therefore
                // always starts at full brightness, and the bar scales from this base.
                System.Drawing.Color pixel = bitmap.GetPixel((int)X, (int)Y);
                Array_CurrentColorValue = new byte[] { pixel.R, pixel.G, pixel.B };
                Array_BaseColorValue = new byte[] { pixel.R, pixel.G, pixel.B };
            }
            else
            {
                Array_CurrentColorValue = new byte[] { 255, 255, 255 };
                Array_BaseColorValue = new byte[] { 255, 255, 255 };
            }
            bitmap.Dispose();

            // Picking a colour leaves rainbow mode. Unchecking raises RainbowColor_Unchecked,
            // which makes the selected swatch solid before its colour is synced.
            if (RainbowColor.IsChecked == true)
            {
                RainbowColor.IsChecked = false;
            }

            // Redraws the bar from black to the new base so it shows the range it can produce.
            ParseBrightness();
            SyncSelectedEllipseColor();
        }

        /// <summary>
        /// ImageSource 轉換 System.Drawing.Bitmap
        /// </summary>
        /// <param name="imageSource">圖片來源</param>
        public static System.Drawing.Bitmap ImageSourceToBitmap(System.Windows.Media.ImageSource imageSource)
        {
            // The cast requires a BitmapSource, which the BitmapImage passed by ParseCirclePoint
            // is. The caller owns the returned bitmap and must dispose it.
            var source = (System.Windows.Media.Imaging.BitmapSource)imageSource;
            var bitmap = new System.Drawing.Bitmap(source.PixelWidth, source.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            var data = bitmap.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap.Size), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            // Int32Rect.Empty selects the whole source. The locked buffer holds height times
            // stride bytes, and CopyPixels fills it row by row with that stride.
            source.CopyPixels(System.Windows.Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
            bitmap.UnlockBits(data);
            return bitmap;
        }

        /// <summary>
        /// 使用者點亮度滑桿時依位置調整色碼亮度
        /// </summary>
        private void ParseRectanglePoint(double X)
        {
            // Example on a bar 400 wide: X = 100 gives 0.25, so base (200, 100, 40) becomes (50,
            // 25, 10). The byte casts truncate, so 255 × 0.3 = 76.5 becomes 76.
            BrightnessOffest = X / Rectangle_Brightness.Width;
            byte[] Array_TempColorValue = new byte[3];
            Array_TempColorValue = Array_BaseColorValue;
            Array_CurrentColorValue = new byte[] { (byte)(Array_TempColorValue[0] * BrightnessOffest), (byte)(Array_TempColorValue[1] * BrightnessOffest), (byte)(Array_TempColorValue[2] * BrightnessOffest) };
            // Below X = 2 the colour is forced to black, and past X = 430 it is set to the base
            // itself, overriding the scaled value in both cases.
            if (X < 2)
            {
                Array_CurrentColorValue[0] = 0;
                Array_CurrentColorValue[1] = 0;
                Array_CurrentColorValue[2] = 0;
            }
            if (X > 430)
            {
                Array_CurrentColorValue[0] = Array_BaseColorValue[0];
                Array_CurrentColorValue[1] = Array_BaseColorValue[1];
                Array_CurrentColorValue[2] = Array_BaseColorValue[2];
            }

            // Only the current colour changes and the base stays, so dragging back to the right
            // restores the picked colour.
            SyncSelectedEllipseColor();
        }

        /// <summary>
        /// 亮度條顏色漸層切換色碼
        /// </summary>
        /// <param name="In_IsEnable">啟用亮度條漸層色碼: true = 啟用, false = 淡化</param>
        private void ParseBrightness(bool In_IsEnable = true)
        {
            // Clearing first keeps the gradient at exactly two stops however often this runs.
            LinearGradientBrush_Brush.GradientStops.Clear();
            if (In_IsEnable)
            {
                LinearGradientBrush_Brush.GradientStops.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), 0));
                LinearGradientBrush_Brush.GradientStops.Add(new GradientStop(Color.FromArgb(255, Array_BaseColorValue[0], Array_BaseColorValue[1], Array_BaseColorValue[2]), 1));
            }
            else
            {
                // The false case draws the same black-to-base gradient at alpha 60 of 255, giving
                // a faded look.
                LinearGradientBrush_Brush.GradientStops.Add(new GradientStop(Color.FromArgb(60, 0, 0, 0), 0));
                LinearGradientBrush_Brush.GradientStops.Add(new GradientStop(Color.FromArgb(60, Array_BaseColorValue[0], Array_BaseColorValue[1], Array_BaseColorValue[2]), 1));
            }
            Rectangle_Brightness.Fill = LinearGradientBrush_Brush;
        }

        /// <summary>
        /// 使用者點擊或拖移時，同步色塊顏色
        /// </summary>
        private void SyncSelectedEllipseColor()
        {
            // With nothing selected (-1), palette and bar moves update only the arrays and the
            // bar.
            if (iCurrentSelectPath < 0 || iCurrentSelectPath > 5)
                return;

            ListColorPath[iCurrentSelectPath].Fill = new SolidColorBrush(Color.FromRgb(Array_CurrentColorValue[0], Array_CurrentColorValue[1], Array_CurrentColorValue[2]));
            // Writing the boxes raises TextChanged, which repaints the same fill from the boxes,
            // so fill and text stay in step.
            ListColorPathR[iCurrentSelectPath].Text = Array_CurrentColorValue[0].ToString();
            ListColorPathG[iCurrentSelectPath].Text = Array_CurrentColorValue[1].ToString();
            ListColorPathB[iCurrentSelectPath].Text = Array_CurrentColorValue[2].ToString();
            // Re-enabled because the swatch may have been in rainbow mode with its boxes disabled.
            ListColorPathR[iCurrentSelectPath].IsEnabled = true;
            ListColorPathG[iCurrentSelectPath].IsEnabled = true;
            ListColorPathB[iCurrentSelectPath].IsEnabled = true;
            ListColorBorderR[iCurrentSelectPath].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
            ListColorBorderG[iCurrentSelectPath].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
            ListColorBorderB[iCurrentSelectPath].Background = TryFindResource("ML_Style_Color_Palette3_Border") as SolidColorBrush;
        }

        //用途: 選取當前路徑，拿來上色或是檢查該顏色是否為磨砂圖
        //參數: sender - 路徑物件
        //參數: e - 路徑點擊事件
        //回傳: 無
        private void PatheffectColor_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Held true for the whole click, so the forced RainbowColor toggles below do not call
            // PerKey_UI_Lock.
            bResetUI = true;
            // The index comes from the Path name. In "patheffect2Color1", character 10 is the
            // stage digit and the text from position 16 on is the colour digit, giving (2-1)*2 +
            // (1-1) = 2. Renaming a swatch breaks this parse.
            int EffectNum = Convert.ToInt32((sender as Path).Name.Substring(10, 1)) - 1;//Effect組別
            int ColorNum = Convert.ToInt32((sender as Path).Name.Substring(16)) - 1;//Color Index
            iCurrentSelectPath = EffectNum * 2 + ColorNum;
            // All strokes are cleared and then the chosen swatch is outlined, so at most one
            // swatch shows as selected.
            for (int i = 0; i < ListColorPath.Count; i++)
            {
                ListColorPath[i].Stroke = Brushes.Transparent;
                ListColorPath[i].StrokeThickness = 2;
            }
            ListColorPath[iCurrentSelectPath].Stroke = new SolidColorBrush(Color.FromRgb(84, 94, 106));
            ListColorPath[iCurrentSelectPath].StrokeThickness = 2;

            switch (iCurrentSelectPath)
            {
                case int n when (n == 0 || n == 1):
                    // The rainbow checkbox is enabled only when the stage's combo is at index 3.
                    // At any other index it is disabled, but its checked state is still set below.
                    if (ComboBox_Style1.SelectedIndex == 3)
                        RainbowColor.IsEnabled = true;
                    else
                        RainbowColor.IsEnabled = false;
                    break;
                case int n when (n == 2 || n == 3):
                    if (ComboBox_Style2.SelectedIndex == 3)
                        RainbowColor.IsEnabled = true;
                    else
                        RainbowColor.IsEnabled = false;
                    break;
                case int n when (n == 4 || n == 5):
                    if (ComboBox_Style3.SelectedIndex == 3)
                        RainbowColor.IsEnabled = true;
                    else
                        RainbowColor.IsEnabled = false;
                    break;
                default: 
                    break;
            }

            //檢查上色區塊是否為磨砂圖，並在Rainbowcolor上反應，RainbowColor的Check和Uncheck會真正影響色塊
            if (ListColorPath[iCurrentSelectPath].Tag.ToString() == "R")
            {
                // Setting false and then true guarantees a Checked event even if the box was
                // already checked, so the swatch is re-applied from its tag. The else branch does
                // the reverse to force an Unchecked event.
                RainbowColor.IsChecked = false;
                RainbowColor.IsChecked = true;
            }
            else
            {
                RainbowColor.IsChecked = true;
                RainbowColor.IsChecked = false;
            }
            // Cleared so later user actions lock again.
            bResetUI = false;
        }

        private void TextBox_Color_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Left Shift、Right Shift
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                // The flag stays set until a Shift key-up reaches TextBox_Color_PreviewKeyUp.
                // While it is set, every key in the colour and run-count boxes is swallowed.
                bShift = true;
            }

            // 限制輸入數字鍵Only與backspace,del,left,right,Enter，按住Shift時不接受輸入
            if (!bShift && ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) ||
                        (e.Key == Key.ImeProcessed && (int)e.ImeProcessedKey >= (int)Key.D0 && (int)e.ImeProcessedKey <= (int)Key.D9) ||
                        (e.Key == Key.ImeProcessed && (int)e.ImeProcessedKey >= (int)Key.NumPad0 && (int)e.ImeProcessedKey <= (int)Key.NumPad9) ||
                (e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Return)))
            {
            }
            else
            {
                // Any key not listed, such as a letter or the minus sign, is marked handled, so
                // the box never receives it.
                e.Handled = true;
                return;
            }

            // Enter commits the box: blank text becomes "0", and otherwise the swatch is repainted
            // from its three boxes.
            if (e.Key == Key.Return)
            {
                if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                {
                    (sender as TextBox).Text = "0";
                    e.Handled = true;
                    return;
                }
                // In "Text_effect3Color2G", character 11 is the stage digit and character 17 is
                // the colour digit, giving (3-1)*2 + (2-1) = 5.
                int EffectNum = Convert.ToInt32((sender as TextBox).Name.Substring(11, 1)) - 1;//Effect組別
                int ColorNum = Convert.ToInt32((sender as TextBox).Name.Substring(17, 1)) - 1;//Color Index
                int path = EffectNum * 2 + ColorNum;
                ListColorPath[path].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(ListColorPathR[path].Text), Convert.ToByte(ListColorPathG[path].Text), Convert.ToByte(ListColorPathB[path].Text)));
            }
        }

        private void TextBox_Color_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Releasing either Shift key allows input again.
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bShift = false;
            }
        }

        //用途: 限制數值範圍並同步色塊顏色
        //參數: sender - 物件
        //參數: e - 事件
        //回傳: 無
        private void TextBox_Color_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Ignored during construction.
            if (bInitial == false)
                return;

            // Only text that parses as an int has an effect. Blank text leaves the swatch
            // unchanged until Enter or losing focus turns it into "0".
            if (int.TryParse((sender as TextBox).Text, out int num))
            {
                // A value over 255 is replaced with "255", which raises TextChanged again and
                // repaints with 255. Typing "300" therefore ends as "255".
                if (num > 255 || num < 0)
                {
                    num = 255;
                    (sender as TextBox).Text = (sender as TextBox).Text = "255";
                }
                if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                {
                    (sender as TextBox).Text = "0";
                }
                // Same name-based index parse as in TextBox_Color_PreviewKeyDown.
                int EffectNum = Convert.ToInt32((sender as TextBox).Name.Substring(11, 1)) - 1;//Effect組別
                int ColorNum = Convert.ToInt32((sender as TextBox).Name.Substring(17, 1)) - 1;//Color Index
                int path = EffectNum * 2 + ColorNum;
                // The fill uses all three boxes of the swatch, so a change to one box repaints it
                // with the other two unchanged.
                ListColorPath[path].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(ListColorPathR[path].Text), Convert.ToByte(ListColorPathG[path].Text), Convert.ToByte(ListColorPathB[path].Text)));
            }
        }

        //用途: 強迫數值在範圍內
        //參數: sender - 物件
        //參數: e - 焦點事件
        //回傳: 無
        private void TextBox_Color_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // A box left blank on losing focus becomes "0".
            if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
            {
                (sender as TextBox).Text = "0";
                return;
            }
            // Non-numeric text, such as pasted letters, becomes "255", as does a number above 255.
            if (int.TryParse((sender as TextBox).Text, out int num))
            {
                if (num > 255 || num < 0)
                {
                    num = 255;
                    (sender as TextBox).Text = "255";
                }
            }
            else
            {
                (sender as TextBox).Text = "255";
            }

        }

        //用途: 過濾鍵盤
        //參數: sender - 物件
        //參數: e - 按鍵事件
        //回傳: 無
        private void tbxCycleNumber_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //過濾文字盤只留下數字與方向鍵與backspace與delete，按住Shift時不接受輸入
            if (!bShift && ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) ||
                (e.Key == Key.ImeProcessed && (int)e.ImeProcessedKey >= (int)Key.D0 && (int)e.ImeProcessedKey <= (int)Key.D9) ||
                (e.Key == Key.ImeProcessed && (int)e.ImeProcessedKey >= (int)Key.NumPad0 && (int)e.ImeProcessedKey <= (int)Key.NumPad9) ||
                (e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Return)))
            {
            }
            else
            {
                // Same key filter as the colour boxes, and it also refuses input while bShift is
                // set.
                e.Handled = true;
            }
        }

        //用途: 過濾值
        //參數: sender - 物件
        //參數: e - 事件
        //回傳: 無
        private void tbxCycleNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Keeps the run count within 1 to 30: "45" becomes "30" and "0" becomes "1". The last
            // branch rewrites the parsed number, so "007" becomes "7".
            if (int.TryParse((sender as TextBox).Text, out int num))
            {
                if (num > 30)
                {
                    num = 30;
                    (sender as TextBox).Text = "30";
                }
                else if (num < 1)
                {
                    num = 1;
                    (sender as TextBox).Text = "1";
                }
                else
                {
                    (sender as TextBox).Text = num.ToString();
                }
            }
            else
            {
                // Non-empty text that is not a number becomes "10". Empty text is left alone so
                // the box can be cleared while typing, and losing focus fills it.
                if ((sender as TextBox).Text != string.Empty)
                {
                    (sender as TextBox).Text = "10";
                }
            }
        }

        //用途: 空白時強迫Cycle為1
        //參數: sender - 物件
        //參數: e - 事件
        //回傳: 無
        private void tbxCycleNumber_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // A box left blank on losing focus becomes "1", the lowest count that TextChanged
            // allows.
            if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
            {
                (sender as TextBox).Text = "1";
            }
            // A run-count edit counts as a user change only when the box loses focus.
            if (bResetUI.Equals(false))
            {
                MainData.main_window.PerKey_UI_Lock();
            }
        }


        //用途: 檢查是否要隱藏LightSpeed與Brightness的slider
        //參數: EffectIndex: 代表是第幾組ComboBox陣列(0~2)
        //參數: styleIndex: 代表是選到哪個style
        //回傳: 無
        public void CheckSupportSpeedBright(int EffectIndex, int styleIndex)
        {
            // Only combo index 4 hides the stage's speed slider. The brightness slider stays
            // visible for every index.
            if (styleIndex == 4)
            {
                ListEffectSpeed[EffectIndex].Visibility = Visibility.Collapsed;
                ListEffectBrightness[EffectIndex].Visibility = Visibility.Visible;
            }
            else
            {
                ListEffectSpeed[EffectIndex].Visibility = Visibility.Visible;
                ListEffectBrightness[EffectIndex].Visibility = Visibility.Visible;
            }
        }

        //用途: 檢查是否要隱藏Color List陣列中那一個色塊。
        //參數: EffectIndex: 代表是第幾組ComboBox陣列(0~2)
        //參數: styleIndex: 代表是選到哪個style
        //回傳: 無
        public void CheckSupportMultiColors(int EffectIndex, int styleIndex)
        {
            // Swatch visibility follows the combo index. Index 1 shows both colours; indexes 0, 6,
            // 7, 9, 10, 11 and 12 hide both; any other index, such as 3 or 8, shows colour 1 only.
            switch (styleIndex)
            {
                case 1:
                    switch (EffectIndex)
                    {
                        case 0:
                            canEffect1Color1.Visibility = Visibility.Visible;
                            canEffect1Color2.Visibility = Visibility.Visible;
                            break;
                        case 1:
                            canEffect2Color1.Visibility = Visibility.Visible;
                            canEffect2Color2.Visibility = Visibility.Visible;
                            break;
                        case 2:
                            canEffect3Color1.Visibility = Visibility.Visible;
                            canEffect3Color2.Visibility = Visibility.Visible;
                            break;
                        default:
                            break;
                    }
                    break;
                // These indexes collapse both colour swatches of the stage.
                case 0:
                case 6:
                case 7:
                case 9:
                case 10:
                case 11:
                case 12:
                    switch (EffectIndex)
                    {
                        case 0:
                            canEffect1Color1.Visibility = Visibility.Collapsed;
                            canEffect1Color2.Visibility = Visibility.Collapsed;
                            break;
                        case 1:
                            canEffect2Color1.Visibility = Visibility.Collapsed;
                            canEffect2Color2.Visibility = Visibility.Collapsed;
                            break;
                        case 2:
                            canEffect3Color1.Visibility = Visibility.Collapsed;
                            canEffect3Color2.Visibility = Visibility.Collapsed;
                            break;
                        default:
                            break;
                    }
                    break;
                // Every index not listed above keeps colour 1 and collapses colour 2.
                default:
                    switch (EffectIndex)
                    {
                        case 0:
                            canEffect1Color1.Visibility = Visibility.Visible;
                            canEffect1Color2.Visibility = Visibility.Collapsed;
                            break;
                        case 1:
                            canEffect2Color1.Visibility = Visibility.Visible;
                            canEffect2Color2.Visibility = Visibility.Collapsed;
                            break;
                        case 2:
                            canEffect3Color1.Visibility = Visibility.Visible;
                            canEffect3Color2.Visibility = Visibility.Collapsed;
                            break;
                        default:
                            break;
                    }
                    break;
            }
        }
    }
}
