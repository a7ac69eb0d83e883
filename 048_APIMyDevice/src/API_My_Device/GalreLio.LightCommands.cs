/*
 * Sends three light-related commands to the device's HTTP API, each as a hand-built JSON post to
 * s_Host with a 30-second timeout. Each one needs a non-empty s_Token from an earlier login;
 * without one, it skips the request and returns its preset API_ERROR result. When a reply reports
 * SUCCESS, its token replaces s_Token, so the next call uses the token from the latest successful
 * reply, and s_result records the success. An empty response, or an exception flagged by the web
 * client, leaves the API_ERROR result in place.
 */
using System;
using System.Net;
using WebClient = GalreLio.WebClient;

namespace API_My_Device
{
    public partial class GalreLio
    {
        // ML
        public default_result_obj cmd_set_ml(bool b_enable, bool b_udp)
        {
            // Preset failure result, returned unchanged unless a usable response is deserialized.
            default_result_obj retval = new default_result_obj(return_code.API_ERROR);

            String s_response = "";
            if (!String.IsNullOrEmpty(s_Token))
            {
                String s_input_json = "";
                s_input_json += "{";
                s_input_json += "\"cmd\":\"set_ml\",";
                // bool.ToString gives "True" or "False", and lowering it yields the JSON literals,
                // so b_enable=true becomes "enable":true.
                s_input_json += "\"enable\":" + b_enable.ToString().ToLower() + ",";
                s_input_json += "\"udp\":" + b_udp.ToString().ToLower() + ",";
                s_input_json += "\"token\":\"" + s_Token + "\"";
                s_input_json += "}";

                s_response = WebClient.WebRequestPost(s_Host, s_input_json, 30000);
                if (!String.IsNullOrEmpty(s_response) && WebClient.IsException == false)
                {
                    // The deserialized reply replaces the preset even when the device reports a
                    // failure code, so the caller sees the device's own result and token.
                    retval = WebClient.JavaScriptDeserialize<default_result_obj>(s_response);

                    if (retval.result == return_code.SUCCESS)
                    {
                        // Save token
                        s_Token = retval.token;
                        s_result = retval.result;
                    }

                }
            }

            return retval;
        }

        /// <summary>
        /// Reads the current state, and the reply's enable, udp and udp_token fields come back in
        /// the get_ml_obj alongside result and token.
        /// </summary>
        public get_ml_obj cmd_get_ml()
        {
            get_ml_obj retval = new get_ml_obj(return_code.API_ERROR);

            String s_response = "";
            if (!String.IsNullOrEmpty(s_Token))
            {
                String s_input_json = "";
                s_input_json += "{";
                s_input_json += "\"cmd\":\"get_ml\",";
                s_input_json += "\"token\":\"" + s_Token + "\"";
                s_input_json += "}";

                s_response = WebClient.WebRequestPost(s_Host, s_input_json, 30000);
                if (!String.IsNullOrEmpty(s_response) && WebClient.IsException == false)
                {
                    retval = WebClient.JavaScriptDeserialize<get_ml_obj>(s_response);

                    if (retval.result == return_code.SUCCESS)
                    {
                        // Save token
                        s_Token = retval.token;
                        s_result = retval.result;
                    }
                }
            }
            return retval;
        }

        public default_result_obj cmd_set_ml_action(int i_mode, int r, int g, int b, int t=1000)
        {
            default_result_obj retval = new default_result_obj(return_code.API_ERROR);

            String s_response = "";
            if (!String.IsNullOrEmpty(s_Token))
            {
                String s_input_json = "";
                s_input_json += "{";
                s_input_json += "\"cmd\":\"set_ml_action\",";
                s_input_json += "\"mode\":" + i_mode.ToString() + ",";
                s_input_json += "\"r\":" + r.ToString() + ",";
                s_input_json += "\"g\":" + g.ToString() + ",";
                s_input_json += "\"b\":" + b.ToString() + ",";
                // t is sent only when it lies between 67 and 8000 inclusive, and otherwise the
                // field is left out of the body. With the default 1000 it is sent, while t=50 or
                // t=9000 produce a body with no "t" field.
                if (t >= 67 && t <= 8000)
                {
                    s_input_json += "\"t\":" + t.ToString() + ",";
                }
                s_input_json += "\"token\":\"" + s_Token + "\"";
                s_input_json += "}";

                s_response = WebClient.WebRequestPost(s_Host, s_input_json, 30000);
                if (!String.IsNullOrEmpty(s_response) && WebClient.IsException == false)
                {
                    retval = WebClient.JavaScriptDeserialize<default_result_obj>(s_response);

                    if (retval.result == return_code.SUCCESS)
                    {
                        // Save token
                        s_Token = retval.token;
                        s_result = retval.result;
                    }
                }
            }
            return retval;
        }

    }
}
