// Stand-in for the Facebook SDK's Graph API client (Facebook.FacebookClient), called members only.
// The Graph service is not reached from here: a request answers with an empty object.
using System.Dynamic;

namespace Facebook
{
    public class FacebookClient
    {
        public FacebookClient(string accessToken)
        {
            AccessToken = accessToken;
        }

        public string AccessToken { get; set; }

        /// <summary>
        /// A Graph GET of path with the given parameters (e.g. new { fields = "id,name" }). Here the
        /// answer is an object with no fields.
        /// </summary>
        public object Get(string path, object parameters)
        {
            return new ExpandoObject();
        }
    }
}
