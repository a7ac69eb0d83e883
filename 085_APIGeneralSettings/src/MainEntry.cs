/*
 * An empty object that PluginClass creates once the machine is judged supported.
 */
namespace API_General_Settings
{
    public class MainEntry
    {
        public MainEntry()
        {
            
        }
    }
}
