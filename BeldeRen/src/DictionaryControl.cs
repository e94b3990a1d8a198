/*
 * Hosts a DesktopDictation dictionary control inside a COM-visible WinForms UserControl and routes
 * recognizer changes to a presenter built over the same wrapped control. IObjectSafety calls go to
 * a helper object, and the COM register functions add or remove AppID entries.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using DesktopDictation.Dictionary;

using BeldeRen.COM;

namespace BeldeRen
{
    [Guid("AAAA0DA1-2772-4d4a-B858-11219EF13135"), ProgId("BeldeRen.DictionaryControl"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class DictionaryControl : UserControl, IDictionaryControl, IObjectSafety
    {
        /// <summary>
        /// Docking with Fill before adding makes the wrapped control cover the whole host surface;
        /// the presenter gets the same instance, so it works on what is displayed.
        /// </summary>
        internal DictionaryControl(DesktopDictation.Dictionary.DictionaryControl wrappedObject)
        {
            this.wrapped_ = wrappedObject;

            this.wrapped_.Dock = DockStyle.Fill;
            this.Controls.Add(this.wrapped_);
            this.presenter_ = new DictionaryControlPresenter(wrappedObject);
        }

        private DesktopDictation.Dictionary.DictionaryControl wrapped_;
        private DictionaryControlPresenter presenter_;

        public void setRecognizer(DorriNia.AsyncRecognizer recognizer, DorriNia.UserManager userManager, DorriNia.UserSettings userSettings)
        {
            // Recognizer changes go only to the presenter, not directly to the wrapped control.
            this.presenter_.setRecognizer(recognizer, userManager, userSettings);
        }

        public void ClearRecognizer()
        {
            this.setRecognizer(null, null, null);
        }

        [ComRegisterFunction()]
        static void Register(Type t)
        {
            AppID.RegisterAppId();
            AppID.RegisterAppIdFor(t);
        }

        [ComUnregisterFunction()]
        static void UnregisterClass(String key)
        {
            AppID.UnregisterAppId();
            AppID.UnregisterClass(key);
        }

        /// <summary>
        /// One helper instance per control; the explicit IObjectSafety methods below forward to it.
        /// </summary>
        private IObjectSafetyImpl objectSafetyImpl_ = new COM.IObjectSafetyImpl();
        long IObjectSafety.GetInterfaceSafetyOptions(ref Guid iid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        {
            return objectSafetyImpl_.GetInterfaceSafetyOptions(ref iid, out pdwSupportedOptions, out pdwEnabledOptions);
        }

        long IObjectSafety.SetInterfaceSafetyOptions(ref Guid iid, int dwOptionSetMask, int dwEnabledOptions)
        {
            return objectSafetyImpl_.SetInterfaceSafetyOptions(ref iid, dwOptionSetMask, dwEnabledOptions);
        }
    }
}
