using System;
using System.Runtime.InteropServices;

namespace DesktopDictation.DictationTarget
{
	/// <summary>
	///  Collection of P/Invoke-related stuff for liboleacc.dll.
	/// </summary>
    public class Oleacc
    {
        /// <summary>
        /// liboleacc - ObjectFromLresult.  Call back into
        /// the Host process to get our COM interface.
        /// </summary>
        /// <param name="lResult">WindowMessage returned as part of WM_GETOBJECT call</param>
        /// <param name="refiid">Interface GUID to return</param>
        /// <param name="wParam">wParam of WM_GETOBJECT callback function</param>
        /// <returns></returns>
        [DllImport("oleacc.dll", PreserveSig = false)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public static extern object ObjectFromLresult(UIntPtr lResult, [MarshalAs(UnmanagedType.LPStruct)]Guid refiid, IntPtr wParam);

        /// <summary>
        /// liboleacc - AccessibleObjectFromWindow.  Call back into
        /// the Host process to get our COM interface.
        /// </summary>
        /// <param name="hwnd">Our handle</param>
        /// <param name="id">WM_GETOBJECT control ID</param>
        /// <param name="iid">IAccessible GUID</param>
        /// <param name="ppvObject">Pointer to return object</param>
        /// <returns>HRESULT</returns>
        [DllImport("oleacc.dll")]
        public static extern int AccessibleObjectFromWindow(IntPtr hwnd, uint id,
            ref Guid iid, [In, Out, MarshalAs(UnmanagedType.IUnknown)] ref object ppvObject);
    }
}
