using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace CYBEREL.Common.Lib.Helpers
{
    /// <summary>
    /// Process-wide singleton. The constructor is protected, so instances come only from Instance
    /// or from subclasses.
    /// </summary>
    public class EventLogHelper
    {
        private static EventLogHelper _instance = null;
        private static object _syncRoot = new Object();
        public static EventLogHelper Instance
        {
            get
            {
                // The first check runs without the lock so later calls skip locking. The second
                // check inside the lock keeps two threads that both saw null from each creating an
                // instance.
                if (_instance == null) // bez zámku pro zrychlení
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null) // je dva threadech zároveň narazí na null a jeden se jich zámkem propustí
                        {
                            _instance = new EventLogHelper();
                        }
                    }
                }
                return _instance;
            }

        }
        const int maxEventLogMsgSize = 10000;
        const string log = "CYBEREL CZ, s.r.o.";
        const string defaultSource = "CYBEREL Common";
        private string eventLogPostFix = "";

        private List<string> _registeredSources = new List<string>();

        protected EventLogHelper()
        {
            // A non-empty postfix gets a trailing space. For example, postfix "TEST" gives the
            // source "CYBEREL CommonTEST " and the log "TEST CYBEREL CZ, s.r.o.".
            eventLogPostFix = AppConfigHelper.getSetting("eventLog_PostFix", "");
            if (!string.IsNullOrEmpty(eventLogPostFix))
            {
                eventLogPostFix = eventLogPostFix + " ";
            }
        }

        /// <summary>
        /// Recurses into inner exceptions and into every loader exception, so one report covers the
        /// whole chain. ex must not be null.
        /// </summary>
        private string prepareException(Exception ex)
        {
            string report = "Chyba:\n";
            report += ex.Message + "\n" + ex.StackTrace;
            if (ex.InnerException != null)
            {
                report += "\n" + prepareException(ex.InnerException);
            }
            if (ex is System.Reflection.ReflectionTypeLoadException)
            {
                foreach (Exception le in ((System.Reflection.ReflectionTypeLoadException)ex).LoaderExceptions)
                {
                    report += "\n" + prepareException(le);
                }
            }
            return report;
        }
        public void logMessage(string message, Exception ex, string source)
        {
            logMessage(message + "\n" + prepareException(ex), source, EventLogEntryType.Error);
        }
        public void logMessage(Exception ex, string source)
        {
            logMessage("", ex, source);
        }
        public void logMessage(string message, Exception ex)
        {

            logMessage(message, ex, defaultSource);
        }
        public void logMessage(Exception ex)
        {
            logMessage(ex, defaultSource);
        }
        public void logMessage(string message)
        {
            logMessage(message, defaultSource);
        }
        public void logMessage(string message, string source)
        {
            logMessage(message, source, EventLogEntryType.Information);
        }
        public void logMessage(string message, EventLogEntryType type)
        {
            logMessage(message, defaultSource, type);
        }

        public void logMessage(string message, string source, EventLogEntryType type)
        {
            // The caller is the first frame outside EventLogHelper, also for calls through the
            // other overloads.
            StackTrace st = new StackTrace();
            int frame = 1;
            while (st.GetFrame(frame).GetMethod().DeclaringType == typeof(EventLogHelper))
                frame++;
            MethodBase mb = st.GetFrame(frame).GetMethod();
            message = message + " (" + mb.ReflectedType.Name + '.' + mb.Name + ")";
            source = source + eventLogPostFix;
            // Each source is set up at most once per instance. An existing source is deleted and
            // recreated under the current log name. The lock keeps two threads from setting up the
            // same source together.
            lock (_registeredSources)
            {
                if (!_registeredSources.Contains(source))
                {
                    // If creating the source fails, it is not recorded, so the next call tries again.
                    // WriteEntry is still attempted either way.
                    try
                    {
                        if (EventLog.SourceExists(source))
                        {
                            EventLog.DeleteEventSource(source);
                        }
                        EventLog.CreateEventSource(source, eventLogPostFix + log);
                        _registeredSources.Add(source);
                    }
                    catch { } // ignore source creation exceptions :
                }
            }

            // EventLog maximum entry message size is 10000 characters:
            if (message.Length > maxEventLogMsgSize)
            {
                // The full message goes to the file log first, before the event log copy is cut to
                // the first 10000 characters.
                try
                {
                    LogHelper.Instance.logMessage("EVENTLOG: prekroceni delky. Chyba: " + message);
                }
                catch { } // ignorujeme pokud to nelogne do log souboru

                message = "Prekroceni maximalni delky, vice v logu...\n" + message.Substring(0, maxEventLogMsgSize);
            }
            EventLog.WriteEntry(source, message, type);
        }
    }
}
