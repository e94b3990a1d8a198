/*
 * Lets the speaker start programs by voice. Each setting whose key starts with StartApplication.
 * becomes a grammar field with the phrase "start <name>". When the best alternative of a finalized
 * result is one of those fields, the program's path is launched through the shell. The program
 * table is read once, when the object is built. setRecognizer moves the result handler from the
 * old recognizer to the new one and registers the fields with it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using DorriNia;
using DesktopDictation.Extensions;

namespace DesktopDictation
{
    /// <summary>
    /// "start &lt;name&gt;" starts a program. The programs are the appSettings named
    /// StartApplication.&lt;name&gt;, whose value is the program's path.
    /// </summary>
    public class FieldManagerStartApplication
    {
        public const string SettingPrefix = "StartApplication.";
        public const string FieldIdPrefix = "DD.StartApplication.";

        /// <summary>
        /// Filled once, at construction, so settings added later are not seen. Each key is both the
        /// spoken name and the suffix of its field id.
        /// </summary>
        private readonly Dictionary<string, string> programs_ = AppSettings.getAllWithPrefix(SettingPrefix);
        private AsyncRecognizer recognizer_;


        public void setRecognizer(AsyncRecognizer recognizer)
        {
            if (recognizer_ != null)
            {
                // The handler is unhooked from the old recognizer, so only the current one can
                // start programs.
                recognizer_.resultFinalized -= new _IAsyncRecognizerEvents_resultFinalizedEventHandler(recognizer_resultFinalized);
            }
            recognizer_ = recognizer;
            // With no programs configured, no fields are added and no handler is attached, so
            // results are never examined.
            if (recognizer_ != null && programs_.Count > 0)
            {
                foreach (string name in programs_.Keys)
                {
                    // For a key "calc" this adds the field id "DD.StartApplication.calc" with the
                    // phrase "start calc".
                    recognizer_.AddGrammarField(FieldIdPrefix + name, "start " + name);
                }
                // The fields are committed before the handler is attached.
                recognizer_.commitChangesEagerly();
                recognizer_.resultFinalized += new _IAsyncRecognizerEvents_resultFinalizedEventHandler(recognizer_resultFinalized);
            }
        }

        private void recognizer_resultFinalized(AsyncRecognizer recognizer, AsyncResult result)
        {
            AsyncResultAlternative alternative = result.GetBestAlternative();
            string program;
            // The result is ignored if there is no alternative, the recognizer is sleeping, the
            // field is not one of these, or the name is unknown. "DD.StartApplication." has 20
            // characters, so the field id "DD.StartApplication.calc" yields the name "calc".
            if (alternative == null || recognizer.IsSleeping() || !alternative.getFieldId().StartsWith(FieldIdPrefix, StringComparison.Ordinal)
                || !programs_.TryGetValue(alternative.getFieldId().Substring(FieldIdPrefix.Length), out program))
            {
                return;
            }
            try
            {
                Logging.writeLine("FieldManagerStartApplication: starting " + program);
                // With UseShellExecute the path may be anything the shell can open. Dispose
                // releases the returned Process object without waiting for the program.
                Process.Start(new ProcessStartInfo(program) { UseShellExecute = true }).Dispose();
            }
            catch (Exception ex)
            {
                // A failed launch is logged and not rethrown, so it does not leave the
                // recognizer's event handler.
                Logging.writeLine("FieldManagerStartApplication: could not start " + program, ex);
            }
        }
    }
}
