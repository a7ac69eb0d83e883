// Stand-in for the host SDK's notebook embedded-controller helper (fans, battery mode, keyboard
// light, DC switch). No controller is reached from here: reads give 0 and writes do nothing.
namespace CS_CommonAPI
{
    public class NB_Support
    {
        public int Battery_Mode;

        public void Get_Model_ID()
        {
        }

        public void Fan()
        {
        }

        public void Fan_On()
        {
        }

        public void Fan_Off()
        {
        }

        public void GetBatteryModeInEC()
        {
        }

        public void WriteBatteryModeToEC(int Mode)
        {
        }

        public void DC_ON()
        {
        }

        public void DC_OFF()
        {
        }

        public int Keyboard_per()
        {
            return 0;
        }

        public int Keyboard()
        {
            return 0;
        }

        public void Keyboard_Light(int Level)
        {
        }
    }
}
