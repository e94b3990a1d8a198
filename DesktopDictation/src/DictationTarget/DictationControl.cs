/*
 * Follows one recognizer at a time and handles each finalized result under resultLock_. A result
 * from the dictation field is adjusted by GetInsertionCriteria and inserted by InsertResult
 * through the handler that GetApplication resolves for the target window. A result from a command
 * field runs the matching entry of Commands on that handler. InsertResult records the handler, the
 * inserted text and the result's alternatives. The correction dialogs read those records under the
 * same lock, select the earlier text and insert the chosen alternative in its place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DorriNia;
using DesktopDictation.Extensions;

namespace DesktopDictation.DictationTarget
{
    /// <summary>
    /// Takes the recognizer's results into the dictation target: dictated text is spaced and
    /// capitalized against the text around the insertion point and inserted through the handler
    /// the application monitor picked; a spoken editing command runs on that handler.
    /// </summary>
    public class DictationControl
    {
        /// <summary>
        /// Each command phrase is registered as a grammar field whose id is this prefix plus the
        /// phrase, e.g. "DD.Command.select all". A result whose field id starts with the prefix is
        /// therefore a command.
        /// </summary>
        public const string CommandFieldIdPrefix = "DD.Command.";
        /// <summary>
        /// Notification id used when inserting a dictation or running a command throws.
        /// </summary>
        public const int NotificationDictationFailed = 100;

        /// <summary>
        /// The editing commands, by what the speaker says.
        /// </summary>
        private static readonly Dictionary<string, Action<IApplicationTextField>> Commands = new Dictionary<string, Action<IApplicationTextField>>
        {
            { "select all", app => app.SelectAll() },
            { "unselect that", app => app.UnselectText() },
            { "select next word", app => app.SelectNextWord(1) },
            { "select previous word", app => app.SelectPreviousWord(1) },
            { "select sentence", app => app.SelectCurrentSentence() },
            { "select paragraph", app => app.SelectCurrentParagraph() },
            { "delete that", app => app.DeleteSelection() },
            { "delete next word", app => app.DeleteNextWord(1) },
            { "delete previous word", app => app.DeletePreviousWord(1) },
            { "delete sentence", app => app.DeleteCurrentSentence() },
            { "undo that", app => app.Undo() },
            { "cut that", app => app.CutSelection() },
            { "copy that", app => app.CopySelection() },
            { "paste that", app => app.PasteSelection() },
            { "cap that", app => app.PropercaseSelection() },
            { "all caps that", app => app.UppercaseSelection() },
            { "no caps that", app => app.LowercaseSelection() },
            { "bold that", app => app.ToggleBoldOnSelection() },
            { "italicize that", app => app.ToggleItalicOnSelection() },
            { "underline that", app => app.ToggleUnderlineOnSelection() },
            { "go to beginning of sentence", app => app.MoveToBeginningOfSentence() },
            { "go to end of sentence", app => app.MoveToEndOfSentence() },
            { "go to top", app => app.MoveToBeginningOfDocument() },
            { "go to bottom", app => app.MoveToEndOfDocument() },
            { "scroll up", app => app.ScrollUp() },
            { "scroll down", app => app.ScrollDown() },
        };

        private readonly ApplicationMonitor appMonitor_;
        /// <summary>
        /// Serializes result handling with the correction dialogs, so the last handler, text and
        /// alternatives are always read and written together.
        /// </summary>
        private readonly object resultLock_ = new object();
        /// <summary>
        /// Read outside the lock on every result.
        /// </summary>
        private volatile bool enabled_;
        private AsyncRecognizer recognizer_;
        private UserSettings userSettings_;
        private string targetControlId_;
        private IApplicationTextField lastApp_;
        /// <summary>
        /// Null until a dictation has been inserted; showCorrectionDialog does nothing until then.
        /// </summary>
        private string lastInsertedText_;
        /// <summary>
        /// Starts empty, so a dialog opened before any dictation offers no alternatives.
        /// </summary>
        private string[] lastAlternatives_ = new string[0];

        public DictationControl(ApplicationMonitor appMonitor)
        {
            appMonitor_ = appMonitor;
        }

        /// <summary>
        /// The window dictated into; zero follows the keyboard focus.
        /// </summary>
        public IntPtr TargetWindow { get; set; }

        public void SetTargetWindow(IntPtr windowHandle, string controlId)
        {
            targetControlId_ = controlId;
            TargetWindow = windowHandle;
        }

        public void SetEnabled(bool enabled)
        {
            Logging.writeLine("DictationControl::SetEnabled " + enabled);
            enabled_ = enabled;
        }

        public void EnableDictationIntoAME(bool enable)
        {
            appMonitor_.DictationIntoAMEEnabled = enable;
        }

        /// <summary>
        /// The dictation editor's text, dictated into while dictation into the editor is on.
        /// </summary>
        public void SetFluencyEditor(ITextControl editorText)
        {
            appMonitor_.FluencyEditor = editorText;
        }

        /// <summary>
        /// Follows the given recognizer's results from now on; nulls (a logout) follow none.
        /// </summary>
        public void setRecognizer(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings)
        {
            // The old recognizer is unsubscribed first, so after a switch or a logout it no longer
            // delivers results here.
            if (recognizer_ != null)
            {
                recognizer_.resultFinalized -= new _IAsyncRecognizerEvents_resultFinalizedEventHandler(recognizer_resultFinalized);
            }
            recognizer_ = recognizer;
            userSettings_ = userSettings;
            if (recognizer_ != null)
            {
                // The new recognizer gets the command phrases before results are followed.
                updateFieldManagers();
                recognizer_.resultFinalized += new _IAsyncRecognizerEvents_resultFinalizedEventHandler(recognizer_resultFinalized);
            }
        }

        /// <summary>
        /// Gives the recognizer the editing commands again, after something else changed its
        /// grammar fields.
        /// </summary>
        public void updateFieldManagers()
        {
            // The field is read once, so the loop and the commit use the same recognizer even if
            // setRecognizer replaces it meanwhile.
            AsyncRecognizer recognizer = recognizer_;
            if (recognizer == null)
            {
                return;
            }
            foreach (string command in Commands.Keys)
            {
                recognizer.AddGrammarField(CommandFieldIdPrefix + command, command);
            }
            // A single commit after all phrases have been added, not one commit per phrase.
            recognizer.commitChangesEagerly();
        }

        private void recognizer_resultFinalized(AsyncRecognizer recognizer, AsyncResult result)
        {
            AsyncResultAlternative alternative = result.GetBestAlternative();
            // Results are dropped while dictation is disabled, when the result has no best
            // alternative, or while the recognizer sleeps.
            if (!enabled_ || alternative == null || recognizer.IsSleeping())
            {
                return;
            }
            lock (resultLock_)
            {
                try
                {
                    // Only the field type "DICTATION" is treated as free text. Any other field is
                    // handled only if its id carries the command prefix; all other results are
                    // ignored.
                    if (alternative.getFieldType() == "DICTATION")
                    {
                        // Recorded before inserting, so a later correction offers this result's
                        // texts. If the insertion throws, these alternatives stay recorded
                        // alongside the previous inserted text.
                        lastAlternatives_ = result.getResultAlternatives().Cast<AsyncResultAlternative>().Select(a => a.getText()).ToArray();
                        InsertResult(GetApplication(), alternative.getText());
                    }
                    else if (alternative.getFieldId().StartsWith(CommandFieldIdPrefix, StringComparison.Ordinal))
                    {
                        Action<IApplicationTextField> command;
                        // Stripping the prefix turns "DD.Command.delete that" into "delete that".
                        // An id that is not in Commands is ignored without a log entry.
                        if (Commands.TryGetValue(alternative.getFieldId().Substring(CommandFieldIdPrefix.Length), out command))
                        {
                            Logging.writeLine("DictationControl: command '" + alternative.getText() + "'");
                            // The handler is resolved anew for each result, so the command acts on
                            // the current target.
                            command(GetApplication());
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is logged and shown to the speaker as an info notification. The
                    // lock is then released, so later results are still handled.
                    Logging.writeLine("DictationControl: dictating '" + alternative.getText() + "' failed", ex);
                    ApplicationMonitor.ShowMessage(NotificationDictationFailed, "Dictation", "Could not dictate into the window: " + ex.Message, ApplicationMonitor.NotificationLevel.Info);
                }
            }
        }

        protected IApplicationTextField GetApplication()
        {
            // With no target window set, the application monitor's dictation window is used.
            AppWindow appWin = TargetWindow != IntPtr.Zero ? new AppWindow(TargetWindow) : appMonitor_.DictationAppWin;
            return appMonitor_.GetApplication(appWin);
        }

        /// <summary>
        /// Inserts dictated text, adjusted to the text around the insertion point as the speaker's
        /// options say, and returns what was inserted.
        /// </summary>
        protected virtual string InsertResult(IApplicationTextField app, string text)
        {
            string left, right;
            // left and right receive the raw context that the adjustment was computed against.
            TextInsertionCriteria criteria = GetInsertionCriteria(app, text, out left, out right);
            string adjustedText = string.Concat(criteria.InsertTextWords.Select(word => word.AdjustedValue));
            Logging.writeLine(String.Format("DictationControl: inserting '{0}' as '{1}' into {2} (target '{3}')", text,
                TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(adjustedText), app, targetControlId_));
            // The handler receives the raw and the adjusted versions of the left context, the text
            // and the right context, together with the word counts used to read the context.
            InsertTextResult inserted = app.InsertText2(left, criteria.LeftContext.AdjustedValue, text, adjustedText,
                right, criteria.RightContext.AdjustedValue,
                DictationTextProcessing.LEFT_CONTEXT_WORD_COUNT, DictationTextProcessing.RIGHT_CONTEXT_WORD_COUNT);
            lastApp_ = app;
            // If the handler reports no inserted text, the adjusted text is recorded instead.
            lastInsertedText_ = inserted.InsertedText ?? adjustedText;
            // Without screen scraping, this virtual left context is all the next dictation is
            // adjusted against, so it is kept up to date here.
            app.VirtualLeftContext = inserted.Context != null ? inserted.Context.Left : lastInsertedText_;
            return lastInsertedText_;
        }

        private TextInsertionCriteria GetInsertionCriteria(IApplicationTextField app, string text, out string left, out string right)
        {
            // Only these two settings are copied onto the handler, and only those the speaker's
            // settings have; with no settings (after a logout) nothing is copied.
            foreach (string property in new[] { PropertyNames.SpacesAfterSentenceEnd, PropertyNames.EnterKeyPressesPerNewParagraph })
            {
                if (userSettings_ != null && userSettings_.hasProperty(property))
                {
                    app.SetProperty(property, userSettings_.getProperty(property));
                }
            }
            // With screen scraping, the words around the caret are read from the window; otherwise
            // the virtual context kept by InsertResult is used.
            left = app.IsScreenScrapingEnabled ? app.GetLeftContext(DictationTextProcessing.LEFT_CONTEXT_WORD_COUNT) : app.VirtualLeftContext;
            right = app.IsScreenScrapingEnabled ? app.GetRightContext(DictationTextProcessing.RIGHT_CONTEXT_WORD_COUNT) : app.VirtualRightContext;
            TextInsertionCriteria criteria = DictationTextProcessing.GetTextInsertionCriteria(text, left, right, new List<int>(), new List<int>());
            // The handler's own switches overwrite the criteria before Adjust runs. Adjust fills
            // each AdjustedValue that the callers concatenate.
            criteria.IsAutoSpacingEnabled = app.IsAutoSpacingEnabled;
            criteria.IsAutoCapitalizationEnabled = app.IsAutoCapitalizationEnabled;
            criteria.NumSpacesAfterSentence = app.NumSpacesAfterSentence;
            criteria.NumNewLinesAfterParagraph = app.NumNewLinesAfterParagraph;
            DictationTextProcessing.Adjust(criteria);
            return criteria;
        }

        /// <summary>
        /// Offers the other alternatives of the last dictation; the one chosen replaces it.
        /// </summary>
        public void showCorrectionDialog()
        {
            // The lock is held while the modal dialog is open, so results that arrive meanwhile
            // wait until it closes.
            lock (resultLock_)
            {
                if (lastApp_ != null && lastInsertedText_ != null)
                {
                    // The trimmed inserted text is what gets selected later. The first recorded
                    // alternative is left out of the list.
                    ShowCorrection(lastApp_, lastInsertedText_.Trim(), lastAlternatives_.Skip(1).ToArray());
                }
            }
        }

        /// <summary>
        /// The same for the text selected in an editor control: the recognizer's alternatives
        /// for it come from its last result.
        /// </summary>
        public void showAmeCorrectionDialog(EvnoRexEditCtrl2Lib.CdsEditorCtrl editorCtrl, AsyncRecognizer rec, UserManager userManager, UserSettings userSettings)
        {
            lock (resultLock_)
            {
                ApplicationAME app = ApplicationAME.GetInstance(editorCtrl);
                string selected = app.GetSelectedText();
                // Every alternative equal to the selection is removed: with "there" selected,
                // "there" is not offered.
                ShowCorrection(app, selected, lastAlternatives_.Where(alternative => alternative != selected).ToArray());
            }
        }

        private void ShowCorrection(IApplicationTextField app, string text, string[] alternatives)
        {
            using (var form = new Form { Text = "Correction", FormBorderStyle = FormBorderStyle.FixedDialog, TopMost = true, Width = 320, Height = 200 })
            {
                var list = new ListBox { Dock = DockStyle.Fill };
                list.Items.AddRange(alternatives);
                // Setting DialogResult on the modal form closes it, so a double-click accepts the
                // item under the cursor.
                list.DoubleClick += (sender, e) => form.DialogResult = DialogResult.OK;
                var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                form.Controls.Add(list);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                // Closing the dialog, or pressing OK with no item selected, leaves the target
                // unchanged.
                if (form.ShowDialog() != DialogResult.OK || list.SelectedItem == null)
                {
                    return;
                }
                string correction = (string)list.SelectedItem;
                // The old text is selected first, so the context read next surrounds it and
                // InsertCorrection replaces it.
                app.SelectText(text);
                string left, right;
                TextInsertionCriteria criteria = GetInsertionCriteria(app, correction, out left, out right);
                app.InsertCorrection(left, criteria.LeftContext.AdjustedValue, correction,
                    string.Concat(criteria.InsertTextWords.Select(word => word.AdjustedValue)), right, criteria.RightContext.AdjustedValue);
            }
        }
    }
}
