/*
 * Wraps the 64-bit Java Access Bridge and the structs that its info calls fill. Windows_run starts
 * the bridge. Focus callbacks are registered through the set…FP calls, and isJavaWindow and
 * getAccessibleContextWithFocus turn a window handle into a VM id and a context handle. The text
 * and selection calls read into memory laid out as the structs below, and selectTextRange sets the
 * selection. Each handle obtained is handed back with releaseJavaObject.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DesktopDictation
{
    /// <summary>
    /// The Java Access Bridge calls the Java target uses: focus notifications from Java windows,
    /// and the text, caret and selection of the focused accessible context. Contexts are 64-bit
    /// Java object handles; info structures are filled into memory the caller allocates.
    /// </summary>
    public static class AccessBridgeWrapper
    {
        /// <summary>
        /// The 64-bit bridge library, whose Java object handles are 64 bits wide, which is why
        /// every context, event and info address below is a long.
        /// </summary>
        private const string AccessBridgeDll = "WindowsAccessBridge-64.dll";

        /// <summary>
        /// The bridge holds only a raw function pointer, so the caller must keep each delegate
        /// instance reachable for as long as it stays registered, or the garbage collector may free
        /// it while Java still calls it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void FocusGainedDelegate(int vmID, long jevent, long ac);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void FocusLostDelegate(int vmID, long jevent, long ac);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void JavaShutDownDelegate(int vmID);

        /// <summary>
        /// Starts the bridge in this process; the other calls here depend on it having run.
        /// </summary>
        [DllImport(AccessBridgeDll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void Windows_run();
        [DllImport(AccessBridgeDll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void setFocusGainedFP(FocusGainedDelegate fp);
        [DllImport(AccessBridgeDll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void setFocusLostFP(FocusLostDelegate fp);
        [DllImport(AccessBridgeDll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void setJavaShutdownFP(JavaShutDownDelegate fp);
        [DllImport(AccessBridgeDll, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool isJavaWindow(IntPtr hwnd);
        /// <summary>
        /// On success fills vmID and ac, the pair that every later call takes; the context handle
        /// is then owned by the caller until passed to releaseJavaObject.
        /// </summary>
        [DllImport(AccessBridgeDll, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool getAccessibleContextWithFocus(IntPtr hwnd, ref int vmID, ref long ac);
        /// <summary>
        /// info is the address of caller memory at least as large as AccessibleContextInfo, which
        /// the bridge writes in that struct's layout.
        /// </summary>
        [DllImport(AccessBridgeDll, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool getAccessibleContextInfo(int vmID, long ac, long info);
        /// <summary>
        /// x and y are a point whose character index comes back as indexAtPoint; the caret and
        /// character count do not depend on it.
        /// </summary>
        [DllImport(AccessBridgeDll, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool getAccessibleTextInfo(int vmID, long ac, long info, int x, int y);
        /// <summary>
        /// index is the character position whose letter, word and sentence fill
        /// AccessibleTextItemsInfo.
        /// </summary>
        [DllImport(AccessBridgeDll, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool getAccessibleTextItems(int vmID, long ac, long info, int index);
        [DllImport(AccessBridgeDll, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool getAccessibleTextSelectionInfo(int vmID, long ac, long info);
        /// <summary>
        /// CharSet.Unicode marshals the StringBuilder as a UTF-16 buffer; len gives its size in
        /// characters, so it should not exceed the builder's capacity.
        /// </summary>
        [DllImport(AccessBridgeDll, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern bool getAccessibleTextRange(int vmID, long ac, int start, int end, StringBuilder text, int len);
        [DllImport(AccessBridgeDll, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool selectTextRange(int vmID, long ac, int startIndex, int endIndex);
        /// <summary>
        /// Frees the Java-side object behind a handle; a handle must not be used after this.
        /// </summary>
        [DllImport(AccessBridgeDll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void releaseJavaObject(int vmID, long javaObject);
    }

    /// <summary>
    /// Field order, types and inline string sizes must match the bridge's native struct exactly.
    /// With CharSet.Unicode each ByValTStr is an inline array of SizeConst UTF-16 characters, so
    /// name alone takes 2048 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct AccessibleContextInfo
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)] public string name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)] public string description;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string role;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string role_en_US;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string states;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string states_en_US;
        public int indexInParent;
        public int childrenCount;
        public int x;
        public int y;
        public int width;
        public int height;
        public int accessibleComponent;
        public int accessibleAction;
        public int accessibleSelection;
        public int accessibleText;
        public int accessibleInterfaces;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct AccessibleTextInfo
    {
        /// <summary>
        /// caretIndex and indexAtPoint are character offsets into the charCount characters of the
        /// context's text.
        /// </summary>
        public int charCount;
        public int caretIndex;
        public int indexAtPoint;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct AccessibleTextItemsInfo
    {
        /// <summary>
        /// A single UTF-16 unit, because the struct marshals with CharSet.Unicode.
        /// </summary>
        public char letter;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string word;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)] public string sentence;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct AccessibleTextSelectionInfo
    {
        /// <summary>
        /// Character offsets of the selection's ends, next to the selected text itself, which is
        /// cut off at 1024 characters.
        /// </summary>
        public int selectionStartIndex;
        public int selectionEndIndex;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)] public string selectedText;
    }
}
