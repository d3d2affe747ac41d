/*
 * Writes diagnostic text to files beside the executable and keeps an in-memory list of status
 * messages. Log lines go to one file per process, clientlogs\<dd-MM-yyyy>\<HHmmss>.log, named once
 * at type initialization from the start time; response dumps go under Response instead. Each write
 * opens the file in append mode, writes ASCII bytes and closes it inside a lock on one shared
 * object, because the stream, buffer and line are static fields shared by all writers.
 * Log(Exception) flattens an exception and its inner exceptions into text for WriteLog(string),
 * and UpdateStatusMessage records a message and raises StatusChangeEvent.
 */
using System;
using System.Data;
using System.IO;
using System.Text;

namespace Reports.Logs
{
    /// <summary>
    /// Text of a status update, together with the local time at which it was created.
    /// </summary>
    public class StatusMessage
    {
        string _sMessage;
        DateTime _dMessageDateTime;
        public StatusMessage(string str)
        {
            _sMessage = str;
            _dMessageDateTime = DateTime.Now;
        }
        public string Message
        {
            get { return _sMessage; }
        }
        public DateTime MessageDateTime
        {
            get { return _dMessageDateTime; }
        }
    }

    public class StatusChangeEventArgs : EventArgs
    {
        private StatusMessage _cMsg;
        public StatusChangeEventArgs(StatusMessage msg)
        {
            _cMsg = msg;
        }
        public StatusMessage Message
        {
            get { return _cMsg; }
        }
    }

    public static class LogWriter
    {
        public delegate void StatusChangeEventHandler(StatusChangeEventArgs e);
        public static event StatusChangeEventHandler StatusChangeEvent;
        /// <summary>
        /// Guards fs, bt and sLine: two writers sharing them unlocked could write one another's
        /// line or close one another's stream.
        /// </summary>
        private static readonly Object _syncObject;
        private static string vsLogFileName;
        private static FileStream fs;
        private static byte[] bt;
        private static string sLine;
        /// <summary>
        /// Every status message in the order it arrived; this class only adds to it.
        /// </summary>
        public static System.Collections.Generic.List<StatusMessage> Messages;

        static LogWriter()
        {
            _syncObject = new Object();

            Messages = new System.Collections.Generic.List<StatusMessage>();

            // Computed once, so a run that continues past midnight keeps writing to the file and
            // date folder of its start.
            vsLogFileName = GetLogFileName();

        }

        static string GetLogFileName()
        {
            // "HH" is the 24-hour clock, so runs started at 09:15:00 and 21:15:00 on one day go to
            // 091500.log and 211500.log.
            return GetLogPath() + "\\" + DateTime.Now.ToString("HHmmss") + ".log";
        }

        static string GetFileNameResp(string prefix)
        {
            string filepath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
            filepath=filepath.Replace(@"file:\", "").Replace("file:", "");

            filepath = filepath + @"\Response";

            if (!Directory.Exists(filepath))
            {
                Directory.CreateDirectory(filepath);
            }
            // The file is named by the time inside a folder named by the prefix and date, e.g.
            // prefix "X" gives "X05-03-2024\101500.rsp".
            filepath = filepath + @"\" + prefix + DateTime.Now.ToString("dd-MM-yyyy");
            if (!Directory.Exists(filepath))
            {
                Directory.CreateDirectory(filepath);
            }
            string filename = filepath + @"\" + DateTime.Now.ToString("HHmmss") + ".rsp";
            return filename;

        }

        public static string GetLogPath()
        {
            // Same CodeBase handling as GetFileNameResp; missing folders are created, giving e.g.
            // "C:\app\clientlogs\<dd-MM-yyyy>".
            string filepath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
            filepath=filepath.Replace(@"file:\","").Replace("file:", "");
            filepath = filepath + @"\clientlogs";
            if (!Directory.Exists(filepath))
            {
                Directory.CreateDirectory(filepath);
            }

            filepath = filepath + @"\" + DateTime.Now.ToString("dd-MM-yyyy");
            if (!Directory.Exists(filepath))
            {
                Directory.CreateDirectory(filepath);
            }
            return filepath;

        }

        /// <summary>
        /// Writes one line made of the timestamp, the sender's ToString, the message and the stack
        /// trace, separated by runs of spaces and ended with CRLF.
        /// </summary>
        public static void WriteLog(object sender, Exception ex)
        {
            lock (_syncObject)
            {
                if (vsLogFileName == null)
                    vsLogFileName = GetLogFileName();
                // FileMode.Append creates the file on first use and writes at its end; the file is
                // closed after each line, so nothing holds it between writes.
                fs = File.Open(vsLogFileName, FileMode.Append, FileAccess.Write);

                sLine = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss") + "            " + sender.ToString() + "                    " + ex.Message + "         " + ex.StackTrace + "\r\n";

                // Encoding.ASCII turns every character outside 0-127 into '?', so e.g. "é" is
                // logged as "?".
                bt = Encoding.ASCII.GetBytes(sLine);
                fs.Write(bt, 0, bt.Length);

                fs.Close();
            }
        }

        /// <summary>
        /// Writes the text as given after a timestamp, e.g. "&lt;dd-MM-yyyy HH:mm:ss&gt;   text"
        /// followed by CRLF.
        /// </summary>
        public static void WriteLog(string ex)
        {
            lock (_syncObject)
            {
                if (vsLogFileName == null)
                    vsLogFileName = GetLogFileName();
                fs = File.Open(vsLogFileName, FileMode.Append, FileAccess.Write);


                sLine = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss") + "   " + ex + "\r\n";

                bt = Encoding.ASCII.GetBytes(sLine);
                fs.Write(bt, 0, bt.Length);

                fs.Close();
            }
        }

        /// <summary>
        /// Appends resp, with no timestamp or line end, to a .rsp file named by the current second,
        /// so calls within one second share a file and a later call starts a new one.
        /// </summary>
        public static void WriteFilelog(string prefix, string resp)
        {
            lock (_syncObject)
            {
                fs = File.Open(GetFileNameResp(prefix), FileMode.Append, FileAccess.Write);

                bt = Encoding.ASCII.GetBytes(resp);
                fs.Write(bt, 0, bt.Length);

                fs.Close();
            }
        }

        /// <summary>
        /// Lists the exception and then each InnerException down the chain, each as type, message
        /// and stack trace blocks, e.g. a wrapper around one inner exception gives two sets. If
        /// building or writing fails, that failure is logged through WriteLog(Exception) instead of
        /// the original exception.
        /// </summary>
        public static void Log(Exception exception)
        {
            try
            {

                StringBuilder logMessage = new StringBuilder();
                logMessage.Append("Exception Type" + Environment.NewLine);
                logMessage.Append(exception.GetType().Name);
                logMessage.Append(Environment.NewLine + Environment.NewLine);
                logMessage.Append("Message" + Environment.NewLine);
                logMessage.Append(exception.Message + Environment.NewLine + Environment.NewLine);
                logMessage.Append("Stack Trace" + Environment.NewLine);
                logMessage.Append(exception.StackTrace + Environment.NewLine + Environment.NewLine);
                Exception innerEx = exception.InnerException;
                while (innerEx != null)
                {
                    logMessage.Append("Exception Type" + Environment.NewLine);
                    logMessage.Append(innerEx.GetType().Name);
                    logMessage.Append(Environment.NewLine + Environment.NewLine);
                    logMessage.Append("Message" + Environment.NewLine);
                    logMessage.Append(innerEx.Message + Environment.NewLine + Environment.NewLine);
                    logMessage.Append("Stack Trace" + Environment.NewLine);
                    logMessage.Append(innerEx.StackTrace + Environment.NewLine + Environment.NewLine);
                    innerEx = innerEx.InnerException;

                }
                WriteLog(logMessage.ToString());
            }
            catch (Exception ex)
            {
               WriteLog(ex);
            }
        }
        /// <summary>
        /// Like WriteLog(object, Exception), without the sender column.
        /// </summary>
        public static void WriteLog(Exception ex)
        {
            lock (_syncObject)
            {
                if (vsLogFileName == null)
                    vsLogFileName = GetLogFileName();
                fs = File.Open(vsLogFileName, FileMode.Append, FileAccess.Write);


                sLine = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss") + "                    " + ex.Message + "         " + ex.StackTrace + "\r\n";

                bt = Encoding.ASCII.GetBytes(sLine);
                fs.Write(bt, 0, bt.Length);

                fs.Close();
            }
        }


        /// <summary>
        /// Stores the message and raises StatusChangeEvent synchronously on the calling thread; an
        /// exception from a handler is logged and not passed on, and the message stays in Messages.
        /// </summary>
        public static void UpdateStatusMessage(string sMessage)
        {

            StatusMessage msg = new StatusMessage(sMessage);

            try
            {
                Messages.Add(msg);
                // The event field is null while no handler is attached.
                if (StatusChangeEvent != null)
                    StatusChangeEvent(new StatusChangeEventArgs(msg));
            }
            catch (System.Exception ex)
            {

               WriteLog(ex);
            }

        }
    }
}
