/*
 * Declares runtime-callable wrappers for five COM coclasses. None of the classes holds managed
 * state: each extern InternalCall method is forwarded by the CLR to the COM object that the
 * wrapper stands for. Constructing one with new asks COM to create the object registered under the
 * class Guid, and the wrapper holds that COM reference until it is collected or released with
 * Marshal.ReleaseComObject. Strings cross as BSTRs, and interface-typed values such as
 * StorageManager cross as COM interface pointers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DorriNia
{
    /// <summary>
    /// Wrapper for the word trainer coclass. ClassInterfaceType.None means no class interface is
    /// generated, so callers normally reach these methods through the ILMWordTrainer or
    /// LMWordTrainer interface types, while late-bound IDispatch callers use the DispId values.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("7517DE45-5FE3-464C-A314-6D7B81EDD869")]
    public class LMWordTrainerClass : ILMWordTrainer, LMWordTrainer
    {
        /// <summary>
        /// The wrapper has no fields, so any data added here is held, if at all, by the COM object
        /// and not by this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void AddData([In] [MarshalAs(UnmanagedType.BStr)] string data);

        /// <summary>
        /// Takes and returns nothing; a failing HRESULT from the COM object is turned by the
        /// interop layer into a managed exception, usually a COMException.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void CommitData();

        /// <summary>
        /// Both bounds are plain 32-bit integers passed by value; their encoding, and whether the
        /// range is inclusive, are decided on the COM side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void SetDateRange([In] int startDate, [In] int endDate);

        /// <summary>
        /// A null managed string is marshaled as a null BSTR rather than an empty one.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void SetDataSource([In] [MarshalAs(UnmanagedType.BStr)] string source);
    }

    /// <summary>
    /// Its DispIds fall into two blocks, 1 to 11 and 101 to 110, which do not overlap, so each
    /// member keeps a distinct dispatch id. Most settings come as getter and setter pairs, but
    /// setRecognizerDomain, setRecognizerDomain2, setRecognizerLanguage and setCreatePartialResults
    /// have no getter here.
    /// </summary>
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("8DAABF27-FAD5-4C0D-8E5B-7593C5F50403")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class LocalRecognizerConfigurationClass : ILocalRecognizerConfiguration, LocalRecognizerConfiguration
    {
        /// <summary>
        /// Strategy, transfer configuration and the integer domain are raw ints with no managed
        /// enum, so any 32-bit value is accepted here and range checks, if any, happen in the COM
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(101)]
        public virtual extern void setRecordingStrategy([In] int strategy);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(102)]
        public virtual extern int getRecordingStrategy();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(103)]
        public virtual extern void setDataTransferConfiguration([In] int config);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(104)]
        public virtual extern int getDataTransferConfiguration();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(105)]
        public virtual extern void setRecognizerDomain([In] int domain);

        /// <summary>
        /// Takes the domain as a BSTR, where setRecognizerDomain under DispId 105 takes an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(106)]
        public virtual extern void setRecognizerDomain2([In] [MarshalAs(UnmanagedType.BStr)] string domain);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(107)]
        public virtual extern void setRecognizerLanguage([In] [MarshalAs(UnmanagedType.BStr)] string language);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(108)]
        public virtual extern void reservedVtableSlot6();

        /// <summary>
        /// The marshaler converts the returned BSTR to a managed string and frees the native copy;
        /// a null BSTR comes back as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getRecognizerResourcesEndpoint();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void setRecognizerResourcesEndpoint([In] [MarshalAs(UnmanagedType.BStr)] string endpoint);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getModeName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void setModeName([In] [MarshalAs(UnmanagedType.BStr)] string modeName);

        /// <summary>
        /// Returns the storage manager as a COM interface pointer wrapped for managed use; the
        /// setter at DispId 6 takes the same interface type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern StorageManager getStorageManager();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void setStorageManager([In] [MarshalAs(UnmanagedType.Interface)] StorageManager storage);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getUserName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void setUserName([In] [MarshalAs(UnmanagedType.BStr)] string userName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getPassword();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void setPassword([In] [MarshalAs(UnmanagedType.BStr)] string pwd);

        /// <summary>
        /// No MarshalAs is given, so the bool is converted to the COM boolean form by the interop
        /// default.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern void setCreatePartialResults([In] bool flag);

        /// <summary>
        /// The channel setter and getter sit at DispIds 109 and 110, continuing the 101 block
        /// rather than the 1 to 11 block they follow.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(109)]
        public virtual extern void setRecognizerChannel([In] [MarshalAs(UnmanagedType.BStr)] string channel);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(110)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getRecognizerChannel();
    }

    /// <summary>
    /// Holds a root and an extension string through COM getters and setters; JobStatusClass uses
    /// the ObjectId interface for its job and document ids.
    /// </summary>
    [ComImport]
    [Guid("34C6DFEE-9426-43CE-9E8C-60CA194EB9EF")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ObjectIdClass : IObjectId, ObjectId
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getRoot();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void setRoot([In] [MarshalAs(UnmanagedType.BStr)] string root);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getExtension();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void setExtension([In] [MarshalAs(UnmanagedType.BStr)] string ext);
    }

    /// <summary>
    /// Exposes only getters, so this class can read a patient record but not fill one in. getGender
    /// returns a raw int whose meaning is set by the COM object, and getDOB returns text rather
    /// than a DateTime.
    /// </summary>
    [ComImport]
    [Guid("DE8B8330-C8D5-448E-BC2E-3230A7FE2454")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class PatientInfoClass : IPatientInfo, PatientInfo
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getFirstName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getMiddleName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getLastName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getTitle();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getDOB();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern int getGender();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getPatientId();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getMRN();
    }

    /// <summary>
    /// Read-only descriptor: four string properties, plus major and minor version numbers returned
    /// as separate ints.
    /// </summary>
    [ComImport]
    [Guid("4524E8A4-0081-428A-916A-9D6D07F61D7C")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class RecognizerDescriptorClass : IRecognizerDescriptor, RecognizerDescriptor
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getRecognizerId();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getDomain();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getChannel();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getLanguage();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern int getMajorVersion();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern int getMinorVersion();
    }
}
