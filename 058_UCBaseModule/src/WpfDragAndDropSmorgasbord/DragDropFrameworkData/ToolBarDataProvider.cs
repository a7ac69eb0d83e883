using System.Windows;
using System.Windows.Controls;
using WpfDragAndDropSmorgasbord.DragDropFramework;

namespace WpfDragAndDropSmorgasbord.DragDropFrameworkData
{
    /// <summary>
    /// Represents a data provider for returning data while taking the source container and
    /// object into account
    /// </summary>
    /// <typeparam name="TContainer">The type of the container</typeparam>
    /// <typeparam name="TObject">The type of the object</typeparam>
    public class ToolBarDataProvider<TContainer, TObject> : DataProviderBase<TContainer, TObject>, IDataProvider
        where TContainer : ItemsControl
        where TObject : UIElement
    {
        /// <summary>
        /// Creates a ToolBar data provider
        /// </summary>
        /// <param name="dataFormatString">The data format string to identify what the provider provides</param>
        public ToolBarDataProvider(string dataFormatString) : base(dataFormatString)
        {

        }

        /// <summary>
        /// Checks whether the supplied data provider is supported by this provider (Inherited)
        /// </summary>
        /// <param name="initFlag">Set to true to cause the base method to persist the supplied parameters to be persisted in properties</param>
        /// <param name="dragSourceContainer">The drag source container</param>
        /// <param name="dragSourceObject">The drag source object</param>
        /// <returns>true if the source container is a TContainer and the source object is a TObject</returns>
        public override bool IsSupportedContainerAndObject(bool initFlag, object dragSourceContainer, object dragSourceObject, object dragOriginalSourceObject)
        {
            // The press may land on content inside the item, so the nearest TObject ancestor is
            // used instead.
            TObject dragSourceObject4 = (dragSourceObject as TObject);

            if (dragSourceObject4 == null)
            {
                dragSourceObject4 = Utilities.FindParentControlExcludingMe<TObject>(dragSourceObject as DependencyObject);
            }

            // With initFlag false this is only a check, and no state is stored.
            if (initFlag)
            {
                Init();

                SourceContainer = dragSourceContainer;
                SourceObject = dragSourceObject4;
                OriginalSourceObject = dragOriginalSourceObject;
            }

            return ((dragSourceContainer is TContainer) && (dragSourceObject4 != null));
        }

        /// <summary>
        /// The allowed drag effects (Inherited)
        /// </summary>
        public override DragDropEffects AllowedEffects
        {
            // Matches the two effects the toolbar consumer sets: Move over empty space, Link over
            // a button.
            get { return DragDropEffects.Move | DragDropEffects.Link; }
        }

        /// <summary>
        /// The data provider actions that the provider supports (Inherited)
        /// </summary>
        public override DataProviderActions DataProviderActions
        {
            get { return DataProviderActions.GiveFeedback; }
        }

        /// <summary>
        /// The data provider actions that the provider support (Inherited)
        /// </summary>
        public override void DragSource_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // Only Move and Link use default cursors. Any other effect leaves the event unhandled.
            if (e.Effects == DragDropEffects.Move)
            {
                e.UseDefaultCursors = true;
                e.Handled = true;
            }
            else if (e.Effects == DragDropEffects.Link)
            {
                e.UseDefaultCursors = true;
                e.Handled = true;
            }

        }

        /// <summary>
        /// Unparents the data provider (Inherited)
        /// </summary>
        public override void Unparent()
        {
            TObject dragSourceObject2 = (SourceObject as TObject);
            // A direct cast, so a non-null SourceContainer that is not a TContainer throws here
            // instead of being skipped.
            TContainer dragSourceObject = (TContainer)SourceContainer;

            if ((dragSourceObject != null) && (dragSourceObject2 != null))
            {
                dragSourceObject.Items.Remove(dragSourceObject2);
            }
        }

        /// <summary>
        /// Blanks the dragged button in place. It is removed and reinserted at the same index with
        /// no content or tooltip. Example: index 3 is renamed "priority_3". The item must be a
        /// Button.
        /// </summary>
        public override void Remove_BeEmpty()
        {
            TObject item = SourceObject as TObject;
            TContainer ui = (TContainer)SourceContainer;

            if ((ui != null) && (item != null))
            {
                int index = ui.Items.IndexOf(item);
                ui.Items.Remove(item);
                Button p = item as Button;

                p.Name = "priority_" + index;
                p.Content = "";
                p.ToolTip = "";
                ui.Items.Insert(index, p);
            }
        }
    }
}
