using System.IO;
using System.Xml.Serialization;

namespace BoardSAMLUtils
{
    /// <summary>
    /// Saves and loads SAMLSettings as an XML file.
    /// </summary>
    public static class SAMLSettingsUtils
    {
        #region Public methods

        /// <summary>
        /// Writes the settings to the file as XML.
        /// </summary>
        public static void SerializeSAMLSettings(SAMLSettings settings, string fileName)
        {
            using (var stream = File.Create(fileName))
            {
                new XmlSerializer(typeof(SAMLSettings)).Serialize(stream, settings);
            }
        }

        /// <summary>
        /// Reads the settings from the XML file; the given settings are replaced by the ones returned.
        /// </summary>
        public static SAMLSettings DeserializeSAMLSettings(SAMLSettings settings, string fileName)
        {
            using (var stream = File.OpenRead(fileName))
            {
                return (SAMLSettings)new XmlSerializer(typeof(SAMLSettings)).Deserialize(stream);
            }
        }

        #endregion
    }
}
