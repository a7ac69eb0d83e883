namespace KnobController
{
    /// <summary>
    /// One macro key slot, kept as JSON in the registry values MacroKeyPath1..5 (the Gaming Gear
    /// page's KC013 view writes the same fields): the icon and name shown and the file or link run.
    /// </summary>
    public class MacroKey
    {
        public string DisplayIcon { set; get; }
        public string DisplayName { set; get; }
        public string Execution { set; get; }

        public MacroKey()
        {
            this.DisplayIcon = "";
            this.DisplayName = "";
            this.Execution = "";
        }
    }
}
