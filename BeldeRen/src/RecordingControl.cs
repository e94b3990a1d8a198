/*
 * Builds the recording-side components for COM clients and gives them a recognizer when the
 * profile changes. The SvA monitor and the device controller share one RecordingState instance.
 * The COM wrapper and the record button handler share one SpeechMikeHandler, so each group sees
 * the same state or device. SetRecognizer forwards the recognizer to four parts and a bundled
 * AmccProperties to the record button handler.
 */
using System;
using System.Runtime.InteropServices;

using DesktopDictation;
using BeldeRen.COM;

namespace BeldeRen
{
    [Guid("FA02344E-12D4-4174-AED5-6A19E69F3921"), ProgId("BeldeRen.RecordingControl"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class RecordingControl : StandardOleMarshalObject, IRecordingControl, IObjectSafety
    {
        /// <summary>
        /// Internal, so other classes in this assembly can reach these parts directly, while COM
        /// clients see only the interface methods.
        /// </summary>
        internal readonly AsyncRecognizerSuspendWatchDog _asyncRecognizerSuspendWatchDog;
        internal readonly RecognizerSvAMonitor _svaMonitor;
        internal readonly RecordingState _recordingState;
        internal readonly RecordingDeviceController _recordingDeviceController;
        internal readonly DesktopDictation.SpeechMikeHandler _speechMikeHandler;
        internal readonly RecordingDevicesMonitor _recordingDevicesMonitor;
        internal readonly DesktopDictation.MicConfig.RecordButtonHandler _recordButtonHandler;
        internal readonly DesktopDictation.ResultVisualization.ResultCache _resultCache;
        private SpeechMikeHandler _speechMikeHandlerWrapper;

        /// <summary>
        /// COM activation uses this form, which enables the SpeechMike handler.
        /// </summary>
        public RecordingControl()
            : this(true)
        {
        }

        private IObjectSafetyImpl objectSafetyImpl_ = new COM.IObjectSafetyImpl();

        /// <summary>
        /// RecordingState has to be created before the monitor and controller that take it, and the
        /// SpeechMike handler before its wrapper and the record button handler.
        /// </summary>
        public RecordingControl(bool enableSpeechMikeHandler)
        {
            this._asyncRecognizerSuspendWatchDog = new AsyncRecognizerSuspendWatchDog();
            this._recordingState = new RecordingState();
            this._svaMonitor = new RecognizerSvAMonitor(this._recordingState);
            this._recordingDeviceController = new RecordingDeviceController(this._recordingState);

            this._recordingDevicesMonitor = new RecordingDevicesMonitor();

            this._speechMikeHandler = new DesktopDictation.SpeechMikeHandler(enableSpeechMikeHandler);
            // This is the wrapper that GetSpeechMikeHandler returns; it is built once, so every
            // call hands out the same object.
            this._speechMikeHandlerWrapper = new SpeechMikeHandler(this._speechMikeHandler);

            this._recordButtonHandler = new DesktopDictation.MicConfig.RecordButtonHandler(this._speechMikeHandler);

            this._resultCache = new DesktopDictation.ResultVisualization.ResultCache();
        }

        public void SetRecognizer(DorriNia.AsyncRecognizer recognizer, DorriNia.UserManager userManager, DorriNia.UserSettings userSettings)
        {
            // Only the record button handler takes the full trio, bundled into AmccProperties; the
            // other parts get the recognizer alone, and the device controller and SpeechMike
            // handler get nothing here.
            var amccProperties = new AmccProperties
            {
                AsyncRecognizer = recognizer,
                UserManager = userManager,
                UserSettings = userSettings
            };

            this._asyncRecognizerSuspendWatchDog.setRecognizer(recognizer);
            this._svaMonitor.SetRecognizer(recognizer);
            this._recordingDevicesMonitor.setRecognizer(recognizer);
            this._recordButtonHandler.SetAmccProperties(amccProperties);

            this._resultCache.SetRecognizer(recognizer);
        }

        public void ClearRecognizer()
        {
            this.SetRecognizer(null, null, null);
        }

        public ISpeechMikeHandler GetSpeechMikeHandler()
        {
            return this._speechMikeHandlerWrapper;
        }

        public void Dispose()
        {
            this._recordButtonHandler.Dispose();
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
