using System;
using System.IO;
using System.Xml.Serialization;

namespace ArduinoRCClientForPCCommon
{
    /// <summary>
    /// Describes one remote control and its keys, read from and written back to one XML file.
    /// </summary>
    [XmlRoot("RemoteControl")]
    public class RemoteControlInfo
    {
        // These properties will be persisted.
        [XmlElement("Name")] public string Name { get; set; }
        [XmlElement("Code")] public byte Code { get; set; }
        [XmlElement("PictureFilePath")] public string PictureFilePath { get; set; }

        [XmlArray("Keys")]
        [XmlArrayItem(ElementName = "Key", IsNullable = false, Type = typeof(RemoteControlKeyInfo))]
        public RemoteControlKeyInfo[] Keys { get; set; }

        // These variables will not be persisted and are used locally.
        private string mXMLFilePath;

        /// <summary>
        /// Initialize a new instance of RemoteControlInfo class.
        /// </summary>
        public RemoteControlInfo()
        {
        }

        /// <summary>
        /// Loads a RemoteControlInfo object from an XML.
        /// </summary>
        /// <param name="xmlFile">Path and name of the xml file.</param>
        /// <returns>RemoteControlInfo object.</returns>
        public static RemoteControlInfo LoadFromXML(string xmlFile)
        {
            // Returns null when the file is missing, unreadable or not valid XML, because all
            // exceptions are swallowed.
            RemoteControlInfo r = null;

            try
            {
                XmlSerializer x = new XmlSerializer(typeof(RemoteControlInfo));
                TextReader t = new StreamReader(xmlFile);

                r = (RemoteControlInfo)x.Deserialize(t);

                t.Close();

                // The path is kept so SaveToXML writes back to the same file.
                r.mXMLFilePath = xmlFile;
            }
            catch { }

            return r;
        }

        /// <summary>
        /// Saves this object to the XML file it was loaded from.
        /// </summary>
        /// <returns>True if the file was written, false if it could not be.</returns>
        public bool SaveToXML()
        {
            // An instance not made by LoadFromXML has no path, so writing fails and false is
            // returned.
            try
            {
                XmlSerializer x = new XmlSerializer(typeof(RemoteControlInfo));

                using (TextWriter writer = new StreamWriter(mXMLFilePath))
                {
                    x.Serialize(writer, this);
                }
            }
            catch { return false; }

            return true;
        }
    }
}
