namespace MiroMex.net.interfax.ws {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://interfax.net/Admin")]
    public class Account_2 {
        private string currencyField;
        
        private bool printInvoiceField;
        
        private TriState taxIDRequiredField;
        
        private string taxIDField;
        
        private string bPCodeField;
        
        private string countryField;
        
        private string countryISOCodeField;
        
        private string contactNameField;
        
        private string companyNameField;
        
        private string emailAddressField;
        
        private string address1Field;
        
        private string address2Field;
        
        private string zipCodeField;
        
        private string cityField;
        
        private string provinceField;
        
        private string faxField;
        
        private string mobileField;
        
        private string uD1Field;
        
        private string uD2Field;
        
        private string phoneNumberField;
        
        private string dealerIDField;
        
        private string paymentMeansField;
        
        private decimal vATField;
        
        public string Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        public bool PrintInvoice {
            get {
                return this.printInvoiceField;
            }
            set {
                this.printInvoiceField = value;
            }
        }
        
        public TriState TaxIDRequired {
            get {
                return this.taxIDRequiredField;
            }
            set {
                this.taxIDRequiredField = value;
            }
        }
        
        public string TaxID {
            get {
                return this.taxIDField;
            }
            set {
                this.taxIDField = value;
            }
        }
        
        public string BPCode {
            get {
                return this.bPCodeField;
            }
            set {
                this.bPCodeField = value;
            }
        }
        
        public string Country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        public string CountryISOCode {
            get {
                return this.countryISOCodeField;
            }
            set {
                this.countryISOCodeField = value;
            }
        }
        
        public string ContactName {
            get {
                return this.contactNameField;
            }
            set {
                this.contactNameField = value;
            }
        }
        
        public string CompanyName {
            get {
                return this.companyNameField;
            }
            set {
                this.companyNameField = value;
            }
        }
        
        public string EmailAddress {
            get {
                return this.emailAddressField;
            }
            set {
                this.emailAddressField = value;
            }
        }
        
        public string Address1 {
            get {
                return this.address1Field;
            }
            set {
                this.address1Field = value;
            }
        }
        
        public string Address2 {
            get {
                return this.address2Field;
            }
            set {
                this.address2Field = value;
            }
        }
        
        public string ZipCode {
            get {
                return this.zipCodeField;
            }
            set {
                this.zipCodeField = value;
            }
        }
        
        public string City {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
            }
        }
        
        public string Province {
            get {
                return this.provinceField;
            }
            set {
                this.provinceField = value;
            }
        }
        
        public string Fax {
            get {
                return this.faxField;
            }
            set {
                this.faxField = value;
            }
        }
        
        public string Mobile {
            get {
                return this.mobileField;
            }
            set {
                this.mobileField = value;
            }
        }
        
        public string UD1 {
            get {
                return this.uD1Field;
            }
            set {
                this.uD1Field = value;
            }
        }
        
        public string UD2 {
            get {
                return this.uD2Field;
            }
            set {
                this.uD2Field = value;
            }
        }
        
        public string PhoneNumber {
            get {
                return this.phoneNumberField;
            }
            set {
                this.phoneNumberField = value;
            }
        }
        
        public string DealerID {
            get {
                return this.dealerIDField;
            }
            set {
                this.dealerIDField = value;
            }
        }
        
        public string PaymentMeans {
            get {
                return this.paymentMeansField;
            }
            set {
                this.paymentMeansField = value;
            }
        }
        
        public decimal VAT {
            get {
                return this.vATField;
            }
            set {
                this.vATField = value;
            }
        }
    }
}
