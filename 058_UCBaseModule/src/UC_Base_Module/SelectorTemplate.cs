using System.Windows;
using System.Windows.Controls;

namespace UC_Base_Module
{
    /// <summary>
    /// The item template of the General Setting page's GameList_SP: the page's QC3Template.
    /// </summary>
    public class SelectorTemplate : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;
            return element?.TryFindResource("QC3Template") as DataTemplate;
        }
    }
}
