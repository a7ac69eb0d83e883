/*
 * Serialization wrapper that lets a DataContract serializer read and write a list of Driver
 * records under the element names Define_DriverDataList and Define_DriverData.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace UC_Dynamic
{
    [DataContract(Name = "Define_DriverDataList")]
    public class Define_DriverDataList
    {
        [DataMember(Name = "Define_DriverData")]
        public List<Driver> List_Define_DriverData
        {
            get;set;
        }

        public Define_DriverDataList()
        {
            
        }
    }
}
