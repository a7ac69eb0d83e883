using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light
{
    /// <summary>
    /// The rounded frame behind the favourite-colour rows; BlockHeight is the height of its title
    /// block, which sits at the bottom when IsBottom is set and at the top otherwise.
    /// </summary>
    public partial class RoundRect_MoveFocus : UserControl
    {
        private double blockHeight;
        private bool isBottom;

        public RoundRect_MoveFocus()
        {
            InitializeComponent();
        }

        public double BlockHeight
        {
            get { return blockHeight; }
            set { blockHeight = value; Place(); }
        }

        public bool IsBottom
        {
            get { return isBottom; }
            set { isBottom = value; Place(); }
        }

        private void Place()
        {
            Frame.Margin = isBottom ? new Thickness(0, 0, 0, blockHeight) : new Thickness(0, blockHeight, 0, 0);
        }
    }
}
