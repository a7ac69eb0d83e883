using System.Collections.Generic;

namespace cfos_obj
{
    /// <summary>
    /// The status of each network connection the service shapes: "spd?stat_info -json" answers a
    /// JSON list of stat_info. No reply, or one that does not read, leaves the list empty.
    /// </summary>
    public class cfos_stat_infos : cfos
    {
        public List<stat_info> stat_infos = new List<stat_info>();

        public cfos_stat_infos() : base()
        {
            refresh();
        }

        public void refresh()
        {
            cfos_webserver("spd?stat_info -json");
            try
            {
                stat_infos = sResponseData == "" ? new List<stat_info>() : JsonDeserialize<List<stat_info>>(sResponseData);
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
                stat_infos = new List<stat_info>();
            }
        }
    }
}
