/*
 * On construction it caches the current profile, seeds the Profile and GlobalFx request values
 * when missing, applies the stored VRState and starts three WMI watchers for changes to Profile,
 * GlobalFx and VRState under App.sQueryPath. Each handler rereads its value and forwards it to
 * App's static setters; Profile and GlobalFx are cleared back to "" so a request is handled once.
 * A "close" profile request closes the window through the Dispatcher, and Window_Closed stops and
 * disposes the watchers.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Management;
using Microsoft.Win32;

namespace ObnenexMonitorX64
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Used with Dispatcher.Invoke because EventArrived handlers run on WMI worker threads, not
        /// the UI thread that owns the window.
        /// </summary>
        private delegate void DispatcherDelegateWindowClose();

        public MainWindow()
        {
            InitializeComponent();

            //Get the latest profile name.
            try
            {
                App.NH3Controller.GetCurrentProfile(out App.sNH3DefaultProfile);
            }
            catch { }

            // The handlers treat an empty value as no request, so a missing value is seeded as ""
            // rather than left absent.
            if (App.RegistryReadValue(RegistryHive.LocalMachine, App.sKeyPath, "Profile", RegistryView.Registry32) == null)
            {
                App.RegistryWriteValue(RegistryHive.LocalMachine, App.sKeyPath, "Profile", "", RegistryView.Registry32);
            }

            //Watching for profile changed event
            WqlEventQuery profileQuery = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='" + App.sQueryPath + "' AND ValueName='Profile'");
            ObnenexProfileWatcher = new ManagementEventWatcher(profileQuery);
            ObnenexProfileWatcher.EventArrived += new EventArrivedEventHandler(ObnenexProfileWatcher_EventArrived);
            ObnenexProfileWatcher.Start();

            if (App.RegistryReadValue(RegistryHive.LocalMachine, App.sKeyPath, "GlobalFx", RegistryView.Registry32) == null)
            {
                App.RegistryWriteValue(RegistryHive.LocalMachine, App.sKeyPath, "GlobalFx", "", RegistryView.Registry32);
            }

            //Watching for GlobalFx changed event
            WqlEventQuery fxQuery = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='" + App.sQueryPath + "' AND ValueName='GlobalFx'");
            ObnenexGlobalFxWatcher = new ManagementEventWatcher(fxQuery);
            ObnenexGlobalFxWatcher.EventArrived += new EventArrivedEventHandler(ObnenexGlobalFxWatcher_EventArrived);
            ObnenexGlobalFxWatcher.Start();

            //Check VRState first!
            if (Convert.ToInt32(App.RegistryReadValue(RegistryHive.LocalMachine, App.sKeyPath, "VRState", RegistryView.Registry32)) == 1)
            {
                App.AppSetVRState(true);
            }
            else
            {
                App.AppSetVRState(false);
                App.RegistryWriteValue(RegistryHive.LocalMachine, App.sKeyPath, "VRState", 0, RegistryView.Registry32);
            }

            //Watching for VRState changed event
            WqlEventQuery vrstateQuery = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='" + App.sQueryPath + "' AND ValueName='VRState'");
            ObnenexVRStateWatcher = new ManagementEventWatcher(vrstateQuery);
            ObnenexVRStateWatcher.EventArrived += new EventArrivedEventHandler(ObnenexVRStateWatcher_EventArrived);
            ObnenexVRStateWatcher.Start();
        }

        //Check VRState via NH3 APIs when VRState key value is changed
        private void ObnenexVRStateWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            if (Convert.ToInt32(App.RegistryReadValue(RegistryHive.LocalMachine, App.sKeyPath, "VRState", RegistryView.Registry32)) > 0)
            {
                App.AppSetVRState(true);
            }
            else
            {
                App.AppSetVRState(false);
            }
        }

        //Check GlobalFx via NH3 APIs when GlobalFx key value is changed
        private void ObnenexGlobalFxWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // Convert.ToString(null) is "", so a missing value is ignored. Clearing the value
            // before acting raises another change event, which finds "" and stops. Matching is a
            // case-insensitive prefix test: "Enable" or "ENABLED" turn effects on, "Disable" turns
            // them off, anything else is just cleared.
            string sGlobalFx = Convert.ToString(App.RegistryReadValue(RegistryHive.LocalMachine, App.sKeyPath, "GlobalFx", RegistryView.Registry32));
            if ((sGlobalFx != string.Empty) && (sGlobalFx != ""))
            {
                App.RegistryWriteValue(RegistryHive.LocalMachine, App.sKeyPath, "GlobalFx", "", RegistryView.Registry32);

                if (sGlobalFx.IndexOf("enable", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    App.AppSetGlobalFx(true);
                }
                else if (sGlobalFx.IndexOf("disable", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    App.AppSetGlobalFx(false);
                }
            }
        }

        //Check Profile via NH3 APIs when Profile key value is changed
        private void ObnenexProfileWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            string sProfileName = Convert.ToString(App.RegistryReadValue(RegistryHive.LocalMachine, App.sKeyPath, "Profile", RegistryView.Registry32));
            if ((sProfileName != string.Empty) && (sProfileName != ""))
            {
                App.RegistryWriteValue(RegistryHive.LocalMachine, App.sKeyPath, "Profile", "", RegistryView.Registry32);

                // "Standard" and "close" are exact, case-sensitive commands that both pass "", so
                // App re-applies the last known profile; any other name goes to App, where an
                // unmatched name changes nothing.
                if ((sProfileName != @"Standard") && (sProfileName != @"close"))
                {
                    App.AppSetCurrentProfileName(sProfileName);
                }
                else
                {
                    if (sProfileName == "close")
                    {
                        // clear app`s default profile name.
                        sProfileName = "";
                        App.AppSetCurrentProfileName(sProfileName);

                        // Invoke is synchronous, so this handler waits until the UI thread has
                        // closed the window.
                        Dispatcher.Invoke(DispatcherPriority.Normal, new DispatcherDelegateWindowClose(CloseWindow));
                    }
                    else if (sProfileName == @"Standard")
                    {
                        // clear app`s default profile name.
                        sProfileName = "";
                        App.AppSetCurrentProfileName(sProfileName);
                    }
                }
            }
        }

        private void CloseWindow()
        {
            this.Close();
        }

        /// <summary>
        /// Stops the three watchers so no handler runs after the window is gone, then releases
        /// their WMI resources.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            ObnenexProfileWatcher.Stop();
            ObnenexProfileWatcher.Dispose();

            ObnenexGlobalFxWatcher.Stop();
            ObnenexGlobalFxWatcher.Dispose();

            ObnenexVRStateWatcher.Stop();
            ObnenexVRStateWatcher.Dispose();
        }


        #region private fields
        ManagementEventWatcher ObnenexProfileWatcher;
        ManagementEventWatcher ObnenexVRStateWatcher;
        ManagementEventWatcher ObnenexGlobalFxWatcher;
        #endregion
    }
}
