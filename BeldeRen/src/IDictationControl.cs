/*
 * Late-bound interface of the dictation control. A client sets the recognizer triple, enables or
 * disables dictation, and chooses a target window. It also opens correction dialogs and, per
 * window handle, reads back a CDA string or audio, or discards both. Members marked Obsolete keep
 * their DispIds, so late-bound callers that already use those ids still bind.
 */
using EvnoRexEditCtrl2Lib;
using System.Runtime.InteropServices;
using System;
using DorriNia;


namespace BeldeRen
{
	[Guid("AAAA0DA1-88A5-454e-A26F-CEABFDF23A35"), 
	 ComVisible(true), 
	 InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IDictationControl
	{
        [DispId(1)]
        void setRecognizer(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings);

        [DispId(2)]
        void setEnabled(bool enabled);

        [DispId(3)]
        void setTargetWindow(IntPtr windowHandle);

        /// <summary>
        /// setTargetWindow2 uses DispId 16, the highest here, though it is declared fourth.
        /// IDispatch callers identify members by DispId, not by declaration order.
        /// </summary>
        [DispId(16)]
        void setTargetWindow2(IntPtr windowHandle, string controlId);

        [DispId(4)]
        [Obsolete("Deprecated. Dictation is enabled in all windows by default, including in-process windows.  Use setEnabled to disable dictation into all windows.")]
        void enableDictationIntoWindow(IntPtr hWnd, bool enable);

        [DispId(5)]
        void showAmeCorrectionDialog(CdsEditorCtrl editorCtrl, AsyncRecognizer rec, UserManager userManager, UserSettings userSettings);

        [DispId(6)]
        void showCorrectionDialog();

        [Obsolete("Deprecated. DictationControl can no longer be started/stopped.  Use setEnabled instead.")]
        [DispId(7)]
        void Stop();

        [DispId(8)]
        void Dispose();

        [Obsolete("Deprecated. Dictation can no longer be redirected from one window to another.")]
        [DispId(9)]
        void redirectDictation(IntPtr sourceWindowHandle, IntPtr targetWindowHandle);

        /// <summary>
        /// This variant takes the window handles as int rather than IntPtr.
        /// </summary>
        [DispId(10)]
        [Obsolete("Deprecated. Dictation can no longer be redirected from one window to another.")]
        void redirectDictationByHandle(int sourceWindowHandle, int targetWindowHandle);

		[DispId(11)]
		void enableDictationIntoAME(bool enable);

        [DispId(12)]
        void ClearRecognizer();

        [DispId(13)]
        string GetCda(int windowHandle);

        /// <summary>
        /// The audio object is marshaled back as an IDispatch pointer.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [DispId(14)]
        object GetAudio(int windowHandle, string audioFormat);

        [DispId(15)]
        void DiscardResultsForCdaAndAudio(int windowHandle);
    }
}
