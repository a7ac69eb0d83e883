/*
 * DataCenter is a static holder for a skin flag and for recommended-app entries, with
 * data-contract types whose DataMember names fix the keys a data-contract serializer reads and
 * writes. MainWindow clears the app's toast notifications in its Unloaded handler when that skin
 * flag is set. It also has a check for whether the current Windows identity is in the
 * administrator role.
 */
using Microsoft.Toolkit.Uwp.Notifications;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Windows.UI.Notifications;
using System.Windows.Media.TextFormatting;
using RenteRix.Properties;
using System.Windows.Documents;


namespace RenteRix
{
    public static class DataCenter
    {
        internal static bool b_SkinFlag = false;
        internal static List<Define_RecommendApp> List_RecommendApp;
        internal static Define_RecommendApp Google_Play_Games_Item;

        /// <summary>
        /// Wraps a root object whose RecommendedApp key holds the list of entries.
        /// </summary>
        [DataContract]
        public class RecommendAppWrapper
        {
            [DataMember(Name = "RecommendedApp")]
            public List<Define_RecommendApp> RecommendedApp { get; set; }
        }

        // Class 變數
        [DataContract]
        public class Define_RecommendApp
        {
            /// <summary>
            /// Every field is held as text or as a list of text, so dates and versions such as
            /// LastUpdated and MinimumComponentVersion stay strings and are not parsed here.
            /// </summary>
            [DataMember(Name = "LastUpdated")]
            public string LastUpdated { get; set; }

            [DataMember(Name = "Title")]
            public string Title { get; set; }

            /// <summary>
            /// Holds one entry per language, each pairing an LCID string with its text, in the same
            /// numbering as the LCID-named dictionaries App loads.
            /// </summary>
            [DataMember(Name = "Description")]
            public List<MultiLanguage> Description { get; set; }

            [DataMember(Name = "WebsiteURL")]
            public string WebsiteURL { get; set; }

            [DataMember(Name = "BannerImage")]
            public string BannerImage { get; set; }

            [DataMember(Name = "MinimumComponentVersion")]
            public string MinimumComponentVersion { get; set; }

            /// <summary>
            /// Holds LCID strings in the same form as MultiLanguage.LCID.
            /// </summary>
            [DataMember(Name = "BlockedInLCID")]
            public List<string> BlockedInLCID { get; set; }

            [DataMember(Name = "Requirements")]
            public List<Requirement> Requirements { get; set; }

            /// <summary>
            /// The key Installation maps to InstallationMethod, and Execution below maps to
            /// ExecutionMethod. Renaming these properties keeps the data format, but changing the
            /// Name values changes it.
            /// </summary>
            [DataMember(Name = "Installation")]
            public Installation InstallationMethod { get; set; }

            [DataMember(Name = "Execution")]
            public Execution ExecutionMethod { get; set; }
        }

        [DataContract]
        public class MultiLanguage
        {
            [DataMember(Name = "LCID")]
            public string LCID { get; set; }

            [DataMember(Name = "Content")]
            public string Content { get; set; }
        }

        [DataContract]
        public class Requirement
        {
            [DataMember(Name = "Platform")]
            public string Platform { get; set; }

            [DataMember(Name = "DeviceID")]
            public List<string> DeviceID { get; set; }

            [DataMember(Name = "Series")]
            public List<string> Series { get; set; }
        }

        [DataContract]
        public class Installation
        {
            [DataMember(Name = "AppxPackage")]
            public string AppxPackage { get; set; }

            /// <summary>
            /// Installation and Execution both carry RegistryKey and RegistryValue under the same
            /// key names, kept apart only by their parent object.
            /// </summary>
            [DataMember(Name = "RegistryKey")]
            public string RegistryKey { get; set; }

            [DataMember(Name = "RegistryValue")]
            public string RegistryValue { get; set; }
        }

        [DataContract]
        public class Execution
        {
            [DataMember(Name = "Arguments")]
            public string Arguments { get; set; }

            [DataMember(Name = "CommandLine")]
            public string CommandLine { get; set; }

            [DataMember(Name = "FilePath")]
            public string FilePath { get; set; }

            [DataMember(Name = "FileName")]
            public string FileName { get; set; }

            [DataMember(Name = "RegistryKey")]
            public string RegistryKey { get; set; }

            [DataMember(Name = "RegistryValue")]
            public string RegistryValue { get; set; }
        }
    }

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        // load multi-language dictionary
        ResourceDictionary ResDict_MultiLang = null;

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The using block disposes the WindowsIdentity after the role check. The result is true
        /// only when the token is in the Administrators role, which under UAC requires an elevated
        /// process.
        /// </summary>
        private bool Check_Administrator()
        {
            bool bAdministratorFlag = false;
            using (WindowsIdentity id = WindowsIdentity.GetCurrent())
            {
                bAdministratorFlag = new WindowsPrincipal(id).IsInRole(WindowsBuiltInRole.Administrator);
            }

            return bAdministratorFlag;
        }
        private void Unloaded_Fn(object sender, RoutedEventArgs e)
        {
            // When b_SkinFlag is true, ToastNotificationManagerCompat.Uninstall removes this app's
            // toasts and its notification registration as the window unloads.
            if (DataCenter.b_SkinFlag)
            {
                ToastNotificationManagerCompat.Uninstall();
            }
        }
    }
}
