/*
 * Declares a dispatch-only COM event interface whose one notification, stateChanged, passes the
 * action whose state changed.
 */
namespace DorriNia {
    using System;
    using System.Runtime.InteropServices;

    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("5432216D-DFAE-4F8A-BE0C-77F383123F50")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _IActionEvents {
        
        /// <summary>
        /// Calls arrive through IDispatch by DispId 1, not a vtable slot, so this id must match the
        /// event source.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1)]
        void stateChanged([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] action sender);
    }
}
