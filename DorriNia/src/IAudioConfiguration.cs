/*
 * Declares the managed view of a COM dual interface, identified by the Guid below, through which
 * callers set and read the recording strategy and data-transfer settings as integers and set the
 * recognizer's domain and language. The runtime forwards each call to the COM object behind the
 * interface.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DorriNia
{
    /// <summary>
    /// Declaration order fixes the vtable slots that early-bound calls use, so reordering or
    /// inserting members breaks the binding. The DispIds serve only late-bound IDispatch calls.
    /// </summary>
    [ComImport]
    [Guid("6D11FB52-3E86-4844-A2E5-F07DFB6BA0E2")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IAudioConfiguration
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(101)]
        void setRecordingStrategy([In] int strategy);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(102)]
        int getRecordingStrategy();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(103)]
        void setDataTransferConfiguration([In] int config);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(104)]
        int getDataTransferConfiguration();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(105)]
        void setRecognizerDomain([In] int domain);

        /// <summary>
        /// Takes the domain as a BSTR string, while setRecognizerDomain takes it as an int; the two
        /// are separate methods with their own DispIds.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(106)]
        void setRecognizerDomain2([MarshalAs(UnmanagedType.BStr), In] string domain);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(107)]
        void setRecognizerLanguage([MarshalAs(UnmanagedType.BStr), In] string language);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(108)]
        void reservedVtableSlot6();
    }
}
