/*
 * Declares managed wrappers for two COM classes: one holds audio configuration settings, the other
 * reports audio device state, levels, gain and playback, and raises events. Neither class has a
 * managed body. Every method is extern with InternalCall, so constructing an instance with new
 * activates the COM object named by the class Guid, and each call is forwarded to that object
 * through the interfaces the class lists. DispId values are the dispatch numbers that late-bound
 * callers use. The interop marshaller turns strings into BSTRs and object arguments into IDispatch
 * or IUnknown pointers. The event source class also exposes three events fed by a COM connection
 * point.
 */
namespace DorriNia {
    /// <summary>
    /// The Guid acts as the CLSID that new activates, so changing it changes which COM class is
    /// created. TypeLibType 2 is the FCanCreate flag. ClassInterfaceType.None means no class
    /// interface is generated, so COM clients reach the object only through IAudioConfiguration and
    /// AudioConfiguration.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("E630665E-0A73-4976-8CC3-467A0C1272AE")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Int16)(2)))]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AudioConfigurationClass : IAudioConfiguration, AudioConfiguration {
        /// <summary>
        /// The int is passed by value, and [In] marks it as input only. There is no managed range
        /// check, so any int reaches the COM object, which alone decides what each value means.
        /// getRecordingStrategy below reads the setting back.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(101)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setRecordingStrategy([System.Runtime.InteropServices.In()] int strategy) ;

        /// <summary>
        /// Returns the int the COM object reports. No managed caching is involved, so each call
        /// crosses into COM.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(102)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int getRecordingStrategy() ;

        /// <summary>
        /// Like the strategy setter, the int goes across unchecked, and any validation happens in
        /// the COM object. It pairs with getDataTransferConfiguration below.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(103)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setDataTransferConfiguration([System.Runtime.InteropServices.In()] int config) ;

        /// <summary>
        /// Reads back the data transfer setting directly from the COM object on every call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(104)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int getDataTransferConfiguration() ;

        /// <summary>
        /// Takes the domain as an int. setRecognizerDomain2 below takes the domain as a string
        /// instead, under a separate DispId.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(105)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setRecognizerDomain([System.Runtime.InteropServices.In()] int domain) ;

        /// <summary>
        /// The domain string is marshalled as a BSTR. A null managed string arrives as a null BSTR,
        /// not an empty one.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(106)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setRecognizerDomain2([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string domain) ;

        /// <summary>
        /// The language is passed as a BSTR, and the string's format is up to the COM object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(107)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setRecognizerLanguage([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string language) ;

        /// <summary>
        /// Takes no arguments and returns nothing. It still occupies DispId 108, which callers
        /// binding by dispatch number would reach.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(108)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void reservedVtableSlot6() ;
    }

    /// <summary>
    /// ComSourceInterfaces names _IAudioEventSourceEvents as the outgoing interface, and the
    /// runtime parses its string as a null-separated list closed by a double null. Implementing
    /// _IAudioEventSourceEvents_Event is what gives this class its managed events.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.GuidAttribute("BD2B5ACB-D660-4A44-8AC9-A269C0F1CC63")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Int16)(2)))]
    [System.Runtime.InteropServices.ComSourceInterfaces("DorriNia._IAudioEventSourceEvents\0\0")]
    public class AudioEventSourceClass : IAudioEventSource, AudioEventSource, _IAudioEventSourceEvents_Event {
        /// <summary>
        /// Returns a 32-bit state code whose meaning is set by the COM object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern System.Int32 getDeviceState() ;

        /// <summary>
        /// The period is a 32-bit int passed unchecked, and its unit and effect are defined by the
        /// COM object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void requireAudioLevelEvents([System.Runtime.InteropServices.In()] System.Int32 period) ;

        /// <summary>
        /// The float maps directly to a 32-bit single, so no conversion is applied on return.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float getSilenceLevel() ;

        /// <summary>
        /// Like getSilenceLevel, this returns a raw single from the COM object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float getSnr() ;

        /// <summary>
        /// Returns the current input level as a single, with no managed scaling.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float getInputLevel() ;

        /// <summary>
        /// By default, COM interop marshals the bool result as a VARIANT_BOOL, which is converted
        /// back to a managed bool.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool isClipping() ;

        /// <summary>
        /// Calls the COM method with DispId 10. The runtime callable wrapper keeps its own
        /// reference to the object until it is released or collected.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void dispose() ;

        /// <summary>
        /// The returned BSTR is converted to a managed string, and the marshaller frees the native
        /// BSTR afterwards.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string getDeviceName() ;

        /// <summary>
        /// Takes milliseconds as a 32-bit int, so the largest value it can carry is about 24.8
        /// days.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setAlertExpiration([System.Runtime.InteropServices.In()] System.Int32 msecs) ;

        /// <summary>
        /// Returns a bool marshalled as a VARIANT_BOOL, like isClipping.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool isLosingData() ;

        /// <summary>
        /// The three floats are positional, in the order silence, input, snr. Swapping two of them
        /// still compiles, because all three share a type.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setAudioThresholds([System.Runtime.InteropServices.In()] float silence, [System.Runtime.InteropServices.In()] float input, [System.Runtime.InteropServices.In()] float snr) ;

        /// <summary>
        /// Returns the gain as an int. setRecordingGain below writes the same setting.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int getRecordingGain() ;

        /// <summary>
        /// The gain int is passed unchecked, and any range limit is enforced by the COM object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setRecordingGain([System.Runtime.InteropServices.In()] System.Int32 gain) ;

        /// <summary>
        /// The local playback volume is exchanged as a single. setPlaybackVolumeLocal below writes
        /// it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float getPlaybackVolumeLocal() ;

        /// <summary>
        /// Passes the volume as a single with no managed clamping.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setPlaybackVolumeLocal([System.Runtime.InteropServices.In()] float volume) ;

        /// <summary>
        /// Returns a BSTR converted to a managed string, like getDeviceName.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string getPlaybackDeviceName() ;

        /// <summary>
        /// Selects a device by name, passed as a BSTR. Name matching is done entirely by the COM
        /// object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setRecordingDevice([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string name) ;

        /// <summary>
        /// Passes the playback device name as a BSTR, just as setRecordingDevice does.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setPlaybackDevice([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string name) ;

        /// <summary>
        /// UnmanagedType.Interface passes a SimulatedRecorder interface pointer. If dev is a
        /// managed object, the runtime wraps it in a COM callable wrapper.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setSimulatedRecorder([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] SimulatedRecorder dev) ;

        /// <summary>
        /// The argument is marshalled as IDispatch, so the object passed must be exposable through
        /// IDispatch.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void startPlayback([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object iStream) ;

        /// <summary>
        /// Takes no arguments. It is the counterpart of startPlayback.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void stopPlayback() ;

        /// <summary>
        /// The flag is marshalled as a VARIANT_BOOL. getStartSound below reads it back.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(27)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setStartSound([System.Runtime.InteropServices.In()] bool value) ;

        [System.Runtime.InteropServices.DispIdAttribute(28)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool getStartSound() ;

        /// <summary>
        /// Works like setStartSound, using DispIds 29 and 30 for the stop flag.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(29)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setStopSound([System.Runtime.InteropServices.In()] bool value) ;

        [System.Runtime.InteropServices.DispIdAttribute(30)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool getStopSound() ;

        /// <summary>
        /// timeSpan is an int whose unit is defined by the COM object, and the factor is returned
        /// as a single.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(31)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float getRecommendedGainAdjustmentFactor([System.Runtime.InteropServices.In()] int timeSpan) ;

        /// <summary>
        /// Takes no arguments and returns nothing, so any outcome is visible only through other
        /// members or events.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(32)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void startAggressiveGainAdjustment() ;

        /// <summary>
        /// The stream goes in as IUnknown. The IDispatch that comes back is wrapped in a runtime
        /// callable wrapper and returned as object, so casting it to an interface makes the runtime
        /// call QueryInterface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(33)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        public virtual extern object connectAudioStream([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object recorderStream) ;

        /// <summary>
        /// The device is chosen by a BSTR name, and the result is a single.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(34)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float getRecentSustainedSnr([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string deviceName) ;

        /// <summary>
        /// Looks up the device by name like getRecentSustainedSnr, under its own DispId.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(35)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float getCurrentSnr([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string deviceName) ;

        /// <summary>
        /// Takes no arguments and covers all devices, not just one by name.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(36)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void stopMonitoringSnrsForAllDevices() ;

        /// <summary>
        /// Returns the flag as a VARIANT_BOOL. setRestoreGainWhenNotRecording below writes it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(37)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool getRestoreGainWhenNotRecording() ;

        [System.Runtime.InteropServices.DispIdAttribute(38)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setRestoreGainWhenNotRecording([System.Runtime.InteropServices.In()] bool value) ;
        /// <summary>
        /// Adding a handler makes the interop event provider advise the COM connection point, and
        /// removing the last handler unadvises it.
        /// </summary>
        public virtual extern event _IAudioEventSourceEvents_audioAlertEventHandler audioAlert;
        /// <summary>
        /// Wired through the same connection point as audioAlert, using its own delegate type.
        /// </summary>
        public virtual extern event _IAudioEventSourceEvents_deviceStateChangedEventHandler deviceStateChanged;
        /// <summary>
        /// Also fed by the _IAudioEventSourceEvents connection point, using its own handler
        /// delegate.
        /// </summary>
        public virtual extern event _IAudioEventSourceEvents_audioLevelEventHandler audioLevel;
    }
}
