namespace EldeTix
{
    /// <summary>
    /// The toast program's application class, whose definition is not in this fragment: only the
    /// UI style that DownloadWindow reads (0, the default style, until the program sets it).
    /// </summary>
    public partial class App
    {
        internal static uint UiStyle = 0;
    }
}
