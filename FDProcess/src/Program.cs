using System;
using System.Windows.Forms;
using DesktopDictation;

namespace FDProcess
{
    static class Program
    {
        /// <summary>
        /// The window a launcher titled "FDLauncher" drives; a logger is set before anything logs.
        /// </summary>
        [STAThread]
        static void Main()
        {
            DDCaptureLogger logger = new DDCaptureLogger();
            logger.setLogFile();
            Logging.Logger = logger;
            log4net.Config.XmlConfigurator.Configure();
            Logging.writeLine("ENTERING FDProcess Main()");
            Application.EnableVisualStyles();
            Application.Run(new FDProcess());
        }
    }
}
