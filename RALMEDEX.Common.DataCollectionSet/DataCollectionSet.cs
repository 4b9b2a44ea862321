/*
 * Holds one data collection set's settings. These are scalar options for naming, scheduling, data
 * files, discovery records and messaging, plus child collections of performance objects, alerts,
 * recipients, templates, filters and registry strings. Every instance gets an id from a static
 * counter, and Equals compares only that id. After ActivateEventHandlers runs, a change to a wired
 * collection, one of its items or the SMTP configuration sets IsDirty. Two helpers derive values
 * from the settings: BuildFullPath turns a set name into a file path with invalid characters
 * removed, and the CollectionPeriod getter packs the weekday flags and times into one string for
 * XML output.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

using RALMEDEX.Common.PerformanceData;
using RALMEDEX.Common.Collections;

namespace RALMEDEX.Common.DataCollectionSet
{
   /// <summary>
   /// Inherits OnPropertyChanged and the _IsDirty field from ObservableDomain. Most setters here
   /// raise a change notification. Dirty tracking, however, comes only from the collection handlers
   /// wired in ActivateEventHandlers and from direct IsDirty assignments.
   /// </summary>
   public class DataCollectionSet : ObservableDomain
   {
      /// <summary>
      /// Shared by every instance in the process and never reset. Both constructors read it and
      /// then post-increment it. The first object built gets id 1, the next gets 2, and so on.
      /// </summary>
      private static int _LatestInstanceId = 1;
      /// <summary>
      /// Assigned once in a constructor and exposed through a getter only, so it stays fixed for
      /// the object's lifetime. Equals compares nothing else.
      /// </summary>
      private int _InstanceId;

      public bool ShouldNotSerializeLatestInstanceId()
      {
          return false;
      }

      #region Private Fields

      // General two stage
      private string _DataCollectionSetName;
      /// <summary>
      /// Dates are kept as plain strings. This class never parses or validates them, so whatever
      /// format the caller supplies comes back unchanged.
      /// </summary>
      private string _CreateDate;
      private string _ModifiedDate;
      private string _EditProcess;
      private string _Version;
      private string _UserName;
      private string _Protected;
      private string _DCSLocation;
      private string _DCSLocationName;
      private bool _ExportFlag;
      private string _NTVersion;
      private string _NTExtraVersionInfo;
      private string _ParmsModifiedDate;
      private string _ServiceVersion;

      // Interval
      private short _CycleDuration;
      private short _CycleHour;
      private string _CycleEndCommand;
      private bool _CycleEndCommandInhibit;
      private string _CycleEndCommandLaunch;
      private short _CycleEndCommandLaunchDelay;
      private string _OnErrorCommand;
      private short _CycleDataReadyDelay;
      private short _StartMarkerSecs;
      private short _IntervalSeconds;
      private string _NextDCS;
      private short _NextDCSActivateHour;
      private short _NextDCSActivateMinute;
      private bool _IntervalPriorityBoost;
      private bool _InvokeCollectionPeriod;
      private bool _CollectionPeriodIncludesSunday;
      /// <summary>
      /// The seven weekday flags are read by the CollectionPeriod getter in Sunday-to-Saturday
      /// order. Each true flag contributes its digit, from 0 for Sunday to 6 for Saturday.
      /// </summary>
      private bool _CollectionPeriodIncludesMonday;
      private bool _CollectionPeriodIncludesTuesday;
      private bool _CollectionPeriodIncludesWednesday;
      private bool _CollectionPeriodIncludesThursday;
      private bool _CollectionPeriodIncludesFriday;
      private bool _CollectionPeriodIncludesSaturday;
      /// <summary>
      /// These four hour/minute pairs are appended as plain numbers by the CollectionPeriod getter.
      /// A minute of 5 is written as "5", not "05".
      /// </summary>
      private short _CollectionPeriodStartTimeHour;
      private short _CollectionPeriodStartTimeMinute;
      private short _CollectionPeriodSuspendTimeHour;
      private short _CollectionPeriodSuspendTimeMinute;

      // Data
      private string _DataPath;
      private bool _EnableDiskLimit;
      private string _DiskLimitUnits;
      /// <summary>
      /// Both disk limits are short, so neither can exceed 32767. Nothing in this class checks them
      /// against each other or against DiskLimitUnits.
      /// </summary>
      private short _DiskLimitMB;
      private short _DiskLimitPct;
      private bool _DataFileSharing;
      private string _DataFileNameSeparator;
      private bool _DataFileYearIndicator;
      private string _DataFileCustomQualifier;
      private bool _SmfCompression;
      private bool _SmfCompressionSelfExtracting;
      private bool _SmfCompressionAutoDelete;
      private short _CurrentFileMigrationDays;
      private short _PreviousFileMigrationDays;
      private short _ArchivedFileRetentionDays;
      private string _AutomaticFileManagement;
      private string _NamedFileDCS;
      private string _DataFileDelimiter;
      private bool _PercentCapping;


      // Miscellaneous
      private bool _WriteDiscovery;
      private bool _HeaderFormat;
      private bool _SuppressTotal;
      private bool _CollectNewObjects;
      private string _DiscoveryRecordObjects;
      private bool _Type5DiscoveryRecords;
      private bool _Type6DiscoveryRecords;
      private bool _Type7DiscoveryRecords;
      private bool _ActiveFilterRecords;
      private bool _DiskConfigurationRecords;
      private bool _NT4Compatibility;
      private bool _WriteBaseCounters;
      private bool _ReportRegistryInfo;
      /// <summary>
      /// This is the only collection with an explicit backing field. Its property setter raises a
      /// change notification, which the auto-property collections further down do not do.
      /// </summary>
      private RegistryStrings _RegistryConfigurations;


      // Messaging
      private bool _InfoMessageReporting;
      private bool _WarningMessageReporting;
      private bool _EventLogging;
      private bool _LogFileCreate;
      private bool _LogFileSharing;
      private short _LogFileSize;
      private short _LogFileAge;

      #endregion

      /// <summary>
      /// Starts as an empty string rather than null. It only changes through SetFullPath, the
      /// FullPath setter or the copy constructor.
      /// </summary>
      private string _FullPath = "";


      #region Temporary Copy Constructor
      /// <summary>
      /// Builds an independent copy of dcs. Scalars are copied field by field and each collection
      /// is rebuilt through its own copy constructor. No event handlers are attached, so the caller
      /// must run ActivateEventHandlers on the copy before it will track dirty state.
      /// </summary>
      public DataCollectionSet(DataCollectionSet dcs)
      {
          // The copy takes a fresh id instead of dcs.InstanceId. Because Equals compares ids, a
          // copy never equals the set it was made from.
          _InstanceId = _LatestInstanceId++;

        // Each collection is constructed from its counterpart in dcs. How deep the copy goes is up
        // to those collection types, but the copy never holds dcs's collection instances
        // themselves.
        this.Objects = new PerformanceObjects(dcs.Objects);
        this.Alerts = new ObservableAlerts(dcs.Alerts);
        this.AlertRecipients = new ObservableAlertRecipients(dcs.AlertRecipients);
        // Deployed machines are not carried over: the copy always starts with an empty Nodes, so
        // HasDeployedMachines is false on a fresh copy.
        this.DeployedMachines = new Nodes();
        this.SmtpAlertConfig = new SmtpAlertConfiguration(dcs.SmtpAlertConfig);
        this.AlertTemplates = new ObservableAlertTemplates(dcs.AlertTemplates);
        this.Filters = new Filters(dcs.Filters);
        this.FilterTemplates = new ObservableAlertTemplates(dcs.FilterTemplates);

            // General two-stage
        this._DataCollectionSetName = dcs.DataCollectionSetName;
        this._CreateDate = dcs.CreateDate;
        this._ModifiedDate = dcs.ModifiedDate;
        this._EditProcess = dcs.EditProcess;
        this._Version = dcs.Version;
        this._UserName = dcs.UserName;
        this._Protected = dcs.Protected;
        this._ExportFlag = dcs.ExportFlag;
        this._NTVersion = dcs.NTVersion;
        this._NTExtraVersionInfo = dcs.NTExtraVersionInfo;
        this._ParmsModifiedDate = dcs.ParmsModifiedDate;
        // The copy points at the same file as dcs until SetFullPath or the FullPath setter gives
        // it another.
        this._FullPath = dcs.FullPath;

            // Interval
        this._CycleDuration = dcs.CycleDuration;
        this._CycleHour = dcs.CycleHour;
        this._CycleEndCommand = dcs.CycleEndCommand;
        this._CycleEndCommandInhibit = dcs.CycleEndCommandInhibit;
        this._CycleEndCommandLaunch = dcs.CycleEndCommandLaunch;
        this._CycleEndCommandLaunchDelay = dcs.CycleEndCommandLaunchDelay;
        this._OnErrorCommand = dcs.OnErrorCommand;
        this._CycleDataReadyDelay = dcs.CycleDataReadyDelay;
        this._StartMarkerSecs = dcs.StartMarkerSecs;
        this._IntervalSeconds = dcs.IntervalSeconds;
        this._NextDCS = dcs.NextDCS;
        this._NextDCSActivateHour = dcs.NextDCSActivateHour;
        this._NextDCSActivateMinute = dcs.NextDCSActivateMinute;
        this._IntervalPriorityBoost = dcs.IntervalPriorityBoost;
        this._InvokeCollectionPeriod = dcs.InvokeCollectionPeriod;
        this._CollectionPeriodIncludesSunday = dcs.CollectionPeriodIncludesSunday;
        this._CollectionPeriodIncludesMonday = dcs.CollectionPeriodIncludesMonday;
        this._CollectionPeriodIncludesTuesday = dcs.CollectionPeriodIncludesTuesday;
        this._CollectionPeriodIncludesWednesday = dcs.CollectionPeriodIncludesWednesday;
        this._CollectionPeriodIncludesThursday = dcs.CollectionPeriodIncludesThursday;
        // Reads dcs's private field, which the same class may access. The property getter returns
        // this field directly, so the value matches what the property would give.
        this._CollectionPeriodIncludesFriday = dcs._CollectionPeriodIncludesFriday;
        this._CollectionPeriodIncludesSaturday = dcs.CollectionPeriodIncludesSaturday;
        this._CollectionPeriodStartTimeHour = dcs.CollectionPeriodStartTimeHour;
        this._CollectionPeriodStartTimeMinute = dcs.CollectionPeriodStartTimeMinute;
        this._CollectionPeriodSuspendTimeHour = dcs._CollectionPeriodSuspendTimeHour;
        this._CollectionPeriodSuspendTimeMinute = dcs._CollectionPeriodSuspendTimeMinute;

            // Data
        this._DataPath = dcs.DataPath;
        this._EnableDiskLimit = dcs.EnableDiskLimit;
        this._DiskLimitUnits = dcs.DiskLimitUnits;
        this._DiskLimitPct = dcs.DiskLimitPct;
        this._DiskLimitMB = dcs.DiskLimitMB;
        this._DataFileDelimiter = dcs.DataFileDelimiter;
        this._PercentCapping = dcs.PercentCapping;
        
        this._DataFileSharing = dcs.DataFileSharing;
        this._DataFileNameSeparator = dcs.DataFileNameSeparator;
        this._DataFileYearIndicator = dcs.DataFileYearIndicator;
        this._AutomaticFileManagement = dcs.AutomaticFileManagement;
        // The three day-count fields are copied straight from dcs's fields. As with Friday above,
        // the result is the same value the getters would return.
        this._CurrentFileMigrationDays = dcs._CurrentFileMigrationDays;
        this._PreviousFileMigrationDays = dcs._PreviousFileMigrationDays;
        this._ArchivedFileRetentionDays = dcs._ArchivedFileRetentionDays;
        this._NamedFileDCS = dcs.NamedFileDCS;
        this._DataFileCustomQualifier = dcs.DataFileCustomQualifier;
        this._DCSLocation = dcs.DCSLocation;
        this._DCSLocationName = dcs.DCSLocationName;
        this._SmfCompression = dcs.SmfCompression;
        this._SmfCompressionAutoDelete = dcs.SmfCompressionAutoDelete;
        this._SmfCompressionSelfExtracting = dcs._SmfCompressionSelfExtracting;


            // Miscellaneous
        this._WriteDiscovery = dcs.WriteDiscovery;
        this._ServiceVersion = dcs.ServiceVersion;
        this._HeaderFormat = dcs.HeaderFormat;
        this._SuppressTotal = dcs.SuppressTotal;
        this._CollectNewObjects = dcs.CollectNewObjects;
        this._DiscoveryRecordObjects = dcs.DiscoveryRecordObjects;
        this._Type5DiscoveryRecords = dcs.Type5DiscoveryRecords;
        this._Type6DiscoveryRecords = dcs.Type6DiscoveryRecords;
        this._Type7DiscoveryRecords = dcs.Type7DiscoveryRecords;
        this._ActiveFilterRecords = dcs.ActiveFilterRecords;
        this._DiskConfigurationRecords = dcs.DiskConfigurationRecords;
        this._NT4Compatibility = dcs.NT4Compatibility;
        this._WriteBaseCounters = dcs.WriteBaseCounters;
        this._ReportRegistryInfo = dcs.ReportRegistryInfo;
        // Rebuilt through its copy constructor like the other collections, so edits to the copy's
        // registry configurations do not touch dcs.
        this._RegistryConfigurations = new RegistryStrings(dcs.RegistryConfigurations);

            // Messaging
        this._InfoMessageReporting = dcs.InfoMessageReporting;
        this._WarningMessageReporting = dcs.WarningMessageReporting;
        this._EventLogging = dcs.EventLogging;
        this._LogFileCreate = dcs.LogFileCreate;
        this._LogFileSharing = dcs.LogFileSharing;
        this._LogFileSize = dcs.LogFileSize;
        // By this point every setting and collection of dcs has been reproduced. InstanceId and
        // DeployedMachines are the two things that differ from the source.
        this._LogFileAge = dcs.LogFileAge;

      }

      public bool ShouldSerializeIsMasterDataCollectionSet() { return false; }
      public bool IsMasterDataCollectionSet()
      {
         // Uses string equality, which is ordinal and case-sensitive, so "master collection set"
         // does not match. A null name returns false.
         return this._DataCollectionSetName == "Master Collection Set";
      }



      #endregion

      

      public bool ShouldNotSerializeInstanceId() { return false; }
      /// <summary>
      /// Read-only and set only in the constructors, so two live instances never share a value
      /// unless the counter wraps after int.MaxValue constructions.
      /// </summary>
      public int InstanceId
      {
          get { return _InstanceId; }
      }

      /// <summary>
      /// Wires this set's dirty tracking. It must be called after the collection properties hold
      /// their final instances. If a collection property is reassigned later, the new instance is
      /// not watched and the old one still is.
      /// </summary>
      public void ActivateEventHandlers()
      {
          // A collection-level change, such as an add, remove or reset, in any of these six
          // collections ends in CollectionChanged and sets IsDirty. FilterTemplates and
          // DeployedMachines are not in this list, so changes to them never set IsDirty through
          // these handlers.
          this.Objects.CollectionChanged       += new NotifyCollectionChangedEventHandler(CollectionChanged);
          this.Alerts.CollectionChanged        += new NotifyCollectionChangedEventHandler(CollectionChanged);
          this.AlertRecipients.CollectionChanged += new NotifyCollectionChangedEventHandler(CollectionChanged);
          this.AlertTemplates.CollectionChanged += new NotifyCollectionChangedEventHandler(CollectionChanged);
          this.Filters.CollectionChanged += new NotifyCollectionChangedEventHandler(CollectionChanged);
          this.RegistryConfigurations.CollectionChanged += new NotifyCollectionChangedEventHandler(CollectionChanged);

          // These collection types expose a CollectionItemPropertyChangedHandler event.
          // Subscribing to it lets an edit inside an existing item mark the set dirty even when
          // the collection's membership is unchanged.
          this.Objects.CollectionItemPropertyChangedHandler         += new PropertyChangedEventHandler(CollectionItemPropertyChanged);
          this.Alerts.CollectionItemPropertyChangedHandler          += new PropertyChangedEventHandler(CollectionItemPropertyChanged);
          this.AlertRecipients.CollectionItemPropertyChangedHandler += new PropertyChangedEventHandler(CollectionItemPropertyChanged);
          this.AlertTemplates.CollectionItemPropertyChangedHandler  += new PropertyChangedEventHandler(CollectionItemPropertyChanged);
          this.Filters.CollectionItemPropertyChangedHandler += new PropertyChangedEventHandler(CollectionItemPropertyChanged);
          this.RegistryConfigurations.CollectionItemPropertyChangedHandler += new PropertyChangedEventHandler(CollectionItemPropertyChanged);
          // The SMTP configuration is a single object, not a collection, so only its own
          // PropertyChanged is observed.
          this.SmtpAlertConfig.PropertyChanged += new PropertyChangedEventHandler(SmtpAlertConfigurationChanged);
      }
      /// <summary>
      /// Reverses ActivateEventHandlers. It should run against the same collection instances that
      /// were wired. Calling it on instances that were never subscribed leaves them untouched,
      /// because removing an unsubscribed delegate does nothing.
      /// </summary>
      public void DeactivateEventHandlers()
      {
          // Removal works even with freshly created delegates, because delegate equality compares
          // the target object and the method, not the delegate instance.
          this.Objects.CollectionChanged -= new NotifyCollectionChangedEventHandler(CollectionChanged);
          this.Alerts.CollectionChanged -= new NotifyCollectionChangedEventHandler(CollectionChanged);
          this.AlertRecipients.CollectionChanged -= new NotifyCollectionChangedEventHandler(CollectionChanged);
          this.AlertTemplates.CollectionChanged -= new NotifyCollectionChangedEventHandler(CollectionChanged);
          this.Filters.CollectionChanged -= new NotifyCollectionChangedEventHandler(CollectionChanged);
         
          this.RegistryConfigurations.CollectionChanged -= new NotifyCollectionChangedEventHandler(CollectionChanged);

          this.Objects.CollectionItemPropertyChangedHandler -= new PropertyChangedEventHandler(CollectionItemPropertyChanged);
          this.Alerts.CollectionItemPropertyChangedHandler -= new PropertyChangedEventHandler(CollectionItemPropertyChanged);
          this.AlertRecipients.CollectionItemPropertyChangedHandler -= new PropertyChangedEventHandler(CollectionItemPropertyChanged);
          this.AlertTemplates.CollectionItemPropertyChangedHandler -= new PropertyChangedEventHandler(CollectionItemPropertyChanged);
          this.Filters.CollectionItemPropertyChangedHandler -= new PropertyChangedEventHandler(CollectionItemPropertyChanged);
          this.RegistryConfigurations.CollectionItemPropertyChangedHandler -= new PropertyChangedEventHandler(CollectionItemPropertyChanged);
          this.SmtpAlertConfig.PropertyChanged -= new PropertyChangedEventHandler(SmtpAlertConfigurationChanged);
      }
      /// <summary>
      /// Creates an empty set. Version is set to "5", every other string is null, numbers are 0 and
      /// flags are false. Handlers are not attached until ActivateEventHandlers is called.
      /// </summary>
      public DataCollectionSet()
      {
         this._Version = "5";
          // Consumes the next value of the shared counter, exactly as the copy constructor does.
          _InstanceId = _LatestInstanceId++;

        // Each collection starts empty, and only the SMTP configuration is an object rather than a
        // collection.
        this.Objects = new PerformanceObjects();
        this.Alerts = new ObservableAlerts();
        this.AlertRecipients = new ObservableAlertRecipients();
        this.DeployedMachines = new Nodes();

         this.SmtpAlertConfig = new SmtpAlertConfiguration();
         this.AlertTemplates = new ObservableAlertTemplates();
         this.Filters = new Filters();

         // Assigned through the property rather than the field, so
         // OnPropertyChanged("RegistryConfigurations") fires during construction. The other
         // collections are auto-properties and raise nothing.
         this.RegistryConfigurations = new RegistryStrings();
     }

     /// <summary>
     /// Takes the set name at the moment of the call. Renaming the set afterwards leaves _FullPath
     /// unchanged until SetFullPath is called again.
     /// </summary>
     public void SetFullPath(string DirectoryName, string FileExtension)
     {
         this._FullPath = BuildFullPath(DirectoryName, this.DataCollectionSetName, FileExtension);
     }

     /// <summary>
     /// Joins the name and extension, removes every character the platform forbids in file names,
     /// then combines the result with the directory. For example, directory "C:\Data", name
     /// "Daily/Set" and extension "dcs" give "Daily/Set.dcs". Dropping '/' leaves "DailySet.dcs",
     /// and the final result is "C:\Data\DailySet.dcs".
     /// </summary>
     public static string BuildFullPath(string DirectoryName, string DataCollectionSetName, string FileExtension)
     {
         // The dot is always added. An empty extension leaves a trailing dot, as in "Name.", and a
         // null name is treated as empty by string concatenation, giving ".dcs".
         string FileName = DataCollectionSetName + "." + FileExtension;
         // Each invalid character is removed everywhere it occurs. Because path separators are
         // among them, the file name can never add subfolders beneath DirectoryName.
         foreach (char c in Path.GetInvalidFileNameChars())
         {
            FileName = FileName.Replace(c.ToString(), "");
         }
         // Path.Combine throws ArgumentNullException when DirectoryName is null. An empty
         // DirectoryName returns just the cleaned file name.
         return Path.Combine(DirectoryName, FileName);
     }

      public bool ShouldSerializeCanApply() { return false; }
      /// <summary>
      /// Returns the dirty flag unchanged. A set can be applied exactly when a tracked change has
      /// happened since IsDirty was last cleared.
      /// </summary>
      public bool CanApply()
      {
         return this._IsDirty;
      }

     /// <summary>
     /// Returning false tells XmlSerializer to leave FullPath out of the XML, so a deserialized set
     /// keeps the empty initial path until one is assigned.
     /// </summary>
     public bool ShouldSerializeFullPath() { return false; }
     public string FullPath
     {
        get
        {
           return this._FullPath;
        }
        set
        {
           this._FullPath = value;
        }
     }

     /// <summary>
     /// Reads and writes the _IsDirty field inherited from ObservableDomain. Setting the flag
     /// raises a change notification that observers can bind to.
     /// </summary>
     public override Boolean IsDirty
     {
         get
         {
             return this._IsDirty;
         }
         set
         {
             // Raises IsDirty every time it is set, even if the value does not change. Each
             // collection edit therefore produces another notification while the set is already
             // dirty.
             this._IsDirty = value;
             OnPropertyChanged("IsDirty");
         }
     }

     /// <summary>
     /// All three handlers ignore sender and event arguments. Any change at all sets IsDirty to
     /// true, and only code outside these handlers can clear it.
     /// </summary>
     private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
     {
          this.IsDirty = true;
     }

     private void CollectionItemPropertyChanged(object sender, PropertyChangedEventArgs e)
     {
         this.IsDirty = true;
     }

     private void SmtpAlertConfigurationChanged(object sender, PropertyChangedEventArgs e)
     {
          this.IsDirty = true;
     }

                    /// <summary>
                    /// The only setter here that compares before notifying. Assigning the same name
                    /// again raises no PropertyChanged.
                    /// </summary>
                    public string DataCollectionSetName
                     {
                        get
                        {
                           return this._DataCollectionSetName;
                        }
                        set
                        {
                           // String inequality compares contents, not references. For example,
                           // "Daily" to "Daily" is no change, and null to "Daily" is a change.
                           Boolean ValueIsDifferent = this._DataCollectionSetName != value;
                           this._DataCollectionSetName = value;
                           if (ValueIsDifferent)
                           {
                              OnPropertyChanged("DataCollectionSetName");
                           }
                        }
                     }
                    /// <summary>
                    /// Unlike DataCollectionSetName, this and most of the setters below raise
                    /// PropertyChanged on every assignment, even when the value is unchanged.
                    /// </summary>
                    public string CreateDate
                     {
                        get
                        {
                           return this._CreateDate;
                        }
                        set
                        {
                           this._CreateDate = value;
                           OnPropertyChanged("CreateDate");
                        }
                     }
                    public string ModifiedDate
                     {
                        get
                        {
                           return this._ModifiedDate;
                        }
                        set
                        {
                           this._ModifiedDate = value;
                     OnPropertyChanged("ModifiedDate");
                        }
                     }
                    /// <summary>
                    /// Raises no PropertyChanged, so observers are not told when EditProcess
                    /// changes.
                    /// </summary>
                    public string EditProcess
                     {
                        get
                        {
                           return this._EditProcess;
                        }
                        set
                        {
                           this._EditProcess = value;
                        }
                     }
                    /// <summary>
                    /// Also raises no notification. The default constructor sets "5"; the copy
                    /// constructor takes the source's value.
                    /// </summary>
                    public string Version
                     {
                        get
                        {
                           return this._Version;
                        }
                        set
                        {
                           this._Version = value;
                        }
                     }
                    public string UserName
                     {
                        get
                        {
                           return this._UserName;
                        }
                        set
                        {
                           this._UserName = value;
                           OnPropertyChanged("UserName");
                        }
                     }
                    public string Protected
                     {
                        get
                        {
                           return this._Protected;
                        }
                        set
                        {
                           this._Protected = value;
                           OnPropertyChanged("Protected");
                        }
                     }
                    public string DCSLocation
                     {
                        get
                        {
                           return this._DCSLocation;
                        }
                        set
                        {
                           this._DCSLocation = value;
                           OnPropertyChanged("DCSLocation");
                        }
                     }
                    public string DCSLocationName
                     {
                        get
                        {
                           return this._DCSLocationName;
                        }
                        set
                        {
                           this._DCSLocationName = value;
                           OnPropertyChanged("DCSLocationName");
                        }
                     }
                    public bool ExportFlag
                     {
                        get
                        {
                           return this._ExportFlag;
                        }
                        set
                        {
                           this._ExportFlag = value;
                           OnPropertyChanged("ExportFlag");
                        }
                     }
                    public string NTVersion
                     {
                        get
                        {
                           return this._NTVersion;
                        }
                        set
                        {
                           this._NTVersion = value;
                           OnPropertyChanged("NTVersion");
                        }
                     }
                    public string NTExtraVersionInfo
                     {
                        get
                        {
                           return this._NTExtraVersionInfo;
                        }
                        set
                        {
                           this._NTExtraVersionInfo = value;
                           OnPropertyChanged("NTExtraVersionInfo");
                        }
                     }
                    public string ParmsModifiedDate
                     {
                        get
                        {
                           return this._ParmsModifiedDate;
                        }
                        set
                        {
                           this._ParmsModifiedDate = value;
                           OnPropertyChanged("ParmsModifiedDate");
                        }
                     }
                    public string ServiceVersion
                     {
                        get
                        {
                           return this._ServiceVersion;
                        }
                        set
                        {
                           this._ServiceVersion = value;
                           OnPropertyChanged("ServiceVersion");
                        }
                     }
                    /// <summary>
                    /// A short with no range check. Any value from -32768 to 32767 is stored and
                    /// announced as given.
                    /// </summary>
                    public short CycleDuration
                     {
                        get
                        {
                           return this._CycleDuration;
                        }
                        set
                        {
                           this._CycleDuration = value;
                           OnPropertyChanged("CycleDuration");
                        }
                     }
                    public short CycleHour
                     {
                        get
                        {
                           return this._CycleHour;
                        }
                        set
                        {
                           this._CycleHour = value;
                           OnPropertyChanged("CycleHour");
                        }
                     }
                    public string CycleEndCommand
                     {
                        get
                        {
                           return this._CycleEndCommand;
                        }
                        set
                        {
                           this._CycleEndCommand = value;
                           OnPropertyChanged("CycleEndCommand");
                        }
                     }
                    public bool CycleEndCommandInhibit
                     {
                        get
                        {
                           return this._CycleEndCommandInhibit;
                        }
                        set
                        {
                           this._CycleEndCommandInhibit = value;
                           OnPropertyChanged("CycleEndCommandInhibit");
                        }
                     }
                    public string CycleEndCommandLaunch
                     {
                        get
                        {
                           return this._CycleEndCommandLaunch;
                        }
                        set
                        {
                           this._CycleEndCommandLaunch = value;
                           OnPropertyChanged("CycleEndCommandLaunch");
                        }
                     }
                    public short CycleEndCommandLaunchDelay
                     {
                        get
                        {
                           return this._CycleEndCommandLaunchDelay;
                        }
                        set
                        {
                           this._CycleEndCommandLaunchDelay = value;
                           OnPropertyChanged("CycleEndCommandLaunchDelay");
                        }
                     }
                    public string OnErrorCommand
                     {
                        get
                        {
                           return this._OnErrorCommand;
                        }
                        set
                        {
                           this._OnErrorCommand = value;
                           OnPropertyChanged("OnErrorCommand");
                        }
                     }
                    public short CycleDataReadyDelay
                     {
                        get
                        {
                           return this._CycleDataReadyDelay;
                        }
                        set
                        {
                           this._CycleDataReadyDelay = value;
                           OnPropertyChanged("CycleDataReadyDelay");
                        }
                     }
                    public short StartMarkerSecs
                     {
                        get
                        {
                           return this._StartMarkerSecs;
                        }
                        set
                        {
                           this._StartMarkerSecs = value;
                           OnPropertyChanged("StartMarkerSecs");
                        }
                     }
                    /// <summary>
                    /// Stored as a short with no validation, so zero or negative values are
                    /// accepted as they are.
                    /// </summary>
                    public short IntervalSeconds
                     {
                        get
                        {
                           return this._IntervalSeconds;
                        }
                        set
                        {
                           this._IntervalSeconds = value;
                           OnPropertyChanged("IntervalSeconds");
                        }
                     }
                    /// <summary>
                    /// Holds the NextDCS value as a plain string. Nothing here checks it against
                    /// existing sets.
                    /// </summary>
                    public string NextDCS
                     {
                        get
                        {
                           return this._NextDCS;
                        }
                        set
                        {
                           this._NextDCS = value;
                           OnPropertyChanged("NextDCS");
                        }
                     }
                    public short NextDCSActivateHour
                     {
                        get
                        {
                           return this._NextDCSActivateHour;
                        }
                        set
                        {
                           this._NextDCSActivateHour = value;
                     OnPropertyChanged("NextDCSActivateHour");
                        }
                     }
                    public short NextDCSActivateMinute
                     {
                        get
                        {
                           return this._NextDCSActivateMinute;
                        }
                        set
                        {
                           this._NextDCSActivateMinute = value;
                     OnPropertyChanged("NextDCSActivateMinute");
                        }
                     }
                    public bool IntervalPriorityBoost
                     {
                        get
                        {
                           return this._IntervalPriorityBoost;
                        }
                        set
                        {
                           this._IntervalPriorityBoost = value;
                           OnPropertyChanged("IntervalPriorityBoost");
                        }
                     }
                    /// <summary>
                    /// Switches CollectionPeriod between the encoded schedule, when true, and an
                    /// empty string, when false. The day and time values are kept either way.
                    /// </summary>
                    public bool InvokeCollectionPeriod
                     {
                        get
                        {
                           return this._InvokeCollectionPeriod;
                        }
                        set
                        {
                           this._InvokeCollectionPeriod = value;
                           OnPropertyChanged("InvokeCollectionPeriod");
                        }
                     }
                    /// <summary>
                    /// Sunday is digit 0 in CollectionPeriod. The following weekday properties take
                    /// digits 1 through 6 in order.
                    /// </summary>
                    public bool CollectionPeriodIncludesSunday
                     {
                        get
                        {
                           return this._CollectionPeriodIncludesSunday;
                        }
                        set
                        {
                           this._CollectionPeriodIncludesSunday = value;
                           OnPropertyChanged("CollectionPeriodIncludesSunday");
                        }
                     }
                    public bool CollectionPeriodIncludesMonday
                     {
                        get
                        {
                           return this._CollectionPeriodIncludesMonday;
                        }
                        set
                        {
                           this._CollectionPeriodIncludesMonday = value;
                           OnPropertyChanged("CollectionPeriodIncludesMonday");
                        }
                     }
                    public bool CollectionPeriodIncludesTuesday
                     {
                        get
                        {
                           return this._CollectionPeriodIncludesTuesday;
                        }
                        set
                        {
                           this._CollectionPeriodIncludesTuesday = value;
                           OnPropertyChanged("CollectionPeriodIncludesTuesday");
                        }
                     }
                    public bool CollectionPeriodIncludesWednesday
                     {
                        get
                        {
                           return this._CollectionPeriodIncludesWednesday;
                        }
                        set
                        {
                           this._CollectionPeriodIncludesWednesday = value;
                           OnPropertyChanged("CollectionPeriodIncludesWednesday");
                        }
                     }
                    public bool CollectionPeriodIncludesThursday
                     {
                        get
                        {
                           return this._CollectionPeriodIncludesThursday;
                        }
                        set
                        {
                           this._CollectionPeriodIncludesThursday = value;
                           OnPropertyChanged("CollectionPeriodIncludesThursday");
                        }
                     }
                    public bool CollectionPeriodIncludesFriday
                     {
                        get
                        {
                           return this._CollectionPeriodIncludesFriday;
                        }
                        set
                        {
                           this._CollectionPeriodIncludesFriday = value;
                           OnPropertyChanged("CollectionPeriodIncludesFriday");
                        }
                     }
                    public bool CollectionPeriodIncludesSaturday
                     {
                        get
                        {
                           return this._CollectionPeriodIncludesSaturday;
                        }
                        set
                        {
                           this._CollectionPeriodIncludesSaturday = value;
                           OnPropertyChanged("CollectionPeriodIncludesSaturday");
                        }
                     }
                    /// <summary>
                    /// Together with the minute below, this becomes the first time in
                    /// CollectionPeriod, written as hour:minute with no padding.
                    /// </summary>
                    public short CollectionPeriodStartTimeHour
                     {
                        get
                        {
                           return this._CollectionPeriodStartTimeHour;
                        }
                        set
                        {
                           this._CollectionPeriodStartTimeHour = value;
                           OnPropertyChanged("CollectionPeriodStartTimeHour");
                        }
                     }
                    public short CollectionPeriodStartTimeMinute
                     {
                        get
                        {
                           return this._CollectionPeriodStartTimeMinute;
                        }
                        set
                        {
                           this._CollectionPeriodStartTimeMinute = value;
                           OnPropertyChanged("CollectionPeriodStartTimeMinute");
                        }
                     }
                    /// <summary>
                    /// Together with the minute below, this becomes the second time in
                    /// CollectionPeriod.
                    /// </summary>
                    public short CollectionPeriodSuspendTimeHour
                     {
                        get
                        {
                           return this._CollectionPeriodSuspendTimeHour;
                        }
                        set
                        {
                           this._CollectionPeriodSuspendTimeHour = value;
                           OnPropertyChanged("CollectionPeriodSuspendTimeHour");
                        }
                     }
                    public short CollectionPeriodSuspendTimeMinute
                     {
                        get
                        {
                           return this._CollectionPeriodSuspendTimeMinute;
                        }
                        set
                        {
                           this._CollectionPeriodSuspendTimeMinute = value;
                           OnPropertyChanged("CollectionPeriodSuspendTimeMinute");
                        }
                     }
                    public string DataPath
                     {
                        get
                        {
                           return this._DataPath;
                        }
                        set
                        {
                           this._DataPath = value;
                           OnPropertyChanged("DataPath");
                        }
                     }
                    public bool EnableDiskLimit
                     {
                        get
                        {
                           return this._EnableDiskLimit;
                        }
                        set
                        {
                           this._EnableDiskLimit = value;
                           OnPropertyChanged("EnableDiskLimit");
                        }
                     }
                    public string DiskLimitUnits
                     {
                        get
                        {
                           return this._DiskLimitUnits;
                        }
                        set
                        {
                           this._DiskLimitUnits = value;
                           OnPropertyChanged("DiskLimitUnits");
                        }
                     }
                    /// <summary>
                    /// Limited to 32767 by the short type. Whether this value or DiskLimitPct
                    /// applies is not decided here.
                    /// </summary>
                    public short DiskLimitMB
                     {
                        get
                        {
                           return this._DiskLimitMB;
                        }
                        set
                        {
                           this._DiskLimitMB = value;
                           OnPropertyChanged("DiskLimitMB");
                        }
                     }
                    /// <summary>
                    /// Not restricted to 0-100 by this class. Any short value is stored.
                    /// </summary>
                    public short DiskLimitPct
                     {
                        get
                        {
                           return this._DiskLimitPct;
                        }
                        set
                        {
                           this._DiskLimitPct = value;
                           OnPropertyChanged("DiskLimitPct");
                        }
                     }
                    public bool DataFileSharing
                     {
                        get
                        {
                           return this._DataFileSharing;
                        }
                        set
                        {
                           this._DataFileSharing = value;
                           OnPropertyChanged("DataFileSharing");
                        }
                     }
                    public string DataFileNameSeparator
                     {
                        get
                        {
                           return this._DataFileNameSeparator;
                        }
                        set
                        {
                           this._DataFileNameSeparator = value;
                           OnPropertyChanged("DataFileNameSeparator");
                        }
                     }
                    public bool DataFileYearIndicator
                     {
                        get
                        {
                           return this._DataFileYearIndicator;
                        }
                        set
                        {
                           this._DataFileYearIndicator = value;
                           OnPropertyChanged("DataFileYearIndicator");
                        }
                     }
                    public string DataFileCustomQualifier
                     {
                        get
                        {
                           return this._DataFileCustomQualifier;
                        }
                        set
                        {
                           this._DataFileCustomQualifier = value;
                           OnPropertyChanged("DataFileCustomQualifier");
                        }
                     }
                    public bool SmfCompression
                     {
                        get
                        {
                           return this._SmfCompression;
                        }
                        set
                        {
                           this._SmfCompression = value;
                           OnPropertyChanged("SmfCompression");
                        }
                     }
                    public bool SmfCompressionSelfExtracting
                     {
                        get
                        {
                           return this._SmfCompressionSelfExtracting;
                        }
                        set
                        {
                           this._SmfCompressionSelfExtracting = value;
                           OnPropertyChanged("SmfCompressionSelfExtracting");
                        }
                     }
                    public bool SmfCompressionAutoDelete
                     {
                        get
                        {
                           return this._SmfCompressionAutoDelete;
                        }
                        set
                        {
                           this._SmfCompressionAutoDelete = value;
                           OnPropertyChanged("SmfCompressionAutoDelete");
                        }
                     }
                    public short CurrentFileMigrationDays
                     {
                        get
                        {
                           return this._CurrentFileMigrationDays;
                        }
                        set
                        {
                           this._CurrentFileMigrationDays = value;
                           OnPropertyChanged("CurrentFileMigrationDays");
                        }
                     }
                    public short PreviousFileMigrationDays
                     {
                        get
                        {
                           return this._PreviousFileMigrationDays;
                        }
                        set
                        {
                           this._PreviousFileMigrationDays = value;
                           OnPropertyChanged("PreviousFileMigrationDays");
                        }
                     }
                    public short ArchivedFileRetentionDays
                     {
                        get
                        {
                           return this._ArchivedFileRetentionDays;
                        }
                        set
                        {
                           this._ArchivedFileRetentionDays = value;
                           OnPropertyChanged("ArchivedFileRetentionDays");
                        }
                     }
                    public string AutomaticFileManagement
                     {
                        get
                        {
                           return this._AutomaticFileManagement;
                        }
                        set
                        {
                           this._AutomaticFileManagement = value;
                     OnPropertyChanged("AutomaticFileManagement");
                        }
                     }
                    public string NamedFileDCS
                     {
                        get
                        {
                           return this._NamedFileDCS;
                        }
                        set
                        {
                           this._NamedFileDCS = value;
                           OnPropertyChanged("NamedFileDCS");
                        }
                     }
                    public string DataFileDelimiter
                     {
                        get
                        {
                           return this._DataFileDelimiter;
                        }
                        set
                        {
                           this._DataFileDelimiter = value;
                           OnPropertyChanged("DataFileDelimiter");
                        }
                     }
                    public bool PercentCapping
                     {
                        get
                        {
                           return this._PercentCapping;
                        }
                        set
                        {
                           this._PercentCapping = value;
                           OnPropertyChanged("PercentCapping");
                        }
                     }
                    public bool WriteDiscovery
                     {
                        get
                        {
                           return this._WriteDiscovery;
                        }
                        set
                        {
                           this._WriteDiscovery = value;
                           OnPropertyChanged("WriteDiscovery");
                        }
                     }
                    public bool HeaderFormat
                     {
                        get
                        {
                           return this._HeaderFormat;
                        }
                        set
                        {
                           this._HeaderFormat = value;
                           OnPropertyChanged("HeaderFormat");
                        }
                     }
                    public bool SuppressTotal
                     {
                        get
                        {
                           return this._SuppressTotal;
                        }
                        set
                        {
                           this._SuppressTotal = value;
                           OnPropertyChanged("SuppressTotal");
                        }
                     }
                    public bool CollectNewObjects
                     {
                        get
                        {
                           return this._CollectNewObjects;
                        }
                        set
                        {
                           this._CollectNewObjects = value;
                           OnPropertyChanged("CollectNewObjects");
                        }
                     }
                    public string DiscoveryRecordObjects
                     {
                        get
                        {
                           return this._DiscoveryRecordObjects;
                        }
                        set
                        {
                           this._DiscoveryRecordObjects = value;
                           OnPropertyChanged("DiscoveryRecordObjects");
                        }
                     }
                    public bool Type5DiscoveryRecords
                     {
                        get
                        {
                           return this._Type5DiscoveryRecords;
                        }
                        set
                        {
                           this._Type5DiscoveryRecords = value;
                           OnPropertyChanged("Type5DiscoveryRecords");
                        }
                     }
                    public bool Type6DiscoveryRecords
                     {
                        get
                        {
                           return this._Type6DiscoveryRecords;
                        }
                        set
                        {
                           this._Type6DiscoveryRecords = value;
                           OnPropertyChanged("Type6DiscoveryRecords");
                        }
                     }
                    public bool Type7DiscoveryRecords
                     {
                        get
                        {
                           return this._Type7DiscoveryRecords;
                        }
                        set
                        {
                           this._Type7DiscoveryRecords = value;
                           OnPropertyChanged("Type7DiscoveryRecords");
                        }
                     }
                    public bool ActiveFilterRecords
                     {
                        get
                        {
                           return this._ActiveFilterRecords;
                        }
                        set
                        {
                           this._ActiveFilterRecords = value;
                           OnPropertyChanged("ActiveFilterRecords");
                        }
                     }
                    public bool DiskConfigurationRecords
                     {
                        get
                        {
                           return this._DiskConfigurationRecords;
                        }
                        set
                        {
                           this._DiskConfigurationRecords = value;
                           OnPropertyChanged("DiskConfigurationRecords");
                        }
                     }
                    public bool NT4Compatibility
                     {
                        get
                        {
                           return this._NT4Compatibility;
                        }
                        set
                        {
                           this._NT4Compatibility = value;
                           OnPropertyChanged("NT4Compatibility");
                        }
                     }
                    public bool WriteBaseCounters
                     {
                        get
                        {
                           return this._WriteBaseCounters;
                        }
                        set
                        {
                           this._WriteBaseCounters = value;
                           OnPropertyChanged("WriteBaseCounters");
                        }
                     }
                    public bool ReportRegistryInfo
                     {
                        get
                        {
                           return this._ReportRegistryInfo;
                        }
                        set
                        {
                           this._ReportRegistryInfo = value;
                           OnPropertyChanged("ReportRegistryInfo");
                        }
                     }
                    /// <summary>
                    /// Replacing the collection here does not move the event subscriptions. Call
                    /// DeactivateEventHandlers before the swap and ActivateEventHandlers after it,
                    /// or edits to the new collection will not set IsDirty.
                    /// </summary>
                    public RegistryStrings RegistryConfigurations
                     {
                        get
                        {
                           return this._RegistryConfigurations;
                        }
                        set
                        {
                           this._RegistryConfigurations = value;
                           OnPropertyChanged("RegistryConfigurations");
                        }
                     }
                    public bool InfoMessageReporting
                     {
                        get
                        {
                           return this._InfoMessageReporting;
                        }
                        set
                        {
                           this._InfoMessageReporting = value;
                           OnPropertyChanged("InfoMessageReporting");
                        }
                     }
                    public bool WarningMessageReporting
                     {
                        get
                        {
                           return this._WarningMessageReporting;
                        }
                        set
                        {
                           this._WarningMessageReporting = value;
                           OnPropertyChanged("WarningMessageReporting");
                        }
                     }
                    public bool EventLogging
                     {
                        get
                        {
                           return this._EventLogging;
                        }
                        set
                        {
                           this._EventLogging = value;
                           OnPropertyChanged("EventLogging");
                        }
                     }
                    public bool LogFileCreate
                     {
                        get
                        {
                           return this._LogFileCreate;
                        }
                        set
                        {
                           this._LogFileCreate = value;
                           OnPropertyChanged("LogFileCreate");
                        }
                     }
                    public bool LogFileSharing
                     {
                        get
                        {
                           return this._LogFileSharing;
                        }
                        set
                        {
                           this._LogFileSharing = value;
                           OnPropertyChanged("LogFileSharing");
                        }
                     }
                    public short LogFileSize
                     {
                        get
                        {
                           return this._LogFileSize;
                        }
                        set
                        {
                           this._LogFileSize = value;
                           OnPropertyChanged("LogFileSize");
                        }
                     }
                    public short LogFileAge
                     {
                        get
                        {
                           return this._LogFileAge;
                        }
                        set
                        {
                           this._LogFileAge = value;
                           OnPropertyChanged("LogFileAge");
                        }
                     }
                    /// <summary>
                    /// Auto-properties like this one raise no PropertyChanged when reassigned, and
                    /// reassigning one bypasses the wiring done by ActivateEventHandlers.
                    /// </summary>
                    public Filters Filters { get; set; }
           
                    /// <summary>
                    /// Copied by the copy constructor but never wired in ActivateEventHandlers, so
                    /// changes inside it do not affect IsDirty.
                    /// </summary>
                    public ObservableAlertTemplates FilterTemplates { get; set; }

        /// <summary>
        /// Performance objects are the first collection wired for dirty tracking in
        /// ActivateEventHandlers.
        /// </summary>
        public PerformanceData.PerformanceObjects Objects  { get; set; }
        public ObservableAlerts Alerts  { get; set; }
        public ObservableAlertRecipients AlertRecipients {get;set;}


      /// <summary>
      /// Both return false, so XmlSerializer omits DeployedMachines and HasDeployedMachines. The
      /// machine list exists only in memory.
      /// </summary>
      public bool ShouldSerializeDeployedMachines() { return false; }
      public bool ShouldSerializeHasDeployedMachines() { return false; }

      public SmtpAlertConfiguration SmtpAlertConfig { get; set; }
      public ObservableAlertTemplates AlertTemplates { get; set; }

      /// <summary>
      /// Both constructors create an empty Nodes here. It is never filled from another set.
      /// </summary>
      public Nodes DeployedMachines { get; set; }
      public bool HasDeployedMachines
      {
         get
         {
             // Throws NullReferenceException if DeployedMachines has been set to null; otherwise
             // true once the list holds at least one node.
             return DeployedMachines.Count > 0;
         }
      }

      /// <summary>
      /// Always true, so CollectionPeriod is always written to XML, even when it is an empty
      /// string.
      /// </summary>
      public bool ShouldSerializeCollectionPeriod() { return true; }
      /// <summary>
      /// Encodes the schedule as one string: weekday digits, start time and suspend time. For
      /// example, Monday to Friday with start 8:00 and suspend 17:30 gives "12345,8:0,17:30".
      /// </summary>
      public string CollectionPeriod
      {
         get
         {
            string temp = "";
            // When InvokeCollectionPeriod is false the result is an empty string, whatever the day
            // and time fields hold.
            if( _InvokeCollectionPeriod == true )
            {
               if( _CollectionPeriodIncludesSunday == true )
                  temp += "0";
               if( _CollectionPeriodIncludesMonday == true )
                  temp += "1";
               if( _CollectionPeriodIncludesTuesday == true )
                  temp += "2";
               if( _CollectionPeriodIncludesWednesday == true )
                  temp += "3";
               if( _CollectionPeriodIncludesThursday == true )
                  temp += "4";
               if( _CollectionPeriodIncludesFriday == true )
                  temp += "5";
               if( _CollectionPeriodIncludesSaturday == true )
                  temp += "6";

               // The commas are added even when no day is selected. With no days and all times
               // zero, the result is ",0:0,0:0".
               temp += ",";
               // Each short is converted with its default ToString, so values keep no leading
               // zeros. A minute of 5 is written as "5", not "05".
               temp += _CollectionPeriodStartTimeHour;
               temp += ":";
               temp += _CollectionPeriodStartTimeMinute;
               temp += ",";
               temp += _CollectionPeriodSuspendTimeHour;
               temp += ":";
               temp += _CollectionPeriodSuspendTimeMinute;
            }
            return temp;
         }
         // Any value assigned here is thrown away. Deserializing a CollectionPeriod string leaves
         // the day and time fields unchanged, and the getter always rebuilds the string from them.
         set
         {
         }
      }

      /// <summary>
      /// Defers to ObservableDomain's hash code and does not use InstanceId, which Equals compares.
      /// </summary>
      public override int GetHashCode()
      {
          return base.GetHashCode();
      }

      /// <summary>
      /// Identity is the instance id alone. Two sets with identical settings but built separately
      /// are not equal.
      /// </summary>
      public override Boolean Equals(Object obj)
      {
          // Requires the exact runtime type DataCollectionSet, so an instance of a derived class
          // never equals a plain set, even with the same id.
          if (obj == null || obj.GetType() != typeof(DataCollectionSet))
              return false;
          DataCollectionSet objDataCollectionSet = (DataCollectionSet)obj;

          // Each constructor takes a new id from the static counter, so in practice an object
          // equals only itself.
          return objDataCollectionSet.InstanceId == this.InstanceId;
      }


   }
}
