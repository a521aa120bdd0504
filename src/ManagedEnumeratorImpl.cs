using System;
using System.Runtime.InteropServices;

namespace ZenvaVel.Analysis.SessionFile
{
	public partial class ManagedEnumeratorImpl : System.Collections.IEnumerator, System.IDisposable
	{
		/// <summary>
		/// Owns the native enumerator and frees it once on dispose.
		/// </summary>
		unsafe sessionFile.EnumeratorBase *enumeratorBase;
		bool disposed;

		private ManagedEnumeratorImpl()
		{
		}

		public unsafe ManagedEnumeratorImpl(sessionFile.EnumeratorBase *_eb)
		{
			enumeratorBase = _eb;
			disposed = false;
		}

		//
		// There may be an issue with Resetting and Deleting unallocated
		// memory, but in this case if the underlying enumerator isn't
		// initialized it might crash.
		//
		public virtual unsafe void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
		{
			if(!disposed)
			{
				disposed = true;
				// Resets the native enumerator before it is freed so it is not destroyed
				// mid-iteration.
				Reset();
				DestructAndDeallocate(enumeratorBase);
				if(disposing)
				{
					// Finalization is suppressed only on explicit disposal.
					System.GC.SuppressFinalize(this);
				}
			}
		}

		public virtual void Dispose()
		{
			Dispose(true);
		}

		void CheckDisposed()
		{
            // Guard for members called after disposal.
            if (disposed)
                throw new Exception("Do not call a method after Disposing");
		}

		public unsafe bool MoveNext()
		{
			CheckDisposed();
			return enumeratorBase->MoveNext(enumeratorBase) != 0;
		}

		/// <summary>
		/// The current record's address, as the Id that a caller wraps.
		/// </summary>
		public unsafe object Current
		{
			get
			{
				CheckDisposed();
				return (long)enumeratorBase->Current(enumeratorBase);
			}
		}

		/// <summary>
		/// Not guarded by CheckDisposed: Dispose calls it after setting disposed.
		/// </summary>
		public unsafe void Reset()
		{
			enumeratorBase->Reset(enumeratorBase);
		}

		unsafe void DestructAndDeallocate(sessionFile.EnumeratorBase *_eb)
		{
			_eb->Destruct(_eb);
			NativeMethods.delete(_eb);
		}
	}
}
