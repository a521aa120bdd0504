namespace ZenvaVel.Analysis.SessionFile
{
	/// <summary>
	/// The process's performance advisor session; like TxSession, it wraps the record only.
	/// </summary>
	public unsafe class AdvisorSession : ManagedWrapper
	{
        sessionFile.AdvisorSession *session;

        public AdvisorSession(sessionFile.AdvisorSession* p)
        {
            session = p;
        }

        public override long Id
        {
            get{return (long)session;}
        }
	}
}
