/*
 * Lays out the session file's records at fixed byte offsets, so that an address in the mapped file
 * can be cast to one of these structs and its fields read in place. The SessionFile header sits at
 * the start of the file. Validate checks its fields, while getContainers and getCountersSection
 * read it with no checks of their own. From a container, record leads to a Machine or a Process,
 * and their Pointer fields lead on to strings, memory data and method records. Method records lead
 * to lines, performance data and IO metrics, while Instance and ClassMetaData carry the memory
 * graph. EnumerableBase and EnumeratorBase are tables of native function pointers through which a
 * caller hands in lists of record addresses.
 */
using System.Runtime.InteropServices;
using nmpersist;
using Reason = ZenvaVel.Analysis.SessionFile.InvalidSessionFileExceptionInternal.ValidationFailureReason;

// The records of a session file, read in place in the mapped file. A member that gives a record or
// a string resolves a persisted pointer, and gives null for none.
namespace sessionFile
{
    [StructLayout(LayoutKind.Explicit)]
    public unsafe struct SessionFile
    {
        /// <summary>"SESF" read as a little-endian word.</summary>
        public const uint MagicValue = 0x46534553;
        /// <summary>Reads back as this word only in the byte order it was written in.</summary>
        public const uint ByteOrderMark = 0x01020304;
        /// <summary>
        /// Validate accepts only this exact revision, whereas for Version it accepts any value from
        /// 1 up to CurrentVersion.
        /// </summary>
        public const int CurrentRevision = 1;
        /// <summary>UTF-16, little-endian.</summary>
        public const int Utf16Encoding = 1200;
        /// <summary>From version 25 on, +96 holds the offset of the root container.</summary>
        public const int CurrentVersion = 25;

        /// <summary>
        /// Bit flags, combined with OR in the contains field; for example 9 means LeakAnalysis
        /// together with PASession.
        /// </summary>
        [System.Flags]
        public enum SessionFileContents : uint
        {
            LeakAnalysis = 1,
            TempAnalysis = 2,
            BaseAnalysis = 4,
            PASession = 8,
            WebServiceServer = 16
        }

        public struct Counters
        {
            public long waitTime;
            public long userCPUTime;
        }

        public struct CountersSection
        {
            public Counters totals;
        }

        /// <summary>
        /// Explicit offsets make the struct match the header bytes one for one. counters spans 56
        /// to 72 and root sits at 96, so nothing here names bytes 72 to 96.
        /// </summary>
        [FieldOffset(0)] public uint magic;
        [FieldOffset(4)] public uint byteOrder;
        [FieldOffset(8)] public int Revision;
        [FieldOffset(12)] public int encoding;
        [FieldOffset(16)] public int registeredMethodCount;
        [FieldOffset(20)] public int activeMethodCount;
        [FieldOffset(24)] public int Version;
        [FieldOffset(28)] public SessionFileContents contains;
        [FieldOffset(32)] public long StartTime;
        [FieldOffset(40)] public long EndTime;
        [FieldOffset(48)] public Pointer snapshotCause;
        [FieldOffset(56)] public CountersSection counters;
        /// <summary>Version &lt; 25: the root container starts here; from 25 on: its offset from
        /// the start of the file.</summary>
        [FieldOffset(96)] public long root;

        /// <summary>
        /// Read as UTF-16 characters, which is sound only for a header that passed the encoding
        /// check against 1200.
        /// </summary>
        public char* SnapshotCauseDescription { get { return (char*)snapshotCause.Ptr; } }

        /// <summary>
        /// Gives the address of this struct's own counters field, 56 bytes past its start. Called
        /// through a pointer into the mapped file, that address lies in the file.
        /// </summary>
        public CountersSection* getCountersSection()
        {
            fixed (CountersSection* c = &counters) return c;
        }

        /// <summary>
        /// Works from this struct's own address. For example, with Version 24 the container begins
        /// at the root field itself (self + 96); with Version 25 and root 4096 it begins 4096 bytes
        /// past the start of the header.
        /// </summary>
        public MethodContainer* getContainers()
        {
            fixed (SessionFile* self = &this)
                return Version < 25 ? (MethodContainer*)((byte*)self + 96) : (MethodContainer*)((byte*)self + (int)root);
        }

        /// <summary>
        /// Checks the header in the order of ValidationFailureReason and returns the first that
        /// fails, or Okay.
        /// </summary>
        public int Validate()
        {
            // Each check returns at once, so a header with several faults reports only the first
            // one in this order.
            if (magic != MagicValue) return (int)Reason.BadMagic;
            if (byteOrder != ByteOrderMark) return (int)Reason.BadEndian;
            if (Revision != CurrentRevision) return (int)Reason.BadRevision;
            if (encoding != Utf16Encoding) return (int)Reason.BadEncoding;
            // Versions 1 through 25 pass; 0, negative values and 26 or more give BadVersion.
            if (Version < 1 || Version > CurrentVersion) return (int)Reason.BadVersion;
            return (int)Reason.Okay;
        }
    }

    [StructLayout(LayoutKind.Explicit)]
    public unsafe struct MethodContainer
    {
        [System.Flags]
        public enum ContainerFlags : uint
        {
            IsUnloaded = 1,
            MethodHidden = 2,
            Leak = 4,
            Stack = 8,
            Temp = 16
        }

        /// <summary>
        /// Six longs, 48 bytes, placed at offset 72 of the container, so a container reaches at
        /// least byte 120.
        /// </summary>
        public struct MemoryContainerData
        {
            public long bytesAllocated;
            public long bytesReserved;
            public long userBytes;
            public long reservedBytes;
            public long tempAverageBytesAllocated;
            public long tempAverageBytesReserved;
        }

        /// <summary>The child list: its +8 is the offset of the first child container.</summary>
        public struct ChildList
        {
            public long count;
            public Pointer first;
        }

        [FieldOffset(0)] public Pointer parentOffset;
        /// <summary>
        /// A 4-byte int at 8, so bytes 12 to 16 lie unused before record at 16.
        /// </summary>
        [FieldOffset(8)] public int Type;
        /// <summary>The container's own record: the Machine for type 8, the Process for 7.</summary>
        [FieldOffset(16)] public Pointer record;
        [FieldOffset(24)] public Pointer nameOffset;
        [FieldOffset(32)] public Pointer sourceNameOffset;
        [FieldOffset(40)] public Pointer shortNameOffset;
        [FieldOffset(48)] public ContainerFlags flags;
        [FieldOffset(64)] public Pointer children;
        [FieldOffset(72)] public MemoryContainerData memory;

        public MethodContainer* Parent { get { return (MethodContainer*)parentOffset.Ptr; } }
        public char* Name { get { return (char*)nameOffset.Ptr; } }
        public char* SourceName { get { return (char*)sourceNameOffset.Ptr; } }
        public char* ShortName { get { return (char*)shortNameOffset.Ptr; } }

        /// <summary>
        /// Like getCountersSection, this gives an address inside this struct, here 72 bytes past
        /// its start.
        /// </summary>
        public MemoryContainerData* GetMemoryContainerData()
        {
            fixed (MemoryContainerData* m = &memory) return m;
        }
    }

    /// <summary>The path of a machine (its name) or of a process (its image).</summary>
    public unsafe struct ModuleInfo
    {
        public Pointer pathOffset;

        public char* Path { get { return (char*)pathOffset.Ptr; } }
    }

    /// <summary>
    /// Sequential layout: the order of the fields is the order of the bytes read from the file, so
    /// reordering or inserting a field moves every field after it.
    /// </summary>
    public unsafe struct Machine
    {
        public Pointer miOffset;
        /// <summary>Back to the machine's container (Module1.GetProcess).</summary>
        public Pointer container;
        public Pointer osNameOffset;
        public Pointer osArchitectureOffset;
        public int NumberOfProcessors;
        public uint ProcessorSpeedMhz;

        public ModuleInfo* mi { get { return (ModuleInfo*)miOffset.Ptr; } }
        public char* szOSName { get { return (char*)osNameOffset.Ptr; } }
        public char* szOSArchitecture { get { return (char*)osArchitectureOffset.Ptr; } }
    }

    /// <summary>
    /// Sequential like Machine: field order is file order.
    /// </summary>
    public unsafe struct Process
    {
        public Pointer miOffset;
        public Pointer commandLineOffset;
        public Pointer imageTypeOffset;
        public Pointer userNameOffset;
        public long StartTime;
        public long EndTime;
        public Pointer memoryAnalyzerDataOffset;
        public Pointer advisorDataOffset;
        public Pointer txSessionOffset;

        public ModuleInfo* mi { get { return (ModuleInfo*)miOffset.Ptr; } }
        public char* CommandLine { get { return (char*)commandLineOffset.Ptr; } }
        public char* ImageType { get { return (char*)imageTypeOffset.Ptr; } }
        public char* UserName { get { return (char*)userNameOffset.Ptr; } }
        /// <summary>
        /// Null when the process record holds no memory analyzer data; the example prints "none" in
        /// that case.
        /// </summary>
        public MemorySession* MemoryAnalyzerData { get { return (MemorySession*)memoryAnalyzerDataOffset.Ptr; } }
        public AdvisorSession* AdvisorData { get { return (AdvisorSession*)advisorDataOffset.Ptr; } }
        public TxSession* txSession { get { return (TxSession*)txSessionOffset.Ptr; } }
    }

    public struct MemorySession
    {
        public long UserBytes;
        public long SystemBytes;
        public long ReservedBytes;
    }

    /// <summary>
    /// No fields: only its address is handed out, and nothing here reads through it.
    /// </summary>
    public struct TxSession { }

    public struct AdvisorSession { }

    /// <summary>
    /// Sequential layout, so the field order is fixed by the file.
    /// </summary>
    public unsafe struct MethodMetaData
    {
        [System.Flags]
        public enum MetaFlags : uint
        {
            IsEntryPoint = 1,
            IsWebService = 2,
            IsRecursive = 4
        }

        public Pointer nameOffset;
        public Pointer namespaceOffset;
        public int startLine;
        public int endLine;
        public Pointer pcOffset;
        public Pointer allocationDataOffset;
        public Pointer allocationDataWithChildrenOffset;
        public Pointer mpdOffset;
        public long executionCount;
        public long ignoredExecutionCount;
        public MetaFlags flags;

        public char* Name { get { return (char*)nameOffset.Ptr; } }
        public char* m_ns { get { return (char*)namespaceOffset.Ptr; } }
        /// <summary>
        /// The tests link this to a SourceFile container whose sourceNameOffset holds the file
        /// name.
        /// </summary>
        public MethodContainer* pc { get { return (MethodContainer*)pcOffset.Ptr; } }
        public AllocationData* MethodAllocationData { get { return (AllocationData*)allocationDataOffset.Ptr; } }
        public AllocationData* MethodAllocationDataWithChildren { get { return (AllocationData*)allocationDataWithChildrenOffset.Ptr; } }
        public MethodPerformanceData* mpd { get { return (MethodPerformanceData*)mpdOffset.Ptr; } }
    }

    /// <summary>
    /// Five ints take 20 bytes. Sequential layout then pads to 24 so the longs are 8-aligned, which
    /// makes the struct 64 bytes.
    /// </summary>
    public struct AllocationData
    {
        public int sl_allocation_count;
        public int ml_allocation_count;
        public int ll_allocation_count;
        public int live_count;
        public int leaked_count;
        public long sl_allocation_size;
        public long ml_allocation_size;
        public long ll_allocation_size;
        public long live_size;
        public long leaked_size;
    }

    /// <summary>
    /// Size 120 fixes the record's length even though only five fields are named. The bytes between
    /// them are not read here.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 120)]
    public struct MethodPerformanceData
    {
        [FieldOffset(8)] public long cpuCycles;
        [FieldOffset(40)] public long cpuCyclesWithChildren;
        [FieldOffset(56)] public long elapsedCycles;
        [FieldOffset(104)] public long elapsedCyclesWithChildren;
        [FieldOffset(112)] public Pointer reportingData;
    }

    /// <summary>
    /// Five slots each, every one an offset to an IOMetric: 0 disk read, 1 disk write, 2 network
    /// read, 3 network write, 4 lock. A line's reporting block has only the first five.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 88)]
    public unsafe struct MethodReportingData
    {
        /// <summary>
        /// 5 × 8 = 40 bytes each: metrics fill bytes 8 to 48 and metricsWithChildren fill 48 to 88,
        /// exactly the declared Size. Each slot is a raw long offset, not a Pointer.
        /// </summary>
        [FieldOffset(8)] public fixed long metrics[5];
        [FieldOffset(48)] public fixed long metricsWithChildren[5];
    }

    [StructLayout(LayoutKind.Explicit, Size = 40)]
    public struct LinePerformanceData
    {
        [FieldOffset(8)] public long cpuCycles;
        [FieldOffset(16)] public long elapsedCycles;
        [FieldOffset(24)] public long cpuCyclesWithoutChildren;
        [FieldOffset(32)] public Pointer reportingData;
    }

    [StructLayout(LayoutKind.Explicit, Size = 40)]
    public struct IOMetric
    {
        [FieldOffset(8)] public long totalBytes;
        [FieldOffset(16)] public long elapsedClockTime;
        [FieldOffset(24)] public long operationCount;
        [FieldOffset(32)] public long errorCount;
    }

    /// <summary>
    /// 96 bytes. Only these fields are named, and bytes 40 to 88 are not read here.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 96)]
    public struct Line
    {
        [FieldOffset(0)] public int sourceLine;
        [FieldOffset(4)] public int numChildMethod;
        [FieldOffset(8)] public long executionCount;
        [FieldOffset(16)] public long cumulativeClears;
        [FieldOffset(24)] public Pointer allocData;
        [FieldOffset(32)] public Pointer performanceData;
        /// <summary>
        /// The tests reach a line's method through this pointer.
        /// </summary>
        [FieldOffset(88)] public Pointer methodMetaData;
    }

    public unsafe struct SourceLocation
    {
        public Pointer lineOffset;

        public Line* Line { get { return (Line*)lineOffset.Ptr; } }
    }

    public struct CallTrace
    {
        public cg calling_sourceloc;
    }

    public struct CalledMethod
    {
        public Pointer methodTo;
        public Pointer methodFrom;
        public Pointer allocData;
    }

    [StructLayout(LayoutKind.Explicit)]
    public unsafe struct AdvisorCallTrace
    {
        [FieldOffset(0)] public Pointer parentOffset;
        /// <summary>Its source locations; the last one is the traced method.</summary>
        [FieldOffset(8)] public cg sourceLocations;
        /// <summary>
        /// pid at 40 is a 4-byte int, so bytes 44 to 48 lie unused before executionCount.
        /// </summary>
        [FieldOffset(32)] public Pointer callSitePerformanceDataOffset;
        [FieldOffset(40)] public int pid;
        [FieldOffset(48)] public long executionCount;

        public AdvisorCallTrace* Parent { get { return (AdvisorCallTrace*)parentOffset.Ptr; } }
        public MethodPerformanceData* CallSitePerformanceData { get { return (MethodPerformanceData*)callSitePerformanceDataOffset.Ptr; } }

        /// <summary>
        /// Hands this struct's own address to Module1.GetMethodMetaData, so call it through a
        /// pointer into the file rather than on a copy.
        /// </summary>
        public MethodMetaData* LastMethodMetaData()
        {
            fixed (AdvisorCallTrace* self = &this) return Module1.GetMethodMetaData(self);
        }
    }

    public struct ClassMetaData
    {
        public Pointer className;
        public Pointer namespace_;
        public ulong numReferenceField;
        /// <summary>Offset to numReferenceField persisted strings, the reference fields' names.</summary>
        public Pointer referenceFieldNames;
        public long instanceSize;
        public long color;
        public long sumOfUserInstanceBytes;
        public long numUserInstances;
        public long sumOfSystemInstanceBytes;
        public long numSystemInstances;
        public long userPrivateBytes;
        public long systemPrivateBytes;
        public long leakedBytes;
        public long leakedCount;
        public long num_leak_referrers;
        public long num_leak_allocation_traces;
        public long num_alive_allocation_traces;
    }

    /// <summary>
    /// Single bits 0 to 17, combined in Instance.flags; for example Root with Leaked is 1 + 32 =
    /// 33.
    /// </summary>
    public enum InstanceFlags
    {
        Root = 1 << 0,
        PrivateParent = 1 << 1,
        PartOfCycle = 1 << 2,
        CycleHead = 1 << 3,
        Unreachable = 1 << 4,
        Leaked = 1 << 5,
        CanTrustClassFields = 1 << 6,
        IsArray = 1 << 7,
        IsReferenceObject = 1 << 8,
        IsUserObject = 1 << 9,
        ToString_StartsWithClassName = 1 << 10,
        NoPrivateParent = 1 << 11,
        IsPoeticLicenseRoot = 1 << 12,
        HasUserObjectPrivateChildren = 1 << 13,
        HasDirectPrivateParent = 1 << 14,
        IsPrivateOnlyToCycle = 1 << 15,
        SystemType_Meta = 1 << 16,
        ToString_Important = 1 << 17
    }

    /// <summary>Bytes 88 to 160 hold the keys of Module1's comparers and IsAltBitSet.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 176)]
    public unsafe struct Instance
    {
        [FieldOffset(0)] public Pointer cls;
        [FieldOffset(8)] public Pointer private_parent;
        [FieldOffset(16)] public Pointer u;
        [FieldOffset(24)] public Pointer toString;
        [FieldOffset(32)] public Pointer allocation_point;
        [FieldOffset(40)] public long size;
        [FieldOffset(48)] public long private_reference_size;
        [FieldOffset(56)] public ulong depthInGraph;
        /// <summary>
        /// Holds InstanceFlags values ORed together, stored as a uint.
        /// </summary>
        [FieldOffset(64)] public uint flags;
        [FieldOffset(68)] public uint invCount;
        [FieldOffset(72)] public long color;
        [FieldOffset(80)] public int numberLeakedReferrers;
        [FieldOffset(84)] public int privateReferencesObjectCount;
        /// <summary>Marks which of the class's reference fields hold a reference.</summary>
        [FieldOffset(160)] public BitSet referenceBits;

        /// <summary>
        /// The name of the field that holds out-reference i: the field of the i-th set bit of
        /// referenceBits. Null (no name) past the last set bit.
        /// </summary>
        public char* GetNameForOutbond(uint i)
        {
            fixed (BitSet* bits = &referenceBits)
            {
                ulong field = Module1.FindNthSetBit(bits, (int)i);
                if (field >= (ulong)bits->count)
                    return null;
                ClassMetaData* c = (ClassMetaData*)cls.Ptr;
                Pointer* names = (Pointer*)c->referenceFieldNames.Ptr;
                return (char*)names[field].Ptr;
            }
        }
    }

    /// <summary>
    /// Sequential: count is a 4-byte int followed by 4 bytes of padding, so bytes starts 8-aligned.
    /// </summary>
    public struct Referrer
    {
        public Pointer referrer;
        public int count;
        public long bytes;
        public int numberPaths;
        public int numberAP;
    }

    /// <summary>A native enumerable, handed in by the library's caller.</summary>
    public unsafe struct EnumerableBase
    {
        /// <summary>
        /// Called with the table's own address; returns a new enumerator table.
        /// </summary>
        public delegate* unmanaged<EnumerableBase*, EnumeratorBase*> GetEnumerator;
    }

    /// <summary>A native enumerator; Current gives the current record's address.</summary>
    public unsafe struct EnumeratorBase
    {
        /// <summary>
        /// Returns a byte rather than a bool; the tests' enumerator answers 1 while items remain
        /// and 0 after.
        /// </summary>
        public delegate* unmanaged<EnumeratorBase*, byte> MoveNext;
        public delegate* unmanaged<EnumeratorBase*, void*> Current;
        public delegate* unmanaged<EnumeratorBase*, void> Reset;
        /// <summary>
        /// The tests count one call to it per completed foreach.
        /// </summary>
        public delegate* unmanaged<EnumeratorBase*, void> Destruct;
    }
}
