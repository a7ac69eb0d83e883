using System;
using System.Windows.Media;
using Microsoft.Win32;

namespace UC_Dynamic {
    
    
    /// <summary>
    /// UC_MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        public void CheckSupportMultiColors() {
            this.MultiColorAll.Visibility = System.Windows.Visibility.Collapsed;
            this.lblCAll.Visibility = System.Windows.Visibility.Collapsed;
            this.MultiColorAll.IsChecked = false;
            switch (MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].Chipest[0])
            {
                case EnumChipest.ITE3:
                case EnumChipest.ITE4:
                case EnumChipest.ITE5:
                case EnumChipest.ITE6:
                case EnumChipest.ITE7:
                case EnumChipest.ITE8:
                case EnumChipest.ITE9:
                {
                    string regKey1 = MainData.GetRegKey("LED", "MultiColors" + MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].ExtendParameter1[1].ToString());
                    if (regKey1 == "")
                    {
                        for (int index = 0; index < 12; ++index)
                        {
                            UC_Dynamic.MainWindow.Array_MultiColorValue[index] = new byte[3] {
                                byte.MaxValue,
                                (byte) 0,
                                (byte) 0
                            };
                            this.listMultiColors[index].Fill = (Brush) new SolidColorBrush(Color.FromRgb(byte.MaxValue, (byte) 0, (byte) 0));
                        }
                        break;
                    }
                    string[] strArray = regKey1.Split(',');
                    for (int index = 0; index < 12; ++index)
                    {
                        UC_Dynamic.MainWindow.Array_MultiColorValue[index] = new byte[3] {
                            Convert.ToByte(strArray[index * 3]),
                            Convert.ToByte(strArray[index * 3 + 1]),
                            Convert.ToByte(strArray[index * 3 + 2])
                        };
                        this.listMultiColors[index].Fill = (Brush) new SolidColorBrush(Color.FromRgb(Convert.ToByte(strArray[index * 3]), Convert.ToByte(strArray[index * 3 + 1]), Convert.ToByte(strArray[index * 3 + 2])));
                    }
                    break;
                }
                case EnumChipest.NUC126_Z490:
                case EnumChipest.NUC126_B931:
                case EnumChipest.NUC126_7D26:
                case EnumChipest.NB_1562:
                    if (MainData.GetRegKey("LED", "MultiColorsM") == "")
                    {
                        for (int index = 0; index < 12; ++index)
                        {
                            UC_Dynamic.MainWindow.Array_MultiColorValue[index] = new byte[3] {
                                byte.MaxValue,
                                (byte) 0,
                                (byte) 0
                            };
                            this.listMultiColors[index].Fill = (Brush) new SolidColorBrush(Color.FromRgb(byte.MaxValue, (byte) 0, (byte) 0));
                        }
                        break;
                    }
                    string[] strArray1 = MainData.GetRegKey("LED", "MultiColorsM").Split(',');
                    for (int index = 0; index < 12; ++index)
                    {
                        UC_Dynamic.MainWindow.Array_MultiColorValue[index] = new byte[3] {
                            Convert.ToByte(strArray1[index * 3]),
                            Convert.ToByte(strArray1[index * 3 + 1]),
                            Convert.ToByte(strArray1[index * 3 + 2])
                        };
                        this.listMultiColors[index].Fill = (Brush) new SolidColorBrush(Color.FromRgb(Convert.ToByte(strArray1[index * 3]), Convert.ToByte(strArray1[index * 3 + 1]), Convert.ToByte(strArray1[index * 3 + 2])));
                    }
                    break;
            }
            string mainDevice = MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].MainDevice;
            foreach (string fileUiDefine in DataCenter.List_FileUI_Define)
            {
                string[] strArray = fileUiDefine.Split(',');
                if (strArray[1] == mainDevice)
                {
                    mainDevice = strArray[0];
                    break;
                }
            }
            if (mainDevice == "DRAM PELRAVEL")
            {
                if (MainData.GetRegKey("LED", "MultiColorsMSIDRAM") == "")
                {
                    for (int index = 0; index < 12; ++index)
                    {
                        UC_Dynamic.MainWindow.Array_MultiColorValue[index] = new byte[3] {
                            byte.MaxValue,
                            (byte) 0,
                            (byte) 0
                        };
                        this.listMultiColors[index].Fill = (Brush) new SolidColorBrush(Color.FromRgb(byte.MaxValue, (byte) 0, (byte) 0));
                    }
                }
                else
                {
                    string[] strArray = MainData.GetRegKey("LED", "MultiColorsMSIDRAM").Split(',');
                    for (int index = 0; index < 12; ++index)
                    {
                        UC_Dynamic.MainWindow.Array_MultiColorValue[index] = new byte[3] {
                            Convert.ToByte(strArray[index * 3]),
                            Convert.ToByte(strArray[index * 3 + 1]),
                            Convert.ToByte(strArray[index * 3 + 2])
                        };
                        this.listMultiColors[index].Fill = (Brush) new SolidColorBrush(Color.FromRgb(Convert.ToByte(strArray[index * 3]), Convert.ToByte(strArray[index * 3 + 1]), Convert.ToByte(strArray[index * 3 + 2])));
                    }
                }
            }
            string s = "";
            switch (MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].Chipest[0])
            {
                case EnumChipest.NUC126_Z490:
                case EnumChipest.NUC126_7D26:
                    switch (MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].Style[UC_Dynamic.MainWindow.CurrentStyleIndex])
                    {
                        case EnumStyle.Flame:
                        case EnumStyle.Lava:
                            this.canMultiColors.Visibility = System.Windows.Visibility.Visible;
                            for (int index = 0; index < this.listMultiColors.Count; ++index)
                            {
                                this.listMultiColors[index].Visibility = System.Windows.Visibility.Hidden;
                                this.listMultiColors[index].Stroke = (global::System.Windows.Media.Brush)new global::System.Windows.Media.BrushConverter().ConvertFrom("#FFFFFFFF");
                                this.listMultiColors[index].StrokeThickness = 2.0;
                            }
                            this.MultiColor0.Visibility = System.Windows.Visibility.Visible;
                            this.MultiColor1.Visibility = System.Windows.Visibility.Visible;
                            this.MultiColor0.Stroke = this.TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                            this.MultiColor0.StrokeThickness = 2.0;
                            UC_Dynamic.MainWindow.CurrentMultiColorsIndex = 0;
                            try
                            {
                                switch (MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].Style[UC_Dynamic.MainWindow.CurrentStyleIndex])
                                {
                                    case EnumStyle.Flame:
                                        s = MainData.GetRegKey("LED", "MultiColorsM_Flame");
                                        break;
                                    case EnumStyle.Lava:
                                        s = MainData.GetRegKey("LED", "MultiColorsM_Lava");
                                        break;
                                }

                                if (s != "")
                                {
                                    string[] strArray = s.Split(',');
                                    this.MultiColor0.Fill = (Brush) new SolidColorBrush(Color.FromRgb(Convert.ToByte(strArray[0]), Convert.ToByte(strArray[1]), Convert.ToByte(strArray[2])));
                                    this.MultiColor1.Fill = (Brush) new SolidColorBrush(Color.FromRgb(Convert.ToByte(strArray[3]), Convert.ToByte(strArray[4]), Convert.ToByte(strArray[5])));
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[0] = new byte[3] {
                                        Convert.ToByte(strArray[0]),
                                        Convert.ToByte(strArray[1]),
                                        Convert.ToByte(strArray[2])
                                    };
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[1] = new byte[3] {
                                        Convert.ToByte(strArray[3]),
                                        Convert.ToByte(strArray[4]),
                                        Convert.ToByte(strArray[5])
                                    };
                                }
                                else
                                {
                                    this.MultiColor0.Fill = (Brush) new SolidColorBrush(Color.FromRgb(200, (byte) 0, (byte) 0));
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[0] = new byte[3] {
                                        (byte) 200,
                                        (byte) 0,
                                        (byte) 0
                                    };
                                    if (MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].Style[UC_Dynamic.MainWindow.CurrentStyleIndex] == EnumStyle.Flame)
                                    {
                                        this.MultiColor1.Fill = (Brush) new SolidColorBrush(Color.FromRgb(byte.MaxValue, 100, (byte) 0));
                                        UC_Dynamic.MainWindow.Array_MultiColorValue[1] = new byte[3] {
                                            byte.MaxValue,
                                            (byte) 100,
                                            (byte) 0
                                        };
                                    }
                                    else if (MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].Style[UC_Dynamic.MainWindow.CurrentStyleIndex] == EnumStyle.Lava)
                                    {
                                        this.MultiColor1.Fill = (Brush) new SolidColorBrush(Color.FromRgb((byte) 0, (byte) 0, (byte) 0));
                                        UC_Dynamic.MainWindow.Array_MultiColorValue[1] = new byte[3]
                                        {
                                            (byte) 0,
                                            (byte) 0,
                                            (byte) 0
                                        };
                                    }
                                }
                            }
                            catch { }
                            break;
                        default:
                            this.canMultiColors.Visibility = System.Windows.Visibility.Collapsed;
                            break;
                    }
                    break;
                case EnumChipest.NUC126_B931:
                    switch (MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].Style[UC_Dynamic.MainWindow.CurrentStyleIndex])
                    {
                        case EnumStyle.Seven_color_oscillation:
                        case EnumStyle.ColorCycle:
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Doubleflashing:
                            this.canMultiColors.Visibility = System.Windows.Visibility.Visible;
                            this.MultiColorAll.Visibility = System.Windows.Visibility.Visible;
                            this.lblCAll.Visibility = System.Windows.Visibility.Visible;
                            for (int index = 0; index < this.listMultiColors.Count; ++index)
                            {
                                this.listMultiColors[index].Visibility = System.Windows.Visibility.Hidden;
                                this.listMultiColors[index].Stroke = (global::System.Windows.Media.Brush)new global::System.Windows.Media.BrushConverter().ConvertFrom("#FFFFFFFF");
                                this.listMultiColors[index].StrokeThickness = 2.0;
                            }
                            if (MainData.List_PartItem[0].MainDevice.IndexOf("Trident X2") > -1)
                            {
                                this.MultiColor0.Visibility = System.Windows.Visibility.Visible;
                                this.MultiColor1.Visibility = System.Windows.Visibility.Visible;
                                this.MultiColor2.Visibility = System.Windows.Visibility.Visible;
                            }
                            else
                            {
                                this.MultiColor0.Visibility = System.Windows.Visibility.Visible;
                                this.MultiColor1.Visibility = System.Windows.Visibility.Visible;
                                this.MultiColor2.Visibility = System.Windows.Visibility.Visible;
                                this.MultiColor3.Visibility = System.Windows.Visibility.Visible;
                                this.MultiColor4.Visibility = System.Windows.Visibility.Visible;
                            }
                            this.MultiColor0.Stroke = this.TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                            this.MultiColor0.StrokeThickness = 2.0;
                            UC_Dynamic.MainWindow.CurrentMultiColorsIndex = 0;
                            try
                            {
                                switch (MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].Style[UC_Dynamic.MainWindow.CurrentStyleIndex])
                                {
                                    case EnumStyle.Seven_color_oscillation:
                                        s = MainData.GetRegKey("LED", "MultiColorsM_Seven_color_oscillation");
                                        break;
                                    case EnumStyle.ColorCycle:
                                        s = MainData.GetRegKey("LED", "MultiColorsM_ColorCycle");
                                        break;
                                    case EnumStyle.NoAnimation:
                                        s = MainData.GetRegKey("LED", "MultiColorsM_NoAnimation");
                                        break;
                                    case EnumStyle.Doubleflashing:
                                        s = MainData.GetRegKey("LED", "MultiColorsM_Doubleflashing");
                                        break;
                                }
                                if (s != "")
                                {
                                    string[] strArray = s.Split(',');
                                    this.MultiColor0.Fill = (Brush) new SolidColorBrush(Color.FromRgb(Convert.ToByte(strArray[0]), Convert.ToByte(strArray[1]), Convert.ToByte(strArray[2])));
                                    this.MultiColor1.Fill = (Brush) new SolidColorBrush(Color.FromRgb(Convert.ToByte(strArray[3]), Convert.ToByte(strArray[4]), Convert.ToByte(strArray[5])));
                                    this.MultiColor2.Fill = (Brush) new SolidColorBrush(Color.FromRgb(Convert.ToByte(strArray[6]), Convert.ToByte(strArray[7]), Convert.ToByte(strArray[8])));
                                    this.MultiColor3.Fill = (Brush) new SolidColorBrush(Color.FromRgb(Convert.ToByte(strArray[9]), Convert.ToByte(strArray[10]), Convert.ToByte(strArray[11])));
                                    this.MultiColor4.Fill = (Brush) new SolidColorBrush(Color.FromRgb(Convert.ToByte(strArray[12]), Convert.ToByte(strArray[13]), Convert.ToByte(strArray[14])));
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[0] = new byte[3] {
                                        Convert.ToByte(strArray[0]),
                                        Convert.ToByte(strArray[1]),
                                        Convert.ToByte(strArray[2])
                                    };
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[1] = new byte[3] {
                                        Convert.ToByte(strArray[3]),
                                        Convert.ToByte(strArray[4]),
                                        Convert.ToByte(strArray[5])
                                    };
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[2] = new byte[3] {
                                        Convert.ToByte(strArray[6]),
                                        Convert.ToByte(strArray[7]),
                                        Convert.ToByte(strArray[8])
                                    };
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[3] = new byte[3] {
                                        Convert.ToByte(strArray[9]),
                                        Convert.ToByte(strArray[10]),
                                        Convert.ToByte(strArray[11])
                                    };
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[4] = new byte[3] {
                                        Convert.ToByte(strArray[12]),
                                        Convert.ToByte(strArray[13]),
                                        Convert.ToByte(strArray[14])
                                    };
                                }
                                else
                                {
                                    this.MultiColor0.Fill = (Brush) new SolidColorBrush(Color.FromRgb(byte.MaxValue, (byte) 0, (byte) 0));
                                    this.MultiColor1.Fill = (Brush) new SolidColorBrush(Color.FromRgb(byte.MaxValue, (byte) 0, (byte) 0));
                                    this.MultiColor2.Fill = (Brush) new SolidColorBrush(Color.FromRgb(byte.MaxValue, (byte) 0, (byte) 0));
                                    this.MultiColor3.Fill = (Brush) new SolidColorBrush(Color.FromRgb(byte.MaxValue, (byte) 0, (byte) 0));
                                    this.MultiColor4.Fill = (Brush) new SolidColorBrush(Color.FromRgb(byte.MaxValue, (byte) 0, (byte) 0));
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[0] = new byte[3] {
                                        byte.MaxValue,
                                        (byte) 0,
                                        (byte) 0
                                    };
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[1] = new byte[3] {
                                        byte.MaxValue,
                                        (byte) 0,
                                        (byte) 0
                                    };
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[2] = new byte[3] {
                                        byte.MaxValue,
                                        (byte) 0,
                                        (byte) 0
                                    };
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[3] = new byte[3] {
                                        byte.MaxValue,
                                        (byte) 0,
                                        (byte) 0
                                    };
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[4] = new byte[3] {
                                        byte.MaxValue,
                                        (byte) 0,
                                        (byte) 0
                                    };
                                }
                            }
                            catch { }
                            break;
                        default:
                            this.canMultiColors.Visibility = System.Windows.Visibility.Collapsed;
                            break;
                    }
                    break;
                case EnumChipest.NB_1562:
                    switch (MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].Style[UC_Dynamic.MainWindow.CurrentStyleIndex])
                    {
                        case EnumStyle.BreathingCycle:
                            this.canMultiColors.Visibility = System.Windows.Visibility.Visible;
                            for (int index = 0; index < this.listMultiColors.Count; ++index)
                            {
                                this.listMultiColors[index].Visibility = System.Windows.Visibility.Hidden;
                                this.listMultiColors[index].Stroke = (global::System.Windows.Media.Brush)new global::System.Windows.Media.BrushConverter().ConvertFrom("#FFFFFFFF");
                                this.listMultiColors[index].StrokeThickness = 2.0;
                            }
                            this.MultiColor0.Visibility = System.Windows.Visibility.Visible;
                            this.MultiColor1.Visibility = System.Windows.Visibility.Visible;
                            this.MultiColor2.Visibility = System.Windows.Visibility.Visible;
                            this.MultiColor3.Visibility = System.Windows.Visibility.Visible;
                            this.MultiColor4.Visibility = System.Windows.Visibility.Visible;
                            this.MultiColor5.Visibility = System.Windows.Visibility.Visible;
                            this.MultiColor6.Visibility = System.Windows.Visibility.Visible;
                            this.MultiColor0.Stroke = this.TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                            this.MultiColor0.StrokeThickness = 2.0;
                            UC_Dynamic.MainWindow.CurrentMultiColorsIndex = 0;
                            try
                            {
                                s = MainData.GetRegKey("LED", "MultiColorsM_BreathingCycle");
                                if (s != "")
                                {
                                    string[] strArray = s.Split(',');
                                    this.MultiColor0.Fill = (Brush) new SolidColorBrush(Color.FromRgb(Convert.ToByte(strArray[0]), Convert.ToByte(strArray[1]), Convert.ToByte(strArray[2])));
                                    this.MultiColor1.Fill = (Brush) new SolidColorBrush(Color.FromRgb(Convert.ToByte(strArray[3]), Convert.ToByte(strArray[4]), Convert.ToByte(strArray[5])));
                                    this.MultiColor2.Fill = (Brush) new SolidColorBrush(Color.FromRgb(Convert.ToByte(strArray[6]), Convert.ToByte(strArray[7]), Convert.ToByte(strArray[8])));
                                    this.MultiColor3.Fill = (Brush) new SolidColorBrush(Color.FromRgb(Convert.ToByte(strArray[9]), Convert.ToByte(strArray[10]), Convert.ToByte(strArray[11])));
                                    this.MultiColor4.Fill = (Brush) new SolidColorBrush(Color.FromRgb(Convert.ToByte(strArray[12]), Convert.ToByte(strArray[13]), Convert.ToByte(strArray[14])));
                                    this.MultiColor5.Fill = (Brush) new SolidColorBrush(Color.FromRgb(Convert.ToByte(strArray[15]), Convert.ToByte(strArray[16]), Convert.ToByte(strArray[17])));
                                    this.MultiColor6.Fill = (Brush) new SolidColorBrush(Color.FromRgb(Convert.ToByte(strArray[18]), Convert.ToByte(strArray[19]), Convert.ToByte(strArray[20])));
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[0] = new byte[3] {
                                        Convert.ToByte(strArray[0]),
                                        Convert.ToByte(strArray[1]),
                                        Convert.ToByte(strArray[2])
                                    };
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[1] = new byte[3] {
                                        Convert.ToByte(strArray[3]),
                                        Convert.ToByte(strArray[4]),
                                        Convert.ToByte(strArray[5])
                                    };
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[2] = new byte[3] {
                                        Convert.ToByte(strArray[6]),
                                        Convert.ToByte(strArray[7]),
                                        Convert.ToByte(strArray[8])
                                    };
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[3] = new byte[3] {
                                        Convert.ToByte(strArray[9]),
                                        Convert.ToByte(strArray[10]),
                                        Convert.ToByte(strArray[11])
                                    };
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[4] = new byte[3] {
                                        Convert.ToByte(strArray[12]),
                                        Convert.ToByte(strArray[13]),
                                        Convert.ToByte(strArray[14])
                                    };
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[5] = new byte[3] {
                                        Convert.ToByte(strArray[15]),
                                        Convert.ToByte(strArray[16]),
                                        Convert.ToByte(strArray[17])
                                    };
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[6] = new byte[3] {
                                        Convert.ToByte(strArray[18]),
                                        Convert.ToByte(strArray[19]),
                                        Convert.ToByte(strArray[20])
                                    };
                                }
                                else
                                {
                                    this.MultiColor0.Fill = (Brush) new SolidColorBrush(Color.FromRgb(byte.MaxValue, (byte) 0, (byte) 0));
                                    this.MultiColor1.Fill = (Brush) new SolidColorBrush(Color.FromRgb(byte.MaxValue, (byte) 0, (byte) 0));
                                    this.MultiColor2.Fill = (Brush) new SolidColorBrush(Color.FromRgb(byte.MaxValue, (byte) 0, (byte) 0));
                                    this.MultiColor3.Fill = (Brush) new SolidColorBrush(Color.FromRgb(byte.MaxValue, (byte) 0, (byte) 0));
                                    this.MultiColor4.Fill = (Brush) new SolidColorBrush(Color.FromRgb(byte.MaxValue, (byte) 0, (byte) 0));
                                    this.MultiColor5.Fill = (Brush) new SolidColorBrush(Color.FromRgb(byte.MaxValue, (byte) 0, (byte) 0));
                                    this.MultiColor6.Fill = (Brush) new SolidColorBrush(Color.FromRgb(byte.MaxValue, (byte) 0, (byte) 0));
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[0] = new byte[3] {
                                        byte.MaxValue,
                                        (byte) 0,
                                        (byte) 0
                                    };
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[1] = new byte[3] {
                                        byte.MaxValue,
                                        (byte) 0,
                                        (byte) 0
                                    };
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[2] = new byte[3] {
                                        byte.MaxValue,
                                        (byte) 0,
                                        (byte) 0
                                    };
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[3] = new byte[3] {
                                        byte.MaxValue,
                                        (byte) 0,
                                        (byte) 0
                                    };
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[4] = new byte[3] {
                                        byte.MaxValue,
                                        (byte) 0,
                                        (byte) 0
                                    };
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[5] = new byte[3] {
                                        byte.MaxValue,
                                        (byte) 0,
                                        (byte) 0
                                    };
                                    UC_Dynamic.MainWindow.Array_MultiColorValue[6] = new byte[3] {
                                        byte.MaxValue,
                                        (byte) 0,
                                        (byte) 0
                                    };
                                }
                            }
                            catch { }
                            break;
                        default:
                            this.canMultiColors.Visibility = System.Windows.Visibility.Collapsed;
                            break;
                    }
                    break;
                case EnumChipest.ITE3:
                    switch (MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].Style[UC_Dynamic.MainWindow.CurrentStyleIndex])
                    {
                        case EnumStyle.Breathing:
                        case EnumStyle.Doubleflashing:
                            switch (MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].MainDevice)
                            {
                                case "10DE1E0737171462":
                                case "10DE1E0737191462":
                                case "10DE1E8737281462":
                                case "10DE1E07C72E1462":
                                case "10DE1E87372A1462":
                                case "10DE1E81C72E1462":
                                case "10DE1E81C72F1462":
                                    MainData.SetRegKey("LED", "MultiNumber", "12", RegistryValueKind.String);
                                    this.canMultiColors.Visibility = System.Windows.Visibility.Visible;
                                    for (int index = 0; index < this.listMultiColors.Count; ++index)
                                    {
                                        this.listMultiColors[index].Visibility = System.Windows.Visibility.Visible;
                                        this.listMultiColors[index].Stroke = (global::System.Windows.Media.Brush)new global::System.Windows.Media.BrushConverter().ConvertFrom("#FFFFFFFF");
                                        this.listMultiColors[index].StrokeThickness = 2.0;
                                    }
                                    this.MultiColor0.Stroke = this.TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                                    this.MultiColor0.StrokeThickness = 2.0;
                                    UC_Dynamic.MainWindow.CurrentMultiColorsIndex = 0;
                                    break;
                                default:
                                    this.canMultiColors.Visibility = System.Windows.Visibility.Collapsed;
                                    break;
                            }
                            break;
                        case EnumStyle.FadeIn:
                            this.canMultiColors.Visibility = System.Windows.Visibility.Visible;
                            for (int index = 0; index < this.listMultiColors.Count; ++index)
                            {
                                this.listMultiColors[index].Visibility = System.Windows.Visibility.Hidden;
                                this.listMultiColors[index].Stroke = (global::System.Windows.Media.Brush)new global::System.Windows.Media.BrushConverter().ConvertFrom("#FFFFFFFF");
                                this.listMultiColors[index].StrokeThickness = 2.0;
                            }
                            this.MultiColor0.Visibility = System.Windows.Visibility.Visible;
                            this.MultiColor1.Visibility = System.Windows.Visibility.Visible;
                            this.MultiColor0.Stroke = this.TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                            this.MultiColor0.StrokeThickness = 2.0;
                            UC_Dynamic.MainWindow.CurrentMultiColorsIndex = 0;
                            break;
                        default:
                            this.canMultiColors.Visibility = System.Windows.Visibility.Collapsed;
                            break;
                    }
                    break;
                case EnumChipest.ITE4:
                    if (MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].Style[UC_Dynamic.MainWindow.CurrentStyleIndex] == EnumStyle.FadeIn)
                    {
                        this.canMultiColors.Visibility = System.Windows.Visibility.Visible;
                        for (int index = 0; index < this.listMultiColors.Count; ++index)
                        {
                            this.listMultiColors[index].Visibility = System.Windows.Visibility.Hidden;
                            this.listMultiColors[index].Stroke = (global::System.Windows.Media.Brush)new global::System.Windows.Media.BrushConverter().ConvertFrom("#FFFFFFFF");
                            this.listMultiColors[index].StrokeThickness = 2.0;
                        }
                        this.MultiColor0.Visibility = System.Windows.Visibility.Visible;
                        this.MultiColor1.Visibility = System.Windows.Visibility.Visible;
                        this.MultiColor0.Stroke = this.TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                        this.MultiColor0.StrokeThickness = 2.0;
                        UC_Dynamic.MainWindow.CurrentMultiColorsIndex = 0;
                    }
                    else
                    {
                        this.canMultiColors.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    break;
                case EnumChipest.ITE5:
                    if (MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].Style[UC_Dynamic.MainWindow.CurrentStyleIndex] == EnumStyle.FadeIn)
                    {
                        this.canMultiColors.Visibility = System.Windows.Visibility.Visible;
                        for (int index = 0; index < this.listMultiColors.Count; ++index)
                        {
                            this.listMultiColors[index].Visibility = System.Windows.Visibility.Hidden;
                            this.listMultiColors[index].Stroke = (global::System.Windows.Media.Brush)new global::System.Windows.Media.BrushConverter().ConvertFrom("#FFFFFFFF");
                            this.listMultiColors[index].StrokeThickness = 2.0;
                        }
                        this.MultiColor0.Visibility = System.Windows.Visibility.Visible;
                        this.MultiColor1.Visibility = System.Windows.Visibility.Visible;
                        this.MultiColor0.Stroke = this.TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                        this.MultiColor0.StrokeThickness = 2.0;
                        UC_Dynamic.MainWindow.CurrentMultiColorsIndex = 0;
                    }
                    else
                    {
                        this.canMultiColors.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    break;
                case EnumChipest.ITE6:
                    if (MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].Style[UC_Dynamic.MainWindow.CurrentStyleIndex] == EnumStyle.FadeIn)
                    {
                        this.canMultiColors.Visibility = System.Windows.Visibility.Visible;
                        for (int index = 0; index < this.listMultiColors.Count; ++index)
                        {
                            this.listMultiColors[index].Visibility = System.Windows.Visibility.Hidden;
                            this.listMultiColors[index].Stroke = (global::System.Windows.Media.Brush)new global::System.Windows.Media.BrushConverter().ConvertFrom("#FFFFFFFF");
                            this.listMultiColors[index].StrokeThickness = 2.0;
                        }
                        this.MultiColor0.Visibility = System.Windows.Visibility.Visible;
                        this.MultiColor1.Visibility = System.Windows.Visibility.Visible;
                        this.MultiColor0.Stroke = this.TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                        this.MultiColor0.StrokeThickness = 2.0;
                        UC_Dynamic.MainWindow.CurrentMultiColorsIndex = 0;
                    }
                    else
                    {
                        this.canMultiColors.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    break;
                case EnumChipest.ITE7:
                case EnumChipest.ITE8:
                    switch (MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].Style[UC_Dynamic.MainWindow.CurrentStyleIndex])
                    {
                        case EnumStyle.FadeIn:
                            this.canMultiColors.Visibility = System.Windows.Visibility.Visible;
                            this.canVGAOff_MultiSelect.Visibility = System.Windows.Visibility.Collapsed;
                            for (int index = 0; index < this.listMultiColors.Count; ++index)
                            {
                                this.listMultiColors[index].Visibility = System.Windows.Visibility.Hidden;
                                this.listMultiColors[index].Stroke = (global::System.Windows.Media.Brush)new global::System.Windows.Media.BrushConverter().ConvertFrom("#FFFFFFFF");
                                this.listMultiColors[index].StrokeThickness = 2.0;
                            }
                            this.MultiColor0.Visibility = System.Windows.Visibility.Visible;
                            this.MultiColor1.Visibility = System.Windows.Visibility.Visible;
                            this.MultiColor0.Stroke = this.TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                            this.MultiColor0.StrokeThickness = 2.0;
                            UC_Dynamic.MainWindow.CurrentMultiColorsIndex = 0;
                            break;
                        case EnumStyle.Off:
                            this.canMultiColors.Visibility = System.Windows.Visibility.Collapsed;
                            this.canVGAOff_MultiSelect.Visibility = System.Windows.Visibility.Visible;
                            if (MainData.GetRegKey("LED", MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].ExtendParameter1[1].ToString() + "VGA_DISABLE_COMMAND") == "")
                            {
                                this.OffMultiSelectAll.IsChecked = true;
                            }
                            else
                            {
                                string[] strArray = MainData.GetRegKey("LED", MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].ExtendParameter1[1].ToString() + "VGA_DISABLE_COMMAND").Split(',');
                                if (strArray[0] == "0")
                                {
                                    this.OffMultiSelectSide.IsChecked = false;
                                }
                                else
                                {
                                    this.OffMultiSelectSide.IsChecked = true;
                                }
                                if (strArray[1] == "0")
                                {
                                    this.OffMultiSelectFront.IsChecked = false;
                                }
                                else
                                {
                                    this.OffMultiSelectFront.IsChecked = true;
                                }
                                if (strArray[2] == "0")
                                {
                                    this.OffMultiSelectBack.IsChecked = false;
                                }
                                else
                                {
                                    this.OffMultiSelectBack.IsChecked = true;
                                }
                            }
                            mainDevice = MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].MainDevice;
                            foreach (string fileUiDefine in DataCenter.List_FileUI_Define)
                            {
                                string[] strArray = fileUiDefine.Split(',');
                                if (strArray[1] == mainDevice)
                                {
                                    mainDevice = strArray[0];
                                    break;
                                }
                            }
                            switch (mainDevice)
                            {
                                case "10DE248639731462":
                                case "10DE248639741462":
                                case "10DE249639731462":
                                case "10DE249639741462":
                                case "10DE250339761462":
                                case "10DE250339771462":
                                case "10DE250439761462":
                                case "10DE250439771462":
                                case "10DE250339781462":
                                case "10DE250339791462":
                                case "10DE258350011462":
                                case "100273DF39811462":
                                    this.OffMultiSelectBack.Visibility = System.Windows.Visibility.Collapsed;
                                    this.lblOffMultiSelectBack.Visibility = System.Windows.Visibility.Collapsed;
                                    break;
                                case "100273FF50201462":
                                case "10DE2507C9791462":
                                    this.canVGAOff_MultiSelect.Visibility = System.Windows.Visibility.Collapsed;
                                    break;
                                default:
                                    this.OffMultiSelectBack.Visibility = System.Windows.Visibility.Visible;
                                    this.lblOffMultiSelectBack.Visibility = System.Windows.Visibility.Visible;
                                    break;
                            }
                            break;
                        default:
                            this.canMultiColors.Visibility = System.Windows.Visibility.Collapsed;
                            this.canVGAOff_MultiSelect.Visibility = System.Windows.Visibility.Collapsed;
                            break;
                    }
                    break;
                case EnumChipest.ITE9:
                    switch (MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].Style[UC_Dynamic.MainWindow.CurrentStyleIndex])
                    {
                        case EnumStyle.Breathing:
                        case EnumStyle.FadeIn:
                            this.canMultiColors.Visibility = System.Windows.Visibility.Visible;
                            this.canMultiColors.IsEnabled = true;
                            this.canMultiColors.Opacity = 1.0;
                            this.canVGAOff_MultiSelect.Visibility = System.Windows.Visibility.Collapsed;
                            for (int index = 0; index < this.listMultiColors.Count; ++index)
                            {
                                this.listMultiColors[index].Visibility = System.Windows.Visibility.Hidden;
                                this.listMultiColors[index].Stroke = (global::System.Windows.Media.Brush)new global::System.Windows.Media.BrushConverter().ConvertFrom("#FFFFFFFF");
                                this.listMultiColors[index].StrokeThickness = 2.0;
                            }
                            this.MultiColor0.Visibility = System.Windows.Visibility.Visible;
                            this.MultiColor1.Visibility = System.Windows.Visibility.Visible;
                            this.MultiColor0.Stroke = this.TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                            this.MultiColor0.StrokeThickness = 2.0;
                            UC_Dynamic.MainWindow.CurrentMultiColorsIndex = 0;
                            break;
                        case EnumStyle.Wave:
                        case EnumStyle.ColorCycle:
                            this.canMultiColors.Visibility = System.Windows.Visibility.Visible;
                            this.canVGAOff_MultiSelect.Visibility = System.Windows.Visibility.Collapsed;
                            for (int index = 0; index < this.listMultiColors.Count; ++index)
                            {
                                this.listMultiColors[index].Visibility = System.Windows.Visibility.Hidden;
                                this.listMultiColors[index].Stroke = (global::System.Windows.Media.Brush)new global::System.Windows.Media.BrushConverter().ConvertFrom("#FFFFFFFF");
                                this.listMultiColors[index].StrokeThickness = 2.0;
                            }
                            this.MultiColor0.Visibility = System.Windows.Visibility.Visible;
                            this.MultiColor1.Visibility = System.Windows.Visibility.Visible;
                            this.MultiColor2.Visibility = System.Windows.Visibility.Visible;
                            this.MultiColor0.Stroke = this.TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                            this.MultiColor0.StrokeThickness = 2.0;
                            UC_Dynamic.MainWindow.CurrentMultiColorsIndex = 0;
                            if (!MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].RGBMode)
                            {
                                break;
                            }
                            this.canMultiColors.IsEnabled = false;
                            this.canMultiColors.Opacity = 0.3;
                            break;
                        case EnumStyle.Off:
                            this.canMultiColors.Visibility = System.Windows.Visibility.Collapsed;
                            this.canVGAOff_MultiSelect.Visibility = System.Windows.Visibility.Visible;
                            if (MainData.GetRegKey("LED", MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].ExtendParameter1[1].ToString() + "VGA_DISABLE_COMMAND") == "")
                            {
                                this.OffMultiSelectAll.IsChecked = true;
                            }
                            else
                            {
                                string[] strArray = MainData.GetRegKey("LED", MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].ExtendParameter1[1].ToString() + "VGA_DISABLE_COMMAND").Split(',');
                                if (strArray[0] == "0")
                                {
                                    this.OffMultiSelectSide.IsChecked = false;
                                }
                                else
                                {
                                    this.OffMultiSelectSide.IsChecked = true;
                                }
                                if (strArray[1] == "0")
                                {
                                    this.OffMultiSelectFront.IsChecked = false;
                                }
                                else
                                {
                                    this.OffMultiSelectFront.IsChecked = true;
                                }
                                if (strArray[2] == "0")
                                {
                                    this.OffMultiSelectBack.IsChecked = false;
                                }
                                else
                                {
                                    this.OffMultiSelectBack.IsChecked = true;
                                }
                            }
                            mainDevice = MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].MainDevice;
                            foreach (string fileUiDefine in DataCenter.List_FileUI_Define)
                            {
                                string[] strArray = fileUiDefine.Split(',');
                                if (strArray[1] == mainDevice)
                                {
                                    mainDevice = strArray[0];
                                    break;
                                }
                            }
                            switch (mainDevice)
                            {
                                case "10DE268451031462":
                                case "10DE270451151462":
                                case "10DE268451061462":
                                case "1002744C52001462":
                                    this.OffMultiSelectBack.Visibility = System.Windows.Visibility.Collapsed;
                                    this.lblOffMultiSelectBack.Visibility = System.Windows.Visibility.Collapsed;
                                    break;
                                case "10DE268451041462":
                                    this.OffMultiSelectSide.Visibility = System.Windows.Visibility.Collapsed;
                                    this.lblOffMultiSelectSide.Visibility = System.Windows.Visibility.Collapsed;
                                    break;
                                default:
                                    this.OffMultiSelectBack.Visibility = System.Windows.Visibility.Visible;
                                    this.lblOffMultiSelectBack.Visibility = System.Windows.Visibility.Visible;
                                    break;
                            }
                            break;
                        default:
                            this.canMultiColors.Visibility = System.Windows.Visibility.Collapsed;
                            this.canVGAOff_MultiSelect.Visibility = System.Windows.Visibility.Collapsed;
                            break;
                    }
                    break;
            }
            if (mainDevice == "DRAM PELRAVEL")
            {
                switch (MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].Style[UC_Dynamic.MainWindow.CurrentStyleIndex])
                {
                    case EnumStyle.ColorSwitch:
                    case EnumStyle.FadeIn:
                        this.canMultiColors.Visibility = System.Windows.Visibility.Visible;
                        for (int index = 0; index < this.listMultiColors.Count; ++index)
                        {
                            this.listMultiColors[index].Visibility = System.Windows.Visibility.Hidden;
                            this.listMultiColors[index].Stroke = (global::System.Windows.Media.Brush)new global::System.Windows.Media.BrushConverter().ConvertFrom("#FFFFFFFF");
                            this.listMultiColors[index].StrokeThickness = 2.0;
                        }
                        this.MultiColor0.Visibility = System.Windows.Visibility.Visible;
                        this.MultiColor1.Visibility = System.Windows.Visibility.Visible;
                        this.MultiColor0.Stroke = this.TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                        this.MultiColor0.StrokeThickness = 2.0;
                        UC_Dynamic.MainWindow.CurrentMultiColorsIndex = 0;
                        break;
                    default:
                        this.canMultiColors.Visibility = System.Windows.Visibility.Hidden;
                        break;
                }
            }
            if (this.JargbV2_SettingPage_Basic.Visibility.Equals(System.Windows.Visibility.Visible))
            {
                if (this.JargbV2_Basic_Gen2_Grid.Visibility.Equals(System.Windows.Visibility.Visible))
                {
                    return;
                }
            }
            if (MainData.List_PartItem[UC_Dynamic.MainWindow.CurrentPartIndex].Style[UC_Dynamic.MainWindow.CurrentStyleIndex] == EnumStyle.CPUTemp)
            {
                this.canCPUTemp_MultiColors.Visibility = System.Windows.Visibility.Visible;
                this.canCPUTemp_MultiColors.Margin = new System.Windows.Thickness(0.0, 0.0, 0.0, 0.0);
                this.JargbV2_canCPUTemp_MultiColors.Visibility = System.Windows.Visibility.Visible;
                this.JargbV2_canCPUTemp_MultiColors.Margin = new System.Windows.Thickness(0.0, 0.0, 0.0, 0.0);
                string regKey2 = MainData.GetRegKey("LED", "MB_CPUTemp1");
                if (!string.IsNullOrEmpty(regKey2))
                {
                    this.Text_CPUTemp1.Text = regKey2;
                    this.JargbV2_Text_CPUTemp1.Text = regKey2;
                }
                else
                {
                    this.Text_CPUTemp1.Text = "70";
                    this.JargbV2_Text_CPUTemp1.Text = "70";
                }
                string regKey3 = MainData.GetRegKey("LED", "MB_CPUTemp2");
                if (!string.IsNullOrEmpty(regKey3))
                {
                    this.Text_CPUTemp2.Text = regKey3;
                    this.JargbV2_Text_CPUTemp2.Text = regKey3;
                }
                else
                {
                    this.Text_CPUTemp2.Text = "90";
                    this.JargbV2_Text_CPUTemp2.Text = "90";
                }
                try
                {
                    System.Windows.Point startPoint = new System.Windows.Point(0.0, 0.0);
                    System.Windows.Point endPoint = new System.Windows.Point(1.0, 0.0);
                    string regKey4 = MainData.GetRegKey("LED", "MultiColorsMB_CPUTemp");
                    if (regKey4 != "")
                    {
                        string[] strArray = regKey4.Split(',');
                        Color lowColor = Color.FromRgb(Convert.ToByte(strArray[0]), Convert.ToByte(strArray[1]), Convert.ToByte(strArray[2]));
                        LinearGradientBrush gradient = new LinearGradientBrush(Colors.Transparent, lowColor, startPoint, endPoint);
                        this.CPUTempMultiColor0.Fill = gradient;
                        this.JargbV2_CPUTempMultiColor0.Fill = gradient;
                        Color middleColor = Color.FromRgb(Convert.ToByte(strArray[3]), Convert.ToByte(strArray[4]), Convert.ToByte(strArray[5]));
                        gradient = new LinearGradientBrush(lowColor, middleColor, startPoint, endPoint);
                        this.CPUTempMultiColor1.Fill = gradient;
                        this.JargbV2_CPUTempMultiColor1.Fill = gradient;
                        Color highColor = Color.FromRgb(Convert.ToByte(strArray[6]), Convert.ToByte(strArray[7]), Convert.ToByte(strArray[8]));
                        gradient = new LinearGradientBrush(middleColor, highColor, startPoint, endPoint);
                        this.CPUTempMultiColor2.Fill = gradient;
                        this.JargbV2_CPUTempMultiColor2.Fill = gradient;
                        gradient = new LinearGradientBrush(highColor, Colors.Transparent, startPoint, endPoint);
                        this.CPUTempMultiColor3.Fill = gradient;
                        this.JargbV2_CPUTempMultiColor3.Fill = gradient;
                        UC_Dynamic.MainWindow.Array_CPUTempMultiColorValue[0] = new byte[3] {
                            lowColor.R,
                            lowColor.G,
                            lowColor.B
                        };
                        UC_Dynamic.MainWindow.Array_CPUTempMultiColorValue[1] = new byte[3] {
                            middleColor.R,
                            middleColor.G,
                            middleColor.B
                        };
                        UC_Dynamic.MainWindow.Array_CPUTempMultiColorValue[2] = new byte[3] {
                            highColor.R,
                            highColor.G,
                            highColor.B
                        };
                    }
                    else
                    {
                        LinearGradientBrush gradient = new LinearGradientBrush(Colors.Transparent, Colors.Green, startPoint, endPoint);
                        this.CPUTempMultiColor0.Fill = gradient;
                        this.JargbV2_CPUTempMultiColor0.Fill = gradient;
                        gradient = new LinearGradientBrush(Colors.Green, Colors.Blue, startPoint, endPoint);
                        this.CPUTempMultiColor1.Fill = gradient;
                        this.JargbV2_CPUTempMultiColor1.Fill = gradient;
                        gradient = new LinearGradientBrush(Colors.Blue, Colors.Red, startPoint, endPoint);
                        this.CPUTempMultiColor2.Fill = gradient;
                        this.JargbV2_CPUTempMultiColor2.Fill = gradient;
                        gradient = new LinearGradientBrush(Colors.Red, Colors.Transparent, startPoint, endPoint);
                        this.CPUTempMultiColor3.Fill = gradient;
                        this.JargbV2_CPUTempMultiColor3.Fill = gradient;
                        UC_Dynamic.MainWindow.Array_CPUTempMultiColorValue[0] = new byte[3] {
                            (byte) 0,
                            byte.MaxValue,
                            (byte) 0
                        };
                        UC_Dynamic.MainWindow.Array_CPUTempMultiColorValue[1] = new byte[3] {
                            (byte) 0,
                            (byte) 0,
                            byte.MaxValue
                        };
                        UC_Dynamic.MainWindow.Array_CPUTempMultiColorValue[2] = new byte[3] {
                            byte.MaxValue,
                            (byte) 0,
                            (byte) 0
                        };
                    }
                }
                catch { }
            }
            else
            {
                this.canCPUTemp_MultiColors.Visibility = System.Windows.Visibility.Collapsed;
                this.JargbV2_canCPUTemp_MultiColors.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
    }
}
