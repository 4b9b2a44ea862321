/*
 * Builds a request for every counter of every collection object the performance data service
 * reports, asks for the data of the last 30 minutes, and prints it. Object names and then each
 * object's counter names are fetched over the same channel and fill the request before the single
 * data call. It prints one line per object listing its counters, then a header line, then for each
 * object and sample a time line followed by one line per instance.
 */
using System;
using System.ServiceModel;
using PerfData = RALMEDEX.Common.PerformanceData;

namespace CollectAll
{
    /// <summary>
    /// Asks the performance data service for every collection object, its counter names, and then
    /// their data of the last 30 minutes, and prints them.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Returns 0 when the data was fetched and printed, and 1 on any exception, including a
        /// null answer, after printing its message.
        /// </summary>
        static int Main(string[] args)
        {
            try
            {
                // The endpoint comes from the configuration entry of that name in the program's
                // config file.
                RALMEDEX.IPerformanceDataMgmt client = new ChannelFactory<RALMEDEX.IPerformanceDataMgmt>("BasicHttpBinding_IPerformanceDataMgmt").CreateChannel();

                PerfData.PerformanceDataRequest request = new PerfData.PerformanceDataRequest();
                request.ObjectsRequested = new PerfData.PerformanceObjects();
                foreach (string objectName in client.GetCollectionObjectNames())
                {
                    PerfData.PerformanceObject performanceObject = new PerfData.PerformanceObject(objectName);
                    foreach (string counterName in client.GetCounterNames(objectName))
                    {
                        performanceObject.Counters.Add(new PerfData.PerformanceCounter(counterName));
                    }
                    Console.WriteLine(objectName + ": " + string.Join(", ", performanceObject.Counters));
                    request.ObjectsRequested.Add(performanceObject);
                }
                request.EndTime = DateTime.Now;
                // The window is 30 minutes ending now, so an EndTime of 10:30 gives a StartTime of
                // 10:00.
                request.StartTime = request.EndTime - new TimeSpan(0, 30, 0);

                PerfData.PerformanceData data = client.GetPerformanceData(request);
                if (data == null)
                    throw new Exception("Could not get performance data.");
                Console.WriteLine("PerformanceData from " + data.StartTime + " to " + data.EndTime);
                for (int i = 0; i < data.ObjectNames.Length; i++)
                {
                    // ObjectNames and ObjectData are parallel arrays; a null entry in ObjectData
                    // is printed as an object with no samples.
                    foreach (PerfData.PerformanceObjectData sample in data.ObjectData[i] ?? new PerfData.PerformanceObjectData[0])
                    {
                        Console.WriteLine(data.ObjectNames[i] + "," + sample.CollectionTime);
                        for (int j = 0; j < sample.InstanceNames.Length; j++)
                        {
                            // Values[j] holds the values of the instance named InstanceNames[j],
                            // printed after it separated by commas.
                            Console.WriteLine(sample.InstanceNames[j] + "," + string.Join(",", sample.Values[j]));
                        }
                    }
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
