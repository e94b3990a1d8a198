using System;
using System.Runtime.InteropServices;

namespace BeldeRen
{
	/// <summary>
    /// Interface of class representing the device information provide by a device object.
	/// </summary>
    [ComVisible(true)]
    [Guid("AA5E1F2C-3E1C-4020-B93C-80E8F1BC4829")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISpeechMikeDeviceInfo
    {
        /// <summary>
        /// Get value indicating if device is connected.
        /// </summary>
        [DispId(1)]
        bool Connected { get; set; }

        /// <summary>
        /// Get serial number, e.g. "4B684K78". Might be empty for old devices.
        /// </summary>
        [DispId(2)]
        string SerialNumber { get; set; }

        /// <summary>
        /// Get product code. Could be: 0xD001 = SpeechMike Premium Touch (LFH3500), 0xE002 = SpeechMike Air (LFH3300),
        /// 0xE001 = SpeechMike Pro (LFH3200), 0x5600 = SpeechMike (LFH3010), everything else = unknown/unsupported.
        /// </summary>
        [DispId(3)]
        int ModelNumber { get; set; }

        /// <summary>
        /// Get firmware version, e.g. "1.2.2".
        /// </summary>
        [DispId(4)]
        string FirmwareVersion { get; set; }
    }
    /// <summary>
    /// Available LED colors.
    /// </summary>
    [ComVisible(true)]
    public enum SpeechMikeLedColor
    {
        /// <summary>
        /// Red
        /// </summary>
        Red = 1,

        /// <summary>
        /// Green
        /// </summary>
        Green = 0,

        /// <summary>
        /// Blue
        /// </summary>
        Blue = 2
    }

    /// <summary>
    /// All possible led states.
    /// Blinking states should be combinable with all colors, even though the speechmike light guide will always stay off when displaying a color which is too bright for the backlit plastic (i.e. no light guide frys your eyes.)
    /// </summary>
    [ComVisible(true)]
    public enum SpeechMikeLedState
    {
        /// <summary>
        /// Indicates the correspondent LED will be off.
        /// </summary>
        Off = 0,

        /// <summary>
        /// Indicates the correspondent LED will blink slowly.
        /// </summary>
        BlinkSlow = 1,

        /// <summary>
        /// Indicates the correspondent LED will blink quickly.
        /// </summary>
        BlinkFast = 2,

        /// <summary>
        /// Indicates the correspondent LED will be on.
        /// </summary>
        On = 3,

        /// <summary>
        /// All off.
        /// </summary>
        AllOff = 101
    }

    /// <summary>
    /// SpeechMike accessibility handler.
    /// </summary>
    [ComVisible(true)]
    [Guid("CEF2304A-C18F-4d55-881B-E67F998E9EB9")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISpeechMikeEvents
    {
        /// <summary>
        /// Occurs when one of the buttons on the device is pressed.
        /// </summary>
        /// <param name="button">
        /// The identifier of the button that caused this event. Is of type SpeechMikeButton.
        /// </param>
        /// <param name="released">
        /// True if the button was released, otherwise false.
        /// </param>
        [DispId(101)]
        void SpeechMikeButtonPressed(int button, bool released);

        /// <summary>
        /// Occurs when a speech tag bar code is recognized on the device.
        /// </summary>
        /// <param name="deviceId">
        /// The unique identifier of the device which caused this event.
        /// </param>
        /// <param name="barcode">
        /// The bar code which was recognized.
        /// </param>
        [DispId(102)]
        void SpeechMikeBarcodeScanned(int deviceId, string barcode);
    }

    /// <summary>
    /// SpeechMike accessibility handler.
    /// </summary>
    [ComVisible(true)]
    [Guid("052D2662-7090-4bad-BF6F-60160F2E5145")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISpeechMikeHandler
    {
        /// <summary>
        /// Cleans up all managed and unmanaged resources. 
        /// </summary>
        [DispId(1)]
        void Dispose();

        /// <summary>
        /// Occurs when one of the buttons on the device is pressed.
        /// </summary>
        [DispId(2)]
        object OnSpeechMikeButtonPressed { get; set; }

        /// <summary>
        /// Set LED on speechmike to change color and/or blinking.
        /// When the button associated with the LED is pressed, it is turned on.
        /// It keeps its state while the button is pressed, and keeps its color when the button is released.
        /// However, if the LED state is changed while the button is pressed, the color also changes.
        /// </summary>
        /// <param name="indexOfLedToSet">
        /// Parameter indicating the index (0 .. x) of the LED of the SpeechMike to set.
        /// </param>
        /// <param name="ledColor">
        /// Color of the LED.
        /// </param>
        /// <param name="ledState">
        /// State of the LED.
        /// </param>
        [DispId(3)]
        void SetLed(int indexOfLedToSet, SpeechMikeLedColor ledColor, SpeechMikeLedState ledState);

        /// <summary>
        /// Set button press LED on speechmike to change color and/or blinking.
        /// When the button associated with the LED is pressed, it is turned on.
        /// It keeps its state while the button is pressed, and keeps its color when the button is released.
        /// However, if the LED state is changed while the button is pressed, the color also changes.
        /// </summary>
        /// <param name="speechMikeButton">
        /// Indicates the button whose color and/or blinking state is to be set.
        /// </param>
        /// <param name="indexOfLedToSet">
        /// Parameter indicating the index (0 .. x) of the LED of the SpeechMike to set.
        /// </param>
        /// <param name="ledColor">
        /// Color of the LED.
        /// </param>
        /// <param name="ledState">
        /// State of the LED.
        /// </param>
        /// <param name="isToggleButton">
        /// True indicates that the button should be handled as a toggle button (i.e. only the push event is reported) whereas false indicates a standard button (i.e. both push and release events are reported).
        /// </param>
        [DispId(4)]
        void SetButtonPressLedState(DesktopDictation.SpeechMikeButton speechMikeButton, bool isToggleButton, int indexOfLedToSet, SpeechMikeLedColor ledColor, SpeechMikeLedState ledState );

        /// <summary>
        /// Occurs when a speech tag bar code is recognized on the device.
        /// </summary>
        [DispId(5)]
        object OnSpeechMikeBarcodeScanned { get; set; }

        /// <summary>
        /// Request some device information.
        /// </summary>
        [DispId(102)]
        ISpeechMikeDeviceInfo GetDeviceInfo();

        /// <summary>
        /// Request some device information.
        /// </summary>
        /// <param name="useCachedValueIfNotNull">
        /// Parameter indicating if the cached value should be used instead of getting an update from the server.
        /// </param>
        /// <returns>
        /// The device information as requested.
        /// </returns>
        [DispId(103)]
        ISpeechMikeDeviceInfo GetDeviceInfo2(bool useCachedValueIfNotNull);
    }
}
