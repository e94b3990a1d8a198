using EvnoRexEditCtrl2Lib;
using DorriNia;

namespace DesktopDictation.DictationTarget
{
    /// <summary>
    /// Joins the controller to an editor control: the engine's speech control then drives the
    /// editor with the recognizer's results, and the controller keeps the editor's audio with
    /// the text.
    /// </summary>
    public partial class AudioEditController
    {
        public void Connect(ICdsEditorCtrl editCtrl)
        {
            _editCtrl = editCtrl;
            _ameSpeechControl.connect(_rec, editCtrl);
            _rec.speechDetected += new _IAsyncRecognizerEvents_speechDetectedEventHandler(rec_speechDetected);
            _rec.resultFinalized += new _IAsyncRecognizerEvents_resultFinalizedEventHandler(rec_resultFinalized);
            _ameSpeechControl.textDictated_deprecated += new _IAmeSpeechControlEvents_textDictated_deprecatedEventHandler(ameSpeechControl_textDictated);
            _ameSpeechControl.commandExecuted += new _IAmeSpeechControlEvents_commandExecutedEventHandler(ameSpeechControl_commandExecuted);
            _ameSpeechControl.commandFailed += new _IAmeSpeechControlEvents_commandFailedEventHandler(ameSpeechControl_commandFailed);
        }

        /// <summary>
        /// Lets the editor go; with finalizeDocument the speech control first concludes the
        /// document.
        /// </summary>
        public void Disconnect(bool finalizeDocument)
        {
            if (_editCtrl == null)
            {
                return;
            }
            _rec.speechDetected -= new _IAsyncRecognizerEvents_speechDetectedEventHandler(rec_speechDetected);
            _rec.resultFinalized -= new _IAsyncRecognizerEvents_resultFinalizedEventHandler(rec_resultFinalized);
            _ameSpeechControl.textDictated_deprecated -= new _IAmeSpeechControlEvents_textDictated_deprecatedEventHandler(ameSpeechControl_textDictated);
            _ameSpeechControl.commandExecuted -= new _IAmeSpeechControlEvents_commandExecutedEventHandler(ameSpeechControl_commandExecuted);
            _ameSpeechControl.commandFailed -= new _IAmeSpeechControlEvents_commandFailedEventHandler(ameSpeechControl_commandFailed);
            if (finalizeDocument)
            {
                _ameSpeechControl.finalizeDocument();
            }
            _ameSpeechControl.disconnect();
            _editCtrl = null;
        }
    }
}
