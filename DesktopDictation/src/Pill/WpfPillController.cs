/*
 * Implements IPillController by forwarding every event subscription and every call unchanged to a
 * PresenceCtrl that it creates and owns. The constructor builds that object from the recording
 * state and the go-to-sleep manager, then attaches it to the view model. Through the view model,
 * the WPF view reads the PresenceCtrl's texts and sends clicks back to it.
 */
using System;
using DesktopDictation.DictationTarget;
using DesktopDictation.ScreenPresence;
using DorriNia;

namespace DesktopDictation.Pill
{
    /// <summary>
    /// The WPF bar's controller: the bar's logic is a PresenceCtrl that is not shown, whose state
    /// the view model passes to the WPF view.
    /// </summary>
    public class WpfPillController : IPillController
    {
        /// <summary>
        /// Every member forwards to this object. It is created here and disposed by Dispose.
        /// </summary>
        private readonly PresenceCtrl presence_;

        public WpfPillController(WpfPillCtrlViewModel viewModel, RecordingState recordingState, FieldManagerGoToSleep fieldManagerGoToSleep)
        {
            presence_ = new PresenceCtrl(recordingState, fieldManagerGoToSleep);
            // Attach subscribes the view model to the PresenceCtrl's DisplayChanged event and
            // announces the texts once. Until then the view shows empty texts.
            viewModel.Attach(presence_);
        }

        /// <summary>
        /// The custom add and remove put handlers directly on the PresenceCtrl, so it raises them
        /// and this class keeps no handler list. Removing a handler needs the same delegate that
        /// was added.
        /// </summary>
        public event LoginAttemptedEventHandler LoginAttempted { add { presence_.LoginAttempted += value; } remove { presence_.LoginAttempted -= value; } }
        public event EventHandler Logout { add { presence_.Logout += value; } remove { presence_.Logout -= value; } }
        public event EventHandler Quit { add { presence_.Quit += value; } remove { presence_.Quit -= value; } }
        public event EventHandler TargetBarDeactivated { add { presence_.TargetBarDeactivated += value; } remove { presence_.TargetBarDeactivated -= value; } }

        public void SetFluencyFormFactory(FluencyFormFactory fluencyFormFactory) { presence_.SetFluencyFormFactory(fluencyFormFactory); }
        public void SetDictationControl(DictationControl dictationControl, ApplicationMonitor applicationMonitor) { presence_.SetDictationControl(dictationControl, applicationMonitor); }
        public void SetFluencyEditorWindow(FluencyEditor.FluencyEditorWindow fluencyEditorWindow) { presence_.SetFluencyEditorWindow(fluencyEditorWindow); }
        public void SetWhatCanISayForm(WhatCanISayForm whatCanISayForm) { presence_.SetWhatCanISayForm(whatCanISayForm); }
        public void SetRecognizer(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings) { presence_.SetRecognizer(recognizer, userManager, userSettings); }
        public void SetDisplayText(string text) { presence_.SetDisplayText(text); }
        public void StartFlashing() { presence_.StartFlashing(); }
        public void Dispose() { presence_.Dispose(); }
    }
}
