/*
 * Keeps a per-account SQLite store of product registrations. Each signed-in account gets its own
 * table, named after its email with '@' and '.' turned into '_', and most methods open a fresh
 * connection to the file at Class_Login.dbPath_ProgramData, run one statement, close it and force
 * a garbage collection. CheckDB_My_Device is the startup path: it widens file-system access and
 * creates an empty file on first run; otherwise it probes the file and hands off to
 * Select_All_My_Device_ForPassword, which rewrites stored serial and external codes into a
 * marker-prefixed DESEncrypt form through Update_DB_DES_SN. Insert_My_Device writes that same
 * form, and the multi-field readers pass marked values to DESDecrypt, while the single-value
 * getters, updates and deletes compare stored text as it is. The shared state is the static
 * password fields, the current account in Class_Login._st_Account and the paths held in
 * Class_Login.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Security.Principal;
using System.Windows;
using System.Security.AccessControl;
using static UC_Dynamic.DataCenter;
using ixleRex;
using System.IO;
using System.Threading;
namespace UC_Dynamic
{
    /// <summary>
    /// Static class whose only state is its three private string fields; table names for nearly
    /// every method come from Class_Login._st_Account.csEmail, so that account must be set before
    /// those methods are called.
    /// </summary>
    public static class DB
    {
        /// <summary>
        /// Startup check: builds the password, widens access, then either creates an empty file and
        /// stops, or probes the existing file and runs the code-rewriting pass. Failures fall back
        /// to one retry of that pass and, failing that, deletion of the file.
        /// </summary>
        public static void CheckDB_My_Device()
        {
            try
            {
                C_Log.Print("Check DB func");
                // The password is assembled from P3 at call time, so any method that reads
                // password sees an empty value until this line has run in the current process.
                P1 = "1qazxsw2" + P3;
                password = P1 + "8520";
                try
                {
                    // Access grants come before the file is touched, and any failure is swallowed.
                    // When the database file does not exist yet, SetAccessRights throws here, so
                    // on first run only the directory rule is applied.
                    SetDirEveryoneAccess(Class_Login.tree_ProgramData);
                    SetAccessRights(Class_Login.dbPath_ProgramData);
                }
                catch (Exception ex)
                {
                }
                // An existing file falls through to the probe below; a missing file is created
                // empty and the method returns without opening it or running the rewrite pass.
                if (File.Exists(Class_Login.dbPath_ProgramData))
                {

                }
                else//如果沒有資料夾，判斷新建\
                {
                    try
                    {

                        // File.Create returns an open stream, and Close releases it at once so
                        // later SQLite opens of the same path are not held up by this handle.
                        File.Create(Class_Login.dbPath_ProgramData).Close();
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("Check DB func: Create DB failed");
                    }
                    return;
                }
                // This connection is neither disposed nor wrapped in using; the GC calls after
                // Close run pending finalizers so native handles on the file are released before
                // the rewrite pass opens its own connection.
                SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData);

                // Both SetPassword calls happen on the still-closed connection, so only the
                // settings in place when Open runs matter. Open followed by Close acts as a probe:
                // an exception from it skips the call below and lands in the outer catch.
                conn.SetPassword(password);
                conn.SetPassword(string.Empty);
                conn.Open();
                conn.Close();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // Reached only for an existing file that opened cleanly; rewrites serial and
                // external codes across all tables listed in sqlite_sequence.
                Select_All_My_Device_ForPassword();
            }
            catch (Exception ex)
            {
                // Any failure above, including one thrown by the rewrite pass itself, retries that
                // pass once. If the retry also throws, the database file is deleted, so the next
                // start takes the first-run branch and creates an empty file.
                C_Log.Print("Chevk DB Catch");
                try
                {
                    Select_All_My_Device_ForPassword();
                }
                catch
                {
                    C_Log.Print("DB Catch");
                    try
                    {
                        // Deletion can itself fail, for example while another handle still holds
                        // the file; that is only logged and the method returns normally.
                        File.Delete(Class_Login.dbPath_ProgramData);
                    }
                    catch
                    {
                        C_Log.Print("DB Delete Failed");
                    }
                }
            }
        }
        /// <summary>
        /// password and P1 stay empty until CheckDB_My_Device composes them from P3.
        /// Create_DB_My_Device_ForPassword reads password, so what it applies depends on whether
        /// CheckDB_My_Device has already run.
        /// </summary>
        static string password = ""; static string P3 = "6020";
        static string P1 = "";
        /// <summary>
        /// Adds an allow-Modify rule for Everyone to a directory. It returns true when the
        /// directory is missing, since nothing is attempted, and false only when reading or writing
        /// its security throws.
        /// </summary>
        static bool SetDirEveryoneAccess(string dirName)
        {
            try
            {
                // A missing directory is not created; the method returns true with nothing
                // changed.
                if (Directory.Exists(dirName))
                {

                    DirectoryInfo account = new DirectoryInfo(dirName);
                    DirectorySecurity tempSecurity = account.GetAccessControl();
                    // WorldSid is the built-in Everyone group. ContainerInherit | ObjectInherit
                    // together with NoPropagateInherit makes the Modify grant reach the
                    // directory's direct files and subfolders but not deeper levels.
                    tempSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier
                      (WellKnownSidType.WorldSid, null), FileSystemRights.Modify, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                      PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
                    // The added rule only takes effect once the edited security object is written
                    // back here.
                    account.SetAccessControl(tempSecurity);
                }
                return true;
            }
            catch (Exception ec)
            {
                // Errors go to the console rather than C_Log, and both callers in this class
                // ignore the false result.
                Console.WriteLine(ec.Message.ToString());
                return false;
            }
        }
        /// <summary>
        /// For every identity that has a rule on the file, adds an allow-Modify rule unless that
        /// rule is exactly FullControl. It throws if the file is missing, and both callers here
        /// catch and ignore that.
        /// </summary>
        public static void SetAccessRights(string fileName)
        {
            // GetAccessRules(true, true, NTAccount) returns explicit and inherited rules, with
            // identities translated to account names that can be passed straight back into a new
            // FileSystemAccessRule.
            foreach (FileSystemAccessRule rule in File.GetAccessControl(fileName).GetAccessRules(true, true, typeof(NTAccount)))
            {
                string UserName = rule.IdentityReference.Value;
                // The comparison with FullControl is exact equality, so any smaller or different
                // rights set qualifies. The rule's allow or deny type is not checked either.
                if (rule.FileSystemRights != FileSystemRights.FullControl)
                {
                    // The security descriptor is re-read and written back for each qualifying
                    // rule, so three matching rules mean three separate SetAccessControl calls.
                    FileSecurity fileSecurity = File.GetAccessControl(fileName);
                    FileSystemAccessRule accessRule = new FileSystemAccessRule(UserName, FileSystemRights.Modify, AccessControlType.Allow);
                    fileSecurity.AddAccessRule(accessRule);
                    File.SetAccessControl(fileName, fileSecurity);
                }
            }
        }
        /// <summary>
        /// Creates the file if absent, widens access and ensures the current login's table exists,
        /// opening without any password. It returns false only when the open or the CREATE throws.
        /// </summary>
        public static bool Create_DB_My_Device()
        {
            if (!File.Exists(Class_Login.dbPath_ProgramData))
            {
                // File creation sits outside the try, so a failure to create the file propagates
                // to the caller instead of returning false.
                File.Create(Class_Login.dbPath_ProgramData).Close();
            }
            try
            {
                SetDirEveryoneAccess(Class_Login.tree_ProgramData);
                SetAccessRights(Class_Login.dbPath_ProgramData);
            }
            catch (Exception ex)
            {
            }

            try
            {
                using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData)) // SQLiteConnection 連接
                {
                    conn.Open();

                    // Read_Login_Email(false) supplies the table source; the sentinel "none" skips
                    // table creation, yet the method still returns true.
                    string tableName = Class_Login.Read_Login_Email(false);
                    if (tableName != "none")
                    {
                        SQLiteCommand cmd = new SQLiteCommand("CREATE TABLE IF NOT EXISTS \"" + tableName.Replace("@", "_").Replace(".", "_") + "\" (" +
                                                                        "bIsRegistered INT," +
                                                                        "type VARCHAR(100)," +
                                                                        "csProductName VARCHAR(100)," +
                                                                        "csProductPicPath VARCHAR(100)," +
                                                                        "csSerialNumber VARCHAR(100)," +
                                                                        "csExternalCode VARCHAR(100)," +
                                                                        "csPurchaseDate VARCHAR(100)," +
                                                                        "csWhere_to_buy VARCHAR(100)," +
                                                                        "csStore VARCHAR(100)," +
                                                                        "csCountry VARCHAR(100)," +
                                                                        "id INTEGER PRIMARY KEY AUTOINCREMENT," +
                                                                        "csVisible VARCHAR(100)," +
                                                                        "csReserve VARCHAR(100)," +
                                                                        "csSurvey VARCHAR(100)," +
                                                                        "csRedeem VARCHAR(100)" + ")", conn);//建表
                        cmd.ExecuteNonQuery();
                    }
                }
                // True here covers both the created-or-existing table and the "none" case.
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Same schema as Create_DB_My_Device, but it applies the static password before opening
        /// and has no try/catch, so file, open and SQL errors all reach the caller. It returns true
        /// only when a table name was available; the "none" case closes and returns false.
        /// </summary>
        public static bool Create_DB_My_Device_ForPassword()
        {
            if (!File.Exists(Class_Login.dbPath_ProgramData))
            {

                File.Create(Class_Login.dbPath_ProgramData).Close();
            }
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            // password is empty until CheckDB_My_Device has run in this process, so call order
            // decides which password setting is in effect when Open runs.
            conn.SetPassword(password);

            conn.Open();

            string tableName = Class_Login.Read_Login_Email(false);
            if (tableName != "none")
            {
                SQLiteCommand cmd = new SQLiteCommand("CREATE TABLE IF NOT EXISTS \"" + tableName.Replace("@", "_").Replace(".", "_") + "\" (" +
                                   "bIsRegistered INT," +
                                   "type VARCHAR(100)," +
                                   "csProductName VARCHAR(100)," +
                                   "csProductPicPath VARCHAR(100)," +
                                   "csSerialNumber VARCHAR(100)," +
                                   "csExternalCode VARCHAR(100)," +
                                   "csPurchaseDate VARCHAR(100)," +
                                   "csWhere_to_buy VARCHAR(100)," +
                                   "csStore VARCHAR(100)," +
                                   "csCountry VARCHAR(100)," +
                                   "id INTEGER PRIMARY KEY AUTOINCREMENT," +
                                   "csVisible VARCHAR(100)," +
                                   "csReserve VARCHAR(100)," +
                                   "csSurvey VARCHAR(100)," +
                                   "csRedeem VARCHAR(100)" + ")", conn);//建表
                cmd.ExecuteNonQuery();
                conn.Close();

                // Runs pending finalizers so the undisposed command releases its handle on the
                // file; the false path below closes without doing this.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                return true;
            }
            conn.Close();
            return false;
        }
        /// <summary>
        /// Drops the current account's table using the same email-to-name mapping. Errors from the
        /// DROP are swallowed after closing, but a failing Open is outside the try and reaches the
        /// caller.
        /// </summary>
        public static void Drop_DB_My_Device()
        {
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接

            conn.Open();
            try
            {
                SQLiteCommand cmd = new SQLiteCommand("DROP TABLE IF EXISTS \"" + Class_Login._st_Account.csEmail.Replace("@", "_").Replace(".", "_") + "\"", conn);
                cmd.ExecuteNonQuery();
                conn.Close();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch
            {
                conn.Close();
            }
        }
        /// <summary>
        /// Maps one st_Registration to text columns and inserts a single row into the current
        /// account's table. Every exception, including a missing table or an email that cannot be
        /// read, is logged and swallowed, so callers cannot tell whether the row was written.
        /// </summary>
        public static void Insert_My_Device(st_Registration device)
        {
            // Every column value starts non-null, so null fields on device are stored as empty
            // strings and bIsRegistered as "0".
            string bIsRegistered = "0";
            string type = string.Empty;
            string csProductName = string.Empty;
            string csProductPicPath = string.Empty;
            string csSerialNumber = string.Empty;
            string csExternalCode = string.Empty;
            string csPurchaseDate = string.Empty;
            string csWhere_to_buy = string.Empty;
            string csStore = string.Empty;
            string csCountry = string.Empty;
            string csVisible = string.Empty;
            string csReserve = string.Empty;
            string csSurvey = string.Empty;
            string csRedeem = string.Empty;

            try
            {
                // Registration is stored as the text "1" or "0" in an INT column; readers compare
                // its ToString with "1".
                if (device.bIsRegistered == true)
                {
                    bIsRegistered = "1";
                }
                else
                {
                    bIsRegistered = "0";
                }
                // The switch writes the enum member's name, so REGISTER_PRODUCT_TYPE.VGA becomes
                // "VGA". A value outside the listed cases leaves type as an empty string, which
                // the reader switches match to no case, so the type stays at its default when read
                // back.
                if (!device.type.Equals(null))
                {
                    switch (device.type)
                    {
                        case REGISTER_PRODUCT_TYPE.MB:
                            type = "MB";
                            break;
                        case REGISTER_PRODUCT_TYPE.VGA:
                            type = "VGA";
                            break;
                        case REGISTER_PRODUCT_TYPE.NB:
                            type = "NB";
                            break;
                        case REGISTER_PRODUCT_TYPE.MONITOR:
                            type = "MONITOR";
                            break;
                        case REGISTER_PRODUCT_TYPE.AIO:
                            type = "AIO";
                            break;
                        case REGISTER_PRODUCT_TYPE.DESKTOP:
                            type = "DESKTOP";
                            break;
                        case REGISTER_PRODUCT_TYPE.GEAR:
                            type = "GEAR";
                            break;
                        case REGISTER_PRODUCT_TYPE.VORTEX:
                            type = "VORTEX";
                            break;
                        case REGISTER_PRODUCT_TYPE.WORKSTATION:
                            type = "WORKSTATION";
                            break;
                        case REGISTER_PRODUCT_TYPE.ROUTER:
                            type = "ROUTER";
                            break;
                        case REGISTER_PRODUCT_TYPE.OTHER:
                            type = "OTHER";
                            break;
                    }
                }
                // Plain text fields are copied as given; only the serial and external code below
                // are transformed before storage.
                if (device.csProductName != null)
                {
                    csProductName = device.csProductName;
                }

                if (device.csProductPicPath != null)
                {
                    csProductPicPath = device.csProductPicPath;
                }

                if (device.csSerialNumber != null)
                {
                    // Serial numbers are stored as the marker followed by DESEncrypt output using
                    // Class_Login's DKey and Div. This is the form the readers detect with
                    // StartsWith before calling DESDecrypt, and the form that lookups by serial
                    // must match.
                    csSerialNumber = "!!PELRAVEL!!" + Class_Login.DESEncrypt(device.csSerialNumber, Class_Login.DKey, Class_Login.Div);
                }

                if (device.csExternalCode != null)
                {
                    // External codes get the same marker-plus-DESEncrypt treatment as serial
                    // numbers.
                    csExternalCode = "!!PELRAVEL!!" + Class_Login.DESEncrypt(device.csExternalCode, Class_Login.DKey, Class_Login.Div);

                }

                if (device.csPurchaseDate != null)
                {
                    csPurchaseDate = device.csPurchaseDate;
                }


                if (device.csWhere_to_buy != null)
                {
                    csWhere_to_buy = device.csWhere_to_buy;
                }


                if (device.csStore != null)
                {
                    csStore = device.csStore;
                }

                if (device.csCountry != null)
                {
                    csCountry = device.csCountry;
                }
                if (device.csVisible != null)
                {
                    csVisible = device.csVisible;
                }
                if (device.csReserve != null)
                {
                    csReserve = device.csReserve;
                }
                if (device.csSurvey != null)
                {
                    csSurvey = device.csSurvey;
                }
                if (device.csRedeem != null)
                {
                    csRedeem = device.csRedeem;
                }
                // Unlike most methods here, the connection and command sit in using blocks, so
                // they are disposed without the GC calls.
                using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData))
                {
                    // The table name comes from _st_Account.csEmail, not from Read_Login_Email
                    // used at creation time; both must produce the same name or the insert fails
                    // and is only logged.
                    string table_1 = Class_Login._st_Account.csEmail.Replace("@", "_").Replace(".", "_");
                    conn.Open();

                    using (SQLiteCommand cmd = conn.CreateCommand())
                    {

                        // Values go through named parameters and only the table name is spliced
                        // into the text. id is left out, so SQLite assigns the next AUTOINCREMENT
                        // value.
                        cmd.CommandText = @"
                            INSERT INTO " + "\"" + table_1 + "\"" + @"
                        (
                            bIsRegistered,
                            type,
                            csProductName,
                            csProductPicPath,
                            csSerialNumber,
                            csExternalCode,
                            csPurchaseDate,
                            csWhere_to_buy,
                            csStore,
                            csCountry,
                            csVisible,
                            csReserve,
                            csSurvey,
                            csRedeem 
                        )
                        VALUES
                        (
                            @bIsRegistered,
                            @type,
                            @csProductName,
                            @csProductPicPath,
                            @csSerialNumber,
                            @csExternalCode,
                            @csPurchaseDate,
                            @csWhere_to_buy,
                            @csStore,
                            @csCountry,
                            @csVisible,
                            @csReserve,
                            @csSurvey,
                            @csRedeem 
                        );";
                        cmd.Parameters.AddWithValue("@bIsRegistered", bIsRegistered);
                        cmd.Parameters.AddWithValue("@type", type);
                        cmd.Parameters.AddWithValue("@csProductName", csProductName);
                        cmd.Parameters.AddWithValue("@csProductPicPath", csProductPicPath);
                        cmd.Parameters.AddWithValue("@csSerialNumber", csSerialNumber);
                        cmd.Parameters.AddWithValue("@csExternalCode", csExternalCode);
                        cmd.Parameters.AddWithValue("@csPurchaseDate", csPurchaseDate);
                        cmd.Parameters.AddWithValue("@csWhere_to_buy", csWhere_to_buy);
                        cmd.Parameters.AddWithValue("@csStore", csStore);
                        cmd.Parameters.AddWithValue("@csCountry", csCountry);
                        cmd.Parameters.AddWithValue("@csVisible", csVisible);
                        cmd.Parameters.AddWithValue("@csReserve", csReserve);
                        cmd.Parameters.AddWithValue("@csSurvey", csSurvey);
                        cmd.Parameters.AddWithValue("@csRedeem", csRedeem);
                        cmd.ExecuteNonQuery();


                    }
                }

            }
            catch (Exception ec)
            {
                C_Log.Print("DB insert exception: " + ec.ToString());
            }
        }

        /// <summary>
        /// Reads every row of the current account's table from Class_Login.dbPath_New, not the
        /// ProgramData file used elsewhere. It returns codes as stored, without checking for the
        /// marker, and does not read csVisible or csReserve. It returns null when the email lacks
        /// '@' or the select fails.
        /// </summary>
        public static List<st_Registration> Select_All_My_Device()
        {
            C_Log.Print("DB Select All Device");
            List<st_Registration> list_st_Device = new List<st_Registration>();
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_New); // SQLiteConnection 連接
            conn.Open();
            // Contains is evaluated before IsNullOrEmpty, so a null csEmail throws here instead of
            // taking the null-return path.
            if (Class_Login._st_Account.csEmail.Contains("@") && !string.IsNullOrEmpty(Class_Login._st_Account.csEmail))
            {
                SQLiteCommand cmd = new SQLiteCommand("select * from " + "\"" + Class_Login._st_Account.csEmail.Replace("@", "_").Replace(".", "_") + "\"", conn);
                SQLiteDataReader reader;
                try
                {
                    reader = cmd.ExecuteReader();
                }
                catch (SQLiteException e)
                {
                    C_Log.Print(e.ToString());
                    // A missing table or any other SQLite error yields null, the same result as an
                    // invalid email, so callers cannot tell the two apart.
                    return null;
                }


                // Each row becomes a new st_Registration added in read order, so the list order
                // follows the rows SQLite returns for a plain select.
                while (reader.Read())
                {

                    st_Registration device = new st_Registration();

                    // bIsRegistered is stored as INT but compared as text, so only the value 1
                    // counts as registered; NULL or any other number gives false.
                    if (reader["bIsRegistered"].ToString().Equals("1"))
                    {
                        device.bIsRegistered = true;
                    }
                    else
                    {
                        device.bIsRegistered = false;
                    }
                    // A NULL column comes back as DBNull rather than null, so these checks pass
                    // for every column that exists, and NULL values become empty strings through
                    // ToString.
                    if (reader["type"] != null)
                    {
                        reader["type"].ToString();
                        switch (reader["type"].ToString())
                        {
                            case "MB":
                                device.type = REGISTER_PRODUCT_TYPE.MB;
                                break;
                            case "VGA":
                                device.type = REGISTER_PRODUCT_TYPE.VGA;
                                break;
                            case "NB":
                                device.type = REGISTER_PRODUCT_TYPE.NB;
                                break;
                            case "MONITOR":
                                device.type = REGISTER_PRODUCT_TYPE.MONITOR;
                                break;
                            case "AIO":
                                device.type = REGISTER_PRODUCT_TYPE.AIO;
                                break;
                            case "DESKTOP":
                                device.type = REGISTER_PRODUCT_TYPE.DESKTOP;
                                break;
                            case "GEAR":
                                device.type = REGISTER_PRODUCT_TYPE.GEAR;
                                break;
                            case "VORTEX":
                                device.type = REGISTER_PRODUCT_TYPE.VORTEX;
                                break;
                            case "WORKSTATION":
                                device.type = REGISTER_PRODUCT_TYPE.WORKSTATION;
                                break;
                            case "ROUTER":
                                device.type = REGISTER_PRODUCT_TYPE.ROUTER;
                                break;
                            case "OTHER":
                                device.type = REGISTER_PRODUCT_TYPE.OTHER;
                                break;
                        }
                    }
                    if (reader["csProductName"] != null)
                    {
                        device.csProductName = reader["csProductName"].ToString();
                    }
                    if (reader["csProductPicPath"] != null)
                    {
                        device.csProductPicPath = reader["csProductPicPath"].ToString();
                    }
                    if (reader["csSerialNumber"] != null)
                    {
                        device.csSerialNumber = reader["csSerialNumber"].ToString();
                    }
                    if (reader["csExternalCode"] != null)
                    {
                        device.csExternalCode = reader["csExternalCode"].ToString();
                    }


                    if (reader["csPurchaseDate"] != null)
                    {
                        device.csPurchaseDate = reader["csPurchaseDate"].ToString();
                    }


                    if (reader["csWhere_to_buy"] != null)
                    {
                        device.csWhere_to_buy = reader["csWhere_to_buy"].ToString();
                    }


                    if (reader["csStore"] != null)
                    {
                        device.csStore = reader["csStore"].ToString();
                    }

                    if (reader["csCountry"] != null)
                    {
                        device.csCountry = reader["csCountry"].ToString();
                    }


                    if (reader["csSurvey"] != null)
                    {
                        device.csSurvey = reader["csSurvey"].ToString();
                    }

                    if (reader["csRedeem"] != null)
                    {
                        device.csRedeem = reader["csRedeem"].ToString();
                    }



                    list_st_Device.Add(device);
                    // Each row costs 200 ms on the calling thread, so a table of 10 rows takes at
                    // least 2 seconds to read.
                    Thread.Sleep(200);
                }
                conn.Close();
                return list_st_Device;
            }
            conn.Close();
            return null;
        }
        /// <summary>
        /// Runs caller-supplied SQL text as a non-query against the ProgramData file with no
        /// parameters. Execution errors are swallowed without even a log line, so callers get no
        /// sign of failure; a failing Open, being outside the try, does reach the caller.
        /// </summary>
        public static void Exe_DB_Cmd(string cmd)
        {
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            conn.Open();
            SQLiteCommand cmd_n = new SQLiteCommand(cmd, conn);
            try
            {
                cmd_n.ExecuteNonQuery();
                conn.Close();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch(Exception ec)
            {
            }
        }
        /// <summary>
        /// Reads the current account's table from the ProgramData file into a new list, passing
        /// marker-prefixed codes to DESDecrypt and unpacking csReserve. It returns null when the
        /// email is empty, lacks '@' or the select fails.
        /// </summary>
        public static List<st_Registration> Select_All_My_Device_New()
        {
            List<st_Registration> list_st_Device = new List<st_Registration>();
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            conn.Open();
            // Here IsNullOrEmpty is checked first, so a null email returns null instead of
            // throwing.
            if (!string.IsNullOrEmpty(Class_Login._st_Account.csEmail) && Class_Login._st_Account.csEmail.Contains("@"))
            {
                SQLiteCommand cmd = new SQLiteCommand("select * from " + "\"" + Class_Login._st_Account.csEmail.Replace("@", "_").Replace(".", "_") + "\"", conn);
                SQLiteDataReader reader;
                try
                {
                    reader = cmd.ExecuteReader();
                }
                catch (SQLiteException e)
                {
                    C_Log.Print(e.ToString());
                    return null;
                }


                while (reader.Read())
                {

                    st_Registration device = new st_Registration();

                    // Same text comparison for registration as in Select_All_My_Device: only a
                    // stored 1 sets true.
                    if (reader["bIsRegistered"].ToString().Equals("1"))
                    {
                        device.bIsRegistered = true;
                    }
                    else
                    {
                        device.bIsRegistered = false;
                    }
                    if (reader["type"] != null)
                    {
                        reader["type"].ToString();
                        switch (reader["type"].ToString())
                        {
                            case "MB":
                                device.type = REGISTER_PRODUCT_TYPE.MB;
                                break;
                            case "VGA":
                                device.type = REGISTER_PRODUCT_TYPE.VGA;
                                break;
                            case "NB":
                                device.type = REGISTER_PRODUCT_TYPE.NB;
                                break;
                            case "MONITOR":
                                device.type = REGISTER_PRODUCT_TYPE.MONITOR;
                                break;
                            case "AIO":
                                device.type = REGISTER_PRODUCT_TYPE.AIO;
                                break;
                            case "DESKTOP":
                                device.type = REGISTER_PRODUCT_TYPE.DESKTOP;
                                break;
                            case "GEAR":
                                device.type = REGISTER_PRODUCT_TYPE.GEAR;
                                break;
                            case "VORTEX":
                                device.type = REGISTER_PRODUCT_TYPE.VORTEX;
                                break;
                            case "WORKSTATION":
                                device.type = REGISTER_PRODUCT_TYPE.WORKSTATION;
                                break;
                            case "ROUTER":
                                device.type = REGISTER_PRODUCT_TYPE.ROUTER;
                                break;
                            case "OTHER":
                                device.type = REGISTER_PRODUCT_TYPE.OTHER;
                                break;
                        }
                    }
                    if (reader["csProductName"] != null)
                    {
                        device.csProductName = reader["csProductName"].ToString();
                    }
                    if (reader["csProductPicPath"] != null)
                    {
                        device.csProductPicPath = reader["csProductPicPath"].ToString();
                    }
                    if (reader["csSerialNumber"] != null)
                    {
                        // Stored values starting with the marker are sent to DESDecrypt as the
                        // text from index 7 onward, with DKey and Div. Values without the marker,
                        // such as rows not yet rewritten by Select_All_My_Device_ForPassword, are
                        // returned exactly as stored.
                        if (reader["csSerialNumber"].ToString().StartsWith("!!PELRAVEL!!"))
                        {
                            string SN = reader["csSerialNumber"].ToString().Substring(7, reader["csSerialNumber"].ToString().Length - 7);
                            device.csSerialNumber = Class_Login.DESDecrypt(SN, Class_Login.DKey, Class_Login.Div);
                        }
                        else
                        {
                            device.csSerialNumber = reader["csSerialNumber"].ToString();
                        }
                    }
                    if (reader["csExternalCode"] != null)
                    {
                        // External codes follow the same marker test and index-7 substring as the
                        // serial number above.
                        if (reader["csExternalCode"].ToString().StartsWith("!!PELRAVEL!!"))
                        {
                            string SN = reader["csExternalCode"].ToString().Substring(7, reader["csExternalCode"].ToString().Length - 7);
                            device.csExternalCode = Class_Login.DESDecrypt(SN, Class_Login.DKey, Class_Login.Div);
                        }
                        else
                        {
                            device.csExternalCode = reader["csExternalCode"].ToString();
                        }
                    }


                    if (reader["csPurchaseDate"] != null)
                    {
                        device.csPurchaseDate = reader["csPurchaseDate"].ToString();
                    }


                    if (reader["csWhere_to_buy"] != null)
                    {
                        device.csWhere_to_buy = reader["csWhere_to_buy"].ToString();
                    }


                    if (reader["csStore"] != null)
                    {
                        device.csStore = reader["csStore"].ToString();
                    }

                    if (reader["csCountry"] != null)
                    {
                        device.csCountry = reader["csCountry"].ToString();
                    }
                    if (reader["csVisible"] != null)
                    {
                        device.csVisible = reader["csVisible"].ToString();
                    }
                    // csReserve packs three fields separated by '|', and empty entries are
                    // dropped. "True|x|y" sets verification true, free_warranty_with_survey "x"
                    // and have_survey "y"; "True||y" yields two parts and is skipped entirely. A
                    // first part other than "True" or "False" leaves verification at its default
                    // but still copies the other two parts.
                    if (reader["csReserve"] != null)
                    {
                        device.csReserve = reader["csReserve"].ToString();
                        string[] _data = device.csReserve.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                        if (_data.Length == 3)
                        {
                            if (_data[0] == "True")
                            {
                                device.verification = true;
                            }
                            else if (_data[0] == "False")
                            {
                                device.verification = false;
                            }                            
                            device.free_warranty_with_survey = _data[1];
                            device.have_survey = _data[2];
                        }
                    }
                    // This runs after the csReserve block, so whenever the csSurvey column exists
                    // it overwrites the have_survey value just taken from csReserve.
                    if (reader["csSurvey"] != null)
                    {
                        device.have_survey = reader["csSurvey"].ToString();
                        device.csSurvey = reader["csSurvey"].ToString();
                    }
                    if (reader["csRedeem"] != null)
                    {
                        device.csRedeem = reader["csRedeem"].ToString();
                    }



                    list_st_Device.Add(device);
                    // Same 200 ms per-row pause as Select_All_My_Device, applied to every row
                    // read.
                    Thread.Sleep(200);
                }
                conn.Close();
                return list_st_Device;
            }
            conn.Close();
            return null;
        }
        /// <summary>
        /// Rewrite pass. For every table listed in sqlite_sequence it collects each row's serial
        /// and external code, giving any value not already marked the marker plus DESEncrypt
        /// output. After all readers and the connection are closed, it writes the values back
        /// through Update_DB_DES_SN, one UPDATE each. Already-marked values are collected
        /// unchanged, so a second run rewrites them to themselves.
        /// </summary>
        public static void Select_All_My_Device_ForPassword()
        {
            List<st_Device_DES> list_st_Device = new List<st_Device_DES>();
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            conn.Open();
            // sqlite_sequence lists only tables that have an AUTOINCREMENT column and have had at
            // least one insert. An account table that has never had a row is skipped, and a file
            // with no such table makes this select fail, which is logged before returning.
            SQLiteCommand cmd = new SQLiteCommand("select name from sqlite_sequence", conn);
            SQLiteDataReader table;
            SQLiteDataReader reader;
            try
            {
                table = cmd.ExecuteReader();
            }
            catch (SQLiteException e)
            {
                C_Log.Print(e.ToString());
                return;
            }
            while (table.Read())
            {
                // table["name"] is already the converted name stored by SQLite, so it is quoted
                // and used directly with no '@' or '.' replacement.
                reader = new SQLiteCommand("select * from " + "\"" + table["name"].ToString() + "\"", conn).ExecuteReader();
                while (reader.Read())
                {
                    st_Registration device = new st_Registration();
                    if (reader["csSerialNumber"] != null)
                    {
                        string _SN = string.Empty;
                        // A marked value is kept as it is, so encryption is never applied twice to
                        // the same text.
                        if (reader["csSerialNumber"].ToString().StartsWith("!!PELRAVEL!!"))
                        {
                           
                            _SN = reader["csSerialNumber"].ToString();
                        }
                        else
                        {
                            
                            _SN = "!!PELRAVEL!!" + Class_Login.DESEncrypt(reader["csSerialNumber"].ToString(), Class_Login.DKey, Class_Login.Div);
                        }
                        // Each entry carries the table name in csEmail, the new value, the old
                        // value and the column to update, so one row can produce two entries, one
                        // for each column.
                        st_Device_DES _Device_DES = new st_Device_DES();
                        _Device_DES.csEmail = table["name"].ToString();
                        _Device_DES.DES_SN = _SN;
                        _Device_DES.old_SN = reader["csSerialNumber"].ToString();
                        _Device_DES.changeType = "csSerialNumber";
                        list_st_Device.Add(_Device_DES);
                    }
                    if (reader["csExternalCode"] != null)
                    {
                        string _SN = string.Empty;
                        if (reader["csExternalCode"].ToString().StartsWith("!!PELRAVEL!!"))
                        {

                            _SN = reader["csExternalCode"].ToString();
                        }
                        else
                        {

                            _SN = "!!PELRAVEL!!" + Class_Login.DESEncrypt(reader["csExternalCode"].ToString(), Class_Login.DKey, Class_Login.Div);
                        }
                        st_Device_DES _Device_DES = new st_Device_DES();
                        _Device_DES.csEmail = table["name"].ToString();
                        _Device_DES.DES_SN = _SN;
                        _Device_DES.changeType = "csExternalCode";
                        _Device_DES.old_SN = reader["csExternalCode"].ToString();
                        list_st_Device.Add(_Device_DES);
                        device.csExternalCode = reader["csExternalCode"].ToString();
                    }
                    // 200 ms per row again; reading a table of 5 rows takes at least one second
                    // before any update starts.
                    Thread.Sleep(200);
                }
                reader.Close();
            }
            table.Close();
            conn.Close();
            // Updates begin only after every reader and the connection are closed, so each
            // Update_DB_DES_SN opens its own connection while no reader from this pass is still
            // active on the file.
            foreach (st_Device_DES Device in list_st_Device)
            {
                Update_DB_DES_SN(Device);
            }
        }
        /// <summary>
        /// Rewrites one column in one table. changeType names the column and csEmail the table,
        /// both spliced into the SQL text, while the new and old values go in as parameters.
        /// </summary>
        public static void Update_DB_DES_SN(st_Device_DES device)
        {
            C_Log.Print("DB Update DES S/N");
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            conn.Open();
            // An empty table name skips the update; errors from the UPDATE are swallowed after
            // closing, and a failing Open reaches the caller.
            if (!string.IsNullOrEmpty(device.csEmail))
            {
                // Every row whose column equals old_SN is updated. If two rows share an unmarked
                // value, the first entry rewrites both, and the second entry then finds no row
                // with the old value and changes nothing.
                SQLiteCommand cmd = new SQLiteCommand("UPDATE " + "\"" + device.csEmail + "\"" + " SET " + device.changeType + "= @des_sn" + " WHERE " + device.changeType + " = @old_sn", conn);
                cmd.Parameters.AddWithValue("@des_sn", device.DES_SN);
                cmd.Parameters.AddWithValue("@old_sn", device.old_SN);
                try
                {
                    cmd.ExecuteNonQuery();
                    conn.Close();
                    // The GC pass and success log run only after a successful UPDATE; the catch
                    // path just closes.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    C_Log.Print("DB Update DES S/N Success");
                }
                catch
                {
                    conn.Close();
                }
            }
            else
            {
                conn.Close();
            }
        }
        /// <summary>
        /// Sets csSerialNumber on every row of the current account whose csProductName matches. sn
        /// is written as given, with no marker or DESEncrypt, so readers return it unchanged until
        /// the next rewrite pass marks it.
        /// </summary>
        public static void Update_DB_SN(string sn, string product)
        {
            C_Log.Print("DB Update S/N");
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            conn.Open();
            if (Class_Login._st_Account.csEmail.Contains("@") && !string.IsNullOrEmpty(Class_Login._st_Account.csEmail))
            {
                SQLiteCommand cmd = new SQLiteCommand("UPDATE " + "\"" + Class_Login._st_Account.csEmail.Replace("@", "_").Replace(".", "_") + "\"" + " SET csSerialNumber = @sn WHERE csProductName = @product", conn);
                cmd.Parameters.AddWithValue("@sn", sn);
                cmd.Parameters.AddWithValue("@product", product);
                try
                {
                    cmd.ExecuteNonQuery();
                    conn.Close();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    C_Log.Print("DB Update S/N Success");
                }
                catch
                {
                    conn.Close();
                }
            }
            else
            {
                conn.Close();
            }
        }
        /// <summary>
        /// Updates the type column of every row whose product name matches, logging the new type
        /// first.
        /// </summary>
        public static void Update_DB_Type(REGISTER_PRODUCT_TYPE Type, string product)
        {
            C_Log.Print("DB Update Type :" + Type.ToString());
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            conn.Open();
            if (Class_Login._st_Account.csEmail.Contains("@") && !string.IsNullOrEmpty(Class_Login._st_Account.csEmail))
            {
                // The type text is spliced in as a literal from the enum member's name, so
                // REGISTER_PRODUCT_TYPE.ROUTER gives 'ROUTER', the same spelling Insert_My_Device
                // writes and the reader switches expect.
                SQLiteCommand cmd = new SQLiteCommand("UPDATE " + "\"" + Class_Login._st_Account.csEmail.Replace("@", "_").Replace(".", "_") + "\"" + " SET type = " + "'" + Type.ToString() + "'" + " WHERE csProductName = @product", conn);
                cmd.Parameters.AddWithValue("@product", product);
                try
                {
                    cmd.ExecuteNonQuery();
                    conn.Close();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    C_Log.Print("DB Update Type Success");
                }
                catch
                {
                    conn.Close();
                }
            }
            else
            {
                conn.Close();
            }
        }
        /// <summary>
        /// csVisible is free text here, but Get_DB_With_Reserve and Delete_Data_ByReserve single
        /// out the value '1': rows holding any other non-NULL value are listed by the first and
        /// deleted by the second.
        /// </summary>
        public static void Update_DB_Visible(string visible, string product)
        {
            C_Log.Print("DB Update Visible");

            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            conn.Open();
            if (Class_Login._st_Account.csEmail.Contains("@") && !string.IsNullOrEmpty(Class_Login._st_Account.csEmail))
            {
                SQLiteCommand cmd = new SQLiteCommand("UPDATE " + "\"" + Class_Login._st_Account.csEmail.Replace("@", "_").Replace(".", "_") + "\"" + " SET csVisible = @visible WHERE csProductName = @product", conn);
                cmd.Parameters.AddWithValue("@visible", visible);
                cmd.Parameters.AddWithValue("@product", product);
                try
                {
                    cmd.ExecuteNonQuery();
                    conn.Close();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    C_Log.Print("DB Update Visible Success");
                }
                catch
                {
                    conn.Close();
                }
            }
            else
            {
                conn.Close();
            }
        }
        /// <summary>
        /// Same statement and failure handling as Update_DB_SN, without the log lines.
        /// </summary>
        public static void Update_DB_SN_New(string sn, string product)
        {
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            conn.Open();
            if (Class_Login._st_Account.csEmail.Contains("@") && !string.IsNullOrEmpty(Class_Login._st_Account.csEmail))
            {
                SQLiteCommand cmd = new SQLiteCommand("UPDATE " + "\"" + Class_Login._st_Account.csEmail.Replace("@", "_").Replace(".", "_") + "\"" + " SET csSerialNumber = @sn WHERE csProductName = @product", conn);
                cmd.Parameters.AddWithValue("@sn", sn);
                cmd.Parameters.AddWithValue("@product", product);
                try
                {
                    cmd.ExecuteNonQuery();
                    conn.Close();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                catch
                {
                    conn.Close();
                }
            }
            else
            {
                conn.Close();
            }
        }
        /// <summary>
        /// Writes date verbatim to every row whose product name matches; no format is checked, and
        /// readers return it as text.
        /// </summary>
        public static void Update_DB_PurchaseDate(string date, string product)
        {
            C_Log.Print("DB Update Date :" + date);
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            conn.Open();
            if (Class_Login._st_Account.csEmail.Contains("@") && !string.IsNullOrEmpty(Class_Login._st_Account.csEmail))
            {
                SQLiteCommand cmd = new SQLiteCommand("UPDATE " + "\"" + Class_Login._st_Account.csEmail.Replace("@", "_").Replace(".", "_") + "\"" + " SET csPurchaseDate = @date WHERE csProductName = @product", conn);
                cmd.Parameters.AddWithValue("@date", date);
                cmd.Parameters.AddWithValue("@product", product);
                try
                {
                    cmd.ExecuteNonQuery();
                    conn.Close();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    C_Log.Print("DB Update Date Success");
                }
                catch
                {
                    conn.Close();
                }
            }
            else
            {
                conn.Close();
            }
        }
        /// <summary>
        /// Fills the registration flag, serial and purchase date of the passed product from rows
        /// whose csProductName matches, and the last matching row read wins. The serial comes back
        /// as stored, marker text included. An invalid account email returns product untouched.
        /// </summary>
        public static st_Registration Get_DB_DataByPName(st_Registration product)
        {
            C_Log.Print("DB Name Get Data");
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            conn.Open();
            if (Class_Login._st_Account.csEmail.Contains("@") && !string.IsNullOrEmpty(Class_Login._st_Account.csEmail))
            {
                SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM " + "\"" + Class_Login._st_Account.csEmail.Replace("@", "_").Replace(".", "_") + "\"" + " WHERE csProductName = @product", conn);
                cmd.Parameters.AddWithValue("@product", product.csProductName);
                // ExecuteReader is outside any try, so a missing table throws to the caller.
                SQLiteDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    if (reader["csProductName"].ToString().Equals(product.csProductName))
                    {
                        product.bIsRegistered = reader["bIsRegistered"].ToString() == "1" ? true : false;
                        product.csSerialNumber = reader["csSerialNumber"].ToString();
                        product.csPurchaseDate = reader["csPurchaseDate"].ToString();
                        C_Log.Print(string.Format("{0}     {1}", product.bIsRegistered, product.csPurchaseDate));
                    }
                }
                conn.Close();

                GC.Collect();
                GC.WaitForPendingFinalizers();
                C_Log.Print("Get DB Success");
                // Both paths return the passed product, so callers can only tell a found row from
                // a missing one by the fields that changed.
                return product;
            }
            conn.Close();
            return product;
        }

        /// <summary>
        /// Looks up rows by stored serial text. For rows written by Insert_My_Device or by the
        /// rewrite pass, sn must be the marked form; a plain serial finds nothing, and product
        /// comes back unchanged.
        /// </summary>
        public static st_Registration Get_DB_DataByPsn(st_Registration product, string sn)
        {
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            conn.Open();
            if (Class_Login._st_Account.csEmail.Contains("@") && !string.IsNullOrEmpty(Class_Login._st_Account.csEmail))
            {
                SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM " + "\"" + Class_Login._st_Account.csEmail.Replace("@", "_").Replace(".", "_") + "\"" + " WHERE csSerialNumber = @sn", conn);
                cmd.Parameters.AddWithValue("@sn", sn);
                SQLiteDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    if (reader["csSerialNumber"].ToString().Equals(sn))
                    {
                        product.csProductName = reader["csProductName"].ToString();
                        product.bIsRegistered = reader["bIsRegistered"].ToString() == "1" ? true : false;
                        product.csPurchaseDate = reader["csPurchaseDate"].ToString();
                        product.csSerialNumber = reader["csSerialNumber"].ToString();
                    }
                }
                conn.Close();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                return product;
            }
            conn.Close();
            return product;
        }

        public static bool Get_DB_IsRegistered(string product)
        {
            // isregist starts as the text "null", so no matching row, an invalid email or a stored
            // value other than 1 all give false.
            string isregist = "null";
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            conn.Open();
            if (Class_Login._st_Account.csEmail.Contains("@") && !string.IsNullOrEmpty(Class_Login._st_Account.csEmail))
            {
                SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM " + "\"" + Class_Login._st_Account.csEmail.Replace("@", "_").Replace(".", "_") + "\"" + " WHERE csProductName = @product", conn);
                cmd.Parameters.AddWithValue("@product", product);
                SQLiteDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    if (reader["csProductName"].ToString().Equals(product))
                    {
                        // With several rows of the same name, the last one read decides the
                        // result.
                        isregist = reader["bIsRegistered"].ToString();

                    }
                }
                conn.Close();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                if (isregist.Equals("1"))
                {
                    return true;
                }
                else
                    return false;
            }
            conn.Close();
            return false;
        }
        /// <summary>
        /// Returns the product name of the last row whose stored serial equals sn, or the text
        /// "null" when nothing matches or the email is invalid. As with Get_DB_DataByPsn, the
        /// comparison is against the stored form.
        /// </summary>
        public static string Get_DB_ProductName(string sn)
        {
            string d = "null";
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            conn.Open();
            if (Class_Login._st_Account.csEmail.Contains("@") && !string.IsNullOrEmpty(Class_Login._st_Account.csEmail))
            {
                SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM " + "\"" + Class_Login._st_Account.csEmail.Replace("@", "_").Replace(".", "_") + "\"" + " WHERE csSerialNumber = @sn", conn);
                cmd.Parameters.AddWithValue("@sn", sn);
                SQLiteDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    if (reader["csSerialNumber"].ToString().Equals(sn))
                    {
                        d = reader["csProductName"].ToString();
                    }
                }
                conn.Close();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                return d;
            }
            conn.Close();
            return "null";
        }
        /// <summary>
        /// Returns the stored serial text of the last row named product, without passing it to
        /// DESDecrypt, or the text "null" when there is no match or the email is invalid.
        /// </summary>
        public static string Get_DB_SN(string product)
        {
            string d = "null";
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            conn.Open();
            if (Class_Login._st_Account.csEmail.Contains("@") && !string.IsNullOrEmpty(Class_Login._st_Account.csEmail))
            {
                SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM " + "\"" + Class_Login._st_Account.csEmail.Replace("@", "_").Replace(".", "_") + "\"" + " WHERE csProductName = @product", conn);
                cmd.Parameters.AddWithValue("@product", product);
                SQLiteDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    if (reader["csProductName"].ToString().Equals(product))
                    {
                        d = reader["csSerialNumber"].ToString();
                    }
                }
                conn.Close();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                return d;
            }
            conn.Close();
            return "null";
        }
        /// <summary>
        /// Builds one st_Registration from rows whose stored serial equals sn, decoding type,
        /// marked codes and csReserve as Select_All_My_Device_New does. Later matches overwrite
        /// earlier ones, and no match returns a default instance rather than null.
        /// </summary>
        public static st_Registration Get_DB_All_Product(string sn)
        {
            st_Registration list_st_Device = new st_Registration();
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            conn.Open();
            if (Class_Login._st_Account.csEmail.Contains("@") && !string.IsNullOrEmpty(Class_Login._st_Account.csEmail))
            {
                SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM " + "\"" + Class_Login._st_Account.csEmail.Replace("@", "_").Replace(".", "_") + "\"" + " WHERE csSerialNumber = @sn", conn);
                cmd.Parameters.AddWithValue("@sn", sn);
                SQLiteDataReader reader = cmd.ExecuteReader();


                while (reader.Read())
                {


                    if (reader["bIsRegistered"].ToString().Equals("1"))
                    {
                        list_st_Device.bIsRegistered = true;
                    }
                    else
                    {
                        list_st_Device.bIsRegistered = false;
                    }
                    if (reader["type"] != null)
                    {
                        reader["type"].ToString();
                        switch (reader["type"].ToString())
                        {
                            case "MB":
                                list_st_Device.type = REGISTER_PRODUCT_TYPE.MB;
                                break;
                            case "VGA":
                                list_st_Device.type = REGISTER_PRODUCT_TYPE.VGA;
                                break;
                            case "NB":
                                list_st_Device.type = REGISTER_PRODUCT_TYPE.NB;
                                break;
                            case "MONITOR":
                                list_st_Device.type = REGISTER_PRODUCT_TYPE.MONITOR;
                                break;
                            case "AIO":
                                list_st_Device.type = REGISTER_PRODUCT_TYPE.AIO;
                                break;
                            case "DESKTOP":
                                list_st_Device.type = REGISTER_PRODUCT_TYPE.DESKTOP;
                                break;
                            case "GEAR":
                                list_st_Device.type = REGISTER_PRODUCT_TYPE.GEAR;
                                break;
                            case "VORTEX":
                                list_st_Device.type = REGISTER_PRODUCT_TYPE.VORTEX;
                                break;
                            case "WORKSTATION":
                                list_st_Device.type = REGISTER_PRODUCT_TYPE.WORKSTATION;
                                break;
                            case "ROUTER":
                                list_st_Device.type = REGISTER_PRODUCT_TYPE.ROUTER;
                                break;
                            case "OTHER":
                                list_st_Device.type = REGISTER_PRODUCT_TYPE.OTHER;
                                break;
                        }
                    }
                    if (reader["csProductName"] != null)
                    {
                        list_st_Device.csProductName = reader["csProductName"].ToString();
                    }
                    if (reader["csProductPicPath"] != null)
                    {
                        list_st_Device.csProductPicPath = reader["csProductPicPath"].ToString();
                    }
                    if (reader["csSerialNumber"] != null)
                    {
                        // Same marker test and index-7 substring before DESDecrypt as in
                        // Select_All_My_Device_New.
                        if (reader["csSerialNumber"].ToString().StartsWith("!!PELRAVEL!!"))
                        {
                            string SN = reader["csSerialNumber"].ToString().Substring(7, reader["csSerialNumber"].ToString().Length - 7);
                            list_st_Device.csSerialNumber = Class_Login.DESDecrypt(SN, Class_Login.DKey, Class_Login.Div);
                        }
                        else
                        {
                            list_st_Device.csSerialNumber = reader["csSerialNumber"].ToString();
                        }
                    }
                    if (reader["csExternalCode"] != null)
                    {
                        if (reader["csExternalCode"].ToString().StartsWith("!!PELRAVEL!!"))
                        {
                            string SN = reader["csExternalCode"].ToString().Substring(7, reader["csExternalCode"].ToString().Length - 7);
                            list_st_Device.csExternalCode = Class_Login.DESDecrypt(SN, Class_Login.DKey, Class_Login.Div);
                        }
                        else
                        {
                            list_st_Device.csExternalCode = reader["csExternalCode"].ToString();
                        }
                    }


                    if (reader["csPurchaseDate"] != null)
                    {
                        list_st_Device.csPurchaseDate = reader["csPurchaseDate"].ToString();
                    }


                    if (reader["csWhere_to_buy"] != null)
                    {
                        list_st_Device.csWhere_to_buy = reader["csWhere_to_buy"].ToString();
                    }


                    if (reader["csStore"] != null)
                    {
                        list_st_Device.csStore = reader["csStore"].ToString();
                    }

                    if (reader["csCountry"] != null)
                    {
                        list_st_Device.csCountry = reader["csCountry"].ToString();
                    }
                    if (reader["csVisible"] != null)
                    {
                        list_st_Device.csVisible = reader["csVisible"].ToString();
                    }
                    if (reader["csReserve"] != null)
                    {
                        list_st_Device.csReserve = reader["csReserve"].ToString();
                        // Same three-part '|' split as Select_All_My_Device_New; anything other
                        // than exactly three non-empty parts leaves verification and the survey
                        // fields untouched.
                        string[] _data = list_st_Device.csReserve.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                        if (_data.Length == 3)
                        {
                            if (_data[0] == "True")
                            {
                                list_st_Device.verification = true;
                            }
                            else if (_data[0] == "False")
                            {
                                list_st_Device.verification = false;
                            }
                            list_st_Device.free_warranty_with_survey = _data[1];
                            list_st_Device.have_survey = _data[2];
                        }
                    }
                    // csSurvey overwrites have_survey from csReserve whenever the column exists.
                    if (reader["csSurvey"] != null)
                    {
                        list_st_Device.have_survey = reader["csSurvey"].ToString();
                        list_st_Device.csSurvey = reader["csSurvey"].ToString();
                    }
                    if (reader["csRedeem"] != null)
                    {
                        list_st_Device.csRedeem = reader["csRedeem"].ToString();
                    }
                }
                conn.Close();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                return list_st_Device;
            }
            conn.Close();
            return list_st_Device;
        }

        /// <summary>
        /// Appends to the caller's list, rather than a new one, every row whose csVisible is not
        /// '1', and returns that same list. An invalid email returns null and leaves the list as it
        /// was.
        /// </summary>
        public static List<st_Registration> Get_DB_With_Reserve(List<st_Registration> _list)
        {
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            conn.Open();
            if (Class_Login._st_Account.csEmail.Contains("@") && !string.IsNullOrEmpty(Class_Login._st_Account.csEmail))
            {
                // Under SQL comparison rules a NULL csVisible makes != '1' unknown, so such rows
                // are neither returned here nor deleted by Delete_Data_ByReserve.
                SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM " + "\"" + Class_Login._st_Account.csEmail.Replace("@", "_").Replace(".", "_") + "\"" + " WHERE csVisible != " + "'1'", conn);
                SQLiteDataReader reader = cmd.ExecuteReader();


                while (reader.Read())
                {
                    st_Registration list_st_Device = new st_Registration();

                    if (reader["bIsRegistered"].ToString().Equals("1"))
                    {
                        list_st_Device.bIsRegistered = true;
                    }
                    else
                    {
                        list_st_Device.bIsRegistered = false;
                    }
                    if (reader["type"] != null)
                    {
                        reader["type"].ToString();
                        switch (reader["type"].ToString())
                        {
                            case "MB":
                                list_st_Device.type = REGISTER_PRODUCT_TYPE.MB;
                                break;
                            case "VGA":
                                list_st_Device.type = REGISTER_PRODUCT_TYPE.VGA;
                                break;
                            case "NB":
                                list_st_Device.type = REGISTER_PRODUCT_TYPE.NB;
                                break;
                            case "MONITOR":
                                list_st_Device.type = REGISTER_PRODUCT_TYPE.MONITOR;
                                break;
                            case "AIO":
                                list_st_Device.type = REGISTER_PRODUCT_TYPE.AIO;
                                break;
                            case "DESKTOP":
                                list_st_Device.type = REGISTER_PRODUCT_TYPE.DESKTOP;
                                break;
                            case "GEAR":
                                list_st_Device.type = REGISTER_PRODUCT_TYPE.GEAR;
                                break;
                            case "VORTEX":
                                list_st_Device.type = REGISTER_PRODUCT_TYPE.VORTEX;
                                break;
                            case "WORKSTATION":
                                list_st_Device.type = REGISTER_PRODUCT_TYPE.WORKSTATION;
                                break;
                            case "ROUTER":
                                list_st_Device.type = REGISTER_PRODUCT_TYPE.ROUTER;
                                break;
                            case "OTHER":
                                list_st_Device.type = REGISTER_PRODUCT_TYPE.OTHER;
                                break;
                        }
                    }
                    if (reader["csProductName"] != null)
                    {
                        list_st_Device.csProductName = reader["csProductName"].ToString();
                    }
                    if (reader["csProductPicPath"] != null)
                    {
                        list_st_Device.csProductPicPath = reader["csProductPicPath"].ToString();
                    }
                    if (reader["csSerialNumber"] != null)
                    {
                        if (reader["csSerialNumber"].ToString().StartsWith("!!PELRAVEL!!"))
                        {
                            string SN = reader["csSerialNumber"].ToString().Substring(7, reader["csSerialNumber"].ToString().Length - 7);
                            list_st_Device.csSerialNumber = Class_Login.DESDecrypt(SN, Class_Login.DKey, Class_Login.Div);
                        }
                        else
                        {
                            list_st_Device.csSerialNumber = reader["csSerialNumber"].ToString();
                        }
                    }
                    if (reader["csExternalCode"] != null)
                    {
                        if (reader["csExternalCode"].ToString().StartsWith("!!PELRAVEL!!"))
                        {
                            string SN = reader["csExternalCode"].ToString().Substring(7, reader["csExternalCode"].ToString().Length - 7);
                            list_st_Device.csExternalCode = Class_Login.DESDecrypt(SN, Class_Login.DKey, Class_Login.Div);
                        }
                        else
                        {
                            list_st_Device.csExternalCode = reader["csExternalCode"].ToString();
                        }
                    }


                    if (reader["csPurchaseDate"] != null)
                    {
                        list_st_Device.csPurchaseDate = reader["csPurchaseDate"].ToString();
                    }


                    if (reader["csWhere_to_buy"] != null)
                    {
                        list_st_Device.csWhere_to_buy = reader["csWhere_to_buy"].ToString();
                    }


                    if (reader["csStore"] != null)
                    {
                        list_st_Device.csStore = reader["csStore"].ToString();
                    }

                    if (reader["csCountry"] != null)
                    {
                        list_st_Device.csCountry = reader["csCountry"].ToString();
                    }
                    if (reader["csVisible"] != null)
                    {
                        list_st_Device.csVisible = reader["csVisible"].ToString();
                    }
                    if (reader["csReserve"] != null)
                    {
                        list_st_Device.csReserve = reader["csReserve"].ToString();
                        // The split and the three-part rule match Select_All_My_Device_New, so a
                        // csReserve of "False|a|b" sets verification false,
                        // free_warranty_with_survey "a" and have_survey "b".
                        string[] _data = list_st_Device.csReserve.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                        if (_data.Length == 3)
                        {
                            if (_data[0] == "True")
                            {
                                list_st_Device.verification = true;
                            }
                            else if (_data[0] == "False")
                            {
                                list_st_Device.verification = false;
                            }
                            list_st_Device.free_warranty_with_survey = _data[1];
                            list_st_Device.have_survey = _data[2];
                        }
                    }
                    if (reader["csSurvey"] != null)
                    {
                        list_st_Device.have_survey = reader["csSurvey"].ToString();
                        list_st_Device.csSurvey = reader["csSurvey"].ToString();
                    }
                    if (reader["csRedeem"] != null)
                    {
                        list_st_Device.csRedeem = reader["csRedeem"].ToString();
                    }
                    _list.Add(list_st_Device);
                    // 200 ms per appended row; 4 hidden rows add at least 0.8 seconds.
                    Thread.Sleep(200);
                }
                conn.Close();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                return _list;
            }
            conn.Close();
            return null;
        }
        /// <summary>
        /// Returns csPurchaseDate of the last row named product, or the text "null" when none
        /// matches; a stored NULL comes back as an empty string.
        /// </summary>
        public static string Get_DB_PurchaseDate(string product)
        {
            string d = "null";
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            conn.Open();
            if (Class_Login._st_Account.csEmail.Contains("@") && !string.IsNullOrEmpty(Class_Login._st_Account.csEmail))
            {
                SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM " + "\"" + Class_Login._st_Account.csEmail.Replace("@", "_").Replace(".", "_") + "\"" + " WHERE csProductName = @product", conn);
                cmd.Parameters.AddWithValue("@product", product);
                SQLiteDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    if (reader["csProductName"].ToString().Equals(product))
                    {
                        d = reader["csPurchaseDate"].ToString();
                    }
                }
                conn.Close();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                return d;
            }
            conn.Close();
            return "null";
        }
        /// <summary>
        /// Deletes every row of the current account whose csProductName matches, so two products
        /// sharing a name are removed together.
        /// </summary>
        public static void Delete_Data(string product)
        {
            C_Log.Print("Delete Data Name");
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            conn.Open();
            if (Class_Login._st_Account.csEmail.Contains("@") && !string.IsNullOrEmpty(Class_Login._st_Account.csEmail))
            {
                try
                {
                    // Errors from building or running the DELETE are logged after closing; a
                    // failing Open, outside the try, reaches the caller.
                    SQLiteCommand cmd = new SQLiteCommand("DELETE FROM " + "\"" + Class_Login._st_Account.csEmail.Replace("@", "_").Replace(".", "_") + "\"" + " WHERE csProductName = @product", conn);
                    cmd.Parameters.AddWithValue("@product", product);
                    cmd.ExecuteNonQuery();

                    conn.Close();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    C_Log.Print(string.Format("Delete Data Name {0} Success", product));
                }
                catch (Exception ec)
                {
                    conn.Close();
                    C_Log.Print(ec.ToString());
                }
            }
            else
            {
                conn.Close();
                C_Log.Print("Delete Data Name Fail");
            }
        }
        /// <summary>
        /// Matches csSerialNumber against the stored text. Once the rewrite pass has run, the
        /// stored form is the marker plus DESEncrypt output, so a plain serial deletes nothing.
        /// </summary>
        public static void Delete_Data_New_BySN(string SN)
        {
            C_Log.Print("Delete Data SN");
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            conn.Open();
            if (Class_Login._st_Account.csEmail.Contains("@") && !string.IsNullOrEmpty(Class_Login._st_Account.csEmail))
            {
                try
                {
                    SQLiteCommand cmd = new SQLiteCommand("DELETE FROM " + "\"" + Class_Login._st_Account.csEmail.Replace("@", "_").Replace(".", "_") + "\"" + " WHERE csSerialNumber = @sn", conn);
                    cmd.Parameters.AddWithValue("@sn", SN);
                    C_Log.Print("delete1");
                    cmd.ExecuteNonQuery();
                    C_Log.Print("delete success");
                    conn.Close();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    C_Log.Print(string.Format("Delete SData Success"));
                }
                catch (Exception ec)
                {
                    conn.Close();
                    C_Log.Print(ec.ToString());
                }
            }
            else
            {
                conn.Close();
                C_Log.Print("Delete Data SN Fail");
            }
        }
        /// <summary>
        /// Removes every row whose csVisible is not '1', which is the same set Get_DB_With_Reserve
        /// lists, so listing first and deleting second clears exactly the listed rows if nothing
        /// changes in between.
        /// </summary>
        public static void Delete_Data_ByReserve()
        {
            C_Log.Print("Delete Data Reserve");
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            conn.Open();
            if (Class_Login._st_Account.csEmail.Contains("@") && !string.IsNullOrEmpty(Class_Login._st_Account.csEmail))
            {
                try
                {
                    // No parameters are needed, since the only variable part is the table name.
                    SQLiteCommand cmd = new SQLiteCommand("DELETE FROM " + "\"" + Class_Login._st_Account.csEmail.Replace("@", "_").Replace(".", "_") + "\"" + " WHERE csVisible != " + "'1'", conn);
                    C_Log.Print("delete1");
                    cmd.ExecuteNonQuery();
                    C_Log.Print("delete success");
                    conn.Close();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    C_Log.Print(string.Format("Delete SData Success"));
                }
                catch (Exception ec)
                {
                    conn.Close();
                    C_Log.Print(ec.ToString());
                }
            }
            else
            {
                conn.Close();
                C_Log.Print("Delete Data SN Fail");
            }
        }
        /// <summary>
        /// Same as Delete_Data_New_BySN, but it matches csExternalCode, which after the rewrite
        /// pass also holds the marked form.
        /// </summary>
        public static void Delete_Data_New_ByExCode(string SN)
        {
            C_Log.Print("Delete Data SN");
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            conn.Open();
            if (Class_Login._st_Account.csEmail.Contains("@") && !string.IsNullOrEmpty(Class_Login._st_Account.csEmail))
            {
                try
                {
                    SQLiteCommand cmd = new SQLiteCommand("DELETE FROM " + "\"" + Class_Login._st_Account.csEmail.Replace("@", "_").Replace(".", "_") + "\"" + " WHERE csExternalCode = @code", conn);
                    cmd.Parameters.AddWithValue("@code", SN);
                    C_Log.Print("delete1");
                    cmd.ExecuteNonQuery();
                    C_Log.Print("delete success");
                    conn.Close();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    C_Log.Print(string.Format("Delete SData Success"));
                }
                catch (Exception ec)
                {
                    conn.Close();
                    C_Log.Print(ec.ToString());
                }
            }
            else
            {
                conn.Close();
                C_Log.Print("Delete Data SN Fail");
            }
        }
        /// <summary>
        /// Deletes only rows matching both the product name and the stored serial, so a row with
        /// the same name and a different serial is kept.
        /// </summary>
        public static void Delete_AlreadyReg(string PN, string SN)
        {
            C_Log.Print("Delete Data Name");
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
            conn.Open();
            if (Class_Login._st_Account.csEmail.Contains("@") && !string.IsNullOrEmpty(Class_Login._st_Account.csEmail))
            {
                try
                {
                    SQLiteCommand cmd = new SQLiteCommand("DELETE FROM " + "\"" + Class_Login._st_Account.csEmail.Replace("@", "_").Replace(".", "_") + "\"" + " WHERE csProductName = @pn" + " AND csSerialNumber = @sn", conn);
                    cmd.Parameters.AddWithValue("@pn", PN);
                    cmd.Parameters.AddWithValue("@sn", SN);
                    cmd.ExecuteNonQuery();

                    conn.Close();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    C_Log.Print(string.Format("Delete Reg Success {0}", PN));
                }
                catch (Exception ec)
                {
                    conn.Close();
                    C_Log.Print(ec.ToString());
                }
            }
            else
            {
                conn.Close();
                C_Log.Print("Delete Data Name Fail");
            }
        }
        /// <summary>
        /// Asks sqlite_master whether a table literally named my_device exists in the ProgramData
        /// file. The per-account tables created in this class are named after emails and do not
        /// count. Any error, including a failed open, returns false.
        /// </summary>
        public static bool Check_Table_my_device()
        {
            try
            {
                bool result = false;
                SQLiteConnection conn = new SQLiteConnection("Data Source=" + Class_Login.dbPath_ProgramData); // SQLiteConnection 連接
                conn.Open();
                SQLiteCommand cmd = new SQLiteCommand("SELECT name FROM sqlite_master WHERE type = 'table' AND name = 'my_device';", conn);

                SQLiteDataReader reader = cmd.ExecuteReader();


                while (reader.Read())
                {
                    // The WHERE clause already restricts the name, so result becomes true as soon
                    // as one row comes back.
                    if (reader["name"].ToString().Equals("my_device"))
                    {
                        result = true;
                    }
                }
                conn.Close();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                return result;
            }
            catch
            {
                return false;
            }
        }
    }
}
