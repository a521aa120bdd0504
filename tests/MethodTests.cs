/*
 * Builds method, line, call and allocation records with SessionFileWriter and checks the wrappers
 * that read them. Each performance property name joins a metric, a figure and an optional
 * "WithChildren" suffix, and the properties are read by reflection so one loop covers all of them.
 * Reporting writes seeds in the same slot order as Metrics, and AssertFigures recomputes each
 * expected value from that seed. Missing blocks and empty slots are expected to read as zero or
 * null rather than fail. The totals the tests expect are worked out by hand from the Allocation
 * seeds.
 */
using System;
using SessionRecorder;
using Xunit;

namespace ZenvaVel.Analysis.SessionFile.Tests
{
    public unsafe class MethodTests
    {
        /// <summary>
        /// Slot order of the five metrics in a reporting block: index k here is slot k in both
        /// metrics and metricsWithChildren.
        /// </summary>
        static readonly string[] Metrics = { "DIORead", "DIOWrite", "NIORead", "NIOWrite", "Lock" };
        /// <summary>
        /// Joined with a metric and an optional suffix these form property names, e.g. "NIOWrite" +
        /// "OperationCount" + "WithChildren".
        /// </summary>
        static readonly string[] Figures = { "TotalBytes", "ElapsedClockTime", "OperationCount", "ErrorCount" };

        /// <summary>An IOMetric whose four figures are seed + 1 to seed + 4.</summary>
        static sessionFile.IOMetric* Metric(SessionFileWriter w, long seed)
        {
            var m = w.New<sessionFile.IOMetric>();
            m->totalBytes = seed + 1;
            m->elapsedClockTime = seed + 2;
            m->operationCount = seed + 3;
            m->errorCount = seed + 4;
            return m;
        }

        /// <summary>A reporting block: slot k of the own figures seeded 100 (k + 1), of the
        /// with-children figures 100 (k + 1) + 50; a slot in skip is left empty.</summary>
        static sessionFile.MethodReportingData* Reporting(SessionFileWriter w, bool withChildren, int skip = -1)
        {
            var r = w.New<sessionFile.MethodReportingData>();
            for (int k = 0; k < 5; k++)
            {
                // A skipped slot stays unlinked in both arrays, and so do all with-children slots
                // when withChildren is false, so the reader finds no metric there. For example, k
                // = 2 gives own figures 301 to 304 and with-children figures 351 to 354.
                if (k == skip) continue;
                // Each slot is linked through an nmpersist.Pointer view of the array element.
                SessionFileWriter.Link((nmpersist.Pointer*)&r->metrics[k], Metric(w, 100 * (k + 1)));
                if (withChildren)
                    SessionFileWriter.Link((nmpersist.Pointer*)&r->metricsWithChildren[k], Metric(w, 100 * (k + 1) + 50));
            }
            return r;
        }

        static long Read(object wrapper, string property)
        {
            // Unboxing the property value to long succeeds only if the property returns long, so
            // this also fixes the type of every figure property.
            return (long)wrapper.GetType().GetProperty(property).GetValue(wrapper);
        }

        /// <summary>Every I/O and lock figure of wrapper against the seeds of Reporting, with 0
        /// for the slot in skip and, when withChildren is false, for every with-children figure.</summary>
        static void AssertFigures(object wrapper, string suffix, bool withChildren, int skip = -1)
        {
            for (int k = 0; k < 5; k++)
                for (int f = 0; f < 4; f++)
                {
                    if (k == 4 && f == 0) continue; // a lock has no byte total
                    // Own figures use seed 100 (k + 1) and with-children figures add 50. For
                    // example, k = 3, f = 2 with the suffix gives 450 + 2 + 1 = 453 for
                    // NIOWriteOperationCountWithChildren.
                    long seed = 100 * (k + 1) + (suffix == "" ? 0 : 50);
                    // Zero is expected for the skipped slot, and for every with-children figure
                    // when none were written.
                    long expected = k == skip || (suffix != "" && !withChildren) ? 0 : seed + f + 1;
                    Assert.Equal(expected, Read(wrapper, Metrics[k] + Figures[f] + suffix));
                }
        }

        static sessionFile.AllocationData* Allocation(SessionFileWriter w, int seed)
        {
            // With seed 0 the counts are 10, 5 and 2 for short, medium and long lived, 3 live and
            // 1 leaked. The sizes are 100 times those counts, and AllocationDataReadsEveryFigure
            // recomputes the totals from them.
            var a = w.New<sessionFile.AllocationData>();
            a->sl_allocation_count = seed + 10;
            a->ml_allocation_count = seed + 5;
            a->ll_allocation_count = seed + 2;
            a->live_count = seed + 3;
            a->leaked_count = seed + 1;
            a->sl_allocation_size = seed + 1000;
            a->ml_allocation_size = seed + 500;
            a->ll_allocation_size = seed + 200;
            a->live_size = seed + 300;
            a->leaked_size = seed + 100;
            return a;
        }

        static sessionFile.MethodMetaData* Method(SessionFileWriter w, string name)
        {
            var m = w.New<sessionFile.MethodMetaData>();
            w.Text(&m->nameOffset, name);
            return m;
        }

        [Fact]
        public void MethodMetaDataReadsItsRecord()
        {
            using var w = new SessionFileWriter();
            var m = Method(w, "Run");
            w.Text(&m->namespaceOffset, "App.Core");
            m->startLine = 10;
            m->endLine = 20;
            // pcOffset links to the writer's process container, which is read back as
            // ParentContainer.
            SessionFileWriter.Link(&m->pcOffset, w.ProcessContainer);
            SessionFileWriter.Link(&m->allocationDataOffset, Allocation(w, 0));
            // Seed 7 makes the with-children short-lived count 17, which tells it apart from the
            // own block's 10.
            SessionFileWriter.Link(&m->allocationDataWithChildrenOffset, Allocation(w, 7));
            SessionFileWriter.Link(&m->mpdOffset, w.New<sessionFile.MethodPerformanceData>());
            m->executionCount = 3;
            m->ignoredExecutionCount = 5;
            m->flags = sessionFile.MethodMetaData.MetaFlags.IsEntryPoint | sessionFile.MethodMetaData.MetaFlags.IsRecursive;
            using var file = Sessions.Open(w);
            var method = new MethodMetaData(Sessions.At(file, w, m));
            Assert.Equal("Run", method.Name);
            Assert.Equal("App.Core", method.Namespace);
            Assert.Equal(10, method.StartLine);
            Assert.Equal(20, method.EndLine);
            Assert.Equal(file.Id + w.Offset(w.ProcessContainer), method.ParentContainer.Id);
            Assert.Equal(10, method.AllocationDataOccurredHere.ShortLivedCount);
            Assert.Equal(17, method.AllocationDataOccurredWithChildren.ShortLivedCount);
            Assert.NotNull(method.PerformanceData);
            Assert.Equal(3, method.ExecutionCount);
            // ExecutionCountIgnoringClears is executionCount plus ignoredExecutionCount: 3 + 5 =
            // 8.
            Assert.Equal(8, method.ExecutionCountIgnoringClears);
            Assert.True(method.IsEntryPoint);
            Assert.True(method.IsRecursive);
            Assert.False(method.IsWebServiceServer);
            // The Has...Data flags follow the with-children block from Allocation(w, 7), whose
            // leaked, live and temporary counts are all non-zero.
            Assert.True(method.HasLeakData);
            Assert.True(method.HasLiveData);
            Assert.True(method.HasTempData);
        }

        [Fact]
        public void MethodPerformanceDataReadsEveryFigure()
        {
            using var w = new SessionFileWriter();
            var p = w.New<sessionFile.MethodPerformanceData>();
            p->cpuCycles = 11;
            p->cpuCyclesWithChildren = 22;
            p->elapsedCycles = 33;
            p->elapsedCyclesWithChildren = 44;
            // withChildren is true, so both the own and the WithChildren figures are checked
            // against their seeds.
            SessionFileWriter.Link(&p->reportingData, Reporting(w, true));
            using var file = Sessions.Open(w);
            var perf = new MethodPerformanceData(Sessions.At(file, w, p));
            Assert.Equal(11, perf.CPUCycles);
            Assert.Equal(22, perf.CPUCyclesWithChildren);
            Assert.Equal(33, perf.ElapsedCycles);
            Assert.Equal(44, perf.ElapsedCyclesWithChildren);
            Assert.True(perf.ContainsReportingData);
            AssertFigures(perf, "", true);
            AssertFigures(perf, "WithChildren", true);
        }

        [Fact]
        public void MethodWithoutReportingBlockReadsZero()
        {
            using var w = new SessionFileWriter();
            var p = w.New<sessionFile.MethodPerformanceData>();
            using var file = Sessions.Open(w);
            var perf = new MethodPerformanceData(Sessions.At(file, w, p));
            // reportingData is never linked, so ContainsReportingData is false and every figure,
            // own or WithChildren, reads zero.
            Assert.False(perf.ContainsReportingData);
            Assert.Equal(0, perf.DIOReadTotalBytes);
            Assert.Equal(0, perf.LockErrorCountWithChildren);
        }

        [Fact]
        public void AbsentSlotsReadZeroAndOwnFiguresDoNotCrossIntoWithChildren()
        {
            using var w = new SessionFileWriter();
            var p = w.New<sessionFile.MethodPerformanceData>();
            // No with-children metrics are written, so a non-zero WithChildren figure would mean
            // own figures are being read in their place. Slot 2 (NIORead) is also left empty.
            SessionFileWriter.Link(&p->reportingData, Reporting(w, false, skip: 2));
            using var file = Sessions.Open(w);
            var perf = new MethodPerformanceData(Sessions.At(file, w, p));
            AssertFigures(perf, "", false, skip: 2);
            AssertFigures(perf, "WithChildren", false, skip: 2);
        }

        [Fact]
        public void LinePerformanceDataReadsEveryFigure()
        {
            using var w = new SessionFileWriter();
            var p = w.New<sessionFile.LinePerformanceData>();
            p->cpuCycles = 7;
            p->elapsedCycles = 9;
            p->cpuCyclesWithoutChildren = 5;
            // skip 3 leaves NIOWrite empty. A line wrapper is checked only for own figures, with
            // the empty suffix.
            SessionFileWriter.Link(&p->reportingData, Reporting(w, false, skip: 3));
            using var file = Sessions.Open(w);
            var perf = new LinePerformanceData(Sessions.At(file, w, p));
            Assert.True(perf.ContainsReportingData);
            Assert.Equal(7, perf.CPUCycles);
            Assert.Equal(9, perf.ElapsedCycles);
            Assert.Equal(5, perf.CPUCyclesWithoutChildren);
            AssertFigures(perf, "", false, skip: 3);
        }

        [Fact]
        public void LineWithoutReportingBlockReadsZero()
        {
            using var w = new SessionFileWriter();
            var p = w.New<sessionFile.LinePerformanceData>();
            using var file = Sessions.Open(w);
            var perf = new LinePerformanceData(Sessions.At(file, w, p));
            Assert.False(perf.ContainsReportingData);
            for (int k = 0; k < 5; k++)
                for (int f = k == 4 ? 1 : 0; f < 4; f++) // a lock has no byte total
                    Assert.Equal(0, Read(perf, Metrics[k] + Figures[f]));
        }

        [Fact]
        public void LineReadsItsRecord()
        {
            using var w = new SessionFileWriter();
            var m = Method(w, "Run");
            var l = w.New<sessionFile.Line>();
            l->sourceLine = 14;
            l->executionCount = 40;
            l->cumulativeClears = 60;
            l->numChildMethod = 2;
            SessionFileWriter.Link(&l->methodMetaData, m);
            SessionFileWriter.Link(&l->allocData, Allocation(w, 0));
            var p = w.New<sessionFile.LinePerformanceData>();
            p->cpuCycles = 8;
            SessionFileWriter.Link(&l->performanceData, p);
            using var file = Sessions.Open(w);
            var line = new Line(Sessions.At(file, w, l));
            Assert.Equal(14u, line.LineNumber);
            Assert.Equal(40, line.ExecutionCount);
            // ExecutionCountIgnoringClears adds cumulativeClears to executionCount: 40 + 60 = 100.
            Assert.Equal(100, line.ExecutionCountIgnoringClears);
            // ContainingMethodId is an int, so the expected file.Id plus method offset is cast to
            // match.
            Assert.Equal((int)(file.Id + w.Offset(m)), line.ContainingMethodId);
            Assert.Equal("Run", line.Method.Name);
            Assert.Equal(2, line.ChildMethodCount);
            Assert.Equal(10, line.AllocationData.ShortLivedCount);
            Assert.Equal(8, line.PerformanceData.CPUCycles);
        }

        [Fact]
        public void AllocationDataReadsEveryFigure()
        {
            using var w = new SessionFileWriter();
            var a = Allocation(w, 0);
            using var file = Sessions.Open(w);
            var data = new AllocationData(Sessions.At(file, w, a));
            Assert.Equal(10, data.ShortLivedCount);
            Assert.Equal(5, data.MediumLivedCount);
            Assert.Equal(2, data.LongLivedCount);
            // TemporaryCount is short plus medium lived: 10 + 5 = 15. TotalCount also adds long
            // lived and live but not leaked: 15 + 2 + 3 = 20. The byte totals follow the same
            // sums: 1500, and 1000 + 500 + 200 + 300 = 2000.
            Assert.Equal(15, data.TemporaryCount);
            Assert.Equal(20, data.TotalCount);
            Assert.Equal(1000, data.ShortLivedBytes);
            Assert.Equal(500, data.MediumLivedBytes);
            Assert.Equal(200, data.LongLivedBytes);
            Assert.Equal(1500, data.TemporaryBytes);
            Assert.Equal(2000, data.TotalBytes);
            Assert.Equal(1, data.LeakedCount);
            Assert.Equal(100, data.LeakedBytes);
            Assert.Equal(3, data.LiveCount);
            Assert.Equal(300, data.LiveBytes);
        }

        [Fact]
        public void CalledMethodReadsBothEndsAndItsAllocations()
        {
            using var w = new SessionFileWriter();
            var c = w.New<sessionFile.CalledMethod>();
            SessionFileWriter.Link(&c->methodFrom, Method(w, "Caller"));
            SessionFileWriter.Link(&c->methodTo, Method(w, "Callee"));
            SessionFileWriter.Link(&c->allocData, Allocation(w, 0));
            // bare has no links, so both its method ends and its allocation data read as null.
            var bare = w.New<sessionFile.CalledMethod>();
            using var file = Sessions.Open(w);
            var called = new CalledMethod(Sessions.At(file, w, c));
            Assert.Equal("Caller", called.MethodFrom.Name);
            Assert.Equal("Callee", called.MethodTo.Name);
            // The 2000 comes from the Allocation seed 0 totals.
            Assert.Equal(2000, called.AllocationDataOccurredWithChildren.TotalBytes);
            var empty = new CalledMethod(Sessions.At(file, w, bare));
            Assert.Null(empty.MethodFrom);
            Assert.Null(empty.AllocationDataOccurredWithChildren);
        }

        [Fact]
        public void CallTraceAllocationPointIsItsLastSourceLocation()
        {
            using var w = new SessionFileWriter();
            var first = w.New<sessionFile.Line>();
            first->sourceLine = 3;
            var last = w.New<sessionFile.Line>();
            last->sourceLine = 42;
            var t = w.New<sessionFile.CallTrace>();
            w.SourceLocations(&t->calling_sourceloc, first, last);
            var empty = w.New<sessionFile.CallTrace>();
            using var file = Sessions.Open(w);
            var trace = new CallTrace(Sessions.At(file, w, t));
            Assert.Equal(42u, trace.AllocationPoint.Line.LineNumber);
            // A trace with no source locations gives a null AllocationPoint.
            Assert.Null(new CallTrace(Sessions.At(file, w, empty)).AllocationPoint);
        }

        /// <summary>
        /// The cases: no with-children block gives neither flag, and a block with zero counts also
        /// gives neither. Leaked 2 gives only HasLeakData, and live 4 gives only HasLiveData.
        /// </summary>
        [Theory]
        [InlineData(false, 0, 0, false, false)]
        [InlineData(true, 0, 0, false, false)]
        [InlineData(true, 2, 0, true, false)]
        [InlineData(true, 0, 4, false, true)]
        public void LeakAndLiveDataComeFromAllocationsWithChildren(bool hasAllocations, int leaked, int live, bool hasLeak, bool hasLive)
        {
            using var w = new SessionFileWriter();
            var m = Method(w, "Run");
            // Allocations made here alone don't count.
            var here = w.New<sessionFile.AllocationData>();
            // The own block's counts are 9, so reading it instead of the with-children block would
            // turn both flags true in every case.
            here->leaked_count = 9;
            here->live_count = 9;
            SessionFileWriter.Link(&m->allocationDataOffset, here);
            if (hasAllocations)
            {
                var a = w.New<sessionFile.AllocationData>();
                a->leaked_count = leaked;
                a->live_count = live;
                SessionFileWriter.Link(&m->allocationDataWithChildrenOffset, a);
            }
            using var file = Sessions.Open(w);
            var method = new MethodMetaData(Sessions.At(file, w, m));
            Assert.Equal(hasLeak, method.HasLeakData);
            Assert.Equal(hasLive, method.HasLiveData);
        }
    }
}
