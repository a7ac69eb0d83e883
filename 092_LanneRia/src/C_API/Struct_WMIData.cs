/*
 * Pairs two name-keyed dictionaries, WMI values and their CIM types, under a group number. Both
 * dictionaries start null.
 */
namespace C_API
{
    using System.Collections.Generic;
    using System.Management;

    public struct Struct_WMIData
    {
        public int GroupID { get; set; }
        public Dictionary<string, object> DictData { get; set; }
        public Dictionary<string, CimType> DictType { get; set; }
    }
}
