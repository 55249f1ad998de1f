namespace Evvovik.DataExchange.UDXSerializer.Schema {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.oxdig.org/2013/UdxSchema/2.0")]
    public class DesignFileTypeDef : DataFileTypeDef {
        private ToothTypeDef[] teethField;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Tooth", IsNullable=false)]
        public ToothTypeDef[] Teeth {
            get {
                return this.teethField;
            }
            set {
                this.teethField = value;
            }
        }
    }
}
