using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;
using ZenleMex.com.brisavel;

namespace Tests
{
    /// <summary>Serves the stand-in CRM service (stubs/SugarCrm) on a loopback port for the proxy tests.</summary>
    public sealed class SugarCrmHostFixture : IDisposable
    {
        public readonly string Url;
        private readonly AsmxHost.Server server;

        public SugarCrmHostFixture()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            this.server = AsmxHost.Server.Serve(port, "soap.asmx", typeof(SugarCrm.SugarSoapService));
            this.Url = "http://127.0.0.1:" + port + "/soap.asmx";
        }

        public void Dispose()
        {
            this.server.Dispose();
        }
    }

    public class SugarSoapTests : IClassFixture<SugarCrmHostFixture>
    {
        private readonly sugarsoap crm;

        public SugarSoapTests(SugarCrmHostFixture host)
        {
            this.crm = new sugarsoap();
            this.crm.Url = host.Url;
        }

        private string Login()
        {
            set_entry_result result = this.crm.login(new user_auth { user_name = "admin", password = "secret", version = "1" }, "tests");
            Assert.Equal("0", result.error.number);
            return result.id;
        }

        private static string Value(entry_value entry, string name)
        {
            foreach (name_value pair in entry.name_value_list)
                if (pair.name == name)
                    return pair.value;
            return null;
        }

        [Fact]
        public void Login_BadPassword_ReturnsInvalidLogin_AndLogoutEndsSession()
        {
            set_entry_result bad = this.crm.login(new user_auth { user_name = "admin", password = "wrong" }, "tests");
            Assert.Equal("-1", bad.id);
            Assert.Equal("10", bad.error.number);

            string session = Login();
            Assert.Equal("0", this.crm.logout(session).number);
            Assert.Equal("11", this.crm.get_available_modules(session).error.number);
        }

        [Fact]
        public void BeginEndLogin_ReturnsSession()
        {
            IAsyncResult pending = this.crm.Beginlogin(new user_auth { user_name = "admin", password = "secret" }, "tests", null, null);
            set_entry_result result = this.crm.Endlogin(pending);
            Assert.Equal("0", result.error.number);
            Assert.Contains("Contacts", this.crm.get_available_modules(result.id).modules);
        }

        [Fact]
        public void GetServerTime_IsServersClock()
        {
            DateTime time = DateTime.ParseExact(this.crm.get_server_time(), "yyyy-MM-dd HH:mm:ss", null);
            Assert.True(Math.Abs((time - DateTime.Now).TotalMinutes) < 1);
        }

        [Fact]
        public void SetEntry_ThenGetEntryList_FindsAndUpdatesRecord()
        {
            string session = Login();
            string id = this.crm.set_entry(session, "Accounts", new name_value[] { new name_value { name = "name", value = "Acme O'Neil" } }).id;
            this.crm.set_entry(session, "Accounts", new name_value[] { new name_value { name = "id", value = id }, new name_value { name = "phone", value = "555" } });

            get_entry_list_result list = this.crm.get_entry_list(session, "Accounts", "accounts.name = 'Acme O''Neil'", "", 0, new string[] { "name", "phone" }, 10, 0);
            Assert.Equal(1, list.result_count);
            Assert.Equal(id, list.entry_list[0].id);
            Assert.Equal("555", Value(list.entry_list[0], "phone"));
            Assert.Equal("20", this.crm.get_entry_list(session, "Nothing", "", "", 0, null, 10, 0).error.number);
        }

        [Fact]
        public void SetRelationship_IsReadBackFromBothSides()
        {
            string session = Login();
            string account = this.crm.set_entry(session, "Accounts", new name_value[] { new name_value { name = "name", value = "Rel Co" } }).id;
            string contact = this.crm.set_entry(session, "Contacts", new name_value[] { new name_value { name = "last_name", value = "Rel" } }).id;

            Assert.Equal("0", this.crm.set_relationship(session, new set_relationship_value { module1 = "Accounts", module1_id = account, module2 = "Contacts", module2_id = contact }).number);
            Assert.Equal(contact, this.crm.get_relationships(session, "Accounts", account, "Contacts", "", 0).ids[0].id);
            Assert.Equal(account, this.crm.get_relationships(session, "Contacts", contact, "Accounts", "", 0).ids[0].id);
            Assert.Equal("20", this.crm.set_relationship(session, new set_relationship_value { module1 = "Accounts", module1_id = account, module2 = "Contacts", module2_id = "missing" }).number);
        }

        [Fact]
        public void NoteAttachment_IsStoredAndReadBack()
        {
            string session = Login();
            string file = Convert.ToBase64String(Encoding.UTF8.GetBytes("attached text"));
            string id = this.crm.set_note_attachment(session, new note_attachment { filename = "a.txt", file = file }).id;

            return_note_attachment back = this.crm.get_note_attachment(session, id);
            Assert.Equal("a.txt", back.note_attachment.filename);
            Assert.Equal(file, back.note_attachment.file);
            Assert.Equal("20", this.crm.get_note_attachment(session, "missing").error.number);
        }

        [Fact]
        public void SetCampaignMerge_LogsEachTarget()
        {
            string session = Login();
            string campaign = Guid.NewGuid().ToString();
            Assert.Equal("0", this.crm.set_campaign_merge(session, new string[] { "t1", "t2" }, campaign).number);
            Assert.Equal(2, this.crm.get_entry_list(session, "CampaignLog", "campaign_id = '" + campaign + "'", "", 0, null, 10, 0).result_count);
            Assert.Equal("60", this.crm.set_campaign_merge(session, new string[0], campaign).number);
        }

        [Fact]
        public void GetModifiedEntries_EncodesSelectedFields()
        {
            string session = Login();
            string id = this.crm.set_entry(session, "Leads", new name_value[] { new name_value { name = "last_name", value = "Synced" } }).id;
            string xml = Encoding.UTF8.GetString(Convert.FromBase64String(this.crm.get_modified_entries(session, "Leads", new string[] { id }, new string[] { "last_name" }).result));
            Assert.Equal("<items><item><last_name>Synced</last_name></item></items>", xml);
        }

        [Fact]
        public void ContactByEmail_ChecksCredentialsOnEachCall()
        {
            string session = Login();
            string id = this.crm.set_entry(session, "Contacts", new name_value[] { new name_value { name = "email1", value = "ann@example.org" }, new name_value { name = "last_name", value = "Ann" } }).id;

            contact_detail[] found = this.crm.contact_by_email("admin", "secret", "ann@example.org");
            Assert.Equal(id, Assert.Single(found).id);
            Assert.Empty(this.crm.contact_by_email("admin", "wrong", "ann@example.org"));
        }
    }
}
