using System.Runtime.InteropServices;

/// <summary>
/// The other half of Module1: the static state the module's start-up, pools and locks keep, and
/// the functions the session file's jobs reach (mapping, call traces, leak and live data).
/// </summary>
internal unsafe partial class Module1
{
    internal static bool abf;
    internal static bool abh;
    internal static int abi;
    internal static bool abl;
    internal static uint abs;
    internal static delegate*<void>* abt;
    internal static delegate*<void>* abu;
    internal static bool ux;
    internal static bool sl;
    internal static bool rr;
    internal static uint qy;
    internal static db* tq;
    internal static uint sc;
    internal static dc* sd;
    internal static uint ry;
    internal static fo* se;
    internal static uint wn;
    internal static hd* zc;
    internal static uint sz;
    internal static he* rd;
    internal static uint aag;
    internal static hf* uz;
    internal static uint rn;
    internal static hg* wi;
    internal static uint wh;
    internal static hh* ta;
    internal static uint xc;
    internal static hi* tb;
    internal static uint rk;
    internal static hj* wz;
    internal static uint tv;
    internal static hk* ro;
    internal static uint ue;
    internal static hl* vn;
    internal static uint tt;
    internal static hm* aai;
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
