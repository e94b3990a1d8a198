/*
 * Dispatch interface that lets COM callers hand a control a recognizer with its user manager and
 * settings, and later clear it.
 */
using DorriNia;
using System.Runtime.InteropServices;

namespace BeldeRen
{
    [ComVisible(true)]
    [Guid("04637466-07A0-4f17-93D4-382FF0B1224C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISpeechCommandControl
    {
        [DispId(1)]
        void setRecognizer(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings);

        [DispId(2)]
        void ClearRecognizer();
    }
}
