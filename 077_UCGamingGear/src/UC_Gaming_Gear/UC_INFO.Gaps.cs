// The information page's state fields that its code uses and no file of this version declares.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace UC_Gaming_Gear
{
    public partial class UC_INFO
    {
        public bool AutoQuickStart;
        public int Battery_ID;
        public bool Low_battery_display;
        public int MOUSE_SYNC_GAMEPAD_BY_RIGHT_STICK_X_ENABLE;
        public int MOUSE_SYNC_GAMEPAD_BY_RIGHT_STICK_Y_ENABLE;
        public bool Power_Flash_Event;
        public Cmb_StickModeInformation StickMode;
        public double TriggerBar_INFO_Width;
        public bool Xinput_Read;
        public bool bIS_Emulation_Module;
        public bool ds4_Input_Output_Report_Change;
        public List<string> liOpenProject = new List<string>();

        /// <summary>The stick mode shown on the page; INVALID until the pad reports one.</summary>
        public enum Cmb_StickModeInformation
        {
            INVALID,
            Normal,
            Sensitive
        }
    }
}
