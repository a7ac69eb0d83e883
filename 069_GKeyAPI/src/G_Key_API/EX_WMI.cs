using System;
using System.Collections.Generic;
using System.Management;

namespace G_Key_API
{
    public static class EX_WMI
    {
        /// <summary>
        /// Runs a WQL query in root\CIMV2: one Struct_WMIData per result object, numbered from 0,
        /// with each property's value and CIM type. A failed query gives the objects read so far.
        /// </summary>
        public static List<Struct_WMIData> QueryCIMV2(string Query)
        {
            List<Struct_WMIData> Result = new List<Struct_WMIData>();
            try
            {
                using (ManagementObjectSearcher Searcher = new ManagementObjectSearcher(@"root\CIMV2", Query))
                {
                    foreach (ManagementBaseObject Obj in Searcher.Get())
                    {
                        Struct_WMIData Data = new Struct_WMIData();
                        Data.GroupID = Result.Count;
                        Data.DictData = new Dictionary<string, object>();
                        Data.DictType = new Dictionary<string, CimType>();
                        foreach (PropertyData Property in Obj.Properties)
                        {
                            Data.DictData[Property.Name] = Property.Value;
                            Data.DictType[Property.Name] = Property.Type;
                        }
                        Result.Add(Data);
                    }
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("QueryCIMV2 : " + Query, ex);
            }
            return Result;
        }
    }
}
