/*
 * Declares COM wrappers for a job status record and a job storage manager. As with the other
 * coclasses, each method is an extern InternalCall stub that the CLR forwards to the COM object
 * created from the class Guid. JobStatusClass carries job and document ids as ObjectId interface
 * pointers, plus an int state and a float quality. JobStorageManagerClass looks up, lists and
 * cleans up jobs and raises four events through its COM source interface; its list methods return
 * VARIANTs as object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DorriNia
{
    /// <summary>
    /// setJobId and setDocumentId accept any implementation of the ObjectId interface, such as an
    /// ObjectIdClass; the getters return the COM object wrapped as that interface.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("548244CC-CBCA-43F5-AAA6-8B4C62E835E2")]
    public class JobStatusClass : IJobStatus, JobStatus
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern ObjectId getJobId();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void setJobId([In] [MarshalAs(UnmanagedType.Interface)] ObjectId jobId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern ObjectId getDocumentId();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void setDocumentId([In] [MarshalAs(UnmanagedType.Interface)] ObjectId docId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern int getState();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void setState([In] int state);

        /// <summary>
        /// Quality crosses as a 32-bit float in both directions, and no range is enforced on the
        /// managed side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern float getExpectedQuality();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void setExpectedQuality([In] float quality);
    }

    /// <summary>
    /// ComSourceInterfaces names the outgoing event interface as a null-separated list ended by a
    /// double null. The four events at the end of the class are bound to that source interface
    /// through _IJobStorageManagerEvents_Event.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComSourceInterfaces("DorriNia._IJobStorageManagerEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("C3E4F31F-12BA-4632-A2C8-62BD5402DC13")]
    public class JobStorageManagerClass : IJobStorageManager, JobStorageManager, _IJobStorageManagerEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern CaptureJob getJob([In] [MarshalAs(UnmanagedType.BStr)] string jsmId);

        /// <summary>
        /// UnmanagedType.Struct on an object return means a VARIANT. The marshaler turns it into
        /// the managed type that matches its content, for example an array for a SAFEARRAY, so
        /// callers must inspect or cast the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object listJobs();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object listActionsForJob([In] [MarshalAs(UnmanagedType.BStr)] string jsmId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object listJobsByState([In] int jobState);

        /// <summary>
        /// Both date bounds are BSTRs, unlike the int dates taken by
        /// LMWordTrainerClass.SetDateRange; how they are parsed is up to the COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object listJobsByDate([In] [MarshalAs(UnmanagedType.BStr)] string minDate, [In] [MarshalAs(UnmanagedType.BStr)] string maxDate);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object listJobsByRetry([In] int minCount);

        /// <summary>
        /// Returns a single BSTR rather than a VARIANT, unlike the list methods around it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string listJobForAction([In] [MarshalAs(UnmanagedType.BStr)] string actionId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        public virtual extern void reset();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object listJobsByReport([In] [MarshalAs(UnmanagedType.BStr)] string reportId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        public virtual extern void setRetentionPeriod([In] int retentionPeriod);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        public virtual extern int getRetentionPeriod();

        /// <summary>
        /// cleanup2, cleanup3 and cleanupJob all take an int mode. Of the three, only cleanupJob
        /// reports a result, as a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(19)]
        public virtual extern void cleanup2([In] int mode);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(23)]
        public virtual extern void cleanup3([In] int mode, [MarshalAs(UnmanagedType.BStr)] string deleteDate);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(25)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object listJobsByExternal([In] [MarshalAs(UnmanagedType.BStr)] string externalId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(26)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object listJobsByAuthor([In] [MarshalAs(UnmanagedType.BStr)] string authorId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(27)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object listAuthors();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(28)]
        public virtual extern bool cleanupJob([In] int mode, [MarshalAs(UnmanagedType.BStr)] string jsmId);
        /// <summary>
        /// Each event uses its own delegate type. Adding a handler through the wrapper connects to
        /// the COM object's connection point for the source interface.
        /// </summary>
        public virtual extern event _IJobStorageManagerEvents_jobCreatedEventHandler jobCreated;
        public virtual extern event _IJobStorageManagerEvents_jobRemovedEventHandler jobRemoved;
        public virtual extern event _IJobStorageManagerEvents_retentionPeriodExceededEventHandler retentionPeriodExceeded;
        public virtual extern event _IJobStorageManagerEvents_serializationErrorEventHandler serializationError;
    }
}
