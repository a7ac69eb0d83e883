/*
 * Holds static state that every Class_KC013 instance shares because all of these fields are
 * static. The Current_ integer selections start at -1, and every flag starts false. The
 * online-data list starts empty rather than null, so it can be used at once.
 */
using System.Collections.Generic;
using System.IO.Ports;
using System.Management;
using System.Threading;
using CS_CommonAPI;

using Newtonsoft.Json;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Timers;
using Timer = System.Timers.Timer;
using System.Windows;
using System.Device.Location;

using CorpImageLogic;

namespace KnobController
{
    public partial class Class_KC013
    {
        public static int Current_GameMode = -1;
        public static int Current_ProMode = -1;
        public static int Current_OSDMoinitor = -1;
        public static int Current_OSDNightVersion = -1;
        public static int Current_OSDResponseTime = -1;

        public static bool isOSDMode_ProMode = false;
        public static bool isOSDGameModeorProMode_Init = false;
        public static bool isOSDNightVersion_Init = false;
        public static bool isOSDResponseTime_Init = false;

        public static bool isBrightnessMutex_MovieorHDR = false;
        public static bool isProModeMutex_HDR = false;
        public static bool isNightVersionMutex_HDR = false;
        public static bool isResponseTimeMutex_PIPPBP = false;
        public static bool isOptixScopeMutex_HDR = false;

        public static bool isPIPPBPMutex_HDR = false;

        /// <summary>
        /// Because this is a static readonly-free field, one list instance is shared by the whole
        /// process.
        /// </summary>
        public static List<string> List_OSDControl_OnlineData = new List<string>();
    }
}
