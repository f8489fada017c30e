/*
 * Checks EventLogHelper by what it leaves behind: the log4net MemoryAppender in its assembly's
 * repository, and console text. Each test gets a fresh instance, whose constructor clears that
 * appender and redirects the console to a new StringWriter, so every test starts empty. Entries
 * renders each captured event as level name, a space and the message. ConsoleLines splits the
 * captured text on newlines and drops empty lines.
 */
using log4net;
using log4net.Appender;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Xunit;

namespace Util.Tests
{
    // One class: the tests share the console and the one log4net repository.
    public class EventLogHelperTests
    {
        /// <summary>
        /// Name of the running executable's module; entries written without a source are expected
        /// to start with it.
        /// </summary>
        private static readonly string Module = Process.GetCurrentProcess().MainModule.ModuleName;
        private readonly StringWriter console = new StringWriter();
        private readonly MemoryAppender memory;

        public EventLogHelperTests()
        {
            // Makes sure the helper's static constructor has run before its repository is queried;
            // Single throws unless exactly one MemoryAppender is configured.
            RuntimeHelpers.RunClassConstructor(typeof(EventLogHelper).TypeHandle);
            memory = LogManager.GetRepository(typeof(EventLogHelper).Assembly)
                .GetAppenders().OfType<MemoryAppender>().Single();
            memory.Clear();
            Console.SetOut(console);
        }

        private string[] Entries() =>
            memory.PopAllEvents().Select(e => e.Level.Name + " " + e.RenderedMessage).ToArray();

        private string[] ConsoleLines() =>
            console.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);

        private static Exception Thrown(Exception ex)
        {
            // Throwing fills StackTrace, TargetSite and Source, which stay null on an exception
            // that was only constructed.
            try { throw ex; } catch (Exception caught) { return caught; }
        }

        [Fact]
        public void OutputMessage_PrintsTimestampTabAndMessage()
        {
            EventLogHelper.OutputMessage("hello");
            Assert.Matches(@"^\[\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}\]\thello$", ConsoleLines().Single());
            Assert.Empty(Entries());
        }

        [Fact]
        public void WriteWithSource_LogsSourceAndMessage_PrintsMessage()
        {
            EventLogHelper.WriteInformationMessage("src", "info");
            EventLogHelper.WriteWarningMessage("src", "warn");
            // Each entry holds the source and the message, each followed by CRLF, while the
            // console gets only the bare message.
            Assert.Equal(new[] { "INFO src\r\ninfo\r\n", "WARN src\r\nwarn\r\n" }, Entries());
            Assert.Equal(new[] { "info", "warn" }, ConsoleLines());
        }

        [Fact]
        public void WriteWithoutSource_UsesModuleName()
        {
            EventLogHelper.WriteInformationMessage("a");
            EventLogHelper.WriteWarningMessage("b");
            EventLogHelper.WriteErrorMessage("c");
            Assert.Equal(new[] { "INFO", "WARN", "ERROR" }.Zip(new[] { "a", "b", "c" },
                (level, msg) => level + " " + Module + "\r\n" + msg + "\r\n"), Entries());
        }

        [Fact]
        public void WriteErrorMessage_LogsOneErrorEntry_PrintsOnce()
        {
            EventLogHelper.WriteErrorMessage("src", "bad");
            Assert.Equal(new[] { "ERROR src\r\nbad\r\n" }, Entries());
            Assert.Equal(new[] { "bad" }, ConsoleLines());
        }

        [Fact]
        public void LogException_ReturnsSourceAndMessage_LogsDetails()
        {
            Exception inner = new ArgumentException("inner cause");
            Exception ex = Thrown(new InvalidOperationException("outer", inner));
            Assert.Equal(ex.Source + "\r\nouter\r\n", EventLogHelper.LogException(ex));
            string error = Entries().Single();
            Assert.StartsWith("ERROR " + ex.Source + "\r\nouter\r\n", error);
            Assert.Contains(ex.StackTrace, error);
            Assert.Contains(ex.TargetSite.ToString(), error);
            Assert.Contains(inner.ToString(), error);

            // PopAllEvents already emptied the appender above, so Last sees only the entry for
            // this exception, which has no inner one.
            EventLogHelper.LogException(Thrown(new InvalidOperationException("alone")));
            Assert.DoesNotContain("inner cause", Entries().Last());
        }

        [Fact]
        public void WriteToLog_OtherEntryType_WritesNothing()
        {
            // An entry type other than information, warning or error must produce neither a log
            // event nor console text.
            EventLogHelper.WriteToLog("src", "audit", EventLogEntryType.SuccessAudit);
            Assert.Empty(Entries());
            Assert.Empty(console.ToString());
        }
    }
}
