/*
 * Keeps left and right trigger dead zones in step between the current profile, `LT`/`RT` and the
 * GC300W trigger and info panels. `SyncModel` reads the profile's L2/R2 values into fresh models
 * and pushes them to the UI, at construction and on each `OnProfileLoaded`.
 * `Instance_OnRequestToSave` writes them back and saves through the proxy. `Dispose` detaches the
 * handlers.
 */
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Logs;
using TELBELIO.PELRAVEL.NextGeneration.Core.Models;
using TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels;
using TELBELIO.PELRAVEL.NextGeneration.Core.Services;
using System;
using UC_Gaming_Gear;

namespace UC_Gaming_Gear.PELRAVELGamePadModels
{
    public class TriggersViewModel : BaseModel, IDisposable
    {
        #region Private Members

        private TriggerModel lT;
        private TriggerModel rT;
        #endregion Private Members

        #region Public Members

        public TriggerModel LT { get => lT; set => SetProperty(ref lT, value); }
        public TriggerModel RT { get => rT; set => SetProperty(ref rT, value); }
        #endregion Public Members

        #region Private Properties

        /// <summary>
        /// Both properties read `AppServices.Instance` on every access, so they follow whichever
        /// proxy and profile are current when called.
        /// </summary>
        private DeviceProxyService Proxy => AppServices.Instance.DeviceProxyService;

        private ProfileInfo Profile => AppServices.Instance.CurrentProfile;

        #endregion Private Properties

        /// <summary>
        /// Syncing first fills `LT` and `RT` from the profile already current. Subscribing before
        /// `LoadProfile` lets a load event raised during that call reach the handler.
        /// </summary>
        public TriggersViewModel()
        {
            SyncModel();
            Proxy.OnProfileLoaded += Proxy_OnProfileLoaded;

            AppServices.Instance.LoadProfile(null);
        }

        private void Proxy_OnProfileLoaded()
        {
            SyncModel();
        }

        public void SyncModel()
        {
            try
            {
                // With no profile, `LT` and `RT` keep their earlier values, which are null until a
                // sync succeeds.
                if (Profile == null)
                {
                    Logger.Warn($"Profile is null, skip");
                    return;
                }

                KeyProfile ltProfile = Profile.L2.BasicKeyProfile;
                KeyProfile rtProfile = Profile.R2.BasicKeyProfile;

                LT = new TriggerModel()
                {
                    Deadzone = ltProfile.DeadRange,
                    EdgeDeadzone = ltProfile.EdgeDeadRange
                };
                RT = new TriggerModel()
                {
                    Deadzone = rtProfile.DeadRange,
                    EdgeDeadzone = rtProfile.EdgeDeadRange
                };

                UC_GC300W gc300w = DataCenter._GC300W;

                if (gc300w?.GC300W_Triggers != null
                    && gc300w.GC300W_INFO != null)
                {
                    // `Invoke` runs the block on the panel's UI thread and blocks until it
                    // finishes.
                    gc300w.Dispatcher.Invoke(() =>
                    {
                        // The sliders are inverted: `Deadzone` 10 and `EdgeDeadzone` 90 give
                        // `UpperValue` 90 and `LowerValue` 10, while the info texts show the raw
                        // values 10 and 90.
                        gc300w.GC300W_Triggers.LeftTriggerRangeSlider.UpperValue = 100 - LT.Deadzone;
                        gc300w.GC300W_Triggers.LeftTriggerRangeSlider.LowerValue = 100 - LT.EdgeDeadzone;
                        gc300w.GC300W_Triggers.RightTriggerRangeSlider.UpperValue = 100 - RT.Deadzone;
                        gc300w.GC300W_Triggers.RightTriggerRangeSlider.LowerValue = 100 - RT.EdgeDeadzone;

                        gc300w.GC300W_INFO.INFO_LeftTriggerINFO_StartValue.Text = LT.Deadzone.ToString();
                        gc300w.GC300W_INFO.INFO_LeftTriggerINFO_EndValue.Text = LT.EdgeDeadzone.ToString();
                        gc300w.GC300W_INFO.INFO_RightTriggerINFO_StartValue.Text = RT.Deadzone.ToString();
                        gc300w.GC300W_INFO.INFO_RightTriggerINFO_EndValue.Text = RT.EdgeDeadzone.ToString();
                    });
                }
            }
            catch (Exception ex)
            {
                // Failures are logged to the main window when it exists and are never rethrown.
                DataCenter._MainWindow?.ErrorLogMessagePrint($"TriggerViewmodel-SyncModel", ex);
            }
        }

        /// <summary>
        /// Requires a loaded profile and `LT`/`RT` set by `SyncModel`; exceptions here reach the
        /// caller.
        /// </summary>
        public void Instance_OnRequestToSave()
        {
            KeyProfile ltProfile = Profile.L2.BasicKeyProfile;
            KeyProfile rtProfile = Profile.R2.BasicKeyProfile;
            ltProfile.Index = 1;
            ltProfile.KeyBasicFlag.KeyDeadEn = true;
            ltProfile.DeadRange = LT.Deadzone;
            ltProfile.EdgeDeadRange = LT.EdgeDeadzone;

            rtProfile.Index = 1;
            rtProfile.KeyBasicFlag.KeyDeadEn = true;
            rtProfile.DeadRange = RT.Deadzone;
            rtProfile.EdgeDeadRange = RT.EdgeDeadzone;
            // Saving happens only after both trigger profiles have been written.
            Proxy.SaveProfile();
        }

        /// <summary>
        /// Each handler removal has its own `try`, so a failure on one still lets the other run.
        /// </summary>
        public void Dispose()
        {
            try
            {
                try
                {
                    if (Proxy != null)
                        Proxy.OnProfileLoaded -= Proxy_OnProfileLoaded;
                }
                catch (Exception) { }

                try
                {
                    AppServices.Instance.OnRequestToSave -= Instance_OnRequestToSave;
                }
                catch (Exception) { }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow?.ErrorLogMessagePrint($"TriggersViewModel-Dispose", ex);
            }
        }
    }

    /// <summary>
    /// Same dead zone pair as `StickModel`, without the flip flags.
    /// </summary>
    public class TriggerModel : BaseModel
    {
        private int deadzone;
        private int edgeDeadzone;

        public int Deadzone { get => deadzone; set => SetProperty(ref deadzone, value); }
        public int EdgeDeadzone { get => edgeDeadzone; set => SetProperty(ref edgeDeadzone, value); }
    }
}
