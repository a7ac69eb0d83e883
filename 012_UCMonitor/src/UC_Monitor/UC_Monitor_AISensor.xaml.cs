/*
 * Builds and refreshes a stack of GPU compute cards. UpdateUI clears the stack and picks the first
 * NVIDIA or AMD card. It reads TOPS, TFLOPS, GFLOPS and VRAM figures from that card's engine entry
 * into fields. It then adds a name header followed by separator-and-card pairs. ThreadUI_Update
 * rereads the same figures and rewrites only the text of cards already built, finding each by its
 * Tag, so it depends on a prior UpdateUI for List_UIElement and iVGAIndex.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace UC_Monitor
{
    /// <summary>
    /// UC_Monitor_AISensor.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Monitor_AISensor : UserControl
    {
        #region Member Var

        /// <summary>
        /// Indexes both Graphics_CardSettings and DataCenter.VGA_EngineV2. It stays 0 when no
        /// NVIDIA or AMD card is found, and keeps its last value across calls when a later search
        /// finds none.
        /// </summary>
        private int iVGAIndex = 0;
        /// <summary>
        /// Data cards in display order, without the name header; ThreadUI_Update walks this list.
        /// </summary>
        private List<UC_ID_Monitor_AISensor> List_UIElement = new List<UC_ID_Monitor_AISensor>();

        /// <summary>
        /// These fields are never reset, so a figure missing from a later read keeps its previous
        /// value.
        /// </summary>
        private double UI_Ai_TOPS;
        private double UI_TFLOPS;       // S_FLOPS
        private double UI_GFLOPS;       // D_FLOPS
        private int iGPUVRAM;
        private double dGPUVRAM_Used;

        #endregion Member Var

        public UC_Monitor_AISensor()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        public void UpdateUI()
        {
            // Clearing first keeps repeated calls from stacking duplicate cards.
            stack_columns.Children.Clear();

            UC_ID_Monitor_AISensor id_MT_Gpu = new UC_ID_Monitor_AISensor();
            try
            {
                if (DataCenter.SupportVGA)
                {
                    for (int i = 0; i < DataCenter.PlatformInfo.Graphics_CardSettings.Count; i++)
                    {
                        if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != CS_CommonAPI.Enum_Manufacturer.NONE)
                        {
                            // The first NVIDIA or AMD entry wins; break stops the search there.
                            if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer == CS_CommonAPI.Enum_Manufacturer.NVIDIA
                                || DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer == CS_CommonAPI.Enum_Manufacturer.AMD)
                            {
                                iVGAIndex = i;
                                id_MT_Gpu.text_Name.Text = DataCenter.PlatformInfo.Graphics_CardSettings[i].MKT;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print(ex.Message);
            }

            // Type codes match values by position in ArrExtData; codes other than 1001 to 1003 are
            // ignored.
            if (DataCenter.VGA_EngineV2[iVGAIndex].ArrExtDataType != null)
            {
                for (int i = 0; i < DataCenter.VGA_EngineV2[iVGAIndex].ArrExtDataType.Count; i++)
                {
                    switch (DataCenter.VGA_EngineV2[iVGAIndex].ArrExtDataType[i])
                    {
                        case 1001: // TOPS
                            UI_Ai_TOPS = DataCenter.VGA_EngineV2[iVGAIndex].ArrExtData[i];
                            break;

                        case 1002: // TFLOPS
                            UI_TFLOPS = DataCenter.VGA_EngineV2[iVGAIndex].ArrExtData[i];
                            break;

                        case 1003: // GFLOPS
                            UI_GFLOPS = DataCenter.VGA_EngineV2[iVGAIndex].ArrExtData[i];
                            break;
                    }
                }
            }

            // For example, VRAM 8192 gives 8 and VRAM_Used 4096 gives 4, shown as "4.0 GB / 8 GB".
            iGPUVRAM = Convert.ToInt32(Math.Round(DataCenter.VGA_EngineV2[iVGAIndex].VRAM / 1024));
            dGPUVRAM_Used = (DataCenter.VGA_EngineV2[iVGAIndex].VRAM_Used / 1024);

            List_UIElement.Clear();

            stack_columns.Children.Add(id_MT_Gpu);
            // The memory card is always added; the other three appear only when their figure is
            // positive.
            List_UIElement.Add(CreatorAISensorCard("Memory", Convert.ToString(TryFindResource("T_HM_GPUMemoryUsed")), string.Format("{0:F1} GB / {1} GB", dGPUVRAM_Used, iGPUVRAM)));

            if (UI_Ai_TOPS > 0)
            {
                List_UIElement.Add(CreatorAISensorCard("AI", Convert.ToString(TryFindResource("T_HM_AITOPS")), string.Format("{0:F0}", UI_Ai_TOPS)));
            }

            if (UI_TFLOPS > 0)
            {
                List_UIElement.Add(CreatorAISensorCard("Single", Convert.ToString(TryFindResource("T_HM_S_FLOPS")), string.Format("{0:F2} TFLOPS", UI_TFLOPS)));
            }

            if (UI_GFLOPS > 0)
            {
                List_UIElement.Add(CreatorAISensorCard("Double", Convert.ToString(TryFindResource("T_HM_D_FLOPS")), string.Format("{0:F2} GFLOPS", UI_GFLOPS)));
            }

            // Each card gets its own separator line above it, so the stack reads header, line,
            // card, line, card.
            for (int i = 0; i < List_UIElement.Count; i++)
            {
                System.Windows.Shapes.Rectangle _Line = new System.Windows.Shapes.Rectangle();
                _Line.Stroke = TryFindResource("StrokeThickness_Brush") as System.Windows.Media.Brush;
                _Line.StrokeThickness = 2;
                _Line.Width = 1142;
                _Line.HorizontalAlignment = HorizontalAlignment.Center;
                stack_columns.Children.Add(_Line);
                stack_columns.Children.Add(List_UIElement[i]);
            }
        }

        /// <summary>
        /// Tag names the card's kind so ThreadUI_Update can find it later. Value text goes in
        /// text_Name with a style resource, and the label goes in text_Title.
        /// </summary>
        private UC_ID_Monitor_AISensor CreatorAISensorCard(string stag, string stitle, string svalue)
        {
            UC_ID_Monitor_AISensor _uc = new UC_ID_Monitor_AISensor();
            _uc.Tag = stag;
            _uc.text_Name.SetResourceReference(StyleProperty, "Style_MT_Item");
            _uc.text_Title.Text = stitle;
            _uc.text_Name.Text = svalue;
            return _uc;
        }

        /// <summary>
        /// This only rewrites existing cards. A figure that turns positive after UpdateUI gets no
        /// card until UpdateUI runs again.
        /// </summary>
        public void ThreadUI_Update()
        {
            if (DataCenter.VGA_EngineV2[iVGAIndex].ArrExtDataType != null)
            {
                for (int i = 0; i < DataCenter.VGA_EngineV2[iVGAIndex].ArrExtDataType.Count; i++)
                {
                    switch (DataCenter.VGA_EngineV2[iVGAIndex].ArrExtDataType[i])
                    {
                        case 1001: // TOPS
                            UI_Ai_TOPS = DataCenter.VGA_EngineV2[iVGAIndex].ArrExtData[i];
                            break;

                        case 1002: // TFLOPS
                            UI_TFLOPS = DataCenter.VGA_EngineV2[iVGAIndex].ArrExtData[i];
                            break;

                        case 1003: // GFLOPS
                            UI_GFLOPS = DataCenter.VGA_EngineV2[iVGAIndex].ArrExtData[i];
                            break;
                    }
                }
            }

            iGPUVRAM = Convert.ToInt32(Math.Round(DataCenter.VGA_EngineV2[iVGAIndex].VRAM / 1024));
            dGPUVRAM_Used = (DataCenter.VGA_EngineV2[iVGAIndex].VRAM_Used / 1024);

            for (int i = 0; i < List_UIElement.Count; i++)
            {
                // Cards with a missing or unknown tag are left as they are.
                string sTag = List_UIElement[i].Tag as string;
                if (sTag != null)
                {
                    switch (sTag)
                    {
                        case "Memory":
                            List_UIElement[i].text_Name.Text = string.Format("{0:F1} GB / {1} GB", dGPUVRAM_Used, iGPUVRAM);
                            break;
                        case "AI":
                            List_UIElement[i].text_Name.Text = string.Format("{0:F0}", UI_Ai_TOPS);
                            break;
                        case "Single":
                            List_UIElement[i].text_Name.Text = string.Format("{0:F2} TFLOPS", UI_TFLOPS);
                            break;
                        case "Double":
                            List_UIElement[i].text_Name.Text = string.Format("{0:F2} GFLOPS", UI_GFLOPS);
                            break;
                    }
                }

            }
        }
    }
}
