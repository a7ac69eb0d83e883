/*
 * Mirrors a set of on/off settings held by a service reached through cfos_webserver, with one bool
 * property per setting. The constructor sets every property to false and calls refresh, which
 * sends the bare "spd?gset" query, while each c_ method sends "spd?gset <name> <value> -save".
 * After every command, CheckResponse reads sResponseData line by line and sets each property whose
 * name starts a line, so the properties show what the last reply reported rather than what was
 * requested. CheckResponse also writes user1 back to the service when it disagrees with shape.
 */
using System;

namespace cfos_obj
{
    /// <summary>
    /// The setters are protected, so outside code changes a setting only through the c_ methods and
    /// sees the result only after the reply has been parsed.
    /// </summary>
    public class cfos_gset : cfos
    {
        //constructor
        public cfos_gset() : base()
        {
            // Every property starts false, so a setting missing from the first reply stays false
            // after refresh.
            avoid_loss = false;
            expand_rwin = false;
            fg_detect = false;
            handle_mss = false;
            latency = false;
            router_info = false;
            shape = false;
            store_dns_names = false;
            strict_rtp_check = false;
            user1 = false;

            // Values are read once here; within this class they change again only when refresh or
            // a c_ method parses a new reply.
            refresh ();
        }

        public bool avoid_loss { get; protected set; } // [strg+c] avoid_loss 1|0 [-save]
        public bool expand_rwin { get; protected set; } // [strg+c] expand_rwin 1|0 [-save]
        public bool fg_detect { get; protected set; } // [strg+c] fg_detect 1|0 [-save]
        public bool handle_mss { get; protected set; } // [strg+c] handle_mss 1|0 [-save]
        public bool latency { get; protected set; } // [strg+c] latency 1|0 [-save]
        public bool router_info { get; protected set; } // [strg+c] router_info 1|0 [-save]
        public bool shape { get; protected set; } // [strg+c] shape 1|0 [-save]
        public bool store_dns_names { get; protected set; } // [strg+c] store_dns_names 1|0 [-save]
        public bool strict_rtp_check { get; protected set; } // [strg+c] strict_rtp_check 1|0 [-save]
        public bool user1 { get; protected set; } // [strg+c] user1 1|0 [-save]

        // Set while CheckResponse writes user1 back, so the nested CheckResponse does not couple again.
        private bool bUser1Coupling = false;


        /// <summary>
        /// Sends the query with no name or value; properties update from the lines the reply
        /// carries, and any setting not listed keeps its previous value.
        /// </summary>
        public void refresh()
        {
            cfos_webserver("spd?gset");
            CheckResponse();
        }

        /// <summary>
        /// Each c_ method picks the value to send, sends it with -save, then re-reads the reply.
        /// The return value is always true whatever the service answered, so callers must read the
        /// property to learn the resulting state.
        /// </summary>
        public bool c_avoid_loss (bool bEanble)
        {
            if (bEanble)
            cfos_webserver("spd?gset avoid_loss 1 -save");
            else
            cfos_webserver("spd?gset avoid_loss 0 -save");

            CheckResponse();

            return true;
        }
        public bool c_expand_rwin (bool bEanble)
        {
            if (bEanble)
            cfos_webserver("spd?gset expand_rwin 1 -save");
            else
            cfos_webserver("spd?gset expand_rwin 0 -save");

            CheckResponse();

            return true;
        }
        public bool c_fg_detect (bool bEanble)
        {
            if (bEanble)
            cfos_webserver("spd?gset fg_detect 1 -save");
            else
            cfos_webserver("spd?gset fg_detect 0 -save");

            CheckResponse();

            return true;
        }
        public bool c_handle_mss (bool bEanble)
        {
            if (bEanble)
            cfos_webserver("spd?gset handle_mss 1 -save");
            else
            cfos_webserver("spd?gset handle_mss 0 -save");

            CheckResponse();

            return true;
        }
        /// <summary>
        /// Disabling sends 2 rather than 0; CheckResponse treats any value other than 1 as false,
        /// so a reply of "latency = 2" reads back as false.
        /// </summary>
        public bool c_latency (bool bEanble)
        {
            if (bEanble)
            cfos_webserver("spd?gset latency 1 -save");
            else
            cfos_webserver("spd?gset latency 2 -save");

            CheckResponse();

            return true;
        }
        public bool c_router_info (bool bEanble)
        {
            if (bEanble)
            cfos_webserver("spd?gset router_info 1 -save");
            else
            cfos_webserver("spd?gset router_info 0 -save");

            CheckResponse();

            return true;
        }
        /// <summary>
        /// Because this ends in CheckResponse, changing shape can also trigger the user1 write-back
        /// there when the reply lists user1 with a value that no longer matches.
        /// </summary>
        public bool c_shape (bool bEanble)
        {
            if (bEanble)
            cfos_webserver("spd?gset shape 1 -save");
            else
            cfos_webserver("spd?gset shape 0 -save");

            CheckResponse();

            return true;
        }
        public bool c_store_dns_names (bool bEanble)
        {
            if (bEanble)
            cfos_webserver("spd?gset store_dns_names 1 -save");
            else
            cfos_webserver("spd?gset store_dns_names 0 -save");

            CheckResponse();

            return true;
        }
        public bool c_strict_rtp_check (bool bEanble)
        {
            if (bEanble)
            cfos_webserver("spd?gset strict_rtp_check 1 -save");
            else
            cfos_webserver("spd?gset strict_rtp_check 0 -save");

            CheckResponse();

            return true;
        }
        /// <summary>
        /// Also called from CheckResponse during the user1 coupling, where it runs with
        /// bUser1Coupling set.
        /// </summary>
        public bool c_user1 (bool bEanble)
        {
            if (bEanble)
            cfos_webserver("spd?gset user1 1 -save");
            else
            cfos_webserver("spd?gset user1 0 -save");

            CheckResponse();

            return true;
        }

        /// <summary>
        /// A line matches a setting only when the name plus a space starts the line, compared
        /// ignoring case, and lines are split on '\n' only. The value is the text from the first
        /// '=' with every space and '=' removed, and only an exact "1" gives true. Example: "shape
        /// = 1" becomes "= 1", then "=1", then "1", so shape is true; "shape = 0" or a trailing
        /// '\r' gives false. A matching line with no '=' passes -1 to Substring, which throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected void CheckResponse()
        {
            // Stays false if the reply has no user1 line; user1 then keeps its old value and no
            // write-back is attempted.
            bool bUser1Reported = false;
            foreach ( string sLine in sResponseData.Split('\n') )
            {
                if ( sLine.IndexOf("avoid_loss ", StringComparison.InvariantCultureIgnoreCase) == 0 )
                {
                    if ( sLine.Substring(sLine.IndexOf("=", StringComparison.InvariantCultureIgnoreCase)).Replace(" ",string.Empty).Replace("=","") == "1" )
                    avoid_loss = true;
                    else
                    avoid_loss = false;
                }
                else if ( sLine.IndexOf("expand_rwin ", StringComparison.InvariantCultureIgnoreCase) == 0 )
                {
                    if ( sLine.Substring(sLine.IndexOf("=", StringComparison.InvariantCultureIgnoreCase)).Replace(" ",string.Empty).Replace("=","") == "1" )
                    expand_rwin = true;
                    else
                    expand_rwin = false;
                }
                else if ( sLine.IndexOf("fg_detect ", StringComparison.InvariantCultureIgnoreCase) == 0 )
                {
                    if ( sLine.Substring(sLine.IndexOf("=", StringComparison.InvariantCultureIgnoreCase)).Replace(" ",string.Empty).Replace("=","") == "1" )
                    fg_detect = true;
                    else
                    fg_detect = false;
                }
                else if ( sLine.IndexOf("handle_mss ", StringComparison.InvariantCultureIgnoreCase) == 0 )
                {
                    if ( sLine.Substring(sLine.IndexOf("=", StringComparison.InvariantCultureIgnoreCase)).Replace(" ",string.Empty).Replace("=","") == "1" )
                    handle_mss = true;
                    else
                    handle_mss = false;
                }
                else if ( sLine.IndexOf("latency ", StringComparison.InvariantCultureIgnoreCase) == 0 )
                {
                    if ( sLine.Substring(sLine.IndexOf("=", StringComparison.InvariantCultureIgnoreCase)).Replace(" ",string.Empty).Replace("=","") == "1" )
                    latency = true;
                    else
                    latency = false;
                }
                else if ( sLine.IndexOf("router_info ", StringComparison.InvariantCultureIgnoreCase) == 0 )
                {
                    if ( sLine.Substring(sLine.IndexOf("=", StringComparison.InvariantCultureIgnoreCase)).Replace(" ",string.Empty).Replace("=","") == "1" )
                    router_info = true;
                    else
                    router_info = false;
                }
                else if ( sLine.IndexOf("shape ", StringComparison.InvariantCultureIgnoreCase) == 0 )
                {
                    if ( sLine.Substring(sLine.IndexOf("=", StringComparison.InvariantCultureIgnoreCase)).Replace(" ",string.Empty).Replace("=","") == "1" )
                    shape = true;
                    else
                    shape = false;
                }
                else if ( sLine.IndexOf("store_dns_names ", StringComparison.InvariantCultureIgnoreCase) == 0 )
                {
                    if ( sLine.Substring(sLine.IndexOf("=", StringComparison.InvariantCultureIgnoreCase)).Replace(" ",string.Empty).Replace("=","") == "1" )
                    store_dns_names = true;
                    else
                    store_dns_names = false;
                }
                else if ( sLine.IndexOf("strict_rtp_check ", StringComparison.InvariantCultureIgnoreCase) == 0 )
                {
                    if ( sLine.Substring(sLine.IndexOf("=", StringComparison.InvariantCultureIgnoreCase)).Replace(" ",string.Empty).Replace("=","") == "1" )
                    strict_rtp_check = true;
                    else
                    strict_rtp_check = false;
                }
                else if ( sLine.IndexOf("user1 ", StringComparison.InvariantCultureIgnoreCase) == 0 )
                {
                    // When the service reports user1 out of step with shape, the matching value is
                    // written back once after the loop, when shape from the same response has been
                    // read.
                    bUser1Reported = true;
                    if ( sLine.Substring(sLine.IndexOf("=", StringComparison.InvariantCultureIgnoreCase)).Replace(" ",string.Empty).Replace("=","") == "1" )
                    {
                    user1 = true;
                    }
                    else
                    {
                    user1 = false;
                    }

                }
            } // foreach

            // mit shape koppeln
            if ( bUser1Reported && user1 != shape && !bUser1Coupling )
            {
                // Example: a reply with shape = 1 and user1 = 0 calls c_user1(true), which sends
                // "user1 1 -save" and parses again. That nested pass skips this block, so at most
                // one write happens per outer call even if the service still reports 0.
                bUser1Coupling = true;
                try
                {
                    c_user1(shape);
                }
                finally
                {
                    // Cleared in finally so that an exception from the nested call does not leave
                    // coupling switched off for later replies.
                    bUser1Coupling = false;
                }
            }

        } // function CheckResponse

    } // class
} // namespace
