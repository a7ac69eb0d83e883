/*
 * Groups property values and their CIM types by name under one group number.
 */
using System;
using System.Collections.Generic;

namespace G_Key_API
{
    public struct Struct_WMIData
    {
        public Int32 GroupID { get; set; }
        public Dictionary<string, object> DictData { get; set; }
        public Dictionary<string, System.Management.CimType> DictType { get; set; }
    }
}
