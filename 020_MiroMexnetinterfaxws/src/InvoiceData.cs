namespace MiroMex.net.interfax.ws {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://interfax.net/Admin")]
    public class InvoiceData {
        
        private string dealerIDField;
        
        private bool validField;
        
        private int accountIDField;
        
        private string invoiceIDField;
        
        private System.DateTime issueDateField;
        
        private System.DateTime dueDateField;
        
        private string companyNameField;
        
        private string personNameField;
        
        private string address1Field;
        
        private string address2Field;
        
        private string cityField;
        
        private string provinceField;
        
        private string countryField;
        
        private string postCodeField;
        
        private MiroMex.net.interfax.ws.InvoiceLine[] invoiceLinesField;
        
        private decimal netChargeField;
        
        private decimal vATField;
        
        private decimal vATChargeField;
        
        private decimal totalChargeField;
        
        private decimal dCBalanceField;
        
        private decimal newBalanceField;
        
        private decimal monthlyCreditField;
        
        private string currencyTypeField;
        
        private string noteField;
        
        private string taxIDField;
        
        private string dealerInvoiceIDField;
        
        /// <remarks/>
        public string DealerID {
            get {
                return this.dealerIDField;
            }
            set {
                this.dealerIDField = value;
            }
        }
        
        /// <remarks/>
        public bool Valid {
            get {
                return this.validField;
            }
            set {
                this.validField = value;
            }
        }
        
        /// <remarks/>
        public int AccountID {
            get {
                return this.accountIDField;
            }
            set {
                this.accountIDField = value;
            }
        }
        
        /// <remarks/>
        public string InvoiceID {
            get {
                return this.invoiceIDField;
            }
            set {
                this.invoiceIDField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime IssueDate {
            get {
                return this.issueDateField;
            }
            set {
                this.issueDateField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime DueDate {
            get {
                return this.dueDateField;
            }
            set {
                this.dueDateField = value;
            }
        }
        
        /// <remarks/>
        public string CompanyName {
            get {
                return this.companyNameField;
            }
            set {
                this.companyNameField = value;
            }
        }
        
        /// <remarks/>
        public string PersonName {
            get {
                return this.personNameField;
            }
            set {
                this.personNameField = value;
            }
        }
        
        /// <remarks/>
        public string Address1 {
            get {
                return this.address1Field;
            }
            set {
                this.address1Field = value;
            }
        }
        
        /// <remarks/>
        public string Address2 {
            get {
                return this.address2Field;
            }
            set {
                this.address2Field = value;
            }
        }
        
        /// <remarks/>
        public string City {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
            }
        }
        
        /// <remarks/>
        public string Province {
            get {
                return this.provinceField;
            }
            set {
                this.provinceField = value;
            }
        }
        
        /// <remarks/>
        public string Country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        /// <remarks/>
        public string PostCode {
            get {
                return this.postCodeField;
            }
            set {
                this.postCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public MiroMex.net.interfax.ws.InvoiceLine[] InvoiceLines {
            get {
                return this.invoiceLinesField;
            }
            set {
                this.invoiceLinesField = value;
            }
        }
        
        /// <remarks/>
        public decimal NetCharge {
            get {
                return this.netChargeField;
            }
            set {
                this.netChargeField = value;
            }
        }
        
        /// <remarks/>
        public decimal VAT {
            get {
                return this.vATField;
            }
            set {
                this.vATField = value;
            }
        }
        
        /// <remarks/>
        public decimal VATCharge {
            get {
                return this.vATChargeField;
            }
            set {
                this.vATChargeField = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalCharge {
            get {
                return this.totalChargeField;
            }
            set {
                this.totalChargeField = value;
            }
        }
        
        /// <remarks/>
        public decimal DCBalance {
            get {
                return this.dCBalanceField;
            }
            set {
                this.dCBalanceField = value;
            }
        }
        
        /// <remarks/>
        public decimal NewBalance {
            get {
                return this.newBalanceField;
            }
            set {
                this.newBalanceField = value;
            }
        }
        
        /// <remarks/>
        public decimal MonthlyCredit {
            get {
                return this.monthlyCreditField;
            }
            set {
                this.monthlyCreditField = value;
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
        
        /// <remarks/>
        public string Note {
            get {
                return this.noteField;
            }
            set {
                this.noteField = value;
            }
        }
        
        /// <remarks/>
        public string TaxID {
            get {
                return this.taxIDField;
            }
            set {
                this.taxIDField = value;
            }
        }
        
        /// <remarks/>
        public string DealerInvoiceID {
            get {
                return this.dealerInvoiceIDField;
            }
            set {
                this.dealerInvoiceIDField = value;
            }
        }
    }
}
