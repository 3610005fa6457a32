namespace MiroMex.net.interfax.ws {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://interfax.net/Admin")]
    public class LitePlanGroupPrice {
        private uint subscriptionPlanGroupIDField;
        
        private string descriptionField;
        
        private string currencyField;
        
        private decimal priceField;
        
        public uint SubscriptionPlanGroupID {
            get {
                return this.subscriptionPlanGroupIDField;
            }
            set {
                this.subscriptionPlanGroupIDField = value;
            }
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public string Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        public decimal Price {
            get {
                return this.priceField;
            }
            set {
                this.priceField = value;
            }
        }
    }
}
