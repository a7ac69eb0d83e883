/*
 * Holds the signed-in user's account data as static properties shared by the whole program:
 * authorization state, login platform, access token, profile names, email, pictures, locale,
 * gender and linked Facebook entries. Each DataMember attribute gives the key name for its
 * property.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace UC_Dynamic
{
    [DataContract]
    public static class UserData
    {
        [DataMember(Name = "accountAuthorization")]
        public static bool accountAuthorization { get; set; }

        [DataMember(Name = "loginPlatform")]
        public static string LoginPlatform { get; set; }

        /// <summary>
        /// Carries no DataMember attribute, so unlike its neighbours it has no key name.
        /// </summary>
        public static bool accountAuthorizationFailed { get; set; }

        [DataMember(Name = "accessToken")]
        public static string AccessToken { get; set; }

        [DataMember(Name = "name")]
        public static string Name { get; set; }

        [DataMember(Name = "kind")]
        public static string Kind { get; set; }

        [DataMember(Name = "email")]
        public static string Email { get; set; }

        [DataMember(Name = "picture")]
        public static string Picture { get; set; }

        [DataMember(Name = "systemAccountPicture")]
        public static string SystemAccountPicture { get; set; }

        [DataMember(Name = "locale")]
        public static string Locale { get; set; }

        [DataMember(Name = "familyName")]
        public static string FamilyName { get; set; }

        [DataMember(Name = "givenName")]
        public static string GivenName { get; set; }

        /// <summary>
        /// The Id property maps to the key "sub", not "id".
        /// </summary>
        [DataMember(Name = "sub")]
        public static string Id { get; set; }

        [DataMember(Name = "profile")]
        public static string Profile { get; set; }

        [DataMember(Name = "gender")]
        public static string Gender { get; set; }

        /// <summary>
        /// Facebook entries use the FacebookInfo type nested in Class_User.
        /// </summary>
        [DataMember(Name = "facebook")]
        public static List<Class_User.FacebookInfo> facebook { get; set; }
    }
}
