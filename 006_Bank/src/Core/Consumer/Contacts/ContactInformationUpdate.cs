/*
 * Declares an empty class with no members; it holds no data.
 */
namespace Core.Consumer.Contacts
{
    public class ContactInformationUpdate
    {

    }
}
