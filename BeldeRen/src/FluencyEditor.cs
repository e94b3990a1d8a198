/*
 * Wraps a WPF editor window and its view model as a COM object, so a COM client can give the
 * editor a recognizer, clear it, and close the editor. The constructor builds the view model from
 * a DictationControl, sets it as the window's DataContext, and creates the window handle early.
 * Every later call casts that DataContext back to FluencyEditorViewModel, so nothing may replace
 * it with another type. Static hooks handle AppID registration, and scripting-safety queries go to
 * a per-instance helper.
 */
using System;
using System.Runtime.InteropServices;
using FluencyDirect.TextControlServer;
using DesktopDictation;
using DesktopDictation.DictationBox;
using System.Windows;
using DesktopDictation.FluencyEditor;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using DorriNia;
using BeldeRen.COM;

namespace BeldeRen
{
    /// <summary>
    /// StandardOleMarshalObject routes calls from other COM apartments through the standard
    /// marshaler to the creating thread, not the caller's thread. ClassInterfaceType.None means
    /// clients see only the explicitly listed interfaces.
    /// </summary>
    [Guid("F30F1416-3D73-42e7-9B26-E3E014E08F8C"),
    ComVisible(true),
    ClassInterface(ClassInterfaceType.None),
    ProgId("BeldeRen.FluencyEditor")]
    public class FluencyEditor : StandardOleMarshalObject, IFluencyEditor, IObjectSafety
    {
        /// <summary>
        /// There is no parameterless constructor, so COM activation by ProgId alone cannot build
        /// this object. IEvnoRexCaptureUI declares constructFluencyEditor, which takes the same
        /// DictationControl.
        /// </summary>
        public FluencyEditor(DictationControl dictationControl) {
            FluencyEditorViewModel fluencyEditorViewModel = new FluencyEditorViewModel(
                dictationControl._dictationControl, new LocalDictationRepository(), 
                launchedViaIme_: true, enableRtfConvertKeys: true);
            _fluencyEditorWindow = new FluencyEditorWindow();
            _fluencyEditorWindow.DataContext = fluencyEditorViewModel;
            // Make keyboard input work. Tell it not to filter messages for this window.
            ElementHost.EnableModelessKeyboardInterop(_fluencyEditorWindow);

            UiThreadUtil.assertIsMainUiThread();
            // Uses the handle helper on the hidden window before it is ever shown; the trailing
            // comment gives the reason.
            WindowInteropHelperExtensions.EnsureHandle(new WindowInteropHelper(_fluencyEditorWindow));   // otherwise the handle is different each time it's displayed
        }

        public void SetRecognizer(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings)
        {
            // Throws before the try block if the DataContext is no longer a
            // FluencyEditorViewModel.
            var fluencyEditorViewModel = (FluencyEditorViewModel)_fluencyEditorWindow.DataContext;
            // Any exception from the view model is logged and swallowed, so a COM caller never
            // sees a failure here. This also covers ClearRecognizer passing three nulls.
            try
            {
                fluencyEditorViewModel.SetRecognizer(recognizer, userManager, userSettings);
            }
            catch (Exception ex)
            {
                Logging.writeLine("FluencyEditor.SetRecognizer exception: ", ex);
            }
        }

        public void ClearRecognizer()
        {
            SetRecognizer(null, null, null);
        }

        /// <summary>
        /// Saves the dictation before disposing.
        /// </summary>
        public void Dispose()
        {
            // Closes through the view model only; the window property keeps its reference
            // afterward.
            var fluencyEditorViewModel = (FluencyEditorViewModel)_fluencyEditorWindow.DataContext;
            fluencyEditorViewModel.Close();
        }

        /// <summary>
        /// Runs during COM registration of the assembly: it registers the shared AppID, then ties
        /// this class to it. UnregisterClass below undoes both.
        /// </summary>
        [ComRegisterFunction]
        static void Register(Type t)
        {
            AppID.RegisterAppId();
            AppID.RegisterAppIdFor(t);
        }

        [ComUnregisterFunction]
        static void UnregisterClass(string key)
        {
            AppID.UnregisterAppId();
            AppID.UnregisterClass(key);
        }

        /// <summary>
        /// Set only in the constructor. It is internal so that other code in this assembly can
        /// reach the window.
        /// </summary>
        internal FluencyEditorWindow _fluencyEditorWindow { get; private set; }

        private IObjectSafetyImpl objectSafetyImpl_ = new IObjectSafetyImpl();

        /// <summary>
        /// Both IObjectSafety members are explicit implementations that forward unchanged to
        /// objectSafetyImpl_.
        /// </summary>
        long IObjectSafety.GetInterfaceSafetyOptions(ref Guid iid, out Int32 pdwSupportedOptions, out Int32 pdwEnabledOptions)
        {
            return objectSafetyImpl_.GetInterfaceSafetyOptions(
                ref iid, out pdwSupportedOptions, out pdwEnabledOptions);
        }

        long IObjectSafety.SetInterfaceSafetyOptions(ref Guid iid, Int32 dwOptionSetMask, Int32 dwEnabledOptions)
        {
            return objectSafetyImpl_.SetInterfaceSafetyOptions(
                ref iid, dwOptionSetMask, dwEnabledOptions);
        }
    }
}
