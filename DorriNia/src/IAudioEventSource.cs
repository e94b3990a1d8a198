/*
 * Declares the managed view of a COM dual interface for an audio device. Through it, callers query
 * the device state and measured levels (silence, SNR, input, clipping, data loss), adjust
 * recording gain, thresholds and local playback volume, pick recording and playback devices by
 * name, and start or stop playback. The runtime forwards every call to the COM object behind the
 * interface. The interface does not derive from IDisposable, so a using statement never calls
 * dispose, and callers must invoke it explicitly.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DorriNia
{
    /// <summary>
    /// The DispIds are not contiguous and are not vtable indices. Early binding follows declaration
    /// order, so new members must be appended rather than inserted.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("587B9BFF-F547-4FC3-94ED-3BA7DA6C12EF")]
    public interface IAudioEventSource
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        int getDeviceState();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void requireAudioLevelEvents([In] int period);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        float getSilenceLevel();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        float getSnr();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        float getInputLevel();

        /// <summary>
        /// In a COM interop signature, bool marshals as a VARIANT_BOOL by default, so these flags
        /// need no MarshalAs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        bool isClipping();

        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void dispose();

        /// <summary>
        /// The marshaller converts the returned BSTR to a managed string and then frees the native
        /// copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getDeviceName();

        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setAlertExpiration([In] int msecs);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        bool isLosingData();

        /// <summary>
        /// The floats are passed in the order silence, input, snr, which differs from the order of
        /// the getters above, so callers must follow this parameter order.
        /// </summary>
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setAudioThresholds([In] float silence, [In] float input, [In] float snr);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        int getRecordingGain();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        void setRecordingGain([In] int gain);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(19)]
        float getPlaybackVolumeLocal();

        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setPlaybackVolumeLocal([In] float volume);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(21)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getPlaybackDeviceName();

        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setRecordingDevice([MarshalAs(UnmanagedType.BStr), In] string name);

        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setPlaybackDevice([MarshalAs(UnmanagedType.BStr), In] string name);

        /// <summary>
        /// The argument is marshalled as a plain COM interface pointer of the SimulatedRecorder
        /// type, not as IDispatch.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(24)]
        void setSimulatedRecorder([MarshalAs(UnmanagedType.Interface), In] SimulatedRecorder dev);

        /// <summary>
        /// Any object passed here is marshalled as an IDispatch pointer, so it must be exposable
        /// through IDispatch to the COM side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(25)]
        void startPlayback([MarshalAs(UnmanagedType.IDispatch), In] object iStream);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(26)]
        void stopPlayback();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(27)]
        void setStartSound([In] bool value);

        [DispId(28)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool getStartSound();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(29)]
        void setStopSound([In] bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(30)]
        bool getStopSound();

        [DispId(31)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        float getRecommendedGainAdjustmentFactor([In] int timeSpan);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(32)]
        void startAggressiveGainAdjustment();

        /// <summary>
        /// Takes the stream as a raw IUnknown and returns an IDispatch object, which the caller
        /// receives as a runtime callable wrapper. It can be used only through late binding or a
        /// cast to a known interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(33)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object connectAudioStream([MarshalAs(UnmanagedType.IUnknown), In] object recorderStream);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(34)]
        float getRecentSustainedSnr([MarshalAs(UnmanagedType.BStr), In] string deviceName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(35)]
        float getCurrentSnr([MarshalAs(UnmanagedType.BStr), In] string deviceName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(36)]
        void stopMonitoringSnrsForAllDevices();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(37)]
        bool getRestoreGainWhenNotRecording();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(38)]
        void setRestoreGainWhenNotRecording([In] bool value);
    }
}
