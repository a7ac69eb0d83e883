namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// The picture and effect preview of a model that looks and lights like the one of UC_Panel_NXG25_Back: that
    /// panel, under this model's name.
    /// </summary>
    public class UC_Panel_NXG253_Back : UC_Panel_NXG25_Back
    {
        public UC_Panel_NXG253_Back()
        {
        }
    }
}
