using System;
using System.Collections.Generic;
using DorriNia;
using DesktopDictation.DictationTarget;
using DesktopDictation.Extensions;

namespace DesktopDictation.SendToTranscription
{
    /// <summary>
    /// Keeps what was dictated into each window, text and audio, so that the host application can
    /// send it on for transcription as one document.
    /// </summary>
    public class CiaeResultCollector
    {
        private readonly ApplicationMonitor appMonitor_;
        private readonly Dictionary<IntPtr, CiaeDocument> documents_ = new Dictionary<IntPtr, CiaeDocument>();
        private AsyncRecognizer recognizer_;

        public CiaeResultCollector(ApplicationMonitor appMonitor)
        {
            appMonitor_ = appMonitor;
        }

        public void setRecognizer(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings)
        {
            // Unsubscribe from the previous recognizer first, so that an old recognizer stops
            // adding results.
            if (recognizer_ != null)
            {
                recognizer_.resultFinalized -= new _IAsyncRecognizerEvents_resultFinalizedEventHandler(recognizer_resultFinalized);
            }
            recognizer_ = recognizer;
            if (recognizer_ != null)
            {
                recognizer_.resultFinalized += new _IAsyncRecognizerEvents_resultFinalizedEventHandler(recognizer_resultFinalized);
            }
        }

        private void recognizer_resultFinalized(AsyncRecognizer recognizer, AsyncResult result)
        {
            AsyncResultAlternative alternative = result.GetBestAlternative();
            // Only dictation results count, and only while the recognizer is awake.
            if (alternative == null || alternative.getFieldType() != "DICTATION" || recognizer.IsSleeping())
            {
                return;
            }
            // The result goes to the window the monitor shows when the result is finalized.
            IntPtr window = appMonitor_.DictationAppWin.WindowHandle;
            // Locked because getDocument and discardResults use the same dictionary.
            lock (documents_)
            {
                CiaeDocument document;
                if (!documents_.TryGetValue(window, out document))
                {
                    // The speaker id is taken only when the first result for the window arrives.
                    documents_[window] = document = new CiaeDocument(recognizer.getSpeakerId());
                }
                // Audio of any other type becomes null through "as", so only the text is kept.
                document.Add(alternative.getText(), result.getResultAudio() as byte[]);
            }
        }

        /// <summary>
        /// What was dictated into the window, or null if nothing was.
        /// </summary>
        public CiaeDocument getDocument(IntPtr window)
        {
            lock (documents_)
            {
                CiaeDocument document;
                return documents_.TryGetValue(window, out document) ? document : null;
            }
        }

        public void discardResults(IntPtr window)
        {
            lock (documents_)
            {
                // Removing a window with no results does nothing.
                documents_.Remove(window);
            }
        }
    }
}
