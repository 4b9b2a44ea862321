  /*
   * Keeps alerts in an observable transaction collection, with a copy constructor and a static
   * name lookup.
   */
  namespace RALMEDEX.Common.DataCollectionSet
  {
    public class ObservableAlerts : Collections.ObservableTransactionCollection<Alert>
    {
      public ObservableAlerts()
      {
      }

      /// <summary>
      /// Adds a new Alert built from each source alert, in order, rather than adding the source
      /// objects themselves.
      /// </summary>
      public ObservableAlerts(ObservableAlerts AlertsToCopy)
      {
        for (int i = 0; i < AlertsToCopy.Count; i++)
        {
          Add(new Alert(AlertsToCopy[i]));
        }
      }

      public static Alert FindByName(string AlertName, ObservableAlerts Alerts)
      {
        Alert AlertFound = null;
        for (int i = 0; i < Alerts.Count; i++)
        {
          if (Alerts[i].Name == AlertName)
          {
            AlertFound = Alerts[i];
            break;
          }
        }
        return AlertFound;
      }
    }
  }
