// The plug-in's user settings (the Settings designer file is not in the repo): the result
// arrangement and the last three searches, written from what the page reads and saves.
namespace QuavaZa.Properties
{
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>Small, Medium, Large or Columnar, as the sort list sets it.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Small")]
        public string Arrangement
        {
            get
            {
                return ((string)(this["Arrangement"]));
            }
            set
            {
                this["Arrangement"] = value;
            }
        }

        /// <summary>
        /// The arrangement as its place in the sort list (Small 0, Medium 1, Large 2, Columnar 3),
        /// the form the thumbnail loader switches on.
        /// </summary>
        public int ArrangementIndex
        {
            get
            {
                return global::System.Array.IndexOf(new string[] { "Small", "Medium", "Large", "Columnar" }, Arrangement);
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Search_1
        {
            get
            {
                return ((string)(this["Search_1"]));
            }
            set
            {
                this["Search_1"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Search_2
        {
            get
            {
                return ((string)(this["Search_2"]));
            }
            set
            {
                this["Search_2"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Search_3
        {
            get
            {
                return ((string)(this["Search_3"]));
            }
            set
            {
                this["Search_3"] = value;
            }
        }
    }
}
