/*
 * Holds one remote-control key, serialized as a Key item of RemoteControlInfo.Keys: name, byte
 * code and sensitive area.
 */
using System.Xml.Serialization;

namespace ArduinoRCClientForPCCommon
{
    public class RemoteControlKeyInfo
    {
        // These properties will be persisted.
        [XmlElement("Name")] public string Name { get; set; }
        [XmlElement("Code")] public byte Code { get; set; }
        /// <summary>
        /// Stored under the SensitiveArea element; an all-zero area counts as uninitialized.
        /// </summary>
        [XmlElement("SensitiveArea")] public RemoteControlKeySensitiveArea Area { get; set; }
    }
}
