/*
 * Stores and reads file records in a SQLite file: file names with their folder paths, tags with
 * scores per file name, folders with load and import values, face entries per file, and key–value
 * settings such as the mode and a project ID. Each public method takes the database path, opens
 * its own connection, runs its statements and closes it, so no connection is shared between calls.
 * InitializeDatabase must run first to create the tables, and AddNewColumnIfNotExists must follow
 * it before anything touches the Import column of PathTable. The insert, update and delete methods
 * other than ModeChange log failures through GetErrorLogMessage and LOGPrint and try again, either
 * in a counting loop or through the thread-static depth in Retry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Data.Sqlite;
using System.IO;
using System.Globalization;


namespace DataAccess
{
    /// <summary>
    /// All members are static; the class holds no connection, and its only state is the per-thread
    /// retry depth below.
    /// </summary>
    public class DataAccess
    {
        /// <summary>
        /// Counts the Retry calls now active on the current thread. Because it is thread-static,
        /// each thread has its own count starting at zero, so retries on one thread do not use up
        /// another thread's limit.
        /// </summary>
        [ThreadStatic]
        private static int Retry_Depth;
        /// <summary>
        /// Runs a failed call again, at most five calls deep on this thread.
        /// </summary>
        private static void Retry(Action call)
        {
            // The failing method calls Retry from its catch, and a retried call that fails calls
            // Retry again, nesting. From depth 0 the first retry runs at depth 1 and the fifth at
            // depth 5; a sixth failure finds depth 5 here and returns, so one call makes at most
            // six attempts and the last failure is only logged.
            if (Retry_Depth >= 5) return;
            Retry_Depth++;
            try
            {
                call();
            }
            finally
            {
                // Decrementing in finally restores the count even when the call throws, so once
                // the outermost Retry returns, the thread is back at zero for the next independent
                // call.
                Retry_Depth--;
            }
        }
        /// <summary>
        /// Creates the five tables only where they are absent, so calling it on a file that already
        /// holds data keeps that data. PathTable is created without the Import column, which
        /// AddNewColumnIfNotExists adds. Errors are logged and not rethrown, so a caller cannot
        /// tell from the call whether the tables exist.
        /// </summary>
        public static void InitializeDatabase(string dbpath)
        {
            try
            {
                // With no Mode keyword, Microsoft.Data.Sqlite opens read-write and creates the
                // file when it is missing, so this also makes a new empty database; GetCatchData
                // opens read-only to avoid that.
                using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
                {
                    db.Open();

                    // TagTable and ImageTable have no primary or unique key, so the INSERT OR
                    // IGNORE statements on them add a row on every call; the readers drop the
                    // repeats when reading back.
                    string TagTable = "CREATE TABLE IF NOT EXISTS TagTable (ImageName TEXT , Tag TEXT NOT NULL, Score FLOAT)";
                    string ImageTable = "CREATE TABLE IF NOT EXISTS ImageTable (FileName TEXT, Path TEXT NOT NULL)";
                    // FolderPath, Temp and FileName are the keys of the other three tables, so
                    // each holds at most one row per key, and INSERT OR IGNORE with an existing
                    // key keeps the stored row.
                    string PathTable = "CREATE TABLE IF NOT EXISTS PathTable (FolderPath TEXT PRIMARY KEY UNIQUE, LoadCheck TEXT NOT NULL)";
                    string DataTable = "CREATE TABLE IF NOT EXISTS DataTable (Temp TEXT PRIMARY KEY UNIQUE, Value TEXT NOT NULL)";
                    string FaceTable = "CREATE TABLE IF NOT EXISTS FaceTable (FileName TEXT PRIMARY KEY UNIQUE, FaceID TEXT NOT NULL, FaceName TEXT)";

                    SqliteCommand tagcmd = new SqliteCommand(TagTable, db);
                    SqliteCommand imagecmd = new SqliteCommand(ImageTable, db);
                    SqliteCommand pathcmd = new SqliteCommand(PathTable, db);
                    SqliteCommand datacmd = new SqliteCommand(DataTable, db);
                    SqliteCommand facecmd = new SqliteCommand(FaceTable, db);
                    imagecmd.ExecuteReader();
                    tagcmd.ExecuteReader();
                    pathcmd.ExecuteReader();
                    datacmd.ExecuteReader();
                    facecmd.ExecuteReader();
                    db.Close();
                    // Forces a collection and waits for finalizers, so that command and reader
                    // objects created above outside using blocks are finalized before the method
                    // returns.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }

            }
            catch (Exception ex)
            {
                LOGPrint(GetErrorLogMessage("InitializeDatabase", ex));
            }
        }

        public static void AddNewColumnIfNotExists(string dbpath)
        {
            try
            {
                using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
                {
                    db.Open();

                    string columnName = "Import";

                    // 檢查欄位是否存在
                    string columnExistsQuery = "PRAGMA table_info(PathTable)";
                    bool columnExists = false;

                    using (SqliteCommand cmd = new SqliteCommand(columnExistsQuery, db))
                    {
                        using (SqliteDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                if (reader.GetString(1) == columnName)
                                {
                                    columnExists = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (!columnExists)
                    {
                        string columnNameToModify = "Import";
                        string newColumnType = "TEXT";
                        string defaultValue = "'Import'";

                        // SQLite fills the new column with the default for every existing row, so
                        // folders stored before this ran read back 'Import' as their Import value.
                        using (SqliteCommand cmd = new SqliteCommand("ALTER TABLE PathTable ADD COLUMN " + columnNameToModify + " " + newColumnType + " DEFAULT " + defaultValue, db))
                        {
                            cmd.ExecuteReader();
                        }
                    }

                    db.Close();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
            }
            catch (Exception ex)
            {
                LOGPrint(GetErrorLogMessage("AddNewColumnIfNotExists", ex));
            }
        }


        /// <summary>
        /// Maps each folder to a two-element list: index 0 is LoadCheck and index 1 is Import, so a
        /// row ("D:\Pics", "1", "Import") gives PathDic["D:\Pics"] = ["1", "Import"]. Any error
        /// returns null, not an empty map, including a missing Import column when
        /// AddNewColumnIfNotExists has not run.
        /// </summary>
        public static Dictionary<string,List<string>> LoadFolderPath(string dbpath)
        {
            try
            {
                Dictionary<string,List<string>> PathDic = new Dictionary<string, List<string>>();
                // Dictionary : FolderPath / Path_CHeck
                using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
                {
                    db.Open();
                    string selectCommandText = "SELECT * FROM PathTable";
                    SqliteCommand command = new SqliteCommand();
                    command.Connection = db;
                    command.CommandText = selectCommandText;
                    SqliteDataReader query = command.ExecuteReader();

                        while (query.Read())
                        {
                            string FolderPath = query["FolderPath"].ToString();
                            string Path_Check = query["LoadCheck"].ToString();
                            string Path_Import= query["Import"].ToString();

                            List<string> Temp_List = new List<string>
                            {
                                Path_Check,
                                Path_Import

                            };

                            PathDic.Add(FolderPath, Temp_List);
                        }

                    db.Close();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                return PathDic;
            }
            catch (Exception ex)
            {
                LOGPrint(GetErrorLogMessage("LoadFolderPath", ex));
                return null; 
            }
        }

        /// <summary>
        /// Deletes the file, tag and folder tables and recreates them empty through
        /// InitializeDatabase; DataTable and FaceTable, with the settings and faces, are kept.
        /// SQLite matches table names without regard to case, so IMAGETABLE names ImageTable.
        /// Nothing is caught: if a table is missing, its DROP throws, and the remaining drops and
        /// the re-creation are skipped.
        /// </summary>
        public static void DropDataBase(string dbpath)
        {
            using (SqliteConnection db = new SqliteConnection("Filename="+ dbpath))
            {
                db.Open();

                string dropCommandTextImage = "DROP TABLE IMAGETABLE";
                string dropCommandTextTag = "DROP TABLE TagTable";
                string dropCommandTextPath = "DROP TABLE PathTable";

                SqliteCommand dropCMDI = new SqliteCommand(dropCommandTextImage, db);
                SqliteCommand dropCMDT = new SqliteCommand(dropCommandTextTag, db);
                SqliteCommand dropCMDP = new SqliteCommand(dropCommandTextPath, db);
                dropCMDI.ExecuteReader();
                dropCMDT.ExecuteReader();
                dropCMDP.ExecuteReader();

                db.Close();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            // The recreated PathTable has no Import column, so AddNewColumnIfNotExists must be
            // called again before folders are stored or loaded.
            InitializeDatabase(dbpath);
        }

        //獲取所有資訊
        //key : path+"?"+FileName
        //value :path
        public static Dictionary<string,string> ImageTableGetData(string dbpath)
        {
            // Joining folder and name gives one entry per file, even when the same name sits in
            // two folders. Path "D:\a" and FileName "x.jpg" give key "D:\a?x.jpg" with value
            // "D:\a".
            Dictionary<string, string> Dict = new Dictionary<string, string>();

            using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
            {
                db.Open();
                string selectCommandText = "SELECT * FROM ImageTable";
                SqliteCommand command = new SqliteCommand();
                command.Connection = db;
                command.CommandText = selectCommandText;

                SqliteDataReader query = command.ExecuteReader();

                while (query.Read())//如果有查詢到就是有
                {
                    // A NULL FileName reads as "", because the reader returns DBNull for NULL and
                    // DBNull.ToString returns an empty string.
                    string Filename = query["FileName"].ToString();
                    string Path = query["Path"].ToString();
                    

                    try
                    {
                        // A pair stored twice in ImageTable yields the same key twice; Add throws
                        // on the second and the empty catch drops it, leaving one entry per pair.
                        Dict.Add(Path + "?" + Filename, Path);
                    }
                    catch 
                    {

                    }
                }
                db.Close();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            return Dict;
        }

        /// <summary>
        /// Returns the distinct tags of one file name in first-seen order. Only ImageName is
        /// matched, so tags stored for a file of the same name in another folder are included. A
        /// null FileName is searched as "".
        /// </summary>
        public static List<string> TagTableGetData(string dbpath, string FileName)
        {
            List<string> TKeyList = new List<string>();


            using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
            {
                db.Open();
                string selectCommandText = "SELECT * FROM TagTable WHERE ImageName = @ImageName";
                SqliteCommand command = new SqliteCommand();
                command.Connection = db;
                command.CommandText = selectCommandText;
                command.Parameters.AddWithValue("@ImageName", FileName ?? "");

                SqliteDataReader query = command.ExecuteReader();

                while (query.Read())//如果有查詢到就是有
                {
                    string Tag = query["Tag"].ToString();
                    float Score = query.GetFloat(query.GetOrdinal("Score"));

                    // Exists scans the whole list, costing O(n) per row; it keeps one copy of each
                    // tag because TagTable can hold repeated (ImageName, Tag) rows.
                    if (!TKeyList.Exists(m => m == Tag))
                    {
                        TKeyList.Add(Tag);
                    }

                }
                db.Close();
            }

            GC.Collect();
            GC.WaitForPendingFinalizers();

            return TKeyList;
        }

        //人臉資訊
        public static Dictionary<string, string> FaceTableGetData(string dbpath, string FileName)
        {
            // Maps FaceName to FaceID for one file. FileName is FaceTable's primary key, so at
            // most one row matches and the map has zero or one entry, and a NULL FaceName becomes
            // the key "".
            Dictionary<string, string> Re_Dic = new Dictionary<string, string>();


            using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
            {
                db.Open();
                string selectCommandText = "SELECT * FROM FaceTable WHERE FileName = @FileName";
                SqliteCommand command = new SqliteCommand();
                command.Connection = db;
                command.CommandText = selectCommandText;
                command.Parameters.AddWithValue("@FileName", FileName ?? "");

                SqliteDataReader query = command.ExecuteReader();

                while (query.Read())//如果有查詢到就是有
                {
                    string FaceID = query["FaceID"].ToString();
                    string Name = query["FaceName"].ToString();

                    Re_Dic.Add(Name, FaceID);


                }
                db.Close();

            }

            GC.Collect();
            GC.WaitForPendingFinalizers();
            return Re_Dic;
        }

        /// <summary>
        /// Reads the Value stored under the key 'Mode', which StorgeModeTable sets and ModeChange
        /// changes. Temp is the primary key, so at most one row matches, and "" comes back when
        /// none does. Nothing is caught, so a missing DataTable throws to the caller.
        /// </summary>
        public static string GetCurrentMode(string dbpath)
        {
            string Mode = "";
            using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
            {
                db.Open();
                string selectCommandText = "SELECT * FROM DataTable WHERE Temp = 'Mode'";
                SqliteCommand command = new SqliteCommand();
                command.Connection = db;
                command.CommandText = selectCommandText;

                SqliteDataReader query = command.ExecuteReader();

                while (query.Read())//如果有查詢到就是有
                {
                    Mode =  query["Value"].ToString();


                }
                db.Close();

            }

            GC.Collect();
            GC.WaitForPendingFinalizers();
            return Mode;
        }

        /// <summary>
        /// Reads the Value under the key 'ProjectID' in the same way as GetCurrentMode, returning
        /// "" while that row is absent.
        /// </summary>
        public static string GetProjectID(string dbpath)
        {
            string Project_ID = "";
            using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
            {
                db.Open();
                //增加ProjectID ，用來判斷資料庫是否已經完全被建立好。
                string selectCommandText = "SELECT * FROM DataTable WHERE Temp = 'ProjectID'";
                SqliteCommand command = new SqliteCommand();
                command.Connection = db;
                command.CommandText = selectCommandText;

                SqliteDataReader query = command.ExecuteReader();

                while (query.Read())//如果有查詢到就是有
                {
                    Project_ID = query["Value"].ToString();


                }
                db.Close();

            }

            GC.Collect();
            GC.WaitForPendingFinalizers();
            return Project_ID;
        }


        //Path
        //CheckVaule : 是否選取該Path
        public static void PathUpdate(string dbpath, string FolderPath, string LoadCheck,string Import)
        {
            // Changes LoadCheck and Import of a stored folder only. An unknown FolderPath matches
            // no row and nothing is added, so StorgePathtable must have stored the folder first.
            // On failure the whole call is repeated through Retry.
            try
            {
                using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
                {
                    db.Open();


                    SqliteCommand cmd = new SqliteCommand
                    {
                        Connection = db,
                        CommandText = "UPDATE PathTable SET LoadCheck = @LoadCheck, Import = @Import WHERE FolderPath = @FolderPath;"
                    };
                    cmd.Parameters.AddWithValue("@LoadCheck", LoadCheck);
                    cmd.Parameters.AddWithValue("@Import", Import);
                    cmd.Parameters.AddWithValue("@FolderPath", FolderPath);
                    cmd.ExecuteReader();
                    db.Close();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
            }
            catch (Exception e)
            {
                LOGPrint(GetErrorLogMessage("PathUpdate", e));
                ///關閉資料庫
                using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
                {
                    db.Close();
                }
                ///重新呼叫
                Retry(() => PathUpdate(dbpath, FolderPath, LoadCheck, Import));
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
        /// <summary>
        /// Adds a (FileName, Path) row. With no unique key on ImageTable, OR IGNORE skips nothing
        /// here, so storing the same pair twice gives two rows. Null arguments are stored as "".
        /// </summary>
        public static void StorgeImageTable(string dbpath, string FileName, string FilePath)
        {
            try
            {
                using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
                {
                    db.Open();

                    SqliteCommand insertCommand = new SqliteCommand();

                    insertCommand.Connection = db;

                    insertCommand.CommandText = "INSERT OR IGNORE INTO ImageTable (FileName, Path) VALUES (@FileName, @Path);";
                    insertCommand.Parameters.AddWithValue("@FileName", FileName ?? "");
                    insertCommand.Parameters.AddWithValue("@Path", FilePath ?? "");

                    insertCommand.ExecuteReader();

                    db.Close();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
            }
            catch (Exception e)
            {
                LOGPrint(GetErrorLogMessage("StorgeImageTable", e));
                ///關閉資料庫
                using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
                {
                    db.Close();
                }
                ///重新呼叫
                Retry(() => StorgeImageTable(dbpath, FileName,FilePath));
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Stores a setting under key Temp only while that key is new; ModeChange is the way to
        /// change it. Storing ('Mode', 'A') and then ('Mode', 'B') leaves 'A'.
        /// </summary>
        public static void StorgeModeTable(string dbpath, string Temp, string Mode)
        {
            try
            {
                using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
                {
                    db.Open();
                        SqliteCommand insertCommand = new SqliteCommand();

                        insertCommand.Connection = db;

                        insertCommand.CommandText = "INSERT OR IGNORE INTO DataTable (Temp, Value) VALUES (@Temp, @Value);";
                        insertCommand.Parameters.AddWithValue("@Temp", Temp ?? "");
                        insertCommand.Parameters.AddWithValue("@Value", Mode ?? "");

                        insertCommand.ExecuteReader();

                    db.Close();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
            }
            catch (Exception e)
            {
                LOGPrint(GetErrorLogMessage("StorgeModeTable", e));
                ///關閉資料庫
                using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
                {
                    db.Close();
                }
                ///重新呼叫
                Retry(() => StorgeModeTable(dbpath, Temp,Mode));
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }



        /// <summary>
        /// Adds one tag row for a file name. Each call adds a row even when that tag is already
        /// stored, since TagTable has no unique key; TagTableGetData drops the repeats.
        /// </summary>
        public static void StorgeTagtable( string dbpath, string Filename, string tagname, float score)
        {
            try
            {
                using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
                {
                    db.Open();
                    using (SqliteCommand insertCommand = new SqliteCommand())
                    {
                        insertCommand.Connection = db;
                        // Score is bound as invariant-culture text. The FLOAT column stores it as a
                        // number when the text parses as one.
                        insertCommand.CommandText = "INSERT OR IGNORE INTO TagTable (ImageName, Tag, Score) VALUES (@ImageName, @Tag, @Score);";
                        insertCommand.Parameters.AddWithValue("@ImageName", Filename ?? "");
                        insertCommand.Parameters.AddWithValue("@Tag", tagname ?? "");
                        insertCommand.Parameters.AddWithValue("@Score", score.ToString(CultureInfo.InvariantCulture));
                        insertCommand.ExecuteReader();
                    }
                    db.Close();
                }
            }
            catch (Exception e)
            {
                LOGPrint(GetErrorLogMessage("StorgeTagtable", e));
                ///關閉資料庫
                using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
                {
                    db.Close();
                }
                ///重新呼叫
                Retry(() => StorgeTagtable( dbpath, Filename, tagname, score));
            }
            // These run after a success and after a logged failure with its nested retries, so
            // they run once per attempt.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Tries the delete until one attempt succeeds or six have failed. Try_Limit counts
        /// failures from 0 and each failure adds 1, while success sets it to 6 to leave the loop.
        /// After failures at 0 through 5 it reaches 6 and the loop ends; nothing is thrown to the
        /// caller.
        /// </summary>
        public static void RemoveImageTable(string dbpath, string FileName, string FilePath)
        {
            int Try_Limit = 0;
            while (Try_Limit <= 5)
            {
                try
                {
                    using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
                    {
                        db.Open();
                        SqliteCommand deleteCommand = new SqliteCommand
                        {
                            Connection = db,
                            CommandText = "DELETE FROM ImageTable WHERE FileName=@FileName AND Path=@Path;"
                        };
                        deleteCommand.Parameters.AddWithValue("@FileName", FileName ?? "");
                        deleteCommand.Parameters.AddWithValue("@Path", FilePath ?? "");
                        // Only the row of this name in this folder goes; files with the same name
                        // in other folders keep theirs.
                        deleteCommand.ExecuteReader();
                        db.Close();
                    }
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    Try_Limit = 6;
                }
                catch (Exception ex)
                {
                    LOGPrint(GetErrorLogMessage("RemoveImageTable", ex));

                    Try_Limit += 1;

                }
            }
        }
        /// <summary>
        /// Deletes every row of this tag for this file name, repeats included, with the same
        /// six-attempt loop as RemoveImageTable. Tags are matched by file name only, so the tag
        /// also goes for files of the same name in other folders.
        /// </summary>
        public static void RemoveTagTable(string dbpath, string FileName, string tag)
        {
            int Try_Limit = 0;
            while (Try_Limit <= 5)
            {
                try
                {
                    using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
                    {
                        db.Open();
                        SqliteCommand deleteCommand1 = new SqliteCommand();
                        deleteCommand1.Connection = db;
                        deleteCommand1.CommandText = "DELETE FROM TagTable WHERE ImageName=@ImageName AND Tag=@Tag;";
                        deleteCommand1.Parameters.AddWithValue("@ImageName", FileName ?? "");
                        deleteCommand1.Parameters.AddWithValue("@Tag", tag ?? "");
                        deleteCommand1.ExecuteReader();
                        db.Close();
                    }
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    Try_Limit = 6;

                }
                catch (Exception ex)
                {
                    LOGPrint(GetErrorLogMessage("RemoveTagTable", ex));

                    Try_Limit += 1;

                }
            }
        }

        /// <summary>
        /// Deletes the folder's PathTable row only; ImageTable rows whose Path is this folder stay.
        /// It uses the same six-attempt loop.
        /// </summary>
        public static void RemovePathTable(string dbpath, string FolderPath)
        {
            int Try_Limit = 0;
            while (Try_Limit <= 5)
            {
                try
                {
                    using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
                    {
                        db.Open();
                        SqliteCommand deleteCommand3 = new SqliteCommand
                        {
                            Connection = db,
                            CommandText = "DELETE FROM PathTable WHERE FolderPath=@FolderPath;"
                        };
                        deleteCommand3.Parameters.AddWithValue("@FolderPath", FolderPath ?? "");
                        deleteCommand3.ExecuteReader();

                        db.Close();
                    }
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    Try_Limit = 6;

                }
                catch (Exception ex)
                {
                    LOGPrint(GetErrorLogMessage("RemovePathTable", ex));

                    Try_Limit += 1;

                }
            }
        }

        /// <summary>
        /// Sets Path on every ImageTable row with this FileName, whatever folder it is in now, so
        /// all same-named entries end up under FilePath. RemoveImageTable and ImageNameUpdate match
        /// the name and the folder together.
        /// </summary>
        public static void ImageDetailUpdate(string dbpath, string FileName, string FilePath)
        {
            int Try_Limit = 0;
            while (Try_Limit <= 5)
            {
                try
                {
                    using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
                    {
                        db.Open();
                        SqliteCommand updateCommand = new SqliteCommand();
                        updateCommand.Connection = db;
                        updateCommand.CommandText = "UPDATE ImageTable SET Path = @Path WHERE FileName = @FileName;";
                        updateCommand.Parameters.AddWithValue("@Path", FilePath ?? "");
                        updateCommand.Parameters.AddWithValue("@FileName", FileName ?? "");
                        updateCommand.ExecuteReader();
                        db.Close();
                    }

                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    Try_Limit = 6;

                }
                catch (Exception ex)
                {
                    LOGPrint(GetErrorLogMessage("ImageDetailUpdate", ex));
                    Try_Limit += 1;
                }

            }
        }

        /// <summary>
        /// Renames only the entry in FilePath, with the same six-attempt loop. Tags in TagTable
        /// under the old name are not moved, so TagTableGetData with the new name does not find
        /// them.
        /// </summary>
        public static void ImageNameUpdate(string dbpath, string FileName, string NewFileName, string FilePath)
        {
            int Try_Limit = 0;
            while (Try_Limit <= 5)
            {
                try
                {
                    using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
                    {
                        db.Open();
                        SqliteCommand updateCommand = new SqliteCommand();
                        updateCommand.Connection = db;

                        updateCommand.CommandText = "UPDATE ImageTable SET FileName = @NewFileName WHERE FileName = @FileName AND Path=@Path;";
                        updateCommand.Parameters.AddWithValue("@NewFileName", NewFileName ?? "");
                        updateCommand.Parameters.AddWithValue("@FileName", FileName ?? "");
                        updateCommand.Parameters.AddWithValue("@Path", FilePath ?? "");
                        updateCommand.ExecuteReader();
                        db.Close();
                    }

                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    Try_Limit = 6;

                }
                catch (Exception ex)
                {
                    LOGPrint(GetErrorLogMessage("ImageDetailUpdate", ex));
                    Try_Limit += 1;
                }

            }

        }

        //切換狀態
        public static void ModeChange (string dbpath,string Temp ,string Mode)
        {
            // Updates the Value of a stored key only; a key that StorgeModeTable never stored
            // matches no row and is not added. Nothing is caught or retried, so failures reach the
            // caller.
            using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
            {
                db.Open();
                SqliteCommand updateCommand = new SqliteCommand();
                updateCommand.Connection = db;

                updateCommand.CommandText = "UPDATE DataTable SET Value = @Value WHERE Temp = @Temp;";
                updateCommand.Parameters.AddWithValue("@Value", Mode ?? "");
                updateCommand.Parameters.AddWithValue("@Temp", Temp ?? "");
                updateCommand.ExecuteReader();
                db.Close();
            }

            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        //增加Pathtable Path屬性
        public static void StorgePathtable(string dbpath, string FolderPath, string Loadcheck,string Import)
        {
            // Null arguments are stored as "", so a null FolderPath becomes the key "", and later
            // null folders are ignored as duplicates of it.
            try
            {
                using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
                {
                    db.Open();
                    using (SqliteCommand insertCommand = new SqliteCommand())
                    {
                        insertCommand.Connection = db;

                        // An existing FolderPath is left unchanged, including its LoadCheck and
                        // Import. Use PathUpdate to change them. Import must exist as a column, or
                        // this throws; the call is then retried at most five times.
                        insertCommand.CommandText = "INSERT OR IGNORE INTO PathTable (FolderPath, LoadCheck, Import) VALUES (@FolderPath, @LoadCheck, @Import);";
                        insertCommand.Parameters.AddWithValue("@FolderPath", FolderPath ?? "");
                        insertCommand.Parameters.AddWithValue("@LoadCheck", Loadcheck ?? "");
                        insertCommand.Parameters.AddWithValue("@Import", Import ?? "");
                        insertCommand.ExecuteReader();
                    }
                    db.Close();
                }
            }
            catch (Exception e)
            {
                LOGPrint(GetErrorLogMessage("StorgePathtable", e));
                ///關閉資料庫
                using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
                {
                    db.Close();
                }
                ///重新呼叫
                Retry(() => StorgePathtable(dbpath, FolderPath, Loadcheck, Import));
            }
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Returns each file name once across all folders, in first-seen order. Rows (x.jpg, D:\a),
        /// (x.jpg, D:\b) and (y.jpg, D:\a) give [x.jpg, y.jpg]. The folder is dropped, so
        /// ImageTableGetData is needed where it matters.
        /// </summary>
        public static List<string> GetImageNameList(string dbpath)
        {
            List<string> ImageNameList = new List<string>();
            using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath))
            {
                db.Open();
                string selectCommandText = "SELECT * FROM ImageTable";
                SqliteCommand command = new SqliteCommand();
                command.Connection = db;
                command.CommandText = selectCommandText;

                SqliteDataReader query = command.ExecuteReader();

                while (query.Read())//如果有查詢到就是有
                {
                    string Filename = query["FileName"].ToString();
                    if (!ImageNameList.Exists(m => m == Filename))
                    {
                        ImageNameList.Add(Filename);
                    }
                }

                db.Close();

                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            return ImageNameList;

        }

        /// <summary>
        /// Reads the value a cache database file holds for the UI (the Value of the first row of
        /// its DataTable). The file is opened read-only, so a missing file is not created; a
        /// missing file, table or row gives "".
        /// </summary>
        public static string GetCatchData(string dbpath)
        {
            // This stays "" when ExecuteScalar returns null because no row exists, and when an
            // exception is logged.
            string Value = "";
            try
            {
                using (SqliteConnection db = new SqliteConnection("Filename=" + dbpath + ";Mode=ReadOnly"))
                {
                    db.Open();
                    // LIMIT 1 without ORDER BY takes whichever row SQLite returns first, so this
                    // reads one particular setting only when DataTable holds a single row.
                    using (SqliteCommand command = new SqliteCommand("SELECT Value FROM DataTable LIMIT 1", db))
                    {
                        object result = command.ExecuteScalar();
                        if (result != null)
                        {
                            Value = result.ToString();
                        }
                    }
                    db.Close();
                }
            }
            catch (Exception ex)
            {
                LOGPrint(GetErrorLogMessage("GetCatchData", ex));
            }
            GC.Collect();
            GC.WaitForPendingFinalizers();
            return Value;
        }

        /// <summary>
        /// Builds a block with the function name, inner exception, source and message, each on its
        /// own tab-indented line. A null InnerException or Source adds nothing after its label.
        /// ("PathUpdate", ex) with message "locked" and no inner exception gives "[ ERROR ]",
        /// "Function : PathUpdate", "InnerException : ", "Source : …" and "Message : locked".
        /// </summary>
        public static string GetErrorLogMessage(string functionName, Exception ex)
        {
            return "\n\n\t[ "
                 + "ERROR" + " ]"
                 + "\n\t"
                 + "Function" + " : " + functionName
                 + string.Format("\n\t{0}", "InnerException" + " : " + ex.InnerException)
                 + "\n\t" + "Source" + " : " + ex.Source
                 + "\n\t" + "Message" + " : " + ex.Message + "\n";
        }

        /// <summary>
        /// Appends a timestamped entry to a text file under the machine's common application data
        /// folder. The file name carries the date, so each day starts a new file. Every file error
        /// is swallowed, so logging never throws back into the data methods; if the folder does not
        /// exist, AppendText throws and the entry is dropped.
        /// </summary>
        public static void LOGPrint(string In_LogContent)
        {
            string LOG_PATH_ERROR = Path.Combine(
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    "PELRAVEL", "PELRAVEL Center", "Smart Image Finder"),
                $"Smart Image Finder_{DateTime.Now:yyyy_MM_dd}.txt");

            // 确保日志内容不为空或空字符串
            if (!string.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    FileInfo fileInfo = new FileInfo(LOG_PATH_ERROR);
                    if (File.Exists(LOG_PATH_ERROR))
                    {
                        // 5242880 bytes is 5 × 1024 × 1024. When the day's file grows past it, the
                        // file is deleted and the entry below starts a new one, so that day's
                        // earlier entries are gone.
                        if (fileInfo.Length > 5242880) //文件大小大于5MB时删除旧文件
                        {
                            File.Delete(LOG_PATH_ERROR);
                        }
                    }

                    // Each call opens, appends and closes the file, so no handle stays open
                    // between entries.
                    using (TextWriter w = TextWriter.Synchronized(File.AppendText(LOG_PATH_ERROR)))
                    {
                        // Each entry starts with a separator line, then the local time as
                        // month-day-year hours:minutes:seconds and a [ DataBase ] tag, followed
                        // directly by the block from GetErrorLogMessage, which begins with blank
                        // lines.
                        w.WriteLine("___________________________________________________________________________________________________________________\n"
                            + $"{DateTime.Now:MM-dd-yyyy HH:mm:ss} | [ DataBase ]{In_LogContent}");
                    }
                }
                catch
                {
                    // 忽略任何文件操作时发生的异常
                }
            }
        }


    }
}
