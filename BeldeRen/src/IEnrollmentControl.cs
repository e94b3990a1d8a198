/*
 * Late-bound interface for the enrollment control. It covers recognizer set and clear, enrollment
 * text, enabled state, record-button visibility, and progress in seconds.
 */
using System.Runtime.InteropServices;
using System;
using DorriNia;

namespace BeldeRen
{
    [ComVisible(true), 
     Guid("AAAA0DA1-4545-454e-A26F-CEEDDF2B3A35"), 
     InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IEnrollmentControl
    {
        [DispId(1)]
        void setRecognizer(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings);

        /// <summary>
        /// topics is marshaled as a VARIANT (UnmanagedType.Struct) holding the array.
        /// </summary>
        [DispId(2)]
        void setEnrollmentText([MarshalAs(UnmanagedType.Struct)] Array topics);

        [DispId(3)]
        void setEnabled(bool enabled);

        [DispId(4)]
        int getEnrollmentProgressSecs();

        [DispId(5)]
        void showRecordButton(bool show);

        [DispId(6)]
        void ClearRecognizer();
    }
}
