/*
 * Holds one serialized record of CPU and GPU tuning limits. For the CPU, the GPU core and the GPU
 * VRAM it keeps a maximum, a minimum and a preset, plus two SupportOC values, and each DataMember
 * binds its property to a key of the same name.
 */
using System.Runtime.Serialization;
using System.Windows;

namespace UC_Base_Module
{
    /// <summary>
    /// The contract name is pinned to "DefalutData" as spelled, so the serialized name stays fixed
    /// even if the class is renamed.
    /// </summary>
    [DataContract(Name = "DefalutData")]
    public class DefalutData
    {
        [DataMember(Name = "SupportOC_CPU")]
        public int SupportOC_CPU
        {
            get;
            set;
        }

        [DataMember(Name = "SupportOC_GPU")]
        public int SupportOC_GPU
        {
            get;
            set;
        }

        [DataMember(Name = "CPU_Maximum")]
        public int CPU_Maximum
        {
            get;
            set;
        }

        [DataMember(Name = "CPU_Minimum")]
        public int CPU_Minimum
        {
            get;
            set;
        }

        /// <summary>
        /// CPU_Preset is a string, unlike the int GPU presets, so serialized data must carry it as
        /// text and not as a number.
        /// </summary>
        [DataMember(Name = "CPU_Preset")]
        public string CPU_Preset
        {
            get;
            set;
        }

        [DataMember(Name = "GPU_Core_Maximum")]
        public int GPU_Core_Maximum
        {
            get;
            set;
        }

        [DataMember(Name = "GPU_Core_Minimum")]
        public int GPU_Core_Minimum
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

        [DataMember(Name = "GPU_VRAM_Maximum")]
        public int GPU_VRAM_Maximum
        {
            get;
            set;
        }

        [DataMember(Name = "GPU_VRAM_Minimum")]
        public int GPU_VRAM_Minimum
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
    }
}
