namespace ZenleMex.com.brisavel {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.Xml.Serialization.SoapTypeAttribute("error_value", "http://www.sugarcrm.com/sugarcrm")]
    public partial class error_value {
        
        /// <summary>
        /// "0" when the call succeeded; any other number names the failure.
        /// </summary>
        public string number;
        
        public string name;
        
        public string description;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("name_value", "http://www.sugarcrm.com/sugarcrm")]
    public partial class name_value {
        
        public string name;
        
        public string value;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("user_auth", "http://www.sugarcrm.com/sugarcrm")]
    public partial class user_auth {
        
        public string user_name;
        
        /// <summary>
        /// The password, plain or as its MD5 hash in lower-case hex.
        /// </summary>
        public string password;
        
        public string version;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("set_entry_result", "http://www.sugarcrm.com/sugarcrm")]
    public partial class set_entry_result {
        
        /// <summary>
        /// The id of the record written, or the session id for login; "-1" when the call failed.
        /// </summary>
        public string id;
        
        public error_value error;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("entry_value", "http://www.sugarcrm.com/sugarcrm")]
    public partial class entry_value {
        
        public string id;
        
        public string module_name;
        
        public name_value[] name_value_list;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("contact_detail", "http://www.sugarcrm.com/sugarcrm")]
    public partial class contact_detail {
        
        public string email_address;
        
        public string name1;
        
        public string name2;
        
        public string association;
        
        public string id;
        
        public string msi_id;
        
        public string type;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("user_detail", "http://www.sugarcrm.com/sugarcrm")]
    public partial class user_detail {
        
        public string email_address;
        
        public string user_name;
        
        public string first_name;
        
        public string last_name;
        
        public string department;
        
        public string id;
        
        public string title;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("module_list", "http://www.sugarcrm.com/sugarcrm")]
    public partial class module_list {
        
        public string[] modules;
        
        public error_value error;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("get_entry_list_result_encoded", "http://www.sugarcrm.com/sugarcrm")]
    public partial class get_entry_list_result_encoded {
        
        public int result_count;
        
        public int next_offset;
        
        public int total_count;
        
        public string[] field_list;
        
        /// <summary>
        /// The entries in encoded text form, decoded by the caller.
        /// </summary>
        public string entry_list;
        
        public error_value error;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("id_mod", "http://www.sugarcrm.com/sugarcrm")]
    public partial class id_mod {
        
        public string id;
        
        public string date_modified;
        
        public int deleted;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("get_relationships_result", "http://www.sugarcrm.com/sugarcrm")]
    public partial class get_relationships_result {
        
        public id_mod[] ids;
        
        public error_value error;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("document_revision", "http://www.sugarcrm.com/sugarcrm")]
    public partial class document_revision {
        
        public string id;
        
        public string document_name;
        
        public string revision;
        
        public string filename;
        
        /// <summary>
        /// A string on the wire, so the file content travels in encoded text form.
        /// </summary>
        public string file;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("return_note_attachment", "http://www.sugarcrm.com/sugarcrm")]
    public partial class return_note_attachment {
        
        public note_attachment note_attachment;
        
        public error_value error;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("set_entries_result", "http://www.sugarcrm.com/sugarcrm")]
    public partial class set_entries_result {
        
        /// <summary>
        /// One id per record sent, in the order of the request.
        /// </summary>
        public string[] ids;
        
        public error_value error;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("set_relationship_value", "http://www.sugarcrm.com/sugarcrm")]
    public partial class set_relationship_value {
        
        public string module1;
        
        public string module1_id;
        
        public string module2;
        
        public string module2_id;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("set_relationship_list_result", "http://www.sugarcrm.com/sugarcrm")]
    public partial class set_relationship_list_result {
        
        public int created;
        
        public int failed;
        
        public error_value error;
    }
}
