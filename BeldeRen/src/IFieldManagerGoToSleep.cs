/*
 * Late-bound interface with only recognizer set and clear, the same pair the other components here
 * expose.
 */
using System.Runtime.InteropServices;
using DorriNia;

namespace BeldeRen
{
    [ComVisible(true),
    Guid("3B00CF6E-F1B3-4889-A1DF-0DCEB74713D5"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IFieldManagerGoToSleep
    {
        [DispId(1)]
        void SetRecognizer(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings);

        [DispId(2)]
        void ClearRecognizer();
    }
}
