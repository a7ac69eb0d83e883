// Stand-in for the KnownFolderPaths library's KnownFolder enum: the Windows known folders the parts ask for.
namespace KnownFolderPaths
{
    public enum KnownFolder
    {
        Downloads,
        ProgramFilesX86,
        PublicDownloads,
    }
}
