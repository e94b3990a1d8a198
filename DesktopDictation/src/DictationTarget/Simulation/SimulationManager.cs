/*
 * Plays the simulation file on a background thread while a recognizer is set. setRecognizer stops
 * any running player, then starts a new one when the recognizer is not null. The player sleeps
 * before each line and checks playing_ before dictating it, so a stop takes effect at the next
 * line.
 */
using System;
using System.IO;
using System.Threading;
using DorriNia;

namespace DesktopDictation.DictationTarget.Simulation
{
    /// <summary>
    /// While a speaker is logged in, dictates the simulation file's lines one by one, a second
    /// apart, through the simulation's dictation control.
    /// </summary>
    public class SimulationManager
    {
        private const int LineIntervalMs = 1000;

        private readonly DictationControl dictationControl_;
        private readonly string simulationFile_;
        private Thread player_;
        private volatile bool playing_;

        public SimulationManager(ApplicationMonitor appMonitor, DesktopDictation.DictationTarget.DictationControl dictationControl, string simulationFile)
        {
            // The cast requires the simulation's subclass; any other dictation control fails here
            // with an InvalidCastException.
            dictationControl_ = (DictationControl)dictationControl;
            simulationFile_ = simulationFile;
        }

        public void setRecognizer(AsyncRecognizer recognizer)
        {
            // Clearing the flag and then joining waits for the old player, which notices the flag
            // only after its sleep or current dictation ends.
            playing_ = false;
            if (player_ != null)
            {
                player_.Join();
                player_ = null;
            }
            if (recognizer != null)
            {
                playing_ = true;
                // A background thread, so a player that is still running does not keep the process
                // alive.
                player_ = new Thread(ExceptionSafeDelegates.CreateThreadStart(Play)) { Name = "Simulation", IsBackground = true };
                player_.Start();
            }
        }

        private void Play()
        {
            foreach (string line in File.ReadAllLines(simulationFile_))
            {
                // The sleep comes first, so the first line is dictated one second after start, and
                // blank lines also take up an interval.
                Thread.Sleep(LineIntervalMs);
                if (!playing_)
                {
                    return;
                }
                if (line.Trim().Length > 0)
                {
                    dictationControl_.SimulateDictation(line);
                }
            }
            Logging.writeLine("SimulationManager: " + simulationFile_ + " played");
        }
    }
}
