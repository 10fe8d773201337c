/*
 * Wrap and truncation modes numbered 0 to 5. NoWrap, being 0, is the default.
 */
namespace Bank.Online.Documents.Styles
{
    public enum LineBreakMode
    {
        NoWrap,

        WordWrap,

        CharacterWrap,

        HeadTruncation,

        TailTruncation,

        MiddleTruncation,
    }
}
