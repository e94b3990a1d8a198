using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using SpMikeCtrl;

namespace EngineStandIn
{
    /// <summary>
    /// Stand-in for the dictation microphone's control (behind SpMikeCtrl), a device that
    /// can't be had: once activated one microphone (device 1) is connected; Press and Scan raise
    /// its button and barcode events to the sinks advised on its connection point, and Leds holds
    /// the LED states the program set.
    /// </summary>
    public class SpeechMike : SpeechMikeControl, IConnectionPointContainer, IConnectionPoint
    {
        private readonly Dictionary<int, _DSpeechMikeControlEvents> sinks_ = new Dictionary<int, _DSpeechMikeControlEvents>();
        private int nextCookie_ = 1;

        public const int DeviceId = 1;

        /// <summary>
        /// The microphone the program created last.
        /// </summary>
        public static SpeechMike Current { get; private set; }

        private bool active_;

        public SpeechMike()
        {
            Current = this;
            Leds = new Dictionary<int, KeyValuePair<spmLEDColor, spmLEDState>>();
        }

        public Dictionary<int, KeyValuePair<spmLEDColor, spmLEDState>> Leds { get; private set; }

        public void Press(spmControlDeviceEvent buttonEvent)
        {
            foreach (_DSpeechMikeControlEvents sink in Sinks())
            {
                sink.SPMEventButton(DeviceId, buttonEvent);
            }
        }

        public void Scan(string barcode)
        {
            foreach (_DSpeechMikeControlEvents sink in Sinks())
            {
                sink.SPMEventBarcode(DeviceId, ref barcode);
            }
        }

        private List<_DSpeechMikeControlEvents> Sinks()
        {
            lock (sinks_)
            {
                return active_ ? new List<_DSpeechMikeControlEvents>(sinks_.Values) : new List<_DSpeechMikeControlEvents>();
            }
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (riid != typeof(_DSpeechMikeControlEvents).GUID)
            {
                throw new COMException("No such connection point", unchecked((int)0x80040200));
            }
            ppCP = this;
        }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            lock (sinks_)
            {
                pdwCookie = nextCookie_++;
                // A sink that does not implement the event interface makes this cast throw
                // InvalidCastException in this stub, while COM's IConnectionPoint.Advise fails
                // with CONNECT_E_CANNOTCONNECT for such a sink.
                sinks_[pdwCookie] = (_DSpeechMikeControlEvents)pUnkSink;
            }
        }

        public void Unadvise(int dwCookie)
        {
            lock (sinks_)
            {
                // An unknown cookie is silently ignored in this stub, while COM's
                // IConnectionPoint.Unadvise fails with CONNECT_E_NOCONNECTION for a cookie that
                // names no connection.
                sinks_.Remove(dwCookie);
            }
        }

        public void GetConnectionInterface(out Guid pIID) { pIID = typeof(_DSpeechMikeControlEvents).GUID; }
        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { ppCPC = this; }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw StandIn.NotServed("EnumConnectionPoints"); }
        public void EnumConnections(out IEnumConnections ppEnum) { throw StandIn.NotServed("EnumConnections"); }

        public void Initialize(bool bDPMSupport) { }
        public void Deinitialize() { }

        public void Activate()
        {
            active_ = true;
            foreach (_DSpeechMikeControlEvents sink in Sinks())
            {
                sink.SPMEventDeviceConnected(DeviceId);
            }
        }

        public void Deactivate()
        {
            active_ = false;
        }

        public void SetLED(int lDeviceID, int lIndex, spmLEDColor LEDColor, spmLEDState LEDState)
        {
            if (LEDState == spmLEDState.spmAllLEDsOff)
            {
                Leds.Clear();
            }
            else
            {
                Leds[lIndex] = new KeyValuePair<spmLEDColor, spmLEDState>(LEDColor, LEDState);
            }
        }

        public CSpmDeviceInfo get_DeviceInfo(int index) { return get_DeviceInfoFromId(DeviceId); }
        public CSpmDeviceInfo get_DeviceInfoFromId(int lDeviceID) { return active_ ? new DeviceInfo() : null; }

        public void SetButtonEvent(int lDeviceID, spmSpeechMikeButtons cbButtonNumber, spmConfigurationEvents ceButtonEvent) { throw StandIn.NotServed("SetButtonEvent"); }
        public void GetButtonEvent(int lDeviceID, spmSpeechMikeButtons cbButtonNumber, out spmConfigurationEvents ceButtonEvent) { throw StandIn.NotServed("GetButtonEvent"); }
        public void SetBarcodeTriggerButton(int lDeviceID, spmSpeechMikeButtons cbButtonNumber, bool bEnable) { throw StandIn.NotServed("SetBarcodeTriggerButton"); }
        public void GetBarcodeTriggerButton(int lDeviceID, spmSpeechMikeButtons cbButtonNumber, out bool bEnabled) { throw StandIn.NotServed("GetBarcodeTriggerButton"); }
        public void SetFootControlButtonMessage(spmFootControlButtons button, spmControlDeviceEvent message) { throw StandIn.NotServed("SetFootControlButtonMessage"); }
        public void GetFootControlButtonMessage(spmFootControlButtons button, out spmControlDeviceEvent message) { throw StandIn.NotServed("GetFootControlButtonMessage"); }
        public void DisplayState(int lDeviceID, spmDisplayState spmDisplayMode) { throw StandIn.NotServed("DisplayState"); }
        public bool get_Trackball(int lDeviceID) { throw StandIn.NotServed("get_Trackball"); }
        public void set_Trackball(int lDeviceID, bool pVal) { throw StandIn.NotServed("set_Trackball"); }
        public bool get_SwitchClicks(int lDeviceID) { throw StandIn.NotServed("get_SwitchClicks"); }
        public void set_SwitchClicks(int lDeviceID, bool pVal) { throw StandIn.NotServed("set_SwitchClicks"); }
        public bool get_ScrollWheel(int lDeviceID) { throw StandIn.NotServed("get_ScrollWheel"); }
        public void set_ScrollWheel(int lDeviceID, bool pVal) { throw StandIn.NotServed("set_ScrollWheel"); }
        public bool get_ScrollWheelVolume(int lDeviceID) { throw StandIn.NotServed("get_ScrollWheelVolume"); }
        public void set_ScrollWheelVolume(int lDeviceID, bool pVal) { throw StandIn.NotServed("set_ScrollWheelVolume"); }
        public bool get_Lock(int lDeviceID) { throw StandIn.NotServed("get_Lock"); }
        public void set_Lock(int lDeviceID, bool pVal) { throw StandIn.NotServed("set_Lock"); }
        public spmBarcodeMode get_BarcodeMode(int lDeviceID) { throw StandIn.NotServed("get_BarcodeMode"); }
        public void set_BarcodeMode(int lDeviceID, spmBarcodeMode pVal) { throw StandIn.NotServed("set_BarcodeMode"); }
        public bool get_LowPowerMode(int lDeviceID) { throw StandIn.NotServed("get_LowPowerMode"); }
        public void set_LowPowerMode(int lDeviceID, bool pVal) { throw StandIn.NotServed("set_LowPowerMode"); }
        public CSpmDeviceCapabilities get_Capabilities(spmDeviceID devID) { throw StandIn.NotServed("get_Capabilities"); }
        public spmTrackballSensitivity get_TrackballSensitivity(int lDeviceID) { throw StandIn.NotServed("get_TrackballSensitivity"); }
        public void set_TrackballSensitivity(int lDeviceID, spmTrackballSensitivity pVal) { throw StandIn.NotServed("set_TrackballSensitivity"); }
        public void GetFootControlTypeButtonMessage(spmDeviceID type, spmFootControlButtons button, out spmControlDeviceEvent message) { throw StandIn.NotServed("GetFootControlTypeButtonMessage"); }
        public void SetFootControlTypeButtonMessage(spmDeviceID type, spmFootControlButtons button, spmControlDeviceEvent message) { throw StandIn.NotServed("SetFootControlTypeButtonMessage"); }
        public CBarcodeKeyboardSettings get_BarcodeKeyboardSettings(int lDeviceID) { throw StandIn.NotServed("get_BarcodeKeyboardSettings"); }
        public void set_BarcodeKeyboardSettings(int lDeviceID, CBarcodeKeyboardSettings pVal) { throw StandIn.NotServed("set_BarcodeKeyboardSettings"); }
        public void GetFootControlPedalMessage(spmDeviceID type, int pedal, out spmControlDeviceEvent message) { throw StandIn.NotServed("GetFootControlPedalMessage"); }
        public void SetFootControlPedalMessage(spmDeviceID type, int pedal, spmControlDeviceEvent message) { throw StandIn.NotServed("SetFootControlPedalMessage"); }
        public CSpmDeviceConfiguration get_DeviceConfiguration(int lDeviceID) { throw StandIn.NotServed("get_DeviceConfiguration"); }
        public CFirmwareData CreateFirmwareData(object buffer) { throw StandIn.NotServed("CreateFirmwareData"); }
        public void UpgradeFirmware(int lDeviceID, CFirmwareData firmwareData) { throw StandIn.NotServed("UpgradeFirmware"); }
        public void UploadConfiguration() { throw StandIn.NotServed("UploadConfiguration"); }

        public event _DSpeechMikeControlEvents_SPMEventButtonEventHandler SPMEventButton;
        public event _DSpeechMikeControlEvents_SPMEventDeviceConnectedEventHandler SPMEventDeviceConnected;
        public event _DSpeechMikeControlEvents_SPMEventDeviceDisconnectedEventHandler SPMEventDeviceDisconnected;
        public event _DSpeechMikeControlEvents_SPMEventBarcodeEventHandler SPMEventBarcode;
        public event _DSpeechMikeControlEvents_SPMEventBatteryStatusChangedEventHandler SPMEventBatteryStatusChanged;
        public event _DSpeechMikeControlEvents_SPMEventUSBGapDetectedEventHandler SPMEventUSBGapDetected;
        public event _DSpeechMikeControlEvents_SPMEventWirelessStatusChangedEventHandler SPMEventWirelessStatusChanged;
        public event _DSpeechMikeControlEvents_SPMEventDockStatusChangedEventHandler SPMEventDockStatusChanged;
        public event _DSpeechMikeControlEvents_SPMEventFirmwareUpgradeProgressEventHandler SPMEventFirmwareUpgradeProgress;
        public event _DSpeechMikeControlEvents_SPMEventFirmwareTransferErrorEventHandler SPMEventFirmwareTransferError;
        public event _DSpeechMikeControlEvents_SPMEventUSBGapEventHandler SPMEventUSBGap;
        public event _DSpeechMikeControlEvents_SPMEventMotionControlEventHandler SPMEventMotionControl;
    }

    public class DeviceInfo : CSpmDeviceInfo
    {
        public spmDeviceID DeviceID { get { return spmDeviceID.spmSpeechMikeIII3300; } }
        public string FirmwareVersion { get { return typeof(DeviceInfo).Assembly.GetName().Version.ToString(); } }
        public string SerialNumber { get { return "STANDIN-" + SpeechMike.DeviceId; } }
    }
}
