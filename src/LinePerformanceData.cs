/*
 * Reads per-line performance counters straight out of a native sessionFile.LinePerformanceData
 * record through a raw pointer, without copying it into managed fields. Cycle counts sit at fixed
 * byte offsets in the record. The I/O and lock figures live in an optional reporting block reached
 * through a chain of self-relative offsets: from the record to the block, from a block slot to an
 * IOMetric, then to a fixed field inside that IOMetric. Each property walks the whole chain on
 * every read and returns 0 when an offset along the way is zero. The static get helpers apply the
 * same IOMetric field offsets to a pointer the caller already holds.
 */
using System.Runtime.InteropServices;

namespace ZenvaVel.Analysis.SessionFile
{
	/// <summary>
	/// Holds no state besides the pointer and caches nothing, so every getter re-reads native
	/// memory and sees any change made to the record after construction.
	/// </summary>
	public class LinePerformanceData : ManagedWrapper
	{
		/// <summary>
		/// Address of the native record. Every read is an offset from it, so the pointed-to memory
		/// must stay valid for as long as this wrapper is used.
		/// </summary>
		private unsafe sessionFile.LinePerformanceData* mpd;

		/// <summary>
		/// Stores the pointer as given. Every later read dereferences it, so it must point at a
		/// complete record.
		/// </summary>
		public unsafe LinePerformanceData(sessionFile.LinePerformanceData* p)
		{
			mpd = p;
		}

		/// <summary>
		/// Uses the record's native address as its identity, so two wrappers built over the same
		/// record report the same Id.
		/// </summary>
		public override unsafe long Id
		{
			get
			{
				return (long) mpd;
			}
		}

		/// <summary>
		/// Looks only at the 8-byte self-relative offset at record byte 32. A nonzero value means a
		/// reporting block is present: for example, 256 stored at address A+32 places the block at
		/// A+288. The offset is narrowed to int before it is added.
		/// </summary>
		public unsafe bool ContainsReportingData
		{
			// The U1 marshaling attribute makes the bool cross an interop boundary as a single
			// byte.
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				byte* reportingData = (byte*) mpd + 32;
				long offset = *((long*) reportingData);
				return offset != 0L && reportingData + (int) offset != null;
			}
		}

		/// <summary>
		/// Reads the 8-byte value at record byte 16. This counter and the next two need no
		/// reporting block, so they can be read even when ContainsReportingData is false.
		/// </summary>
		public unsafe long ElapsedCycles
		{
			get
			{
				return *((long*) ((byte*) mpd + 16));
			}
		}

		/// <summary>
		/// CPU cycles sit at byte 8, ahead of the elapsed cycles at byte 16, so the record order
		/// differs from the order of the properties here.
		/// </summary>
		public unsafe long CPUCycles
		{
			get
			{
				return *((long*) ((byte*) mpd + 8));
			}
		}

		/// <summary>
		/// Byte 24 holds the CPU count that excludes child calls; it is the last fixed field before
		/// the reporting-block offset at byte 32.
		/// </summary>
		public unsafe long CPUCyclesWithoutChildren
		{
			get
			{
				return *((long*) ((byte*) mpd + 24));
			}
		}

		/// <summary>
		/// Disk-read figures come from slot 8 of the reporting block, and total bytes from IOMetric
		/// byte 8. Trace: the record is at A and A+32 holds 256, so the block is at A+288; its slot
		/// at A+296 holds 64, so the IOMetric is at A+360 and the result is read from A+368.
		/// </summary>
		public unsafe long DIOReadTotalBytes
		{
			get
			{
				byte* reportingData = (byte*) mpd + 32;
				long offset = *((long*) reportingData);
				// A zero offset means there is no reporting block, so metrics becomes null and the
				// slot read below is skipped.
				byte* metrics = offset == 0L ? (byte*) null : reportingData + (int) offset;
				byte* slot = metrics + 8;
				// Each slot also holds an offset relative to the slot itself. For example, slot at
				// address S holding 48 points to an IOMetric at S + 48. Without a block there is no
				// slot to read, and the metric counts as not recorded.
				long slotOffset = metrics == null ? 0L : *((long*) slot);
				sessionFile.IOMetric* io_Metric = null;
				// An IOMetric pointer is formed only from a nonzero slot offset. A zero slot
				// leaves it null, and the result stays 0.
				if (slotOffset != 0L)
				{
					io_Metric = (sessionFile.IOMetric*) (slot + (int) slotOffset);
				}
				// 0 stands both for a metric that was not recorded and for a recorded zero, so
				// callers cannot tell the two apart from this value alone.
				long result = 0L;
				if (io_Metric != null)
				{
					result = *((long*) ((byte*) io_Metric + 8));
				}
				return result;
			}
		}

		/// <summary>
		/// Same chain as the read counterpart, but through slot 16 of the block, the disk-write
		/// entry.
		/// </summary>
		public unsafe long DIOWriteTotalBytes
		{
			get
			{
				byte* reportingData = (byte*) mpd + 32;
				long offset = *((long*) reportingData);
				byte* metrics = offset == 0L ? (byte*) null : reportingData + (int) offset;
				byte* slot = metrics + 16;
				long slotOffset = metrics == null ? 0L : *((long*) slot);
				sessionFile.IOMetric* io_Metric = null;
				if (slotOffset != 0L)
				{
					io_Metric = (sessionFile.IOMetric*) (slot + (int) slotOffset);
				}
				long result = 0L;
				if (io_Metric != null)
				{
					result = *((long*) ((byte*) io_Metric + 8));
				}
				return result;
			}
		}

		/// <summary>
		/// Shares slot 8 with DIOReadTotalBytes but reads IOMetric byte 16, the elapsed clock time
		/// field.
		/// </summary>
		public unsafe long DIOReadElapsedClockTime
		{
			get
			{
				byte* reportingData = (byte*) mpd + 32;
				long offset = *((long*) reportingData);
				byte* metrics = offset == 0L ? (byte*) null : reportingData + (int) offset;
				byte* slot = metrics + 8;
				long slotOffset = metrics == null ? 0L : *((long*) slot);
				sessionFile.IOMetric* io_Metric = null;
				if (slotOffset != 0L)
				{
					io_Metric = (sessionFile.IOMetric*) (slot + (int) slotOffset);
				}
				long result = 0L;
				if (io_Metric != null)
				{
					result = *((long*) ((byte*) io_Metric + 16));
				}
				return result;
			}
		}

		/// <summary>
		/// Slot 16 of the block, IOMetric byte 16.
		/// </summary>
		public unsafe long DIOWriteElapsedClockTime
		{
			get
			{
				byte* reportingData = (byte*) mpd + 32;
				long offset = *((long*) reportingData);
				byte* metrics = offset == 0L ? (byte*) null : reportingData + (int) offset;
				byte* slot = metrics + 16;
				long slotOffset = metrics == null ? 0L : *((long*) slot);
				sessionFile.IOMetric* io_Metric = null;
				if (slotOffset != 0L)
				{
					io_Metric = (sessionFile.IOMetric*) (slot + (int) slotOffset);
				}
				long result = 0L;
				if (io_Metric != null)
				{
					result = *((long*) ((byte*) io_Metric + 16));
				}
				return result;
			}
		}

		/// <summary>
		/// The operation count is IOMetric byte 24; together with slot 8 this gives the disk-read
		/// count.
		/// </summary>
		public unsafe long DIOReadOperationCount
		{
			get
			{
				byte* reportingData = (byte*) mpd + 32;
				long offset = *((long*) reportingData);
				byte* metrics = offset == 0L ? (byte*) null : reportingData + (int) offset;
				byte* slot = metrics + 8;
				long slotOffset = metrics == null ? 0L : *((long*) slot);
				sessionFile.IOMetric* io_Metric = null;
				if (slotOffset != 0L)
				{
					io_Metric = (sessionFile.IOMetric*) (slot + (int) slotOffset);
				}
				long result = 0L;
				if (io_Metric != null)
				{
					result = *((long*) ((byte*) io_Metric + 24));
				}
				return result;
			}
		}

		/// <summary>
		/// Slot 16 of the block, IOMetric byte 24.
		/// </summary>
		public unsafe long DIOWriteOperationCount
		{
			get
			{
				byte* reportingData = (byte*) mpd + 32;
				long offset = *((long*) reportingData);
				byte* metrics = offset == 0L ? (byte*) null : reportingData + (int) offset;
				byte* slot = metrics + 16;
				long slotOffset = metrics == null ? 0L : *((long*) slot);
				sessionFile.IOMetric* io_Metric = null;
				if (slotOffset != 0L)
				{
					io_Metric = (sessionFile.IOMetric*) (slot + (int) slotOffset);
				}
				long result = 0L;
				if (io_Metric != null)
				{
					result = *((long*) ((byte*) io_Metric + 24));
				}
				return result;
			}
		}

		/// <summary>
		/// The error count is the last IOMetric field read here, at byte 32.
		/// </summary>
		public unsafe long DIOReadErrorCount
		{
			get
			{
				byte* reportingData = (byte*) mpd + 32;
				long offset = *((long*) reportingData);
				byte* metrics = offset == 0L ? (byte*) null : reportingData + (int) offset;
				byte* slot = metrics + 8;
				long slotOffset = metrics == null ? 0L : *((long*) slot);
				sessionFile.IOMetric* io_Metric = null;
				if (slotOffset != 0L)
				{
					io_Metric = (sessionFile.IOMetric*) (slot + (int) slotOffset);
				}
				long result = 0L;
				if (io_Metric != null)
				{
					result = *((long*) ((byte*) io_Metric + 32));
				}
				return result;
			}
		}

		/// <summary>
		/// Slot 16 of the block, IOMetric byte 32.
		/// </summary>
		public unsafe long DIOWriteErrorCount
		{
			get
			{
				byte* reportingData = (byte*) mpd + 32;
				long offset = *((long*) reportingData);
				byte* metrics = offset == 0L ? (byte*) null : reportingData + (int) offset;
				byte* slot = metrics + 16;
				long slotOffset = metrics == null ? 0L : *((long*) slot);
				sessionFile.IOMetric* io_Metric = null;
				if (slotOffset != 0L)
				{
					io_Metric = (sessionFile.IOMetric*) (slot + (int) slotOffset);
				}
				long result = 0L;
				if (io_Metric != null)
				{
					result = *((long*) ((byte*) io_Metric + 32));
				}
				return result;
			}
		}

		/// <summary>
		/// Network figures use slots 24 (read) and 32 (write) of the block. Here it is slot 24 with
		/// IOMetric byte 8.
		/// </summary>
		public unsafe long NIOReadTotalBytes
		{
			get
			{
				byte* reportingData = (byte*) mpd + 32;
				long offset = *((long*) reportingData);
				byte* metrics = offset == 0L ? (byte*) null : reportingData + (int) offset;
				byte* slot = metrics + 24;
				long slotOffset = metrics == null ? 0L : *((long*) slot);
				sessionFile.IOMetric* io_Metric = null;
				if (slotOffset != 0L)
				{
					io_Metric = (sessionFile.IOMetric*) (slot + (int) slotOffset);
				}
				long result = 0L;
				if (io_Metric != null)
				{
					result = *((long*) ((byte*) io_Metric + 8));
				}
				return result;
			}
		}

		/// <summary>
		/// Slot 32 of the block, IOMetric byte 8.
		/// </summary>
		public unsafe long NIOWriteTotalBytes
		{
			get
			{
				byte* reportingData = (byte*) mpd + 32;
				long offset = *((long*) reportingData);
				byte* metrics = offset == 0L ? (byte*) null : reportingData + (int) offset;
				byte* slot = metrics + 32;
				long slotOffset = metrics == null ? 0L : *((long*) slot);
				sessionFile.IOMetric* io_Metric = null;
				if (slotOffset != 0L)
				{
					io_Metric = (sessionFile.IOMetric*) (slot + (int) slotOffset);
				}
				long result = 0L;
				if (io_Metric != null)
				{
					result = *((long*) ((byte*) io_Metric + 8));
				}
				return result;
			}
		}

		/// <summary>
		/// Slot 24 of the block, IOMetric byte 16.
		/// </summary>
		public unsafe long NIOReadElapsedClockTime
		{
			get
			{
				byte* reportingData = (byte*) mpd + 32;
				long offset = *((long*) reportingData);
				byte* metrics = offset == 0L ? (byte*) null : reportingData + (int) offset;
				byte* slot = metrics + 24;
				long slotOffset = metrics == null ? 0L : *((long*) slot);
				sessionFile.IOMetric* io_Metric = null;
				if (slotOffset != 0L)
				{
					io_Metric = (sessionFile.IOMetric*) (slot + (int) slotOffset);
				}
				long result = 0L;
				if (io_Metric != null)
				{
					result = *((long*) ((byte*) io_Metric + 16));
				}
				return result;
			}
		}

		/// <summary>
		/// Slot 32 of the block, IOMetric byte 16.
		/// </summary>
		public unsafe long NIOWriteElapsedClockTime
		{
			get
			{
				byte* reportingData = (byte*) mpd + 32;
				long offset = *((long*) reportingData);
				byte* metrics = offset == 0L ? (byte*) null : reportingData + (int) offset;
				byte* slot = metrics + 32;
				long slotOffset = metrics == null ? 0L : *((long*) slot);
				sessionFile.IOMetric* io_Metric = null;
				if (slotOffset != 0L)
				{
					io_Metric = (sessionFile.IOMetric*) (slot + (int) slotOffset);
				}
				long result = 0L;
				if (io_Metric != null)
				{
					result = *((long*) ((byte*) io_Metric + 16));
				}
				return result;
			}
		}

		/// <summary>
		/// Slot 24 of the block, IOMetric byte 24.
		/// </summary>
		public unsafe long NIOReadOperationCount
		{
			get
			{
				byte* reportingData = (byte*) mpd + 32;
				long offset = *((long*) reportingData);
				byte* metrics = offset == 0L ? (byte*) null : reportingData + (int) offset;
				byte* slot = metrics + 24;
				long slotOffset = metrics == null ? 0L : *((long*) slot);
				sessionFile.IOMetric* io_Metric = null;
				if (slotOffset != 0L)
				{
					io_Metric = (sessionFile.IOMetric*) (slot + (int) slotOffset);
				}
				long result = 0L;
				if (io_Metric != null)
				{
					result = *((long*) ((byte*) io_Metric + 24));
				}
				return result;
			}
		}

		/// <summary>
		/// Slot 32 of the block, IOMetric byte 24.
		/// </summary>
		public unsafe long NIOWriteOperationCount
		{
			get
			{
				byte* reportingData = (byte*) mpd + 32;
				long offset = *((long*) reportingData);
				byte* metrics = offset == 0L ? (byte*) null : reportingData + (int) offset;
				byte* slot = metrics + 32;
				long slotOffset = metrics == null ? 0L : *((long*) slot);
				sessionFile.IOMetric* io_Metric = null;
				if (slotOffset != 0L)
				{
					io_Metric = (sessionFile.IOMetric*) (slot + (int) slotOffset);
				}
				long result = 0L;
				if (io_Metric != null)
				{
					result = *((long*) ((byte*) io_Metric + 24));
				}
				return result;
			}
		}

		/// <summary>
		/// Slot 24 of the block, IOMetric byte 32.
		/// </summary>
		public unsafe long NIOReadErrorCount
		{
			get
			{
				byte* reportingData = (byte*) mpd + 32;
				long offset = *((long*) reportingData);
				byte* metrics = offset == 0L ? (byte*) null : reportingData + (int) offset;
				byte* slot = metrics + 24;
				long slotOffset = metrics == null ? 0L : *((long*) slot);
				sessionFile.IOMetric* io_Metric = null;
				if (slotOffset != 0L)
				{
					io_Metric = (sessionFile.IOMetric*) (slot + (int) slotOffset);
				}
				long result = 0L;
				if (io_Metric != null)
				{
					result = *((long*) ((byte*) io_Metric + 32));
				}
				return result;
			}
		}

		/// <summary>
		/// Slot 32 of the block, IOMetric byte 32.
		/// </summary>
		public unsafe long NIOWriteErrorCount
		{
			get
			{
				byte* reportingData = (byte*) mpd + 32;
				long offset = *((long*) reportingData);
				byte* metrics = offset == 0L ? (byte*) null : reportingData + (int) offset;
				byte* slot = metrics + 32;
				long slotOffset = metrics == null ? 0L : *((long*) slot);
				sessionFile.IOMetric* io_Metric = null;
				if (slotOffset != 0L)
				{
					io_Metric = (sessionFile.IOMetric*) (slot + (int) slotOffset);
				}
				long result = 0L;
				if (io_Metric != null)
				{
					result = *((long*) ((byte*) io_Metric + 32));
				}
				return result;
			}
		}

		/// <summary>
		/// Lock figures use slot 40, the highest slot any property reads. There is no lock
		/// total-bytes property, so only IOMetric bytes 16, 24 and 32 are read through this slot.
		/// </summary>
		public unsafe long LockElapsedClockTime
		{
			get
			{
				byte* reportingData = (byte*) mpd + 32;
				long offset = *((long*) reportingData);
				byte* metrics = offset == 0L ? (byte*) null : reportingData + (int) offset;
				byte* slot = metrics + 40;
				long slotOffset = metrics == null ? 0L : *((long*) slot);
				sessionFile.IOMetric* io_Metric = null;
				if (slotOffset != 0L)
				{
					io_Metric = (sessionFile.IOMetric*) (slot + (int) slotOffset);
				}
				long result = 0L;
				if (io_Metric != null)
				{
					result = *((long*) ((byte*) io_Metric + 16));
				}
				return result;
			}
		}

		/// <summary>
		/// Slot 40 of the block, IOMetric byte 24.
		/// </summary>
		public unsafe long LockOperationCount
		{
			get
			{
				byte* reportingData = (byte*) mpd + 32;
				long offset = *((long*) reportingData);
				byte* metrics = offset == 0L ? (byte*) null : reportingData + (int) offset;
				byte* slot = metrics + 40;
				long slotOffset = metrics == null ? 0L : *((long*) slot);
				sessionFile.IOMetric* io_Metric = null;
				if (slotOffset != 0L)
				{
					io_Metric = (sessionFile.IOMetric*) (slot + (int) slotOffset);
				}
				long result = 0L;
				if (io_Metric != null)
				{
					result = *((long*) ((byte*) io_Metric + 24));
				}
				return result;
			}
		}

		/// <summary>
		/// Slot 40 of the block, IOMetric byte 32.
		/// </summary>
		public unsafe long LockErrorCount
		{
			get
			{
				byte* reportingData = (byte*) mpd + 32;
				long offset = *((long*) reportingData);
				byte* metrics = offset == 0L ? (byte*) null : reportingData + (int) offset;
				byte* slot = metrics + 40;
				long slotOffset = metrics == null ? 0L : *((long*) slot);
				sessionFile.IOMetric* io_Metric = null;
				if (slotOffset != 0L)
				{
					io_Metric = (sessionFile.IOMetric*) (slot + (int) slotOffset);
				}
				long result = 0L;
				if (io_Metric != null)
				{
					result = *((long*) ((byte*) io_Metric + 32));
				}
				return result;
			}
		}

		/// <summary>
		/// Unlike the properties, these helpers take an IOMetric pointer directly and skip the
		/// reporting-block walk. Null maps to 0; otherwise byte 8 is read.
		/// </summary>
		public unsafe static long getTotalBytes(sessionFile.IOMetric* m)
		{
			bool flag = m == null;
			long result;
			if (flag)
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
			bool flag = m == null;
			long result;
			if (flag)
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
			bool flag = m == null;
			long result;
			if (flag)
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
			bool flag = m == null;
			long result;
			if (flag)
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
