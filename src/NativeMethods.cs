using System.Runtime.InteropServices;

public unsafe partial class NativeMethods
{

	[return: MarshalAs(UnmanagedType.I1)]
	[DllImport(@"Session.dll", EntryPoint="aep", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern bool CloseMappedFile(void *mappedFile );

	[DllImport(@"Session.dll", EntryPoint="aea", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern sessionFile.MethodMetaData *LastMethodMetaData(void *callTrace );

	/// <summary>
	/// Frees native memory allocated by the library; only pass objects it created.
	/// </summary>
	[DllImport(@"Session.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void delete(void *memory );

	[DllImport(@"Session.dll", EntryPoint="aeb", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern long CalledFromLine(void *callTrace );

	/// <summary>
	/// Returns raw pointers into the mapped file; callers wrap them without null checks.
	/// </summary>
	[DllImport(@"Session.dll", EntryPoint="aed", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern sessionFile.Process *GetPrimaryProcess(void *session );

	[DllImport(@"Session.dll", EntryPoint="aee", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern sessionFile.Machine *GetPrimaryMachine(void *session );

}
