/*
 * A TraceListener that appends each trace message, as a line of text, to a per-day file in a Logs
 * folder under the application base directory. The file name is fixed once, in the constructor,
 * from the date at that moment. Each write override first checks Logger.EnableLog, then formats
 * through Format and appends with File.AppendAllText. Every override catches any exception and
 * prints it to the console, so a logging failure never reaches the code that traced.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Logs
{
    class FileLogerTraceListener : TraceListener
    {
        /// <summary>
        /// Stays null when logging was disabled at construction or setup failed. The object
        /// overloads check for this; the string overloads do not, and there a null path surfaces as
        /// an exception that is caught and printed.
        /// </summary>
        string m_fileName = null;

        public FileLogerTraceListener()
        {
            try
            {
                // This is checked before touching the disk, so disabling logging before the first
                // trace call means no Logs folder is created.
                if (Logger.EnableLog == false)
                {
                    return;
                }

                string strLogPath = AppDomain.CurrentDomain.BaseDirectory + "\\Logs\\";
                if (!Directory.Exists(strLogPath)) Directory.CreateDirectory(strLogPath);
                // The date is read only here, so the file name stays the same past midnight for as
                // long as this listener lives.
                m_fileName = strLogPath + string.Format("Log-{0:yyyyMMdd}.txt", DateTime.Now);
            }
            catch (Exception ex)
            {
                Console.WriteLine("ctor Error: " + ex?.ToString());
            }
        }

        public override void Write(string message)
        {
            try
            {
                if (Logger.EnableLog == false)
                {
                    return;
                }

                // Format always appends CRLF, so Write and WriteLine produce identical output.
                message = Format(message, "");
                File.AppendAllText(m_fileName, message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Write Error: " + ex?.ToString());
            }
        }

        public override void Write(object obj)
        {
            try
            {
                if (Logger.EnableLog == false)
                {
                    return;
                }

                // Returns quietly when no file name was set up, rather than letting AppendAllText
                // throw.
                if (string.IsNullOrEmpty(m_fileName))
                {
                    return;
                }

                var message = Format(obj, "");
                File.AppendAllText(m_fileName, message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Write Error: " + ex?.ToString());
            }
        }

        public override void WriteLine(object obj)
        {
            try
            {
                if (Logger.EnableLog == false)
                {
                    return;
                }

                if (string.IsNullOrEmpty(m_fileName))
                {
                    return;
                }

                var message = Format(obj, "");
                File.AppendAllText(m_fileName, message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("WriteLine Error: " + ex?.ToString());
            }
        }

        public override void WriteLine(string message)
        {
            try
            {
                if (Logger.EnableLog == false)
                {
                    return;
                }

                message = Format(message, "");
                File.AppendAllText(m_fileName, message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("WriteLine Error: " + ex?.ToString());
            }
        }

        public override void WriteLine(object obj, string category)
        {
            try
            {
                if (Logger.EnableLog == false)
                {
                    return;
                }

                // category is passed to Format, but Format ignores it, so only the object's text
                // is written.
                var message = Format(obj, category);
                File.AppendAllText(m_fileName, message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("WriteLine Error: " + ex?.ToString());
            }
        }

        public override void WriteLine(string message, string category)
        {
            try
            {
                if (Logger.EnableLog == false)
                {
                    return;
                }

                message = Format(message, category);
                File.AppendAllText(m_fileName, message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("WriteLine Error: " + ex?.ToString());
            }
        }

        /// <summary>
        /// An exception is written as its message plus stack trace, and anything else through
        /// ToString; a null obj throws here, and the calling override's catch reports it.
        /// </summary>
        string Format(object obj, string category)
        {
            StringBuilder builder = new StringBuilder();

            Exception exception = obj as Exception;
            if (exception != null)
            {
                builder.Append(exception.Message + "\r\n");
                builder.Append(exception.StackTrace + "\r\n");
            }
            else
            {
                builder.Append(obj.ToString() + "\r\n");
            }

            return builder.ToString();
        }
    }
}
