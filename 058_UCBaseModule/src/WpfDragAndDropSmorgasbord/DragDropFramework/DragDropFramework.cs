// The drag-and-drop framework that the providers and consumers in DragDropFrameworkData build on
// (its enums are in UAC_Tool_Enum.cs): drag start, drop events and tree look-ups over WPF.
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using UC_Base_Module;

namespace WpfDragAndDropSmorgasbord.DragDropFramework
{
    /// <summary>
    /// The source side of a drag: what is dragged, from which container, and how the source
    /// reacts while the drag goes on.
    /// </summary>
    public interface IDataProvider
    {
        string DataFormatString { get; }
        object SourceContainer { get; }
        object SourceObject { get; }
        DragDropKeyStates KeyStates { get; set; }
        DragDropEffects AllowedEffects { get; }
        DataProviderActions DataProviderActions { get; }
        bool IsSupportedContainerAndObject(bool initFlag, object dragSourceContainer, object dragSourceObject, object dragOriginalSourceObject);
        void DragSource_GiveFeedback(object sender, GiveFeedbackEventArgs e);
        void DragSource_QueryContinueDrag(object sender, QueryContinueDragEventArgs e);
        void DoDragDrop_Done(DragDropEffects result);
        void Unparent();
    }

    /// <summary>
    /// The target side of a drag: the events it wants and what it does with them.
    /// </summary>
    public interface IDataConsumer
    {
        DataConsumerActions DataConsumerActions { get; }
        void DropTarget_DragEnter(object sender, DragEventArgs e);
        void DropTarget_DragOver(object sender, DragEventArgs e);
        void DropTarget_Drop(object sender, DragEventArgs e);
        void DropTarget_DragLeave(object sender, DragEventArgs e);
    }

    public abstract class DataProviderBase<TContainer, TObject> : IDataProvider
    {
        protected DataProviderBase(string dataFormatString)
        {
            DataFormatString = dataFormatString;
        }

        public string DataFormatString { get; private set; }
        public object SourceContainer { get; protected set; }
        public object SourceObject { get; protected set; }
        public object OriginalSourceObject { get; protected set; }
        public DragDropKeyStates KeyStates { get; set; }

        public virtual DragDropEffects AllowedEffects
        {
            get { return DragDropEffects.Move; }
        }

        public virtual DataProviderActions DataProviderActions
        {
            get { return DataProviderActions.None; }
        }

        /// <summary>
        /// Clears what an earlier drag left behind.
        /// </summary>
        public void Init()
        {
            SourceContainer = null;
            SourceObject = null;
            OriginalSourceObject = null;
            KeyStates = DragDropKeyStates.None;
        }

        /// <summary>
        /// True when the container is a TContainer and the object a TObject; with initFlag set,
        /// they are kept for the drag.
        /// </summary>
        public virtual bool IsSupportedContainerAndObject(bool initFlag, object dragSourceContainer, object dragSourceObject, object dragOriginalSourceObject)
        {
            if (initFlag)
            {
                Init();
                SourceContainer = dragSourceContainer;
                SourceObject = dragSourceObject;
                OriginalSourceObject = dragOriginalSourceObject;
            }
            return (dragSourceContainer is TContainer) && (dragSourceObject is TObject);
        }

        public virtual void DragSource_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
        }

        public virtual void DragSource_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            KeyStates = e.KeyStates;
        }

        public virtual void DoDragDrop_Done(DragDropEffects result)
        {
        }

        public virtual void Unparent()
        {
        }

        public virtual void Remove_BeEmpty()
        {
        }
    }

    public abstract class DataConsumerBase : IDataConsumer
    {
        private readonly string[] dataFormats;

        protected DataConsumerBase(string[] dataFormats)
        {
            this.dataFormats = dataFormats;
        }

        public virtual DataConsumerActions DataConsumerActions
        {
            get { return DataConsumerActions.None; }
        }

        public virtual void DropTarget_DragEnter(object sender, DragEventArgs e)
        {
        }

        public virtual void DropTarget_DragOver(object sender, DragEventArgs e)
        {
        }

        public virtual void DropTarget_Drop(object sender, DragEventArgs e)
        {
        }

        public virtual void DropTarget_DragLeave(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// The dragged provider under the first of this consumer's formats that the drag holds,
        /// else null.
        /// </summary>
        protected object GetData(DragEventArgs e)
        {
            foreach (string format in dataFormats)
            {
                if (e.Data.GetDataPresent(format))
                {
                    return e.Data.GetData(format);
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Starts a drag from a container when the left button is pressed on an object the provider
    /// supports and the mouse then moves past the system drag distance.
    /// </summary>
    public class DragManager
    {
        private readonly UIElement dragSource;
        private readonly IDataProvider dataProvider;
        private Point startPoint;
        private bool pressed;

        /// <summary>The creator page that owns the dragged lists.</summary>
        public UC_CreatorMode_New newCreatorMode;

        public DragManager(UIElement dragSource, IDataProvider dataProvider)
        {
            this.dragSource = dragSource;
            this.dataProvider = dataProvider;
            dragSource.PreviewMouseLeftButtonDown += DragSource_PreviewMouseLeftButtonDown;
            dragSource.PreviewMouseMove += DragSource_PreviewMouseMove;
            dragSource.PreviewMouseLeftButtonUp += (s, e) => pressed = false;
            if ((dataProvider.DataProviderActions & DataProviderActions.GiveFeedback) != 0)
            {
                dragSource.GiveFeedback += dataProvider.DragSource_GiveFeedback;
            }
            if ((dataProvider.DataProviderActions & DataProviderActions.QueryContinueDrag) != 0)
            {
                dragSource.QueryContinueDrag += dataProvider.DragSource_QueryContinueDrag;
            }
        }

        private void DragSource_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            pressed = dataProvider.IsSupportedContainerAndObject(false, sender, e.Source, e.OriginalSource);
            startPoint = e.GetPosition(dragSource);
        }

        private void DragSource_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (!pressed || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            Vector moved = e.GetPosition(dragSource) - startPoint;
            if (System.Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance
                && System.Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }
            pressed = false;
            if (dataProvider.IsSupportedContainerAndObject(true, sender, e.Source, e.OriginalSource))
            {
                DataObject data = new DataObject(dataProvider.DataFormatString, dataProvider);
                DragDropEffects result = DragDrop.DoDragDrop(dragSource, data, dataProvider.AllowedEffects);
                if ((dataProvider.DataProviderActions & DataProviderActions.DoDragDrop_Done) != 0)
                {
                    dataProvider.DoDragDrop_Done(result);
                }
            }
        }
    }

    /// <summary>
    /// Makes an element a drop target and hands the drag events the consumer asks for to it.
    /// </summary>
    public class DropManager
    {
        public DropManager(UIElement dropTarget, IDataConsumer dataConsumer)
        {
            dropTarget.AllowDrop = true;
            DataConsumerActions actions = dataConsumer.DataConsumerActions;
            if ((actions & DataConsumerActions.DragEnter) != 0)
            {
                dropTarget.DragEnter += dataConsumer.DropTarget_DragEnter;
            }
            if ((actions & DataConsumerActions.DragOver) != 0)
            {
                dropTarget.DragOver += dataConsumer.DropTarget_DragOver;
            }
            if ((actions & DataConsumerActions.Drop) != 0)
            {
                dropTarget.Drop += dataConsumer.DropTarget_Drop;
            }
            if ((actions & DataConsumerActions.DragLeave) != 0)
            {
                dropTarget.DragLeave += dataConsumer.DropTarget_DragLeave;
            }
        }
    }

    public static class Utilities
    {
        /// <summary>
        /// The nearest element of type T at or above the given one in the visual tree, else null.
        /// </summary>
        public static T FindParentControlIncludingMe<T>(DependencyObject child) where T : DependencyObject
        {
            while (child != null)
            {
                if (child is T found)
                {
                    return found;
                }
                child = (child is Visual || child is System.Windows.Media.Media3D.Visual3D) ? VisualTreeHelper.GetParent(child) : LogicalTreeHelper.GetParent(child);
            }
            return null;
        }

        /// <summary>
        /// The nearest element of type T above the given one in the visual tree, else null.
        /// </summary>
        public static T FindParentControlExcludingMe<T>(DependencyObject child) where T : DependencyObject
        {
            if (child == null)
            {
                return null;
            }
            DependencyObject parent = (child is Visual || child is System.Windows.Media.Media3D.Visual3D) ? VisualTreeHelper.GetParent(child) : LogicalTreeHelper.GetParent(child);
            return FindParentControlIncludingMe<T>(parent);
        }
    }
}
