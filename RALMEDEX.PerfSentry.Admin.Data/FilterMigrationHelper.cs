/*
 * Builds a fixed catalog of filter templates, each holding a name and an expression string, and a
 * list of available filters that each point at one of those templates by name, then merges those
 * filters into data collection sets. The constructor fills the templates first and the filters
 * second, because each filter looks up its template in FilterTemplatesByName. The resulting public
 * fields are plain mutable collections, open to any caller. AddMissingAvailableFilters walks each
 * data collection set, appends every available filter whose name the set lacks, and traces the
 * set's own filters that have no match in the catalog.
 */
using System;
using System.Collections;
using System.Diagnostics;

using RALMEDEX.Common.DataCollectionSet;

namespace RALMEDEX.PerfSentry.Admin.Data
{
    /// <summary>
    /// This class provides a collection of the filters we have to put in all data collection sets. It also provides
    /// access to them as seperate filters, and as templates. The idea is that we have a number fo filter templates. 
    /// We see if we have each of the templates available. 
    /// </summary>
    public class FilterMigrationHelper
    {
        public ObservableAlertTemplates DefaultFilterTemplates = new ObservableAlertTemplates();
        /// <summary>
        /// Names here match template names one for one, and AddMissingAvailableFilters compares on
        /// these names only, not on template or parameter values.
        /// </summary>
        public Filters AvailableFilters = new Filters();

        /// <summary>
        /// Keys are the int ids given to AddFilterTemplate and are not contiguous (there is no 6,
        /// 10, 15 or 16), so the Hashtable indexer returns null for such an id instead of throwing.
        /// </summary>
        public Hashtable FilterTemplatesById = new Hashtable ();
        /// <summary>
        /// A name missing here makes the indexer return null and the 'as AlertTemplate' cast pass
        /// null on, so a misspelled name in InitializeAvailableFilters gives a filter with no
        /// template and no exception.
        /// </summary>
        public Hashtable FilterTemplatesByName = new Hashtable();

        /// <summary>
        /// Adds every available filter that is missing to each data collection set, and traces filters
        /// in a data collection set that are not in the available filters.
        /// </summary>
        public void AddMissingAvailableFilters (DataCollectionSets DCSCollection)
        {
            bool found = false;

            // Go through the DCSCollection
            for (int i = 0; i < DCSCollection.Count; i++)
            {
                // Traced once per set before any filter is added, so the log groups the added
                // filters under their set name.
                Trace.WriteLine("FilterMigrationHelper.AddMissingAvailableFilters " + DCSCollection[i].DataCollectionSetName + " adding default filters ");
                // Go through the AvailableFilters
                for (int j = 0; j < AvailableFilters.Count; j++)
                {
                    // Reset before each search so a match for the previous available filter does
                    // not hide a missing one.
                    found = false;
                    // Go through the DataCollectionSet set
                    for (int k = 0; k < DCSCollection[i].Filters.Count; k++)
                    {
                        // Exact, case-sensitive string comparison; a set holding "process include"
                        // would still get "Process Include" added. The search is linear, so total
                        // work is sets times available filters times the set's filters.
                        if (DCSCollection[i].Filters[k].Name == AvailableFilters[j].Name)
                        {
                            found = true;
                            break;
                        }
                    }

                    // If we don't find the filter in the DataCollectionSet, add it to the DataCollectionSet
                    if (!found)
                    {
                        // A new Filter is built from the catalog entry rather than adding the
                        // catalog instance, and then appended to the end of the set's list.
                        Filter fltr = new Filter(AvailableFilters[j]);
                       
                        DCSCollection[i].Filters.Add(fltr);
                        // The count rises by one per added filter; a set that starts with 2
                        // unrelated filters ends with 2 plus the 29 available filters.
                        Trace.WriteLine("\tAdded Filter " + fltr.Name + " now " + DCSCollection[i].Filters.Count);
                    }
                }

                // Check to see if we have any filters in a data collection set that aren't in the available Filters
                for (int j = 0; j < DCSCollection[i].Filters.Count; j++)
                {
                    // This pass runs after the additions, so every filter just added finds its
                    // match and only names the set already held can be reported.
                    found = false;
                    for (int k = 0; k < AvailableFilters.Count; k++)
                    {
                        if (DCSCollection[i].Filters[j].Name == AvailableFilters[k].Name)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        // Unmatched filters are only traced; nothing is removed from the set.
                        Trace.WriteLine("\t\tFilter " + DCSCollection[i].Filters[j].Name + " in DCS but not in available Filters");
                    }
                }
            }
        }
        /// <summary>
        /// This function initializes the available filters in a Filter Migration helper class
        /// </summary>
        private void InitializeAvailableFilters()
        {
            // Each available filter is more or less a filter template
            AvailableFilters.Add(new Filter ("Process Busy Threshold",                  true, FilterTemplatesByName["Process Busy Threshold"] as AlertTemplate,"1,dmperfss svchost" ));
            // Empty parameter string; the "Thread State Ready" template compares against the
            // literal 0 and has no %1 placeholder.
            AvailableFilters.Add(new Filter ("Thread State Ready",                      true, FilterTemplatesByName["Thread State Ready"] as AlertTemplate,"" ));
            AvailableFilters.Add(new Filter ("Thread Wait State Reason",                     true, FilterTemplatesByName["Thread Wait State Reason"] as AlertTemplate,"" ));
            // Its template uses >= rather than >, and this filter passes "100" as its parameter
            // string.
            AvailableFilters.Add (new Filter("Process Busy Threshold Threads",          false, FilterTemplatesByName["Process Busy Threshold Threads"] as AlertTemplate,"100" ));

            // The "Suppress Idle Process" template definition is an empty string, so this filter
            // carries a name and flag but no expression text.
            AvailableFilters.Add (new Filter("Suppress Idle Process",                   true, FilterTemplatesByName["Suppress Idle Process"] as AlertTemplate,"" ));
            AvailableFilters.Add(new Filter ("SQLServer-Users Activity",                false, FilterTemplatesByName["SQLServer-Users Activity"] as AlertTemplate,"" ));

            // The Working Set template multiplies %1 by 1048576 itself, so a value of 30 in that
            // place compares Working Set against 31457280.
            AvailableFilters.Add (new Filter("Process Working Set Threshold",           true, FilterTemplatesByName["Process Working Set Threshold"] as AlertTemplate,"30" ));

            AvailableFilters.Add (new Filter("Physical Disk Transfer Threshold",        false, FilterTemplatesByName["Physical Disk Transfer Threshold"] as AlertTemplate,"0" ));
            AvailableFilters.Add (new Filter("Logical Disk Transfer Threshold",         false, FilterTemplatesByName["Logical Disk Transfer Threshold"] as AlertTemplate,"0" ));

            // With "0" in the %1 place the template's comparison becomes Page File Bytes > (0 *
            // 1048576), that is greater than 0.
            AvailableFilters.Add (new Filter("Process Private Bytes Threshold",        true, FilterTemplatesByName["Process Private Bytes Threshold"] as AlertTemplate,"0" ));

            AvailableFilters.Add (new Filter("Web Service Get Requests Threshold",     false, FilterTemplatesByName["Web Service Get Requests Threshold"] as AlertTemplate,"0" ));
            AvailableFilters.Add (new Filter("Web Service Bytes Received Threshold",   false, FilterTemplatesByName["Web Service Bytes Received Threshold"] as AlertTemplate,"0" ));

            // Each SQLServer filter is followed by its MSSQL counterpart, and each refers to the
            // template of exactly the same name.
            AvailableFilters.Add (new Filter("SQLServer Database Transaction Threshold", false, FilterTemplatesByName["SQLServer Database Transaction Threshold"] as AlertTemplate,"0" ));
            AvailableFilters.Add (new Filter("MSSQL Database Transaction Threshold", false, FilterTemplatesByName["MSSQL Database Transaction Threshold"] as AlertTemplate,"0" ));
            AvailableFilters.Add (new Filter("SQLServer Statistics Threshold", false, FilterTemplatesByName["SQLServer Statistics Threshold"] as AlertTemplate,"0" ));
            AvailableFilters.Add (new Filter("MSSQL Statistics Threshold", false, FilterTemplatesByName["MSSQL Statistics Threshold"] as AlertTemplate,"0" ));
            AvailableFilters.Add (new Filter("SQLServer Buffer Manager Threshold", false, FilterTemplatesByName["SQLServer Buffer Manager Threshold"] as AlertTemplate,"0" ));
            AvailableFilters.Add (new Filter("MSSQL Buffer Manager Threshold", false, FilterTemplatesByName["MSSQL Buffer Manager Threshold"] as AlertTemplate,"0" ));
            AvailableFilters.Add (new Filter("SQLServer Cache Manager Threshold", false, FilterTemplatesByName["SQLServer Cache Manager Threshold"] as AlertTemplate,"0" ));
            AvailableFilters.Add (new Filter("MSSQL Cache Manager Threshold", false, FilterTemplatesByName["MSSQL Cache Manager Threshold"] as AlertTemplate,"0" ));
            AvailableFilters.Add (new Filter("SQLServer Locks Threshold", false, FilterTemplatesByName["SQLServer Locks Threshold"] as AlertTemplate,"0" ));
            AvailableFilters.Add (new Filter("MSSQL Locks Threshold", false, FilterTemplatesByName["MSSQL Locks Threshold"] as AlertTemplate,"0" ));
            AvailableFilters.Add (new Filter("SQLServer Buffer Partition Threshold", false, FilterTemplatesByName["SQLServer Buffer Partition Threshold"] as AlertTemplate,"0" ));
            AvailableFilters.Add (new Filter("MSSQL Buffer Partition Threshold", false, FilterTemplatesByName["MSSQL Buffer Partition Threshold"] as AlertTemplate,"0" ));
            AvailableFilters.Add (new Filter("SQLServer User Settable Threshold", false, FilterTemplatesByName["SQLServer User Settable Threshold"] as AlertTemplate,"0" ));
            AvailableFilters.Add (new Filter("MSSQL User Settable Threshold", false, FilterTemplatesByName["MSSQL User Settable Threshold"] as AlertTemplate,"0" ));

            AvailableFilters.Add (new Filter("Print Queue Bytes Printed Threshold", false, FilterTemplatesByName["Print Queue Bytes Printed Threshold"] as AlertTemplate,"0" ));
            AvailableFilters.Add (new Filter("Network Interface Bytes Total Threshold", false, FilterTemplatesByName["Network Interface Bytes Total Threshold"] as AlertTemplate,"0" ));

            // Its template puts %1 inside IN (...), and this filter's parameter string is the
            // space-separated text "dmperfss svchost".
            AvailableFilters.Add(new Filter("Process Include",                   false, FilterTemplatesByName["Process Include"] as AlertTemplate, "dmperfss svchost"));
        }

        /// <summary>
        /// This function initializes the default filter templates in a Filter Migration helper class
        /// </summary>
        private void InitializeFilterTemplates()
        {
            // Definitions are stored as plain text; this class never parses them or substitutes %1
            // or %2. Each has the form of a condition in parentheses followed by one or more
            // OUT(...) clauses naming counter objects.
            AddFilterTemplate(1, "Process Busy Threshold",              "(\"Process\":\"% Processor Time\" > %1) OUT(\"Process\")");
            AddFilterTemplate(2, "Thread State Ready",                  "(\"Process\":\"ThreadReadyState\" > 0) OUT(\"Process\")");
            // Joins Thread and Process rows on equal "ID Process" values and lists an OUT clause
            // for each of the two objects.
            AddFilterTemplate(3, "Thread Wait State Reason",            "(\"Thread\":\"Thread State\" = 5 AND \"Thread\":\"Thread Wait Reason\" IN (1,2,3,8,9,10,18,19,30) AND \"Process\":\"ID Process\" = \"Thread\":\"ID Process\") OUT(\"Thread\") OUT(\"Process\")");

            //Stay with this one cos threads are rare.
            AddFilterTemplate(4, "Process Busy Threshold Threads",      "(\"Process\":\"% Processor Time\" >= %1 AND \"Process\":\"ID Process\" = \"Thread\":\"ID Process\") OUT(\"Thread\") OUT(\"Process\")");

            // Ids 5, 7, 8 and 9 get empty definitions; of these only 5 and 7 are referenced by an
            // available filter.
            AddFilterTemplate(5, "Suppress Idle Process",               "");
            // Removed 6 to keep the numbers in sync with 4.0 
            AddFilterTemplate(7, "SQLServer-Users Activity",            "");
            // No available filter refers to this template or to "Suppress Idle User", "Process
            // Module Activity" or "Process Module Activity By Name", so they exist only in the
            // template collections.
            AddFilterTemplate(8, "User Busy Threshold",                 "");
            AddFilterTemplate(9, "Suppress Idle User",                  "");

            AddFilterTemplate(11,"Process Working Set Threshold",       "(\"Process\":\"Working Set\" > (%1 * 1048576)) OUT(\"Process\")");
            AddFilterTemplate(12,"Process Module Activity",             "(\"Process\".InstanceName = \"%1\" AND \"Module\":\"ID Process\" = \"Process\":\"ID Process\") OUT(\"Module\") OUT(\"Process\")");
            // The only template with two placeholders, %1 and %2. The C# literal "\\" stores a
            // single backslash in the definition text.
            AddFilterTemplate(36,"Process Module Activity By Name",     "(\"Process\".InstanceName = \"%1\" AND \"Module\".InstanceName.SubSeg(\\,-1,1) IN (%2) AND \"Module\":\"ID Process\" = \"Process\":\"ID Process\") OUT(\"Module\") OUT(\"Process\")");

            AddFilterTemplate(13,"Physical Disk Transfer Threshold",    "(\"PhysicalDisk\":\"Disk Transfers/sec\" > %1) OUT(\"PhysicalDisk\")");
            AddFilterTemplate(14,"Logical Disk Transfer Threshold",     "(\"LogicalDisk\":\"Disk Transfers/sec\" > %1) OUT(\"LogicalDisk\")");

            AddFilterTemplate(17,"Process Private Bytes Threshold",     "(\"Process\":\"Page File Bytes\" > (%1 * 1048576)) OUT(\"Process\")");

            AddFilterTemplate(18,"Web Service Get Requests Threshold",    "(\"Web Service\":\"Get Requests/sec\" > %1) OUT(\"Web Service\")");
            AddFilterTemplate(19,"Web Service Bytes Received Threshold",  "(\"Web Service\":\"Bytes Received/sec\" > %1) OUT(\"Web Service\")");

            AddFilterTemplate(20,"SQLServer Database Transaction Threshold",    "(\"SQLServer:Databases\":\"Transactions/sec\" > %1) OUT(\"SQLServer:Databases\")");
            // The MSSQL templates match their SQLServer counterparts except that the object name
            // begins with "MSSQL$*" instead of "SQLServer".
            AddFilterTemplate(21,"MSSQL Database Transaction Threshold",        "(\"MSSQL$*:Databases\":\"Transactions/sec\" > %1) OUT(\"MSSQL$*:Databases\")");
            AddFilterTemplate(22,"SQLServer Statistics Threshold",              "(\"SQLServer:SQL Statistics\":\"SQL Compilations/sec\" > %1) OUT(\"SQLServer:SQL Statistics\")");
            AddFilterTemplate(23,"MSSQL Statistics Threshold",                  "(\"MSSQL$*:SQL Statistics\":\"SQL Compilations/sec\" > %1) OUT(\"MSSQL$*:SQL Statistics\")");
            // %1 appears three times, so one threshold value applies to all three Buffer Manager
            // counters.
            AddFilterTemplate(24,"SQLServer Buffer Manager Threshold",          "(\"SQLServer:Buffer Manager\":\"Page lookups/sec\" > %1 OR \"SQLServer:Buffer Manager\":\"Page Reads/sec\" > %1 OR \"SQLServer:Buffer Manager\":\"Page Writes/sec\" > %1) OUT(\"SQLServer:Buffer Manager\")");
            AddFilterTemplate(25,"MSSQL Buffer Manager Threshold",              "(\"MSSQL$*:Buffer Manager\":\"Page lookups/sec\" > %1 OR \"MSSQL$*:Buffer Manager\":\"Page Reads/sec\" > %1 OR \"MSSQL$*:Buffer Manager\":\"Page Writes/sec\" > %1) OUT(\"MSSQL$*:Buffer Manager\")");
            AddFilterTemplate(26,"SQLServer Cache Manager Threshold",           "(\"SQLServer:Cache Manager\":\"Cache Use Counts/sec\" > %1) OUT(\"SQLServer:Cache Manager\")");
            AddFilterTemplate(27,"MSSQL Cache Manager Threshold",               "(\"MSSQL$*:Cache Manager\":\"Cache Use Counts/sec\" > %1) OUT(\"MSSQL$*:Cache Manager\")");
            AddFilterTemplate(28,"SQLServer Locks Threshold",                   "(\"SQLServer:Locks\":\"Lock Requests/sec\" > %1) OUT(\"SQLServer:Locks\")");
            AddFilterTemplate(29,"MSSQL Locks Threshold",                       "(\"MSSQL$*:Locks\":\"Lock Requests/sec\" > %1) OUT(\"MSSQL$*:Locks\")");
            AddFilterTemplate(30,"SQLServer Buffer Partition Threshold",        "(\"SQLServer:Buffer Partition\":\"Free list requests/sec\" > %1) OUT(\"SQLServer:Buffer Partition\")");
            AddFilterTemplate(31,"MSSQL Buffer Partition Threshold",            "(\"MSSQL$*:Buffer Partition\":\"Free list requests/sec\" > %1) OUT(\"MSSQL$*:Buffer Partition\")");
            AddFilterTemplate(32,"SQLServer User Settable Threshold",           "(\"SQLServer:User Settable\":\"Query\" > %1) OUT(\"SQLServer:User Settable\")");
            AddFilterTemplate(33,"MSSQL User Settable Threshold",               "(\"MSSQL$*:User Settable\":\"Query\" > %1) OUT(\"MSSQL$*:User Settable\")");


            AddFilterTemplate(34,"Print Queue Bytes Printed Threshold",            "(\"Print Queue\":\"Bytes Printed/sec\" > %1) OUT(\"Print Queue\")");
            AddFilterTemplate(35,"Network Interface Bytes Total Threshold",        "(\"Network Interface\":\"Bytes Total/sec\" > %1) OUT(\"Network Interface\")");

            // Id 37 is the highest; ids are assigned out of order, with 36 added next to 12.
            AddFilterTemplate(37, "Process Include", "(\"Process\".InstanceName IN (%1)) OUT(\"Process\")");
        }

        /// <summary>
        /// Creates a filer template add it to the FilterTemplatesById/FilterTemplatesByName lists, and to the default
        ///     filter template list. Requires the correct Id of the filter template, name of the filter template,
        ///     and definition of the filter template.
        /// </summary>
        private void AddFilterTemplate (int Id, string Name, string Definition)
        {
            // One instance is stored in all three collections, so a change made through one lookup
            // is seen through the others.
            AlertTemplate at = new AlertTemplate(Name, Definition);

            // Hashtable.Add throws ArgumentException on a duplicate key, so reusing an id here, or
            // a name on the next line, makes the constructor throw.
            FilterTemplatesById.Add(Id, at);
            FilterTemplatesByName.Add(Name, at);
            // DefaultFilterTemplates keeps call order, which the two hashtables do not guarantee.
            DefaultFilterTemplates.Add(at);
        }

        public FilterMigrationHelper ()
        {
            // Must run before InitializeAvailableFilters; in the reverse order
            // FilterTemplatesByName would be empty and every available filter would get a null
            // template.
            InitializeFilterTemplates();
            // After this call AvailableFilters holds one filter per name listed there, ready for
            // AddMissingAvailableFilters.
            InitializeAvailableFilters();
        }
    }
}
