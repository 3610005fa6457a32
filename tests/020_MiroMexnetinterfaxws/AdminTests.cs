using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MiroMex.net.interfax.ws;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Serves the stand-in admin service (stubs/InterfaxAdmin) on a loopback port and points the proxy's URL
    /// setting (MiroMex.Properties.Settings, read by the Admin constructor) at it.
    /// </summary>
    public sealed class InterfaxAdminHostFixture : IDisposable
    {
        private readonly AsmxHost.Server server;

        public InterfaxAdminHostFixture()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            this.server = AsmxHost.Server.Serve(port, "Admin.asmx", typeof(InterfaxAdmin.AdminService));
            MiroMex.Properties.Settings.Default["MiroMex_net_interfax_ws_Admin"] = "http://127.0.0.1:" + port + "/Admin.asmx";
        }

        public void Dispose()
        {
            this.server.Dispose();
        }
    }

    public class AdminTests : IClassFixture<InterfaxAdminHostFixture>
    {
        private const string Primary = "primary", PrimaryPassword = "primary-pw";
        private readonly Admin admin = new Admin();

        [Fact]
        public void AuthenticateUser_AcceptsOnlyTheRightPassword()
        {
            Assert.True(this.admin.AuthenticateUser(Primary, PrimaryPassword));
            Assert.False(this.admin.AuthenticateUser(Primary, "wrong"));
        }

        [Fact]
        public void SetCCDetails_ThenGetCC_ShowsLastDigits_AndRefusesExpiredCard()
        {
            CreditCard cc = new CreditCard { Number = "4111 1111 1111 1234", ExpirationMonth = 12, ExpirationYear = DateTime.Now.Year + 2, OwnerName = "A Owner" };
            Assert.Equal(0, this.admin.SetCCDetails(Primary, PrimaryPassword, cc));
            CreditCardResult stored = this.admin.GetCC(Primary, PrimaryPassword);
            Assert.Equal("1234", stored.CreditCard.LastDigits);
            Assert.Null(stored.CreditCard.Number);

            cc.ExpirationYear = DateTime.Now.Year - 1;
            Assert.Equal(-4, this.admin.SetCCDetails(Primary, PrimaryPassword, cc));
        }

        [Fact]
        public void GetAccountPPCardsBalance_ReturnsBalanceThroughRef()
        {
            decimal balance = 0;
            Assert.Equal(0, this.admin.GetAccountPPCardsBalance(Primary, PrimaryPassword, ref balance));
            Assert.Equal(12.50m, balance);

            decimal untouched = 7;
            Assert.Equal(-1, this.admin.GetAccountPPCardsBalance(Primary, "wrong", ref untouched));
            Assert.Equal(7, untouched);
        }

        [Fact]
        public void GetAccountPPCardsBalanceAsync_CompletedEventCarriesResultAndBalance()
        {
            GetAccountPPCardsBalanceCompletedEventArgs completed = null;
            ManualResetEvent done = new ManualResetEvent(false);
            this.admin.GetAccountPPCardsBalanceCompleted += delegate (object sender, GetAccountPPCardsBalanceCompletedEventArgs e) { completed = e; done.Set(); };

            this.admin.GetAccountPPCardsBalanceAsync(Primary, PrimaryPassword, 0m, "state");
            Assert.True(done.WaitOne(30000));
            Assert.Equal(0, completed.Result);
            Assert.Equal(12.50m, completed.Balance);
            Assert.Equal("state", completed.UserState);
        }

        [Fact]
        public void CalculateOfficeCost_PricesEachNumberByLongestPrefix()
        {
            TotalCost cost = this.admin.CalculateOfficeCost(Primary, 2, "+1 212 5550100; +44 7700 900123");
            Assert.Equal("0", cost.ResultCode);
            Assert.Equal(new[] { "0.12", "0.50" }, cost.arrCostPerPhoneNumber.Select(c => c.Cost).ToArray());
            Assert.Equal(0.62m, cost.decTotalCost);
            Assert.Equal("-4", this.admin.CalculateOfficeCost(Primary, 2, "+99 123").ResultCode);
        }

        [Fact]
        public void OpenUser_ShowsInGetAccountUsers_AndCloseUserEndsSignIn()
        {
            User_General user = new User_General { Username = "clerk1", Password = "clerk-pw", TimeZone = "GMT" };
            Assert.Equal(0, this.admin.OpenUser(Primary, PrimaryPassword, user));
            Assert.Equal(-3, this.admin.OpenUser(Primary, PrimaryPassword, user));
            Assert.Contains(this.admin.GetAccountUsers(Primary, PrimaryPassword).Users, u => u.UserID == "clerk1" && !u.IsPrimary);
            Assert.True(this.admin.AuthenticateUser("clerk1", "clerk-pw"));

            Assert.Equal(0, this.admin.CloseUser(Primary, PrimaryPassword, "clerk1"));
            Assert.False(this.admin.AuthenticateUser("clerk1", "clerk-pw"));
            Assert.Equal(-1, this.admin.OpenUser("clerk1", "clerk-pw", new User_General { Username = "x", Password = "y" }));
        }

        [Fact]
        public void AddTxAccount_IsListedForTheUser()
        {
            Assert.Equal(0, this.admin.Add_Tx_Account(Primary, PrimaryPassword, Primary, "example.org", "sender"));
            Assert.Equal(-3, this.admin.Add_Tx_Account(Primary, PrimaryPassword, Primary, "example.org", "sender"));
            TXAccounts accounts = this.admin.GetUserTXAccounts(Primary, PrimaryPassword, Primary);
            Assert.Contains(accounts.Accounts, a => a.EmailUser == "sender" && a.Domain == "example.org");
            Assert.Equal(-2, this.admin.GetUserTXAccounts(Primary, PrimaryPassword, "nobody").ResultCode);
        }

        [Fact]
        public void AddRxService_IsReadBackThroughRefParameter()
        {
            Assert.Equal(0, this.admin.OpenUser(Primary, PrimaryPassword, new User_General { Username = "inbox1", Password = "inbox-pw" }));
            Assert.Equal(0, this.admin.AddRxService(Primary, PrimaryPassword, "inbox1", "GB", "20", "79460000", "a@example.org,b@example.org"));

            User_Rx rx = new User_Rx();
            Assert.Equal(0, this.admin.GetRxServiceProperties("inbox1", "inbox-pw", ref rx));
            Assert.Equal("442079460000", rx.PhoneNumber);
            Assert.Equal(new[] { "a@example.org", "b@example.org" }, rx.RxEmails.Select(e => e.EmailAddress).ToArray());
            Assert.Equal(-4, this.admin.AddRxService(Primary, PrimaryPassword, Primary, "ZZ", "1", "2", "c@example.org"));
        }

        [Fact]
        public void GetCountry_FindsKnownIsoCodeOnly()
        {
            CountryResult gb = this.admin.GetCountry("gb", "EN");
            Assert.Equal(0, gb.ResultCode);
            Assert.Equal("44", gb.Country.DialingCode);
            Assert.Equal(-2, this.admin.GetCountry("ZZ", "EN").ResultCode);
        }

        [Fact]
        public void GetDestinationPrices_ListsTheCountrysDestinations()
        {
            Destination_2[] prices = this.admin.GetDestinationPrices("EN", "GB");
            Assert.Equal(new[] { 0.08m, 0.25m }, prices.Select(p => p.PricePerPage).ToArray());
        }

        [Fact]
        public void SendContactRequest_NeedsEmailAndMessage()
        {
            Assert.Equal(0, this.admin.SendContactRequest("EN", new ContactRequest { Name = "A", Email = "a@example.org", Message = "Call me" }));
            Assert.Equal(-4, this.admin.SendContactRequest("EN", new ContactRequest { Name = "A", Message = "Call me" }));
        }
    }
}
