/*
 * Turns a PresenceCtrl's texts into bindable properties and forwards commands to it. Each getter
 * reads the PresenceCtrl live, and each DisplayChanged announces all three properties. Before
 * Attach, the texts read empty (TargetText null) and the commands have nothing to call.
 */
using System.ComponentModel;
using DesktopDictation.ScreenPresence;

namespace DesktopDictation.Pill
{
    /// <summary>
    /// What the WPF bar shows and does, taken from the bar's logic (a PresenceCtrl) that the
    /// controller attaches.
    /// </summary>
    public class WpfPillCtrlViewModel : INotifyPropertyChanged
    {
        private PresenceCtrl presence_;

        public event PropertyChangedEventHandler PropertyChanged;

        public string DisplayText { get { return presence_ == null ? string.Empty : presence_.DisplayText; } }
        public string RecordingText { get { return presence_ == null ? string.Empty : presence_.RecordingText; } }
        public string TargetText { get { return presence_ == null ? null : presence_.TargetText; } }

        internal void Attach(PresenceCtrl presence)
        {
            presence_ = presence;
            // Changed right after subscribing makes bindings read before Attach pick up the
            // current texts.
            presence_.DisplayChanged += (sender, e) => Changed();
            Changed();
        }

        public void Login(string user, string password) { presence_.AttemptLogin(user, password); }
        public void Record() { presence_.PerformRecordClick(); }
        public void DeactivateTarget() { presence_.DeactivateTargetBar(); }
        public void ShowMenu(System.Drawing.Point screenLocation) { presence_.ShowMenu(screenLocation); }

        private void Changed()
        {
            // Copying the handler to a local first keeps a subscriber that leaves between the
            // check and the call from causing a null call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // DisplayChanged does not say which text changed, so all three are announced and
                // the bindings re-read each one.
                foreach (string property in new[] { "DisplayText", "RecordingText", "TargetText" })
                {
                    handler(this, new PropertyChangedEventArgs(property));
                }
            }
        }
    }
}
