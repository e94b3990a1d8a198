/*
 * IDispatch interface for the control bar. It receives the fluency editor and available-commands
 * objects and the recognizer triple. It exposes show and hide, its underlying WinForms Form, and
 * its left and top position as ints.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DorriNia;

namespace BeldeRen
{
    [ComVisible(true), 
    Guid("DBC312FC-ED45-479b-927B-30E2CDF4C035"), 
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IControlBar
    {
        [DispId(1)]
        void SetFluencyEditor(FluencyEditor editor);

        [DispId(2)]
        void SetAvailableCommands(AvailableCommands availCmds);

        [DispId(3)]
        void setRecognizer(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings);

        [DispId(4)]
        void Show();

        /// <summary>
        /// Returns the WinForms Form object itself across COM.
        /// </summary>
        [DispId(5)]
        System.Windows.Forms.Form GetForm();

        [DispId(6)]
        void Dispose();

        [DispId(7)]
        int GetLeftPosition();

        [DispId(8)]
        int GetTopPosition();

        [DispId(9)]
        void SetLeftPosition(int left);

        [DispId(10)]
        void SetTopPosition(int top);

        [DispId(11)]
        void ClearRecognizer();

        [DispId(12)]
        void Hide();

    }
}
