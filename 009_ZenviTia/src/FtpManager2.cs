using System;
using System.Xml;
using System.ServiceProcess;

namespace ZenviTia
{
    [System.Runtime.InteropServices.ProgId("ZenviTia.FtpManager2")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class FtpManager2
    {
        public string ftpserver = "203.0.113.19";
        public FtpManager2()
        {
        }

        public string chkservice()
        {
            ServiceController sc = new ServiceController("FileZilla Server Ftp server", ftpserver);
            ServiceControllerStatus status  = sc.Status;
            return status.ToString();
           }
 
        public void stopserver()
        {
            ServiceController sc = new ServiceController("FileZilla Server Ftp server",ftpserver);
           sc.Stop();
        
        }
        public void startserver()
        {
            ServiceController sc = new ServiceController("FileZilla Server Ftp server",ftpserver);
            sc.Start();
        
        }

        public bool checkaccount(string accountname)
        {
            Boolean b = false;
            //Get server config file
            //Load the XML document in the object
            XmlDocument svr = new XmlDocument();
            svr.Load("\\\\" + ftpserver.Trim() + "\\FileZilla\\FileZilla Server.xml");

            //Get the Users Node
            XmlNode userroot = svr.GetElementsByTagName("Users")[0];
            XmlNodeList userlist = userroot.ChildNodes;
            foreach (XmlNode cn in userlist)
            {
                if (cn.Attributes.GetNamedItem("Name").Value == accountname)
                {
                    b = true;
                }


            }
            return b;

        }


        public void createaccount(string accountname,string password)
        {
            string homeBase = "\\\\203.0.113.35\\DataVault\\";
            string homeDir = homeBase + accountname;
            string fullBase = System.IO.Path.GetFullPath(homeBase);
            string fullHome = System.IO.Path.GetFullPath(homeDir);
            if (!fullHome.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase) || fullHome.Length <= fullBase.Length)
            {
                throw new ArgumentException("Account name does not resolve to a folder inside the storage share.", "accountname");
            }

            //Get server config file
            //Load the XML document in the object
            XmlDocument svr = new XmlDocument();
            svr.Load("\\\\" + ftpserver.Trim() + "\\FileZilla\\FileZilla Server.xml");
            XmlElement root = svr.DocumentElement;
            
            //Get the Users Node
            XmlNode userroot = svr.GetElementsByTagName("Users")[0];
            XmlNodeList userlist = userroot.ChildNodes;
            
            foreach (XmlNode cn in userlist)
            {
                            
                //Create new User node from test
                XmlNode newnode = svr.ImportNode(cn, true);
                if (newnode.Attributes.GetNamedItem("Name").Value == "test")
                    {
                            
                    //change values to fit new user
                    newnode.Attributes.GetNamedItem("Name").Value = accountname;
                    XmlNodeList cnodes = newnode.ChildNodes;
                    foreach (XmlNode chkNode in cnodes)
                    {
                        if (chkNode.Name == "Option" && chkNode.Attributes.GetNamedItem("Name").Value == "Pass")
                        {
                            //Password should be MD5 Hashed
                            chkNode.InnerText = getMd5Hash(password.Trim());
                        }
                        if (chkNode.Name == "Permissions")
                        {
                            foreach (XmlNode permissionNode in chkNode.ChildNodes)
                            {

                                permissionNode.Attributes.GetNamedItem("Dir").Value = homeDir; 
                
                            }
                        }

                    }

                            //add new user to Users XML
                    userroot.AppendChild(newnode);
                }

            }

            //Save the config file
            svr.Save("\\\\" + ftpserver.Trim() + "\\FileZilla\\FileZilla Server.xml");

        }

        public void deleteaccount(string accountname)
        {
            //Get server config file
            //Load the XML document in the object
            XmlDocument svr = new XmlDocument();
            svr.Load("\\\\" + ftpserver.Trim() + "\\FileZilla\\FileZilla Server.xml");
            //Get the Users Node
            XmlNode userroot = svr.GetElementsByTagName("Users")[0];
            XmlNodeList userlist = userroot.ChildNodes;
            foreach (XmlNode cn in userlist)
            {
                if (cn.Attributes.GetNamedItem("Name").Value == accountname)
                {
                    //remove the user
                    userroot.RemoveChild(cn);
                    //Save the config file
                    svr.Save("\\\\" + ftpserver.Trim() + "\\FileZilla\\FileZilla Server.xml");
                }
                

            }
        }

      
        private string HashString(string Value)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider md5Hasher = new System.Security.Cryptography.MD5CryptoServiceProvider();

            byte[] hashedBytes;
            
            
            hashedBytes = md5Hasher.ComputeHash(System.Text.Encoding.ASCII.GetBytes(Value));
            string strHex = "";
            for (int i = 0; i < hashedBytes.Length; i++)
            {
                strHex += hashedBytes[i].ToString("X2");
            }
            return strHex;
        }

        public string getMd5Hash(string input)
        {
            // Create a new instance of the MD5 object.
            System.Security.Cryptography.MD5 md5Hasher = System.Security.Cryptography.MD5.Create();

            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hasher.ComputeHash(System.Text.Encoding.Default.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();

        }
    }
}
