// Stand-in for the host application: loads the UI plug-ins named on the command line
// (PluginHost "<path to plug-in dll>" ...), calls them in the host's order and shows their
// features in one window. It hands in the central server's platform information, asked for as the
// suite's programs ask for it, with what the host itself decides set on it (display language 1033,
// UI platform 1, its modules: every component the central server records in the registry with its
// ID and version, then the loaded plug-ins it did not record; the Cooling Wizard's modules); where
// the server does not answer, the values it finds itself (the registry root, the platform type, its
// own folder and Data folder, the board maker). It routes the commands plug-ins send to each other
// by name, and joins the Cooling Wizard's modules to it. Like the host, it gives tabs only to
// plug-ins that have display names.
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
        private const string CoolingWizard = "Cooling Wizard";
        private static readonly byte[] CMD_PlatformInfo = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x02 };
        private static readonly Dictionary<string, IPlugin_UI> Plugins = new Dictionary<string, IPlugin_UI>();

        [STAThread]
        public static void Main(string[] args)
        {
            // The host's application runs before any plug-in is created or asked for its names.
            var app = new Application { ShutdownMode = ShutdownMode.OnMainWindowClose };
            foreach (string path in args)
            {
                Assembly assembly = Assembly.LoadFrom(Path.GetFullPath(path));
                Type type = assembly.GetTypes().First(t => typeof(IPlugin_UI).IsAssignableFrom(t) && t.Name == "PluginClass");
                var plugin = (IPlugin_UI)Activator.CreateInstance(type);
                Plugins[plugin.ComponentName()] = plugin;
            }

            var modules = Plugins.Where(p => p.Key != CoolingWizard && p.Value is IPlugin_UI_CoolingWizard).Select(p => p.Key).ToList();
            // The central server's platform information, as the suite's programs take it (009, 033);
            // where it does not answer, what the host finds itself.
            var platformInfo = EX_JSON.JSONDeSerializer<Struct_PlatformInfo>(C_Client.SendData(9999, CMD_PlatformInfo)) ?? new Struct_PlatformInfo
            {
                Path_Reg_Root = C_Registry.RootPath,
                // The type the central server detected and recorded (030's Program).
                PlatformType = (Enum_Platform)C_Registry.GetKeyIntValue(@"Component\SDK", "PlatformType"),
                // As 030's Program: its own folder, its Data folder, the board maker from the hardware config key.
                Path_Root = AppDomain.CurrentDomain.BaseDirectory,
                Path_Data = AppDomain.CurrentDomain.BaseDirectory + "Data\\",
                Manufacturer = C_Registry.GetExternKeyValue(@"SYSTEM\HardwareConfig\Current", "BaseBoardManufacturer"),
                VGAInfo = new List<Struct_VGAInfo>(),
            };
            // What the host itself decides: its display language and UI platform, its modules and the Cooling Wizard's.
            platformInfo.DisplayLCID = 1033;
            platformInfo.UI_Platform = 1;
            platformInfo.ModuleInfo = new List<Struct_ModuleInfo>();
            platformInfo.CoolingWizard_Define = new CoolingWizard_Define
            {
                Module = modules,
                Sort = modules.Select(m => 1).ToList(),
                IsSupport = modules.Select(m => false).ToList(),
            };
            // Every component the central server recorded with its ID, then the loaded plug-ins it did
            // not record, each under an ID that no recorded component has.
            foreach (string name in C_Registry.GetSubKeyNames("Component") ?? new string[0])
            {
                if (C_Registry.IsKeyNameExist(@"Component\" + name, "ID"))
                    AddModule(platformInfo, name, C_Registry.GetKeyIntValue(@"Component\" + name, "ID"));
            }
            var recorded = Plugins.ToDictionary(p => p.Key, p => RecordedName(platformInfo, p.Key, p.Value));
            int nextID = 1003;
            foreach (string name in recorded.Values)
            {
                if (platformInfo.ModuleInfo.Any(m => m.Component == name))
                    continue;
                while (platformInfo.ModuleInfo.Any(m => m.ID == nextID))
                    nextID++;
                AddModule(platformInfo, name, nextID);
            }
            CS_CommonAPI.DataCenter.PlatformInfo = platformInfo;

            var tabs = new TabControl();
            var window = new Window { Title = "PluginHost", Width = 1280, Height = 800, Content = tabs };

            // A plug-in whose MainEntry gives 0 keeps its place in the routing (a Cooling Wizard
            // module may show only inside the wizard) but gets no tab; so does one without display
            // names (the notebook Base Module, whose pages its shells show).
            var shown = new List<string>();
            foreach (KeyValuePair<string, IPlugin_UI> item in Plugins)
            {
                item.Value.ComponentID(platformInfo.ModuleInfo.First(m => m.Component == recorded[item.Key]).ID);
                item.Value.Transfer_StructData(platformInfo);
                item.Value.Transfer_ToUI(Route);
                if (item.Value.MainEntry() > 0 && item.Value.DisplayName()?.Length > 0)
                    shown.Add(item.Key);
            }

            foreach (IPlugin_UI_CoolingWizard plugin in Plugins.Values.OfType<IPlugin_UI_CoolingWizard>())
                plugin.Transfer_ToModule(RouteCoolingWizard);
            IPlugin_UI wizard;
            if (Plugins.TryGetValue(CoolingWizard, out wizard))
            {
                for (int i = 0; i < modules.Count; i++)
                    ((IPlugin_UI_CoolingWizard)wizard).IntegratedContent(modules[i], i, ((IPlugin_UI_CoolingWizard)Plugins[modules[i]]).RetCoolingPage());
            }

            foreach (string name in shown)
            {
                foreach (string feature in Plugins[name].FeatureName())
                {
                    var grid = new Grid();
                    Plugins[name].MapToContent(feature, grid);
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

        private static void AddModule(Struct_PlatformInfo platformInfo, string name, int id)
        {
            platformInfo.ModuleInfo.Add(new Struct_ModuleInfo
            {
                Component = name,
                ID = id,
                Version = C_Registry.GetKeyValue(@"Component\" + name, "Version"),
            });
        }

        /// <summary>
        /// The recorded component a UI plug-in belongs to, as its code implies: its component name,
        /// that name without the "UC_" prefix (071's "UC_Support" is the central server's "Support",
        /// 073's "UC_Game Highlights" its "Game Highlights"), else its display name (035, "ALRODEX
        /// Manager", shows, watches and sends to "LAN Manager"). None recorded: its component name.
        /// </summary>
        private static string RecordedName(Struct_PlatformInfo platformInfo, string name, IPlugin_UI plugin)
        {
            Func<string, bool> isRecorded = n => platformInfo.ModuleInfo.Any(m => m.Component == n);
            if (isRecorded(name))
                return name;
            if (name.StartsWith("UC_") && isRecorded(name.Substring(3)))
                return name.Substring(3);
            string[] displayName;
            try
            {
                displayName = plugin.DisplayName();
            }
            catch (Exception)
            {
                // Asked before the plug-in has its platform information, as the ID comes first: a
                // display name built from it is not there yet.
                displayName = null;
            }
            return displayName?.FirstOrDefault(isRecorded) ?? name;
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

        /// <summary>Data between the Cooling Wizard and its modules, both ways, by component name.</summary>
        private static object RouteCoolingWizard(string ComponentName, string HandlerName, object HandlerData)
        {
            IPlugin_UI plugin;
            return Plugins.TryGetValue(ComponentName ?? "", out plugin) && plugin is IPlugin_UI_CoolingWizard module
                ? module.Transfer_ModuleData(HandlerName, HandlerData)
                : null;
        }
    }
}
