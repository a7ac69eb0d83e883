using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace UC_Power_Meter
{
    /// <summary>
    /// Month history chart: one ball per column, placed by the rule the page's hit test uses in
    /// CalculBallPoint (columns 54.125 apart, baseline at 600, 0.11 units per Wh), so the tip
    /// shows over the ball the pointer is on. The view is 1732 wide (the columns plus one
    /// spacing) and 610 high (the baseline plus half a ball).
    /// </summary>
    public partial class View_Record_Month : UserControl
    {
        private Ellipse[] Balls = new Ellipse[0];

        public View_Record_Month()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds one ball for each of the DataCenter.iMonthCount columns.
        /// </summary>
        public void UpdateMonthCount()
        {
            Canvas_Ball.Children.Clear();
            Balls = new Ellipse[DataCenter.iMonthCount];
            for (int i = 0; i < Balls.Length; i++)
            {
                Balls[i] = new Ellipse() { Width = 20, Height = 20, Fill = Brushes.Gray };
                Canvas_Ball.Children.Add(Balls[i]);
            }
        }

        public void SetMonthBall(int Index, double Power)
        {
            Canvas.SetLeft(Balls[Index], (Index + 1) * 54.125 - 10);
            Canvas.SetTop(Balls[Index], 600 - Power * 0.11 - 10);
        }

        /// <summary>
        /// true highlights the ball at Index; false clears every highlight.
        /// </summary>
        public void SetMonthBallColor(int Index, bool Selected)
        {
            foreach (Ellipse Ball in Balls)
            {
                Ball.Fill = Brushes.Gray;
            }
            if (Selected)
            {
                Balls[Index].Fill = Brushes.Red;
            }
        }
    }
}
