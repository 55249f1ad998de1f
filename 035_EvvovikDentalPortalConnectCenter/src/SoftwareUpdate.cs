using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient
{
    /// <summary>
    /// Update description exchanged as XML; the Localized properties are XmlIgnore and computed
    /// from Translations.
    /// </summary>
    public class SoftwareUpdate
    {
        public SoftwareUpdate()
        {
            Translations = new List<Translation>();
        }

        /// <summary>
        /// The unique identifier of the update on the server. (Must not be used for local downloads, otherwise the installers cannot be tested.)
        /// </summary>
        [XmlElement("Uid")]
        public Guid Uid { get; set; }

        /// <summary>
        /// The name of the update, e.g. TwainRemote_1.2.
        /// </summary>
        [XmlElement("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Falls back to Name when no translation matches the current UI culture or Translations is
        /// null.
        /// </summary>
        [XmlIgnore]
        public string NameLocalized { get { return TranslationHelper.Translate("Name", Translations) ?? Name; } }

        /// <summary>
        /// The file name without any path informations.
        /// </summary>
        [XmlElement("FileName")]
        public string FileName { get; set; }

        /// <summary>
        /// A short description what was updated. (User readable)
        /// </summary>
        [XmlElement("Description")]
        public string Description { get; set; }

        /// <summary>
        /// Falls back to Description when no translation for the current UI culture exists.
        /// </summary>
        [XmlIgnore]
        public string DescriptionLocalized { get { return TranslationHelper.Translate("Description", Translations) ?? Description; } }

        /// <summary>
        /// The sha-1 checksum of the file used in SoftwareUpdate.FileName.
        /// </summary>
        [XmlElement("ChecksumSha1")]
        public string ChecksumSha1 { get; set; }

        /// <summary>
        /// Product the update belongs to.
        /// </summary>
        [XmlElement("SoftwareProduct")]
        public SoftwareProductClient SoftwareProduct { get; set; }

        /// <summary>
        /// The size of the file used in SoftwareUpdate.FileName.
        /// </summary>
        [XmlElement("FileSize")]
        public long FileSize { get; set; }

        [XmlElement("ReleaseDateTime")]
        public DateTime ReleaseDateTime { get; set; }

        /// <summary>
        /// A URL with further informations about the update. (User readable)
        /// </summary>
        [XmlElement("InfoUrl")]
        public string InfoUrl { get; set; }

        /// <summary>
        /// Falls back to InfoUrl when no translation for the current UI culture exists.
        /// </summary>
        [XmlIgnore]
        public string InfoUrlLocalized { get { return TranslationHelper.Translate("InfoUrl", Translations) ?? InfoUrl; } }

        /// <summary>
        /// Initialised to an empty list by the constructor; it can still be set to null, which the
        /// translators treat as no match.
        /// </summary>
        [XmlArray("Translations")]
        public List<Translation> Translations { get; set; }

        /// <summary>
        /// Not marked for XML, so it is serialized under its property name.
        /// </summary>
        public bool UseBits { get; set; }

        public bool UseHttp { get; set; }

    }
}
