using System;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Text;
using System.Threading;
using RALMEDEX.Common.DataCollectionSet;

namespace RALMEDEX.Tests
{
    [ServiceContract(Name = "IDataCollectionSetMgmt")]
    public interface IDataCollectionSetMgmt
    {
        [OperationContract]
        DataCollectionSet GetActiveDataCollectionSet();

        [OperationContract]
        bool AssignDataCollectionSet(DataCollectionSet Set);
    }

    /// <summary>
    /// Runs the proxy service under mono-service from a copy of its build with every setting on,
    /// beside the event service stand-in, on the sample data of the README.
    /// </summary>
    public class ProxyServiceFixture : IDisposable
    {
        public readonly string Install = TestSupport.NewFolder();
        public readonly string Data;
        private readonly Process events;
        private readonly StringBuilder eventOutput = new StringBuilder();

        public ProxyServiceFixture()
        {
            Data = Path.Combine(Install, "data");
            string bin = Path.GetDirectoryName(typeof(ProxyServiceFixture).Assembly.Location);
            foreach (string pattern in new[] { "RALMEDEX.*.dll", "Mono.Data.Sqlite.dll", "PerformanceSentryProxy.exe" })
            {
                foreach (string file in Directory.GetFiles(bin, pattern))
                {
                    File.Copy(file, Path.Combine(Install, Path.GetFileName(file)));
                }
            }
            string config = File.ReadAllText(Path.Combine(TestSupport.RepositoryRoot, "RALMEDEX.PerformanceSentryProxy", "app.config"));
            File.WriteAllText(Path.Combine(Install, "PerformanceSentryProxy.exe.config"), config.Replace("<value>False</value>", "<value>True</value>"));
            MakeSampleData();

            events = Start("mono", "\"" + Path.Combine(bin, "PerformanceSentryEventService.exe") + "\"");
            events.OutputDataReceived += (s, e) => { lock (eventOutput) { eventOutput.AppendLine(e.Data); } };
            events.BeginOutputReadLine();
            StartService();
        }

        /// <summary>
        /// Starts the service as the README does, and waits until its hosts and the event service answer.
        /// </summary>
        public void StartService()
        {
            Start("mono-service", "-d:\"" + Install + "\" -l:\"" + Path.Combine(Install, "lock") + "\" PerformanceSentryProxy.exe").WaitForExit();
            for (int i = 0; i < 100 && !IsListening(); i++)
            {
                Thread.Sleep(200);
            }
        }

        private bool IsListening()
        {
            try
            {
                return Channel<RALMEDEX.PerformanceSentryProxy.IPerformanceDataMgmt>(8731, "PerformanceDataManager").GetCollectionObjectNames() != null
                    && Channel<RALMEDEX.PerformanceSentryProxy.IAlertManagement>(8733, "AlertManagementService").GetAlertTemplates() != null
                    && eventOutput.ToString().Contains("listening");
            }
            catch (CommunicationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Makes the sample data and activates its set again, as the README does.
        /// </summary>
        public void MakeSampleData()
        {
            Sample("data \"" + Install + "\" \"" + Data + "\"");
        }

        /// <summary>
        /// Runs the sample script; false when it failed, as "alert" does while the pipe is not open.
        /// </summary>
        public bool Sample(string arguments)
        {
            string script = Path.Combine(TestSupport.RepositoryRoot, "RALMEDEX.PerformanceSentryProxy", "sample", "sample.py");
            using (Process p = Start("python3", "\"" + script + "\" " + arguments))
            {
                p.WaitForExit();
                return p.ExitCode == 0;
            }
        }

        public string EventOutput
        {
            get { lock (eventOutput) { return eventOutput.ToString(); } }
        }

        public static T Channel<T>(int port, string path)
        {
            BasicHttpBinding binding = new BasicHttpBinding { MaxReceivedMessageSize = 1 << 24 };
            return new ChannelFactory<T>(binding, new EndpointAddress("http://localhost:" + port + "/" + path + "/")).CreateChannel();
        }

        private Process Start(string file, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
                WorkingDirectory = Install
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(info);
        }

        /// <summary>
        /// Stops the service as the README does (kill runs OnStop) and tells whether its process
        /// ended; one that did not is killed.
        /// </summary>
        public bool StopService()
        {
            Process proxy = Process.GetProcessById(int.Parse(File.ReadAllText(Path.Combine(Install, "lock")).Trim()));
            Start("kill", proxy.Id.ToString()).WaitForExit();
            bool ended = Exited(proxy);
            if (!ended)
            {
                proxy.Kill();
                Exited(proxy);
            }
            return ended;
        }

        /// <summary>
        /// Mono's WaitForExit does not wait for a process that is not a child, so this polls.
        /// </summary>
        private static bool Exited(Process process)
        {
            for (int i = 0; i < 50 && !process.HasExited; i++)
            {
                Thread.Sleep(200);
            }
            return process.HasExited;
        }

        public void Dispose()
        {
            if (File.Exists(Path.Combine(Install, "lock")))
            {
                StopService();
            }
            events.Kill();
        }
    }
}
