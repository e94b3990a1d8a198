/*
 * A COM-visible WinForms UserControl that hosts a MacroControl filling its whole area. Recognizer
 * changes go to a presenter built around that same MacroControl instance. The constructor is
 * internal, so only code in this assembly can create instances. Safety-option queries are
 * forwarded to a per-instance helper.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DesktopDictation;
using BeldeRen.COM;
using DorriNia;


namespace BeldeRen
{
    [Guid("F319C411-03F4-435a-A363-4EF2ABE20E35"),
     ProgId("BeldeRen.SpeechCommandControl"),
     ClassInterface(ClassInterfaceType.None), 
     ComVisible(true)]
    public class SpeechCommandControl : UserControl, ISpeechCommandControl, IObjectSafety
    {
        private MacroControl wrapped_;
        private SpeechCommandControlPresenter presenter_;

        internal SpeechCommandControl(MacroControl wrappedObject)
        {
            wrapped_ = wrappedObject;
            // Docking with Fill makes the hosted control resize with this UserControl.
            wrapped_.Dock = DockStyle.Fill;
            Controls.Add(wrapped_);
            // The presenter and the hosted child share one MacroControl instance.
            presenter_ = new SpeechCommandControlPresenter(wrappedObject);
        }

        public void setRecognizer(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings)
        {
            // No catch here, so exceptions from the presenter reach the COM caller.
            presenter_.setRecognizer(recognizer, userManager, userSettings);
        }

        public void ClearRecognizer()
        {
            // Clearing reuses setRecognizer with three nulls.
            setRecognizer(null, null, null);
        }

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
