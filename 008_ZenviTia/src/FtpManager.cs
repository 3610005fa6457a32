/*
 * Manages a FileZilla FTP server on a remote machine for COM callers. The service methods query,
 * stop or start its Windows service on the host named by ftpserver. The account methods load the
 * server's XML config over a UNC share on that same host, edit the Users element, and save it back
 * in place. New accounts are cloned from an existing user named "test". The only shared state is
 * ftpserver, which every method reads at call time.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Security.Cryptography;
using System.Xml;
using System.IO;

namespace ZenviTia
{
    /// <summary>
    /// AutoDual gives COM clients a dual class interface, so the public methods and the ftpserver
    /// field are reachable both early- and late-bound.
    /// </summary>
    [ProgId("ZenviTia.FtpManager")]
	  [ClassInterface(ClassInterfaceType.AutoDual)]

	public class FtpManager
	{
    public string ftpserver = "203.0.113.19";

    public FtpManager()
		{
    }
    /// <summary>
    /// Returns the enum name, for example "Running" or "Stopped".
    /// </summary>
    public string chkservice()
    {
        ServiceController service = new ServiceController("FileZilla Server Ftp server",ftpserver);
        ServiceControllerStatus ftpStatus = service.Status;
        return ftpStatus.ToString();
    }
		public void stopserver()
		{
			  ServiceController service = new ServiceController("FileZilla Server Ftp server",ftpserver);
      // Stop only requests the change, so an immediate chkservice may still report StopPending.
      service.Stop();
		}
		public void startserver()
		{
          	ServiceController service = new ServiceController("FileZilla Server Ftp server",ftpserver);
      service.Start();
		}
   public bool checkaccount(string accountname)
   {
       bool check = false;
       XmlDocument doc = new XmlDocument();
       doc.Load(@"\\" + ftpserver.Trim() + @"\FileZilla\FileZilla Server.xml");       
       XmlNode rootNode = doc.GetElementsByTagName("Users")[0];
       XmlNodeList users = rootNode.ChildNodes;
       foreach (XmlNode account in users)
       {
           // The match is exact and case-sensitive; the loop keeps going after a hit and returns
           // true if any user matches.
           if (account.Attributes.GetNamedItem("Name").Value == accountname)
           {
               check = true;
           }
       }
       return check;
   }
		public void createaccount(string accountname, string password)
		{
       // Validation runs before loading, so a rejected name leaves the config untouched.
       EnsureSingleFolderName(accountname);
       XmlDocument doc = new XmlDocument();
       doc.Load(@"\\" + ftpserver.Trim() + @"\FileZilla\FileZilla Server.xml");
       XmlNode root = doc.DocumentElement;
       XmlNode rootNode = doc.GetElementsByTagName("Users")[0];
       XmlNodeList users = rootNode.ChildNodes;
       foreach (XmlNode account in users)
       {
           // Importing a node into its own document yields a deep copy, so the "test" template
           // stays and only the copy is edited.
           XmlNode node = doc.ImportNode(account, true);
           if (node.Attributes.GetNamedItem("Name").Value == "test")
           {
               node.Attributes.GetNamedItem("Name").Value = accountname;
               XmlNodeList childnodes = node.ChildNodes;
               foreach (XmlNode n in childnodes)
               {
                   if (n.Name == "Option")
                   {
                       if (n.Attributes.GetNamedItem("Name").Value == "Pass")
                       {
                           // The password is trimmed first, so surrounding spaces are not part of
                           // it, and it is stored as lowercase hex MD5.
                           n.InnerText = getMd5Hash(password.Trim());
                       }
                   }
                   if (n.Name == "Permissions")
                   {
                       foreach (XmlNode directorysetting in n.ChildNodes)
                       {
                           // Every permission entry gets the same per-account folder, whatever its
                           // previous Dir was.
                           directorysetting.Attributes.GetNamedItem("Dir").Value = @"\\203.0.113.35\DataVault\" + accountname;
                       }
                   }
               }
               rootNode.AppendChild(node);
           }

       }
       doc.Save(@"\\" + ftpserver.Trim() + @"\FileZilla\FileZilla Server.xml");
		}

    public void deleteaccount(string accountname)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(@"\\" + ftpserver.Trim() + @"\FileZilla\FileZilla Server.xml");
        XmlNode rootNode = doc.GetElementsByTagName("Users")[0];
        XmlNodeList users = rootNode.ChildNodes;
        foreach (XmlNode account in users)
        {
            if (account.Attributes.GetNamedItem("Name").Value == accountname)
            {
                rootNode.RemoveChild(account);
                doc.Save(@"\\" + ftpserver.Trim() + @"\FileZilla\FileZilla Server.xml");
            }
        }
    }
    private static void EnsureSingleFolderName(string accountname)
    {
        // GetFileName keeps only the part after the last separator, so "a\b" gives "b" and is
        // rejected; "." and ".." pass that test and are checked explicitly.
        if (string.IsNullOrEmpty(accountname) || accountname == "." || accountname == ".."
            || Path.GetFileName(accountname) != accountname)
        {
            throw new ArgumentException("Account name must be a single folder name.", "accountname");
        }
    }
    private string HashString(string Value)
    {
        MD5CryptoServiceProvider x = new MD5CryptoServiceProvider();
        // ASCII turns non-ASCII characters into '?', and the hex here is uppercase, so this result
        // differs from getMd5Hash for the same input.
        byte[] data = System.Text.Encoding.ASCII.GetBytes(Value);
        data = x.ComputeHash(data);
        string ret = "";
        for (int i = 0; i < data.Length; i++)
            ret += data[i].ToString("X2");
        return ret;
    }
    /// <summary>
    /// Produces 32 lowercase hex characters from the 16-byte digest of the input encoded with
    /// Encoding.Default.
    /// </summary>
    public string getMd5Hash(string input)
    {
        MD5 md5Hash = MD5.Create();
        byte[] data = md5Hash.ComputeHash(System.Text.Encoding.Default.GetBytes(input));
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < data.Length; i++)
        {
            sb.Append(data[i].ToString("x2"));
        }
        return sb.ToString();
    }
	}
}
