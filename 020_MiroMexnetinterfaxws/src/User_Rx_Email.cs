namespace MiroMex.net.interfax.ws {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://interfax.net/Admin")]
    public class User_Rx_Email {
        private string usernameField;
        
        private string emailAddressField;
        
        private string attachmentFormatField;
        
        private bool multiPageField;
        
        public string Username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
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
        
        public string AttachmentFormat {
            get {
                return this.attachmentFormatField;
            }
            set {
                this.attachmentFormatField = value;
            }
        }
        
        public bool MultiPage {
            get {
                return this.multiPageField;
            }
            set {
                this.multiPageField = value;
            }
        }
    }
}
