namespace MiroMex.net.interfax.ws {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://interfax.net/Admin")]
    public class UserAllPreferences {
        private User_General user_GeneralField;
        
        private UserGeneralProps userGeneralPropsField;
        
        private User_Rx user_RXField;
        
        private User_tx user_TXField;
        
        private User_Tx_Account[] tXAccountsField;
        
        private Country countryField;
        
        private Account account;
        
        private int resultCodeField;
        
        public User_General User_General {
            get {
                return this.user_GeneralField;
            }
            set {
                this.user_GeneralField = value;
            }
        }
        
        public UserGeneralProps UserGeneralProps {
            get {
                return this.userGeneralPropsField;
            }
            set {
                this.userGeneralPropsField = value;
            }
        }
        
        public User_Rx User_RX {
            get {
                return this.user_RXField;
            }
            set {
                this.user_RXField = value;
            }
        }
        
        public User_tx User_TX {
            get {
                return this.user_TXField;
            }
            set {
                this.user_TXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public User_Tx_Account[] TXAccounts {
            get {
                return this.tXAccountsField;
            }
            set {
                this.tXAccountsField = value;
            }
        }
        
        public Country Country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        public Account Account {
            get {
                return this.account;
            }
            set {
                this.account = value;
            }
        }
        
        public int ResultCode {
            get {
                return this.resultCodeField;
            }
            set {
                this.resultCodeField = value;
            }
        }
    }
}
