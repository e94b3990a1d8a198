using System.Drawing;
using System.Windows.Forms;

namespace DesktopDictation.MicConfig
{
    /// <summary>
    /// Shows the text the speaker reads aloud while the microphone's sensitivity is adjusted.
    /// </summary>
    public class MicrophoneCalibrationControl : UserControl
    {
        public const string GainAdjustmentCompleteProperty = "DD.GainAdjustmentComplete";

        public MicrophoneCalibrationControl(FluencyFormFactory factory)
        {
            Size = new Size(380, 200);
            var done = new Button { Text = "Done", Dock = DockStyle.Bottom };
            done.Click += (sender, e) =>
            {
                AmccProperties speaker = factory.AmccProperties;
                if (speaker.UserSettings != null)
                {
                    speaker.UserSettings.setBoolProperty(GainAdjustmentCompleteProperty, true);
                    speaker.UserManager.asyncSaveSettings(speaker.UserSettings);
                }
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
