// Stand-in for the host SDK's Struct_WMIData: one WMI result row, property name to value.
using System.Collections.Generic;

namespace CS_CommonAPI
{
    public class Struct_WMIData
    {
        public Dictionary<string, object> DictData = new Dictionary<string, object>();
    }
}
