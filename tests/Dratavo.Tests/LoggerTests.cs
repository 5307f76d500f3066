/*
 * Drives the static Logger through a private temporary folder per test and checks the files it
 * produces: level filtering and line format, hex dumps, the time-stamped default file name, and
 * starting a file afresh once it passes a size. Each test sets the filename, level and size
 * options before the path, then writes through the logger and reads the file back.
 */
using System;
using System.IO;
using System.Linq;
using Dratavo;
using Xunit;

namespace Dratavo.Tests
{
    // Logger is static, so all of its tests stay in this one class and never run in parallel.
    public class LoggerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder under the
        /// temp path, and Dispose removes it with all its files.
        /// </summary>
        readonly string mDir = Path.Combine(Path.GetTempPath(), "dratavo-log-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        [Fact]
        public void LogWritesFormattedLinesUpToTheSetLevel()
        {
            Logger.SetLogFilename = "app.log";
            Logger.SetLogLevel = ELogLevel.Warning;
            Logger.SetLogPath = mDir;
            Logger.Log(ELogLevel.Warning, "web1", "count {0}", 3);
            // Debug entries are filtered out at the Warning level set above, so this one is left
            // out and the file holds exactly three lines.
            Logger.Log("not written", ELogLevel.Debug);
            Logger.IgnoredAction(7, "web2", "Login", "bad {0}", "password");

            var lines = Logger.GetContents().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(Path.Combine(mDir, "app.log"), Logger.LogFileFullPath);
            Assert.Equal(3, lines.Length);
            Assert.Matches(@"^\[\d{4}-\d\d-\d\d \d\d:\d\d:\d\d Info\] Log Opened$", lines[0]);
            Assert.EndsWith(" Warning web1] count 3", lines[1]);
            Assert.EndsWith(" Warning web2] Ignored Login: User 7, Reason: bad password", lines[2]);

            Logger.SetLogLevel = ELogLevel.Debug;
            var bytes = new byte[20];
            bytes[0] = 0xAB;
            // Twenty bytes give one row of sixteen hex values, each followed by a space, then a
            // row of the last four joined by single spaces. Both rows follow the three lines
            // already in the file.
            Logger.DumpHex(bytes, 0, 20);
            lines = File.ReadAllLines(Logger.LogFileFullPath);
            Assert.Equal("AB" + string.Concat(Enumerable.Repeat(" 00", 15)) + " ", lines[3]);
            Assert.Equal("00 00 00 00", lines[4]);
        }

        [Fact]
        public void WithoutAFilenameTheTimeStampedFileIsInsideThePath()
        {
            // With a null filename the log goes into a name built from the date and a six-digit
            // time, with a .txt extension.
            Logger.SetLogFilename = null;
            Logger.SetLogPath = mDir;

            Assert.Equal(mDir, Path.GetDirectoryName(Logger.LogFileFullPath));
            Assert.Matches(@"^\d{4}-\d\d-\d\d-\d{6}\.txt$", Path.GetFileName(Logger.LogFileFullPath));
            Assert.Contains("Log Opened", Logger.GetContents());
        }

        [Fact]
        public void AFileThatPassedTheSizeIsStartedAfresh()
        {
            Logger.SetLogFilename = "grow.log";
            Logger.SetLogLevel = ELogLevel.Debug;
            Logger.SetAutoGrowthMegabytes = 1;
            Logger.SetAutoTruncateMegabytes = 1;
            Logger.SetLogPath = mDir;
            // One byte over a megabyte puts the file past both the growth size and the truncate
            // size before the next entry is written.
            File.AppendAllText(Logger.LogFileFullPath, new string('x', 1024 * 1024 + 1));

            Logger.Log(ELogLevel.Info, null, "after");

            var contents = Logger.GetContents();
            Assert.DoesNotContain("xxx", contents);
            Assert.EndsWith("] after" + Environment.NewLine, contents);

            // A file too small to truncate is reopened once and then written to.
            Logger.SetAutoTruncateMegabytes = 2;
            File.AppendAllText(Logger.LogFileFullPath, new string('x', 1024 * 1024 + 1));
            Logger.Log(ELogLevel.Info, null, "kept");
            contents = Logger.GetContents();
            Assert.Contains("xxx", contents);
            Assert.EndsWith("] kept" + Environment.NewLine, contents);
        }
    }
}
