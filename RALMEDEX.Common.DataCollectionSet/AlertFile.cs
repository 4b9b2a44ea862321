/*
 * Groups the alert definitions, recipients, SMTP settings and templates that are kept together in
 * one XML file, and reads such a file back through XmlSerializer. A new instance starts with a
 * fresh, empty object in each of the four fields, so none of them is null before loading.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;


namespace RALMEDEX.Common.DataCollectionSet
{
    public class AlertFile
    {
        public ObservableAlerts Alerts;
        public ObservableAlertRecipients AlertRecipients;
        public SmtpAlertConfiguration SmtpAlertConfig;
        public ObservableAlertTemplates AlertTemplates;

        public AlertFile() : base()
        {
            Alerts = new ObservableAlerts();
            AlertRecipients = new ObservableAlertRecipients();
            SmtpAlertConfig = new SmtpAlertConfiguration();
            AlertTemplates = new ObservableAlertTemplates();
        }

        /// <summary>
        /// Carried through serialization with the other members; nothing here checks its value.
        /// </summary>
        public string Version { set; get; }

        /// <summary>
        /// Reads the file at PathName. A missing file or malformed XML throws; the readers are
        /// closed either way.
        /// </summary>
        public static AlertFile Load(string PathName)
        {
            XmlSerializer deserializer = new XmlSerializer(typeof(AlertFile));

            TextReader reader = new StreamReader(PathName);

            XmlReaderSettings settings = new XmlReaderSettings();
            // A document type declaration in the file makes the reader throw an XmlException, and
            // with no resolver set, no external resource is fetched while reading.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            XmlReader xmlReader = XmlReader.Create(reader, settings);

            try
            {
                return (AlertFile)deserializer.Deserialize(xmlReader);
            }
            finally
            {
                xmlReader.Close();
                reader.Close();
            }
        }
    }
}
