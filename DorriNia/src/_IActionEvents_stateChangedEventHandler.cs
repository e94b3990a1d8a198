/*
 * Delegate with the same signature as _IActionEvents.stateChanged, so managed handlers receive the
 * sending action.
 */
namespace DorriNia {
    using System.Runtime.InteropServices;

    
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _IActionEvents_stateChangedEventHandler([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] action sender);
}
