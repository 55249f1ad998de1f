namespace Evvovik.DataExchange.UDXSerializer.Schema {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.oxdig.org/2013/UdxSchema/2.0")]
    public abstract class BaseFileTypeDef {
        
        private SecretStringTypeDef accountLoginField;
        
        private SecretStringTypeDef accountPasswordField;
        
        private string urlField;
        
        private string commentsField;
        
        private string nameField;
        
        private string fileTypeField;
        
        private string fileSizeField;
        
        private string mD5Field;
        
        private string descriptionField;
        
        private bool isCompressedField;
        
        private bool isCompressedFieldSpecified;
        
        private CompressionAlgorithmTypeDef compressionAlgorithmField;
        
        private bool compressionAlgorithmFieldSpecified;
        
        private string containedInArchiveField;
        
        private FileContentTypeDef fileContentTypeField;
        
        private bool fileContentTypeFieldSpecified;
        
        public SecretStringTypeDef AccountLogin {
            get {
                return this.accountLoginField;
            }
            set {
                this.accountLoginField = value;
            }
        }
        
        public SecretStringTypeDef AccountPassword {
            get {
                return this.accountPasswordField;
            }
            set {
                this.accountPasswordField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="anyURI")]
        public string Url {
            get {
                return this.urlField;
            }
            set {
                this.urlField = value;
            }
        }
        
        public string Comments {
            get {
                return this.commentsField;
            }
            set {
                this.commentsField = value;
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
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="normalizedString")]
        public string FileType {
            get {
                return this.fileTypeField;
            }
            set {
                this.fileTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string FileSize {
            get {
                return this.fileSizeField;
            }
            set {
                this.fileSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MD5 {
            get {
                return this.mD5Field;
            }
            set {
                this.mD5Field = value;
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsCompressed {
            get {
                return this.isCompressedField;
            }
            set {
                this.isCompressedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsCompressedSpecified {
            get {
                return this.isCompressedFieldSpecified;
            }
            set {
                this.isCompressedFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public CompressionAlgorithmTypeDef CompressionAlgorithm {
            get {
                return this.compressionAlgorithmField;
            }
            set {
                this.compressionAlgorithmField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CompressionAlgorithmSpecified {
            get {
                return this.compressionAlgorithmFieldSpecified;
            }
            set {
                this.compressionAlgorithmFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="normalizedString")]
        public string ContainedInArchive {
            get {
                return this.containedInArchiveField;
            }
            set {
                this.containedInArchiveField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public FileContentTypeDef FileContentType {
            get {
                return this.fileContentTypeField;
            }
            set {
                this.fileContentTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FileContentTypeSpecified {
            get {
                return this.fileContentTypeFieldSpecified;
            }
            set {
                this.fileContentTypeFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.oxdig.org/2013/UdxSchema/2.0")]
    public class ProductComponentType {
        
        private string uIdField;
        
        private string productSKUQtyMinField;
        
        private string productSKUQtyMaxField;
        
        private ComponentUseTypeDef componentUseField;
        
        private bool componentUseFieldSpecified;
        
        private string selectFromGroupField;
        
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
        public string ProductSKUQtyMin {
            get {
                return this.productSKUQtyMinField;
            }
            set {
                this.productSKUQtyMinField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductSKUQtyMax {
            get {
                return this.productSKUQtyMaxField;
            }
            set {
                this.productSKUQtyMaxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ComponentUseTypeDef ComponentUse {
            get {
                return this.componentUseField;
            }
            set {
                this.componentUseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ComponentUseSpecified {
            get {
                return this.componentUseFieldSpecified;
            }
            set {
                this.componentUseFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SelectFromGroup {
            get {
                return this.selectFromGroupField;
            }
            set {
                this.selectFromGroupField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.oxdig.org/2013/UdxSchema/2.0")]
    public class ProductAttributeTypeDef {
        
        private string productAttributeUIDField;
        
        private string productAttributeNameField;
        
        private string productAttributeValueField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductAttributeUID {
            get {
                return this.productAttributeUIDField;
            }
            set {
                this.productAttributeUIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductAttributeName {
            get {
                return this.productAttributeNameField;
            }
            set {
                this.productAttributeNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductAttributeValue {
            get {
                return this.productAttributeValueField;
            }
            set {
                this.productAttributeValueField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.oxdig.org/2013/UdxSchema/2.0")]
    public class ProductPriceTypeDef {
        
        private string productPriceScheduleCodeField;
        
        private string productPriceMinimumQtyField;
        
        private string productPriceAmountField;
        
        private string productPriceCurrencyIDField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductPriceScheduleCode {
            get {
                return this.productPriceScheduleCodeField;
            }
            set {
                this.productPriceScheduleCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductPriceMinimumQty {
            get {
                return this.productPriceMinimumQtyField;
            }
            set {
                this.productPriceMinimumQtyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductPriceAmount {
            get {
                return this.productPriceAmountField;
            }
            set {
                this.productPriceAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductPriceCurrencyID {
            get {
                return this.productPriceCurrencyIDField;
            }
            set {
                this.productPriceCurrencyIDField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.oxdig.org/2013/UdxSchema/2.0")]
    public class ProductDescriptionTypeDef {
        
        private string descriptionField;
        
        private DescriptionFormatTypeDef productDescriptionFormatField;
        
        private bool productDescriptionFormatFieldSpecified;
        
        private string productDescriptionIntendedUseField;
        
        private string productDescriptionLanguageIDField;
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DescriptionFormatTypeDef ProductDescriptionFormat {
            get {
                return this.productDescriptionFormatField;
            }
            set {
                this.productDescriptionFormatField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProductDescriptionFormatSpecified {
            get {
                return this.productDescriptionFormatFieldSpecified;
            }
            set {
                this.productDescriptionFormatFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductDescriptionIntendedUse {
            get {
                return this.productDescriptionIntendedUseField;
            }
            set {
                this.productDescriptionIntendedUseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductDescriptionLanguageID {
            get {
                return this.productDescriptionLanguageIDField;
            }
            set {
                this.productDescriptionLanguageIDField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.oxdig.org/2013/UdxSchema/2.0")]
    public class ProductSKUTypeDef {
        
        private ProductDescriptionTypeDef[] productDescriptionsField;
        
        private ProductPriceTypeDef[] productPricingField;
        
        private ProductAttributeTypeDef[] productAttributesField;
        
        private ProductComponentType[] productComponentsField;
        
        private ProductSKUTypeDefProductOrderOption[] productOrderOptionsField;
        
        private string uIdField;
        
        private string productSKUCodeField;
        
        private string productSKUNameField;
        
        private System.DateTime productSKUDateUTCDiscontinuedField;
        
        private bool productSKUDateUTCDiscontinuedFieldSpecified;
        
        private string productSKUBrandField;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("ProductDescription", IsNullable=false)]
        public ProductDescriptionTypeDef[] ProductDescriptions {
            get {
                return this.productDescriptionsField;
            }
            set {
                this.productDescriptionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("ProductPrice", IsNullable=false)]
        public ProductPriceTypeDef[] ProductPricing {
            get {
                return this.productPricingField;
            }
            set {
                this.productPricingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("ProductAttribute", IsNullable=false)]
        public ProductAttributeTypeDef[] ProductAttributes {
            get {
                return this.productAttributesField;
            }
            set {
                this.productAttributesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("ProductComponent", IsNullable=false)]
        public ProductComponentType[] ProductComponents {
            get {
                return this.productComponentsField;
            }
            set {
                this.productComponentsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("ProductOrderOption", IsNullable=false)]
        public ProductSKUTypeDefProductOrderOption[] ProductOrderOptions {
            get {
                return this.productOrderOptionsField;
            }
            set {
                this.productOrderOptionsField = value;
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
        public string ProductSKUCode {
            get {
                return this.productSKUCodeField;
            }
            set {
                this.productSKUCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductSKUName {
            get {
                return this.productSKUNameField;
            }
            set {
                this.productSKUNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime ProductSKUDateUTCDiscontinued {
            get {
                return this.productSKUDateUTCDiscontinuedField;
            }
            set {
                this.productSKUDateUTCDiscontinuedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProductSKUDateUTCDiscontinuedSpecified {
            get {
                return this.productSKUDateUTCDiscontinuedFieldSpecified;
            }
            set {
                this.productSKUDateUTCDiscontinuedFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductSKUBrand {
            get {
                return this.productSKUBrandField;
            }
            set {
                this.productSKUBrandField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.oxdig.org/2013/UdxSchema/2.0")]
    public class ProductSKUTypeDefProductOrderOption {
        
        private string productOrderOptionNameField;
        
        private bool productOrderOptionRequiredField;
        
        private bool productOrderOptionRequiredFieldSpecified;
        
        private string productOrderOptionPromptField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductOrderOptionName {
            get {
                return this.productOrderOptionNameField;
            }
            set {
                this.productOrderOptionNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ProductOrderOptionRequired {
            get {
                return this.productOrderOptionRequiredField;
            }
            set {
                this.productOrderOptionRequiredField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProductOrderOptionRequiredSpecified {
            get {
                return this.productOrderOptionRequiredFieldSpecified;
            }
            set {
                this.productOrderOptionRequiredFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductOrderOptionPrompt {
            get {
                return this.productOrderOptionPromptField;
            }
            set {
                this.productOrderOptionPromptField = value;
            }
        }
    }
}
