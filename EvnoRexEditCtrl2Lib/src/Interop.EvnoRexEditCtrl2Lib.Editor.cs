/*
 * Declares managed views of the editor's COM types so .NET code can drive it. The control hands
 * out a selection range, a document and an audio player. A range yields two text pointers, and the
 * document groups edits into undo units. Every member is marked InternalCall, so the runtime
 * forwards each call to the COM object instead of running managed code; DispIds serve late-bound
 * callers. Strings cross as BSTRs, objects as VARIANTs and interfaces as interface pointers that
 * come back wrapped in runtime callable wrappers.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace EvnoRexEditCtrl2Lib {
    /// <summary>
    /// An alert shown by the editor: level, name, type and an HTML message.
    /// </summary>
    [ComImport]
    [Guid("3720FE36-6646-4C91-A790-054DCD9FFAF7")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAlert {
        /// <summary>
        /// The marshaller turns the managed string into a BSTR for the call and releases that BSTR
        /// once the call returns, so the control must copy any text it keeps.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void SetLevel([In, MarshalAs(UnmanagedType.BStr)] string text);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void SetName([In, MarshalAs(UnmanagedType.BStr)] string text);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void SetType([In, MarshalAs(UnmanagedType.BStr)] string text);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void SetHtmlMessage([In, MarshalAs(UnmanagedType.BStr)] string text);
        /// <summary>
        /// The returned BSTR is copied into a managed string and then freed by the marshaller, so
        /// callers never release anything themselves.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(5)]
        string GetName();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(6)]
        string GetLevel();
        /// <summary>
        /// Same name and parameter list as object.GetType, so on a reference typed as IAlert this
        /// COM method hides it and returns a string; cast to object first to get the runtime Type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(7)]
        string GetType();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(8)]
        string GetHtmlMessage();
    }

    /// <summary>
    /// Uses IAlert's GUID, and the CoClass attribute lets C# code write new alert(), which creates
    /// an alertClass and returns it typed as this interface.
    /// </summary>
    [ComImport]
    [Guid("3720FE36-6646-4C91-A790-054DCD9FFAF7")]
    [CoClass(typeof(alertClass))]
    public interface alert : IAlert {
    }

    /// <summary>
    /// The editor control: its visible selection and document, its audio player and the clipboard commands.
    /// </summary>
    [ComImport]
    [Guid("3CD97B4D-9720-43CC-8293-9FC1D26860BF")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICdsEditorCtrl {
        /// <summary>
        /// Member order matters: early-bound calls on a dual interface go through vtable slots laid
        /// out in declaration order. Inserting, removing or moving a member shifts every later
        /// slot, so calls would reach the wrong native method whatever the DispIds say.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void SetProperty([In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.BStr)] string value);
        /// <summary>
        /// Each call returns a new runtime callable wrapper over the interface pointer the control
        /// gives back; GetVisibleDocument and GetAudioPlayer below work the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(2)]
        ITextRange GetVisibleSelection();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(3)]
        ICdsEditorDocument GetVisibleDocument();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(4)]
        IAudioPlayer GetAudioPlayer();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(5)]
        string getVisibleScreenContent();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        void SetFocusJavaOnly();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        void Cut();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        void Copy();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        void Paste();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        void Undo();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        void NewDocumentSet();
        /// <summary>
        /// Getter and setter share DispId 12, as a COM property's get and put do, and the value
        /// crosses as a plain 32-bit int with no conversion.
        /// </summary>
        [DispId(12)]
        int AutoCapSpacesAfterPeriod {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(12)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(12)]
            set;
        }
    }

    /// <summary>
    /// The dispatch face of the editor control, for late-bound property setting.
    /// </summary>
    [ComImport]
    [Guid("EE569EE0-2C50-4172-92A3-D3E426A820EE")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICdsEditorCtrlDispatch {
        /// <summary>
        /// Same DispId and signature as ICdsEditorCtrl.SetProperty, but under its own GUID, so a
        /// cast to this type succeeds only on objects that answer a QueryInterface for that GUID.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void SetProperty([In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.BStr)] string value);
    }

    /// <summary>
    /// Shares ICdsEditorCtrl's GUID but has no CoClass attribute, so it cannot be created with new;
    /// an instance comes only from casting an existing COM object to it.
    /// </summary>
    [ComImport]
    [Guid("3CD97B4D-9720-43CC-8293-9FC1D26860BF")]
    public interface CdsEditorCtrl : ICdsEditorCtrl {
    }

    /// <summary>
    /// A range of the editor text between two text pointers, with the audio times it covers.
    /// </summary>
    [ComImport]
    [Guid("72971301-68BD-494D-9DBF-0C2A53338EA5")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITextRange {
        /// <summary>
        /// GetBegin and GetEnd each return a pointer object; to compare two positions, use
        /// ITextPointer.IsAtSameCharacterPosition instead of reference equality on the wrappers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(1)]
        ITextPointer GetBegin();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(2)]
        ITextPointer GetEnd();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(3)]
        ITextRange Duplicate();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(4)]
        string GetText();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void InsertText([In, MarshalAs(UnmanagedType.BStr)] string text);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        void InsertNewLine();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        void ReplaceText([In, MarshalAs(UnmanagedType.BStr)] string text);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        void Delete();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        void Select();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        void NormalizeSpacesAndAutoCap();
        /// <summary>
        /// Both times come back as plain ints, the same type as the startTime and endTime that
        /// IAudioPlayer.ReplaceAudio and DeleteAudio take.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        int GetAudioStartTime();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        int GetAudioEndTime();
    }

    /// <summary>
    /// A position in the editor text.
    /// </summary>
    [ComImport]
    [Guid("6AACBAC6-A002-49BC-93BD-E1ED694AAAFE")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITextPointer {
        /// <summary>
        /// The argument is passed as an interface pointer, so it must be a COM object that supports
        /// ITextPointer, such as one returned by GetBegin or GetEnd.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void MoveTo([In, MarshalAs(UnmanagedType.Interface)] ITextPointer other);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void MoveToBeginOfDocument();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void MoveToEndOfDocument();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void MoveToPrevWordBegin();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void MoveToNextWordEnd();
        /// <summary>
        /// The bool result and the top flag of GetCoordsY use default COM marshalling, which passes
        /// them as VARIANT_BOOL rather than a 4-byte Win32 BOOL.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        bool IsAtSameCharacterPosition([In, MarshalAs(UnmanagedType.Interface)] ITextPointer other);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        int GetCoordsX();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        int GetCoordsY([In] bool top);
    }

    /// <summary>
    /// The editor document; changes between BeginUndoUnit and EndUndoUnit undo as one.
    /// </summary>
    [ComImport]
    [Guid("5CA8ED1F-6DBC-4B9B-97C3-856810A349D9")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICdsEditorDocument {
        /// <summary>
        /// Each call here should be matched by an EndUndoUnit, and edits made between the two are
        /// what the named unit covers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void BeginUndoUnit([In, MarshalAs(UnmanagedType.BStr)] string name);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void EndUndoUnit();
    }

    /// <summary>
    /// The audio of the editor document, kept in step with the text.
    /// </summary>
    [ComImport]
    [Guid("8097F261-65BD-45BB-A069-8AD116D2AEC5")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAudioPlayer {
        /// <summary>
        /// UnmanagedType.Struct marshals the object argument as a VARIANT, so the callee gets it
        /// wrapped in one rather than as a typed interface pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void LoadAudioFromStream([In, MarshalAs(UnmanagedType.Struct)] object stream);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void AudioStreamingComplete();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void LoadAudio([In, MarshalAs(UnmanagedType.BStr)] string fileName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void SaveAudio([In, MarshalAs(UnmanagedType.BStr)] string fileName, [In, MarshalAs(UnmanagedType.BStr)] string format);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void SaveAudioToStream([In, MarshalAs(UnmanagedType.Struct)] object stream, [In, MarshalAs(UnmanagedType.BStr)] string format);
        /// <summary>
        /// The audio value is passed as a VARIANT, and its length is passed separately in
        /// audioLength.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        void ReplaceAudio([In] int startTime, [In] int endTime, [In, MarshalAs(UnmanagedType.Struct)] object audio, [In] int audioLength);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        void DeleteAudio([In] int startTime, [In] int endTime);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        void UndoReplaceAudio();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        void LoadEmptyAudio();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        bool CanPlayback();
    }
}
