using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DorriNia;
using Newtonsoft.Json;

namespace EngineStandIn
{
    public class RecognizerFactory : AsyncRecognizerFactory
    {
        public LMWordTrainer constructLMWordTrainer2(AsyncRecognizer recognizer, int maxWords, int minWordLength)
        {
            return new WordTrainer(recognizer.getSpeakerId());
        }

        /// <summary>
        /// Signs in the user whose name and password the connection carries, as the engine's
        /// server would: an unknown user or a wrong password is refused.
        /// </summary>
        public DorriNia.UserManager constructUserManager(serverConnection connection)
        {
            SignedInUser(connection);
            return new UserManager(connection);
        }

        public void changePassword(serverConnection connection, string newPassword)
        {
            UserSettingsData user = SignedInUser(connection);
            user.Password = newPassword;
            File.WriteAllText(Path.Combine(UserManager.UsersFolder, user.SpeakerId + ".json"), JsonConvert.SerializeObject(user, Formatting.Indented));
        }

        /// <summary>
        /// An administrator adds a user, whose speaker id is its login name; null when one with
        /// that name exists.
        /// </summary>
        public UserSettings createUser(serverConnection connection, string loginName, string password)
        {
            SignedInAdmin(connection);
            if (File.Exists(Path.Combine(UserManager.UsersFolder, loginName + ".json")))
            {
                return null;
            }
            var user = new UserSettingsData { SpeakerId = loginName, Name = loginName, Password = password };
            File.WriteAllText(Path.Combine(UserManager.UsersFolder, loginName + ".json"), JsonConvert.SerializeObject(user, Formatting.Indented));
            return user;
        }

        public void setPassword(serverConnection connection, string speakerId, string newPassword)
        {
            SignedInAdmin(connection);
            UserSettingsData user = UserManager.Load(speakerId);
            user.Password = newPassword;
            File.WriteAllText(Path.Combine(UserManager.UsersFolder, speakerId + ".json"), JsonConvert.SerializeObject(user, Formatting.Indented));
        }

        private static void SignedInAdmin(serverConnection connection)
        {
            string admin;
            if (!SignedInUser(connection).Properties.TryGetValue("DD.isAdmin", out admin) || !bool.Parse(admin))
            {
                throw new UnauthorizedAccessException("403 Forbidden - " + connection.userName + " is not an admin");
            }
        }

        private static UserSettingsData SignedInUser(serverConnection connection)
        {
            UserSettingsData user = Directory.GetFiles(UserManager.UsersFolder, "*.json")
                .Select(file => UserManager.Load(Path.GetFileNameWithoutExtension(file)))
                .FirstOrDefault(candidate => string.Equals(candidate.Name, connection.userName, StringComparison.OrdinalIgnoreCase)
                    && candidate.Password != null && candidate.Password == connection.password);
            if (user == null)
            {
                throw new UnauthorizedAccessException("401 Unauthorized - Invalid username or password");
            }
            return user;
        }

        public AsyncRecognizer constructAsyncRecognizer(DorriNia.UserManager userManager)
        {
            return new Recognizer();
        }
    }

    /// <summary>
    /// Connects (state 16) once settings are applied, then "hears" each line appended to the speech
    /// file: speechDetected, then resultFinalized with the line as its one alternative. A line that
    /// equals an added grammar field's grammar comes back as that field.
    /// </summary>
    public class Recognizer : AsyncRecognizer
    {
        public const int Connected = 16;

        private readonly Dictionary<string, string> grammarFields_ = new Dictionary<string, string>();
        private string speakerId_;
        private volatile int connectionState_;
        private volatile bool paused_;
        private Thread listener_;

        public string getSpeakerId() { return speakerId_; }
        public int getConnectionState() { return connectionState_; }
        public bool isPaused() { return paused_; }

        public void releaseRecordingDevice()
        {
            SetPaused(true);
        }

        public void acquireRecordingDevice()
        {
            SetPaused(false);
        }

        /// <summary>
        /// Raises recognizerStateChanged with the old and new state: 1 recording, 2 paused.
        /// </summary>
        private void SetPaused(bool paused)
        {
            bool wasPaused = paused_;
            paused_ = paused;
            if (wasPaused != paused && recognizerStateChanged != null)
            {
                recognizerStateChanged(this, wasPaused ? 2 : 1, paused ? 2 : 1);
            }
        }

        public void applyEffectiveSettings(UserSettings userSettings, DorriNia.UserManager userManager)
        {
            speakerId_ = userSettings.getSpeakerId();
            paused_ = false;
            if (connectionState_ != Connected)
            {
                connectionState_ = Connected;
                if (connectionStateChanged != null)
                {
                    connectionStateChanged(this);
                }
                long heardUpTo = File.Exists(StandIn.SpeechFile) ? new FileInfo(StandIn.SpeechFile).Length : 0;
                listener_ = new Thread(() => Listen(heardUpTo)) { IsBackground = true, Name = "StandInRecognizer" };
                listener_.Start();
            }
        }

        public void addGrammarField(string fieldId, bool replace, string grammar, float weight)
        {
            lock (grammarFields_)
            {
                grammarFields_[fieldId] = grammar;
            }
        }

        public void commitChangesEagerly()
        {
        }

        private void Listen(long position)
        {
            while (connectionState_ == Connected)
            {
                Thread.Sleep(200);
                if (paused_ || !File.Exists(StandIn.SpeechFile) || new FileInfo(StandIn.SpeechFile).Length <= position)
                {
                    continue;
                }
                using (var stream = new FileStream(StandIn.SpeechFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    stream.Position = position;
                    string heard = new StreamReader(stream).ReadToEnd();
                    int lastLineEnd = heard.LastIndexOf('\n');
                    if (lastLineEnd < 0)
                    {
                        continue;
                    }
                    position += System.Text.Encoding.UTF8.GetByteCount(heard.Substring(0, lastLineEnd + 1));
                    foreach (string line in heard.Substring(0, lastLineEnd).Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Trim().Length > 0))
                    {
                        Hear(line);
                    }
                }
            }
        }

        private void Hear(string line)
        {
            string fieldId;
            lock (grammarFields_)
            {
                fieldId = grammarFields_.Where(field => string.Equals(field.Value, line.Trim(), StringComparison.OrdinalIgnoreCase))
                                        .Select(field => field.Key).FirstOrDefault();
            }
            var alternative = fieldId == null
                ? new ResultAlternative(line, "DICTATION", "", "{}")
                : new ResultAlternative(line.Trim(), "GRAMMAR", fieldId, JsonConvert.SerializeObject(new { command = line.Trim() }));
            if (speechDetected != null)
            {
                speechDetected(this);
            }
            if (resultFinalized != null)
            {
                resultFinalized(this, new Result(alternative));
            }
        }

        public event _IAsyncRecognizerEvents_recognizerStateChangedEventHandler recognizerStateChanged;
        public event _IAsyncRecognizerEvents_connectionStateChangedEventHandler connectionStateChanged;
        public event _IAsyncRecognizerEvents_resultFinalizedEventHandler resultFinalized;
        public event _IAsyncRecognizerEvents_speechDetectedEventHandler speechDetected;
        public event _IAsyncRecognizerEvents_configurationErrorEventHandler configurationError;
        public event _IAsyncRecognizerEvents_zeroSpeedVsAccuracyEventHandler zeroSpeedVsAccuracy;
        public event _IAsyncRecognizerEvents_audioMarkerReachedEventHandler audioMarkerReached;
    }

    /// <summary>
    /// A heard line.
    /// </summary>
    public class Result : AsyncResult
    {
        private readonly object[] alternatives_;

        public Result(ResultAlternative best)
        {
            alternatives_ = new object[] { best };
        }

        public object[] getResultAlternatives() { return alternatives_; }
        /// <summary>
        /// The "audio" of a heard line is its text in UTF-8, 50 ms a character.
        /// </summary>
        public object getResultAudio() { return System.Text.Encoding.UTF8.GetBytes(((ResultAlternative)alternatives_[0]).getText()); }
        public int getResultAudioLength() { return ((ResultAlternative)alternatives_[0]).getText().Length * 50; }
        public void discardResultAudio() { }
    }

    public class ResultAlternative : AsyncResultAlternative
    {
        private readonly string text_, fieldType_, fieldId_, detail_;

        public ResultAlternative(string text, string fieldType, string fieldId, string detail)
        {
            text_ = text;
            fieldType_ = fieldType;
            fieldId_ = fieldId;
            detail_ = detail;
        }

        public string getText() { return text_; }
        public string getFieldType() { return fieldType_; }
        public string getFieldId() { return fieldId_; }
        public string getDetail() { return detail_; }
        public int getConfidence() { return 100; }
    }

    /// <summary>
    /// Appends committed training text to the speaker's corpus, after a line naming its source and
    /// date range (seconds since the epoch).
    /// </summary>
    public class WordTrainer : LMWordTrainer
    {
        private readonly string speakerId_;
        private readonly List<string> data_ = new List<string>();
        private string source_ = "";
        private int startDate_, endDate_;

        public WordTrainer(string speakerId)
        {
            speakerId_ = speakerId;
        }

        public static string CorpusFile(string speakerId)
        {
            return Path.Combine(Directory.CreateDirectory(Path.Combine(StandIn.DataFolder, "corpus")).FullName, speakerId + ".txt");
        }

        public void AddData(string data) { data_.Add(data); }
        public void SetDataSource(string source) { source_ = source; }

        public void SetDateRange(int startDate, int endDate)
        {
            startDate_ = startDate;
            endDate_ = endDate;
        }

        public void CommitData()
        {
            File.AppendAllLines(CorpusFile(speakerId_),
                new[] { "# source=" + source_ + " range=" + startDate_ + ".." + endDate_ }.Concat(data_));
            data_.Clear();
        }
    }
}
