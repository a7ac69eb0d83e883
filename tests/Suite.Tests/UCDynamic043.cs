using System;
using System.IO;
using System.Reflection;
using System.Text;
using Xunit;

namespace Suite.Tests
{
    // 043_UCDynamic, the "System Diagnosis" UI plug-in (UC_System Diagnosis.dll). Its plug-in class, page
    // and DataCenter hold WPF types, and the backup-history store (SSDSQL_Lite) takes its path from
    // DataCenter, so under Mono they are read through; what runs here is the part's own log, which the
    // page and the store write their failures to. Reached by name: other plug-ins hold an ixleRex.C_Log too.
    public class UCDynamic043_Tests
    {
        [Fact]
        public void Log_lines_go_to_the_dated_file_and_a_file_past_5_MB_is_started_anew()
        {
            Type log = Type.GetType("ixleRex.C_Log, UC_System Diagnosis", true);
            Action<string> print = (Action<string>)Delegate.CreateDelegate(typeof(Action<string>), log.GetMethod("Print", new[] { typeof(string) }));
            string root = Path.Combine(Path.GetTempPath(), "SuiteTests_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            try
            {
                log.GetMethod("Init").Invoke(null, new object[] { root, "Logs", "System Diagnosis_UI" });
                Assert.True(Directory.Exists(root + "Logs"));
                string file = string.Format("{0}Logs\\System Diagnosis_UI_{1}.txt", root, DateTime.Now.ToString("yyyy_MM_dd"));

                print("first");
                print("");
                print("second");
                string[] lines = File.ReadAllLines(file, Encoding.UTF8);
                Assert.Equal(2, lines.Length);
                Assert.EndsWith("      first", lines[0]);

                File.WriteAllBytes(file, new byte[0x500001]);
                print("after");
                Assert.EndsWith("      after", Assert.Single(File.ReadAllLines(file, Encoding.UTF8)));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
