/*
 * Wraps a native memory-session record by pointer; Id is its address and each byte count is read
 * from the record on every access.
 */
namespace ZenvaVel.Analysis.SessionFile
{
	public unsafe class MemorySession : ManagedWrapper
	{
		sessionFile.MemorySession *ms;

		public MemorySession(sessionFile.MemorySession* p)
		{
			ms = p;
		}

		public override long Id{get{return (long)ms;}}

		public long UserBytes
		{
			get{return ms->UserBytes;}
		}

		public long SystemBytes
		{
			get{return ms->SystemBytes;}
		}

		public long ReservedBytes
		{
			get{return ms->ReservedBytes;}
		}
	}
}
