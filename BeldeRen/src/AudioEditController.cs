/*
 * Connects a speech recognizer and a speech-control object to an audio editor control, so that
 * recognition results replace, insert or delete audio in the editor's visible selection.
 * Recognizer and speech-control callbacks are marshalled through context.Send onto the
 * SynchronizationContext captured at construction, and private handlers then do the editor work.
 * Those handlers read the selection, call the audio player, set the dirty flag, discard the result
 * audio and report through StatusUpdateEvent. Speech detection stores the selection range that a
 * later DELETE command removes. Results are routed to insertNormal only when their field id
 * matches the one set by LoadMacroGrammar.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using NS = EvnoRexEditCtrl2Lib;
using ASR = DorriNia;
using Newtonsoft.Json;
using log4net;

namespace BeldeRen
{
    public partial class AudioEditController
    {
        public delegate void StatusUpdateHandler(string status);
        /// <summary>
        /// Supplies macro text for a finalized macro-grammar result; if it returns null, macroify
        /// throws and insertNormal's catch logs and reports it.
        /// </summary>
        public delegate string MacroCallback(ASR.AsyncResult result);
        public class MacroGrammar
        {
            public string Id { get; set; }
            public string Grammar { get; set; }
            public MacroCallback Callback { get; set; }
        }
        /// <summary>
        /// Audio span of the editor selection, in the units that GetAudioStartTime and
        /// GetAudioEndTime report.
        /// </summary>
        public class TimeRange
        {
            public int StartTime { get; set; }
            public int EndTime { get; set; }
        }

        private ILog _log = LogManager.GetLogger(typeof(AudioEditController));
        private NS.ICdsEditorCtrl _editCtrl;
        private ASR.AsyncRecognizer _rec;
        private ASR.AmeSpeechControl _ameSpeechControl;
        private SynchronizationContext context;
        private string _macroGrammarFieldId;
        private MacroCallback _getMacro;
        /// <summary>
        /// Set after every audio replacement and every parsed voice command; read by IsDirty and by
        /// the dirty-checked stream SaveAudio.
        /// </summary>
        private bool _dirty;
        private MacroGrammar macroGrammar;
        private StatusUpdateHandler _statusUpdated;
        /// <summary>
        /// Range captured when speech begins, so DELETE removes the span that was selected then,
        /// not the span selected when the command finishes.
        /// </summary>
        private int _startTime;
        private int _endTime;
        /// <summary>
        /// Recent command texts shown in status updates, newest first; cleared when more than two
        /// seconds have passed since _prevResultTime.
        /// </summary>
        private string _prevResult;
        private DateTime _prevResultTime = DateTime.Now;

        public AudioEditController(ASR.AsyncRecognizer rec, ASR.AmeSpeechControl ameSpeechControl)
        {

            _rec = rec;
            _ameSpeechControl = ameSpeechControl;

            // Without a current context, a plain SynchronizationContext is used, whose Send runs
            // the callback synchronously on the calling thread.
            context = SynchronizationContext.Current ?? new SynchronizationContext();
        }


        /// <summary>
        /// A Stream argument binds to the Stream overload, which wraps it in ManagedIStream; this
        /// overload passes the object to the player unchanged. Both overloads signal streaming
        /// complete after loading.
        /// </summary>
        public void LoadAudio(object stream)
        {
            _editCtrl.GetAudioPlayer().LoadAudioFromStream(stream);
            _editCtrl.GetAudioPlayer().AudioStreamingComplete();
        }

        public bool IsDirty { get { return _dirty; } }

        /// <summary>
        /// Initialize the macro grammar.
        /// </summary>
        public void LoadMacroGrammar(string fieldId, string grammar, MacroCallback getMacro)
        {
            macroGrammar = new MacroGrammar
            {
                Id = fieldId,
                Grammar = grammar,
                Callback = getMacro
            };

            _macroGrammarFieldId = fieldId;
            _getMacro = getMacro;
            // Registers the grammar under fieldId and commits it at once, so results tagged with
            // this field id can reach onResultFinalized and then insertNormal.
            _rec.addGrammarField(fieldId, false, grammar, 0f);
            _rec.commitChangesEagerly();
        }

        public void LoadAudio(string filename)
        {
            _editCtrl.GetAudioPlayer().LoadAudio(filename);
        }

        public void LoadAudio(Stream audioStream)
        {
            var stream = new ManagedIStream(audioStream);
            _editCtrl.GetAudioPlayer().LoadAudioFromStream(stream);
            _editCtrl.GetAudioPlayer().AudioStreamingComplete();
        }

        public void SaveAudio(string filename, string format)
        {
            _editCtrl.GetAudioPlayer().SaveAudio(filename, "WAV");
        }

        /// <summary>
        /// Writes only when the dirty flag is set; for an unmodified document the stream is left
        /// untouched.
        /// </summary>
        public void SaveAudio(Stream stream, string format)
        {
            if (IsDirty)
            {
                saveAudioToStream(stream, format);
            }
        }

        /// <summary>
        /// True forces a write whatever the dirty state; false falls back to the dirty-checked
        /// overload.
        /// </summary>
        public void SaveAudio(Stream stream, string format, bool ignoreDirty)
        {
            if (ignoreDirty)
            {
                saveAudioToStream(stream, format);
            }
            else
            {
                SaveAudio(stream, format);
            }
        }

        private void saveAudioToStream(Stream stream, string format)
        {
            var managedStream = new ManagedIStream(stream);
            _editCtrl.GetAudioPlayer().SaveAudioToStream(managedStream, "WAV");
        }

        public void Disconnect()
        {
            Disconnect(true);
        }

        /// <summary>
        /// The Synchronized accessors lock the instance while combining delegates, so subscriptions
        /// made at the same time from different threads don't drop each other's handlers.
        /// </summary>
        public event StatusUpdateHandler StatusUpdateEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _statusUpdated += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _statusUpdated -= value; }
        }

        /// <summary>
        /// The handlers below call this inside context.Send, so subscribers run on the captured
        /// context.
        /// </summary>
        private void OnStatusUpdate(string status)
        {
            if (_statusUpdated != null) _statusUpdated.Invoke(status);
        }

        private TimeRange getCurrentTimeRange()
        {
            var selection = _editCtrl.GetVisibleSelection();
            int StartTime = selection.GetAudioStartTime();
            int EndTime = selection.GetAudioEndTime();

            return new TimeRange { StartTime = StartTime, EndTime = EndTime };
        }

        /// <summary>
        /// On failure the exception is logged and rethrown, and _startTime/_endTime keep their
        /// previous values.
        /// </summary>
        private void updateTimeRange()
        {
            try
            {
                TimeRange range = getCurrentTimeRange();
                _startTime = range.StartTime;
                _endTime = range.EndTime;
            }
            catch (Exception clex)
            {
                _log.Warn("Couldn't update AME selection range:", clex);
                throw;
            }
        }

        private void rec_speechDetected(ASR.AsyncRecognizer rec)
        {
            // Send blocks the recognizer's calling thread until the range update has run on the
            // captured context.
            context.Send(obj => { updateTimeRange(); }, null);
        }

        private void rec_resultFinalized(ASR.AsyncRecognizer rec, ASR.AsyncResult result)
        {
            context.Send(obj => { onResultFinalized(result); }, null);
        }

        private void ameSpeechControl_textDictated( ASR.AmeSpeechControl ctrl, ASR.AsyncResult result)
        {
            context.Send(obj => { onTextDictated(result); }, null);
        }

        private void ameSpeechControl_commandFailed( ASR.AmeSpeechControl ctrl, ASR.AsyncResult result, string errorMessage)
        {
            context.Send(obj => { OnStatusUpdate("Command failed: " + errorMessage); }, null);
        }

        private void ameSpeechControl_commandExecuted( ASR.AmeSpeechControl ctrl, ASR.AsyncResult result)
        {
            context.Send(obj => { onCommandExecuted(result); }, null);
        }

        private void onResultFinalized(ASR.AsyncResult result)
        {
            try
            {
                // Only the first alternative is checked; an empty alternatives array throws and is
                // logged below, and results for other field ids are ignored here.
                var alt = (ASR.AsyncResultAlternative)((object[])result.getResultAlternatives())[0];

                if (alt.getFieldId() == _macroGrammarFieldId)
                {
                    insertNormal(result);
                }
            }
            catch (Exception x) {
                _log.Error("Error processing finalized async result: ", x);
                OnStatusUpdate("Error processing finalized async result: " + x.Message);
            }
        }

        private void onTextDictated(ASR.AsyncResult result)
        {
            try
            {
                var alt = (ASR.AsyncResultAlternative)((object[])result.getResultAlternatives())[0];
                var selection = _editCtrl.GetVisibleSelection();

                // Begin and end at the same character position means a collapsed selection, an
                // insertion point with no span.
                var isAtCursor = selection.GetBegin().IsAtSameCharacterPosition(selection.GetEnd());
                int start = selection.GetAudioStartTime();
                // Example: a cursor at audio time 5000 gives start=end=5000, so ReplaceAudio
                // inserts the new audio without removing any; a selection from 5000 to 8000
                // replaces those 3000 units.
                int end = isAtCursor ? start : selection.GetAudioEndTime(); // Inserting text shouldn't overrite transcript at insert point

                // Replace the entire selection with the new text and audio
                _editCtrl.GetAudioPlayer().ReplaceAudio(
                    start, end, result.getResultAudio(), result.getResultAudioLength());
                _dirty = true;

                _log.Info("calling IAudioPlayer.ReplaceAudio(" + start + ", " + end + ", " + alt.getText() + "," + result.getResultAudioLength() + ")");

                // Insert the individual words (again to handle the audio) and load
                // the updated documents
                var fieldId = alt.getFieldId();
                var fieldType = alt.getText();
                var detail = alt.getDetail();

                // text insertion will replace current selection before inserting itself

                _ameSpeechControl.insertDictatedTextWithTimestamps(result, start);

                // Discarded only after both ReplaceAudio and the text insertion have read the
                // result audio.
                result.discardResultAudio();

                OnStatusUpdate("replaced text and audio at " + start + "-" + end + " with " + alt.getText());
            }
            catch (Exception x)
            {
                _log.Error("Error processing dictated text: ", x);
                OnStatusUpdate("Error processing dictated text: " + x.Message);
            }
        }

        private void onCommandExecuted(ASR.AsyncResult result)
        {
            try
            {
                var alt = (ASR.AsyncResultAlternative)((object[])result.getResultAlternatives())[0];

                // check if delay has passed since last command execution
                var span = DateTime.Now - _prevResultTime;

                // _prevResultTime changes only here, so the two-second window counts from the last
                // reset, not from the previous command. Commands at 0s and 1.5s share one list; a
                // command at 2.5s clears it, even though it came 1s after the previous one.
                if (span.TotalSeconds > 2)
                {
                    _prevResult = string.Empty;
                    _prevResultTime = DateTime.Now;
                }

                var res = "'" + alt.getText() + "' conf=" + alt.getConfidence();
                // Newest entry goes first; the trailing ", " comes from the empty string set at
                // reset.
                _prevResult = res + ", " + _prevResult;

                OnStatusUpdate("commandExecuted: " + _prevResult);

                result.discardResultAudio();

                // If the detail does not parse to a JSON object, the cast or ContainsKey throws
                // and the catch reports it.
                var json = (Newtonsoft.Json.JavaScriptObject)JavaScriptConvert.DeserializeObject(alt.getDetail());
                if (json.ContainsKey("command"))
                {
                    var command = ((string)json["command"]);

                    // Any command text containing DELETE removes the range saved at the last
                    // speech detection; UNDO must match exactly.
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
                // Set for every parsed command, including those that are neither DELETE nor UNDO.
                _dirty = true;
            }
            catch (Exception x)
            {
                _log.Error("Error processing voice command: ", x);
                OnStatusUpdate("Error processing voice command: " + x.Message);
            }
        }

        /// <summary>
        /// Text is inserted at the selection's start time before the selected audio is replaced.
        /// The result audio is discarded last, because both steps read it.
        /// </summary>
        private void insertNormal(ASR.AsyncResult result)
        {
            try
            {
                // Replace all selected text with <normal mm:state="normal">text</normal>,
                // for each state

                var selection = _editCtrl.GetVisibleSelection();
                var start = selection.GetAudioStartTime();
                var end = selection.GetAudioEndTime();

                var macro = macroify(_getMacro(result));
                _ameSpeechControl.insertNormalWithTimestamps(macro, result, start);

                // replace the selected audio with selected macro audio instead.
                // Hack to replace full macro audio with single audio
                _editCtrl.GetAudioPlayer().ReplaceAudio(
                    start, end, result.getResultAudio(), result.getResultAudioLength());
                _dirty = true;

                result.discardResultAudio();

                var resultAlt = (ASR.AsyncResultAlternative)((object[])result.getResultAlternatives())[0];
                OnStatusUpdate("Inserted normal at " + start + "-" + end + " with audio: " + resultAlt.getText());
            }
            catch (Exception x)
            {
                _log.Error("Error processing normal grammar: ", x);
                OnStatusUpdate("Error processing normal grammar: " + x.Message);
            }
        }

        /// <summary>
        /// Text that already contains the namespace marker is returned unchanged. Any other text is
        /// wrapped in a normal element carrying that namespace, holding one content element in
        /// state normal. Example: "BP ok" becomes &lt;normal ...&gt;&lt;content
        /// mm:state='normal'&gt;BP ok&lt;/content&gt;&lt;/normal&gt;. The text goes in as markup,
        /// so it must already be well-formed XML content.
        /// </summary>
        private string macroify(string macro)
        {
            if (macro.Contains( "urn:hl7-org:v3" )) return macro;
            return "<normal xmlns='urn:hl7-org:v3' xmlns:mm='http://welrevan.com/cdaExtensions'>"
                + "<content mm:state='normal'>" + macro + "</content></normal>";
        }

        /// <summary>
        /// Clears the document set and the player's audio together, so text and audio both start
        /// out empty.
        /// </summary>
        private void loadNew()
        {
            _editCtrl.NewDocumentSet();
            _editCtrl.GetAudioPlayer().LoadEmptyAudio();
        }
    }
}
