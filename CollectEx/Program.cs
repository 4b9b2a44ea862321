/*
 * Builds one request to a performance-data service and prints what comes back. The Process object
 * asks for three named counters, and the Memory object asks for every counter name the service
 * returns for Memory. The request spans the last thirty minutes and carries an instance filter and
 * a counter test filter. Each returned sample set is written as comma-separated text to both Trace
 * and the console. The client is created first, GetCounterNames is called before the request is
 * assembled, and GetPerformanceData follows.
 */
using System;
using System.Diagnostics;
using System.Collections;
using CollectEx.RALMEDEX;

namespace CollectEx
{
    class Program
    {
        static void Main(string[] args)
        {
            // Any failure is reported and Main still returns normally, so the exit code stays 0.
            // The client is closed after the last call, or aborted when a call fails.
            PerformanceDataMgmtClient client = null;
            try
            {
                // create binding
                client = new PerformanceDataMgmtClient("BasicHttpBinding_IPerformanceDataMgmt");

                // create counters to test
                CollectEx.RALMEDEX.PerformanceCounter counter1 = new CollectEx.RALMEDEX.PerformanceCounter();
                counter1.Name = @"% Processor Time";
                CollectEx.RALMEDEX.PerformanceCounter counter2 = new CollectEx.RALMEDEX.PerformanceCounter();
                counter2.Name = @"% User Time";
                CollectEx.RALMEDEX.PerformanceCounter counter3 = new CollectEx.RALMEDEX.PerformanceCounter();
                counter3.Name = @"ID Process";

                // create performance object for test
                CollectEx.RALMEDEX.PerformanceObject objProcess = new CollectEx.RALMEDEX.PerformanceObject();
                objProcess.Name = @"Process";
                // The array is sized to exactly three, matching the indexes filled below, so
                // adding a counter means changing this size too.
                objProcess.Counters = new CollectEx.RALMEDEX.PerformanceCounter[3];
                objProcess.Counters[0] = counter1;
                objProcess.Counters[1] = counter2;
                objProcess.Counters[2] = counter3;

                ArrayList alObjectsRequested = new ArrayList(); 
                alObjectsRequested.Add(objProcess);

                // get counter names
                string[] memCounterNames = client.GetCounterNames(@"Memory");
                // On null the request carries only the Process object, while an empty array still
                // adds a Memory object with zero counters.
                if (memCounterNames != null)
                {
                    PerformanceObject objMemory = new PerformanceObject();
                    objMemory.Name = @"Memory";
                    objMemory.Counters = new CollectEx.RALMEDEX.PerformanceCounter[memCounterNames.Length];
                    for (int i = 0; i < memCounterNames.Length; i++)
                    {
                        CollectEx.RALMEDEX.PerformanceCounter temp = new CollectEx.RALMEDEX.PerformanceCounter();
                        temp.Name = memCounterNames[i];
                        objMemory.Counters[i] = temp;
                    }
                    alObjectsRequested.Add(objMemory);
                }

                // convert ArrayList to PerformanceObject[]
                PerformanceObject[] objectsRequested = new PerformanceObject[alObjectsRequested.Count];
                // ArrayList holds untyped items, so each is cast into the typed array the request
                // needs, keeping Process first and Memory second.
                for (int i = 0; i < alObjectsRequested.Count; i++)
                    objectsRequested[i] = (PerformanceObject)alObjectsRequested[i];

                // setup filters
                PerformanceObjectInstanceFilter instanceFilter = new PerformanceObjectInstanceFilter();
                instanceFilter.ObjectName = @"Process";
                // The instance filter is tied to the Process object by name, so the Memory object
                // is not narrowed by it.
                instanceFilter.InstanceNames = new string[] { @"svchost", @"DmPerfss" };

                PerformanceCounterTestFilter perfCounterTestFilter = new PerformanceCounterTestFilter();
                perfCounterTestFilter.ObjectName = @"Process";
                perfCounterTestFilter.CounterName = @"% Processor Time";
                // The test pairs the Process "% Processor Time" counter with the threshold 0.1 and
                // the GT test type.
                perfCounterTestFilter.ThresholdValue = 0.1;
                perfCounterTestFilter.Type = PerformanceCounterTestType.GT;

                // get PerformanceData
                PerformanceDataRequest performanceDataRequest = new PerformanceDataRequest();
                performanceDataRequest.EndTime = DateTime.Now;
                // Start is derived from end, so an end of 10:45 gives a start of 10:15.
                performanceDataRequest.StartTime = performanceDataRequest.EndTime - new TimeSpan(0, 30, 0);
                performanceDataRequest.ObjectsRequested = objectsRequested;
                performanceDataRequest.InstanceFilters = new PerformanceObjectInstanceFilter[] { instanceFilter };
                performanceDataRequest.PerformanceCounterTestFilters = new PerformanceCounterTestFilter[] { perfCounterTestFilter };
                // A null result is turned into an exception, so the catch block aborts the client
                // instead of closing it.
                PerformanceData data = client.GetPerformanceData(performanceDataRequest);

                // dump PerformanceData
                if (data == null)
                    throw new Exception(@"Could not get performance data.");
                Console.WriteLine(@"PerformanceData from " + data.StartTime + @" to " + data.EndTime);
                // ObjectData is read at the same index as ObjectNames, so the two arrays are
                // treated as parallel, and a null entry means that object is skipped.
                for (int objCntr = 0; objCntr < data.ObjectNames.Length; objCntr++)
                {
                    if (data.ObjectData[objCntr] == null)
                        continue;
                    for (int allInstsCntr = 0; allInstsCntr < data.ObjectData[objCntr].Length; allInstsCntr++)
                    {
                        // Each entry is printed as a header line of object name and collection
                        // time, then one line per instance.
                        PerformanceObjectData allInsts = data.ObjectData[objCntr][allInstsCntr];
                        string output = data.ObjectNames[objCntr] + @"," + allInsts.CollectionTime;
                        for (int instCntr = 0; instCntr < allInsts.InstanceNames.Length; instCntr++)
                        {
                            output += "\r\n" + allInsts.InstanceNames[instCntr];
                            // Values is indexed in step with InstanceNames, so each instance's row
                            // of values is read from the same position.
                            for (int valCntr = 0; valCntr < allInsts.Values[instCntr].Length; valCntr++)
                            {
                                // The comma is written even when the value is null, so columns
                                // stay aligned: values 5, null and 7 give "svchost,5,,7".
                                output += @",";
                                if (allInsts.Values[instCntr][valCntr] != null)
                                    output += allInsts.Values[instCntr][valCntr];
                            }
                        }
                        Trace.WriteLine(output);
                        Console.WriteLine(output);
                    }
                }
                // Close runs only after all output has been written.
                client.Close();
            }
            catch (Exception e)
            {
                // The client is still null if its own construction threw, so there is nothing to
                // abort.
                if (client != null)
                    client.Abort();
                Trace.WriteLine(e.Message);
                Console.WriteLine(e.Message);
                if (e.InnerException != null)
                {
                    // The inner exception is written as an object, so its full ToString text
                    // appears, not just its message.
                    Trace.WriteLine(e.InnerException);
                    Console.WriteLine(e.InnerException);
                }
            }
        }
    }
}
