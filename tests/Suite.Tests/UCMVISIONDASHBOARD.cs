using System;
using System.IO;
using System.Reflection;
using System.Text;
using Xunit;

namespace Suite.Tests
{
    // 044_UCMVISIONDASHBOARD, the "M-VISION DASHBOARD" UI plug-in (UC_M-VISION DASHBOARD.dll). Its plug-in class
    // (the IPlugin_UI contract takes a WPF Grid), its DataCenter and MainData (static fields of WPF types) and its
    // pages do not load under Mono, so the device watcher, the panel and the device commands are read through.
    // What runs here is the part's own log, which the watcher and the pages write to. Reached by name: other
    // plug-ins hold an ixleRex.C_Log too.
    public class UCMVISIONDASHBOARD_Tests
    {
        [Fact]
        public void An_error_is_logged_with_its_explanation_only_when_an_exception_is_given()
        {
            Type log = Type.GetType("ixleRex.C_Log, UC_M-VISION DASHBOARD", true);
            MethodInfo printError = log.GetMethod("Print", new[] { typeof(string), typeof(Exception) });
            string root = Path.Combine(Path.GetTempPath(), "SuiteTests_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            try
            {
                log.GetMethod("Init").Invoke(null, new object[] { root, "M-VISION DASHBOARD", "M-VISION DASHBOARD" });
                string file = string.Format("{0}M-VISION DASHBOARD\\M-VISION DASHBOARD_{1}.txt", root, DateTime.Now.ToString("yyyy_MM_dd"));

                printError.Invoke(null, new object[] { "no error", null });
                Assert.False(File.Exists(file));

                printError.Invoke(null, new object[] { "wait device", new TimeoutException("no 4483") });
                string line = Assert.Single(File.ReadAllLines(file, Encoding.UTF8));
                Assert.Contains("      wait device : System.TimeoutException: no 4483", line);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
