/*
 * Carries the connection state, serial number, model number and firmware version of a SpeechMike
 * device to COM clients as plain settable properties, and answers IObjectSafety queries by
 * delegating to its own IObjectSafetyImpl.
 */
using System.Runtime.InteropServices;
using BeldeRen.COM;

namespace BeldeRen
{
    [ComVisible(true)]
    [Guid("7CAA23CD-BEFD-40F0-978E-25475F93D71B")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("BeldeRen.SpeechMikeDeviceInfo")]
    public class SpeechMikeDeviceInfo : StandardOleMarshalObject, ISpeechMikeDeviceInfo, IObjectSafety
    {
        /// <summary>
        /// Each instance has its own helper, and both IObjectSafety members below pass their
        /// arguments straight to it.
        /// </summary>
        private IObjectSafetyImpl _objectSafetyImpl = new IObjectSafetyImpl();

        public bool Connected { get; set; }

        public string SerialNumber { get; set; }

        public int ModelNumber { get; set; }
        public string FirmwareVersion { get; set; }

        long IObjectSafety.GetInterfaceSafetyOptions(ref System.Guid iid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        {
            return _objectSafetyImpl.GetInterfaceSafetyOptions(ref iid, out pdwSupportedOptions, out pdwEnabledOptions);
        }

        long IObjectSafety.SetInterfaceSafetyOptions(ref System.Guid iid, int dwOptionSetMask, int dwEnabledOptions)
        {
            return _objectSafetyImpl.SetInterfaceSafetyOptions(ref iid, dwOptionSetMask, dwEnabledOptions);
        }
    }
}
