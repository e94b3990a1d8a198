/*
 * Wraps a macro action for the command editor by sorting it into a step type and building an
 * editor-side IFDAction value from it. The constructor branches on the action's runtime type. Key
 * presses add each key as a VirtualKey, waits copy their millisecond delay as text, and word
 * macros decompress their serialized data into plain text. Failed actions are only tagged as
 * Script. An action of any other type, or null, keeps the default step type, which is TextSnippet
 * because it is the first enum member, and leaves Action and ActionValue null.
 */
namespace DesktopDictation.CommandEditor.Models
{
    using DesktopDictation.CommandEditor.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using DesktopDictation.CommandEditor.ActionValue;
    using DesktopDictation.CommandEditor.ActionValues;

    public class CommandStep
    {
        public enum CommandStepType
        {
            TextSnippet,
            Script,
            Delay,
            KeyPressSim
        }

        /// <summary>
        /// Set only by the constructor, because StepType has no setter.
        /// </summary>
        private CommandStepType _stepType;
        private DesktopDictation.Macros.Action _action;
        private IFDAction _actionValue;

        public DesktopDictation.Macros.Action Action 
        { 
            get { return _action; }
            set { _action = value; }
        }

        public CommandStepType StepType
        {
            get { return _stepType; }
        }
        public CommandStep(DesktopDictation.Macros.Action act)
        {
            // The is test is false for null, so a null action matches none of the branches.
            if (act is DesktopDictation.Macros.ActionPressKeys)
            {
                _stepType = CommandStepType.KeyPressSim;
                _actionValue = new KeyPressActionValue();
                if (act != null)
                {
                    var keypress = act as DesktopDictation.Macros.ActionPressKeys;
                    // When keys is null, the step gets a new ActionPressKeys and an empty
                    // KeyPressActionValue.
                    if (keypress.keys != null)
                    {
                        _action = act.cloneDeep();
                        // Keys are added to the value object in the order they appear in the
                        // source action.
                        foreach (Keys key in keypress.keys)
                        {
                            StringWriter sw = new StringWriter();
                            sw.Write(key);
                            string newKey = sw.ToString().Trim();
                            List<string> keysInString = newKey.Split(',').ToList();
                            ((KeyPressActionValue)_actionValue).AddKey(new VirtualKey(key));
                        }
                    }
                    else
                    {
                        _action = new DesktopDictation.Macros.ActionPressKeys();
                    }
                }
            }
            else if (act is DesktopDictation.Macros.ActionWait)
            {
                _stepType = CommandStepType.Delay;
                _actionValue = new DelayActionValue();
                // Action holds the result of cloneDeep on the source action, not the source
                // reference itself.
                _action = act.cloneDeep();
                ((DelayActionValue)_actionValue).Delay = ((DesktopDictation.Macros.ActionWait)act).timeInMs.ToString();
            }
            else if (act is DesktopDictation.Macros.ActionFailed)
            {
                // Only the step type is set here, so Action and ActionValue stay null for failed
                // actions.
                _stepType = CommandStepType.Script;
            }
            else if (act is DesktopDictation.Macros.ActionWordMacro)
            {
                _stepType = CommandStepType.TextSnippet;
                _actionValue = new TextActionValue();
                _action = act.cloneDeep();

                // Decompression happens only for non-empty serialized data; otherwise the
                // TextActionValue keeps its default Text.
                if (((DesktopDictation.Macros.ActionWordMacro)act).getSerializedMacroData() != null && ((DesktopDictation.Macros.ActionWordMacro)act).getSerializedMacroData().Length > 0)
                {
                    var plainText = CompresssionUtils.deCompress(((DesktopDictation.Macros.ActionWordMacro)act).getSerializedMacroData());
                    // Text containing the "rtf1" marker is treated as RTF and reduced to plain
                    // text before it is stored.
                    if (plainText.Contains("rtf1"))
                        plainText = CompresssionUtils.convertRtfToPlainText(plainText);

                    ((TextActionValue)_actionValue).Text = plainText;
                }
            }
        }

        public IFDAction ActionValue 
        {
            get { return _actionValue; }
            set { _actionValue = value;}
        }
    }
}
