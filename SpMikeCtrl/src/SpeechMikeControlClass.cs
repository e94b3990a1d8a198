using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace SpMikeCtrl
{
    // Summary:
    //     Represents an event source. Clients implement this interface when they want
    //     to handle events from the COM object.
    [ComImport]
    [Guid("D7540EDE-E5D5-422C-AD4A-A7324431F640")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _DSpeechMikeControlEvents
    {
        // Summary:
        //     [Event SPMEventDeviceConnected]
        //
        // Parameters:
        //   lDeviceID:
        //     [in]
        [DispId(1)]
        void SPMEventDeviceConnected([In] int lDeviceID);
        //
        // Summary:
        //     [Event SPMEventDeviceDisconnected]
        //
        // Parameters:
        //   lDeviceID:
        //     [in]
        [DispId(2)]
        void SPMEventDeviceDisconnected([In] int lDeviceID);
        //
        // Summary:
        //     [Event SPMEventButton]
        //
        // Parameters:
        //   lDeviceID:
        //     [in]
        //
        //   EventId:
        //     [in]
        [DispId(3)]
        void SPMEventButton([In] int lDeviceID, [In] spmControlDeviceEvent EventId);
        //
        // Summary:
        //     [Event SPMEventBarcode]
        //
        // Parameters:
        //   lDeviceID:
        //     [in]
        //
        //   lPtr:
        //     [in,out] Barcode string data
        [DispId(4)]
        void SPMEventBarcode([In] int lDeviceID, [In, MarshalAs(UnmanagedType.BStr)] ref string lPtr);
        //
        // Summary:
        //     [Event SPMEventBatteryStatusChanged]
        //
        // Parameters:
        //   lDeviceID:
        //     [in]
        //
        //   enBatteryStatus:
        //     [in]
        [DispId(5)]
        void SPMEventBatteryStatusChanged([In] int lDeviceID, [In] spmBatteryStatus enBatteryStatus);
        //
        // Summary:
        //     [Event SPMEventUSBGapDetected]
        //
        // Parameters:
        //   lDeviceID:
        //     [in]
        [DispId(6)]
        void SPMEventUSBGapDetected([In] int lDeviceID);
        //
        // Summary:
        //     [Event SPMEventWirelessStatusChanged]
        //
        // Parameters:
        //   lDeviceID:
        //     [in]
        //
        //   enWirelessStatus:
        //     [in]
        [DispId(7)]
        void SPMEventWirelessStatusChanged([In] int lDeviceID, [In] spmWirelessStatus enWirelessStatus);
        //
        // Summary:
        //     [Event SPMEventDockStatusChanged]
        //
        // Parameters:
        //   lDeviceID:
        //     [in]
        //
        //   enDockStatus:
        //     [in]
        [DispId(8)]
        void SPMEventDockStatusChanged([In] int lDeviceID, [In] spmDockStatus enDockStatus);
        //
        // Summary:
        //     [Event SPMEventFirmwareUpgradeProgress]
        //
        // Parameters:
        //   lDeviceID:
        //     [in]
        //
        //   lPercent:
        //     [in]
        [DispId(9)]
        void SPMEventFirmwareUpgradeProgress([In] int lDeviceID, [In] int lPercent);
        //
        // Summary:
        //     [Event SPMEventFirmwareTransferError]
        //
        // Parameters:
        //   lDeviceID:
        //     [in]
        //
        //   enFirmwareTransferError:
        //     [in]
        [DispId(10)]
        void SPMEventFirmwareTransferError([In] int lDeviceID, [In] spmFirmwareTransferError enFirmwareTransferError);
        //
        // Summary:
        //     [Event SPMEventUSBGap]
        //
        // Parameters:
        //   lDeviceID:
        //     [in]
        //
        //   lGaps:
        //     [in]
        [DispId(11)]
        void SPMEventUSBGap([In] int lDeviceID, [In] int lGaps);
        //
        // Summary:
        //     [Event SPMEventMotionControl]
        //
        // Parameters:
        //   lDeviceID:
        //     [in]
        //
        //   enMotionControl:
        //     [in]
        [DispId(12)]
        void SPMEventMotionControl([In] int lDeviceID, [In] spmMotionControlEvent enMotionControl);
    }

    //
    // Summary:
    //     SpeechMikeControl event handlers interface (SpMikeCtrlLib.DSpeechMikeControlEvents)
    //
    // Parameters:
    //   lDeviceID:
    //     [in]
    //
    //   EventId:
    //     [in]
    [ComVisible(false)]
    public delegate void _DSpeechMikeControlEvents_SPMEventButtonEventHandler([In] int lDeviceID, [In] spmControlDeviceEvent EventId);

    //
    // Summary:
    //     SpeechMikeControl event handlers interface (SpMikeCtrlLib.DSpeechMikeControlEvents)
    //
    // Parameters:
    //   lDeviceID:
    //     [in]
    [ComVisible(false)]
    public delegate void _DSpeechMikeControlEvents_SPMEventDeviceConnectedEventHandler([In] int lDeviceID);

    //
    // Summary:
    //     SpeechMikeControl event handlers interface (SpMikeCtrlLib.DSpeechMikeControlEvents)
    //
    // Parameters:
    //   lDeviceID:
    //     [in]
    [ComVisible(false)]
    public delegate void _DSpeechMikeControlEvents_SPMEventDeviceDisconnectedEventHandler([In] int lDeviceID);

    //
    // Summary:
    //     SpeechMikeControl event handlers interface (SpMikeCtrlLib.DSpeechMikeControlEvents)
    //
    // Parameters:
    //   lDeviceID:
    //     [in]
    //
    //   lPtr:
    //     [in,out]
    [ComVisible(false)]
    public delegate void _DSpeechMikeControlEvents_SPMEventBarcodeEventHandler([In] int lDeviceID, [In, MarshalAs(UnmanagedType.BStr)] ref string lPtr);

    //
    // Summary:
    //     SpeechMikeControl event handlers interface (SpMikeCtrlLib.DSpeechMikeControlEvents)
    //
    // Parameters:
    //   lDeviceID:
    //     [in]
    //
    //   enBatteryStatus:
    //     [in]
    [ComVisible(false)]
    public delegate void _DSpeechMikeControlEvents_SPMEventBatteryStatusChangedEventHandler([In] int lDeviceID, [In] spmBatteryStatus enBatteryStatus);

    //
    // Summary:
    //     SpeechMikeControl event handlers interface (SpMikeCtrlLib.DSpeechMikeControlEvents)
    //
    // Parameters:
    //   lDeviceID:
    //     [in]
    [ComVisible(false)]
    public delegate void _DSpeechMikeControlEvents_SPMEventUSBGapDetectedEventHandler([In] int lDeviceID);

    //
    // Summary:
    //     SpeechMikeControl event handlers interface (SpMikeCtrlLib.DSpeechMikeControlEvents)
    //
    // Parameters:
    //   lDeviceID:
    //     [in]
    //
    //   enWirelessStatus:
    //     [in]
    [ComVisible(false)]
    public delegate void _DSpeechMikeControlEvents_SPMEventWirelessStatusChangedEventHandler([In] int lDeviceID, [In] spmWirelessStatus enWirelessStatus);

    //
    // Summary:
    //     SpeechMikeControl event handlers interface (SpMikeCtrlLib.DSpeechMikeControlEvents)
    //
    // Parameters:
    //   lDeviceID:
    //     [in]
    //
    //   enDockStatus:
    //     [in]
    [ComVisible(false)]
    public delegate void _DSpeechMikeControlEvents_SPMEventDockStatusChangedEventHandler([In] int lDeviceID, [In] spmDockStatus enDockStatus);

    //
    // Summary:
    //     SpeechMikeControl event handlers interface (SpMikeCtrlLib.DSpeechMikeControlEvents)
    //
    // Parameters:
    //   lDeviceID:
    //     [in]
    //
    //   lPercent:
    //     [in]
    [ComVisible(false)]
    public delegate void _DSpeechMikeControlEvents_SPMEventFirmwareUpgradeProgressEventHandler([In] int lDeviceID, [In] int lPercent);

    //
    // Summary:
    //     SpeechMikeControl event handlers interface (SpMikeCtrlLib.DSpeechMikeControlEvents)
    //
    // Parameters:
    //   lDeviceID:
    //     [in]
    //
    //   enFirmwareTransferError:
    //     [in]
    [ComVisible(false)]
    public delegate void _DSpeechMikeControlEvents_SPMEventFirmwareTransferErrorEventHandler([In] int lDeviceID, [In] spmFirmwareTransferError enFirmwareTransferError);

    //
    // Summary:
    //     SpeechMikeControl event handlers interface (SpMikeCtrlLib.DSpeechMikeControlEvents)
    //
    // Parameters:
    //   lDeviceID:
    //     [in]
    //
    //   lGaps:
    //     [in]
    [ComVisible(false)]
    public delegate void _DSpeechMikeControlEvents_SPMEventUSBGapEventHandler([In] int lDeviceID, [In] int lGaps);

    //
    // Summary:
    //     SpeechMikeControl event handlers interface (SpMikeCtrlLib.DSpeechMikeControlEvents)
    //
    // Parameters:
    //   lDeviceID:
    //     [in]
    //
    //   enMotionControl:
    //     [in]
    [ComVisible(false)]
    public delegate void _DSpeechMikeControlEvents_SPMEventMotionControlEventHandler([In] int lDeviceID, [In] spmMotionControlEvent enMotionControl);

    /// <summary>
    /// A COM class whose members are all extern runtime calls, so each call goes straight to the
    /// COM object through its DispId. The DispIds, parameter order and marshalling attributes must
    /// match the COM type library exactly; renumbering or reordering them sends calls to the wrong
    /// member. DispId 13 is not used here, and each get_/set_ pair shares one DispId, as a COM
    /// property does. The ComSourceInterfaces string names the event interface by its full name,
    /// SpMikeCtrl._DSpeechMikeControlEvents, so renaming that interface or its namespace breaks
    /// event hookup without any compile error.
    /// </summary>
    [ComImport]
    [Guid("AAA44754-CC81-4692-91AF-7064E58EB22A")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("SpMikeCtrl._DSpeechMikeControlEvents\u0000\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SpeechMikeControlClass : ISpeechMikeControl, SpeechMikeControl, _DSpeechMikeControlEvents_Event
    {
        // Summary:
        //     Initialization of the speech mike library
        //
        // Parameters:
        //   bDPMSupport:
        //     [in] Support Digital Pen and Motion features
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Initialize([In] bool bDPMSupport);
        //
        // Summary:
        //     Terminate the speech mike library
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Deinitialize();
        //
        // Summary:
        //     Activate the middleware interface and device discovery
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Activate();
        //
        // Summary:
        //     Deactivate the middleware interface
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Deactivate();
        //
        // Summary:
        //     Configure speechMike button for reporting its event
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id of speechMike Device
        //
        //   cbButtonNumber:
        //     [in] Speechmike Button for configuration
        //
        //   ceButtonEvent:
        //     [in] Speechmike button event to assign
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SetButtonEvent([In] int lDeviceID, [In] spmSpeechMikeButtons cbButtonNumber, [In] spmConfigurationEvents ceButtonEvent);
        //
        // Summary:
        //     Gets configuration of speechmike button event
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id of speechMike Device
        //
        //   cbButtonNumber:
        //     [in] Speechmike button for querying the event
        //
        //   ceButtonEvent:
        //     [in,out] Speechmike button event
        //
        // Remarks:
        //     This method queries an event for a given speechMike device button.
        //     The return event is one of the predefined value.
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetButtonEvent([In] int lDeviceID, [In] spmSpeechMikeButtons cbButtonNumber, [Out] out spmConfigurationEvents ceButtonEvent);
        //
        // Summary:
        //     Configure barcode triggering button
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id of speechMike Device
        //
        //   cbButtonNumber:
        //     [in] speechmike button for configuration
        //
        //   bEnable:
        //     [in] true to set the button for barcode trgger
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SetBarcodeTriggerButton([In] int lDeviceID, [In] spmSpeechMikeButtons cbButtonNumber, [In] bool bEnable);
        //
        // Summary:
        //     Gets configuration of speechmike button to assign for barcode scanning
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id of speechMike Device
        //
        //   cbButtonNumber:
        //     [in] speechmike button for query the assigned barcode event
        //
        //   bEnabled:
        //     [in,out] true if set barcode trigger button
        //
        // Remarks:
        //     The returned status is true or false for a given button that enable barcode
        //     triggering button.
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetBarcodeTriggerButton([In] int lDeviceID, [In] spmSpeechMikeButtons cbButtonNumber, [Out] out bool bEnabled);
        //
        // Summary:
        //     Configure foot control button with event
        //
        // Parameters:
        //   button:
        //     [in] foot control button for setting
        //
        //   message:
        //     [in] foot control event
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SetFootControlButtonMessage([In] spmFootControlButtons button, [In] spmControlDeviceEvent message);
        //
        // Summary:
        //     Gets configuration of foot control button with event
        //
        // Parameters:
        //   button:
        //     [in] foot control button for query the assigned event
        //
        //   message:
        //     [in,out] event value that assigned to foot control button
        //
        // Remarks:
        //     This method queries an event for a given footcontrol button. The return event
        //     is one of the predefined value.
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetFootControlButtonMessage([In] spmFootControlButtons button, [Out] out spmControlDeviceEvent message);
        //
        // Summary:
        //     Sets the state and color of a LED of SpeechMike device
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id of speechMike Device
        //
        //   lIndex:
        //     [in] Index of LED
        //
        //   LEDColor:
        //     [in] LED Color
        //
        //   LEDState:
        //     [in] LED State
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SetLED([In] int lDeviceID, [In] int lIndex, [In] spmLEDColor LEDColor, [In] spmLEDState LEDState);
        //
        // Summary:
        //     Sets display state of speechmike
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id of speechMike Device
        //
        //   spmDisplayMode:
        //     [in] state of speechMike Display
        //
        // Remarks:
        //     This method controls the LED display state.
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void DisplayState([In] int lDeviceID, [In] spmDisplayState spmDisplayMode);
        //
        // Summary:
        //     Gets device trackball state
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id of speechMike Device
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool get_Trackball([In] int lDeviceID);
        //
        // Summary:
        //     Sets device trackball state
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id of speechMike Device
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void set_Trackball([In] int lDeviceID, [In] bool pVal);
        //
        // Summary:
        //     Gets device loops switch state
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id of speechMike Device
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool get_SwitchClicks([In] int lDeviceID);
        //
        // Summary:
        //     Sets device loops switch state
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id of speechMike Device
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void set_SwitchClicks([In] int lDeviceID, [In] bool pVal);
        //
        // Summary:
        //     Gets device wheel state
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id of speechMike Device
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool get_ScrollWheel([In] int lDeviceID);
        //
        // Summary:
        //     Sets device wheel state
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id of speechMike Device
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void set_ScrollWheel([In] int lDeviceID, [In] bool pVal);
        //
        // Summary:
        //     Gets device wheel volume state
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id of speechMike Device
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool get_ScrollWheelVolume([In] int lDeviceID);
        //
        // Summary:
        //     Sets device wheel volume state
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id of speechMike Device
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void set_ScrollWheelVolume([In] int lDeviceID, [In] bool pVal);
        //
        // Summary:
        //     Gets device lock state
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id of speechMike Device
        [DispId(18)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool get_Lock([In] int lDeviceID);
        //
        // Summary:
        //     Sets device lock state
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id of speechMike Device
        [DispId(18)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void set_Lock([In] int lDeviceID, [In] bool pVal);
        //
        // Summary:
        //     Gets device barcode mode
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id of speechMike Device
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern spmBarcodeMode get_BarcodeMode([In] int lDeviceID);
        //
        // Summary:
        //     Sets device barcode mode
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id of speechMike Device
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void set_BarcodeMode([In] int lDeviceID, [In] spmBarcodeMode pVal);
        //
        // Summary:
        //     Gets device low power status
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id of speechMike Device
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool get_LowPowerMode([In] int lDeviceID);
        //
        // Summary:
        //     Sets device low power status
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id of speechMike Device
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void set_LowPowerMode([In] int lDeviceID, [In] bool pVal);
        //
        // Summary:
        //     Gets the speechMike device info given by the index
        //
        // Parameters:
        //   index:
        //     [in] Device index
        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern CSpmDeviceInfo get_DeviceInfo([In] int index);
        //
        // Summary:
        //     Gets the speechMike device info given by device ID
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern CSpmDeviceInfo get_DeviceInfoFromId([In] int lDeviceID);
        /// <summary>
        /// Unlike most members here, this one takes an spmDeviceID type value rather than the int
        /// lDeviceID that the device events report. The argument chooses a kind of device, not a
        /// connected instance.
        /// </summary>
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern CSpmDeviceCapabilities get_Capabilities([In] spmDeviceID devID);
        //
        // Summary:
        //     Gets device sensitivity
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id of speechMike Device
        [DispId(24)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern spmTrackballSensitivity get_TrackballSensitivity([In] int lDeviceID);
        //
        // Summary:
        //     Sets device sensitivity
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id of speechMike Device
        [DispId(24)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void set_TrackballSensitivity([In] int lDeviceID, [In] spmTrackballSensitivity pVal);
        //
        // Summary:
        //     Read type based settings (add-on device settings) for a device
        //
        // Parameters:
        //   Type:
        //     [in] Device ID for identifing type based settings
        //
        //   Button:
        //     [in] Foot control button
        //
        //   message:
        //     [out] Current add-on device settings
        //
        // Remarks:
        //     This method read current value of add-on device buttons.
        [DispId(25)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetFootControlTypeButtonMessage([In] spmDeviceID type, [In] spmFootControlButtons button, [Out] out spmControlDeviceEvent message);
        //
        // Summary:
        //     Write type based settings (add-on device settings)  for a device ID
        //
        // Parameters:
        //   Type:
        //     [in] Device ID for identifing type based settings
        //
        //   Button:
        //     [in] Foot control buttons
        //
        //   message:
        //     [in] Settings for add-on device
        [DispId(26)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SetFootControlTypeButtonMessage([In] spmDeviceID type, [In] spmFootControlButtons button, [In] spmControlDeviceEvent message);
        //
        // Summary:
        //     Reads the Barcode keyboard mapping table
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id (MicId) of speechMike Device
        [DispId(27)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern CBarcodeKeyboardSettings get_BarcodeKeyboardSettings([In] int lDeviceID);
        //
        // Summary:
        //     Writes the Barcode keyboard mapping table
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id (MicId) of speechMike Device
        //
        //   pVal:
        //     [in] The Barcode keyboard mapping table to be configured
        [DispId(27)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void set_BarcodeKeyboardSettings([In] int lDeviceID, [In, MarshalAs(UnmanagedType.Interface)] CBarcodeKeyboardSettings pVal);
        //
        // Summary:
        //     Reads controlevents of speech foot-control pedals for a given type ID.
        //
        // Parameters:
        //   Type:
        //     [in]
        //
        //   pedal:
        //     [in] SpeechMike foot-control device pedal
        //
        //   message:
        //     [out] The return foot-control pedals event value
        [DispId(28)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void GetFootControlPedalMessage([In] spmDeviceID type, [In] int pedal, [Out] out spmControlDeviceEvent message);
        //
        // Summary:
        //     Write local based settings for a foot-control pedal identifies by type ID.
        //
        // Parameters:
        //   Type:
        //     [in]
        //
        //   pedal:
        //     [in] SpeechMike foot-control device pedal
        //
        //   message:
        //     [in] Foot-control event messages
        [DispId(29)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SetFootControlPedalMessage([In] spmDeviceID type, [In] int pedal, [In] spmControlDeviceEvent message);
        //
        // Summary:
        //     Gets whole device configiguration settings for automatic transfer
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id
        [DispId(30)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern CSpmDeviceConfiguration get_DeviceConfiguration([In] int lDeviceID);
        //
        // Summary:
        //     Create firmware data structure with given file content
        //
        // Parameters:
        //   buffer:
        //     [in] File content of firmware
        [DispId(31)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern CFirmwareData CreateFirmwareData([In, MarshalAs(UnmanagedType.Struct)] object buffer);
        //
        // Summary:
        //     Start upgrade firmware of device
        //
        // Parameters:
        //   lDeviceID:
        //     [in] Device id to upgrade
        //
        //   firmwareData:
        //     [in] Firmware data structure
        [DispId(32)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void UpgradeFirmware([In] int lDeviceID, [In, MarshalAs(UnmanagedType.Interface)] CFirmwareData firmwareData);
        public virtual extern event _DSpeechMikeControlEvents_SPMEventButtonEventHandler SPMEventButton;
        public virtual extern event _DSpeechMikeControlEvents_SPMEventDeviceConnectedEventHandler SPMEventDeviceConnected;
        public virtual extern event _DSpeechMikeControlEvents_SPMEventDeviceDisconnectedEventHandler SPMEventDeviceDisconnected;
        public virtual extern event _DSpeechMikeControlEvents_SPMEventBarcodeEventHandler SPMEventBarcode;
        public virtual extern event _DSpeechMikeControlEvents_SPMEventBatteryStatusChangedEventHandler SPMEventBatteryStatusChanged;
        public virtual extern event _DSpeechMikeControlEvents_SPMEventUSBGapDetectedEventHandler SPMEventUSBGapDetected;
        public virtual extern event _DSpeechMikeControlEvents_SPMEventWirelessStatusChangedEventHandler SPMEventWirelessStatusChanged;
        public virtual extern event _DSpeechMikeControlEvents_SPMEventDockStatusChangedEventHandler SPMEventDockStatusChanged;
        public virtual extern event _DSpeechMikeControlEvents_SPMEventFirmwareUpgradeProgressEventHandler SPMEventFirmwareUpgradeProgress;
        public virtual extern event _DSpeechMikeControlEvents_SPMEventFirmwareTransferErrorEventHandler SPMEventFirmwareTransferError;
        public virtual extern event _DSpeechMikeControlEvents_SPMEventUSBGapEventHandler SPMEventUSBGap;
        public virtual extern event _DSpeechMikeControlEvents_SPMEventMotionControlEventHandler SPMEventMotionControl;
    }
}
