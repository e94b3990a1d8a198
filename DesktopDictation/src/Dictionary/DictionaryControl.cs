/*
 * Shows a sorted list of the speaker's words above a row with Written and Spoken boxes and Add and
 * Remove buttons. SetAmccProperties fills the list from the settings it is given. AddWord and
 * RemoveWord first change those settings. Save then queues the settings for saving and re-applies
 * them to the recognizer. Only after that are the list and DictionaryCache updated to match.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorriNia;

namespace DesktopDictation.Dictionary
{
    /// <summary>
    /// The dictionary window: the speaker's own words, to which a word (how it is written and,
    /// if it differs, how it is said) can be added and from which one can be removed; changes are
    /// saved in the speaker's settings and applied to the recognizer.
    /// </summary>
    public class DictionaryControl : UserControl
    {
        private readonly ListBox words_ = new ListBox { Dock = DockStyle.Fill, Sorted = true };
        private readonly TextBox written_ = new TextBox { Width = 120 };
        private readonly TextBox spoken_ = new TextBox { Width = 120 };
        /// <summary>
        /// A fresh instance until SetAmccProperties replaces it. While its UserSettings is null,
        /// AddWord and RemoveWord return without doing anything.
        /// </summary>
        private AmccProperties amccProperties_ = new AmccProperties();

        public DictionaryControl()
        {
            Size = new Size(320, 320);
            var add = new Button { Text = "Add", AutoSize = true };
            add.Click += (sender, e) => AddWord(written_.Text, spoken_.Text);
            var remove = new Button { Text = "Remove", AutoSize = true };
            // SelectedItem is null when nothing is selected, which RemoveWord treats as nothing to
            // remove.
            remove.Click += (sender, e) => RemoveWord((string)words_.SelectedItem);
            var entry = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            entry.Controls.AddRange(new Control[] { new Label { Text = "Written", AutoSize = true }, written_, new Label { Text = "Spoken", AutoSize = true }, spoken_, add, remove });
            Controls.Add(words_);
            Controls.Add(entry);
        }

        public string[] Words
        {
            get { return words_.Items.Cast<string>().ToArray(); }
        }

        public void SetAmccProperties(AmccProperties amccProperties)
        {
            amccProperties_ = amccProperties;
            words_.Items.Clear();
            if (amccProperties.UserSettings != null)
            {
                // Each written form is cast to object because Items.AddRange takes an object
                // array.
                words_.Items.AddRange(((object[])amccProperties.UserSettings.getWords()).Cast<UserWord>().Select(word => (object)word.getWrittenForm()).ToArray());
            }
        }

        public void AddWord(string writtenForm, string spokenForm)
        {
            // The written form is trimmed before the check, so a blank entry adds nothing. A blank
            // spoken form falls back to the written one; for example, written "sepsis" with an
            // empty Spoken box is stored with spoken form "sepsis".
            writtenForm = writtenForm.Trim();
            if (writtenForm.Length == 0 || amccProperties_.UserSettings == null)
            {
                return;
            }
            UserWord word = new UserWordClass();
            word.setWrittenForm(writtenForm);
            word.setSpokenForm(spokenForm.Trim().Length > 0 ? spokenForm.Trim() : writtenForm);
            word.setActiveForDictation(true);
            // The word is configured even when its written form is already listed. The Contains
            // check below keeps the ListBox from showing it twice.
            amccProperties_.UserSettings.configureWord(word);
            Save();
            if (!words_.Items.Contains(writtenForm))
            {
                words_.Items.Add(writtenForm);
            }
            DictionaryCache.Singleton.Added(writtenForm);
            written_.Clear();
            spoken_.Clear();
        }

        public void RemoveWord(string writtenForm)
        {
            UserSettings userSettings = amccProperties_.UserSettings;
            // Finds the stored word by exact written form, because removal needs its internal
            // form, which only the stored word carries.
            UserWord word = writtenForm == null || userSettings == null ? null
                : ((object[])userSettings.getWords()).Cast<UserWord>().FirstOrDefault(known => known.getWrittenForm() == writtenForm);
            if (word == null)
            {
                return;
            }
            userSettings.removeWord(word.getInternalForm());
            Save();
            words_.Items.Remove(writtenForm);
            DictionaryCache.Singleton.Removed(writtenForm);
        }

        private void Save()
        {
            // Assumes UserSettings is set; both callers have already returned when it is null.
            Logging.writeLine("DictionaryControl: saving the words of " + amccProperties_.UserSettings.getSpeakerId());
            amccProperties_.UserManager.asyncSaveSettings(amccProperties_.UserSettings);
            // Without a recognizer the settings are only queued for saving.
            if (amccProperties_.AsyncRecognizer != null)
            {
                amccProperties_.AsyncRecognizer.applyEffectiveSettings(amccProperties_.UserSettings, amccProperties_.UserManager);
            }
        }
    }
}
