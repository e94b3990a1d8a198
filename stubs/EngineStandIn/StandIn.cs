// Stand-in for the speech engine's COM server (behind DorriNia), for Outlook and for the dictation
// microphone's control (SpMikeCtrl), which can't be
// had here. Register() plugs managed stand-ins in behind the [ComImport] classes that the program
// creates with `new`, through Mono's creation callbacks; the interop assemblies stay unchanged.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace EngineStandIn
{
    public static class StandIn
    {
        /// <summary>
        /// The folder of users, settings and corpora (DICTATION_STANDIN_DATA).
        /// </summary>
        public static string DataFolder
        {
            get { return Setting("DICTATION_STANDIN_DATA", "data"); }
        }

        /// <summary>
        /// The text file whose appended lines the recognizer hears (DICTATION_STANDIN_SPEECH).
        /// </summary>
        public static string SpeechFile
        {
            get { return Environment.GetEnvironmentVariable("DICTATION_STANDIN_SPEECH") ?? Path.Combine(DataFolder, "speech.txt"); }
        }

        /// <summary>
        /// The folder of mail folders, one sub-folder per Outlook default folder name
        /// (DICTATION_STANDIN_MAIL).
        /// </summary>
        public static string MailFolder
        {
            get { return Setting("DICTATION_STANDIN_MAIL", "mail"); }
        }

        private static string Setting(string variable, string defaultFolder)
        {
            string folder = Environment.GetEnvironmentVariable(variable)
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DictationStandIn", defaultFolder);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Registers the creation callbacks for the coclasses the program creates with `new`. The
        /// recognizer, user manager and the rest reach the program as returned managed objects,
        /// whose events are plain C# events.
        /// </summary>
        public static void Register()
        {
            var table = (Hashtable)typeof(ExtensibleClassFactory)
                .GetField("hashtable", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            table[typeof(DorriNia.ServerConnectionFactoryClass)] = Creates(() => new ServerConnectionFactory());
            table[typeof(DorriNia.AsyncRecognizerFactoryClass)] = Creates(() => new RecognizerFactory());
            table[typeof(DorriNia.ObjectIdClass)] = Creates(() => new ObjectIdValue());
            table[typeof(DorriNia.UserWordClass)] = Creates(() => new Word());
            table[typeof(DorriNia.AudioEventSourceClass)] = Creates(() => new AudioEventSource());
            table[typeof(Microsoft.Office.Interop.Outlook.ApplicationClass)] = Creates(() => new Outlook());
            table[typeof(SpMikeCtrl.SpeechMikeControlClass)] = Creates(() => new SpeechMike());
        }

        private static ObjectCreationDelegate Creates(Func<object> create)
        {
            return aggregator => Marshal.GetIUnknownForObject(create());
        }

        internal static Exception NotServed(string member)
        {
            return new NotSupportedException(member + " is not served by the engine stand-in");
        }
    }
}
