/*
 * Data-contract classes that EX_JSON turns into and out of the JSON strings exchanged through
 * DataResponse. Each DataMember Name sets the JSON key, which can differ from the property:
 * Category maps to ArrCategoryData, SOption to SupportOption and TouchValue to List_TouchValue.
 * Scenario_Index and User_DefalutData carry scenario and overclock settings. GameData and
 * Online_GameData describe the game list with per-game flags, and Online_CreatorDataV2 describes
 * the creator list. Only CommonDefine and Online_GameData carry behavior, in their Clone methods.
 */
using CS_CommonAPI;
using GameCenter;
using Microsoft.Win32;
using NamedPipeClientLib;
using UC_Base_Module;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.ServiceProcess;
using System.Timers;
using System.Windows.Forms;

namespace API_Base_Module
{
	/// <summary>
	/// Date is held as text and Ticks as a 64-bit count; nothing here keeps the two consistent, so
	/// whoever fills a CodeData must set both.
	/// </summary>
	[DataContract(Name = "CodeData")]
	public class CodeData
	{
		[DataMember(Name = "Date")]
		public string Date
		{
			get;
			set;
		}

		[DataMember(Name = "Ticks")]
		public long Ticks
		{
			get;
			set;
		}

		[DataMember(Name = "Code")]
		public string Code
		{
			get;
			set;
		}

		[DataMember(Name = "Data")]
		public string Data
		{
			get;
			set;
		}
	}

	[DataContract(Name = "UserDefine")]
	public class UserDefine
	{
		/// <summary>
		/// The JSON key is the literal "Atcion". Incoming JSON binds by this Name string rather
		/// than by the property name, so changing the string would stop existing payloads from
		/// binding.
		/// </summary>
		[DataMember(Name = "Atcion")]
		public string Atcion
		{
			get;
			set;
		}

		[DataMember(Name = "Path")]
		public string Path
		{
			get;
			set;
		}
	}

	[DataContract(Name = "CommonDefine")]
	public class CommonDefine
	{
		[DataMember(Name = "Title")]
		public string Title
		{
			get;
			set;
		}

		[DataMember(Name = "Description")]
		public string Description
		{
			get;
			set;
		}

		/// <summary>
		/// MemberwiseClone makes a shallow copy; both members are strings, so reassigning a field
		/// on the copy leaves the original unchanged.
		/// </summary>
		public CommonDefine Clone()
		{
			return (CommonDefine)MemberwiseClone();
		}
	}

	/// <summary>
	/// Serialized in reply to CMD_GetOC_Data. The CPU preset is a string while both GPU presets are
	/// integers, so the JSON types differ between them.
	/// </summary>
	[DataContract(Name = "User_DefalutData")]
	public class User_DefalutData
	{
		[DataMember(Name = "CPU_Preset")]
		public string CPU_Preset
		{
			get;
			set;
		}

		[DataMember(Name = "GPU_Core_Preset")]
		public int GPU_Core_Preset
		{
			get;
			set;
		}

		[DataMember(Name = "GPU_VRAM_Preset")]
		public int GPU_VRAM_Preset
		{
			get;
			set;
		}

		[DataMember(Name = "Fan")]
		public int Fan
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Holds a maximum, minimum and preset for CPU, GPU core and GPU VRAM, plus support flags. This
	/// class does not check that each preset lies between its minimum and maximum.
	/// </summary>
	[DataContract(Name = "DefalutData")]
	public class DefalutData
	{
		[DataMember(Name = "SupportOC_CPU")]
		public int SupportOC_CPU
		{
			get;
			set;
		}

		[DataMember(Name = "SupportOC_GPU")]
		public int SupportOC_GPU
		{
			get;
			set;
		}

		[DataMember(Name = "CPU_Maximum")]
		public int CPU_Maximum
		{
			get;
			set;
		}

		[DataMember(Name = "CPU_Minimum")]
		public int CPU_Minimum
		{
			get;
			set;
		}

		[DataMember(Name = "CPU_Preset")]
		public string CPU_Preset
		{
			get;
			set;
		}

		[DataMember(Name = "GPU_Core_Maximum")]
		public int GPU_Core_Maximum
		{
			get;
			set;
		}

		[DataMember(Name = "GPU_Core_Minimum")]
		public int GPU_Core_Minimum
		{
			get;
			set;
		}

		[DataMember(Name = "GPU_Core_Preset")]
		public int GPU_Core_Preset
		{
			get;
			set;
		}

		[DataMember(Name = "GPU_VRAM_Maximum")]
		public int GPU_VRAM_Maximum
		{
			get;
			set;
		}

		[DataMember(Name = "GPU_VRAM_Minimum")]
		public int GPU_VRAM_Minimum
		{
			get;
			set;
		}

		[DataMember(Name = "GPU_VRAM_Preset")]
		public int GPU_VRAM_Preset
		{
			get;
			set;
		}
	}

	/// <summary>
	/// DataResponse gives two values a special meaning: Index -1 makes a scenario-mode request
	/// apply at once, and Fan -1 makes cooler-boost-off fall back to fan mode 0.
	/// </summary>
	[DataContract(Name = "Scenario_Index")]
	public class Scenario_Index
	{
		[DataMember(Name = "Index")]
		public int Index
		{
			get;
			set;
		}

		[DataMember(Name = "Performance")]
		public int Performance
		{
			get;
			set;
		}

		[DataMember(Name = "Fan")]
		public int Fan
		{
			get;
			set;
		}

		[DataMember(Name = "KB")]
		public int KB
		{
			get;
			set;
		}

		[DataMember(Name = "PB")]
		public int PB
		{
			get;
			set;
		}

		[DataMember(Name = "IsLoad")]
		public bool IsLoad
		{
			get;
			set;
		}
	}

	[DataContract(Name = "Scenario_FanAdvanced")]
	public class Scenario_FanAdvanced
	{
		[DataMember(Name = "Advanced")]
		public string Advanced
		{
			get;
			set;
		}
	}

	[DataContract(Name = "OD_PanelData")]
	public class OD_PanelData
	{
		[DataContract(Name = "CategoryData")]
		public class CategoryData
		{
			[DataMember(Name = "Name")]
			public string Name
			{
				get;
				set;
			}

			[DataMember(Name = "TargetIndex")]
			public int TargetIndex
			{
				get;
				set;
			}

			[DataMember(Name = "PanelOD")]
			public List<string> PanelOD
			{
				get;
				set;
			}
		}

		[DataMember(Name = "UpdateDate")]
		public string UpdateDate
		{
			get;
			set;
		}

		[DataMember(Name = "Category")]
		public List<CategoryData> ArrCategoryData
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Nests one GameData_Main per game, each holding a list of GameData_Sub entries that pair a
	/// file and registry name with a platform.
	/// </summary>
	[DataContract(Name = "GameDataV4")]
	public class GameDataV4
	{
		[DataContract(Name = "GameData_Main")]
		public class GameData_Main
		{
			[DataContract(Name = "GameData_Sub")]
			public class GameData_Sub
			{
				[DataMember(Name = "File")]
				public string File
				{
					get;
					set;
				}

				[DataMember(Name = "RegName")]
				public string RegName
				{
					get;
					set;
				}

				[DataMember(Name = "Platform")]
				public int Platform
				{
					get;
					set;
				}
			}

			[DataMember(Name = "GUID")]
			public string GUID
			{
				get;
				set;
			}

			[DataMember(Name = "Display")]
			public string Display
			{
				get;
				set;
			}

			[DataMember(Name = "Type")]
			public int Type
			{
				get;
				set;
			}

			[DataMember(Name = "Description")]
			public string Description
			{
				get;
				set;
			}

			[DataMember(Name = "Data")]
			public List<GameData_Sub> List_GameData_Sub
			{
				get;
				set;
			}

			[DataMember(Name = "SOption")]
			public int[] SupportOption
			{
				get;
				set;
			}
		}

		[DataMember(Name = "Data")]
		public List<GameData_Main> List_GameData
		{
			get;
			set;
		}

		[DataMember(Name = "DefaultIcon")]
		public List<string> List_DefaultIcon
		{
			get;
			set;
		}

		[DataMember(Name = "Option")]
		public List<CommonDefine> List_Option
		{
			get;
			set;
		}
	}

	/// <summary>
	/// One game entry that combines the GameData_Main and GameData_Sub fields with local state:
	/// FullPath, Icon, Enabled, Installed and the Option flags. Option is a bool array and
	/// SupportOption an int array, and nothing here requires them to match in length.
	/// </summary>
	[DataContract(Name = "GameData")]
	public class GameData
	{
		[DataMember(Name = "GUID")]
		public string GUID
		{
			get;
			set;
		}

		[DataMember(Name = "Platform")]
		public int Platform
		{
			get;
			set;
		}

		[DataMember(Name = "RegName")]
		public string RegName
		{
			get;
			set;
		}

		[DataMember(Name = "FullPath")]
		public string FullPath
		{
			get;
			set;
		}

		[DataMember(Name = "File")]
		public string File
		{
			get;
			set;
		}

		[DataMember(Name = "Display")]
		public string Display
		{
			get;
			set;
		}

		[DataMember(Name = "Icon")]
		public string Icon
		{
			get;
			set;
		}

		[DataMember(Name = "Description")]
		public string Description
		{
			get;
			set;
		}

		[DataMember(Name = "Type")]
		public int Type
		{
			get;
			set;
		}

		[DataMember(Name = "SOption")]
		public int[] SupportOption
		{
			get;
			set;
		}

		[DataMember(Name = "Enabled")]
		public bool Enabled
		{
			get;
			set;
		}

		[DataMember(Name = "Installed")]
		public bool Installed
		{
			get;
			set;
		}

		[DataMember(Name = "Option")]
		public bool[] Option
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Serialized as-is in reply to CMD_TouhPadData; each TouchValue pairs a game name with an
	/// enabled flag.
	/// </summary>
	[DataContract(Name = "TouchPad")]
	public class TouchPad
	{
		[DataMember(Name = "TouchValue")]
		public List<TouchValue> List_TouchValue
		{
			get;
			set;
		}
	}

	[DataContract(Name = "TouchValue")]
	public class TouchValue
	{
		[DataMember(Name = "Enabled")]
		public bool Enabled
		{
			get;
			set;
		}

		[DataMember(Name = "GameName")]
		public string GameName
		{
			get;
			set;
		}
	}

	[DataContract(Name = "Online_GameData")]
	public class Online_GameData
	{
		[DataMember(Name = "Enabled")]
		public bool Enabled
		{
			get;
			set;
		}

		[DataMember(Name = "DefaultIcon")]
		public List<string> List_DefaultIcon
		{
			get;
			set;
		}

		[DataMember(Name = "Option")]
		public List<CommonDefine> List_Option
		{
			get;
			set;
		}

		[DataMember(Name = "Data")]
		public List<GameData> List_GameData
		{
			get;
			set;
		}

		/// <summary>
		/// Copies the icon list and each GameData, including fresh Option and SupportOption arrays,
		/// so changes to the clone's games leave the original untouched. It throws if any list, or
		/// a game's Option or SupportOption array, is null.
		/// </summary>
		public Online_GameData Clone()
		{
			Online_GameData online_GameData = new Online_GameData();
			online_GameData.Enabled = Enabled;
			online_GameData.List_DefaultIcon = List_DefaultIcon.ToList();
			online_GameData.List_GameData = new List<GameData>();
			foreach (GameData item in List_GameData)
			{
				GameData item2 = new GameData
				{
					GUID = item.GUID,
					Enabled = item.Enabled,
					Display = item.Display,
					Description = item.Description,
					File = item.File,
					FullPath = item.FullPath,
					Icon = item.Icon,
					Installed = item.Installed,
					Option = item.Option.ToArray(),
					Platform = item.Platform,
					RegName = item.RegName,
					Type = item.Type,
					SupportOption = item.SupportOption.ToArray()
				};
				online_GameData.List_GameData.Add(item2);
			}
			online_GameData.List_Option = new List<CommonDefine>();
			foreach (CommonDefine item3 in List_Option)
			{
				// The option list is new, but it holds the same CommonDefine instances as the
				// original, so editing an option through the clone also changes the original.
				online_GameData.List_Option.Add(item3);
			}
			return online_GameData;
		}
	}

	/// <summary>
	/// Serialized in reply to both CMD_GetCreatorData and CMD_ReLoadCreatorData when the new
	/// creator model is in use.
	/// </summary>
	[DataContract(Name = "Online_CreatorDataV2")]
	public class Online_CreatorDataV2
	{
		[DataMember(Name = "Enabled")]
		public bool Enabled
		{
			get;
			set;
		}

		[DataMember(Name = "Mode")]
		public int Mode
		{
			get;
			set;
		}

		[DataMember(Name = "DefaultIcon")]
		public List<string> List_DefaultIcon
		{
			get;
			set;
		}

		[DataMember(Name = "Data")]
		public List<CreatorDataV2> List_CreatorData
		{
			get;
			set;
		}
	}
}
