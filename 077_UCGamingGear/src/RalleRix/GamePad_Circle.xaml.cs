/*
 * Draws a joystick test dial. Each stick sample moves a marker and paints a 9-degree wedge from
 * the canvas centre out to the stick's distance, shaded by how far the stick travelled.
 * UpdatejoystickXY works out the normalised radius and colour. CreateColoredSegment then snaps the
 * angle to a wedge and keeps in SectorList only the longest wedge per start angle, swapping its
 * shape on ColorCanvas. FinishDraw checks every kept wedge against a pixel band; if all fit, it
 * redraws them in one translucent blue and sets AllPass so later samples are painted blue too.
 * Clear empties the canvas, the wedge list and both flags for a new run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;

namespace RalleRix
{
    /// <summary>
    /// GamePad_Circle.xaml 的互動邏輯
    /// </summary>
    public partial class GamePad_Circle : UserControl
    {
        /// <summary>
        /// Normalised stick-distance limit: it closes the darkest grey colour band, and times 200
        /// pixels it gives FinishDraw's upper bound of 220.
        /// </summary>
        double threshold = 1.1;

        //Dictionary<角度,路徑>
        Dictionary<double, Path> TempDic = new Dictionary<double, Path>();
        /// <summary>
        /// Holds one entry per 9-degree start angle with the longest wedge drawn there;
        /// CreateColoredSegment updates it and FinishDraw checks and recolours it.
        /// </summary>
        public List<Sector> SectorList = new List<Sector>();
        bool Finish = false;
        /// <summary>
        /// Set by FinishDraw once every wedge passed; it switches UpdatejoystickXY from the
        /// distance colours to the single blue.
        /// </summary>
        bool AllPass = false;
        public GamePad_Circle()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resets the flags together with the canvas and list, so the next run starts with distance
        /// colours and no remembered wedges.
        /// </summary>
        public void Clear()
        {
            //清除此控制項

            //清空整個畫布
            this.ColorCanvas.Children.Clear();

            //清空Sector
            this.SectorList.Clear();

            //rest
            Finish = false;
            AllPass = false;
        }

        public void FinishDraw()
        {
            //結束畫畫

            Finish = true;
            // A wedge fails if its pixel radius is under 190 (stick distance 0.95) or over 220
            // (threshold 1.1 times 200). With no wedges recorded nothing can fail, so the else
            // branch runs and AllPass becomes true.
            if(this.SectorList.Where(w => w.Radius < 190 || w.Radius > threshold * 200).Any())
            {
                //出現異常
            }
            else
            {
                //全部滿足條件

                //先清空顏色
                this.ColorCanvas.Children.Clear();

                // Each Sector.Shape is already a child of ColorCanvas, and WPF will not add an
                // element that already has a parent, so the canvas was emptied before the shapes
                // are added back below.
                AllPass = true;

                //全部變成 #804054ED

                foreach (var Sector in SectorList)
                {
                    // The Path kept in each Sector is the one shown on the canvas, so it is
                    // recoloured in place rather than rebuilt.
                    Sector.Shape.Fill = new SolidColorBrush(Color.FromArgb(128, 64, 84, 237));
                    Sector.Shape.Stroke = new SolidColorBrush(Color.FromArgb(128, 64, 84, 237));
                    Sector.Shape.StrokeThickness = 0;

                    this.ColorCanvas.Children.Add(Sector.Shape);
                }
            }
        }

        /// <summary>
        /// Called for each stick sample, with y positive upwards; distances past threshold fall
        /// into the three red bands.
        /// </summary>
        public void UpdatejoystickXY(double joystickX, double joystickY)
        {
            if (AllPass == false)
            {
                // The marker moves 45 pixels per unit around (185, 185), and joystickY is
                // subtracted because canvas y grows downward. Example: stick (1, 0) puts it at
                // left 230, top 185.
                Canvas.SetLeft(joystickPosition_Left, 185 + joystickX * 45); // 200 - 15
                Canvas.SetTop(joystickPosition_Left, 185 - joystickY * 45); // 200 - 15

                SolidColorBrush solidColorBrush = new SolidColorBrush(Color.FromArgb(255, 0, 255, 0));

                // #B9C1C6  185, 193, 198
                // #A1A8AD  161, 168, 173
                // #95999E  149, 153, 158
                // #888C8E  136, 140, 142

                double radius = Math.Sqrt(joystickX * joystickX + (-joystickY) * (-joystickY));
                // Bands run from light to dark grey up to threshold, then through three reds.
                // Example: stick (0.6, 0.8) has radius 1.0 and lands in the 0.85 to 1.1 band.
                if (radius <= 0.33)
                {
                    solidColorBrush = new SolidColorBrush(Color.FromArgb(255, 185, 193, 198));
                }
                else if (radius <= 0.67 && radius > 0.33)
                {
                    solidColorBrush = new SolidColorBrush(Color.FromArgb(255, 161, 168, 173));
                }
                else if (radius < 0.85 && radius > 0.67)
                {
                    solidColorBrush = new SolidColorBrush(Color.FromArgb(255, 149, 154, 158));
                }
                else if (radius <= threshold && radius >= 0.85)
                {
                    solidColorBrush = new SolidColorBrush(Color.FromArgb(255, 136, 140, 142));
                }
                else if (radius > 1.1 && radius <= 1.15)
                {
                    solidColorBrush = new SolidColorBrush(Color.FromArgb(255, 205, 74, 91)); // #CD4A5B
                }
                else if (radius > 1.15 && radius <= 1.2)
                {
                    solidColorBrush = new SolidColorBrush(Color.FromArgb(255, 226, 55, 84)); // #E23754
                }
                else if (radius > 1.2)
                {
                    solidColorBrush = new SolidColorBrush(Color.FromArgb(255, 235, 44, 67)); // #EB2C43
                }

                //如果在中心點圓圈外 才繪製
                if (radius > 0)
                {
                    // Distance is scaled to 200 pixels per unit around (200, 200), and y is
                    // negated so the wedge points the same way as the marker; a zero radius draws
                    // nothing.
                    Path ColoredSegment = CreateColoredSegment(200, 200, radius * 200, joystickX, -joystickY, solidColorBrush);

                    // Null means a wedge at least this long already exists at this angle, so
                    // nothing new goes on the canvas.
                    if (ColoredSegment != null)
                    {
                        this.ColorCanvas.Children.Add(ColoredSegment);
                    }
                }
            }
            else
            {
                Canvas.SetLeft(joystickPosition_Left, 185 + joystickX * 45); // 200 - 15
                Canvas.SetTop(joystickPosition_Left, 185 - joystickY * 45); // 200 - 15

                SolidColorBrush solidColorBrush = new SolidColorBrush(Color.FromArgb(255, 0, 255, 0));
                double radius = Math.Sqrt(joystickX * joystickX + (-joystickY) * (-joystickY));

                // After a pass every new wedge uses FinishDraw's translucent blue, but
                // CreateColoredSegment still records any longer radius in SectorList.
                solidColorBrush = new SolidColorBrush(Color.FromArgb(128, 64, 84, 237)); // #804054ED
                    
                //如果在中心點圓圈外 才繪製
                if (radius > 0)
                {
                    Path ColoredSegment = CreateColoredSegment(200, 200, radius * 200, joystickX, -joystickY, solidColorBrush);

                    if (ColoredSegment != null)
                    {
                        this.ColorCanvas.Children.Add(ColoredSegment);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a 9-degree pie wedge and updates SectorList. It returns the Path for the caller
        /// to add, or null when nothing should be drawn. joystickY arrives already flipped to
        /// screen orientation.
        /// </summary>
        private Path CreateColoredSegment(double centerX, double centerY, double radius, double joystickX, double joystickY, SolidColorBrush brush)
        {
            // 計算角度（以度為單位）
            double Angle = Math.Atan2(joystickY, joystickX) * 180 / Math.PI;

            // Atan2 yields -180 to 180; shifting negative angles by 360 gives 0 to 360, measured
            // clockwise on screen.
            if (Angle < 0)
            {
                Angle += 360;
            }

            // Half a wedge is subtracted, wrapped below zero, then snapped down to a multiple of
            // 9, giving one of 40 start angles. Example: angle 3 gives -1.5, wrapped to 358.5,
            // minus 358.5 % 9 = 7.5, so StartAngle is 351.
            double StartAngle = Angle - 4.5 < 0 ? 360 + (Angle - 4.5) : Angle - 4.5;
            if ((StartAngle % 9) != 0)
            {
                StartAngle -= (StartAngle % 9);
            }

            //重疊0.2度讓邊緣線停掉
            double EndAngle = StartAngle + 9.2;

            //畫出這一段扇形
            PathFigure pathFigure = new PathFigure();
            // The figure goes from the centre out along StartAngle, arcs to EndAngle and returns
            // to the centre, closing a pie slice.
            pathFigure.StartPoint = new Point(centerX, centerY);

            LineSegment lineSegment = new LineSegment
            (new Point
               (centerX + radius * Math.Cos(StartAngle * Math.PI / 180),
                centerY + radius * Math.Sin(StartAngle * Math.PI / 180)), true);
            pathFigure.Segments.Add(lineSegment);

            // Clockwise on screen matches increasing angle because canvas y points down;
            // IsLargeArc stays false since the sweep is only 9.2 degrees.
            ArcSegment arcSegment = new ArcSegment()
            {
                SweepDirection = SweepDirection.Clockwise,
                Point = new Point(
                centerX + radius * Math.Cos(EndAngle * Math.PI / 180),
                centerY + radius * Math.Sin(EndAngle * Math.PI / 180)),
                Size = new Size(radius, radius),
                IsLargeArc = EndAngle - StartAngle >= 180
            };
            pathFigure.Segments.Add(arcSegment);

            LineSegment lineSegment2 = new LineSegment(new Point(centerX, centerY), true);
            pathFigure.Segments.Add(lineSegment2);

            PathGeometry pathGeometry = new PathGeometry();
            pathGeometry.Figures.Add(pathFigure);

            Path segmentShape = new Path();
            segmentShape.Data = pathGeometry;
            segmentShape.Fill = brush;
            segmentShape.Stroke = brush;

            // At most one Sector is kept per start angle. A new wedge that is shorter or equal is
            // dropped; a longer one takes over the radius and the Path.
            foreach (var item in SectorList)
            {
                if (item.StartAngle == StartAngle && item.Radius >= radius)
                {
                    //如果這個角度已經存在 且 舊半徑大於等於新半徑
                    return null;
                }
                else if (item.StartAngle == StartAngle && item.Radius < radius)
                {
                    //如果這個角度已經存在 且 舊半徑小於新半徑
                    //找到原本的Sector 移除Shape 換成新的Shape 並且退出
                    item.Radius = radius;
                    // The old Path has to leave the canvas here, because the caller only adds the
                    // returned one.
                    this.ColorCanvas.Children.Remove(item.Shape);
                    item.Shape = segmentShape;
                    return segmentShape;
                }
            }

            // This is the first wedge at this angle, so it is recorded for later samples to
            // compare against.
            Sector NewSector = new Sector(StartAngle, radius, segmentShape);
            SectorList.Add(NewSector);
            return segmentShape;
        }
    }

    /// <summary>
    /// One wedge of the dial: its snapped start angle in degrees, the largest pixel radius seen
    /// there, and the Path currently drawn for it.
    /// </summary>
    public class Sector
    {
        public double StartAngle
        {
            get; set;
        }

        public double Radius
        {
            get; set;
        }

        public Path Shape
        {
            get; set;
        }
        public Sector(double startAngle, double radius, Path shape)
        {
            this.StartAngle = startAngle;
            this.Radius = radius;
            this.Shape = shape;
        }
    }
}
