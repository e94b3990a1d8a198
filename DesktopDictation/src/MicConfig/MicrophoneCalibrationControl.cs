/*
 * Starts the engine's aggressive gain adjustment and a stopwatch as soon as the control is built,
 * while the speaker reads the factory's calibration text. When Done is clicked, the recording gain
 * is scaled by the factor the engine recommends for the elapsed reading time, the completion flag
 * is saved to the speaker's settings, and the hosting form is closed.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DorriNia;

namespace DesktopDictation.MicConfig
{
    /// <summary>
    /// Shows the text the speaker reads aloud while the engine adjusts the microphone's gain; Done
    /// sets the recording gain by the factor the engine recommends for the time read.
    /// </summary>
    public class MicrophoneCalibrationControl : UserControl
    {
        public const string GainAdjustmentCompleteProperty = "DD.GainAdjustmentComplete";

        public MicrophoneCalibrationControl(FluencyFormFactory factory)
        {
            Size = new Size(380, 200);
            AudioEventSource audio = new AudioEventSourceClass();
            // The adjustment and the timer start here, when the control is created, so the time
            // measured includes any delay before the control is shown.
            audio.startAggressiveGainAdjustment();
            Stopwatch reading = Stopwatch.StartNew();
            var done = new Button { Text = "Done", Dock = DockStyle.Bottom };
            done.Click += (sender, e) =>
            {
                float factor = audio.getRecommendedGainAdjustmentFactor((int)reading.ElapsedMilliseconds);
                // The current gain times the factor is rounded to an int; for example, a gain of
                // 50 and a factor of 1.2 set the gain to 60.
                audio.setRecordingGain((int)Math.Round(audio.getRecordingGain() * factor));
                AmccProperties speaker = factory.AmccProperties;
                // Without user settings, the gain still changes, but the completion flag is
                // neither set nor saved.
                if (speaker.UserSettings != null)
                {
                    speaker.UserSettings.setBoolProperty(GainAdjustmentCompleteProperty, true);
                    speaker.UserManager.asyncSaveSettings(speaker.UserSettings);
                }
                // FindForm is null if the control is not on a form; in that case nothing is
                // closed.
                Form form = FindForm();
                if (form != null)
                {
                    form.Close();
                }
            };
            Controls.Add(done);
            Controls.Add(new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, WordWrap = true, Text = factory.CalibrationText });
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "Read the text aloud at your usual voice." });
        }
    }
}
