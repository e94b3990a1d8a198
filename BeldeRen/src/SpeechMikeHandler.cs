/*
 * Exposes a DesktopDictation SpeechMike handler to COM. Button and barcode events from the wrapped
 * handler are passed on twice: as .NET events declared for the ISpeechMikeEvents source interface,
 * and as calls to script callback objects stored in OnSpeechMikeButtonPressed and
 * OnSpeechMikeBarcodeScanned. LED and device-info calls go straight to the wrapped handler, with
 * device info converted to the COM type, and Dispose disposes the wrapped handler.
 */
using System;
using System.Runtime.InteropServices;

namespace BeldeRen
{
    [ComVisible(true)]
    [Guid("695AE6B2-80F9-4baf-9BA4-C89E1F345174")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(ISpeechMikeEvents))]
    [ProgId("BeldeRen.SpeechMikeHandler")]
    public class SpeechMikeHandler : StandardOleMarshalObject, ISpeechMikeHandler, IDisposable, COM.IObjectSafety
    {
        readonly DesktopDictation.SpeechMikeHandler _speechMikeHandler;
        readonly COM.IObjectSafetyImpl _objectSafetyImpl = new COM.IObjectSafetyImpl();

        public event SpeechMikeButtonPressedEventHandler SpeechMikeButtonPressed;
        public event SpeechMikeBarcodeScannedHandler SpeechMikeBarcodeScanned;
        
        /// <summary>
        /// The public constructor creates its own wrapped handler, while the internal one wraps a
        /// handler supplied by the caller. Both subscribe the same two forwarding methods, and in
        /// both cases Dispose disposes the wrapped handler.
        /// </summary>
        public SpeechMikeHandler()
        {
            _speechMikeHandler = new DesktopDictation.SpeechMikeHandler();
            _speechMikeHandler.ButtonPressed += SpeechMikeHandlerOnHidButtonPressed;
            _speechMikeHandler.BarcodeScanned += OnBarcodeScanned;
        }

        internal SpeechMikeHandler(DesktopDictation.SpeechMikeHandler speechMikeHandler)
        {
            _speechMikeHandler = speechMikeHandler;
            _speechMikeHandler.ButtonPressed += SpeechMikeHandlerOnHidButtonPressed;
            _speechMikeHandler.BarcodeScanned += OnBarcodeScanned;
        }

        private void OnBarcodeScanned(int deviceId, string barcode)
        {
            // Any exception from the event subscribers or the script callback is caught and
            // discarded, so a client never throws back into the wrapped handler's BarcodeScanned
            // raise.
            try
            {
                if (SpeechMikeBarcodeScanned != null)
                {
                    SpeechMikeBarcodeScanned(deviceId, barcode);
                }

                // A script that assigns null can arrive through COM as DBNull.Value, so both null
                // and DBNull mean no callback. InvokeMember with an empty name calls the object's
                // default member, which for a script function calls the function itself.
                if (OnSpeechMikeBarcodeScanned != null && OnSpeechMikeBarcodeScanned != DBNull.Value)
                {
                    OnSpeechMikeBarcodeScanned.GetType()
                        .InvokeMember("", System.Reflection.BindingFlags.InvokeMethod, null, OnSpeechMikeBarcodeScanned,
                            new object[] {deviceId, barcode});
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Script callback objects, invoked with (int button, bool released) and (int deviceId,
        /// string barcode) respectively.
        /// </summary>
        public object OnSpeechMikeButtonPressed { get; set; }
        public object OnSpeechMikeBarcodeScanned { get; set; }

        /// <summary> method <c>SpeechMikeHandlerOnHidButtonPressed</c> notifies bound and scriptable clients when a button is pressed or released. </summary>
        private void SpeechMikeHandlerOnHidButtonPressed(DesktopDictation.SpeechMikeButton button, bool released)
        {
            // notify bindable assembly internally
            if (SpeechMikeButtonPressed != null)
            {
                // The button enum is cast to int for both the event and the callback. Unlike the
                // barcode path, an exception from a subscriber or callback here propagates to
                // whatever raised ButtonPressed.
                SpeechMikeButtonPressed((int)button, released);
            }

            // notify the scriptable client
            if (OnSpeechMikeButtonPressed != null && OnSpeechMikeButtonPressed != DBNull.Value)
            {
                OnSpeechMikeButtonPressed.GetType().InvokeMember("", System.Reflection.BindingFlags.InvokeMethod, null, OnSpeechMikeButtonPressed, new object[] { (int)button, released });
            }
        }

        public void SetLed(int indexOfLedToSet, SpeechMikeLedColor ledColor, SpeechMikeLedState ledState)
        {
            _speechMikeHandler.SetLed(indexOfLedToSet, ledColor, ledState);
        }

        public void SetButtonPressLedState(DesktopDictation.SpeechMikeButton speechMikeButton, bool isToggleButton, int indexOfLedToSet, SpeechMikeLedColor ledColor, SpeechMikeLedState ledState)
        {
            _speechMikeHandler.SetButtonPressLedState(speechMikeButton, isToggleButton, indexOfLedToSet, ledColor, ledState);
        }

        public ISpeechMikeDeviceInfo GetDeviceInfo()
        {
            // Returns the cached device info when the wrapped handler has one;
            // GetDeviceInfo2(false) asks it not to use the cache.
            return GetDeviceInfo2(true);
        }

        public ISpeechMikeDeviceInfo GetDeviceInfo2(bool useCachedValueIfNotNull)
        {
            var info = _speechMikeHandler.GetDeviceInfo(useCachedValueIfNotNull);
            return info.ConvertToComDeviceInfo();
        }

        #region Registration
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

        long COM.IObjectSafety.GetInterfaceSafetyOptions(ref System.Guid iid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        {
            return _objectSafetyImpl.GetInterfaceSafetyOptions(ref iid, out pdwSupportedOptions, out pdwEnabledOptions);
        }

        long COM.IObjectSafety.SetInterfaceSafetyOptions(ref System.Guid iid, int dwOptionSetMask, int dwEnabledOptions)
        {
            return _objectSafetyImpl.SetInterfaceSafetyOptions(ref iid, dwOptionSetMask, dwEnabledOptions);
        }
        #endregion //Registration

        #region disposed
        public void Dispose()
        {
            _speechMikeHandler.Dispose();
        }
        #endregion
    }
}
