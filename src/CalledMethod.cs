/*
 * Wraps a native caller-to-callee record. On each read it turns the stored source method, target
 * method and allocation pointers into new managed wrappers, or returns null where a pointer is
 * null.
 */
namespace ZenvaVel.Analysis.SessionFile
{
    public class CalledMethod : ManagedWrapper
    {
        unsafe sessionFile.CalledMethod* cm;

        public unsafe CalledMethod(sessionFile.CalledMethod* p)
        {
            cm = p;
        }
        override public unsafe long Id {
                    get {
                        return (long)(cm);
                    }
        }

        public unsafe MethodMetaData MethodTo
        {
            get
            {
                MethodMetaData ret;
                // The stored reference is cast to a MethodMetaData pointer, and a null pointer
                // yields null rather than a wrapper over address zero.
                sessionFile.MethodMetaData* temp = (sessionFile.MethodMetaData*)(cm->methodTo.Ptr);
                if (temp != null)
                    ret = new MethodMetaData(temp);
                else
                    ret = null;
                return ret;
            }
        }
        public unsafe MethodMetaData MethodFrom
        {
            get
            {
                MethodMetaData ret;
                sessionFile.MethodMetaData* temp = (sessionFile.MethodMetaData*)(cm->methodFrom.Ptr);
                if (temp != null)
                    ret = new MethodMetaData(temp);
                else
                    ret = null;
                return ret;
            }
        }

        public unsafe AllocationData AllocationDataOccurredWithChildren
        {
            get 
            {
                // Each read builds a fresh AllocationData, so two reads give distinct objects that
                // still share one Id, the record address.
                sessionFile.AllocationData* ad = (sessionFile.AllocationData*)(cm->allocData.Ptr);
                if (ad == null)
                    return null;

                return new AllocationData(ad);
            }
        }
    }

}
