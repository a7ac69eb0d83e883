/*
 * Nested data types for the UC_MEG_HMI control. MacroKey pairs a key's icon, name and execution
 * strings with the WPF image, text block and button that show it. GameData_Common holds details of
 * an installed game. GameData_EPIC is a data contract whose members map to fixed serialized names.
 * Three small enums complete the set.
 */
using System.Runtime.Serialization;
using System.Windows.Controls;

namespace UC_Gaming_Gear
{
    public partial class UC_MEG_HMI : UserControl
    {
        public class MacroKey
        {
            public string DisplayIcon { get; set; }

            public string DisplayName { get; set; }

            public string Execution { get; set; }

            public System.Windows.Controls.Image MacroKey_Image { get; set; }

            public TextBlock MacroKey_TextBlock { get; set; }

            public Button MacroKey_SelectButton { get; set; }

            /// <summary>
            /// The strings start empty rather than null, so callers can read or compare them at
            /// once; the three UI element properties stay null until assigned.
            /// </summary>
            public MacroKey()
            {
                DisplayIcon = "";
                DisplayName = "";
                Execution = "";
            }
        }

        public class GameData_Common
        {
            public int Bit { get; set; }

            public string KeyPath { get; set; }

            public string DisplayIcon { get; set; }

            public string DisplayName { get; set; }

            public string Execution { get; set; }

            public string InstallLocation { get; set; }

            public string Publisher { get; set; }

            public string CompareData { get; set; }

            public string DisplayIcon_KnobController { get; set; }
        }

        /// <summary>
        /// Each DataMember Name fixes the serialized key apart from the property name, so renaming
        /// a property does not change the format it reads or writes.
        /// </summary>
        [DataContract(Name = "GameData_EPIC")]
        public class GameData_EPIC
        {
            [DataMember(Name = "AppName")]
            public string AppName { get; set; }

            [DataMember(Name = "DisplayName")]
            public string DisplayName { get; set; }

            [DataMember(Name = "InstallLocation")]
            public string InstallLocation { get; set; }

            [DataMember(Name = "LaunchExecutable")]
            public string LaunchExecutable { get; set; }

            [DataMember(Name = "MandatoryAppFolderName")]
            public string MandatoryAppFolderName { get; set; }

            [DataMember(Name = "MainGameCatalogNamespace")]
            public string MainGameCatalogNamespace { get; set; }

            [DataMember(Name = "MainGameCatalogItemId")]
            public string MainGameCatalogItemId { get; set; }

            [DataMember(Name = "MainGameAppName")]
            public string MainGameAppName { get; set; }
        }

        /// <summary>
        /// Byte-backed, so SetRegValue is 0 and GetRegValue is 1.
        /// </summary>
        private enum RegCommand : byte
        {
            SetRegValue,
            GetRegValue
        }

        public enum Enum_S3Animation : byte
        {
            /// <summary>
            /// Starting at 1 makes Off equal 2, and the default value 0 is neither member.
            /// </summary>
            On = 1,
            Off
        }

        private enum LCDPage
        {
            HW_Monitor,
            GifImg,
            Clock,
            Weather
        }
    }
}
