/*
 * Handles drops onto an ItemsControl of buttons by swapping the dragged button with the button it
 * is dropped on. Enter, over, drop and leave all route to DragOverOrDrop, and only a real drop
 * changes items; the other events just set the drag effect. The dragged object comes from the
 * ToolBarDataProvider carried in the drag data. After a swap, the AppIndex of the matching
 * CreatorData entries is updated and Parse_Priority is called.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WpfDragAndDropSmorgasbord.DragDropFramework;
using UC_Dynamic.UserControls;
using static UC_Dynamic.DataCenter.Creator_Mode_V2;

namespace WpfDragAndDropSmorgasbord.DragDropFrameworkData
{
    /// <summary>Drop Data Consumer for use with any Items Control.</summary>
    /// <typeparam name="TContainer">The type for Items Control Containers.</typeparam>
    /// <typeparam name="TObject">The type of objects with the Items Controls.</typeparam>
    public class ToolBarDataConsumer<TContainer, TObject> : DataConsumerBase, IDataConsumer where TContainer : System.Windows.Controls.ItemsControl where TObject : System.Windows.UIElement
    {
        /// <summary>
        /// Item indexes of the dragged and target buttons, overwritten on each drop before use. A
        /// value of -1 means the button is not in the container.
        /// </summary>
        int drag_index = -1;
        int drog_index = -1;
        
        public ToolBarDataConsumer(String[] dataFormats)
            : base(dataFormats)
        {
        }

        /// <summary>Defines Drop Actions.</summary>
        public override DataConsumerActions DataConsumerActions
        {
            get { return DataConsumerActions.AllowDropMask; }
        }

        /// <summary>
        /// Enter, over and leave pass bDrop as false, so they only set e.Effects; only
        /// DropTarget_Drop can reorder items.
        /// </summary>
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
            DragOverOrDrop(true, false, sender, e);
        }

        public override void DropTarget_DragLeave(object sender, DragEventArgs e)
        {
            DragOverOrDrop(false, true, sender, e);
        }

        /// <summary>
        /// Handles Drag Over and Drop events.
        /// </summary>
        /// <remarks>This method has been provided to improve code maintainability. It can be overridden for custom drag and drop behaviour.</remarks>
        private void DragOverOrDrop(Boolean bDrop, Boolean bLeave, object sender, DragEventArgs e)
        {
            // If the drag payload is not a ToolBarDataProvider with these type arguments, nothing
            // happens and e is left unhandled.
            ToolBarDataProvider<TContainer, TObject> dataProvider = GetData(e) as ToolBarDataProvider<TContainer, TObject>;


            if (dataProvider != null)
            {
                TObject dragSourceObject = dataProvider.SourceObject as TObject;
                // The container is the control raising the event, and both indexes are looked up
                // in it. A button dragged in from another container gets -1, and no swap happens.
                TContainer dropTargetContainer = sender as TContainer;
                TObject dropTarget = e.Source as TObject;

                // If Drop target is not valid, try to find the next valid DependencyObject traveling up the Visual Tree
                if (dropTarget == null)
                    dropTarget = Utilities.FindParentControlExcludingMe<TObject>(e.Source as DependencyObject);

                if (dropTargetContainer != null )
                {
                    
                    // A dragged button whose ToolTip is empty, such as a slot cleared by
                    // Remove_BeEmpty, is ignored on drop.
                    if (bDrop && (dragSourceObject as Button).ToolTip.ToString() != "")
                    {
                        drag_index = dropTargetContainer.Items.IndexOf(dragSourceObject);
                        drog_index = dropTargetContainer.Items.IndexOf(dropTarget);
                        Console.WriteLine("dropTarget index =" + dropTargetContainer.Items.IndexOf(dropTarget).ToString());
                        Console.WriteLine("dragSourceObject index = " + dropTargetContainer.Items.IndexOf(dragSourceObject).ToString());
                        // Swaps only when both buttons are in this container and are different.
                        // For example, dragging item 4 onto item 1 gives drag_index 4 and
                        // drog_index 1.
                        if ((drag_index != drog_index) && (drog_index > -1) && (drag_index > -1))
                        {
                            if (dropTarget == null)
                                dropTargetContainer.Items.Add(dragSourceObject);
                            else
                            {
                                if (dropTargetContainer.Items.IndexOf(dropTarget) > -1)
                                {
                                    drog_index = dropTargetContainer.Items.IndexOf(dropTarget);
                                    drag_index = dropTargetContainer.Items.IndexOf(dragSourceObject);
                                    Console.WriteLine(drog_index.ToString());
                                    Console.WriteLine(drag_index.ToString());

                                    // New buttons replace the originals. The one placed at
                                    // drog_index keeps the target slot's Tag but takes the dragged
                                    // button's Content, ToolTip and Width, and the one at
                                    // drag_index does the reverse. In the example, slot 1 shows
                                    // item 4's content with slot 1's Tag.
                                    Button tem_target = new Button();
                                    tem_target.Tag = (dropTarget as Button).Tag;
                                    tem_target.Content = (dragSourceObject as Button).Content;
                                    tem_target.ToolTip = (dragSourceObject as Button).ToolTip;
                                    tem_target.Width = (dragSourceObject as Button).Width;

                                    Button tem_drag = new Button();
                                    tem_drag.Tag = (dragSourceObject as Button).Tag;
                                    tem_drag.Content = (dropTarget as Button).Content;
                                    tem_drag.ToolTip = (dropTarget as Button).ToolTip;
                                    tem_drag.Width = (dropTarget as Button).Width;
                                    // Assigning by index replaces items in place, so the item
                                    // count and all other positions stay unchanged.
                                    dropTargetContainer.Items[drog_index] = tem_target;
                                    dropTargetContainer.Items[drag_index] = tem_drag;

                                    int search_index;
                                    // Finds the first installed entry, other than AppType 91,
                                    // whose Display equals the dragged button's ToolTip. That
                                    // entry gets the slot the dragged content moved to.
                                    search_index = CreatorData.List_CreatorData.FindIndex(x => x.Installed && x.AppType != 91 && x.Display == (dragSourceObject as System.Windows.Controls.Button).ToolTip.ToString());
                                    if (search_index != -1)
                                    {
                                        CreatorData.List_CreatorData[search_index].AppIndex = drog_index;
                                    }
                                    
                                    // The target button's entry gets the dragged button's old
                                    // index, which completes the swap in the data. If no entry
                                    // matches, its index stays as it was.
                                    search_index = CreatorData.List_CreatorData.FindIndex(x => x.Installed && x.AppType != 91 && x.Display == (dropTarget as System.Windows.Controls.Button).ToolTip.ToString());
                                    if (search_index != -1)
                                    {
                                        CreatorData.List_CreatorData[search_index].AppIndex = drag_index;
                                    }
                                   
                                    // Called only after both AppIndex values are written, so it
                                    // sees the swapped order.
                                    Parse_Priority();

                                }
                                else
                                    dropTargetContainer.Items.Add(dragSourceObject);
                            }
                                

                        }
                            
                    }

                    // Set on every event, including the drop. Link shows when a target button is
                    // under the pointer, and Move shows when none is.
                    e.Effects = dropTarget == null ? DragDropEffects.Move : DragDropEffects.Link;

                    e.Handled = true;
                }
                else
                {
                    // A sender that is not the expected container type refuses the drop.
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;

                }
            }
        }
        
    }
}
