/*
 * Drives vibration on XInput controllers. A DispatcherTimer ticks every 50 ms between Start and
 * Stop, and on each tick every connected slot of the four gets a sequence of six short pulses.
 * Each pulse sets both motors to one speed for 20 ms, then stops them and waits 5 ms, so a
 * sequence takes at least 150 ms. The timer does not wait for a sequence to end, so sequences
 * begun on consecutive ticks overlap.
 */
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture;
using Newtonsoft.Json;
using SharpDX.XInput;
using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Services
{
    public class XInputListener
    {
        public static XInputListener Instance = new XInputListener();

        private const int TOTAL_CONTROLLER = 4;

        private DispatcherTimer dispatcherTimer;

        private bool[] ControllerStates = new bool[TOTAL_CONTROLLER];

        private Controller[] Controllers = new Controller[TOTAL_CONTROLLER];

        /// <summary>
        /// Private, so Instance is the only object; the four Controller objects cover XInput user
        /// slots One to Four and are created once.
        /// </summary>
        private XInputListener()
        {
            Controllers[0] = new Controller(UserIndex.One);
            Controllers[1] = new Controller(UserIndex.Two);
            Controllers[2] = new Controller(UserIndex.Three);
            Controllers[3] = new Controller(UserIndex.Four);

            dispatcherTimer = new DispatcherTimer();
            this.dispatcherTimer.Interval = TimeSpan.FromMilliseconds(50);
            this.dispatcherTimer.Tick += new EventHandler(DispatcherTimer_Tick);
        }

        public void Start()
        {
            dispatcherTimer.Start();
        }

        public void Stop()
        {
            dispatcherTimer.Stop();
        }

        public void TryToSetVibration()
        {
            for (int i = 0; i < TOTAL_CONTROLLER; i++)
            {
                if (Controllers[i].IsConnected)
                {
                    FireWithGoToTestMode(Controllers[i]);
                }
            }
        }
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            TryToSetVibration();
        }

        /// <summary>
        /// async void, so TryToSetVibration starts the sequence and moves on without awaiting it;
        /// the pulses themselves run strictly one after another.
        /// </summary>
        private async void FireWithGoToTestMode(Controller controller)
        {
            await Vibrate(controller, 77, 20);
            await Vibrate(controller, 83, 20);
            await Vibrate(controller, 73, 20);
            await Vibrate(controller, 65, 20);
            await Vibrate(controller, 80, 20);
            await Vibrate(controller, 80, 20);
        }

        private async Task Vibrate(Controller controller, int speed, int duration)
        {
            controller.SetVibration(new Vibration
            {
                LeftMotorSpeed = ConvertSpeed(speed),
                RightMotorSpeed = ConvertSpeed(speed)
            });
            await Task.Delay(duration);
            controller.SetVibration(new Vibration
            {
                LeftMotorSpeed = 0,
                RightMotorSpeed = 0
            });
            await Task.Delay(5);
        }

        /// <summary>
        /// Scales 0..255 onto the motor range 0..65535, which amounts to multiplying by 257; speed
        /// 80 becomes 20560 and 255 becomes 65535.
        /// </summary>
        private ushort ConvertSpeed(int speed)
        {
            return (ushort)Math.Round((double)speed / 255 * 65535);
        }
    }
}
