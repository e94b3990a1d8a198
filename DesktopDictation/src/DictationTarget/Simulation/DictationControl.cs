namespace DesktopDictation.DictationTarget.Simulation
{
    /// <summary>
    /// The dictation control of a simulation: besides the recognizer's results, it takes text as
    /// if the speaker had dictated it.
    /// </summary>
    public class DictationControl : DesktopDictation.DictationTarget.DictationControl
    {
        public DictationControl(ApplicationMonitor appMonitor)
            : base(appMonitor)
        {
        }

        public string SimulateDictation(string text)
        {
            Logging.writeLine("Simulation.DictationControl: simulating '" + text + "'");
            return InsertResult(GetApplication(), text);
        }
    }
}
