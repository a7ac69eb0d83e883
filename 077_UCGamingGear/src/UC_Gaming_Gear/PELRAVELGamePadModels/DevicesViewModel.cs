/*
 * Lists the devices held in AppServices.DeviceProxies as BasicDeviceModel items and lets the view
 * pick one to configure. The list is rebuilt in place whenever AppServices reports a DeviceProxies
 * change. ConfigDeviceCommand makes the chosen device current by its path.
 */
using TELBELIO.PELRAVEL.NextGeneration.Core.Models;
using TELBELIO.PELRAVEL.NextGeneration.Core.Services;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace UC_Gaming_Gear.PELRAVELGamePadModels
{
    public class DevicesViewModel : BaseModel, IDisposable
    {
        private ObservableCollection<BasicDeviceModel> devices = new ObservableCollection<BasicDeviceModel>();
        public ObservableCollection<BasicDeviceModel> Devices { get => devices; set => SetProperty(ref devices, value); }
        public System.Windows.Input.ICommand ConfigDeviceCommand { get; set; }
        public DevicesViewModel()
        {
            ConfigDeviceCommand = new RelayCommand(ConfigDevice);

            AppServices.Instance.PropertyChanged += Instance_PropertyChanged;

            BindData();
        }

        private void ConfigDevice(object basicDeviceModel)
        {
            // The command parameter is the selected item; a null parameter, or anything that is
            // not a BasicDeviceModel, sets CurrentDeviceId to null.
            AppServices.Instance.CurrentDeviceId = (basicDeviceModel as BasicDeviceModel)?.DevicePath;
        }

        private void BindData()
        {
            // Clears and refills the same collection instead of replacing it, so the view receives
            // Reset and Add changes rather than a Devices property change.
            Devices.Clear();

            // Each dictionary key is a device path; Vid, Pid and type come from that entry's
            // DeviceInfo.
            foreach (var device in AppServices.Instance.DeviceProxies)
            {
                Devices.Add(new BasicDeviceModel()
                {
                    Vid = device.Value.DeviceInfo.Vid,
                    DevicePath = device.Key,
                    Pid = device.Value.DeviceInfo.Pid,
                    DeviceType = device.Value.DeviceInfo.DeviceType,
                });
            }
        }

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An exception during the rebuild is caught and dropped, leaving whatever items were
            // added before it.
            try
            {
                if (e.PropertyName == nameof(AppServices.DeviceProxies))
                {
                    BindData();
                }
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            AppServices.Instance.PropertyChanged -= Instance_PropertyChanged;
        }
    }
}
