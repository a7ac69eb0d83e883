using ExtensionMethods;
using NB_Support;
using Xunit;

namespace Suite.Tests
{
    public class ExtensionMethods_Tests
    {
        [Fact]
        public void Contains_needs_every_term_in_any_order()
        {
            Assert.True("PELRAVEL Stealth 16 Mercedes NORDEVEX A13VG".IgnoreCaseContains("stealth", "nordevex", "a13vg"));
            Assert.False("Stealth 16 A13VG".IgnoreCaseContains("Stealth", "Mercedes"));
            Assert.Equal(3, ExtensionMethods.StringExtensions.WordCount("one  two three"));
        }

        [Fact]
        public void Cpu_generation_and_code_name_come_from_the_identifier_model()
        {
            Assert.Equal(12, Features.GetCpuGenerationByIdentifier("Intel64 Family 6 Model 154 Stepping 3"));
            Assert.Equal(-1, Features.GetCpuGenerationByIdentifier("Intel64 Family 6 Model 204 Stepping 1"));
            Assert.Equal(Features.CPU_CodeName.PantherLake, Features.GetCpuTypeByIdentifier("Intel64 Family 6 Model 204 Stepping 1"));
            Assert.Equal(Features.CPU_CodeName.RaptorLake, Features.GetIntelCpuCodeNameByProcessorId("BFEBFBFF000B06A2"));
        }

        [Fact]
        public void Cpu_type_comes_under_the_callers_names_with_newer_codes_after_CezanneU()
        {
            Features.CPU_CodeName raptor = Features.GetCpuType("13th Gen Intel(R) Core(TM) i7-13700HX", "Intel64 Family 6 Model 183 Stepping 1");
            Assert.Equal(Features.CPU_CodeName.RPL_HX, raptor);
            Assert.True(raptor > Features.CPU_CodeName.CezanneU);
            Assert.Equal(13, (int)raptor);
            Assert.True(Features.GetCpuType("Intel(R) Core(TM) Ultra 7 155H", "Intel64 Family 6 Model 170 Stepping 4") > Features.CPU_CodeName.CezanneU);

            Features.CPU_CodeName comet = Features.GetCpuType("Intel(R) Core(TM) i7-10750H CPU @ 2.60GHz", "Intel64 Family 6 Model 165 Stepping 2");
            Assert.Equal(Features.CPU_CodeName.Comet_Lake, comet);
            Assert.True(comet < Features.CPU_CodeName.CezanneU);
            Assert.Equal(Features.CPU_CodeName.Intel_11th, Features.GetCpuType("11th Gen Intel(R) Core(TM) i7-11800H", "Intel64 Family 6 Model 141 Stepping 1"));

            Assert.Equal(Features.CPU_CodeName.Cezanne, Features.GetCpuType("AMD Ryzen 7 5800H with Radeon Graphics"));
            Assert.Equal(Features.CPU_CodeName.Renoir, Features.GetCpuType("AMD Ryzen 5 4500U with Radeon Graphics"));
            Assert.True(Features.GetCpuType("AMD Ryzen 9 7940HS") > Features.CPU_CodeName.CezanneU);
        }

        [Fact]
        public void Intel_generation_is_read_from_the_model_number()
        {
            Assert.Equal(10, Features.GetIntelProcessorGeneration("Intel(R) Core(TM) i7-10750H CPU @ 2.60GHz", "16W1", "GE66 Raider 10SF", "x"));
            Assert.Equal(9, Features.GetIntelProcessorGeneration("Intel(R) Core(TM) i7-9750H CPU @ 2.60GHz", "16W1", "GE65 Raider 9SF", "x"));
            Assert.Equal(12, Features.GetIntelProcessorGeneration("12th Gen Intel(R) Core(TM) i7-1255U", "14C6", "Modern 14 C12M", "x"));
        }

        [Fact]
        public void The_log_writer_creates_its_missing_folder()
        {
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "SuiteTests_NB_" + System.Guid.NewGuid().ToString("N"));
            string file = System.IO.Path.Combine(folder, "NB_Support.log");
            new LogWriter_NB_Support.LogWriter(file).WriteLine("first line");
            Assert.True(System.IO.File.Exists(file));
            System.IO.Directory.Delete(folder, true);
        }

        [Fact]
        public void Tender_cases_need_the_model_and_sometimes_the_exact_name()
        {
            Assert.True(Features.IsTenderCase("MS-14Q2", "venture 14 ai a1mg."));
            Assert.False(Features.IsTenderCase("MS-14Q2", "Venture 14"));
            Assert.True(Features.IsTenderCase("MS-14Q2.5", ""));
            Assert.False(Features.IsTenderCase("MS-15PL", "crosshair a16"));
        }
    }
}
