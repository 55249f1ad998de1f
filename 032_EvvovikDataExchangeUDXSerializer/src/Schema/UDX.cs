// The UDX 2.0 schema types that UDXFormatter and the other Schema files use and no file holds,
// written from those callers in the style of the generated files beside them (XmlSerializer
// classes in the UDX 2.0 namespace). Only the members that are set or referenced are declared.
namespace Evvovik.DataExchange.UDXSerializer.Schema {
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Every type below takes its namespace from this constant, so all elements and attributes are
    /// written in one XML namespace, and a document read back is matched against the same value.
    /// </summary>
    internal static class UdxNamespace {
        public const string Value = "http://www.oxdig.org/2013/UdxSchema/2.0";
    }

    /// <summary>
    /// XmlRoot puts the top element, named UDX after the class, in the UDX namespace, and
    /// IsNullable = false keeps a null root from being written as an xsi:nil element.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    [XmlRoot(Namespace = UdxNamespace.Value, IsNullable = false)]
    public class UDX {
        public UDXSubmission Submission { get; set; }
        public UDXCatalogs Catalogs { get; set; }
        [XmlAttribute]
        public string UDXGUID { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    public class UDXSubmission {
        public UDXSubmissionOriginator Originator { get; set; }
        public UDXSubmissionBroker Broker { get; set; }
        /// <summary>
        /// With XmlArrayItem, Cases becomes a wrapper element with one Case child per entry. A null
        /// array writes no wrapper at all, while an empty array writes an empty Cases element.
        /// </summary>
        [XmlArrayItem("Case", IsNullable = false)]
        public CaseTypeDef[] Cases { get; set; }
        [XmlAttribute]
        public string UId { get; set; }
        /// <summary>
        /// This attribute has no Specified flag, so it is always written as an xs:dateTime. A value
        /// of kind Utc gets a trailing Z, and an unset value is written as DateTime.MinValue.
        /// </summary>
        [XmlAttribute]
        public DateTime DateUTCSubmitted { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    public class UDXSubmissionOriginator {
        [XmlAttribute]
        public string UId { get; set; }
        [XmlAttribute]
        public string Name { get; set; }
        /// <summary>
        /// With no Specified flag, BusinessType is always written, and an unset value is written as
        /// DOC, the enum's first member.
        /// </summary>
        [XmlAttribute]
        public UDXBusinessTypeDef BusinessType { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    public class UDXSubmissionBroker {
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public UDXBusinessTypeDef BusinessType { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value)]
    public enum UDXBusinessTypeDef {
        /// <summary>
        /// XmlSerializer writes enum values by member name, so renaming a member changes the XML it
        /// produces.
        /// </summary>
        DOC,
        SRV,
    }

    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value)]
    public class CaseTypeDef {
        /// <summary>
        /// Patient and Orders carry only refId strings, so nothing in serialization checks that
        /// they match a UId in the catalogs.
        /// </summary>
        public CaseTypeDefPatient Patient { get; set; }
        public CaseTypeDefOrders Orders { get; set; }
        [XmlAttribute]
        public string UId { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    public class CaseTypeDefPatient {
        [XmlAttribute]
        public string refId { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    public class CaseTypeDefOrders {
        /// <summary>
        /// XmlElement on an array writes each entry as its own Order element directly under Orders,
        /// with no wrapper.
        /// </summary>
        [XmlElement("Order")]
        public CaseTypeDefOrdersOrder[] Order { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    public class CaseTypeDefOrdersOrder {
        [XmlAttribute]
        public string refId { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    public class UDXCatalogs {
        /// <summary>
        /// Each catalog is a wrapper element named after its property, with entries named by
        /// XmlArrayItem; for example, PatientCatalog holds Patient elements.
        /// </summary>
        [XmlArrayItem("Patient", IsNullable = false)]
        public UDXCatalogsPatient[] PatientCatalog { get; set; }
        [XmlArrayItem("Doctor", IsNullable = false)]
        public UDXCatalogsDoctor[] DoctorCatalog { get; set; }
        [XmlArrayItem("Order", IsNullable = false)]
        public UDXCatalogsOrder[] OrderCatalog { get; set; }
        [XmlArrayItem("UdxFile", IsNullable = false)]
        public FileCatalogTypeDefUdxFile[] FileCatalog { get; set; }
        public CadDataCatalogTypeDef CadDataCatalog { get; set; }
        [XmlArrayItem("IdMap", IsNullable = false)]
        public UDXCatalogsIdMapItem[] IdMapCatalog { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    public class UDXCatalogsPatient {
        [XmlAttribute]
        public string UId { get; set; }
        [XmlAttribute]
        public string FirstName { get; set; }
        [XmlAttribute]
        public string LastName { get; set; }
        /// <summary>
        /// DataType "date" writes only the date part, as yyyy-MM-dd, and drops the time.
        /// </summary>
        [XmlAttribute(DataType = "date")]
        public DateTime DateOfBirth { get; set; }
        /// <summary>
        /// DateOfBirth is written only while this flag is true, so leaving it false omits the birth
        /// date even when DateOfBirth is set.
        /// </summary>
        [XmlIgnore]
        public bool DateOfBirthSpecified { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    public class UDXCatalogsDoctor {
        [XmlAttribute]
        public string UId { get; set; }
        [XmlAttribute]
        public string LastName { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    public class UDXCatalogsIdMapItem {
        /// <summary>
        /// AlternateId entries are repeated AlternateId elements inside IdMap, without a wrapper.
        /// </summary>
        [XmlElement("AlternateId")]
        public UDXCatalogsIdMapItemAlternateId[] AlternateId { get; set; }
        [XmlAttribute]
        public string UId { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    public class UDXCatalogsIdMapItemAlternateId {
        /// <summary>
        /// With no Specified flag, IdRole is always written, and Private is both its default and
        /// its only value.
        /// </summary>
        [XmlAttribute]
        public UDXCatalogsIdMapItemAlternateIdIdRole IdRole { get; set; }
        [XmlAttribute]
        public string SourceSystem { get; set; }
        [XmlAttribute]
        public string IdValue { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    public enum UDXCatalogsIdMapItemAlternateIdIdRole {
        Private,
    }

    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value)]
    public class OrderTypeDef {
        /// <summary>
        /// Doctors, Products and Scans are repeated Doctor, Product and Scan elements placed
        /// directly in the order, with no wrapper.
        /// </summary>
        [XmlElement("Doctor")]
        public OrderTypeDefDoctor[] Doctors { get; set; }
        public OrderTypeDefTeethInfo TeethInfo { get; set; }
        [XmlElement("Product")]
        public OrderTypeDefProduct[] Products { get; set; }
        [XmlElement("Scan")]
        public OrderTypeDefScan[] Scans { get; set; }
        [XmlAttribute]
        public string UId { get; set; }
        /// <summary>
        /// OrderType and ToothNumberingMethod have no Specified flag and are always written; when
        /// unset they are FIXED and UNIVERSAL, the first members of their enums.
        /// </summary>
        [XmlAttribute]
        public OrderTypeDefOrderType OrderType { get; set; }
        [XmlAttribute]
        public ToothNumberingMethodTypeDef ToothNumberingMethod { get; set; }
    }

    /// <summary>
    /// UDXCatalogsOrder adds no members, so each catalog order carries exactly OrderTypeDef's
    /// content, under the element name Order given by OrderCatalog's XmlArrayItem.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value)]
    public class UDXCatalogsOrder : OrderTypeDef {
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    public enum OrderTypeDefOrderType {
        FIXED,
    }

    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value)]
    public enum ToothNumberingMethodTypeDef {
        UNIVERSAL,
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    public class OrderTypeDefDoctor {
        [XmlAttribute]
        public string refId { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    public class OrderTypeDefScan {
        [XmlAttribute]
        public string refId { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    public class OrderTypeDefTeethInfo {
        /// <summary>Parallel to ItemsElementName, which names each entry's element.</summary>
        [XmlElement("Edentulous", typeof(ToothTypeDef))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public ToothTypeDef[] Items { get; set; }
        /// <summary>
        /// This array must hold one entry per Items entry, in the same order, and each entry names
        /// the element written for that item. XmlIgnore keeps the array itself out of the XML.
        /// </summary>
        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType[] ItemsElementName { get; set; }
    }

    /// <summary>
    /// IncludeInSchema = false keeps this choice enum out of any schema exported from these types;
    /// with Edentulous as its only member, every TeethInfo item is written as an Edentulous
    /// element.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value, IncludeInSchema = false)]
    public enum ItemsChoiceType {
        Edentulous,
    }

    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value)]
    public class ToothTypeDef {
        /// <summary>
        /// XmlSerializer maps the nonNegativeInteger type to a string property, so callers turn
        /// tooth numbers into text themselves, and a null value omits the attribute.
        /// </summary>
        [XmlAttribute(DataType = "nonNegativeInteger")]
        public string Number { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    public class OrderTypeDefProduct {
        public ProductMaterialTypeDef Material { get; set; }
        [XmlElement("Restoration")]
        public RestorationType[] Restorations { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value)]
    public class ProductMaterialTypeDef {
        [XmlAttribute]
        public string Class { get; set; }
        [XmlAttribute]
        public string Brand { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value)]
    public class RestorationType {
        [XmlElement("Tooth")]
        public RestorationTypeTooth[] Teeth { get; set; }
        /// <summary>
        /// C# forbids a member named like its enclosing class, so the property is RestorationType1
        /// and the attribute name restores RestorationType in the XML.
        /// </summary>
        [XmlAttribute("RestorationType")]
        public RestorationTypeRestorationType RestorationType1 { get; set; }
        /// <summary>
        /// The restoration type is written only when this flag is true. Since SINGLE is the enum
        /// default, a false flag omits the attribute instead of stating SINGLE.
        /// </summary>
        [XmlIgnore]
        public bool RestorationType1Specified { get; set; }
        /// <summary>
        /// RestorationSequenceID is a string for the same nonNegativeInteger mapping, and a null
        /// value omits it.
        /// </summary>
        [XmlAttribute(DataType = "nonNegativeInteger")]
        public string RestorationSequenceID { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    public enum RestorationTypeRestorationType {
        SINGLE,
        BRIDGE,
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    public class RestorationTypeTooth {
        /// <summary>
        /// Components are repeated Component elements inside Tooth, and a null Implant writes no
        /// Implant element.
        /// </summary>
        [XmlElement("Component")]
        public RestorationTypeToothComponent[] Components { get; set; }
        public ImplantTypeDef Implant { get; set; }
        [XmlAttribute(DataType = "nonNegativeInteger")]
        public string Number { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    public class RestorationTypeToothComponent {
        [XmlAttribute]
        public string UId { get; set; }
        [XmlAttribute]
        public RestorationTypeToothComponentComponentType ComponentType { get; set; }
        /// <summary>
        /// ComponentType is written only while this flag is true; otherwise the element carries no
        /// component type, even though the enum defaults to CROWN.
        /// </summary>
        [XmlIgnore]
        public bool ComponentTypeSpecified { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    public enum RestorationTypeToothComponentComponentType {
        CROWN,
        INLAY,
        VENEER,
        ABUTMENT,
        PONTIC,
        OTHER,
    }

    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value)]
    public class ImplantTypeDef {
        [XmlAttribute]
        public string Manufacturer { get; set; }
        [XmlAttribute]
        public string Supplier { get; set; }
        [XmlAttribute]
        public string System { get; set; }
        /// <summary>
        /// Size is a decimal with no Specified flag, so it is always written, as 0 when unset.
        /// </summary>
        [XmlAttribute]
        public decimal Size { get; set; }
        [XmlAttribute]
        public string Material { get; set; }
        [XmlAttribute]
        public string ScanBodyName { get; set; }
        [XmlAttribute]
        public string ScanBodyPart { get; set; }
        /// <summary>
        /// RetentionMethod is always written and defaults to ScrewRetained, so a cement-retained
        /// implant must set CementRetained explicitly.
        /// </summary>
        [XmlAttribute]
        public RetentionMethodTypeDef RetentionMethod { get; set; }
        [XmlAttribute]
        public string BodyMaterialType { get; set; }
        [XmlAttribute]
        public string InterfaceMaterialType { get; set; }
        [XmlAttribute]
        public string ImplantBarID { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value)]
    public enum RetentionMethodTypeDef {
        ScrewRetained,
        CementRetained,
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = UdxNamespace.Value)]
    public class FileCatalogTypeDefUdxFile {
        [XmlAttribute]
        public string UId { get; set; }
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string FileType { get; set; }
        [XmlAttribute]
        public FileContentTypeDef FileContentType { get; set; }
        /// <summary>
        /// FileContentType is written only while this flag is true, and SCAN is its only value.
        /// </summary>
        [XmlIgnore]
        public bool FileContentTypeSpecified { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value)]
    public enum FileContentTypeDef {
        SCAN,
    }

    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value)]
    public enum ScanTypeDef {
        IMPRESSION,
    }

    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value)]
    [XmlInclude(typeof(OrderedPoint3DTypeDef))]
    public class Point3DTypeDef {
        [XmlAttribute]
        public double x { get; set; }
        /// <summary>
        /// Each coordinate is written only when its own flag is true. For example, a point with x,
        /// y and z set but no flags set is written with no coordinate attributes.
        /// </summary>
        [XmlIgnore]
        public bool xSpecified { get; set; }
        [XmlAttribute]
        public double y { get; set; }
        [XmlIgnore]
        public bool ySpecified { get; set; }
        [XmlAttribute]
        public double z { get; set; }
        [XmlIgnore]
        public bool zSpecified { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value)]
    public class OrderedPoint3DTypeDef : Point3DTypeDef {
        /// <summary>
        /// SeqId is a nonNegativeInteger held as a string, and it numbers the points of a sequence.
        /// </summary>
        [XmlAttribute(DataType = "nonNegativeInteger")]
        public string SeqId { get; set; }
    }

    // Types that the generated files beside this one name and the formatter never fills.
    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value)]
    public class BrandModelVersionTypeDef {
    }

    /// <summary>
    /// This type declares no members, so an instance is written as an empty element.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value)]
    public class CadDesignTypeDef {
    }

    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value)]
    public class SecretStringTypeDef {
    }

    /// <summary>
    /// This enum and the ones below each declare a single member, so a field of these types holds
    /// that member, for example mm, unless set otherwise, and is written by name.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value)]
    public enum UnitsOfLengthTypeDef {
        mm,
    }

    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value)]
    public enum OcclusionTypeDef {
        UNKNOWN,
    }

    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value)]
    public enum CompressionAlgorithmTypeDef {
        ZIP,
    }

    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value)]
    public enum ComponentUseTypeDef {
        OTHER,
    }

    [Serializable]
    [XmlType(Namespace = UdxNamespace.Value)]
    public enum DescriptionFormatTypeDef {
        TEXT,
    }
}
