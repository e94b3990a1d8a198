using System.Collections.Generic;
using System.IO;
using System.Linq;
using DorriNia;
using Newtonsoft.Json;

namespace EngineStandIn
{
    /// <summary>
    /// Users and their settings, one JSON file per speaker under the data folder's users folder.
    /// </summary>
    public class UserManager : DorriNia.UserManager
    {
        private readonly serverConnection connection_;

        /// <summary>
        /// The engine serializes the calls on its settings objects; the stand-in holds this lock
        /// while it reads or changes settings and while it reads or writes their files.
        /// </summary>
        internal static readonly object SettingsLock = new object();

        public UserManager(serverConnection connection)
        {
            connection_ = connection ?? new ServerConnection();
        }

        internal static string UsersFolder
        {
            get { return Directory.CreateDirectory(Path.Combine(StandIn.DataFolder, "users")).FullName; }
        }

        private static string FileOf(string speakerId)
        {
            return Path.Combine(UsersFolder, speakerId + ".json");
        }

        public object listUsers()
        {
            return Directory.GetFiles(UsersFolder, "*.json")
                .Select(file => (object)new UserDescriptor(Load(Path.GetFileNameWithoutExtension(file))))
                .ToArray();
        }

        public object listCachedUsers()
        {
            return listUsers();
        }

        public UserSettings getSettings(string speakerId)
        {
            return Load(speakerId);
        }

        public UserSettings getCachedSettings(string speakerId)
        {
            return Load(speakerId);
        }

        public UserSettings getEffectiveSettings(string speakerId)
        {
            return getEffectiveSettings2(Load(speakerId));
        }

        /// <summary>
        /// A copy of the settings with what they don't set themselves taken from their parents.
        /// </summary>
        public UserSettings getEffectiveSettings2(UserSettings inEffectiveSettings)
        {
            UserSettings effective = inEffectiveSettings.deepCopy();
            foreach (string parentId in (object[])inEffectiveSettings.getParentIds())
            {
                effective.mergeParentSettings(getEffectiveSettings(parentId));
            }
            return effective;
        }

        public void saveSettings(UserSettings settings)
        {
            var saved = (UserSettingsData)settings;
            lock (SettingsLock)
            {
                saved.ChangeIteration++;
                File.WriteAllText(FileOf(saved.SpeakerId), JsonConvert.SerializeObject(saved, Formatting.Indented));
            }
        }

        public serverConnection getServerConnection()
        {
            return connection_;
        }

        internal static UserSettingsData Load(string speakerId)
        {
            string file = FileOf(speakerId);
            if (!File.Exists(file))
            {
                throw new FileNotFoundException("No such speaker: " + speakerId, file);
            }
            lock (SettingsLock)
            {
                return JsonConvert.DeserializeObject<UserSettingsData>(File.ReadAllText(file));
            }
        }

        public object updateUserSettingsCacheFor(string speakerId) { throw StandIn.NotServed("updateUserSettingsCacheFor"); }
        public void scheduleProfileUpdate(string speakerId) { throw StandIn.NotServed("scheduleProfileUpdate"); }
        public string scheduleProfileUpdate2(string speakerId) { throw StandIn.NotServed("scheduleProfileUpdate2"); }
        public float getProfileUpdateProgress(string speakerId, string taskId) { throw StandIn.NotServed("getProfileUpdateProgress"); }
        public string scheduleProfileDownload(string speakerId, string domain) { throw StandIn.NotServed("scheduleProfileDownload"); }
        public float getTransferTaskProgress(string taskId) { throw StandIn.NotServed("getTransferTaskProgress"); }
        public string scheduleRecognizerDownload(string domain) { throw StandIn.NotServed("scheduleRecognizerDownload"); }
        public StorageManager getStorageManager() { throw StandIn.NotServed("getStorageManager"); }
        public float getProfileDownloadProgress(string taskId) { throw StandIn.NotServed("getProfileDownloadProgress"); }
        public string scheduleProfileDownload2(string speakerId, string domain, int recognizerVersion) { throw StandIn.NotServed("scheduleProfileDownload2"); }
        public string scheduleProfileUpdate3(string speakerId, string channel) { throw StandIn.NotServed("scheduleProfileUpdate3"); }
        public string scheduleProfileDownload3(string speakerId, string domain, int recognizerVersion, string channel) { throw StandIn.NotServed("scheduleProfileDownload3"); }
    }

    /// <summary>
    /// One speaker's (or group's) settings: string properties, numbers kept as their text. A user
    /// signs in with the name and password kept here.
    /// </summary>
    public class UserSettingsData : UserSettings
    {
        public string SpeakerId { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public bool Group { get; set; }
        public List<string> ParentIds { get; set; } = new List<string>();
        public int Version { get; set; }
        public int ChangeIteration { get; set; }
        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();

        public string getSpeakerId() { return SpeakerId; }
        public string getName() { return Name; }
        public void setName(string name) { Name = name; }
        public bool isGroup() { return Group; }
        public void setGroup(bool group) { Group = group; }
        public object getParentIds() { return ParentIds.Cast<object>().ToArray(); }
        public void setParentIds(object pids) { ParentIds = ((object[])pids).Cast<string>().ToList(); }
        public int getVersion() { return Version; }
        public int getChangeIteration() { return ChangeIteration; }

        public void setProperty(string name, string value) { lock (UserManager.SettingsLock) { Properties[name] = value; } }
        public bool hasProperty(string name) { lock (UserManager.SettingsLock) { return Properties.ContainsKey(name); } }
        public object getPropertyNames() { lock (UserManager.SettingsLock) { return Properties.Keys.Cast<object>().ToArray(); } }

        public string getProperty(string name)
        {
            string value;
            lock (UserManager.SettingsLock)
            {
                if (!Properties.TryGetValue(name, out value))
                {
                    throw new KeyNotFoundException("No property " + name + " for " + SpeakerId);
                }
            }
            return value;
        }

        public void setIntProperty(string name, int value) { setProperty(name, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public int getIntProperty(string name) { return int.Parse(getProperty(name), System.Globalization.CultureInfo.InvariantCulture); }
        public void setFloatProperty(string name, float value) { setProperty(name, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public float getFloatProperty(string name) { return float.Parse(getProperty(name), System.Globalization.CultureInfo.InvariantCulture); }

        public UserSettings deepCopy()
        {
            lock (UserManager.SettingsLock)
            {
                return JsonConvert.DeserializeObject<UserSettingsData>(JsonConvert.SerializeObject(this));
            }
        }

        public void mergeParentSettings(UserSettings settings)
        {
            var parent = (UserSettingsData)settings;
            lock (UserManager.SettingsLock)
            {
                foreach (var property in parent.Properties.Where(property => !Properties.ContainsKey(property.Key)))
                {
                    Properties.Add(property.Key, property.Value);
                }
            }
        }

        public bool equalContent(UserSettings settings)
        {
            var other = (UserSettingsData)settings;
            lock (UserManager.SettingsLock)
            {
                return other.Name == Name && other.Group == Group && other.ParentIds.SequenceEqual(ParentIds)
                    && other.Properties.Count == Properties.Count && !other.Properties.Except(Properties).Any();
            }
        }

        public List<Word> Words { get; set; } = new List<Word>();

        /// <summary>
        /// Adds the word, or replaces the one with its internal form.
        /// </summary>
        public void configureWord(UserWord word)
        {
            var added = new Word { WrittenForm = word.getWrittenForm(), SpokenForm = word.getSpokenForm(), WordClass = word.getWordClass(), Active = word.isActiveForDictation() };
            lock (UserManager.SettingsLock)
            {
                Words.RemoveAll(known => known.getInternalForm() == added.getInternalForm());
                Words.Add(added);
            }
        }

        public void removeWord(string word) { lock (UserManager.SettingsLock) { Words.RemoveAll(known => known.getInternalForm() == word); } }
        public object getWords() { lock (UserManager.SettingsLock) { return Words.Cast<object>().ToArray(); } }
        public void setWords(object words) { lock (UserManager.SettingsLock) { Words = ((object[])words).Cast<UserWord>().Select(word => new Word { WrittenForm = word.getWrittenForm(), SpokenForm = word.getSpokenForm() }).ToList(); } }
        public UserWord getWord(string internalForm) { lock (UserManager.SettingsLock) { return Words.FirstOrDefault(word => word.getInternalForm() == internalForm); } }
        public int getPropertyType(string name) { throw StandIn.NotServed("getPropertyType"); }
        public object getReplacementRules() { throw StandIn.NotServed("getReplacementRules"); }
        public void setReplacementRules(object rules) { throw StandIn.NotServed("setReplacementRules"); }
        public void addReplacementRule(ReplacementRule rule) { throw StandIn.NotServed("addReplacementRule"); }
        public bool removeReplacementRule(ReplacementRule rule) { throw StandIn.NotServed("removeReplacementRule"); }
        public object getReplacementRulesBySource(string sourceText) { throw StandIn.NotServed("getReplacementRulesBySource"); }
        public object getReplacementRulesByTarget(string targetText) { throw StandIn.NotServed("getReplacementRulesByTarget"); }
    }

    public class UserDescriptor : DorriNia.UserDescriptor
    {
        private readonly UserSettingsData settings_;

        public UserDescriptor(UserSettingsData settings)
        {
            settings_ = settings;
        }

        public string getSpeakerId() { return settings_.SpeakerId; }
        public object getParentIds() { return settings_.getParentIds(); }
        public string getName() { return settings_.Name; }
        public bool isGroup() { return settings_.Group; }
        public int getClientVersion() { return settings_.Version; }
        public int getClientChangeIteration() { return settings_.ChangeIteration; }
        public int getServerVersion() { return settings_.Version; }
    }

    /// <summary>
    /// A word of a speaker's vocabulary (behind UserWordClass); its internal form is its written
    /// form.
    /// </summary>
    public class Word : UserWord
    {
        public string WrittenForm { get; set; }
        public string SpokenForm { get; set; }
        public string WordClass { get; set; }
        public float WordCost { get; set; }
        public bool Active { get; set; } = true;

        public string getInternalForm() { return WrittenForm; }
        public string getWrittenForm() { return WrittenForm; }
        public void setWrittenForm(string form) { WrittenForm = form; }
        public string getSpokenForm() { return SpokenForm; }
        public void setSpokenForm(string form) { SpokenForm = form; }
        public object getPronunciations() { return new object[0]; }
        public void setPronunciations(object prons) { throw StandIn.NotServed("setPronunciations"); }
        public string getWordClass() { return WordClass; }
        public void setWordClass(string wclass) { WordClass = wclass; }
        public void setWordCost(float cost) { WordCost = cost; }
        public float getWordCost() { return WordCost; }
        public void setActiveForDictation(bool active) { Active = active; }
        public bool isActiveForDictation() { return Active; }
    }
}
