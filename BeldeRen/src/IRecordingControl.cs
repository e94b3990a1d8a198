/*
 * Late-bound interface of the recording control: recognizer set and clear, Dispose, and access to
 * its SpeechMike handler.
 */
using System;
using DorriNia;
using System.Runtime.InteropServices;

namespace BeldeRen
{
    /// <summary>
    /// The attribute block still applies to the interface across the blank line.
    /// </summary>
    [ComVisible(true), 
     Guid("E06EC67D-C023-48e8-941E-F30982B7782F"), 
     InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]

    public interface IRecordingControl
    {
        [DispId(1)]
        void SetRecognizer(DorriNia.AsyncRecognizer recognizer, DorriNia.UserManager userManager, DorriNia.UserSettings userSettings);

        [DispId(2)]
        void Dispose();

        [DispId(3)]
        void ClearRecognizer();

        [DispId(4)]
        ISpeechMikeHandler GetSpeechMikeHandler();
    } // interface IRecordingControl
}
