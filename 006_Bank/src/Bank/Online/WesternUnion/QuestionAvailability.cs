/*
 * Question availability: Optional (0) is the default, then Required and NotPermitted.
 */
namespace Bank.Online.WesternUnion
{
    public enum QuestionAvailability
    {
        Optional,
        Required,
        NotPermitted
    }
}
