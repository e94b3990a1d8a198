/*
 * Walks the speaker through the Steps windows in order. BeginFirstTimeEnrollment subscribes to the
 * factory's FormClosed event and shows the first window. Each close of the current step's window
 * shows the next one. A step whose retrieval or showing throws NotSupportedException is logged and
 * skipped. After the last step the handler is detached, DD.initialSetupComplete is set to true and
 * the settings are queued for saving.
 */
using System;
using BeldeRen;
using DesktopDictation.DictationTarget;
using DorriNia;

namespace DesktopDictation.Enrollment
{
    /// <summary>
    /// The first-time setup after a speaker's first login: microphone selection, calibration and
    /// profile training, one window after the other; then DD.initialSetupComplete is set.
    /// </summary>
    public class EnrollmentManager
    {
        public const string InitialSetupCompleteProperty = "DD.initialSetupComplete";

        private static readonly FormIdentifier[] Steps = { FormIdentifier.MicSelect, FormIdentifier.MicSensitivity, FormIdentifier.Enrollment };

        private readonly FluencyFormFactory factory_;
        private readonly UserManager userManager_;
        private readonly UserSettings userSettings_;
        /// <summary>
        /// -1 before the first step, because ShowNextStep pre-increments it. It ends at
        /// Steps.Length once setup is complete.
        /// </summary>
        private int step_ = -1;

        public EnrollmentManager(ApplicationMonitor appMonitor, FluencyFormFactory factory, UserManager userManager, UserSettings userSettings)
        {
            factory_ = factory;
            userManager_ = userManager;
            userSettings_ = userSettings;
        }

        public void BeginFirstTimeEnrollment()
        {
            Logging.writeLine("EnrollmentManager: first-time setup of " + userSettings_.getSpeakerId());
            factory_.FormClosed += new FluencyFormFactory.FormEventHandler(factory_FormClosed);
            ShowNextStep();
        }

        private void factory_FormClosed(FormIdentifier formId)
        {
            // The bound check is needed because step_ equals Steps.Length after completion. Closes
            // of windows other than the current step's are ignored.
            if (step_ < Steps.Length && formId == Steps[step_])
            {
                ShowNextStep();
            }
        }

        private void ShowNextStep()
        {
            while (++step_ < Steps.Length)
            {
                try
                {
                    factory_.RetrieveFluencyForm(Steps[step_]).ShowInFront();
                    return;
                }
                catch (NotSupportedException ex)
                {
                    Logging.writeLine("EnrollmentManager: skipping " + Steps[step_] + ": " + ex.Message);
                }
            }
            // A new delegate for the same target and method compares equal to the one added, so
            // this detaches the handler.
            factory_.FormClosed -= new FluencyFormFactory.FormEventHandler(factory_FormClosed);
            userSettings_.setBoolProperty(InitialSetupCompleteProperty, true);
            userManager_.asyncSaveSettings(userSettings_);
            Logging.writeLine("EnrollmentManager: first-time setup complete");
        }
    }
}
