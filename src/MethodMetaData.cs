/*
 * Managed views over native profiling records, each holding just a pointer and reporting its
 * address as Id. MethodMetaData reads a method's names, line range, counts and flag bits, and
 * wraps its nested allocation, performance and container records on demand. AdvisorCallTrace walks
 * a call-trace chain through Parent and finds its last method through NativeMethods. Nested
 * properties build a fresh wrapper on each read, so two reads give distinct objects with the same
 * Id.
 */
using System;

namespace ZenvaVel.Analysis.SessionFile
{
public unsafe class MethodMetaData : ManagedWrapper
    {
        sessionFile.MethodMetaData* mmd;

        public MethodMetaData(sessionFile.MethodMetaData* p)
        {
            mmd = p;
        }

        public override long Id{get{return (long)mmd;}}

		public string Name {
			get{
                return new string(mmd->Name);
			}
		}

        public string Namespace
        {
            get{return new string(mmd->m_ns);}
        }

        public int StartLine
        {
            get{return mmd->startLine;}
        }

        public int EndLine
        {
            get{return mmd->endLine;}
        }

        public MethodContainer ParentContainer
        {
            // This and the other nested-record properties return null for a null pointer instead
            // of a wrapper around it, so callers test the result.
            get{return (mmd->pc == null ? null : new MethodContainer(mmd->pc));}
        }

        public AllocationData AllocationDataOccurredHere
        {            
            get
            {
                // Allocation data for this method alone; the next property reads the separate
                // record that includes its children.
                return mmd->MethodAllocationData == null ? null : new AllocationData(mmd->MethodAllocationData);
            }
        }

        public AllocationData AllocationDataOccurredWithChildren
        {
            get
            {
                return mmd->MethodAllocationDataWithChildren == null ? null : new AllocationData(mmd->MethodAllocationDataWithChildren);
            }
        }

        public MethodPerformanceData PerformanceData
        {
            get{return (mmd->mpd == null ? null : new MethodPerformanceData(mmd->mpd));}
        }


        public long ExecutionCount
        {
            get{return mmd->executionCount;}
        }

        public long ExecutionCountIgnoringClears
        {
            // Adds the count kept aside by clears to the current one: 3 ignored and 5 current
            // executions give 8.
            get{return mmd->ignoredExecutionCount + mmd->executionCount;}
        }

        
        public bool IsEntryPoint
        {
            get
            {
                // Masked test: true only when every bit of IsEntryPoint is set in flags; the other
                // flag properties work the same way.
                return ((mmd->flags & sessionFile.MethodMetaData.MetaFlags.IsEntryPoint) == sessionFile.MethodMetaData.MetaFlags.IsEntryPoint);
            }
        }

        public bool IsWebServiceServer
        {
            get{return ((mmd->flags & sessionFile.MethodMetaData.MetaFlags.IsWebService) == sessionFile.MethodMetaData.MetaFlags.IsWebService);}
        }

        public bool IsRecursive
        {
            get
            {
                return ((mmd->flags & sessionFile.MethodMetaData.MetaFlags.IsRecursive) == sessionFile.MethodMetaData.MetaFlags.IsRecursive);
            }                      
        }

        public bool HasLeakData
        {
            get
            {
                // Leak and live checks are computed by native code through NativeMethods, while
                // HasTempData below is decided here from the execution count alone.
                return NativeMethods.MethodHasLeakData(mmd);
            }
        }

        public bool HasLiveData
        {
            get
            {
                return NativeMethods.MethodHasLiveData(mmd);
            }
        }

        public bool HasTempData
        {
            get
            {
                // True only for a positive count: 0 gives false, and so would a negative value.
                if(mmd->executionCount > 0)
                    return true;
                else
                    return false;
            }
        }
    }
    /// <summary>
    /// Wraps a native source-location record; Line is null when the record has no line.
    /// </summary>
    public unsafe class SourceLocation : ManagedWrapper
    {
        sessionFile.SourceLocation* wrappedSourceLocation;

        public SourceLocation(sessionFile.SourceLocation* p)
        {
            wrappedSourceLocation = p;
        }

        public override long Id{get{return (long)wrappedSourceLocation;}}

        public Line Line
        {
            get{return (wrappedSourceLocation->Line == null ? null : new Line(wrappedSourceLocation->Line));}
        }
    }

    /// <summary>
    /// Thrown by AdvisorCallTrace.CalledFromLineNumber for a trace whose pid is below 2; it carries
    /// no message of its own.
    /// </summary>
    public class EntryPointException : System.ApplicationException
    {
        public EntryPointException():base()
        {
        }
    }

    public unsafe partial class AdvisorCallTrace : ManagedWrapper
    {
        sessionFile.AdvisorCallTrace* m_unmanagedAdvisorCallTrace;

        public AdvisorCallTrace(sessionFile.AdvisorCallTrace* p)
        {
            m_unmanagedAdvisorCallTrace = p;
        }

        public MethodPerformanceData CallTracePerformanceData
        {
            get{return m_unmanagedAdvisorCallTrace->CallSitePerformanceData == null ? null : new MethodPerformanceData(m_unmanagedAdvisorCallTrace->CallSitePerformanceData);}
        }

        public MethodMetaData LastMethodMetaData
        {
            // Null when the last location has no method, rather than a wrapper around a null pointer.
            get
            {
                // Resolved by native code, whereas SourceFile below calls the record's own
                // LastMethodMetaData method.
                sessionFile.MethodMetaData* last = NativeMethods.LastMethodMetaData(m_unmanagedAdvisorCallTrace);
                return last == null ? null : new MethodMetaData(last);
            }
        }
        
        public override long Id { get { return (long)m_unmanagedAdvisorCallTrace; } }

        public AdvisorCallTrace Parent
        {
            // Walks one step up the trace chain, giving null where the native Parent pointer is
            // null.
            get { return m_unmanagedAdvisorCallTrace->Parent == null ? null : new AdvisorCallTrace(m_unmanagedAdvisorCallTrace->Parent); }
        }

        public int ParentId
        {
            get { return (int)m_unmanagedAdvisorCallTrace->Parent; }
        }

        public string SourceFile
        {
            // Null when the last location has no method, or that method has no container.
            get
            {
                sessionFile.MethodMetaData* last = m_unmanagedAdvisorCallTrace->LastMethodMetaData();
                return last == null || last->pc == null ? null : new string(last->pc->SourceName);
            }
        }

        public long CalledFromLineNumber
        {
            get
            {
                // A pid of 0 or 1 throws EntryPointException; a pid of 2 or more asks native code
                // for the calling line number.
                if (m_unmanagedAdvisorCallTrace->pid < 2)
                    throw new EntryPointException();
                else
                    return NativeMethods.CalledFromLine(m_unmanagedAdvisorCallTrace);
            }
        }

        public long ExecutionCount
        {
            get { return m_unmanagedAdvisorCallTrace->executionCount; }
        }

    }
}
