using System.Reflection;

namespace UC_Mystic_Light
{
    public static partial class MainData
    {
        /// <summary>
        /// This plug-in's assembly name ("UC_Mystic Light"), which its pack URIs name. Both names
        /// stand in the panels.
        /// </summary>
        public static readonly string AssemblyName = typeof(MainData).Assembly.GetName().Name;
        public static string GetAssemblyDynamicName
        {
            get { return AssemblyName; }
        }

        /// <summary>
        /// The Tag values that start and stop the rainbow logo's storyboard in a panel's style.
        /// </summary>
        public enum Rainbow_Logo_Flag
        {
            Stop,
            Start,
        }
    }
}
