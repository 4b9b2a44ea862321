/*
 * Defines the types that carry performance-counter descriptions, readings, requests and results
 * between a monitoring service and its clients. PerformanceObject and PerformanceCounter describe
 * monitored objects and their counters by name, with equality keyed on Name, and
 * PerformanceObjects makes deep copies of a list of them. Raw readings are PerformanceObjectSample
 * rows of nullable doubles, grouped in a PerformanceObjectData per object name and collection
 * time. PerformanceData.Create groups a Hashtable of those by requested object name in time order,
 * and calls CreatedJaggedArrays on each item so its rows are copied into the serialized arrays.
 * PerformanceDataSample holds one reading as a string and raises PropertyChanged on every set, and
 * PerformanceCounterTestFilter.Evaluate tests a nullable reading against a threshold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using RALMEDEX.Common.Utils;
using RALMEDEX.Common.Collections;
using System.ComponentModel;

namespace RALMEDEX.Common.PerformanceData
{
    /// <summary>
    /// Under DataContract serialization only members marked EnumMember are serialized, and all five
    /// comparison kinds are marked here. The string constants in PerformanceCounterTestFilter use
    /// the same names as these members.
    /// </summary>
    [DataContract]
    public enum PerformanceCounterTestType
    {
        [EnumMember]
        LT,   // Less Than
        [EnumMember]
        GT,   // Greater than
        [EnumMember]
        GTE,  // Great than or equal
        [EnumMember]
        LTE,
        [EnumMember]
        EQ,    // Equal
    }


    /// <summary>
    /// Pairs an object name with the instance names wanted for it. The array is stored by
    /// reference, so changes the caller later makes to it show through InstanceNames.
    /// </summary>
    public class PerformanceObjectInstanceFilter
    {
        private string _ObjectName;
        private string[] _InstanceNames;

        public PerformanceObjectInstanceFilter()
        {
        }
        public PerformanceObjectInstanceFilter(string ObjectName, string[] InstanceNames)
        {
            _ObjectName = ObjectName;
            _InstanceNames = InstanceNames;
        }

        public string ObjectName
        {
            get
            {
                return _ObjectName;
            }
            set
            {
                _ObjectName = value;
            }
        }

        public string[] InstanceNames
        {
            get
            {
                return _InstanceNames;
            }
            set
            {
                _InstanceNames = value;
            }
        }
    }


    // an object of this data structure is to be used by the IPerformanceDataMonitorService interface for checking data abnormilies
    public class PerformanceDataSamples : ObservableCollection<PerformanceDataSample>
    {
        /// <summary>
        /// Backing fields for the set-level timestamps. The two strings start empty rather than
        /// null.
        /// </summary>
        private DateTime _CollectionTime;
        private string _UpdateDate = "";
        private string _UpdateTime = "";

        public PerformanceDataSamples()
        {
        }

        public DateTime CollectionTime
        {
            get
            {
                return _CollectionTime;
            }
            set
            {
                _CollectionTime = value;
                // ObservableCollection's protected OnPropertyChanged raises the collection's own
                // PropertyChanged, so listeners get these property changes through the same event
                // that reports Count and Item[] changes.
                OnPropertyChanged(new PropertyChangedEventArgs("CollectionTime"));
            }
        }

        public string UpdateDate
        {
            get
            {
                return _UpdateDate;
            }
            set
            {
                _UpdateDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs("UpdateDate"));
            }
        }

        public string UpdateTime
        {
            get
            {
                return _UpdateTime;
            }
            set
            {
                _UpdateTime = value;
                OnPropertyChanged(new PropertyChangedEventArgs("UpdateTime"));
            }
        }
    }

    // used to describe the configuration of the IPerformanceMonitorDataService, so clients know what objects are already being monitored
    public class PerformanceObjects : ObservableTransactionCollection<PerformanceObject>
    {
        public PerformanceObjects() : base()
        {
        }

        /// <summary>
        /// Deep copy: each element is rebuilt through the PerformanceObject copy constructor, so
        /// the new list shares no objects or counter lists with ObjectsToCopy. ObjectsToCopy must
        /// be non-null, and so must each element's Counters, because that copy reads
        /// Counters.Count.
        /// </summary>
        public PerformanceObjects(PerformanceObjects ObjectsToCopy)
        {
            for (int i = 0; i < ObjectsToCopy.Count; i++)
            {
                this.Add(new PerformanceObject(ObjectsToCopy[i]));
            }
        }
    }



    public class PerformanceDataSample : INotifyPropertyChanged
    {
        /// <summary>
        /// Every string field starts as "" so a sample built with the default constructor reports
        /// empty text instead of null. An empty Value still fails to parse in DValue.
        /// </summary>
        private string _ObjectName = "";
        private string _CounterName = "";
        private string _InstanceName = "";
        private string _Value = "";
        private string _UpdateTime = "";
        private string _UpdateDate = "";
        private DateTime _CollectionTime;

        public PerformanceDataSample()
        {
        }
        /// <summary>
        /// Overload for objects without instances; InstanceName is forced to "" rather than left
        /// null.
        /// </summary>
        public PerformanceDataSample(string ObjectName, string CounterName, string value, DateTime CollectionTime, string updateTime, string updateDate)
        {
            _ObjectName = ObjectName;
            _InstanceName = "";
            _CounterName = CounterName;
            _Value = value;
            _UpdateTime = updateTime;
            _UpdateDate = updateDate;
            _CollectionTime = CollectionTime;
        }
        public PerformanceDataSample(string ObjectName, string InstanceName, string CounterName, string value, DateTime CollectionTime, string updateTime, string updateDate)
        {
            _ObjectName = ObjectName;
            _InstanceName = InstanceName;
            _CounterName = CounterName;
            _Value = value;
            _UpdateTime = updateTime;
            _UpdateDate = updateDate;
            _CollectionTime = CollectionTime;
        }
        protected void OnPropertyChanged(string name)
        {
            // The handler is copied to a local first, so a subscriber that detaches between the
            // null check and the call cannot turn the call into a null dereference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        public DateTime CollectionTime
        {
            get
            {
                return _CollectionTime;
            }
            set
            {
                _CollectionTime = value;
                OnPropertyChanged("CollectionTime");
            }
        }
        public string ObjectName
        {
            get
            {
                return _ObjectName;
            }
            set
            {
                _ObjectName = value;
                OnPropertyChanged("ObjectName");
            }
        }
        public string InstanceName
        {
            get
            {
                return _InstanceName;
            }
            set
            {
                _InstanceName = value;
                OnPropertyChanged("InstanceName");
            }
        }
        public string CounterName
        {
            get
            {
                return _CounterName;
            }
            set
            {
                _CounterName = value;
                OnPropertyChanged("CounterName");
            }
        }
        public string UpdateTime
        {
            get
            {
                return _UpdateTime;
            }
            set
            {
                _UpdateTime = value;
                OnPropertyChanged("UpdateTime");
            }
        }
        public string UpdateDate
        {
            get
            {
                return _UpdateDate;
            }
            set
            {
                _UpdateDate = value;
                OnPropertyChanged("UpdateDate");
            }
        }
        public string Value
        {
            get
            {
                return _Value;
            }
            set
            {
                _Value = value;
                OnPropertyChanged("Value");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged; 

        /// <summary>
        /// Parses the text Value with double.Parse under the current culture's number rules on
        /// every read, without caching. Any parse exception is logged with the collection time and
        /// the raw text, and 0.0 is returned, so a real reading of zero and a failed parse look the
        /// same to callers. Example: Value "42" gives 42.0, while the default empty Value gives 0.0
        /// after a log line.
        /// </summary>
        public double DValue
        {
            get
            {
                double val = 0.0;
                try
                {
                    val = double.Parse(Value);
                }
                catch (Exception e)
                {
                    Logger.LogLine("PerformanceDataSample.DValue conversion error for " + CollectionTime.ToString() + " " + Value + " " + e.Message);
                }
                return val;
            }
        }
    }


    // this is a clas to describe what to return to clients who are asking for data
    [DataContract]
    public class PerformanceDataRequest
    {
        /// <summary>
        /// All fields start unset: the three collections are null and both times are
        /// DateTime.MinValue until a caller assigns them.
        /// </summary>
        private PerformanceObjects _ObjectsRequested;
        private PerformanceObjectInstanceFilters _InstanceFilters;
        private PerformanceCounterTestFilters _PerformanceCounterTestFilters;
        /// <summary>
        /// StartTime and EndTime bound the time range of the data to return. The class itself never
        /// checks that StartTime comes before EndTime.
        /// </summary>
        private DateTime _StartTime;  // the time we want to start gather data from
        private DateTime _EndTime;  // the time to stop collecting data from

        public PerformanceDataRequest()
        {
        }

        [DataMember]
        public PerformanceObjects ObjectsRequested
        {
            get
            {
                return _ObjectsRequested;
            }
            set
            {
                _ObjectsRequested = value;
            }
        }

        [DataMember]
        public PerformanceObjectInstanceFilters InstanceFilters
        {
            get
            {
                return _InstanceFilters;
            }
            set
            {
                _InstanceFilters = value;
            }
        }
        [DataMember]
        public PerformanceCounterTestFilters PerformanceCounterTestFilters
        {
            get
            {
                return _PerformanceCounterTestFilters;
            }
            set
            {
                _PerformanceCounterTestFilters = value;
            }
        }

        [DataMember]
        public DateTime StartTime
        {
            get
            {
                return _StartTime;
            }
            set
            {
                _StartTime = value;
            }
        }
        [DataMember]
        public DateTime EndTime
        {
            get
            {
                return _EndTime;
            }
            set
            {
                _EndTime = value;
            }
        }
    }

    //simple collection of filters
    public class PerformanceCounterTestFilters : Collection<PerformanceCounterTestFilter>
    {
        public PerformanceCounterTestFilters() : base()
        {
        }
    }
    // A filter for data.  This can be used to test data values and return data which matches the filter.
    //
    [DataContract]
    public class PerformanceCounterTestFilter
    {
        /// <summary>
        /// Each string equals the name of the matching PerformanceCounterTestType member.
        /// </summary>
        [DataMember]
        public const string GT = "GT";

        [DataMember]
        public const string LT = "LT";

        [DataMember]
        public const string LTE = "LTE";

        [DataMember]
        public const string GTE = "GTE";

        [DataMember]
        public const string EQ = "EQ";

        private string _ObjectName;
        private string _CounterName;
        private PerformanceCounterTestType _Type;
        /// <summary>
        /// The value a reading is compared with. Type picks which comparison Evaluate uses.
        /// </summary>
        private double _ThresholdValue;

        /// <summary>
        /// No parameterless constructor is defined, so code can only build a filter with all four
        /// values supplied.
        /// </summary>
        public PerformanceCounterTestFilter(string ObjectName, string CounterName, double ThresholdValue, PerformanceCounterTestType Type)
        {
            _ObjectName = ObjectName;
            _CounterName = CounterName;
            _ThresholdValue = ThresholdValue;
            _Type = Type;
        }

        [DataMember]
        public string ObjectName
        {
            get
            {
                return _ObjectName;
            }
            set
            {
                _ObjectName = value;
            }
        }
        [DataMember]
        public string CounterName
        {
            get
            {
                return _CounterName;
            }
            set
            {
                _CounterName = value;
            }
        }
        [DataMember]
        public double ThresholdValue
        {
            get
            {
                return _ThresholdValue;
            }
            set
            {
                _ThresholdValue = value;
            }
        }
        [DataMember]
        public PerformanceCounterTestType Type
        {
            get
            {
                return _Type;
            }
            set
            {
                _Type = value;
            }
        }
        /// <summary>
        /// A null reading never passes any test, and a Type outside the five cases also gives false
        /// because the switch has no default. The reading is on the left of each comparison.
        /// Example with threshold 80: a reading of 85 passes GT and GTE, 80 passes only GTE, LTE
        /// and EQ, and 75 passes LT and LTE. EQ is an exact double comparison, so a reading of
        /// 79.9999 does not match 80.
        /// </summary>
        public bool Evaluate(Nullable<double> Value)
        {
            bool ret = false;
            if (Value.HasValue == true)
            {
                switch (_Type)
                {
                    case PerformanceCounterTestType.GT:
                        ret = (Value > ThresholdValue && Value.HasValue == true);
                        break;
                    case PerformanceCounterTestType.GTE:
                        ret = (Value >= ThresholdValue && Value.HasValue == true);
                        break;
                    case PerformanceCounterTestType.LT:
                        ret = (Value < ThresholdValue && Value.HasValue == true);
                        break;
                    case PerformanceCounterTestType.LTE:
                        ret = (Value <= ThresholdValue && Value.HasValue == true);
                        break;
                    case PerformanceCounterTestType.EQ:
                        ret = (Value == ThresholdValue && Value.HasValue == true);
                        break;
                }
            }
            return ret;
        }
    }

    //simple collection of object instance filters
    public class PerformanceObjectInstanceFilters : Collection<PerformanceObjectInstanceFilter>
    {
        public PerformanceObjectInstanceFilters()
            : base()
        {
        }
    }

    // a counter is a description of what a certain counter is.  This is used to return descriptions of 
    // what a cetain counter is within a certain object
    //
    public class PerformanceCounter
    {
        /// <summary>
        /// Leaves Name null; such a counter hashes to 0 and equals any other counter whose Name is
        /// null.
        /// </summary>
        public PerformanceCounter()
        {
        }
        /// <summary>
        /// Copies only Name. Value is not carried over, so a copied counter starts with a null
        /// Value.
        /// </summary>
        public PerformanceCounter(PerformanceCounter counter)
        {
            Name = counter.Name;
        }
        public PerformanceCounter(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public override string ToString()
        {
            return Name;
        }
        /// <summary>
        /// The hash uses Name, which Equals compares, so equal counters hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return (Name == null) ? 0 : Name.GetHashCode();
        }
        /// <summary>
        /// Equality uses only Name and ignores Value, so collection lookups such as Contains or
        /// Remove treat two counters with the same name as the same item. Anything that is not a
        /// PerformanceCounter, including null, is never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            PerformanceCounter p = obj as PerformanceCounter;
            if (p == null)
            {
                return false;
            }
            return p.Name == Name;
        }
        /// <summary>
        /// Looked up through ExplainText on every read using the current Name. The result is not
        /// stored on the counter.
        /// </summary>
        public string HelpText
        {
            get
            {
                return ExplainText.GetFormattedHelpText(Name);
            }
        }
        bool ShouldSerializeValue()
        {
            return false;
        }
        public string Value { get; set; }
    }




    // an Object is a description of a PerformanceMonitor object.  This is typically used to print out and
    // UI text to describe the object and what each counter is
    //
    public class PerformanceObject : RALMEDEX.Common.Collections.ObservableDomain
    {
        /// <summary>
        /// Leaves both Name and Counters null. Only the name constructor also creates an empty
        /// counter list.
        /// </summary>
        public PerformanceObject()
        {
        }

        /// <summary>
        /// Deep copy: the counter list is rebuilt through the PerformanceCounters copy constructor,
        /// which needs p.Counters to be non-null. The name is written to the field, so no
        /// PropertyChanged is raised while the new object is built.
        /// </summary>
        public PerformanceObject(PerformanceObject p)
        {
            _Name = p.Name;
            Counters = new PerformanceCounters(p.Counters);
        }

        /// <summary>
        /// Sets the field directly and starts an empty, non-null counter list, so callers can add
        /// counters at once.
        /// </summary>
        public PerformanceObject(string name)
        {
            _Name = name;
            Counters = new PerformanceCounters();
        }
        public string HelpText
        {
            get
            {
                return ExplainText.GetFormattedHelpText(_Name);
            }
        }
        private string _Name;
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                // Raises PropertyChanged through the base ObservableDomain after every assignment,
                // even when the value is unchanged.
                _Name = value;
                OnPropertyChanged("Name");
            }
        }
        public PerformanceCounters Counters { get; set; }
        public override string ToString()
        {
            return Name;
        }
        /// <summary>
        /// The hash uses Name, which Equals compares, so equal objects hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return (Name == null) ? 0 : Name.GetHashCode();
        }
        /// <summary>
        /// Two objects with the same Name are equal even when their Counters differ, so a
        /// collection keeps at most one match per name in Contains-style lookups.
        /// </summary>
        public override bool Equals(object obj)
        {
            PerformanceObject o = obj as PerformanceObject;
            if (o == null)
            {
                return false;
            }
            return o.Name == Name;
        }
    }

    // this is a collection of counters.  It is used in PerformanceObject in the Counters collection
    public class PerformanceCounters : ObservableCollection<PerformanceCounter>
    {
        public PerformanceCounters()
            : base()
        {
        }
        /// <summary>
        /// Builds a new counter for each source item through the PerformanceCounter copy
        /// constructor, so only names are copied, in the same order. counters must be non-null.
        /// </summary>
        public PerformanceCounters(PerformanceCounters counters)
        {
            for (int i = 0; i < counters.Count; i++)
            {
                Add(new PerformanceCounter(counters[i]));
            }
        }
    }

	
	// used to describe the definition of objects being monitored.  This describes
    // each motitored object, with a list of counter names that is being monitored
    // on that object
    public class PerformanceObjectSamples : Collection<PerformanceObjectSample>
    {
        /// <summary>
        /// Collection&lt;T&gt; keeps insertion order and allows duplicates and nulls. The order
        /// here becomes the row order in CreatedJaggedArrays.
        /// </summary>
        public PerformanceObjectSamples()
            : base()
        {
        }
    }

    // returns the description of an object being monitored, along with counters for that object being monitored
    [DataContract]
    public class PerformanceObjectSample
    {
        private string _InstanceName;
        /// <summary>
        /// One nullable reading per counter. A null entry marks a missing reading and never passes
        /// Evaluate.
        /// </summary>
        public Collection<Nullable<double>> _Values;

        public PerformanceObjectSample(string InstanceName)
        {
            _InstanceName = InstanceName;
            _Values = new Collection<Nullable<double>>();
        }
        [DataMember]
        public string InstanceName
        {
            get
            {
                return _InstanceName;
            }
            set
            {
                _InstanceName = value;
            }
        }
        [DataMember]
        public Collection<Nullable<double>> Values
        {
            get
            {
                return _Values;
            }
            set
            {
                _Values = value;
            }
        }
    }
    /// <summary>
    /// Holds the readings of one performance object at one collection time.
    /// PerformanceObjectSamples is the working list, while InstanceNames and Values are the
    /// DataMember copies that DataContract serialization actually carries. Name, Instances and
    /// PerformanceObjectSamples have no DataMember attribute, so they are not part of that
    /// serialized form.
    /// </summary>
    [DataContract]
    public class PerformanceObjectData
    {
        private DateTime _CollectionTime;
        public string[] _InstanceNames;
        private Double?[][] _Values;
        private string _Name;
        private Collection<string> _Instances;
        private PerformanceObjectSamples _PerformanceObjectSamples;

        /// <summary>
        /// Only the sample list is created here. InstanceNames, Values and Instances stay null
        /// until they are assigned or CreatedJaggedArrays runs.
        /// </summary>
        public PerformanceObjectData(string ObjectName, DateTime CollectionTime)
        {
            _Name = ObjectName;
            _CollectionTime = CollectionTime;
            _PerformanceObjectSamples = new PerformanceObjectSamples();
        }

        [DataMember]
        public DateTime CollectionTime
        {
            get
            {
                return _CollectionTime;
            }
            set
            {
                _CollectionTime = value;
            }
        }
        [DataMember]
        public string[] InstanceNames
        {
            get
            {
                return _InstanceNames;
            }
            set
            {
                _InstanceNames = value;
            }
        }
        [DataMember]
        public Double?[][] Values
        {
            get
            {
                return _Values;
            }
            set
            {
                _Values = value;
            }
        }
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }
        public Collection<string> Instances
        {
            get
            {
                return _Instances;
            }
            set
            {
                _Instances = value;
            }
        }
        public PerformanceObjectSamples PerformanceObjectSamples
        {
            get
            {
                return _PerformanceObjectSamples;
            }
            set
            {
                _PerformanceObjectSamples = value;
            }
        }
        /// <summary>
        /// The hash is built from the same two fields that Equals compares, so equal items hash
        /// alike.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.GetHashCodeFromFields(this, _Name, _CollectionTime);
        }

        public override bool Equals(object obj)
        {
            // The exact-type test means an instance of a subclass never equals a
            // PerformanceObjectData, even with the same name and time.
            if (obj == null || obj.GetType() != typeof(PerformanceObjectData))
            {
                return false;
            }
            PerformanceObjectData d = (PerformanceObjectData)obj;
            return ((d.Name == _Name) && (d.CollectionTime == _CollectionTime));
        }
        /// <summary>
        /// Flattens PerformanceObjectSamples into two parallel arrays: row i of Values holds the
        /// readings of the instance named in InstanceNames[i], and rows may differ in length. Both
        /// arrays are replaced on every call, so calling it again after the samples change rebuilds
        /// them from scratch. Example: samples "A" with [1, null] and "B" with [3] give
        /// InstanceNames ["A","B"] and Values [[1,null],[3]]. An empty sample list gives two empty
        /// arrays, not null.
        /// </summary>
        public void CreatedJaggedArrays()
        {
            int count;

            count = PerformanceObjectSamples.Count;
            InstanceNames = new string[count];
            Values = new Double?[count][];
            for (int i = 0; i < PerformanceObjectSamples.Count; i++)
            {
                PerformanceObjectSample p = PerformanceObjectSamples[i];
                InstanceNames[i] = p.InstanceName;
                int countCounters = p.Values.Count;
                Values[i] = new Double?[countCounters];
                for (int k = 0; k < countCounters; k++)
                {
                    // The element is copied into a new array, so later changes to the sample's
                    // Values collection do not reach the serialized rows.
                    Values[i][k] = p.Values[k];
                }
            }
        }
    }


    [DataContract]
    public class PerformanceData
    {
        private DateTime _StartTime;  

        private DateTime _EndTime; 
        private string[] _ObjectNames;
        /// <summary>
        /// Jagged array aligned with ObjectNames: ObjectData[i] lists, in time order, the data
        /// items whose Name equals ObjectNames[i], or is null when none matched.
        /// </summary>
        private PerformanceObjectData[][] _ObjectData;

        public PerformanceData()
        {
        }

        /// <summary>
        /// Every value in the Hashtable must be a PerformanceObjectData, because the typed range
        /// variable casts each value and throws on any other type. The query runs twice, once for
        /// Count and once for the copy loop, so the Hashtable must not change between the two.
        /// Example: names ["Processor","Memory"] with three Processor items stored at times t2, t1
        /// and t3 and no Memory items give ObjectData[0] = [t1, t2, t3] and ObjectData[1] = null.
        /// </summary>
        public static PerformanceData Create(string[] RequestedObjectNames, DateTime StartTime, DateTime EndTime, System.Collections.Hashtable ObjectData)
        {
            // this should return a two-dimensional jagged array of PerformanceObjectData objects.    The first dimension should be the ObjectName.  The second dimension is the data

            int countObjectNames = RequestedObjectNames.Length;
            // The requested names array is stored by reference, not copied, so the result's
            // ObjectNames is the caller's array.
            PerformanceData result = new PerformanceData();
            result.ObjectNames = RequestedObjectNames;
            result.StartTime = StartTime;
            result.EndTime = EndTime;
            result.ObjectData = new PerformanceObjectData[countObjectNames][];

            for (int i = 0; i < result.ObjectNames.Length; i++)
            {
                // Filter for the current object name
                IEnumerable<PerformanceObjectData> query = (from PerformanceObjectData d in ObjectData.Values 
                                                                    where d.Name == RequestedObjectNames[i] 
                                                                    orderby d.CollectionTime select d);                                              



                // get the count
                int count = query.Count();
                // A name with no matches gets a null row, not an empty array, so consumers must
                // check each row before reading it.
                if (count > 0)
                {
                    result.ObjectData[i] = new PerformanceObjectData[count];
                    System.Collections.IEnumerator iter = query.GetEnumerator();
                    int position = 0;
                    while (iter.MoveNext() == true)
                    {
                        PerformanceObjectData d1 = iter.Current as PerformanceObjectData;
                        // d1 is the same instance that the Hashtable holds, so the arrays that
                        // CreatedJaggedArrays fills next also appear on the caller's stored
                        // objects.
                        result.ObjectData[i][position] = d1;

                        // a kludge.  the above just returns objects with J# Nullable<> types
                        //
                        d1.CreatedJaggedArrays();
                        position++;
                    }
                }
                else
                {
                    // Array elements already start out null, so this assignment only makes the
                    // no-data case explicit.
                    result.ObjectData[i] = null;
                }
            }

            return result;
        }
        [DataMember]
        public DateTime StartTime
        {
            get
            {
                return _StartTime;
            }
            set
            {
                _StartTime = value;
            }
        }
        [DataMember]
        public DateTime EndTime
        {
            get
            {
                return _EndTime;
            }
            set
            {
                _EndTime = value;
            }
        }
        [DataMember]
        public string[] ObjectNames
        {
            get
            {
                return _ObjectNames;
            }
            set
            {
                _ObjectNames = value;
            }
        }
        [DataMember]
        public PerformanceObjectData[][] ObjectData
        {
            get
            {
                return _ObjectData;
            }
            set
            {
                _ObjectData = value;
            }
        }
    }
}
