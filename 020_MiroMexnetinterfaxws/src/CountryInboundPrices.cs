namespace MiroMex.net.interfax.ws {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://interfax.net/Admin")]
    public class CountryInboundPrices {
        private string countryISOCodeField;
        
        private string currencyField;
        
        private decimal setupPriceField;
        
        private decimal monthlyPriceField;
        
        public string CountryISOCode {
            get {
                return this.countryISOCodeField;
            }
            set {
                this.countryISOCodeField = value;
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
        
        public decimal SetupPrice {
            get {
                return this.setupPriceField;
            }
            set {
                this.setupPriceField = value;
            }
        }
        
        public decimal MonthlyPrice {
            get {
                return this.monthlyPriceField;
            }
            set {
                this.monthlyPriceField = value;
            }
        }
    }
}
