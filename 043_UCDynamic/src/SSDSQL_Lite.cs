/*
 * Keeps disk backup records in a local SQLite file under ProgramData. CreateDB makes the folder
 * and, for a new file, the BackupInfo table. InsertData runs a statement built by the caller, and
 * QueryData runs a caller-built query and maps each row to a BackupInfo_ViewModel. Every method
 * opens its own connection from the shared dbPath and closes it before returning. Errors are
 * written to C_Log instead of being thrown, so callers see a failure only as a missing effect or a
 * short list.
 */
using static UC_Dynamic.DataCenter;
using Microsoft.Data.Sqlite;
using ixleRex;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;

namespace UC_Dynamic
{
    public static class SSDSQL_Lite
    {
        /// <summary>
        /// Built by plain concatenation, so Path_ProgramData must end in a path separator for the
        /// file to land inside that folder.
        /// </summary>
        static readonly string dbPath = PlatformInfo.Path_ProgramData + @"PELRAVEL Center\System Diagnosis\SSD_BackupInfo.db";

        public static void CreateDB()
        {
            try
            {
                if (!Directory.Exists(PlatformInfo.Path_ProgramData + @"PELRAVEL Center\System Diagnosis"))
                {
                    Directory.CreateDirectory(PlatformInfo.Path_ProgramData + @"PELRAVEL Center\System Diagnosis");

                }
                // Only a missing file triggers setup, and opening the connection is what makes
                // SQLite create the empty file. An existing file is left as it is, whether or not
                // it already holds the table.
                if (!File.Exists(dbPath))
                {
                    DbConnection conn = new SqliteConnection("data source=" + dbPath);
                    conn.Open();
                    // CreateTable opens a second connection of its own to the file just created.
                    CreateTable();
                    conn.Close();
                }
            }
            catch (Exception e)
            {
                C_Log.Print("CreateDB:" + e.Message.ToString());
            }
        }

        /// <summary>
        /// There is no IF NOT EXISTS clause, so a second call on the same file fails with a
        /// table-exists error that is logged and swallowed.
        /// </summary>
        public static void CreateTable()
        {
            var conn = new SqliteConnection("data source=" + dbPath);
            conn.Open();

            try
            {
                new SqliteCommand
                {
                    Connection = conn,
                    CommandText = $@"CREATE TABLE BackupInfo(FileName nvarchar(50),
                                                            FilePath nvarchar(100),
                                                            FileCreateTime char(14),
                                                            DiskModelName varchar(30),
                                                            DiverMap varchar(30),
                                                            DiskTotalSize_MB int)"
                }.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                C_Log.Print("CreateTable:" + e.Message.ToString());
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }
        /// <summary>
        /// Runs whatever statement text it is given as a non-query, so the name does not limit it
        /// to inserts; a failure is only logged.
        /// </summary>
        public static void InsertData(string str_SQLCommand)
        {
            var conn = new SqliteConnection("data source=" + dbPath);

            try
            {
                conn.Open();

                new SqliteCommand
                {
                    Connection = conn,
                    CommandText = $@"{str_SQLCommand}"
                }.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                C_Log.Print("InsertData:" + e.Message.ToString());
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }
        public static List<BackupInfo_ViewModel> QueryData(string str_SQLCommand)
        {
            List<BackupInfo_ViewModel> List_LogData = new List<BackupInfo_ViewModel>();
            var conn = new SqliteConnection("data source=" + dbPath);

            try
            {
                conn.Open();

                SqliteDataReader reader = new SqliteCommand
                {
                    Connection = conn,
                    CommandText = $@"{str_SQLCommand}"
                }.ExecuteReader();

                // The query must return columns with exactly these names, including DiverMap. A
                // row that fails to map is dropped silently and later rows are still read, for
                // example when a column is missing or when Convert.ToInt32 cannot cast a NULL
                // DiskTotalSize_MB.
                while (reader.Read())
                {
                    try
                    {
                        List_LogData.Add(new BackupInfo_ViewModel
                        {
                            ImageFileName = reader["FileName"].ToString(),
                            ImageFilePath = reader["FilePath"].ToString(),
                            ImageFileCreateTime = reader["FileCreateTime"].ToString(),
                            SourceModelName = reader["DiskModelName"].ToString(),
                            SourceDriverMap = reader["DiverMap"].ToString(),
                            SourceTotalSize_MB = Convert.ToInt32(reader["DiskTotalSize_MB"])
                        });
                    }
                    catch { }
                }
            }
            catch (Exception e)
            {
                C_Log.Print("QueryData:" + e.Message.ToString());
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }

            // Never null: if opening or querying fails, it returns the rows mapped before the
            // error, possibly none.
            return List_LogData;
        }
    }
}
