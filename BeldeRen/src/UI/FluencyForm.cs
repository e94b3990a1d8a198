/*
 * Forwards Close, both ShowInFront overloads and Dispose to one wrapped DesktopDictation form.
 * IObjectSafety calls go to a private helper, and the COM register functions add or remove AppID
 * entries.
 */
using System;
using System.Runtime.InteropServices;
using BeldeRen.COM;

namespace BeldeRen.UI
{
    /// <summary>
    /// Wraps a <see cref="DesktopDictation.UI.FluencyForm"/> in IObjectSafety, enabling application consumers to set the
    /// Safe Mode off.
    /// </summary>
    public class FluencyForm : StandardOleMarshalObject, IFluencyForm, IDisposable, IObjectSafety
    {
        /// <summary>
        /// Internal, so only code in this assembly can create the wrapper around an existing form.
        /// </summary>
        internal FluencyForm(DesktopDictation.UI.FluencyForm desktopDictationFluencyForm)
        {
            this._desktopDictationFluencyForm = desktopDictationFluencyForm;
        }

        /// <summary>
        /// Disposing the wrapper disposes the wrapped form too, so the form cannot be shown again
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            this._desktopDictationFluencyForm.Dispose();
        }

        public void Close()
        {
            this._desktopDictationFluencyForm.Close();
        }

        public void ShowInFront()
        {
            this._desktopDictationFluencyForm.ShowInFront();
        }

        /// <summary>
        /// This overload passes an owner window handle through unchanged.
        /// </summary>
        public void ShowInFront(IntPtr ownerHandle)
        {
            this._desktopDictationFluencyForm.ShowInFront(ownerHandle);
        }

        [ComRegisterFunction()]
        private static void Register(Type t)
        {
            AppID.RegisterAppId();
            AppID.RegisterAppIdFor(t);
        }

        [ComUnregisterFunction()]
        private static void UnregisterClass(String key)
        {
            AppID.UnregisterAppId();
            AppID.UnregisterClass(key);
        }

        /// <summary>
        /// Explicit implementations, so the safety options are reached only through IObjectSafety.
        /// </summary>
        long IObjectSafety.GetInterfaceSafetyOptions(ref Guid iid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        {
            return this._objectSafetyImpl.GetInterfaceSafetyOptions(ref iid, out pdwSupportedOptions, out pdwEnabledOptions);
        }

        long IObjectSafety.SetInterfaceSafetyOptions(ref Guid iid, int dwOptionSetMask, int dwEnabledOptions)
        {
            return this._objectSafetyImpl.SetInterfaceSafetyOptions(ref iid, dwOptionSetMask, dwEnabledOptions);
        }

        /// <summary>
        /// Readonly and set only in the constructor, so every forwarded call targets the same form.
        /// </summary>
        private readonly DesktopDictation.UI.FluencyForm _desktopDictationFluencyForm;

        private readonly IObjectSafetyImpl _objectSafetyImpl = new COM.IObjectSafetyImpl();
    }
}
