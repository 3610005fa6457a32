using System;
using System.IO;
using System.Xml;
using Xunit;

namespace Tests
{
    /// <summary>
    /// FtpManager2 against a local share: `\\localhost\..\<folder>\FileZilla\FileZilla Server.xml` is the folder's file
    /// both when XmlDocument.Load reads it as a file URI (host localhost) and when Save writes it under MONO_IOMAP=all.
    /// </summary>
    public class FtpManager2Tests : IDisposable
    {
        private readonly string share = Path.Combine(Path.GetTempPath(), "filezilla-" + Guid.NewGuid().ToString("N"));
        private readonly ZenviTia.FtpManager2 manager = new ZenviTia.FtpManager2();

        public FtpManager2Tests()
        {
            Directory.CreateDirectory(Path.Combine(share, "FileZilla"));
            File.WriteAllText(ConfigFile,
                "<FileZillaServer><Users><User Name=\"test\"><Option Name=\"Pass\">x</Option>"
                + "<Permissions><Permission Dir=\"C:\\ftp\"><Option Name=\"FileRead\">1</Option></Permission></Permissions>"
                + "</User></Users></FileZillaServer>");
            manager.ftpserver = "localhost/.." + share;
        }

        private string ConfigFile
        {
            get { return Path.Combine(share, "FileZilla", "FileZilla Server.xml"); }
        }

        public void Dispose()
        {
            Directory.Delete(share, true);
        }

        [Fact]
        public void CreateCheckDelete()
        {
            manager.createaccount("alice", " s3cret ");
            Assert.True(manager.checkaccount("alice"));

            XmlDocument doc = new XmlDocument();
            doc.Load(ConfigFile);
            XmlNode user = doc.SelectSingleNode("//User[@Name='alice']");
            // MD5 of "s3cret", the trimmed password.
            Assert.Equal("33e1b232a4e6fa0028a6670753749a17", user.SelectSingleNode("Option[@Name='Pass']").InnerText);
            Assert.Equal(@"\\203.0.113.35\DataVault\alice", user.SelectSingleNode("Permissions/Permission/@Dir").Value);

            manager.deleteaccount("alice");
            Assert.False(manager.checkaccount("alice"));
            Assert.True(manager.checkaccount("test"));
        }

        [Fact]
        public void CreateRefusesFolderOutsideTheStorageShare()
        {
            Assert.Throws<ArgumentException>(() => manager.createaccount(@"..\Other", "pw"));
            Assert.False(manager.checkaccount(@"..\Other"));
        }
    }
}
