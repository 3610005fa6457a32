namespace MiroMex.net.interfax.ws {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://interfax.net/Admin")]
    public class UserGoogle {
        private string userIDField;
        
        private string accessTokenField;
        
        private string rxFolderIDField;
        
        private bool includeRxField;
        
        private int resultCodeField;
        
        private bool useOCRField;
        
        public string UserID {
            get {
                return this.userIDField;
            }
            set {
                this.userIDField = value;
            }
        }
        
        public string AccessToken {
            get {
                return this.accessTokenField;
            }
            set {
                this.accessTokenField = value;
            }
        }
        
        public string RxFolderID {
            get {
                return this.rxFolderIDField;
            }
            set {
                this.rxFolderIDField = value;
            }
        }
        
        public bool IncludeRx {
            get {
                return this.includeRxField;
            }
            set {
                this.includeRxField = value;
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
        
        public bool UseOCR {
            get {
                return this.useOCRField;
            }
            set {
                this.useOCRField = value;
            }
        }
    }
}
