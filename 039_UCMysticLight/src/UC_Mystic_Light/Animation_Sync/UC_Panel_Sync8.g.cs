
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;
using System.Windows.Shapes;
using UC_Mystic_Light.Animation_Sync;

namespace UC_Mystic_Light.Animation_Sync {
    /// <summary>
    /// UC_Panel_Sync8
    /// </summary>
    public partial class UC_Panel_Sync8 : System.Windows.Controls.UserControl {

        private Storyboard[] Array_Storyboard = new Storyboard[8];

        private int SleepTime = 10;

        // initial
        public UC_Panel_Sync8()
        {
            this.InitializeComponent();
        }

        // Set rainbow effect
        public void SetStyleEffect(string device, bool bStart)
        {
            if (bStart)
            {
                System.Threading.Thread.Sleep(SleepTime);
                switch (device)
                {
                    case "M02": // ProVista SPB
                        {
                            Path_spb_Rainbow.Opacity = 1;
                            Array_Storyboard[0] = TryFindResource("Animations_Rainbow_spb") as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                this.Array_Storyboard[0].Begin();
                            }
                        }
                        break;
                    case "T06":  // Keyboard
                        {
                            Array_Storyboard[1] = TryFindResource("Animations_Rainbow_keyboard") as Storyboard;
                            if (Array_Storyboard[1] != null)
                            {
                                this.Array_Storyboard[1].Begin();
                            }
                        }
                        break;
                    case "T07": // Mouse
                        {
                            Array_Storyboard[2] = TryFindResource("Animations_Rainbow_mouse") as Storyboard;
                            if (Array_Storyboard[2] != null)
                            {
                                this.Array_Storyboard[2].Begin();
                            }
                        }
                        break;
                    case "T08": // Headset
                        {
                            Array_Storyboard[3] = TryFindResource("Animations_Rainbow_headset") as Storyboard;
                            if (Array_Storyboard[3] != null)
                            {
                                this.Array_Storyboard[3].Begin();
                            }
                        }
                        break;
                    case "T0A": // Mousepad
                        {
                            Array_Storyboard[4] = TryFindResource("Animations_Rainbow_mousepad") as Storyboard;
                            if (Array_Storyboard[4] != null)
                            {
                                this.Array_Storyboard[4].Begin();
                            }
                        }
                        break;
                    case "T0B": // Headset Stand
                        {
                            Array_Storyboard[5] = TryFindResource("Animations_Rainbow_heaset_stand") as Storyboard;
                            if (Array_Storyboard[5] != null)
                            {
                                this.Array_Storyboard[5].Begin();
                            }
                        }
                        break;
                    case "T0C": // Monitor
                    case "T0E":
                        {
                            Array_Storyboard[6] = TryFindResource("Animations_Rainbow_monitor") as Storyboard;
                            if (Array_Storyboard[6] != null)
                            {
                                this.Array_Storyboard[6].Begin();
                            }
                        }
                        break;
                    case "T0D": // RGB Hub
                        {
                            Array_Storyboard[7] = TryFindResource("Animations_Rainbow_hub") as Storyboard;
                            if (Array_Storyboard[7] != null)
                            {
                                this.Array_Storyboard[7].Begin();
                            }
                        }
                        break;
                }
            }
            else
            {
                for (int i = 0; i < Array_Storyboard.Length; i++)
                {
                    if (Array_Storyboard[i] != null)
                    {
                        Array_Storyboard[i].Stop();
                    }
                }
            }
        }

    }
}
