/*
 * Surname formats: WesternStandard (0) is the default, then PaternalMaternal and EasternStandard.
 */
namespace Bank.Online.WesternUnion
{
    public enum SurnameFormat
    {
        WesternStandard,
        PaternalMaternal,
        EasternStandard
    }
}
