/*
 * Data objects for the device API's JSON. Replies are deserialized into default_result_obj or its
 * subclasses, which add command-specific fields to result and token. The constructors that take a
 * return_code let each command preset a failure result, and ToString serializes an object back to
 * JSON through the web client.
 */
using System;
using WebClient = GalreLio.WebClient;

namespace API_My_Device
{
    public class default_result_obj
    {
        public default_result_obj()
        {
        }

        /// <summary>
        /// Used by the commands to preset API_ERROR before any request is made.
        /// </summary>
        public default_result_obj(GalreLio.return_code _result)
        {
            result = _result;
        }

        public GalreLio.return_code result { get; set; }

        public String token { get; set; }

        public override String ToString()
        {
            return WebClient.JavaScriptSerializer<default_result_obj>(this);
        }
    }

    /// <summary>
    /// Holds a command name and a token in the same JSON field names the commands send.
    /// </summary>
    public class default_request_obj
    {
        public default_request_obj()
        {
        }

        public default_request_obj(String _cmd, String _token)
        {
            cmd = _cmd;
            token = _token;
        }

        public String cmd { get; set; }

        public String token { get; set; }

        public override String ToString()
        {
            return WebClient.JavaScriptSerializer<default_request_obj>(this);
        }
    }


    /// <summary>
    /// Reply shape for the get_status command sent by cmd_get_sn_chk.
    /// </summary>
    public class status_result_obj : default_result_obj
    {
        public status_result_obj()
        {
        }

        public status_result_obj(GalreLio.return_code _result)
        {
            result = _result;
        }

        public String sn { get; set; }

        public String chk { get; set; }

        public override String ToString()
        {
            return WebClient.JavaScriptSerializer<status_result_obj>(this);
        }
    }

    /// <summary>
    /// Reply shape for cmd_get_ml, adding enable, udp and udp_token.
    /// </summary>
    public class get_ml_obj : default_result_obj
    {
        public get_ml_obj()
        {
        }

        public get_ml_obj(GalreLio.return_code _result)
        {
            result = _result;
        }

        public Boolean enable { get; set; }

        public Boolean udp { get; set; }

        public String udp_token { get; set; }

        public override String ToString()
        {
            return WebClient.JavaScriptSerializer<get_ml_obj>(this);
        }
    }


}
