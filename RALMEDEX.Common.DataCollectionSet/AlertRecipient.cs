/*
 * Holds one alert recipient: a notification type, a name, free-form info, an enabled flag, flags
 * that select whole severity groups, and an observable list of specific alert notifications. Every
 * property setter raises a change notification. The constructors subscribe to the list's
 * CollectionChanged event, so adding or removing entries is reported as a change to the
 * AlertNotifications property. Both constructors assign the backing fields directly and end with
 * _IsDirty false, so a new or copied recipient starts out clean.
 */
using System.Collections.Specialized;
using System.Resources;
using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace RALMEDEX.Common.DataCollectionSet
{
    public class AlertRecipient : Collections.ObservableDomain
    {
        private NotificationType _Type;
        private string _Name;
        private bool _Enabled;
        private string _Info;
        private bool _NotifyAllAlerts;
        private bool _NotifyAllWarnings;
        private bool _NotifyAllErrors;
        private bool _NotifyAllInfo;
        private bool _NotifyAllFatal;
        private bool _NotifyAllVerbose;
        private ObservableAlertNotifications _AlertNotifications = new ObservableAlertNotifications();

        /// <summary>
        /// Defaults: enabled, EventLog delivery, empty name and info, and an empty notification
        /// list. NotifyAllAlerts, warnings, errors and fatal are on, while information and verbose
        /// are off.
        /// </summary>
        public AlertRecipient()
        {
            _Enabled = true;
            _Type = NotificationType.EventLog;
            _Name = "";
            _Info = "";
            _AlertNotifications = new ObservableAlertNotifications();
            // _IsDirty comes from the base class. It is set here because no setter has run, so
            // nothing has marked the recipient as changed.
            _IsDirty = false;
            _NotifyAllAlerts = true;
            _NotifyAllInfo = false;
            _NotifyAllWarnings = true;
            _NotifyAllErrors = true;
            _NotifyAllVerbose = false;
            _NotifyAllFatal = true;
            // This handler is attached to the list created by this constructor, and it turns list
            // membership changes into property notifications.
            _AlertNotifications.CollectionChanged += new NotifyCollectionChangedEventHandler(CollectionChanged);
        }
        /// <summary>
        /// Copies field by field without going through the setters, so the copy raises no
        /// notifications and stays clean.
        /// </summary>
        public AlertRecipient(AlertRecipient r)
        {
            _Enabled = r._Enabled;
            _Type = r._Type;
            _Name = r._Name;
            _Info = r._Info;
            // A new collection is built from the source's list rather than shared with it, so
            // later adds or removes on one recipient do not touch the other.
            _AlertNotifications = new ObservableAlertNotifications(r.AlertNotifications);
            _NotifyAllInfo = r._NotifyAllInfo;
            _NotifyAllWarnings = r.NotifyAllWarnings;
            _NotifyAllErrors = r.NotifyAllErrors;
            _NotifyAllAlerts = r.NotifyAllAlerts;
            _NotifyAllVerbose = r.NotifyAllVerbose;
            _NotifyAllFatal = r.NotifyAllFatal;
            // The handler goes on the copy's own collection, never the source's.
            _AlertNotifications.CollectionChanged += new NotifyCollectionChangedEventHandler(CollectionChanged);
            _IsDirty = false;
        }
        public NotificationType Type
        {
            get { return _Type; }
            set
            {
                _Type = value;
                OnPropertyChanged("Type");
            }
        }
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }
        public bool Enabled
        {
            get { return _Enabled; }
            set
            {
                _Enabled = value;
                OnPropertyChanged("Enabled");
            }
        }
        public string Info
        {
            get { return _Info; }
            set
            {
                _Info = value;
                OnPropertyChanged("Info");
            }
        }
        public bool NotifyAllAlerts
        {
            get { return _NotifyAllAlerts; }
            set
            {
                _NotifyAllAlerts = value;
                OnPropertyChanged("NotifyAllAlerts");
            }
        }
        public bool NotifyAllWarnings
        {
            get { return _NotifyAllWarnings; }
            set
            {
                _NotifyAllWarnings = value;
                OnPropertyChanged("NotifyAllWarnings");
            }
        }
        public bool NotifyAllErrors
        {
            get { return _NotifyAllErrors; }
            set
            {
                _NotifyAllErrors = value;
                OnPropertyChanged("NotifyAllErrors");
            }
        }
        public bool NotifyAllInfo
        {
            get { return _NotifyAllInfo; }
            set
            {
                _NotifyAllInfo = value;
                OnPropertyChanged("NotifyAllInfo");
            }
        }
        public bool NotifyAllFatal
        {
            get { return _NotifyAllFatal; }
            set
            {
                _NotifyAllFatal = value;
                OnPropertyChanged("NotifyAllFatal");
            }
        }
        public bool NotifyAllVerbose
        {
            get { return _NotifyAllVerbose; }
            set
            {
                _NotifyAllVerbose = value;
                OnPropertyChanged("NotifyAllVerbose");
            }
        }
        /// <summary>
        /// Assigning a new list raises one AlertNotifications notification. Later changes to a list
        /// are reported only if CollectionChanged has been attached to that list.
        /// </summary>
        public ObservableAlertNotifications AlertNotifications
        {
            get { return _AlertNotifications; }
            set
            {
                _AlertNotifications = value;
                OnPropertyChanged("AlertNotifications");
            }
        }
        /// <summary>
        /// Forwards any add, remove or reset in the notification list as an "AlertNotifications"
        /// property change.
        /// </summary>
        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("AlertNotifications");
        }
    }
}
