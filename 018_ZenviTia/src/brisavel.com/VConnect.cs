//------------------------------------------------------------------------------
// The proxy of the maker's support service (VConnect), with the operations VisionConnect.cs calls. 022's updater
// calls the same service through VisionUpdate.vconnect.VConnect: both use the namespace http://tempuri.org/ and the
// same SOAP actions. The address comes from the setting VisionConnect_brisavel_com_VConnect.
//------------------------------------------------------------------------------

namespace VisionConnect.brisavel.com {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="VConnectSoap", Namespace="http://tempuri.org/")]
    public partial class VConnect : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public VConnect() {
            this.Url = global::VisionConnect.Properties.Settings.Default.VisionConnect_brisavel_com_VConnect;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/geturl", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string geturl(string cprod) {
            object[] results = this.Invoke("geturl", new object[] {
                        cprod});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/submit_request", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string submit_request(string ccustacct, string cCompany, string cUser, string cAttention, string cSubject, string cDetail) {
            object[] results = this.Invoke("submit_request", new object[] {
                        ccustacct,
                        cCompany,
                        cUser,
                        cAttention,
                        cSubject,
                        cDetail});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.WebMethodAttribute(MessageName="submit_request1")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/submit_request1", RequestElementName="submit_request1", RequestNamespace="http://tempuri.org/", ResponseElementName="submit_request1Response", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("submit_request1Result")]
        public string submit_request(string ccustacct, string cUser, string cAttention, string cSubject, string cDetail) {
            object[] results = this.Invoke("submit_request1", new object[] {
                        ccustacct,
                        cUser,
                        cAttention,
                        cSubject,
                        cDetail});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Check_User", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Check_User(string custacct) {
            object[] results = this.Invoke("Check_User", new object[] {
                        custacct});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Register_User", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Register_User(string custacct, string cCustname, string cAddress1, string cCity, string cState, string cZip, string cContact, string cCountry, string cEmail, string cFax) {
            object[] results = this.Invoke("Register_User", new object[] {
                        custacct,
                        cCustname,
                        cAddress1,
                        cCity,
                        cState,
                        cZip,
                        cContact,
                        cCountry,
                        cEmail,
                        cFax});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SubmitError", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SubmitError(string ccustacct, int nErrorNo, int nLineno, string cProgram, string cVersion, string cUser, string cNote) {
            object[] results = this.Invoke("SubmitError", new object[] {
                        ccustacct,
                        nErrorNo,
                        nLineno,
                        cProgram,
                        cVersion,
                        cUser,
                        cNote});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CheckError", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CheckError(string ccustacct, int nErrorNo, int nLineno, string cProgram, string cVersion) {
            object[] results = this.Invoke("CheckError", new object[] {
                        ccustacct,
                        nErrorNo,
                        nLineno,
                        cProgram,
                        cVersion});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ValidateProduct", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ValidateProduct(string ccustacct, string cprogram) {
            object[] results = this.Invoke("ValidateProduct", new object[] {
                        ccustacct,
                        cprogram});
            return ((string)(results[0]));
        }
    }
}
