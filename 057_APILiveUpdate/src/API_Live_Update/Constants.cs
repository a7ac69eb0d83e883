/*
 * Holds the names and paths that the live-update code shares: window titles, data and log file
 * names, folder paths under three Windows special folders, a manufacturer list and a serial-number
 * list. Every member is a public static field that is set once by its initialiser, and the
 * settings folder paths are built with Path.Combine from the base folders and the application
 * folder name. No field is const or readonly, so any code can reassign them. Changing a base path
 * later does not update the paths already combined from it.
 */
using System;
using System.IO;

namespace API_Live_Update
{
    /// <summary>
    /// The class has field initialisers and no static constructor, so the runtime may run the
    /// initialisers at any point before the first field access. They still run in textual order,
    /// and the combined paths further down depend on that order.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// These titles are static strings rather than const, so they are read from this class at
        /// run time, and a reassignment is seen by every later reader.
        /// </summary>
        public static String __WINDOW_TITLE_OF_DRAGON_CENTER__ = "Dragon Center";
        public static String __WINDOW_TITLE_OF_CREATOR_CENTER__ = "Creator Center";
        public static String __WINDOW_TITLE_OF_DRIVER_AND_APP_CENTER__ = "PELRAVEL Driver & App Center";
        public static String __WINDOW_TITLE_OF_BATTERY_CALIBRATION__ = "Battery Calibration";
        public static String __WINDOW_TITLE_OF_BURN_RECOVERY__ = "Burn Recovery";


        /// <summary>
        /// These are bare file names with no directory part. Passed alone to a file API, they
        /// resolve against the process's current directory, so each use has to join them to one of
        /// the folder paths below to land in a fixed place.
        /// </summary>
        public static String __FN_DAT_UPDATE_NEW_LIST__ = @"NewUpdates.json";
        /// <summary>
        /// The stored list has a different name from the new-updates file, so both files can exist
        /// side by side in one folder.
        /// </summary>
        public static String __FN_DAT_STORED_UPDATE_LIST__ = @"StoredUpdates.json";

        /// <summary>
        /// Each update category has a pair of names, an _origin file and a _filtered file, so the
        /// two versions for one category never overwrite each other. The same pattern repeats for
        /// firmware, driver and utility data below.
        /// </summary>
        public static String __FN_DAT_UPDATE_SERVER_LIST_BIOS_1__ = @"BIOSDataFromServer_origin.json";
        public static String __FN_DAT_UPDATE_SERVER_LIST_BIOS_2__ = @"BIOSDataFromServer_filtered.json";

        /// <summary>
        /// This is the firmware pair, following the same _origin and _filtered naming as the BIOS
        /// pair.
        /// </summary>
        public static String __FN_DAT_UPDATE_SERVER_LIST_FW_1__ = @"FWDataFromServer_origin.json";
        public static String __FN_DAT_UPDATE_SERVER_LIST_FW_2__ = @"FWDataFromServer_filtered.json";

        /// <summary>
        /// This is the driver pair, following the same _origin and _filtered naming.
        /// </summary>
        public static String __FN_DAT_UPDATE_SERVER_LIST_DRIVER_1__ = @"DriverDataFromServer_origin.json";
        public static String __FN_DAT_UPDATE_SERVER_LIST_DRIVER_2__ = @"DriverDataFromServer_filtered.json";

        /// <summary>
        /// This is the utility pair, following the same _origin and _filtered naming.
        /// </summary>
        public static String __FN_DAT_UPDATE_SERVER_LIST_UTILITY_1__ = @"UtilityDataFromServer_origin.json";
        public static String __FN_DAT_UPDATE_SERVER_LIST_UTILITY_2__ = @"UtilityDataFromServer_filtered.json";

        /// <summary>
        /// The .dat and .txt extensions are only part of the name. File APIs do not infer any
        /// format from them.
        /// </summary>
        public static String __FN_DAT_UPDATE_HISTORY_LIST__ = @"UpdateHistory.dat";
        public static String __FN_DAT_UPDATE_PROGRESS__ = @"UpdateProgress.dat";
        /// <summary>
        /// This is only the name of a text file. The temp folder path field further down is a
        /// separate value and is not read from here by this class.
        /// </summary>
        public static String __FN_DAT_TEMP_FOLDER_PATH__ = @"TempFolderPath.txt";
        public static String __FN_LOG__ = @"LiveUpdate.log";

        /// <summary>
        /// These two .bin names carry no folder either, and nothing in this class checks whether
        /// the files exist.
        /// </summary>
        public static String __FN_LIVEUPDATE_TEST_FLAG__ = @"liveupdatetesting.bin";
        public static String __FN_LIVEUPDATE_SHOW_MISSING_ITEM_FLAG__ = @"showmissingdrivers.bin";

        /// <summary>
        /// Each base path appends the same two fixed subfolder names to a Windows special folder,
        /// and Path.Combine inserts the separators. For example, with CommonApplicationData at
        /// C:\ProgramData, the result is that folder followed by the two names, each separated by a
        /// backslash. ProgramFilesX86 is the 32-bit program files folder.
        /// </summary>
        public static String __FOLDER_PATH_ProgramFilesX86__ = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "PELRAVEL", "NoteBook");
        /// <summary>
        /// CommonApplicationData is machine-wide and shared by every user account, unlike the
        /// per-user LocalApplicationData path below.
        /// </summary>
        public static String __FOLDER_PATH_CommonApplicationData__ = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PELRAVEL", "NoteBook");
        /// <summary>
        /// LocalApplicationData depends on which account runs the process, so two users get two
        /// different paths.
        /// </summary>
        public static String __FOLDER_PATH_LocalApplicationData__ = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PELRAVEL", "NoteBook");

        /// <summary>
        /// The folder name contains a space, which Path.Combine keeps unchanged in every settings
        /// path built from it.
        /// </summary>
        public static String __FOLDER_NAME_APPLICATION__ = @"Live Update";
        /// <summary>
        /// These three fields must stay below the fields they combine. Static field initialisers
        /// run in textual order, so moving one above its inputs would pass null to Path.Combine,
        /// which throws ArgumentNullException and makes the type's initialisation fail.
        /// </summary>
        public static String __FOLDER_PATH_TO_APPLICATION_SETTINGS_ProgramFilesX86__ = Path.Combine(__FOLDER_PATH_ProgramFilesX86__, __FOLDER_NAME_APPLICATION__);
        /// <summary>
        /// This combines the machine-wide base folder with the same application folder name.
        /// </summary>
        public static String __FOLDER_PATH_TO_APPLICATION_SETTINGS_CommonApplicationData__ = Path.Combine(__FOLDER_PATH_CommonApplicationData__, __FOLDER_NAME_APPLICATION__);
        /// <summary>
        /// This is the per-user variant, so its value differs between accounts.
        /// </summary>
        public static String __FOLDER_PATH_TO_APPLICATION_SETTINGS_LocalApplicationData__ = Path.Combine(__FOLDER_PATH_LocalApplicationData__, __FOLDER_NAME_APPLICATION__);

        /// <summary>
        /// The field starts as an empty string, and no initialiser here derives it from the special
        /// folders. Because it is not readonly, it can be assigned at run time.
        /// </summary>
        public static String __FOLDER_PATH_TEMP_FOLDER__ = string.Empty;

        /// <summary>
        /// The three entries differ in spelling and case. An exact, case-sensitive comparison such
        /// as Contains on this array matches only these forms, so any other casing would need its
        /// own entry.
        /// </summary>
        public static String[] __MANUFACTURER_LIST__ = { "SyvaNo International", "PELRAVEL", "SYVANO" };

        /// <summary>
        /// This is a plain array rather than a set, so Contains scans the entries in order and uses
        /// ordinal, case-sensitive string equality. The first value appears both with and without
        /// hyphens, so an exact lookup finds either spelling, but every other entry has one form
        /// only. Being public and not readonly, both the array reference and its elements can be
        /// changed at run time, and that change is seen by every reader. Duplicates, if any were
        /// added, would not change a Contains result.
        /// </summary>
        public static String[] SerialNumberForSupportingBiosUpdate = {
            "9S715F212203", "9S7-15F212-203",
            "K2306N0066018", "K2304N0083231", "K2305N0068040", "K2305N0095666", "K2305N0095475",
            "K2305N0095672", "K2305N0095645", "K2305N0095580", "K2305N0095641", "K2305N0095627",
            "K2305N0095620", "K2305N0095613", "K2305N0095595", "K2305N0095585", "K2305N0095608",
            "K2305N0095573", "K2305N0095577", "K2305N0095586", "K2305N0095529", "K2305N0095522",
            "K2305N0095562", "K2305N0095554", "K2305N0095530", "K2305N0095536", "K2305N0095524",
            "K2305N0095539", "K2305N0095521", "K2305N0095509", "K2305N0095506", "K2305N0095511",
            "K2305N0095495", "K2305N0095486", "K2305N0095476", "K2306N0066034", "K2306N0066084",
            "K2306N0066104", "K2306N0066074", "K2306N0066067", "K2306N0066081", "K2306N0066060",
            "K2306N0066015", "K2306N0066035", "K2306N0066031", "K2306N0065942", "K2306N0066073",
            "K2306N0066011", "K2306N0066014", "K2306N0066027", "K2306N0066003", "K2306N0065990",
            "K2306N0065995", "K2306N0065973", "K2306N0065964", "K2306N0065935", "K2306N0065930",
            "K2306N0065933", "K2306N0065833", "K2306N0065834", "K2306N0065836", "K2306N0065814",
            "K2306N0065817", "K2306N0065820", "K2306N0065887", "K2306N0065938", "K2306N0065946",
            "K2306N0065826", "K2306N0065910", "K2306N0065906", "K2306N0065905", "K2306N0065899",
            "K2306N0065892", "K2306N0065890", "K2306N0065881", "K2306N0065867", "K2306N0065856",
            "K2306N0065865", "K2306N0065842", "K2306N0065822", "K2304N0083233", "K2305N0095658",
            "K2305N0095665", "K2305N0095664", "K2305N0095652", "K2305N0095647", "K2305N0095639",
            "K2305N0095632", "K2305N0095625", "K2305N0095618", "K2305N0095612", "K2305N0095605",
            "K2305N0095581", "K2305N0095592", "K2305N0095574", "K2305N0095519", "K2305N0095558",
            "K2305N0095550", "K2305N0095525", "K2305N0095516", "K2305N0095507", "K2305N0095512",
            "K2305N0095504", "K2305N0095479", "K2305N0095501", "K2305N0095494", "K2305N0095478",
            "K2305N0095488", "K2306N0066107", "K2306N0066087", "K2306N0066102", "K2306N0066106",
            "K2306N0066090", "K2306N0066068", "K2306N0066059", "K2306N0066019", "K2306N0066080",
            "K2306N0066045", "K2306N0066062", "K2306N0066055", "K2306N0066049", "K2306N0066046",
            "K2306N0066047", "K2306N0066024", "K2306N0066043", "K2306N0066033", "K2306N0065904",
            "K2306N0066016", "K2306N0065996", "K2306N0066002", "K2306N0065993", "K2306N0065991",
            "K2306N0065982", "K2306N0065984", "K2306N0065987", "K2306N0065927", "K2306N0065963",
            "K2306N0065957", "K2306N0065943", "K2306N0065896", "K2306N0065931", "K2306N0065940",
            "K2306N0065922", "K2306N0065913", "K2306N0065915", "K2306N0065909", "K2306N0065894",
            "K2306N0065893", "K2306N0065900", "K2306N0065853", "K2306N0065850", "K2306N0065866",
            "K2306N0065873", "K2306N0065851", "K2304N0083230", "K2305N0068039", "K2305N0095540",
            "K2305N0095673", "K2305N0095667", "K2305N0095643", "K2305N0095634", "K2305N0095623",
            "K2305N0095621", "K2305N0095596", "K2305N0095588", "K2305N0095599", "K2305N0095584",
            "K2305N0095570", "K2305N0095544", "K2305N0095559", "K2305N0095545", "K2305N0095523",
            "K2305N0095483", "K2305N0095482", "K2305N0095477", "K2305N0095481", "K2306N0066050",
            "K2306N0066101", "K2306N0066075", "K2306N0066093", "K2306N0066051", "K2306N0066036",
            "K2306N0066021", "K2306N0066038", "K2306N0066000", "K2306N0065978", "K2306N0065979",
            "K2306N0065976", "K2306N0065983", "K2306N0065988", "K2306N0065974", "K2306N0065977",
            "K2306N0065969", "K2306N0065932", "K2306N0065823", "K2306N0065811", "K2306N0065812",
            "K2306N0065818", "K2306N0065885", "K2306N0065819", "K2306N0065950", "K2306N0065949",
            "K2306N0065934", "K2306N0065941", "K2306N0065907", "K2306N0065876", "K2306N0065888",
            "K2306N0065872", "K2306N0065854", "K2306N0065840", "K2305N0068041", "K2305N0095668",
            "K2305N0095674", "K2305N0095663", "K2305N0095659", "K2305N0095648", "K2305N0095594",
            "K2305N0095650", "K2305N0095642", "K2305N0095633", "K2305N0095635", "K2305N0095622",
            "K2305N0095607", "K2305N0095597", "K2305N0095610", "K2305N0095589", "K2305N0095578",
            "K2305N0095579", "K2305N0095575", "K2305N0095499", "K2305N0095541", "K2305N0095513",
            "K2305N0095496", "K2305N0095484", "K2305N0095485", "K2306N0066100", "K2306N0066092",
            "K2306N0066085", "K2306N0066088", "K2306N0066072", "K2306N0066083", "K2306N0066078",
            "K2306N0066056", "K2306N0066020", "K2306N0066037", "K2306N0066065", "K2306N0066058",
            "K2306N0066054", "K2306N0066048", "K2306N0066052", "K2306N0066040", "K2306N0066025",
            "K2306N0066009", "K2306N0066007", "K2306N0065998", "K2306N0065919", "K2306N0065961",
            "K2306N0065956", "K2306N0065947", "K2306N0065953", "K2306N0065929", "K2306N0065825",
            "K2306N0065824", "K2306N0065829", "K2306N0065821", "K2306N0065951", "K2306N0065936",
            "K2306N0065920", "K2306N0065912", "K2306N0065917", "K2306N0065897", "K2306N0065846",
            "K2306N0065886", "K2306N0065889", "K2306N0065860", "K2306N0065868", "K2306N0065839",
            "K2305N0068037", "K2305N0068036", "K2305N0095556", "K2305N0095670", "K2305N0095671",
            "K2305N0095669", "K2305N0095660", "K2305N0095657", "K2305N0095656", "K2305N0095654",
            "K2305N0095626", "K2305N0095611", "K2305N0095582", "K2305N0095571", "K2305N0095576",
            "K2305N0095569", "K2305N0095517", "K2305N0095510", "K2305N0095532", "K2305N0095493",
            "K2305N0095490", "K2305N0095492", "K2305N0095489", "K2306N0066098", "K2306N0066103",
            "K2306N0066096", "K2306N0066099", "K2306N0065970", "K2306N0066076", "K2306N0066057",
            "K2306N0066077", "K2306N0066030", "K2306N0066044", "K2306N0066032", "K2306N0066006",
            "K2306N0065999", "K2306N0065986", "K2306N0066001", "K2306N0066004", "K2306N0065992",
            "K2306N0065965", "K2306N0065831", "K2306N0065813", "K2306N0065816", "K2306N0065857",
            "K2306N0065911", "K2306N0065914", "K2306N0065848", "K2306N0065895", "K2306N0065869",
            "K2306N0065871", "K2306N0065815", "K2306N0065843", "K2304N0083232", "K2305N0068043",
            "K2305N0095546", "K2305N0095598", "K2305N0095644", "K2305N0095653", "K2305N0095649",
            "K2305N0095637", "K2305N0095628", "K2305N0095617", "K2305N0095600", "K2305N0095614",
            "K2305N0095566", "K2305N0095553", "K2305N0095601", "K2305N0095603", "K2305N0095590",
            "K2305N0095560", "K2305N0095587", "K2305N0095572", "K2305N0095561", "K2305N0095568",
            "K2305N0095535", "K2305N0095515", "K2305N0095526", "K2305N0095497", "K2305N0095508",
            "K2305N0095500", "K2306N0066108", "K2306N0066086", "K2306N0066097", "K2306N0066109",
            "K2306N0066091", "K2306N0066029", "K2306N0066023", "K2306N0066028", "K2306N0066039",
            "K2306N0066012", "K2306N0065994", "K2306N0065989", "K2306N0065980", "K2306N0065972",
            "K2306N0065967", "K2306N0065971", "K2306N0065954", "K2306N0065844", "K2306N0065828",
            "K2306N0065835", "K2306N0065837", "K2306N0065859", "K2306N0065948", "K2306N0065908",
            "K2306N0065925", "K2306N0065891", "K2306N0065883", "K2306N0065870", "K2306N0065882",
            "K2306N0065864", "K2306N0065862", "K2306N0065875", "K2306N0065880", "K2306N0065874",
            "K2306N0065849", "K2306N0065852", "K2306N0065845", "K2305N0095542", "K2305N0095661",
            "K2305N0095651", "K2305N0095631", "K2305N0095638", "K2305N0095640", "K2305N0095636",
            "K2305N0095616", "K2305N0095619", "K2305N0095609", "K2305N0095583", "K2305N0095531",
            "K2305N0095565", "K2305N0095555", "K2305N0095567", "K2305N0095563", "K2305N0095552",
            "K2305N0095543", "K2305N0095549", "K2305N0095547", "K2305N0095533", "K2305N0095528",
            "K2305N0095502", "K2305N0095514", "K2305N0095491", "K2305N0095498", "K2305N0095487",
            "K2305N0095480", "K2306N0066094", "K2306N0066089", "K2306N0066095", "K2306N0066069",
            "K2306N0066110", "K2306N0066082", "K2306N0066061", "K2306N0066079", "K2306N0066063",
            "K2306N0066066", "K2306N0066053", "K2306N0066010", "K2306N0066018", "K2306N0066026",
            "K2306N0065997", "K2306N0066008", "K2306N0065985", "K2306N0065975", "K2306N0065962",
            "K2306N0065960", "K2306N0065827", "K2306N0065830", "K2306N0065847", "K2306N0065952",
            "K2306N0065939", "K2306N0065944", "K2306N0065924", "K2306N0065918", "K2306N0065926",
            "K2306N0065923", "K2306N0065916", "K2306N0065903", "K2306N0065902", "K2306N0065855",
            "K2306N0065841", "K2305N0068042", "K2305N0068038", "K2305N0095557", "K2305N0095662",
            "K2305N0095655", "K2305N0095630", "K2305N0095629", "K2305N0095646", "K2305N0095624",
            "K2305N0095615", "K2305N0095606", "K2305N0095604", "K2305N0095602", "K2305N0095593",
            "K2305N0095591", "K2305N0095551", "K2305N0095564", "K2305N0095548", "K2305N0095538",
            "K2305N0095537", "K2305N0095527", "K2305N0095534", "K2305N0095518", "K2305N0095520",
            "K2305N0095505", "K2305N0095503", "K2306N0066105", "K2306N0066071", "K2306N0066070",
            "K2306N0066064", "K2306N0066022", "K2306N0066042", "K2306N0066041", "K2306N0066013",
            "K2306N0066017", "K2306N0066005", "K2306N0065981", "K2306N0065968", "K2306N0065966",
            "K2306N0065958", "K2306N0065955", "K2306N0065832", "K2306N0065959", "K2306N0065928",
            "K2306N0065937", "K2306N0065945", "K2306N0065921", "K2306N0065898", "K2306N0065901",
            "K2306N0065878", "K2306N0065884", "K2306N0065879", "K2306N0065861", "K2306N0065863",
            "K2306N0065877", "K2306N0065858", "K2306N0065838"};
    }
}
