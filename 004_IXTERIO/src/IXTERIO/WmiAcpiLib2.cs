using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using Microsoft.Win32;

namespace IXTERIO
{
    /// <summary>
    /// Calls the firmware's ACPI-WMI methods in root\WMI. A call sends one byte package, the
    /// index followed by the input data, and gets one back: a flag byte (above 0 when the
    /// firmware took the call) followed by the data, at least as long as the input data.
    /// </summary>
    public class WmiAcpiLib2
    {
        // Each member is the name of the WMI method it calls; nothing in the code gives numbers, so they are numbered in order.
        public enum Methods
        {
            BIOS_FEATURES_GET,
            Call_PELRAVEL_Utility_Function,
            E_WriteEC,
            F_GetFeatures,
            Get_AP,
            Get_CPUFan_Percentage,
            Get_Data,
            Get_Device,
            Get_EC,
            Get_EC2,
            Get_EC_Value,
            Get_Fan,
            Get_Temp,
            Get_Thermal,
            Get_WMIMethod_CPU_Info,
            Get_WMIMethod_GPU_Info,
            Get_fan_adv,
            Get_system_information,
            Get_thermal,
            I_GetKBDColor,
            I_GetSystemInfo,
            Invoke_A0,
            Keyboard_LED_Backlight_GET,
            MM_Get_Modern_Standby_Value,
            MM_Set_Modern_Standby_Value,
            MSI_ReadSPI,
            MSI_WriteSPI,
            RuyiCore_WriteEC,
            SYS_Config_ReadOnly_Get,
            Scenario_Set,
            Set_AP,
            Set_Data,
            Set_EC,
            Set_EC_Value,
            Set_Fan,
            Set_data_memory_address,
            Set_fan_adv,
            WMI0_METHOD_BACKLIGHT_CONTROL,
            WMI0_METHOD_SUPPORT_List
        }

        public class InvokeResults
        {
            /// <summary>
            /// True when the WMI call itself went through; Flag tells whether the firmware took it.
            /// </summary>
            public bool InvokeMethodResult;
            public byte Flag;
            public byte[] Data;
            public string Message = "";
        }

        private readonly ManagementScope scope = new ManagementScope(@"\\.\root\WMI");
        private readonly object callLock = new object();
        private Dictionary<string, ManagementObject> methodOwners;

        public WmiAcpiLib2()
        {
            WmiMajorVersion = ReadWmiMajorVersion();
        }

        /// <summary>
        /// Major file version of the MOF image that WmiAcpi loads (its MofImagePath, the file that
        /// Service1.CheckMSIAPCFG checks):
        /// 2 and up means the firmware is driven through the methods, below 2 through the older
        /// property classes (MSI_CPU, MSI_AP ...). 0 when the image is missing.
        /// </summary>
        public int WmiMajorVersion { get; }

        /// <summary>
        /// The embedded controller's firmware version and the firmware date, as Win32_BIOS reports
        /// them, e.g. "1.9 2021/05/25". Empty when WMI cannot tell.
        /// </summary>
        public string EcFwVersionAndDate
        {
            get
            {
                try
                {
                    using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\cimv2", "SELECT EmbeddedControllerMajorVersion, EmbeddedControllerMinorVersion, ReleaseDate FROM Win32_BIOS"))
                    {
                        foreach (ManagementObject bios in searcher.Get())
                        {
                            DateTime date = ManagementDateTimeConverter.ToDateTime((string)bios["ReleaseDate"]);
                            return string.Format("{0}.{1} {2:yyyy/MM/dd}", bios["EmbeddedControllerMajorVersion"], bios["EmbeddedControllerMinorVersion"], date);
                        }
                    }
                }
                catch (Exception)
                {
                }

                return "";
            }
        }

        public InvokeResults InvokeWmiMethod(Methods method, byte index, byte data)
        {
            return InvokeWmiMethod(method, index, new byte[] { data });
        }

        public InvokeResults InvokeWmiMethod(Methods method, byte index, byte[] data)
        {
            InvokeResults results = new InvokeResults { Data = new byte[data.Length] };
            string methodName = method.ToString();

            try
            {
                lock (callLock)
                {
                    ManagementObject owner = FindOwner(methodName);
                    if (owner == null)
                    {
                        results.Message = @"No class in root\WMI has the method " + methodName + ".";
                        return results;
                    }

                    byte[] package = new byte[data.Length + 1];
                    package[0] = index;
                    Array.Copy(data, 0, package, 1, data.Length);

                    ManagementBaseObject inParams = owner.GetMethodParameters(methodName);
                    SetPackage(inParams, package);
                    byte[] reply = GetPackage(owner.InvokeMethod(methodName, inParams, null));

                    results.InvokeMethodResult = true;
                    if (reply.Length > 0)
                    {
                        results.Flag = reply[0];
                        results.Data = new byte[Math.Max(data.Length, reply.Length - 1)];
                        Array.Copy(reply, 1, results.Data, 0, reply.Length - 1);
                    }
                }
            }
            catch (Exception ex)
            {
                results.Message = ex.Message;
            }

            return results;
        }

        private static int ReadWmiMajorVersion()
        {
            try
            {
                string path;
                using (RegistryKey wmiAcpi = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\WmiAcpi"))
                {
                    path = wmiAcpi?.GetValue("MofImagePath") as string;
                }

                if (string.IsNullOrEmpty(path))
                {
                    return 0;
                }

                path = Environment.ExpandEnvironmentVariables(path);
                return File.Exists(path) ? FileVersionInfo.GetVersionInfo(path).FileMajorPart : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// The first instance of the class that declares the method. The classes are looked up
        /// once, and only those declaring one of the Methods names are kept.
        /// </summary>
        private ManagementObject FindOwner(string methodName)
        {
            if (methodOwners == null)
            {
                Dictionary<string, ManagementObject> owners = new Dictionary<string, ManagementObject>(StringComparer.OrdinalIgnoreCase);
                HashSet<string> wanted = new HashSet<string>(Enum.GetNames(typeof(Methods)), StringComparer.OrdinalIgnoreCase);

                scope.Connect();
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, new ObjectQuery("SELECT * FROM meta_class")))
                {
                    foreach (ManagementClass managementClass in searcher.Get())
                    {
                        ManagementObject instance = null;
                        foreach (MethodData methodData in managementClass.Methods)
                        {
                            if (!wanted.Contains(methodData.Name) || owners.ContainsKey(methodData.Name))
                            {
                                continue;
                            }

                            if (instance == null)
                            {
                                foreach (ManagementObject first in managementClass.GetInstances())
                                {
                                    instance = first;
                                    break;
                                }
                                if (instance == null)
                                {
                                    break;
                                }
                            }
                            owners[methodData.Name] = instance;
                        }
                    }
                }
                methodOwners = owners;
            }

            methodOwners.TryGetValue(methodName, out ManagementObject owner);
            return owner;
        }

        /// <summary>
        /// Puts the package into the method's input: a byte array parameter, or a byte array
        /// inside an embedded object (the package class named by the CIMTYPE qualifier).
        /// </summary>
        private void SetPackage(ManagementBaseObject inParams, byte[] package)
        {
            foreach (PropertyData parameter in inParams.Properties)
            {
                if (parameter.Type == CimType.UInt8 && parameter.IsArray)
                {
                    parameter.Value = Fit(package, parameter);
                    return;
                }

                if (parameter.Type == CimType.Object)
                {
                    string className = ((string)parameter.Qualifiers["CIMTYPE"].Value).Substring("object:".Length);
                    using (ManagementClass packageClass = new ManagementClass(scope, new ManagementPath(className), null))
                    {
                        ManagementObject packageObject = packageClass.CreateInstance();
                        foreach (PropertyData bytes in packageObject.Properties)
                        {
                            if (bytes.Type == CimType.UInt8 && bytes.IsArray)
                            {
                                bytes.Value = Fit(package, bytes);
                                break;
                            }
                        }
                        parameter.Value = packageObject;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// A fixed-size array property carries its size in the MAX qualifier; the package is
        /// padded with zeros up to it.
        /// </summary>
        private static byte[] Fit(byte[] package, PropertyData property)
        {
            foreach (QualifierData qualifier in property.Qualifiers)
            {
                if (qualifier.Name == "MAX" && Convert.ToInt32(qualifier.Value) > package.Length)
                {
                    Array.Resize(ref package, Convert.ToInt32(qualifier.Value));
                }
            }
            return package;
        }

        private static byte[] GetPackage(ManagementBaseObject outParams)
        {
            foreach (PropertyData parameter in outParams.Properties)
            {
                if (parameter.Value is byte[] bytes)
                {
                    return bytes;
                }

                if (parameter.Value is ManagementBaseObject packageObject)
                {
                    foreach (PropertyData inner in packageObject.Properties)
                    {
                        if (inner.Value is byte[] innerBytes)
                        {
                            return innerBytes;
                        }
                    }
                }
            }
            return new byte[0];
        }
    }
}
