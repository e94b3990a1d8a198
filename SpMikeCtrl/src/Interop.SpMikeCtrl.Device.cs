/*
 * Declares the managed side of the SpeechMike control's COM types: an events interface, the
 * SpeechMikeControl type, and device data interfaces. SpeechMikeControl joins ISpeechMikeControl
 * with the events interface under the control's GUID, so one reference can both call methods and
 * subscribe handlers. Its CoClass lets new SpeechMikeControl() create a SpeechMikeControlClass.
 * Several interfaces here declare no members, so code can hold, pass and cast such objects but can
 * call nothing through them.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SpMikeCtrl
{
    /// <summary>
    /// The events of the SpeechMike control, one per _DSpeechMikeControlEvents method.
    /// </summary>
    [ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _DSpeechMikeControlEvents_Event
    {
        /// <summary>
        /// ComVisible(false) keeps this interface out of what COM clients see; handlers are added
        /// through a SpeechMikeControl reference, which inherits all twelve events.
        /// </summary>
        event _DSpeechMikeControlEvents_SPMEventButtonEventHandler SPMEventButton;
        event _DSpeechMikeControlEvents_SPMEventDeviceConnectedEventHandler SPMEventDeviceConnected;
        event _DSpeechMikeControlEvents_SPMEventDeviceDisconnectedEventHandler SPMEventDeviceDisconnected;
        event _DSpeechMikeControlEvents_SPMEventBarcodeEventHandler SPMEventBarcode;
        event _DSpeechMikeControlEvents_SPMEventBatteryStatusChangedEventHandler SPMEventBatteryStatusChanged;
        event _DSpeechMikeControlEvents_SPMEventUSBGapDetectedEventHandler SPMEventUSBGapDetected;
        event _DSpeechMikeControlEvents_SPMEventWirelessStatusChangedEventHandler SPMEventWirelessStatusChanged;
        event _DSpeechMikeControlEvents_SPMEventDockStatusChangedEventHandler SPMEventDockStatusChanged;
        event _DSpeechMikeControlEvents_SPMEventFirmwareUpgradeProgressEventHandler SPMEventFirmwareUpgradeProgress;
        event _DSpeechMikeControlEvents_SPMEventFirmwareTransferErrorEventHandler SPMEventFirmwareTransferError;
        event _DSpeechMikeControlEvents_SPMEventUSBGapEventHandler SPMEventUSBGap;
        event _DSpeechMikeControlEvents_SPMEventMotionControlEventHandler SPMEventMotionControl;
    }

    [ComImport, Guid("D153FC68-6086-4AC4-BB4D-B2E042988A41"), CoClass(typeof(SpeechMikeControlClass))]
    public interface SpeechMikeControl : ISpeechMikeControl, _DSpeechMikeControlEvents_Event
    {
    }

    /// <summary>
    /// Device data the control hands out; the program reads no member of them.
    /// </summary>
    [ComImport, Guid("3779558D-51AD-4585-A88B-99B627BCD8A2"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface CSpmDeviceInfo
    {
        /// <summary>
        /// Only getters are declared, so these properties are read-only here; each getter is a COM
        /// property get under the shown DispId.
        /// </summary>
        [DispId(1)]
        spmDeviceID DeviceID { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
        /// <summary>
        /// The string getters return BSTRs that the marshaller copies into managed strings and
        /// frees.
        /// </summary>
        [DispId(2)]
        string FirmwareVersion { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(3)]
        string SerialNumber { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    /// <summary>
    /// Declares no members, so through this type an object can only be held, passed or cast to
    /// another interface.
    /// </summary>
    [ComImport, Guid("7E8C1BDC-63A1-4292-BDDD-95B09E3F50F3"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface CSpmDeviceCapabilities
    {
    }

    [ComImport, Guid("6F606571-3928-470D-80EA-F9994BD4EDBF"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface CBarcodeKeyboardSettings
    {
    }

    [ComImport, Guid("41DC436D-3C07-4F06-9B87-D974F36CFBD5"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface CFirmwareData
    {
    }

    /// <summary>
    /// Adds no members to ISpmDeviceConfiguration; it only names that interface a second time under
    /// this GUID.
    /// </summary>
    [ComImport, Guid("4EF5A22A-BEEB-406C-ACD2-3E10D7D63B55")]
    public interface CSpmDeviceConfiguration : ISpmDeviceConfiguration
    {
    }
}
