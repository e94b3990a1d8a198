// Stand-in for the engine's audio event source (behind AudioEventSourceClass in DorriNia), the
// microphone's side of the engine, which can't be had: it keeps the recording gain it is given, and
// its gain adjustment listens to the lines appended to the speech file.
using System;
using System.IO;
using System.Linq;
using DorriNia;

namespace EngineStandIn
{
    /// <summary>
    /// One recording gain for the machine's microphone. The recommended factor compares the
    /// words heard with what a speaker reads at a normal pace (150 words a minute) in the time
    /// span, in milliseconds: more words than that lower the gain, fewer raise it, between half
    /// and double; none heard leave it as it is (1).
    /// </summary>
    public class AudioEventSource : DorriNia.AudioEventSource
    {
        private const double WordsPerMillisecond = 150.0 / 60000;

        private static int recordingGain_ = 50;
        private long adjustmentStart_ = -1;

        public int getRecordingGain() { return recordingGain_; }
        public void setRecordingGain(int gain) { recordingGain_ = gain; }

        public void startAggressiveGainAdjustment()
        {
            adjustmentStart_ = File.Exists(StandIn.SpeechFile) ? new FileInfo(StandIn.SpeechFile).Length : 0;
        }

        public float getRecommendedGainAdjustmentFactor(int timeSpan)
        {
            if (adjustmentStart_ < 0 || !File.Exists(StandIn.SpeechFile))
            {
                return 1;
            }
            string heard;
            using (var stream = new FileStream(StandIn.SpeechFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                stream.Position = Math.Min(adjustmentStart_, stream.Length);
                heard = new StreamReader(stream).ReadToEnd();
            }
            int words = heard.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Count();
            if (words == 0)
            {
                return 1;
            }
            return (float)Math.Max(0.5, Math.Min(2.0, timeSpan * WordsPerMillisecond / words));
        }

        public event _IAudioEventSourceEvents_audioAlertEventHandler audioAlert;
        public event _IAudioEventSourceEvents_deviceStateChangedEventHandler deviceStateChanged;
        public event _IAudioEventSourceEvents_audioLevelEventHandler audioLevel;

        public int getDeviceState() { throw StandIn.NotServed("getDeviceState"); }
        public void requireAudioLevelEvents(int period) { throw StandIn.NotServed("requireAudioLevelEvents"); }
        public float getSilenceLevel() { throw StandIn.NotServed("getSilenceLevel"); }
        public float getSnr() { throw StandIn.NotServed("getSnr"); }
        public float getInputLevel() { throw StandIn.NotServed("getInputLevel"); }
        public bool isClipping() { throw StandIn.NotServed("isClipping"); }
        public void dispose() { throw StandIn.NotServed("dispose"); }
        public string getDeviceName() { throw StandIn.NotServed("getDeviceName"); }
        public void setAlertExpiration(int msecs) { throw StandIn.NotServed("setAlertExpiration"); }
        public bool isLosingData() { throw StandIn.NotServed("isLosingData"); }
        public void setAudioThresholds(float silence, float input, float snr) { throw StandIn.NotServed("setAudioThresholds"); }
        public float getPlaybackVolumeLocal() { throw StandIn.NotServed("getPlaybackVolumeLocal"); }
        public void setPlaybackVolumeLocal(float volume) { throw StandIn.NotServed("setPlaybackVolumeLocal"); }
        public string getPlaybackDeviceName() { throw StandIn.NotServed("getPlaybackDeviceName"); }
        public void setRecordingDevice(string name) { throw StandIn.NotServed("setRecordingDevice"); }
        public void setPlaybackDevice(string name) { throw StandIn.NotServed("setPlaybackDevice"); }
        public void setSimulatedRecorder(SimulatedRecorder dev) { throw StandIn.NotServed("setSimulatedRecorder"); }
        public void startPlayback(object iStream) { throw StandIn.NotServed("startPlayback"); }
        public void stopPlayback() { throw StandIn.NotServed("stopPlayback"); }
        public void setStartSound(bool value) { throw StandIn.NotServed("setStartSound"); }
        public bool getStartSound() { throw StandIn.NotServed("getStartSound"); }
        public void setStopSound(bool value) { throw StandIn.NotServed("setStopSound"); }
        public bool getStopSound() { throw StandIn.NotServed("getStopSound"); }
        public object connectAudioStream(object recorderStream) { throw StandIn.NotServed("connectAudioStream"); }
        public float getRecentSustainedSnr(string deviceName) { throw StandIn.NotServed("getRecentSustainedSnr"); }
        public float getCurrentSnr(string deviceName) { throw StandIn.NotServed("getCurrentSnr"); }
        public void stopMonitoringSnrsForAllDevices() { throw StandIn.NotServed("stopMonitoringSnrsForAllDevices"); }
        public bool getRestoreGainWhenNotRecording() { throw StandIn.NotServed("getRestoreGainWhenNotRecording"); }
        public void setRestoreGainWhenNotRecording(bool value) { throw StandIn.NotServed("setRestoreGainWhenNotRecording"); }
    }
}
