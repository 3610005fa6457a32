/*
 * Plain data holders that XmlSerializer maps, through SoapTypeAttribute, to SOAP-encoded types in
 * a remote service's XML namespace, so SOAP replies can be read into objects and written back.
 * Most classes pair a payload with an error_value field that travels beside the result in the same
 * reply. They hold no logic and share no state. Being partial, they may gain members from other
 * declarations. Field names stand as element names, so renaming a field changes the wire format
 * unless an attribute pins the old name.
 */
namespace ZenleMex.com.brisavel {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.Xml.Serialization.SoapTypeAttribute("set_entries_detail_result", "http://www.sugarcrm.com/sugarcrm")]
    public partial class set_entries_detail_result {
        
        /// <summary>
        /// Jagged array: each inner array is its own separate list of name_value pairs, and the
        /// outer array holds those lists.
        /// </summary>
        public name_value[][] name_value_lists;
        
        public error_value error;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("get_entries_count_result", "http://www.sugarcrm.com/sugarcrm")]
    public partial class get_entries_count_result {
        
        public int result_count;
        
        public error_value error;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("return_document_revision", "http://www.sugarcrm.com/sugarcrm")]
    public partial class return_document_revision {
        
        public document_revision document_revision;
        
        public error_value error;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("get_mailmerge_document_result", "http://www.sugarcrm.com/sugarcrm")]
    public partial class get_mailmerge_document_result {
        
        public string html;
        
        public name_value[] name_value_list;
        
        public error_value error;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("get_sync_result_encoded", "http://www.sugarcrm.com/sugarcrm")]
    public partial class get_sync_result_encoded {
        
        public string result;
        
        public error_value error;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("module_fields", "http://www.sugarcrm.com/sugarcrm")]
    public partial class module_fields {
        
        public string module_name;
        
        /// <summary>
        /// The attribute keeps the element name module_fields on the wire, because a C# member
        /// cannot share its enclosing class's name.
        /// </summary>
        [System.Xml.Serialization.SoapElementAttribute("module_fields")]
        public @field[] module_fields1;
        
        public error_value error;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("field", "http://www.sugarcrm.com/sugarcrm")]
    public partial class @field {
        
        public string name;
        
        public string type;
        
        public string label;
        
        /// <summary>
        /// Kept as an int rather than a bool, so the serializer reads it as a number.
        /// </summary>
        public int required;
        
        public name_value[] options;
        
        public string default_value;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("note_attachment", "http://www.sugarcrm.com/sugarcrm")]
    public partial class note_attachment {
        
        public string id;
        
        public string filename;
        
        public string file;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("get_entry_result", "http://www.sugarcrm.com/sugarcrm")]
    public partial class get_entry_result {
        
        /// <summary>
        /// The field and entry arrays are serialized as separate arrays.
        /// </summary>
        public @field[] field_list;
        
        public entry_value[] entry_list;
        
        public error_value error;
    }
    
    [System.Xml.Serialization.SoapTypeAttribute("get_entry_list_result", "http://www.sugarcrm.com/sugarcrm")]
    public partial class get_entry_list_result {
        
        public int result_count;
        
        public int next_offset;
        
        public @field[] field_list;
        
        public entry_value[] entry_list;
        
        public error_value error;
    }
}
