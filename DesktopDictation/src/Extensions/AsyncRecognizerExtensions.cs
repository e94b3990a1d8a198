using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DorriNia;

namespace DesktopDictation.Extensions
{
    /// <summary>
    /// What the program keeps about a recognizer beside the engine: whether it sleeps (it still
    /// hears, but only its wake-up command counts) and whether recording is prevented.
    /// </summary>
    public static class AsyncRecognizerExtensions
    {
        private class RecognizerState
        {
            public bool Sleeping;
            public readonly Dictionary<string, string> GrammarFields = new Dictionary<string, string>();
        }

        private static readonly ConditionalWeakTable<AsyncRecognizer, RecognizerState> states_ = new ConditionalWeakTable<AsyncRecognizer, RecognizerState>();
        private static volatile bool recordingPrevented_;

        /// <summary>
        /// Raised, with the recognizer as sender, when it could not resume recording.
        /// </summary>
        public static event EventHandler ResumeRecordingError;

        /// <summary>
        /// While prevented, no recognizer resumes recording (a host application asks for this).
        /// </summary>
        public static void PreventRecording(bool prevent)
        {
            Logging.writeLine("AsyncRecognizerExtensions::PreventRecording " + prevent);
            recordingPrevented_ = prevent;
        }

        public static bool IsSleeping(this AsyncRecognizer recognizer)
        {
            return recognizer != null && states_.GetOrCreateValue(recognizer).Sleeping;
        }

        public static void GoToSleep(this AsyncRecognizer recognizer)
        {
            Logging.writeLine("AsyncRecognizerExtensions::GoToSleep");
            states_.GetOrCreateValue(recognizer).Sleeping = true;
        }

        /// <summary>
        /// Wakes the recognizer so that it records again; while recording is prevented it stays
        /// asleep.
        /// </summary>
        public static bool WakeUp(this AsyncRecognizer recognizer)
        {
            if (!recognizer.ResumeRecording())
            {
                return false;
            }
            Logging.writeLine("AsyncRecognizerExtensions::WakeUp");
            states_.GetOrCreateValue(recognizer).Sleeping = false;
            return true;
        }

        /// <summary>
        /// Has the recognizer take the recording device again. While recording is prevented, or
        /// when the engine fails, ResumeRecordingError is raised and false returned.
        /// </summary>
        public static bool ResumeRecording(this AsyncRecognizer recognizer)
        {
            try
            {
                if (recordingPrevented_)
                {
                    throw new InvalidOperationException("recording is prevented");
                }
                recognizer.acquireRecordingDevice();
                return true;
            }
            catch (Exception ex)
            {
                Logging.writeLine("AsyncRecognizerExtensions::ResumeRecording failed", ex);
                EventHandler handler = ResumeRecordingError;
                if (handler != null)
                {
                    handler(recognizer, EventArgs.Empty);
                }
                return false;
            }
        }

        /// <summary>
        /// Adds a grammar field to the recognizer and remembers it, so that what the speaker can
        /// say can be listed.
        /// </summary>
        public static void AddGrammarField(this AsyncRecognizer recognizer, string fieldId, string grammar)
        {
            recognizer.addGrammarField(fieldId, false, grammar, 0f);
            Dictionary<string, string> fields = states_.GetOrCreateValue(recognizer).GrammarFields;
            lock (fields)
            {
                fields[fieldId] = grammar;
            }
        }

        /// <summary>
        /// The grammar of each field added through AddGrammarField, by field id.
        /// </summary>
        public static Dictionary<string, string> GetGrammarFields(this AsyncRecognizer recognizer)
        {
            Dictionary<string, string> fields = states_.GetOrCreateValue(recognizer).GrammarFields;
            lock (fields)
            {
                return new Dictionary<string, string>(fields);
            }
        }

        /// <summary>
        /// The first alternative of a result: its best guess.
        /// </summary>
        public static AsyncResultAlternative GetBestAlternative(this AsyncResult result)
        {
            object[] alternatives = result.getResultAlternatives();
            return alternatives != null && alternatives.Length > 0 ? (AsyncResultAlternative)alternatives[0] : null;
        }
    }
}
