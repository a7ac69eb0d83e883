/*
 * Connects this component to its host through a set of entry points. The host calls MainEntry
 * first. It sets up logging, detects an ARM64 processor, picks API endpoints by OS country, reads
 * an installed package version and starts a background start-up thread. MapToContent then mounts
 * the shared container control into a host grid. After that, Transfer_StructData applies platform
 * settings that choose a theme resource dictionary and forward Degree_Temperature changes, and
 * Transfer_Command handles byte commands for theme, language, device lists, subscriptions, login,
 * sign-up, logout and navigation. Shared state sits in static members of DataCenter, Class_Login
 * and UserData, so commands that touch _MyDevice, _RegisterLogin or _Container depend on those
 * controls having been created by earlier calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Security.Cryptography;
using System.IO.Ports;
using System.Diagnostics;
using System.Management;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.Serialization.Json;
using System.Web.Script.Serialization;
using Microsoft.Win32;
using System.ComponentModel;
using System.Windows.Media.Animation;
using System.Security.Principal;

using UC_Dynamic;
using CS_CommonAPI;


namespace UC_Dynamic
{
    /// <summary>
    /// Implements IPlugin_UI. Apart from tempDegree, every member reads or writes static state on
    /// DataCenter, Class_Login or UserData rather than its own fields, so several instances would
    /// share one state.
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// The stored ID is the first argument of every C_Client.SendData call in this class, so it
        /// has to be set before MainEntry, Transfer_StructData or a logout command sends anything.
        /// </summary>
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }
        /// <summary>
        /// FeatureName and DisplayName hand back DataCenter's arrays themselves, not copies, so a
        /// caller that changes an element changes it for this component too.
        /// </summary>
        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }

        public string[] DisplayName()
        {
            return DataCenter.DisplayName;
        }
        /// <summary>
        /// PE machine-type codes that IsWow64Process2 writes into its out parameters; 0xAA64 is the
        /// ARM64 code that IsArm64 compares against.
        /// </summary>
        const ushort IMAGE_FILE_MACHINE_UNKNOWN = 0;
        const ushort IMAGE_FILE_MACHINE_AMD64 = 0x8664;   // x64
        const ushort IMAGE_FILE_MACHINE_ARM64 = 0xAA64;   // ARM64

        /// <summary>
        /// SetLastError = true keeps the Win32 error code of a failed call, so
        /// Marshal.GetLastWin32Error in IsArm64 can report the real cause.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        static extern bool IsWow64Process2(
                   IntPtr hProcess,
                   out ushort processMachine,
                   out ushort nativeMachine);

        /// <summary>
        /// Startup sequence, meant to run once before the other entry points. It returns 1 when
        /// every step completes. An exception from the country lookup, the package scan or control
        /// creation is not caught here and reaches the host.
        /// </summary>
        public int MainEntry()
        {
            // Logging is set up before anything else so that the later steps can log. If the
            // ProgramData path from PlatformInfo cannot be used, a fixed path is tried next. If
            // that fails too, the error is swallowed and logging may stay uninitialised.
            try
            {
                ixleRex.C_Log.Init(DataCenter.PlatformInfo.Path_ProgramData, "\\\\PELRAVEL Center\\\\MyDevice", "MyDevice");
            }
            catch
            {
                try
                {
                    ixleRex.C_Log.Init(@"C:\ProgramData\PELRAVEL\PELRAVEL Center\MyDevice", "", "MyDevice");
                }
                catch
                {

                }
            }


            // IsArm64 throws when the native call fails or cannot be found. The catch logs it and
            // treats the machine as x86/x64, so detection never stops startup.
            try
            {
                DataCenter.isArm64 = IsArm64();
            }
            catch (Exception ex)
            {
                DataCenter.isArm64 = false;
                ixleRex.C_Log.Print("IsArm64 exception:" + ex.ToString());
            }
            if(DataCenter.isArm64)
            {
                ixleRex.C_Log.Print(@"It is ARM64 platform.");
            }
            else
            {
                ixleRex.C_Log.Print(@"It is x86 / x64 platform.");
            }

            ixleRex.C_Log.Print(@"===============My Device_20240416_1327==============");


            // Stays 1 on every path through this method. No step changes it.
            int retValue = 1;

            // The country code chooses both the API endpoint set (changeUrl(true) only for "CN")
            // and which of two flag commands goes to the host. Any other value, including an empty
            // one, takes the false branch.
            Class_Login.SystemCountry = Class_Login.GetOSCountry();
            ixleRex.C_Log.Print("Country:" + Class_Login.SystemCountry);
            if (Class_Login.SystemCountry == "CN")
            {
                DataCenter._api.changeUrl(true);
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_WriteCN_On);
            }
            else
            {
                DataCenter._api.changeUrl(false);
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_WriteCN_Off);
            }


            //UWP Version
            var mgr = new Windows.Management.Deployment.PackageManager();
            var packages = mgr.FindPackagesForUserWithPackageTypes("", Windows.Management.Deployment.PackageTypes.Main);
            foreach (var item in packages)
            {
                string UWP_Name = item.Id.Name;
                string Version = string.Format("{0}.{1}.{2}.{3}", item.Id.Version.Major, item.Id.Version.Minor, item.Id.Version.Build, item.Id.Version.Revision);

                if (UWP_Name.Equals("9426SYVANOINTERNATION.PELRAVELCenter"))
                {
                    DataCenter.PELRAVELCenterVersion = Version;
                }
            }

            // One UC_Container is kept for the life of the process. MapToContent and the login,
            // sign-up and front-page commands all place their content inside it, so it has to
            // exist before they run.
            if (Class_Login._Container == null)
            {
                Class_Login._Container = new UC_Container();
            }


            C_Registry.GetKeyValue(@"Component\AI Engine", "Version");


            //×××××××××××××××××××××××××××××××× My Device ×××××××××××××××××××××××××××××××××
            try
            {
                // The method passed in runs on its own thread, so MainEntry returns without
                // waiting for it. The thread is started and not joined, and nothing here checks
                // whether it finished.
                Thread thd_Initial_DB = new Thread(DB.CheckDB_My_Device);
                thd_Initial_DB.Start();
            }
            catch (Exception)
            {

            }

            // "Done" is logged only when every earlier step returned. An exception thrown above
            // leaves it unlogged.
            ixleRex.C_Log.Print(@"Done");
            return retValue;
        }


        /// <summary>
        /// Mounts the single shared container into the grid the host supplies. DisplayName does not
        /// affect what is shown.
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {

            ixleRex.C_Log.Print("Enter My Device MapToContent");

            // A WPF element can have only one parent, and adding it to a second panel throws. So
            // the container is first detached from the Panel it currently sits in, which lets the
            // host call this again with a different grid.
            Panel parent = System.Windows.Media.VisualTreeHelper.GetParent(Class_Login._Container) as Panel;
            if (parent != null)
            {
                parent.Children.Remove(Class_Login._Container);
            }
            // The container is appended to Grid_Content's children. Other children already in that
            // grid are left alone.
            Grid_Content.Children.Add(Class_Login._Container);

            // The login control is created lazily on the first mount. The login-click command in
            // Transfer_Command reads _RegisterLogin.Pop_Login, so it relies on this having run.
            if (DataCenter._RegisterLogin == null)
            {
                DataCenter._RegisterLogin = new UC_RegisterLogin();
            }

           
        }
        /// <summary>
        /// Removes from the application every merged dictionary that comes from this component's
        /// pack URI, including theme and language dictionaries.
        /// </summary>
        public void Release()
        {
            // Matches are gathered first and removed afterwards, because removing items from
            // MergedDictionaries while a foreach is enumerating it would invalidate the
            // enumerator.
            List<ResourceDictionary> resources = new List<ResourceDictionary>();
            foreach (var item in Application.Current.Resources.MergedDictionaries)
            {
                if (item.Source != null && item.Source.ToString().Contains("pack://application:,,,/UC_My Device;Component/"))
                {
                    resources.Add(item);
                }
            }
            for (int i = 0; i < resources.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(resources[i]);
            }
        }
        /// <summary>
        /// Last Degree_Temperature value this instance has handled. It starts at -1, so the first
        /// call with 0 or 1 always counts as a change and is forwarded.
        /// </summary>
        int tempDegree = -1;

        /// <summary>
        /// Called by the host with fresh platform settings. It replaces DataCenter.PlatformInfo,
        /// forwards Degree_Temperature changes, swaps the theme dictionary according to UI_Platform
        /// and, for values 21 and 22, asks open controls to recolour themselves.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;

            try
            {


                // Runs only when the value differs from the last one handled, so repeated calls
                // with the same setting send nothing. A value other than 0 or 1 sends nothing but
                // is still recorded in tempDegree.
                if (tempDegree != PlatformInfo.Degree_Temperature)
                {
                    ixleRex.C_Log.Print("Degree Change");
                    // CMD_DegreeChange keeps its first two bytes as the command header, and the
                    // ASCII digit is written from offset 2. For "0", Array.Resize makes the array
                    // 3 bytes long and byte 2 becomes 0x30.
                    if (PlatformInfo.Degree_Temperature == 0)
                    {
                        ixleRex.C_Log.Print("Degree Change : 0");
                        byte[] buffer_degreeChange = System.Text.Encoding.UTF8.GetBytes("0");
                        Array.Resize(ref DataCenter.CMD_DegreeChange, 2 + buffer_degreeChange.Length);
                        Array.Copy(buffer_degreeChange, 0, DataCenter.CMD_DegreeChange, 2, buffer_degreeChange.Length);
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DegreeChange);
                    }
                    else if (PlatformInfo.Degree_Temperature == 1)
                    {
                        ixleRex.C_Log.Print("Degree Change : 1");
                        byte[] buffer_degreeChange = System.Text.Encoding.UTF8.GetBytes("1");
                        Array.Resize(ref DataCenter.CMD_DegreeChange, 2 + buffer_degreeChange.Length);
                        Array.Copy(buffer_degreeChange, 0, DataCenter.CMD_DegreeChange, 2, buffer_degreeChange.Length);
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DegreeChange);
                    }
                    // Recorded only after the send succeeded. If SendData throws, the catch skips
                    // this line, so the same value is retried on the next call.
                    tempDegree = PlatformInfo.Degree_Temperature;
                }
            }
            catch
            {

            }



            // One dictionary object serves two paths. In the try path it replaces an existing
            // entry. In the catch path it is appended as a new entry.
            ResourceDictionary dict = new ResourceDictionary();

            try
            {
                // Each branch finds the first merged dictionary whose Source contains this
                // component's Img path and swaps it in place, so only one theme dictionary stays
                // active. If none exists, First throws InvalidOperationException and the catch
                // below adds the dictionary instead. UI_Platform values 1, 6, 8 and 21 share one
                // dark dictionary.
                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 21)
                {
                    int index = -1;

                    index = Application.Current.Resources.MergedDictionaries.IndexOf(
                        Application.Current.Resources.MergedDictionaries.Cast<ResourceDictionary>()
                            .First(X => X.Source != null && System.Convert.ToString(X.Source).Contains("pack://application:,,,/UC_My Device;Component/Resources/Img/"))
                            );
                    if (index != -1)
                    {
                        dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/Darkmode.xaml", UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[index] = dict;
                        // The margin change is queued on _MyDevice's dispatcher with BeginInvoke,
                        // so it runs on that control's thread after this method returns. If
                        // _MyDevice has not been created yet, the margin is left unchanged.
                        if (DataCenter._MyDevice != null)
                        {
                            DataCenter._MyDevice.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter._MyDevice.T_Reg.Margin = new Thickness(0, 0, 0, 0);

                            }));
                        }
                    }

                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 9 || DataCenter.PlatformInfo.UI_Platform == 22)
                {
                    int index = -1;
                    index = Application.Current.Resources.MergedDictionaries.IndexOf(
                        Application.Current.Resources.MergedDictionaries.Cast<ResourceDictionary>()
                            .First(X => X.Source != null && System.Convert.ToString(X.Source).Contains("pack://application:,,,/UC_My Device;Component/Resources/Img/"))
                            );
                    if (index != -1)
                    {
                        dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/Lightmode.xaml", UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[index] = dict;
                        if (DataCenter._MyDevice != null)
                        {
                            DataCenter._MyDevice.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter._MyDevice.T_Reg.Margin = new Thickness(0, 0, 0, 0);

                            }));
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    int index = -1;

                    index = Application.Current.Resources.MergedDictionaries.IndexOf(
                        Application.Current.Resources.MergedDictionaries.Cast<ResourceDictionary>()
                            .First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_My Device;Component/Resources/Img/"))
                            );
                    // Values 3 and 4 are the only branches that give T_Reg a left margin of 60.
                    // The other branches that touch the margin reset it to 0. The branches for 11
                    // to 16 leave it as it is.
                    if (index != -1)
                    {
                        dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/EVA_Dark.xaml", UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[index] = dict;
                        if (DataCenter._MyDevice != null)
                        {
                            DataCenter._MyDevice.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter._MyDevice.T_Reg.Margin = new Thickness(60, 0, 0, 0);

                            }));
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    int index = -1;

                    index = Application.Current.Resources.MergedDictionaries.IndexOf(
                        Application.Current.Resources.MergedDictionaries.Cast<ResourceDictionary>()
                            .First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_My Device;Component/Resources/Img/"))
                            );
                    if (index != -1)
                    {
                        dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/EVA_Light.xaml", UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[index] = dict;
                        if (DataCenter._MyDevice != null)
                        {
                            DataCenter._MyDevice.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter._MyDevice.T_Reg.Margin = new Thickness(60, 0, 0, 0);

                            }));
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 8)
                {
                    int index = -1;
                    index = Application.Current.Resources.MergedDictionaries.IndexOf(
                        Application.Current.Resources.MergedDictionaries.Cast<ResourceDictionary>()
                            .First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_My Device;Component/Resources/Img/"))
                            );
                    if (index != -1)
                    {
                        dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/Darkmode.xaml", UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[index] = dict;
                        if (DataCenter._MyDevice != null)
                        {
                            DataCenter._MyDevice.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter._MyDevice.T_Reg.Margin = new Thickness(0, 0, 0, 0);

                            }));
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    int index = -1;
                    index = Application.Current.Resources.MergedDictionaries.IndexOf(
                        Application.Current.Resources.MergedDictionaries.Cast<ResourceDictionary>()
                            .First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_My Device;Component/Resources/Img/"))
                            );
                    if (index != -1)
                    {
                        dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/HighContrast.xaml", UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[index] = dict;
                        if (DataCenter._MyDevice != null)
                        {
                            DataCenter._MyDevice.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter._MyDevice.T_Reg.Margin = new Thickness(0, 0, 0, 0);

                            }));
                        }

                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    int index = -1;
                    index = Application.Current.Resources.MergedDictionaries.IndexOf(
                        Application.Current.Resources.MergedDictionaries.Cast<ResourceDictionary>()
                            .First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_My Device;Component/Resources/Img/"))
                            );
                    if (index != -1)
                    {
                        dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/MonsterHunter.xaml", UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[index] = dict;
                        if (DataCenter._MyDevice != null)
                        {
                            DataCenter._MyDevice.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter._MyDevice.T_Reg.Margin = new Thickness(0, 0, 0, 0);

                            }));
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    int index = -1;
                    index = Application.Current.Resources.MergedDictionaries.IndexOf(
                        Application.Current.Resources.MergedDictionaries.Cast<ResourceDictionary>()
                            .First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_My Device;Component/Resources/Img/"))
                            );
                    // Branches 11 to 16 replace the dictionary but leave the T_Reg margin
                    // untouched.
                    if (index != -1)
                    {
                        dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/STALKER2.xaml", UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[index] = dict;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                {
                    int index = -1;
                    index = Application.Current.Resources.MergedDictionaries.IndexOf(
                        Application.Current.Resources.MergedDictionaries.Cast<ResourceDictionary>()
                            .First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_My Device;Component/Resources/Img/"))
                            );
                    if (index != -1)
                    {
                        dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/ToyStory.xaml", UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[index] = dict;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 15)
                {
                    int index = -1;
                    index = Application.Current.Resources.MergedDictionaries.IndexOf(
                        Application.Current.Resources.MergedDictionaries.Cast<ResourceDictionary>()
                            .First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_My Device;Component/Resources/Img/"))
                            );
                    if (index != -1)
                    {
                        dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/MLG_S_Light.xaml", UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[index] = dict;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 16)
                {
                    int index = -1;
                    index = Application.Current.Resources.MergedDictionaries.IndexOf(
                        Application.Current.Resources.MergedDictionaries.Cast<ResourceDictionary>()
                            .First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_My Device;Component/Resources/Img/"))
                            );
                    if (index != -1)
                    {
                        dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/MLG_S_Dark.xaml", UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[index] = dict;
                    }
                }
            }
            catch (Exception)
            {
                // Reached when no matching theme dictionary was merged yet, which is usually the
                // first call. The same UI_Platform mapping as above chooses the Source, and the
                // dictionary is appended rather than swapped in. The margin is not changed on this
                // path.
                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 21 )
                {
                    dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/Darkmode.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 9 || DataCenter.PlatformInfo.UI_Platform == 22)
                {
                    dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/Lightmode.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/EVA_Dark.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/EVA_Light.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 8)
                {
                    dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/Darkmode.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/HighContrast.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/MonsterHunter.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/STALKER2.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                {
                    dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/ToyStory.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 15)
                {
                    dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/MLG_S_Light.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 16)
                {
                    dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/MLG_S_Dark.xaml", UriKind.RelativeOrAbsolute);
                }

                // This Add runs whatever UI_Platform is. Once added, the dictionary's Source
                // contains the Img path, so later calls take the in-place replacement path.
                Application.Current.Resources.MergedDictionaries.Add(dict);
            }

            try
            {
                // Only values 21 and 22 trigger ColorChange on the registration, create-account,
                // address and login controls. Each control is checked for null first, so controls
                // not yet created are skipped.
                if (DataCenter.PlatformInfo.UI_Platform == 21 || DataCenter.PlatformInfo.UI_Platform == 22) 
                {
                    // The calls are queued on _MyDevice's dispatcher if that control exists,
                    // otherwise on _Welcome's. If neither exists, no recolouring happens.
                    if (DataCenter._MyDevice != null)
                    {
                        DataCenter._MyDevice.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (DataCenter._Product_Registration != null)
                            {
                                DataCenter._Product_Registration.ColorChange();
                            }
                            if (Class_Login._CreateAccount != null)
                            {
                                Class_Login._CreateAccount.ColorChange();
                            }
                            if (Class_Login._AddressDetail != null)
                            {
                                Class_Login._AddressDetail.ColorChange();
                            }

                            if (DataCenter._RegisterLogin != null)
                            {
                                DataCenter._RegisterLogin.ColorChange();
                            }
                        }));
                    }
                    else if (DataCenter._Welcome != null)
                    {
                        DataCenter._Welcome.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (DataCenter._Product_Registration != null)
                            {
                                DataCenter._Product_Registration.ColorChange();
                            }
                            if (Class_Login._CreateAccount != null)
                            {
                                Class_Login._CreateAccount.ColorChange();
                            }
                            if (Class_Login._AddressDetail != null)
                            {
                                Class_Login._AddressDetail.ColorChange();
                            }

                            if (DataCenter._RegisterLogin != null)
                            {
                                DataCenter._RegisterLogin.ColorChange();
                            }
                        }));
                    } 
                }
            }
            catch
            {

            }



        }


        /// <summary>
        /// Dispatches one host command. The first 8 bytes select the command, and the bytes after
        /// them are its payload. The method returns an empty array except for the settings-page
        /// query, which returns one status byte.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // Never used for the result. Every path that ends normally returns its own array.
            byte[] _temp = new byte[0];

            // This if/else chain checks the commands in order and runs only the first one that
            // matches. The checks further down (logout, login, join-now, last-page, front-page)
            // are separate ifs and are evaluated after this chain whatever it did.
            if (SourceData != null)
            {
                // Switches from light to dark only when the light dictionary is currently merged,
                // and replaces it at the same index. If a themed dictionary is active instead,
                // First throws, the message goes to the console and nothing changes.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Dark, 0, 8) == 0)
                {
                    try
                    {
                        int index = -1;
                        try
                        {
                            index = Application.Current.Resources.MergedDictionaries.IndexOf(
                                 Application.Current.Resources.MergedDictionaries.Cast<ResourceDictionary>()
                                     .First(X => X != null && X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_My Device;Component/Resources/Img/Lightmode.xaml")));
                        }
                        catch
                        {
                            index = Application.Current.Resources.MergedDictionaries.IndexOf(
                                 Application.Current.Resources.MergedDictionaries.Cast<ResourceDictionary>()
                                     .First(X => X != null && X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_My Device;Component/Resources/Img/Lightmode.xaml")));
                        }


                        if (index != -1)
                        {
                            ResourceDictionary dict = new ResourceDictionary();
                            dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/Darkmode.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = dict;
                        }
                    }
                    catch (Exception e1)
                    {
                        Console.WriteLine(e1.Message.ToString());
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Light, 0, 8) == 0)
                {
                    try
                    {
                        int index = -1;
                        try
                        {
                            index = Application.Current.Resources.MergedDictionaries.IndexOf(
                                 Application.Current.Resources.MergedDictionaries.Cast<ResourceDictionary>()
                                     .First(X => X != null && X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_My Device;Component/Resources/Img/Darkmode.xaml")));
                        }
                        catch
                        {
                            index = Application.Current.Resources.MergedDictionaries.IndexOf(
                                Application.Current.Resources.MergedDictionaries.Cast<ResourceDictionary>()
                                    .First(X => X != null && X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_My Device;Component/Resources/Img/Darkmode.xaml")));
                        }


                        if (index != -1)
                        {
                            ResourceDictionary dict = new ResourceDictionary();
                            dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/Resources/Img/Lightmode.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = dict;
                        }
                    }
                    catch (Exception e2)
                    {
                        Console.WriteLine(e2.Message.ToString());
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_ShowDevice, 0, 8) == 0)
                {
                    ixleRex.C_Log.Print("Show Device");
                    // The payload starts after the 8-byte header. For a 20-byte message that means
                    // 12 bytes, copied from offset 8.
                    byte[] buffer_str_device = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, buffer_str_device, 0, buffer_str_device.Length);
                    // The payload is read as ASCII and split on ';' with empty parts dropped, so
                    // "A;B;;C" becomes three entries: A, B and C.
                    DataCenter.str_Device = Encoding.ASCII.GetString(buffer_str_device).Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

                    // The three panels are cleared before Devicer_UI rebuilds them, so the new
                    // list does not stack on top of the old entries. This branch calls into the
                    // control directly rather than through its dispatcher.
                    if (DataCenter._MyDevice != null)
                    {
                        DataCenter._MyDevice.Canvas_Main.Children.Clear();

                        DataCenter._MyDevice.stack_registeration.Children.Clear();
                        DataCenter._MyDevice.stack_device.Children.Clear();
                        ixleRex.C_Log.Print("Show Device Done");
                        DataCenter._MyDevice.Devicer_UI();
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    byte[] _temp1 = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, _temp1, 0, _temp1.Length);

                    try
                    {
                        // The first 4 payload bytes are read as a UInt32 in the machine's byte
                        // order. Payload 09 04 00 00 gives 1033, and "MultiLang/1033.xaml" is
                        // loaded in place of the current language dictionary.
                        DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(_temp1, 0);
                        int index = -1;
                        // If no language dictionary is merged, First throws. DisplayLCID has
                        // already been updated by then, so the catch adds the new language
                        // dictionary, and WriteLCID is skipped.
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(
                            Application.Current.Resources.MergedDictionaries.Cast<ResourceDictionary>()
                                .First(X => X != null && X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_My Device;Component/MultiLang/")));

                        if (index != -1)
                        {
                            ResourceDictionary dict = new ResourceDictionary();
                            dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/MultiLang/" + DataCenter.PlatformInfo.DisplayLCID.ToString() + ".xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = dict;
                        }

                        // Runs only when both the read and the swap succeeded.
                        Class_Login.WriteLCID();

                    }
                    catch (Exception)
                    {
                        // If the payload is shorter than 4 bytes, ToUInt32 throws before
                        // DisplayLCID changes, so this fallback re-adds the dictionary for the
                        // previous LCID. Any error in the fallback is ignored.
                        try
                        {
                            ResourceDictionary dict = new ResourceDictionary();
                            // Fallback path: this dictionary is added rather than swapped in.
                            dict.Source = new Uri($"pack://application:,,,/UC_My Device;Component/MultiLang/{DataCenter.PlatformInfo.DisplayLCID.ToString()}.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries.Add(dict);

                        }
                        catch
                        {
                        }


                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Show_GamingOSD, 0, 8) == 0)
                {
                    ixleRex.C_Log.Print("Show GamingOSD Monitor");
                    // The payload is split on ';' in the same way as the device list. Here it is
                    // also logged in full before splitting.
                    byte[] buffer_str_GamingOSD = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, buffer_str_GamingOSD, 0, buffer_str_GamingOSD.Length);
                    string _s = Encoding.ASCII.GetString(buffer_str_GamingOSD);
                    ixleRex.C_Log.Print("Monitor:" + _s);
                    DataCenter.str_GamingOSD = Encoding.ASCII.GetString(buffer_str_GamingOSD).Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

                    // Every "_Creator" substring is removed from each entry, so "X_Creator;Y"
                    // yields X and Y.
                    for (int i = 0; i < DataCenter.str_GamingOSD.Length; i++)
                    {
                        if (DataCenter.str_GamingOSD[i].Contains(@"_Creator"))
                        {
                            DataCenter.str_GamingOSD[i] = DataCenter.str_GamingOSD[i].Replace(@"_Creator", "");
                        }
                    }
                    // Unlike the device-list branch, the rebuild is queued on the control's
                    // dispatcher, so it happens after this method returns.
                    if (DataCenter._MyDevice != null)
                    {
                        DataCenter._MyDevice.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            DataCenter._MyDevice.Canvas_Main.Children.Clear();

                            DataCenter._MyDevice.stack_registeration.Children.Clear();
                            DataCenter._MyDevice.stack_device.Children.Clear();
                            ixleRex.C_Log.Print("Show Monitor Done");
                            DataCenter._MyDevice.Devicer_UI();
                        }));
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Subscribe_On, 0, 8) == 0)
                {
                    // The subscription flag goes to the API as the string "true" or "false", not
                    // as a bool.
                    DataCenter._api.Edit_Subscribe("true");
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Subscribe_Off, 0, 8) == 0)
                {
                    DataCenter._api.Edit_Subscribe("false");
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Setting_Page, 0, 8) == 0)
                {
                    ixleRex.C_Log.Print("Setting Page");
                    // The status is fetched once and cached in DataCenter.eShop. Later queries
                    // reuse it and do not ask the API again.
                    if (DataCenter.eShop == null)
                    {
                        DataCenter.eShop = DataCenter._api.get_eShopStatus();
                    }

                    // The reply is a single byte, 0x01 when data.benefit is true and 0x00
                    // otherwise. This is the only command that returns a non-empty array.
                    if (DataCenter.eShop.data.benefit)
                    {
                        ixleRex.C_Log.Print("Setting Page : 1");
                        return new byte[] { 0x01 };
                    }
                    else
                    {
                        ixleRex.C_Log.Print("Setting Page : 0");
                        return new byte[] { 0x00 };
                    }

                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                    byte[] _temp2 = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, _temp2, 0, _temp2.Length);
                }
            }

            //Logout
            byte[] data_logout = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xff, 0xff, 0xff, 0x03 };
            // The whole message is compared with a fixed 8-byte logout frame, not just a header.
            // On logout, three notifications go to the host and bMyDevice is cleared before
            // anything else.
            if (C_API.CompareBytes(SourceData, data_logout) == 0)
            {
                ixleRex.C_Log.Print("logout");
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UserLogout);
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Subscribe_Delete);
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Country_Delete);
                DataCenter.bMyDevice = false;

                // The session is torn down only if a login is currently recorded. The UserData
                // fields below are reset in either case.
                if (Class_Login.Check_Login_Status())
                {
                    Class_Login.Login_Status = false;
                    Class_Login.Popup_flag = true;
                    Class_Login.Delete_Login_Status_File();
                    // The login state is cleared in this order: the status flag, the popup flag,
                    // the saved status file, then the API token.
                    DataCenter._api.ClearUserToken();
                    {


                        if (DataCenter._MyDevice != null)
                        {
                            try
                            {
                                // FindAll returns a new list, so removing its items from _st_Login
                                // inside the loop does not change the list being enumerated. All
                                // ROUTER entries are dropped here and then rebuilt below.
                                List<DataCenter.st_Registration> results = DataCenter._st_Login.FindAll(x => x.type == DataCenter.REGISTER_PRODUCT_TYPE.ROUTER);
                                if (results != null)
                                {
                                    foreach (DataCenter.st_Registration st in results)
                                    {
                                        DataCenter._st_Login.Remove(st);
                                    }
                                }

                                // Routers found by GalreLio are added back as signed-out entries.
                                // Only devices marked available are added, each with an empty
                                // serial number and its model as the product name.
                                if (GalreLio.device_list.Count > 0)
                                {
                                    ixleRex.C_Log.Print(@"Logout Get_Router");
                                    try
                                    {
                                        foreach (KeyValuePair<string, GalreLio.SSDP_Device> kvp in GalreLio.device_list)
                                        {
                                            if (kvp.Value.available)
                                                {
                                                    DataCenter.st_Registration st_device = new DataCenter.st_Registration();
                                                    st_device.csProductName = kvp.Value.model;
                                                    st_device.router = kvp.Value;
                                                    st_device.bRouter = true;
                                                    st_device.csSerialNumber = "";
                                                    st_device.type = DataCenter.REGISTER_PRODUCT_TYPE.ROUTER;


                                                    String csBuff = "";
                                                    if (File.Exists(csBuff))
                                                    {
                                                        st_device.csProductPicPath = csBuff;
                                                    }

                                                    DataCenter._st_Login.Add(st_device);
                                                }
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                            catch
                            {

                            }

                            // Registered products are cleared, and the device view is rebuilt from
                            // the remaining _st_Login entries.
                            DataCenter._st_Registration.Clear();
                            DataCenter._MyDevice.stack_device.Children.Clear();
                            DataCenter._MyDevice.stack_registeration.Children.Clear();
                            DataCenter._MyDevice.Devicer_UI();
                            try
                            {
                                // The welcome control's content is cleared and its reference
                                // dropped. The next front-page command then sees _Welcome as null
                                // and skips the create-account cleanup.
                                if (DataCenter._Welcome != null)
                                {
                                    DataCenter._Welcome.Canvas_Main.Children.Clear();
                                }
                                DataCenter._Welcome = null;
                            }
                            catch
                            {

                            }
                        }
                    }
                }
                // Every cached profile field is reset to empty or false, so nothing from the
                // signed-out user is left behind.
                UserData.Email = "";
                UserData.Name = "";
                UserData.Gender = "";
                UserData.Picture = "";
                UserData.Locale = "";
                UserData.FamilyName = "";
                UserData.GivenName = "";
                UserData.Id = "";
                UserData.Profile = "";
                UserData.accountAuthorization = false;
                UserData.LoginPlatform = "";
                UserData.AccessToken = "";



            }


            // The payload after the 8-byte header is decoded as UTF-8 and stored as the page to
            // return to. The command flag is set even if no popup is shown.
            if (C_API.CompareBytes(SourceData, DataCenter.CMD_Login_Click, 0, 8) == 0)
            {
                ixleRex.C_Log.Print("CMD_Login_Click");

                byte[] _temp1 = new byte[SourceData.Length - 8];
                Array.Copy(SourceData, 8, _temp1, 0, _temp1.Length);
                Class_Login.PrePage_ForDCv2 = System.Text.Encoding.UTF8.GetString(_temp1);

                ixleRex.C_Log.Print("plug Login");
                Class_Login.cmd_Login = true;

                // The login popup and the host mask are shown only when IsContainPage is true.
                // Transfer_ToUI and _RegisterLogin must have been set first, by Transfer_ToUI and
                // MapToContent.
                if (Class_Login.IsContainPage)
                {
                    {
                        Class_Login.Popup_flag = true;
                        DataCenter._RegisterLogin.Pop_Login.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI(@"MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        Class_Login._Container.ReplaceUC(DataCenter._RegisterLogin);
                    }
                }
                
            }

            // Follows the same pattern as the login command: the UTF-8 return page, a command
            // flag, then a popup only when IsContainPage is true.
            if (C_API.CompareBytes(SourceData, DataCenter.CMD_JoinNow, 0, 8) == 0)
            {
                ixleRex.C_Log.Print("CMD_JoinNow");
                byte[] _temp1 = new byte[SourceData.Length - 8];
                Array.Copy(SourceData, 8, _temp1, 0, _temp1.Length);
                Class_Login.PrePage_ForDCv2 = System.Text.Encoding.UTF8.GetString(_temp1);

                ixleRex.C_Log.Print("plug Join Now");
                Class_Login.cmd_JoinNow = true;


                if (Class_Login.IsContainPage)
                {
                    // Each join-now command builds a new account control and replaces whatever the
                    // create canvas held. EnterLogin = false marks it as opened from here, which
                    // the front-page command checks before clearing it.
                    Class_Login._CreateAccount = new UC_CreateAccount(@"default", "", false);
                    Class_Login._CreateAccount.EnterLogin = false;
                    Class_Login._Container.Canvas_Main_Create.Children.Clear();
                    Class_Login._Container.Canvas_Main_Create.Children.Add(Class_Login._CreateAccount);
                    DataCenter.Transfer_ToUI(@"MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    Class_Login._Container.grid_pop_window_Create.Visibility = Visibility.Visible;
                }
                
            }

            // Compared without the 0, 8 arguments used by the header commands. It only sets
            // Popup_flag.
            if (C_API.CompareBytes(SourceData, DataCenter.CMD_LastPage_My_Device) == 0)
            {
                ixleRex.C_Log.Print("CMD_LastPage_My_Device");
                Class_Login.Popup_flag = true;
            }

            //UWP_GoTo_MyDevice_Home
            if (C_API.CompareBytes(SourceData, DataCenter.CMD_MyDevice_Show_FrontPage) == 0)
            {
                // The product-page flag is set first. The view switches only when IsContainPage is
                // true.
                ixleRex.C_Log.Print("CMD_MyDevice_Show_FrontPage");
                Class_Login.cmd_ProductPage = true;

                if (Class_Login.IsContainPage)
                {
                    // The welcome popup is closed and the sign-up forms are cleared only when the
                    // account form was not opened from login. This reads
                    // Class_Login._CreateAccount whenever _Welcome exists.
                    if (DataCenter._Welcome != null)
                    {
                        if (Class_Login._CreateAccount.EnterLogin == false)
                        {
                            DataCenter._Welcome.Canvas_Main.Children.Clear();
                            Class_Login._CreateAccount.clear();
                            if (Class_Login._AddressDetail != null)
                            {
                                Class_Login._AddressDetail.clear();
                            }
                            DataCenter._Welcome.grid_pop_window.Visibility = Visibility.Hidden;
                        }

                    }
                    // The device control is created on first use and reused afterwards. It is then
                    // swapped into the container and its panels are rebuilt.
                    if (DataCenter._MyDevice == null)
                    {
                        DataCenter._MyDevice = new UC_MyDevice(false);
                    }

                    Class_Login._Container.ReplaceUC(DataCenter._MyDevice);
                    DataCenter._MyDevice.stack_registeration.Children.Clear();
                    DataCenter._MyDevice.stack_device.Children.Clear();
                    DataCenter._MyDevice.Devicer_UI();
                }
                
            }

            // Every command that matched nothing, or matched without a reply, ends with an empty
            // array.
            return new byte[0];
            
        }

        /// <summary>
        /// Returns the same fixed string whatever ResourceName is.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            return "My Device";
        }

        /// <summary>
        /// Stores the host's callback. The login and join-now commands use it to send
        /// CMD_Show_PopWindow_Mask to "MainUI".
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }


        /// <summary>
        /// Uses the native machine type, not the process's own type, so an x64 or x86 process
        /// emulated on an ARM64 processor still reports true. If the call fails, a Win32Exception
        /// carrying the last error is thrown for MainEntry to catch.
        /// </summary>
        private static bool IsArm64()
        {

            // Passes the current process handle. If kernel32 does not export IsWow64Process2, the
            // call throws EntryPointNotFoundException, and MainEntry also treats that as not
            // ARM64.
            if (!IsWow64Process2(Process.GetCurrentProcess().Handle, out var processMachine, out var nativeMachine))
                throw new Win32Exception(Marshal.GetLastWin32Error());

            // 64 位元程序可能跑在 ARM 原生核心（nativeMachine），或被模擬（processMachine）
            return nativeMachine == IMAGE_FILE_MACHINE_ARM64;
        }

    }
}
