namespace DesktopDictation.SpeechMike.Wcf
{
    /// <summary>
    /// Filled by SpeechMikeHandler.GetDeviceInfo. When no device is present, only Connected is set,
    /// to false, and the other members keep their defaults.
    /// </summary>
    public class SpeechMikeDeviceInfo
    {
        public bool Connected { get; set; }
        public string FirmwareVersion { get; set; }
        public int ModelNumber { get; set; }
        public string SerialNumber { get; set; }
    }
}
