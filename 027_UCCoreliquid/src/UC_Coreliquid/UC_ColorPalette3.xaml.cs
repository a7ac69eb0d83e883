using System;
using System.Windows.Controls;

namespace UC_Coreliquid
{
    /// <summary>
    /// The colour picker of the LCD banner and HW-monitor settings (UC_Popup_Menu,
    /// UC_Panel_HWCustomize): the colour is entered as R, G and B; each change updates
    /// GetCurrentRGB and calls SetColorCallback. RainbowColor is the banner's colour-cycle
    /// choice, which the dashboard pages set and read.
    /// </summary>
    public partial class UC_ColorPalette3 : UserControl
    {
        private readonly byte[] Array_CurrentColorValue = new byte[3];

        public UC_ColorPalette3()
        {
            InitializeComponent();
        }

        public Func<object> SetColorCallback { get; set; }

        public int ColorBlockFocus { get; set; }

        /// <summary>The current colour as { R, G, B }.</summary>
        public byte[] GetCurrentRGB
        {
            get { return Array_CurrentColorValue; }
        }

        public void InitBlockColor(byte[] Color)
        {
            Text_ColorR.Text = Color[0].ToString();
            Text_ColorG.Text = Color[1].ToString();
            Text_ColorB.Text = Color[2].ToString();
        }

        /// <summary>
        /// The form the dashboard pages call: the colour shown becomes DefaultColor; the preset
        /// block colours are not shown by this palette.
        /// </summary>
        public void InitBlockColor(byte[][] BlockColor, byte[] DefaultColor)
        {
            InitBlockColor(DefaultColor);
        }

        private void Text_Color_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Text_ColorR == null || Text_ColorG == null || Text_ColorB == null)
                return;
            byte value;
            TextBox[] boxes = { Text_ColorR, Text_ColorG, Text_ColorB };
            for (int i = 0; i < 3; i++)
            {
                if (byte.TryParse(boxes[i].Text, out value))
                    Array_CurrentColorValue[i] = value;
            }
            if (SetColorCallback != null)
                SetColorCallback();
        }
    }
}
