using System;
using System.Linq;
using System.IO;

namespace DesktopDictation
{
    /**
     * @brief This class manages all interaction with the file system.
     */
    public class FileSystem
    {

        /// <summary>
        /// This defines our use of: %AppData%/{CompanyAndAppPath}
        /// </summary>
        public const String CompanyAndAppPath = "/WelreVan/DesktopDictationClient/";

        /// <summary>
        /// Not used below: GetWinUserCaptureLogDir builds the same logs path inline.
        /// </summary>
        private const String CaptureLogDir = "logs/";

        /// <summary>
        /// Returns the directory where the executing application resides.
        /// </summary>
        /// <returns>The directory where the running application resides</returns>
        public static String getExeDir()
        {
            try
            {
                // Location is the executing assembly's, which can differ from the entry executable
                // when this code runs from a library.
                return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            }
            catch (Exception e)
            {
                Logging.writeLine("FileSystem::getExeDir", e);
                throw;
            }
        }

        private static string assyDir_ = null;
        private static object assyDirLock_ = new object();

        /// <summary>
        /// Gets the directory that the DesktopDictation or DDLib .Net Assembly resides.
        /// </summary>
        public static string getAssemblyDir()
        {
            // Cached after the first successful lookup. If no matching assembly is loaded, the
            // value stays null, null is returned, and the scan runs again on the next call.
            lock (assyDirLock_)
            {
                if (assyDir_ == null)
                {
                    System.Reflection.Assembly[] assys = System.AppDomain.CurrentDomain.GetAssemblies();
                    foreach (System.Reflection.Assembly assy in assys)
                    {
                        // The first loaded assembly whose full name contains either text wins, so
                        // the result depends on load order.
                        if (assy.FullName.Contains("DDLib") || assy.FullName.Contains("DesktopDictation"))
                        {
                            setAssemblyDir(Path.GetDirectoryName(assy.Location));
                            break;
                        }
                    }
                }
                return assyDir_;
            }
        }

        private static void setAssemblyDir(string dir)
        {
            Logging.writeLine("The assembly's directory is '" + dir + "'");
            assyDir_ = dir;
        }


        /// <summary>
        /// Deletes a directory, either containing files or empty (if recursive is false).
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="recursive"></param>
        public static void DeleteDirectory(String directory, Boolean recursive)
        {
            // When not recursive, only an empty directory is deleted; otherwise this throws
            // InvalidOperationException.
            if (!recursive)
            {
                int dirCount = Directory.GetDirectories(directory).Count();
                int fileCount = Directory.GetFiles(directory).Count();
                if ((fileCount + dirCount) == 0)
                {
                    Directory.Delete(directory);
                }
                else
                {
                    throw new InvalidOperationException("Directory is not empty, cannot be deleted");
                }
            }
            else
            {
                // Children are removed before the parent, because Directory.Delete without
                // recursion fails on a directory that is not empty.
                foreach (String dir in Directory.GetDirectories(directory))
                {
                    DeleteDirectory(dir, recursive);
                }

                foreach (String file in Directory.GetFiles(directory))
                {
                    File.Delete(file);
                }
                Directory.Delete(directory);
            }
        }

        /// <summary>
        /// Returns logs/directory
        /// </summary>
        /// <returns>The directory for QA use to log captures they sent in.</returns>
        public static String GetWinUserCaptureLogDir()
        {
            // The path is joined with forward slashes, which Windows accepts. The directory is
            // created on demand.
            string logDir = Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "/WelreVan/DesktopDictationClient/logs/";

            //create the directory
            if (!Directory.Exists(logDir))
            {
                Directory.CreateDirectory(logDir);
            }

            return logDir;
        }

        /// <summary>
        /// Get the "%AppData%/[CompanyAndAppPath]" directory for this WinUser.
        /// </summary>
        /// <returns>UserDir/CompanyAndAppPath/</returns>
        public static String getWinUserResourceDir()
        {
            // Uses LocalApplicationData (the local, not the roaming, AppData), despite the
            // summary's %AppData%.
            String logDir = Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData)
                + CompanyAndAppPath;

            //create the directory
            if (!Directory.Exists(logDir))
            {
                Directory.CreateDirectory(logDir);
            }

            return logDir;
        }

        public static String getAllUsersResourceDir()
        {
            // Unlike the per-user folders, this path is not created here.
            String resourceDir = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)
                + CompanyAndAppPath;

            return resourceDir;
        }





    }

}
