using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace ArduinoRCClientForPCCommon
{
    public class RemoteControlsCollection
    {
        // These variables will be persisted.
        public RemoteControlInfo[] RemoteControls { get; set; }

        /// <summary>
        /// Initialize an instance of RemoteControlsCollection class.
        /// </summary>
        public RemoteControlsCollection()
        {
        }

        /// <summary>
        /// Load all RemoteControlInfo objects from XML files.
        /// </summary>
        /// <returns>RemoteControlsCollection object.</returns>
        public static RemoteControlsCollection LoadFromXML()
        {
            // The collection is created before any file access. If the folder cannot be listed, a
            // collection with null RemoteControls is returned rather than null.
            RemoteControlsCollection r = null;

            try
            {
                r = new RemoteControlsCollection();

                string[] filePathes = Directory.GetFiles(CommonPathes.ProgramDataPath, "*.xml");
                List<RemoteControlInfo> remoteControllerInfos = new List<RemoteControlInfo>();
                foreach (string filePath in filePathes)
                {
                    RemoteControlInfo info = RemoteControlInfo.LoadFromXML(filePath);
                    // A file that fails to load adds a null entry, so RemoteControls may contain
                    // nulls.
                    remoteControllerInfos.Add(info);
                }
                r.RemoteControls = remoteControllerInfos.ToArray();
            }
            catch { }

            return r;
        }

        /// <summary>
        /// Saves each RemoteControlInfo object to its XML file.
        /// </summary>
        /// <returns>True if every file was written, false if one could not be.</returns>
        public bool SaveToXML()
        {
            bool saved = true;

            try
            {
                if (RemoteControls != null)
                {
                    foreach (RemoteControlInfo remoteControl in RemoteControls)
                    {
                        if (remoteControl != null)
                        {
                            // The &= keeps saving the remaining files after one fails. Null
                            // entries are skipped, and an empty or null list returns true.
                            saved &= remoteControl.SaveToXML();
                        }
                    }
                }
            }
            catch { }

            return saved;
        }
    }
}
