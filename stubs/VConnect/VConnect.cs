// Stands in for the maker's VConnect web service (support requests, customers, error reports, product checks and
// the updater's versions, patches and modules), which 018's VisionConnect and 022's VisionUpdate call. It keeps its
// customers, subscriptions, products, modules, requests and errors in one DataSet XML file (appSettings VConnect.Data,
// relative to the site) and answers from it; file sizes and patches come from the folder the update download server
// serves (appSettings VConnect.Files), patches made with Debian's xdelta3.
using System;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Web;
using System.Web.Services;

namespace VConnectStandIn
{
    [WebService(Namespace = "http://tempuri.org/")]
    public class VConnect : WebService
    {
        private static readonly object gate = new object();

        private static string SitePath(string key, string fallback)
        {
            string value = ConfigurationManager.AppSettings[key] ?? fallback;
            return Path.GetFullPath(Path.Combine(HttpRuntime.AppDomainAppPath, value));
        }

        /// <summary>The store's tables; every column holds text.</summary>
        private static DataSet Load()
        {
            DataSet ds = new DataSet("vconnect");
            AddTable(ds, "customer", "acct", "password", "name", "address1", "city", "state", "zip", "contact", "country", "email", "fax");
            AddTable(ds, "subscription", "acct", "product");
            AddTable(ds, "product", "product", "version", "url");
            AddTable(ds, "module", "module", "description", "filename", "filefrom", "fileto");
            AddTable(ds, "request", "id", "acct", "company", "user", "attention", "subject", "detail", "date");
            AddTable(ds, "error", "acct", "errorno", "lineno", "program", "version", "user", "note", "date");
            AddTable(ds, "installed", "acct", "product", "version");
            AddTable(ds, "notice", "acct", "module", "date");
            AddTable(ds, "setting", "name", "value");
            string file = SitePath("VConnect.Data", "App_Data/vconnect.xml");
            if (File.Exists(file))
                ds.ReadXml(file, XmlReadMode.IgnoreSchema);
            return ds;
        }

        private static void AddTable(DataSet ds, string name, params string[] columns)
        {
            DataTable table = ds.Tables.Add(name);
            foreach (string column in columns)
                table.Columns.Add(column, typeof(string));
        }

        private static void Save(DataSet ds)
        {
            ds.WriteXml(SitePath("VConnect.Data", "App_Data/vconnect.xml"));
        }

        private static DataRow[] Find(DataSet ds, string table, string column, string value)
        {
            return ds.Tables[table].Select(column + " = '" + (value ?? "").Replace("'", "''") + "'");
        }

        private static DataRow Customer(DataSet ds, string acct)
        {
            DataRow[] rows = Find(ds, "customer", "acct", acct);
            return rows.Length > 0 ? rows[0] : null;
        }

        // ---- 018 VisionConnect ----

        [WebMethod]
        public string geturl(string cprod)
        {
            lock (gate)
            {
                DataRow[] rows = Find(Load(), "product", "product", cprod);
                return rows.Length > 0 ? rows[0]["url"] + "" : "";
            }
        }

        [WebMethod]
        public string submit_request(string ccustacct, string cCompany, string cUser, string cAttention, string cSubject, string cDetail)
        {
            lock (gate)
            {
                DataSet ds = Load();
                DataTable requests = ds.Tables["request"];
                string id = (requests.Rows.Count + 1).ToString();
                requests.Rows.Add(id, ccustacct, cCompany, cUser, cAttention, cSubject, cDetail, DateTime.Now.ToString("s"));
                Save(ds);
                return id;
            }
        }

        /// <summary>A request without the company: the customer's name on record stands for it.</summary>
        [WebMethod(MessageName = "submit_request1")]
        public string submit_request(string ccustacct, string cUser, string cAttention, string cSubject, string cDetail)
        {
            string company;
            lock (gate)
            {
                DataRow customer = Customer(Load(), ccustacct);
                company = customer == null ? "" : customer["name"] + "";
            }
            return submit_request(ccustacct, company, cUser, cAttention, cSubject, cDetail);
        }

        [WebMethod]
        public string Check_User(string custacct)
        {
            return ValidateCustomer(custacct);
        }

        [WebMethod]
        public string Register_User(string custacct, string cCustname, string cAddress1, string cCity, string cState, string cZip, string cContact, string cCountry, string cEmail, string cFax)
        {
            lock (gate)
            {
                DataSet ds = Load();
                if (Customer(ds, custacct) != null)
                    return "Exists";
                ds.Tables["customer"].Rows.Add(custacct, "", cCustname, cAddress1, cCity, cState, cZip, cContact, cCountry, cEmail, cFax);
                Save(ds);
                return "Registered";
            }
        }

        [WebMethod]
        public bool SubmitError(string ccustacct, int nErrorNo, int nLineno, string cProgram, string cVersion, string cUser, string cNote)
        {
            lock (gate)
            {
                DataSet ds = Load();
                ds.Tables["error"].Rows.Add(ccustacct, nErrorNo.ToString(), nLineno.ToString(), cProgram, cVersion, cUser, cNote, DateTime.Now.ToString("s"));
                Save(ds);
                return true;
            }
        }

        /// <summary>"Found" when this error (number, line, program, version) was reported for the account.</summary>
        [WebMethod]
        public string CheckError(string ccustacct, int nErrorNo, int nLineno, string cProgram, string cVersion)
        {
            lock (gate)
            {
                foreach (DataRow row in Find(Load(), "error", "acct", ccustacct))
                {
                    if (row["errorno"] + "" == nErrorNo.ToString() && row["lineno"] + "" == nLineno.ToString()
                        && row["program"] + "" == cProgram && row["version"] + "" == cVersion)
                        return "Found";
                }
                return "Not Found";
            }
        }

        /// <summary>"Authorized" when the account subscribes to the product, else "Denied".</summary>
        [WebMethod]
        public string ValidateProduct(string ccustacct, string cprogram)
        {
            lock (gate)
            {
                foreach (DataRow row in Find(Load(), "subscription", "acct", ccustacct))
                {
                    if (row["product"] + "" == cprogram)
                        return "Authorized";
                }
                return "Denied";
            }
        }

        // ---- 022 VisionUpdate ----

        /// <summary>The updater's latest version.</summary>
        [WebMethod]
        public string getversion()
        {
            lock (gate)
            {
                DataRow[] rows = Find(Load(), "setting", "name", "updater");
                return rows.Length > 0 ? rows[0]["value"] + "" : "0.0.0.0";
            }
        }

        [WebMethod]
        public string ValidateCustomer(string account)
        {
            lock (gate)
            {
                return Customer(Load(), account) != null ? "Found" : "Not Found";
            }
        }

        [WebMethod]
        public string ValidatePassword(string account, string password)
        {
            lock (gate)
            {
                DataRow customer = Customer(Load(), account);
                return customer != null && customer["password"] + "" == password ? "Authenticated" : "Invalid";
            }
        }

        [WebMethod]
        public string GetCurrentVer(string product)
        {
            lock (gate)
            {
                DataRow[] rows = Find(Load(), "product", "product", product);
                return rows.Length > 0 ? rows[0]["version"] + "" : "";
            }
        }

        /// <summary>The program file of a version ("1.2.4" is Exes/124.exe) or of a named program ("vlauncher").</summary>
        private static string ExeFile(string version)
        {
            return Path.Combine(SitePath("VConnect.Files", "../files"), "VisionUpdate/Exes/" + version.Replace(".", "") + ".exe");
        }

        /// <summary>Makes the patch from one version's program to another's under VisionUpdate/patches; "" on failure.</summary>
        [WebMethod]
        public string createpatch(string fromVersion, string toVersion)
        {
            string name = fromVersion.Replace(".", "") + "_" + toVersion.Replace(".", "") + ".pat";
            string patches = Path.Combine(SitePath("VConnect.Files", "../files"), "VisionUpdate/patches");
            Directory.CreateDirectory(patches);
            string patch = Path.Combine(patches, name);
            if (!File.Exists(ExeFile(fromVersion)) || !File.Exists(ExeFile(toVersion)))
                return "";
            ProcessStartInfo psi = new ProcessStartInfo("xdelta3", "-e -f -s \"" + ExeFile(fromVersion) + "\" \"" + ExeFile(toVersion) + "\" \"" + patch + "\"");
            psi.UseShellExecute = false;
            using (Process p = Process.Start(psi))
            {
                p.WaitForExit();
                return p.ExitCode == 0 ? name : "";
            }
        }

        [WebMethod]
        public string GetFileSize(string version)
        {
            FileInfo file = new FileInfo(ExeFile(version));
            return file.Exists ? file.Length.ToString() : "";
        }

        [WebMethod]
        public string SetCurrentVer(string account, string product, string version)
        {
            lock (gate)
            {
                DataSet ds = Load();
                DataRow row = null;
                foreach (DataRow r in Find(ds, "installed", "acct", account))
                {
                    if (r["product"] + "" == product)
                        row = r;
                }
                if (row == null)
                    ds.Tables["installed"].Rows.Add(account, product, version);
                else
                    row["version"] = version;
                Save(ds);
                return "Updated";
            }
        }

        /// <summary>The modules the account subscribes to, as DataSet XML (table "product": module, description); "" for none.</summary>
        [WebMethod]
        public string getplist(string account)
        {
            lock (gate)
            {
                DataSet ds = Load();
                DataSet result = new DataSet("plist");
                AddTable(result, "product", "module", "description");
                foreach (DataRow sub in Find(ds, "subscription", "acct", account))
                {
                    DataRow[] files = Find(ds, "module", "module", sub["product"] + "");
                    if (files.Length > 0)
                        result.Tables["product"].Rows.Add(sub["product"], files[0]["description"]);
                }
                return result.Tables["product"].Rows.Count > 0 ? result.GetXml() : "";
            }
        }

        /// <summary>The files of a module as DataSet XML (table "file": filename, filefrom, fileto); "" for none.</summary>
        [WebMethod]
        public string getpfiles(string module)
        {
            lock (gate)
            {
                DataSet result = new DataSet("pfiles");
                AddTable(result, "file", "filename", "filefrom", "fileto");
                foreach (DataRow row in Find(Load(), "module", "module", module))
                    result.Tables["file"].Rows.Add(row["filename"], row["filefrom"], row["fileto"]);
                return result.Tables["file"].Rows.Count > 0 ? result.GetXml() : "";
            }
        }

        [WebMethod]
        public string notifysub(string account, string module)
        {
            lock (gate)
            {
                DataSet ds = Load();
                ds.Tables["notice"].Rows.Add(account, module, DateTime.Now.ToString("s"));
                Save(ds);
                return "Notified";
            }
        }
    }
}
