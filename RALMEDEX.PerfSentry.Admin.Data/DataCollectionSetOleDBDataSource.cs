using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using RALMEDEX.Common.DataCollectionSet;
using RALMEDEX.Common.PerformanceData;
using RALMEDEX.Common.Utils;

namespace RALMEDEX.PerfSentry.Admin.Data
{
    /// <summary>
    /// DataCollectionSetOleDBDataSource - this is a data source class for a RALMEDEX.Common.DataCollectionSet.DataCollectionSets object. 
    /// 
    /// The DataCollectionSetOleDBDataSource class provides access to the Microsoft SQLServerCE 3.5 database stored in the PerfSentry directory.
    /// The database stores the metadata for the data collection sets and alert filters for the Data Collector. This class also provides access
    /// to the detailed collection information for the performance objects and counters to be collected. 
    /// 
    /// The DataCollectionSetOleDBDataSource class provides an OleDB interface to the metadata stored in the Microsoft SQLServer CE database.
    /// It contains methods for mapping the normalized relational database to a DataCollectionSet object model. The DataCollectionSetOleDBDataSource
    /// model does not have any user interface. It is a data source from which a DataCollectionSetNode control can be constructed. Neither is it
    /// responsible for performing CRUD (Create, Read, Update, Delete) operations against the SQLServer CE database.
    /// 
    /// The relationship to the SQLServer CE database is as follows.
    /// 
    /// Database Table Name                     DataCollectionSetOleDBDataSource Method
    /// --------------------                    ---------------------------------------
    /// DCSNames                                LoadCollectionParameters( DCSCollection )
    /// DCSNames, ServerNames                   LoadServerNames( DCSCollection )
    /// DCSNames, DCSDefinition, Counters       LoadDataCollectionSetPerformanceCounters( DCSCollection, RetiredObjects )
    /// DCSNames, FilterItemProperties,         LoadFilters( FilterTemplatesById, FilterTemplatesByName )
    /// FilterExpression, FilterProperties
    /// </summary>
    public class DataCollectionSetOleDBDataSource
    {
        /// <summary>
        /// DataCollectionSetCollection is the data source for the tree control. It is used in populating the tree. When the
        /// DataCollectionSetOleDBDataSource object is constructed, the data collection set database schema is read and 
        /// used to populate the data model DataCollectionSetCollection. The DataCollectionSetOleDBDataSource class does
        /// not have any UI. This DataCollectionSetCollection is used to populate a DataCollectionSetNode tree control.
        /// </summary>
        public RALMEDEX.Common.DataCollectionSet.DataCollectionSets DataCollectionSetCollection { get; set; }

        #region Data Source

        private string Connection = "";
        /// <summary>
		/// The constructor is used to initialize the object with a blank dataset.
		/// </summary>
        public DataCollectionSetOleDBDataSource()
        {
        }

        /// <summary>
		/// Creates and initializes a new DataCollectionSetOleDBDataSource object. The object is initialized by reading
        /// the database schema and populating the DataCollectionSetCollection data model that will be used by the 
        /// DataCollectionSetNode control to display the settings. 
		/// </summary>
		/// <param name="Connection">The OleDB connection string of the database.</param>
		/// <param name="RetiredObjects">The performance objects that are no longer loaded.</param>
		/// <param name="autoload">When true the data collection sets are loaded immediately.</param>
        public DataCollectionSetOleDBDataSource(string Connection, RetiredObjects RetiredObjects, bool autoload = false)
        {
            this.Connection = Connection;
            this.RetiredObjects = RetiredObjects;
            if (autoload)
            {
                LoadCollectionSets();
            }
        }

        /// <summary>
        /// Load the DCS
        /// </summary>
        private void LoadCollectionSets()
        {
            // The order matters here. Parameters load first because they create the set objects,
            // and the counters and server names are then attached to those objects by set name. If
            // a set is missing, its later rows are only logged and skipped.
            DataCollectionSetCollection = new DataCollectionSets();
            LoadCollectionParameters(DataCollectionSetCollection);
            LoadDataCollectionSetPerformanceCounters(DataCollectionSetCollection, RetiredObjects);
            LoadServerNames(DataCollectionSetCollection);
        }
        public DataCollectionSet MasterDataCollectionSet;
        private RetiredObjects RetiredObjects;

        #endregion

        #region Data Collection Set Parameters

        /// <summary>
        /// Populates the DataCollectionSets object with the DataCollectionSets having the parameters. This method does not populate
        /// the counters or server names. Those are populated later.
        /// </summary>
        /// <param name="DCSCollection"></param>
        private void LoadCollectionParameters(DataCollectionSets DCSCollection)
        {

            RALMEDEX.Common.Utils.Logger.LogLine("DataCollectionSetOleDBDataSource::LoadCollectionParameters");

            string sql = "SELECT * FROM DCSNAMES ORDER BY DATACOLLECTIONSETNAME";

            DataSet ds = new DataSet();
            OleDbConnection connection = new OleDbConnection(Connection);
            OleDbCommand command = new OleDbCommand(sql, connection);
            OleDbDataAdapter adapter = new OleDbDataAdapter(command);
            connection.Open();
            try
            {
                adapter.Fill(ds, "DCSNAMES");
            }
            finally
            {
                connection.Close();
            }
            DataRowCollection theDataRows = ds.Tables["DCSNAMES"].Rows;
            foreach (DataRow DRow in theDataRows)
            {

                DataCollectionSet DCS = new DataCollectionSet();


                DCS.DataCollectionSetName = (string)DRow["DataCollectionSetName"];

                // MasterDataCollectionSet is assigned both by name here and later through
                // IsMasterDataCollectionSet(). Only the second test decides whether the set stays
                // out of DCSCollection.
                if (DCS.DataCollectionSetName == "Master Collection Set")
                {
                    MasterDataCollectionSet = DCS;
                }

                DCS.CreateDate = (string)DRow["CreateDate"];
                DCS.ModifiedDate = (string)DRow["ModifiedDate"];
                DCS.UserName = (string)DRow["UserName"];
                if (DRow["CycleDuration"] != System.DBNull.Value)
                {
                    DCS.CycleDuration = (short)DRow["CycleDuration"];
                }
                if (DRow["CycleHour"] != System.DBNull.Value)
                {
                    DCS.CycleHour = (short)DRow["CycleHour"];
                }
                DCS.DataPath = (string)DRow["DataPath"];
                // A positive percent limit makes "%" the unit even when an MB limit is also
                // present. MB is the unit only when there is no positive percent. If both are zero
                // or null, EnableDiskLimit stays unset.
                if (DRow["DiskLimit"] != System.DBNull.Value && (short)DRow["DiskLimit"] > 0)
                { // Specified in percent
                    DCS.DiskLimitUnits = "%";
                    DCS.EnableDiskLimit = true;
                    DCS.DiskLimitPct = (short)DRow["DiskLimit"];
                    // If there is an MB value also, make sure to include it
                    if (DRow["DiskLimitMB"] != System.DBNull.Value && (short)DRow["DiskLimitMB"] > 0)
                    {
                        DCS.DiskLimitMB = (short)DRow["DiskLimitMB"];
                    }
                }
                else if (DRow["DiskLimitMB"] != System.DBNull.Value && (short)DRow["DiskLimitMB"] > 0)
                { // Specified in MB
                    DCS.EnableDiskLimit = true;
                    DCS.DiskLimitMB = (short)DRow["DiskLimitMB"];
                    // If there is an Pct value also, make sure to include it
                    if (DRow["DiskLimit"] != System.DBNull.Value)
                    {
                        DCS.DiskLimitPct = (short)DRow["DiskLimit"];
                    }
                    DCS.DiskLimitUnits = "MB";
                }

                if (DRow["WriteDiscovery"] != System.DBNull.Value)
                {
                    DCS.WriteDiscovery = (short)DRow["WriteDiscovery"] > 0;
                }
                if (DRow["StartMarkerSecs"] != System.DBNull.Value)
                {
                    DCS.StartMarkerSecs = (short)DRow["StartMarkerSecs"];
                }
                if (DRow["Protected"] != System.DBNull.Value)
                {
                    DCS.Protected = (string)DRow["Protected"];
                }
                if (DRow["IntervalSeconds"] != System.DBNull.Value)
                {
                    DCS.IntervalSeconds = (short)DRow["IntervalSeconds"];
                }
                if (DRow["HeaderFormat"] != System.DBNull.Value)
                {
                    DCS.HeaderFormat = (short)DRow["HeaderFormat"] > 0;
                }
                if (DRow["SuppressTotal"] != System.DBNull.Value)
                {
                    DCS.SuppressTotal = (short)DRow["SuppressTotal"] > 0;
                }
                if (((string)DRow["MessageReportingLevel"]).Contains("I"))
                    DCS.InfoMessageReporting = true;
                if (((string)DRow["MessageReportingLevel"]).Contains("W"))
                    DCS.WarningMessageReporting = true;
                if (DRow["DataFileRetentionTime"] != System.DBNull.Value)
                { // There are three values in this comma seperated list
                    // The stored form is "current,previous,archived" in days. For example,
                    // "7,30,365" gives a current migration of 7, a previous migration of 30 and an
                    // archived retention of 365. Any count other than three tokens throws and
                    // stops the load.
                    string[] DataFileRetentionTimes = ((string)DRow["DataFileRetentionTime"]).Split(',');
                    if (DataFileRetentionTimes.Length != 3)
                    {
                        throw new Exception("Could not parse the dcs.DataFileRetentionTime into 3 tokens " + (string)DRow["DataFileRetentionTime"]);
                    }
                    // set the values
                    DCS.CurrentFileMigrationDays = short.Parse(DataFileRetentionTimes[0]);
                    DCS.PreviousFileMigrationDays = short.Parse(DataFileRetentionTimes[1]);
                    DCS.ArchivedFileRetentionDays = short.Parse(DataFileRetentionTimes[2]);
                }
                else
                {
                    // A null retention value is treated as fatal. It is not defaulted, so one bad
                    // row stops every set from loading.
                    throw new Exception("Missing the data file retention time parameter.");
                }

                if (DRow["CollectNewObjects"] != System.DBNull.Value)
                {
                    DCS.CollectNewObjects = (short)DRow["CollectNewObjects"] > 0;
                }
                if (DRow["PercentCapping"] != System.DBNull.Value)
                {
                    DCS.PercentCapping = (short)DRow["PercentCapping"] > 0;
                }
                DCS.DiscoveryRecordObjects = (string)DRow["DiscoveryRecordObjects"];
                if (((string)DRow["DiscoveryRecords"]).Contains("5"))
                    DCS.Type5DiscoveryRecords = true;
                if (((string)DRow["DiscoveryRecords"]).Contains("6"))
                    DCS.Type6DiscoveryRecords = true;
                if (((string)DRow["DiscoveryRecords"]).Contains("7"))
                    DCS.Type7DiscoveryRecords = true;

                DCS.DataFileNameSeparator = (string)DRow["DataFileNameSeparator"];
                if (DRow["DataFileSharing"] != System.DBNull.Value)
                {
                    DCS.DataFileSharing = (short)DRow["DataFileSharing"] > 0;
                }
                if (DRow["DataFileYearIndicator"] != System.DBNull.Value)
                {
                    DCS.DataFileYearIndicator = (short)DRow["DataFileYearIndicator"] > 0;
                }
                if (DRow["AutomaticFileManagement"] != System.DBNull.Value)
                {
                    DCS.AutomaticFileManagement = (string)DRow["AutomaticFileManagement"];
                }
                DCS.DataFileDelimiter = (string)DRow["DataFileDelimiter"];
                DCS.CycleEndCommand = (string)DRow["CycleEndCommand"];
                if (DRow["EventLogging"] != System.DBNull.Value)
                {
                    DCS.EventLogging = (short)DRow["EventLogging"] > 0;
                }
                if (DRow["LogFileCreate"] != System.DBNull.Value)
                {
                    DCS.LogFileCreate = (short)DRow["LogFileCreate"] > 0;
                }
                if (DRow["LogFileSharing"] != System.DBNull.Value)
                {
                    DCS.LogFileSharing = (short)DRow["LogFileSharing"] > 0;
                }
                if (DRow["LogFileSize"] != System.DBNull.Value)
                {
                    DCS.LogFileSize = (short)DRow["LogFileSize"];
                }
                if (DRow["LogFileAge"] != System.DBNull.Value)
                {
                    DCS.LogFileAge = (short)DRow["LogFileAge"];
                }
                if (DRow["ExportFlag"] != System.DBNull.Value)
                {
                    DCS.ExportFlag = (short)DRow["ExportFlag"] > 0;
                }
                if (DRow["DiskLimitMB"] != System.DBNull.Value)
                {
                    DCS.DiskLimitMB = (short)DRow["DiskLimitMB"];
                }
                if (DRow["CycleEndCommandInhibit"] != System.DBNull.Value)
                {
                    DCS.CycleEndCommandInhibit = (short)DRow["CycleEndCommandInhibit"] > 0;
                }
                // The stored form is "command,delay", for example "run.cmd,15". Split always
                // returns at least one element, so the "No Tokens" branch below is never reached.
                // A delay that cannot be parsed is only logged, and the delay keeps its default.
                string[] CycleEndCommandLaunches = ((string)DRow["CycleEndCommandLaunch"]).Split(',');
                if (CycleEndCommandLaunches.Length > 0)
                {
                    DCS.CycleEndCommandLaunch = CycleEndCommandLaunches[0];
                    if (CycleEndCommandLaunches.Length > 1)
                    {
                        try
                        {
                            DCS.CycleEndCommandLaunchDelay = short.Parse(CycleEndCommandLaunches[1]);
                        }
                        catch (Exception exc)
                        {
                            Logger.LogLine("Could not parse the CycleEndCommandLaunchDelay " + exc.Message);
                        }
                    }
                }
                else
                {
                    Logger.LogLine("Could not parse the CycleEndCommandLaunchDelay:No Tokens");
                }
                if (DRow["IntervalPriorityBoost"] != System.DBNull.Value)
                {
                    DCS.IntervalPriorityBoost = (short)DRow["IntervalPriorityBoost"] > 0;
                }
                DCS.DataFileCustomQualifier = (string)DRow["DataFileCustomQualifier"];
                if (DRow["ActiveFilterRecords"] != System.DBNull.Value)
                {
                    DCS.ActiveFilterRecords = (short)DRow["ActiveFilterRecords"] > 0;
                }
                if (DRow["DiskConfigurationRecords"] != System.DBNull.Value)
                {
                    DCS.DiskConfigurationRecords = (short)DRow["DiskConfigurationRecords"] > 0;
                }
                DCS.NextDCS = "";
                if (((string)DRow["NextDCS"]).Length > 0)
                {
                    char[] Delimiters = new char[2];
                    Delimiters[0] = ':';
                    Delimiters[1] = ',';
                    // The stored form is "HH:MM,name", for example "06:30,Night" gives hour 6,
                    // minute 30 and next set "Night". A value that does not split into exactly
                    // three parts is ignored and leaves NextDCS empty.
                    string[] NextDCSParameters = ((string)DRow["NextDCS"]).Split(Delimiters);
                    if (NextDCSParameters.Length == 3)
                    {
                        DCS.NextDCSActivateHour = short.Parse(NextDCSParameters[0]);
                        DCS.NextDCSActivateMinute = short.Parse(NextDCSParameters[1]);
                        DCS.NextDCS = NextDCSParameters[2];
                    }
                }
                DCS.OnErrorCommand = (string)DRow["OnErrorCommand"];
                if (DRow["CollectionPeriod"] != System.DBNull.Value
                    && ((string)DRow["CollectionPeriod"]).Length > 0)
                {
                    char[] Delimiters = new char[2];
                    Delimiters[0] = ':';
                    Delimiters[1] = ',';
                    // For example, "135:08:00,17:30" turns on Monday, Wednesday and Friday, with a
                    // start of 08:00 and a suspend at 17:30. Any part count other than five is
                    // ignored. Day digits 7 to 9 match no case and are dropped without a message.
                    string[] CollectionPeriodParameters =
                            ((string)DRow["CollectionPeriod"]).Split(Delimiters);
                    // CollectionPeriodParameters[0] - 0:1:3 0=suspend
                    // CollectionPeriodParameters[1] - HH - Start
                    // CollectionPeriodParameters[2] - MM - Start
                    // CollectionPeriodParameters[3] - HH - Stop
                    // CollectionPeriodParameters[4] - MM - Stop
                    if (CollectionPeriodParameters.Length == 5)
                    {
                        char[] Days = CollectionPeriodParameters[0].ToCharArray();
                        for (int i = 0; i < Days.Length; i++)
                        {
                            try
                            {
                                // Characters that are not digits throw here. They are logged and
                                // skipped one at a time, so the other days are still read.
                                int Day = int.Parse(Days[i].ToString());
                                switch (Day)
                                {
                                    case 0:
                                        DCS.CollectionPeriodIncludesSunday = true;
                                        break;
                                    case 1:
                                        DCS.CollectionPeriodIncludesMonday = true;
                                        break;
                                    case 2:
                                        DCS.CollectionPeriodIncludesTuesday = true;
                                        break;
                                    case 3:
                                        DCS.CollectionPeriodIncludesWednesday = true;
                                        break;
                                    case 4:
                                        DCS.CollectionPeriodIncludesThursday = true;
                                        break;
                                    case 5:
                                        DCS.CollectionPeriodIncludesFriday = true;
                                        break;
                                    case 6:
                                        DCS.CollectionPeriodIncludesSaturday = true;
                                        break;
                                }
                            }
                            catch (System.Exception exc)
                            {
                                Logger.LogLine("DataCollectionSetDBDataSource.LoadCollectionParameters could not parse "
                                                + CollectionPeriodParameters[0] + " " + exc.Message);
                            }
                        }
                        DCS.CollectionPeriodStartTimeHour = short.Parse(CollectionPeriodParameters[1]);
                        DCS.CollectionPeriodStartTimeMinute = short.Parse(CollectionPeriodParameters[2]);
                        DCS.CollectionPeriodSuspendTimeHour = short.Parse(CollectionPeriodParameters[3]);
                        DCS.CollectionPeriodSuspendTimeMinute = short.Parse(CollectionPeriodParameters[4]);
                    }
                }

                if (DRow["NT4Compatibility"] != System.DBNull.Value)
                {
                    DCS.NT4Compatibility = (short)DRow["NT4Compatibility"] > 0;
                }
                if (DRow["WriteBaseCounters"] != System.DBNull.Value)
                {
                    DCS.WriteBaseCounters = (short)DRow["WriteBaseCounters"] > 0;
                }
                if (DRow["SmfCompression"] != System.DBNull.Value)
                {
                    // These are substring tests on the upper-cased text, so one value such as
                    // "ON,SELF,DEL" can turn on all three flags.
                    if (((string)DRow["SmfCompression"]).ToUpper().Contains("ON"))
                    {
                        DCS.SmfCompression = true;
                    }
                    if (((string)DRow["SmfCompression"]).ToUpper().Contains("SELF"))
                    {
                        DCS.SmfCompressionSelfExtracting = true;
                    }
                    if (((string)DRow["SmfCompression"]).ToUpper().Contains("DEL"))
                    {
                        DCS.SmfCompressionAutoDelete = true;
                    }
                }

                if (((string)DRow["ReportRegistryInfo"]).Length > 0)
                {
                    DCS.ReportRegistryInfo = true;
                    char[] Delimiters = new char[2];
                    // Entries may be separated by either a NUL character or a comma. Empty pieces
                    // from separators next to each other are skipped.
                    Delimiters[0] = '\0';
                    Delimiters[1] = ',';
                    string[] Registry = ((string)DRow["ReportRegistryInfo"]).Split(Delimiters);
                    for (int i = 0; i < Registry.Length; i++)
                    {
                        if (Registry[i].Length > 0)
                        {
                            DCS.RegistryConfigurations.Add(new RegistryConfigurationKeyValue(Registry[i]));
                        }
                    }
                }

                if (DRow["CycleDataReadyDelay"] != System.DBNull.Value
                     && ((string)DRow["CycleDataReadyDelay"]).Length > 0)
                {
                    DCS.CycleDataReadyDelay = short.Parse((string)DRow["CycleDataReadyDelay"]);
                }

                if (DCS.IsMasterDataCollectionSet())
                {
                    MasterDataCollectionSet = DCS;
                }
                else
                {
                    DCSCollection.Add(DCS);
                }

            }
        }

        #endregion

        #region Load Filters

        /// <summary>
        /// This is not called by LoadCollectionSets, so the sets must already be loaded through the
        /// constructor before calling it. Any failure is logged and not thrown, so filters can end
        /// up partly loaded.
        /// </summary>
        public void LoadFilters( Hashtable FilterTemplatesById, Hashtable FilterTemplatesByName)
        {
            Logger.LogLine( "DataCollectionSetDBDataSource::LoadFilters");

            try
            {

            string sql = "";

            sql = "SELECT dcs.DataCollectionSetName,dcs.DCSID, " +
            " fi.DCSID, fi.FilterId, Status, " +
            "  fe.DCSID, fe.FilterId, SequenceId, Conjunction, Operator, ValueType, Value, CounterId, ObjectId, " +
            "  fp.FilterId, FilterName " +
            " FROM ((("
            + "DCSNames dcs INNER JOIN FilterItemProperties fi ON dcs.DCSID = fi.DCSID) "
            + "INNER JOIN FilterExpression fe ON fi.FilterId = fe.FilterId AND fi.DCSID = fe.DCSID) "
            + "INNER JOIN FilterProperties fp ON fp.FilterId = fe.FilterId) "
            + " ORDER BY dcs.DCSID, fi.FilterId, fe.SequenceId ";

            DataSet ds = new DataSet("Filters");

            OleDbConnection connection = new OleDbConnection(Connection);
            OleDbDataAdapter adapter = new OleDbDataAdapter(sql, connection);

            adapter.Fill(ds, "Filters");
            // Each call writes the result set with its schema to a file in the current working
            // directory, and overwrites the file from the previous call.
            ds.WriteXml("FiltersSchema.log", XmlWriteMode.WriteSchema);
            int PreviousFilterId = -1;
            DataCollectionSet PreviousDataCollectionSet = null;

            #region Filter Definition

            // Filters contain 1 or more criteria
            Filter theFilter = null;
            Filter theExtraFilter = null;
            DataRowCollection theDataRows = ds.Tables["Filters"].Rows;
            foreach (DataRow DRow in theDataRows)
            {
                try
                {
                    // This reads the column by its prefixed name "fi.FilterId". That only works if
                    // the provider names duplicate join columns this way. Otherwise it throws, and
                    // the row is skipped by the catch below.
                    int FilterId = (int)DRow["fi.FilterId"];
                    Logger.LogLine("Parsing DCS(" + DRow["dcs.DCSID"] + ") FilterID(" + FilterId + ") FilterExprId(" + DRow["SequenceId"] + ")");
                    DataCollectionSet theDataCollectionSet = null;
                    try
                    {
                        // This line throws if the DCS is not found
                        theDataCollectionSet =
                                DataCollectionSetCollection
                                .First(d => (d.DataCollectionSetName == (string)DRow["DataCollectionSetName"]));
                    }
                    catch (Exception exc)
                    {
                        Logger.LogLine( exc.Message);
                        continue;
                    }

                    // A new set starts a new Filter, even when it carries the same FilterId as
                    // the last filter of the set before it.
                    if (PreviousFilterId != FilterId || PreviousDataCollectionSet != theDataCollectionSet)
                    {
                        // Get the template or skip the row
                        AlertTemplate FilterTemplate = (AlertTemplate)FilterTemplatesById[FilterId];
                        if (FilterTemplate == null)
                        {
                            Logger.LogLine("Could not find Filter Template for Filter Id " + FilterId
                                + " named " + DRow["FilterName"]);
                            // When the template is missing, PreviousFilterId is not updated. The
                            // rows that follow for this filter try again and are skipped again, so
                            // none of them attach to the filter built before.
                            continue;
                        }

                        // EachFilter is pre-built from templates
                        theFilter = new Filter((string)DRow["FilterName"],
                                                ((short)DRow["Status"]) > 0,
                                                FilterTemplate,"");
                        Logger.LogLine("Added Filter(" + FilterId + ")" + theFilter.Name + " into dcs " + theDataCollectionSet.DataCollectionSetName);
                        theDataCollectionSet.Filters.Add(theFilter);
                        if (theFilter.Name == "Process Busy Threshold")
                        {
                            // Template id 37 is looked up directly to pair an include filter with
                            // each busy threshold filter.
                            AlertTemplate FilterTemplateExtra = (AlertTemplate)FilterTemplatesById[37];
                            if (FilterTemplateExtra == null)
                            {
                                // The busy threshold filter stays without its include filter, and
                                // PreviousFilterId is still updated below, so the next row of the
                                // same filter adds no second Process Busy Threshold filter.
                                Logger.LogLine("Could not find Process Include Template for Process Include Filter Id(37)");
                            }
                            else
                            {
                                // Create one Include filter for each of the activated templates
                                theExtraFilter = new Filter("Process Include", theFilter.Enabled,
                                                    FilterTemplateExtra, "");
                                theDataCollectionSet.Filters.Add(theExtraFilter);
                                Logger.LogLine("Added " + theExtraFilter.Name + " filter into dcs " + theDataCollectionSet.DataCollectionSetName);
                            }
                        }
                        PreviousFilterId = FilterId;
                        PreviousDataCollectionSet = theDataCollectionSet;
                    }
                    // EachFilter expression contains a .Name that is the name of the counter, and
                    // a .Value for the value of the counter
                    if (DRow["CounterId"] != System.DBNull.Value)
                    {
                        int CounterId = (int)DRow["CounterId"];
                    }
                    if (DRow["ObjectId"] != System.DBNull.Value)
                    {
                        int ObjectId = (int)DRow["ObjectId"];
                    }
                    if (DRow["Value"] != System.DBNull.Value && ((string)DRow["Value"]).Length > 0)
                    {
                        // There is a bug in the management pack that forced all existing process module activity
                        // filters to include the module "explorer.exe" also.
                        if ((string)DRow["FilterName"] == "Process Module Activity" &&
                            (string)DRow["Value"] == "230:784")
                        {
                            // Rows of a module activity filter that carry this exact value are
                            // dropped and never become parameters.
                            continue;
                        }
                        if ((string)DRow["FilterName"] == "Process Module Activity" &&
                            theFilter.Parameters.Count > 0 &&
                            (string)DRow["ValueType"] == "String"
                            && DRow["CounterId"] == System.DBNull.Value
                            && (int)DRow["ObjectId"] == 230)
                        {
                            // Since we allow multiple module names in this filter, we need to create a new filter
                            // if there is already a filter with parameters
                            theFilter = new Filter((string)DRow["FilterName"], ((short)DRow["Status"]) > 0,
                                                (AlertTemplate)FilterTemplatesByName["Process Module Activity"],"");
                            Logger.LogLine("Added Filter(" + FilterId + ")" + theFilter.Name + " into dcs " + theDataCollectionSet.DataCollectionSetName);
                            theDataCollectionSet.Filters.Add(theFilter);
                            PreviousFilterId = FilterId;
                        }
                        // Get the template or skip the row
                        AlertTemplate FilterTemplate = (AlertTemplate)FilterTemplatesById[FilterId];
                        if (FilterTemplate == null)
                        {
                            Logger.LogLine("Could not find Filter Template for Filter Id " + FilterId);
                            continue;
                        }
                        // Parameters are attached only when the template definition has "%"
                        // placeholders. For other templates the row's value is logged and dropped.
                        if (FilterTemplate.Definition.Contains("%"))
                        {
                            // Break the Value apart into individual parameters
                            string[] Params = ProcessParameters(DRow);
                            for (int i = 0; i < Params.Length; i++)
                            {
                                if (theFilter.Name == "Process Busy Threshold")
                                {
                                    if (theFilter.Parameters.Count == 0)
                                        theFilter.Parameters.Add(Params[i]);
                                    else
                                        theExtraFilter.Parameters.Add(Params[i]);
                                }
                                else
                                {
                                    theFilter.Parameters.Add(Params[i]);
                                }
                            }
                        }
                        else
                        {
                            Logger.LogLine("Since the template definition " + FilterTemplate.Name +
                                " does not have parameters in the template defintion so no need to add parameters.");
                        }

                        // Filters with more than one module use the "Process Module Activity By Name" template
                        if ((theFilter.TemplateName == "Process Module Activity")
                            && (theFilter.Parameters.Count > 1)
                            && (theFilter.TemplateName != "Process Module Activity By Name"))
                            theFilter.TemplateName = "Process Module Activity By Name";
                    }
                    Logger.LogLine("\tAdded Parameter for Filter(" + FilterId + ") Value " + DRow["ValueType"] + " " + DRow["Value"]);
                }
                catch (Exception exc)
                {
                    Logger.LogLine( exc.ToString());
                }
            }

            #endregion

            // Unlocalize the "All Modules" filters
            for (int i = 0; i < DataCollectionSetCollection.Count; i++)
            {
                DataCollectionSet dcs = DataCollectionSetCollection[i];
                if (dcs != null)
                {
                    for (int j = 0; j < dcs.Filters.Count; j++)
                    {
                        // Module activity filters are renamed after their first parameter. For
                        // example, parameter "All" gives the name "All Modules". The template name
                        // is not changed.
                        if (dcs.Filters[j].Name == "Process Module Activity"
                                && dcs.Filters[j].Parameters != null && dcs.Filters[j].Parameters.Count > 0)
                            dcs.Filters[j].Name = dcs.Filters[j].Parameters[0] + " Modules";

                    }
                }
            }

            }
            catch (Exception exc)
            {
                Logger.LogLine( exc.ToString());
            }
        }

        /// <summary>
        /// This returns one element for LIST values and one element for each comma token otherwise.
        /// For example, "a,b" gives ["a","b"].
        /// </summary>
        private string[] ProcessParameters(DataRow DRow)
        {
            string[] Params = null;
            if ((DRow["ValueType"] != DBNull.Value) && ((string)DRow["ValueType"]).ToUpper() == "LIST")
            {
                // We have to condense the two strings into one and set the Parameters that way. Process Module Process
                // List filters were created that way.
                string P = "";
                string[] Split = ((string)DRow["Value"]).Split(',');
                for (int i = 0; i < Split.Length; i++)
                {
                    try
                    {
                        // Numeric tokens stay as they are. Any other token is wrapped in double
                        // quotes unless it already starts with one, and the exception is logged.
                        // For example, LIST "12,abc" becomes the single parameter 12,"abc". An
                        // empty token makes the index throw, which escapes to LoadFilters' row
                        // catch.
                        int.Parse(Split[i]);
                        if (P.Length > 0) P += ',';
                        P += Split[i];
                    }
                    catch (FormatException exc)
                    {
                        if (P.Length > 0) P += ',';
                        if (Split[i][0] != '"') P += '"';
                        P += Split[i];
                        if (Split[i][0] != '"') P += '"';
                        Logger.LogLine("ProcessParameter " + DRow.ToString() + " throws " + exc.Message);
                    }
                }
                Params = new string[1];
                Params[0] = P;
            }
            else
            {
                Params = ((string)DRow["Value"]).Split(',');
            }
            return Params;
        }

        #endregion

        #region Load Data CollectionSet Performance Data

        private void LoadDataCollectionSetPerformanceCounters(DataCollectionSets DCSCollection, RetiredObjects RetiredObjects)
        {

            Logger.LogLine("DataCollectionSetOleDBDataSource::LoadDataCollectionSetPerformanceCounters");

            string sql = "SELECT dcs.DataCollectionSetName,  " +
                    " dcs.UserName, o.ObjectName, o.ObjectId, " +
                    " c.CounterName, c.CounterId " +
                    " FROM (((DCSNames dcs " +
                    " INNER JOIN DCSDefinition def ON dcs.DCSID = def.DCSID)  " +
                    " INNER JOIN Objects o ON o.ObjectId = def.ObjectId) " +
                    " INNER JOIN Counters c ON c.CounterId = def.CounterId) " +
                    " ORDER BY dcs.DataCollectionSetName, o.ObjectName, c.CounterName";

            DataSet ds = new DataSet("Counters");

            OleDbConnection connection = new OleDbConnection(Connection);
            OleDbDataAdapter adapter = new OleDbDataAdapter(sql, connection);

            adapter.Fill(ds, "Counters");
            ds.WriteXml("CountersSchema.log", XmlWriteMode.WriteSchema);

            DataCollectionSet theDataCollectionSet = null;
            PerformanceObject thePerfObject = null;
            PerformanceCounter thePerfCounter = null;

            // there will be multiple entries returned for the same counter, but with
            // different values so the results must be flatted with respect to the
            // performance counters
            string PrevCounter = "";
            string PrevObject = "";
            string PrevDCSName = "";
            string CurrentDataCollectionSetName = "";
            string CurrentCounterName = "";
            string CurrentObjectName = "";

            DataRowCollection theDataRows = ds.Tables["Counters"].Rows;

            foreach (DataRow DRow in theDataRows)
            {
                CurrentDataCollectionSetName = (string)DRow["DataCollectionSetName"];
                if (PrevDCSName != CurrentDataCollectionSetName)
                {
                    // Moved to new DCS, establish the DataColletionSet pointer
                    if (CurrentDataCollectionSetName == "Master Collection Set")
                    {
                        // The master set is kept apart from DCSCollection, as
                        // LoadCollectionParameters shows, so it has to be looked up by name here
                        // rather than searched in the collection.
                        theDataCollectionSet = MasterDataCollectionSet;
                    }
                    else
                    {
                        try
                        {
                            theDataCollectionSet = DCSCollection.First(d => (d.DataCollectionSetName == CurrentDataCollectionSetName));
                        }
                        catch (Exception exc)
                        {
                            Logger.LogLine("DataCollectionSetOleDBDataSource::LoadDataCollectionSetPerformanceCounters Could not find the DCS " + CurrentDataCollectionSetName + " to add objects.\r\n" + exc.Message);
                            // If the set is unknown, the row is skipped before PrevDCSName
                            // changes. Every following row of that set then searches again and is
                            // skipped again, so none of its objects land in the previous set.
                            continue;
                        }
                    }
                }
                CurrentObjectName = ((string)DRow["ObjectName"]).Trim();

                // Retired objects are dropped before the name fixup, so they are matched on the
                // raw trimmed name that was stored.
                if (this.RetiredObjects != null && this.RetiredObjects.HasObject(CurrentObjectName))
                    continue;

                // SQL OLEDB has an opps when reading titleindexes higher than 32767. These are 43212 for example.
                // Mixing libraries causes the problems so the counter name fetch was moved into the legacy dll where
                // both dcs and counter tables must be read with sql and the result sets are mixed.
                // These are fetched by 32 bit ADO.NET managed code from the SQL CE.

                // Case 420936 - Legacy PerfMon objects returned the base64 encode hashed object names append with
                // "." instead of "_". Fix this before using it.
                // Note this whole data source is a temporay brigde until this data file format becomes XML.
                Utils.FixupLegacyObjectName(ref CurrentObjectName);

                // The query orders rows by set, object and counter, so a new PerformanceObject is
                // made when the set or the trimmed object name changes from the last row. Rows that
                // repeat the same object and counter are folded into a single object and counter,
                // which gives one entry per counter.
                if (PrevDCSName != CurrentDataCollectionSetName || PrevObject != CurrentObjectName)
                {
                    thePerfObject = new PerformanceObject(CurrentObjectName);
                    theDataCollectionSet.Objects.Add(thePerfObject);
                    // A new object starts a new counter, even one named as the last row's counter.
                    PrevCounter = null;
                }
                CurrentCounterName = ((string)DRow["CounterName"]).Trim();
                if (PrevCounter != CurrentCounterName)
                {
                    thePerfCounter = new PerformanceCounter(CurrentCounterName);
                    thePerfObject.Counters.Add(thePerfCounter);
                }
                // The Prev values are set only at the end of a row that was kept. When a row is
                // skipped for an unknown set or a retired object, the next row is still compared
                // with the last row that was kept.
                PrevDCSName = theDataCollectionSet.DataCollectionSetName;
                PrevCounter = thePerfCounter.Name;
                PrevObject = thePerfObject.Name;
            }
        }

        #endregion

        #region Server Names

        public void LoadServerNames(DataCollectionSets DCSCollection)
        {
            Logger.LogLine("DataCollectionSetOleDBDataSource::LoadServerNames");

            string sql = "SELECT s.ServerName, s.ServiceVersion, d.DataCollectionSetName" +
                    " FROM ServerNames s, DCSNames d where s.DCSID = d.DCSID";

            DataSet ds = new DataSet("ServerNames");

            OleDbConnection connection = new OleDbConnection(Connection);

            OleDbDataAdapter adapter = new OleDbDataAdapter(sql, connection);
            adapter.Fill(ds, "ServerNames");
            ds.WriteXml("ServerNameSchema.log", XmlWriteMode.WriteSchema);

            string CurrentDataCollectionSetName = "";
            DataRowCollection theDataRows = ds.Tables["ServerNames"].Rows;
            foreach (DataRow DRow in theDataRows)
            {
                CurrentDataCollectionSetName = (string)DRow["DataCollectionSetName"];
                DataCollectionSet theDataCollectionSet = null;
                // Server rows come from an implicit join and have no ordering, so each row looks
                // up its set separately. A master row met before the master set is loaded would
                // make the Add below throw, because the set would be null.
                if (CurrentDataCollectionSetName == "Master Collection Set")
                {
                    theDataCollectionSet = MasterDataCollectionSet;
                }
                else
                {
                    try
                    {
                        theDataCollectionSet = DCSCollection.First(d => d.DataCollectionSetName == CurrentDataCollectionSetName);
                    }
                    catch (Exception exc)
                    {
                        Logger.LogLine("Could not find DCS " + CurrentDataCollectionSetName + " to add server name "
                            + (string)DRow["ServerName"] + " to list of deployed servers.\r\n\t" + exc.Message);
                        continue;
                    }
                }
                // Add the server node for this DCS. Only used for Milestone 6
                theDataCollectionSet.DeployedMachines.Add(new Node((string)DRow["ServerName"],
                    (string)DRow["ServiceVersion"]));
            }
        }

        #endregion

    }

}
