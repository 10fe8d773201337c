
/*
 * Declares the void handler signature for debit card new-user enrollment events.
 */
namespace RalreLia.DebitCards.Views
{
    public delegate void DebitCardEnrollNewUserDelegate(object o, DebitCardEnrollNewUserEventArgs e);

}
