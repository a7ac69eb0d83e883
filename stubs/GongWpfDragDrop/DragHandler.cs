// Stand-in for gong-wpf-dragdrop's drag source contract (IDragSource, IDragInfo) and its
// DefaultDragHandler: a drag carries the item it started on and may be moved or copied.
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace GongSolutions.Wpf.DragDrop
{
    public interface IDragInfo
    {
        object SourceItem { get; }

        IEnumerable SourceCollection { get; }

        ItemsControl VisualSource { get; }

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

    internal class DragInfo : IDragInfo
    {
        public DragInfo(ItemsControl source, object item)
        {
            VisualSource = source;
            SourceItem = item;
            SourceCollection = source.ItemsSource ?? source.Items;
        }

        public object SourceItem { get; }

        public IEnumerable SourceCollection { get; }

        public ItemsControl VisualSource { get; }

        public object Data { get; set; }

        public DragDropEffects Effects { get; set; }
    }
}
