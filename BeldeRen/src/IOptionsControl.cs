/*
 * Exposes recognizer set and clear for the options control. ClearRecognizer uses DispId 5, leaving
 * 2 through 4 unused.
 */
using DorriNia;
using System.Runtime.InteropServices;

namespace BeldeRen
{
    [ComVisible(true), 
    Guid("DEC95EC9-9AF8-4ce4-80A2-06E7AA6FDE7A"), 
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IOptionsControl
    {
        [DispId(1)]
        void setRecognizer(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings);

        [DispId(5)]
        void ClearRecognizer();
    } // interface IOptionsControl
}
