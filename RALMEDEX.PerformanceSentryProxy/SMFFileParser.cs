using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;

namespace RALMEDEX.PerformanceSentryProxy
{
    /// <summary>
    /// Reads the records of the collector's SMF data files.
    ///
    /// An SMF file is text: records of comma-separated fields, each ending with CR LF.
    /// Fields [0] and [1] are not read here. Field [2] is the record type: a number for header and
    /// discovery records, else the object name of a data record. Fields [3] to [9] are the year,
    /// month, day, hour, minute, second and millisecond in GMT; the local time is that less the
    /// file's GMT offset in hours.
    ///   Type 1, the header, comes first: field [10] is the GMT offset in whole hours.
    ///   Type 5, one per object: [11] object name, [13] the 1-based field number of its first
    ///   counter name, [14] the number of counters; the counter names follow from there.
    ///   Types 6 and 7 follow all type-5 records; the data records come after them.
    ///   A data record: [2] object name, [3] to [9] time, [10] instance name (empty for an object
    ///   without instances), [11] onward the counter values in the order of the object's type-5
    ///   record; an empty value is no reading. An alert record is a data record of the object
    ///   RALMEDEX.AlertEvent, laid out as AlertEvent.RecordText reads it.
    /// Beside NAME.SMF, the index file NAME.SMF.INDEX holds one CR LF line of 11 fields for each
    /// collection time: [0] to [5] year to second as in the records, [6], [7] and [10] not read
    /// here, [8] the byte position where the first record at that time starts, [9] the byte
    /// position of the CR that ends the last record at that time.
    /// </summary>
    public static class SMFFileParser
    {
        private const int FirstValueField = 11;

        /// <summary>
        /// The GMT offset of the file's header record, or -1 when the file has none.
        /// </summary>
        public static int GetGMTOffset(FileStream file)
        {
            long position = file.Position;
            try
            {
                file.Seek(0, SeekOrigin.Begin);
                StringBuilder text = new StringBuilder();
                int readByte;
                while ((readByte = file.ReadByte()) != -1 && readByte != 13)
                {
                    text.Append((char)readByte);
                }
                string[] fields = text.ToString().Split(',');
                int offset;
                if (fields.Length > 10 && fields[2] == "1" && int.TryParse(fields[10], NumberStyles.Integer, CultureInfo.InvariantCulture, out offset))
                {
                    return offset;
                }
                return -1;
            }
            finally
            {
                file.Seek(position, SeekOrigin.Begin);
            }
        }

        /// <summary>
        /// Reads the object, instance and local time of a data record; false for header and
        /// discovery records and for records too short to hold them.
        /// </summary>
        public static bool ParseRecord(string text, ref string objectName, ref string instanceName, ref DateTime dateTime, int gmtOffset)
        {
            string[] fields = text.Split(',');
            int type;
            if (fields.Length < FirstValueField || int.TryParse(fields[2], out type))
            {
                return false;
            }
            int[] time = new int[7];
            for (int i = 0; i < time.Length; i++)
            {
                if (!int.TryParse(fields[3 + i], NumberStyles.Integer, CultureInfo.InvariantCulture, out time[i]))
                {
                    return false;
                }
            }
            objectName = fields[2];
            instanceName = fields[10];
            dateTime = new DateTime(time[0], time[1], time[2], time[3], time[4], time[5], time[6]) - new TimeSpan(gmtOffset, 0, 0);
            return true;
        }

        /// <summary>
        /// Maps each counter name to its value in the data record (double?), null where the field
        /// is empty, missing or not a number.
        /// </summary>
        public static Hashtable ParseCounterValues(string record, string[] counterNames)
        {
            string[] fields = record.Split(',');
            Hashtable values = new Hashtable();
            for (int i = 0; i < counterNames.Length; i++)
            {
                double value;
                int field = FirstValueField + i;
                if (field < fields.Length && double.TryParse(fields[field], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    values[counterNames[i]] = (double?)value;
                }
                else
                {
                    values[counterNames[i]] = null;
                }
            }
            return values;
        }
    }
}
