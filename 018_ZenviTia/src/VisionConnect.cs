/*
 * Exposes a COM-creatable object whose methods do three kinds of work. They forward calls to a
 * remote support web service, administer the local Windows machine, and read or post Twitter
 * status updates. Each web-service wrapper builds a new VConnect proxy, makes one call and returns
 * the service's answer unchanged. Local administration goes through the ADSI WinNT provider for
 * users and groups, WMI Win32_Share for shares, and the registry. The Twitter methods share the
 * public core field, and several methods report failure as returned message text instead of
 * throwing.
 */
using System;
using System.Collections;
using System.DirectoryServices;
using System.Runtime.InteropServices;
using RareEdge.Twitteroo;

namespace ZenviTia
{
    /// <summary>
    /// ProgId fixes the name COM clients use to create the object, and AutoDual exposes its public
    /// methods and fields through a dual interface; COM activation relies on the public
    /// parameterless constructor below.
    /// </summary>
    [ProgId("ZenviTia.VisionConnect")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class VisionConnect
    {
        /// <summary>
        /// Shared Twitter session: set_twitter_account reuses it if present, while
        /// get_twitter_updates and put_twitter_update replace it with a fresh instance on every
        /// call, discarding credentials set earlier.
        /// </summary>
        public TwitterooCore core;
        public VisionConnect()
        {

        }
        /// <summary>
        /// get_product_url returns the cURL pathname for a product from the support service.
        /// example: get_product_url("A0");
        /// </summary>
        /// <param name="cprod">ccProductKey</param>
        /// <returns>cURL pathname as returned by the service.</returns>
        public string get_product_url(string cprod)
        {
            // No exception handling here, so a failed service call surfaces to the COM caller as
            // an error rather than as returned text.
            global::VisionConnect.brisavel.com.VConnect oService = new global::VisionConnect.brisavel.com.VConnect();
            string sReturn = oService.geturl(cprod);
            return sReturn;
        }
        /// <summary>
        /// this test function confirms syntax of ProgramID
        /// </summary>
        /// <returns>Success</returns>
        public string test()
        {
            return "Success";
        }
        public string submitlicense()
        {
            string result = "";
            return result;
        }
        public bool errorprotection = true;
        public bool advancederrors = true;
        /// <summary>
        /// Binds to the local machine through WinNT, finds the group named administrators and
        /// invokes the ADSI members method; returns member names joined by commas, e.g. members A
        /// and B give "A,B" and an empty group gives "". Lookup failures propagate.
        /// </summary>
        public string GetUserList()
        {
            string result = "";
            int iCyc = 0;
            using (DirectoryEntry gp = new DirectoryEntry("WinNT://" + Environment.MachineName))
            using (DirectoryEntry gpm = gp.Children.Find("administrators", "group"))
            {
                object members = gpm.Invoke("members", null);
                foreach (object member in (IEnumerable)members)
                {
                    iCyc++;
                    // Each member is a raw COM object, so it is wrapped in a DirectoryEntry only
                    // to read its Name and disposed immediately.
                    using (DirectoryEntry memberEntry = new DirectoryEntry(member))
                    {
                        // The counter lets the first name go in without a leading comma.
                        if (iCyc == 1)
                        {
                            result = memberEntry.Name;
                        }
                        else
                        {
                            result = result + "," + memberEntry.Name;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Returns "" on success and error text on failure, so callers must test for an empty
        /// string rather than catch exceptions.
        /// </summary>
        public string CreateUserAccountOnLocalMachine(string login, string password, string fullName, string groupName)
        {   
            string result = "";
            try
            {
                DirectoryEntry hm;
                hm = new DirectoryEntry();
                // The ",computer" suffix binds to the computer object whose children are its local
                // accounts; the entry created on the line above is simply replaced.
                hm = new DirectoryEntry("WinNT://" + Environment.MachineName + ",computer");
                DirectoryEntries hms = hm.Children;

                DirectoryEntry newLocalUser = new DirectoryEntry();

                newLocalUser = hms.Add(login, "User");

                newLocalUser.Invoke("Put", new object[] { "Description", fullName });

                newLocalUser.Invoke("SetPassword", new object[] { password });

                // The account must be committed before the group step, because the group's Add
                // takes the new user's ADsPath and needs the account to exist.
                newLocalUser.CommitChanges();

                // An empty group name creates the user without adding any group membership.
                if (groupName != string.Empty)
                {
                    DirectoryEntry entry = hm;
                    DirectoryEntry newLocalGroup = entry.Children.Find(groupName, "group");
                    newLocalGroup.Invoke("Add", new object[] { newLocalUser.Path.ToString() });
                    newLocalGroup.CommitChanges();
                }
                result = "";
            }
            catch (Exception exp)
            {
                result = exp.Message + exp.Source + exp.Data;
            }
            return result;
        }
        /// <summary>
        /// Creates a disk share through WMI Win32_Share.Create; returns "" on success, otherwise
        /// the exception message.
        /// </summary>
        public string share_path(string cPath, string cShareName, string cDescription)
        {
            try
            {
                System.Management.ManagementClass mc = new System.Management.ManagementClass("Win32_Share");

                // Get the parameters for the method
                System.Management.ManagementBaseObject inParams = mc.GetMethodParameters("Create");

                // Fill in input parameters values
                inParams["Description"] = cDescription;

                inParams["Name"] = cShareName;

                inParams["Path"] = cPath;
                inParams["Type"] = 0x0;  // Disk Drive

                inParams["Access"] = null;

                System.Management.ManagementBaseObject outParams =
                    mc.InvokeMethod("Create", inParams, null);

                // Check to see if the method invocation was successful
                if ((uint)(outParams.Properties["ReturnValue"].Value) != 0)
                {
                    throw new Exception("Unable to share directory.");
                }
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }
        /// <summary>
        /// Creates a session with the given credentials only when none exists, then sets Username
        /// and Password in both cases; it always returns true.
        /// </summary>
        public bool set_twitter_account(string twitter_account, string twitter_password)
        {
            TwitterooCore localCore = core ?? new TwitterooCore(twitter_account, twitter_password);
            localCore.Username = twitter_account;
            localCore.Password = twitter_password;
            core = localCore;
            return true;
        }
        /// <summary>
        /// Writes the user timeline to a twitter.update file in the parent of the current working
        /// directory and also returns it as text, one "\n&lt;long time&gt; : &lt;text&gt;" entry
        /// per status, e.g. two statuses give "\n10:01:00 : a\n10:05:00 : b".
        /// </summary>
        public string get_twitter_updates(string twitter_account, string twitter_password)
        {
            string result = "";
            // The writer is opened before the try, creating or overwriting the file; finally
            // closes it, but with no catch any Twitter error propagates to the caller.
            System.IO.StreamWriter tw = new System.IO.StreamWriter(System.IO.Directory.GetParent(System.IO.Directory.GetCurrentDirectory()) + "/twitter.update");
            try
            {
                Users aus = null;
                core = new TwitterooCore(twitter_account, twitter_password);
                aus = core.GetTimeline(Timeline.UserTimeline);
                tw.WriteLine("ALVORIA Vision notes as found on Twitter @ " + DateTime.Now.ToShortDateString() + ".");
                foreach (User au in aus)
                {
                    // Each file entry is the author name and bracketed time, then a tab and
                    // newline before the status text.
                    tw.WriteLine("{0} [{1}]:\t\n{2}", au.Name, au.Status.CreatedAt.ToLongTimeString(), au.Status.Text);
                    result = result + "\n" + au.Status.CreatedAt.ToLongTimeString() + " : " + au.Status.Text;
                }
            }
            finally
            {
                tw.Close();
            }
            return result;
        }
        /// <summary>
        /// A success result always begins with "\n" followed by time and text, while a failure
        /// returns the bare exception message, which is how a caller can tell them apart.
        /// </summary>
        public string put_twitter_update(string twitter_account, string twitter_password, string twitter_message)
        {
            string result;
            try
            {
                result= "";
                User user = null;
                core = new TwitterooCore(twitter_account, twitter_password);
                user = core.ChangeStatus(twitter_message);
                result = result + "\n" + user.Status.CreatedAt.ToLongTimeString() + " : " + user.Status.Text;
                return result;
            }
            catch (Exception Ex)
            {
                return Ex.Message;
            }
        }
        /// <summary>
        /// Six-argument form that includes the company name; the five-argument overload below omits
        /// it and calls the service's matching overload.
        /// </summary>
        public string submit_request(String ccustacct, String cCompany, String cUser, String cAttention, String cSubject, String cDetail)
        {
            string returnValue;
            global::VisionConnect.brisavel.com.VConnect oService = new global::VisionConnect.brisavel.com.VConnect();
            returnValue = oService.submit_request(ccustacct, cCompany, cUser, cAttention, cSubject, cDetail);
            return returnValue;
        }
        /// <summary>
        /// Thin pass-through to the service; nothing is validated locally and service errors
        /// propagate.
        /// </summary>
        public string check_user(String custacct)
        {
            string returnValue = "";
            global::VisionConnect.brisavel.com.VConnect oService = new global::VisionConnect.brisavel.com.VConnect();
            returnValue = oService.Check_User(custacct);
            return returnValue;
        }
        public string register_user(String custacct, String cCustname, String cAddress1, String cCity, String cState, String cZip, String cContact, String cCountry, String cEmail, String cFax)
        {
            string returnValue = "";
            global::VisionConnect.brisavel.com.VConnect oService = new global::VisionConnect.brisavel.com.VConnect();
            returnValue = oService.Register_User(custacct, cCustname, cAddress1, cCity, cState, cZip, cContact, cCountry, cEmail, cFax);
            return returnValue;
        }
        public string submit_request(String ccustacct, String cUser, String cAttention, String cSubject, String cDetail)
        {
            string returnValue;
            global::VisionConnect.brisavel.com.VConnect oService = new global::VisionConnect.brisavel.com.VConnect();
            returnValue = oService.submit_request(ccustacct, cUser, cAttention, cSubject, cDetail);
            return returnValue;
        }

        /// <summary>
        /// Returns the service's boolean verdict; the overload below sends an empty note for
        /// callers without one.
        /// </summary>
        public bool submit_error(String ccustacct, Int32 nErrorNo, Int32 nLineno, String cProgram, String cVersion, String cUser, String cNote)
        {
            bool returnValue = false;
            global::VisionConnect.brisavel.com.VConnect oService = new global::VisionConnect.brisavel.com.VConnect();
            returnValue = oService.SubmitError(ccustacct, nErrorNo, nLineno, cProgram, cVersion, cUser, cNote);
            return returnValue;
        }
        public bool submit_error(String ccustacct, Int32 nErrorNo, Int32 nLineno, String cProgram, String cVersion, String cUser)
        {
            bool returnValue = false;
            global::VisionConnect.brisavel.com.VConnect oService = new global::VisionConnect.brisavel.com.VConnect();
            String cNote = "";
            returnValue = oService.SubmitError(ccustacct, nErrorNo, nLineno, cProgram, cVersion, cUser, cNote);
            return returnValue;
        }
        /// <summary>
        /// Passes the error identity (account, number, line, program, version) to the service and
        /// returns its text reply as is.
        /// </summary>
        public string check_error(String ccustacct, Int32 nErrorNo, Int32 nLineno, String cProgram, String cVersion)
        {
            string returnValue = "";
            global::VisionConnect.brisavel.com.VConnect oService = new global::VisionConnect.brisavel.com.VConnect();
            returnValue = oService.CheckError(ccustacct, nErrorNo, nLineno, cProgram, cVersion);
            return returnValue;
        }
        public string validateproduct(String ccustacct, String cprogram)
        {
            string cReturn;
            global::VisionConnect.brisavel.com.VConnect oService = new global::VisionConnect.brisavel.com.VConnect();
            cReturn = oService.ValidateProduct(ccustacct, cprogram);
            return cReturn;
        }

        /// <summary>
        /// Opens the HKLM key read-only and returns the password value's text, or "" when the key
        /// or the value is missing; the using applies only after a successful open.
        /// </summary>
        public string getregpass()
        {
            string cReturn= "";
            Microsoft.Win32.RegistryKey appKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Eltalio Corp\\Micro Updater");
            if (appKey != null)
                using (appKey)
                if (appKey.GetValue("password") != null)
                {
                    cReturn = appKey.GetValue("password").ToString();
                }
            return cReturn;
        }
        /// <summary>
        /// Same lookup as getregpass for the username value, with "" when the key or value is
        /// absent.
        /// </summary>
        public string getreguser()
        {
            string cReturn= "";
            Microsoft.Win32.RegistryKey appKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Eltalio Corp\\Micro Updater");
            if (appKey != null)
                using (appKey)
                if(appKey.GetValue("username")!=null)
                {
                    cReturn = appKey.GetValue("username").ToString();
                }
            return cReturn;
        }
        /// <summary>
        /// Does nothing in the default AppDomain, which cannot be unloaded; elsewhere it unloads
        /// the domain this code runs in, ending the calling thread, so nothing after this call
        /// runs.
        /// </summary>
        public void UnloadApp()
        {
            AppDomain domain = AppDomain.CurrentDomain;
            if (!domain.IsDefaultAppDomain())
                AppDomain.Unload(domain);
        }

    }
}
