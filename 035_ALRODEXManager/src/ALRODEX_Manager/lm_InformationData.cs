/*
 * Holds eight settable string properties with no logic; each one stays null until it is assigned.
 */
using System;
using System.Runtime.CompilerServices;

namespace ALRODEX_Manager
{
    public class lm_InformationData
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string Type { get; set; }

        public string Mac { get; set; }

        public string IPaddr { get; set; }

        public string Gateway { get; set; }

        public string Mask { get; set; }

        public string Speed { get; set; }

        public lm_InformationData()
        {
        }
    }
}
