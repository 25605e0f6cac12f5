/*
 * Tests LogHelper, which writes log files, and EventLogHelper, which writes event log entries;
 * both add the caller as Class.Method. The constructor rewrites the library config with defaults
 * before each test. A test that changes a setting builds a new helper so that the new setting is
 * read.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace CYBEREL.Common.Lib.Helpers.Tests
{
    /// <summary>
    /// A new instance reads the settings again, as the protected constructor allows.
    /// </summary>
    public class OwnEventLogHelper : EventLogHelper { }

    public class LogTests
    {
        // The event log is Mono's local one, in the folder that MONO_EVENTLOG_TYPE names.
        public LogTests()
        {
            // Resets the settings so that a change made by an earlier test does not carry over.
            TestFiles.WriteLibraryConfig();
        }

        /// <summary>
        /// The file log is written by a background thread: waits until the file holds the text.
        /// </summary>
        static string WaitForLog(string file, string text)
        {
            string content = "";
            // Polls up to 100 times 50 ms apart, about five seconds in all, then returns whatever
            // it read.
            for (int i = 0; i < 100 && !content.Contains(text); i++)
            {
                Thread.Sleep(50);
                try
                {
                    // The writer may still hold the file, so it is opened with shared read-write
                    // access, and a failed attempt just waits for the next try.
                    using (FileStream s = new FileStream(file.Replace('\\', '/'), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        content = new StreamReader(s).ReadToEnd();
                }
                catch (IOException) { }
            }
            return content;
        }

        static EventLogEntry LastEntry(string log, string source)
        {
            // Scans every entry and keeps the last one from the given source, or null when there
            // is none.
            EventLogEntry last = null;
            foreach (EventLogEntry entry in new EventLog(log).Entries)
                if (entry.Source == source)
                    last = entry;
            return last;
        }

        [Fact]
        public void LogHelper_WritesDailyFileWithCaller()
        {
            LogHelper log = new LogHelper("daily", true);
            // With true, the file name is the given name, an underscore and today's date as
            // yyyyMMdd.
            string file = Path.Combine(TestFiles.LogDir, "daily_" + DateTime.Now.ToString("yyyyMMdd") + ".log");
            Assert.Equal(file, log.GetCurrentLogFileName().Replace('\\', '/'));

            log.logMessage("Start");
            log.logMessage("Chyba pri importu", new Exception("outer", new InvalidOperationException("inner")));
            string content = WaitForLog(file, "inner");

            // Each line holds the date and time, the text, and then the caller in parentheses.
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d Start \(LogTests\.LogHelper_WritesDailyFileWithCaller\)", content);
            // An exception is written with its type and message, and so is each inner exception.
            Assert.Contains("Chyba: System.Exception - outer", content);
            Assert.Contains("Chyba: System.InvalidOperationException - inner", content);
        }

        [Fact]
        public void LogHelper_ShortLogWithoutDate()
        {
            TestFiles.WriteLibraryConfig("log_type", "short");
            LogHelper log = new LogHelper("single", false);
            string file = Path.Combine(TestFiles.LogDir, "single.log");
            // The file is deleted first, so the lines read next come from this test only.
            File.Delete(file);

            log.logMessage("-");
            log.logMessage("konec");
            string[] lines = WaitForLog(file, "konec").Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            // A message of a single dash is written as a separator line of 60 dashes.
            Assert.Equal(new string('-', 60), lines[0]);
            // The short format ends with the text itself and adds no caller.
            Assert.EndsWith(" konec", lines[1]);
        }

        [Fact]
        public void EventLogHelper_WritesEntriesWithCallerAndExceptionChain()
        {
            EventLogHelper.Instance.logMessage("Spusteno", "CYBEREL Test", EventLogEntryType.Warning);
            EventLogEntry entry = LastEntry("CYBEREL CZ, s.r.o.", "CYBEREL Test");
            // The entry keeps the given source and type, and its message gets the caller appended.
            Assert.Equal("Spusteno (LogTests.EventLogHelper_WritesEntriesWithCallerAndExceptionChain)", entry.Message);
            Assert.Equal(EventLogEntryType.Warning, entry.EntryType);

            EventLogHelper.Instance.logMessage("Import", new Exception("outer", new InvalidOperationException("inner")));
            // Without a source, entries go under the default source, and an exception makes the
            // entry an Error that lists each message after its own Chyba: line.
            entry = LastEntry("CYBEREL CZ, s.r.o.", "CYBEREL Common");
            Assert.Equal(EventLogEntryType.Error, entry.EntryType);
            Assert.StartsWith("Import\nChyba:\nouter", entry.Message);
            Assert.Contains("\nChyba:\ninner", entry.Message);
        }

        [Fact]
        public void EventLogHelper_PostFixAndLongMessage()
        {
            // The postfix is put before the log name with a space, and after the source name
            // followed by a space.
            TestFiles.WriteLibraryConfig("eventLog_PostFix", "TEST");
            try
            {
                new OwnEventLogHelper().logMessage("s postfixem");
            }
            finally
            {
                // The settings are restored at once, so the helpers below use the plain names.
                TestFiles.WriteLibraryConfig();
            }
            Assert.StartsWith("s postfixem", LastEntry("TEST CYBEREL CZ, s.r.o.", "CYBEREL CommonTEST ").Message);

            // 10001 characters is one more than the 10000 an entry keeps.
            string longMessage = new string('x', 10001);
            new OwnEventLogHelper().logMessage(longMessage);
            string cut = LastEntry("CYBEREL CZ, s.r.o.", "CYBEREL Common").Message;
            // The entry gets a notice line and the first 10000 characters, while the full message
            // and both callers go to the file log instead.
            Assert.Equal("Prekroceni maximalni delky, vice v logu...\n" + longMessage.Substring(0, 10000), cut);
            Assert.Contains("EVENTLOG: prekroceni delky. Chyba: " + longMessage + " (LogTests.EventLogHelper_PostFixAndLongMessage) (EventLogHelper.logMessage)",
                WaitForLog(LogHelper.Instance.GetCurrentLogFileName(), longMessage));
        }
    }
}
