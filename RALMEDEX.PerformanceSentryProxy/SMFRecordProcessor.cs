/*
 * Watches the SMF files of one folder and sends every alert record appended to them to the event
 * service. The constructor notes each existing file's current length in BytesProcessedByFile, so
 * only data written after start is read. It also starts a background thread that opens every SMF
 * file in the folder every 30 seconds. OnFileChanged takes a watcher's change event, reads the
 * file from its stored offset and collects complete alert records. It then advances the offset and
 * sends the records as one batch with the file's header GMT offset. The created, deleted and
 * renamed handlers do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Collections;
using RALMEDEX.Common.Utils;
using RALMEDEX.PerfSentry.Admin.Data;
using System.Xml.Serialization;
using System.IO.Pipes;
using System.Threading;
using System.Timers;

namespace RALMEDEX.PerformanceSentryProxy
{
    public class SMFRecordProcessor
    {
        private PerformanceSentryProxy.PerformanceSentryEventService.PerformanceSentryEventsClient client = null;

        // Host the file Pinger thread that periodically opens the SMF files
        Thread FilePinger;

        /// <summary>
        /// Maps a full path to the byte offset (long) just past the last complete record read; a
        /// file missing from it is read from offset 0.
        /// </summary>
        Hashtable BytesProcessedByFile = new Hashtable();
        string MonitorPath = "";

        public SMFRecordProcessor(string path)
        {
            this.MonitorPath = path;
            this.client = new global::RALMEDEX.PerformanceSentryProxy.PerformanceSentryEventService.PerformanceSentryEventsClient();

            IEnumerable fileList = Directory.EnumerateFiles(path, "*.SMF");
            IEnumerator SMFEnumerator = fileList.GetEnumerator();
            while (SMFEnumerator.MoveNext())
            {
                FileInfo fileInfo = new FileInfo((string)SMFEnumerator.Current);
                BytesProcessedByFile.Add(fileInfo.FullName, fileInfo.Length);
                Logger.LogLine("Monitoring FILE: " + fileInfo.FullName + " :Size>" + fileInfo.Length);
            }

            FilePinger = new Thread(new ThreadStart(this.PingSMFFiles));
            // A background thread, so that it does not keep the process from ending.
            FilePinger.IsBackground = true;
            FilePinger.Start();
        }

        ~SMFRecordProcessor()
        {
            if (this.client != null)
                this.client.Close();

            if (this.FilePinger != null)
                this.FilePinger.Abort();
        }




        public void PingSMFFiles()
        {
            try
            {
                while (true)
                {
                    // The folder is listed again on each pass, so files added later are opened
                    // too.
                    IEnumerable fileList = Directory.EnumerateFiles(MonitorPath, "*.SMF");
                    IEnumerator SMFEnumerator = fileList.GetEnumerator();
                    while (SMFEnumerator.MoveNext())
                    {
                        FileInfo fileInfo = new FileInfo((string)SMFEnumerator.Current);
                        FileStream fs = null;
                        // Open the actual file and close it again; a file deleted or locked
                        // meanwhile is skipped until the next pass.
                        try
                        {
                            fs = File.Open(fileInfo.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                            fs.Close();
                        }
                        catch (System.Exception ex)
                        {
                            Logger.LogLine("PingSMFFiles " + ex.Message);
                        }
                    }
                    Thread.Sleep(30000);  // ping the files every 30 seconds
                }
            }
            catch (System.Exception ex)
            {
                // An error listing the folder ends the loop for good.
                Logger.LogLine("PingSMFFiles " + ex.Message );
            }
        }

        /// <summary>
        /// Nothing is done on creation; a new file has no entry in BytesProcessedByFile and is read
        /// from offset 0 on its first change.
        /// </summary>
        public void OnFileCreated(object sender, FileSystemEventArgs e)
        {
        }

        public void OnFileDeleted(object sender, FileSystemEventArgs e)
        {
        }

        public void OnFileChanged(object sender, FileSystemEventArgs e)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(e.FullPath);
                // The length is taken once; bytes written while this method runs wait for the next
                // change event.
                long fileLength = fileInfo.Length;
                FileStream fs = null;
                fs = File.Open(e.FullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                // Example: a file stored at 1000 bytes grows to 1300, and its last CR LF ends at
                // 1150. The records between 1000 and 1150 are read, the partial line after them is
                // dropped and 1150 is stored, so that line is read whole next time.
                long bytesAlreadyParsed = 0;
                if (BytesProcessedByFile.ContainsKey(fileInfo.FullName) == true)
                {
                    bytesAlreadyParsed = (long)BytesProcessedByFile[fileInfo.FullName];
                }
                Logger.LogLine("OnFileChanged " + e.FullPath + " parsed " + bytesAlreadyParsed + "/" + fileLength + ".");
                fs.Seek(bytesAlreadyParsed, SeekOrigin.Begin);
                // Read all the records in the file after this position
                ArrayList Records = new ArrayList();
                string record = "";
                while (fs.Position < fileLength)
                {
                    int c = fs.ReadByte();
                    if (c == -1)
                    {
                        break;
                    }
                    if ((c == 13))
                    {
                        int cc = fs.ReadByte();
                        if (cc == 10)
                        {
                            string[] Fields = record.Split(',');
                            // Field [2] is the record's object name; only the alert object's
                            // records are kept, but the offset moves past every complete record.
                            if (Fields.Length > 3 && Fields[2] == "RALMEDEX.AlertEvent")
                            {
                                Logger.LogLine(record);
                                Records.Add(record);
                            }

                            record = "";
                            bytesAlreadyParsed = fs.Position;
                            continue;
                        }
                    }
                    record += char.ConvertFromUtf32(c);
                }
                // Called after the scan; GetGMTOffset seeks to the header line and back, and gives
                // -1 when the file has no header.
                int GMT = SMFFileParser.GetGMTOffset(fs);
                fs.Close();

                // The offset is saved before sending, so a failed send does not make these records
                // be read again. An error before this line leaves the offset unchanged, and the
                // same bytes are read on the next event.
                BytesProcessedByFile[fileInfo.FullName] = bytesAlreadyParsed;
                string[] AlertRecords = new string[Records.Count];
                for (int i = 0; i < AlertRecords.Length; i++)
                    AlertRecords[i] = (string)Records[i];

                string machine = "";
                if (System.Environment.MachineName != null)
                    machine = System.Environment.MachineName.ToUpper();

                // A faulted or closed client is replaced even when there is nothing to send, so
                // the next batch goes out on a usable channel.
                if (client.State == System.ServiceModel.CommunicationState.Faulted || client.State == System.ServiceModel.CommunicationState.Closed) {
                    this.client.Abort();
                    this.client = new global::RALMEDEX.PerformanceSentryProxy.PerformanceSentryEventService.PerformanceSentryEventsClient();
                }

                if (AlertRecords.Length > 0)
                {
                    Logger.LogLine("Publishing " + AlertRecords.Length + " alerts from " + machine);
                    RALMEDEX.Common.DataCollectionSet.AlertEvent[] AlertEvents = new RALMEDEX.Common.DataCollectionSet.AlertEvent[AlertRecords.Length];
                    for (int i = 0; i < AlertRecords.Length; i++)
                    {
                        AlertEvents[i] = new RALMEDEX.Common.DataCollectionSet.AlertEvent();
                        AlertEvents[i].GMTOffset = GMT;
                        AlertEvents[i].RecordText = AlertRecords[i];
                        AlertEvents[i].Machine = machine;
                    }
                    // All alerts of one change event go out in a single call, with the machine
                    // name in upper case.
                    client.NewAlertEvents(machine, AlertEvents);
                }
            }
            catch (System.Exception ex)
            {
                // Any failure is only logged, and the caller sees no exception.
                Logger.LogLine("Publising new records " + ex.ToString() + " " + ex.Message);
            }
        }

        public void OnFileRenamed(object sender, RenamedEventArgs e)
        {
        }
    }
}
