using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WpfDragAndDropSmorgasbord.DragDropFramework;

namespace WpfDragAndDropSmorgasbord.DragDropFrameworkData
{
    /// <summary>Drag Data Provider for use with any Items Control.</summary>
    /// <typeparam name="TContainer">The type for Items Control Containers.</typeparam>
    /// <typeparam name="TObject">The type of objects with the Items Controls.</typeparam>
    public class ToolBarDataProvider<TContainer, TObject> : DataProviderBase<TContainer, TObject>, IDataProvider where TContainer : System.Windows.Controls.ItemsControl where TObject : System.Windows.UIElement
    {
        /// <summary>Data Provider Constructor.</summary>
        /// <param name="dataFormatString">Format of data being dragged and dropped.</param>
        public ToolBarDataProvider(String dataFormatString)
            : base(dataFormatString)
        {
        }

        /// <summary>
        /// Resolves the item under the pointer, walking up the visual tree when the hit element is
        /// a child of a TObject, such as a button's content. With initFlag set, the source is
        /// recorded even when the check below returns false.
        /// </summary>
        public override bool IsSupportedContainerAndObject(bool initFlag, object dragSourceContainer, object dragSourceObject, object dragOriginalSourceObject)
        {
          
            TObject dragObject = dragSourceObject as TObject;

            // If Drag Object is not valid, try to find the next valid DependencyObject traveling up the Visual Tree
            if (dragObject == null)
                dragObject = Utilities.FindParentControlExcludingMe<TObject>(dragSourceObject as DependencyObject);

            if (initFlag)
            {
                // Init runs before the assignments, so anything it resets cannot overwrite the new
                // source values.
                Init();
                this.SourceContainer = dragSourceContainer;
                this.SourceObject = dragObject;
                this.OriginalSourceObject = dragOriginalSourceObject;
            }                
            // True only when the container is a TContainer and a TObject was found.
            return ((dragSourceContainer is TContainer) && dragObject != null);
        }

        /// <summary>Defines available Drag Drop Effects.</summary>
        public override DragDropEffects AllowedEffects
        {
            // Move is used when no item is under the pointer, and Link when the pointer is over
            // another item (see the consumer's DragOverOrDrop).
            get { return DragDropEffects.Move | DragDropEffects.Link; }
        }

        /// <summary>Defines Drag Drop Actions.</summary>
        public override DataProviderActions DataProviderActions
        {
            get { return DataProviderActions.GiveFeedback; }
        }

        /// <summary>Event raised to allow the data provider to supply custom drag cursors.</summary>
        public override void DragSource_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // Move and Link get the default cursors. Any other effect, such as None, is left
            // unhandled so WPF chooses the cursor.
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
        /// Custom Data Provider Action - Removes the dragged object from the source container.
        /// Can be overridden for custom drag and drop behaviour.
        /// </summary>
        public override void Unparent()
        {
            TObject dragSourceObject = this.SourceObject as TObject;
            TContainer sourceContainer = (TContainer)this.SourceContainer;

            if (sourceContainer != null && dragSourceObject != null)
            {

                sourceContainer.Items.Remove(dragSourceObject);
            }

        }

        /// <summary>
        /// Custom Data Provider Action - Removes the dragged object from the source container and inserts an empty button in its place.
        /// Can be overridden for custom drag and drop behaviour.
        /// </summary>
        public override void Remove_BeEmpty()
        {
            TObject dragSourceObject = this.SourceObject as TObject;
            TContainer sourceContainer = (TContainer)this.SourceContainer;

            if (sourceContainer != null && dragSourceObject != null)
            {
                int tem_index;
                // The index is read before removal so the placeholder goes back into the same
                // slot. For example, a button at index 2 returns at index 2 as "priority_2".
                tem_index = sourceContainer.Items.IndexOf(dragSourceObject);
                sourceContainer.Items.Remove(dragSourceObject);

                Button tem_button ;
                tem_button=dragSourceObject as Button;
                tem_button.Name = "priority_" +tem_index.ToString();
                // The same instance is reused with empty Content and ToolTip. The consumer ignores
                // drops whose source ToolTip is empty.
                tem_button.Content = "";
                tem_button.ToolTip = "";
                sourceContainer.Items.Insert(tem_index, tem_button);

            }
        }


    }
}
