using System.Windows;

namespace UC_Gaming_Gear
{
    public partial class UC_Vision_VideoEditor
    {
        /// <summary>
        /// Opens the editor on its own, in a maximized window over the host (the panel's "open video
        /// editor" button creates an editor and calls this).
        /// </summary>
        public void Maximizar(object sender, RoutedEventArgs e)
        {
            var window = new Window
            {
                Content = this,
                WindowState = WindowState.Maximized,
                WindowStyle = WindowStyle.None,
                Owner = Application.Current?.MainWindow
            };
            window.Show();
        }
    }
}
