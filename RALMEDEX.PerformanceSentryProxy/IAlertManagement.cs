namespace RALMEDEX.PerformanceSentryProxy
{
using System;
using System.ServiceModel;
using RALMEDEX.Common.DataCollectionSet;
using RALMEDEX.Common.Utils;


    #region *** INTERFACE: IAlertManagement ***
    /// <summary>
    /// Failures inside these operations are logged on the service side and come back as false or
    /// null, never as faults.
    /// </summary>
    [ServiceContract]
    public interface IAlertManagement
    {
        #region *** OP: DisableAlert ***
        //Disables the given Alert
        [OperationContract]
        bool DisableAlert(System.String AlertName, Boolean CycleOnly);
        #endregion //*** OP: DisableAlert


        #region *** OP: GetAlertTemplates ***
        /// <summary>
        /// Gets the current alert templates
        /// </summary>
        /// <returns>ObservableAlertTemplates of all the templates configured on the box</returns>
        [OperationContract]
        ObservableAlertTemplates GetAlertTemplates();
        #endregion //OP: GetAlertTemplates


        #region *** OP: GetAlert ***
        /// <summary>
        /// Retrieves the alert that has the name passed 
        /// </summary>
        /// <param name="AlertName">Name of alert to return</param>
        [OperationContract]
        Alert GetAlert(System.String AlertName);
        #endregion //OP: GetAlert


        #region *** OP: GetAlertTemplate ***
        /// <summary>
        /// Retrieves the alert template that has the name passed
        /// </summary>
        /// <param name="AlertTemplate">name of alert template to return</param>
        [OperationContract]
        AlertTemplate GetAlertTemplate(System.String AlertTemplate);
        #endregion //OP: GetAlertTempalte


        #region *** OP: UpdateAlert ***
        /// <summary>
        /// Updates the alert matching the name with the newAlert passed in
        /// </summary>
        /// <param name="AlertName">Name of alert to update</param>
        /// <param name="newAlert">new alert to add</param>
        [OperationContract]
        Boolean UpdateAlert(System.String AlertName, Alert newAlert, Boolean CycleOnly);
        #endregion //OP: UpdateAlert


    }//*** END INTERFACE: IAlertManagement
    #endregion //*** INTERFACE: IAlertManagement

}//*** END NAMESPACE:  RALMEDEX.PerformanceSentryProxy
