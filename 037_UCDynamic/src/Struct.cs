/*
 * Groups nested data-contract types that describe JSON payloads. Most are envelopes with a status
 * or return code, a message and a data member; others are records for accounts, products,
 * countries, states, stores, language text lines and support entries. Each DataMember Name fixes
 * the JSON key that a data-contract serializer reads or writes, so a C# property name can differ
 * from its key, as in Data1. Keys absent from a payload leave members at their defaults: null for
 * strings, lists and arrays, false for bools.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Web.Script.Serialization;

namespace UC_Dynamic
{
    /// <summary>
    /// Serves only as a container, since it declares no members of its own; each nested type is
    /// reached as Struct followed by the type name.
    /// </summary>
    internal class Struct
    {
        #region

        /// <summary>
        /// Uses return_code and return_message keys, and its data points at cls_data. cls_Product
        /// and cls_CheckEmail declare the same three members with the same types, so the three
        /// differ only by class name.
        /// </summary>
        [DataContract]
        public class cls_USER_Token
        {
            [DataMember(Name = "return_code")]
            public string return_code { get; set; }
            [DataMember(Name = "return_message")]
            public string return_message { get; set; }

            [DataMember(Name = "data")]
            public cls_data data { get; set; }
        }

        /// <summary>
        /// Unlike the envelopes that reference it, it carries no [DataContract]. Its [DataMember]
        /// attributes give no Name, so each JSON key is simply the property name, e.g. product_sn.
        /// </summary>
        public class cls_data
        {
            [DataMember]
            public string token { get; set; }
            [DataMember]
            public string country { get; set; }
            /// <summary>
            /// exist, deleted and is_chk are bools, so a missing key reads as false, the same as an
            /// explicit false.
            /// </summary>
            [DataMember]
            public bool exist { get; set; }

            [DataMember]
            public bool deleted { get; set; }
            [DataMember]
            public string product { get; set; }

            [DataMember]
            public string product_name { get; set; }

            [DataMember]
            public string product_sn { get; set; }
            [DataMember]
            public string buy_date { get; set; }
            [DataMember]
            public string purchase_date { get; set; }
            [DataMember]
            public string register_date { get; set; }
            [DataMember]
            public bool is_chk { get; set; }
            [DataMember]
            public string name { get; set; }

            [DataMember]
            public string code { get; set; }

            /// <summary>
            /// This string member named data sits inside the data object and is separate from the
            /// envelope's own data member.
            /// </summary>
            [DataMember]
            public string data { get; set; }
        }

        /// <summary>
        /// Its status and message are strings, unlike the return_code pair of the cls_ envelopes,
        /// and its data holds only country and is_member.
        /// </summary>
        [DataContract]
        public class login_account
        {
            [DataMember(Name = "status")]
            public string status { get; set; }

            [DataMember(Name = "message")]
            public string message { get; set; }

            [DataMember(Name = "data")]
            public login_account_data data { get; set; }
        }
        [DataContract]
        public class login_account_data
        {
            [DataMember(Name = "country")]
            public string country { get; set; }
            /// <summary>
            /// is_member is declared as a string, not a bool, so the payload's value is kept as
            /// text rather than read as true or false.
            /// </summary>
            [DataMember(Name = "is_member")]
            public string is_member { get; set; }
        }

        /// <summary>
        /// Has no data envelope: status and the bool is_chk are both read from the top level of the
        /// payload.
        /// </summary>
        [DataContract]
        public class product_chk
        {
            [DataMember(Name = "status")]
            public string status { get; set; }

            [DataMember(Name = "is_chk")]
            public bool is_chk { get; set; }
        }

        [DataContract]
        public class cls_Product
        {
            [DataMember(Name = "return_code")]
            public string return_code { get; set; }
            [DataMember(Name = "return_message")]
            public string return_message { get; set; }

            [DataMember(Name = "data")]
            public cls_data data { get; set; }
        }

        /// <summary>
        /// Same status, message and data layout as login_account, but its data type adds serial
        /// number, name, purchase date, product and survey fields.
        /// </summary>
        [DataContract]
        public class login_product
        {
            [DataMember(Name = "status")]
            public string status { get; set; }


            [DataMember(Name = "message")]
            public string message { get; set; }

            [DataMember(Name = "data")]
            public login_product_data data { get; set; }
        }
        [DataContract]
        public class login_product_data
        {
            [DataMember(Name = "country")]
            public string country { get; set; }

            [DataMember(Name = "product_sn")]
            public string product_sn { get; set; }

            [DataMember(Name = "product_name")]
            public string product_name { get; set; }

            /// <summary>
            /// is_registered and have_survey stay strings here, and nothing in these types converts
            /// them to bool.
            /// </summary>
            [DataMember(Name = "is_registered")]
            public string is_registered { get; set; }

            [DataMember(Name = "purchase_date")]
            public string purchase_date { get; set; }

            [DataMember(Name = "product")]
            public string product { get; set; }

            [DataMember(Name = "have_survey")]
            public string have_survey { get; set; }
        }



        /// <summary>
        /// data is a list, so an empty JSON array gives an empty list while a missing key leaves
        /// data null, and code reading it has to handle both.
        /// </summary>
        [DataContract]
        public class list_country
        {
            [DataMember(Name = "status")]
            public string status { get; set; }

            /// <summary>
            /// Each item pairs a country name with its code.
            /// </summary>
            [DataMember(Name = "data")]
            public List<list_country_data> data { get; set; }
        }
        [DataContract]
        public class list_country_data
        {
            [DataMember(Name = "name")]
            public string name { get; set; }
            [DataMember(Name = "code")]
            public string code { get; set; }
        }

        /// <summary>
        /// check_mail and create_account declare the same two string members and no data payload,
        /// so either one fits a reply that has only a status and a message.
        /// </summary>
        [DataContract]
        public class check_mail
        {
            [DataMember(Name = "status")]
            public string status { get; set; }

            [DataMember(Name = "message")]
            public string message { get; set; }
        }

        [DataContract]
        public class create_account
        {
            [DataMember(Name = "status")]
            public string status { get; set; }

            [DataMember(Name = "message")]
            public string message { get; set; }
        }

        [DataContract]
        public class cls_CheckEmail
        {
            [DataMember(Name = "return_code")]
            public string return_code { get; set; }
            [DataMember(Name = "return_message")]
            public string return_message { get; set; }

            [DataMember(Name = "data")]
            public cls_data data { get; set; }
        }

        /// <summary>
        /// Reply envelope whose data returns the serial number and the product, along with two
        /// survey-related strings.
        /// </summary>
        [DataContract]
        public class create_product
        {
            [DataMember(Name = "status")]
            public string status { get; set; }

            [DataMember(Name = "message")]
            public string message { get; set; }

            [DataMember(Name = "data")]
            public create_product_data data { get; set; }
        }

        [DataContract]
        public class create_product_data
        {
            [DataMember(Name = "product_sn")]
            public string product_sn { get; set; }

            [DataMember(Name = "product")]
            public string product { get; set; }

            /// <summary>
            /// free_warranty_with_survey and have_survey also appear in product_list_data, with the
            /// same string type.
            /// </summary>
            [DataMember(Name = "free_warranty_with_survey")]
            public string free_warranty_with_survey { get; set; }

            [DataMember(Name = "have_survey")]
            public string have_survey { get; set; }
        }


        /// <summary>
        /// Here data is a single string rather than an object or a list, unlike the other status
        /// envelopes.
        /// </summary>
        [DataContract]
        public class product_pic
        {
            [DataMember(Name = "status")]
            public string status { get; set; }

            [DataMember(Name = "data")]
            public string data { get; set; }
        }

        /// <summary>
        /// Holds only a name, so a store entry has no code key, unlike list_country_data and
        /// list_state_data, which carry both name and code.
        /// </summary>
        [DataContract]
        public class list_store_data
        {
            [DataMember(Name = "name")]
            public string name { get; set; }
        }

        [DataContract]
        public class list_store
        {
            [DataMember(Name = "status")]
            public string status { get; set; }

            [DataMember(Name = "data")]
            public List<list_store_data> data { get; set; }
        }

        /// <summary>
        /// Mirrors list_country: a status plus a list of items, each with code and name.
        /// </summary>
        [DataContract]
        public class list_state
        {
            [DataMember(Name = "status")]
            public string status { get; set; }

            [DataMember(Name = "data")]
            public List<list_state_data> data { get; set; }
        }
        [DataContract]
        public class list_state_data
        {
            [DataMember(Name = "code")]
            public string code { get; set; }
            [DataMember(Name = "name")]
            public string name { get; set; }
        }


        /// <summary>
        /// Holds one string per numbered text line, keyed line_N, plus two error strings. Each key
        /// maps to its own property, so reading a further line means adding a property with a
        /// matching DataMember name.
        /// </summary>
        [DataContract]
        public class Data
        {
            [DataMember(Name = "line_1")]
            public string line_1 { get; set; }

            [DataMember(Name = "line_2")]
            public string line_2 { get; set; }

            [DataMember(Name = "line_3")]
            public string line_3 { get; set; }

            [DataMember(Name = "line_4")]
            public string line_4 { get; set; }

            [DataMember(Name = "line_5")]
            public string line_5 { get; set; }

            [DataMember(Name = "line_6")]
            public string line_6 { get; set; }

            [DataMember(Name = "line_7")]
            public string line_7 { get; set; }

            [DataMember(Name = "line_8")]
            public string line_8 { get; set; }

            [DataMember(Name = "line_9")]
            public string line_9 { get; set; }

            [DataMember(Name = "line_10")]
            public string line_10 { get; set; }

            [DataMember(Name = "line_11")]
            public string line_11 { get; set; }

            [DataMember(Name = "line_12")]
            public string line_12 { get; set; }

            [DataMember(Name = "line_13")]
            public string line_13 { get; set; }

            [DataMember(Name = "line_14")]
            public string line_14 { get; set; }

            [DataMember(Name = "line_15")]
            public string line_15 { get; set; }

            [DataMember(Name = "line_16")]
            public string line_16 { get; set; }

            [DataMember(Name = "line_18")]
            public string line_18 { get; set; }

            [DataMember(Name = "line_19")]
            public string line_19 { get; set; }

            [DataMember(Name = "line_20")]
            public string line_20 { get; set; }

            [DataMember(Name = "line_21")]
            public string line_21 { get; set; }

            [DataMember(Name = "line_22")]
            public string line_22 { get; set; }

            [DataMember(Name = "line_23")]
            public string line_23 { get; set; }

            [DataMember(Name = "line_24")]
            public string line_24 { get; set; }

            [DataMember(Name = "line_25")]
            public string line_25 { get; set; }

            [DataMember(Name = "line_26")]
            public string line_26 { get; set; }

            [DataMember(Name = "line_27")]
            public string line_27 { get; set; }

            [DataMember(Name = "line_28")]
            public string line_28 { get; set; }

            [DataMember(Name = "line_29")]
            public string line_29 { get; set; }

            [DataMember(Name = "line_30")]
            public string line_30 { get; set; }

            [DataMember(Name = "line_31")]
            public string line_31 { get; set; }

            [DataMember(Name = "line_32")]
            public string line_32 { get; set; }

            [DataMember(Name = "line_33")]
            public string line_33 { get; set; }

            [DataMember(Name = "line_34")]
            public string line_34 { get; set; }

            [DataMember(Name = "line_35")]
            public string line_35 { get; set; }

            [DataMember(Name = "line_36")]
            public string line_36 { get; set; }

            [DataMember(Name = "line_37")]
            public string line_37 { get; set; }

            [DataMember(Name = "line_38")]
            public string line_38 { get; set; }

            [DataMember(Name = "line_39")]
            public string line_39 { get; set; }

            [DataMember(Name = "line_40")]
            public string line_40 { get; set; }

            [DataMember(Name = "line_41")]
            public string line_41 { get; set; }

            [DataMember(Name = "line_42")]
            public string line_42 { get; set; }

            [DataMember(Name = "line_43")]
            public string line_43 { get; set; }

            [DataMember(Name = "line_44")]
            public string line_44 { get; set; }

            [DataMember(Name = "line_45")]
            public string line_45 { get; set; }

            [DataMember(Name = "line_46")]
            public string line_46 { get; set; }

            [DataMember(Name = "line_47")]
            public string line_47 { get; set; }

            [DataMember(Name = "line_48")]
            public string line_48 { get; set; }

            [DataMember(Name = "line_49")]
            public string line_49 { get; set; }

            [DataMember(Name = "line_50")]
            public string line_50 { get; set; }

            [DataMember(Name = "line_51")]
            public string line_51 { get; set; }

            [DataMember(Name = "line_52")]
            public string line_52 { get; set; }

            /// <summary>
            /// error_1 and error_2 sit beside the line keys in the same object rather than in a
            /// separate error block.
            /// </summary>
            [DataMember(Name = "error_1")]
            public string error_1 { get; set; }

            [DataMember(Name = "error_2")]
            public string error_2 { get; set; }
        }

        /// <summary>
        /// Envelope for the full set of lines: data is one Data object, not a list.
        /// </summary>
        [DataContract]
        public class list_language
        {
            [DataMember(Name = "status")]
            public string status { get; set; }

            [DataMember(Name = "data")]
            public Data data { get; set; }
        }

        /// <summary>
        /// Same status and data shape as list_language, but with Data1, which maps only the line_1
        /// key. Other line keys in the payload have no member to land in.
        /// </summary>
        [DataContract]
        public class get_list_language
        {

            [DataMember(Name = "status")]
            public string status { get; set; }

            [DataMember(Name = "data")]
            public Data1 data { get; set; }
        }

        [DataContract]
        public class Data1
        {
            /// <summary>
            /// The property is named line1 while the key is line_1. The mapping holds only for
            /// serializers that honor DataMember Name; one that matches by property name would look
            /// for line1.
            /// </summary>
            [DataMember(Name = "line_1")]
            public string line1 { get; set; }
        }

        /// <summary>
        /// Record with email, serial number, purchase and store details, country, language and
        /// device fields. Its keys mix casing styles (SN, sType, ProductName beside where_to_buy),
        /// and each is written exactly as its Name gives it.
        /// </summary>
        [DataContract]
        public class registration_product
        {
            [DataMember(Name = "email")]
            public string email { get; set; }

            [DataMember(Name = "SN")]
            public string SN { get; set; }

            [DataMember(Name = "purchase_date")]
            public string purchase_date { get; set; }

            [DataMember(Name = "where_to_buy")]
            public string where_to_buy { get; set; }

            [DataMember(Name = "store_name")]
            public string store_name { get; set; }

            [DataMember(Name = "country")]
            public string country { get; set; }

            [DataMember(Name = "language")]
            public string language { get; set; }

            [DataMember(Name = "mac")]
            public string mac { get; set; }

            [DataMember(Name = "sid")]
            public string sid { get; set; }

            [DataMember(Name = "sType")]
            public string sType { get; set; }

            [DataMember(Name = "ProductName")]
            public string ProductName { get; set; }
        }

        /// <summary>
        /// data is a list of product_list_data, so one reply can carry several products, each with
        /// category, name, serial number and dates.
        /// </summary>
        [DataContract]
        public class product_list
        {
            [DataMember(Name = "status")]
            public string status { get; set; }

            [DataMember(Name = "message")]
            public string message { get; set; }

            [DataMember(Name = "data")]
            public List<product_list_data> data { get; set; }
        }
        [DataContract]
        public class product_list_data
        {

            [DataMember(Name = "product_category")]
            public string product_category { get; set; }

            [DataMember(Name = "product_name")]
            public string product_name { get; set; }

            [DataMember(Name = "product_sn")]
            public string product_sn { get; set; }

            [DataMember(Name = "buy_date")]
            public string buy_date { get; set; }

            /// <summary>
            /// verification is the only bool in this item, so a missing key reads as false.
            /// </summary>
            [DataMember(Name = "verification")]
            public bool verification { get; set; }

            [DataMember(Name = "free_warranty_with_survey")]
            public string free_warranty_with_survey { get; set; }

            [DataMember(Name = "have_survey")]
            public string have_survey { get; set; }
        }

        /// <summary>
        /// The top-level key is "Third", capitalized, as are all the keys in the nested support
        /// types.
        /// </summary>
        [DataContract]
        public class ThirdSupport
        {
            [DataMember(Name = "Third")]
            public List<ThirdSupportData> Third { get; set; }
        }

        /// <summary>
        /// Like cls_data, it has no [DataContract]. Its DataMember names equal the property names,
        /// so the keys Support, Url, Open, Country and RunUrl are the same under either naming
        /// rule.
        /// </summary>
        public class ThirdSupportData
        {
            [DataMember(Name = "Support")]
            public string Support { get; set; }
            [DataMember(Name = "Url")]
            public string Url { get; set; }
            [DataMember(Name = "Open")]
            public bool Open { get; set; }
            /// <summary>
            /// Country is a list of ID/Key pairs, so one support entry can list several countries.
            /// </summary>
            [DataMember(Name = "Country")]
            public List<ThirdSupportCountry> Country { get; set; }
            [DataMember(Name = "RunUrl")]
            public string RunUrl { get; set; }

        }

		/// <summary>
		/// Also has no [DataContract]; its two string members ID and Key use keys identical to
		/// their property names.
		/// </summary>
		public class ThirdSupportCountry
		{
			[DataMember(Name = "ID")]
			public string ID { get; set; }
			[DataMember(Name = "Key")]
			public string Key { get; set; }
		}

        /// <summary>
        /// Has no DataContract or DataMember attributes, so any mapping goes by the PascalCase
        /// property names. A payload whose keys differ in case maps only if the serializer in use
        /// matches names without regard to case.
        /// </summary>
        public class MicrosoftUser
        {
            public string ODataContext { get; set; }
            public string UserPrincipalName { get; set; }
            public string Id { get; set; }
            public string DisplayName { get; set; }
            public string Surname { get; set; }
            public string GivenName { get; set; }
            public string PreferredLanguage { get; set; }
            public string Mail { get; set; }
            public string MobilePhone { get; set; }
            public string JobTitle { get; set; }
            public string OfficeLocation { get; set; }
            /// <summary>
            /// BusinessPhones is an array, the only member that is not a plain string, and a
            /// missing key leaves it null rather than empty.
            /// </summary>
            public string[] BusinessPhones { get; set; }
        }
        #endregion
    }
}
