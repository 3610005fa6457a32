namespace MiroMex.net.interfax.ws {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://interfax.net/Admin")]
    public class UserGeneralProps {
        private string userIDField;
        
        private uint accountIDField;
        
        private string accountTypeField;
        
        private bool isPrimaryField;
        
        private bool isWorldPayField;
        
        private bool isClosedField;
        
        private bool isTxField;
        
        private bool isRxField;
        
        private string tZNameField;
        
        private string countryIDField;
        
        private bool isLiteField;
        
        private bool isSuspendedField;
        
        private string optionsField;
        
        public string UserID {
            get {
                return this.userIDField;
            }
            set {
                this.userIDField = value;
            }
        }
        
        public uint AccountID {
            get {
                return this.accountIDField;
            }
            set {
                this.accountIDField = value;
            }
        }
        
        public string AccountType {
            get {
                return this.accountTypeField;
            }
            set {
                this.accountTypeField = value;
            }
        }
        
        public bool IsPrimary {
            get {
                return this.isPrimaryField;
            }
            set {
                this.isPrimaryField = value;
            }
        }
        
        public bool IsWorldPay {
            get {
                return this.isWorldPayField;
            }
            set {
                this.isWorldPayField = value;
            }
        }
        
        public bool IsClosed {
            get {
                return this.isClosedField;
            }
            set {
                this.isClosedField = value;
            }
        }
        
        public bool IsTx {
            get {
                return this.isTxField;
            }
            set {
                this.isTxField = value;
            }
        }
        
        public bool IsRx {
            get {
                return this.isRxField;
            }
            set {
                this.isRxField = value;
            }
        }
        
        public string TZName {
            get {
                return this.tZNameField;
            }
            set {
                this.tZNameField = value;
            }
        }
        
        public string CountryID {
            get {
                return this.countryIDField;
            }
            set {
                this.countryIDField = value;
            }
        }
        
        public bool IsLite {
            get {
                return this.isLiteField;
            }
            set {
                this.isLiteField = value;
            }
        }
        
        public bool IsSuspended {
            get {
                return this.isSuspendedField;
            }
            set {
                this.isSuspendedField = value;
            }
        }
        
        public string Options {
            get {
                return this.optionsField;
            }
            set {
                this.optionsField = value;
            }
        }
    }
}
