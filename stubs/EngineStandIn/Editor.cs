// Stand-in for the editor control (behind EvnoRexEditCtrl2Lib), a COM control that can't be
// had, and for the engine's speech control that joins it to a recognizer (AmeSpeechControl). The
// editor keeps its text, its selection, and its audio as a length in milliseconds; each dictated
// piece remembers which audio it came with. The speech control inserts what the recognizer
// dictates, and carries out its own commands, "delete that" and "undo that".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DorriNia;
using EvnoRexEditCtrl2Lib;
using Newtonsoft.Json;

namespace EngineStandIn
{
    public class Editor : CdsEditorCtrl, ICdsEditorCtrlDispatch, IAudioPlayer
    {
        private class Piece
        {
            public int CharStart, CharEnd, AudioStart, AudioEnd;
        }

        private readonly List<Piece> pieces_ = new List<Piece>();
        private readonly Stack<KeyValuePair<string, int>> undo_ = new Stack<KeyValuePair<string, int>>();
        private readonly Stack<int> audioUndo_ = new Stack<int>();

        public StringBuilder Text { get; private set; } = new StringBuilder();
        public int SelectionStart { get; set; }
        public int SelectionEnd { get; set; }
        public int AudioLength { get; private set; }
        public List<string> AudioLog { get; private set; } = new List<string>();
        public Dictionary<string, string> Properties { get; private set; } = new Dictionary<string, string>();

        public int AudioTimeAt(int charPosition)
        {
            Piece piece = pieces_.FirstOrDefault(p => charPosition >= p.CharStart && charPosition < p.CharEnd);
            return piece != null ? piece.AudioStart : (charPosition >= Text.Length ? AudioLength : 0);
        }

        /// <summary>
        /// Replaces the selection with the text, which came with the audio from the given time.
        /// </summary>
        public void InsertDictated(string text, int audioStart, int audioLength)
        {
            undo_.Push(new KeyValuePair<string, int>(Text.ToString(), SelectionEnd));
            Text.Remove(SelectionStart, SelectionEnd - SelectionStart).Insert(SelectionStart, text);
            pieces_.Add(new Piece { CharStart = SelectionStart, CharEnd = SelectionStart + text.Length, AudioStart = audioStart, AudioEnd = audioStart + audioLength });
            SelectionStart = SelectionEnd = SelectionStart + text.Length;
        }

        public void DeleteSelection()
        {
            undo_.Push(new KeyValuePair<string, int>(Text.ToString(), SelectionEnd));
            Text.Remove(SelectionStart, SelectionEnd - SelectionStart);
            SelectionEnd = SelectionStart;
        }

        public void Undo()
        {
            if (undo_.Count > 0)
            {
                KeyValuePair<string, int> before = undo_.Pop();
                Text = new StringBuilder(before.Key);
                SelectionStart = SelectionEnd = before.Value;
            }
        }

        public void SetProperty(string name, string value) { Properties[name] = value; }
        public ITextRange GetVisibleSelection() { return new Range(this); }
        public IAudioPlayer GetAudioPlayer() { return this; }
        public string getVisibleScreenContent() { return Text.ToString(); }
        public void NewDocumentSet() { Text.Clear(); pieces_.Clear(); undo_.Clear(); SelectionStart = SelectionEnd = 0; }
        public int AutoCapSpacesAfterPeriod { get; set; }
        public ICdsEditorDocument GetVisibleDocument() { throw StandIn.NotServed("GetVisibleDocument"); }
        public void SetFocusJavaOnly() { }
        public void Cut() { throw StandIn.NotServed("Cut"); }
        public void Copy() { throw StandIn.NotServed("Copy"); }
        public void Paste() { throw StandIn.NotServed("Paste"); }

        public void ReplaceAudio(int startTime, int endTime, object audio, int audioLength)
        {
            audioUndo_.Push(AudioLength);
            AudioLength += audioLength - (endTime - startTime);
            AudioLog.Add("replace " + startTime + "-" + endTime + " with " + audioLength);
        }

        public void DeleteAudio(int startTime, int endTime)
        {
            audioUndo_.Push(AudioLength);
            AudioLength -= endTime - startTime;
            AudioLog.Add("delete " + startTime + "-" + endTime);
        }

        public void UndoReplaceAudio()
        {
            if (audioUndo_.Count > 0)
            {
                AudioLength = audioUndo_.Pop();
            }
            AudioLog.Add("undo");
        }

        public void LoadEmptyAudio() { AudioLength = 0; audioUndo_.Clear(); AudioLog.Add("empty"); }
        public void LoadAudioFromStream(object stream) { throw StandIn.NotServed("LoadAudioFromStream"); }
        public void AudioStreamingComplete() { }
        public void LoadAudio(string fileName) { throw StandIn.NotServed("LoadAudio"); }
        public void SaveAudio(string fileName, string format) { throw StandIn.NotServed("SaveAudio"); }
        public void SaveAudioToStream(object stream, string format) { throw StandIn.NotServed("SaveAudioToStream"); }
        public bool CanPlayback() { return AudioLength > 0; }

        private class Pointer : ITextPointer
        {
            private readonly Editor editor_;
            public int Position;

            public Pointer(Editor editor, int position) { editor_ = editor; Position = position; }

            public void MoveTo(ITextPointer other) { Position = ((Pointer)other).Position; }
            public void MoveToBeginOfDocument() { Position = 0; }
            public void MoveToEndOfDocument() { Position = editor_.Text.Length; }
            public bool IsAtSameCharacterPosition(ITextPointer other) { return Position == ((Pointer)other).Position; }
            public void MoveToPrevWordBegin() { throw StandIn.NotServed("MoveToPrevWordBegin"); }
            public void MoveToNextWordEnd() { throw StandIn.NotServed("MoveToNextWordEnd"); }
            public int GetCoordsX() { throw StandIn.NotServed("GetCoordsX"); }
            public int GetCoordsY(bool top) { throw StandIn.NotServed("GetCoordsY"); }
        }

        private class Range : ITextRange
        {
            private readonly Editor editor_;
            private readonly Pointer begin_, end_;

            public Range(Editor editor)
            {
                editor_ = editor;
                begin_ = new Pointer(editor, editor.SelectionStart);
                end_ = new Pointer(editor, editor.SelectionEnd);
            }

            public ITextPointer GetBegin() { return begin_; }
            public ITextPointer GetEnd() { return end_; }
            public string GetText() { return editor_.Text.ToString(begin_.Position, end_.Position - begin_.Position); }
            public int GetAudioStartTime() { return editor_.AudioTimeAt(begin_.Position); }
            public int GetAudioEndTime() { return editor_.AudioTimeAt(end_.Position); }

            public void Select()
            {
                editor_.SelectionStart = begin_.Position;
                editor_.SelectionEnd = end_.Position;
            }

            public void SetProperty(string name, string value) { throw StandIn.NotServed("ITextRange.SetProperty"); }
            public ITextRange Duplicate() { throw StandIn.NotServed("Duplicate"); }
            public void InsertText(string text) { throw StandIn.NotServed("InsertText"); }
            public void InsertNewLine() { throw StandIn.NotServed("InsertNewLine"); }
            public void ReplaceText(string text) { throw StandIn.NotServed("ReplaceText"); }
            public void Delete() { throw StandIn.NotServed("Delete"); }
            public void NormalizeSpacesAndAutoCap() { throw StandIn.NotServed("NormalizeSpacesAndAutoCap"); }
            public void BeginUndoUnit(string name) { throw StandIn.NotServed("BeginUndoUnit"); }
            public void EndUndoUnit() { throw StandIn.NotServed("EndUndoUnit"); }
        }
    }

    /// <summary>
    /// The engine's speech control for the editor: dictation heard by the connected recognizer is
    /// reported with textDictated_deprecated; its commands are carried out on the editor and
    /// reported with commandExecuted, the command named in the result's detail.
    /// </summary>
    public class AmeSpeechControl : DorriNia.AmeSpeechControl
    {
        public const string DeleteFieldId = "AME.Delete", UndoFieldId = "AME.Undo";

        private AsyncRecognizer recognizer_;
        private Editor editor_;

        public void connect(AsyncRecognizer rec, object cdsEditorCtrlDisp)
        {
            recognizer_ = rec;
            editor_ = (Editor)cdsEditorCtrlDisp;
            rec.addGrammarField(DeleteFieldId, false, "delete that", 0f);
            rec.addGrammarField(UndoFieldId, false, "undo that", 0f);
            rec.resultFinalized += recognizer_resultFinalized;
        }

        public void disconnect()
        {
            if (recognizer_ != null)
            {
                recognizer_.resultFinalized -= recognizer_resultFinalized;
                recognizer_ = null;
            }
        }

        private void recognizer_resultFinalized(AsyncRecognizer recognizer, AsyncResult result)
        {
            var alternative = (AsyncResultAlternative)result.getResultAlternatives()[0];
            if (alternative.getFieldType() == "DICTATION")
            {
                textDictated_deprecated?.Invoke(this, result);
            }
            else if (alternative.getFieldId() == DeleteFieldId || alternative.getFieldId() == UndoFieldId)
            {
                string command = alternative.getFieldId() == DeleteFieldId ? "DELETE_SELECTION" : "UNDO";
                if (command == "UNDO") editor_.Undo(); else editor_.DeleteSelection();
                var executed = new ResultAlternative(alternative.getText(), "GRAMMAR", alternative.getFieldId(), JsonConvert.SerializeObject(new { command }));
                commandExecuted?.Invoke(this, new Result(executed));
            }
        }

        public void insertDictatedTextWithTimestamps(AsyncResult result, int startTime)
        {
            var alternative = (AsyncResultAlternative)result.getResultAlternatives()[0];
            editor_.InsertDictated(alternative.getText(), startTime, result.getResultAudioLength());
        }

        public void insertNormalWithTimestamps(string xmlString, AsyncResult result, int startTime)
        {
            editor_.InsertDictated(System.Xml.Linq.XElement.Parse(xmlString).Value, startTime, result.getResultAudioLength());
        }

        public void UpdateCaretPositionAfter(AsyncResult result) { }
        public void finalizeDocument() { }
        public void initializeDocument(string documentName) { editor_.NewDocumentSet(); }
        public void updateScreenContentGrammar() { }
        public void execCommand(string @string) { throw StandIn.NotServed("execCommand"); }
        public void setProperty(string propName, string propValue) { throw StandIn.NotServed("setProperty"); }
        public string getProperty(string propName) { throw StandIn.NotServed("getProperty"); }

        public event _IAmeSpeechControlEvents_commandExecutedEventHandler commandExecuted;
        public event _IAmeSpeechControlEvents_commandFailedEventHandler commandFailed;
        public event _IAmeSpeechControlEvents_textDictated_deprecatedEventHandler textDictated_deprecated;
        public event _IAmeSpeechControlEvents_performCorrectionEventHandler performCorrection;
    }
}
