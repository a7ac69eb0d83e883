using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using CS_CommonAPI;
using Microsoft.Win32;

namespace PELRAVEL.TerminalServer;

/// <summary>
/// App.xaml 的互動邏輯
/// </summary>
public partial class App : Application
{
    private void Application_Startup(object sender, StartupEventArgs e)
    {
        DataCenter.Path_Window_Root = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.Windows)).Replace("\\", "");
        DataCenter.Path_Center_Setup = DataCenter.Path_Window_Root + "\\PELRAVEL\\PELRAVEL Center\\Setup";
        DataCenter.PlatformInfo = new Struct_PlatformInfo();
        DataCenter.PlatformInfo.Path_Root = AppDomain.CurrentDomain.BaseDirectory;
        DataCenter.PlatformInfo.Path_Log = DataCenter.PlatformInfo.Path_Root + "Log\\";
        DataCenter._Log.Init(DataCenter.PlatformInfo.Path_Log, "PELRAVEL Center", "Terminal Server");


        if (e.Args.Length == 0)
        {
            DataCenter._Log.Print("TerminalServer has no parameter.");
            Environment.Exit(0);
            return;
        }

        switch (e.Args[0])
        {
            case "Launch":
                DataCenter._Log.Print($"Launch Terminal Server, PID: {Process.GetCurrentProcess().Id}.");
                var PathTS = Environment.GetEnvironmentVariable("ProgramFiles(x86)") + "\\PELRAVEL\\PELRAVEL Center\\PELRAVEL.TerminalServer.exe";
                if (EX_CA.Verify(PathTS))
                {
                    DataCenter._Log.Print("Verify PELRAVEL.TerminalServer credentials : Pass.");
                }
                else
                {
                    DataCenter._Log.Print("Verify PELRAVEL.TerminalServer credentials : Fail.");
                    Environment.Exit(0);
                }

                new Thread(delegate()
                    {
                        var temp = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x02 };
                        var gCT = 0;
                        var getPFIerr = 1;

                        while (gCT < 180)
                        {
                            var temparr = C_Client.SendData(DataCenter.SourceID, 9999, temp);
                            if (gCT%10 == 0) DataCenter._Log.Print($"TerminalServer get platformInfo [{gCT/10}].");

                            if (temparr.Length > 1)
                            {
                                var strContent = Encoding.UTF8.GetString(temparr);
                                DataCenter.PlatformInfo = EX_JSON.JSONDeSerializer<Struct_PlatformInfo>(strContent);
                                if (DataCenter.PlatformInfo == null)
                                {
                                    DataCenter._Log.Print($"TerminalServer get platformInfo is null [{getPFIerr}].");
                                    DataCenter._Log.Print(
                                        $"  Error content [Len : {strContent.Length}] >> {C_Encrypt.EncryptBase64(strContent, DataCenter.CryptoKey)}");
                                    if (getPFIerr > 10)
                                    {
                                        gCT = 180;
                                        break;
                                    }

                                    getPFIerr++;
                                }
                                else
                                {
                                    DataCenter._Log.Print("TerminalServer get platformInfo.");
                                    DataCenter._NewUtility = new EX_NewUtility();
                                    DataCenter._Support = new EX_Support();
                                    DataCenter._Func = new EX_Func();
                                    break;
                                }
                            }

                            gCT++;
                            SpinWait.SpinUntil(()=>false, 1000);
                        }

                        if (gCT >= 180) DataCenter._Log.Print("TerminalServer get platformInfo fail.");
                    })
                    .Start();

                
                EX_TerminalServer.Start(DataResponse.Receive);
                try
                {
                    SystemEvents.DisplaySettingsChanged += C_WatcherHandler.SystemEvents_DisplaySettingsChanged;
                }
                catch (Exception except)
                {
                    DataCenter._Log.Print($"Display Settings Changed Crash : {except.Message}");
                }
                C_Client.SendData(DataCenter.SourceID, 9999, DataCenter.CMD_Refresh_MonitorInfo);

                EX_Power.GetPwrCapabilities(out EX_Power.systemPowerCapabilites);
                if (EX_Power.systemPowerCapabilites.AoAc)
                {
                    DataCenter._Log.Print("Using AoAC power method.");
                    DataCenter._PowerNotification = new EX_PowerNotification();
                    DataCenter._MainWindow = new MainWindow();
                    DataCenter._MainWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    DataCenter._MainWindow.WindowState = WindowState.Minimized;
                    DataCenter._MainWindow.Show();
                    DataCenter._MainWindow.Hide();
                    DataCenter._Log.Print("Init PowerNotification ready.");
                }
                else
                {
                    DataCenter._Log.Print("Using general power method.");
                }

                break;

            case "Show_PushCast_Norton":
                DataCenter._Log.Print($"Show PushCast Norton : {string.Join(",", e.Args)}");
                if (e.Args.Length > 1)
                {
                    var prePid = C_Registry.GetKeyIntValue("", "Toast_Norton_PID");
                    if (prePid > 0)
                        try
                        {
                            var pid = Process.GetProcessById(prePid);
                            Environment.Exit(0);
                        }
                        catch
                        {
                        }

                    C_Registry.SetKeyValue("", "Toast_Norton_PID", Process.GetCurrentProcess().Id,
                        RegistryValueKind.DWord);
                    var objToast = new PushCast_Norton(e.Args[1]);
                    objToast.Show();
                }
                else
                {
                    Environment.Exit(0);
                }

                break;

            default:
                DataCenter._Log.Print($"TerminalServer : {e.Args[0]}");
                Environment.Exit(0);
                break;
        }
    }
}

public static class C_ScreenView
{
    internal static double ScreenDPI = 1;
    internal static double DisplayMulti = 0.798;
    public static double ActualWidth = 0;
    public static double ActualHeight = 0;

    public static void InitScreenDPI(Window In_Window)
    {
        var source = PresentationSource.FromVisual(In_Window);
        ScreenDPI = source.CompositionTarget.TransformToDevice.M11;
    }

    public static Size TransferWindowSize(Window In_Window, double Width, double Height)
    {
        DisplayMulti = 1;
        var New_Height = SystemParameters.WorkArea.Height / 2160 * Height * DisplayMulti;
        var New_Width = New_Height * (Width / Height);
        if (New_Width > SystemParameters.WorkArea.Width)
        {
            var fixed_P = SystemParameters.WorkArea.Width / New_Width;
            New_Width *= fixed_P;
            New_Height = New_Width / (Width / Height);
        }

        if (In_Window != null)
        {
            In_Window.Width = New_Width;
            In_Window.Height = New_Height;
        }

        return new Size(New_Width, New_Height);
    }

    public static Size TransferSize(double Width, double Height)
    {
        var New_Height = SystemParameters.WorkArea.Height / 2160 * Height;
        var New_Width = New_Height * (Width / Height);

        return new Size(New_Width, New_Height);
    }
}

internal static class C_WatcherHandler
{
    internal static void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
    {
        C_Client.SendData(DataCenter.SourceID, 9999, DataCenter.CMD_Refresh_MonitorInfo);
    }
}
