// Stand-in for the SharpDX.XInput package (not served): Controller, State, Gamepad, Vibration and
// the button flags, with the members 077_UCGamingGear calls. It reads and drives the controllers
// through xinput1_4.dll (XInputGetState, XInputSetState); where that library is absent (not
// Windows) no controller is connected.
using System;
using System.Runtime.InteropServices;

namespace SharpDX.XInput
{
    public enum UserIndex : byte
    {
        One = 0,
        Two = 1,
        Three = 2,
        Four = 3,
        Any = 255
    }

    [Flags]
    public enum GamepadButtonFlags : short
    {
        None = 0,
        DPadUp = 0x0001,
        DPadDown = 0x0002,
        DPadLeft = 0x0004,
        DPadRight = 0x0008,
        Start = 0x0010,
        Back = 0x0020,
        LeftThumb = 0x0040,
        RightThumb = 0x0080,
        LeftShoulder = 0x0100,
        RightShoulder = 0x0200,
        A = 0x1000,
        B = 0x2000,
        X = 0x4000,
        Y = unchecked((short)0x8000)
    }

    /// <summary>The XINPUT_GAMEPAD report: buttons, triggers (0-255) and sticks (-32768-32767).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Gamepad
    {
        public GamepadButtonFlags Buttons;
        public byte LeftTrigger;
        public byte RightTrigger;
        public short LeftThumbX;
        public short LeftThumbY;
        public short RightThumbX;
        public short RightThumbY;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct State
    {
        public int PacketNumber;
        public Gamepad Gamepad;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Vibration
    {
        public ushort LeftMotorSpeed;
        public ushort RightMotorSpeed;
    }

    public class Controller
    {
        private const int ERROR_SUCCESS = 0;
        private readonly UserIndex _userIndex;

        public Controller(UserIndex userIndex = UserIndex.Any)
        {
            _userIndex = userIndex;
        }

        public UserIndex UserIndex => _userIndex;

        /// <summary>True when the controller of this index answers a state read.</summary>
        public bool IsConnected
        {
            get
            {
                return TryRead(out State _);
            }
        }

        /// <summary>The current state; throws when the controller is not connected.</summary>
        public State GetState()
        {
            if (!TryRead(out State state))
                throw new InvalidOperationException("XInput controller " + _userIndex + " is not connected");
            return state;
        }

        public bool GetState(out State state)
        {
            return TryRead(out state);
        }

        /// <summary>Sets both motors' speeds; the result is the XInput error code (0: success).</summary>
        public int SetVibration(Vibration vibration)
        {
            try
            {
                return XInputSetState(Index, ref vibration);
            }
            catch (DllNotFoundException)
            {
                return -1;
            }
            catch (EntryPointNotFoundException)
            {
                return -1;
            }
        }

        private int Index => _userIndex == UserIndex.Any ? 0 : (int)_userIndex;

        private bool TryRead(out State state)
        {
            state = default(State);
            try
            {
                return XInputGetState(Index, out state) == ERROR_SUCCESS;
            }
            catch (DllNotFoundException)
            {
                return false;
            }
            catch (EntryPointNotFoundException)
            {
                return false;
            }
        }

        [DllImport("xinput1_4.dll")]
        private static extern int XInputGetState(int dwUserIndex, out State pState);

        [DllImport("xinput1_4.dll")]
        private static extern int XInputSetState(int dwUserIndex, ref Vibration pVibration);
    }
}
