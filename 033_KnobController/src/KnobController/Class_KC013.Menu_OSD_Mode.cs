namespace KnobController
{
    public partial class Class_KC013
    {
        // The knob positions of the OSD mode lists that MenuItem_OSDControl_Mode applies (Current_*),
        // and the monitor models with firmware-gated Premium Color. The values are the knob
        // positions and model indexes the code implies: MenuItem_Origin applies the same positions
        // with the same monitor values, and the touch-panel host (092) gates the same firmware
        // versions on models 0x65, 0x76, 0x77 and 0x83.
        public enum Menu_OSD_Mode_GameMode
        {
            SmartLadder = 1,
            Balanced = 2,
            BattleRoom = 3,
            I_FPS = 4,
            HyperFPS = 5,
            MOBA_RPG = 6,
        }

        public enum Menu_OSD_Mode_Promode_mode0
        {
            Standard = 1,
            SingleColor = 2,
            Graphics = 3,
            Photography = 4,
            Turbo = 5,
            Cinema = 6,
            Movie = 7,
            SRGB = 8,
            BT709 = 9,
            AdobeRGB = 10,
        }

        public enum Menu_OSD_Mode_Promode_mode1
        {
            Standard = 1,
            Cinema = 2,
            Benchmark = 3,
            Coding = 4,
            Media = 5,
            Web = 6,
            Reading = 7,
            Gaming = 8,
            Movie = 9,
        }

        public enum Menu_OSD_Mode_Promode_CorpModeA
        {
            Standard = 1,
            Cinema = 2,
            Benchmark = 3,
            Coding = 4,
            Media = 5,
            Web = 6,
            Reading = 7,
        }

        public enum Menu_OSD_Mode_NightVersion
        {
            Low = 1,
            MID = 2,
            HIGH = 3,
            Max = 4,
            Recover = 5,
        }

        public enum Menu_OSD_Mode_ResponseTime
        {
            Normal = 1,
            Faster = 2,
            Fastest = 3,
        }

        public enum EnumModelName
        {
            AW3225QF = 0x65,
            AW2524H = 0x76,
            AW3324DM = 0x77,
            AWVW2724AP = 0x83,
        }
    }
}
