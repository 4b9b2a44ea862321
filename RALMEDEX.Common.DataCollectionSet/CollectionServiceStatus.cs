/*
 * Describes the state of a collection service on one machine as display strings: when the status
 * was taken, the service state and version, the assigned DCSLocation and its name, and the
 * NTVersion and NTMaintenance strings. Two reset methods fill every field with placeholder text
 * and stamp the current local date and time. All writes go through the properties, so each one
 * raises its change event.
 */
using System;
using RALMEDEX.Common.Collections;
using RALMEDEX.Common.Utils;


namespace RALMEDEX.Common.DataCollectionSet
{
    public class CollectionServiceStatus: ObservableDomain
    {
        /// <summary>
        /// Time and date are kept as text in the short formats of the culture current at the moment
        /// they are set, not as DateTime values.
        /// </summary>
        private string _UpdateTime;
        private string _UpdateDate;
        private string _ServiceStatus;
        private string _ServiceVersion;
        private string _DCSLocation;
        private string _DCSLocationName;
        private string _NTVersion;
        private string _NTMaintenance;

        /// <summary>
        /// A new status therefore reads "Unknown" in every descriptive field and carries its
        /// construction time.
        /// </summary>
        public CollectionServiceStatus()
        {
            SetUnknown();
        }

        /// <summary>
        /// DateTime.Now is read once for the time and once for the date, so a call made exactly at
        /// midnight can pair the time from one day with the date of the next.
        /// </summary>
        public void SetUnknown()
        {
            UpdateTime = DateTime.Now.ToShortTimeString();
            UpdateDate = DateTime.Now.ToShortDateString();
            ServiceStatus = "Unknown";
            ServiceVersion = "Unknown";
            DCSLocation = "Unknown";
            DCSLocationName = "Unknown";
            NTVersion = "Unknown";
            NTMaintenance = "Unknown";	
        }

        /// <summary>
        /// Unlike SetUnknown, the service fields read "None" and the location fields read "Not
        /// assigned", while NTVersion and NTMaintenance still read "Unknown". Eight change events
        /// are raised, one per field.
        /// </summary>
        public void SetUnmanaged()
        {
            UpdateTime = DateTime.Now.ToShortTimeString();
            UpdateDate = DateTime.Now.ToShortDateString();
            ServiceStatus = "None";
            ServiceVersion = "None";
            DCSLocation = "Not assigned";
            DCSLocationName = "Not assigned";
            NTVersion = "Unknown";
            NTMaintenance = "Unknown";	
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

      public string ServiceStatus
        {
            get
            {
                return _ServiceStatus;
            }
            set
            {
                _ServiceStatus = value;
                OnPropertyChanged("ServiceStatus");
            }
        }

       
       public string ServiceVersion
        {
            get
            {
                return _ServiceVersion;
            }
            set
            {
                _ServiceVersion = value;
                OnPropertyChanged("ServiceVersion");
            }
        }


        public string DCSLocation
        {
            get
            {
                return _DCSLocation;
            }
            set
            {
                _DCSLocation = value;
                OnPropertyChanged("DCSLocation");
            }
        }

        public string DCSLocationName
        {
            get
            {
                return _DCSLocationName;
            }
            set
            {
                _DCSLocationName = value;
                OnPropertyChanged("DCSLocationName");
            }
        }

        public string NTVersion
        {
            get
            {
                return _NTVersion;
            }
            set
            {
                _NTVersion = value;
                OnPropertyChanged("NTVersion");
            }
        }


        public string NTMaintenance
        {
            get
            {
                return _NTMaintenance;
            }
            set
            {
                _NTMaintenance = value;
                OnPropertyChanged("NTMaintenance");
            }
        }

 

    }

   

}
