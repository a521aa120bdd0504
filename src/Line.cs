/*
 * Wraps a native per-source-line record and exposes its execution counts. It resolves the line's
 * method, allocation and performance pointers into new managed wrappers, each null when the stored
 * pointer is null.
 */
namespace ZenvaVel.Analysis.SessionFile
{
    public class Line : ManagedWrapper
    {

        unsafe sessionFile.Line* wrappedLine;

        public unsafe Line(sessionFile.Line* p)
        {
            wrappedLine = p;
        }
         
        override public unsafe long Id
        {
            get
            {
                return (long)wrappedLine;
            }
        }

        public unsafe uint LineNumber { get { return (uint)wrappedLine->sourceLine; } }
        public unsafe long ExecutionCount { get { return wrappedLine->executionCount; } }
        /// <summary>
        /// Adds back executions removed by clears; e.g. 40 current executions with 60 cumulative
        /// clears gives 100.
        /// </summary>
        public unsafe long ExecutionCountIgnoringClears { get { return ExecutionCount + wrappedLine->cumulativeClears; } }
        /// <summary>
        /// Casting the 64-bit pointer value to int keeps only its low 32 bits, so this matches the
        /// full address only when that address fits in 32 bits.
        /// </summary>
        public unsafe int ContainingMethodId { get { return (int)wrappedLine->methodMetaData.Ptr; } }
        public unsafe MethodMetaData Method
        {
            get
            {
               MethodMetaData ret;
               // A null method pointer returns null instead of a wrapper, so callers must check
               // the result before use.
               sessionFile.MethodMetaData* mmd = (sessionFile.MethodMetaData*)(wrappedLine->methodMetaData.Ptr);
               if (mmd != null)
                   ret = new MethodMetaData(mmd);
               else
                   ret = null;
               return ret;
            }
        }

        public unsafe int ChildMethodCount { get { return wrappedLine->numChildMethod; } }

        public unsafe AllocationData AllocationData
        {
            get
            {
                sessionFile.AllocationData* ad = (sessionFile.AllocationData*)(wrappedLine->allocData.Ptr);
                
                if (ad == null)
                    return null;

               return new AllocationData(ad);
            }
        }
        /// <summary>
        /// Each read creates a new wrapper, so results should be compared by Id rather than by
        /// reference.
        /// </summary>
        public unsafe LinePerformanceData PerformanceData
        {
            get
            {
                LinePerformanceData ret;
                sessionFile.LinePerformanceData* pd = (sessionFile.LinePerformanceData*)wrappedLine->performanceData.Ptr;
                if (pd != null)
                    ret = new LinePerformanceData(pd);
                else
                    ret = null;
                return ret;
            }
        }
    }
}
