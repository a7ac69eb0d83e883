/*
 * Holds one mouse's settings as public fields, most paired with a _Temp twin that starts at the
 * same value, plus button code tables and name-data storage. NameDataManagement keeps a per-user,
 * per-device folder under DataCenter._MainWindow.GearPath, named by the Windows user SID, an
 * underscore and the device name, and reads or writes Device.json inside it with Newtonsoft JSON.
 * The remaining classes are plain property shapes for the lib.macro, lib.profiles and lib.lights
 * formats, with no logic of their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalleRix
{
    public class GM51W_Strust
    {

        /// <summary>
        /// Starts false and is not changed anywhere in this class.
        /// </summary>
        public bool Data_Init = false;
        /// <summary>
        /// Mouse byte send to Driver And FW (buttons ,lights,polling rate,dpi,angle snap...)
        /// </summary>
        public string GM51WMacroKey = "";
        public string GM51WMacroData = "";
        public byte CurrentButtonData = 0;
        public byte GM51WMacroLength = 0;
        public byte PollingRate = 0;
        public byte PollingRate_Temp = 0;
        public byte AngleSnap = 0;
        public byte AngleSnap_temp = 0;
        public byte MacroNumber = 0;
        /// <summary>
        /// Defaults to 200 while MacroNumber starts at 0; both are bytes, so neither can go above
        /// 255.
        /// </summary>
        public byte MaxMacroNumber = 200;
        public string MacroName = "";

        public byte DPILevel = 0;
        public byte DPILevel_temp = 0;
        public byte DPILevel_cur = 0;
        /// <summary>
        /// Lift and Lift_temp start at 2, unlike most settings here, which start at 0.
        /// </summary>
        public byte Lift = 2;
        public byte Lift_temp = 2;

        public byte LEDSleepMode = 0;
        public byte LEDSleepMode_Temp = 0;
        public byte LEDOffTime = 0;
        public byte LEDOffTime_Temp = 0;
        public byte DeepSleepTime = 0;
        public byte DeepSleepTime_Temp = 0;
        public byte GearMode = 0; //0 普通 1 電競
        public byte GearMode_Temp = 0;

        public byte MotionSync = 0; //0 關閉 1 開啟
        public byte MotionSync_Temp = 0; 
        /// <summary>
        /// Five slots each, matching the five entries of DPIData_Zoom and its temp copy.
        /// </summary>
        public int[] DPIData_Int = new int[5];
        public int[] DPIData_Int_temp = new int[5];
        /// <summary>
        /// PMW9che only, else all 0
        /// </summary>
        public byte[] DPIData_Zoom = new byte[5] { 0, 0, 0, 0, 0 };
        public byte[] DPIData_Zoom_temp = new byte[5] { 0, 0, 0, 0, 0 };
        /// <summary>
        /// The debounce value and its temp copy start at 3 rather than 0.
        /// </summary>
        public byte DebouncingTime = 3;
        public byte DebouncingTime_Temp = 3;

        //0xff 保留給關閉功能
        public byte[] ButtonRealCode =
        {
          0xB0, 0xB1, 0xB2, 0xB3, 0xB4,0xea,0xe8, 0xe9
        };

        /// <summary>
        /// Eight entries, the same length as ButtonRealCode, ButtonData and ButtonData_Temp; the
        /// VERSA3008K table below has only five.
        /// </summary>
        public byte[] ButtonRealCode_2 =
        {
          0x00, 0, 0, 0, 0,1,1,1
        };
        public byte[] ButtonRealCode_VERSA3008K =
        {
          0xD0, 0xD1, 0xD2, 0xD3, 0xD4
        };


        /// <summary>
        /// ButtonData and ButtonData_Temp start identical and differ from ButtonRealCode only in
        /// the sixth entry.
        /// </summary>
        public byte[] ButtonData =
        {
          0xB0, 0xB1, 0xB2, 0xB3, 0xB4, 0xBA, 0xe8, 0xe9
        };

        public byte[] ButtonData_Temp =
        {
          0xB0, 0xB1, 0xB2, 0xB3, 0xB4, 0xBA, 0xe8, 0xe9
        };
        /// <summary>
        /// Thirteen entries, 0xB0 through 0xBC in order, used as the default for the PELRAVEL
        /// layout.
        /// </summary>
        public byte[] PELRAVELProtocol_ButtonRealCode =
        {
          0xB0, 0xB1, 0xB2,0xB3, 0xB4, 0xB5,0xB6,0xB7,0xB8,0xB9,0xBA,0xBB,0xBC
        };
        /// <summary>
        /// The PELRAVEL working and temp arrays start as copies of PELRAVELProtocol_ButtonRealCode,
        /// but each initializer makes its own array, so writing to one leaves the others unchanged.
        /// </summary>
        public byte[] PELRAVELProtocol_ButtonData =
        {
          0xB0, 0xB1, 0xB2, 0xB3, 0xB4, 0xB5,0xB6,0xB7,0xB8,0xB9,0xBA,0xBB,0xBC
        };
        public byte[] PELRAVELProtocol_ButtonData_Temp =
        {
          0xB0, 0xB1, 0xB2, 0xB3, 0xB4, 0xB5,0xB6,0xB7,0xB8,0xB9,0xBA,0xBB,0xBC
        };
        /// <summary>
        /// Thirteen entries of 0xFF, the same length as the PELRAVEL button arrays; the comment
        /// above ButtonRealCode reserves 0xFF for the off function.
        /// </summary>
        public byte[] ButtonData_CurrentMacro =
        {
          0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF,0xFF,0xFF,0xFF,0xFF,0xFF,0xFF,0xFF
        };
    }

    /// <summary>
    /// Static helpers whose paths are built by plain string concatenation, so GearPath is joined to
    /// the SID with no separator added.
    /// </summary>
    public class NameDataManagement
    {
        //Device 裝置名稱
        public static DeviceNameData_Struct GetNameData(string Device)
        {
            try
            {
                string SID;
                // Any exception from here on, whether from the identity lookup or from file
                // access, is caught by the outer handler and yields a new default struct.
                SID = System.Security.Principal.WindowsIdentity.GetCurrent().User.Value;

                // A missing folder means nothing has been saved yet, so the folder is created and
                // a default struct is returned without reading anything.
                if (!System.IO.Directory.Exists(DataCenter._MainWindow.GearPath + SID + "_" + Device))
                {
                    System.IO.Directory.CreateDirectory(DataCenter._MainWindow.GearPath + SID + "_" + Device);

                    return new DeviceNameData_Struct();
                }
                else
                {
                    string[] fileArray;

                    // Searches the folder and all its subfolders for files named exactly Device
                    // plus ".json". Example: Device "M1" matches <GearPath><SID>_M1\M1.json, which
                    // is the file SaveNameData writes.
                    fileArray = System.IO.Directory.GetFiles(DataCenter._MainWindow.GearPath + SID + "_" + Device, Device + ".json", System.IO.SearchOption.AllDirectories);

                    if (fileArray.Count() > 0)
                    {

                        // The loop returns on its first pass either way, so only the first file
                        // found is ever read. A file that fails to parse yields a default struct,
                        // and the next file is not tried.
                        foreach (string FileName in fileArray)
                        {
                            DeviceNameData_Struct GetNameData;
                            try
                            {
                                GetNameData = Newtonsoft.Json.JsonConvert.DeserializeObject<DeviceNameData_Struct>(System.IO.File.ReadAllText(FileName));
                                return GetNameData;
                            }
                            catch (Exception ex)
                            {
                                return new DeviceNameData_Struct();
                            }

                        }
                        return new DeviceNameData_Struct();
                    }
                    else
                    {
                        return new DeviceNameData_Struct();
                    }
                }
            }
            catch (System.Exception ex)
            {
                return new DeviceNameData_Struct();
            }
        }

        /// <summary>
        /// Unlike GetNameData, this has no exception handling, so a missing file or bad JSON throws
        /// to the caller.
        /// </summary>
        public static DeviceNameData_Struct ReadJsonFromFile(string path)
        {
            DeviceNameData_Struct temp = Newtonsoft.Json.JsonConvert.DeserializeObject<DeviceNameData_Struct>(System.IO.File.ReadAllText(path));

            return temp;
        }

        /// <summary>
        /// Creates the folder when needed, then writes NameData as indented JSON to
        /// &lt;GearPath&gt;&lt;SID&gt;_&lt;Device&gt;\&lt;Device&gt;.json, replacing any earlier
        /// contents. Exceptions are not caught here.
        /// </summary>
        public static void SaveNameData(string Device, DeviceNameData_Struct NameData)
        {
            string SID;
            SID = System.Security.Principal.WindowsIdentity.GetCurrent().User.Value;

            if (!System.IO.Directory.Exists(DataCenter._MainWindow.GearPath + SID + "_" + Device))
            {
                System.IO.Directory.CreateDirectory(DataCenter._MainWindow.GearPath + SID + "_" + Device);
            }

            string savestring = Newtonsoft.Json.JsonConvert.SerializeObject(NameData, Newtonsoft.Json.Formatting.Indented);

            System.IO.File.WriteAllText(DataCenter._MainWindow.GearPath + SID + "_" + Device + "\\" + Device + ".json", savestring);
        }

    }

    public class DeviceControl
    {
    }

    /// <summary>
    /// PXI format: lib.macro
    /// </summary>
    public class PXILib_Macro
    {
        /// <summary>
        /// Origin: macros
        /// </summary>
        public List<Macro> Macros { get; set; }
    }
    /// <summary>
    /// One entry of PXILib_Macro.Macros; its step list sits one level down, in
    /// MacroFunctions.steps.
    /// </summary>
    public class Macro
    {
        public bool IsStopWhenRelease { get; set; }
        public MacroFunctions MacroFunctions { get; set; }
        /// <summary>
        /// Origin macroName
        /// </summary>
        public string MacroName { get; set; }
        /// <summary>
        /// Origin macroName string to unicode
        /// </summary>
        public List<int> MacroNameRaw { get; set; }
    }
    public class MacroFunctions
    {
        /// <summary>
        /// Origin: steps
        /// </summary>
        public List<MacroStep> steps { get; set; }
    }
    /// <summary>
    /// A single macro step; every member is an int except KeyCodes, which is a list of ints.
    /// </summary>
    public class MacroStep
    {
        public int ButtonStatus { get; set; }
        public int ConsumerID { get; set; }
        public int DelayTime { get; set; }
        public List<int> KeyCodes { get; set; }
        public int Modifier { get; set; }
        public int RepeatCount { get; set; }
        public int RepeatFlag { get; set; }
        public int Report_ID { get; set; }
        public int Wheel { get; set; }
        public int X_axis { get; set; }
        public int Y_axis { get; set; }
    }

    /// <summary>
    /// PXI format: lib.profiles
    /// </summary>
    public class PXILib_Profiles
    {
        /// <summary>
        /// Origin: profiles
        /// </summary>
        public List<Profile> Profiles { get; set; }
    }
    /// <summary>
    /// One entry of PXILib_Profiles.Profiles.
    /// </summary>
    public class Profile
    {
        /// <summary>
        /// Origin: buttons
        /// </summary>
        public List<FunctionButtons> Buttons { get; set; }
        /// <summary>
        /// Origin profileName
        /// </summary>
        public string ProfileName { get; set; }
        /// <summary>
        /// Origin profileName string to unicode
        /// </summary>
        public List<int> ProfileNameRaw { get; set; }
        /// <summary>
        /// Origin: ReportRate
        /// </summary>
        public int ReportRate { get; set; }
    }
    /// <summary>
    /// Element type of Profile.Buttons.
    /// </summary>
    public class FunctionButtons
    {
        public int Field { get; set; }
        public int Group { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// PXI format: lib.lights
    /// </summary>
    public class PXILib_Lights
    {
        /// <summary>
        /// Origin lights
        /// </summary>
        public List<Light> Lights { get; set; }
    }
    /// <summary>
    /// One entry of PXILib_Lights.Lights, combining a light name with DPI level, colour and
    /// breathing-mode settings.
    /// </summary>
    public class Light
    {
        /// <summary>
        /// Origin lightname
        /// </summary>
        public string LightName { get; set; }
        /// <summary>
        /// Origin LightName string to unicode
        /// </summary>
        public List<int> LightNameRaw { get; set; }
        /// <summary>
        /// Origin: DefaultLevel
        /// </summary>
        public int DPIDefault { get; set; }
        /// <summary>
        /// Origin: LevelSegement
        /// </summary>
        public int DPISegment { get; set; }
        /// <summary>
        /// Origin: Levels
        /// </summary>
        public List<int> DPILevels { get; set; }
        /// <summary>
        /// Origin: PresetColor
        /// </summary>
        public List<int> DPIColors { get; set; }
        /// <summary>
        /// Origin: Mode
        /// </summary>
        public int BreathingMode { get; set; }
    }
}
