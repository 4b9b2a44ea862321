/*
 * Runs the CollectEx and CollectAll console clients under mono as child processes and checks their
 * printed text and exit codes against the fixture's sample data. The constructor asks the shared
 * fixture to rebuild that data before each test, so every test reads the same samples.
 * ClientFolder finds a client's build output for the same configuration as this test build, or
 * clones it with the endpoint port rewritten so the client cannot reach the service. Run then
 * captures the output with carriage returns removed, so the asserts can match on "\n" alone.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace RALMEDEX.Tests
{
    /// <summary>
    /// The console clients, run as their README commands run them, against the running service.
    /// </summary>
    [Collection("Proxy service")]
    public class ClientTests
    {
        public ClientTests(ProxyServiceFixture service)
        {
            // Rebuilds the sample data before each test, so an earlier test cannot leave other
            // readings behind.
            service.MakeSampleData();
        }

        /// <summary>
        /// The client's build folder, or a copy of it whose endpoint names a port nothing listens on.
        /// </summary>
        private static string ClientFolder(string project, string exe, bool stoppedService)
        {
            string bin = Path.GetDirectoryName(typeof(ClientTests).Assembly.Location);
            // The configuration name is taken from the test build's own path, so a test assembly
            // in tests/.../bin/Release/net48 looks for the client in
            // <root>/CollectEx/bin/Release/net48.
            string folder = Path.Combine(TestSupport.RepositoryRoot, project, "bin", Path.GetFileName(Path.GetDirectoryName(bin)), "net48");
            if (stoppedService)
            {
                // Each call makes a fresh folder, so the original build output is never changed.
                string copy = TestSupport.NewFolder();
                foreach (string file in Directory.GetFiles(folder))
                {
                    File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
                }
                string config = Path.Combine(copy, exe + ".config");
                // Moves every endpoint that uses port 8731, the port the fixture probes for the
                // data service, to 8799.
                File.WriteAllText(config, File.ReadAllText(config).Replace(":8731/", ":8799/"));
                folder = copy;
            }
            return Path.Combine(folder, exe);
        }

        private static string Run(string exe, out int exitCode)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(info))
            {
                // Reads the whole output before waiting, so a child that fills the pipe buffer
                // cannot block both processes.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                exitCode = p.ExitCode;
                return output.Replace("\r", "");
            }
        }

        [Fact]
        public void CollectExPrintsTheBusySvchostAndDmPerfssSamples()
        {
            int exitCode;
            string output = Run(ClientFolder("CollectEx", "CollectEx.exe", false), out exitCode);

            Assert.Contains("PerformanceData from ", output);
            Assert.Contains("\nsvchost,5.5,3.25,812\n", output);
            Assert.Contains("\nDmPerfss,2.5,1.5,1404\n", output);
            Assert.Contains("\nsvchost,12.25,8,812\n", output);
            Assert.DoesNotContain("explorer", output);
            // The DmPerfss rows that begin "0." must be left out here, although CollectAll prints
            // "DmPerfss,0.05".
            Assert.DoesNotContain("DmPerfss,0.", output);
            Assert.Contains("\n,1073741824,2147483648,12.5\n", output);
        }

        [Fact]
        public void CollectAllPrintsEveryObjectItsCountersAndData()
        {
            int exitCode;
            string output = Run(ClientFolder("CollectAll", "CollectAll.exe", false), out exitCode);

            Assert.Equal(0, exitCode);
            Assert.Contains("Process: % Processor Time, % User Time, ID Process, Working Set\n", output);
            Assert.Contains("Memory: Available Bytes, Committed Bytes, Pages/sec\n", output);
            Assert.Contains("\nexplorer,3,2,2260,41943040\n", output);
            Assert.Contains("\nDmPerfss,0.05,,1404,2097152\n", output);
            Assert.Contains("\n,1006632960,2164260864,0.5\n", output);
        }

        [Fact]
        public void ClientsReportAStoppedService()
        {
            int exitCode;
            // CollectEx reports the connection failure in its output and still exits with 0.
            Assert.Contains("ConnectFailure", Run(ClientFolder("CollectEx", "CollectEx.exe", true), out exitCode));
            Assert.Equal(0, exitCode);

            // CollectAll has to print something on failure and exit with 1.
            Assert.NotEmpty(Run(ClientFolder("CollectAll", "CollectAll.exe", true), out exitCode).Trim());
            Assert.Equal(1, exitCode);
        }
    }
}
