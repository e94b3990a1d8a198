// Stand-in for the Outlook primary interop assembly, which no package serves: the declarations
// that the profile training from e-mail calls (application, MAPI namespace, default folders, their
// items and mail items). Outlook itself is a host; stubs/EngineStandIn serves a stand-in for it
// through the COM creation seam.
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// Declares only the few Outlook members that the mail training reaches. Outlook's own interop
    /// has far more, and this stub offers none of them: further OlDefaultFolders values such as
    /// olFolderRssFeeds (25) and olFolderToDo (28), Items.GetFirst and Restrict, and
    /// MailItem.Subject. The enum values it does declare match Outlook's.
    /// </summary>
    public enum OlDefaultFolders
    {
        olFolderDeletedItems = 3,
        olFolderOutbox = 4,
        olFolderSentMail = 5,
        olFolderInbox = 6,
        olFolderCalendar = 9,
        olFolderContacts = 10,
        olFolderJournal = 11,
        olFolderNotes = 12,
        olFolderTasks = 13,
        olFolderDrafts = 16,
        olPublicFoldersAllPublicFolders = 18,
        olFolderConflicts = 19,
        olFolderSyncIssues = 20,
        olFolderLocalFailures = 21,
        olFolderServerFailures = 22,
        olFolderJunk = 23
    }

    [ComImport, Guid("00063001-0000-0000-C000-000000000046"), TypeLibType((short) 0x1040)]
    public interface _Application
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x110)]
        [return: MarshalAs(UnmanagedType.Interface)]
        NameSpace GetNamespace([In, MarshalAs(UnmanagedType.BStr)] string Type);
    }

    [ComImport, Guid("00063001-0000-0000-C000-000000000046"), CoClass(typeof(ApplicationClass))]
    public interface Application : _Application
    {
    }

    [ComImport, Guid("0006F03A-0000-0000-C000-000000000046"), ClassInterface((short) 0), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class ApplicationClass : _Application, Application
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x110)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern NameSpace GetNamespace([In, MarshalAs(UnmanagedType.BStr)] string Type);
    }

    [ComImport, Guid("00063002-0000-0000-C000-000000000046"), TypeLibType((short) 0x1040)]
    public interface NameSpace
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x2108)]
        [return: MarshalAs(UnmanagedType.Interface)]
        MAPIFolder GetDefaultFolder([In] OlDefaultFolders FolderType);
    }

    [ComImport, Guid("00063006-0000-0000-C000-000000000046"), TypeLibType((short) 0x1040)]
    public interface MAPIFolder
    {
        [DispId(0x3100)]
        Items Items { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x3100)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("00063041-0000-0000-C000-000000000046"), TypeLibType((short) 0x1040)]
    public interface Items : IEnumerable
    {
        [DispId(80)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(80)] get; }
    }

    [ComImport, Guid("00063034-0000-0000-C000-000000000046"), TypeLibType((short) 0x1040)]
    public interface MailItem
    {
        [DispId(0x9100)]
        string Body { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x9100)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x39)]
        System.DateTime SentOn { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x39)] get; }
    }
}
