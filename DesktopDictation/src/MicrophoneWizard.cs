/*
 * Hosts one step control at a time above a Next button: first microphone selection, then
 * calibration. Each click of the button either replaces the selection step with calibration or,
 * when calibration is showing, marks the wizard as complete and closes its form. startWizard must
 * be called to show the first step; until then, clicking the button completes the wizard at once.
 * setRecordingStrategy saves an integer setting through the same settings object.
 */
using System.Drawing;
using System.Windows.Forms;
using DesktopDictation.MicConfig;

namespace DesktopDictation
{
    /// <summary>
    /// Sets the microphone up in two steps: choosing it, then reading the calibration text.
    /// </summary>
    public class MicrophoneWizard : UserControl
    {
        public const string RecordingStrategyProperty = "DD.RecordingStrategy";

        private readonly FluencyFormFactory factory_;
        private readonly Button next_ = new Button { Dock = DockStyle.Bottom };
        /// <summary>
        /// Starts empty, so setRecordingStrategy stores nothing until SetAmccProperties supplies
        /// settings.
        /// </summary>
        private AmccProperties amccProperties_ = new AmccProperties();
        private Control step_;
        /// <summary>
        /// This becomes true only when the button is clicked on the last step, so closing the form
        /// in any other way leaves it false.
        /// </summary>
        private bool completed_;

        public MicrophoneWizard(FluencyFormFactory factory)
        {
            factory_ = factory;
            Size = new Size(380, 240);
            next_.Click += (sender, e) => NextStep();
            Controls.Add(next_);
        }

        public void SetAmccProperties(AmccProperties amccProperties)
        {
            amccProperties_ = amccProperties;
        }

        public bool didComplete()
        {
            return completed_;
        }

        /// <summary>
        /// How the recognizer records (the engine's recording strategy), kept in the speaker's
        /// settings.
        /// </summary>
        public void setRecordingStrategy(int recordingStrategy)
        {
            if (amccProperties_.UserSettings != null)
            {
                // The setting is stored, and the save then runs asynchronously.
                amccProperties_.UserSettings.setIntProperty(RecordingStrategyProperty, recordingStrategy);
                amccProperties_.UserManager.asyncSaveSettings(amccProperties_.UserSettings);
            }
        }

        public void startWizard()
        {
            // Restarting resets completion and replaces any step that is showing with a new
            // selection step.
            completed_ = false;
            ShowStep(new MicrophoneSelectionControl(factory_), "Next");
        }

        private void NextStep()
        {
            // The type of the current step decides what comes next; any step other than selection
            // counts as the last one.
            if (step_ is MicrophoneSelectionControl)
            {
                ShowStep(new MicrophoneCalibrationControl(factory_), "Finish");
            }
            else
            {
                completed_ = true;
                Form form = FindForm();
                if (form != null)
                {
                    form.Close();
                }
            }
        }

        private void ShowStep(Control step, string buttonText)
        {
            if (step_ != null)
            {
                Controls.Remove(step_);
                // The previous step is disposed as well as removed, so a step object cannot be
                // shown again.
                step_.Dispose();
            }
            step_ = step;
            step.Dock = DockStyle.Fill;
            Controls.Add(step);
            // Bringing the step to the front lets its Fill docking take the space that the
            // Bottom-docked button leaves.
            step.BringToFront();
            next_.Text = buttonText;
        }
    }
}
