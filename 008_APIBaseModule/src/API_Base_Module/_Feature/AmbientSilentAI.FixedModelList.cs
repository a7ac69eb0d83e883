/*
 * Decides support for this feature from two conditions. The CPU code name reported by
 * Features.GetCpuType("", "") must be one of five listed, and the model name passed in must appear
 * in a fixed list built in the constructor. Each instance carries its own copy of the list, and
 * nothing else is stored.
 */
using DataCenter;
using System;
using System.Collections.Generic;

namespace API_Base_Module._Feature
{
    class AmbientSilentAI
    {
        #region private
        /// <summary>
        /// Model names are matched by exact, case-sensitive comparison. A few names appear twice,
        /// which does not change the result.
        /// </summary>
        List<string> ACA_name;
        #endregion private

        #region internal

        internal AmbientSilentAI()
        {
            //內建
            this.ACA_name = new List<string> {"Prestige 13Evo A13M","Prestige 14Evo B13M", 
                "Prestige 14HEvo B13UCX","Prestige 16Evo A13M","Summit E13FlipEvo A13MT","Summit E13FlipEvo A13MTvPro","Summit E14FlipEvo A13MT","Summit E14FlipEvo A13MTvPro",
                "Summit E14Evo A13MvPro","Summit E16FlipEvo A13MT","Summit E13 AI Evo A1MTG","Summit E13 AI Evo A1MTG vPro","Prestige 16 AI Evo B1MG",
                "Prestige 16 AI Studio Evo B1VFG","Prestige 16 AI Studio Evo B1VEG","Prestige 16 AI Studio Evo B1UDXG","Prestige 16 AI Evo B1UCXG",
                "Prestige 16 AI Studio B1VF","Prestige 16 AI Studio B1VE","Prestige 16 AI Studio B1UDX","Prestige 16 AI B1UCX",
                "Commercial 14 H Evo A13MG","Commercial 14 H Evo A13MG vPro","Prestige 16 AI Studio B1VFG","Prestige 16 AI Studio B1VEG","Prestige 16 AI Studio B1UDXG",
                "Prestige 16 AI Studio B1VGG","Prestige 16 AI B1UCXG","Prestige 14 AI C1MG","Prestige 14 AI Evo C1MG","Prestige 14 AI Studio C1VFG",
                "Prestige 14 AI Studio C1VEG","Prestige 14 AI Studio C1UDXG","Prestige 14 AI Evo C1UCXG","Prestige 14 AI Studio C1VFG","Prestige 14 AI Studio C1VEG",
                "Prestige 14 AI Studio C1UDXG","Prestige 14 AI C1UCXG", "Prestige 13 AI Evo A1MG"
            };
        }

        public bool isSupportAmbientSilentAI(string MKT_name)
        {
            // GetCpuType is called once per comparison, up to five times, so it must return the
            // same value each time for the check to be consistent.
            if ((( Features.GetCpuType("", "") == Features.CPU_CodeName._PHX
                || Features.GetCpuType("", "") == Features.CPU_CodeName._HPT) ||
                Features.GetCpuType("", "") == Features.CPU_CodeName._GLP || Features.GetCpuType("", "") == Features.CPU_CodeName._RPLG || Features.GetCpuType("", "") == Features.CPU_CodeName._RPLHX))
            {
                // Any name not in the list, including null, returns false.
                if (this.ACA_name.Contains(MKT_name))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        #endregion internal
    }
    
}
