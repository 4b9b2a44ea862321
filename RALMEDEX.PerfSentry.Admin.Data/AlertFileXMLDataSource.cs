/*
 * Loads the alert files in one directory that match a file pattern into an observable collection.
 * This runs once, when the object is built, and the result is stored in AlertFiles. Loading never
 * throws: a bad directory gives an empty collection, and a file that fails to load is logged and
 * skipped so the others still load.
 */
using System;
using System.IO;
using RALMEDEX.Common.DataCollectionSet;
using RALMEDEX.Common.Utils;

namespace RALMEDEX.PerfSentry.Admin.Data
{
    public class AlertFileXMLDataSource
    {
        #region Constructor

        public AlertFileXMLDataSource(String PathName,String FilePattern)
        {
            // The constructor does the disk read, so AlertFiles is already filled before any
            // caller can read it.
            AlertFiles = LoadFromDirectory(PathName,FilePattern);
        }

        #endregion Constructor


        #region Properties


        public ObservableAlertFiles AlertFiles { get; set; }

        #endregion Properties


        #region Load/Save

        /// <summary>
        /// Loads the data stored at the specified directory with the file pattern specified.
        /// </summary>
        public ObservableAlertFiles LoadFromDirectory(string PathName, string FilePattern)
        {
            ObservableAlertFiles alertFiles = new ObservableAlertFiles();
            try
            {
                DirectoryInfo di = new DirectoryInfo(PathName);
                FileInfo[] files;


                files = di.GetFiles(FilePattern);

                foreach (FileInfo fi in files)
                {
                    try
                    {
                        // A null result is dropped, and an exception here only skips this one
                        // file. The outer catch covers directory errors, which leave the
                        // collection empty but never null.
                        AlertFile alertFile = AlertFile.Load(fi.FullName);
                        if (alertFile != null)
                        {
                            alertFiles.Add(alertFile);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogLine(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogLine(ex.Message);
            }
            return alertFiles;
        }

        #endregion Load/Save

    }
}
