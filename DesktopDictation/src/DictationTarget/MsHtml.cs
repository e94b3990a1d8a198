using System;
using mshtml;

namespace DesktopDictation.DictationTarget
{
    /// <summary>
    /// Reaches the HTML document shown in an "Internet Explorer_Server" window, and the editable
    /// text that has the focus in it. All calls must run on the browser's STA thread.
    /// </summary>
    public static class MsHtml
    {
        private const uint SMTO_ABORTIFHUNG = 0x0002;
        private const uint GetObjectTimeoutMs = 1000;

        /// <summary>
        /// The focused editable element of a document (a text box, a text area or an editable
        /// body) and text ranges over it.
        /// </summary>
        public class ActiveText
        {
            private readonly Func<IHTMLTxtRange> _createTextRange;

            public ActiveText(IHTMLDocument2 document, IHTMLElement2 el2, Func<IHTMLTxtRange> createTextRange)
            {
                Document = document;
                El2 = el2;
                _createTextRange = createTextRange;
            }

            public IHTMLDocument2 Document { get; private set; }
            public IHTMLElement2 El2 { get; private set; }

            /// <summary>
            /// A range over all of the element's text.
            /// </summary>
            public IHTMLTxtRange CreateTextRange()
            {
                return _createTextRange();
            }

            /// <summary>
            /// A range over the document's selection, or at the caret when nothing is selected.
            /// </summary>
            public IHTMLTxtRange CreateSelectedTextRange()
            {
                return Document.selection.createRange() as IHTMLTxtRange;
            }
        }

        /// <summary>
        /// Asks the window for its document with WM_HTML_GETOBJECT; null when it gives none.
        /// </summary>
        public static IHTMLDocument2 GetDocument(IntPtr hwnd)
        {
            uint message = User32.RegisterWindowMessage("WM_HTML_GETOBJECT");
            UIntPtr result;
            User32.SendMessageTimeout(hwnd, message, IntPtr.Zero, IntPtr.Zero, SMTO_ABORTIFHUNG, GetObjectTimeoutMs, out result);
            if (result == UIntPtr.Zero)
            {
                return null;
            }
            return Oleacc.ObjectFromLresult(result, typeof(IHTMLDocument2).GUID, IntPtr.Zero) as IHTMLDocument2;
        }

        public static bool IsComplete(IHTMLDocument2 document)
        {
            return document != null && document.readyState == "complete";
        }

        public static void LogDocumentInfo(IHTMLDocument2 document)
        {
            Logging.writeLine(string.Format("MsHtml: document '{0}' at {1}, {2}", document.title, document.url, document.readyState));
        }

        /// <summary>
        /// The focused text box or text area, or the body when the document is being edited;
        /// null when the focus is on nothing editable.
        /// </summary>
        public static ActiveText GetActiveText(IHTMLDocument2 document)
        {
            IHTMLElement active = document.activeElement;
            var input = active as IHTMLInputTextElement;
            if (input != null)
            {
                return new ActiveText(document, (IHTMLElement2)active, input.createTextRange);
            }
            var textArea = active as IHTMLTextAreaElement;
            if (textArea != null)
            {
                return new ActiveText(document, (IHTMLElement2)active, textArea.createTextRange);
            }
            var body = document.body as IHTMLBodyElement;
            if (body != null && document.body.isTextEdit)
            {
                return new ActiveText(document, (IHTMLElement2)document.body, body.createTextRange);
            }
            return null;
        }
    }
}
