/*
 * Writes an object to an XML file with XmlSerializer and reads it back as a given type. Saving
 * reports any failure as false, while reading lets exceptions reach the caller.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;

namespace Evvovik.PortalClient.InfrastructureService
{
    /// <summary>
    /// Keeps objects (an order, a case file's data) as XML files in the local file system.
    /// </summary>
    public class FileSystemPersistenceData : IFileSystemPersistenceData
    {
        public bool SaveXmlFile(object dataObject, string filePath, Type dataType)
        {
            try
            {
                string directory = Path.GetDirectoryName(filePath);
                if (!string.IsNullOrEmpty(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                // FileMode.Create truncates an existing file, so a save replaces all of its
                // earlier content.
                using (var stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    new XmlSerializer(dataType).Serialize(stream, dataObject);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public T ReadXmlFile<T>(string filePath)
        {
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                // Throws if the file is missing, is locked, or holds XML for another type.
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
