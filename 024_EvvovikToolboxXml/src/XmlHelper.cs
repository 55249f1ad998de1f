/*
 * Loads an object of type T from an XML file and saves one back, each call building its own
 * XmlSerializer with no shared state.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Evvovik.Toolbox.Xml
{
    public class XmlHelper
    {
        public static T LoadXml<T>(FileInfo fileName)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new StreamReader(fileName.FullName))
            {
                // The DOCTYPE is skipped and no resolver is set, so no external resource is
                // fetched while reading.
                var settings = new XmlReaderSettings
                {
                    DtdProcessing = DtdProcessing.Ignore,
                    XmlResolver = null
                };
                using (var xmlReader = XmlReader.Create(reader, settings))
                {
                    return (T)serializer.Deserialize(xmlReader);
                }
            }
        }

        public static void SaveXml<T>(T obj, FileInfo file)
        {
            // Creates the file or overwrites any existing content.
            using (var writer = new StreamWriter(file.FullName))
            {
                var serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(writer, obj);
            }
        }
    }
}
