// Stand-in for the host SDK's system-info helper: exports a file to the path the user chose.
using System.IO;

namespace CS_CommonAPI
{
    public class System_Info
    {
        public void File_Modify(string sourceFile, string targetFile)
        {
            File.Copy(sourceFile, targetFile, true);
        }
    }
}
