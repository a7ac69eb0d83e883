/*
 * Drives hover feedback for the device shown in tempList[0]. DeviceMouseEnter and DeviceMouseLeave
 * first translate the device's MainDevice string through the comma-separated table in
 * DataCenter.List_FileUI_Define, then walk a fixed chain of exact name tests. For a recognised
 * name whose panel field is non-null, they subtract the element's Index from a static counter on
 * MainData and switch that panel to its hover or normal style. The two methods mirror each other:
 * enter uses iEnterCallBackIndex and SetMouseEnterStyle, and leave uses iLeaveCallBackIndex and
 * SetMouseLeaveStyle. A name added to one chain must be added to the other to keep the counters
 * and styles in step. Both always return null.
 */
namespace UC_Mystic_Light
{
	public partial class MainWindow : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
	{
		/// <summary>
		/// Applies the hover-in treatment for tempList[0]. Precondition: tempList holds at least
		/// one element. Only index 0 is read, so any further elements are ignored. The effect lies
		/// entirely in the static counter and the panel style, because the method always returns
		/// null.
		/// </summary>
		public System.Func<object> DeviceMouseEnter()
		{
			// Starts from the raw MainDevice string. If no table entry maps it, this raw value is
			// what the branch chain compares against.
			string deviceName = this.tempList[0].MainDevice;
			// Each table entry is read as "first,second": the second field is matched against the
			// device string, and the first field is the key the branch chain knows. For example,
			// if MainDevice were "B" and an entry read "MS-7C91_1,B", deviceName would become
			// "MS-7C91_1" and select the Panel_7C91_1_B550 branch.
			foreach (string entry in DataCenter.List_FileUI_Define)
			{
				// Split keeps every field, so anything past the second field is ignored. An entry
				// with no comma yields a one-element array, and parts[1] then throws
				// IndexOutOfRangeException, so every entry must contain at least one comma.
				var parts = entry.Split(',');
				// String == is ordinal and case-sensitive, and nothing is trimmed. A stray space
				// or a difference in case in the table leaves the name unmapped.
				if ((parts[1] == deviceName))
				{
					// Replaces the device string with the key the chain below recognises.
					deviceName = parts[0];
					// The first matching entry wins, and later entries with the same second field
					// have no effect. Because the loop exits at once, the replaced value is never
					// itself looked up again.
					break;
				}
			}
			// Each board branch pairs an exact name test with a null test on its panel field. When
			// the panel is null, the test fails and the chain moves on. No later test accepts the
			// same name, so the call then does nothing: the counter stays as it is and no style is
			// set.
			if ((deviceName == "MS-7C06_1") && (this.Panel_7C06_1_X299 != null))
			{
				// Subtracts the element's Index from the shared static enter counter. For example,
				// a counter at 5 and an Index of 2 leave 3, and an Index of 0 leaves it unchanged.
				// The counter is static, so it carries over between calls and across every
				// MainWindow instance.
				global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
				// Within one call this is the only panel touched. The counter has already been
				// updated by the time the style is set.
				this.Panel_7C06_1_X299.SetMouseEnterStyle();
			}
			else
			{
				// Branches are tested strictly in order, and the first match ends the chain. So at
				// most one panel is styled, and the counter is reduced at most once per call.
				if ((deviceName == "MS-7C05_1") && (this.Panel_7C05_1_X299M != null))
				{
					global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
					this.Panel_7C05_1_X299M.SetMouseEnterStyle();
				}
				else
				{
					// Two spellings lead to the same panel, and each must match exactly, since
					// there is no prefix or substring matching.
					if ((((deviceName == "Z370 GAMING PRO CARBON") || (deviceName == "Z370 GAMING PRO CARBON AC")) && (this.Panel_7B45_2 != null)))
					{
						global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
						this.Panel_7B45_2.SetMouseEnterStyle();
					}
					else
					{
						// Unlike the board branches, this four-name group only sets the style and
						// leaves iEnterCallBackIndex alone. Hovering one of these devices
						// therefore sets the style without moving the enter counter.
						if ((((((deviceName == "Trident X") || (deviceName == "Trident X Plus")) || (deviceName == "Trident A Plus")) || (deviceName == "Trident X 10")) && (this.Panel_B926_1 != null)))
						{
							// No counter update happens on this path, only the style change.
							this.Panel_B926_1.SetMouseEnterStyle();
						}
						else
						{
							// The remaining board branches all follow the same pattern: an exact
							// name, a non-null panel, subtracting Index, then setting the enter
							// style.
							if ((deviceName == "MS-7B16_1") && (this.Panel_7B16_1_B360 != null))
							{
								global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
								this.Panel_7B16_1_B360.SetMouseEnterStyle();
							}
							else
							{
								if ((deviceName == "MS-7B10_1") && (this.Panel_7B10_1_Z390 != null))
								{
									global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
									this.Panel_7B10_1_Z390.SetMouseEnterStyle();
								}
								else
								{
									if ((deviceName == "MS-7B12_1") && (this.Panel_7B12_1_Z390 != null))
									{
										global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
										this.Panel_7B12_1_Z390.SetMouseEnterStyle();
									}
									else
									{
										if ((deviceName == "MS-7B17_1") && (this.Panel_7B17_1_Z390 != null))
										{
											global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
											this.Panel_7B17_1_Z390.SetMouseEnterStyle();
										}
										else
										{
											if ((deviceName == "MS-7B17_2") && (this.Panel_7B17_2_Z390 != null))
											{
												global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
												this.Panel_7B17_2_Z390.SetMouseEnterStyle();
											}
											else
											{
												if ((deviceName == "MS-7B18_1") && (this.Panel_7B18_1_Z390 != null))
												{
													global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
													this.Panel_7B18_1_Z390.SetMouseEnterStyle();
												}
												else
												{
													if ((deviceName == "MS-7B50_1") && (this.Panel_7B50_1_Z390M != null))
													{
														global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
														this.Panel_7B50_1_Z390M.SetMouseEnterStyle();
													}
													else
													{
														if ((deviceName == "MS-7C70_1") && (this.Panel_7C70_1_Z490 != null))
														{
															global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
															this.Panel_7C70_1_Z490.SetMouseEnterStyle();
														}
														else
														{
															if ((deviceName == "MS-7C71_1") && (this.Panel_7C71_1_Z490 != null))
															{
																global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																this.Panel_7C71_1_Z490.SetMouseEnterStyle();
															}
															else
															{
																if ((deviceName == "MS-7C73_1") && (this.Panel_7C73_1_Z490 != null))
																{
																	global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																	this.Panel_7C73_1_Z490.SetMouseEnterStyle();
																}
																else
																{
																	if ((deviceName == "MS-7C75_2") && (this.Panel_7C75_2_Z490 != null))
																	{
																		global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																		this.Panel_7C75_2_Z490.SetMouseEnterStyle();
																	}
																	else
																	{
																		if ((deviceName == "MS-7C76_1") && (this.Panel_7C76_1_Z490M != null))
																		{
																			global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																			this.Panel_7C76_1_Z490M.SetMouseEnterStyle();
																		}
																		else
																		{
																			if ((deviceName == "MS-7C79_1") && (this.Panel_7C79_1_Z490 != null))
																			{
																				global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																				this.Panel_7C79_1_Z490.SetMouseEnterStyle();
																			}
																			else
																			{
																				if ((deviceName == "MS-7C80_1") && (this.Panel_7C80_1_Z490 != null))
																				{
																					global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																					this.Panel_7C80_1_Z490.SetMouseEnterStyle();
																				}
																				else
																				{
																					// The name alone does not pick a branch: the
																					// matching panel field must also be non-null, or the
																					// call falls through with no effect.
																					if ((deviceName == "MS-7C81_1") && (this.Panel_7C81_1_B460 != null))
																					{
																						global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																						this.Panel_7C81_1_B460.SetMouseEnterStyle();
																					}
																					else
																					{
																						// Names are compared only after the table lookup. A
																						// device whose MainDevice is already the key matches
																						// here directly, with no table entry needed.
																						if ((deviceName == "MS-7B77_1") && (this.Panel_7B77_1_X470 != null))
																						{
																							global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																							this.Panel_7B77_1_X470.SetMouseEnterStyle();
																						}
																						else
																						{
																							if ((deviceName == "MS-7B78_1") && (this.Panel_7B78_1_X470 != null))
																							{
																								global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																								this.Panel_7B78_1_X470.SetMouseEnterStyle();
																							}
																							else
																							{
																								if ((deviceName == "MS-7B85_1") && (this.Panel_7B85_1_B450 != null))
																								{
																									global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																									this.Panel_7B85_1_B450.SetMouseEnterStyle();
																								}
																								else
																								{
																									if ((deviceName == "MS-7B92_1") && (this.Panel_7B92_1_X399 != null))
																									{
																										global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																										this.Panel_7B92_1_X399.SetMouseEnterStyle();
																									}
																									else
																									{
																										if ((deviceName == "MS-7C34_1") && (this.Panel_7C34_1_X570 != null))
																										{
																											global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																											this.Panel_7C34_1_X570.SetMouseEnterStyle();
																										}
																										else
																										{
																											if ((deviceName == "MS-7C35_1") && (this.Panel_7C35_1_X570 != null))
																											{
																												global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																												this.Panel_7C35_1_X570.SetMouseEnterStyle();
																											}
																											else
																											{
																												if ((deviceName == "MS-7C36_1") && (this.Panel_7C36_1_X570 != null))
																												{
																													global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																													this.Panel_7C36_1_X570.SetMouseEnterStyle();
																												}
																												else
																												{
																													if ((deviceName == "MS-7C37_1") && (this.Panel_7C37_1_X570 != null))
																													{
																														global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																														this.Panel_7C37_1_X570.SetMouseEnterStyle();
																													}
																													else
																													{
																														if ((deviceName == "MS-7C37_2") && (this.Panel_7C37_2_X570 != null))
																														{
																															global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																															this.Panel_7C37_2_X570.SetMouseEnterStyle();
																														}
																														else
																														{
																															if ((deviceName == "MS-7B93_1") && (this.Panel_7B93_1_X570 != null))
																															{
																																global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																																this.Panel_7B93_1_X570.SetMouseEnterStyle();
																															}
																															else
																															{
																																if ((deviceName == "MS-7C84_1") && (this.Panel_7C84_1_X570 != null))
																																{
																																	global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																																	this.Panel_7C84_1_X570.SetMouseEnterStyle();
																																}
																																else
																																{
																																	// Order matters only where two tests could accept
																																	// the same name. None do here, so a new branch can
																																	// be inserted anywhere before the identifier group
																																	// without changing the existing cases.
																																	if ((deviceName == "MS-7C59_1") && (this.Panel_7C59_1_X590 != null))
																																	{
																																		global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																																		this.Panel_7C59_1_X590.SetMouseEnterStyle();
																																	}
																																	else
																																	{
																																		if ((deviceName == "MS-7C90_1") && (this.Panel_7C90_1_B550 != null))
																																		{
																																			global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																																			this.Panel_7C90_1_B550.SetMouseEnterStyle();
																																		}
																																		else
																																		{
																																			if ((deviceName == "MS-7C91_1") && (this.Panel_7C91_1_B550 != null))
																																			{
																																				global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																																				this.Panel_7C91_1_B550.SetMouseEnterStyle();
																																			}
																																			else
																																			{
																																				// This entry and the branch for MS-7C91_1 use
																																				// different panels. The suffix after the underscore
																																				// selects the panel, so the names cannot be
																																				// shortened to a shared prefix.
																																				if ((deviceName == "MS-7C91_2") && (this.Panel_7C91_2_B550 != null))
																																				{
																																					global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																																					this.Panel_7C91_2_B550.SetMouseEnterStyle();
																																				}
																																				else
																																				{
																																					// Either of two names leads to Panel_7C56_1_B550,
																																					// and both go through the same null test.
																																					if (((deviceName == "MS-7C56_1") || (deviceName == "MS-7C56_4")) && (this.Panel_7C56_1_B550 != null))
																																					{
																																						global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																																						this.Panel_7C56_1_B550.SetMouseEnterStyle();
																																					}
																																					else
																																					{
																																						// These identifiers have no panel field and no null
																																						// test. A match only subtracts Index from
																																						// iEnterCallBackIndex and sets no style.
																																						if (((((deviceName == "10DE1B0636601462") || (deviceName == "10DE1B0636611462")) || (deviceName == "10DE1B0636621462")) || (deviceName == "10DE1B0636641462")))
																																						{
																																							global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																																						}
																																						else
																																						{
																																							// This single-identifier branch behaves exactly like
																																							// the four-identifier group above: subtract Index,
																																							// no style.
																																							if ((deviceName == "10DE1B06360B1462"))
																																							{
																																								global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																																							}
																																							else
																																							{
																																								// This branch is likewise a counter-only case with
																																								// no panel involved.
																																								if ((deviceName == "10DE1B06360C1462"))
																																								{
																																									global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
																																								}
																																								else
																																								{
																																									// A name that reaches the end of the chain without a
																																									// match leaves the counter and every panel
																																									// unchanged.
																																									if ((deviceName == "10DE1B06360D1462"))
																																									{
																																										global::UC_Mystic_Light.MainData.iEnterCallBackIndex -= this.tempList[0].Index;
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
					}
				}
			}
			// Always returns null; callers get nothing through the Func<object> return type.
			return null;
		}
		
		/// <summary>
		/// Applies the hover-out treatment for tempList[0], with the same lookup, branch order and
		/// names as DeviceMouseEnter. It subtracts from iLeaveCallBackIndex and calls
		/// SetMouseLeaveStyle instead. Enter and leave keep separate counters, so each branch here
		/// needs its counterpart in the enter chain for both counters to move for the same devices.
		/// Requires at least one element in tempList.
		/// </summary>
		public System.Func<object> DeviceMouseLeave()
		{
			// The raw device string serves as the fallback name when no table entry maps it.
			string deviceName = this.tempList[0].MainDevice;
			// The translation is the same as in DeviceMouseEnter: match the second comma field,
			// take the first. An entry without a comma makes parts[1] throw.
			foreach (string entry in DataCenter.List_FileUI_Define)
			{
				var parts = entry.Split(',');
				// The comparison is exact and case-sensitive, as in the enter path, so both
				// methods resolve a given device to the same key.
				if ((parts[1] == deviceName))
				{
					deviceName = parts[0];
					// The first matching entry decides the key; later duplicates are never
					// reached.
					break;
				}
			}
			// The branch fires only when the name matches and the panel field is non-null.
			// Otherwise the chain continues, and for a board name that ends with no effect.
			if ((deviceName == "MS-7C06_1") && (this.Panel_7C06_1_X299 != null))
			{
				// Decrements the leave counter by the element's Index. For example, a counter at 7
				// and an Index of 3 leave 4. The enter counter is not touched on this path.
				global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
				// Returns this panel to its non-hover style; it is the only panel touched in this
				// call.
				this.Panel_7C06_1_X299.SetMouseLeaveStyle();
			}
			else
			{
				if ((deviceName == "MS-7C05_1") && (this.Panel_7C05_1_X299M != null))
				{
					global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
					this.Panel_7C05_1_X299M.SetMouseLeaveStyle();
				}
				else
				{
					// Either spelling selects Panel_7B45_2, matching the enter chain.
					if ((((deviceName == "Z370 GAMING PRO CARBON") || (deviceName == "Z370 GAMING PRO CARBON AC")) && (this.Panel_7B45_2 != null)))
					{
						global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
						this.Panel_7B45_2.SetMouseLeaveStyle();
					}
					else
					{
						// As on enter, this four-name group only restores the style and leaves
						// iLeaveCallBackIndex unchanged.
						if ((((((deviceName == "Trident X") || (deviceName == "Trident X Plus")) || (deviceName == "Trident A Plus")) || (deviceName == "Trident X 10")) && (this.Panel_B926_1 != null)))
						{
							// This is the only action on this path.
							this.Panel_B926_1.SetMouseLeaveStyle();
						}
						else
						{
							// The remaining board branches repeat the pattern: exact name,
							// non-null panel, subtract Index from the leave counter, restore the
							// style.
							if ((deviceName == "MS-7B16_1") && (this.Panel_7B16_1_B360 != null))
							{
								global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
								this.Panel_7B16_1_B360.SetMouseLeaveStyle();
							}
							else
							{
								if ((deviceName == "MS-7B10_1") && (this.Panel_7B10_1_Z390 != null))
								{
									global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
									this.Panel_7B10_1_Z390.SetMouseLeaveStyle();
								}
								else
								{
									if ((deviceName == "MS-7B12_1") && (this.Panel_7B12_1_Z390 != null))
									{
										global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
										this.Panel_7B12_1_Z390.SetMouseLeaveStyle();
									}
									else
									{
										if ((deviceName == "MS-7B17_1") && (this.Panel_7B17_1_Z390 != null))
										{
											global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
											this.Panel_7B17_1_Z390.SetMouseLeaveStyle();
										}
										else
										{
											if ((deviceName == "MS-7B17_2") && (this.Panel_7B17_2_Z390 != null))
											{
												global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
												this.Panel_7B17_2_Z390.SetMouseLeaveStyle();
											}
											else
											{
												if ((deviceName == "MS-7B18_1") && (this.Panel_7B18_1_Z390 != null))
												{
													global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
													this.Panel_7B18_1_Z390.SetMouseLeaveStyle();
												}
												else
												{
													if ((deviceName == "MS-7B50_1") && (this.Panel_7B50_1_Z390M != null))
													{
														global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
														this.Panel_7B50_1_Z390M.SetMouseLeaveStyle();
													}
													else
													{
														if ((deviceName == "MS-7C70_1") && (this.Panel_7C70_1_Z490 != null))
														{
															global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
															this.Panel_7C70_1_Z490.SetMouseLeaveStyle();
														}
														else
														{
															if ((deviceName == "MS-7C71_1") && (this.Panel_7C71_1_Z490 != null))
															{
																global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																this.Panel_7C71_1_Z490.SetMouseLeaveStyle();
															}
															else
															{
																if ((deviceName == "MS-7C73_1") && (this.Panel_7C73_1_Z490 != null))
																{
																	global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																	this.Panel_7C73_1_Z490.SetMouseLeaveStyle();
																}
																else
																{
																	if ((deviceName == "MS-7C75_2") && (this.Panel_7C75_2_Z490 != null))
																	{
																		global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																		this.Panel_7C75_2_Z490.SetMouseLeaveStyle();
																	}
																	else
																	{
																		if ((deviceName == "MS-7C76_1") && (this.Panel_7C76_1_Z490M != null))
																		{
																			global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																			this.Panel_7C76_1_Z490M.SetMouseLeaveStyle();
																		}
																		else
																		{
																			if ((deviceName == "MS-7C79_1") && (this.Panel_7C79_1_Z490 != null))
																			{
																				global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																				this.Panel_7C79_1_Z490.SetMouseLeaveStyle();
																			}
																			else
																			{
																				if ((deviceName == "MS-7C80_1") && (this.Panel_7C80_1_Z490 != null))
																				{
																					global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																					this.Panel_7C80_1_Z490.SetMouseLeaveStyle();
																				}
																				else
																				{
																					// Only the first branch that matches runs, so the
																					// leave counter drops at most once per call.
																					if ((deviceName == "MS-7C81_1") && (this.Panel_7C81_1_B460 != null))
																					{
																						global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																						this.Panel_7C81_1_B460.SetMouseLeaveStyle();
																					}
																					else
																					{
																						if ((deviceName == "MS-7B77_1") && (this.Panel_7B77_1_X470 != null))
																						{
																							global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																							this.Panel_7B77_1_X470.SetMouseLeaveStyle();
																						}
																						else
																						{
																							if ((deviceName == "MS-7B78_1") && (this.Panel_7B78_1_X470 != null))
																							{
																								global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																								this.Panel_7B78_1_X470.SetMouseLeaveStyle();
																							}
																							else
																							{
																								if ((deviceName == "MS-7B85_1") && (this.Panel_7B85_1_B450 != null))
																								{
																									global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																									this.Panel_7B85_1_B450.SetMouseLeaveStyle();
																								}
																								else
																								{
																									if ((deviceName == "MS-7B92_1") && (this.Panel_7B92_1_X399 != null))
																									{
																										global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																										this.Panel_7B92_1_X399.SetMouseLeaveStyle();
																									}
																									else
																									{
																										if ((deviceName == "MS-7C34_1") && (this.Panel_7C34_1_X570 != null))
																										{
																											global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																											this.Panel_7C34_1_X570.SetMouseLeaveStyle();
																										}
																										else
																										{
																											if ((deviceName == "MS-7C35_1") && (this.Panel_7C35_1_X570 != null))
																											{
																												global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																												this.Panel_7C35_1_X570.SetMouseLeaveStyle();
																											}
																											else
																											{
																												if ((deviceName == "MS-7C36_1") && (this.Panel_7C36_1_X570 != null))
																												{
																													global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																													this.Panel_7C36_1_X570.SetMouseLeaveStyle();
																												}
																												else
																												{
																													if ((deviceName == "MS-7C37_1") && (this.Panel_7C37_1_X570 != null))
																													{
																														global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																														this.Panel_7C37_1_X570.SetMouseLeaveStyle();
																													}
																													else
																													{
																														if ((deviceName == "MS-7C37_2") && (this.Panel_7C37_2_X570 != null))
																														{
																															global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																															this.Panel_7C37_2_X570.SetMouseLeaveStyle();
																														}
																														else
																														{
																															if ((deviceName == "MS-7B93_1") && (this.Panel_7B93_1_X570 != null))
																															{
																																global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																																this.Panel_7B93_1_X570.SetMouseLeaveStyle();
																															}
																															else
																															{
																																if ((deviceName == "MS-7C84_1") && (this.Panel_7C84_1_X570 != null))
																																{
																																	global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																																	this.Panel_7C84_1_X570.SetMouseLeaveStyle();
																																}
																																else
																																{
																																	if ((deviceName == "MS-7C59_1") && (this.Panel_7C59_1_X590 != null))
																																	{
																																		global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																																		this.Panel_7C59_1_X590.SetMouseLeaveStyle();
																																	}
																																	else
																																	{
																																		if ((deviceName == "MS-7C90_1") && (this.Panel_7C90_1_B550 != null))
																																		{
																																			global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																																			this.Panel_7C90_1_B550.SetMouseLeaveStyle();
																																		}
																																		else
																																		{
																																			if ((deviceName == "MS-7C91_1") && (this.Panel_7C91_1_B550 != null))
																																			{
																																				global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																																				this.Panel_7C91_1_B550.SetMouseLeaveStyle();
																																			}
																																			else
																																			{
																																				if ((deviceName == "MS-7C91_2") && (this.Panel_7C91_2_B550 != null))
																																				{
																																					global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																																					this.Panel_7C91_2_B550.SetMouseLeaveStyle();
																																				}
																																				else
																																				{
																																					// Two names share Panel_7C56_1_B550 here, in step
																																					// with the enter chain.
																																					if (((deviceName == "MS-7C56_1") || (deviceName == "MS-7C56_4")) && (this.Panel_7C56_1_B550 != null))
																																					{
																																						global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																																						this.Panel_7C56_1_B550.SetMouseLeaveStyle();
																																					}
																																					else
																																					{
																																						// These identifiers have no panel field: a match
																																						// only subtracts Index from iLeaveCallBackIndex.
																																						if (((((deviceName == "10DE1B0636601462") || (deviceName == "10DE1B0636611462")) || (deviceName == "10DE1B0636621462")) || (deviceName == "10DE1B0636641462")))
																																						{
																																							global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																																						}
																																						else
																																						{
																																							// Single-identifier counter-only case, with the same
																																							// effect as the four-identifier group.
																																							if ((deviceName == "10DE1B06360B1462"))
																																							{
																																								global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																																							}
																																							else
																																							{
																																								if ((deviceName == "10DE1B06360C1462"))
																																								{
																																									global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
																																								}
																																								else
																																								{
																																									// An unmatched name falls off the end of the chain
																																									// with no change to the counter or any panel.
																																									if ((deviceName == "10DE1B06360D1462"))
																																									{
																																										global::UC_Mystic_Light.MainData.iLeaveCallBackIndex -= this.tempList[0].Index;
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
					}
				}
			}
			// Always returns null; all of the effect is in the leave counter and the panel style.
			return null;
		}
	}
}
