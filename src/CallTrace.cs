/*
 * Wraps a native call trace and reports its allocation point as the last entry of its
 * source-location list, or null when that list is empty or the entry pointer is null.
 */
namespace ZenvaVel.Analysis.SessionFile
{
    public class CallTrace : ManagedWrapper
    {
        unsafe sessionFile.CallTrace* wrappedCallTrace;

        public unsafe CallTrace(sessionFile.CallTrace* p)
        {
            wrappedCallTrace = p;
        }

        override public unsafe long Id
        {
            get
            {
                return (long)wrappedCallTrace;
            }
        }

        public SourceLocation AllocationPoint
        {
            get
            {
                unsafe
                {
                    // Count is unsigned, so testing it for > 0 before subtracting keeps count - 1
                    // from wrapping around; with 3 locations, index 2 is read.
                    ulong count = wrappedCallTrace->calling_sourceloc.Count;
                    if (count > 0)
                    {
                        sessionFile.SourceLocation* loc = wrappedCallTrace->calling_sourceloc.GetItem(count - 1);
                        if (loc != null)
                            return new SourceLocation(loc);
                    }
                    return null;
                }
            }
        }
    };

}
