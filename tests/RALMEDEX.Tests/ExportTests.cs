/*
 * Runs the export program's Main in process against a fresh copy of the sample legacy database and
 * alerts file, then reads back the .dcsx files and server rows it writes. The constructor resets
 * the static CommandLineArgs fields, which otherwise keep values between tests in the same
 * process. It then builds both databases and switches the current directory to an empty work
 * folder, which Dispose restores. Tests change the command line or edit the inputs before calling
 * Main.
 */
using System;
using System.IO;
using System.Linq;
using RALMEDEX.Common.DataCollectionSet;
using RALMEDEX.PerfSentry.Admin.Data;
using Xunit;
using ExportProgram = RALMEDEX.PerfSentry.Admin.Export.Program;

namespace RALMEDEX.Tests
{
    /// <summary>
    /// The DCS export start, on the sample legacy database and alerts file that the README uses.
    /// </summary>
    public class ExportTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own empty folders.
        /// </summary>
        private readonly string input = TestSupport.NewFolder();
        private readonly string output = TestSupport.NewFolder();
        private readonly string work = TestSupport.NewFolder();
        /// <summary>
        /// Captured in the field initializer, before the constructor changes the directory, so
        /// Dispose can go back to it.
        /// </summary>
        private readonly string previousDirectory = Directory.GetCurrentDirectory();

        public ExportTests()
        {
            CommandLineArgs.EnableAlerts = false;
            CommandLineArgs.MonitorOnly = false;
            CommandLineArgs.InputPath = "";
            CommandLineArgs.OutputPath = "";
            TestSupport.CreateDatabase(Path.Combine(input, "Performance SeNTry.MDB"), TestSupport.AdminDataFile("sample/LegacyDatabase.sql"));
            File.Copy(TestSupport.AdminDataFile("sample/RALMEDEXAlertsConfig.xml"), Path.Combine(input, "RALMEDEXAlertsConfig.xml"));
            // The output database starts with the ServerNames table so the export has somewhere to
            // record each server's set.
            TestSupport.CreateDatabase(Path.Combine(output, "PerfSentry.sdf"), TestSupport.AdminDataFile("ServerNames.sql"));
            // An empty working directory also serves as the default input path, and lets the
            // bad-command-line test check that nothing was written there.
            Directory.SetCurrentDirectory(work);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(previousDirectory);
        }

        private DataCollectionSet Exported(string name)
        {
            return DataCollectionSetXMLDataSource.Load(Path.Combine(output, name + ".dcsx"));
        }

        [Fact]
        public void ExportWritesEachSetWithCountersFiltersAlertsAndServers()
        {
            Assert.Equal(0, ExportProgram.Main(new[] { "-ADDALERTS", "-INPUTPATH", input, "-OUTPUTPATH", output }));

            Assert.Equal(3, Directory.GetFiles(output, "*.dcsx").Length);
            DataCollectionSet web = Exported("Web Servers");
            Assert.Equal(new[] { "% Processor Time", "ID Process", "Working Set" },
                web.Objects.First(o => o.Name == "Process").Counters.Select(c => c.Name).ToArray());
            Assert.Equal("5", web.Filters.First(f => f.Name == "Process Busy Threshold").ParamString);
            Assert.Contains(web.Filters, f => f.Name == "Process Include");
            Assert.Contains(web.Filters, f => f.Name == "Suppress Idle Process");
            web.InvokeCollectionPeriod = true;
            Assert.Equal("135,8:0,17:30", web.CollectionPeriod);
            Assert.Equal(new[] { "HKLM\\Software\\Web", "HKLM\\Software\\IIS" }, web.RegistryConfigurations.Select(r => r.Path).ToArray());

            // With -ADDALERTS the web set has two enabled alerts, against three disabled ones
            // without it, and Memory gains Committed Bytes.
            Assert.Equal(new[] { "CPU Busy", "Low Memory" }, web.Alerts.Select(a => a.Name).ToArray());
            Assert.All(web.Alerts, a => Assert.True(a.Enabled));
            Assert.Contains(web.Objects.First(o => o.Name == "Memory").Counters, c => c.Name == "Committed Bytes");
            DataCollectionSet sql = Exported("SQL Servers");
            Assert.Contains(sql.Objects, o => o.Name == "Memory");
            Assert.Contains(sql.Objects, o => o.Name == "U1FMU2VydmVy_RGF0YWJhc2Vz");
            Assert.Equal("% Processor Time", sql.Objects.Single(o => o.Name == "Processor").Counters.Single().Name);
            Filter webWorkingSet = web.Filters.Single(f => f.Name == "Process Working Set Threshold");
            Filter sqlWorkingSet = sql.Filters.Single(f => f.Name == "Process Working Set Threshold");
            // The same filter differs per set: disabled with 50 for web, enabled with 80 for SQL.
            Assert.Equal(new object[] { false, "50", true, "80" },
                new object[] { webWorkingSet.Enabled, webWorkingSet.ParamString, sqlWorkingSet.Enabled, sqlWorkingSet.ParamString });

            // Query joins the columns of each row with commas and ends each row with a semicolon.
            Assert.Equal("ADMIN01,Master Collection Set;SQL01,SQL Servers;WEB01,Web Servers;WEB02,Web Servers;",
                TestSupport.Query(Path.Combine(output, "PerfSentry.sdf"), "SELECT ServerName, DataCollectionSetName FROM ServerNames ORDER BY ServerName"));
        }

        [Fact]
        public void WithoutAddAlertsTheAlertsStayDisabled()
        {
            Assert.Equal(0, ExportProgram.Main(new[] { "-INPUTPATH", input, "-OUTPUTPATH", output }));

            DataCollectionSet web = Exported("Web Servers");
            Assert.Equal(3, web.Alerts.Count);
            Assert.All(web.Alerts, a => Assert.False(a.Enabled));
            Assert.DoesNotContain(web.Objects.First(o => o.Name == "Memory").Counters, c => c.Name == "Committed Bytes");
        }

        [Fact]
        public void MissingAlertsFileGivesSetsWithoutAlerts()
        {
            // A missing alerts file is not an error: Main still returns 0.
            File.Delete(Path.Combine(input, "RALMEDEXAlertsConfig.xml"));

            Assert.Equal(0, ExportProgram.Main(new[] { "-ADDALERTS", "-INPUTPATH", input, "-OUTPUTPATH", output }));

            Assert.Empty(Exported("Web Servers").Alerts);
        }

        [Fact]
        public void SetWithoutDiskLimitsIsExported()
        {
            // A NULL disk limit must give a set whose disk limit is turned off, rather than a
            // failed export.
            TestSupport.Query(Path.Combine(input, "Performance SeNTry.MDB"), "UPDATE DCSNames SET DiskLimitMB = NULL WHERE DCSID = 3");

            Assert.Equal(0, ExportProgram.Main(new[] { "-INPUTPATH", input, "-OUTPUTPATH", output }));

            Assert.False(Exported("SQL Servers").EnableDiskLimit);
        }

        [Fact]
        public void LegacyAlertsFileMapsSeverities()
        {
            string file = Path.Combine(input, "RALMEDEXAlertsConfig.xml");
            // Without its Version element, the file is read as the legacy layout, where the
            // severity numbers map differently.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<Version>1</Version>", "").Replace("<Severity>3</Severity>", "<Severity>1</Severity>").Replace("<Severity>4</Severity>", "<Severity>3</Severity>"));

            Assert.Equal(0, ExportProgram.Main(new[] { "-INPUTPATH", input, "-OUTPUTPATH", output }));

            DataCollectionSet web = Exported("Web Servers");
            Assert.Equal(Alert.SeverityType.Warning, web.Alerts.First(a => a.Name == "CPU Busy").Severity);
            Assert.Equal(Alert.SeverityType.Information, web.Alerts.First(a => a.Name == "Low Memory").Severity);
            Assert.Equal(Alert.SeverityType.Error, web.Alerts.First(a => a.Name == "Orphan").Severity);
            AlertRecipient recipient = web.AlertRecipients[0];
            // In that layout the recipient is set to be told of all warnings, with no
            // notifications per alert.
            Assert.True(recipient.NotifyAllWarnings);
            Assert.Empty(recipient.AlertNotifications);
        }

        [Theory]
        [InlineData("-ADDALERTS", "extra")]
        [InlineData("-NOSUCHOPTION")]
        [InlineData("-OUTPUTPATH")]
        public void BadCommandLineExportsNothing(params string[] args)
        {
            Assert.Equal(1, ExportProgram.Main(args));
            Assert.Empty(Directory.GetFiles(output, "*.dcsx"));
            Assert.Empty(Directory.GetFiles(work));
        }

        [Fact]
        public void CommandLineOptionsIgnoreCaseAndQuotes()
        {
            // Option names match regardless of case, and surrounding quotes are removed from
            // values.
            Assert.True(CommandLineArgs.Process(new[] { "-addalerts", "-OutputPath", "\"" + output + "\"", "-MONITORONLY" }));
            Assert.True(CommandLineArgs.EnableAlerts);
            Assert.True(CommandLineArgs.MonitorOnly);
            Assert.Equal(output, CommandLineArgs.OutputPath);
            // InputPath was reset to empty and not given here, so it falls back to the current
            // directory, which is the work folder.
            Assert.Equal(work, CommandLineArgs.InputPath);
        }
    }
}
