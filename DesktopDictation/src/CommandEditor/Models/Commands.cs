/*
 * Holds one group's commands and notifies bindings on change; each command NewCommand creates gets
 * this collection's owner group and the name "New Command".
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DesktopDictation.CommandEditor.Models
{
    public class Commands : ObservableCollection<Command>
    {
        private Group _owner;
        public Group Owner
        {
            get { return _owner; }
        }

        public void RemoveCommand(Command c)
        {
            this.Remove(c);
        }

        public Commands(Group owner)
        {
            _owner = owner;
        }

        public void NewCommand()
        {
            this.Add(new Command(_owner) { CommandName = "New Command" });
        }
    }
}
