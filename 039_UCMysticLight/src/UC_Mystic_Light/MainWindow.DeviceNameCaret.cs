/*
 * Blocks clipboard commands on the device-name edit box and moves a separately drawn Border to act
 * as its caret. The caret's position comes from the text box's caret rectangle, offset by the text
 * box's position within its parent Canvas.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CS_CommonAPI;
using Media = System.Windows.Media;
using Newtonsoft.Json;

namespace UC_Mystic_Light
{
    public partial class MainWindow : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        private void TbEditDeviceName_PreviewExecuted_CtrlV(System.Object sender, ExecutedRoutedEventArgs e)
        {
            // Marking these commands handled in the preview stage stops paste, copy and cut from
            // reaching the text box; any other command passes through.
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        public void MoveCustomCaret(TextBox TextBoxBuffer)
        {
            if (TextBoxBuffer is null || Border_Caret is null) return;

            try
            {
                Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);

                // Infinite coordinates are skipped so the margin is never computed from them.
                if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
                {
                    if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                    {
                        Border_Caret.Visibility = Visibility.Visible;
                    }
                    // If the parent is not a Canvas, the cast throws, the catch swallows it, and
                    // the caret stays where it was.
                    Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), (Canvas)TextBoxBuffer.Parent);
                    // Trimming 8 here and offsetting the top by 4 below removes 4 from each end; a
                    // 20-high rectangle gives a 12-high border starting 4 below the rectangle's
                    // top.
                    Border_Caret.Height = Rect_Caret.Height - 8;
                    Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
