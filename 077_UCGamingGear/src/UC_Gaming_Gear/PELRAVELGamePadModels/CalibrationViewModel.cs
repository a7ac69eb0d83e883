/*
 * Runs a device calibration session through the shared DeviceProxyService. Calibrate sends
 * ENTER_CAL_MODE and starts a 50 ms dispatcher timer whose ticks request GET_CAL_STATUS while
 * calibrating and connected. The proxy answers through OnCalibrationInfoChanged, which copies the
 * per-input flags to bindable properties. Once the device reports calibration mode with everything
 * calibrated, the handler sends CAL_COMPLETE and marks the session finished. CancelCalibrate sends
 * CAL_CANCEL and clears IsCalibrating, after which ticks return early.
 */
using TELBELIO.PELRAVEL.NextGeneration.Core.Models;
using TELBELIO.PELRAVEL.NextGeneration.Core.Models.CommandModels;
using TELBELIO.PELRAVEL.NextGeneration.Core.Services;
using System;
using System.Timers;
using System.Windows.Input;
using System.Windows.Threading;

namespace UC_Gaming_Gear.PELRAVELGamePadModels
{
    public class CalibrationViewModel : BaseModel, IDisposable
    {
        private DispatcherTimer dispatcherTimer;

        private bool isCalibrationFinished = false;
        private bool isCalibrating = false;
        /// <summary>
        /// Per-input calibration flags mirrored from the latest CalibrationInfo.
        /// </summary>
        private bool lT = false;
        private bool rT = false;
        private bool lS = false;
        private bool rS = false;
        private bool motion = false;

        /// <summary>
        /// Looked up through AppServices.Instance on each access rather than stored.
        /// </summary>
        private TELBELIO.PELRAVEL.NextGeneration.Core.Services.DeviceProxyService Proxy => AppServices.Instance.DeviceProxyService;

        private TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels.ProfileInfo Profile => AppServices.Instance.CurrentProfile;

        public bool IsCalibrationFinished
        {
            get => isCalibrationFinished;
            set => SetProperty(ref isCalibrationFinished, value);
        }

        public bool IsCalibrating
        {
            get => isCalibrating;
            set => SetProperty(ref isCalibrating, value);
        }

        public bool LT { get => lT; set => SetProperty(ref lT, value); }
        public bool RT { get => rT; set => SetProperty(ref rT, value); }
        public bool LS { get => lS; set => SetProperty(ref lS, value); }
        public bool RS { get => rS; set => SetProperty(ref rS, value); }
        public bool Motion { get => motion; set => SetProperty(ref motion, value); }
        /// <summary>
        /// Interval between calibration status requests.
        /// </summary>
        private System.TimeSpan period = TimeSpan.FromMilliseconds(50);

        public CalibrationViewModel()
        {
            CalibrateCommand = new RelayCommand(Calibrate);
            CancelCalibrateCommand = new RelayCommand(CancelCalibrate);

            AppServices.Instance.OnRequestToSave += Instance_OnRequestToSave;

            Proxy.OnCalibrationInfoChanged += Proxy_OnCalibrationInfoChanged;

            dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Interval = period;
            dispatcherTimer.Tick += DispatcherTimer_Tick;
        }

        public ICommand CalibrateCommand { get; }
        public ICommand CancelCalibrateCommand { get; }

        public void Dispose()
        {
            AppServices.Instance.OnRequestToSave -= Instance_OnRequestToSave;

            Proxy.OnCalibrationInfoChanged -= Proxy_OnCalibrationInfoChanged;
            dispatcherTimer.Tick -= DispatcherTimer_Tick;
        }

        private void Instance_OnRequestToSave()
        {

        }

        private void DispatcherTimer_Tick(object sender, object e)
        {
            // The timer keeps ticking after a cancel or completion; this check makes those ticks
            // do nothing.
            if (!IsCalibrating)
                return;

            if (!AppServices.Instance.IsConnected)
                return;

            Proxy.SetCalibrationState(CalibrationMode.GET_CAL_STATUS);
        }

        private void Proxy_OnCalibrationInfoChanged(CalibrationInfo info)
        {
            LT = info.LT;
            RT = info.RT;
            LS = info.LS;
            RS = info.RS;
            Motion = info.Motion;

            // Both conditions are required, so a status from outside calibration mode does not
            // finish the session.
            if (info.IsCalibrationMode && info.AllCalibrated)
            {
                Proxy.SetCalibrationState(CalibrationMode.CAL_COMPLETE);
                IsCalibrationFinished = true;
                IsCalibrating = false;
            }
        }

        private void Calibrate()
        {
            IsCalibrating = true;
            IsCalibrationFinished = false;
            Proxy.SetCalibrationState(CalibrationMode.ENTER_CAL_MODE);
            dispatcherTimer.Start();
        }

        private void CancelCalibrate()
        {
            // Clearing the flag first stops further status requests from the timer.
            IsCalibrating = false;
            Proxy.SetCalibrationState(CalibrationMode.CAL_CANCEL);
        }

    }
}
