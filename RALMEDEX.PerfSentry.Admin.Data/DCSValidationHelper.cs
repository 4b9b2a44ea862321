using System;
using System.Linq;
using RALMEDEX.Common.DataCollectionSet;
using RALMEDEX.Common.PerformanceData;
using RALMEDEX.Common.Utils;
using System.Collections;
using System.Text.RegularExpressions;

namespace RALMEDEX.PerfSentry.Admin.Data
{
    /// <summary>
    /// Parses definitions whose counter references look like "Object":"Counter", optionally with
    /// "Object".instancename.
    /// </summary>
    public class DCSValidationHelper
    {

        /// <summary>
        /// Parses the Sentry definition and creates the object counter pairs for the definition.
        /// </summary>
        /// <param name="TemplateDefinition">Sentry Definition.</param>
        /// <param name="ObjectCounterNames">Not Currently Used.</param>
        /// <returns>The required counters for the defintion.</returns>
        public static PerformanceObjects GetFilterDefinitionCounterPairs(String TemplateDefinition, Hashtable ObjectCounterNames)
        {
            PerformanceObjects pobjects = new PerformanceObjects();
            string unparsedtemplatephrase = null;
            MatchCollection unparsedtemplatephrases = null;
            try
            {
                // extract the quoted section of the definition preceeded by a quote.
                unparsedtemplatephrase = @"""(.*?"":"".*?)""";
                unparsedtemplatephrases = Regex.Matches(TemplateDefinition, unparsedtemplatephrase);


                foreach (Match unparseeditem in unparsedtemplatephrases)
                {       //get the inner string and trim it
                    string parseditem = unparseeditem.Groups[1].Value.Trim();
                    if (parseditem.Length > 0)
                    {
                        //find the position of the colon between the quoted names (an object name may hold a colon).  Then find the quote
                        int CurrentPosition = parseditem.IndexOf("\":\"") + 1;

                        int CountQuotes = 0;
                        int StartPosition = 0;
                        // The backward scan never examines index 0, so StartPosition stays 0 when
                        // there are fewer than two quotes. The length subtracts 1 to drop the
                        // quote before the colon; in Proc":"Time the colon is at 5 and the name is
                        // Proc, which is 4 characters.
                        for (StartPosition = CurrentPosition; StartPosition > 0; StartPosition--)
                        {
                            if (parseditem[StartPosition] == '"')
                            {
                                CountQuotes++;
                            }
                            if (CountQuotes == 2)
                            {
                                StartPosition++;
                                break;
                            }
                        }

                        String ObjName = parseditem.Substring(StartPosition, CurrentPosition - StartPosition - 1);

                        RALMEDEX.Common.Utils.Utils.FixupLegacyObjectName(ref ObjName);

                        if (ObjName.Length < 1)
                        {
                            throw new Exception("Missing Object Name for parsed Text " + parseditem);
                        }
                        //verify if the pair exists in the database.
                        PerformanceObject po = new PerformanceObject(ObjName);
                        if (!pobjects.Contains(po))
                        {
                            //If no add it.
                            pobjects.Add(po);
                        }
                        else
                        {
                            int FoundObjectPosition = pobjects.IndexOf(po);
                            if (FoundObjectPosition == -1)
                            {
                                throw new Exception("Could not locate existing object name");
                            }
                            po = pobjects[FoundObjectPosition];
                        }


                        //extract the counter html encoded names so the task object has both the object and counter only for each quoted section

                        string countername = parseditem.Substring(CurrentPosition + 2, parseditem.Length - 2 - CurrentPosition);

                        PerformanceCounter pc = new PerformanceCounter(countername);
                        if (!po.Counters.Contains(pc))
                        {
                            po.Counters.Add(pc);
                        }


                    }
                }

            }
            catch (Exception ex)
            {
                Logger.LogLine("GetFilterDefinitinoCounterPairs could not locate the objects in the template " + TemplateDefinition + "." + ex.Message);
                // Any parse failure returns null rather than a partial list, so callers must check
                // for null.
                pobjects = null; //don't return a bad string.               
            }
            return pobjects;


        }

        /// <summary>
        /// Loads the template definition and returns all the objects required to process the definition from the 
        /// dcs.  Ensure that the Data Collection set cotains the counter when it does not.  Also using a key word system to be 
        /// able to detect alert counters which are also sent to the smtp server when they fire (not anymore...)  (note: The way alert counters work is rather creative, 
        /// they are actually counters in that are added in byte values to indicate)
        /// Returns false when the objects or counters could not be ensured.
        /// </summary>
        public static bool EnsureDCSHasAlertCounters(DataCollectionSet dcs, String TemplateDefinition)
        {
            Logger.LogLine("EnsureDCSHasAlertCounters for " + dcs.DataCollectionSetName + " template " + TemplateDefinition);
            string unparsedtemplatephrase = null;
            MatchCollection unparsedtemplatephrases = null;

            try
            {

                //add all the objects who have a special instance name counter field
                unparsedtemplatephrase = @"""(.*?""\.instancename)";
                unparsedtemplatephrases = Regex.Matches(TemplateDefinition, unparsedtemplatephrase, RegexOptions.IgnoreCase);
                foreach (Match unparseeditem in unparsedtemplatephrases)
                {       //get the inner string and trim it

                    if (unparseeditem.Success)
                    {

                        string parseditem = unparseeditem.Groups[1].Value.Trim();
                        if (parseditem.Length > 0)
                        {
                            //find the position of the period after the quoted name (an object name may hold a period).  Then find the quote
                            int CurrentPosition = parseditem.IndexOf("\".") + 1;

                            int CountQuotes = 0;
                            int StartPosition = 0;
                            for (StartPosition = CurrentPosition; StartPosition > 0; StartPosition--)
                            {
                                if (parseditem[StartPosition] == '"')
                                {
                                    CountQuotes++;
                                }
                                if (CountQuotes == 2)
                                {
                                    StartPosition++;
                                    break;
                                }
                            }

                            string ObjName = parseditem.Substring(StartPosition, CurrentPosition - StartPosition - 1);

                            RALMEDEX.Common.Utils.Utils.FixupLegacyObjectName(ref ObjName);

                            //verify if the pair exists in the database.
                            PerformanceObject po = new PerformanceObject(ObjName);
                            if (!dcs.Objects.Contains(po))
                            {
                                //If no add it.
                                dcs.Objects.Add(po);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogLine("EnsureDCSHasAlertCounters could not ensure object is in the DCS for " + TemplateDefinition + ".  Check the master data collection set. " + ex.Message);
                return false;
            }

            try
            {


                unparsedtemplatephrase = @"""(.*?"":"".*?)""";
                unparsedtemplatephrases = Regex.Matches(TemplateDefinition, unparsedtemplatephrase);

                foreach (Match unparseeditem in unparsedtemplatephrases)
                {       //get the inner string and trim it
                    string parseditem = unparseeditem.Groups[1].Value.Trim();
                    if (parseditem.Length > 0)
                    {
                        //find the position of the colon between the quoted names (an object name may hold a colon).  Then find the quote
                        int CurrentPosition = parseditem.IndexOf("\":\"") + 1;

                        int CountQuotes = 0;
                        int StartPosition = 0;
                        for (StartPosition = CurrentPosition; StartPosition > 0; StartPosition--)
                        {
                            if (parseditem[StartPosition] == '"')
                            {
                                CountQuotes++;
                            }
                            if (CountQuotes == 2)
                            {
                                StartPosition++;
                                break;
                            }
                        }

                        String ObjName = parseditem.Substring(StartPosition, CurrentPosition - StartPosition - 1);

                        RALMEDEX.Common.Utils.Utils.FixupLegacyObjectName(ref ObjName);

                        if (ObjName.Length < 1)
                        {
                            throw new Exception("Missing Object Name for parsed Text " + parseditem);
                        }
                        //verify if the pair exists in the database.
                        PerformanceObject po = new PerformanceObject(ObjName);
                        if (!dcs.Objects.Contains(po))
                        {
                            Logger.LogLine(dcs.DataCollectionSetName + "Added missing object " + ObjName + " for definition " + TemplateDefinition + ".");
                            //If no add it.
                            dcs.Objects.Add(po);
                        }
                        else
                        {
                            // Contains matched, but the object is looked up again by name so the
                            // counter goes onto the instance the set actually holds.
                            po = null;
                            foreach (PerformanceObject p in dcs.Objects)
                            {
                                if (p != null)
                                {
                                    if (p.Name == ObjName)
                                    {
                                        po = p;
                                        break;
                                    }
                                }
                            }
                            if (po == null)
                            {
                                throw new Exception("Object " + ObjName + " not found in " + dcs.DataCollectionSetName);
                            }

                        }

                        //extract the counter html encoded names so the task object has both the object and counter only for each quoted section

                        string countername = parseditem.Substring(CurrentPosition + 2, parseditem.Length - 2 - CurrentPosition);

                        PerformanceCounter pc = new PerformanceCounter(countername);
                        if (!po.Counters.Contains(pc))
                        {
                            Logger.LogLine(dcs.DataCollectionSetName + " added counter " + countername + " to " + po.Name + " for " + TemplateDefinition + ".");
                            po.Counters.Add(pc);
                        }


                    }
                }
            }
            catch (Exception ex)
            {                

               Logger.LogLine("EnsureDCSHasAlertCounters could not ensure the object counter pair  for " + TemplateDefinition + ". Check the master data collection set. " + ex.Message);    
               return false;
            }
            return true;
        }
    }

}
