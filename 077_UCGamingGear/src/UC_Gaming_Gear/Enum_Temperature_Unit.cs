namespace UC_Gaming_Gear
{
    /// <summary>
    /// 溫度單位列舉
    /// </summary>
    enum Enum_Temperature_Unit
    {
        /// <summary>
        /// Temperature unit choice; members keep their default numeric order.
        /// </summary>
        Celsius,        //攝氏
        Fahrenheit      //華氏
    }
}
