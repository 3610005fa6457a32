namespace MiroMex.net.interfax.ws {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://interfax.net/Admin")]
    public class User_tx_2 {
        private string usernameField;
        
        private bool checkPasswordField;
        
        private string conversionField;
        
        private int feedbackTypeField;
        
        private int feedbackFormatField;
        
        private bool feedbackWithTIFField;
        
        private string allowedSendersField;
        
        private string allowedIPAddressesField;
        
        private string defaultTextCharsetEncodingField;
        
        private string defaultTextFontTypeField;
        
        private int defaultTextFontSizeField;
        
        private string defaultPageSizeField;
        
        private string defaultPageOrientationField;
        
        private string defaultPageResolutionField;
        
        private string defaultRenderingQualityField;
        
        private string defaultPageHeaderField;
        
        private int defaultRetriesToPerformField;
        
        private int defaultRetriesIntervalField;
        
        private string defaultPageScalingField;
        
        private bool renderBackgroundField;
        
        private string defaultReplyAddressField;
        
        private bool useDefaultReplyAddressField;
        
        private bool authenticateBySignatureField;
        
        private bool authenticateByTicketsField;
        
        private bool defaultDeleteAfterUsageField;
        
        private string dialingAreaCodeField;
        
        private string dialingCountryISOCodeField;
        
        private string webFeedBackTypeField;
        
        private string webFeedBackMethodField;
        
        private string webfeedBackURLField;
        
        private bool allowUnsupportedAttachmentsField;
        
        private bool alwaysIncludeMessageBodyField;
        
        public string Username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
        
        public bool CheckPassword {
            get {
                return this.checkPasswordField;
            }
            set {
                this.checkPasswordField = value;
            }
        }
        
        public string Conversion {
            get {
                return this.conversionField;
            }
            set {
                this.conversionField = value;
            }
        }
        
        public int FeedbackType {
            get {
                return this.feedbackTypeField;
            }
            set {
                this.feedbackTypeField = value;
            }
        }
        
        public int FeedbackFormat {
            get {
                return this.feedbackFormatField;
            }
            set {
                this.feedbackFormatField = value;
            }
        }
        
        public bool FeedbackWithTIF {
            get {
                return this.feedbackWithTIFField;
            }
            set {
                this.feedbackWithTIFField = value;
            }
        }
        
        public string AllowedSenders {
            get {
                return this.allowedSendersField;
            }
            set {
                this.allowedSendersField = value;
            }
        }
        
        public string AllowedIPAddresses {
            get {
                return this.allowedIPAddressesField;
            }
            set {
                this.allowedIPAddressesField = value;
            }
        }
        
        public string DefaultTextCharsetEncoding {
            get {
                return this.defaultTextCharsetEncodingField;
            }
            set {
                this.defaultTextCharsetEncodingField = value;
            }
        }
        
        public string DefaultTextFontType {
            get {
                return this.defaultTextFontTypeField;
            }
            set {
                this.defaultTextFontTypeField = value;
            }
        }
        
        public int DefaultTextFontSize {
            get {
                return this.defaultTextFontSizeField;
            }
            set {
                this.defaultTextFontSizeField = value;
            }
        }
        
        public string DefaultPageSize {
            get {
                return this.defaultPageSizeField;
            }
            set {
                this.defaultPageSizeField = value;
            }
        }
        
        public string DefaultPageOrientation {
            get {
                return this.defaultPageOrientationField;
            }
            set {
                this.defaultPageOrientationField = value;
            }
        }
        
        public string DefaultPageResolution {
            get {
                return this.defaultPageResolutionField;
            }
            set {
                this.defaultPageResolutionField = value;
            }
        }
        
        public string DefaultRenderingQuality {
            get {
                return this.defaultRenderingQualityField;
            }
            set {
                this.defaultRenderingQualityField = value;
            }
        }
        
        public string DefaultPageHeader {
            get {
                return this.defaultPageHeaderField;
            }
            set {
                this.defaultPageHeaderField = value;
            }
        }
        
        public int DefaultRetriesToPerform {
            get {
                return this.defaultRetriesToPerformField;
            }
            set {
                this.defaultRetriesToPerformField = value;
            }
        }
        
        public int DefaultRetriesInterval {
            get {
                return this.defaultRetriesIntervalField;
            }
            set {
                this.defaultRetriesIntervalField = value;
            }
        }
        
        public string DefaultPageScaling {
            get {
                return this.defaultPageScalingField;
            }
            set {
                this.defaultPageScalingField = value;
            }
        }
        
        public bool RenderBackground {
            get {
                return this.renderBackgroundField;
            }
            set {
                this.renderBackgroundField = value;
            }
        }
        
        public string DefaultReplyAddress {
            get {
                return this.defaultReplyAddressField;
            }
            set {
                this.defaultReplyAddressField = value;
            }
        }
        
        public bool UseDefaultReplyAddress {
            get {
                return this.useDefaultReplyAddressField;
            }
            set {
                this.useDefaultReplyAddressField = value;
            }
        }
        
        public bool AuthenticateBySignature {
            get {
                return this.authenticateBySignatureField;
            }
            set {
                this.authenticateBySignatureField = value;
            }
        }
        
        public bool AuthenticateByTickets {
            get {
                return this.authenticateByTicketsField;
            }
            set {
                this.authenticateByTicketsField = value;
            }
        }
        
        public bool DefaultDeleteAfterUsage {
            get {
                return this.defaultDeleteAfterUsageField;
            }
            set {
                this.defaultDeleteAfterUsageField = value;
            }
        }
        
        public string DialingAreaCode {
            get {
                return this.dialingAreaCodeField;
            }
            set {
                this.dialingAreaCodeField = value;
            }
        }
        
        public string DialingCountryISOCode {
            get {
                return this.dialingCountryISOCodeField;
            }
            set {
                this.dialingCountryISOCodeField = value;
            }
        }
        
        public string WebFeedBackType {
            get {
                return this.webFeedBackTypeField;
            }
            set {
                this.webFeedBackTypeField = value;
            }
        }
        
        public string WebFeedBackMethod {
            get {
                return this.webFeedBackMethodField;
            }
            set {
                this.webFeedBackMethodField = value;
            }
        }
        
        public string WebfeedBackURL {
            get {
                return this.webfeedBackURLField;
            }
            set {
                this.webfeedBackURLField = value;
            }
        }
        
        public bool AllowUnsupportedAttachments {
            get {
                return this.allowUnsupportedAttachmentsField;
            }
            set {
                this.allowUnsupportedAttachmentsField = value;
            }
        }
        
        public bool AlwaysIncludeMessageBody {
            get {
                return this.alwaysIncludeMessageBodyField;
            }
            set {
                this.alwaysIncludeMessageBodyField = value;
            }
        }
    }
}
