/*
 * Declares managed interop types for a COM type library: a point struct laid out like its native
 * form, two dispatch event interfaces whose methods the native side invokes by DispId, a delegate
 * matching each event method, and a creatable coclass whose extern methods the runtime forwards to
 * the native object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace EvnoRexEditCtrl2Lib {
    /// <summary>
    /// Sequential layout with 4-byte packing puts the two ints at offsets 0 and 4, eight bytes in
    /// all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct tagPOINT {
        public int x;
        public int y;
    }

    /// <summary>
    /// Calls arrive through IDispatch::Invoke, so each method's DispId, not its position, must
    /// match the type library.
    /// </summary>
    [ComImport]
    [Guid("AAAA0DA1-0CF1-491B-B64A-DFC7E4CF156E")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _ISpellCheckerPluginEvents {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void SpellCheckToken([In, MarshalAs(UnmanagedType.Interface)] ITextRange token);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void OnIgnoreAll([In, MarshalAs(UnmanagedType.Interface)] ITextRange token);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void OnAddToDictionary([In, MarshalAs(UnmanagedType.Interface)] ITextRange token);
    }

    /// <summary>
    /// Each delegate repeats one event method's parameters; ComVisible(false) keeps these delegates
    /// out of COM.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ISpellCheckerPluginEvents_SpellCheckTokenEventHandler([In, MarshalAs(UnmanagedType.Interface)] ITextRange token);

    [ComVisible(false)]
    public delegate void _ISpellCheckerPluginEvents_OnIgnoreAllEventHandler([In, MarshalAs(UnmanagedType.Interface)] ITextRange token);

    [ComVisible(false)]
    public delegate void _ISpellCheckerPluginEvents_OnAddToDictionaryEventHandler([In, MarshalAs(UnmanagedType.Interface)] ITextRange token);

    [ComImport]
    [Guid("AAAA0DA1-6E4B-43CD-917D-1CA51ACD24C5")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IWavSegmentDecoderEvents {
        /// <summary>
        /// Both offsets are 32-bit ints, so values above int.MaxValue cannot be passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void requestAudioBytes([In] int startByte, [In] int endByte);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void onAudioDecoded([In] int startTimeInMs, [In] int endTimeInMs);
    }

    [ComVisible(false)]
    public delegate void _IWavSegmentDecoderEvents_requestAudioBytesEventHandler([In] int startByte, [In] int endByte);

    [ComVisible(false)]
    public delegate void _IWavSegmentDecoderEvents_onAudioDecodedEventHandler([In] int startTimeInMs, [In] int endTimeInMs);

    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated, so COM clients reach this
    /// object only through the interfaces it lists; FCanCreate allows creating it with new, which
    /// activates the COM class with this Guid.
    /// </summary>
    [ComImport]
    [Guid("E8C614E7-8070-417B-8FDA-83C1B62FF118")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class alertClass : IAlert, alert {
        /// <summary>
        /// These extern methods have no managed body, and the runtime routes each call to the COM
        /// object; strings cross as BSTRs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void SetLevel([In, MarshalAs(UnmanagedType.BStr)] string text);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void SetName([In, MarshalAs(UnmanagedType.BStr)] string text);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void SetType([In, MarshalAs(UnmanagedType.BStr)] string text);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void SetHtmlMessage([In, MarshalAs(UnmanagedType.BStr)] string text);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(5)]
        public virtual extern string GetName();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(6)]
        public virtual extern string GetLevel();
        /// <summary>
        /// This hides Object.GetType, so through an alertClass reference it returns the native
        /// string rather than a System.Type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(7)]
        public virtual extern string GetType();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(8)]
        public virtual extern string GetHtmlMessage();
    }
}
