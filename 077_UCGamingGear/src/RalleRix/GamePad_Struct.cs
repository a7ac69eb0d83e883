/*
 * Holds one gamepad's settings as a tree of plain objects. The root owns a separate settings
 * object for each trigger, stick, impulse trigger and rumble motor, and all of them are created
 * with their defaults when the root is constructed. Most byte properties clamp their input rather
 * than reject it, so an out-of-range value is stored as the nearest bound and no error is raised.
 * Stick curve points are two-byte arrays that keep their identity, because setters copy into the
 * existing array and getters return that same array.
 */
using System;

namespace RalleRix
{
    /// <summary>
    /// Root settings object; the eight child objects are auto-properties with initializers, so none
    /// of them is null after construction unless a caller assigns null.
    /// </summary>
    public class GamePad_Struct
    {
        /// <summary>
        /// Starts false, and nothing in this class sets it, so callers decide when the data counts
        /// as loaded.
        /// </summary>
        public bool Data_Init = false;
        /// <summary>
        /// The four mapping bytes are stored as given, with no range check, and default to 0.
        /// </summary>
        public byte Mapping_M1 = 0;
        public byte Mapping_M2 = 0;
        public byte Mapping_M3 = 0;
        public byte Mapping_M4 = 0;
        public GamePad_Trigger_Struct LeftTrigger { get; set; } = new GamePad_Trigger_Struct();
        public GamePad_Trigger_Struct RightTrigger { get; set; } = new GamePad_Trigger_Struct();
        public GamePad_Stick_Struct LeftStick { get; set; } = new GamePad_Stick_Struct();
        public GamePad_Stick_Struct RightStick { get; set; } = new GamePad_Stick_Struct();
        public GamePad_Vibration_Struct LeftImpulseTrigger { get; set; } = new GamePad_Vibration_Struct();
        public GamePad_Vibration_Struct RightImpulseTrigger { get; set; } = new GamePad_Vibration_Struct();
        public GamePad_Vibration_Struct LeftRumbleMotor { get; set; } = new GamePad_Vibration_Struct();
        public GamePad_Vibration_Struct RightRumbleMotor { get; set; } = new GamePad_Vibration_Struct();
    }
    /// <summary>
    /// Per-trigger travel range plus a switch state; StartValue and EndValue are clamped
    /// separately, so nothing keeps StartValue below EndValue.
    /// </summary>
    public class GamePad_Trigger_Struct
    {
        private Byte _StartValue = 0;
        /// <summary>
        /// Clamped to 0..100 on set, e.g. 130 is stored as 100; defaults to 0.
        /// </summary>
        public Byte StartValue
        {
            get { return _StartValue; }
            set 
            {
                if (value < 0) _StartValue = 0;
                else if (value > 100) _StartValue = 100;
                else _StartValue = value;
            }
        }
        private Byte _EndValue = 100;
        /// <summary>
        /// Uses the same 0..100 clamp as StartValue but defaults to 100, so a fresh trigger spans
        /// the full range.
        /// </summary>
        public Byte EndValue
        {
            get { return _EndValue; }
            set 
            {
                if (value < 0) _EndValue = 0;
                else if (value > 100) _EndValue = 100;
                else _EndValue = value;
            }
        }
        private Byte _TriggerSwitchState = 0;
        /// <summary>
        /// Clamped to 0..3, so assigning 7 stores 3.
        /// </summary>
        public Byte TriggerSwitchState
        {
            get { return _TriggerSwitchState; }
            set 
            {
                if (value < 0) _TriggerSwitchState = 0;
                else if (value > 3) _TriggerSwitchState = 3;
                else _TriggerSwitchState = value;
            }
        }
    }
    /// <summary>
    /// Per-stick tuning: mode, dead zone, outer threshold, response curve, three curve points and
    /// inversion flags.
    /// </summary>
    public class GamePad_Stick_Struct
    {
        private Byte _Stickmode = 0;
        /// <summary>
        /// Stored unchanged; any byte is accepted.
        /// </summary>
        public Byte Stickmode
        {
            get { return _Stickmode; }
            set 
            {
                _Stickmode = value;
            }
        }
        private Byte _Deadzone = 0;
        /// <summary>
        /// Clamped to 0..100 like the other percentage-style fields; defaults to 0.
        /// </summary>
        public Byte Deadzone
        {
            get { return _Deadzone; }
            set
            {
                if (value < 0) _Deadzone = 0;
                else if (value > 100) _Deadzone = 100;
                else _Deadzone = value;
            }
        }
        private Byte _OuterThreshold = 0;
        public Byte OuterThreshold
        {
            get { return _OuterThreshold; }
            set
            {
                if (value < 0) _OuterThreshold = 0;
                else if (value > 100) _OuterThreshold = 100;
                else _OuterThreshold = value;
            }
        }
        private Byte _ResponseCurve = 0;
        /// <summary>
        /// Also clamped to 0..100, e.g. 255 is stored as 100.
        /// </summary>
        public Byte ResponseCurve
        {
            get { return _ResponseCurve; }
            set
            {
                if (value < 0) _ResponseCurve = 0;
                else if (value > 100) _ResponseCurve = 100;
                else _ResponseCurve = value;
            }
        }
        /// <summary>
        /// Each curve point is two bytes, and both bytes default to 0x21.
        /// </summary>
        private Byte[] _CurvePoint_1 = { 0x21, 0x21 };
        /// <summary>
        /// The getter returns the internal array, so writing into the returned array changes this
        /// object directly. The setter copies value[0] and value[1] into that array and does not
        /// replace it. A one-element array throws IndexOutOfRangeException after byte 0 has already
        /// been overwritten, and a null array throws NullReferenceException.
        /// </summary>
        public Byte[] CurvePoint_1
        { 
            get { return _CurvePoint_1; }
            set
            {
                _CurvePoint_1[0] = value[0];
                _CurvePoint_1[1] = value[1];
            }
        }
        private Byte[] _CurvePoint_2 = { 0x21, 0x21 };
        /// <summary>
        /// Same copy-in and shared-array behaviour as CurvePoint_1.
        /// </summary>
        public Byte[] CurvePoint_2
        {
            get { return _CurvePoint_2; }
            set 
            {
                _CurvePoint_2[0] = value[0];
                _CurvePoint_2[1] = value[1];
            }
        }
        private Byte[] _CurvePoint_3 = { 0x21, 0x21 };
        public Byte[] CurvePoint_3
        {
            get { return _CurvePoint_3; }
            set 
            {
                _CurvePoint_3[0] = value[0];
                _CurvePoint_3[1] = value[1];
            }
        }
        private Byte _InvertX = 0;
        /// <summary>
        /// Stored unchanged; no range is enforced for either invert flag.
        /// </summary>
        public Byte InvertX
        {
            get { return _InvertX; }
            set
            {
                _InvertX = value;
            }
        }
        private Byte _InvertY = 0;
        public Byte InvertY
        {
            get { return _InvertY; }
            set
            {
                _InvertY = value;
            }
        }
    }
    /// <summary>
    /// Vibration settings, used for both impulse triggers and both rumble motors of GamePad_Struct.
    /// </summary>
    public class GamePad_Vibration_Struct
    {
        private Byte _VibrationStrength = 0;
        /// <summary>
        /// Clamped to 0..100, e.g. 120 becomes 100.
        /// </summary>
        public Byte VibrationStrength
        {
            get { return _VibrationStrength; }
            set
            {
                if (value < 0) _VibrationStrength = 0;
                else if (value > 100) _VibrationStrength = 100;
                else _VibrationStrength = value;
            }
        }
        private Byte _RampingVibration = 0;
        /// <summary>
        /// Clamped to 0..5, so 9 is stored as 5.
        /// </summary>
        public Byte RampingVibration
        {
            get { return _RampingVibration; }
            set
            {
                if (value < 0) _RampingVibration = 0;
                else if (value > 5) _RampingVibration = 5;
                else _RampingVibration = value;
            }
        }
        private Byte _DelayedVibration = 0;
        /// <summary>
        /// Any byte value 0..255 is stored as given.
        /// </summary>
        public Byte DelayedVibration
        {
            get { return _DelayedVibration; }
            set
            {
                if (value < 0) _DelayedVibration = 0;
                else if (value > 0xff) _DelayedVibration = 0xff;
                else _DelayedVibration = value;
            }
        }
    }
}
