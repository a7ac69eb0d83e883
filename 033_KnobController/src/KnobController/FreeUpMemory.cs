using System.Globalization;
using System.Text;
using CS_CommonAPI;

namespace KnobController
{
    /// <summary>
    /// Frees memory through the common engine (9999), which trims the processes' working sets.
    /// </summary>
    internal static class FreeUpMemory
    {
        /// <summary>The memory freed, in MB; 0 when the engine gives no number.</summary>
        internal static float FreeMemory()
        {
            byte[] reply = C_Client.SendData(9999, DataCenter.CMD_Common_Engine_FreeMemory);
            float freed;
            if (reply != null && float.TryParse(Encoding.UTF8.GetString(reply), NumberStyles.Float, CultureInfo.InvariantCulture, out freed))
            {
                return freed;
            }
            return 0f;
        }
    }
}
