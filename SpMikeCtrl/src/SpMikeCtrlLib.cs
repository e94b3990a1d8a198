/*
 * Declares the enumerations a device control library uses for LED states and colours, wireless
 * range, trackball sensitivity, gap detection, buttons, motion control, firmware transfer and
 * error results. Each enum has explicit member values and a fixed Guid attribute from
 * System.Runtime.InteropServices, so both the numeric constants and the type identities stay
 * stable when the enums are exported to COM.
 */
using System;
using System.Runtime.InteropServices;

namespace SpMikeCtrl 
{
	/// <summary>
	/// LED handling
	/// </summary>
	[Guid("B6DDF747-DCA1-46E0-9301-06FE82D4F2D3")]
	public enum spmLEDState
	{
		/// <summary>
		/// The per-LED states use 0 to 3, and default(spmLEDState) is spmLEDOff.
		/// </summary>
		spmLEDOff = 0x0,
		spmLEDBlinkSlow = 0x1,
		spmLEDBlinkFast = 0x2,
		spmLEDOn = 0x3,
		/// <summary>
		/// At 0x65 (101) this member lies outside the 0 to 3 range of the other states, so it
		/// cannot be reached by counting up from them.
		/// </summary>
		spmAllLEDsOff = 0x65,
	}

    /// <summary>
    /// LED Color
    /// </summary>
    [Guid("BF161793-A7E8-4982-8B2E-B1743978598C")]
    public enum spmLEDColor
    {
        /// <summary>
        /// Zero is green, so an unset spmLEDColor reads as spmLEDGreen.
        /// </summary>
        spmLEDGreen = 0x0,
        spmLEDRed = 0x1,
        spmLEDBlue = 0x2,
    }

	/// <summary>
	/// Wireless Status
	/// </summary>
	[Guid("520658BD-1F73-4D38-BCA2-D2059FA26A83")]
	public enum spmWirelessStatus
	{
		/// <summary>
		/// Zero means in range, so a default value reports the device as in range.
		/// </summary>
		spmWirelessStatusInRange = 0x0,
		spmWirelessStatusOutOfRange = 0x1,
	}

	/// <summary>
	/// Trackball sensitivity
	/// </summary>
	[Guid("E29EBA58-6BBA-11DA-8BDE-F66BAD1E3F3A")]
    public enum spmTrackballSensitivity
	{
		/// <summary>
		/// The values run downward: spmSensitivityNormal is 3 and spmSensitivitySlow3 is 0, so
		/// default(spmTrackballSensitivity) is spmSensitivitySlow3 rather than normal.
		/// </summary>
		spmSensitivityNormal = 0x3,
		spmSensitivitySlow1 = 0x2,
		spmSensitivitySlow2 = 0x1,
		spmSensitivitySlow3 = 0x0,
	}

	/// <summary>
	/// Gap detection
	/// </summary>
	[Guid("9139A2AF-9724-49B9-A2DF-0F50670339AE")]
    public enum spmGapDetection
	{
		/// <summary>
		/// Zero means disabled, so default(spmGapDetection) turns gap detection off.
		/// </summary>
		spmGapDetectionDisabled = 0x0,
		spmGapDetection2ms = 0x1,
		spmGapDetection100ms = 0x2,
	}

    /// <summary>
    /// Foot control buttons
    /// </summary>
    [Guid("B7FA749B-3C10-4E61-8466-C2DCDAF11736")]
    public enum spmFootControlButtons
    {
        /// <summary>
        /// The values start at 1, so default(spmFootControlButtons), which is 0, names no member.
        /// </summary>
        spmFootControlButtonLeft = 0x1,
        spmFootControlButtonRight = 0x2,
        spmFootControlButtonMiddle = 0x3,
        spmFootControlButtonCenter = 0x4,
    }

	/// <summary>
	/// SpeechMike Buttons
	/// </summary>
	[Guid("65D41CAD-CC9D-46CF-A812-B53F03FB58FD")]
	public enum spmSpeechMikeButtons
	{
		/// <summary>
		/// The twenty values run without gaps from 0x0 to 0x13, and spmButton7 takes the last slot,
		/// 0x13, rather than following spmButton6 at 0x5.
		/// </summary>
		spmButton1 = 0x0,
		spmButton2 = 0x1,
		spmButton3 = 0x2,
		spmButton4 = 0x3,
		spmButton5 = 0x4,
		spmButton6 = 0x5,
		spmButtonUnderneath1 = 0x6,
		spmButtonUnderneath2 = 0x7,
		spm4PositionSwitch1 = 0x8,
		spm4PositionSwitch2 = 0x9,
		spm4PositionSwitch3 = 0xA,
		spm4PositionSwitch4 = 0xB,
		spmFunctionButton1 = 0xC,
		spmFunctionButton2 = 0xD,
		spmFunctionButton3 = 0xE,
		spmFunctionButton4 = 0xF,
		spmMouseButtonLeft = 0x10,
		spmMouseButtonRight = 0x11,
		spmScrollWheelButton = 0x12,
        spmButton7 = 0x13,
	}

	/// <summary>
	/// Motion control event
	/// </summary>
	[Guid("FC69CB6D-1536-4927-997C-CA8B40627D47")]
	public enum spmMotionControlEvent
	{
		/// <summary>
		/// The declaration order is not the value order: spmMotionControlPickedUp is 0 and is
		/// therefore the default.
		/// </summary>
		spmMotionControlLaidDown = 0x1,
		spmMotionControlPickedUp = 0x0,
	}

	[Guid("DF4A7748-0E5D-42D8-AD74-3E3BD8BD644B")]
	public enum spmError
	{
		/// <summary>
		/// spmOK is the only non-negative value. Every other code is negative as a 32-bit int,
		/// which the HRESULT convention uses to mark failure. The library-specific codes climb
		/// mostly in steps of one from -2147221493, with jumps after -2147221480 and after
		/// -2147221468.
		/// </summary>
		spmOK = 0x0,
		spmPOINTER = -2147467261,
		spmNOTIMPL = -2147467263,
		spmINVALIDARG = -2147024809,
		spmFAIL = -2147467259,
		spmOUTOFMEMORY = -2147024882,
		spmErrUnknown = -2147221493,
		spmErrNotSupported = -2147221492,
		spmErrNotInitialized = -2147221491,
		spmErrInitDevice = -2147221490,
		spmErrInitAllDevices = -2147221489,
		spmErrInvalidDeviceID = -2147221488,
		spmErrReadFromDevice = -2147221487,
		spmErrWriteToDevice = -2147221486,
		spmErrMaxDeviceLimitReached = -2147221485,
		spmErrDevice = -2147221484,
		spmErrAllDevices = -2147221483,
		spmErrInvalidParameter = -2147221482,
		spmErrLoadConfiguration = -2147221481,
		spmErrSaveConfiguration = -2147221480,
		spmErrNoDeviceConnected = -2147221474,
		spmErrUSBError = -2147221473,
		spmErrFwTransferNotAllowed = -2147221469,
		spmErrSMANotAccessible = -2147221468,
		spmErrReinitialize = -2147221404,
		spmErrInternalError = -2147221403,
		spmErrMCIError = -2147221402,
		spmErrMCISetDriverData = -2147221401,
		spmErrMCIGetDriverData = -2147221400,
		spmErrMCINoDriver = -2147221399,
		spmErrMCIOpen = -2147221398,
		spmErrMCIClose = -2147221397,
		spmErrMCIActivate = -2147221396,
		spmErrMCIDeactivate = -2147221395,
		spmErrMCIConfigure = -2147221394,
		spmErrMCIDisplay = -2147221393,
		spmErrMCIDevConnected = -2147221392,
		spmErrMCINotInstalled = -2147221391,
		spmErrMCISetSerialPortNr = -2147221390,
		spmErrMCIGetSerialPortNr = -2147221389,
		spmErrMCISetDirectMode = -2147221388,
		spmErrMCIGetDirectMode = -2147221387,
	}

	[Guid("EF3DC9E6-68DA-4424-B2AC-69ECEDBEEB18")]
	public enum spmFirmwareTransferError 
	{
		/// <summary>
		/// Kept apart from spmError, with the small values 0 and 1.
		/// </summary>
		spmFirmwareTransferErrorWrite = 0x0,
		spmFirmwareTransferErrorCorrupt = 0x1,
	}

	[Guid("2B88EAC9-F2C0-442A-841C-ECE3126F205B")]
	public enum spmFirmwareDeviceType 
	{
		/// <summary>
		/// The values start at 4, so default(spmFirmwareDeviceType) names no device.
		/// </summary>
		spmSpeechMikeAir = 0x4,
		spmSpeechMike3 = 0x5,
		spmSpeechMikePremium = 0x6,
	}

	/// <summary>
	/// Motion control handling
	/// </summary>
	[Guid("5FA84FD8-494F-4155-9801-56971F8CBC20")]
	public enum spmMotionControlConfigurationType 
	{
		/// <summary>
		/// Zero is off, so an unset configuration leaves motion control off.
		/// </summary>
		spmMotionControlOff = 0x0,
		spmMotionControlReduceInputLevel = 0x1,
		spmMotionControlMuteMicrophone = 0x2,
	}

}
