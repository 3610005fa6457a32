namespace MiroMex.net.interfax.ws {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://interfax.net/Admin")]
    public class ListDCRequest {
        
        private int pageNumberField;
        
        private int numberOfLinesField;
        
        private bool excludeReconciliatedField;
        
        /// <remarks/>
        public int PageNumber {
            get {
                return this.pageNumberField;
            }
            set {
                this.pageNumberField = value;
            }
        }
        
        /// <remarks/>
        public int NumberOfLines {
            get {
                return this.numberOfLinesField;
            }
            set {
                this.numberOfLinesField = value;
            }
        }
        
        /// <remarks/>
        public bool ExcludeReconciliated {
            get {
                return this.excludeReconciliatedField;
            }
            set {
                this.excludeReconciliatedField = value;
            }
        }
    }
}
