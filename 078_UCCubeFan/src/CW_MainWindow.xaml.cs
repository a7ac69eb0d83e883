/*
 * Shows and edits fan curves for four ports plus one combined curve, and displays live fan duty
 * and speed read from a service. Working curves sit in _Struct_CubeFan, indexed by mode (0
 * Balance, 1 Silent, 2 GameMode, 3 Customize) and port. They are seeded from one of two default
 * tables, picked by the fan count in the registry. SetMode and UI_Refresh choose the charts for
 * the mode and load points into them. CalculBallPoint turns points into pixel hit boxes that the
 * mouse handlers use to highlight, tip and drag points. ThreadUpdateUI moves the live markers;
 * FanApply, ApplyFanMode and Button_FanSave_Click send or save curves.
 */
using System;
using CS_CommonAPI;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Cube_Fan
{
    public partial class CW_MainWindow : UserControl
    {
        /// <summary>
        /// Holds the UTF-8 payload that ApplyFanControl builds just before copying it into the
        /// set-value command. It carries nothing meaningful between calls.
        /// </summary>
        private byte[] JSON_Bytes;
        /// <summary>
        /// Shared scratch buffer. ThreadUpdateUI stores the monitor reply here, ApplyFanControl
        /// stores the reply to a set command, and ApplyFanMode stores the encoded mode name it
        /// sends. Each use overwrites the previous contents.
        /// </summary>
        private byte[] ByteBuffer;
        /// <summary>
        /// Last pointer position, in pixels of whichever chart the current mouse handler is
        /// serving. The big combined chart and the port charts use different X scales, so a value
        /// only makes sense together with the chart it was taken from.
        /// </summary>
        private Point CurPoint;
        /// <summary>
        /// Pointer position converted to curve units by the mouse handlers: MoveT from X and MoveD
        /// from Y. Both are bytes, so each conversion goes through Convert.ToByte, which rounds to
        /// the nearest whole unit.
        /// </summary>
        private byte MoveT = 0, MoveD = 0;
        /// <summary>
        /// CurFanIndex selects the port that hover, tip, drag and ApplyFanControl work on: 0 to 3
        /// for ports, and 4 for the combined curve in FanApply. Several loops leave it at their
        /// last index. FanModeIndex selects the mode row of _Struct_CubeFan; SetMode maps Balance,
        /// Silent, GameMode and Customize to 0, 1, 2 and 3, and many checks treat 3 as Customize.
        /// </summary>
        private int CurFanIndex, FanModeIndex;
        private int CurTemp = 0;
        /// <summary>
        /// FocusIndex is the point (0 to 3) being dragged, or -1 when no drag is in progress.
        /// Mouse-down sets it, and mouse-up and mouse-leave clear it. FanTipIndex remembers which
        /// point the visible tip describes, so Show_FAN_Tip only lays the tip out again when the
        /// pointer reaches a different point.
        /// </summary>
        private int FocusIndex = -1, FanTipIndex = -1;
        /// <summary>
        /// Set by the hover pass of PreviewMouseMove when a point's hit box contains the pointer.
        /// If it is still false after the scan, the highlight and the tip are cleared.
        /// </summary>
        private bool GetBool = false;
        /// <summary>
        /// Reused text buffer. It holds the decoded monitor JSON in ThreadUpdateUI and the
        /// semicolon-separated list built in ApplyFanControl.
        /// </summary>
        private string StrBuffer = "";
        /// <summary>
        /// Records what the user tried to do when the unsaved-changes popup may appear: 0 for
        /// closing the panel, 1 to 3 for switching to Balance, Silent or GameMode. btn_Discard
        /// reads it to choose between closing the panel and calling SetMode.
        /// </summary>
        private int iNotSaveStatus;
        public struct FanMonitor
        {
            public int Speed;
            public byte Duty;
        }
        /// <summary>
        /// Latest monitor snapshot. ThreadUpdateUI replaces it only when the reply decodes to a
        /// non-empty string, so an empty reply leaves the previous snapshot in place.
        /// </summary>
        private DataCenter.StructData_Fan structData_Fan = new DataCenter.StructData_Fan();
        /// <summary>
        /// Becomes true only at the end of the constructor, after every array is filled. UI_Refresh
        /// and rdbMode_Checked do nothing while it is false.
        /// </summary>
        public bool bInitial = false;
        private int[] Temperature = new int[4];
        /// <summary>
        /// Pixel hit boxes of the curve points, indexed [view][point][edge]. Views 0 to 3 are the
        /// per-port charts and view 4 is the combined chart; the edges are left, top, right and
        /// bottom. Ten point slots are allocated per view, but CalculBallPoint fills only the first
        /// four.
        /// </summary>
        private double[][][] CurBorderPoint = new double[5][][];
        /// <summary>
        /// One hover-only chart per port, used for the preset modes. The constructor wires move and
        /// leave handlers to these, but no button handlers.
        /// </summary>
        internal View_SamrtFAN_Silent[] _View_SamrtFAN = new View_SamrtFAN_Silent[4];
        /// <summary>
        /// One editable chart per port, used in Customize when ports are not synced. These charts
        /// get the full set of drag handlers.
        /// </summary>
        internal View_SamrtFAN[] _View_SamrtFAN_Customize = new View_SamrtFAN[4];
        /// <summary>
        /// A single wide editable chart for the combined curve, shown when all ports are synced in
        /// Customize. It maps T at 14.27 pixels per unit instead of the port charts' 4.18.
        /// </summary>
        internal View_SamrtFAN_Big _View_SamrtFAN_Customize_Big = new View_SamrtFAN_Big();
        /// <summary>
        /// Working curves, indexed [mode][port]. Modes 0 to 2 hold four port curves. Mode 3 holds a
        /// fifth entry, index 4, for the combined curve. Each entry's Level_T and Level_D arrays
        /// have ten slots, and the first four hold the curve's points in order.
        /// </summary>
        public CS_CommonAPI.Struct_Info_SmartFAN[][] _Struct_CubeFan = new Struct_Info_SmartFAN[][]
        {
            new CS_CommonAPI.Struct_Info_SmartFAN[4],
            new CS_CommonAPI.Struct_Info_SmartFAN[4],
            new CS_CommonAPI.Struct_Info_SmartFAN[4],
            new CS_CommonAPI.Struct_Info_SmartFAN[5],
        };

        /// <summary>
        /// Defaults in the same [mode][port] shape, with each port stored as a 4x2 array of {T, D}
        /// rows. The constructor and Resume_FanMode fill it from one of the two tables below.
        /// Array.Copy copies only the inner array references, so its rows are the table's own
        /// arrays.
        /// </summary>
        public byte[][][,] Array_FanMode = new byte[4][][,];
        /// <summary>
        /// Defaults used when the fan count is 15 or lower. Each inner row is {Level_T, Level_D}
        /// for one point, and points rise in both columns; for example, Balance runs from {35,28}
        /// to {90,100}. The Customize group has five entries so it can also fill the combined
        /// curve.
        /// </summary>
        public byte[][][,] EZ120_Array_FanMode_15 = new byte[][][,]
        {
            new byte[][,]
            {
                new byte[,]{{35,28}, {40,40}, {70,70}, {90,100} },
                new byte[,]{{35,28}, {40,40}, {70,70}, {90,100} },
                new byte[,]{{35,28}, {40,40}, {70,70}, {90,100} },
                new byte[,]{{35,28}, {40,40}, {70,70}, {90,100} },
            },
            new byte[][,]
            {
                new byte[,]{{50,28}, {60,35}, {80,50}, {90,70} },
                new byte[,]{{50,28}, {60,35}, {80,50}, {90,70} },
                new byte[,]{{50,28}, {60,35}, {80,50}, {90,70} },
                new byte[,]{{50,28}, {60,35}, {80,50}, {90,70} },
            },
            new byte[][,]
            {
                new byte[,]{{35,28}, {40,50}, {50,70}, {70,100} },
                new byte[,]{{35,28}, {40,50}, {50,70}, {70,100} },
                new byte[,]{{35,28}, {40,50}, {50,70}, {70,100} },
                new byte[,]{{35,28}, {40,50}, {50,70}, {70,100} },
            },
            new byte[][,]
            {
                new byte[,]{{35,28}, {40,50}, {50,70}, {81,100}},
                new byte[,]{{35,28}, {40,50}, {50,70}, {81,100}},
                new byte[,]{{35,28}, {40,50}, {50,70}, {81,100}},
                new byte[,]{{35,28}, {40,50}, {50,70}, {81,100}},
                new byte[,]{{35,28}, {40,50}, {50,70}, {81,100}},
            },
        };
        /// <summary>
        /// Defaults used when the fan count is above 15. The first column matches the table above,
        /// but the second column is capped lower. For example, the last Balance point is {90,70}
        /// instead of {90,100}, and the last Customize point is {81,70} instead of {81,100}.
        /// </summary>
        public byte[][][,] EZ120_Array_FanMode_18 = new byte[][][,]
        {
            new byte[][,]
            {
                new byte[,]{{35,28}, {40,40}, {70,60}, {90,70} },
                new byte[,]{{35,28}, {40,40}, {70,60}, {90,70} },
                new byte[,]{{35,28}, {40,40}, {70,60}, {90,70} },
                new byte[,]{{35,28}, {40,40}, {70,60}, {90,70} },
            },
            new byte[][,]
            {
                new byte[,]{{50,28}, {60,35}, {80,50}, {90,70} },
                new byte[,]{{50,28}, {60,35}, {80,50}, {90,70} },
                new byte[,]{{50,28}, {60,35}, {80,50}, {90,70} },
                new byte[,]{{50,28}, {60,35}, {80,50}, {90,70} },
            },
            new byte[][,]
            {
                new byte[,]{{35,28}, {40,50}, {50,60}, {70,70} },
                new byte[,]{{35,28}, {40,50}, {50,60}, {70,70} },
                new byte[,]{{35,28}, {40,50}, {50,60}, {70,70} },
                new byte[,]{{35,28}, {40,50}, {50,60}, {70,70} },
            },
            new byte[][,]
            {
                new byte[,]{{35,28}, {40,50}, {50,60}, {81,70}},
                new byte[,]{{35,28}, {40,50}, {50,60}, {81,70}},
                new byte[,]{{35,28}, {40,50}, {50,60}, {81,70}},
                new byte[,]{{35,28}, {40,50}, {50,60}, {81,70}},
                new byte[,]{{35,28}, {40,50}, {50,60}, {81,70}},
            },
        };
        /// <summary>
        /// Chooses the default table by fan count, builds and places every curve chart, and copies
        /// the defaults into the working curves. bInitial is raised only after all of this is done.
        /// </summary>
        public CW_MainWindow()
        {
            InitializeComponent();
            DataCenter._CW_MainWindow = this;
            // A missing CubeFanCount value falls back to 12, which selects the table for 15 fans
            // or fewer.
            if (C_Registry.IsKeyNameExist(@"Component\Mystic Light\LED", "CubeFanCount"))
            {
                DataCenter.iFanCount = C_Registry.GetKeyIntValue(@"Component\Mystic Light\LED", "CubeFanCount");
            }
            else
            {
                DataCenter.iFanCount = 12;
            }
            // A count strictly above 15 picks the _18 table, so exactly 15 still uses the _15
            // table. Only the four top-level references are copied, so Array_FanMode shares its
            // inner arrays with the chosen table.
            if (DataCenter.iFanCount > 15)
            {
                Array.Copy(EZ120_Array_FanMode_18, Array_FanMode, Array_FanMode.Length);
            }
            else
            {
                Array.Copy(EZ120_Array_FanMode_15, Array_FanMode, Array_FanMode.Length);
            }
                // Each port gets both a hover-only chart and an editable chart, at the same margin
                // on the same canvas. Only one is visible at a time, as chosen by SetMode and
                // UI_Refresh. The Tag holds the port index, which the mouse handlers cast back to
                // int to find the sender's port.
                for (int i = 0; i < 4; i++)
            {
                _View_SamrtFAN[i] = new View_SamrtFAN_Silent();
                _View_SamrtFAN[i].Margin = new Thickness(69, 53, 0, 0);
                _View_SamrtFAN[i].HorizontalAlignment = HorizontalAlignment.Left;
                _View_SamrtFAN[i].VerticalAlignment = VerticalAlignment.Top;
                _View_SamrtFAN[i].ClipToBounds = true;
                _View_SamrtFAN[i].Tag = i;
                // Hover-only charts get move and leave handlers but no button handlers, so their
                // points can be highlighted and tipped but never dragged.
                _View_SamrtFAN[i].PreviewMouseMove += new System.Windows.Input.MouseEventHandler(_View_SamrtFAN_PreviewMouseMove);
                _View_SamrtFAN[i].MouseLeave += new System.Windows.Input.MouseEventHandler(_View_SamrtFAN_MouseLeave);

                _View_SamrtFAN_Customize[i] = new View_SamrtFAN();
                _View_SamrtFAN_Customize[i].Margin = new Thickness(69, 53, 0, 0);
                _View_SamrtFAN_Customize[i].HorizontalAlignment = HorizontalAlignment.Left;
                _View_SamrtFAN_Customize[i].VerticalAlignment = VerticalAlignment.Top;
                _View_SamrtFAN_Customize[i].ClipToBounds = true;
                _View_SamrtFAN_Customize[i].Tag = i;
                _View_SamrtFAN_Customize[i].PreviewMouseLeftButtonDown += new MouseButtonEventHandler(_View_SamrtFAN_PreviewMouseLeftButtonDown);
                _View_SamrtFAN_Customize[i].PreviewMouseLeftButtonUp += new MouseButtonEventHandler(_View_SamrtFAN_PreviewMouseLeftButtonUp);
                _View_SamrtFAN_Customize[i].PreviewMouseMove += new System.Windows.Input.MouseEventHandler(_View_SamrtFAN_PreviewMouseMove);
                _View_SamrtFAN_Customize[i].MouseLeave += new System.Windows.Input.MouseEventHandler(_View_SamrtFAN_MouseLeave);
            }
            // The combined chart has no Tag. Its events go down the all-sync branches of the
            // handlers, which never read the Tag.
            _View_SamrtFAN_Customize_Big.Margin = new Thickness(69, 56, 0, 0);
            _View_SamrtFAN_Customize_Big.HorizontalAlignment = HorizontalAlignment.Left;
            _View_SamrtFAN_Customize_Big.VerticalAlignment = VerticalAlignment.Top;
            _View_SamrtFAN_Customize_Big.ClipToBounds = true;
            _View_SamrtFAN_Customize_Big.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(_View_SamrtFAN_PreviewMouseLeftButtonDown);
            _View_SamrtFAN_Customize_Big.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(_View_SamrtFAN_PreviewMouseLeftButtonUp);
            _View_SamrtFAN_Customize_Big.PreviewMouseMove += new System.Windows.Input.MouseEventHandler(_View_SamrtFAN_PreviewMouseMove);
            _View_SamrtFAN_Customize_Big.MouseLeave += new System.Windows.Input.MouseEventHandler(_View_SamrtFAN_MouseLeave);

            // The port charts go on the four per-port canvases, and the combined chart goes on
            // Canvas_Smart_Port1_4.
            Canvas_Smart_Port1.Children.Add(_View_SamrtFAN[0]);
            Canvas_Smart_Port2.Children.Add(_View_SamrtFAN[1]);
            Canvas_Smart_Port3.Children.Add(_View_SamrtFAN[2]);
            Canvas_Smart_Port4.Children.Add(_View_SamrtFAN[3]);

            Canvas_Smart_Port1.Children.Add(_View_SamrtFAN_Customize[0]);
            Canvas_Smart_Port2.Children.Add(_View_SamrtFAN_Customize[1]);
            Canvas_Smart_Port3.Children.Add(_View_SamrtFAN_Customize[2]);
            Canvas_Smart_Port4.Children.Add(_View_SamrtFAN_Customize[3]);

            Canvas_Smart_Port1_4.Children.Add(_View_SamrtFAN_Customize_Big);

            // Allocates only the outer two levels of the hit-box table. CalculBallPoint creates
            // the innermost four-edge arrays each time it runs.
            for (int a = 0; a < 5; a++)
            {
                CurBorderPoint[a] = new double[10][];
            }
            // The guard i >= 3 || k <= 3 matches the jagged shape: modes 0 to 2 have ports 0 to 3,
            // and mode 3 also has port 4. For example, i = 1, k = 4 is skipped because that slot
            // does not exist.
            for (int i = 0; i < 4; i++)
            {
                for(int k = 0; k < 5; k++)
                {
                    if (i >= 3 || k <= 3)
                    {
                        _Struct_CubeFan[i][k] = new Struct_Info_SmartFAN() { Level_T = new byte[10], Level_D = new byte[10] };
                    }
                }
            }

            // Copies the first four points of each default into the working curves element by
            // element, so edits to the working arrays never change the default tables.
            for (int i = 0; i < 4; i++)
            {
                for (int k = 0; k < 5; k++)
                {
                    if (i >= 3 || k <= 3)
                    {
                        for (int j = 0; j < 4; j++)
                        {
                            _Struct_CubeFan[i][k].Level_T[j] = Array_FanMode[i][k][j, 0];
                            _Struct_CubeFan[i][k].Level_D[j] = Array_FanMode[i][k][j, 1];
                        }
                    }
                }
            }
            bInitial = true;
        }

        /// <summary>
        /// Re-reads the fan count, reselects the default table and overwrites every working curve
        /// with its defaults, which discards any unsaved edits. It does not redraw a chart or
        /// rebuild the hit boxes.
        /// </summary>
        public void Resume_FanMode()
        {
            if (C_Registry.IsKeyNameExist(@"Component\Mystic Light\LED", "CubeFanCount"))
            {
                // Uses the same fallback as the constructor: a missing value means 12 fans.
                DataCenter.iFanCount = Convert.ToInt32(C_Registry.GetKeyValue(@"Component\Mystic Light\LED", "CubeFanCount"));
            }
            else
            {
                DataCenter.iFanCount = 12;
            }
            if (DataCenter.iFanCount > 15)
            {
                Array.Copy(EZ120_Array_FanMode_18, Array_FanMode, Array_FanMode.Length);
            }
            else
            {
                Array.Copy(EZ120_Array_FanMode_15, Array_FanMode, Array_FanMode.Length);
            }
            for (int i = 0; i < 4; i++)
            {
                for (int k = 0; k < 5; k++)
                {
                    if (i >= 3 || k <= 3)
                    {
                        for (int j = 0; j < 4; j++)
                        {
                            _Struct_CubeFan[i][k].Level_T[j] = Array_FanMode[i][k][j, 0];
                            _Struct_CubeFan[i][k].Level_D[j] = Array_FanMode[i][k][j, 1];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Queues an update of the mode radio, grid images and chart visibility for the current
        /// FanModeIndex. It does nothing until bInitial is set. Errors raised inside the queued
        /// work are logged, not rethrown.
        /// </summary>
        private void UI_Refresh()
        {
            if (bInitial)
            {
                // BeginInvoke queues the work on the control's dispatcher and returns at once, so
                // none of the changes are visible yet when UI_Refresh returns.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Customize (FanModeIndex 3) shows the editable charts and the all-sync
                        // option. Any other index is handled as a preset.
                        if (FanModeIndex == 3)
                        {
                            StackPanel_AllSync.Visibility = Visibility.Visible;
                            DataCenter.sFanMode = "Customize";
                            rdbCustomize.IsChecked = true;
                            // Grid images depend on two conditions. A fan count above 15 selects
                            // the _n variants, and a CurrentDegree_Temp above zero selects the _f
                            // variants; the latter is the same condition under which Show_FAN_Tip
                            // prints °F.
                            if (DataCenter.iFanCount > 15)
                            {
                                if (DataCenter.CurrentDegree_Temp > 0)
                                {
                                    Image_Smart_Port1.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f_n") as ImageSource;
                                    Image_Smart_Port2.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f_n") as ImageSource;
                                    Image_Smart_Port3.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f_n") as ImageSource;
                                    Image_Smart_Port4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f_n") as ImageSource;
                                    Image_Smart_Port1_4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_big_f_n") as ImageSource;
                                }
                                else
                                {
                                    Image_Smart_Port1.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_n") as ImageSource;
                                    Image_Smart_Port2.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_n") as ImageSource;
                                    Image_Smart_Port3.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_n") as ImageSource;
                                    Image_Smart_Port4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_n") as ImageSource;
                                    Image_Smart_Port1_4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_big_n") as ImageSource;
                                }
                            }
                            else
                            {
                                if (DataCenter.CurrentDegree_Temp > 0)
                                {
                                    Image_Smart_Port1.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f") as ImageSource;
                                    Image_Smart_Port2.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f") as ImageSource;
                                    Image_Smart_Port3.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f") as ImageSource;
                                    Image_Smart_Port4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f") as ImageSource;
                                    Image_Smart_Port1_4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_big_f") as ImageSource;
                                }
                                else
                                {
                                    Image_Smart_Port1.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize") as ImageSource;
                                    Image_Smart_Port2.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize") as ImageSource;
                                    Image_Smart_Port3.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize") as ImageSource;
                                    Image_Smart_Port4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize") as ImageSource;
                                    Image_Smart_Port1_4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_big") as ImageSource;
                                }
                            }
                            Canvas_FanSettingLine.Visibility = Visibility.Visible;
                            tb_CustomizeFan.Visibility = Visibility.Visible;
                            // Pushes all four points of each port's Customize curve into its
                            // editable chart and shows that chart in place of the hover-only one.
                            // CurFanIndex is left at 3.
                            for (int i = 0; i < 4; i++)
                            {
                                CurFanIndex = i;
                                for (int j = 0; j < 4; j++)
                                {
                                    _View_SamrtFAN_Customize[i].SetSmartBall(j + 1, _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_T[j], _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_D[j]);
                                }
                                _View_SamrtFAN[i].Visibility = Visibility.Collapsed;
                                _View_SamrtFAN_Customize[i].Visibility = Visibility.Visible;
                            }
                            // The combined chart always shows the fifth curve of the Customize
                            // row, whatever the sync setting.
                            for (int j = 0; j < 4; j++)
                            {
                                _View_SamrtFAN_Customize_Big.SetSmartBall(j + 1, _Struct_CubeFan[FanModeIndex][4].Level_T[j], _Struct_CubeFan[FanModeIndex][4].Level_D[j]);
                            }
                            // A port's reset button is shown when any of its four points differs
                            // from the default in Array_FanMode. This pass only turns buttons on;
                            // it never hides a button that is already visible or clears a flag.
                            bool bBigBall = false;
                            bBigBall = false;
                            for (int j = 0; j < 4; j++)
                            {
                                if (_Struct_CubeFan[3][0].Level_T[j] != Array_FanMode[3][0][j, 0] || _Struct_CubeFan[3][0].Level_D[j] != Array_FanMode[3][0][j, 1])
                                {
                                    bBigBall = true;
                                    break;
                                }
                            }
                            if (bBigBall)
                            {
                                bt_Reset1.Visibility = Visibility.Visible;
                                ResetButton[0] = true;
                            }
                            bBigBall = false;
                            for (int j = 0; j < 4; j++)
                            {
                                if (_Struct_CubeFan[3][1].Level_T[j] != Array_FanMode[3][1][j, 0] || _Struct_CubeFan[3][1].Level_D[j] != Array_FanMode[3][1][j, 1])
                                {
                                    bBigBall = true;
                                    break;
                                }
                            }
                            if (bBigBall)
                            {
                                bt_Reset2.Visibility = Visibility.Visible;
                                ResetButton[1] = true;
                            }
                            bBigBall = false;
                            for (int j = 0; j < 4; j++)
                            {
                                if (_Struct_CubeFan[3][2].Level_T[j] != Array_FanMode[3][2][j, 0] || _Struct_CubeFan[3][2].Level_D[j] != Array_FanMode[3][2][j, 1])
                                {
                                    bBigBall = true;
                                    break;
                                }
                            }
                            if (bBigBall)
                            {
                                bt_Reset3.Visibility = Visibility.Visible;
                                ResetButton[2] = true;
                            }
                            bBigBall = false;
                            for (int j = 0; j < 4; j++)
                            {
                                if (_Struct_CubeFan[3][3].Level_T[j] != Array_FanMode[3][3][j, 0] || _Struct_CubeFan[3][3].Level_D[j] != Array_FanMode[3][3][j, 1])
                                {
                                    bBigBall = true;
                                    break;
                                }
                            }
                            if (bBigBall)
                            {
                                bt_Reset4.Visibility = Visibility.Visible;
                                ResetButton[3] = true;
                            }

                            // Aligns the checkbox with the stored sync flag, without touching the
                            // canvases here.
                            cb_AllSync.IsChecked = DataCenter.bAllSync;
                        }
                        else
                        {
                            StackPanel_AllSync.Visibility = Visibility.Collapsed;
                            Canvas_Balance.Visibility = Visibility.Visible;
                            Canvas_Customize.Visibility = Visibility.Collapsed;
                            // Any index other than 1 or 2 falls back to Balance.
                            switch (FanModeIndex)
                            {
                                case 1:
                                    DataCenter.sFanMode = "Silent";
                                    rdbSilent.IsChecked = true;
                                    break;
                                case 2:
                                    DataCenter.sFanMode = "GameMode";
                                    rdbGameMode.IsChecked = true;
                                    break;
                                default:
                                    DataCenter.sFanMode = "Balance";
                                    rdbBalance.IsChecked = true;
                                    break;
                            }
                            // Preset modes use the 7g15 grid in both fan-count cases. Only the °F
                            // condition changes the image, and the combined chart's image is left
                            // unchanged.
                            if (DataCenter.CurrentDegree_Temp > 0)
                            {
                                Image_Smart_Port1.Source = this.TryFindResource("CF_PNG_ic_7g15_grid_customize_f") as ImageSource;
                                Image_Smart_Port2.Source = this.TryFindResource("CF_PNG_ic_7g15_grid_customize_f") as ImageSource;
                                Image_Smart_Port3.Source = this.TryFindResource("CF_PNG_ic_7g15_grid_customize_f") as ImageSource;
                                Image_Smart_Port4.Source = this.TryFindResource("CF_PNG_ic_7g15_grid_customize_f") as ImageSource;
                            }
                            else
                            {
                                Image_Smart_Port1.Source = this.TryFindResource("CF_PNG_ic_7g15_grid_customize") as ImageSource;
                                Image_Smart_Port2.Source = this.TryFindResource("CF_PNG_ic_7g15_grid_customize") as ImageSource;
                                Image_Smart_Port3.Source = this.TryFindResource("CF_PNG_ic_7g15_grid_customize") as ImageSource;
                                Image_Smart_Port4.Source = this.TryFindResource("CF_PNG_ic_7g15_grid_customize") as ImageSource;
                            }
                            Canvas_FanSettingLine.Visibility = Visibility.Collapsed;
                            tb_CustomizeFan.Visibility = Visibility.Collapsed;
                            // Loads each port's curve for the preset into its hover-only chart and
                            // hides the editable chart.
                            for (int i = 0; i < 4; i++)
                            {
                                CurFanIndex = i;
                                for (int j = 0; j < 4; j++)
                                {
                                    _View_SamrtFAN[i].SetSmartBall(j + 1, _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_T[j], _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_D[j]);
                                }
                                _View_SamrtFAN[i].Visibility = Visibility.Visible;
                                _View_SamrtFAN_Customize[i].Visibility = Visibility.Collapsed;
                            }
                            // Hit boxes are rebuilt only on the preset path. The Customize path
                            // keeps the boxes from the last CalculBallPoint call.
                            CalculBallPoint();
                        }
                    }
                    catch (Exception ex)
                    {
                        DataCenter.Print("UI_Refresh : " + ex.Message);
                    }
                }), null);
            }
        }
        /// <summary>
        /// True until the first Loaded event and true again after Unloaded. Every mouse handler
        /// returns early while it is set.
        /// </summary>
        private bool bUnLoad = true;
        /// <summary>
        /// Remembers which port reset buttons should be visible, so SetMode can restore them when
        /// switching back to Customize after a preset has hidden them.
        /// </summary>
        private bool[] ResetButton = new bool[4];
        /// <summary>
        /// Refreshes the mode UI, enables mouse handling and repaints each visible chart.
        /// UI_Refresh only queues its work, so the visibility checks below see the state from
        /// before that work runs.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCenter.Print("UI Loaded");
                UI_Refresh();
                bUnLoad = false;
                for (int i = 0; i < 4; i++)
                {
                    if (_View_SamrtFAN[i].Visibility == Visibility.Visible)
                    {
                        _View_SamrtFAN[i].InvalidateVisual();
                    }
                    if (_View_SamrtFAN_Customize[i].Visibility == Visibility.Visible)
                    {
                        _View_SamrtFAN_Customize[i].InvalidateVisual();
                    }
                }
                if (_View_SamrtFAN_Customize_Big.Visibility == Visibility.Visible)
                {
                    _View_SamrtFAN_Customize_Big.InvalidateVisual();
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("UI Loaded : " + ex.Message);
            }
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter.Print("UI UnLoaded");
            bUnLoad = true;
        }
        /// <summary>
        /// Closing while in Customize, when C_Json.CheckProfile() is true, raises the
        /// unsaved-changes popup and leaves 0 in iNotSaveStatus so that btn_Discard closes the
        /// panel afterwards. Otherwise the host grid is cleared and hidden, the main canvas is
        /// shown, and the Cooling Wizard module is told to close and given the current save state.
        /// </summary>
        public void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            iNotSaveStatus = 0;
            if (DataCenter.CurrentMode == 3 && C_Json.CheckProfile())
            {
                Grid_PopNotSaveMessage.Visibility = Visibility.Visible;
            }
            else
            {
                DataCenter._CoolingWizard_Main.Grid_CW_FanControl_Setting.Children.Clear();
                DataCenter._CoolingWizard_Main.Grid_CW_FanControl_Setting.Visibility = Visibility.Collapsed;
                DataCenter._CoolingWizard_Main.Canvas_Main.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToModule("Cooling Wizard", "CloseFull", DataCenter.ComponentName);
                // The save state is sent as the component name, a semicolon, then 1 when
                // CheckProfile(true) is true and 0 otherwise.
                DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", string.Format("{0};{1}", DataCenter.ComponentName, C_Json.CheckProfile(true) ? 1 : 0));
            }
        }

        /// <summary>
        /// Handles the mode radio buttons. It maps the sender's name to sFanMode and, for presets,
        /// records the choice in iNotSaveStatus for btn_Discard. A null sender or an unknown name
        /// keeps the previous sFanMode.
        /// </summary>
        public void rdbMode_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                DataCenter.Print("rdbMode_Checked");
                if (sender != null)
                {
                    switch (((RadioButton)sender).Name)
                    {
                        case "rdbBalance":
                            iNotSaveStatus = 1;
                            DataCenter.sFanMode = "Balance";
                            break;
                        case "rdbSilent":
                            iNotSaveStatus = 2;
                            DataCenter.sFanMode = "Silent";
                            break;
                        case "rdbGameMode":
                            iNotSaveStatus = 3;
                            DataCenter.sFanMode = "GameMode";
                            break;
                        case "rdbCustomize":
                            DataCenter.sFanMode = "Customize";
                            break;
                    }
                }
                // The popup only guards leaving Customize. Switching into Customize, or from one
                // preset to another, calls SetMode at once.
                if (DataCenter.sFanMode != "Customize" && DataCenter.CurrentMode == 3 && C_Json.CheckProfile())
                {
                    Grid_PopNotSaveMessage.Visibility = Visibility.Visible;
                }
                else
                {
                    SetMode();
                }
            }
        }

        /// <summary>
        /// Rebuilds each point's hit box as a 32-pixel square centred on the point. Ports 0 to 3
        /// use the current mode's curves at 4.18 pixels per T unit; index 4 always uses the
        /// Customize combined curve at 14.27. Y uses 3.15 pixels per D unit, flipped so that 100
        /// sits at the top. CurFanIndex is not read.
        /// </summary>
        private void CalculBallPoint()
        {
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    // A fresh four-element array is made for every point on each call, so nothing
                    // from an earlier call survives.
                    CurBorderPoint[i][j] = new double[4];
                    if (i == 4)
                    {
                        // Example: T = 81, D = 100 gives left 81 * 14.27 - 16 = 1139.87 and top
                        // (100 - 100) * 3.15 - 16 = -16, so right is 1171.87 and bottom is 16.
                        CurBorderPoint[i][j][0] = _Struct_CubeFan[3][i].Level_T[j] * 14.27 - 16;
                        CurBorderPoint[i][j][1] = (100 - _Struct_CubeFan[3][i].Level_D[j]) * 3.15 - 16;
                        CurBorderPoint[i][j][2] = CurBorderPoint[i][j][0] + 32;
                        CurBorderPoint[i][j][3] = CurBorderPoint[i][j][1] + 32;
                    }
                    else
                    {
                        // Example: T = 40, D = 50 gives left 40 * 4.18 - 16 = 151.2 and top 50 *
                        // 3.15 - 16 = 141.5, so right is 183.2 and bottom is 173.5.
                        CurBorderPoint[i][j][0] = _Struct_CubeFan[FanModeIndex][i].Level_T[j] * 4.18 - 16;
                        CurBorderPoint[i][j][1] = (100 - _Struct_CubeFan[FanModeIndex][i].Level_D[j]) * 3.15 - 16;
                        CurBorderPoint[i][j][2] = CurBorderPoint[i][j][0] + 32;
                        CurBorderPoint[i][j][3] = CurBorderPoint[i][j][1] + 32;
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides the hover tip for point FanIndex; -1 hides it. In synced Customize the
        /// combined-chart tip Grid_Tip2 is used and VieiwIndex is ignored. Otherwise Grid_Tip is
        /// placed on the canvas of port VieiwIndex using CurFanIndex's hit boxes. The text gives D
        /// as a percentage and T in °C, or in °F when CurrentDegree_Temp is non-zero.
        /// </summary>
        private void Show_FAN_Tip(int FanIndex, int VieiwIndex)
        {
            if (FanIndex == -1)
            {
                if (DataCenter.bAllSync && FanModeIndex == 3)
                {
                    Grid_Tip.Visibility = Visibility.Hidden;
                    if (Grid_Tip2.Visibility != Visibility.Hidden)
                    {
                        Grid_Tip2.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    Grid_Tip2.Visibility = Visibility.Hidden;
                    if (Grid_Tip.Visibility != Visibility.Hidden)
                    {
                        Grid_Tip.Visibility = Visibility.Hidden;
                    }
                }
            }
            else
            {
                if (DataCenter.bAllSync && FanModeIndex == 3)
                {
                    // The tip is laid out again only if it was not visible or the pointer has
                    // reached a different point. Repeated moves over the same point leave the tip
                    // alone.
                    if (Grid_Tip2.Visibility != Visibility.Visible || FanIndex != FanTipIndex)
                    {
                        FanTipIndex = FanIndex;
                        Grid_Tip2.Visibility = Visibility.Visible;
                        double PosLeft = 0, PosTop = 0, PosRight = 0, PosBottom = 0;
                        string sValue = "";
                        // Fahrenheit example: T = 40 gives 40 * 9 / 5.0 = 72, plus 32 is 104, so D
                        // = 50 shows "50% 104°F". Convert.ToInt32 rounds the scaled value before
                        // the 32 is added; for T = 33 it turns 59.4 into 59, giving 91.
                        sValue = string.Format(DataCenter.CurrentDegree_Temp == 0 ? "{0}% {1}°C" : "{0}% {1}°F", _Struct_CubeFan[FanModeIndex][4].Level_D[FanIndex], DataCenter.CurrentDegree_Temp == 0 ? _Struct_CubeFan[FanModeIndex][4].Level_T[FanIndex] : ((Convert.ToInt32(_Struct_CubeFan[FanModeIndex][4].Level_T[FanIndex] * 9 / 5.0)) + 32));
                        Label_FAN_Tip2.Text = sValue;

                        // The tip's left edge sits 15 pixels per character left of the point's
                        // right edge, and its top is 40 pixels below the point's bottom edge. The
                        // right and bottom margins leave a box of sValue.Length * 18 by 50 pixels
                        // inside CanvasMain. Example: "50% 40°C" has 8 characters, so the tip
                        // starts 120 pixels left of the box's right edge.
                        int TwoDigits = sValue.Length;
                        PosLeft = Canvas_Smart_Port1_4.Margin.Left + CurBorderPoint[4][FanIndex][2] - TwoDigits * 15;
                        PosTop = Canvas_Smart_Port1_4.Margin.Top + CurBorderPoint[4][FanIndex][3] + 40;
                        PosRight = CanvasMain.Width - PosLeft - sValue.Length * 18;
                        PosBottom = CanvasMain.Height - PosTop - 50;

                        Grid_Tip2.Margin = new Thickness(PosLeft, PosTop, PosRight, PosBottom);
                    }
                }
                else
                {
                    if (Grid_Tip.Visibility != Visibility.Visible || FanIndex != FanTipIndex)
                    {
                        FanTipIndex = FanIndex;
                        Grid_Tip.Visibility = Visibility.Visible;
                        double PosLeft = 0, PosTop = 0, PosRight = 0, PosBottom = 0;
                        string sValue = "";
                        sValue = string.Format(DataCenter.CurrentDegree_Temp == 0 ? "{0}% {1}°C" : "{0}% {1}°F", _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_D[FanIndex], DataCenter.CurrentDegree_Temp == 0 ? _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_T[FanIndex] : ((Convert.ToInt32(_Struct_CubeFan[FanModeIndex][CurFanIndex].Level_T[FanIndex] * 9 / 5.0)) + 32));
                        Label_FAN_Tip.Text = sValue;

                        int TwoDigits = sValue.Length;
                        // Any VieiwIndex other than 0, 1 or 2 places the tip against the fourth
                        // port's canvas.
                        if (VieiwIndex == 0)
                        {
                            PosLeft = Canvas_Smart_Port1.Margin.Left + CurBorderPoint[CurFanIndex][FanIndex][2] - TwoDigits * 15;
                            PosTop = Canvas_Smart_Port1.Margin.Top + CurBorderPoint[CurFanIndex][FanIndex][3] + 40;
                        }
                        else if (VieiwIndex == 1)
                        {
                            PosLeft = Canvas_Smart_Port2.Margin.Left + CurBorderPoint[CurFanIndex][FanIndex][2] - TwoDigits * 15;
                            PosTop = Canvas_Smart_Port2.Margin.Top + CurBorderPoint[CurFanIndex][FanIndex][3] + 40;
                        }
                        else if (VieiwIndex == 2)
                        {
                            PosLeft = Canvas_Smart_Port3.Margin.Left + CurBorderPoint[CurFanIndex][FanIndex][2] - TwoDigits * 15;
                            PosTop = Canvas_Smart_Port3.Margin.Top + CurBorderPoint[CurFanIndex][FanIndex][3] + 40;
                        }
                        else
                        {
                            PosLeft = Canvas_Smart_Port4.Margin.Left + CurBorderPoint[CurFanIndex][FanIndex][2] - TwoDigits * 15;
                            PosTop = Canvas_Smart_Port4.Margin.Top + CurBorderPoint[CurFanIndex][FanIndex][3] + 40;
                        }
                        PosRight = CanvasMain.Width - PosLeft - sValue.Length * 18;
                        PosBottom = CanvasMain.Height - PosTop - 50;

                        Grid_Tip.Margin = new Thickness(PosLeft, PosTop, PosRight, PosBottom);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a drag. It converts the press to curve units and picks the first point within 5
        /// units on both axes, storing its index in FocusIndex, or -1 when no point is close
        /// enough. Synced Customize tests the combined curve on the big chart; otherwise the
        /// sender's port chart is used.
        /// </summary>
        private void _View_SamrtFAN_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!bUnLoad)
                {
                    if (DataCenter.bAllSync && FanModeIndex == 3)
                    {
                        Grid_Tip2.Visibility = Visibility.Hidden;
                        // The position is taken relative to the combined chart, which is the same
                        // pixel space used for CurBorderPoint[4].
                        CurPoint = e.GetPosition(_View_SamrtFAN_Customize_Big);
                        // Pixel-to-unit conversion uses the same scales as CalculBallPoint.
                        // Convert.ToByte rounds; a press left of or below the plot is taken as 0,
                        // and one that gives more than 255 throws, which the empty catch drops.
                        MoveT = Convert.ToByte(Math.Max(0d, CurPoint.X / 14.27));
                        MoveD = Convert.ToByte(Math.Max(0d, (315 - CurPoint.Y) / 3.15));
                        FocusIndex = -1;
                        int MaxArraySize = 4;
                        for (int i = 0; i < MaxArraySize; i++)
                        {
                            // Example on the big chart: a press at X = 570, Y = 160 gives 570 /
                            // 14.27 ≈ 39.9, rounded to 40, and 155 / 3.15 ≈ 49.2, rounded to 49. A
                            // point at {40, 50} is within 5 on both axes, so it is chosen.
                            if (Math.Abs(_Struct_CubeFan[FanModeIndex][4].Level_T[i] - MoveT) < 5 && Math.Abs(_Struct_CubeFan[FanModeIndex][4].Level_D[i] - MoveD) < 5)
                            {
                                FocusIndex = i;
                                break;
                            }
                        }
                    }
                    else
                    {
                        Grid_Tip.Visibility = Visibility.Hidden;
                        // The sender's Tag picks the chart for the position, but the points are
                        // tested against CurFanIndex, which PreviewMouseMove sets to the hovered
                        // chart's Tag.
                        int id = 0;
                        // sFanMode decides the sender's type. In Customize it is cast to
                        // View_SamrtFAN; otherwise it is cast to View_SamrtFAN_Silent.
                        if (DataCenter.sFanMode.Contains("Customize"))
                        {
                            id = (int)((View_SamrtFAN)sender).Tag;
                            CurPoint = e.GetPosition(_View_SamrtFAN_Customize[id]);
                        }
                        else
                        {
                            id = (int)((View_SamrtFAN_Silent)sender).Tag;
                            CurPoint = e.GetPosition(_View_SamrtFAN[id]);
                        }
                        // Example on a port chart: X = 170 gives 170 / 4.18 ≈ 40.7, rounded to 41,
                        // and Y = 160 gives D = 49. A point at {40, 50} is 1 unit off on each
                        // axis, so it becomes FocusIndex.
                        MoveT = Convert.ToByte(Math.Max(0d, CurPoint.X / 4.18));
                        MoveD = Convert.ToByte(Math.Max(0d, (315 - CurPoint.Y) / 3.15));
                        FocusIndex = -1;
                        int MaxArraySize = 4;
                        for (int i = 0; i < MaxArraySize; i++)
                        {
                            if (Math.Abs(_Struct_CubeFan[FanModeIndex][CurFanIndex].Level_T[i] - MoveT) < 5 && Math.Abs(_Struct_CubeFan[FanModeIndex][CurFanIndex].Level_D[i] - MoveD) < 5)
                            {
                                FocusIndex = i;
                                break;
                            }
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Ends a drag. If a point was held, it rebuilds the hit boxes so hover follows the moved
        /// point. In unsynced Customize it also checks whether the edited port now differs from its
        /// default. FocusIndex is cleared whether or not a drag took place.
        /// </summary>
        private void _View_SamrtFAN_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!bUnLoad)
                {
                    if (FocusIndex > -1)
                    {
                        CalculBallPoint();
                        if (FanModeIndex == 3 && !DataCenter.bAllSync)
                        {
                            bool bBigBall = false;
                            // Each case acts only while that port's reset button is collapsed. It
                            // shows the button and sets the matching ResetButton flag as soon as
                            // one point differs from Array_FanMode. A visible button is never
                            // hidden here, even if the drag put the curve back to its default.
                            switch (CurFanIndex)
                            {
                                case 0:
                                    if (bt_Reset1.Visibility != Visibility.Collapsed)
                                    {
                                        break;
                                    }
                                    for (int j = 0; j < 4; j++)
                                    {
                                        if (_Struct_CubeFan[3][CurFanIndex].Level_T[j] != Array_FanMode[3][CurFanIndex][j, 0] || _Struct_CubeFan[3][CurFanIndex].Level_D[j] != Array_FanMode[3][CurFanIndex][j, 1])
                                        {
                                            bBigBall = true;
                                            break;
                                        }
                                    }
                                    if (!bBigBall)
                                    {
                                        break;
                                    }
                                    bt_Reset1.Visibility = Visibility.Visible;
                                    ResetButton[0] = true;
                                    break;
                                case 1:
                                    if (bt_Reset2.Visibility != Visibility.Collapsed)
                                    {
                                        break;
                                    }
                                    for (int j = 0; j < 4; j++)
                                    {
                                        if (_Struct_CubeFan[3][CurFanIndex].Level_T[j] != Array_FanMode[3][CurFanIndex][j, 0] || _Struct_CubeFan[3][CurFanIndex].Level_D[j] != Array_FanMode[3][CurFanIndex][j, 1])
                                        {
                                            bBigBall = true;
                                            break;
                                        }
                                    }
                                    if (!bBigBall)
                                    {
                                        break;
                                    }
                                    bt_Reset2.Visibility = Visibility.Visible;
                                    ResetButton[1] = true;
                                    break;
                                case 2:
                                    if (bt_Reset3.Visibility != Visibility.Collapsed)
                                    {
                                        break;
                                    }
                                    for (int j = 0; j < 4; j++)
                                    {
                                        if (_Struct_CubeFan[3][CurFanIndex].Level_T[j] != Array_FanMode[3][CurFanIndex][j, 0] || _Struct_CubeFan[3][CurFanIndex].Level_D[j] != Array_FanMode[3][CurFanIndex][j, 1])
                                        {
                                            bBigBall = true;
                                            break;
                                        }
                                    }
                                    if (!bBigBall)
                                    {
                                        break;
                                    }
                                    bt_Reset3.Visibility = Visibility.Visible;
                                    ResetButton[2] = true;
                                    break;
                                case 3:
                                    if (bt_Reset4.Visibility == Visibility.Collapsed)
                                    {
                                        for (int j = 0; j < 4; j++)
                                        {
                                            if (_Struct_CubeFan[3][CurFanIndex].Level_T[j] != Array_FanMode[3][CurFanIndex][j, 0] || _Struct_CubeFan[3][CurFanIndex].Level_D[j] != Array_FanMode[3][CurFanIndex][j, 1])
                                            {
                                                bBigBall = true;
                                                break;
                                            }
                                        }
                                        if (bBigBall)
                                        {
                                            bt_Reset4.Visibility = Visibility.Visible;
                                            ResetButton[3] = true;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    FocusIndex = -1;
                }
            }
            catch { }
        }
        /// <summary>
        /// Has two jobs. While FocusIndex marks a held point, it converts the pointer to curve
        /// units, clamps them, and moves the point only if the curve stays ordered. Otherwise it
        /// hit-tests the pointer against CurBorderPoint to highlight a point and show its tip.
        /// Synced Customize works on the combined curve; the other case first sets CurFanIndex from
        /// the sender's Tag.
        /// </summary>
        private void _View_SamrtFAN_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (!bUnLoad)
                {
                    if (DataCenter.bAllSync && FanModeIndex == 3)
                    {
                        CurPoint = e.GetPosition(_View_SamrtFAN_Customize_Big);
                        // Bounds the hover scan to the four curve points.
                        int MaxArrayIndex = 4;
                        if (FocusIndex > -1)
                        {
                            // Limits depend on the fan count. Above 15, MoveT is held to 0..81 and
                            // MoveD to 0..70. In Customize, points 0 to 2 get MoveT of at most 80,
                            // while point 3 is pinned to MoveT 81 and MoveD 70.
                            if (DataCenter.iFanCount > 15)
                            {
                                byte MaxTemp = 70;
                                byte MinTemp = 0;
                                byte MaxDuty = 81;
                                byte MinDuty = 0;
                                if (FanModeIndex == 3)
                                {
                                    if (FocusIndex < 3)
                                    {
                                        MaxDuty = 80;
                                    }
                                    else
                                    {
                                        MinDuty = 81;
                                        MaxDuty = 81;
                                        MinTemp = 70;
                                    }
                                }
                                // Example: X = 1000 on the big chart gives 1000 / 14.27 ≈ 70.1,
                                // rounded to 70. That stays within every limit except point 3's,
                                // where it becomes 81.
                                MoveT = Convert.ToByte(Math.Max(0d, CurPoint.X / 14.27));
                                if (MoveT > 81)
                                {
                                    MoveT = 81;
                                }
                                else if (MoveT < 0)
                                {
                                    MoveT = 0;
                                }
                                if (MoveT > MaxDuty)
                                {
                                    MoveT = MaxDuty;
                                }
                                else if (MoveT < MinDuty)
                                {
                                    MoveT = MinDuty;
                                }

                                // 315 px is the plot height, so Y = 0 maps to 100 units and Y =
                                // 315 maps to 0. A Y below the plot would go negative, so it is
                                // taken as 0.
                                MoveD = Convert.ToByte(Math.Max(0d, (315 - CurPoint.Y) / 3.15));
                                if (MoveD > 70)
                                {
                                    MoveD = 70;
                                }
                                else if (MoveD < 0)
                                {
                                    MoveD = 0;
                                }
                                if (MoveD > MaxTemp)
                                {
                                    MoveD = MaxTemp;
                                }
                                else if (MoveD < MinTemp)
                                {
                                    MoveD = MinTemp;
                                }
                            }
                            else
                            {
                                // With 15 fans or fewer, both values range over 0..100. In
                                // Customize, points 0 to 2 get MoveT of at most 80, and point 3
                                // gets MoveT pinned to 81 and MoveD of at least 70.
                                byte MaxTemp = 100;
                                byte MinTemp = 0;
                                byte MaxDuty = 100;
                                byte MinDuty = 0;
                                if (FanModeIndex == 3)
                                {
                                    if (FocusIndex < 3)
                                    {
                                        MaxDuty = 80;
                                    }
                                    else
                                    {
                                        MinDuty = 81;
                                        MaxDuty = 81;
                                        MinTemp = 70;
                                    }
                                }
                                MoveT = Convert.ToByte(Math.Max(0d, CurPoint.X / 14.27));
                                if (MoveT > 100)
                                {
                                    MoveT = 100;
                                }
                                else if (MoveT < 0)
                                {
                                    MoveT = 0;
                                }
                                if (MoveT > MaxDuty)
                                {
                                    MoveT = MaxDuty;
                                }
                                else if (MoveT < MinDuty)
                                {
                                    MoveT = MinDuty;
                                }

                                MoveD = Convert.ToByte(Math.Max(0d, (315 - CurPoint.Y) / 3.15));
                                if (MoveD > 100)
                                {
                                    MoveD = 100;
                                }
                                else if (MoveD < 0)
                                {
                                    MoveD = 0;
                                }
                                if (MoveD > MaxTemp)
                                {
                                    MoveD = MaxTemp;
                                }
                                else if (MoveD < MinTemp)
                                {
                                    MoveD = MinTemp;
                                }
                            }
                            // A move is kept only if the curve stays ordered. MoveT must be
                            // strictly between the neighbours' T values, and MoveD between the
                            // neighbours' D values, with equality allowed. Point 0 checks only its
                            // right neighbour, and point 3 only its left. Example: with neighbours
                            // {40,50} and {70,70}, a middle point may go to {55,60} but not to
                            // {70,60}. A rejected move leaves the point where it was.
                            if (FocusIndex > -1)
                            {
                                if (FocusIndex == 0)
                                {
                                    if (MoveT < _Struct_CubeFan[FanModeIndex][4].Level_T[FocusIndex + 1] && MoveD <= _Struct_CubeFan[FanModeIndex][4].Level_D[FocusIndex + 1])
                                    {
                                        _Struct_CubeFan[FanModeIndex][4].Level_T[FocusIndex] = MoveT;
                                        _Struct_CubeFan[FanModeIndex][4].Level_D[FocusIndex] = MoveD;
                                        _View_SamrtFAN_Customize_Big.SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                                    }
                                }
                                else if (FocusIndex == 3)
                                {
                                    if (MoveT > _Struct_CubeFan[FanModeIndex][4].Level_T[FocusIndex - 1] && MoveD >= _Struct_CubeFan[FanModeIndex][4].Level_D[FocusIndex - 1])
                                    {
                                        _Struct_CubeFan[FanModeIndex][4].Level_T[FocusIndex] = MoveT;
                                        _Struct_CubeFan[FanModeIndex][4].Level_D[FocusIndex] = MoveD;
                                        _View_SamrtFAN_Customize_Big.SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                                    }
                                }
                                else if (MoveT > _Struct_CubeFan[FanModeIndex][4].Level_T[FocusIndex - 1] && MoveT < _Struct_CubeFan[FanModeIndex][4].Level_T[FocusIndex + 1]
                                 && MoveD >= _Struct_CubeFan[FanModeIndex][4].Level_D[FocusIndex - 1] && MoveD <= _Struct_CubeFan[FanModeIndex][4].Level_D[FocusIndex + 1])
                                {
                                    _Struct_CubeFan[FanModeIndex][4].Level_T[FocusIndex] = MoveT;
                                    _Struct_CubeFan[FanModeIndex][4].Level_D[FocusIndex] = MoveD;
                                    _View_SamrtFAN_Customize_Big.SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                                }
                            }
                        }
                        else
                        {
                            // Hover: the first point whose hit box strictly contains the pointer
                            // gets SetSmartBallColor with its index and true, and its tip is
                            // shown. With no hit, 0 and false are passed and the tip is hidden.
                            // The boxes come from the last CalculBallPoint call, so they reflect
                            // the points as of the last drag end.
                            GetBool = false;
                            for (int i = 0; i < MaxArrayIndex; i++)
                            {
                                if (CurPoint.X > CurBorderPoint[4][i][0] && CurPoint.X < CurBorderPoint[4][i][2]
                                    && CurPoint.Y > CurBorderPoint[4][i][1] && CurPoint.Y < CurBorderPoint[4][i][3])
                                {
                                    GetBool = true;
                                    _View_SamrtFAN_Customize_Big.SetSmartBallColor(i, true);
                                    Show_FAN_Tip(i, 0);
                                    break;
                                }
                            }
                            if (!GetBool)
                            {
                                _View_SamrtFAN_Customize_Big.SetSmartBallColor(0, false);
                                Show_FAN_Tip(-1, -1);
                            }
                        }
                    }
                    else
                    {
                        // Non-synced path. The sender's Tag selects the chart and becomes
                        // CurFanIndex, which the mouse-down and tip code then read.
                        int id = 0;
                        if (DataCenter.sFanMode.Contains("Customize"))
                        {
                            id = (int)((View_SamrtFAN)sender).Tag;
                            CurPoint = e.GetPosition(_View_SamrtFAN_Customize[id]);
                        }
                        else
                        {
                            id = (int)((View_SamrtFAN_Silent)sender).Tag;
                            CurPoint = e.GetPosition(_View_SamrtFAN[id]);
                        }
                        CurFanIndex = id;
                        int MaxArrayIndex = 4;
                        if (FocusIndex > -1)
                        {
                            // Same limits as the synced path, but X is converted at 4.18 pixels
                            // per unit to suit the narrower port charts.
                            if (DataCenter.iFanCount > 15)
                            {
                                byte MaxTemp = 70;
                                byte MinTemp = 0;
                                byte MaxDuty = 81;
                                byte MinDuty = 0;
                                if (FanModeIndex == 3)
                                {
                                    if (FocusIndex < 3)
                                    {
                                        MaxDuty = 80;
                                    }
                                    else
                                    {
                                        MinDuty = 81;
                                        MaxDuty = 81;
                                        MinTemp = 70;
                                    }
                                }
                                MoveT = Convert.ToByte(Math.Max(0d, CurPoint.X / 4.18));
                                if (MoveT > 81)
                                {
                                    MoveT = 81;
                                }
                                else if (MoveT < 0)
                                {
                                    MoveT = 0;
                                }
                                if (MoveT > MaxDuty)
                                {
                                    MoveT = MaxDuty;
                                }
                                else if (MoveT < MinDuty)
                                {
                                    MoveT = MinDuty;
                                }

                                MoveD = Convert.ToByte(Math.Max(0d, (315 - CurPoint.Y) / 3.15));
                                if (MoveD > 70)
                                {
                                    MoveD = 70;
                                }
                                else if (MoveD < 0)
                                {
                                    MoveD = 0;
                                }
                                if (MoveD > MaxTemp)
                                {
                                    MoveD = MaxTemp;
                                }
                                else if (MoveD < MinTemp)
                                {
                                    MoveD = MinTemp;
                                }
                            }
                            else
                            {
                                byte MaxTemp = 100;
                                byte MinTemp = 0;
                                byte MaxDuty = 100;
                                byte MinDuty = 0;
                                if (FanModeIndex == 3)
                                {
                                    if (FocusIndex < 3)
                                    {
                                        MaxDuty = 80;
                                    }
                                    else
                                    {
                                        MinDuty = 81;
                                        MaxDuty = 81;
                                        MinTemp = 70;
                                    }
                                }
                                MoveT = Convert.ToByte(Math.Max(0d, CurPoint.X / 4.18));
                                if (MoveT > 100)
                                {
                                    MoveT = 100;
                                }
                                else if (MoveT < 0)
                                {
                                    MoveT = 0;
                                }
                                if (MoveT > MaxDuty)
                                {
                                    MoveT = MaxDuty;
                                }
                                else if (MoveT < MinDuty)
                                {
                                    MoveT = MinDuty;
                                }

                                MoveD = Convert.ToByte(Math.Max(0d, (315 - CurPoint.Y) / 3.15));
                                if (MoveD > 100)
                                {
                                    MoveD = 100;
                                }
                                else if (MoveD < 0)
                                {
                                    MoveD = 0;
                                }
                                if (MoveD > MaxTemp)
                                {
                                    MoveD = MaxTemp;
                                }
                                else if (MoveD < MinTemp)
                                {
                                    MoveD = MinTemp;
                                }
                            }
                            // Same ordering rule as the synced path, applied to the hovered port's
                            // curve in the current mode. Only editable charts have a button-down
                            // handler, so a drag can only start on one of them.
                            if (FocusIndex > -1)
                            {
                                if (FocusIndex == 0)
                                {
                                    if (MoveT < _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_T[FocusIndex + 1] && MoveD <= _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_D[FocusIndex + 1])
                                    {
                                        _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_T[FocusIndex] = MoveT;
                                        _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_D[FocusIndex] = MoveD;
                                        _View_SamrtFAN_Customize[id].SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                                    }
                                }
                                else if (FocusIndex == 3)
                                {
                                    if (MoveT > _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_T[FocusIndex - 1] && MoveD >= _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_D[FocusIndex - 1])
                                    {
                                        _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_T[FocusIndex] = MoveT;
                                        _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_D[FocusIndex] = MoveD;
                                        _View_SamrtFAN_Customize[id].SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                                    }
                                }
                                else if (MoveT > _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_T[FocusIndex - 1] && MoveT < _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_T[FocusIndex + 1]
                                 && MoveD >= _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_D[FocusIndex - 1] && MoveD <= _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_D[FocusIndex + 1])
                                {
                                    _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_T[FocusIndex] = MoveT;
                                    _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_D[FocusIndex] = MoveD;
                                    _View_SamrtFAN_Customize[id].SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                                }
                            }
                        }
                        else
                        {
                            // Hover over a port chart highlights the ball on whichever chart type
                            // is active for that port, and places the tip against that port's
                            // canvas.
                            GetBool = false;
                            for (int i = 0; i < MaxArrayIndex; i++)
                            {
                                if (CurPoint.X > CurBorderPoint[CurFanIndex][i][0] && CurPoint.X < CurBorderPoint[CurFanIndex][i][2]
                                    && CurPoint.Y > CurBorderPoint[CurFanIndex][i][1] && CurPoint.Y < CurBorderPoint[CurFanIndex][i][3])
                                {
                                    GetBool = true;
                                    // sFanMode, not FanModeIndex, decides which chart type is
                                    // highlighted, matching the cast of the sender above.
                                    if (DataCenter.sFanMode.Contains("Customize"))
                                    {
                                        _View_SamrtFAN_Customize[id].SetSmartBallColor(i, true);
                                    }
                                    else
                                    {
                                        _View_SamrtFAN[id].SetSmartBallColor(i, true);
                                    }
                                    Show_FAN_Tip(i, id);
                                    break;
                                }
                            }
                            if (!GetBool)
                            {
                                if (DataCenter.sFanMode.Contains("Customize"))
                                {
                                    _View_SamrtFAN_Customize[id].SetSmartBallColor(0, false);
                                }
                                else
                                {
                                    _View_SamrtFAN[id].SetSmartBallColor(0, false);
                                }
                                Show_FAN_Tip(-1, -1);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Leaving a chart clears the highlight and the tip and ends any drag, since FocusIndex is
        /// reset at the end. If a point was being dragged, the hit boxes are rebuilt first.
        /// </summary>
        private void _View_SamrtFAN_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                if (!bUnLoad)
                {
                    // In synced Customize, this hides Grid_Tip and clears the combined chart's
                    // highlight. No reset check runs for the combined curve.
                    if (DataCenter.bAllSync && FanModeIndex == 3)
                    {
                        Grid_Tip.Visibility = Visibility.Hidden;
                        _View_SamrtFAN_Customize_Big.SetSmartBallColor(0, false);
                        if (FocusIndex > -1)
                        {
                            CalculBallPoint();
                        }
                    }
                    else
                    {
                        Grid_Tip.Visibility = Visibility.Hidden;
                        int id = 0;
                        if (DataCenter.sFanMode.Contains("Customize"))
                        {
                            id = (int)((View_SamrtFAN)sender).Tag;
                            _View_SamrtFAN_Customize[id].SetSmartBallColor(0, false);
                        }
                        else
                        {
                            id = (int)((View_SamrtFAN_Silent)sender).Tag;
                            _View_SamrtFAN[id].SetSmartBallColor(0, false);
                        }
                        if (FocusIndex > -1)
                        {
                            CalculBallPoint();
                            // Same reset-button check as on mouse-up, for the port in CurFanIndex.
                            // A button is only ever turned on here.
                            if (FanModeIndex == 3)
                            {
                                bool bBigBall = false;
                                switch (CurFanIndex)
                                {
                                    case 0:
                                        if (bt_Reset1.Visibility != Visibility.Collapsed)
                                        {
                                            break;
                                        }
                                        for (int j = 0; j < 4; j++)
                                        {
                                            if (_Struct_CubeFan[3][CurFanIndex].Level_T[j] != Array_FanMode[3][CurFanIndex][j, 0] || _Struct_CubeFan[3][CurFanIndex].Level_D[j] != Array_FanMode[3][CurFanIndex][j, 1])
                                            {
                                                bBigBall = true;
                                                break;
                                            }
                                        }
                                        if (!bBigBall)
                                        {
                                            break;
                                        }
                                        bt_Reset1.Visibility = Visibility.Visible;
                                        ResetButton[0] = true;
                                        break;
                                    case 1:
                                        if (bt_Reset2.Visibility != Visibility.Collapsed)
                                        {
                                            break;
                                        }
                                        for (int j = 0; j < 4; j++)
                                        {
                                            if (_Struct_CubeFan[3][CurFanIndex].Level_T[j] != Array_FanMode[3][CurFanIndex][j, 0] || _Struct_CubeFan[3][CurFanIndex].Level_D[j] != Array_FanMode[3][CurFanIndex][j, 1])
                                            {
                                                bBigBall = true;
                                                break;
                                            }
                                        }
                                        if (!bBigBall)
                                        {
                                            break;
                                        }
                                        bt_Reset2.Visibility = Visibility.Visible;
                                        ResetButton[1] = true;
                                        break;
                                    case 2:
                                        if (bt_Reset3.Visibility != Visibility.Collapsed)
                                        {
                                            break;
                                        }
                                        for (int j = 0; j < 4; j++)
                                        {
                                            if (_Struct_CubeFan[3][CurFanIndex].Level_T[j] != Array_FanMode[3][CurFanIndex][j, 0] || _Struct_CubeFan[3][CurFanIndex].Level_D[j] != Array_FanMode[3][CurFanIndex][j, 1])
                                            {
                                                bBigBall = true;
                                                break;
                                            }
                                        }
                                        if (!bBigBall)
                                        {
                                            break;
                                        }
                                        bt_Reset3.Visibility = Visibility.Visible;
                                        ResetButton[2] = true;
                                        break;
                                    case 3:
                                        if (bt_Reset4.Visibility == Visibility.Collapsed)
                                        {
                                            for (int j = 0; j < 4; j++)
                                            {
                                                if (_Struct_CubeFan[3][CurFanIndex].Level_T[j] != Array_FanMode[3][CurFanIndex][j, 0] || _Struct_CubeFan[3][CurFanIndex].Level_D[j] != Array_FanMode[3][CurFanIndex][j, 1])
                                                {
                                                    bBigBall = true;
                                                    break;
                                                }
                                            }
                                            if (bBigBall)
                                            {
                                                bt_Reset4.Visibility = Visibility.Visible;
                                                ResetButton[3] = true;
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    FocusIndex = -1;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Polls the service for live fan data and moves each chart's live marker. It does nothing
        /// unless both DataCenter.IsRunning and CW_Running are true. It writes to WPF elements
        /// directly, not through the dispatcher, so it has to run on this control's thread.
        /// bRestart picks SetRealBallStartPoint over SetRealBallPoint for every marker; SetMode
        /// passes true.
        /// </summary>
        public void ThreadUpdateUI(bool bRestart = false)
        {
            if (DataCenter.IsRunning && DataCenter.CW_Running)
            {
                try
                {
                    // A null reply skips the whole update, including the final repaint.
                    ByteBuffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetMonitor);
                    if (ByteBuffer != null)
                    {
                        // When the registry value IsDebug under MB equals 1, the reply length is
                        // logged on every poll.
                        if (C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                        {
                            DataCenter.Print("CMD_GetMonitor : " + ByteBuffer.Length.ToString());
                        }
                        StrBuffer = Encoding.UTF8.GetString(ByteBuffer);
                        if (!string.IsNullOrEmpty(StrBuffer))
                        {
                            // Replaces the snapshot with the decoded JSON. An empty string keeps
                            // the previous snapshot.
                            structData_Fan = EX_JSON.JSONDeSerializer<DataCenter.StructData_Fan>(StrBuffer);
                        }
                        // BalanceDuty and MaxRPM end up holding the duty and speed of the
                        // highest-numbered port that reported a non-zero speed, because each
                        // spinning port overwrites them. Example: speeds {1200, 0, 900, 0} leave
                        // MaxRPM at 900, from the third port.
                        int BalanceDuty = 0, MaxRPM = 0;
                        if (structData_Fan != null)
                        {
                            if (structData_Fan.CurFanDuty != null && structData_Fan.CurFanSpeed != null)
                            {
                                // A port is updated only if both arrays reach its index, so a
                                // reply with two entries updates only the first two ports. A zero
                                // speed shows "0" and places the marker with zero duty and speed.
                                // The marker goes to whichever chart FanModeIndex makes active:
                                // the editable chart for 3, otherwise the hover-only chart.
                                if (structData_Fan.CurFanSpeed.Length > 0 && structData_Fan.CurFanDuty.Length > 0)
                                {
                                    if (structData_Fan.CurFanSpeed[0] == 0)
                                    {
                                        DataCenter._CoolingWizard_Main.uc_cw_advanced.run_port1_fanspeed.Text = "0";
                                        if (bRestart)
                                        {
                                            if (FanModeIndex == 3)
                                            {
                                                _View_SamrtFAN_Customize[0].SetRealBallStartPoint(100, 0, 0);
                                            }
                                            else
                                            {
                                                _View_SamrtFAN[0].SetRealBallStartPoint(100, 0, 0);
                                            }
                                        }
                                        else
                                        {
                                            if (FanModeIndex == 3)
                                            {
                                                _View_SamrtFAN_Customize[0].SetRealBallPoint(100, 0, 0);
                                            }
                                            else
                                            {
                                                _View_SamrtFAN[0].SetRealBallPoint(100, 0, 0);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        BalanceDuty = structData_Fan.CurFanDuty[0];
                                        MaxRPM = structData_Fan.CurFanSpeed[0];
                                        DataCenter._CoolingWizard_Main.uc_cw_advanced.run_port1_fanspeed.Text = structData_Fan.CurFanSpeed[0].ToString();
                                        if (bRestart)
                                        {
                                            if (FanModeIndex == 3)
                                            {
                                                // The first argument is always 100; the second and
                                                // third are the duty and speed reported for that
                                                // port.
                                                _View_SamrtFAN_Customize[0].SetRealBallStartPoint(100, structData_Fan.CurFanDuty[0], structData_Fan.CurFanSpeed[0]);
                                            }
                                            else
                                            {
                                                _View_SamrtFAN[0].SetRealBallStartPoint(100, structData_Fan.CurFanDuty[0], structData_Fan.CurFanSpeed[0]);
                                            }
                                        }
                                        else
                                        {
                                            if (FanModeIndex == 3)
                                            {
                                                _View_SamrtFAN_Customize[0].SetRealBallPoint(100, structData_Fan.CurFanDuty[0], structData_Fan.CurFanSpeed[0]);
                                            }
                                            else
                                            {
                                                _View_SamrtFAN[0].SetRealBallPoint(100, structData_Fan.CurFanDuty[0], structData_Fan.CurFanSpeed[0]);
                                            }
                                        }

                                    }
                                }
                                if (structData_Fan.CurFanSpeed.Length > 1 && structData_Fan.CurFanDuty.Length > 1)
                                {
                                    if (structData_Fan.CurFanSpeed[1] == 0)
                                    {
                                        DataCenter._CoolingWizard_Main.uc_cw_advanced.run_port2_fanspeed.Text = "0";
                                        if (bRestart)
                                        {
                                            if (FanModeIndex == 3)
                                            {
                                                _View_SamrtFAN_Customize[1].SetRealBallStartPoint(100, 0, 0);
                                            }
                                            else
                                            {
                                                _View_SamrtFAN[1].SetRealBallStartPoint(100, 0, 0);
                                            }
                                        }
                                        else
                                        {
                                            if (FanModeIndex == 3)
                                            {
                                                _View_SamrtFAN_Customize[1].SetRealBallPoint(100, 0, 0);
                                            }
                                            else
                                            {
                                                _View_SamrtFAN[1].SetRealBallPoint(100, 0, 0);
                                            }
                                        }

                                    }
                                    else
                                    {
                                        BalanceDuty = structData_Fan.CurFanDuty[1];
                                        MaxRPM = structData_Fan.CurFanSpeed[1];
                                        DataCenter._CoolingWizard_Main.uc_cw_advanced.run_port2_fanspeed.Text = structData_Fan.CurFanSpeed[1].ToString();
                                        if (bRestart)
                                        {
                                            if (FanModeIndex == 3)
                                            {
                                                _View_SamrtFAN_Customize[1].SetRealBallStartPoint(100, structData_Fan.CurFanDuty[1], structData_Fan.CurFanSpeed[1]);
                                            }
                                            else
                                            {
                                                _View_SamrtFAN[1].SetRealBallStartPoint(100, structData_Fan.CurFanDuty[1], structData_Fan.CurFanSpeed[1]);
                                            }
                                        }
                                        else
                                        {
                                            if (FanModeIndex == 3)
                                            {
                                                _View_SamrtFAN_Customize[1].SetRealBallPoint(100, structData_Fan.CurFanDuty[1], structData_Fan.CurFanSpeed[1]);
                                            }
                                            else
                                            {
                                                _View_SamrtFAN[1].SetRealBallPoint(100, structData_Fan.CurFanDuty[1], structData_Fan.CurFanSpeed[1]);
                                            }
                                        }
                                    }
                                }
                                if (structData_Fan.CurFanSpeed.Length > 2 && structData_Fan.CurFanDuty.Length > 2)
                                {
                                    if (structData_Fan.CurFanSpeed[2] == 0)
                                    {
                                        DataCenter._CoolingWizard_Main.uc_cw_advanced.run_port3_fanspeed.Text = "0";
                                        if (bRestart)
                                        {
                                            if (FanModeIndex == 3)
                                            {
                                                _View_SamrtFAN_Customize[2].SetRealBallStartPoint(100, 0, 0);
                                            }
                                            else
                                            {
                                                _View_SamrtFAN[2].SetRealBallStartPoint(100, 0, 0);
                                            }
                                        }
                                        else
                                        {
                                            if (FanModeIndex == 3)
                                            {
                                                _View_SamrtFAN_Customize[2].SetRealBallPoint(100, 0, 0);
                                            }
                                            else
                                            {
                                                _View_SamrtFAN[2].SetRealBallPoint(100, 0, 0);
                                            }
                                        }

                                    }
                                    else
                                    {
                                        BalanceDuty = structData_Fan.CurFanDuty[2];
                                        MaxRPM = structData_Fan.CurFanSpeed[2];
                                        DataCenter._CoolingWizard_Main.uc_cw_advanced.run_port3_fanspeed.Text = structData_Fan.CurFanSpeed[2].ToString();
                                        if (bRestart)
                                        {
                                            if (FanModeIndex == 3)
                                            {
                                                _View_SamrtFAN_Customize[2].SetRealBallStartPoint(100, structData_Fan.CurFanDuty[2], structData_Fan.CurFanSpeed[2]);
                                            }
                                            else
                                            {
                                                _View_SamrtFAN[2].SetRealBallStartPoint(100, structData_Fan.CurFanDuty[2], structData_Fan.CurFanSpeed[2]);
                                            }
                                        }
                                        else
                                        {
                                            if (FanModeIndex == 3)
                                            {
                                                _View_SamrtFAN_Customize[2].SetRealBallPoint(100, structData_Fan.CurFanDuty[2], structData_Fan.CurFanSpeed[2]);
                                            }
                                            else
                                            {
                                                _View_SamrtFAN[2].SetRealBallPoint(100, structData_Fan.CurFanDuty[2], structData_Fan.CurFanSpeed[2]);
                                            }
                                        }
                                    }
                                }
                                if (structData_Fan.CurFanSpeed.Length > 3 && structData_Fan.CurFanDuty.Length > 3)
                                {
                                    if (structData_Fan.CurFanSpeed[3] == 0)
                                    {
                                        DataCenter._CoolingWizard_Main.uc_cw_advanced.run_port4_fanspeed.Text = "0";
                                        if (bRestart)
                                        {
                                            if (FanModeIndex == 3)
                                            {
                                                _View_SamrtFAN_Customize[3].SetRealBallStartPoint(100, 0, 0);
                                            }
                                            else
                                            {
                                                _View_SamrtFAN[3].SetRealBallStartPoint(100, 0, 0);
                                            }
                                        }
                                        else
                                        {
                                            if (FanModeIndex == 3)
                                            {
                                                _View_SamrtFAN_Customize[3].SetRealBallPoint(100, 0, 0);
                                            }
                                            else
                                            {
                                                _View_SamrtFAN[3].SetRealBallPoint(100, 0, 0);
                                            }
                                        }

                                    }
                                    else
                                    {
                                        BalanceDuty = structData_Fan.CurFanDuty[3];
                                        MaxRPM = structData_Fan.CurFanSpeed[3];
                                        DataCenter._CoolingWizard_Main.uc_cw_advanced.run_port4_fanspeed.Text = structData_Fan.CurFanSpeed[3].ToString();
                                        if (bRestart)
                                        {
                                            if (FanModeIndex == 3)
                                            {
                                                _View_SamrtFAN_Customize[3].SetRealBallStartPoint(100, structData_Fan.CurFanDuty[3], structData_Fan.CurFanSpeed[3]);
                                            }
                                            else
                                            {
                                                _View_SamrtFAN[3].SetRealBallStartPoint(100, structData_Fan.CurFanDuty[3], structData_Fan.CurFanSpeed[3]);
                                            }
                                        }
                                        else
                                        {
                                            if (FanModeIndex == 3)
                                            {
                                                _View_SamrtFAN_Customize[3].SetRealBallPoint(100, structData_Fan.CurFanDuty[3], structData_Fan.CurFanSpeed[3]);
                                            }
                                            else
                                            {
                                                _View_SamrtFAN[3].SetRealBallPoint(100, structData_Fan.CurFanDuty[3], structData_Fan.CurFanSpeed[3]);
                                            }
                                        }
                                    }
                                }
                                // The combined chart's marker uses the duty and speed picked
                                // above, or zeros when no port reported a speed.
                                if (MaxRPM > 0)
                                {
                                    if (bRestart)
                                    {
                                        _View_SamrtFAN_Customize_Big.SetRealBallStartPoint(100, BalanceDuty, MaxRPM);
                                    }
                                    else
                                    {
                                        _View_SamrtFAN_Customize_Big.SetRealBallPoint(100, BalanceDuty, MaxRPM);
                                    }
                                }
                                else
                                {
                                    if (bRestart)
                                    {
                                        _View_SamrtFAN_Customize_Big.SetRealBallStartPoint(100, 0, 0);
                                    }
                                    else
                                    {
                                        _View_SamrtFAN_Customize_Big.SetRealBallPoint(100, 0, 0);
                                    }
                                }
                            }
                        }
                        this.InvalidateVisual();
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print("ThreadUpdateUI Error : " + ex.Message);
                }
            }
        }
        /// <summary>
        /// Applies DataCenter.sFanMode to the whole panel. It maps the mode to FanModeIndex, sets
        /// the reset and save buttons, mirrors the choice on the main window's radio, swaps charts
        /// and images, rebuilds hit boxes and places the live markers. It does nothing unless
        /// iDevice is above 0, iCurIndex is not negative and FanModeIndex is not negative.
        /// </summary>
        public void SetMode()
        {
            try
            {
                DataCenter.Print(string.Format("iDevice : {0}", DataCenter.iDevice));
                DataCenter.Print(string.Format("iCurIndex : {0}", DataCenter.iCurIndex));
                DataCenter.Print(string.Format("FanModeIndex : {0}", FanModeIndex));
                if (DataCenter.iDevice > 0 && DataCenter.iCurIndex > -1 && FanModeIndex > -1)
                {
                    // An unmatched sFanMode leaves FanModeIndex and the buttons unchanged, but the
                    // rest of the method still runs.
                    switch (DataCenter.sFanMode)
                    {
                        case "Balance":
                            bt_Reset1.Visibility = Visibility.Collapsed;
                            bt_Reset2.Visibility = Visibility.Collapsed;
                            bt_Reset3.Visibility = Visibility.Collapsed;
                            bt_Reset4.Visibility = Visibility.Collapsed;
                            // Each preset sets FanModeIndex to its row: Balance 0, Silent 1,
                            // GameMode 2. Customize below uses 3.
                            FanModeIndex = 0;
                            Button_FanDefault.Visibility = Visibility.Collapsed;
                            Button_FanSave.Visibility = Visibility.Collapsed;
                            // bChangeMainMode is false only while the main window's radio is being
                            // set, and it is set back to true right after.
                            DataCenter.bChangeMainMode = false;
                            DataCenter._CoolingWizard_Main.RadioButton_Balance.IsChecked = true;
                            DataCenter.bChangeMainMode = true;
                            break;
                        case "Silent":
                            bt_Reset1.Visibility = Visibility.Collapsed;
                            bt_Reset2.Visibility = Visibility.Collapsed;
                            bt_Reset3.Visibility = Visibility.Collapsed;
                            bt_Reset4.Visibility = Visibility.Collapsed;
                            FanModeIndex = 1;
                            Button_FanDefault.Visibility = Visibility.Collapsed;
                            Button_FanSave.Visibility = Visibility.Collapsed;
                            DataCenter.bChangeMainMode = false;
                            DataCenter._CoolingWizard_Main.RadioButton_Silent.IsChecked = true;
                            DataCenter.bChangeMainMode = true;
                            break;
                        case "GameMode":
                            bt_Reset1.Visibility = Visibility.Collapsed;
                            bt_Reset2.Visibility = Visibility.Collapsed;
                            bt_Reset3.Visibility = Visibility.Collapsed;
                            bt_Reset4.Visibility = Visibility.Collapsed;
                            FanModeIndex = 2;
                            Button_FanDefault.Visibility = Visibility.Collapsed;
                            Button_FanSave.Visibility = Visibility.Collapsed;
                            DataCenter.bChangeMainMode = false;
                            DataCenter._CoolingWizard_Main.RadioButton_GameMode.IsChecked = true;
                            DataCenter.bChangeMainMode = true;
                            break;
                        case "Customize":
                            // Customize restores each reset button from its remembered flag. The
                            // presets hide every button without clearing the flags.
                            bt_Reset1.Visibility = ResetButton[0] ? Visibility.Visible : Visibility.Collapsed;
                            bt_Reset2.Visibility = ResetButton[1] ? Visibility.Visible : Visibility.Collapsed;
                            bt_Reset3.Visibility = ResetButton[2] ? Visibility.Visible : Visibility.Collapsed;
                            bt_Reset4.Visibility = ResetButton[3] ? Visibility.Visible : Visibility.Collapsed;
                            FanModeIndex = 3;
                            // The Default and Save buttons are shown only in Customize.
                            Button_FanDefault.Visibility = Visibility.Visible;
                            Button_FanSave.Visibility = Visibility.Visible;
                            DataCenter.bChangeMainMode = false;
                            DataCenter._CoolingWizard_Main.RadioButton_Customize.IsChecked = true;
                            DataCenter.bChangeMainMode = true;
                            break;
                    }
                    // CurrentMode mirrors FanModeIndex. Button_Close_Click and rdbMode_Checked
                    // test it for 3 before raising the popup.
                    DataCenter.CurrentMode = FanModeIndex;
                    if (DataCenter.CurrentMode == 3)
                    {
                        StackPanel_AllSync.Visibility = Visibility.Visible;
                        // When the checkbox already matches bAllSync, the canvases are set here;
                        // otherwise only the checkbox is changed.
                        if (cb_AllSync.IsChecked.Value == DataCenter.bAllSync)
                        {
                            if (DataCenter.bAllSync)
                            {
                                Canvas_Balance.Visibility = Visibility.Collapsed;
                                Canvas_Customize.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                Canvas_Balance.Visibility = Visibility.Visible;
                                Canvas_Customize.Visibility = Visibility.Collapsed;
                            }
                        }
                        else
                        {
                            cb_AllSync.IsChecked = DataCenter.bAllSync;
                        }
                        // Uses the same fan-count and °F image rules as the Customize path of
                        // UI_Refresh.
                        if (DataCenter.iFanCount > 15)
                        {
                            if (DataCenter.CurrentDegree_Temp > 0)
                            {
                                Image_Smart_Port1.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f_n") as ImageSource;
                                Image_Smart_Port2.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f_n") as ImageSource;
                                Image_Smart_Port3.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f_n") as ImageSource;
                                Image_Smart_Port4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f_n") as ImageSource;
                                Image_Smart_Port1_4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_big_f_n") as ImageSource;
                            }
                            else
                            {
                                Image_Smart_Port1.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_n") as ImageSource;
                                Image_Smart_Port2.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_n") as ImageSource;
                                Image_Smart_Port3.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_n") as ImageSource;
                                Image_Smart_Port4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_n") as ImageSource;
                                Image_Smart_Port1_4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_big_n") as ImageSource;
                            }
                        }
                        else
                        {
                            if (DataCenter.CurrentDegree_Temp > 0)
                            {
                                Image_Smart_Port1.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f") as ImageSource;
                                Image_Smart_Port2.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f") as ImageSource;
                                Image_Smart_Port3.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f") as ImageSource;
                                Image_Smart_Port4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f") as ImageSource;
                                Image_Smart_Port1_4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_big_f") as ImageSource;
                            }
                            else
                            {
                                Image_Smart_Port1.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize") as ImageSource;
                                Image_Smart_Port2.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize") as ImageSource;
                                Image_Smart_Port3.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize") as ImageSource;
                                Image_Smart_Port4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize") as ImageSource;
                                Image_Smart_Port1_4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_big") as ImageSource;
                            }
                        }
                        Canvas_FanSettingLine.Visibility = Visibility.Visible;
                        tb_CustomizeFan.Visibility = Visibility.Visible;
                        for (int i = 0; i < 4; i++)
                        {
                            CurFanIndex = i;
                            for (int j = 0; j < 4; j++)
                            {
                                _View_SamrtFAN_Customize[i].SetSmartBall(j + 1, _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_T[j], _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_D[j]);
                            }
                            _View_SamrtFAN[i].Visibility = Visibility.Collapsed;
                            _View_SamrtFAN_Customize[i].Visibility = Visibility.Visible;
                            // Unlike UI_Refresh, this recomputes each reset button both ways. A
                            // port whose curve equals its defaults has its button hidden and its
                            // flag cleared.
                            bool bBigBall = false;
                            switch (CurFanIndex)
                            {
                                case 0:
                                    for (int j = 0; j < 4; j++)
                                    {
                                        if (_Struct_CubeFan[3][CurFanIndex].Level_T[j] != Array_FanMode[3][CurFanIndex][j, 0] ||
                                    _Struct_CubeFan[3][CurFanIndex].Level_D[j] != Array_FanMode[3][CurFanIndex][j, 1])
                                        {
                                            bBigBall = true;
                                            break;
                                        }
                                    }
                                    bt_Reset1.Visibility = bBigBall ? Visibility.Visible : Visibility.Collapsed;
                                    ResetButton[0] = bBigBall;
                                    break;
                                case 1:
                                    for (int j = 0; j < 4; j++)
                                    {
                                        if (_Struct_CubeFan[3][CurFanIndex].Level_T[j] != Array_FanMode[3][CurFanIndex][j, 0] ||
                                    _Struct_CubeFan[3][CurFanIndex].Level_D[j] != Array_FanMode[3][CurFanIndex][j, 1])
                                        {
                                            bBigBall = true;
                                            break;
                                        }
                                    }
                                    bt_Reset2.Visibility = bBigBall ? Visibility.Visible : Visibility.Collapsed;
                                    ResetButton[1] = bBigBall;
                                    break;
                                case 2:
                                    for (int j = 0; j < 4; j++)
                                    {
                                        if (_Struct_CubeFan[3][CurFanIndex].Level_T[j] != Array_FanMode[3][CurFanIndex][j, 0] ||
                                    _Struct_CubeFan[3][CurFanIndex].Level_D[j] != Array_FanMode[3][CurFanIndex][j, 1])
                                        {
                                            bBigBall = true;
                                            break;
                                        }
                                    }
                                    bt_Reset3.Visibility = bBigBall ? Visibility.Visible : Visibility.Collapsed;
                                    ResetButton[2] = bBigBall;
                                    break;
                                case 3:
                                    for (int j = 0; j < 4; j++)
                                    {
                                        if (_Struct_CubeFan[3][CurFanIndex].Level_T[j] != Array_FanMode[3][CurFanIndex][j, 0] ||
                                    _Struct_CubeFan[3][CurFanIndex].Level_D[j] != Array_FanMode[3][CurFanIndex][j, 1])
                                        {
                                            bBigBall = true;
                                            break;
                                        }
                                    }
                                    bt_Reset4.Visibility = bBigBall ? Visibility.Visible : Visibility.Collapsed;
                                    ResetButton[3] = bBigBall;
                                    break;
                            }
                        }
                        for (int j = 0; j < 4; j++)
                        {
                            // The combined chart is loaded from the Customize row's fifth curve
                            // after the port charts.
                            _View_SamrtFAN_Customize_Big.SetSmartBall(j + 1, _Struct_CubeFan[FanModeIndex][4].Level_T[j], _Struct_CubeFan[FanModeIndex][4].Level_D[j]);
                        }
                    }
                    else
                    {
                        // Presets always show the per-port canvas and hide the sync option,
                        // whatever bAllSync holds.
                        StackPanel_AllSync.Visibility = Visibility.Collapsed;
                        Canvas_Balance.Visibility = Visibility.Visible;
                        Canvas_Customize.Visibility = Visibility.Collapsed;
                        CurFanIndex = 0;
                        if (DataCenter.CurrentDegree_Temp > 0)
                        {
                            Image_Smart_Port1.Source = this.TryFindResource("CF_PNG_ic_7g15_grid_customize_f") as ImageSource;
                            Image_Smart_Port2.Source = this.TryFindResource("CF_PNG_ic_7g15_grid_customize_f") as ImageSource;
                            Image_Smart_Port3.Source = this.TryFindResource("CF_PNG_ic_7g15_grid_customize_f") as ImageSource;
                            Image_Smart_Port4.Source = this.TryFindResource("CF_PNG_ic_7g15_grid_customize_f") as ImageSource;
                        }
                        else
                        {
                            Image_Smart_Port1.Source = this.TryFindResource("CF_PNG_ic_7g15_grid_customize") as ImageSource;
                            Image_Smart_Port2.Source = this.TryFindResource("CF_PNG_ic_7g15_grid_customize") as ImageSource;
                            Image_Smart_Port3.Source = this.TryFindResource("CF_PNG_ic_7g15_grid_customize") as ImageSource;
                            Image_Smart_Port4.Source = this.TryFindResource("CF_PNG_ic_7g15_grid_customize") as ImageSource;
                        }
                        Canvas_FanSettingLine.Visibility = Visibility.Collapsed;
                        tb_CustomizeFan.Visibility = Visibility.Collapsed;
                        for (int i = 0; i < 4; i++)
                        {
                            CurFanIndex = i;
                            for (int j = 0; j < 4; j++)
                            {
                                _View_SamrtFAN[i].SetSmartBall(j + 1, _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_T[j], _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_D[j]);
                            }
                            _View_SamrtFAN[i].Visibility = Visibility.Visible;
                            _View_SamrtFAN_Customize[i].Visibility = Visibility.Collapsed;
                        }
                    }
                    // Rebuilds the hit boxes for the newly chosen mode. The loop leaves
                    // CurFanIndex at 3.
                    for (int i = 0; i < 4; i++)
                    {
                        CurFanIndex = i;
                        CalculBallPoint();
                    }
                    // Places the live markers with bRestart set. Then, if a reset-to-default
                    // request is pending, the flag is cleared and the main window's Balance radio
                    // is checked, so each request is handled once.
                    ThreadUpdateUI(true);
                    if (DataCenter.bResetDefault)
                    {
                        DataCenter.bResetDefault = false;
                        DataCenter._CoolingWizard_Main.RadioButton_Balance.IsChecked = true;
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("SetMode : " + ex.Message);
            }
        }

        /// <summary>
        /// Sends the curve at CurFanIndex in the current mode. The text is the port index followed
        /// by four T;D pairs, each ending in ';'. For example, the first port's Customize default
        /// with 15 fans or fewer gives "0;35;28;40;50;50;70;81;100;". The reply lands in
        /// ByteBuffer.
        /// </summary>
        public void ApplyFanControl()
        {
            StrBuffer = "";
            for (int j = 0; j < 4; j++)
            {
                StrBuffer = StrBuffer + _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_T[j].ToString() + ";" + _Struct_CubeFan[FanModeIndex][CurFanIndex].Level_D[j].ToString() + ";";
            }
            JSON_Bytes = Encoding.UTF8.GetBytes(string.Format("{0};{1}", CurFanIndex, StrBuffer));
            // Array.Resize keeps the command's existing leading bytes, so the first two bytes stay
            // in place and the UTF-8 text follows from offset 2. The array is then exactly 2 plus
            // the payload length.
            Array.Resize(ref DataCenter.CMD_SetSmartFanValue, 2 + JSON_Bytes.Length);
            Array.Copy(JSON_Bytes, 0, DataCenter.CMD_SetSmartFanValue, 2, JSON_Bytes.Length);
            ByteBuffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetSmartFanValue);
        }

        /// <summary>
        /// Restores one port's Customize curve to its default, redraws that chart, hides its reset
        /// button, clears its flag, and then rebuilds the hit boxes. FanModeIndex is forced to 3
        /// first, so CalculBallPoint rebuilds from the Customize curves. The port is found by the
        /// button's Name; any other name only changes FanModeIndex and rebuilds the boxes.
        /// </summary>
        private void Cb_Reset_Click(object sender, RoutedEventArgs e)
        {
            Button EventControl = (Button)sender;
            FanModeIndex = 3;
            switch (EventControl.Name)
            {
                case "bt_Reset1":
                    for (int i = 0; i < 4; i++)
                    {
                        _Struct_CubeFan[3][0].Level_T[i] = Array_FanMode[3][0][i, 0];
                        _Struct_CubeFan[3][0].Level_D[i] = Array_FanMode[3][0][i, 1];
                    }
                    for (int j = 0; j < 4; j++)
                    {
                        _View_SamrtFAN_Customize[0].SetSmartBall(j + 1, _Struct_CubeFan[3][0].Level_T[j], _Struct_CubeFan[3][0].Level_D[j]);
                    }
                    bt_Reset1.Visibility = Visibility.Collapsed;
                    ResetButton[0] = false;
                    break;
                case "bt_Reset2":
                    for (int i = 0; i < 4; i++)
                    {
                        _Struct_CubeFan[3][1].Level_T[i] = Array_FanMode[3][1][i, 0];
                        _Struct_CubeFan[3][1].Level_D[i] = Array_FanMode[3][1][i, 1];
                    }
                    for (int j = 0; j < 4; j++)
                    {
                        _View_SamrtFAN_Customize[1].SetSmartBall(j + 1, _Struct_CubeFan[3][1].Level_T[j], _Struct_CubeFan[3][1].Level_D[j]);
                    }
                    bt_Reset2.Visibility = Visibility.Collapsed;
                    ResetButton[1] = false;
                    break;
                case "bt_Reset3":
                    for (int i = 0; i < 4; i++)
                    {
                        _Struct_CubeFan[3][2].Level_T[i] = Array_FanMode[3][2][i, 0];
                        _Struct_CubeFan[3][2].Level_D[i] = Array_FanMode[3][2][i, 1];
                    }
                    for (int j = 0; j < 4; j++)
                    {
                        _View_SamrtFAN_Customize[2].SetSmartBall(j + 1, _Struct_CubeFan[3][2].Level_T[j], _Struct_CubeFan[3][2].Level_D[j]);
                    }
                    bt_Reset3.Visibility = Visibility.Collapsed;
                    ResetButton[2] = false;
                    break;
                case "bt_Reset4":
                    for (int i = 0; i < 4; i++)
                    {
                        _Struct_CubeFan[3][3].Level_T[i] = Array_FanMode[3][3][i, 0];
                        _Struct_CubeFan[3][3].Level_D[i] = Array_FanMode[3][3][i, 1];
                    }
                    for (int j = 0; j < 4; j++)
                    {
                        _View_SamrtFAN_Customize[3].SetSmartBall(j + 1, _Struct_CubeFan[3][3].Level_T[j], _Struct_CubeFan[3][3].Level_D[j]);
                    }
                    bt_Reset4.Visibility = Visibility.Collapsed;
                    ResetButton[3] = false;
                    break;
            }
            CalculBallPoint();
        }

        /// <summary>
        /// Checks the radio for imode: 0 Balance, 1 Silent, 2 GameMode, 3 Customize; other values
        /// check nothing. If bset is true, it then sends the current sFanMode string. That string
        /// changes only when rdbMode_Checked handles the radio change, and a radio that is already
        /// checked raises no Checked event.
        /// </summary>
        public void ApplyFanMode(int imode, bool bset = true)
        {
            switch (imode)
            {
                case 0:
                    rdbBalance.IsChecked = true;
                    break;
                case 1:
                    rdbSilent.IsChecked = true;
                    break;
                case 2:
                    rdbGameMode.IsChecked = true;
                    break;
                case 3:
                    rdbCustomize.IsChecked = true;
                    break;
            }
            if (bset)
            {
                // Same layout as the other commands: the mode name as UTF-8 text after the first
                // two bytes of CMD_SetMode. For example, "Silent" makes the command 8 bytes long.
                ByteBuffer = Encoding.UTF8.GetBytes(DataCenter.sFanMode);
                Array.Resize(ref DataCenter.CMD_SetMode, 2 + ByteBuffer.Length);
                Array.Copy(ByteBuffer, 0, DataCenter.CMD_SetMode, 2, ByteBuffer.Length);
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetMode);
            }
        }

        /// <summary>
        /// Stores the checkbox state in bAllSync and switches between the per-port canvas and the
        /// combined canvas. The mouse handlers and Show_FAN_Tip read bAllSync together with
        /// FanModeIndex 3 to decide which curve and chart they use.
        /// </summary>
        private void AllSync_Checked(object sender, RoutedEventArgs e)
        {
            if (cb_AllSync.IsChecked.Value)
            {
                DataCenter.bAllSync = true;
                Canvas_Balance.Visibility = Visibility.Collapsed;
                Canvas_Customize.Visibility = Visibility.Visible;
            }
            else
            {
                DataCenter.bAllSync = false;
                Canvas_Balance.Visibility = Visibility.Visible;
                Canvas_Customize.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Resets every working curve of every mode to its default. It then shows the Customize
        /// grid images, hides all reset buttons and clears their flags, and loads the Customize
        /// port charts and the combined chart. Nothing is sent or saved here.
        /// </summary>
        public void Button_FanDefault_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < 4; i++)
            {
                for (int k = 0; k < 5; k++)
                {
                    if (i >= 3 || k <= 3)
                    {
                        for (int j = 0; j < 4; j++)
                        {
                            _Struct_CubeFan[i][k].Level_T[j] = Array_FanMode[i][k][j, 0];
                            _Struct_CubeFan[i][k].Level_D[j] = Array_FanMode[i][k][j, 1];
                        }
                    }
                }
            }

            // Images follow the same fan-count and °F rules as the Customize path of SetMode,
            // without checking the current mode.
            if (DataCenter.iFanCount > 15)
            {
                if (DataCenter.CurrentDegree_Temp > 0)
                {
                    Image_Smart_Port1.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f_n") as ImageSource;
                    Image_Smart_Port2.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f_n") as ImageSource;
                    Image_Smart_Port3.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f_n") as ImageSource;
                    Image_Smart_Port4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f_n") as ImageSource;
                    Image_Smart_Port1_4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_big_f_n") as ImageSource;
                }
                else
                {
                    Image_Smart_Port1.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_n") as ImageSource;
                    Image_Smart_Port2.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_n") as ImageSource;
                    Image_Smart_Port3.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_n") as ImageSource;
                    Image_Smart_Port4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_n") as ImageSource;
                    Image_Smart_Port1_4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_big_n") as ImageSource;
                }
            }
            else
            {
                if (DataCenter.CurrentDegree_Temp > 0)
                {
                    Image_Smart_Port1.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f") as ImageSource;
                    Image_Smart_Port2.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f") as ImageSource;
                    Image_Smart_Port3.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f") as ImageSource;
                    Image_Smart_Port4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_f") as ImageSource;
                    Image_Smart_Port1_4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_big_f") as ImageSource;
                }
                else
                {
                    Image_Smart_Port1.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize") as ImageSource;
                    Image_Smart_Port2.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize") as ImageSource;
                    Image_Smart_Port3.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize") as ImageSource;
                    Image_Smart_Port4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize") as ImageSource;
                    Image_Smart_Port1_4.Source = this.TryFindResource("CF_PNG_ic_cubefan_grid_customize_big") as ImageSource;
                }
            }

            Canvas_FanSettingLine.Visibility = Visibility.Visible;
            tb_CustomizeFan.Visibility = Visibility.Visible;
            bt_Reset1.Visibility = Visibility.Collapsed;
            bt_Reset2.Visibility = Visibility.Collapsed;
            bt_Reset3.Visibility = Visibility.Collapsed;
            bt_Reset4.Visibility = Visibility.Collapsed;
            for (int i = 0; i < 4; i++)
            {
                ResetButton[i] = false;
                CurFanIndex = i;
            }
            for (int i = 0; i < 4; i++)
            {
                CurFanIndex = i;
                for (int j = 0; j < 4; j++)
                {
                    _View_SamrtFAN_Customize[i].SetSmartBall(j + 1, _Struct_CubeFan[3][CurFanIndex].Level_T[j], _Struct_CubeFan[3][CurFanIndex].Level_D[j]);
                }
            }
            for (int j = 0; j < 4; j++)
            {
                _View_SamrtFAN_Customize_Big.SetSmartBall(j + 1, _Struct_CubeFan[3][4].Level_T[j], _Struct_CubeFan[3][4].Level_D[j]);
            }
        }

        /// <summary>
        /// Writes the sync flag and the five Customize curves (ports 0 to 3 plus the combined one)
        /// into the profile at iCurIndex and saves the profile data. It then reports the new save
        /// state to the Cooling Wizard module as the component name, a semicolon, and 1 or 0.
        /// </summary>
        private void Button_FanSave_Click(object sender, RoutedEventArgs e)
        {
            C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._AllSync = DataCenter.bAllSync ? 1 : 0;
            // Copies the first five entries of the Customize row into SmartFAN_Info, starting at
            // index 0.
            Array.Copy(_Struct_CubeFan[3], C_Json.List_Profile_SycFAN[DataCenter.iCurIndex].SmartFAN_Info, 5);
            C_Json.Save_SycFANData();
            DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", string.Format("{0};{1}", DataCenter.ComponentName, C_Json.CheckProfile(true) ? 1 : 0));
        }

        /// <summary>
        /// Keeps Customize after the popup. The handler is detached while rdbCustomize is checked,
        /// so rdbMode_Checked and SetMode do not run again, and is then reattached.
        /// </summary>
        private void btn_Cancel(object sender, RoutedEventArgs e)
        {
            Grid_PopNotSaveMessage.Visibility = Visibility.Collapsed;
            DataCenter.sFanMode = "Customize";
            rdbCustomize.Checked -= rdbMode_Checked;
            rdbCustomize.IsChecked = true;
            rdbCustomize.Checked += rdbMode_Checked;
        }

        /// <summary>
        /// Drops unsaved edits with C_Json.RestoreProfile, then finishes the deferred action.
        /// iNotSaveStatus 0 closes the panel as Button_Close_Click does, but without the save-state
        /// message. Any other value applies the preset that rdbMode_Checked already placed in
        /// sFanMode.
        /// </summary>
        private void btn_Discard(object sender, RoutedEventArgs e)
        {
            Grid_PopNotSaveMessage.Visibility = Visibility.Collapsed;
            C_Json.RestoreProfile();
            if (iNotSaveStatus == 0)
            {
                DataCenter._CoolingWizard_Main.Grid_CW_FanControl_Setting.Children.Clear();
                DataCenter._CoolingWizard_Main.Grid_CW_FanControl_Setting.Visibility = Visibility.Collapsed;
                DataCenter._CoolingWizard_Main.Canvas_Main.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToModule("Cooling Wizard", "CloseFull", DataCenter.ComponentName);
            }
            else
            {
                SetMode();
            }
        }

        /// <summary>
        /// Sends the whole state to the service in this order: the sync flag as "1" or "0", one
        /// ApplyFanControl call for each index 0 to 4 of the current mode's curves, then sFanMode.
        /// The loading mask is shown only when the Transfer_ToModule delegate is set. CurFanIndex
        /// is left at 4 afterwards.
        /// </summary>
        public void FanApply()
        {
            if (DataCenter.Transfer_ToModule != null)
            {
                DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Show", DataCenter.ComponentName);
            }
            // This local StrBuffer hides the field of the same name; ApplyFanControl still writes
            // to the field.
            string StrBuffer = DataCenter.bAllSync ? "1" : "0";
            byte[] Data = UTF8Encoding.UTF8.GetBytes(StrBuffer);
            // CMD_AllSync becomes three bytes long: its first two bytes plus the single flag
            // character.
            Array.Resize(ref DataCenter.CMD_AllSync, 2 + Data.Length);
            Array.Copy(Data, 0, DataCenter.CMD_AllSync, 2, Data.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_AllSync);
            for (int i = 0; i < 5; i++)
            {
                CurFanIndex = i;
                ApplyFanControl();
            }
            Data = UTF8Encoding.UTF8.GetBytes(DataCenter.sFanMode);
            Array.Resize(ref DataCenter.CMD_SetMode, 2 + Data.Length);
            Array.Copy(Data, 0, DataCenter.CMD_SetMode, 2, Data.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetMode);
        }
    }
}
