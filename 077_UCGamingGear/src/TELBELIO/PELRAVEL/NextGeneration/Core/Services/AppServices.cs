/*
 * Keeps one DeviceProxyService per connected device, keyed by device id, and tracks which one is
 * current for the rest of the app. Initialize subscribes to the DeviceListener add and remove
 * events and starts a one-second polling timer. Each added device gets a proxy and becomes
 * current. Its data events are routed into that proxy, and its profile, colour and state are read.
 * CurrentDevice, CurrentProfile and IsConnected all derive from CurrentDeviceId through the proxy
 * lookup. Outgoing commands go through CommandQueue for the current device, and Save only forwards
 * to OnRequestToSave subscribers.
 */
using TELBELIO.PELRAVEL.NextGeneration.Core.Models;
using TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Basic;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Logs;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Models;
using System.Timers;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Services
{
    public class AppServices : BaseModel
    {
        public delegate void OnReceiveMessageHandle(DeviceInfo deviceInfo, byte[] data);

        /// <summary>
        /// Raised for every report from any device, before that report is handed to the device's
        /// own proxy.
        /// </summary>
        public event OnReceiveMessageHandle OnReceiveMessage;

        public delegate void RequestToSaveHandle();

        public event RequestToSaveHandle OnRequestToSave;

        /// <summary>
        /// Keyed by DeviceInfo.DeviceId; entries are added in Instance_Added and removed in
        /// Instance_Removed, and "DeviceProxies" is raised after each change so bindings
        /// re-enumerate it.
        /// </summary>
        public ConcurrentDictionary<string, DeviceProxyService> DeviceProxies = new ConcurrentDictionary<string, DeviceProxyService>();

        /// <summary>
        /// Fires every 1000 ms on a System.Timers thread-pool thread to poll the current device's
        /// state; it is only started by Initialize.
        /// </summary>
        private System.Timers.Timer Timer = new System.Timers.Timer(1000);

        private int timer = -1;

        public string CurrentDeviceId
        {
            get => currentDeviceId;
            // Only CurrentDevice and IsConnected are notified here; CurrentProfile also depends on
            // this id but gets no notification from this setter.
            set
            {
                currentDeviceId = value;
                RaisePropertyChanged("CurrentDevice");
                RaisePropertyChanged("IsConnected");
            }
        }

        public bool IsProfileLoading
        {
            // True while any proxy, not just the current one, is loading; Proxy_PropertyChanged
            // relays each proxy's change so bindings re-read this value.
            get { return DeviceProxies.Any(x => x.Value.IsProfileLoading); }
        }


        private bool isXInputDetected = false;

        public bool IsXInputDetected
        {
            get => isXInputDetected;
            private set
            {
                isXInputDetected = value;
                RaisePropertyChanged("IsXInputDetected");
            }
        }

        private string currentDeviceId;

        /// <summary>
        /// Single shared instance; the private constructor prevents any other from being created.
        /// </summary>
        public static readonly AppServices Instance = new AppServices();

        public DeviceProxyService DeviceProxyService
        {
            get
            {
                // Returns null when nothing is selected or the selected id was already removed, so
                // every property below chains to null and IsConnected becomes false.
                if (string.IsNullOrEmpty(CurrentDeviceId) || !DeviceProxies.ContainsKey(CurrentDeviceId))
                {
                    return default;
                }

                return DeviceProxies[CurrentDeviceId];
            }
        }

        public DeviceInfo CurrentDevice => DeviceProxyService?.DeviceInfo;

        public ProfileInfo CurrentProfile => CurrentDevice?.CurrentProfile;

        public bool IsConnected => CurrentDevice != null;

        private AppServices() { }

        /// <summary>
        /// Handlers are attached before DeviceListener.Initial because Initial scans at once and
        /// raises Added for devices already plugged in; subscribing afterwards would miss them.
        /// </summary>
        public void Initialize()
        {
            DeviceListener.Instance.Added += Instance_Added;
            DeviceListener.Instance.Removed += Instance_Removed;
            DeviceListener.Instance.XInputDeviceAdded += Instance_XInputDeviceAdded;
            DeviceListener.Instance.XInputDeviceRemoved += Instance_XInputDeviceRemoved;
            DeviceListener.Instance.Initial();

            Timer.Elapsed += Timer_Elapsed;
            Timer.Start();
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Skips the tick when no device is selected or its proxy has no bound DeviceInfo.
            if (CurrentDevice == null || DeviceProxyService == null) return;

            DeviceProxyService.ReadDeviceState();
        }


        /// <summary>
        /// Handles both upgrade libraries in the same order: extract the resource bytes under the
        /// file name, then load that file.
        /// </summary>
        private void LoadUpgradeUtilityLib()
        {
            EmbeddedResourceUtil.ExtractEmbeddedDlls(
                "JL_upgradeUtility_x86.dll",
                EmbeddedResourceUtil.LoadBitmapFromResource("/Assets/RefDlls/JL_upgradeUtility_x86.dll", false)
                );

            EmbeddedResourceUtil.LoadDll("JL_upgradeUtility_x86.dll");


            EmbeddedResourceUtil.ExtractEmbeddedDlls(
                "JL_upgradeUtility_UDisk_x86.dll",
                EmbeddedResourceUtil.LoadBitmapFromResource("/Assets/RefDlls/JL_upgradeUtility_UDisk_x86.dll", false)
                );

            EmbeddedResourceUtil.LoadDll("JL_upgradeUtility_UDisk_x86.dll");
        }

        /// <summary>
        /// Picks a fixed package by the current device's type: Wireless gets the dongle package,
        /// any other type gets the device package. A current device must exist, because
        /// CurrentDevice is dereferenced directly.
        /// </summary>
        public FirmwarePackageInfo GetUpdatePackage()
        {
            if (CurrentDevice.DeviceType == DeviceType.Wireless)
                return new FirmwarePackageInfo()
                {
                    Version = "1.19",
                    FwPath = $"Assets\\FirmwarePackages\\PELRAVEL_3306_Dongle_V119_Key.ufw",
                };
            else
                return new FirmwarePackageInfo()
                {
                    Version = "1.56",
                    FwPath = $"Assets\\FirmwarePackages\\PELRAVEL_3306_DEVICE_V156_Key.ufw",
                };
        }

        private void Instance_XInputDeviceRemoved(string path)
        {
            IsXInputDetected = false;
        }

        private void Instance_XInputDeviceAdded(string path)
        {
        }

        /// <summary>
        /// An unknown id is logged and ignored, so a repeated removal has no effect. Otherwise the
        /// proxy and any queued commands for the device are dropped, and the selection is cleared
        /// only if the removed device was the current one.
        /// </summary>
        private void Instance_Removed(DeviceInfo removedDevice)
        {
            if (removedDevice == null)
                return;

            if (!DeviceProxies.ContainsKey(removedDevice.DeviceId))
            {
                Logger.Info($"Instance_Removed--Not Found--{removedDevice.DeviceId}");
                return;
            }

            Logger.Info(removedDevice.DeviceId);

            DeviceProxies.TryRemove(removedDevice.DeviceId, out DeviceProxyService proxy);

            RaisePropertyChanged("DeviceProxies");

            CommandQueue.Instance.RemoveDevice(removedDevice.DeviceId);

            if (removedDevice.DeviceId != CurrentDeviceId)
                return;

            CurrentDeviceId = default;
        }

        /// <summary>
        /// A device that already has a proxy is ignored, so repeated scans reporting it don't
        /// create a second proxy. Otherwise the new device always becomes current, even when
        /// another device was selected.
        /// </summary>
        private void Instance_Added(DeviceInfo device)
        {
            if (device == null)
                return;

            if (DeviceProxies.ContainsKey(device.DeviceId))
            {
                Logger.Info($"Instance_Added--Already Exists--{device.DeviceId}");
                return;
            }

            Logger.Info($"Instance_Added--{device.DeviceId}");
            var proxy = new DeviceProxyService();
            DeviceProxies.TryAdd(device.DeviceId, proxy);

            CurrentDeviceId = device.DeviceId;

            proxy.BindDevice(device);

            // All handlers are attached before Listen is called.
            proxy.PropertyChanged += Proxy_PropertyChanged;
            device.DataReceived += Device_DataReceived;
            device.Listen();

            // Profile and state are requested immediately rather than on the first timer tick.
            LoadProfile(proxy);
            proxy.ReadDeviceState();

            RaisePropertyChanged("DeviceProxies");
        }

        private void Proxy_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DeviceProxyService.IsProfileLoading))
            {
                RaisePropertyChanged("IsProfileLoading");
            }
        }

        /// <summary>
        /// With no argument, this works on the current device's proxy and returns without action
        /// when there is none. The requests go out in order: profile, then current profile, then
        /// colour.
        /// </summary>
        public void LoadProfile(DeviceProxyService proxy = default)
        {
            proxy ??= DeviceProxyService;

            if (proxy == default)
                return;

            proxy.LoadProfile();

            proxy.ReadCurrentProfile();

            proxy.GetDeviceColor();
        }

        /// <summary>
        /// Subscribers see the raw bytes first; then the proxy registered under this device id
        /// consumes them.
        /// </summary>
        private void Device_DataReceived(DeviceInfo device, byte[] data)
        {
            OnReceiveMessage?.Invoke(device, data);

            DeviceProxies[device.DeviceId].ReceiveData(data);
        }

        /// <summary>
        /// Both overloads target whichever device is current at call time, so after a device
        /// switch, later pushes go to the new device.
        /// </summary>
        public void Push(IEnumerable<byte[]> data)
        {
            CommandQueue.Instance.Push(CurrentDevice, data);
        }

        public void Push(params byte[] data)
        {
            CommandQueue.Instance.Push(CurrentDevice, data);
        }

        /// <summary>
        /// Only notifies subscribers; the actual saving is left to OnRequestToSave handlers.
        /// </summary>
        public void Save()
        {
            OnRequestToSave?.Invoke();
            Logger.Info($"RequestToSave");
        }
    }
}
