/*
 * One callback, CurrentProfileChanged at DispId 101. It carries the same recognizer, user manager
 * and settings triple that the components' SetRecognizer methods accept.
 */
using System.Runtime.InteropServices;
using DorriNia;

namespace BeldeRen
{
    [ComVisible(true), 
    Guid("F6BE65F0-EFB2-41cb-A1F7-9D65E0B79CD1"), 
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ILoginManagerEvents
    {
        [DispId(101)]
        void CurrentProfileChanged(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings);
    }
}
