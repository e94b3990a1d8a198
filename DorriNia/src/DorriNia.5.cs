/*
 * Declares managed bindings for COM objects that handle speaker settings, vocabulary words and
 * profile transfer tasks. No method here has a managed body: each call is forwarded by the runtime
 * to the COM server registered under the attached GUID. IUserManager hands out UserSettings
 * objects by speaker id and accepts them back through saveSettings. IUserSettings holds UserWord
 * and ReplacementRule objects, and InteractiveToolsClass takes a UserSettings together with an XML
 * string. Strings cross the boundary as BSTRs, object-typed values as VARIANTs, and the remaining
 * reference types as COM interface pointers.
 */
namespace DorriNia
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// ComImport plus the Guid means that constructing this class with new asks COM to create the
    /// object with that class id. ClassInterface set to zero (None) means the runtime generates no
    /// automatic class interface, so callers reach the object through the interfaces it lists.
    /// </summary>
    [Guid("112D23B5-58FF-4985-9D79-C8A23C08C211")]
    [ComImport()]
    [TypeLibType((short)2)]
    [ClassInterface((short)0)]
    public class InteractiveToolsClass : IInteractiveTools, InteractiveTools
    {
        
        /// <summary>
        /// The extern InternalCall declaration has no managed body, so the runtime dispatches the
        /// call to the COM object. The settings object travels as an interface pointer, and the XML
        /// text is marshalled as a BSTR for the duration of the call.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetAccountRules([In()] [MarshalAs(UnmanagedType.Interface)] UserSettings UserSettings, [In()] [MarshalAs(UnmanagedType.BStr)] string DocumentModelXml);
    }
    
    /// <summary>
    /// A ComImport interface without an InterfaceType attribute is treated as dual. Its declaration
    /// order must therefore match the server's vtable order, and each DispId must match the
    /// server's dispatch id. Reordering, removing or inserting members in the middle misroutes
    /// calls.
    /// </summary>
    [Guid("912DEFD6-9908-43AA-A5BF-E64DDC53BA18")]
    [ComImport()]
    [TypeLibType((short)4288)]
    public interface IUserManager
    {
        
        /// <summary>
        /// The result comes back as a VARIANT unwrapped into object, and its runtime type is
        /// whatever the server places in it. Callers must test or cast it rather than assume a
        /// type; listCachedUsers and updateUserSettingsCacheFor return the same way.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object listUsers();
        
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object listCachedUsers();
        
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object updateUserSettingsCacheFor([In()] [MarshalAs(UnmanagedType.BStr)] string speakerId);

        
        /// <summary>
        /// getSettings, getCachedSettings and getEffectiveSettings all take the same speaker id
        /// string and return a UserSettings interface. Which store each one reads is decided by the
        /// server, not by these declarations.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UserSettings getSettings([In()] [MarshalAs(UnmanagedType.BStr)] string speakerId);

        
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UserSettings getCachedSettings([In()] [MarshalAs(UnmanagedType.BStr)] string speakerId);
        
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UserSettings getEffectiveSettings([In()] [MarshalAs(UnmanagedType.BStr)] string speakerId);
        
        /// <summary>
        /// The void signature uses the default PreserveSig behaviour of ComImport interfaces: a
        /// failing HRESULT from the server surfaces as a COMException rather than as a return
        /// value. This applies to every void method in these interfaces.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void saveSettings([In()] [MarshalAs(UnmanagedType.Interface)] UserSettings settings);
        
        /// <summary>
        /// This overload returns nothing. scheduleProfileUpdate2 takes the same speaker id and
        /// returns a BSTR, and scheduleProfileUpdate3 also adds a channel string.
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void scheduleProfileUpdate([In()] [MarshalAs(UnmanagedType.BStr)] string speakerId);
        
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string scheduleProfileUpdate2([In()] [MarshalAs(UnmanagedType.BStr)] string speakerId);
        
        /// <summary>
        /// Progress is a plain 32-bit float keyed by both speaker id and task id. Its range is set
        /// by the server and is not checked on this side.
        /// </summary>
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        float getProfileUpdateProgress([In()] [MarshalAs(UnmanagedType.BStr)] string speakerId, [In()] [MarshalAs(UnmanagedType.BStr)] string taskId);

        
        /// <summary>
        /// Returns a BSTR for a speaker and domain pair. The later variants add an int
        /// recognizerVersion and then a channel, each under its own DispId.
        /// </summary>
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string scheduleProfileDownload([In()] [MarshalAs(UnmanagedType.BStr)] string speakerId, [In()] [MarshalAs(UnmanagedType.BStr)] string domain);
        
        /// <summary>
        /// Unlike getProfileUpdateProgress, this is keyed by the task id string alone, as is
        /// getProfileDownloadProgress.
        /// </summary>
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        float getTransferTaskProgress([In()] [MarshalAs(UnmanagedType.BStr)] string taskId);

        
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string scheduleRecognizerDownload([In()] [MarshalAs(UnmanagedType.BStr)] string domain);
        
        /// <summary>
        /// getStorageManager and getServerConnection return further COM objects as interface
        /// pointers, which the runtime wraps in runtime callable wrappers for the caller.
        /// </summary>
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        StorageManager getStorageManager();
        
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        serverConnection getServerConnection();
        
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        float getProfileDownloadProgress([In()] [MarshalAs(UnmanagedType.BStr)] string taskId);
        
        /// <summary>
        /// Takes a UserSettings object instead of a speaker id, so the caller supplies the settings
        /// that the result is derived from.
        /// </summary>
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UserSettings getEffectiveSettings2([In()] [MarshalAs(UnmanagedType.Interface)] UserSettings inEffectiveSettings);

        
        /// <summary>
        /// recognizerVersion is passed by value as a 32-bit int, alongside the speaker id and
        /// domain BSTRs.
        /// </summary>
        [DispId(18)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string scheduleProfileDownload2([In()] [MarshalAs(UnmanagedType.BStr)] string speakerId, [In()] [MarshalAs(UnmanagedType.BStr)] string domain, [In()] int recognizerVersion);
        
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string scheduleProfileUpdate3([In()] [MarshalAs(UnmanagedType.BStr)] string speakerId, [In()] [MarshalAs(UnmanagedType.BStr)] string channel);

        
        /// <summary>
        /// Combines every argument of the earlier download variants: speaker id, domain, recognizer
        /// version and channel.
        /// </summary>
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string scheduleProfileDownload3([In()] [MarshalAs(UnmanagedType.BStr)] string speakerId, [In()] [MarshalAs(UnmanagedType.BStr)] string domain, [In()] int recognizerVersion, [In()] [MarshalAs(UnmanagedType.BStr)] string channel);
    }
    
    /// <summary>
    /// Exposes only getters, so a descriptor is read-only through this interface. The two ids come
    /// back as ObjectId interface pointers, and the other values come back as BSTR strings and one
    /// int.
    /// </summary>
    [Guid("D0692470-DC9A-45CC-A9F1-EE755814266A")]
    [ComImport()]
    [TypeLibType((short)4160)]
    public interface IUserProfileDescriptor
    {
        
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ObjectId getUserProfileId();
        
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ObjectId getRecognizerServiceId();
        
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getSpecialty();
        
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getChannel();
        
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int getMajorVersion();
        
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getDescription();
    }
    
    /// <summary>
    /// Holds named properties that can be written as string, float or int values. hasProperty tests
    /// whether a name exists, and getPropertyType returns an int code for it. What a typed getter
    /// does for a missing name or a mismatched type is left to the server; a failing HRESULT
    /// surfaces as a COMException.
    /// </summary>
    [Guid("DAAD5972-DD71-40C7-B6D9-866CCFC8AB69")]
    [ComImport()]
    [TypeLibType((short)4160)]
    public interface IUserSettings
    {
        
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getSpeakerId();
        
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getName();
        
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setName([In()] [MarshalAs(UnmanagedType.BStr)] string name);

        
        /// <summary>
        /// In COM interop a bool defaults to VARIANT_BOOL marshalling, both for this return value
        /// and for the setGroup argument.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool isGroup();

        
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setGroup([In()] bool group);
        
        /// <summary>
        /// Parent ids are exchanged as a single VARIANT. A managed array handed to setParentIds
        /// crosses as a SAFEARRAY inside it.
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object getParentIds();
        
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setParentIds([In()] [MarshalAs(UnmanagedType.Struct)] object pids);
        
        /// <summary>
        /// getVersion and getChangeIteration have no setters here, so callers can read these
        /// counters but cannot change them through this interface.
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int getVersion();
        
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int getChangeIteration();
        
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setProperty([In()] [MarshalAs(UnmanagedType.BStr)] string name, [In()] [MarshalAs(UnmanagedType.BStr)] string value);
        
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getProperty([In()] [MarshalAs(UnmanagedType.BStr)] string name);
        
        /// <summary>
        /// Words are added by passing a whole UserWord interface, but removed by a plain string.
        /// getWord looks one up by the same internal form that IUserWord exposes only through a
        /// getter.
        /// </summary>
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void configureWord([In()] [MarshalAs(UnmanagedType.Interface)] UserWord word);
        
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void removeWord([In()] [MarshalAs(UnmanagedType.BStr)] string word);
        
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object getWords();
        
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setFloatProperty([In()] [MarshalAs(UnmanagedType.BStr)] string name, [In()] float value);
        
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setIntProperty([In()] [MarshalAs(UnmanagedType.BStr)] string name, [In()] int value);
        
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool hasProperty([In()] [MarshalAs(UnmanagedType.BStr)] string name);
        
        [DispId(18)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        float getFloatProperty([In()] [MarshalAs(UnmanagedType.BStr)] string name);
        
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int getIntProperty([In()] [MarshalAs(UnmanagedType.BStr)] string name);
        
        /// <summary>
        /// deepCopy returns a separate UserSettings interface. mergeParentSettings and equalContent
        /// each take another UserSettings as their argument.
        /// </summary>
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UserSettings deepCopy();
        
        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void mergeParentSettings([In()] [MarshalAs(UnmanagedType.Interface)] UserSettings settings);
        
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool equalContent([In()] [MarshalAs(UnmanagedType.Interface)] UserSettings settings);
        
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object getPropertyNames();

        [DispId(24)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int getPropertyType([In()] [MarshalAs(UnmanagedType.BStr)] string name);
        
        /// <summary>
        /// setWords takes a VARIANT in the same wrapped form as the value getWords returns.
        /// </summary>
        [DispId(25)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setWords([In()] [MarshalAs(UnmanagedType.Struct)] object words);

        /// <summary>
        /// Replacement rules can be read or replaced in bulk as a VARIANT, or added and removed one
        /// at a time as ReplacementRule interfaces. Removal reports its outcome as a bool instead
        /// of returning void.
        /// </summary>
        [DispId(26)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object getReplacementRules();

        [DispId(27)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setReplacementRules([In()] [MarshalAs(UnmanagedType.Struct)] object rules);

        [DispId(28)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void addReplacementRule([In()] [MarshalAs(UnmanagedType.Interface)] ReplacementRule rule);

        [DispId(29)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool removeReplacementRule([In()] [MarshalAs(UnmanagedType.Interface)] ReplacementRule rule);
        
        [DispId(30)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UserWord getWord([In()] [MarshalAs(UnmanagedType.BStr)] string internalForm);
        
        /// <summary>
        /// getReplacementRulesBySource and getReplacementRulesByTarget each filter by one text
        /// string and return their result as a VARIANT.
        /// </summary>
        [DispId(31)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object getReplacementRulesBySource([In()] [MarshalAs(UnmanagedType.BStr)] string sourceText);
        
        [DispId(32)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object getReplacementRulesByTarget([In()] [MarshalAs(UnmanagedType.BStr)] string targetText);
    }
    
    /// <summary>
    /// The internal form has a getter but no setter, so it is fixed for a given word; it is the key
    /// that IUserSettings.getWord and removeWord take.
    /// </summary>
    [Guid("27CC3C88-D4AD-427B-AE84-C3497B53209D")]
    [ComImport()]
    [TypeLibType((short)4160)]
    public interface IUserWord
    {
        
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getInternalForm();
        
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getWrittenForm();
        
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setWrittenForm([In()] [MarshalAs(UnmanagedType.BStr)] string form);

        
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getSpokenForm();
        
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setSpokenForm([In()] [MarshalAs(UnmanagedType.BStr)] string form);
        
        /// <summary>
        /// Pronunciations travel as a VARIANT in both directions. A managed array passed to
        /// setPronunciations crosses as a SAFEARRAY.
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object getPronunciations();
        
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setPronunciations([In()] [MarshalAs(UnmanagedType.Struct)] object prons);
        
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getWordClass();
        
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setWordClass([In()] [MarshalAs(UnmanagedType.BStr)] string wclass);
        
        /// <summary>
        /// The cost is a 32-bit float that is stored and read back through the paired getter. No
        /// range is enforced in this declaration.
        /// </summary>
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setWordCost([In()] float cost);
        
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        float getWordCost();

        /// <summary>
        /// The flag is marshalled as a VARIANT_BOOL in both directions.
        /// </summary>
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setActiveForDictation([In()] bool active);
        
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool isActiveForDictation();
    }
}
