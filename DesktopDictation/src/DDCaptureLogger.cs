using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace DesktopDictation
{
    /// <summary>
    /// Writes log lines to a file of its own under the user's capture-log folder, one file per
    /// process start, named with the prefix that a log upload looks for. setLogFile opens the file;
    /// a line written before that opens it too.
    /// </summary>
    public class DDCaptureLogger : ILogger
    {
        private const string LogFilePrefix = "FD_CaptureLog_";
        private const int MaxLogFilesKept = 10;

        private readonly object writeLock_ = new object();
        private StreamWriter writer_;

        public string LogFile { get; private set; }

        public void setLogFile()
        {
            lock (writeLock_)
            {
                if (writer_ != null)
                {
                    writer_.Dispose();
                }
                LogFile = Path.Combine(FileSystem.GetWinUserCaptureLogDir(),
                    LogFilePrefix + DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_" + System.Diagnostics.Process.GetCurrentProcess().Id + ".log");
                writer_ = new StreamWriter(new FileStream(LogFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
                writer_.AutoFlush = true;
            }
        }

        public void writeLine(string line)
        {
            lock (writeLock_)
            {
                if (writer_ == null)
                {
                    setLogFile();
                }
                writer_.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + Thread.CurrentThread.ManagedThreadId + "] " + line);
            }
        }

        /// <summary>
        /// Deletes all but the newest log files of this logger, keeping the current one.
        /// </summary>
        public void deleteOldLogs()
        {
            var oldLogs = new DirectoryInfo(FileSystem.GetWinUserCaptureLogDir()).GetFiles(LogFilePrefix + "*.log")
                .OrderByDescending(file => file.LastWriteTimeUtc)
                .Skip(MaxLogFilesKept)
                .Where(file => file.FullName != Path.GetFullPath(LogFile ?? ""));
            foreach (FileInfo oldLog in oldLogs)
            {
                oldLog.Delete();
            }
        }
    }
}
