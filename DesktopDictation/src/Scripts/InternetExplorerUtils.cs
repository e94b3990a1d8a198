/*
 * COM-visible helper that returns the IHTMLDocument2 which MsHtml.GetDocument finds for the focus
 * window handle given at construction. COM creation needs the public parameterless constructor,
 * which passes zero for both handles.
 */
using System.Runtime.InteropServices;
using mshtml;

namespace DesktopDictation.Scripts
{
    [ComVisible(true)]
    public class InternetExplorerUtils {
        public InternetExplorerUtils() : this(System.IntPtr.Zero, System.IntPtr.Zero) {
        }

        public InternetExplorerUtils(System.IntPtr topWindowHandle, System.IntPtr focusWindowHandle) {
            _topWindowHandle = topWindowHandle;
            _focusWindowHandle = focusWindowHandle;
        }

        public IHTMLDocument2 GetDocument() {
            IHTMLDocument2 doc = DesktopDictation.DictationTarget.MsHtml.GetDocument(_focusWindowHandle);
            return doc;
        }
        private System.IntPtr _topWindowHandle;
        private System.IntPtr _focusWindowHandle;
    }
}
