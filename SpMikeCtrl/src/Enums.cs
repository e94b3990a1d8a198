/*
 * Defines the integer codes that cross the COM boundary to and from SpeechMikeControlClass:
 * SetButtonEvent and GetButtonEvent use spmConfigurationEvents, DisplayState takes
 * spmDisplayState, SPMEventButton and the foot-control methods carry spmControlDeviceEvent,
 * get_Capabilities and the type-based foot-control methods take spmDeviceID, the dock and battery
 * events deliver their status enums, and get_BarcodeMode and set_BarcodeMode exchange
 * spmBarcodeMode. Each enum is marshaled as its int value, so a member's number, not its name or
 * declaration order, is what the native side sees; renumbering a member changes behaviour.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace SpMikeCtrl
{
    // Summary:
    //     SpeechMike Button Assignment
    //
    // Remarks:
    //     This enumeration is used to define the SpeechMike Device buttons, looks up for
    //     Defines.h for details
    [Guid("76D6CC75-E8FC-42BD-B2E5-E488141F40B6")]
    public enum spmConfigurationEvents : int
    {
        /// <summary>
        /// Zero is also default(spmConfigurationEvents), so a field of this type that was never
        /// assigned reads as spmEventNoEvent.
        /// </summary>
        spmEventNoEvent = 0,
        spmEventRecord = 1,
        spmEventStop = 2,
        spmEventPlay = 3,
        spmEventFastForward = 4,
        spmEventFastRewind = 5,
        spmEventEOL = 6,
        spmEventInsert = 7,
        spmEventInstruction = 8,
        spmEventCommand = 9,
        /// <summary>
        /// The four function events are consecutive, so FunctionN equals spmEventFunction1 plus N
        /// minus 1; for example, Function3 is 10 + 2 = 12.
        /// </summary>
        spmEventFunction1 = 10,
        spmEventFunction2 = 11,
        spmEventFunction3 = 12,
        spmEventFunction4 = 13,
        spmEventMouseButtonLeft = 14,
        spmEventMouseButtonRight = 15,
        spmEventScrollWheelButton = 16
    }

    //
    // Summary:
    //     Display State
    //
    // Remarks:
    //     This enumeration is used to define the Display states that is to be displayed
    //     on the device.
    [Guid("601F8AE8-ABAC-4269-9829-00A2072F5024")]
    public enum spmDisplayState : int
    {
        /// <summary>
        /// Numbering starts at 1, so default(spmDisplayState) is 0, which names no member; a
        /// variable left at its default passes an undefined state to DisplayState.
        /// </summary>
        spmDisplayStateStop = 1,
        spmDisplayStatePlay = 2,
        spmDisplayStateFastForward = 3,
        spmDisplayStateFastRewind = 4,
        spmDisplayStateVorStop = 5,
        spmDisplayStateRecordInsert = 6,
        spmDisplayStateRecordOverwrite = 7,
        spmDisplayStateRecordStandbyInsert = 8,
        spmDisplayStateRecordStandbyOverwrite = 9,
        spmDisplayStateCommand = 10,
        spmDisplayStateRecordStandbyCommand = 11,
        spmDisplayStateInstruction = 12,
        spmDisplayStateIdentifyDevice = 13
    }

    //
    // Summary:
    //     Event Id
    //
    // Remarks:
    //     This enumeration is used to know what event occurred. Looks up for defines.h
    //     for details.
    [Guid("196CD9BE-01C4-4ECD-B3A4-5D855EFCF6EB")]
    public enum spmControlDeviceEvent : int
    {
        /// <summary>
        /// Every pressed member has an even value, and its released partner is that value plus 1.
        /// For example, spmPlayPressed 4 pairs with spmPlayReleased 5, so pressed | 1 gives the
        /// release code. spmCmdError = 1 has no partner.
        /// </summary>
        spmNoEvent = 0,
        spmCmdError = 1,
        spmStopPressed = 2,
        spmStopReleased = 3,
        spmPlayPressed = 4,
        spmPlayReleased = 5,
        spmRecordPressed = 6,
        spmRecordReleased = 7,
        spmInsertPressed = 8,
        spmInsertReleased = 9,
        spmEOLPressed = 10,
        spmEOLReleased = 11,
        spmFastRewindPressed = 12,
        spmFastRewindReleased = 13,
        spmFastForwardPressed = 14,
        spmFastForwardReleased = 15,
        spmPriorityPressed = 16,
        spmPriorityReleased = 17,
        spmCommandPressed = 18,
        spmCommandReleased = 19,
        spmPlayStopTogglePressed = 20,
        spmPlayStopToggleReleased = 21,
        spmTriggerPressed = 22,
        spmTriggerReleased = 23,
        /// <summary>Pressed</summary>
        spmInstructionPressed = 42,
        /// <summary>Released</summary>
        spmInstructionReleased = 43,
        /// <summary>Pressed</summary>
        spmFunction1Pressed = 44,
        /// <summary>Released</summary>
        spmFunction1Released = 45,
        /// <summary>Pressed</summary>
        spmFunction2Pressed = 46,
        /// <summary>Released</summary>
        spmFunction2Released = 47,
        /// <summary>Pressed</summary>
        spmFunction3Pressed = 48,
        /// <summary>Released</summary>
        spmFunction3Released = 49,
        /// <summary>Pressed</summary>
        spmFunction4Pressed = 50,
        /// <summary>Released</summary>
        spmFunction4Released = 51,
        /// <summary>
        /// These members are declared after 42–51, but only their values matter, and Enum.GetValues
        /// returns them in numeric order. Values 24–33 and 40–41 have no name, so casting one of
        /// them gives a value for which Enum.IsDefined is false.
        /// </summary>
        spmMenuUpPressed = 34,
        spmMenuUpReleased = 35,
        spmMenuDownPressed = 36,
        spmMenuDownReleased = 37,
        spmMenuPressed = 38,
        spmMenuReleased = 39,
        /// <summary>Pressed</summary>
        spmSmart1Pressed = 52,
        /// <summary>Released</summary>
        spmSmart1Released = 53,
        /// <summary>Pressed</summary>
        spmSmart2Pressed = 54,
        /// <summary>Released</summary>
        spmSmart2Released = 55,
        /// <summary>Pressed</summary>
        spmProgrammable1Pressed = 56,
        /// <summary>Released</summary>
        spmProgrammable1Released = 57,
        /// <summary>Pressed</summary>
        spmSmart3Pressed = 58,
        /// <summary>Released</summary>
        spmSmart3Released = 59
    }

    //
    // Summary:
    //     SpeechMike Id
    //
    // Remarks:
    //     This enumeration is used to define the ID of SpeechMike Device.
    [Guid("1CFE692C-06CA-4060-856B-12C511D1918E")]
    public enum spmDeviceID : int
    {
        /// <summary>
        /// The small values 0 to 5, plus 6 declared at the end, name groups of devices, and 71 and
        /// 72 name serial groups; the other members name single models.
        /// </summary>
        spmAllDevices = 0,
        spmAllDpmDevices = 1,
        spmAllSpeechMike2Devices = 2,
        spmAllFootControlDevices = 3,
        spmAllSpeechMikeAirDevices = 4,
        spmAllSpeechMike3Devices = 5,
        /// <summary>
        /// The type has no Flags attribute, so a model value is matched with == and the group
        /// members above are separate values, not masks over the models.
        /// </summary>
        spmSpeechMikeLFH6274 = 621938961,
        spmSpeechMikeLFH6284 = 411240721,
        spmFootControlLFH6212 = 407111953,
        spmFootControlLFH6220 = 407636241,
        spmFootControlVEC = 16713203,
        spmFootControlDVI = 16647667,
        spmSpeechMikeClassicLFH6264 = 410519825,
        spmSpeechMikeClassicLFH6264_52 = 410585361,
        spmSpeechMikeClassicLFH6294 = 412485905,
        spmSpeechMikeClassicLFH6294_52 = 412551441,
        spmSpeechMike2LFH5260 = 344721681,
        spmSpeechMike2LFH5262 = 344852753,
        spmSpeechMike2LFH5270 = 345377041,
        spmSpeechMike2LFH5272 = 345508113,
        spmSpeechMike2LFH5274 = 345639185,
        spmSpeechMike2LFH5276 = 345770257,
        spmSpeechMike2LFH5280 = 346032401,
        spmSpeechMike2LFH5282 = 346163473,
        spmSpeechMike2LFH5284 = 346294545,
        spmFootControlLFH2330 = 152701201,
        spmSpeechMikeLFH6170_LFH0210 = 65536,
        spmSpeechMikeLFH6173_LFH6174 = 131072,
        spmSpeechMikeLFH6164 = 67108864,
        spmSpeechMikeLFH6164_52 = 134217728,
        spmAllSpeechMikeSerial = 71,
        spmAllFootControlSerial = 72,
        spmSpeechMikeAir3020 = 197921041,
        spmSpeechMikeAir3010 = 197265681,
        spmSpeechMikeAir3000 = 196610321,
        spmSpeechMikeIII3300 = 216271121,
        spmSpeechMikeIII3310 = 216926481,
        spmSpeechMikeIII3320 = 217581841,
        spmSpeechMikeIII3200 = 209717521,
        spmSpeechMikeIII3210 = 210372881,
        spmSpeechMikeIII3220 = 211028241,
        spmSpeechMikeIII3100 = 203163921,
        spmSpeechMikeIII3110 = 203819281,
        spmSpeechMikePremium3500 = 229378321,
        spmSpeechMikePremium3510 = 230033681,
        spmSpeechMikePremium3520 = 230689041,
        spmSpeechMikePremium3600 = 235931921,
        spmSpeechMikePremium3610 = 236587281,
        /// <summary>
        /// This group value is declared last but sits with 0 to 5, so a switch over the groups must
        /// list it there too.
        /// </summary>
        spmAllSpeechMikePremiumDevices = 6
    }

    // Summary:
    //     SpeechMike dock states
    [Guid("3EF16B7D-DF41-4AE2-A46D-434DAE195597")]
    public enum spmDockStatus : int
    {
        /// <summary>
        /// Only two states exist, and the default value 0 reads as undocked.
        /// </summary>
        spmDockStatusUndocked = 0,
        spmDockStatusDocked = 1
    }

    // Summary:
    //     SpeechMike battery states
    [Guid("2CBABBAE-9409-4DF7-B838-37770F344C05")]
    public enum spmBatteryStatus
    {
        /// <summary>
        /// Charge falls as the number rises, so a test such as status &gt;= spmBatteryStatusLow
        /// matches both Low (2) and Off (3).
        /// </summary>
        spmBatteryStatusHigh = 0,
        spmBatteryStatusMedium = 1,
        spmBatteryStatusLow = 2,
        spmBatteryStatusOff = 3
    }

    // Summary:
    //     Barcode Mode
    //
    // Remarks:
    //     This enumeration is used to define the mode of barcode.
    [Guid("2EE8A893-934E-4F7C-9592-824AF946148D")]
    public enum spmBarcodeMode
    {
        /// <summary>
        /// The default value 0 is spmKeyboard, so an unset spmBarcodeMode variable selects it when
        /// passed to set_BarcodeMode.
        /// </summary>
        spmKeyboard = 0,
        spmBarcodeEvent = 1
    }
}
