/*
 * Declares an existing COM interface, bound by its GUID and based on IUnknown, whose two methods
 * read and set option flags for a given interface id. It also declares an enum of those flags.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace BeldeRen.COM
{
    /// <summary>
    /// ComImport with this Guid binds to an interface defined outside .NET, so the method order
    /// below must match its vtable.
    /// </summary>
    [ComImport(), Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IObjectSafety
    {
        // PreserveSig attibute is required because the actual interface 
        // returns HRESULT. Returning different type is For Your Convenience.
        [MethodImpl(MethodImplOptions.PreserveSig)]
        long GetInterfaceSafetyOptions( ref Guid iid,
                out int pdwSupportedOptions, out int pdwEnabledOptions);

        /// <summary>
        /// Only the bits set in dwOptionSetMask are changed, and each takes its value from
        /// dwEnabledOptions.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        long SetInterfaceSafetyOptions( ref Guid iid,
                int dwOptionSetMask, int dwEnabledOptions);
    };

    [ComVisible(true), Serializable()]
    public enum ObjectSafetyOptions
    {
        /// <summary>
        /// Each value is a distinct power of two, so the values combine with bitwise OR into the
        /// int option parameters.
        /// </summary>
        INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001,
        INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002,
        INTERFACE_USES_DISPEX = 0x00000004,
        INTERFACE_USES_SECURITY_MANAGER = 0x00000008
    };
}
