using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using Xunit;

namespace Suite.Tests
{
    /// <summary>The names in a plug-in's WPF resources (its "&lt;assembly&gt;.g.resources"), as pack URIs look them up.</summary>
    internal static class BuiltResources
    {
        internal static HashSet<string> Names(string AssemblyName)
        {
            // Loaded by path: the plug-in's types are WPF types, which do not load under Mono.
            Assembly assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AssemblyName + ".dll"));
            var names = new HashSet<string>();
            using (var reader = new ResourceReader(assembly.GetManifestResourceStream(AssemblyName + ".g.resources")))
            {
                foreach (DictionaryEntry entry in reader)
                    names.Add(Uri.UnescapeDataString((string)entry.Key));
            }
            return names;
        }
    }

    // 097 (UC_Speed Up). The page is WPF and is read through; what runs here is the check that the
    // dictionaries its opening path merges are in the built assembly, since a missing one throws.
    public class UCSpeedUp_Tests
    {
        [Fact]
        public void The_language_and_image_dictionaries_that_MainEntry_and_MapToContent_load_are_built_in()
        {
            HashSet<string> names = BuiltResources.Names("UC_Speed Up");

            // MainEntry: MultiLang/<DisplayLCID>.xaml, LCID 1033 as the host hands it in.
            Assert.Contains("multilang/1033.baml", names);
            // MapToContent: Resources/Img/<style>.xaml by UI_Platform.
            foreach (string style in new[] { "gaming", "createcenter", "highcontrast", "eva_dark", "eva_light", "monsterhunter", "stalker2" })
                Assert.Contains("resources/img/" + style + ".baml", names);
        }
    }
}
