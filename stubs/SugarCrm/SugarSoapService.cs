// Stands in for the CRM server's SOAP endpoint (soap.php, namespace http://www.sugarcrm.com/sugarcrm, RPC/encoded)
// that ZenleMex.com.brisavel.sugarsoap calls. Serve soap.asmx with stubs/AsmxHost. It keeps users, sessions,
// records, relationships and note attachments in memory and implements one operation per job group of the proxy;
// the other operations are not offered (the call fails as the server knows no such method).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;
using ZenleMex.com.brisavel;

namespace SugarCrm
{
    /// <summary>
    /// The CRM service. Known user: "admin" with password "secret" (plain or its MD5 hex).
    /// Queries of get_entry_list take the form <c>[table.]field = 'value'</c> or are empty.
    /// </summary>
    [WebService(Namespace = Ns)]
    [WebServiceBinding(Name = "sugarsoapBinding", Namespace = Ns)]
    [SoapRpcService]
    [SoapInclude(typeof(id_mod))]
    [SoapInclude(typeof(entry_value))]
    [SoapInclude(typeof(name_value))]
    [SoapInclude(typeof(contact_detail))]
    [SoapInclude(typeof(field))]
    [SoapInclude(typeof(user_detail))]
    public class SugarSoapService : WebService
    {
        private const string Ns = "http://www.sugarcrm.com/sugarcrm";
        private const string Action = "http://crm-host.example/crm/soap.php/";

        private static readonly object Gate = new object();
        private static readonly Dictionary<string, string> Users = new Dictionary<string, string> { { "admin", Md5("secret") } };
        private static readonly Dictionary<string, string> Sessions = new Dictionary<string, string>();
        private static readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> Modules =
            new Dictionary<string, Dictionary<string, Dictionary<string, string>>>(StringComparer.OrdinalIgnoreCase);
        private static readonly List<string[]> Relations = new List<string[]>();

        static SugarSoapService()
        {
            foreach (string module in new string[] { "Accounts", "Contacts", "Leads", "Opportunities", "Cases", "Notes", "Campaigns", "CampaignLog" })
                Modules[module] = new Dictionary<string, Dictionary<string, string>>();
        }

        private static string Md5(string text)
        {
            using (MD5 md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLowerInvariant();
        }

        private static bool CheckUser(string user, string password)
        {
            string hash;
            return user != null && password != null && Users.TryGetValue(user, out hash) && (password == hash || Md5(password) == hash);
        }

        private static error_value Error(string number, string name, string description)
        {
            return new error_value { number = number, name = name, description = description };
        }

        private static error_value NoError()
        {
            return Error("0", "No Error", "No Error");
        }

        private static error_value SessionError(string session)
        {
            if (session != null && Sessions.ContainsKey(session))
                return null;
            return Error("11", "Invalid Session ID", "The session ID is invalid");
        }

        private static error_value ModuleError(string module)
        {
            return Modules.ContainsKey(module ?? "") ? null : Error("20", "Module Does Not Exist", "This module is not available on this server");
        }

        private static entry_value Entry(string module, string id, Dictionary<string, string> record, string[] select_fields)
        {
            List<name_value> list = new List<name_value>();
            foreach (KeyValuePair<string, string> pair in record)
            {
                if (select_fields == null || select_fields.Length == 0 || Array.IndexOf(select_fields, pair.Key) >= 0)
                    list.Add(new name_value { name = pair.Key, value = pair.Value });
            }
            return new entry_value { id = id, module_name = module, name_value_list = list.ToArray() };
        }

        private static string Store(string module, name_value[] values)
        {
            Dictionary<string, Dictionary<string, string>> records = Modules[module];
            string id = null;
            foreach (name_value pair in values ?? new name_value[0])
            {
                if (pair.name == "id")
                    id = pair.value;
            }
            Dictionary<string, string> record;
            if (string.IsNullOrEmpty(id) || !records.TryGetValue(id, out record))
            {
                id = string.IsNullOrEmpty(id) ? Guid.NewGuid().ToString() : id;
                record = new Dictionary<string, string>();
                record["id"] = id;
                record["deleted"] = "0";
                records[id] = record;
            }
            foreach (name_value pair in values ?? new name_value[0])
                record[pair.name] = pair.value;
            record["date_modified"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
            return id;
        }

        /// <summary>Job group "log in, get a session".</summary>
        [WebMethod]
        [SoapRpcMethod(Action + "login", RequestNamespace = Ns, ResponseNamespace = Ns)]
        [return: SoapElement("return")]
        public set_entry_result login(user_auth user_auth, string application_name)
        {
            lock (Gate)
            {
                if (user_auth == null || !CheckUser(user_auth.user_name, user_auth.password))
                    return new set_entry_result { id = "-1", error = Error("10", "Invalid Login", "Login attempt failed please check the username and password") };
                string session = Guid.NewGuid().ToString("N");
                Sessions[session] = user_auth.user_name;
                return new set_entry_result { id = session, error = NoError() };
            }
        }

        /// <summary>Job group "log out": the session is no longer accepted afterwards.</summary>
        [WebMethod]
        [SoapRpcMethod(Action + "logout", RequestNamespace = Ns, ResponseNamespace = Ns)]
        [return: SoapElement("return")]
        public error_value logout(string session)
        {
            lock (Gate)
            {
                error_value error = SessionError(session);
                if (error != null)
                    return error;
                Sessions.Remove(session);
                return NoError();
            }
        }

        /// <summary>Job group "server facts".</summary>
        [WebMethod]
        [SoapRpcMethod(Action + "get_server_time", RequestNamespace = Ns, ResponseNamespace = Ns)]
        [return: SoapElement("return")]
        public string get_server_time()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>Job group "module metadata".</summary>
        [WebMethod]
        [SoapRpcMethod(Action + "get_available_modules", RequestNamespace = Ns, ResponseNamespace = Ns)]
        [return: SoapElement("return")]
        public module_list get_available_modules(string session)
        {
            lock (Gate)
            {
                error_value error = SessionError(session);
                if (error != null)
                    return new module_list { modules = new string[0], error = error };
                return new module_list { modules = new List<string>(Modules.Keys).ToArray(), error = NoError() };
            }
        }

        /// <summary>Job group "read and search records".</summary>
        [WebMethod]
        [SoapRpcMethod(Action + "get_entry_list", RequestNamespace = Ns, ResponseNamespace = Ns)]
        [return: SoapElement("return")]
        public get_entry_list_result get_entry_list(string session, string module_name, string query, string order_by, int offset, string[] select_fields, int max_results, int deleted)
        {
            lock (Gate)
            {
                error_value error = SessionError(session) ?? ModuleError(module_name);
                if (error != null)
                    return new get_entry_list_result { entry_list = new entry_value[0], field_list = new field[0], error = error };
                string field = null, value = null;
                if (!string.IsNullOrEmpty(query))
                {
                    Match match = Regex.Match(query, @"^\s*(?:\w+\.)?(\w+)\s*=\s*'(.*)'\s*$");
                    if (!match.Success)
                        return new get_entry_list_result { entry_list = new entry_value[0], field_list = new field[0], error = Error("40", "Invalid Query", "The query is not understood: " + query) };
                    field = match.Groups[1].Value;
                    value = match.Groups[2].Value.Replace("''", "'");
                }
                List<entry_value> found = new List<entry_value>();
                foreach (KeyValuePair<string, Dictionary<string, string>> record in Modules[module_name])
                {
                    string stored;
                    if (record.Value["deleted"] != "0" && deleted == 0)
                        continue;
                    if (field != null && !(record.Value.TryGetValue(field, out stored) && stored == value))
                        continue;
                    found.Add(Entry(module_name, record.Key, record.Value, select_fields));
                }
                int start = Math.Max(0, Math.Min(offset, found.Count));
                int count = max_results > 0 ? Math.Min(max_results, found.Count - start) : found.Count - start;
                return new get_entry_list_result
                {
                    result_count = count,
                    next_offset = start + count,
                    entry_list = found.GetRange(start, count).ToArray(),
                    field_list = new field[0],
                    error = NoError()
                };
            }
        }

        /// <summary>Job group "create and update records": a pair named id updates that record.</summary>
        [WebMethod]
        [SoapRpcMethod(Action + "set_entry", RequestNamespace = Ns, ResponseNamespace = Ns)]
        [return: SoapElement("return")]
        public set_entry_result set_entry(string session, string module_name, name_value[] name_value_list)
        {
            lock (Gate)
            {
                error_value error = SessionError(session) ?? ModuleError(module_name);
                if (error != null)
                    return new set_entry_result { id = "-1", error = error };
                return new set_entry_result { id = Store(module_name, name_value_list), error = NoError() };
            }
        }

        /// <summary>Job group "relationships": links two stored records.</summary>
        [WebMethod]
        [SoapRpcMethod(Action + "set_relationship", RequestNamespace = Ns, ResponseNamespace = Ns)]
        [return: SoapElement("return")]
        public error_value set_relationship(string session, set_relationship_value set_relationship_value)
        {
            lock (Gate)
            {
                set_relationship_value v = set_relationship_value;
                error_value error = SessionError(session) ?? ModuleError(v.module1) ?? ModuleError(v.module2);
                if (error != null)
                    return error;
                if (v.module1_id == null || v.module2_id == null || !Modules[v.module1].ContainsKey(v.module1_id) || !Modules[v.module2].ContainsKey(v.module2_id))
                    return Error("20", "No Records", "No records were found");
                Relations.Add(new string[] { v.module1, v.module1_id, v.module2, v.module2_id, DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") });
                return NoError();
            }
        }

        /// <summary>Job group "relationships": the records of related_module linked to one record, either way round.</summary>
        [WebMethod]
        [SoapRpcMethod(Action + "get_relationships", RequestNamespace = Ns, ResponseNamespace = Ns)]
        [return: SoapElement("return")]
        public get_relationships_result get_relationships(string session, string module_name, string module_id, string related_module, string related_module_query, int deleted)
        {
            lock (Gate)
            {
                error_value error = SessionError(session) ?? ModuleError(module_name) ?? ModuleError(related_module);
                if (error != null)
                    return new get_relationships_result { ids = new id_mod[0], error = error };
                List<id_mod> ids = new List<id_mod>();
                foreach (string[] r in Relations)
                {
                    if (Same(r[0], module_name) && r[1] == module_id && Same(r[2], related_module))
                        ids.Add(new id_mod { id = r[3], date_modified = r[4] });
                    else if (Same(r[2], module_name) && r[3] == module_id && Same(r[0], related_module))
                        ids.Add(new id_mod { id = r[1], date_modified = r[4] });
                }
                return new get_relationships_result { ids = ids.ToArray(), error = NoError() };
            }
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Job group "notes and attachments": stores the file on the note (a new note when id is empty).</summary>
        [WebMethod]
        [SoapRpcMethod(Action + "set_note_attachment", RequestNamespace = Ns, ResponseNamespace = Ns)]
        [return: SoapElement("return")]
        public set_entry_result set_note_attachment(string session, note_attachment note)
        {
            lock (Gate)
            {
                error_value error = SessionError(session);
                if (error != null)
                    return new set_entry_result { id = "-1", error = error };
                if (!string.IsNullOrEmpty(note.id) && !Modules["Notes"].ContainsKey(note.id))
                    return new set_entry_result { id = "-1", error = Error("20", "No Records", "No records were found") };
                string id = Store("Notes", new name_value[] {
                    new name_value { name = "id", value = note.id },
                    new name_value { name = "filename", value = note.filename },
                    new name_value { name = "file", value = note.file } });
                return new set_entry_result { id = id, error = NoError() };
            }
        }

        /// <summary>Job group "notes and attachments": the file stored on a note.</summary>
        [WebMethod]
        [SoapRpcMethod(Action + "get_note_attachment", RequestNamespace = Ns, ResponseNamespace = Ns)]
        [return: SoapElement("return")]
        public return_note_attachment get_note_attachment(string session, string id)
        {
            lock (Gate)
            {
                Dictionary<string, string> note;
                error_value error = SessionError(session);
                if (error == null && (id == null || !Modules["Notes"].TryGetValue(id, out note) || !note.ContainsKey("file")))
                    error = Error("20", "No Records", "No records were found");
                if (error != null)
                    return new return_note_attachment { note_attachment = new note_attachment(), error = error };
                note = Modules["Notes"][id];
                return new return_note_attachment
                {
                    note_attachment = new note_attachment { id = id, filename = note["filename"], file = note["file"] },
                    error = NoError()
                };
            }
        }

        /// <summary>Job group "mail merge and campaigns": logs each target as merged into the campaign (module CampaignLog).</summary>
        [WebMethod]
        [SoapRpcMethod(Action + "set_campaign_merge", RequestNamespace = Ns, ResponseNamespace = Ns)]
        [return: SoapElement("return")]
        public error_value set_campaign_merge(string session, string[] targets, string campaign_id)
        {
            lock (Gate)
            {
                error_value error = SessionError(session);
                if (error != null)
                    return error;
                if (string.IsNullOrEmpty(campaign_id) || targets == null || targets.Length == 0)
                    return Error("60", "Invalid Campaign", "A campaign id and at least one target are needed");
                foreach (string target in targets)
                    Store("CampaignLog", new name_value[] {
                        new name_value { name = "campaign_id", value = campaign_id },
                        new name_value { name = "target_id", value = target },
                        new name_value { name = "activity_type", value = "targeted" } });
                return NoError();
            }
        }

        /// <summary>Job group "offline sync": the asked records as base64 of an XML document.</summary>
        [WebMethod]
        [SoapRpcMethod(Action + "get_modified_entries", RequestNamespace = Ns, ResponseNamespace = Ns)]
        [return: SoapElement("return")]
        public get_sync_result_encoded get_modified_entries(string session, string module_name, string[] ids, string[] select_fields)
        {
            lock (Gate)
            {
                error_value error = SessionError(session) ?? ModuleError(module_name);
                if (error != null)
                    return new get_sync_result_encoded { result = "", error = error };
                XmlDocument doc = new XmlDocument();
                XmlElement items = doc.CreateElement("items");
                doc.AppendChild(items);
                foreach (string id in ids ?? new string[0])
                {
                    Dictionary<string, string> record;
                    if (!Modules[module_name].TryGetValue(id, out record))
                        continue;
                    XmlElement item = doc.CreateElement("item");
                    items.AppendChild(item);
                    foreach (name_value pair in Entry(module_name, id, record, select_fields).name_value_list)
                    {
                        XmlElement element = doc.CreateElement(pair.name);
                        element.InnerText = pair.value ?? "";
                        item.AppendChild(element);
                    }
                }
                return new get_sync_result_encoded { result = Convert.ToBase64String(Encoding.UTF8.GetBytes(doc.OuterXml)), error = NoError() };
            }
        }

        /// <summary>Job group "calls with user name and password": the contacts whose email1 is the address.</summary>
        [WebMethod]
        [SoapRpcMethod(Action + "contact_by_email", RequestNamespace = Ns, ResponseNamespace = Ns)]
        [return: SoapElement("return")]
        public contact_detail[] contact_by_email(string user_name, string password, string email_address)
        {
            lock (Gate)
            {
                List<contact_detail> found = new List<contact_detail>();
                if (!CheckUser(user_name, password))
                    return found.ToArray();
                foreach (KeyValuePair<string, Dictionary<string, string>> record in Modules["Contacts"])
                {
                    string value;
                    if (record.Value.TryGetValue("email1", out value) && string.Equals(value, email_address, StringComparison.OrdinalIgnoreCase))
                    {
                        string first, last;
                        record.Value.TryGetValue("first_name", out first);
                        record.Value.TryGetValue("last_name", out last);
                        found.Add(new contact_detail { id = record.Key, email_address = value, name1 = first, name2 = last, type = "Contact" });
                    }
                }
                return found.ToArray();
            }
        }
    }
}
