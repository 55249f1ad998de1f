namespace Evvovik.DataExchange.UDXSerializer.Schema {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DesignFileTypeDef))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.oxdig.org/2013/UdxSchema/2.0")]
    public class DataFileTypeDef {
        private string refIdField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string refId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
            }
        }
    }
}
