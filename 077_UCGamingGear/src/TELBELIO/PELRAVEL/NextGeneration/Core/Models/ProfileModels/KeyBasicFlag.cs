using System.Collections.Generic;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Basic;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels
{
    /// <summary>
    /// Unpacks one flag byte into eight booleans, one per bit, and packs them back into a byte.
    /// </summary>
    public class KeyBasicFlag : ReversibleBaseModel
    {
        public KeyBasicFlag(IEnumerable<byte> rawData) : base(rawData) { }

        public bool KeyTurboEn { get; set; }//0
        public bool KeyDeadEn { get; set; }//1
        public bool MapOrMacroEn { get; set; }//2
        public bool KeyLinearEn { get; set; }//3
        public bool Reserve0 { get; set; }//4
        public bool Reserve1 { get; set; }//5
        public bool Reserve2 { get; set; }//6
        public bool Reserve3 { get; set; }//7

        public override void Parse()
        {
            // Bit indices match the trailing comments on the properties. For example, with only
            // turbo and map-or-macro set, the byte is 0b00000101.
            KeyTurboEn = ReadABit(0);
            KeyDeadEn = ReadABit(1);
            MapOrMacroEn = ReadABit(2);
            KeyLinearEn = ReadABit(3);
            Reserve0 = ReadABit(4);
            Reserve1 = ReadABit(5);
            Reserve2 = ReadABit(6);
            Reserve3 = ReadABit(7);
        }

        public override IEnumerable<byte> Serialize()
        {
            // The array lists bits from 7 down to 0, the reverse of Parse. The round trip depends
            // on BoolsToByte taking the first element as the highest bit, so keep the two orders
            // mirrored.
            var byte1 = BitCalc.BoolsToByte(new bool[] { Reserve3, Reserve2, Reserve1, Reserve0, KeyLinearEn, MapOrMacroEn, KeyDeadEn, KeyTurboEn });
            return new byte[] { byte1 };
        }
    }
}
