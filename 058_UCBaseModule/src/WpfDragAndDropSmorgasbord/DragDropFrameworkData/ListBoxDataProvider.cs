// The provider side that ListBoxDataConsumer and the creator page's priority lists use: an item
// of a list box dragged from that list box.
using System.Windows;
using System.Windows.Controls;
using WpfDragAndDropSmorgasbord.DragDropFramework;

namespace WpfDragAndDropSmorgasbord.DragDropFrameworkData
{
    public class ListBoxDataProvider<TContainer, TObject> : DataProviderBase<TContainer, TObject>, IDataProvider
        where TContainer : ItemsControl
        where TObject : FrameworkElement
    {
        public ListBoxDataProvider(string dataFormatString) : base(dataFormatString)
        {
        }

        public override bool IsSupportedContainerAndObject(bool initFlag, object dragSourceContainer, object dragSourceObject, object dragOriginalSourceObject)
        {
            TObject item = dragSourceObject as TObject;
            if (item == null)
            {
                item = Utilities.FindParentControlExcludingMe<TObject>(dragSourceObject as DependencyObject);
            }

            if (initFlag)
            {
                Init();
                SourceContainer = dragSourceContainer;
                SourceObject = item;
                OriginalSourceObject = dragOriginalSourceObject;
            }

            return (dragSourceContainer is TContainer) && (item != null);
        }

        public override DataProviderActions DataProviderActions
        {
            get { return DataProviderActions.QueryContinueDrag; }
        }

        public override void Unparent()
        {
            TObject item = SourceObject as TObject;
            TContainer container = SourceContainer as TContainer;
            if (container != null && item != null)
            {
                container.Items.Remove(item);
            }
        }
    }
}
