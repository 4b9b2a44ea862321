/*
 * Exercises DataCollectionSet and the collections around its alerts. It covers how the collection
 * period is encoded, how a file path is built, deep copying, and how dirty state spreads once
 * event handlers are activated. It also covers reading an alert record line into an AlertEvent,
 * numbering parameters, counting template parameters, choosing a severity from "ALL"
 * notifications, describing events, and lookup by name. Each test builds its objects from scratch
 * and uses no files or services.
 */
using System;
using System.IO;
using RALMEDEX.Common.DataCollectionSet;
using RALMEDEX.Common.PerformanceData;
using Xunit;

namespace RALMEDEX.Tests
{
    public class DataCollectionSetTests
    {
        [Fact]
        public void CollectionPeriodListsDaysAndTimesOnlyWhenInvoked()
        {
            DataCollectionSet dcs = new DataCollectionSet();
            dcs.CollectionPeriodIncludesMonday = true;
            dcs.CollectionPeriodIncludesFriday = true;
            dcs.CollectionPeriodStartTimeHour = 8;
            dcs.CollectionPeriodSuspendTimeHour = 17;
            dcs.CollectionPeriodSuspendTimeMinute = 30;
            // The period settings alone yield an empty string until InvokeCollectionPeriod is set.
            Assert.Equal("", dcs.CollectionPeriod);

            dcs.InvokeCollectionPeriod = true;
            // The expected value reads as Monday's 1 followed by Friday's 5, then start and
            // suspend times as hour:minute with the minute unpadded (8:0, 17:30).
            Assert.Equal("15,8:0,17:30", dcs.CollectionPeriod);
        }

        [Fact]
        public void BuildFullPathDropsCharactersAFileNameCannotHold()
        {
            // The slash is dropped and the extension gets a leading dot, so "CPU/Disk" with "dcsx"
            // becomes out/CPUDisk.dcsx.
            Assert.Equal(Path.Combine("out", "CPUDisk.dcsx"), DataCollectionSet.BuildFullPath("out", "CPU/Disk", "dcsx"));
        }

        [Fact]
        public void CopyIsDeepAndLeavesDeploymentBehind()
        {
            DataCollectionSet dcs = new DataCollectionSet();
            dcs.DataCollectionSetName = "Web";
            dcs.DataPath = "data";
            dcs.FilterTemplates = new ObservableAlertTemplates();
            dcs.Objects.Add(new PerformanceObject("Process"));
            dcs.Alerts.Add(new Alert { Name = "CPU" });
            dcs.DeployedMachines.Add(new Node("SERVER1"));
            dcs.RegistryConfigurations.Add(new RegistryConfigurationKeyValue("HKLM\\A"));
            // Sets FullPath before copying, so the copy's FullPath can be compared.
            dcs.SetFullPath("dir", "dcsx");

            DataCollectionSet copy = new DataCollectionSet(dcs);
            // Each edit below changes only the copy; the asserts then check that the original kept
            // its values.
            copy.Objects[0].Name = "Memory";
            copy.Alerts[0].Name = "Disk";
            copy.RegistryConfigurations[0].Path = "HKLM\\B";
            copy.RegistryConfigurations.Add(new RegistryConfigurationKeyValue("HKLM\\C"));

            Assert.Equal("Web", copy.DataCollectionSetName);
            Assert.Equal("data", copy.DataPath);
            Assert.Equal(dcs.FullPath, copy.FullPath);
            Assert.Equal("Process", dcs.Objects[0].Name);
            Assert.Equal("CPU", dcs.Alerts[0].Name);
            Assert.Single(dcs.RegistryConfigurations);
            Assert.Equal("HKLM\\A", dcs.RegistryConfigurations[0].Path);
            // Deployed machines are not carried into the copy.
            Assert.Empty(copy.DeployedMachines);
            Assert.False(copy.Equals(dcs));
        }

        [Fact]
        public void ActivatedSetBecomesDirtyOnChangesInItsParts()
        {
            DataCollectionSet dcs = new DataCollectionSet();
            Alert alert = new Alert { Name = "CPU" };
            dcs.Alerts.Add(alert);
            // Activation comes after the alert was added, and still the alert's later change
            // reaches the set.
            dcs.ActivateEventHandlers();
            // Activating alone does not mark the set dirty.
            Assert.False(dcs.IsDirty);

            alert.Enabled = true;
            Assert.True(dcs.IsDirty);

            dcs.IsDirty = false;
            dcs.Objects.Add(new PerformanceObject("Process"));
            Assert.True(dcs.IsDirty);

            dcs.IsDirty = false;
            // Changes to the nested SMTP settings mark the set dirty as well.
            dcs.SmtpAlertConfig.SmtpServer = "mail";
            Assert.True(dcs.IsDirty);

            // After deactivation, additions no longer mark the set dirty.
            dcs.DeactivateEventHandlers();
            dcs.IsDirty = false;
            dcs.Objects.Add(new PerformanceObject("Memory"));
            Assert.False(dcs.IsDirty);
        }

        [Fact]
        public void AlertRecordFillsTheEvent()
        {
            AlertEvent alertEvent = new AlertEvent();
            alertEvent.GMTOffset = 2;
            // Counting from zero, field 2 names the record type, fields 3 to 9 give year to
            // millisecond, and 16 to 19 give the alert name, instance, severity code and message.
            // Field 21 holds the triggered values. Severity 300 is expected to map to Warning.
            alertEvent.RecordText = "0,0,RALMEDEX.AlertEvent,2026,3,4,12,30,15,250,,,,,,,CPU Busy,svchost,300,Processor over limit,,95.5";

            Assert.Equal(new DateTime(2026, 3, 4, 12, 30, 15, 250), alertEvent.DateTime);
            // LocalDateTime is DateTime minus GMTOffset hours: 12:30:15.250 minus 2 gives
            // 10:30:15.250.
            Assert.Equal(new DateTime(2026, 3, 4, 10, 30, 15, 250), alertEvent.LocalDateTime);
            Assert.Equal(alertEvent.LocalDateTime.ToShortDateString() + " " + alertEvent.LocalDateTime.ToShortTimeString(), alertEvent.DisplayableDateTime);
            Assert.Equal("CPU Busy", alertEvent.AlertName);
            Assert.Equal("svchost", alertEvent.TriggeredInstance);
            Assert.Equal(Alert.SeverityType.Warning, alertEvent.Severity);
            Assert.Equal("Processor over limit", alertEvent.Message);
            Assert.Equal("95.5", alertEvent.TriggeredValues);
        }

        [Theory]
        [InlineData("0,0,RALMEDEX.AlertEvent,2026,3,4")]
        [InlineData("0,0,Process,2026,3,4,12,30,15,250,,,,,,,CPU Busy,svchost,300,Processor over limit,,95.5")]
        public void ShortOrOtherRecordLeavesTheEventAsItWas(string record)
        {
            AlertEvent alertEvent = new AlertEvent();
            alertEvent.RecordText = record;
            Assert.Equal("", alertEvent.AlertName);
            Assert.Equal(Alert.SeverityType.Verbose, alertEvent.Severity);
        }

        [Fact]
        public void ParametersParseAddAndRenumber()
        {
            ObservableAlertParameters parameters = new ObservableAlertParameters();
            Assert.True(parameters.Parse("a,b,c"));
            Assert.Equal("a,b,c", parameters.ToString());
            // An empty string fails to parse and leaves the three parsed parameters in place.
            Assert.False(parameters.Parse(""));
            Assert.Equal(3, parameters.Count);

            parameters.Add("d");
            // Add numbers the new parameter by its position, so the fourth gets Id "4".
            Assert.Equal("4", parameters[3].Id);

            parameters.RemoveAt(1);
            // After RemoveAt the remaining parameters are renumbered from 1 without gaps.
            Assert.Equal(new[] { "1", "2", "3" }, new[] { parameters[0].Id, parameters[1].Id, parameters[2].Id });
            Assert.Equal("a,c,d", parameters.ToString());
        }

        [Theory]
        [InlineData("(\"Process\":\"% Processor Time\" > %1 AND %2)", 2)]
        [InlineData("%1 %3", 1)]
        [InlineData("no parameters", 0)]
        [InlineData(null, 0)]
        public void TemplateCountsParametersUpToTheFirstGap(string definition, int expected)
        {
            Assert.Equal(expected, new AlertTemplate("t", definition).ParameterCount());
        }

        [Fact]
        public void OnlyTheFirstAllEntryDecidesTheSeverity()
        {
            ObservableAlertNotifications notifications = new ObservableAlertNotifications();
            notifications.Add(new AlertNotification("CPU", Alert.SeverityType.Fatal));
            notifications.Add(new AlertNotification("ALL", Alert.SeverityType.Error));
            notifications.Add(new AlertNotification("ALL", Alert.SeverityType.Warning));

            // The CPU entry is for one alert only, so the first "ALL" entry, Error, is the one
            // that counts; the later Warning entry is ignored.
            Assert.True(notifications.IsForAllAlerts());
            Assert.True(notifications.IsForAllSeverityType(Alert.SeverityType.Error));
            Assert.False(notifications.IsForAllSeverityType(Alert.SeverityType.Warning));
            Assert.False(notifications.IsForAllSeverityType(Alert.SeverityType.Fatal));
        }

        [Fact]
        public void AlertEventsDescribeTheirSeverities()
        {
            ObservableAlertEvents events = new ObservableAlertEvents();
            // An empty list gets its own sentence rather than a count of zero.
            Assert.Equal("This machine has no new alerts.", events.Description);
            events.Add(new AlertEvent { Severity = Alert.SeverityType.Warning });
            events.Add(new AlertEvent { Severity = Alert.SeverityType.Error });
            events.Add(new AlertEvent { Severity = Alert.SeverityType.Error });
            // The total comes first, then the counts per severity, errors before warnings.
            Assert.Equal("This machine has 3 alert(s). (2 error,1 warning)", events.Description);
        }

        [Fact]
        public void FindByNameLooksIntoDirectChildren()
        {
            Nodes nodes = new Nodes();
            ParentNode domain = new ParentNode("WORKGROUP");
            Node child = new Node("SERVER1");
            domain.ChildNodes.Add(child);
            nodes.Add(new Node("SERVER0"));
            nodes.Add(domain);

            // FindByName searches the top level and the direct children of each parent node.
            Assert.Same(child, nodes.FindByName("SERVER1"));
            Assert.Same(domain, nodes.FindByName("WORKGROUP"));
            Assert.Null(nodes.FindByName("SERVER9"));
            // Adding a child marks the parent node dirty.
            Assert.True(domain.IsDirty);
            // A separately made Node with the same name is found in the set, so Node equality and
            // hashing follow the name.
            Assert.Contains(new Node("SERVER0"), new System.Collections.Generic.HashSet<Node>(nodes));
        }

        [Fact]
        public void FindByNameOfAlertsAndTemplatesIsExact()
        {
            ObservableAlerts alerts = new ObservableAlerts();
            alerts.Add(new Alert { Name = "CPU" });
            Assert.NotNull(ObservableAlerts.FindByName("CPU", alerts));
            // Lookup is case-sensitive: "cpu" does not find "CPU".
            Assert.Null(ObservableAlerts.FindByName("cpu", alerts));

            ObservableAlertTemplates templates = new ObservableAlertTemplates();
            templates.Add(new AlertTemplate("Busy", "%1"));
            Assert.Equal("%1", ObservableAlertTemplates.FindByName("Busy", templates).Definition);
            Assert.Null(ObservableAlertTemplates.FindByName("Idle", templates));
        }
    }
}
