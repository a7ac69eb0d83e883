/*
 * Data contract wrapper for a list of Driver objects. Its one member is serialized under the name
 * "Define_DriverData", not under the property name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace UC_Live_Update
{
    #region class "Define_DriverDataList"
    [DataContract(Name = "Define_DriverDataList")]
    public class Define_DriverDataList
    {
        [DataMember(Name = "Define_DriverData")]
        public List<Driver> List_Define_DriverData { get; set; }
    }
    #endregion
}
