namespace UC_Mystic_Light
{
    /// <summary>
    /// The onboard lighting controller's object, which the page keeps in a MainData field
    /// and calls no member of.
    /// </summary>
    public class PELRAVEL_MLC
    {
    }
}
