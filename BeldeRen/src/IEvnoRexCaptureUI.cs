/*
 * Factory interface through which a COM client creates the concrete components in this namespace,
 * plus logger setup and teardown. Some factories need objects from others, so creation has an
 * order. constructControlBar needs a RecordingControl, DictationControl and ToolsFormCollection.
 * constructFluencyEditor and constructProcessingDictationDisplay each need a DictationControl.
 */
using EvnoRexEditCtrl2Lib;
using System.Runtime.InteropServices;

namespace BeldeRen
{
	[ComVisible(true), 
	 InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
	 Guid("AAAA0DA1-2222-454e-A26F-CC84F63B3A35")]
	public interface IEvnoRexCaptureUI
	{
        [DispId(1)]
        DictationControl constructDictationControl();

        [DispId(2)]
        EnrollmentControl constructEnrollmentControl();

        [DispId(3)]
        DictionaryControl constructDictionaryControl();

        /// <summary>
        /// DispIds 4, 6 and 15 are unused in this interface.
        /// </summary>
        [DispId(5)]
        void loadWelreVanSpell(CdsEditorCtrl editorCtrl);

        [DispId(7)]
        AppSettings constructAppSettings();

        [DispId(8)]
        ToolsFormCollection constructToolsFormCollection();

        [DispId(9)]
        ProcessingDictationDisplay constructProcessingDictationDisplay(DictationControl dictationControl);

        [DispId(10)]
        ControlBar constructControlBar(RecordingControl recCtrl, DictationControl dictationControl, ToolsFormCollection toolsForm);

        [DispId(11)]
        LoginManager constructLoginManager();

        [DispId(12)]
        AvailableCommands constructAvailableCommands();

        [DispId(13)]
        FluencyEditor constructFluencyEditor(DictationControl dictationControl);

        [DispId(14)]
        RecordingControl constructRecordingControl();

        /// <summary>
        /// Declared after constructRecordingControl but numbered 18, above the 16 and 17 that
        /// follow it. It adds an enableSpeechMikeHandler flag.
        /// </summary>
        [DispId(18)]
        RecordingControl constructRecordingControl2(bool enableSpeechMikeHandler);

        [DispId(16)]
        void createDefaultLogger();

        [DispId(17)]
        void destroy();

        [DispId(19)]
        FieldManagerGoToSleep constructFieldManagerGoToSleep();
    }
}
