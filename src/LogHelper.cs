/*
 * Queues log lines in memory and writes them to a text file on a background thread that is started
 * on demand and ends once the queue is empty. Callers use the shared Instance or a constructed
 * instance. Each logMessage overload formats text and passes it to addMessageToQueue, which
 * appends under _lockQueue and starts logWrite if no writer thread exists. The log_type and
 * log_path settings come from AppConfigHelper; with log_type "full", each line also names its
 * calling method.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using System.Diagnostics;
using System.Threading;
using System.Collections.Generic;
using System.Resources;
using System.Reflection;
using System.Text;

namespace CYBEREL.Common.Lib.Helpers
{
    public class LogHelper
    {
        private Thread _logThread;
        private List<string> _toLog = new List<string>();
        private object _lockQueue = new object();
        private string _baseLogName = "log";
        private bool _useDate = true;
        private bool _isFullLog;
        private static LogHelper _instance = null;
        private static object _syncRoot = new Object();

        public static LogHelper Instance
        {
            get
            {
                // Double-checked locking: the outer check avoids taking _syncRoot once the
                // instance exists, and the inner check stops two racing threads from both creating
                // it.
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                            _instance = new LogHelper();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Static, so every instance shares one directory, and each constructor call recomputes it.
        /// </summary>
        private static string _logPath;
        
        protected LogHelper()
        {
            _baseLogName = Application.ProductName;
            _logPath = getLogPath();
            _isFullLog = AppConfigHelper.getSetting("log_type", "full").Equals("full");

        }

        /// <summary>
        /// Runs the protected constructor first, so the product-name default is replaced by
        /// baseLogName while the path and log type still come from configuration.
        /// </summary>
        public LogHelper(string baseLogName, bool includeDate)
            : this()
        {
            _baseLogName = baseLogName;
            _useDate = includeDate;

        }

        private string getLogPath()
        {
            string curDir = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            // GetDirectoryName drops the last path segment, so the setting needs a trailing
            // backslash: the default folder\log\ gives folder\log, while D:\logs would give D:\.
            string curPath = Path.GetDirectoryName(AppConfigHelper.getSetting("log_path", curDir + "\\log\\"));
            if (!curPath.EndsWith("\\")) curPath += "\\";
            try
            {
                Directory.CreateDirectory(curPath);
            }
            catch
            {
                MessageBox.Show("Nemohu přistupovat do adresáře pro log soubory (" + curPath + ")");
                // With an empty path, the log file name resolves against the process's current
                // directory.
                curPath = "";
            }
            return curPath;
        }

        private void logWrite()
        {
            StreamWriter logOut = null;
            string curLogName = "";
            try
            {
                // The name is fixed for the life of this writer thread, so with dated names a new
                // day's file is used only after the queue empties and a new thread starts.
                curLogName = GetCurrentLogFileName();
                while (logOut == null)
                {
                    try
                    {
                        // Retries every 500 ms until the file opens, leaving messages queued until
                        // then.
                        logOut = File.AppendText(curLogName);
                    }
                    catch { Thread.Sleep(500); }
                }

                while (true)
                {
                    string what = "";
                    lock (_lockQueue)
                    {
                        // Closing and clearing _logThread under the same lock as addMessageToQueue
                        // means a concurrent message either lands before this check and is
                        // written, or finds no thread and starts a new one.
                        if (_toLog.Count == 0)
                        {
                            logOut.Close();
                            _logThread = null;
                            return;
                        }
                        else
                        {
                            what = _toLog[0];
                            _toLog.RemoveAt(0);
                        }
                    }
                    logOut.WriteLine(what);
                    
                }
            }
            catch (Exception ex)
            {
                // Thrown on this thread the error would end the process, so it goes to the event
                // log, and the writer is cleared so that the next message starts a new one.
                lock (_lockQueue)
                    _logThread = null;
                try
                {
                    EventLogHelper.Instance.logMessage("Cannot create log, path " + curLogName + " is invalid", ex);
                }
                catch { }
            }
            finally
            {
                // A close that fails after a failed write would end the process too.
                try
                {
                    if (logOut != null) logOut.Close();
                }
                catch { }
            }
        }

        private string getLogFullName()
        {
            return _logPath + _baseLogName + ".log";
        }

        private string getLogFullName(DateTime date)
        {
            // Dated name: path, base name, underscore, date as yyyyMMdd, then .log.
            return _logPath + _baseLogName + "_" + date.ToString("yyyyMMdd") + ".log";
        }

        public string GetCurrentLogFileName()
        {
            if (_useDate)
                return getLogFullName(DateTime.Now);
            else
                return getLogFullName();
        }

        private void addMessageToQueue(string msg)
        {
            lock (_lockQueue)
            {
                _toLog.Add(msg);
                if (_logThread == null)
                {
                    _logThread = new Thread(logWrite);
                    _logThread.Start();
                }
            }
        }

        public void logMessage(string message, Exception ex)
        {
            logMessage(message);
            logMessage(ex);
        }

        public void logMessage(Exception ex)
        {
            // Each exception becomes its own timestamped entry, queued before the entries for its
            // inner exception and any loader exceptions.
            logMessage(new StringBuilder("Chyba: ")
                .Append(ex.GetType().ToString()).Append(" - ")
                .Append(ex.Message).AppendLine()
                .Append(ex.StackTrace).ToString());
            if (ex.InnerException != null)
            {
                logMessage(ex.InnerException);
            }
            if (ex is ReflectionTypeLoadException)
            {
                foreach (Exception loaderEx in ((ReflectionTypeLoadException)ex).LoaderExceptions)
                {
                    logMessage(loaderEx);
                }
            }
        }

        public void logMessage(string message)
        {
            // Exactly "-" becomes a 60-dash separator line with no timestamp; other messages get a
            // timestamp formatted with the en-US culture, so it looks the same on every machine.
            if (message == "-")
                message = new string('-', 60);
            else
            message = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", new CultureInfo("en-us")) + " " + message;
            if (_isFullLog)
            {
                // The caller is the first frame outside LogHelper, also for calls through the
                // other overloads.
                StackTrace st = new StackTrace();
                int frame = 1;
                while (st.GetFrame(frame).GetMethod().DeclaringType == typeof(LogHelper))
                    frame++;
                MethodBase m = st.GetFrame(frame).GetMethod();
                message += " (" + m.ReflectedType.Name + '.' + m.Name + ")";
            }

            addMessageToQueue(message);
        }


    }
}
