/*
 * Maps a session file and exposes its header through managed properties. SessionFileWrapper.Open
 * maps the file and runs the header's Validate; only when that passes does it keep the mapping
 * plus a SessionFileManagedWrapper over the header pointer. Close and Dispose drop those
 * references, then close and delete the mapping. SessionFileManagedWrapper reads header fields and
 * content flags on every access and finds the primary process or machine through NativeMethods
 * each time. The NativeMethods part here adds the leak and live checks that MethodMetaData calls.
 */
using System;
using System.Runtime.InteropServices;

unsafe partial class NativeMethods {

[return: MarshalAs(UnmanagedType.I1)]
public static bool MethodHasLeakData(void *methodMetaData )
{
	return Module1.MethodHasLeakData((sessionFile.MethodMetaData*)methodMetaData);
}

[return: MarshalAs(UnmanagedType.I1)]
public static bool MethodHasLiveData(void *methodMetaData )
{
	return Module1.MethodHasLiveData((sessionFile.MethodMetaData*)methodMetaData);
}
}
namespace ZenvaVel.Analysis.SessionFile
{
    /// <summary>
    /// Reads header fields through s on each access and caches nothing, so it is valid only while
    /// the memory behind s stays mapped.
    /// </summary>
    public unsafe class SessionFileManagedWrapper : ManagedWrapper
    {

        sessionFile.SessionFile* s;

        public SessionFileManagedWrapper(sessionFile.SessionFile* session)
        {
            s = session;
        }

        public override long Id
        {
            get { return (long)s; }
        }
		
        public int One
        {
            get{return s->Version;}
        }

        public MethodContainer Machines
        {
            // A new MethodContainer over the root container is built on every read.
            get {return new MethodContainer(s->getContainers());}
        }

        public int Revision
        {
            get{return s->Revision;}
        }

        /// <summary>
        /// Number of MethodMetaData objects registered for this session.
        /// </summary>
        public int MethodsRegistered
        {
            get{return s->registeredMethodCount;}
        }

        /// <summary>
        /// Number of MethodMetaData objects that have an execution count greater than 0. Reset with each mark.
        /// </summary>
        public int ActiveMethods
        {
            get{return s->activeMethodCount;}
        }
        /// <summary>
        /// Total Cycles Spend not executing for application (in managed code).
        /// </summary>
        public long TotalWaitCycles
        {
            get{return s->getCountersSection()->totals.waitTime;}
        }
        /// <summary>
        /// Total Cycles Spend executing for the application (in managed code).
        /// </summary>
        public long TotalCPUCycles
        {
            get{return s->getCountersSection()->totals.userCPUTime;}
        }

        public bool ContainsLeakAnalysis
        {
            // Each Contains property masks contains with one SessionFileContents flag and is true
            // only when all of that flag's bits are set.
            get { return ((s->contains & sessionFile.SessionFile.SessionFileContents.LeakAnalysis) == sessionFile.SessionFile.SessionFileContents.LeakAnalysis); }
        }

        public bool ContainsTempObjectAnalysis
        {
            get { return ((s->contains & sessionFile.SessionFile.SessionFileContents.TempAnalysis) == sessionFile.SessionFile.SessionFileContents.TempAnalysis); }
        }

        public bool ContainsFootprintAnalysis
        {
            get { return ((s->contains & sessionFile.SessionFile.SessionFileContents.BaseAnalysis) == sessionFile.SessionFile.SessionFileContents.BaseAnalysis); }
        }

        public bool ContainsPerformanceAdvisorSession
        {
            get { return ((s->contains & sessionFile.SessionFile.SessionFileContents.PASession) == sessionFile.SessionFile.SessionFileContents.PASession); }
        }
        public bool ContainsWebServiceServer
        {
            get
            {
                return ((s->contains & sessionFile.SessionFile.SessionFileContents.WebServiceServer) == sessionFile.SessionFile.SessionFileContents.WebServiceServer);
            }
        }

        public string SnapshotCauseDescription
        {
            // new string copies the characters up to the first null and gives an empty string for
            // a null pointer, so the result outlives the mapping.
            get { return new string(s->SnapshotCauseDescription); }
        }

        public long StartTime
        {
            // Raw header values; StartTimeUtc and EndTimeUtc below convert them as seconds since
            // the Unix epoch.
            get { return s->StartTime; }
        }

        public long EndTime
        {
            get { return s->EndTime; }
        }

        public DateTime StartTimeUtc
        {
            get { return Time_T2DateTimeUtc(s->StartTime); }
        }

        public DateTime EndTimeUtc
        {
            get { return Time_T2DateTimeUtc(s->EndTime); }
        }

        //
        // Shortcuts to data accessing code
        //

        public MemorySession MemoryAnalyzerData
        {
            // GetPrimaryProcess runs twice here, once for the null test and once for the wrapper;
            // the other shortcuts also look it up anew on each read.
            get { return NativeMethods.GetPrimaryProcess(s)->MemoryAnalyzerData == null ? null : new MemorySession(NativeMethods.GetPrimaryProcess(s)->MemoryAnalyzerData); }
        }

        public Process PrimaryProcess
        {
            get{return new Process(NativeMethods.GetPrimaryProcess(s));}
        }

        public Machine PrimaryMachine
        {
            get{return new Machine(NativeMethods.GetPrimaryMachine(s));}
        }

        public string CommandLine
        {
            get { return new string(NativeMethods.GetPrimaryProcess(s)->CommandLine); }
        }

        public string ImageType
        {
            get { return new string(NativeMethods.GetPrimaryProcess(s)->ImageType); }
        }

        public string Path
        {
            // Path comes from the primary process's mi record; MachineName reads the same field
            // from the machine's mi record.
            get { return new string(NativeMethods.GetPrimaryProcess(s)->mi->Path); }
        }

        public string OSName
        {
            get { return new string(NativeMethods.GetPrimaryMachine(s)->szOSName); }
        }

        public string OSArchitecture
        {
            get { return new string(NativeMethods.GetPrimaryMachine(s)->szOSArchitecture); }
        }

        public int NumberOfProcessors
        {
            get { return NativeMethods.GetPrimaryMachine(s)->NumberOfProcessors; }
        }

        public string MachineName
        {
            get { return new string(NativeMethods.GetPrimaryMachine(s)->mi->Path); }
        }

        public string UserName
        {
            get{return new string(NativeMethods.GetPrimaryProcess(s)->UserName);}
        }

        private static DateTime Time_T2DateTimeUtc(long t)
        {
            // Shifts Unix seconds to the Windows file-time epoch, then scales to 100 ns ticks: t =
            // 0 gives (0 + 11644473600) * 10000000 = 116444736000000000 ticks, which is the Unix
            // epoch in UTC. A t below -11644473600 gives a negative file time, which
            // FromFileTimeUtc rejects with an ArgumentOutOfRangeException.
            return DateTime.FromFileTimeUtc((t + 11644473600)  // seconds from Jan 1, 1601 to Jan 1, 1970
                * 10000000); // convert to 100 ns intervals
        }
    }
}

namespace ZenvaVel.Analysis.SessionFile {
	/// <summary>
	/// Owns the mapped session file: mmf, sf and msf are all null before Open and after Close, and
	/// all set after a successful Open.
	/// </summary>
	public class SessionFileWrapper : System.IDisposable
	{
        unsafe nmpersist.MemoryMappedFile *mmf;
        unsafe sessionFile.SessionFile * sf;
        SessionFileManagedWrapper msf;

        public unsafe SessionFileWrapper()
        {
            mmf = null;
            sf = null;
            msf = null;
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Maps the file read-only and checks its header. A missing file throws with NotFound set;
        /// a file that fails a check is closed again and throws with the reason.
        /// </summary>
        public unsafe void Open(string path)
        {
            // fixed pins the string so its characters stay at p during the native call.
            fixed (char* p = path)
            {
                mmf = Module1.OpenMappedFile(p, 4, null);
            }
            // A null mapping is reported as not found, with reason Okay since no header was
            // checked.
            if (mmf == null)
                throw new InvalidSessionFileExceptionInternal("Session file not found: " + path, true,
                    (int)InvalidSessionFileExceptionInternal.ValidationFailureReason.Okay);
            sessionFile.SessionFile* header = (sessionFile.SessionFile*)mmf->view;
            int reason = header->Validate();
            if (reason != (int)InvalidSessionFileExceptionInternal.ValidationFailureReason.Okay)
            {
                // Close releases the mapping before the throw, and sf and msf are still null, so
                // Opened stays false after a rejected file.
                Close();
                throw new InvalidSessionFileExceptionInternal("Not a valid session file: " + path, false, reason);
            }
            sf = header;
            msf = new SessionFileManagedWrapper(sf);
        }

        public unsafe bool Opened
        {
            // True only between a successful Open and the next Close or Dispose.
            get {return sf != null;}
        }

        public void Close()
        {
            Dispose();
        }

        protected unsafe void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
        {
            // Same release as Dispose(), except msf is dropped only when disposing is true and
            // finalization is left alone.
            if (disposing)
            {
                //
                // Delete the managed Session File Object
                //
                msf = null;
            }
            //
            // release the session file object dependent on memory mapped file.
            //
            sf = null;
            //
            // Delete the unmanaged Memory Mapped File object
            //
            nmpersist.MemoryMappedFile* mmfs = mmf;
            if (mmfs != null)
            {
                
                // Closed before its native object is deleted, and mmf is cleared afterwards so a
                // second call finds null and does nothing.
                NativeMethods.CloseMappedFile(mmfs);
                NativeMethods.delete(mmfs);
                mmf = null;
            }
        }

        public unsafe virtual void Dispose()
        {
            //
            // Delete the managed Session File Object
            //
            msf = null;
            
            //
            // release the session file object dependent on memory mapped file.
            //
            sf = null;
            //
            // Delete the unmanaged Memory Mapped File object
            //
            nmpersist.MemoryMappedFile* mmfs = mmf;
            // msf and sf are dropped before the mapping goes away because the header and every
            // wrapper read from its view.
            if (mmfs != null)
            {
                
                NativeMethods.CloseMappedFile(mmfs);
                NativeMethods.delete(mmfs);
                mmf = null;
            }
            
            System.GC.SuppressFinalize(this);
        }

        public SessionFileManagedWrapper SessionFileManagedWrapperInstance
        {
            get { return msf; }
        }

        public long Machines
        {
            // Before Open or after Close msf is null, so this throws NullReferenceException.
            get { return msf.Machines.Id; }
        }

        public unsafe long Id
        {
            // 0 when no file is open, since sf is null then.
            get { return (long)(sf); }
        }
	}
}
