/*
 * Binds the remote-service base to one client process. isRemoteApp matches windows whose process
 * name equals ProcessName, and the log and connected-notice text use the label from getRemoteType.
 */
using log4net;

namespace DesktopDictation.DictationTarget
{
    class ApplicationCitrix : ApplicationRemoteService
    {
        public const string ProcessName = "wfica32";

        public ApplicationCitrix(ApplicationMonitor monitor, uint procId)
            : base(monitor, procId)
        {
        }

        protected override string getRemoteType()
        {
            return "Citrix";
        }

        public override string getProcessName()
        {
            return ApplicationCitrix.ProcessName;
        }
    }
}
