// STAND-IN for the event service that receives the alerts the proxy publishes
// (IPerformanceSentryEvents.NewAlertEvents). It prints each AlertEvent it receives and answers
// true. Address: the first argument, else the one the proxy's app.config names.
using System;
using System.ServiceModel;
using RALMEDEX.Common.DataCollectionSet;
using RALMEDEX.PerformanceSentryProxy.PerformanceSentryEventService;

namespace RALMEDEX.PerformanceSentryEventService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class EventService : IPerformanceSentryEvents
    {
        public bool NewAlertEvents(string MachineName, AlertEvent[] AlertEvents)
        {
            foreach (AlertEvent e in AlertEvents ?? new AlertEvent[0])
            {
                Console.WriteLine("ALERT machine=" + e.Machine + " alert=" + e.AlertName + " severity=" + e.Severity
                    + " time=" + e.LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss") + " instance=" + e.TriggeredInstance
                    + " message=" + e.Message + " values=" + e.TriggeredValues);
            }
            return true;
        }

        public static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "http://localhost:8734/PerformanceSentryEvents/";
            using (ServiceHost host = new ServiceHost(new EventService(), new Uri(address)))
            {
                host.AddServiceEndpoint(typeof(IPerformanceSentryEvents), new BasicHttpBinding(), "");
                host.Open();
                Console.WriteLine("Event service listening on " + address);
                if (Console.In.ReadLine() == null)
                {
                    System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
                }
            }
        }
    }
}
