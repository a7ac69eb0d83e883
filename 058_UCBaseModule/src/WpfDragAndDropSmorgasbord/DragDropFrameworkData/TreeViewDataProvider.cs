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
    public class TreeViewDataProvider<TContainer, TObject> : DataProviderBase<TContainer, TObject>, IDataProvider
        where TContainer : ItemsControl
        where TObject : ItemsControl
    {
        /// <summary>
        /// Creates a TreeView data provider
        /// </summary>
        /// <param name="dataFormatString">The data format string to identify what the provider provides</param>
        public TreeViewDataProvider(string dataFormatString) : base(dataFormatString)
        {

        }

        /// <summary>
        /// The allowed drag effects (Inherited)
        /// </summary>
        public override DragDropEffects AllowedEffects
        {
            get { return DragDropEffects.Move | DragDropEffects.Link; }
        }

        /// <summary>
        /// The data provider actions that the provider supports (Inherited)
        /// </summary>
        public override DataProviderActions DataProviderActions
        {
            get { return DataProviderActions.QueryContinueDrag | DataProviderActions.GiveFeedback; }
        }

        /// <summary>
        /// The data provider actions that the provider support (Inherited)
        /// </summary>
        public override void DragSource_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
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
            // The parent is looked up from the item itself rather than taken from SourceContainer.
            TContainer dragSourceObject = Utilities.FindParentControlExcludingMe<TContainer>(dragSourceObject2);

            if ((dragSourceObject != null) && (dragSourceObject2 != null))
            {
                dragSourceObject.Items.Remove(dragSourceObject2);
            }
        }
    }
}
