// Stand-in for gong-wpf-dragdrop's DragDrop attached properties (IsDragSource, IsDropTarget,
// DragHandler) and its XAML namespace "urn:gong-wpf-dragdrop". An items control marked as a drag
// source starts a WPF drag of the item under the mouse once the mouse has moved past the system's
// drag distance, after asking its drag handler; one marked as a drop target takes a dragged item of
// its own list and moves it to the place it is dropped on (the library's default drop handling).
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("urn:gong-wpf-dragdrop", "GongSolutions.Wpf.DragDrop")]

namespace GongSolutions.Wpf.DragDrop
{
    public static class DragDrop
    {
        public static readonly DependencyProperty IsDragSourceProperty =
            DependencyProperty.RegisterAttached("IsDragSource", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDragSourceChanged));

        public static readonly DependencyProperty IsDropTargetProperty =
            DependencyProperty.RegisterAttached("IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDropTargetChanged));

        public static readonly DependencyProperty DragHandlerProperty =
            DependencyProperty.RegisterAttached("DragHandler", typeof(IDragSource), typeof(DragDrop));

        private static readonly IDragSource DefaultHandler = new DefaultDragHandler();
        private static Point _start;
        private static DragInfo _pending;

        public static bool GetIsDragSource(UIElement target)
        {
            return (bool)target.GetValue(IsDragSourceProperty);
        }

        public static void SetIsDragSource(UIElement target, bool value)
        {
            target.SetValue(IsDragSourceProperty, value);
        }

        public static bool GetIsDropTarget(UIElement target)
        {
            return (bool)target.GetValue(IsDropTargetProperty);
        }

        public static void SetIsDropTarget(UIElement target, bool value)
        {
            target.SetValue(IsDropTargetProperty, value);
        }

        public static IDragSource GetDragHandler(UIElement target)
        {
            return (IDragSource)target.GetValue(DragHandlerProperty);
        }

        public static void SetDragHandler(UIElement target, IDragSource value)
        {
            target.SetValue(DragHandlerProperty, value);
        }

        private static void OnIsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is ItemsControl items))
                return;
            if ((bool)e.NewValue)
            {
                items.PreviewMouseLeftButtonDown += Source_PreviewMouseLeftButtonDown;
                items.PreviewMouseMove += Source_PreviewMouseMove;
            }
            else
            {
                items.PreviewMouseLeftButtonDown -= Source_PreviewMouseLeftButtonDown;
                items.PreviewMouseMove -= Source_PreviewMouseMove;
            }
        }

        private static void OnIsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is ItemsControl items))
                return;
            items.AllowDrop = (bool)e.NewValue;
            if ((bool)e.NewValue)
            {
                items.DragOver += Target_DragOver;
                items.Drop += Target_Drop;
            }
            else
            {
                items.DragOver -= Target_DragOver;
                items.Drop -= Target_Drop;
            }
        }

        private static void Source_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var items = (ItemsControl)sender;
            var container = ContainerAt(items, e.OriginalSource as DependencyObject);
            _pending = container == null ? null : new DragInfo(items, items.ItemContainerGenerator.ItemFromContainer(container));
            _start = e.GetPosition(items);
        }

        private static void Source_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            var items = (ItemsControl)sender;
            if (_pending == null || _pending.VisualSource != items || e.LeftButton != MouseButtonState.Pressed)
                return;
            Vector moved = e.GetPosition(items) - _start;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;

            DragInfo info = _pending;
            _pending = null;
            (GetDragHandler(items) ?? DefaultHandler).StartDrag(info);
            if (info.Effects != DragDropEffects.None && info.Data != null)
                System.Windows.DragDrop.DoDragDrop(items, new DataObject(typeof(DragInfo), info), info.Effects);
        }

        private static void Target_DragOver(object sender, DragEventArgs e)
        {
            var info = e.Data.GetData(typeof(DragInfo)) as DragInfo;
            e.Effects = info != null && info.VisualSource == sender ? DragDropEffects.Move : DragDropEffects.None;
            e.Handled = true;
        }

        private static void Target_Drop(object sender, DragEventArgs e)
        {
            var items = (ItemsControl)sender;
            var info = e.Data.GetData(typeof(DragInfo)) as DragInfo;
            if (info == null || info.VisualSource != items || !(info.SourceCollection is IList list) || list.IsReadOnly)
                return;

            int from = list.IndexOf(info.Data);
            var container = ContainerAt(items, e.OriginalSource as DependencyObject);
            int to = container == null ? list.Count - 1 : items.ItemContainerGenerator.IndexFromContainer(container);
            if (from < 0 || to < 0 || from == to)
                return;
            list.RemoveAt(from);
            list.Insert(Math.Min(to, list.Count), info.Data);
            e.Handled = true;
        }

        private static DependencyObject ContainerAt(ItemsControl items, DependencyObject hit)
        {
            while (hit != null && hit != items)
            {
                if (items.ItemContainerGenerator.ItemFromContainer(hit) != DependencyProperty.UnsetValue)
                    return hit;
                hit = hit is Visual || hit is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(hit) : LogicalTreeHelper.GetParent(hit);
            }
            return null;
        }
    }
}
