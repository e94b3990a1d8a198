/*
 * Holds the text around a caret as four strings: left and right context, the current selection,
 * and the text that can be selected.
 */
namespace DesktopDictation.DictationTarget {
    public class Context {
        public string Left;
        public string Right;
        public string Selected;
        public string Selectable;

        /// <summary>
        /// Sets all four fields to empty, so a new instance never holds null.
        /// </summary>
        public Context() : this(string.Empty, string.Empty, string.Empty, string.Empty) {
        }

        public Context(string left, string right, string selected, string selectable) {
            Left = left;
            Right = right;
            Selected = selected;
            Selectable = selectable;
        }
    }
}
