/*
 * Wraps a native referrer record, exposing its object, byte, path and allocation-point counts and
 * resolving the referring instance.
 */
namespace ZenvaVel.Analysis.SessionFile
{
    public class Referrer : ManagedWrapper
    {
        unsafe sessionFile.Referrer* @ref;

        public unsafe Referrer(sessionFile.Referrer* p)
        {
            @ref = p;
        }

        override public unsafe long Id
        {
            get
            {
                return (long)(@ref);
            }
        }

        public unsafe Instance ReferrerInstance
        {
            get
            {
                // The pointer is wrapped without a null test, so the returned Instance is never
                // null, even when the stored pointer is.
                return new Instance((sessionFile.Instance*)@ref->referrer.Ptr);
            }
        }

        public unsafe int NumberObjects { get { return @ref->count; } }
        public unsafe long Bytes { get { return @ref->bytes; } }
        public unsafe int NumberPaths { get { return @ref->numberPaths; } }
        public unsafe int NumberAllocationPoints { get { return @ref->numberAP; } }
    }
}
