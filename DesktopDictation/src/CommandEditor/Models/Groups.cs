/*
 * Holds the editor's command groups and converts them to and from the macro groups stored in the
 * user's settings. LoadGroups reads the user's macros and the inherited macros and passes both to
 * MacroGroup.shadowMacroLayers. It then builds one Group per user macro group with one Command per
 * macro, and makes sure two default groups exist. PushChanges walks the same tree the other way,
 * turning each command's steps into an ActionSequence, writing the list back with
 * MacroSerialization.setMacros and handing the settings to the user manager's save. Group names
 * are compared exactly and case-sensitively.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DesktopDictation.CommandEditor.Models;
using System;
using DesktopDictation.Macros;
using DesktopDictation.WPF.Notifications;

namespace DesktopDictation.CommandEditor.Models
{
    /// <summary>
    /// Groups is the main structure object.  A collection holding all groups
    /// </summary>
    public class Groups : ObservableCollection<Group>
    {

       
        /// <summary>
        /// The constructor is private, so instances come only from LoadGroups.
        /// </summary>
        Groups()
        {
        }

        public void PushChanges(AmccProperties props)
        {

            List<MacroGroup> _macroGroups = new List<MacroGroup>();
            foreach (Group g in this)
            {
                MacroGroup macroGroup = new MacroGroup();
                macroGroup.displayForm = g.GroupName;
                macroGroup.macros = new List<Macro>();

                foreach (Command c in g.Commands)
                {
                    Macro macro = new Macro();
                    macro.displayForm = c.CommandName;

                    ActionSequence actionSequence = new ActionSequence();


                    // Step types are matched by exact runtime type, so a step of any other type,
                    // including a subclass of these three, adds nothing to the sequence.
                    foreach (CommandStep s in c.Steps)
                    {
                        if (s.Action.GetType() == typeof(ActionWordMacro))
                        {
                            ActionWordMacro macroWord = new ActionWordMacro();

                            // The text value's RTF form is compressed and stored as rich-text
                            // serialized data.
                            String compressedString = CompresssionUtils.compress(((DesktopDictation.CommandEditor.ActionValues.TextActionValue)s.ActionValue).RTFText);
                            macroWord.setSerializedData(compressedString, ActionWordMacro.SerializationMethod.RichText);

                            macro.action = macroWord;
                            //Was ActionWordMacro so add to actionSequence collection
                            actionSequence.actions.Add(macroWord);
                        }
                        if (s.Action.GetType() == typeof(ActionPressKeys))
                        {
                            ActionPressKeys macroKeyPress = new ActionPressKeys();
                            macroKeyPress.keys = new List<System.Windows.Forms.Keys>();

                            // Each virtual key is copied out as a Windows Forms key, in the same
                            // order.
                            foreach (DesktopDictation.CommandEditor.Models.VirtualKey v in ((DesktopDictation.CommandEditor.ActionValues.KeyPressActionValue)s.ActionValue).VKeys)
                            {
                                macroKeyPress.keys.Add(v.Keys);
                            }
                            actionSequence.actions.Add(macroKeyPress);

                        }
                        if (s.Action.GetType() == typeof(ActionWait))
                        {
                            ActionWait macroWait = new ActionWait();
                            // A delay that does not parse as an integer leaves timeInMs at 0; for
                            // example, "250" gives 250 ms and "abc" gives 0.
                            Int32.TryParse(((DesktopDictation.CommandEditor.ActionValue.DelayActionValue)s.ActionValue).Delay, out macroWait.timeInMs);
                            actionSequence.actions.Add(macroWait);

                        }

                    }

                    // The macro's action is the whole sequence, even when it has a single step.
                    macro.action = actionSequence;
                    macroGroup.macros.Add(macro);

                }

                _macroGroups.Add(macroGroup);
            }

            // The settings object is updated in memory before it is handed to the user manager's
            // save.
            MacroSerialization.setMacros(props.UserSettings, _macroGroups);
            props.UserManager.asyncSaveSettings(props.UserSettings);
        }


        ///<summary>
        /// Add a new group object to the main groups collection
        ///</summary>
        public bool AddNewGroup(Group g) {

            // The comparison is exact and case-sensitive, so "Work" and "work" count as different
            // groups.
            foreach (Group group in this) {
                if (group.GroupName == g.GroupName) {
                    Notifications.ShowError("Unable to add Group.  Group name already exists.");
                    return false;
                }
            }

            this.Add(g);
            return true;
        }


        /// <summary>
        /// LoadGroups from the MacroSerialization object
        /// </summary>
        /// <returns></returns>
        public static Groups LoadGroups(AmccProperties _props)
        {
            Groups grps = new Groups();
            List<MacroGroup> _macroGroups = MacroSerialization.getMacros(_props.UserSettings);
            List<MacroGroup> _inheritedMacroGroups = MacroSerialization.getInheritedMacros(_props.UserSettings,_props.UserManager);
            // Only _macroGroups is read afterwards, so whatever shadowMacroLayers contributes must
            // arrive through that list.
            MacroGroup.shadowMacroLayers(_inheritedMacroGroups, _macroGroups);
            foreach (MacroGroup macroGroup in _macroGroups)
            {
                Group g = new Group(macroGroup.displayForm);
                // The group's command list is emptied before the stored macros are added.
                g.Commands.Clear();
                foreach (Macro m in macroGroup.macros)
                {

                    Command c = new Command(g,m.action);
                    c.CommandName = m.displayForm;
                    g.Commands.Add(c);
                }
                grps.Add(g);
            }


            // Missing default groups are appended at the end, so saved groups keep their stored
            // order ahead of them.
            bool found = false;
            foreach (Group group in grps) {
                if (group.GroupName == "My Text Snippets") found = true;
            }
            if(!found) {
                Group g = new Group("My Text Snippets");
                grps.Add(g);
            }

            found = false;
            foreach (Group group in grps)
            {
                if (group.GroupName == "My Commands") found = true;
            }
            if (!found)
            {
                Group g = new Group("My Commands");
                grps.Add(g);
            }

            return grps;
        }

        /// <summary>
        /// Uses the same exact, case-sensitive name match as AddNewGroup, but shows no error
        /// message.
        /// </summary>
        internal bool GroupNameExists(string p) {
            foreach (Group g in this) {
                if (g.GroupName == p) return true;
            }

            return false;
        }
    }
}
