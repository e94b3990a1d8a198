/*
 * Keeps one process-wide, sorted set of the logged-in speaker's written word forms. SetRecognizer
 * refills it from the given settings, and DictionaryControl then edits it through Added and
 * Removed. Every access takes the lock on the set, so reads and edits from different threads do
 * not interleave.
 */
using System.Collections.Generic;
using System.Linq;
using DorriNia;

namespace DesktopDictation.Dictionary
{
    /// <summary>
    /// The logged-in speaker's words (written forms), read once at login and kept up to date by
    /// the dictionary window.
    /// </summary>
    public class DictionaryCache
    {
        private static readonly DictionaryCache singleton_ = new DictionaryCache();

        private readonly SortedSet<string> words_ = new SortedSet<string>();

        public static DictionaryCache Singleton
        {
            get { return singleton_; }
        }

        public void SetRecognizer(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings)
        {
            lock (words_)
            {
                // Clearing first means null settings, as after a logout, leave the cache empty
                // rather than holding the previous speaker's words. Duplicate written forms
                // collapse into one entry.
                words_.Clear();
                if (userSettings != null)
                {
                    words_.UnionWith(((object[])userSettings.getWords()).Cast<UserWord>().Select(word => word.getWrittenForm()));
                }
            }
        }

        public string[] Words
        {
            get
            {
                lock (words_)
                {
                    // Returns a sorted copy, so callers can enumerate it after the lock is
                    // released.
                    return words_.ToArray();
                }
            }
        }

        internal void Added(string writtenForm)
        {
            lock (words_)
            {
                words_.Add(writtenForm);
            }
        }

        internal void Removed(string writtenForm)
        {
            lock (words_)
            {
                words_.Remove(writtenForm);
            }
        }
    }
}
