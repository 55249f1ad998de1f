// The case document (DXD) types that UDXFormatter reads, written from its calls: patient, dentist,
// restorations (single teeth and the bridges that group them), margin lines and their payloads.
namespace Evvovik.DataExchange.Api.Schemas.Dxd
{
    public class DentalCaseType
    {
        public PatientType Patient { get; set; }
        public DentistType Dentist { get; set; }
        public LRestorationsType[] Restorations { get; set; }
    }

    public class PatientType
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PatientID { get; set; }
        public DateType DateOfBirth { get; set; }
    }

    public class DateType
    {
        public int year { get; set; }
        public int month { get; set; }
        public int day { get; set; }
    }

    public class DentistType
    {
        public string Name { get; set; }
    }

    /// <summary>One restoration: Item is a SimpleRestorationType or a ComplexRestorationType.</summary>
    public class LRestorationsType
    {
        public object Item { get; set; }
    }

    /// <summary>The restoration of one tooth (FDI number in toothRef).</summary>
    public class SimpleRestorationType
    {
        public string Id { get; set; }
        public int toothRef { get; set; }
        /// <summary>Crown, Inlay, Veneer, Abutment, Pontic, Missing, ...</summary>
        public string PreparationType { get; set; }
        public MaterialType Material { get; set; }
        public MarginType[] Margin { get; set; }
        public AbutmentType Abutment { get; set; }
    }

    /// <summary>A restoration over several teeth ("Parent", e.g. a bridge) or the definition of one tooth.</summary>
    public class ComplexRestorationType
    {
        public string Id { get; set; }
        public string type { get; set; }
        public string PreparationType { get; set; }
        public RefElementType[] RefElements { get; set; }
    }

    public enum RefElementTypeReferenceType
    {
        Child,
        Parent
    }

    public class RefElementType
    {
        public RefElementTypeReferenceType referenceType { get; set; }
    }

    /// <summary>A reference into a document: Item is { document name, element id }.</summary>
    public class DocRefElementType : RefElementType
    {
        public object Item { get; set; }
    }

    /// <summary>A margin line of a tooth: payloadRef names the line's payload.</summary>
    public class MarginType
    {
        public int payloadRef { get; set; }
        public int toothRef { get; set; }
    }

    /// <summary>A payload file of the case (a margin line's points).</summary>
    public class LinePayloadType
    {
        public string FileName { get; set; }
        public int payloadID { get; set; }
    }

    public class MaterialType
    {
        public string MaterialTypeName { get; set; }
    }

    public class LibraryItemType
    {
        public string DBGlobalName { get; set; }
    }

    public class AbutmentToothType
    {
        /// <summary>Framework (screw-retained) or anything else (cement-retained).</summary>
        public string designMode { get; set; }
    }

    public class AbutmentType
    {
        public LibraryItemType Implant { get; set; }
        public LibraryItemType ScanBody { get; set; }
        public LibraryItemType TiBase { get; set; }
        public AbutmentToothType Tooth { get; set; }
    }
}
