/*
 * Loads per-model fan-curve settings from the JSON file SmartFANv2.dat, keeps the entries that
 * apply to the running machine, and turns them into text commands sent through
 * Define_Dll.SendCommand. Parse_SmartFANData fills List_Performance_SmartFAN and the
 * bDetectGPU/bDetectDisk flags, and Sync_SmartFANData reads both, so a parse must run on the same
 * instance first or a sync sends nothing. Selection first matches the model name, then
 * graphics-card series or CPU name pairs, and falls back to the model's base entries when no
 * device entry matched. Sync picks a set of mode numbers from the cooling-wizard state or
 * DataCenter.SyncMode. It then looks those modes up in each entry's content and formats commands
 * for every fan name. GetOffset, GetString and Performance_Buffer are instance fields that both
 * methods use as scratch space.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Microsoft.Win32;
using CS_CommonAPI;
using ExtensionMethods;

namespace API_Engine
{
    /// <summary>
    /// Holds the fan-curve entries selected for this machine between a parse and later syncs; the
    /// list, the detection flags and the scratch fields all live on the instance, so parse and sync
    /// must be called on the same object.
    /// </summary>
    class C_SmartFAN
    {
        /// <summary>
        /// Selected entries, cleared and rebuilt by each Parse_SmartFANData call and read by
        /// Sync_SmartFANData; while it is empty, Sync sends nothing.
        /// </summary>
        internal List<StructData_Performance> List_Performance_SmartFAN = new List<StructData_Performance>();
        /// <summary>
        /// Scratch reference for the entry being built; every add path allocates a new object
        /// before filling it, so items already in the list are not overwritten.
        /// </summary>
        StructData_Performance Performance_Buffer = null;
        /// <summary>
        /// Set when any graphics or CPU device entry of the matched model was added; if it stays
        /// false, the model's base entries are used instead. It is reset only at the start of a
        /// parse, not per model.
        /// </summary>
        bool bMatch = false;
        /// <summary>
        /// Scratch index from List.FindIndex; -1 means the requested mode is not in the content
        /// list, and the command that needs that mode is then skipped.
        /// </summary>
        Int32 GetOffset = -1;
        /// <summary>
        /// Scratch buffer for the two-part command built for control type 11; it is only sent once
        /// both parts have been appended.
        /// </summary>
        String GetString = "";
        //============================================================================
        public bool bDetectGPU = false;
        /// <summary>
        /// Counterpart of bDetectGPU for _DetectDisk, set together with the DetectDisk registry
        /// value.
        /// </summary>
        public bool bDetectDisk = false;
        //============================================================================
        List<String> OldFanSetting = new List<String>();
        /// <summary>
        /// Lock object for Sync_SmartFANData; Parse_SmartFANData does not take it, so it only stops
        /// two Sync calls from interleaving their use of the shared scratch fields.
        /// </summary>
        Object locker = new Object();

        /// <summary>
        /// One selected fan-control entry: a control type, the fan names it applies to and its
        /// mode/value content. Parse gives each one fresh lists, so the later filtering does not
        /// alter the deserialized data.
        /// </summary>
        public class StructData_Performance
        {
            /// <summary>
            /// Chooses the command family in Sync: 11 sends a paired v1/v2 command, 61 uses v5
            /// curve commands, and other types use v4, v3 or v0. In Parse, 12 and 13 also trigger
            /// content trimming.
            /// </summary>
            public Int32 _ControlType;
            /// <summary>
            /// Fan identifiers; Sync sends one command, or one '+'-joined command, per name. In the
            /// plain branch, a name that starts with SYS and is longer than three characters gets
            /// the v3 form.
            /// </summary>
            public List<String> _FAN;
            /// <summary>
            /// Mode/value pairs; Sync finds an item by _Mode and sends its _Value. FindIndex
            /// returns the first match, so when a mode appears twice only the first item is used.
            /// </summary>
            public List<StructData_SamrtFAN.StructData_Content> List_Content;
        }

        /// <summary>
        /// Rebuilds List_Performance_SmartFAN for the current machine. It reads and deserializes
        /// the data file and finds the model whose _Model equals PlatformInfo.MKT, ignoring case.
        /// It then records the GPU and disk flags, adds device entries that match the installed
        /// graphics cards or CPU, falls back to base entries if none matched, and finally trims
        /// content for control types 12 and 13. A missing or blank file is logged and leaves the
        /// list empty.
        /// </summary>
        internal void Parse_SmartFANData()
        {
            // reset
            bMatch = false;
            // Reset
            List_Performance_SmartFAN.Clear();

			// The file name is appended directly to Path_Data with no separator added, so that
			// path must already end with one.
			String Content = C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + "SmartFANv2.dat");
			// Whitespace-only content is treated like a missing file; the list was already cleared
			// above, so a later sync sends nothing.
			if (String.IsNullOrWhiteSpace(Content))
			{
				C_Log.Print("  SmartFANv2.dat : File Not Found.");
				return;
			}

			// The file holds a JSON array with one element per model; a null result skips all
			// selection and the trimming loop, and the list stays empty.
			StructData_SamrtFAN[] Array_StructData_SamrtFAN = EX_JSON.JSONDeSerializer<StructData_SamrtFAN[]>(Content);
            // Everything below, including the final trimming pass, runs only when deserialization
            // produced an array.
            if (Array_StructData_SamrtFAN != null)
            {
                // Comparison Model Name
                for (int i = 0; i < Array_StructData_SamrtFAN.Length; i++)
                {
                    // Exact, case-insensitive match on the model name, so _Model must be non-null.
                    // Several elements with the same name can all add entries, because the loop
                    // only breaks after base entries are used.
                    if (Array_StructData_SamrtFAN[i]._Model.Equals(DataCenter.PlatformInfo.MKT, StringComparison.OrdinalIgnoreCase))
                    {
                        // Write GPU FAN Flag
                        if (Array_StructData_SamrtFAN[i]._DetectGPU == 1)
                        {
                            // The registry value is only ever written as 1 here; a model whose
                            // flag is not 1 causes no registry write at all.
                            C_Registry.SetKeyValue("Component\\Engine", "DetectGPU", 1, RegistryValueKind.DWord);
                            bDetectGPU = true;
                        }

                        // Write Disk FAN Flag
                        if (Array_StructData_SamrtFAN[i]._DetectDisk == 1)
                        {
                            C_Registry.SetKeyValue("Component\\Engine", "DetectDisk", 1, RegistryValueKind.DWord);
                            bDetectDisk = true;
                        }

                        // VGA or CPU
                        if (Array_StructData_SamrtFAN[i]._Device != null)
                        {
                            // Each device entry is tested on its own, so one model can add several
                            // entries. The CPU test is reached only when the graphics test's
                            // condition fails, that is, the entry has no _VGA_Series or the
                            // machine reports no graphics cards.
                            for (int j = 0; j < Array_StructData_SamrtFAN[i]._Device.Count; j++)
                            {
                                // VGA
                                if (Array_StructData_SamrtFAN[i]._Device[j]._VGA_Series != null && DataCenter.PlatformInfo.Graphics_CardSettings.Count > 0)
                                {
                                    // Every series string is tried, and each one that hits adds
                                    // another copy of this device entry. For example, series A and
                                    // AB against a card whose MKT contains AB both hit and add two
                                    // entries.
                                    for (int k = 0; k < Array_StructData_SamrtFAN[i]._Device[j]._VGA_Series.Length; k++)
                                    {
                                        // A series hits when IgnoreCaseIndexOf on any installed
                                        // card's MKT returns a value above -1; FindIndex returns
                                        // -1 only when no card gives such a result.
                                        if (DataCenter.PlatformInfo.Graphics_CardSettings.FindIndex(x => x.MKT.IgnoreCaseIndexOf(Array_StructData_SamrtFAN[i]._Device[j]._VGA_Series[k]) > -1) > -1)
                                        {
                                            // A matched device without content adds nothing and
                                            // leaves bMatch unchanged, so the base fallback can
                                            // still apply to this model.
                                            if (Array_StructData_SamrtFAN[i]._Device[j]._Content != null)
                                            {
                                                Performance_Buffer = new StructData_Performance();
                                                Performance_Buffer._ControlType = Array_StructData_SamrtFAN[i]._Device[j]._ControlType;
                                                // The fan and content lists are copied into new
                                                // lists. The List constructor throws on a null
                                                // source, so a matched device must supply _FAN; the
                                                // RemoveAll below then only changes this copy.
                                                Performance_Buffer._FAN = new List<String>(Array_StructData_SamrtFAN[i]._Device[j]._FAN);
                                                Performance_Buffer.List_Content = new List<StructData_SamrtFAN.StructData_Content>(Array_StructData_SamrtFAN[i]._Device[j]._Content);
                                                List_Performance_SmartFAN.Add(Performance_Buffer);
                                                bMatch = true;
                                            }
                                        }
                                    }
                                }
                                // CPU
                                else if (Array_StructData_SamrtFAN[i]._Device[j]._CPU != null)
                                {
                                    for (int k = 0; k < Array_StructData_SamrtFAN[i]._Device[j]._CPU.Length; k++)
                                    {
                                        // Both ID1 and ID2 must each be found somewhere in the CPU
                                        // name, in either order. If one of them is absent, this
                                        // pair adds nothing and the next pair is tried.
                                        if (DataCenter.PlatformInfo.CPUInfo.Name.IgnoreCaseIndexOf(Array_StructData_SamrtFAN[i]._Device[j]._CPU[k]._ID1) > -1 &&
                                            DataCenter.PlatformInfo.CPUInfo.Name.IgnoreCaseIndexOf(Array_StructData_SamrtFAN[i]._Device[j]._CPU[k]._ID2) > -1)
                                        {
                                            // As in the graphics branch, content is required
                                            // before the entry is added and counted as a match.
                                            if (Array_StructData_SamrtFAN[i]._Device[j]._Content != null)
                                            {
                                                Performance_Buffer = new StructData_Performance();
                                                Performance_Buffer._ControlType = Array_StructData_SamrtFAN[i]._Device[j]._ControlType;
                                                Performance_Buffer._FAN = new List<String>(Array_StructData_SamrtFAN[i]._Device[j]._FAN);
                                                Performance_Buffer.List_Content = new List<StructData_SamrtFAN.StructData_Content>(Array_StructData_SamrtFAN[i]._Device[j]._Content);
                                                List_Performance_SmartFAN.Add(Performance_Buffer);
                                                bMatch = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Base
                        if (!bMatch)
                        {
                            // Base entries are used only when no device entry matched. A null
                            // _Base falls through, and the search continues with later models.
                            if (Array_StructData_SamrtFAN[i]._Base != null)
                            {
                                // Base entries are added without a content check, so each one must
                                // carry non-null _FAN and _Content or the List constructor throws.
                                for (int j = 0; j < Array_StructData_SamrtFAN[i]._Base.Count; j++)
                                {
                                    Performance_Buffer = new StructData_Performance();
                                    Performance_Buffer._ControlType = Array_StructData_SamrtFAN[i]._Base[j]._ControlType;
                                    Performance_Buffer._FAN = new List<String>(Array_StructData_SamrtFAN[i]._Base[j]._FAN);
                                    Performance_Buffer.List_Content = new List<StructData_SamrtFAN.StructData_Content>(Array_StructData_SamrtFAN[i]._Base[j]._Content);
                                    List_Performance_SmartFAN.Add(Performance_Buffer);
                                }
                                // Stops at the first model whose base entries were used. After a
                                // device match there is no break, so later elements with the same
                                // model name are still examined.
                                break;
                            }
                        }
                    }
                }

                // Post-filter over every selected entry, whether it came from a device or from the
                // base list.
                for (int i = 0; i < List_Performance_SmartFAN.Count; i++)
                {
                    // Only control types 12 and 13 are trimmed; every other type keeps its full
                    // content list.
                    switch (List_Performance_SmartFAN[i]._ControlType)
                    {
                        // For an integer _Mode the division truncates: 25 / 10 = 2 is kept, while
                        // 31 / 10 = 3 and 5 / 10 = 0 are removed, which leaves modes 20 to 29.
                        case 12:
                            // Keep mode group 2x only
                            List_Performance_SmartFAN[i].List_Content.RemoveAll(x => x._Mode / 10 != 2);
                        break;

                        // Likewise keeps modes 30 to 39: 34 / 10 = 3 stays, while 21 / 10 = 2 and
                        // 7 / 10 = 0 are removed.
                        case 13:
                            // Keep mode group 3x only
                            List_Performance_SmartFAN[i].List_Content.RemoveAll(x => x._Mode / 10 != 3);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sends the fan settings for the current performance mode. It picks a mode set, then for
        /// every entry and every fan builds commands from the matching content values and sends
        /// them. Cooling wizard in mode 2 and the default Game case use 21/31 and 1/4/7, SyncMode 3
        /// uses 22/32 and 2/5/8, and SyncMode 1 uses 23/33 and 3/6/9. A mode missing from an
        /// entry's content drops the command that needs it, and an empty list sends nothing.
        /// </summary>
        internal void Sync_SmartFANData()
        {
            // Every SendCommand call runs while the lock is held, so a second Sync caller waits
            // until this pass has sent all its commands.
            lock (locker)
            {
                // Has Data
                if (List_Performance_SmartFAN.Count > 0)
                {
                    // CoolingWizard
                    if (DataCenter.bCoolingWizard && DataCenter.iCoolingWizard_CurrentMode == 2)
                    {
                        // Cooling wizard in mode 2 takes priority over SyncMode and uses the same
                        // mode numbers as the Game branch below, so it sends the same commands
                        // Game would.
                        for (int i = 0; i < List_Performance_SmartFAN.Count; i++)
                        {
                            // Commands are built per fan name, so an entry whose _FAN list is
                            // empty sends nothing.
                            for (int j = 0; j < List_Performance_SmartFAN[i]._FAN.Count; j++)
                            {
								// Type 11 is checked before the detection flags, so its paired
								// command is used whatever bDetectGPU and bDetectDisk hold.
								if (List_Performance_SmartFAN[i]._ControlType == 11)
								{
									// Mode 21 supplies the v1 value and mode 31 the v2 value;
									// without mode 21 the v2 lookup is not attempted.
									GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 21);
									if (GetOffset > -1)
									{
										// The v1 part ends with a comma and the v2 part is
										// appended to it, giving one string such as
										// SetSmartFANv1;F;0;a,SetSmartFANv2;F;0;b.
										// DataCenter.TheCulture governs how _Value is formatted.
										GetString = String.Format(DataCenter.TheCulture, "SetSmartFANv1;{0};0;{1},", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										// GetOffset is reused for the second lookup; if mode 31 is
										// absent, the v1 string already in GetString is not sent
										// and nothing goes out for this fan.
										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 31);
										if (GetOffset > -1)
										{
											GetString += String.Format(DataCenter.TheCulture, "SetSmartFANv2;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											// Send 
											Define_Dll.SendCommand(GetString);
										}
									}
								}
								else if (bDetectGPU && bDetectDisk)
								{
									// CPU
									String CPUCommand = "";
									// GPU
									String GPUCommand = "";
									// Disk
									String DiskCommand = "";

									// Both flags set: the CPU curve comes from mode 1, GPU from
									// mode 4 and Disk from mode 7, and each stays empty when its
									// mode is absent. For integer modes, entries of type 12 or 13
									// were trimmed to 20–39 in Parse, so these lookups find
									// nothing for them.
									GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 1);
									if (GetOffset > -1)
									{
										// Control type 61 selects the v5 curve command; any other
										// type uses v4 with the same fields.
										if (List_Performance_SmartFAN[i]._ControlType == 61)
											CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										else
											CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
									}

									GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 4);
									if (GetOffset > -1)
									{
										if (List_Performance_SmartFAN[i]._ControlType == 61)
											GPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;GPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										else
											GPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;GPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
									}

									GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 7);
									if (GetOffset > -1)
									{
										if (List_Performance_SmartFAN[i]._ControlType == 61)
											DiskCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;DiskFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										else
											DiskCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;DiskFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
									}

									// Send 
									if (!String.IsNullOrEmpty(CPUCommand) || !String.IsNullOrEmpty(GPUCommand) || !String.IsNullOrEmpty(DiskCommand))
									{
										// Only one shape is sent. With CPU empty, the GPU command
										// goes alone; with CPU present but GPU or Disk missing,
										// the CPU command goes alone. All three are joined by '+'
										// only when each is set, so CPU plus Disk without GPU
										// sends just the CPU command.
										if (String.IsNullOrEmpty(CPUCommand))
											Define_Dll.SendCommand(GPUCommand);
										else if (String.IsNullOrEmpty(GPUCommand))
											Define_Dll.SendCommand(CPUCommand);
										else if (String.IsNullOrEmpty(DiskCommand))
											Define_Dll.SendCommand(CPUCommand);
										else
										{
											// Example result:
											// SetSmartFANv4;CPUFanCurve;F;0;a+SetSmartFANv4;GPUFanCurve;F;0;b+SetSmartFANv4;DiskFanCurve;F;0;c.
											Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "{0}+{1}+{2}", CPUCommand, GPUCommand, DiskCommand));
										}
									}
									
								}
								else if (bDetectGPU)
								{
									// CPU
									String CPUCommand = "";
									// GPU
									String GPUCommand = "";
									
									// GPU flag only: the CPU curve comes from mode 1 and the GPU
									// curve from mode 4.
									GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 1);
									if (GetOffset > -1)
									{
										if (List_Performance_SmartFAN[i]._ControlType == 61)
											CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										else
											CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
									}

									GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 4);
									if (GetOffset > -1)
									{
										if (List_Performance_SmartFAN[i]._ControlType == 61)
											GPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;GPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										else
											GPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;GPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
									}
									
									// Send 
									if (!String.IsNullOrEmpty(CPUCommand) || !String.IsNullOrEmpty(GPUCommand))
									{
										// Whichever command is set goes alone; when both are set
										// they go as one '+'-joined string.
										if (String.IsNullOrEmpty(CPUCommand))
											Define_Dll.SendCommand(GPUCommand);
										else if (String.IsNullOrEmpty(GPUCommand))
											Define_Dll.SendCommand(CPUCommand);
										else
										{
											Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "{0}+{1}", CPUCommand, GPUCommand));
										}
									}
								}
								else if (bDetectDisk)
								{
									// CPU
									String CPUCommand = "";
									// Disk
									String DiskCommand = "";

									// Disk flag only: the CPU curve comes from mode 1.
									GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 1);
									if (GetOffset > -1)
									{
										if (List_Performance_SmartFAN[i]._ControlType == 61)
											CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										else
											CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
									}

									// In this branch the Disk curve is read from mode 4, the mode
									// the GPU layouts use, not mode 7 as in the three-part branch.
									GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 4);
									if (GetOffset > -1)
									{
										if (List_Performance_SmartFAN[i]._ControlType == 61)
											DiskCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;DiskFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										else
											DiskCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;DiskFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
									}

									// Send 
									if (!String.IsNullOrEmpty(CPUCommand) || !String.IsNullOrEmpty(DiskCommand))
									{
										// Same rule as the GPU-only send: a single command when
										// one is empty, both joined by '+' otherwise.
										if (String.IsNullOrEmpty(CPUCommand))
											Define_Dll.SendCommand(DiskCommand);
										else if (String.IsNullOrEmpty(DiskCommand))
											Define_Dll.SendCommand(CPUCommand);
										else
										{
											Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "{0}+{1}", CPUCommand, DiskCommand));
										}
									}
								}
								else
								{
									// No GPU or disk flag: one command per fan from mode 1. For
									// types other than 61, a fan name that starts with SYS and is
									// longer than three characters, such as SYS1, gets v3, while
									// SYS itself or CPU1 gets v0.
									GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 1);
									if (GetOffset > -1)
									{
										// CPU + Radiator(FAN1/FAN2/FAN3 The Same) => CW not Support Control
										if (List_Performance_SmartFAN[i]._ControlType == 61)
											Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "SetSmartFANv5;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value));
										else
										{
											// SYS FAN Converter
											if (List_Performance_SmartFAN[i]._FAN[j].IndexOf("SYS") == 0 && List_Performance_SmartFAN[i]._FAN[j].Length > 3)
												Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "SetSmartFANv3;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value));
											else
												Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "SetSmartFANv0;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value));
										}
									}
								}
                            }
                        }
                    }
                    else
                    {
                        // Silent
                        if (DataCenter.SyncMode == 3)
                        {
                            // Silent (SyncMode 3) repeats the same branch structure with its own
                            // mode numbers: 22/32 for type 11, 2/5/8 for the three-part layout,
                            // and 2 for the single command.
                            for (int i = 0; i < List_Performance_SmartFAN.Count; i++)
                            {
                                for (int j = 0; j < List_Performance_SmartFAN[i]._FAN.Count; j++)
                                {
                                    // As above, type 11 is checked ahead of the detection flags.
                                    if (List_Performance_SmartFAN[i]._ControlType == 11)
                                    {
										// The v1 value comes from mode 22 and the v2 value from
										// mode 32; both must exist for anything to be sent.
										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 22);
										if (GetOffset > -1)
										{
											GetString = String.Format(DataCenter.TheCulture, "SetSmartFANv1;{0};0;{1},", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 32);
											if (GetOffset > -1)
											{
												GetString += String.Format(DataCenter.TheCulture, "SetSmartFANv2;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
												// Send 
												Define_Dll.SendCommand(GetString);
											}
										}
                                    }
									else if (bDetectGPU && bDetectDisk)
									{
										// CPU
										String CPUCommand = "";
										// GPU
										String GPUCommand = "";
										// Disk
										String DiskCommand = "";

										// CPU curve from mode 2, GPU from mode 5, Disk from mode
										// 8; each stays empty if its mode is absent.
										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 2);
										if (GetOffset > -1)
										{
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											else
												CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										}

										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 5);
										if (GetOffset > -1)
										{
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												GPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;GPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											else
												GPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;GPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										}

										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 8);
										if (GetOffset > -1)
										{
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												DiskCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;DiskFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											else
												DiskCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;DiskFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										}

										// Send 
										if (!String.IsNullOrEmpty(CPUCommand) || !String.IsNullOrEmpty(GPUCommand) || !String.IsNullOrEmpty(DiskCommand))
										{
											// Same send rule: GPU alone when CPU is empty, CPU
											// alone when GPU or Disk is missing, and all three
											// joined only when each is present.
											if (String.IsNullOrEmpty(CPUCommand))
												Define_Dll.SendCommand(GPUCommand);
											else if (String.IsNullOrEmpty(GPUCommand))
												Define_Dll.SendCommand(CPUCommand);
											else if (String.IsNullOrEmpty(DiskCommand))
												Define_Dll.SendCommand(CPUCommand);
											else
											{
												Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "{0}+{1}+{2}", CPUCommand, GPUCommand, DiskCommand));
											}
										}

									}
									else if (bDetectGPU)
									{
										// CPU
										String CPUCommand = "";
										// GPU
										String GPUCommand = "";
										
										// GPU flag only in Silent: CPU from mode 2, GPU from mode
										// 5.
										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 2);
										if (GetOffset > -1)
										{
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											else
												CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										}

										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 5);
										if (GetOffset > -1)
										{
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												GPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;GPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											else
												GPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;GPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										}

										// Send 
										if (!String.IsNullOrEmpty(CPUCommand) || !String.IsNullOrEmpty(GPUCommand))
										{
											// Sends the one command that is set, or both joined by
											// '+'.
											if (String.IsNullOrEmpty(CPUCommand))
												Define_Dll.SendCommand(GPUCommand);
											else if (String.IsNullOrEmpty(GPUCommand))
												Define_Dll.SendCommand(CPUCommand);
											else
											{
												Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "{0}+{1}", CPUCommand, GPUCommand));
											}
										}
									}
									else if (bDetectDisk)
									{
										// CPU
										String CPUCommand = "";
										// Disk
										String DiskCommand = "";

										// Disk flag only in Silent: the CPU curve comes from mode
										// 2.
										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 2);
										if (GetOffset > -1)
										{
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											else
												CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										}

										// The Disk curve here is read from mode 5, the mode the
										// GPU layouts use, not mode 8.
										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 5);
										if (GetOffset > -1)
										{
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												DiskCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;DiskFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											else
												DiskCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;DiskFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										}

										// Send 
										if (!String.IsNullOrEmpty(CPUCommand) || !String.IsNullOrEmpty(DiskCommand))
										{
											if (String.IsNullOrEmpty(CPUCommand))
												Define_Dll.SendCommand(DiskCommand);
											else if (String.IsNullOrEmpty(DiskCommand))
												Define_Dll.SendCommand(CPUCommand);
											else
											{
												Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "{0}+{1}", CPUCommand, DiskCommand));
											}
										}
									}
									else
									{
										// Single command from mode 2, with the same choice between
										// v5 for type 61, v3 for longer SYS names, and v0 for
										// everything else.
										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 2);
										if (GetOffset > -1)
										{
											// CPU + Radiator(FAN1/FAN2/FAN3 The Same) => CW not Support Control
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "SetSmartFANv5;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value));
											else
											{
												// SYS FAN Converter
												if (List_Performance_SmartFAN[i]._FAN[j].IndexOf("SYS") == 0 && List_Performance_SmartFAN[i]._FAN[j].Length > 3)
													Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "SetSmartFANv3;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value));
												else
													Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "SetSmartFANv0;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value));
											}
										}
									}
                                }
                            }
                        }
                        // Home or Office
                        else if (DataCenter.SyncMode == 1)
                        {
                            // Home or Office (SyncMode 1) uses 23/33 for type 11, 3/6/9 for the
                            // three-part layout, and 3 for the single command.
                            for (int i = 0; i < List_Performance_SmartFAN.Count; i++)
                            {
                                for (int j = 0; j < List_Performance_SmartFAN[i]._FAN.Count; j++)
                                {
									if (List_Performance_SmartFAN[i]._ControlType == 11)
									{
										// The v1 value comes from mode 23 and the v2 value from
										// mode 33; both are required.
										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 23);
										if (GetOffset > -1)
										{
											GetString = String.Format(DataCenter.TheCulture, "SetSmartFANv1;{0};0;{1},", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 33);
											if (GetOffset > -1)
											{
												GetString += String.Format(DataCenter.TheCulture, "SetSmartFANv2;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
												// Send 
												Define_Dll.SendCommand(GetString);
											}
										}
									}
									else if (bDetectGPU && bDetectDisk)
									{
										// CPU
										String CPUCommand = "";
										// GPU
										String GPUCommand = "";
										// Disk
										String DiskCommand = "";

										// CPU curve from mode 3, GPU from mode 6, Disk from mode
										// 9.
										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 3);
										if (GetOffset > -1)
										{
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											else
												CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										}

										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 6);
										if (GetOffset > -1)
										{
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												GPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;GPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											else
												GPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;GPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										}

										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 9);
										if (GetOffset > -1)
										{
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												DiskCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;DiskFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											else
												DiskCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;DiskFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										}

										// Send 
										if (!String.IsNullOrEmpty(CPUCommand) || !String.IsNullOrEmpty(GPUCommand) || !String.IsNullOrEmpty(DiskCommand))
										{
											// Same send rule as the other three-part branches; a
											// missing GPU or Disk curve reduces the send to the
											// CPU command.
											if (String.IsNullOrEmpty(CPUCommand))
												Define_Dll.SendCommand(GPUCommand);
											else if (String.IsNullOrEmpty(GPUCommand))
												Define_Dll.SendCommand(CPUCommand);
											else if (String.IsNullOrEmpty(DiskCommand))
												Define_Dll.SendCommand(CPUCommand);
											else
											{
												Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "{0}+{1}+{2}", CPUCommand, GPUCommand, DiskCommand));
											}
										}
									}
									else if (bDetectGPU)
									{
										// CPU
										String CPUCommand = "";
										// GPU
										String GPUCommand = "";
										
										// GPU flag only in Home/Office: CPU from mode 3, GPU from
										// mode 6.
										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 3);
										if (GetOffset > -1)
										{
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											else
												CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										}

										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 6);
										if (GetOffset > -1)
										{
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												GPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;GPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											else
												GPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;GPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										}

										// Send 
										if (!String.IsNullOrEmpty(CPUCommand) || !String.IsNullOrEmpty(GPUCommand))
										{
											// Sends whichever command is set, or both joined by
											// '+'.
											if (String.IsNullOrEmpty(CPUCommand))
												Define_Dll.SendCommand(GPUCommand);
											else if (String.IsNullOrEmpty(GPUCommand))
												Define_Dll.SendCommand(CPUCommand);
											else
											{
												Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "{0}+{1}", CPUCommand, GPUCommand));
											}
										}
									}
									else if(bDetectDisk)
									{
										// CPU
										String CPUCommand = "";
										// Disk
										String DiskCommand = "";

										// Disk flag only in Home/Office: the CPU curve comes from
										// mode 3.
										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 3);
										if (GetOffset > -1)
										{
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											else
												CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										}

										// The Disk curve here is read from mode 6, the mode the
										// GPU layouts use, not mode 9.
										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 6);
										if (GetOffset > -1)
										{
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												DiskCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;DiskFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											else
												DiskCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;DiskFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										}

										// Send 
										if (!String.IsNullOrEmpty(CPUCommand) || !String.IsNullOrEmpty(DiskCommand))
										{
											if (String.IsNullOrEmpty(CPUCommand))
												Define_Dll.SendCommand(DiskCommand);
											else if (String.IsNullOrEmpty(DiskCommand))
												Define_Dll.SendCommand(CPUCommand);
											else
											{
												Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "{0}+{1}", CPUCommand, DiskCommand));
											}
										}
									}
									else
									{
										// Single command from mode 3; type 61 gets v5, names
										// starting with SYS and longer than three characters get
										// v3, and others get v0.
										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 3);
										if (GetOffset > -1)
										{
											// CPU + Radiator(FAN1/FAN2/FAN3 The Same) => CW not Support Control
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "SetSmartFANv5;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value));
											else
											{
												// SYS FAN Converter
												if (List_Performance_SmartFAN[i]._FAN[j].IndexOf("SYS") == 0 && List_Performance_SmartFAN[i]._FAN[j].Length > 3)
													Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "SetSmartFANv3;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value));
												else
													Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "SetSmartFANv0;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value));
											}
										}
									}
                                }
                            }
                        }
                        // Game
                        else
                        {
                            // Game is the fallback for any SyncMode other than 1 or 3 when the
                            // cooling wizard is not in mode 2. It uses the same mode numbers as
                            // the cooling-wizard branch.
                            for (int i = 0; i < List_Performance_SmartFAN.Count; i++)
                            {
                                for (int j = 0; j < List_Performance_SmartFAN[i]._FAN.Count; j++)
                                {
									if (List_Performance_SmartFAN[i]._ControlType == 11)
									{
										// The v1 value comes from mode 21 and the v2 value from
										// mode 31; both must exist to send.
										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 21);
										if (GetOffset > -1)
										{
											GetString = String.Format(DataCenter.TheCulture, "SetSmartFANv1;{0};0;{1},", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 31);
											if (GetOffset > -1)
											{
												GetString += String.Format(DataCenter.TheCulture, "SetSmartFANv2;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
												// Send 
												Define_Dll.SendCommand(GetString);
											}
										}
									}
									else if (bDetectGPU && bDetectDisk)
									{
										// CPU
										String CPUCommand = "";
										// GPU
										String GPUCommand = "";
										// Disk
										String DiskCommand = "";

										// CPU curve from mode 1, GPU from mode 4, Disk from mode
										// 7.
										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 1);
										if (GetOffset > -1)
										{
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											else
												CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										}

										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 4);
										if (GetOffset > -1)
										{
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												GPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;GPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											else
												GPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;GPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										}

										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 7);
										if (GetOffset > -1)
										{
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												DiskCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;DiskFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											else
												DiskCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;DiskFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										}

										// Send 
										if (!String.IsNullOrEmpty(CPUCommand) || !String.IsNullOrEmpty(GPUCommand) || !String.IsNullOrEmpty(DiskCommand))
										{
											// Same send rule: GPU alone if CPU is empty, CPU alone
											// if GPU or Disk is missing, and all three joined
											// otherwise.
											if (String.IsNullOrEmpty(CPUCommand))
												Define_Dll.SendCommand(GPUCommand);
											else if (String.IsNullOrEmpty(GPUCommand))
												Define_Dll.SendCommand(CPUCommand);
											else if (String.IsNullOrEmpty(DiskCommand))
												Define_Dll.SendCommand(CPUCommand);
											else
											{
												Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "{0}+{1}+{2}", CPUCommand, GPUCommand, DiskCommand));
											}
										}
									}
									else if (bDetectGPU)
									{
										// CPU
										String CPUCommand = "";
										// GPU
										String GPUCommand = "";
										
										// GPU flag only in Game: CPU from mode 1, GPU from mode 4.
										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 1);
										if (GetOffset > -1)
										{
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											else
												CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										}

										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 4);
										if (GetOffset > -1)
										{
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												GPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;GPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											else
												GPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;GPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										}

										// Send 
										if (!String.IsNullOrEmpty(CPUCommand) || !String.IsNullOrEmpty(GPUCommand))
										{
											// Sends the one command that is set, or both joined by
											// '+'.
											if (String.IsNullOrEmpty(CPUCommand))
												Define_Dll.SendCommand(GPUCommand);
											else if (String.IsNullOrEmpty(GPUCommand))
												Define_Dll.SendCommand(CPUCommand);
											else
											{
												Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "{0}+{1}", CPUCommand, GPUCommand));
											}
										}
									}
									else if (bDetectDisk)
									{
										// CPU
										String CPUCommand = "";
										// Disk
										String DiskCommand = "";

										// Disk flag only in Game: the CPU curve comes from mode 1.
										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 1);
										if (GetOffset > -1)
										{
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											else
												CPUCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										}

										// The Disk curve here is read from mode 4, the same mode
										// the GPU curve uses, not mode 7.
										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 4);
										if (GetOffset > -1)
										{
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												DiskCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv5;DiskFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
											else
												DiskCommand = String.Format(DataCenter.TheCulture, "SetSmartFANv4;DiskFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value);
										}

										// Send 
										if (!String.IsNullOrEmpty(CPUCommand) || !String.IsNullOrEmpty(DiskCommand))
										{
											// A single command when one side is empty, otherwise
											// CPU and Disk joined by '+'.
											if (String.IsNullOrEmpty(CPUCommand))
												Define_Dll.SendCommand(DiskCommand);
											else if (String.IsNullOrEmpty(DiskCommand))
												Define_Dll.SendCommand(CPUCommand);
											else
											{
												Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "{0}+{1}", CPUCommand, DiskCommand));
											}
										}
									}
									else
									{
										// Single command from mode 1; type 61 gets v5, a
										// SYS-prefixed name longer than three characters gets v3,
										// and any other name gets v0.
										GetOffset = List_Performance_SmartFAN[i].List_Content.FindIndex(x => x._Mode == 1);
										if (GetOffset > -1)
										{
											// CPU + Radiator(FAN1/FAN2/FAN3 The Same) => CW not Support Control
											if (List_Performance_SmartFAN[i]._ControlType == 61)
												Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "SetSmartFANv5;CPUFanCurve;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value));
											else
											{
												// SYS FAN Converter
												if (List_Performance_SmartFAN[i]._FAN[j].IndexOf("SYS") == 0 && List_Performance_SmartFAN[i]._FAN[j].Length > 3)
													Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "SetSmartFANv3;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value));
												else
													Define_Dll.SendCommand(String.Format(DataCenter.TheCulture, "SetSmartFANv0;{0};0;{1}", List_Performance_SmartFAN[i]._FAN[j], List_Performance_SmartFAN[i].List_Content[GetOffset]._Value));
											}
										}
									}
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
