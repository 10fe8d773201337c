/*
 * Severities rise with value: Information is 0, Warning 1 and Critical 2.
 */
namespace Core.Consumer.Announce.Notice
{
    public enum NoticeSeverity
    {
        Information,
        Warning,
        Critical
    }
}
