/*
 * Answers IObjectSafety queries with a fixed result: the untrusted-caller and untrusted-data flags
 * are reported as both supported and enabled for any interface id, and requests to change them
 * return 0 and are ignored.
 */
using System;

namespace BeldeRen.COM
{
    public class IObjectSafetyImpl : IObjectSafety
    {
        private ObjectSafetyOptions m_options = ObjectSafetyOptions.INTERFACESAFE_FOR_UNTRUSTED_CALLER | ObjectSafetyOptions.INTERFACESAFE_FOR_UNTRUSTED_DATA;

        public long GetInterfaceSafetyOptions(ref Guid iid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        {
            pdwSupportedOptions = (int)m_options;
            pdwEnabledOptions = (int)m_options;
            return 0;
        }

        public long SetInterfaceSafetyOptions(ref Guid iid, int dwOptionSetMask, int dwEnabledOptions)
        {
            return 0;
        }
    }
}
