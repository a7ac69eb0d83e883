/*
 * Stores a user's chosen presets: the CPU preset as a string, and the GPU core preset, the VRAM
 * preset and the Fan value as ints, each under a key that matches its property name.
 */
using System.Runtime.Serialization;
using System.Windows;

namespace UC_Base_Module
{
    [DataContract(Name = "User_DefalutData")]
    public class User_DefalutData
    {
        [DataMember(Name = "CPU_Preset")]
        public string CPU_Preset
        {
            get;
            set;
        }

        [DataMember(Name = "GPU_Core_Preset")]
        public int GPU_Core_Preset
        {
            get;
            set;
        }

        [DataMember(Name = "GPU_VRAM_Preset")]
        public int GPU_VRAM_Preset
        {
            get;
            set;
        }

        [DataMember(Name = "Fan")]
        public int Fan
        {
            get;
            set;
        }
    }
}
