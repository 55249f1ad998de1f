namespace Evvovik.DataExchange.UDXSerializer.Schema {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.oxdig.org/2013/UdxSchema/2.0")]
    public class CadScanTypeDef {
        
        private CadScanTypeDefObjectMaterial[] objectMaterialField;
        
        private CadScanTypeDefScanner scannerField;
        
        private BrandModelVersionTypeDef scanSystemField;
        
        private Point3DTypeDef occlusalDirectionField;
        
        private CadScanTypeDefTooth[] teethField;
        
        private CadScanTypeDefTransformationMatrix transformationMatrixField;
        
        private CadScanTypeDefLandmark[] landmarksField;
        
        private DataFileTypeDef[] scanFilesField;
        
        private string nameField;
        
        private UnitsOfLengthTypeDef unitsOfMeasureField;
        
        private bool unitsOfMeasureFieldSpecified;
        
        private ScanTypeDef scanTypeField;
        
        private bool scanTypeFieldSpecified;
        
        private string uIdField;
        
        private System.DateTime scanDateUTCField;
        
        private bool scanDateUTCFieldSpecified;
        
        private double accuracyField;
        
        private bool accuracyFieldSpecified;
        
        private string rangeField;
        
        [System.Xml.Serialization.XmlElementAttribute("ObjectMaterial")]
        public CadScanTypeDefObjectMaterial[] ObjectMaterial {
            get {
                return this.objectMaterialField;
            }
            set {
                this.objectMaterialField = value;
            }
        }
        
        public CadScanTypeDefScanner Scanner {
            get {
                return this.scannerField;
            }
            set {
                this.scannerField = value;
            }
        }
        
        public BrandModelVersionTypeDef ScanSystem {
            get {
                return this.scanSystemField;
            }
            set {
                this.scanSystemField = value;
            }
        }
        
        public Point3DTypeDef OcclusalDirection {
            get {
                return this.occlusalDirectionField;
            }
            set {
                this.occlusalDirectionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Tooth", IsNullable=false)]
        public CadScanTypeDefTooth[] Teeth {
            get {
                return this.teethField;
            }
            set {
                this.teethField = value;
            }
        }
        
        public CadScanTypeDefTransformationMatrix TransformationMatrix {
            get {
                return this.transformationMatrixField;
            }
            set {
                this.transformationMatrixField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Landmark", IsNullable=false)]
        public CadScanTypeDefLandmark[] Landmarks {
            get {
                return this.landmarksField;
            }
            set {
                this.landmarksField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("ScanFile", IsNullable=false)]
        public DataFileTypeDef[] ScanFiles {
            get {
                return this.scanFilesField;
            }
            set {
                this.scanFilesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public UnitsOfLengthTypeDef UnitsOfMeasure {
            get {
                return this.unitsOfMeasureField;
            }
            set {
                this.unitsOfMeasureField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitsOfMeasureSpecified {
            get {
                return this.unitsOfMeasureFieldSpecified;
            }
            set {
                this.unitsOfMeasureFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ScanTypeDef ScanType {
            get {
                return this.scanTypeField;
            }
            set {
                this.scanTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ScanTypeSpecified {
            get {
                return this.scanTypeFieldSpecified;
            }
            set {
                this.scanTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UId {
            get {
                return this.uIdField;
            }
            set {
                this.uIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime ScanDateUTC {
            get {
                return this.scanDateUTCField;
            }
            set {
                this.scanDateUTCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ScanDateUTCSpecified {
            get {
                return this.scanDateUTCFieldSpecified;
            }
            set {
                this.scanDateUTCFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Accuracy {
            get {
                return this.accuracyField;
            }
            set {
                this.accuracyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AccuracySpecified {
            get {
                return this.accuracyFieldSpecified;
            }
            set {
                this.accuracyFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Range {
            get {
                return this.rangeField;
            }
            set {
                this.rangeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.oxdig.org/2013/UdxSchema/2.0")]
    public class CadScanTypeDefObjectMaterial {
        
        private string nameField;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="normalizedString")]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.oxdig.org/2013/UdxSchema/2.0")]
    public class CadScanTypeDefScanner : BrandModelVersionTypeDef {
        private string serialNoField;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="normalizedString")]
        public string SerialNo {
            get {
                return this.serialNoField;
            }
            set {
                this.serialNoField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.oxdig.org/2013/UdxSchema/2.0")]
    public class CadScanTypeDefTooth {
        private OrderedPoint3DTypeDef[] marginLineField;
        
        private string numberField;
        
        private Point3DTypeDef facialDirectionField;

        public Point3DTypeDef FacialDirection {
            get {
                return this.facialDirectionField;
            }
            set {
                this.facialDirectionField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("MarginPoint", IsNullable=false)]
        public OrderedPoint3DTypeDef[] MarginLine {
            get {
                return this.marginLineField;
            }
            set {
                this.marginLineField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="nonNegativeInteger")]
        public string Number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.oxdig.org/2013/UdxSchema/2.0")]
    public class CadScanTypeDefTransformationMatrix {
        private OcclusionTypeDef occlusionTypeField;
        
        private bool occlusionTypeFieldSpecified;
        
        private double m00Field;
        
        private bool m00FieldSpecified;
        
        private double m01Field;
        
        private bool m01FieldSpecified;
        
        private double m02Field;
        
        private bool m02FieldSpecified;
        
        private double m10Field;
        
        private bool m10FieldSpecified;
        
        private double m11Field;
        
        private bool m11FieldSpecified;
        
        private double m12Field;
        
        private bool m12FieldSpecified;
        
        private double m20Field;
        
        private bool m20FieldSpecified;
        
        private double m21Field;
        
        private bool m21FieldSpecified;
        
        private double m22Field;
        
        private bool m22FieldSpecified;
        
        private double m30Field;
        
        private bool m30FieldSpecified;
        
        private double m31Field;
        
        private bool m31FieldSpecified;
        
        private double m32Field;
        
        private bool m32FieldSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public OcclusionTypeDef OcclusionType {
            get {
                return this.occlusionTypeField;
            }
            set {
                this.occlusionTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OcclusionTypeSpecified {
            get {
                return this.occlusionTypeFieldSpecified;
            }
            set {
                this.occlusionTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double m00 {
            get {
                return this.m00Field;
            }
            set {
                this.m00Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool m00Specified {
            get {
                return this.m00FieldSpecified;
            }
            set {
                this.m00FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double m01 {
            get {
                return this.m01Field;
            }
            set {
                this.m01Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool m01Specified {
            get {
                return this.m01FieldSpecified;
            }
            set {
                this.m01FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double m02 {
            get {
                return this.m02Field;
            }
            set {
                this.m02Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool m02Specified {
            get {
                return this.m02FieldSpecified;
            }
            set {
                this.m02FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double m10 {
            get {
                return this.m10Field;
            }
            set {
                this.m10Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool m10Specified {
            get {
                return this.m10FieldSpecified;
            }
            set {
                this.m10FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double m11 {
            get {
                return this.m11Field;
            }
            set {
                this.m11Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool m11Specified {
            get {
                return this.m11FieldSpecified;
            }
            set {
                this.m11FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double m12 {
            get {
                return this.m12Field;
            }
            set {
                this.m12Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool m12Specified {
            get {
                return this.m12FieldSpecified;
            }
            set {
                this.m12FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double m20 {
            get {
                return this.m20Field;
            }
            set {
                this.m20Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool m20Specified {
            get {
                return this.m20FieldSpecified;
            }
            set {
                this.m20FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double m21 {
            get {
                return this.m21Field;
            }
            set {
                this.m21Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool m21Specified {
            get {
                return this.m21FieldSpecified;
            }
            set {
                this.m21FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double m22 {
            get {
                return this.m22Field;
            }
            set {
                this.m22Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool m22Specified {
            get {
                return this.m22FieldSpecified;
            }
            set {
                this.m22FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double m30 {
            get {
                return this.m30Field;
            }
            set {
                this.m30Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool m30Specified {
            get {
                return this.m30FieldSpecified;
            }
            set {
                this.m30FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double m31 {
            get {
                return this.m31Field;
            }
            set {
                this.m31Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool m31Specified {
            get {
                return this.m31FieldSpecified;
            }
            set {
                this.m31FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double m32 {
            get {
                return this.m32Field;
            }
            set {
                this.m32Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool m32Specified {
            get {
                return this.m32FieldSpecified;
            }
            set {
                this.m32FieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.oxdig.org/2013/UdxSchema/2.0")]
    public class CadScanTypeDefLandmark {
        
        private OrderedPoint3DTypeDef[] markPointField;
        
        private string nameField;
        
        private string descriptionField;
        
        [System.Xml.Serialization.XmlElementAttribute("MarkPoint")]
        public OrderedPoint3DTypeDef[] MarkPoint {
            get {
                return this.markPointField;
            }
            set {
                this.markPointField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="normalizedString")]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.oxdig.org/2013/UdxSchema/2.0")]
    public class CadDataCatalogTypeDef {
        
        private CadScanTypeDef[] scansField;
        
        private CadDesignTypeDef[] designsField;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Scan", IsNullable=false)]
        public CadScanTypeDef[] Scans {
            get {
                return this.scansField;
            }
            set {
                this.scansField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Design", IsNullable=false)]
        public CadDesignTypeDef[] Designs {
            get {
                return this.designsField;
            }
            set {
                this.designsField = value;
            }
        }
    }
}
