using System;
using System.Collections;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.Outlook;

namespace EngineStandIn
{
    /// <summary>
    /// Outlook stand-in: each default folder is a sub-folder of the mail folder named after the
    /// folder type (olFolderSentMail, ...), and each text file in it is a mail item sent at the
    /// file's last write time.
    /// </summary>
    public class Outlook : Application, NameSpace
    {
        public NameSpace GetNamespace(string Type)
        {
            return this;
        }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            return new MailFolder(Directory.CreateDirectory(Path.Combine(StandIn.MailFolder, FolderType.ToString())).FullName);
        }
    }

    public class MailFolder : MAPIFolder, Items
    {
        private readonly string folder_;

        public MailFolder(string folder)
        {
            folder_ = folder;
        }

        public Items Items
        {
            get { return this; }
        }

        public int Count
        {
            get { return Directory.GetFiles(folder_).Length; }
        }

        public IEnumerator GetEnumerator()
        {
            return Directory.GetFiles(folder_).OrderBy(file => file).Select(file => new MailFile(file)).GetEnumerator();
        }
    }

    public class MailFile : MailItem
    {
        private readonly string file_;

        public MailFile(string file)
        {
            file_ = file;
        }

        public string Body
        {
            get { return File.ReadAllText(file_); }
        }

        public DateTime SentOn
        {
            get { return File.GetLastWriteTime(file_); }
        }
    }
}
