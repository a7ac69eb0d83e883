/*
 * Handles all four drop events for reordering UIElements, in practice buttons, inside an
 * ItemsControl such as a toolbar. While a drag hovers over a button, its Tag is set to "move", and
 * it is set back to "none" on leave or drop. A drop onto another item of the same container
 * removes the dragged item from its source through the provider and inserts it at the target's
 * index. The effect is Link while over a target object and Move otherwise.
 */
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
    public class ToolBarDataConsumer<TContainer, TObject> : DataConsumerBase, IDataConsumer
        where TContainer : ItemsControl
        where TObject : UIElement
    {
        public ToolBarDataConsumer(string[] dataFormats) : base(dataFormats)
        {
        }

        public override DataConsumerActions DataConsumerActions
        {
            get { return DataConsumerActions.AllowDropMask; }
        }



        public override void DropTarget_DragEnter(object sender, DragEventArgs e)
        {
            DragOverOrDrop(false, false, sender, e);
        }

        public override void DropTarget_DragOver(object sender, DragEventArgs e)
        {
            DragOverOrDrop(false, false, sender, e);
        }

        public override void DropTarget_Drop(object sender, DragEventArgs e)
        {
            DragOverOrDrop(true,false, sender, e);
        }

        /// <summary>
        /// DragLeave also runs through here, so the hover Tag can be reset when the pointer leaves.
        /// </summary>
        public override void DropTarget_DragLeave(object sender, DragEventArgs e)
        {
            DragOverOrDrop(false,true, sender, e);
        }

        /// <summary>
        /// bDrop marks a drop and bLeave marks a drag leave; with both false the call only updates
        /// the hover Tag and the effect.
        /// </summary>
        private void DragOverOrDrop(bool bDrop,bool bLeave, object sender, DragEventArgs e)
        {
            ToolBarDataProvider<TContainer, TObject> dataProvider = GetData(e) as ToolBarDataProvider<TContainer, TObject>;

            if (dataProvider != null)
            {
                TContainer dragSourceContainer = dataProvider.SourceContainer as TContainer;
                TObject dragSourceObject = dataProvider.SourceObject as TObject;

                // Retrieve the target container and object
                TContainer dropContainer = sender as TContainer;
                // If the source is a child element, the nearest TObject ancestor is used instead,
                // so pointing at a button's inner content still finds the button.
                TObject dropTarget = e.Source as TObject;
                if (dropTarget == null)
                {
                    dropTarget = Utilities.FindParentControlExcludingMe<TObject>(e.Source as DependencyObject);
                }

                // Only if there's a drop target container can we drop
                if (dropContainer != null)
                {
                    Button targetButton = dropTarget as Button;
                    if (bDrop)
                    {
                        // IndexOf returns -1 for objects not in this container, so a target
                        // outside the drop container blocks the move.
                        int ListBoxsource_index = dropContainer.Items.IndexOf(dragSourceObject);
                        int ListBoxdrop_index = dropContainer.Items.IndexOf(dropTarget);
                        System.Console.WriteLine("dropTarget index =" + dropContainer.Items.IndexOf(dropTarget).ToString());
                        System.Console.WriteLine("dragSourceObject index = " + dropContainer.Items.IndexOf(dragSourceObject).ToString());

                        // Example: moving from 4 onto 1, Unparent removes the source, and the
                        // insert at 1 puts it before the target, now at 2. Moving from 1 onto 4
                        // shifts the target to 3, so the insert at 4 lands after it.
                        if (ListBoxsource_index != ListBoxdrop_index && ListBoxdrop_index > -1)
                        {
                            dataProvider.Unparent();
                            if (dropTarget == null)
                                dropContainer.Items.Add(dragSourceObject);
                            else if (dropContainer.Items.IndexOf(dropTarget) > -1)
                            {
                                if (targetButton != null)
                                    targetButton.Tag = "none";
                                System.Console.WriteLine(dropContainer.Items.IndexOf(dropTarget).ToString());
                                dropContainer.Items.Insert(ListBoxdrop_index, dragSourceObject);
                            }
                            else
                            {
                                dropContainer.Items.Add(dragSourceObject);
                            }
                        }
                        else if (targetButton != null)
                        {
                            // A drop on the item's own position still clears the hover Tag on the
                            // target.
                            targetButton.Tag = "none";
                        }
                    }
                    else if (targetButton != null)
                    {
                        // During enter and over, the button under the pointer is tagged "move".
                        targetButton.Tag = "move";
                    }

                    if (bLeave && targetButton != null)
                    {
                        targetButton.Tag = "none";
                    }

                    // Link while over a target object, Move over bare container space.
                    e.Effects = (dropTarget == null) ? DragDropEffects.Move : DragDropEffects.Link;
                    e.Handled = true;
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                }
            }
        }
    }
}
