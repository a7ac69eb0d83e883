/*
 * Holds PSU setting values as public auto-properties: connection and OCP flags, two duty bytes, a
 * fan mode and a customize duty.
 */
namespace API_Power_Supply_Unit
{
    class GetPSUSetting
    {
        public bool _Connected { get; set; }
        public bool _OCP { get; set; }
        public byte _ActualDuty { get; set; }  //duty byte , * 0.025 = %, Max 40(%)     
        public byte _CalcDuty { get; set; }  //duty byte , * 0.025 = %, Max 40(%)    
        public byte _Fan_Mode { get; set; } //Auto/Silent/Cool/Customized 0/1/2/3
        public byte _CustomizeDuty { get; set; }
    }
}
