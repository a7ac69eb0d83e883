// Stand-in for the transport of the traffic-shaping service's client library (namespace cfos_obj): the
// call that hands a "spd?..." command to the service's local web server and takes its text reply. How
// the library reaches that server is not in the repo, so no command reaches the service: each one is
// written to the library's log as a failure and leaves an empty reply, and the objects keep what they
// held. Reply, when set (by a test), answers in the service's place. Compiled into
// 035_ALRODEXManager beside the library's classes in its src/cfos_obj.
using System;

namespace cfos_obj
{
    public partial class cfos
    {
        /// <summary>Answers a command in the service's place; null: nothing answers.</summary>
        public static Func<string, string> Reply = null;

        protected void cfos_webserver(string sCommand)
        {
            sResponseData = "";
            if (Reply != null)
            {
                sResponseData = Reply(sCommand) ?? "";
                return;
            }
            try
            {
                cfosLog.CfosLogWriter("No connection to the service's web server: " + sCommand, true);
            }
            catch (Exception)
            {
            }
        }
    }
}
