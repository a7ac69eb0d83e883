// Stand-in for the host SDK's CoolingWizard_Define: the Cooling Wizard's module list from the
// define data ("Define_CoolingWizard"): each module's component name and its panel layout (Sort:
// 1 full width, 2 left column, 3 right column). The central server sets IsSupport to one entry per
// module; all three travel with Struct_PlatformInfo as JSON.
using System.Collections.Generic;

namespace CS_CommonAPI
{
    public class CoolingWizard_Define
    {
        public List<string> Module { get; set; }
        public List<int> Sort { get; set; }
        public List<bool> IsSupport { get; set; }
    }
}
