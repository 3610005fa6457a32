namespace MiroMex.net.interfax.ws {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://interfax.net/Admin")]
    public class TotalCost {
        
        private MiroMex.net.interfax.ws.CostPerPhoneNumber[] arrCostPerPhoneNumberField;
        
        private string resultCodeField;
        
        private decimal decTotalCostField;
        
        private string currencyTypeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public MiroMex.net.interfax.ws.CostPerPhoneNumber[] arrCostPerPhoneNumber {
            get {
                return this.arrCostPerPhoneNumberField;
            }
            set {
                this.arrCostPerPhoneNumberField = value;
            }
        }
        
        /// <remarks/>
        public string ResultCode {
            get {
                return this.resultCodeField;
            }
            set {
                this.resultCodeField = value;
            }
        }
        
        /// <remarks/>
        public decimal decTotalCost {
            get {
                return this.decTotalCostField;
            }
            set {
                this.decTotalCostField = value;
            }
        }
        
        /// <remarks/>
        public string CurrencyType {
            get {
                return this.currencyTypeField;
            }
            set {
                this.currencyTypeField = value;
            }
        }
    }
}
