/*
 * Pairs an app name with a version string, both starting empty.
 */
using System;

namespace PELRAVEL.TerminalServer
{
    public class StoreAppInfo
    {
        public string AppName { get; set; } = "";
        public string Version { get; set; } = "";
    }
}
