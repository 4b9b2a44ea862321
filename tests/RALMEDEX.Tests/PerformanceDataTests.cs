/*
 * Checks how counter threshold filters compare readings, how PerformanceData.Create groups object
 * data, how PerformanceObjectData compares and hashes, and the help text for unknown names. Each
 * test builds its own data in memory.
 */
using System;
using System.Collections;
using RALMEDEX.Common.PerformanceData;
using Xunit;

namespace RALMEDEX.Tests
{
    public class PerformanceDataTests
    {
        [Theory]
        [InlineData(PerformanceCounterTestType.GT, 5.0, 4.0, true)]
        [InlineData(PerformanceCounterTestType.GT, 4.0, 4.0, false)]
        [InlineData(PerformanceCounterTestType.GTE, 4.0, 4.0, true)]
        [InlineData(PerformanceCounterTestType.LT, 3.0, 4.0, true)]
        [InlineData(PerformanceCounterTestType.LTE, 5.0, 4.0, false)]
        [InlineData(PerformanceCounterTestType.EQ, 4.0, 4.0, true)]
        public void CounterTestFilterEvaluates(PerformanceCounterTestType type, double value, double threshold, bool expected)
        {
            PerformanceCounterTestFilter filter = new PerformanceCounterTestFilter("Process", "% Processor Time", threshold, type);
            Assert.Equal(expected, filter.Evaluate(value));
        }

        [Fact]
        public void CounterTestFilterRejectsMissingReading()
        {
            PerformanceCounterTestFilter filter = new PerformanceCounterTestFilter("Process", "% Processor Time", -1, PerformanceCounterTestType.GT);
            // A missing reading fails even against a threshold of -1, which any real processor
            // time would exceed.
            Assert.False(filter.Evaluate(null));
        }

        [Fact]
        public void CreateGroupsByObjectInTimeOrder()
        {
            DateTime t0 = new DateTime(2026, 1, 1, 10, 0, 0);
            Hashtable data = new Hashtable();
            PerformanceObjectData late = new PerformanceObjectData("Process", t0.AddMinutes(1));
            PerformanceObjectData early = new PerformanceObjectData("Process", t0);
            PerformanceObjectSample sample = new PerformanceObjectSample("svchost");
            sample.Values.Add(1.5);
            sample.Values.Add(null);
            early.PerformanceObjectSamples.Add(sample);
            data.Add("a", late);
            data.Add("b", early);

            // Create groups the table's values in the order of the given names and sorts each
            // group by time, so early comes before late even though it was added second.
            PerformanceData result = PerformanceData.Create(new[] { "Process", "Memory" }, t0, t0.AddMinutes(5), data);

            Assert.Equal(2, result.ObjectData[0].Length);
            Assert.Same(early, result.ObjectData[0][0]);
            Assert.Same(late, result.ObjectData[0][1]);
            // A name with no data gets null rather than an empty array.
            Assert.Null(result.ObjectData[1]);
            // Create also fills InstanceNames and Values from the samples, keeping the null
            // reading as null.
            Assert.Equal(new[] { "svchost" }, early.InstanceNames);
            Assert.Equal(new double?[] { 1.5, null }, early.Values[0]);
            Assert.Empty(late.InstanceNames);
        }

        [Fact]
        public void EqualObjectDataHashAlike()
        {
            DateTime t = new DateTime(2026, 1, 1, 10, 0, 0);
            PerformanceObjectData a = new PerformanceObjectData("Process", t);
            PerformanceObjectData b = new PerformanceObjectData("Process", t);
            Assert.True(a.Equals(b));
            // Two objects with the same name and time must hash alike for use as keys.
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            Assert.False(a.Equals(new PerformanceObjectData("Memory", t)));
        }

        [Fact]
        public void HelpTextOfUnknownNameIsEmpty()
        {
            // Unknown names give an empty string rather than an exception.
            Assert.Equal("", new PerformanceObject("No Such Object Anywhere").HelpText);
            Assert.Equal("", new PerformanceCounter("No Such Counter Anywhere").HelpText);
        }
    }
}
