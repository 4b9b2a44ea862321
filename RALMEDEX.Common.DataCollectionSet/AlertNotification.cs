/*
 * Names an alert and the set of severities for which it should notify, with change notification.
 * The severity list is serialized as AlertSeverity elements inside AlertSeverities. NotifyInfo is
 * a derived view of that list and is left out of the XML.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using RALMEDEX.Common.Collections;

namespace RALMEDEX.Common.DataCollectionSet
{
    public class AlertNotification : ObservableDomain
    {
        private string _Name;
        /// <summary>
        /// Initialized at declaration, so every constructor starts from an empty list.
        /// </summary>
        private ObservableAlertSeverities _AlertSeverities = new ObservableAlertSeverities();

        public AlertNotification()
        {
        }

        public AlertNotification(string Name)
        {
            _Name = Name;
        }

        public AlertNotification(string Name, Alert.SeverityType Severity)
        {
            _Name = Name;
            _AlertSeverities.Add(Severity);
        }

        /// <summary>
        /// Copies each severity into this object's own list, so later changes to either list do not
        /// affect the other; a null list in the source leaves this one empty.
        /// </summary>
        public AlertNotification(AlertNotification a)
        {
            _Name = a.Name;
            if (a.AlertSeverities != null)
            {
                foreach (Alert.SeverityType s in a.AlertSeverities)
                {
                    _AlertSeverities.Add(s);
                }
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
                OnPropertyChanged("Name");
            }
        }

        [System.Xml.Serialization.XmlArrayItem(ElementName = "AlertSeverity", Type = typeof(Alert.SeverityType))]
        [System.Xml.Serialization.XmlArray(ElementName = "AlertSeverities")]
        public ObservableAlertSeverities AlertSeverities
        {
            get
            {
                return _AlertSeverities;
            }
            set
            {
                _AlertSeverities = value;
                OnPropertyChanged("AlertSeverities");
            }
        }

        #region NotifyInfo Property

        /// <summary>
        /// XmlSerializer consults ShouldSerializeNotifyInfo and, given false, never writes
        /// NotifyInfo, whose value is already carried by AlertSeverities.
        /// </summary>
        public bool ShouldSerializeNotifyInfo()
        {
            return false;
        }

        /// <summary>
        /// True while Information is in the list. Setting true adds it only if absent, and setting
        /// false removes it only if present, so repeated sets neither duplicate nor fail. This
        /// property raises no change event of its own and needs AlertSeverities to be non-null.
        /// </summary>
        public bool NotifyInfo
        {
            get
            {
                return _AlertSeverities.Contains(Alert.SeverityType.Information);
            }
            set
            {
                if (value == true)
                {
                    if (!_AlertSeverities.Contains(Alert.SeverityType.Information))
                    {
                        _AlertSeverities.Add(Alert.SeverityType.Information);
                    }
                }
                else
                {
                    if (_AlertSeverities.Contains(Alert.SeverityType.Information))
                    {
                        _AlertSeverities.Remove(Alert.SeverityType.Information);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns null for a notification built without a name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
