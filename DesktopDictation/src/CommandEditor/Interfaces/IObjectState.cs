/*
 * Tracks whether an object was newly created and whether it has unsaved changes.
 */
using System;

namespace DesktopDictation.CommandEditor.Interfaces
{
    public interface IObjectState
    {
        Boolean isNew
        {
            get;
            set;
        }

        Boolean isDirty
        {
            get;
            set;
        }

    }
}
