/*
 * IDispatch interface for the available-commands component. A client attaches it to a ControlBar,
 * sets or clears the recognizer, user manager and settings triple, and disposes it.
 */
using DorriNia;
using System.Runtime.InteropServices;

namespace BeldeRen
{
    [ Guid("2BAB9663-D176-4600-BA5E-01E9055945C4"), 
      ComVisible(true), 
      InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IAvailableCommands
    {
        [DispId(1)]
        void SetControlBar(ControlBar bar);

        [DispId(2)]
        void SetRecognizer(AsyncRecognizer rec, UserManager userManager, UserSettings userSettings);

        [DispId(3)]
        void Dispose();

        [DispId(4)]
        void ClearRecognizer();
    }
}
