using System;

namespace ZenvaVel.Analysis.SessionFile
{
	public unsafe class MethodContainer : ManagedWrapper
	{
		/// <summary>
		/// Values are the native container type codes and must match them; declaration order is
		/// irrelevant.
		/// </summary>
		public enum ContainerType
		{
			Machine = 8,      //!< Machine Container
			Session = 9,      //!< Session Root Container
			Process = 7,      //!< Process Container
			Namespace = 1,    //!< Namespace Container
			ImageFile = 3,     //!< Dynamic Linked Library Container
			Class = 2,        //!< Class (Managed Type) Container
			SourceFile = 4,           //!< Source File Container
			Assembly = 11,        //!< Assembly Container
			Appdomain = 12,       //!< Application Domain Container
			EntryPoints = 100,      //!< Entry Points Container
			WebMethods = 101,       //!< Web Methods Container
			Module = 13             //!< Module Container
		};

		protected sessionFile.MethodContainer *mc;

		public MethodContainer(sessionFile.MethodContainer* p)
		{
			mc = p;
		}

		public override long Id{get{return (long)mc;}}

		public ContainerType Type
		{
			// Casts the raw native code, so an unknown code gives an unnamed enum value rather
			// than an error.
			get{return (ContainerType)mc->Type;}
		}	
       
        /// <summary>
        /// Gets the name of the container for the session file.
        /// </summary>
		public string Name
		{
			get{return new string(mc->Name);}
		}
        /// <summary>
        /// Gets the source name of the Container for the file.
        /// </summary>
        public string SourceName
        {
            get { return new string(mc->SourceName); }
        }
        /// <summary>
        /// Gets the Id of the parent container for this object.
        /// </summary>
		public int Parent
		{
			// Truncated to int, as with AdvisorCallTrace.ParentId.
			get{return (int)mc->Parent;}
		}
        /// <summary>
        /// Gets the number of bytes allocated by this container only (excludes child containers).
        /// </summary>
		public long TemporaryBytes
		{
			// Allocated plus reserved bytes, e.g. 4096 allocated and 8192 reserved gives 12288.
			get{return mc->GetMemoryContainerData()->bytesAllocated + mc->GetMemoryContainerData()->bytesReserved;}
		}

        /// <summary>
        /// Gets the number of total bytes AT MARK from this container (excludes child containers).
        /// </summary>
		public long TotalBytes
		{
			get
			{
				long ret = mc->GetMemoryContainerData()->userBytes;
				// Sums four counters in a long; each read fetches the memory data again rather
				// than caching it.
				ret += (mc->GetMemoryContainerData()->reservedBytes
					+ mc->GetMemoryContainerData()->bytesAllocated
					+ mc->GetMemoryContainerData()->bytesReserved);
				return ret;
			}
		}

        /// <summary>
        /// Gets the number of bytes allocated from this container during inspection periods (excludes child containers).
        /// </summary>
		public long TemporaryAverageBytes
		{
			// Average allocated plus average reserved bytes over inspection periods.
			get{return mc->GetMemoryContainerData()->tempAverageBytesAllocated + mc->GetMemoryContainerData()->tempAverageBytesReserved;}
		}

        /// <summary>
        /// Gets a shortened name for the container removing unnecessary Information.
        /// </summary>
		public string ShortName
		{
			get{return new string(mc->ShortName);}
		}

		public bool Unloaded
		{
			// Each flag property tests exactly one bit of the shared flags field.
			get{return (mc->flags & sessionFile.MethodContainer.ContainerFlags.IsUnloaded) == sessionFile.MethodContainer.ContainerFlags.IsUnloaded;}
		}

		/// <summary>
		/// Used to determine the visibility of
		/// Namespaces and Methods
		/// in the Leak Analysis section of Memory Analyzer View.
		/// </summary>
		public bool Hidden
		{
			get{return (mc->flags & sessionFile.MethodContainer.ContainerFlags.MethodHidden) == sessionFile.MethodContainer.ContainerFlags.MethodHidden;}
		}

		public bool HasLeakData
		{
			get{return (mc->flags & sessionFile.MethodContainer.ContainerFlags.Leak) == sessionFile.MethodContainer.ContainerFlags.Leak;}
		}

		public bool HasLiveData
		{
			get{return (mc->flags & sessionFile.MethodContainer.ContainerFlags.Stack) == sessionFile.MethodContainer.ContainerFlags.Stack;}
		}

		public bool HasTempData
		{
			get{return (mc->flags & sessionFile.MethodContainer.ContainerFlags.Temp) == sessionFile.MethodContainer.ContainerFlags.Temp;}
		}
	}
}
