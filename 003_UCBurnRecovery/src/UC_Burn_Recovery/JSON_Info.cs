/*
 * Data holders for drive details: USB_Info keeps name, index and capacities as strings, and
 * USB_Info_Resort is the DataContract form with name and capacity, shown as "name : capacity".
 */
using System.Runtime.Serialization;



namespace UC_Burn_Recovery
{
    public class USB_Info
    {
        public string USB_Name { get; set; }
        public string USB_Index { get; set; }
        public string USB_CapacityMB { get; set; }
        public string USB_CapacityGB { get; set; }
    }


    [DataContract] //需要在载入時和保在時都啟用
    public class USB_Info_Resort
    {
        [DataMember]
        public string USB_Name_Re { get; set; }
        [DataMember]
        public string USB_CapacityGB_Re { get; set; }

        public override string ToString()
        {
            return this.USB_Name_Re + " : " + this.USB_CapacityGB_Re;
        }
    }
}
