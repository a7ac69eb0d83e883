namespace KnobController
{
    /// <summary>
    /// The knob's settings as Class_Profile keeps them in its JSON profile file.
    /// </summary>
    public class Class_Profile_KC013
    {
        public int LCID_UI { get; set; }
        public int S3Animation { get; set; }
        public int Animation_Disable { get; set; }
        public int Animation_Onboard { get; set; }
        public int Animation_UploadAnimationDefault { get; set; }
        public int Animation_UploadAnimationUser { get; set; }
        public string MacroKeyPath1 { get; set; }
        public string MacroKeyPath2 { get; set; }
        public string MacroKeyPath3 { get; set; }
        public string MacroKeyPath4 { get; set; }
        public string MacroKeyPath5 { get; set; }
        public string EnableData { get; set; }
    }
}
