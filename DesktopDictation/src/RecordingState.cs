using System;
using DorriNia;

namespace DesktopDictation
{
    /// <summary>
    /// What the bar shows about recording: off (nobody logged in), recording, paused or asleep;
    /// and a request to record or pause, which the recording device controller carries out.
    /// </summary>
    public class RecordingState
    {
        public enum State
        {
            Off,
            Recording,
            Paused,
            Sleeping
        }

        public event EventHandler StateChanged;
        public event EventHandler<RecordingRequestedEventArgs> RecordingRequested;

        private readonly object stateLock_ = new object();

        public State Current { get; private set; }

        /// <summary>
        /// The recognizer whose recording this is; null while nobody is logged in.
        /// </summary>
        public AsyncRecognizer Recognizer { get; internal set; }

        internal void SetState(State state)
        {
            lock (stateLock_)
            {
                if (state == Current)
                {
                    return;
                }
                Current = state;
            }
            Logging.writeLine("RecordingState: " + state);
            EventHandler handler = StateChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void RequestRecording(bool record)
        {
            EventHandler<RecordingRequestedEventArgs> handler = RecordingRequested;
            if (handler != null)
            {
                handler(this, new RecordingRequestedEventArgs { Record = record });
            }
        }
    }

    public class RecordingRequestedEventArgs : EventArgs
    {
        public bool Record { get; set; }
    }
}
