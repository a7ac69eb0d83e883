/*
 * A WPF pop-up panel that shows details of the installed memory modules. On first load it reads up
 * to eight slots from DataCenter.SM_CC_Engine.CurMemoryInfo, adds a radio button for each
 * recognised slot, and builds the controls on Canvas_Main: seven caption/value rows, five shaded
 * stripes and an 11×6 grid for the SPD timing table. Checking a radio button passes the slot index
 * stored in its Tag to RefreshUIData, which fills the value texts and the table. A one-shot
 * LayoutUpdated handler stacks the caption/value rows vertically, and RefreshUIData subscribes it
 * again on each refresh. The Close and Back buttons slide the pop canvases back in with an eased
 * animation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using CS_CommonAPI;

namespace UC_User_Scenario
{
    /// <summary>
    /// UC_CC_DRAM_Info.xaml 的交互逻辑
    /// </summary>
    public partial class UC_CC_DRAM_Info : UserControl
    {
        /// <summary>
        /// Stays null until the first Loaded event, so the null check in UserControl_Loaded builds
        /// the controls only once.
        /// </summary>
        private List<RadioButton> List_RadioButton_DIMM;
        /// <summary>
        /// Slot index of the checked DIMM, read from the radio button's Tag.
        /// </summary>
        private int DIMM_Index;
        private RadioButton RadioButton_Buffer;
        /// <summary>
        /// Sized in the constructor to Captions.Length, so every caption index has a matching name
        /// block and value block.
        /// </summary>
        private TextBlock[] TextBlock_UI_Name;
        private TextBlock[] TextBlock_UI_Value;
        /// <summary>
        /// Holds the slot entry being read, both while the buttons are built and while
        /// RefreshUIData runs.
        /// </summary>
        private Struct_MemoryInfo MemoryInfo_Buffer;
        private Struct_SPD SPD_Buffer;
        /// <summary>
        /// Localized captions. Their order fixes the meaning of value indices 0–6 in RefreshUIData:
        /// type, size, manufacturer, part number, speed, serial number and week/year.
        /// </summary>
        private string[] Captions;
        /// <summary>
        /// Index of the first SPD table entry shown. At most the last five entries fit in the
        /// table's data columns.
        /// </summary>
        private int StartIndex;
        private double RectWidth;
        /// <summary>
        /// Table column being written. Column 0 holds row labels, so data starts at column 1.
        /// </summary>
        private int CurSPDIndex;
        /// <summary>
        /// Sized 10, but the build and layout loops use only the first Captions.Length (seven)
        /// entries.
        /// </summary>
        private Border[] Border_Container_Name = new Border[10];
        private Border[] Border_Container_Value = new Border[10];
        /// <summary>
        /// Eleven rows of six cells. Row 0 holds entry headers and column 0 holds timing labels.
        /// </summary>
        private Border[][] Border_Container_Table = new Border[11][];
        private TextBlock[][] Array_Label_Table = new TextBlock[11][];
        /// <summary>
        /// Five translucent stripes, one for each odd table row.
        /// </summary>
        private Rectangle[] Array_Rect_Color = new Rectangle[5];
        /// <summary>
        /// Next free table row for the last SPD entry written. The stripe loop uses it to decide
        /// which stripes are visible.
        /// </summary>
        private int CurRows = 2;

        public UC_CC_DRAM_Info()
        {
            InitializeComponent();

            // TryFindResource returns null for a missing key, and the as-cast keeps it null, so a
            // missing resource gives an empty caption rather than an exception.
            this.Captions = new string[] { this.TryFindResource("T_Type") as string, this.TryFindResource("T_Size") as string, this.TryFindResource("T_Manufacturer") as string,
                                      this.TryFindResource("T_PartNo") as string, this.TryFindResource("T_Speed") as string, this.TryFindResource("T_SerialNo") as string, this.TryFindResource("T_WeekYear") as string };

            this.TextBlock_UI_Name = new TextBlock[Captions.Length];
            this.TextBlock_UI_Value = new TextBlock[Captions.Length];
        }
        /// <summary>
        /// Hides the profile setting grid, returns the current feature to Main, slides the canvases
        /// back, then tells MainUI to hide the pop-up mask.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.User_Scenario.Grid_UC_Profile_Setting.Visibility = Visibility.Hidden;
            DataCenter._CC_CurFeatures = EnumFeatures.Main;
            BeginAnimateContentReplacement_BackToOriginal(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
            //關閉Pop Up畫面 遮罩傳送
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Gives each control a fresh TranslateTransform and animates its X from minus the width of
        /// Canvas_PopContent to 0, so both slide in from the left. For example, a width of 1920
        /// animates from -1920 to 0.
        /// </summary>
        private void BeginAnimateContentReplacement_BackToOriginal(ContentControl _uc_profile_setting, ContentControl _pop_content)
        {           

            var Translate_pop_content_uc_profile_setting = new TranslateTransform();//split view
            var Translate_pop_content = new TranslateTransform();//PopContent

            _uc_profile_setting.RenderTransform = Translate_pop_content_uc_profile_setting;
            _pop_content.RenderTransform = Translate_pop_content;

            Translate_pop_content_uc_profile_setting.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(-DataCenter.User_Scenario.Canvas_PopContent.ActualWidth, 0));
            Translate_pop_content.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(-DataCenter.User_Scenario.Canvas_PopContent.ActualWidth, 0));
        }

        /// <summary>
        /// Builds a 0.5 s DoubleAnimation whose BackEase (amplitude 0.1, ease-out) overshoots
        /// slightly before settling.
        /// </summary>
        private AnimationTimeline CreateAnimation(double from, double to, EventHandler whenDone = null)
        {
            var aniEase = new BackEase { Amplitude = 0.1, EasingMode = EasingMode.EaseOut };
            var duration = new Duration(TimeSpan.FromSeconds(0.5));

            var aniX = new DoubleAnimation(from, to, duration) { EasingFunction = aniEase };

            // The Completed handler must be attached before Freeze, because a frozen animation can
            // no longer be modified.
            if (whenDone != null)
                aniX.Completed += whenDone;

            aniX.Freeze();
            return aniX;
        }
        /// <summary>
        /// Unlike Close, this does not hide the profile grid or the mask. It syncs profile data,
        /// resets the feature and slides the canvases back.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._Profile_Setting.SyncProfileData();
            DataCenter._CC_CurFeatures = EnumFeatures.Main;
            BeginAnimateContentReplacement_BackToOriginal(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
        }
        /// <summary>
        /// Loaded can fire again when the control re-enters the visual tree. SyncProfileData runs
        /// every time, while the controls are built only on the first call.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter._Profile_Setting.SyncProfileData();
            if (this.List_RadioButton_DIMM == null)
            {
                //Loading DIMM DataBase
                this.List_RadioButton_DIMM = new List<RadioButton>();

                // Reads slots 0 through 7, so CurMemoryInfo must hold at least eight entries. A
                // slot whose iDIMM_ID is 0 or below gets no button.
                for (int i = 0; i < 8; i++)//最多 8 個 DIMM
                {
                    this.MemoryInfo_Buffer = DataCenter.SM_CC_Engine.CurMemoryInfo[i];
                    if (this.MemoryInfo_Buffer.iDIMM_ID > 0)
                    {
                        // Enum.GetName returns null for a value that DIMM_ID does not define, so
                        // unknown IDs are skipped as well.
                        string DimmName = Enum.GetName(typeof(DIMM_ID), MemoryInfo_Buffer.iDIMM_ID);

                        if (DimmName != null)
                        {
                            this.RadioButton_Buffer = new RadioButton();
                            this.RadioButton_Buffer.SetResourceReference(RadioButton.StyleProperty, "Style_RadioButton_60x60");
                            this.RadioButton_Buffer.Content = DimmName;
                            // Tag stores the slot index, not the list position, so RefreshUIData
                            // reads the right CurMemoryInfo entry even when earlier slots are
                            // empty.
                            this.RadioButton_Buffer.Tag = i;
                            this.RadioButton_Buffer.Checked += RadioButton_DIMM_Checked;
                            this.List_RadioButton_DIMM.Add(this.RadioButton_Buffer);
                            this.dockpanel_title.Children.Add(this.List_RadioButton_DIMM[this.List_RadioButton_DIMM.Count - 1]);
                        }
                    }
                }
                //Generate ContentItem
                for (int i = 0; i < Captions.Length; i++)
                {
                    // Size only. The margin that places these borders is set later by
                    // UserControl_LayoutUpdated.
                    this.Border_Container_Name[i] = new Border();
                    this.Border_Container_Name[i].Width = 240;
                    this.Border_Container_Name[i].Height = 80;

                    this.TextBlock_UI_Name[i] = new TextBlock();
                    this.TextBlock_UI_Name[i].Width = 240;
                    this.TextBlock_UI_Name[i].TextWrapping = TextWrapping.Wrap;
                    this.TextBlock_UI_Name[i].SetResourceReference(TextBlock.StyleProperty, "Style_UserScenarioPOP_DramInfo_ItemTitle");
                    this.TextBlock_UI_Name[i].Text = Captions[i];
                    // The negative top margin lifts the text 7 units inside its border.
                    this.TextBlock_UI_Name[i].Margin = new Thickness(0, -7, 0, 0);

                    this.Border_Container_Name[i].Child = this.TextBlock_UI_Name[i];
                    this.Canvas_Main.Children.Add(this.Border_Container_Name[i]);

                    this.Border_Container_Value[i] = new Border();
                    this.Border_Container_Value[i].Width = 544;
                    this.Border_Container_Value[i].Height = 40;

                    this.TextBlock_UI_Value[i] = new TextBlock();
                    this.TextBlock_UI_Value[i].Width = 544;
                    this.TextBlock_UI_Value[i].TextWrapping = TextWrapping.Wrap;
                    this.TextBlock_UI_Value[i].TextTrimming = TextTrimming.CharacterEllipsis;
                    this.TextBlock_UI_Value[i].SetResourceReference(TextBlock.StyleProperty, "Style_UserScenarioPOP_SysFan_ItemUnit");
                    this.TextBlock_UI_Value[i].Margin = new Thickness(0, -7, 0, 0);

                    this.Border_Container_Value[i].Child = this.TextBlock_UI_Value[i];
                    this.Canvas_Main.Children.Add(this.Border_Container_Value[i]);
                }

                // Stripes start at y = 358 + i × 160, giving 358, 518, 678, 838 and 998. These
                // match table rows 1, 3, 5, 7 and 9 (278 + row × 80), and x = 820 matches the left
                // edge of column 0.
                for (int i = 0; i < 5; i++)
                {
                    this.Array_Rect_Color[i] = new Rectangle();
                    this.Array_Rect_Color[i].Width = 1800;
                    this.Array_Rect_Color[i].Height = 80;
                    this.Array_Rect_Color[i].Margin = new Thickness(595+225, 358 + i * (160), 0, 0);
                    this.Array_Rect_Color[i].Fill = new SolidColorBrush(Color.FromRgb(72, 90, 135));
                    this.Array_Rect_Color[i].Opacity = 0.1;
                    this.Canvas_Main.Children.Add(this.Array_Rect_Color[i]);
                }
                //Generate SPD Table
                for (int i = 0; i < 11; i++)
                {
                    // Each cell sits at x = 820 + j × 260 and y = 278 + i × 80. For example, row
                    // 2, column 3 is at (1600, 438).
                    this.Border_Container_Table[i] = new Border[6];
                    this.Array_Label_Table[i] = new TextBlock[6];

                    for (int j = 0; j < 6; j++)
                    {
                        this.Border_Container_Table[i][j] = new Border();
                        this.Border_Container_Table[i][j].Width = 260;
                        this.Border_Container_Table[i][j].Height = 80;
                        this.Border_Container_Table[i][j].Margin = new Thickness(595 + j * 260+225, 278 + i * 80, 0, 0);
                        this.Border_Container_Table[i][j].HorizontalAlignment = HorizontalAlignment.Center;
                        this.Border_Container_Table[i][j].VerticalAlignment = VerticalAlignment.Center;

                        this.Array_Label_Table[i][j] = new TextBlock();
                        this.Array_Label_Table[i][j].SetResourceReference(TextBlock.StyleProperty, "Style_UserScenarioPOP_DramInfo_TableContent");
                        this.Array_Label_Table[i][j].VerticalAlignment = VerticalAlignment.Center;
                        this.Array_Label_Table[i][j].HorizontalAlignment = HorizontalAlignment.Center;

                        // Every cell starts with the content style. The top-left cell, the
                        // column-0 cell of row 1, and the other header cells of row 0 and column 0
                        // are then restyled.
                        if (i == 0 && j == 0)
                            this.Array_Label_Table[i][j].SetResourceReference(TextBlock.StyleProperty, "Style_UserScenarioPOP_DramInfo_TableFeild_First");
                        else if (i == 1 && j == 0)
                            this.Array_Label_Table[i][j].SetResourceReference(TextBlock.StyleProperty, "Style_UserScenarioPOP_DramInfo_TableContent_First");
                        else if ((i == 0 || j == 0))
                            this.Array_Label_Table[i][j].SetResourceReference(TextBlock.StyleProperty, "Style_UserScenarioPOP_DramInfo_TableFeild");

                        this.Border_Container_Table[i][j].Child = this.Array_Label_Table[i][j];
                        this.Canvas_Main.Children.Add(this.Border_Container_Table[i][j]);
                    }
                }

                // Checking the first button fires RadioButton_DIMM_Checked, which fills the panel.
                // When no slot produced a button, the list is empty and nothing is checked.
                if (this.List_RadioButton_DIMM.Count > 0)
                    this.List_RadioButton_DIMM[0].IsChecked = true;
                // Subscribed once the controls exist, so the next layout pass can place the
                // caption/value rows.
                this.LayoutUpdated += UserControl_LayoutUpdated;
            }        
        }
        /// <summary>
        /// Stacks the rows from y = 280, advancing by the value border's ActualHeight plus 45. With
        /// the 40-unit borders the rows land at 280, 365, 450, 535, 620, 705 and 790.
        /// </summary>
        private void UserControl_LayoutUpdated(object sender, EventArgs e)//Setting Contents Location
        {
            double LayoutOffset=280;
            for (int i = 0; i < Captions.Length; i++)
            {
                this.Border_Container_Name[i].Margin = new Thickness(30, LayoutOffset, 0, 0);
                this.Border_Container_Value[i].Margin = new Thickness(276, LayoutOffset, 0, 0);
                LayoutOffset += this.Border_Container_Value[i].ActualHeight;
                LayoutOffset += 45;//space 45
            }
            // Unsubscribes itself so it runs once per subscription. RefreshUIData adds it again.
            this.LayoutUpdated -= UserControl_LayoutUpdated;
        }
        private void RadioButton_DIMM_Checked(object sender, RoutedEventArgs e)
        {
            // Tag holds the boxed slot index set when the button was created.
            this.DIMM_Index = Convert.ToInt32((sender as RadioButton).Tag);
            RefreshUIData(DIMM_Index);
        }
        /// <summary>
        /// Decodes the bytes before the first zero as UTF-8. With no zero the whole array is used,
        /// and a leading zero gives an empty string.
        /// </summary>
        private string CurZeroStr(byte[] ByteBuffer)
        {
            int i=0;
            for (i = 0; i < ByteBuffer.Length; i++)
                if (ByteBuffer[i] == 0)
                    break;
            return Encoding.UTF8.GetString(ByteBuffer, 0, i);
        }
        /// <summary>
        /// Returns an empty string when every byte is zero, and also for an empty array. Otherwise
        /// it writes each byte, zeros included, as two uppercase hex digits: {0x1A, 0x00, 0x2B}
        /// gives "1A002B".
        /// </summary>
        private string CurZeroStr_HEX(byte[] ByteBuffer)
        {
            int ZeroBytes = 0;
            string DataBuffer = "";
            for (int i = 0; i < ByteBuffer.Length; i++)
                if (ByteBuffer[i] == 0)
                    ZeroBytes ++;

            if (ZeroBytes == ByteBuffer.Length)
                return "";
            else
            {
                for (int i = 0; i < ByteBuffer.Length; i++)
                    DataBuffer += string.Format(DataCenter.TheCulture, "{0:X2}", ByteBuffer[i]);
                return DataBuffer;
            }
        }
        private void RefreshUIData(int Select_DIMM_Index)
        {
            this.MemoryInfo_Buffer = DataCenter.SM_CC_Engine.CurMemoryInfo[Select_DIMM_Index];

            // The byte is written as two hex digits and parsed back in base 16, which gives the
            // same number (0x0C gives "0C", then 12). That number is then looked up as a DDRTypeID
            // name.
            string DDRTypeBuffer = Enum.GetName(typeof(DDRTypeID), Convert.ToInt32(this.MemoryInfo_Buffer.byDDRTypeID.ToString("X2", DataCenter.TheCulture), 16));
            this.TextBlock_UI_Value[0].Text = DDRTypeBuffer;

            // Sizes above 512 MB also show the value divided by 1024, so 8192 shows as "8192
            // MBytes (8 GB)".
            if (this.MemoryInfo_Buffer.byDDRSize > 512)
                this.TextBlock_UI_Value[1].Text = String.Format(DataCenter.TheCulture, "{0} MBytes ({1} GB)", this.MemoryInfo_Buffer.byDDRSize, this.MemoryInfo_Buffer.byDDRSize / 1024);
            else
                this.TextBlock_UI_Value[1].Text = String.Format(DataCenter.TheCulture, "{0} MBytes", this.MemoryInfo_Buffer.byDDRSize);
            // The manufacturer length comes from pbManufacturerLenth rather than from a zero
            // terminator.
            this.TextBlock_UI_Value[2].Text =Encoding.UTF8.GetString(this.MemoryInfo_Buffer.pbManufacturer,0,this.MemoryInfo_Buffer.pbManufacturerLenth);

            // Shows the full name as a tooltip only when its measured width is greater than the
            // block's 544-unit width.
            if (this.MeasureString(TextBlock_UI_Value[2], TextBlock_UI_Value[2].Text).Width > TextBlock_UI_Value[2].Width)
                this.TextBlock_UI_Value[2].ToolTip = this.TextBlock_UI_Value[2].Text;
            else
                this.TextBlock_UI_Value[2].ToolTip = null;

            this.TextBlock_UI_Value[3].Text = CurZeroStr(this.MemoryInfo_Buffer.pbPartNumber);
            // The bandwidth value is doubled, so 1600 is shown as "<type>-3200 MT/s".
            this.TextBlock_UI_Value[4].Text = String.Format(DataCenter.TheCulture, "{0}-{1} MT/s", DDRTypeBuffer, this.MemoryInfo_Buffer.iMaxBandwidth * 2);
            this.TextBlock_UI_Value[5].Text = CurZeroStr_HEX(this.MemoryInfo_Buffer.pbSerialNumber);
            // Byte 1 comes before byte 0, both in hex. The all-zero result "00/00" is cleared
            // below.
            this.TextBlock_UI_Value[6].Text = String.Format(DataCenter.TheCulture, "{0:X2}/{1:X2}", this.MemoryInfo_Buffer.pbYearWeek[1], this.MemoryInfo_Buffer.pbYearWeek[0]);

            if (this.TextBlock_UI_Value[6].Text.Equals("00/00"))
                this.TextBlock_UI_Value[6].Text = "";

            // Subscribes again so the rows are placed once more after the new text has been laid
            // out.
            this.LayoutUpdated += UserControl_LayoutUpdated;

            this.CurSPDIndex = 1;
            // Shows at most the last five entries. With SPDTableSize 7, StartIndex is 2 and
            // entries 2–6 go to columns 1–5. With a size of 3 or less, it starts at 0.
            this.StartIndex = this.MemoryInfo_Buffer.SPDTableSize >= 5 ? this.MemoryInfo_Buffer.SPDTableSize - 5 : 0;
            // A table of 3 entries gives 3 × 260 + 260 = 1040. Five or more entries give 1300 +
            // 260 = 1560.
            this.RectWidth = this.StartIndex == 0 ? this.MemoryInfo_Buffer.SPDTableSize * 260 : 1300;
            this.RectWidth += 260;

            for (int i = 0; i < 5; i++)
                this.Array_Rect_Color[i].Width = 1800;

            // Clears every cell, labels included, so nothing from the previously selected DIMM
            // remains.
            for (int i = 0; i < this.Array_Label_Table.Length; i++)
                for (int j = 0; j < this.Array_Label_Table[i].Length; j++)
                    this.Array_Label_Table[i][j].Text = "";

            for (int StyleIndex = StartIndex; StyleIndex < this.MemoryInfo_Buffer.SPDTableSize; StyleIndex++)
            {
                this.SPD_Buffer = this.MemoryInfo_Buffer.SPDTable[StyleIndex];
                // Entries whose iCaption is above 20 are headed "XMP-", the others "JEDEC#",
                // followed by the number.
                this.Array_Label_Table[0][CurSPDIndex].Text = (this.SPD_Buffer.iCaption > 20 ? "XMP-" : "JEDEC#") + this.SPD_Buffer.iCaption.ToString(DataCenter.TheCulture);
                this.Array_Label_Table[1][0].Text = this.TryFindResource("T_Speed") as string;
                // The string is already formatted before it reaches String.Format, so the {0:0}
                // placeholder only inserts it.
                this.Array_Label_Table[1][CurSPDIndex].Text = String.Format(DataCenter.TheCulture, "{0:0} MT/s", (this.SPD_Buffer.iFrequency * 2).ToString(DataCenter.TheCulture));
                // Each entry restarts at row 2, below the header and speed rows. Up to nine
                // positive timing values then fill rows 2–10, which is exactly the table's eleven
                // rows. Later entries overwrite the column-0 label of any row they reach.
                CurRows = 2;
                if (this.SPD_Buffer.iCASLatency > 0)
                {
                    this.Array_Label_Table[CurRows][0].Text = "tCL";
                    this.Array_Label_Table[CurRows][CurSPDIndex].Text = this.SPD_Buffer.iCASLatency.ToString(DataCenter.TheCulture);
                    CurRows++;
                }
                if (this.SPD_Buffer.iRAStoCAS > 0)
                {
                    this.Array_Label_Table[CurRows][0].Text = "tRCD";
                    this.Array_Label_Table[CurRows][CurSPDIndex].Text = this.SPD_Buffer.iRAStoCAS.ToString(DataCenter.TheCulture);
                    CurRows++;
                }
                if (this.SPD_Buffer.iRASPrecharge > 0)
                {
                    this.Array_Label_Table[CurRows][0].Text = "tRP";
                    this.Array_Label_Table[CurRows][CurSPDIndex].Text = this.SPD_Buffer.iRASPrecharge.ToString(DataCenter.TheCulture);
                    CurRows++;
                }
                if (this.SPD_Buffer.iTRAS > 0)
                {
                    this.Array_Label_Table[CurRows][0].Text = "tRAS";
                    this.Array_Label_Table[CurRows][CurSPDIndex].Text = this.SPD_Buffer.iTRAS.ToString(DataCenter.TheCulture);
                    CurRows++;
                }
                if (this.SPD_Buffer.iTRC > 0)
                {
                    this.Array_Label_Table[CurRows][0].Text = "tRC";
                    this.Array_Label_Table[CurRows][CurSPDIndex].Text = this.SPD_Buffer.iTRC.ToString(DataCenter.TheCulture);
                    CurRows++;
                }
                if (this.SPD_Buffer.iTRFC > 0)
                {
                    this.Array_Label_Table[CurRows][0].Text = "tRFC";
                    this.Array_Label_Table[CurRows][CurSPDIndex].Text = this.SPD_Buffer.iTRFC.ToString(DataCenter.TheCulture);
                    CurRows++;
                }
                if (this.SPD_Buffer.iTFAW > 0)
                {
                    this.Array_Label_Table[CurRows][0].Text = "tFAW";
                    this.Array_Label_Table[CurRows][CurSPDIndex].Text = this.SPD_Buffer.iTFAW.ToString(DataCenter.TheCulture);
                    CurRows++;
                }
                if (this.SPD_Buffer.iTRRD > 0)
                {
                    this.Array_Label_Table[CurRows][0].Text = "tRD";
                    this.Array_Label_Table[CurRows][CurSPDIndex].Text = this.SPD_Buffer.iTRRD.ToString(DataCenter.TheCulture);
                    CurRows++;
                }
                if (this.SPD_Buffer.iTWR > 0)
                {
                    this.Array_Label_Table[CurRows][0].Text = "tWR";
                    this.Array_Label_Table[CurRows][CurSPDIndex].Text = this.SPD_Buffer.iTWR.ToString(DataCenter.TheCulture);
                    CurRows++;
                }
                CurSPDIndex++;
            }
            // Checks odd rows 1, 3, 5, 7 and 9, and shows stripe i/2 when CurRows exceeds that
            // row. For example, CurRows 6 shows stripes 0–2 and hides stripes 3 and 4.
            for (int i = 1; i < 10; i += 2)
            {
                if (this.CurRows > i)
                    this.Array_Rect_Color[i / 2].Visibility = Visibility.Visible;
                else
                    this.Array_Rect_Color[i / 2].Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Measures the text as a single unwrapped line using the block's typeface and font size at
        /// 1 pixel per DIP. The returned width is compared against the block width to decide on the
        /// tooltip.
        /// </summary>
        private Size MeasureString(TextBlock _TextBlock, string xx)
        {
            var formattedText = new FormattedText(
                                                xx, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                                                new Typeface(_TextBlock.FontFamily, _TextBlock.FontStyle, _TextBlock.FontWeight, _TextBlock.FontStretch),
                                                _TextBlock.FontSize, Brushes.Black, new NumberSubstitution(), 1);

            return new Size(formattedText.Width, formattedText.Height);
        }
    }
}
