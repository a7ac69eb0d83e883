/*
 * Exposes four device commands that forward to DeviceProxyService, each enabled only while
 * AppServices reports a connection. It re-raises AppServices IsConnected changes as its own
 * property change so bindings to IsConnected update. Dispose detaches that listener.
 */
using TELBELIO.PELRAVEL.NextGeneration.Core.Models;
using TELBELIO.PELRAVEL.NextGeneration.Core.Services;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace UC_Gaming_Gear.PELRAVELGamePadModels
{
    public class CommandsViewModel : BaseModel, IDisposable
    {
        private TELBELIO.PELRAVEL.NextGeneration.Core.Services.DeviceProxyService Proxy => AppServices.Instance.DeviceProxyService;
        /// <summary>
        /// Read live from AppServices each time, so each CanExecute check reflects the current
        /// connection.
        /// </summary>
        public bool IsConnected => AppServices.Instance.IsConnected;

        public ICommand DisableFeatureCommand { get; }
        public ICommand EnableFeatureCommand { get; }
        public ICommand DisableDeviceCommand { get; }
        public ICommand SwitchToDesktopModeCommand { get; }

        public CommandsViewModel()
        {
            AppServices.Instance.PropertyChanged += Instance_PropertyChanged;

            DisableFeatureCommand = new RelayCommand(
                () => Proxy.SetFeatureState(false),
                () => IsConnected
            );

            EnableFeatureCommand = new RelayCommand(
                () => Proxy.SetFeatureState(true),
                () => IsConnected
            );

            // DisableDeviceCommand passes true to SetDeviceState and SwitchToDesktopModeCommand
            // passes false.
            DisableDeviceCommand = new RelayCommand(
                () => Proxy.SetDeviceState(true),
                () => IsConnected
            );

            SwitchToDesktopModeCommand = new RelayCommand(
                () => Proxy.SetDeviceState(false),
                () => IsConnected
            );
        }

        public void Dispose()
        {
            AppServices.Instance.PropertyChanged -= Instance_PropertyChanged;
        }

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // All other AppServices property changes are ignored.
            if (e.PropertyName == nameof(AppServices.IsConnected))
            {
                RaisePropertyChanged(nameof(IsConnected));
            }
        }
    }
}
