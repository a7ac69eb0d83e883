/*
 * Shows the memory details of one installed DIMM in a pop-up panel and slides that panel away when
 * the user closes it or goes back. On the first load it builds one radio button per occupied DIMM
 * slot, a caption/value pair per detail row, and a 10×6 grid of timing cells with striped
 * backgrounds, all placed on Canvas_Main by margin. Checking a button passes the slot index in its
 * Tag to RefreshUIData, which fills the values and the timing table from
 * DataCenter.SM_CC_Engine.CurMemoryInfo. The caption/value rows are positioned afterwards by a
 * one-shot LayoutUpdated handler, because their offsets depend on measured heights.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Text;

using CS_CommonAPI;
using CS_CommonAPI.GlobalVariable;


namespace UC_Dynamic
{
    public partial class UC_CC_DRAM_Info : UserControl
    {
        /// <summary>
        /// Created only on the first Loaded; its being non-null is what stops the UI from being
        /// built again when the control is loaded a second time.
        /// </summary>
        List<RadioButton> List_RadioButton_DIMM = null;
        int DIMM_Index = 0;
        private RadioButton RadioButton_Buffer = null;


        /// <summary>
        /// Sized to Captions.Length in the constructor, so row K of the caption column and of the
        /// value column share an index with Captions[K].
        /// </summary>
        private TextBlock[] TextBlock_UI_Name = null;
        private TextBlock[] TextBlock_UI_Value = null;
        private Border[] Border_Container_Name = new Border[10];
        private Border[] Border_Container_Value = new Border[10];


        /// <summary>
        /// Timing table cells as [row][column]: row 0 holds the column headers, column 0 holds the
        /// row labels, and columns 1 to 5 hold up to five SPD entries.
        /// </summary>
        private Border[][] Border_Container_Table = new Border[10][];
        private TextBlock[][] Array_Label_Table = new TextBlock[10][];
        /// <summary>
        /// Background stripes, one behind each odd table row (1, 3, 5, 7 and 9).
        /// </summary>
        private System.Windows.Shapes.Rectangle[] Array_Rect_Color = new System.Windows.Shapes.Rectangle[5];

        private Struct_MemoryInfo MemoryInfo_Buffer;
        private Struct_SPD SPD_Buffer;

        private string[] Captions;
        private int StartIndex;
        private double RectWidth = 200;
        private int CurSPDIndex = 0;
        private int CurRows = 2;

        public UC_CC_DRAM_Info()
        {
            InitializeComponent();


            // The order of these captions fixes the meaning of each index in TextBlock_UI_Value
            // that RefreshUIData writes to.
            Captions = new string[] {
              (this.TryFindResource("T_Type") as string),
              (this.TryFindResource("T_Size") as string),
              (this.TryFindResource("T_Manufacturer") as string),
              (this.TryFindResource("T_PartNo") as string),
              (this.TryFindResource("T_Speed") as string),
              (this.TryFindResource("T_SerialNo") as string),
              (this.TryFindResource("T_WeekYear") as string)
            };

            TextBlock_UI_Name = new TextBlock[Captions.Length];
            TextBlock_UI_Value = new TextBlock[Captions.Length];
        }

        /// <summary>
        /// Hides the profile setting grid, returns the current feature to Main and slides the
        /// pop-up content back into place.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.User_Scenario.Grid_UC_Profile_Setting.Visibility = System.Windows.Visibility.Collapsed;
            DataCenter._CC_CurFeatures = EnumFeatures.Main;
            BeginAnimateContentReplacement_BackToOriginal(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
        }

        //close pop window
        private void BeginAnimateContentReplacement_BackToOriginal(ContentControl _uc_profile_setting, ContentControl _pop_content)
        {
            // Fresh transforms are assigned on every call, so each run starts from a new offset
            // rather than from a transform left by an earlier animation.
            var _translateTransform2 = new System.Windows.Media.TranslateTransform();
            var _translateTransform = new System.Windows.Media.TranslateTransform();

            // 設置初始轉換
            _uc_profile_setting.RenderTransform = _translateTransform;
            _pop_content.RenderTransform = _translateTransform2;

            // 開始動畫
            _translateTransform.BeginAnimation(System.Windows.Media.TranslateTransform.XProperty, CreateAnimation(-DataCenter.User_Scenario.Canvas_PopContent.ActualWidth, 0));
            _translateTransform2.BeginAnimation(System.Windows.Media.TranslateTransform.XProperty, CreateAnimation(-DataCenter.User_Scenario.Canvas_PopContent.ActualWidth, 0));
        }

        /// <summary>
        /// Builds a frozen 0.5 second animation with a slight overshoot (BackEase, amplitude 0.1)
        /// that eases out; any Completed handler is attached before Freeze because a frozen
        /// animation can no longer be modified.
        /// </summary>
        private AnimationTimeline CreateAnimation(double from, double to, EventHandler whenDone = null)
        {
            var easingFunction = new BackEase
            {
                Amplitude = 0.1,
                EasingMode = EasingMode.EaseOut
            };

            var duration = new Duration(TimeSpan.FromSeconds(0.5)); // 动画持续时间
            var animation = new DoubleAnimation(from, to, duration)
            {
                EasingFunction = easingFunction
            };

            if (whenDone != null)
                animation.Completed += whenDone;

            animation.Freeze();
            return animation;
        }

        /// <summary>
        /// Unlike the close button, this syncs the profile data first and leaves
        /// Grid_UC_Profile_Setting visible.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._Profile_Setting.SyncProfileData();
            DataCenter._CC_CurFeatures = EnumFeatures.Main;
            BeginAnimateContentReplacement_BackToOriginal(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on every load, while the UI below is built only once.
            DataCenter._Profile_Setting.SyncProfileData();

  


            if (List_RadioButton_DIMM == null)
            {

                //Generate Buttons
                List_RadioButton_DIMM = new List<RadioButton>();
                // Scans the eight memory slots; the loop index, not the position in the list, is
                // kept in Tag so that the click handler can read CurMemoryInfo for the same slot.
                for (int i = 0; i < 8; i++)
                {
                    MemoryInfo_Buffer = DataCenter.SM_CC_Engine.CurMemoryInfo[i];
                    // Slots with an ID of zero or below are treated as empty and get no button.
                    if (MemoryInfo_Buffer.iDIMM_ID <= 0)
                        continue;

                    // Enum.GetName returns null for an ID that DIMM_ID does not define, so such
                    // slots get no button either.
                    string _buffer = Enum.GetName(typeof(DIMM_ID), MemoryInfo_Buffer.iDIMM_ID);
                    if (_buffer != null)
                    {
                        RadioButton_Buffer = new RadioButton();
                        RadioButton_Buffer.Style = this.TryFindResource("Style_RadioButton_60x60") as Style;
                        RadioButton_Buffer.Content = _buffer;
                        RadioButton_Buffer.Tag = i;
                        RadioButton_Buffer.Checked += RadioButton_DIMM_Checked;
                        List_RadioButton_DIMM.Add(RadioButton_Buffer);
                        this.dockpanel_title.Children.Add(List_RadioButton_DIMM[List_RadioButton_DIMM.Count - 1]);
                    }
                }

               
                //Generate TextBlock

                for (int K = 0; K < Captions.Length; K++)
                {
                    // The name and value borders get no margin here; UserControl_LayoutUpdated
                    // places them once their sizes are known.
                    Border_Container_Name[K] = new Border();
                    Border_Container_Name[K].Width = 240;
                    Border_Container_Name[K].Height = 80;
                    TextBlock_UI_Name[K] = new TextBlock();
                    TextBlock_UI_Name[K].Width = 240;
                    TextBlock_UI_Name[K].Height = 85;
                    TextBlock_UI_Name[K].TextWrapping = TextWrapping.Wrap;
                    TextBlock_UI_Name[K].Style = this.TryFindResource("Style_UserScenarioPOP_DramInfo_ItemTitle") as Style;
                    TextBlock_UI_Name[K].Text = Captions[K];
                    TextBlock_UI_Name[K].Margin = new Thickness(0, -7, 0, 0);

                    Border_Container_Name[K].Child = TextBlock_UI_Name[K];
                    this.Canvas_Main.Children.Add(Border_Container_Name[K]);


                    Border_Container_Value[K] = new Border();
                    Border_Container_Value[K].Width = 544;
                    Border_Container_Value[K].Height = 40;
                    TextBlock_UI_Value[K] = new TextBlock();
                    TextBlock_UI_Value[K].Width = 544;
                    TextBlock_UI_Value[K].Height = 40;
                    TextBlock_UI_Value[K].TextWrapping = TextWrapping.Wrap;
                    TextBlock_UI_Value[K].Style = this.TryFindResource("Style_UserScenarioPOP_SysFan_ItemUnit") as Style;
                    TextBlock_UI_Value[K].Margin = new Thickness(0, -7, 0, 0);
                    Border_Container_Value[K].Child = TextBlock_UI_Value[K];
                    this.Canvas_Main.Children.Add(Border_Container_Value[K]);
                }


                //Generate Table Content
                for (int i = 0; i < 5; i++)
                {
                    // Stripe i begins at 358 + i×160, which is the top of table row 2i+1 (278 +
                    // row×80), so the stripes cover rows 1, 3, 5, 7 and 9; for example stripe 1
                    // starts at 518, which is row 3.
                    Array_Rect_Color[i] = new System.Windows.Shapes.Rectangle();
                    Array_Rect_Color[i].Width = (200 * 9);
                    Array_Rect_Color[i].Height = 80;
                    Array_Rect_Color[i].Margin = new Thickness(820, (358 + (i * 160)), 0, 0);
                    Array_Rect_Color[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(72, 90, 135));
                    Array_Rect_Color[i].Opacity = 0.1;
                    this.Canvas_Main.Children.Add(Array_Rect_Color[i]);
                }

                for (int i = 0; i < 10; i++)
                {
                    Border_Container_Table[i] = new Border[6];
                    Array_Label_Table[i] = new TextBlock[6];
                    for (int k = 0; k < 6; k++)
                    {
                        Border_Container_Table[i][k] = new Border();
                        Border_Container_Table[i][k].Width = 260;
                        Border_Container_Table[i][k].Height = 80;
                        // Each cell is 260×80, with column k starting at 820 + k×260 and row i at
                        // 278 + i×80, giving a grid with no gaps.
                        Border_Container_Table[i][k].Margin = new Thickness(820 + (k * 260), 278 + (i * 80), 0, 0);
                        Border_Container_Table[i][k].HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                        Border_Container_Table[i][k].VerticalAlignment = System.Windows.VerticalAlignment.Center;

                        Array_Label_Table[i][k] = new TextBlock();
                        Array_Label_Table[i][k].Style = this.TryFindResource("Style_UserScenarioPOP_DramInfo_TableContent") as Style;
                        Array_Label_Table[i][k].VerticalAlignment = VerticalAlignment.Center;
                        Array_Label_Table[i][k].HorizontalAlignment = HorizontalAlignment.Center;
                        // The top-left cell, the first cell of row 1, the other header and label
                        // cells, and the data cells each get their own style.
                        if (i == 0 && k == 0)
                        {
                            Array_Label_Table[i][k].Style = this.TryFindResource("Style_UserScenarioPOP_DramInfo_TableFeild_First") as Style;
                        }
                        else if (i == 1 && k == 0)
                        {
                            Array_Label_Table[i][k].Style = this.TryFindResource("Style_UserScenarioPOP_DramInfo_TableContent_First") as Style;
                        }
                        else if (i == 0 || k == 0)
                        {
                            Array_Label_Table[i][k].Style = this.TryFindResource("Style_UserScenarioPOP_DramInfo_TableFeild") as Style;
                        }

                        Border_Container_Table[i][k].Child = Array_Label_Table[i][k];
                        this.Canvas_Main.Children.Add(Border_Container_Table[i][k]);
                    }
                }

                // Checking the first button raises Checked, which fills the panel through
                // RefreshUIData before the first layout pass.
                List_RadioButton_DIMM[0].IsChecked = true;
                // Together with the subscription inside RefreshUIData this adds the handler twice;
                // each run of the handler removes one of them, since delegates for the same method
                // and target compare equal.
                this.LayoutUpdated += new EventHandler(UserControl_LayoutUpdated);
            }
        }

        /// <summary>
        /// Stacks the caption/value rows from y = 280, moving each row down by the measured height
        /// of its value border plus 45. With the fixed height of 40 the rows start at 280, 365, 450
        /// and so on. It waits for a layout pass because ActualHeight is zero until the control has
        /// been measured, and it unsubscribes at once so it does not run on every later layout.
        /// </summary>
        void UserControl_LayoutUpdated(object sender, EventArgs e)
        {
            double _pos_y = (276 + 4);
            //調整value的座標
            for (int i = 0; i < Captions.Length; i++)
            {
                Border_Container_Name[i].Margin = new Thickness(30, _pos_y, 0, 0);
                Border_Container_Value[i].Margin = new Thickness(276, _pos_y, 0, 0);
                _pos_y += Border_Container_Value[i].ActualHeight;
                _pos_y += 45;
            }
            this.LayoutUpdated -= new EventHandler(UserControl_LayoutUpdated);
        }

        private void RadioButton_DIMM_Checked(object sender, RoutedEventArgs e)
        {
            // Tag holds the CurMemoryInfo slot index set when the button was created.
            DIMM_Index = Convert.ToInt32((sender as RadioButton).Tag);
            RefreshUIData(DIMM_Index);
        }

        /// <summary>
        /// Decodes the bytes as UTF-8 up to the first zero byte, or the whole array if there is
        /// none; for example {0x41, 0x42, 0x00, 0x43} gives "AB".
        /// </summary>
        private string CurZeroStr(byte[] ByteBuffer)
        {
            int Index = 0;
            Index = 0;
            for (; Index < ByteBuffer.Length; Index++)
            {
                if (ByteBuffer[Index] == 0x00)
                {
                    break;
                }
            }
            return (System.Text.Encoding.UTF8.GetString(ByteBuffer, 0, Index));
        }

        /// <summary>
        /// Turns every byte, zeros included, into two uppercase hex digits, for example {0x00,
        /// 0x1A} gives "001A". An array that is all zeros, or empty (0 zeros equals length 0),
        /// gives "".
        /// </summary>
        private string CurZeroStr_HEX(byte[] ByteBuffer)
        {
            int Zero_Count = 0;
            string strBuf = "";

            for (int i = 0; i < ByteBuffer.Length; i++)
            {
                if (ByteBuffer[i] == 0x00)
                {
                    Zero_Count++;
                }
            }

            if (Zero_Count == ByteBuffer.Length)
            {
                return "";
            }

            for (int i = 0; i < ByteBuffer.Length; i++)
            {
                strBuf = strBuf + string.Format(DataCenter.TheCulture, "{0:X2}", ByteBuffer[i]);
            }

            return strBuf;
        }



        /// <summary>
        /// Fills the seven value rows and the timing table for the slot given as the index into
        /// CurMemoryInfo.
        /// </summary>
        private void RefreshUIData(int Select_DIMM_Index)
        {
      
            MemoryInfo_Buffer = DataCenter.SM_CC_Engine.CurMemoryInfo[Select_DIMM_Index];
            // Formatting the ID as hex and parsing it back in base 16 returns the same number
            // (0x1A gives "1A" gives 26), which is then looked up by name in DDRTypeID.
            string _buffer_DDRType = Enum.GetName(typeof(DDRTypeID), Convert.ToInt32(MemoryInfo_Buffer.byDDRTypeID.ToString("X2", DataCenter.TheCulture), 16));
         
            TextBlock_UI_Value[0].Text = _buffer_DDRType;
            // Sizes above 512 MB also show a GB figure, for example 8192 gives "8192 MBytes (8
            // GB)".
            if (MemoryInfo_Buffer.byDDRSize > 512)
                TextBlock_UI_Value[1].Text = string.Format(DataCenter.TheCulture, "{0} MBytes ({1} GB)", MemoryInfo_Buffer.byDDRSize, (MemoryInfo_Buffer.byDDRSize / 1024));
            else
                TextBlock_UI_Value[1].Text = string.Format(DataCenter.TheCulture, "{0} MBytes", MemoryInfo_Buffer.byDDRSize);

            // The manufacturer uses its stored length, while the part number ends at the first
            // zero byte.
            TextBlock_UI_Value[2].Text = Encoding.UTF8.GetString(MemoryInfo_Buffer.pbManufacturer, 0, MemoryInfo_Buffer.pbManufacturerLenth); 
            TextBlock_UI_Value[3].Text = CurZeroStr(MemoryInfo_Buffer.pbPartNumber);
            // The figure after the dash is twice iMaxBandwidth, for example 1600 gives
            // "<type>-3200 (1600MHz)".
            TextBlock_UI_Value[4].Text = string.Format(DataCenter.TheCulture, "{0}-{1} ({2}MHz)", _buffer_DDRType, MemoryInfo_Buffer.iMaxBandwidth * 2, MemoryInfo_Buffer.iMaxBandwidth);
            TextBlock_UI_Value[5].Text = CurZeroStr_HEX(MemoryInfo_Buffer.pbSerialNumber);
            // Byte 1 is shown before byte 0, each as two hex digits, and a value of "00/00" is
            // left blank.
            TextBlock_UI_Value[6].Text = string.Format(DataCenter.TheCulture, "{0:X2}/{1:X2}", MemoryInfo_Buffer.pbYearWeek[1], MemoryInfo_Buffer.pbYearWeek[0]);
            if (TextBlock_UI_Value[6].Text.Equals("00/00")) { TextBlock_UI_Value[6].Text = ""; }


            //UI位置調整
            this.LayoutUpdated += new EventHandler(UserControl_LayoutUpdated);

            // Column 0 holds the labels, so SPD entries start in column 1.
            CurSPDIndex = 1;
            // Only the last five SPD entries fit into columns 1 to 5; for example a table size of
            // 7 gives StartIndex 2, so entries 2 to 6 are shown, while a size of 3 shows entries 0
            // to 2.
            StartIndex = (MemoryInfo_Buffer.SPDTableSize >= 5) ? (MemoryInfo_Buffer.SPDTableSize - 5) : 0;
            RectWidth = (StartIndex == 0) ? ((MemoryInfo_Buffer.SPDTableSize) * 260) : (5 * 260);
            RectWidth += 260;
            for (int i = 0; i < 5; i++)
            {
                // Puts each stripe back to its full 1800 width when a new DIMM is shown.
                Array_Rect_Color[i].Width = (200 * 9);
            }
            // Clears every cell, so values from the DIMM shown before do not remain in columns or
            // rows that this DIMM does not fill.
            for (int r = 0; r < Array_Label_Table.Length; r++)
            {
                for (int c = 0; c < Array_Label_Table[r].Length; c++)
                {
                    Array_Label_Table[r][c].Text = "";
                }
            }
            for (int i = StartIndex; i < MemoryInfo_Buffer.SPDTableSize; i++)
            {
                SPD_Buffer = MemoryInfo_Buffer.SPDTable[i];
                // Captions above 20 are labelled as XMP profiles and the rest as JEDEC entries,
                // for example 22 gives "XMP-22" and 3 gives "JEDEC#3".
                Array_Label_Table[0][CurSPDIndex].Text = ((SPD_Buffer.iCaption > 20) ? "XMP-" : "JEDEC#") + SPD_Buffer.iCaption.ToString(DataCenter.TheCulture);
                Array_Label_Table[1][0].Text = (this.TryFindResource("T_Speed") as string);
                Array_Label_Table[1][CurSPDIndex].Text = string.Format(DataCenter.TheCulture, "{0:0} MHz", SPD_Buffer.iFrequency.ToString(DataCenter.TheCulture));
                // Rows are counted again from 2 for each entry, and zero timings are skipped, so
                // the rows stay packed together. Each entry writes the labels in column 0 again,
                // so the labels show the timings of the last entry shown.
                CurRows = 2;
                if (SPD_Buffer.iCASLatency > 0)
                {
                    Array_Label_Table[CurRows][0].Text = "tCL";
                    Array_Label_Table[CurRows][CurSPDIndex].Text = SPD_Buffer.iCASLatency.ToString(DataCenter.TheCulture);
                    CurRows++;
                }

                if (SPD_Buffer.iRAStoCAS > 0)
                {
                    Array_Label_Table[CurRows][0].Text = "tRCD";
                    Array_Label_Table[CurRows][CurSPDIndex].Text = SPD_Buffer.iRAStoCAS.ToString(DataCenter.TheCulture);
                    CurRows++;
                }

                if (SPD_Buffer.iRASPrecharge > 0)
                {
                    Array_Label_Table[CurRows][0].Text = "tRP";
                    Array_Label_Table[CurRows][CurSPDIndex].Text = SPD_Buffer.iRASPrecharge.ToString(DataCenter.TheCulture);
                    CurRows++;
                }

                if (SPD_Buffer.iTRAS > 0)
                {
                    Array_Label_Table[CurRows][0].Text = "tRAS";
                    Array_Label_Table[CurRows][CurSPDIndex].Text = SPD_Buffer.iTRAS.ToString(DataCenter.TheCulture);
                    CurRows++;
                }
                
                if (SPD_Buffer.iTRC > 0)
                {
                    Array_Label_Table[CurRows][0].Text = "tRC";
                    Array_Label_Table[CurRows][CurSPDIndex].Text = SPD_Buffer.iTRC.ToString(DataCenter.TheCulture);
                    CurRows++;
                }
                     
                if (SPD_Buffer.iTRFC > 0)
                {
                    Array_Label_Table[CurRows][0].Text = "tRFC";
                    Array_Label_Table[CurRows][CurSPDIndex].Text = SPD_Buffer.iTRFC.ToString(DataCenter.TheCulture);
                    CurRows++;
                }              
                
                if (SPD_Buffer.iTFAW > 0)
                {
                    Array_Label_Table[CurRows][0].Text = "tFAW";
                    Array_Label_Table[CurRows][CurSPDIndex].Text = SPD_Buffer.iTFAW.ToString(DataCenter.TheCulture);
                    CurRows++;
                }           
                
                if (SPD_Buffer.iTRRD > 0)
                {
                    Array_Label_Table[CurRows][0].Text = "tRD";
                    Array_Label_Table[CurRows][CurSPDIndex].Text = SPD_Buffer.iTRRD.ToString(DataCenter.TheCulture);
                    CurRows++;
                }
                
                // There are eight timings before tWR, filling rows 2 to 9 at most, so without the
                // bound a ninth would go past the last row (index 10 of 10).
                if (SPD_Buffer.iTWR > 0 && CurRows < Array_Label_Table.Length)
                {
                    Array_Label_Table[CurRows][0].Text = "tWR";
                    Array_Label_Table[CurRows][CurSPDIndex].Text = SPD_Buffer.iTWR.ToString(DataCenter.TheCulture);
                    CurRows++;
                }

                CurSPDIndex++;
            }
            // Odd rows i = 1, 3, 5, 7 and 9 map to stripe i/2, and a stripe is shown only if its
            // row was used by the last entry; for example CurRows = 6 shows stripes 0 to 2 and
            // hides stripes 3 and 4.
            for (int i = 1; i < 10; i = i + 2)
            {
                if (CurRows > i)
                {
                    Array_Rect_Color[i / 2].Visibility = Visibility.Visible;
                }
                else
                {
                    Array_Rect_Color[i / 2].Visibility = Visibility.Collapsed;
                }
            }


        }
    }
}
