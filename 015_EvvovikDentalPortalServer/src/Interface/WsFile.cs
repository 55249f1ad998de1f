/*
 * Describes one stored file, giving both the name and path it was known by when added and the
 * name, path and number under which storage keeps it, together with type, date, size in a long, a
 * checksum string and an archived flag. FileDate is non-nullable, so an unset date serializes as
 * DateTime.MinValue.
 */
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsFile
    {
        [DataMember]
        public Guid Uid { get; set; }

        [DataMember]
        public long StorageFileNumber { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public wsFileType FileType { get; set; }

        [DataMember]
        public string FilePath { get; set; }

        [DataMember]
        public string StorageFileName { get; set; }

        [DataMember]
        public string StorageFilePath { get; set; }

        [DataMember]
        public DateTime FileDate { get; set; }

        [DataMember]
        public long FileSize { get; set; }

        [DataMember]
        public string Checksum { get; set; }

        [DataMember]
        public bool IsArchived { get; set; }
    }
}
