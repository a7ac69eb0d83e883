/*
 * Code-behind for a WPF panel that sets up three mixed lighting effects. Each effect has a style
 * combobox, speed and brightness sliders, up to two colour slots and a run-count box. The six
 * colour slots live in parallel lists (shape, R/G/B text boxes and their borders) indexed as
 * effect × 2 + colour. iCurrentSelectPath names the slot that the palette, the brightness bar and
 * the rainbow checkbox act on. A palette pick sets a base colour, the brightness bar scales it
 * into the current colour, and that colour is pushed into the selected slot. Initial and
 * ReInitialComboboxLang parse a ';'/','-separated settings string from MainData.GetRegKey, and
 * GetMixEffectData builds one in the same field order.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Runtime.InteropServices.ComTypes;
using System.Drawing.Imaging;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Panel_MixEffect.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_MixEffect : UserControl
    {
        // 基礎顏色
        private byte[] Array_BaseColorValue = new byte[] { 255, 0, 0 }; //設定預設RGB初始值為純紅

        // 選取顏色
        private byte[] Array_CurrentColorValue = new byte[3];

        /// <summary>
        /// Fraction of the bar width at the last brightness click, set by ParseRectanglePoint; the
        /// current colour is the base colour scaled by it. A palette pick sets both colour arrays
        /// to the same pixel without using this value, so a new pick starts at full brightness
        /// until the bar is touched again.
        /// </summary>
        double BrightnessOffest = 0.5; //預設亮度設定為一半

        /// <summary>
        /// True between a left press on the palette image and the next button release or mouse
        /// leave; mouse moves sample colours only while it is set.
        /// </summary>
        bool ColorPalette_Focus;

        /// <summary>
        /// Same drag flag for the brightness bar: set on press, cleared on release or leave.
        /// </summary>
        bool BrightnessBar_Focus;

        /// <summary>
        /// Set as the constructor's last step. ComboBox_SelectionChanged and
        /// TextBox_Color_TextChanged return at once while it is false, so events raised during
        /// InitializeComponent do nothing, before the slot lists they index are filled.
        /// </summary>
        bool bInitial;

        /// <summary>
        /// True while either Shift key is down: set in TextBox_Color_PreviewKeyDown and cleared in
        /// TextBox_Color_PreviewKeyUp. While it is set, every key in the colour boxes is swallowed,
        /// so shifted digit keys cannot insert symbols.
        /// </summary>
        bool bShift;

        /// <summary>
        /// Fill image for a slot in rainbow mode. Every place that applies it also sets that slot's
        /// Tag to "R", the marker that GetMixEffectData and PatheffectColor_MouseLeftButtonUp read.
        /// </summary>
        private string RainbowImage_Default = "pack://application:,,,/UC_Mystic Light;Component/Images/ParameterZone/rianbow_default.png";

        private string RainbowImage_Over = "pack://application:,,,/UC_Mystic Light;Component/Images/ParameterZone/rianbow_over.png";

        private string RainbowImage_Down = "pack://application:,,,/UC_Mystic Light;Component/Images/ParameterZone/rianbow_down.png";

        /// <summary>
        /// One brush reused for the brightness bar; ParseBrightness clears and refills its two
        /// stops instead of creating a new brush.
        /// </summary>
        LinearGradientBrush LinearGradientBrush_Brush = new LinearGradientBrush();

        /// <summary>
        /// The six colour-slot shapes, indexed effect × 2 + colour (0–1 effect 1, 2–3 effect 2, 4–5
        /// effect 3). The Add order in the constructor fixes this mapping, and every parallel list
        /// below must follow it.
        /// </summary>
        List<Path> ListColorPath = new List<Path>();

        /// <summary>
        /// Red, green and blue entry boxes per slot, with the same index as ListColorPath; their
        /// Text holds the colour of a solid slot and is what gets saved.
        /// </summary>
        List<TextBox> ListColorPathR = new List<TextBox>();
        List<TextBox> ListColorPathG = new List<TextBox>();
        List<TextBox> ListColorPathB = new List<TextBox>();

        /// <summary>
        /// Backgrounds behind each slot's entry boxes, with the same indexing. They get
        /// (218,219,221) when the slot turns rainbow and (207,209,213) when it is solid.
        /// </summary>
        List<Border> ListColorBorderR = new List<Border>();
        List<Border> ListColorBorderG = new List<Border>();
        List<Border> ListColorBorderB = new List<Border>();

        /// <summary>
        /// One speed and one brightness slider per effect, index 0–2, shown or hidden by
        /// CheckSupportSpeedBright.
        /// </summary>
        List<UC_Slider_Style> ListEffectSpeed = new List<UC_Slider_Style>();
        List<UC_Slider_Style> ListEffectBrightness = new List<UC_Slider_Style>();

        /// <summary>
        /// Index into ListColorPath of the slot being edited, or -1 for none. With -1, palette, bar
        /// and rainbow edits fall through the bounds checks in SyncSelectedEllipseColor and the
        /// rainbow handlers.
        /// </summary>
        int iCurrentSelectPath = -1;

        /// <summary>
        /// Speed values written by GetMixEffectData, which reads these fields rather than the
        /// slider controls; the default 3 equals the speed sliders' maximum set in the constructor.
        /// </summary>
        public int iEffect1Speed = 3;
        public int iEffect2Speed = 3;
        public int iEffect3Speed = 3;

        /// <summary>
        /// Brightness values written by GetMixEffectData, defaulting to 5, the brightness sliders'
        /// maximum.
        /// </summary>
        public int iEffect1Brightness = 5;
        public int iEffect2Brightness = 5;
        public int iEffect3Brightness = 5;

        /// <summary>
        /// Builds the parallel slot lists, configures the six sliders, and only then sets bInitial
        /// so the change handlers start reacting.
        /// </summary>
        public UC_Panel_MixEffect()
        {
            InitializeComponent();

            // Each line is one effect's first and second colour slot, which gives the effect × 2 +
            // colour layout that the index arithmetic in the handlers relies on.
            ListColorPath.Add(patheffect1Color1); ListColorPath.Add(patheffect1Color2);
            ListColorPath.Add(patheffect2Color1); ListColorPath.Add(patheffect2Color2);
            ListColorPath.Add(patheffect3Color1); ListColorPath.Add(patheffect3Color2);

            ListColorPathR.Add(Text_effect1Color1R); ListColorPathR.Add(Text_effect1Color2R);
            ListColorPathR.Add(Text_effect2Color1R); ListColorPathR.Add(Text_effect2Color2R);
            ListColorPathR.Add(Text_effect3Color1R); ListColorPathR.Add(Text_effect3Color2R);

            ListColorPathG.Add(Text_effect1Color1G); ListColorPathG.Add(Text_effect1Color2G);
            ListColorPathG.Add(Text_effect2Color1G); ListColorPathG.Add(Text_effect2Color2G);
            ListColorPathG.Add(Text_effect3Color1G); ListColorPathG.Add(Text_effect3Color2G);

            ListColorPathB.Add(Text_effect1Color1B); ListColorPathB.Add(Text_effect1Color2B);
            ListColorPathB.Add(Text_effect2Color1B); ListColorPathB.Add(Text_effect2Color2B);
            ListColorPathB.Add(Text_effect3Color1B); ListColorPathB.Add(Text_effect3Color2B);

            ListColorBorderR.Add(Border_effect1Color1R); ListColorBorderR.Add(Border_effect1Color2R);
            ListColorBorderR.Add(Border_effect2Color1R); ListColorBorderR.Add(Border_effect2Color2R);
            ListColorBorderR.Add(Border_effect3Color1R); ListColorBorderR.Add(Border_effect3Color2R);

            ListColorBorderG.Add(Border_effect1Color1G); ListColorBorderG.Add(Border_effect1Color2G);
            ListColorBorderG.Add(Border_effect2Color1G); ListColorBorderG.Add(Border_effect2Color2G);
            ListColorBorderG.Add(Border_effect3Color1G); ListColorBorderG.Add(Border_effect3Color2G);

            ListColorBorderB.Add(Border_effect1Color1B); ListColorBorderB.Add(Border_effect1Color2B);
            ListColorBorderB.Add(Border_effect2Color1B); ListColorBorderB.Add(Border_effect2Color2B);
            ListColorBorderB.Add(Border_effect3Color1B); ListColorBorderB.Add(Border_effect3Color2B);

            // Each slider gets its own Set_FeedBack_CurValue argument, 5 to 10 across the six,
            // then its caption, range and starting value: speed runs 1–3 and starts at 3,
            // brightness runs 1–5 and starts at 5.
            Slider_Effect1Speed.Set_FeedBack_CurValue(5);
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

            // Added in effect order, so EffectIndex 0–2 in CheckSupportSpeedBright addresses the
            // matching pair.
            ListEffectSpeed.Add(Slider_Effect1Speed); ListEffectSpeed.Add(Slider_Effect2Speed); ListEffectSpeed.Add(Slider_Effect3Speed);

            ListEffectBrightness.Add(Slider_Effect1Brightness); ListEffectBrightness.Add(Slider_Effect2Brightness); ListEffectBrightness.Add(Slider_Effect3Brightness);

            // From here on, combobox and colour-text changes run their handlers.
            bInitial = true;
        }

        /// <summary>
        /// Re-reads the six slider captions from resources after a language switch; TryFindResource
        /// returns null for a missing key, which leaves that caption empty.
        /// </summary>
        public void LanguageRefresh()
        {
            Slider_Effect1Speed.LabelTitle.Text = TryFindResource("StringLabelLIGHTSPEED") as string;
            Slider_Effect1Brightness.LabelTitle.Text = TryFindResource("StringLabelBRIGHTNESS") as string;
            Slider_Effect2Speed.LabelTitle.Text = TryFindResource("StringLabelLIGHTSPEED") as string;
            Slider_Effect2Brightness.LabelTitle.Text = TryFindResource("StringLabelBRIGHTNESS") as string;
            Slider_Effect3Speed.LabelTitle.Text = TryFindResource("StringLabelLIGHTSPEED") as string;
            Slider_Effect3Brightness.LabelTitle.Text = TryFindResource("StringLabelBRIGHTNESS") as string;
        }

        /// <summary>
        /// Fills the style comboboxes once, then restores all three effects from the stored string
        /// and redraws the brightness bar. The combobox fill reads MainData.List_PartItem[0]
        /// outside the try block, so it needs at least one part item while the comboboxes are still
        /// empty.
        /// </summary>
        public void Initial()
        {
            // Keeps repeated calls from adding the style names twice; ReInitialComboboxLang is the
            // path that clears and rebuilds them.
            if (ComboBox_Style1.Items.Count == 0)
            {
                string StringStyle = "";
                string styleName = "";
                // Weather and CPUTemp styles are skipped, so a combobox position is not the
                // EnumStyle value: each skipped style ahead of another moves every later entry up
                // one. The style numbers tested in this file are these combobox positions.
                for (int i = 0; i < MainData.List_PartItem[0].Style.Count; i++)
                {
                    switch (MainData.List_PartItem[0].Style[i])
                    {
                        case EnumStyle.Weather:
                        case EnumStyle.CPUTemp:
                            break;
                        default:
                            styleName = MainData.List_PartItem[0].Style[i].ToString();
                            // The shown text is the resource "StringStyle" plus the enum name,
                            // looked up from MainData.main_entry. The same string goes into all
                            // three comboboxes so their positions line up.
                            StringStyle = (string)MainData.main_entry.TryFindResource("StringStyle" + styleName);
                            ComboBox_Style1.Items.Add(StringStyle);
                            ComboBox_Style2.Items.Add(StringStyle);
                            ComboBox_Style3.Items.Add(StringStyle);
                            break;
                    }

                }
                // bInitial is already true, so each change of selection runs
                // ComboBox_SelectionChanged, which resets that effect's slots to solid red and
                // sets slider and slot visibility.
                ComboBox_Style1.SelectedIndex = 1;
                ComboBox_Style2.SelectedIndex = 1;
                ComboBox_Style3.SelectedIndex = 1;
            }

            string Data = "";

            // Stored form is three records split by ';', each with eleven ',' fields: style
            // position, speed, brightness, rainbow flag ("0" means rainbow), first R, G, B, second
            // R, G, B, run count. For example "1,3,5,1,255,0,0,0,0,255,5" restores style 1, speed
            // 3, brightness 5, solid slots red and blue, 5 runs.
            Data = MainData.GetRegKey("LED", "MB_MixEffect_Data");
            try
            {
                // An empty string keeps the defaults already shown.
                if (Data != "")
                {
                    string[] SplitData = Data.Split(';');

                    string[] Effect1 = SplitData[0].Split(',');
                    string[] Effect2 = SplitData[1].Split(',');
                    string[] Effect3 = SplitData[2].Split(',');


                    // Styles are set first because the selection handler resets the slot texts to
                    // 255,0,0; the stored colours written below then replace those reset values.
                    ComboBox_Style1.SelectedIndex = Convert.ToInt32(Effect1[0]);
                    ComboBox_Style2.SelectedIndex = Convert.ToInt32(Effect2[0]);
                    ComboBox_Style3.SelectedIndex = Convert.ToInt32(Effect3[0]);

                    // The restored speed and brightness go only to the slider controls; the
                    // iEffect fields are not touched here.
                    Slider_Effect1Speed.SetFeedBackValue(Convert.ToInt32(Effect1[1]));
                    Slider_Effect2Speed.SetFeedBackValue(Convert.ToInt32(Effect2[1]));
                    Slider_Effect3Speed.SetFeedBackValue(Convert.ToInt32(Effect3[1]));

                    Slider_Effect1Brightness.SetFeedBackValue(Convert.ToInt32(Effect1[2]));
                    Slider_Effect2Brightness.SetFeedBackValue(Convert.ToInt32(Effect2[2]));
                    Slider_Effect3Brightness.SetFeedBackValue(Convert.ToInt32(Effect3[2]));

                    // Writing each text runs TextBox_Color_TextChanged, which refills the slot
                    // from its three boxes, so the slot colour follows the stored values as they
                    // are written.
                    ListColorPathR[0].Text = Effect1[4]; ListColorPathG[0].Text = Effect1[5]; ListColorPathB[0].Text = Effect1[6];

                    ListColorPathR[1].Text = Effect1[7]; ListColorPathG[1].Text = Effect1[8]; ListColorPathB[1].Text = Effect1[9];

                    // The flag applies per effect. "0" turns only the first slot to rainbow and
                    // greys its boxes; the second slot is left as the text writes above made it.
                    // Any other value makes both slots solid and rebuilds their fills from the
                    // boxes.
                    if (Effect1[3] == "0")
                    {
                        ListColorPath[0].Fill = new ImageBrush(new BitmapImage(new Uri(RainbowImage_Default)));
                        ListColorPath[0].Tag = "R";

                        ListColorPathR[0].IsEnabled = false;
                        ListColorPathG[0].IsEnabled = false;
                        ListColorPathB[0].IsEnabled = false;

                        ListColorBorderR[0].Background = new SolidColorBrush(Color.FromRgb(218, 219, 221));
                        ListColorBorderG[0].Background = new SolidColorBrush(Color.FromRgb(218, 219, 221));
                        ListColorBorderB[0].Background = new SolidColorBrush(Color.FromRgb(218, 219, 221));

                    }
                    else
                    {
                        // Convert.ToByte throws for non-numeric text or a value outside 0–255, and
                        // the catch below then ends the load at this point.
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

                        ListColorBorderR[0].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderG[0].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderB[0].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));

                        ListColorBorderR[1].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderG[1].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderB[1].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                    }


                    // Effect 2 uses slots 2 and 3 with the same field layout and rainbow rule.
                    ListColorPathR[2].Text = Effect2[4]; ListColorPathG[2].Text = Effect2[5]; ListColorPathB[2].Text = Effect2[6];

                    ListColorPathR[3].Text = Effect2[7]; ListColorPathG[3].Text = Effect2[8]; ListColorPathB[3].Text = Effect2[9];

                    if (Effect2[3] == "0")
                    {
                        ListColorPath[2].Fill = new ImageBrush(new BitmapImage(new Uri(RainbowImage_Default)));
                        ListColorPath[2].Tag = "R";

                        ListColorPathR[2].IsEnabled = false;
                        ListColorPathG[2].IsEnabled = false;
                        ListColorPathB[2].IsEnabled = false;

                        ListColorBorderR[2].Background = new SolidColorBrush(Color.FromRgb(218, 219, 221));
                        ListColorBorderG[2].Background = new SolidColorBrush(Color.FromRgb(218, 219, 221));
                        ListColorBorderB[2].Background = new SolidColorBrush(Color.FromRgb(218, 219, 221));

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

                        ListColorBorderR[2].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderG[2].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderB[2].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));

                        ListColorBorderR[3].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderG[3].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderB[3].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                    }

                    // Effect 3 uses slots 4 and 5 with the same layout.
                    ListColorPathR[4].Text = Effect3[4]; ListColorPathG[4].Text = Effect3[5]; ListColorPathB[4].Text = Effect3[6];
                    ListColorPathR[5].Text = Effect3[7]; ListColorPathG[5].Text = Effect3[8]; ListColorPathB[5].Text = Effect3[9];

                    if (Effect3[3] == "0")
                    {
                        ListColorPath[4].Fill = new ImageBrush(new BitmapImage(new Uri(RainbowImage_Default)));
                        ListColorPath[4].Tag = "R";
                        ListColorPathR[4].IsEnabled = false;
                        ListColorPathG[4].IsEnabled = false;
                        ListColorPathB[4].IsEnabled = false;

                        ListColorBorderR[4].Background = new SolidColorBrush(Color.FromRgb(218, 219, 221));
                        ListColorBorderG[4].Background = new SolidColorBrush(Color.FromRgb(218, 219, 221));
                        ListColorBorderB[4].Background = new SolidColorBrush(Color.FromRgb(218, 219, 221));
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

                        ListColorBorderR[4].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderG[4].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderB[4].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));

                        ListColorBorderR[5].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderG[5].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderB[5].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                    }

                    // Field 10 goes into the run-count boxes as text.
                    tbxEffect1RunTimes.Text = Effect1[10];
                    tbxEffect2RunTimes.Text = Effect2[10];
                    tbxEffect3RunTimes.Text = Effect3[10];
                }
            }
            catch
            {
            }
            // Runs whether or not loading succeeded. The empty catch swallows a missing record or
            // field, a bad number or an out-of-range byte, keeping whatever was applied before the
            // failure. The bar is then redrawn from the current base colour.
            ParseBrightness();
        }

        /// <summary>
        /// Rebuilds the style comboboxes with the current language's names and reloads the stored
        /// settings, because clearing the items loses the selections.
        /// </summary>
        public void ReInitialComboboxLang()
        {
            // Does nothing when there is no part item or the first one's ItemType lacks "M01";
            // this also keeps the List_PartItem[0] reads below from failing on an empty list.
            if (MainData.List_PartItem.Count.Equals(0) || !MainData.List_PartItem[0].ItemType.Contains("M01"))
            {
                return;
            }

            // Clearing sets SelectedIndex to -1, which ComboBox_SelectionChanged ignores, so no
            // slot is reset by these calls.
            ComboBox_Style1.Items.Clear();
            ComboBox_Style2.Items.Clear();
            ComboBox_Style3.Items.Clear();

            string StringStyle = "";
            string styleName = "";
            for (int i = 0; i < MainData.List_PartItem[0].Style.Count; i++)
            {
                switch (MainData.List_PartItem[0].Style[i])
                {
                    case EnumStyle.Weather:
                    case EnumStyle.CPUTemp:
                        break;
                    default:
                        styleName = MainData.List_PartItem[0].Style[i].ToString();
                        StringStyle = (string)MainData.main_entry.TryFindResource("StringStyle" + styleName);
                        ComboBox_Style1.Items.Add(StringStyle);
                        ComboBox_Style2.Items.Add(StringStyle);
                        ComboBox_Style3.Items.Add(StringStyle);
                        break;
                }

            }
            // Default selection before the stored values; as in Initial, each change resets that
            // effect's slots to solid red.
            ComboBox_Style1.SelectedIndex = 1;
            ComboBox_Style2.SelectedIndex = 1;
            ComboBox_Style3.SelectedIndex = 1;

            string Data = "";

            // Same record parsing as Initial, repeated so the selections and colours survive the
            // rebuild. A change to the stored format has to be made here, in Initial and in
            // GetMixEffectData.
            Data = MainData.GetRegKey("LED", "MB_MixEffect_Data");
            try
            {
                if (Data != "")
                {
                    string[] SplitData = Data.Split(';');

                    string[] Effect1 = SplitData[0].Split(',');
                    string[] Effect2 = SplitData[1].Split(',');
                    string[] Effect3 = SplitData[2].Split(',');


                    ComboBox_Style1.SelectedIndex = Convert.ToInt32(Effect1[0]);
                    ComboBox_Style2.SelectedIndex = Convert.ToInt32(Effect2[0]);
                    ComboBox_Style3.SelectedIndex = Convert.ToInt32(Effect3[0]);

                    Slider_Effect1Speed.SetFeedBackValue(Convert.ToInt32(Effect1[1]));
                    Slider_Effect2Speed.SetFeedBackValue(Convert.ToInt32(Effect2[1]));
                    Slider_Effect3Speed.SetFeedBackValue(Convert.ToInt32(Effect3[1]));

                    Slider_Effect1Brightness.SetFeedBackValue(Convert.ToInt32(Effect1[2]));
                    Slider_Effect2Brightness.SetFeedBackValue(Convert.ToInt32(Effect2[2]));
                    Slider_Effect3Brightness.SetFeedBackValue(Convert.ToInt32(Effect3[2]));

                    ListColorPathR[0].Text = Effect1[4]; ListColorPathG[0].Text = Effect1[5]; ListColorPathB[0].Text = Effect1[6];

                    ListColorPathR[1].Text = Effect1[7]; ListColorPathG[1].Text = Effect1[8]; ListColorPathB[1].Text = Effect1[9];

                    if (Effect1[3] == "0")
                    {
                        ListColorPath[0].Fill = new ImageBrush(new BitmapImage(new Uri(RainbowImage_Default)));
                        ListColorPath[0].Tag = "R";

                        ListColorPathR[0].IsEnabled = false;
                        ListColorPathG[0].IsEnabled = false;
                        ListColorPathB[0].IsEnabled = false;

                        ListColorBorderR[0].Background = new SolidColorBrush(Color.FromRgb(218, 219, 221));
                        ListColorBorderG[0].Background = new SolidColorBrush(Color.FromRgb(218, 219, 221));
                        ListColorBorderB[0].Background = new SolidColorBrush(Color.FromRgb(218, 219, 221));

                    }
                    else
                    {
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

                        ListColorBorderR[0].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderG[0].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderB[0].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));

                        ListColorBorderR[1].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderG[1].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderB[1].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                    }


                    ListColorPathR[2].Text = Effect2[4]; ListColorPathG[2].Text = Effect2[5]; ListColorPathB[2].Text = Effect2[6];

                    ListColorPathR[3].Text = Effect2[7]; ListColorPathG[3].Text = Effect2[8]; ListColorPathB[3].Text = Effect2[9];

                    if (Effect2[3] == "0")
                    {
                        ListColorPath[2].Fill = new ImageBrush(new BitmapImage(new Uri(RainbowImage_Default)));
                        ListColorPath[2].Tag = "R";

                        ListColorPathR[2].IsEnabled = false;
                        ListColorPathG[2].IsEnabled = false;
                        ListColorPathB[2].IsEnabled = false;

                        ListColorBorderR[2].Background = new SolidColorBrush(Color.FromRgb(218, 219, 221));
                        ListColorBorderG[2].Background = new SolidColorBrush(Color.FromRgb(218, 219, 221));
                        ListColorBorderB[2].Background = new SolidColorBrush(Color.FromRgb(218, 219, 221));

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

                        ListColorBorderR[2].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderG[2].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderB[2].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));

                        ListColorBorderR[3].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderG[3].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderB[3].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                    }

                    ListColorPathR[4].Text = Effect3[4]; ListColorPathG[4].Text = Effect3[5]; ListColorPathB[4].Text = Effect3[6];
                    ListColorPathR[5].Text = Effect3[7]; ListColorPathG[5].Text = Effect3[8]; ListColorPathB[5].Text = Effect3[9];

                    if (Effect3[3] == "0")
                    {
                        ListColorPath[4].Fill = new ImageBrush(new BitmapImage(new Uri(RainbowImage_Default)));
                        ListColorPath[4].Tag = "R";
                        ListColorPathR[4].IsEnabled = false;
                        ListColorPathG[4].IsEnabled = false;
                        ListColorPathB[4].IsEnabled = false;

                        ListColorBorderR[4].Background = new SolidColorBrush(Color.FromRgb(218, 219, 221));
                        ListColorBorderG[4].Background = new SolidColorBrush(Color.FromRgb(218, 219, 221));
                        ListColorBorderB[4].Background = new SolidColorBrush(Color.FromRgb(218, 219, 221));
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

                        ListColorBorderR[4].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderG[4].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderB[4].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));

                        ListColorBorderR[5].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderG[5].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                        ListColorBorderB[5].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                    }

                    tbxEffect1RunTimes.Text = Effect1[10];
                    tbxEffect2RunTimes.Text = Effect2[10];
                    tbxEffect3RunTimes.Text = Effect3[10];

                }
            }
            catch
            {
            }
            // Redraws the bar from Array_BaseColorValue even when the try block stopped early.
            ParseBrightness();
        }

        /// <summary>
        /// Serialises the three effects into the ';'/',' string that Initial reads back. Example:
        /// style 3, speed 2, brightness 4, solid, first colour 255,0,0, second 0,255,0, run count
        /// 10 gives "3,2,4,1,255,0,0,0,255,0,10" for that effect.
        /// </summary>
        public string GetMixEffectData()
        {
            string Effect1 = "";
            string Effect2 = "";
            string Effect3 = "";

            // The rainbow flag comes only from the first slot's Tag ("R" gives "0"), matching the
            // load path that turns only the first slot to rainbow. Texts are copied as typed,
            // including those of slots hidden by CheckSupportMultiColors.
            Effect1 = ComboBox_Style1.SelectedIndex.ToString() + "," +
                      iEffect1Speed.ToString() + "," +
                      iEffect1Brightness.ToString() + "," +
                      (patheffect1Color1.Tag.ToString() == "R" ? "0" : "1") + "," +
                      Text_effect1Color1R.Text + "," +
                      Text_effect1Color1G.Text + "," +
                      Text_effect1Color1B.Text + "," +
                      Text_effect1Color2R.Text + "," +
                      Text_effect1Color2G.Text + "," +
                      Text_effect1Color2B.Text + "," +
                      tbxEffect1RunTimes.Text;

            Effect2 = ComboBox_Style2.SelectedIndex.ToString() + "," +
                      iEffect2Speed.ToString() + "," +
                      iEffect2Brightness.ToString() + "," +
                      (patheffect2Color1.Tag.ToString() == "R" ? "0" : "1") + "," +
                      Text_effect2Color1R.Text + "," +
                      Text_effect2Color1G.Text + "," +
                      Text_effect2Color1B.Text + "," +
                      Text_effect2Color2R.Text + "," +
                      Text_effect2Color2G.Text + "," +
                      Text_effect2Color2B.Text + "," +
                      tbxEffect2RunTimes.Text;

            Effect3 = ComboBox_Style3.SelectedIndex.ToString() + "," +
                      iEffect3Speed.ToString() + "," +
                      iEffect3Brightness.ToString() + "," +
                      (patheffect3Color1.Tag.ToString() == "R" ? "0" : "1") + "," +
                      Text_effect3Color1R.Text + "," +
                      Text_effect3Color1G.Text + "," +
                      Text_effect3Color1B.Text + "," +
                      Text_effect3Color2R.Text + "," +
                      Text_effect3Color2G.Text + "," +
                      Text_effect3Color2B.Text + "," +
                      tbxEffect3RunTimes.Text;

            return Effect1 + ";" + Effect2 + ";" + Effect3;
        }

        #region SyncDetailLightEvent

        /// <summary>
        /// A released left click anywhere on the main canvas hides the main window's grid_option.
        /// </summary>
        private void CanvasMain_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MainData.main_window.grid_option.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Resets an effect when its style changes: slider and slot visibility follow the new
        /// style, both slots become solid red, and the selection is dropped if it was on one of
        /// them. Ignored before the constructor ends and for index -1, which Items.Clear produces.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bInitial)
                return;

            if ((sender as ComboBox).SelectedIndex > -1)
            {
                // The sender is told apart by its XAML Name; a combobox with any other name
                // matches no case and changes nothing.
                switch ((sender as ComboBox).Name)
                {
                    case "ComboBox_Style1":
                        CheckSupportSpeedBright(0, ComboBox_Style1.SelectedIndex);
                        CheckSupportMultiColors(0, ComboBox_Style1.SelectedIndex);
                        // These text writes already refill the slots red through
                        // TextBox_Color_TextChanged; SetSlotSolidRed then also re-enables the
                        // boxes and restores their backgrounds, which the text path does not do.
                        ListColorPathR[0].Text = "255"; ListColorPathG[0].Text = "0"; ListColorPathB[0].Text = "0";
                        ListColorPathR[1].Text = "255"; ListColorPathG[1].Text = "0"; ListColorPathB[1].Text = "0";
                        ListColorPath[0].Stroke = Brushes.Transparent;
                        ListColorPath[1].Stroke = Brushes.Transparent;
                        ListColorPath[0].Tag = "S";
                        ListColorPath[1].Tag = "S";
                        SetSlotSolidRed(0); SetSlotSolidRed(1);

                        // Dropping the selection keeps later palette or bar drags from writing
                        // into a slot that was just reset or hidden.
                        if (iCurrentSelectPath == 0 || iCurrentSelectPath == 1)
                        {
                            iCurrentSelectPath = -1;
                        }
                        break;
                    case "ComboBox_Style2":
                        CheckSupportSpeedBright(1, ComboBox_Style2.SelectedIndex);
                        CheckSupportMultiColors(1, ComboBox_Style2.SelectedIndex);
                        ListColorPathR[2].Text = "255"; ListColorPathG[2].Text = "0"; ListColorPathB[2].Text = "0";
                        ListColorPathR[3].Text = "255"; ListColorPathG[3].Text = "0"; ListColorPathB[3].Text = "0";
                        ListColorPath[2].Stroke = Brushes.Transparent;
                        ListColorPath[3].Stroke = Brushes.Transparent;
                        ListColorPath[2].Tag = "S";
                        ListColorPath[3].Tag = "S";
                        SetSlotSolidRed(2); SetSlotSolidRed(3);

                        if (iCurrentSelectPath == 2 || iCurrentSelectPath == 3)
                        {
                            iCurrentSelectPath = -1;
                        }
                        break;
                    case "ComboBox_Style3":
                        CheckSupportSpeedBright(2, ComboBox_Style3.SelectedIndex);
                        CheckSupportMultiColors(2, ComboBox_Style3.SelectedIndex);
                        ListColorPathR[4].Text = "255"; ListColorPathG[4].Text = "0"; ListColorPathB[4].Text = "0";
                        ListColorPathR[5].Text = "255"; ListColorPathG[5].Text = "0"; ListColorPathB[5].Text = "0";
                        ListColorPath[4].Stroke = Brushes.Transparent;
                        ListColorPath[5].Stroke = Brushes.Transparent;
                        ListColorPath[4].Tag = "S";
                        ListColorPath[5].Tag = "S";
                        SetSlotSolidRed(4); SetSlotSolidRed(5);

                        if (iCurrentSelectPath == 4 || iCurrentSelectPath == 5)
                        {
                            iCurrentSelectPath = -1;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Makes slot i solid red with editable boxes. Callers set the texts and Tag "S"
        /// themselves, since this touches neither.
        /// </summary>
        private void SetSlotSolidRed(int i)
        {
            ListColorPath[i].Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            ListColorPathR[i].IsEnabled = true;
            ListColorPathG[i].IsEnabled = true;
            ListColorPathB[i].IsEnabled = true;
            ListColorBorderR[i].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
            ListColorBorderG[i].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
            ListColorBorderB[i].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
        }

        /// <summary>
        /// Starts a palette drag and samples the pixel under the pointer at once, so a click
        /// without movement still picks a colour.
        /// </summary>
        private void Image_ColorPalette_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorPalette_Focus = true;

            ParseCirclePoint(e.GetPosition(Image_ColorPalette).X, e.GetPosition(Image_ColorPalette).Y);
        }

        /// <summary>
        /// Samples on every move while the button is held; each sample reloads the palette image.
        /// </summary>
        private void Image_ColorPalette_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (ColorPalette_Focus)
            {
                ParseCirclePoint(e.GetPosition(Image_ColorPalette).X, e.GetPosition(Image_ColorPalette).Y);
            }
        }

        private void Image_ColorPalette_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            ColorPalette_Focus = false;
        }

        /// <summary>
        /// Leaving the image ends the drag, so moving back in with the button still held does not
        /// resume sampling.
        /// </summary>
        private void Image_ColorPalette_MouseLeave(object sender, MouseEventArgs e)
        {
            ColorPalette_Focus = false;
        }


        /// <summary>
        /// The brightness bar drag works like the palette: a press starts it and samples, moves
        /// sample while pressed, and release or leave ends it.
        /// </summary>
        private void Rectangle_Brightness_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            BrightnessBar_Focus = true;

            ParseRectanglePoint(e.GetPosition(Rectangle_Brightness).X);
        }

        private void Rectangle_Brightness_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (BrightnessBar_Focus)
            {
                ParseRectanglePoint(e.GetPosition(Rectangle_Brightness).X);
            }
        }

        private void Rectangle_Brightness_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            BrightnessBar_Focus = false;
        }

        private void Rectangle_Brightness_MouseLeave(object sender, MouseEventArgs e)
        {
            BrightnessBar_Focus = false;
        }

        /// <summary>
        /// Turns the selected slot to rainbow: image fill, Tag "R", and boxes disabled with the
        /// rainbow background. The R/G/B texts stay as they were, so unchecking later brings back
        /// the previous solid colour.
        /// </summary>
        private void RainbowColor_Checked(object sender, RoutedEventArgs e)
        {
            if (iCurrentSelectPath > -1 && iCurrentSelectPath < ListColorPath.Count)
            {
                ListColorPath[iCurrentSelectPath].Fill = new ImageBrush(new BitmapImage(new Uri(RainbowImage_Default)));
                ListColorPath[iCurrentSelectPath].Tag = "R";

                ListColorPathR[iCurrentSelectPath].IsEnabled = false;
                ListColorPathG[iCurrentSelectPath].IsEnabled = false;
                ListColorPathB[iCurrentSelectPath].IsEnabled = false;

                ListColorBorderR[iCurrentSelectPath].Background = new SolidColorBrush(Color.FromRgb(218, 219, 221));
                ListColorBorderG[iCurrentSelectPath].Background = new SolidColorBrush(Color.FromRgb(218, 219, 221));
                ListColorBorderB[iCurrentSelectPath].Background = new SolidColorBrush(Color.FromRgb(218, 219, 221));
            }
        }

        /// <summary>
        /// Returns the selected slot to solid using its R/G/B texts. Each must parse as 0–255 for
        /// Convert.ToByte, and the exception is not caught here.
        /// </summary>
        private void RainbowColor_Unchecked(object sender, RoutedEventArgs e)
        {
            if (iCurrentSelectPath > -1 && iCurrentSelectPath < ListColorPath.Count)
            {
                ListColorPath[iCurrentSelectPath].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(ListColorPathR[iCurrentSelectPath].Text), Convert.ToByte(ListColorPathG[iCurrentSelectPath].Text), Convert.ToByte(ListColorPathB[iCurrentSelectPath].Text)));
                ListColorPath[iCurrentSelectPath].Tag = "S";

                ListColorPathR[iCurrentSelectPath].IsEnabled = true;
                ListColorPathG[iCurrentSelectPath].IsEnabled = true;
                ListColorPathB[iCurrentSelectPath].IsEnabled = true;

                ListColorBorderR[iCurrentSelectPath].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                ListColorBorderG[iCurrentSelectPath].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
                ListColorBorderB[iCurrentSelectPath].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
            }
        }

        /// <summary>
        /// Picks the palette colour at (X, Y) and makes it both base and current colour, which
        /// drops any brightness scaling. It then redraws the bar and pushes the colour into the
        /// selected slot.
        /// </summary>
        private void ParseCirclePoint(double X, double Y)
        {
            System.Drawing.Bitmap bitmap = null;
            // The palette image is loaded and converted into a System.Drawing bitmap on every
            // call, including each mouse move of a drag, and disposed once the pixel is read.
            bitmap = ImageSourceToBitmap(
                new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/ParameterZone/NewPalette_Default.png",
                                                 UriKind.Absolute)));


            // Coordinates are relative to the 200 × 200 palette ellipse and are only checked
            // against the bitmap's upper bounds. Any point on or beyond the width or height is
            // taken as white.
            if (X < bitmap.Size.Width)
            {
                if (Y < bitmap.Size.Height)
                {
                    System.Drawing.Color color;
                    // GetPixel reads at the coordinates truncated to whole pixels, so (120.7,
                    // 45.2) reads pixel (120, 45).
                    color = bitmap.GetPixel((int)X, (int)Y);
                    Array_CurrentColorValue = new byte[] { color.R, color.G, color.B };
                    Array_BaseColorValue = new byte[] { color.R, color.G, color.B };
                }
                else
                {
                    Array_CurrentColorValue = new byte[] { 255, 255, 255 };
                    Array_BaseColorValue = new byte[] { 255, 255, 255 };
                }
            }
            else
            {
                Array_CurrentColorValue = new byte[] { 255, 255, 255 };
                Array_BaseColorValue = new byte[] { 255, 255, 255 };
            }
            bitmap.Dispose();

            // Picking a colour ends rainbow mode. Unchecking runs RainbowColor_Unchecked, which
            // sets Tag "S" and refills the slot from its old texts; SyncSelectedEllipseColor then
            // overwrites that fill with the new colour, so this step must come before the sync.
            if (RainbowColor.IsChecked == true)
            {
                RainbowColor.IsChecked = false;
            }
            // The bar gradient is rebuilt to run from black to the new base colour.
            ParseBrightness();
            SyncSelectedEllipseColor();
        }

        /// <summary>
        /// Copies a WPF BitmapSource into a new 32-bit premultiplied-ARGB GDI+ bitmap of the same
        /// pixel size so its pixels can be read with GetPixel. The argument must be a BitmapSource
        /// or the cast throws, and the caller owns and disposes the result.
        /// </summary>
        public static System.Drawing.Bitmap ImageSourceToBitmap(ImageSource imageSource)
        {
            BitmapSource srs = (BitmapSource)imageSource;

            System.Drawing.Bitmap btmap = new System.Drawing.Bitmap(
                    srs.PixelWidth,
                    srs.PixelHeight,
                    System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            // Locking gives a raw writable buffer. Int32Rect.Empty copies the whole source, and
            // the buffer size Height × Stride covers every row of the locked area.
            System.Drawing.Imaging.BitmapData data = btmap.LockBits(
                     new System.Drawing.Rectangle(System.Drawing.Point.Empty, btmap.Size),
                     ImageLockMode.WriteOnly,
                     System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            srs.CopyPixels(
                      Int32Rect.Empty,
                      data.Scan0,
                      data.Height * data.Stride,
                      data.Stride);
            // Unlocking commits the copied pixels before the bitmap is returned.
            btmap.UnlockBits(data);

            return btmap;
        }

        /// <summary>
        /// Sets the current colour to the base colour scaled by the click's place along the bar:
        /// offset = X ÷ bar width, and each channel is multiplied and truncated. With base
        /// (255,128,0) and X at half the width, the result is (127,64,0).
        /// </summary>
        private void ParseRectanglePoint(double X)
        {
            BrightnessOffest = X / Rectangle_Brightness.Width;

            byte[] array = new byte[3];
            // array refers to Array_BaseColorValue itself; it is only read, so the scaling leaves
            // the base colour unchanged.
            array = Array_BaseColorValue;
            Array_CurrentColorValue = new byte[] { (byte)(array[0] * BrightnessOffest), (byte)(array[1] * BrightnessOffest), (byte)(array[2] * BrightnessOffest) };

            // Positions below 2 force black, and positions above 430 force the unscaled base
            // colour, overriding the scaled result at both ends.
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
            // Only the selected slot changes here; the base colour, and so the bar gradient, stays
            // the same.
            SyncSelectedEllipseColor();
        }

        /// <summary>
        /// Redraws the bar as a gradient from black at offset 0 to the base colour at offset 1,
        /// fully opaque, or with alpha 60 when In_IsEnable is false.
        /// </summary>
        private void ParseBrightness(bool In_IsEnable = true)
        {
            // Clearing first keeps the shared brush at exactly two stops across repeated calls.
            LinearGradientBrush_Brush.GradientStops.Clear();
            if (In_IsEnable)
            {
                LinearGradientBrush_Brush.GradientStops.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), 0));

                LinearGradientBrush_Brush.GradientStops.Add(new GradientStop(Color.FromArgb(255, Array_BaseColorValue[0], Array_BaseColorValue[1], Array_BaseColorValue[2]), 1.0));
            }
            else
            {
                LinearGradientBrush_Brush.GradientStops.Add(new GradientStop(Color.FromArgb(60, 0, 0, 0), 0));

                LinearGradientBrush_Brush.GradientStops.Add(new GradientStop(Color.FromArgb(60, Array_BaseColorValue[0], Array_BaseColorValue[1], Array_BaseColorValue[2]), 1.0));
            }
            Rectangle_Brightness.Fill = LinearGradientBrush_Brush;
        }

        /// <summary>
        /// Writes the current colour into the selected slot as solid fill, R/G/B texts and enabled
        /// boxes; does nothing unless a slot 0–5 is selected.
        /// </summary>
        private void SyncSelectedEllipseColor()
        {
            if (iCurrentSelectPath < 0 || iCurrentSelectPath > 5)
            {
                return;
            }
            ListColorPath[iCurrentSelectPath].Fill = new SolidColorBrush(Color.FromRgb(Array_CurrentColorValue[0], Array_CurrentColorValue[1], Array_CurrentColorValue[2]));
            // Each text write runs TextBox_Color_TextChanged, which refills the slot from the
            // boxes; after the third write the fill again equals the current colour.
            ListColorPathR[iCurrentSelectPath].Text = Array_CurrentColorValue[0].ToString();
            ListColorPathG[iCurrentSelectPath].Text = Array_CurrentColorValue[1].ToString();
            ListColorPathB[iCurrentSelectPath].Text = Array_CurrentColorValue[2].ToString();

            ListColorPathR[iCurrentSelectPath].IsEnabled = true;
            ListColorPathG[iCurrentSelectPath].IsEnabled = true;
            ListColorPathB[iCurrentSelectPath].IsEnabled = true;

            ListColorBorderR[iCurrentSelectPath].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
            ListColorBorderG[iCurrentSelectPath].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
            ListColorBorderB[iCurrentSelectPath].Background = new SolidColorBrush(Color.FromRgb(207, 209, 213));
        }

        /// <summary>
        /// Selects the clicked slot and outlines it. It enables the rainbow checkbox according to
        /// that effect's style, then brings the checkbox and the slot into line with the slot's
        /// stored mode.
        /// </summary>
        private void PatheffectColor_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The slot comes from the Path name: character 10 is the effect digit and the text
            // from character 16 is the colour digit. "patheffect2Color2" gives effect 1, colour 1,
            // slot 1 × 2 + 1 = 3.
            int EffectIndex = Convert.ToInt32((sender as Path).Name.Substring(10, 1)) - 1;
            int ColorIndex = Convert.ToInt32((sender as Path).Name.Substring(16)) - 1;

            iCurrentSelectPath = (EffectIndex * 2) + ColorIndex;

            int i;
            // All strokes are cleared before the chosen slot is outlined, so only one slot shows
            // the highlight.
            for (i = 0; i < ListColorPath.Count; i++)
            {
                ListColorPath[i].Stroke = Brushes.Transparent;
                ListColorPath[i].StrokeThickness = 2;
            }
            ListColorPath[iCurrentSelectPath].Stroke = new SolidColorBrush(Color.FromRgb(84, 94, 106));
            ListColorPath[iCurrentSelectPath].StrokeThickness = 2;

            // Rainbow is unavailable for style positions 2, 4, 5, 7, 8 and 15 of the slot's
            // effect; any other position enables the checkbox.
            switch (iCurrentSelectPath)
            {
                case 0:
                case 1:
                    switch (ComboBox_Style1.SelectedIndex)
                    {
                        case 2:
                        case 4:
                        case 5:
                        case 7:
                        case 8:
                        case 15:
                            RainbowColor.IsEnabled = false;
                            break;
                        default:
                            RainbowColor.IsEnabled = true;
                            break;
                    }
                    break;
                case 2:
                case 3:
                    switch (ComboBox_Style2.SelectedIndex)
                    {
                        case 2:
                        case 4:
                        case 5:
                        case 7:
                        case 8:
                        case 15:
                            RainbowColor.IsEnabled = false;
                            break;
                        default:
                            RainbowColor.IsEnabled = true;
                            break;
                    }
                    break;
                case 4:
                case 5:
                    switch (ComboBox_Style3.SelectedIndex)
                    {
                        case 2:
                        case 4:
                        case 5:
                        case 7:
                        case 8:
                        case 15:
                            RainbowColor.IsEnabled = false;
                            break;
                        default:
                            RainbowColor.IsEnabled = true;
                            break;
                    }
                    break;
            }

            // IsChecked is set to the opposite state and back because Checked and Unchecked fire
            // only on a change, and this forces the matching handler to run for the new slot. For
            // a solid slot, the first step briefly makes it rainbow and the second restores it
            // from its texts with Tag "S".
            if (ListColorPath[iCurrentSelectPath].Tag.ToString() == "R")
            {
                RainbowColor.IsChecked = false;
                RainbowColor.IsChecked = true;
            }
            else
            {
                RainbowColor.IsChecked = true;
                RainbowColor.IsChecked = false;
            }
        }

        /// <summary>
        /// Lets only digits from either key row, Backspace, Delete, Left, Right and Enter into a
        /// colour box, and rejects every key while Shift is held.
        /// </summary>
        private void TextBox_Color_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The Shift press itself also lands in the rejecting branch below, since bShift is
            // already set by then.
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bShift = true;
            }

            if (!bShift)
            {
                if ((e.Key < Key.D0 || e.Key > Key.D9)
                    && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9)
                    && e.Key != Key.Back && e.Key != Key.Delete && e.Key != Key.Left && e.Key != Key.Right && e.Key != Key.Return)
                {
                    e.Handled = true;
                    return;
                }
            }
            else
            {
                e.Handled = true;
                return;
            }

            // Enter on a blank box writes "0". Otherwise it fills the box's slot with
            // Array_CurrentColorValue, the colour last set by palette or bar, not the typed
            // digits; those are applied as typed by TextBox_Color_TextChanged.
            if (e.Key == Key.Return)
            {
                if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                {
                    (sender as TextBox).Text = "0";
                    e.Handled = true;
                    return;
                }
                // The slot comes from the box name: character 11 is the effect digit and character
                // 17 the colour digit, so "Text_effect3Color2B" gives effect 2, colour 1, slot 5.
                int EffectIndex = Convert.ToInt32((sender as TextBox).Name.Substring(11, 1)) - 1;
                int ColorIndex = Convert.ToInt32((sender as TextBox).Name.Substring(17, 1)) - 1;
                int TotalIndex = (EffectIndex * 2) + ColorIndex;
                ListColorPath[TotalIndex].Fill = new SolidColorBrush(Color.FromRgb(Array_CurrentColorValue[0], Array_CurrentColorValue[1], Array_CurrentColorValue[2]));
            }
        }

        private void TextBox_Color_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bShift = false;
            }
        }

        /// <summary>
        /// Applies a typed value to the slot fill. A number outside 0–255 is replaced by "255";
        /// text that does not parse, blank included, leaves the fill as it was.
        /// </summary>
        private void TextBox_Color_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!bInitial)
                return;

            int result = -1;
            if (int.TryParse((sender as TextBox).Text, out result))
            {
                if (result > 255 || result < 0)
                {
                    // Writing "255" re-enters this handler, which fills the slot with the clamped
                    // value before the outer call does the same. For example, typing "300" becomes
                    // "255".
                    result = 255;
                    (sender as TextBox).Text = "255";
                }
                if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                {
                    (sender as TextBox).Text = "0";
                }

                int EffectIndex = Convert.ToInt32((sender as TextBox).Name.Substring(11, 1)) - 1;
                int ColorIndex = Convert.ToInt32((sender as TextBox).Name.Substring(17, 1)) - 1;
                int TotalIndex = (EffectIndex * 2) + ColorIndex;

                // Built from all three boxes of the slot, so each must hold 0–255 at this moment
                // for Convert.ToByte to succeed.
                ListColorPath[TotalIndex].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(ListColorPathR[TotalIndex].Text), Convert.ToByte(ListColorPathG[TotalIndex].Text), Convert.ToByte(ListColorPathB[TotalIndex].Text)));
            }
        }

        /// <summary>
        /// On leaving a colour box, blank becomes "0", and text that will not parse or lies outside
        /// 0–255 becomes "255", so the box holds a number in range once focus moves.
        /// </summary>
        private void TextBox_Color_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
            {
                (sender as TextBox).Text = "0";
                return;
            }

            int result = -1;
            if (int.TryParse((sender as TextBox).Text, out result))
            {
                if (result > 255 || result < 0)
                {
                    result = 255;
                    (sender as TextBox).Text = "255";
                }
            }
            else
            {
                (sender as TextBox).Text = "255";
                return;
            }
        }

        #endregion

        #region RunTimes

        /// <summary>
        /// Run-count boxes accept digits from either key row, Backspace, Delete, Left and Right;
        /// unlike the colour boxes they take no Enter and track no Shift.
        /// </summary>
        private void tbxCycleNumber_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key < Key.D0 || e.Key > Key.D9)
                 && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9)
                 && (e.Key != Key.Back) && (e.Key != Key.Delete)
                 && (e.Key != Key.Left) && (e.Key != Key.Right))
            {
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Clamps a parsed run count to 1–30, so "45" becomes "30" and "0" becomes "1"; there is no
        /// bInitial check, so this also applies while settings load. Blank or unparsable text is
        /// left alone here.
        /// </summary>
        private void tbxCycleNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            int result = -1;
            if (int.TryParse((sender as TextBox).Text, out result))
            {
                if (result > 30)
                {
                    result = 30;
                    (sender as TextBox).Text = "30";
                }
                if (result < 1)
                {
                    result = 1;
                    (sender as TextBox).Text = "1";
                }
            }
        }

        /// <summary>
        /// A blank box becomes "1" when focus leaves; any other text is kept as it is.
        /// </summary>
        private void tbxCycleNumber_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
            {
                (sender as TextBox).Text = "1";
                return;
            }
            else
            {
                return;
            }
        }

        #endregion

        #region Enable

        /// <summary>
        /// Shows or hides an effect's sliders by the style's combobox position: 0 hides both, 7, 9,
        /// 10 and 11 hide only speed, and any other shows both. Hidden keeps the slider's layout
        /// space. EffectIndex must be 0–2 to index the lists.
        /// </summary>
        public void CheckSupportSpeedBright(int EffectIndex, int styleIndex)
        {
            switch (styleIndex)
            {
                case 0:
                    ListEffectSpeed[EffectIndex].Visibility = Visibility.Hidden;
                    ListEffectBrightness[EffectIndex].Visibility = Visibility.Hidden;
                    break;
                case 7:
                case 9:
                case 10:
                case 11:
                    ListEffectSpeed[EffectIndex].Visibility = Visibility.Hidden;
                    ListEffectBrightness[EffectIndex].Visibility = Visibility.Visible;
                    break;
                default:
                    ListEffectSpeed[EffectIndex].Visibility = Visibility.Visible;
                    ListEffectBrightness[EffectIndex].Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Shows an effect's colour slots by style position: 2 shows both, the listed positions
        /// hide both, and any other shows only the first. An EffectIndex outside 0–2 matches no
        /// case and changes nothing. Hidden slots keep their texts and still appear in
        /// GetMixEffectData.
        /// </summary>
        public void CheckSupportMultiColors(int EffectIndex, int styleIndex)
        {
            switch (styleIndex)
            {
                case 2:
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
                    }
                    break;
                case 0:
                case 1:
                case 9:
                case 12:
                case 13:
                case 14:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                    switch (EffectIndex)
                    {
                        case 0:
                            canEffect1Color1.Visibility = Visibility.Hidden;
                            canEffect1Color2.Visibility = Visibility.Hidden;
                            break;
                        case 1:
                            canEffect2Color1.Visibility = Visibility.Hidden;
                            canEffect2Color2.Visibility = Visibility.Hidden;
                            break;
                        case 2:
                            canEffect3Color1.Visibility = Visibility.Hidden;
                            canEffect3Color2.Visibility = Visibility.Hidden;
                            break;
                    }
                    break;
                default:
                    switch (EffectIndex)
                    {
                        case 0:
                            canEffect1Color1.Visibility = Visibility.Visible;
                            canEffect1Color2.Visibility = Visibility.Hidden;
                            break;
                        case 1:
                            canEffect2Color1.Visibility = Visibility.Visible;
                            canEffect2Color2.Visibility = Visibility.Hidden;
                            break;
                        case 2:
                            canEffect3Color1.Visibility = Visibility.Visible;
                            canEffect3Color2.Visibility = Visibility.Hidden;
                            break;
                    }
                    break;
            }
        }

        #endregion
    }
}
