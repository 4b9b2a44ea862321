/*
 * Converts the legacy Access database of data collection sets, plus an optional alert
 * configuration file, into data collection set files. The export reads an optional list of retired
 * objects and loads the sets and filters from the database. It then overrides their filter
 * templates, copies the configured alerts into each set and appends the master set. Finally it
 * records the deployed servers in the SQL CE database and writes the XML files. MigrationHelper is
 * read during the export, so its template maps and defaults must be ready before ExportDBToDCSx is
 * called. Failures are logged instead of thrown, and the outcome is reported only through the
 * boolean result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlServerCe;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using RALMEDEX.Common.DataCollectionSet;
using RALMEDEX.Common.Utils;


namespace RALMEDEX.PerfSentry.Admin.Data
{
    public class DCSExporter
    {
        /// <summary>
        /// Migration Helper class allows for application to specify filter templates so 
        /// that the mdb can be upgraded to 3.5 dcs with out the standard template to 
        /// filter mapping failing.
        /// </summary>
        public FilterMigrationHelper MigrationHelper;
        /// <summary>
        /// Class constructor
        /// </summary>
        public DCSExporter()
        {
            // The field is public, so a caller can adjust or replace the helper between
            // construction and ExportDBToDCSx.
            MigrationHelper = new FilterMigrationHelper();
        }
        /// <summary>
        /// Upgrades all the DCS data in the MDB to a signle DCS with the following criteria:
        ///     the primary sqlce db is updated with the assignments
        ///     the Master DCS has all counters included.
        ///     each alert is found and is added to every DCS which is currently deployed
        ///     every DCS is exported to an XML file with the same base name as it is in the mdb
        /// Returns true if successful.
        /// </summary>
        public bool ExportDBToDCSx(String SqlCeConnString, String ServiceVersion, Boolean EnableAlerts, String InputPath, String OutputPath)
        {
            Logger.LogLine("Exporting DCSx...");
            bool retval = false;
            // Starts empty so that a missing or unreadable RetiredObjects.xml still lets the
            // export continue with nothing retired.
            RetiredObjects retiredObjects = new RetiredObjects();
            try
            {
                //tolerate a missing or improperly formatted file
                XmlSerializer reader;
                try
                {
                    reader = new XmlSerializer(typeof(RetiredObjects));
                    // The relative path is resolved against the process's current directory, not
                    // against InputPath.
                    System.IO.TextReader file = new System.IO.StreamReader("RetiredObjects.xml");
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // With DTDs prohibited and no resolver, a file containing a DTD fails to
                    // parse. The general catch below logs that failure, and retiredObjects stays
                    // empty because the assignment never ran.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    XmlReader xmlReader = XmlReader.Create(file, settings);
                    try
                    {
                        retiredObjects = (RetiredObjects) reader.Deserialize(xmlReader);
                    }
                    finally
                    {
                        // Closed also when Deserialize throws.
                        file.Close();
                    }
                }
                catch (System.IO.FileNotFoundException fnf)
                {
                    Logger.LogLine("Could not find the RetiredObjects.xml file so no objects will be retired\r\n:\t" + fnf.Message);
                }
                catch (System.Exception ex)
                {
                    Logger.LogLine("Could not read the RetiredObjects.xml file so no objects will be retired\r\n:\t" + ex.Message);
                }

                String connstring = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=Performance SeNTry.MDB";
                // Example: InputPath "D:\Legacy" gives Data Source=D:\Legacy\Performance
                // SeNTry.MDB. An empty InputPath leaves the bare file name in the connection
                // string.
                if (InputPath != "")
                {
                    connstring = connstring.Replace("Performance SeNTry.MDB", InputPath + "\\Performance SeNTry.MDB");
                }

                DataCollectionSetOleDBDataSource oleDbDataSource = new DataCollectionSetOleDBDataSource(connstring,retiredObjects,true);

                DataCollectionSets dcss = oleDbDataSource.DataCollectionSetCollection;

                // Filters are loaded through the helper's id and name maps, so the helper has to
                // be configured before this call.
                oleDbDataSource.LoadFilters(this.MigrationHelper.FilterTemplatesById, this.MigrationHelper.FilterTemplatesByName);


                // This runs before the master set is appended, so the master set keeps its own
                // filter templates and is also not passed to AddMissingAvailableFilters.
                for (int i = 0; i < dcss.Count; i++)
                {
                    //Override the filter templates because many of the templates (those defined by Formats) will 
                    //not be mapped properly from 3.0 to 3.5 without explanation.
                    dcss[i].FilterTemplates = this.MigrationHelper.DefaultFilterTemplates; 
                }
                


                this.MigrationHelper.AddMissingAvailableFilters(dcss);

                
                //Now Upgrade the alerts
                AlertFileXMLDataSource alertsDS = new AlertFileXMLDataSource(InputPath,"RALMEDEXAlertsConfig.xml");
                // Only the first matching file is used. Because the pattern is an exact file name
                // with no wildcards, there is at most one match.
                if (alertsDS.AlertFiles.Count > 0)
                {
                    AlertFile af = alertsDS.AlertFiles[0];

                    //Backfill alert severity code for backwards compatibility with the .NET release.
                    Int32 versionnumeric = 0;
                    try
                    {
                        if (af.Version != null)
                        {
                            // Example: Version "2" parses to 2 and skips the legacy severity remap
                            // below. A null Version, or one that fails to parse such as "1.0",
                            // leaves 0, and the file is treated as legacy.
                            versionnumeric = int.Parse(af.Version);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogLine("Error when converting Version to numeric value" + ex.Message);
                    }

                    // Each stored severity is reread as a legacy code and mapped to the current
                    // enum. Any code other than the three known ones becomes Warning.
                    if (versionnumeric < 1)
                    {
                        for (int i = 0; i < af.Alerts.Count; i++)
                        {
                            Alert alert = af.Alerts[i];
                            Alert.LegacySeverityType ls = (Alert.LegacySeverityType)alert.Severity;
                            switch (ls)
                            {
                                case Alert.LegacySeverityType.SevInfo:
                                    alert.Severity = Alert.SeverityType.Information;
                                    break;
                                case Alert.LegacySeverityType.SevError:
                                    alert.Severity = Alert.SeverityType.Error;
                                    break;
                                case Alert.LegacySeverityType.SevWarning:
                                    alert.Severity = Alert.SeverityType.Warning;
                                    break;
                                default:
                                    alert.Severity = Alert.SeverityType.Warning;
                                    break;
                            }
                        }
                    }
                    //Backfill for alert recipient
                    foreach (AlertRecipient recipient in af.AlertRecipients)
                    {
                        // Only the first notification named ALL is converted for each recipient.
                        // It sets NotifyAllAlerts, turns its severities into the per-severity
                        // flags, and is then removed. The break is needed because the removal
                        // shifts the following entries down one index.
                        for (int i = 0; i < recipient.AlertNotifications.Count; i++)
                        {
                            if (recipient.AlertNotifications[i].Name == "ALL")
                            {
                                recipient.NotifyAllAlerts = true;
                                if (versionnumeric < 1)
                                {
                                    if (recipient.AlertNotifications[i].AlertSeverities.Contains(Alert.SeverityType.Warning))
                                    {
                                        recipient.NotifyAllErrors = true;
                                    }
                                    if (recipient.AlertNotifications[i].AlertSeverities.Contains((Alert.SeverityType)Alert.LegacySeverityType.SevInfo))
                                    {
                                        recipient.NotifyAllInfo = true;
                                    }
                                    if (recipient.AlertNotifications[i].AlertSeverities.Contains(Alert.SeverityType.Error))
                                    {
                                        recipient.NotifyAllWarnings = true;
                                    }
                                }
                                else
                                {
                                    if (recipient.AlertNotifications[i].AlertSeverities.Contains(Alert.SeverityType.Error))
                                    {
                                        recipient.NotifyAllErrors = true;
                                    }
                                    if (recipient.AlertNotifications[i].AlertSeverities.Contains(Alert.SeverityType.Information))
                                    {
                                        recipient.NotifyAllInfo = true;
                                    }
                                    if (recipient.AlertNotifications[i].AlertSeverities.Contains(Alert.SeverityType.Warning))
                                    {
                                        recipient.NotifyAllWarnings = true;
                                    }
                                }
                                recipient.AlertNotifications.Remove(recipient.AlertNotifications[i]);
                                break;
                            }
                        }
                    }

                    // Recipients, SMTP settings and templates are assigned straight from the alert
                    // file. Each set gets a new Alerts collection filled with its own Alert
                    // copies, so enabling an alert in one set does not change another set.
                    for (int i = 0; i < dcss.Count; i++)
                    {
                        dcss[i].AlertRecipients = af.AlertRecipients;
                        dcss[i].SmtpAlertConfig = af.SmtpAlertConfig;
                        dcss[i].AlertTemplates = af.AlertTemplates;
                       
                        dcss[i].Alerts = new ObservableAlerts();

                        for (int x = 0; x < af.Alerts.Count; x++)
                        {
                            Alert alert = new Alert(af.Alerts[x]);
                            // Alerts start disabled. They are enabled only when EnableAlerts is
                            // set and every counter the template definition needs could be ensured
                            // in this set.
                            alert.Enabled = false;

                            if (EnableAlerts)
                            {
                                //Make sure we can ensure the counter is in the DCS
                                AlertTemplate at = null;
                                try
                                {
                                    // First throws when no template has this name. The catch then
                                    // skips the alert entirely, so it is not added to this set at
                                    // all, not even as disabled.
                                    at = af.AlertTemplates.First(t => t.Name == alert.TemplateName);
                                }
                                catch (Exception ex)
                                {
                                    Logger.LogLine("Error adding " + alert.Name + " to " + dcss[i].DCSLocationName + "  could not find template " + alert.TemplateName + " for alert.  Alert will be skipped.  " + ex.Message);
                                    continue;
                                }
                                
                                // This call may add missing objects and counters to the set. On
                                // false the alert is still added, but stays disabled.
                                if (!DCSValidationHelper.EnsureDCSHasAlertCounters(dcss[i], at.Definition))
                                {
                                    Logger.LogLine(" Error adding alert " + alert.Name + " to " + dcss[i].DCSLocationName + " could not ensure all counters were available for definition " + at.Definition + " as a result the alert will be disabled.");
                                }
                                else
                                {
                                    alert.Enabled = true;
                                }                                
                            }

                            dcss[i].Alerts.Add(alert);
                        }
                    }

                }
                else
                {
                    Logger.LogLine("RALMEDEXAlertsConfig.xml was not in the current directory so default alerts will not be added to the DCSX files.");
                }

                //Add the master dcs to the list
                dcss.Add(oleDbDataSource.MasterDataCollectionSet);



                //now add the servers to the primary SQLNCEDB

                DataCollectionSetSqlCeDataSource DcsSqlCeDs = new DataCollectionSetSqlCeDataSource();

                // The SQL CE connection string comes straight from the caller. The Jet string
                // above is used only to read the legacy database.
                DcsSqlCeDs.ConnectionString = SqlCeConnString;

                bool ServerNamesFailed = false;

                foreach (DataCollectionSet dcs in dcss)
                {
                    // Sets with no deployed machines are not written to SQL CE. The first failed
                    // save stops the loop, and the flag it sets keeps the files from being written
                    // to OutputPath.
                    if ((dcs.DeployedMachines.Count > 0) && (!DcsSqlCeDs.SaveServerNames(dcs.DataCollectionSetName, dcs.DeployedMachines)))
                    {
                        ServerNamesFailed = true;
                        break;
                    }
                    if (DataCollectionSetXMLDataSource.SaveToDirectory(dcss, Directory.GetCurrentDirectory()))
                    {
                        retval = true;
                    }
                }
                // retval becomes true only when a directory save succeeds. An exception anywhere
                // in the export is logged by the outer catch, and the method returns whatever
                // retval held at that point.
                if (!ServerNamesFailed)
                {
                    if (DataCollectionSetXMLDataSource.SaveToDirectory(dcss, OutputPath))
                    {
                        retval = true;
                    }
                }
                
            }
            catch (Exception ex)
            {
                Logger.LogLine(ex.Message);
            }

            
            return retval;
        }

    }

}
