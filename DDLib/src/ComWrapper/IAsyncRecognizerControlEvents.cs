/*
 * Declares the dispatch event interface that COM clients sink; events are matched by these
 * DispIds, and the 2 variants carry the form identifier as an int.
 */
using System.Runtime.InteropServices;

namespace DDLib.ComWrapper
{
    /// <summary>
    ///   Event interface for AsyncRecognizerControl
    /// </summary>
    [Guid("51B24F8C-75C2-4164-8F3F-E6572F9E77EE")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IAsyncRecognizerControlEvents
    {
        [DispId(101)]
        void SetupFormOpened();

        [DispId(102)]
        void SetupFormOpened2(int formId);

        [DispId(26)]
        void SetupFormClosed();

        [DispId(100)]
        void SetupFormClosed2(int formId);
    }
}
