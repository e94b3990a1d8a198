using System;
using System.Runtime.InteropServices;

namespace BeldeRen.UI
{
    /// <summary>
    /// IDispatch callers can't tell overloads apart by name, so the two ShowInFront methods are
    /// distinguished by their dispatch ids.
    /// </summary>
    [ComVisible(true)]
    [Guid("603A3F1E-1244-4AE9-8F8E-CA4EA1DCF1C8")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IFluencyForm : IDisposable
    {
        /// <summary>
        /// closes the form now
        /// </summary>
        [DispId(1)]
        void Close();

        /// <summary>
        /// Brings a window with this C# handle to the front.
        /// </summary>
        [DispId(2)]
        void ShowInFront();

        /// <summary>
        /// Brings a window with this C# handle to the front and sets its owner to the parent window given by the window handle passed.
        /// </summary>
        [DispId(3)]
        void ShowInFront(System.IntPtr ownerHandle);
    };
}
