/*
 * Creates and caches the tool windows, one per FormIdentifier. RetrieveFluencyForm returns the
 * window already cached for an identifier or builds one in CreateForm. It hooks the window's
 * Opened and FormClosed, so the cache entry is dropped on close and FormOpened and FormClosed are
 * raised. The factory also carries state for the controls it passes itself to: AmccProperties, the
 * server connection, recording helpers and the calibration text. It relays CurrentProfileChanged
 * and DomainChanged from them through its internal On methods. CreateForm reads AmccProperties
 * when it builds a window, so those properties must be set before that window is first retrieved.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BeldeRen;
using DesktopDictation.DomainSelection;
using DesktopDictation.MicConfig;
using DesktopDictation.UI;
using DorriNia;

namespace DesktopDictation
{
    /// <summary>
    /// Makes the tools windows, one per identifier at a time, and tells when one opens or closes.
    /// The windows read the logged-in speaker and the server connection from here.
    /// </summary>
    public class FluencyFormFactory
    {
        /// <summary>
        /// The handler gets only the identifier of the window that opened or closed.
        /// </summary>
        public delegate void FormEventHandler(FormIdentifier formId);

        public event FormEventHandler FormOpened;
        public event FormEventHandler FormClosed;

        /// <summary>
        /// Raised by the sign-in window with the user and password typed.
        /// </summary>
        public event EventHandler<CurrentProfileChangedEventArgs> CurrentProfileChanged;

        public event DomainSelectionControl.DomainChangedDelegate DomainChanged;

        /// <summary>
        /// Holds at most one window per identifier; the entry is removed when that window closes.
        /// </summary>
        private readonly Dictionary<FormIdentifier, FluencyForm> forms_ = new Dictionary<FormIdentifier, FluencyForm>();

        public FluencyFormFactory()
        {
            // An empty default lets CreateForm read properties before SetAmccProperties is called.
            AmccProperties = new AmccProperties();
            CalibrationText = string.Empty;
        }

        public AmccProperties AmccProperties { get; private set; }
        public serverConnection ServerConnection { get; set; }
        public RecordButtonHandler RecordButtonHandler { get; set; }
        public RecordingDevicesMonitor RecordingDevicesMonitor { get; set; }
        public ResultVisualization.ResultCache ResultCache { get; set; }
        public bool RecordingButtonIsVisible { get; set; }
        public string CalibrationText { get; set; }

        public void SetAmccProperties(AmccProperties amccProperties)
        {
            AmccProperties = amccProperties;
        }

        /// <summary>
        /// The window for the identifier: the one already open, or a new one.
        /// </summary>
        public FluencyForm RetrieveFluencyForm(FormIdentifier formId)
        {
            FluencyForm form;
            // A cached window that was disposed is not returned; a new one is built and replaces
            // it.
            if (forms_.TryGetValue(formId, out form) && !form.IsDisposed)
            {
                return form;
            }
            form = CreateForm(formId);
            // Both handlers capture formId, so each window reports its own identifier.
            form.Opened += (sender, e) => Raise(FormOpened, formId);
            form.FormClosed += (sender, e) =>
            {
                // The entry is removed before FormClosed is raised. Handlers then see
                // IsFormVisible as false, and a retrieve from them builds a new window.
                forms_.Remove(formId);
                Raise(FormClosed, formId);
            };
            // The indexer overwrites a disposed window's entry instead of throwing on the
            // duplicate key.
            forms_[formId] = form;
            return form;
        }

        public bool IsFormVisible(FormIdentifier formId)
        {
            FluencyForm form;
            // False when no window is cached for the identifier, or the window is disposed or
            // hidden.
            return forms_.TryGetValue(formId, out form) && !form.IsDisposed && form.Visible;
        }

        private FluencyForm CreateForm(FormIdentifier formId)
        {
            switch (formId)
            {
                case FormIdentifier.SignIn:
                    return new FluencyForm(formId, "Sign in", new SignInControl(this));
                case FormIdentifier.ChangePass:
                    // Once a user manager exists its server connection is used; otherwise the
                    // factory's own ServerConnection is used.
                    return new FluencyForm(formId, "Change password", new ChangePasswordControl(AmccProperties.UserManager != null ? AmccProperties.UserManager.getServerConnection() : ServerConnection));
                case FormIdentifier.DomainSelect:
                    return new FluencyForm(formId, "Domain", new DomainSelectionControl(this));
                case FormIdentifier.AppHandlers:
                    return new FluencyForm(formId, "Application handlers", new ApplicationHandlersControl(this));
                case FormIdentifier.MicSelect:
                    return new FluencyForm(formId, "Microphone", new MicrophoneSelectionControl(this));
                case FormIdentifier.MicSensitivity:
                    return new FluencyForm(formId, "Microphone calibration", new MicrophoneCalibrationControl(this));
                case FormIdentifier.Options:
                    var options = new Option.OptionsPropertyControl();
                    // The recognizer, user manager and settings are read when the window is built,
                    // so an open window keeps the ones it got.
                    options.setRecognizer(AmccProperties.AsyncRecognizer, AmccProperties.UserManager, AmccProperties.UserSettings);
                    return new FluencyForm(formId, "Options", options);
                case FormIdentifier.Dictionary:
                    var dictionary = new Dictionary.DictionaryControl();
                    dictionary.SetAmccProperties(AmccProperties);
                    return new FluencyForm(formId, "Dictionary", dictionary);
                case FormIdentifier.Commands:
                    var commands = new MacroControl();
                    commands.SetAmccProperties(AmccProperties);
                    return new FluencyForm(formId, "Commands", commands);
                case FormIdentifier.Enrollment:
                    // RecordVisible is copied once. A later change to RecordingButtonIsVisible
                    // does not reach a window that already exists.
                    var profileTraining = new ProfileTraining.ProfileTrainingControl { RecordVisible = RecordingButtonIsVisible };
                    profileTraining.SetAmccProperties(AmccProperties);
                    return new FluencyForm(formId, "Profile training", profileTraining);
                case FormIdentifier.MicWizard:
                    return new FluencyForm(formId, "Microphone setup", new MicrophoneWizard(this));
                default:
                    // An identifier without a case here throws, so RetrieveFluencyForm caches
                    // nothing for it.
                    throw new NotSupportedException("There is no " + formId + " window");
            }
        }

        private void Raise(FormEventHandler handler, FormIdentifier formId)
        {
            // With no subscribers, nothing is raised.
            if (handler != null)
            {
                handler(formId);
            }
        }

        internal void OnCurrentProfileChanged(CurrentProfileChangedEventArgs args)
        {
            // The handler is copied first, so an unsubscribe between the check and the call cannot
            // leave a null to invoke.
            EventHandler<CurrentProfileChangedEventArgs> handler = CurrentProfileChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        internal void OnDomainChanged(string domainName)
        {
            DomainSelectionControl.DomainChangedDelegate handler = DomainChanged;
            if (handler != null)
            {
                handler(domainName);
            }
        }
    }
}
