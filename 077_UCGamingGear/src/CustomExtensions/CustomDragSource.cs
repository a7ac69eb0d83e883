/*
 * Lets each EnableDrag call permit a single drag: StartDrag runs the library's default start and
 * clears the flag, and otherwise sets the drag effects to None.
 */
using GongSolutions.Wpf.DragDrop;

namespace CustomExtensions
{
    public class CustomDragSource : DefaultDragHandler
    {
        private bool _canDrag;

        public void EnableDrag()
        {
            _canDrag = true;
        }

        public override void StartDrag(IDragInfo dragInfo)
        {
            if(_canDrag)
            {
                base.StartDrag(dragInfo);
                _canDrag = false;
            }
            else
            {
                dragInfo.Effects = System.Windows.DragDropEffects.None;
            }
        }
    }
}
