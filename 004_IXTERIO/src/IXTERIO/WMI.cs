using System;
using System.Globalization;
using System.Management;

namespace IXTERIO
{
    /// <summary>
    /// Reads and writes one property of one instance of a WMI class, the instance picked by its
    /// place in the enumeration (index 0 is the first). The firmware classes in root\WMI
    /// (MSI_Software, MSI_Device, MSI_System ...) have one instance per setting.
    /// </summary>
    public static class WMI
    {
        /// <summary>
        /// Connects to root\WMI once so that the first read or write does not pay for loading the
        /// provider. False when the namespace cannot be reached.
        /// </summary>
        public static bool loadWMI()
        {
            try
            {
                ManagementScope scope = new ManagementScope(@"\\.\root\WMI");
                scope.Connect();
                return scope.IsConnected;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The property's value as invariant text, or null when the class, the instance or the
        /// property is missing.
        /// </summary>
        public static string loadWMI(string nameSpace, string className, string propertyName, int index)
        {
            try
            {
                using (ManagementObject instance = GetInstance(nameSpace, className, index))
                {
                    if (instance == null)
                    {
                        return null;
                    }

                    object value = instance[propertyName];
                    return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Sets the property from text, converted to the property's own type, and stores the
        /// instance. False when anything on the way fails.
        /// </summary>
        public static bool writeWMI(string nameSpace, string className, string propertyName, int index, string value)
        {
            try
            {
                using (ManagementObject instance = GetInstance(nameSpace, className, index))
                {
                    if (instance == null)
                    {
                        return false;
                    }

                    PropertyData property = instance.Properties[propertyName];
                    property.Value = Convert.ChangeType(value, ToType(property.Type), CultureInfo.InvariantCulture);
                    instance.Put();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static ManagementObject GetInstance(string nameSpace, string className, int index)
        {
            using (ManagementClass managementClass = new ManagementClass(nameSpace, className, null))
            {
                int i = 0;
                foreach (ManagementObject instance in managementClass.GetInstances())
                {
                    if (i++ == index)
                    {
                        return instance;
                    }
                    instance.Dispose();
                }
            }

            return null;
        }

        private static Type ToType(CimType type)
        {
            switch (type)
            {
                case CimType.Boolean: return typeof(bool);
                case CimType.SInt8: return typeof(sbyte);
                case CimType.UInt8: return typeof(byte);
                case CimType.SInt16: return typeof(short);
                case CimType.UInt16: return typeof(ushort);
                case CimType.SInt32: return typeof(int);
                case CimType.UInt32: return typeof(uint);
                case CimType.SInt64: return typeof(long);
                case CimType.UInt64: return typeof(ulong);
                case CimType.Real32: return typeof(float);
                case CimType.Real64: return typeof(double);
                default: return typeof(string);
            }
        }
    }
}
