/*
 * Exposes allocation statistics from a native session-file record through read-only properties.
 * Each property reads the pointed-to struct on every access, and the wrapper stores only the
 * pointer. The combined figures are sums computed at the moment they are read.
 */
namespace ZenvaVel.Analysis.SessionFile
{
    public class AllocationData : ManagedWrapper
    {
        unsafe sessionFile.AllocationData* ad;

        public unsafe AllocationData(sessionFile.AllocationData* p)
        {
            ad = p;
        }

        /// <summary>
        /// Identity is the record's address, so two wrappers over the same pointer compare as equal
        /// in ManagedWrapper.Compare.
        /// </summary>
        override public unsafe long Id
        {
            get
            {
                return (long)ad;
            }
        }

        public unsafe int ShortLivedCount { get { return ad->sl_allocation_count; } }
        public unsafe int MediumLivedCount { get { return ad->ml_allocation_count; } }
        public unsafe int LongLivedCount { get { return ad->ll_allocation_count; } }
        /// <summary>
        /// Counts only short- and medium-lived allocations; e.g. 3 short plus 4 medium gives 7, and
        /// long-lived ones are excluded.
        /// </summary>
        public unsafe int TemporaryCount { get { return ad->ml_allocation_count + ad->sl_allocation_count; } }
        /// <summary>
        /// Adds live allocations to the three lifetime buckets; e.g. 2 short, 3 medium, 4 long and
        /// 5 live give 14.
        /// </summary>
        public unsafe int TotalCount { get { return ad->ml_allocation_count + ad->ll_allocation_count + ad->sl_allocation_count + ad->live_count; } }

        public unsafe long ShortLivedBytes { get { return ad->sl_allocation_size; } }
        public unsafe long MediumLivedBytes { get { return ad->ml_allocation_size; } }
        public unsafe long LongLivedBytes { get { return ad->ll_allocation_size; } }
        public unsafe long TemporaryBytes { get { return ad->ml_allocation_size + ad->sl_allocation_size; } }
        public unsafe long TotalBytes
        {
            get
            {
                return ad->live_size + ad->ll_allocation_size + ad->ml_allocation_size + ad->sl_allocation_size;
            }
        }

        public unsafe int LeakedCount { get { return ad->leaked_count; } }
        public unsafe long LeakedBytes { get { return ad->leaked_size; } }

        public unsafe int LiveCount { get { return ad->live_count; } }
        public unsafe long LiveBytes { get { return ad->live_size; } }
    };

}
