/*
 * Exposes a WinForms processing-dictation form to COM clients. The constructor builds the form
 * from the DictationControl's app monitor and forces its native handle into existence. The other
 * methods forward enabled state, the recognizer triple and disposal directly to that form. Unlike
 * FluencyEditor.SetRecognizer, the recognizer calls here have no catch, so exceptions reach the
 * COM caller. The registration hooks and scripting-safety forwarding follow the same pattern as
 * FluencyEditor.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DesktopDictation.NotificationDisplay;
using DesktopDictation;
using BeldeRen.COM;
using DorriNia;

namespace BeldeRen
{
    [Guid("625FC4D3-4CD6-45e1-9B47-45296B5300A1"),
    ClassInterface(ClassInterfaceType.None),
    ComVisible(true), 
    ProgId("BeldeRen.ProcessingDictationDisplay")]
    public class ProcessingDictationDisplay : StandardOleMarshalObject, IProcessingDictationDisplay, IObjectSafety
    {
        /// <summary>
        /// Like FluencyEditor, there is no parameterless constructor; IEvnoRexCaptureUI declares
        /// constructProcessingDictationDisplay with the same argument.
        /// </summary>
        public ProcessingDictationDisplay(DictationControl dictationControl)
        {
            _processingDictationDisplay = new ProcessingDictationForm(dictationControl._appMonitor);

            // Make sure the form is alive so this thread receives messages
            var ignored = _processingDictationDisplay.Handle;   // necessary
        }

        public void SetEnabled(bool value)
        {
            if (_processingDictationDisplay != null)
            {
                _processingDictationDisplay.setEnabled(value);
            }
        }

        public void SetRecognizer(AsyncRecognizer rec, UserManager manager, UserSettings settings)
        {
            _processingDictationDisplay.setRecognizer(rec, manager, settings);
        }

        public void ClearRecognizer()
        {
            // Forwards three nulls to the form's setRecognizer.
            SetRecognizer(null, null, null);
        }

        public void Dispose()
        {
            // Disposes the form only; the property still refers to the disposed form afterward.
            _processingDictationDisplay.Dispose();
        }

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
        /// Assigned once, in the constructor. It is internal so that other code in this assembly
        /// can reach the form.
        /// </summary>
        internal ProcessingDictationForm _processingDictationDisplay { get; private set; }

        private IObjectSafetyImpl objectSafetyImpl_ = new IObjectSafetyImpl();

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
