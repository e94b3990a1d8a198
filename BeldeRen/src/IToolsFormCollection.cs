using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using DorriNia;
using BeldeRen.UI;

namespace BeldeRen
{
	/// <summary>
	/// Low-level interface for the ToolsFormCollection
	/// </summary>
    [ComVisible(true)]
    [Guid("CD667061-6E9A-423c-8AC8-B7A101F2E774")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IToolsFormCollection
	{
        #region public methods to show and hide tools forms

        /// <summary>
        ///  method to set the recognizer (recognition engine) to the tools forms.
        /// </summary>
        [DispId(1)]
        void SetRecognizer( AsyncRecognizer rec, UserManager userManager, UserSettings userSettings );

        /// <summary>
        /// show/hide the big record button on the gain normalization form
        /// </summary>
        [DispId(2)]
        void ShowRecordButtonOnGainEnrollment( bool show );

        /// <summary>
        /// shows the tools form for the passed form identifier
        /// </summary>
        /// <returns> the form as IFluencyForm (interface defining form.Close()) </returns>
        [DispId(3)]
        IFluencyForm ShowForm(FormIdentifier id);

        /// <summary>
        /// shows the tools form for the passed form identifier
        /// </summary>
        /// <returns> the form as IFluencyForm (interface defining form.Close()) </returns>
        [DispId(4)]
        IFluencyForm ShowFormWithOwner(FormIdentifier id, IntPtr ownerWindowHandle);

        /// <summary>
        /// sets a LoginManager for  user management, e.g. used to update the user list on users edition or deletion
        /// </summary>
        /// <param name="loginManager"> the login manager for user management </param>
        [DispId(5)]
        void SetLoginManager(LoginManager loginManager);

        /// <summary>
        /// sets the RecordingControl, 
        /// e.g. for the use on mic sensitivity test, which uses a recording loop for replay
        /// </summary>
        /// <param name="recCtrl">the recording control to be used </param>
        [DispId(6)]
        void SetRecordingControl(RecordingControl recCtrl);

        /// <summary>
        /// shows the Enrollment form 
        /// </summary>
        /// <returns>the control of the enrollment form</returns>
        [DispId(7)]
		IEnrollmentControl ShowEnrollmentForm();
		
        /// <summary>
        /// shows the Dictionary form
        /// </summary>
		/// <returns> the control of the Dictionary form </returns>
        [DispId(8)]
		IDictionaryControl ShowDictionaryForm();

        /// <summary>
        /// shows the commands form 
        /// </summary>
        [DispId(9)]
        ISpeechCommandControl ShowCommandsForm();

        /// <summary>
        /// shows the options form
        /// </summary>
		/// <returns> the control of the options form </returns>
        [DispId(10)]
		IOptionsControl ShowOptionsForm();

        /// <summary>
        /// shows the microphone setup wizard
        /// </summary>
        /// <returns>the Wizard GUI object</returns>
        [DispId(11)]
        object ShowMicrophoneWizard();

        /// <summary>
        /// shows the mic sensitivity form
        /// </summary>
        [DispId(12)]
        void ShowMicrophoneSensitivityForm();

        /// <summary>
        /// shows the microphone selection form
        /// </summary>
        [DispId(18)]
        void ShowMicrophoneSelectionForm();

        #endregion

        /// <summary>
        /// cleans up the ToolsFormCollection, e.g. while switching the user, and hides all tool forms
        /// </summary>
        [DispId(13)]
        void ClearRecognizer();

        /// <summary>
        /// determines whether the tools form with the given identifier is currently visible
        /// </summary>
        /// <param name="formId"> a tools form identifier (FormIdentifier) </param>
        /// <returns> true if visible </returns>
        [DispId(14)]
        bool IsFormVisible(FormIdentifier formId);

        /// <summary>
        /// same as IsFormVisible(FormIdentifier formId), just with int input instead of FormIdentifier,
        /// to avoid vbscript/javascript auto conversion of vbscript/javascript to e.g. VBArray for enum types, 
        /// which then cannot beconverted to FormIdentifier in C#
        /// </summary>
        /// <param name="formId"> a tools form identifier (FormIdentifier) </param>
        /// <returns> true if visible </returns>
        [DispId(15)]
        bool IsFormVisible2( int formId );

        /// <summary>
        /// event to register handler for in order to listen to any form-opened-events
        /// </summary>
        [DispId(16)]
        Object OnFormOpened { get; set; }

        /// <summary>
        /// event to register handler for in order to listen to any form-closed-events
        /// </summary>
        [DispId(17)]
        Object OnFormClosed { get; set; }
        
        /// <summary>
        /// set a string which will be shown in the header of the mic sensitivity calibration form
        /// </summary>
        /// <param name="text"></param>
        [DispId(19)]
        void SetCalibrationText( string text );
    }

    #region Event interface definition

    /// <summary>
    /// Event sink contract for scripted hosts; every event comes in two forms so that both
    /// enum-aware and int-only callers get notified.
    /// </summary>
    [ComVisible(true)]
    [Guid("AB87DD9E-7775-4b5e-9505-6BE44B043F37")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IToolsFormCollectionEvents
    {
        /// <summary> a tools form was opened </summary>
        [DispId(101)]
        void FormOpened(FormIdentifier formIdentifier);

        /// <summary> same as FormOpened(FormIdentifier id), just with int instead of FormIdentifier. See description of IToolsFormCollection::IsFormVisible2 why </summary>
        [DispId(102)]
        void FormOpened2( int formIdentifier );

        /// <summary> a tools form was closed</summary>
        [DispId(103)]
        void FormClosed(FormIdentifier formIdentifier);

        /// <summary> same as FormClosed(FormIdentifier id), just with int instead of FormIdentifier. See description of IToolsFormCollection::IsFormVisible2 why </summary>
        [DispId(104)]
        void FormClosed2(int formIdentifier);
    }

    #endregion
}
