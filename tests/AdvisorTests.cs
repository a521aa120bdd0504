/*
 * Builds small session files in memory with SessionFileWriter, opens them through Sessions.Open
 * and checks what the managed AdvisorCallTrace wrapper reads from a trace's source locations.
 * Frame makes one stack entry: a Line pointing at a MethodMetaData whose pc is a SourceFile
 * container carrying the file name. The tests cover a three-frame trace, frames lacking a
 * container or a line, and a one-frame trace, which raises EntryPointException.
 */
using SessionRecorder;
using Xunit;

namespace ZenvaVel.Analysis.SessionFile.Tests
{
    public unsafe class AdvisorTests
    {
        /// <summary>
        /// Each call adds a new SourceFile child under the process container, so no two frames
        /// share a container.
        /// </summary>
        static sessionFile.Line* Frame(SessionFileWriter w, int line, string method, string sourceFile)
        {
            var container = w.AddChild(w.ProcessContainer, (int)MethodContainer.ContainerType.SourceFile);
            w.Text(&container->sourceNameOffset, sourceFile);
            var m = w.New<sessionFile.MethodMetaData>();
            w.Text(&m->nameOffset, method);
            SessionFileWriter.Link(&m->pcOffset, container);
            var l = w.New<sessionFile.Line>();
            l->sourceLine = line;
            SessionFileWriter.Link(&l->methodMetaData, m);
            return l;
        }

        [Fact]
        public void TraceReadsItsMethodSourceFileAndCallingLine()
        {
            using var w = new SessionFileWriter();
            var parent = w.New<sessionFile.AdvisorCallTrace>();
            var t = w.New<sessionFile.AdvisorCallTrace>();
            // The last frame is the traced method (Parse in Parser.cs). The calling line is 12,
            // the frame before it, not Parse's own 30.
            w.SourceLocations(&t->sourceLocations,
                Frame(w, 5, "Main", "Program.cs"), Frame(w, 12, "Load", "Loader.cs"), Frame(w, 30, "Parse", "Parser.cs"));
            SessionFileWriter.Link(&t->parentOffset, parent);
            var p = w.New<sessionFile.MethodPerformanceData>();
            p->cpuCycles = 77;
            SessionFileWriter.Link(&t->callSitePerformanceDataOffset, p);
            t->pid = 3;
            t->executionCount = 9;
            using var file = Sessions.Open(w);
            var trace = new AdvisorCallTrace(Sessions.At(file, w, t));
            Assert.Equal("Parse", trace.LastMethodMetaData.Name);
            Assert.Equal("Parser.cs", trace.SourceFile);
            Assert.Equal(12, trace.CalledFromLineNumber);
            Assert.Equal(77, trace.CallTracePerformanceData.CPUCycles);
            // Ids are file.Id plus the record's offset in the writer; ParentId is the same number
            // cut to int.
            Assert.Equal(file.Id + w.Offset(parent), trace.Parent.Id);
            Assert.Equal((int)(file.Id + w.Offset(parent)), trace.ParentId);
            // The parent's parentOffset is never set, so its Parent reads as null.
            Assert.Null(trace.Parent.Parent);
            Assert.Equal(9, trace.ExecutionCount);
        }

        [Fact]
        public void LocationsWithoutLineOrContainerGiveNoMethodSourceFileOrCallingLine()
        {
            using var w = new SessionFileWriter();
            var m = w.New<sessionFile.MethodMetaData>();
            w.Text(&m->nameOffset, "Orphan");
            var orphan = w.New<sessionFile.Line>();
            SessionFileWriter.Link(&orphan->methodMetaData, m);
            var noContainer = w.New<sessionFile.AdvisorCallTrace>();
            w.SourceLocations(&noContainer->sourceLocations, Frame(w, 5, "Main", "Program.cs"), orphan);
            var noLine = w.New<sessionFile.AdvisorCallTrace>();
            w.SourceLocations(&noLine->sourceLocations, (sessionFile.Line*)null, (sessionFile.Line*)null);
            noLine->pid = 2;
            using var file = Sessions.Open(w);
            var first = new AdvisorCallTrace(Sessions.At(file, w, noContainer));
            Assert.Equal("Orphan", first.LastMethodMetaData.Name);
            // The orphan line's method still gives its name, but with no pc there is no source
            // file.
            Assert.Null(first.SourceFile);
            var second = new AdvisorCallTrace(Sessions.At(file, w, noLine));
            Assert.Null(second.LastMethodMetaData);
            Assert.Null(second.SourceFile);
            // With two locations, a missing line gives 0 rather than an exception.
            Assert.Equal(0, second.CalledFromLineNumber);
        }

        [Fact]
        public void EntryPointHasNoCallingLine()
        {
            using var w = new SessionFileWriter();
            var t = w.New<sessionFile.AdvisorCallTrace>();
            w.SourceLocations(&t->sourceLocations, Frame(w, 5, "Main", "Program.cs"));
            t->pid = 1;
            using var file = Sessions.Open(w);
            var trace = new AdvisorCallTrace(Sessions.At(file, w, t));
            Assert.Equal("Main", trace.LastMethodMetaData.Name);
            // A trace with only one location has no caller, so this throws instead of giving 0.
            Assert.Throws<EntryPointException>(() => trace.CalledFromLineNumber);
        }
    }
}
