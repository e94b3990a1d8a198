/*
 * Keeps a what-can-I-say form in step with the presence window of a control bar, exposed as a COM
 * object. The constructor builds the form. SetControlBar subscribes one shared handler to either
 * the WPF pill window or the WinForms presence form, depending on the bar. SetRecognizer hands the
 * recognizer, user manager and settings to the form and keeps the settings for the handler. Each
 * time the watched window changes state, the handler opens or minimizes the form unless a user
 * setting turns this off, and Dispose unsubscribes and disposes the form.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using DorriNia;
using BeldeRen.COM;
using DesktopDictation;
using DesktopDictation.ScreenPresence;

namespace BeldeRen
{

    [ComVisible(true)]
    [Guid("9A454B5C-CD32-4002-AF0E-2E60B361092E")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("BeldeRen.AvailableCommands")]
    public class AvailableCommands : StandardOleMarshalObject, IAvailableCommands, IObjectSafety
    {
        #region member variables
        private PresenceFloatingFrm presenceForm_;
        private Window wpfPillForm_;

        #endregion member variables

        #region public methods
        public AvailableCommands()
        {
            whatCanISayForm_ = new WhatCanISayForm();
            // Reading Handle makes WinForms create the native window now, on the constructing
            // thread, so the form already has a window before any state change is applied to it.
            var x = whatCanISayForm_.Handle; //Create UI layer to provide stability.
        }

        public void SetControlBar(ControlBar bar)
        {
            // Exactly one of the two window fields is assigned per call, and the same handler
            // method serves both the WPF StateChanged and the WinForms WindowStateChanged event.
            if (bar.IsWPF)
            {
                wpfPillForm_ = bar.WpfPillFloatingForm;
                wpfPillForm_.StateChanged += presenceForm_WindowStateChanged;
            }
            else
            {
                presenceForm_ = bar.PresenceForm;
                presenceForm_.WindowStateChanged += presenceForm_WindowStateChanged;
            }
        }

        public void SetRecognizer(AsyncRecognizer rec, UserManager userManager, UserSettings userSettings)
        {
            userSettings_ = userSettings;
            whatCanISayForm_.setRecognizer(rec, userManager, userSettings);
        }

        public void ClearRecognizer()
        {
            // Passing nulls also sets userSettings_ to null, so the state handler then falls back
            // to treating the show setting as true.
            SetRecognizer(null, null, null);
        }


        public void Dispose()
        {
            // Unsubscribes from whichever window SetControlBar attached to, checking the WinForms
            // form first; the form is then disposed and the property nulled, so a second Dispose
            // leaves it alone.
            if (presenceForm_ != null)
            {
                presenceForm_.WindowStateChanged -= presenceForm_WindowStateChanged;
            }
            else if (wpfPillForm_ != null)
            {
                wpfPillForm_.StateChanged -= presenceForm_WindowStateChanged;
            }
            if (whatCanISayForm_ != null)
            {
                whatCanISayForm_.Dispose();
                whatCanISayForm_ = null;
            }
        }

        #endregion public methods

        #region private methods

        private void presenceForm_WindowStateChanged(object sender, System.EventArgs e)
        {
            // Defaults to true, so with no settings (before SetRecognizer or after
            // ClearRecognizer) the form follows the window; with DD.showWhatCanISay set to false
            // the form's state is left untouched.
            bool addCmdsToMain = true;
            if (userSettings_ != null)
            {
                addCmdsToMain = userSettings_.getBoolProperty("DD.showWhatCanISay", true);
            }
            if (addCmdsToMain)
            {
                //If the main form is opened, open the what can i say form.
                //If the main form is closed or minimized, minimize the what can i say form
                if (presenceForm_ != null && presenceForm_.WindowState == System.Windows.Forms.FormWindowState.Normal)
                {
                    whatCanISayForm_.WindowState = System.Windows.Forms.FormWindowState.Normal;
                }
                else if (wpfPillForm_ != null && wpfPillForm_.WindowState == WindowState.Normal)
                {
                    whatCanISayForm_.WindowState = System.Windows.Forms.FormWindowState.Normal;
                }
                else
                {
                    // Reached when the watched window is minimized or maximized, or when neither
                    // field is set; e.g. a maximized presence form still minimizes the
                    // what-can-I-say form, since only Normal opens it.
                    whatCanISayForm_.WindowState = System.Windows.Forms.FormWindowState.Minimized;
                }
            }
        }

        #endregion //private methods

        #region data properties

        internal WhatCanISayForm whatCanISayForm_ { get; private set; }

        #endregion //data properties

        #region registration
        /// <summary>
        /// Runs when the assembly is registered for COM: registers the shared application id and
        /// ties this class to it; the unregister function below removes both.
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

        #region local variables
        
        private UserSettings userSettings_;
        #endregion //local variables
    }
}
