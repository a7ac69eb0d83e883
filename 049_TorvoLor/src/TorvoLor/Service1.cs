/*
 * Runs as a Windows service that prepares the platform's ACPI WMI support and publishes a
 * Restart_PC registry flag according to what it finds. At construction it trims the log and writes
 * a hardware banner. OnStart then adds any missing bundled root certificates to the local-machine
 * Root store, starts the named-pipe server on a background thread, writes a WMI value, and calls
 * CheckMSIAPCFG to decide which WMI path to take. CheckMSIAPCFG and OnStart store the ACPI
 * library, and StartWatcher stores the WMI event thread and watcher, in static fields of
 * NativeNamedPipeServer, which the pipe server and its event handler use. Resuming from suspend
 * rebuilds the WMI event watcher, stopping terminates child processes of the service, and deleting
 * ServiceInstall.exe beside the executable uninstalls the service.
 */
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.ComponentModel;
using System.ServiceProcess;
using System.Configuration.Install;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Management;
using System.Reflection;
using IXTERIO;
using System.Security.Cryptography.X509Certificates;

namespace TorvoLor
{
    /// <summary>
    /// Hosted by the service control manager; OnPowerEvent is only delivered because the
    /// constructor sets CanHandlePowerEvent before the service starts.
    /// </summary>
    public class Service1 : ServiceBase
    {
        /// <summary>
        /// Each member picks one case in CheckAndInstallCertification, which maps it to a
        /// certificate file name and an expected thumbprint; the numeric values are not used
        /// anywhere else.
        /// </summary>
        private enum CertificateType
        {
            DigiCertAssuredIDRootCA=0,
            DigiCertTrustedRootG4,
            DigiCertTrustedG4CodeSigningRSA4096SHA3842021CA1,
            GlobalSignRootR1,
            GlobalSignRootR3,
            GlobalSignCodeSigningRootR45,
            GlobalSignGCCR45EVCodeSigningCA2020
        }
        /// <summary>
        /// Created and started in OnStart and aborted in OnStop; it stays null if OnStart throws
        /// before reaching its creation, in which case the Abort call in OnStop throws and lands in
        /// OnStop's catch.
        /// </summary>
        private Thread threadNamedPipeServer;

        /// <summary>
        /// These are zero-based positions in the enumeration of the MSI_CPU query used by
        /// TestReadingMSI_CPU on the pre-version-2 path; positions 11 to 16 go into the percentage
        /// string.
        /// </summary>
        const int FanCPUT1Percentage = 11;
        const int FanCPUT2Percentage = 12;
        const int FanCPUT3Percentage = 13;
        const int FanCPUT4Percentage = 14;
        const int FanCPUT5Percentage = 15;
        const int FanCPUT6Percentage = 16;

        /// <summary>
        /// Positions 4 to 9 of the same enumeration go into the temperature string; positions 0 to
        /// 3 and 10 match no case and are skipped.
        /// </summary>
        const int FanTemperature1 = 4;
        const int FanTemperature2 = 5;
        const int FanTemperature3 = 6;
        const int FanTemperature4 = 7;
        const int FanTemperature5 = 8;
        const int FanTemperature6 = 9;

        /// <summary>
        /// Read by PrepareLogFile; WriteLog and RemoveLogFile build the same path from string
        /// literals, so changing these fields alone does not move where those methods write.
        /// </summary>
        public static string m_sLogFolder = @"C:\ProgramData\MSI\NoteBook\MSI NBFoundation Service";
        public static string m_sLogFile = m_sLogFolder + @"\TorvoLor_Log.txt";

        /// <summary>
        /// Created in InitializeComponent with its Deleted handler attached; the constructor then
        /// points it at the service folder and the ServiceInstall.exe name.
        /// </summary>
        private FileSystemWatcher fileSystemWatcher;
        private Thread threadInstallService = null;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent must run first because it creates fileSystemWatcher, which the
        /// following lines dereference; PrepareLogFile runs before WriteHardwareInfoToLog so the
        /// folder exists and an oversize log is removed before the banner is appended.
        /// </summary>
        public Service1()
        {
            InitializeComponent();
           
            WriteEventLog("Service constructor enter");
            
            
           // Directory of the assembly holding this class, so the watcher follows the installed
           // location rather than the process working directory.
           String servicePath = GetExecutingDirectoryName();
            fileSystemWatcher.Path = servicePath;
            // Only deletions of this exact file name reach fileSystemWatcher_Deleted.
            fileSystemWatcher.Filter = "ServiceInstall.exe";
            WriteEventLog("Service constructor end");

            // Prepare API Services log
            PrepareLogFile();
            WriteHardwareInfoToLog();
            // ServiceBase accepts this setting only before the service is running, which is why it
            // is set in the constructor and not in OnStart.
            CanHandlePowerEvent = true;

        }

        /// <summary>
        /// Each of the three writers has its own try/catch, so a missing key or a failure under one
        /// product key does not stop the next one from running.
        /// </summary>
        void WriteRegistryRestartPC()
        {
            WriteRegistryRestartPC_OneDragonCenter();
            WriteRegistryRestartPC_MSICenter();
            WriteRegistryRestartPC_MSICenter2();
        }


        /// <summary>
        /// Creates Restart_PC as DWORD 1 only when the key already exists and the value is missing;
        /// an existing value is left untouched whatever it holds, and a missing key returns without
        /// creating anything.
        /// </summary>
        void WriteRegistryRestartPC_OneDragonCenter()
        {
            try
            {
                RegistryKey registryLocalMachine;
                // Opened writable through the explicit WOW6432Node path, so the 32-bit registry
                // view is targeted whatever the bitness of this process.
                registryLocalMachine = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\MSI\One Dragon Center\Component\SDK", true);
                if (registryLocalMachine == null)
                    return;

                Object valueRestartPC = registryLocalMachine.GetValue("Restart_PC");
                if (valueRestartPC == null)
                {
                    // Written as a DWORD with value 1; this is the flag that
                    // RegistryRestartPCExisted_OneDragonCenter later detects by presence alone.
                    registryLocalMachine.SetValue("Restart_PC", 1, RegistryValueKind.DWord);
                    WriteLog("TorvoLor", "Log", "WriteRegistryRestartPC_OneDragonCenter", "Restart_PC registry has been created.(One Dragon Center)");
                }
                else
                {
                    WriteLog("TorvoLor", "Log", "WriteRegistryRestartPC_OneDragonCenter", "Restart_PC registry is already existed.(One Dragon Center)");
                }
            }
            catch (Exception ex)
            {
                WriteLog("TorvoLor", "Exception", "WriteRegistryRestartPC_OneDragonCenter", ex.ToString());
            }
        }

        /// <summary>
        /// Same create-if-missing rule as WriteRegistryRestartPC_OneDragonCenter, applied to the
        /// second product key under WOW6432Node.
        /// </summary>
        void WriteRegistryRestartPC_MSICenter()
        {
            try
            {
                RegistryKey registryLocalMachine;
                registryLocalMachine = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\MSI\MSI Center\Component\SDK", true);
                if (registryLocalMachine == null)
                    return;

                Object valueRestartPC = registryLocalMachine.GetValue("Restart_PC");
                if (valueRestartPC == null)
                {
                    registryLocalMachine.SetValue("Restart_PC", 1, RegistryValueKind.DWord);
                    WriteLog("TorvoLor", "Log", "WriteRegistryRestartPC_MSICenter", "Restart_PC registry has been created.(MSI Center)");
                }
                else
                {
                    WriteLog("TorvoLor", "Log", "WriteRegistryRestartPC_MSICenter", "Restart_PC registry is already existed.(MSI Center)");
                }
            }
            catch (Exception ex)
            {
                WriteLog("TorvoLor", "Exception", "WriteRegistryRestartPC_MSICenter", ex.ToString());
            }
        }

        /// <summary>
        /// Same create-if-missing rule, but this key path has no WOW6432Node segment; it is also
        /// the only key that neither the existence checks nor DeleteRegistryRestartPC consult.
        /// </summary>
        void WriteRegistryRestartPC_MSICenter2()
        {
            try
            {
                RegistryKey registryLocalMachine;
                registryLocalMachine = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MSI\MSI Center_V2\Component\SDK", true);
                if (registryLocalMachine == null)
                    return;

                Object valueRestartPC = registryLocalMachine.GetValue("Restart_PC");
                if (valueRestartPC == null)
                {
                    registryLocalMachine.SetValue("Restart_PC", 1, RegistryValueKind.DWord);
                    WriteLog("TorvoLor", "Log", "WriteRegistryRestartPC_MSICenter2", "Restart_PC registry has been created.(MSI Center 2)");
                }
                else
                {
                    WriteLog("TorvoLor", "Log", "WriteRegistryRestartPC_MSICenter2", "Restart_PC registry is already existed.(MSI Center 2)");
                }
            }
            catch (Exception ex)
            {
                WriteLog("TorvoLor", "Exception", "WriteRegistryRestartPC_MSICenter2", ex.ToString());
            }
        }


        /// <summary>
        /// Removes the value from at most one key: the MSI Center key is tried first, and the One
        /// Dragon Center key only when the first has no value. It returns false when neither key
        /// holds Restart_PC.
        /// </summary>
        bool DeleteRegistryRestartPC()
        {
            bool bResult = false;

            if (RegistryRestartPCExisted_MSICenter())
                bResult = DeleteRegistryRestartPC_MSICenter();
            else if (RegistryRestartPCExisted_OneDragonCenter())
                bResult = DeleteRegistryRestartPC_OneDragonCenter();

            return bResult;
        }


        /// <summary>
        /// A missing key makes OpenSubKey return null, and the DeleteValue call then throws; a
        /// missing value also throws. Both cases are logged and give false. After a delete, the
        /// value is read back, and true means it is gone.
        /// </summary>
        bool DeleteRegistryRestartPC_OneDragonCenter()
        {
            try
            {
                RegistryKey registryLocalMachine;
                registryLocalMachine = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\MSI\One Dragon Center\Component\SDK", true);

                registryLocalMachine.DeleteValue("Restart_PC");

                Object valueRestartPC = registryLocalMachine.GetValue("Restart_PC");
                if (valueRestartPC == null)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                WriteLog("TorvoLor", "Exception", "DeleteRegistryRestartPC_OneDragonCenter", ex.ToString());

                return false;
            }
        }


        /// <summary>
        /// Same delete-then-verify sequence as DeleteRegistryRestartPC_OneDragonCenter, against the
        /// MSI Center key.
        /// </summary>
        bool DeleteRegistryRestartPC_MSICenter()
        {
            try
            {
                RegistryKey registryLocalMachine;
                registryLocalMachine = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\MSI\MSI Center\Component\SDK", true);

                registryLocalMachine.DeleteValue("Restart_PC");

                Object valueRestartPC = registryLocalMachine.GetValue("Restart_PC");
                if (valueRestartPC == null)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                WriteLog("TorvoLor", "Exception", "DeleteRegistryRestartPC_MSICenter", ex.ToString());

                return false;
            }
        }


        /// <summary>
        /// The single | evaluates both probes even when the first is true, so both keys are always
        /// opened; the result is true if either holds the value.
        /// </summary>
        bool RegistryRestartPCExisted()
        {
            bool bExists_OneDragonCenter = RegistryRestartPCExisted_OneDragonCenter();
            bool bExists_MSICenter = RegistryRestartPCExisted_MSICenter();

            if (bExists_OneDragonCenter | bExists_MSICenter)
                return true;
            else
                return false;
        }


        /// <summary>
        /// Reports only whether the value is present, not what it holds. The key is opened writable
        /// even though it is only read, so an access failure is caught and treated the same as an
        /// absent value.
        /// </summary>
        bool RegistryRestartPCExisted_OneDragonCenter()
        {
            try
            {
                RegistryKey registryLocalMachine;
                registryLocalMachine = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\MSI\One Dragon Center\Component\SDK", true);

                if (registryLocalMachine == null)
                    return false;

                Object valueRestartPC = registryLocalMachine.GetValue("Restart_PC");
                if (valueRestartPC == null)
                    return false;
                else
                    return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Same presence test as RegistryRestartPCExisted_OneDragonCenter, against the MSI Center
        /// key.
        /// </summary>
        bool RegistryRestartPCExisted_MSICenter()
        {
            try
            {
                RegistryKey registryLocalMachine;
                registryLocalMachine = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\MSI\MSI Center\Component\SDK", true);

                if (registryLocalMachine == null)
                    return false;

                Object valueRestartPC = registryLocalMachine.GetValue("Restart_PC");
                if (valueRestartPC == null)
                    return false;
                else
                    return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the folder of the assembly containing this class. The certificate files,
        /// TorvoLor.exe, IXTERIO.dll and the watcher path are all resolved relative to it.
        /// </summary>
        public static string GetExecutingDirectoryName()
        {

            String sExecutePath;

                String appLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;

                sExecutePath = Path.GetDirectoryName(appLocation);

            return sExecutePath;

        }

        private static void WriteEventLog(string sMessage)
        {
        }

        /// <summary>
        /// Order matters: the log is trimmed before anything is written, and the certificates are
        /// installed before the pipe server starts. CheckMSIAPCFG must run before the version
        /// branch because it sets NativeNamedPipeServer._wmiAcpiLib and decides whether that branch
        /// runs at all. Any exception skips the remaining steps and is swallowed, so the service
        /// still reports as started.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            try
            {
                // Deletes the log only when it is larger than 5 MiB (5,242,880 bytes); the
                // constructor has already applied a smaller threshold of 2,048,000 bytes.
                RemoveLogFile();


                InstallCertification();
                
                WriteLog("TorvoLor", "Log", "OnStart", "OnStart enter");

                // Start() is called with no argument, so startNamedPipeServer receives null; being
                // a background thread, it does not keep the process alive once the service stops.
                threadNamedPipeServer = new Thread(new ParameterizedThreadStart(startNamedPipeServer));
                threadNamedPipeServer.IsBackground = true;
                threadNamedPipeServer.Start();

                //虛擬WMI寫入
                WMI.loadWMI();
                WriteLog("TorvoLor", "Log", "OnStart", "Before WMI.writeWMI");
                
                // The returned bool is only logged; a false result does not change the rest of
                // start-up.
                bool ret= WMI.writeWMI(@"root\WMI", "MSI_Software", "Software", 0, "1");
                WriteLog("TorvoLor", "Log", "OnStart", "Service OnStart WMI.writeWMI: " + ret.ToString());

                // When CheckMSIAPCFG returns false, the whole Restart_PC logic is skipped and
                // OnStart goes straight on to TestReadingMSI_CPU.
                if (CheckMSIAPCFG())
                {
                    // Replaces the instance that CheckMSIAPCFG just stored in the same static
                    // field, so the pipe server ends up using this newer object.
                    NativeNamedPipeServer._wmiAcpiLib = new WmiAcpiLib2();
                    if (NativeNamedPipeServer._wmiAcpiLib != null)
                    {
                        WriteLog("TorvoLor", "Log", "OnStart", "wmiAcpiLib != null");

                        //Check msiapcfg.dll version
                        if (NativeNamedPipeServer._wmiAcpiLib.WmiMajorVersion >= 2)
                        {
                            //Step 1. Remove sys and dll file
                            DeleteKernCoreLib64();
                            // The two helper files are removed before the library is used for data
                            // reads, and the result of the deletion does not affect what follows.
                            WriteLog("TorvoLor", "Log", "OnStart", String.Format("wmiAcpiLib.WmiMajorVersion >= 2 , version:{0}", NativeNamedPipeServer._wmiAcpiLib.WmiMajorVersion));
                            
                            // Read Windows Logo enable flag                                                      
                            WmiAcpiLib2.InvokeResults results = NativeNamedPipeServer._wmiAcpiLib.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_Data, 0xD9, new byte[1] { 0x00 });
                            // One-byte buffer that carries the modified flag byte back through
                            // Set_Data.
                            byte[] inputData = new byte[1];
                            WriteLog("TorvoLor", "Log", "OnStart", "Get_Data : results.Flag:" + results.Flag.ToString());

                            // Only a Flag of exactly 1 counts as a successful read; Data[0] is
                            // read only in that case, and the write-back is skipped otherwise.
                            if (results.Flag == 1)
                            {
                                WriteLog("TorvoLor", "Log", "OnStart", "Get_Data : results.Data[0]:" + results.Data[0].ToString());

                                // Enable Windows Logo   
                                inputData[0] = (byte)(results.Data[0] | 0x01);

                                // inputData[0] is the byte read, ORed with 1. Bit 0 is forced on
                                // and all other bits are kept; for example, a read of 0x04 writes
                                // back 0x05, and a read of 0x05 writes the same value back.
                                WriteLog("TorvoLor", "Log", "OnStart", "Set_Data : Write back:" + inputData[0].ToString());

                                // Write Windows Logo enable flag     
                                WmiAcpiLib2.InvokeResults resultsWrite = NativeNamedPipeServer._wmiAcpiLib.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_Data, 0xD9, inputData);

                                // The Set_Data result is only logged; a failed write does not stop
                                // the flag from being published below.
                                WriteLog("TorvoLor", "Log", "OnStart", "Set_Data : results.Flag : " + resultsWrite.Flag.ToString());
                            }
                            else
                            {
                                //Read fail!
                                WriteLog("TorvoLor", "Log", "OnStart", "Get_Data failed!");
                            }

                            // Reached on every version 2 or later path, whether Get_Data or
                            // Set_Data succeeded or not.
                            WriteRegistryRestartPC();
                        }
                        else //Check msiapcfg.dll version fail: wmiAcpiLib.WmiMajorVersion < 2
                        {
                            // Older library: Restart_PC is created when the MSI_AP WMI class has
                            // instances. Otherwise it may be removed, but only for one specific
                            // board.
                            WriteLog("TorvoLor", "Log", "OnStart", "wmiAcpiLib.WmiMajorVersion < 2");

                            if (CheckMSIWMI())
                            {
                                WriteLog("TorvoLor", "Log", "OnStart", "CheckMSIWMI() passed");
                                WriteRegistryRestartPC();
                            }
                            else
                            {
                                //Check Prodect version
                                string keyName = @"HARDWARE\DESCRIPTION\System\BIOS";
                                // ReadRegistry returns "ERROR" for a missing key and "" for a
                                // missing value; neither matches the board name, so deletion is
                                // skipped in both cases.
                                String Model = ReadRegistry("LM", keyName, "BaseBoardProduct");

                                // The comparison upper-cases the registry value, so a lower-case
                                // spelling stored in the registry still matches.
                                if (Model.ToUpper() == "MS-182K")
                                {
                                    // The existence check comes first, so the delete result is
                                    // only logged when there was something to remove.
                                    if (RegistryRestartPCExisted())
                                    {
                                        if (DeleteRegistryRestartPC())
                                            WriteLog("TorvoLor", "Log", "OnStart", "WMI version < 2 && CheckMSIWMI failed => DeleteRegistryRestartPC succeed!");
                                        else
                                            WriteLog("TorvoLor", "Log", "OnStart", "WMI version < 2 && CheckMSIWMI failed => DeleteRegistryRestartPC failed!");
                                    }
                                }
                            }
                        }
                    }
                    else 
                    {
                        WriteLog("TorvoLor", "Log", "OnStart", "wmiAcpiLib == null");

                        // WMI version check
                        if (CheckMSIWMI())
                        {
                            // The flag is written before the success is logged, so the log line
                            // confirms that the write was attempted.
                            WriteRegistryRestartPC();
                            WriteLog("TorvoLor", "Log", "OnStart", "wmiAcpiLib == null && check MSI WMI passed!");
                        }
                        else
                        {
                            WriteLog("TorvoLor", "Log", "OnStart", "wmiAcpiLib == null && check MSI WMI failed!");
                        }
                    }
                }

                // Read CPU
                TestReadingMSI_CPU();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Installs the certificates in a fixed order. Each call catches its own errors, so a
        /// missing or unreadable file only skips that one certificate; the outer catch covers
        /// anything that still escapes.
        /// </summary>
        private void InstallCertification()
        {
            try
            {
                CheckAndInstallCertification(CertificateType.DigiCertAssuredIDRootCA);
                CheckAndInstallCertification(CertificateType.DigiCertTrustedG4CodeSigningRSA4096SHA3842021CA1);
                CheckAndInstallCertification(CertificateType.DigiCertTrustedRootG4);
                CheckAndInstallCertification(CertificateType.GlobalSignRootR1);
                CheckAndInstallCertification(CertificateType.GlobalSignRootR3);
                CheckAndInstallCertification(CertificateType.GlobalSignCodeSigningRootR45);
                CheckAndInstallCertification(CertificateType.GlobalSignGCCR45EVCodeSigningCA2020);
            }
            catch (Exception ex)
            {
                WriteLog("TorvoLor", "Exception", "InstallCertification", ex.ToString());
            }
        }

        /// <summary>
        /// Maps the enum value to an expected thumbprint and a file in the service folder, returns
        /// early if a certificate with that thumbprint is already in the local-machine Root store,
        /// and otherwise loads the file and adds it. The inner try logs load or store failures
        /// under the "Log" type; the outer try catches failures of the thumbprint lookup and logs
        /// them under a different function name.
        /// </summary>
        private void CheckAndInstallCertification(CertificateType certificateType)
        {
            try
            {
                // Both start empty, so an enum value without a case leaves thumbPrint empty; the
                // check below then treats it as already installed and no file is loaded.
                string thumbPrint = string.Empty;
                string certificatePath = string.Empty;

                switch (certificateType)
                {
                    case CertificateType.DigiCertAssuredIDRootCA:
                        thumbPrint = "0563B8630D62D75ABBC8AB1E4BDFB5A899B24D43";
                        certificatePath = "DigiCertAssuredIDRootCA.crt";
                        break;
                    case CertificateType.DigiCertTrustedRootG4:
                        thumbPrint = "A99D5B79E9F1CDA59CDAB6373169D5353F5874C6";
                        certificatePath = "Root-G4.cer";
                        break;
                    case CertificateType.DigiCertTrustedG4CodeSigningRSA4096SHA3842021CA1:
                        thumbPrint = "7B0F360B775F76C94A12CA48445AA2D2A875701C";
                        certificatePath = "DigiCertTrustedG4CodeSigningRSA4096SHA3842021CA1.crt";
                        break;
                    case CertificateType.GlobalSignRootR1:
                        thumbPrint = "B1BC968BD4F49D622AA89A81F2150152A41D829C";
                        certificatePath = "Root-R1.crt";
                        break;
                    case CertificateType.GlobalSignRootR3:
                        thumbPrint = "D69B561148F01C77C54578C10926DF5B856976AD";
                        certificatePath = "Root-R3.crt";
                        break;
                    case CertificateType.GlobalSignCodeSigningRootR45:
                        thumbPrint = "4C5D80D2CD06B1A493C49B2E9BED4A57C2F873E5";
                        certificatePath = "r3csr45cross2020.crt";
                        break;
                    case CertificateType.GlobalSignGCCR45EVCodeSigningCA2020:
                        thumbPrint = "C10BB76AD4EE815242406A1E3E1117FFEC743D4F";
                        certificatePath = "gsgccr45evcodesignca2020.crt";
                        break;
                }

                // The || is evaluated left to right, so IsCertificateInstalled also runs with an
                // empty thumbprint before the empty test is reached.
                if (IsCertificateInstalled(thumbPrint) || thumbPrint== string.Empty)
                {
                    WriteLog("TorvoLor", "Log", "CheckAndInstallCertification", string.Format("The certification,{0},thumbPrint:{1} is already installed.", certificateType, thumbPrint));
                    return;
                }

                try
                {
                    // Only the file name is stored per case; the folder comes from
                    // GetExecutingDirectoryName, so the .crt and .cer files must sit beside the
                    // assembly.
                    string fullCertificatePath = GetExecutingDirectoryName() + "\\" + certificatePath;

                    // Check if the certificate file exists
                    if (!File.Exists(fullCertificatePath))
                    {
                        WriteLog("TorvoLor", "Log", "CheckAndInstallCertification", "The certificate file " + fullCertificatePath + " does not exist.");
                        return;
                    }
                    // 新增日誌記錄
                    WriteLog("TorvoLor", "Log", "CheckAndInstallCertification", "certificatePath path :" + fullCertificatePath + " existed and ready to install");

                    // Load the certificate
                    X509Certificate2 certificate = new X509Certificate2(fullCertificatePath);

                    // Open the certificate store
                    using (X509Store store = new X509Store(StoreName.Root, StoreLocation.LocalMachine))
                    {
                        // Opening the local-machine Root store for writing needs administrative
                        // rights; an access failure is caught by the inner catch and logged as an
                        // installation failure.
                        store.Open(OpenFlags.ReadWrite);

                        // Add the certificate to the store
                        store.Add(certificate);

                        // 新增日誌記錄
                        WriteLog("TorvoLor", "Log", "CheckAndInstallCertification", string.Format("Successfully installed {0}.", certificateType));

                        // Close the store
                        store.Close();
                    }
                }
                catch (Exception ex)
                {
                    // Failures are recorded with the "Log" type rather than "Exception", so a
                    // search for exception lines will not find them.
                    WriteLog("TorvoLor", "Log", "CheckAndInstallCertification", string.Format("The certification,{0}, Installation failed : ", certificateType) + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                // The function name in this log line differs from the method name; it is the label
                // under which failures from the thumbprint lookup appear.
                WriteLog("TorvoLor", "Exception", "InstallCertificationDigiCert", ex.ToString());
            }
        }

        /// <summary>
        /// Spaces are removed and the text is upper-cased before the search, so an input such as
        /// "ab cd ef" is searched as "ABCDEF". The final argument, false, means expired or
        /// untrusted certificates still count as installed.
        /// </summary>
        public static bool IsCertificateInstalled(string thumbprint)
        {
            string normalizedThumbprint = thumbprint.Replace(" ", "").ToUpper();

            using (X509Store store = new X509Store(StoreName.Root, StoreLocation.LocalMachine))
            {
                store.Open(OpenFlags.ReadOnly);

                // The search covers the local-machine Root store only; a copy held in another
                // store or in the current-user store is not found and is reinstalled.
                X509Certificate2Collection foundCertificates = store.Certificates.Find(X509FindType.FindByThumbprint, normalizedThumbprint, false);

                store.Close();

                // 如果找到的证书数量大于0，则表示已安装
                return foundCertificates.Count > 0;
            }
        }

        /// <summary>
        /// Builds a delegate, stores it in NativeNamedPipeServer.WMIThread, and runs it on a new
        /// thread. The delegate connects to root\WMI, subscribes to every MSI_Event instance and
        /// stores the new watcher in NativeNamedPipeServer.WMIEventWatcher, wiring it to
        /// NativeNamedPipeServer.WMIEventWatcher_EventArrived. OnPowerEvent calls it when the
        /// system resumes.
        /// </summary>
        private static void StartWatcher()
        {
            WriteLog("TorvoLor", "Log", "StartWatcher", "Enter StartWatcher");

            // Start a thread to setup the WMI event watcher
            try
            {
                WriteLog("TorvoLor", "Log", "StartWatcher", "NativeNamedPipeServer.WMIThread == null");

                NativeNamedPipeServer.WMIThread = delegate ()
                {
                    try
                    {
                        // Setup the WMI event watcher
                        WriteLog("TorvoLor", "Log", "StartWatcher", "ready to setup wmi again");

                        // Selects every event of this class with no filter; choosing which ones to
                        // act on is left to the handler in NativeNamedPipeServer.
                        WqlEventQuery query = new WqlEventQuery("SELECT * FROM MSI_Event");
                        ManagementScope scope = new ManagementScope(@"\\.\root\WMI");
                        scope.Connect();
                        // The watcher is created and started only when Connect succeeds; a
                        // connection failure throws into the delegate's catch and only a log line
                        // remains.
                        if (scope.IsConnected)
                        {
                            NativeNamedPipeServer.WMIEventWatcher = new ManagementEventWatcher(scope, query);
                            NativeNamedPipeServer.WMIEventWatcher.EventArrived +=
                            new EventArrivedEventHandler(
                                NativeNamedPipeServer.WMIEventWatcher_EventArrived);
                            NativeNamedPipeServer.WMIEventWatcher.Start();
                        }

                    }
                    catch (Exception)
                    {
                        WriteLog("TorvoLor", "Exception", "StartWatcher", "ERR;Setup WMIEvent failed!");

                    }
                };

                // The thread ends once the watcher has been started; after that, events arrive on
                // the watcher's own threads rather than on this one.
                Thread th = new Thread(NativeNamedPipeServer.WMIThread) ;
                th.Start();
            }
            catch (Exception ex)
            {
                WriteLog("TorvoLor", "Exception", "StartWatcher", "Error starting watcher: " + ex.Message);
            }
        }
        // 新增事件處理器來處理系統喚醒事件
        protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus)
        {
            // Every power status is logged, but only ResumeSuspend triggers work; the base result
            // is always returned, so the notification is never refused.
            WriteLog("TorvoLor", "Log", "OnPowerEvent", "powerStatus : " + powerStatus.ToString());

            // Only resume from suspend rebuilds the watcher; other resume statuses such as
            // ResumeAutomatic are logged and otherwise ignored.
            if (powerStatus == PowerBroadcastStatus.ResumeSuspend)
            {
                WriteLog("TorvoLor", "Log", "OnPowerEvent", "System resumed. Restarting WMI watcher...");
                StartWatcher();
            }

            return base.OnPowerEvent(powerStatus);
        }

        /// <summary>
        /// Returns true when the MSI_AP class in root\WMI has at least one instance. A missing
        /// class or a query failure throws, is logged, and gives false, which callers treat the
        /// same as zero instances.
        /// </summary>
        private bool CheckMSIWMI()
        {
            try
            {
                ManagementObjectSearcher r = new ManagementObjectSearcher(@"root\WMI", "SELECT * FROM MSI_AP");
                // Count enumerates the whole result set, so the query has fully run by the time
                // the value is logged.
                int count = r.Get().Count;

                WriteLog("TorvoLor", "Log", "CheckMSIWMI", "Values Count :" + count.ToString());
                if (count > 0)
                {
                    WriteLog("TorvoLor", "Log", "CheckMSIWMI", "WMI 1 check passed");
                    return true;
                }
                else
                {
                    WriteLog("TorvoLor", "Log", "CheckMSIWMI", "WMI 1 check not passed");
                    return false;
                }
            }
            catch (Exception ex)
            {
                WriteLog("TorvoLor", "Exception", "CheckMSIWMI", ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Looks up this service's process id through Win32_Service, then terminates every
        /// Win32_Process whose ParentProcessID equals it. For example, with a service pid of 1200,
        /// any process with a parent pid of 1200 is terminated, while processes started by those
        /// children are not. Errors are rethrown to OnStop.
        /// </summary>
        private void KillServiceRelativeProcess()
        {
            try
            {
                ManagementScope oMs = new ManagementScope(@"\\.\root\cimv2");
                oMs.Connect();

                // The service is matched by Program.serviceName, not by the ServiceName set in
                // InitializeComponent, so the two must agree for this lookup to find the running
                // process.
                SelectQuery oQuery = new SelectQuery("Select ProcessId from Win32_Service where Name ='" + Program.serviceName + "'");
                using (ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, oQuery))
                {
                    foreach (ManagementObject oManObj in oSearcher.Get())
                    {
                        // Win32_Service reports ProcessId as an unsigned 32-bit value, which is
                        // why the cast is to UInt32; a stopped service reports 0.
                        UInt32 uPid = (UInt32)oManObj["ProcessId"];
                        SelectQuery allProcessQuery = new SelectQuery("Select * from Win32_process");
                        using (ManagementObjectSearcher allProcessSearcher = new ManagementObjectSearcher(oMs, allProcessQuery))
                        {

                            ManagementObjectCollection collection = allProcessSearcher.Get();
                            // If the process list comes back empty, this service entry is skipped
                            // and the next one is examined.
                            if (collection.Count <= 0)
                            {
                                continue;
                            }
                            foreach (ManagementObject item in collection)
                            {
                                //返回父進程id
                                UInt32 ppid = (UInt32)item["ParentProcessID"];
                                // Only direct children are matched; a child whose parent has
                                // already exited keeps its stale ParentProcessID and could match
                                // if that pid has been reused.
                                if (uPid == ppid)
                                    item.InvokeMethod("Terminate", null);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        private void startInstallService()
        {
        }

        /// <summary>
        /// NativeNamedPipeServer.Run blocks for as long as the server loop runs, so the "Leave"
        /// line is written only when that loop returns; the thread argument is ignored.
        /// </summary>
        private void startNamedPipeServer(Object arg)
        {

            WriteLog("TorvoLor", "Log", "startNamedPipeServer", "startNamedPipeServer Enter");

            //This is like  MFC WindProc loop
            NativeNamedPipeServer.Run();

            WriteLog("TorvoLor", "Log", "startNamedPipeServer", "startNamedPipeServer Leave");
        }


        /// <summary>
        /// The pipe thread is aborted before the children are terminated. If the thread field is
        /// null or KillServiceRelativeProcess rethrows, the catch handles it, and any step after
        /// the one that failed is skipped.
        /// </summary>
        protected override void OnStop()
        {
            try
            {
                WriteEventLog("OnStop start");
                threadNamedPipeServer.Abort();
                KillServiceRelativeProcess();
                WriteEventLog("OnStop end");
            }
            catch (Exception ex)
            {
                WriteEventLog("OnStop error : " + ex.ToString());
            }
        }

        protected override void OnShutdown()
        {
            WriteEventLog("Service OnShutdown enter");
            WriteEventLog("Service OnShutdown end");
        }

        /// <summary>
        /// Fires when ServiceInstall.exe is deleted from the service folder. If the service named
        /// Program.serviceName is installed, it is stopped when running and then uninstalled;
        /// errors are caught.
        /// </summary>
        private void fileSystemWatcher_Deleted(object sender, FileSystemEventArgs e)
        {
            try
            {
                if (ServiceInstallerSCM.ServiceIsInstalled(Program.serviceName))
                {                    
                    if(ServiceInstallerSCM.GetServiceStatus(Program.serviceName) == ServiceState.Running)
                        ServiceInstallerSCM.StopService(Program.serviceName);
                    ServiceInstallerSCM.Uninstall(Program.serviceName);
                }
                
            }
            catch (Exception ex)
            {
                WriteEventLog("fileSystemWatcher_Deleted error:" + ex.Message);
            }
        }

        /// <summary>
        /// Appends one timestamped line to foundation_service_log.txt beside the assembly. Unlike
        /// WriteLog, it does not catch exceptions, so a failed write reaches the caller.
        /// </summary>
        private void WriteServiceLog(string sLog)
        {
            // Clears the cached time-zone data so that DateTime.Now reflects time-zone changes
            // made while the service has been running.
            TimeZoneInfo.ClearCachedData();
            sLog = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " " + sLog;

            using (StreamWriter writer = new StreamWriter(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\foundation_service_log.txt", true))
            {
                writer.WriteLine(sLog);
            }
        }

        /// <summary>
        /// Stores a new ACPI library in NativeNamedPipeServer._wmiAcpiLib and returns true in four
        /// cases: the library reports major version 2 or later; msiapcfg.dll in the 32-bit system
        /// folder is newer than a fixed cutoff and the WmiAcpi MofImagePath value names it; an
        /// older file is byte-identical to the copy beside the entry assembly; or the file differs
        /// and the copy is pushed with xcopy. Every other path, including any exception, returns
        /// false.
        /// </summary>
        private bool CheckMSIAPCFG()
        {
            try
            {
                //3.2) Try to initial MSIAP WMI library
                NativeNamedPipeServer._wmiAcpiLib = new WmiAcpiLib2();
                if (NativeNamedPipeServer._wmiAcpiLib != null)
                {
                    //Check msiapcfg.dll version
                    if (NativeNamedPipeServer._wmiAcpiLib.WmiMajorVersion >= 2)
                    {
                        WriteLog("TorvoLor", "Log", "CheckMSIAPCFG", "NativeNamedPipeServer._wmiAcpiLib.WmiMajorVersion >= 2");

                        return true;
                    }
                    else
                    {
                        // SystemX86 resolves to the 32-bit system folder, which is SysWOW64 on
                        // 64-bit Windows and System32 on 32-bit Windows.
                        String TargetDllFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.SystemX86), "msiapcfg.dll");
                        WriteLog("TorvoLor", "Log", "CheckMSIAPCFG", "msiapcfg.dll path : " + TargetDllFile);

                        // Check msiapcfg.dll existed
                        if (File.Exists(TargetDllFile))
                        {
                            WriteLog("TorvoLor", "Log", "CheckMSIAPCFG", "msiapcfg.dll is existed!");
                            // The file version and the CRC are only written to the log; neither
                            // affects which branch is taken.
                            string version = FileVersionInfo.GetVersionInfo(TargetDllFile).FileVersion;
                            string crc = GetCRC32(TargetDllFile);

                            WriteLog("TorvoLor", "Log", "CheckMSIAPCFG", "msiapcfg.dll version : " + version);
                            WriteLog("TorvoLor", "Log", "CheckMSIAPCFG", "msiapcfg.dll CRC : " + crc);

                            // It's an existed legal file, Check Registry Key: \HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\WmiAcpi => MofImagePath
                            FileInfo fileInfo = new FileInfo(TargetDllFile);
                            // Files created on or after the cutoff are judged only by the registry
                            // value that follows; older files are judged by a byte-for-byte
                            // comparison with the bundled copy.
                            if (fileInfo.CreationTime >= new DateTime(2020,5,19))
                            {
                                WriteLog("TorvoLor", "Log", "CheckMSIAPCFG", "msiapcfg.dll is legal!");

                                // Opened read-only; when the key is missing, only the log line
                                // below records it, and the GetValue call that follows throws into
                                // the outer catch, which returns false.
                                RegistryKey _Service = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\WmiAcpi");
                                if (_Service == null)
                                {
                                    WriteLog("TorvoLor", "Log", "CheckMSIAPCFG", @"SYSTEM\CurrentControlSet\Services\WmiAcpi key is not existed!");
                                }
                                else
                                {
                                    WriteLog("TorvoLor", "Log", "CheckMSIAPCFG", @"SYSTEM\CurrentControlSet\Services\WmiAcpi key is existed!");
                                }

                                // Get value
                                Object str = _Service.GetValue("MofImagePath");

                                // Only a value that exists moves on to the path comparison; a
                                // missing value is logged and leads to false.
                                if (str != null)
                                {
                                    WriteLog("TorvoLor", "Log", "CheckMSIAPCFG", "Value MofImagePath key is existed!  Value - " + str.ToString());

                                    // The stored string is compared as it stands, without
                                    // expanding environment variables, against two accepted
                                    // spellings: the resolved path, and the literal
                                    // %windir%\sysWOW64 form.
                                    if (str.ToString().IgnoreCaseEquals(TargetDllFile) || str.ToString().IgnoreCaseEquals(@"%windir%\sysWOW64\msiapcfg.dll"))
                                    {
                                        WriteLog("TorvoLor", "Log", "CheckMSIAPCFG", "Value MofImagePath key is existed!");

                                        return true;
                                    }
                                    else
                                    {
                                        WriteLog("TorvoLor", "Log", "CheckMSIAPCFG", @"The value of registry ""SYSTEM\CurrentControlSet\Services\WmiAcpi\MofImagePath"" is incorrect.");
                                    }
                                }
                                else
                                {
                                    WriteLog("TorvoLor", "Log", "CheckMSIAPCFG", @"Missing registry ""SYSTEM\CurrentControlSet\Services\WmiAcpi\MofImagePath""");
                                }
                            }
                            else
                            {
                                // Both files are read fully into memory. If the bundled copy
                                // beside the entry assembly is missing, ReadAllBytes throws and
                                // the method returns false through the outer catch.
                                byte[] excuting_file_bytes = File.ReadAllBytes(TargetDllFile);
                                byte[] assembly_file_bytes = File.ReadAllBytes(System.IO.Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "msiapcfg.dll"));
                                // The length test short-circuits, so SequenceEqual only runs for
                                // files of equal size.
                                if (excuting_file_bytes.Length == assembly_file_bytes.Length && excuting_file_bytes.SequenceEqual(assembly_file_bytes))
                                {
                                    WriteLog("TorvoLor", "Log", "CheckMSIAPCFG", "exist Correct File");
                                    return true;
                                }
                                else
                                {
                                    WriteLog("TorvoLor", "Log", "CheckMSIAPCFG", "The file \"" + TargetDllFile + "\" is outdated or different from original.");

                                    // This is the same bundled file that was just read for the
                                    // comparison, resolved from the entry assembly's folder.
                                    String UpdateDllFile = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "msiapcfg.dll");
                                    // TargetDllFile now holds the folder, not the file, so xcopy
                                    // copies msiapcfg.dll into it under its own name.
                                    TargetDllFile = Environment.GetFolderPath(Environment.SpecialFolder.SystemX86);

                                    // Copy 
                                    if (File.Exists(UpdateDllFile))
                                    {
                                        // The copy is launched with /y and /r, which overwrite
                                        // without prompting and replace read-only files; true is
                                        // returned after the wait without checking xcopy's exit
                                        // code.
                                        XcopyFile(UpdateDllFile, TargetDllFile);

                                        WriteLog("TorvoLor", "Log", "CheckMSIAPCFG", "Copy msiapcfg.dll finished!");

                                        return true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            WriteLog("TorvoLor", "Log", "CheckMSIAPCFG", "Missing file " + TargetDllFile);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog("TorvoLor", "Exception", "CheckMSIAPCFG", "CheckMSIAPCFG exception : " + ex.ToString());
            }

            // Reached by every path that does not return early, including a version below 2 with
            // the file missing, a wrong registry value, or a missing bundled copy.
            return false;
        }

        /// <summary>
        /// Appends one line to the fixed log file, opening and closing it on each call. A line
        /// looks like "yyyy/MM/dd HH:mm:ss.fff,TorvoLor,Log,OnStart,OnStart enter". Every exception
        /// is swallowed, so logging never throws into callers, and a write that fails, for example
        /// while another thread holds the file, is silently lost.
        /// </summary>
        public static void WriteLog(string sModule, string sLogType, string sFunction, string sLog)
        {
            try
            {
                // Cleared on every call so that timestamps follow a time-zone change without a
                // service restart.
                TimeZoneInfo.ClearCachedData();
                // An empty message writes a bare "\n" followed by the line terminator, which
                // produces blank lines; WriteHardwareInfoToLog uses this to separate sessions.
                if (sLog == "")
                    sLog = "\n";
                else
                    sLog = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + "," + sModule + "," + sLogType + "," + sFunction + "," + sLog;

                // This is the same path as m_sLogFile, written as a literal; a missing folder
                // makes the constructor throw into the empty catch.
                using(StreamWriter writer = new StreamWriter(@"C:\ProgramData\MSI\NoteBook\MSI NBFoundation Service" + @"\TorvoLor_Log.txt", true))
                {
                    writer.WriteLine(sLog);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Reads CPU temperature and fan-percentage values into two semicolon-separated strings.
        /// Only success or failure is logged; the strings are neither logged nor returned. A reply
        /// with too few bytes throws IndexOutOfRangeException, which is caught and logged as a
        /// failed read.
        /// </summary>
        private void TestReadingMSI_CPU()
        {
            try
            {
                string strMSI_CPU;
                string strMSI_CPU_Percentage;

                strMSI_CPU = "";
                strMSI_CPU_Percentage = "";

                // A private library instance, separate from the one stored in
                // NativeNamedPipeServer._wmiAcpiLib, used only for this probe.
                WmiAcpiLib2 wmiAcpiLib = new WmiAcpiLib2();

                // WMI version check
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\WMI", "SELECT * FROM MSI_CPU");

                // Position counter for the WMI enumeration; the pre-version-2 path maps positions
                // to fields through the Fan constants.
                int i = 0;
                if (wmiAcpiLib.WmiMajorVersion >= 2)
                {
                    // Builds the first string from reply bytes 0 and 3 to 7, so the reply must
                    // hold at least 8 bytes; bytes 1 and 2 are skipped.
                    WmiAcpiLib2.InvokeResults results = wmiAcpiLib.InvokeWmiMethod(WmiAcpiLib2.Methods.Invoke_A0, 1, new byte[3] { 0x00, 0x00, 0x00 });
                    // Both checks must pass: the call itself has to succeed, and the reply must
                    // carry a positive Flag.
                    if (results.InvokeMethodResult && results.Flag > 0)
                    {
                        strMSI_CPU = strMSI_CPU + results.Data[0].ToString() + ";";
                        strMSI_CPU = strMSI_CPU + results.Data[3].ToString() + ";";
                        strMSI_CPU = strMSI_CPU + results.Data[4].ToString() + ";";
                        strMSI_CPU = strMSI_CPU + results.Data[5].ToString() + ";";
                        strMSI_CPU = strMSI_CPU + results.Data[6].ToString() + ";";
                        strMSI_CPU = strMSI_CPU + results.Data[7].ToString() + ";";
                    }
                    // Builds the second string from reply bytes 1 to 6, so this reply must hold at
                    // least 7 bytes.
                    WmiAcpiLib2.InvokeResults results2 = wmiAcpiLib.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_CPUFan_Percentage, 1, new byte[3] { 0x00, 0x00, 0x00 });
                    if (results2.InvokeMethodResult && results2.Flag > 0)
                    {
                        strMSI_CPU_Percentage = strMSI_CPU_Percentage + results2.Data[1].ToString() + ";";
                        strMSI_CPU_Percentage = strMSI_CPU_Percentage + results2.Data[2].ToString() + ";";
                        strMSI_CPU_Percentage = strMSI_CPU_Percentage + results2.Data[3].ToString() + ";";
                        strMSI_CPU_Percentage = strMSI_CPU_Percentage + results2.Data[4].ToString() + ";";
                        strMSI_CPU_Percentage = strMSI_CPU_Percentage + results2.Data[5].ToString() + ";";
                        strMSI_CPU_Percentage = strMSI_CPU_Percentage + results2.Data[6].ToString() + ";";
                    }
                }
                else
                {
                    i = 0;
                    // The mapping depends entirely on the order in which WMI returns the
                    // instances; for example, the fifth instance (position 4) supplies the first
                    // temperature value.
                    foreach (ManagementObject queryObj in searcher.Get())
                    {
                        switch (i)
                        {
                            case FanTemperature1:
                                strMSI_CPU = strMSI_CPU + queryObj["CPU"].ToString() + ";";
                                break;
                            case FanTemperature2:
                                strMSI_CPU = strMSI_CPU + queryObj["CPU"].ToString() + ";";
                                break;
                            case FanTemperature3:
                                strMSI_CPU = strMSI_CPU + queryObj["CPU"].ToString() + ";";
                                break;
                            case FanTemperature4:
                                strMSI_CPU = strMSI_CPU + queryObj["CPU"].ToString() + ";";
                                break;
                            case FanTemperature5:
                                strMSI_CPU = strMSI_CPU + queryObj["CPU"].ToString() + ";";
                                break;
                            case FanTemperature6:
                                strMSI_CPU = strMSI_CPU + queryObj["CPU"].ToString() + ";";
                                break;
                            case FanCPUT1Percentage:
                                // This case assigns rather than appends, so position 11 restarts
                                // the percentage string; the five positions after it append to it.
                                strMSI_CPU_Percentage = queryObj["CPU"].ToString() + ";";
                                break;
                            case FanCPUT2Percentage:
                                strMSI_CPU_Percentage = strMSI_CPU_Percentage + queryObj["CPU"].ToString() + ";";
                                break;
                            case FanCPUT3Percentage:
                                strMSI_CPU_Percentage = strMSI_CPU_Percentage + queryObj["CPU"].ToString() + ";";
                                break;
                            case FanCPUT4Percentage:
                                strMSI_CPU_Percentage = strMSI_CPU_Percentage + queryObj["CPU"].ToString() + ";";
                                break;
                            case FanCPUT5Percentage:
                                strMSI_CPU_Percentage = strMSI_CPU_Percentage + queryObj["CPU"].ToString() + ";";
                                break;
                            case FanCPUT6Percentage:
                                strMSI_CPU_Percentage = strMSI_CPU_Percentage + queryObj["CPU"].ToString() + ";";
                                break;
                        }
                        // Advances the counter for every instance, including those that match no
                        // case, so the skipped positions still count.
                        i++;
                    }
                }

                // Written whenever no exception occurred, even if neither library call returned
                // data.
                WriteLog("TorvoLor", "Log", "TestReadingMSI_CPU", "Reading MSI_CPU success!");
            }
            catch (Exception ex)
            {
                //Write log
                WriteLog("TorvoLor", "Exception", "TestReadingMSI_CPU", "Reading MSI_CPU failed!" + ex.ToString());
            }
        }

        /// <summary>
        /// Creates the log folder if needed and deletes the log once it reaches 2,048,000 bytes
        /// (2048 × 1000, which is less than 2 MiB). All errors are ignored.
        /// </summary>
        private void PrepareLogFile()
        {
            try
            {
                if (!Directory.Exists(m_sLogFolder))
                    Directory.CreateDirectory(m_sLogFolder);

                if (File.Exists(m_sLogFile))
                {
                    FileInfo LogFileInfo = new FileInfo(m_sLogFile);
                    if (LogFileInfo.Length >= 2048 * 1000)
                    {
                        File.Delete(m_sLogFile);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Writes a blank line and a separator, then the board, product name, BIOS and EC versions,
        /// and the file versions of TorvoLor.exe and IXTERIO.dll. Registry failures show up as
        /// "ERROR" or as an empty value; a missing executable or DLL throws, is logged, and leaves
        /// out the closing separator.
        /// </summary>
        private void WriteHardwareInfoToLog()
        {
            try
            {
                // The empty message becomes a blank line in WriteLog, which separates this session
                // from earlier entries.
                WriteLog("TorvoLor", "Log", "WriteHardwareInfoToLog", "");
                WriteLog("TorvoLor", "Log", "WriteHardwareInfoToLog", "**************************************************");

                string keyName = @"HARDWARE\DESCRIPTION\System\BIOS";
                String Model = ReadRegistry("LM", keyName, "BaseBoardProduct");
                WriteLog("TorvoLor", "Log", "WriteHardwareInfoToLog", "Model : " + Model);

                string SystemProductName = ReadRegistry("LM", keyName, "SystemProductName");
                WriteLog("TorvoLor", "Log", "WriteHardwareInfoToLog", "Marketing Name : " + SystemProductName);

                // BIOS Version
                string biosVersion = ReadRegistry("LM", keyName, "BIOSVersion");
                WriteLog("TorvoLor", "Log", "WriteHardwareInfoToLog", "BIOSVersion : " + biosVersion);

                // EC Version
                string ecVersion = ReadRegistry("CU", @"Software\Wow6432Node\MSI\MSI HELP DESK\Live Update", "EC_Version");
                // The EC version was read from HKEY_CURRENT_USER, which for a service is the hive
                // of its own account, not that of the signed-in user.
                WriteLog("TorvoLor", "Log", "WriteHardwareInfoToLog", "EC_Version : " + ecVersion);
                
                
                // Looked up by a fixed file name in the service folder; if the executable has been
                // renamed, GetVersionInfo throws and the remaining lines are skipped.
                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(GetExecutingDirectoryName() + "\\TorvoLor.exe");
                String strAPPVersion = myFileVersionInfo.FileVersion;
                WriteLog("TorvoLor", "Log", "WriteHardwareInfoToLog", "TorvoLor Version : " + strAPPVersion);

                myFileVersionInfo = FileVersionInfo.GetVersionInfo(GetExecutingDirectoryName() + "\\IXTERIO.dll");
                String strMSIWMIACPI = myFileVersionInfo.FileVersion;
                WriteLog("TorvoLor", "Log", "WriteHardwareInfoToLog", "IXTERIO.dll Version : " + strMSIWMIACPI);
              

                WriteLog("TorvoLor", "Log", "WriteHardwareInfoToLog", "**************************************************");
            }
            catch (Exception ex)
            {
                WriteLog("TorvoLor", "Exception", "WriteHardwareInfoToLog", ex.ToString());
            }
        }

        /// <summary>
        /// sRoot selects the hive, "LM" or "CU"; any other text leaves rkRoot null. The result is
        /// "ERROR" for a missing key, an unknown root or an exception; "" for a missing value; and
        /// the value's ToString() otherwise. For example, a missing BaseBoardProduct value under an
        /// existing BIOS key gives "".
        /// </summary>
        private static String ReadRegistry(String sRoot, String sKeyName, String sValueName)
        {
            String sResult = "";

            try
            {
                RegistryKey rkRoot = null;

                switch (sRoot)
                {
                    case "LM":
                        rkRoot = Registry.LocalMachine.OpenSubKey(sKeyName);
                        break;

                    case "CU":
                        rkRoot = Registry.CurrentUser.OpenSubKey(sKeyName);
                        break;
                }

                // A null key gives "ERROR", while a present key with a missing value keeps the
                // initial "", so callers can tell the two cases apart.
                if (rkRoot != null)
                {
                    Object objValue = rkRoot.GetValue(sValueName);

                    if (objValue != null)
                    {
                        sResult = objValue.ToString();
                    }
                }
                else
                {
                    sResult = "ERROR";
                }
            }
            catch (Exception ex)
            {
                sResult = "ERROR";
                WriteLog("TorvoLor", "Exception", "ReadRegistry", "Read " + sKeyName + @"\" + sValueName + " error : " + ex.ToString());
            }

            return sResult;
        }

        /// <summary>
        /// Runs xcopy with /y (no overwrite prompt) and /r (overwrite read-only files), and blocks
        /// until it exits. The exit code is not checked; only a failure to start the process is
        /// logged.
        /// </summary>
        private void XcopyFile(string SourceFilePath, string TargetFilePath)
        {
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.CreateNoWindow = false;
            psi.UseShellExecute = false;
            psi.FileName = @"xcopy";
            psi.WindowStyle = ProcessWindowStyle.Hidden;
            // Both paths are wrapped in double quotes so that folders containing spaces reach
            // xcopy as single arguments.
            psi.Arguments = "\"" + SourceFilePath + "\" \"" + TargetFilePath + "\" /y /r";

            try
            {
                using (Process exep = System.Diagnostics.Process.Start(psi))
                {
                    exep.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                WriteLog("TorvoLor", "Exception", "XcopyFile", ex.ToString());
            }
        }

        /// <summary>
        /// Copies a whole directory tree: /e includes subfolders, even empty ones, /y suppresses
        /// prompts, and /I treats the destination as a folder when it does not exist. Like
        /// XcopyFile, it waits for xcopy and ignores its exit code.
        /// </summary>
        private void ProcessXcopy(string SolutionDirectory, string TargetDirectory)
        {
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.CreateNoWindow = false;
            psi.UseShellExecute = false;
            psi.FileName = @"xcopy";
            psi.WindowStyle = ProcessWindowStyle.Hidden;
            psi.Arguments = "\"" + SolutionDirectory + "\" \"" + TargetDirectory + "\" /e /y /I";

            try
            {
                using (Process exep = System.Diagnostics.Process.Start(psi))
                {
                    exep.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                WriteLog("TorvoLor", "Exception", "ProcessXcopy", ex.ToString());
            }
        }

        /// <summary>
        /// Hashes the file, writes the hash as lowercase hex, then reverses the string and swaps
        /// each adjacent character pair, which together reverse the byte order. For example, a hex
        /// string of "1a2b3c4d" reverses to "d4c3b2a1", and the pair swap gives "4d3c2b1a", so the
        /// result is "0x4d3c2b1a". Any error, including the file being open elsewhere, since
        /// FileShare.None is requested, returns "".
        /// </summary>
        private string GetCRC32(string strUploadFilePath)
        {
            try
            {
                CRC32 crc32 = new CRC32();

                string hash = String.Empty;
                using (FileStream fs = File.Open(strUploadFilePath, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    // Each byte becomes exactly two hex digits, so the string always has an even
                    // length, which SwitchStringPosition relies on.
                    foreach (byte b in crc32.ComputeHash(fs)) hash += b.ToString("x2").ToLower();
                    fs.Close();
                }
                // Reversing the whole string also reverses the two digits within each byte; the
                // pair swap on the next line puts them back in order.
                hash = ReverseString(hash);
                hash = SwitchStringPosition(hash);
                return "0x" + hash;
            }
            catch (Exception)
            {
                return "";
            }
        }

        private static string ReverseString(string s)
        {
            char[] charArray = s.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }

        /// <summary>
        /// Swaps characters 0 and 1, 2 and 3, and so on; for example, "d4c3" becomes "4d3c". An
        /// odd-length input throws ArgumentOutOfRangeException on its final character.
        /// </summary>
        private string SwitchStringPosition(string s)
        {
            string sResult = "";
            for (int i = 0; i < s.Length; i = i + 2)
            {
                string strTemp1 = "";
                string strTemp2 = "";
                strTemp1 = s.Substring(i, 1);
                strTemp2 = s.Substring(i + 1, 1);
                sResult = sResult + strTemp2 + strTemp1;
            }

            return sResult;
        }

        /// <summary>
        /// Deletes the fixed log file only when it is strictly larger than 5 × 1024 × 1024 =
        /// 5,242,880 bytes. Any error is ignored so that OnStart continues.
        /// </summary>
        private void RemoveLogFile()
        {
            try
            {
                string strLog = @"C:\ProgramData\MSI\NoteBook\MSI NBFoundation Service" + @"\TorvoLor_Log.txt";

                if (File.Exists(strLog))
                {
                    FileInfo Log_fileInfo = new FileInfo(strLog);
                    if (Log_fileInfo.Length > (5 * 1024 * 1024))
                        File.Delete(strLog);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Deletes KernCoreLib64.dll and then KernCoreLib64.sys from the assembly's folder,
        /// skipping any that are absent. If the first deletion throws, the second is not attempted,
        /// and the error is logged.
        /// </summary>
        private void DeleteKernCoreLib64()
        {
            try
            {
                string strDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string strDll = strDir + "\\KernCoreLib64.dll";
                string strSys = strDir + "\\KernCoreLib64.sys";

                if (File.Exists(strDll))
                {
                    File.Delete(strDll);
                    WriteLog("TorvoLor", "Log", "DeleteKernCoreLib64", "KernCoreLib64.dll was deleted");
                }

                if (File.Exists(strSys))
                {
                    File.Delete(strSys);
                    WriteLog("TorvoLor", "Log", "DeleteKernCoreLib64", "KernCoreLib64.sys was deleted");
                }
            }
            catch (Exception ex)
            {
                //Writ log
                WriteLog("TorvoLor", "Exception", "DeleteKernCoreLib64", ex.ToString());
            }
        }
        /// <summary> 
        /// 清除所有正在使用的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose( bool disposing )
        {
            // components is only disposed when it is non-null and disposing is true; the base
            // class is always called afterwards.
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.fileSystemWatcher = new System.IO.FileSystemWatcher();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher)).BeginInit();
            this.fileSystemWatcher.EnableRaisingEvents = true;
            this.fileSystemWatcher.Deleted += new System.IO.FileSystemEventHandler(this.fileSystemWatcher_Deleted);
            // 
            // Service1
            // 
            this.ServiceName = "Service1";
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher)).EndInit();

        }

        #endregion

    }
}
