/*
 * Lets the user drag three markers, A, B and C, across a 100 by 100 grid drawn on MainCanvas at
 * five pixels per unit. Each marker is held to its own rectangle, and a polyline runs from the
 * bottom edge through the three centres to the top edge. MainCanvas_Loaded builds everything
 * visual; before that, the CenterA/B/C and XMin/XMax setters only store values. Mouse handlers
 * move an ellipse in pixels, convert its centre back to grid units through UpdatePointCenter, and
 * raise Handler_PointValueChange on release. Values assigned from outside go the other way, from
 * units to pixels, through UpdatePointAndLabel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace UC_Gaming_Gear
{
    public partial class StickControl : UserControl
    {
        /// <summary>
        /// Raised only from Canvas_MouseLeftButtonUp, once per completed drag, with that handler's
        /// sender and mouse arguments, after CenterA, CenterB and CenterC already hold their final
        /// values.
        /// </summary>
        public event EventHandler Handler_PointValueChange;
        /// <summary>
        /// Stays false while MainCanvas_Loaded rebuilds the canvas, so DrawConnectingLine returns
        /// early if XMin or XMax are set before or during that build.
        /// </summary>
        private bool isCanvasInitialized = false; // 标记 Canvas 是否已初始化

        /// <summary>
        /// Set when the button goes down on an ellipse and cleared on release; Canvas_MouseMove
        /// only acts while it is true.
        /// </summary>
        private bool isDragging = false;
        /// <summary>
        /// Pointer position at which the dragged ellipse was last moved, so each mouse move is
        /// measured from the last accepted step rather than from the press.
        /// </summary>
        private Point dragStartPoint;
        /// <summary>
        /// Grid units from 0 to 100, with y growing downward as on the canvas. The setter always
        /// stores the value, but only moves the ellipse and label once both dictionaries exist
        /// after MainCanvas_Loaded. It skips the move while UpdateBySelf is set, because a drag has
        /// already placed the ellipse. Example: setting (40, 50) puts the ellipse's top-left at
        /// pixel (181, 231).
        /// </summary>
        public Point CenterA
        {
            get => _centerA;
            set { 
                _centerA = value; 
                if (points !=null)
                {
                    if(labels!=null)
                    {
                        if (UpdateBySelf==false)
                        {
                            UpdatePointAndLabel("PointA", value);
                        }
                        UpdateMovableAreas();
                    }
                }
            }
        }
        /// <summary>
        /// Same rules as CenterA, applied to the ellipse and label keyed "PointB".
        /// </summary>
        public Point CenterB
        {
            get => _centerB;
            set {
                _centerB = value; 
                if (points != null)
                {
                    if (labels != null)
                    {
                        if (UpdateBySelf == false)
                        {
                            UpdatePointAndLabel("PointB", value);
                        }
                        UpdateMovableAreas();
                    }
                } 
            }
        }
        /// <summary>
        /// Same rules as CenterA, applied to the ellipse and label keyed "PointC".
        /// </summary>
        public Point CenterC
        {
            get => _centerC;
            set
            {
                _centerC = value;
                if (points != null)
                {
                    if (labels != null)
                    {
                        if (UpdateBySelf == false)
                        {
                            UpdatePointAndLabel("PointC", value);
                        }
                        UpdateMovableAreas();
                    }
                }
            }
        }
        /// <summary>
        /// XMin and XMax give the grid-unit x of the connecting line's first and last vertices, on
        /// the bottom and top edges. Changing either redraws the line once the canvas is built.
        /// Example: XMin 10 starts the line at pixel (50, 500).
        /// </summary>
        public double XMin
        {
            get=> _xMin;
            set
            {
                _xMin = value;
                UpdateMovableAreas();

                if (isCanvasInitialized)
                {
                    DrawConnectingLine();
                }
            }
        }
        public double XMax
        {
            get => _xMax;
            set
            {
                _xMax = value;
                UpdateMovableAreas();

                if (isCanvasInitialized)
                {
                    DrawConnectingLine();
                }
            }
        }
        public double YMin
        {
            get=> _yMin;
            set
            {
                _yMin = value;
                UpdateMovableAreas();
            }
        }
        public double YMax
        {
            get => _yMax;                                       
            set
            {
                _yMax = value;
                UpdateMovableAreas();
            }
        }

        /// <summary>
        /// Default centres in grid units, read by InitializePoints on load unless the setters
        /// replaced them earlier.
        /// </summary>
        private Point _centerA = new Point(25, 75);
        private Point _centerB = new Point(50, 50);
        private Point _centerC = new Point(70, 30);

        private double _xMin = 0;
        private double _xMax = 100;
        private double _yMin = 0;
        private double _yMax = 100;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }



        private Ellipse currentDraggedEllipse = null;

        private Dictionary<string, Point> pointPositions;

        /// <summary>
        /// Pixels per grid unit: 0 to 100 units span 0 to 500 pixels, the same 500 used for the
        /// bottom vertex of the connecting line.
        /// </summary>
        private double Zoom = 5;
        /// <summary>
        /// Ellipse size in pixels; half of it, 19, converts between an ellipse's top-left Canvas
        /// position and its centre throughout the class.
        /// </summary>
        private const double PointDiameter = 38;

        /// <summary>
        /// points, labels and movableAreas share the keys "PointA", "PointB" and "PointC", which
        /// are also the ellipses' Name values, so handlers find all three entries through
        /// ellipse.Name.
        /// </summary>
        private Dictionary<string, Ellipse> points;
        private Dictionary<string, System.Windows.Controls.TextBlock> labels;
        private Dictionary<string, Rect> movableAreas;

        private Rectangle highlightRect;
        /// <summary>
        /// Created lazily by DrawConnectingLine and reset to null on every load, so a new polyline
        /// is made after the canvas is cleared.
        /// </summary>
        private Polyline connectingLine; // 动态绘制的折线


        /// <summary>
        /// True only inside the private UpdatePointCenter, so the Center setters don't reposition
        /// an ellipse from the rounded values that were just read from it.
        /// </summary>
        private bool UpdateBySelf = false;
        public StickControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Clears the canvas first, so a repeated Loaded rebuilds the canvas instead of adding
        /// duplicates. Points must exist before InitializeLabels, which reads them to place labels,
        /// and the line is drawn last, once the flag allows it.
        /// </summary>
        private void MainCanvas_Loaded(object sender, RoutedEventArgs e)
        {
            MainCanvas.Children.Clear();
            connectingLine = null;

            isCanvasInitialized = false; // 初始化标志

            // A 5-unit grid gives 21 vertical lines, 2 px thick, and 21 horizontal lines, 1 px
            // thick. A 20-unit label step gives six labels per axis.
            DrawGrid(0, 100, 0, 100, 5);
            AddXAxisLabels(0, 100, 20);
            AddYAxisLabels(0, 100, 20);
            InitializeHighlightRect();
            InitializePoints();
            InitializeLabels();
            InitializeMovableAreas();

            isCanvasInitialized = true; // 初始化完成
            DrawConnectingLine();       // 初始化后绘制连接线
        }
        private void InitializeHighlightRect()
        {
            try
            {
                // Made once per load and hidden; ShowHighlightRect later sizes it to the dragged
                // point's area and shows it.
                highlightRect = new Rectangle
                {
                    Stroke = System.Windows.Media.Brushes.Transparent,
                    Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(128, 255, 0, 0)), // 半透明红色
                    IsHitTestVisible = false, // 关键！确保不拦截事件
                    Visibility = Visibility.Hidden
                };
                MainCanvas.Children.Add(highlightRect);
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("InitializeHighlightRect", ex);
            }
        }
        private void DrawGrid(double minX, double maxX, double minY, double maxY, double tick)
        {
            try
            {
                for (double x = minX; x <= maxX; x += tick)
                {
                    Line gridLine = new Line
                    {
                        X1 = x*Zoom,
                        Y1 = minY*Zoom,
                        X2 = x*Zoom,
                        Y2 = maxY*Zoom,
                        Stroke = (SolidColorBrush)this.TryFindResource("Color_GG_Gamepad_INFOContent_Foreground"),
                        StrokeThickness = 2
                    };
                    MainCanvas.Children.Add(gridLine);
                }

                for (double y = minY; y <= maxY; y += tick)
                {
                    Line gridLine = new Line
                    {
                        X1 = minX*Zoom,
                        Y1 = y*Zoom,
                        X2 = maxX*Zoom,
                        Y2 = y*Zoom,
                        Stroke = (SolidColorBrush)this.TryFindResource("Color_GG_Gamepad_INFOContent_Foreground"),
                        StrokeThickness = 1
                    };
                    MainCanvas.Children.Add(gridLine);
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("DrawGrid", ex);
            }
        }
        private void AddXAxisLabels(double minX, double maxX, double tick)
        {
            for (double x = minX; x <= maxX; x += tick)
            {
                System.Windows.Controls.TextBlock label = new System.Windows.Controls.TextBlock
                {
                    Text = x.ToString(),
                    FontSize = 20,
                    Foreground = (SolidColorBrush)this.TryFindResource("Color_GG_Gamepad_INFOContent_Foreground")
                };
                Canvas.SetLeft(label, x * Zoom - 6);
                // The grid is square, so maxX also marks its bottom edge; labels sit 6 px below it
                // at 506 px.
                Canvas.SetTop(label, maxX * Zoom + 6); // 在 Y 轴负值方向显示标签
                MainCanvas.Children.Add(label);
            }
        }
        private void AddYAxisLabels(double minY, double maxY, double tick)
        {
            for (double y = minY; y <= maxY; y += tick)
            {
                // The text is 100 - y, so the top row reads 100 and the bottom row 0, showing y as
                // growing upward although canvas y grows downward. Labels sit right of the grid at
                // 504 px.
                System.Windows.Controls.TextBlock label = new System.Windows.Controls.TextBlock
                {
                    Text = (100-y).ToString(),
                    FontSize = 20,
                    Foreground = (SolidColorBrush)this.TryFindResource("Color_GG_Gamepad_INFOContent_Foreground")
                };
                Canvas.SetLeft(label, maxY * Zoom + 4);
                Canvas.SetTop(label, y * Zoom - 15);
                MainCanvas.Children.Add(label);
            }
        }
        private void InitializePoints()
        {
            try
            {
                // Each stored centre is scaled to pixels, and CreatePoint then offsets it by half
                // the diameter. Example: CenterB (50, 50) becomes centre (250, 250) with top-left
                // (231, 231).
                points = new Dictionary<string, Ellipse>
                {
                    { "PointA", CreatePoint(new Point(CenterA.X * Zoom, CenterA.Y * Zoom), "PointA") },
                    { "PointB", CreatePoint(new Point(CenterB.X * Zoom, CenterB.Y * Zoom), "PointB") },
                    { "PointC", CreatePoint(new Point(CenterC.X * Zoom, CenterC.Y * Zoom), "PointC") }
                };
                foreach (var point in points.Values)
                {
                    MainCanvas.Children.Add(point);
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("InitializePoints", ex);
            }
        }
        private void InitializeLabels()
        {
            try
            {
                labels = new Dictionary<string, System.Windows.Controls.TextBlock>
                {
                    { "PointA", CreateLabel("PointA") },
                    { "PointB", CreateLabel("PointB") },
                    { "PointC", CreateLabel("PointC") }
                };

                foreach (var label in labels.Values)
                {
                    MainCanvas.Children.Add(label);
                }

                // Labels are placed before being hidden, and show only while their point is
                // dragged. ActualWidth and ActualHeight are still 0 here, before any layout pass,
                // so this first placement uses only the fixed offsets.
                UpdateLabelPosition("PointA");
                UpdateLabelPosition("PointB");
                UpdateLabelPosition("PointC");

                labels["PointA"].Visibility = Visibility.Hidden;
                labels["PointB"].Visibility = Visibility.Hidden;
                labels["PointC"].Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("InitializeLabels", ex);
            }
        }

        /// <summary>An ellipse centred on position (canvas pixels), as UpdatePointAndLabel places it.</summary>
        private Ellipse CreatePoint(Point position, string name)
        {
            try
            {
                // Name holds the dictionary key, which lets the mouse handlers map e.Source back
                // to the matching entries.
                var ellipse = new Ellipse
                {
                    Width = PointDiameter,
                    Height = PointDiameter,
                    Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(235, 44, 67)),
                    StrokeThickness = 4,
                    Fill = System.Windows.Media.Brushes.White,
                    Name = name
                };
                Canvas.SetLeft(ellipse, position.X - PointDiameter * 0.5);
                Canvas.SetTop(ellipse, position.Y - PointDiameter * 0.5);
                return ellipse;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("CreatePoint", ex);
                return null;
            }
        }
        private System.Windows.Controls.TextBlock CreateLabel(string name)
        {
            try
            {
                return new System.Windows.Controls.TextBlock
                {
                    FontSize = 24,
                    Foreground = System.Windows.Media.Brushes.Black,
                    Background = System.Windows.Media.Brushes.LightGray,
                    Padding = new Thickness(2)
                };
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("CreateLabel", ex);
                return null;
            }
        }
        private void InitializeMovableAreas()
        {
            try
            {
                // Areas are in pixels. In grid units, A spans x 5–40 and y 65–100, B spans x 40–70
                // and y 30–60, and C spans x 75–100 and y 0–25. These bound the ellipse centre, as
                // IsWithinBounds checks it.
                movableAreas = new Dictionary<string, Rect>
                {
                    { "PointA", new Rect(5 * Zoom, 65 * Zoom, 35 * Zoom, 35 * Zoom) },
                    { "PointB", new Rect(40 * Zoom, 30 * Zoom, 30 * Zoom, 30 * Zoom) },
                    { "PointC", new Rect(75 * Zoom, 0 * Zoom, 25 * Zoom, 25 * Zoom) }
                };
                UpdateMovableAreas();
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("InitializeMovableAreas", ex);
            }
        }
        private void UpdateMovableAreas()
        {
            try
            {
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateMovableAreas", ex);
            }
        }

        private void Canvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The three point markers are the only Ellipse children, so clicks on grid lines or
            // labels start no drag.
            if (e.Source is Ellipse ellipse)
            {
                isDragging = true;
                currentDraggedEllipse = ellipse;
                dragStartPoint = e.GetPosition(MainCanvas);
                ShowHighlightRect(ellipse.Name);
                labels[ellipse.Name].Visibility = Visibility.Visible;
                // Capturing on MainCanvas keeps move and up events arriving when the pointer
                // leaves the canvas.
                Mouse.Capture(MainCanvas);

                // The name of the dragged point is also stored on DataCenter._ForceProW.
                DataCenter._ForceProW.Currentcontrol = ellipse.Name;
            }
        }
        private void Canvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Release finalises the drag. The centre is recomputed from the ellipse, the label
            // hidden, the line redrawn and capture released before Handler_PointValueChange fires,
            // so subscribers read final centres. The three centres are then logged in grid units.
            if (isDragging)
            {
                isDragging = false;
                currentDraggedEllipse.Fill = System.Windows.Media.Brushes.White;
                UpdatePointCenter(currentDraggedEllipse.Name);
                UpdateLabelPosition(currentDraggedEllipse.Name);
                labels[currentDraggedEllipse.Name].Visibility = Visibility.Hidden;
                currentDraggedEllipse = null;
                RemoveHighlightRect();
                DrawConnectingLine();
                Mouse.Capture(null);

                Handler_PointValueChange?.Invoke(sender, e);

                DataCenter._MainWindow.ProgramLogMessagePrint("A: " + CenterA.X.ToString() + "/" + CenterA.Y.ToString());
                DataCenter._MainWindow.ProgramLogMessagePrint("B: " + CenterB.X.ToString() + "/" + CenterB.Y.ToString());
                DataCenter._MainWindow.ProgramLogMessagePrint("C: " + CenterC.X.ToString() + "/" + CenterC.Y.ToString());
            }
        }
        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (isDragging && currentDraggedEllipse != null)
                {
                    Point dragEndPoint = e.GetPosition(MainCanvas);
                    // The offset is taken from the last accepted pointer position. Example: an
                    // ellipse at left 200 with the pointer moved 10 px right gives newLeft 210.
                    Vector offset = dragEndPoint - dragStartPoint;

                    double newLeft = Canvas.GetLeft(currentDraggedEllipse) + offset.X;
                    double newTop = Canvas.GetTop(currentDraggedEllipse) + offset.Y;

                    // A rejected step moves nothing and keeps dragStartPoint, so the ellipse waits
                    // until the pointer brings it back into range. Both axes are tested together,
                    // so leaving the area on one axis also stops movement along the other.
                    if (IsWithinBounds(currentDraggedEllipse.Name, newLeft, newTop))
                    {
                        Canvas.SetLeft(currentDraggedEllipse, newLeft);
                        Canvas.SetTop(currentDraggedEllipse, newTop);
                        dragStartPoint = dragEndPoint;
                        UpdatePointCenter(currentDraggedEllipse.Name);
                        UpdateLabelPosition(currentDraggedEllipse.Name);
                        DrawConnectingLine();
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Canvas_MouseMove", ex);
            }
        }
        private void ShowHighlightRect(string pointName)
        {
            try
            {
                // Throws for a name missing from movableAreas; the catch logs it and the rectangle
                // keeps its previous state.
                Rect area = movableAreas[pointName];
                Canvas.SetLeft(highlightRect, area.Left);
                Canvas.SetTop(highlightRect, area.Top);
                highlightRect.Width = area.Width;
                highlightRect.Height = area.Height;
                highlightRect.Visibility = Visibility.Visible;

                // 确保 highlightRect 在最底层
                MainCanvas.Children.Remove(highlightRect); // 先移除
                MainCanvas.Children.Insert(1, highlightRect); // 再插入到索引 1（假设 Grid 背景在索引 0）
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("ShowHighlightRect", ex);
            }
        }
        private void RemoveHighlightRect()
        {
            highlightRect.Visibility = Visibility.Hidden;
        }
        private bool IsWithinBounds(string pointName, double left, double top)
        {
            var area = movableAreas[pointName];
            // The test applies to the top-left shifted by half the diameter, which amounts to
            // requiring the centre to lie inside the area, edges included. Example for PointB,
            // whose area is x 200–350 px: left may range from 181 to 331.
            return left >= area.Left-PointDiameter*0.5 && left <= area.Right-PointDiameter*0.5 && top >= area.Top-PointDiameter*0.5 && top <= area.Bottom-PointDiameter*0.5;
        }

        /// <summary>
        /// Converts the dragged ellipse back to grid units. The pixel centre is rounded to a whole
        /// pixel and divided by Zoom, so stored values step by 0.2 units. Example: top-left 181.4
        /// gives centre 200.4, rounded to 200, stored as 40.
        /// </summary>
        private void UpdatePointCenter(string pointName)
        {
            try
            {
                UpdateBySelf = true;

                var ellipse = points[pointName];
                double centerX = Math.Round(Canvas.GetLeft(ellipse) + PointDiameter * 0.5);
                double centerY = Math.Round(Canvas.GetTop(ellipse) + PointDiameter * 0.5);
                switch (pointName)
                {
                    case "PointA":
                        CenterA = new Point(centerX/ Zoom, centerY/ Zoom);
                        break;
                    case "PointB":
                        CenterB = new Point(centerX/ Zoom, centerY/ Zoom);
                        break;
                    case "PointC":
                        CenterC = new Point(centerX/ Zoom, centerY/ Zoom);
                        break;
                }

                UpdateBySelf = false;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdatePointCenter", ex);
            }
        }
        /// <summary>
        /// Public way to set a centre in grid units; the Center setter then moves the ellipse and
        /// label. Before MainCanvas_Loaded, points is null, so the lookup throws, the error is
        /// logged and nothing is stored. An unknown name throws KeyNotFoundException with the same
        /// result.
        /// </summary>
        public void UpdatePointCenter(string pointName, double centerX, double centerY)
        {
            try
            {
                if(points[pointName].ActualWidth==0)
                {
                    centerX -= 3.75;
                    centerY -= 3.75;
                }

                switch (pointName)
                {
                    case "PointA":
                        CenterA = new Point(centerX, centerY);
                        break;
                    case "PointB":
                        CenterB = new Point(centerX, centerY);
                        break;
                    case "PointC":
                        CenterC = new Point(centerX, centerY);
                        break;
                }
            }
            catch(Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdatePointCenter", ex);
            }
        }
        /// <summary>
        /// Reads the centre from the ellipse position, not from CenterA/B/C. The text shows x and
        /// 100 minus y, to match the axis labels; centre pixel (250, 150) displays "(50,70)". The
        /// label goes above and left of the centre, using its measured size.
        /// </summary>
        private void UpdateLabelPosition(string pointName)
        {
            try
            {
                var ellipse = points[pointName];
                var label = labels[pointName];
                double centerX = (Canvas.GetLeft(ellipse) + PointDiameter * 0.5) / Zoom;
                double centerY = (Canvas.GetTop(ellipse) + PointDiameter * 0.5) / Zoom;
                label.Text = $"({Math.Round(centerX)},{100-Math.Round(centerY)})";
                Canvas.SetLeft(label, centerX * Zoom - label.ActualWidth / 2-15); // 水平居中
                Canvas.SetTop(label, centerY * Zoom - label.ActualHeight-20);
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateLabelPosition", ex);
            }
        }
        private void DrawConnectingLine()
        {
            try
            {
                // Draws nothing until the canvas is built and all three ellipses exist.
                if (!isCanvasInitialized || MainCanvas == null || points == null) return;

                // 安全获取节点（兼容TryGetValue）
                if (!points.TryGetValue("PointA", out var pointA) ||
                    !points.TryGetValue("PointB", out var pointB) ||
                    !points.TryGetValue("PointC", out var pointC) ||
                    pointA == null || pointB == null || pointC == null)
                    return;


                if (connectingLine == null)
                {
                    // The gradient runs from red at the lower-left to blue at the upper-right of
                    // the line's bounding box.
                    connectingLine = new Polyline
                    {
                        StrokeThickness = 4,
                        Stroke = new LinearGradientBrush(
                            System.Windows.Media.Color.FromRgb(235, 44, 67), // 红色
                            System.Windows.Media.Color.FromRgb(52, 65, 226), // 蓝色
                             new Point(0, 1), new Point(1, 0)
                        )
                    };

                    // Clamping to the child count keeps Insert from throwing when the canvas holds
                    // fewer children.
                    int index = Math.Min(43, MainCanvas.Children.Count);
                    MainCanvas.Children.Insert(index, connectingLine);
                }
                else
                {
                    // 确保折线已添加到 Canvas
                    if (!MainCanvas.Children.Contains(connectingLine))
                    {
                        // Re-adds the line if it was removed from the canvas while this field
                        // still refers to it.
                        MainCanvas.Children.Add(connectingLine);
                    }
                }

                // 添加边缘显示点
                var pathPoints = new PointCollection
                {
                    new Point(XMin* Zoom, 500),
                    new Point(Canvas.GetLeft(pointA) + PointDiameter * 0.5, Canvas.GetTop(pointA) + PointDiameter * 0.5),
                    new Point(Canvas.GetLeft(pointB) + PointDiameter * 0.5, Canvas.GetTop(pointB) + PointDiameter * 0.5),
                    new Point(Canvas.GetLeft(pointC) + PointDiameter * 0.5, Canvas.GetTop(pointC) + PointDiameter * 0.5),
                    new Point(XMax* Zoom, 0)
                };

                // Each call replaces the whole point list: the bottom-edge vertex at XMin, the
                // three ellipse centres, then the top-edge vertex at XMax.
                connectingLine.Points = pathPoints;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("DrawConnectingLine", ex);
            }
        }
        /// <summary>
        /// Called from the Center setters for values set from outside. It converts a grid-unit
        /// position to the ellipse's top-left pixel and redraws the line, without checking
        /// movableAreas, so any value is placed as given.
        /// </summary>
        private void UpdatePointAndLabel(string pointName, Point newPosition)
        {
            try
            {
                if (points.ContainsKey(pointName))
                {
                    var ellipse = points[pointName];
                    var label = labels[pointName];

                    double left = newPosition.X * Zoom - PointDiameter * 0.5;
                    double top = newPosition.Y * Zoom - PointDiameter * 0.5;
                    Canvas.SetLeft(ellipse, left);
                    Canvas.SetTop(ellipse, top);

                    label.Text = $"({newPosition.X},{newPosition.Y})";
                    Canvas.SetLeft(label, left - label.ActualWidth / 2 - 15);
                    Canvas.SetTop(label, top - label.ActualHeight-15);
                    DrawConnectingLine();
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdatePointAndLabel", ex);
            }
        }

    }
}
