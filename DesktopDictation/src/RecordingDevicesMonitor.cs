/*
 * Lists the names of this computer's input devices through the winmm waveIn API. For whichever
 * recognizer is set, it also turns configurationError events into an Info notification titled
 * Microphone. The two parts share no state. The device list is read fresh on each call, while
 * setRecognizer keeps one subscription that follows the current recognizer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DorriNia;
using DesktopDictation.DictationTarget;

namespace DesktopDictation
{
    /// <summary>
    /// Knows the recording devices of this computer, and tells the speaker when the recognizer
    /// reports a problem with its recording device configuration (a missing or unusable
    /// microphone).
    /// </summary>
    public class RecordingDevicesMonitor
    {
        public const int NotificationConfigurationError = 200;

        /// <summary>
        /// Managed layout of the waveIn capabilities record. CharSet.Auto on both the struct and
        /// the import keeps the 32-character name buffer and the called function variant on the
        /// same character set.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct WAVEINCAPS
        {
            public ushort wMid;
            public ushort wPid;
            public uint vDriverVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szPname;
            public uint dwFormats;
            public ushort wChannels;
            public ushort wReserved1;
        }

        [DllImport("winmm.dll")]
        private static extern uint waveInGetNumDevs();

        [DllImport("winmm.dll", CharSet = CharSet.Auto)]
        private static extern uint waveInGetDevCaps(UIntPtr uDeviceID, ref WAVEINCAPS pwic, uint cbwic);

        /// <summary>
        /// The names of the recording devices; none where the system can't list them.
        /// </summary>
        public string[] GetRecordingDevices()
        {
            var devices = new List<string>();
            try
            {
                uint count = waveInGetNumDevs();
                // Device ids run from 0 to count minus 1. A device whose caps call returns nonzero
                // (an error) is skipped, so the list can be shorter than count.
                for (uint device = 0; device < count; device++)
                {
                    var caps = new WAVEINCAPS();
                    if (waveInGetDevCaps(new UIntPtr(device), ref caps, (uint)Marshal.SizeOf(caps)) == 0)
                    {
                        devices.Add(caps.szPname);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed winmm load or call ends the listing, and the names gathered so far are
                // returned, possibly none.
                Logging.writeLine("RecordingDevicesMonitor: the recording devices can't be listed", ex);
            }
            return devices.ToArray();
        }

        private AsyncRecognizer recognizer_;

        public void setRecognizer(AsyncRecognizer recognizer)
        {
            if (recognizer_ != null)
            {
                recognizer_.configurationError -= new _IAsyncRecognizerEvents_configurationErrorEventHandler(recognizer_configurationError);
            }
            recognizer_ = recognizer;
            if (recognizer_ != null)
            {
                recognizer_.configurationError += new _IAsyncRecognizerEvents_configurationErrorEventHandler(recognizer_configurationError);
            }
        }

        /// <summary>
        /// Each configuration error is shown with the same notification id,
        /// NotificationConfigurationError, and the recognizer's own message text.
        /// </summary>
        private void recognizer_configurationError(AsyncRecognizer recognizer, string message)
        {
            ApplicationMonitor.ShowMessage(NotificationConfigurationError, "Microphone", message, ApplicationMonitor.NotificationLevel.Info);
        }
    }
}
