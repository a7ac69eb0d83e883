/*
 * Wraps one device identifier string, set in the constructor and read-only outside this class.
 */
namespace UC_Liberator
{
    class Liberator_USBDeviceInfo
    {
        public Liberator_USBDeviceInfo(string deviceID)
        {
            DeviceID = deviceID;
        }

        public string DeviceID { get; private set; }
    }
}
