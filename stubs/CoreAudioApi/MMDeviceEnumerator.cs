// Stand-in for the CoreAudioApi wrapper's MMDeviceEnumerator: the system's audio endpoint enumerator.
namespace CoreAudioApi
{
    public class MMDeviceEnumerator
    {
        private readonly IMMDeviceEnumerator _realEnumerator = (IMMDeviceEnumerator)new MMDeviceEnumeratorComObject();

        public MMDeviceCollection EnumerateAudioEndPoints(EDataFlow dataFlow, EDeviceState dwStateMask)
        {
            IMMDeviceCollection result;
            _realEnumerator.EnumAudioEndpoints(dataFlow, dwStateMask, out result);
            return new MMDeviceCollection(result);
        }

        public MMDevice GetDefaultAudioEndpoint(EDataFlow dataFlow, ERole role)
        {
            IMMDevice device;
            _realEnumerator.GetDefaultAudioEndpoint(dataFlow, role, out device);
            return new MMDevice(device);
        }
    }

    /// <summary>The endpoints an enumeration found.</summary>
    public class MMDeviceCollection
    {
        private readonly IMMDeviceCollection _realCollection;

        internal MMDeviceCollection(IMMDeviceCollection parent)
        {
            _realCollection = parent;
        }
    }
}
