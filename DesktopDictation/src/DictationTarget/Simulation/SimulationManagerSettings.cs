namespace DesktopDictation.DictationTarget.Simulation
{
    /// <summary>
    /// Simulation replays a file of dictated text instead of the speaker's voice; it is on when
    /// the appSetting SimulationEnabled is true and SimulationFileLocation names the file.
    /// </summary>
    public static class SimulationManagerSettings
    {
        public static bool IsSimulationEnabled
        {
            get { return AppSettings.get("SimulationEnabled", false); }
        }

        public static string SimulationFileLocation
        {
            get { return AppSettings.get("SimulationFileLocation", string.Empty); }
        }
    }
}
