/*
 * Exposes per-method performance counters by reading a native sessionFile.MethodPerformanceData
 * record through a raw pointer. Cycle counts, both exclusive and including children, come from
 * fixed byte offsets in the record. I/O and lock figures are not located here: each property asks
 * Module1 for an IOMetric pointer by metric index, through GetPrimaryMetric or GetSecondaryMetric,
 * then reads one field at a fixed offset inside it. A null IOMetric becomes 0, so a missing metric
 * and a recorded zero look the same to callers. The static get helpers repeat the IOMetric field
 * reads for a pointer the caller already has.
 */
using System.Runtime.InteropServices;

namespace ZenvaVel.Analysis.SessionFile
{
	/// <summary>
	/// Follows the same pattern as the line wrapper but adds a WithChildren variant for each
	/// counter, so the properties come in exclusive and inclusive pairs.
	/// </summary>
	public class MethodPerformanceData : ManagedWrapper
	{
		/// <summary>
		/// Native record address, handed unchanged to the Module1 lookups. The memory must stay
		/// valid while any property can still be read.
		/// </summary>
		private unsafe sessionFile.MethodPerformanceData* mpd;

		/// <summary>
		/// Stores the pointer as given. Every property dereferences it or passes it on, so it must
		/// point at a complete record.
		/// </summary>
		public unsafe MethodPerformanceData(sessionFile.MethodPerformanceData* p)
		{
			mpd = p;
		}

		/// <summary>
		/// Uses the record's native address as its identity, so wrappers over the same record
		/// compare equal by Id.
		/// </summary>
		public override unsafe long Id
		{
			get
			{
				return (long) mpd;
			}
		}

		/// <summary>
		/// Elapsed cycles sit at byte 56 and the inclusive value at byte 104. The two are not
		/// adjacent, so a layout change needs both offsets checked.
		/// </summary>
		public unsafe long ElapsedCycles
		{
			get
			{
				return *((long*) ((byte*) this.mpd + 56));
			}
		}

		/// <summary>
		/// Byte 104 is the last fixed counter, directly before the reporting offset at byte 112.
		/// </summary>
		public unsafe long ElapsedCyclesWithChildren
		{
			get
			{
				return *((long*) ((byte*) this.mpd + 104));
			}
		}

		/// <summary>
		/// Byte 8 holds CPU cycles without children and byte 40 the inclusive figure, the same
		/// exclusive-then-inclusive split used for elapsed cycles.
		/// </summary>
		public unsafe long CPUCycles
		{
			get
			{
				return *((long*) ((byte*) this.mpd + 8));
			}
		}

		public unsafe long CPUCyclesWithChildren
		{
			get
			{
				return *((long*) ((byte*) this.mpd + 40));
			}
		}

		/// <summary>
		/// Applies the same test as the line wrapper, but to the self-relative offset at byte 112:
		/// for example, 64 stored at address B+112 means a block at B+176. This class never reads
		/// the block itself; the metric properties reach their data through Module1 instead.
		/// </summary>
		public unsafe bool ContainsReportingData
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				byte* reportingData = (byte*) this.mpd + 112;
				long offset = *((long*) reportingData);
				bool result;
				// Both conditions must hold: a zero offset or a computed address of null gives
				// false.
				if (offset != 0L && reportingData + (int) offset != null)
				{
					result = true;
				}
				else
				{
					result = false;
				}
				return result;
			}
		}

		/// <summary>
		/// Metric indices passed to Module1.GetPrimaryMetric and GetSecondaryMetric: 0 disk read,
		/// 1 disk write, 2 network read, 3 network write, 4 lock. These follow the same order as
		/// the slots of a line reporting block. Changing an index changes which counter every
		/// dependent property reports.
		/// </summary>
		public unsafe long DIOReadTotalBytes
		{
			get
			{
				// GetPrimaryMetric returns the exclusive figures, and a null result means the metric
				// was not recorded.
				sessionFile.IOMetric* io_Metric = Module1.GetPrimaryMetric(this.mpd, 0);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 8));
				}
				return result;
			}
		}

		public unsafe long DIOReadTotalBytesWithChildren
		{
			get
			{
				// GetSecondaryMetric returns the inclusive figures for the same index. It may
				// return null even when the exclusive metric exists, and then the property reports
				// 0.
				sessionFile.IOMetric* io_Metric = Module1.GetSecondaryMetric(this.mpd, 0);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 8));
				}
				return result;
			}
		}

		/// <summary>
		/// Same read as DIOReadTotalBytes, with index 1 in place of 0.
		/// </summary>
		public unsafe long DIOWriteTotalBytes
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetPrimaryMetric(this.mpd, 1);
				long result;
				// The null test comes before any dereference, so an unrecorded metric never causes
				// a field read.
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 8));
				}
				return result;
			}
		}

		/// <summary>
		/// Inclusive counterpart of DIOWriteTotalBytes: same index 1, secondary lookup.
		/// </summary>
		public unsafe long DIOWriteTotalBytesWithChildren
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetSecondaryMetric(this.mpd, 1);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 8));
				}
				return result;
			}
		}

		/// <summary>
		/// Elapsed clock time is IOMetric byte 16. This exclusive property and the next inclusive
		/// one differ only in which Module1 lookup they call.
		/// </summary>
		public unsafe long DIOReadElapsedClockTime
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetPrimaryMetric(this.mpd, 0);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 16));
				}
				return result;
			}
		}

		public unsafe long DIOReadElapsedClockTimeWithChildren
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetSecondaryMetric(this.mpd, 0);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 16));
				}
				return result;
			}
		}

		public unsafe long DIOWriteElapsedClockTime
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetPrimaryMetric(this.mpd, 1);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 16));
				}
				return result;
			}
		}

		public unsafe long DIOWriteElapsedClockTimeWithChildren
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetSecondaryMetric(this.mpd, 1);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 16));
				}
				return result;
			}
		}

		/// <summary>
		/// Operation counts read IOMetric byte 24, through index 0 here.
		/// </summary>
		public unsafe long DIOReadOperationCount
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetPrimaryMetric(this.mpd, 0);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 24));
				}
				return result;
			}
		}

		public unsafe long DIOReadOperationCountWithChildren
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetSecondaryMetric(this.mpd, 0);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 24));
				}
				return result;
			}
		}

		/// <summary>
		/// Index 1 with IOMetric byte 24.
		/// </summary>
		public unsafe long DIOWriteOperationCount
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetPrimaryMetric(this.mpd, 1);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 24));
				}
				return result;
			}
		}

		public unsafe long DIOWriteOperationCountWithChildren
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetSecondaryMetric(this.mpd, 1);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 24));
				}
				return result;
			}
		}

		/// <summary>
		/// Error counts read IOMetric byte 32, the highest IOMetric field any property here
		/// touches.
		/// </summary>
		public unsafe long DIOReadErrorCount
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetPrimaryMetric(this.mpd, 0);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 32));
				}
				return result;
			}
		}

		public unsafe long DIOReadErrorCountWithChildren
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetSecondaryMetric(this.mpd, 0);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 32));
				}
				return result;
			}
		}

		/// <summary>
		/// Index 1 with IOMetric byte 32.
		/// </summary>
		public unsafe long DIOWriteErrorCount
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetPrimaryMetric(this.mpd, 1);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 32));
				}
				return result;
			}
		}

		public unsafe long DIOWriteErrorCountWithChildren
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetSecondaryMetric(this.mpd, 1);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 32));
				}
				return result;
			}
		}

		/// <summary>
		/// Network read uses index 2 and network write index 3, with the same four field offsets as
		/// the disk metrics.
		/// </summary>
		public unsafe long NIOReadTotalBytes
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetPrimaryMetric(this.mpd, 2);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 8));
				}
				return result;
			}
		}

		public unsafe long NIOReadTotalBytesWithChildren
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetSecondaryMetric(this.mpd, 2);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 8));
				}
				return result;
			}
		}

		/// <summary>
		/// Index 3 with IOMetric byte 8.
		/// </summary>
		public unsafe long NIOWriteTotalBytes
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetPrimaryMetric(this.mpd, 3);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 8));
				}
				return result;
			}
		}

		public unsafe long NIOWriteTotalBytesWithChildren
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetSecondaryMetric(this.mpd, 3);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 8));
				}
				return result;
			}
		}

		/// <summary>
		/// Index 2 with IOMetric byte 16.
		/// </summary>
		public unsafe long NIOReadElapsedClockTime
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetPrimaryMetric(this.mpd, 2);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 16));
				}
				return result;
			}
		}

		public unsafe long NIOReadElapsedClockTimeWithChildren
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetSecondaryMetric(this.mpd, 2);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 16));
				}
				return result;
			}
		}

		/// <summary>
		/// Index 3 with IOMetric byte 16.
		/// </summary>
		public unsafe long NIOWriteElapsedClockTime
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetPrimaryMetric(this.mpd, 3);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 16));
				}
				return result;
			}
		}

		public unsafe long NIOWriteElapsedClockTimeWithChildren
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetSecondaryMetric(this.mpd, 3);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 16));
				}
				return result;
			}
		}

		/// <summary>
		/// Index 2 with IOMetric byte 24.
		/// </summary>
		public unsafe long NIOReadOperationCount
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetPrimaryMetric(this.mpd, 2);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 24));
				}
				return result;
			}
		}

		public unsafe long NIOReadOperationCountWithChildren
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetSecondaryMetric(this.mpd, 2);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 24));
				}
				return result;
			}
		}

		/// <summary>
		/// Index 3 with IOMetric byte 24.
		/// </summary>
		public unsafe long NIOWriteOperationCount
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetPrimaryMetric(this.mpd, 3);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 24));
				}
				return result;
			}
		}

		public unsafe long NIOWriteOperationCountWithChildren
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetSecondaryMetric(this.mpd, 3);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 24));
				}
				return result;
			}
		}

		/// <summary>
		/// Index 2 with IOMetric byte 32.
		/// </summary>
		public unsafe long NIOReadErrorCount
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetPrimaryMetric(this.mpd, 2);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 32));
				}
				return result;
			}
		}

		public unsafe long NIOReadErrorCountWithChildren
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetSecondaryMetric(this.mpd, 2);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 32));
				}
				return result;
			}
		}

		/// <summary>
		/// Index 3 with IOMetric byte 32.
		/// </summary>
		public unsafe long NIOWriteErrorCount
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetPrimaryMetric(this.mpd, 3);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 32));
				}
				return result;
			}
		}

		public unsafe long NIOWriteErrorCountWithChildren
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetSecondaryMetric(this.mpd, 3);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 32));
				}
				return result;
			}
		}

		/// <summary>
		/// Lock metrics use index 4 and expose only elapsed time, operation count and error count.
		/// No property reads byte 8 for this index.
		/// </summary>
		public unsafe long LockElapsedClockTime
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetPrimaryMetric(this.mpd, 4);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 16));
				}
				return result;
			}
		}

		public unsafe long LockElapsedClockTimeWithChildren
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetSecondaryMetric(this.mpd, 4);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 16));
				}
				return result;
			}
		}

		/// <summary>
		/// Index 4 with IOMetric byte 24, exclusive lookup.
		/// </summary>
		public unsafe long LockOperationCount
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetPrimaryMetric(this.mpd, 4);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 24));
				}
				return result;
			}
		}

		public unsafe long LockOperationCountWithChildren
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetSecondaryMetric(this.mpd, 4);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 24));
				}
				return result;
			}
		}

		/// <summary>
		/// Index 4 with IOMetric byte 32, exclusive lookup.
		/// </summary>
		public unsafe long LockErrorCount
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetPrimaryMetric(this.mpd, 4);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 32));
				}
				return result;
			}
		}

		public unsafe long LockErrorCountWithChildren
		{
			get
			{
				sessionFile.IOMetric* io_Metric = Module1.GetSecondaryMetric(this.mpd, 4);
				long result;
				if (io_Metric == null)
				{
					result = 0L;
				}
				else
				{
					result = *((long*) ((byte*) io_Metric + 32));
				}
				return result;
			}
		}

		/// <summary>
		/// Takes an IOMetric pointer the caller already holds, such as one returned by
		/// GetPrimaryMetric or GetSecondaryMetric, and applies the same null-to-0 rule and byte-8
		/// read as the total-bytes properties.
		/// </summary>
		public unsafe static long getTotalBytes(sessionFile.IOMetric* m)
		{
			long result;
			if (m == null)
			{
				result = 0L;
			}
			else
			{
				result = *((long*) ((byte*) m + 8));
			}
			return result;
		}

		/// <summary>
		/// Same null-to-0 rule, reading IOMetric byte 16.
		/// </summary>
		public unsafe static long getElapsedClockTime(sessionFile.IOMetric* m)
		{
			long result;
			if (m == null)
			{
				result = 0L;
			}
			else
			{
				result = *((long*) ((byte*) m + 16));
			}
			return result;
		}

		/// <summary>
		/// Same null-to-0 rule, reading IOMetric byte 24.
		/// </summary>
		public unsafe static long getOperationCount(sessionFile.IOMetric* m)
		{
			long result;
			if (m == null)
			{
				result = 0L;
			}
			else
			{
				result = *((long*) ((byte*) m + 24));
			}
			return result;
		}

		/// <summary>
		/// Same null-to-0 rule, reading IOMetric byte 32.
		/// </summary>
		public unsafe static long getErrorCount(sessionFile.IOMetric* m)
		{
			long result;
			if (m == null)
			{
				result = 0L;
			}
			else
			{
				result = *((long*) ((byte*) m + 32));
			}
			return result;
		}
	}
}
