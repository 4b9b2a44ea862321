/*
 * Tests the static parsing methods of SMFFileParser and the reload and lookup of an SMFIndexFile,
 * using short comma-separated records written to fresh temporary folders.
 */
using System;
using System.Collections;
using System.IO;
using RALMEDEX.PerformanceSentryProxy;
using Xunit;

namespace RALMEDEX.Tests
{
    public class SMFFileParserTests
    {
        /// <summary>
        /// Seeks to byte 5 first and then asserts that GetGMTOffset leaves the stream there, so
        /// callers keep their read position.
        /// </summary>
        private static int OffsetOf(string content)
        {
            string file = Path.Combine(TestSupport.NewFolder(), "T.SMF");
            File.WriteAllText(file, content);
            using (FileStream stream = File.OpenRead(file))
            {
                stream.Seek(5, SeekOrigin.Begin);
                int offset = SMFFileParser.GetGMTOffset(stream);
                Assert.Equal(5, stream.Position);
                return offset;
            }
        }

        [Fact]
        public void HeaderGivesTheGmtOffset()
        {
            // The eleventh field of the first record, -5, is the offset; -1 comes back both when
            // the first record has 5 as its third field and when the record is cut short.
            Assert.Equal(-5, OffsetOf("HOST,0,1,2026,1,2,3,4,5,0,-5\r\nHOST,0,6,2026,1,2,3,4,5,0\r\n"));
            Assert.Equal(-1, OffsetOf("HOST,0,5,2026,1,2,3,4,5,0,,Process,230,16,0\r\n"));
            Assert.Equal(-1, OffsetOf("HOST,0,1,2026\r\n"));
        }

        [Fact]
        public void DataRecordGivesObjectInstanceAndLocalTime()
        {
            string objectName = "", instance = "";
            DateTime time = DateTime.MinValue;
            // The last argument is subtracted from the hour: 13:04:05.250 with offset 2 gives
            // 11:04:05.250, taking year to milliseconds from the fourth to tenth fields.
            Assert.True(SMFFileParser.ParseRecord("HOST,0,Process,2026,1,2,13,4,5,250,svchost,1.5", ref objectName, ref instance, ref time, 2));
            Assert.Equal("Process", objectName);
            Assert.Equal("svchost", instance);
            Assert.Equal(new DateTime(2026, 1, 2, 11, 4, 5, 250), time);

            // A numeric third field and a short record both give false, and the earlier objectName
            // "Process" stays unchanged.
            Assert.False(SMFFileParser.ParseRecord("HOST,0,5,2026,1,2,13,4,5,250,,Memory,4,16,1,Pages/sec", ref objectName, ref instance, ref time, 0));
            Assert.False(SMFFileParser.ParseRecord("HOST,0,Process,2026,1", ref objectName, ref instance, ref time, 0));
            Assert.Equal("Process", objectName);
        }

        [Fact]
        public void IndexReloadKeepsTheEarlierEntries()
        {
            SMFIndexFile index = new SMFIndexFile { path = Path.Combine(TestSupport.NewFolder(), "T.SMF.INDEX") };
            File.WriteAllText(index.path, "2026,1,2,13,0,0,0,0,100,199,0\r\n");
            index.LoadIndexes();
            File.AppendAllText(index.path, "2026,1,2,13,10,0,0,0,200,299,0\r\n");
            // The second load after the append must keep the first entry as well as add the new
            // one.
            index.LoadIndexes();

            // Here 12:00 lies before the first entry, and true yields its start, 100; 13:05 lies
            // between 13:00 and 13:10, and false yields 299.
            Assert.Equal(100, index.GetNearestPosition(new DateTime(2026, 1, 2, 12, 0, 0), 0, true));
            Assert.Equal(299, index.GetNearestPosition(new DateTime(2026, 1, 2, 13, 5, 0), 0, false));
        }

        [Fact]
        public void CounterValuesFollowTheCounterOrderAndEmptyOnesAreNull()
        {
            // The empty eleventh field is the instance, so values start at the twelfth field:
            // 1024, empty, 0.5; an empty field and a counter with no field, such as Cache Bytes,
            // both map to null.
            Hashtable values = SMFFileParser.ParseCounterValues("HOST,0,Memory,2026,1,2,13,4,5,250,,1024,,0.5", new[] { "Available Bytes", "Committed Bytes", "Pages/sec", "Cache Bytes" });
            Assert.Equal(1024.0, values["Available Bytes"] as double?);
            Assert.Null(values["Committed Bytes"]);
            Assert.Equal(0.5, values["Pages/sec"] as double?);
            Assert.Null(values["Cache Bytes"]);
        }
    }
}
