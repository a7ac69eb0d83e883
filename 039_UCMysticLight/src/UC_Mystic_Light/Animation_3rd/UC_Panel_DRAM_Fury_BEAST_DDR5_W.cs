namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// The picture and effect preview of a model that looks and lights like the one of UC_Panel_DRAM_Fury_BEAST_DDR5: that
    /// panel, under this model's name.
    /// </summary>
    public class UC_Panel_DRAM_Fury_BEAST_DDR5_W : UC_Panel_DRAM_Fury_BEAST_DDR5
    {
        public UC_Panel_DRAM_Fury_BEAST_DDR5_W()
        {
        }
    }
}
