// Stand-in for the Facebook SDK's Graph API client (Facebook.FacebookClient), called members only.
// Get does the Graph request: an HTTPS GET of https://graph.facebook.com/<path> with the access token
// and the given parameters, its JSON answer parsed (Newtonsoft.Json) into an object whose fields are
// read dynamically. A failed request throws (WebException), as the SDK's client does.
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Facebook
{
    public class FacebookClient
    {
        private const string GraphUrl = "https://graph.facebook.com/";

        public FacebookClient(string accessToken)
        {
            AccessToken = accessToken;
        }

        public string AccessToken { get; set; }

        /// <summary>
        /// A Graph GET of path with the given parameters (e.g. new { fields = "id,name" }); the answer's
        /// fields are read as dynamic members (me.name).
        /// </summary>
        public object Get(string path, object parameters)
        {
            string query = "access_token=" + Uri.EscapeDataString(AccessToken ?? "");
            if (parameters != null)
            {
                query += string.Concat(TypeDescriptor.GetProperties(parameters).Cast<PropertyDescriptor>()
                    .Select(p => "&" + Uri.EscapeDataString(p.Name) + "=" + Uri.EscapeDataString(Convert.ToString(p.GetValue(parameters)))));
            }
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
            {
                return JObject.Parse(client.DownloadString(GraphUrl + path.TrimStart('/') + "?" + query));
            }
        }
    }
}
