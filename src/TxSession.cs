/*
 * Wraps a native TxSession record by pointer with its address as Id; something returns the
 * constant 1 without reading the record.
 */
namespace ZenvaVel.Analysis.SessionFile
{
	public unsafe class TxSession : ManagedWrapper
	{
        sessionFile.TxSession *ts;

        public TxSession(sessionFile.TxSession* p)
        {
            ts = p;
        }

        public override long Id
        {
            get{return (long)ts;}
        }

        public int something
        {
            get{return 1;}
        }

	}
}
