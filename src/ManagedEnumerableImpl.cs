/*
 * Exposes a native enumerable as an IEnumerable that owns the native object. Each GetEnumerator
 * call wraps a new native enumerator in ManagedEnumeratorImpl. Dispose or the finalizer frees the
 * enumerable once through NativeMethods.delete, and any GetEnumerator after that throws.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace ZenvaVel.Analysis.SessionFile
{
	public partial class ManagedEnumerableImpl : System.Collections.IEnumerable, System.IDisposable
	{
		private ManagedEnumerableImpl()
		{
		}

		unsafe sessionFile.EnumerableBase *enumerableBase;
		bool disposed;

		public unsafe ManagedEnumerableImpl(sessionFile.EnumerableBase *_eb)
		{
			enumerableBase = _eb;
			disposed = false;
		}

		~ManagedEnumerableImpl()
		{
			Dispose(false);
		}

		public virtual unsafe void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
		{
			if(!disposed)
			{
				// Set before the delete so a second Dispose or a later finalizer run skips freeing
				// the same pointer again.
				disposed = true;
				Deallocate(enumerableBase);
				if(disposing)
				{
					GC.SuppressFinalize(this);
				}
			}
		}

		public virtual void Dispose()
		{
			Dispose(true);
		}

		void CheckDisposed()
		{
            if (disposed)
                throw new Exception("Do not call a method after Disposing");
		}

		public unsafe IEnumerator GetEnumerator()
		{
			CheckDisposed();
			return new ManagedEnumeratorImpl(enumerableBase->GetEnumerator(enumerableBase));
		}

		/// <summary>
		/// Frees the native enumerable with the same delete that SessionFileWrapper uses.
		/// </summary>
		unsafe void Deallocate(sessionFile.EnumerableBase *_eb)
		{
			NativeMethods.delete(_eb);
		}
	}
}
