using System;
using System.Drawing;
using System.Windows.Forms;
using BeldeRen;
using DesktopDictation.DictationTarget;
using DesktopDictation.Extensions;
using DesktopDictation.NotificationDisplay;
using DesktopDictation.Pill;
using DorriNia;

namespace DesktopDictation.ScreenPresence
{
    /// <summary>
    /// The control bar: before sign-in the user and password fields, then the speaker's name or a
    /// message, the record button with the recording state, the target bar while dictation goes
    /// to a set window, and the menu with the tools windows, "What can I say", the editor, sleep,
    /// logout and quit.
    /// </summary>
    public class PresenceCtrl : UserControl, IPillController
    {
        /// <summary>
        /// Number of ticks a flash lasts. Odd remainders show gold, so six ticks give three gold
        /// phases over three seconds and end on the normal colour.
        /// </summary>
        private const int FlashCount = 6;

        public event LoginAttemptedEventHandler LoginAttempted;
        public event EventHandler Logout;
        public event EventHandler Quit;
        public event EventHandler TargetBarDeactivated;

        /// <summary>
        /// Raised whenever what the bar shows changes, for views that mirror it.
        /// </summary>
        public event EventHandler DisplayChanged;

        private readonly RecordingState recordingState_;
        private readonly Label display_ = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
        private readonly TextBox user_ = new TextBox { Width = 90 };
        private readonly TextBox password_ = new TextBox { Width = 90, UseSystemPasswordChar = true };
        private readonly Button signIn_ = new Button { Text = "Sign in", AutoSize = true };
        private readonly Button record_ = new Button { Text = "Record", AutoSize = true };
        private readonly Button target_ = new Button { AutoSize = true, Visible = false };
        private readonly Button menuButton_ = new Button { Text = "Menu", AutoSize = true };
        private readonly ContextMenuStrip menu_ = new ContextMenuStrip();
        /// <summary>
        /// A WinForms timer, so Tick runs on the UI thread and may touch controls directly.
        /// </summary>
        private readonly Timer timer_ = new Timer { Interval = 500 };
        private FluencyFormFactory fluencyFormFactory_;
        private DictationControl dictationControl_;
        private FluencyEditor.FluencyEditorWindow fluencyEditorWindow_;
        private WhatCanISayForm whatCanISayForm_;
        private AsyncRecognizer recognizer_;
        private int flashesLeft_;

        public PresenceCtrl(RecordingState recordingState, FieldManagerGoToSleep fieldManagerGoToSleep)
        {
            recordingState_ = recordingState;
            var bar = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, WrapContents = false };
            bar.Controls.AddRange(new Control[] { display_, user_, password_, signIn_, record_, target_, menuButton_ });
            Controls.Add(bar);
            Size = new Size(520, 34);
            signIn_.Click += (sender, e) => AttemptLogin(user_.Text, password_.Text);
            // The click toggles by request: from Recording it asks to pause, and from Off, Paused
            // or Sleeping it asks to record. The button text changes only once the monitored state
            // follows.
            record_.Click += (sender, e) => recordingState_.RequestRecording(recordingState_.Current != RecordingState.State.Recording);
            target_.Click += (sender, e) => DeactivateTargetBar();
            menuButton_.Click += (sender, e) => menu_.Show(menuButton_, new Point(0, menuButton_.Height));
            // StateChanged can be raised on the state monitor's pool thread, so the update is
            // posted to the UI thread.
            recordingState_.StateChanged += (sender, e) => BeginInvokeIfCreated(ShowRecordingState);
            timer_.Tick += (sender, e) => Tick();
            timer_.Start();
            BuildMenu();
            // Starts in the signed-out layout: sign-in fields shown, record button hidden.
            SetRecognizer(null, null, null);
            SetDisplayText(PillSharedData.DISPLAY_PLEASESIGNIN);
        }

        public string DisplayText
        {
            get { return display_.Text; }
        }

        public string RecordingText
        {
            get { return record_.Text; }
        }

        /// <summary>
        /// Null while the target bar is hidden, so mirroring views can tell no target from an empty
        /// title.
        /// </summary>
        public string TargetText
        {
            get { return target_.Visible ? target_.Text : null; }
        }

        /// <summary>
        /// Only forwards the field texts; the sign-in itself is up to the LoginAttempted handler.
        /// </summary>
        public void AttemptLogin(string user, string password)
        {
            if (LoginAttempted != null)
            {
                LoginAttempted(user, password);
            }
        }

        public void PerformRecordClick()
        {
            record_.PerformClick();
        }

        public void ShowMenu(Point screenLocation)
        {
            menu_.Show(screenLocation);
        }

        public void RequestLogout()
        {
            Raise(Logout);
        }

        public void RequestQuit()
        {
            Raise(Quit);
        }

        public void DeactivateTargetBar()
        {
            target_.Visible = false;
            Raise(TargetBarDeactivated);
        }

        public void SetFluencyFormFactory(FluencyFormFactory fluencyFormFactory)
        {
            fluencyFormFactory_ = fluencyFormFactory;
        }

        public void SetDictationControl(DictationControl dictationControl, ApplicationMonitor applicationMonitor)
        {
            dictationControl_ = dictationControl;
        }

        public void SetFluencyEditorWindow(FluencyEditor.FluencyEditorWindow fluencyEditorWindow)
        {
            fluencyEditorWindow_ = fluencyEditorWindow;
        }

        public void SetWhatCanISayForm(WhatCanISayForm whatCanISayForm)
        {
            whatCanISayForm_ = whatCanISayForm;
        }

        public void SetRecognizer(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings)
        {
            recognizer_ = recognizer;
            bool signedIn = recognizer != null;
            // The sign-in fields and the record button never show together; both depend only on
            // whether a recognizer is given.
            user_.Visible = password_.Visible = signIn_.Visible = !signedIn;
            record_.Visible = signedIn;
            if (!signedIn)
            {
                // The password is cleared on sign-out, so it isn't shown again at the next
                // sign-in.
                password_.Text = string.Empty;
            }
            ShowRecordingState();
        }

        public void SetDisplayText(string text)
        {
            display_.Text = text;
            Raise(DisplayChanged);
        }

        public void StartFlashing()
        {
            // Restarts the flash from full even if one is running; Tick does the colour changes.
            flashesLeft_ = FlashCount;
        }

        /// <summary>
        /// Opens the tools window; one that isn't there yet is said on the bar.
        /// </summary>
        public void OpenToolsWindow(FormIdentifier formId)
        {
            try
            {
                // Only a NotSupportedException is turned into a notification here; any other
                // failure reaches the caller.
                fluencyFormFactory_.RetrieveFluencyForm(formId).ShowInFront();
            }
            catch (NotSupportedException ex)
            {
                Notification.ShowMessage(0, "Tools", ex.Message, Notification.Level.Info);
            }
        }

        private void BuildMenu()
        {
            foreach (FormIdentifier formId in new[] { FormIdentifier.Options, FormIdentifier.Dictionary, FormIdentifier.Commands, FormIdentifier.Enrollment,
                FormIdentifier.MicSelect, FormIdentifier.MicSensitivity, FormIdentifier.DomainSelect, FormIdentifier.AppHandlers, FormIdentifier.ChangePass })
            {
                // Each menu handler captures its own form id.
                FormIdentifier id = formId;
                menu_.Items.Add(id.ToString(), null, (sender, e) => OpenToolsWindow(id));
            }
            menu_.Items.Add(new ToolStripSeparator());
            menu_.Items.Add("What can I say", null, (sender, e) => { if (whatCanISayForm_ != null) whatCanISayForm_.Visible = !whatCanISayForm_.Visible; });
            menu_.Items.Add("Editor", null, (sender, e) => { if (fluencyEditorWindow_ != null) { fluencyEditorWindow_.Show(); fluencyEditorWindow_.Activate(); } });
            // Does nothing while signed out.
            menu_.Items.Add("Go to sleep", null, (sender, e) => { if (recognizer_ != null) recognizer_.GoToSleep(); });
            menu_.Items.Add("Log out", null, (sender, e) => RequestLogout());
            menu_.Items.Add("Quit", null, (sender, e) => RequestQuit());
        }

        private void ShowRecordingState()
        {
            switch (recordingState_.Current)
            {
                case RecordingState.State.Recording:
                    record_.Text = PillSharedData.DISPLAY_RECORDING;
                    break;
                case RecordingState.State.Sleeping:
                    record_.Text = PillSharedData.DISPLAY_SLEEPING;
                    break;
                // Off and Paused both show the paused text.
                default:
                    record_.Text = PillSharedData.DISPLAY_PAUSED;
                    break;
            }
            Raise(DisplayChanged);
        }

        /// <summary>
        /// Each half second: the flashing, and the target bar showing the window dictation is set
        /// to.
        /// </summary>
        private void Tick()
        {
            if (flashesLeft_ > 0)
            {
                flashesLeft_--;
                // Example: after StartFlashing, the ticks give 5 gold, 4 normal, 3 gold, 2 normal,
                // 1 gold, 0 normal, and then the colour stays.
                BackColor = flashesLeft_ % 2 == 1 ? Color.Gold : SystemColors.Control;
            }
            // No dictation control yet counts as no target window.
            IntPtr target = dictationControl_ == null ? IntPtr.Zero : dictationControl_.TargetWindow;
            if (target == IntPtr.Zero)
            {
                target_.Visible = false;
            }
            else if (!target_.Visible)
            {
                // The title is read when the bar appears; while the bar stays visible its text is
                // not refreshed, even if the target handle changes.
                target_.Text = "Target: " + TargetTitle(target) + " \u2715";
                target_.Visible = true;
                Raise(DisplayChanged);
            }
        }

        private static string TargetTitle(IntPtr window)
        {
            try
            {
                return new AppWindow(window).GetTopWindowTitle();
            }
            catch (Exception)
            {
                // Fallback when the title can't be read: the handle in hex, so handle 6699 gives
                // "0x1A2B".
                return "0x" + window.ToInt64().ToString("X");
            }
        }

        private void BeginInvokeIfCreated(MethodInvoker method)
        {
            // Before the handle exists, BeginInvoke would throw, so the update runs inline on the
            // caller's thread.
            if (IsHandleCreated)
            {
                BeginInvoke(method);
            }
            else
            {
                method();
            }
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // timer_ and menu_ are not in Controls, so base.Dispose would not release them. The
            // bar and its children are disposed through Controls.
            if (disposing)
            {
                timer_.Dispose();
                menu_.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
