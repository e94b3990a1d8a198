/*
 * Gives COM and script clients one entry point to the tool forms of the dictation UI, all obtained
 * from a single FluencyFormFactory built in the constructor. The setter methods copy into that
 * factory the recognizer, user manager and settings, parts of a RecordingControl, the login server
 * connection and the calibration text. Show methods ask the factory for a form by identifier,
 * bring that form to the front and wrap it in a presenter or FluencyForm for the caller. The
 * factory's opened and closed notifications are re-raised through four events and two script
 * callback properties.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DorriNia;
using BeldeRen.COM;
using BeldeRen.UI;
using DesktopDictation;
using DesktopDictation.ProfileTraining;
using DesktopDictation.UI;

namespace BeldeRen
{
    [ComVisible(true)]
    [ProgId("BeldeRen.ToolsFormCollection")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("10F53E27-D922-4603-90D7-FF02ADCE776E")]
    [ComSourceInterfaces(typeof(IToolsFormCollectionEvents))]
    public class ToolsFormCollection : StandardOleMarshalObject, IToolsFormCollection, IObjectSafety
    {
        #region member variables

        public event FormOpenedEventHandler FormOpened;
        public event FormOpened2EventHandler FormOpened2;
        public event FormClosedEventHandler FormClosed;
        public event FormClosed2EventHandler FormClosed2;

        #endregion member variables

        #region constructors

        /// <summary>
        /// Subscribing right after creating the factory means every form it later opens or closes
        /// is reported through this object's events.
        /// </summary>
        public ToolsFormCollection()
        {
            FluencyFormFactory = new FluencyFormFactory();
            FluencyFormFactory.FormOpened += FluencyFormFactory_FormOpened;
            FluencyFormFactory.FormClosed += FluencyFormFactory_FormClosed;
        }
        
		#endregion /constructors

        #region scriptable methods

        /// <summary>
        /// A new AmccProperties is passed on each call, so all three values are replaced together;
        /// ClearRecognizer passes three nulls through the same path.
        /// </summary>
        public void SetRecognizer(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings)
        {
            FluencyFormFactory.SetAmccProperties(new AmccProperties
            {
                AsyncRecognizer = recognizer,
                UserManager = userManager,
                UserSettings = userSettings
            });
        }

        public void ClearRecognizer()
        {
            SetRecognizer(null, null, null);
        }

        public void SetRecordingControl(RecordingControl recCtrl)
        {
            // Copies three internal members of the recording control into the factory; the factory
            // gets those objects, not the RecordingControl itself.
            FluencyFormFactory.RecordButtonHandler = recCtrl._recordButtonHandler;
            FluencyFormFactory.RecordingDevicesMonitor = recCtrl._recordingDevicesMonitor;
            FluencyFormFactory.ResultCache = recCtrl._resultCache;
        }

        public void ShowRecordButtonOnGainEnrollment(bool show)
        {
            this.FluencyFormFactory.RecordingButtonIsVisible = show;
        }

        public IFluencyForm ShowForm(FormIdentifier id)
        {
            var form = FluencyFormFactory.RetrieveFluencyForm(id);
            // The same factory call serves any identifier, and the returned wrapper is built
            // around the retrieved form.
            form.ShowInFront();

            return new UI.FluencyForm(form);
        }

        public IFluencyForm ShowFormWithOwner(FormIdentifier id, IntPtr ownerWindowHandle)
        {
            var form = FluencyFormFactory.RetrieveFluencyForm(id);
            // Same as ShowForm, except that the form is shown in front with the native window
            // handle ownerWindowHandle passed along.
            form.ShowInFront(ownerWindowHandle);

            return new UI.FluencyForm(form);
        }

        public void SetLoginManager(LoginManager loginManager)
        {
            this.FluencyFormFactory.ServerConnection = loginManager.GetServerConnection();
        }

        public IEnrollmentControl ShowEnrollmentForm()
        {
            var form = this.FluencyFormFactory.RetrieveFluencyForm(FormIdentifier.Enrollment);
            form.ShowInFront();

            // The retrieved form wraps a ProfileTrainingControl, and the presenter returned to the
            // client is built over that inner control rather than over the form wrapper. The
            // dictionary, commands and options methods below follow the same pattern with their
            // own control types.
            var enrollmentForm = form.GetWrappedInstanceAs<ProfileTrainingControl>();

            var enrollmentControlPresenter = new EnrollmentControlPresenter(enrollmentForm);
            return enrollmentControlPresenter;
        }

        public IDictionaryControl ShowDictionaryForm()
        {
            var form = this.FluencyFormFactory.RetrieveFluencyForm(FormIdentifier.Dictionary);
            form.ShowInFront();

            var dictionaryForm = form.GetWrappedInstanceAs<DesktopDictation.Dictionary.DictionaryControl>();

            var dictionaryControlPresenter = new DictionaryControlPresenter(dictionaryForm);

            return dictionaryControlPresenter;
        }

        public ISpeechCommandControl ShowCommandsForm()
        {
            var form = this.FluencyFormFactory.RetrieveFluencyForm(FormIdentifier.Commands);
            form.ShowInFront();

            var commandsForm = form.GetWrappedInstanceAs<MacroControl>();

            var speechMacroControlPresenter = new SpeechCommandControlPresenter(commandsForm);

            return speechMacroControlPresenter;
        }

        public IOptionsControl ShowOptionsForm()
        {
            var form = this.FluencyFormFactory.RetrieveFluencyForm(FormIdentifier.Options);
            form.ShowInFront();

            var optionsForm = form.GetWrappedInstanceAs<DesktopDictation.Option.OptionsPropertyControl>();

            var optionsControlPresenter = new OptionsControlPresenter(optionsForm);

            return optionsControlPresenter;
        }

        public Object ShowMicrophoneWizard()
        {
            // Always throws, so script callers get an error that names the dialogs to use instead.
            throw new Exception("Mic Wizard is no longer supported.  Use Mic Selection, Mic Calibration, and Profile Training dialogs instead.");
        }
        
        public void ShowMicrophoneSensitivityForm()
        {
            FluencyFormFactory.RetrieveFluencyForm(FormIdentifier.MicSensitivity).ShowInFront();
        }

        public void ShowMicrophoneSelectionForm()
        {
            FluencyFormFactory.RetrieveFluencyForm(FormIdentifier.MicSelect).ShowInFront();
        }

        public bool IsFormVisible(FormIdentifier formId)
        {
            bool retVal = FluencyFormFactory.IsFormVisible(formId);

            return retVal;
        }

        public bool IsFormVisible2(int formId)
        {
            // The int is cast to FormIdentifier without a range check, so a value that matches no
            // member still reaches the factory unchanged.
            return this.IsFormVisible((FormIdentifier) formId);
        }

        public void SetCalibrationText(String text)
        {
            this.FluencyFormFactory.CalibrationText = text;
        }

        #endregion //scriptable methods

        #region private methods

        /// <summary>
        /// Script callbacks invoked with the form identifier as an int when a form opens or closes;
        /// null or DBNull.Value means none is set.
        /// </summary>
        public Object OnFormOpened { get; set; }
        public Object OnFormClosed { get; set; }


        private void FluencyFormFactory_FormOpened(FormIdentifier formId)
        {
            // Each subscribed event gets the same identifier, FormOpened as the enum and
            // FormOpened2 as an int, and then the script callback is invoked through its default
            // member. Nothing is caught, so an exception in one stops the later ones.
            if (FormOpened != null)
            {
                FormOpened(formId);
            }
            if (FormOpened2 != null)
            {
                FormOpened2((int)formId);
            }

            if (OnFormOpened != null && OnFormOpened != DBNull.Value)
            {
                OnFormOpened.GetType()
                    .InvokeMember("", System.Reflection.BindingFlags.InvokeMethod, null, OnFormOpened,
                        new object[] {(int) formId});
            }
        }

        private void FluencyFormFactory_FormClosed(FormIdentifier formId)
        {
            if (FormClosed != null)
            {
                FormClosed(formId);
            }
            if (FormClosed2 != null)
            {
                FormClosed2((int)formId);
            }
            // Closing follows the same order as opening: the enum event, then the int event, then
            // the script callback.
            if (OnFormClosed != null && OnFormClosed != DBNull.Value)
            {
                OnFormClosed.GetType()
                    .InvokeMember("", System.Reflection.BindingFlags.InvokeMethod, null, OnFormClosed,
                        new object[] {(int) formId});
            }
        }

        #endregion //private methods

        #region data properties
        /// <summary>
        /// Set only in the constructor, so the subscriptions made there stay with the one factory
        /// that every method here uses.
        /// </summary>
        internal FluencyFormFactory FluencyFormFactory { get; private set; }


        #endregion //data properties

        #region registration
        /// <summary>
        /// Registration with COM registers the shared application id and links this class to it;
        /// unregistration removes both.
        /// </summary>
        [ComRegisterFunction]
        static void Register(Type t)
        {
            COM.AppID.RegisterAppId();
            COM.AppID.RegisterAppIdFor(t);
        }

        [ComUnregisterFunction]
        static void UnregisterClass(string key)
        {
            COM.AppID.UnregisterAppId();
            COM.AppID.UnregisterClass(key);
        }

        /// <summary>
        /// Forwards to this object's own IObjectSafetyImpl; the setter below does the same.
        /// </summary>
        long IObjectSafety.GetInterfaceSafetyOptions(ref System.Guid iid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        {
            return objectSafetyImpl_.GetInterfaceSafetyOptions(ref iid, out pdwSupportedOptions, out pdwEnabledOptions);
        }

        long IObjectSafety.SetInterfaceSafetyOptions(ref System.Guid iid, int dwOptionSetMask, int dwEnabledOptions)
        {
            return objectSafetyImpl_.SetInterfaceSafetyOptions(ref iid, dwOptionSetMask, dwEnabledOptions);
        }

        IObjectSafetyImpl objectSafetyImpl_ = new IObjectSafetyImpl();

        #endregion //registration
    }
}
