/*
 * Loads SDK component plugins from DLL files, keeps a list of them, and routes command traffic
 * between the plugins and the host. Init stores the platform info and the host feedback delegate
 * and empties the list. ParseComponent then normalises and priority-sorts the API definitions held
 * in DataCenter, sizes the two-row status table in DataCenter.NewEventStatus.Content, and passes
 * each definition in turn to LoadComponent. LoadSupport loads the separate Support DLL and reports
 * into slot 0 of that table, so the table must already be allocated. Every loaded plugin receives
 * FeedBackHandler as its command callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;

using CS_CommonAPI;
using Enum_DefineTypeID = API_Support.Enum_DefineTypeID;
using System.Diagnostics;
using System.IO;

namespace PELRAVEL.CentralServer
{
	public class C_DynLoad_SDK
	{
		//########################################
		//# Define
		//########################################________START
		internal List<Struct_IPlugin_SDK> List_IPlugin_SDK = new List<Struct_IPlugin_SDK>();

		/// <summary>
		/// Starts at 1 and LoadComponent ORs in each successful definition's Permission, e.g.
		/// definitions with 2 and 4 give 1 | 2 | 4 = 7.
		/// </summary>
		public int Permission = 1;
		
		/// <summary>
		/// Scratch path reassigned before every File.Exists check, so it only holds the DLL path of
		/// the most recent load.
		/// </summary>
		private string GetFileFullPath = "";
		/// <summary>
		/// Scratch entry shared by LoadSupport and LoadComponent; each load assigns a new instance
		/// before filling it.
		/// </summary>
		private Struct_IPlugin_SDK	  IPlugin_SDK_Buffer;
		private Struct_PlatformInfo   PlatformInfo;
		private DataResponse		  Transfer_ToSDK = null;
		/// <summary>
		/// One shared timer, restarted per load, measures from finding the file through MainEntry.
		/// </summary>
		private Stopwatch			  _Stopwatch = new Stopwatch();
		//########################################___END
		
		//########################################
		//# Main function
		//########################################________START
		internal void Init(Struct_PlatformInfo PlatformInfo, DataResponse FeedBackHandler)
		{
			// Handed to every plugin through Transfer_StructData, so Init must run before any load
			// call.
			this.PlatformInfo = PlatformInfo;
			this.PlatformInfo.ModuleInfo = new List<Struct_ModuleInfo>();
			
			// FeedBackHandler forwards "Kernel" requests through this delegate; it stays null
			// until Init runs.
			Transfer_ToSDK = FeedBackHandler;

			List_IPlugin_SDK.Clear();
		}

		internal void ParseComponent()
		{
			C_Log.Print("Begin parse component flow.");
			
			// First pass normalises every definition and decides IsDefined; loading only starts
			// after the sort below.
			foreach( var x in DataCenter._BaseData._DefineData.List_API )
			{
				if( x.DisplayStr == null || x.DisplayStr.Length == 0 )
				{
					x.DisplayStr = new string[] { x.Name };
				}
                switch (DataCenter.PlatformInfo.PlatformType)
                {
                    case Enum_Platform.PELRAVEL:
                        // The PELRAVEL platform takes the second TypeID entry and every other
                        // platform takes the first, so every definition needs two entries here.
                        // After this step TypeID always holds exactly one value.
                        x.TypeID = new Enum_DefineTypeID[] { x.TypeID[1] };
                        break;
                    default:
                        x.TypeID = new Enum_DefineTypeID[] { x.TypeID[0] };
                        break;
                }
                // With no registry Version for the component, only HID_Standard, Active and All
                // types count as defined; any type with a Version is defined.
                if( string.IsNullOrWhiteSpace(C_Registry.GetKeyValue("Component\\" + x.Name, "Version")) )
                {
                    switch (x.TypeID[0])
                    {
                        case Enum_DefineTypeID.HID_Standard:
                        case Enum_DefineTypeID.Active:
                        case Enum_DefineTypeID.All:
                            x.IsDefined = true;
                            break;
                    }
                }
				else
				{
					x.IsDefined = true;
				}
			}
			// The negated comparison sorts by descending Priority, e.g. priorities 1, 5, 3 become
			// 5, 3, 1, so higher-priority components load first and take the lower status slots.
			DataCenter._BaseData._DefineData.List_API.Sort((x, y) => -x.Priority.CompareTo(y.Priority));
			
			int iCount = DataCenter._BaseData._DefineData.List_API.Count;
			DataCenter.NewEventStatus.ID_1 = 1001;
			DataCenter.NewEventStatus.ID_2 = 1;
			
			// Row 0 receives each component's display name and row 1 its latest four-digit status
			// code, one column per sorted definition index.
			DataCenter.NewEventStatus.Content = new string[][]
			{
				new string[iCount],
				new string[iCount]
			};
			
			for( int i = 0 ; i < iCount; i++ )
			{
				// A matching DefinePackage supplies the HiddenSet flag; without a match
				// LoadComponent uses its default of 0.
				var Package = DataCenter.PlatformInfo.PackageData.DefinePackage.FirstOrDefault
				(
					x => x.Component.Equals(DataCenter._BaseData._DefineData.List_API[i].Name)
				);
				if( Package != null )
				{
					LoadComponent(i, DataCenter._BaseData._DefineData.List_API[i], Package.HiddenSet);
				}
				else
				{
					LoadComponent(i, DataCenter._BaseData._DefineData.List_API[i]);
					// FindIndex returns -1 when no "Engine" entry exists yet, so the lookup is
					// retried after each later load that takes this branch until one is found.
					if( DataCenter.IPlugin_Engine_Index == -1 ) DataCenter.IPlugin_Engine_Index = DataCenter.DynamicLoading.List_IPlugin_SDK.FindIndex(x => x.ComponentName.Equals("Engine"));
				}
			}

			C_Log.Print("End parse component flow.");
		}

		internal void LoadSupport(API_Support.Define_ID _DefineAPI)
		{
			try
			{
				DataCenter.NewEventStatus.ID_1 = 1001;
				DataCenter.NewEventStatus.ID_2 = 2;
				
				// Writes into column 0, the same slot ParseComponent gives the highest-priority
				// definition; if Content is still unallocated this throws and the catch below
				// handles it.
				DataCenter.NewEventStatus.Content[0][0] = "Support";

				GetFileFullPath = DataCenter.Path_SDK_Root + "Support\\API_Support.dll";

				string Ver = C_Registry.GetKeyValue("Component\\Support", "Version");
				C_Log.Print($"Load component Support {Ver}.");

				// Row 1 slot 0 records progress: 0001 file found, 0002 assembly loaded, 0003
				// instance created, 0004 registered; failures write 7002 missing file, 7003 null
				// assembly, 7004 no instance, 7005 MainEntry failed.
				if( File.Exists(GetFileFullPath) )
				{
					_Stopwatch.Restart();
					
					DataCenter.NewEventStatus.ID_1 = 1001;
					DataCenter.NewEventStatus.ID_2 = 2;
					DataCenter.NewEventStatus.Content[1][0] = "0001";
					
					Assembly _Assembly = Assembly.LoadFile(GetFileFullPath);
					if( _Assembly == null )
					{
						DataCenter.NewEventStatus.ID_1 = 1001;
						DataCenter.NewEventStatus.ID_2 = 2;
						DataCenter.NewEventStatus.Content[1][0] = "7003";
					}
					else
					{
						DataCenter.NewEventStatus.ID_1 = 1001;
						DataCenter.NewEventStatus.ID_2 = 2;
						DataCenter.NewEventStatus.Content[1][0] = "0002";

						IPlugin_SDK Derived_IPlugin_SDK = null;

						// CreateInstance returns null when the type name is absent; a type that
						// does not implement IPlugin_SDK makes the cast throw, which the outer
						// catch handles.
						Derived_IPlugin_SDK = (IPlugin_SDK)_Assembly.CreateInstance("API_Support.PluginClass");
						if( Derived_IPlugin_SDK == null )
						{
							DataCenter.NewEventStatus.ID_1 = 1001;
							DataCenter.NewEventStatus.ID_2 = 2;
							DataCenter.NewEventStatus.Content[1][0] = "7004";
						}
						else
						{
							DataCenter.NewEventStatus.ID_1 = 1001;
							DataCenter.NewEventStatus.ID_2 = 2;
							DataCenter.NewEventStatus.Content[1][0] = "0003";
							
							Derived_IPlugin_SDK.Transfer_StructData(PlatformInfo);
							Derived_IPlugin_SDK.Transfer_ToAPI(new CommandHandler(FeedBackHandler));

							// MainEntry must return a value above zero for the plugin to be kept;
							// that value is stored as Initialized.
							int iResult = Derived_IPlugin_SDK.MainEntry();
							if( iResult > 0 )
							{
								IPlugin_SDK_Buffer = new Struct_IPlugin_SDK();
								IPlugin_SDK_Buffer.ComponentName = Derived_IPlugin_SDK.ComponentName();
								IPlugin_SDK_Buffer._Assembly = _Assembly;
								IPlugin_SDK_Buffer._IPlugin = Derived_IPlugin_SDK;
								IPlugin_SDK_Buffer.Initialized = iResult;
								
								// The entry is always typed Active whatever the definition says,
								// and its ID is also persisted to the registry as a DWORD.
								IPlugin_SDK_Buffer.ID = _DefineAPI.ID[0];
								IPlugin_SDK_Buffer.TypeID = Enum_DefineTypeID.Active;
                                C_Registry.SetKeyValue("Component\\" + _DefineAPI.Name, "ID", _DefineAPI.ID[0], RegistryValueKind.DWord);
								List_IPlugin_SDK.Add(IPlugin_SDK_Buffer);
                                // Display string and description both reuse the name the plugin
                                // reports, and HiddenFeatures is fixed to false.
                                DataCenter.PlatformInfo.ModuleInfo.Add(new Struct_ModuleInfo()
                                {
                                    Component = IPlugin_SDK_Buffer.ComponentName,
                                    ID = IPlugin_SDK_Buffer.ID,
                                    DisplayStr = IPlugin_SDK_Buffer.ComponentName,
                                    Description = IPlugin_SDK_Buffer.ComponentName,
                                    Version = C_Registry.GetKeyValue("Component\\" + _DefineAPI.Name, "Version"),
                                    HiddenFeatures = false
                                });
                                DataCenter.NewEventStatus.ID_1 = 1001;
								DataCenter.NewEventStatus.ID_2 = 2;
								DataCenter.NewEventStatus.Content[1][0] = "0004";
							}
							else
							{
								DataCenter.NewEventStatus.ID_1 = 1001;
								DataCenter.NewEventStatus.ID_2 = 2;
								DataCenter.NewEventStatus.Content[1][0] = "7005";
								
                                // On failure the stored registry ID is removed and the plugin
                                // released, so nothing is added to the list or ModuleInfo.
                                C_Registry.DeleteKey("Component\\" + _DefineAPI.Name, "ID");
								
								Derived_IPlugin_SDK.Release();
								Derived_IPlugin_SDK = null;
							}
							
							_Stopwatch.Stop();
							C_Log.Print($"  Initialized [{_Stopwatch.ElapsedMilliseconds} ms] : {iResult} ({(iResult > 0 ? "OK" : "Fail")}).");
						}
					}
				}
				else
				{
					DataCenter.NewEventStatus.ID_1 = 1001;
					DataCenter.NewEventStatus.ID_2 = 2;
					DataCenter.NewEventStatus.Content[1][0] = "7002";
					
					C_Log.Print("  File is not exist.");
				}
			}
			catch( Exception Exp )
			{
				DataCenter.NewEventStatus.ID_1 = 1001;
				// The row 1 slot keeps whichever progress code was written last before the
				// exception.
				DataCenter.NewEventStatus.ID_2 = 2;
				
				C_Log.Print($"  {Exp.Message}");
			}
		}
		
		private void LoadComponent(int Index, API_Support.Define_ID _DefineAPI, int iHiddenSet = 0)
		{
			try
			{
				DataCenter.NewEventStatus.ID_1 = 1001;
				DataCenter.NewEventStatus.ID_2 = 2;
				// Reads DisplayStr[0] before the defaulting below; ParseComponent has already
				// filled empty DisplayStr arrays, so this holds for definitions coming from there.
				DataCenter.NewEventStatus.Content[0][Index] = _DefineAPI.DisplayStr[0];
				
				if( _DefineAPI.DisplayStr == null || _DefineAPI.DisplayStr.Length == 0 )
				{
					_DefineAPI.DisplayStr = new string[] { _DefineAPI.Name };
				}
				if( _DefineAPI.Description == null || _DefineAPI.Description.Length == 0 )
				{
					_DefineAPI.Description = new string[] { _DefineAPI.Name };
				}

				// A name already in the list, possibly added by LoadSupport, is marked 0004 and
				// skipped so FeedBackHandler never sees two entries with that name.
				if( List_IPlugin_SDK.Any(x => x.ComponentName.Equals(_DefineAPI.Name)) )
				{
					DataCenter.NewEventStatus.Content[1][Index] = "0004";
					return;
				}

				// Starts as an unloaded placeholder; every path that leaves the switch normally
				// still adds it to the list, loaded or not.
				IPlugin_SDK_Buffer = new Struct_IPlugin_SDK();
				IPlugin_SDK_Buffer.ComponentName = _DefineAPI.Name;
				IPlugin_SDK_Buffer._Assembly = null;
				IPlugin_SDK_Buffer._IPlugin = null;
				IPlugin_SDK_Buffer.Initialized = 0;
				
				IPlugin_SDK_Buffer.ID = _DefineAPI.ID[0];
				IPlugin_SDK_Buffer.TypeID = _DefineAPI.TypeID[0];
				
                // Active and Passive load a DLL, All only registers the module with no DLL, and
                // any other type just gets the placeholder entry.
                switch (_DefineAPI.TypeID[0])
                {
                    case Enum_DefineTypeID.Active:
                    case Enum_DefineTypeID.Passive:
                        
                        string Ver = C_Registry.GetKeyValue("Component\\" + _DefineAPI.Name, "Version");
                        // Without a registry Version the component is not loaded, yet its
                        // placeholder entry is still added below.
                        if( !string.IsNullOrWhiteSpace(Ver) )
                        {
                            // Registry Type 1 selects the API_NB_ file name, e.g. name "Fan" gives
                            // root + "Fan\API_NB_Fan.dll"; any other value gives
                            // "Fan\API_Fan.dll".
                            int Type = C_Registry.GetKeyIntValue("Component\\" + _DefineAPI.Name, "Type");
                            if (Type == 1)
                            {
                                GetFileFullPath = DataCenter.Path_SDK_Root + _DefineAPI.Name + "\\API_NB_" + _DefineAPI.Name + ".dll";
                            }
                            else
                            {
                                GetFileFullPath = DataCenter.Path_SDK_Root + _DefineAPI.Name + "\\API_" + _DefineAPI.Name + ".dll";
                            }
                            
                            C_Log.Print($"Load component {_DefineAPI.Name} {Ver}.");
                            
                            if (File.Exists(GetFileFullPath))
                            {
                                _Stopwatch.Restart();
                                
                                DataCenter.NewEventStatus.ID_1 = 1001;
                                DataCenter.NewEventStatus.ID_2 = 2;
                                DataCenter.NewEventStatus.Content[1][Index] = "0001";
                                
                                Assembly _Assembly = Assembly.LoadFile(GetFileFullPath);
                                
                                if (_Assembly == null)
                                {
                                    DataCenter.NewEventStatus.ID_1 = 1001;
                                    DataCenter.NewEventStatus.ID_2 = 2;
                                    DataCenter.NewEventStatus.Content[1][Index] = "7002";
                                    // Break leaves the switch, so the placeholder with a null
                                    // plugin is still added to the list.
                                    break;
                                }

                                DataCenter.NewEventStatus.ID_1 = 1001;
                                DataCenter.NewEventStatus.ID_2 = 2;
                                DataCenter.NewEventStatus.Content[1][Index] = "0002";
                                
                                IPlugin_SDK Derived_IPlugin_SDK = null;
                                
                                Derived_IPlugin_SDK = (IPlugin_SDK)_Assembly.CreateInstance("API_Dynamic.PluginClass");
                                
                                if (Derived_IPlugin_SDK == null)
                                {
                                    // Falls back to a type named after the component with spaces
                                    // and hyphens turned into underscores, e.g. "Light Bar-2"
                                    // becomes "API_Light_Bar_2.PluginClass".
                                    Derived_IPlugin_SDK = (IPlugin_SDK)_Assembly.CreateInstance("API_" + _DefineAPI.Name.Replace(" ", "_").Replace("-", "_") + ".PluginClass");
                                }
                                if (Derived_IPlugin_SDK == null)
                                {
                                    DataCenter.NewEventStatus.ID_1 = 1001;
                                    DataCenter.NewEventStatus.ID_2 = 2;
                                    DataCenter.NewEventStatus.Content[1][Index] = "7003";
                                    break;
                                }

                                Derived_IPlugin_SDK.Transfer_StructData(PlatformInfo);
                                Derived_IPlugin_SDK.Transfer_ToAPI(new CommandHandler(FeedBackHandler));

                                IPlugin_SDK_Buffer._Assembly = _Assembly;
                                IPlugin_SDK_Buffer._IPlugin = Derived_IPlugin_SDK;
                                // The return value is kept as Initialized; only values above zero
                                // count as success.
                                IPlugin_SDK_Buffer.Initialized = Derived_IPlugin_SDK.MainEntry();

                                if (IPlugin_SDK_Buffer.Initialized > 0)
                                {
                                    Derived_IPlugin_SDK.ComponentID(_DefineAPI.ID[0]);
                                    
                                    DataCenter.NewEventStatus.ID_1 = 1001;
                                    DataCenter.NewEventStatus.ID_2 = 2;
                                    DataCenter.NewEventStatus.Content[1][Index] = "0003";
                                    
                                    C_Registry.SetKeyValue("Component\\" + _DefineAPI.Name, "ID", _DefineAPI.ID[0], RegistryValueKind.DWord);
                                    // Registry ID and Initialized are written only after MainEntry
                                    // succeeds.
                                    C_Registry.SetKeyValue("Component\\" + _DefineAPI.Name, "Initialized", IPlugin_SDK_Buffer.Initialized, RegistryValueKind.DWord);

                                    DataCenter.PlatformInfo.ModuleInfo.Add(new Struct_ModuleInfo()
                                    {
                                        Component = IPlugin_SDK_Buffer.ComponentName,
                                        ID = IPlugin_SDK_Buffer.ID,
                                        DisplayStr = _DefineAPI.DisplayStr[0],
                                        Description = _DefineAPI.Description[0],
                                        Version = C_Registry.GetKeyValue("Component\\" + _DefineAPI.Name, "Version"),
                                        Permission = _DefineAPI.Permission,
                                        HiddenFeatures = iHiddenSet == 1
                                    });
                                    // Adds the definition's permission bits to the accumulated
                                    // mask.
                                    DataCenter.DynamicLoading.Permission |= _DefineAPI.Permission;
                                }
                                else
                                {
                                    DataCenter.NewEventStatus.ID_1 = 1001;
                                    DataCenter.NewEventStatus.ID_2 = 2;
                                    DataCenter.NewEventStatus.Content[1][Index] = "7004";
                                    
                                    C_Registry.DeleteKey("Component\\" + _DefineAPI.Name, "ID");
                                    C_Registry.SetKeyValue("Component\\" + _DefineAPI.Name, "Initialized", IPlugin_SDK_Buffer.Initialized, RegistryValueKind.DWord);
                                    
                                    // After a failure the entry's ID holds the MainEntry result
                                    // rather than the defined ID, and _IPlugin is cleared so
                                    // FeedBackHandler answers this name with an empty array.
                                    IPlugin_SDK_Buffer.ID = IPlugin_SDK_Buffer.Initialized;

                                    Derived_IPlugin_SDK.Release();
                                    IPlugin_SDK_Buffer._IPlugin = null;
                                }

                                _Stopwatch.Stop();
                                C_Log.Print($"  Initialized [{_Stopwatch.ElapsedMilliseconds} ms] : {IPlugin_SDK_Buffer.Initialized} ({(IPlugin_SDK_Buffer.Initialized > 0 ? "OK" : "Fail")}).");
                                
                                DataCenter.NewEventStatus.ID_1 = 1001;
                                DataCenter.NewEventStatus.ID_2 = 2;
                                // Written on both the success and the failure path, so after the
                                // attempt the slot reads 0004 whichever way MainEntry went.
                                DataCenter.NewEventStatus.Content[1][Index] = "0004";
                            }
                            else
                            {
                                DataCenter.NewEventStatus.ID_1 = 1001;
                                DataCenter.NewEventStatus.ID_2 = 2;
                                DataCenter.NewEventStatus.Content[1][Index] = "7002";
                                
                                C_Log.Print("  Module file is not exist.");
                            }
                        }

                        break;

                    case Enum_DefineTypeID.All:

                        // All-type components need no DLL: their ID and ModuleInfo are recorded
                        // directly, with Initialized left at 0.
                        C_Registry.SetKeyValue("Component\\" + _DefineAPI.Name, "ID", _DefineAPI.ID[0], RegistryValueKind.DWord);
                        DataCenter.PlatformInfo.ModuleInfo.Add(new Struct_ModuleInfo()
						{
                            Component = IPlugin_SDK_Buffer.ComponentName,
                            ID = IPlugin_SDK_Buffer.ID,
                            DisplayStr = _DefineAPI.DisplayStr[0],
                            Description = _DefineAPI.Description[0],
                            Version = C_Registry.GetKeyValue("Component\\" + _DefineAPI.Name, "Version"),
                            Permission = _DefineAPI.Permission,
                            HiddenFeatures = iHiddenSet == 1
                        });

                        break;
                }
				
				List_IPlugin_SDK.Add(IPlugin_SDK_Buffer);
			}
			catch( Exception Exp )
			{
				DataCenter.NewEventStatus.ID_1 = 1001;
				DataCenter.NewEventStatus.ID_2 = 2;
				
				// If an exception occurs the placeholder is never added to the list, and the
				// message is logged only when ReleaseForSupport is false.
				if( !DataCenter.ReleaseForSupport )
				{
					C_Log.Print($"  {Exp.Message}");
				}
			}
		}

		/// <summary>
		/// Every plugin receives this as its command callback: the "Kernel" name goes to the host
		/// and any other name goes to the plugin registered under it. It returns an empty array
		/// whenever no plugin can answer.
		/// </summary>
		private byte[] FeedBackHandler(string ComponentName, byte[] CommandData)
		{
			byte[] result;
			switch( ComponentName )
			{
			case "Kernel":
				{
					Struct_RequestData Request = new Struct_RequestData();
					// Kernel commands are wrapped in a request with DestID 9999 and sent through
					// the delegate stored by Init.
					Request.DestID = 9999;
					Request.Data = CommandData;
					result = Transfer_ToSDK(Request);
					break;
				}
			default:
				{
					// Takes the first entry with a matching name; entries whose load failed have a
					// null _IPlugin and get an empty reply.
					Struct_IPlugin_SDK Plugin = List_IPlugin_SDK.FirstOrDefault(x => x.ComponentName.Equals(ComponentName));
					if( Plugin == null || Plugin._IPlugin == null )
					{
						result = new byte[0];
						break;
					}
					try
					{
						// Exceptions thrown by the target plugin are logged and turned into an
						// empty reply, so they never reach the calling plugin.
						result = Plugin._IPlugin.Transfer_Command(CommandData);
					}
					catch( Exception Exp )
					{
						C_Log.Print("Feedback handler [" + Plugin.ComponentName + "], Error: " + Exp.Message);
						result = new byte[0];
					}
					break;
				}
			}
			return result;
		}
		//########################################___END
	}
}
