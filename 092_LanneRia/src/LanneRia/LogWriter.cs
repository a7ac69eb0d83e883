/*
 * Appends one line per call, local time, a tab and the given text, to the named file in the
 * application's base directory.
 */
using System;
using System.IO;

namespace LanneRia
{
    internal class LogWriter
    {
        private string FileName = "";

        public LogWriter(string _FileName)
        {
            FileName = _FileName;
        }

        public void Log_Write(string writeData)
        {
            File.AppendAllText(string.Concat(AppDomain.CurrentDomain.BaseDirectory, FileName), string.Concat(DateTime.Now.ToString(), "\t", writeData, Environment.NewLine));
        }
    }
}
