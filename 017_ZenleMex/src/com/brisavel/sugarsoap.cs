/*
 * Wraps each remote operation of a SOAP RPC endpoint in a proxy class whose methods pack their
 * arguments into an object array and hand that array, with the operation name, to the inherited
 * Invoke or BeginInvoke. They then cast the first element of the reply array back to the declared
 * return type. Each operation appears three times: a blocking method that carries the
 * SoapRpcMethodAttribute, a Begin method that starts the same call and returns an IAsyncResult,
 * and an End method that collects the result. The class keeps no session of its own. Callers pass
 * a session string into every session-based call, and a second group of operations takes a user
 * name and password on each call instead. The inherited Url, timeout and credential settings are
 * shared by all calls on one instance.
 */
namespace ZenleMex.com.brisavel {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;

    /// <summary>
    /// These attributes set up the proxy for tools and for serialization. The debugger steps over
    /// its members, designers open it as code, and WebServiceBindingAttribute names the binding and
    /// XML namespace that the operations belong to. Each SoapIncludeAttribute registers a type with
    /// the encoded SOAP serializer, so values of that type can be written and read when they appear
    /// nested inside other parameters or inside arrays rather than as declared parameters.
    /// contact_detail and user_detail, for example, arrive only as array elements in replies
    /// further down.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="sugarsoapBinding", Namespace="http://www.sugarcrm.com/sugarcrm")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(id_mod))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(entry_value))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(name_value))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(contact_detail))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(field))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(user_detail))]
    public class sugarsoap : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <summary>
        /// The constructor only sets the endpoint address. Every call goes to whatever Url holds at
        /// the moment it starts, so a caller that targets another server assigns Url after
        /// construction and before the first call. Changing Url while an asynchronous call is
        /// pending does not redirect that call.
        /// </summary>
        public sugarsoap() {
            this.Url = "http://crm-host.example:8600/crm/soap.php";
        }
        /// <summary>
        /// The first argument is the SOAPAction value sent in the HTTP header, and the two
        /// namespaces set the XML namespace of the request and response wrapper elements. The
        /// return attribute makes the reply value come from an element named return. In RPC style
        /// each C# parameter name becomes the element name on the wire, so renaming a parameter
        /// changes the request the server receives. The same holds for every operation below.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/is_user_admin", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public int is_user_admin(string session) {
            // Invoke looks up this method's metadata by the name string, not by the calling frame,
            // so the string must stay equal to the C# method name or the call cannot be matched to
            // its attributes. A SOAP fault from the server surfaces as a SoapException thrown from
            // Invoke, not as a return value, and transport failures surface as exceptions from the
            // same call.
            object[] results = this.Invoke("is_user_admin", new object[] {
                        session});
            // Only the first slot of the reply array is read. The operation declares no out or ref
            // parameters, so the decoded return value is the only thing the array carries.
            return ((int)(results[0]));
        }
        /// <summary>
        /// Begin methods have no SoapRpcMethodAttribute of their own. BeginInvoke reuses the
        /// attributes and parameter list of the blocking method with the same name, so this
        /// argument array must match is_user_admin's parameters in count and order. The call
        /// returns at once, callback runs when the reply arrives, and asyncState is handed back
        /// through the IAsyncResult's AsyncState.
        /// </summary>
        public System.IAsyncResult Beginis_user_admin(string session, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("is_user_admin", new object[] {
                        session}, callback, asyncState);
        }
        /// <summary>
        /// EndInvoke must receive the IAsyncResult returned by the matching Begin call on this same
        /// instance. If the reply has not arrived yet it waits for it. Faults and transport errors
        /// of the asynchronous path are rethrown here rather than from the Begin method, so error
        /// handling belongs around the End call.
        /// </summary>
        public int Endis_user_admin(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        /// <summary>
        /// Unlike most operations, login takes no session string. It sends the user_auth object as
        /// one encoded element beside application_name. The reply uses set_entry_result, the same
        /// type returned by set_entry and by the note and document uploads, so one handler can read
        /// all of them.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/login", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public set_entry_result login(user_auth user_auth, string application_name) {
            // Invoke maps array slots to the method's parameters by position. Putting
            // application_name first would send each value under the other parameter's element
            // name, and the user_auth object would no longer sit where its declared type is
            // expected.
            object[] results = this.Invoke("login", new object[] {
                        user_auth,
                        application_name});
            return ((set_entry_result)(results[0]));
        }
        /// <summary>
        /// The argument list must stay in step with login's. Because BeginInvoke serializes against
        /// login's metadata, adding a parameter to one method but not the other breaks only the
        /// asynchronous path.
        /// </summary>
        public System.IAsyncResult Beginlogin(user_auth user_auth, string application_name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("login", new object[] {
                        user_auth,
                        application_name}, callback, asyncState);
        }
        public set_entry_result Endlogin(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((set_entry_result)(results[0]));
        }
        /// <summary>
        /// This operation takes no arguments at all, not even a session, and the server's answer
        /// comes back as a plain integer.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/is_loopback", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public int is_loopback() {
            // A zero-length array matches the empty parameter list, so the request carries only
            // the wrapper element for is_loopback.
            object[] results = this.Invoke("is_loopback", new object[0]);
            return ((int)(results[0]));
        }
        public System.IAsyncResult Beginis_loopback(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("is_loopback", new object[0], callback, asyncState);
        }
        public int Endis_loopback(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        /// <summary>
        /// Sends only the session string and returns the server's integer answer. The proxy itself
        /// does nothing with that integer, so interpreting it is left to the caller.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/seamless_login", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public int seamless_login(string session) {
            object[] results = this.Invoke("seamless_login", new object[] {
                        session});
            return ((int)(results[0]));
        }
        public System.IAsyncResult Beginseamless_login(string session, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("seamless_login", new object[] {
                        session}, callback, asyncState);
        }
        public int Endseamless_login(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        /// <summary>
        /// get_entry_list passes its query and order_by strings exactly as given, with no escaping
        /// or checks on the client side. offset, max_results and deleted are sent as the integers
        /// supplied, so a negative offset or a zero max_results reaches the server unchanged.
        /// select_fields chooses which fields the reply should contain, and the reply is decoded
        /// into get_entry_list_result, which search_by_module also returns.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/get_entry_list", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public get_entry_list_result get_entry_list(string session, string module_name, string query, string order_by, int offset, string[] select_fields, int max_results, int deleted) {
            // The order of this array decides which element name each value travels under. query
            // and order_by are both strings, so swapping them here would still compile and would
            // silently send the query text as the ordering. offset and max_results are both ints
            // and carry the same risk.
            object[] results = this.Invoke("get_entry_list", new object[] {
                        session,
                        module_name,
                        query,
                        order_by,
                        offset,
                        select_fields,
                        max_results,
                        deleted});
            return ((get_entry_list_result)(results[0]));
        }
        /// <summary>
        /// The Begin overload repeats all eight parameters in the same order and appends the
        /// callback and state. Any change to get_entry_list's signature must be mirrored here,
        /// because BeginInvoke reads the parameter metadata from the blocking method.
        /// </summary>
        public System.IAsyncResult Beginget_entry_list(string session, string module_name, string query, string order_by, int offset, string[] select_fields, int max_results, int deleted, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("get_entry_list", new object[] {
                        session,
                        module_name,
                        query,
                        order_by,
                        offset,
                        select_fields,
                        max_results,
                        deleted}, callback, asyncState);
        }
        public get_entry_list_result Endget_entry_list(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((get_entry_list_result)(results[0]));
        }
        /// <summary>
        /// Fetches one record of module_name by id. select_fields limits the fields in the reply,
        /// and the result type is shared with get_entries and get_related_notes.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/get_entry", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public get_entry_result get_entry(string session, string module_name, string id, string[] select_fields) {
            object[] results = this.Invoke("get_entry", new object[] {
                        session,
                        module_name,
                        id,
                        select_fields});
            return ((get_entry_result)(results[0]));
        }
        public System.IAsyncResult Beginget_entry(string session, string module_name, string id, string[] select_fields, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("get_entry", new object[] {
                        session,
                        module_name,
                        id,
                        select_fields}, callback, asyncState);
        }
        public get_entry_result Endget_entry(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((get_entry_result)(results[0]));
        }
        /// <summary>
        /// Sends the whole ids array in a single request, so three ids cost one round trip instead
        /// of three get_entry calls. The reply is decoded into the same get_entry_result type.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/get_entries", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public get_entry_result get_entries(string session, string module_name, string[] ids, string[] select_fields) {
            object[] results = this.Invoke("get_entries", new object[] {
                        session,
                        module_name,
                        ids,
                        select_fields});
            return ((get_entry_result)(results[0]));
        }
        public System.IAsyncResult Beginget_entries(string session, string module_name, string[] ids, string[] select_fields, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("get_entries", new object[] {
                        session,
                        module_name,
                        ids,
                        select_fields}, callback, asyncState);
        }
        public get_entry_result Endget_entries(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((get_entry_result)(results[0]));
        }
        /// <summary>
        /// set_entry sends one record as an array of name_value pairs, each pair encoded as its own
        /// element. The server's reply is read as set_entry_result. The proxy does not check that
        /// names are unique or present, so duplicates are sent as given.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/set_entry", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public set_entry_result set_entry(string session, string module_name, name_value[] name_value_list) {
            object[] results = this.Invoke("set_entry", new object[] {
                        session,
                        module_name,
                        name_value_list});
            return ((set_entry_result)(results[0]));
        }
        public System.IAsyncResult Beginset_entry(string session, string module_name, name_value[] name_value_list, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("set_entry", new object[] {
                        session,
                        module_name,
                        name_value_list}, callback, asyncState);
        }
        public set_entry_result Endset_entry(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((set_entry_result)(results[0]));
        }
        /// <summary>
        /// name_value_lists is a jagged array in which each inner array is one record's pair list.
        /// An outer array of length two sends two records in one request, and the answer comes back
        /// as a single set_entries_result rather than one result per record.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/set_entries", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public set_entries_result set_entries(string session, string module_name, name_value[][] name_value_lists) {
            object[] results = this.Invoke("set_entries", new object[] {
                        session,
                        module_name,
                        name_value_lists});
            return ((set_entries_result)(results[0]));
        }
        public System.IAsyncResult Beginset_entries(string session, string module_name, name_value[][] name_value_lists, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("set_entries", new object[] {
                        session,
                        module_name,
                        name_value_lists}, callback, asyncState);
        }
        public set_entries_result Endset_entries(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((set_entries_result)(results[0]));
        }
        /// <summary>
        /// The note_attachment object travels as a single encoded element under the name note.
        /// Whatever file content it holds is serialized by the SOAP serializer as part of the
        /// request body, so large attachments enlarge the one request.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/set_note_attachment", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public set_entry_result set_note_attachment(string session, note_attachment note) {
            object[] results = this.Invoke("set_note_attachment", new object[] {
                        session,
                        note});
            return ((set_entry_result)(results[0]));
        }
        public System.IAsyncResult Beginset_note_attachment(string session, note_attachment note, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("set_note_attachment", new object[] {
                        session,
                        note}, callback, asyncState);
        }
        public set_entry_result Endset_note_attachment(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((set_entry_result)(results[0]));
        }
        /// <summary>
        /// Takes the session and an id string and decodes the reply into return_note_attachment.
        /// The note's id is the only key sent.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/get_note_attachment", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public return_note_attachment get_note_attachment(string session, string id) {
            object[] results = this.Invoke("get_note_attachment", new object[] {
                        session,
                        id});
            return ((return_note_attachment)(results[0]));
        }
        public System.IAsyncResult Beginget_note_attachment(string session, string id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("get_note_attachment", new object[] {
                        session,
                        id}, callback, asyncState);
        }
        public return_note_attachment Endget_note_attachment(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((return_note_attachment)(results[0]));
        }
        /// <summary>
        /// The server's outcome arrives as an error_value return. Invoke only throws for SOAP
        /// faults, so any failure the server reports inside error_value comes back as an ordinary
        /// value, and the caller must inspect it.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/relate_note_to_module", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public error_value relate_note_to_module(string session, string note_id, string module_name, string module_id) {
            // The four arguments follow the parameter order exactly: the session, the note id,
            // then the target module's name and id. Swapping note_id and module_id, both strings,
            // would compile and send the ids under each other's element names.
            object[] results = this.Invoke("relate_note_to_module", new object[] {
                        session,
                        note_id,
                        module_name,
                        module_id});
            return ((error_value)(results[0]));
        }
        public System.IAsyncResult Beginrelate_note_to_module(string session, string note_id, string module_name, string module_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("relate_note_to_module", new object[] {
                        session,
                        note_id,
                        module_name,
                        module_id}, callback, asyncState);
        }
        public error_value Endrelate_note_to_module(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((error_value)(results[0]));
        }
        /// <summary>
        /// Takes the owning module's name and id plus select_fields and reuses get_entry_result for
        /// the notes found. The call shape matches get_entry except that the id names the parent
        /// record.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/get_related_notes", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public get_entry_result get_related_notes(string session, string module_name, string module_id, string[] select_fields) {
            object[] results = this.Invoke("get_related_notes", new object[] {
                        session,
                        module_name,
                        module_id,
                        select_fields});
            return ((get_entry_result)(results[0]));
        }
        public System.IAsyncResult Beginget_related_notes(string session, string module_name, string module_id, string[] select_fields, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("get_related_notes", new object[] {
                        session,
                        module_name,
                        module_id,
                        select_fields}, callback, asyncState);
        }
        public get_entry_result Endget_related_notes(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((get_entry_result)(results[0]));
        }
        /// <summary>
        /// Ends the session on the server and returns an error_value. The proxy keeps no session
        /// state, so nothing on this instance changes, and the caller decides whether to discard
        /// its session string.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/logout", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public error_value logout(string session) {
            object[] results = this.Invoke("logout", new object[] {
                        session});
            return ((error_value)(results[0]));
        }
        public System.IAsyncResult Beginlogout(string session, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("logout", new object[] {
                        session}, callback, asyncState);
        }
        public error_value Endlogout(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((error_value)(results[0]));
        }
        /// <summary>
        /// Returns module_fields for one module. The request carries only the session and the
        /// module name.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/get_module_fields", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public module_fields get_module_fields(string session, string module_name) {
            object[] results = this.Invoke("get_module_fields", new object[] {
                        session,
                        module_name});
            return ((module_fields)(results[0]));
        }
        public System.IAsyncResult Beginget_module_fields(string session, string module_name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("get_module_fields", new object[] {
                        session,
                        module_name}, callback, asyncState);
        }
        public module_fields Endget_module_fields(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((module_fields)(results[0]));
        }
        /// <summary>
        /// Needs only a session, and the available modules are decoded into a module_list object.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/get_available_modules", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public module_list get_available_modules(string session) {
            object[] results = this.Invoke("get_available_modules", new object[] {
                        session});
            return ((module_list)(results[0]));
        }
        public System.IAsyncResult Beginget_available_modules(string session, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("get_available_modules", new object[] {
                        session}, callback, asyncState);
        }
        public module_list Endget_available_modules(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((module_list)(results[0]));
        }
        /// <summary>
        /// Sends portal_name and a name_value array in the same pair format as set_entry. The
        /// result is reported through error_value rather than an entry result, so callers check it
        /// the way they check relate_note_to_module.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/update_portal_user", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public error_value update_portal_user(string session, string portal_name, name_value[] name_value_list) {
            object[] results = this.Invoke("update_portal_user", new object[] {
                        session,
                        portal_name,
                        name_value_list});
            return ((error_value)(results[0]));
        }
        public System.IAsyncResult Beginupdate_portal_user(string session, string portal_name, name_value[] name_value_list, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("update_portal_user", new object[] {
                        session,
                        portal_name,
                        name_value_list}, callback, asyncState);
        }
        public error_value Endupdate_portal_user(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((error_value)(results[0]));
        }
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/test", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string test(string @string) {
            object[] results = this.Invoke("test", new object[] {
                        @string});
            return ((string)(results[0]));
        }
        public System.IAsyncResult Begintest(string @string, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("test", new object[] {
                        @string}, callback, asyncState);
        }
        public string Endtest(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        /// <summary>
        /// Returns a single string decoded directly from the return element. No parsing or
        /// validation happens in the proxy.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/get_user_id", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string get_user_id(string session) {
            object[] results = this.Invoke("get_user_id", new object[] {
                        session});
            return ((string)(results[0]));
        }
        public System.IAsyncResult Beginget_user_id(string session, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("get_user_id", new object[] {
                        session}, callback, asyncState);
        }
        public string Endget_user_id(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        /// <summary>
        /// Same shape as get_user_id: one session string in and one string out, read from
        /// results[0].
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/get_user_team_id", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string get_user_team_id(string session) {
            object[] results = this.Invoke("get_user_team_id", new object[] {
                        session});
            return ((string)(results[0]));
        }
        public System.IAsyncResult Beginget_user_team_id(string session, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("get_user_team_id", new object[] {
                        session}, callback, asyncState);
        }
        public string Endget_user_team_id(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        /// <summary>
        /// get_server_time, get_gmt_time, get_sugar_flavor and get_server_version take no arguments
        /// and need no session. Each returns raw text, and the time values are not converted to
        /// DateTime here, so callers parse them in whatever form the server sends.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/get_server_time", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string get_server_time() {
            object[] results = this.Invoke("get_server_time", new object[0]);
            return ((string)(results[0]));
        }
        public System.IAsyncResult Beginget_server_time(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("get_server_time", new object[0], callback, asyncState);
        }
        public string Endget_server_time(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        /// <summary>
        /// Parameterless like get_server_time. The zero-length argument array again matches the
        /// empty parameter list.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/get_gmt_time", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string get_gmt_time() {
            object[] results = this.Invoke("get_gmt_time", new object[0]);
            return ((string)(results[0]));
        }
        public System.IAsyncResult Beginget_gmt_time(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("get_gmt_time", new object[0], callback, asyncState);
        }
        public string Endget_gmt_time(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        /// <summary>
        /// Returns the server's answer as an unparsed string and takes no arguments.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/get_sugar_flavor", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string get_sugar_flavor() {
            object[] results = this.Invoke("get_sugar_flavor", new object[0]);
            return ((string)(results[0]));
        }
        public System.IAsyncResult Beginget_sugar_flavor(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("get_sugar_flavor", new object[0], callback, asyncState);
        }
        public string Endget_sugar_flavor(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        /// <summary>
        /// Returns text in whatever form the server chooses. Any comparison of versions must be
        /// done by the caller on that string.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/get_server_version", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string get_server_version() {
            object[] results = this.Invoke("get_server_version", new object[0]);
            return ((string)(results[0]));
        }
        public System.IAsyncResult Beginget_server_version(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("get_server_version", new object[0], callback, asyncState);
        }
        public string Endget_server_version(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        /// <summary>
        /// get_relationships takes the source module's name and id, the related module's name, a
        /// query string applied to the related records, and the deleted flag. The strings are
        /// passed untouched, and the reply is decoded into get_relationships_result.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/get_relationships", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public get_relationships_result get_relationships(string session, string module_name, string module_id, string related_module, string related_module_query, int deleted) {
            // Three adjacent strings, module_name, module_id and related_module, share a type. A
            // reordering in this array would compile and send each value under a neighbour's
            // element name.
            object[] results = this.Invoke("get_relationships", new object[] {
                        session,
                        module_name,
                        module_id,
                        related_module,
                        related_module_query,
                        deleted});
            return ((get_relationships_result)(results[0]));
        }
        public System.IAsyncResult Beginget_relationships(string session, string module_name, string module_id, string related_module, string related_module_query, int deleted, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("get_relationships", new object[] {
                        session,
                        module_name,
                        module_id,
                        related_module,
                        related_module_query,
                        deleted}, callback, asyncState);
        }
        public get_relationships_result Endget_relationships(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((get_relationships_result)(results[0]));
        }
        /// <summary>
        /// Sends one set_relationship_value and gets back an error_value. set_relationships below
        /// sends many in one request and returns a list result instead.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/set_relationship", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public error_value set_relationship(string session, set_relationship_value set_relationship_value) {
            object[] results = this.Invoke("set_relationship", new object[] {
                        session,
                        set_relationship_value});
            return ((error_value)(results[0]));
        }
        public System.IAsyncResult Beginset_relationship(string session, set_relationship_value set_relationship_value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("set_relationship", new object[] {
                        session,
                        set_relationship_value}, callback, asyncState);
        }
        public error_value Endset_relationship(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((error_value)(results[0]));
        }
        /// <summary>
        /// The whole set_relationship_value array travels in one request. The combined outcome is
        /// decoded into set_relationship_list_result rather than one error_value per link.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/set_relationships", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public set_relationship_list_result set_relationships(string session, set_relationship_value[] set_relationship_list) {
            object[] results = this.Invoke("set_relationships", new object[] {
                        session,
                        set_relationship_list});
            return ((set_relationship_list_result)(results[0]));
        }
        public System.IAsyncResult Beginset_relationships(string session, set_relationship_value[] set_relationship_list, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("set_relationships", new object[] {
                        session,
                        set_relationship_list}, callback, asyncState);
        }
        public set_relationship_list_result Endset_relationships(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((set_relationship_list_result)(results[0]));
        }
        /// <summary>
        /// The parameter is named note although its type is document_revision. Because parameter
        /// names become element names, the revision is sent under an element named note, and
        /// renaming the parameter would change the request.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/set_document_revision", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public set_entry_result set_document_revision(string session, document_revision note) {
            object[] results = this.Invoke("set_document_revision", new object[] {
                        session,
                        note});
            return ((set_entry_result)(results[0]));
        }
        public System.IAsyncResult Beginset_document_revision(string session, document_revision note, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("set_document_revision", new object[] {
                        session,
                        note}, callback, asyncState);
        }
        public set_entry_result Endset_document_revision(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((set_entry_result)(results[0]));
        }
        /// <summary>
        /// search_by_module authenticates with user_name and password on every call instead of a
        /// session string. The search text, the modules array and the paging integers are sent
        /// unchanged. The reply reuses get_entry_list_result, so results from search and from
        /// get_entry_list can be handled the same way.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/search_by_module", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public get_entry_list_result search_by_module(string user_name, string password, string search_string, string[] modules, int offset, int max_results) {
            object[] results = this.Invoke("search_by_module", new object[] {
                        user_name,
                        password,
                        search_string,
                        modules,
                        offset,
                        max_results});
            return ((get_entry_list_result)(results[0]));
        }
        public System.IAsyncResult Beginsearch_by_module(string user_name, string password, string search_string, string[] modules, int offset, int max_results, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("search_by_module", new object[] {
                        user_name,
                        password,
                        search_string,
                        modules,
                        offset,
                        max_results}, callback, asyncState);
        }
        public get_entry_list_result Endsearch_by_module(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((get_entry_list_result)(results[0]));
        }
        /// <summary>
        /// get_mailmerge_document and get_mailmerge_document2 send identical arguments: session,
        /// file name and fields array. They differ only in operation name and reply type. This one
        /// decodes into get_sync_result_encoded.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/get_mailmerge_document", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public get_sync_result_encoded get_mailmerge_document(string session, string file_name, string[] fields) {
            object[] results = this.Invoke("get_mailmerge_document", new object[] {
                        session,
                        file_name,
                        fields});
            return ((get_sync_result_encoded)(results[0]));
        }
        public System.IAsyncResult Beginget_mailmerge_document(string session, string file_name, string[] fields, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("get_mailmerge_document", new object[] {
                        session,
                        file_name,
                        fields}, callback, asyncState);
        }
        public get_sync_result_encoded Endget_mailmerge_document(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((get_sync_result_encoded)(results[0]));
        }
        /// <summary>
        /// Same request as get_mailmerge_document, but the reply is decoded into
        /// get_mailmerge_document_result. Callers choose between the two by the result type they
        /// can handle.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/get_mailmerge_document2", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public get_mailmerge_document_result get_mailmerge_document2(string session, string file_name, string[] fields) {
            object[] results = this.Invoke("get_mailmerge_document2", new object[] {
                        session,
                        file_name,
                        fields});
            return ((get_mailmerge_document_result)(results[0]));
        }
        public System.IAsyncResult Beginget_mailmerge_document2(string session, string file_name, string[] fields, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("get_mailmerge_document2", new object[] {
                        session,
                        file_name,
                        fields}, callback, asyncState);
        }
        public get_mailmerge_document_result Endget_mailmerge_document2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((get_mailmerge_document_result)(results[0]));
        }
        /// <summary>
        /// The second parameter is named i, and that name is also the element name it travels
        /// under. It is passed through exactly as received.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/get_document_revision", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public return_document_revision get_document_revision(string session, string i) {
            object[] results = this.Invoke("get_document_revision", new object[] {
                        session,
                        i});
            return ((return_document_revision)(results[0]));
        }
        public System.IAsyncResult Beginget_document_revision(string session, string i, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("get_document_revision", new object[] {
                        session,
                        i}, callback, asyncState);
        }
        public return_document_revision Endget_document_revision(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((return_document_revision)(results[0]));
        }
        /// <summary>
        /// Sends the targets array and a campaign_id string. The outcome arrives as an error_value,
        /// so a server-side rejection is a normal return and not an exception.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/set_campaign_merge", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public error_value set_campaign_merge(string session, string[] targets, string campaign_id) {
            object[] results = this.Invoke("set_campaign_merge", new object[] {
                        session,
                        targets,
                        campaign_id});
            return ((error_value)(results[0]));
        }
        public System.IAsyncResult Beginset_campaign_merge(string session, string[] targets, string campaign_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("set_campaign_merge", new object[] {
                        session,
                        targets,
                        campaign_id}, callback, asyncState);
        }
        public error_value Endset_campaign_merge(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((error_value)(results[0]));
        }
        /// <summary>
        /// Takes the same module, query and deleted arguments as get_entry_list, without paging or
        /// field selection. The count comes back inside get_entries_count_result.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/get_entries_count", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public get_entries_count_result get_entries_count(string session, string module_name, string query, int deleted) {
            object[] results = this.Invoke("get_entries_count", new object[] {
                        session,
                        module_name,
                        query,
                        deleted});
            return ((get_entries_count_result)(results[0]));
        }
        public System.IAsyncResult Beginget_entries_count(string session, string module_name, string query, int deleted, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("get_entries_count", new object[] {
                        session,
                        module_name,
                        query,
                        deleted}, callback, asyncState);
        }
        public get_entries_count_result Endget_entries_count(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((get_entries_count_result)(results[0]));
        }
        /// <summary>
        /// Works like set_entries, with one pair list per inner array, but adds select_fields. The
        /// reply is decoded into set_entries_detail_result rather than set_entries_result.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/set_entries_details", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public set_entries_detail_result set_entries_details(string session, string module_name, name_value[][] name_value_lists, string[] select_fields) {
            object[] results = this.Invoke("set_entries_details", new object[] {
                        session,
                        module_name,
                        name_value_lists,
                        select_fields});
            return ((set_entries_detail_result)(results[0]));
        }
        public System.IAsyncResult Beginset_entries_details(string session, string module_name, name_value[][] name_value_lists, string[] select_fields, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("set_entries_details", new object[] {
                        session,
                        module_name,
                        name_value_lists,
                        select_fields}, callback, asyncState);
        }
        public set_entries_detail_result Endset_entries_details(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((set_entries_detail_result)(results[0]));
        }
        /// <summary>
        /// Fourteen positional arguments go out in one request. from_date, to_date and
        /// deletion_date are strings, so no date formatting happens here and callers must supply
        /// text in the form the server expects. php_serialize, deleted, offset and max_results are
        /// sent as the integers given.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/sync_get_modified_relationships", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public get_entry_list_result_encoded sync_get_modified_relationships(string session, string module_name, string related_module, string from_date, string to_date, int offset, int max_results, int deleted, string module_id, string[] select_fields, string[] ids, string relationship_name, string deletion_date, int php_serialize) {
            // With this many neighbouring parameters of the same type, order mistakes compile
            // silently. Swapping offset and max_results, or from_date and to_date, sends each
            // value under the other's element name. Keep this array, the method signature and the
            // Begin overload in the same order.
            object[] results = this.Invoke("sync_get_modified_relationships", new object[] {
                        session,
                        module_name,
                        related_module,
                        from_date,
                        to_date,
                        offset,
                        max_results,
                        deleted,
                        module_id,
                        select_fields,
                        ids,
                        relationship_name,
                        deletion_date,
                        php_serialize});
            return ((get_entry_list_result_encoded)(results[0]));
        }
        /// <summary>
        /// Mirrors all fourteen parameters of sync_get_modified_relationships before the callback
        /// and state. BeginInvoke serializes against the blocking method's signature, so the two
        /// lists must match exactly.
        /// </summary>
        public System.IAsyncResult Beginsync_get_modified_relationships(string session, string module_name, string related_module, string from_date, string to_date, int offset, int max_results, int deleted, string module_id, string[] select_fields, string[] ids, string relationship_name, string deletion_date, int php_serialize, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("sync_get_modified_relationships", new object[] {
                        session,
                        module_name,
                        related_module,
                        from_date,
                        to_date,
                        offset,
                        max_results,
                        deleted,
                        module_id,
                        select_fields,
                        ids,
                        relationship_name,
                        deletion_date,
                        php_serialize}, callback, asyncState);
        }
        public get_entry_list_result_encoded Endsync_get_modified_relationships(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((get_entry_list_result_encoded)(results[0]));
        }
        /// <summary>
        /// Takes module_name, an ids array and select_fields. Like get_attendee_list and
        /// get_mailmerge_document, it returns get_sync_result_encoded.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/get_modified_entries", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public get_sync_result_encoded get_modified_entries(string session, string module_name, string[] ids, string[] select_fields) {
            object[] results = this.Invoke("get_modified_entries", new object[] {
                        session,
                        module_name,
                        ids,
                        select_fields});
            return ((get_sync_result_encoded)(results[0]));
        }
        public System.IAsyncResult Beginget_modified_entries(string session, string module_name, string[] ids, string[] select_fields, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("get_modified_entries", new object[] {
                        session,
                        module_name,
                        ids,
                        select_fields}, callback, asyncState);
        }
        public get_sync_result_encoded Endget_modified_entries(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((get_sync_result_encoded)(results[0]));
        }
        /// <summary>
        /// Sends module_name and a single id. The attendee data comes back in
        /// get_sync_result_encoded, the same reply type used by get_modified_entries.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/get_attendee_list", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public get_sync_result_encoded get_attendee_list(string session, string module_name, string id) {
            object[] results = this.Invoke("get_attendee_list", new object[] {
                        session,
                        module_name,
                        id});
            return ((get_sync_result_encoded)(results[0]));
        }
        public System.IAsyncResult Beginget_attendee_list(string session, string module_name, string id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("get_attendee_list", new object[] {
                        session,
                        module_name,
                        id}, callback, asyncState);
        }
        public get_sync_result_encoded Endget_attendee_list(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((get_sync_result_encoded)(results[0]));
        }
        /// <summary>
        /// create_session takes a user name and password and returns a plain string. Nothing here
        /// stores that string; the caller keeps it and passes it on.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/create_session", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string create_session(string user_name, string password) {
            object[] results = this.Invoke("create_session", new object[] {
                        user_name,
                        password});
            return ((string)(results[0]));
        }
        public System.IAsyncResult Begincreate_session(string user_name, string password, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("create_session", new object[] {
                        user_name,
                        password}, callback, asyncState);
        }
        public string Endcreate_session(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        /// <summary>
        /// end_session is keyed by user_name, not by a session string. That sets it apart from
        /// logout, which takes the session.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/end_session", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string end_session(string user_name) {
            object[] results = this.Invoke("end_session", new object[] {
                        user_name});
            return ((string)(results[0]));
        }
        public System.IAsyncResult Beginend_session(string user_name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("end_session", new object[] {
                        user_name}, callback, asyncState);
        }
        public string Endend_session(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        /// <summary>
        /// One of the operations that carry user_name and password on every call. The reply is an
        /// array of contact_detail, which the SoapInclude on the class lets the encoded serializer
        /// recognise as array elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/contact_by_email", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public contact_detail[] contact_by_email(string user_name, string password, string email_address) {
            object[] results = this.Invoke("contact_by_email", new object[] {
                        user_name,
                        password,
                        email_address});
            // The cast is to the array type. An empty match decodes to whatever the serializer
            // produces for an empty or absent array, and the proxy adds no null check.
            return ((contact_detail[])(results[0]));
        }
        public System.IAsyncResult Begincontact_by_email(string user_name, string password, string email_address, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("contact_by_email", new object[] {
                        user_name,
                        password,
                        email_address}, callback, asyncState);
        }
        public contact_detail[] Endcontact_by_email(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((contact_detail[])(results[0]));
        }
        /// <summary>
        /// Sends the credentials plus an id string and decodes the reply into the same
        /// contact_detail array shape as contact_by_email and search.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/get_contact_relationships", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public contact_detail[] get_contact_relationships(string user_name, string password, string id) {
            object[] results = this.Invoke("get_contact_relationships", new object[] {
                        user_name,
                        password,
                        id});
            return ((contact_detail[])(results[0]));
        }
        public System.IAsyncResult Beginget_contact_relationships(string user_name, string password, string id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("get_contact_relationships", new object[] {
                        user_name,
                        password,
                        id}, callback, asyncState);
        }
        public contact_detail[] Endget_contact_relationships(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((contact_detail[])(results[0]));
        }
        /// <summary>
        /// Needs only the credentials and returns user_detail elements, a type also registered with
        /// SoapInclude on the class.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/user_list", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public user_detail[] user_list(string user_name, string password) {
            object[] results = this.Invoke("user_list", new object[] {
                        user_name,
                        password});
            return ((user_detail[])(results[0]));
        }
        public System.IAsyncResult Beginuser_list(string user_name, string password, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("user_list", new object[] {
                        user_name,
                        password}, callback, asyncState);
        }
        public user_detail[] Enduser_list(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((user_detail[])(results[0]));
        }
        /// <summary>
        /// Sends a name string with the credentials and returns contact_detail[], so callers can
        /// share result handling with contact_by_email.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/search", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public contact_detail[] search(string user_name, string password, string name) {
            object[] results = this.Invoke("search", new object[] {
                        user_name,
                        password,
                        name});
            return ((contact_detail[])(results[0]));
        }
        public System.IAsyncResult Beginsearch(string user_name, string password, string name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("search", new object[] {
                        user_name,
                        password,
                        name}, callback, asyncState);
        }
        public contact_detail[] Endsearch(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((contact_detail[])(results[0]));
        }
        /// <summary>
        /// date_sent carries DataType date, so the serializer writes only the calendar date and
        /// drops the time of day. contact_ids is one string, not an array, so several ids must
        /// already be joined in whatever form the server reads. The reply is a plain string.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/track_email", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string track_email(string user_name, string password, string parent_id, string contact_ids, [System.Xml.Serialization.SoapElementAttribute(DataType="date")] System.DateTime date_sent, string email_subject, string email_body) {
            object[] results = this.Invoke("track_email", new object[] {
                        user_name,
                        password,
                        parent_id,
                        contact_ids,
                        date_sent,
                        email_subject,
                        email_body});
            return ((string)(results[0]));
        }
        /// <summary>
        /// This overload omits the date attribute on date_sent, but BeginInvoke serializes with
        /// track_email's metadata, so the time of day is dropped on the asynchronous path as well.
        /// </summary>
        public System.IAsyncResult Begintrack_email(string user_name, string password, string parent_id, string contact_ids, System.DateTime date_sent, string email_subject, string email_body, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("track_email", new object[] {
                        user_name,
                        password,
                        parent_id,
                        contact_ids,
                        date_sent,
                        email_subject,
                        email_body}, callback, asyncState);
        }
        public string Endtrack_email(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        /// <summary>
        /// create_contact, create_lead, create_account, create_opportunity and create_case all
        /// authenticate with user_name and password. Each sends its record fields as separate
        /// strings and returns the server's answer as a plain string.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/create_contact", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string create_contact(string user_name, string password, string first_name, string last_name, string email_address) {
            object[] results = this.Invoke("create_contact", new object[] {
                        user_name,
                        password,
                        first_name,
                        last_name,
                        email_address});
            return ((string)(results[0]));
        }
        public System.IAsyncResult Begincreate_contact(string user_name, string password, string first_name, string last_name, string email_address, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("create_contact", new object[] {
                        user_name,
                        password,
                        first_name,
                        last_name,
                        email_address}, callback, asyncState);
        }
        public string Endcreate_contact(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        /// <summary>
        /// Takes the same five arguments in the same order as create_contact. Only the operation
        /// name differs, so a call pasted from one to the other must also change the name string
        /// inside Invoke.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/create_lead", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string create_lead(string user_name, string password, string first_name, string last_name, string email_address) {
            object[] results = this.Invoke("create_lead", new object[] {
                        user_name,
                        password,
                        first_name,
                        last_name,
                        email_address});
            return ((string)(results[0]));
        }
        public System.IAsyncResult Begincreate_lead(string user_name, string password, string first_name, string last_name, string email_address, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("create_lead", new object[] {
                        user_name,
                        password,
                        first_name,
                        last_name,
                        email_address}, callback, asyncState);
        }
        public string Endcreate_lead(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        /// <summary>
        /// Sends name, phone and website as strings. The proxy does not format or check them.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/create_account", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string create_account(string user_name, string password, string name, string phone, string website) {
            object[] results = this.Invoke("create_account", new object[] {
                        user_name,
                        password,
                        name,
                        phone,
                        website});
            return ((string)(results[0]));
        }
        public System.IAsyncResult Begincreate_account(string user_name, string password, string name, string phone, string website, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("create_account", new object[] {
                        user_name,
                        password,
                        name,
                        phone,
                        website}, callback, asyncState);
        }
        public string Endcreate_account(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        /// <summary>
        /// amount is declared as a string, so no numeric formatting or culture conversion happens
        /// in the proxy. The caller supplies the text exactly as the server should receive it.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/create_opportunity", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string create_opportunity(string user_name, string password, string name, string amount) {
            object[] results = this.Invoke("create_opportunity", new object[] {
                        user_name,
                        password,
                        name,
                        amount});
            return ((string)(results[0]));
        }
        public System.IAsyncResult Begincreate_opportunity(string user_name, string password, string name, string amount, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("create_opportunity", new object[] {
                        user_name,
                        password,
                        name,
                        amount}, callback, asyncState);
        }
        public string Endcreate_opportunity(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        /// <summary>
        /// The smallest create operation: credentials plus a single name string, returning the
        /// server's answer as a string.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://crm-host.example/crm/soap.php/create_case", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string create_case(string user_name, string password, string name) {
            object[] results = this.Invoke("create_case", new object[] {
                        user_name,
                        password,
                        name});
            return ((string)(results[0]));
        }
        public System.IAsyncResult Begincreate_case(string user_name, string password, string name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("create_case", new object[] {
                        user_name,
                        password,
                        name}, callback, asyncState);
        }
        /// <summary>
        /// As with every End method, this one must receive the IAsyncResult from Begincreate_case
        /// on this instance. Exceptions from the asynchronous call are raised here.
        /// </summary>
        public string Endcreate_case(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
}
