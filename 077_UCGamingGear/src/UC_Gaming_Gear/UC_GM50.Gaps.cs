namespace UC_Gaming_Gear
{
    /// <summary>
    /// The three bytes of a GM50 button's setting that the page tests, after its defaults
    /// (ButtonFunction_DefaultTemp): button 1, the left click, is 0x01 0x02 0x01.
    /// </summary>
    public partial class UC_GM50
    {
        /// <summary>Byte 0: the button's state; 0x01 is a key function (快捷鍵).</summary>
        private enum ButtonState_EPoll : byte
        {
            快捷鍵 = 0x01
        }

        /// <summary>Byte 1: the kind of function; 0x02 is a keyboard or mouse key (鍵盤滑鼠鍵).</summary>
        private enum APIKind_EPoll : byte
        {
            鍵盤滑鼠鍵 = 0x02
        }

        /// <summary>Byte 2: the key; 0x01 is the left button (左鍵).</summary>
        private enum ButtonFunctionKey_EPoll : byte
        {
            左鍵 = 0x01
        }
    }
}
