/*
 * On each setRecognizer, builds a table from field id to macro out of the speaker's own macro
 * groups and those inherited through the UserManager, and adds one grammar field per entry. A
 * finalized result whose best alternative's field id is in the table plays that macro into the
 * ApplicationMonitor, unless the recognizer sleeps. A failed play is logged and shown as a
 * notification. MacroExecuted is raised whether or not playing succeeded. The table is locked
 * because the result handler reads it while setRecognizer may rebuild it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DesktopDictation.DictationTarget;
using DesktopDictation.Extensions;
using DesktopDictation.Macros;
using DorriNia;

namespace DesktopDictation
{
    /// <summary>
    /// The speaker's voice commands, their own and their groups', each a grammar field said as
    /// its display form; saying one plays it into the window dictation goes to.
    /// </summary>
    public class FieldManagerMacroGroups
    {
        public const string FieldIdPrefix = "DD.Macro.";
        public const int NotificationMacroFailed = 300;

        public delegate void MacroExecutedHandler();

        /// <summary>
        /// Raised after a command was played, or failed to.
        /// </summary>
        public event MacroExecutedHandler MacroExecuted;

        private readonly ApplicationMonitor appMonitor_;
        private readonly Dictionary<string, Macro> macros_ = new Dictionary<string, Macro>();
        private AsyncRecognizer recognizer_;

        public FieldManagerMacroGroups(ApplicationMonitor appMonitor)
        {
            appMonitor_ = appMonitor;
        }

        public void setRecognizer(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings)
        {
            if (recognizer_ != null)
            {
                recognizer_.resultFinalized -= new _IAsyncRecognizerEvents_resultFinalizedEventHandler(recognizer_resultFinalized);
            }
            recognizer_ = recognizer;
            lock (macros_)
            {
                macros_.Clear();
                // A null recognizer leaves the table empty, so no fields are committed and no
                // handler is attached.
                if (recognizer_ == null)
                {
                    return;
                }
                List<MacroGroup> own = MacroSerialization.getMacros(userSettings);
                List<MacroGroup> inherited = MacroSerialization.getInheritedMacros(userSettings, userManager);
                MacroGroup.shadowMacroLayers(inherited, own);
                // Own groups are enumerated before inherited ones. Macros without a display form
                // are left out, since the display form is what the speaker says.
                foreach (Macro macro in own.Concat(inherited).SelectMany(group => group.macros).Where(macro => !string.IsNullOrEmpty(macro.displayForm)))
                {
                    // The id is lower-cased, so display forms differing only in case share one id
                    // and only the first, own before inherited, is kept. For example, "Sign Note"
                    // and "sign note" both map to DD.Macro.sign note.
                    string fieldId = FieldIdPrefix + macro.displayForm.ToLowerInvariant();
                    if (!macros_.ContainsKey(fieldId))
                    {
                        macros_[fieldId] = macro;
                        // The grammar is the display form as written, not the lower-cased id.
                        recognizer_.AddGrammarField(fieldId, macro.displayForm);
                    }
                }
                Logging.writeLine("FieldManagerMacroGroups: " + macros_.Count + " voice commands");
            }
            // The changes are committed once, after all fields are added and the lock is released.
            recognizer_.commitChangesEagerly();
            recognizer_.resultFinalized += new _IAsyncRecognizerEvents_resultFinalizedEventHandler(recognizer_resultFinalized);
        }

        private void recognizer_resultFinalized(AsyncRecognizer recognizer, AsyncResult result)
        {
            AsyncResultAlternative alternative = result.GetBestAlternative();
            Macro macro;
            lock (macros_)
            {
                // Only the lookup is locked. Playing happens outside the lock, so a slow macro
                // does not hold up setRecognizer.
                if (alternative == null || recognizer.IsSleeping() || !macros_.TryGetValue(alternative.getFieldId(), out macro))
                {
                    return;
                }
            }
            try
            {
                Logging.writeLine("FieldManagerMacroGroups: playing '" + macro.displayForm + "'");
                macro.action.play(appMonitor_);
            }
            catch (Exception ex)
            {
                Logging.writeLine("FieldManagerMacroGroups: playing '" + macro.displayForm + "' failed", ex);
                // The notification carries the exception's message, so the speaker sees why the
                // command failed.
                ApplicationMonitor.ShowMessage(NotificationMacroFailed, "Commands", "Could not run the command \"" + macro.displayForm + "\": " + ex.Message, ApplicationMonitor.NotificationLevel.Info);
            }
            finally
            {
                // Raised in finally, so listeners also hear of failed plays. A result that matched
                // no macro returned before the try and raises nothing.
                MacroExecutedHandler handler = MacroExecuted;
                if (handler != null)
                {
                    handler();
                }
            }
        }
    }
}
