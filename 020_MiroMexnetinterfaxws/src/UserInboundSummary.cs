namespace MiroMex.net.interfax.ws {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://interfax.net/Admin")]
    public class UserInboundSummary {
        
        private string usernameField;
        
        private string phoneNumberField;
        
        private int totalFaxesField;
        
        private int totalPagesField;
        
        private decimal totalUnitsField;
        
        private decimal totalCostField;
        
        private int minTransactionIDField;
        
        private int maxTransactionIDField;
        
        /// <remarks/>
        public string Username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
        
        /// <remarks/>
        public string PhoneNumber {
            get {
                return this.phoneNumberField;
            }
            set {
                this.phoneNumberField = value;
            }
        }
        
        /// <remarks/>
        public int TotalFaxes {
            get {
                return this.totalFaxesField;
            }
            set {
                this.totalFaxesField = value;
            }
        }
        
        /// <remarks/>
        public int TotalPages {
            get {
                return this.totalPagesField;
            }
            set {
                this.totalPagesField = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalUnits {
            get {
                return this.totalUnitsField;
            }
            set {
                this.totalUnitsField = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalCost {
            get {
                return this.totalCostField;
            }
            set {
                this.totalCostField = value;
            }
        }
        
        /// <remarks/>
        public int MinTransactionID {
            get {
                return this.minTransactionIDField;
            }
            set {
                this.minTransactionIDField = value;
            }
        }
        
        /// <remarks/>
        public int MaxTransactionID {
            get {
                return this.maxTransactionIDField;
            }
            set {
                this.maxTransactionIDField = value;
            }
        }
    }
}
