/*
 * Walks the WPF visual tree to find ListViewItem containers and set one dependency property on
 * each. The search is lazy and depth-first and stops descending at each match, so items nested
 * inside a matched item are not returned. Only containers already generated are in the visual
 * tree, so a virtualized list yields just its realized items.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_System_Restore
{
    internal static class ListViewHeler
    {
        internal static void SetListViewItemAutomationProperties(ListView listView, DependencyProperty dp, object value)
        {
            try
            {
                // A null or empty list is left alone; any exception ends the loop silently, with
                // earlier items already set.
                if (listView != null && listView.Items != null && listView.Items.Count > 0)
                {
                    foreach (ListViewItem listViewItem in ListViewHeler.GetListViewItemsFromList(listView))
                    {
                        listViewItem.SetValue(dp, value);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        internal static IEnumerable<ListViewItem> GetListViewItemsFromList(ListView lv)
        {
            return ListViewHeler.FindChildrenOfType<ListViewItem>(lv);
        }

        internal static IEnumerable<T> FindChildrenOfType<T>(this DependencyObject ob) where T : class
        {
            foreach (DependencyObject dependencyObject in ListViewHeler.GetChildren(ob))
            {
                T t = dependencyObject as T;
                if (t != null)
                {
                    yield return t;
                }
                else
                {
                    foreach (T f2 in dependencyObject.FindChildrenOfType<T>())
                    {
                        yield return f2;
                    }
                }
            }
            yield break;
        }

        /// <summary>
        /// Reads the child count once and yields each direct visual child in index order.
        /// </summary>
        internal static IEnumerable<DependencyObject> GetChildren(this DependencyObject ob)
        {
            int childCount = VisualTreeHelper.GetChildrenCount(ob);
            for (int i = 0; i < childCount; i++)
            {
                yield return VisualTreeHelper.GetChild(ob, i);
            }
            yield break;
        }
    }
}
