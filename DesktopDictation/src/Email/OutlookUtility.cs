/*
 * Helpers for Outlook interop. The first checks whether one of a configured list of Outlook
 * interop assembly versions can be loaded. The versions come from app settings as a
 * comma-separated list, each is tried in order, and the check stops at the first one that loads. A
 * failed load only moves on to the next version, while any other failure is logged and the result
 * is false. The second helper maps each EmailFolderType member to the matching Outlook
 * OlDefaultFolders value.
 */
namespace DesktopDictation.Email
{
    using System;
    using System.Reflection;

    using DesktopDictation.Extensions;

    using Microsoft.Office.Interop.Outlook;

    using Application = Microsoft.Office.Interop.Outlook.Application;
    using Exception = System.Exception;
    using OlDefaultFolders = Microsoft.Office.Interop.Outlook.OlDefaultFolders;

    public class OutlookUtility
    {
        /// <summary>
        /// Checks to see if the supported Outlook interop is available on the local machine.
        /// </summary>
        public static bool IsSupportedOutlookInteropAvailable()
        {
            var isAvailable = false;

            try
            {
                var supportedInteropVersionsRaw = AppSettings.get(
                    DesktopDictation.Constants.AppSettings.SupportedOutlookInteropVersions,
                    @"12.0.0.0,11.0.0.0");
                // Entries are used exactly as split, without trimming, and are tried in list
                // order.
                var supportedVerions = supportedInteropVersionsRaw.Split(',');


                foreach (var version in supportedVerions)
                {
                    try
                    {
                        var fullName =
                            $@"Microsoft.Office.Interop.Outlook, Version={version}, Culture=neutral, PublicKeyToken=71e9bce111e9429c";

                        // Assembly.Load throws when the named assembly cannot be found or loaded;
                        // the returned assembly itself is not used.
                        var asm = Assembly.Load(fullName);
                        isAvailable = true;
                        // The first version that loads decides the result, so later entries are
                        // not tried.
                        break;
                    }
                    catch (Exception)
                    {
                        // A failed load only moves the loop to the next version; after the last
                        // entry fails, the result stays false.
                        isAvailable = false;
                        continue;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures outside the per-version attempts, such as reading the setting, are
                // logged and reported as unavailable.
                ex.WriteToLog(
                    "Exception when determining if the supported outlook interop is on the local machine.");
                isAvailable = false;
            }

            return isAvailable;
        }

        /// <summary>
        /// One-to-one mapping from EmailFolderType to Outlook's default-folder enum.
        /// </summary>
        public static OlDefaultFolders ConvertEmailFolderTypeEnumToOutlookFolderTypeEnum(
            EmailFolderType emailFolderType)
        {
            switch (emailFolderType)
            {
                case EmailFolderType.DeletedItems:
                    return OlDefaultFolders.olFolderDeletedItems;
                case EmailFolderType.Outbox:
                    return OlDefaultFolders.olFolderOutbox;
                case EmailFolderType.SentMail:
                    return OlDefaultFolders.olFolderSentMail;
                case EmailFolderType.Inbox:
                    return OlDefaultFolders.olFolderInbox;
                case EmailFolderType.Calendar:
                    return OlDefaultFolders.olFolderCalendar;
                case EmailFolderType.Contacts:
                    return OlDefaultFolders.olFolderContacts;
                case EmailFolderType.Journal:
                    return OlDefaultFolders.olFolderJournal;
                case EmailFolderType.Notes:
                    return OlDefaultFolders.olFolderNotes;
                case EmailFolderType.Tasks:
                    return OlDefaultFolders.olFolderTasks;
                case EmailFolderType.Drafts:
                    return OlDefaultFolders.olFolderDrafts;
                case EmailFolderType.AllPublicFolders:
                    return OlDefaultFolders.olPublicFoldersAllPublicFolders;
                case EmailFolderType.Conflicts:
                    return OlDefaultFolders.olFolderConflicts;
                case EmailFolderType.SyncIssues:
                    return OlDefaultFolders.olFolderSyncIssues;
                case EmailFolderType.LocalFailures:
                    return OlDefaultFolders.olFolderLocalFailures;
                case EmailFolderType.ServerFailures:
                    return OlDefaultFolders.olFolderServerFailures;
                case EmailFolderType.Junk:
                    return OlDefaultFolders.olFolderJunk;
                default:
                    // Any EmailFolderType value without a case here, including a new member,
                    // throws instead of being given a folder.
                    throw new ArgumentOutOfRangeException("emailFolderType");
            }
        }
    }
}
