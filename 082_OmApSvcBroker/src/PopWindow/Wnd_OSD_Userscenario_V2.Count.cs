using System.Windows;

namespace OmApSvcBroker.PopWindow
{
    public partial class Wnd_OSD_Userscenario_V2
    {
        /// <summary>
        /// The machine offers Count user scenarios: the tabs are in scenario order (mode 1 is the
        /// first tab), so the tabs past Count are hidden. A Count outside 1..4 leaves all five.
        /// </summary>
        public void SetUserScenario_Count(int Count)
        {
            if (Count < 1 || Count >= lv_tabs.Items.Count)
            {
                return;
            }
            for (int i = 0; i < lv_tabs.Items.Count; i++)
            {
                UIElement item = (UIElement)lv_tabs.Items[i];
                item.Visibility = i < Count ? Visibility.Visible : Visibility.Collapsed;
                item.IsEnabled = i < Count;
            }
        }
    }
}
