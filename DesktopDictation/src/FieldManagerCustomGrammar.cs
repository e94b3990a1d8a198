/*
 * Reads the appSettings that carry the CustomGrammar. prefix once, and makes each of their keys a
 * phrase. Each phrase is registered as a grammar field on the recognizer given to setRecognizer.
 * When a finalized result's best alternative is one of these fields and the recognizer is awake,
 * the matching command line is split by CommandLine and started as a process. A failed start is
 * only logged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using DorriNia;
using DesktopDictation.Extensions;

namespace DesktopDictation
{
    /// <summary>
    /// The site's own spoken commands: each appSetting named CustomGrammar.&lt;phrase&gt; makes the
    /// phrase a grammar field, and saying it runs the setting's command line (a program, then its
    /// arguments; a program path with spaces is put in quotes).
    /// </summary>
    public class FieldManagerCustomGrammar
    {
        public const string SettingPrefix = "CustomGrammar.";
        public const string FieldIdPrefix = "DD.CustomGrammar.";

        private readonly Dictionary<string, string> commands_ = AppSettings.getAllWithPrefix(SettingPrefix);
        private AsyncRecognizer recognizer_;


        public void setRecognizer(AsyncRecognizer recognizer)
        {
            // Detaching from the previous recognizer first means a recognizer switch leaves only
            // one handler attached.
            if (recognizer_ != null)
            {
                recognizer_.resultFinalized -= new _IAsyncRecognizerEvents_resultFinalizedEventHandler(recognizer_resultFinalized);
            }
            recognizer_ = recognizer;
            // With no commands configured, no fields are added and no handler is attached.
            if (recognizer_ != null && commands_.Count > 0)
            {
                foreach (string phrase in commands_.Keys)
                {
                    recognizer_.AddGrammarField(FieldIdPrefix + phrase, phrase);
                }
                recognizer_.commitChangesEagerly();
                recognizer_.resultFinalized += new _IAsyncRecognizerEvents_resultFinalizedEventHandler(recognizer_resultFinalized);
            }
        }

        private void recognizer_resultFinalized(AsyncRecognizer recognizer, AsyncResult result)
        {
            AsyncResultAlternative alternative = result.GetBestAlternative();
            string command;
            // Returns on a missing alternative, a sleeping recognizer, a field id without this
            // class's prefix, or a phrase with no command.
            if (alternative == null || recognizer.IsSleeping() || !alternative.getFieldId().StartsWith(FieldIdPrefix, StringComparison.Ordinal)
                || !commands_.TryGetValue(alternative.getFieldId().Substring(FieldIdPrefix.Length), out command))
            {
                return;
            }
            try
            {
                Logging.writeLine("FieldManagerCustomGrammar: running " + command);
                // Disposing the Process object does not stop the started program, which is not
                // waited for.
                Process.Start(CommandLine(command)).Dispose();
            }
            catch (Exception ex)
            {
                Logging.writeLine("FieldManagerCustomGrammar: could not run " + command, ex);
            }
        }

        private static ProcessStartInfo CommandLine(string command)
        {
            command = command.Trim();
            // A quoted program ends at its closing quote, otherwise at the first space. For
            // example, "\"C:\Tools\my app.exe\" /s" gives program C:\Tools\my app.exe and
            // arguments /s, and "notepad a.txt" gives notepad and a.txt.
            int programEnd = command.StartsWith("\"") ? command.IndexOf('"', 1) : command.IndexOf(' ');
            if (programEnd < 0)
            {
                // With no space, or no closing quote, the whole command is the program, with
                // quotes stripped from its ends.
                return new ProcessStartInfo(command.Trim('"')) { UseShellExecute = false };
            }
            return new ProcessStartInfo(command.Substring(0, programEnd).Trim('"'), command.Substring(programEnd + 1).Trim()) { UseShellExecute = false };
        }
    }
}
