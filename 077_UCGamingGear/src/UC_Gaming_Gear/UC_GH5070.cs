using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// The GH50/GH70 headset's page, which no file of this version holds; written from its callers.
    /// The main window opens it for either headset, and the page styles restyle it when the host's
    /// theme changes. The headset's volume, EQ and effect controls (the slider styles) talk to
    /// Class_Headset_GH5070 directly.
    /// </summary>
    public class UC_GH5070 : UserControl
    {
        private readonly TextBlock _title = new TextBlock { Margin = new Thickness(40), FontSize = 32 };

        public UC_GH5070()
        {
            Content = new Grid { Children = { _title } };
            ResetStyleChange();
        }

        /// <summary>Takes the title and colours of the host's current theme and language.</summary>
        public void ResetStyleChange()
        {
            _title.Text = DataCenter._MainWindow?.HeadsetType == MainWindow.EnumHeadsetType.GH70 ? "IMMERSE GH70" : "IMMERSE GH50";
            _title.Foreground = TryFindResource("Color_Gaming_Text") as Brush ?? Brushes.White;
            Background = TryFindResource("Color_Gaming_Background") as Brush ?? Brushes.Transparent;
        }
    }
}
