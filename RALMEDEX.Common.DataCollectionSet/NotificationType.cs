  /*
   * Names the notification channels; XmlEnum makes XML serialization write each as its number.
   */
  using System.Xml.Serialization;

  namespace RALMEDEX.Common.DataCollectionSet
  {
    public enum NotificationType
    {
      [XmlEnum("1")]
      EventLog = 1,
      [XmlEnum("2")]
      SMTP = 2,
      [XmlEnum("3")]
      CollectionServiceProxy = 3
    }
  }
