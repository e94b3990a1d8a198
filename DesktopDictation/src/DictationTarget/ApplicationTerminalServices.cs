/*
 * Identifies remote sessions run by the mstsc process, giving the ApplicationRemoteService base
 * its process name and a remote type label, and passing the monitor and process id to the base
 * constructor unchanged.
 */
using System.Windows.Forms;

using log4net;

namespace DesktopDictation.DictationTarget
{
    /// <summary>
    /// Implementation for 'Microsoft Terminal Services'
    /// </summary>
    class ApplicationTerminalServices : ApplicationRemoteService
    {
        public const string ProcessName = "mstsc";

        public ApplicationTerminalServices(ApplicationMonitor monitor, uint procId) :
            base(monitor, procId)
        {
        }

        protected override string getRemoteType()
        {
            return "Terminal Services";
        }

        public override string getProcessName()
        {
            return ProcessName;
        }
    }
}
