using System.Windows;
using System.Windows.Controls;
using WpfDragAndDropSmorgasbord.DragDropFramework;

namespace WpfDragAndDropSmorgasbord.DragDropFrameworkData
{
    /// <summary>
    /// Represents a data consumer for returning data while taking the source container and
    /// object from the data provider into account
    /// </summary>
    /// <typeparam name="TContainer">The type of the container</typeparam>
    /// <typeparam name="TObject">The type of the object</typeparam>
    public class TreeViewDataConsumer<TContainer, TObject> : DataConsumerBase, IDataConsumer
        where TContainer : ItemsControl
        where TObject : ItemsControl
    {
        public TreeViewDataConsumer(string[] dataFormats) : base(dataFormats)
        {
        }

        /// <summary>
        /// The data consumer actions that the provider/consumer supports (Inherited)
        /// </summary>
        public override DataConsumerActions DataConsumerActions
        {
            get { return DataConsumerActions.DragEnter | DataConsumerActions.DragOver | DataConsumerActions.Drop; }
        }

        /// <summary>
        /// Handles advisory information for a drag-and-drop operation while data is dragged over this UIElement (Inherited)
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The DragEventArgs Args</param>
        public override void DropTarget_DragEnter(object sender, DragEventArgs e)
        {
            DragOverOrDrop(false, sender, e);
        }

        /// <summary>
        /// Handles advisory information for a drag-and-drop operation while data is dragged over this UIElement (Inherited)
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The DragEventArgs Args</param>
        public override void DropTarget_DragOver(object sender, DragEventArgs e)
        {
            DragOverOrDrop(false, sender, e);
        }

        /// <summary>
        /// Handles advisory information for a drag-and-drop operation while some actual data is dragged over this UIElement (Inherited)
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The DragEventArgs Args</param>
        public override void DropTarget_Drop(object sender, DragEventArgs e)
        {
            DragOverOrDrop(true, sender, e);
        }


        /// <summary>
        /// Inherited methods from IDataConsumer interface
        /// Common method to handle DragEnter, DragOver and Drop events
        /// </summary>
        /// <param name="bDrop">true when dropping data, otherwise false</param>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The DragEventArgs Args</param>
        private void DragOverOrDrop(bool bDrop, object sender, DragEventArgs e)
        {
            TreeViewDataProvider<TContainer, TObject> dataProvider = GetData(e) as TreeViewDataProvider<TContainer, TObject>;

            if (dataProvider != null)
            {
                TContainer dragSourceContainer = dataProvider.SourceContainer as TContainer;
                TreeViewItem dragSourceObject = dataProvider.SourceObject as TreeViewItem;

                // Retrieve the target container and object
                TContainer dropContainer = Utilities.FindParentControlIncludingMe<TContainer>(sender as DependencyObject);
                TObject dropTarget = e.Source as TObject;

                // No TObject under the cursor, so on drop the item is appended at the top level of
                // the container. dropContainer must not be null here.
                if (dropTarget == null)
                {
                    // If there's no target object, just check whether we can move the data into its target container
                    if (bDrop)
                    {
                        dataProvider.Unparent();
                        dropContainer.Items.Add(dragSourceObject);

                    }

                    e.Effects = DragDropEffects.Move;
                    e.Handled = true;
                }
                else
                {
                    // Avoid placing a TreeViewItem as a child or grandchild (etc) of itself or a child (etc) of the target
                    bool bIsParent = (dragSourceObject.IsAncestorOf(dropTarget));

                    // See whether we are editing the tree by using the shift keys for moving to another parent
                    // or by using the standard move
                    if ((dataProvider.KeyStates & DragDropKeyStates.ShiftKey) != 0)
                    {
                        // Cursor is a link
                        ItemsControl targetControl = Utilities.FindParentControlExcludingMe<ItemsControl>(dropTarget);

                        if (!bIsParent)
                        {
                            if (bDrop)
                            {
                                dataProvider.Unparent();
                                // The index is read after Unparent. If source and target share a
                                // parent and the source came first, the removal is already
                                // accounted for, so the item still lands directly before the
                                // target.
                                targetControl.Items.Insert(targetControl.Items.IndexOf(dropTarget), dragSourceObject);
                            }

                            e.Effects = DragDropEffects.Link;
                            e.Handled = true;
                        }
                        else
                        {
                            e.Effects = DragDropEffects.None;
                            e.Handled = true;
                        }
                    }
                    else
                    {
                        // Cursor is a move
                        if ((!bIsParent) && (dragSourceObject != dropTarget))
                        {
                            if (bDrop)
                            {
                                dataProvider.Unparent();
                                dropTarget.Items.Add(dragSourceObject);
                            }

                            e.Effects = DragDropEffects.Move;
                            e.Handled = true;
                        }
                        else
                        {
                            e.Effects = DragDropEffects.None;
                            e.Handled = true;
                        }
                    }
                }

                // Selection and scrolling happen only after a drop that was accepted.
                if (bDrop && e.Handled && (e.Effects != DragDropEffects.None))
                {
                    // Select the dragged item
                    dragSourceObject.IsSelected = true;

                    // Block new UI elements from overflowing a wrapped panel by bringing the dropped object into view
                    dragSourceObject.BringIntoView();
                }
            }
        }
    }
}
