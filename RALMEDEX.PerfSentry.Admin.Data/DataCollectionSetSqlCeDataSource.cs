/*
 * Stores and reads which server belongs to which data collection set, using the ServerNames table
 * of a SQL CE database. ConnectionString must be set before any call. Each public method opens its
 * own connection, and the private helpers run parameterized commands on the connection they are
 * handed. Server names act as the key: saving a server that already has a row updates that row
 * instead of inserting a new one. Loading rebuilds each set's DeployedMachines from the stored
 * rows, and public methods log failures instead of rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlServerCe;
using RALMEDEX.Common.DataCollectionSet;
using RALMEDEX.Common.Utils;

namespace RALMEDEX.PerfSentry.Admin.Data
{
    public class DataCollectionSetSqlCeDataSource
    {
        #region constructor and destructor
        public DataCollectionSetSqlCeDataSource()
        {
        }
        String _ConnectionString = "";
        public String ConnectionString
        {
            get { return _ConnectionString; }
            set { _ConnectionString = value; }
        }
        #endregion constructor and destructor
        #region Load/Save

        /// <summary>
        /// SaveServerNames saves the server names and assignments to the sql ce database
        /// </summary>
        public bool SaveServerNames(String DataCollectionSetName, Nodes Servers)
        {
            bool retval = false;
            try
            {
                // An empty server list returns true without touching the database. A null list
                // throws into the catch and returns false.
                if (Servers.Count > 0)
                {
                    // One connection is shared by every lookup, insert and update in the loop.
                    // There is no transaction, so if a later server fails, the earlier rows stay
                    // written while the method returns false.
                    using (SqlCeConnection con = new SqlCeConnection(ConnectionString))
                    {
                        con.Open();

                    
                        //Add each of the items to the database.
                        foreach (Node n in Servers)
                        {
                            // This is an upsert by server name: a server already in the table is
                            // moved to this set and gets the new service version. Example: WEB1
                            // saved under set A and then saved under set B ends with its row
                            // pointing at B.
                            if (IsServerAssigned(con, n.Name))
                            {
                                UpdateServerAssignment(con, DataCollectionSetName, n.Name, n.MachineInfo.Status.ServiceVersion);
                            }
                            else
                            {
                                CreateServerAssignment(con, DataCollectionSetName, n.Name, n.MachineInfo.Status.ServiceVersion);
                            }
                        }
                    }
                }
                retval = true;
            }
            catch (Exception ex)
            {
                Logger.LogLine("DataCollectionSetSqlCeDataSource:SaveServerNames failed:\r\n" + ex.Message + " " + ex.ToString());
            }
            return retval;
        }

        bool IsServerAssigned(SqlCeConnection con, String ServerName)
        {
            bool retval = false;
            String Sql;
            Sql = "SELECT ServerName from ServerNames WHERE ServerName = @ServerName";

            using (SqlCeCommand cmd = new SqlCeCommand(Sql, con))
            {
                cmd.Parameters.Add("@ServerName", ServerName);
                Logger.LogLine("Executing:" + Sql + "\r\nParameters:" + ServerName);
                using (SqlCeResultSet resultSet = cmd.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    // Only the presence of a matching row matters; the returned value is never
                    // read.
                    retval = resultSet.HasRows;
                }
            }
            return retval;
        }

        void CreateServerAssignment(SqlCeConnection con, String DataCollectionSetName, String ServerName, String ServiceVersion)
        {
            // Reached only when IsServerAssigned found no row for this server name.
            String Sql = "INSERT INTO ServerNames (DataCollectionSetName,ServerName,ServiceVersion) VALUES (@DataCollectionSetName,@ServerName,@ServiceVersion)";

            using (SqlCeCommand cmd = new SqlCeCommand(Sql, con))
            {
                cmd.Parameters.Add("@DataCollectionSetName", DataCollectionSetName);
                cmd.Parameters.Add("@ServerName", ServerName);
                cmd.Parameters.Add("@ServiceVersion", ServiceVersion);

                Logger.LogLine("Executing:" + Sql + "\r\nParameters:" + DataCollectionSetName + " " + ServerName + " " + ServiceVersion);
                cmd.ExecuteNonQuery();
            }
        }

        void UpdateServerAssignment(SqlCeConnection con, String DataCollectionSetName, String ServerName, String ServiceVersion)
        {
            // The update matches on ServerName alone, so every row for that server is reassigned
            // to DataCollectionSetName, whatever set it held before.
            String Sql = "UPDATE ServerNames SET DataCollectionSetName=@DataCollectionSetName, ServiceVersion=@ServiceVersion " +
                                        " WHERE ServerName = @ServerName";

            using (SqlCeCommand cmd = new SqlCeCommand(Sql, con))
            {
                cmd.Parameters.Add("@DataCollectionSetName", DataCollectionSetName);
                cmd.Parameters.Add("@ServerName", ServerName);
                cmd.Parameters.Add("@ServiceVersion", ServiceVersion);


                Logger.LogLine("Executing:" + Sql + "\r\nParameters:" + DataCollectionSetName + " " + ServerName + " " + ServiceVersion);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes the server from the Dcs server list.  And the Deleted servers collection.  Finally it is removed from the datacollections
        /// for each.
        /// </summary>
        public bool DeleteServerName(DataCollectionSet dcs,DataCollectionSets DCSCollection, Node n)
        {
            bool retval = false;
            try
            {
                // The database row is deleted first. If the in-memory removal afterwards throws,
                // the exception is caught, but the method still returns true because the row is
                // already gone.
                using (SqlCeConnection conn = new SqlCeConnection(this.ConnectionString))
                {
                    conn.Open();
                    using (SqlCeCommand cmd = new SqlCeCommand("DELETE FROM ServerNames WHERE ServerName=@ServerName", conn))
                    {
                        cmd.Parameters.AddWithValue("@ServerName", n.Name);
                        cmd.ExecuteNonQuery();
                    }
                    retval = true; //even if it is not in a dcs we can still delete it from the database.

                    // A null dcs means the server is removed from every set in DCSCollection.
                    // Otherwise only the given set changes and DCSCollection is not read.
                    if (dcs == null)
                    {
                        //update all dcss that have this server
                        for (int i = 0; i < DCSCollection.Count; i++)
                        {
                            DataCollectionSet collectionSet = DCSCollection[i];
                            if (collectionSet.DeployedMachines != null)
                            {
                                if (collectionSet.DeployedMachines.Contains(n))
                                {
                                    collectionSet.DeployedMachines.Remove(n);
                                }
                            }
                        }
                    }
                    else
                    {
                         dcs.DeployedMachines.Remove(n);
                    }

                  
                }
            }
            catch (Exception ex)
            {
                Logger.LogLine("DataCollectionSetDBDataSource.DeleteServerName " + ex);
            }
            return retval;


        }

        /// <summary>
        /// Takes a dcs collection and assigns the DeployedMachines collection to contain all the appropriate server assignments.
        /// </summary>
        public void LoadServerNames(DataCollectionSets DCSCollection)
        {
            try
            {
                using (SqlCeConnection conn = new SqlCeConnection(this.ConnectionString))
                {
                    conn.Open();
                    using (SqlCeCommand cmd = new SqlCeCommand("SELECT ServerName,DataCollectionSetName,ServiceVersion FROM ServerNames", conn))
                    {
                        // Rows are added to the existing DeployedMachines collections without
                        // clearing them, so loading into sets that already hold machines adds to
                        // them.
                        SqlCeDataReader r = cmd.ExecuteReader();
                        while (r.Read())
                        {
                            //for each server add the name to the corresponding deployed machines collection
                            string ServerName = r.GetString(0);
                            string DataCollectionSetName = r.GetString(1);
                            // GetString throws on a null column. That exception escapes to the
                            // outer catch and ends the whole load, keeping the rows already added.
                            string ServiceVersion = r.GetString(2);
                            DataCollectionSet collectionSet = null;
                            try
                            {
                                // First throws when no set has this row's name. The catch logs it,
                                // collectionSet stays null, and that row is skipped.
                                collectionSet = ( from d in DCSCollection where d.DataCollectionSetName == DataCollectionSetName select d).First();
                            }
                            catch ( Exception ex )
                            {
                                Logger.LogLine(ex.Message);
                            }
                            if (collectionSet != null)
                            {
                                collectionSet.DeployedMachines.Add(new Node(ServerName, ServiceVersion));
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Logger.LogLine(ex.ToString());
            }
        }

        #endregion Load/Save


    }
}
