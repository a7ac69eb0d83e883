/*
 * Fields for a WPF user control: an end time, two flags, a caret rectangle and point, and a thread
 * reference.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Path = System.Windows.Shapes.Path;

namespace UC_Gaming_Gear
{
    public partial class UC_GK7080 : UserControl
    {
        DateTime endTime;
        /// <summary>
        /// Boolean.Parse("false") evaluates to false, so the flag starts false.
        /// </summary>
        Boolean bReturn = Boolean.Parse("false");
        /// <summary>
        /// Spans corners (20,0) to (21,18), giving a rectangle one unit wide and 18 tall.
        /// </summary>
        Rect Rect_Caret = new Rect(new Point(20.0, 0.0), new Point(21, 18));
        Point Point_Caret = new Point(20, 0.5);
        bool GetTextBoxFocus = false;
        Thread Thread_Reset;








    }
}
