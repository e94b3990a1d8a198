/*
 * Lists the recording devices that the factory's monitor reports and preselects the one saved in
 * the speaker's settings. ChooseDevice stores the chosen name under DD.RecordingDevice, starts an
 * asynchronous save of the settings, and makes the recognizer apply them, if a recognizer exists.
 */
using System.Drawing;
using System.Windows.Forms;
using DorriNia;

namespace DesktopDictation.MicConfig
{
    /// <summary>
    /// The speaker chooses their microphone among the recording devices; the choice is kept in
    /// their settings (DD.RecordingDevice) and applied to the recognizer.
    /// </summary>
    public class MicrophoneSelectionControl : UserControl
    {
        public const string RecordingDeviceProperty = "DD.RecordingDevice";

        private readonly FluencyFormFactory factory_;
        private readonly ListBox devices_ = new ListBox { Dock = DockStyle.Fill };

        public MicrophoneSelectionControl(FluencyFormFactory factory)
        {
            factory_ = factory;
            Size = new Size(300, 200);
            if (factory.RecordingDevicesMonitor != null)
            {
                // Without a devices monitor the list stays empty, and then the button can only
                // choose nothing.
                devices_.Items.AddRange(factory.RecordingDevicesMonitor.GetRecordingDevices());
            }
            UserSettings userSettings = factory.AmccProperties.UserSettings;
            if (userSettings != null && userSettings.hasProperty(RecordingDeviceProperty))
            {
                // The saved name is matched against the listed items, so a device that is no
                // longer reported is not shown as selected.
                devices_.SelectedItem = userSettings.getProperty(RecordingDeviceProperty);
            }
            var choose = new Button { Text = "Use this microphone", Dock = DockStyle.Bottom };
            // SelectedItem is null when nothing is selected; ChooseDevice then returns without
            // doing anything.
            choose.Click += (sender, e) => ChooseDevice((string)devices_.SelectedItem);
            Controls.Add(devices_);
            Controls.Add(choose);
        }

        public void ChooseDevice(string deviceName)
        {
            AmccProperties speaker = factory_.AmccProperties;
            // Nothing is stored when no device was given or when the speaker has no settings.
            if (deviceName == null || speaker.UserSettings == null)
            {
                return;
            }
            speaker.UserSettings.setProperty(RecordingDeviceProperty, deviceName);
            speaker.UserManager.asyncSaveSettings(speaker.UserSettings);
            if (speaker.AsyncRecognizer != null)
            {
                // The save runs asynchronously, so the recognizer is given the settings object
                // directly rather than the saved copy.
                speaker.AsyncRecognizer.applyEffectiveSettings(speaker.UserSettings, speaker.UserManager);
            }
        }
    }
}
