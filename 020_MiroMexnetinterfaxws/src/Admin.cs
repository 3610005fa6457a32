namespace MiroMex.net.interfax.ws {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.5420")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AdminSoap", Namespace="http://interfax.net/Admin")]
    public class Admin : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback SetCCDetailsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetBankAccountDetailsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAccountPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetAccountProperties_2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDCListOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAccountPPCardsBalance2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetOutboundActivityOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetInboundActivityOperationCompleted;
        
        private System.Threading.SendOrPostCallback CalculateOfficeCostOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetInvoiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetInvoiceDocumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetReceiptDocumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCCOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetBankAccountOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetUserGoogleOperationCompleted;
        
        private System.Threading.SendOrPostCallback RemoveUserGoogleOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUserGoogleOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllUserPreferencesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUserGeneralPropertiesByPrimaryOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUsersOutgoingCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUserTXAccountsOperationCompleted;
        
        private System.Threading.SendOrPostCallback Remove_Tx_AccountOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendCertificateToEmailsOperationCompleted;
        
        private System.Threading.SendOrPostCallback Add_Tx_AccountOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAccountUsersOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendPassword2OperationCompleted;
        
        private System.Threading.SendOrPostCallback AuthenticateUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUserGeneralPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback OpenUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback CloseUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetUserPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetUserProperties_2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUserProperties_2OperationCompleted;
        
        private System.Threading.SendOrPostCallback AddTxServiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetUserTxProperties_2OperationCompleted;
        
        private System.Threading.SendOrPostCallback RemoveTxServiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUserRx2TxPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUserTxProperties_2OperationCompleted;
        
        private System.Threading.SendOrPostCallback SetUserRx2TxOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddRxServiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback RemoveRxServiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAccountUsersRxPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRxServiceProperties_2OperationCompleted;
        
        private System.Threading.SendOrPostCallback SetRxServiceProperties_2OperationCompleted;
        
        private System.Threading.SendOrPostCallback AddRxEmailProperties_2OperationCompleted;
        
        private System.Threading.SendOrPostCallback RemoveRxEmailEx2OperationCompleted;
        
        private System.Threading.SendOrPostCallback RemoveRxEmailOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRxEmailProperties_2OperationCompleted;
        
        private System.Threading.SendOrPostCallback SetRxEmailProperties_2OperationCompleted;
        
        private System.Threading.SendOrPostCallback BlockUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSupportedFontsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSupportedCharsetEncodingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCountryOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCountriesOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendContactRequestOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetInboundNodes_2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetInboundPricesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDestinationPricesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetOutPricesForExistingUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetOutboundPricesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetBillingCountriesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLitePricesByGroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLitePricesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetInboundNodesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTimeZonesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTimeZonesXMLOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUserTxPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetUserTxPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUserPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRxServicePropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetRxServicePropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddRxEmailPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRxEmailPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetRxEmailPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAccountPPCardsBalanceOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;

        public Admin() {
            this.Url = global::MiroMex.Properties.Settings.Default.MiroMex_net_interfax_ws_Admin;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event SetCCDetailsCompletedEventHandler SetCCDetailsCompleted;
        
        /// <remarks/>
        public event SetBankAccountDetailsCompletedEventHandler SetBankAccountDetailsCompleted;
        
        /// <remarks/>
        public event GetAccountPropertiesCompletedEventHandler GetAccountPropertiesCompleted;
        
        /// <remarks/>
        public event SetAccountProperties_2CompletedEventHandler SetAccountProperties_2Completed;
        
        /// <remarks/>
        public event GetDCListCompletedEventHandler GetDCListCompleted;
        
        /// <remarks/>
        public event GetAccountPPCardsBalance2CompletedEventHandler GetAccountPPCardsBalance2Completed;
        
        /// <remarks/>
        public event GetOutboundActivityCompletedEventHandler GetOutboundActivityCompleted;
        
        /// <remarks/>
        public event GetInboundActivityCompletedEventHandler GetInboundActivityCompleted;
        
        /// <remarks/>
        public event CalculateOfficeCostCompletedEventHandler CalculateOfficeCostCompleted;
        
        /// <remarks/>
        public event GetInvoiceCompletedEventHandler GetInvoiceCompleted;
        
        /// <remarks/>
        public event GetInvoiceDocumentCompletedEventHandler GetInvoiceDocumentCompleted;
        
        /// <remarks/>
        public event GetReceiptDocumentCompletedEventHandler GetReceiptDocumentCompleted;
        
        /// <remarks/>
        public event GetCCCompletedEventHandler GetCCCompleted;
        
        /// <remarks/>
        public event GetBankAccountCompletedEventHandler GetBankAccountCompleted;
        
        /// <remarks/>
        public event SetUserGoogleCompletedEventHandler SetUserGoogleCompleted;
        
        /// <remarks/>
        public event RemoveUserGoogleCompletedEventHandler RemoveUserGoogleCompleted;
        
        /// <remarks/>
        public event GetUserGoogleCompletedEventHandler GetUserGoogleCompleted;
        
        /// <remarks/>
        public event GetAllUserPreferencesCompletedEventHandler GetAllUserPreferencesCompleted;
        
        /// <remarks/>
        public event GetUserGeneralPropertiesByPrimaryCompletedEventHandler GetUserGeneralPropertiesByPrimaryCompleted;
        
        /// <remarks/>
        public event GetUsersOutgoingCountCompletedEventHandler GetUsersOutgoingCountCompleted;
        
        /// <remarks/>
        public event GetUserTXAccountsCompletedEventHandler GetUserTXAccountsCompleted;
        
        /// <remarks/>
        public event Remove_Tx_AccountCompletedEventHandler Remove_Tx_AccountCompleted;
        
        /// <remarks/>
        public event SendCertificateToEmailsCompletedEventHandler SendCertificateToEmailsCompleted;

        /// <remarks/>
        public event Add_Tx_AccountCompletedEventHandler Add_Tx_AccountCompleted;

        /// <remarks/>
        public event GetAccountUsersCompletedEventHandler GetAccountUsersCompleted;

        /// <remarks/>
        public event SendPassword2CompletedEventHandler SendPassword2Completed;
        
        /// <remarks/>
        public event AuthenticateUserCompletedEventHandler AuthenticateUserCompleted;
        
        /// <remarks/>
        public event GetUserGeneralPropertiesCompletedEventHandler GetUserGeneralPropertiesCompleted;
        
        /// <remarks/>
        public event OpenUserCompletedEventHandler OpenUserCompleted;
        
        /// <remarks/>
        public event CloseUserCompletedEventHandler CloseUserCompleted;
        
        /// <remarks/>
        public event SetUserPropertiesCompletedEventHandler SetUserPropertiesCompleted;
        
        /// <remarks/>
        public event SetUserProperties_2CompletedEventHandler SetUserProperties_2Completed;
        
        /// <remarks/>
        public event GetUserProperties_2CompletedEventHandler GetUserProperties_2Completed;
        
        /// <remarks/>
        public event AddTxServiceCompletedEventHandler AddTxServiceCompleted;
        
        /// <remarks/>
        public event SetUserTxProperties_2CompletedEventHandler SetUserTxProperties_2Completed;
        
        /// <remarks/>
        public event RemoveTxServiceCompletedEventHandler RemoveTxServiceCompleted;
        
        /// <remarks/>
        public event GetUserRx2TxPropertiesCompletedEventHandler GetUserRx2TxPropertiesCompleted;
        
        /// <remarks/>
        public event GetUserTxProperties_2CompletedEventHandler GetUserTxProperties_2Completed;
        
        /// <remarks/>
        public event SetUserRx2TxCompletedEventHandler SetUserRx2TxCompleted;
        
        /// <remarks/>
        public event AddRxServiceCompletedEventHandler AddRxServiceCompleted;
        
        /// <remarks/>
        public event RemoveRxServiceCompletedEventHandler RemoveRxServiceCompleted;
        
        /// <remarks/>
        public event GetAccountUsersRxPropertiesCompletedEventHandler GetAccountUsersRxPropertiesCompleted;
        
        /// <remarks/>
        public event GetRxServiceProperties_2CompletedEventHandler GetRxServiceProperties_2Completed;
        
        /// <remarks/>
        public event SetRxServiceProperties_2CompletedEventHandler SetRxServiceProperties_2Completed;
        
        /// <remarks/>
        public event AddRxEmailProperties_2CompletedEventHandler AddRxEmailProperties_2Completed;
        
        /// <remarks/>
        public event RemoveRxEmailEx2CompletedEventHandler RemoveRxEmailEx2Completed;
        
        /// <remarks/>
        public event RemoveRxEmailCompletedEventHandler RemoveRxEmailCompleted;
        
        /// <remarks/>
        public event GetRxEmailProperties_2CompletedEventHandler GetRxEmailProperties_2Completed;
        
        /// <remarks/>
        public event SetRxEmailProperties_2CompletedEventHandler SetRxEmailProperties_2Completed;
        
        /// <remarks/>
        public event BlockUserCompletedEventHandler BlockUserCompleted;
        
        /// <remarks/>
        public event GetSupportedFontsCompletedEventHandler GetSupportedFontsCompleted;
        
        /// <remarks/>
        public event GetSupportedCharsetEncodingsCompletedEventHandler GetSupportedCharsetEncodingsCompleted;
        
        /// <remarks/>
        public event GetCountryCompletedEventHandler GetCountryCompleted;
        
        /// <remarks/>
        public event GetCountriesCompletedEventHandler GetCountriesCompleted;
        
        /// <remarks/>
        public event SendContactRequestCompletedEventHandler SendContactRequestCompleted;
        
        /// <remarks/>
        public event GetInboundNodes_2CompletedEventHandler GetInboundNodes_2Completed;
        
        /// <remarks/>
        public event GetInboundPricesCompletedEventHandler GetInboundPricesCompleted;
        
        /// <remarks/>
        public event GetDestinationPricesCompletedEventHandler GetDestinationPricesCompleted;
        
        /// <remarks/>
        public event GetOutPricesForExistingUserCompletedEventHandler GetOutPricesForExistingUserCompleted;
        
        /// <remarks/>
        public event GetOutboundPricesCompletedEventHandler GetOutboundPricesCompleted;
        
        /// <remarks/>
        public event GetBillingCountriesCompletedEventHandler GetBillingCountriesCompleted;
        
        /// <remarks/>
        public event GetLitePricesByGroupCompletedEventHandler GetLitePricesByGroupCompleted;
        
        /// <remarks/>
        public event GetLitePricesCompletedEventHandler GetLitePricesCompleted;
        
        /// <remarks/>
        public event GetInboundNodesCompletedEventHandler GetInboundNodesCompleted;
        
        /// <remarks/>
        public event GetTimeZonesCompletedEventHandler GetTimeZonesCompleted;
        
        /// <remarks/>
        public event GetTimeZonesXMLCompletedEventHandler GetTimeZonesXMLCompleted;
        
        /// <remarks/>
        public event GetUserTxPropertiesCompletedEventHandler GetUserTxPropertiesCompleted;
        
        /// <remarks/>
        public event SetUserTxPropertiesCompletedEventHandler SetUserTxPropertiesCompleted;
        
        /// <remarks/>
        public event GetUserPropertiesCompletedEventHandler GetUserPropertiesCompleted;
        
        /// <remarks/>
        public event GetRxServicePropertiesCompletedEventHandler GetRxServicePropertiesCompleted;
        
        /// <remarks/>
        public event SetRxServicePropertiesCompletedEventHandler SetRxServicePropertiesCompleted;
        
        /// <remarks/>
        public event AddRxEmailPropertiesCompletedEventHandler AddRxEmailPropertiesCompleted;
        
        /// <remarks/>
        public event GetRxEmailPropertiesCompletedEventHandler GetRxEmailPropertiesCompleted;
        
        /// <remarks/>
        public event SetRxEmailPropertiesCompletedEventHandler SetRxEmailPropertiesCompleted;
        
        /// <remarks/>
        public event GetAccountPPCardsBalanceCompletedEventHandler GetAccountPPCardsBalanceCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/SetCCDetails", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SetCCDetails(string PrimaryUserID, string Password, CreditCard CC) {
            object[] results = this.Invoke("SetCCDetails", new object[] {
                        PrimaryUserID,
                        Password,
                        CC});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SetCCDetailsAsync(string PrimaryUserID, string Password, CreditCard CC) {
            this.SetCCDetailsAsync(PrimaryUserID, Password, CC, null);
        }
        
        /// <remarks/>
        public void SetCCDetailsAsync(string PrimaryUserID, string Password, CreditCard CC, object userState) {
            if ((this.SetCCDetailsOperationCompleted == null)) {
                this.SetCCDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetCCDetailsOperationCompleted);
            }
            this.InvokeAsync("SetCCDetails", new object[] {
                        PrimaryUserID,
                        Password,
                        CC}, this.SetCCDetailsOperationCompleted, userState);
        }
        
        private void OnSetCCDetailsOperationCompleted(object arg) {
            if ((this.SetCCDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetCCDetailsCompleted(this, new SetCCDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/SetBankAccountDetails", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SetBankAccountDetails(string PrimaryUserID, string Password, BankAccount Bank) {
            object[] results = this.Invoke("SetBankAccountDetails", new object[] {
                        PrimaryUserID,
                        Password,
                        Bank});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SetBankAccountDetailsAsync(string PrimaryUserID, string Password, BankAccount Bank) {
            this.SetBankAccountDetailsAsync(PrimaryUserID, Password, Bank, null);
        }
        
        /// <remarks/>
        public void SetBankAccountDetailsAsync(string PrimaryUserID, string Password, BankAccount Bank, object userState) {
            if ((this.SetBankAccountDetailsOperationCompleted == null)) {
                this.SetBankAccountDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetBankAccountDetailsOperationCompleted);
            }
            this.InvokeAsync("SetBankAccountDetails", new object[] {
                        PrimaryUserID,
                        Password,
                        Bank}, this.SetBankAccountDetailsOperationCompleted, userState);
        }
        
        private void OnSetBankAccountDetailsOperationCompleted(object arg) {
            if ((this.SetBankAccountDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetBankAccountDetailsCompleted(this, new SetBankAccountDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetAccountProperties", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AccountProperties GetAccountProperties(string Username, string Password, string Language) {
            object[] results = this.Invoke("GetAccountProperties", new object[] {
                        Username,
                        Password,
                        Language});
            return ((AccountProperties)(results[0]));
        }
        
        /// <remarks/>
        public void GetAccountPropertiesAsync(string Username, string Password, string Language) {
            this.GetAccountPropertiesAsync(Username, Password, Language, null);
        }
        
        /// <remarks/>
        public void GetAccountPropertiesAsync(string Username, string Password, string Language, object userState) {
            if ((this.GetAccountPropertiesOperationCompleted == null)) {
                this.GetAccountPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAccountPropertiesOperationCompleted);
            }
            this.InvokeAsync("GetAccountProperties", new object[] {
                        Username,
                        Password,
                        Language}, this.GetAccountPropertiesOperationCompleted, userState);
        }
        
        private void OnGetAccountPropertiesOperationCompleted(object arg) {
            if ((this.GetAccountPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAccountPropertiesCompleted(this, new GetAccountPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/SetAccountProperties_2", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SetAccountProperties_2(string Username, string Password, Account_2 Account) {
            object[] results = this.Invoke("SetAccountProperties_2", new object[] {
                        Username,
                        Password,
                        Account});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SetAccountProperties_2Async(string Username, string Password, Account_2 Account) {
            this.SetAccountProperties_2Async(Username, Password, Account, null);
        }
        
        /// <remarks/>
        public void SetAccountProperties_2Async(string Username, string Password, Account_2 Account, object userState) {
            if ((this.SetAccountProperties_2OperationCompleted == null)) {
                this.SetAccountProperties_2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetAccountProperties_2OperationCompleted);
            }
            this.InvokeAsync("SetAccountProperties_2", new object[] {
                        Username,
                        Password,
                        Account}, this.SetAccountProperties_2OperationCompleted, userState);
        }
        
        private void OnSetAccountProperties_2OperationCompleted(object arg) {
            if ((this.SetAccountProperties_2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetAccountProperties_2Completed(this, new SetAccountProperties_2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetDCList", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ListDCResult GetDCList(string UserID, string Password, ListDCRequest ListRequest) {
            object[] results = this.Invoke("GetDCList", new object[] {
                        UserID,
                        Password,
                        ListRequest});
            return ((ListDCResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetDCListAsync(string UserID, string Password, ListDCRequest ListRequest) {
            this.GetDCListAsync(UserID, Password, ListRequest, null);
        }
        
        /// <remarks/>
        public void GetDCListAsync(string UserID, string Password, ListDCRequest ListRequest, object userState) {
            if ((this.GetDCListOperationCompleted == null)) {
                this.GetDCListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDCListOperationCompleted);
            }
            this.InvokeAsync("GetDCList", new object[] {
                        UserID,
                        Password,
                        ListRequest}, this.GetDCListOperationCompleted, userState);
        }
        
        private void OnGetDCListOperationCompleted(object arg) {
            if ((this.GetDCListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDCListCompleted(this, new GetDCListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetAccountPPCardsBalance2", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PPBalanceResult GetAccountPPCardsBalance2(string PrimaryUsername, string PrimaryPassword) {
            object[] results = this.Invoke("GetAccountPPCardsBalance2", new object[] {
                        PrimaryUsername,
                        PrimaryPassword});
            return ((PPBalanceResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetAccountPPCardsBalance2Async(string PrimaryUsername, string PrimaryPassword) {
            this.GetAccountPPCardsBalance2Async(PrimaryUsername, PrimaryPassword, null);
        }
        
        /// <remarks/>
        public void GetAccountPPCardsBalance2Async(string PrimaryUsername, string PrimaryPassword, object userState) {
            if ((this.GetAccountPPCardsBalance2OperationCompleted == null)) {
                this.GetAccountPPCardsBalance2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAccountPPCardsBalance2OperationCompleted);
            }
            this.InvokeAsync("GetAccountPPCardsBalance2", new object[] {
                        PrimaryUsername,
                        PrimaryPassword}, this.GetAccountPPCardsBalance2OperationCompleted, userState);
        }
        
        private void OnGetAccountPPCardsBalance2OperationCompleted(object arg) {
            if ((this.GetAccountPPCardsBalance2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAccountPPCardsBalance2Completed(this, new GetAccountPPCardsBalance2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetOutboundActivity", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public OutboundSummary GetOutboundActivity(string Username, string Password, System.DateTime TimeFrom, System.DateTime TimeUntil, bool OnlyMyUser) {
            object[] results = this.Invoke("GetOutboundActivity", new object[] {
                        Username,
                        Password,
                        TimeFrom,
                        TimeUntil,
                        OnlyMyUser});
            return ((OutboundSummary)(results[0]));
        }
        
        /// <remarks/>
        public void GetOutboundActivityAsync(string Username, string Password, System.DateTime TimeFrom, System.DateTime TimeUntil, bool OnlyMyUser) {
            this.GetOutboundActivityAsync(Username, Password, TimeFrom, TimeUntil, OnlyMyUser, null);
        }
        
        /// <remarks/>
        public void GetOutboundActivityAsync(string Username, string Password, System.DateTime TimeFrom, System.DateTime TimeUntil, bool OnlyMyUser, object userState) {
            if ((this.GetOutboundActivityOperationCompleted == null)) {
                this.GetOutboundActivityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetOutboundActivityOperationCompleted);
            }
            this.InvokeAsync("GetOutboundActivity", new object[] {
                        Username,
                        Password,
                        TimeFrom,
                        TimeUntil,
                        OnlyMyUser}, this.GetOutboundActivityOperationCompleted, userState);
        }
        
        private void OnGetOutboundActivityOperationCompleted(object arg) {
            if ((this.GetOutboundActivityCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetOutboundActivityCompleted(this, new GetOutboundActivityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetInboundActivity", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public InboundSummary GetInboundActivity(string Username, string Password, System.DateTime TimeFrom, System.DateTime TimeUntil, bool OnlyMyUser) {
            object[] results = this.Invoke("GetInboundActivity", new object[] {
                        Username,
                        Password,
                        TimeFrom,
                        TimeUntil,
                        OnlyMyUser});
            return ((InboundSummary)(results[0]));
        }
        
        /// <remarks/>
        public void GetInboundActivityAsync(string Username, string Password, System.DateTime TimeFrom, System.DateTime TimeUntil, bool OnlyMyUser) {
            this.GetInboundActivityAsync(Username, Password, TimeFrom, TimeUntil, OnlyMyUser, null);
        }
        
        /// <remarks/>
        public void GetInboundActivityAsync(string Username, string Password, System.DateTime TimeFrom, System.DateTime TimeUntil, bool OnlyMyUser, object userState) {
            if ((this.GetInboundActivityOperationCompleted == null)) {
                this.GetInboundActivityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetInboundActivityOperationCompleted);
            }
            this.InvokeAsync("GetInboundActivity", new object[] {
                        Username,
                        Password,
                        TimeFrom,
                        TimeUntil,
                        OnlyMyUser}, this.GetInboundActivityOperationCompleted, userState);
        }
        
        private void OnGetInboundActivityOperationCompleted(object arg) {
            if ((this.GetInboundActivityCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetInboundActivityCompleted(this, new GetInboundActivityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/CalculateOfficeCost", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TotalCost CalculateOfficeCost(string UserID, int NumOfPages, string PhoneNumbers) {
            object[] results = this.Invoke("CalculateOfficeCost", new object[] {
                        UserID,
                        NumOfPages,
                        PhoneNumbers});
            return ((TotalCost)(results[0]));
        }
        
        /// <remarks/>
        public void CalculateOfficeCostAsync(string UserID, int NumOfPages, string PhoneNumbers) {
            this.CalculateOfficeCostAsync(UserID, NumOfPages, PhoneNumbers, null);
        }
        
        /// <remarks/>
        public void CalculateOfficeCostAsync(string UserID, int NumOfPages, string PhoneNumbers, object userState) {
            if ((this.CalculateOfficeCostOperationCompleted == null)) {
                this.CalculateOfficeCostOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCalculateOfficeCostOperationCompleted);
            }
            this.InvokeAsync("CalculateOfficeCost", new object[] {
                        UserID,
                        NumOfPages,
                        PhoneNumbers}, this.CalculateOfficeCostOperationCompleted, userState);
        }
        
        private void OnCalculateOfficeCostOperationCompleted(object arg) {
            if ((this.CalculateOfficeCostCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CalculateOfficeCostCompleted(this, new CalculateOfficeCostCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetInvoice", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public InvoiceData GetInvoice(string UserID, string Password, int InvoiceID) {
            object[] results = this.Invoke("GetInvoice", new object[] {
                        UserID,
                        Password,
                        InvoiceID});
            return ((InvoiceData)(results[0]));
        }
        
        /// <remarks/>
        public void GetInvoiceAsync(string UserID, string Password, int InvoiceID) {
            this.GetInvoiceAsync(UserID, Password, InvoiceID, null);
        }
        
        /// <remarks/>
        public void GetInvoiceAsync(string UserID, string Password, int InvoiceID, object userState) {
            if ((this.GetInvoiceOperationCompleted == null)) {
                this.GetInvoiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetInvoiceOperationCompleted);
            }
            this.InvokeAsync("GetInvoice", new object[] {
                        UserID,
                        Password,
                        InvoiceID}, this.GetInvoiceOperationCompleted, userState);
        }
        
        private void OnGetInvoiceOperationCompleted(object arg) {
            if ((this.GetInvoiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetInvoiceCompleted(this, new GetInvoiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetInvoiceDocument", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetInvoiceDocument(string UserID, string Password, int InvoiceID) {
            object[] results = this.Invoke("GetInvoiceDocument", new object[] {
                        UserID,
                        Password,
                        InvoiceID});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetInvoiceDocumentAsync(string UserID, string Password, int InvoiceID) {
            this.GetInvoiceDocumentAsync(UserID, Password, InvoiceID, null);
        }
        
        /// <remarks/>
        public void GetInvoiceDocumentAsync(string UserID, string Password, int InvoiceID, object userState) {
            if ((this.GetInvoiceDocumentOperationCompleted == null)) {
                this.GetInvoiceDocumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetInvoiceDocumentOperationCompleted);
            }
            this.InvokeAsync("GetInvoiceDocument", new object[] {
                        UserID,
                        Password,
                        InvoiceID}, this.GetInvoiceDocumentOperationCompleted, userState);
        }
        
        private void OnGetInvoiceDocumentOperationCompleted(object arg) {
            if ((this.GetInvoiceDocumentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetInvoiceDocumentCompleted(this, new GetInvoiceDocumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetReceiptDocument", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetReceiptDocument(string UserID, string Password, uint ReceiptID) {
            object[] results = this.Invoke("GetReceiptDocument", new object[] {
                        UserID,
                        Password,
                        ReceiptID});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetReceiptDocumentAsync(string UserID, string Password, uint ReceiptID) {
            this.GetReceiptDocumentAsync(UserID, Password, ReceiptID, null);
        }
        
        /// <remarks/>
        public void GetReceiptDocumentAsync(string UserID, string Password, uint ReceiptID, object userState) {
            if ((this.GetReceiptDocumentOperationCompleted == null)) {
                this.GetReceiptDocumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetReceiptDocumentOperationCompleted);
            }
            this.InvokeAsync("GetReceiptDocument", new object[] {
                        UserID,
                        Password,
                        ReceiptID}, this.GetReceiptDocumentOperationCompleted, userState);
        }
        
        private void OnGetReceiptDocumentOperationCompleted(object arg) {
            if ((this.GetReceiptDocumentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetReceiptDocumentCompleted(this, new GetReceiptDocumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetCC", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CreditCardResult GetCC(string UserID, string Password) {
            object[] results = this.Invoke("GetCC", new object[] {
                        UserID,
                        Password});
            return ((CreditCardResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetCCAsync(string UserID, string Password) {
            this.GetCCAsync(UserID, Password, null);
        }
        
        /// <remarks/>
        public void GetCCAsync(string UserID, string Password, object userState) {
            if ((this.GetCCOperationCompleted == null)) {
                this.GetCCOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCCOperationCompleted);
            }
            this.InvokeAsync("GetCC", new object[] {
                        UserID,
                        Password}, this.GetCCOperationCompleted, userState);
        }
        
        private void OnGetCCOperationCompleted(object arg) {
            if ((this.GetCCCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCCCompleted(this, new GetCCCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetBankAccount", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public BankAccountResult GetBankAccount(string UserID, string Password) {
            object[] results = this.Invoke("GetBankAccount", new object[] {
                        UserID,
                        Password});
            return ((BankAccountResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetBankAccountAsync(string UserID, string Password) {
            this.GetBankAccountAsync(UserID, Password, null);
        }
        
        /// <remarks/>
        public void GetBankAccountAsync(string UserID, string Password, object userState) {
            if ((this.GetBankAccountOperationCompleted == null)) {
                this.GetBankAccountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetBankAccountOperationCompleted);
            }
            this.InvokeAsync("GetBankAccount", new object[] {
                        UserID,
                        Password}, this.GetBankAccountOperationCompleted, userState);
        }
        
        private void OnGetBankAccountOperationCompleted(object arg) {
            if ((this.GetBankAccountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetBankAccountCompleted(this, new GetBankAccountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/SetUserGoogle", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SetUserGoogle(string Username, string Password, UserGoogle UG) {
            object[] results = this.Invoke("SetUserGoogle", new object[] {
                        Username,
                        Password,
                        UG});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SetUserGoogleAsync(string Username, string Password, UserGoogle UG) {
            this.SetUserGoogleAsync(Username, Password, UG, null);
        }
        
        /// <remarks/>
        public void SetUserGoogleAsync(string Username, string Password, UserGoogle UG, object userState) {
            if ((this.SetUserGoogleOperationCompleted == null)) {
                this.SetUserGoogleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetUserGoogleOperationCompleted);
            }
            this.InvokeAsync("SetUserGoogle", new object[] {
                        Username,
                        Password,
                        UG}, this.SetUserGoogleOperationCompleted, userState);
        }
        
        private void OnSetUserGoogleOperationCompleted(object arg) {
            if ((this.SetUserGoogleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetUserGoogleCompleted(this, new SetUserGoogleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/RemoveUserGoogle", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int RemoveUserGoogle(string Username, string Password) {
            object[] results = this.Invoke("RemoveUserGoogle", new object[] {
                        Username,
                        Password});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void RemoveUserGoogleAsync(string Username, string Password) {
            this.RemoveUserGoogleAsync(Username, Password, null);
        }
        
        /// <remarks/>
        public void RemoveUserGoogleAsync(string Username, string Password, object userState) {
            if ((this.RemoveUserGoogleOperationCompleted == null)) {
                this.RemoveUserGoogleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveUserGoogleOperationCompleted);
            }
            this.InvokeAsync("RemoveUserGoogle", new object[] {
                        Username,
                        Password}, this.RemoveUserGoogleOperationCompleted, userState);
        }
        
        private void OnRemoveUserGoogleOperationCompleted(object arg) {
            if ((this.RemoveUserGoogleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveUserGoogleCompleted(this, new RemoveUserGoogleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetUserGoogle", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UserGoogle GetUserGoogle(string Username, string Password) {
            object[] results = this.Invoke("GetUserGoogle", new object[] {
                        Username,
                        Password});
            return ((UserGoogle)(results[0]));
        }
        
        /// <remarks/>
        public void GetUserGoogleAsync(string Username, string Password) {
            this.GetUserGoogleAsync(Username, Password, null);
        }
        
        /// <remarks/>
        public void GetUserGoogleAsync(string Username, string Password, object userState) {
            if ((this.GetUserGoogleOperationCompleted == null)) {
                this.GetUserGoogleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserGoogleOperationCompleted);
            }
            this.InvokeAsync("GetUserGoogle", new object[] {
                        Username,
                        Password}, this.GetUserGoogleOperationCompleted, userState);
        }
        
        private void OnGetUserGoogleOperationCompleted(object arg) {
            if ((this.GetUserGoogleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUserGoogleCompleted(this, new GetUserGoogleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetAllUserPreferences", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UserAllPreferences GetAllUserPreferences(string Username, string Password, string RequestedUsername, string Language) {
            object[] results = this.Invoke("GetAllUserPreferences", new object[] {
                        Username,
                        Password,
                        RequestedUsername,
                        Language});
            return ((UserAllPreferences)(results[0]));
        }
        
        /// <remarks/>
        public void GetAllUserPreferencesAsync(string Username, string Password, string RequestedUsername, string Language) {
            this.GetAllUserPreferencesAsync(Username, Password, RequestedUsername, Language, null);
        }
        
        /// <remarks/>
        public void GetAllUserPreferencesAsync(string Username, string Password, string RequestedUsername, string Language, object userState) {
            if ((this.GetAllUserPreferencesOperationCompleted == null)) {
                this.GetAllUserPreferencesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllUserPreferencesOperationCompleted);
            }
            this.InvokeAsync("GetAllUserPreferences", new object[] {
                        Username,
                        Password,
                        RequestedUsername,
                        Language}, this.GetAllUserPreferencesOperationCompleted, userState);
        }
        
        private void OnGetAllUserPreferencesOperationCompleted(object arg) {
            if ((this.GetAllUserPreferencesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllUserPreferencesCompleted(this, new GetAllUserPreferencesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetUserGeneralPropertiesByPrimary", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UserGeneralProps GetUserGeneralPropertiesByPrimary(string UserID, string PrimaryUserID, string PrimaryUserPassword) {
            object[] results = this.Invoke("GetUserGeneralPropertiesByPrimary", new object[] {
                        UserID,
                        PrimaryUserID,
                        PrimaryUserPassword});
            return ((UserGeneralProps)(results[0]));
        }
        
        /// <remarks/>
        public void GetUserGeneralPropertiesByPrimaryAsync(string UserID, string PrimaryUserID, string PrimaryUserPassword) {
            this.GetUserGeneralPropertiesByPrimaryAsync(UserID, PrimaryUserID, PrimaryUserPassword, null);
        }
        
        /// <remarks/>
        public void GetUserGeneralPropertiesByPrimaryAsync(string UserID, string PrimaryUserID, string PrimaryUserPassword, object userState) {
            if ((this.GetUserGeneralPropertiesByPrimaryOperationCompleted == null)) {
                this.GetUserGeneralPropertiesByPrimaryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserGeneralPropertiesByPrimaryOperationCompleted);
            }
            this.InvokeAsync("GetUserGeneralPropertiesByPrimary", new object[] {
                        UserID,
                        PrimaryUserID,
                        PrimaryUserPassword}, this.GetUserGeneralPropertiesByPrimaryOperationCompleted, userState);
        }
        
        private void OnGetUserGeneralPropertiesByPrimaryOperationCompleted(object arg) {
            if ((this.GetUserGeneralPropertiesByPrimaryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUserGeneralPropertiesByPrimaryCompleted(this, new GetUserGeneralPropertiesByPrimaryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetUsersOutgoingCount", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public UserOutgoingCount[] GetUsersOutgoingCount(string PrimaryUsername, string Password, System.DateTime DateLowerBound, System.DateTime DateUpperBound) {
            object[] results = this.Invoke("GetUsersOutgoingCount", new object[] {
                        PrimaryUsername,
                        Password,
                        DateLowerBound,
                        DateUpperBound});
            return ((UserOutgoingCount[])(results[0]));
        }
        
        /// <remarks/>
        public void GetUsersOutgoingCountAsync(string PrimaryUsername, string Password, System.DateTime DateLowerBound, System.DateTime DateUpperBound) {
            this.GetUsersOutgoingCountAsync(PrimaryUsername, Password, DateLowerBound, DateUpperBound, null);
        }
        
        /// <remarks/>
        public void GetUsersOutgoingCountAsync(string PrimaryUsername, string Password, System.DateTime DateLowerBound, System.DateTime DateUpperBound, object userState) {
            if ((this.GetUsersOutgoingCountOperationCompleted == null)) {
                this.GetUsersOutgoingCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUsersOutgoingCountOperationCompleted);
            }
            this.InvokeAsync("GetUsersOutgoingCount", new object[] {
                        PrimaryUsername,
                        Password,
                        DateLowerBound,
                        DateUpperBound}, this.GetUsersOutgoingCountOperationCompleted, userState);
        }
        
        private void OnGetUsersOutgoingCountOperationCompleted(object arg) {
            if ((this.GetUsersOutgoingCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUsersOutgoingCountCompleted(this, new GetUsersOutgoingCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetUserTXAccounts", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TXAccounts GetUserTXAccounts(string UserID, string Password, string RequestedUserID) {
            object[] results = this.Invoke("GetUserTXAccounts", new object[] {
                        UserID,
                        Password,
                        RequestedUserID});
            return ((TXAccounts)(results[0]));
        }
        
        /// <remarks/>
        public void GetUserTXAccountsAsync(string UserID, string Password, string RequestedUserID) {
            this.GetUserTXAccountsAsync(UserID, Password, RequestedUserID, null);
        }
        
        /// <remarks/>
        public void GetUserTXAccountsAsync(string UserID, string Password, string RequestedUserID, object userState) {
            if ((this.GetUserTXAccountsOperationCompleted == null)) {
                this.GetUserTXAccountsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserTXAccountsOperationCompleted);
            }
            this.InvokeAsync("GetUserTXAccounts", new object[] {
                        UserID,
                        Password,
                        RequestedUserID}, this.GetUserTXAccountsOperationCompleted, userState);
        }
        
        private void OnGetUserTXAccountsOperationCompleted(object arg) {
            if ((this.GetUserTXAccountsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUserTXAccountsCompleted(this, new GetUserTXAccountsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/Remove_Tx_Account", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int Remove_Tx_Account(string UserID, string Password, string RequestedUserID, string Domain, string Email) {
            object[] results = this.Invoke("Remove_Tx_Account", new object[] {
                        UserID,
                        Password,
                        RequestedUserID,
                        Domain,
                        Email});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void Remove_Tx_AccountAsync(string UserID, string Password, string RequestedUserID, string Domain, string Email) {
            this.Remove_Tx_AccountAsync(UserID, Password, RequestedUserID, Domain, Email, null);
        }
        
        /// <remarks/>
        public void Remove_Tx_AccountAsync(string UserID, string Password, string RequestedUserID, string Domain, string Email, object userState) {
            if ((this.Remove_Tx_AccountOperationCompleted == null)) {
                this.Remove_Tx_AccountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemove_Tx_AccountOperationCompleted);
            }
            this.InvokeAsync("Remove_Tx_Account", new object[] {
                        UserID,
                        Password,
                        RequestedUserID,
                        Domain,
                        Email}, this.Remove_Tx_AccountOperationCompleted, userState);
        }
        
        private void OnRemove_Tx_AccountOperationCompleted(object arg) {
            if ((this.Remove_Tx_AccountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Remove_Tx_AccountCompleted(this, new Remove_Tx_AccountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/SendCertificateToEmails", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SendCertificateToEmails(string UserID, string Password, string RequestedUserID, string Emails) {
            object[] results = this.Invoke("SendCertificateToEmails", new object[] {
                        UserID,
                        Password,
                        RequestedUserID,
                        Emails});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SendCertificateToEmailsAsync(string UserID, string Password, string RequestedUserID, string Emails) {
            this.SendCertificateToEmailsAsync(UserID, Password, RequestedUserID, Emails, null);
        }
        
        /// <remarks/>
        public void SendCertificateToEmailsAsync(string UserID, string Password, string RequestedUserID, string Emails, object userState) {
            if ((this.SendCertificateToEmailsOperationCompleted == null)) {
                this.SendCertificateToEmailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendCertificateToEmailsOperationCompleted);
            }
            this.InvokeAsync("SendCertificateToEmails", new object[] {
                        UserID,
                        Password,
                        RequestedUserID,
                        Emails}, this.SendCertificateToEmailsOperationCompleted, userState);
        }
        
        private void OnSendCertificateToEmailsOperationCompleted(object arg) {
            if ((this.SendCertificateToEmailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendCertificateToEmailsCompleted(this, new SendCertificateToEmailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/Add_Tx_Account", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int Add_Tx_Account(string UserID, string Password, string RequestedUserID, string Domain, string Email) {
            object[] results = this.Invoke("Add_Tx_Account", new object[] {
                        UserID,
                        Password,
                        RequestedUserID,
                        Domain,
                        Email});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void Add_Tx_AccountAsync(string UserID, string Password, string RequestedUserID, string Domain, string Email) {
            this.Add_Tx_AccountAsync(UserID, Password, RequestedUserID, Domain, Email, null);
        }
        
        /// <remarks/>
        public void Add_Tx_AccountAsync(string UserID, string Password, string RequestedUserID, string Domain, string Email, object userState) {
            if ((this.Add_Tx_AccountOperationCompleted == null)) {
                this.Add_Tx_AccountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAdd_Tx_AccountOperationCompleted);
            }
            this.InvokeAsync("Add_Tx_Account", new object[] {
                        UserID,
                        Password,
                        RequestedUserID,
                        Domain,
                        Email}, this.Add_Tx_AccountOperationCompleted, userState);
        }
        
        private void OnAdd_Tx_AccountOperationCompleted(object arg) {
            if ((this.Add_Tx_AccountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Add_Tx_AccountCompleted(this, new Add_Tx_AccountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetAccountUsers", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AccountUsers GetAccountUsers(string PrimaryUserID, string Password) {
            object[] results = this.Invoke("GetAccountUsers", new object[] {
                        PrimaryUserID,
                        Password});
            return ((AccountUsers)(results[0]));
        }
        
        /// <remarks/>
        public void GetAccountUsersAsync(string PrimaryUserID, string Password) {
            this.GetAccountUsersAsync(PrimaryUserID, Password, null);
        }
        
        /// <remarks/>
        public void GetAccountUsersAsync(string PrimaryUserID, string Password, object userState) {
            if ((this.GetAccountUsersOperationCompleted == null)) {
                this.GetAccountUsersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAccountUsersOperationCompleted);
            }
            this.InvokeAsync("GetAccountUsers", new object[] {
                        PrimaryUserID,
                        Password}, this.GetAccountUsersOperationCompleted, userState);
        }
        
        private void OnGetAccountUsersOperationCompleted(object arg) {
            if ((this.GetAccountUsersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAccountUsersCompleted(this, new GetAccountUsersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/SendPassword2", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SendPassword2(string UserID, string Email) {
            object[] results = this.Invoke("SendPassword2", new object[] {
                        UserID,
                        Email});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SendPassword2Async(string UserID, string Email) {
            this.SendPassword2Async(UserID, Email, null);
        }
        
        /// <remarks/>
        public void SendPassword2Async(string UserID, string Email, object userState) {
            if ((this.SendPassword2OperationCompleted == null)) {
                this.SendPassword2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendPassword2OperationCompleted);
            }
            this.InvokeAsync("SendPassword2", new object[] {
                        UserID,
                        Email}, this.SendPassword2OperationCompleted, userState);
        }
        
        private void OnSendPassword2OperationCompleted(object arg) {
            if ((this.SendPassword2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendPassword2Completed(this, new SendPassword2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/AuthenticateUser", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AuthenticateUser(string UserID, string Password) {
            object[] results = this.Invoke("AuthenticateUser", new object[] {
                        UserID,
                        Password});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void AuthenticateUserAsync(string UserID, string Password) {
            this.AuthenticateUserAsync(UserID, Password, null);
        }
        
        /// <remarks/>
        public void AuthenticateUserAsync(string UserID, string Password, object userState) {
            if ((this.AuthenticateUserOperationCompleted == null)) {
                this.AuthenticateUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAuthenticateUserOperationCompleted);
            }
            this.InvokeAsync("AuthenticateUser", new object[] {
                        UserID,
                        Password}, this.AuthenticateUserOperationCompleted, userState);
        }
        
        private void OnAuthenticateUserOperationCompleted(object arg) {
            if ((this.AuthenticateUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AuthenticateUserCompleted(this, new AuthenticateUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetUserGeneralProperties", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UserGeneralProps GetUserGeneralProperties(string UserID, string Password) {
            object[] results = this.Invoke("GetUserGeneralProperties", new object[] {
                        UserID,
                        Password});
            return ((UserGeneralProps)(results[0]));
        }
        
        /// <remarks/>
        public void GetUserGeneralPropertiesAsync(string UserID, string Password) {
            this.GetUserGeneralPropertiesAsync(UserID, Password, null);
        }
        
        /// <remarks/>
        public void GetUserGeneralPropertiesAsync(string UserID, string Password, object userState) {
            if ((this.GetUserGeneralPropertiesOperationCompleted == null)) {
                this.GetUserGeneralPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserGeneralPropertiesOperationCompleted);
            }
            this.InvokeAsync("GetUserGeneralProperties", new object[] {
                        UserID,
                        Password}, this.GetUserGeneralPropertiesOperationCompleted, userState);
        }
        
        private void OnGetUserGeneralPropertiesOperationCompleted(object arg) {
            if ((this.GetUserGeneralPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUserGeneralPropertiesCompleted(this, new GetUserGeneralPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/OpenUser", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int OpenUser(string PrimaryUsername, string PrimaryPassword, User_General NewUser) {
            object[] results = this.Invoke("OpenUser", new object[] {
                        PrimaryUsername,
                        PrimaryPassword,
                        NewUser});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void OpenUserAsync(string PrimaryUsername, string PrimaryPassword, User_General NewUser) {
            this.OpenUserAsync(PrimaryUsername, PrimaryPassword, NewUser, null);
        }
        
        /// <remarks/>
        public void OpenUserAsync(string PrimaryUsername, string PrimaryPassword, User_General NewUser, object userState) {
            if ((this.OpenUserOperationCompleted == null)) {
                this.OpenUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnOpenUserOperationCompleted);
            }
            this.InvokeAsync("OpenUser", new object[] {
                        PrimaryUsername,
                        PrimaryPassword,
                        NewUser}, this.OpenUserOperationCompleted, userState);
        }
        
        private void OnOpenUserOperationCompleted(object arg) {
            if ((this.OpenUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.OpenUserCompleted(this, new OpenUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/CloseUser", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int CloseUser(string PrimaryUsername, string PrimaryPassword, string Username) {
            object[] results = this.Invoke("CloseUser", new object[] {
                        PrimaryUsername,
                        PrimaryPassword,
                        Username});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void CloseUserAsync(string PrimaryUsername, string PrimaryPassword, string Username) {
            this.CloseUserAsync(PrimaryUsername, PrimaryPassword, Username, null);
        }
        
        /// <remarks/>
        public void CloseUserAsync(string PrimaryUsername, string PrimaryPassword, string Username, object userState) {
            if ((this.CloseUserOperationCompleted == null)) {
                this.CloseUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCloseUserOperationCompleted);
            }
            this.InvokeAsync("CloseUser", new object[] {
                        PrimaryUsername,
                        PrimaryPassword,
                        Username}, this.CloseUserOperationCompleted, userState);
        }
        
        private void OnCloseUserOperationCompleted(object arg) {
            if ((this.CloseUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CloseUserCompleted(this, new CloseUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/SetUserProperties", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SetUserProperties(string Username, string Password, User_General User) {
            object[] results = this.Invoke("SetUserProperties", new object[] {
                        Username,
                        Password,
                        User});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SetUserPropertiesAsync(string Username, string Password, User_General User) {
            this.SetUserPropertiesAsync(Username, Password, User, null);
        }
        
        /// <remarks/>
        public void SetUserPropertiesAsync(string Username, string Password, User_General User, object userState) {
            if ((this.SetUserPropertiesOperationCompleted == null)) {
                this.SetUserPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetUserPropertiesOperationCompleted);
            }
            this.InvokeAsync("SetUserProperties", new object[] {
                        Username,
                        Password,
                        User}, this.SetUserPropertiesOperationCompleted, userState);
        }
        
        private void OnSetUserPropertiesOperationCompleted(object arg) {
            if ((this.SetUserPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetUserPropertiesCompleted(this, new SetUserPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/SetUserProperties_2", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SetUserProperties_2(string Username, string Password, User_General User) {
            object[] results = this.Invoke("SetUserProperties_2", new object[] {
                        Username,
                        Password,
                        User});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SetUserProperties_2Async(string Username, string Password, User_General User) {
            this.SetUserProperties_2Async(Username, Password, User, null);
        }
        
        /// <remarks/>
        public void SetUserProperties_2Async(string Username, string Password, User_General User, object userState) {
            if ((this.SetUserProperties_2OperationCompleted == null)) {
                this.SetUserProperties_2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetUserProperties_2OperationCompleted);
            }
            this.InvokeAsync("SetUserProperties_2", new object[] {
                        Username,
                        Password,
                        User}, this.SetUserProperties_2OperationCompleted, userState);
        }
        
        private void OnSetUserProperties_2OperationCompleted(object arg) {
            if ((this.SetUserProperties_2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetUserProperties_2Completed(this, new SetUserProperties_2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetUserProperties_2", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public User_GeneralResult GetUserProperties_2(string Username, string Password, string RequestedUser) {
            object[] results = this.Invoke("GetUserProperties_2", new object[] {
                        Username,
                        Password,
                        RequestedUser});
            return ((User_GeneralResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetUserProperties_2Async(string Username, string Password, string RequestedUser) {
            this.GetUserProperties_2Async(Username, Password, RequestedUser, null);
        }
        
        /// <remarks/>
        public void GetUserProperties_2Async(string Username, string Password, string RequestedUser, object userState) {
            if ((this.GetUserProperties_2OperationCompleted == null)) {
                this.GetUserProperties_2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserProperties_2OperationCompleted);
            }
            this.InvokeAsync("GetUserProperties_2", new object[] {
                        Username,
                        Password,
                        RequestedUser}, this.GetUserProperties_2OperationCompleted, userState);
        }
        
        private void OnGetUserProperties_2OperationCompleted(object arg) {
            if ((this.GetUserProperties_2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUserProperties_2Completed(this, new GetUserProperties_2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/AddTxService", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddTxService(string PrimaryUsername, string PrimaryPassword, string Username) {
            object[] results = this.Invoke("AddTxService", new object[] {
                        PrimaryUsername,
                        PrimaryPassword,
                        Username});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void AddTxServiceAsync(string PrimaryUsername, string PrimaryPassword, string Username) {
            this.AddTxServiceAsync(PrimaryUsername, PrimaryPassword, Username, null);
        }
        
        /// <remarks/>
        public void AddTxServiceAsync(string PrimaryUsername, string PrimaryPassword, string Username, object userState) {
            if ((this.AddTxServiceOperationCompleted == null)) {
                this.AddTxServiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddTxServiceOperationCompleted);
            }
            this.InvokeAsync("AddTxService", new object[] {
                        PrimaryUsername,
                        PrimaryPassword,
                        Username}, this.AddTxServiceOperationCompleted, userState);
        }
        
        private void OnAddTxServiceOperationCompleted(object arg) {
            if ((this.AddTxServiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddTxServiceCompleted(this, new AddTxServiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/SetUserTxProperties_2", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SetUserTxProperties_2(string Username, string Password, User_tx_2 U_tx) {
            object[] results = this.Invoke("SetUserTxProperties_2", new object[] {
                        Username,
                        Password,
                        U_tx});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SetUserTxProperties_2Async(string Username, string Password, User_tx_2 U_tx) {
            this.SetUserTxProperties_2Async(Username, Password, U_tx, null);
        }
        
        /// <remarks/>
        public void SetUserTxProperties_2Async(string Username, string Password, User_tx_2 U_tx, object userState) {
            if ((this.SetUserTxProperties_2OperationCompleted == null)) {
                this.SetUserTxProperties_2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetUserTxProperties_2OperationCompleted);
            }
            this.InvokeAsync("SetUserTxProperties_2", new object[] {
                        Username,
                        Password,
                        U_tx}, this.SetUserTxProperties_2OperationCompleted, userState);
        }
        
        private void OnSetUserTxProperties_2OperationCompleted(object arg) {
            if ((this.SetUserTxProperties_2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetUserTxProperties_2Completed(this, new SetUserTxProperties_2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/RemoveTxService", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int RemoveTxService(string PrimaryUsername, string PrimaryPassword, string Username) {
            object[] results = this.Invoke("RemoveTxService", new object[] {
                        PrimaryUsername,
                        PrimaryPassword,
                        Username});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void RemoveTxServiceAsync(string PrimaryUsername, string PrimaryPassword, string Username) {
            this.RemoveTxServiceAsync(PrimaryUsername, PrimaryPassword, Username, null);
        }
        
        /// <remarks/>
        public void RemoveTxServiceAsync(string PrimaryUsername, string PrimaryPassword, string Username, object userState) {
            if ((this.RemoveTxServiceOperationCompleted == null)) {
                this.RemoveTxServiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveTxServiceOperationCompleted);
            }
            this.InvokeAsync("RemoveTxService", new object[] {
                        PrimaryUsername,
                        PrimaryPassword,
                        Username}, this.RemoveTxServiceOperationCompleted, userState);
        }
        
        private void OnRemoveTxServiceOperationCompleted(object arg) {
            if ((this.RemoveTxServiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveTxServiceCompleted(this, new RemoveTxServiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetUserRx2TxProperties", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UserRX2TXResult GetUserRx2TxProperties(string Username, string Password, string RequestedUser) {
            object[] results = this.Invoke("GetUserRx2TxProperties", new object[] {
                        Username,
                        Password,
                        RequestedUser});
            return ((UserRX2TXResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetUserRx2TxPropertiesAsync(string Username, string Password, string RequestedUser) {
            this.GetUserRx2TxPropertiesAsync(Username, Password, RequestedUser, null);
        }
        
        /// <remarks/>
        public void GetUserRx2TxPropertiesAsync(string Username, string Password, string RequestedUser, object userState) {
            if ((this.GetUserRx2TxPropertiesOperationCompleted == null)) {
                this.GetUserRx2TxPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserRx2TxPropertiesOperationCompleted);
            }
            this.InvokeAsync("GetUserRx2TxProperties", new object[] {
                        Username,
                        Password,
                        RequestedUser}, this.GetUserRx2TxPropertiesOperationCompleted, userState);
        }
        
        private void OnGetUserRx2TxPropertiesOperationCompleted(object arg) {
            if ((this.GetUserRx2TxPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUserRx2TxPropertiesCompleted(this, new GetUserRx2TxPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetUserTxProperties_2", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UserTXProps GetUserTxProperties_2(string Username, string Password, string TXUsername) {
            object[] results = this.Invoke("GetUserTxProperties_2", new object[] {
                        Username,
                        Password,
                        TXUsername});
            return ((UserTXProps)(results[0]));
        }
        
        /// <remarks/>
        public void GetUserTxProperties_2Async(string Username, string Password, string TXUsername) {
            this.GetUserTxProperties_2Async(Username, Password, TXUsername, null);
        }
        
        /// <remarks/>
        public void GetUserTxProperties_2Async(string Username, string Password, string TXUsername, object userState) {
            if ((this.GetUserTxProperties_2OperationCompleted == null)) {
                this.GetUserTxProperties_2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserTxProperties_2OperationCompleted);
            }
            this.InvokeAsync("GetUserTxProperties_2", new object[] {
                        Username,
                        Password,
                        TXUsername}, this.GetUserTxProperties_2OperationCompleted, userState);
        }
        
        private void OnGetUserTxProperties_2OperationCompleted(object arg) {
            if ((this.GetUserTxProperties_2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUserTxProperties_2Completed(this, new GetUserTxProperties_2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/SetUserRx2Tx", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SetUserRx2Tx(string Username, string Password, UserRx2Tx U_Rx2Tx) {
            object[] results = this.Invoke("SetUserRx2Tx", new object[] {
                        Username,
                        Password,
                        U_Rx2Tx});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SetUserRx2TxAsync(string Username, string Password, UserRx2Tx U_Rx2Tx) {
            this.SetUserRx2TxAsync(Username, Password, U_Rx2Tx, null);
        }
        
        /// <remarks/>
        public void SetUserRx2TxAsync(string Username, string Password, UserRx2Tx U_Rx2Tx, object userState) {
            if ((this.SetUserRx2TxOperationCompleted == null)) {
                this.SetUserRx2TxOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetUserRx2TxOperationCompleted);
            }
            this.InvokeAsync("SetUserRx2Tx", new object[] {
                        Username,
                        Password,
                        U_Rx2Tx}, this.SetUserRx2TxOperationCompleted, userState);
        }
        
        private void OnSetUserRx2TxOperationCompleted(object arg) {
            if ((this.SetUserRx2TxCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetUserRx2TxCompleted(this, new SetUserRx2TxCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/AddRxService", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddRxService(string PrimaryUsername, string PrimaryPassword, string Username, string CountryISOCode, string Prefix, string LocalNumber, string Emails) {
            object[] results = this.Invoke("AddRxService", new object[] {
                        PrimaryUsername,
                        PrimaryPassword,
                        Username,
                        CountryISOCode,
                        Prefix,
                        LocalNumber,
                        Emails});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void AddRxServiceAsync(string PrimaryUsername, string PrimaryPassword, string Username, string CountryISOCode, string Prefix, string LocalNumber, string Emails) {
            this.AddRxServiceAsync(PrimaryUsername, PrimaryPassword, Username, CountryISOCode, Prefix, LocalNumber, Emails, null);
        }
        
        /// <remarks/>
        public void AddRxServiceAsync(string PrimaryUsername, string PrimaryPassword, string Username, string CountryISOCode, string Prefix, string LocalNumber, string Emails, object userState) {
            if ((this.AddRxServiceOperationCompleted == null)) {
                this.AddRxServiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddRxServiceOperationCompleted);
            }
            this.InvokeAsync("AddRxService", new object[] {
                        PrimaryUsername,
                        PrimaryPassword,
                        Username,
                        CountryISOCode,
                        Prefix,
                        LocalNumber,
                        Emails}, this.AddRxServiceOperationCompleted, userState);
        }
        
        private void OnAddRxServiceOperationCompleted(object arg) {
            if ((this.AddRxServiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddRxServiceCompleted(this, new AddRxServiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/RemoveRxService", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int RemoveRxService(string PrimaryUsername, string PrimaryPassword, string Username) {
            object[] results = this.Invoke("RemoveRxService", new object[] {
                        PrimaryUsername,
                        PrimaryPassword,
                        Username});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void RemoveRxServiceAsync(string PrimaryUsername, string PrimaryPassword, string Username) {
            this.RemoveRxServiceAsync(PrimaryUsername, PrimaryPassword, Username, null);
        }
        
        /// <remarks/>
        public void RemoveRxServiceAsync(string PrimaryUsername, string PrimaryPassword, string Username, object userState) {
            if ((this.RemoveRxServiceOperationCompleted == null)) {
                this.RemoveRxServiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveRxServiceOperationCompleted);
            }
            this.InvokeAsync("RemoveRxService", new object[] {
                        PrimaryUsername,
                        PrimaryPassword,
                        Username}, this.RemoveRxServiceOperationCompleted, userState);
        }
        
        private void OnRemoveRxServiceOperationCompleted(object arg) {
            if ((this.RemoveRxServiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveRxServiceCompleted(this, new RemoveRxServiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetAccountUsersRxProperties", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AccountUsersRXProps GetAccountUsersRxProperties(string Username, string Password) {
            object[] results = this.Invoke("GetAccountUsersRxProperties", new object[] {
                        Username,
                        Password});
            return ((AccountUsersRXProps)(results[0]));
        }
        
        /// <remarks/>
        public void GetAccountUsersRxPropertiesAsync(string Username, string Password) {
            this.GetAccountUsersRxPropertiesAsync(Username, Password, null);
        }
        
        /// <remarks/>
        public void GetAccountUsersRxPropertiesAsync(string Username, string Password, object userState) {
            if ((this.GetAccountUsersRxPropertiesOperationCompleted == null)) {
                this.GetAccountUsersRxPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAccountUsersRxPropertiesOperationCompleted);
            }
            this.InvokeAsync("GetAccountUsersRxProperties", new object[] {
                        Username,
                        Password}, this.GetAccountUsersRxPropertiesOperationCompleted, userState);
        }
        
        private void OnGetAccountUsersRxPropertiesOperationCompleted(object arg) {
            if ((this.GetAccountUsersRxPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAccountUsersRxPropertiesCompleted(this, new GetAccountUsersRxPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetRxServiceProperties_2", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UserRXProps GetRxServiceProperties_2(string Username, string Password, string RequestedUsername) {
            object[] results = this.Invoke("GetRxServiceProperties_2", new object[] {
                        Username,
                        Password,
                        RequestedUsername});
            return ((UserRXProps)(results[0]));
        }
        
        /// <remarks/>
        public void GetRxServiceProperties_2Async(string Username, string Password, string RequestedUsername) {
            this.GetRxServiceProperties_2Async(Username, Password, RequestedUsername, null);
        }
        
        /// <remarks/>
        public void GetRxServiceProperties_2Async(string Username, string Password, string RequestedUsername, object userState) {
            if ((this.GetRxServiceProperties_2OperationCompleted == null)) {
                this.GetRxServiceProperties_2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRxServiceProperties_2OperationCompleted);
            }
            this.InvokeAsync("GetRxServiceProperties_2", new object[] {
                        Username,
                        Password,
                        RequestedUsername}, this.GetRxServiceProperties_2OperationCompleted, userState);
        }
        
        private void OnGetRxServiceProperties_2OperationCompleted(object arg) {
            if ((this.GetRxServiceProperties_2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRxServiceProperties_2Completed(this, new GetRxServiceProperties_2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/SetRxServiceProperties_2", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SetRxServiceProperties_2(string Username, string Password, User_Rx_2 U_rx) {
            object[] results = this.Invoke("SetRxServiceProperties_2", new object[] {
                        Username,
                        Password,
                        U_rx});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SetRxServiceProperties_2Async(string Username, string Password, User_Rx_2 U_rx) {
            this.SetRxServiceProperties_2Async(Username, Password, U_rx, null);
        }
        
        /// <remarks/>
        public void SetRxServiceProperties_2Async(string Username, string Password, User_Rx_2 U_rx, object userState) {
            if ((this.SetRxServiceProperties_2OperationCompleted == null)) {
                this.SetRxServiceProperties_2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetRxServiceProperties_2OperationCompleted);
            }
            this.InvokeAsync("SetRxServiceProperties_2", new object[] {
                        Username,
                        Password,
                        U_rx}, this.SetRxServiceProperties_2OperationCompleted, userState);
        }
        
        private void OnSetRxServiceProperties_2OperationCompleted(object arg) {
            if ((this.SetRxServiceProperties_2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetRxServiceProperties_2Completed(this, new SetRxServiceProperties_2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/AddRxEmailProperties_2", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddRxEmailProperties_2(string Username, string Password, User_Rx_Email_2 URxE) {
            object[] results = this.Invoke("AddRxEmailProperties_2", new object[] {
                        Username,
                        Password,
                        URxE});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void AddRxEmailProperties_2Async(string Username, string Password, User_Rx_Email_2 URxE) {
            this.AddRxEmailProperties_2Async(Username, Password, URxE, null);
        }
        
        /// <remarks/>
        public void AddRxEmailProperties_2Async(string Username, string Password, User_Rx_Email_2 URxE, object userState) {
            if ((this.AddRxEmailProperties_2OperationCompleted == null)) {
                this.AddRxEmailProperties_2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddRxEmailProperties_2OperationCompleted);
            }
            this.InvokeAsync("AddRxEmailProperties_2", new object[] {
                        Username,
                        Password,
                        URxE}, this.AddRxEmailProperties_2OperationCompleted, userState);
        }
        
        private void OnAddRxEmailProperties_2OperationCompleted(object arg) {
            if ((this.AddRxEmailProperties_2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddRxEmailProperties_2Completed(this, new AddRxEmailProperties_2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/RemoveRxEmailEx2", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int RemoveRxEmailEx2(string Username, string Password, string RequestedUserID, string Email) {
            object[] results = this.Invoke("RemoveRxEmailEx2", new object[] {
                        Username,
                        Password,
                        RequestedUserID,
                        Email});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void RemoveRxEmailEx2Async(string Username, string Password, string RequestedUserID, string Email) {
            this.RemoveRxEmailEx2Async(Username, Password, RequestedUserID, Email, null);
        }
        
        /// <remarks/>
        public void RemoveRxEmailEx2Async(string Username, string Password, string RequestedUserID, string Email, object userState) {
            if ((this.RemoveRxEmailEx2OperationCompleted == null)) {
                this.RemoveRxEmailEx2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveRxEmailEx2OperationCompleted);
            }
            this.InvokeAsync("RemoveRxEmailEx2", new object[] {
                        Username,
                        Password,
                        RequestedUserID,
                        Email}, this.RemoveRxEmailEx2OperationCompleted, userState);
        }
        
        private void OnRemoveRxEmailEx2OperationCompleted(object arg) {
            if ((this.RemoveRxEmailEx2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveRxEmailEx2Completed(this, new RemoveRxEmailEx2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/RemoveRxEmail", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int RemoveRxEmail(string Username, string Password, ref string Email) {
            object[] results = this.Invoke("RemoveRxEmail", new object[] {
                        Username,
                        Password,
                        Email});
            Email = ((string)(results[1]));
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void RemoveRxEmailAsync(string Username, string Password, string Email) {
            this.RemoveRxEmailAsync(Username, Password, Email, null);
        }
        
        /// <remarks/>
        public void RemoveRxEmailAsync(string Username, string Password, string Email, object userState) {
            if ((this.RemoveRxEmailOperationCompleted == null)) {
                this.RemoveRxEmailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveRxEmailOperationCompleted);
            }
            this.InvokeAsync("RemoveRxEmail", new object[] {
                        Username,
                        Password,
                        Email}, this.RemoveRxEmailOperationCompleted, userState);
        }
        
        private void OnRemoveRxEmailOperationCompleted(object arg) {
            if ((this.RemoveRxEmailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveRxEmailCompleted(this, new RemoveRxEmailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetRxEmailProperties_2", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UserRXEmailProps GetRxEmailProperties_2(string Username, string Password, string RequestedUser, string EmailAddress) {
            object[] results = this.Invoke("GetRxEmailProperties_2", new object[] {
                        Username,
                        Password,
                        RequestedUser,
                        EmailAddress});
            return ((UserRXEmailProps)(results[0]));
        }
        
        /// <remarks/>
        public void GetRxEmailProperties_2Async(string Username, string Password, string RequestedUser, string EmailAddress) {
            this.GetRxEmailProperties_2Async(Username, Password, RequestedUser, EmailAddress, null);
        }
        
        /// <remarks/>
        public void GetRxEmailProperties_2Async(string Username, string Password, string RequestedUser, string EmailAddress, object userState) {
            if ((this.GetRxEmailProperties_2OperationCompleted == null)) {
                this.GetRxEmailProperties_2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRxEmailProperties_2OperationCompleted);
            }
            this.InvokeAsync("GetRxEmailProperties_2", new object[] {
                        Username,
                        Password,
                        RequestedUser,
                        EmailAddress}, this.GetRxEmailProperties_2OperationCompleted, userState);
        }
        
        private void OnGetRxEmailProperties_2OperationCompleted(object arg) {
            if ((this.GetRxEmailProperties_2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRxEmailProperties_2Completed(this, new GetRxEmailProperties_2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/SetRxEmailProperties_2", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SetRxEmailProperties_2(string Username, string Password, User_Rx_Email_2 URxE) {
            object[] results = this.Invoke("SetRxEmailProperties_2", new object[] {
                        Username,
                        Password,
                        URxE});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SetRxEmailProperties_2Async(string Username, string Password, User_Rx_Email_2 URxE) {
            this.SetRxEmailProperties_2Async(Username, Password, URxE, null);
        }
        
        /// <remarks/>
        public void SetRxEmailProperties_2Async(string Username, string Password, User_Rx_Email_2 URxE, object userState) {
            if ((this.SetRxEmailProperties_2OperationCompleted == null)) {
                this.SetRxEmailProperties_2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetRxEmailProperties_2OperationCompleted);
            }
            this.InvokeAsync("SetRxEmailProperties_2", new object[] {
                        Username,
                        Password,
                        URxE}, this.SetRxEmailProperties_2OperationCompleted, userState);
        }
        
        private void OnSetRxEmailProperties_2OperationCompleted(object arg) {
            if ((this.SetRxEmailProperties_2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetRxEmailProperties_2Completed(this, new SetRxEmailProperties_2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/BlockUser", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int BlockUser(string SuperUserID, string SuperUserPassword, string UserIDToBlock) {
            object[] results = this.Invoke("BlockUser", new object[] {
                        SuperUserID,
                        SuperUserPassword,
                        UserIDToBlock});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void BlockUserAsync(string SuperUserID, string SuperUserPassword, string UserIDToBlock) {
            this.BlockUserAsync(SuperUserID, SuperUserPassword, UserIDToBlock, null);
        }
        
        /// <remarks/>
        public void BlockUserAsync(string SuperUserID, string SuperUserPassword, string UserIDToBlock, object userState) {
            if ((this.BlockUserOperationCompleted == null)) {
                this.BlockUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBlockUserOperationCompleted);
            }
            this.InvokeAsync("BlockUser", new object[] {
                        SuperUserID,
                        SuperUserPassword,
                        UserIDToBlock}, this.BlockUserOperationCompleted, userState);
        }
        
        private void OnBlockUserOperationCompleted(object arg) {
            if ((this.BlockUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BlockUserCompleted(this, new BlockUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetSupportedFonts", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetSupportedFonts() {
            object[] results = this.Invoke("GetSupportedFonts", new object[0]);
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public void GetSupportedFontsAsync() {
            this.GetSupportedFontsAsync(null);
        }
        
        /// <remarks/>
        public void GetSupportedFontsAsync(object userState) {
            if ((this.GetSupportedFontsOperationCompleted == null)) {
                this.GetSupportedFontsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSupportedFontsOperationCompleted);
            }
            this.InvokeAsync("GetSupportedFonts", new object[0], this.GetSupportedFontsOperationCompleted, userState);
        }
        
        private void OnGetSupportedFontsOperationCompleted(object arg) {
            if ((this.GetSupportedFontsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSupportedFontsCompleted(this, new GetSupportedFontsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetSupportedCharsetEncodings", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetSupportedCharsetEncodings() {
            object[] results = this.Invoke("GetSupportedCharsetEncodings", new object[0]);
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public void GetSupportedCharsetEncodingsAsync() {
            this.GetSupportedCharsetEncodingsAsync(null);
        }
        
        /// <remarks/>
        public void GetSupportedCharsetEncodingsAsync(object userState) {
            if ((this.GetSupportedCharsetEncodingsOperationCompleted == null)) {
                this.GetSupportedCharsetEncodingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSupportedCharsetEncodingsOperationCompleted);
            }
            this.InvokeAsync("GetSupportedCharsetEncodings", new object[0], this.GetSupportedCharsetEncodingsOperationCompleted, userState);
        }
        
        private void OnGetSupportedCharsetEncodingsOperationCompleted(object arg) {
            if ((this.GetSupportedCharsetEncodingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSupportedCharsetEncodingsCompleted(this, new GetSupportedCharsetEncodingsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetCountry", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CountryResult GetCountry(string CountryISOCode, string Language) {
            object[] results = this.Invoke("GetCountry", new object[] {
                        CountryISOCode,
                        Language});
            return ((CountryResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetCountryAsync(string CountryISOCode, string Language) {
            this.GetCountryAsync(CountryISOCode, Language, null);
        }
        
        /// <remarks/>
        public void GetCountryAsync(string CountryISOCode, string Language, object userState) {
            if ((this.GetCountryOperationCompleted == null)) {
                this.GetCountryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCountryOperationCompleted);
            }
            this.InvokeAsync("GetCountry", new object[] {
                        CountryISOCode,
                        Language}, this.GetCountryOperationCompleted, userState);
        }
        
        private void OnGetCountryOperationCompleted(object arg) {
            if ((this.GetCountryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCountryCompleted(this, new GetCountryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetCountries", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Countries GetCountries(string Language) {
            object[] results = this.Invoke("GetCountries", new object[] {
                        Language});
            return ((Countries)(results[0]));
        }
        
        /// <remarks/>
        public void GetCountriesAsync(string Language) {
            this.GetCountriesAsync(Language, null);
        }
        
        /// <remarks/>
        public void GetCountriesAsync(string Language, object userState) {
            if ((this.GetCountriesOperationCompleted == null)) {
                this.GetCountriesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCountriesOperationCompleted);
            }
            this.InvokeAsync("GetCountries", new object[] {
                        Language}, this.GetCountriesOperationCompleted, userState);
        }
        
        private void OnGetCountriesOperationCompleted(object arg) {
            if ((this.GetCountriesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCountriesCompleted(this, new GetCountriesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/SendContactRequest", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SendContactRequest(string Language, ContactRequest Details) {
            object[] results = this.Invoke("SendContactRequest", new object[] {
                        Language,
                        Details});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SendContactRequestAsync(string Language, ContactRequest Details) {
            this.SendContactRequestAsync(Language, Details, null);
        }
        
        /// <remarks/>
        public void SendContactRequestAsync(string Language, ContactRequest Details, object userState) {
            if ((this.SendContactRequestOperationCompleted == null)) {
                this.SendContactRequestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendContactRequestOperationCompleted);
            }
            this.InvokeAsync("SendContactRequest", new object[] {
                        Language,
                        Details}, this.SendContactRequestOperationCompleted, userState);
        }
        
        private void OnSendContactRequestOperationCompleted(object arg) {
            if ((this.SendContactRequestCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendContactRequestCompleted(this, new SendContactRequestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetInboundNodes_2", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public InboundNode_2[] GetInboundNodes_2(string Country, string Language) {
            object[] results = this.Invoke("GetInboundNodes_2", new object[] {
                        Country,
                        Language});
            return ((InboundNode_2[])(results[0]));
        }
        
        /// <remarks/>
        public void GetInboundNodes_2Async(string Country, string Language) {
            this.GetInboundNodes_2Async(Country, Language, null);
        }
        
        /// <remarks/>
        public void GetInboundNodes_2Async(string Country, string Language, object userState) {
            if ((this.GetInboundNodes_2OperationCompleted == null)) {
                this.GetInboundNodes_2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetInboundNodes_2OperationCompleted);
            }
            this.InvokeAsync("GetInboundNodes_2", new object[] {
                        Country,
                        Language}, this.GetInboundNodes_2OperationCompleted, userState);
        }
        
        private void OnGetInboundNodes_2OperationCompleted(object arg) {
            if ((this.GetInboundNodes_2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetInboundNodes_2Completed(this, new GetInboundNodes_2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetInboundPrices", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public CountryInboundPrices[] GetInboundPrices(string Language, string Country) {
            object[] results = this.Invoke("GetInboundPrices", new object[] {
                        Language,
                        Country});
            return ((CountryInboundPrices[])(results[0]));
        }
        
        /// <remarks/>
        public void GetInboundPricesAsync(string Language, string Country) {
            this.GetInboundPricesAsync(Language, Country, null);
        }
        
        /// <remarks/>
        public void GetInboundPricesAsync(string Language, string Country, object userState) {
            if ((this.GetInboundPricesOperationCompleted == null)) {
                this.GetInboundPricesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetInboundPricesOperationCompleted);
            }
            this.InvokeAsync("GetInboundPrices", new object[] {
                        Language,
                        Country}, this.GetInboundPricesOperationCompleted, userState);
        }
        
        private void OnGetInboundPricesOperationCompleted(object arg) {
            if ((this.GetInboundPricesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetInboundPricesCompleted(this, new GetInboundPricesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetDestinationPrices", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Destination_2[] GetDestinationPrices(string Language, string Country) {
            object[] results = this.Invoke("GetDestinationPrices", new object[] {
                        Language,
                        Country});
            return ((Destination_2[])(results[0]));
        }
        
        /// <remarks/>
        public void GetDestinationPricesAsync(string Language, string Country) {
            this.GetDestinationPricesAsync(Language, Country, null);
        }
        
        /// <remarks/>
        public void GetDestinationPricesAsync(string Language, string Country, object userState) {
            if ((this.GetDestinationPricesOperationCompleted == null)) {
                this.GetDestinationPricesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDestinationPricesOperationCompleted);
            }
            this.InvokeAsync("GetDestinationPrices", new object[] {
                        Language,
                        Country}, this.GetDestinationPricesOperationCompleted, userState);
        }
        
        private void OnGetDestinationPricesOperationCompleted(object arg) {
            if ((this.GetDestinationPricesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDestinationPricesCompleted(this, new GetDestinationPricesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetOutPricesForExistingUser", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public OutboundPrices GetOutPricesForExistingUser(string UserID, string Password, string Language) {
            object[] results = this.Invoke("GetOutPricesForExistingUser", new object[] {
                        UserID,
                        Password,
                        Language});
            return ((OutboundPrices)(results[0]));
        }
        
        /// <remarks/>
        public void GetOutPricesForExistingUserAsync(string UserID, string Password, string Language) {
            this.GetOutPricesForExistingUserAsync(UserID, Password, Language, null);
        }
        
        /// <remarks/>
        public void GetOutPricesForExistingUserAsync(string UserID, string Password, string Language, object userState) {
            if ((this.GetOutPricesForExistingUserOperationCompleted == null)) {
                this.GetOutPricesForExistingUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetOutPricesForExistingUserOperationCompleted);
            }
            this.InvokeAsync("GetOutPricesForExistingUser", new object[] {
                        UserID,
                        Password,
                        Language}, this.GetOutPricesForExistingUserOperationCompleted, userState);
        }
        
        private void OnGetOutPricesForExistingUserOperationCompleted(object arg) {
            if ((this.GetOutPricesForExistingUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetOutPricesForExistingUserCompleted(this, new GetOutPricesForExistingUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetOutboundPrices", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public OutboundPrices GetOutboundPrices(string Language, string Country) {
            object[] results = this.Invoke("GetOutboundPrices", new object[] {
                        Language,
                        Country});
            return ((OutboundPrices)(results[0]));
        }
        
        /// <remarks/>
        public void GetOutboundPricesAsync(string Language, string Country) {
            this.GetOutboundPricesAsync(Language, Country, null);
        }
        
        /// <remarks/>
        public void GetOutboundPricesAsync(string Language, string Country, object userState) {
            if ((this.GetOutboundPricesOperationCompleted == null)) {
                this.GetOutboundPricesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetOutboundPricesOperationCompleted);
            }
            this.InvokeAsync("GetOutboundPrices", new object[] {
                        Language,
                        Country}, this.GetOutboundPricesOperationCompleted, userState);
        }
        
        private void OnGetOutboundPricesOperationCompleted(object arg) {
            if ((this.GetOutboundPricesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetOutboundPricesCompleted(this, new GetOutboundPricesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetBillingCountries", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public BillingCountry[] GetBillingCountries(string Language) {
            object[] results = this.Invoke("GetBillingCountries", new object[] {
                        Language});
            return ((BillingCountry[])(results[0]));
        }
        
        /// <remarks/>
        public void GetBillingCountriesAsync(string Language) {
            this.GetBillingCountriesAsync(Language, null);
        }
        
        /// <remarks/>
        public void GetBillingCountriesAsync(string Language, object userState) {
            if ((this.GetBillingCountriesOperationCompleted == null)) {
                this.GetBillingCountriesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetBillingCountriesOperationCompleted);
            }
            this.InvokeAsync("GetBillingCountries", new object[] {
                        Language}, this.GetBillingCountriesOperationCompleted, userState);
        }
        
        private void OnGetBillingCountriesOperationCompleted(object arg) {
            if ((this.GetBillingCountriesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetBillingCountriesCompleted(this, new GetBillingCountriesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetLitePricesByGroup", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LitePlanGroupPrice GetLitePricesByGroup(string Language, uint SubscriptionPlanGroupID) {
            object[] results = this.Invoke("GetLitePricesByGroup", new object[] {
                        Language,
                        SubscriptionPlanGroupID});
            return ((LitePlanGroupPrice)(results[0]));
        }
        
        /// <remarks/>
        public void GetLitePricesByGroupAsync(string Language, uint SubscriptionPlanGroupID) {
            this.GetLitePricesByGroupAsync(Language, SubscriptionPlanGroupID, null);
        }
        
        /// <remarks/>
        public void GetLitePricesByGroupAsync(string Language, uint SubscriptionPlanGroupID, object userState) {
            if ((this.GetLitePricesByGroupOperationCompleted == null)) {
                this.GetLitePricesByGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLitePricesByGroupOperationCompleted);
            }
            this.InvokeAsync("GetLitePricesByGroup", new object[] {
                        Language,
                        SubscriptionPlanGroupID}, this.GetLitePricesByGroupOperationCompleted, userState);
        }
        
        private void OnGetLitePricesByGroupOperationCompleted(object arg) {
            if ((this.GetLitePricesByGroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLitePricesByGroupCompleted(this, new GetLitePricesByGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetLitePrices", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LitePlanGroupPrice[] GetLitePrices(string Language, string Country) {
            object[] results = this.Invoke("GetLitePrices", new object[] {
                        Language,
                        Country});
            return ((LitePlanGroupPrice[])(results[0]));
        }
        
        /// <remarks/>
        public void GetLitePricesAsync(string Language, string Country) {
            this.GetLitePricesAsync(Language, Country, null);
        }
        
        /// <remarks/>
        public void GetLitePricesAsync(string Language, string Country, object userState) {
            if ((this.GetLitePricesOperationCompleted == null)) {
                this.GetLitePricesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLitePricesOperationCompleted);
            }
            this.InvokeAsync("GetLitePrices", new object[] {
                        Language,
                        Country}, this.GetLitePricesOperationCompleted, userState);
        }
        
        private void OnGetLitePricesOperationCompleted(object arg) {
            if ((this.GetLitePricesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLitePricesCompleted(this, new GetLitePricesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetInboundNodes", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public InboundNode[] GetInboundNodes(string Country, string Language) {
            object[] results = this.Invoke("GetInboundNodes", new object[] {
                        Country,
                        Language});
            return ((InboundNode[])(results[0]));
        }
        
        /// <remarks/>
        public void GetInboundNodesAsync(string Country, string Language) {
            this.GetInboundNodesAsync(Country, Language, null);
        }
        
        /// <remarks/>
        public void GetInboundNodesAsync(string Country, string Language, object userState) {
            if ((this.GetInboundNodesOperationCompleted == null)) {
                this.GetInboundNodesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetInboundNodesOperationCompleted);
            }
            this.InvokeAsync("GetInboundNodes", new object[] {
                        Country,
                        Language}, this.GetInboundNodesOperationCompleted, userState);
        }
        
        private void OnGetInboundNodesOperationCompleted(object arg) {
            if ((this.GetInboundNodesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetInboundNodesCompleted(this, new GetInboundNodesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetTimeZones", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public TimeZoneElement[] GetTimeZones() {
            object[] results = this.Invoke("GetTimeZones", new object[0]);
            return ((TimeZoneElement[])(results[0]));
        }
        
        /// <remarks/>
        public void GetTimeZonesAsync() {
            this.GetTimeZonesAsync(null);
        }
        
        /// <remarks/>
        public void GetTimeZonesAsync(object userState) {
            if ((this.GetTimeZonesOperationCompleted == null)) {
                this.GetTimeZonesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTimeZonesOperationCompleted);
            }
            this.InvokeAsync("GetTimeZones", new object[0], this.GetTimeZonesOperationCompleted, userState);
        }
        
        private void OnGetTimeZonesOperationCompleted(object arg) {
            if ((this.GetTimeZonesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTimeZonesCompleted(this, new GetTimeZonesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetTimeZonesXML", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetTimeZonesXML() {
            object[] results = this.Invoke("GetTimeZonesXML", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetTimeZonesXMLAsync() {
            this.GetTimeZonesXMLAsync(null);
        }
        
        /// <remarks/>
        public void GetTimeZonesXMLAsync(object userState) {
            if ((this.GetTimeZonesXMLOperationCompleted == null)) {
                this.GetTimeZonesXMLOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTimeZonesXMLOperationCompleted);
            }
            this.InvokeAsync("GetTimeZonesXML", new object[0], this.GetTimeZonesXMLOperationCompleted, userState);
        }
        
        private void OnGetTimeZonesXMLOperationCompleted(object arg) {
            if ((this.GetTimeZonesXMLCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTimeZonesXMLCompleted(this, new GetTimeZonesXMLCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetUserTxProperties", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetUserTxProperties(string Username, string Password, ref User_tx U_tx) {
            object[] results = this.Invoke("GetUserTxProperties", new object[] {
                        Username,
                        Password,
                        U_tx});
            U_tx = ((User_tx)(results[1]));
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void GetUserTxPropertiesAsync(string Username, string Password, User_tx U_tx) {
            this.GetUserTxPropertiesAsync(Username, Password, U_tx, null);
        }
        
        /// <remarks/>
        public void GetUserTxPropertiesAsync(string Username, string Password, User_tx U_tx, object userState) {
            if ((this.GetUserTxPropertiesOperationCompleted == null)) {
                this.GetUserTxPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserTxPropertiesOperationCompleted);
            }
            this.InvokeAsync("GetUserTxProperties", new object[] {
                        Username,
                        Password,
                        U_tx}, this.GetUserTxPropertiesOperationCompleted, userState);
        }
        
        private void OnGetUserTxPropertiesOperationCompleted(object arg) {
            if ((this.GetUserTxPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUserTxPropertiesCompleted(this, new GetUserTxPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/SetUserTxProperties", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SetUserTxProperties(string Username, string Password, User_tx U_tx) {
            object[] results = this.Invoke("SetUserTxProperties", new object[] {
                        Username,
                        Password,
                        U_tx});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SetUserTxPropertiesAsync(string Username, string Password, User_tx U_tx) {
            this.SetUserTxPropertiesAsync(Username, Password, U_tx, null);
        }
        
        /// <remarks/>
        public void SetUserTxPropertiesAsync(string Username, string Password, User_tx U_tx, object userState) {
            if ((this.SetUserTxPropertiesOperationCompleted == null)) {
                this.SetUserTxPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetUserTxPropertiesOperationCompleted);
            }
            this.InvokeAsync("SetUserTxProperties", new object[] {
                        Username,
                        Password,
                        U_tx}, this.SetUserTxPropertiesOperationCompleted, userState);
        }
        
        private void OnSetUserTxPropertiesOperationCompleted(object arg) {
            if ((this.SetUserTxPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetUserTxPropertiesCompleted(this, new SetUserTxPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetUserProperties", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetUserProperties(string Username, string Password, ref User_General User) {
            object[] results = this.Invoke("GetUserProperties", new object[] {
                        Username,
                        Password,
                        User});
            User = ((User_General)(results[1]));
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void GetUserPropertiesAsync(string Username, string Password, User_General User) {
            this.GetUserPropertiesAsync(Username, Password, User, null);
        }
        
        /// <remarks/>
        public void GetUserPropertiesAsync(string Username, string Password, User_General User, object userState) {
            if ((this.GetUserPropertiesOperationCompleted == null)) {
                this.GetUserPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserPropertiesOperationCompleted);
            }
            this.InvokeAsync("GetUserProperties", new object[] {
                        Username,
                        Password,
                        User}, this.GetUserPropertiesOperationCompleted, userState);
        }
        
        private void OnGetUserPropertiesOperationCompleted(object arg) {
            if ((this.GetUserPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUserPropertiesCompleted(this, new GetUserPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetRxServiceProperties", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetRxServiceProperties(string Username, string Password, ref User_Rx U_rx) {
            object[] results = this.Invoke("GetRxServiceProperties", new object[] {
                        Username,
                        Password,
                        U_rx});
            U_rx = ((User_Rx)(results[1]));
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void GetRxServicePropertiesAsync(string Username, string Password, User_Rx U_rx) {
            this.GetRxServicePropertiesAsync(Username, Password, U_rx, null);
        }
        
        /// <remarks/>
        public void GetRxServicePropertiesAsync(string Username, string Password, User_Rx U_rx, object userState) {
            if ((this.GetRxServicePropertiesOperationCompleted == null)) {
                this.GetRxServicePropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRxServicePropertiesOperationCompleted);
            }
            this.InvokeAsync("GetRxServiceProperties", new object[] {
                        Username,
                        Password,
                        U_rx}, this.GetRxServicePropertiesOperationCompleted, userState);
        }
        
        private void OnGetRxServicePropertiesOperationCompleted(object arg) {
            if ((this.GetRxServicePropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRxServicePropertiesCompleted(this, new GetRxServicePropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/SetRxServiceProperties", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SetRxServiceProperties(string Username, string Password, User_Rx U_rx) {
            object[] results = this.Invoke("SetRxServiceProperties", new object[] {
                        Username,
                        Password,
                        U_rx});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SetRxServicePropertiesAsync(string Username, string Password, User_Rx U_rx) {
            this.SetRxServicePropertiesAsync(Username, Password, U_rx, null);
        }
        
        /// <remarks/>
        public void SetRxServicePropertiesAsync(string Username, string Password, User_Rx U_rx, object userState) {
            if ((this.SetRxServicePropertiesOperationCompleted == null)) {
                this.SetRxServicePropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetRxServicePropertiesOperationCompleted);
            }
            this.InvokeAsync("SetRxServiceProperties", new object[] {
                        Username,
                        Password,
                        U_rx}, this.SetRxServicePropertiesOperationCompleted, userState);
        }
        
        private void OnSetRxServicePropertiesOperationCompleted(object arg) {
            if ((this.SetRxServicePropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetRxServicePropertiesCompleted(this, new SetRxServicePropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/AddRxEmailProperties", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddRxEmailProperties(string Username, string Password, ref User_Rx_Email URxE) {
            object[] results = this.Invoke("AddRxEmailProperties", new object[] {
                        Username,
                        Password,
                        URxE});
            URxE = ((User_Rx_Email)(results[1]));
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void AddRxEmailPropertiesAsync(string Username, string Password, User_Rx_Email URxE) {
            this.AddRxEmailPropertiesAsync(Username, Password, URxE, null);
        }
        
        /// <remarks/>
        public void AddRxEmailPropertiesAsync(string Username, string Password, User_Rx_Email URxE, object userState) {
            if ((this.AddRxEmailPropertiesOperationCompleted == null)) {
                this.AddRxEmailPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddRxEmailPropertiesOperationCompleted);
            }
            this.InvokeAsync("AddRxEmailProperties", new object[] {
                        Username,
                        Password,
                        URxE}, this.AddRxEmailPropertiesOperationCompleted, userState);
        }
        
        private void OnAddRxEmailPropertiesOperationCompleted(object arg) {
            if ((this.AddRxEmailPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddRxEmailPropertiesCompleted(this, new AddRxEmailPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetRxEmailProperties", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetRxEmailProperties(string Username, string Password, ref User_Rx_Email URxE) {
            object[] results = this.Invoke("GetRxEmailProperties", new object[] {
                        Username,
                        Password,
                        URxE});
            URxE = ((User_Rx_Email)(results[1]));
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void GetRxEmailPropertiesAsync(string Username, string Password, User_Rx_Email URxE) {
            this.GetRxEmailPropertiesAsync(Username, Password, URxE, null);
        }
        
        /// <remarks/>
        public void GetRxEmailPropertiesAsync(string Username, string Password, User_Rx_Email URxE, object userState) {
            if ((this.GetRxEmailPropertiesOperationCompleted == null)) {
                this.GetRxEmailPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRxEmailPropertiesOperationCompleted);
            }
            this.InvokeAsync("GetRxEmailProperties", new object[] {
                        Username,
                        Password,
                        URxE}, this.GetRxEmailPropertiesOperationCompleted, userState);
        }
        
        private void OnGetRxEmailPropertiesOperationCompleted(object arg) {
            if ((this.GetRxEmailPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRxEmailPropertiesCompleted(this, new GetRxEmailPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/SetRxEmailProperties", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SetRxEmailProperties(string Username, string Password, User_Rx_Email URxE) {
            object[] results = this.Invoke("SetRxEmailProperties", new object[] {
                        Username,
                        Password,
                        URxE});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SetRxEmailPropertiesAsync(string Username, string Password, User_Rx_Email URxE) {
            this.SetRxEmailPropertiesAsync(Username, Password, URxE, null);
        }
        
        /// <remarks/>
        public void SetRxEmailPropertiesAsync(string Username, string Password, User_Rx_Email URxE, object userState) {
            if ((this.SetRxEmailPropertiesOperationCompleted == null)) {
                this.SetRxEmailPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetRxEmailPropertiesOperationCompleted);
            }
            this.InvokeAsync("SetRxEmailProperties", new object[] {
                        Username,
                        Password,
                        URxE}, this.SetRxEmailPropertiesOperationCompleted, userState);
        }
        
        private void OnSetRxEmailPropertiesOperationCompleted(object arg) {
            if ((this.SetRxEmailPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetRxEmailPropertiesCompleted(this, new SetRxEmailPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://interfax.net/Admin/GetAccountPPCardsBalance", RequestNamespace="http://interfax.net/Admin", ResponseNamespace="http://interfax.net/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetAccountPPCardsBalance(string PrimaryUsername, string PrimaryPassword, ref decimal Balance) {
            object[] results = this.Invoke("GetAccountPPCardsBalance", new object[] {
                        PrimaryUsername,
                        PrimaryPassword,
                        Balance});
            Balance = ((decimal)(results[1]));
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void GetAccountPPCardsBalanceAsync(string PrimaryUsername, string PrimaryPassword, decimal Balance) {
            this.GetAccountPPCardsBalanceAsync(PrimaryUsername, PrimaryPassword, Balance, null);
        }
        
        /// <remarks/>
        public void GetAccountPPCardsBalanceAsync(string PrimaryUsername, string PrimaryPassword, decimal Balance, object userState) {
            if ((this.GetAccountPPCardsBalanceOperationCompleted == null)) {
                this.GetAccountPPCardsBalanceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAccountPPCardsBalanceOperationCompleted);
            }
            this.InvokeAsync("GetAccountPPCardsBalance", new object[] {
                        PrimaryUsername,
                        PrimaryPassword,
                        Balance}, this.GetAccountPPCardsBalanceOperationCompleted, userState);
        }
        
        private void OnGetAccountPPCardsBalanceOperationCompleted(object arg) {
            if ((this.GetAccountPPCardsBalanceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAccountPPCardsBalanceCompleted(this, new GetAccountPPCardsBalanceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
