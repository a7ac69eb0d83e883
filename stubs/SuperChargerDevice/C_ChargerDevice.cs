// Stand-in for the board's USB charging controller that the Super Charger back end drives; its
// protocol is not known. It finds no controller: nothing is switched and no output is measured.
// Compiled into API_SuperCharger, in its namespace.
namespace API_Super_Charger
{
    internal static class C_ChargerDevice
    {
        /// <summary>True when the board's charging controller answers; the stand-in finds none.</summary>
        internal static bool IsFound => false;

        /// <summary>True when the controller lets the user switch fast charging on and off.</summary>
        internal static bool IsSwitchable => false;

        /// <summary>Fast charging on (AutoCharge) or USB data link only; true when the controller took it.</summary>
        internal static bool SetAutoCharge(bool AutoCharge) => false;

        /// <summary>The charging port's output now, in volts and amperes; 0 while nothing is measured.</summary>
        internal static void ReadOutput(out double Voltage, out double Current)
        {
            Voltage = 0;
            Current = 0;
        }
    }
}
