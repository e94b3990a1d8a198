/*
 * Backs the dictation editor. It holds the current dictation's text and name and raises
 * PropertyChanged when either is set, for bindings. Dictations are stored by name in a
 * LocalDictationRepository, whose names fill Dictations. The New, Save and Open commands wrap the
 * methods of the same names. Dictation into the editor is turned on in the DictationControl by
 * SetRecognizer and off by Close. The window hands its text box over through TextControl.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DesktopDictation.DictationBox;
using DesktopDictation.DictationTarget;
using DesktopDictation.WPF;
using DorriNia;

namespace DesktopDictation.FluencyEditor
{
    /// <summary>
    /// The dictation editor: a dictation's text, which the speaker dictates into while logged in,
    /// and the dictations kept in the repository to open, save and start anew.
    /// </summary>
    public class FluencyEditorViewModel : INotifyPropertyChanged
    {
        private readonly DictationControl dictationControl_;
        private readonly LocalDictationRepository repository_;
        private string text_ = string.Empty;
        private string documentName_;

        public FluencyEditorViewModel(DictationControl dictationControl, LocalDictationRepository repository, bool launchedViaIme_, bool enableRtfConvertKeys)
        {
            dictationControl_ = dictationControl;
            repository_ = repository;
            // The repository is listed only here; after that, Save adds new names to the
            // collection itself.
            Dictations = new ObservableCollection<string>(repository.List());
            NewCommand = new DelegateCommand("New", parameter => New());
            SaveCommand = new DelegateCommand("Save", parameter => Save());
            // The command parameter is the chosen dictation's name and is cast to string.
            OpenCommand = new DelegateCommand("Open", parameter => Open((string)parameter));
            // Every editor starts with an empty dictation, named after the current time.
            New();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<string> Dictations { get; private set; }
        public DelegateCommand NewCommand { get; private set; }
        public DelegateCommand SaveCommand { get; private set; }
        public DelegateCommand OpenCommand { get; private set; }

        public string Text
        {
            get { return text_; }
            // Null is stored as the empty string, so Text is never null and Close can read its
            // length.
            set { text_ = value ?? string.Empty; Changed("Text"); }
        }

        public string DocumentName
        {
            get { return documentName_; }
            private set { documentName_ = value; Changed("DocumentName"); }
        }

        /// <summary>
        /// The editor's text box, which dictation goes into when the editor has the focus.
        /// </summary>
        public ITextControl TextControl
        {
            // Write-only: the text control goes straight to the DictationControl.
            set { dictationControl_.SetFluencyEditor(value); }
        }

        public void SetRecognizer(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings)
        {
            // Only whether a recognizer exists matters here; the other arguments are not used.
            dictationControl_.EnableDictationIntoAME(recognizer != null);
        }

        public void New()
        {
            // The name comes from the local time, to the second, with dots between the time parts.
            DocumentName = "Dictation " + DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss");
            Text = string.Empty;
        }

        public void Save()
        {
            repository_.Save(DocumentName, Text);
            // Saving again under the same name keeps a single entry in the list.
            if (!Dictations.Contains(DocumentName))
            {
                Dictations.Add(DocumentName);
            }
        }

        public void Open(string name)
        {
            // A null name leaves the current dictation as it is.
            if (name != null)
            {
                DocumentName = name;
                Text = repository_.Load(name);
            }
        }

        /// <summary>
        /// Keeps what was dictated, and lets dictation go elsewhere.
        /// </summary>
        public void Close()
        {
            // Empty text is not saved, so closing a blank dictation adds no entry.
            if (Text.Length > 0)
            {
                Save();
            }
            dictationControl_.EnableDictationIntoAME(false);
        }

        private void Changed(string property)
        {
            // The handler is copied first, so an unsubscribe between the check and the call cannot
            // leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}
