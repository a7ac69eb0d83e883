/*
 * Holds one function key's settings: a 4-byte basic key block followed by a macro block, 4 + 164 =
 * 168 bytes in total.
 */
using System.Collections.Generic;
using System.Linq;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels
{
    public class FunctionKeyProfile : ReversibleBaseModel
    {
        public static int GetPacketLength()
        {
            return 4 + MacroKeyProfile.GetPacketLength();
        }
        /// <summary>
        /// The base is told not to parse, so Parse runs only after KeyName is set. This order
        /// matters because Parse passes KeyName on to the nested KeyProfile.
        /// </summary>
        public FunctionKeyProfile(string keyName, IEnumerable<byte> rawData) : base(rawData, false)
        {
            KeyName = keyName;
            Parse();
        }

        public string KeyName { get; set; }

        public KeyProfile BasicKeyProfile { get; set; }
        public MacroKeyProfile MacroKeyProfile { get; set; }

        public override void Parse()
        {
            // The basic part uses the 4-byte key layout, without the dead-zone bytes.
            BasicKeyProfile = new KeyProfile(KeyName, TakeBytes(4));
            MacroKeyProfile = new MacroKeyProfile(TakeBytes(MacroKeyProfile.GetPacketLength()));
        }

        public override IEnumerable<byte> Serialize()
        {
            return BasicKeyProfile.Serialize().Concat(MacroKeyProfile.Serialize());
        }
    }
}
