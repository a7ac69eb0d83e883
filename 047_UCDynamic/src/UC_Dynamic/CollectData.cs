/*
 * Keeps running totals of comma-separated counts in one text file under DataCenter.RecordDataPath.
 * The file holds a date, a '|', the counts and a closing '|'. RecordData creates the folder if
 * needed. It then either starts the file with today's date or adds the new counts, position by
 * position, to the stored ones and rewrites the whole file. A failed write is retried once after
 * deleting the file. SendData returns false and touches no state.
 */
using System;
using System.IO;
using System.Threading;

namespace UC_Dynamic
{
    class CollectData
    {
        /// <summary>
        /// 累計記錄各項計數資料
        /// </summary>
        /// <param name="CountData">以逗號分隔的計數資料</param>
        public static void RecordData(string CountData)
        {
            string aTempString = "";
            if (!Directory.Exists(DataCenter.RecordDataPath))
            {
                Directory.CreateDirectory(DataCenter.RecordDataPath);
            }
            if (File.Exists(DataCenter.RecordDataPath + DataCenter.FileName))
            {
                string[] aSpliteString = File.ReadAllText(DataCenter.RecordDataPath + DataCenter.FileName).Split('|');
                // Only segments 0 and 1 are used, so anything after them is dropped from the
                // rewrite. That includes the empty segment that follows the closing '|'.
                for (int i = 0; i < aSpliteString.Length; i++)
                {
                    if (i == 0)
                    {
                        // An empty date segment becomes today's date in the current culture's
                        // short format. An existing date is kept, so the file keeps its first date
                        // however many days pass.
                        if (string.IsNullOrEmpty(aSpliteString[i]))
                        {
                            aTempString = aTempString + DateTime.Today.ToShortDateString() + "|";
                        }
                        else
                        {
                            aTempString = aSpliteString[i] + "|";
                        }
                    }
                    else if (i == 1)
                    {
                        // Example: stored '3,4,' plus CountData '1,2' gives 4 and 6, written as
                        // '4,6,'. The loop runs over CountData's entries. A value that is not a
                        // whole number makes Convert.ToInt32 throw out of this method, since the
                        // read and the parsing are outside any try.
                        string[] aSpliteString2 = aSpliteString[1].Split(',');
                        string[] aSpliteString3 = CountData.Split(',');
                        string aTempString2 = "";
                        for (int j = 0; j < aSpliteString3.Length; j++)
                        {
                            int aToday = Convert.ToInt32(aSpliteString2[j].Trim());
                            int aExistence = Convert.ToInt32(aSpliteString3[j].Trim());

                            aToday += aExistence;
                            aTempString2 = aTempString2 + aToday.ToString() + ",";
                        }
                        aTempString = aTempString + aTempString2 + "|";
                    }
                }
                // On a failed write the error is logged and the file deleted, then written again
                // after a 100 ms pause. A second failure is swallowed, which can leave the file
                // deleted and this call's counts lost.
                try
                {
                    File.WriteAllText(DataCenter.RecordDataPath + DataCenter.FileName, aTempString);
                }
                catch (Exception Ex)
                {
                    ixleRex.C_Log.Print("WriteAllText exception file: " + DataCenter.RecordDataPath + DataCenter.FileName);
                    if (File.Exists(DataCenter.RecordDataPath + DataCenter.FileName))
                    {
                        try
                        {
                            File.Delete(DataCenter.RecordDataPath + DataCenter.FileName);
                            Thread.Sleep(100);
                            File.WriteAllText(DataCenter.RecordDataPath + DataCenter.FileName, aTempString);
                            ixleRex.C_Log.Print("WriteAllText exception file rewrite successfully");
                        }
                        catch { }
                    }
                }
            }
            else
            {
                // On the first record CountData is stored as given, without the trailing comma
                // that merged totals always get.
                aTempString = DateTime.Today.ToShortDateString() + "|" + CountData + "|";
                try
                {
                    File.WriteAllText(DataCenter.RecordDataPath + DataCenter.FileName, aTempString);

                }
                catch (Exception Ex)
                {
                    ixleRex.C_Log.Print("WriteAllText exception file: " + DataCenter.RecordDataPath + DataCenter.FileName);
                    if (File.Exists(DataCenter.RecordDataPath + DataCenter.FileName))
                    {
                        try
                        {
                            File.Delete(DataCenter.RecordDataPath + DataCenter.FileName);
                            Thread.Sleep(100);
                            File.WriteAllText(DataCenter.RecordDataPath + DataCenter.FileName, aTempString);
                            ixleRex.C_Log.Print("WriteAllText exception file rewrite successfully");
                        }
                        catch { }
                    }
                }
            }
        }

        public static bool SendData()
        {
            return false;
        }

    }
}
