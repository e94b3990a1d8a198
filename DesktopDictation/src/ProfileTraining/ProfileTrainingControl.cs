/*
 * TrainFromSentEmail builds a processor from a validator and a repository that writes to the
 * current recognizer's word trainer, connects an Outlook gatherer on sent mail, and processes it.
 * It saves only when processing succeeds and reports the outcome in Status. The record button and
 * training both do nothing while AmccProperties has no recognizer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DesktopDictation.Email;
using DesktopDictation.ProfileTraining.DataTraining;
using DorriNia;

namespace DesktopDictation.ProfileTraining
{
    /// <summary>
    /// The profile-training window: trains the speaker's language model from the e-mail they
    /// sent (Outlook's sent mail), and offers the record button for dictating enrollment text.
    /// </summary>
    public class ProfileTrainingControl : UserControl
    {
        /// <summary>
        /// These limits go to DataGatherValidator, which decides which gathered text is kept.
        /// </summary>
        private const int AllowedRepetitionsPerSource = 5;
        private const int RequiredPercentageAlphaOnly = 50;

        private readonly Label status_ = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
        private readonly Button record_ = new Button { Text = "Record", AutoSize = true };
        private AmccProperties amccProperties_ = new AmccProperties();

        public ProfileTrainingControl()
        {
            Size = new Size(360, 120);
            var train = new Button { Text = "Train from sent e-mail", AutoSize = true };
            train.Click += (sender, e) => TrainFromSentEmail();
            record_.Click += (sender, e) =>
            {
                AsyncRecognizer recognizer = amccProperties_.AsyncRecognizer;
                if (recognizer != null)
                {
                    // The recognizer's current paused state is passed in, so what a click does
                    // depends on whether the recognizer is paused at that moment.
                    RecordingDeviceController.SetRecording(recognizer, recognizer.isPaused());
                }
            };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { train, record_ });
            Controls.Add(status_);
            Controls.Add(buttons);
        }

        public bool RecordVisible
        {
            get { return record_.Visible; }
            set { record_.Visible = value; }
        }

        public string Status
        {
            get { return status_.Text; }
        }

        public void SetAmccProperties(AmccProperties amccProperties)
        {
            amccProperties_ = amccProperties;
        }

        public void SetEnabled(bool enabled)
        {
            Enabled = enabled;
        }

        public int GetEnrollmentProgress()
        {
            return Enrollment.EnrollmentDictationController.GetEnrollmentProgress(amccProperties_.UserSettings);
        }

        /// <summary>
        /// Gathers the sent mail, keeps the text that passes the checks, and commits it to the
        /// speaker's word trainer; returns whether anything was trained.
        /// </summary>
        public bool TrainFromSentEmail()
        {
            // Without a recognizer, nothing is trained and Status keeps its previous text.
            if (amccProperties_.AsyncRecognizer == null)
            {
                return false;
            }
            try
            {
                var processor = new GatheredDataProcessor(new DataGatherValidator(AllowedRepetitionsPerSource, RequiredPercentageAlphaOnly),
                    new LmWordTrainerDataRepository(new AsyncRecognizerFactoryClass(), amccProperties_.AsyncRecognizer));
                var gatherer = new OutlookEmailDataGatherer(new OutlookFolderInteropFactory(), EmailFolderType.SentMail);
                // Connect catches its own failures, so an unreachable Outlook folder leaves the
                // gatherer unconnected instead of throwing here.
                gatherer.Connect();
                // The && stops at the first false: processing runs only when the gatherer is
                // accepted, and Save only after both succeed, so nothing is committed otherwise.
                bool trained = processor.AddGatherer(gatherer) && processor.ProcessAllGatherers();
                if (trained)
                {
                    processor.Save();
                }
                // CurrentPosition counts every folder item visited, including items that are not
                // mail and were skipped. A folder of 40 items with 3 meeting requests reports 40.
                status_.Text = trained ? "Trained from " + gatherer.CurrentPosition + " sent e-mails." : "No sent e-mail to train from.";
                return trained;
            }
            catch (Exception ex)
            {
                // Any exception, from Outlook interop, processing or saving, is logged and shown
                // in Status, and the method returns false.
                Logging.writeLine("ProfileTrainingControl: training from e-mail failed", ex);
                status_.Text = "Training from e-mail failed: " + ex.Message;
                return false;
            }
        }
    }
}
