/*
 * Wraps the SpeechMike COM control. The constructor creates the control, attaches an EventSink
 * through its connection point, and then initializes and activates it. Connect and disconnect
 * events track the current device id and drop the cached device info. Button events are decoded
 * into a button and a release flag, can light a configured LED, and raise ButtonPressed, while
 * barcode events are forwarded unchanged. Dispose undoes the constructor's setup in reverse order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using DesktopDictation.SpeechMike.Wcf;
using SpMikeCtrl;

namespace DesktopDictation
{
    /// <summary>
    /// A button of the dictation microphone; the value is the device's code for pressing it (the
    /// code for releasing it is one more).
    /// </summary>
    public enum SpeechMikeButton
    {
        Stop = 2,
        Play = 4,
        Record = 6,
        Insert = 8,
        EOL = 10,
        FastRewind = 12,
        FastForward = 14,
        Priority = 16,
        Command = 18,
        PlayStopToggle = 20,
        Trigger = 22,
        /// <summary>
        /// The values jump from 22 to 34 and from 38 to 42. control_SPMEventButton drops any code
        /// whose press value is not listed here.
        /// </summary>
        MenuUp = 34,
        MenuDown = 36,
        Menu = 38,
        Instruction = 42,
        Function1 = 44,
        Function2 = 46,
        Function3 = 48,
        Function4 = 50,
        Smart1 = 52,
        Smart2 = 54,
        Programmable1 = 56,
        Smart3 = 58
    }

    /// <summary>
    /// The dictation microphone (SpeechMike): its buttons and barcode scanner, and its LEDs. A
    /// button can light an LED when it is pressed, and a toggle button reports presses only.
    /// </summary>
    public class SpeechMikeHandler : IDisposable
    {
        /// <summary>
        /// Subscribers receive the decoded button rather than the raw device code.
        /// </summary>
        public delegate void ButtonPressedHandler(SpeechMikeButton button, bool released);
        public delegate void BarcodeScannedHandler(int deviceId, string barcode);

        public event ButtonPressedHandler ButtonPressed;
        public event BarcodeScannedHandler BarcodeScanned;

        /// <summary>
        /// LED settings for one button, stored by SetButtonPressLedState and applied on each press
        /// of that button.
        /// </summary>
        private class ButtonLed
        {
            public bool IsToggleButton;
            public int Index;
            public spmLEDColor Color;
            public spmLEDState State;
        }

        /// <summary>
        /// Holds at most one entry per button, and a later call for the same button replaces it.
        /// </summary>
        private readonly Dictionary<SpeechMikeButton, ButtonLed> buttonLeds_ = new Dictionary<SpeechMikeButton, ButtonLed>();
        /// <summary>
        /// Null when the handler is disabled or setup threw. SetLed, GetDeviceInfo and Dispose
        /// check it before use.
        /// </summary>
        private readonly SpeechMikeControl control_;
        private readonly IConnectionPoint eventsConnection_;
        /// <summary>
        /// The cookie returned by Advise, which Unadvise needs in Dispose.
        /// </summary>
        private readonly int eventsCookie_;
        /// <summary>
        /// Zero means no device is connected. The connect event sets it and the disconnect event
        /// resets it.
        /// </summary>
        private int deviceId_;
        /// <summary>
        /// Cache for GetDeviceInfo. Connect and disconnect clear it, so the next call queries the
        /// device again.
        /// </summary>
        private SpeechMikeDeviceInfo deviceInfo_;

        public SpeechMikeHandler()
            : this(true)
        {
        }

        /// <summary>
        /// Disabled, or without the microphone's control installed, the handler reports nothing.
        /// </summary>
        public SpeechMikeHandler(bool enable)
        {
            // Returning here leaves control_ and eventsConnection_ null.
            if (!enable)
            {
                return;
            }
            try
            {
                control_ = new SpeechMikeControlClass();
                // The GUID of the events interface selects which connection point to use.
                Guid eventsId = typeof(_DSpeechMikeControlEvents).GUID;
                ((IConnectionPointContainer)control_).FindConnectionPoint(ref eventsId, out eventsConnection_);
                // The sink is attached before Initialize and Activate run.
                eventsConnection_.Advise(new EventSink(this), out eventsCookie_);
                control_.Initialize(false);
                control_.Activate();
            }
            catch (Exception ex)
            {
                Logging.writeLine("SpeechMikeHandler: the SpeechMike control is not available", ex);
                // Any failure during setup leaves the handler in the same state as a disabled one.
                control_ = null;
            }
        }

        /// <summary>
        /// Receives the control's events through its connection point.
        /// </summary>
        private class EventSink : _DSpeechMikeControlEvents
        {
            /// <summary>
            /// Being nested, the sink can call the handler's private event methods directly.
            /// </summary>
            private readonly SpeechMikeHandler handler_;

            public EventSink(SpeechMikeHandler handler)
            {
                handler_ = handler;
            }

            public void SPMEventDeviceConnected(int lDeviceID) { handler_.control_SPMEventDeviceConnected(lDeviceID); }
            public void SPMEventDeviceDisconnected(int lDeviceID) { handler_.control_SPMEventDeviceDisconnected(lDeviceID); }
            public void SPMEventButton(int lDeviceID, spmControlDeviceEvent EventId) { handler_.control_SPMEventButton(lDeviceID, EventId); }
            public void SPMEventBarcode(int lDeviceID, ref string lPtr) { handler_.control_SPMEventBarcode(lDeviceID, ref lPtr); }
            /// <summary>
            /// The sink ignores battery, USB, wireless, dock, firmware and motion events.
            /// </summary>
            public void SPMEventBatteryStatusChanged(int lDeviceID, spmBatteryStatus enBatteryStatus) { }
            public void SPMEventUSBGapDetected(int lDeviceID) { }
            public void SPMEventWirelessStatusChanged(int lDeviceID, spmWirelessStatus enWirelessStatus) { }
            public void SPMEventDockStatusChanged(int lDeviceID, spmDockStatus enDockStatus) { }
            public void SPMEventFirmwareUpgradeProgress(int lDeviceID, int lPercent) { }
            public void SPMEventFirmwareTransferError(int lDeviceID, spmFirmwareTransferError enFirmwareTransferError) { }
            public void SPMEventUSBGap(int lDeviceID, int lGaps) { }
            public void SPMEventMotionControl(int lDeviceID, spmMotionControlEvent enMotionControl) { }
        }

        private void control_SPMEventDeviceConnected(int lDeviceID)
        {
            Logging.writeLine("SpeechMikeHandler: device " + lDeviceID + " connected");
            // Only the latest connected device is tracked, so a second connection replaces the
            // first id.
            deviceId_ = lDeviceID;
            deviceInfo_ = null;
        }

        private void control_SPMEventDeviceDisconnected(int lDeviceID)
        {
            Logging.writeLine("SpeechMikeHandler: device " + lDeviceID + " disconnected");
            // The id resets whichever device id disconnected.
            deviceId_ = 0;
            deviceInfo_ = null;
        }

        private void control_SPMEventButton(int lDeviceID, spmControlDeviceEvent EventId)
        {
            int code = (int)EventId;
            // Odd codes are releases. For example, 7 gives released = true and 7 - 1 = 6, which is
            // Record, while 6 gives a Record press.
            bool released = code % 2 == 1;
            var button = (SpeechMikeButton)(released ? code - 1 : code);
            // Unlisted codes, such as 24 or 25, return without raising an event.
            if (!Enum.IsDefined(typeof(SpeechMikeButton), button))
            {
                return;
            }
            ButtonLed led;
            if (buttonLeds_.TryGetValue(button, out led))
            {
                // A toggle button reports only presses, so its release never reaches
                // ButtonPressed.
                if (released && led.IsToggleButton)
                {
                    return;
                }
                if (!released)
                {
                    // The stored LED is set on the device that sent the event, and only on a
                    // press.
                    control_.SetLED(lDeviceID, led.Index, led.Color, led.State);
                }
            }
            // Copying the delegate to a local keeps a concurrent unsubscribe from nulling it
            // between the check and the call.
            ButtonPressedHandler handler = ButtonPressed;
            if (handler != null)
            {
                handler(button, released);
            }
        }

        private void control_SPMEventBarcode(int lDeviceID, ref string lPtr)
        {
            // The barcode is passed on with its device id, and nothing happens when there are no
            // subscribers.
            BarcodeScannedHandler handler = BarcodeScanned;
            if (handler != null)
            {
                handler(lDeviceID, lPtr);
            }
        }

        /// <summary>
        /// The colour and state are the device's values (the COM wrapper's enums have the same).
        /// </summary>
        public void SetLed(int indexOfLedToSet, Enum ledColor, Enum ledState)
        {
            if (control_ != null && deviceId_ != 0)
            {
                // Convert.ToInt32 takes the enum's numeric value, which is then cast by number.
                // For example, SpeechMikeLedColor.Blue (2) becomes spmLEDColor 2. Nothing happens
                // while no device is connected.
                control_.SetLED(deviceId_, indexOfLedToSet, (spmLEDColor)Convert.ToInt32(ledColor), (spmLEDState)Convert.ToInt32(ledState));
            }
        }

        public void SetButtonPressLedState(SpeechMikeButton speechMikeButton, bool isToggleButton, int indexOfLedToSet, Enum ledColor, Enum ledState)
        {
            // This only records the settings, and they take effect on the next press of that
            // button.
            buttonLeds_[speechMikeButton] = new ButtonLed
            {
                IsToggleButton = isToggleButton,
                Index = indexOfLedToSet,
                Color = (spmLEDColor)Convert.ToInt32(ledColor),
                State = (spmLEDState)Convert.ToInt32(ledState),
            };
        }

        public SpeechMikeDeviceInfo GetDeviceInfo(bool useCachedValueIfNotNull)
        {
            // The device is queried when nothing is cached or when the caller asks for a fresh
            // value.
            if (deviceInfo_ == null || !useCachedValueIfNotNull)
            {
                // Without a control or a device, an info object with Connected = false is built
                // and cached like any other.
                CSpmDeviceInfo info = control_ != null && deviceId_ != 0 ? control_.get_DeviceInfoFromId(deviceId_) : null;
                deviceInfo_ = info == null
                    ? new SpeechMikeDeviceInfo { Connected = false }
                    : new SpeechMikeDeviceInfo { Connected = true, FirmwareVersion = info.FirmwareVersion, ModelNumber = (int)info.DeviceID, SerialNumber = info.SerialNumber };
            }
            return deviceInfo_;
        }

        public void Dispose()
        {
            if (control_ != null)
            {
                // The calls reverse the constructor: detach the sink, deactivate, deinitialize,
                // then release every runtime reference to the control.
                eventsConnection_.Unadvise(eventsCookie_);
                control_.Deactivate();
                control_.Deinitialize();
                Marshal.FinalReleaseComObject(control_);
            }
        }
    }
}
