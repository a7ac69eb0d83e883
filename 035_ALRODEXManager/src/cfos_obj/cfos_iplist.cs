using System.Collections.Generic;
using System.Linq;

namespace cfos_obj
{
    /// <summary>
    /// The IP block-list files the service loads. "spd?iplist" reads them, one "iplist = path" line
    /// each; "spd?iplist clear -save" and "spd?iplist set "path" ... -save" change them and answer
    /// the same way. Without a reply the list stays as it was.
    /// </summary>
    public class cfos_iplist : cfos
    {
        public List<string> sIplists = new List<string>();

        public cfos_iplist() : base()
        {
            cfos_webserver("spd?iplist");
            CheckResponse();
        }

        public void clear()
        {
            cfos_webserver("spd?iplist clear -save");
            CheckResponse();
        }

        public void set_iplist_ex(List<string> lIplists)
        {
            cfos_webserver("spd?iplist set " + string.Join(" ", lIplists.Select(s => "\"" + s + "\"")) + " -save");
            CheckResponse();
        }

        protected void CheckResponse()
        {
            if (sResponseData == "")
            {
                return;
            }
            sIplists = sResponseData.Split('\n')
                .Where(sLine => sLine.TrimStart().StartsWith("iplist ") && ValueOf(sLine) != null)
                .Select(sLine => ValueOf(sLine).Trim('"'))
                .ToList();
        }
    }
}
