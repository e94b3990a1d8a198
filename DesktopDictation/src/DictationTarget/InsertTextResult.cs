/*
 * Pairs inserted text with a Context, both starting empty rather than null.
 */
namespace DesktopDictation.DictationTarget {
    public class InsertTextResult {
        public string InsertedText;
        public Context Context;
        public InsertTextResult() {
            Context = new Context();
            InsertedText = string.Empty;
        }
    }
}
