// Stand-in for the host application: loads the UI plug-ins named on the command line
// (PluginHost "<path to plug-in dll>" ...), calls them in the host's order and shows their
// features in one window. It hands in the platform information the host would (LCID 1033, the
// registry root, the UI platform) and routes the commands plug-ins send to each other by name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using CS_CommonAPI;

namespace PluginHost
{
    public static class Program
    {
        private static readonly Dictionary<string, IPlugin_UI> Plugins = new Dictionary<string, IPlugin_UI>();

        [STAThread]
        public static void Main(string[] args)
        {
            var platformInfo = new Struct_PlatformInfo
            {
                DisplayLCID = 1033,
                Path_Reg_Root = C_Registry.RootPath,
                UI_Platform = 1,
                VGAInfo = new List<Struct_VGAInfo>(),
            };
            CS_CommonAPI.DataCenter.PlatformInfo = platformInfo;

            var app = new Application { ShutdownMode = ShutdownMode.OnMainWindowClose };
            var tabs = new TabControl();
            var window = new Window { Title = "PluginHost", Width = 1280, Height = 800, Content = tabs };

            foreach (string path in args)
            {
                Assembly assembly = Assembly.LoadFrom(Path.GetFullPath(path));
                Type type = assembly.GetTypes().First(t => typeof(IPlugin_UI).IsAssignableFrom(t) && t.Name == "PluginClass");
                var plugin = (IPlugin_UI)Activator.CreateInstance(type);

                string name = plugin.ComponentName();
                int id = C_Registry.GetKeyIntValue(@"Component\" + name, "ID");
                plugin.ComponentID(id > 0 ? id : 1003 + Plugins.Count);
                plugin.Transfer_StructData(platformInfo);
                plugin.Transfer_ToUI(Route);
                if (plugin.MainEntry() <= 0)
                    continue;
                Plugins[name] = plugin;

                foreach (string feature in plugin.FeatureName())
                {
                    var grid = new Grid();
                    plugin.MapToContent(feature, grid);
                    tabs.Items.Add(new TabItem { Header = name + " / " + feature, Content = grid });
                }
            }

            window.Closed += (sender, e) =>
            {
                foreach (IPlugin_UI plugin in Plugins.Values)
                    plugin.Release();
            };
            app.Run(window);
        }

        /// <summary>
        /// A plug-in's command to another component: a loaded plug-in gets it through
        /// Transfer_Command; the host's own window ("MainUI") and components not loaded here
        /// answer with nothing.
        /// </summary>
        private static byte[] Route(string ComponentName, byte[] Data)
        {
            IPlugin_UI plugin;
            return Plugins.TryGetValue(ComponentName ?? "", out plugin) ? plugin.Transfer_Command(Data) ?? new byte[0] : new byte[0];
        }
    }
}
