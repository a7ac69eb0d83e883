using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;

namespace API_HDR
{
    public class Class_HDR
    {
        #region ***  Declaration  ***

        /// <summary>
        /// This field is shared process-wide and reused by Set_StreamingHDR.
        /// </summary>
        public static Process _process = null;

        #region //Windows API <User32.dll>


        [DllImport("user32", EntryPoint = "GetDisplayConfigBufferSizes")]
        private static extern int GetDisplayConfigBufferSizes(QDC flags, out int numPathArrayElements, out int numModeInfoArrayElements);

        [DllImport("user32", EntryPoint = "QueryDisplayConfig")]
        private static extern int QueryDisplayConfig(
            QDC flags,
            ref int numPathArrayElements,
            [In, Out] DISPLAYCONFIG_PATH_INFO[] pathArray,
            ref int numModeInfoArrayElements,
            [In, Out] DISPLAYCONFIG_MODE_INFO[] modeInfoArray,
            out DISPLAYCONFIG_TOPOLOGY_ID currentTopologyId);


        [DllImport("user32", EntryPoint = "QueryDisplayConfig")]
        private static extern int QueryDisplayConfig(
            QDC flags,
            ref int numPathArrayElements,
            [In, Out] DISPLAYCONFIG_PATH_INFO[] pathArray,
            ref int numModeInfoArrayElements,
            [In, Out] DISPLAYCONFIG_MODE_INFO[] modeInfoArray,
            IntPtr currentTopologyId);


        [DllImport("user32", EntryPoint = "DisplayConfigGetDeviceInfo")]
        private static extern int DisplayConfigGetDeviceInfo(ref DISPLAYCONFIG_GET_ADVANCED_COLOR_INFO requestPacket);

        [DllImport("user32", EntryPoint = "DisplayConfigGetDeviceInfo")]
        private static extern int DisplayConfigGetDeviceInfo(ref DISPLAYCONFIG_SOURCE_DEVICE_NAME requestPacket);

        [DllImport("user32", EntryPoint = "DisplayConfigGetDeviceInfo")]
        private static extern int DisplayConfigGetDeviceInfo(ref DISPLAYCONFIG_TARGET_DEVICE_NAME requestPacket);


        [DllImport("user32", EntryPoint = "DisplayConfigSetDeviceInfo")]
        private static extern int DisplayConfigSetDeviceInfo(ref DISPLAYCONFIG_SET_ADVANCED_COLOR_STATE requestPacket);

        [DllImport("user32", EntryPoint = "DisplayConfigSetDeviceInfo")]
        private static extern int DisplayConfigSetDeviceInfo(ref DISPLAYCONFIG_SOURCE_DEVICE_NAME requestPacket);

        [DllImport("user32", EntryPoint = "DisplayConfigSetDeviceInfo")]
        private static extern int DisplayConfigSetDeviceInfo(ref DISPLAYCONFIG_TARGET_DEVICE_NAME requestPacket);



        [DllImport("user32.dll", EntryPoint = "EnumDisplayDevices")]
        private static extern bool EnumDisplayDevices(string lpDevice, uint iDevNum, ref DISPLAY_DEVICE lpDisplayDevice, uint dwFlags);



        [DllImport("user32.dll", EntryPoint = "EnumDisplaySettings")]
        public static extern bool EnumDisplaySettings(
        string lpszDeviceName, // display device
        int iModeNum, // graphics mode
        ref DEVMODE lpDevMode); // graphics mode settings

        #endregion


        #region //DISPLAYCONFIG

        /// <summary>
        /// [32-bit id] The LUID structure represents a locally unique identifier (LUID).
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct LUID
        {
            public uint LowPart;
            public int HighPart;

            /// <summary>
            /// Joins the two halves into one 64-bit number, e.g. HighPart 1 and LowPart 5 give
            /// 4294967301; LowPart is unsigned so it is not sign-extended.
            /// </summary>
            public long Value => ((long)HighPart << 32) | LowPart;

            public override string ToString()
            {
                return Value.ToString();
            }
        }

        /// <summary>
        /// [32-bit id] The DISPLAYCONFIG_2DREGION structure contains a 2D region that describes the resolution.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DISPLAYCONFIG_2DREGION
        {
            public uint cx; //!< UINT32 cx;
            public uint cy; //!< UINT32 cy;
        }
        
        /// <summary>
        /// [32-bit id] The DISPLAYCONFIG_RATIONAL structure stores a rational number.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DISPLAYCONFIG_RATIONAL
        {
            public uint Numerator;
            public uint Denominator;

            public override string ToString()
            {
                return Numerator + " / " + Denominator;
            }
        }

        /// <summary>
        /// [32-bit id] The DISPLAYCONFIG_COLOR_ENCODING enumeration defines color encoding.
        /// </summary>
        private enum DISPLAYCONFIG_COLOR_ENCODING : int
        {
            DISPLAYCONFIG_COLOR_ENCODING_RGB = 0,       //0x00000000
            DISPLAYCONFIG_COLOR_ENCODING_YCBCR444 = 1,  //0x00000001
            DISPLAYCONFIG_COLOR_ENCODING_YCBCR422 = 2,  //0x00000002
            DISPLAYCONFIG_COLOR_ENCODING_YCBCR420 = 3,  //0x00000003
            DISPLAYCONFIG_COLOR_ENCODING_INTENSITY = 4, //0x00000004
        }

        /// <summary>
        /// [32-bit id] The DISPLAYCONFIG_DESKTOP_IMAGE_INFO structure contains the source-mode desktop rectangle 
        /// and target-mode desktop rectangle and is used for clipping the desktop window.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DISPLAYCONFIG_DESKTOP_IMAGE_INFO
        {
            public POINTL PathSourceSize;
            public RECT DesktopImageRegion;
            public RECT DesktopImageClip;
        }


        /// <summary>
        /// [32-bit id] The DISPLAYCONFIG_DEVICE_INFO_HEADER structure contains information that DisplayConfigGetDeviceInfo and 
        /// DisplayConfigSetDeviceInfo use to determine the device, the adapter, and whether or not the device information is being requested or set.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DISPLAYCONFIG_DEVICE_INFO_HEADER
        {
            public DISPLAYCONFIG_DEVICE_INFO_TYPE type;
            public int size;
            public LUID adapterId;
            public uint id;
        }

        /// <summary>
        /// [8.6][7/26/2022][Add][32-bit id] The DISPLAYCONFIG_GET_ADVANCED_COLOR_INFO structure contains information about what
        /// type of display connection is being used by a view and the reported color space mapping of displayed pixels.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DISPLAYCONFIG_GET_ADVANCED_COLOR_INFO
        {
            public DISPLAYCONFIG_DEVICE_INFO_HEADER header;
            public uint value;
            public DISPLAYCONFIG_COLOR_ENCODING colorEncoding;
            public int bitsPerColorChannel;

            /// <summary>
            /// The flags are bits of value: 0x1 supported, 0x2 enabled, 0x4 wide color enforced,
            /// 0x8 force disabled. For example, value 3 reads as supported and enabled.
            /// </summary>
            public bool advancedColorSupported => (value & 0x1) == 0x1;

            public bool advancedColorEnabled => (value & 0x2) == 0x2;

            public bool wideColorEnforced => (value & 0x4) == 0x4;

            public bool advancedColorForceDisabled => (value & 0x8) == 0x8;
        }

        /// <summary>
        /// [32-bit id] The DISPLAYCONFIG_DEVICE_INFO_TYPE enumeration specifies the type of information that the DISPLAYCONFIG_DEVICE_INFO_HEADER specifies.
        /// </summary>
        private enum DISPLAYCONFIG_DEVICE_INFO_TYPE : int
        {
            DISPLAYCONFIG_DEVICE_INFO_GET_SOURCE_NAME = 1,                  //!< = 0x00000001, Use the DISPLAYCONFIG_SOURCE_DEVICE_NAME structure.
            DISPLAYCONFIG_DEVICE_INFO_GET_TARGET_NAME = 2,                  //!< = 0x00000002, Use the DISPLAYCONFIG_TARGET_DEVICE_NAME structure.
            DISPLAYCONFIG_DEVICE_INFO_GET_TARGET_PREFERRED_MODE = 3,        //!< = 0x00000003, 
            DISPLAYCONFIG_DEVICE_INFO_GET_ADAPTER_NAME = 4,                 //!< = 0x00000004, 
            DISPLAYCONFIG_DEVICE_INFO_SET_TARGET_PERSISTENCE = 5,           //!< = 0x00000005, 
            DISPLAYCONFIG_DEVICE_INFO_GET_TARGET_BASE_TYPE = 6,             //!< = 0x00000006, 
            DISPLAYCONFIG_DEVICE_INFO_GET_SUPPORT_VIRTUAL_RESOLUTION = 7,    //!< = 0x00000007, 
            DISPLAYCONFIG_DEVICE_INFO_SET_SUPPORT_VIRTUAL_RESOLUTION = 8,    //!< = 0x00000008, 
            DISPLAYCONFIG_DEVICE_INFO_GET_ADVANCED_COLOR_INFO = 9,                  //!< = 0x00000009, Use the DISPLAYCONFIG_GET_ADVANCED_COLOR_INFO structure.
            DISPLAYCONFIG_DEVICE_INFO_SET_ADVANCED_COLOR_STATE = 10,                 //!< = 0x0000000A, Use the DISPLAYCONFIG_SET_ADVANCED_COLOR_STATE structure.
            DISPLAYCONFIG_DEVICE_INFO_GET_SDR_WHITE_LEVEL = 11,                     //!< = 0x0000000B, 
        }

        /// <summary>
        /// [32-bit id] The DISPLAYCONFIG_MODE_INFO structure represents mode information in the display configuration.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DISPLAYCONFIG_MODE_INFO
        {
            public DISPLAYCONFIG_MODE_INFO_TYPE infoType;
            public uint id;
            public LUID adapterId;
            public DISPLAYCONFIG_MODE_INFO_union info;//DWORD(UINT32)  
        }



        /// <summary>
        /// [32-bit id] The DISPLAYCONFIG_MODE_INFO_TYPE enumeration specifies the mode information type. The
        /// goal of the mode information is to supply enough information to allow the Windows graphics
        /// driver to establish visible paths and decide how to allocate resources between them. Each mode
        /// entry is a union of source & target modes along with their ID value in the database. When one is
        /// retrieved the other has to be retrieved too. The vice versa is also true.
        /// Modes that are in the database and can be assigned to a path are:
        /// DISPLAYCONFIG_MODE_INFO_TYPE_SOURCE and DISPLAYCONFIG_MODE_INFO_TYPE_TARGET. An additional
        /// mode is: DISPLAYCONFIG_MODE_INFO_TYPE_DESKTOP_IMAGE used to store essential attributes of the
        /// mode that are needed rarely and thus saved a lot of memory if were stored with each mode in the
        /// db. Their value is similar to the source mode.
        /// </summary>
        private enum DISPLAYCONFIG_MODE_INFO_TYPE : int
        {
            DISPLAYCONFIG_MODE_INFO_TYPE_SOURCE = 1,
            DISPLAYCONFIG_MODE_INFO_TYPE_TARGET = 2,
            DISPLAYCONFIG_MODE_INFO_TYPE_DESKTOP_IMAGE = 3
        }

        /// <summary>
        /// [32-bit id] The DISPLAYCONFIG_MODE_INFO_union union contains a DISPLAYCONFIG_TARGET_MODE structure that
        /// contains information about a target mode, a DISPLAYCONFIG_DESKTOP_IMAGE_INFO structure that contains
        /// the source-mode desktop rectangle and target-mode desktop rectangle, or a DISPLAYCONFIG_SOURCE_MODE
        /// structure that contains information about a source mode.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        private struct DISPLAYCONFIG_MODE_INFO_union
        {
            /// <summary>
            /// All three views share offset 0, so infoType decides which one is valid.
            /// </summary>
            [FieldOffset(0)]
            public DISPLAYCONFIG_TARGET_MODE targetMode;
            [FieldOffset(0)]
            public DISPLAYCONFIG_SOURCE_MODE sourceMode;
            [FieldOffset(0)]
            public DISPLAYCONFIG_DESKTOP_IMAGE_INFO desktopImageInfo;
        }


        /// <summary>
        /// [32-bit id] The DISPLAYCONFIG_PATH enumeration specifies the status of a path component.
        /// </summary>
        private enum DISPLAYCONFIG_PATH : int
        {
            DISPLAYCONFIG_PATH_ACTIVE = 1,                          //!< = 0x00000001, The path is being used to create a partial or complete Desktop data structure.
            DISPLAYCONFIG_PATH_PREFERRED_UNSCALED = 4,              //!< = 0x00000004, The path prefers an unscaled mode.
            DISPLAYCONFIG_PATH_SUPPORT_VIRTUAL_MODE = 8             //!< = 0x00000008, The path supports virtual modes.
        }
        /// <summary>
        /// The DISPLAYCONFIG_PATH_INFO structure contains information about one path in a specific set of display paths.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DISPLAYCONFIG_PATH_INFO
        {
            public DISPLAYCONFIG_PATH_SOURCE_INFO sourceInfo;//16*4byte
            public DISPLAYCONFIG_PATH_TARGET_INFO targetInfo;//20+4*3byte
            public DISPLAYCONFIG_PATH /*uint*/ flags;
        }

        /// <summary>
        /// A path in the db. A path is a route from a single source to a single target.
        /// The route is one to one (character based). A separate function will be available
        /// to allow to add an additional target to an existing path, tearing it from its
        /// existing path and source. for each target the list of properties is here, they
        /// are intended to allow to control the source coordinate and appearance. The function
        /// that provide the primary functionality that allow to create new path or alter existing
        /// ones will use simple extension of this API to actually apply a path to the desktop.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DISPLAYCONFIG_PATH_SOURCE_INFO
        {
            public LUID adapterId;
            public uint id;
            public uint modeInfoIdx;
            public DISPLAYCONFIG_SOURCE_FLAGS /*uint*/ statusFlags;
        }

        /// <summary>
        /// [32-bit id] The DISPLAYCONFIG_PATH_TARGET_INFO structure contains the graphics device interface (GDI)
        /// adapter ID and source and target IDs of the path, target mode, refresh rate, and so on.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DISPLAYCONFIG_PATH_TARGET_INFO
        {
            public LUID adapterId;
            public uint id;
            public uint modeInfoIdx;
            public DISPLAYCONFIG_VIDEO_OUTPUT_TECHNOLOGY outputTechnology;
            public DISPLAYCONFIG_ROTATION rotation;
            public DISPLAYCONFIG_SCALING scaling;
            public DISPLAYCONFIG_RATIONAL refreshRate;
            public DISPLAYCONFIG_SCANLINE_ORDERING scanLineOrdering;
            /// <summary>
            /// A bool field is marshaled as a 4-byte Win32 BOOL, which keeps this struct aligned
            /// with the native layout.
            /// </summary>
            public bool targetAvailable;
            public DISPLAYCONFIG_TARGET_FLAGS /*uint*/ statusFlags;
        }


        /// <summary>
        /// [32-bit id] The DISPLAYCONFIG_PIXELFORMAT enumeration defines the well-known pixel formats used in memory surfaces.
        /// </summary>
        private enum DISPLAYCONFIG_PIXELFORMAT : int
        {
            DISPLAYCONFIG_PIXELFORMAT_8BPP = 1,      //!< = 0x00000001, Only 8bpp of color information, meaning only a pallete entry index of 256 colors default or custom defined.
            DISPLAYCONFIG_PIXELFORMAT_16BPP = 2,     //!< = 0x00000002, 16bpp format - meaning R: 5 bits, G: 5 bits B: 5 bits alpha 1 bit.
            DISPLAYCONFIG_PIXELFORMAT_24BPP = 3,     //!< = 0x00000003, 24bpp format - meaning R: 8 bits, G: 8 bits B: 8 bits.
            DISPLAYCONFIG_PIXELFORMAT_32BPP = 4,     //!< = 0x00000004, 32bpp format - meaning R: 8 bits, G: 8 bits B: 8 bits padding 8 bits.
            DISPLAYCONFIG_PIXELFORMAT_NONGDI = 5     //!< = 0x00000005, Indicates that Windows should not assume any format and the video present network (VidPN) source mode format should be used.
        }

        /// <summary>
        /// [32-bit id] The DISPLAYCONFIG_ROTATION enumeration identifies the clockwise rotation angle of images on the display.
        /// </summary>
        private enum DISPLAYCONFIG_ROTATION : int
        {
            DISPLAYCONFIG_ROTATION_IDENTITY = 1,     //!< = 1, No rotation required.
            DISPLAYCONFIG_ROTATION_ROTATE90 = 2,     //!< = 2, 90 degree clockwise rotation.
            DISPLAYCONFIG_ROTATION_ROTATE180 = 3     //!< = 3, 180 degree clockwise rotation.
        }

        /// <summary>
        /// [32-bit id] The DISPLAYCONFIG_SCALING enumeration identifies the scaling type.
        /// </summary>
        private enum DISPLAYCONFIG_SCALING : int
        {
            DISPLAYCONFIG_SCALING_IDENTITY = 1,                 //!< = 0x00000001
            DISPLAYCONFIG_SCALING_CENTERED = 2,                 //!< = 0x00000002
            DISPLAYCONFIG_SCALING_STRETCHED = 3,                //!< = 0x00000003
            DISPLAYCONFIG_SCALING_ASPECTRATIOCENTEREDMAX = 4,   //!< = 0x00000004
            DISPLAYCONFIG_SCALING_CUSTOM = 5,                   //!< = 0x00000005, Driver is free to use a driver private scaling mode during a mode set.
            DISPLAYCONFIG_SCALING_PREFERRED = 128,              //!< = 0x00000080, Initial value to indicate that the driver will not be using an override scaling mode. This is an invalid value for SetDisplayConfig.
        }

        /// <summary>
        /// [32-bit id] The DISPLAYCONFIG_SCANLINE_ORDERING enumeration identifies the scan-line ordering of displayed pixels.
        /// </summary>
        private enum DISPLAYCONFIG_SCANLINE_ORDERING : int
        {
            DISPLAYCONFIG_SCANLINE_ORDERING_UNSPECIFIED = 0,          //!< = 0x00000000, Scan-line ordering is not specified.
            DISPLAYCONFIG_SCANLINE_ORDERING_PROGRESSIVE = 1,          //!< = 0x00000001, Scan lines are displayed progressively.
            DISPLAYCONFIG_SCANLINE_ORDERING_INTERLACED = 2,           //!< = 0x00000002, Scan lines are displayed from upper to lower (top to bottom).
            DISPLAYCONFIG_SCANLINE_ORDERING_INTERLACED_UPPERFIELDFIRST = DISPLAYCONFIG_SCANLINE_ORDERING_INTERLACED, //!< = 0x00000002, The upper field is displayed first in an interlaced scan.
            DISPLAYCONFIG_SCANLINE_ORDERING_INTERLACED_LOWERFIELDFIRST = 3, //!< = 0x00000003, The lower field is displayed first in an interlaced scan.
        }

        /// <summary>
        /// [32-bit id] The DISPLAYCONFIG_SOURCE_DEVICE_NAME structure contains the name of the source device of a view.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DISPLAYCONFIG_SOURCE_DEVICE_NAME
        {
            public DISPLAYCONFIG_DEVICE_INFO_HEADER header;
            /// <summary>
            /// With CharSet.Unicode, SizeConst counts UTF-16 characters, so this field takes 64
            /// bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] //CCHDEVICENAME(32) - Windows2000/XP
            public string viewGdiDeviceName;
        }

        /// <summary>
        /// [32-bit id] The DISPLAYCONFIG_SOURCE_FLAGS enumeration specifies whether a path is active.
        /// </summary>
        private enum DISPLAYCONFIG_SOURCE_FLAGS : int
        {
            DISPLAYCONFIG_SOURCE_IN_USE = 1,  //!< = 0x00000001, The path is active and being used to create a Desktop data structure. Apps can enumerate all the active path descriptions to build a visual tree of the various outputs in the system. Note that this flag is an [out parameter] that can be used to determine whether the specified mode corresponds to an active path. Essentially, a source mode in use by an active path is also in use. This has significance on which adapter's representation should be present in the display configuration. If the source mode that is lying on top of its source mode index (as reported by the corresponding active path) belongs to the same adapter as represented in the mode then that mode will be represented otherwise not, unless this setting is forced such as when all paths are requested.
        }

        /// <summary>
        /// [32-bit id] The DISPLAYCONFIG_SOURCE_MODE structure contains information about a source mode.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DISPLAYCONFIG_SOURCE_MODE
        {
            public uint width;//UINT32
            public uint height;
            public DISPLAYCONFIG_PIXELFORMAT pixelFormat;
            public POINTL position;//LONG x;LONG y;
        }

        /// <summary>
        /// [32-bit id] The STRUCT out parameters for DisplayConfigGetDeviceInfo.
        /// The DISPLAYCONFIG_TARGET_DEVICE_NAME structure contains the display device name, that is, adapter moniker.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DISPLAYCONFIG_TARGET_DEVICE_NAME
        {
            public DISPLAYCONFIG_DEVICE_INFO_HEADER header;
            public DISPLAYCONFIG_TARGET_DEVICE_NAME_FLAGS flags;
            public DISPLAYCONFIG_VIDEO_OUTPUT_TECHNOLOGY outputTechnology;
            public ushort edidManufactureId; // Specifies the manufacturer ID of the monitor found in the EDID of the monitor.
            public ushort edidProductCodeId; // Specifies the product ID of the monitor found in the EDID of the monitor.
            public uint connectorInstance; // Specifies the instance of the connector for the monitor. For example, a connector instance value of zero (0) indicates the first connector on the display adapter. A value of 1 would indicate that it is the second connector. A value of N would indicate the n+1 connector.
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = /*CCHDEVICENAME*/ 64)]
            public string monitorFriendlyDeviceName;// Specifies the <see cref="https://msdn.microsoft.com/en-us/library/windows/hardware/ff570089.aspx">monitor friendly device name</see>.
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = /*CCHDEVICENAME*/ 128)]
            public string monitorDevicePat;
        }

        /// <summary>
        /// [32-bit id] This union contains several bitfield flags specified by the <see cref="DISPLAYCONFIG_TARGET_DEVICE_NAME_FLAGS_union"></see>.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DISPLAYCONFIG_TARGET_DEVICE_NAME_FLAGS
        {
            public uint /*value*/ value;
        }

        /// <summary>
        /// [32-bit id] The DISPLAYCONFIG_TARGET_FLAGS enumeration specifies information about the target, including whether or
        /// not the target is active and whether or not it is persistent across restarts.
        /// </summary>
        private enum DISPLAYCONFIG_TARGET_FLAGS : int
        {
            DISPLAYCONFIG_TARGET_IN_USE = 1,                                    //!< = 0x00000001, The target is active and being used for a path.
            DISPLAYCONFIG_TARGET_FORCIBLE = 2,                                  //!< = 0x00000002, The target was forced to be available in the path.
            DISPLAYCONFIG_TARGET_FORCED_AVAILABILITY_BOOT = 4,                  //!< = 0x00000004, The target is to be forced available on boot if the device is attached.
            DISPLAYCONFIG_TARGET_FORCED_AVAILABILITY_PATH = 8,                  //!< = 0x00000008, The target is forced available on boot if and only if it is attached to the path that is forcing it to be available.
            DISPLAYCONFIG_TARGET_FORCED_AVAILABILITY_SYSTEM = 16,               //!< = 0x00000010, The target is forced available on boot if and only if it is part of the PC or system device.
            DISPLAYCONFIG_TARGET_IS_HMD = 32,                                   //!< = 0x00000020, The target is a head mounted display (HMD).
        }
        [StructLayout(LayoutKind.Sequential)]
        private struct DISPLAYCONFIG_TARGET_MODE
        {
            public DISPLAYCONFIG_VIDEO_SIGNAL_INFO targetVideoSignalInfo;
        }

        /// <summary>
        /// The topology ID reported by the QueryDisplayConfig API routine. The values reported
        /// can be 0 or a combination of all IDs given in the list.The list is the same values given
        /// by the user to the SetDisplayConfig API routine.The identifier is reported only if at least
        /// two sources exist. Otherwise, the identifier is treated as microsoft internal reserved or invalid.
        /// </summary>
        private enum DISPLAYCONFIG_TOPOLOGY_ID : int
        {
            DISPLAYCONFIG_TOPOLOGY_INTERNAL = 1,        //!< = 0x00000001, The configuration used the PC menu, ie. Windows + P.
            DISPLAYCONFIG_TOPOLOGY_CLONE = 2,           //!< = 0x00000002,
            DISPLAYCONFIG_TOPOLOGY_EXTEND = 4,          //!< = 0x00000004,
            DISPLAYCONFIG_TOPOLOGY_EXTERNAL = 8,        //!< = 0x00000008,
        }

        /// <summary>
        /// [32-bit id] The DISPLAYCONFIG_VIDEO_OUTPUT_TECHNOLOGY enumeration defines video signal types.
        /// </summary>
        private enum DISPLAYCONFIG_VIDEO_OUTPUT_TECHNOLOGY : int
        {
            DISPLAYCONFIG_OUTPUT_TECHNOLOGY_OTHER = -1,
            DISPLAYCONFIG_OUTPUT_TECHNOLOGY_HD15 = 0,
            DISPLAYCONFIG_OUTPUT_TECHNOLOGY_SVIDEO = 1,
            DISPLAYCONFIG_OUTPUT_TECHNOLOGY_COMPOSITE_VIDEO = 2,
            DISPLAYCONFIG_OUTPUT_TECHNOLOGY_COMPONENT_VIDEO = 3,
            DISPLAYCONFIG_OUTPUT_TECHNOLOGY_DVI = 4,
            DISPLAYCONFIG_OUTPUT_TECHNOLOGY_HDMI = 5,
            DISPLAYCONFIG_OUTPUT_TECHNOLOGY_LVDS = 6,
            DISPLAYCONFIG_OUTPUT_TECHNOLOGY_D_JPN = 8,
            DISPLAYCONFIG_OUTPUT_TECHNOLOGY_SDI = 9,
            DISPLAYCONFIG_OUTPUT_TECHNOLOGY_DISPLAYPORT_EXTERNAL = 10, //!< = 10
            DISPLAYCONFIG_OUTPUT_TECHNOLOGY_DISPLAYPORT_EMBEDDED = 11, //!< = 11
            DISPLAYCONFIG_OUTPUT_TECHNOLOGY_UDI_EXTERNAL = 12,
            DISPLAYCONFIG_OUTPUT_TECHNOLOGY_UDI_EMBEDDED = 13,
            DISPLAYCONFIG_OUTPUT_TECHNOLOGY_SDTVDONGLE = 14,
            DISPLAYCONFIG_OUTPUT_TECHNOLOGY_MIRACAST = 15,
            DISPLAYCONFIG_OUTPUT_TECHNOLOGY_INDIRECT_WIRED  = 16,
            DISPLAYCONFIG_OUTPUT_TECHNOLOGY_INDIRECT_VIRTUAL = 17,
            /// <summary>
            /// This equals 0x80000000 as a signed 32-bit value.
            /// </summary>
            DISPLAYCONFIG_OUTPUT_TECHNOLOGY_INTERNAL = -2147483648, //!< = 0x80000000
        }

        /// <summary>
        /// This data structure stores the video signal information of the target mode.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DISPLAYCONFIG_VIDEO_SIGNAL_INFO
        {
            public ulong pixelRate;//!< UINT64, Target's pixel rate. Also, a target scopes for the primary frequency used for vertical synchronizations.
            public DISPLAYCONFIG_RATIONAL hSyncFreq;//!< DISPLAYCONFIG_RATIONAL, Horizontal scans frequency.
            public DISPLAYCONFIG_RATIONAL vSyncFreq;//!< DISPLAYCONFIG_RATIONAL, Vertical scans frequency.
            public DISPLAYCONFIG_2DREGION activeSize;//!< DISPLAYCONFIG_2DREGION, Active region that is neither synchrozination nor a blank region.
            public DISPLAYCONFIG_2DREGION totalSize;//!< DISPLAYCONFIG_2DREGION, Active and non-active regions.
            public uint videoStandard;//!< UINT32, Video standard and vsync method. See the D3DKMDT_VIDEO_SIGNAL_STANDARD values from "d3dkmdt.h".
            public DISPLAYCONFIG_SCANLINE_ORDERING scanLineOrdering;//!< UINT32, Progressive or interlaced and for interlaced which field defines an image's upper boundary.
        }

        #endregion

        #region //Display_Info

        /// <summary>
        /// Describes a physical or logical display device. This structure is described also as DISPLAY_DEVICE structure.
        /// </summary>
        /// <remarks>
        /// ID: 32-bit id.
        /// When, An application that enumerates display devices through the <see cref="https://msdn.microsoft.com/en-us/library/windows/desktop/dd162609.aspx">EnumDisplayDevices</see>.
        /// References: 
        /// <see cref="https://msdn.microsoft.com/en-us/library/windows/desktop/dd183570.aspx">DISPLAY_DEVICE</see>.
        /// </remarks>
        public struct DISPLAY_DEVICE
        {
            [MarshalAs(UnmanagedType.U4)]
            public int cb; // Receives the size of the structure.
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string DeviceName; // Receives an adapter or monitor name. Note that for multiple display adapters, it is "\\.\DisplayN", such as "\\.\Display2".
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceString; // Receives an adapter or monitor display description. An adapter named "\\.\Display1" may return "NVIDIA GeForce GTX 1650Ti" and a monitor named "\\.\Display1\Monitor0" may return "NVIDIA GeForce GTX 1650Ti" or "LG Electronics 27UL550".
            [MarshalAs(UnmanagedType.U4)]
            public DisplayDeviceStateFlags StateFlags; // Can be any combination of The DisplayDeviceStateFlags flags and receives a set of bit flags that specify device state.
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceKey;
        }

        public enum DMDO : int
        {
            DEFAULT = 0,
            D90 = 1,
            D180 = 2,
            D270 = 3
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct DEVMODE
        {
            public const int DM_DISPLAYFREQUENCY = 0x400000;
            public const int DM_PELSWIDTH = 0x80000;
            public const int DM_PELSHEIGHT = 0x100000;
            private const int CCHDEVICENAME = 32;
            private const int CCHFORMNAME = 32;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCHDEVICENAME)]
            public string dmDeviceName;
            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            public int dmFields;

            public int dmPositionX;
            public int dmPositionY;

            public DMDO dmDisplayOrientation;
            public int dmDisplayFixedOutput;

            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCHFORMNAME)]
            public string dmFormName;
            public short dmLogPixels;
            public int dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;

            public int dmDisplayFlags;
            public int dmDisplayFrequency;

            public int dmICMMethod;
            public int dmICMIntent;
            public int dmMediaType;
            public int dmDitherType;
            public int dmReserved1;
            public int dmReserved2;

            public int dmPanningWidth;
            public int dmPanningHeight;
        }

        [Flags]
        public enum DisplayDeviceStateFlags : int
        {
            /// <summary>
            /// The device is part of the desktop.
            /// </summary>
            AttachedToDesktop = 0x1,
            MultiDriver = 0x2,
            /// <summary>
            /// The device is the primary desktop.
            /// </summary>
            PrimaryDevice = 0x4,
            /// <summary>
            /// Represent a pseudo device used to mirror application drawing for remoting or other purposes.
            /// </summary>
            MirroringDriver = 0x8,
            /// <summary>
            /// The device is VGA compatible.
            /// </summary>
            VGACompatible = 0x10,
            /// <summary>
            /// The device is removable; it cannot be the primary display.
            /// </summary>
            Removable = 0x20,
            /// <summary>
            /// The device has more display modes than its output devices supported.
            /// </summary>
            ModesPruned = 0x8000000,
            Remote = 0x4000000,
            Disconnect = 0x2000000
        }

        #endregion


        #region //Relative_API

        [StructLayout(LayoutKind.Sequential)]
        private struct POINTL
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }


        /// <summary>
        /// [32-bit id] The QDC_* flags are a set of options that control the scope of the resulting paths and modes array. Multiple options may be selected.
        /// </summary>
        private enum QDC : int
        {
            QDC_ALL_PATHS = 0x00000001,              //!< = 0x00000001
            QDC_ONLY_ACTIVE_PATHS = 0x00000002,      //!< = 0x00000002, Only active paths should be returned, independent of validity.
            QDC_DATABASE_CURRENT = 0x00000004,       //!< = 0x00000004, Means to return the current database. Can only be set if QDC_ALL_PATHS is not set. This will only return validated paths.
            QDC_VIRTUAL_MODE_AWARE = 0x00000010,     //!< = 0x00000010, Will allow advanced paths flagged with the target flag: DISPLAYCONFIG_PATH_SUPPORT_VIRTUAL_MODE, to appear.
            QDC_INCLUDE_HMD = 0x00000020,            //!< = 0x00000020, Instructs the system to use the database scrambled as the user would with PC Menu. The default value is to not include partial paths where the targets are HMDs. Note: This flag is currently unsupported.
        }


        #endregion

        #endregion

        #region ***  Variable  ***

        // Initialize HDR state
        public static bool Init(string RegPath, int PlatformType, string Log_path)
        {
            // Setting Log Path
            C_Log.Init(Log_path, @"\HDR", "API_HDR");

            // Get Registry Path
            Class_variable.RegPath = RegPath;
            C_Log.Print("****");
            C_Log.Print("RegPath:" + Class_variable.RegPath + " | PlatformType:" + PlatformType + " | LogPath:" + Log_path);

            // Get OS Version
            try
            {
                // GetValue returns the default "" when the value is missing, and null when the key
                // is missing. Either way the conversion throws, the catch leaves OS_Version
                // unchanged, and the 22000 build check decides the rest.
                string OS_Version = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentBuild", "").ToString();
                Class_variable.OS_Version = Convert.ToInt32(OS_Version);
                C_Log.Print("OS_Version:" + Class_variable.OS_Version);
            }
            catch { }

            // Reset & Create Registry
            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "Support", "0", Microsoft.Win32.RegistryValueKind.DWord);
            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "AutoHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "HDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "HDR_Support", "0", Microsoft.Win32.RegistryValueKind.DWord);
            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR_Visible", "0", Microsoft.Win32.RegistryValueKind.DWord);
            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "DisplayChange", "0", Microsoft.Win32.RegistryValueKind.DWord);
            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "SettingHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
            C_Log.Print("Create Clear");

            // Check OS Version
            if (Class_variable.OS_Version >= 22000)
            {
                // Check Platform Type
                try
                {
                    Class_variable.PlatformType = PlatformType;
                    // PlatformType 1 is the case the logs call notebook. Only there is
                    // HDColorQualityOnBattery set under the current user.
                    if (Class_variable.PlatformType == 1)
                    {
                        Class_Registry.HKCU_SetKeyValue(@"SOFTWARE\Microsoft\Windows\CurrentVersion\VideoSettings", "HDColorQualityOnBattery", 1, Microsoft.Win32.RegistryValueKind.DWord);
                    }
                }
                catch
                {
                    return false;
                }

                // Get Display
                GetDisplay();   // Check: IsHDRSupport, IsHDREnable

                // Check HDR Support
                if (!Class_variable.IsHDRSupport)
                {
                    //  Determine whether it's in the whitelist
                    Class_variable.IsListSupport = IsSupportList();
                    if (!Class_variable.IsListSupport)
                    {
                        // Check Streaming Support
                        Class_variable.IsStreamSupport = Check_StreamingHDR_Support();
                        if (!Class_variable.IsStreamSupport)
                        {
                            C_Log.Print("All Not Support");
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "Support", "0", Microsoft.Win32.RegistryValueKind.DWord);
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "AutoHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "HDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "HDR_Support", "0", Microsoft.Win32.RegistryValueKind.DWord);
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR_Visible", "0", Microsoft.Win32.RegistryValueKind.DWord);

                            // HDR Status Watch
                            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "SettingHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                            return true;
                        }
                    }
                }

                // Already Support HDR
                Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "Support", "1", Microsoft.Win32.RegistryValueKind.DWord);
                if (Class_variable.IsHDRSupport)
                {
                    C_Log.Print("Support HDR");
                    Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "HDR_Support", 1, Microsoft.Win32.RegistryValueKind.DWord);

                    // Check HDR Status
                    if (Class_variable.IsHDREnable)
                    {
                        C_Log.Print("HDR is enable");
                        Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "HDR", "1", Microsoft.Win32.RegistryValueKind.DWord);

                        // Update AutoHDR
                        GetAutoHDR();
                        // On a notebook with a single listed display and HDR on, the playback HDR
                        // toggle is hidden and its state is forced to 0.
                        if (Class_variable._DisplayInfo.Count == 1 && Class_variable.PlatformType == 1)
                        {
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR_Visible", "0", Microsoft.Win32.RegistryValueKind.DWord);
                        }
                        else
                        {
                            // Update StreamHDR
                            GetStreamHDR();
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR_Visible", "1", Microsoft.Win32.RegistryValueKind.DWord);
                        }

                    }
                    else
                    {
                        C_Log.Print("HDR is disable");
                        Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "HDR", "0", Microsoft.Win32.RegistryValueKind.DWord);

                        // Check Game Support or Not
                        if (Class_variable._DisplayInfo.Count > 1 && Class_variable.PlatformType == 1)
                        {
                            // Update StreamHDR
                            GetStreamHDR();
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR_Visible", "1", Microsoft.Win32.RegistryValueKind.DWord);
                        }
                        else
                        {
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR_Visible", "0", Microsoft.Win32.RegistryValueKind.DWord);
                        }
                    }

                    // Search HDR Monitor Device
                    Class_Registry.HKLM_GetKeyTree(@"SYSTEM\CurrentControlSet\Control\GraphicsDrivers\MonitorDataStore\");

                    // UseHDR Status Watch
                    Class_Watcher.StartWatcher(RegEvent_UseHDREventWatcher_EventArrived);
                }
                else
                {
                    Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "HDR_Support", 0, Microsoft.Win32.RegistryValueKind.DWord);
                    GetStreamHDR();
                    Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR_Visible", "1", Microsoft.Win32.RegistryValueKind.DWord);
                    Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "AutoHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                    Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "HDR", "0", Microsoft.Win32.RegistryValueKind.DWord);

                }

                // Its include, EnableHDRForPlayback (StreamingHDR)  
                Class_Watcher.StartWatcher(RegEvent_SettingHDREventWatcher_EventArrived);

                // HDR Status Watch
                SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

                return true;
            }
            else
            {
                Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "Support", "0", Microsoft.Win32.RegistryValueKind.DWord);
                Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "AutoHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "HDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "HDR_Support", "0", Microsoft.Win32.RegistryValueKind.DWord);
                Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR_Visible", "0", Microsoft.Win32.RegistryValueKind.DWord);
                return false;
            }
        }

        /// <summary>
        /// Streaming HDR Support
        /// (Notebook, FHD)
        /// </summary>
        public static bool Check_StreamingHDR_Support()
        {
            C_Log.Print("Start Check StreamingHDR Suppot");
            if (Class_variable.PlatformType == 1)
            {
                C_Log.Print("It is Notebook");
                foreach (Class_variable.DisplayInfo info in Class_variable._DisplayInfo)
                {
                    // Both dimensions must reach 1920x1080 on at least one listed display. Width
                    // and Height are 0 unless GetDisplay's second pass filled them.
                    if ((info.Width >= 1920) && (info.Height >= 1080))
                    {
                        C_Log.Print("Resolution over 1920*1080");
                        return true;
                    }
                }
                return false;
            }
            else
                return false;
        }

        public static void GetStreamHDR()
        {
            // The returned name is used as the user hive prefix under HKEY_USERS for every
            // per-user path in this class.
            Class_variable.HKC_Auto = Class_Registry.HKC_GetKeyTree(@"HKEY_USERS\");
            string keyName = Class_variable.HKC_Auto + @"\SOFTWARE\Microsoft\Windows\CurrentVersion\VideoSettings";
            RegistryKey k = Microsoft.Win32.Registry.Users.OpenSubKey(keyName);
            if (k != null)
            {
                int Val = Class_Registry.HKU_GetKeyIntValue(keyName, "EnableHDRForPlayback");
                try
                {
                    // -1 is the value HKU_GetKeyIntValue is checked against for a missing or
                    // unreadable value. In that case the value is created as 0 and StreamHDR
                    // mirrors 0.
                    if (Val != -1)
                    {
                        // Values other than 0, 1 and -1 leave StreamHDR as it was.
                        if (Val == 1)
                        {
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR", "1", Microsoft.Win32.RegistryValueKind.DWord);
                        }
                        else if (Val == 0)
                        {
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                        }
                    }
                    else
                    {
                        try
                        {
                            Class_Registry.HKU_SetKeyValue(keyName, "EnableHDRForPlayback", 0, Microsoft.Win32.RegistryValueKind.DWord);
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                        }
                        catch { }


                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                try
                {
                    Class_Registry.HKU_SetKeyValue(keyName, "EnableHDRForPlayback", 0, Microsoft.Win32.RegistryValueKind.DWord);
                    Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                }
                catch { }

            }

            // StreamHDR Change Watch
            Class_Watcher.StartWatcher(RegEvent_StreamHDREventWatcher_EventArrived);

            // Display Change
            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "DisplayChange", "1", Microsoft.Win32.RegistryValueKind.DWord);
        }

        public static void GetAutoHDR()
        {
            Class_variable.HKC_Auto = Class_Registry.HKC_GetKeyTree(@"HKEY_USERS\");
            String keyName = Class_variable.HKC_Auto + @"\SOFTWARE\Microsoft\DirectX\UserGpuPreferences";
            RegistryKey k = Microsoft.Win32.Registry.Users.OpenSubKey(keyName);
            if (k != null)
            {
                // The mirrored state comes from substrings of a semicolon-separated settings
                // string. If neither "AutoHDREnable=0;" nor "AutoHDREnable=1;" is present, AutoHDR
                // keeps its previous value.
                string Val = Class_Registry.HKU_GetKeyValue(keyName, "DirectXUserGlobalSettings");
                if (!string.IsNullOrEmpty(Val))
                {
                    Console.WriteLine("Value Exists!");
                    if (Val.Contains("AutoHDREnable=0;"))
                    {
                        Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "AutoHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                    }
                    else if (Val.Contains("AutoHDREnable=1;"))
                    {
                        Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "AutoHDR", "1", Microsoft.Win32.RegistryValueKind.DWord);
                    }
                }
                else
                {
                    try
                    {
                        // A missing or empty value is written as "AutoHDREnable=0;", so the
                        // setting exists before the app shows it as off.
                        Class_Registry.HKU_SetKeyValue(keyName, "DirectXUserGlobalSettings", "AutoHDREnable=0;", Microsoft.Win32.RegistryValueKind.String);
                        Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "AutoHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                    }
                    catch { }

                }
            }
            else
            {
                //第一種情況
                keyName = Class_variable.HKC_Auto + @"\SOFTWARE\Microsoft\DirectX\UserGpuPreferences";
                k = Microsoft.Win32.Registry.Users.OpenSubKey(keyName);
                if (k != null)
                {
                    try
                    {
                        Class_Registry.HKU_SetKeyValue(keyName, "DirectXUserGlobalSettings", "AutoHDREnable=0;", Microsoft.Win32.RegistryValueKind.String);
                        Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "AutoHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                    }
                    catch { }

                }
                else
                {
                    //遇到第二種情況，建立第一種情況，然後套用
                    k = Microsoft.Win32.Registry.Users.OpenSubKey(Class_variable.HKC_Auto + @"\SOFTWARE\Microsoft\DirectX");
                    if (k != null)
                    {
                        Class_Registry.HKU_SetKeyValue(keyName, "DirectXUserGlobalSettings", "AutoHDREnable=0;", Microsoft.Win32.RegistryValueKind.String);
                        Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "AutoHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                    }
                    else
                    {
                        //遇到都沒有，直接都建立好在做
                        Microsoft.Win32.Registry.Users.CreateSubKey(Class_variable.HKC_Auto + @"\SOFTWARE\Microsoft\DirectX");
                        Class_Registry.HKU_SetKeyValue(keyName, "DirectXUserGlobalSettings", "AutoHDREnable=0;", Microsoft.Win32.RegistryValueKind.String);
                        Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "AutoHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                    }

                }
            }

            // Display Change
            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "DisplayChange", "1", Microsoft.Win32.RegistryValueKind.DWord);

            // Its include, AutoHDR
            Class_Watcher.StartWatcher(RegEvent_AutoHDREventWatcher_EventArrived);
        }

        /// <summary>
        /// Determine whether it's in the whitelist
        /// </summary>
        /// <returns></returns>
        public static bool IsSupportList()
        {
            foreach (Class_variable.DisplayInfo info in Class_variable._DisplayInfo)
            {
                try
                {
                    string item = info.MonitorID.ToLower();
                    // The comparison is case-insensitive because the ID is lowered and the list
                    // entries are lowercase. A null MonitorID throws and is skipped by the catch.
                    if (item.Contains("auo42eb") || item.Contains("auo41eb") || item.Contains("auo278e") || item.Contains("sdc415f") || item.Contains("auodb95"))
                    {
                        C_Log.Print("Is in white list :" + item);
                        return true;
                    }
                }
                catch { }
            }
            return false;
        }
        #endregion

        #region //Registry watch Event


        internal static void RegEvent_SettingHDREventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // Get Reg Value
            Class_variable.HKC_Auto = Class_Registry.HKC_GetKeyTree(@"HKEY_USERS\");
            string keyName = Class_variable.HKC_Auto + @"\SOFTWARE\Microsoft\Windows\CurrentVersion\VideoSettings";
            Class_variable.HKC_Auto = Class_Registry.HKC_GetKeyTree(@"HKEY_USERS\");
            String keyName2 = Class_variable.HKC_Auto + @"\SOFTWARE\Microsoft\DirectX\UserGpuPreferences";

            try
            {
                // SettingHDR is a one-shot command from the settings app: 1 and 2 turn playback
                // HDR on and off, 3 and 4 turn automatic HDR on and off. After acting, the value
                // is reset to 0. Any other value is ignored and left in place.
                int SettingValue = Class_Registry.HKLM_GetKeyIntValue(Class_variable.RegPath + @"\HDR", "SettingHDR");
                if (SettingValue != -1)
                {
                    switch (SettingValue)
                    {
                        case 1: //Turn on StreamHDR
                            Class_Registry.HKU_SetKeyValue(keyName, "EnableHDRForPlayback", 1, Microsoft.Win32.RegistryValueKind.DWord);// On
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "SettingHDR", 0, Microsoft.Win32.RegistryValueKind.DWord);// Off
                            break;
                        case 2: //Turn off StreamHDR
                            Class_Registry.HKU_SetKeyValue(keyName, "EnableHDRForPlayback", 0, Microsoft.Win32.RegistryValueKind.DWord);// Off
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "SettingHDR", 0, Microsoft.Win32.RegistryValueKind.DWord);// Off
                            break;
                        case 3: //Turn on AutoHDR
                            // This replaces the whole DirectXUserGlobalSettings string, so other
                            // settings that were stored in it are dropped.
                            Class_Registry.HKU_SetKeyValue(keyName2, "DirectXUserGlobalSettings", "SwapEffectUpgradeEnable=1;AutoHDREnable=1;", Microsoft.Win32.RegistryValueKind.String);// On
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "SettingHDR", 0, Microsoft.Win32.RegistryValueKind.DWord);// Off
                            // GetAutoHDR is called again so the mirrored AutoHDR value follows the
                            // write right away.
                            GetAutoHDR();
                            break;
                        case 4: //Turn off AutoHDR
                            Class_Registry.HKU_SetKeyValue(keyName2, "DirectXUserGlobalSettings", "AutoHDREnable=0;", Microsoft.Win32.RegistryValueKind.String);// Off
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "SettingHDR", 0, Microsoft.Win32.RegistryValueKind.DWord);// Off
                            GetAutoHDR();
                            break;
                    }
                }
            }
            catch
            {
                // On any failure the command is cleared, so the same request is not retried on the
                // next event.
                Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "SettingHDR", 0, Microsoft.Win32.RegistryValueKind.DWord);// Off
            }
        }


        internal static void RegEvent_UseHDREventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            //===State Confirm===/
            GetHDRStatus();
            if (Class_variable.IsHDREnable)
            {
                Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "HDR", 1, Microsoft.Win32.RegistryValueKind.DWord);// On
                GetAutoHDR();
                // These visibility rules are the same as in Init and in the display change
                // handler. Keep the three in step.
                if (Class_variable._DisplayInfo.Count == 1 && Class_variable.PlatformType == 1)
                {
                    Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR_Visible", 0, Microsoft.Win32.RegistryValueKind.DWord);
                }
                else
                {
                    GetStreamHDR();
                    Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR_Visible", 1, Microsoft.Win32.RegistryValueKind.DWord);
                }

            }
            else
            {
                Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "HDR", 0, Microsoft.Win32.RegistryValueKind.DWord);// Off
                if (Class_variable._DisplayInfo.Count > 1 && Class_variable.PlatformType == 1)
                {
                    Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR_Visible", 1, Microsoft.Win32.RegistryValueKind.DWord);
                }
                else
                {
                    GetStreamHDR();
                    Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR_Visible", 0, Microsoft.Win32.RegistryValueKind.DWord);
                }
            }
            // Display Change
            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "DisplayChange", "1", Microsoft.Win32.RegistryValueKind.DWord); // On
        }

        /// <summary>
        /// **0: hkcu\Software\Microsoft\DirectX\UserGpuPreferences DirectXUserGlobalSettings AutoHDREnable=0;
        /// **1: hkcu\Software\Microsoft\DirectX\UserGpuPreferences DirectXUserGlobalSettings AutoHDREnable=1;
        /// </summary>
        internal static void RegEvent_AutoHDREventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // Only "AutoHDREnable=0;" and "AutoHDREnable=1;" are recognised. DisplayChange is
            // raised only when the value is non-empty.
            Class_variable.HKC_Auto = Class_Registry.HKC_GetKeyTree(@"HKEY_USERS\");
            String keyName = Class_variable.HKC_Auto + @"\SOFTWARE\Microsoft\DirectX\UserGpuPreferences";
            string Val = Class_Registry.HKU_GetKeyValue(keyName, "DirectXUserGlobalSettings");
            if (!string.IsNullOrEmpty(Val))
            {
                if (Val.Contains("AutoHDREnable=0;"))
                {
                    Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "AutoHDR", 0, Microsoft.Win32.RegistryValueKind.DWord);// Off

                }
                else if (Val.Contains("AutoHDREnable=1;"))
                {
                    Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "AutoHDR", 1, Microsoft.Win32.RegistryValueKind.DWord);// On
                }

                // Display Change
                Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "DisplayChange", "1", Microsoft.Win32.RegistryValueKind.DWord); // On
            }
        }

        /// <summary>
        /// **0: HKEY_USERS\.DEFAULT\SOFTWARE\Microsoft\Windows\CurrentVersion\VideoSettings EnableHDRForPlayback 0x0
        /// **1: HKEY_USERS\.DEFAULT\SOFTWARE\Microsoft\Windows\CurrentVersion\VideoSettings EnableHDRForPlayback 0x1
        /// </summary>
        internal static void RegEvent_StreamHDREventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            Class_variable.HKC_Auto = Class_Registry.HKC_GetKeyTree(@"HKEY_USERS\");
            string keyName = Class_variable.HKC_Auto + @"\SOFTWARE\Microsoft\Windows\CurrentVersion\VideoSettings";
            RegistryKey k = Microsoft.Win32.Registry.Users.OpenSubKey(keyName);
            if (k != null)
            {
                int Val = Class_Registry.HKU_GetKeyIntValue(keyName, "EnableHDRForPlayback");
                if (Val != -1)
                {
                    if (Val == 1)
                    {
                        Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR", 1, Microsoft.Win32.RegistryValueKind.DWord);
                    }
                    else if (Val == 0)
                    {
                        Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR", 0, Microsoft.Win32.RegistryValueKind.DWord);
                    }
                }
                else
                {
                    try
                    {
                        Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR", 0, Microsoft.Win32.RegistryValueKind.DWord);
                    }
                    catch { }

                }
            }

            // Display Change
            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "DisplayChange", "1", Microsoft.Win32.RegistryValueKind.DWord); // On
        }

        /// <summary>
        /// This repeats Init's decision on every display change but skips the platform and OS
        /// version reads, and reuses the stored values.
        /// </summary>
        static private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            GetDisplay(); // Check: IsHDRSupport, IsHDREnable
            if (!Class_variable.IsHDRSupport)
            {
                Class_variable.IsListSupport = IsSupportList(); //Determine whether it's in the whitelist
                if (!Class_variable.IsListSupport)
                {
                    // Check Streaming Support
                    Class_variable.IsStreamSupport = Check_StreamingHDR_Support();
                    if (!Class_variable.IsStreamSupport)
                    {
                        Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "Support", "0", Microsoft.Win32.RegistryValueKind.DWord);
                        Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "AutoHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                        Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "HDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                        Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "HDR_Support", "0", Microsoft.Win32.RegistryValueKind.DWord);
                        Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                        Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR_Visible", "0", Microsoft.Win32.RegistryValueKind.DWord);

                        // Display Change
                        Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "DisplayChange", "1", Microsoft.Win32.RegistryValueKind.DWord);
                        return;
                    }
                }
            }

            // Check OS Version
            if (Class_variable.OS_Version >= 22000)
            {
                // Support is written before the HDR check, so it is 1 on every path that gets past
                // the early return above.
                Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "Support", "1", Microsoft.Win32.RegistryValueKind.DWord);
                if (Class_variable.IsHDRSupport)
                {
                    Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "HDR_Support", 1, Microsoft.Win32.RegistryValueKind.DWord);
                    if (Class_variable.IsHDREnable)
                    {
                        Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "HDR", "1", Microsoft.Win32.RegistryValueKind.DWord);

                        // Update AutoHDR
                        GetAutoHDR();
                        if (Class_variable._DisplayInfo.Count == 1 && Class_variable.PlatformType == 1)
                        {
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR_Visible", "0", Microsoft.Win32.RegistryValueKind.DWord);
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                        }
                        else
                        {
                            // Update StreamHDR
                            GetStreamHDR();
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR_Visible", "1", Microsoft.Win32.RegistryValueKind.DWord);
                        }

                    }
                    else
                    {
                        Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "HDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                        if (Class_variable._DisplayInfo.Count > 1 && Class_variable.PlatformType == 1)
                        {
                            GetStreamHDR();
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR_Visible", "1", Microsoft.Win32.RegistryValueKind.DWord);
                        }
                        else
                        {
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR_Visible", "0", Microsoft.Win32.RegistryValueKind.DWord);
                        }
                    }


                    // Search HDR Monitor Device
                    Class_Registry.HKLM_GetKeyTree(@"SYSTEM\CurrentControlSet\Control\GraphicsDrivers\MonitorDataStore\");
                    // The watcher is started again on each display change that finds HDR hardware.
                    Class_Watcher.StartWatcher(RegEvent_UseHDREventWatcher_EventArrived);
                }
                else
                {
                    Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "HDR_Support", 0, Microsoft.Win32.RegistryValueKind.DWord);
                    GetStreamHDR();
                    Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR_Visible", "1", Microsoft.Win32.RegistryValueKind.DWord);
                    Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "AutoHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                    Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "HDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                }
            }
            else
            {
                Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "Support", "0", Microsoft.Win32.RegistryValueKind.DWord);
                Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "AutoHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "HDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "HDR_Support", "0", Microsoft.Win32.RegistryValueKind.DWord);
                Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR", "0", Microsoft.Win32.RegistryValueKind.DWord);
                Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "StreamHDR_Visible", "0", Microsoft.Win32.RegistryValueKind.DWord);
            }

            // Display Change
            Class_Registry.HKLM_SetKeyValue(Class_variable.RegPath + @"\HDR", "DisplayChange", "1", Microsoft.Win32.RegistryValueKind.DWord);
        }

        #endregion

        #region //User32.dll

        public static void GetDisplay()
        {
            // Create Display Info
            if (Class_variable._DisplayInfo == null) Class_variable._DisplayInfo = new List<Class_variable.DisplayInfo>();
            else Class_variable._DisplayInfo.Clear();

            // Create HDR Info
            Class_variable.IsHDRSupport = false;
            Class_variable.IsHDREnable = false;

            // Get Display Path
            int API_RETURN;
            // The buffer sizes are asked first so the arrays below are large enough. Any nonzero
            // return is a Win32 error code and aborts the whole scan.
            API_RETURN = GetDisplayConfigBufferSizes(QDC.QDC_ONLY_ACTIVE_PATHS, out int PathElement, out int ArrayElement);
            if (API_RETURN != 0)
                throw new Win32Exception(API_RETURN);

            // Get Display Path
            DISPLAYCONFIG_PATH_INFO[] InfoArray = new DISPLAYCONFIG_PATH_INFO[PathElement];
            DISPLAYCONFIG_MODE_INFO[] InfoArray_Mode = new DISPLAYCONFIG_MODE_INFO[ArrayElement];
            // The topology pointer is passed as IntPtr.Zero because that output is only allowed
            // with QDC_DATABASE_CURRENT, not with QDC_ONLY_ACTIVE_PATHS.
            API_RETURN = QueryDisplayConfig(QDC.QDC_ONLY_ACTIVE_PATHS, ref PathElement, InfoArray, ref ArrayElement, InfoArray_Mode, IntPtr.Zero);
            if (API_RETURN != 0)
                throw new Win32Exception(API_RETURN);

            int count = 0;
            // Any failure for a single path throws, so one bad target ends the scan for every
            // display.
            foreach (DISPLAYCONFIG_PATH_INFO info in InfoArray)
            {
                DISPLAYCONFIG_PATH_INFO path = info;

                // Get Monitor Info
                DISPLAYCONFIG_TARGET_DEVICE_NAME deviceName = new DISPLAYCONFIG_TARGET_DEVICE_NAME();
                deviceName.header.type = DISPLAYCONFIG_DEVICE_INFO_TYPE.DISPLAYCONFIG_DEVICE_INFO_GET_TARGET_NAME;
                // The header size must equal the marshaled size of the whole packet. The API uses
                // type and size together to decide how to fill it, so adding or resizing a field
                // here changes what is sent.
                deviceName.header.size = Marshal.SizeOf(typeof(DISPLAYCONFIG_TARGET_DEVICE_NAME));
                deviceName.header.adapterId = path.targetInfo.adapterId;
                deviceName.header.id = path.targetInfo.id;
                API_RETURN = DisplayConfigGetDeviceInfo(ref deviceName);
                if (API_RETURN != 0)
                    throw new Win32Exception(API_RETURN);

                // Get HDR Info
                DISPLAYCONFIG_GET_ADVANCED_COLOR_INFO colorInfo = new DISPLAYCONFIG_GET_ADVANCED_COLOR_INFO();
                colorInfo.header.type = DISPLAYCONFIG_DEVICE_INFO_TYPE.DISPLAYCONFIG_DEVICE_INFO_GET_ADVANCED_COLOR_INFO;
                // The size must match this struct's marshaled layout, or the call fails and
                // Win32Exception is thrown.
                colorInfo.header.size = Marshal.SizeOf(typeof(DISPLAYCONFIG_GET_ADVANCED_COLOR_INFO));
                colorInfo.header.adapterId = path.targetInfo.adapterId;
                colorInfo.header.id = path.targetInfo.id;
                API_RETURN = DisplayConfigGetDeviceInfo(ref colorInfo);
                if (API_RETURN != 0)
                    throw new Win32Exception(API_RETURN);

                // Read HDR Info
                if (colorInfo.advancedColorSupported) Class_variable.IsHDRSupport = true;
                if (colorInfo.advancedColorEnabled) Class_variable.IsHDREnable = true;
                C_Log.Print("---------------------------------------------");
                C_Log.Print("Output:" + path.targetInfo.outputTechnology);

                // Create HDR Monitor Info
                if (!colorInfo.advancedColorSupported
                    && path.targetInfo.outputTechnology != DISPLAYCONFIG_VIDEO_OUTPUT_TECHNOLOGY.DISPLAYCONFIG_OUTPUT_TECHNOLOGY_INTERNAL
                    && path.targetInfo.outputTechnology != DISPLAYCONFIG_VIDEO_OUTPUT_TECHNOLOGY.DISPLAYCONFIG_OUTPUT_TECHNOLOGY_DISPLAYPORT_EMBEDDED)
                {
                    // DO NOTHING
                }
                else
                {

                    Class_variable.DisplayInfo displayInfo = new Class_variable.DisplayInfo { DevicePat = deviceName.monitorDevicePat };
                    try
                    {
                        // The device path is split on '#'. For example, a path
                        // "\\?\DISPLAY#ABC1234#5&1a2b&0&UID0#{...}" gives MonitorID "ABC1234" and
                        // Registry "5&1a2b&0&UID0". With fewer parts the index throws, the catch
                        // swallows it, and both fields stay null.
                        string[] FoundDevicePat = displayInfo.DevicePat.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
                        displayInfo.MonitorID = FoundDevicePat[1];
                        displayInfo.Registry = FoundDevicePat[2];
                    }
                    catch { }
                    displayInfo.DeviceFriendlyName = deviceName.monitorFriendlyDeviceName;
                    displayInfo.IsSupportHDR = colorInfo.advancedColorSupported;
                    displayInfo.HDRStatus = colorInfo.advancedColorEnabled;
                    displayInfo.OutputType = path.targetInfo.outputTechnology.ToString();
                    DISPLAYCONFIG_SOURCE_DEVICE_NAME sourceName = new DISPLAYCONFIG_SOURCE_DEVICE_NAME();
                    sourceName.header.type = DISPLAYCONFIG_DEVICE_INFO_TYPE.DISPLAYCONFIG_DEVICE_INFO_GET_SOURCE_NAME;
                    sourceName.header.size = Marshal.SizeOf(typeof(DISPLAYCONFIG_SOURCE_DEVICE_NAME));
                    sourceName.header.adapterId = path.sourceInfo.adapterId;
                    sourceName.header.id = path.sourceInfo.id;
                    if (DisplayConfigGetDeviceInfo(ref sourceName) == 0)
                        displayInfo.DeviceName = sourceName.viewGdiDeviceName;
                    // Number is the position among listed paths only, not the path index from
                    // QueryDisplayConfig.
                    displayInfo.Number = count;
                    Class_variable._DisplayInfo.Add(displayInfo);

                    Console.WriteLine(deviceName.monitorFriendlyDeviceName);
                    Console.WriteLine(" outputTechnology: " + path.targetInfo.outputTechnology.ToString());
                    Console.WriteLine(" Advanced Color Supported: " + colorInfo.advancedColorSupported.ToString());
                    Console.WriteLine(" Advanced Color Enabled  : " + colorInfo.advancedColorEnabled.ToString());
                    count++;
                }

                // Debug
                C_Log.Print(deviceName.monitorFriendlyDeviceName);
                C_Log.Print(" outputTechnology: " + path.targetInfo.outputTechnology.ToString());
                C_Log.Print(" Advanced Color Supported: " + colorInfo.advancedColorSupported.ToString());
                C_Log.Print(" Advanced Color Enabled  : " + colorInfo.advancedColorEnabled.ToString());
            }


            #region //Get Display Info 

            // cb must hold the struct size before the first EnumDisplayDevices call, or the call
            // fails.
            DISPLAY_DEVICE d = new DISPLAY_DEVICE();
            d.cb = Marshal.SizeOf(d);
            try
            {
                // Enumeration stops when EnumDisplayDevices returns false. id advances for
                // every adapter, including those not attached to the desktop.
                for (uint id = 0; EnumDisplayDevices(null, id, ref d, 0); id++)
                {
                    if (d.StateFlags.HasFlag(DisplayDeviceStateFlags.AttachedToDesktop))
                    {
                        // Show
                        C_Log.Print("---------------------------------------------------");
                        C_Log.Print(string.Format("{0}, {1}, {2}, {3}, {4}, {5}", id, d.DeviceName, d.DeviceString, d.StateFlags, d.DeviceID, d.DeviceKey));

                        // cb is set again before the next call reuses the same struct.
                        d.cb = Marshal.SizeOf(d);

                        Class_HDR.DEVMODE vDevMode = new Class_HDR.DEVMODE();
                        vDevMode.dmSize = (short)Marshal.SizeOf(typeof(Class_HDR.DEVMODE));
                        // Mode number -1 asks for the current settings. The return value is
                        // ignored, so a failed call leaves width and height at 0.
                        EnumDisplaySettings(d.DeviceName, -1, ref vDevMode);
                        Console.WriteLine("Name:{0} Width:{1} Height:{2} Color:{3} Frequency:{4}", vDevMode.dmDeviceName, vDevMode.dmPelsWidth, vDevMode.dmPelsHeight, 1 << vDevMode.dmBitsPerPel, vDevMode.dmDisplayFrequency);
                        C_Log.Print(string.Format("Name:{0} Width:{1} Height:{2} Color:{3} Frequency:{4}", vDevMode.dmDeviceName, vDevMode.dmPelsWidth, vDevMode.dmPelsHeight, 1 << vDevMode.dmBitsPerPel, vDevMode.dmDisplayFrequency));

                        // Entries of the list built above from active paths are matched by
                        // their source GDI device name.
                        string gdiName = d.DeviceName;
                        foreach (Class_variable.DisplayInfo entry in Class_variable._DisplayInfo.FindAll(x => x.DeviceName == gdiName))
                        {
                            entry.Height = vDevMode.dmPelsHeight;
                            entry.Width = vDevMode.dmPelsWidth;
                            // This matches the text of the PrimaryDevice flag name in the flags'
                            // string form.
                            if (d.StateFlags.ToString().Contains("Primary"))
                                entry.Primary = true;
                            else
                                entry.Primary = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error in this section is only printed. Entries already updated keep their
                // values, and the rest keep the defaults from the first section.
                Console.WriteLine(string.Format("{0}", ex.ToString()));
            }

            #endregion
        }

        /// <summary>
        /// This re-reads only the enabled state without rebuilding _DisplayInfo, so the list and
        /// the resolutions from the last GetDisplay stay as they were.
        /// </summary>
        public static void GetHDRStatus()
        {
            // Get Display Path
            int API_RETURN;
            API_RETURN = GetDisplayConfigBufferSizes(QDC.QDC_ONLY_ACTIVE_PATHS, out int PathElement, out int ArrayElement);
            if (API_RETURN != 0)
                throw new Win32Exception(API_RETURN);

            // Check Display Path
            DISPLAYCONFIG_PATH_INFO[] DisplayPathInfoArr = new DISPLAYCONFIG_PATH_INFO[PathElement];
            DISPLAYCONFIG_MODE_INFO[] DisplayArrayInfoArr = new DISPLAYCONFIG_MODE_INFO[ArrayElement];
            API_RETURN = QueryDisplayConfig(QDC.QDC_ONLY_ACTIVE_PATHS, ref PathElement, DisplayPathInfoArr, ref ArrayElement, DisplayArrayInfoArr, IntPtr.Zero);
            if (API_RETURN != 0)
                throw new Win32Exception(API_RETURN);

            //Start Check
            Class_variable.IsHDREnable = false;
            foreach (DISPLAYCONFIG_PATH_INFO info in DisplayPathInfoArr)
            {
                DISPLAYCONFIG_PATH_INFO path = info;
                {
                    DISPLAYCONFIG_TARGET_DEVICE_NAME info2 = new DISPLAYCONFIG_TARGET_DEVICE_NAME();
                    info2.header.type = DISPLAYCONFIG_DEVICE_INFO_TYPE.DISPLAYCONFIG_DEVICE_INFO_GET_TARGET_NAME;
                    info2.header.size = Marshal.SizeOf(typeof(DISPLAYCONFIG_TARGET_DEVICE_NAME));
                    info2.header.adapterId = path.targetInfo.adapterId;
                    info2.header.id = path.targetInfo.id;
                    API_RETURN = DisplayConfigGetDeviceInfo(ref info2);

                    Class_variable.DisplayInfo displayInfo = new Class_variable.DisplayInfo();
                    if (API_RETURN != 0)
                        throw new Win32Exception(API_RETURN);

                    DISPLAYCONFIG_GET_ADVANCED_COLOR_INFO info3 = new DISPLAYCONFIG_GET_ADVANCED_COLOR_INFO();
                    info3.header.type = DISPLAYCONFIG_DEVICE_INFO_TYPE.DISPLAYCONFIG_DEVICE_INFO_GET_ADVANCED_COLOR_INFO;
                    info3.header.size = Marshal.SizeOf(typeof(DISPLAYCONFIG_GET_ADVANCED_COLOR_INFO));
                    info3.header.adapterId = path.targetInfo.adapterId;
                    info3.header.id = path.targetInfo.id;
                    API_RETURN = DisplayConfigGetDeviceInfo(ref info3);
                    if (API_RETURN != 0)
                        throw new Win32Exception(API_RETURN);

                    if (info3.advancedColorSupported) Class_variable.IsHDRSupport = true;
                    if (info3.advancedColorEnabled) Class_variable.IsHDREnable = true;

                    // Write
                    Class_variable.DisplayInfo tempDisplay = Class_variable._DisplayInfo.Find(x => x.DevicePat == info2.monitorDevicePat);
                    if (tempDisplay != null)
                    {
                        tempDisplay.HDRStatus = info3.advancedColorEnabled;
                    }

                    Console.WriteLine(info2.monitorFriendlyDeviceName);
                    Console.WriteLine(" Advanced Color Supported: " + info3.advancedColorSupported.ToString());
                    Console.WriteLine(" Advanced Color Enabled  : " + info3.advancedColorEnabled.ToString());
                }
                Console.WriteLine();
            }
        }

        #endregion



        #region //Setting (*HDR Control*)

        /// <summary>
        /// [8.6][7/26/2022][Add][32-bit id] The DISPLAYCONFIG_SET_ADVANCED_COLOR_STATE structure enables or disables wide color gamut (WCG) on a specified target.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DISPLAYCONFIG_SET_ADVANCED_COLOR_STATE
        {
            public DISPLAYCONFIG_DEVICE_INFO_HEADER header;
            public uint value;

            /// <summary>
            /// Same bit layout as the get packet. Bit 0x1 of value is the one written to request
            /// the enabled state.
            /// </summary>
            public bool advancedColorSupported => (value & 0x1) == 0x1;

            public bool advancedColorEnabled => (value & 0x2) == 0x2;

            public bool wideColorEnforced => (value & 0x4) == 0x4;

            public bool advancedColorForceDisabled => (value & 0x8) == 0x8;
        }

        /// <summary>
        /// Set StreamingHDR
        /// </summary>
        public static void Set_StreamingHDR(bool Status)
        {
            Class_variable.HKC_Auto = Class_Registry.HKC_GetKeyTree(@"HKEY_USERS\");
            string keyName = Class_variable.HKC_Auto + @"\SOFTWARE\Microsoft\Windows\CurrentVersion\VideoSettings";
            if (Status)
            {
                try
                {
                    // powercfg runs only on a notebook platform, and its failures are swallowed.
                    // The registry write below runs either way.
                    if (Class_variable.PlatformType == 1)
                    {
                        // The process object is created once and reused. Each call starts powercfg
                        // again with the same arguments.
                        if (_process == null)
                        {
                            _process = new Process();
                            _process.StartInfo.FileName = "powercfg";
                            _process.StartInfo.Arguments = "/SETDCVALUEINDEX SCHEME_CURRENT 9596fb26-9850-41fd-ac3e-f7c3c00afd4b 10778347-1370-4ee0-8bbd-33bdacaade49 1";
                        }

                        _process.Start();
                    }
                }
                catch { }

                Class_Registry.HKU_SetKeyValue(keyName, "EnableHDRForPlayback", 1, Microsoft.Win32.RegistryValueKind.DWord);// On

            }
            else
            {
                Class_Registry.HKU_SetKeyValue(keyName, "EnableHDRForPlayback", 0, Microsoft.Win32.RegistryValueKind.DWord);// Off
            }
        }

        /// <summary>
        /// Set AutoHDR
        /// </summary>
        public static void Set_AutoHDR(bool Status)
        {
            Class_variable.HKC_Auto = Class_Registry.HKC_GetKeyTree(@"HKEY_USERS\");
            String keyName2 = Class_variable.HKC_Auto + @"\SOFTWARE\Microsoft\DirectX\UserGpuPreferences";
            if (Status)
            {
                // Turning on writes SwapEffectUpgradeEnable=1 together with AutoHDREnable=1, the
                // same string the SettingHDR command 3 uses.
                Class_Registry.HKU_SetKeyValue(keyName2, "DirectXUserGlobalSettings", "SwapEffectUpgradeEnable=1;AutoHDREnable=1;", Microsoft.Win32.RegistryValueKind.String);// On
            }
            else
            {
                Class_Registry.HKU_SetKeyValue(keyName2, "DirectXUserGlobalSettings", "AutoHDREnable=0;", Microsoft.Win32.RegistryValueKind.String);// Off
            }
        }

        #endregion
    }
}
