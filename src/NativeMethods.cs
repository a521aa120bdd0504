/*
 * Static bridge from the managed wrappers to native functions in Module1. Each method casts its
 * untyped pointer to the record type the callee takes and returns the result unchanged. The class
 * is partial, with the method-data checks declared alongside the session file code.
 */
using System.Runtime.InteropServices;

public unsafe partial class NativeMethods
{

	[return: MarshalAs(UnmanagedType.I1)]
    public static bool CloseMappedFile(void *mappedFile )
    {
        return Module1.CloseMappedFile((nmpersist.MemoryMappedFile*)mappedFile);
    }

    public static sessionFile.MethodMetaData *LastMethodMetaData(void *callTrace )
    {
        return Module1.GetMethodMetaData((sessionFile.AdvisorCallTrace*)callTrace);
    }

    public static void delete(void *memory )
    {
        Module1.delete(memory);
    }

    public static long CalledFromLine(void *callTrace )
    {
        return Module1.CalledFromLine((sessionFile.AdvisorCallTrace*)callTrace);
    }

    public static sessionFile.Process *GetPrimaryProcess(void *session )
    {
        return Module1.GetProcess((sessionFile.SessionFile*)session);
    }

    public static sessionFile.Machine *GetPrimaryMachine(void *session )
    {
        return Module1.GetMachine((sessionFile.SessionFile*)session);
    }

}
