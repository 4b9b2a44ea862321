/*
 * Tests a running proxy service through three WCF channels, one per service interface on its own
 * port, with every test sharing one ProxyServiceFixture. xUnit builds a new ProxyServiceTests for
 * each test, so each test gets its own channels and its own MakeSampleData call before it starts.
 * Results are checked both in the service replies and in files the service writes under the
 * fixture's Install folder. ActiveDCS.txt holds the saved collection set, and the line count of
 * CollectNow.txt counts collection-cycle requests. The last test stops and restarts the service
 * process, then feeds alerts in through the fixture's Sample call and reads them back from
 * EventOutput.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using RALMEDEX.Common.DataCollectionSet;
using RALMEDEX.Common.PerformanceData;
using RALMEDEX.PerfSentry.Admin.Data;
using RALMEDEX.PerformanceSentryProxy;
using Xunit;

namespace RALMEDEX.Tests
{
    /// <summary>
    /// Each job of the running proxy service, through real WCF calls.
    /// </summary>
    [CollectionDefinition("Proxy service")]
    public class ProxyServiceCollection : ICollectionFixture<ProxyServiceFixture>
    {
    }

    /// <summary>
    /// Joining the "Proxy service" collection shares the fixture, and xUnit does not run tests of
    /// one collection in parallel, which matters because these tests change the service's active
    /// set and alerts.
    /// </summary>
    [Collection("Proxy service")]
    public class ProxyServiceTests
    {
        private readonly ProxyServiceFixture service;
        /// <summary>
        /// Each channel is built from a port and a service name, which must match the endpoints the
        /// running service listens on.
        /// </summary>
        private readonly IPerformanceDataMgmt data = ProxyServiceFixture.Channel<IPerformanceDataMgmt>(8731, "PerformanceDataManager");
        private readonly IDataCollectionSetMgmt sets = ProxyServiceFixture.Channel<IDataCollectionSetMgmt>(8732, "DataCollectionSetManager");
        private readonly IAlertManagement alerts = ProxyServiceFixture.Channel<IAlertManagement>(8733, "AlertManagementService");

        public ProxyServiceTests(ProxyServiceFixture service)
        {
            this.service = service;
            service.MakeSampleData();
        }

        /// <summary>
        /// Builds a requested object with one counter per given name, in the given order; with no
        /// names its Counters list stays empty.
        /// </summary>
        private static PerformanceObject Requested(string name, params string[] counters)
        {
            PerformanceObject o = new PerformanceObject(name);
            foreach (string counter in counters)
            {
                o.Counters.Add(new PerformanceCounter(counter));
            }
            return o;
        }

        private DataCollectionSet SavedSet()
        {
            // The trimmed text of ActiveDCS.txt is handed to the XML loader; File.ReadAllText
            // throws if the service has not written that file.
            return DataCollectionSetXMLDataSource.Load(File.ReadAllText(Path.Combine(service.Install, "ActiveDCS.txt")).Trim());
        }

        private int CycleRequests()
        {
            string file = Path.Combine(service.Install, "CollectNow.txt");
            // A missing file counts as zero, so tests compare the count before and after a call; a
            // call that asks for a new cycle adds exactly one line.
            return File.Exists(file) ? File.ReadAllLines(file).Length : 0;
        }

        [Fact]
        public void NamesOfObjectsAndSortedCounters()
        {
            // Counter names come back in alphabetical order, and an unknown object gives an empty
            // array rather than null.
            Assert.Equal(new[] { "Process", "Memory" }, data.GetCollectionObjectNames());
            Assert.Equal(new[] { "% Processor Time", "% User Time", "ID Process", "Working Set" }, data.GetCounterNames("Process"));
            Assert.Empty(data.GetCounterNames("No Such Object"));
        }

        [Fact]
        public void DataOfTheWindowPassesTheInstanceAndCounterFilters()
        {
            // Directory.Delete without recursion throws unless Archive exists and is empty, so the
            // sample data must leave it that way.
            Directory.Delete(Path.Combine(service.Data, "Archive"));
            PerformanceDataRequest request = new PerformanceDataRequest
            {
                ObjectsRequested = new PerformanceObjects { Requested("Process", "% User Time", "% Processor Time"), Requested("Memory", "Pages/sec") },
                InstanceFilters = new PerformanceObjectInstanceFilters { new PerformanceObjectInstanceFilter("Process", new[] { "SVCHOST", "DmPerfss" }) },
                PerformanceCounterTestFilters = new PerformanceCounterTestFilters { new PerformanceCounterTestFilter("Process", "% Processor Time", 0.1, PerformanceCounterTestType.GT),
                    new PerformanceCounterTestFilter("Process", "% User Time", -1, PerformanceCounterTestType.GT) },
                EndTime = DateTime.Now,
                StartTime = DateTime.Now.AddMinutes(-30)
            };

            PerformanceData result = data.GetPerformanceData(request);

            Assert.Equal(new[] { "Process", "Memory" }, result.ObjectNames);
            PerformanceObjectData[] process = result.ObjectData[0];
            // The filter asked for "SVCHOST" but the records report "svchost", so instance
            // matching ignores case; svchost appears twice because the window spans two collection
            // times.
            Assert.Equal(new[] { "svchost", "DmPerfss", "svchost" }, process.Select(d => string.Join("|", d.InstanceNames)).ToArray());
            Assert.Equal(new double?[] { 3.25, 5.5 }, process[0].Values[0]);
            Assert.Equal(new double?[] { 1.5, 2.5 }, process[1].Values[0]);
            // Memory has three records of one value each; .Value throws on a null, so all three
            // values must be present.
            Assert.Equal(new[] { 12.5, 3, 0.5 }, result.ObjectData[1].Select(d => d.Values[0][0].Value).ToArray());
            Assert.True(process[0].CollectionTime < process[1].CollectionTime);

            // Moving the start to five minutes ago leaves one Process record and one Memory
            // record, which shows that StartTime limits the records.
            request.StartTime = DateTime.Now.AddMinutes(-5);
            result = data.GetPerformanceData(request);
            Assert.Equal("svchost", result.ObjectData[0].Single().InstanceNames.Single());
            Assert.Single(result.ObjectData[1]);

            // A request without objects returns null, not an empty result.
            request.ObjectsRequested = null;
            Assert.Null(data.GetPerformanceData(request));
        }

        [Fact]
        public void AssignedSetBecomesTheActiveOne()
        {
            DataCollectionSet dcs = sets.GetActiveDataCollectionSet();
            Assert.Equal("Sample", dcs.DataCollectionSetName);
            Assert.Equal(service.Data, dcs.DataPath);
            // The request count is taken before the assignment so the assert below can expect
            // exactly one more.
            int requests = CycleRequests();

            dcs.DataCollectionSetName = "Assigned";
            dcs.IntervalSeconds = 30;
            // Renaming the set and setting a 30-second interval must carry through to the active
            // set, keep its single "CPU Busy" alert, write Assigned.DCSX under Install and add one
            // cycle request.
            Assert.True(sets.AssignDataCollectionSet(dcs));

            DataCollectionSet active = sets.GetActiveDataCollectionSet();
            Assert.Equal("Assigned", active.DataCollectionSetName);
            Assert.Equal(30, active.IntervalSeconds);
            Assert.Equal("CPU Busy", active.Alerts.Single().Name);
            Assert.True(File.Exists(Path.Combine(service.Install, "Assigned.DCSX")));
            Assert.Equal(requests + 1, CycleRequests());
        }

        [Fact]
        public void AlertsAreReadUpdatedAndDisabled()
        {
            Assert.Equal("Process Busy Alert", alerts.GetAlert("CPU Busy").TemplateName);
            Assert.Contains("% Processor Time", alerts.GetAlertTemplate("Process Busy Alert").Definition);
            Assert.Equal("Process Busy Alert", alerts.GetAlertTemplates().Single().Name);

            Alert changed = alerts.GetAlert("CPU Busy");
            changed.ParamString = "80";
            changed.Severity = Alert.SeverityType.Fatal;
            // The update is checked in the set saved on disk, not only in the service's reply.
            Assert.True(alerts.UpdateAlert("CPU Busy", changed, false));
            Alert saved = SavedSet().Alerts.Single();
            Assert.Equal("80", saved.ParamString);
            Assert.Equal(Alert.SeverityType.Fatal, saved.Severity);

            // Requests are counted after the update, so only the disable call is expected to add a
            // line.
            int requests = CycleRequests();
            Assert.True(alerts.DisableAlert("CPU Busy", false));
            Assert.False(SavedSet().Alerts.Single().Enabled);
            Assert.Equal(requests + 1, CycleRequests());
        }

        [Fact]
        public void UnknownAlertLeavesTheSetUnchanged()
        {
            // Unknown names give null from the getters and false from update and disable, and the
            // saved set keeps its single enabled alert.
            Assert.Null(alerts.GetAlert("No Such Alert"));
            Assert.Null(alerts.GetAlertTemplate("No Such Template"));
            Assert.False(alerts.UpdateAlert("No Such Alert", new Alert { Name = "x" }, false));
            Assert.False(alerts.DisableAlert("No Such Alert", false));
            Alert alert = SavedSet().Alerts.Single();
            Assert.Equal("CPU Busy", alert.Name);
            Assert.True(alert.Enabled);
        }

        [Fact]
        public void StoppedServiceEndsAndItsNextStartPublishesAlertsFromThePipe()
        {
            // The stop result is kept and asserted only after the restart, so a failed stop still
            // leaves the service running for later tests.
            bool ended = service.StopService();
            service.StartService();
            Assert.True(ended, "the service process still ran after the stop request");

            // Counts "ALERT" occurrences as pieces minus one; for example, "xALERTyALERT" splits
            // into three pieces, giving 2.
            int Alerts() => service.EventOutput.Split(new[] { "ALERT" }, StringSplitOptions.None).Length - 1;
            int before = Alerts();
            // Each round retries Sample("alert") up to 50 times, 200 ms apart (about 10 s), then
            // waits the same length of time for the count to reach before plus the alerts sent so
            // far.
            for (int sent = 1; sent <= 2; sent++)
            {
                // The second alert comes on a new connection, after the first one was closed.
                for (int i = 0; i < 50 && !service.Sample("alert"); i++)
                {
                    Thread.Sleep(200);
                }
                for (int i = 0; i < 50 && Alerts() < before + sent; i++)
                {
                    Thread.Sleep(200);
                }
            }
            Assert.Equal(before + 2, Alerts());
            Assert.Contains("alert=CPU Busy severity=Error", service.EventOutput);
            Assert.Contains("instance=svchost message=Process svchost over 90 percent values=95.5", service.EventOutput);
            // The published text carries the machine name in upper case.
            Assert.Contains("machine=" + Environment.MachineName.ToUpper(), service.EventOutput);
        }
    }
}
