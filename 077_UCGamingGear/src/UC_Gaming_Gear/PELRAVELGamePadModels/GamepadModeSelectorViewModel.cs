/*
 * Edits the gamepad mode and M-key function as a pair and sends both to the device on save. Both
 * values are seeded from the proxy's current state, and the shared AppServices is watched so
 * saving is enabled only while connected.
 */
using TELBELIO.PELRAVEL.NextGeneration.Core.Models;
using TELBELIO.PELRAVEL.NextGeneration.Core.Models.CommandModels;
using TELBELIO.PELRAVEL.NextGeneration.Core.Services;
using System;
using System.Windows.Input;


namespace UC_Gaming_Gear.PELRAVELGamePadModels
{
    public class GamepadModeSelectorViewModel : BaseModel, IDisposable
    {
        private DeviceProxyService Proxy => AppServices.Instance.DeviceProxyService;
        public bool IsConnected => AppServices.Instance.IsConnected;

        private GamepadMode gamepadMode;
        private MKeysFunction mKeysFunction;
        public GamepadMode GamepadMode
        {
            get => gamepadMode;
            set { this.SetProperty(ref gamepadMode, value); }
        }
        public MKeysFunction MKeysFunction
        {
            get => mKeysFunction;
            set { this.SetProperty(ref mKeysFunction, value); }
        }

        public ICommand SaveCommand { get; }

        public GamepadModeSelectorViewModel()
        {
            // Proxy.DeviceState must be non-null at construction. Both values are read from it
            // once and never refreshed afterwards.
            GamepadMode = Proxy.DeviceState.GamepadMode;
            MKeysFunction = Proxy.DeviceState.MKeysFunction;

            AppServices.Instance.PropertyChanged += Instance_PropertyChanged;

            SaveCommand = new RelayCommand(() =>
            {
                // Both current values go out in one switch call, so changing either property
                // affects the device only when saved.
                Proxy.SwitchGamepadMode(GamepadMode, MKeysFunction);
            }, () => IsConnected);
        }

        /// <summary>
        /// Unsubscribes from AppServices.Instance.PropertyChanged.
        /// </summary>
        public void Dispose()
        {
            // AppServices.Instance outlives this object and its event keeps a reference to the
            // handler, so Dispose must be called to release the view model.
            AppServices.Instance.PropertyChanged -= Instance_PropertyChanged;
        }

        private void Instance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsConnected))
            {
                RaisePropertyChanged(nameof(IsConnected));
                (SaveCommand as RelayCommand).NotifyCanExecuteChanged();
            }
        }
    }
}
