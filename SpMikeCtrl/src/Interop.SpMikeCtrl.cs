/*
 * Declares the managed view of a registered COM component that drives attached input devices, so
 * that .NET code can call it without a generated interop assembly. One large dual interface
 * carries every device operation, and most calls take a device ID as their first argument. Device
 * info, capabilities, settings and firmware data come back as interface pointers, which can be
 * passed back into later calls. The firmware path runs from a raw buffer through
 * CreateFirmwareData to UpgradeFirmware. A second, one-method interface holds a configuration
 * upload.
 */
using Console = System.Console;
using System;
using System.Runtime.CompilerServices;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security;

namespace SpMikeCtrl
{
    /// <summary>
    /// Because of ComImport, the runtime matches this interface by the Guid alone, so the Guid must
    /// equal the component's IID or the cast fails. Declaration order sets the early-bound vtable
    /// slots, so members must not be reordered, inserted or removed. DispIds serve late-bound
    /// IDispatch calls.
    /// </summary>
    [Guid("D153FC68-6086-4AC4-BB4D-B2E042988A41")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface ISpeechMikeControl
    {
        /// <summary>
        /// With the default PreserveSig off, a failing HRESULT from any method here surfaces as a
        /// COMException instead of a return code.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Initialize([In] bool bDPMSupport);
        /// <summary>
        /// The interface declares setup and teardown pairs but enforces no call order itself; any
        /// required sequence is decided inside the component.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Deinitialize();
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Activate();
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Deactivate();
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetButtonEvent([In] int lDeviceID, [In] spmSpeechMikeButtons cbButtonNumber, [In] spmConfigurationEvents ceButtonEvent);
        /// <summary>
        /// The result comes back through the out parameter rather than a return value, so callers
        /// need an initialised local to receive it.
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetButtonEvent([In] int lDeviceID, [In] spmSpeechMikeButtons cbButtonNumber, out spmConfigurationEvents ceButtonEvent);
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetBarcodeTriggerButton([In] int lDeviceID, [In] spmSpeechMikeButtons cbButtonNumber, [In] bool bEnable);
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetBarcodeTriggerButton([In] int lDeviceID, [In] spmSpeechMikeButtons cbButtonNumber, out bool bEnabled);
        /// <summary>
        /// These foot-control calls are keyed by button alone, while DispIds 25 to 29 add a device
        /// type or use an integer pedal number as the key.
        /// </summary>
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFootControlButtonMessage([In] spmFootControlButtons button, [In] spmControlDeviceEvent message);
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFootControlButtonMessage([In] spmFootControlButtons button, out spmControlDeviceEvent message);
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetLED([In] int lDeviceID, [In] int lIndex, [In] spmLEDColor LEDColor, [In] spmLEDState LEDState);
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DisplayState([In] int lDeviceID, [In] spmDisplayState spmDisplayMode);
        /// <summary>
        /// A get_ and set_ pair with the same DispId is the getter and setter of one COM property
        /// indexed by device ID. C# sees them as two plain methods, so callers write
        /// get_Trackball(id) and set_Trackball(id, value) directly. The getter must stay declared
        /// before the setter to keep vtable order.
        /// </summary>
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool get_Trackball([In] int lDeviceID);
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_Trackball([In] int lDeviceID, [In] bool pVal);
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool get_SwitchClicks([In] int lDeviceID);
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_SwitchClicks([In] int lDeviceID, [In] bool pVal);
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool get_ScrollWheel([In] int lDeviceID);
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_ScrollWheel([In] int lDeviceID, [In] bool pVal);
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool get_ScrollWheelVolume([In] int lDeviceID);
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_ScrollWheelVolume([In] int lDeviceID, [In] bool pVal);
        [DispId(18)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool get_Lock([In] int lDeviceID);
        [DispId(18)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_Lock([In] int lDeviceID, [In] bool pVal);
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        spmBarcodeMode get_BarcodeMode([In] int lDeviceID);
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_BarcodeMode([In] int lDeviceID, [In] spmBarcodeMode pVal);
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool get_LowPowerMode([In] int lDeviceID);
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_LowPowerMode([In] int lDeviceID, [In] bool pVal);
        /// <summary>
        /// Looks up device info by a position index. The next method uses the device ID instead,
        /// and the two keys are not interchangeable.
        /// </summary>
        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CSpmDeviceInfo get_DeviceInfo([In] int index);
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CSpmDeviceInfo get_DeviceInfoFromId([In] int lDeviceID);
        /// <summary>
        /// Capabilities are keyed by a device-type enum rather than a per-device ID.
        /// </summary>
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CSpmDeviceCapabilities get_Capabilities([In] spmDeviceID devID);
        [DispId(24)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        spmTrackballSensitivity get_TrackballSensitivity([In] int lDeviceID);
        [DispId(24)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_TrackballSensitivity([In] int lDeviceID, [In] spmTrackballSensitivity pVal);
        /// <summary>
        /// Here the getter comes before the setter, the reverse of DispIds 9 and 10, and each pair
        /// must keep its declared order for the vtable to match.
        /// </summary>
        [DispId(25)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFootControlTypeButtonMessage([In] spmDeviceID type, [In] spmFootControlButtons button, out spmControlDeviceEvent message);
        [DispId(26)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFootControlTypeButtonMessage([In] spmDeviceID type, [In] spmFootControlButtons button, [In] spmControlDeviceEvent message);
        [DispId(27)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CBarcodeKeyboardSettings get_BarcodeKeyboardSettings([In] int lDeviceID);
        /// <summary>
        /// Takes the settings object as an interface pointer, typically one obtained from the
        /// getter above and then changed.
        /// </summary>
        [DispId(27)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_BarcodeKeyboardSettings([In] int lDeviceID, [In] [MarshalAs(UnmanagedType.Interface)] CBarcodeKeyboardSettings pVal);
        [DispId(28)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFootControlPedalMessage([In] spmDeviceID type, [In] int pedal, out spmControlDeviceEvent message);
        [DispId(29)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFootControlPedalMessage([In] spmDeviceID type, [In] int pedal, [In] spmControlDeviceEvent message);
        [DispId(30)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CSpmDeviceConfiguration get_DeviceConfiguration([In] int lDeviceID);
        /// <summary>
        /// MarshalAs Struct on an object parameter sends it as a VARIANT, so the buffer travels as
        /// whatever VARIANT type the runtime builds for the passed object.
        /// </summary>
        [DispId(31)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CFirmwareData CreateFirmwareData([In] [MarshalAs(UnmanagedType.Struct)] object buffer);
        /// <summary>
        /// Takes the firmware object returned by CreateFirmwareData and applies it to the device
        /// chosen by lDeviceID.
        /// </summary>
        [DispId(32)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpgradeFirmware([In] int lDeviceID, [In] [MarshalAs(UnmanagedType.Interface)] CFirmwareData firmwareData);
    }
    [Guid("4EF5A22A-BEEB-406C-ACD2-3E10D7D63B55")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface ISpmDeviceConfiguration
    {
        /// <summary>
        /// Takes no arguments and returns nothing; failure is reported only through an exception.
        /// </summary>
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UploadConfiguration();
    }
}
