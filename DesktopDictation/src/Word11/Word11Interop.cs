using System.Collections;
using System.Runtime.InteropServices;

namespace DesktopDictation.Word11.Interop
{
    // The parts of the Word object model the Word target drives. They are dispatch interfaces, so
    // each call is bound by name through IDispatch on Word's objects.

    public enum WdCollapseDirection
    {
        wdCollapseEnd = 0,
        wdCollapseStart = 1
    }

    public enum WdUnits
    {
        wdCharacter = 1,
        wdWord = 2,
        wdSentence = 3,
        wdParagraph = 4
    }

    public enum WdUnderline
    {
        wdUnderlineNone = 0,
        wdUnderlineSingle = 1
    }

    public enum WdConstants
    {
        wdToggle = 9999998
    }

    public enum WdProtectionType
    {
        wdNoProtection = -1,
        wdAllowOnlyRevisions = 0,
        wdAllowOnlyComments = 1,
        wdAllowOnlyFormFields = 2
    }

    public enum WdFieldType
    {
        wdFieldFormTextInput = 70
    }

    [ComImport, Guid("00020962-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Window
    {
        Selection Selection { get; }
        Document Document { get; }
        void LargeScroll(ref object Down, ref object Up, ref object ToRight, ref object ToLeft);
        void ScrollIntoView(object obj, ref object Start);
    }

    [ComImport, Guid("0002096B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Document
    {
        Range Content { get; }
        WdProtectionType ProtectionType { get; }
        Range Range(ref object Start, ref object End);
        bool Undo(ref object Times);
        void Select();
    }

    [ComImport, Guid("00020975-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Selection
    {
        string Text { get; set; }
        int Start { get; set; }
        int End { get; set; }
        Range Range { get; }
        Font Font { get; set; }
        Sections Sections { get; }
        FormFields FormFields { get; }
        void Collapse(ref object Direction);
        int Move(ref object Unit, ref object Count);
        int MoveEnd(ref object Unit, ref object Count);
        void Select();
        void Copy();
        void Cut();
        void Paste();
        int Delete(ref object Unit, ref object Count);
    }

    [ComImport, Guid("0002095E-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Range
    {
        string Text { get; set; }
        int Start { get; set; }
        int End { get; set; }
        Range Duplicate { get; }
        int Bold { get; set; }
        int Italic { get; set; }
        WdUnderline Underline { get; set; }
        FormFields FormFields { get; }
        void Collapse(ref object Direction);
        int Move(ref object Unit, ref object Count);
        int MoveStart(ref object Unit, ref object Count);
        int MoveEnd(ref object Unit, ref object Count);
        int Expand(ref object Unit);
        void Select();
        bool InRange(Range Range);
    }

    [ComImport, Guid("00020952-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Font
    {
        int Bold { get; set; }
        int Italic { get; set; }
        WdUnderline Underline { get; set; }
    }

    [ComImport, Guid("0002095A-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Sections : IEnumerable
    {
        Section this[int Index] { get; }
    }

    [ComImport, Guid("00020959-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Section
    {
        Range Range { get; }
    }

    [ComImport, Guid("00020929-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface FormFields : IEnumerable
    {
        int Count { get; }
    }

    [ComImport, Guid("00020928-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface FormField
    {
        Range Range { get; }
        WdFieldType Type { get; }
    }
}
