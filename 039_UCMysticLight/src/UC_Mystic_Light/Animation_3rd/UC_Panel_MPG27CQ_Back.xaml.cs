/*
 * Drives a single-path preview for device "VID_1038&PID_1126". SetStyleEffect stops the previously
 * started storyboard, tags Path1 "Stop" and pauses SleepTime milliseconds. It then either applies
 * a Style named "Animation_" plus the style name to Path1, or starts a Storyboard named
 * "Animations_" plus the style name. That storyboard is kept in Array_Storyboard so the next call
 * can stop it. Any other MainDevice leaves only the reset.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_MPG27CQ_Back.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_Panel_MPG27CQ_Back : UserControl
    {
        Storyboard[] Array_Storyboard = new Storyboard[1];
        Style StyleResource;
        int SleepTime = 10;

        public UC_Panel_MPG27CQ_Back()
        {
            this.InitializeComponent();
        }

        //Effect 적용
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            byte ByteAlphaChannel;

            //1. 동작중인 애니메이션은 모두 중지
            for (int c_Storyboard = 0; c_Storyboard < Array_Storyboard.Length; c_Storyboard++)
                if (Array_Storyboard[c_Storyboard] != null)
                    Array_Storyboard[c_Storyboard].Stop();

            // In_ColorValue needs three bytes: red, green and blue. {0,0,0} becomes fully
            // transparent, and any other value is fully opaque.
            ByteAlphaChannel = 255;
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
                ByteAlphaChannel = 0;
            
            // Tag reads "Start" after the call only when a Style was found and applied in this
            // call.
            Path1.Tag = "Stop";
            Thread.Sleep(SleepTime);
           
            switch (style)
            {
                case EnumStyle.Off:
                case EnumStyle.NoAnimation:
                case EnumStyle.Breathing:
                case EnumStyle.Flashing:
                case EnumStyle.Doubleflashing:
                    switch (MainDevice)
                    {
                        case "VID_1038&PID_1126":
                            StyleResource = this.TryFindResource("Animation" + "_" + style.ToString()) as Style;
                            Path1.Fill = new SolidColorBrush(Color.FromArgb(ByteAlphaChannel, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            // A missing key or a non-Style resource gives null, so Path1 keeps its
                            // previous Style and stays tagged "Stop".
                            if (StyleResource != null)
                            {
                                Path1.Style = StyleResource;
                                Path1.Tag = "Start";
                            }
                            break;
                    }
                    break;

                case EnumStyle.Meteor:
                    switch (MainDevice)
                    {
                        case "VID_1038&PID_1126":
                            Path1.Fill = new SolidColorBrush(Color.FromArgb(ByteAlphaChannel, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            Array_Storyboard[0] = this.TryFindResource("Animations" + "_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                            break;
                    }
                    break;


                    
                // Every other style, such as Rainbow, starts "Animations_Rainbow" if that resource
                // exists. Path1's fill is left alone, so the last colour remains.
                default:
                    switch (MainDevice)
                    {
                        case "VID_1038&PID_1126":
                            Array_Storyboard[0] = this.TryFindResource("Animations" + "_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                            break;
                    }
                    break;
            }
            
        }
    }
}
