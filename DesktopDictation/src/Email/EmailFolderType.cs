/*
 * Enumerates email folder kinds with explicit integer values 0 through 18, so converting to or
 * from int gives these exact numbers whatever the member order.
 */
namespace DesktopDictation.Email
{
    public enum EmailFolderType : int
    {
        DeletedItems = 0,
        Outbox = 1,
        SentMail = 2,
        Inbox = 3,
        Calendar = 4,
        Contacts = 5,
        Journal = 6,
        Notes = 7,
        Tasks = 8,
        Drafts = 9,
        AllPublicFolders = 10,
        Conflicts = 11,
        SyncIssues = 12,
        LocalFailures = 13,
        ServerFailures = 14,
        Junk = 15,
        RssFeeds = 16,
        ToDo = 17,
        ManagedEmail = 18
    }
}
