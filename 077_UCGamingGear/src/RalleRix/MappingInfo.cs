namespace RalleRix
{
    /// <summary>
    /// This line defines a class named MappingInfo in the RalleRix namespace. 
    /// In C#, a class is a blueprint for creating objects. 
    /// The class name typically follows PascalCase (each word in the name is capitalized).
    /// </summary>
    public class MappingInfo
    {
        /// <summary>
        /// Both properties may be null; ToString then prints an empty side, so a missing original
        /// key shows as "=&gt;X".
        /// </summary>
        public string OriginalKey { get; set; }
        public string VirtureKey { get; set; }
        /// <summary>
        /// Produces "original=&gt;virtual", for example "A=&gt;B" for keys A and B.
        /// </summary>
        public override string ToString()
        {
            return OriginalKey + "=>" + VirtureKey;
        }
    }
}
