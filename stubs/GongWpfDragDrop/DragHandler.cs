// Stand-in for gong-wpf-dragdrop's drag source contract (IDragSource, IDragInfo) and its
// DefaultDragHandler: a drag carries the item it started on and may be moved or copied.
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    public interface IDragInfo
    {
        object SourceItem { get; }

        object Data { get; set; }

        DragDropEffects Effects { get; set; }
    }

    public interface IDragSource
    {
        void StartDrag(IDragInfo dragInfo);
    }

    public class DefaultDragHandler : IDragSource
    {
        public virtual void StartDrag(IDragInfo dragInfo)
        {
            dragInfo.Data = dragInfo.SourceItem;
            dragInfo.Effects = dragInfo.Data != null ? DragDropEffects.Copy | DragDropEffects.Move : DragDropEffects.None;
        }
    }
}
