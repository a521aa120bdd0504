/*
 * Wraps a native process record by pointer, built either from a typed pointer or from a long
 * address such as a wrapper's Id. Each property reads the record on every access. Strings are
 * copied out of native character data, times come back raw, and the three nested session records
 * are wrapped fresh or returned as null.
 */
namespace ZenvaVel.Analysis.SessionFile
{
    //
    // Storage of the SessionFile is the same on C++ side(not here)
    // So these classes wrap access to the same memory.
    //
    public unsafe class Process
    {
        sessionFile.Process *process;

        /// <summary>
        /// Reinterprets the address as a pointer; a value from ManagedEnumeratorImpl.Current or
        /// another wrapper's Id fits here.
        /// </summary>
        public Process(long p)
        {
            process = (sessionFile.Process*)p;
        }

        public Process(sessionFile.Process *p)
        {
            process = p;
        }

		public Process()
		{
		}

        public MemorySession MemoryAnalyzerData
        {
            get { return process->MemoryAnalyzerData == null ? null : new MemorySession(process->MemoryAnalyzerData); }
        }

        public AdvisorSession AdvisorSessionData
        {
            get { return process->AdvisorData == null ? null : new AdvisorSession(process->AdvisorData); }
        }

        public TxSession TxData
        {
            get { return process->txSession == null ? null : new TxSession(process->txSession); }
        }

        public string CommandLine
        {
            get { return new string(process->CommandLine); }
        }

        public string ImageType
        {
            get{return new string(process->ImageType);}
        }

        public long StartTime
        {
            get
            {
                return process->StartTime;
            }
        }

        public long EndTime
        {
            get
            {
                return process->EndTime;
            }
        }

        public string UserName
        {
            get{return new string(process->UserName);}
        }
    }
}
