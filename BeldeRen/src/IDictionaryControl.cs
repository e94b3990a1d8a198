/*
 * Exposes two dictionary-control operations to COM clients: set the recognizer triple or clear it.
 */
using DorriNia;
using System.Runtime.InteropServices;

namespace BeldeRen
{
    [ComVisible(true),
     Guid("AAAA0DA1-4545-454e-A26F-CC8DD63B3A35"), 
     InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDictionaryControl
    {
        [DispId(1)]
        void setRecognizer(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings);

        [DispId(2)]
        void ClearRecognizer();
    }
}
