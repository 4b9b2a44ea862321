/*
 * Holds the lines of an SMF index file in memory and turns a local time into a byte position in
 * the matching data file. The path property must be set before LoadIndexes, which appends any
 * complete new lines each time it is called. GetNearestPosition then scans the loaded lines in
 * file order.
 */
using System;
using System.IO;
using System.Collections;
using RALMEDEX.Common.Utils;
using RALMEDEX.PerfSentry.Admin.Data;
using System.Xml.Serialization;
using System.IO.Pipes;
using System.Timers;

namespace RALMEDEX.PerformanceSentryProxy
{
    public class SMFIndexFile
    {
        /// <summary>
        /// Byte offset just past the last CR LF read, so a line still being written is read again
        /// in full next time.
        /// </summary>
        private long parsedFilePosition = 0;

        public SMFIndexFile()
        {
        }

        public string path
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the position from the first line, in file order, whose local time is at or after
        /// Time. If no line qualifies it returns the last line's position, and -1 when nothing is
        /// loaded. Example: with GMTOffset 2, a line for hour 10 is local 08:00; for lines at local
        /// 08:00, 08:01 and 08:02 and a Time of 08:00:30, the 08:01 line is picked.
        /// </summary>
        public long GetNearestPosition(DateTime Time, int GMTOffset, bool RecordStart)
        {
            long position = -1;
            for (int i = 0; i < this.Indexes.Count; i++)
            {
                string indexRecord = (string)this.Indexes[i];
                string[] Fields = indexRecord.Split(',');
                int year, month, day, hour, minute, second;
                year = Int32.Parse(Fields[0]);
                month = Int32.Parse(Fields[1]);
                day = Int32.Parse(Fields[2]);
                hour = Int32.Parse(Fields[3]);
                minute = Int32.Parse(Fields[4]);
                second = Int32.Parse(Fields[5]);
                // RecordStart picks the start of that time's first record, else the end of its
                // last record.
                if (RecordStart == true)
                    position = Int32.Parse(Fields[8]);
                else
                    position = Int32.Parse(Fields[9]);
                DateTime IndexTime = new DateTime(year, month, day, hour, minute, second) - new TimeSpan(GMTOffset,0,0);
                if (IndexTime >= Time)
                    break;
            }
            return position;
        }

        private ArrayList Indexes = new ArrayList();

        public bool HasIndexes()
        {
            return (Indexes.Count > 0);
        }

        /// <summary>
        /// Reads on from the last complete line, so repeated calls append only new lines and keep
        /// the older ones.
        /// </summary>
        public void LoadIndexes()
        {
            FileStream fs = null;

            try
            {
                FileInfo fileInfo = new FileInfo(this.path);
                fs = File.Open(fileInfo.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                fs.Seek(this.parsedFilePosition, SeekOrigin.Begin);
                string record = "";
                while (true)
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
                            // Lines without exactly 11 fields are dropped, but the offset still
                            // moves past them.
                            if (Fields.Length == 11)
                                Indexes.Add(record);
                            this.parsedFilePosition = fs.Position;
                            record = "";
                            continue;
                        }
                    }
                    // Each byte becomes one character, so the file is read as single-byte text.
                    record += char.ConvertFromUtf32(c);
                }
            }
            catch (System.Exception ex)
            {
                // Lines read before the error stay loaded and parsedFilePosition keeps their end,
                // so the next call resumes there.
                Logger.LogLine("LoadIndexes throws exception " + ex.Message);
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }
    }
}
