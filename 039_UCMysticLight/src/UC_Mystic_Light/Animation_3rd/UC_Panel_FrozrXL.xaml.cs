using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// The picture panel of this model with its lit area (LED), which shows the chosen colour
    /// while an effect other than Off runs.
    /// </summary>
    public partial class UC_Panel_FrozrXL : UserControl
    {
        public UC_Panel_FrozrXL()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Paints the lit area in In_ColorValue (red, green, blue); Off and pure black leave it
        /// transparent.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            byte alpha = (byte)((style == EnumStyle.Off || (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)) ? 0 : 255);
            LED.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
        }
    }
}
