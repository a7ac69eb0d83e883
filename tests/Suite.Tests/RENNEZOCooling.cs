using CS_CommonAPI;
using RENNEZO_Cooling;
using Xunit;

namespace Suite.Tests
{
    // PluginClass, DataCenter (its static start reads the Windows user's SID, and it holds the WPF
    // pages) and the pages need WPF and Windows, which Mono lacks; they are read through.
    public class RENNEZOCooling_Tests
    {
    }
}
