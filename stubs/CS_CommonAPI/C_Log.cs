// Stand-in for the host SDK's log of the process: the EX_Log layout, one log shared by the process.
namespace CS_CommonAPI
{
    public static class C_Log
    {
        private static readonly EX_Log Log = new EX_Log();

        public static void Init(string Path_Root, string Path_Extend, string FileName)
        {
            Log.Init(Path_Root, Path_Extend, FileName);
        }

        public static void Print(string In_LogContent)
        {
            Log.Print(In_LogContent);
        }
    }
}
