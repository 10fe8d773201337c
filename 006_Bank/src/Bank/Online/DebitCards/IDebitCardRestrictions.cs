/*
 * Debit card restriction switches and a limit, each nullable so it can be left unset. The
 * restrictions root defaults to DebitCardRestrictions.
 */
using Enterprise.Serialization;

namespace Bank.Online.DebitCards
{
    [DataRoot("restrictions", DefaultType = typeof(DebitCardRestrictions))]
    public interface IDebitCardRestrictions
    {
        bool? All { get; }

        bool? ATM { get; }

        bool? International { get; }

        bool? InStore { get; }

        bool? Online { get; }

        decimal? Limit { get; }

        bool AllRestrictionsSet();
    }
}
