namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// The picture and effect preview of a model that looks and lights like the one of UC_Panel_7D06_1_Z590: that
    /// panel, under this model's name.
    /// </summary>
    public class UC_Panel_7D06_1_Z590_EK : UC_Panel_7D06_1_Z590
    {
        public UC_Panel_7D06_1_Z590_EK(string Device) : base(Device)
        {
        }
    }
}
