using System.Xml.Serialization;

namespace ArduinoRCClientForPCCommon
{
    /// <summary>
    /// XmlSerializer needs a public parameterless constructor, so keep the empty one.
    /// </summary>
    public class RemoteControlKeySensitiveArea
    {
        // These properties will be persisted.
        /// <summary>
        /// This property and these sensitive areas requested to been used in relative units.
        /// </summary>
        [XmlElement("X")] public double X { get; set; }
        [XmlElement("Y")] public double Y { get; set; }
        [XmlElement("Width")] public double Width { get; set; }
        [XmlElement("Height")] public double Height { get; set; }

        /// <summary>
        /// Initialize an instance of RemoteControlKeySensitiveArea class.
        /// </summary>
        public RemoteControlKeySensitiveArea()
        {
        }

        /// <summary>
        /// Returns whether or not this instance has fixed values.
        /// </summary>
        /// <returns></returns>
        public bool IsInitialized()
        {
            // Only an all-zero area counts as unset; any one nonzero field, e.g. Width 0.5 with
            // the rest 0, makes this return true.
            return !(X == 0 && Y == 0 && Width == 0 && Height == 0);
        }
    }
}
