using System;
using System.Threading;
using System.IO.Pipes;
using System.IO;
using RALMEDEX.Common.Utils;
using System.Security.AccessControl;

/// <summary>
/// Monitors a pipe for new records to publish.
/// </summary>
namespace RALMEDEX.PerformanceSentryProxy
{
    /// <summary>
    /// Hosts one named pipe at a time on a background thread and raises NewRecord once for each
    /// line a client writes.
    /// </summary>
    public class PerformanceSentryProxyPipe
    {
        private Thread ServerThread;

        #region "event new record"

        public event NewRecordEventHandler NewRecord;
        public delegate void NewRecordEventHandler(string text);

        #endregion

        public PerformanceSentryProxyPipe()
        {
        }

        public void Start()
        {
            ServerThread = new System.Threading.Thread( new System.Threading.ThreadStart(ThreadStartServer));
            ServerThread.Start();
        }

        public void Stop()
        {
            if (ServerThread != null)
            {
                ServerThread.Abort();
            }
        }

        /// <summary>
        /// Loops for the life of the thread. Each pass makes a fresh pipe, serves one client until
        /// it disconnects, then starts over.
        /// </summary>
        private void ThreadStartServer()
        {
                        while (true)
            {
                try
                {
                    PipeAccessRule permission = new PipeAccessRule("Everyone", PipeAccessRights.ReadWrite, AccessControlType.Allow);
                    // Mono cannot apply a PipeSecurity to a pipe, so there the pipe opens without one.
                    PipeSecurity securityRules = Type.GetType("Mono.Runtime") == null ? new PipeSecurity() : null;
                    if (securityRules != null) securityRules.AddAccessRule(permission);
                    // At most one server instance with this name may exist, so only one client is
                    // served at a time.
                    using (NamedPipeServerStream namedPipeServerStream = new NamedPipeServerStream("RALMEDEXCollectionServiceProxyPipe", PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.None, 4096, 4096, securityRules))
                    {
                        Logger.LogLine("[CSP] Pipe created " + namedPipeServerStream.GetHashCode());
                        namedPipeServerStream.WaitForConnection();
                        Logger.LogLine("[CSP] Pipe connection established");

                        using (StreamReader streamReader = new StreamReader(namedPipeServerStream))
                        {
                            string line;

                            // ReadLine returns null once the client closes its end. Each line,
                            // without its line ending, is one record.
                            while((line = streamReader.ReadLine()) != null)
                            {
                                Logger.LogLine("[CSP] Read line from pipe : " + line);
                                // A failure in the handler is logged for that line only, so later
                                // lines on the same connection are still read.
                                try
                                {
                                    NewRecord.Invoke(line);
                                }
                                catch (Exception ex)
                                {
                                    string msg = "Could not publish new record to event service " + ex.Message;
                                    if (ex.InnerException != null)
                                        msg += " " + ex.InnerException.Message;
                                    Logger.LogLine(msg);
                                }
                            }
                        }
                    }
                    // The client closed the pipe normally: a new pipe is made at once.
                    continue;
                }
                catch (Exception ex)
                {
                    Logger.LogLine("ThreadStartServer " + ex.Message);
                    if (ex.InnerException != null)
                    {
                        Logger.LogLine(ex.InnerException.Message);
                    }
                }
                // Reached only after an exception. 60000 * 5 ms is 300000 ms, so the pipe is
                // unavailable for five minutes.
                Logger.LogLine("Connection lost.  Will attempt to re-connect in 5 minutes.");
                Thread.Sleep(60000*5); //5 minutes
            }
        }
    }
}
