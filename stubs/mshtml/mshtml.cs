// Stand-in for the MSHTML interop assembly, which no package serves: the document, window, element
// and text-range declarations that the HTML editor target calls. They are dispatch interfaces, so
// each call is bound by name through IDispatch on the browser's objects.
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport, Guid("332C4425-26CB-11D0-B483-00C04FD90119"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLDocument2
    {
        IHTMLElement body { get; }
        IHTMLElement activeElement { get; }
        IHTMLSelectionObject selection { get; }
        IHTMLWindow2 parentWindow { get; }
        string readyState { get; }
        string url { get; }
        string title { get; }
        bool execCommand(string cmdID, bool showUI, object value);
    }

    /// <summary>
    /// The library's IHTMLWindow2 declares many members, such as document, alert and navigate; this
    /// one declares none, so nothing can be called on the window through this type.
    /// </summary>
    [ComImport, Guid("332C4427-26CB-11D0-B483-00C04FD90119"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLWindow2
    {
    }

    /// <summary>
    /// Likewise, the library's IHTMLElement has many members, while this one declares only
    /// isTextEdit.
    /// </summary>
    [ComImport, Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLElement
    {
        bool isTextEdit { get; }
    }

    [ComImport, Guid("3050F434-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLElement2
    {
        int scrollTop { get; set; }
        int scrollHeight { get; }
        int clientHeight { get; }
    }

    [ComImport, Guid("3050F25A-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLSelectionObject
    {
        object createRange();
    }

    [ComImport, Guid("3050F1D8-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLBodyElement
    {
        IHTMLTxtRange createTextRange();
    }

    [ComImport, Guid("3050F2A6-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLInputTextElement
    {
        IHTMLTxtRange createTextRange();
    }

    [ComImport, Guid("3050F2AA-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLTextAreaElement
    {
        IHTMLTxtRange createTextRange();
    }

    [ComImport, Guid("3050F220-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLTxtRange
    {
        string text { get; set; }
        IHTMLTxtRange duplicate();
        bool inRange(IHTMLTxtRange range);
        void scrollIntoView(bool fStart);
        void collapse(bool Start);
        bool expand(string Unit);
        int move(string Unit, int Count);
        int moveStart(string Unit, int Count);
        int moveEnd(string Unit, int Count);
        void select();
        void setEndPoint(string how, IHTMLTxtRange SourceRange);
        int compareEndPoints(string how, IHTMLTxtRange SourceRange);
        bool findText(string String, int count, int Flags);
        bool queryCommandSupported(string cmdID);
        bool queryCommandEnabled(string cmdID);
        bool execCommand(string cmdID, bool showUI, object value);
    }
}
