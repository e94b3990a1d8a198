namespace DesktopDictation.MicConfig
{
    public static class MicrophoneSensitivityForm
    {
        /// <summary>
        /// Whether the speaker has finished the microphone's calibration (gain adjustment).
        /// </summary>
        public static bool didCompleteGainAdjustment(DorriNia.UserSettings userSettings)
        {
            return userSettings.getBoolProperty(MicrophoneCalibrationControl.GainAdjustmentCompleteProperty, false);
        }
    }
}
