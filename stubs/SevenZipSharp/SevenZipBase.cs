// Stand-in for SevenZipSharp's SevenZipBase: the path of 7-Zip's native library, which this
// stand-in keeps but does not need.
namespace SevenZip
{
    public abstract class SevenZipBase
    {
        internal static string LibraryPath { get; private set; }

        public static void SetLibraryPath(string libraryPath)
        {
            LibraryPath = libraryPath;
        }
    }
}
