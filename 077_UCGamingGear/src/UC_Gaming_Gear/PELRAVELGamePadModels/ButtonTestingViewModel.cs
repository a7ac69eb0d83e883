/*
 * Reads the first connected Windows.Gaming.Input gamepad on a background loop and shows its
 * buttons, sticks and triggers through bindable properties. It also mirrors how far each trigger
 * is pulled onto the matching rumble motor. The constructor registers every button in both a flag
 * map and the Buttons collection, hooks the gamepad add and remove events, and starts PollLoop.
 * Each pass builds a Snapshot and stores it in lastSnapshot; at most every 32 ms it posts
 * ApplySnapshot to the UI dispatcher, which copies the reading into the bound properties. Dispose
 * cancels the loop, waits briefly and stops vibration.
 */
using TELBELIO.PELRAVEL.NextGeneration.Core.Models;
using TELBELIO.PELRAVEL.NextGeneration.Core.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Windows.Gaming.Input;

namespace UC_Gaming_Gear.PELRAVELGamePadModels
{
    /// <summary>
    /// Value copy of one gamepad reading, built on the polling thread and handed to the UI thread
    /// through lastSnapshot.
    /// </summary>
    public struct Snapshot
    {
        public bool IsConnected;
        /// <summary>
        /// Snapshots built by PollLoop carry 0 here, because PollLoop reads only gamepads[0].
        /// </summary>
        public int ControllerIndex;
        /// <summary>
        /// Bit flags; UpdateButtons tests each mapped flag against this value.
        /// </summary>
        public GamepadButtons Buttons;
        /// <summary>
        /// GamepadReading reports sticks from -1 to 1 and triggers from 0 to 1; the values are
        /// stored unchanged.
        /// </summary>
        public double LeftThumbX;
        public double LeftThumbY;
        public double RightThumbX;
        public double RightThumbY;
        public double LeftTrigger;
        public double RightTrigger;

        /// <summary>
        /// Every field keeps its default: not connected, no buttons, all axes zero. ApplySnapshot
        /// takes this as the cue to clear the display.
        /// </summary>
        public static Snapshot Disconnected => new Snapshot { IsConnected = false };
    }

    public class ButtonTestingViewModel : BaseModel, IDisposable
    {
        private readonly Dispatcher uiDispatcher;
        private readonly CancellationTokenSource cts;
        private readonly Task pollingTask;
        /// <summary>
        /// Links each button flag to its display item so UpdateButtons and ResetState can visit
        /// every tracked button in one loop.
        /// </summary>
        private readonly Dictionary<GamepadButtons, ButtonStateItem> buttonMap;
        /// <summary>
        /// The last pad read by PollLoop; it is cleared when that pad is removed and is used to
        /// stop vibration.
        /// </summary>
        private Gamepad activeGamepad;
        private bool isConnected;
        private string activeControllerName;
        private double leftThumbX;
        private double leftThumbY;
        private double rightThumbX;
        private double rightThumbY;
        private double leftTrigger;
        private double rightTrigger;
        /// <summary>
        /// The last motor values sent, so UpdateVibration writes to the pad only when a trigger
        /// value changes.
        /// </summary>
        private double lastLeftMotor;
        private double lastRightMotor;
        /// <summary>
        /// Stopwatch milliseconds of the last UI post; setting it to zero lets the next loop pass
        /// post at once.
        /// </summary>
        private long lastUiUpdateTicks;
        /// <summary>
        /// The posted lambda reads this field when it runs, so a delayed UI update shows the newest
        /// reading rather than the one that queued it.
        /// </summary>
        private Snapshot lastSnapshot;
        private bool isLSPressed;
        private bool isRSPressed;
        /// <summary>
        /// LB and RB have no public properties of their own; these fields only feed the combined
        /// trigger-or-shoulder flags.
        /// </summary>
        private bool isLBPressed;
        private bool isRBPressed;
        private bool isLTOrLBPressed;
        private bool isRTOrRBPressed;

        public ObservableCollection<ButtonStateItem> Buttons { get; }
        public ButtonStateItem ButtonA { get; private set; }
        public ButtonStateItem ButtonB { get; private set; }
        public ButtonStateItem ButtonX { get; private set; }
        public ButtonStateItem ButtonY { get; private set; }
        public ButtonStateItem ButtonLS { get; private set; }
        public ButtonStateItem ButtonRS { get; private set; }
        public ButtonStateItem ButtonDPadUp { get; private set; }
        public ButtonStateItem ButtonDPadDown { get; private set; }
        public ButtonStateItem ButtonDPadLeft { get; private set; }
        public ButtonStateItem ButtonDPadRight { get; private set; }
        /// <summary>
        /// A trigger counts as pressed only above 0.1, so exactly 0.1 reads as released.
        /// </summary>
        public bool IsLeftTriggerPressed => leftTrigger > 0.1;
        public bool IsRightTriggerPressed => rightTrigger > 0.1;
        public bool IsLSPressed { get => isLSPressed; private set => SetProperty(ref isLSPressed, value); }
        public bool IsRSPressed { get => isRSPressed; private set => SetProperty(ref isRSPressed, value); }
        public bool IsLTOrLBPressed { get => isLTOrLBPressed; private set => SetProperty(ref isLTOrLBPressed, value); }
        public bool IsRTOrRBPressed { get => isRTOrRBPressed; private set => SetProperty(ref isRTOrRBPressed, value); }

        public bool IsConnected
        {
            get => isConnected;
            set => SetProperty(ref isConnected, value);
        }

        public string ActiveControllerName
        {
            get => activeControllerName;
            set => SetProperty(ref activeControllerName, value);
        }

        public double LeftThumbX
        {
            get => leftThumbX;
            // The display string depends on both axes, so each axis setter also raises a change
            // for it, but only when the value actually changed.
            set { if (SetProperty(ref leftThumbX, value)) RaisePropertyChanged(nameof(LeftThumbDisplay)); }
        }

        public double LeftThumbY
        {
            get => leftThumbY;
            set { if (SetProperty(ref leftThumbY, value)) RaisePropertyChanged(nameof(LeftThumbDisplay)); }
        }

        public double RightThumbX
        {
            get => rightThumbX;
            set { if (SetProperty(ref rightThumbX, value)) RaisePropertyChanged(nameof(RightThumbDisplay)); }
        }

        public double RightThumbY
        {
            get => rightThumbY;
            set { if (SetProperty(ref rightThumbY, value)) RaisePropertyChanged(nameof(RightThumbDisplay)); }
        }

        public double LeftTrigger
        {
            get => leftTrigger;
            set
            {
                if (SetProperty(ref leftTrigger, value))
                {
                    RaisePropertyChanged(nameof(LeftTriggerDisplay));
                    RaisePropertyChanged(nameof(IsLeftTriggerPressed));
                    // Recomputes the combined flag from the new trigger value and the last
                    // shoulder state; for example, trigger 0.05 with LB held stays true.
                    IsLTOrLBPressed = leftTrigger > 0.1 || isLBPressed;
                }
            }
        }

        public double RightTrigger
        {
            get => rightTrigger;
            set
            {
                if (SetProperty(ref rightTrigger, value))
                {
                    RaisePropertyChanged(nameof(RightTriggerDisplay));
                    RaisePropertyChanged(nameof(IsRightTriggerPressed));
                    IsRTOrRBPressed = rightTrigger > 0.1 || isRBPressed;
                }
            }
        }

        /// <summary>
        /// Scales the 0..1 trigger to an integer, truncating: 0.5 gives 32767 and 1.0 gives 65535.
        /// </summary>
        public int LeftTriggerDisplay => (int)(leftTrigger * 65535);
        public int RightTriggerDisplay => (int)(rightTrigger * 65535);

        /// <summary>
        /// Scales each -1..1 axis and truncates toward zero; for example, X 0.5 and Y -1.0 give
        /// "16383 , -32767".
        /// </summary>
        public string LeftThumbDisplay => $"{(int)(leftThumbX * 32767)} , {(int)(leftThumbY * 32767)}";

        public string RightThumbDisplay => $"{(int)(rightThumbX * 32767)} , {(int)(rightThumbY * 32767)}";

        /// <summary>
        /// Volatile because the UI side sets it while PollLoop reads it on a thread-pool thread.
        /// </summary>
        private volatile bool isPollingActive;

        public bool IsPollingActive
        {
            get => isPollingActive;
            set
            {
                if (isPollingActive == value)
                {
                    return;
                }
                isPollingActive = value;
                // Switching UI updates off queues a display reset on the dispatcher, while polling
                // and trigger vibration continue in the loop.
                if (!value)
                {
                    uiDispatcher.BeginInvoke(new Action(ResetState));
                }
            }
        }

        public ButtonTestingViewModel()
        {
            // The field starts false, so this call stores true without reaching the BeginInvoke
            // branch, which needs uiDispatcher, assigned only on the next line.
            IsPollingActive = true;
            // Falls back to the constructing thread's dispatcher when no WPF Application exists.
            uiDispatcher = Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
            cts = new CancellationTokenSource();
            Buttons = new ObservableCollection<ButtonStateItem>();
            buttonMap = new Dictionary<GamepadButtons, ButtonStateItem>();

            // The order of these calls sets the order of the items in Buttons.
            AddButton("A", GamepadButtons.A);
            AddButton("B", GamepadButtons.B);
            AddButton("X", GamepadButtons.X);
            AddButton("Y", GamepadButtons.Y);
            AddButton("LB", GamepadButtons.LeftShoulder);
            AddButton("RB", GamepadButtons.RightShoulder);
            AddButton("Back", GamepadButtons.View);
            AddButton("Start", GamepadButtons.Menu);
            AddButton("LS", GamepadButtons.LeftThumbstick);
            AddButton("RS", GamepadButtons.RightThumbstick);
            AddButton("DPad Up", GamepadButtons.DPadUp);
            AddButton("DPad Down", GamepadButtons.DPadDown);
            AddButton("DPad Left", GamepadButtons.DPadLeft);
            AddButton("DPad Right", GamepadButtons.DPadRight);

            ActiveControllerName = "No controller";

            // These are static events, which is why Dispose has to remove the handlers.
            Gamepad.GamepadAdded += OnGamepadAdded;
            Gamepad.GamepadRemoved += OnGamepadRemoved;

            // Runs on the thread pool; the token lets Dispose end the loop.
            pollingTask = Task.Run(() => PollLoop(cts.Token));
        }

        private void OnGamepadAdded(object sender, Gamepad e)
        {
            // Makes PollLoop push the next snapshot to the UI without waiting out the 32 ms gap.
            Interlocked.Exchange(ref lastUiUpdateTicks, 0);
        }

        private void OnGamepadRemoved(object sender, Gamepad e)
        {
            // Only the pad PollLoop was reading matters; removals of other pads are ignored.
            if (!ReferenceEquals(e, activeGamepad))
            {
                return;
            }
            activeGamepad = null;
            // Posts a disconnected snapshot so the UI clears right away instead of at the next
            // poll.
            uiDispatcher.BeginInvoke(new Action(() => ApplySnapshot(Snapshot.Disconnected)));
        }

        private void AddButton(string name, GamepadButtons flag)
        {
            var item = new ButtonStateItem(name);
            // Indexer assignment: a repeated flag replaces its map entry, while Buttons would
            // still receive a second item.
            buttonMap[flag] = item;
            Buttons.Add(item);

            // Only buttons with their own binding property are assigned here; LB, RB, Back and
            // Start are reachable only through Buttons.
            switch (flag)
            {
                case GamepadButtons.A:
                    ButtonA = item;
                    break;
                case GamepadButtons.B:
                    ButtonB = item;
                    break;
                case GamepadButtons.X:
                    ButtonX = item;
                    break;
                case GamepadButtons.Y:
                    ButtonY = item;
                    break;
                case GamepadButtons.LeftThumbstick:
                    ButtonLS = item;
                    break;
                case GamepadButtons.RightThumbstick:
                    ButtonRS = item;
                    break;
                case GamepadButtons.DPadUp:
                    ButtonDPadUp = item;
                    break;
                case GamepadButtons.DPadDown:
                    ButtonDPadDown = item;
                    break;
                case GamepadButtons.DPadLeft:
                    ButtonDPadLeft = item;
                    break;
                case GamepadButtons.DPadRight:
                    ButtonDPadRight = item;
                    break;
            }
        }

        private async Task PollLoop(CancellationToken token)
        {
            var stopwatch = Stopwatch.StartNew();
            // The loop ends between passes once the token is cancelled; a Task.Delay cancelled
            // mid-wait throws and ends the task as well.
            while (!token.IsCancellationRequested)
            {
                Snapshot snapshot;
                try
                {
                    var gamepads = Gamepad.Gamepads;
                    // With no pad attached, each pass produces a disconnected snapshot.
                    if (gamepads.Count == 0)
                    {
                        snapshot = Snapshot.Disconnected;
                    }
                    else
                    {
                        // Only the first listed pad is read.
                        var gamepad = gamepads[0];
                        activeGamepad = gamepad;
                        var reading = gamepad.GetCurrentReading();
                        snapshot = new Snapshot
                        {
                            IsConnected = true,
                            ControllerIndex = 0,
                            Buttons = reading.Buttons,
                            LeftThumbX = reading.LeftThumbstickX,
                            LeftThumbY = reading.LeftThumbstickY,
                            RightThumbX = reading.RightThumbstickX,
                            RightThumbY = reading.RightThumbstickY,
                            LeftTrigger = reading.LeftTrigger,
                            RightTrigger = reading.RightTrigger
                        };
                        // Sends trigger depth straight to the motors: the left trigger drives the
                        // left motor and the right trigger the right.
                        UpdateVibration(reading.LeftTrigger, reading.RightTrigger, gamepad);
                    }
                }
                catch
                {
                    // Any failure while reading the pad is shown as a disconnect.
                    snapshot = Snapshot.Disconnected;
                }

                lastSnapshot = snapshot;

                var nowTicks = stopwatch.ElapsedMilliseconds;
                // Polling runs every 16 ms, but UI posts are at least 32 ms apart; for example,
                // after a post at 40 ms, a pass at 56 ms is skipped and one at 72 ms posts.
                if (isPollingActive && nowTicks - lastUiUpdateTicks >= 32)
                {
                    lastUiUpdateTicks = nowTicks;
                    uiDispatcher.BeginInvoke(new Action(() => ApplySnapshot(lastSnapshot)));
                }

                // ConfigureAwait(false) keeps the loop's continuations off the UI thread.
                await Task.Delay(16, token).ConfigureAwait(false);
            }
        }

        private void ApplySnapshot(Snapshot snapshot)
        {
            if (!snapshot.IsConnected)
            {
                // Stops the motors only on the change from connected to disconnected; SetVibration
                // does nothing when activeGamepad is null.
                if (IsConnected)
                {
                    SetVibration(activeGamepad, 0, 0);
                }
                IsConnected = false;
                ActiveControllerName = "No controller";
                ResetState();
                return;
            }

            IsConnected = true;
            // Index 0 is shown as "Controller 1".
            ActiveControllerName = $"Controller {snapshot.ControllerIndex + 1}";
            // Buttons are applied before the triggers so the shoulder state is current when the
            // trigger setters recompute the combined flags.
            UpdateButtons(snapshot.Buttons);
            LeftThumbX = snapshot.LeftThumbX;
            LeftThumbY = snapshot.LeftThumbY;
            RightThumbX = snapshot.RightThumbX;
            RightThumbY = snapshot.RightThumbY;
            LeftTrigger = snapshot.LeftTrigger;
            RightTrigger = snapshot.RightTrigger;
        }

        private void UpdateButtons(GamepadButtons flags)
        {
            foreach (var kvp in buttonMap)
            {
                // A button counts as pressed when its full flag is set in the reading.
                kvp.Value.IsPressed = (flags & kvp.Key) == kvp.Key;
            }

            IsLSPressed = (flags & GamepadButtons.LeftThumbstick) == GamepadButtons.LeftThumbstick;
            IsRSPressed = (flags & GamepadButtons.RightThumbstick) == GamepadButtons.RightThumbstick;
            // These are plain field writes; change notification comes from the combined properties
            // set below.
            isLBPressed = (flags & GamepadButtons.LeftShoulder) == GamepadButtons.LeftShoulder;
            isRBPressed = (flags & GamepadButtons.RightShoulder) == GamepadButtons.RightShoulder;

            IsLTOrLBPressed = leftTrigger > 0.1 || isLBPressed;
            IsRTOrRBPressed = rightTrigger > 0.1 || isRBPressed;
        }

        private void UpdateVibration(double left, double right, Gamepad gamepad)
        {
            // The comparison is exact, so any change in a trigger value, however small, resends
            // vibration.
            if (left == lastLeftMotor && right == lastRightMotor)
            {
                return;
            }
            lastLeftMotor = left;
            lastRightMotor = right;
            SetVibration(gamepad, left, right);
        }

        private void SetVibration(Gamepad gamepad, double left, double right)
        {
            // Null when no pad has been read yet or the read pad was removed.
            if (gamepad == null)
            {
                return;
            }
            // Exceptions from setting Vibration are swallowed, so a failing write does not escape
            // to PollLoop, ApplySnapshot or Dispose.
            try
            {
                gamepad.Vibration = new GamepadVibration
                {
                    LeftMotor = left,
                    RightMotor = right
                };
            }
            catch
            {
            }
        }

        /// <summary>
        /// Goes through the property setters so bindings see each value return to zero.
        /// </summary>
        private void ResetState()
        {
            foreach (var item in buttonMap.Values)
            {
                item.IsPressed = false;
            }
            IsLSPressed = false;
            IsRSPressed = false;
            isLBPressed = false;
            isRBPressed = false;
            IsLTOrLBPressed = false;
            IsRTOrRBPressed = false;
            LeftThumbX = 0;
            LeftThumbY = 0;
            RightThumbX = 0;
            RightThumbY = 0;
            LeftTrigger = 0;
            RightTrigger = 0;
            // Zeroing the motor cache makes the next nonzero trigger reading reach the motors
            // again.
            lastLeftMotor = 0;
            lastRightMotor = 0;
        }

        public void Dispose()
        {
            Gamepad.GamepadAdded -= OnGamepadAdded;
            Gamepad.GamepadRemoved -= OnGamepadRemoved;
            cts.Cancel();
            try
            {
                // Waits at most 200 ms; a cancelled Delay surfaces here as an exception, which is
                // swallowed.
                pollingTask.Wait(200);
            }
            catch
            {
            }
            // Stops rumble on the last pad the loop read.
            SetVibration(activeGamepad, 0, 0);
            cts.Dispose();
        }
    }
    /// <summary>
    /// Bindable name and pressed flag for one button shown by ButtonTestingViewModel.
    /// </summary>
    public class ButtonStateItem : BaseModel
    {
        private bool isPressed;

        public string Name { get; }

        public bool IsPressed
        {
            get => isPressed;
            set => SetProperty(ref isPressed, value);
        }

        public ButtonStateItem(string name)
        {
            Name = name;
        }
    }
}
