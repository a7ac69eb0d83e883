// Stand-in for the vendor raw input library's DeviceNameData_Struct (not in the repo): the names
// a user gives a device's profiles and macros, kept by the pages and saved as JSON
// (RalleRix.NameDataManagement). Five profiles; each macro list has 32 slots (the pages take up to 29).
namespace RawInput_dll
{
    public class DeviceNameData_Struct
    {
        public string[] ProfileName = new string[5];

        public string[] MacroName = new string[32];

        public string[] MacroName_2 = new string[32];

        public string[] MacroName_3 = new string[32];
    }
}
