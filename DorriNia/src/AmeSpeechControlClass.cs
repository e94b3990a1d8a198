/*
 * Exposes a creatable COM class to managed code. Every method and event accessor is an extern
 * InternalCall, so the runtime forwards each call to the underlying COM object and no managed code
 * runs here. Strings are marshaled as BSTRs, and object parameters as COM interface or IDispatch
 * pointers. The four events come from the COM source interface named in ComSourceInterfaces, and
 * the class holds no state of its own.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DorriNia
{
    /// <summary>
    /// The Guid is the class identifier the runtime uses to create the COM object. The string in
    /// ComSourceInterfaces is a null-delimited list that ends with a double null. ClassInterface
    /// None means members are reached only through the implemented interfaces.
    /// </summary>
    [ComImport]
    [Guid("D61A35BC-1648-4116-80DA-06E67C12180E")]
    [ComSourceInterfaces("DorriNia._IAmeSpeechControlEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class AmeSpeechControlClass : IAmeSpeechControl, AmeSpeechControl, _IAmeSpeechControlEvents_Event
    {
        /// <summary>
        /// Each DispId must equal the dispatch ID of the COM member, because late-bound calls are
        /// routed by these numbers. The recognizer goes across as an interface pointer, while the
        /// editor control is passed as an IDispatch pointer.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void connect([In] [MarshalAs(UnmanagedType.Interface)] AsyncRecognizer rec, [In] [MarshalAs(UnmanagedType.IDispatch)] object cdsEditorCtrlDisp);

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void disconnect();

        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void updateScreenContentGrammar();

        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void execCommand([In] [MarshalAs(UnmanagedType.BStr)] string @string);

        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void setProperty([In] [MarshalAs(UnmanagedType.BStr)] string propName, [In] [MarshalAs(UnmanagedType.BStr)] string propValue);

        /// <summary>
        /// The result comes back from COM as a BSTR and is converted to a managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getProperty([In] [MarshalAs(UnmanagedType.BStr)] string propName);

        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void insertDictatedTextWithTimestamps([In] [MarshalAs(UnmanagedType.Interface)] AsyncResult result, [In] int startTime);

        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void insertNormalWithTimestamps([In] [MarshalAs(UnmanagedType.BStr)] string xmlString, [In] [MarshalAs(UnmanagedType.Interface)] AsyncResult result, [In] int startTime);

        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void finalizeDocument();

        [DispId(24)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void initializeDocument([In] [MarshalAs(UnmanagedType.BStr)] string documentName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(28)]
        public virtual extern void UpdateCaretPositionAfter([MarshalAs(UnmanagedType.Interface)] AsyncResult result);
        /// <summary>
        /// The event accessors are extern too. The runtime attaches handlers through the COM source
        /// interface, so a handler runs only when the COM object raises the matching event.
        /// </summary>
        public virtual extern event _IAmeSpeechControlEvents_commandExecutedEventHandler commandExecuted;
        public virtual extern event _IAmeSpeechControlEvents_commandFailedEventHandler commandFailed;
        public virtual extern event _IAmeSpeechControlEvents_textDictated_deprecatedEventHandler textDictated_deprecated;
        public virtual extern event _IAmeSpeechControlEvents_performCorrectionEventHandler performCorrection;
    }
}
