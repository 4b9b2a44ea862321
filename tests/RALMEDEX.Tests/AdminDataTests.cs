/*
 * Checks the admin data layer against real files in fresh folders: saving and loading DCSX sets,
 * the server assignments kept in a database file, alert files, the parsing of filter definitions
 * into object and counter pairs, the adding of available filters, and the network browser. Each
 * test builds its own folder or database through TestSupport, so no test depends on another's
 * state. Several tests pair a success with the failure the same call gives on a missing folder or
 * file.
 */
using System.IO;
using System.Linq;
using RALMEDEX.Common.DataCollectionSet;
using RALMEDEX.Common.PerformanceData;
using RALMEDEX.PerfSentry.Admin.Data;
using Xunit;

namespace RALMEDEX.Tests
{
    public class AdminDataTests
    {
        private static DataCollectionSet NewSet(string name)
        {
            DataCollectionSet dcs = new DataCollectionSet();
            dcs.DataCollectionSetName = name;
            return dcs;
        }

        [Fact]
        public void SavedSetsLoadBackWithTheMasterKeptApart()
        {
            string folder = TestSupport.NewFolder();
            DataCollectionSet web = NewSet("Web");
            PerformanceObject process = new PerformanceObject("Process");
            process.Counters.Add(new PerformanceCounter("% Processor Time"));
            // The template has two placeholders and the parameter string has two comma-separated
            // values; the loaded filter is expected to report an InitialParamCount of 2.
            web.Filters.Add(new Filter("Busy", true, new AlertTemplate("Busy", "%1 %2"), "5,svchost"));
            // The path holds a NUL character, which XML 1.0 cannot hold; after the round trip the
            // test expects it to be gone, leaving "HKLM\\Software".
            web.RegistryConfigurations.Add(new RegistryConfigurationKeyValue("HKLM\\Soft\0ware"));
            web.DataPath = "data";
            // The object is added only after ActivateEventHandlers, and the next assertion expects
            // that addition to have marked the set dirty.
            web.ActivateEventHandlers();
            web.Objects.Add(process);
            Assert.True(web.IsDirty);
            // The set named "Master Collection Set" is saved with the others, but once loaded it
            // is expected in MasterDataCollectionSet and not in DCSCollection.
            DataCollectionSets sets = new DataCollectionSets { web, NewSet("Master Collection Set") };

            // Saving into a folder that does not exist returns false; the real save then clears
            // IsDirty and sets FullPath to the set's name plus ".dcsx".
            Assert.False(DataCollectionSetXMLDataSource.SaveToDirectory(sets, Path.Combine(folder, "missing")));
            Assert.True(DataCollectionSetXMLDataSource.SaveToDirectory(sets, folder));
            Assert.False(web.IsDirty);
            Assert.Equal(Path.Combine(folder, "Web.dcsx"), web.FullPath);

            DataCollectionSetXMLDataSource source = new DataCollectionSetXMLDataSource();
            source.Initialize(folder, "*.dcsx");
            DataCollectionSet loaded = Assert.Single(source.DCSCollection);
            Assert.Equal("Master Collection Set", DataCollectionSetXMLDataSource.MasterDataCollectionSet.DataCollectionSetName);
            Assert.Equal("Web", loaded.DataCollectionSetName);
            Assert.Equal("data", loaded.DataPath);
            Assert.Equal("% Processor Time", loaded.Objects[0].Counters[0].Name);
            Assert.Equal("5,svchost", loaded.Filters[0].ParamString);
            Assert.Equal(2, loaded.Filters[0].InitialParamCount);
            Assert.Equal("HKLM\\Software", loaded.RegistryConfigurations[0].Path);
            Assert.False(loaded.IsDirty);
        }

        [Fact]
        public void UnreadableSetFilesAreSkipped()
        {
            string folder = TestSupport.NewFolder();
            // A truncated document that cannot be deserialized; loading the folder must skip it
            // and still return the good set.
            File.WriteAllText(Path.Combine(folder, "Broken.dcsx"), "<DataCollectionSet><Objects>");
            DataCollectionSetXMLDataSource.Save(Path.Combine(folder, "Good.dcsx"), NewSet("Good"));

            Assert.Equal("Good", Assert.Single(new DataCollectionSetXMLDataSource().LoadFromDirectory(folder, "*.dcsx")).DataCollectionSetName);
            // A missing folder gives an empty result rather than an exception, and saving into it
            // returns false.
            Assert.Empty(new DataCollectionSetXMLDataSource().LoadFromDirectory(Path.Combine(folder, "missing"), "*.dcsx"));
            Assert.False(DataCollectionSetXMLDataSource.Save(Path.Combine(folder, "missing", "x.dcsx"), NewSet("x")));
        }

        [Fact]
        public void ServerAssignmentsAreSavedLoadedAndDeleted()
        {
            string file = Path.Combine(TestSupport.NewFolder(), "PerfSentry.sdf");
            TestSupport.CreateDatabase(file, TestSupport.AdminDataFile("ServerNames.sql"));
            DataCollectionSetSqlCeDataSource source = new DataCollectionSetSqlCeDataSource { ConnectionString = "Data Source=" + file };

            // WEB02 is saved first for Web with version 3.5 and then for SQL with 4.0. The query
            // expects one row for it, holding the later set and version, so a server belongs to
            // one set at a time. Query joins fields with "," and ends each row with ";".
            Assert.True(source.SaveServerNames("Web", new Nodes { new Node("WEB01", "3.5"), new Node("WEB02", "3.5") }));
            Assert.True(source.SaveServerNames("SQL", new Nodes { new Node("WEB02", "4.0") }));
            Assert.Equal("WEB01,Web,3.5;WEB02,SQL,4.0;", TestSupport.Query(file, "SELECT ServerName, DataCollectionSetName, ServiceVersion FROM ServerNames ORDER BY ServerName"));

            DataCollectionSets sets = new DataCollectionSets { NewSet("Web"), NewSet("SQL") };
            // Loading attaches each stored server to the set of the same name, with its version
            // under MachineInfo.Status.
            source.LoadServerNames(sets);
            Assert.Equal("WEB01", Assert.Single(sets[0].DeployedMachines).Name);
            Assert.Equal("4.0", Assert.Single(sets[1].DeployedMachines).MachineInfo.Status.ServiceVersion);

            // Deleting removes the node both from its set's DeployedMachines and from the table;
            // the first argument is null here.
            Assert.True(source.DeleteServerName(null, sets, sets[1].DeployedMachines[0]));
            Assert.Empty(sets[1].DeployedMachines);
            Assert.Equal("WEB01;", TestSupport.Query(file, "SELECT ServerName FROM ServerNames"));
        }

        [Fact]
        public void ServerAssignmentsFailWithoutTheDatabase()
        {
            // The database file does not exist, so its connection cannot open: saving a server
            // fails and deleting fails, but saving an empty list is expected to succeed.
            DataCollectionSetSqlCeDataSource source = new DataCollectionSetSqlCeDataSource { ConnectionString = "Data Source=" + Path.Combine(TestSupport.NewFolder(), "none.sdf") };
            Assert.False(source.SaveServerNames("Web", new Nodes { new Node("WEB01") }));
            Assert.True(source.SaveServerNames("Web", new Nodes()));
            Assert.False(source.DeleteServerName(null, new DataCollectionSets(), new Node("WEB01")));
        }

        [Fact]
        public void AlertFilesLoadAndBadOnesAreSkipped()
        {
            string folder = TestSupport.NewFolder();
            File.Copy(TestSupport.AdminDataFile("sample/RALMEDEXAlertsConfig.xml"), Path.Combine(folder, "good.xml"));
            // An unterminated alert file among the matches is skipped, leaving only the sample.
            File.WriteAllText(Path.Combine(folder, "bad.xml"), "<AlertFile><Alerts>");

            AlertFile file = Assert.Single(new AlertFileXMLDataSource(folder, "*.xml").AlertFiles);
            Assert.Equal("1", file.Version);
            Assert.Equal("90", file.Alerts[0].ParamString);
            Assert.Equal(Alert.SeverityType.Error, file.Alerts[0].Severity);
            // The first notification is expected to hold Error and then Information, in that
            // order.
            Assert.Equal(new[] { Alert.SeverityType.Error, Alert.SeverityType.Information }, file.AlertRecipients[0].AlertNotifications[0].AlertSeverities.ToArray());
        }

        [Fact]
        public void AlertCountersAreEnsuredInTheSet()
        {
            DataCollectionSet dcs = NewSet("Web");
            PerformanceObject process = new PerformanceObject("Process");
            process.Counters.Add(new PerformanceCounter("% Processor Time"));
            dcs.Objects.Add(process);

            // The definition names a counter the set has, one it lacks, an object referenced only
            // by InstanceName, and an object whose name is two "."-joined base64 parts. The set is
            // expected to gain Working Set under Process, a Thread object, and the base64 object
            // under its "_"-joined name.
            Assert.True(DCSValidationHelper.EnsureDCSHasAlertCounters(dcs,
                "(\"Process\":\"% Processor Time\" > %1 AND \"Process\":\"Working Set\" > 0.5 AND \"Thread\".InstanceName = \"x\" AND \"U1FMU2VydmVy.RGF0YWJhc2Vz\":\"Transactions/sec\" > 1) OUT(\"Process\")"));

            Assert.Equal(new[] { "Process", "Thread", "U1FMU2VydmVy_RGF0YWJhc2Vz" }, dcs.Objects.Select(o => o.Name).ToArray());
            Assert.Equal(new[] { "% Processor Time", "Working Set" }, process.Counters.Select(c => c.Name).ToArray());
            Assert.Equal("Transactions/sec", dcs.Objects[2].Counters.Single().Name);

            // An empty object name makes the call return false.
            Assert.False(DCSValidationHelper.EnsureDCSHasAlertCounters(dcs, "(\"\":\"Counter\" > 1)"));
        }

        [Fact]
        public void DefinitionGivesItsObjectCounterPairs()
        {
            // Two counters of the same object appear apart in the definition; the result groups
            // them under one object and keeps objects in order of first appearance, with names
            // holding "$", "*", ":" or a leading "." passed through as written.
            PerformanceObjects pairs = DCSValidationHelper.GetFilterDefinitionCounterPairs(
                "(\"MSSQL$*:Locks\":\"Lock Requests/sec\" > %1 OR \".NET CLR Memory\":\"# Bytes in all Heaps\" > 0 OR \"MSSQL$*:Locks\":\"Lock Waits/sec\" > 0)", null);

            Assert.Equal(new[] { "MSSQL$*:Locks", ".NET CLR Memory" }, pairs.Select(o => o.Name).ToArray());
            Assert.Equal(new[] { "Lock Requests/sec", "Lock Waits/sec" }, pairs[0].Counters.Select(c => c.Name).ToArray());
            // As with EnsureDCSHasAlertCounters, an empty object name gives null.
            Assert.Null(DCSValidationHelper.GetFilterDefinitionCounterPairs("(\"\":\"Counter\" > 1)", null));
        }

        [Fact]
        public void MissingAvailableFiltersAreAddedOnce()
        {
            FilterMigrationHelper helper = new FilterMigrationHelper();
            DataCollectionSet dcs = NewSet("Web");
            // The set already holds one filter by an available name, with its own parameter "50",
            // plus a custom filter that is not among the available ones.
            dcs.Filters.Add(new Filter("Process Busy Threshold", false, helper.FilterTemplatesById[1] as AlertTemplate, "50"));
            dcs.Filters.Add(new Filter("Custom", true, new AlertTemplate("Custom", ""), ""));

            // Afterwards every available filter is expected once, so the count is the available
            // ones plus the custom one. The existing filter keeps "50", an added one carries "30",
            // and added filters are not the same instances as those in AvailableFilters.
            helper.AddMissingAvailableFilters(new DataCollectionSets { dcs });

            Assert.Equal(helper.AvailableFilters.Count + 1, dcs.Filters.Count);
            Filter busy = Assert.Single(dcs.Filters, f => f.Name == "Process Busy Threshold");
            Assert.Equal("50", busy.ParamString);
            Assert.Equal("30", dcs.Filters.Single(f => f.Name == "Process Working Set Threshold").ParamString);
            Assert.NotSame(helper.AvailableFilters[1], dcs.Filters.Single(f => f.Name == "Thread State Ready"));
        }

        [Fact]
        public void NetworkBrowserGivesTheDomainAsParentAndItsServers()
        {
            NetworkBrowserDataSource browser = new NetworkBrowserDataSource();
            // The top level holds one ParentNode, the domain; asking with server type 3 under that
            // domain gives this machine as a plain Node, and an unknown domain gives nothing.
            ParentNode domain = Assert.IsType<ParentNode>(Assert.Single(browser.NetworkNodes));

            Node server = Assert.Single(browser.GetNetworkNodes(3, domain.Name));
            Assert.Equal(System.Environment.MachineName, server.Name);
            Assert.IsNotType<ParentNode>(server);
            Assert.Empty(browser.GetNetworkNodes(3, "NO-SUCH-DOMAIN"));
        }
    }
}
