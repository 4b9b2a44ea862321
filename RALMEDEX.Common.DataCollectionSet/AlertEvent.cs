/*
 * Represents one triggered alert with property-change notification. It is filled either property
 * by property or all at once by parsing a comma-separated record through RecordText. Each setter
 * stores its value and announces its own name, and the LocalDateTime setter also rebuilds
 * DisplayableDateTime. The RecordText setter reads GMTOffset, so the offset must be set before the
 * record text for LocalDateTime to come out shifted.
 */
using System;

using System.Linq;
using RALMEDEX.Common.Collections;
using System.Xml.Serialization;


namespace RALMEDEX.Common.DataCollectionSet
{
    public class AlertEvent : ObservableDomain
    {
        private string _Machine;
        private string _AlertName;
        private string _Message;
        private string _TriggeredValues;
        private string _TriggeredInstance;
        private DateTime _LocalDateTime;
        private DateTime _DateTime;
        private string _DisplayableDateTime;
        private Alert.SeverityType _Severity;

        /// <summary>
        /// Whole hours subtracted from the record's time to give LocalDateTime; 0 leaves both times
        /// equal.
        /// </summary>
        private int _GMTOffset;

        private string _RecordText;

        /// <summary>
        /// Strings start empty rather than null, while both DateTime fields keep DateTime.MinValue
        /// and _DisplayableDateTime stays null until set.
        /// </summary>
        public AlertEvent()
            : base()
        {
            _Machine = "";
            _Severity = Alert.SeverityType.Verbose;
            _AlertName = "";
            _Message = "";
            _TriggeredValues = "";
            _TriggeredInstance = "";

            _RecordText = "";

            _GMTOffset = 0;
        }

        public string Machine
        {
            get
            {
                return _Machine;
            }
            set
            {
                _Machine = value;
                OnPropertyChanged("Machine");
            }
        }


        public string AlertName
        {
            get
            {
                return _AlertName;
            }
            set
            {
                _AlertName = value;
                OnPropertyChanged("AlertName");
            }
        }

        public string Message
        {
            get
            {
                return _Message;
            }
            set
            {
                _Message = value;
                OnPropertyChanged("Message");
            }
        }

        public string TriggeredValues	
        {
            get
            {
                return _TriggeredValues;
            }
            set
            {
                _TriggeredValues = value;
                OnPropertyChanged("TriggeredValues");
            }
        }

        public string TriggeredInstance	
        {
            get
            {
                return _TriggeredInstance;
            }
            set
            {
                _TriggeredInstance = value;
                OnPropertyChanged("TriggeredInstance");
            }
        }

        /// <summary>
        /// The derived display text uses the current culture's short date and time patterns, so it
        /// reads differently on machines with different regional settings.
        /// </summary>
        public DateTime LocalDateTime
        {
            get
            {
                return _LocalDateTime;
            }
            set
            {
                _LocalDateTime = value;
                OnPropertyChanged("LocalDateTime");

                // Keeps DisplayableDateTime in step with every set of LocalDateTime, RecordText's
                // included.
                DisplayableDateTime = _LocalDateTime.ToShortDateString() + " " + _LocalDateTime.ToShortTimeString();
            }
        }

        /// <summary>
        /// Holds the record's time as written, before the GMTOffset shift.
        /// </summary>
        public DateTime DateTime
        {
            get
            {
                return _DateTime;
            }
            set
            {
                _DateTime = value;
                OnPropertyChanged("DateTime");
            }
        }

        public string DisplayableDateTime
        {
            get
            {
                return _DisplayableDateTime;
            }
            set
            {
                _DisplayableDateTime = value;
                OnPropertyChanged("DisplayableDateTime");
            }
        }

        public Alert.SeverityType Severity
        {
            get
            {
                return _Severity;
            }
            set
            {
                _Severity = value;
                OnPropertyChanged("Severity");
            }
        }

        public int GMTOffset
        {
            get
            {
                return _GMTOffset;
            }
            set
            {
                _GMTOffset = value;
                OnPropertyChanged("GMTOffset");
            }
        }

        /// <summary>
        /// Write-only: there is no getter, and each assignment parses the record into the other
        /// fields.
        /// </summary>
        public string RecordText
        {
            set
            {
                // Stored before any check, so a rejected or failing record still replaces the
                // text.
                _RecordText = value;

                // AlertEvent property values will be extracted from the value
                // _RecordText containes a comma separated list of values

                string[] FieldValues = _RecordText.Split(new char[] { ',' });

                // IF there are unexpected number of fields in the record
                // or the record is not for an Alert event
                // do not parse the values

                if ((FieldValues.Length < 22)
                    || (FieldValues[2] != "RALMEDEX.AlertEvent"))
                {
                    // A rejected record changes no other field and raises no change event.
                    return;
                }

                // Fields 3 to 9 hold year, month, day, hour, minute, second and millisecond.
                // int.Parse throws on a non-numeric field, and the DateTime constructor throws on
                // an out-of-range part such as month 13; in both cases only _RecordText has
                // changed so far.
                int year = int.Parse(FieldValues[3]);
                int month = int.Parse(FieldValues[4]);
                int day = int.Parse(FieldValues[5]);
                int hours = int.Parse(FieldValues[6]);
                int minutes = int.Parse(FieldValues[7]);
                int seconds = int.Parse(FieldValues[8]);
                int milliseconds = int.Parse(FieldValues[9]);

                _DateTime = new DateTime(year, month, day, hours, minutes, seconds, milliseconds);

                // Example: with GMTOffset 5, a record time of 10:00 gives LocalDateTime 05:00;
                // with an offset of -3 it gives 13:00.
                TimeSpan TS = new TimeSpan(GMTOffset, 0, 0);

                // Assigned through the property so DisplayableDateTime follows it and both are
                // announced; _DateTime above is set directly and is not announced.
                LocalDateTime = new DateTime(year, month, day, hours, minutes, seconds, milliseconds) - TS;

                // Fields 16, 17, 19 and 21 are taken by position alone, so a comma inside any
                // earlier value shifts every later index.
                _AlertName = FieldValues[16];
                _TriggeredInstance = FieldValues[17];
                // The code is divided by 100 in integer division before the cast, so "300" and
                // "399" both become enum value 3.
                _Severity = (Alert.SeverityType)((int.Parse(FieldValues[18]))/100);

                _Message = FieldValues[19];
                _TriggeredValues = FieldValues[21];

                // RecordText, LocalDateTime and DisplayableDateTime are announced. Listeners bound
                // to the other fields set above are not notified.
                OnPropertyChanged("RecordText");

            }
        }
    }
}
