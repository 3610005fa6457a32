namespace MiroMex.net.interfax.ws
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://interfax.net/Admin")]
    public class User_Rx_2
    {
        
        private string usernameField;
        
        private string phoneNumberField;
        
        private string attachmentFormatField;
        
        private string deleteAfterUsageField;
        
        private string emailsField;
        
        private string timeZoneField;
        
        private string numberFormatField;
        
        private bool multiPageField;
        
        private string webFeedBackMethodField;
        
        private string webFeedBackURLField;
        
        private string formattedPhoneNumberField;
        
        private User_Rx_Email_2[] rxEmailsField;
        
        public string Username
        {
            get
            {
                return this.usernameField;
            }
            set
            {
                this.usernameField = value;
            }
        }
        
        public string PhoneNumber
        {
            get
            {
                return this.phoneNumberField;
            }
            set
            {
                this.phoneNumberField = value;
            }
        }
        
        public string AttachmentFormat
        {
            get
            {
                return this.attachmentFormatField;
            }
            set
            {
                this.attachmentFormatField = value;
            }
        }
        
        public string DeleteAfterUsage
        {
            get
            {
                return this.deleteAfterUsageField;
            }
            set
            {
                this.deleteAfterUsageField = value;
            }
        }
        
        public string Emails
        {
            get
            {
                return this.emailsField;
            }
            set
            {
                this.emailsField = value;
            }
        }
        
        public string TimeZone
        {
            get
            {
                return this.timeZoneField;
            }
            set
            {
                this.timeZoneField = value;
            }
        }
        
        public string NumberFormat
        {
            get
            {
                return this.numberFormatField;
            }
            set
            {
                this.numberFormatField = value;
            }
        }
        
        public bool MultiPage
        {
            get
            {
                return this.multiPageField;
            }
            set
            {
                this.multiPageField = value;
            }
        }
        
        public string WebFeedBackMethod
        {
            get
            {
                return this.webFeedBackMethodField;
            }
            set
            {
                this.webFeedBackMethodField = value;
            }
        }
        
        public string WebFeedBackURL
        {
            get
            {
                return this.webFeedBackURLField;
            }
            set
            {
                this.webFeedBackURLField = value;
            }
        }
        
        public string FormattedPhoneNumber
        {
            get
            {
                return this.formattedPhoneNumberField;
            }
            set
            {
                this.formattedPhoneNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public User_Rx_Email_2[] RxEmails
        {
            get
            {
                return this.rxEmailsField;
            }
            set
            {
                this.rxEmailsField = value;
            }
        }
    }
}
