/*
 * COM interface implemented by FluencyEditor: recognizer set, recognizer clear, and a closing
 * Dispose.
 */
using System;
using System.Runtime.InteropServices;
using FluencyDirect.TextControlServer;
using DorriNia;

namespace BeldeRen
{
    [ComVisible(true),
    Guid("27D3AB19-75C4-4a94-8E90-26275807971D"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IFluencyEditor
    {
        [DispId(1)]
        void SetRecognizer(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings);

        /// <summary>
        /// call this to save the dictation before disposing
        /// </summary>
        [DispId(2)]
        void Dispose();

        /// <summary>
        /// In FluencyEditor this passes three nulls to SetRecognizer.
        /// </summary>
        [DispId(3)]
        void ClearRecognizer();
    }
}
