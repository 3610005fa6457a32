namespace MiroMex.net.interfax.ws {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://interfax.net/Admin")]
    public class OutboundSummary {
        
        private int statusField;
        
        private System.DateTime timeFromField;
        
        private System.DateTime timeUntilField;
        
        private MiroMex.net.interfax.ws.UserOutboundSummary[] usersField;
        
        /// <remarks/>
        public int Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime TimeFrom {
            get {
                return this.timeFromField;
            }
            set {
                this.timeFromField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime TimeUntil {
            get {
                return this.timeUntilField;
            }
            set {
                this.timeUntilField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public MiroMex.net.interfax.ws.UserOutboundSummary[] Users {
            get {
                return this.usersField;
            }
            set {
                this.usersField = value;
            }
        }
    }
}
