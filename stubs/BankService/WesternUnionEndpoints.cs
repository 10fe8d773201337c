// Stand-in for the bank's online service and the money transfer network behind it (stubs/BankService):
// membership cards, destinations, quotes (fee and exchange rate from the data file), sending from an
// account (after the user confirms who they are again) and receiving a transfer into an account.
using System;
using System.Collections.Generic;
using System.Linq;
using Bank.Online.Accounts;
using Bank.Online.Contacts;
using Bank.Online.Geography;
using Bank.Online.WesternUnion;
using Enterprise.ServiceModel;
using Microsoft.AspNetCore.Builder;

namespace BankService
{
    public static class WesternUnionEndpoints
    {
        /// <summary>How long a confirmed identity allows sending.</summary>
        public static readonly TimeSpan TrustLifetime = TimeSpan.FromMinutes(10);

        public static void Map(WebApplication app)
        {
            app.Api<WesternUnionNonceResponse>("POST", "western_union/nonce", Nonce);
            app.Api<WesternUnionProfileResponse>("POST", "western_union/profile", Profile);
            app.Api<WesternUnionSearchResponse>("GET", "western_union", Search);
            app.Api<MoneyTransferResponse>("POST", "western_union", Get);
            app.Api<DestinationRegionResponse>("POST", "western_union/region", Region);
            app.Api<DestinationRegionResponse>("POST", "western_union/places", Places);
            app.Api<SendMoneyTransferResponse>("POST", "western_union/send", Quote);
            app.Api<SendMoneyTransferResponse>("PUT", "western_union/send", Quote);
            app.Api<SendMoneyTransferResponse>("POST", "western_union/send/validate", Validate);
            app.Api<CompleteSendMoneyTransferResponse>("POST", "western_union/send/commit", Commit);
            app.Api<ReceiveMoneyTransferResponse>("PUT", "western_union/receive", ReceiveValidate);
            app.Api<CompleteReceiveMoneyTransferResponse>("POST", "western_union/receive/commit", ReceiveCommit);
            // One route for reading a card, listing cards and adding one, told apart by the request.
            app.Api("POST", "western_union/membership",
                    c => IsAdd(c) ? typeof(VerifyMembershipResponse) : typeof(CardMembershipResponse),
                    c => IsAdd(c) ? AddMembership(c) : (IAck)GetMembership(c));
            app.Api<RemoveMembershipResponse>("DELETE", "western_union/membership", RemoveMembership);
        }

        private static WesternUnionRecord Network(Call c) => c.Bank.WesternUnion;

        private static string NewNonce(Call c) => TransferEndpoints.Nonce(c, "western_union");

        private static WesternUnionNonceResponse Nonce(Call c) => Contract.Fill(new WesternUnionNonceResponse(), new { Nonce = NewNonce(c) });

        private static DestinationRegion ToRegion(WuCountry r, string type) =>
            Contract.New<DestinationRegion>(new
            {
                r.Id,
                r.Name,
                Type = type,
                Codes = Contract.New<RegionCodes>(new { ISO = r.Id.Substring(r.Id.LastIndexOf('-') + 1) }),
                EnglishName = r.Name,
                LocalName = r.Name,
                RequiresSubregion = r.Regions.Count > 0,
                RequiresPlace = r.Places.Count > 0,
                SupportsCurrencyFixation = true,
            });

        private static CardMembership ToCard(WuMembership m) =>
            Contract.New<CardMembership>(new { Nonce = m.Number, Oid = m.Number, m.Number, m.GivenName, m.Surname, PointsEarned = (decimal?)m.Points });

        private static BankAccountReferenceCollection Accounts(Call c)
        {
            var list = new BankAccountReferenceCollection();
            list.AddRange(c.User.Accounts.Select(a => Mapping.Reference(c.Bank, c.User, a)));
            return list;
        }

        private static IEnumerable<WuMembership> Cards(Call c) =>
            Network(c).Memberships.Where(m => m.Owner == c.User.Username && m.Linked);

        private static WesternUnionProfileResponse Profile(Call c)
        {
            var countries = new DestinationRegionCollection();
            countries.AddRange(Network(c).Countries.Select(x => ToRegion(x, "country")));
            var cards = new CardMembershipCollection();
            cards.AddRange(Cards(c).Select(ToCard));
            var nonce = NewNonce(c);
            return Contract.Fill(new WesternUnionProfileResponse(), new
            {
                Nonce = nonce,
                Profile = Contract.New<WesternUnionProfile>(new { Nonce = nonce, MissingInformation = false, SystemProtection = AccountEndpoints.Open() }),
                Countries = countries,
                ContactInformation = Contacts(c),
                ReceiveAccounts = Accounts(c),
                SendAccounts = Accounts(c),
                Memberships = cards,
                Receivers = Receivers(c),
            });
        }

        /// <summary>The sender's phones and postal addresses on file, which the network asks of a sender.</summary>
        private static WesternUnionContactInformation Contacts(Call c)
        {
            var phones = new ContactInformationCollection();
            phones.AddRange(c.User.Phones.Select((p, i) => Contract.New<ContactInformation>(new
            {
                Id = p.Id.ToString(),
                Ordinal = i,
                IsEnabled = true,
                Tag = p.Kind,
                Contact = Contract.New<PhoneNumber>(new
                {
                    Id = p.Id.ToString(),
                    p.Number,
                    Country = Contract.New<CountryCallingCode>(new { Digits = p.Country ?? "1", Code = "US", Name = "United States" }),
                    LineType = Contract.Named<PhoneLineType>(p.Kind, "Mobile"),
                    UsageType = Contract.Named<ContactUsageType>(p.Usage, "Personal"),
                }),
            })));
            var addresses = new ContactInformationCollection();
            addresses.AddRange(c.User.Addresses.Select((a, i) => Contract.New<ContactInformation>(new
            {
                Id = a.Id.ToString(),
                Ordinal = i,
                IsEnabled = true,
                a.Tag,
                Contact = Contract.New<DomesticAddress>(new
                {
                    Id = a.Id.ToString(),
                    FormattedAddress = $"{a.Street}, {a.City}, {a.State} {a.Zip}",
                    a.Street,
                    a.City,
                    a.State,
                    PostalCode = a.Zip,
                    Country = "US",
                }),
            })));
            return Contract.New<WesternUnionContactInformation>(new { Addresses = addresses, Phones = phones });
        }

        /// <summary>
        /// The people the user has sent money to: those sent with a membership card belong to that card's
        /// list (the membership answers carry them), the others to the profile's.
        /// </summary>
        private static PersonCollection Receivers(Call c, string card = null)
        {
            var people = new PersonCollection();
            people.AddRange(c.User.WuTransfers.Where(t => t.Direction == "send" && t.Status == "Complete" && t.Membership == card)
                .GroupBy(t => (t.GivenName, t.Surname, t.Country)).Select(g => Person(c, g.Last())));
            return people;
        }

        private static Person Person(Call c, WuTransferRecord t)
        {
            var country = Network(c).Countries.FirstOrDefault(x => x.Id == t.Country);
            var region = country?.Regions.FirstOrDefault(x => x.Id == t.Region);
            var place = region?.Places.FirstOrDefault(x => x.Id == t.Place);
            var surname = new SurnameCollection();
            surname.Add(t.Surname);
            return Contract.New<Person>(new
            {
                Oid = $"{t.GivenName}-{t.Surname}-{t.Country}".ToUpperInvariant(),
                Country = country == null ? null : ToRegion(country, "country"),
                Region = region == null ? null : ToRegion(region, "region"),
                Place = place == null ? null : Contract.New<DestinationPlace>(new { place.Id, place.Name, Type = "city" }),
                t.GivenName,
                Surname = surname,
                t.Membership,
            });
        }

        private static CurrencyDetail Currency(WuCountry country) =>
            Contract.New<CurrencyDetail>(new { Code = country.Currency, Name = country.CurrencyName, UnitScale = 2, MinimumAmount = 1m, MaximumAmount = 1000000m });

        private static SendMoneyTransfer ToSend(Call c, WuTransferRecord t)
        {
            var country = Network(c).Countries.First(x => x.Id == t.Country);
            var account = c.User.FindAccount(t.Account);
            var card = Network(c).Memberships.FirstOrDefault(m => m.Number == t.Membership);
            var phone = c.User.Phones.FirstOrDefault(p => p.Id.ToString() == t.Phone);
            return Contract.New<SendMoneyTransfer>(new
            {
                Id = t.Id.ToString(),
                Status = Enum.Parse<MoneyTransferStatus>(t.Status),
                Completed = t.Completed ?? t.Created,
                MTCN = t.Mtcn,
                Sender = Contract.New<User>(new
                {
                    GivenName = c.User.FirstName,
                    Surname = c.User.LastName,
                    ContactPhone = phone == null ? null : Contract.New<PhoneNumber>(new { Id = phone.Id.ToString(), phone.Number }),
                    Address = Postal(c.User.Addresses.FirstOrDefault(a => a.Id.ToString() == t.Address)),
                }),
                Receiver = Person(c, t),
                Account = account == null ? null : Mapping.Reference(c.Bank, c.User, account),
                Membership = card == null ? null : ToCard(card),
                PointsEarned = card == null ? null : (decimal?)Math.Floor(t.Amount / 10),
                Currency = Currency(country),
                Amount = (decimal?)t.Amount,
                AmountCurrency = CurrencySource.Origination,
                ServiceOffering = Offering(t),
                QuestionAvailability = (QuestionAvailability?)QuestionAvailability.Optional,
                t.Question,
                t.Answer,
                ShowDisputeDisclosure = (bool?)true,
            });
        }

        private static ReceiveMoneyTransfer ToReceive(Call c, WuTransferRecord t)
        {
            var country = Network(c).Countries.FirstOrDefault(x => x.Id == t.Country);
            var account = c.User.FindAccount(t.Account);
            return Contract.New<ReceiveMoneyTransfer>(new
            {
                Id = t.Id.ToString(),
                Status = Enum.Parse<MoneyTransferStatus>(t.Status),
                Completed = t.Completed ?? t.Created,
                MTCN = t.Mtcn,
                Sender = Person(c, t),
                Receiver = Contract.New<User>(new { GivenName = c.User.FirstName, Surname = c.User.LastName, Address = Postal(c.User.Addresses.FirstOrDefault(a => a.Id.ToString() == t.Address)) }),
                Account = account == null ? null : Mapping.Reference(c.Bank, c.User, account),
                Currency = Contract.New<CurrencyDetail>(new { Code = "USD", Name = "US Dollar", UnitScale = 2 }),
                Amount = (decimal?)t.Amount,
                ExchangeRate = (decimal?)1m,
                PrincipalAmount = (decimal?)t.Amount,
                GrossAmount = (decimal?)t.Amount,
                Message = country == null ? null : $"Sent from {country.Name}",
            });
        }

        /// <summary>One of the user's addresses on file as the network writes an address.</summary>
        private static PostalAddress Postal(AddressRecord a) =>
            a == null ? null : Contract.New<PostalAddress>(new
            {
                Id = a.Id.ToString(),
                FormattedAddress = $"{a.Street}, {a.City}, {a.State} {a.Zip}",
                a.Street,
                PostalCode = a.Zip,
                Place = Contract.New<PlaceDetail>(new { Name = a.City }),
                Region = Contract.New<RegionDetail>(new { Id = "US-" + a.State, Name = a.State, Codes = Contract.New<RegionCodes>(new { ISO = a.State }) }),
                Country = Contract.New<RegionDetail>(new { Id = "US", Name = "United States", Codes = Contract.New<RegionCodes>(new { ISO = "US" }) }),
            });

        private static ServiceOffering Offering(WuTransferRecord t) =>
            Contract.New<ServiceOffering>(new
            {
                Reference = "MONEY_IN_MINUTES",
                Code = "000",
                Name = "Money in Minutes",
                ExchangeRate = t.Rate,
                IsFixedOnSend = (bool?)true,
                PrincipalAmount = t.Amount,
                GrossAmount = (decimal?)(t.Amount + t.Fee),
                PayoutAmount = t.Payout,
                TotalToReceiver = (decimal?)t.Payout,
                PayoutMethod = "cash",
                OriginatorFees = Contract.New<TransactionFees>(new { Charges = (decimal?)t.Fee }),
                AvailableForPickup = (DateTime?)DateTime.Now.AddMinutes(15),
            });

        private static WesternUnionSearchResponse Search(Call c)
        {
            var list = new MoneyTransferCollection();
            list.AddRange(c.User.WuTransfers.Where(t => t.Status != "New").OrderByDescending(t => t.Created)
                .Select(t => t.Direction == "send" ? (MoneyTransfer)ToSend(c, t) : ToReceive(c, t)));
            return Contract.Fill(new WesternUnionSearchResponse(), new { IsEnd = (bool?)true, MoneyTransfers = list });
        }

        private static WuTransferRecord Find(Call c, string id) =>
            c.User.WuTransfers.FirstOrDefault(t => t.Id.ToString() == id || t.Mtcn == id) ?? throw new Fault(404, "The money transfer was not found.", "id");

        private static MoneyTransferResponse Get(Call c)
        {
            var t = Find(c, c.Text("id"));
            return Contract.Fill(new MoneyTransferResponse(), new { Transfer = t.Direction == "send" ? (MoneyTransfer)ToSend(c, t) : ToReceive(c, t) });
        }

        private static DestinationRegionResponse Region(Call c)
        {
            var id = c.Text("id");
            var country = Network(c).Countries.FirstOrDefault(x => x.Id == id) ?? throw new Fault(404, "The country was not found.", "id");
            var subregions = new DestinationRegionCollection();
            subregions.AddRange(country.Regions.Select(r => ToRegion(r, "region")));
            return Contract.Fill(new DestinationRegionResponse(), new { Region = ToRegion(country, "country"), Subregions = subregions });
        }

        private static DestinationRegionResponse Places(Call c)
        {
            var id = c.Text("id");
            var region = Network(c).Countries.SelectMany(x => x.Regions.Append(x)).FirstOrDefault(r => r.Id == id) ?? throw new Fault(404, "The region was not found.", "id");
            var places = new DestinationPlaceCollection();
            places.AddRange(region.Places.Select(p => Contract.New<DestinationPlace>(new { p.Id, p.Name, Type = "city" })));
            return Contract.Fill(new DestinationRegionResponse(), new { Region = ToRegion(region, "region"), Places = places });
        }

        /// <summary>
        /// Applies what a send request carries to the draft: the receiver (a new one, or a previous one by its
        /// oid), then the account, amount and currency, then the service, test question and notifications.
        /// Each step of the app's send flow sends only its own part. The amount is priced with the network's
        /// fee and the destination country's rate.
        /// </summary>
        private static void Apply(Call c, WuTransferRecord draft, SendMoneyTransferRequest request)
        {
            var network = Network(c);
            var receiver = request.Receiver;
            if (receiver != null && !string.IsNullOrWhiteSpace(receiver.Oid))
            {
                var previous = c.User.WuTransfers.LastOrDefault(t => t.Direction == "send" && t.Status == "Complete" && Person(c, t).Oid == receiver.Oid)
                    ?? throw new Fault(400, "That receiver is not among the people you have sent money to.", "receiver");
                (draft.GivenName, draft.Surname, draft.Country, draft.Region, draft.Place) = (previous.GivenName, previous.Surname, previous.Country, previous.Region, previous.Place);
            }
            else if (receiver != null)
            {
                var country = network.Countries.FirstOrDefault(x => x.Id == receiver.Country) ?? throw new Fault(400, "Choose the country the money goes to.", "country");
                var region = country.Regions.FirstOrDefault(r => r.Id == receiver.Region);
                if (country.Regions.Count > 0 && region == null)
                {
                    throw new Fault(400, $"Choose the state in {country.Name}.", "region");
                }
                if (region != null && region.Places.Count > 0 && region.Places.All(p => p.Id != receiver.Place))
                {
                    throw new Fault(400, $"Choose the city in {region.Name}.", "place");
                }
                if (string.IsNullOrWhiteSpace(receiver.GivenName) || receiver.Surname == null || receiver.Surname.Count == 0 || string.IsNullOrWhiteSpace(receiver.Surname[0]))
                {
                    throw new Fault(400, "Enter the receiver's first and last name as on their ID.", "receiver");
                }
                draft.GivenName = receiver.GivenName.Trim().ToUpperInvariant();
                draft.Surname = receiver.Surname[0].Trim().ToUpperInvariant();
                draft.Country = country.Id;
                draft.Region = region?.Id;
                draft.Place = receiver.Place;
            }
            var destination = network.Countries.FirstOrDefault(x => x.Id == draft.Country) ?? throw new Fault(400, "Enter who you are sending money to.", "receiver");
            draft.Rate = destination.Rate;
            draft.Currency = destination.Currency;
            draft.Fee = network.Fee;
            draft.Membership ??= Cards(c).FirstOrDefault()?.Number;
            if (request.Membership != null && Cards(c).All(m => m.Number != request.Membership))
            {
                throw new Fault(400, "That membership card is not on your profile.", "membership");
            }
            if (request.FromAccount != null)
            {
                draft.Account = (c.User.FindAccount(request.FromAccount.Value) ?? throw new Fault(400, "Choose the account to send from.", "account")).Id;
            }
            if (request.FromAddress != null)
            {
                draft.Address = (c.User.Addresses.FirstOrDefault(a => a.Id.ToString() == request.FromAddress) ?? throw new Fault(400, "Choose your address.", "address")).Id.ToString();
            }
            if (request.ContactPhone != null)
            {
                draft.Phone = (c.User.Phones.FirstOrDefault(p => p.Id.ToString() == request.ContactPhone) ?? throw new Fault(400, "Choose your phone number.", "phone")).Id.ToString();
            }
            if (request.Amount != null)
            {
                if (request.Amount <= 0)
                {
                    throw new Fault(400, "Enter the amount to send.", "amount");
                }
                var amount = request.AmountCurrency == CurrencySource.Destination ? Math.Round(request.Amount.Value / destination.Rate, 2) : request.Amount.Value;
                if (amount > network.MaxAmount)
                {
                    throw new Fault(400, $"You can send up to {network.MaxAmount:C} at a time.", "amount");
                }
                draft.Amount = amount;
            }
            var account = c.User.FindAccount(draft.Account);
            if (account != null && draft.Amount > 0 && account.Balance < draft.Amount + draft.Fee)
            {
                throw new Fault(400, $"{account.Nickname} doesn't have enough money for this transfer and its {network.Fee:C} fee.", "amount");
            }
            if (request.Question != null || request.Answer != null)
            {
                if (string.IsNullOrWhiteSpace(request.Question) || string.IsNullOrWhiteSpace(request.Answer))
                {
                    throw new Fault(400, "Enter a test question and its answer for the receiver.", "question");
                }
                draft.Question = request.Question.Trim();
                draft.Answer = request.Answer.Trim();
            }
        }

        private static bool Trusted(Call c) =>
            c.Session.Bag.TryGetValue(AuthenticationEndpoints.TrustedKey, out var at) && DateTime.UtcNow - (DateTime)at < TrustLifetime;

        private static SendMoneyTransferResponse SendAnswer<T>(Call c, WuTransferRecord t) where T : SendMoneyTransferResponse, new()
        {
            var country = Network(c).Countries.First(x => x.Id == t.Country);
            var offerings = new ServiceOfferingCollection();
            offerings.Add(Offering(t));
            var currencies = new CurrencyCollection();
            currencies.Add(Currency(country));
            return Contract.Fill(new T(), new
            {
                Nonce = NewNonce(c),
                Transfer = ToSend(c, t),
                ServiceOfferings = offerings,
                DestinationCurrencies = currencies,
                RequiresSecurityChallenge = (bool?)!Trusted(c),
                SystemProtection = AccountEndpoints.Open(),
            });
        }

        /// <summary>Starts a draft (POST) or goes on with the user's draft (PUT), and returns its quote.</summary>
        private static SendMoneyTransferResponse Quote(Call c)
        {
            var request = c.Require<SendMoneyTransferRequest>("request");
            var draft = request.Id == null ? null : c.User.WuTransfers.FirstOrDefault(t => t.Id.ToString() == request.Id && t.Status == "New");
            if (draft == null)
            {
                draft = new WuTransferRecord { Id = c.Bank.NextId(), Direction = "send", Status = "New", Created = DateTime.Now };
                c.User.WuTransfers.RemoveAll(t => t.Direction == "send" && t.Status == "New");
                c.User.WuTransfers.Add(draft);
            }
            Apply(c, draft, request);
            return SendAnswer<SendMoneyTransferResponse>(c, draft);
        }

        private static WuTransferRecord CurrentDraft(Call c, string id) =>
            c.User.WuTransfers.FirstOrDefault(t => t.Direction == "send" && t.Status == "New" && (id == null || t.Id.ToString() == id))
            ?? throw new Fault(400, "Start the transfer again: the quote has expired.");

        /// <summary>Checks that the draft is complete before the review; sending then needs the user's identity confirmed.</summary>
        private static SendMoneyTransferResponse Validate(Call c)
        {
            var request = c.Require<SendMoneyTransferRequest>("request");
            var draft = CurrentDraft(c, request.Id);
            Apply(c, draft, request);
            if (c.User.FindAccount(draft.Account) == null)
            {
                throw new Fault(400, "Choose the account to send from.", "account");
            }
            if (draft.Amount <= 0)
            {
                throw new Fault(400, "Enter the amount to send.", "amount");
            }
            return SendAnswer<SendMoneyTransferResponse>(c, draft);
        }

        private static CompleteSendMoneyTransferResponse Commit(Call c)
        {
            var request = c.Require<MoneyTransferRequest>("request");
            var draft = CurrentDraft(c, request.Id);
            if (!Trusted(c))
            {
                throw new Fault(403, "Confirm your identity before sending money.");
            }
            var account = c.User.FindAccount(draft.Account);
            if (account.Balance < draft.Amount + draft.Fee)
            {
                throw new Fault(400, $"{account.Nickname} doesn't have enough money for this transfer and its fee.", "amount");
            }
            var country = Network(c).Countries.First(x => x.Id == draft.Country);
            draft.Mtcn = BankStore.NewCode(10);
            account.Post(-draft.Amount, $"WESTERN UNION TO {draft.GivenName} {draft.Surname} ({country.Name}) MTCN {draft.Mtcn}", "Western Union");
            account.Post(-draft.Fee, $"WESTERN UNION FEE MTCN {draft.Mtcn}", "Fee");
            draft.Status = "Complete";
            draft.Completed = DateTime.Now;
            var card = Network(c).Memberships.FirstOrDefault(m => m.Number == draft.Membership);
            if (card != null)
            {
                card.Points += Math.Floor(draft.Amount / 10);
            }
            Console.WriteLine($"[bank] {c.User.Username} sent {draft.Amount:0.00} USD to {draft.GivenName} {draft.Surname} in {country.Name}: MTCN {draft.Mtcn}");
            return (CompleteSendMoneyTransferResponse)SendAnswer<CompleteSendMoneyTransferResponse>(c, draft);
        }

        private static WuIncoming Incoming(Call c, string mtcn) =>
            Network(c).Incoming.FirstOrDefault(i => !i.Received && i.To == c.User.Username && i.Mtcn == new string((mtcn ?? string.Empty).Where(char.IsDigit).ToArray()));

        /// <summary>Looks up a transfer sent to the user by its control number and amount.</summary>
        private static ReceiveMoneyTransferResponse ReceiveValidate(Call c)
        {
            var request = c.Require<ReceiveMoneyTransferRequest>("request");
            var incoming = Incoming(c, request.MTCN);
            if (incoming == null || incoming.Amount != request.Amount)
            {
                throw new Fault(400, "No transfer to you matches that tracking number (MTCN) and amount.", "mtcn");
            }
            var account = c.User.FindAccount(request.ToAccount);
            if (account == null)
            {
                throw new Fault(400, "Choose the account to receive the money into.", "to_account");
            }
            var address = c.User.Addresses.FirstOrDefault(a => a.Id.ToString() == request.ToAddress)
                ?? throw new Fault(400, "Choose your address, where the money is paid out.", "to_address");
            c.User.WuTransfers.RemoveAll(t => t.Direction == "receive" && t.Status == "New");
            var record = new WuTransferRecord
            {
                Id = c.Bank.NextId(), Direction = "receive", Mtcn = incoming.Mtcn, Account = account.Id, Address = address.Id.ToString(), Amount = incoming.Amount, Rate = 1m,
                Currency = "USD", Country = incoming.Country, GivenName = incoming.SenderGiven, Surname = incoming.SenderSurname, Status = "New", Created = DateTime.Now,
            };
            c.User.WuTransfers.Add(record);
            return ReceiveAnswer<ReceiveMoneyTransferResponse>(c, record);
        }

        private static T ReceiveAnswer<T>(Call c, WuTransferRecord record) where T : ReceiveMoneyTransferResponse, new() =>
            Contract.Fill(new T(), new
            {
                Nonce = NewNonce(c),
                Accounts = Accounts(c),
                Transfer = ToReceive(c, record),
                IsReceiveLocked = false,
                SystemProtection = AccountEndpoints.Open(),
            });

        private static CompleteReceiveMoneyTransferResponse ReceiveCommit(Call c)
        {
            var request = c.Require<MoneyTransferRequest>("request");
            var record = c.User.WuTransfers.FirstOrDefault(t => t.Direction == "receive" && t.Status == "New" && (request.Id == null || t.Id.ToString() == request.Id || t.Mtcn == request.Id))
                ?? throw new Fault(400, "Look up the transfer again: it has expired.");
            var incoming = Incoming(c, record.Mtcn) ?? throw new Fault(409, "This transfer has already been received.");
            var account = c.User.FindAccount(record.Account);
            account.Post(record.Amount, $"WESTERN UNION FROM {record.GivenName} {record.Surname} MTCN {record.Mtcn}", "Western Union");
            incoming.Received = true;
            record.Status = "Complete";
            record.Completed = DateTime.Now;
            Console.WriteLine($"[bank] {c.User.Username} received {record.Amount:0.00} USD, MTCN {record.Mtcn}");
            return ReceiveAnswer<CompleteReceiveMoneyTransferResponse>(c, record);
        }

        private static bool IsAdd(Call c) =>
            c.Args.TryGetValue("request", out var value) && value is IDictionary<string, object> request && request.ContainsKey("number");

        private static CardMembershipResponse GetMembership(Call c)
        {
            var request = c.Arg<CardMembershipRequest>("request");
            var card = request?.Id == null ? Cards(c).FirstOrDefault() : Cards(c).FirstOrDefault(m => m.Number == request.Id);
            if (request?.Id != null && card == null)
            {
                throw new Fault(404, "That membership card is not on your profile.", "id");
            }
            return Contract.Fill(new CardMembershipResponse(), new { Membership = card == null ? null : ToCard(card), Receivers = card == null ? new PersonCollection() : Receivers(c, card.Number) });
        }

        /// <summary>Links a membership card: it must be the user's card (same name) in the network.</summary>
        private static VerifyMembershipResponse AddMembership(Call c)
        {
            var request = c.Require<AddMembershipRequest>("request");
            var number = new string((request.Number ?? string.Empty).Where(char.IsDigit).ToArray());
            var card = Network(c).Memberships.FirstOrDefault(m => m.Number == number);
            if (card == null || !string.Equals(card.Surname, c.User.LastName, StringComparison.OrdinalIgnoreCase))
            {
                throw new Fault(400, "We couldn't find a membership card with that number in your name.", "number");
            }
            card.Owner = c.User.Username;
            card.Linked = true;
            return Contract.Fill(new VerifyMembershipResponse(), new { Membership = ToCard(card), Receivers = Receivers(c, card.Number), SystemProtection = AccountEndpoints.Open() });
        }

        private static RemoveMembershipResponse RemoveMembership(Call c)
        {
            var request = c.Require<RemoveMembershipRequest>("request");
            var card = Cards(c).FirstOrDefault(m => m.Number == request.Membership) ?? throw new Fault(404, "That membership card is not on your profile.", "membership");
            card.Linked = false;
            return Contract.Fill(new RemoveMembershipResponse(), new { CardMembership = ToCard(card), SystemProtection = AccountEndpoints.Open() });
        }
    }
}
