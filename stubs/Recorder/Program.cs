// Stand-in for the profiler that records sessions: records the machine and the process it runs in
// into a session file, under the root → machine → process containers.
using System;
using System.Runtime.InteropServices;

namespace SessionRecorder
{
    public static unsafe class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Recorder <session file>");
                return 2;
            }
            using var process = System.Diagnostics.Process.GetCurrentProcess();
            long started = new DateTimeOffset(process.StartTime).ToUnixTimeSeconds();
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            using var w = new SessionFileWriter();

            w.Header->StartTime = started;
            w.Header->EndTime = now;
            w.Text(&w.Header->snapshotCause, "End of recording");
            w.Text(&w.Root->nameOffset, "Session");
            w.Text(&w.Root->shortNameOffset, "Session");

            w.Text(&w.Machine->mi->pathOffset, Environment.MachineName);
            w.Text(&w.Machine->osNameOffset, RuntimeInformation.OSDescription);
            w.Text(&w.Machine->osArchitectureOffset, RuntimeInformation.OSArchitecture.ToString());
            w.Machine->NumberOfProcessors = Environment.ProcessorCount;
            w.Text(&w.MachineContainer->nameOffset, Environment.MachineName);
            w.Text(&w.MachineContainer->shortNameOffset, Environment.MachineName);

            w.Text(&w.Process->mi->pathOffset, Environment.ProcessPath ?? "");
            w.Text(&w.Process->commandLineOffset, Environment.CommandLine);
            w.Text(&w.Process->imageTypeOffset, "Managed " + RuntimeInformation.ProcessArchitecture);
            w.Text(&w.Process->userNameOffset, Environment.UserName);
            w.Process->StartTime = started;
            w.Process->EndTime = now;
            w.Text(&w.ProcessContainer->nameOffset, process.ProcessName);
            w.Text(&w.ProcessContainer->shortNameOffset, process.ProcessName);

            w.Save(args[0]);
            Console.WriteLine("Recorded " + args[0]);
            return 0;
        }
    }
}
