/*
 * Checks the SessionFileWrapper lifecycle and the session summary it exposes. The writer builds a
 * header, a root container, a machine and a process, and Sessions.Open maps them so the
 * session-level properties can be compared with what was written. Failure cases go through the
 * same open path and are identified by InvalidSessionFileExceptionInternal, using its NotFound
 * flag and FailureReason.
 */
using System;
using SessionRecorder;
using Xunit;
using Reason = ZenvaVel.Analysis.SessionFile.InvalidSessionFileExceptionInternal.ValidationFailureReason;

namespace ZenvaVel.Analysis.SessionFile.Tests
{
    public unsafe class SessionFileTests
    {
        [Fact]
        public void OpenAndClose()
        {
            using var w = new SessionFileWriter();
            var file = Sessions.Open(w);
            Assert.True(file.Opened);
            // Machines is the address of the root container: file.Id plus the root's writer
            // offset.
            Assert.Equal(file.Id + w.Offset(w.Root), file.Machines);
            // Close sets Opened to false and drops the managed wrapper. file is not in a using
            // declaration, so Dispose is still called explicitly afterwards.
            file.Close();
            Assert.False(file.Opened);
            Assert.Null(file.SessionFileManagedWrapperInstance);
            file.Dispose();
        }

        [Fact]
        public void Summary()
        {
            using var w = new SessionFileWriter();
            w.Header->registeredMethodCount = 12;
            w.Header->activeMethodCount = 5;
            w.Header->counters.totals.waitTime = 700;
            w.Header->counters.totals.userCPUTime = 900;
            // Only LeakAnalysis and PASession are set, so the other Contains flags read false.
            w.Header->contains = sessionFile.SessionFile.SessionFileContents.LeakAnalysis | sessionFile.SessionFile.SessionFileContents.PASession;
            w.Text(&w.Header->snapshotCause, "Out of memory");
            // Times are seconds from the Unix epoch: 0 maps to 1970-01-01 UTC, and 86400, one day
            // of seconds, maps to 1970-01-02.
            w.Header->StartTime = 0;
            w.Header->EndTime = 86400;
            // Linking an AdvisorSession makes AdvisorSessionData non-null, while the unlinked
            // transaction and memory blocks read null.
            SessionFileWriter.Link(&w.Process->advisorDataOffset, w.New<sessionFile.AdvisorSession>());
            using var file = Sessions.Open(w);
            var s = file.SessionFileManagedWrapperInstance;
            // One and Revision come from the writer's default header, which this test leaves
            // unchanged.
            Assert.Equal(25, s.One);
            Assert.Equal(1, s.Revision);
            Assert.Equal(12, s.MethodsRegistered);
            Assert.Equal(5, s.ActiveMethods);
            Assert.Equal(700, s.TotalWaitCycles);
            Assert.Equal(900, s.TotalCPUCycles);
            Assert.True(s.ContainsLeakAnalysis);
            Assert.True(s.ContainsPerformanceAdvisorSession);
            Assert.False(s.ContainsTempObjectAnalysis);
            Assert.False(s.ContainsFootprintAnalysis);
            Assert.False(s.ContainsWebServiceServer);
            Assert.Equal("Out of memory", s.SnapshotCauseDescription);
            Assert.Equal(86400, s.EndTime);
            Assert.Equal(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc), s.StartTimeUtc);
            Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc), s.EndTimeUtc);
            Assert.Null(s.MemoryAnalyzerData);
            Assert.NotNull(s.PrimaryProcess.AdvisorSessionData);
            Assert.Null(s.PrimaryProcess.TxData);
        }

        [Fact]
        public void MachineAndProcess()
        {
            using var w = new SessionFileWriter();
            // Machine and process fields are read both through the session summary and through
            // PrimaryMachine and PrimaryProcess, so both paths must reach the same records.
            w.Text(&w.Machine->mi->pathOffset, "build-7");
            w.Text(&w.Machine->osNameOffset, "Linux");
            w.Text(&w.Machine->osArchitectureOffset, "X64");
            w.Machine->NumberOfProcessors = 16;
            w.Machine->ProcessorSpeedMhz = 3200;
            w.Text(&w.Process->mi->pathOffset, "/usr/bin/app");
            w.Text(&w.Process->commandLineOffset, "app --run");
            w.Text(&w.Process->imageTypeOffset, "Managed X64");
            w.Text(&w.Process->userNameOffset, "ann");
            w.Process->StartTime = 100;
            w.Process->EndTime = 160;
            var memory = w.New<sessionFile.MemorySession>();
            memory->UserBytes = 4096;
            memory->SystemBytes = 512;
            memory->ReservedBytes = 8192;
            SessionFileWriter.Link(&w.Process->memoryAnalyzerDataOffset, memory);
            SessionFileWriter.Link(&w.Process->txSessionOffset, w.New<sessionFile.TxSession>());
            using var file = Sessions.Open(w);
            var s = file.SessionFileManagedWrapperInstance;
            Assert.Equal("build-7", s.MachineName);
            Assert.Equal("Linux", s.OSName);
            Assert.Equal("X64", s.OSArchitecture);
            Assert.Equal(16, s.NumberOfProcessors);
            Assert.Equal(3200u, s.PrimaryMachine.ProcessorSpeedMhz);
            Assert.Equal("/usr/bin/app", s.Path);
            Assert.Equal("app --run", s.CommandLine);
            Assert.Equal("Managed X64", s.ImageType);
            Assert.Equal("ann", s.UserName);
            Assert.Equal(8192, s.MemoryAnalyzerData.ReservedBytes);
            var p = s.PrimaryProcess;
            Assert.Equal("app --run", p.CommandLine);
            Assert.Equal("Managed X64", p.ImageType);
            Assert.Equal("ann", p.UserName);
            Assert.Equal(100, p.StartTime);
            Assert.Equal(160, p.EndTime);
            Assert.Equal(4096, p.MemoryAnalyzerData.UserBytes);
            Assert.Equal(512, p.MemoryAnalyzerData.SystemBytes);
            Assert.NotNull(p.TxData);
            Assert.Null(p.AdvisorSessionData);
        }

        [Fact]
        public void RootContainer()
        {
            using var w = new SessionFileWriter();
            w.Text(&w.Root->nameOffset, "Session 1");
            w.Text(&w.Root->sourceNameOffset, "app.cs");
            w.Text(&w.Root->shortNameOffset, "S1");
            // The Leak and Temp flags drive HasLeakData and HasTempData; the Live flag is not set,
            // so HasLiveData is false.
            w.Root->flags = sessionFile.MethodContainer.ContainerFlags.Leak | sessionFile.MethodContainer.ContainerFlags.Temp;
            w.Root->memory.bytesAllocated = 4096;
            w.Root->memory.bytesReserved = 8192;
            w.Root->memory.userBytes = 100;
            w.Root->memory.reservedBytes = 10;
            w.Root->memory.tempAverageBytesAllocated = 30;
            w.Root->memory.tempAverageBytesReserved = 12;
            using var file = Sessions.Open(w);
            var root = file.SessionFileManagedWrapperInstance.Machines;
            Assert.Equal(MethodContainer.ContainerType.Session, root.Type);
            Assert.Equal("Session 1", root.Name);
            Assert.Equal("app.cs", root.SourceName);
            Assert.Equal("S1", root.ShortName);
            // The root has no parent, which reads as 0.
            Assert.Equal(0, root.Parent);
            // TemporaryBytes is bytesAllocated + bytesReserved = 4096 + 8192 = 12288. TotalBytes
            // adds userBytes and reservedBytes: 12288 + 100 + 10 = 12398. TemporaryAverageBytes is
            // 30 + 12 = 42.
            Assert.Equal(12288, root.TemporaryBytes);
            Assert.Equal(12398, root.TotalBytes);
            Assert.Equal(42, root.TemporaryAverageBytes);
            Assert.True(root.HasLeakData);
            Assert.True(root.HasTempData);
            Assert.False(root.HasLiveData);
            Assert.False(root.Unloaded);
            Assert.False(root.Hidden);
        }

        [Theory]
        [InlineData(24)]
        [InlineData(25)]
        public void BothRootLayoutsLeadToTheMachineAndProcess(int version)
        {
            using var w = new SessionFileWriter(version);
            w.Text(&w.Machine->mi->pathOffset, "m" + version);
            w.Text(&w.Process->userNameOffset, "u" + version);
            using var file = Sessions.Open(w);
            var s = file.SessionFileManagedWrapperInstance;
            // In version 24 the root container is at a fixed 96 bytes from the file start. Version
            // 25 is checked only by reaching the same machine and process names.
            if (version < 25)
                Assert.Equal(file.Id + 96, file.Machines);
            Assert.Equal("m" + version, s.MachineName);
            Assert.Equal("u" + version, s.UserName);
        }

        [Fact]
        public void FirstChildThatIsNotAMachineGivesNoMachine()
        {
            using var w = new SessionFileWriter();
            // Retyping the root's first child as a process leaves no machine, which shows up as a
            // PrimaryMachine with Id 0.
            w.MachineContainer->Type = (int)MethodContainer.ContainerType.Process;
            using var file = Sessions.Open(w);
            Assert.Equal(0, file.SessionFileManagedWrapperInstance.PrimaryMachine.Id);
        }

        [Fact]
        public void MissingFile()
        {
            var file = new SessionFileWrapper();
            // A missing path throws with NotFound set, and the wrapper stays unopened.
            var e = Assert.Throws<InvalidSessionFileExceptionInternal>(() => file.Open("/nonexistent/session.file"));
            Assert.True(e.NotFound);
            Assert.False(file.Opened);
        }

        [Theory]
        [InlineData(Reason.BadMagic)]
        [InlineData(Reason.BadEndian)]
        [InlineData(Reason.BadRevision)]
        [InlineData(Reason.BadEncoding)]
        [InlineData(Reason.BadVersion)]
        public void HeaderCheckFailsWithItsReason(Reason reason)
        {
            using var w = new SessionFileWriter();
            // Each case also breaks the version, so that an earlier check must be reported first.
            w.Header->Version = 26;
            if (reason == Reason.BadMagic) w.Header->magic = 0x4D5A;
            if (reason == Reason.BadEndian) w.Header->byteOrder = 0x04030201;
            if (reason == Reason.BadRevision) w.Header->Revision = 2;
            if (reason == Reason.BadEncoding) w.Header->encoding = 65001;
            var e = Assert.Throws<InvalidSessionFileExceptionInternal>(() => Sessions.Open(w).Dispose());
            Assert.False(e.NotFound);
            // Because the version is also broken in each case, the expected reason shows that the
            // magic, byte order, revision and encoding checks each run before the version check. A
            // bad header is never reported as NotFound.
            Assert.Equal(reason, e.FailureReason);
        }
    }
}
