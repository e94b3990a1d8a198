/*
 * Copies the four device fields of a DesktopDictation WCF SpeechMike device info into a new
 * COM-visible SpeechMikeDeviceInfo, as SpeechMikeHandler.GetDeviceInfo2 uses it.
 */
namespace BeldeRen
{
    internal static class SpeechMikeExtensions
    {
        internal static SpeechMikeDeviceInfo ConvertToComDeviceInfo(this DesktopDictation.SpeechMike.Wcf.SpeechMikeDeviceInfo speechMikeDeviceInfo)
        {
            return new SpeechMikeDeviceInfo
            {
                Connected = speechMikeDeviceInfo.Connected,
                FirmwareVersion = speechMikeDeviceInfo.FirmwareVersion,
                ModelNumber = speechMikeDeviceInfo.ModelNumber,
                SerialNumber = speechMikeDeviceInfo.SerialNumber
            };
        }
    }
}
