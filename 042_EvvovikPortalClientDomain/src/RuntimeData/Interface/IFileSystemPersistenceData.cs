namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
    using System;

    /// <summary>
    /// The caller passes the type for saving, but the generic argument for reading. Both must name
    /// the same type, or reading back fails.
    /// </summary>
    public interface IFileSystemPersistenceData
    {
        /// <summary>
        /// Saves the current object as a xml file in the local file system.
        /// </summary>
        /// <param name="dataObject">Serializable object that needs to be saved. e.g. <see cref="Model.Order">Order</see>, <see cref="Model.DentalCaseFile">DxdFile</see></param>
        /// <param name="filePath">Path to the xml file e.g. the order.xml or dentalCaseFile.xml</param>
        /// <param name="dataType">Type of the object you want to save. e.g. typeof(<see cref="Model.Order">Order</see>), typeof(<see cref="Model.DentalCaseFile">DxdFile</see>)</param>
        bool SaveXmlFile(object dataObject, string filePath, Type dataType);

        /// <summary>
        /// This method restores an object from the specified filepath
        /// </summary>
        /// <typeparam name="T">The type of the object you want to restore</typeparam>
        /// <param name="filePath">the file path to the xml file including the file's extension</param>
        /// <returns>an instance of the type specified which is deserialized from the xml file</returns>
        T ReadXmlFile<T>(string filePath);
    }
}
