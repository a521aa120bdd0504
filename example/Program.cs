// Opens the session file named on the command line and prints its summary, machine, process and
// root container.
using System;
using ZenvaVel.Analysis.SessionFile;

class Program
{
    static int Main(string[] args)
    {
        // Exit codes: 2 for wrong usage, 1 for a file that fails to open, 0 on success.
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: Example <session file>");
            return 2;
        }
        // The using declaration disposes the wrapper whenever Main returns from here on, including
        // the error return after a failed Open.
        using var file = new SessionFileWrapper();
        try
        {
            file.Open(args[0]);
        }
        catch (InvalidSessionFileExceptionInternal e)
        {
            // A missing file prints only the message; any other failure appends the validation
            // reason in parentheses.
            Console.Error.WriteLine(e.Message + (e.NotFound ? "" : " (" + e.FailureReason + ")"));
            return 1;
        }
        // Everything read below comes from the opened file, so this must follow a successful Open.
        SessionFileManagedWrapper s = file.SessionFileManagedWrapperInstance;
        Console.WriteLine("Session");
        Console.WriteLine("  version {0}, revision {1}", s.One, s.Revision);
        Console.WriteLine("  methods registered {0}, active {1}", s.MethodsRegistered, s.ActiveMethods);
        Console.WriteLine("  CPU cycles {0}, wait cycles {1}", s.TotalCPUCycles, s.TotalWaitCycles);
        Console.WriteLine("  snapshot cause: {0}", s.SnapshotCauseDescription);
        Console.WriteLine("  from {0:u} to {1:u}", s.StartTimeUtc, s.EndTimeUtc);
        Console.WriteLine("Machine");
        Console.WriteLine("  name: {0}", s.MachineName);
        Console.WriteLine("  OS: {0} ({1})", s.OSName, s.OSArchitecture);
        Console.WriteLine("  processors: {0}, {1} MHz", s.NumberOfProcessors, s.PrimaryMachine.ProcessorSpeedMhz);
        Console.WriteLine("Process");
        Console.WriteLine("  path: {0}", s.Path);
        Console.WriteLine("  command line: {0}", s.CommandLine);
        Console.WriteLine("  image type: {0}", s.ImageType);
        Console.WriteLine("  user: {0}", s.UserName);
        // Checked for null first, since UserBytes is read only when memory analyzer data is
        // present.
        Console.WriteLine("  memory analysis: {0}", s.MemoryAnalyzerData == null ? "none" : s.MemoryAnalyzerData.UserBytes + " user bytes");
        MethodContainer root = s.Machines;
        Console.WriteLine("Root container");
        Console.WriteLine("  {0}: {1}, total bytes {2}", root.Type, root.Name, root.TotalBytes);
        return 0;
    }
}
