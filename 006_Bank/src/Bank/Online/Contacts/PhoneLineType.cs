/*
 * Phone line kinds numbered 0 to 7 in order, with Other fixed at 255.
 */
namespace Bank.Online.Contacts
{
    public enum PhoneLineType
    {
        Landline,
        Mobile,
        Fax,
        VOIP,
        FixedVOIP,
        Voicemail,
        TollFree,
        Premium,
        Other = 255
    }
}
