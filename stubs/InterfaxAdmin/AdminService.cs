// Stands in for the fax provider's admin web service (namespace http://interfax.net/Admin, document/literal,
// binding AdminSoap) that MiroMex.net.interfax.ws.Admin calls. Serve Admin.asmx with stubs/AsmxHost. It keeps one
// account (users, balance, card, sender accounts, inbound numbers), a country table and a price table in memory and
// implements one operation per job group of the proxy (two where one writes and one reads back); the other
// operations are not offered.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using MiroMex.net.interfax.ws;

namespace InterfaxAdmin
{
    /// <summary>
    /// The admin service. Known account: primary user "primary" with password "primary-pw", balance 12.50.
    /// Result codes: 0 done, -1 wrong user or password (or not the primary user), -2 not found, -3 already there,
    /// -4 invalid data.
    /// </summary>
    [WebService(Namespace = Ns)]
    [WebServiceBinding(Name = "AdminSoap", Namespace = Ns)]
    public class AdminService : WebService
    {
        private const string Ns = "http://interfax.net/Admin";
        private const int Done = 0, BadLogin = -1, NotFound = -2, Exists = -3, Invalid = -4;

        private class UserRec
        {
            public User_General General;
            public UserGeneralProps Props;
            public List<User_Tx_Account> TxAccounts = new List<User_Tx_Account>();
            public User_Rx Rx;
        }

        private static readonly object Gate = new object();
        private static readonly Dictionary<string, UserRec> Users = new Dictionary<string, UserRec>(StringComparer.OrdinalIgnoreCase);
        private static readonly List<ContactRequest> ContactRequests = new List<ContactRequest>();
        private static decimal balance = 12.50m;
        private static CreditCard card;

        /// <summary>ISO code, name, dialing code.</summary>
        private static readonly string[][] CountryTable = {
            new string[] { "US", "United States", "1" },
            new string[] { "GB", "United Kingdom", "44" },
            new string[] { "IL", "Israel", "972" } };

        /// <summary>Destination, country, dialing prefix, price per page (USD).</summary>
        private static readonly string[][] PriceTable = {
            new string[] { "United States", "US", "1", "0.06" },
            new string[] { "United Kingdom", "GB", "44", "0.08" },
            new string[] { "United Kingdom mobile", "GB", "447", "0.25" },
            new string[] { "Israel", "IL", "972", "0.10" } };

        static AdminService()
        {
            Users["primary"] = new UserRec
            {
                General = new User_General { Username = "primary", Password = "primary-pw", TimeZone = "GMT" },
                Props = new UserGeneralProps { UserID = "primary", AccountID = 1000, AccountType = "Business", IsPrimary = true, IsTx = true, TZName = "GMT", CountryID = "US" }
            };
        }

        private static UserRec Auth(string user, string password)
        {
            UserRec rec;
            if (user == null || !Users.TryGetValue(user, out rec) || rec.Props.IsClosed || rec.General.Password != password)
                return null;
            return rec;
        }

        private static UserRec Primary(string user, string password)
        {
            UserRec rec = Auth(user, password);
            return rec != null && rec.Props.IsPrimary ? rec : null;
        }

        private static string[] Country(string iso)
        {
            foreach (string[] row in CountryTable)
                if (string.Equals(row[0], iso, StringComparison.OrdinalIgnoreCase))
                    return row;
            return null;
        }

        /// <summary>Job group "authenticate users".</summary>
        [WebMethod]
        [SoapDocumentMethod(Ns + "/AuthenticateUser", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool AuthenticateUser(string UserID, string Password)
        {
            lock (Gate)
                return Auth(UserID, Password) != null;
        }

        /// <summary>Job group "account billing": stores the card of the account (primary user only).</summary>
        [WebMethod]
        [SoapDocumentMethod(Ns + "/SetCCDetails", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int SetCCDetails(string PrimaryUserID, string Password, CreditCard CC)
        {
            lock (Gate)
            {
                if (Primary(PrimaryUserID, Password) == null)
                    return BadLogin;
                string number = (CC.Number ?? "").Replace(" ", "");
                DateTime now = DateTime.Now;
                if (number.Length < 12 || !IsDigits(number) || CC.ExpirationMonth < 1 || CC.ExpirationMonth > 12
                    || CC.ExpirationYear * 12 + CC.ExpirationMonth < now.Year * 12 + now.Month)
                    return Invalid;
                card = CC;
                card.Number = number;
                return Done;
            }
        }

        private static bool IsDigits(string text)
        {
            foreach (char c in text)
                if (c < '0' || c > '9')
                    return false;
            return true;
        }

        /// <summary>Job group "account billing": the stored card, its number shown by the last four digits only.</summary>
        [WebMethod]
        [SoapDocumentMethod(Ns + "/GetCC", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public CreditCardResult GetCC(string UserID, string Password)
        {
            lock (Gate)
            {
                if (Primary(UserID, Password) == null)
                    return new CreditCardResult { ResultCode = BadLogin };
                if (card == null)
                    return new CreditCardResult { ResultCode = NotFound };
                return new CreditCardResult
                {
                    CreditCard = new CreditCard
                    {
                        LastDigits = card.Number.Substring(card.Number.Length - 4),
                        ExpirationYear = card.ExpirationYear,
                        ExpirationMonth = card.ExpirationMonth,
                        OwnerName = card.OwnerName,
                        CardType = card.CardType
                    },
                    ResultCode = Done
                };
            }
        }

        /// <summary>Job group "balance": the prepaid balance of the account, returned through the ref parameter.</summary>
        [WebMethod]
        [SoapDocumentMethod(Ns + "/GetAccountPPCardsBalance", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int GetAccountPPCardsBalance(string PrimaryUsername, string PrimaryPassword, ref decimal Balance)
        {
            lock (Gate)
            {
                if (Primary(PrimaryUsername, PrimaryPassword) == null)
                    return BadLogin;
                Balance = balance;
                return Done;
            }
        }

        private static string[] Price(string number)
        {
            string[] best = null;
            foreach (string[] row in PriceTable)
                if (number.StartsWith(row[2]) && (best == null || row[2].Length > best[2].Length))
                    best = row;
            return best;
        }

        /// <summary>
        /// Job group "cost reports": the cost of sending NumOfPages pages to each of the comma- or semicolon-separated
        /// numbers (international form), priced by the longest matching dialing prefix.
        /// </summary>
        [WebMethod]
        [SoapDocumentMethod(Ns + "/CalculateOfficeCost", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public TotalCost CalculateOfficeCost(string UserID, int NumOfPages, string PhoneNumbers)
        {
            List<CostPerPhoneNumber> costs = new List<CostPerPhoneNumber>();
            decimal total = 0;
            foreach (string raw in (PhoneNumbers ?? "").Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string number = raw.Trim().TrimStart('+').Replace("-", "").Replace(" ", "");
                string[] price = Price(number);
                if (price == null || NumOfPages < 1)
                    return new TotalCost { ResultCode = Invalid.ToString(), CurrencyType = "USD" };
                decimal cost = NumOfPages * decimal.Parse(price[3], CultureInfo.InvariantCulture);
                total += cost;
                costs.Add(new CostPerPhoneNumber { PhoneNumber = raw.Trim(), Cost = cost.ToString("0.00", CultureInfo.InvariantCulture) });
            }
            return new TotalCost { arrCostPerPhoneNumber = costs.ToArray(), decTotalCost = total, CurrencyType = "USD", ResultCode = Done.ToString() };
        }

        /// <summary>Job group "users": the users of the primary user's account.</summary>
        [WebMethod]
        [SoapDocumentMethod(Ns + "/GetAccountUsers", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public AccountUsers GetAccountUsers(string PrimaryUserID, string Password)
        {
            lock (Gate)
            {
                if (Primary(PrimaryUserID, Password) == null)
                    return new AccountUsers { Users = new UserGeneralProps[0], ResultCode = BadLogin };
                List<UserGeneralProps> list = new List<UserGeneralProps>();
                foreach (UserRec rec in Users.Values)
                    list.Add(rec.Props);
                return new AccountUsers { Users = list.ToArray(), ResultCode = Done };
            }
        }

        /// <summary>Job group "users": opens a new user in the account.</summary>
        [WebMethod]
        [SoapDocumentMethod(Ns + "/OpenUser", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int OpenUser(string PrimaryUsername, string PrimaryPassword, User_General NewUser)
        {
            lock (Gate)
            {
                UserRec primary = Primary(PrimaryUsername, PrimaryPassword);
                if (primary == null)
                    return BadLogin;
                if (NewUser == null || string.IsNullOrEmpty(NewUser.Username) || string.IsNullOrEmpty(NewUser.Password))
                    return Invalid;
                if (Users.ContainsKey(NewUser.Username))
                    return Exists;
                Users[NewUser.Username] = new UserRec
                {
                    General = NewUser,
                    Props = new UserGeneralProps { UserID = NewUser.Username, AccountID = primary.Props.AccountID, AccountType = primary.Props.AccountType, TZName = NewUser.TimeZone, CountryID = primary.Props.CountryID }
                };
                return Done;
            }
        }

        /// <summary>Job group "users": closes a user of the account; a closed user can no longer sign in.</summary>
        [WebMethod]
        [SoapDocumentMethod(Ns + "/CloseUser", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int CloseUser(string PrimaryUsername, string PrimaryPassword, string Username)
        {
            lock (Gate)
            {
                UserRec rec;
                if (Primary(PrimaryUsername, PrimaryPassword) == null)
                    return BadLogin;
                if (Username == null || !Users.TryGetValue(Username, out rec) || rec.Props.IsClosed)
                    return NotFound;
                if (rec.Props.IsPrimary)
                    return Invalid;
                rec.Props.IsClosed = true;
                return Done;
            }
        }

        /// <summary>Job group "outbound service": adds a sender address allowed to send faxes as RequestedUserID.</summary>
        [WebMethod]
        [SoapDocumentMethod(Ns + "/Add_Tx_Account", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int Add_Tx_Account(string UserID, string Password, string RequestedUserID, string Domain, string Email)
        {
            lock (Gate)
            {
                UserRec rec;
                if (Primary(UserID, Password) == null)
                    return BadLogin;
                if (RequestedUserID == null || !Users.TryGetValue(RequestedUserID, out rec))
                    return NotFound;
                if (string.IsNullOrEmpty(Domain) || string.IsNullOrEmpty(Email))
                    return Invalid;
                foreach (User_Tx_Account account in rec.TxAccounts)
                    if (string.Equals(account.EmailUser, Email, StringComparison.OrdinalIgnoreCase) && string.Equals(account.Domain, Domain, StringComparison.OrdinalIgnoreCase))
                        return Exists;
                rec.TxAccounts.Add(new User_Tx_Account { EmailUser = Email, Domain = Domain });
                return Done;
            }
        }

        /// <summary>Job group "outbound service": the sender addresses of RequestedUserID.</summary>
        [WebMethod]
        [SoapDocumentMethod(Ns + "/GetUserTXAccounts", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public TXAccounts GetUserTXAccounts(string UserID, string Password, string RequestedUserID)
        {
            lock (Gate)
            {
                UserRec rec;
                if (Primary(UserID, Password) == null)
                    return new TXAccounts { ResultCode = BadLogin };
                if (RequestedUserID == null || !Users.TryGetValue(RequestedUserID, out rec))
                    return new TXAccounts { ResultCode = NotFound };
                return new TXAccounts { Accounts = rec.TxAccounts.ToArray(), ResultCode = Done };
            }
        }

        /// <summary>Job group "inbound service": gives Username an inbound number that mails to the comma-separated Emails.</summary>
        [WebMethod]
        [SoapDocumentMethod(Ns + "/AddRxService", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int AddRxService(string PrimaryUsername, string PrimaryPassword, string Username, string CountryISOCode, string Prefix, string LocalNumber, string Emails)
        {
            lock (Gate)
            {
                UserRec rec;
                if (Primary(PrimaryUsername, PrimaryPassword) == null)
                    return BadLogin;
                if (Username == null || !Users.TryGetValue(Username, out rec))
                    return NotFound;
                if (rec.Rx != null)
                    return Exists;
                string[] country = Country(CountryISOCode);
                if (country == null || string.IsNullOrEmpty(LocalNumber) || string.IsNullOrEmpty(Emails))
                    return Invalid;
                List<User_Rx_Email> emails = new List<User_Rx_Email>();
                foreach (string email in Emails.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                    emails.Add(new User_Rx_Email { Username = Username, EmailAddress = email.Trim(), AttachmentFormat = "PDF" });
                rec.Rx = new User_Rx
                {
                    Username = Username,
                    PhoneNumber = country[2] + Prefix + LocalNumber,
                    FormattedPhoneNumber = "+" + country[2] + " " + Prefix + " " + LocalNumber,
                    AttachmentFormat = "PDF",
                    Emails = Emails,
                    TimeZone = rec.General.TimeZone,
                    RxEmails = emails.ToArray()
                };
                rec.Props.IsRx = true;
                return Done;
            }
        }

        /// <summary>Job group "inbound service": the inbound service of the signed-in user, returned through U_rx.</summary>
        [WebMethod]
        [SoapDocumentMethod(Ns + "/GetRxServiceProperties", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int GetRxServiceProperties(string Username, string Password, ref User_Rx U_rx)
        {
            lock (Gate)
            {
                UserRec rec = Auth(Username, Password);
                if (rec == null)
                    return BadLogin;
                if (rec.Rx == null)
                    return NotFound;
                U_rx = rec.Rx;
                return Done;
            }
        }

        /// <summary>Job group "reference data": one country by its ISO code.</summary>
        [WebMethod]
        [SoapDocumentMethod(Ns + "/GetCountry", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public CountryResult GetCountry(string CountryISOCode, string Language)
        {
            string[] row = Country(CountryISOCode);
            if (row == null)
                return new CountryResult { ResultCode = NotFound };
            return new CountryResult { Country = new Country { CountryISOCode = row[0], Name = row[1], DialingCode = row[2] }, ResultCode = Done };
        }

        /// <summary>Job group "prices": the outbound price per page of each destination of a country.</summary>
        [WebMethod]
        [SoapDocumentMethod(Ns + "/GetDestinationPrices", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArrayItem(IsNullable = false)]
        public Destination_2[] GetDestinationPrices(string Language, string Country)
        {
            List<Destination_2> list = new List<Destination_2>();
            foreach (string[] row in PriceTable)
                if (string.Equals(row[1], Country, StringComparison.OrdinalIgnoreCase))
                    list.Add(new Destination_2 { Destination = row[0], Prefix = row[2], Currency = "USD", PricePerPage = decimal.Parse(row[3], CultureInfo.InvariantCulture) });
            return list.ToArray();
        }

        /// <summary>Job group "contact request": keeps the request; it needs an e-mail address and a message.</summary>
        [WebMethod]
        [SoapDocumentMethod(Ns + "/SendContactRequest", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int SendContactRequest(string Language, ContactRequest Details)
        {
            lock (Gate)
            {
                if (Details == null || string.IsNullOrEmpty(Details.Email) || Details.Email.IndexOf('@') < 1 || string.IsNullOrEmpty(Details.Message))
                    return Invalid;
                ContactRequests.Add(Details);
                return Done;
            }
        }
    }
}
