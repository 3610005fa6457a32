namespace MiroMex.net.interfax.ws {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://interfax.net/Admin")]
    public class UserRx2Tx {
        private string userIDField;
        
        private bool useAsMailBackupField;
        
        private string mailBackupDestinationField;
        
        private int mailUndeliverableAfterField;
        
        private bool useForBroadcastField;
        
        private bool permitByCallerIDField;
        
        private bool permitByCSIDField;
        
        private string[] listDestinationsField;
        
        private string[] faxDestinationsField;
        
        private string[] allowedCSIDsField;
        
        private string[] allowedCallerIDsField;
        
        public string UserID {
            get {
                return this.userIDField;
            }
            set {
                this.userIDField = value;
            }
        }
        
        public bool UseAsMailBackup {
            get {
                return this.useAsMailBackupField;
            }
            set {
                this.useAsMailBackupField = value;
            }
        }
        
        public string MailBackupDestination {
            get {
                return this.mailBackupDestinationField;
            }
            set {
                this.mailBackupDestinationField = value;
            }
        }
        
        public int MailUndeliverableAfter {
            get {
                return this.mailUndeliverableAfterField;
            }
            set {
                this.mailUndeliverableAfterField = value;
            }
        }
        
        public bool UseForBroadcast {
            get {
                return this.useForBroadcastField;
            }
            set {
                this.useForBroadcastField = value;
            }
        }
        
        public bool PermitByCallerID {
            get {
                return this.permitByCallerIDField;
            }
            set {
                this.permitByCallerIDField = value;
            }
        }
        
        public bool PermitByCSID {
            get {
                return this.permitByCSIDField;
            }
            set {
                this.permitByCSIDField = value;
            }
        }
        
        public string[] ListDestinations {
            get {
                return this.listDestinationsField;
            }
            set {
                this.listDestinationsField = value;
            }
        }
        
        public string[] FaxDestinations {
            get {
                return this.faxDestinationsField;
            }
            set {
                this.faxDestinationsField = value;
            }
        }
        
        public string[] AllowedCSIDs {
            get {
                return this.allowedCSIDsField;
            }
            set {
                this.allowedCSIDsField = value;
            }
        }
        
        public string[] AllowedCallerIDs {
            get {
                return this.allowedCallerIDsField;
            }
            set {
                this.allowedCallerIDsField = value;
            }
        }
    }
}
