using CommonAPI;
using HidSharp;
using Newtonsoft.Json;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace UC_Gaming_Gear
{
    public partial class UC_VERSA300Elite : UserControl
    {
        /// <summary>
        /// DPI Stages 點選後 OSD開關及文字設定
        /// </summary>
        private bool OSDOnOff = false; // OSD 開關
        /// <summary>
        /// The OSD values below control how the DPI-stage overlay appears: its transparency, its
        /// total display time and its movement timing.
        /// </summary>
        private byte Transparent; // 透明度
        private int ShowTime = 0; //Delay 的總時間
        private double DelayTime; //移動的時間

        /// <summary>
        /// 載入結束緒
        /// </summary>

        public Thread Thread_VERSA300Elite_Unload = null;
        public Thread Thread_VERSA300Elite_load = null;

        private bool b_return;

        /// <summary>
        /// 電池電量
        /// </summary>

        private int Batterycheck;
        /// <summary>
        /// Both are null until the first reading, so the first battery report always counts as a
        /// change.
        /// </summary>
        private int? _prevBattery = null;
        private bool? _prevIsCharging = null;

        /// <summary>
        /// 進入Gear Mode的狀態
        /// </summary>
        public Thread Thread_GM51;

        public bool Re_Illumination = false;
        public bool Illumination_Status = false;

        /// <summary>
        /// 重置狀態(后續處理都放這裡)
        /// </summary>
        private Thread Thread_Reset;
        /// <summary>
        /// IsReset marks that a reset is in progress. Each operation group below has its own Thread
        /// field, so one group running does not block another.
        /// </summary>
        private bool IsReset = false;

        /// <summary>
        /// Macro操作分流
        /// </summary>
        private Thread Thread_Marco;

        /// <summary>
        /// Button操作分流
        /// </summary>
        private Thread Thread_Button;

        /// <summary>
        /// Profile操作分流
        /// </summary>
        private Thread Thread_Profile;

        private Rect Rect_Caret;
        private System.Windows.Point Point_Caret;

        /// <summary>
        /// Sensor操作分流
        /// </summary>
        private Thread Thread_Sensor;

        /// <summary>
        /// GearMode操作分流
        /// </summary>
        private Thread Thread_GearMode;

        /// <summary>
        /// Power設定操作分流
        /// </summary>
        private Thread Thread_Power;
    }
}
