/*
 * Two data holders for USB drives: one keeps name, index and capacities as strings, while the
 * data-contract one keeps name and GB capacity and prints "name : capacity".
 */
using System.Runtime.Serialization;

namespace UC_Dynamic
{
    public class USB_Info
    {
        public string USB_Name { get; set; }
        public string USB_Index { get; set; }
        public string USB_CapacityMB { get; set; }
        public string USB_CapacityGB { get; set; }
    }

    [DataContract]
    public class USB_Info_Resort
    {
        [DataMember]
        public string USB_Name_Re { get; set; }

        [DataMember]
        public string USB_CapacityGB_Re { get; set; }

        public override string ToString()
        {
            return USB_Name_Re + " : " + USB_CapacityGB_Re;
        }
    }
}
