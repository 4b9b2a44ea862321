/*
 * Holds the settings for one alert on top of the Filter it extends: a severity, a rearm count, and
 * for each of three transitions (trigger, released, armed) a transition type plus a duration and a
 * count. Each property setter stores the value and then raises a change notification through
 * OnPropertyChanged. The enums carry numeric XmlEnum names, so XML serialization writes them as
 * digits. Two static dictionaries map the SeverityType and TransitionType values to display text.
 * Both dictionaries are shared by every instance and are filled the first time any Alert
 * constructor runs.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RALMEDEX.Common.DataCollectionSet
{
    public class Alert : Filter
    {
        private int _Rearms;
        private SeverityType _Severity;
        private TransitionType _TriggerTransitionType;
        private TransitionType _ReleasedTransitionType;
        private TransitionType _ArmedTransitionType;
        /// <summary>
        /// Every transition keeps both a duration and a count side by side, and the constructors
        /// default and copy both values whatever the transition's type is.
        /// </summary>
        private int _TriggerTransitionDuration;
        private int _ReleasedTransitionDuration;
        private int _ArmedTransitionDuration;
        private int _TriggerTransitionCount;
        private int _ReleasedTransitionCount;
        private int _ArmedTransitionCount;
        /// <summary>
        /// These are static, so all instances share them, and they stay null until the first Alert
        /// is constructed; reading SeverityTypes or TransitionTypes before then returns null.
        /// </summary>
        private static IDictionary<SeverityType, string> _SeverityTypes;
        private static IDictionary<TransitionType, string> _TransitionTypes;
        /// <summary>
        /// The digits mean different things here than in SeverityType: "3" is SevError in this enum
        /// but Warning there, and "2" is SevWarning here but Error there.
        /// </summary>
        public enum LegacySeverityType
        {
            [XmlEnum("1")]
            SevInfo = 1,
            [XmlEnum("2")]
            SevWarning = 2,
            [XmlEnum("3")]
            SevError = 3
        }
        /// <summary>
        /// The XmlEnum digits equal the integer values, so severities appear in XML as "1" to "5".
        /// ObservableAlertEvents.Description uses these integers as array indexes.
        /// </summary>
        public enum SeverityType
        {
            [XmlEnum("1")]
            Fatal = 1,
            [XmlEnum("2")]
            Error = 2,
            [XmlEnum("3")]
            Warning = 3,
            [XmlEnum("4")]
            Information = 4,
            [XmlEnum("5")]
            Verbose = 5
        }
        /// <summary>
        /// Each transition picks one of these two kinds, and the Alert keeps a duration and a count
        /// for every transition.
        /// </summary>
        public enum TransitionType
        {
            [XmlEnum("1")]
            EventCount = 1,
            [XmlEnum("2")]
            EventDuration = 2
        }

        /// <summary>
        /// Goes through the property setters, so each default raises a change notification. The
        /// defaults are: severity Error and 5 rearms; trigger and released transitions by
        /// EventCount and armed by EventDuration; durations of 300, 3600 and 300; all three counts
        /// 5.
        /// </summary>
        public Alert()
        {
            InitializeEnumDictionaries();
            this.Severity = SeverityType.Error;
            this.Rearms = 5;
            this.TriggerTransitionType = TransitionType.EventCount;
            this.ReleasedTransitionType = TransitionType.EventCount;
            this.ArmedTransitionType = TransitionType.EventDuration;
            this.TriggerTransitionDuration = 300;
            this.ReleasedTransitionDuration = 3600;
            this.ArmedTransitionDuration = 300;
            this.TriggerTransitionCount = 5;
            this.ReleasedTransitionCount = 5;
            this.ArmedTransitionCount = 5;
        }

        /// <summary>
        /// base(a) copies the Filter part. The Alert fields are then written directly to the
        /// backing fields, so building a copy raises no per-property notifications.
        /// </summary>
        public Alert(Alert a)
            : base(a)
        {
            InitializeEnumDictionaries();
            _Severity = a.Severity;
            _Rearms = a.Rearms;
            _TriggerTransitionType = a.TriggerTransitionType;
            _ReleasedTransitionType = a.ReleasedTransitionType;
            _ArmedTransitionType = a.ArmedTransitionType;
            _TriggerTransitionDuration = a.TriggerTransitionDuration;
            _ReleasedTransitionDuration = a.ReleasedTransitionDuration;
            _ArmedTransitionDuration = a.ArmedTransitionDuration;
            _TriggerTransitionCount = a.TriggerTransitionCount;
            _ReleasedTransitionCount = a.ReleasedTransitionCount;
            _ArmedTransitionCount = a.ArmedTransitionCount;
        }
        /// <summary>
        /// Every setter here and below stores without validation or an equality check, so assigning
        /// the current value still raises a notification.
        /// </summary>
        public int Rearms
        {
            get { return _Rearms; }
            set
            {
                _Rearms = value;
                OnPropertyChanged("Rearms");
            }
        }
        public SeverityType Severity
        {
            get { return _Severity; }
            set
            {
                _Severity = value;
                OnPropertyChanged("Severity");
            }
        }
        public TransitionType TriggerTransitionType
        {
            get { return _TriggerTransitionType; }
            set
            {
                _TriggerTransitionType = value;
                OnPropertyChanged("TriggerTransitionType");
            }
        }
        public TransitionType ReleasedTransitionType
        {
            get { return _ReleasedTransitionType; }
            set
            {
                _ReleasedTransitionType = value;
                OnPropertyChanged("ReleasedTransitionType");
            }
        }
        public TransitionType ArmedTransitionType
        {
            get { return _ArmedTransitionType; }
            set
            {
                _ArmedTransitionType = value;
                OnPropertyChanged("ArmedTransitionType");
            }
        }
        public int TriggerTransitionDuration
        {
            get { return _TriggerTransitionDuration; }
            set
            {
                _TriggerTransitionDuration = value;
                OnPropertyChanged("TriggerTransitionDuration");
            }
        }
        public int ReleasedTransitionDuration
        {
            get { return _ReleasedTransitionDuration; }
            set
            {
                _ReleasedTransitionDuration = value;
                OnPropertyChanged("ReleasedTransitionDuration");
            }
        }
        public int ArmedTransitionDuration
        {
            get { return _ArmedTransitionDuration; }
            set
            {
                _ArmedTransitionDuration = value;
                OnPropertyChanged("ArmedTransitionDuration");
            }
        }
        public int TriggerTransitionCount
        {
            get { return _TriggerTransitionCount; }
            set
            {
                _TriggerTransitionCount = value;
                OnPropertyChanged("TriggerTransitionCount");
            }
        }
        public int ReleasedTransitionCount
        {
            get { return _ReleasedTransitionCount; }
            set
            {
                _ReleasedTransitionCount = value;
                OnPropertyChanged("ReleasedTransitionCount");
            }
        }
        public int ArmedTransitionCount
        {
            get { return _ArmedTransitionCount; }
            set
            {
                _ArmedTransitionCount = value;
                OnPropertyChanged("ArmedTransitionCount");
            }
        }

        /// <summary>
        /// Follows the ShouldSerialize naming pattern for the SeverityTypes property and always
        /// returns false, so a serializer that honours that pattern leaves the lookup table out.
        /// </summary>
        private bool ShouldSerializeSeverityTypes()
        {
            return false;
        }
        static public IDictionary<SeverityType, string> SeverityTypes
        {
            get { return _SeverityTypes; }
        }
        private bool ShouldSerializeTransitionTypes()
        {
            return false;
        }
        static public IDictionary<TransitionType, string> TransitionTypes
        {
            get { return _TransitionTypes; }
        }
        /// <summary>
        /// The null checks let each table be built only once, even though every constructor calls
        /// this method. The key order in each table matches the enum order.
        /// </summary>
        private void InitializeEnumDictionaries()
        {
            if (_SeverityTypes == null)
            {
                _SeverityTypes = new Dictionary<SeverityType, string>();
                _SeverityTypes.Add(SeverityType.Fatal, "Fatal");
                _SeverityTypes.Add(SeverityType.Error, "Error");
                _SeverityTypes.Add(SeverityType.Warning, "Warning");
                _SeverityTypes.Add(SeverityType.Information, "Information");
                _SeverityTypes.Add(SeverityType.Verbose, "Verbose");
            }
            if (_TransitionTypes == null)
            {
                _TransitionTypes = new Dictionary<TransitionType, string>();
                // These strings are display text only; serialization uses the XmlEnum digits, not
                // these strings.
                _TransitionTypes.Add(TransitionType.EventCount, "By Event Count");
                _TransitionTypes.Add(TransitionType.EventDuration, "By Event Duration");
            }
        }
    }
}
