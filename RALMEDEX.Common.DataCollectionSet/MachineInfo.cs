/*
 * Holds what is known about one monitored machine: its collection service status, its samples, the
 * performance objects it offers, and the date and time the information was taken, as short-format
 * text. A new instance starts with an "Unknown" status, a new sample set and the current date and
 * time. AvailableObjects stays null until assigned.
 */
using System;

using RALMEDEX.Common.Collections;
using System.Xml.Serialization;
using RALMEDEX.Common.PerformanceData;
using RALMEDEX.Common.Utils;

namespace RALMEDEX.Common.DataCollectionSet
{
    public class MachineInfo : ObservableDomain
    {
        PerformanceObjects _AvailableObjects;
        private string _CollectTime = "";
        private string _CollectDate = "";

        public MachineInfo()
            : base()
        {
            Status = new CollectionServiceStatus();
            Samples = new PerformanceDataSamples();
            _CollectDate = DateTime.Now.ToShortDateString();
            _CollectTime = DateTime.Now.ToShortTimeString();
        }

        /// <summary>
        /// Status and Samples are auto-properties and raise no change event when replaced; only
        /// AvailableObjects, CollectDate and CollectTime announce themselves.
        /// </summary>
        public CollectionServiceStatus Status { set; get; }

        public PerformanceDataSamples Samples { get; set; }

        public PerformanceObjects AvailableObjects 
        {
            get
            {
                return _AvailableObjects;
            }
            set
            {
                _AvailableObjects = value;
                OnPropertyChanged("AvailableObjects");
            }
        }
    
        public string CollectDate
        {
            get
            {
                return _CollectDate;
            }
            set
            {
                _CollectDate = value;
                OnPropertyChanged("CollectDate");
            }
        }

        public string CollectTime
        {
            get
            {
                return _CollectTime;
            }
            set
            {
                _CollectTime = value;
                OnPropertyChanged("CollectTime");
            }
        }
    }

    
}
