/*
 * The constructor subscribes to the domain's unhandled-exception event, and Dispose removes that
 * subscription. The handler writes a .dmp file into the capture-log folder. StartCrashDumpUploader
 * later collects the dumps from that folder, along with the newest log files when asked. It
 * uploads them on a background thread and deletes only the dump files after each send; log files
 * stay in place.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace DesktopDictation.CrashDumps
{
    /// <summary>
    /// Writes a mini dump of the process when an exception ends it, and sends the dumps (and, when
    /// asked, the newest log files) to the crash-report address in the appSetting
    /// CrashDumpUploadUrl; sent files are deleted, and without an address they stay.
    /// </summary>
    public class MiniDumpManager : IDisposable
    {
        private const string DumpExtension = ".dmp";

        [DllImport("dbghelp.dll", SetLastError = true)]
        private static extern bool MiniDumpWriteDump(IntPtr hProcess, uint processId, SafeFileHandle hFile, uint dumpType, IntPtr exceptionParam, IntPtr userStreamParam, IntPtr callbackParam);

        public MiniDumpManager()
        {
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }

        public void Dispose()
        {
            // A new delegate instance still unsubscribes, because delegates compare equal when
            // their target and method match.
            AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // Named with the local time to the second; FileMode.Create overwrites a dump
                // written in the same second.
                string dumpFile = Path.Combine(FileSystem.GetWinUserCaptureLogDir(), "crash_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + DumpExtension);
                using (Process process = Process.GetCurrentProcess())
                using (FileStream dump = new FileStream(dumpFile, FileMode.Create))
                {
                    // Dump type 0 is the normal minidump, and no exception information is passed.
                    MiniDumpWriteDump(process.Handle, (uint)process.Id, dump.SafeFileHandle, 0, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
                }
                Logging.writeLine("MiniDumpManager: wrote " + dumpFile);
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed so the handler itself throws nothing while
                // the process is already ending.
                Logging.writeLine("MiniDumpManager: could not write a dump", ex);
            }
        }

        public static void StartCrashDumpUploader()
        {
            StartCrashDumpUploader(false, 0, null);
        }

        public static void StartCrashDumpUploader(bool uploadLogFiles, int maxNumberOfLogFilesToUpload, string logFilePrefix)
        {
            var logDir = new DirectoryInfo(FileSystem.GetWinUserCaptureLogDir());
            var files = logDir.GetFiles("*" + DumpExtension).ToList();
            if (uploadLogFiles)
            {
                // Sorts newest first and takes maxNumberOfLogFilesToUpload of them; with 0 none
                // are added.
                files.AddRange(logDir.GetFiles(logFilePrefix + "*").OrderByDescending(file => file.LastWriteTimeUtc).Take(maxNumberOfLogFilesToUpload));
            }
            string uploadUrl = AppSettings.get("CrashDumpUploadUrl", null);
            // With nothing to send or no address configured, it returns before starting a thread,
            // and every file stays for a later run.
            if (files.Count == 0 || string.IsNullOrEmpty(uploadUrl))
            {
                return;
            }
            // A background thread does not keep the process alive. An exception from UploadFile
            // leaves the loop at that file, so it and the files after it stay in place.
            new Thread(ExceptionSafeDelegates.CreateThreadStart(() =>
            {
                using (var client = new WebClient())
                {
                    foreach (FileInfo file in files)
                    {
                        client.UploadFile(uploadUrl, file.FullName);
                        Logging.writeLine("MiniDumpManager: sent " + file.Name);
                        // Only dumps are deleted after upload; sent log files are kept.
                        if (file.Extension == DumpExtension)
                        {
                            file.Delete();
                        }
                    }
                }
            })) { Name = "CrashDumpUploader", IsBackground = true }.Start();
        }
    }
}
