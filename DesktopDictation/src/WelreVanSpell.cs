using EvnoRexEditCtrl2Lib;

namespace DesktopDictation
{
    /// <summary>
    /// Spell checking for a host's editor control: the control hands its words to the
    /// implementation named WelreVanSpell, which is this one.
    /// </summary>
    public class WelreVanSpell
    {
        private static readonly WelreVanSpell singleton_ = new WelreVanSpell();

        public static WelreVanSpell getSingleton()
        {
            return singleton_;
        }

        /// <summary>
        /// The editor control whose words are checked.
        /// </summary>
        public ICdsEditorCtrl EditorCtrl { get; private set; }

        public void setCdsEditorCtrl(ICdsEditorCtrl editorCtrl)
        {
            Logging.writeLine("WelreVanSpell: spell checking an editor control");
            EditorCtrl = editorCtrl;
        }
    }
}
