/*
 * Reads and writes data collection sets as XML files with XmlSerializer. Initialize fills
 * DCSCollection through LoadFromDirectory, which loads each matching file with Load and sends any
 * set that reports itself as the master into the static MasterDataCollectionSet instead of the
 * returned collection. SaveToDirectory gives each set a path in the target directory and writes it
 * through Save, which stamps EditProcess from the entry assembly's name and version and, when
 * asked, the current Windows user and time. Load and Save both leave a set marked clean, with
 * FullPath pointing at its file. Errors are logged rather than thrown, except in Load, which lets
 * them propagate.
 */
using System;
using System.IO;

using System.Xml.Serialization;

using RALMEDEX.Common.DataCollectionSet;
using RALMEDEX.Common.Utils;

using System.Security.Principal;
using System.Reflection;


namespace RALMEDEX.PerfSentry.Admin.Data
{
    public class DataCollectionSetXMLDataSource
    {
        /// <summary>
        /// Static, so every instance shares it. Each master set found by LoadFromDirectory
        /// overwrites the previous one, so with several master files the last one enumerated wins.
        /// </summary>
        public static DataCollectionSet MasterDataCollectionSet { get; set; }


		public DataCollectionSetXMLDataSource()
		{

		}

        /// <summary>
        /// Initialize replaces it as a whole, and it holds only the non-master sets.
        /// </summary>
        public DataCollectionSets DCSCollection
        {
            get;
            set;
        }


        public void Initialize(string PathName, string FilePattern)
        {
            DCSCollection = this.LoadFromDirectory(PathName, FilePattern);
        }


        /// <summary>
        /// Returns an empty collection when the directory cannot be read, because the outer catch
        /// only logs. A file that fails to load is logged and skipped, so one bad file does not
        /// stop the rest.
        /// </summary>
        public DataCollectionSets LoadFromDirectory(string PathName, string FilePattern)
        {
            DataCollectionSets DCSCollection = new DataCollectionSets();

            Logger.LogLine("DataCollectionSetXMLDataSource::LoadFromDirectory " + PathName + " " + FilePattern);

            try
            {
                DirectoryInfo Dir = new DirectoryInfo(PathName);
                FileInfo[] fileInfoArray = Dir.GetFiles(FilePattern);

                foreach (FileInfo fileInfo in fileInfoArray)
                {
                    try
                    {
                        DataCollectionSet dcs = Load(fileInfo.FullName);
                        if (dcs != null)
                        {
                            if (dcs.IsMasterDataCollectionSet())
                            {
                                DataCollectionSetXMLDataSource.MasterDataCollectionSet = dcs;
                            }
                            else
                            {
                                DCSCollection.Add(dcs);
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        Logger.LogLine(exc.Message);
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.LogLine(exc.Message);
            }
            Logger.LogLine("DataCollectionSetXMLDataSource::LoadFromDirectory completed.");

            return DCSCollection;
        }


        /// <summary>
        /// Every set is given a path in DirectoryName with the "dcsx" extension before saving.
        /// Every set is tried; returns false if any Save reports false.
        /// </summary>
        public static bool SaveToDirectory(DataCollectionSets DCSCollection, string DirectoryName)
        {
            Logger.LogLine("DataCollectionSetXMLDataSource::SaveToDirectory " + DirectoryName);

            bool Success = false;
            bool AllSaved = true;

            // An exception here ends the loop. Sets written before it stay on disk, while Success
            // stays false.
            try
            {
                for (int DCSIndex = 0; DCSIndex < DCSCollection.Count; DCSIndex++)
                {
                    DataCollectionSet dcs = DCSCollection[DCSIndex];
                    // dcs.FullPath is read after SetFullPath, so the path built here is where the
                    // set is written.
                    dcs.SetFullPath(DirectoryName, "dcsx");

                    // Passing false leaves ModifiedDate and UserName as they were in the set.
                    if (!DataCollectionSetXMLDataSource.Save(dcs.FullPath, dcs, false))
                    {
                        AllSaved = false;
                    }
                }

                Success = AllSaved;
            }
            catch (Exception exc)
            {
                Logger.LogLine(exc.Message);
            }

            return Success;
        }
        
		/// <summary>
		/// If the Windows identity cannot be read, the error is logged and UserName becomes an
		/// empty string. The modified date is still stamped.
		/// </summary>
		private static void UpdateModifiedBy(DataCollectionSet dcs)
		{
			string currentuser = "";

			try
			{
                currentuser = WindowsIdentity.GetCurrent().Name.ToString();
			}
			catch (Exception e1)
			{
                Logger.LogLine(e1.ToString());
                Logger.LogLine("Could not get the user name when updating modified date for DCS");
			}

            dcs.ModifiedDate = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString();
            dcs.UserName = currentuser;
		}

		private static string GetApplicationName()
		{
			string an = string.Empty;
			var name = Assembly.GetEntryAssembly().GetName();
			if (name != null)
			{
				an = name.Name;
			}
			return an;
		}

		private static string GetVersion()
		{
			string v = string.Empty;
			var version = Assembly.GetEntryAssembly().GetName().Version;
			if (version != null)
			{
				v = version.ToString();
			}
			return v;
		}

		/// <summary>
		/// The parameter UpdateModifiedBy hides the method of the same name, which is why the call
		/// below qualifies it with the class name. On any failure this logs and returns false,
		/// leaving FullPath and IsDirty untouched.
		/// </summary>
		public static bool Save(string PathName, DataCollectionSet dcs, bool UpdateModifiedBy=false)
        {
            Logger.LogLine("DataCollectionSetXMLDataSource::Save " + PathName + " " + dcs.DataCollectionSetName + " UpdateModifiedBy " + UpdateModifiedBy);

            bool Success = false;
            
            try
            {
				dcs.EditProcess = GetApplicationName() + ", Version " + GetVersion() + ", Northwind Systems Ltd.";

				if (UpdateModifiedBy) { DataCollectionSetXMLDataSource.UpdateModifiedBy(dcs); }
             
                XmlSerializer Serializer = new XmlSerializer(typeof(DataCollectionSet));

                TextWriter TxtWriter = new SafeXmlStreamWriter(PathName);
                try
                {
                    Serializer.Serialize(TxtWriter, dcs);
                }
                finally
                {
                    // Closed also when Serialize throws.
                    TxtWriter.Close();
                }

                // Only after a successful write does the set take PathName as its path and become
                // clean.
                dcs.FullPath = PathName;
                dcs.IsDirty = false;
                Success = true;
            }
            catch (Exception exc)
            {
                Logger.LogLine(exc.ToString());
            }

            return Success;
        }

        /// <summary>
        /// Exceptions from opening or deserializing the file reach the caller, and
        /// LoadFromDirectory catches them per file.
        /// </summary>
        public static DataCollectionSet Load(string PathName)
        {
            Logger.LogLine("DataCollectionSetXMLDataSource::Load " + PathName);

            XmlSerializer Serializer = new XmlSerializer(typeof(DataCollectionSet));
            TextReader Reader = new StreamReader(PathName);
            DataCollectionSet dcs = null;
            try
            {
                dcs = (DataCollectionSet)Serializer.Deserialize(Reader);
            }
            finally
            {
                Reader.Close();
            }

            // The set now matches its file, so it starts out clean with FullPath set to that file.
            dcs.FullPath = PathName;

            dcs.IsDirty = false;

            // Records each filter's parameter count as loaded, storing it in InitialParamCount on
            // that filter.
            for (int FilterIndex = 0; FilterIndex < dcs.Filters.Count; FilterIndex++)
            {
                dcs.Filters[FilterIndex].InitialParamCount = dcs.Filters[FilterIndex].Parameters.Count;
            }

           return dcs;
        }

    }


}
