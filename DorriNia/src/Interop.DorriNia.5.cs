/*
 * Declares managed views of COM dual interfaces so .NET code can call an external component for
 * job storage, language-model training, recognizer configuration and description, stored actions,
 * object identifiers, operations and patient data. Each interface is marked ComImport with a fixed
 * GUID, so casting a COM object to one of them performs a QueryInterface for that GUID, and calls
 * go through the runtime-callable wrapper rather than managed code. Because the interfaces are
 * dual, early-bound calls use vtable slots taken from declaration order, while late-bound callers
 * use the DispId values, and both must stay in step with the component's type library.
 */
namespace DorriNia
{
    /// <summary>
    /// Job store interface in which lookups take a string job or action id. Most queries return an
    /// object marked UnmanagedType.Struct, which means a VARIANT that the marshaler converts into a
    /// managed object. Only getJob hands back a typed CaptureJob interface, and listJobForAction
    /// returns a single string.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("5432216D-DFAE-4F8A-BE0C-77728360DF50")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IJobStorageManager
    {
        /// <summary>
        /// The signature is not PreserveSig, so a failing HRESULT from the component surfaces in
        /// the caller as an exception (typically a COMException) instead of a return code. The
        /// CaptureJob comes back as an interface pointer wrapped in a runtime callable wrapper.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        DorriNia.CaptureJob getJob([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string jsmId);
        
        /// <summary>
        /// The VARIANT is unwrapped into a managed object: an empty variant becomes null and a
        /// SAFEARRAY variant becomes a managed array. Callers should therefore test the runtime
        /// type before casting the result.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        object listJobs();
        
        /// <summary>
        /// The job id travels as a BSTR, and the result is again a VARIANT whose shape the caller
        /// must inspect.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        object listActionsForJob([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string jsmId);
        
        /// <summary>
        /// The state is a plain int passed by value. The component decides which values are valid,
        /// and this declaration performs no range check.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        object listJobsByState([System.Runtime.InteropServices.InAttribute()] int jobState);
        
        /// <summary>
        /// Both bounds travel as BSTR text, so their format is whatever the component parses.
        /// Nothing here converts from DateTime, so callers must format the dates themselves.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        object listJobsByDate([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string minDate, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string maxDate);
        
        /// <summary>
        /// The minimum retry count is a by-value int; the filtering happens inside the component.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        object listJobsByRetry([System.Runtime.InteropServices.InAttribute()] int minCount);
        
        /// <summary>
        /// Unlike the list queries, this returns a plain BSTR rather than a VARIANT. The marshaler
        /// copies it into a managed string and frees the native BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string listJobForAction([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string actionId);
        
        /// <summary>
        /// DispIds need not be consecutive. The declaration order, not the DispId, fixes this
        /// method's vtable slot, so inserting or reordering members breaks early-bound callers even
        /// when the DispIds are left unchanged.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        void reset();
        
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        object listJobsByReport([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string reportId);
        
        /// <summary>
        /// The retention period is an int whose unit is defined by the component. This call and
        /// getRetentionPeriod form a setter and getter pair.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        void setRetentionPeriod([System.Runtime.InteropServices.InAttribute()] int retentionPeriod);
        
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        int getRetentionPeriod();
        
        /// <summary>
        /// The mode is a bare int interpreted by the component; no enum constrains it here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        void cleanup2([System.Runtime.InteropServices.InAttribute()] int mode);
        
        /// <summary>
        /// deleteDate carries no InAttribute, yet a by-value BSTR is still passed in one direction
        /// only, so it behaves like the other string inputs.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        void cleanup3([System.Runtime.InteropServices.InAttribute()] int mode, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string deleteDate);
        
        /// <summary>
        /// The result comes back as a VARIANT, like the other list queries.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        object listJobsByExternal([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string externalId);
        
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        object listJobsByAuthor([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string authorId);
        
        /// <summary>
        /// Takes no filter and returns a VARIANT, which the caller must unwrap as for listJobs.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(27)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        object listAuthors();
        
        /// <summary>
        /// In COM interop a bool return defaults to VARIANT_BOOL, so any nonzero value from the
        /// component reads as true.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(28)]
        bool cleanupJob([System.Runtime.InteropServices.InAttribute()] int mode, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string jsmId);
    }
    
    /// <summary>
    /// Defines a parallel dual dispatch interface for training.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("04E4CED3-109E-428F-83D9-44AF55DB09DA")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface ILMWordTrainer
    {
        /// <summary>
        /// Add the provided content to the trainer.
        /// </summary>
        /// <param name="data">The string(group|content) to train with.</param>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void AddData([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string data);
        
        /// <summary>
        /// Tells the LMWordTrainer to move any pending content in the active task.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void CommitData();
        
        /// <summary>
        /// Sets the start and end days the trainer should use when building the speech model.
        /// </summary>
        /// <param name="startDate">The start date for the model, in days since the epoch.
        /// </param>
        /// <param name="endDate">The end date for the model.
        /// </param>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        void SetDateRange([System.Runtime.InteropServices.InAttribute()] int startDate, [System.Runtime.InteropServices.InAttribute()] int endDate);
        
        /// <summary>
        /// Define the source in a task to differentiate the models.
        /// </summary>
        /// <param name="source">A string to differentiate the content.</param>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        void SetDataSource([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string source);
    }
    
    /// <summary>
    /// Accessor pairs for recognizer settings. DispIds 101 to 108 are declared first, then 1 to 11,
    /// then 109 and 110, and that textual order is what lays out the vtable, so sorting members by
    /// DispId would break early-bound calls.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("6CA72936-C655-4DFF-AD30-0C70B15BE92C")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface ILocalRecognizerConfiguration : DorriNia.IAudioConfiguration
    {
        
        /// <summary>
        /// The strategy is an int whose valid values are set by the component; getRecordingStrategy
        /// reads it back.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(101)]
        void setRecordingStrategy([System.Runtime.InteropServices.InAttribute()] int strategy);
        
        [System.Runtime.InteropServices.DispIdAttribute(102)]
        int getRecordingStrategy();
        
        /// <summary>
        /// The configuration value is an int, passed and returned by value, with no validation on
        /// the managed side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(103)]
        void setDataTransferConfiguration([System.Runtime.InteropServices.InAttribute()] int config);
        
        [System.Runtime.InteropServices.DispIdAttribute(104)]
        int getDataTransferConfiguration();
        
        [System.Runtime.InteropServices.DispIdAttribute(105)]
        void setRecognizerDomain([System.Runtime.InteropServices.InAttribute()] int domain);

        /// <summary>
        /// Takes the domain as text, while setRecognizerDomain takes an int. They are separate
        /// members with their own DispIds and slots, so late-bound callers choose between them by
        /// DispId rather than by overload resolution.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(106)]
        void setRecognizerDomain2([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string domain);

        [System.Runtime.InteropServices.DispIdAttribute(107)]
        void setRecognizerLanguage([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string language);

        /// <summary>
        /// Removing this declaration would shift every later member, from
        /// getRecognizerResourcesEndpoint onward, down one vtable slot, so early-bound calls would
        /// land on the wrong native methods.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(108)]
        void reservedVtableSlot6(); // Needed to match the idispatch

        /// <summary>
        /// Its DispId restarts at 1 even though it sits after the 10x members, which only matters
        /// to late-bound callers.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getRecognizerResourcesEndpoint();
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void setRecognizerResourcesEndpoint([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string endpoint);
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getModeName();
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        void setModeName([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string modeName);
        
        /// <summary>
        /// The StorageManager is returned as an interface pointer wrapped for managed use.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        DorriNia.StorageManager getStorageManager();
        
        /// <summary>
        /// The storage object is handed to the component as an interface pointer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        void setStorageManager([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] DorriNia.StorageManager storage);
        
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getUserName();
        
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        void setUserName([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string userName);
        
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getPassword();
        
        /// <summary>
        /// The value is marshaled as a BSTR like every other string on this interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        void setPassword([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string pwd);
        
        /// <summary>
        /// A bool parameter in COM interop defaults to VARIANT_BOOL, so true crosses as -1 and
        /// false as 0.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        void setCreatePartialResults([System.Runtime.InteropServices.InAttribute()] bool flag);
        
        /// <summary>
        /// Declared after DispId 11 with DispIds 109 and 110, so it occupies the last two vtable
        /// slots of this interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(109)]
        void setRecognizerChannel([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string channel);

        [System.Runtime.InteropServices.DispIdAttribute(110)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getRecognizerChannel();
    }
    
    /// <summary>
    /// Describes one stored action: read accessors for its id, times, state, failure reason, job,
    /// display name, retry count, type and file paths, plus control calls. getState and
    /// getActionType return bare ints whose meaning comes from the component.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("3E14B6FF-1B21-46AA-B25A-D5BF5C87CC25")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface ILocalStorageAction : DorriNia.IAction
    {
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getActionId();
        
        /// <summary>
        /// Times come back as BSTR text rather than DateTime, so callers must parse them in
        /// whatever format the component produces.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getAudioCreateTime();
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getFinalizedTime();
        
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        int getState();
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getFailureReason();
        
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getJobId();
        
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getDisplayName();
        
        /// <summary>
        /// The retry count is returned by value as an int.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        int getRetryCount();
        
        /// <summary>
        /// cancel, resetForContinue, resetForRetry and abandon take effect inside the component;
        /// this declaration only forwards the calls.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        void cancel();
        
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        void resetForContinue();
        
        /// <summary>
        /// The audio data is passed as an interface pointer to the component's RecorderEventData
        /// object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        void resetForRetry([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] DorriNia.RecorderEventData audioData);
        
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        void abandon();
        
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        int getActionType();
        
        /// <summary>
        /// Both file paths come back as strings.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getEsFilePath();
        
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getWavFilePath();
        
        /// <summary>
        /// The property is set-only, so the value cannot be read back through this interface.
        /// Whatever object is assigned is passed as an IDispatch pointer, so it must be something
        /// COM can expose through IDispatch. The property and its setter share DispId 19.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        object onLocalActionStateChanged {
            [System.Runtime.InteropServices.DispIdAttribute(19)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            set;
        }
    }
    
    /// <summary>
    /// A pair of string properties, root and extension, each with a getter and a setter.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("656F1F13-B2F9-4A9E-B17C-3BB3AA16ABE3")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IObjectId
    {
        
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getRoot();
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void setRoot([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string root);
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getExtension();
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        void setExtension([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ext);
    }
    
    /// <summary>
    /// Three read-only int values. Their units and encodings, including the time returned by
    /// getTime, are decided by the component.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("12DF0B5A-5D7D-4ADE-B208-4D83B3D55BEB")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IOperation
    {
        
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        int getBehavior();
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        int getTime();
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        int getDetail();
    }
    
    /// <summary>
    /// Read-only patient record with string accessors for names, title, patient id and MRN. The
    /// date of birth comes back as text rather than a DateTime, and gender is a bare int.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("150A3A1B-2AE4-4B5C-94C0-DB40A3EA84BF")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IPatientInfo
    {
        
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getFirstName();
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getMiddleName();
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getLastName();
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getTitle();
        
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getDOB();
        
        /// <summary>
        /// Gender is returned as an int whose values are defined by the component; no enum is
        /// applied here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        int getGender();
        
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getPatientId();
        
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getMRN();
    }
    
    /// <summary>
    /// Describes a remote recognizer.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("E6596996-E696-4A23-AB27-61B0C3151595")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IRecognizerDescriptor
    {
        /// <summary>
        /// Gets the identifier for this recognizer.
        /// </summary>
        /// <returns>A string depicting the identifier</returns>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getRecognizerId();
        
        /// <summary>
        /// Gets the domain of the recognizer.
        /// </summary>
        /// <returns>The domain as a string.</returns>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getDomain();
        
        /// <summary>
        /// Gets the configured recognizer channel name
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getChannel();
        
        /// <summary>
        /// Gets the language.
        /// </summary>
        /// <returns>The language. NULL if unknown.</returns>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string getLanguage();
        
        /// <summary>
        /// Gets the major version of the recognizer.
        /// </summary>
        /// <returns>The major version of the recognizer.</returns>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        int getMajorVersion();
        
        /// <summary>
        /// Gets the minor version of a recognizer.
        /// </summary>
        /// <returns>The minor version of a recognizer.</returns>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        int getMinorVersion();
    }
}
