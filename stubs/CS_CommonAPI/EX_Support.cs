// Stand-in for the host SDK's support check. The host evaluates the vendor's support rules, which
// are not in the repo; this stand-in takes the text as a component name and counts it supported
// when the host has registered it (a Version value under Component\<name>).
namespace CS_CommonAPI
{
    public class EX_Support
    {
        private Struct_PlatformInfo PlatformInfo;

        public EX_Support(Struct_PlatformInfo PlatformInfo)
        {
            this.PlatformInfo = PlatformInfo;
        }

        public bool ParseIsSupport(string ComponentName)
        {
            return C_Registry.GetKeyValue(@"Component\" + ComponentName, "Version") != "";
        }

        public bool ParseIsSupport(string ComponentName, bool IsPrintLog)
        {
            bool support = ParseIsSupport(ComponentName);
            if (IsPrintLog)
                C_Log.Print($"EX_Support: {ComponentName} {(support ? "supported" : "not supported")}.");
            return support;
        }

        public void RefreshData(Struct_PlatformInfo PlatformInfo)
        {
            this.PlatformInfo = PlatformInfo;
        }

        public void RefreshData(Struct_PlatformInfo PlatformInfo, string ComponentName)
        {
            RefreshData(PlatformInfo);
        }

        public void PrintCurPlatformInfo(bool IsPrintLog)
        {
            if (IsPrintLog && PlatformInfo != null)
                C_Log.Print($"EX_Support: platform {PlatformInfo.MKT}.");
        }
    }
}
