/*
 * Answers performance data queries by scanning SMF files under the active data path: the base
 * folder, then its Current, Previous and Archive subfolders. GetPerformanceData uses each file's
 * .INDEX companion to seek to the requested time window and reads CR LF terminated records. It
 * drops records that are out of range or excluded by instance filters, fills a sample with the
 * requested counter values, applies counter test filters and groups the kept samples by object and
 * timestamp. GetCollectionObjectNames and GetCounterNames read type 5 records from the same files
 * to list object names and an object's counter names. The only field is the fixed folder list.
 */
using System;
using System.Collections;
using RALMEDEX.Common.Utils;
using RALMEDEX.Common.PerformanceData;
using RALMEDEX.PerfSentry.Admin.Data;
using RALMEDEX.Common.DataCollectionSet;
using System.IO;

namespace RALMEDEX.PerformanceSentryProxy
{
    class PerformanceDataManager : IPerformanceDataMgmt
    {        
        /// <summary>
        /// Suffixes appended to PerformanceSentry.GetActiveDataPath() and visited in this order.
        /// The name lookups stop at the first folder that yields any name.
        /// </summary>
        private string[] FilePaths = new String[] {"", "//Current", "//Previous", "//Archive"};

        #region IPerformanceDataMgmt Members

        /// <summary>
        /// Returns null when the request or its object list is missing, or when anything outside
        /// the per-file handling throws. Otherwise it returns PerformanceData built from every kept
        /// sample, which is empty when no file matches. A file that fails part way keeps the
        /// samples it already added.
        /// </summary>
        public PerformanceData GetPerformanceData(PerformanceDataRequest DataRequest)
        {
            PerformanceData perfdata = null;
            if (DataRequest == null)
            {
                Logger.LogLine("GetPerformanceData, error missing DataRequest(null)");
                return perfdata;
            }

            PerformanceObjects requestedObjects = DataRequest.ObjectsRequested;
            if (requestedObjects == null)
            {
                Logger.LogLine("GetPerformanceData, error missing ObjectsRequested(null)");
                return perfdata;
            }

            PerformanceObjectInstanceFilters filters = DataRequest.InstanceFilters;
            PerformanceCounterTestFilters counterResultFilters = DataRequest.PerformanceCounterTestFilters;
            DateTime startTime = DataRequest.StartTime;
            DateTime endTime = DataRequest.EndTime;

            Logger.LogLine("GetPerformanceData for " + requestedObjects.ToString() + " from " + startTime.ToShortTimeString() + ":" + endTime.ToShortTimeString());
            try
            {
                // Keyed by object name, a bar and the record's DateTime as text, so all instances
                // of one object sampled at the same moment share one PerformanceObjectData. For
                // example, two instances at the same timestamp give one key with two samples.
                // DateTime's default text has whole seconds, so times that differ only by a
                // fraction of a second share a key.
                Hashtable nameToInstance = new Hashtable();

                for (int j = 0; j < FilePaths.Length; j++)
                {
                    IEnumerable directoryItems;
                    // A missing Current, Previous or Archive folder is skipped like an empty one.
                    if (!Directory.Exists(PerformanceSentry.GetActiveDataPath() + FilePaths[j])
                        || null == (directoryItems = Directory.EnumerateFiles(PerformanceSentry.GetActiveDataPath() + FilePaths[j], "*.SMF")))
                    {
                        continue;
                    }
                    foreach (string fileName in directoryItems)
                    {
                        FileInfo current = new FileInfo(fileName);
                        // The "*.SMF" pattern also returns names whose extension only begins with
                        // SMF, and it matches case-insensitively. This exact, case-sensitive
                        // comparison keeps only files ending in ".SMF".
                        if (current.Extension != ".SMF")
                        {
                            continue;
                        }
                        SMFIndexFile indexFile = new SMFIndexFile();
                        // A data file is read only when a companion file exists at its full name
                        // with ".INDEX" appended; for example, a.SMF needs a.SMF.INDEX.
                        indexFile.path = fileName + ".INDEX";
                        if (!File.Exists(indexFile.path))
                        {
                            continue;
                        }
                        FileStream file = null;
                        try
                        {
                            // Opened read-only with FileShare.ReadWrite so the file can be read
                            // while another process still has it open for writing.
                            file = File.Open(current.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                            indexFile.LoadIndexes();
                            if (!indexFile.HasIndexes())
                            {
                                Logger.LogLine("Could not load index file for " + file.Name + ". Skipping this file\r\n");
                            }
                            // The same offset is passed to both index lookups and to every
                            // ParseRecord call for this file. A result of -1 means no offset was
                            // found, and the file is skipped.
                            int gmtOffset = SMFFileParser.GetGMTOffset(file);
                            if (gmtOffset == -1)
                            {
                                Logger.LogLine("Could not find GMTOffset for "+ file.Name + ".  Skipping this file\r\n");
                                continue;
                            }
                            // The start and end lookups differ only in the time and the bool
                            // argument. With no start position the file is skipped; with no end
                            // position, reading runs to the last byte of the file.
                            long startPosition = indexFile.GetNearestPosition(startTime, gmtOffset, true);
                            if (startPosition == -1)
                            {
                                continue;
                            }
                            long endPosition = indexFile.GetNearestPosition(endTime, gmtOffset, false);
                            if (endPosition == -1)
                            {
                                endPosition = current.Length - 1;
                            }
                            // Reading runs from the start position until it passes the end
                            // position or reaches the end of the file. Text still being collected
                            // when the loop stops is never parsed.
                            file.Seek(startPosition, SeekOrigin.Begin);
                            {
                                string text = "";
                                while (file.Position < current.Length && file.Position <= endPosition)
                                {
                                    int readByte;
                                    if (-1 == (readByte = file.ReadByte()))
                                    {
                                        break;
                                    }
                                    // A record ends at CR (13) followed immediately by LF (10);
                                    // only then is the collected text parsed and reset.
                                    if (13 == readByte)
                                    {
                                        int readByte2 = file.ReadByte();
                                        if (10 == readByte2)
                                        {
                                            string ObjectName = "";
                                            string instanceName = "";
                                            DateTime dateTime = DateTime.Now;
                                            // A record that fails to parse, or whose parsed time
                                            // falls outside startTime to endTime, is dropped. The
                                            // index only chooses byte positions, so this check
                                            // applies the exact window to each record read.
                                            if (!SMFFileParser.ParseRecord(text, ref ObjectName, ref instanceName, ref dateTime, gmtOffset))
                                            {
                                                text = "";
                                            }
                                            else
                                                if (dateTime > endTime || dateTime < startTime)
                                                {
                                                    text = "";
                                                }
                                                else
                                                    if (!FilterRecord(ObjectName, instanceName, requestedObjects, filters))
                                                    {
                                                        PerformanceObjectSample poSample = new PerformanceObjectSample(instanceName);
                                                        // Counter names come from a fresh scan of the data
                                                        // files, repeated for every accepted record. A null
                                                        // result means the name was null or that scan threw,
                                                        // and the exception below skips the rest of this
                                                        // file.
                                                        string[] unsortedCounterNames = GetUnsortedCounterNames(ObjectName);
                                                        if (unsortedCounterNames != null)
                                                        {
                                                            // Values are appended in the order of the requested
                                                            // object's counters, so Values[i] pairs with
                                                            // requestedCounterNames[i], which is built below.
                                                            this.ParseCounters(requestedObjects, unsortedCounterNames, text, ObjectName, poSample);
                                                            PerformanceObject foundObject = null;
                                                            // The loop does not stop at a match, so the last
                                                            // request entry with this name is used.
                                                            for (int i = 0; i < requestedObjects.Count; i++)
                                                            {
                                                                if(ObjectName == requestedObjects[i].Name)
                                                                {
                                                                    foundObject = requestedObjects[i];
                                                                }
                                                            }
                                                            if (null != foundObject)
                                                            {
                                                                string[] requestedCounterNames = new string[foundObject.Counters.Count];
                                                                for (int i = 0; i < foundObject.Counters.Count; i++)
                                                                {
                                                                    requestedCounterNames[i] = foundObject.Counters[i].Name;
                                                                }
                                                                // Only samples that pass every counter test filter
                                                                // for this object are stored.
                                                                if (!IsCounterFiltered(counterResultFilters, ObjectName, poSample, requestedCounterNames))
                                                                {
                                                                    string key = ObjectName + "|" + dateTime;
                                                                    PerformanceObjectData performanceObjectData = null;
                                                                    if (nameToInstance.ContainsKey(key))
                                                                    {
                                                                        performanceObjectData = (PerformanceObjectData)nameToInstance[key];
                                                                    }
                                                                    else
                                                                    {
                                                                        performanceObjectData = new PerformanceObjectData(ObjectName, dateTime);
                                                                        nameToInstance.Add(key, performanceObjectData);
                                                                    }
                                                                    performanceObjectData.PerformanceObjectSamples.Add(poSample);
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            throw new Exception("Could not load counters for object " + ObjectName);
                                                        }
                                                    }
                                            // Every CR LF record, kept or not, resets the text,
                                            // and neither the CR nor the LF is added to it.
                                            text = "";
                                            continue; 
                                        }
                                    }
                                    // Each byte becomes one character with the same numeric value,
                                    // so the record text is one byte per character rather than
                                    // decoded UTF-8.
                                    text += char.ConvertFromUtf32(readByte);
                                }                                
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.LogLine(ex.Message + "\r\nCould extract data from file " + current.FullName + ".  Skipping to the next file\r\n");
                            continue;
                        }
                        finally
                        {
                            if (file != null)
                            {
                                file.Close();
                            }
                        }
                    }
                    continue;
                }
                // PerformanceData.Create receives the requested object names in request order,
                // together with the grouped samples.
                string[] objectNames = new string[requestedObjects.Count];
                for (int i = 0; i < requestedObjects.Count; i++)
                {
                    objectNames[i] = requestedObjects[i].Name;
                }
                perfdata = PerformanceData.Create(objectNames, startTime, endTime, nameToInstance);
            }
            catch (Exception ex)
            {
                Logger.LogLine("GetDataRecords " + ex.Message);
                return null;
            }
            return perfdata;
        }

        /// <summary>
        /// Uses the first request entry named ObjectName and appends one value per non-null
        /// counter, in counter order. The value is null where the parsed table has no double for
        /// that counter name. A null table leaves the sample empty. Any exception is logged and
        /// swallowed, which can leave the sample only partly filled.
        /// </summary>
        private void ParseCounters(PerformanceObjects Objects, string[] CounterNames, string record, string ObjectName, PerformanceObjectSample objectSample)
        {
            Hashtable values = SMFFileParser.ParseCounterValues(record, CounterNames);
            try
            {
                if (null != values)
                {
                    double? val;
                    for (int i = 0; i < Objects.Count; i++)
                    {
                        if (Objects[i] != null && Objects[i].Name == ObjectName)
                        {
                            for (int j = 0; Objects[i].Counters != null && j < Objects[i].Counters.Count; j++)
                            {
                                if (Objects[i].Counters[j] != null)
                                {
                                    // The "as double?" cast gives null both for a missing name and
                                    // for a value of another type.
                                    val = values[Objects[i].Counters[j].Name] as double?;
                                    if (!val.HasValue)
                                        objectSample.Values.Add(null);
                                    else
                                        objectSample.Values.Add(val);
                                }
                                else
                                {
                                    Logger.LogLine("Counter in position " + j + " is null for object " + Objects[i].Name);
                                }
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.LogLine(exc.Message);
            }
        }
        /// <summary>
        /// Returns true when a filter for this object names one of the requested counters and
        /// evaluates false on that counter's value. CounterNames[j] must pair with
        /// instanceSample.Values[j]. With no filters, or none for this object, it returns false.
        /// </summary>
        private static bool IsCounterFiltered(PerformanceCounterTestFilters CounterTestFilters, string ObjectName, PerformanceObjectSample instanceSample, string[] CounterNames)
        {
            bool result = false;

            if (CounterTestFilters != null)
            {
                for (int i = 0; i < CounterTestFilters.Count; i++)
                {
                    PerformanceCounterTestFilter performanceCounterTestFilter = CounterTestFilters[i];
                    if (performanceCounterTestFilter.ObjectName == ObjectName)
                    {
                        for (int j = 0; j < CounterNames.Length; j++)
                        {
                            if (performanceCounterTestFilter.CounterName == CounterNames[j])
                            {
                                // A sample that fails any one filter stays filtered.
                                result = result || !performanceCounterTestFilter.Evaluate(instanceSample.Values[j]);
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true when the record should be dropped. An object that is not in the request is
        /// dropped. For a requested object, only the first instance filter naming it is used: the
        /// record is kept when the instance name is empty, when the filter lists no instances, or
        /// when a listed name matches ignoring case, and it is dropped otherwise. For example, a
        /// filter listing "Total" keeps instance "TOTAL" and drops "1". A requested object with no
        /// filter is always kept.
        /// </summary>
        private bool FilterRecord( string ObjectName, string InstanceName, PerformanceObjects RequestedObjects, PerformanceObjectInstanceFilters Filters)
		{
			bool result = true;
            bool hasObject = false;
            for (int i = 0; i < RequestedObjects.Count && false == hasObject; i++)
			{
                if (RequestedObjects[i].Name == ObjectName)
                {
                    hasObject = true;
                }
			}
            if (hasObject)
            {
                bool found = false;
                if (Filters != null)
                {
                    IEnumerator enumerator = Filters.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        PerformanceObjectInstanceFilter current = (PerformanceObjectInstanceFilter)enumerator.Current;
                        if (current.ObjectName == ObjectName)
                        {
                            found = true;
                            if (InstanceName == "" || current.InstanceNames == null || current.InstanceNames.Length == 0)
                            {
                                result = false;
                                break;
                            }
                            for (int j = 0; j < current.InstanceNames.Length; j++)
                            {
                                if (current.InstanceNames[j] != null && current.InstanceNames[j].ToUpper() == InstanceName.ToUpper())
                                {
                                    result = false;
                                }
                            }
                            break;
                        }
                    }
                }
                if (result && !found)
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Collects the distinct object names from type 5 records, taken from field 11 and kept in
        /// the order first seen, skipping names with the prefix tested below. The search ends after
        /// the first folder that yields any name, or at the first record whose type is above 5.
        /// Returns an empty array when nothing is found, and null when a record throws, for example
        /// one with fewer than 12 fields or a non-numeric type.
        /// </summary>
        public string[] GetCollectionObjectNames()
        {
            string[] objectNames = null;
            ArrayList names = new ArrayList();
            try
            {
                bool finished = false;
                for (int x = 0; x < FilePaths.Length && names.Count == 0 && !finished; x++)
                {
                    // A missing Current, Previous or Archive folder is skipped like an empty one.
                    if (!Directory.Exists(PerformanceSentry.GetActiveDataPath() + FilePaths[x]))
                    {
                        continue;
                    }
                    IEnumerable directoryFilePaths = Directory.EnumerateFiles(PerformanceSentry.GetActiveDataPath() + FilePaths[x], "*.SMF");
                    foreach (string subItem in directoryFilePaths)
                    {
                        FileInfo fileInfo = new FileInfo(subItem);
                        if (fileInfo.Extension != ".SMF")
                        {
                            continue;
                        }
                        FileStream file = File.Open(fileInfo.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        try
                        {
                            string text = "";
                            while (file.Position < fileInfo.Length)
                            {
                                int readByte;
                                if (-1 == (readByte = file.ReadByte()))
                                {
                                    break;
                                }
                                if (13 == readByte)
                                {
                                    int readByte2 = file.ReadByte();
                                    if (10 == readByte2)
                                    {
                                        // Fields are split on commas, and field 2 is parsed as the
                                        // record type.
                                        string[] tuple = text.Split(',');
                                        int type = int.Parse(tuple[2]);
                                        // A type above 5 sets finished, which stops this file, the
                                        // remaining files and the folder loop. Only records before
                                        // it are examined.
                                        if (type > 5)
                                        {
                                            finished = true;
                                            break;
                                        }
                                        if (type != 5)
                                        {
                                            text = "";
                                            continue;
                                        }
                                        string ObjectName = tuple[11];
                                        if (ObjectName == null)
                                        {
                                            text = "";
                                            continue;
                                        }
                                        if (!ObjectName.StartsWith("RALMEDEX.") && !names.Contains(ObjectName))
                                        {
                                            names.Add(ObjectName);
                                        }
                                        text = "";
                                        continue;
                                    }
                                }
                                text += char.ConvertFromUtf32(readByte);
                            }
                        }
                        finally
                        {
                            // Closed after the file is read, and when a record throws.
                            file.Close();
                        }
                        // Passes the stop on to the file loop; the folder loop condition also
                        // checks finished.
                        if (finished)
                        {
                            break;
                        }
                    }
                }
                objectNames = new string[names.Count];
                for (int x = 0; x < objectNames.Length; x++)
                {
                    objectNames[x] = (string)names[x];
                }
            }
            catch (Exception exc)
            {
                Logger.LogLine("GetCollectionObjectNames " + exc.Message);
            }
            return objectNames;
        }

        /// <summary>
        /// Returns the counter names sorted with the default string comparer. It returns an empty
        /// array when the object is not found, and null when ObjectName is null or the scan threw.
        /// Sorting in place is possible because each call builds a new array.
        /// </summary>
        public string[] GetCounterNames(string ObjectName)
        {
            string[] counterNames = null;
            try
            {
                counterNames = GetUnsortedCounterNames(ObjectName);
            }
            catch (Exception exc)
            {
                Logger.LogLine("GetCounterNames exception:" + exc.Message);
            }
            if (null != counterNames)
            {                
                Array.Sort(counterNames);
            }

            return counterNames;
        }

        /// <summary>
        /// Finds the first type 5 record whose field 11 equals ObjectName exactly, case-sensitive,
        /// and returns its counter names in record order. Field 13 gives the 1-based position of
        /// the first counter name and field 14 the count; for example, 16 and 3 take fields 15, 16
        /// and 17. The search stops at a type above 5. Returns empty when no record matches.
        /// </summary>
        private string[] GetUnsortedCounterNames(string ObjectName)
        {
            string[] counterNames = null;
            if (ObjectName == null)
            {
                Logger.LogLine("GetCounterNames missing ObjectName(null)");
                return counterNames;
            }
            ArrayList names = new ArrayList();
            try
            {
                bool finished = false;
                // Once the object is found, names is non-empty and finished is set, and either
                // condition ends the folder loop.
                for (int x = 0; x < FilePaths.Length && names.Count == 0 && !finished; x++)
                {
                    // A missing Current, Previous or Archive folder is skipped like an empty one.
                    if (!Directory.Exists(PerformanceSentry.GetActiveDataPath() + FilePaths[x]))
                    {
                        continue;
                    }
                    IEnumerable directoryFilePaths = Directory.EnumerateFiles(PerformanceSentry.GetActiveDataPath() + FilePaths[x], "*.SMF");
                    foreach (string subItem in directoryFilePaths)
                    {
                        FileInfo fileInfo = new FileInfo(subItem);
                        if (fileInfo.Extension != ".SMF")
                        {
                            continue;
                        }
                        FileStream file = File.Open(fileInfo.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        try
                        {
                            string text = "";
                            while (file.Position < fileInfo.Length)
                            {
                                int readByte;
                                if (-1 == (readByte = file.ReadByte()))
                                {
                                    break;
                                }
                                if (13 == readByte)
                                {
                                    int readByte2 = file.ReadByte();
                                    if (10 == readByte2)
                                    {
                                        string[] tuple = text.Split(',');
                                        int type = int.Parse(tuple[2]);
                                        if (type > 5)
                                        {
                                            finished = true;
                                            break;
                                        }
                                        if (type != 5)
                                        {
                                            text = "";
                                            continue;
                                        }
                                        string name = tuple[11];
                                        if (name != ObjectName)
                                        {
                                            text = "";
                                            continue;
                                        }
                                        int counterStart = int.Parse(tuple[13]);
                                        int counterCount = int.Parse(tuple[14]);
                                        for (int i = 0; i < counterCount; i++)
                                        {
                                            // Converts the 1-based position to a 0-based index. A
                                            // position past the last field throws, and the catch
                                            // leaves counterNames null.
                                            int index = counterStart + i - 1;
                                            names.Add(tuple[index]);
                                        }
                                        text = "";
                                        file.Close();
                                        finished = true;
                                        break;
                                    }
                                }
                                text += char.ConvertFromUtf32(readByte);
                            }
                        }
                        finally
                        {
                            // Closed whether or not the object was found, and when a record throws.
                            file.Close();
                        }
                        if (finished)
                        {
                            break;
                        }
                    }
                }
                counterNames = new string[names.Count];
                for (int x = 0; x < counterNames.Length; x++)
                {
                    counterNames[x] = (string)names[x];
                }
            }
            catch (Exception exc)
            {
                Logger.LogLine("GetUnsortedCounterNames " + exc.Message);
            }

            return counterNames;
        }
        #endregion
    }
}
