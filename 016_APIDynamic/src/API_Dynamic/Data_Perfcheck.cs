/*
 * Plain data holders for a fan percentage, per-profile GPU and memory clock values, and a
 * serializable list of device ID strings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace API_Dynamic
{
  //Fan Setting data structure

  public struct FanSetting
  {
    public int RPM_Percent;
  }

  public class ClockSetting
  {
    public int Clock_OC;
    public int Clock_Gaming;
    public int Clock_Silent;
    public int Index;
  }

  public class MemoryClockSetting
  {
    public int MemoryClock_OC;
    public int MemoryClock_Gaming;
    public int MemoryClock_Silent;
    public int Index;
  }

  [DataContractAttribute(Name = "StructData_SupportEx")]
  public class StructData_SupportEx
  {
    /// <summary>
    /// The data contract maps List_DeviceID to the element name DeviceID. If that element is
    /// missing, the list stays null after deserialization.
    /// </summary>
    [DataMemberAttribute(Name = "DeviceID")]
    public List<string> List_DeviceID { get; set; }
  }
}
