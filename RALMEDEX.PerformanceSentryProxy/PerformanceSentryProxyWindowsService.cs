/*
 * Runs as a Windows service. On start it can open three WCF hosts, for alert management,
 * performance data management and data-collection-set management, plus a pipe that feeds records
 * to a NewRecordEventHandler, each only if its flag in the application settings is true. Main
 * prepares the trace log file and event source and hands control to ServiceBase.Run, which calls
 * OnStart and OnStop. Each host opens in its own try, so one that fails is logged and the others
 * still start. OnStop tears down every host and the pipe that exist and clears their fields.
 */
using System.Diagnostics;
using System.ServiceProcess;
using RALMEDEX.Common.Utils;
using System.ServiceModel;
using System;

namespace RALMEDEX.PerformanceSentryProxy
{
    class PerformanceSentryProxyWindowsService : ServiceBase
    {
        /// <summary>
        /// Each host field stays null until its part is enabled and started, and OnStop sets it
        /// back to null.
        /// </summary>
        private ServiceHost dataManagementHost;
        private ServiceHost DCSManagementHost;
        private ServiceHost alertManagementHost;
        private PerformanceSentryProxyPipe PerformanceSentryProxyPipe;

        /// <summary>
        /// Set up in Main with source APP_NAME in the Application log.
        /// </summary>
        static private EventLog eventLog = new EventLog();

        /// <summary>
        /// Used both as the service name and as the event log source.
        /// </summary>
        public static string APP_NAME = "Performance Sentry Proxy";  

        public PerformanceSentryProxyWindowsService()
        {
            ServiceName = APP_NAME;
        }

        public static void Main()
        {
            // A service starts with a system folder as its current directory; moving to the
            // program's folder puts the relative log file below beside the executable.
            System.IO.Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Trace.AutoFlush = true;
            Debug.AutoFlush = true;
            // File.CreateText overwrites any earlier log, so each run starts an empty file;
            // AutoFlush above makes every trace line reach it at once.
            System.Diagnostics.TextWriterTraceListener TextWriterTraceListener = new TextWriterTraceListener(System.IO.File.CreateText("PerformanceSentryProxyLog.txt"));
            Trace.Listeners.Add(TextWriterTraceListener);
            // Creating an event source needs administrative rights and is only done when the
            // source is not yet registered.
            if (!System.Diagnostics.EventLog.SourceExists(APP_NAME))
            {
                System.Diagnostics.EventLog.CreateEventSource(APP_NAME, "Application");
            }
            eventLog.Source = APP_NAME;
            eventLog.Log = "Application";
            Logger.LogLine("Entered Main.");
            Logger.LogLine(AppDomain.CurrentDomain.BaseDirectory);            
            // Blocks until the service has stopped.
            ServiceBase.Run(new PerformanceSentryProxyWindowsService());
        }

        //This method is called when the service gets a request to start.
        protected override void OnStart(string[] args)
        {
            Logger.LogLine("Entered OnStart");
            // Hosts left from an earlier start are closed before new ones are made, which frees
            // their endpoints to be opened again.
            if (alertManagementHost != null)
            {
                alertManagementHost.Close();                
            }

            if (dataManagementHost != null)
            {
                dataManagementHost.Close();
            }

            if (DCSManagementHost != null)
            {
                DCSManagementHost.Close();
            }

            if (RALMEDEX.PerformanceSentryProxy.Properties.Settings.Default.AlertManagement == true)
            {
                // Create a ServiceHost for the AlertManagementService type.
                try
                {
                    // No base addresses are passed, so the service type's endpoints and addresses
                    // come from the application configuration file.
                    alertManagementHost = new ServiceHost(typeof(AlertManagementService));
                    alertManagementHost.Open();

                    Logger.LogLine("The alert management service is ready:");
                    for (int i = 0; i < alertManagementHost.BaseAddresses.Count; i++)
                    {
                        Logger.LogLine("\t" + alertManagementHost.BaseAddresses[i].AbsoluteUri);
                    }
                }
                catch (System.Exception ex)
                {
                    // Only the message is logged; the service keeps running without this host.
                    Logger.LogLine("The alert management service could not be started\r\n" + ex.Message);
                }
            }

            if (RALMEDEX.PerformanceSentryProxy.Properties.Settings.Default.PerfDataManagement == true)
            {
                // Create a ServiceHost for the PerformanceDataManager type.
                try
                {
                    dataManagementHost = new ServiceHost(typeof(PerformanceDataManager));
                    dataManagementHost.Open();

                    Logger.LogLine("The performance data management service is ready:");
                    for (int i = 0; i < dataManagementHost.BaseAddresses.Count; i++)
                    {
                        Logger.LogLine("\t" + dataManagementHost.BaseAddresses[i].AbsoluteUri);
                    }
                }
                catch (System.Exception ex)
                {
                    Logger.LogLine("The performance data manager service could not be started\r\n" + ex.Message);
                }
            }

            if (RALMEDEX.PerformanceSentryProxy.Properties.Settings.Default.DCSManagement == true)
            {
                try
                {
                    DCSManagementHost = new ServiceHost(typeof(DataCollectionSetManager));
                    DCSManagementHost.Open();

                    Logger.LogLine("The DCS management service is ready:");
                    for (int i = 0; i < DCSManagementHost.BaseAddresses.Count; i++)
                    {
                        Logger.LogLine("\t" + DCSManagementHost.BaseAddresses[i].AbsoluteUri);
                    }
                }
                catch (System.Exception ex)
                {
                    Logger.LogLine("The DCS management service could not be started\r\n" + ex.Message);
                }
            }


            // The handler lives only in a local; the pipe is kept so that OnStop can stop it.
            if (RALMEDEX.PerformanceSentryProxy.Properties.Settings.Default.PublishAlerts == true)
            {
                try
                {
                    // The pipe's NewRecord event calls this handler's NewRecord for every record
                    // it receives.
                    NewRecordEventHandler NewRecordEventHandler = new NewRecordEventHandler();

                    PerformanceSentryProxyPipe = new PerformanceSentryProxyPipe();
                    PerformanceSentryProxyPipe.NewRecord += new PerformanceSentryProxyPipe.NewRecordEventHandler(NewRecordEventHandler.NewRecord);

                    PerformanceSentryProxyPipe.Start();
                }
                catch (System.Exception ex)
                {
                    // If Start throws, the pipe field is already set, so OnStop still calls Stop
                    // on it.
                    Logger.LogLine(ex.Message);
                }
            }
        }

        //This method is called when the service gets a request to stop.
        protected override void OnStop()
        {
            Logger.LogLine("Entered OnStop()");
            // Close the ServiceHost when I'm done with it.
            // A host that failed to open is faulted, and only Abort releases it.
            if (alertManagementHost != null)
            {
                if (alertManagementHost.State == CommunicationState.Faulted)
                    alertManagementHost.Abort();
                else
                    alertManagementHost.Close();
                // Clearing the field makes a later OnStart skip closing a host that is already
                // gone.
                alertManagementHost = null;
            }
            if (DCSManagementHost != null)
            {
                if (DCSManagementHost.State == CommunicationState.Faulted)
                    DCSManagementHost.Abort();
                else
                    DCSManagementHost.Close();
                DCSManagementHost = null;
            }

            if (dataManagementHost != null)
            {
                if (dataManagementHost.State == CommunicationState.Faulted)
                    dataManagementHost.Abort();
                else
                    dataManagementHost.Close();
                dataManagementHost = null;
            }

            if (PerformanceSentryProxyPipe != null)
            {
                // With PublishAlerts off the field stays null and nothing is stopped here.
                PerformanceSentryProxyPipe.Stop();
                PerformanceSentryProxyPipe = null;
            }
        }
    }
}
