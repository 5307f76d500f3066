/*
 * Appends timestamped lines to a text file in a configurable directory. Nothing is written until
 * SetLogPath is assigned, which creates the directory and file and marks the logger ready. Set
 * SetLogFilename and SetAutoTruncateMegabytes before that assignment so the first file honors
 * them. Each Log call filters by level, may start a new file through GrowLogFile, then appends
 * under sLock, opening and closing the file for every line, and swallows write errors.
 */
using System;
using System.IO;

namespace Dratavo
{
    public static class Logger
    {
        /// <summary>
        /// This flag becomes true only in CreateNewLogFile, so Log and GetContents do nothing until
        /// a path has been set.
        /// </summary>
        static bool _isInitialized = false;

        public static ELogLevel SetLogLevel
        {
            set { sLogLevel = value; }
        }

        public static string SetLogPath
        {
            set
            {
                sLogPath = value;
                // Assigning the path opens a file immediately, so a filename assigned afterwards
                // only takes effect at the next rotation.
                CreateNewLogFile();
            }
        }

        public static string SetLogFilename
        {
            set
            {
                sLogFilename = value;
            }
        }

        public static int SetAutoGrowthMegabytes
        {
            set
            {
                // Megabytes are converted to bytes, so 5 becomes 5,242,880. Assigning a size also
                // switches growth on.
                sAutoGrowBytes = value * 1024 * 1024;
                sAutoGrowLogFile = true;
            }
        }

        public static int SetAutoTruncateMegabytes
        {
            set
            {
                // The same conversion applies here. Truncation is only checked when
                // CreateNewLogFile runs, either at path assignment or at rotation.
                sAutoTruncateBytes = value * 1024 * 1024;
                sAutoTruncateFile = true;
            }
        }

        private static ELogLevel sLogLevel = ELogLevel.Debug;

        private static string sLogFileFullPath = null;
        private static object sLock = new object();

        private static string sLogPath = null;
        private static string sLogFilename = null;
        private static bool sAutoGrowLogFile = false;
        private static int sAutoGrowBytes = 100000;
        private static bool sAutoTruncateFile = false;
        private static int sAutoTruncateBytes = 100000;
        /// <summary>
        /// This is true only while GrowLogFile is running CreateNewLogFile.
        /// </summary>
        private static bool sGrowing = false;

        public static string LogFileFullPath
        {
            get { return sLogFileFullPath; }
        }

        public static void Log(ELogLevel pLevel, string pHost, string pFormat, params object[] pArgs)
        {
            if (!_isInitialized)
                return;

            // A line is written only when pLevel is at or below sLogLevel in enum order, and only
            // once a file path exists. The default threshold is Debug.
            if (pLevel <= sLogLevel && sLogFileFullPath != null)
            {
                try
                {
                    // Rotation errors are ignored so that the line is still attempted on the
                    // current path.
                    GrowLogFile();
                }
                catch { }
                try
                {
                    // The prefix holds the UTC time, the level name and an optional host inside
                    // brackets. It is concatenated into the format string, so WriteLine expands
                    // pArgs across the prefix and pFormat together.
                    string line = String.Format("[{0} {1}{2}] ", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"), pLevel, pHost != null ? " " + pHost : "");

                    lock (sLock)
                    {
                        using (StreamWriter sw = System.IO.File.AppendText(sLogFileFullPath))
                        {
                            sw.WriteLine(line + pFormat, pArgs);
                        }
                    }
                }
                catch { }
            }
        }

        public static void Log(string pFormat, ELogLevel pLevel, params object[] pArgs)
        {
            Log(pLevel, null, pFormat, pArgs);
        }

        public static string GetContents()
        {
            // Before the log is opened this returns null. Afterwards it reads the whole current
            // file under the lock, so no write interleaves with the read.
            if (!_isInitialized)
                return null;

            lock (sLock)
            {
                using (StreamReader sr = new StreamReader(sLogFileFullPath))
                {
                    return sr.ReadToEnd();
                }
            }
        }

        public static void IgnoredAction(int pUserId, string pHost, string pAction, string pReason, params object[] pArgs)
        {
            // pReason becomes part of the format string, so its placeholders take pArgs. For
            // example, IgnoredAction(7, host, "trade", "limit {0}", 3) logs "Ignored trade: User
            // 7, Reason: limit 3" at Warning.
            string prepend = String.Format("Ignored {0}: User {1}, Reason: ", pAction, pUserId);
            Log(ELogLevel.Warning, pHost, prepend + pReason, pArgs);
        }

        public static void DumpHex(byte[] pBuffer, int pStart, int pLength)
        {
            // Unlike Log, this checks only the level threshold, and it writes raw hex lines with
            // no timestamp prefix.
            if (sLogLevel >= ELogLevel.Debug)
            {
                // BitConverter yields "0A-FF-…", and replacing the dashes leaves 3 characters per
                // byte except the last. For example, 20 bytes give 59 characters, written as a
                // 48-character line of 16 bytes and then an 11-character line of 4 bytes.
                string hex = BitConverter.ToString(pBuffer, pStart, pLength).Replace("-", " ");

                const int bytesPerLine = 16;
                const int charsPerLine = bytesPerLine * 3;

                lock (sLock)
                {
                    using (StreamWriter sw = System.IO.File.AppendText(sLogFileFullPath))
                    {
                        for (int i = 0; i < hex.Length; i += charsPerLine)
                        {
                            sw.WriteLine(hex.Substring(i, Math.Min(charsPerLine, hex.Length - i)));
                        }
                    }
                }
            }
        }

        private static void CreateNewLogFile()
        {
            lock (sLock)
            {
                // With no filename set, each call gets a fresh name with a UTC timestamp, so
                // rotation starts a new file. With a fixed filename, rotation reopens the same
                // file.
                sLogFileFullPath = GetLogFilename();

                if (!Directory.Exists(sLogPath))
                {
                    Directory.CreateDirectory(sLogPath);
                }

                // delete the log if autotruncate is defined and the log is big
                if (sAutoTruncateFile)
                {
                    FileInfo info = new FileInfo(sLogFileFullPath);
                    // The file is deleted only when it is larger than the limit. If deletion
                    // fails, the old file is kept and appended to.
                    if (info.Exists && sAutoTruncateBytes < info.Length)
                    {
                        try
                        {
                            info.Delete();
                        }
                        catch { }
                    }
                }

                // A new file is created empty, while an existing file gets three blank lines that
                // mark where this opening begins.
                if (!System.IO.File.Exists(sLogFileFullPath))
                {
                    StreamWriter sw1 = System.IO.File.CreateText(sLogFileFullPath);
                    sw1.Close();
                }
                else
                {
                    using (StreamWriter sw1 = System.IO.File.AppendText(sLogFileFullPath))
                    {
                        for (int i = 0; i < 3; i++)
                            sw1.WriteLine();
                    }
                }
            }
            // The flag is set before "Log Opened" is written, because Log returns early while it
            // is false.
            _isInitialized = true;
            Log(ELogLevel.Info, null, "Log Opened");
        }

        private static string GetLogFilename()
        {
            if (sLogFilename == null)
                return Path.Combine(sLogPath, string.Format("{0}.txt", DateTime.UtcNow.ToString("yyyy-MM-dd-HHmmss")));
            else
                return Path.Combine(sLogPath, sLogFilename);
        }

        private static void GrowLogFile()
        {
            // The new file's "Log Opened" line comes back here while it is being made.
            if (!sAutoGrowLogFile || sGrowing)
                return;

            FileInfo info = null;
            lock (sLock)
            {
                info = new FileInfo(sLogFileFullPath);
            }
            // The size is read outside the lock. Reaching or passing the threshold starts a new
            // file.
            if (info.Length >= sAutoGrowBytes)
            {
                sGrowing = true;
                try
                {
                    CreateNewLogFile();
                }
                finally
                {
                    // The finally block clears the flag even when creation throws, so later calls
                    // can try growing again.
                    sGrowing = false;
                }
            }
        }
    }
}
