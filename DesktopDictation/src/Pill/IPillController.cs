using System;
using DesktopDictation.DictationTarget;
using DorriNia;

namespace DesktopDictation.Pill
{
    public delegate void LoginAttemptedEventHandler(string user, string password);

    /// <summary>
    /// The control bar ("pill"), whichever window shows it.
    /// </summary>
    public interface IPillController
    {
        event LoginAttemptedEventHandler LoginAttempted;
        event EventHandler Logout;
        event EventHandler Quit;
        /// <summary>
        /// The speaker closed the target bar: dictation follows the keyboard focus again.
        /// </summary>
        event EventHandler TargetBarDeactivated;

        void SetFluencyFormFactory(FluencyFormFactory fluencyFormFactory);
        void SetDictationControl(DictationControl dictationControl, ApplicationMonitor applicationMonitor);
        void SetFluencyEditorWindow(FluencyEditor.FluencyEditorWindow fluencyEditorWindow);
        void SetWhatCanISayForm(ScreenPresence.WhatCanISayForm whatCanISayForm);
        void SetRecognizer(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings);
        void SetDisplayText(string text);
        void StartFlashing();
        void Dispose();
    }
}
