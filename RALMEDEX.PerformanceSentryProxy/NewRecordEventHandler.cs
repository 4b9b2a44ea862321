/*
 * Receives one text record at a time through NewRecord, which is subscribed to the pipe's
 * NewRecord event, and forwards alert records to the event service. The text is the record's GMT
 * offset in hours, a comma, then the SMF record itself; the offset goes into GMTOffset and the
 * rest into RecordText. Each handler keeps one service client and replaces it whenever it is found
 * faulted or closed.
 */
using System;
using System.Linq;
using RALMEDEX.Common.Utils;
using RALMEDEX.Common.DataCollectionSet;

namespace RALMEDEX.PerformanceSentryProxy
{
    internal class NewRecordEventHandler
    {
        private PerformanceSentryProxy.PerformanceSentryEventService.PerformanceSentryEventsClient client = null;

        public NewRecordEventHandler()
        {
            this.client = new global::RALMEDEX.PerformanceSentryProxy.PerformanceSentryEventService.PerformanceSentryEventsClient();
        }

        ~NewRecordEventHandler()
        {
            try
            {
                if (this.client != null)
                    this.client.Close();
            }
            catch (System.Exception e)
            {
                // Closing a faulted channel can throw; the error is only logged, so no exception
                // leaves the finalizer.
                Logger.LogLine("~NewRecordEventHandler error closing client " + e.Message);
            }
        }

        public void NewRecord(string Text)
        {
            Logger.LogLine(DateTime.Now + ":" + Text);
            try
            {
                string machine = "";
                if (System.Environment.MachineName != null)
                    machine = System.Environment.MachineName.ToUpper();

                // A faulted channel cannot be reused; Abort releases it without the close
                // handshake before a fresh client is made.
                if (client.State == System.ServiceModel.CommunicationState.Faulted || client.State == System.ServiceModel.CommunicationState.Closed) {
                    Logger.LogLine("RALMEDEX.NewRecordEventHandler client.State was faulted or closed attempting creating new connection...");
                    this.client.Abort();
                    this.client = new global::RALMEDEX.PerformanceSentryProxy.PerformanceSentryEventService.PerformanceSentryEventsClient();
                }

                // Lets see if this is an alert record that needs to be sent to Performance Sentry...
                string[] Fields = Text.Split(',');
                // Only the fourth comma field is tested; a record needs at least five fields, so
                // "a,b,c,RALMEDEX.AlertEvent" with four fields is dropped.
                if (Fields != null && Fields.Length > 4 && Fields[3] == "RALMEDEX.AlertEvent")
                {
                    // lets parse out the GMT offset from the received Record Text
                    // and send the remainder to parser...
                    int index = Text.IndexOf(',');
                    // The split found at least four commas, so index is never -1 here. Example:
                    // "-5,a,b,RALMEDEX.AlertEvent,c" gives GMT -5 and RecordText
                    // "a,b,RALMEDEX.AlertEvent,c", where the object name is field [2] as in an SMF
                    // data record.
                    string GMTString = Text.Substring(0, index);
                    // A first field that is not an integer makes Parse throw, and the catch below
                    // logs it.
                    int GMT = Int32.Parse(GMTString);
                    string RemainingString = Text.Substring(index+1, Text.Length - (index + 1));
                    RALMEDEX.Common.DataCollectionSet.AlertEvent AlertEvent = new RALMEDEX.Common.DataCollectionSet.AlertEvent();
                    AlertEvent.GMTOffset = GMT;                    
                    AlertEvent.RecordText = RemainingString;
                    AlertEvent.Machine = machine;
                    // The service takes an array, so each pipe record is sent as a one-element
                    // batch.
                    RALMEDEX.Common.DataCollectionSet.AlertEvent[] AlertEvents = new RALMEDEX.Common.DataCollectionSet.AlertEvent[1];
                    AlertEvents[0] = AlertEvent;
                    client.NewAlertEvents(machine, AlertEvents);
                }
            }
            catch (System.Exception e)
            {
                // Any parse or send failure is logged and dropped, so the record is not retried
                // and the caller sees no exception.
                Logger.LogLine("RALMEDEX.NewRecordEventHandler " + e.Message);
            }
        }
    }
}
