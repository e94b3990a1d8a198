using System.Drawing;
using System.Windows.Forms;

namespace DesktopDictation.MicConfig
{
    /// <summary>
    /// Shows the text the speaker reads aloud while the microphone's sensitivity is adjusted.
    /// </summary>
    public class MicrophoneCalibrationControl : UserControl
    {
        public MicrophoneCalibrationControl(FluencyFormFactory factory)
        {
            Size = new Size(380, 200);
            Controls.Add(new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, WordWrap = true, Text = factory.CalibrationText });
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "Read the text aloud at your usual voice." });
        }
    }
}
