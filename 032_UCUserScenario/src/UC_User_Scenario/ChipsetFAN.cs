/*
 * Reads a JSON array of fan table entries from Data\ChipsetFan_v2.dat and keeps the entries that
 * match the platform's model and PCB version, falling back to a model-only match. It then writes
 * the chosen mode's value pairs into the engine settings for each chipset or MOS fan.
 * Parse_ChipserFANData fills the two performance lists and sets DataCenter.ChipsetFanMode and
 * ChipsetFanTable. Sync_ChipsetFANData reads all of these, so Parse must run first. Both methods
 * catch every exception and only print it, so state may be left partly updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace UC_User_Scenario
{
  /// <summary>
  /// The DataContract maps the JSON keys Model, PCB, Content and Content2 onto these properties.
  /// The underscores exist only in the C# names.
  /// </summary>
  [DataContract(Name = "StructData_ChipsetFAN")]
  public class StructData_ChipsetFAN
  {
    [DataMember(Name = "Model")]
    public string _Model { get; set; }
    [DataMember(Name = "PCB")]
    public List<string> _PCB { get; set; }
    [DataMember(Name = "Content")]
    public List<StructData_Content> Content { get; set; }
    [DataMember(Name = "Content2")]
    public List<StructData_Content> Content2 { get; set; }

    /// <summary>
    /// Sync picks an entry by its position, List_Content[ChipsetFanMode - 1], not by _Mode, so list
    /// order must follow modes 1 to 4.
    /// </summary>
    [DataContract(Name = "Content")]
    public class StructData_Content
    {
      [DataMember(Name = "Mode")]
      public int _Mode { get; set; }
      [DataMember(Name = "Value")]
      public string _Value { get; set; }
    }
  }

  class C_ChipsetFAN
  {
    public class StructData_Performance
    {
      public List<StructData_ChipsetFAN.StructData_Content> List_Content;
    }

    /// <summary>
    /// Filled from Content. List_Performance_ChipsetFAN2 is filled from Content2, and only when
    /// ChipsetFanTable is above 0.
    /// </summary>
    internal List<StructData_Performance> List_Performance_ChipsetFAN = new List<StructData_Performance>();
    internal List<StructData_Performance> List_Performance_ChipsetFAN2 = new List<StructData_Performance>();

    internal void Parse_ChipserFANData()
    {
      try
      {
        // Clearing first stops repeated parses from adding duplicate entries.
        List_Performance_ChipsetFAN.Clear();
        List_Performance_ChipsetFAN2.Clear();
        string _Content = CS_CommonAPI.C_File.GetFileContent(DataCenter.PlatformInfo.Path_Root + @"Data\ChipsetFan_v2.dat");

        if (!string.IsNullOrWhiteSpace(_Content))
        {
          StructData_ChipsetFAN[] _Data = CS_CommonAPI.EX_JSON.JSONDeSerializer<StructData_ChipsetFAN[]>(_Content);
          // A null result adds nothing, and both lists stay empty.
          if (_Data != null)
          {
            for (int i = 0; i < _Data.Length; i++)
            {
              for (int j = 0; j < _Data[i]._PCB.Count; j++)
              {
                // Only the first matching PCB per entry is used, because the breaks below exit
                // just this inner loop. The outer loop goes on, so several entries can each add a
                // table.
                if (DataCenter.PlatformInfo.Model.Equals(_Data[i]._Model) && DataCenter.PlatformInfo.PCB_Ver.Equals(_Data[i]._PCB[j]))
                {
                  #region //===Check Chipset FAN Mode : Json => SM_CC_Engine
                  // The mode comes from the profile at iCurIndex when the profile list has that
                  // index. Otherwise it comes from the engine.
                  if (C_Json.List_Profile_SycFAN != null && C_Json.List_Profile_SycFAN.Count > DataCenter.iCurIndex)
                  {
                    DataCenter.ChipsetFanMode = (int)C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._ChipsetFan_Mode_Mode;
                  }
                  else
                  {
                    DataCenter.ChipsetFanMode = (int)DataCenter.SM_CC_Engine.ChipsetFanMode;
                  }

                  // Clamps the mode to 1..4, so for example 0 or 5 becomes 2. This keeps the
                  // ChipsetFanMode - 1 index in Sync inside the four entries.
                  if (DataCenter.ChipsetFanMode < 1 ||
                      DataCenter.ChipsetFanMode > 4)
                  {
                    DataCenter.ChipsetFanMode = 2;
                  }
                  #endregion

                  // ChipsetFanTable is overwritten only when With_M_2 is positive. Otherwise it
                  // keeps whatever value it held before.
                  if (DataCenter.SM_CC_Engine.With_M_2 > 0)
                  {
                    DataCenter.ChipsetFanTable = DataCenter.SM_CC_Engine.With_M_2;
                  }

                  StructData_Performance Data = new StructData_Performance();
                  Data.List_Content = _Data[i].Content.ToList();
                  List_Performance_ChipsetFAN.Add(Data);

                  // With no table selected, Content2 is not copied.
                  if (DataCenter.ChipsetFanTable <= 0)
                    break;

                  StructData_Performance Data2 = new StructData_Performance();
                  Data2.List_Content = _Data[i].Content2.ToList();
                  List_Performance_ChipsetFAN2.Add(Data2);
                  break;
                }
              }
            }

            // This fallback runs only when no model-plus-PCB match was found. Here the break ends
            // the loop over entries, so only the first entry with the same model is used.
            if (List_Performance_ChipsetFAN.Count == 0)
            {
              for (int i = 0; i < _Data.Length; i++)
              {
                if (DataCenter.PlatformInfo.Model.Equals(_Data[i]._Model))
                {
                  // Unlike the first pass, there is no engine fallback here. Without a profile the
                  // mode keeps its previous value before the clamp below.
                  if (C_Json.List_Profile_SycFAN != null && C_Json.List_Profile_SycFAN.Count > DataCenter.iCurIndex)
                  {
                    DataCenter.ChipsetFanMode = (int)C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._ChipsetFan_Mode_Mode;
                  }

                  if (DataCenter.ChipsetFanMode < 1 ||
                      DataCenter.ChipsetFanMode > 4)
                  {
                    DataCenter.ChipsetFanMode = 2;
                  }

                  if (DataCenter.SM_CC_Engine.With_M_2 > 0)
                  {
                    DataCenter.ChipsetFanTable = DataCenter.SM_CC_Engine.With_M_2;
                  }

                  StructData_Performance Data = new StructData_Performance();
                  Data.List_Content = _Data[i].Content.ToList();
                  List_Performance_ChipsetFAN.Add(Data);

                  if (DataCenter.ChipsetFanTable <= 0)
                    break;

                  StructData_Performance Data2 = new StructData_Performance();
                  Data2.List_Content = _Data[i].Content2.ToList();
                  List_Performance_ChipsetFAN2.Add(Data2);
                  break;
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        DataCenter.Print("Parse_ChipserFANData : " + ex.Message);
      }
    }

    internal void Sync_ChipsetFANData()
    {
      try
      {
        // The mode is copied into the settings and then written back into the current profile, so
        // the two stay in step.
        DataCenter.SM_CC_Engine_Set.ChipsetFanMode = DataCenter.ChipsetFanMode;

        #region //===JSON===
        if (C_Json.List_Profile_SycFAN != null && C_Json.List_Profile_SycFAN.Count > DataCenter.iCurIndex)
        {
          C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._ChipsetFan_Mode_Mode = DataCenter.SM_CC_Engine_Set.ChipsetFanMode;
        }
        #endregion

        // A table value of 0 or 1 uses the first list and 2 uses the second. Any value above 2
        // writes nothing.
        if (DataCenter.ChipsetFanTable <= 1)
        {
          //===First Performance Table
          if (List_Performance_ChipsetFAN.Count > 0)
          {
            for (int i = 0; i < List_Performance_ChipsetFAN.Count; i++)
            {
              // Mode 4 copies the engine's BIOSSmartFAN_Info element for this fan index instead of
              // applying a table.
              if (DataCenter.ChipsetFanMode == 4)
              {
                // This compares list references and chooses chipset or MOS fan indexes. The i-th
                // index in the chosen list must exist for the i-th performance entry, or an
                // exception ends the sync.
                if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_Chipset)
                {
                  DataCenter.SM_CC_Engine_Set.SmartFAN_Info[DataCenter.List_CC_FanIDIndex_Chipset[i].Index] = DataCenter.SM_CC_Engine.BIOSSmartFAN_Info[DataCenter.List_CC_FanIDIndex_Chipset[i].Index];
                }
                else
                {
                  DataCenter.SM_CC_Engine_Set.SmartFAN_Info[DataCenter.List_CC_FanIDIndex_MOS[i].Index] = DataCenter.SM_CC_Engine.BIOSSmartFAN_Info[DataCenter.List_CC_FanIDIndex_MOS[i].Index];
                }
              }
              else
              {
                // The string is split on ';' and yields (Length - 1) / 2 pairs. For example,
                // "30;40;50;60;" gives 5 pieces and 2 pairs, (30,40) and (50,60). Without the
                // trailing semicolon it gives 4 pieces and only 1 pair.
                string[] _Value = List_Performance_ChipsetFAN[i].List_Content[DataCenter.ChipsetFanMode - 1]._Value.Split(';');
                for (int j = 0; j < (_Value.Length - 1) / 2; j++)
                {
                  if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_Chipset)
                  {
                    // Convert.ToByte throws on text outside 0..255 or non-numeric text. Any pairs
                    // already written stay in place.
                    DataCenter.SM_CC_Engine_Set.SmartFAN_Info[DataCenter.List_CC_FanIDIndex_Chipset[i].Index].Level_T[j] = Convert.ToByte(_Value[j * 2]);
                    DataCenter.SM_CC_Engine_Set.SmartFAN_Info[DataCenter.List_CC_FanIDIndex_Chipset[i].Index].Level_D[j] = Convert.ToByte(_Value[j * 2 + 1]);
                  }
                  else
                  {
                    DataCenter.SM_CC_Engine_Set.SmartFAN_Info[DataCenter.List_CC_FanIDIndex_MOS[i].Index].Level_T[j] = Convert.ToByte(_Value[j * 2]);
                    DataCenter.SM_CC_Engine_Set.SmartFAN_Info[DataCenter.List_CC_FanIDIndex_MOS[i].Index].Level_D[j] = Convert.ToByte(_Value[j * 2 + 1]);
                  }
                }
              }
            }
          }
        }
        else if (DataCenter.ChipsetFanTable == 2)
        {
          //===Second Performance Table
          if (List_Performance_ChipsetFAN2.Count > 0)
          {
            // Same as the first-table branch, but reads List_Performance_ChipsetFAN2.
            for (int i = 0; i < List_Performance_ChipsetFAN2.Count; i++)
            {
              if (DataCenter.ChipsetFanMode == 4)
              {
                if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_Chipset)
                {
                  DataCenter.SM_CC_Engine_Set.SmartFAN_Info[DataCenter.List_CC_FanIDIndex_Chipset[i].Index] = DataCenter.SM_CC_Engine.BIOSSmartFAN_Info[DataCenter.List_CC_FanIDIndex_Chipset[i].Index];
                }
                else
                {
                  DataCenter.SM_CC_Engine_Set.SmartFAN_Info[DataCenter.List_CC_FanIDIndex_MOS[i].Index] = DataCenter.SM_CC_Engine.BIOSSmartFAN_Info[DataCenter.List_CC_FanIDIndex_MOS[i].Index];
                }
              }
              else
              {
                string[] _Value = List_Performance_ChipsetFAN2[i].List_Content[DataCenter.ChipsetFanMode - 1]._Value.Split(';');
                for (int j = 0; j < (_Value.Length - 1) / 2; j++)
                {
                  if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_Chipset)
                  {
                    DataCenter.SM_CC_Engine_Set.SmartFAN_Info[DataCenter.List_CC_FanIDIndex_Chipset[i].Index].Level_T[j] = Convert.ToByte(_Value[j * 2]);
                    DataCenter.SM_CC_Engine_Set.SmartFAN_Info[DataCenter.List_CC_FanIDIndex_Chipset[i].Index].Level_D[j] = Convert.ToByte(_Value[j * 2 + 1]);
                  }
                  else
                  {
                    DataCenter.SM_CC_Engine_Set.SmartFAN_Info[DataCenter.List_CC_FanIDIndex_MOS[i].Index].Level_T[j] = Convert.ToByte(_Value[j * 2]);
                    DataCenter.SM_CC_Engine_Set.SmartFAN_Info[DataCenter.List_CC_FanIDIndex_MOS[i].Index].Level_D[j] = Convert.ToByte(_Value[j * 2 + 1]);
                  }
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // An exception stops the sync partway through. Earlier writes to SM_CC_Engine_Set and the
        // profile are not undone.
        DataCenter.Print("Sync_ChipsetFANData : " + ex.Message);
      }
    }
  }
}
