/*
 * Maps each dictation name to a .txt file in one folder. List returns the names, and Load and Save
 * read and overwrite the files.
 */
using System.IO;
using System.Linq;

namespace DesktopDictation.DictationBox
{
    /// <summary>
    /// The editor's dictations, one text file each in the user's data folder (Dictations).
    /// </summary>
    public class LocalDictationRepository
    {
        private readonly string folder_;

        public LocalDictationRepository()
            : this(Path.Combine(FileSystem.getWinUserResourceDir(), "Dictations"))
        {
        }

        public LocalDictationRepository(string folder)
        {
            // Creates the folder if it is missing and keeps its absolute path.
            folder_ = Directory.CreateDirectory(folder).FullName;
        }

        public string[] List()
        {
            // Sorted with the current culture's string comparison.
            return Directory.GetFiles(folder_, "*.txt").Select(Path.GetFileNameWithoutExtension).OrderBy(name => name).ToArray();
        }

        public string Load(string name)
        {
            return File.ReadAllText(FileOf(name));
        }

        public void Save(string name, string text)
        {
            File.WriteAllText(FileOf(name), text);
        }

        private string FileOf(string name)
        {
            // Removes characters not allowed in file names, so "a:b" and "ab" share ab.txt; Load
            // of a name with no file throws.
            return Path.Combine(folder_, string.Concat(name.Split(Path.GetInvalidFileNameChars())) + ".txt");
        }
    }
}
