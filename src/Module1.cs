/*
 * Binds native entry points from the C runtime, kernel32 and advapi32, and holds helpers that read
 * a memory-mapped session file, manage arrays of 4-byte pointers, build shared objects once, and
 * run the module's load and unload sequence. Session-file records are linked by 64-bit
 * self-relative offsets: a link's target is the address of the slot holding it plus the stored
 * value, and a stored zero stands for null. Lazily built shared objects follow one pattern: set a
 * guard bit, allocate 80 bytes with @new, construct in place, and clear the bit again if
 * construction throws. Initialize counts the domain in domainCount before calling bbw. Cleanup and
 * OnDomainUnload decrement that count and run bbz only when it reaches zero. A GCHandle in the
 * support record holds the failure message that ThrowModuleLoadException reports, and
 * InitializeDefaultDomain and InitializeUninitializer replace it with a message naming their own
 * stage.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using ContainerType = ZenvaVel.Analysis.SessionFile.MethodContainer.ContainerType;

internal unsafe partial class Module1
{
    /// <summary>
    /// FixedAddressValueType keeps each of these statics at one address for the module's lifetime,
    /// so a pointer to the field stays valid. OnDomainUnload flips unloadStarted from 0 to 1
    /// through Interlocked.Exchange, and only ResetUnloadStarted sets it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int unloadStarted;

    /// <summary>
    /// Each of the four progress states is returned to its default value by its own Reset method.
    /// </summary>
    [FixedAddressValueType]
    internal static d.Progress.State progressStateA;

    /// <summary>
    /// ResetInitializationFlag clears this flag, and that method touches no other field.
    /// </summary>
    [FixedAddressValueType]
    internal static bool initializationFlag;

    [FixedAddressValueType]
    internal static d.Progress.State progressStateB;

    /// <summary>
    /// OnDomainUnload does nothing while this is zero, so ResetModuleInitialized turns the unload
    /// handler into a no-op.
    /// </summary>
    [FixedAddressValueType]
    internal static int moduleInitialized;

    [FixedAddressValueType]
    internal static d.Progress.State progressStateC;

    [FixedAddressValueType]
    internal static d.Progress.State progressStateD;

    /// <summary>
    /// _initatexit_app_domain sets this and the two list pointers below together. The size starts
    /// at 32 for a 128-byte block, and begin equals end, which marks the list as empty.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// Holds the list start in the form returned by _encode_pointer, so _decode_pointer must turn
    /// it back into an address before it is dereferenced.
    /// </summary>
    [FixedAddressValueType]
    internal static delegate*<void>* __onexitbegin_app_domain;

    [FixedAddressValueType]
    internal static delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// GetLockObject builds a GCHandle from this value only when it is non-null. InitializeLock
    /// sets it to null when it creates a new lock object.
    /// </summary>
    [FixedAddressValueType]
    internal static void* lockHandle;

    /// <summary>
    /// Counts references taken through InitializeLock. The count goes back to zero whenever a new
    /// lock object is created, and ReleaseLockReference calls bcn when it drops back to zero.
    /// </summary>
    [FixedAddressValueType]
    internal static int lockReferenceCount;

    /// <summary>
    /// The NarrowString and WideString imports use ThisCall, so their first pointer is the string
    /// object being built, read or changed.
    /// </summary>
    [DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern std.@string* NarrowStringConstruct(std.@string* self);

    [DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern std.@string* NarrowStringConstruct(std.@string* self, sbyte* text);

    [DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern std.@string* NarrowStringConstruct(std.@string* self, std.@string* other);

    [DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void NarrowStringDestroy(std.@string* self);

    [DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern std.@string* NarrowStringAssign(std.@string* self, sbyte* text);

    [DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern sbyte* NarrowStringCStr(std.@string* self);

    [DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern std.wstring* WideStringConstruct(std.wstring* self);

    [DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern std.wstring* WideStringConstruct(std.wstring* self, char* text);

    [DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void WideStringDestroy(std.wstring* self);

    [DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern std.wstring* WideStringCopy(std.wstring* self, std.wstring* other);

    [DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern std.wstring* WideStringAssign(std.wstring* self, char* text);

    [DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern char* WideStringCStr(std.wstring* self);

    /// <summary>
    /// ReplaceAll calls this again on every loop pass, because each replacement can change the
    /// length of the string.
    /// </summary>
    [DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint WideStringLength(std.wstring* self);

    /// <summary>
    /// Returns uint.MaxValue, the 32-bit npos value, when the text does not occur at or after
    /// offset, and ReplaceAll stops searching on that value.
    /// </summary>
    [DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint WideStringFind(std.wstring* self, char* text, uint offset);

    [DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern std.wstring* WideStringSubstring(std.wstring* self, std.wstring* result, uint offset, uint count);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* @new(uint size);

    [DllImport("kernel32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* LocalFree(void* memory);

    [DllImport("advapi32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int RegCloseKey(HKEY__* key);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int __CxxQueryExceptionSize();

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int __CxxDetectRethrow(void* exceptionPointers);

    [DllImport("kernel32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int CloseHandle(void* handle);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int wcscpy_s(char* destination, uint size, char* source);

    [DllImport("kernel32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void OutputDebugStringA(sbyte* text);

    [DllImport("kernel32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void DeleteCriticalSection(_RTL_CRITICAL_SECTION* section);

    [DllImport("kernel32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int GetFileTime(void* file, _FILETIME* creationTime, _FILETIME* lastAccessTime, _FILETIME* lastWriteTime);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int strcat_s(sbyte* destination, uint size, sbyte* source);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int _vsnwprintf_s(char* buffer, uint size, uint count, char* format, sbyte* arguments);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int wcscat_s(char* destination, uint size, char* source);

    [DllImport("msvcrt", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _CxxThrowException(void* exceptionObject, _s__ThrowInfo* throwInfo);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern _ldiv_t ldiv(int numerator, int denominator);

    [DllImport("advapi32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int RegOpenKeyExW(HKEY__* key, char* subKey, uint options, uint access, HKEY__** result);

    [DllImport("kernel32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* CreateFileMappingW(void* file, _SECURITY_ATTRIBUTES* attributes, uint protect, uint maximumSizeHigh, uint maximumSizeLow, char* name);

    [DllImport("kernel32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void EnterCriticalSection(_RTL_CRITICAL_SECTION* section);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void __CxxUnregisterExceptionObject(void* exceptionObject, int state);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void delete(void* memory);

    [DllImport("kernel32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetLastError();

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int __CxxExceptionFilter(void* exceptionPointers, void* type, int adjectives, void* buildObject);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void DeleteArray(void* memory);

    [DllImport("kernel32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* CreateFileW(char* fileName, uint access, uint shareMode, _SECURITY_ATTRIBUTES* attributes, uint creationDisposition, uint flags, void* templateFile);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _invalid_parameter_noinfo();

    [DllImport("kernel32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void LeaveCriticalSection(_RTL_CRITICAL_SECTION* section);

    [DllImport("kernel32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint FormatMessageW(uint flags, void* source, uint messageId, uint languageId, char* buffer, uint size, sbyte** arguments);

    [DllImport("advapi32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int RegQueryValueExW(HKEY__* key, char* valueName, uint* reserved, uint* type, byte* data, uint* dataSize);

    [DllImport("kernel32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void InitializeCriticalSection(_RTL_CRITICAL_SECTION* section);

    [DllImport("kernel32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint FormatMessageA(uint flags, void* source, uint messageId, uint languageId, sbyte* buffer, uint size, sbyte** arguments);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int __CxxRegisterExceptionObject(void* exceptionPointers, void* frameInfo);

    [DllImport("kernel32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void OutputDebugStringW(char* text);

    /// <summary>
    /// CopyDefaultValue allocates its result with malloc, so the caller must release that buffer
    /// with free, not delete.
    /// </summary>
    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* malloc(uint size);

    [DllImport("kernel32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int SetEnvironmentVariableW(char* name, char* value);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void free(void* memory);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int _vsnprintf_s(sbyte* buffer, uint size, uint count, sbyte* format, sbyte* arguments);

    [DllImport("kernel32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* MapViewOfFileEx(void* mapping, uint access, uint offsetHigh, uint offsetLow, uint bytesToMap, void* baseAddress);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int _wtoi(char* text);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    public static extern void* NewArray(uint size);

    [DllImport("kernel32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint VirtualQuery(void* address, _MEMORY_BASIC_INFORMATION* buffer, uint length);

    [DllImport("kernel32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int UnmapViewOfFile(void* baseAddress);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern std.wstring* WideStringConcat(std.wstring* result, std.wstring* left, char* right);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern std.wstring* WideStringConcat(std.wstring* result, std.wstring* left, std.wstring* right);

    [DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern std.exception* ExceptionConstruct(std.exception* self, std.exception* other);

    [DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern std.exception* ExceptionConstruct(std.exception* self, sbyte** message, int noCopy);

    [DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern std.exception* ExceptionConstruct(std.exception* self, sbyte** message);

    [DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern std.exception* ExceptionConstruct(std.exception* self);

    [DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ExceptionDestroy(std.exception* self);

    [DllImport("kernel32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetEnvironmentVariableW(char* name, char* buffer, uint size);

    /// <summary>
    /// memmove_s is the copy step of every CopyRange, MoveRange and CopyBackward helper. Each one
    /// passes the byte count as both the destination size and the length to copy.
    /// </summary>
    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int memmove_s(void* destination, uint destinationSize, void* source, uint count);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void abort();

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    public static extern void* _getFiberPtrId();

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _amsg_exit(int code);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    public static extern void __security_init_cookie();

    [DllImport("kernel32", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint milliseconds);

    /// <summary>
    /// Initialize calls these overloads after a failed load, passing the message read from the
    /// support record's handle and, when it has one, the exception that caused the failure.
    /// </summary>
    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string message, Exception innerException);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string message);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowNestedModuleLoadException();

    /// <summary>
    /// Cleanup raises through this when its own steps fail, passing the exception that started the
    /// cleanup and the new one.
    /// </summary>
    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowCleanupException(Exception innerException, Exception nestedException);

    /// <summary>
    /// InitializeUninitializer passes an EventHandler for OnDomainUnload here.
    /// </summary>
    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void RegisterDomainUnload(EventHandler handler);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _cexit();

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* exceptionPointers);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void terminate();

    /// <summary>
    /// _initatexit_m and _initatexit_app_domain store only the encoded form of their list start.
    /// </summary>
    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* _encode_pointer(void* pointer);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* _decode_pointer(void* pointer);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* _encoded_null();

    /// <summary>
    /// ReplaceAll calls act once per match, passing the string, the match position, the length of
    /// the find text and the replacement text.
    /// </summary>
    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern std.wstring* act(std.wstring* self, uint position, uint length, char* text);

    /// <summary>
    /// QueryValue forwards its three arguments here unchanged and returns the result as it is.
    /// </summary>
    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool acy(char* valueName, char* buf, int flags);

    /// <summary>
    /// InitializeDetection runs ade and adf as its two checks. Because || short-circuits, adf is
    /// not called when ade returns true.
    /// </summary>
    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool ade();

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool adf();

    /// <summary>
    /// CreateDb, CreateDc and the GetShared builders call these imports with a fresh 80-byte block
    /// and the value 1, and the pointer each one returns becomes the built object.
    /// </summary>
    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern db* afl(db* self, int flags);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern dc* afn(dc* self, int flags);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern fo* alu(fo* self, int flags);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern hd* aoa(hd* self, int flags);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern he* aoe(he* self, int flags);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern hf* aoi(hf* self, int flags);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern hg* aom(hg* self, int flags);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern hh* aoq(hh* self, int flags);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern hi* aou(hi* self, int flags);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern hj* aoy(hj* self, int flags);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern hk* apc(hk* self, int flags);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern hl* apg(hl* self, int flags);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern hm* apk(hm* self, int flags);

    /// <summary>
    /// IsInitializationPending calls bbf first, and calls bbg only when the clause containing bbf
    /// is false.
    /// </summary>
    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool bbf();

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool bbg();

    /// <summary>
    /// InitializeDefaultDomain calls bbi after setting its failure message.
    /// </summary>
    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void bbi();

    /// <summary>
    /// Initialize calls bbw after counting the domain, so anything bbw throws reaches Initialize's
    /// catch blocks while the count is held.
    /// </summary>
    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void bbw(d.LanguageSupport* support);

    /// <summary>
    /// Cleanup and OnDomainUnload call bbz only in the call that brings domainCount to zero.
    /// </summary>
    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void bbz();

    /// <summary>
    /// InitializeLock hands its new lock object to bcl. IsLockInitialized treats a non-null bcm
    /// result as a live lock, and AcquireLock and ReleaseLock use the object bcm returns as the
    /// monitor.
    /// </summary>
    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void bcl(object lockObject);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern object bcm();

    /// <summary>
    /// ReleaseLockReference calls bcn when the lock reference count reaches zero.
    /// </summary>
    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void bcn();

    /// <summary>
    /// RegisterExitCallback passes the address of acc here.
    /// </summary>
    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int _atexit_m(delegate*<void> function);

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void acc();

    /// <summary>
    /// InvokeAppExitCallback and OnDomainUnload both call this during domain teardown.
    /// </summary>
    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _app_exit_callback();

    [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _exit_callback();

    /// <summary>
    /// Passes straight through to GetEnvironmentVariableW. The result is the number of characters
    /// copied without the terminator, or, when the buffer is too small, the required size including
    /// the terminator, or zero on failure.
    /// </summary>
    internal static uint GetEnvironmentVariable(char* lpName, char* lpBuffer, uint nSize)
    {
        return GetEnvironmentVariableW(lpName, lpBuffer, nSize);
    }

    internal static void RegisterExitCallback()
    {
        // Registers acc through _atexit_m and discards the int result, so a failed registration
        // goes unnoticed here.
        _atexit_m(&acc);
    }

    /// <summary>
    /// This two-argument delete ignores both pointers and frees nothing. CreateAuxContainer's
    /// finally calls it when construction did not finish.
    /// </summary>
    internal static void delete(void* memory, void* place)
    {
    }

    internal static sbyte* LogicErrorWhat(std.logic_error* error)
    {
        // Reads the string member 12 bytes into the error object and returns its character buffer
        // through NarrowStringCStr. The pointer belongs to that string and stays valid only while
        // the error object lives and its string is unchanged.
        return NarrowStringCStr((std.@string*)((nint)error + 12));
    }

    internal static sbyte* RuntimeErrorWhat(std.runtime_error* error)
    {
        // Uses the same 12-byte offset and lookup as LogicErrorWhat, here for a runtime_error.
        return NarrowStringCStr((std.@string*)((nint)error + 12));
    }

    /// <summary>
    /// Replaces each occurrence of pFind in s with pWith, working left to right, and returns the
    /// number of replacements made. s is changed in place.
    /// </summary>
    internal static uint ReplaceAll(std.wstring* s, char* pFind, char* pWith)
    {
        // A null find text returns 0 before anything is read.
        if (pFind == null)
        {
            return 0u;
        }
        char* findEnd = pFind;
        while (*findEnd != '\0')
        {
            findEnd++;
        }
        uint findLength = (uint)(findEnd - pFind);
        // An empty find text returns 0, since searching for it would match at every position and
        // the loop would never advance past a match.
        if (findLength == 0u)
        {
            return 0u;
        }
        // pWith is measured without a null check, so callers must pass a valid string, which may
        // be empty.
        char* withEnd = pWith;
        while (*withEnd != '\0')
        {
            withEnd++;
        }
        uint withLength = (uint)(withEnd - pWith);
        uint position = 0u;
        uint count = 0u;
        // An empty s skips the loop and returns 0 without searching.
        if (0u < WideStringLength(s))
        {
            do
            {
                position = WideStringFind(s, pFind, position);
                // uint.MaxValue is npos and means there is no match at or after position.
                if (position == uint.MaxValue)
                {
                    break;
                }
                act(s, position, findLength, pWith);
                count = count + 1u;
                // The next search starts just past the inserted text, so a replacement that
                // contains the find text is never matched again. Example: s = aXbXc, find X, with
                // YY. The match at 1 gives aYYbXc and position 3. The match at 4 gives aYYbYYc and
                // position 6. The next search returns npos, so count is 2.
                position = withLength + position;
            }
            while (position < WideStringLength(s));
        }
        return count;
    }

    /// <summary>
    /// Returns acy's result for the same valueName, buf and flags. The attribute marshals the bool
    /// as a single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool QueryValue(char* valueName, char* buf, int flags)
    {
        return acy(valueName, buf, flags);
    }

    /// <summary>
    /// Copies defaultValue into the caller's buffer or into new malloc memory, and reports lengths
    /// in characters. After a copy, neededlen excludes the terminator. When nothing is copied, it
    /// holds the full size including the terminator, so callers can tell the two cases apart. With
    /// neither buffer pointer usable, only neededlen is set, to that full size.
    /// </summary>
    internal static void CopyDefaultValue(char* optBuf, uint cchOptBuf, uint* neededlen, char** mallocBuf, char* defaultValue, int flags)
    {
        char* end = defaultValue;
        while (*end != '\0')
        {
            end++;
        }
        uint length = (uint)(end - defaultValue);
        uint required = length;
        // When bit 0 of flags is set and the value does not end in a backslash, one more character
        // is counted. Example: C:\Temp has 7 characters, so flags 1 gives 8 and flags 0 keeps 7.
        if ((flags & 1) != 0 && *(end - 1) != '\\')
        {
            required = length + 1u;
        }
        // Adds room for the terminator, so required is now the buffer size in characters. In the
        // C:\Temp example with flags 1 it is 9.
        required = required + 1u;
        // A caller buffer is used whenever one is given with a nonzero size. In that case
        // mallocBuf only ever receives optBuf or zero, never new memory.
        if (optBuf != null && cchOptBuf != 0u)
        {
            // The value fits: it is copied, neededlen gets required minus one, and mallocBuf gets
            // optBuf. Example: required 9 with cchOptBuf 9 copies the value and reports 8.
            if (required <= cchOptBuf)
            {
                wcscpy_s(optBuf, cchOptBuf, defaultValue);
                if (neededlen != null)
                {
                    *(int*)neededlen = (int)required - 1;
                }
                if (mallocBuf != null)
                {
                    *(int*)mallocBuf = (int)optBuf;
                }
            }
            else
            {
                *(short*)optBuf = 0;
                // The buffer is too small: it becomes an empty string, neededlen gets the full
                // required size so the caller can retry with a buffer that large, and mallocBuf is
                // set to zero.
                if (neededlen != null)
                {
                    *(int*)neededlen = (int)required;
                }
                if (mallocBuf != null)
                {
                    *(int*)mallocBuf = 0;
                }
            }
        }
        else if (mallocBuf != null)
        {
            // There is no usable caller buffer but mallocBuf is given. Each character takes two
            // bytes, so required 9 allocates 18 bytes, and the caller receives that memory.
            void* buffer = malloc(required << 1);
            *(int*)mallocBuf = (int)buffer;
            wcscpy_s((char*)buffer, required, defaultValue);
            // As after a copy into a caller buffer, neededlen excludes the terminator here.
            if (neededlen != null)
            {
                *(int*)neededlen = (int)required - 1;
            }
        }
        else if (neededlen != null)
        {
            *(int*)neededlen = (int)required;
        }
    }

    /// <summary>
    /// Runs the detection once. detectionInitialized is set before the checks, so later calls do
    /// nothing even if both checks returned false.
    /// </summary>
    internal static void InitializeDetection()
    {
        if (!detectionInitialized)
        {
            detectionInitialized = true;
            // Of the two checks, this method only ever sets detected to true; it never clears it.
            if (ade() || adf())
            {
                detected = true;
            }
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFeatureEnabled()
    {
        return false;
    }

    /// <summary>
    /// IsFeatureEnabled always returns false, so featureEnabled is always false after this.
    /// </summary>
    internal static void InitializeFeatureFlag()
    {
        featureEnabled = IsFeatureEnabled();
    }

    /// <summary>
    /// Reads the 64-bit self-relative offset at the start of the record. A zero offset means there
    /// is no text, which counts as empty, and so does text whose first character is the terminator.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsEmpty(nmpersist.String* value)
    {
        long offset = *(long*)value;
        if (offset == 0L)
        {
            return true;
        }
        // The offset is truncated to int before it is added to the record's address.
        char* text = (char*)((nint)value + (int)offset);
        // This is null only when the record address plus the offset comes to zero.
        if (text == null)
        {
            return true;
        }
        // The scan runs to the terminator, even though only the first character decides the
        // result.
        char* end = text;
        while (*end != '\0')
        {
            end++;
        }
        return end - text == 0;
    }

    /// <summary>
    /// Returns the index of the set bit whose zero-based rank is n, scanning upward from bit 0. If
    /// fewer than n + 1 bits are set, it returns the bit count. Example: word 0 = 0b10110 with n =
    /// 1 passes bit 1, then returns 2. A negative n returns the first set bit.
    /// </summary>
    internal static ulong FindNthSetBit(nmpersist.BitSet* bits, int n)
    {
        // The bit count is the 64-bit value 8 bytes into the BitSet. When it is zero, the method
        // returns that zero at once.
        ulong size = (ulong)(*(long*)((nint)bits + 8));
        if (0ul < size)
        {
            // The offset at +0 is self-relative to the BitSet itself, and the word address is
            // rebuilt from it on every pass.
            long offset = *(long*)bits;
            uint index = 0u;
            do
            {
                uint* words;
                if (offset == 0L)
                {
                    words = null;
                }
                else
                {
                    words = (uint*)((int)offset + (nint)bits);
                }
                // C# keeps only the low 5 bits of a 32-bit shift count, so 1u << index tests bit
                // (index mod 32) of word index >> 5. Example: index 33 tests bit 1 of word 1.
                uint mask = 1u << (int)index;
                if ((words[index >> 5] & mask) == mask)
                {
                    // remaining holds n from before the decrement, so a set bit is returned when n
                    // had already counted down to 0.
                    int remaining = n;
                    n = n - 1;
                    if (remaining <= 0)
                    {
                        return index;
                    }
                }
                index = index + 1u;
            }
            while (index < size);
        }
        return size;
    }

    /// <summary>
    /// Tests bit f in the 32-bit words that start 112 bytes into the instance. Example: f = 37
    /// reads the word at +116, because 37 &gt;&gt; 5 is 1, and tests mask 1 &lt;&lt; 5, because the
    /// shift uses 37 mod 32.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsAltBitSet(sessionFile.Instance* instance, int f)
    {
        ulong bit = (ulong)f;
        uint mask = 1u << (int)bit;
        int word = *(int*)((nint)instance + (int)((bit >> 5) * 4ul) + 112);
        return (word & (int)mask) == (int)mask;
    }

    /// <summary>
    /// Returns true only when the 64-bit value at +96 of first is strictly larger than the one in
    /// second, so equal values give false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDataIndexGreater(sessionFile.Instance* first, sessionFile.Instance* second)
    {
        return *(long*)((nint)first + 96) > *(long*)((nint)second + 96);
    }

    /// <summary>
    /// Makes the same strict comparison on the signed 32-bit values at +156 of each instance.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDirectValueGreater(sessionFile.Instance* first, sessionFile.Instance* second)
    {
        return *(int*)((nint)first + 156) > *(int*)((nint)second + 156);
    }

    /// <summary>
    /// Makes the same strict comparison on the 64-bit values at +88.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsMethodIdGreater(sessionFile.Instance* first, sessionFile.Instance* second)
    {
        return *(long*)((nint)first + 88) > *(long*)((nint)second + 88);
    }

    /// <summary>
    /// Reads slot reportType in a table of 8-byte self-relative offsets that starts at array. The
    /// result is the slot address plus the stored offset, or null when the offset or that sum is
    /// zero. Example: reportType 2 reads the slot 16 bytes in.
    /// </summary>
    internal static sessionFile.IOMetric* GetReportMetric(sessionFile.MethodReportingData* data, nmpersist.cl* array, int reportType)
    {
        nint slot = reportType * 8 + (nint)array;
        long offset = *(long*)slot;
        // The second test catches an offset that points back to address zero.
        if (offset == 0L || (int)offset + slot == 0)
        {
            return null;
        }
        return (sessionFile.IOMetric*)((int)offset + slot);
    }

    /// <summary>
    /// Follows the self-relative link at +112 of the performance data to its reporting data, then
    /// looks reportType up in the table that starts 8 bytes into that record. A zero link returns
    /// null.
    /// </summary>
    internal static sessionFile.IOMetric* GetPrimaryMetric(sessionFile.MethodPerformanceData* data, int reportType)
    {
        nint slot = (nint)data + 112;
        long offset = *(long*)slot;
        if (offset == 0L || (int)offset + slot == 0)
        {
            return null;
        }
        nint reporting = (int)offset + slot;
        return GetReportMetric((sessionFile.MethodReportingData*)reporting, (nmpersist.cl*)(reporting + 8), reportType);
    }

    /// <summary>
    /// Follows the same path as GetPrimaryMetric, but the table starts 48 bytes into the reporting
    /// data, 40 bytes after the primary table.
    /// </summary>
    internal static sessionFile.IOMetric* GetSecondaryMetric(sessionFile.MethodPerformanceData* data, int reportType)
    {
        nint slot = (nint)data + 112;
        long offset = *(long*)slot;
        if (offset == 0L || (int)offset + slot == 0)
        {
            return null;
        }
        nint reporting = (int)offset + slot;
        return GetReportMetric((sessionFile.MethodReportingData*)reporting, (nmpersist.cl*)(reporting + 48), reportType);
    }

    /// <summary>
    /// Uses the value at +16 of the trace minus one as the index into the source location array at
    /// +8. From the chosen entry it follows two self-relative links: first to the entry's target,
    /// then from that target's slot at +88 to the method record. A zero at either link gives null.
    /// </summary>
    internal static sessionFile.MethodMetaData* GetMethodMetaData(sessionFile.AdvisorCallTrace* trace)
    {
        ulong line = (ulong)(*(long*)((nint)trace + 16));
        sessionFile.SourceLocation* location = GetSourceLocation((nmpersist.cg*)((nint)trace + 8), line - 1ul);
        long locationOffset = *(long*)location;
        nint locationTarget = locationOffset == 0L ? 0 : (int)locationOffset + (nint)location;
        nint methodSlot = locationTarget + 88;
        // The read of the +88 slot is skipped when the location link was zero, so a missing
        // location gives null instead of a read at address 88.
        long methodOffset = locationTarget == 0 ? 0L : *(long*)methodSlot;
        nint method = methodOffset == 0L ? 0 : (int)methodOffset + methodSlot;
        return (sessionFile.MethodMetaData*)method;
    }

    /// <summary>
    /// Walks from the machine to its first child container. A process is returned only when that
    /// container's type tag is Process, otherwise null.
    /// </summary>
    internal static sessionFile.Process* GetProcess(sessionFile.SessionFile* file)
    {
        // Starts from the machine record's slot at +8, not from the record's start. It then
        // follows the same chain as GetMachine: +64 to the list, the list's +8 to the first
        // container, and the container's +16 to the payload.
        nint machineSlot = (nint)GetMachine(file) + 8;
        long machineOffset = *(long*)machineSlot;
        nint machineData = machineOffset == 0L ? 0 : (int)machineOffset + machineSlot;
        nint listSlot = machineData + 64;
        long listOffset = *(long*)listSlot;
        nint list = listOffset == 0L ? 0 : (int)listOffset + listSlot;
        nint containerSlot = list + 8;
        long containerOffset = *(long*)containerSlot;
        nint container = containerOffset == 0L ? 0 : (int)containerOffset + containerSlot;
        if (*(int*)(container + 8) == (int)ContainerType.Process)
        {
            // The process record is reached through one more self-relative link at the container's
            // +16.
            nint processSlot = container + 16;
            long processOffset = *(long*)processSlot;
            nint process = processOffset == 0L ? 0 : (int)processOffset + processSlot;
            return (sessionFile.Process*)process;
        }
        return null;
    }

    /// <summary>
    /// Files whose version field at offset 24 is below 25 embed the root record at offset 96. Newer
    /// files store a self-relative offset there instead, so both layouts are read. The container's
    /// type tag at +8 must be Machine, or null is returned.
    /// </summary>
    internal static sessionFile.Machine* GetMachine(sessionFile.SessionFile* file)
    {
        nint root;
        if (*(int*)((nint)file + 24) < 25)
        {
            root = (nint)file + 96;
        }
        else
        {
            // Unlike the other links here, this offset is added to the file's start rather than to
            // the slot that holds it. A stored zero therefore makes the root the file start
            // itself.
            root = (int)(*(long*)((nint)file + 96)) + (nint)file;
        }
        // From the root, +64 links to the list and the list's +8 links to its first container.
        // Only that first container is examined.
        nint listSlot = root + 64;
        long listOffset = *(long*)listSlot;
        nint list = listOffset == 0L ? 0 : (int)listOffset + listSlot;
        nint containerSlot = list + 8;
        long containerOffset = *(long*)containerSlot;
        nint container = containerOffset == 0L ? 0 : (int)containerOffset + containerSlot;
        if (*(int*)(container + 8) == (int)ContainerType.Machine)
        {
            // The machine record is reached through one more self-relative link at the container's
            // +16.
            nint machineSlot = container + 16;
            long machineOffset = *(long*)machineSlot;
            nint machine = machineOffset == 0L ? 0 : (int)machineOffset + machineSlot;
            return (sessionFile.Machine*)machine;
        }
        return null;
    }

    /// <summary>
    /// Allocates 80 bytes and constructs them through afl with 1. A null allocation returns null
    /// without calling afl. If afl throws, constructed stays false and the finally frees the block
    /// before the exception moves on. Unlike GetSharedDb, every call builds a new object.
    /// </summary>
    internal static db* CreateDb()
    {
        db* memory = (db*)@new(80u);
        bool constructed = false;
        db* result;
        try
        {
            if (memory != null)
            {
                result = afl(memory, 1);
            }
            else
            {
                result = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)memory);
            }
        }
        return result;
    }

    /// <summary>
    /// Builds the shared instance once. Bit 0 of sharedDbGuard is set before construction. If
    /// construction throws, the finally clears the bit again, so the next call retries instead of
    /// returning a null cached result.
    /// </summary>
    internal static db* GetSharedDb()
    {
        // Only bit 0 of the guard marks the build as done or under way. The |= below and the later
        // &= 4294967294u, which clears bit 0 alone, leave every other bit of the guard unchanged.
        if ((sharedDbGuard & 1u) == 0u)
        {
            sharedDbGuard |= 1u;
            bool initialized = false;
            try
            {
                // If afl throws, the inner finally frees the raw block, and then the outer finally
                // clears the guard bit. Both run, in that order, for the same exception.
                db* memory = (db*)@new(80u);
                bool constructed = false;
                db* result;
                try
                {
                    if (memory != null)
                    {
                        result = afl(memory, 1);
                    }
                    else
                    {
                        result = null;
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete((void*)memory);
                    }
                }
                // sharedDb is written before initialized is set. A null result from a failed
                // allocation is therefore cached too, and later calls return it without trying
                // again.
                sharedDb = result;
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    sharedDbGuard &= 4294967294u;
                }
            }
        }
        return sharedDb;
    }

    /// <summary>
    /// Uses the same allocate-and-construct steps as CreateDb, constructing through afn, and
    /// returns a new object on each call.
    /// </summary>
    internal static dc* CreateDc()
    {
        dc* memory = (dc*)@new(80u);
        bool constructed = false;
        dc* result;
        try
        {
            if (memory != null)
            {
                result = afn(memory, 1);
            }
            else
            {
                result = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)memory);
            }
        }
        return result;
    }

    /// <summary>
    /// Same once-only pattern as GetSharedDb, with its guard in bit 0 of sharedDcGuard.
    /// </summary>
    internal static dc* GetSharedDc()
    {
        if ((sharedDcGuard & 1u) == 0u)
        {
            sharedDcGuard |= 1u;
            bool initialized = false;
            try
            {
                dc* memory = (dc*)@new(80u);
                bool constructed = false;
                dc* result;
                try
                {
                    if (memory != null)
                    {
                        // Construction goes through afn, with the same failure handling as
                        // GetSharedDb.
                        result = afn(memory, 1);
                    }
                    else
                    {
                        result = null;
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete((void*)memory);
                    }
                }
                // As in GetSharedDb, a null allocation is cached here and returned on later calls.
                sharedDc = result;
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    sharedDcGuard &= 4294967294u;
                }
            }
        }
        return sharedDc;
    }

    /// <summary>
    /// Opens an existing file and wraps it in a 16-byte mapping record. Mode 4 opens it for reading
    /// only, and every other mode asks for both read and write access. It returns null if the open
    /// fails or MapFile returns 0. In either case the record is freed, and on the MapFile failure
    /// CloseMappedFile runs first.
    /// </summary>
    internal static nmpersist.MemoryMappedFile* OpenMappedFile(char* pPath, int mode, void* dwAddress)
    {
        uint access;
        // 0xC0000000 is GENERIC_READ | GENERIC_WRITE, and 0x80000000 is GENERIC_READ alone.
        if (mode != 4)
        {
            access = 0xC0000000u;
        }
        else
        {
            access = 0x80000000u;
        }
        nmpersist.MemoryMappedFile* memory = (nmpersist.MemoryMappedFile*)@new(16u);
        bool constructed = false;
        nmpersist.MemoryMappedFile* file;
        try
        {
            // The record's four 32-bit fields start as 0, 0, 1 and 0 at offsets 0, 4, 8 and 12.
            // The file handle is written into the first field below.
            if (memory != null)
            {
                *(int*)memory = 0;
                *(int*)((nint)memory + 4) = 0;
                *(int*)((nint)memory + 12) = 0;
                *(int*)((nint)memory + 8) = 1;
                file = memory;
            }
            else
            {
                file = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)memory);
            }
        }
        // Share mode 1 is FILE_SHARE_READ. Disposition 3 is OPEN_EXISTING, so a missing file makes
        // the call fail rather than creating the file. 128 is FILE_ATTRIBUTE_NORMAL.
        void* handle = CreateFileW(pPath, access, 1u, null, 3u, 128u, null);
        *(int*)file = (int)handle;
        // -1 is INVALID_HANDLE_VALUE. The record already holds it, but nothing was opened, so the
        // record is freed without calling CloseHandle.
        if ((nint)handle == -1)
        {
            delete((void*)file);
            return null;
        }
        // MapFile receives mode and the preferred address unchanged. A nonzero result hands the
        // record to the caller with the file still open.
        if (MapFile(file, mode, dwAddress) != 0)
        {
            return file;
        }
        CloseMappedFile(file);
        delete((void*)file);
        return null;
    }

    /// <summary>
    /// Resolves an array iterator to its element. The iterator's first field points at the
    /// container, whose +0 holds a self-relative offset to the elements and whose +16 holds the
    /// element size. The element address is that start plus size times the 64-bit index at iterator
    /// +8. Example: size 24 and index 3 give start + 72. An iterator with no container aborts the
    /// process.
    /// </summary>
    internal static nmpersist.dg* GetDgElement(nmpersist.cj.array_iterator* iterator)
    {
        if (*(int*)iterator == 0)
        {
            abort();
        }
        nmpersist.cj* container = (nmpersist.cj*)(*(int*)iterator);
        long offset = *(long*)container;
        nint elements = offset == 0L ? 0 : (int)offset + (nint)container;
        return (nmpersist.dg*)(int)((long)(uint)*(int*)((nint)container + 16) * *(long*)((nint)iterator + 8) + elements);
    }

    /// <summary>
    /// Decrements the 32-bit count at +28 and, when it reaches zero, clears the field at +24. A
    /// count already at zero is left alone, so extra calls cannot wrap it around to uint.MaxValue.
    /// </summary>
    internal static void ReleaseReference(std.ci* lockObject)
    {
        uint count = (uint)(*(int*)((nint)lockObject + 28));
        if (count != 0u)
        {
            count = count - 1u;
            *(int*)((nint)lockObject + 28) = (int)count;
            if (count == 0u)
            {
                *(int*)((nint)lockObject + 24) = 0;
            }
        }
    }

    /// <summary>
    /// Both iterators must refer to the same non-null container, read from their first fields, or
    /// _invalid_parameter_noinfo is called. If that call returns, the positions at +4 are still
    /// compared.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IteratorEquals(std.z.aa* left, std.z.aa* _Right)
    {
        int container = *(int*)left;
        if (container == 0 || container != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((nint)left + 4) == *(int*)((nint)_Right + 4);
    }

    /// <summary>
    /// Makes the same container check as IteratorEquals, with the position test negated.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IteratorNotEquals(std.z.aa* left, std.z.aa* _Right)
    {
        int container = *(int*)left;
        if (container == 0 || container != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((nint)left + 4) != *(int*)((nint)_Right + 4);
    }

    /// <summary>
    /// Fills result with the vector's first field as the container and the value at +12 as the
    /// position. It first checks, as unsigned values, that +12 does not exceed the value at +16.
    /// The container field is cleared first and filled only after the check.
    /// </summary>
    internal static std.y* GetLastIterator(std.x* vector, std.y* result)
    {
        int last = *(int*)((nint)vector + 12);
        *(int*)result = 0;
        if (!((uint)last <= (uint)(*(int*)((nint)vector + 16))))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)vector;
        *(int*)((nint)result + 4) = last;
        return result;
    }

    /// <summary>
    /// Works like GetLastIterator and makes the same +12 &lt;= +16 check, but the position is the
    /// value at +16.
    /// </summary>
    internal static std.y* GetEndIterator(std.x* vector, std.y* result)
    {
        int end = *(int*)((nint)vector + 16);
        *(int*)result = 0;
        if (!((uint)(*(int*)((nint)vector + 12)) <= (uint)end))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)vector;
        *(int*)((nint)result + 4) = end;
        return result;
    }

    /// <summary>
    /// Makes the same container check and position comparison for the std.af iterator type.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IteratorNotEquals(std.af* left, std.af* _Right)
    {
        int container = *(int*)left;
        if (container == 0 || container != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((nint)left + 4) != *(int*)((nint)_Right + 4);
    }

    /// <summary>
    /// Uses the same layout and arithmetic as GetDgElement: the size at container +16 times the
    /// 64-bit index at iterator +8, plus the element start.
    /// </summary>
    internal static sessionFile.Instance* GetInstanceElement(nmpersist.cq.array_iterator* iterator)
    {
        if (*(int*)iterator == 0)
        {
            abort();
        }
        nmpersist.cq* container = (nmpersist.cq*)(*(int*)iterator);
        long offset = *(long*)container;
        nint elements = offset == 0L ? 0 : (int)offset + (nint)container;
        return (sessionFile.Instance*)(int)((long)(uint)*(int*)((nint)container + 16) * *(long*)((nint)iterator + 8) + elements);
    }

    /// <summary>
    /// Uses the same layout and arithmetic as GetDgElement, here yielding a referrer record.
    /// </summary>
    internal static sessionFile.Referrer* GetReferrerElement(nmpersist.cy.array_iterator* iterator)
    {
        if (*(int*)iterator == 0)
        {
            abort();
        }
        nmpersist.cy* container = (nmpersist.cy*)(*(int*)iterator);
        long offset = *(long*)container;
        nint elements = offset == 0L ? 0 : (int)offset + (nint)container;
        return (sessionFile.Referrer*)(int)((long)(uint)*(int*)((nint)container + 16) * *(long*)((nint)iterator + 8) + elements);
    }

    /// <summary>
    /// Frees the GCHandle whose value is kept in the record's first 32-bit field, then zeroes that
    /// field. It must run only once per allocated handle.
    /// </summary>
    [DebuggerStepThrough]
    internal static void FreeHandle(ed* handle)
    {
        var pointer = new IntPtr(*(int*)handle);
        var gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(int*)handle = 0;
    }

    /// <summary>
    /// Returns the 32-bit field 4 bytes into the pool. The overloads for the other pool types below
    /// make the same read.
    /// </summary>
    internal static int GetFreeCount(sessionFile.ef* pool)
    {
        return *(int*)((nint)pool + 4);
    }

    /// <summary>
    /// Frees the block whose address sits in the container's first 32-bit field, and leaves that
    /// field holding the old address.
    /// </summary>
    internal static void DeleteProxy(std.eq* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.ev* container)
    {
        delete((void*)(*(int*)container));
    }

    /// <summary>
    /// Ignores the allocator and the count and passes _Ptr to delete.
    /// </summary>
    internal static void Deallocate(std.er* allocator, sessionFile.Instance** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Writes the 32-bit value at _Val into _Count consecutive 4-byte slots starting at _Ptr, and
    /// returns the address just past them. Example: _Count 3 writes at +0, +4 and +8 and returns
    /// _Ptr + 12. _Count 0 writes nothing and returns _Ptr.
    /// </summary>
    internal static sessionFile.Instance** FillN(std.x* allocator, sessionFile.Instance** _Ptr, uint _Count, sessionFile.Instance** _Val)
    {
        sessionFile.Instance** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (sessionFile.Instance**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (sessionFile.Instance**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    /// <summary>
    /// Differs from the other element getters in two ways: the size is at container +12, and the
    /// index is a 32-bit value at iterator +4. Their product is taken in 32 bits before it is
    /// widened. Example: size 40 and index 5 give start + 200.
    /// </summary>
    internal static sessionFile.Line* GetLineElement(nmpersist.cr.array_iterator* iterator)
    {
        if (*(int*)iterator == 0)
        {
            abort();
        }
        nmpersist.cr* container = (nmpersist.cr*)(*(int*)iterator);
        long offset = *(long*)container;
        nint elements = offset == 0L ? 0 : (int)offset + (nint)container;
        return (sessionFile.Line*)(int)((long)(uint)(*(int*)((nint)container + 12) * *(int*)((nint)iterator + 4)) + elements);
    }

    /// <summary>
    /// Uses the same layout and arithmetic as GetDgElement for the source location array, which
    /// GetMethodMetaData indexes.
    /// </summary>
    internal static sessionFile.SourceLocation* GetSourceLocationElement(nmpersist.cg.array_iterator* iterator)
    {
        if (*(int*)iterator == 0)
        {
            abort();
        }
        nmpersist.cg* container = (nmpersist.cg*)(*(int*)iterator);
        long offset = *(long*)container;
        nint elements = offset == 0L ? 0 : (int)offset + (nint)container;
        return (sessionFile.SourceLocation*)(int)((long)(uint)*(int*)((nint)container + 16) * *(long*)((nint)iterator + 8) + elements);
    }

    /// <summary>
    /// Same once-only pattern, with its guard in bit 0 of sharedFoGuard.
    /// </summary>
    internal static fo* GetSharedFo()
    {
        if ((sharedFoGuard & 1u) == 0u)
        {
            sharedFoGuard |= 1u;
            bool initialized = false;
            try
            {
                fo* memory = (fo*)@new(80u);
                bool constructed = false;
                fo* result;
                try
                {
                    if (memory != null)
                    {
                        result = alu(memory, 1);
                    }
                    else
                    {
                        result = null;
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete((void*)memory);
                    }
                }
                // As in GetSharedDb, a null allocation is cached and returned on later calls.
                sharedFo = result;
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    sharedFoGuard &= 4294967294u;
                }
            }
        }
        return sharedFo;
    }

    /// <summary>
    /// Reads the same field at +4 as the first GetFreeCount.
    /// </summary>
    internal static int GetFreeCount(sessionFile.fp* pool)
    {
        return *(int*)((nint)pool + 4);
    }

    internal static int GetFreeCount(sessionFile.fq* pool)
    {
        return *(int*)((nint)pool + 4);
    }

    internal static int GetFreeCount(sessionFile.fr* pool)
    {
        return *(int*)((nint)pool + 4);
    }

    internal static int GetFreeCount(sessionFile.fs* pool)
    {
        return *(int*)((nint)pool + 4);
    }

    internal static int GetFreeCount(sessionFile.ft* pool)
    {
        return *(int*)((nint)pool + 4);
    }

    /// <summary>
    /// Reads the same field at +4, for the fu pool type.
    /// </summary>
    internal static int GetFreeCount(sessionFile.fu* pool)
    {
        return *(int*)((nint)pool + 4);
    }

    internal static int GetFreeCount(sessionFile.fv* pool)
    {
        return *(int*)((nint)pool + 4);
    }

    internal static int GetFreeCount(sessionFile.fw* pool)
    {
        return *(int*)((nint)pool + 4);
    }

    internal static int GetFreeCount(sessionFile.fx* pool)
    {
        return *(int*)((nint)pool + 4);
    }

    /// <summary>
    /// Reads the same field at +4, for the fy pool type.
    /// </summary>
    internal static int GetFreeCount(sessionFile.fy* pool)
    {
        return *(int*)((nint)pool + 4);
    }

    /// <summary>
    /// For std.fz this frees the 4-byte proxy that CreateAuxContainer stored in the first field.
    /// The field keeps the stale address afterwards.
    /// </summary>
    internal static void DeleteProxy(std.fz* container)
    {
        delete((void*)(*(int*)container));
    }

    /// <summary>
    /// Frees the block addressed by the first field, as the other DeleteProxy overloads do.
    /// </summary>
    internal static void DeleteProxy(std.ga* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.ge* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.gi* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.gm* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.gq* container)
    {
        delete((void*)(*(int*)container));
    }

    /// <summary>
    /// Does the same fill as the first FillN, over an array of pool pointers.
    /// </summary>
    internal static db.ConstantSizeObjectPool** FillN(std.fk* allocator, db.ConstantSizeObjectPool** _Ptr, uint _Count, db.ConstantSizeObjectPool** _Val)
    {
        db.ConstantSizeObjectPool** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (db.ConstantSizeObjectPool**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (db.ConstantSizeObjectPool**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    /// <summary>
    /// Does the same fill, over sessionFile.ee pointers.
    /// </summary>
    internal static sessionFile.ee** FillN(std.fl* allocator, sessionFile.ee** _Ptr, uint _Count, sessionFile.ee** _Val)
    {
        sessionFile.ee** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (sessionFile.ee**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (sessionFile.ee**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    /// <summary>
    /// Does the same fill, over dc pool pointers.
    /// </summary>
    internal static dc.ConstantSizeObjectPool** FillN(std.fm* allocator, dc.ConstantSizeObjectPool** _Ptr, uint _Count, dc.ConstantSizeObjectPool** _Val)
    {
        dc.ConstantSizeObjectPool** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (dc.ConstantSizeObjectPool**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (dc.ConstantSizeObjectPool**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    /// <summary>
    /// Does the same fill, over sessionFile.ef pointers.
    /// </summary>
    internal static sessionFile.ef** FillN(std.fn* allocator, sessionFile.ef** _Ptr, uint _Count, sessionFile.ef** _Val)
    {
        sessionFile.ef** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (sessionFile.ef**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (sessionFile.ef**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    /// <summary>
    /// Uses the same once-only build as GetSharedDb, with bit 0 of sharedHdGuard as the guard and
    /// aoa as the constructor. A throw clears the bit so the next call tries again, and a null
    /// allocation is cached.
    /// </summary>
    internal static hd* GetSharedHd()
    {
        if ((sharedHdGuard & 1u) == 0u)
        {
            sharedHdGuard |= 1u;
            bool initialized = false;
            try
            {
                hd* memory = (hd*)@new(80u);
                bool constructed = false;
                hd* result;
                try
                {
                    if (memory != null)
                    {
                        result = aoa(memory, 1);
                    }
                    else
                    {
                        result = null;
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete((void*)memory);
                    }
                }
                sharedHd = result;
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    sharedHdGuard &= 4294967294u;
                }
            }
        }
        return sharedHd;
    }

    /// <summary>
    /// Uses the same once-only build, with bit 0 of sharedHeGuard as the guard and aoe as the
    /// constructor.
    /// </summary>
    internal static he* GetSharedHe()
    {
        if ((sharedHeGuard & 1u) == 0u)
        {
            sharedHeGuard |= 1u;
            bool initialized = false;
            try
            {
                he* memory = (he*)@new(80u);
                bool constructed = false;
                he* result;
                try
                {
                    if (memory != null)
                    {
                        result = aoe(memory, 1);
                    }
                    else
                    {
                        result = null;
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete((void*)memory);
                    }
                }
                sharedHe = result;
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    sharedHeGuard &= 4294967294u;
                }
            }
        }
        return sharedHe;
    }

    /// <summary>
    /// Uses the same once-only build, with bit 0 of sharedHfGuard as the guard and aoi as the
    /// constructor.
    /// </summary>
    internal static hf* GetSharedHf()
    {
        if ((sharedHfGuard & 1u) == 0u)
        {
            sharedHfGuard |= 1u;
            bool initialized = false;
            try
            {
                hf* memory = (hf*)@new(80u);
                bool constructed = false;
                hf* result;
                try
                {
                    if (memory != null)
                    {
                        result = aoi(memory, 1);
                    }
                    else
                    {
                        result = null;
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete((void*)memory);
                    }
                }
                sharedHf = result;
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    sharedHfGuard &= 4294967294u;
                }
            }
        }
        return sharedHf;
    }

    /// <summary>
    /// Uses the same once-only build, with bit 0 of sharedHgGuard as the guard and aom as the
    /// constructor.
    /// </summary>
    internal static hg* GetSharedHg()
    {
        if ((sharedHgGuard & 1u) == 0u)
        {
            sharedHgGuard |= 1u;
            bool initialized = false;
            try
            {
                hg* memory = (hg*)@new(80u);
                bool constructed = false;
                hg* result;
                try
                {
                    if (memory != null)
                    {
                        result = aom(memory, 1);
                    }
                    else
                    {
                        result = null;
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete((void*)memory);
                    }
                }
                sharedHg = result;
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    sharedHgGuard &= 4294967294u;
                }
            }
        }
        return sharedHg;
    }

    /// <summary>
    /// Uses the same once-only build, with bit 0 of sharedHhGuard as the guard and aoq as the
    /// constructor.
    /// </summary>
    internal static hh* GetSharedHh()
    {
        if ((sharedHhGuard & 1u) == 0u)
        {
            sharedHhGuard |= 1u;
            bool initialized = false;
            try
            {
                hh* memory = (hh*)@new(80u);
                bool constructed = false;
                hh* result;
                try
                {
                    if (memory != null)
                    {
                        result = aoq(memory, 1);
                    }
                    else
                    {
                        result = null;
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete((void*)memory);
                    }
                }
                sharedHh = result;
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    sharedHhGuard &= 4294967294u;
                }
            }
        }
        return sharedHh;
    }

    /// <summary>
    /// Uses the same once-only build, with bit 0 of sharedHiGuard as the guard and aou as the
    /// constructor.
    /// </summary>
    internal static hi* GetSharedHi()
    {
        if ((sharedHiGuard & 1u) == 0u)
        {
            sharedHiGuard |= 1u;
            bool initialized = false;
            try
            {
                hi* memory = (hi*)@new(80u);
                bool constructed = false;
                hi* result;
                try
                {
                    if (memory != null)
                    {
                        result = aou(memory, 1);
                    }
                    else
                    {
                        result = null;
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete((void*)memory);
                    }
                }
                sharedHi = result;
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    sharedHiGuard &= 4294967294u;
                }
            }
        }
        return sharedHi;
    }

    /// <summary>
    /// Uses the same once-only build, with bit 0 of sharedHjGuard as the guard and aoy as the
    /// constructor.
    /// </summary>
    internal static hj* GetSharedHj()
    {
        if ((sharedHjGuard & 1u) == 0u)
        {
            sharedHjGuard |= 1u;
            bool initialized = false;
            try
            {
                hj* memory = (hj*)@new(80u);
                bool constructed = false;
                hj* result;
                try
                {
                    if (memory != null)
                    {
                        result = aoy(memory, 1);
                    }
                    else
                    {
                        result = null;
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete((void*)memory);
                    }
                }
                sharedHj = result;
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    sharedHjGuard &= 4294967294u;
                }
            }
        }
        return sharedHj;
    }

    /// <summary>
    /// Uses the same once-only build, with bit 0 of sharedHkGuard as the guard and apc as the
    /// constructor.
    /// </summary>
    internal static hk* GetSharedHk()
    {
        if ((sharedHkGuard & 1u) == 0u)
        {
            sharedHkGuard |= 1u;
            bool initialized = false;
            try
            {
                hk* memory = (hk*)@new(80u);
                bool constructed = false;
                hk* result;
                try
                {
                    if (memory != null)
                    {
                        result = apc(memory, 1);
                    }
                    else
                    {
                        result = null;
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete((void*)memory);
                    }
                }
                sharedHk = result;
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    sharedHkGuard &= 4294967294u;
                }
            }
        }
        return sharedHk;
    }

    /// <summary>
    /// Uses the same once-only build, with bit 0 of sharedHlGuard as the guard and apg as the
    /// constructor.
    /// </summary>
    internal static hl* GetSharedHl()
    {
        if ((sharedHlGuard & 1u) == 0u)
        {
            sharedHlGuard |= 1u;
            bool initialized = false;
            try
            {
                hl* memory = (hl*)@new(80u);
                bool constructed = false;
                hl* result;
                try
                {
                    if (memory != null)
                    {
                        result = apg(memory, 1);
                    }
                    else
                    {
                        result = null;
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete((void*)memory);
                    }
                }
                sharedHl = result;
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    sharedHlGuard &= 4294967294u;
                }
            }
        }
        return sharedHl;
    }

    /// <summary>
    /// Uses the same once-only build, with bit 0 of sharedHmGuard as the guard and apk as the
    /// constructor.
    /// </summary>
    internal static hm* GetSharedHm()
    {
        if ((sharedHmGuard & 1u) == 0u)
        {
            sharedHmGuard |= 1u;
            bool initialized = false;
            try
            {
                hm* memory = (hm*)@new(80u);
                bool constructed = false;
                hm* result;
                try
                {
                    if (memory != null)
                    {
                        result = apk(memory, 1);
                    }
                    else
                    {
                        result = null;
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete((void*)memory);
                    }
                }
                sharedHm = result;
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    sharedHmGuard &= 4294967294u;
                }
            }
        }
        return sharedHm;
    }

    /// <summary>
    /// Allocates a 4-byte proxy that holds the container's address, then stores the proxy's address
    /// in the container's first field, so each points at the other. A null allocation leaves null
    /// in the container's first field.
    /// </summary>
    internal static std.fz* CreateAuxContainer(std.fz* container, std.ex* _Al)
    {
        void* memory = @new(4u);
        bool constructed = false;
        std._Aux_cont* proxy;
        try
        {
            if (memory != null)
            {
                *(int*)memory = (int)container;
                proxy = (std._Aux_cont*)memory;
            }
            else
            {
                proxy = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                // This two-argument delete is the empty overload declared earlier, so it releases
                // nothing.
                delete(memory, memory);
            }
        }
        *(int*)container = (int)proxy;
        return container;
    }

    /// <summary>
    /// Frees the node with delete and ignores the allocator and the count.
    /// </summary>
    internal static void Deallocate(std.hn* allocator, std.gr._Node* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.gu* allocator, stdext.dj._List_position* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Frees the pool pointer array with delete, as the other Deallocate overloads do.
    /// </summary>
    internal static void Deallocate(std.gb* allocator, db.ConstantSizeObjectPool** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.gf* allocator, sessionFile.ee** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.gj* allocator, dc.ConstantSizeObjectPool** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.gn* allocator, sessionFile.ef** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Does the same 4-byte fill as the first FillN, over fo pool pointers.
    /// </summary>
    internal static fo.ConstantSizeObjectPool** FillN(std.hb* allocator, fo.ConstantSizeObjectPool** _Ptr, uint _Count, fo.ConstantSizeObjectPool** _Val)
    {
        fo.ConstantSizeObjectPool** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (fo.ConstantSizeObjectPool**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (fo.ConstantSizeObjectPool**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    /// <summary>
    /// Does the same fill, over cj iterator pointers.
    /// </summary>
    internal static nmpersist.cj.array_iterator** FillN(std.hc* allocator, nmpersist.cj.array_iterator** _Ptr, uint _Count, nmpersist.cj.array_iterator** _Val)
    {
        nmpersist.cj.array_iterator** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (nmpersist.cj.array_iterator**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (nmpersist.cj.array_iterator**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    /// <summary>
    /// Frees the block addressed by the first field.
    /// </summary>
    internal static void DeleteProxy(std.ir* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.iw* container)
    {
        delete((void*)(*(int*)container));
    }

    /// <summary>
    /// Does the same fill, over hd pool pointers.
    /// </summary>
    internal static hd.ConstantSizeObjectPool** FillN(std.hr* allocator, hd.ConstantSizeObjectPool** _Ptr, uint _Count, hd.ConstantSizeObjectPool** _Val)
    {
        hd.ConstantSizeObjectPool** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (hd.ConstantSizeObjectPool**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (hd.ConstantSizeObjectPool**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    /// <summary>
    /// Does the same fill, over cz.da pointers.
    /// </summary>
    internal static nmpersist.cz.da** FillN(std.hs* allocator, nmpersist.cz.da** _Ptr, uint _Count, nmpersist.cz.da** _Val)
    {
        nmpersist.cz.da** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (nmpersist.cz.da**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (nmpersist.cz.da**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    internal static he.ConstantSizeObjectPool** FillN(std.ht* allocator, he.ConstantSizeObjectPool** _Ptr, uint _Count, he.ConstantSizeObjectPool** _Val)
    {
        he.ConstantSizeObjectPool** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (he.ConstantSizeObjectPool**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (he.ConstantSizeObjectPool**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    /// <summary>
    /// Does the same fill, over cg iterator pointers.
    /// </summary>
    internal static nmpersist.cg.array_iterator** FillN(std.hu* allocator, nmpersist.cg.array_iterator** _Ptr, uint _Count, nmpersist.cg.array_iterator** _Val)
    {
        nmpersist.cg.array_iterator** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (nmpersist.cg.array_iterator**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (nmpersist.cg.array_iterator**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    internal static hf.ConstantSizeObjectPool** FillN(std.hv* allocator, hf.ConstantSizeObjectPool** _Ptr, uint _Count, hf.ConstantSizeObjectPool** _Val)
    {
        hf.ConstantSizeObjectPool** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (hf.ConstantSizeObjectPool**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (hf.ConstantSizeObjectPool**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    internal static nmpersist.dx.dy** FillN(std.hw* allocator, nmpersist.dx.dy** _Ptr, uint _Count, nmpersist.dx.dy** _Val)
    {
        nmpersist.dx.dy** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (nmpersist.dx.dy**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (nmpersist.dx.dy**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    internal static hg.ConstantSizeObjectPool** FillN(std.hx* allocator, hg.ConstantSizeObjectPool** _Ptr, uint _Count, hg.ConstantSizeObjectPool** _Val)
    {
        hg.ConstantSizeObjectPool** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (hg.ConstantSizeObjectPool**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (hg.ConstantSizeObjectPool**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    /// <summary>
    /// Does the same fill, over cy iterator pointers.
    /// </summary>
    internal static nmpersist.cy.array_iterator** FillN(std.hy* allocator, nmpersist.cy.array_iterator** _Ptr, uint _Count, nmpersist.cy.array_iterator** _Val)
    {
        nmpersist.cy.array_iterator** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (nmpersist.cy.array_iterator**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (nmpersist.cy.array_iterator**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    internal static hh.ConstantSizeObjectPool** FillN(std.hz* allocator, hh.ConstantSizeObjectPool** _Ptr, uint _Count, hh.ConstantSizeObjectPool** _Val)
    {
        hh.ConstantSizeObjectPool** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (hh.ConstantSizeObjectPool**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (hh.ConstantSizeObjectPool**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    internal static nmpersist.cw.cx** FillN(std.ia* allocator, nmpersist.cw.cx** _Ptr, uint _Count, nmpersist.cw.cx** _Val)
    {
        nmpersist.cw.cx** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (nmpersist.cw.cx**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (nmpersist.cw.cx**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    internal static hi.ConstantSizeObjectPool** FillN(std.ib* allocator, hi.ConstantSizeObjectPool** _Ptr, uint _Count, hi.ConstantSizeObjectPool** _Val)
    {
        hi.ConstantSizeObjectPool** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (hi.ConstantSizeObjectPool**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (hi.ConstantSizeObjectPool**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    /// <summary>
    /// Does the same fill, over cu.cv pointers.
    /// </summary>
    internal static nmpersist.cu.cv** FillN(std.ic* allocator, nmpersist.cu.cv** _Ptr, uint _Count, nmpersist.cu.cv** _Val)
    {
        nmpersist.cu.cv** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (nmpersist.cu.cv**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (nmpersist.cu.cv**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    internal static hj.ConstantSizeObjectPool** FillN(std.ie* allocator, hj.ConstantSizeObjectPool** _Ptr, uint _Count, hj.ConstantSizeObjectPool** _Val)
    {
        hj.ConstantSizeObjectPool** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (hj.ConstantSizeObjectPool**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (hj.ConstantSizeObjectPool**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    internal static nmpersist.cr.array_iterator** FillN(std.ig* allocator, nmpersist.cr.array_iterator** _Ptr, uint _Count, nmpersist.cr.array_iterator** _Val)
    {
        nmpersist.cr.array_iterator** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (nmpersist.cr.array_iterator**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (nmpersist.cr.array_iterator**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    internal static hk.ConstantSizeObjectPool** FillN(std.ih* allocator, hk.ConstantSizeObjectPool** _Ptr, uint _Count, hk.ConstantSizeObjectPool** _Val)
    {
        hk.ConstantSizeObjectPool** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (hk.ConstantSizeObjectPool**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (hk.ConstantSizeObjectPool**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    /// <summary>
    /// Does the same fill, over cs.ct pointers.
    /// </summary>
    internal static nmpersist.cs.ct** FillN(std.ii* allocator, nmpersist.cs.ct** _Ptr, uint _Count, nmpersist.cs.ct** _Val)
    {
        nmpersist.cs.ct** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (nmpersist.cs.ct**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (nmpersist.cs.ct**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    internal static hl.ConstantSizeObjectPool** FillN(std.ij* allocator, hl.ConstantSizeObjectPool** _Ptr, uint _Count, hl.ConstantSizeObjectPool** _Val)
    {
        hl.ConstantSizeObjectPool** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (hl.ConstantSizeObjectPool**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (hl.ConstantSizeObjectPool**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    internal static nmpersist.co.cp** FillN(std.ik* allocator, nmpersist.co.cp** _Ptr, uint _Count, nmpersist.co.cp** _Val)
    {
        nmpersist.co.cp** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (nmpersist.co.cp**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (nmpersist.co.cp**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    internal static hm.ConstantSizeObjectPool** FillN(std.il* allocator, hm.ConstantSizeObjectPool** _Ptr, uint _Count, hm.ConstantSizeObjectPool** _Val)
    {
        hm.ConstantSizeObjectPool** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (hm.ConstantSizeObjectPool**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (hm.ConstantSizeObjectPool**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    /// <summary>
    /// Does the same fill, over cq iterator pointers.
    /// </summary>
    internal static nmpersist.cq.array_iterator** FillN(std.im* allocator, nmpersist.cq.array_iterator** _Ptr, uint _Count, nmpersist.cq.array_iterator** _Val)
    {
        nmpersist.cq.array_iterator** current = _Ptr;
        var remaining = _Count;
        if (0u < _Count)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining -= 1u;
                current = (nmpersist.cq.array_iterator**)((nint)current + 4L);
            }
            while (remaining > 0u);
        }
        return (nmpersist.cq.array_iterator**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    /// <summary>
    /// This run of DeleteProxy overloads makes the same single delete of the block addressed by the
    /// container's first field.
    /// </summary>
    internal static void DeleteProxy(std.ju* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.jy* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.kc* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.kg* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.kk* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.ko* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.ks* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.kw* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.la* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.le* container)
    {
        delete((void*)(*(int*)container));
    }

    /// <summary>
    /// Frees the block addressed by the first field.
    /// </summary>
    internal static void DeleteProxy(std.li* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.lm* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.lq* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.lu* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.ly* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.md* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.mh* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.ml* container)
    {
        delete((void*)(*(int*)container));
    }

    internal static void DeleteProxy(std.mp* container)
    {
        delete((void*)(*(int*)container));
    }

    /// <summary>
    /// Frees the block addressed by the first field.
    /// </summary>
    internal static void DeleteProxy(std.mu* container)
    {
        delete((void*)(*(int*)container));
    }

    /// <summary>
    /// This run of Deallocate overloads passes _Ptr to delete and ignores the allocator and the
    /// count.
    /// </summary>
    internal static void Deallocate(std.io* allocator, fo.ConstantSizeObjectPool** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.it* allocator, nmpersist.cj.array_iterator** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.jr* allocator, hd.ConstantSizeObjectPool** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.jv* allocator, nmpersist.cz.da** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.jz* allocator, he.ConstantSizeObjectPool** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.kd* allocator, nmpersist.cg.array_iterator** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.kh* allocator, hf.ConstantSizeObjectPool** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.kl* allocator, nmpersist.dx.dy** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.kp* allocator, hg.ConstantSizeObjectPool** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Passes _Ptr to delete and ignores the count.
    /// </summary>
    internal static void Deallocate(std.kt* allocator, nmpersist.cy.array_iterator** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.kx* allocator, hh.ConstantSizeObjectPool** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.lb* allocator, nmpersist.cw.cx** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.lf* allocator, hi.ConstantSizeObjectPool** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.lj* allocator, nmpersist.cu.cv** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.ln* allocator, hj.ConstantSizeObjectPool** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.lr* allocator, nmpersist.cr.array_iterator** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.lv* allocator, hk.ConstantSizeObjectPool** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.lz* allocator, nmpersist.cs.ct** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.me* allocator, hl.ConstantSizeObjectPool** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.mi* allocator, nmpersist.co.cp** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static void Deallocate(std.mm* allocator, hm.ConstantSizeObjectPool** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Passes _Ptr to delete and ignores the count.
    /// </summary>
    internal static void Deallocate(std.mq* allocator, nmpersist.cq.array_iterator** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Copies the 4-byte elements of [_First, _Last) to _Dest and returns the end of the copy.
    /// Example: a 12-byte span gives count 3, copies 12 bytes and returns _Dest + 12. An empty
    /// range copies nothing and returns _Dest.
    /// </summary>
    internal static sessionFile.Instance*** CopyRange(sessionFile.Instance*** _First, sessionFile.Instance*** _Last, sessionFile.Instance*** _Dest, std.gt* _Al)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Dest;
        if (count > 0u)
        {
            // The byte count is passed as both the destination size and the length, so memmove_s's
            // size check always passes, and memmove semantics allow the two ranges to overlap.
            memmove_s(_Dest, (uint)byteCount, _First, (uint)byteCount);
        }
        return (sessionFile.Instance***)end;
    }

    /// <summary>
    /// Makes the same forward copy as CopyRange, with the allocator first and the destination last.
    /// </summary>
    internal static sessionFile.Instance** MoveRange(std.x* allocator, sessionFile.Instance** _First, sessionFile.Instance** _Last, sessionFile.Instance** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (sessionFile.Instance**)end;
    }

    /// <summary>
    /// Copies [_First, _Last) so that it ends at _Dest, and returns the new start, which is _Dest
    /// minus the byte length. Example: 3 elements with _Dest at 0x2010 land in 0x2004 to 0x2010,
    /// and 0x2004 is returned. Because memmove_s allows overlap, this can shift elements toward the
    /// end of the same buffer.
    /// </summary>
    internal static sessionFile.Instance** CopyBackward(sessionFile.Instance** _First, sessionFile.Instance** _Last, sessionFile.Instance** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (sessionFile.Instance**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    /// <summary>
    /// Makes the same forward copy as the Instance MoveRange, over db pool pointers.
    /// </summary>
    internal static db.ConstantSizeObjectPool** MoveRange(std.fk* allocator, db.ConstantSizeObjectPool** _First, db.ConstantSizeObjectPool** _Last, db.ConstantSizeObjectPool** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (db.ConstantSizeObjectPool**)end;
    }

    /// <summary>
    /// Makes the same backward copy as the Instance CopyBackward, over db pool pointers.
    /// </summary>
    internal static db.ConstantSizeObjectPool** CopyBackward(db.ConstantSizeObjectPool** _First, db.ConstantSizeObjectPool** _Last, db.ConstantSizeObjectPool** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (db.ConstantSizeObjectPool**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    internal static sessionFile.ee** MoveRange(std.fl* allocator, sessionFile.ee** _First, sessionFile.ee** _Last, sessionFile.ee** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (sessionFile.ee**)end;
    }

    internal static sessionFile.ee** CopyBackward(sessionFile.ee** _First, sessionFile.ee** _Last, sessionFile.ee** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (sessionFile.ee**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    /// <summary>
    /// Makes the same forward copy, over dc pool pointers.
    /// </summary>
    internal static dc.ConstantSizeObjectPool** MoveRange(std.fm* allocator, dc.ConstantSizeObjectPool** _First, dc.ConstantSizeObjectPool** _Last, dc.ConstantSizeObjectPool** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (dc.ConstantSizeObjectPool**)end;
    }

    internal static dc.ConstantSizeObjectPool** CopyBackward(dc.ConstantSizeObjectPool** _First, dc.ConstantSizeObjectPool** _Last, dc.ConstantSizeObjectPool** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (dc.ConstantSizeObjectPool**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    internal static sessionFile.ef** MoveRange(std.fn* allocator, sessionFile.ef** _First, sessionFile.ef** _Last, sessionFile.ef** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (sessionFile.ef**)end;
    }

    /// <summary>
    /// Makes the same backward copy, over sessionFile.ef pointers.
    /// </summary>
    internal static sessionFile.ef** CopyBackward(sessionFile.ef** _First, sessionFile.ef** _Last, sessionFile.ef** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (sessionFile.ef**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    internal static fo.ConstantSizeObjectPool** MoveRange(std.hb* allocator, fo.ConstantSizeObjectPool** _First, fo.ConstantSizeObjectPool** _Last, fo.ConstantSizeObjectPool** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (fo.ConstantSizeObjectPool**)end;
    }

    internal static fo.ConstantSizeObjectPool** CopyBackward(fo.ConstantSizeObjectPool** _First, fo.ConstantSizeObjectPool** _Last, fo.ConstantSizeObjectPool** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (fo.ConstantSizeObjectPool**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    /// <summary>
    /// Makes the same forward copy, over cj iterator pointers.
    /// </summary>
    internal static nmpersist.cj.array_iterator** MoveRange(std.hc* allocator, nmpersist.cj.array_iterator** _First, nmpersist.cj.array_iterator** _Last, nmpersist.cj.array_iterator** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (nmpersist.cj.array_iterator**)end;
    }

    internal static nmpersist.cj.array_iterator** CopyBackward(nmpersist.cj.array_iterator** _First, nmpersist.cj.array_iterator** _Last, nmpersist.cj.array_iterator** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (nmpersist.cj.array_iterator**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    internal static hd.ConstantSizeObjectPool** MoveRange(std.hr* allocator, hd.ConstantSizeObjectPool** _First, hd.ConstantSizeObjectPool** _Last, hd.ConstantSizeObjectPool** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (hd.ConstantSizeObjectPool**)end;
    }

    /// <summary>
    /// Makes the same backward copy, over hd pool pointers.
    /// </summary>
    internal static hd.ConstantSizeObjectPool** CopyBackward(hd.ConstantSizeObjectPool** _First, hd.ConstantSizeObjectPool** _Last, hd.ConstantSizeObjectPool** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (hd.ConstantSizeObjectPool**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    internal static nmpersist.cz.da** MoveRange(std.hs* allocator, nmpersist.cz.da** _First, nmpersist.cz.da** _Last, nmpersist.cz.da** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (nmpersist.cz.da**)end;
    }

    internal static nmpersist.cz.da** CopyBackward(nmpersist.cz.da** _First, nmpersist.cz.da** _Last, nmpersist.cz.da** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (nmpersist.cz.da**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    internal static he.ConstantSizeObjectPool** MoveRange(std.ht* allocator, he.ConstantSizeObjectPool** _First, he.ConstantSizeObjectPool** _Last, he.ConstantSizeObjectPool** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (he.ConstantSizeObjectPool**)end;
    }

    internal static he.ConstantSizeObjectPool** CopyBackward(he.ConstantSizeObjectPool** _First, he.ConstantSizeObjectPool** _Last, he.ConstantSizeObjectPool** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (he.ConstantSizeObjectPool**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    /// <summary>
    /// Makes the same forward copy, over cg iterator pointers.
    /// </summary>
    internal static nmpersist.cg.array_iterator** MoveRange(std.hu* allocator, nmpersist.cg.array_iterator** _First, nmpersist.cg.array_iterator** _Last, nmpersist.cg.array_iterator** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (nmpersist.cg.array_iterator**)end;
    }

    internal static nmpersist.cg.array_iterator** CopyBackward(nmpersist.cg.array_iterator** _First, nmpersist.cg.array_iterator** _Last, nmpersist.cg.array_iterator** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (nmpersist.cg.array_iterator**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    internal static hf.ConstantSizeObjectPool** MoveRange(std.hv* allocator, hf.ConstantSizeObjectPool** _First, hf.ConstantSizeObjectPool** _Last, hf.ConstantSizeObjectPool** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (hf.ConstantSizeObjectPool**)end;
    }

    internal static hf.ConstantSizeObjectPool** CopyBackward(hf.ConstantSizeObjectPool** _First, hf.ConstantSizeObjectPool** _Last, hf.ConstantSizeObjectPool** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (hf.ConstantSizeObjectPool**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    internal static nmpersist.dx.dy** MoveRange(std.hw* allocator, nmpersist.dx.dy** _First, nmpersist.dx.dy** _Last, nmpersist.dx.dy** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (nmpersist.dx.dy**)end;
    }

    /// <summary>
    /// Makes the same backward copy, over dx.dy pointers.
    /// </summary>
    internal static nmpersist.dx.dy** CopyBackward(nmpersist.dx.dy** _First, nmpersist.dx.dy** _Last, nmpersist.dx.dy** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (nmpersist.dx.dy**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    internal static hg.ConstantSizeObjectPool** MoveRange(std.hx* allocator, hg.ConstantSizeObjectPool** _First, hg.ConstantSizeObjectPool** _Last, hg.ConstantSizeObjectPool** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (hg.ConstantSizeObjectPool**)end;
    }

    internal static hg.ConstantSizeObjectPool** CopyBackward(hg.ConstantSizeObjectPool** _First, hg.ConstantSizeObjectPool** _Last, hg.ConstantSizeObjectPool** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (hg.ConstantSizeObjectPool**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    /// <summary>
    /// Makes the same forward copy, over cy iterator pointers.
    /// </summary>
    internal static nmpersist.cy.array_iterator** MoveRange(std.hy* allocator, nmpersist.cy.array_iterator** _First, nmpersist.cy.array_iterator** _Last, nmpersist.cy.array_iterator** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (nmpersist.cy.array_iterator**)end;
    }

    internal static nmpersist.cy.array_iterator** CopyBackward(nmpersist.cy.array_iterator** _First, nmpersist.cy.array_iterator** _Last, nmpersist.cy.array_iterator** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (nmpersist.cy.array_iterator**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    internal static hh.ConstantSizeObjectPool** MoveRange(std.hz* allocator, hh.ConstantSizeObjectPool** _First, hh.ConstantSizeObjectPool** _Last, hh.ConstantSizeObjectPool** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (hh.ConstantSizeObjectPool**)end;
    }

    internal static hh.ConstantSizeObjectPool** CopyBackward(hh.ConstantSizeObjectPool** _First, hh.ConstantSizeObjectPool** _Last, hh.ConstantSizeObjectPool** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (hh.ConstantSizeObjectPool**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    internal static nmpersist.cw.cx** MoveRange(std.ia* allocator, nmpersist.cw.cx** _First, nmpersist.cw.cx** _Last, nmpersist.cw.cx** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (nmpersist.cw.cx**)end;
    }

    /// <summary>
    /// Makes the same backward copy, over cw.cx pointers.
    /// </summary>
    internal static nmpersist.cw.cx** CopyBackward(nmpersist.cw.cx** _First, nmpersist.cw.cx** _Last, nmpersist.cw.cx** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (nmpersist.cw.cx**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    internal static hi.ConstantSizeObjectPool** MoveRange(std.ib* allocator, hi.ConstantSizeObjectPool** _First, hi.ConstantSizeObjectPool** _Last, hi.ConstantSizeObjectPool** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (hi.ConstantSizeObjectPool**)end;
    }

    internal static hi.ConstantSizeObjectPool** CopyBackward(hi.ConstantSizeObjectPool** _First, hi.ConstantSizeObjectPool** _Last, hi.ConstantSizeObjectPool** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (hi.ConstantSizeObjectPool**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    /// <summary>
    /// Makes the same forward copy, over cu.cv pointers.
    /// </summary>
    internal static nmpersist.cu.cv** MoveRange(std.ic* allocator, nmpersist.cu.cv** _First, nmpersist.cu.cv** _Last, nmpersist.cu.cv** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (nmpersist.cu.cv**)end;
    }

    internal static nmpersist.cu.cv** CopyBackward(nmpersist.cu.cv** _First, nmpersist.cu.cv** _Last, nmpersist.cu.cv** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (nmpersist.cu.cv**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    internal static hj.ConstantSizeObjectPool** MoveRange(std.ie* allocator, hj.ConstantSizeObjectPool** _First, hj.ConstantSizeObjectPool** _Last, hj.ConstantSizeObjectPool** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (hj.ConstantSizeObjectPool**)end;
    }

    internal static hj.ConstantSizeObjectPool** CopyBackward(hj.ConstantSizeObjectPool** _First, hj.ConstantSizeObjectPool** _Last, hj.ConstantSizeObjectPool** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (hj.ConstantSizeObjectPool**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    internal static nmpersist.cr.array_iterator** MoveRange(std.ig* allocator, nmpersist.cr.array_iterator** _First, nmpersist.cr.array_iterator** _Last, nmpersist.cr.array_iterator** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (nmpersist.cr.array_iterator**)end;
    }

    /// <summary>
    /// Makes the same backward copy, over cr iterator pointers.
    /// </summary>
    internal static nmpersist.cr.array_iterator** CopyBackward(nmpersist.cr.array_iterator** _First, nmpersist.cr.array_iterator** _Last, nmpersist.cr.array_iterator** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (nmpersist.cr.array_iterator**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    internal static hk.ConstantSizeObjectPool** MoveRange(std.ih* allocator, hk.ConstantSizeObjectPool** _First, hk.ConstantSizeObjectPool** _Last, hk.ConstantSizeObjectPool** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (hk.ConstantSizeObjectPool**)end;
    }

    internal static hk.ConstantSizeObjectPool** CopyBackward(hk.ConstantSizeObjectPool** _First, hk.ConstantSizeObjectPool** _Last, hk.ConstantSizeObjectPool** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (hk.ConstantSizeObjectPool**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    /// <summary>
    /// Makes the same forward copy, over cs.ct pointers.
    /// </summary>
    internal static nmpersist.cs.ct** MoveRange(std.ii* allocator, nmpersist.cs.ct** _First, nmpersist.cs.ct** _Last, nmpersist.cs.ct** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (nmpersist.cs.ct**)end;
    }

    internal static nmpersist.cs.ct** CopyBackward(nmpersist.cs.ct** _First, nmpersist.cs.ct** _Last, nmpersist.cs.ct** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (nmpersist.cs.ct**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    internal static hl.ConstantSizeObjectPool** MoveRange(std.ij* allocator, hl.ConstantSizeObjectPool** _First, hl.ConstantSizeObjectPool** _Last, hl.ConstantSizeObjectPool** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (hl.ConstantSizeObjectPool**)end;
    }

    internal static hl.ConstantSizeObjectPool** CopyBackward(hl.ConstantSizeObjectPool** _First, hl.ConstantSizeObjectPool** _Last, hl.ConstantSizeObjectPool** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (hl.ConstantSizeObjectPool**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    internal static nmpersist.co.cp** MoveRange(std.ik* allocator, nmpersist.co.cp** _First, nmpersist.co.cp** _Last, nmpersist.co.cp** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (nmpersist.co.cp**)end;
    }

    /// <summary>
    /// Makes the same backward copy, over co.cp pointers.
    /// </summary>
    internal static nmpersist.co.cp** CopyBackward(nmpersist.co.cp** _First, nmpersist.co.cp** _Last, nmpersist.co.cp** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (nmpersist.co.cp**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    internal static hm.ConstantSizeObjectPool** MoveRange(std.il* allocator, hm.ConstantSizeObjectPool** _First, hm.ConstantSizeObjectPool** _Last, hm.ConstantSizeObjectPool** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (hm.ConstantSizeObjectPool**)end;
    }

    internal static hm.ConstantSizeObjectPool** CopyBackward(hm.ConstantSizeObjectPool** _First, hm.ConstantSizeObjectPool** _Last, hm.ConstantSizeObjectPool** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (hm.ConstantSizeObjectPool**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    /// <summary>
    /// Makes the same forward copy, over cq iterator pointers.
    /// </summary>
    internal static nmpersist.cq.array_iterator** MoveRange(std.im* allocator, nmpersist.cq.array_iterator** _First, nmpersist.cq.array_iterator** _Last, nmpersist.cq.array_iterator** _Ptr)
    {
        var count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        var byteCount = (int)count * 4;
        var end = byteCount + (nint)_Ptr;
        if (count > 0u)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return (nmpersist.cq.array_iterator**)end;
    }

    /// <summary>
    /// Makes the same backward copy, over cq iterator pointers: the elements end at _Dest and the
    /// new start is returned.
    /// </summary>
    internal static nmpersist.cq.array_iterator** CopyBackward(nmpersist.cq.array_iterator** _First, nmpersist.cq.array_iterator** _Last, nmpersist.cq.array_iterator** _Dest)
    {
        var count = (int)((nint)_Last - (nint)_First >> 2);
        var byteCount = count * 4;
        var start = (nmpersist.cq.array_iterator**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }

    /// <summary>
    /// Returns its argument unchanged, so the conversion to wxtl.dd* happens only at the type
    /// level.
    /// </summary>
    internal static wxtl.dd* AsBase(wxtl.dd* value)
    {
        return value;
    }

    /// <summary>
    /// Returns false only when __native_vcclrit_reason is uint.MaxValue and __native_dllmain_reason
    /// is 0 or 1. A dllmain reason of uint.MaxValue returns true, and so does any vcclrit reason
    /// other than uint.MaxValue.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsOutsideLoaderLock()
    {
        if (__native_dllmain_reason == uint.MaxValue)
        {
            return true;
        }
        if (__native_vcclrit_reason != uint.MaxValue)
        {
            return true;
        }
        return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
    }

    /// <summary>
    /// Ignores cookie and returns 0. The int.MaxValue passed to GC.KeepAlive is boxed into a new
    /// object that nothing else references.
    /// </summary>
    internal static int KeepAliveCallback(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// Returns true when bbf reports true while abf is false. Failing that, it returns true when
    /// bbg reports true while abh is false and __native_startup_state still holds its default
    /// value. bbg is not called when the first clause holds.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInitializationPending()
    {
        if ((bbf() && !abf) || (bbg() && !abh && __native_startup_state == default(__enative_startup_state)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// This method and the six Reset methods below each return one module state field to zero or
    /// its default value, and touch nothing else. Resetting moduleInitialized makes later
    /// OnDomainUnload calls do nothing.
    /// </summary>
    internal static void ResetModuleInitialized()
    {
        moduleInitialized = 0;
    }

    /// <summary>
    /// Clearing unloadStarted lets the Interlocked.Exchange guard in OnDomainUnload admit one more
    /// run of its body.
    /// </summary>
    internal static void ResetUnloadStarted()
    {
        unloadStarted = 0;
    }

    internal static void ResetInitializationFlag()
    {
        initializationFlag = false;
    }

    internal static void ResetProgressStateC()
    {
        progressStateC = default(d.Progress.State);
    }

    internal static void ResetProgressStateB()
    {
        progressStateB = default(d.Progress.State);
    }

    internal static void ResetProgressStateD()
    {
        progressStateD = default(d.Progress.State);
    }

    internal static void ResetProgressStateA()
    {
        progressStateA = default(d.Progress.State);
    }

    /// <summary>
    /// Sets the failure message that names default-domain setup and then calls bbi. A module load
    /// failure reported afterwards carries that message until another step replaces it.
    /// </summary>
    internal static void InitializeDefaultDomain(d.LanguageSupport* support)
    {
        SetHandleTarget((ok*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        bbi();
    }

    /// <summary>
    /// Replaces the failure message with one that names unload-event registration, then subscribes
    /// OnDomainUnload through RegisterDomainUnload.
    /// </summary>
    [DebuggerStepThrough]
    internal static void InitializeUninitializer(d.LanguageSupport* support)
    {
        SetHandleTarget((ok*)support, "The C++ module failed to load during registration for the unload events.\n");
        RegisterDomainUnload(new EventHandler(OnDomainUnload));
    }

    /// <summary>
    /// Calls _app_exit_callback. Cleanup reaches it through this method, while OnDomainUnload calls
    /// the import directly.
    /// </summary>
    internal static void InvokeAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs _exit_callback first, then clears abf and abh. Only when abl is set does it also call
    /// _cexit and return __native_startup_state to its default, and it clears abl so a second call
    /// skips that step. cookie is ignored and 0 is returned.
    /// </summary>
    internal static int UninitializeDomain(void* cookie)
    {
        _exit_callback();
        abf = false;
        if (abl)
        {
            _cexit();
            __native_startup_state = default(__enative_startup_state);
            abl = false;
        }
        abh = false;
        return 0;
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [PrePrepareMethod]
    internal static void OnDomainUnload(object source, EventArgs arguments)
    {
        // Runs only for an initialized module. Interlocked.Exchange makes the body run once even
        // when the unload event fires more than once. The domain that brings domainCount to zero
        // runs bbz, the final process-wide cleanup.
        if (moduleInitialized != 0 && Interlocked.Exchange(ref unloadStarted, 1) == 0)
        {
            // The decrement happens before the callback, so whether this is the last domain is
            // settled before any cleanup runs.
            bool lastDomain = Interlocked.Decrement(ref domainCount) == 0;
            // Every domain that gets this far runs _app_exit_callback, and in the last domain it
            // runs before bbz.
            _app_exit_callback();
            if (lastDomain)
            {
                bbz();
            }
        }
    }

    /// <summary>
    /// Undoes Initialize's domain count after a failed load: it decrements domainCount, runs the
    /// app exit callback, and runs bbz when the count reaches zero. A failure in these steps is not
    /// returned. It is raised through ThrowCleanupException, which receives both the original
    /// exception and the new one.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal static void Cleanup(d.LanguageSupport* support, Exception innerException)
    {
        try
        {
            bool lastDomain = Interlocked.Decrement(ref domainCount) == 0;
            InvokeAppExitCallback();
            if (lastDomain)
            {
                bbz();
            }
        }
        catch (Exception exception)
        {
            ThrowCleanupException(innerException, exception);
        }
        catch
        {
            // The untyped catch handles throws that were not caught as Exception, and passes null
            // as the nested exception.
            ThrowCleanupException(innerException, null);
        }
    }

    /// <summary>
    /// Counts this domain in domainCount and calls bbw while the handle holds the generic
    /// load-failure message. On any failure, Cleanup undoes the count only if it was taken, and
    /// ThrowModuleLoadException reports the message the handle holds at that moment.
    /// </summary>
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void Initialize(d.LanguageSupport* support)
    {
        bool domainCounted = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetHandleTarget((ok*)support, "The C++ module failed to load.\n");
            // The increment sits in the finally of an empty try, and a thread abort is deferred
            // while a finally runs. So an abort cannot land between Interlocked.Increment and
            // setting domainCounted.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref domainCount);
                domainCounted = true;
            }
            bbw(support);
        }
        catch (Exception innerException)
        {
            // domainCounted is false only when the failure came before the increment, as from
            // SetHandleTarget. In that case Cleanup is skipped, so the count is never decremented
            // without first being incremented.
            if (domainCounted)
            {
                Cleanup(support, innerException);
            }
            // The message is read from the handle here, after Cleanup has run, so it reflects the
            // last SetHandleTarget call made on this support record.
            ThrowModuleLoadException(GetHandleTarget((ok*)support), innerException);
        }
        catch
        {
            if (domainCounted)
            {
                Cleanup(support, null);
            }
            ThrowModuleLoadException(GetHandleTarget((ok*)support), null);
        }
    }

    /// <summary>
    /// Allocates the GCHandle kept in the record's first field. SetHandleTarget and GetHandleTarget
    /// need that handle, and DestroyLanguageSupport frees it.
    /// </summary>
    internal static d.LanguageSupport* ConstructLanguageSupport(d.LanguageSupport* support)
    {
        AllocateHandle((ok*)support);
        return support;
    }

    internal static void DestroyLanguageSupport(d.LanguageSupport* support)
    {
        FreeHandle((ok*)support);
    }

    /// <summary>
    /// GCHandle.Alloc(null) creates a normal handle with no target. The handle value is stored as
    /// 32 bits in the record's first field, and the record pointer is returned for chaining.
    /// </summary>
    [DebuggerStepThrough]
    internal static ok* AllocateHandle(ok* handle)
    {
        IntPtr pointer = (IntPtr)GCHandle.Alloc(null);
        *(int*)handle = (int)pointer.ToPointer();
        return handle;
    }

    /// <summary>
    /// Works like the ed overload: it frees the handle and zeroes the field, so it must run exactly
    /// once for each AllocateHandle call.
    /// </summary>
    [DebuggerStepThrough]
    internal static void FreeHandle(ok* handle)
    {
        var pointer = new IntPtr(*(int*)handle);
        var gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(int*)handle = 0;
    }

    /// <summary>
    /// Sets t as the handle's target and replaces any earlier message. The handle must come from
    /// AllocateHandle and must not have been freed yet.
    /// </summary>
    [DebuggerStepThrough]
    internal static ok* SetHandleTarget(ok* handle, string t)
    {
        var pointer = new IntPtr(*(int*)handle);
        var gcHandle = (GCHandle)pointer;
        gcHandle.Target = t;
        return handle;
    }

    /// <summary>
    /// Casts the handle's target to string, which gives null when no target was ever set.
    /// </summary>
    internal static string GetHandleTarget(ok* handle)
    {
        var pointer = new IntPtr(*(int*)handle);
        var gcHandle = (GCHandle)pointer;
        return (string)gcHandle.Target;
    }

    /// <summary>
    /// Returns the GCHandle built from lockHandle, boxed as ValueType, or null when lockHandle is
    /// null. InitializeLock sets lockHandle to null when it creates a lock, so this returns null
    /// after that.
    /// </summary>
    [DebuggerStepThrough]
    internal static ValueType GetLockObject()
    {
        if (lockHandle != null)
        {
            var pointer = new IntPtr(lockHandle);
            return (ValueType)GCHandle.FromIntPtr(pointer);
        }
        return null;
    }

    /// <summary>
    /// The lock counts as initialized exactly when bcm returns a non-null object.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockInitialized()
    {
        return bcm() != null;
    }

    /// <summary>
    /// Creates a new lock object and hands it to bcl only when none exists, resetting the count to
    /// zero first. Every call then adds one reference. Example: the first call leaves the count at
    /// 1, and a second call raises it to 2 without creating a new lock.
    /// </summary>
    [DebuggerStepThrough]
    internal static void InitializeLock()
    {
        if (!IsLockInitialized())
        {
            var lockObject = new object();
            lockHandle = null;
            bcl(lockObject);
            lockReferenceCount = 0;
        }
        lockReferenceCount++;
    }

    /// <summary>
    /// Enters the monitor on bcm's object and reports true. When no lock exists it returns false
    /// without blocking. A true result must be followed by ReleaseLock on the same thread.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AcquireLock()
    {
        var acquired = false;
        if (IsLockInitialized())
        {
            Monitor.Enter(bcm());
            acquired = true;
        }
        return acquired;
    }

    /// <summary>
    /// Exits the monitor on bcm's object. Monitor.Exit throws SynchronizationLockException when the
    /// calling thread does not hold it, so this must follow a successful AcquireLock on that
    /// thread.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ReleaseLock()
    {
        var released = false;
        if (IsLockInitialized())
        {
            Monitor.Exit(bcm());
            released = true;
        }
        return released;
    }

    /// <summary>
    /// Always adds a reference through InitializeLock, so each call needs a matching
    /// ReleaseLockReference. It then reports whether a lock object now exists.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EnsureLock()
    {
        InitializeLock();
        return IsLockInitialized();
    }

    /// <summary>
    /// Drops one reference and calls bcn only when the count reaches exactly zero. A call with the
    /// count already at zero leaves it at -1 and does not call bcn.
    /// </summary>
    [DebuggerStepThrough]
    internal static void ReleaseLockReference()
    {
        lockReferenceCount--;
        if (lockReferenceCount == 0)
        {
            bcn();
        }
    }

    /// <summary>
    /// Sets up an empty exit list. Marshal.AllocHGlobal supplies 128 bytes for a list size of 32,
    /// which is 4 bytes per entry. The start is stored encoded, and end equals start. It returns 1
    /// on success, or 0 without allocating when EnsureLock finds no lock.
    /// </summary>
    [DebuggerStepThrough]
    internal static int _initatexit_m()
    {
        var result = 0;
        if (EnsureLock())
        {
            var memory = Marshal.AllocHGlobal(128);
            __onexitbegin_m = (delegate*<void>*)_encode_pointer(memory.ToPointer());
            __onexitend_m = __onexitbegin_m;
            __exit_list_size = 32u;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Performs the same setup for the app-domain list fields, but returns 1 even when EnsureLock
    /// fails and nothing was allocated.
    /// </summary>
    [DebuggerStepThrough]
    internal static int _initatexit_app_domain()
    {
        if (EnsureLock())
        {
            var memory = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(memory.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        return 1;
    }

    /// <summary>
    /// Returns the handle of the module that defines d.ThisModule. ResolveMethodPointer resolves
    /// tokens against it.
    /// </summary>
    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(d.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Treats the incoming pointer value as a metadata method token, resolves it in this module,
    /// and returns the method's native entry point from GetFunctionPointer. A value that is not a
    /// method token of this module makes ResolveMethodHandle throw.
    /// </summary>
    [DebuggerStepThrough]
    internal static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        var module = GetThisModuleHandle();
        var methodHandle = module.ResolveMethodHandle((int)methodToken);
        var functionPointer = methodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }
}
