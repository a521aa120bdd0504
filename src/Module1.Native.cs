using System.Runtime.InteropServices;

/// <summary>
/// The other half of Module1: the static state the module's start-up, pools and locks keep, and
/// the functions that reading a session file reaches (mapping, call traces, leak and live data).
/// </summary>
internal unsafe partial class Module1
{
    internal static bool abf;
    internal static bool abh;
    internal static int domainCount;
    internal static bool abl;
    internal static uint __exit_list_size;
    internal static delegate*<void>* __onexitbegin_m;
    internal static delegate*<void>* __onexitend_m;
    internal static bool detectionInitialized;
    internal static bool detected;
    internal static bool featureEnabled;
    internal static uint sharedDbGuard;
    internal static db* sharedDb;
    internal static uint sharedDcGuard;
    internal static dc* sharedDc;
    internal static uint sharedFoGuard;
    internal static fo* sharedFo;
    internal static uint sharedHdGuard;
    internal static hd* sharedHd;
    internal static uint sharedHeGuard;
    internal static he* sharedHe;
    internal static uint sharedHfGuard;
    internal static hf* sharedHf;
    internal static uint sharedHgGuard;
    internal static hg* sharedHg;
    internal static uint sharedHhGuard;
    internal static hh* sharedHh;
    internal static uint sharedHiGuard;
    internal static hi* sharedHi;
    internal static uint sharedHjGuard;
    internal static hj* sharedHj;
    internal static uint sharedHkGuard;
    internal static hk* sharedHk;
    internal static uint sharedHlGuard;
    internal static hl* sharedHl;
    internal static uint sharedHmGuard;
    internal static hm* sharedHm;
    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static uint __native_vcclrit_reason = uint.MaxValue;
    internal static __enative_startup_state __native_startup_state;

    /// <summary>
    /// Maps the file that OpenMappedFile opened: read-only for mode 4, read and write otherwise,
    /// the whole file, at dwAddress when given. Nonzero on success.
    /// </summary>
    internal static int MapFile(nmpersist.MemoryMappedFile* file, int mode, void* dwAddress)
    {
        // PAGE_READONLY and FILE_MAP_READ, or PAGE_READWRITE and FILE_MAP_WRITE.
        uint protect = mode == 4 ? 2u : 4u;
        uint access = mode == 4 ? 4u : 2u;
        file->view = null;
        void* mapping = CreateFileMappingW((void*)file->file, null, protect, 0u, 0u, null);
        file->mapping = (int)mapping;
        if (mapping == null)
        {
            return 0;
        }
        file->view = MapViewOfFileEx(mapping, access, 0u, 0u, 0u, dwAddress);
        return file->view != null ? 1 : 0;
    }

    /// <summary>
    /// Unmaps the view and closes the mapping and the file; each is cleared, so a second call does
    /// nothing.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    internal static bool CloseMappedFile(nmpersist.MemoryMappedFile* file)
    {
        if (file->view != null)
        {
            UnmapViewOfFile(file->view);
            file->view = null;
        }
        if (file->mapping != 0)
        {
            CloseHandle((void*)file->mapping);
            file->mapping = 0;
        }
        if (file->file != 0 && file->file != -1)
        {
            CloseHandle((void*)file->file);
            file->file = 0;
        }
        return true;
    }

    /// <summary>Element index of an array of source locations: its base plus stride times index.</summary>
    internal static sessionFile.SourceLocation* GetSourceLocation(nmpersist.cg* array, ulong index)
    {
        return (sessionFile.SourceLocation*)(array->elements.Ptr + (long)(array->stride * index));
    }

    /// <summary>
    /// The line the traced call was made from: the line of the source location before the last,
    /// which is the caller's frame, or 0 when that location has no line.
    /// </summary>
    internal static long CalledFromLine(sessionFile.AdvisorCallTrace* trace)
    {
        sessionFile.SourceLocation* caller = GetSourceLocation(&trace->sourceLocations, trace->sourceLocations.Count - 2ul);
        return caller->Line == null ? 0L : caller->Line->sourceLine;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool MethodHasLeakData(sessionFile.MethodMetaData* method)
    {
        sessionFile.AllocationData* data = method->MethodAllocationDataWithChildren;
        return data != null && data->leaked_count > 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool MethodHasLiveData(sessionFile.MethodMetaData* method)
    {
        sessionFile.AllocationData* data = method->MethodAllocationDataWithChildren;
        return data != null && data->live_count > 0;
    }
}
