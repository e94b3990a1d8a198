/*
 * Drives audio editing alongside dictation in an editor control. Recognizer and speech-control
 * callbacks are marshalled with SynchronizationContext.Send onto the context captured at
 * construction; they then replace or delete audio in the editor's audio player at the current
 * visible selection and report progress through StatusUpdateEvent. Dictated text replaces the
 * selected audio with time-stamped text, and a finalized result from the field registered by
 * LoadMacroGrammar is inserted as macro markup. Executed commands can delete audio in the span
 * captured at speech start or undo the last replacement. Edits set the dirty flag, which gates
 * SaveAudio unless ignoreDirty is true.
 */
using System;
using EvnoRexEditCtrl2Lib;
using DorriNia;
using DesktopDictation.FluencyEditor;
using Newtonsoft.Json;
using comutil = System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Xml.Serialization;

namespace DesktopDictation.DictationTarget
{
    public partial class AudioEditController
    {
        // EvnoRexEditCtrl2 editor control
        private ICdsEditorCtrl _editCtrl;

        // Async recognizer
        private AsyncRecognizer _rec;
        private AmeSpeechControl _ameSpeechControl;

        log4net.ILog _log = log4net.LogManager.GetLogger(typeof(AudioEditController));

        /// <summary>
        /// Marks the start of the current status burst; onCommandExecuted resets it only after more
        /// than two seconds have passed.
        /// </summary>
        DateTime _prevResultTime = System.DateTime.Now;

        SynchronizationContext context;

        public AudioEditController(AsyncRecognizer rec, AmeSpeechControl ameSpeechControl)
        {
            _rec = rec;
            _ameSpeechControl = ameSpeechControl;
            // Without a current context the base SynchronizationContext is used, whose Send runs
            // the callback inline on the calling thread.
            context = SynchronizationContext.Current ?? new SynchronizationContext();
        }
        /// <summary>
        /// Hands the object straight to the player, unlike the Stream overload, which wraps it in
        /// ManagedIStream first; both mark streaming complete right after loading.
        /// </summary>
        public void LoadAudio(object stream)
        {
            _editCtrl.GetAudioPlayer().LoadAudioFromStream(stream);
            _editCtrl.GetAudioPlayer().AudioStreamingComplete();
        }


        public bool IsDirty
        {
            get { return _dirty; }
        }

        string _macroGrammarFieldId;
        MacroCallback _getMacro;
        /// <summary>
        /// Set after each audio replacement or executed command, and checked by the two-argument
        /// SaveAudio.
        /// </summary>
        bool _dirty;
        MacroGrammar macroGrammar;
        public class MacroGrammar
        {
            public string Id { get; set; }
            public string Grammar { get; set; }
            public MacroCallback Callback { get; set; }
        }

        /// <summary>
        /// Registers the grammar under fieldId with the recognizer and commits at once;
        /// onResultFinalized compares results against this field id, and getMacro supplies the
        /// markup text for insertNormal.
        /// </summary>
        public void LoadMacroGrammar(string fieldId, string grammar, MacroCallback getMacro)
        {
            macroGrammar = new MacroGrammar() { Id = fieldId, Grammar = grammar, Callback = getMacro };
            _macroGrammarFieldId = fieldId;
            _getMacro = getMacro;
            _rec.addGrammarField(fieldId, false, grammar, 0.0f);
            _rec.commitChangesEagerly();
        }

        public void LoadAudio(string filename)
        {
            _editCtrl.GetAudioPlayer().LoadAudio(filename);
        }

        public void LoadAudio(System.IO.Stream audioStream)
        {
            ManagedIStream istr = new ManagedIStream(audioStream);
            _editCtrl.GetAudioPlayer().LoadAudioFromStream(istr);
            _editCtrl.GetAudioPlayer().AudioStreamingComplete();
        }


        public void SaveAudio(string filename, string format)
        {
            _editCtrl.GetAudioPlayer().SaveAudio(filename, format);
        }

        public void SaveAudio(System.IO.Stream stream, string format)
        {
            // When no edit has been made, nothing is written and the stream is left untouched.
            if (IsDirty)
            {
                saveAudioToStream(stream, format);
            }
        }

        public void SaveAudio(System.IO.Stream stream, string format, bool ignoreDirty)
        {
            // With ignoreDirty false this defers to the dirty check of the two-argument overload.
            if (ignoreDirty)
            {
                saveAudioToStream(stream, format);
            }
            else
            {
                SaveAudio(stream, format);
            }
        }

        private void saveAudioToStream(System.IO.Stream stream, string format)
        {
            ManagedIStream istr = new ManagedIStream(stream);
            _editCtrl.GetAudioPlayer().SaveAudioToStream(istr, format);
        }

        public void Disconnect()
        {
            Disconnect(true);
        }

        public delegate string MacroCallback(AsyncResult result);

        public delegate void StatusUpdateHandler(string status);
        public event StatusUpdateHandler StatusUpdateEvent;
        void OnStatusUpdate(string status)
        {
            if (StatusUpdateEvent != null)
            {
                StatusUpdateEvent(status);
            }
        }

        public delegate void TextInsertedHandler(DorriNia.IAsyncResult res, string text);
        public event TextInsertedHandler TextInserted;

        public class TimeRange
        {
            public int StartTime { get; set; }
            public int EndTime { get; set; }
        }

        /// <summary>
        /// Maps the editor's visible text selection to its audio start and end times.
        /// </summary>
        private TimeRange getCurrentTimeRange()
        {
            ITextRange range = _editCtrl.GetVisibleSelection();

            int start = range.GetAudioStartTime();
            int end = range.GetAudioEndTime();

            return new TimeRange() { StartTime = start, EndTime = end };
        }

        private void updateTimeRange()
        {
            try
            {
                var range = getCurrentTimeRange();
                _startTime = range.StartTime;
                _endTime = range.EndTime;
            }
            catch (Exception ex)
            {
                _log.Warn("Couldn't update AME selection range:", ex);
                // The warning is logged and the exception is rethrown, so inside
                // rec_speechDetected it surfaces through context.Send.
                throw;
            }
        }

        private void rec_speechDetected(AsyncRecognizer rec)
        {
            // Send waits for the capture, so _startTime and _endTime hold the selection as it was
            // when speech was detected; a later DELETE command acts on that span.
            context.Send((obj) =>
                {
                    updateTimeRange();
                }, null);
        }

        private void rec_resultFinalized(AsyncRecognizer rec, AsyncResult result)
        {
            context.Send((obj) => { onResultFinalized(result); }, null);
        }

        private void ameSpeechControl_textDictated(AmeSpeechControl ctrl, AsyncResult result)
        {
            context.Send((obj) => { onTextDictated(result); }, null);
        }

        private void ameSpeechControl_commandFailed(AmeSpeechControl ctrl, AsyncResult result, string errorMessage)
        {
            context.Send((obj) =>
                {
                    OnStatusUpdate("Command failed: " + errorMessage);
                }, null);
        }

        private void ameSpeechControl_commandExecuted(AmeSpeechControl ctrl, AsyncResult result)
        {
            context.Send((obj) => { onCommandExecuted(result); }, null);
        }

        private void onResultFinalized(AsyncResult result)
        {
            try
            {
                // Only the top alternative is examined; results from any other field are ignored
                // here.
                var alt = (AsyncResultAlternative)((object[])result.getResultAlternatives())[0];
                if (alt.getFieldId() == this._macroGrammarFieldId)
                {
                    insertNormal(result);
                }
            }
            catch (Exception ex)
            {
                _log.Error("Error processing finalized async result: ", ex);
                OnStatusUpdate("Error processing finalized async result: " + ex.Message);
            }
        }

        private void onTextDictated(AsyncResult result)
        {
            try
            {
                AsyncResultAlternative alt = (AsyncResultAlternative)((object[])result.getResultAlternatives())[0];

                ITextRange range = _editCtrl.GetVisibleSelection();

                // When begin and end sit at the same character, end is set to start, so
                // ReplaceAudio inserts at that point: a caret at 1500 gives 1500 to 1500, while a
                // selection spanning 1000 to 2500 replaces that span.
                bool isSameCharPos = range.GetBegin().IsAtSameCharacterPosition(range.GetEnd());

                int start = range.GetAudioStartTime();

                int end = isSameCharPos ? start : range.GetAudioEndTime();

                // The audio must be replaced before discardResultAudio below releases the result's
                // audio.
                _editCtrl.GetAudioPlayer().ReplaceAudio(start, end, result.getResultAudio(), result.getResultAudioLength());
                _dirty = true;
                _log.Info("calling IAudioPlayer.ReplaceAudio(" + start + ", " + end + ", " + alt.getText() + "," + result.getResultAudioLength() + ")");

                var id = alt.getFieldId();
                var text = alt.getText();
                var detail = alt.getDetail();

                // Receives the same start offset the audio was placed at.
                _ameSpeechControl.insertDictatedTextWithTimestamps(result, start);

                result.discardResultAudio();

                OnStatusUpdate("replaced text and audio at " + start + "-" + end + " with " + alt.getText());
                if (this.TextInserted != null)
                {
                    this.TextInserted(result, text);
                }
            }
            catch (Exception ex)
            {
                _log.Error("Error processing dictated text: ", ex);
                OnStatusUpdate("Error processing dictated text: " + ex.Message);
            }
        }

        string _prevResult;
        private void onCommandExecuted(AsyncResult result)
        {
            try
            {
                var alt = (AsyncResultAlternative)((object[])result.getResultAlternatives())[0];
                // Commands within two seconds of the burst start are chained newest first: 'a'
                // then 'b' shows "'b' conf=..., 'a' conf=..., ". After more than two seconds the
                // list restarts. The time is reset only on a restart, so the window runs from the
                // first command of a burst, not the latest one.
                var timeSinceLastRes = System.DateTime.Now - _prevResultTime;
                if (timeSinceLastRes.TotalSeconds > 2)
                {
                    _prevResult = string.Empty;
                    _prevResultTime = System.DateTime.Now;
                }
                var currRes = "'" + alt.getText() + "' conf=" + alt.getConfidence();
                _prevResult = currRes + ", " + _prevResult;
                OnStatusUpdate("commandExecuted: " + _prevResult);

                result.discardResultAudio();

                // The top alternative's detail is parsed as a JSON object. A command containing
                // DELETE anywhere, say DELETE_WORD, removes audio in the span saved at speech
                // detection, while UNDO must match exactly.
                Newtonsoft.Json.JavaScriptObject jsonObject = (JavaScriptObject)Newtonsoft.Json.JavaScriptConvert.DeserializeObject(alt.getDetail());

                if (jsonObject.ContainsKey("command"))
                {
                    string command = (string)jsonObject["command"];

                    if (command.Contains("DELETE"))
                    {
                        _editCtrl.GetAudioPlayer().DeleteAudio(_startTime, _endTime);
                        OnStatusUpdate("Deleted audio at " + _startTime + "-" + _endTime);
                    }
                    else if (command == "UNDO")
                    {
                        _editCtrl.GetAudioPlayer().UndoReplaceAudio();
                        OnStatusUpdate("Undid replace audio");
                    }
                }
                // Set even when no command matched or the detail had no command key.
                _dirty = true;
            }
            catch (Exception ex)
            {
                _log.Error("Error processing voice command: ", ex);
                OnStatusUpdate("Error processing voice command: " + ex.Message);
            }
        }

        /// <summary>
        /// Audio span captured by updateTimeRange; both stay 0 until the first capture.
        /// </summary>
        private int _startTime;
        private int _endTime;

        private void insertNormal(AsyncResult result)
        {
            try
            {
                // replace text and audio at cursor location with time-stamped normal
                ITextRange range = _editCtrl.GetVisibleSelection();
                int start = range.GetAudioStartTime();
                int end = range.GetAudioEndTime();

                // _getMacro is the callback given to LoadMacroGrammar; its text is wrapped by
                // macroify before insertion.
                string macro = macroify(_getMacro(result));

                // Here the text goes in before the audio replacement, the reverse of
                // onTextDictated; both use the same start offset.
                _ameSpeechControl.insertNormalWithTimestamps(macro, result, start);

                _editCtrl.GetAudioPlayer().ReplaceAudio(start, end, result.getResultAudio(), result.getResultAudioLength());
                _dirty = true;

                result.discardResultAudio();

                var alt = (AsyncResultAlternative)((object[])result.getResultAlternatives())[0];
                OnStatusUpdate("Inserted normal at " + start + "-" + end + " with audio: " + alt.getText());
            }
            catch (Exception ex)
            {
                _log.Error("Error processing normal grammar: ", ex);
                OnStatusUpdate("Error processing normal grammar: " + ex.Message);
            }
        }

        string macroify(string macro)
        {
            // Markup already carrying the HL7 v3 namespace is returned unchanged, so wrapping
            // never nests; plain text such as abc is enclosed in a normal element holding a
            // content element with state normal.
            if (macro.Contains("urn:hl7-org:v3")) return macro; // already macro'ified
            return "<normal xmlns='urn:hl7-org:v3' xmlns:mm='http://welrevan.com/cdaExtensions'><content mm:state='normal'>" + macro + "</content></normal>";
        }

        private void loadNew()
        {
            // Resets both the document set and the audio player to empty.
            _editCtrl.NewDocumentSet();
            _editCtrl.GetAudioPlayer().LoadEmptyAudio();
        }
    }
}
