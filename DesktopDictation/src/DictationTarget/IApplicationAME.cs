using EvnoRexEditCtrl2Lib;

namespace DesktopDictation.DictationTarget {
    public interface IApplicationAME : IApplicationTextField {
        /// <summary>
        /// The COM editor control behind this text field, from EvnoRexEditCtrl2Lib.
        /// </summary>
        ICdsEditorCtrl EditorCtrl { get; }
        bool IsFluencyEditor { get; }
    }
}
