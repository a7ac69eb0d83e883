/*
 * Pairs an original key name with the key it is remapped to; ToString shows them as "A=>B".
 */
using TELBELIO.PELRAVEL.NextGeneration.Core.Profiles;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels
{
    public class KeyMapping
    {
        public string OriginalKey { get; set; }
        public string VirtureKey { get; set; }

        public override string ToString()
        {
            return OriginalKey + "=>" + VirtureKey;
        }
    }
}
