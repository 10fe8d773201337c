// Stand-in for the bank's online service (stubs/BankService): debit card management (card on/off,
// where the card may be used, a spending limit), after the user enrols in it.
using System;
using System.Linq;
using Bank.Online.DebitCards;
using Bank.Online.Enrollment;
using Microsoft.AspNetCore.Builder;

namespace BankService
{
    public static class DebitCardEndpoints
    {
        public const decimal MaximumLimit = 5000m;

        /// <summary>The limit the app sends to remove a card's spending limit.</summary>
        public const decimal NoLimit = -1m;

        /// <summary>The card's limit after a request: unchanged when none is sent, removed by NoLimit.</summary>
        private static decimal? Limit(decimal? requested, decimal? current) =>
            requested == null ? current : requested == NoLimit ? null : requested;

        public static void Map(WebApplication app)
        {
            app.Api<DebitCardResponse>("POST", "debit_card/manage", Manage);
            app.Api<EnrollmentResponse>("POST", "debit_card/manage/enroll", Enroll);
        }

        private static DebitCardResponse Manage(Call c)
        {
            var request = c.Require<DebitCardManagementRequest>("request");
            if (!c.User.CardManagementEnrolled)
            {
                throw new Fault(400, "Turn on card management before changing card settings.");
            }
            var card = c.User.Cards.FirstOrDefault(x => x.Id == request.Card) ?? throw new Fault(404, "The card was not found.", "card");
            if (request.Limit != null && request.Limit != NoLimit && (request.Limit < 0 || request.Limit > MaximumLimit))
            {
                throw new Fault(400, $"The spending limit must be between {0m:C} and {MaximumLimit:C}.", "limit");
            }
            card.Off = request.All ?? card.Off;
            card.BlockAtm = request.ATM ?? card.BlockAtm;
            card.BlockInternational = request.International ?? card.BlockInternational;
            card.BlockInStore = request.InStore ?? card.BlockInStore;
            card.BlockOnline = request.Online ?? card.BlockOnline;
            card.Limit = Limit(request.Limit, card.Limit);
            Console.WriteLine($"[bank] {c.User.Username}: card {card.Mask} is {(card.Off ? "off" : "on")}");
            return Contract.Fill(new DebitCardResponse(), new { DebitCard = Mapping.Card(c.Bank, c.User, card) });
        }

        private static EnrollmentResponse Enroll(Call c)
        {
            var request = c.Require<DebitCardManagementEnrollmentRequest>("request");
            var decision = request.Decision == null ? OptInDecision.Undecided : (OptInDecision)request.Decision;
            if (decision == OptInDecision.Undecided)
            {
                throw new Fault(400, "Accept or decline the card management terms.", "decision");
            }
            c.User.CardManagementEnrolled = decision == OptInDecision.OptIn;
            if (c.User.CardManagementEnrolled && request.DefaultRestrictions != null)
            {
                foreach (var card in c.User.Cards)
                {
                    var d = request.DefaultRestrictions;
                    card.Off = d.All ?? card.Off;
                    card.BlockAtm = d.ATM ?? card.BlockAtm;
                    card.BlockInternational = d.International ?? card.BlockInternational;
                    card.BlockInStore = d.InStore ?? card.BlockInStore;
                    card.BlockOnline = d.Online ?? card.BlockOnline;
                    card.Limit = Limit(d.Limit, card.Limit);
                }
            }
            return new EnrollmentResponse();
        }
    }
}
